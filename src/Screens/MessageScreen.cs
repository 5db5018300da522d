/*
 * Popup that shows one message in a centred button for a fixed time. It closes itself when the
 * time runs out or the gamepad Back button is pressed, fading off over half a second.
 */
using System;
using BlockPuzzle.Common;
using BlockPuzzle.Managers;
using BlockPuzzle.ScreenSystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BlockPuzzle.Screens
{
    public class MessageScreen : BaseScreen
    {
        private string _message;
        private Vector2 _size;
        private TimeSpan _duration = TimeSpan.Zero;
        private Color _color;

        /// <summary>
        /// The text colour defaults to red.
        /// </summary>
        public MessageScreen(string message, Vector2 size, TimeSpan duration) 
            : this(message, size, duration, Color.Red)
        {
        }

        public MessageScreen(string message, Vector2 size, TimeSpan duration, Color color)
        {
            _message = message;
            _size = size;
            _duration = duration;
            _color = color;
            
            IsPopup = true;
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // (400,240) is the centre of the 800x480 reference layout. The button registers itself
            // with this screen, so no reference to it is kept.
            new CommonImageButton(this, _size, new Vector2(400, 240), 
                TextureModelManager.Inst.MenuFrame220x60, _message, 
                FontManager.Inst.B20, _color);
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Counts down by frame time. After the time expires, ExitScreen is called again each
            // frame until the screen is removed.
            _duration -= gameTime.ElapsedGameTime;
            if (_duration <= TimeSpan.Zero)
            {
                ExitScreen();
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput()
        {
            base.HandleInput();
            if (InputManager.Inst.IsNewGamePadButtonPressed(Buttons.Back))
            {
                ExitScreen();
            }
        }
    }
}
