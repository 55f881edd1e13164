/*
 * Contract for objects kept in a level's collect list: a sprite plus a loop step.
 */
using SFML.Graphics;
using SFML.Window;
using SFML.System;


namespace Ascension.collect {
    interface Interactables {

        Sprite _sprite { get; set; }

        void loop();
    }
}
