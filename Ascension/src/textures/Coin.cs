/*
 * A coin pickup that alternates between two tile regions every 200 ms. On overlap with the player
 * it plays a sound, adds one to _money and removes itself. If money is already 255 or more, it
 * stays where it is and the overlap is tested again on each later call.
 */
using System;
using System.Collections.Generic;

using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;
using Ascension.collect;

namespace Ascension.textures
{
    class Coin : Interactables
    {

        public Engine _engine;
        public Sprite _sprite { set; get; }
        private Texture _texture { get; set; }
        private IntRect[] _frames { get; set; }
        private Clock _frameClock { get; set; }
        private bool _check { get; set; }

        public Coin(Engine engine, Vector2f start)
        {
            _engine = engine;
            _texture = new Texture("textures/ascension_tileset.png");
            _frameClock = new Clock();
            _frames = new IntRect[2];
            _frames[0] = new IntRect(32, 48, 16, 16);
            _frames[1] = new IntRect(48, 48, 16, 16);
            _check = false;
            _sprite = new Sprite(_texture);
            // The centered origin puts the coin's middle on the spawn point, unlike Arrow, which
            // uses the top-left corner.
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.TextureRect = _frames[0];
            _sprite.Position = start;
        }

        public void loop()
        {
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                // The index comes from the flag before it is flipped, so frames run 0, 1, 0, 1 at
                // 200 ms steps.
                _sprite.TextureRect = _frames[Convert.ToByte(_check)];
                _check = !_check;
                _frameClock.Restart();
            }
            if(_sprite.GetGlobalBounds().Intersects(_engine._player._sprite.GetGlobalBounds()))
            {
                // At 254 money the coin is taken and money becomes 255. At 255 the coin is left in
                // place.
                if(_engine._player._money < 255)
                {
                    _engine.PlaySound(0, false);
                    _engine._player._money += 1;
                    // Removal happens only inside the cap check, so a coin that is refused stays
                    // collectable.
                    _engine._manager.getLevel()._collect.Remove(this);
                }
            }
        }
    }
}
