/*
 * Nothing but the hall; arriving players land at tile 4,3 or 27,18.
 */
namespace Ascension.levels
{
    class Level_09 : Level_Base
    {
        public Level_09(Engine engine) : base(engine)
        {
            down(3, 3);
            up(28, 18);
            build();
        }
    }
}
