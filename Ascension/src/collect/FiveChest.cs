/*
 * A one-time chest that pays out money. Each loop call returns at once after the first payout.
 * Before that, it measures the player's distance on each axis from the chest's Position and waits
 * for Z to be pressed within 32 pixels. It then plays a sound, swaps to the next tile, adds 5 to
 * _money when the cap check allows it, shows a message and sets used.
 */
using System;

using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;

namespace Ascension.collect
{
    class FiveChest : Interactables
    {

        public Engine _engine;
        public Sprite _sprite { set; get; }
        public Vector2f _start;
        private Texture _texture;
        /// <summary>
        /// Starts false and is set only after a successful open. It is what makes the chest give
        /// money once.
        /// </summary>
        private bool used;

        public FiveChest(Engine engine, Vector2f start)
        {
            _engine = engine;
            _start = start;
            _texture = engine._texture;

            _sprite = new Sprite(_texture);
            _sprite.TextureRect = new IntRect(0, 48, 16, 16);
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


            // The two axes are checked separately, so the reach is a 64-pixel square around the
            // chest. For example, a chest at (100,100) and a player at (130,90) give distances 30
            // and 10, and the chest opens.
            if (Keyboard.IsKeyPressed(Keyboard.Key.Z) && playerX <= 32 && playerY <= 32)
            {
                while (Keyboard.IsKeyPressed(Keyboard.Key.Z));

                _engine.PlaySound(1, true);
                // Moves the 16x16 source rectangle one tile right of the starting region at
                // (0,48).
                _sprite.TextureRect = new IntRect(16, 48, 16, 16);

                // The test is done before adding. At 250 the money still rises to 255, while at
                // 251 or more the chest gives nothing but still shows the message.
                if (_engine._player._money <= 250)
                    _engine._player._money += 5;

                _engine.displayMessage("Found 5 Silver!", 57);
                used = true;
            }

        }
    }
}
