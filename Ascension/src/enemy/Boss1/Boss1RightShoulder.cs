/*
 * Drives the right shoulder of the boss, the top of the right arm, which it builds by creating the
 * bicep in its constructor. Each action call copies the mouth's _behavior. In behavior 0 the
 * shoulder is pinned 28 pixels to the right of the mouth; in behavior 1, set once the mouth is
 * angered, it wanders in random straight runs checked by the manager's checkEnemyMove. The pieces
 * below copy the behavior down the arm link by link, so the mouth's switch to 1 frees the whole
 * arm. newBehavior() and die() go to the bicep before acting on the shoulder.
 */
using System;
using SFML.Window;
using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy.Boss1
{
    class Boss1RightShoulder : Monster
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
        private Boss1RightBicep _rightBicep;
        public bool _behaviorComplete;
        private byte hp = 2;
        /// <summary>
        /// Steps left in the current wander run; refilled to 64 whenever a new direction is drawn.
        /// </summary>
        private int _moveCount;

        public Boss1RightShoulder(Engine engine, Vector2f startPos, Boss1Mouth mouth)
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

            // Tilts the shoulder about its centred origin.
            _sprite.Rotation = -35;

            _mouth = mouth;

            // The bicep is placed 8 pixels right of and 12 pixels below the shoulder and added to
            // the horde after its own constructor has built the pieces below it.
            _rightBicep = new Boss1RightBicep(_engine, new Vector2f(_sprite.Position.X + 8, _sprite.Position.Y + 12), this);
            _engine._manager.getLevel()._horde.Add(_rightBicep);

            _behaviorComplete = false;

            // The mouth sets its _behavior to 0 before it creates the shoulders, so this reads 0.
            _behavior = _mouth._behavior;
            _moveCount = 64;
        }

        public void action(Vector2f playerPos)
        {
            // Re-read on every call; the mouth switches to 1 on the hit that takes it from 8 to 7
            // hit points.
            _behavior = _mouth._behavior;
            switch (_behavior)
            {
                case 0:
                    // Follow mode: the same 28-pixel offset the mouth used when it created this
                    // shoulder.
                    float x = _mouth._sprite.Position.X + 28;
                    float y = _mouth._sprite.Position.Y ;
                    _sprite.Position = new Vector2f(x, y);
                    break;
                // Wander mode: starts from the last followed position and no longer tracks the
                // mouth.
                case 1:
                    float x1 = _sprite.Position.X;
                    float y1 = _sprite.Position.Y;

                    Random r = new Random();

                    // Each call takes one 0.7-pixel step while _moveCount is above 0 and
                    // checkEnemyMove approves. A full run is 64 steps, about 44.8 pixels. The
                    // following call draws a new direction from 0 to 3 and refills the count
                    // without moving. A refused step ends the run early and may redraw the same
                    // direction.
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
                            if(_moveCount == 0)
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

                    // Written once per call, after the step.
                    _sprite.Position = new Vector2f(x1, y1);
                    break;
            }
        }
        /// <summary>
        /// Hits on the shoulder have no effect; the arm is removed through die() when the mouth is
        /// defeated.
        /// </summary>
        public void hit(byte damage)
        {
            
        }

        /// <summary>
        /// Clears the flag here and passes the call down to the bicep.
        /// </summary>
        public void newBehavior()
        {
            _behaviorComplete = false;
            _rightBicep.newBehavior();
        }

        /// <summary>
        /// The mouth calls this on its final hit; the bicep's chain is taken down before the
        /// shoulder leaves the horde.
        /// </summary>
        internal void die()
        {
            _rightBicep.die();
            _engine._manager.getLevel()._horde.Remove(this);
        }
    }
}
