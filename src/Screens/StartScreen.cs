using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BlockPuzzle.ScreenSystem;
using BlockPuzzle.Screens.Menu;
using Microsoft.Xna.Framework.Content;
using BlockPuzzle.Managers;
using BlockPuzzle.Common;

namespace BlockPuzzle.Screens
{
	public class StartScreen : BaseScreen
	{
		/// <summary>
		/// Продолжительность
		/// </summary>	
		TimeSpan _duration = TimeSpan.Zero;
		/// <summary>
		/// Продолжительность затухания
		/// </summary>
		Double _fadeOutDuration;
		/// <summary>
		/// Время начала открытия этого скрина
		/// </summary>
		DateTime _startDateTime = DateTime.Now;
		/// <summary>
		/// Локальный менеджер контента загружающий текстуры и модели
		/// </summary>
		private ContentManager _localContentManager;
		/// <summary>
		/// Признак того, что события когда все текстуры было загружены уже запущены
		/// </summary>
		private Boolean _isMenuAndGameTexturesInitialized;
		/// <summary>
		/// Задний фон
		/// </summary>
		private CommonImage _background;
		/// <summary>
		/// Текст
		/// </summary>
		private CommonImageButton _text;
		/// <summary>
		/// Экран главного меню
		/// </summary>
		private MainMenuScreen _mainMenuScreen;
		/// <summary>
		/// Constructor.
		/// </summary>
		public StartScreen(TimeSpan duration, MainMenuScreen mainMenuScreen)
		{
			if ( mainMenuScreen == null )
			{
				throw new ArgumentNullException("mainMenuScreen");
			}

			this.IsPopup = true;
			_duration = duration;
			_mainMenuScreen = mainMenuScreen;

			this._fadeOutDuration = _duration.TotalMilliseconds/3;

			TransitionOffTime = TimeSpan.FromSeconds(1); // fade out time
		}
		/// <summary>
		/// Загрузка контента
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();

			// создать локальный менеджер контента
			{
				_localContentManager = new ContentManager(ScreenManager.Game.Services);
				_localContentManager.RootDirectory = "Content";
			}

			// create logo
			{
				Texture2D logoTexture = _localContentManager.Load<Texture2D>("Textures/common/logo");

				_background = new CommonImage(this, 
										new Vector2(800f, 480f), 
										new Vector2(400f, 240f), 
										logoTexture);
				_text = new CommonImageButton(this, 
										new Vector2(800f, 480f), 
										new Vector2(400f, 240f), 
										null, "Brick Puzzle 3D", FontManager.Inst.R72, MainMenuScreen.DEFAULT_TEXT_COLOR);
			}
		}
		/// <summary>
		/// Выгрузка контента
		/// </summary>
		public override void UnloadContent()
		{
			base.UnloadContent();

			// выгрузить локального поставщика контента
			this._localContentManager.Unload();
		}
		/// <summary>
		/// Update
		/// </summary>
		/// <param name="gameTime"></param>
		/// <param name="otherScreenHasFocus"></param>
		/// <param name="coveredByOtherScreen"></param>
		public override void Update(GameTime gameTime, Boolean otherScreenHasFocus, Boolean coveredByOtherScreen)
		{
			// если события когда все текстуры было загружены еще не запускались, то проверить процесс загрузки и если пора то запуситть
			if ( !this._isMenuAndGameTexturesInitialized )
			{
				// чтобы изображение логотипа успело нарисоваться ставлю таймер на секунду
				if( ( DateTime.Now - this._startDateTime ).TotalMilliseconds > 1000 )
				{
					// инициализировать текстуры меню и игры
					TextureModelManager.Inst.InitializeMenuAndGameTextures();

					// инициализировать менеджер звуков
					SoundManager.Inst.Initialize();

					// установить флаг
					this._isMenuAndGameTexturesInitialized = true;
				}
			}


			this._duration -= gameTime.ElapsedGameTime;

			if (this._duration <= TimeSpan.Zero && this._isMenuAndGameTexturesInitialized)
			{
				this.ExitScreen();
			}

			if ( this._fadeOutDuration > 0 && this._fadeOutDuration > this._duration.TotalMilliseconds)
			{
				Color color = Color.FromNonPremultiplied(
					MainMenuScreen.DEFAULT_TEXT_COLOR.R,
					MainMenuScreen.DEFAULT_TEXT_COLOR.G,
					MainMenuScreen.DEFAULT_TEXT_COLOR.B,
					(Int32)((255 * this._duration.TotalMilliseconds/this._fadeOutDuration))
					);
				this._background.SetTextureColor(color);
				this._text.SetTextColor(color);
			}
			
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
		}
	}
}
