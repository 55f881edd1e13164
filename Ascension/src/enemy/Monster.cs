/*
 * Contract for level horde entries: a sprite, an action given the player's position, and hit.
 */
using SFML.Graphics;
using SFML.Window;
using SFML.System;

namespace Ascension.enemy {
    interface Monster {

        void action(Vector2f playerPos);

        Sprite _sprite { get; set; }

        void hit(byte damage);
    }
}
