/*
 * Runs the character-selection screen. Initialize loads the screen art and six character icons and
 * backs into a CharacterTable, swaps the menu music for the selection track, and enters the Main
 * phase. Each Update passes time to the table and acts on its flags: a return request goes back to
 * the menu through the Transition state, and readiness starts a fade to black and moves to End. In
 * End only the fade advances; when it finishes, the two picks go to GameManager and the state
 * switches to NextState. OnExit calls Shutdown, so every exit releases what Initialize loaded.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnLib;

//CharaSelect Screen
namespace FarmFury
{
    class CharacterSeleceState : XnGameState<GameStates>
    {
        /// <summary>
        /// Main lets the table take input each frame; End ignores the table and only advances the
        /// fade until it completes.
        /// </summary>
        enum Phase
        {
            Start,
            Main,
            End
        }


        /// <summary>
        /// 3 columns by 2 rows gives six cells, one for each of the six characters loaded in
        /// Initialize.
        /// </summary>
        const int _NUM_TABLE_COLUMNS = 3;
        const int _NUM_TABLE_ROWS = 2;
        CharacterTable m_characterTable;
        GameMode m_gameMode;
        Phase m_phase;

        Texture2D m_background;
        Texture2D m_titleTex;

        Texture2D m_leftTextBox;
        Texture2D m_RightTextBox;

        /// <summary>
        /// Read only in the End phase once the fade finishes, so it must be assigned before the
        /// player confirms a selection.
        /// </summary>
        public GameStates NextState;

        public CharacterSeleceState(Game game)
            : base(game, Game1.ScreenBounds)
        {

        }

        public override void Initialize()
        {
            m_gameMode = GameManager.GameMode;
            m_background = this.Content.Load<Texture2D>("CharaSelect/bg");
            m_titleTex = this.Content.Load<Texture2D>("CharaSelect/title");
            m_leftTextBox = this.Content.Load<Texture2D>("CharaSelect/name01");
            m_RightTextBox = this.Content.Load<Texture2D>( "CharaSelect/name02");

            Texture2D startTex1P = this.Content.Load<Texture2D>("CharaSelect/p1");
            Texture2D startTex2P = this.Content.Load<Texture2D>("CharaSelect/p2");

            //Add and load start sounds
            SoundManager.AddSE(SEType.CharaSelect, this.Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sound/charaSelect"));
            SoundManager.AddSE(SEType.CharaSelectMove, this.Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sound/charaSelectMove"));

            //Remove Title Bgm/add start bgm
            SoundManager.RemoveBGM(BGMType.Menu);
            // The menu track is removed before the selection track is added, and StopBGM below
            // halts whatever is still playing before the new track starts.
            SoundManager.AddBGM(BGMType.CharaSelect, this.Content.Load<Microsoft.Xna.Framework.Media.Song>("Sound/charaSelectBgm"));

            // Asset files are numbered from 1, so index 0 loads chara1 and CharaBack1, and index 5
            // loads chara6 and CharaBack6.
            int numChara = 6;

            // The table sits at (500, 450) with 100 by 100 cells; its icon and back arrays are
            // assigned after construction by the loop below.
            m_characterTable = new CharacterTable(new Vector2(500, 450), 100, 100, _NUM_TABLE_COLUMNS, _NUM_TABLE_ROWS, startTex1P, startTex2P);
            m_characterTable.m_icons = new Texture2D[numChara];
            m_characterTable.m_charaBacks = new Texture2D[numChara];
            for (int i = 0; i < numChara; ++i)
            {
                m_characterTable.m_icons[i] = this.Content.Load<Texture2D>("CharacterIcons/chara" + (i + 1).ToString());
                m_characterTable.m_charaBacks[i] = this.Content.Load<Texture2D>("CharaSelect/CharaBack" + (i + 1).ToString());
            }

            m_phase = Phase.Main;

            SoundManager.StopBGM();
            SoundManager.PlayBGM(BGMType.CharaSelect, false);
        }

        /// <summary>
        /// Runs from OnExit, so a later visit to this screen must call Initialize again before
        /// Update or Draw touch the table.
        /// </summary>
        public override void Shutdown()
        {
            m_background = null;
            m_titleTex = null;

            m_leftTextBox = null;
            m_RightTextBox = null;

            m_characterTable.ClearIcons();
            m_characterTable = null;

            SoundManager.RemoveSE(SEType.CharaSelect);
            SoundManager.RemoveSE(SEType.CharaSelectMove);
            SoundManager.StopBGM();
            SoundManager.RemoveBGM(BGMType.CharaSelect);
        }

        public override void OnEnter(GameStates prevState)
        {
            
        }

        public override void OnExit(GameStates nextState)
        {
            Shutdown();
        }

        public override void Update(GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // While ending, the table gets no updates, so no further input can change the picks or
            // trigger a return during the fade.
            if (m_phase == Phase.End)
            {
                Game1.Fade.Update(elapsedTime);

                if (!Game1.Fade.IsFading)
                {
                    // SelectedCharacters[1] is passed even in one-player modes, so the table's
                    // array must always hold two entries.
                    GameManager.SetPlayerCharacters(m_characterTable.SelectedCharacters[0], m_characterTable.SelectedCharacters[1]);
                    Manager.ChangeState(NextState);
                    // Initialize is called on the target explicitly after ChangeState, the same
                    // way this screen's own content is loaded.
                    Manager.GetState(NextState).Initialize();
                }

                return;
            }

            m_characterTable.Update(elapsedTime);

            // Backing out removes the second controller so only the first stays registered for the
            // menu, then a 0.2 second transition leads there.
            if (m_characterTable.IsReturn)
            {
                if (GameManager.Controllers.Count > 1)
                {
                    GameManager.Controllers.RemoveAt(1);
                }
                (Manager.GetState(GameStates.Transition) as TransitionState).SetNextState(GameStates.Menu, 0.2f);
                Manager.ChangeState(GameStates.Transition);
            }

            // The fade runs from transparent black to opaque black over 0.45 seconds; ArcadeState
            // gets player one's pick and level 0 whatever the mode.
            if (m_characterTable.IsReady)
            {
                ArcadeState.MainCharacter = m_characterTable.SelectedCharacters[0];
                ArcadeState.CurrentLevel = 0;
                Game1.Fade.SetFadeColour(new Color(0, 0, 0, 0), new Color(0f, 0f, 0f, 1f));
                Game1.Fade.StartFade(0.45f);
                m_phase = Phase.End;
            }
            
        }

        public override void Draw(GameTime gameTime)
        {
            base.Begin();
            m_spriteBatch.Begin();

            m_spriteBatch.Draw(m_background, Vector2.Zero, Color.White);

            float charBackPosY = 0;
            float textBoxPosY = 400;

            //Cursors
            CharacterIconCusor cursor1 = m_characterTable.Player1Cursor;
            CharacterIconCusor cursor2 = m_characterTable.Player2Cursor;

            //Draw Selected character backs
            m_spriteBatch.Draw(m_characterTable.m_charaBacks[cursor1.Index], new Vector2(0, charBackPosY), Color.White);

            Vector2 textBoxOriginLeft = new Vector2(0, textBoxPosY);
            Vector2 textboxOffsetLeft = new Vector2(-7.5f, -7.5f);

            textboxOffsetLeft.X += m_leftTextBox.Width;
            // The name is right-aligned in the box: X = box width - text width - 7.5. For a 300 px
            // box and a 120 px name, X is 172.5, so the text ends 7.5 px inside the right edge.
            textboxOffsetLeft.X -= TextureManager.UITexture.FontMenuName.MeasureString(GameManager.CharacterNames[cursor1.Index]).X;

            m_spriteBatch.Draw(m_leftTextBox, textBoxOriginLeft, Color.White);
            m_spriteBatch.DrawString(TextureManager.UITexture.FontMenuName, 
                                        GameManager.CharacterNames[cursor1.Index], textBoxOriginLeft + textboxOffsetLeft, Color.White);
            

            //Draw 2P stuff in 2 player mode
            if (cursor2 != null)
            {
                // The right name box is drawn whenever a second cursor exists, but the mirrored
                // back and the name need that cursor to be active.
                if (cursor2.IsActive)
                {
                    Texture2D tex = m_characterTable.m_charaBacks[cursor2.Index];
                    // Flipped horizontally and placed at ScreenX minus its width so it mirrors
                    // player one's back against the right edge.
                    m_spriteBatch.Draw(tex, new Vector2(Game1.ScreenX - tex.Width, charBackPosY), null, Color.White, 0f, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0f);
                }

                //Textbox and character name
                Vector2 textBoxOriginRight = new Vector2(Game1.ScreenX, textBoxPosY);
                Vector2 textboxOffsetRight = new Vector2(7.5f, -7.5f);

                m_spriteBatch.Draw(m_RightTextBox, new Vector2(Game1.ScreenX - m_RightTextBox.Width, textBoxPosY), Color.White);

                if (cursor2.IsActive)
                {
                    // The name starts at ScreenX - box width + 7.5, which is 7.5 px inside the
                    // right box's left edge; Y is 392.5, as on the left.
                    textboxOffsetRight.X -= m_RightTextBox.Width;
                    m_spriteBatch.DrawString(TextureManager.UITexture.FontMenuName, 
                                                GameManager.CharacterNames[cursor2.Index], textBoxOriginRight + textboxOffsetRight, Color.White);
                }
            }

            m_characterTable.Draw(m_spriteBatch);

            //Draw the header/title
            m_spriteBatch.Draw(m_titleTex, new Vector2(450, GameManager.GameBounds.Y + 10), Color.White);

            // The fade is drawn after everything else so it covers the whole screen, and only
            // while ending.
            if (m_phase == Phase.End)
            {
                Game1.Fade.Draw(m_spriteBatch);
            }
            m_spriteBatch.End();
            base.End();
        }//end Draw
    }

}
