/*
 * Runs a slime enemy that wanders in straight lines and turns perpendicular when the level
 * manager's checkEnemyMove rejects the move. action dispatches on a behavior code: 0 wanders, and
 * 1 backs away from the player for 500 ms before returning to 0. Every call then advances the
 * two-frame animation on a 200 ms clock. A single hit removes the slime from the level's horde,
 * after an optional coin or heart drop.
 */
using Ascension.collect;
using SFML.Graphics;
using SFML.System;
using SFML.Window;
using System;
using System.Collections.Generic;
using Ascension.textures;

namespace Ascension.enemy
{
    class GreenSlime : Monster
    {
        public Sprite _sprite { get; set; }
        private Texture _texture;
        private Clock _frameClock;
        private Engine _engine;
        private bool frame = true;
        /// <summary>
        /// Set to 2 in the constructor, but hit removes the slime on the first call without reading
        /// it.
        /// </summary>
        private byte _hp{get; set;}
        private int _direction;
        private Random _rand;
        /// <summary>
        /// 0 wanders, 1 retreats while the run clock is under 500 ms.
        /// </summary>
        private int _behavior;
        private Clock _damage;
        private Clock _runClock;

        public GreenSlime(Vector2f startPos, Engine engine)
        {
            _frameClock = new Clock();
            _texture = new Texture("textures/ascension_tileset.png");
            _sprite = new Sprite(_texture, new IntRect(48,80,16,16));
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.Position = startPos;
            _engine = engine;
            _direction = 0;
            _hp = 2;
            _damage = new Clock();
            // Seeded from the engine's shared generator, so each slime has its own drop-roll
            // sequence.
            _rand = new Random(_engine._random.Next(0, 2000000));
            _behavior = 0;
            _runClock = new Clock();
        }

        public void action(Vector2f playerPos)
        {
            float newX = _sprite.Position.X;
            float newY = _sprite.Position.Y;
            // A fresh generator on every call; it is only used to pick a new direction after a
            // blocked move.
            var rng = new Random();
            switch(_behavior)
            {
                case 0:
                    // Direction codes: 0 moves up (y − 0.7), 1 down, 2 right, 3 left.
                    // checkEnemyMove receives 1, 0, 3 and 2 for them in that order.
                    switch (_direction)
                    {
                        case 0:
                            if (_engine._manager.checkEnemyMove(this, new Vector2f(newX, newY), 1, true))
                            {
                                newY -= 0.7f;
                            }
                            else
                            {
                                // A blocked vertical move turns to 2 or 3 (horizontal). A blocked
                                // horizontal move turns to 0 or 1.
                                _direction = rng.Next(2, 4);
                            }
                            break;
                        case 1:
                            if (_engine._manager.checkEnemyMove(this, new Vector2f(newX, newY), 0, true))
                            {
                                newY += 0.7f;
                            }
                            else
                            {
                                _direction = rng.Next(2, 4);
                            }
                            break;
                        case 2:
                            if (_engine._manager.checkEnemyMove(this, new Vector2f(newX, newY), 3, true))
                            {
                                newX += 0.7f;
                            }
                            else
                            {
                                _direction = rng.Next(0, 2);
                            }
                            break;
                        case 3:
                            if (_engine._manager.checkEnemyMove(this, new Vector2f(newX, newY), 2, true))
                            {
                                newX -= 0.7f;
                            }
                            else
                            {
                                _direction = rng.Next(0, 2);
                            }
                            break;
                    }
                    // The position is written even when the move was blocked, leaving it unchanged
                    // for that call.
                    _sprite.Position = new Vector2f(newX, newY);
                    break;
                case 1:
                    // After 500 ms the slime returns to wandering and the run clock restarts for
                    // the next retreat.
                    if(_runClock.ElapsedTime.AsMilliseconds() < 500)
                    {
                        backOff(playerPos);
                    }
                    else
                    {
                        _behavior = 0;
                        _runClock.Restart();
                    }
                    break;
            }
            // During a retreat, backOff has usually just restarted this clock, so this block does
            // not advance a second frame in the same call.
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                if (frame)
                {
                    _sprite.TextureRect = new IntRect(48, 80, 16, 16);
                }
                else
                {
                    _sprite.TextureRect = new IntRect(64, 80, 16, 16);
                }
                frame = !frame;
                _frameClock.Restart();
            }
        }

        public void hit(byte damage)
        {
            // Next(1, 100) yields 1 to 99. A roll of 1–19 drops a coin, 91–99 drops a heart, and
            // 20–90 drops nothing. For example, a roll of 20 gives no drop.
            int rand = _rand.Next(1,100);
            if(rand < 20)
            {
                _engine._manager.getLevel()._collect.Add(new Coin(_engine, new Vector2f(_sprite.Position.X,_sprite.Position.Y)));
            }else if(rand > 90)
            {
                _engine._manager.getLevel()._collect.Add(new Heart(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y)));
            }
            // Removal happens on every call regardless of damage, after any drop has been added to
            // the level's collectibles.
            _engine._manager.getLevel()._horde.Remove(this);
        }

        /// <summary>
        /// Moves one unit away from the player on each axis, only where checkLeap accepts the
        /// candidate position. The y step is checked against the x already chosen in this call.
        /// </summary>
        public void backOff(Vector2f playerPos)
        {
            float newX = _sprite.Position.X;
            float newY = _sprite.Position.Y;
            if (playerPos.X > newX)
            {
                if (_engine._manager.checkLeap(this, new Vector2f(newX - 1, newY), true))
                {
                    newX -= 1;
                }
            }
            else if (playerPos.X < newX)
            {
                if (_engine._manager.checkLeap(this, new Vector2f(newX + 1, newY), true))
                {
                    newX += 1;
                }
            }
            if (playerPos.Y > newY)
            {
                if (_engine._manager.checkLeap(this, new Vector2f(newX, newY - 1), true))
                {
                    newY -= 1;
                }
            }
            else if (playerPos.Y < newY)
            {
                if (_engine._manager.checkLeap(this, new Vector2f(newX, newY + 1), true))
                {
                    newY += 1;
                }
            }
            _sprite.Position = new Vector2f(newX, newY);
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                if (frame)
                {
                    _sprite.TextureRect = new IntRect(48, 80, 16, 16);
                }
                else
                {
                    _sprite.TextureRect = new IntRect(64, 80, 16, 16);
                }
                frame = !frame;
                _frameClock.Restart();
            }
        }
    }
}
