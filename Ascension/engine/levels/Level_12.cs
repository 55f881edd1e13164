/*
 * Stairs down at 3,3 and up at 28,18 in an otherwise empty hall.
 */
namespace Ascension.levels
{
    class Level_12 : Level_Base
    {
        public Level_12(Engine engine) : base(engine)
        {
            down(3, 3);
            up(28, 18);
            build();
        }
    }
}
