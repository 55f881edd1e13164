/*
 * A heart pickup drawn from the items texture at half scale, alternating between two frames every
 * 200 ms. On overlap it plays a sound, calls restoreHP(1f) and removes itself, but only while _hp
 * is below 254. Otherwise it stays and is rechecked each call.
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
    class Heart : Interactables
    {

        public Engine _engine;
        public Sprite _sprite { set; get; }
        private Texture _texture { get; set; }
        private IntRect[] _frames { get; set; }
        private Clock _frameClock { get; set; }
        private bool _check { get; set; }

        public Heart(Engine engine, Vector2f start)
        {
            _engine = engine;
            // Uses the separate items texture, where frames sit at (0,0) and (16,0).
            _texture = new Texture("textures/items.png");
            _frameClock = new Clock();
            _frames = new IntRect[2];
            _frames[0] = new IntRect(0, 0, 16, 16);
            _frames[1] = new IntRect(16, 0, 16, 16);
            _check = false;
            _sprite = new Sprite(_texture);
            _sprite.TextureRect = _frames[0];
            _sprite.Position = start;
            // Half scale makes both the drawn image and the bounds 8x8, so the player must touch
            // this smaller area.
            _sprite.Scale = new Vector2f(0.5f, 0.5f);
        }

        public void loop()
        {
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                _sprite.TextureRect = _frames[Convert.ToByte(_check)];
                _check = !_check;
                _frameClock.Restart();
            }
            if(_sprite.GetGlobalBounds().Intersects(_engine._player._sprite.GetGlobalBounds()))
            {
                // With _hp at 253 the heart is used. At 254 or more it is left for later.
                if(_engine._player._hp < 254)
                {
                    _engine.PlaySound(0, false);
                    _engine._player.restoreHP(1f);
                    _engine._manager.getLevel()._collect.Remove(this);
                }

            }
        }
    }
}
