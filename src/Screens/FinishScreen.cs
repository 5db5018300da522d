/*
 * End-of-level popup over a MainGameScreen that shows a result message and then Repeat, Next and
 * Exit buttons. In trial mode from level 5 on, the buttons are held back by a countdown kept in
 * Settings.WaitSeconds. The constructor sets the countdown and Update decrements it each frame. At
 * the end, handleEndWaitTime swaps the trial notice for the buttons, or closes the popup when
 * exitAfterWaitSeconds is set. Each button closes this popup and the parent game screen, and
 * Repeat and Next then push a fresh game screen.
 */
using System;
using BlockPuzzle.AI;
using BlockPuzzle.Common;
using BlockPuzzle.Managers;
using BlockPuzzle.Resources;
using BlockPuzzle.Screens.Menu;
using BlockPuzzle.ScreenSystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BlockPuzzle.Screens
{
	public class FinishScreen : BaseScreen
	{
		#region Members

		private DateTime _launchDT = DateTime.Now;
		/// <summary>
		/// Each button handler ignores presses that arrive within 500 ms of construction.
		/// </summary>
		private float _inactiveTimeMS = 500f;

		private MainGameScreen _mainGameScreen; //Parent level.
		private String _message;
		private Color _color;

		private CommonImageButton _repeat;
		private CommonImageButton _exit;
		private CommonImageButton _next;

		private CommonImageButton[] _messagesCIB;
		private CommonImageButton _waitSecondsCIB;
		private CommonImageButton _getFullVersionCIB;

		/// <summary>
		/// True once no countdown is pending; it makes LoadContent show the buttons instead of the
		/// trial notice, and it enables the Back button.
		/// </summary>
		private bool _waitSecondsHandled;
		/// <summary>
		/// When true, the stored WaitSeconds is kept instead of reset, and the popup closes itself
		/// when the countdown ends instead of showing buttons.
		/// </summary>
		private bool _exitAfterWaitSeconds;
		#endregion //Members


		#region Constructor, destructor.

		public FinishScreen(MainGameScreen mainGameScreen, String message, Color color, bool exitAfterWaitSeconds)
		{
			if (mainGameScreen == null)
			{
				throw new ArgumentNullException("mainGameScreen");
			}

			this._mainGameScreen = mainGameScreen;
			this._message = message != null ? message : String.Empty;
			this._color = color;
			this._exitAfterWaitSeconds = exitAfterWaitSeconds;

			this.IsPopup = true;

			//Calculate Wait Seconds.
			if (exitAfterWaitSeconds == false)
			{
				// The wait grows by 1.5 s per level, e.g. level 10 gives 15 s.
				Settings.Inst.WaitSeconds = Settings.Inst.LasPlayedLevel * 1.5;
				Settings.Inst.WaitSecondsLastDT = DateTime.Now;
			}
			this._waitSecondsHandled = false;
			// Levels below 5 and the full version both skip the countdown and zero the stored
			// wait, overriding the value set above.
			if (Settings.Inst.LasPlayedLevel < 5)
			{
				this._waitSecondsHandled = true;
				Settings.Inst.WaitSeconds = 0;
				Settings.Inst.WaitSecondsLastDT = DateTime.Now;
			}
			if (Guide.IsTrialMode == false)
			{
				this._waitSecondsHandled = true;
				Settings.Inst.WaitSeconds = 0;
				Settings.Inst.WaitSecondsLastDT = DateTime.Now;
			}
		}

		#endregion //Constructor, destructor.


		#region Event handlers

		private void repeat_Pressed(object sender, EventArgs e)
		{
			if ((DateTime.Now - this._launchDT).TotalMilliseconds < this._inactiveTimeMS)
			{
				return;
			}

			this.ExitScreen();
			this._mainGameScreen.ExitScreenWithAD();
			// Repeat builds a new game screen for the same LevelNumber.
			var resetScreen = new MainGameScreen(this._mainGameScreen.LevelNumber);
			this.ScreenManager.AddScreen(resetScreen);
		}

		private void next_Pressed(object sender, EventArgs e)
		{
			if ((DateTime.Now - this._launchDT).TotalMilliseconds < this._inactiveTimeMS)
			{
				return;
			}

			this.ExitScreen();
			this._mainGameScreen.ExitScreenWithAD();
			// At level 71 or above, Next only closes the screens and opens no new level.
			if (this._mainGameScreen.LevelNumber < 71)
			{
				var nextScreen = new MainGameScreen(this._mainGameScreen.LevelNumber + 1);
				this.ScreenManager.AddScreen(nextScreen);
			}
		}

		private void exit_Pressed(object sender, EventArgs e)
		{
			if ((DateTime.Now - this._launchDT).TotalMilliseconds < this._inactiveTimeMS)
			{
				return;
			}

			this.ExitScreen();
			this._mainGameScreen.ExitScreenWithAD();
		}

		private void getFullVersionCIB_Pressed(object sender, EventArgs e)
		{
			try
			{
				Guide.ShowMarketplace(PlayerIndex.One);
			}
			catch (Exception exc)
			{
			}
		}

		#endregion //Event handlers


		#region Methods

		public override void LoadContent()
		{
			base.LoadContent();

			//Background
			new CommonImage(this, new Vector2(600, 280), new Vector2(400, 240),
					TextureModelManager.Inst.FinishBackground);

			//Message
			new CommonImageButton(this,
					new Vector2(400, 60), new Vector2(400, 160), null,
					this._message, this._message.Length > 10 ? FontManager.Inst.B24 : FontManager.Inst.B28,
					this._color);

			// While a countdown is pending, the trial notice, the red countdown label and the buy
			// button are shown; Repeat, Next and Exit are added only later by handleEndWaitTime.
			if (this._waitSecondsHandled == false)
			{
				this._messagesCIB = new CommonImageButton[4];

				String text = "It is a trial version. To continue";
				this._messagesCIB[0] = new CommonImageButton(this,
						new Vector2(50, 60), new Vector2(400, 240), null,
						text, FontManager.Inst.B22,
						MainMenuScreen.DEFAULT_TEXT_COLOR);

				this._messagesCIB[1] = new CommonImageButton(this,
						new Vector2(50, 60), new Vector2(160, 320), null,
						"wait", FontManager.Inst.B22,
						MainMenuScreen.DEFAULT_TEXT_COLOR);

				this._waitSecondsCIB = new CommonImageButton(this,
						new Vector2(50, 60), new Vector2(230, 320), null,
						String.Empty, FontManager.Inst.B28,
						Color.Red);

				this._messagesCIB[2] = new CommonImageButton(this,
						new Vector2(50, 60), new Vector2(315, 320), null,
						"seconds", FontManager.Inst.B22,
						MainMenuScreen.DEFAULT_TEXT_COLOR);

				this._messagesCIB[3] = new CommonImageButton(this,
						new Vector2(50, 60), new Vector2(400, 320), null,
						"OR", FontManager.Inst.B22,
						MainMenuScreen.DEFAULT_TEXT_COLOR);

				this._getFullVersionCIB = new CommonImageButton(this,
						new Vector2(250, 60), new Vector2(560, 320), null,
						MainResources.BuyAdFreeVersion, FontManager.Inst.B22,
						Color.Blue);
				this._getFullVersionCIB.Pressed += getFullVersionCIB_Pressed;
			}
			else
			{
				this.addButtons();
			}
		}

		public override void UnloadContent()
		{
			base.UnloadContent();

			// Null checks are needed because, depending on whether the countdown ran, the buttons
			// or the buy button may never have been created.
			if (this._repeat != null)
			{
				this._repeat.Pressed -= repeat_Pressed;
			}
			if (this._next != null)
			{
				this._next.Pressed -= next_Pressed;
			}
			if (this._exit != null)
			{
				this._exit.Pressed -= exit_Pressed;
			}
			if (this._getFullVersionCIB != null)
			{
				this._getFullVersionCIB.Pressed -= getFullVersionCIB_Pressed;
			}
		}

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

			if (this._waitSecondsHandled == false)
			{
				// The countdown lives in Settings rather than in this screen and is timestamped
				// every frame.
				Settings.Inst.WaitSeconds -= gameTime.ElapsedGameTime.TotalSeconds;
				Settings.Inst.WaitSecondsLastDT = DateTime.Now;
				if (this._waitSecondsCIB != null)
				{
					// Shown rounded to whole seconds, and since the countdown ends below 1, the
					// label never shows 0.
					this._waitSecondsCIB.SetText(Settings.Inst.WaitSeconds.ToString("0"));
				}

				if (Settings.Inst.WaitSeconds < 1)
				{
					this.handleEndWaitTime();
					this._waitSecondsHandled = true;
				}					
			}
		}

		public override void HandleInput()
		{
			base.HandleInput();

			// Back is ignored during the countdown; otherwise it goes through exit_Pressed, so the
			// 500 ms guard applies to it too.
			if (this._waitSecondsHandled)
			{
				if (InputManager.Inst.IsNewGamePadButtonPressed(Buttons.Back))
				{
					this.exit_Pressed(this, new EventArgs());
				}
			}
		}

		#endregion //Methods

		#region Add buttons
		private void handleEndWaitTime()
		{
			if (this._exitAfterWaitSeconds == true)
			{
				this.ExitScreen();
				return;
			}

			// Removes every trial-notice element before the buttons are added in the same row.
			if (this._messagesCIB != null)
			{
				foreach (var messageCIB in this._messagesCIB)
				{
					if (messageCIB != null)
					{
						this.RemoveElement(messageCIB);
					}
				}
			}
			if (this._waitSecondsCIB != null)
			{
				this.RemoveElement(this._waitSecondsCIB);
			}
			if (this._getFullVersionCIB != null)
			{
				this.RemoveElement(this._getFullVersionCIB);
			}

			addButtons();
		}

		private void addButtons( )
		{
			//Repeat
			this._repeat = new CommonImageButton(this,
					new Vector2(140, 60), new Vector2(280, 320), TextureModelManager.Inst.MenuFrame140x60,
					MainResources.Repeat, FontManager.Inst.B22,
					MainMenuScreen.DEFAULT_TEXT_COLOR);
			this._repeat.Pressed += repeat_Pressed;

			//Next
			this._next = new CommonImageButton(this,
					new Vector2(140, 60), new Vector2(440, 320), TextureModelManager.Inst.MenuFrame140x60,
					"next", FontManager.Inst.B22,
					MainMenuScreen.DEFAULT_TEXT_COLOR);
			this._next.Pressed += next_Pressed;

			//Exit
			this._exit = new CommonImageButton(this,
					new Vector2(140, 60), new Vector2(600, 320), TextureModelManager.Inst.MenuFrame140x60,
					MainResources.Exit, FontManager.Inst.B22,
					MainMenuScreen.DEFAULT_TEXT_COLOR);
			this._exit.Pressed += exit_Pressed;
		}
		#endregion //Add buttons

	}
}
