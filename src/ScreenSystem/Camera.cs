/*
 * The camera of the 3D scenes: a position turned by yaw and pitch. A pitch of -pi/2 looks straight
 * down, with -Z at the top of the screen.
 */
#region Using Directives

using Microsoft.Xna.Framework;

#endregion

namespace BlockPuzzle.ScreenSystem
{
    public class Camera
    {
        #region Variables
        private readonly Game _game;
        #endregion

        #region Properties
        public Vector3 Position { get; set; }
        public float Pitch { get; set; }
        public float Yaw { get; set; }
        public float LinearSpeed { get; set; }
        public Vector3 TargetPosition { get; set; }

        /// <summary>
        /// Rebuilt from Yaw and Pitch on each read, with roll fixed at 0, so a change to either
        /// shows in the next ViewMatrix. With Yaw 0 and Pitch -pi/2, Forward turns from (0,0,-1) to
        /// (0,-1,0) and Up from (0,1,0) to (0,0,-1).
        /// </summary>
        private Matrix Rotation
        {
            get { return Matrix.CreateFromYawPitchRoll(Yaw, Pitch, 0); }
        }

        public Matrix ViewMatrix
        {
            get { return Matrix.CreateLookAt(Position, Position + Rotation.Forward, Rotation.Up); }
        }

        public Matrix ProjectionMatrix
        {
            // A 45-degree field of view whose aspect ratio is read from the viewport on each call.
            // Anything nearer than 1 unit or farther than 1000 units is clipped.
            get { return Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, _game.GraphicsDevice.Viewport.AspectRatio, 1, 1000); }
        }
        #endregion

        #region Constructor
        public Camera(Game game)
        {
            _game = game;
        }
        #endregion

        #region Public
        /// <summary>
        /// The Move methods step along the camera's own axes, not the world's. Looking straight
        /// down, MoveForward lowers the camera in Y.
        /// </summary>
        public void MoveRight(float distance)
        {
            Position += Rotation.Right * distance;
        }

        public void MoveUp(float distance)
        {
            Position += Rotation.Up * distance;
        }

        public void MoveForward(float distance)
        {
            Position += Rotation.Forward * distance;
        }
        #endregion
    }
}
