/*
 * Base for 3D scene objects. The constructor registers each new element with its owner screen, and
 * subclasses supply Draw. Update rebuilds WorldTransform from RotationMatrix, a rotation about a
 * pivot point and Position, so Position and the rotation values only take effect on the next
 * Update.
 */
using BlockPuzzle.ScreenSystem;
using Microsoft.Xna.Framework;

namespace BlockPuzzle.Elements
{
    public abstract class BaseElement3D
    {
        #region Properties...

        public BaseScreen OwnerScreen { get; set; }

        public Matrix WorldTransform { get; set; }

        public virtual Vector3 Position { get; set; }

        public Matrix RotationMatrix { get; set; }
        
        public virtual Vector3 PointRotation { get; set; }

        public virtual Vector3 PointRotationRelativePoint { get; set; }

        #endregion

        #region Constructor...

        public BaseElement3D(BaseScreen ownerScreen)
        {
            this.OwnerScreen = ownerScreen;
            this.WorldTransform = Matrix.Identity;

            ownerScreen.AddElement(this);

            this.RotationMatrix = Matrix.Identity;
        }

        #endregion

        #region Public functions...

        /// <param name="viewMatrix"></param>
        /// <param name="projectionMatrix"></param>
        public abstract void Draw(Matrix viewMatrix, Matrix projectionMatrix);

        public virtual void Update()
        {
            // XNA matrices multiply row vectors, so the leftmost factor applies first.
            // RotationMatrix turns the object in its own space. The element is then shifted by
            // -PointRotationRelativePoint, rotated X, then Y, then Z, shifted back, and finally
            // moved to Position. With a relative point of (0,0,5), the point (0,0,5) goes to the
            // origin before rotating and returns afterwards, so it stays fixed while everything
            // else turns around it.
            this.WorldTransform = this.RotationMatrix *
                                    Matrix.CreateTranslation(-this.PointRotationRelativePoint) *

                                    Matrix.CreateRotationX(this.PointRotation.X) *
                                    Matrix.CreateRotationY(this.PointRotation.Y) *
                                    Matrix.CreateRotationZ(this.PointRotation.Z) *
                                    Matrix.CreateTranslation(this.PointRotationRelativePoint) *
                                    Matrix.CreateTranslation(this.Position);
        }

        #endregion
    }
}
