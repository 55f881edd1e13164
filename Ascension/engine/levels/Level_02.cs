using System.Collections.Generic;
using SFML.System;
using Ascension.collect;
using Ascension.enemy;
using Ascension.interact;
using Ascension.textures;

namespace Ascension.levels
{
    /// <summary>
    /// Floor 2: a key chest and the lock in front of the stairs up, a second lock and a key
    /// inside for a player who comes down from floor 3, a trap chest, pickups, goblins and a
    /// brick.
    /// </summary>
    class Level_02 : Level_Base
    {
        public Level_02(Engine engine) : base(engine)
        {
            down(3, 3);
            // The stairs up are in a side room whose doorway (30,10) stays wall until unlocked.
            // Either lock opens it: 29,10 from the hall, 31,10 from the room, which a player who
            // comes down from floor 3 enters at 34,10 and finds the key at 32,10.
            fill(31, 8, 6, 5, 6);
            up(35, 10);
            List<KeyValuePair<Vector2f, byte>> door = new List<KeyValuePair<Vector2f, byte>>();
            door.Add(new KeyValuePair<Vector2f, byte>(new Vector2f(30 * 16, 10 * 16), 6));
            _collect.Add(new Lock(engine, at(29, 10), door));
            _collect.Add(new Lock(engine, at(31, 10), door));
            _collect.Add(new KeyDrop(engine, new Vector2f(32 * 16, 10 * 16)));
            _collect.Add(new KeyChest(engine, at(8, 8)));
            _collect.Add(new TrapChest(engine, new Vector2f(14 * 16, 6 * 16)));
            _collect.Add(new DropPotion(engine, new Vector2f(6 * 16, 12 * 16)));
            _collect.Add(new Arrow(engine, new Vector2f(8 * 16, 12 * 16)));
            _collect.Add(new Arrow(engine, new Vector2f(9 * 16, 12 * 16)));
            _collect.Add(new Arrow(engine, new Vector2f(10 * 16, 12 * 16)));
            _horde.Add(new Bricky(at(20, 4), engine));
            _horde.Add(new blueGoblin(at(22, 12), engine));
            _horde.Add(new GoblinAxeThrower(at(12, 16), engine));
            build();
        }
    }
}
