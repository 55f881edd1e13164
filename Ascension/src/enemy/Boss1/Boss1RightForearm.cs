/*
 * Drives the forearm of the boss's right arm, the piece between the bicep and the wrist. Each
 * action call copies the bicep's _behavior. In behavior 0 the forearm sits 4 pixels right of and
 * 14 pixels below the bicep; in behavior 1 it wanders by itself in random runs of up to 64 steps
 * of 0.7 pixels, each step approved by the manager's checkEnemyMove. Its constructor builds the
 * wrist, which in turn builds the claw and pincer, and newBehavior() and die() pass down that same
 * chain.
 */
using System;
using SFML.Window;
using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy.Boss1
{
    class Boss1RightForearm : Monster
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
        private Boss1RightBicep _RightBicep;
        private Boss1RightWrist _rightWrist;
        public bool _behaviorComplete;
        /// <summary>
        /// Steps left in the current wander run; refilled to 64 whenever a new direction is drawn.
        /// </summary>
        private int _moveCount;

        public Boss1RightForearm(Engine engine, Vector2f startPos, Boss1RightBicep rb)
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

            // Tilts the forearm slightly; the rotation turns about the centred origin set above.
            _sprite.Rotation = -10;
            _RightBicep = rb;
            // The wrist is created 12 pixels below and moves to 14 below on the wrist's first
            // action call. The wrist's constructor reads this forearm's _behavior, which is
            // already 0 at this point.
            _rightWrist = new Boss1RightWrist(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y + 12), this);
            _engine._manager.getLevel()._horde.Add(_rightWrist);

            // Copies whatever the bicep holds at the moment it builds this forearm.
            _behavior = _RightBicep._behavior;
            _behaviorComplete = false;
            _moveCount = 64;
        }

        public void action(Vector2f playerPos)
        {
            // Re-read on every call, so the mouth's switch to behavior 1 arrives here through the
            // shoulder and bicep.
            _behavior = _RightBicep._behavior;
            switch (_behavior)
            {
                case 0:
                    // Follow mode: a fixed offset of (4, 14) from the bicep.
                    float x = _RightBicep._sprite.Position.X + 4;
                    float y = _RightBicep._sprite.Position.Y + 14;
                    _sprite.Position = new Vector2f(x, y);
                    break;
                // Wander mode: starts from the last followed position and ignores the bicep from
                // then on.
                case 1:
                    float x1 = _sprite.Position.X;
                    float y1 = _sprite.Position.Y;

                    Random r = new Random();

                    // A run lasts while _moveCount is above 0 and the move check passes. With a
                    // count of 64 that is 64 steps, about 44.8 pixels. The next call then draws a
                    // direction from 0 to 3 and refills the count without moving. A failed check
                    // ends the run early in the same way.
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

                    // Position is written once, after the step, whether or not it moved.
                    _sprite.Position = new Vector2f(x1, y1);
                    break;
            }
        }
        /// <summary>
        /// Hits on the forearm have no effect.
        /// </summary>
        public void hit(byte damage)
        {
        }

        /// <summary>
        /// Clears the flag here and passes the call down to the wrist.
        /// </summary>
        internal void newBehavior()
        {
            _behaviorComplete = false;
            _rightWrist.newBehavior();
        }

        /// <summary>
        /// Takes down the wrist, claw and pincer before removing the forearm.
        /// </summary>
        internal void die()
        {
            _rightWrist.die();
            _engine._manager.getLevel()._horde.Remove(this);
        }
    }
}
