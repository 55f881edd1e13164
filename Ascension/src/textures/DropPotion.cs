/*
 * A collectable that alternates between two frames at least 200 ms apart. On the first loop call
 * where its bounds overlap the player's sprite, it adds one potion to the player and removes
 * itself from the level's collectables.
 */
using System;

using SFML.Graphics;
using SFML.System;

namespace Ascension.textures {
    class DropPotion : collect.Interactables {
        public Sprite _sprite { get; set; }
        public Engine _engine;
        private Texture _texture;

        private IntRect[] _frames;
        private Clock _frameClock;

        private bool _check;

        public DropPotion(Engine engine, Vector2f start) {
            _engine = engine;
            // It loads its own Texture from file on each construction instead of using the
            // engine's shared texture.
            _texture = new Texture("textures/ascension_tileset.png");
            _frameClock = new Clock();

            this._frames = new IntRect[2];
            this._frames[0] = new IntRect(32, 48, 16, 16);
            this._frames[1] = new IntRect(48, 48, 16, 16);

            _check = false;
            _sprite = new Sprite(_texture);
            _sprite.TextureRect = _frames[0];
            _sprite.Position = start;
        }

        public void loop() {
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200) {
                // Convert.ToByte maps false to 0 and true to 1, and the flip afterwards alternates
                // the frame shown on each swap.
                _sprite.TextureRect = _frames[Convert.ToByte(_check)];
                _check = !_check;
                _frameClock.Restart();
            }

            if (_sprite.GetGlobalBounds().Intersects(_engine._player._sprite.GetGlobalBounds())) {
                _engine._player._potions += 1;
                _engine._manager.getLevel()._collect.Remove(this);
                return;
            }
        }
    }
}
