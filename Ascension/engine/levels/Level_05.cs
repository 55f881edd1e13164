/*
 * An empty floor: only the base hall, stairs down at 3,3, up at 28,18.
 */
namespace Ascension.levels
{
    class Level_05 : Level_Base
    {
        public Level_05(Engine engine) : base(engine)
        {
            down(3, 3);
            up(28, 18);
            build();
        }
    }
}
