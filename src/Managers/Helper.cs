/*
 * A lazily created singleton supplies a shared Random and the fixed set of four movement
 * directions. Static helpers read a jagged int array with DataContractSerializer and convert it to
 * a rectangular int[,]. SetModelTexture applies a texture, or no texture, to every BasicEffect in
 * a model.
 */
using BlockPuzzle.Enums;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.IO;

namespace BlockPuzzle.Managers
{
    public class Helper
    {
        private static Helper _inst;

        #region Properties...

        public static Helper Inst
        {
            get
            {
                // The instance is created on first access and reused afterwards.
                if (_inst == null)
                {
                    _inst = new Helper();
                }

                return _inst;
            }
        }

        public Random Random { get; private set; }

        public MovementDirection[] AllMovementDirections { get; private set; }

        #endregion

        #region Constructor...

        private Helper()
        {
            // Seeding from Environment.TickCount gives a different sequence on each run, and all
            // callers draw from this single generator.
            this.Random = new Random(Environment.TickCount);

            // Fixed order: Bottom, Left, Right, Top.
            this.AllMovementDirections = new MovementDirection[] { MovementDirection.Bottom,
                                                                    MovementDirection.Left,
                                                                    MovementDirection.Right,
                                                                    MovementDirection.Top};
        }

        #endregion

        #region Public functions...

        /// <param name="model"></param>
        /// <param name="texture"></param>
        public void SetModelTexture(Model model, Texture2D texture)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            foreach (ModelMesh mesh in model.Meshes)
            {
                for(int i = 0; i < mesh.Effects.Count; i++)
                {                    
                    BasicEffect effect = mesh.Effects[i] as BasicEffect;

                    if(effect != null)
                    {
                        // A null texture turns texturing off instead of leaving a previous texture
                        // in place.
                        if (texture != null)
                        {
                            effect.TextureEnabled = true;
                            effect.Texture = texture;
                        }
                        else
                        {
                            effect.TextureEnabled = false;
                        }
                    }
                }
            }
        }

        public static object Deserialize(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }

            var serialize = new System.Runtime.Serialization.DataContractSerializer(typeof(int[][]));
            // The stream is read as int[][]. If the data holds another type, "as" yields null and
            // the method returns null.
            object result = serialize.ReadObject(stream);

            stream.Close();

            // Returns object holding an int[,] or null, so callers must cast.
            return Helper.ConvertArrayOfArraysTo2DimArray(result as int[][]);
        }

        public static object Deserialize(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }

            var stream = new MemoryStream();
            stream.Write(bytes, 0, bytes.Length);
            // The stream is rewound to the start after writing, otherwise ReadObject would begin
            // at the end and find nothing.
            stream.Seek(0, SeekOrigin.Begin);

            var serialize = new System.Runtime.Serialization.DataContractSerializer(typeof(int[][]));
            object result = serialize.ReadObject(stream);

            stream.Close();

            return Helper.ConvertArrayOfArraysTo2DimArray(result as int[][]);
        }

        /// <param name="array"></param>
        /// <returns></returns>
        public static int[,] ConvertArrayOfArraysTo2DimArray(int[][] array)
        {
            if (array == null)
            {
                return null;
            }

            // The number of inner arrays becomes the row count.
            int first = array.Length;
            int? second = null;

            foreach (int[] current in array)
            {
                // The first inner array's length fixes the column count. Any later row with a
                // different length throws InvalidOperationException.
                if (second.HasValue == false)
                {
                    second = current.Length;
                }
                else
                {
                    if (second != current.Length)
                    {
                        throw new InvalidOperationException("Can't convert array of arrays to 2 Dim array. Dimensions are not same");
                    }
                }
            }

            // An empty outer array leaves the width unset, so it becomes 0 and the result is a 0×0
            // array.
            if (second.HasValue == false)
            {
                second = 0;
            }

            // For example, [[1,2,3],[4,5,6]] becomes int[2,3] with result[1,2] = 6.
            int[,] result = new int[first, second.Value];

            for (int i = 0; i < first; i++)
            {
                for (int j = 0; j < second; j++)
                {
                    result[i, j] = array[i][j];
                }
            }

            return result;
        }

        #endregion
    }
}
