/*
 * Stores at most one AIStepElement for each grid cell and BrickState, indexed as [y, x, state], so
 * callers can look up a step by where it is and how the brick stands. Get, Set and ClearPrevious
 * check x and y first and throw ArgumentException for cells outside the grid.
 */
#region Using Directives

using System;
using BlockPuzzle.Enums;

#endregion

namespace BlockPuzzle.AI
{
    public class AIStepElementsArray
    {
        #region Variables
        private AIStepElement[, ,] _array;
        #endregion

        #region Properties
        /// <summary>
        /// Length0 is the y range and Length1 the x range.
        /// </summary>
        public int Length0
        {
            get
            {
                return _array.GetLength(0);
            }
        }

        public int Length1
        {
            get
            {
                return _array.GetLength(1);
            }
        }
        #endregion

        #region Constructor
        public AIStepElementsArray(int length0, int length1)
        {
            // The third dimension is fixed at 3, so (int)BrickState must lie in 0 to 2. The state
            // is not range-checked, and a larger value throws IndexOutOfRangeException.
            _array = new AIStepElement[length0, length1, 3]; 
        }
        #endregion

        #region Public
        public AIStepElement Get(int x, int y, BrickState state)
        {
            if (x < 0 || x >= _array.GetLength(1) || y < 0 || y >= _array.GetLength(0))
            {
                throw new ArgumentException(String.Format("Coords (x:{0},y:{1})", x, y));
            }

            // Returns null for a slot in which nothing has been stored.
            return _array[y, x, (int) state];
        }

        public void Set(AIStepElement aiStepElement)
        {
            if (aiStepElement == null)
            {
                throw new ArgumentNullException("aiStepElement");
            }

            if (aiStepElement.Coords.X < 0 || aiStepElement.Coords.X >= _array.GetLength(1) || aiStepElement.Coords.Y < 0 || aiStepElement.Coords.Y >= _array.GetLength(0))
            {
                throw new ArgumentException(String.Format("Coords (x:{0},y:{1})", aiStepElement.Coords.X, aiStepElement.Coords.Y));
            }

            // Replaces any element already stored for the same cell and state.
            _array[aiStepElement.Coords.Y, aiStepElement.Coords.X, (int)aiStepElement.State] = aiStepElement;
        }

        public void ClearPrevious(int x, int y, BrickState state)
        {
            if (x < 0 || x >= _array.GetLength(1) || y < 0 || y >= _array.GetLength(0))
            {
                throw new ArgumentException(String.Format("Coords (x:{0},y:{1})", x, y));
            }

            // The slot must already hold an element, because an empty slot throws
            // NullReferenceException here.
            _array[y, x, (int)state].Previous = null;
        }
        #endregion
    }
}
