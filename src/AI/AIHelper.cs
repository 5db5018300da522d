/*
 * The CPU's path finding: every step the second brick can reach, each linked back to the step it
 * came from by the fewest moves, and the choice of a target block by the CPU's strength.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using BlockPuzzle.Elements;
using BlockPuzzle.Enums;
using BlockPuzzle.Managers;
using Microsoft.Xna.Framework;

#endregion

namespace BlockPuzzle.AI
{
    public static class AIHelper
    {
        #region Public

        /// <summary>
        /// One step for every cell of the map and every brick state.
        /// </summary>
        public static AIStepElementsArray CreateAllStepElementsByGameMap(GameMap gameMap)
        {
            int rows = gameMap.BlockElements.GetLength(0);
            int columns = gameMap.BlockElements.GetLength(1);
            AIStepElementsArray steps = new AIStepElementsArray(rows, columns);

            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < columns; x++)
                {
                    foreach (BrickState state in Enum.GetValues(typeof(BrickState)))
                    {
                        steps.Set(new AIStepElement(x, y, state));
                    }
                }
            }

            return steps;
        }

        /// <summary>
        /// A breadth-first search from where the brick stands: each reached step gets the step before
        /// it and the move from there, so following Previous walks a shortest path back to the brick.
        /// </summary>
        public static void CalculateAllOptimalPathsFromPointForBrick(GameMap gameMap, AIStepElementsArray steps, BrickElement brick, bool checkOtherBrick)
        {
            for (int y = 0; y < steps.Length0; y++)
            {
                for (int x = 0; x < steps.Length1; x++)
                {
                    foreach (BrickState state in Enum.GetValues(typeof(BrickState)))
                    {
                        steps.ClearPrevious(x, y, state);
                    }
                }
            }

            AIStepElement start = steps.Get(brick.Coords.X, brick.Coords.Y, brick.State);
            Queue<AIStepElement> queue = new Queue<AIStepElement>();
            queue.Enqueue(start);

            while (queue.Count > 0)
            {
                AIStepElement step = queue.Dequeue();

                foreach (MovementDirection direction in Helper.Inst.AllMovementDirections)
                {
                    BrickState state;
                    Point coords;
                    if (!BrickElement.ValidateBrickMovement(gameMap, brick, step.State, step.Coords, direction, checkOtherBrick, out state, out coords))
                    {
                        continue;
                    }

                    AIStepElement next = steps.Get(coords.X, coords.Y, state);
                    if (next == start || next.Previous != null)
                    {
                        continue;
                    }

                    next.Previous = step;
                    next.MovementFromPrevious = direction;
                    queue.Enqueue(next);
                }
            }
        }

        /// <summary>
        /// Among the numbered blocks the brick can stand on: a random one for the primitive CPU, the
        /// nearest for the normal one, the most points per move for the hard one; null if none.
        /// </summary>
        public static BlockElement FindTargetElement(GameMap gameMap, AIStepElementsArray steps)
        {
            List<BlockElement> targets = gameMap.BlockElements.Cast<BlockElement>()
                .Where(v => v != null && v.Value > 0 && steps.Get(v.Coords.X, v.Coords.Y, BrickState.Vertical).Previous != null)
                .ToList();

            if (targets.Count == 0)
            {
                return null;
            }

            switch ((Player2Mode)Settings.Inst.LastPlayer2Mode)
            {
                case Player2Mode.Primitive:
                    return targets[Helper.Inst.Random.Next(targets.Count)];
                case Player2Mode.Normal:
                    return targets.OrderBy(v => movesTo(steps, v)).First();
                default:
                    return targets.OrderByDescending(v => (float)v.Value / movesTo(steps, v)).First();
            }
        }

        #endregion

        #region Private

        private static int movesTo(AIStepElementsArray steps, BlockElement blockElement)
        {
            return steps.Get(blockElement.Coords.X, blockElement.Coords.Y, BrickState.Vertical).SequenceLength - 1;
        }

        #endregion
    }
}
