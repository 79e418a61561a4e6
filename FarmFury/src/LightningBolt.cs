using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    /// <summary>
    /// A jagged bolt from source to dest made of stretched lightning segments with half-circle
    /// caps. It loses fadeOutRate alpha each update.
    /// </summary>
    class LightningBolt : ILightning
    {
        const int _SEGMENTS = 8;
        /// <summary>
        /// Largest sideways offset of a bend, in pixels.
        /// </summary>
        const float _JAG = 8f;

        Vector2[] m_points;
        Color m_colour;
        float m_alpha;
        float m_fadeOutRate;

        public LightningBolt(Vector2 source, Vector2 dest, Color color, float alpha, float fadeOutRate)
        {
            m_colour = color;
            m_alpha = alpha;
            m_fadeOutRate = fadeOutRate;

            // The ends stay fixed; each bend is pushed sideways by a random amount.
            Vector2 normal = dest - source;
            normal = new Vector2(-normal.Y, normal.X);
            if (normal != Vector2.Zero)
                normal.Normalize();

            m_points = new Vector2[_SEGMENTS + 1];
            for (int i = 0; i <= _SEGMENTS; ++i)
            {
                float offset = (i == 0 || i == _SEGMENTS) ? 0 : Rand.GetRandomFloat(-_JAG, _JAG);
                m_points[i] = Vector2.Lerp(source, dest, (float)i / _SEGMENTS) + normal * offset;
            }
        }

        public bool IsComplete
        {
            get { return m_alpha <= 0; }
        }

        public void Update()
        {
            m_alpha -= m_fadeOutRate;
        }

        public void Draw(SpriteBatch sp)
        {
            Texture2D segment = TextureManager.LightningSegment;
            Texture2D cap = TextureManager.HalfCircle;
            Color colour = m_colour * m_alpha;
            Vector2 segmentOrigin = new Vector2(0, segment.Height / 2f);
            Vector2 capOrigin = new Vector2(cap.Width, cap.Height / 2f);

            for (int i = 0; i < _SEGMENTS; ++i)
            {
                Vector2 a = m_points[i];
                Vector2 b = m_points[i + 1];
                Vector2 line = b - a;
                float rotation = (float)Math.Atan2(line.Y, line.X);

                // The segment is stretched to the line's length; a cap closes each end.
                sp.Draw(segment, a, null, colour, rotation, segmentOrigin, new Vector2(line.Length() / segment.Width, 1f), SpriteEffects.None, 0f);
                sp.Draw(cap, a, null, colour, rotation, capOrigin, 1f, SpriteEffects.None, 0f);
                sp.Draw(cap, b, null, colour, rotation + MathHelper.Pi, capOrigin, 1f, SpriteEffects.None, 0f);
            }
        }
    }
}
