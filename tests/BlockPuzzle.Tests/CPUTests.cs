/*
 * Tests the computer-controlled second player and what finishing a level stores. The checks cover
 * path search, which target each strength picks, the CPU's roll after the player's, skipping when
 * nothing is in reach, and ratings and the trial ad on a win. Each test starts a fresh game over
 * the menu through the shared fixture, often swaps in a small board with LoadBoard and then gives
 * chosen blocks a number. Settings.Inst is shared by all tests, so values set here, such as
 * LastPlayer2Mode or ShowTargetOn, stay for later tests.
 */
using System.Collections.Generic;
using BlockPuzzle.AI;
using BlockPuzzle.Elements;
using BlockPuzzle.Enums;
using BlockPuzzle.Managers;
using BlockPuzzle.Screens;
using Microsoft.Advertising.Mobile.Xna;
using Microsoft.Xna.Framework;
using Xunit;

namespace BlockPuzzle.Tests
{
    /// <summary>
    /// The "Game" collection hands every test the one GameFixture, and xUnit runs the tests of a
    /// collection one at a time.
    /// </summary>
    [Collection("Game")]
    public class CPUTests
    {
        /// <summary>
        /// One row: the CPU's brick starts at 0, the player's at 7. Upright the CPU's brick reaches 0, 3 and 6 only.
        /// </summary>
        private static readonly int[,] ROW = { { 13, 11, 11, 11, 11, 11, 11, 12 } };

        private readonly GameFixture _game;

        public CPUTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void PathSearch_GivesTheFewestMoves_AndGoesAroundTheOtherBrickWhenAsked()
        {
            MainGameScreen game = _game.StartGame(0, Player2Mode.Normal);
            // The code 13 at (0,0) places the CPU's brick (SecondBrickElement) and the 12 at (4,2)
            // places the player's brick, which is then moved right next to it.
            GameMap map = GameFixture.LoadBoard(game, new[,] { { 13, 11, 11, 11, 11 }, { 11, 11, 11, 11, 11 }, { 11, 11, 11, 11, 12 } });
            map.FirstBrickElement.Coords = new Point(1, 0);
            AIStepElementsArray steps = AIHelper.CreateAllStepElementsByGameMap(map);

            // With false the other brick is ignored, so the upright step at (3,0) ends a chain of
            // length 3, and the start step has no Previous because it is the chain's root.
            AIHelper.CalculateAllOptimalPathsFromPointForBrick(map, steps, map.SecondBrickElement, false);
            Assert.Equal(3, steps.Get(3, 0, BrickState.Vertical).SequenceLength);
            Assert.Null(steps.Get(0, 0, BrickState.Vertical).Previous);

            // With true the cell (1,0) is blocked, so the route detours through rows 1 and 2 and
            // the same target grows to length 6.
            AIHelper.CalculateAllOptimalPathsFromPointForBrick(map, steps, map.SecondBrickElement, true);
            AIStepElement step = steps.Get(3, 0, BrickState.Vertical);
            Assert.Equal(6, step.SequenceLength);
            // Walks the chain back from the target to the start, checking that no cell the brick
            // covers at any step is (1,0).
            for (; step != null; step = step.Previous)
            {
                Assert.DoesNotContain(new Point(1, 0), BrickElement.GetOccupyCoords(step.State, step.Coords));
            }
        }

        [Fact]
        public void EachStrength_ChoosesItsTargetAmongTheBlocksItCanReach()
        {
            MainGameScreen game = _game.StartGame(0, Player2Mode.Normal);
            GameMap map = GameFixture.LoadBoard(game, ROW);
            // Block 1 holds the largest number, but the brick cannot stand upright there, so no
            // strength may pick it.
            map.BlockElements[0, 1].Value = 10;
            map.BlockElements[0, 3].Value = 1;
            map.BlockElements[0, 6].Value = 10;
            AIStepElementsArray steps = AIHelper.CreateAllStepElementsByGameMap(map);
            // The paths are computed once; each FindTargetElement call below reads the strength
            // from Settings at the time of the call.
            AIHelper.CalculateAllOptimalPathsFromPointForBrick(map, steps, map.SecondBrickElement, true);

            Settings.Inst.LastPlayer2Mode = (int)Player2Mode.Normal;
            // Normal takes (3,0), which holds 1, over (6,0), which holds 10.
            Assert.Equal(new Point(3, 0), AIHelper.FindTargetElement(map, steps).Coords);

            Settings.Inst.LastPlayer2Mode = (int)Player2Mode.Hard;
            Assert.Equal(new Point(6, 0), AIHelper.FindTargetElement(map, steps).Coords);

            Settings.Inst.LastPlayer2Mode = (int)Player2Mode.Primitive;
            HashSet<Point> chosen = new HashSet<Point>();
            // Sixty draws let both reachable blocks turn up, and the set must be exactly those
            // two.
            for (int i = 0; i < 60; i++)
            {
                chosen.Add(AIHelper.FindTargetElement(map, steps).Coords);
            }
            Assert.Equal(new HashSet<Point> { new Point(3, 0), new Point(6, 0) }, chosen);
        }

        [Fact]
        public void AfterThePlayersRoll_TheCPURollsOneStepTowardsItsTarget_LitWhenShown()
        {
            Settings.Inst.ShowTargetOn = true;
            MainGameScreen game = _game.StartGame(0, Player2Mode.Normal);
            GameMap map = GameFixture.LoadBoard(game, ROW);
            map.BlockElements[0, 3].Value = 1;

            // A 100-pixel swipe to the left rolls the player's brick from 7 to 5, which hands the
            // turn to the CPU.
            GameFixture.Swipe(game, new Vector2(300, 200), new Vector2(200, 200));
            // The CPU's brick lying HorzRight means its single roll from (0,0) toward (3,0) has
            // finished.
            _game.RunUntil(() => map.SecondBrickElement.State == BrickState.HorzRight, 3);

            Assert.Equal(new Point(5, 0), map.FirstBrickElement.Coords);
            Assert.Equal(new Point(1, 0), map.SecondBrickElement.Coords);
            // With ShowTargetOn set, the target block at (0,3) is lit red.
            Assert.Equal(new Vector3(1, 0, 0), map.BlockElements[0, 3].AmbientLightColor);
            // The turn must come back to the player within 2 seconds.
            _game.RunUntil(() => game.IsFirstPlayerTurn, 2);
        }

        [Fact]
        public void WithNoNumberInReach_TheCPUSkips()
        {
            MainGameScreen game = _game.StartGame(0, Player2Mode.Hard);
            GameMap map = GameFixture.LoadBoard(game, ROW);
            // Numbers stand only at 1 and 2, where the brick cannot stand upright, so Hard has no
            // target.
            map.BlockElements[0, 1].Value = 5;
            map.BlockElements[0, 2].Value = 5;
            // The turn is handed to the CPU directly instead of through a player's roll.
            game.IsFirstPlayerTurn = false;
            game.IsSecondPlayerTurn = true;

            // A MessageScreen on top marks the skip; after it, the turn is back with the player
            // and the CPU's brick has not left (0,0).
            _game.RunUntil(() => GameFixture.Top is MessageScreen, 2);

            Assert.True(game.IsFirstPlayerTurn);
            Assert.False(game.IsSecondPlayerTurn);
            Assert.Equal(new Point(0, 0), map.SecondBrickElement.Coords);
        }

        [Fact]
        public void AWinStoresTheStrengthIfHigher_ALossStoresZeroForANewLevel()
        {
            Settings.Inst.LasPlayedLevel = 0;
            // Both levels start at -1, so any stored result shows as a change.
            Settings.Inst.LevelsRatings[10] = -1;
            Settings.Inst.LevelsRatings[11] = -1;

            MainGameScreen game = _game.StartGame(10, Player2Mode.Normal);
            // A Score1 of 1000 makes the first player win at the check.
            game.GameMap.Score1 = 1000;
            game.CheckWinnerSituation();
            Assert.IsType<FinishScreen>(GameFixture.Top);
            Assert.Equal(2, Settings.Inst.LevelsRatings[10]);
            Assert.Equal(10, Settings.Inst.LasPlayedLevel);

            game = _game.StartGame(10, Player2Mode.Primitive);
            game.GameMap.Score1 = 1000;
            game.CheckWinnerSituation();
            // A later win with Primitive leaves the stored 2 in place, because only a higher
            // result replaces it.
            Assert.Equal(2, Settings.Inst.LevelsRatings[10]);

            game = _game.StartGame(11, Player2Mode.Hard);
            // A CPU win on a level still at -1 stores 0, and the level still becomes the last
            // played.
            game.GameMap.Score2 = 1000;
            game.CheckWinnerSituation();
            Assert.Equal(0, Settings.Inst.LevelsRatings[11]);
            Assert.Equal(11, Settings.Inst.LasPlayedLevel);
        }

        [Fact]
        public void ATrialGame_ShowsAnAd_AndWaitsBeforeTheFinishButtons()
        {
            Settings.Inst.LasPlayedLevel = 6;
            MainGameScreen game = _game.StartGame(6, Player2Mode.Primitive);
            Assert.True(AdGameComponent.Current.Enabled);
            Assert.NotEmpty(AdGameComponent.Current.Ads);

            game.GameMap.Score1 = 1000;
            game.CheckWinnerSituation();
            FinishScreen finish = Assert.IsType<FinishScreen>(GameFixture.Top);
            _game.RunSeconds(0.6);
            // Right after the finish, about 8 to 9 seconds of waiting remain, and both presses
            // below are ignored while it lasts.
            Assert.InRange(Settings.Inst.WaitSeconds, 8, 9);
            GameFixture.Press(finish, 560, 320);
            GameFixture.Press(finish, 280, 320);
            _game.RunFrames(2);
            Assert.Same(finish, GameFixture.Top);

            // Shortening the wait lets one frame end it instead of running the full seconds.
            Settings.Inst.WaitSeconds = 0.5;
            _game.RunFrames(1);
            GameFixture.Press(finish, 280, 320);
            _game.RunFrames(2);
            // After the wait, the press at (280,320) opens a new game on level 6.
            Assert.Equal(6, Assert.IsType<MainGameScreen>(GameFixture.Top).LevelNumber);
        }
    }
}
