using System.Collections.Generic;
using GameDataLib;

namespace FarmFury
{
    /// <summary>
    /// Controller variant that builds only cow factories and otherwise upgrades.
    /// </summary>
    class AICCowBalanced : AICSpam
    {
        #region Data
        #endregion  //! Data

        #region Constructors
        public AICCowBalanced(AICursor owner)
            : base(owner)
        {
            _type           = AICStates.CowBalanced;
            _nextState      = AICStates.CowBalanced;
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
            Player o2 = GameManager.GetPlayer((PlayerId)(_index + 1));
            //If can't Build
            int DecideObject4 = -1;
            int l_numFactories = o2.Factories.Count;
            bool cannotBuild = false;

            // With no factories there is nothing to upgrade, so building is forced.
            if (l_numFactories == 0 && !o2.IsFactoryLimit)
            {
                cannotBuild = true;
            }
            else
            {
                bool maxLevel = false;
                for (int j = 0; j < l_numFactories; j++)
                {
                    if (((Factory)o2.Factories[j]).Level < 5)
                    {
                        maxLevel = true;
                        break;
                    }
                }
                if (!maxLevel)
                {
                    cannotBuild = true;
                }
                // Values 5 to 9 push the choice toward building.
                DecideObject4 = _rand.Next(0, 10);
                if (DecideObject4 > 4)
                {
                    cannotBuild = true;
                }
            }

            //Decide whether to build or upgrade.
            if (cannotBuild && !o2.IsFactoryLimit)
            {
                SetToIcon(UIManager.sideBars[_index].CowFac);
                _targetMoney = GameDataLib.GameData.GetInstance().CowFacoryCost;
            }
            else
            {
                List<CollisionObject> l_factoryCopy = new List<CollisionObject>(o2.Factories);
                // The upper bound of Next is exclusive, so the last factory is never chosen.
                DecideObject4 = _rand.Next(0, l_numFactories - 1);
                Factory l_selectedFactory = (Factory)o2.Factories[DecideObject4];
                while (l_selectedFactory.Level == 5)
                {
                    DecideObject4 = _rand.Next(0, l_numFactories - 1);
                    l_selectedFactory = (Factory)l_factoryCopy[DecideObject4];

                    if (l_selectedFactory.Level == 5)
                    {
                        l_factoryCopy.RemoveAt(DecideObject4);
                    }
                } 
                
                SetToIcon(UIManager.sideBars[_index].Upgrade);
                // UnSet Ghost
                _owner.UnsetGhost();
                _targetMoney = l_selectedFactory.UpgradeCost;

            }
            // When the goal cannot be afforded, money is collected and the choice is made again
            // next tick.
            if (o2.Money < _targetMoney || o2.IsFactoryLimit)
            {
                SwitchToHoover(o2);
                _isUndecided = true;
            }
            _speed = 1;

        }
        #endregion
    }
}
