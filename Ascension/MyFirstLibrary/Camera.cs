using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MyFirstLibrary
{
    /// <summary>
    /// A 2D camera looking at centre. Zoom below 1 shows more of the world. cameraArea is the world
    /// rectangle in view (plus any margin added to it), and the view is kept inside setBounds
    /// unless the bounds are empty.
    /// </summary>
    public class Camera
    {
        public Rectangle cameraArea;
        public Vector2 centre;

        Viewport viewport;
        float zoom = 1;
        float rotation = 0;
        float maxRotation = 0;
        Rectangle bounds = Rectangle.Empty;
        // cameraArea's size at zoom 1, and the size last given to cameraArea, so that a margin
        // added to cameraArea from outside is kept at every zoom.
        Point areaSize;
        Point areaSizeAtZoom;

        // Share of the distance to the goal covered each frame by the easing updates.
        const float easing = 0.1f;

        public Camera(Viewport viewport)
        {
            this.viewport = viewport;
            cameraArea = viewport.Bounds;
            areaSize = areaSizeAtZoom = cameraArea.Size;
            centre = cameraArea.Center.ToVector2();
        }

        public float getZoom { get { return zoom; } set { zoom = value; } }
        public Rectangle setBounds { get { return bounds; } set { bounds = value; } }
        /// <summary>
        /// The most the view tilts (radians) while it eases sideways.
        /// </summary>
        public float setmaxRotation { set { maxRotation = value; } }

        public Matrix getTransform
        {
            get
            {
                return Matrix.CreateTranslation(-centre.X, -centre.Y, 0) * Matrix.CreateRotationZ(rotation) *
                    Matrix.CreateScale(zoom, zoom, 1) * Matrix.CreateTranslation(viewport.Width * 0.5f, viewport.Height * 0.5f, 0);
            }
        }

        /// <summary>
        /// Snaps to the goal.
        /// </summary>
        public void update(Vector2 goal)
        {
            rotation = 0;
            moveTo(goal);
        }

        /// <summary>
        /// Eases toward the goal.
        /// </summary>
        public void movingUpdate(Vector2 goal)
        {
            movingUpdate(goal, 1);
        }

        /// <summary>
        /// Eases toward the goal, speed times as fast as movingUpdate(goal).
        /// </summary>
        public void movingUpdate(Vector2 goal, float speed)
        {
            Vector2 step = (goal - centre) * Math.Min(1, easing * speed);
            // Full tilt at a step of 10 units a frame.
            rotation = MathHelper.Clamp(step.X / 10 * maxRotation, -maxRotation, maxRotation);
            moveTo(centre + step);
        }

        /// <summary>
        /// Eases X toward the goal and snaps Y to it.
        /// </summary>
        public void movingUpdateXnormalUpdateY(Vector2 goal)
        {
            centre.Y = goal.Y;
            movingUpdate(goal);
        }

        void moveTo(Vector2 goal)
        {
            centre = goal;
            if (bounds != Rectangle.Empty)
            {
                centre.X = clampToBounds(centre.X, viewport.Width / zoom, bounds.Left, bounds.Right);
                centre.Y = clampToBounds(centre.Y, viewport.Height / zoom, bounds.Top, bounds.Bottom);
            }
            areaSize += cameraArea.Size - areaSizeAtZoom;
            areaSizeAtZoom = new Point((int)(areaSize.X / zoom), (int)(areaSize.Y / zoom));
            cameraArea = new Rectangle((int)centre.X - areaSizeAtZoom.X / 2, (int)centre.Y - areaSizeAtZoom.Y / 2, areaSizeAtZoom.X, areaSizeAtZoom.Y);
        }

        /// <summary>
        /// Keeps a view of the given length inside min..max, or centres it when it is longer.
        /// </summary>
        static float clampToBounds(float value, float length, float min, float max)
        {
            if (length >= max - min)
            {
                return (min + max) * 0.5f;
            }
            return MathHelper.Clamp(value, min + length * 0.5f, max - length * 0.5f);
        }
    }
}
