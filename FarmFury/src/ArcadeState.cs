/*
 * Plays the story scenes of arcade mode. A script of commands loads a background, characters,
 * music and sounds, and its messages are shown one at a time in a timed text box. Each entry loads
 * either the start or the end script for the current level and main character, then fades in and
 * waits for confirm presses to finish or advance the text. When the script ends, it fades out and
 * goes through the transition state to the battle, the next chapter or, after the last level, the
 * menu. The static level counter and the start flag carry progress between entries.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

using XnLib;

namespace FarmFury
{
    class ArcadeState : XnGameState<GameStates>
    {
        private TimedTextBox m_textbox;
        private Color m_textColour;

        private Texture2D m_pixel;
        private Texture2D m_background;

        private SpriteFont m_messageFont;

        private ScriptReader m_reader;
        private Dictionary<CharacterType, StoryCharacter> m_characters;

        /// <summary>
        /// Shared across entries. It rises by one each time a start script is entered and is reset
        /// to 0 after the last story ends.
        /// </summary>
        public static int CurrentLevel = 0;
        /// <summary>
        /// Once an end script finishes with CurrentLevel at or above this value, play returns to
        /// the menu instead of opening another chapter.
        /// </summary>
        public const int _LAST_STORY = 5;
        public static CharacterType MainCharacter = CharacterType.Size;



        private const string _START = "start";
        private const string _END = "end";
        /// <summary>
        /// True when the next entry should load a start script. It flips after every completed
        /// fade-out, so start and end scripts alternate around each battle.
        /// </summary>
        private bool m_isStart = true;

        private enum Phases
        {
            FadeIn,
            ChapterIntro,
            BeforeBattle,
            AfterBattle,
            Ending,
            FadeOut,
        }

        private Phases m_phase;
        

        public ArcadeState(Game game)
            :base(game, Game1.ScreenBounds)
        {
            m_textColour = Color.White;
        }

        public override void Initialize()
        {
        }

        public override void Shutdown()
        {
        }

        public override void OnEnter(GameStates prevState)
        {
            // The text box spans the full width of the game area and its bottom 200 pixels.
            int textHeight = 200;
            Rectangle rect = new Rectangle(GameManager.GameBounds.X, GameManager.GameBounds.Bottom - textHeight,
                GameManager.GameBounds.Width, textHeight);
            m_textbox = new TimedTextBox(rect, 0.02f);
            m_pixel = TextureManager.Pixel;
            
            //Load fonts
            m_messageFont = Content.Load<SpriteFont>("UI/Arcade");

            m_characters = new Dictionary<CharacterType, StoryCharacter>(2);

            string fileSuffix = _END;
            m_reader = new ScriptReader();

            if (m_isStart)
            {
                fileSuffix = _START;
                // A start script opens a new level, so the counter moves on before the file name
                // is built; an end script reuses the level just played.
                ++CurrentLevel;
            }

            // Keeps an end script on a first entry from asking for level 0.
            if (CurrentLevel <1)
                CurrentLevel = 1;

            // With MainCharacter holding the value 0, level 2 and a start script due, the path
            // becomes Character1/Character1_2_start.
            string name = "Character" + ((int)MainCharacter + 1);
            m_reader.Load(Content, name + "/" + name + "_" + CurrentLevel + "_" + fileSuffix);

            // Runs the setup commands up to the first message so the scene is built while the
            // fade-in plays.
            ReadScript();

            Game1.Fade.SwitchFadeColour();
            Game1.Fade.StartFade(.35f);

            m_phase = Phases.FadeIn;
        }

        /// <summary>
        /// Drops references so the next entry loads everything again; the reader and the character
        /// dictionary are emptied first.
        /// </summary>
        public override void OnExit(GameStates nextState)
        {
            m_messageFont = null;
            m_textbox = null;
            m_characters.Clear();
            m_characters = null;
            m_background = null;
            
            m_reader.Clear();
            m_reader = null;
        }

        public override void Update(GameTime gameTime)
        {
            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // No input is read during the fade-in. Any phase other than FadeIn and FadeOut takes
            // the reading branch, so AfterBattle here just means text is being read.
            if (m_phase == Phases.FadeIn)
            {
                Game1.Fade.Update(time);
                if (Game1.Fade.IsFading == false)
                {
                    m_phase = Phases.AfterBattle;
                }
            }
            else if (m_phase == Phases.FadeOut)
            {
                Game1.Fade.Update(time);
                if (Game1.Fade.IsFading == false)
                {
                    if (m_isStart)
                    {
                        // The play state is initialised before the switch so the battle begins
                        // from its start state.
                        Manager.GetState(GameStates.Play).Initialize();
                        TransitionState state = Manager.GetState(GameStates.Transition) as TransitionState;
                        state.SetNextState(GameStates.Play, .25f);
                        Manager.ChangeState(GameStates.Transition);
                        
                    }
                    else
                    {
                        if (CurrentLevel >= _LAST_STORY)
                        {
                            // Resetting to 0 makes the next arcade run start again at level 1.
                            CurrentLevel = 0;

                            TransitionState state = Manager.GetState(GameStates.Transition) as TransitionState;
                            state.SetNextState(GameStates.Menu, .5f);
                            Manager.ChangeState(GameStates.Transition);
                        }
                        else
                        {
                            TransitionState state = Manager.GetState(GameStates.Transition) as TransitionState;
                            state.SetNextState(GameStates.Arcade, .25f);
                            Manager.ChangeState(GameStates.Transition);
                        }
                    }

                    // Flipped only after the fade has finished and the next state has been
                    // requested.
                    m_isStart = !m_isStart;
                }
            }
            else
            {
                // A press while text is still typing shows all of it. A press on fully shown text
                // moves the script on.
                if (XnInput.IsPressed(Keys.A) || XnInput.IsPressed(Keys.Space) || XnInput.IsPressed(Keys.Enter) 
                    || XnInput.IsPressed(GameManager.Controllers[0], Buttons.A))
                {
                    if (m_textbox.IsEndOfText == true)
                        ReadScript();
                    else 
                        m_textbox.SetToEndOfText();
                }

                m_textbox.Update(time);
            }
            
        }

        private void LoadCharacter(CharacterType type, Vector2 position)
        {
            StoryCharacter character = new StoryCharacter(position);
            character.LoadTextures(Content, type);
            m_characters.Add(type, character);
        }
        private void LoadBG(string fileName)
        {
            m_background = Content.Load<Texture2D>(fileName);
        }
        private void ShowCharacter(CharacterType type, bool isShow)
        {
            m_characters[type].IsActive = isShow;
        }

        /// <summary>
        /// Executes commands in order until a Message, which fills the text box, or an EndStory,
        /// which starts the fade-out. Every other command takes effect at once, and reading
        /// continues.
        /// </summary>
        private void ReadScript()
        {
            bool end = false;

            while (end == false)
            {
                ScriptReader.CommandData cur = m_reader.ReadNext();

                switch (cur.Type)
                {
                    case ScriptReader.CommandType.Message:
                        //Read text
                        m_textbox.Text = cur.Text;
                        end = true;
                        break;
                    case ScriptReader.CommandType.LoadCharacter:
                        // Dictionary.Add throws if the same character type is loaded twice in one
                        // scene.
                        LoadCharacter(cur.CharacterType, cur.Position);
                        break;
                    case ScriptReader.CommandType.LoadBG:
                        LoadBG(cur.Text);
                        break;
                        
                    // Only characters already loaded can be changed or shown; an unknown type
                    // throws KeyNotFoundException.
                    case ScriptReader.CommandType.ChangeFaceIcon:
                        m_characters[cur.CharacterType].ChangeFaceIcon(cur.NextFaceIcon);
                        break;
                    case ScriptReader.CommandType.ChangeShowCharacter:
                        ShowCharacter(cur.CharacterType, cur.ShowCharacter);
                        break;
                    case ScriptReader.CommandType.SetEnemy:
                        // Passes slot 1 and the scripted enemy to GameManager for the coming
                        // battle.
                        GameManager.SetPlayerCharacter(1, cur.Enemy);
                        break;
                    case ScriptReader.CommandType.LoadBGM:
                        SoundManager.ArcadeBGM.Add(cur.Text, Content.Load<Song>(cur.ToLoad));
                        break;
                    case ScriptReader.CommandType.LoadSE:
                    // Sound effects and voices share one store, keyed by the command text and
                    // loaded from ToLoad.
                    case ScriptReader.CommandType.LoadVoice:
                        SoundManager.ArcadeSE.Add(cur.Text, Content.Load<SoundEffect>(cur.ToLoad));
                        break;
                    case ScriptReader.CommandType.PlayBGM:
                        // The song must have been registered by an earlier LoadBGM with the same
                        // text key.
                        MediaPlayer.Play(SoundManager.ArcadeBGM[cur.Text]);
                        MediaPlayer.Volume = cur.Volume;
                        break;
                    case ScriptReader.CommandType.PlaySE:
                    case ScriptReader.CommandType.PlayVoice:
                        SoundManager.PlayArcadeSE(cur.Text, cur.Volume);
                        break;
                    case ScriptReader.CommandType.EndStory:
                        end = true;
                        // Music stops and both sound stores are emptied, so the next scene can
                        // load the same keys again.
                        if (MediaPlayer.State == MediaState.Playing)
                            MediaPlayer.Stop();
                        SoundManager.ArcadeBGM.Clear();
                        SoundManager.ArcadeSE.Clear();
                        Game1.Fade.SwitchFadeColour();
                        Game1.Fade.StartFade(.35f);
                        // Leaving the reading phase stops input handling; Update now only runs the
                        // fade.
                        m_phase = Phases.FadeOut;
                        break;
                }

            }


        }

        public override void Draw(GameTime gameTime)
        {
            Begin(Color.CornflowerBlue);
            m_spriteBatch.Begin();

            // The background is stretched to the full screen width and the game area's height.
            if (m_background != null)
                m_spriteBatch.Draw(m_background, new Rectangle(0, GameManager.GameBounds.Y, Game1.ScreenX,GameManager.GameBounds.Height), Color.White);

            foreach (KeyValuePair<CharacterType, StoryCharacter> pair in m_characters)
            {
                pair.Value.Draw(m_spriteBatch);
            }

            m_textbox.Draw(m_spriteBatch, m_messageFont, m_pixel, new Color(0f, 0f, 0f, 0.6f), m_textColour, false);
            
            // The fade overlay is drawn after the text box, so it covers the whole scene.
            if (m_phase == Phases.FadeIn || m_phase == Phases.FadeOut)
                Game1.Fade.Draw(m_spriteBatch);

            m_spriteBatch.End();
            Game1.DrawBoarder(m_spriteBatch);
            End();
        }
    }
}
