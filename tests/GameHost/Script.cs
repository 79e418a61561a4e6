using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnLib;

namespace GameHost
{
    /// <summary>
    /// Plays a scenario inside the game's own loop: the scenario is a coroutine whose yielded
    /// number is the count of frames to wait. Checks are printed, and the game exits at the end
    /// or after the time limit.
    /// </summary>
    public class Script : GameComponent
    {
        private IEnumerator<int> m_steps;
        private int m_wait;
        private double m_limit;
        public int Failures;
        public bool Finished;

        public Script(Game game, Func<Script, IEnumerable<int>> scenario, double limitSeconds)
            : base(game)
        {
            m_steps = scenario(this).GetEnumerator();
            m_limit = limitSeconds;
        }

        public override void Update(GameTime gameTime)
        {
            m_limit -= gameTime.ElapsedGameTime.TotalSeconds;
            if (m_limit < 0)
            {
                Check(false, "scenario finished in time");
                Game.Exit();
                return;
            }
            if (m_wait-- > 0)
                return;
            if (m_steps.MoveNext())
            {
                m_wait = m_steps.Current - 1;
            }
            else
            {
                Finished = true;
                Game.Exit();
            }
        }

        public bool Check(bool condition, string what)
        {
            Console.WriteLine((condition ? "ok: " : "FAIL: ") + what);
            if (!condition)
                Failures++;
            return condition;
        }

        /// <summary>
        /// Holds a button down until the game has seen it down, then lets it go until the game has
        /// seen it up. Several updates may run between two reads of the pad, so fixed frame counts
        /// could miss a press.
        /// </summary>
        public IEnumerable<int> Press(VirtualPad pad, int button)
        {
            Buttons xna = VirtualPad.XnaButtons[button];
            pad.Set(button, true);
            foreach (int f in WaitFor(() => XnInput.IsDown(pad.Player, xna), 120)) yield return f;
            yield return 1;
            pad.Set(button, false);
            foreach (int f in WaitFor(() => !XnInput.IsDown(pad.Player, xna), 120)) yield return f;
            yield return 1;
        }

        /// <summary>
        /// Waits up to the given frames for the condition; use with foreach/yield.
        /// </summary>
        public IEnumerable<int> WaitFor(Func<bool> condition, int frames)
        {
            for (int i = 0; i < frames && !condition(); ++i)
                yield return 1;
        }
    }
}
