/*
 * Blinking tutorial marker. While IsValid is true, Update toggles IsDraw each time 0.65 seconds
 * have accumulated.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnLib;

namespace FarmFury
{
    /// <summary>
    /// 
    /// 
    /// Tutorialの矢印。 点滅以外の機能が一切無いので、GameObjectを継承した。
    /// 
    /// 
    /// </summary>
    internal class TutorialArrow : GameObject
    {
        private const float _FLICK_TIME = 0.65f;
        private float m_timer;
        public bool IsValid;

        public TutorialArrow(int owner, Texture2D tex, Vector2 pos, float scale)
            : base(owner, tex, pos, scale)
        {
            m_timer = 0;
        }

        public override void Update(float time)
        {
            if (!IsValid)
            {
                return;
            }

            m_timer += time;
            // The timer resets to zero rather than subtracting, so time past 0.65 is dropped.
            // While IsValid is false, the timer pauses.
            if (m_timer >= _FLICK_TIME)
            {
                m_timer = 0;
                IsDraw = !IsDraw;
            }
        }
    }
}
