/*
 * Only the hall and its two stairs, carved before build() makes the map.
 */
namespace Ascension.levels
{
    class Level_06 : Level_Base
    {
        public Level_06(Engine engine) : base(engine)
        {
            down(3, 3);
            up(28, 18);
            build();
        }
    }
}
