/*
 * Turns a swipe into one of four directions by comparing the current touch position with the first
 * one.
 */
using System;
using BlockPuzzle.Enums;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace BlockPuzzle.Common
{
	public class TouchData
	{
		public TouchLocation FirstTouch { get; private set; }
		public TouchLocation CurrentTouch { get; set; }

		private const float SENSITIVITY_LEVEL = 20; //Minimum length for recognition. 20 default.

		public TouchData(TouchLocation firstTouch)
		{
			this.FirstTouch = firstTouch;
		}

		public MovementDirection MovementDirection
		{
			get
			{
				Vector2 direction = this.CurrentTouch.Position - this.FirstTouch.Position;
				if (direction.Length() < SENSITIVITY_LEVEL)
				{
					return MovementDirection.None;
				}

				direction.Normalize();

				// Travel under 20 units counts as no movement; otherwise the longer axis wins,
				// ties go horizontal, and negative Y means Top; e.g. a delta of (15, -30) has
				// length about 33.5 and gives Top.
				if (Math.Abs(direction.X) >= Math.Abs(direction.Y))
				{
					return direction.X < 0 ? MovementDirection.Left : MovementDirection.Right;
				}
				else
				{
					return direction.Y < 0 ? MovementDirection.Top : MovementDirection.Bottom;
				}
			}
		}

	}
}
