/*
 * Draws an XNA Model through its BasicEffects. Assigning Model sizes a bone-transform buffer and
 * switches on default lighting for each BasicEffect. Each Draw copies the absolute bone transforms
 * and combines them with the inherited WorldTransform. It then overwrites the lighting with one
 * directional light, whose direction comes from GetLightDirection and whose diffuse colour comes
 * from AmbientLightColor, white when unset. It also applies Texture before drawing each mesh.
 * Effects that are not BasicEffect are left untouched but their meshes are still drawn.
 */
using BlockPuzzle.ScreenSystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace BlockPuzzle.Elements
{
    /// <summary>
    /// Base element that draws 3D model.
    /// </summary>
    public class ModelElement3D : BaseElement3D
    {
        private Model _model;
        /// <summary>
        /// Holds one absolute transform per bone and is filled again at the start of every Draw.
        /// </summary>
        private Matrix[] _transforms;
        /// <summary>
        /// Receives the AmbientLightColor of the last BasicEffect visited after
        /// EnableDefaultLighting.
        /// </summary>
        private Vector3 _defaultAmbientLightColor;

        #region Properties...

        public Model Model
        {
            get
            {
                return this._model;
            }
            private set
            {
                this._model = value;
                // The buffer is sized by bone count because CopyAbsoluteBoneTransformsTo fills one
                // slot per bone and Draw indexes it by mesh.ParentBone.Index.
                this._transforms = new Matrix[this._model.Bones.Count];

                // set a initial light source
                foreach (ModelMesh mesh in this.Model.Meshes)
                {
                    for (int i = 0; i < mesh.Effects.Count; i++)
                    {
                        BasicEffect effect = mesh.Effects[i] as BasicEffect;

                        if (effect != null)
                        {
                            effect.EnableDefaultLighting();
                            this._defaultAmbientLightColor = effect.AmbientLightColor;
                        }
                    }
                }
            }
        }

        public Texture2D Texture { get; set; }

        /// <summary>
        /// Despite its name, this value feeds DirectionalLight0.DiffuseColor in Draw. Null means
        /// white (1,1,1).
        /// </summary>
        public Vector3? AmbientLightColor { get; set; }

        #endregion

        #region Constructor...

        /// <param name="ownerScreen"></param>
        /// <param name="model"></param>
        /// <param name="texture"></param>
        public ModelElement3D(BaseScreen ownerScreen, Model model, Texture2D texture) : base(ownerScreen)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this.Model = model;            
            this.Texture = texture;            
        }

        #endregion

        #region Public functions...

        /// <returns></returns>
        protected virtual Vector3 GetLightDirection()
        {
            // Subclasses override this to aim the light. Draw normalizes the result, so only its
            // direction matters, not its length.
            return Vector3.Zero;
        }

        public override void Draw(Matrix viewMatrix, Matrix projectionMatrix)
        {
            // Bone transforms are absolute, so a mesh nested under several bones keeps its offset
            // inside the model.
            this._model.CopyAbsoluteBoneTransformsTo(this._transforms);

            foreach (ModelMesh mesh in this.Model.Meshes)
            {
                for (int i = 0; i < mesh.Effects.Count; i++)
                {
                    BasicEffect effect = mesh.Effects[i] as BasicEffect;

                    if (effect != null)
                    {
                        // set basic effect params
                        effect.World = this._transforms[mesh.ParentBone.Index] * this.WorldTransform;
                        effect.View = viewMatrix;
                        effect.Projection = projectionMatrix;

                        effect.PreferPerPixelLighting = false;

                        #region very important params - lighting

                        effect.LightingEnabled = true;
                        effect.DirectionalLight0.Enabled = true;

                        // Overwriting these values on every draw replaces whatever
                        // EnableDefaultLighting set in the Model setter.
                        effect.DirectionalLight0.Direction = Vector3.Normalize(GetLightDirection());
                        
                        effect.DirectionalLight0.DiffuseColor = this.AmbientLightColor.HasValue ? this.AmbientLightColor.Value : new Vector3(1, 1, 1);

                        // The ambient term is fixed at 0.66 grey on every draw, independent of the
                        // AmbientLightColor property.
                        effect.AmbientLightColor = new Vector3(0.66f, 0.66f, 0.66f);

                        #endregion

                        #region Texture staff...

                        // The effects belong to the Model, and one Model can be shared by many
                        // elements; GameMap gives every block the same block model. Because of
                        // this, texture and lighting are written again just before each mesh.Draw,
                        // so each element shows its own settings.
                        if (this.Texture != null)
                        {
                            effect.TextureEnabled = true;
                            effect.Texture = this.Texture;
                        }
                        else
                        {
                            effect.TextureEnabled = false;
                        }

                        #endregion
                    }
                }

                mesh.Draw();
            }
        }

        #endregion
    }
}
