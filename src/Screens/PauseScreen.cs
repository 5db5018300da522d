/*
 * Popup over a running MainGameScreen with a level title, toggles for target highlighting and
 * sound, and Continue and Exit buttons. The toggles flip flags in Settings, and their icons come
 * from texture callbacks, so they follow the current settings. Continue and Back close only the
 * popup, while Exit also closes the game screen.
 */
using System;
using BlockPuzzle.AI;
using BlockPuzzle.Common;
using BlockPuzzle.Enums;
using BlockPuzzle.Managers;
using BlockPuzzle.ScreenSystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BlockPuzzle.Screens
{
	public class PauseScreen : BaseScreen
	{
		#region Members

		private MainGameScreen _mainGameScreen; //Parent level.

		//UI
		private CommonImageButton _showTargetButton;
		private CommonImageButton _soundButton;
		private CommonImageButton _exit;
		private CommonImageButton _continue;

		#endregion //Members


		#region Constructor, destructor.
        
		public PauseScreen(MainGameScreen mainGameScreen)
		{
			if (mainGameScreen == null) {
				throw new ArgumentNullException("mainGameScreen");
			}

			this._mainGameScreen = mainGameScreen;

			this.IsPopup = true;
		}
		#endregion //Constructor, destructor.


		#region Event handlers

		private void showTargetButton_Pressed(object sender, EventArgs e)
		{
			// After the flag flips, the AI player's saved target is repainted red or cleared; in
			// Primitive mode it stays unlit even when the flag is on.
			Settings.Inst.ShowTargetOn = !Settings.Inst.ShowTargetOn;
			if (this._mainGameScreen.AIPlayer != null)
			{
				this._mainGameScreen.AIPlayer.UpdateTargetBlockElementAmbientColor(Settings.Inst.ShowTargetOn == true && Settings.Inst.LastPlayer2Mode != (int)Player2Mode.Primitive ? new Vector3(1, 0, 0) : (Vector3?)null);
			}
		}

		private void soundButton_Pressed(object sender, EventArgs e)
		{
			Settings.Inst.SoundOn = !Settings.Inst.SoundOn;
		}

		private void continue_Pressed(object sender, EventArgs e)
		{
			this.ExitScreen();
		}

		private void exit_Pressed(object sender, EventArgs e)
		{
			this.ExitScreen();
			this._mainGameScreen.ExitScreenWithAD();
		}

		#endregion //Event handlers


		#region Methods

		public override void LoadContent()
		{
			base.LoadContent();

			//Background
			new CommonImage(this, new Vector2(400, 240), new Vector2(400, 240),
					TextureModelManager.Inst.PauseBackground);

			// LevelNumber is shown plus one, so level 0 appears as Level 1.
			new CommonImageButton(this,
					new Vector2(400, 60), new Vector2(320, 200), null,
					String.Format("Level {0}", this._mainGameScreen.LevelNumber + 1), FontManager.Inst.B28,
					Screens.Menu.MainMenuScreen.DEFAULT_TEXT_COLOR);

			//Show Target
			new CommonImage(this, new Vector2(76, 76), new Vector2(440f, 200), TextureModelManager.Inst.MenuFrame140x140);
            
			// Its icon is chosen on each call to getShowTargetTexture, so it follows ShowTargetOn.
			this._showTargetButton = new CommonImageButton(this,
					new Vector2(60, 60), new Vector2(440, 200), null,
					null, null,
					Color.White, getShowTargetTexture);
			this._showTargetButton.Pressed += showTargetButton_Pressed;

			// Drawn over the target button; its callback gives the Off icon only in Primitive
			// mode, where the target is never highlighted.
			new CommonImage(this,
					new Vector2(60, 60), new Vector2(440, 200), null, getShowTargetCancelIconTexture);			

			//Sound
			new CommonImage(this, new Vector2(76, 76), new Vector2(520, 200), TextureModelManager.Inst.MenuFrame140x140);
			
			// A fixed sound icon; the button created next, at the same spot, carries the press
			// handler and overlays the Off icon while sound is off.
			new CommonImageButton(this,
					new Vector2(60, 60), new Vector2(520, 200), TextureModelManager.Inst.Sound,
					null, null,
					Color.White);

			this._soundButton = new CommonImageButton(this,
					new Vector2(60, 60), new Vector2(520, 200), null,
					null, null,
					Color.White, getSoundOnOffTexture);
			this._soundButton.PlaySoundAfterPressing = true;
			this._soundButton.Pressed += soundButton_Pressed;
			
			//Continue
			this._continue = new CommonImageButton(this,
					new Vector2(140, 60), new Vector2(320, 280), TextureModelManager.Inst.MenuFrame140x60,
					Resources.MainResources.Continue, FontManager.Inst.B22,
					Screens.Menu.MainMenuScreen.DEFAULT_TEXT_COLOR);
			this._continue.Pressed += continue_Pressed;

			//Exit
			this._exit = new CommonImageButton(this,
					new Vector2(140, 60), new Vector2(480, 280), TextureModelManager.Inst.MenuFrame140x60,
					Resources.MainResources.Exit, FontManager.Inst.B22,
					Screens.Menu.MainMenuScreen.DEFAULT_TEXT_COLOR);
			this._exit.Pressed += exit_Pressed;
		}

		public override void UnloadContent()
		{
			base.UnloadContent();

			// Assumes LoadContent has run, since these fields are set only there.
			this._showTargetButton.Pressed -= showTargetButton_Pressed;
			this._soundButton.Pressed -= soundButton_Pressed;
			this._continue.Pressed -= continue_Pressed;
			this._exit.Pressed -= exit_Pressed;
		}

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
		}

		public override void HandleInput()
		{
			base.HandleInput();

			// Back resumes the game by closing only this popup, like Continue.
			if (InputManager.Inst.IsNewGamePadButtonPressed(Buttons.Back))
			{
				this.ExitScreen();
			}
		}

		private Texture2D getShowTargetTexture()
		{
			if(Settings.Inst.ShowTargetOn == false)
			{
				return TextureModelManager.Inst.ShowTargetOff;
			}
			
			return TextureModelManager.Inst.ShowTargetOn;
		}

		private Texture2D getShowTargetCancelIconTexture()
		{
			if(Settings.Inst.LastPlayer2Mode != (int)Player2Mode.Primitive)
			{
				return null;
			}

			return TextureModelManager.Inst.CommonOff;
		}

		private Texture2D getSoundOnOffTexture()
		{
			if(Settings.Inst.SoundOn == false)
			{
				return TextureModelManager.Inst.CommonOff;
			}

			return null;
		}
        #endregion //Methods
    }
}
