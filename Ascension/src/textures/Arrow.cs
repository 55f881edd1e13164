/*
 * An arrow pickup. Every 200 ms loop switches between two tile regions. When the player's bounds
 * overlap it, loop adds one to _arrows and removes the pickup from the level's _collect list, with
 * no cap on the count.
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
    class Arrow : Interactables
    {

        public Engine _engine;
        public Sprite _sprite { set; get; }
        private Texture _texture { get; set; }
        private IntRect[] _frames { get; set; }
        private Clock _frameClock { get; set; }
        /// <summary>
        /// Used as the frame index, where false gives 0 and true gives 1, and flipped after each
        /// swap.
        /// </summary>
        private bool _check { get; set; }

        public Arrow(Engine engine, Vector2f start)
        {
            _engine = engine;
            _texture = new Texture("textures/ascension_tileset.png");
            _frameClock = new Clock();
            _frames = new IntRect[2];
            _frames[0] = new IntRect(32, 48, 16, 16);
            _frames[1] = new IntRect(48, 48, 16, 16);
            _check = false;
            _sprite = new Sprite(_texture);
            _sprite.TextureRect = _frames[0];
            _sprite.Position = start;
        }

        public void loop()
        {
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                // The first swap sets frame 0, which is already shown, so the visible flicker
                // begins at the second swap, about 400 ms in.
                _sprite.TextureRect = _frames[Convert.ToByte(_check)];
                _check = !_check;
                _frameClock.Restart();
            }
            // No origin is set, so the bounds start at the spawn point and extend 16 pixels right
            // and down.
            if(_sprite.GetGlobalBounds().Intersects(_engine._player._sprite.GetGlobalBounds()))
            {
                _engine._player._arrows += 1;
                _engine._manager.getLevel()._collect.Remove(this);
            }
        }
    }
}
