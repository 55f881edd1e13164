/*
 * A max-HP pickup with the same two-frame animation and items texture as Heart, but drawn at full
 * 16-pixel size. On overlap it plays a sound, calls increaseMaxHP and removes itself, provided
 * _maxHP is below 255.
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
    class HeartContainer : Interactables
    {

        public Engine _engine;
        public Sprite _sprite { set; get; }
        private Texture _texture { get; set; }
        private IntRect[] _frames { get; set; }
        private Clock _frameClock { get; set; }
        private bool _check { get; set; }

        public HeartContainer(Engine engine, Vector2f start)
        {
            _engine = engine;
            _texture = new Texture("textures/items.png");
            _frameClock = new Clock();
            _frames = new IntRect[2];
            _frames[0] = new IntRect(0, 0, 16, 16);
            _frames[1] = new IntRect(16, 0, 16, 16);
            _check = false;
            _sprite = new Sprite(_texture);
            _sprite.TextureRect = _frames[0];
            // No origin or scale is set, so the 16x16 bounds extend right and down from the spawn
            // point.
            _sprite.Position = start;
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
                // With _maxHP at 255 or above, the container is not consumed and the overlap is
                // tested again on each later call.
                if(_engine._player._maxHP < 255)
                {
                    _engine.PlaySound(0, false);
                    _engine._player.increaseMaxHP();
                    // Removal is inside the cap check, so the same container grants at most one
                    // increase.
                    _engine._manager.getLevel()._collect.Remove(this);
                }
            }
        }
    }
}
