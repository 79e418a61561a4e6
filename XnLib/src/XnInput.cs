using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XnLib
{
	/// <summary>
	/// Static input class: keeps last frame's and this frame's keyboard and pad One to Four states,
	/// so that presses and releases can be told apart from held keys and buttons.
	/// </summary>
	public static class XnInput
	{
		#region Fields

		private const int MAX_PADS = 4;

		private static KeyboardState m_prevKeyboard;
		private static KeyboardState m_currKeyboard;
		private static GamePadState[] m_prevPads = new GamePadState[MAX_PADS];
		private static GamePadState[] m_currPads = new GamePadState[MAX_PADS];
		// seconds of vibration left per pad
		private static float[] m_vibrationTime = new float[MAX_PADS];

		private static readonly Buttons[] m_allButtons = (Buttons[])Enum.GetValues(typeof(Buttons));

		/// <summary>
		/// Records what was pressed each frame once it is started.
		/// </summary>
		public static XnKeyLogger KeyLogger = new XnKeyLogger();

		#endregion //Fields

		#region Update

		/// <summary>
		/// Reads the new states, keeping the old ones, and counts the vibration time down.
		/// </summary>
		/// <param name="delta">seconds since the last update</param>
		public static void Update(float delta)
		{
			m_prevKeyboard = m_currKeyboard;
			m_currKeyboard = Keyboard.GetState();

			foreach (Keys key in m_currKeyboard.GetPressedKeys())
			{
				if (IsPressed(key))
					KeyLogger.AddLog(key);
			}

			for (int i = 0; i < MAX_PADS; ++i)
			{
				PlayerIndex index = (PlayerIndex)i;
				m_prevPads[i] = m_currPads[i];
				m_currPads[i] = GamePad.GetState(index);

				if (m_vibrationTime[i] > 0)
				{
					m_vibrationTime[i] -= delta;
					if (m_vibrationTime[i] <= 0)
						GamePad.SetVibration(index, 0, 0);
				}

				if (!m_currPads[i].IsConnected)
					continue;

				foreach (Buttons button in m_allButtons)
				{
					if (IsPressed(index, button))
						KeyLogger.AddLog(index, button);
				}

				if (m_currPads[i].ThumbSticks.Left != Vector2.Zero)
					KeyLogger.AddLog(index, m_currPads[i].ThumbSticks.Left, true);
				if (m_currPads[i].ThumbSticks.Right != Vector2.Zero)
					KeyLogger.AddLog(index, m_currPads[i].ThumbSticks.Right, false);
			}

			KeyLogger.Update();
		}

		#endregion //Update

		#region Keyboard

		/// <summary>
		/// True on the frame the key goes down.
		/// </summary>
		public static bool IsPressed(Keys key)
		{
			return m_currKeyboard.IsKeyDown(key) && m_prevKeyboard.IsKeyUp(key);
		}

		#endregion //Keyboard

		#region GamePad

		/// <summary>
		/// True on the frame the button goes down.
		/// </summary>
		public static bool IsPressed(PlayerIndex index, Buttons button)
		{
			return m_currPads[(int)index].IsButtonDown(button) && m_prevPads[(int)index].IsButtonUp(button);
		}

		/// <summary>
		/// True while the button is held.
		/// </summary>
		public static bool IsDown(PlayerIndex index, Buttons button)
		{
			return m_currPads[(int)index].IsButtonDown(button);
		}

		/// <summary>
		/// True on the frame the button comes up.
		/// </summary>
		public static bool IsReleased(PlayerIndex index, Buttons button)
		{
			return m_currPads[(int)index].IsButtonUp(button) && m_prevPads[(int)index].IsButtonDown(button);
		}

		/// <summary>
		/// Left thumb stick, Y positive is up.
		/// </summary>
		public static Vector2 GetLeftThumbStick(PlayerIndex index)
		{
			return m_currPads[(int)index].ThumbSticks.Left;
		}

		/// <summary>
		/// Right thumb stick, Y positive is up.
		/// </summary>
		public static Vector2 GetRightThumbStick(PlayerIndex index)
		{
			return m_currPads[(int)index].ThumbSticks.Right;
		}

		/// <summary>
		/// Starts the motors, and stops them again once the given seconds have passed.
		/// </summary>
		public static void SetVibration(PlayerIndex index, float left, float right, float seconds)
		{
			GamePad.SetVibration(index, left, right);
			m_vibrationTime[(int)index] = seconds;
		}

		/// <summary>
		/// True only on the frame a pad that was connected drops.
		/// </summary>
		public static bool WasDisconnected(PlayerIndex index)
		{
			return m_prevPads[(int)index].IsConnected && !m_currPads[(int)index].IsConnected;
		}

		/// <summary>
		/// Gives the first pad that newly pressed one of the buttons.
		/// </summary>
		/// <returns>true when a pad pressed one</returns>
		public static bool WaitForButtonPress(Buttons[] buttons, out PlayerIndex index)
		{
			index = PlayerIndex.One;
			return WaitForButtonPress(buttons, new PlayerIndex[0], ref index);
		}

		/// <summary>
		/// Gives the first pad that newly pressed one of the buttons, skipping the excluded pads.
		/// </summary>
		/// <param name="excluded">pads that may not answer</param>
		/// <returns>true when a pad pressed one</returns>
		public static bool WaitForButtonPress(Buttons[] buttons, PlayerIndex[] excluded, ref PlayerIndex index)
		{
			for (int i = 0; i < MAX_PADS; ++i)
			{
				if (Array.IndexOf(excluded, (PlayerIndex)i) >= 0)
					continue;

				foreach (Buttons button in buttons)
				{
					if (IsPressed((PlayerIndex)i, button))
					{
						index = (PlayerIndex)i;
						return true;
					}
				}
			}

			return false;
		}

		#endregion //GamePad
	}
}
