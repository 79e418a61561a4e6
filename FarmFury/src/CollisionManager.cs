/*
 * Holds a single shared uniform grid used to find overlapping circles. Initialize splits a width
 * by height area into num by num cells; AddCollider and AddColidee put an object in its list and
 * store the cell SubmitToGrid returns, and SubmitToGrid moves an object between cell lists when
 * its cell changes. Update tests each collider against the objects in its own cell and the eight
 * around it and calls OnCollision on both sides of a hit. The PlayerOne and PlayerTwo lists are
 * filled separately and serve the point queries, which scan them directly and ignore the grid.
 * Initialize must run before anything is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using XnLib;

namespace FarmFury
{
    class CollisionManager
    {
        /// <summary>
        /// Created eagerly; GetInstance recreates it only if the public field has been set to null.
        /// </summary>
        public static CollisionManager _instance = new CollisionManager();

        /// <summary>
        /// Not filled by the Add methods; callers add to these directly, and only the radius and
        /// point queries read them.
        /// </summary>
        public List<CollisionObject> PlayerOne = new List<CollisionObject>(250);
        public List<CollisionObject> PlayerTwo = new List<CollisionObject>(250);

        /// <summary>
        /// Indexed as grid[row, column], i.e. grid[Y, X], in every access below.
        /// </summary>
        protected List<CollisionObject>[,] grid;
        protected List<CollisionObject> _collidees = new List<CollisionObject>(200);
        protected List<CollisionObject> _colliders = new List<CollisionObject>(200);

        private int _num;
        private int _total;

        /// <summary>
        /// Integer cell sizes from Initialize.
        /// </summary>
        private int _spacingX;
        private int _spacingY;

        private int _x;
        private int _y;
        private int _width;
        private int _height;

        public static CollisionManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new CollisionManager();
            }

            return _instance;
        }

        public List<CollisionObject>[,] Grid
        {
            get
            {
                return grid;
            }
        }

        /// <summary>
        /// Integer division drops the remainder: width 1000 and num 14 give spacing 71, so 14 cells
        /// cover 994 px, and X from 994 to 999 gives index 14, which SubmitToGrid clamps to 13.
        /// </summary>
        public void Initialize(int width, int height, int num, int x , int y)
        {
            _width = width;
            _height = height;
            _num = num;
            _total = num * num;
            _spacingX = width / num;
            _spacingY = height / num;
            _x = x;
            _y = y;

            grid = new List<CollisionObject>[num, num];
            for (int i = 0; i < _num; i++)
                for (int j = 0; j < _num; j++)
                    grid[i, j] = new List<CollisionObject>(10);
        }

        /// <summary>
        /// Keeps the grid's size and cell lists, emptying them only, so a new round can reuse it
        /// without calling Initialize again.
        /// </summary>
        public void Clear()
        {
            PlayerOne.Clear();
            PlayerTwo.Clear();
            _collidees.Clear();
            _colliders.Clear();

            // Guards against Clear being called before Initialize has built the grid.
            if (grid != null)
            {
                for (int i = 0; i < _num; ++i)
                {
                    for (int j = 0; j < _num; ++j)
                    {
                        grid[i, j].Clear();
                    }
                }
            }
        }


        /// <summary>
        /// Collision Grid
        /// </summary>
        public Point SubmitToGrid(CollisionObject c)
        {
            //To prevent the x,y being Nan
            if (float.IsNaN(c.Position.X))
            {
                // Only X is checked; the object is moved to (400, 300) before its cell is
                // computed.
                c.Position = new Vector2(400,300);
            }
            // Example: spacing 71 and X 300 give column 4.
            Point index = new Point((int)(c.Position.X / _spacingX), (int)(c.Position.Y / _spacingY));

            // Positions past the last row or column are placed in the edge cell instead of
            // indexing outside the array.
            if (index.Y >= _num)
            {
                index.Y = _num - 1;
            }
            if (index.X >= _num)
            {
                index.X = _num - 1;
            }

            // Relies on c.Index holding the cell the object is listed in, or (-1, -1) if it is not
            // listed yet; the caller must store the returned index, or the next call will add the
            // object to a cell a second time.
            if (c.Index != index) 
            {
                if (c.Index.X != -1 && c.Index.Y != -1)
                {
                    grid[c.Index.Y, c.Index.X].Remove(c);
                }
                grid[index.Y, index.X].Add(c); 
            }

            // The returned index is also what callers compare with next time, so AddCollider and
            // AddColidee assign it to c.Index.
            return index;
        }

        /// <summary>
        /// Unlike RemoveColidee, the grid is indexed without a check, so the object must already
        /// have a valid cell.
        /// </summary>
        public void RemoveCollider(CollisionObject c)
        {
            grid[c.Index.Y, c.Index.X].Remove(c);
            _colliders.Remove(c);
        }

        public void RemoveColidee(CollisionObject c)
        {
            if (c.Index.Y >= 0 && c.Index.X >= 0)
            {
                grid[c.Index.Y, c.Index.X].Remove(c);
            }
            _collidees.Remove(c);
            
        }

        /// <summary>
        /// Returns the top-left corner of a cell: cell (2, 3) with spacing 71 and origin (50, 0)
        /// gives (192, 213).
        /// </summary>
        public Vector2 GetCellPosition(Point index)
        {
            return new Vector2(index.X * _spacingX + _x, index.Y * _spacingY + _y);
        }

        public Vector2 GetCellPosition(int x, int y)
        {
            return new Vector2(x * _spacingX + _x, y * _spacingY + _y);
        }

        /// <summary>
        /// Objects added here drive the checks in Update; objects added with AddColidee are only
        /// found as neighbours.
        /// </summary>
        public void AddCollider(CollisionObject c)
        {
            _colliders.Add(c);
            c.Index = SubmitToGrid(c);                
        }

        public void AddColidee(CollisionObject c)
        {
            _collidees.Add(c);
            c.Index = SubmitToGrid(c);
        }

        /// <summary>
        /// Each collider checks all nine cells around it, including its own, and stops at the first
        /// hit in each cell, so one cell gives at most one hit per collider per Update. If both
        /// objects are colliders, the pair can be found again on the other's turn, so both
        /// OnCollision calls may run twice.
        /// </summary>
        public void Update()
        {
            int length = _colliders.Count;

            for (int i = 0; i < length; ++i)
            {
                // Reads the stored cell, so positions changed since the last SubmitToGrid are
                // checked against stale neighbours.
                Point index = _colliders[i].Index;

                // Each neighbour is tested only if it lies inside 0 to num - 1 on both axes; edge
                // and corner cells skip the missing ones.
                if (index.X - 1 >= 0 && index.Y - 1 >= 0)
                {
                    int length2 = grid[index.Y - 1, index.X - 1].Count;
                    for (int k = 0; k < length2; ++k)
                    {
                        if (CollisionCheck(_colliders[i], grid[index.Y - 1, index.X - 1][k]))
                        {
                            _colliders[i].OnCollision(grid[index.Y - 1, index.X - 1][k]
                                    , grid[index.Y - 1, index.X - 1][k].identity);
                            grid[index.Y - 1, index.X - 1][k].OnCollision(_colliders[i] 
                                    , _colliders[i].identity);
                            // Only the first overlapping object in this cell is reported; any
                            // others wait for a later Update.
                            break;
                        }
                    }
                }

                if (index.Y - 1 >= 0)
                {
                    int length2 = grid[index.Y - 1, index.X].Count;
                    for (int k = 0; k < length2; ++k)
                    {
                        if (CollisionCheck(_colliders[i], grid[index.Y - 1, index.X][k]))
                        {
                            _colliders[i].OnCollision(grid[index.Y - 1, index.X][k]
                                    , grid[index.Y - 1, index.X][k].identity);
                            grid[index.Y - 1, index.X][k].OnCollision(_colliders[i] , _colliders[i].identity);
                            break;
                        }
                    }
                }

                if (index.Y - 1 >= 0 && index.X + 1 < _num)
                {
                    int length2 = grid[index.Y - 1, index.X + 1].Count;
                    for (int k = 0; k < length2; ++k)
                    {
                        if (CollisionCheck(_colliders[i], grid[index.Y - 1, index.X + 1][k]))
                        {
                            _colliders[i].OnCollision(grid[index.Y - 1, index.X + 1][k], grid[index.Y - 1, index.X + 1][k].identity);
                            grid[index.Y - 1, index.X + 1][k].OnCollision(_colliders[i], _colliders[i].identity);
                            break;
                        }
                    }
                }

                if (index.X - 1 >= 0)
                {
                    int length2 = grid[index.Y, index.X - 1].Count;
                    for (int k = 0; k < length2; ++k)
                    {
                        if (CollisionCheck(_colliders[i], grid[index.Y, index.X - 1][k]))
                        {
                            _colliders[i].OnCollision(grid[index.Y, index.X - 1][k], grid[index.Y, index.X - 1][k].identity);
                            grid[index.Y, index.X - 1][k].OnCollision(_colliders[i], _colliders[i].identity);
                            break;
                        }
                    }
                }

                // The collider's own cell also lists the collider itself, so it is skipped to
                // avoid a self-hit.
                for (int k = 0; k < grid[index.Y, index.X].Count; ++k)
                {
                    if (_colliders[i] != grid[index.Y, index.X][k])
                    {
                        if (CollisionCheck(_colliders[i], grid[index.Y, index.X][k]))
                        {
                            _colliders[i].OnCollision(grid[index.Y, index.X][k], grid[index.Y, index.X][k].identity);
                            grid[index.Y, index.X][k].OnCollision(_colliders[i], _colliders[i].identity);
                            break;
                        }
                    }
                }

                if (index.X + 1 < _num)
                {
                    int length2 = grid[index.Y, index.X + 1].Count;
                    for (int k = 0; k < length2; ++k)
                    {
                        if (CollisionCheck(_colliders[i], grid[index.Y, index.X + 1][k]))
                        {
                            _colliders[i].OnCollision(grid[index.Y, index.X + 1][k], grid[index.Y, index.X + 1][k].identity);
                            grid[index.Y, index.X + 1][k].OnCollision(_colliders[i], _colliders[i].identity);
                            break;
                        }
                    }
                }

                // The row below is entered once and its three cells are tested inside, the middle
                // one last.
                if (index.Y + 1 < _num)
                {
                    if (index.X - 1 >= 0)
                    {
                        int length2 = grid[index.Y + 1, index.X - 1].Count;
                        for (int k = 0; k < length2; ++k)
                        {
                            if (CollisionCheck(_colliders[i], grid[index.Y + 1, index.X - 1][k]))
                            {
                                _colliders[i].OnCollision(grid[index.Y + 1, index.X - 1][k], grid[index.Y + 1, index.X - 1][k].identity);
                                grid[index.Y + 1, index.X - 1][k].OnCollision(_colliders[i], _colliders[i].identity);
                                break;
                            }
                        }
                    }
                    if (index.X + 1 < _num)
                    {
                        int length2 = grid[index.Y + 1, index.X + 1].Count;
                        for (int k = 0; k < length2; ++k)
                        {
                            if (CollisionCheck(_colliders[i], grid[index.Y + 1, index.X + 1][k]))
                            {
                                _colliders[i].OnCollision(grid[index.Y + 1, index.X + 1][k], grid[index.Y + 1, index.X + 1][k].identity);
                                grid[index.Y + 1, index.X + 1][k].OnCollision(_colliders[i], _colliders[i].identity);
                                break;
                            }
                        }
                    }

                    for (int k = 0; k < grid[index.Y + 1, index.X].Count; ++k)
                    {
                        if (CollisionCheck(_colliders[i], grid[index.Y + 1, index.X][k]))
                        {
                            _colliders[i].OnCollision(grid[index.Y + 1, index.X][k], grid[index.Y + 1, index.X][k].identity);
                            grid[index.Y + 1, index.X][k].OnCollision(_colliders[i], _colliders[i].identity);
                            break;
                        }
                    }
                }
            }
        }//end update

        /// <summary>
        /// Dead objects never collide. Same-owner pairs only collide when both identities sort at
        /// or below Hoove. The test compares squared distance with (r1 + r2)²: radii 3 and 4 give
        /// 49, so a hit needs distance under 7.
        /// </summary>
        public static bool CollisionCheck(CollisionObject obj1, CollisionObject obj2)
        {
            if (obj1.IsDead || obj2.IsDead) return false;

            //Prevent same owner objects from interacting, except for hooves
            if (obj1.Owner == obj2.Owner)
            {
                if (obj1.identity > Identity.Hoove || obj2.identity > Identity.Hoove)
                {
                    return false;
                }
            }

            bool collided = false;
            float distSq = Vector2.DistanceSquared(obj1.Position, obj2.Position);

            // Strict less-than, so circles that only touch (distance exactly r1 + r2) do not count
            // as a hit.
            if (distSq < (obj1.Radius + obj2.Radius) * (obj1.Radius + obj2.Radius))
			{
                collided = true;
            }

            return collided;
        }

        /// <summary>
        /// Tests a circle at pos against every object in both owner lists, player two first, and
        /// returns on the first overlap; IsDead and owner are not checked here.
        /// </summary>
        public bool CollisionCheck(float radius, Vector2 pos)
        {
            for (int i = 0; i < PlayerTwo.Count; ++i)
            {
                float distSq = Vector2.DistanceSquared(PlayerTwo[i].Position, pos);

                if (distSq < (PlayerTwo[i].Radius + radius) * (PlayerTwo[i].Radius + radius))
                {
                    return true;
                }
            }
            for (int i = 0; i < PlayerOne.Count; ++i)
            {
                float distSq = Vector2.DistanceSquared(PlayerOne[i].Position, pos);

                if (distSq < (PlayerOne[i].Radius + radius) * (PlayerOne[i].Radius + radius))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Point lookup: finds an object of the given owner and identity whose circle contains pos,
        /// with the edge included because of &lt;=. Only owners 1 and 2 are searched; any other
        /// owner returns false with obj null.
        /// </summary>
        public bool CollisionCheck(Vector2 pos, int owner, Identity id, out CollisionObject obj)
        {
            if (owner == 1)
            {
                for (int i = 0; i < PlayerOne.Count; ++i)
                {
                    if (PlayerOne[i].Owner == owner)
                    {
                        if (PlayerOne[i].identity == id)
                        {
                            float distSq = Vector2.DistanceSquared(PlayerOne[i].Position, pos);

                            if (distSq <= (PlayerOne[i].Radius * PlayerOne[i].Radius))
                            {
                                // The match is cast to Factory, which throws InvalidCastException
                                // if the matched object is not one.
                                obj = (Factory)PlayerOne[i];
                                return true;
                            }
                        }
                    }
                }
            }
            else if (owner == 2)
            {
                for (int i = 0; i < PlayerTwo.Count; ++i)
                {
                    if (PlayerTwo[i].Owner == owner)
                    {
                        if (PlayerTwo[i].identity == id)
                        {
                            float distSq = Vector2.DistanceSquared(PlayerTwo[i].Position, pos);

                            if (distSq <= (PlayerTwo[i].Radius * PlayerTwo[i].Radius))
                            {
                                obj = (Factory)PlayerTwo[i];
                                return true;
                            }
                        }
                    }
                }
            }
            // Reached on no match or an unknown owner; obj is set because out parameters must be
            // assigned on every path.
            obj = null;
            return false;
        }


        /// <summary>
        /// Same lookup as above but accepts either factory identity and uses strict less-than, so a
        /// point exactly on the radius is not a hit.
        /// </summary>
        public bool CollisionCheck(Vector2 pos, int owner, out CollisionObject obj)
        {
            if (owner == 1)
            {
                for (int i = 0; i < PlayerOne.Count; ++i)
                {
                    if (PlayerOne[i].Owner == owner)
                    {
                        if (PlayerOne[i].identity == Identity.MouseFactory || PlayerOne[i].identity == Identity.CowFactory)
                        {
                            float distSq = Vector2.DistanceSquared(PlayerOne[i].Position, pos);

                            if (distSq < (PlayerOne[i].Radius * PlayerOne[i].Radius))
                            {
                                obj = (Factory)PlayerOne[i];
                                return true;
                            }
                        }
                    }
                }
            }
            else if(owner == 2)
            {
                for (int i = 0; i < PlayerTwo.Count; ++i)
                {
                    if (PlayerTwo[i].Owner == owner)
                    {
                        if (PlayerTwo[i].identity == Identity.MouseFactory || PlayerTwo[i].identity == Identity.CowFactory)
                        {
                            float distSq = Vector2.DistanceSquared(PlayerTwo[i].Position, pos);

                            if (distSq < (PlayerTwo[i].Radius * PlayerTwo[i].Radius))
                            {
                                obj = (Factory)PlayerTwo[i];
                                return true;
                            }
                        }
                    }
                }
            }
            obj = null;
            return false;
        }

    }//end class CollisionManager
}
