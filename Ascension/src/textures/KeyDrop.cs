/*
 * A key collectable drawn from the engine's shared texture. When its bounds overlap the player's
 * sprite, it raises the key count in inventory slot 2 by one and removes itself from the level's
 * collectables.
 */
using SFML.Graphics;
using SFML.System;
using Ascension.items;

using System;
using System.Collections.Generic;

namespace Ascension.textures {
    class KeyDrop : collect.Interactables {

        public Sprite _sprite { get; set; }
        public Engine _engine;
        private Texture _texture;

        private IntRect[] _frames;
        private Clock _frameClock;

        private bool _check;

        public KeyDrop(Engine engine, Vector2f start) {
            _engine = engine;
            _texture = _engine._texture;
            _frameClock = new Clock();

            this._frames = new IntRect[2];
            this._frames[0] = new IntRect(80, 32, 16, 16);
            // Both frames use the same rectangle, so the timed swap in loop leaves the image
            // unchanged.
            this._frames[1] = new IntRect(80, 32, 16, 16);

            _check = false;
            _sprite = new Sprite(_texture);
            _sprite.TextureRect = _frames[0];
            _sprite.Position = start;
        }

        public void loop() {
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200) {
                _sprite.TextureRect = _frames[Convert.ToByte(_check)];
                _check = !_check;
                _frameClock.Restart();
            }

            if (_sprite.GetGlobalBounds().Intersects(_engine._player._sprite.GetGlobalBounds())) {
                // KeyValuePair cannot be modified in place, so slot 2 is replaced with a new pair
                // holding a new Key and the count plus one. For example, 2 keys becomes 3.
                int keys = _engine._player._inventory[2].Value;
                _engine._player._inventory[2] = new KeyValuePair<items.Item, int>(new Key(_engine), (keys + 1));
                _engine._manager.getLevel()._collect.Remove(this);
                return;
            }
        }

    }
}
