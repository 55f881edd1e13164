using SFML.System;
using Ascension.interact;
using Ascension.npcs;

namespace Ascension.levels
{
    /// <summary>
    /// Floor 0: the room below floor 1, where the debug room also puts the player, and the store
    /// that Engine.enterStore opens at 664,112 with the camera on 728,184.
    /// </summary>
    class Level_00 : Level_Base
    {
        public Level_00(Engine engine) : base(engine)
        {
            up(28, 18);
            fill(38, 5, 16, 14, 6);
            _npc.Add(new Shopkeeper(engine, at(45, 6)));
            _collect.Add(new Return_Door(engine, new Vector2f(41 * 16, 17 * 16)));
            _collect.Add(new Torch(engine, at(39, 5)));
            _collect.Add(new Torch(engine, at(52, 5)));
            build();
        }
    }
}
