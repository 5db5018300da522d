/*
 * Checks the start the fixture recorded: first StartScreen over the menu, then the menu on top
 * with its textures, models and sounds loaded. It also checks that StartScreen's title fades out
 * along with the logo.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BlockPuzzle.Common;
using BlockPuzzle.Managers;
using BlockPuzzle.Screens;
using BlockPuzzle.Screens.Menu;
using BlockPuzzle.ScreenSystem;
using Xunit;

namespace BlockPuzzle.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        private readonly GameFixture _game;

        public StartTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void StartScreenCoversTheMenu_ThenTheMenuIsOnTopWithItsTextures()
        {
            Assert.Equal(new List<Type> { typeof(MainMenuScreen), typeof(StartScreen) }, _game.ScreensAtStart);
            Assert.Equal(typeof(MainMenuScreen), _game.ScreensAfterStart[_game.ScreensAfterStart.Count - 1]);
            Assert.NotNull(TextureModelManager.Inst.BackgroundDraft3);
            Assert.NotNull(TextureModelManager.Inst.BlockModel);
            Assert.NotNull(TextureModelManager.Inst.BrickModel);
            Assert.NotNull(SoundManager.Inst.CommonButton);
        }

        [Fact]
        public void TheTitleFadesOutWithTheLogo()
        {
            // A 2-second StartScreen over a fresh menu, so the fade is reached quickly.
            StartScreen start = new StartScreen(TimeSpan.FromSeconds(2), _game.ResetToMenu());
            ScreenManager.Inst.AddScreen(start);
            FieldInfo duration = typeof(StartScreen).GetField("_duration", BindingFlags.NonPublic | BindingFlags.Instance);
            // _duration counts down, so under 500 ms the fade has begun.
            _game.RunUntil(() => ((TimeSpan)duration.GetValue(start)).TotalMilliseconds < 500, 5);

            CommonImageButton text = (CommonImageButton)typeof(StartScreen).GetField("_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(start);
            // An alpha strictly between 0 and 255 shows the title partly faded, neither fully
            // shown nor gone.
            Assert.InRange(text.TextColor.A, 1, 254);
            // Removed so that the screen does not stay on the shared stack.
            ScreenManager.Inst.RemoveScreen(start);
        }
    }
}
