/*
 * Keeps a mouse-only cursor on one factory at a time: it upgrades that factory until level 5, then
 * builds another mouse factory and switches focus to it. _targetFactory links the methods.
 * DecideNextAction selects it, DiployedGhost updates it after a build, and SwitchToHoover converts
 * it into the money goal before passing control to the money collector. Failed placements lead
 * straight to a fresh decision.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using GameDataLib;


namespace FarmFury
{
    class AICMouseSingle : AICSpam
    {
        #region AICStates


        #endregion //! AICStates

        #region Data


        #endregion  //! Data

        #region Fields
        #region Data
        #endregion  //! Data
        #endregion //! Fields

        #region Constructors
        /// <summary>
        /// The base constructor has already called DecideNextAction before this body runs.
        /// </summary>
        public AICMouseSingle(AICursor owner)
            : base(owner)
        {
            _type     = AICStates.MouseSingle;
            _nextState = AICStates.MouseSingle;
            SetToIcon(UIManager.sideBars[_index].MouseFac);
        }

        #endregion //! Constructors

        #region Destructors

        #endregion //! Destructors

        #region Methods
        public override void DecideNextAction()
        {
            Player player = GameManager.GetPlayer((PlayerId)(_index + 1));
            // Cleared first, so that only the branches that send the cursor to collect money mark
            // the decision as pending again.
            _isUndecided = false;
            // No building at the cap, so a focused factory at level 5 makes way for another.
            if (_targetFactory == null || _targetFactory.IsDead == true
                || player.Factories.Count == 0 || (_targetFactory.Level == 5 && player.IsFactoryLimit))
            {
                //Find a factory to build from.
                _targetFactory = null;
                // Without a break, the last live factory below level 5 becomes the focus. With
                // levels [4, 5, 1], the factory at index 2 is chosen.
                bool shouldBuild = true;
                for(int i = 0; i < player.Factories.Count; i++)
                {
                    if (((Factory)player.Factories[i]).Level < 5
                        && !player.Factories[i].IsDead)
                    {
                        shouldBuild = false;
                        _targetFactory = (Factory)player.Factories[i];
                    }
                }
                
                if (shouldBuild)
                {
                    SetToIcon(UIManager.sideBars[_index].MouseFac);
                    // Money is collected when the factory cannot be afforded, or when the cap
                    // blocks building anyway.
                    if (player.Money < GameData.GetInstance().MouseFactoryCost || player.IsFactoryLimit)
                    {
                        _isUndecided = true;
                        SwitchToHoover(player);
                    }
                }
                else
                {
                    if (_targetFactory.UpgradeCost <= player.Money)
                    {
                        SetToIcon(UIManager.sideBars[_index].Upgrade);
                    }
                    else
                    {
                        _isUndecided = true;
                        SwitchToHoover(player);
                    }
                }
            }
            else
            {
                // Checks exactly level 5. A maxed focus leads to a new mouse factory, and any
                // lower level leads to an upgrade.
                if (_targetFactory.Level == 5)
                {
                    if (GameData.GetInstance().MouseFactoryCost <= player.Money)
                    {
                        SetToIcon(UIManager.sideBars[_index].MouseFac);
                    }
                    else
                    {
                        _isUndecided = true;
                        SwitchToHoover(player);
                    }

                }
                else
                {
                    // The Upgrade button is set whether or not the player can pay. When the player
                    // cannot, SwitchToHoover sets it again and also sets the money goal.
                    SetToIcon(UIManager.sideBars[_index].Upgrade);
                    if (_targetFactory.UpgradeCost <= player.Money)
                    {
                        SetToIcon(UIManager.sideBars[_index].Upgrade);
                    }
                    else
                    {
                        _isUndecided = true;
                        SwitchToHoover(player);
                    }
                }
            }
            _speed = 1;
        }

        /// <summary>
        /// A successful build makes the last factory in the player's list the new focus. An upgrade
        /// keeps the current one.
        /// </summary>
        public override void DiployedGhost(bool isBuild)
        {
            if (isBuild)
            {
                List<CollisionObject> factories = GameManager.GetPlayer((PlayerId)(_index + 1)).Factories;
                _targetFactory = (Factory)factories[factories.Count - 1];
            }
        }

        /// <summary>
        /// Every failed placement leads straight to a new decision instead of the base retry
        /// handling.
        /// </summary>
        public override void DiployedGhostFailed()
        {
            DecideNextAction();
        }

        /// <summary>
        /// Fills in a missing focus, then sets the button and goal the collector works toward. The
        /// goal is a new mouse factory's cost when there is no focus or it is at level 5, and the
        /// focus's upgrade cost otherwise. The base call passes _targetMoney on, so it comes last.
        /// </summary>
        public override void SwitchToHoover(Player player)
        {
            if (_targetFactory == null)
            {
                for (int i = 0; i < player.Factories.Count; i++)
                {
                    if (((Factory)player.Factories[i]).Level < 5
                        && !player.Factories[i].IsDead)
                    {
                        _targetFactory = (Factory)player.Factories[i];
                    }
                }
            }
            //If can't Build
            if (_targetFactory == null)
            {
                SetToIcon(UIManager.sideBars[_index].MouseFac);
                _targetMoney = GameData.GetInstance().MouseFactoryCost;
            }
            else if (_targetFactory.Level == 5)
            {
                SetToIcon(UIManager.sideBars[_index].MouseFac);
                _targetMoney = GameData.GetInstance().MouseFactoryCost;
            }
            else
            {
                SetToIcon(UIManager.sideBars[_index].Upgrade);
                _targetMoney = _targetFactory.UpgradeCost;
            }
            base.SwitchToHoover(player);
        }

        /// <summary>
        /// Plain pass-through to the base search for an upgrade target.
        /// </summary>
        public override void SetUpgradeTarget()
        {
            base.SetUpgradeTarget();
        }
        #endregion //! Methods
    }
}
