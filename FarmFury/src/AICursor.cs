/*
 * Drives a computer player. AICursor registers one strategy state, chosen by its mode, in a
 * StateManager and passes its position, target icon and decisions on to that state. The AIH states
 * steer the player's hoover. While no gore is counted, each hoover state heads once for a fixed
 * point on its own side; otherwise it heads for the richest grid cell in that player's half. It
 * turns the hoover off once the player holds enough money. The owner number less one picks the
 * player and the screen half, and in AIHBalanceRand it also picks the AICursor in
 * UIManager.Cursors to prompt.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    class AICursor : PlayerCursor
    {
        /// <summary>
        /// Mirrors the mode given to the constructor; both constructors write it together with
        /// _states.CurrentState.
        /// </summary>
        AICStates _currentState;
        /// <summary>
        /// Holds the strategy this cursor runs; the switch registers only the state that matches
        /// mode.
        /// </summary>
        StateManager<AICStates> _states;

        /// <summary>
        /// Registers and selects the strategy state that matches mode; each mode maps to one state
        /// class, and Basic uses AICSpam.
        /// </summary>
        public AICursor(Vector2 pos, int owner, Texture2D tex, AICStates mode)
            : base(pos, owner, tex, PlayerIndex.One)
        {
            _states = new StateManager<AICStates>();

            //figure out which one the states are and setup the state manager
            switch (mode)
            {
                case AICStates.MouseBalanced:
                    {
                        _states.AddState(AICStates.MouseBalanced, new AICMouseBalanced(this));
                        break;
                    }
                case AICStates.MouseSingle:
                    {
                        _states.AddState(AICStates.MouseSingle, new AICMouseSingle(this));
                        break;
                    }
                case AICStates.CowBalanced:
                    {
                        _states.AddState(AICStates.CowBalanced, new AICCowBalanced(this));
                        break;
                    }
                case AICStates.CowSingle:
                    {
                        _states.AddState(AICStates.CowSingle, new AICCowSingle(this));
                        break;
                    }
                case AICStates.Basic:
                    {
                        _states.AddState(AICStates.Basic, new AICSpam(this));
                        break;
                    }
                case AICStates.BalanceRand:
                    {
                        _states.AddState(AICStates.BalanceRand, new AICBalanceRand(this));
                        break;
                    }
                default:
                    break;
            }
            
            

            _states.CurrentState = mode;
            _currentState = mode;

        }

        /// <summary>
        /// Builds the same state as the first constructor, then points the strategy at the target
        /// button straight away.
        /// </summary>
        public AICursor(Vector2 pos, int owner, Texture2D tex, Button target, AICStates mode)
            : base(pos, owner, tex, PlayerIndex.One)
        {
            _states = new StateManager<AICStates>();

            switch (mode)
            {
                case AICStates.MouseBalanced:
                    {
                        _states.AddState(AICStates.MouseBalanced, new AICMouseBalanced(this));
                        break;
                    }
                case AICStates.MouseSingle:
                    {
                        _states.AddState(AICStates.MouseSingle, new AICMouseSingle(this));
                        break;
                    }
                case AICStates.CowBalanced:
                    {
                        _states.AddState(AICStates.CowBalanced, new AICCowBalanced(this));
                        break;
                    }
                case AICStates.CowSingle:
                    {
                        _states.AddState(AICStates.CowSingle, new AICCowSingle(this));
                        break;
                    }
                case AICStates.Basic:
                    {
                        _states.AddState(AICStates.Basic, new AICSpam(this));
                        break;
                    }
                case AICStates.BalanceRand:
                    {
                        _states.AddState(AICStates.BalanceRand, new AICBalanceRand(this));
                        break;
                    }
                default:
                    break;
            }

            _currentState = mode;
            _states.CurrentState = mode;

            // Runs after the state is added and selected, because it forwards through
            // _states.ActiveState.
            SetToIcon(target);
        }

        public int TextureHeight { get { return m_texture.Height; } }

        /// <summary>
        /// Replaces PlayerCursor.Update without calling it, so no gamepad or keyboard input, popup
        /// check or screen clamping applies to this cursor. While active, it advances the strategy
        /// and any held ghost, runs the slowdown timer, and copies Speed into the strategy's
        /// _speed. That copy lets a ChangeSpeed slowdown also slow the AI, until UpdateSlowdown
        /// restores the speed.
        /// </summary>
        public override void Update(float time)
        {
            if(active)
            {
                _states.Update(time);

                if (ghost != null)
                    ghost.Update(time);

                UpdateSlowdown(time);

                (_states.ActiveState as AICSpam)._speed = Speed;
            }
            // Runs in the inactive case too, so the slowdown can expire even while the cursor is
            // inactive.
            else
                UpdateSlowdown(time);
        }

        /// <summary>
        /// The cast expects the active state to be an AICSpam; the same holds for the forwarding
        /// methods below and for Update.
        /// </summary>
        public void SetPosition(Vector2 pos)
        {
            (_states.ActiveState as AICSpam)._startPos = pos;
        }

        /// <summary>
        /// Lets the strategy choose its next move; AIHBalanceRand calls this once a player with no
        /// factories can afford a mouse factory.
        /// </summary>
        public void DecideNextAction()
        {
            ((AICSpam)_states.ActiveState).DecideNextAction();
        }
        public void SetToIcon(Button target)
        {
            ((AICSpam)_states.ActiveState).SetToIcon(target);
        }

        public void SettoPlace(Button target)
        {
            ((AICSpam)_states.ActiveState).SetToPlace();
        }
    }

    /// <summary>
    /// Basic hoover state and the base of the other AIH states. Each Update picks a target, moves
    /// the hoover toward it, then checks whether the money goal has been met.
    /// </summary>
    class AIHSpam : State<AIHStates>
    {
        protected AIHoover _owner;

        /// <summary>
        /// Zero-based player slot, owner.Owner - 1: 0 for player one and 1 for player two.
        /// </summary>
        protected int _index;

        /// <summary>
        /// Unit heading of the hoover, or zero once it has reached _targetPos or has no distance
        /// left to cover.
        /// </summary>
        public Vector2 _direction;

        /// <summary>
        /// Where the current leg began; Vector2.Zero means the hoover has not yet taken its first
        /// position.
        /// </summary>
        public Vector2 _startPos;

        public Vector2 _targetPos;

        /// <summary>
        /// Grid cell (X column, Y row) currently aimed at; a search retargets only when the richest
        /// cell differs from it.
        /// </summary>
        public Point _targetIndex;

        public float _lerpProgress;

        /// <summary>
        /// Money goal, drawn once per state object, at which the hoover is switched off.
        /// </summary>
        public int _nextMoney;

        protected System.Random _rand;

        /// <summary>
        /// Default goal range of 250 to 499, since Random.Next excludes its upper bound;
        /// AIHMouseSingle replaces it.
        /// </summary>
        protected int _minNextMoney = 250;
        protected int _maxNextMoney = 500;

        /// <summary>
        /// Distance moved per unit of delta along _direction.
        /// </summary>
        public float _speed = 128.0f;

        /// <summary>
        /// Subclasses call this first and then overwrite the type, the next state and, for
        /// AIHMouseSingle, the money goal.
        /// </summary>
        public AIHSpam(AIHoover owner)
            : base()
        {
            _type = AIHStates.Basic;

            //set the next state to be this same state to repeat it
            _nextState = AIHStates.Basic;

            //set the owner
            _owner = owner;
            _index = owner.Owner - 1;

            //set the rand 
            _rand = new System.Random();

            _startPos = Vector2.Zero;

            _nextMoney = _rand.Next(_minNextMoney, _maxNextMoney);
        }

        public override void OnActive()
        {
        }

        public override void OnEnd()
        {
        }

        /// <summary>
        /// Always returns _nextState, which these classes set only in their constructors, so the
        /// state never switches itself away.
        /// </summary>
        public override AIHStates Update(float delta)
        {
            //if there is no gore
            if (UpdateDrawPump.GoreCount == 0)
            {
                //when you start, you have to find your start position
                if (_startPos == Vector2.Zero)
                {
                    // This branch runs only while _startPos is zero, so the fixed point is set
                    // once; later gore-free frames leave the heading as it is.
                    _startPos = _owner.Position;

                    //figure out which trench area to send it to
                    if (_index == 0)
                    {
                        _targetPos = new Vector2(390.0f, 360.0f);
                        _direction = _targetPos - _startPos;
                        _direction.Normalize();
                    }
                    else
                    {
                        _targetPos = new Vector2(1030.0f, 360.0f);
                        _direction = _targetPos - _startPos;
                        _direction.Normalize();
                    }
                }
            }
            else
            {
                // Retargets toward the richest cell on every frame that gore exists; the heading
                // is kept when that cell is unchanged or no cell holds a positive value.
                SearchTarget();
            }
            //move the hoover along this line
            _owner.Position = _owner.Position + (_direction * _speed * delta);
            // Stops on the target instead of moving past it.
            if (_direction != Vector2.Zero && Vector2.Dot(_targetPos - _owner.Position, _direction) <= 0)
            {
                // Example: with heading (1, 0), speed 128 and delta 0.1, the hoover moves 12.8 a
                // frame. From x = 380 it reaches 392.8; the remaining (-2.8, 0) dotted with the
                // heading is -2.8, so it snaps to 390 and stops.
                _owner.Position = _targetPos;
                _direction = Vector2.Zero;
            }


            //decide what to do next, spam factories
            DecideNextAction();
            

            //return the next state that i want to be
            return _nextState;
        }

        /// <summary>
        /// In the condition, &amp;&amp; binds tighter than ||, so at the factory limit only a
        /// non-Basic AI that still has a factory below level 5 gives way. The base test is strictly
        /// greater than the goal, while the subclasses use greater or equal.
        /// </summary>
        protected virtual void DecideNextAction()
        {
            Player owner = GameManager.GetPlayer((PlayerId)(_index + 1));

            // At the factory limit only an upgrade is left to save for, which the Basic cursor
            // never makes, so it keeps collecting; the Balanced cursors that share this state
            // go back to upgrade.
            if (owner.Money > _nextMoney && (!owner.IsFactoryLimit || GameManager.GetAIType(owner.CharacterType) != AICStates.Basic
                && owner.Factories.Exists(f => ((Factory)f).Level < 5)))
            {
                owner.DeactivateHoover();
            }
        }

        /// <summary>
        /// Scans every row and the player's columns for the highest value. Aims the hoover at that
        /// cell's position after RestrictToScreen has clamped it, and turns the sprite to face the
        /// new heading.
        /// </summary>
        protected virtual void SearchTarget()
        {
            //get the grid 
            int[,] grid = GameManager.Grid.Grid;

            // Starting at 0 means cells holding 0 or less are never picked, and ties keep the
            // first cell in row order.
            int highestMoney = 0;

            int left;
            int right;

            // The two halves overlap by four columns. With 20 columns, player one scans columns 0
            // to 11 and player two scans 8 to 19.
            if (_index == 0)
            {
                left = 0;
                right = (int)(grid.GetLength(1) *0.5f) + 2;
            }
            else
            {
                left = (int)(grid.GetLength(1) * 0.5f) - 2;
                right = grid.GetLength(1);
            }
            Point checkedPos = new Point(-1, -1);
            //search for the highest money
            for (int i = 0; i < grid.GetLength(0); ++i)
            {
                for (int j = left; j < right; ++j)
                {
                    if (grid[i, j] > highestMoney)
                    {
                        checkedPos.X = j;
                        checkedPos.Y = i;
                        highestMoney = grid[i, j];
                    }
                }
            }

            //after searching, if the checkedindex has been set, ASSIGN
            if (checkedPos.X != -1 && checkedPos != _targetIndex)
            {
                // Only a new cell restarts the leg, so finding the same richest cell does not
                // reset the start point and heading every frame.
                _targetIndex = checkedPos;
                _targetPos = GameManager.Grid.GetCellPosition(checkedPos);
                _lerpProgress = 0.0f;
                _startPos = _owner.Position;

                //restrict that 
                RestrictToScreen();
                // The heading is taken after clamping, so it points at the reachable spot; a
                // target equal to the current position leaves a zero heading, because normalizing
                // is skipped.
                _direction = _targetPos - _startPos;
                if (_direction != Vector2.Zero)
                    _direction.Normalize();
                // Atan2 gives the heading angle from -π to π, and adding π/2 gives rotation 0 for
                // straight up (0, -1) and π/2 for right (1, 0). The checks keep the result between
                // 0 and 2π.
                float newRotation = (float)(System.Math.Atan2(_direction.Y, _direction.X)) + MathHelper.PiOver2;
                if (newRotation > MathHelper.TwoPi)
                {
                    newRotation -= MathHelper.TwoPi;
                }
                if (newRotation < 0)
                {
                    newRotation += MathHelper.TwoPi;
                }

                _owner.Rotation = newRotation;
            }
        }


        /// <summary>
        /// Keeps the whole hoover sprite on its owner's side. For player one, x stays between the
        /// side bar plus half the sprite and 640. For player two, x stays between 640 and the right
        /// side bar less half the sprite. Y stays between the top bar plus half the sprite and the
        /// bottom less half; half the width serves as the vertical margin too.
        /// </summary>
        protected void RestrictToScreen()
        {
            int halfSpriteWidth = TextureManager.GameTextures.Hoover.Width / 2;
            if (_owner.Owner == 1)
            {
                float right = 640.0f;
                if (_targetPos.X > right)
                {
                    _targetPos.X = right;
                }
                int left = GameManager.GameBounds.X + TextureManager.UITexture.SideBar.Width + halfSpriteWidth;
                if (_targetPos.X < left)
                {
                    _targetPos.X = left;
                }
            }

            if (_owner.Owner == 2)
            {
                float right = GameManager.GameBounds.Right - TextureManager.UITexture.SideBar.Width - halfSpriteWidth;
                if (_targetPos.X > right)
                {
                    _targetPos.X = right;
                }
                float left = 640.0f;
                if (_targetPos.X < left)
                {
                    _targetPos.X = left;
                }
            }

            int top = GameManager.GameBounds.Y + TextureManager.UITexture.Bar.Height + halfSpriteWidth;
            if (_targetPos.Y < top)
            {
                _targetPos.Y = top;
            }

            if (_targetPos.Y > GameManager.GameBounds.Bottom - halfSpriteWidth)
            {
                _targetPos.Y = GameManager.GameBounds.Bottom - halfSpriteWidth;
            }
        }
    }

    /// <summary>
    /// Hoover state that stops at the money goal, and also as soon as a player with no factories
    /// can afford a mouse factory; in that case it also prompts that player's AICursor.
    /// </summary>
    class AIHBalanceRand : AIHSpam
    {
        public AIHBalanceRand(AIHoover owner)
            : base(owner)
        {
            _nextState = AIHStates.BalanceRand;
            _type = AIHStates.BalanceRand;
        }

        protected override void DecideNextAction()
        {
            Player owner = GameManager.GetPlayer((PlayerId)(_index + 1));

            if (owner.Money >= _nextMoney)
            {
                owner.DeactivateHoover();
            }

            if (owner.Factories.Count == 0)
            {
                if (owner.Money >= GameDataLib.GameData.GetInstance().MouseFactoryCost)
                {
                    // The cast expects the cursor in slot _index to be an AICursor.
                    owner.DeactivateHoover();
                    (UIManager.Cursors[_index] as AICursor).DecideNextAction();
                }
            }
        }
    }

    /// <summary>
    /// Stops at the money goal (250 to 499 by default) or, while the player has no factories, as
    /// soon as a cow factory is affordable.
    /// </summary>
    class AIHCowSingle : AIHSpam
    {
        public AIHCowSingle(AIHoover owner)
            : base(owner)
        {
            _type = AIHStates.CowSingle;
            _nextState = AIHStates.CowSingle;
        }

        protected override void DecideNextAction()
        {
            Player owner = GameManager.GetPlayer((PlayerId)(_index + 1));

            if (owner.Money >= _nextMoney || (owner.Factories.Count == 0 && owner.Money >= GameDataLib.GameData.GetInstance().CowFacoryCost))
            {
                owner.DeactivateHoover();
            }
        }
    }

    class AIHMouseSingle : AIHSpam
    {
        public AIHMouseSingle(AIHoover owner)
            : base(owner)
        {
            _type = AIHStates.MouseSingle;
            _nextState = AIHStates.MouseSingle;

            // Replaces the base constructor's draw with a goal from the mouse factory cost up to
            // 1199. Random.Next throws ArgumentOutOfRangeException if that cost exceeds 1200.
            _minNextMoney = GameDataLib.GameData.GetInstance().MouseFactoryCost;
            _maxNextMoney = 1200;
            _nextMoney = _rand.Next(_minNextMoney, _maxNextMoney);
        }

        protected override void DecideNextAction()
        {
            Player owner = GameManager.GetPlayer((PlayerId)(_index + 1));

            // Same test as AIHCowSingle, but against the mouse factory cost.
            if (owner.Money >= _nextMoney || (owner.Factories.Count == 0 && owner.Money >= GameDataLib.GameData.GetInstance().MouseFactoryCost))
            {
                owner.DeactivateHoover();
            }
        }
    }
}
