/*
 * Tracks a timed screen blast and draws it as several faded, enlarged copies of a texture.
 * SetupBlast starts it, Update counts it down by the frame delta, and Draw renders it only while
 * time remains.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    class Blast
    {
        public float Amount;
        public float Megnitude;
        public Vector2 Center;

        /// <summary>
        /// Counts down while Amount is zero or above. A value pushed below zero is reset to zero on
        /// the next call.
        /// </summary>
        public void Update(float delta)
        {
            if (Amount >= 0f)
                Amount -= delta;
            else if (Amount < 0f)
                Amount = 0f;
        }
    }

    class Quake
    {
        private float m_amount;
        public float Amount
        {
            get { return m_amount; }
            set{ m_amount = value; }
        }

        public void Update(float delta)
        {
            
            if (m_amount > 0f)
                m_amount -= delta;
            else if (m_amount < 0f)
                m_amount = 0f;
            
        }

        public Vector2 GetDirection()
        {
            if (m_amount < 0)
                return Vector2.Zero;
            return Rand.GetRandomVector2(-m_amount, m_amount, -m_amount, m_amount) * 10;
        }

        
    }

    static class ShakeManager
    {
        public static Blast Blast = new Blast();
        public static int ShakeStrength = 4;

        public static void Update(float delta)
        {
            Blast.Update(delta);
            
        }
        /// <summary>
        /// Amount and Megnitude start equal, so the fade ratio in Draw starts at 1. Amount runs out
        /// after magnitude units of delta.
        /// </summary>
        public static void SetupBlast(float magnitude, Vector2 center)
        {
            Blast.Amount = magnitude;
            Blast.Megnitude = magnitude;
            Blast.Center = center;
        }
        
        public static void Draw(SpriteBatch sp, Texture2D gameContent)
        {
            if(Blast.Amount > 0)
            {
                for(int j = 0; j < ShakeStrength; j++)
                {
                    // Origin and position are both Center / 2, so the texel at Center / 2 stays in
                    // place and each copy grows outward from there.
                    Vector2 originOffsetVec = Blast.Center / 2; 
                    Vector2 targetPosVec = Blast.Center - originOffsetVec;
                    float opacity = (Blast.Amount / Blast.Megnitude) * 0.35f; 
                    // Copies fade from 0.35 to 0 opacity and grow as the blast runs. With
                    // magnitude 2 and Amount 1, opacity is 0.175 and the scales run from 1.125 to
                    // 1.2 as j goes from 0 to 3.
                    float scalar = 1 + (Blast.Megnitude - Blast.Amount) * 0.1f + (float)(j + 1) / 40;
                    sp.Draw(gameContent, targetPosVec, null, Color.White * opacity,
                        0, originOffsetVec, scalar, SpriteEffects.None, 0f);
                }
            }
        }
    }
}
