/*
 * Shows a popup that asks the player to rate the game with five stars and offers OK and Cancel
 * buttons. LoadContent builds the background, text labels, star image and buttons and hooks the
 * buttons to their handlers, which UnloadContent unhooks again. OK records that the game was
 * rated, opens the phone's marketplace review page and closes the popup. Cancel and the Back
 * button close it without recording anything.
 */
using System;
using Microsoft.Xna.Framework;
using BlockPuzzle.ScreenSystem;
using BlockPuzzle.Common;
using Microsoft.Xna.Framework.Input;
using BlockPuzzle.Managers;
using BlockPuzzle.Screens.Menu;
using Microsoft.Phone.Tasks;


namespace BlockPuzzle.Screens
{
    //===========================================================
    public class RateQuestionScreen : BaseScreen
    {
        //--------------------------------------------------------
        public RateQuestionScreen()
        {
            IsPopup = true;
        }
        //--------------------------------------------------------
        private void yes_Pressed(object sender, EventArgs e)
        {
            // IsRated is set before the review task is shown, so it stays true even if Show throws
            // and the exception is swallowed below.
            Settings.Inst.IsRated = true;
            try
            {
                MarketplaceReviewTask marketplaceReviewTask = new MarketplaceReviewTask();
                marketplaceReviewTask.Show();
            }
            catch
            {
            }

            // ExitScreen runs whether or not the review page could be opened.
            ExitScreen();
        }
        //--------------------------------------------------------
        private void no_Pressed(object sender, EventArgs e)
        {
            ExitScreen();
        }
        //--------------------------------------------------------
        private CommonImageButton _no;
        private CommonImageButton _yes;
        //--------------------------------------------------------
        public override void LoadContent()
        {
            // Every texture used here comes from the common texture group, so
            // TextureModelManager.InitializeCommonTextures must have run first, or null textures
            // are passed to the images and buttons.
            base.LoadContent();

            // background
            new CommonImage(this, new Vector2(520, 360), new Vector2(400, 240),
                TextureModelManager.Inst.RateQuestionBackground);

            // text
            new CommonImageButton(this, Vector2.Zero, new Vector2(250, 120), null, "If you like",
                FontManager.Inst.B24, Color.White);

            // The text lines are CommonImageButton instances with a null texture and a zero size;
            // they serve only to show their text.
            new CommonImageButton(this, Vector2.Zero, new Vector2(480, 120), null, "Brick Puzzle 3D",
                FontManager.Inst.B28, MainMenuScreen.DEFAULT_TEXT_COLOR);

            new CommonImageButton(this, Vector2.Zero, new Vector2(320, 200), null, "please rate it with",
                FontManager.Inst.B24, Color.White);

            new CommonImageButton(this, Vector2.Zero, new Vector2(560, 200), null, "5 STARS",
                FontManager.Inst.B24, MainMenuScreen.DEFAULT_TEXT_COLOR);
            
            // stars
            new CommonImageButton(this, new Vector2(200, 40), new Vector2(400, 280),
                TextureModelManager.Inst.Star5, String.Empty, null, MainMenuScreen.DEFAULT_TEXT_COLOR);
            
            // buttons
            _yes = new CommonImageButton(this, new Vector2(220, 60), new Vector2(280, 360),
                TextureModelManager.Inst.MenuFrame220x60, "OK",
                FontManager.Inst.B22, MainMenuScreen.DEFAULT_TEXT_COLOR);
            // Only OK and Cancel are kept in fields, because their Pressed handlers must be
            // removed again in UnloadContent.
            _yes.Pressed += yes_Pressed;

            _no = new CommonImageButton(this, new Vector2(220, 60), new Vector2(520, 360),
                TextureModelManager.Inst.MenuFrame220x60, "Cancel",
                FontManager.Inst.B22, MainMenuScreen.DEFAULT_TEXT_COLOR);
            _no.Pressed += no_Pressed;
        }


        public override void UnloadContent()
        {
            base.UnloadContent();

            // These lines assume that LoadContent has run, since they unhook _yes and _no without
            // a null check.
            _yes.Pressed -= yes_Pressed;
            _no.Pressed -= no_Pressed;
        }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

       
        public override void HandleInput()
        {
            base.HandleInput();

            // The hardware Back button closes the popup the same way Cancel does and leaves
            // IsRated unchanged.
            if (InputManager.Inst.IsNewGamePadButtonPressed(Buttons.Back))
            {
                ExitScreen();
            }
        }
    }
}
