/*
 * Keeps the stack of screens. Each frame it updates the input, then every screen from the top down:
 * the topmost active screen handles the input, and a screen that is not a popup covers those below
 * it. Drawing goes from the bottom up and skips hidden screens.
 */
#region Using Directives

using System.Collections.Generic;
using BlockPuzzle.Managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace BlockPuzzle.ScreenSystem
{
    public class ScreenManager : DrawableGameComponent
    {
        #region Singleton

        private static ScreenManager _inst;
        public static ScreenManager Inst
        {
            get { return _inst; }
        }

        /// <summary>
        /// Creates the one instance for the game; it must run in the game's constructor, because it
        /// creates the game's graphics device manager.
        /// </summary>
        public static void InitializeSingleton(Game game)
        {
            _inst = new ScreenManager(game);
        }

        private ScreenManager(Game game) : base(game)
        {
            GraphicsDeviceManager graphics = new GraphicsDeviceManager(game);
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 480;

            Camera = new Camera(game);
        }

        #endregion

        #region Variables
        private readonly List<BaseScreen> _screens = new List<BaseScreen>();
        private readonly List<BaseScreen> _screensToUpdate = new List<BaseScreen>();
        private bool _isContentLoaded;
        #endregion

        #region Properties
        public Camera Camera { get; private set; }

        public SpriteBatch SpriteBatch { get; private set; }

        public ContentManager ContentManager
        {
            get { return Game.Content; }
        }
        #endregion

        #region Overrides

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            _isContentLoaded = true;

            foreach (BaseScreen screen in _screens)
            {
                screen.LoadContent();
            }
        }

        public override void Update(GameTime gameTime)
        {
            InputManager.Inst.Update();

            _screensToUpdate.Clear();
            _screensToUpdate.AddRange(_screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            while (_screensToUpdate.Count > 0)
            {
                BaseScreen screen = _screensToUpdate[_screensToUpdate.Count - 1];
                _screensToUpdate.RemoveAt(_screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput();
                        otherScreenHasFocus = true;
                    }

                    if (!screen.IsPopup)
                    {
                        coveredByOtherScreen = true;
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (BaseScreen screen in _screens.ToArray())
            {
                if (screen.ScreenState != ScreenState.Hidden)
                {
                    screen.Draw(gameTime);
                }
            }
        }

        #endregion

        #region Public

        public void AddScreen(BaseScreen screen)
        {
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // Screens added before the graphics device exists are loaded with the manager's content.
            if (_isContentLoaded)
            {
                screen.LoadContent();
            }

            _screens.Add(screen);
        }

        public void RemoveScreen(BaseScreen screen)
        {
            if (_isContentLoaded)
            {
                screen.UnloadContent();
            }

            _screens.Remove(screen);
            _screensToUpdate.Remove(screen);
        }

        #endregion
    }
}
