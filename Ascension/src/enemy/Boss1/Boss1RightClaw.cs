/*
 * Drives the claw of the boss's right arm, which hangs below the wrist and carries the pincer.
 * Each action call copies the wrist's _behavior. In behavior 0 the claw is pinned 14 pixels below
 * the wrist; in behavior 1 it drifts on its own in random straight runs that the manager's
 * checkEnemyMove approves step by step. The constructor builds the pincer and adds it to the
 * horde, and newBehavior() and die() are passed on to the pincer.
 */
using System;
using SFML.Window;
using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy.Boss1
{
    class Boss1RightClaw : Monster
    {
        private Texture _texture;
        public Sprite _sprite { get; set; }
        private bool frame = true;               
        private Clock _frameClock;
        private Engine _engine;
        public int _behavior;
        /// <summary>
        /// Current wander direction, 0 to 3, as used by the switch in action().
        /// </summary>
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        private Boss1Mouth _mouth;
        private Boss1RightWrist _RightWrist;
        private Boss1RightPincer _rightPincer;
        public bool _behaviorComplete;
        /// <summary>
        /// Calls left in the current wander run; refilled to 64 whenever a new direction is drawn.
        /// </summary>
        private int _moveCount;

        public Boss1RightClaw(Engine engine, Vector2f startPos, Boss1RightWrist rw)
        {
            _frameClock = new Clock();
            _texture = new Texture("textures/boss_1.png");
            // 16 by 14 claw frame, centred by the origin set below.
            _sprite = new Sprite(_texture, new IntRect(48, 52, 16, 14));
            _damage = new Clock();
            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(8, 8);
            _behavior = 0;
            _engine = engine;
            _direction = 0;

            _RightWrist = rw;

            // The pincer is created 12 pixels below and moves to 14 below on its first action
            // call. This claw passes itself while still being built; its _behavior is already 0 at
            // that point, so the pincer copies 0.
            _rightPincer = new Boss1RightPincer(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y + 12), this);
            _engine._manager.getLevel()._horde.Add(_rightPincer);

            // The wrist sets its own _behavior to 0 before it builds this claw, so this reads 0.
            _behavior = _RightWrist._behavior;
            _behaviorComplete = false;
            _moveCount = 64;
        }

        public void action(Vector2f playerPos)
        {
            // Re-read on every call, so a switch made at the mouth reaches the claw as the
            // shoulder, bicep, forearm and wrist each copy it in turn.
            _behavior = _RightWrist._behavior;
            switch (_behavior)
            {
                case 0:
                    // Follow mode: the claw is placed straight under the wrist and moves only when
                    // the wrist does.
                    float x = _RightWrist._sprite.Position.X;
                    float y = _RightWrist._sprite.Position.Y + 14;
                    _sprite.Position = new Vector2f(x, y);
                    break;
                // Wander mode: the claw stops following the wrist and moves on from wherever it
                // was last placed.
                case 1:
                    float x1 = _sprite.Position.X;
                    float y1 = _sprite.Position.Y;

                    Random r = new Random();

                    // Each run moves 0.7 pixels per call while checkEnemyMove allows it. With
                    // _moveCount at 64, a run makes 64 steps, about 44.8 pixels. Then one call
                    // with no movement draws a new direction from 0 to 3 and refills the count. A
                    // blocked step also draws a new direction, which may repeat the blocked one.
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

                    // The moved or unmoved position is written back once, after the direction
                    // switch.
                    _sprite.Position = new Vector2f(x1, y1);
                    break;

            }
        }
        /// <summary>
        /// Hits on the claw have no effect.
        /// </summary>
        public void hit(byte damage)
        {
        }

        /// <summary>
        /// Clears the flag here and in the pincer.
        /// </summary>
        internal void newBehavior()
        {
            _behaviorComplete = false;
            _rightPincer.newBehavior();
        }

        /// <summary>
        /// Removes the pincer before the claw itself, so nothing is left hanging below.
        /// </summary>
        internal void die()
        {
            _rightPincer.die();
            _engine._manager.getLevel()._horde.Remove(this);
        }
    }
}
