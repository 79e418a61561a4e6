/*
 * Models the three ways a special ability can be paid for: money, a limited count of uses, or a
 * recharge timer. The abstract base fixes the interface: Update runs each tick, IsUsable reports
 * readiness, UseAbility pays the cost and reports success, Reset restores the start state, and
 * Draw shows the remaining cost. Each subclass keeps its own counter or timer. m_isAbilityUsable
 * is refreshed in Update, but only the timer version reads it back.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameDataLib;


namespace FarmFury
{
    /// <summary>
    /// Abstract class for when the player tries to use a special.
    /// </summary>
    abstract class AbilityCost
    {
        public abstract void Reset();
        public abstract bool IsUsable();
        public abstract bool UseAbility();
        public abstract void Update(float delta);
        public abstract void Draw(SpriteBatch sp, Vector2 pos);

        protected AbilityCostType m_costType;
        protected Player m_owner;
        /// <summary>
        /// Cached readiness flag written by each Update. The timer cost reads it, and the money and
        /// quantity costs check their counters directly.
        /// </summary>
        protected bool m_isAbilityUsable;
        protected CharacterType m_abilityType;

        /// <summary>
        /// The ability kind comes from the owner's character type at construction, not from a
        /// parameter.
        /// </summary>
        public AbilityCost(AbilityCostType type, Player owner)
        {
            m_isAbilityUsable = false;
            m_costType = type;
            m_owner = owner;
            m_abilityType = owner.CharacterType;
        }
    }

    /// <summary>
    /// Special ability that costs money 
    /// </summary>
    class AbilityCostMoney : AbilityCost
    {
        int m_cost;
        SpriteFont m_font;
        Color m_colour;


        public AbilityCostMoney(Player owner, int cost, SpriteFont font, Color fontColour)
            : base(AbilityCostType.Money, owner)
        {
            m_cost = cost;
            m_font = font;
            m_colour = fontColour;
        }

        /// <summary>
        /// A money cost has no state of its own to restore.
        /// </summary>
        public override void Reset() { }

        // When checking, update ability usable
        public override bool IsUsable()
        {
            // Checks the owner's current money directly, so the answer is never stale between
            // updates.
            return (m_owner.Money >= m_cost);
        }

        // When used, reduce money by specified cost.
        public override bool UseAbility()
        {
            // Cannot Use 
            if (IsUsable() == false)
                return false;

            // Money is spent only after the check passes, so a failed use changes nothing.
            m_owner.UseMoney(m_cost);
            return true;
        }

        public override void Update(float delta)
        {
            m_isAbilityUsable = (m_owner.Money >= m_cost);
        }

        public override void Draw(SpriteBatch sp, Vector2 pos)
        {
            // Shows the price, for example "$250" for a cost of 250.
            sp.DrawString(m_font, "$" + m_cost.ToString(), pos, m_colour);
        }
    }


    /// <summary>
    /// special ability which costs a number of its special usage - unlimited during the game
    /// </summary>
    class AbilityCostQuantity : AbilityCost
    {
        Texture2D m_texture;
        int m_quantity;
        /// <summary>
        /// Kept so that Reset can restore the original number of uses.
        /// </summary>
        readonly int m_startQuantity;

        public AbilityCostQuantity(Player owner, int quantity, Texture2D tex)
            : base(AbilityCostType.Quantity, owner)
        {
            m_quantity = quantity;
            m_startQuantity = quantity;
            m_texture = tex;
        }

        public override void Reset()
        {
            m_quantity = m_startQuantity;
        }
        public override bool IsUsable()
        {
            return (m_quantity > 0);
        }

        public override bool UseAbility()
        {
            if (m_quantity <= 0)
                return false;

            // The check above already rules out zero, and Math.Max keeps the count from ever going
            // below 0.
            m_quantity = Math.Max(m_quantity - 1, 0);
            return true;
        }

        public override void Update(float delta)
        {
            m_isAbilityUsable = (m_quantity > 0);
        }

        public override void Draw(SpriteBatch sp, Vector2 pos)
        {
            float spacer = 5;

            // Draws one icon per remaining use, left to right, each shifted by the texture width
            // plus 5 pixels.
            for (int i = 0; i < m_quantity; i++)
            {
                sp.Draw(m_texture, pos, Color.White);
                pos.X += m_texture.Width + spacer;
            }
        }
    }

    /// <summary>
    /// special ability which requires the waiting for a certain time limit
    /// </summary>
    class AbilityCostTime : AbilityCost
    {
 
        /// <summary>
        /// Time charged so far, from 0 up to m_reloadPeriod, in the same units as the delta passed
        /// to Update.
        /// </summary>
        float m_timer;
        float m_reloadPeriod;
        Texture2D m_barTexture;        
        float m_width;
        Color m_chargedColour;
        Color m_recoveringColour;

        public AbilityCostTime(Player owner, float reloadPeriod, Texture2D tex, float width)
            : base(AbilityCostType.Time, owner)
        {
            m_timer = 0;
            m_reloadPeriod = reloadPeriod;
            m_barTexture = tex;
            m_width = width;
            m_chargedColour = Color.LimeGreen;
            m_recoveringColour = Color.HotPink;
        }

        public override void Reset()
        {
            m_timer = 0;
            m_isAbilityUsable = false;
        }

        /// <summary>
        /// Returns the cached flag, so a new or reset cost is unusable until Update has added up
        /// m_reloadPeriod.
        /// </summary>
        public override bool IsUsable()
        {
            return (m_isAbilityUsable);
        }

        //If ready to use, use and reset timer. Otherwise, return false.
        public override bool UseAbility()
        {
            if (m_isAbilityUsable == false)
                return false;
               
            // Using the ability empties the timer and starts a new recharge on the next Update.
            m_timer = 0;
            m_isAbilityUsable = false;
            return true;
        }

        public override void Update(float delta)
        {
            //If timer has not filled.
            if (m_isAbilityUsable == false)
            {
                // advance the timer
                m_timer += delta;

                // check if the timer has completed
                if (m_timer >= m_reloadPeriod)
                {
                    // The timer is clamped so the drawn bar never grows past its full size.
                    m_timer = m_reloadPeriod;
                    m_isAbilityUsable = true;
                }
            }
        }

        public override void Draw(SpriteBatch sp, Vector2 pos)
        {
            // A 20-pixel-wide bar whose height grows with the charge. For example, a 30 reload
            // with 15 charged and a width of 80 gives a height of 40.
            Rectangle rect = new Rectangle((int)pos.X, (int)pos.Y, 20,
                (int)((m_timer / m_reloadPeriod) * m_width));
            
            Color colour = m_chargedColour;
            if (m_isAbilityUsable == false)
                colour = m_recoveringColour;

            sp.Draw(m_barTexture, rect, null, colour, 0, Vector2.Zero, SpriteEffects.None, 0);
        }
    }
}
