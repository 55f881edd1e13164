/*
 * Drives the wrist of the boss's right arm, between the forearm and the claw. Each action call
 * copies the forearm's _behavior. In behavior 0 the wrist is pinned 14 pixels below the forearm;
 * in behavior 1 it wanders alone in random runs of 0.7-pixel steps, each approved by the manager's
 * checkEnemyMove. The constructor builds the claw, which builds the pincer, and newBehavior() and
 * die() are relayed to the claw so they reach both.
 */
using System;
using SFML.Window;
using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy.Boss1
{
    class Boss1RightWrist : Monster
    {
        private Texture _texture;
        public Sprite _sprite { get; set; }
        private bool frame = true;               
        private Clock _frameClock;
        private Engine _engine;
        public int _behavior;
        /// <summary>
        /// Current wander direction, 0 to 3.
        /// </summary>
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        private Boss1Mouth _mouth;
        private Boss1RightForearm _RightForearm;
        private Boss1RightClaw _rightClaw;
        public bool _behaviorComplete;
        /// <summary>
        /// Steps left in the current wander run; refilled to 64 whenever a new direction is drawn.
        /// </summary>
        private int _moveCount;

        public Boss1RightWrist(Engine engine, Vector2f startPos, Boss1RightForearm rf)
        {
            _frameClock = new Clock();
            _texture = new Texture("textures/boss_1.png");
            _sprite = new Sprite(_texture, new IntRect(64, 48, 16, 16));
            _damage = new Clock();
            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(8, 8);
            _behavior = 0;
            _engine = engine;
            _direction = 0;
            _RightForearm = rf;

            // The claw is created 12 pixels below and snaps to 14 below on its first action call.
            // The claw copies this wrist's _behavior, which is already 0 here.
            _rightClaw = new Boss1RightClaw(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y + 12), this);
            _engine._manager.getLevel()._horde.Add(_rightClaw);

            // The forearm sets its own _behavior to 0 before building this wrist, so this reads 0.
            _behavior = _RightForearm._behavior;
            _behaviorComplete = false;
            _moveCount = 64;
        }

        public void action(Vector2f playerPos)
        {
            // Re-read on every call, so a change higher up reaches the wrist once the forearm has
            // copied it.
            _behavior = _RightForearm._behavior;
            switch (_behavior)
            {
                case 0:
                    // Follow mode: directly below the forearm, with no sideways offset.
                    float x = _RightForearm._sprite.Position.X;
                    float y = _RightForearm._sprite.Position.Y + 14;
                    _sprite.Position = new Vector2f(x, y);
                    break;
                // Wander mode: moves from its last position and stops tracking the forearm.
                case 1:
                    float x1 = _sprite.Position.X;
                    float y1 = _sprite.Position.Y;

                    Random r = new Random();

                    // With _moveCount at 64, a run moves 64 steps of 0.7 pixels, about 44.8
                    // pixels, unless checkEnemyMove refuses a step first. Either way, the call
                    // that ends the run draws a direction from 0 to 3 and refills the count
                    // without moving.
                    switch (_direction)
                    {
                        case 0:    //up
                            if (_moveCount > 0 && _engine._manager.checkEnemyMove(this, new Vector2f(x1, y1), 0, false))
                            {
                                // Direction 0 adds to Y.
                                y1 += 0.7f;
                            }
                            else
                            {
                                _direction = r.Next(0, 4);
                                _moveCount = 64;
                            }
                            if (_moveCount == 0)
                            {
                                _direction = r.Next(0, 4);
                                _moveCount = 64;
                            }
                            _moveCount--;
                            break;
                        case 1:    //down
                            if (_moveCount > 0 && _engine._manager.checkEnemyMove(this, new Vector2f(x1, y1), 1, false))
                            {
                                // Direction 1 subtracts from Y.
                                y1 -= 0.7f;
                            }
                            else
                            {
                                _direction = r.Next(0, 4);
                                _moveCount = 64;
                            }
                            if (_moveCount == 0)
                            {
                                _direction = r.Next(0, 4);
                                _moveCount = 64;
                            }
                            _moveCount--;
                            break;
                        case 2:  //left
                            if (_moveCount > 0 && _engine._manager.checkEnemyMove(this, new Vector2f(x1, y1), 2, false))
                            {
                                // Direction 2 subtracts from X.
                                x1 -= 0.7f;
                            }
                            else
                            {
                                _direction = r.Next(0, 4);
                                _moveCount = 64;
                            }
                            if (_moveCount == 0)
                            {
                                _direction = r.Next(0, 4);
                                _moveCount = 64;
                            }
                            _moveCount--;
                            break;
                        case 3:  //right
                            if (_moveCount > 0 && _engine._manager.checkEnemyMove(this, new Vector2f(x1, y1), 3, false))
                            {
                                // Direction 3 adds to X.
                                x1 += 0.7f;
                            }
                            else
                            {
                                _direction = r.Next(0, 4);
                                _moveCount = 64;
                            }
                            if (_moveCount == 0)
                            {
                                _direction = r.Next(0, 4);
                                _moveCount = 64;
                            }
                            _moveCount--;
                            break;
                    }

                    // Position is written back once per call.
                    _sprite.Position = new Vector2f(x1, y1);
                    break;
            }
        }
        /// <summary>
        /// Hits on the wrist have no effect.
        /// </summary>
        public void hit(byte damage)
        {
            
        }

        /// <summary>
        /// Clears the flag here and in the claw and pincer via the claw.
        /// </summary>
        public void newBehavior()
        {
            _behaviorComplete = false;
            _rightClaw.newBehavior();
        }

        /// <summary>
        /// Removes the claw and pincer before the wrist itself.
        /// </summary>
        internal void die()
        {
            _rightClaw.die();
            _engine._manager.getLevel()._horde.Remove(this);
        }
    }
}
