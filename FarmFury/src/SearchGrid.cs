/*
 * Buckets each player's collision objects into a square num-by-num grid of cells, so that
 * nearest-enemy lookups and explosion damage only look at nearby objects. Objects enter or move
 * between cells through SubmitToGrid, which returns the cell the caller records as the object's
 * SearchIndex. RemoveObject uses that same index to take them out again. Search reads the opposing
 * side's grid: it first prefers that side's decoys in range, then scans the searcher's own cell
 * and square rings of cells around it. Explode damages objects in a small block of cells around a
 * point and removes the ones it kills, while Heal works from the player's factory and unit lists
 * instead of the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameDataLib;

namespace FarmFury
{
    class SearchGrid
    {
        #region fields

        /// <summary>
        /// One list per cell for each owner, indexed [row, column], that is [Y, X]. Owner 1 goes in
        /// _player1Grid and every other owner value goes in _player2Grid.
        /// </summary>
        protected List<CollisionObject>[,] _player1Grid, _player2Grid;
        private int _num, _total;
        /// <summary>
        /// Cell size in pixels. These are static, so they are shared by every instance, and each
        /// construction overwrites them.
        /// </summary>
        public static int _spacingX, _spacingY;
        private int _x, _y, _width, _height;

        /// <summary>
        /// Decoys are kept in these flat per-player lists, apart from the cell lists, so Search can
        /// test all of one side's decoys without walking cells.
        /// </summary>
        private List<CollisionObject> _player1Decoy, _player2Decoy;
        /// <summary>
        /// Only the squared value is compared, against Vector2.DistanceSquared, so no square roots
        /// are taken.
        /// </summary>
        private float _DECOY_RADIUS, _DECOY_RADIUS_SQ;

        /// <summary>
        /// Set from GameData on each construction and exposed statically. The squared copies below
        /// are what this class compares against.
        /// </summary>
        public static float _HEAL_RADIUS = 0f;
        public static float _EXPLOSION_RADUIS = 0f;
        private float _healDistance, _explosionDistance;
        private float _explosionDamage;        
        #endregion

        /// <summary>
        /// width and height are divided by num with integer division. With width 805 and num 10,
        /// each column is 80 wide, and the 5 leftover pixels fall into the last column through the
        /// clamp in SubmitToGrid.
        /// </summary>
        public SearchGrid(int width, int height, int num, int x, int y)
        {
            _width = width;
            _height = height;
            _num = num;
            _total = num * num;
            _spacingX = width / num;
            _spacingY = height / num;

            _x = x;
            _y = y;

            // Get data
            GameData data = GameData.GetInstance();
            _explosionDamage = data.ExplosionPower;
            _explosionDistance = data.ExplosionRadius * data.ExplosionRadius;
            _EXPLOSION_RADUIS = data.ExplosionRadius;
            _HEAL_RADIUS = data.HealRadius;
            _healDistance = data.HealRadius * data.HealRadius;
            _DECOY_RADIUS = data.DecoyRadius;
            _DECOY_RADIUS_SQ = _DECOY_RADIUS * _DECOY_RADIUS;

            _player1Decoy = new List<CollisionObject>();
            _player2Decoy = new List<CollisionObject>();

            // Every cell gets its own empty list up front, so the rest of the class can index any
            // in-range cell without null checks.
            _player1Grid = new List<CollisionObject>[num, num];
            _player2Grid = new List<CollisionObject>[num, num];
            for (int i = 0; i < _num; i++)
            {
                for (int j = 0; j < _num; j++)
                {
                    _player1Grid[i, j] = new List<CollisionObject>();
                    _player2Grid[i, j] = new List<CollisionObject>();
                }
            }
        }

        /// <summary>
        /// Returns the array itself, not a copy, so changes made through it affect this grid.
        /// </summary>
        public List<CollisionObject>[,] Player1
        {
            get { return _player1Grid; }
        }

        public List<CollisionObject>[,] Player2
        {
            get { return _player2Grid; }
        }

        /// <summary>
        /// Empties every cell and both decoy lists but leaves each object's SearchIndex as it was.
        /// SubmitToGrid therefore re-adds an object only when its computed cell differs from the
        /// one it still records.
        /// </summary>
        public void Clear()
        {
            if (_player1Grid != null)
            {
                for (int i = 0; i < _num; i++)
                {
                    for (int j = 0; j < _num; j++)
                    {
                        _player1Grid[i, j].Clear();
                        _player2Grid[i, j].Clear();
                    }
                }
            }

            _player1Decoy.Clear();
            _player2Decoy.Clear();
        }

        /// <summary>
        /// PlayerId.One selects the first list and any other id selects the second. Adding the same
        /// object twice stores it twice.
        /// </summary>
        public void AddDecoy(PlayerId id, CollisionObject obj)
        {
            if (id == PlayerId.One)
                _player1Decoy.Add(obj);
            else
                _player2Decoy.Add(obj);
        }

        /// <summary>
        /// Maps the object's position to a cell, moves the object there if its cell changed, and
        /// returns the cell.
        /// </summary>
        public Point SubmitToGrid(CollisionObject c)
        {
            // Float division truncated toward zero. With 80-pixel cells, a position of (250, 805)
            // gives column 3 and row 10.
            Point p = new Point((int)(c.Position.X / _spacingX), (int)(c.Position.Y / _spacingY));
           
                // Indices at or past _num are pulled back to the last row or column, so with num
                // 10 the row 10 above becomes 9. Only this upper edge is clamped.
                if (p.Y >= _num) p.Y = _num - 1;
                if (p.X >= _num) p.X = _num - 1;
            

                // This method reads SearchIndex but never writes it. The caller has to store the
                // returned point there, or the next call still sees the old cell and adds the
                // object to the new cell again.
                if (c.SearchIndex != p)
                {
                    // A -1 coordinate marks an object that is not yet in any cell, so there is
                    // nothing to remove.
                    if (c.SearchIndex.X != -1 && c.SearchIndex.Y != -1)
                    {
                        if (c.Owner == 1)
                            _player1Grid[c.SearchIndex.Y, c.SearchIndex.X].Remove(c);
                        else
                            _player2Grid[c.SearchIndex.Y, c.SearchIndex.X].Remove(c);
                    }
                    if (c.Owner == 1)
                        _player1Grid[p.Y, p.X].Add(c);
                    else
                        _player2Grid[p.Y, p.X].Add(c);
                }
            return p;

        }

        /// <summary>
        /// Takes an object out of the cell named by its SearchIndex and, for decoys, out of its
        /// owner's decoy list. Null objects and objects with a negative index return at once,
        /// decoys included.
        /// </summary>
        public void RemoveObject(CollisionObject c)
        {
            if (c == null) return;
            if (c.SearchIndex.X < 0 || c.SearchIndex.Y < 0) return;
            if (c.Owner == 1)
            {
                _player1Grid[c.SearchIndex.Y, c.SearchIndex.X].Remove(c);
                if (c.identity == Identity.Decoy) _player1Decoy.Remove(c);
            }
            else
            {
                _player2Grid[c.SearchIndex.Y, c.SearchIndex.X].Remove(c);
                if (c.identity == Identity.Decoy) _player2Decoy.Remove(c);
            }
        }

        /// <summary>
        /// Returns the position of the enemy nearest to pos, taken from the grid of the side that
        /// is not owner, or Vector2.Zero when that side has nothing in the grid. index must be an
        /// in-range cell, normally the one SubmitToGrid returned for the searcher.
        /// </summary>
        public Vector2 Search(Point index, Vector2 pos, int owner)
        {
            List<CollisionObject>[,] grid;
            // -1 means no candidate yet. Every comparison below accepts the first object it sees
            // while curDist is -1.
            float curDist = -1;
            Vector2 nearest = Vector2.Zero;

            List<CollisionObject> decoys;
            if (owner == 1)
            {
                grid = _player2Grid;
                decoys = _player2Decoy;
            }
            else
            {
                grid = _player1Grid;
                decoys = _player1Decoy;
            }

            // Decoys take priority. Any enemy decoy strictly inside the decoy radius wins over
            // every real unit, however close that unit is, and the nearest such decoy is returned
            // at once.
            if (decoys.Count > 0)
            {
                // Starting the best distance at the squared radius is what limits decoys to that
                // radius. With a radius of 100, a decoy at squared distance 9999 counts and one at
                // 10000 does not.
                curDist = _DECOY_RADIUS_SQ;
                bool foundDecoy = false;
                int decoyCount = decoys.Count;
                for (int i = 0; i < decoyCount; i++)
                {
                    float dist = Vector2.DistanceSquared(pos, decoys[i].Position);
                    if (dist < curDist || curDist == -1)
                    {
                        curDist = dist;
                        nearest = decoys[i].Position;
                        foundDecoy = true;
                    }
                }
                // Nudging X by one keeps the result from equalling pos exactly. When pos is the
                // origin, it also keeps a hit there from looking like the Vector2.Zero result for
                // nothing found.
                if (nearest == pos) nearest.X += 1;
                // If no decoy is in range, curDist goes back to -1 so the grid scan accepts its
                // first object.
                if (foundDecoy) return nearest;
                else curDist = -1;
            }

            // The searcher's own cell is checked first.
            int count = grid[index.Y, index.X].Count;
            if (count > 0)
            {
                // Seeding nearest with the first object means a non-empty own cell always yields a
                // position.
                nearest = grid[index.Y, index.X][0].Position;
                for (int i = 0; i < count; i++)
                {
                    float dist = Vector2.DistanceSquared(pos, grid[index.Y, index.X][i].Position);
                    if (dist < curDist || curDist == -1)
                    {
                        curDist = dist;
                        nearest = grid[index.Y, index.X][i].Position;
                    }
                }
                if (nearest == pos) nearest.X += 1;
            }

            //ring
            for (int ring = 1; ring < _num; ring++)
            {
                // Ring r is the square border of cells r steps away in X or Y. Blocks 1 to 8 check
                // its four corners and four edge midpoints, each skipped when it falls off the
                // grid, and the loop after them covers the remaining border cells. For ring 1,
                // those eight cells are the whole border.
                if(index.X - (ring) >= 0 && index.Y - (ring) >= 0)
                {
                    //1
                    count = grid[index.Y - (ring), index.X - (ring)].Count;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            float dist = Vector2.DistanceSquared(pos, grid[index.Y - (ring), index.X - (ring)][i].Position);
                            if (dist < curDist || curDist == -1)
                            {
                                curDist = dist;
                                nearest = grid[index.Y - (ring), index.X - (ring)][i].Position;
                            }
                        }
                        if (nearest == pos) nearest.X += 1;
                    }
                }

                if (index.Y - (ring) >= 0)
                {
                    //2
                    count = grid[index.Y - (ring), index.X].Count;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            float dist = Vector2.DistanceSquared(pos, grid[index.Y - (ring), index.X][i].Position);
                            if (dist < curDist || curDist == -1)
                            {
                                curDist = dist;
                                nearest = grid[index.Y - (ring), index.X][i].Position;
                            }
                        }
                        if (nearest == pos) nearest.X += 1;
                    }
                }

                if(index.Y - (ring) >= 0 && index.X + (ring) < _num)
                {
                    //3
                    count = grid[index.Y - (ring), index.X + (ring)].Count;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            float dist = Vector2.DistanceSquared(pos, grid[index.Y - (ring), index.X + (ring)][i].Position);
                            if (dist < curDist || curDist == -1)
                            {
                                curDist = dist;
                                nearest = grid[index.Y - (ring), index.X + (ring)][i].Position;
                            }
                        }
                        if (nearest == pos) nearest.X += 1;
                    }
                }

                if(index.X - (ring) >= 0)
                {
                    //4
                    count = grid[index.Y, index.X - (ring)].Count;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            float dist = Vector2.DistanceSquared(pos, grid[index.Y, index.X - (ring)][i].Position);
                            if (dist < curDist || curDist == -1)
                            {
                                curDist = dist;
                                nearest = grid[index.Y, index.X - (ring)][i].Position;
                            }
                        }
                        if (nearest == pos) nearest.X += 1;
                    }
                }

                if (index.X + ring < _num)
                {
                    //5
                    count = grid[index.Y, index.X + (ring)].Count;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            float dist = Vector2.DistanceSquared(pos, grid[index.Y, index.X + (ring)][i].Position);
                            if (dist < curDist || curDist == -1)
                            {
                                curDist = dist;
                                nearest = grid[index.Y, index.X + (ring)][i].Position;
                            }
                        }
                        if (nearest == pos) nearest.X += 1;
                    }
                }

                // Blocks 6, 7 and 8 lie on the row below, so they share this bounds check.
                if(index.Y + (ring) < _num)
                {
                    if (index.X - ring >= 0)
                    {
                        //6
                        count = grid[index.Y + (ring), index.X - (ring)].Count;
                        if (count > 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                float dist = Vector2.DistanceSquared(pos, grid[index.Y + (ring), index.X - (ring)][i].Position);
                                if (dist < curDist || curDist == -1)
                                {
                                    curDist = dist;
                                    nearest = grid[index.Y + (ring), index.X - (ring)][i].Position;
                                }
                            }
                            if (nearest == pos) nearest.X += 1;
                        }
                    }

                    if (index.X + ring < _num)
                    {
                        //7
                        count = grid[index.Y + (ring), index.X + (ring)].Count;
                        if (count > 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                float dist = Vector2.DistanceSquared(pos, grid[index.Y + (ring), index.X + (ring)][i].Position);
                                if (dist < curDist || curDist == -1)
                                {
                                    curDist = dist;
                                    nearest = grid[index.Y + (ring), index.X + (ring)][i].Position;
                                }
                            }
                            if (nearest == pos) nearest.X += 1;
                        }
                    }

                    //8
                    count = grid[index.Y + (ring), index.X].Count;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            float dist = Vector2.DistanceSquared(pos, grid[index.Y + (ring), index.X][i].Position);
                            if (dist < curDist || curDist == -1)
                            {
                                curDist = dist;
                                nearest = grid[index.Y + (ring), index.X][i].Position;
                            }
                        }
                        if (nearest == pos) nearest.X += 1;
                    }
                }

                // The rest of the ring: the cells between its corners and edge midpoints.
                for (int yy = index.Y - ring; yy <= index.Y + ring; yy++)
                {
                    for (int xx = index.X - ring; xx <= index.X + ring; xx++)
                    {
                        int dy = Math.Abs(yy - index.Y), dx = Math.Abs(xx - index.X);
                        // Keeps only border cells, where dx or dy equals ring, that are neither
                        // corners (dx == dy) nor midpoints (dx or dy is 0), because blocks 1 to 8
                        // already did those. Cells off the grid are dropped. With ring 2 this
                        // leaves eight cells, such as dy 2, dx 1.
                        if ((dy != ring && dx != ring) || dx == dy || dx == 0 || dy == 0
                            || yy < 0 || xx < 0 || yy >= _num || xx >= _num)
                            continue;
                        count = grid[yy, xx].Count;
                        for (int i = 0; i < count; i++)
                        {
                            float dist = Vector2.DistanceSquared(pos, grid[yy, xx][i].Position);
                            if (dist < curDist || curDist == -1)
                            {
                                curDist = dist;
                                nearest = grid[yy, xx][i].Position;
                            }
                        }
                        if (count > 0 && nearest == pos) nearest.X += 1;
                    }
                }

                // Returns after the first ring that ends with a candidate. A hit in the own cell
                // counts, so ring 1 is still compared against it, and cells in later rings are not
                // examined.
                if (curDist != -1 || nearest != Vector2.Zero)
                    return nearest;
            }

            // Reached when every ring up to _num - 1, which spans the whole grid from any cell,
            // was empty.
            return Vector2.Zero;
        }

        /// <summary>
        /// Damages objects near pos in rows index.Y - 2 through index.Y + 1 and columns index.X - 1
        /// through index.X + 1, skipping cells off the grid. With isIncludeUser, both sides are
        /// hit. Otherwise user 1 hits only the second grid, user 2 hits only the first, and any
        /// other user value hits nothing.
        /// </summary>
        public void Explode(Point index, Vector2 pos, int user, bool isIncludeUser)
        {
            int height = 0;
            for (int y = index.Y - 2; y < index.Y + 2; y++)
            {
                if (y >= 0 && y < _num)
                {
                    height++;
                    // For index (0, 5), the cells checked are rows 3 to 6 in columns 0 and 1.
                    for (int x = index.X - 1; x < index.X + 2; x++)
                    {
                        if (x >= 0 && x < _num)
                        {
                            if (isIncludeUser)
                            {
                                FindAnimalToKill(x, y, pos, _player1Grid);
                                FindAnimalToKill(x, y, pos, _player2Grid);
                            }
                            else
                            {
                                if(user == 1)
                                    FindAnimalToKill(x, y, pos, _player2Grid);
                                else if(user == 2)
                                    FindAnimalToKill(x, y, pos, _player1Grid);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Restores every factory of the player. It then restores only those active units whose
        /// position, truncated to whole pixels, lies inside the player's build area. The grid is
        /// not used here.
        /// </summary>
        public void Heal(PlayerId player)
        {
            Player p = GameManager.GetPlayer(player);
            int count = p.Factories.Count;
            for (int i = 0; i < count; i++)
            {
                p.Factories[i].RestoreHealth();
            }

            Rectangle build = GetBuildArea(player);
            foreach (var node in p.Units.ActiveNodes)
            {
                // Only heal it if it is in the build area
                if (build.Contains((int)node.Item.Position.X, (int)node.Item.Position.Y))
                {
                    node.Item.RestoreHealth();
                }
            }
        }

        /// <summary>
        /// A strip Player.BUILD_AREA wide below the top bar. For player One it starts just right of
        /// the side bar. For the other player it ends just left of the right side bar.
        /// </summary>
        private Rectangle GetBuildArea(PlayerId id)
        {
            int x = 0;
            if (id == PlayerId.One)
                x = GameManager.GameBounds.X + TextureManager.UITexture.SideBar.Width;
            else
                x = GameManager.GameBounds.Right - TextureManager.UITexture.SideBar.Width - Player.BUILD_AREA;
            // The top is pushed down by the bar height and the height is shortened by the same
            // amount, so the rectangle still ends at the bottom of GameBounds. Bounds at Y 0 with
            // height 720 and a 40-pixel bar give Y 40 and height 680.
            int y = GameManager.GameBounds.Y + TextureManager.UITexture.Bar.Height;
            int h = GameManager.GameBounds.Height - TextureManager.UITexture.Bar.Height;
            int w = Player.BUILD_AREA;
            return new Rectangle(x, y, w, h);
        }

        /// <summary>
        /// Restores health of objects in one cell whose squared distance to pos is within 1.25
        /// times the squared heal radius, which is about 1.118 times the radius itself.
        /// </summary>
        private void FindObjsToHeal(int xx, int yy, Vector2 pos, List<CollisionObject>[,] list)
        {
            int count = list[yy, xx].Count;
            for (int i = 0; i < count; i++)
            {
                float dist = Vector2.DistanceSquared(pos, list[yy, xx][i].Position);
                if (dist <= _healDistance * 1.25f)
                {
                    list[yy, xx][i].RestoreHealth();
                }
            }
        }

        /// <summary>
        /// Applies explosion damage to each object in one cell within about 1.118 times the
        /// explosion radius. The limit is 1.25 times the squared radius, so a radius of 40 gives a
        /// squared limit of 2000. Objects whose health drops to zero or below are marked dead and
        /// removed through GameManager.Search.
        /// </summary>
        private void FindAnimalToKill(int xx, int yy, Vector2 pos, List<CollisionObject>[,] list)
        {
            for (int i = 0; i < list[yy, xx].Count; i++)
            {
                float dist = Vector2.DistanceSquared(pos, list[yy, xx][i].Position);
                if (dist <= _explosionDistance * 1.25f)
                {
                    list[yy, xx][i].Health -= _explosionDamage;
                    if (list[yy, xx][i].Health <= 0f)
                    {
                        list[yy, xx][i].IsDead = true;
                        GameManager.Search.RemoveObject(list[yy, xx][i]);
                        // Steps back because the removal can take the object out of this very
                        // list, shifting the next object into slot i. The loop re-reads Count on
                        // each pass for the same reason.
                        i--;
                    }
                }
            }
        }
    }
}
