/*
 * An unfurnished floor; build() runs last so the Map holds both stairs tiles.
 */
namespace Ascension.levels
{
    class Level_11 : Level_Base
    {
        public Level_11(Engine engine) : base(engine)
        {
            down(3, 3);
            up(28, 18);
            build();
        }
    }
}
