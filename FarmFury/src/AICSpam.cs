/*
 * Base behaviour for a computer-controlled cursor. It moves to a side-bar button, then to a spot
 * on the field, and deploys the ghost it picked up there as a new factory or an upgrade. Update is
 * the per-tick entry point: it either repeats DecideNextAction while _isUndecided is set, or
 * advances the MoveToIcon and MoveToPlace movement. DecideNextAction sets the target through
 * SetToIcon. Reaching the button leads to SetToPlace, reaching the spot leads to deployment, and
 * failures go through DiployedGhostFailed. SwitchToHoover hands control to the player's money
 * collector with _targetMoney as its goal. Subclasses change the decision rules through the
 * virtual methods.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using GameDataLib;


namespace FarmFury
{
    class AICSpam : State<AICStates>
    {
        #region AICStates

        /// <summary>
        /// Sub-states of the cursor's movement. Idle is only set when this state ends, and Update
        /// does nothing in it.
        /// </summary>
        public enum States
        {
            MoveToIcon,
            MoveToPlace,
            Idle
        }

        #endregion //! AICStates

        #region Data

        /// <summary>
        /// Movement data: _direction is a unit vector toward _targetPos, and each tick the cursor
        /// moves _speed times delta along it. _startPos and _lerpProgress are reset on every new
        /// target.
        /// </summary>
        public Vector2      _startPos;
        public Vector2      _targetPos;
        public Vector2      _direction;
        public float        _lerpProgress;
        public float        _speed;

        #endregion  //! Data

        #region Fields

        protected AICursor      _owner;
        protected States        _currentState;
        protected Button        _targetButton;
        /// <summary>
        /// Zero-based side-bar index, one less than the owning player's number.
        /// </summary>
        protected int           _index;
        protected Random        _rand;
        protected Factory       _targetFactory;

        /// <summary>
        /// Money goal handed to the money collector by SwitchToHoover. It starts at 500.
        /// </summary>
        protected int           _targetMoney;

        /// <summary>
        /// Set by the base deploy handlers and cleared after a successful deployment.
        /// </summary>
        protected bool          _isSecondTry;
        protected bool          _isTouchButton;
        /// <summary>
        /// While true, Update calls DecideNextAction each tick instead of moving the cursor.
        /// </summary>
        protected bool          _isUndecided;

        #endregion //! Fields

        #region Constructors

        public AICSpam(AICursor owner)
        {
            _speed          = 1;
            _type           = AICStates.Basic;
            _nextState      = AICStates.Basic;
            
            _owner          = owner;
            // Player numbers start at 1, so player 1 uses side bar 0.
            _index          = owner.Owner - 1;
            _rand           = new Random();
            _targetFactory  = null;
            _targetMoney    = 500;

            _lerpProgress   = 0.0f;
            _currentState   = States.MoveToIcon;
            _startPos       = _owner.Position;
            _isSecondTry    = false;
            _isTouchButton  = false;
            _isUndecided    = false;

            // This is a virtual call, so a subclass's DecideNextAction runs here before that
            // subclass's constructor body has assigned its own fields.
            DecideNextAction();
        }

        #endregion //! Constructors

        #region Destructors
        #endregion //! Destructors

        #region Operators
        #endregion //! Operators

        #region Properties
        #endregion //! Properties

        #region Methods

        /// <summary>
        /// Reactivating the state always starts again from the move to a button.
        /// </summary>
        public override void OnActive()
        {
            _currentState   = States.MoveToIcon;
        }

        public override void OnEnd()
        {
            _currentState   = States.Idle;
        }

        /// <summary>
        /// Code that will allow this controller to move to their next target.
        /// </summary>
        /// <param name="delta">Elapsed game time since last update call.</param>
        /// <returns>State the AIController is in or should be changed to</returns>
        public override AICStates Update(float delta)
        {

            // A pending decision takes priority over movement. The returned _nextState is the
            // subclass's own type, so the state machine stays in this state.
            if (_isUndecided)
            {
                DecideNextAction();
            }
            else if (_currentState == States.MoveToIcon)
            {
               UpdateMoveToIcon(delta);
            }
            else if (_currentState == States.MoveToPlace)
            {
               UpdateMoveToPlace(delta);
            }

            return _nextState;
        }

        /// <summary>
        /// Moves the cursor toward the target button until its hotspot, Position plus Origin, falls
        /// inside the button's Space rectangle, and then switches to placing.
        /// </summary>
        protected virtual void UpdateMoveToIcon(float delta)
        {
            int x = (int)(_owner.Position.X + _owner.Origin.X);
            int y = (int)(_owner.Position.Y + _owner.Origin.Y);

            if (_targetButton.Space.Contains(x, y))
            {
                // The side bar is given the hotspot point before SetToPlace, which then reads
                // _owner.ghost to choose between building and upgrading.
                UIManager.sideBars[_index].CheckAICursor(_owner.Position + _owner.Origin);
                SetToPlace();
            }
            else
            {
                float distance = _speed * delta;

                _owner.Position += _direction * distance;

                // The cursor snaps to the target when less than one step remains. For example,
                // with a step of 4 and 3 left, it lands exactly on the target. Otherwise the
                // direction is re-aimed each tick.
                if (Vector2.Distance(_owner.Position, _targetPos) < distance)
                {
                    _owner.Position = _targetPos;
                }
                else
                {
                    Vector2 newDirection = _targetPos - _owner.Position;
                    newDirection.Normalize();
                    _direction = newDirection;
                }
            }
        }

        protected virtual void UpdateMoveToPlace(float delta)
        {
            // Exact comparison works because the snap below places the cursor precisely on
            // _targetPos.
            bool reachedEnd = (_owner.Position == _targetPos);

            //Move Cursor
            if (reachedEnd == false)
            {
                float distance = _speed * delta;

                _owner.Position += _direction * distance;

                if (Vector2.Distance(_owner.Position, _targetPos) < distance)
                {
                    _owner.Position = _targetPos;
                }
            }
            else
            {
                //Try and place factory.
                if (_owner.ghost != null && (_isSecondTry || reachedEnd))
                {
                    // Any ghost that is not an upgrade counts as a build. This flag tells
                    // DiployedGhost whether a new factory was made.
                    bool isBuild = true;
                    if (_owner.ghost.type == GhostType.Upgrade
                        || _owner.ghost.type == GhostType.Upgrade)
                        isBuild = false;

                    // In this branch reachedEnd is already true, so deployment depends only on a
                    // ghost being held. On success, the subclass hook runs before the next
                    // decision.
                    if (_owner.DeployGhost())
                    {
                        _isSecondTry = false;

                        DiployedGhost(isBuild);

                        DecideNextAction();
                    }
                    else
                    {
                        DiployedGhostFailed();
                    }
                }
                else
                {
                    // With no ghost at the destination, the cursor simply picks a new action.
                    if (_owner.ghost == null)
                    { 
                        if(reachedEnd)
                            DecideNextAction();
                    }
                }
            }
        }

        /// <summary>
        /// Hook called after a successful deployment. Subclasses use it to track a newly built
        /// factory.
        /// </summary>
        public virtual void DiployedGhost(bool isBuild)
        {
            _isSecondTry = true;
        }
        
        /// <summary>
        /// Decides how to proceed after a deployment fails. Without a live _targetFactory, or when
        /// the ghost is an unaffordable factory or any upgrade, a new decision is made. A factory
        /// ghost the player can still afford is sent back to SetToPlace, which samples a new random
        /// spot.
        /// </summary>
        public virtual void DiployedGhostFailed() 
        {
            _isSecondTry = true;

            if (_targetFactory == null || _targetFactory.IsDead == true)
            {
                DecideNextAction();
            }
            else if ((_owner.ghost.type == GhostType.CowFactory 
                    && GameManager.GetPlayer((PlayerId)(_index + 1)).Money < GameData.GetInstance().CowFacoryCost)
                || (_owner.ghost.type == GhostType.MouseFactory 
                    && GameManager.GetPlayer((PlayerId)(_index + 1)).Money < GameData.GetInstance().MouseFactoryCost)
                || ((_owner.ghost.type == GhostType.Upgrade || _owner.ghost.type == GhostType.Upgrade) 
                    && _targetFactory.UpgradeCost > GameManager.GetPlayer((PlayerId)(_index + 1)).Money)
                || ((_owner.ghost.type == GhostType.Upgrade || _owner.ghost.type == GhostType.Upgrade)
                    && GameManager.GetPlayer((PlayerId)(_index + 1)).Factories.Count == 0)
                || (_owner.ghost.type == GhostType.Upgrade && _targetFactory.identity == Identity.MouseFactory)
                || (_owner.ghost.type == GhostType.Upgrade && _targetFactory.identity == Identity.CowFactory))
            {
                 DecideNextAction();
                 return;
            }

            if (_owner.ghost == null)
            {
                DecideNextAction();
            }
            else if ((_owner.ghost.type == GhostType.CowFactory || _owner.ghost.type == GhostType.MouseFactory))
            {
                SetToPlace();
            }
        }

        /// <summary>
        /// Default decision. With at least 500 money and room under the cap, a 0 or 1 roll picks
        /// cow or mouse respectively. Otherwise money is collected while the cursor heads to a
        /// factory button.
        /// </summary>
        public virtual void DecideNextAction()
        {

            Player owner = GameManager.GetPlayer((PlayerId)(_index + 1));
            if (owner.Money >= 500 && !owner.IsFactoryLimit)
            {
                int roll = _rand.Next(0, 2);
                if (roll == 1)
                {
                    SetToIcon(UIManager.sideBars[_index].MouseFac);
                }
                else
                {
                    SetToIcon(UIManager.sideBars[_index].CowFac);
                }
            }
            else
            {
                // SwitchToHoover runs before the button is chosen and leaves the state at
                // MoveToIcon. Next(4) gives 0 to 3, so only a 3 picks cow, a 1 in 4 chance.
                SwitchToHoover(owner);
                int nextIcon = _rand.Next(4);
                if (nextIcon > 2)
                {
                    SetToIcon(UIManager.sideBars[_index].CowFac);
                }
                else
                {
                    SetToIcon(UIManager.sideBars[_index].MouseFac);
                }
            }

            _isUndecided = false;
            _speed = 1;
        }

        /// <summary>
        /// Passes _targetMoney to the collector's active state, drops the held ghost, activates the
        /// collector, and leaves this cursor heading back to a button.
        /// </summary>
        public virtual void SwitchToHoover(Player player)
        {
            ((AIHSpam)((AIHoover)player.hoover)._states.ActiveState)._nextMoney = _targetMoney;
            // UnSet Ghost
            _owner.UnsetGhost();

            // Activate Hoover
            player.ActivateHoover();

            // Set to wait at default position
            _currentState = States.MoveToIcon;
        }

        /// <summary>
        /// Aims the cursor at a button's Position plus Origin and resets the movement data.
        /// </summary>
        public virtual void SetToIcon(Button target)
        {
            _currentState = States.MoveToIcon;
            _startPos = _owner.Position;
            _targetPos = target.Position + target.Origin;
            _lerpProgress = 0;

            _targetButton = target;

            Vector2 direction = _targetPos - _startPos;
            direction.Normalize();
            _direction = direction;
        }

        /// <summary>
        /// Chooses where to deploy the held ghost. Factory ghosts get a random free spot in the
        /// player's build area, and upgrade ghosts are sent to an existing factory through
        /// SetUpgradeTarget. A missing ghost leads to a new decision.
        /// </summary>
        public virtual void SetToPlace()
        {
            _currentState = States.MoveToPlace;
            _startPos = _owner.Position;
            _lerpProgress = 0;

            if (_owner.ghost == null)
            {
                DecideNextAction();
                return;
            }

            // Generate target:
            if (_owner.ghost.type == GhostType.CowFactory 
                || _owner.ghost.type == GhostType.MouseFactory)
            {
                Player owner = GameManager.GetPlayer((PlayerId)(_index + 1));
                bool isNotColliding = false;
                // Extra clearance added to the factory radius in the collision test.
                float gap = 1.5f;
                // An unaffordable build is dropped and turned into a money-collecting goal before
                // any spot is searched.
                if ((_owner.ghost.type == GhostType.CowFactory
                        && owner.Money < GameDataLib.GameData.GetInstance().CowFacoryCost)
                    || (_owner.ghost.type == GhostType.MouseFactory
                        && owner.Money < GameDataLib.GameData.GetInstance().MouseFactoryCost))
                {
                    SwitchToHoover(owner);
                    return;
                }
                // Samples random points until one does not collide; if the build area is too full
                // to find one in 100 tries, control goes back to the money collector instead.
                int attempts = 0;
                while (isNotColliding == false)
                {
                    if (++attempts > 100)
                    {
                        SwitchToHoover(owner);
                        return;
                    }
                    // Random.Next excludes its upper bound, so Y runs from just below the top bar
                    // plus 25 up to the bottom edge minus the cursor's texture height.
                    _targetPos.Y = _rand.Next(
                        GameManager.GameBounds.Y + TextureManager.UITexture.Bar.Height + 25,
                        GameManager.GameBounds.Bottom - _owner.TextureHeight);

                    //Left Player
                    if (_index == 0)
                    {
                        // The left player's area starts 40 past the side bar and spans BUILD_AREA
                        // - 40. For example, min 200 with BUILD_AREA 300 gives X in 200 to 459.
                        int min = GameManager.GameBounds.X + TextureManager.UITexture.SideBar.Width + 40;
                        _targetPos.X = _rand.Next(
                            min,
                            min + (Player.BUILD_AREA - 40));
                    }
                    else
                    {
                        // The right player's area is mirrored, ending 40 before the right side
                        // bar.
                        int max = GameManager.GameBounds.Right - TextureManager.UITexture.SideBar.Width - 40;
                        _targetPos.X = _rand.Next(
                            max - (Player.BUILD_AREA - 40),
                            max);
                    }

                    // The first cow factory texture's radius is used for both factory kinds when
                    // testing for overlap.
                    if(!CollisionManager.GetInstance().CollisionCheck(
                        TextureManager.GetTexRadius(TextureManager.GameTextures.CowFactories[0], false) + gap, _targetPos))
                    {

                        isNotColliding = true;
                        Vector2 direction = _targetPos - _owner.Position;
                        direction.Normalize();
                        _direction = direction;
                    }
                }
            }
            else
            {
                // Upgrade ghosts do not get a random spot; they go to an existing factory instead.
                SetUpgradeTarget();
            }
        }

        /// <summary>
        /// Aims the cursor at the first factory that is alive, below level 5 and affordable, and
        /// makes it _targetFactory. It is reached only from SetToPlace with a ghost held, so
        /// reading _owner.ghost here relies on that. If no factory qualifies, a new decision is
        /// made. With no factories at all, money is collected instead.
        /// </summary>
        public virtual void SetUpgradeTarget()
        {
            Player owner = GameManager.GetPlayer((PlayerId)(_index + 1));
            int l_numFactories = owner.Factories.Count;
            bool canUpgrade = false;
            if (l_numFactories != 0)
            {
                for (int i = 0; i < l_numFactories; i++)
                {
                    if (((Factory)owner.Factories[i]).Level < 5
                        && !owner.Factories[i].IsDead
                        && ((Factory)owner.Factories[i]).UpgradeCost <= owner.Money)
                    {
                        if (((Factory)owner.Factories[i]).identity == Identity.CowFactory 
                            && _owner.ghost.type == GhostType.Upgrade
                            || (((Factory)owner.Factories[i]).identity == Identity.MouseFactory 
                                && _owner.ghost.type == GhostType.Upgrade))
                        {
                            _targetFactory = (Factory)owner.Factories[i];
                            // The target is the factory's Position, not Position plus Origin as it
                            // is for buttons.
                            _targetPos = _targetFactory.Position;
                            Vector2 direction = _targetPos - _owner.Position;
                            direction.Normalize();
                            _direction = direction;
                            canUpgrade = true;
                            break;
                        }
                    }
                }
                if (!canUpgrade)
                {
                    DecideNextAction();
                }
            }
            else
            {
                SwitchToHoover(owner);
            }
        }

        #endregion //! Methods

    }
}
