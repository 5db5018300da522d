/*
 * Sets up the game with a fixed 30 fps loop and registers the ScreenManager singleton as a game
 * component. In trial mode it adds an ad component that starts disabled. When content loads, it
 * queues the main menu, an occasional rating prompt and the start screen.
 */
using System;
using System.Windows;
using BlockPuzzle.ScreenSystem;
using BlockPuzzle.Managers;
using BlockPuzzle.Resources;
using Microsoft.Advertising.Mobile.Xna;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;

namespace BlockPuzzle
{

	public class PhoneGame : Game
	{
		public const bool IS_DEBUG_MODE = false;

		public const bool IS_FREE_WITH_AD_VERSION = false;
		public const string AD_APPLICATION_ID = "00000000-0000-0000-0000-000000000000";
		public const string AD_UNIT_IDS = "YOUR_AD_UNIT_ID";

		public static double? GCW_Latitude { get; private set; }
		public static double? GCW_Longitude { get; private set; }

		public PhoneGame()
		{
			// Idle detection is off so the phone does not lock the screen during play.
			PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
			this.IsFixedTimeStep = true;
			this.Content.RootDirectory = "Content";
			this.TargetElapsedTime = TimeSpan.FromTicks(333333); //30 fps

			// The singleton has to exist before Inst is added to Components.
			ScreenManager.InitializeSingleton(this);
			this.Components.Add(ScreenManager.Inst);

			this.Window.Title = MainResources.BlockPuzzle;

			// While the game is inactive it sleeps one second between frames.
			this.InactiveSleepTime = TimeSpan.FromSeconds(1);
		}

		protected override void Initialize()
		{
			// Added before base.Initialize so the ad component is initialized together with the
			// other components; it starts disabled.
			if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
			{
				AdGameComponent.Initialize(this, AD_APPLICATION_ID);
                this.Components.Add(AdGameComponent.Current);
                AdGameComponent.Current.Enabled = false;
			}
			
			base.Initialize();
		}

		protected override void LoadContent()
		{
            // This launch is counted before the rating check below, so the prompt appears on the
            // 3rd, 6th, 9th launch and so on until IsRated is set.
            Settings.Inst.LaunchesAmount++;

            TextureModelManager.Inst.InitializeCommonTextures();

			const float TIME_FOR_PAUSE_AFTER_START_SCREEN = 2; //Seconds.

            BlockPuzzle.Screens.Menu.MainMenuScreen mainMenu = new Screens.Menu.MainMenuScreen();
            ScreenManager.Inst.AddScreen(mainMenu);

            if (Settings.Inst.IsRated == false && Settings.Inst.LaunchesAmount > 0 && Settings.Inst.LaunchesAmount % 3 == 0)
            {
                ScreenManager.Inst.AddScreen(new Screens.RateQuestionScreen());
            }

            // The start screen receives the main menu and a two-second pause, and it is added
            // after the menu and the rating prompt.
            BlockPuzzle.Screens.StartScreen start = new Screens.StartScreen(TimeSpan.FromSeconds(TIME_FOR_PAUSE_AFTER_START_SCREEN), mainMenu);
            ScreenManager.Inst.AddScreen(start);
		}

		protected override void UnloadContent()
		{
		}

		protected override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			GraphicsDevice.Clear(Color.CornflowerBlue);

			base.Draw(gameTime);
		}		
	}
}
