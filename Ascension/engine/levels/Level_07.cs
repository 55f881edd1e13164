/*
 * A floor with nothing placed on it, just stairs down at 3,3 and up at 28,18.
 */
namespace Ascension.levels
{
    class Level_07 : Level_Base
    {
        public Level_07(Engine engine) : base(engine)
        {
            down(3, 3);
            up(28, 18);
            build();
        }
    }
}
