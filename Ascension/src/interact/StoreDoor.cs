/*
 * A store entrance with two stages. While closed, pressing Z within 32 pixels on both axes swaps
 * the tile, plays a sound and sets open. After that, every loop call where the player's bounds
 * overlap the door calls engine.enterStore. Nothing here sets open back to false.
 */
using System;

using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;
using Ascension.collect;

namespace Ascension.interact
{
    class StoreDoor : Interactables
    {
        private Engine _engine;
        public Sprite _sprite { set; get; }
        private Vector2f _startPos;

        /// <summary>
        /// Checked in the Z condition so the opening sound and tile swap happen only once.
        /// </summary>
        private bool open = false;

        public StoreDoor(Engine engine, Vector2f startPos)
        {
            _engine = engine;
            _startPos = startPos;

            _sprite = new Sprite(engine._texture, new IntRect(64, 32, 16, 16));
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.Position = startPos;
        }

        public void loop()
        {
            float playerX = Math.Abs(_engine._player._sprite.Position.X - _sprite.Position.X);
            float playerY = Math.Abs(_engine._player._sprite.Position.Y - _sprite.Position.Y);

            if(Keyboard.IsKeyPressed(Keyboard.Key.Z) && playerX <= 32 && playerY <= 32 && !open)
            {
                while (Keyboard.IsKeyPressed(Keyboard.Key.Z)) ;

                // Switches to the same tile region that Return_Door uses.
                _sprite.TextureRect = new IntRect(32, 96, 16, 16);
                _engine.PlaySound(2, false);
                open = true;
            }

            // Checked in the same call that opened the door, so a player already overlapping it
            // enters at once.
            if(open)
            {
                if(_engine._player._sprite.GetGlobalBounds().Intersects(_sprite.GetGlobalBounds()))
                {
                    _engine.enterStore();
                }
            }
        }
    }
}
