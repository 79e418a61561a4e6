/*
 * Runs the character-select screen: it lays out a grid of icon textures, owns the cursors for up
 * to two players, and turns their state into the screen-level flags IsReady and IsReturn plus the
 * SelectedCharacters list. Update always advances player one's cursor, then dispatches on
 * GameManager.GameMode to an arcade, single/AI or two-player routine that decides when the second
 * cursor becomes active and when everyone has chosen. Draw renders the grid, the cursors and a
 * large portrait of each cursor's current cell. The public m_icons array must hold NumberOfColumns
 * * NumberOfRows textures before Draw is called, and ClearIcons releases it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using XnLib;

namespace FarmFury
{
    class CharacterTable
    {
        /// <summary>
        /// Assigned from outside and indexed row-major as column + row * columns by DrawTable and
        /// by both portraits.
        /// </summary>
        public Texture2D[] m_icons;
        public Texture2D[] m_charaBacks;

        Vector2 m_position;

        int m_iconWidth;
        int m_iconHeight;
        int m_numColumns;
        int m_numRows;

        Color m_normalColor;
        Color m_selectedColour;

        CharacterIconCusor m_player1Cursor;
        CharacterIconCusor m_player2Cursor;

        /// <summary>
        /// Both flags are cleared at the start of every Update, so they are only true during the
        /// frame in which their condition is met.
        /// </summary>
        public bool IsReady;
        public bool IsReturn;

        /// <summary>
        /// Gets two entries when the screen becomes ready: player one's choice first, then the
        /// second pick.
        /// </summary>
        public List<CharacterType> SelectedCharacters;

        /// <summary>
        /// Drives the blinking join prompt in two-player mode; m_isDrawText flips each time the
        /// timer passes half a second.
        /// </summary>
        float m_textDrawTimer;
        bool m_isDrawText;

        public CharacterTable(Vector2 position, int iconWidth, int iconHeight, int numberOfColumns, int numberOfRows, Texture2D p1CursorTex, Texture2D p2CursorTex)
        {
            m_isDrawText = true;
            m_textDrawTimer = 0;

            m_position = position;
            m_iconWidth = iconWidth;
            m_iconHeight = iconHeight;

            m_numColumns = numberOfColumns;
            m_numRows = numberOfRows;

            SelectedCharacters = new List<CharacterType>();

            m_normalColor = Color.White;
            m_selectedColour = Color.Gold;
            
            // Player one starts active in the top-left cell, driven by the first controller in
            // GameManager.Controllers.
            m_player1Cursor = new CharacterIconCusor(this, p1CursorTex, GetBoundFromIcon(0, 0), 0, 0, Color.White, GameManager.Controllers[0], true);

            // The second cursor starts inactive in the top-right cell. In two-player mode it holds
            // PlayerIndex.One only until UpdateTwo assigns the joining controller; in single, AI
            // and arcade modes it shares player one's controller, so one person picks for both
            // sides.
            if (GameManager.GameMode == GameMode.Two)
            {
                int xVal = m_numColumns - 1;

                m_player2Cursor = new CharacterIconCusor(this, p2CursorTex, GetBoundFromIcon(xVal, 0), xVal, 0, Color.White, PlayerIndex.One, false);
            }

            else if(GameManager.GameMode == GameMode.Single || GameManager.GameMode == GameMode.AIs || GameManager.GameMode == GameMode.Arcade)
            {
                int xVal = m_numColumns - 1;

                m_player2Cursor = new CharacterIconCusor(this, p2CursorTex, GetBoundFromIcon(xVal, 0), xVal, 0, Color.White, GameManager.Controllers[0], false);
            }

            else
                m_player2Cursor = null;
        }

        #region Property Setters and Getters

        public int NumberOfColumns { get { return m_numColumns; } }

        public int NumberOfRows { get { return m_numRows; } }

        public Vector2 Position { get { return m_position; } }

        public CharacterIconCusor Player1Cursor { get { return m_player1Cursor; } }

        public CharacterIconCusor Player2Cursor { get { return m_player2Cursor; } }

        #endregion

        /// <summary>
        /// Drops every texture reference and then both arrays; afterwards Draw would index a null
        /// array, so icons must be assigned again before the table is drawn.
        /// </summary>
        public void ClearIcons()
        {
            int count = m_icons.Length;

            for (int i = 0; i < count; ++i)
                m_icons[i] = null;

            count = m_charaBacks.Length;

            for (int i = 0; i < count; ++i)
                m_charaBacks[i] = null;

            m_charaBacks = null;
            m_icons = null;
        }

        /// <summary>
        /// Cell rectangle in screen pixels: with position (100, 50) and 64x64 icons, column 2 row 1
        /// gives (228, 114, 64, 64). DrawTable computes the same rectangle inline.
        /// </summary>
        public Rectangle GetBoundFromIcon(int column, int row)
        {
            return new Rectangle((int)m_position.X + column * m_iconWidth, (int)m_position.Y + row * m_iconHeight, m_iconWidth, m_iconHeight);
        }

        public void Update(float delta)
        {
            IsReady = false;
            IsReturn = false;

            #region Update Player One

            // Player one's cursor is updated before the mode routine so the routine sees this
            // frame's selection and return state; its bounds are then snapped to the cell it now
            // occupies.
            m_player1Cursor.Update();

            m_player1Cursor.SetBounds(GetBoundFromIcon(m_player1Cursor.Column, m_player1Cursor.Row));

            #endregion

            switch (GameManager.GameMode)
            {
                case GameMode.Arcade:
                    UpdateArcade();
                    break;
                case GameMode.Single:
                case GameMode.AIs:
                    UpdateSingle();
                    break;
                case GameMode.Two:
                    UpdateTwo( delta );
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Arcade picks only one character; CharacterType.Size is appended as the second entry in
        /// place of an opponent's choice.
        /// </summary>
        public void UpdateArcade()
        {
            if (m_player1Cursor.HasSelected)
            {
                IsReady = true;

                SelectedCharacters.Add(m_player1Cursor.SelectedCharacter);
                SelectedCharacters.Add(CharacterType.Size);
            }

            else if (m_player1Cursor.IsReturn)
            {
                IsReturn = true;
            }
        }

        /// <summary>
        /// Here the second cursor stays inactive until player one has selected, so the same
        /// controller then chooses the second character; player one's return request raises
        /// IsReturn only while the second cursor is still inactive.
        /// </summary>
        public void UpdateSingle()
        {
            if (!m_player2Cursor.IsActive)
            {
                if (m_player1Cursor.HasSelected)
                {
                    m_player2Cursor.IsActive = true;
                }

                else if (m_player1Cursor.IsReturn)
                {
                    IsReturn = true;
                }
            }

            else
            {
                m_player2Cursor.Update();

                m_player2Cursor.SetBounds(GetBoundFromIcon(m_player2Cursor.Column, m_player2Cursor.Row));
                
                if (m_player2Cursor.IsReturn)
                {
                    // A return from the second cursor only deactivates it; IsReturn is held false
                    // so the screen itself is not left.
                    IsReturn = false;

                    m_player2Cursor.IsActive = false;
                }


                if (m_player1Cursor.HasSelected && m_player2Cursor.HasSelected)
                {
                    IsReady = true;

                    SelectedCharacters.Add(m_player1Cursor.SelectedCharacter);
                    SelectedCharacters.Add(m_player2Cursor.SelectedCharacter);
                }
            }
        }

        /// <summary>
        /// Before player two joins, the prompt blinks and XnInput.WaitForButtonPress is polled for
        /// Start or A; on success the controller index handed back through ref goes to the second
        /// cursor and is appended to GameManager.Controllers.
        /// </summary>
        public void UpdateTwo( float delta )
        {
            if (!m_player2Cursor.IsActive)
            {
                Buttons[] buttons = { Buttons.Start, Buttons.A };
                PlayerIndex[] controllers = { GameManager.Controllers[0] };
                PlayerIndex index = PlayerIndex.One;

                if (XnInput.WaitForButtonPress(buttons, controllers, ref index))
                {
                    m_isDrawText = true;
                    m_textDrawTimer = 0;

                    m_player2Cursor.SetController(index);
                    m_player2Cursor.IsActive = true;
                    GameManager.Controllers.Add(index);
                }

                else
                {
                    m_textDrawTimer += delta;
                    if (m_textDrawTimer >= 0.5f)
                    {
                        m_textDrawTimer = 0;
                        m_isDrawText = !m_isDrawText;
                    }
                }
            }
            else
            {
                m_player2Cursor.Update();

                m_player2Cursor.SetBounds(GetBoundFromIcon(m_player2Cursor.Column, m_player2Cursor.Row));

                if (m_player1Cursor.HasSelected && m_player2Cursor.HasSelected)
                {
                    IsReady = true;

                    SelectedCharacters.Add(m_player1Cursor.SelectedCharacter);
                    SelectedCharacters.Add(m_player2Cursor.SelectedCharacter);

                    // Returning as soon as both have chosen skips the player-one return check
                    // below for this frame.
                    return;
                }

                else if (m_player2Cursor.IsReturn)
                {
                    m_player2Cursor.IsActive = false;
                    // Backing out removes entry 1 of GameManager.Controllers, the slot appended
                    // when player two joined, and puts the screen back to waiting for a join.
                    GameManager.Controllers.RemoveAt(1);
                }
            }

            // Player one can leave the screen whether or not player two has joined.
            if (m_player1Cursor.IsReturn)
            {
                IsReturn = true;
            }
        }

        public void Draw(SpriteBatch sp)
        {
            DrawTable(sp);

            #region Draw Cursor and Selected Character Images

            m_player1Cursor.Draw(sp);

            // Portraits are drawn as 200x200 squares, player one's at (150, 500) and player two's
            // at (950, 500).
            int selectedCharacterWidth = 200;
            Color portraitColor = m_normalColor;
            if (m_player2Cursor != null)
            {
                m_player2Cursor.Draw(sp);

                // A portrait is tinted gold once its player has selected and white otherwise; the
                // colour is worked out again for player one below.
                if (m_player2Cursor.HasSelected)
                    portraitColor = m_selectedColour;

                // In two-player mode an inactive second cursor means nobody has joined, so the
                // blinking prompt shows instead of a portrait; in the other modes an inactive
                // second cursor draws nothing.
                if (GameManager.GameMode == GameMode.Two && !m_player2Cursor.IsActive)
                {
                    if (m_isDrawText)
                        sp.DrawString( TextureManager.BasicFont, "P2 PRESS START TO JOIN", new Vector2( 850, 525 ), Color.White );
                }
                else if (m_player2Cursor.IsActive)
                {
                    sp.Draw(m_icons[m_player2Cursor.Column + m_player2Cursor.Row * m_numColumns], new Rectangle(950, 500, selectedCharacterWidth, selectedCharacterWidth), portraitColor);
                }
                
            }

            if (m_player1Cursor.HasSelected)
                portraitColor = m_selectedColour;

            else
                portraitColor = m_normalColor;

            sp.Draw(m_icons[m_player1Cursor.Column + m_player1Cursor.Row * m_numColumns], new Rectangle(150, 500, selectedCharacterWidth, selectedCharacterWidth), portraitColor);

            #endregion
        }

        void DrawTable(SpriteBatch sp)
        {
            for (int i = 0; i < m_numRows; ++i)
            {
                for (int j = 0; j < m_numColumns; ++j)
                {
                    Rectangle bounds = new Rectangle((int)m_position.X + j * m_iconWidth, (int)m_position.Y + i * m_iconHeight, m_iconWidth, m_iconHeight);
                    int index = j + i * m_numColumns;

                    sp.Draw(m_icons[index], bounds, Color.White);
                }
            }
        }
    }
}
