using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using BlockPuzzle.ScreenSystem;
using BlockPuzzle.Elements;
using BlockPuzzle.MathHelpers;
using BlockPuzzle.Managers;

namespace BlockPuzzle.Common
{
	/// <summary>
	/// Common image
	/// </summary>
	public class CommonImage: BaseElement2D
	{
		/// <summary>
		/// Текстура    
		/// </summary>
		public Texture2D Texture { get; private set; }
		/// <summary>
		/// Цвет на который будет накладываться другой цвет для текстуры
		/// </summary>
		private Color _textureColor { get; set; }
		/// <summary>
		/// Delegate for getting texture when no texture is set
		/// </summary>
		private CommonImageButton.GetTextureDelegate _getTextureDelegate;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ownerScreen"></param>
		/// <param name="ownSize"></param>
		/// <param name="ownPosition"></param>
		/// <param name="texture"></param>
		public CommonImage(BaseScreen ownerScreen, Vector2 ownSize, Vector2 ownPosition, Texture2D texture):
			this(ownerScreen, ownSize, ownPosition, texture, null)
		{	
			
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ownerScreen"></param>
		/// <param name="ownSize"></param>
		/// <param name="ownPosition"></param>
		/// <param name="texture"></param>
		/// <param name="getTextureDelegate"></param>
		public CommonImage(BaseScreen ownerScreen, Vector2 ownSize, Vector2 ownPosition, Texture2D texture, CommonImageButton.GetTextureDelegate getTextureDelegate) :
			base(ownerScreen, ownSize, ownPosition)
		{	
			this.Texture = texture;
			_getTextureDelegate = getTextureDelegate;
			this._textureColor = Color.White;
		}
		/// <summary>
		/// Отрисовка
		/// </summary>
		public override void Draw()
		{
			Texture2D texture = this.Texture;

			if ( texture == null && _getTextureDelegate != null )
			{
				texture = _getTextureDelegate();
			}

			if ( texture != null )
			{
				this.OwnerScreen.ScreenManager.SpriteBatch.Draw( texture, this.Rect, this._textureColor );
			}
		}
		/// <summary>
		/// Установить цвет перекрытия для текстуры.
		/// </summary>
		/// <param name="color"></param>
		public void SetTextureColor(Color color)
		{
			this._textureColor = color;
		}
	}
}
