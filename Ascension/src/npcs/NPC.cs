/*
 * Contract for NPCs: a sprite, an action and a loop step.
 */
using SFML.Graphics;
using SFML.Window;
using SFML.System;

namespace Ascension.npcs {
    interface NPC {

        void action();

        void loop();

        Sprite _sprite { get; set; }
    }
}
