/*
 * Drives the second brick as a computer opponent, one move per turn. The constructor builds a grid
 * of step elements for the map once. On each second-player turn, Update either continues along the
 * path saved in _lastTargetStep or recomputes paths with AIHelper. It then picks a target block
 * and moves the brick one step toward it, or skips the turn when no move is possible. The saved
 * target also lets the pause screen repaint or clear its highlight.
 */
using System;
using BlockPuzzle.Elements;
using BlockPuzzle.Enums;
using BlockPuzzle.Managers;
using BlockPuzzle.Resources;
using BlockPuzzle.Screens;
using Microsoft.Xna.Framework;

namespace BlockPuzzle.AI
{
	public class AIPlayer
	{
		private GameMap _gameMap;
		/// <summary>
		/// Built once from the map and refilled by AIHelper before each new target search.
		/// </summary>
		private AIStepElementsArray _aiSteps;
		/// <summary>
		/// End of the chosen path, whose steps link back through Previous toward the brick's start,
		/// so the path is read backwards; it is kept across turns so later turns can follow it
		/// without a new search.
		/// </summary>
		private AIStepElement _lastTargetStep;

		public AIPlayer(GameMap gameMap)
		{
			if (gameMap == null)
			{
				throw new ArgumentNullException("gameMap");
			}
			if (gameMap.BlockElements == null)
			{
				throw new ArgumentNullException("gameMap.BlockElements");
			}

			this._gameMap = gameMap;
			this._aiSteps = AIHelper.CreateAllStepElementsByGameMap(this._gameMap);
		}

		public void Update()
		{
			if (this._gameMap.MainGameScreen.IsSecondPlayerTurn == false)
			{
				return;
			}

			if ((DateTime.Now - this._gameMap.MainGameScreen.IsSecoundPlayerTurn_ChangeToTrueTime).TotalMilliseconds < 100) //Wait 0.1(s) to new frame start draw.
			{
				return;
			}

			//Try to use last target
			if(this.tryToUseLastTarget() == true)
			{
				// A step was taken on the saved path, so the turn ends without a new search.
				this._gameMap.MainGameScreen.IsSecondPlayerTurn = false;
				return;
			}

			this._gameMap.ClearAmbientLightColor();

			//Step 1: Update all step elements for second brick.
			AIHelper.CalculateAllOptimalPathsFromPointForBrick(this._gameMap, this._aiSteps, this._gameMap.SecondBrickElement, true);

			//Step 2: Find target block element.
			var targetBlockElement = AIHelper.FindTargetElement(this._gameMap, this._aiSteps);
			if (targetBlockElement == null) //Step 2*: try again with second moving state.
			{
				// The search is repeated with the last argument false only when the first pass
				// found no target.
				AIHelper.CalculateAllOptimalPathsFromPointForBrick(this._gameMap, this._aiSteps, this._gameMap.SecondBrickElement, false);
				targetBlockElement = AIHelper.FindTargetElement(this._gameMap, this._aiSteps);
			}

			if (targetBlockElement == null)
			{
				this.skipTurn();
				return;
			}
			else
			{
				if (Settings.Inst.ShowTargetOn == true && Settings.Inst.LastPlayer2Mode != (int)Player2Mode.Primitive)
				{
					targetBlockElement.AmbientLightColor = new Vector3(1, 0, 0);
				}
			}

			//Step 3: Move second brick to target position.
			this._lastTargetStep = this._aiSteps.Get(targetBlockElement.Coords.X, targetBlockElement.Coords.Y, BrickState.Vertical);
			// The target is looked up in the Vertical state only; a null step or a SequenceLength
			// of 1 means there is no usable path to it.
			if (this._lastTargetStep == null || this._lastTargetStep.SequenceLength == 1) //Move second brick to target position is impossible.
			{
				this.skipTurn();
				return;
			}

			//Step 4: First brick make all steps. When it is necessary, MakeStep() returns back second brick turn. 
			AIStepElement targetItem = this._lastTargetStep;
			AIStepElement item = targetItem;
			// Walks back to the start of the path while item trails one step behind, so item ends
			// on the step right after the start; e.g. for start A, then B, then target T, the loop
			// stops with targetItem A and item B, and B.MovementFromPrevious is the first move.
			while(targetItem.Previous != null)
			{
				item = targetItem;
				targetItem = targetItem.Previous;
			}

			// Cleared before Move, which may hand the turn back to the second brick.
			this._gameMap.MainGameScreen.IsSecondPlayerTurn = false;
			if (this._gameMap.SecondBrickElement.Move(item.MovementFromPrevious, true, false) == false)
			{
				this.skipTurn();
			}
		}

		/// <summary>
		/// Clears all highlights first, so a null colour only removes the old one; a colour is
		/// applied only while the target block exists with a non-zero Value.
		/// </summary>
		public void UpdateTargetBlockElementAmbientColor(Vector3? ambientColor)
		{
			this._gameMap.ClearAmbientLightColor();
			if (this._lastTargetStep != null && ambientColor.HasValue)
			{
				BlockElement blockElement = this._gameMap.GetBlockElementByCoords(this._lastTargetStep.Coords);
				if (blockElement != null && blockElement.Value != 0)
				{
					blockElement.AmbientLightColor = ambientColor;
				}
			}
		}

		/// <summary>
		/// Walks back from the saved target with item one step nearer the target than lastStep, and
		/// where lastStep matches the brick's coords and state, moves by item's movement; returns
		/// false with no saved target, or when its block is missing or has Value 0, so that Update
		/// searches again.
		/// </summary>
		private bool tryToUseLastTarget()
		{
			if (this._lastTargetStep == null)
			{
				return false;
			}

			var blockElement = this._gameMap.GetBlockElementByCoords(this._lastTargetStep.Coords);
			if (blockElement == null || blockElement.Value == 0)
			{
				return false;
			}

			bool result = false;
			AIStepElement lastStep = this._lastTargetStep;
			AIStepElement item = lastStep;
			while (lastStep != null)
			{
				if (lastStep.Coords == this._gameMap.SecondBrickElement.Coords && lastStep.State == this._gameMap.SecondBrickElement.State)
				{
					if (this._gameMap.SecondBrickElement.Move(item.MovementFromPrevious, true, false))
					{
						result = true;
					}
				}

				item = lastStep;
				lastStep = lastStep.Previous;
			}
			return result;
		}

		/// <summary>
		/// Ends the turn with no move, gives it to the first player and shows the skipping message
		/// for half a second.
		/// </summary>
		private void skipTurn()
		{
			this._gameMap.MainGameScreen.IsSecondPlayerTurn = false;
			this._gameMap.MainGameScreen.IsFirstPlayerTurn = true;

			this._gameMap.MainGameScreen.ScreenManager.AddScreen(new MessageScreen(MainResources.Skipping, new Vector2(220, 60), TimeSpan.FromSeconds(0.5)));
		}
	}
}
