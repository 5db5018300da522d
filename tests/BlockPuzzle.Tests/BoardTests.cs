/*
 * Checks the game's board rules on the running game that GameFixture holds. Most tests start a
 * MainGameScreen, and many swap its board for a small grid of BlockTp codes. They set block values
 * and scores by hand, act through swipes, presses or direct calls, and run frames or seconds
 * before asserting. Level data is checked against the AI's breadth-first search, rolls against a
 * table of states and places, and the finish screen by which screen ends on top. Private fields
 * are read by reflection where a result has no public view.
 */
using System.Linq;
using System.Reflection;
using BlockPuzzle.AI;
using BlockPuzzle.Elements;
using BlockPuzzle.Enums;
using BlockPuzzle.Managers;
using BlockPuzzle.Resources;
using BlockPuzzle.Screens;
using BlockPuzzle.Screens.Menu;
using BlockPuzzle.ScreenSystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace BlockPuzzle.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, which these need, because
    /// Settings.Inst and ScreenManager.Inst are single instances for the whole process.
    /// </summary>
    [Collection("Game")]
    public class BoardTests
    {
        private readonly GameFixture _game;

        public BoardTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void EveryLevel_LoadsWithBothStarts_AndEveryBlockReachableUpright()
        {
            _game.ResetToMenu();
            Settings.Inst.LastPlayer2Mode = (int)Player2Mode.Player;

            // All 72 levels, 4 worlds of 18, counted from 0.
            for (int level = 0; level < 72; level++)
            {
                MainGameScreen game = new MainGameScreen(level);
                ScreenManager.Inst.AddScreen(game);
                GameMap map = game.GameMap;
                BlockElement[] blocks = map.BlockElements.Cast<BlockElement>().Where(v => v != null).ToArray();

                // Dimension 0 is rows and dimension 1 is columns, as in AIHelper, so a level has
                // at most 8 rows and 10 columns.
                Assert.True(map.BlockElements.GetLength(0) <= 8 && map.BlockElements.GetLength(1) <= 10, "level " + level);
                Assert.Single(blocks, v => v.BEType == BlockTp.Start1);
                Assert.Single(blocks, v => v.BEType == BlockTp.Start2);
                Assert.Equal(map.GetCoordsOfBlockElementByType(BlockTp.Start1, true), map.FirstBrickElement.Coords);
                Assert.Equal(map.GetCoordsOfBlockElementByType(BlockTp.Start2, true), map.SecondBrickElement.Coords);

                foreach (BrickElement brick in new[] { map.FirstBrickElement, map.SecondBrickElement })
                {
                    // A fresh step array is built for each brick and searched with checkOtherBrick
                    // false, so the other brick never blocks a path.
                    AIStepElementsArray steps = AIHelper.CreateAllStepElementsByGameMap(map);
                    AIHelper.CalculateAllOptimalPathsFromPointForBrick(map, steps, brick, false);
                    foreach (BlockElement block in blocks)
                    {
                        // The first condition lets through the brick's own cell: the search skips
                        // the start step, so its Previous stays null even though the brick already
                        // stands there upright.
                        Assert.True(block.Coords == brick.Coords || steps.Get(block.Coords.X, block.Coords.Y, BrickState.Vertical).Previous != null,
                            string.Format("level {0}: block {1} cannot be reached upright", level, block.Coords));
                    }
                }

                // Each level's screen is removed before the next one is built, so the screens do
                // not pile up.
                ScreenManager.Inst.RemoveScreen(game);
            }
        }

        [Fact]
        public void RollingRules_GiveTheStateAndPlaceAfterEachDirection()
        {
            // Every roll starts at (5,5). A lying brick's Coords is its left or top cell: upright
            // rolling left lands HorzRight at (3,5), covering columns 3 and 4, and HorzRight at
            // (5,5), covering 5 and 6, rolls right to stand upright at 7.
            var cases = new[]
            {
                new { From = BrickState.Vertical, Move = MovementDirection.Left, To = BrickState.HorzRight, At = new Point(3, 5) },
                new { From = BrickState.Vertical, Move = MovementDirection.Right, To = BrickState.HorzRight, At = new Point(6, 5) },
                new { From = BrickState.Vertical, Move = MovementDirection.Top, To = BrickState.HorzBottom, At = new Point(5, 3) },
                new { From = BrickState.Vertical, Move = MovementDirection.Bottom, To = BrickState.HorzBottom, At = new Point(5, 6) },
                new { From = BrickState.HorzRight, Move = MovementDirection.Left, To = BrickState.Vertical, At = new Point(4, 5) },
                new { From = BrickState.HorzRight, Move = MovementDirection.Right, To = BrickState.Vertical, At = new Point(7, 5) },
                new { From = BrickState.HorzRight, Move = MovementDirection.Top, To = BrickState.HorzRight, At = new Point(5, 4) },
                new { From = BrickState.HorzRight, Move = MovementDirection.Bottom, To = BrickState.HorzRight, At = new Point(5, 6) },
                new { From = BrickState.HorzBottom, Move = MovementDirection.Left, To = BrickState.HorzBottom, At = new Point(4, 5) },
                new { From = BrickState.HorzBottom, Move = MovementDirection.Right, To = BrickState.HorzBottom, At = new Point(6, 5) },
                new { From = BrickState.HorzBottom, Move = MovementDirection.Top, To = BrickState.Vertical, At = new Point(5, 4) },
                new { From = BrickState.HorzBottom, Move = MovementDirection.Bottom, To = BrickState.Vertical, At = new Point(5, 7) },
            };

            foreach (var c in cases)
            {
                BrickState state;
                Point coords;
                // No map is passed, so edges, holes and the other brick play no part here.
                BrickElement.GetStateAndCoordsAfterMooving(c.From, new Point(5, 5), c.Move, out state, out coords);
                Assert.Equal(c.To, state);
                Assert.Equal(c.At, coords);
            }
        }

        [Fact]
        public void ABoxOfVertices_IsDrawnInTheLightItWasGiven()
        {
            MainGameScreen game = _game.StartGame(0, Player2Mode.Player);
            VerticesElement3D box = new VerticesElement3D(game, new Vector3(10, 2, 10));
            _game.RunFrames(1);

            // Reads the private _effect field by name, so renaming that field breaks this test.
            BasicEffect effect = (BasicEffect)typeof(VerticesElement3D).GetField("_effect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            Assert.Equal(Vector3.Normalize(new Vector3(1, -1, -1)), effect.DirectionalLight0.Direction);
            Assert.Equal(new Vector3(0.66f, 0.66f, 0.66f), effect.DirectionalLight0.DiffuseColor);
            Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), effect.AmbientLightColor);
            game.RemoveElement(box);
        }

        [Fact]
        public void ARoll_IsBlockedByTheEdge_AHole_AndTheOtherBrick()
        {
            MainGameScreen game = _game.StartGame(0, Player2Mode.Player);
            // Each inner array is a row of codes: Start1 (12) at (0,0), Start2 (13) at (2,0), a
            // hole (0) at (1,1) and standard blocks (11) elsewhere. Point is (column, row).
            GameMap map = GameFixture.LoadBoard(game, new[,] { { 12, 11, 13 }, { 11, 0, 11 }, { 11, 11, 11 } });
            BrickElement brick = map.FirstBrickElement;

            // A leftward swipe on the right half, which the next test shows is the first brick's
            // half, would roll that brick off the left edge, so nothing moves and the turn stays.
            GameFixture.Swipe(game, new Vector2(700, 200), new Vector2(600, 200));
            Assert.True(game.IsFirstPlayerTurn);
            Assert.False(brick.ValidateBrickMovement(MovementDirection.Top, true));
            // Rolling right would lie over (1,0) and (2,0), where the second brick stands, so the
            // move is refused only while the other brick is checked.
            Assert.False(brick.ValidateBrickMovement(MovementDirection.Right, true));
            Assert.True(brick.ValidateBrickMovement(MovementDirection.Right, false));
            // Rolling down lies over (0,1) and (0,2), which are both standard blocks.
            Assert.True(brick.ValidateBrickMovement(MovementDirection.Bottom, true));

            // Upright at (1,0), rolling down would lie over the hole at (1,1).
            brick.Coords = new Point(1, 0);
            Assert.False(brick.ValidateBrickMovement(MovementDirection.Bottom, true));
        }

        [Fact]
        public void TwoPlayers_EachRollsItsBrickOnItsOwnHalfAndTurn()
        {
            MainGameScreen game = _game.StartGame(0, Player2Mode.Player);
            GameMap map = GameFixture.LoadBoard(game, new[,] { { 12, 11, 11, 11 }, { 11, 11, 11, 11 }, { 11, 11, 11, 11 }, { 11, 11, 11, 13 } });
            // Index [0,3] is row 0, column 3, which is the cell (3,0).
            map.BlockElements[0, 3].Value = 5;

            // This left-half swipe belongs to the second player, and it is not their turn, so the
            // second brick stays at (3,3).
            GameFixture.Swipe(game, new Vector2(300, 200), new Vector2(200, 200));
            Assert.True(game.IsFirstPlayerTurn);
            Assert.Equal(new Point(3, 3), map.SecondBrickElement.Coords);

            GameFixture.Swipe(game, new Vector2(500, 200), new Vector2(600, 200));
            _game.RunUntil(() => game.IsSecondPlayerTurn, 2);
            // Upright at (0,0) and rolled right, the brick lies at (1,0), over (1,0) and (2,0).
            Assert.Equal(BrickState.HorzRight, map.FirstBrickElement.State);
            Assert.Equal(new Point(1, 0), map.FirstBrickElement.Coords);

            GameFixture.Swipe(game, new Vector2(200, 300), new Vector2(200, 200));
            _game.RunUntil(() => game.IsFirstPlayerTurn, 2);
            Assert.Equal(BrickState.HorzBottom, map.SecondBrickElement.State);
            // Upright at (3,3) and rolled up, the brick lies at (3,1), over rows 1 and 2.
            Assert.Equal(new Point(3, 1), map.SecondBrickElement.Coords);
        }

        [Fact]
        public void ANumberIsTakenOnlyByAnUprightBrick()
        {
            MainGameScreen game = _game.StartGame(0, Player2Mode.Player);
            GameMap map = GameFixture.LoadBoard(game, new[,] { { 12, 11, 11, 11, 13 } });
            map.BlockElements[0, 1].Value = 4;
            map.BlockElements[0, 3].Value = 6;

            // The first roll lies over the 4 at (1,0) and (2,0) and takes nothing. The second
            // stands the brick up on the 6 at (3,0), which scores 6, sets that block to 0 and
            // gives it the blank texture CT_Blocks[0].
            map.FirstBrickElement.Move(MovementDirection.Right, false, false);
            _game.RunSeconds(0.3);
            Assert.Equal(0, map.Score1);
            Assert.Equal(4, map.BlockElements[0, 1].Value);

            map.FirstBrickElement.Move(MovementDirection.Right, false, false);
            _game.RunSeconds(0.3);
            Assert.Equal(6, map.Score1);
            Assert.Equal(0, map.BlockElements[0, 3].Value);
            Assert.Same(game.CT_Blocks[0], map.BlockElements[0, 3].Texture);
        }

        [Fact]
        public void CheckWinnerSituation_NamesTheWinnerOnlyWhenTheOtherCannotCatchUp()
        {
            Settings.Inst.LasPlayedLevel = 0;
            // One block of 5 is left. At 4 to 0 the second player can still reach 5 and pass, so
            // there is no winner. At 5 to 0 the second can only draw level, so the first is named.
            // At 0 to 6 the first can reach only 5.
            var cases = new[]
            {
                new { Score1 = 4, Score2 = 0, Winner = (string)null },
                new { Score1 = 5, Score2 = 0, Winner = MainResources.BrainPlayerWonFirst },
                new { Score1 = 0, Score2 = 6, Winner = MainResources.BrainPlayerWonSecond },
            };

            foreach (var c in cases)
            {
                MainGameScreen game = _game.StartGame(0, Player2Mode.Player);
                GameMap map = GameFixture.LoadBoard(game, new[,] { { 12, 11, 11, 13 } });
                map.BlockElements[0, 1].Value = 5;
                map.Score1 = c.Score1;
                map.Score2 = c.Score2;

                game.CheckWinnerSituation();

                if (c.Winner == null)
                {
                    Assert.Same(game, GameFixture.Top);
                }
                else
                {
                    FinishScreen finish = Assert.IsType<FinishScreen>(GameFixture.Top);
                    // The winner's text is read from the private _message field.
                    Assert.Equal(c.Winner, typeof(FinishScreen).GetField("_message", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(finish));
                }
            }
        }

        [Fact]
        public void EachSkipButton_PassesItsPlayersTurn()
        {
            MainGameScreen game = _game.StartGame(0, Player2Mode.Player);

            // (750, 25) is the first player's skip button at the top right and (50, 455) is the
            // second's at the bottom left. Each press opens a MessageScreen, so the test waits for
            // it to leave the top before the second press.
            GameFixture.Press(game, 750, 25);
            Assert.True(game.IsSecondPlayerTurn);
            Assert.IsType<MessageScreen>(GameFixture.Top);
            _game.RunUntil(() => GameFixture.Top == game, 2);

            GameFixture.Press(game, 50, 455);
            Assert.True(game.IsFirstPlayerTurn);
            Assert.False(game.IsSecondPlayerTurn);
            Assert.IsType<MessageScreen>(GameFixture.Top);
        }

        [Fact]
        public void FinishScreen_RepeatsTheLevel_OpensTheNext_AndReturnsToTheMenu()
        {
            Settings.Inst.LasPlayedLevel = 0;
            // An x of 280 repeats the level, 440 opens the next and 600 returns to the menu, as
            // Back does. After level 71, the last one, the next-level button also returns to the
            // menu.
            var cases = new[]
            {
                new { Level = 3, X = 280, Back = false, Next = (int?)3 },
                new { Level = 3, X = 440, Back = false, Next = (int?)4 },
                new { Level = 71, X = 440, Back = false, Next = (int?)null },
                new { Level = 3, X = 600, Back = false, Next = (int?)null },
                new { Level = 3, X = 0, Back = true, Next = (int?)null },
            };

            foreach (var c in cases)
            {
                MainGameScreen game = _game.StartGame(c.Level, Player2Mode.Player);
                FinishScreen finish = new FinishScreen(game, "", Color.White, false);
                ScreenManager.Inst.AddScreen(finish);
                _game.RunSeconds(0.6);

                if (c.Back)
                {
                    GameFixture.PressBack(finish);
                }
                else
                {
                    GameFixture.Press(finish, c.X, 320);
                }
                _game.RunFrames(2);

                if (c.Next.HasValue)
                {
                    MainGameScreen next = Assert.IsType<MainGameScreen>(GameFixture.Top);
                    // Repeating the level builds a new screen rather than reusing the old one.
                    Assert.NotSame(game, next);
                    Assert.Equal(c.Next.Value, next.LevelNumber);
                }
                else
                {
                    Assert.IsType<MainMenuScreen>(GameFixture.Top);
                }
            }
        }
    }
}
