/*
 * Keeps a cow-only cursor focused on one factory at a time: it upgrades that factory until level
 * 5, then builds another cow factory and takes the new one as its focus. _targetFactory is the
 * shared state. DecideNextAction chooses it, DiployedGhost replaces it after a successful build,
 * and SwitchToHoover turns it into the money goal before handing control to the money collector. A
 * failed placement leads straight to a new decision rather than to the base retry logic.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using GameDataLib;


namespace FarmFury
{
    class AICCowSingle : AICSpam
    {
        #region AICStates


        #endregion //! AICStates

        #region Data


        #endregion  //! Data

        #region Fields
        #region Data
        #endregion  //! Data
        /// <summary>
        /// The build button this cursor returns to. Later calls fill it in again if it is still
        /// null.
        /// </summary>
        private Button m_buttonToUse;
        #endregion //! Fields

        #region Constructors
        public AICCowSingle(AICursor owner)
            : base(owner)
        {
            _type           = AICStates.CowSingle;
            _nextState      = AICStates.CowSingle;
            // This runs after the base constructor has already called DecideNextAction, which is
            // why that method checks this field for null.
            m_buttonToUse   = UIManager.sideBars[_index].CowFac;
            SetToIcon(m_buttonToUse);
        }

        #endregion //! Constructors

        #region Destructors

        #endregion //! Destructors

        #region Methods
        public override void DecideNextAction()
        {
            _isUndecided = false;
            Player player = GameManager.GetPlayer((PlayerId)(_index + 1));
            // This can be null on the first call, which comes from the base constructor before
            // this class's constructor body runs.
            if (m_buttonToUse == null)
            {
                m_buttonToUse = UIManager.sideBars[_index].CowFac;
            }

            // No building at the cap, so a focused factory at level 5 makes way for another.
            if (_targetFactory == null || _targetFactory.IsDead == true
                || player.Factories.Count == 0 || (_targetFactory.Level >= 5 && player.IsFactoryLimit))
            {
                //Find a factory to build from.
                _targetFactory = null;
                // The loop has no break, so the last live factory below level 5 in the list
                // becomes the focus. For example, with levels [2, 5, 3], the factory at index 2 is
                // picked.
                bool shouldBuild = true;
                for (int i = 0; i < player.Factories.Count; i++)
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
                    SetToIcon(m_buttonToUse);
                    if (player.Money < GameData.GetInstance().CowFacoryCost || player.IsFactoryLimit)
                    {
                        _isUndecided = true;
                        SwitchToHoover(player);
                    }
                }
                else
                {
                    // Upgrades only when the focused factory's next level is affordable; otherwise
                    // the missing money is collected.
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
                // The focus is still valid here. A maxed factory leads to a new cow factory, and
                // any other level leads to an upgrade of the same factory.
                if (_targetFactory.Level >= 5)
                {
                    if (GameData.GetInstance().CowFacoryCost <= player.Money)
                    {
                        SetToIcon(UIManager.sideBars[_index].CowFac);
                    }
                    else
                    {
                        _isUndecided = false;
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
                        _isUndecided = false;
                        SwitchToHoover(player);
                    }
                }
            }
            _speed = 1;
        }

        /// <summary>
        /// After a successful build, the last entry in the player's factory list is taken as the
        /// new focus. Upgrades leave the focus unchanged.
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
        /// Replaces the base retry logic: every failed placement leads to a fresh decision.
        /// </summary>
        public override void DiployedGhostFailed()
        {
            DecideNextAction();
        }

        /// <summary>
        /// Picks a focus if there is none, then sets the button and the money goal the collector
        /// will work toward. The goal is a new factory's cost when there is no focus or the focus
        /// is at level 5, and the focus's upgrade cost otherwise. The base call reads _targetMoney,
        /// so it must run last.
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
                SetToIcon(m_buttonToUse);
                _targetMoney = GameData.GetInstance().CowFacoryCost;
            }
            else if (_targetFactory.Level == 5)
            {
                SetToIcon(m_buttonToUse);
                _targetMoney = GameData.GetInstance().CowFacoryCost;
            }
            else
            {
                SetToIcon(UIManager.sideBars[_index].Upgrade);
                _targetMoney = _targetFactory.UpgradeCost;
            }
            base.SwitchToHoover(player);
        }

        /// <summary>
        /// Kept as a plain pass-through to the base upgrade-target search.
        /// </summary>
        public override void SetUpgradeTarget()
        {
            base.SetUpgradeTarget();
        }
        #endregion //! Methods
    }
}
