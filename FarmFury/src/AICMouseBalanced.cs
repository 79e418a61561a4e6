/*
 * Mouse-only version of the balanced strategy. Each decision either targets a new mouse factory or
 * picks a random factory below level 5 to upgrade. Movement and placement come from AICSpam, and
 * the two other overrides just forward to the base. When the goal costs more than the player
 * holds, or the player is capped with nothing to upgrade, control moves to the money collector,
 * and the decision is retried on later ticks.
 */
using System.Collections.Generic;
using GameDataLib;

namespace FarmFury
{
    class AICMouseBalanced : AICSpam
    {
        #region Data
        #endregion  //! Data

        #region Constructors
        /// <summary>
        /// The base constructor has already run this class's DecideNextAction before these two
        /// fields are set.
        /// </summary>
        public AICMouseBalanced(AICursor owner)
            : base(owner)
        {
            _type           = AICStates.MouseBalanced;
            _nextState      = AICStates.MouseBalanced;
        }

        #endregion //! Constructors

        #region Methods

        public override void SwitchToHoover(Player player)
        {
            base.SwitchToHoover(player);
        }

        public override void DiployedGhostFailed()
        {
            base.DiployedGhostFailed();
           
        }

        public override void DecideNextAction()
        {
            _isUndecided = false;
            // PlayerId is the zero-based _index plus one.
            Player player = GameManager.GetPlayer((PlayerId)(_index + 1));
            //If can't Build
            int roll = -1;
            int l_numFactories = player.Factories.Count;
            bool shouldBuild = false;

            // An empty factory list forces a build unless capped. Otherwise building wins when no
            // factory is below level 5, or on a 0 to 9 roll of 5 or more.
            if (l_numFactories == 0 && !player.IsFactoryLimit)
            {
                shouldBuild = true;
            }
            else
            {
                bool canUpgrade = false;
                for (int j = 0; j < l_numFactories; j++)
                {
                    if (((Factory)player.Factories[j]).Level < 5)
                    {
                        canUpgrade = true;
                        break;
                    }
                }
                if (!canUpgrade)
                {
                    shouldBuild = true;
                }
                roll = _rand.Next(0, 10);
                if (roll > 4)
                {
                    shouldBuild = true;
                }
            }

            //Decide whether to build or upgrade.
            List<CollisionObject> l_upgradable = player.Factories.FindAll(f => ((Factory)f).Level < 5);
            // The cap blocks building outright, so a capped player goes on to the upgrade branch.
            if (shouldBuild && !player.IsFactoryLimit)
            {
                SetToIcon(UIManager.sideBars[_index].MouseFac);
                _targetMoney = GameDataLib.GameData.GetInstance().MouseFactoryCost;
            }
            else if (l_upgradable.Count > 0)
            {
                // One factory under level 5 is chosen uniformly at random.
                Factory l_selectedFactory = (Factory)l_upgradable[_rand.Next(l_upgradable.Count)];
                SetToIcon(UIManager.sideBars[_index].Upgrade);
                // UnSet Ghost
                _owner.UnsetGhost();
                // This amount is handed to the money collector when the player cannot yet pay it.
                _targetMoney = l_selectedFactory.UpgradeCost;

            }
            // When the goal cannot be afforded, or at the cap when nothing is left to upgrade,
            // money is collected and the choice is made again next tick.
            if (player.Money < _targetMoney || (player.IsFactoryLimit && l_upgradable.Count == 0))
            {
                _isUndecided = true;
                SwitchToHoover(player);
            }
            // Every decision restores the default cursor speed.
            _speed = 1;

        }

        #endregion //! Methods
    }
}
