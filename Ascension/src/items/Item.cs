/*
 * Contract for items: a sprite plus a parameterless action.
 */
using SFML.Graphics;
using SFML.Window;
using SFML.System;

namespace Ascension.items {
    interface Item {

        Sprite _sprite { get; set; }

        void action();
    }
}
