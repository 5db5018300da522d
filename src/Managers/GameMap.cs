/*
 * Builds and queries the game board: a grid of BlockElements made from a BlockTp layout, plus the
 * two player bricks. Grid cells are indexed [row, column], while Point coordinates use X = column
 * and Y = row. World positions lie on the X/Z plane, spaced GAME_BOX_WIDTH apart around the
 * origin. LoadElements must run before the other lookups, because it creates BlockElements, places
 * both bricks on the Start1 and Start2 cells and seeds block values. UpdateBrickScore moves a
 * block's value into the matching player's score, zeroes the block and asks the screen to check
 * for a winner.
 */
using BlockPuzzle.Enums;
using BlockPuzzle.Elements;
using BlockPuzzle.Screens;
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace BlockPuzzle.Managers
{
    public class GameMap
    {
        #region Constants...

        public const float GROUND_THICKNESS = 2.0f;
        /// <summary>
        /// World-unit size of one grid cell, used both to space the blocks and to convert grid
        /// coordinates back to positions.
        /// </summary>
        public const float GAME_BOX_WIDTH = 10.0f;

        #endregion

        #region Properties...

        public MainGameScreen MainGameScreen { get; private set; }

        /// <summary>
        /// Indexed [row, column]. Cells whose layout type is Empty stay null.
        /// </summary>
        public BlockElement[,] BlockElements { get; private set; }

        public BrickElement FirstBrickElement { get; private set; }

        public BrickElement SecondBrickElement { get; private set; }

        /// <summary>
        /// Score1 belongs to FirstBrickElement and Score2 to SecondBrickElement, as set in
        /// UpdateBrickScore.
        /// </summary>
        public int Score1 { get; set; }

        public int Score2 { get; set; }

        #endregion

        #region Contructor

        public GameMap(MainGameScreen mainGameScreen)
        {
            if (mainGameScreen == null)
            {
                throw new ArgumentNullException("mainGameScreen");
            }

            this.MainGameScreen = mainGameScreen;
        }

        #endregion

        #region Public functions...

        /// <param name="blockElementTypes"></param>
        public void LoadElements(BlockTp[,] blockElementTypes)
        {
            if (blockElementTypes == null)
            {
                throw new ArgumentNullException("blockElementTypes");
            }

            // Layout dimension 0 is rows and dimension 1 is columns, and the block array keeps
            // that shape.
            this.BlockElements = new BlockElement[blockElementTypes.GetLength(0), blockElementTypes.GetLength(1)];

            // calculate initial block position
            float initialBlockPositionX = -this.BlockElements.GetLength(1) * GameMap.GAME_BOX_WIDTH / 2;
            // The grid starts half its size back from the origin. For 4 rows and 6 columns, X
            // starts at -6*10/2 = -30 and Z at -4*10/2 = -20, so column 5 sits at X = 20 and row 3
            // at Z = 10.
            float initialBlockPositionZ = -this.BlockElements.GetLength(0) * GameMap.GAME_BOX_WIDTH / 2;

            for (int row = 0; row < this.BlockElements.GetLength(0); row++)
            {
                for (int column = 0; column < this.BlockElements.GetLength(1); column++)
                {
                    // Empty cells get no element, so every lookup below treats them as holes.
                    if(blockElementTypes[row, column] == BlockTp.Empty)
                    {
                        continue;
                    }

                    // Every block shares the same block model and the first block texture. The
                    // Point is built as (column, row).
                    this.BlockElements[row, column] = new BlockElement(this.MainGameScreen,
                                                                        TextureModelManager.Inst.BlockModel,
                                                                        MainGameScreen.CT_Blocks[0], this, new Point(column, row), blockElementTypes[row, column], 0);
                    this.BlockElements[row, column].Position = new Vector3(initialBlockPositionX + column * GameMap.GAME_BOX_WIDTH,
                                                                            0,
                                                                            initialBlockPositionZ + row * GameMap.GAME_BOX_WIDTH);
                }
            }

            // Calling .Value does not fail on null here, because throwIfNotFound is true and a
            // layout without Start1 or Start2 throws InvalidOperationException first.
            Point firstBrickInitialPlace = this.GetCoordsOfBlockElementByType(BlockTp.Start1, true).Value;
            Point secondBrickInitialPlace = this.GetCoordsOfBlockElementByType(BlockTp.Start2, true).Value;

            this.FirstBrickElement = new BrickElement(this.MainGameScreen,
                                                        TextureModelManager.Inst.BrickModel,
                                                        MainGameScreen.CT_BrickFirst, this, firstBrickInitialPlace);
            this.SecondBrickElement = new BrickElement(this.MainGameScreen,
                                                        TextureModelManager.Inst.BrickModel,
                                                        MainGameScreen.CT_BrickSecond, this, secondBrickInitialPlace);

            // Runs last, after every block exists, because it assigns values to the blocks just
            // created.
            InitializeValues();
        }

        /// <summary>
        /// Sets default values for blocks
        /// </summary>
        public void InitializeValues()
        {
            if (this.BlockElements == null)
            {
                throw new InvalidOperationException("'BlockElements' is not initialized");
            }

            for (int row = 0; row < this.BlockElements.GetLength(0); row++)
            {
                for (int column = 0; column < this.BlockElements.GetLength(1); column++)
                {
                    if (this.BlockElements[row, column] != null)
                    {
                        // A block type whose numeric value is 1 to 10 takes that number as its
                        // Value.
                        if ((int)this.BlockElements[row, column].BEType >= 1 &&
                            (int)this.BlockElements[row, column].BEType <= 10)
                        {
                            this.BlockElements[row, column].Value = (int)this.BlockElements[row, column].BEType;
                            continue;
                        }

                        if (this.BlockElements[row, column].BEType == BlockTp.Standard)
                        {
                            // Next(3) == 0 picks about one Standard block in three. Next(9) + 1
                            // gives a value from 1 to 9. A Standard block that is not picked keeps
                            // whatever Value it already had, because this method does not reset
                            // it.
                            int randValue = Helper.Inst.Random.Next(3);
                            if (randValue == 0)
                            {
                                this.BlockElements[row, column].Value = Helper.Inst.Random.Next(9) + 1;
                                continue;
                            }                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// checks the validiti of a brick element
        /// </summary>
        /// <param name="brick"></param>
        public void ValidateBrickElement(BrickElement brick)
        {
            if (brick == null)
            {
                throw new ArgumentNullException("brick");
            }

            // The check is by reference: only the two bricks this map created are accepted.
            if (brick != this.FirstBrickElement && brick != this.SecondBrickElement)
            {
                throw new InvalidOperationException("Uknown brick element");
            }
        }

        /// <summary>
        /// updates user score when the brick occupies some block element
        /// </summary>
        /// <param name="brick"></param>
        public void UpdateBrickScore(BrickElement brick)
        {
            BlockElement b;

            this.ValidateBrickElement(brick);
            
            // Only a brick in the Vertical state collects a score; any other state returns with no
            // change.
            if (brick.State != BrickState.Vertical)
            {                
                return;
            }

            b = this.GetBlockElementByCoords(brick.Coords);            

            // An off-grid or empty cell scores nothing and skips the winner check.
            if (b == null ||
                b.BEType == BlockTp.Empty)
            {                
                return;
            }

            if (brick == this.FirstBrickElement)
            {
                this.Score1 += b.Value;                

                if (b.Value > 0)
                {                    
                    // The sound plays only when a positive value was actually collected.
                    SoundManager.Inst.PlaySound(SoundManager.Inst.MagicWand);
                }
            }
            else
            {
                this.Score2 += b.Value;                

                // The second brick's sound plays only when the stored Player 2 mode equals Player.
                if (Settings.Inst.LastPlayer2Mode == (int)Player2Mode.Player &&
                    b.Value > 0)
                {                    
                    SoundManager.Inst.PlaySound(SoundManager.Inst.MagicWand);
                }
            }

            // The value is zeroed so the same block cannot be collected twice; GetLeftScore drops
            // by the same amount.
            b.Value = 0;

            // The winner check runs after every collection from a non-empty cell, even one worth
            // 0.
            this.MainGameScreen.CheckWinnerSituation();
        }

        /// <summary>
        /// checks if some brick can occupy aspecified coordinates
        /// </summary>
        /// <param name="brick"></param>
        /// <param name="coordsToOccupy"></param>
        /// <param name="checkOtherBrick"></param>
        /// <returns></returns>
        public bool CanBrickOccupyCoords(BrickElement brick, Point[] coordsToOccupy, bool checkOtherBrick)
        {
            BrickElement anotherBrick;
            Point[] anotherBrickOccupyCoords;
            BlockElement be;

            this.ValidateBrickElement(brick);

            // When checkOtherBrick is set, the move fails if any target cell is one the other
            // brick occupies.
            if (checkOtherBrick == true)
            {
                // other brick shouldn't own this place
                anotherBrick = brick == this.FirstBrickElement ? this.SecondBrickElement : this.FirstBrickElement;
                anotherBrickOccupyCoords = BrickElement.GetOccupyCoords(anotherBrick);

                foreach (Point current in coordsToOccupy)
                {
                    if(anotherBrickOccupyCoords.Contains(current))
                    {
                        return false;
                    }
                }
            }            

            // Every target cell must be an in-grid, non-empty block. An empty coordinate array
            // passes both loops and returns true.
            foreach (Point current in coordsToOccupy)
            {
                be = this.GetBlockElementByCoords(current);

                if (be == null || be.BEType == BlockTp.Empty)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// returns a brick element by the eocupy coordinates, 
        /// null if no one brick can occupy the specified coordinates
        /// </summary>
        /// <param name="coord"></param>
        /// <returns></returns>
        public BrickElement GetBrickElementByCoords(Point coord)
        {
            // The first brick is searched before the second, so if both occupy a cell, the first
            // brick is returned.
            BrickElement[] bricks = new BrickElement[] {this.FirstBrickElement, this.SecondBrickElement};
            Point[] occupyCoords;

            foreach (BrickElement currentBrick in bricks)
            {
                occupyCoords = BrickElement.GetOccupyCoords(currentBrick);

                foreach (Point currentOccupy in occupyCoords)
                {
                    if (currentOccupy == coord)
                    {
                        return currentBrick;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Setting AmbientLightColor to null makes every block draw with the default white diffuse
        /// light again.
        /// </summary>
        public void ClearAmbientLightColor()
        {
            for(int row = 0; row < BlockElements.GetLength(0); row++)
            {
                for(int column = 0; column < BlockElements.GetLength(1); column++)
                {
                    if (BlockElements[row, column] != null)
                    {
                        BlockElements[row, column].AmbientLightColor = null;
                    }
                }
            }
        }

        /// <param name="blockTp"></param>
        /// <param name="throwIfNotFound"></param>
        /// <returns></returns>
        public Point? GetCoordsOfBlockElementByType(BlockTp blockTp, bool throwIfNotFound)
        {
            if (this.BlockElements == null)
            {
                throw new InvalidOperationException("BlockElements is not initialized");
            }

            // The scan is row-major, so the first match in the lowest row, then the lowest column,
            // wins. The result is returned as (column, row).
            for (int row = 0; row < BlockElements.GetLength(0); row++)
            {
                for (int column = 0; column < this.BlockElements.GetLength(1); column++)
                {
                    if (this.BlockElements[row, column] != null &&
                        this.BlockElements[row, column].BEType == blockTp)
                    {
                        return new Point(column, row);
                    }
                }
            }

            if (throwIfNotFound == true)
            {
                throw new InvalidOperationException(String.Format("Can't find element of type '{0}' on map", blockTp));
            }

            return null;
        }

        /// <param name="coord"></param>
        /// <returns></returns>
        public Vector2 GetBlockPositionByCoords(Point coord)
        {
            if (this.BlockElements == null)
            {
                throw new InvalidOperationException("BlockElements is not initialized");
            }

            // calculate game box initial block position
            float initialBlockPositionX = -this.BlockElements.GetLength(1) * GameMap.GAME_BOX_WIDTH / 2;
            float initialBlockPositionZ = -this.BlockElements.GetLength(0) * GameMap.GAME_BOX_WIDTH / 2;

            // This uses the same origin as LoadElements. For a 4×6 grid, coordinate (5,3) maps to
            // (20, 10), where X is world X and Y is world Z.
            return new Vector2(initialBlockPositionX + coord.X * GameMap.GAME_BOX_WIDTH, initialBlockPositionZ + coord.Y * GameMap.GAME_BOX_WIDTH);
        }

        /// <param name="coord"></param>
        /// <returns></returns>
        public BlockElement GetBlockElementByCoords(Point coord)
        {
            // Unlike the other lookups, this one has no initialization check and assumes
            // LoadElements has run. X is tested against columns and Y against rows. Coordinates
            // outside the grid return null rather than throwing.
            if(coord.X < 0 ||
                coord.X >= this.BlockElements.GetLength(1) ||
                coord.Y < 0 ||
                coord.Y >= this.BlockElements.GetLength(0))
            {
                return null;
            }

            if(this.BlockElements[coord.Y, coord.X] == null)
            {
                return null;
            }

            return this.BlockElements[coord.Y, coord.X];
        }

        #endregion

        #region TEMP

        /// <summary>
        /// Sums the values still on the board. Collected blocks are zeroed, so this is the number
        /// of points not yet taken.
        /// </summary>
        public int GetLeftScore()
        {
            int result = 0;

            for (int row = 0; row < BlockElements.GetLength(0); row++)
            {
                for (int column = 0; column < BlockElements.GetLength(1); column++)
                {
                    if (BlockElements[row, column] != null)
                    {
                        result += BlockElements[row, column].Value;
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
