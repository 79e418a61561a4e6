using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    /// <summary>
    /// Owns the match interface: each player's cursor, side bar and top bar, and the health bars
    /// that buildings hand over. The arrays are indexed by player number - 1.
    /// </summary>
    static class UIManager
    {
        #region Declarations
        public static PlayerCursor[] Cursors;
        public static SideBar[] sideBars;
        static TopBar[] topBars;
        static Vector2[] topBarPositions;
        static List<HealthBar> elements = new List<HealthBar>();
        #endregion

        #region Setup
        /// <summary>
        /// Runs before GameManager.Assemble, so it only places the top bars; they read their
        /// player's cash when drawn.
        /// </summary>
        public static void BuildUI()
        {
            Rectangle bounds = GameManager.GameBounds;
            topBarPositions = new Vector2[] {
                new Vector2(bounds.X, bounds.Y),
                new Vector2(bounds.Right - TextureManager.UITexture.TopBar.Width, bounds.Y) };
            topBars = new TopBar[] { new TopBar(topBarPositions[0], 1), new TopBar(topBarPositions[1], 2) };
            elements.Clear();
        }

        /// <summary>
        /// Each side bar places itself against its player's edge.
        /// </summary>
        public static void SetupSidebar()
        {
            sideBars = new SideBar[] {
                new SideBar(Vector2.Zero, 1, TextureManager.UITexture.SideBar),
                new SideBar(Vector2.Zero, 2, TextureManager.UITexture.SideBar) };
        }

        /// <summary>
        /// Humans get a cursor on their pad, computer players an AICursor in the mode their
        /// character gives. It runs before GameManager.SetupPlayers, since the AIPlayer needs its
        /// cursor, and the AICursor makes its first decision against the player Assemble made.
        /// </summary>
        public static void Initialize(GameMode mode)
        {
            Rectangle bounds = GameManager.GameBounds;
            // Half way between the side bar and the centre line, so the match starts on the field.
            float x = (bounds.X + TextureManager.UITexture.SideBar.Width + bounds.Center.X) * 0.5f;
            Vector2[] positions = { new Vector2(x, bounds.Center.Y), new Vector2(bounds.Right + bounds.X - x, bounds.Center.Y) };

            Cursors = new PlayerCursor[2];
            for (int i = 0; i < Cursors.Length; ++i)
            {
                Texture2D texture = i == 0 ? TextureManager.UITexture.Cursor : TextureManager.UITexture.Cursor2;
                if (mode == GameMode.Two || (i == 0 && mode != GameMode.AIs))
                {
                    Cursors[i] = new PlayerCursor(positions[i], i + 1, texture, GameManager.Controllers[i]);
                }
                else
                {
                    // The hoover takes the cursor's mode where it has a state of that name.
                    GameManager.CursorMode = GameManager.GetAIType(GameManager.CharacterTypes[i]);
                    if (!System.Enum.TryParse(GameManager.CursorMode.ToString(), out GameManager.HooverMode))
                        GameManager.HooverMode = AIHStates.Basic;
                    Cursors[i] = new AICursor(positions[i], i + 1, texture, GameManager.CursorMode);
                }
            }
        }

        #endregion

        #region Loop
        public static void Update(float time)
        {
            // Side bars first: they turn this frame's presses into ghosts for the cursors.
            for (int i = 0; i < sideBars.Length; ++i)
                sideBars[i].Update(time);
            for (int i = 0; i < Cursors.Length; ++i)
                Cursors[i].Update(time);

            // The bars themselves are updated by their buildings.
            elements.RemoveAll(e => e.IsDead);
        }

        /// <summary>
        /// Draws into the caller's open batch; cursors go last so they stay on top.
        /// </summary>
        public static void Draw(SpriteBatch sp)
        {
            for (int i = 0; i < topBars.Length; ++i)
            {
                sp.Draw(TextureManager.UITexture.TopBar, topBarPositions[i], Color.White);
                topBars[i].Draw(sp);
            }
            for (int i = 0; i < sideBars.Length; ++i)
                sideBars[i].Draw(sp);
            for (int i = 0; i < elements.Count; ++i)
                elements[i].Draw(sp);
            for (int i = 0; i < Cursors.Length; ++i)
                Cursors[i].Draw(sp);
        }
        #endregion

        public static void Submit(HealthBar bar)
        {
            elements.Add(bar);
        }

        public static void Clear()
        {
            elements.Clear();
            topBars = null;
            sideBars = null;
            Cursors = null;
        }

        /// <summary>
        /// player is one-based.
        /// </summary>
        public static void ChangeCursorSpeed(int player, float multiplier)
        {
            Cursors[player - 1].ChangeSpeed(multiplier);
        }
    }
}
