using SFML.System;
using Ascension.collect;
using Ascension.enemy;
using Ascension.interact;
using Ascension.npcs;
using Ascension.textures;

namespace Ascension.levels
{
    /// <summary>
    /// Floor 1, where a new game starts: a sign, a chest, silver, the store door, the
    /// helper and two goblins.
    /// </summary>
    class Level_01 : Level_Base
    {
        public Level_01(Engine engine) : base(engine)
        {
            down(3, 3);
            up(28, 18);
            _collect.Add(new Sign(engine, at(9, 2), "ARROWS MOVE - X SWORD - C USES ITEM - V SWITCHES ITEM - Z READS AND OPENS - P PAUSE - M MUTE"));
            _collect.Add(new Torch(engine, at(2, 2)));
            _collect.Add(new Torch(engine, at(29, 2)));
            // Z reaches the chest from y 80..144 and the sign from y 8..72, so one Z never
            // opens both.
            _collect.Add(new FiveChest(engine, new Vector2f(10 * 16, 7 * 16)));
            _collect.Add(new Coin(engine, at(12, 8)));
            _collect.Add(new Coin(engine, at(13, 8)));
            _collect.Add(new Coin(engine, at(14, 8)));
            _collect.Add(new Heart(engine, new Vector2f(16 * 16, 8 * 16)));
            _collect.Add(new StoreDoor(engine, at(20, 1)));
            _npc.Add(new Helper(engine, at(26, 6)));
            _horde.Add(new Goblin(at(20, 12), engine));
            _horde.Add(new Goblin(at(24, 15), engine));
            build();
        }
    }
}
