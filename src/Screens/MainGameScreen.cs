/*
 * Runs one level of a turn-based game for two sides, each moving its own brick. LoadContent picks
 * textures by level and skin, places the camera and deserializes the level grid into a GameMap. It
 * then creates either an AI opponent or a second skip button for a second person sharing the
 * screen. HandleInput turns released swipes into brick moves, gated by the IsFirstPlayerTurn and
 * IsSecondPlayerTurn flags, whose setters are public. Update advances the AI and fades a cover
 * image, and Draw layers the background, the base scene, scores and brief warning flashes.
 * CheckWinnerSituation compares both scores with the points still on the map, stores ratings and
 * pushes a FinishScreen.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Resources;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using BlockPuzzle.AI;
using BlockPuzzle.Common;
using BlockPuzzle.Enums;
using BlockPuzzle.Managers;
using BlockPuzzle.ScreenSystem;
using BlockPuzzle.Resources;
using BlockPuzzle.Screens.Menu;
using Microsoft.Advertising.Mobile.Xna;
using Microsoft.Xna.Framework.Input;
using Microsoft.Phone.Shell;


namespace BlockPuzzle.Screens
{
	public class MainGameScreen : BaseScreen
	{
		/// <summary>
		/// Side length in pixels of the brick icons that drawScores puts beside each score.
		/// </summary>
		private const int SCORE_IMAGE_SIZE = 30;
		private ContentManager localContentManager;
		/// <summary>
		/// Set when the screen object is constructed, not when LoadContent runs. HandleInput
		/// ignores everything but Back for 500 ms after this, then clears _loadDateTimeCheck so the
		/// time test stops running.
		/// </summary>
		private DateTime _loadDateTime = DateTime.Now;
		private bool _loadDateTimeCheck = true;

		private Texture2D _backgroundTexture;

		/// <summary>
		/// Brick textures for the two sides, chosen by skin in initializeCurrentTextures and reused
		/// as score icons.
		/// </summary>
		public Texture2D CT_BrickFirst { get; private set; }
		public Texture2D CT_BrickSecond { get; private set; }
		/// <summary>
		/// Eleven render targets: index 0 is the plain block and 1 to 10 carry that number. They
		/// are created outside the content manager, so UnloadContent disposes them itself.
		/// </summary>
		public Texture2D[] CT_Blocks { get; private set; }

		private DrawableAd _bannerAd;

		/// <summary>
		/// Left and right halves of an 800x480 screen. The left half receives the second brick's
		/// swipes in two-person mode and the right half the first brick's.
		/// </summary>
		private Rectangle _wrongTouchLastWarningRect_First = new Rectangle(0, 0, 400, 480);
		private Rectangle _wrongTouchLastWarningRect_Second = new Rectangle(400, 0, 400, 480);
		/// <summary>
		/// Red at alpha 64, so the flash tints the half without hiding it.
		/// </summary>
		private Color _wrongTouchLastWarningColor = new Color(255, 0, 0, 64);
		/// <summary>
		/// Time of the last out-of-turn swipe on each half. Draw flashes that half while under 250
		/// ms old, then resets the time to null.
		/// </summary>
		private DateTime? _wrongTouchLastWarningDT_First;
		private DateTime? _wrongTouchLastWarningDT_Second;
		/// <summary>
		/// Backing field for IsSecondPlayerTurn, whose setter also stamps the change time.
		/// </summary>
		private Boolean _isSecondPlayerTurn;

		private CommonImageButton _skipButtonFirst;
		private CommonImageButton _skipButtonSecond;

		/// <summary>
		/// Points still available on the map, from GameMap.GetLeftScore. It is refreshed in
		/// LoadContent and CheckWinnerSituation and shown by drawScores.
		/// </summary>
		private int _lastLeftScore;

		/// <summary>
		/// Swipe hint, enabled only while LasPlayedLevel is 2 or less at construction and cleared
		/// by the first successful move.
		/// </summary>
		private bool _needToShowStartMessage;
		/// <summary>
		/// Alpha of a background copy drawn over everything in Draw. It starts opaque and Update
		/// lowers it until the scene shows through.
		/// </summary>
		private int _startBackgroundAlpha = 255;

		/// <summary>
		/// Last One Move To Allow Stop Touch Waiting Issue
		/// </summary>
		private MovementDirection _moveOnceFirstBrickElement = MovementDirection.None;

		/// <summary>
		/// Order matters here: localContentManager must exist before initializeCurrentTextures
		/// loads through it, and GameMap must be built before GetLeftScore and the AIPlayer use it.
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();

			// A screen-owned content manager, so its Unload in UnloadContent releases only this
			// level's assets.
			localContentManager = new ContentManager(ScreenManager.Game.Services);
			localContentManager.RootDirectory = "Content";

			initializeCurrentTextures(ScreenManager.GraphicsDevice);

			// Skip button for the first brick, at the top right.
			_skipButtonFirst = new CommonImageButton(this, new Vector2(100, 50), new Vector2(750, 25),
				TextureModelManager.Inst.MenuFrame140x60, MainResources.Skip, FontManager.Inst.B22, MainMenuScreen.DEFAULT_TEXT_COLOR);
			_skipButtonFirst.Pressed += skipButtonFirst_Pressed;

			// Only a second person gets a skip button. It sits at the bottom left with its text
			// turned 180 degrees, matching the upside-down score row drawn for this mode.
			if (Settings.Inst.LastPlayer2Mode == (int)Player2Mode.Player)
			{
				_skipButtonSecond = new CommonImageButton(this, new Vector2(100, 50), new Vector2(50, 455),
					TextureModelManager.Inst.MenuFrame140x60, MainResources.Skip, FontManager.Inst.B22, MainMenuScreen.DEFAULT_TEXT_COLOR);
				_skipButtonSecond.TextRotation = (float)Math.PI;
				_skipButtonSecond.Pressed += skipButtonSecond_Pressed;
			}

			// The returned array holds position, pitch and yaw in that order, cast one by one
			// below.
			object[] positionPitchYaw = Settings.Inst.LastPlayer2Mode == (int)Player2Mode.Player
				? LevelsCoordsManager.Inst.GetPositionPitchYawTwoBrainsMode(LevelNumber)
				: LevelsCoordsManager.Inst.GetPositionPitchYaw(LevelNumber, IsTrialMode);
			ScreenManager.Camera.Position = (Vector3)positionPitchYaw[0];
			ScreenManager.Camera.Pitch = (float)positionPitchYaw[1];
			ScreenManager.Camera.Yaw = (float)positionPitchYaw[2];
			ScreenManager.Camera.LinearSpeed = 0.75f;

			// A target equal to the position leaves the camera nothing to travel toward when the
			// level starts.
			ScreenManager.Camera.TargetPosition = ScreenManager.Camera.Position;

			GameMap = new GameMap(this);
			// The level file comes from the assembly's resources by number, e.g. LevelNumber 5
			// gives Level_5.lvl. Its content must deserialize to a BlockTp[,] or the cast below
			// throws.
			Uri uri = new Uri(String.Format("/BlockPuzzle;component/Levels/Level_{0}.lvl", LevelNumber), UriKind.Relative);
			StreamResourceInfo streamInfo = Application.GetResourceStream(uri);
			object blocks = Helper.Deserialize(streamInfo.Stream);
			GameMap.LoadElements((BlockTp[,])blocks);
			streamInfo.Stream.Close();

			// Taken once here so the "available" counter is right before the first move.
			_lastLeftScore = GameMap.GetLeftScore();

			//AI Player Only In One Brains Mode
			if (Settings.Inst.LastPlayer2Mode != (int)Player2Mode.Player)
			{
				// With an AI present, IsAIPlayerMode is true and HandleInput treats every swipe as
				// the first player's.
				AIPlayer = new AIPlayer(GameMap);
			}

			// The first side always opens the level.
			IsFirstPlayerTurn = true;

			if (IsFreeOrTrial)
			{
				#region
				// Banner is centered horizontally: on an 800-wide viewport, left is (800 - 480) /
				// 2 = 160, and top 400 puts its bottom edge at 480.
				Int32 adWidth = 480;
				Int32 adHeight = 80;

				var adLeft = (ScreenManager.GraphicsDevice.Viewport.Bounds.Width - adWidth) / 2;
				var adTop = 400;

				#region
				// AD_UNIT_IDS is a semicolon-separated list. Entries are trimmed and one is picked
				// at random on each load.
				String adIds = PhoneGame.AD_UNIT_IDS;
				string[] adIdsStringArray = adIds.Split(';');
				var trimedAdIdsArray = adIdsStringArray.Select(v => v.Trim()).ToArray();
				String checkedAdId = trimedAdIdsArray[Helper.Inst.Random.Next(trimedAdIdsArray.Length)];
				#endregion

				// Create an Ad for the game:
				_bannerAd = AdGameComponent.Current.CreateAd(checkedAdId, new Rectangle(adLeft, adTop, adWidth, adHeight), true);

				// Pass latitude and longitude values from the current phone/device and pass them to the ad control for relevant ad serving.
				if (PhoneGame.GCW_Latitude != null && PhoneGame.GCW_Longitude != null)
				{
					// The nullable coordinates are cast only after both were checked for null.
					_bannerAd.LocationLatitude = (double)PhoneGame.GCW_Latitude;
					_bannerAd.LocationLongitude = (double)PhoneGame.GCW_Longitude;
				}

				//Enable the banner - in this case the ad is set with "ShowOnPlacement = true", so the banner will display automatically 
				//once the conditions are met, and we do not need to call _bannerAd.Show(); in our code.
				AdGameComponent.Current.Enabled = Settings.Inst.LastPlayer2Mode != (int)Player2Mode.Player;
				#endregion
			}
		}

		/// <summary>
		/// Undoes LoadContent: detaches the skip handlers, whose second button exists only in
		/// two-person mode, disposes the numbered render targets and unloads the screen's content.
		/// </summary>
		public override void UnloadContent()
		{
			base.UnloadContent();

			_skipButtonFirst.Pressed -= skipButtonFirst_Pressed;
			if (_skipButtonSecond != null)
			{
				_skipButtonSecond.Pressed -= skipButtonSecond_Pressed;
			}
			if (CT_Blocks != null)
			{
				foreach (var block in CT_Blocks)
				{
					block.Dispose();
				}
			}
			localContentManager.Unload();
		}

		/// <summary>
		/// Loads the background, brick and block textures, then prerenders the numbered block
		/// images into CT_Blocks.
		/// </summary>
		private void initializeCurrentTextures(GraphicsDevice graphicsDevice)
		{
			if (graphicsDevice == null)
			{
				throw new ArgumentNullException("graphicsDevice");
			}

			// Eighteen levels share each background: levels 0–17 use background0, 18–35
			// background1, up to 54–71 background3. LevelNumber 72 or above falls to the throw.
			switch (LevelNumber/18)
			{
				case 0:
					_backgroundTexture = localContentManager.Load<Texture2D>("Textures/common/background0");
					break;
				case 1:
					_backgroundTexture = localContentManager.Load<Texture2D>("Textures/common/background1");
					break;
				case 2:
					_backgroundTexture = localContentManager.Load<Texture2D>("Textures/common/background2");
					break;
				case 3:
					_backgroundTexture = localContentManager.Load<Texture2D>("Textures/common/background3");
					break;
				default:
					throw new ArgumentException(String.Format("Invalid backgound id '{0}'. Expected 0-3", LevelNumber / 18));
			}

			Texture2D blockTexture;
			// Skins are Wood, Color, and marble for any other SkinMode value.
			if (Settings.Inst.SkinMode == (int)SkinType.Wood)
			{
				CT_BrickFirst = localContentManager.Load<Texture2D>("Models/brick/brick_wood_vert");
				CT_BrickSecond = localContentManager.Load<Texture2D>("Models/brick/brick_wood_horz");
				blockTexture = localContentManager.Load<Texture2D>("Models/block/block_wood");
			}
			else if (Settings.Inst.SkinMode == (int)SkinType.Color)
			{
				CT_BrickFirst = localContentManager.Load<Texture2D>("Models/brick/brick_color_blue");
				CT_BrickSecond = localContentManager.Load<Texture2D>("Models/brick/brick_color_red");
				blockTexture = localContentManager.Load<Texture2D>("Models/block/block_color_green");
			}
			else
			{
				CT_BrickFirst = localContentManager.Load<Texture2D>("Models/brick/brick_marble_light");
				CT_BrickSecond = localContentManager.Load<Texture2D>("Models/brick/brick_marble_dark");
				blockTexture = localContentManager.Load<Texture2D>("Models/block/block_marble_1");
			}

			// The array is typed Texture2D but filled with RenderTarget2D, which is why the cast
			// below works.
			CT_Blocks = new RenderTarget2D[11];
			for (var i = 0; i <= 10; i++)
			{
				// Each target is cleared to black and drawn into. SetRenderTarget(null) at the end
				// returns drawing to the back buffer.
				CT_Blocks[i] = new RenderTarget2D(graphicsDevice, 256, 256);
				graphicsDevice.SetRenderTarget((RenderTarget2D)CT_Blocks[i]);
				graphicsDevice.Clear(Color.Black);
				// A temporary SpriteBatch per image, disposed after End.
				var batch = new SpriteBatch(graphicsDevice);
				batch.Begin();
				batch.Draw(blockTexture, Vector2.Zero, Color.White);
				// Index 0 stays a bare block, and only 1 to 10 get a digit.
				if (i > 0)
				{
					Color color;
					if (Settings.Inst.SkinMode == (int) SkinType.Wood)
					{
						color = Color.LightCyan;
					}
					else if (Settings.Inst.SkinMode == (int) SkinType.Color)
					{
						color = Color.DarkOrchid;
					}
					else
					{
						color = Color.DarkOrange;
					}
					// Digit size grows linearly with the number: i = 1 gives scale 3, i = 10 gives
					// 3 + 18/9 = 5.
					float scale = 3 + (float) (2*(i - 1))/9;
					SpriteFont font = FontManager.Inst.B32;
					String text = i.ToString();
					Vector2 textSize = font.MeasureString(text)*scale;
					// The scaled text is centered on the point (106, 106) of the 256x256 image.
					batch.DrawString(font, text, new Vector2(106 - textSize.X/2, 106 - textSize.Y/2), color,
						0, Vector2.Zero, scale,
						SpriteEffects.None, 0);
				}
				batch.End();
				batch.Dispose();
				graphicsDevice.SetRenderTarget(null);
			}
		}

		#region Properties

		/// <summary>
		/// Object Handled AI Player
		/// </summary>
		public AIPlayer AIPlayer { get; private set; }

		/// <summary>
		/// Game Map
		/// </summary>
		public GameMap GameMap { get; private set; }

		/// <summary>
		/// Zero-based level index. It picks the level file, background and rating slot, and is
		/// shown as LevelNumber + 1.
		/// </summary>
		public int LevelNumber { get; private set; }

		public Boolean IsFirstPlayerTurn { get; set; }

		/// <summary>
		/// The setter stamps IsSecoundPlayerTurn_ChangeToTrueTime on every assignment, false
		/// included.
		/// </summary>
		public Boolean IsSecondPlayerTurn
		{
			get { return _isSecondPlayerTurn; }
			set
			{
				_isSecondPlayerTurn = value;
				IsSecoundPlayerTurn_ChangeToTrueTime = DateTime.Now;
			}
		}
		public DateTime IsSecoundPlayerTurn_ChangeToTrueTime { get; set; }

		/// <summary>
		/// If player plays with AI Player
		/// </summary>
		public Boolean IsAIPlayerMode
		{
			get { return (AIPlayer != null); }
		}
		#endregion Properties

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="levelNumber">Level Number</param>
		public MainGameScreen(Int32 levelNumber)
		{
			// Screen removal transition lasts half a second.
			TransitionOffTime = TimeSpan.FromSeconds(0.5);

			LevelNumber = levelNumber;
			IsSecoundPlayerTurn_ChangeToTrueTime = DateTime.Now;
			// The hint shows only for players whose last played level is 2 or lower.
			_needToShowStartMessage = (Settings.Inst.LasPlayedLevel <= 2);
		}

		private void skipButtonFirst_Pressed(Object sender, EventArgs e)
		{
			skipFirstPlayerTurn();
		}
		private void skipButtonSecond_Pressed(Object sender, EventArgs e)
		{
			skipSecondPlayerTurn();
		}

		/// <summary>
		/// Handle User Input
		/// </summary>
		public override void HandleInput()
		{
			base.HandleInput();

			// Back opens the pause screen, but the rest of this frame's input is still processed.
			if (InputManager.Inst.IsNewGamePadButtonPressed(Buttons.Back))
			{
				AddPauseScreen();
			}

			#region Pause

			#endregion Pause

			#region HandleInput Wait 500 Ms
			// Swipes are ignored for the first 500 ms after construction.
			if (_loadDateTimeCheck)
			{
				var dif = (DateTime.Now - _loadDateTime).TotalMilliseconds;
				if (dif < 500)
				{
					return;
				}
				_loadDateTimeCheck = false;
			}
			#endregion

			#region Skip First Player
			if (IsFirstPlayerTurn)
			{
				#region Do Last One Remaining Move Once
				// A swipe made during the AI's turn is stored at the queuing step below and
				// replayed once here when the first player's turn returns. Only the latest swipe
				// is kept, and it is cleared whether the move succeeds or not.
				if (_moveOnceFirstBrickElement != MovementDirection.None)
				{
					if (GameMap.FirstBrickElement.Move(_moveOnceFirstBrickElement, false, true))
					{
						IsFirstPlayerTurn = false;
						_needToShowStartMessage = false;
					}
					else
					{
						SoundManager.Inst.PlaySound(SoundManager.Inst.UhOh);
					}
					_moveOnceFirstBrickElement = MovementDirection.None;
				}
				#endregion
			}
			#endregion

			// Only released touches carrying a swipe direction become moves.
			foreach (TouchData touchInfo in InputManager.Inst.LastTouchData)
			{
				if (touchInfo.CurrentTouch.State == TouchLocationState.Released)
				{
					if (touchInfo.MovementDirection != MovementDirection.None)
					{
						//Variants
						if (IsAIPlayerMode)
						{
							if (IsFirstPlayerTurn)
							{
								// A successful move ends the first player's turn; a blocked move
								// plays the UhOh sound and keeps the turn.
								if (GameMap.FirstBrickElement.Move(touchInfo.MovementDirection, false, true))
								{
									IsFirstPlayerTurn = false;
									_needToShowStartMessage = false;
								}
								else
								{
									SoundManager.Inst.PlaySound(SoundManager.Inst.UhOh);
								}
							}
							else
							{
								// The AI is moving, so the swipe is queued instead of dropped.
								_moveOnceFirstBrickElement = touchInfo.MovementDirection;
							}
						}
						else //Not AI Player
						{
							// Touches right of the middle drive the first brick, and touches on
							// the middle or to its left drive the second. A touch out of turn
							// flashes its own half: right half to the Second rect, left half to
							// the First rect.
							if (touchInfo.CurrentTouch.Position.X > (ScreenManager.GraphicsDevice.Viewport.Width / 2))
							{
								if (IsFirstPlayerTurn)
								{
									if (GameMap.FirstBrickElement.Move(touchInfo.MovementDirection, false, true))
									{
										IsFirstPlayerTurn = false;
										_needToShowStartMessage = false;
									}
									else
									{
										SoundManager.Inst.PlaySound(SoundManager.Inst.UhOh);
									}
								}
								else
								{
									_wrongTouchLastWarningDT_Second = DateTime.Now;
								}
							}
							else
							{
								if (IsSecondPlayerTurn)
								{
									// A successful move ends the second player's turn here; this
									// method never sets the first player's turn back.
									if (GameMap.SecondBrickElement.Move(touchInfo.MovementDirection, true, false))
									{
										IsSecondPlayerTurn = false;
										_needToShowStartMessage = false;
									}
									else
									{
										SoundManager.Inst.PlaySound(SoundManager.Inst.UhOh);
									}
								}
								else
								{
									_wrongTouchLastWarningDT_First = DateTime.Now;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Обновляет объект
		/// </summary>
		/// <param name="gameTime">временное значение которое отображает текущее состояние игрового времени</param>
		/// <param name="otherScreenHasFocus">Активно ли отображение какого-либо другого экрана</param>
		/// <param name="coveredByOtherScreen">Отображается ли данный экран сейчас поверх незакрытого другого экрана</param>
		public override void Update(GameTime gameTime, Boolean otherScreenHasFocus, Boolean coveredByOtherScreen)
		{
			// The AI step and the fade run only while this screen is active, so they pause under
			// the pause or finish screens.
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

			if (ScreenState == ScreenState.Active)
			{
				if (IsAIPlayerMode)
				{
					AIPlayer.Update();
				}

				if (_startBackgroundAlpha > 0)
				{
					// The cast applies before the division: a 33 ms frame subtracts 11, so 255
					// passes 0 after about 24 such frames. Frames under 3 ms subtract nothing.
					// Alpha can go below 0, which the > 0 checks tolerate.
					_startBackgroundAlpha -= (Int32)gameTime.ElapsedGameTime.TotalMilliseconds / 3;
				}
			}
		}

		/// <summary>
		/// Отрисовывает экран. Этот метод выполняется вторым в случае, если все методы-апдейты (см. выше) отработали без исключений
		/// </summary>
		/// <param name="gameTime">временное значение которое отображает текущее состояние игрового времени</param>
		public override void Draw(GameTime gameTime)
		{
			//BackgroundTexture

			ScreenManager.SpriteBatch.Begin();
			// Drawn in its own batch before base.Draw so the base scene renders over it.
			ScreenManager.SpriteBatch.Draw(_backgroundTexture, Vector2.Zero, Color.White);
			ScreenManager.SpriteBatch.End();

			base.Draw(gameTime);

			ScreenManager.SpriteBatch.Begin();

			drawScores();

			// Hint text is drawn twice, black shifted by one pixel and then green, centered on the
			// point (400, 240) of an 800x480 screen.
			if (_needToShowStartMessage)
			{
				SpriteFont font = FontManager.Inst.B26;
				var textMeasurments = font.MeasureString(MainResources.SwipeToMoveTheBrick);
				ScreenManager.SpriteBatch.DrawString(font, MainResources.SwipeToMoveTheBrick,
					new Vector2((800 / 2f) - textMeasurments.X / 2 + 1,
						(480 / 2f) - textMeasurments.Y / 2 + 1),
					Color.Black);
				ScreenManager.SpriteBatch.DrawString(font, MainResources.SwipeToMoveTheBrick,
					new Vector2((800 / 2f) - textMeasurments.X / 2,
						(480 / 2f) - textMeasurments.Y / 2),
					Color.LawnGreen);
			}

			// Same shadow-then-text pattern for the one-based level label.
			String text = String.Format("level {0}", LevelNumber + 1);
			ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R20, text, new Vector2 { X = 6, Y = -2 }, Color.Black);
			ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R20, text, new Vector2 { X = 5, Y = -3 }, MainMenuScreen.DEFAULT_TEXT_COLOR);

			// Flash lasts 250 ms after the last wrong touch on the left half.
			if (_wrongTouchLastWarningDT_First != null)
			{
				TimeSpan ts = DateTime.Now - _wrongTouchLastWarningDT_First.Value;
				if (ts.TotalMilliseconds <= 250)
				{
					ScreenManager.SpriteBatch.Draw(TextureModelManager.Inst.DebugTextures[(Int32)ETextuteType.Flash],
						_wrongTouchLastWarningRect_First, _wrongTouchLastWarningColor);
				}
				else
				{
					_wrongTouchLastWarningDT_First = null;
				}
			}

			// Same flash for the right half.
			if (_wrongTouchLastWarningDT_Second != null)
			{
				TimeSpan ts = DateTime.Now - _wrongTouchLastWarningDT_Second.Value;
				if (ts.TotalMilliseconds <= 250)
				{
					ScreenManager.SpriteBatch.Draw(TextureModelManager.Inst.DebugTextures[(Int32)ETextuteType.Flash],
						_wrongTouchLastWarningRect_Second, _wrongTouchLastWarningColor);
				}
				else
				{
					_wrongTouchLastWarningDT_Second = null;
				}
			}

			// The cover copy is drawn last, on top of everything, and fades out as Update lowers
			// its alpha.
			if (_startBackgroundAlpha > 0)
			{
				ScreenManager.SpriteBatch.Draw(_backgroundTexture, Vector2.Zero, Color.FromNonPremultiplied(255, 255, 255, _startBackgroundAlpha));
			}

			ScreenManager.SpriteBatch.End();
		}

		/// <summary>
		/// Add Pause Screen
		/// </summary>
		public void AddPauseScreen()
		{
			ScreenManager.AddScreen(new PauseScreen(this));
		}
		/// <summary>
		/// Нужно проверять после загрузки уровня и после каждого хода первого игрока
		/// Автоматически проверит из MainGameScreen ситуацию
		/// </summary>
		public void CheckWinnerSituation()
		{
			// First side wins when the second cannot overtake even by taking every remaining
			// point: Score1 10, Score2 6, left 4 gives 10 >= 10. A tie goes to the first side. The
			// second side needs strictly more: Score2 11, Score1 6, left 4 gives 11 > 10, while
			// Score2 10 decides nothing yet.
			_lastLeftScore = GameMap.GetLeftScore(); 
			Boolean gameOver = false;

			//First Player Won
			if (GameMap.Score1 >= (GameMap.Score2 + _lastLeftScore))
			{
				//It Is Brain Mode Variant
				gameOver = true;
				if (Settings.Inst.LastPlayer2Mode == (int)Player2Mode.Player)
				{
					if (IsFreeOrTrial)
					{
						// In two-person free or trial play, ads were disabled in LoadContent and
						// are switched back on for the finish screen.
						AdGameComponent.Current.Enabled = true;
					}

					ScreenManager.AddScreen(new FinishScreen(this, MainResources.BrainPlayerWonFirst, Color.LawnGreen, false));
					SoundManager.Inst.PlaySound(SoundManager.Inst.Applause);
				}
				else
				{
					// The rating slot holds the highest LastPlayer2Mode value this level was won
					// at. It is raised and saved only when the new value is larger.
					if (Settings.Inst.LevelsRatings[LevelNumber] < Settings.Inst.LastPlayer2Mode)
					{
						Settings.Inst.LevelsRatings[LevelNumber] = Settings.Inst.LastPlayer2Mode;
						Settings.Inst.Save();
					}

					ScreenManager.AddScreen(new FinishScreen(this, MainResources.FirstPlayerWon, Color.LawnGreen, false));
					SoundManager.Inst.PlaySound(SoundManager.Inst.Applause);
				}
			}
			//Second Player Won
			else if (GameMap.Score2 > (GameMap.Score1 + _lastLeftScore))
			{
				//It Is Brain Mode Variant
				gameOver = true;
				if (Settings.Inst.LastPlayer2Mode == (int)Player2Mode.Player)
				{
					if (IsFreeOrTrial)
					{
						AdGameComponent.Current.Enabled = true;
					}

					ScreenManager.AddScreen(new FinishScreen(this, MainResources.BrainPlayerWonSecond, Color.LawnGreen, false));
					SoundManager.Inst.PlaySound(SoundManager.Inst.Applause);
				}
				else
				{
					// A loss only turns an unplayed slot (-1) into 0 and leaves any earned rating
					// alone.
					if (Settings.Inst.LevelsRatings[LevelNumber] == -1)
					{
						Settings.Inst.LevelsRatings[LevelNumber] = 0;
						Settings.Inst.Save();
					}

					ScreenManager.AddScreen(new FinishScreen(this, MainResources.FirstPlayerLoose, Color.Red, false));
					SoundManager.Inst.PlaySound(SoundManager.Inst.YouLose);
				}
			}

			if (gameOver)
			{
				//No Call OnGameOver
				IsFirstPlayerTurn = false;
				// Clearing both flags stops HandleInput from accepting further moves.
				IsSecondPlayerTurn = false;

				// LasPlayedLevel is raised on any finished game, won or lost.
				if (Settings.Inst.LasPlayedLevel < LevelNumber)
				{
					Settings.Inst.LasPlayedLevel = LevelNumber;
				}
			}
		}

		/// <summary>
		/// На данный момент используется после показа рекламы в случае если в бесплатной версии прошли уровень
		/// очищу всю память перед выходом и отключу рекламу
		/// </summary>
		public void ExitScreenWithAD()
		{
			// In free or trial builds, ads are disabled and removed before the screen exits.
			if (IsFreeOrTrial)
			{
				AdGameComponent.Current.Enabled = false;
				AdGameComponent.Current.RemoveAll();
			}
			ExitScreen();
		}

		/// <summary>
		/// Passes the turn to the second side and shows a half-second "Skipping" message. It does
		/// nothing when it is not the first side's turn.
		/// </summary>
		private void skipFirstPlayerTurn()
		{
			if (IsFirstPlayerTurn)
			{
				GameMap.MainGameScreen.IsFirstPlayerTurn = false;
				GameMap.MainGameScreen.IsSecondPlayerTurn = true;
				GameMap.MainGameScreen.ScreenManager.AddScreen(new MessageScreen(MainResources.Skipping,
					new Vector2(220, 60), TimeSpan.FromSeconds(0.5)));
			}
		}
		private void skipSecondPlayerTurn()
		{
			// The second side can skip only in two-person mode; against the AI this does nothing.
			if (!IsAIPlayerMode)
			{
				if (IsSecondPlayerTurn)
				{
					GameMap.MainGameScreen.IsSecondPlayerTurn = false;
					GameMap.MainGameScreen.IsFirstPlayerTurn = true;
					GameMap.MainGameScreen.ScreenManager.AddScreen(new MessageScreen(MainResources.Skipping,
						new Vector2(220, 60), TimeSpan.FromSeconds(0.5)));
				}
			}
		}

		/// <summary>
		/// Icons are rotated 90 degrees around their top-left corner, so a 30-pixel icon at x 315
		/// covers x 285 to 315, just left of the number at 320. Each text is drawn twice, black
		/// offset by one pixel, then in the text color.
		/// </summary>
		private void drawScores()
		{
			ScreenManager.SpriteBatch.Draw(CT_BrickFirst,
				new Rectangle(315, 5, SCORE_IMAGE_SIZE, SCORE_IMAGE_SIZE),
				null, Color.White, MathHelper.ToRadians(90), Vector2.Zero, SpriteEffects.None, 0);
			ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R16, GameMap.Score1.ToString(),
				new Vector2(320 + 1, 4), Color.Black);
			ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R16, GameMap.Score1.ToString(),
				new Vector2(320, 3), MainMenuScreen.DEFAULT_TEXT_COLOR);

			ScreenManager.SpriteBatch.Draw(CT_BrickSecond,
				new Rectangle(395, 5, SCORE_IMAGE_SIZE, SCORE_IMAGE_SIZE),
				null, Color.White, MathHelper.ToRadians(90), Vector2.Zero, SpriteEffects.None, 0);
			ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R16, GameMap.Score2.ToString(),
				new Vector2(400 + 1, 4), Color.Black);
			ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R16, GameMap.Score2.ToString(),
				new Vector2(400, 3), MainMenuScreen.DEFAULT_TEXT_COLOR);

			ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R16, String.Format("{0}: {1}", MainResources.Available, _lastLeftScore),
				new Vector2(450 + 1, 4), Color.Black);
			ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R16, String.Format("{0}: {1}", MainResources.Available, _lastLeftScore),
				new Vector2(450, 3), MainMenuScreen.DEFAULT_TEXT_COLOR);

			// Two-person mode mirrors the row at the bottom, rotated 180 degrees so each text runs
			// leftward and upward from its anchor.
			if (Settings.Inst.LastPlayer2Mode == (int)Player2Mode.Player)
			{
				ScreenManager.SpriteBatch.Draw(CT_BrickFirst,
					new Rectangle(535, 445, SCORE_IMAGE_SIZE, SCORE_IMAGE_SIZE),
					null, Color.White, MathHelper.ToRadians(90), Vector2.Zero, SpriteEffects.None, 0);
				ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R16, GameMap.Score1.ToString(),
					new Vector2(500 - 1, 477 - 1), Color.Black, MathHelper.ToRadians(180),
					Vector2.Zero, 1, SpriteEffects.None, 0);
				ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R16, GameMap.Score1.ToString(),
					new Vector2(500, 477), MainMenuScreen.DEFAULT_TEXT_COLOR,
					MathHelper.ToRadians(180), Vector2.Zero, 1, SpriteEffects.None, 0);

				ScreenManager.SpriteBatch.Draw(CT_BrickSecond,
					new Rectangle(455, 445, SCORE_IMAGE_SIZE, SCORE_IMAGE_SIZE),
					null, Color.White, MathHelper.ToRadians(90), Vector2.Zero, SpriteEffects.None, 0);
				ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R16, GameMap.Score2.ToString(),
					new Vector2(420 - 1, 477 - 1), Color.Black, MathHelper.ToRadians(180),
					Vector2.Zero, 1, SpriteEffects.None, 0);
				ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R16, GameMap.Score2.ToString(),
					new Vector2(420, 477), MainMenuScreen.DEFAULT_TEXT_COLOR,
					MathHelper.ToRadians(180), Vector2.Zero, 1, SpriteEffects.None, 0);

				ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R16, String.Format("{0}: {1}", MainResources.Available, _lastLeftScore),
					new Vector2(370 + 1, 477 - 1), Color.Black, MathHelper.ToRadians(180),
					Vector2.Zero, 1, SpriteEffects.None, 0);
				ScreenManager.SpriteBatch.DrawString(FontManager.Inst.R16, String.Format("{0}: {1}", MainResources.Available, _lastLeftScore),
					new Vector2(370, 477), MainMenuScreen.DEFAULT_TEXT_COLOR,
					MathHelper.ToRadians(180), Vector2.Zero, 1, SpriteEffects.None, 0);
			}
		}

	}
}
