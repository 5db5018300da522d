/*
 * Checks three things on the shared game: when the rate question appears at launch, what a popup
 * does to the screen below it, and that pause toggles survive a save and a fresh load of Settings.
 * launch() empties the stack and reruns PhoneGame.LoadContent by reflection, so each call counts
 * as one more start with the current LaunchesAmount and IsRated. Settings changed here stay for
 * later tests, which is why SoundOn is set back at the end.
 */
using System.Linq;
using System.Reflection;
using BlockPuzzle.Enums;
using BlockPuzzle.Managers;
using BlockPuzzle.Screens;
using BlockPuzzle.Screens.Menu;
using BlockPuzzle.ScreenSystem;
using Xunit;

namespace BlockPuzzle.Tests
{
    [Collection("Game")]
    public class ScreenTests
    {
        private readonly GameFixture _game;

        public ScreenTests(GameFixture game)
        {
            _game = game;
        }

        /// <summary>
        /// The start of one more launch, as PhoneGame.LoadContent runs it.
        /// </summary>
        private void launch()
        {
            _game.ResetToMenu();
            // Removing the menu that ResetToMenu added leaves the stack empty, as at a real start.
            ScreenManager.Inst.RemoveScreen(GameFixture.Top);
            typeof(PhoneGame).GetMethod("LoadContent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_game.Game, null);
        }

        [Fact]
        public void RateQuestion_ComesOnEveryThirdLaunch_UntilTheGameIsRated()
        {
            Settings.Inst.IsRated = false;
            // Each launch adds one: 1 becomes 2 with no question, then 2 becomes 3 and the
            // question shows.
            Settings.Inst.LaunchesAmount = 1;
            launch();
            Assert.Empty(GameFixture.Screens.OfType<RateQuestionScreen>());

            launch();
            Assert.Equal(3, Settings.Inst.LaunchesAmount);
            _game.RunUntil(() => !GameFixture.Screens.OfType<StartScreen>().Any(), 5);
            Assert.IsType<RateQuestionScreen>(GameFixture.Top);
            // Back closes the question without rating, so IsRated stays false.
            GameFixture.PressBack(GameFixture.Top);
            Assert.IsType<MainMenuScreen>(GameFixture.Top);
            Assert.False(Settings.Inst.IsRated);

            Settings.Inst.LaunchesAmount = 5;
            launch();
            _game.RunUntil(() => !GameFixture.Screens.OfType<StartScreen>().Any(), 5);
            // This launch turns 5 into 6; pressing at (280,360) rates the game and returns to the
            // menu.
            GameFixture.Press(GameFixture.Top, 280, 360);
            Assert.True(Settings.Inst.IsRated);
            Assert.IsType<MainMenuScreen>(GameFixture.Top);

            // 8 becomes 9, a multiple of three, yet no question comes because IsRated now holds.
            Settings.Inst.LaunchesAmount = 8;
            launch();
            Assert.Empty(GameFixture.Screens.OfType<RateQuestionScreen>());
        }

        [Fact]
        public void APopupLeavesTheScreenBelowDrawnWithoutInput_AndLeavingItGivesTheInputBack()
        {
            MainGameScreen game = _game.StartGame(0, Player2Mode.Player);

            GameFixture.PressBack(game);
            Assert.IsType<PauseScreen>(GameFixture.Top);
            _game.RunFrames(1);
            // Under the pause popup the game keeps its Active state, so it is still drawn, but
            // IsActive is false, so it gets no input.
            Assert.Equal(ScreenState.Active, game.ScreenState);
            Assert.False(game.IsActive);

            GameFixture.PressBack(GameFixture.Top);
            _game.RunFrames(1);
            Assert.Same(game, GameFixture.Top);
            Assert.True(game.IsActive);
        }

        [Fact]
        public void PauseToggles_AreSaved_AndReadBackByAFreshLoad()
        {
            Settings.Inst.SoundOn = true;
            Settings.Inst.ShowTargetOn = false;
            MainGameScreen game = _game.StartGame(0, Player2Mode.Normal);
            game.AddPauseScreen();
            // The two presses flip both toggles from the values set above.
            GameFixture.Press(GameFixture.Top, 520, 200);
            GameFixture.Press(GameFixture.Top, 440, 200);
            Settings.Inst.LevelsRatings[7] = 2;
            Settings.Inst.Save();

            // Clearing the singleton makes the next Settings.Inst read the file just saved in the
            // fixture's folder.
            typeof(Settings).GetField("_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Assert.False(Settings.Inst.SoundOn);
            Assert.True(Settings.Inst.ShowTargetOn);
            Assert.Equal(2, Settings.Inst.LevelsRatings[7]);
            Assert.Equal(72, Settings.Inst.LevelsRatings.Length);
            Settings.Inst.SoundOn = true;
        }
    }
}
