using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MyFirstLibrary
{
    public static class Helper
    {
        /// <summary>
        /// The angle measured clockwise from straight up (screen Y points down).
        /// </summary>
        public static float VectorToAngle(Vector2 vector)
        {
            return (float)Math.Atan2(vector.X, -vector.Y);
        }

        /// <summary>
        /// The unit vector for an angle measured clockwise from straight up.
        /// </summary>
        public static Vector2 AngleToVector(float angle)
        {
            return new Vector2((float)Math.Sin(angle), -(float)Math.Cos(angle));
        }

        /// <summary>
        /// The text without the characters the font cannot draw, so it can be measured and drawn.
        /// A cancelled entry (null) stays null.
        /// </summary>
        public static string getFontSaveString(SpriteFont font, string text)
        {
            if (text == null)
            {
                return null;
            }
            StringBuilder save = new StringBuilder();
            foreach (char c in text)
            {
                if (font.Characters.Contains(c))
                {
                    save.Append(c);
                }
            }
            return save.ToString();
        }
    }

    public static class RectangleExtensions
    {
        /// <summary>
        /// How far rectangle a overlaps b on each axis, signed as the move that pushes a out of b:
        /// negative Y when a is above b, negative X when a is left of b. Zero when they do not
        /// overlap.
        /// </summary>
        public static Vector2 GetIntersectionDepth(this Rectangle a, Rectangle b)
        {
            Vector2 distance = new Vector2(a.X - b.X + (a.Width - b.Width) / 2f, a.Y - b.Y + (a.Height - b.Height) / 2f);
            Vector2 minDistance = new Vector2(a.Width + b.Width, a.Height + b.Height) / 2;
            if (Math.Abs(distance.X) >= minDistance.X || Math.Abs(distance.Y) >= minDistance.Y)
            {
                return Vector2.Zero;
            }
            return new Vector2(distance.X > 0 ? minDistance.X - distance.X : -minDistance.X - distance.X,
                distance.Y > 0 ? minDistance.Y - distance.Y : -minDistance.Y - distance.Y);
        }
    }
}
