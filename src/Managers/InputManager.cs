/*
 * A singleton polls the mouse, first gamepad, keyboard and touch panel once per Update. It keeps
 * the previous frame's states so queries can detect a press on the frame it starts. Touches are
 * tracked in LastTouchData, one entry per touch id, holding the first and the latest location.
 * When the touch panel reports nothing and EnableMouseTouchPoint is on, the left mouse button is
 * turned into a touch. Update must run exactly once per frame before any query, because each call
 * shifts current states into previous ones.
 */
using BlockPuzzle.Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BlockPuzzle.Managers
{
    public class InputManager
    {
        private static InputManager _inst;

        #region Fields...

        private MouseState _previousMouseState;
        private GamePadState _previousGamePadState;
        private KeyboardState _previousKeyboardState;
        /// <summary>
        /// The keyboard state is kept private and used only to map Escape to the Back button.
        /// </summary>
        private KeyboardState _lastKeyboardState;

        #endregion

        #region Properties...

        /// <summary>
        /// One entry per active touch id. FirstTouch keeps the location where the touch began, and
        /// CurrentTouch keeps its latest location.
        /// </summary>
        public List<TouchData> LastTouchData { get; private set; }

        public static InputManager Inst
        {
            get
            {
                if(_inst == null)
                {
                    _inst = new InputManager();
                }

                return _inst;
            }
        }

        public MouseState LastMouseState { get; private set; }

        public GamePadState LastGamePadState { get; private set; }

        #endregion

        #region Constructor

        private InputManager()
        {
            this.LastTouchData = new List<TouchData>();
        }

        #endregion

        #region Public functions...

        public void Update()
        {
            // Current values are copied into the previous fields before polling. A second Update
            // in the same frame would make previous equal current, and press checks would miss.
            this._previousGamePadState = this.LastGamePadState;
            this._previousMouseState = this.LastMouseState;
            this._previousKeyboardState = this._lastKeyboardState;

            this.LastMouseState = Mouse.GetState();
            this.LastGamePadState = GamePad.GetState(PlayerIndex.One);
            this._lastKeyboardState = Keyboard.GetState();

            TouchCollection touchCollection = TouchPanel.GetState();
            // Mouse emulation is used only when no real touches are present, so real touches take
            // priority.
            if (TouchPanel.EnableMouseTouchPoint && touchCollection.Count == 0)
            {
                touchCollection = this.getMouseTouchCollection();
            }

            // check removed touches 

            for(int i = this.LastTouchData.Count - 1; i >= 0; i--)
            {
                // The loop runs backwards so RemoveAt does not skip entries. An entry is dropped
                // only once its id is missing from the collection. A touch reported as Released
                // keeps its entry for that frame.
                if (touchCollection.Where(v => v.Id == this.LastTouchData[i].FirstTouch.Id).Count() == 0)
                {
                    this.LastTouchData.RemoveAt(i);
                }
            }
            
            // combine lastId and new coming id
            foreach(TouchLocation touchLocation in touchCollection)
            {
                // A known id only updates CurrentTouch, so FirstTouch still holds where the
                // gesture began. An unknown id starts a new entry.
                TouchData touchData = this.LastTouchData.Where(v => v.FirstTouch.Id == touchLocation.Id).FirstOrDefault();

                if (touchData != null)
                {
                    touchData.CurrentTouch = touchLocation;

                    continue;
                }

                this.LastTouchData.Add(new TouchData(touchLocation));
            }
        }

        /// <summary>
        /// checks if user pressed a spec key on a game pad; on the desktop Escape is the phone's Back key
        /// </summary>
        /// <param name="button"></param>
        /// <returns></returns>
        public bool IsNewGamePadButtonPressed(Buttons button)
        {
            // && binds tighter than ||. The result is true for a fresh gamepad press, or, when
            // asking about Back, for a fresh Escape key press.
            return this.LastGamePadState.IsButtonDown(button) &&
                    this._previousGamePadState.IsButtonUp(button) ||
                    (button == Buttons.Back && this._lastKeyboardState.IsKeyDown(Keys.Escape) &&
                    this._previousKeyboardState.IsKeyUp(Keys.Escape));
        }

        /// <summary>
        /// checks if user has pressed a left mouse buutton.
        /// </summary>
        /// <returns></returns>
        public bool IsNewLeftMouseButtonPressed()
        {
            // True only on the frame the button goes from released to pressed, not while it is
            // held.
            return this.LastMouseState.LeftButton == ButtonState.Pressed &&
                    this._previousMouseState.LeftButton == ButtonState.Released;
        }

        #endregion

        #region Private functions...

        /// <summary>
        /// the desktop's touch panel reports no mouse, so the left button is turned into one touch here
        /// </summary>
        /// <returns></returns>
        private TouchCollection getMouseTouchCollection()
        {
            bool isDown = this.LastMouseState.LeftButton == ButtonState.Pressed;
            bool wasDown = this._previousMouseState.LeftButton == ButtonState.Pressed;

            // With the button up in both frames, there is no touch at all.
            if (!isDown && !wasDown)
            {
                return new TouchCollection();
            }

            // Up now after being down gives Released. Down in both frames gives Moved. Newly down
            // gives Pressed. The id is always 0, so LastTouchData sees a single continuing touch
            // at the current mouse position.
            TouchLocationState state = !isDown ? TouchLocationState.Released : (wasDown ? TouchLocationState.Moved : TouchLocationState.Pressed);
            return new TouchCollection(new[] { new TouchLocation(0, state, new Vector2(this.LastMouseState.X, this.LastMouseState.Y)) });
        }

        #endregion
    }
}
