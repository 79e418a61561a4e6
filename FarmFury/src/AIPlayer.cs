/*
 * Runs a player by the computer. It swaps the plain hoover for a state-driven one and marks itself
 * as AI so the base update skips human switching. It keeps the cursor and hoover positions in step
 * whenever control passes between them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    class AIPlayer : Player 
    {
        private AIState state;
        public AIPlayer(int id, AIHStates hooverMode)
            : base(id)
        {
            state = AIState.Idle;
            hoover.active = false;
            UIManager.Cursors[ID - 1].active = true;
            // Replaces the hoover built by the base constructor. It stays inactive because this
            // player starts with its cursor active.
            hoover = new AIHoover(Vector2.Zero, id, TextureManager.GameTextures.Hoover, hooverMode);
            hoover.active = false;

            IsAI = true;
        }

        public override void Update(float time)
        {
            base.Update(time);
        }

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);
        }

        public override void ActivateHoover()
        {
            // The base call puts the hoover at the cursor; the active state's start position is
            // then set to the same spot.
            base.ActivateHoover();
            ((AIHoover)hoover).SetPosition(UIManager.Cursors[ID - 1].Position);
        }
        public override void DeactivateHoover()
        {
            base.DeactivateHoover();
            AICursor cur = (AICursor)UIManager.Cursors[ID - 1];
            cur.SetPosition(hoover.Position);
        }

    }
}
