/*
 * Moves one player's selection cursor around a grid of character icons and records whether that
 * player has locked in a choice or asked to go back. Each frame the owning table calls Update,
 * which reads the keyboard and this cursor's controller through XnInput and, while nothing is
 * chosen, moves the grid position. The table then reads Column and Row to place the cursor with
 * SetBounds, and reads HasSelected, IsReturn and SelectedCharacter to drive its own flow. Grid
 * size is read from the owner on every move, so the owner must be passed in and usable before
 * Update runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using XnLib;

namespace FarmFury
{
    class CharacterIconCusor
    {
        private const bool _IS_LOOP = true;

        /// <summary>
        /// Screen rectangle the texture is drawn into; it is replaced whenever the owner re-places
        /// the cursor through SetBounds.
        /// </summary>
        public Rectangle m_bounds;

        Color m_colour;

        CharacterTable m_owner;

        PlayerIndex m_controller;

        Texture2D m_texture;

        int m_x; // x component in table
        int m_y; // y component in table

        bool m_hasSelected; // gets set on press of enter
        bool m_isReturn; // gets set on press of escape
        bool m_isActive; // determines if the cursor is getting update and drawn

        public CharacterIconCusor(CharacterTable owner, Texture2D texture, Rectangle bounds, int x, int y, Color colour, PlayerIndex controller, bool isActive)
        {
            m_colour = colour;
            m_owner = owner;
            m_controller = controller;

            m_texture = texture;
            m_bounds = bounds;
            m_x = x;
            m_y = y;
            m_hasSelected = false;
            m_isReturn = false;
            m_isActive = isActive;
        }

        #region Property Setters and Getters

        public int Row { get { return m_y; } }

        public int Column { get { return m_x; } }

        /// <summary>
        /// Row-major position in the owner's grid: with 4 columns, column 1 and row 2 give 1 + 2 *
        /// 4 = 9.
        /// </summary>
        public int Index { get { return m_x + (m_y * m_owner.NumberOfColumns); } }

        /// <summary>
        /// Same row-major number as Index, cast to the CharacterType value with that number, so the
        /// icon order in the table has to follow the enum order.
        /// </summary>
        public CharacterType SelectedCharacter { get { return (CharacterType)(m_x + m_y * m_owner.NumberOfColumns); } }

        public bool HasSelected { get { return m_hasSelected; } }

        public bool IsReturn { get { return m_isReturn; } }

        public Texture2D Texture { get { return m_texture; } }

        public bool IsActive { get { return m_isActive; } set { m_isActive = value; } }

        public void SetController(PlayerIndex index) { m_controller = index; }


        public void SetBounds(Rectangle bounds) { m_bounds = bounds; }
        /// <summary>
        /// With resize set, the rectangle is inset by 2 pixels on each side: a 64x64 cell at (10,
        /// 10) becomes 60x60 at (12, 12).
        /// </summary>
        public void SetBounds(Rectangle bounds, bool resize)
        {
            m_bounds = bounds;

            if (resize)
            {
                m_bounds.X += 2;
                m_bounds.Y += 2;
                m_bounds.Width -= 4;
                m_bounds.Height -= 4;
            }
        }

        #endregion

        public void Update()
        {
            // An inactive cursor neither reads input nor changes state, so its flags keep whatever
            // they held when it was deactivated.
            if (!m_isActive)
                return;

            // IsReturn lasts a single update: it is cleared at the start of every active update
            // and only set again by Escape or B in that update.
            m_isReturn = false;

            if (!m_hasSelected)
            {
                Move();

                // Moving happens before the select check, so a move and a selection pressed in the
                // same frame lock in the cell just moved to.
                if (XnInput.IsPressed(Keys.Enter) || XnInput.IsPressed(m_controller, Buttons.A) || XnInput.IsPressed(m_controller, Buttons.Start))
                {
                    m_hasSelected = true;

                    SoundManager.PlaySE(SEType.CharaSelect, false);
                }

                // Because selection is set just above, Enter and Escape in the same frame end with
                // the selection cancelled and the cancel sound played; Escape or B with nothing
                // chosen raises IsReturn instead.
                if (XnInput.IsPressed(Keys.Escape) || XnInput.IsPressed(m_controller, Buttons.B))
                {
                    if (m_hasSelected)
                    {
                        SoundManager.PlaySE(SEType.MenuCancel, false);

                        m_hasSelected = false;
                    }
                    else
                    {
                        m_isReturn = true;
                    }
                }
            }
            else
            {
                // Once a character is chosen the cursor stops moving and only Space or B is read,
                // which clears the selection so the player can pick again.
                if (XnInput.IsPressed(Keys.Space) || XnInput.IsPressed(m_controller, Buttons.B))
                {
                    if (m_hasSelected)
                    {
                        SoundManager.PlaySE(SEType.MenuCancel, false);

                        m_hasSelected = false;
                    }
                    else
                    {
                        m_isReturn = true;
                    }
                }
            }
        }

        void Move()
        {
            // Horizontal moves wrap around: left from column 0 lands on the last column, right
            // from the last column lands on 0.
            if (XnInput.IsPressed(Keys.Left) || XnInput.IsPressed(m_controller, Buttons.LeftThumbstickLeft) || XnInput.IsPressed(m_controller, Buttons.DPadLeft))
            {
                --m_x;
                if (m_x < 0)
                {
                    m_x = m_owner.NumberOfColumns - 1;
                }

                SoundManager.PlaySE(SEType.CharaSelectMove, false);
            }
            else if (XnInput.IsPressed(Keys.Right) || XnInput.IsPressed(m_controller, Buttons.LeftThumbstickRight) || XnInput.IsPressed(m_controller, Buttons.DPadRight))
            {
                ++m_x;
                if (m_x >= m_owner.NumberOfColumns)
                {
                    m_x = 0;
                }

                SoundManager.PlaySE(SEType.CharaSelectMove, false);
            }

            // Vertical moves clamp at the top and bottom rows instead of wrapping, and the move
            // sound still plays when the cursor cannot go further; as this is checked apart from
            // the horizontal test, a diagonal press moves both ways in one frame.
            if (XnInput.IsPressed(Keys.Up) || XnInput.IsPressed(m_controller, Buttons.LeftThumbstickUp) || XnInput.IsPressed(m_controller, Buttons.DPadUp))
            {
                --m_y;
                if (m_y < 0)
                {
                    m_y = 0;
                }

                SoundManager.PlaySE(SEType.CharaSelectMove, false);
            }
            else if (XnInput.IsPressed(Keys.Down) || XnInput.IsPressed(m_controller, Buttons.LeftThumbstickDown) || XnInput.IsPressed(m_controller, Buttons.DPadDown))
            {
                ++m_y;
                if (m_y >= m_owner.NumberOfRows)
                {
                    m_y = m_owner.NumberOfRows - 1;
                }
                SoundManager.PlaySE(SEType.CharaSelectMove, false);
            }
        }

        public void Draw(SpriteBatch sp)
        {
            if (m_isActive)
                sp.Draw(m_texture, m_bounds, m_colour);
        }
    }
}
