/*
 * Holds the game's tuning values as public fields: display settings, money and costs, building and
 * unit stats, upgrade tables, cursor, firewall, tower, shuriken and decoy values. A few fields
 * have defaults in code and the fixed-size arrays start filled with zeros, while the rest stay
 * zero until something assigns them. One instance is kept in a static field so other code can
 * share it through GetInstance.
 */
namespace GameDataLib
{
    public class GameData
    {
        //debug
            public int DebugClientWidth;
            public int DebugClientHeight;
            public int IsFullScreen;


        //office
        public int StartMoney;
        public int HealCost = 10;
        public int ExplosionCost;
        public float ExplosionPower;
        public float ExplosionRadius;
        public int HealAmount;
        public float HealRadius;
        public float OfficeLife;

        //factories
        public float UnitSearchRadius;
        /// <summary>
        /// Two entries, each starting at 1.
        /// </summary>
        public int[] MaxFactoriesCount = new int[] {1,1};

        /// <summary>
        /// Upgrade cost tables start with four zero entries, and the special-cost tables below
        /// start with five.
        /// </summary>
        public int[] MouseUpCost = new int[4];
        public int[] CowUpCost = new int[4];
        public int MouseFactoryCost;
        public int CowFacoryCost;
        public float MouseFactoryLife;
        public float MouseFactoryDefence;
        public float CowFactoryLife;
        public float CowFactoryDefence;
        public int MouseGoreCount;
        public int[] MouseSpecialCost = new int[5];
        public int[] CowSpecialCost = new int[5];

        //Units
            //mouseArmy
            public float MouseLife;
            public float MouseAttack;
            public float MouseDefence;
            public float MouseSpeed;
            public float MouseSpeedMax;
            /// <summary>
            /// Five entries, all zero until assigned.
            /// </summary>
            public float[] MouseSpawnTime = new float[5];

            //cowarmy
            public int CowGoreCount;
            public float CowLife;
            public float CowAttack;
            public float CowDefence;
            public float CowSpeed;
            public float CowSpeedMax;
            public float[] CowSpawnTime = new float[5];

            // mouse upgradeable stats
            public float[] MouseLevelMultiplyer = new float[5];
            public int[] MouseExplodeDamage = new int[5];
            public float[] CowLevelMultiplyer = new float[5];
            public int[] CowExplodeDamage = new int[5];

            public float HooverSuction;
            public float HooverEatDistance;
            public float HooverSuctionDistance;
            public float HooverSpeed;

            //cursor
            public float CursorSpeed;
            /// <summary>
            /// Defaults to 0.25 unless it is overwritten.
            /// </summary>
            public float CursorSpeedMultiplyer = 0.25f;
            public int CursorSpeedSpecialCost;

            public float FireWallPower;
            public float FireWallTime;
            public int GoreCash = 10;
            public int CashLimit = 99999;
            public int FireWallCost=750;

            public int TowerBuildCost;
            public float TowerLife;
        public float TowerDefence;
        public float ShurikenSpawnTime;
        public float ShurikenPower;
        public float ShurikenSpeed;

        public float DecoyDefence;
        public float DecoyLife;
        public float DecoyRadius;

        public int DecoyBuildCost;

        /// <summary>
        /// The first GameData created, by any caller, is stored here and is never replaced.
        /// </summary>
        private static GameData m_instance;
        /// <summary>
        /// Only the first construction is stored. If `new GameData()` runs twice, the second object
        /// stays separate and GetInstance keeps returning the first.
        /// </summary>
        public GameData() 
        {
            if (m_instance == null)
            {
                m_instance = this;
            }
        }
        /// <summary>
        /// Creates the shared object on first use if no GameData has been constructed yet.
        /// </summary>
        public static GameData GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new GameData();
            }
            return m_instance;
        }
        public void SaveData()
        {
        }
        public void LoadData(string fileName)
        { 
        }
    }
}
