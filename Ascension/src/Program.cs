using Microsoft.Xna.Framework;

namespace Ascension
{
#if WINDOWS || XBOX

    internal static class Program
    {
        private static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
#endif
}
