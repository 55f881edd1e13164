/*
 * Contract for a level: its floor maps, ascend and descend vectors, and the collect, horde and NPC
 * lists that bosses add to and remove from.
 */
using System.Collections.Generic;
using SFML.System;
using Ascension.enemy;
using Ascension.npcs;
using Ascension.collect;

namespace Ascension.levels {
    interface Level {
        List<Map> getFloor();
        Vector2f _ascVec { get; set; }
        Vector2f _dscVec { get; set; }
        List<Interactables> _collect { get; set; }
        List<Monster> _horde { get; set; }
        List<NPC> _npc { get; set; }
        byte[] _mainFloorData { get; set; }
        Map _mainFloor { get; set; }
        void loop();
    }
}
