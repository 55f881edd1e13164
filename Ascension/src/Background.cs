/*
 * Loads a full-screen backdrop and a sprite sheet, then animates the sheet by stepping its source
 * rectangle one quarter-width frame every 128 ms of game time. draw paints the backdrop at the
 * origin and the current frame over it, inside its own Begin/End pair. loadContent must run before
 * update or draw, because both read the textures and rectangles it sets.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Ascension
{
    public static class Background
    {
        static Texture2D texture;

        static Texture2D reflection;
        static int index = 0;
        static Vector2 reflectionPos;
        static Rectangle reflectionSource;
        static float timer = 0;

        public static void loadContent(ContentManager Content)
        {
            Background.texture = Content.Load<Texture2D>("Background/background3");
            Background.reflection = Content.Load<Texture2D>("Background/reflect");
            // The sheet is split into four equal frames side by side; a 512-pixel-wide sheet, for
            // example, gives 128-pixel frames.
            Background.reflectionSource = new Rectangle(0, 0, reflection.Width / 4, reflection.Height);
            // Centres the frame horizontally on x = 1008; with 128-pixel frames the left edge
            // lands at 944.
            Background.reflectionPos.X = 1008 - Background.reflectionSource.Width / 2;
            Background.reflectionPos.Y = 550;
        }

        public static void update(GameTime gameTime)
        {
            Background.timer -= gameTime.ElapsedGameTime.Milliseconds;
            if (Background.timer <= 0)
            {
                // Adding 128 rather than resetting to 128 carries any overshoot into the next
                // frame's wait, so the frame rate does not drift.
                Background.timer += 128;

                Background.reflectionSource.X += Background.reflectionSource.Width;
                // Stepping past the last frame pushes Right beyond the sheet width, which wraps
                // the animation back to the first frame.
                if (Background.reflectionSource.Right > Background.reflection.Width)
                {
                    Background.reflectionSource.X = 0;
                }
            }
        }

        public static void draw(SpriteBatch sb)
        {
            sb.Begin();

            sb.Draw(texture, Vector2.Zero, Color.White);
            sb.Draw(Background.reflection, Background.reflectionPos, Background.reflectionSource, Color.White);

            sb.End();      
        }
    }
}
