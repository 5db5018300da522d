/*
 * Base for game screens. It tracks a screen's transition state, owns lists of 2D and 3D elements,
 * and drives their update, drawing and input each frame using the graphics device, camera and
 * sprite batch of its ScreenManager. Update moves ScreenState between TransitionOn, Active,
 * TransitionOff and Hidden, and asks the manager to remove the screen once an exit completes.
 * Elements register themselves through AddElement, and this class touches either list only under a
 * lock on that list. Screens built with the trial-check flag also poll the platform's trial status
 * and notify subclasses when trial mode ends.
 */
using System;
using System.Collections.Generic;
using BlockPuzzle.Common;
using BlockPuzzle.Elements;
using BlockPuzzle.Managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BlockPuzzle.ScreenSystem
{
    public abstract class BaseScreen
    {
    public const bool DEBUG_CONTROLS_IS_LIGHTING = false;

        private bool _otherScreenHasFocus;

        private CommonImageButton _cameraButtonXMinus;
        private CommonImageButton _cameraButtonXPlus;
        private CommonImageButton _cameraButtonYMinus;
        private CommonImageButton _cameraButtonYPlus;
        private CommonImageButton _cameraButtonZMinus;
        private CommonImageButton _cameraButtonZPlus;
        private CommonImageButton _cameraButtonPitchMinus;
        private CommonImageButton _cameraButtonPitchPlus;
        private CommonImageButton _cameraButtonYawMinus;
        private CommonImageButton _cameraButtonYawPlus;

        /// <summary>
        /// Captured from Guide.IsTrialMode in LoadContent and refreshed by the polling in Update.
        /// </summary>
        protected bool IsTrialMode { get; set; }
        protected bool IsFreeOrTrial { get { return IsTrialMode; } }

        private bool _checkTrialModeChanges { get; set; }

        public bool FirstRun { get; set; }
        public bool IsPopup { get; protected set; }

        public TimeSpan TransitionOnTime { get; protected set; }
        public TimeSpan TransitionOffTime { get; protected set; }
        public float TransitionPosition { get; protected set; }
        /// <summary>
        /// TransitionPosition moves from 1 toward 0 as the screen comes on, so a new screen starts
        /// at alpha 0.
        /// </summary>
        public float TransitionAlpha { get { return 1f - TransitionPosition; } }
        public ScreenState ScreenState { get; protected set; }
        public bool IsExiting { get; protected internal set; }
        /// <summary>
        /// True only when no other screen has focus and this one is transitioning on or fully
        /// active, so hidden or closing screens stop the trial polling.
        /// </summary>
        public bool IsActive { get { return !_otherScreenHasFocus && (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active); } }
        public bool IsPaused { get; protected set; }


        /// <summary>
        /// Wall-clock time of the last trial check, used to limit Guide.IsTrialMode reads to one
        /// per second.
        /// </summary>
        private DateTime _lastTrialModeCheck = DateTime.Now;

        public ScreenManager ScreenManager { get; internal set; }
        protected readonly List<BaseElement2D> Elements2D = new List<BaseElement2D>();
        protected readonly List<BaseElement3D> Elements3D = new List<BaseElement3D>();

        protected BaseScreen()
        {
            ScreenState = ScreenState.TransitionOn;
            TransitionOnTime = TimeSpan.Zero;
            TransitionOffTime = TimeSpan.Zero;
            // The screen starts fully off; Update moves this value toward the on state.
            TransitionPosition = 1;
            FirstRun = true;
        }

        /// <summary>
        /// Chains to the default constructor first, so the transition defaults are set before the
        /// trial-check flag is stored.
        /// </summary>
        protected BaseScreen(bool checkTrialModeChanges) : this()
        {
            _checkTrialModeChanges = checkTrialModeChanges;
        }
        
        /// <summary>
        /// Camera-control handler. It identifies the pressed button by reference, then either moves
        /// the manager's camera one unit along an axis or changes its pitch or yaw by 0.01.
        /// </summary>
        private void cameraButtonPushed(object sender, EventArgs args)
        {
            float moveStep = 1;
            float angleStep = 0.01f;

            if (sender == _cameraButtonXMinus)
            {
                ScreenManager.Camera.MoveRight(-moveStep);
            }
            else if (sender == _cameraButtonXPlus)
            {
                ScreenManager.Camera.MoveRight(moveStep);
            }
            else if (sender == _cameraButtonYMinus)
            {
                ScreenManager.Camera.MoveUp(-moveStep);
            }
            else if (sender == _cameraButtonYPlus)
            {
                ScreenManager.Camera.MoveUp(moveStep);
            }
            else if (sender == _cameraButtonZMinus)
            {
                ScreenManager.Camera.MoveForward(-moveStep);
            }
            else if (sender == _cameraButtonZPlus)
            {
                ScreenManager.Camera.MoveForward(moveStep);
            }
            else if (sender == _cameraButtonPitchMinus)
            {
                ScreenManager.Camera.Pitch -= angleStep;
            }
            else if (sender == _cameraButtonPitchPlus)
            {
                ScreenManager.Camera.Pitch += angleStep;
            }
            else if (sender == _cameraButtonYawMinus)
            {
                ScreenManager.Camera.Yaw += angleStep;
            }
            else if (sender == _cameraButtonYawPlus)
            {
                ScreenManager.Camera.Yaw -= angleStep;
            }
        }

        public virtual void LoadContent()
        {
              createControlButtons();
          // Subclasses that override LoadContent call base first, as MessageScreen does, so this
          // initial trial state is in place.
          IsTrialMode = Guide.IsTrialMode;
        }

        public virtual void UnloadContent()
        {
        }

        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            _otherScreenHasFocus = otherScreenHasFocus;

            // Exiting takes precedence over being covered. The state is forced to TransitionOff,
            // and once updateTransition returns false the screen asks the manager to remove it.
            if (IsExiting)
            {
                ScreenState = ScreenState.TransitionOff;
                if (!updateTransition(gameTime, TransitionOffTime, 1))
                {
                    ScreenManager.RemoveScreen(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                // A covered screen stays in TransitionOff while updateTransition returns true, and
                // becomes Hidden once it returns false.
                if (updateTransition(gameTime, TransitionOffTime, 1))
                {
                    ScreenState = ScreenState.TransitionOff;
                }
                else
                {
                    ScreenState = ScreenState.Hidden;
                }
            }
            // Otherwise, the screen should transition on and become active.
            else
            {
                if (updateTransition(gameTime, TransitionOnTime, -1))
                {
                    ScreenState = ScreenState.TransitionOn;
                }
                else
                {
                    ScreenState = ScreenState.Active;
                }
            }

            // 3D elements are updated every frame whatever the screen's state, including while the
            // screen is hidden or exiting.
            lock (Elements3D)
            {
                foreach (BaseElement3D element in Elements3D)
                {
                    element.Update();
                }
            }

            {
                // Polls only while the flag is set, the screen is active and it is still in trial.
                // Once IsTrialMode turns false the condition fails, so OnTrialModeChanged fires
                // once per switch out of trial mode.
                if ((_checkTrialModeChanges) && (IsActive) && (IsTrialMode))
                {
                    DateTime now = DateTime.Now;
                    // Uses DateTime.Now, so the one-second spacing follows real time rather than
                    // game time.
                    if ((now - _lastTrialModeCheck).TotalMilliseconds >= 1000)
                    {
                        _lastTrialModeCheck = now;

                        IsTrialMode = Guide.IsTrialMode;
                        if (!IsTrialMode)
                        {
                            OnTrialModeChanged();
                        }
                    }
                }
            }
        }

        public virtual void Draw(GameTime gameTime)
        {
            // Restores opaque blending and depth testing before 3D drawing, because SpriteBatch
            // leaves its own blend and depth states on the device after the previous 2D pass.
            ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
            ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;

            lock (Elements3D)
            {
                foreach (BaseElement3D element in Elements3D)
                {
                    element.Draw(ScreenManager.Camera.ViewMatrix, ScreenManager.Camera.ProjectionMatrix);
                }
            }

            lock (Elements2D)
            {
                // Begin and End are skipped when there are no 2D elements. Otherwise every 2D
                // element draws inside one batch, after the 3D pass.
                if (Elements2D.Count > 0)
                {
                    ScreenManager.SpriteBatch.Begin();

                    foreach (BaseElement2D element in Elements2D)
                    {
                        element.Draw();
                    }

                    ScreenManager.SpriteBatch.End();
                }
            }
        }

        public virtual void HandleInput()
        {
            lock (Elements2D)
            {
                foreach (BaseElement2D element in Elements2D)
                {
                    // Only CommonImageButton elements receive input, and each one is given the
                    // last mouse position from InputManager.
                    if (element is CommonImageButton)
                    {
                        ((CommonImageButton)element).HandleMouseActivity(InputManager.Inst.LastMouseState.X, InputManager.Inst.LastMouseState.Y);
                    }
                }
            }
        }

        protected virtual void OnTrialModeChanged()
        {
        }

        /// <summary>
        /// Ignores an element already in the list, so a BaseElement2D cannot be added twice.
        /// </summary>
        public void AddElement(BaseElement2D baseElement)
        {
            if (baseElement == null)
            {
                throw new ArgumentNullException("baseElement");
            }

            lock (Elements2D)
            {
                if (!Elements2D.Contains(baseElement))
                {
                    Elements2D.Add(baseElement);
                }
            }
        }

        public void AddElement(BaseElement3D baseElement)
        {
            if (baseElement == null)
            {
                throw new ArgumentNullException("baseElement");
            }

            lock (Elements3D)
            {
                if (!Elements3D.Contains(baseElement))
                {
                    Elements3D.Add(baseElement);
                }
            }
        }

        public void RemoveElement(BaseElement2D baseElement)
        {
            if (baseElement == null)
            {
                throw new ArgumentNullException("baseElement");
            }
            lock (Elements2D)
            {
                if (Elements2D.Contains(baseElement))
                {
                    Elements2D.Remove(baseElement);
                }
            }
        }

        public void RemoveElement(BaseElement3D baseElement)
        {
            if (baseElement == null)
            {
                throw new ArgumentNullException("baseElement");
            }

            lock (Elements3D)
            {
                if (Elements3D.Contains(baseElement))
                {
                    Elements3D.Remove(baseElement);
                }
            }
        }

        /// <summary>
        /// With a zero TransitionOffTime the screen is removed at once. Otherwise IsExiting hands
        /// the fade-out to Update, which removes the screen when updateTransition returns false.
        /// </summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
            {
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                IsExiting = true;
            }
        }

        private bool updateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            return false;
        }

        private void createControlButtons()
        {
        }
    }

    /// <summary>
    /// Set by BaseScreen.Update: TransitionOn and TransitionOff while a transition runs, Active
    /// when fully on, and Hidden when covered and no longer transitioning.
    /// </summary>
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden
    }
}
