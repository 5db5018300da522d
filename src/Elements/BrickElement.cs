using System;

using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BlockPuzzle.ScreenSystem;
using BlockPuzzle.Managers;
using BlockPuzzle.Enums;
using BlockPuzzle.MathHelpers;

namespace BlockPuzzle.Elements
{
	/// <summary>
	/// Изображение кирпичика в 3d
	/// </summary>
	public class BrickElement: ModelElement3D
	{
		/// <summary>
		/// Время анимации перехода в миллисекундах
		/// </summary>
		private const Single TRANSITION_TIME_MS = 200;

		/// <summary>
		/// Признак идет переход кирпичика
		/// </summary>
		private Boolean _isBrickTransition = false;
		/// <summary>
		/// Время начала перехода
		/// </summary>
		private DateTime _brickTransitionStartDT;
		/// <summary>
		/// Начальный угол перехода
		/// </summary>
		private Vector3 _brickTransitionStartRotation;
		/// <summary>
		/// Конечный угол перехода
		/// </summary>
		private Vector3 _brickTransitionFinishRotation;
		/// <summary>
		/// Делегат по окончании перехода
		/// </summary>
		private EventHandler _brickTransitionFinishDelegate;

		/// <summary>
		/// Основная карта
		/// </summary>
		public GameMap GameMap { get; set; }
		/// <summary>
		/// Угол поворта до lerft
		/// </summary>
		private Vector3 _rightRotatedAngels = new Vector3(0, 0, MathHelper.PiOver2);
		/// <summary>
		/// Угол поворота до top
		/// </summary>
		private Vector3 _bottomRotatedAngels = new Vector3(MathHelper.PiOver2, 0, 0);
		/// <summary>
		/// Направление света
		/// </summary>
		private Vector3 _defaultLightDirection = new Vector3(0, -1, -0.5f);
		/// <summary>
		/// Координаты кирпичика
		/// </summary>
		public Point Coords { get; set; }
		/// <summary>
		/// Состояние кирпичика
		/// </summary>
		public BrickState State { get; set; }

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="ownerScreen">Экран на котором кирпич выводится</param>
		/// <param name="model">Модель кирпичика</param>
		/// <param name="texture">Текстура кирпичика</param>
		/// <param name="gameMap">Карта основного экрана</param>
		/// <param name="mapCoords">Координаты кирпичика на карте</param>		
		public BrickElement(BaseScreen ownerScreen, Model model, Texture2D texture, GameMap gameMap, Point mapCoords) :
			base(ownerScreen, model, texture)
		{
			if ( gameMap == null )
			{
				throw new ArgumentNullException("gameMap");
			}

			this.GameMap = gameMap;
			this.Coords = mapCoords;
		}
		/// <summary>
		/// Позиция на карте
		/// </summary>
		public override Vector3 Position
		{
			get
			{
				Vector2 position = GameMap.GetBlockPositionByCoords(this.Coords);

				if ( this.State == BrickState.HorzRight)
				{
					return new Vector3(position.X + 5f, 6f, position.Y);
				}
				else if ( this.State == BrickState.HorzBottom )
				{
					return new Vector3(position.X, 6f, position.Y + 5f);
				}
				else
				{
					return new Vector3(position.X, 11f, position.Y);
				}
			}
			set
			{
				base.Position = value;
			}
		}
		/// <summary>
		/// Точка вокруг которой вращать
		/// </summary>
		public override Vector3 PointRotationRelativePoint
		{
			get
			{
				if ( _isBrickTransition )
				{
					return base.PointRotationRelativePoint;
				}
				else
				{
					return Vector3.Zero;
				}
			}
			set
			{
				base.PointRotationRelativePoint = value;
			}
		}
		/// <summary>
		/// Вернуть направление источника света
		/// </summary>
		/// <returns></returns>
		protected override Vector3 GetLightDirection()
		{
			return _defaultLightDirection;
		}
		/// <summary>
		/// Обновление состояния
		/// </summary>
		public override void Update()
		{
			base.Update();

			if ( _isBrickTransition )
			{
				Single percentage = (Single)( ( DateTime.Now - this._brickTransitionStartDT).TotalMilliseconds/TRANSITION_TIME_MS );

				if ( percentage > 1 )
				{
					percentage = 1;
				}
				
				PointRotation = new Vector3(
					MathHelper.WrapAngle(_brickTransitionStartRotation.X + ( _brickTransitionFinishRotation.X - _brickTransitionStartRotation.X  )*percentage),
					MathHelper.WrapAngle(_brickTransitionStartRotation.Y + ( _brickTransitionFinishRotation.Y - _brickTransitionStartRotation.Y )*percentage),
					MathHelper.WrapAngle(_brickTransitionStartRotation.Z + ( _brickTransitionFinishRotation.Z - _brickTransitionStartRotation.Z )*percentage)
					);

				if ( percentage ==  1 )
				{
					if ( _brickTransitionFinishDelegate == null )
					{
						throw new InvalidOperationException("_brickTransitionFinishDelegate is not specified");
					}

					_brickTransitionFinishDelegate(this, new EventArgs());
				}
			}
		}
		/// <summary>
		/// Перевести кирпичика в заданном направлении
		/// </summary>
		/// <param name="direction">Напраление</param>
		/// <returns></returns>
		public Boolean Move(MovementDirection direction, Boolean setFirstPlayerTurn, Boolean setSecoundPlayerTurn)
		{
			// проверить корректность перехода
			if ( !ValidateBrickMovement(direction, true) )
			{
				return false;
			}

			if ( direction == MovementDirection.Left )
			{
				return MoveLeft(setFirstPlayerTurn, setSecoundPlayerTurn);
			}
			else if ( direction == MovementDirection.Right )
			{
				return MoveRight(setFirstPlayerTurn, setSecoundPlayerTurn);
			}
			else if ( direction == MovementDirection.Top )
			{
				return MoveTop(setFirstPlayerTurn, setSecoundPlayerTurn);
			}
			else if ( direction == MovementDirection.Bottom )
			{
				return MoveBottom(setFirstPlayerTurn, setSecoundPlayerTurn);
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Перевести кирпичик влево
		/// </summary>
		/// <returns></returns>
		public Boolean MoveLeft(Boolean setFirstPlayerTurn, Boolean setSecoundPlayerTurn)
		{
			if ( false == ValidateBrickMovement(MovementDirection.Left, true) )
			{
				return false;
			}

			// начать смещение влево
			{
				_isBrickTransition = true;

				_brickTransitionStartDT = DateTime.Now;

				// перейти влево
				_brickTransitionStartRotation = Vector3.Zero;
				_brickTransitionFinishRotation = _rightRotatedAngels;
							
				PointRotationRelativePoint = getRelativePointRotation(0 /* left */);
				
				_brickTransitionFinishDelegate = (s,e) =>
				{
					_isBrickTransition = false;

					// сгруппировать поворот
					{
						RotationMatrix *= Matrix.CreateRotationX(PointRotation.X) *
										Matrix.CreateRotationY(PointRotation.Y) *
										Matrix.CreateRotationZ(PointRotation.Z);

						PointRotation = Vector3.Zero;
						PointRotationRelativePoint = Vector3.Zero;
					}

					// обновить позицию
					UpdateStateAndCoordsAfterMooving((BrickElement)s, MovementDirection.Left, setFirstPlayerTurn, setSecoundPlayerTurn);
					// обновить подсчет очков
					((BrickElement)s).GameMap.UpdateBrickScore(((BrickElement)s));
				}; 
				
			}

			return true;
		}
		/// <summary>
		/// Перевести кирпичик вверх
		/// </summary>
		/// <returns></returns>
		public Boolean MoveTop(Boolean setFirstPlayerTurn, Boolean setSecoundPlayerTurn)
		{
			if ( false == ValidateBrickMovement(MovementDirection.Top, true) )
			{
				return false;
			}

			// начать смещение вверх
			{
				_isBrickTransition = true;

				_brickTransitionStartDT = DateTime.Now;

				// перейти вверх
				_brickTransitionStartRotation = Vector3.Zero;
				_brickTransitionFinishRotation = -_bottomRotatedAngels;

				PointRotationRelativePoint = getRelativePointRotation(1 /* top */);
				
				_brickTransitionFinishDelegate = (s,e) =>
				{
					_isBrickTransition = false;

					// сгруппировать поворот
					{
						RotationMatrix *= Matrix.CreateRotationX(PointRotation.X) *
										Matrix.CreateRotationY(PointRotation.Y) *
										Matrix.CreateRotationZ(PointRotation.Z);

						PointRotation = Vector3.Zero;
						PointRotationRelativePoint = Vector3.Zero;
					}

					// обновить позицию
					UpdateStateAndCoordsAfterMooving((BrickElement)s, MovementDirection.Top, setFirstPlayerTurn, setSecoundPlayerTurn);
					// обновить подсчет очков
					((BrickElement)s).GameMap.UpdateBrickScore(((BrickElement)s));
				};
			}

			return true;
		}
		/// <summary>
		/// Перевести кирпичик вправо
		/// </summary>
		/// <returns></returns>
		public Boolean MoveRight(Boolean setFirstPlayerTurn, Boolean setSecoundPlayerTurn)
		{
			if ( false == ValidateBrickMovement(MovementDirection.Right, true) )
			{
				return false;
			}

			// начать смещение вправо
			{
				_isBrickTransition = true;

				_brickTransitionStartDT = DateTime.Now;

				// перейти вправо
				_brickTransitionStartRotation = Vector3.Zero;
				_brickTransitionFinishRotation = -_rightRotatedAngels;
							
				PointRotationRelativePoint = getRelativePointRotation(2 /* right */);
				
				_brickTransitionFinishDelegate = (s,e) =>
				{
					_isBrickTransition = false;

					// сгруппировать поворот
					{
						RotationMatrix *= Matrix.CreateRotationX(PointRotation.X) *
										Matrix.CreateRotationY(PointRotation.Y) *
										Matrix.CreateRotationZ(PointRotation.Z);

						PointRotation = Vector3.Zero;
						PointRotationRelativePoint = Vector3.Zero;

					}

					// обновить позицию
					UpdateStateAndCoordsAfterMooving((BrickElement)s, MovementDirection.Right, setFirstPlayerTurn, setSecoundPlayerTurn);
					// обновить подсчет очков
					((BrickElement)s).GameMap.UpdateBrickScore(((BrickElement)s));
				};
			}

			return true;
		}
		/// <summary>
		/// Перевести кирпичик вниз
		/// </summary>
		/// <returns></returns>
		public Boolean MoveBottom(Boolean setFirstPlayerTurn, Boolean setSecoundPlayerTurn)
		{
			if ( false == ValidateBrickMovement(MovementDirection.Bottom, true) )
			{
				return false;
			}

			// начать смещение вниз
			{
				_isBrickTransition = true;

				_brickTransitionStartDT = DateTime.Now;

				// перейти вниз
				_brickTransitionStartRotation = Vector3.Zero;
				_brickTransitionFinishRotation = _bottomRotatedAngels;
								
				PointRotationRelativePoint = getRelativePointRotation(3 /* bottom */);
				
				_brickTransitionFinishDelegate = (s,e) =>
				{
					_isBrickTransition = false;

					// сгруппировать поворот
					{
						RotationMatrix *= Matrix.CreateRotationX(PointRotation.X) *
										Matrix.CreateRotationY(PointRotation.Y) *
										Matrix.CreateRotationZ(PointRotation.Z);

						PointRotation = Vector3.Zero;
						PointRotationRelativePoint = Vector3.Zero;
					}

					// обновить позицию
					UpdateStateAndCoordsAfterMooving(((BrickElement)s), MovementDirection.Bottom, setFirstPlayerTurn, setSecoundPlayerTurn);
					// обновить подсчет очков
					((BrickElement)s).GameMap.UpdateBrickScore(((BrickElement)s));
				};
			}

			return true;
		}
		/// <summary>
		/// Если элемент может перейти в заданном направлении, то вернуть True
		/// </summary>
		/// <returns></returns>
		public Boolean ValidateBrickMovement(MovementDirection direction, Boolean checkOtherBrick)
		{
			return BrickElement.ValidateBrickMovement(this.GameMap, this, this.State, this.Coords, direction, checkOtherBrick);
		}
		/// <summary>
		/// Вращать можно только вокруг одной из 8 точек.
		/// 4 нижних - когда с краю вертикальная премия. например она повернута и направлена влево, то вращать нужно только вокруг правой дальней нижней точки.
		/// 4 верхних - вращать нужно вокруг верхней ближней правой точки по повороту.
		/// </summary>
		/// <param name="type">0 - left, 1 - top, 2 - right, 3 - bottom</param>
		/// <returns></returns>
		private Vector3 getRelativePointRotation(Int32 type)
		{
			Single brickSize = 10f;

			Single brickHalfSize = brickSize/2;
			Single checkHelperConst = brickSize/8;

			// точки на торцах кирпичика
			Vector3[] downPoints = new Vector3[]
			{
				new Vector3(-brickHalfSize, -brickSize, 0),
				new Vector3(0, -brickSize, -brickHalfSize),
				new Vector3(brickHalfSize, -brickSize, 0),
				new Vector3(0, -brickSize, brickHalfSize),
				new Vector3(-brickHalfSize, +brickSize, 0),
				new Vector3(0, +brickSize, -brickHalfSize),
				new Vector3(brickHalfSize, +brickSize, 0),
				new Vector3(0, +brickSize, brickHalfSize),
			};
			// верхние четыре
			Vector3[] upPoints = new Vector3[]{
				new Vector3(-brickHalfSize, 0, -brickHalfSize), 
				new Vector3(brickHalfSize, 0, -brickHalfSize), 
				new Vector3(brickHalfSize, 0, brickHalfSize),
				new Vector3(-brickHalfSize, 0, brickHalfSize),
			};
			Vector3[] points;
			if ( this.State == BrickState.Vertical )
			{
				points = downPoints;
			}
			else
			{
				if ( type == 0 /* left */ || type == 2 /* right */ )
				{
					points = this.State == BrickState.HorzRight ? downPoints : upPoints;
				}
				else if ( type == 1 /* up */ || type == 3 /* bottom */ )
				{
					points = this.State == BrickState.HorzRight ? upPoints : downPoints;	
				}
				else
				{
					throw new InvalidOperationException("getRelativePointRotationLeft: invalid type");
				}
			}

			// проверить условия
			foreach ( Vector3 currentPoint in points )
			{
				// перевести текущую точку в новую точку
				Matrix newMatrix = (Matrix.CreateTranslation( currentPoint ))*RotationMatrix;

				Vector3 scale;
				Quaternion rotation;
				Vector3 translation;
				newMatrix.Decompose(out scale, out rotation, out translation);

				// точка должна находиться снизу кирпичика
				if ( translation.Y <= -brickSize/4 )
				{
					if ( type == 0 /*left*/ )
					{
						if ( translation.X < 0 && Math.Abs(translation.X) > checkHelperConst )
						{
							return translation;
						}
					}
					else if ( type == 1 /*up*/ )
					{
						if ( translation.Z < 0 && Math.Abs(translation.Z) > checkHelperConst )
						{
							return translation;
						}
					}
					else if ( type == 2 /* right */ )
					{
						if ( translation.X > 0 && Math.Abs(translation.X) > checkHelperConst )
						{
							return translation;
						}
					}
					else if ( type == 3 /* bottom */ )
					{
						if ( translation.Z > 0 && Math.Abs(translation.Z) > checkHelperConst )
						{
							return translation;
						}
					}
					else
					{
						throw new InvalidOperationException("getRelativePointRotationLeft: invalid type");
					}
				}
			}

			throw new InvalidOperationException("getRelativePointRotationLeft: can't find appropriate point.(???????)");	
		}
		/// <summary>
		/// Вернуть ближайший угол в заданном направлении с точностью POiOn2.
		/// </summary>
		/// <returns></returns>
		private Single getNextPIon2Angle(Single angle, Boolean isclockwise)
		{
			PreciseAngle preciseAngle = this.getPreciseAngleCode(angle);
			if ( preciseAngle == PreciseAngle.P_PI )
			{
				return isclockwise == false ? (( 2*MathHelper.Pi )*3 / 4) : MathHelper.PiOver2;
			}
			else if ( preciseAngle == PreciseAngle.N_PI )
			{
				return isclockwise == false ? -MathHelper.PiOver2 : (-2*MathHelper.Pi*3/4);
			}
			else if ( preciseAngle == PreciseAngle.P_PI2 )
			{
				return isclockwise == false ? (MathHelper.Pi) : 0;
			}
			else if ( preciseAngle == PreciseAngle.ZERO)
			{
				return isclockwise == false ? (MathHelper.PiOver2) : -MathHelper.PiOver2;
			}
			else if ( preciseAngle == PreciseAngle.N_PI2 )
			{
				return isclockwise == false ? 0 : -MathHelper.Pi;
			}
			else
			{
				throw new InvalidOperationException("angle error");
			}
		}
		/// <summary>
		/// Вернуть точное значение угла ( вернуть кратный pi/2 )
		/// </summary>
		/// <param name="angle"></param>
		/// <returns></returns>
		private Single getPreciseAngle(Single angle)
		{
			PreciseAngle preciseAngle = this.getPreciseAngleCode(angle);
			switch ( preciseAngle )
			{
				case PreciseAngle.N_PI: return -MathHelper.Pi;
				case PreciseAngle.N_PI2: return -MathHelper.PiOver2;
				case PreciseAngle.P_PI: return MathHelper.Pi;
				case PreciseAngle.P_PI2: return MathHelper.PiOver2;
				default: return 0;
			}
		}
		/// <summary>
		/// Вернуть код точности для заданного угла
		/// </summary>
		/// <param name="angle"></param>
		/// <returns></returns>
		private PreciseAngle getPreciseAngleCode(Single angle)
		{
			Single wrappedAngle = MathHelper.WrapAngle(angle);
			if ( wrappedAngle >= (Math.PI*3/4) )
			{
				return PreciseAngle.P_PI;
			}
			else if ( wrappedAngle <= (-(Math.PI*3/4)) )
			{
				return PreciseAngle.N_PI;
			}
			else if ( wrappedAngle >= ((Math.PI/2)/2) &&  wrappedAngle <= (Math.PI*3/4) )
			{
				return PreciseAngle.P_PI2; 
			}
			else if ( wrappedAngle >= ((-Math.PI/2)/2) &&  wrappedAngle <= +(Math.PI/2)/2  )
			{
				return PreciseAngle.ZERO;
			}
			else if ( wrappedAngle >= (-(Math.PI*3/4)) &&  wrappedAngle <= ((-Math.PI/2)/2) )
			{
				return PreciseAngle.N_PI2;
			}
			else
			{
				throw new InvalidOperationException("angle error");
			}
		}

		/// <summary>
		/// Если кирпичик может перейти в указанном состоянии, то вернуть true
		/// </summary>
		/// <param name="brick"></param>
		/// <param name="direction"></param>
		/// <param name="checkOtherBrick">Проверить на основной карте</param>
		/// <returns></returns>
		public static Boolean ValidateBrickMovement(GameMap gameMap, BrickElement brick, BrickState stateFrom, Point coordsFrom, MovementDirection direction, Boolean checkOtherBrick)
		{
			BrickState outState;
			Point outCoords;

			return BrickElement.ValidateBrickMovement(gameMap, brick, stateFrom, coordsFrom, direction, checkOtherBrick, out outState, out outCoords);
		}
		/// <summary>
		/// Если кирпичик может перейти в указанном состоянии, то вернуть true
		/// </summary>
		/// <param name="brick"></param>
		/// <param name="direction"></param>
		/// <param name="checkOtherBrick">Проверить на основной карте</param>
		/// <returns></returns>
		public static Boolean ValidateBrickMovement(GameMap gameMap, BrickElement brick, BrickState stateFrom, Point coordsFrom, MovementDirection direction, Boolean checkOtherBrick, out BrickState outState, out Point outCoords)
		{
			if ( gameMap == null )
			{
				throw new ArgumentNullException("gameMap");
			}
			if ( brick == null )
			{
				throw new ArgumentNullException("brick");
			}

			GetStateAndCoordsAfterMooving(stateFrom, coordsFrom, direction,	out outState, out outCoords);
			
			Point[] occupiesCoords = BrickElement.GetOccupyCoords(outState, outCoords);
			return gameMap.CanBrickOccupyCoords(brick, occupiesCoords, checkOtherBrick);
		}
		/// <summary>
		/// Вернуть координаты, которые занимает кирпичик
		/// </summary>
		/// <param name="brick"></param>
		/// <returns></returns>
		public static Point[] GetOccupyCoords(BrickElement brick)
		{
			if ( brick == null )
			{
				throw new ArgumentNullException("brick");
			}

			return BrickElement.GetOccupyCoords(brick.State, brick.Coords);
		}
		/// <summary>
		/// Вернуть координаты, которые занимает данный тип текущего кирпичика
		/// </summary>
		/// <param name="coords"></param>
		/// <returns></returns>
		public static Point[] GetOccupyCoords(BrickState brickState, Point coords)
		{
			if ( brickState == BrickState.HorzRight )
			{
				return new Point[]{ coords, new Point(coords.X + 1, coords.Y) };
			}
			else if ( brickState == BrickState.HorzBottom )
			{
				return new Point[]{ coords, new Point(coords.X, coords.Y + 1) };
			}
			else
			{
				return new Point[]{ coords };
			}
		}
		/// <summary>
		/// Обновить состояние и Координаты кирпичика после перехода
		/// </summary>
		/// <param name="brick"></param>
		/// <param name="moveDirection"></param>
		public static void UpdateStateAndCoordsAfterMooving(BrickElement brick, MovementDirection moveDirection, Boolean setFirstPlayerTurn, Boolean setSecoundPlayerTurn)
		{
			if ( brick == null )
			{
				throw new ArgumentNullException("brick");
			}

			BrickState newState;
			Point newCoords;
			BrickElement.GetStateAndCoordsAfterMooving(brick.State, brick.Coords, moveDirection, out newState, out newCoords);

			brick.State = newState;
			brick.Coords = newCoords;

			// выставить ход
			if ( setFirstPlayerTurn == true )
			{
				if ( Settings.Inst.LastPlayer2Mode == (int)Player2Mode.Player )
				{
					// играть кирпич
					if ( brick.State == BrickState.Vertical )
					{
						// играть вертикальный кирпич
						SoundManager.Inst.PlayBrickHitVert();
					}
					else 
					{
						// играть горизонтальный кирпич
						SoundManager.Inst.PlayBrickHitHorz();
					}
				}
				brick.GameMap.MainGameScreen.IsFirstPlayerTurn = true;
			}
			if ( setSecoundPlayerTurn == true )
			{
				// играть кирпич
				if ( brick.State == BrickState.Vertical )
				{
					// играть вертикальный кирпич
					SoundManager.Inst.PlayBrickHitVert();
				}
				else 
				{
					// играть горизонтальный кирпич
					SoundManager.Inst.PlayBrickHitHorz();
				}
				brick.GameMap.MainGameScreen.IsSecondPlayerTurn = true;
			}
		}
		/// <summary>
		/// Вернуть состояние и позицию кирпича после перехода в заданном направлении
		/// </summary>
		/// <param name="brickState"></param>
		/// <param name="coords"></param>
		/// <param name="moveDirection"></param>
		/// <param name="outBrickState"></param>
		/// <param name="outCoords"></param>
		public static void GetStateAndCoordsAfterMooving(BrickState brickState, Point coords, MovementDirection moveDirection, 
															out BrickState outBrickState, out Point outCoords)
		{
			if ( moveDirection == MovementDirection.Left )
			{
				if ( brickState == BrickState.HorzRight )
				{
					outBrickState = BrickState.Vertical;
					outCoords = new Point(coords.X - 1, coords.Y);
				}
				else if ( brickState == BrickState.HorzBottom )
				{
					outBrickState = brickState;
					outCoords = new Point(coords.X - 1, coords.Y);
				}
				else
				{
					outBrickState = BrickState.HorzRight;
					outCoords = new Point(coords.X - 2, coords.Y);
				}
			}
			else if ( moveDirection == MovementDirection.Top )
			{
				if ( brickState == BrickState.HorzRight )
				{
					outBrickState = brickState;
					outCoords = new Point(coords.X, coords.Y - 1);
				}
				else if ( brickState == BrickState.HorzBottom )
				{
					outBrickState = BrickState.Vertical;
					outCoords = new Point(coords.X, coords.Y - 1);
				}
				else
				{
					outBrickState = BrickState.HorzBottom;
					outCoords = new Point(coords.X, coords.Y - 2);
				}
			}
			else if ( moveDirection == MovementDirection.Right )
			{
				if ( brickState == BrickState.HorzRight )
				{
					outBrickState = BrickState.Vertical;
					outCoords = new Point(coords.X + 2, coords.Y);
				}
				else if ( brickState == BrickState.HorzBottom )
				{
					outBrickState = brickState;
					outCoords = new Point(coords.X + 1, coords.Y);
				}
				else
				{
					outBrickState = BrickState.HorzRight;
					outCoords = new Point(coords.X + 1, coords.Y);
				}
			}
			else if ( moveDirection == MovementDirection.Bottom )
			{
				if ( brickState == BrickState.HorzRight )
				{
					outBrickState = brickState;
					outCoords = new Point(coords.X, coords.Y + 1);
				}
				else if ( brickState == BrickState.HorzBottom )
				{
					outBrickState = BrickState.Vertical;
					outCoords = new Point(coords.X, coords.Y + 2);
				}
				else
				{
					outBrickState = BrickState.HorzBottom;
					outCoords = new Point(coords.X, coords.Y + 1);
				}
			}
			else
			{
				outBrickState = brickState;
				outCoords = coords;
			}
		}
	}
}
