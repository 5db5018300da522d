/*
 * Draws a lit, textured triangle mesh: either a box built from sizes, or vertices and indices
 * supplied by the caller. Both constructors funnel into ctorHelper, which copies the data into
 * arrays, uploads them once to GPU buffers and prepares a BasicEffect. For each effect pass, Draw
 * then sets the camera matrices, binds the buffers, the element's WorldTransform and its chosen
 * debug texture, and issues one indexed draw.
 */
#region Using Directives

using System.Collections.Generic;
using BlockPuzzle.Managers;
using BlockPuzzle.ScreenSystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace BlockPuzzle.Elements
{
    public class VerticesElement3D : BaseElement3D
    {
        #region Variables
        private IndexBuffer _indexBuffer;
        /// <summary>
        /// Indices are 16-bit, so a mesh can address at most 65,536 vertices.
        /// </summary>
        private ushort[] _indices;

        private VertexBuffer _vertexBuffer;
        private VertexPositionNormalTexture[] _vertices;

        private BasicEffect _effect;

        /// <summary>
        /// Index into TextureModelManager.Inst.DebugTextures, read on every Draw; a value outside
        /// that array makes Draw throw.
        /// </summary>
        public int TextureIndex { get; set; }
        #endregion

        #region Constructor

        public VerticesElement3D(BaseScreen ownerScreen, Vector3 boxSizes)
            : base(ownerScreen)
        {
            var vertices = new List<VertexPositionNormalTexture>();
            var indices = new List<ushort>();
            // The shape collection fills the two empty lists, which are then handed on like
            // caller-supplied data.
            PrimitiveShapesCollection.Inst.GetBoxShapeMeshData(boxSizes, vertices, indices);

            ctorHelper(ownerScreen, vertices, indices);
        }

        public VerticesElement3D(BaseScreen ownerScreen, List<VertexPositionNormalTexture> vertices,
                                 List<ushort> indices)
            : base(ownerScreen)
        {
            ctorHelper(ownerScreen, vertices, indices);
        }

        private void ctorHelper(BaseScreen ownerScreen, List<VertexPositionNormalTexture> vertices, List<ushort> indices)
        {
            _vertices = new VertexPositionNormalTexture[vertices.Count];
            _indices = new ushort[indices.Count];
            // Copying means later edits to the caller's lists do not reach the buffers. The arrays
            // are kept for their lengths, which Draw uses.
            vertices.CopyTo(_vertices);
            indices.CopyTo(_indices);

            _vertexBuffer = new VertexBuffer(ownerScreen.ScreenManager.GraphicsDevice,
                                             typeof(VertexPositionNormalTexture), _vertices.Length,
                                             BufferUsage.WriteOnly);

            _indexBuffer = new IndexBuffer(ownerScreen.ScreenManager.GraphicsDevice, IndexElementSize.SixteenBits,
                                           _indices.Length, BufferUsage.WriteOnly);

            _vertexBuffer.SetData(_vertices);
            _indexBuffer.SetData(_indices);

            _effect = new BasicEffect(ownerScreen.ScreenManager.GraphicsDevice);
            _effect.EnableDefaultLighting();

            _effect.PreferPerPixelLighting = false;
            _effect.LightingEnabled = true;
            _effect.DirectionalLight0.Enabled = true;
            _effect.DirectionalLight0.Direction = Vector3.Normalize(new Vector3(1, -1, -1));
            _effect.DirectionalLight0.DiffuseColor = new Vector3(0.66f, 0.66f, 0.66f);
            _effect.AmbientLightColor = new Vector3(0.5f, 0.5f, 0.5f);

            _effect.TextureEnabled = true;
            // Adding one after Next keeps entry 0 of DebugTextures from being picked. With a Next
            // that returns values below its bound, five textures give an index from 1 to 4.
            TextureIndex = Helper.Inst.Random.Next(TextureModelManager.Inst.DebugTextures.Length - 1) + 1;

        }

        #endregion

        #region Overrides

        public override void Draw(Matrix viewMatrix, Matrix projectionMatrix)
        {
            _effect.View = viewMatrix;
            _effect.Projection = projectionMatrix;
            
            _effect.PreferPerPixelLighting = false;
            _effect.SpecularColor = new Vector3(1, 1, 1);
            _effect.SpecularPower = 10;

            // Loop through and render each effect pass.
            for (int i = 0; i < _effect.CurrentTechnique.Passes.Count; i++)
            {
                // Set the world position
                _effect.World = WorldTransform;
                _effect.Texture = TextureModelManager.Inst.DebugTextures[TextureIndex];

                OwnerScreen.ScreenManager.GraphicsDevice.SetVertexBuffer(_vertexBuffer);
                OwnerScreen.ScreenManager.GraphicsDevice.Indices = _indexBuffer;

                // Start the effect
                _effect.CurrentTechnique.Passes[i].Apply();
                // A triangle list uses three indices per triangle, so the primitive count is the
                // index count divided by three; for example, 36 indices draw 12 triangles.
                OwnerScreen.ScreenManager.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, _vertices.Length, 0, _indices.Length / 3);
            }
        }
        #endregion
    }
}
