using SFML.System;
using Ascension.collect;
using Ascension.enemy;
using Ascension.interact;
using Ascension.textures;

namespace Ascension.levels
{
    /// <summary>
    /// Floor 3: a pit and a trap switch that drop the player back to floor 2, a save point before
    /// the snake's floor, a heart container, a spawner, a slime, a caster, a stalker, a
    /// ghost and a turret. A fall starts 300 px above where the player stands, and arrow keys
    /// still probe the map during it, so the pit and the switch are in the hall's bottom row; the
    /// switch sits under a block of wall, so it is only reached from that row.
    /// </summary>
    class Level_03 : Level_Base
    {
        public Level_03(Engine engine) : base(engine)
        {
            down(3, 3);
            up(28, 3);
            fill(14, 19, 2, 1, 0);
            fill(9, 17, 3, 2, 7);
            _collect.Add(new TrapSwitch(engine, at(10, 19)));
            _collect.Add(new SavePoint(engine, at(26, 3)));
            _collect.Add(new HeartContainer(engine, new Vector2f(6 * 16, 16 * 16)));
            // The spawner is more than 160 px below row 3, so the walk from the stairs down to
            // the save point never wakes it; the slime starts away from the heart container.
            _horde.Add(new Spawner(engine, at(20, 15), 0));
            _horde.Add(new GreenSlime(at(14, 11), engine));
            _horde.Add(new Teleporter(at(22, 12), engine));
            _horde.Add(new Stalker(engine, at(28, 18)));
            _horde.Add(new Ghost(engine, at(26, 16)));
            _horde.Add(new Turret(engine, at(29, 19)));
            build();
        }
    }
}
