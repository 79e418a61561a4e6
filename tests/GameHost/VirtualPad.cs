using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameHost
{
    /// <summary>
    /// An SDL virtual game controller, which MonoGame reads as a real pad. Attach it after the
    /// game's window exists; the first one attached is PlayerIndex.One.
    /// </summary>
    public class VirtualPad
    {
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport("libSDL2-2.0.so.0")] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickDetachVirtual(int deviceIndex);

        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, LeftShoulder = 9, RightShoulder = 10;
        public const int DPadUp = 11, DPadDown = 12, DPadLeft = 13, DPadRight = 14;
        public const int LeftX = 0, LeftY = 1, RightX = 2, RightY = 3;

        /// <summary>
        /// The XNA button of each SDL button index.
        /// </summary>
        public static readonly Buttons[] XnaButtons = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder, Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };

        private static int m_count;
        private IntPtr m_pad;
        private int m_index;
        public readonly PlayerIndex Player;

        public VirtualPad()
        {
            Player = (PlayerIndex)m_count++;
            m_index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
            m_pad = SDL_JoystickOpen(m_index);
            // triggers rest at the lowest value
            SDL_JoystickSetVirtualAxis(m_pad, 4, short.MinValue);
            SDL_JoystickSetVirtualAxis(m_pad, 5, short.MinValue);
        }

        public void Set(int button, bool down)
        {
            SDL_JoystickSetVirtualButton(m_pad, button, (byte)(down ? 1 : 0));
        }

        /// <summary>
        /// SDL axis: +32767 is right or down.
        /// </summary>
        public void Axis(int axis, short value)
        {
            SDL_JoystickSetVirtualAxis(m_pad, axis, value);
        }

        public void Detach()
        {
            SDL_JoystickDetachVirtual(m_index);
        }
    }
}
