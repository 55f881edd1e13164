using Microsoft.Xna.Framework;

namespace Ascension
{
    /// <summary>
    /// Where the 1280x720 render target lands on the back buffer: the base size scaled by the
    /// screen-size percentage (80 to 100) and centred, so a scale of 90 on 1280x720 gives
    /// (64, 36, 1152, 648).
    /// </summary>
    public static class ScreenSize
    {
        private static int baseWidth, baseHeight;
        private static byte screenScale = 100;

        public static Rectangle screenBounds;

        public static byte getScreenScale { get { return screenScale; } }

        public static void setBaseScreenSize(int width, int height)
        {
            setBaseScreenSize(width, height, screenScale);
        }

        public static void setBaseScreenSize(int width, int height, byte scale)
        {
            baseWidth = width;
            baseHeight = height;
            screenScale = scale;
            screenBounds.Width = baseWidth * screenScale / 100;
            screenBounds.Height = baseHeight * screenScale / 100;
            screenBounds.X = (baseWidth - screenBounds.Width) / 2;
            screenBounds.Y = (baseHeight - screenBounds.Height) / 2;
        }
    }
}
