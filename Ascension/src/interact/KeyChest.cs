/*
 * A one-time chest that gives a key. When Z is pressed with the player within 32 pixels on both
 * axes, it plays a sound and swaps to the next tile. It rebuilds inventory slot 2 with a new Key
 * and a count one higher, shows a message and sets used so that later calls return at once.
 */
using System;
using System.Collections.Generic;

using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;
using Ascension.collect;
using Ascension.items;

namespace Ascension.interact
{
    class KeyChest : Interactables
    {
        private Engine _engine;
        public Sprite _sprite { set; get; }
        private Vector2f _startPos;
        private bool used;

        public KeyChest(Engine engine, Vector2f startPos)
        {
            _engine = engine;
            _startPos = startPos;

            // The origin is centered, so the 32-pixel distance test measures from the middle of
            // the chest tile.
            _sprite = new Sprite(engine._texture, new IntRect(0, 48, 16, 16));
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.Position = startPos;
            used = false;
        }

        public void loop()
        {
            if (used)
            {
                return;
            }

            float playerX = _engine._player._sprite.Position.X;
            float playerY = _engine._player._sprite.Position.Y;

            playerX = Math.Abs(_sprite.Position.X - playerX);
            playerY = Math.Abs(_sprite.Position.Y - playerY);
            

            if(Keyboard.IsKeyPressed(Keyboard.Key.Z) && playerX <= 32 && playerY <= 32)
            {
                while (Keyboard.IsKeyPressed(Keyboard.Key.Z)) ;

                _engine.PlaySound(1, true);
                _sprite.TextureRect = new IntRect(16, 48, 16, 16);
                // KeyValuePair cannot be changed in place, so the count is raised by storing a new
                // pair. For example, with 1 key, slot 2 becomes a new Key paired with 2.
                int keys = _engine._player._inventory[2].Value;
                _engine._player._inventory[2] = new KeyValuePair<Item, int>(new items.Key(_engine), keys + 1);
                _engine.displayMessage("Found a Key!", 57);
                // Set last, after the inventory has been updated, so the key is granted exactly
                // once.
                used = true;
            }

        }
    }
}
