/*
 * A goblin enemy driven by _behavior: 0 chases the player, 1 idles with an animation, and 2
 * retreats after a hit. While more than 250 ms have passed on _runClock, action picks chase or
 * idle on every call by whether the player is within 80 px on both axes. hit restarts that clock
 * and sets behaviour 2, so the retreat runs only until the 250 ms check takes over again. The
 * fourth accepted hit removes the goblin after a random drop roll.
 */
using System;

using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy {
    class blueGoblin : Monster {

        public Sprite _sprite { get; set; }

        /// <summary>
        /// frame alternates on each animation swap to pick one of two texture rectangles.
        /// </summary>
        private bool frame = true;
        private byte hp = 4;
        private Texture _texture;
        private Clock _frameClock;

        private Engine _engine;

        private int _behavior;
        private int _direction;

        private Clock _damage;
        private Vector2f _playerPos;
        private Clock _runClock;

        private Random _rand;

        public blueGoblin(Vector2f startPos, Engine engine) {
            _frameClock = new Clock();
            _engine = engine;
            _sprite = new Sprite(_engine._texture, new IntRect(80, 80, 16, 16));
            _sprite.Origin = new Vector2f(8.0f, 8.0f);
            _damage = new Clock();
            _runClock = new Clock();
            _sprite.Position = startPos;
            _behavior = 0;
            _direction = 0;
            _rand = new Random(_engine._random.Next(0, 2000000));
        }

        public void action(Vector2f playerPos) {
            float spriteX = _sprite.Position.X;
            float spriteY = _sprite.Position.Y;
            float dx = Math.Abs(playerPos.X - spriteX);
            float dy = Math.Abs(playerPos.Y - spriteY);

            _playerPos = new Vector2f(playerPos.X, playerPos.Y);

            // This check runs before the switch and replaces behaviour 2 too. Case 2 therefore
            // only runs while _runClock is at most 250 ms.
            if (_runClock.ElapsedTime.AsMilliseconds() > 250) {

                if (dx < 80 && dy < 80) {

                    _behavior = 0;
                }
                else {
                    _behavior = 1;
                }
            }

            // This restores the normal tint 500 ms after the last accepted hit, the same window in
            // which further hits are ignored.
            if (_damage.ElapsedTime.AsMilliseconds() >= 500) {
                _sprite.Color = Color.White;
            }

            switch (_behavior) {
                case 0:
                    chasePlayer(playerPos);
                    break;
                case 1:
                    sitTight();
                    break;
                case 2:
                    if (_runClock.ElapsedTime.AsSeconds() < 1) {
                        backOff(playerPos);
                    }
                    else {
                        _behavior = 0;
                        _runClock.Restart();
                    }
                    break;
            }
        }

        /// <summary>
        /// Only animates. Frames swap at least 200 ms apart, and _direction picks which pair is
        /// used: 1 gives the pair used when moving, 0 another pair.
        /// </summary>
        public void sitTight() {
            float spriteX = _sprite.Position.X;
            float spriteY = _sprite.Position.Y;

            _sprite.Position = new Vector2f(spriteX, spriteY);

            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200) {
                if (_direction == 1) {
                    if (frame) {
                        _sprite.TextureRect = new IntRect(80, 96, 16, 16);
                    }
                    else {
                        _sprite.TextureRect = new IntRect(96, 96, 16, 16);
                    }
                    frame = !frame;
                    _frameClock.Restart();
                }
                if (_direction == 0) {
                    if (frame) {
                        _sprite.TextureRect = new IntRect(112, 96, 16, 16);
                    }
                    else {
                        _sprite.TextureRect = new IntRect(128, 96, 16, 16);
                    }
                    frame = !frame;
                    _frameClock.Restart();
                }
            }
        }

        public void chasePlayer(Vector2f playerPos) {
            float spriteX = _sprite.Position.X;
            float spriteY = _sprite.Position.Y;

            // The probe looks a full tile (16 px) ahead, but the goblin moves only 0.5 px. When
            // the player is to the left but the left probe fails, the else branch moves it right
            // if that is free.
            if (playerPos.X <= spriteX && _engine._manager.checkLeap(this, new Vector2f(spriteX - 16, spriteY), true)) {
                spriteX -= 0.5f;
            }
            else if (_engine._manager.checkLeap(this, new Vector2f(spriteX + 16, spriteY), true)) {
                spriteX += 0.5f;
            }
            // The y test uses the x already updated above, so a diagonal step probes from the new
            // x.
            if (playerPos.Y <= spriteY && _engine._manager.checkLeap(this, new Vector2f(spriteX, spriteY - 16), true)) {
                spriteY -= 0.5f;
            }
            else if (_engine._manager.checkLeap(this, new Vector2f(spriteX, spriteY + 16), true)) {
                spriteY += 0.5f;
            }

            _sprite.Position = new Vector2f(spriteX, spriteY);

            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200) {
                if (frame) {
                    _sprite.TextureRect = new IntRect(80, 96, 16, 16);
                }
                else {
                    _sprite.TextureRect = new IntRect(96, 96, 16, 16);
                }
                frame = !frame;
                _frameClock.Restart();
            }
        }

        /// <summary>
        /// The damage amount is ignored. Each accepted hit costs one hp, restarts both clocks and
        /// switches to behaviour 2.
        /// </summary>
        public void hit(byte damage) {
            if (_damage.ElapsedTime.AsMilliseconds() >= 500) {
                switch (hp) {
                    case 0:
                        _engine._manager.getLevel()._horde.Remove(this);
                        break;
                    case 1:
                        // Next(1, 100) yields 1 to 99. Values 1 to 20 drop a Coin, 21 to 25 place
                        // a blue-goblin Spawner (type 3), and 91 to 99 drop a Heart. All other
                        // values drop nothing.
                        int drop = this._rand.Next(1, 100);
                        if (drop <= 20) {
                            _engine._manager.getLevel()._collect.Add(new textures.Coin(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y)));
                        } else if (drop > 90) {
                            _engine._manager.getLevel()._collect.Add(new textures.Heart(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y)));
                        } else if (drop > 20 && drop <= 25) {
                            _engine._manager.getLevel()._horde.Add(new Spawner(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y), 3));
                        }
                        this._engine._manager.getLevel()._horde.Remove(this);
                        break;
                    case 2:
                        hp--;
                        _sprite.Color = Color.Red;
                        _runClock.Restart();
                        _damage.Restart();
                        _behavior = 2;
                        break;
                    case 3:
                        hp--;
                        _sprite.Color = Color.Red;
                        _runClock.Restart();
                        _damage.Restart();
                        _behavior = 2;
                        break;
                    case 4:
                        hp--;
                        _sprite.Color = Color.Red;
                        _runClock.Restart();
                        _damage.Restart();
                        _behavior = 2;
                        break;
                }
            }
        }

        /// <summary>
        /// Moves 1 px per axis away from the player, probing only 1 px ahead. An axis where the
        /// positions are equal does not move.
        /// </summary>
        public void backOff(Vector2f playerPos) {
            float spriteX = _sprite.Position.X;
            float spriteY = _sprite.Position.Y;

            // A player to the right pushes the goblin left; the y checks below do the same
            // vertically.
            if (playerPos.X > spriteX && _engine._manager.checkLeap(this, new Vector2f(spriteX - 1, spriteY), true)) {
                spriteX -= 1;
            }
            else if (playerPos.X < spriteX && _engine._manager.checkLeap(this, new Vector2f(spriteX + 1, spriteY), true)) {
                spriteX += 1;
            }
            if (playerPos.Y > spriteY && _engine._manager.checkLeap(this, new Vector2f(spriteX, spriteY - 1), true)) {
                spriteY -= 1;
            }
            else if (playerPos.Y < spriteY && _engine._manager.checkLeap(this, new Vector2f(spriteX, spriteY + 1), true)) {
                spriteY += 1;
            }

            _sprite.Position = new Vector2f(spriteX, spriteY);

            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200) {
                if (frame) {
                    _sprite.TextureRect = new IntRect(80, 96, 16, 16);
                }
                else {
                    _sprite.TextureRect = new IntRect(96, 96, 16, 16);
                }
                frame = !frame;
                _frameClock.Restart();
            }
        }
    }
}
