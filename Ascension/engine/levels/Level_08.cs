using Ascension.enemy;
using Ascension.interact;

namespace Ascension.levels
{
    /// <summary>
    /// Floor 8: the second boss's arena around the camera lock at 728,264 (tile 45.5,16.5) that
    /// Engine.engageBossMode names.
    /// </summary>
    class Level_08 : Level_Base
    {
        public Level_08(Engine engine) : base(engine)
        {
            down(3, 3);
            up(28, 18);
            fill(30, 16, 8, 1, 6);
            fill(38, 10, 16, 14, 6);
            _horde.Add(new Boss1Eyes(engine, new SFML.System.Vector2f(728, 200)));
            _collect.Add(new BossTrigger(engine, at(40, 16)));
            build();
        }
    }
}
