/*
 * Drives one computer cursor through a mixed strategy: each decision either places a factory,
 * picking mouse or cow at random, or upgrades a random factory below level 5. Movement, placement
 * and retry handling come from AICSpam, and only DecideNextAction is replaced; the other two
 * overrides just forward to the base. The decision leaves a target button and a _targetMoney for
 * AICSpam.Update to act on. When the player cannot yet pay, the decision hands control to the
 * player's money collector and is made again on a later tick.
 */
using System.Collections.Generic;
using GameDataLib;

namespace FarmFury
{
    class AICBalanceRand : AICSpam
    {
        #region Data
        #endregion  //! Data

        #region Constructors
        /// <summary>
        /// By the time these assignments run, the base constructor has already called this class's
        /// DecideNextAction, so the first decision is made before _type and _nextState are set.
        /// </summary>
        public AICBalanceRand(AICursor owner)
            : base(owner)
        {
            _type           = AICStates.BalanceRand;
            _nextState      = AICStates.BalanceRand;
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

        //balanced
        public override void DecideNextAction()
        {
            _isUndecided = false;
            // _index is zero-based and PlayerId is one higher, so cursor index 0 belongs to
            // (PlayerId)1.
            Player player = GameManager.GetPlayer((PlayerId)(_index + 1));
            //If can't Build
            int roll = -1;
            int l_numFactories = player.Factories.Count;
            bool shouldBuild = false;

            // With no factories, a build is forced unless the player is at the factory cap.
            // Otherwise a build is chosen when no factory is below level 5, or on a roll of 5 to 9
            // out of 0 to 9, which is a 50% chance.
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
            // At the cap, building is skipped even when shouldBuild is true, and the upgrade
            // branch is tried instead. Within a build, a roll of 0 to 4 picks the mouse factory
            // and 5 to 9 picks the cow factory; for example, a roll of 7 targets CowFacoryCost.
            if (shouldBuild && !player.IsFactoryLimit)
            {
                roll = _rand.Next(0, 10);
                if (roll < 5)
                {
                    SetToIcon(UIManager.sideBars[_index].MouseFac);
                    _targetMoney = GameDataLib.GameData.GetInstance().MouseFactoryCost;
                }
                else
                {
                    SetToIcon(UIManager.sideBars[_index].CowFac);
                    _targetMoney = GameDataLib.GameData.GetInstance().CowFacoryCost;
                }
            }
            else if (l_upgradable.Count > 0)
            {
                // Random.Next(n) returns 0 to n-1, so each listed factory is equally likely. The
                // list is filtered only by level, and both identity branches below point at the
                // same Upgrade button.
                Factory l_selectedFactory = (Factory)l_upgradable[_rand.Next(l_upgradable.Count)];
                if (l_selectedFactory.identity == Identity.CowFactory)
                {
                    SetToIcon(UIManager.sideBars[_index].Upgrade);
                }
                else if (l_selectedFactory.identity == Identity.MouseFactory)
                {
                    SetToIcon(UIManager.sideBars[_index].Upgrade);
                }
                // UnSet Ghost
                _owner.UnsetGhost();
                // If neither branch runs, as at the cap with every factory at level 5,
                // _targetMoney keeps the value from the previous decision.
                _targetMoney = l_selectedFactory.UpgradeCost;

            }
            // Goes to collect money until the target cost is covered, or at the cap when nothing is
            // left to upgrade, then decides again next tick.
            if (player.Money < _targetMoney || (player.IsFactoryLimit && l_upgradable.Count == 0))
            {
                // SwitchToHoover reads _targetMoney, so the goal has to be set above before this
                // call.
                SwitchToHoover(player);
                _isUndecided = true;
            }

            // Resets cursor speed to the base rate after each decision.
            _speed = 1;

        }

        #endregion //! Methods
    }
}
