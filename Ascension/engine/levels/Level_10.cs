/*
 * The hall alone, with stairs down at 3,3 and stairs up at 28,18.
 */
namespace Ascension.levels
{
    class Level_10 : Level_Base
    {
        public Level_10(Engine engine) : base(engine)
        {
            down(3, 3);
            up(28, 18);
            build();
        }
    }
}
