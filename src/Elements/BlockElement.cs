/*
 * One block of the board. A block shows its number on its texture; a taken block has the value 0
 * and shows none.
 */
#region Using Directives

using BlockPuzzle.Enums;
using BlockPuzzle.Managers;
using BlockPuzzle.ScreenSystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace BlockPuzzle.Elements
{
    public class BlockElement : ModelElement3D
    {
        #region Variables
        private Vector3 _defaultLightDirection = new Vector3(0, -1, -0.5f);
        private int _value;
        #endregion

        #region Properties
        public GameMap GameMap { get; private set; }

        /// <summary>
        /// Column and row on the map.
        /// </summary>
        public Point Coords { get; private set; }

        public BlockTp BEType { get; private set; }

        /// <summary>
        /// The points a brick takes when it comes to stand upright here; setting it shows the number.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                _value = value;
                Texture = GameMap.MainGameScreen.CT_Blocks[value];
            }
        }
        #endregion

        #region Constructor
        public BlockElement(BaseScreen ownerScreen, Model model, Texture2D texture, GameMap gameMap, Point coords, BlockTp type, int value)
            : base(ownerScreen, model, texture)
        {
            GameMap = gameMap;
            Coords = coords;
            BEType = type;
            Value = value;
        }
        #endregion

        #region Overrides
        protected override Vector3 GetLightDirection()
        {
            return _defaultLightDirection;
        }
        #endregion
    }
}
