/*
 * Counts how many gore pieces sit in each cell of a square grid laid over an area. A piece reports
 * its new position and last cell to Submit. Submit moves the count from the old cell to the new
 * one and returns the cell for the piece to keep. RemoveGore takes a piece off its cell. Counts
 * are stored row first, as grid[y, x].
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    class GoreGrid
    {
        #region Declarations
        private int[,] grid;
        int _numCells;
        int _total;
        int _spacingX;
        int _spacingY;
        int _x;
        int _y;

        int _width;
        int _height;

        int _startX;
        int _startY;
        int _endX;
        int _endY;
        #endregion

        #region Properties
        public int[,] Grid
        {
            get { return grid; }
        }
        #endregion

        #region Constructor
        public GoreGrid(int width, int height, int num, int posX, int posY)
        {
            _width = width;
            _height = height;
            _numCells = num;
            _total = num * num;
            grid = new int[num, num];

            // Cell size uses integer division. At 1280 wide with 7 cells, each column is 182
            // pixels and the cells cover 1274 pixels; positions past that are clamped into the
            // last column.
            _spacingX = width / num;
            _spacingY = height / num;

            _x = posX;
            _y = posY;

            // New int arrays already hold zero, so this loop only makes the empty start explicit.
            for(int i=0; i < num; ++i)
            {
                for(int j=0; j<num; ++j)
                {
                    grid[i, j] = 0;
                }
            }
            
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to submit an item to the grid, and update the moved Item
        /// </summary>
        /// <param name="pos">Position of the new gore</param>
        /// <param name="prev">Old Grid Position</param>
        /// <returns>The Grid Index that the Gore was placed in</returns>
        public Point Submit(Vector2 pos, Point prev)
        {
            // (-1, -1) is also the value callers pass as prev for a piece not yet on the grid.
            Point ret = new Point(-1, -1);
            // The position is divided as given, without subtracting posX or posY. With 160-pixel
            // cells, position (400, 90) maps to cell (2, 0).
            ret.X = (int)(pos.X / _spacingX);
            ret.Y = (int)(pos.Y / _spacingY);
            //Double bounds check
            if (ret.Y < 0)
                ret.Y = 0;
            if (ret.Y >= _numCells)
                ret.Y = _numCells - 1;
            if (ret.X < 0)
                ret.X = 0;
            if (ret.X >= _numCells)
                ret.X = _numCells - 1;

            //Update grid
            if (prev != ret)
            {
                if (prev.X != -1 && prev.Y != -1)
                {
                    grid[prev.Y, prev.X]--;
                }
                grid[ret.Y, ret.X]++;
            }

            return ret;
        }
        
        public void RemoveGore(Point p)
        {
            // Expects the point Submit last returned for the piece; (-1, -1) throws
            // IndexOutOfRangeException.
            grid[p.Y, p.X]--;
        }

        public Vector2 GetCellPosition(Point index)
        {
            // Gives the cell's top-left corner, shifted by the grid's position.
            return new Vector2(index.X * _spacingX + _x, index.Y * _spacingY + _y);
        }
        public Vector2 GetCellPosition(int x, int y)
        {
            return new Vector2(x * _spacingX + _x, y * _spacingY + _y);
        }
        #endregion

        #region Debugging
        /// <summary>
        /// Draws every cell with its current count, so the counts can be checked by eye.
        /// </summary>
        public void Draw(SpriteBatch sp)
        {
            for (int i = 0; i < _numCells; ++i)
            {
                for (int j = 0; j < _numCells; j++)
                {
                    int x = j * _spacingX + _x;
                    int y = i * _spacingY + _y;
                    sp.Draw(TextureManager.UITexture.Tile, new Rectangle(x,y,_spacingX,_spacingY), Color.White);
                    sp.DrawString(TextureManager.UITexture.FontArial, grid[i, j].ToString(),
                        new Vector2(x + 5, y + 5),
                        Color.White);
                } 
            }
        }
        #endregion
    }
}
