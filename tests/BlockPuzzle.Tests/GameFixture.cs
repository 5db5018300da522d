using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BlockPuzzle.AI;
using BlockPuzzle.Common;
using BlockPuzzle.Elements;
using BlockPuzzle.Enums;
using BlockPuzzle.Managers;
using BlockPuzzle.Screens;
using BlockPuzzle.Screens.Menu;
using BlockPuzzle.ScreenSystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace BlockPuzzle.Tests
{
    /// <summary>
    /// The one game all tests share (the game keeps singletons), started as the program starts it,
    /// with its settings in a fresh folder. It records what the start showed.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        private readonly string _dataHome;

        public PhoneGame Game { get; private set; }
        public List<Type> ScreensAtStart { get; private set; }
        public List<Type> ScreensAfterStart { get; private set; }

        public GameFixture()
        {
            _dataHome = Path.Combine(Path.GetTempPath(), "BlockPuzzleTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dataHome);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);

            Game = new PhoneGame();
            Game.RunOneFrame();
            ScreensAtStart = Screens.Select(v => v.GetType()).ToList();
            RunUntil(() => !Screens.OfType<StartScreen>().Any(), 5);
            ScreensAfterStart = Screens.Select(v => v.GetType()).ToList();
        }

        public void Dispose()
        {
            // The game is not disposed: SDL does not shut down from the runner's other thread.
            Directory.Delete(_dataHome, true);
        }

        public static List<BaseScreen> Screens
        {
            get { return (List<BaseScreen>)typeof(ScreenManager).GetField("_screens", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ScreenManager.Inst); }
        }

        public static BaseScreen Top
        {
            get { return Screens.Last(); }
        }

        public void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Game.RunOneFrame();
            }
        }

        public void RunUntil(Func<bool> condition, double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Game.RunOneFrame();
            }
            Assert.True(condition(), "the game did not get there in time");
        }

        public void RunSeconds(double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                Game.RunOneFrame();
            }
        }

        /// <summary>
        /// Leaves the menu alone on the stack, as after the start.
        /// </summary>
        public MainMenuScreen ResetToMenu()
        {
            foreach (BaseScreen screen in Screens.ToList())
            {
                ScreenManager.Inst.RemoveScreen(screen);
            }
            MainMenuScreen menu = new MainMenuScreen();
            ScreenManager.Inst.AddScreen(menu);
            RunFrames(1);
            return menu;
        }

        /// <summary>
        /// A game over the menu in the given second player's mode, past its first half second without input.
        /// </summary>
        public MainGameScreen StartGame(int level, Player2Mode player2Mode)
        {
            ResetToMenu();
            Settings.Inst.LastPlayer2Mode = (int)player2Mode;
            MainGameScreen game = new MainGameScreen(level);
            ScreenManager.Inst.AddScreen(game);
            RunSeconds(0.6);
            return game;
        }

        /// <summary>
        /// Puts a board of BlockTp values under the game in place of its level, every block without a number.
        /// </summary>
        public static GameMap LoadBoard(MainGameScreen game, int[,] cells)
        {
            GameMap old = game.GameMap;
            foreach (BlockElement block in old.BlockElements)
            {
                if (block != null)
                {
                    game.RemoveElement(block);
                }
            }
            game.RemoveElement(old.FirstBrickElement);
            game.RemoveElement(old.SecondBrickElement);

            GameMap map = new GameMap(game);
            map.LoadElements((BlockTp[,])(object)cells);
            foreach (BlockElement block in map.BlockElements)
            {
                if (block != null)
                {
                    block.Value = 0;
                }
            }

            typeof(MainGameScreen).GetProperty("GameMap").SetValue(game, map);
            if (game.AIPlayer != null)
            {
                typeof(MainGameScreen).GetProperty("AIPlayer").SetValue(game, new AIPlayer(map));
            }
            return map;
        }

        /// <summary>
        /// A new left click at the point on the screen, as the frame's input would see it.
        /// </summary>
        public static void Press(BaseScreen screen, int x, int y)
        {
            setInput("LastMouseState", new MouseState(x, y, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            setInput("_previousMouseState", new MouseState());
            screen.HandleInput();
            setInput("LastMouseState", new MouseState());
        }

        /// <summary>
        /// A new press of the phone's Back key, Escape on the desktop.
        /// </summary>
        public static void PressBack(BaseScreen screen)
        {
            setInput("_lastKeyboardState", new KeyboardState(Keys.Escape));
            setInput("_previousKeyboardState", new KeyboardState());
            screen.HandleInput();
            setInput("_lastKeyboardState", new KeyboardState());
        }

        /// <summary>
        /// A finger that went down at one point and was lifted at another.
        /// </summary>
        public static void Swipe(BaseScreen screen, Vector2 from, Vector2 to)
        {
            TouchData touch = new TouchData(new TouchLocation(1, TouchLocationState.Pressed, from));
            touch.CurrentTouch = new TouchLocation(1, TouchLocationState.Released, to);
            InputManager.Inst.LastTouchData.Add(touch);
            screen.HandleInput();
            InputManager.Inst.LastTouchData.Clear();
        }

        private static void setInput(string name, object value)
        {
            FieldInfo field = typeof(InputManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)
                ?? typeof(InputManager).GetField("<" + name + ">k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
            field.SetValue(InputManager.Inst, value);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
