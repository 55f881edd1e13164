/*
 * A floor switch that fires once. When the player is within 32 pixels on both axes and presses Z,
 * it plays a sound and tells the level manager to set the tile at the player's position to 0. It
 * then marks itself used and runs the manager's checkMove from the player's position and the
 * engine's current direction.
 */
using System;

using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;

namespace Ascension.collect
{
    class TrapSwitch : Interactables
    {

        private Engine _engine;
        public Sprite _sprite { set; get; }
        private Vector2f _start;
        private bool used;

        public TrapSwitch(Engine engine, Vector2f start)
        {
            _engine = engine;
            _start = start;
            _sprite = new Sprite(new Texture("textures/ascension_tileset.png"));

            _sprite.TextureRect = new IntRect(96, 48, 16, 16);
            // Centering the origin makes Position the middle of the 16-pixel tile, so the distance
            // test measures from the switch's center.
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.Position = start;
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


            if (Keyboard.IsKeyPressed(Keyboard.Key.Z) && playerX <= 32 && playerY <= 32)
            {
                while (Keyboard.IsKeyPressed(Keyboard.Key.Z));

                _engine.PlaySound(2, false);
                // The tile changed is the one at the player's position, not the one at the
                // switch's own position.
                _engine._manager.changeTile(new Vector2f(_engine._player._sprite.Position.X, _engine._player._sprite.Position.Y), 0);
                used = true;

                // Runs after changeTile, so the move check sees the tile value that was just
                // written.
                _engine._manager.checkMove(_engine._player._sprite.Position, _engine._direction);
            }

        }
    }
}
