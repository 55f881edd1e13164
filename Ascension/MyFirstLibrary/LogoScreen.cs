using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MyFirstLibrary
{
    /// <summary>
    /// Shows a logo centred on a point: it fades in, holds and fades out.
    /// </summary>
    public class LogoScreen
    {
        Texture2D logo;
        Vector2 position;
        float time = 0;
        Color color = Color.Transparent;

        const float fadeTime = 1000;
        const float holdTime = 1500;

        public LogoScreen(Texture2D logo, Vector2 centre)
        {
            this.logo = logo;
            position = centre - new Vector2(logo.Width, logo.Height) * 0.5f;
        }

        /// <summary>
        /// Returns true once the logo has faded out.
        /// </summary>
        public bool update(GameTime gameTime)
        {
            time += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            float fadeOutStart = fadeTime + holdTime;
            color = Color.White * MathHelper.Clamp(time < fadeOutStart ? time / fadeTime : (fadeOutStart + fadeTime - time) / fadeTime, 0, 1);
            return time >= fadeOutStart + fadeTime;
        }

        public void draw(SpriteBatch sb)
        {
            sb.Begin();
            sb.Draw(logo, position, color);
            sb.End();
        }
    }
}
