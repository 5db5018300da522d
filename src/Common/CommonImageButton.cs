/*
 * An image that can carry a centered caption with a one-pixel black shadow and that turns pointer
 * input into events. updateSizeAndPosition measures and caches the text position whenever the text
 * or its rotation changes, and Draw reuses it each frame. The owner must call HandleMouseActivity
 * with the pointer coordinates for Pressed and Pressing to fire.
 */
#region Using Directives

using System;
using BlockPuzzle.Managers;
using BlockPuzzle.ScreenSystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace BlockPuzzle.Common
{
    public class CommonImageButton : CommonImage
    {
        #region Events & Handlers

        public event EventHandler Pressed;
        /// <summary>
        /// Pressed fires once per new left press inside Rect. Pressing fires on every call while
        /// the button is held inside Rect, the first call included.
        /// </summary>
        public event EventHandler Pressing;

        #endregion

        #region Variables
        private Vector2 _textSize;
        private Vector2 _textPosition;

        private string _text;
        private SpriteFont _font;
        private float? _textRotation;
        /// <summary>
        /// Shadow color; it shares the alpha of TextColor, so the shadow fades with the text.
        /// </summary>
        private Color _blackColor;
        #endregion

        #region Properties

        /// <summary>
        /// Chooses whether the click sound plays before or after the Pressed handlers run.
        /// </summary>
        public bool PlaySoundAfterPressing { get; set; }

        public Color TextColor { get; private set; }

        public float? TextRotation
        {
            get { return _textRotation; }
            set
            {
                _textRotation = value;
                updateSizeAndPosition();
            }
        }



        public Object Tag { get; set; }
        #endregion

        #region Constructor

        public CommonImageButton(BaseScreen ownerScreen, Vector2 ownSize, Vector2 ownPosition, Texture2D texture,
                                 string text, SpriteFont font, Color textColor)
            : this(ownerScreen, ownSize, ownPosition, texture, text, font, textColor, null)
        {
        }

        public CommonImageButton(BaseScreen ownerScreen, Vector2 ownSize, Vector2 ownPosition, Texture2D texture,
                                 string text, SpriteFont font, Color textColor, GetTextureDelegate getTextureDelegate)
            : base(ownerScreen, ownSize, ownPosition, texture, getTextureDelegate)
        {
            _text = text;
            _font = font;
            TextColor = textColor;
            _blackColor = new Color(Color.Black, TextColor.A);

            // The position is measured against Rect as it is now, and only SetText or a new
            // TextRotation recompute it.
            updateSizeAndPosition();
        }

        #endregion

        #region Overrides

        public override void Draw()
        {
            base.Draw();

            if (string.IsNullOrEmpty(_text) || _font == null)
            {
                return;
            }

            if (!TextRotation.HasValue)
            {
                OwnerScreen.ScreenManager.SpriteBatch.DrawString(_font, _text, _textPosition + Vector2.One, _blackColor);
                OwnerScreen.ScreenManager.SpriteBatch.DrawString(_font, _text, _textPosition, TextColor);
            }
            else
            {
                // With a half-turn the text is drawn upside down, so moving the shadow by minus
                // one keeps it on the same side of the glyphs as plus one does for upright text.
                OwnerScreen.ScreenManager.SpriteBatch.DrawString(_font, _text, _textPosition - Vector2.One, _blackColor, TextRotation.Value, Vector2.Zero, 1, SpriteEffects.None, 0);
                OwnerScreen.ScreenManager.SpriteBatch.DrawString(_font, _text, _textPosition, TextColor, TextRotation.Value, Vector2.Zero, 1, SpriteEffects.None, 0);
            }
        }
        #endregion

        #region Public

        internal void HandleMouseActivity(int x, int y)
        {
            // Nothing happens unless InputManager's LastMouseState has the left button down.
            if (InputManager.Inst.LastMouseState.LeftButton != ButtonState.Pressed)
                return;

            if (Rect.Contains(x, y))
            {
                // With no Pressed subscriber, no sound plays either, even on a new press.
                if (InputManager.Inst.IsNewLeftMouseButtonPressed() && Pressed != null)
                {
                    if (!PlaySoundAfterPressing)
                    {
                        SoundManager.Inst.PlaySound(SoundManager.Inst.CommonButton);
                    }
                    Pressed(this, new EventArgs());
                    if (PlaySoundAfterPressing)
                    {
                        SoundManager.Inst.PlaySound(SoundManager.Inst.CommonButton);
                    }
                }

                if (Pressing != null)
                    Pressing(this, new EventArgs());
            }
        }

        public void SetText(string text)
        {
            _text = text;
            updateSizeAndPosition();
        }

        public void SetTextColor(Color color)
        {
            TextColor = color;
            _blackColor = new Color(Color.Black, TextColor.A);
        }

        #endregion

        #region Private

        private void updateSizeAndPosition()
        {
            if (!string.IsNullOrEmpty(_text) && _font != null)
            {
                _textSize = _font.MeasureString(_text);

                // The string is drawn from its top-left corner with no origin offset, so a
                // half-turn about that corner places the text up and to the left of it; the point
                // is therefore moved to center plus half the size. Example: center (100, 50) and
                // text 40 by 20 give (80, 40) upright and (120, 60) when rotated by π.
                if (TextRotation.HasValue && Math.Abs(TextRotation.Value - MathHelper.Pi) < 0.01f)
                {
                    _textPosition = new Vector2(Rect.Center.X + (_textSize.X / 2), Rect.Center.Y + (_textSize.Y / 2));
                    return;
                }

                _textPosition = new Vector2(Rect.Center.X - (_textSize.X / 2), Rect.Center.Y - (_textSize.Y / 2));
            }
            else
            {
                _textSize = Vector2.Zero;
                _textPosition = Vector2.Zero;
            }
        }


        #endregion

        #region Delegate

        public delegate Texture2D GetTextureDelegate();

        #endregion


    }
}
