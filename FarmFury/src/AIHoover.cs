/*
 * Drives a computer-controlled hoover through a state machine rather than through stick or
 * keyboard input. The constructor registers four behaviours and starts in the chosen mode. Each
 * update pulls in gore, lets the active state move the hoover, clamps it to its half of the screen
 * and applies slowdown. It then caps the speed passed to the active state.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using XnLib;

namespace FarmFury
{
    class AIHoover : Hoover
    {
        #region Declarations
        public StateManager<AIHStates> _states;
        /// <summary>
        /// Upper bound on the speed handed to the active state. With Speed 200 the state gets 128;
        /// with Speed 90 it gets 90.
        /// </summary>
        float m_speedLimit = 128;
        #endregion

        #region Constructors
        public AIHoover(Vector2 pos, int owner, Texture2D tex, AIHStates mode)
            : base(pos, owner, tex)
        {
            _states = new StateManager<AIHStates>();

            _states.AddState(AIHStates.Basic, new AIHSpam(this));
            _states.AddState(AIHStates.MouseSingle, new AIHMouseSingle(this));
            _states.AddState(AIHStates.CowSingle, new AIHCowSingle(this));
            _states.AddState(AIHStates.BalanceRand, new AIHBalanceRand(this));

            _states.CurrentState = mode;
        }
        #endregion

        #region Loops
        /// <summary>
        /// Replaces the base update instead of extending it, so stick and keyboard rotation never
        /// apply to this hoover.
        /// </summary>
        public override void Update(float time)
        {
            if (this.active == true)
            {
                AttractGore();

                _states.Update(time);

                RestrictToScreen();

                UpdateSlowdown(time);

                (_states.ActiveState as AIHSpam)._speed = Math.Min(this.Speed, m_speedLimit);
            }
        }
        #endregion

        #region Setters
        public void SetPosition(Vector2 pos)
        {
            ((AIHSpam)_states.ActiveState)._startPos = pos;
        }
        #endregion
    }
}
