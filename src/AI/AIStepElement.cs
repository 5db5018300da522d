/*
 * One node of a chain of steps linked backward through Previous, recording a cell, a brick state
 * and the move that led there from the previous node.
 */
#region Using Directives

using BlockPuzzle.Enums;
using Microsoft.Xna.Framework;

#endregion
namespace BlockPuzzle.AI
{
    public class AIStepElement
    {
        #region Properties
        public Point Coords { get; private set; }
        public BrickState State { get; private set; }
        public AIStepElement Previous { get; set; }
        public MovementDirection MovementFromPrevious { get; set; }
        public int SequenceLength
        {
            get
            {
                // Counts nodes back to the first one, whose Previous is null: a first node gives 1
                // and its successor 2. The chain must end in null, or the recursion never stops.
                if (Previous == null)
                {
                    return 1;
                }

                return Previous.SequenceLength + 1;
            }
        }
        #endregion

        #region Constructor
        public AIStepElement(int x, int y, BrickState state)
        {
            Coords = new Point(x, y);
            State = state;
            MovementFromPrevious = MovementDirection.None;
        }
        #endregion
    }
}
