using System;
using System.Collections.Generic;
using BlockPuzzle.Managers;
using BlockPuzzle.Screens;
using BlockPuzzle.Screens.Menu;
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
    }
}
