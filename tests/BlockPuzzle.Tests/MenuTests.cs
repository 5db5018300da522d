/*
 * Drives the main menu with left clicks at fixed screen points and checks which game the level
 * buttons start, and that Back on the menu asks the game to exit. Each test starts from
 * ResetToMenu, so the menu is alone on the stack.
 */
using System.Reflection;
using BlockPuzzle.Managers;
using BlockPuzzle.Screens;
using BlockPuzzle.Screens.Menu;
using Microsoft.Xna.Framework;
using Xunit;

namespace BlockPuzzle.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        private readonly GameFixture _game;

        public MenuTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void PressingALevel_StartsItsGameInTheChosenModeAndSkin()
        {
            MainMenuScreen menu = _game.ResetToMenu();
            // The last press starts the game; the presses before it set the choices asserted
            // below.
            GameFixture.Press(menu, 70, 60);
            GameFixture.Press(menu, 730, 60);
            GameFixture.Press(menu, 130, 165);
            GameFixture.Press(menu, 265, 260);

            MainGameScreen game = Assert.IsType<MainGameScreen>(GameFixture.Top);
            Assert.Equal(1, game.LevelNumber);
            Assert.False(game.IsAIPlayerMode);
            Assert.Equal(0, Settings.Inst.LastPlayer2Mode);
            Assert.Equal("Models/brick/brick_color_blue", game.CT_BrickFirst.Name);
        }

        [Fact]
        public void ChoosingAWorld_ChangesTheLevelsTheButtonsStart()
        {
            MainMenuScreen menu = _game.ResetToMenu();
            GameFixture.Press(menu, 310, 60);
            GameFixture.Press(menu, 490, 165);
            GameFixture.Press(menu, 175, 335);

            MainGameScreen game = Assert.IsType<MainGameScreen>(GameFixture.Top);
            // World 2 with 18 levels per world puts the sixth button at 2 × 18 + 6 = 42.
            Assert.Equal(2 * 18 + 6, game.LevelNumber);
            Assert.True(game.IsAIPlayerMode);
            Assert.Equal(3, Settings.Inst.LastPlayer2Mode);
        }

        [Fact]
        public void BackOnTheMenu_ClosesTheGame()
        {
            MainMenuScreen menu = _game.ResetToMenu();
            FieldInfo shouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);

            GameFixture.PressBack(menu);

            Assert.True((bool)shouldExit.GetValue(_game.Game));
            // The exit and suppress-draw flags are cleared so that the shared game keeps running
            // frames for later tests.
            shouldExit.SetValue(_game.Game, false);
            typeof(Game).GetField("_suppressDraw", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_game.Game, false);
        }
    }
}
