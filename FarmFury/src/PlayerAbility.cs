/*
 * Builds and wraps the cost model for a player's special ability. The constructor takes the cost
 * kind and makes the matching AbilityCost subclass, reading the numbers from lookup tables keyed
 * by the player's character type. The remaining methods forward Update, the readiness check, use
 * and drawing to that one cost object.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using GameDataLib;


namespace FarmFury
{
    /// <summary>
    /// handles the cost and upkeep of the player 
    /// </summary>
    class PlayerAbility
    {
        /// <summary>
        /// The single cost object all public calls are forwarded to.
        /// </summary>
        private AbilityCost m_abilityCost;
        private Player m_owner;

        /// <summary>
        /// Maps character type to a cost kind: Main to Quantity; Heal, FireWall and Speed to Time;
        /// Decoy and Ninja to Money. Any other type falls back to Quantity.
        /// </summary>
        private AbilityCostType GetCostType(){
            switch (m_owner.CharacterType)
            { 
                case CharacterType.Main: 
                    return AbilityCostType.Quantity;
                case CharacterType.Heal: 
                    return AbilityCostType.Time;
                case CharacterType.FireWall: 
                    return AbilityCostType.Time;
                case CharacterType.Decoy: 
                    return AbilityCostType.Money;
                case CharacterType.Speed: 
                    return AbilityCostType.Time;
                case CharacterType.Ninja: 
                    return AbilityCostType.Money;  
            }
            return AbilityCostType.Quantity;
        }

        /// <summary>
        /// Money cost of each character's special, read from the shared game data. Unlisted types
        /// get -1.
        /// </summary>
        private int GetSpecialCost(CharacterType type)
        {
            switch (type)
            {
                case CharacterType.Main:
                    return GameData.GetInstance().ExplosionCost;
                case CharacterType.Heal:
                    return GameData.GetInstance().HealCost;
                case CharacterType.FireWall:
                    return GameData.GetInstance().FireWallCost;
                case CharacterType.Decoy:
                    return GameData.GetInstance().DecoyBuildCost;
                case CharacterType.Speed:
                    return GameData.GetInstance().CursorSpeedSpecialCost;
                case CharacterType.Ninja:
                    return GameData.GetInstance().TowerBuildCost;
            }
            return -1;
        }

        /// <summary>
        /// Starting number of uses for the quantity cost: 5 for Heal, 3 for each other listed type
        /// and 0 otherwise.
        /// </summary>
        private int GetSpecialQuantity(CharacterType type)
        {
            switch (type)
            {
                case CharacterType.Main:
                    return 3;
                case CharacterType.Heal:
                    return 5;
                case CharacterType.FireWall:
                    return 3;
                case CharacterType.Decoy:
                    return 3;
                case CharacterType.Speed:
                    return 3;
                case CharacterType.Ninja:
                    return 3;
            }
            return 0;
        }

        /// <summary>
        /// Recharge length for the timer cost, on the same scale as Update's delta. Unlisted types
        /// get 0.
        /// </summary>
        private float GetSpecialTime(CharacterType type)
        {
            switch (type)
            {
                case CharacterType.Main:
                    return 30;
                case CharacterType.Heal:
                    return 22;
                case CharacterType.FireWall:
                    return 35;
                case CharacterType.Decoy:
                    return 20;
                case CharacterType.Speed:
                    return 20;
                case CharacterType.Ninja:
                    return 20;
            }
            return 0;
        }

        /// <summary>
        /// The caller's costType picks the subclass, and only that branch's table is read. For
        /// example, Heal with Time recharges over 22, while Heal with Quantity gets 5 uses.
        /// </summary>
        public PlayerAbility(Player owner, AbilityCostType costType)
        {
            m_owner = owner;
            CharacterType type = owner.CharacterType;

            // generate an ability cost of that descrption for the owner
            switch (costType)
            {
                case AbilityCostType.Money:
                    {
                        int cost = GetSpecialCost(type);
                        m_abilityCost = new AbilityCostMoney(owner, cost, TextureManager.UITexture.FontArial, owner.Colour);
                        break;
                    }
                case AbilityCostType.Quantity:
                    {
                        int quantity = GetSpecialQuantity(type);
                        Texture2D tex = TextureManager.UITexture.Cursor;
                        m_abilityCost = new AbilityCostQuantity(owner, quantity, tex);
                        break;
                    }
                case AbilityCostType.Time:
                    {
                        float rechargeTime = GetSpecialTime(type);
                        // The full bar length matches the mouse factory button's width.
                        m_abilityCost = new AbilityCostTime(owner, rechargeTime, TextureManager.UITexture.HealthBar, TextureManager.UITexture.Button_MouseFactory.Width);
                        break;
                    }
            }

        }

        /// <summary>
        /// Must run each tick for timer costs to recharge and for the readiness flags to refresh.
        /// </summary>
        public void Update(float delta)
        {
            m_abilityCost.Update(delta);
        }

        public bool IsUseable()
        {
            return (m_abilityCost.IsUsable());
        }

        /// <summary>
        /// Returns false without spending anything when the cost cannot be paid.
        /// </summary>
        public bool UseAbility()
        {
            return (m_abilityCost.UseAbility());
        }

        public void Draw(SpriteBatch sp, Vector2 pos)
        {

            m_abilityCost.Draw(sp, pos);
        }
    }
}
