/*
 * A bolt placed 16 px from a given point in one of four directions. On its first action call it
 * records the player's position. After that, each call moves it 2 px per axis toward where that
 * recorded position lay relative to the start point. When a step is refused by checkLeap, it
 * clears the owning Teleporter's _lightThrown and _lightExists flags and removes itself from the
 * level's horde. Hits have no effect on it.
 */
using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy {
    class Lightning : Monster {
        public Sprite _sprite { get; set; }

        private Engine _engine;

        private Teleporter _wizard;

        private Clock _damage;

        private byte _hp = 3;

        private bool _justCreated;
        private Vector2f _playerPos;
        private Vector2f _startPos;

        public Lightning(Vector2f startPos, Engine engine, Teleporter wizard, byte direction) {
            _engine = engine;
            _sprite = new Sprite(_engine._texture, new IntRect(32, 16, 16, 16));
            _damage = new Clock();
            _sprite.Origin = new Vector2f(8.0f, 8.0f);
            // Codes 0 to 3 mean down, up, left and right. Any other value leaves the sprite at its
            // default position.
            switch(direction) {
                case 0: // down
                    _sprite.Position = new Vector2f(startPos.X, startPos.Y + 16);
                    break;
                case 1: // up
                    _sprite.Position = new Vector2f(startPos.X, startPos.Y - 16);
                    break;
                case 2: // left
                    _sprite.Position = new Vector2f(startPos.X - 16, startPos.Y);
                    break;
                case 3: // right
                    _sprite.Position = new Vector2f(startPos.X + 16, startPos.Y);
                    break;
            }

            _sprite.Origin = new Vector2f(8, 8);

            _wizard = wizard;

            _justCreated = true;

            _startPos = startPos;
        }

        public void action(Vector2f playerPos) {
            // The target is captured once, so the bolt keeps a fixed course instead of tracking
            // the player; later playerPos values are ignored.
            if (_justCreated) {
                _playerPos = new Vector2f(playerPos.X, playerPos.Y);
                
                _justCreated = false;
            }

            float x = _sprite.Position.X;
            float y = _sprite.Position.Y;

            // lock movement to player

            if (_playerPos.Y < _startPos.Y) {
                // Comparisons use _startPos, not the current position. A player above and left at
                // capture gives a 2 up, 2 left diagonal each call. If the player matched the start
                // on both axes, the bolt never moves.
                if (_engine._manager.checkLeap(this, new Vector2f(x, y - 2), false)) {
                    _sprite.Position = new Vector2f(x, y - 2);
                }
                else {
                    _wizard._lightThrown = false;
                    _wizard._lightExists = false;
                    // After removal, the remaining axis checks below still run in the same call,
                    // so a diagonal bolt can take more than one removal branch at once.
                    _engine._manager.getLevel()._horde.Remove(this);
                }
            }

            if (_playerPos.Y > _startPos.Y) {
                if (_engine._manager.checkLeap(this, new Vector2f(x, y + 2), false)) {
                    _sprite.Position = new Vector2f(x, y + 2);
                }
                else {
                    _wizard._lightThrown = false;
                    _wizard._lightExists = false;
                    _engine._manager.getLevel()._horde.Remove(this);
                }
            }

            if (_playerPos.X < _startPos.X) {
                if (_engine._manager.checkLeap(this, new Vector2f(x - 2, y), false)) {
                    _sprite.Position = new Vector2f(x - 2, y);
                }
                else {
                    _wizard._lightThrown = false;
                    _wizard._lightExists = false;
                    _engine._manager.getLevel()._horde.Remove(this);
                }
            }

            if (_playerPos.X > _startPos.X) {
                if (_engine._manager.checkLeap(this, new Vector2f(x + 2, y), false)) {
                    _sprite.Position = new Vector2f(x + 2, y);
                }
                else {
                    _wizard._lightThrown = false;
                    _wizard._lightExists = false;
                    _engine._manager.getLevel()._horde.Remove(this);
                }
            }
        }

        public void hit(byte damage) {
        }
    }
}
