/*
 * Runs a scripted tutorial on top of the normal two-player play state. Update first runs the
 * inherited game logic, then dispatches on m_phase to one handler per step. Each handler either
 * pages the speech box through the message table or waits for a game condition, then moves to the
 * next Phase. Message handlers act only when m_messageIndex reaches a set value, so the phase
 * checks must stay in step with the order of the message tables. Handlers share the arrow, speech
 * box, timer and interpolation fields, and they toggle player control, the allowed sidebar button
 * and UpdateDrawPump.IsPause to limit what the player can do.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnLib;
//=======================
namespace FarmFury
{
    internal class TutorialState : PlayState
    {
        /// <summary>
        /// Message table for the chosen language; indexes into it are hard-coded in the phase
        /// handlers below.
        /// </summary>
        string[] m_messages;
        /// <summary>
        /// Index of the message currently loaded in the speech box. UpdateText advances it on a
        /// press, and UpdateWaitBuildCow advances it by hand.
        /// </summary>
        int m_messageIndex;
        TutorialSpeachBox m_speachBox;
        TutorialArrow m_arrow;

        /// <summary>
        /// Speaker icon passed to the speech box each Draw; handlers switch it between
        /// m_rabbitTexture and m_frogTexture.
        /// </summary>
        Texture2D m_charaIcon;
        Texture2D m_rabbitTexture;
        Texture2D m_frogTexture;

        Texture2D m_arrowTexture;

        SpriteFont m_messageFont;

        /// <summary>
        /// Current tutorial step; Update dispatches on it and Draw stops once it is Phase.End.
        /// </summary>
        Phase m_phase;

        /// <summary>
        /// Seconds accumulated for the short delays after a goal is met (2.0 s, 1.0 s or 2.0 s),
        /// reset to 0 when each delay completes.
        /// </summary>
        float m_timer;
        bool m_isEnglish;

        /// <summary>
        /// Sub-step of the scripted player 2 cursor move: 0 while moving to the mouse factory
        /// button, 1 while moving to the deploy spot.
        /// </summary>
        int m_steps;
        /// <summary>
        /// Lerp fraction from 0 to 1 between m_moveStartPos and m_moveEndPos, grown by delta each
        /// frame.
        /// </summary>
        float m_interpolationAmount;
        Vector2 m_moveStartPos, m_moveEndPos;
        //-------------------
        public TutorialState(Microsoft.Xna.Framework.Game game,
            bool isEnglish)
            : base(game)
        {
            // Loads every texture and the language's font once here; Initialize later resets the
            // script state but reuses these assets.
            Texture2D bubble = Content.Load<Texture2D>("UI/speachBubble");
            m_arrowTexture = Content.Load<Texture2D>("UI/arrow");
            m_rabbitTexture = Content.Load<Texture2D>("CharacterIcons/chara1");
            m_frogTexture = Content.Load<Texture2D>("CharacterIcons/chara3");
            m_charaIcon = m_rabbitTexture;

            // The speech box sits at a fixed screen position of (400, 50).
            m_speachBox = new TutorialSpeachBox(bubble, new Vector2(400, 50));

            m_isEnglish = isEnglish;

            if (m_isEnglish == true)
            {
                m_messages = TutorialMessageTableEg.Messages;
                m_messageFont = Content.Load<SpriteFont>("Font/TutorialEg");
            }
            else
            {
                m_messages = TutorialMessageTableJp.Messages;
                m_messageFont = Content.Load<SpriteFont>("Font/TutorialJp");
            }

            // m_messageIndex is still its default 0 here, so the first message is loaded before
            // Initialize loads it again.
            m_speachBox.SetText(m_messages[m_messageIndex]);
        }//TutorialState
        //-------------------
        //-------------------
        public override void Initialize()
        {
            // Resets every script field so that each Initialize restarts the tutorial from message
            // 0 in Phase.Start.
            m_steps = 0;

            m_timer = 0;
            m_interpolationAmount = 0;

            m_messageIndex = 0;
            m_phase = Phase.Start;
            m_speachBox.IsDraw = true;
            m_speachBox.SetText(m_messages[m_messageIndex]);

            // A new arrow is built on each Initialize because Shutdown sets m_arrow to null; it
            // stays hidden and inactive until message 1.
            m_arrow = new TutorialArrow(0,
                     m_arrowTexture,
                     new Vector2(300, 150),
                     0.75f);
            m_arrow.IsDraw = false;
            m_arrow.IsValid = false;


            // Base initialization runs after the tutorial fields are set.
            base.Initialize();
        }//Initialize
        //-------------------
        //-------------------
        public override void Shutdown()
        {
            // After the base shutdown, the shared managers, search data, collision data, UI and
            // effects are cleared, and the winner and game-over flags are reset, so the next game
            // starts empty.
            base.Shutdown();
            GameManager.Search.Clear();
            UpdateDrawPump.Clear();
            CollisionManager.GetInstance().Clear();
            GameManager.GameOver = false;
            GameManager.Winner = -1;
            UIManager.Clear();
            GameManager.GetEffects().ClearEffects();

            m_arrow = null;    
        }//Shutdown
        //-------------------
        //-------------------
        public override void OnEnter(GameStates prevState)
        {
            base.OnEnter(prevState);

            // Set after base.OnEnter so these values replace whatever the base assigned to
            // startTimer and currentState.
            startTimer = 10;
            currentState = States.InGame;
        }//OnEnter
        //-------------------
        //-------------------
        public override void OnExit(GameStates nextState)
        {
            base.OnExit(nextState);
        }//OnExit
        //-------------------
        //-------------------
        public override void Update(GameTime gameTime)
        {
            // After the last message the state is shut down but stays current until the next
            // Draw, and a slow frame can update it again before that.
            if (m_phase == Phase.End)
            {
                return;
            }//if

            // Frame time in seconds; the speech box, the arrow and every timed step use this
            // value.
            float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The inherited play-state update runs first, so the tutorial checks below see this
            // frame's game results.
            base.Update(gameTime);

            // Both animate every frame in every phase, even while hidden.
            m_speachBox.Update(delta);
            m_arrow.Update(delta);

            //tutorialフェーズ中は体力無限で文字を出すため回復
            GameManager.GetPlayer(PlayerId.One).office.Health = 1000;
            GameManager.GetPlayer(PlayerId.Two).office.Health = 1000;

            // Each case runs only its phase's handler, and a handler changes m_phase at most once
            // per frame, so the tutorial moves at most one step per update.
            switch (m_phase)
            {
                case Phase.Start:
                    UpdateStart(delta);
                    break;
                case Phase.WaitSelectMouse:
                    UpdateWaitSelectMouse();
                    break;
                case Phase.BuildMouseMessage:
                    UpdateBuildMouseMessage();
                    break;
                case Phase.WaitBuildMouse:
                    UpdateWaitBuildMouse(delta);
                    break;
                case Phase.BuildCowMessage:
                    UpdateBuildCowMessage();
                    break;
                case Phase.WaitBuildCow:
                    UpdateWaitBuildCow(delta);
                    break;
                case Phase.P2BuildCowMessage:
                    UpdateP2BuildMessage();
                    break;
                case Phase.P2BuildCow:
                    UpdateP2Build(delta);
                    break;
                case Phase.WaitAnimalDeathMessage:
                    UpdateWaitAnimalDeathMessage();
                    break;
                case Phase.WaitAnimalDeath:
                    UpdateWaitAnimalDeath();
                    break;
                case Phase.CollectGoreMessage:
                    UpdateCollectGoreMessage();
                    break;
                case Phase.WaitCollectGore:
                    UpdateWaitCollectGore();
                    break;
                case Phase.UpgradeMessage:
                    UpdateUpgradeMessage();
                    break;
                case Phase.WaitUpgrade:
                    UpdateWaitUpgrade(delta);
                    break;
                case Phase.SpecialMessage:
                    UpdateSpecialMessage();
                    break;
                case Phase.End:
                    break;
            }
        }//Update
        //-------------------
        //-------------------
        protected override void HandleInput(ref float delta)
        {
            // Adds nothing to the inherited input handling.
            base.HandleInput(ref delta);
        }//HandleInput
        //-------------------
        //-------------------
        protected bool UpdateText()
        {
            // Returns true only on the frame it moves to the next message. In English, trigger is
            // true while the text is still being revealed, so the text is completed on the next
            // frame without a press. In Japanese, the first A/Space press completes the text and a
            // second press advances. Example: message 3 is fully shown, a press raises the index
            // to 4, loads message 4 and returns true.
            bool trigger = m_isEnglish && !m_speachBox.IsEndOfText;

            if (!AWasPressed() && trigger == false)
            {
                return false;
            }//if

            if (!m_speachBox.IsEndOfText)
            {
                m_speachBox.SetToEndOfText();
                return false;
            }//if
            else
            {
                m_messageIndex++;
                // Past the last entry no text is loaded, but true is still returned so that
                // UpdateSpecialMessage can reach its >= 19 branch.
                if (m_messageIndex < m_messages.Length)
                {
                    m_speachBox.SetText(m_messages[m_messageIndex]);
                }//if
                return true;
            }//else
        }//UpdateText
        //-------------------
        //-------------------
        protected void UpdateStart(float delta)
        {
            // Locks both players' cursor and hoover on every Start frame, so neither can act while
            // the opening messages play.
            int playerCount = 2;

            // プレイヤーをコントローラ不能状態に
            for (int playerIndex = 0; playerIndex < playerCount; playerIndex++)
            {
                UIManager.Cursors[playerIndex].m_isControllerable = false;
                GameManager.GetPlayer((PlayerId)(playerIndex + 1)).hoover.m_isControllerable = false;
            }//for
            bool isTextEnd = UpdateText();
            if (isTextEnd == false)
            {
                return;
            }//if

            // Each branch runs on the frame the given message index has just been loaded, and
            // places the arrow for that message.
            if (m_messageIndex == 1)
            {
                Office p2Office = GameManager.GetPlayer(PlayerId.Two).office;
                m_arrow.IsDraw = true;
                m_arrow.IsValid = true;
                m_arrow.Position = p2Office.Position;
                // Raises the arrow above player 2's office by the arrow texture height plus 10
                // pixels.
                m_arrow.Position.Y -= (m_arrowTexture.Height + 10);
            }//if
            else if (m_messageIndex == 2)
            {
                Hoover hoover = GameManager.GetPlayer(PlayerId.One).hoover;
                m_arrow.IsDraw = true;
                m_arrow.IsValid = true;
                m_arrow.Position = hoover.Position;
                m_arrow.Position.Y -= (TextureManager.GameTextures.Hoover.Height + 10);
            }//if
            else if (m_messageIndex == 3)
            {
                // The arrow stays visible from message 2; it turns 90 degrees and sits right of
                // the mouse factory button, offset by the cow factory button's width plus 55 and
                // by 20 pixels down.
                Vector2 mouse = UIManager.sideBars[(int)PlayerId.One - 1].MouseFac.Position;
                m_arrow.Rotation = MathHelper.ToRadians(90);
                mouse.X += TextureManager.UITexture.Button_CowFactory.Width + 55;
                mouse.Y += 20;
                m_arrow.Position = mouse;
            }//if
            else if (m_messageIndex == 4)
            {
                // ネズミの建設を許可する
                UIManager.sideBars[(int)PlayerId.One - 1].ValidButton = ButtonType.MouseFactory;
                // コントロール可能に戻す
                m_speachBox.IsDraw = false;
                UIManager.Cursors[(int)PlayerId.One - 1].m_isControllerable = true;
                GameManager.GetPlayer(PlayerId.One).hoover.m_isControllerable = true;
                // Message 4 is already loaded into the hidden speech box and appears again once
                // the player picks up the mouse factory.
                m_phase = Phase.WaitSelectMouse;
            }//else if
        }//UpdateStart
        //-------------------
        //-------------------
        protected void UpdateWaitSelectMouse()
        {
            PlayerCursor cursor = UIManager.Cursors[(int)PlayerId.One - 1];
            // Polls until player 1's cursor reports HasGhost, then locks control again, hides the
            // arrow and shows message 4.
            if (cursor.HasGhost == false)
            {
                return;
            }//if

            cursor.m_isControllerable = false;
            GameManager.GetPlayer(PlayerId.One).hoover.m_isControllerable = false;

            m_arrow.IsDraw = false;
            m_arrow.IsValid = false;


            m_speachBox.IsDraw = true;
            m_phase = Phase.BuildMouseMessage;
        }//UpdateWaitSelectMouse
        //-------------------
        //-------------------
        protected void UpdateBuildMouseMessage()
        {
            bool isEnd = UpdateText();

            if (isEnd == true)
            {
                // Reaching message 5 gives player 1 control back to place the mouse factory.
                if (m_messageIndex == 5)
                {
                    UIManager.Cursors[(int)PlayerId.One - 1].m_isControllerable = true;
                    GameManager.GetPlayer(PlayerId.One).hoover.m_isControllerable = true;

                    m_speachBox.IsDraw = false;
                    m_phase = Phase.WaitBuildMouse;
                }//if
            }//if
        }//UpdateBuildMouseMessage
        //-------------------
        //-------------------
        protected void UpdateWaitBuildMouse(float delta)
        {
            PlayerCursor cursor = UIManager.Cursors[(int)PlayerId.One - 1];
            Player p1 = GameManager.GetPlayer(PlayerId.One);

            // Counts any factory of player 1. While at least one exists, the sidebar buttons are
            // disabled and m_timer builds up. After 2 seconds (about 120 frames at 60 fps), the
            // arrow, the pause and message 5 are brought up.
            if (p1.Factories.Count > 0)
            {
                UIManager.sideBars[(int)PlayerId.One - 1].ValidButton = ButtonType.None;

                m_timer += delta;
                if (m_timer >= 2.0)
                {
                    m_arrow.Rotation = MathHelper.ToRadians(180);
                    // The arrow turns 180 degrees and sits at the fixed screen point (220, 150).
                    m_arrow.Position = new Vector2(220, 150);
                    m_arrow.IsDraw = true;
                    m_arrow.IsValid = true;

                    m_timer = 0;
                    cursor.m_isControllerable = false;
                    p1.hoover.m_isControllerable = false;
                    UpdateDrawPump.IsPause = true;

                    m_speachBox.IsDraw = true;
                    m_phase = Phase.BuildCowMessage;
                }//if
            }//if
        }//UpdateWaitBuildMouse
        //-------------------
        //-------------------
        public void UpdateBuildCowMessage()
        {
            bool isEnd = UpdateText();

            if (isEnd == true)
            {
                // At message 6 the arrow points at the cow factory button, and only that button is
                // allowed. Message 6 is completed at once and stays visible, because IsDraw is not
                // cleared, while the player builds.
                if (m_messageIndex == 6)
                {
                    Vector2 cow = UIManager.sideBars[(int)PlayerId.One - 1].CowFac.Position;
                    m_arrow.Rotation = MathHelper.ToRadians(90);
                    cow.X += TextureManager.UITexture.Button_CowFactory.Width + 55;
                    cow.Y += 20;
                    m_arrow.Position = cow;

                    UIManager.sideBars[(int)PlayerId.One - 1].ValidButton = ButtonType.CowFactory;
                    UIManager.Cursors[(int)PlayerId.One - 1].m_isControllerable = true;
                    GameManager.GetPlayer(PlayerId.One).hoover.m_isControllerable = true;
                    // UpdateDrawPump.IsPause stays true for the whole of WaitBuildCow.
                    UpdateDrawPump.IsPause = true;

                    m_speachBox.SetToEndOfText();
                    m_phase = Phase.WaitBuildCow;
                }//if
            }//if
        }//UpdateBuildCowMessage
        //-------------------
        //-------------------
        protected void UpdateWaitBuildCow(float delta)
        {
            Player p1 = GameManager.GetPlayer(PlayerId.One);

            // Updates player 1's hoover and the automatic cursor/hoover switch directly on each
            // frame of this phase, while UpdateDrawPump.IsPause is still true.
            p1.hoover.Update(delta);

            if (p1.hoover.active)
            {
                p1.CheckChangeToCursorAuto();
            }//if
            else
            {
                p1.CheckChangeToHooverAuto();
            }//else

            // Checks for at least two factories: the mouse factory from before plus the new cow
            // factory, and any other built during the wait.
            if (p1.Factories.Count >= 2)
            {
                m_timer += delta;
                // Waits 1 second after the second factory appears before handing over to player
                // 2's messages.
                if (m_timer >= 1.0)
                {
                    m_timer = 0;
                    UIManager.Cursors[(int)PlayerId.One - 1].m_isControllerable = false;
                    GameManager.GetPlayer(PlayerId.One).hoover.m_isControllerable = false;
                    UpdateDrawPump.IsPause = true;

                    m_phase = Phase.P2BuildCowMessage;
                    // Advances from message 6 to 7 by hand, because this step is triggered by the
                    // build and not by a press in UpdateText.
                    m_messageIndex++;
                    m_speachBox.SetText(m_messages[m_messageIndex]);
                    m_speachBox.IsDraw = true;
                    m_arrow.IsDraw = false;
                    m_arrow.IsValid = false;
                    // The frog icon speaks while player 2's part of the script runs.
                    m_charaIcon = m_frogTexture;
                }//if
            }//if
        }//UpdateWaitBuilCow
        //-------------------
        //-------------------
        protected void UpdateP2BuildMessage()
        {
            bool isEnd = UpdateText();

            if (isEnd == true)
            {
                // Message 8 starts the scripted player 2 build: the cursor glides from its current
                // spot to player 2's mouse factory button.
                if (m_messageIndex == 8)
                {
                    m_speachBox.IsDraw = false;
                    UpdateDrawPump.IsPause = true;
                    m_phase = Phase.P2BuildCow;

                    m_steps = 0;
                    Player.IS_CHANGE_AUTO = false;//p2もtutorial時オート化を止める
                    m_interpolationAmount = 0;
                    m_moveStartPos = UIManager.Cursors[(int)PlayerId.Two - 1].Position;
                    m_moveEndPos = UIManager.sideBars[(int)PlayerId.Two - 1].MouseFac.Position;
                    //動かすカーソルを決めたらオートを切る
                    GameManager.GetPlayer(PlayerId.Two).DeactivateHoover();
                }//if
            }//if
        }//UpdateP2BuildMessage
        //-------------------
        //-------------------
        protected void UpdateP2Build(float delta)
        {
            // Moves player 2's cursor in two one-second legs, because the lerp fraction grows by
            // delta at a rate of 1.0 per second. The first leg goes to the mouse factory button
            // and takes its ghost; the second goes to the deploy spot and deploys.
            int playerIndex = (int)PlayerId.Two - 1;
            PlayerCursor cursor = UIManager.Cursors[playerIndex];

            //カーソルを目的のボタンまで動かして建てる
            if (m_steps == 0)
            {
                m_interpolationAmount += delta * 1.0f;
                cursor.Position = Vector2.Lerp(m_moveStartPos, m_moveEndPos, m_interpolationAmount);

                if (m_interpolationAmount >= 1)
                {
                    m_interpolationAmount = 0;
                    m_steps++;
                    // On arrival at the button, the cursor takes the mouse factory's ghost. The
                    // second leg then starts at the button and ends 235 pixels left of it at the
                    // cursor's original height. Example: start (100, 300) and button (900, 200)
                    // give a target of (665, 300).
                    cursor.SetGhost(UIManager.sideBars[playerIndex].MouseFac.SendGhost(cursor));

                    //デプロイする位置を決める
                    float startY = m_moveStartPos.Y;
                    m_moveStartPos = m_moveEndPos;
                    m_moveEndPos = new Vector2(m_moveStartPos.X - 235, startY);
                }//if
            }//if
            else if (m_steps == 1)
            {
                // Held at the deploy spot while a deploy fails, instead of sliding on past it.
                m_interpolationAmount = MathHelper.Min(m_interpolationAmount + delta * 1.0f, 1.0f);
                cursor.Position = Vector2.Lerp(m_moveStartPos, m_moveEndPos, m_interpolationAmount);

                if (m_interpolationAmount >= 1)
                {
                    //すでにコストになっている状態でしか、Deployは出来ません
                    if (cursor.DeployGhost() == true)
                    {
                        // On a successful deploy, the game stays paused, the rabbit icon and
                        // speech box return, and the automatic hoover switching is turned back on.
                        UpdateDrawPump.IsPause = true;
                        m_speachBox.IsDraw = true;
                        m_charaIcon = m_rabbitTexture;
                        Player.IS_CHANGE_AUTO = true;
                        m_phase = Phase.WaitAnimalDeathMessage;
                    }//if
                }//if
            }//else if
        }//UpdateP2Build
        //-------------------
        //-------------------
        protected void UpdateWaitAnimalDeathMessage()
        {
            bool isEnd = UpdateText();

            if (isEnd == true)
            {
                // At message 9 the game unpauses, so the animals act until gore appears.
                if (m_messageIndex == 9)
                {
                    m_speachBox.IsDraw = false;
                    UpdateDrawPump.IsPause = false;
                    m_phase = Phase.WaitAnimalDeath;
                }//if
            }//if
        }//UpdateWaitAnimalDeath
        //-------------------
        //-------------------
        protected void UpdateWaitAnimalDeath()
        {
            // Waits until UpdateDrawPump reports at least one gore piece, then pauses and shows
            // message 9.
            if (UpdateDrawPump.GoreCount > 0)
            {
                //部位が落ちるタイミングで再生させる
                m_speachBox.IsDraw = true;
                UpdateDrawPump.IsPause = true;
                m_phase = Phase.CollectGoreMessage;
            }//if
        }//UpdateWaitAnimalDeath
        //-------------------
        //-------------------
        protected void UpdateCollectGoreMessage()
        {
            bool isEnd = UpdateText();

            if (isEnd == true)
            {
                // Message 10 is shown with no action. At message 11, player 1 regains control with
                // every sidebar button disabled, so only gore collection is possible.
                if (m_messageIndex == 11)
                {
                    UIManager.Cursors[(int)PlayerId.One - 1].m_isControllerable = true;
                    GameManager.GetPlayer(PlayerId.One).hoover.m_isControllerable = true;
                    m_speachBox.IsDraw = false;
                    UpdateDrawPump.IsPause = false;
                    UIManager.sideBars[(int)PlayerId.One - 1].ValidButton = ButtonType.None;
                    m_phase = Phase.WaitCollectGore;
                }//if
            }//if
        }//UpdateWaitCollectGoreMessage
        //-------------------
        //-------------------
        protected void UpdateWaitCollectGore()
        {
            Player p1 = GameManager.GetPlayer(PlayerId.One);
            // Collecting money to 350 or more moves on to the upgrade messages, with the arrow on
            // the upgrade button at the same offset used for the other buttons.
            if (p1.Money >= 350)
            {
                UIManager.Cursors[(int)PlayerId.One - 1].m_isControllerable = false;
                GameManager.GetPlayer(PlayerId.One).hoover.m_isControllerable = false;
                m_speachBox.IsDraw = true;
                UpdateDrawPump.IsPause = true;
                m_phase = Phase.UpgradeMessage;
                Vector2 upgrade = UIManager.sideBars[(int)PlayerId.One - 1].Upgrade.Position;
                m_arrow.Rotation = MathHelper.ToRadians(90);
                upgrade.X += TextureManager.UITexture.Button_CowFactory.Width + 55;
                upgrade.Y += 20;
                m_arrow.Position = upgrade;
                m_arrow.IsDraw = true;
                m_arrow.IsValid = true;
            }//if
        }//UpdateWaitCollectGore
        //-------------------
        //-------------------
        protected void UpdateUpgradeMessage()
        {
            bool isEnd = UpdateText();

            if (isEnd == true)
            {
                // At message 13 only the upgrade button is allowed, and the game unpauses.
                if(m_messageIndex == 13)
                {
                    m_timer = 0;
                    UIManager.sideBars[(int)PlayerId.One - 1].ValidButton = ButtonType.Upgrade;
                    UIManager.Cursors[(int)PlayerId.One - 1].m_isControllerable = true;
                    GameManager.GetPlayer(PlayerId.One).hoover.m_isControllerable = true;
                    m_speachBox.IsDraw = false;
                    UpdateDrawPump.IsPause = false;
                    m_phase = Phase.WaitUpgrade;
                }//if
            }//if
        }//UpdateUpgradeMessage
        //-------------------
        //-------------------
        protected void UpdateWaitUpgrade(float delta)
        {
            Player p1 = GameManager.GetPlayer(PlayerId.One);
            bool isUpgrade = false;

            // Looks for any player 1 factory above level 1. Once one is found, the step waits 2
            // seconds, then locks control, pauses and starts the closing messages with the frog
            // icon.
            int factories = p1.Factories.Count;
            for (int i = 0; i < factories; i++)
            {
                Factory factory = p1.Factories[i] as Factory;
                if(factory.Level > 1)
                {
                    isUpgrade = true;
                    break;
                }//if
            }//for

            if (isUpgrade == true)
            {
                m_timer += delta;
                if (m_timer >= 2.0)
                {
                    UIManager.Cursors[(int)PlayerId.One - 1].m_isControllerable = false;
                    GameManager.GetPlayer(PlayerId.One).hoover.m_isControllerable = false;
                    m_speachBox.IsDraw = true;
                    m_charaIcon = m_frogTexture;
                    UpdateDrawPump.IsPause = true;
                    m_phase = Phase.SpecialMessage;
                    m_arrow.IsDraw = false;
                    m_arrow.IsValid = false;
                }//if

            }//if
        }//UpdateWaitUpgrade
        //-------------------
        //-------------------
        protected void UpdateSpecialMessage()
        {
            // Pages through messages 13 to 18, switching the speaker icon on each message.
            // Messages 16 and 17 point the arrow at player 1's special button (90 degrees, to its
            // right) and then at player 2's special button (270 degrees, to its left by the cow
            // factory button's width plus 5).
            bool isEnd = UpdateText();

            if (isEnd == true)
            {
                if(m_messageIndex == 14)
                {
                    m_charaIcon = m_rabbitTexture;
                    m_arrow.IsDraw = false;
                    m_arrow.IsValid = false;
                }//if
                else if (m_messageIndex == 15)
                {
                    m_charaIcon = m_frogTexture;
                }//if
                else if (m_messageIndex == 16)
                {
                    Vector2 special = UIManager.sideBars[(int)PlayerId.One - 1].Special.Position;
                    m_arrow.Rotation = MathHelper.ToRadians(90);
                    special.X += TextureManager.UITexture.Button_CowFactory.Width + 55;
                    special.Y += 20;
                    m_arrow.Position = special;
                    m_arrow.IsDraw = true;
                    m_arrow.IsValid = true;
                    m_charaIcon = m_rabbitTexture;
                }//if
                else if (m_messageIndex == 17)
                {
                    Vector2 special = UIManager.sideBars[(int)PlayerId.Two - 1].Special.Position;
                    m_arrow.Rotation = MathHelper.ToRadians(270);
                    special.X -= TextureManager.UITexture.Button_CowFactory.Width + 5;
                    special.Y += 20;
                    m_arrow.Position = special;
                    m_arrow.IsDraw = true;
                    m_arrow.IsValid = true;
                    m_charaIcon = m_frogTexture;
                }//if
                else if(m_messageIndex == 18)
                {
                    m_charaIcon = m_rabbitTexture;
                }//if
                else if (m_messageIndex >= 19)
                {
                    // Phase.End is set first, so Update and Draw return early once the arrow is
                    // gone after Shutdown.
                    m_phase = Phase.End;

                    TransitionState transitionState = Manager.GetState(GameStates.Transition) as TransitionState;
                    // The transition state is told to lead to the menu, with 0.5f passed as its
                    // second argument, before the manager switches to it.
                    transitionState.SetNextState(GameStates.Menu, 0.5f);

                    Manager.ChangeState(GameStates.Transition);
                    // Shutdown, the effect clear and the music stop follow the state change, and
                    // the menu is initialized afresh for its next use.
                    Shutdown();
                    GameManager.GetEffects().ClearEffects();

                    SoundManager.StopBGM();

                    MenuState menu = (MenuState)Manager.GetState(GameStates.Menu);
                    menu.Initialize();
                }//if
            }//if
        }//UpdateSpecialMessage
        //-------------------
        //-------------------
        protected bool AWasPressed()
        {
            // Only controller 0's A button or the keyboard Space key pages the messages.
            return XnInput.IsPressed(GameManager.Controllers[0], Buttons.A)
                   ||
                   XnInput.IsPressed(Keys.Space);
        }//AWasPressed
        //-------------------
        //-------------------
        public override void Draw(GameTime gameTime)
        {
            if (m_phase == Phase.End)
            {
                return;
            }//if

            // Draws the game scene and border through the base pass first. A separate sprite batch
            // pass then draws the speech box and arrow on top.
            Begin();
            DrawContent();
            Game1.DrawBoarder(m_spriteBatch);
            m_spriteBatch.Begin();
            m_speachBox.Draw(m_spriteBatch, m_messageFont, m_charaIcon, Color.White, Color.Crimson, m_isEnglish);
            m_arrow.Draw(m_spriteBatch);
            m_spriteBatch.End();
            End();
        }//Draw
        //-------------------
        //-------------------
        enum Phase
        {
            /// <summary>
            /// Values are listed in the order the tutorial passes through them, from Start to End.
            /// </summary>
            Start,
            WaitSelectMouse,
            BuildMouseMessage,
            WaitBuildMouse,
            BuildCowMessage,
            WaitBuildCow,
            P2BuildCowMessage,
            P2BuildCow,
            WaitAnimalDeathMessage,
            WaitAnimalDeath,
            CollectGoreMessage,
            WaitCollectGore,
            UpgradeMessage,
            WaitUpgrade,
            SpecialMessage,
            End,
        }//Phase
        //-------------------
    }//TutorialState

}//namespace FarmFury
