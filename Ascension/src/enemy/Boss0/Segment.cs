/*
 * One link of the snake boss: the head (pos 0) animates its mouth and passes hits to Snake_Cont,
 * while body links (pos 1 to 6 mid shell, 7 end shell) only follow. Snake_Cont calls move on every
 * link each step and steers only the head through updateDirection, which hands each link's
 * previous direction down to the next so the body retraces the head's path. Direction codes by
 * effect: 0 increases Y, 1 decreases Y, 2 decreases X, 3 increases X.
 */
using System;
using System.Collections.Generic;

using SFML.Graphics;
using SFML.Window;
using SFML.System;

namespace Ascension.enemy.Boss0 {
    class Segment : Monster {

        public Sprite _sprite { get; set; }
        private Engine _engine;
        private Snake_Cont _boss;
        private Vector2f _startPos;
        private bool _dam;
        private Clock _damage;
        private bool _isHead;
        private Clock _headUpdate;
        /// <summary>
        /// Direction code 0 to 3 read by move and action; it starts at 0, so newly spawned links
        /// all travel along +Y together.
        /// </summary>
        public byte _direction { get; set; }
        private bool open;
        private byte _pos;

        public Segment(Engine engine, Snake_Cont boss, Vector2f startPos, bool isHead, byte pos) {
            _engine = engine;
            _boss = boss;
            _pos = pos;
            _startPos = startPos;
            _isHead = isHead;
            _headUpdate = new Clock();
            _dam = false;
            _damage = new Clock();
            open = true;
            _direction = 0;
            _sprite = new Sprite(_boss._texture);
            //Shell END: 48, 64, 32, 32
            //Shell MID: 48, 32, 32, 16
            if (isHead) {
                _sprite.TextureRect = new IntRect(0, 0, 32, 32);
                _sprite.Origin = new Vector2f(16, 16);
            }
            else if (pos < 7)
            {
                _sprite.TextureRect = new IntRect(48, 32, 32, 16);
                _sprite.Origin = new Vector2f(16, 8);
            }
            else
            {
                _sprite.TextureRect = new IntRect(48, 64, 32, 32);
                _sprite.Origin = new Vector2f(16, 8);
            }
            _sprite.Position = startPos;
        }

        public void action(Vector2f playerPos) {
            if(!_boss.alive)
                _engine._manager.getLevel()._horde.Remove(this);

            if (_isHead) {
                // Every 250 ms the head swaps between open and closed mouth frames, taking the row
                // for its current direction; body links skip this block.
                if (_headUpdate.ElapsedTime.AsMilliseconds() >= 250) {
                    switch (_direction) {
                        case 0: // N
                            if (open) {
                                _sprite.TextureRect = new IntRect(0, 0, 32, 32);
                            }
                            else {
                                _sprite.TextureRect = new IntRect(32, 0, 32, 32);
                            }
                            break;
                        case 1: // S
                            if (open) {

                                _sprite.TextureRect = new IntRect(0, 112, 32, 32);
                            }
                            else {
                                _sprite.TextureRect = new IntRect(32, 112, 32, 32);
                            }
                            break;
                        case 2: // W
                            if (open) {
                                _sprite.TextureRect = new IntRect(0, 176, 32, 32);
                            }
                            else {
                                _sprite.TextureRect = new IntRect(32, 176, 32, 32);
                            }
                            break;
                        case 3: // E
                            if (open) {
                                _sprite.TextureRect = new IntRect(0, 144, 32, 32);
                            }
                            else {
                                _sprite.TextureRect = new IntRect(32, 144, 32, 32);
                            }
                            break;
                        default:
                            Console.WriteLine("Error: " + _direction + " given");
                            break;
                    }

                    open = !open;
                    _headUpdate.Restart();

                }

            }

        }

        /// <summary>
        /// Shifts the link 0.5 px along its direction; body links are also rotated so the shell
        /// faces the way they travel, while the head relies on its per-direction frames.
        /// </summary>
        public void move() {
            float x = _sprite.Position.X;
            float y = _sprite.Position.Y;

            switch (_direction) {
                case 0: // N
                    if(!_isHead)
                        _sprite.Rotation = 180;
                    y += .5f;
                    break;
                case 1: // S
                    if (!_isHead)
                        _sprite.Rotation = 0;
                    y -= .5f;
                    break;
                case 2: // W
                    if (!_isHead)
                        _sprite.Rotation = 270;
                    x -= .5f;
                    break;
                case 3: // E
                    if (!_isHead)
                        _sprite.Rotation = 90;
                    x += .5f;
                    break;
            }

            _sprite.Position = new Vector2f(x, y);
        }

        /// <summary>
        /// Only the head passes hits on; the damage amount is ignored and Snake_Cont.hit decides
        /// whether the hit counts.
        /// </summary>
        public void hit(byte damage) {
            if (_isHead) {
                _boss.hit();
                _dam = true;
                _damage.Restart();
            }
        }

        /// <summary>
        /// Before taking the new direction, passes this link's current one to the next link,
        /// recursively down to pos 7, so each link turns where the one ahead last turned. Example:
        /// a head going 0 told to go 2 gives link 1 direction 0, and link 1 first hands its own old
        /// direction to link 2.
        /// </summary>
        public void updateDirection(byte direction) {
            try {
                // The catch covers calls while fewer than _pos + 2 links exist and the index is
                // out of range; the link still takes its new direction afterwards.
                if (_pos < 7)
                    _boss._snake[_pos + 1].updateDirection(_direction);
            }
            catch {
            }
            _direction = direction;
        }
    }
}
