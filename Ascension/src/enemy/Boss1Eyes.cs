/*
 * Controls the eyes segment of the first boss. On its first action call it spawns the mouth
 * segment below itself and adds it to the level's horde. After that, each frame reads the mouth's
 * _angry flag to pick a sprite frame, then moves by _behavior: in 0 it follows the player's X
 * position and, once the player is within 16 px across and 80 px up or down, raises the public
 * lick flags and inches toward them every 150 ms; in 1 it paces left and right until a move check
 * fails. All movement is gated by the engine manager's checkLeap and checkEnemyMove.
 */
using System;
using SFML;
using SFML.Audio;
using SFML.Graphics;
using SFML.Window;
using SFML.System;
using Ascension.textures;
using Ascension.collect;

namespace Ascension.enemy
{
    class Boss1Eyes : Monster
    {
        private Boss1.Boss1Mouth _Mouth;
        private bool frame = true;
        private byte hp = 2;
        private Texture _texture;
        private Clock _frameClock;
        private Engine _engine;
        /// <summary>
        /// _normBehavior is recomputed from the player distance on every action call, while
        /// _behavior picks tracking (0) or pacing (1) and is read here but not changed by this
        /// class after the constructor.
        /// </summary>
        public int _normBehavior, _behavior;
        /// <summary>
        /// Holds the manager's direction codes as passed to checkEnemyMove: 2 means stepping X down
        /// by one pixel, 3 means stepping X up by one pixel.
        /// </summary>
        private byte _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        public Sprite _sprite { get; set; }
        private int _leftArmLength, _rightArmLength;
        private bool _justCreated;
        private Boss1.Boss1Mouth _mouth;
        /// <summary>
        /// Set by lickAttack; nothing in this class clears them again.
        /// </summary>
        public bool _lickRange, _tongueRetracted;
        /// <summary>
        /// Public clock that throttles staggar steps during the lick; restarted after each step.
        /// </summary>
        public Clock _moveClock;

        public Boss1Eyes(Engine engine, Vector2f startPos)
        {
            _frameClock = new Clock();
            _texture = new Texture("textures/boss_1.png");
            _sprite = new Sprite(_texture, new IntRect(0, 0, 48, 16));
            _damage = new Clock();

            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(_sprite.TextureRect.Width / 2, _sprite.TextureRect.Height / 2);

            _normBehavior = 0;
            _behavior = 0;
            _engine = engine;
            // Pacing starts in direction 2, so the first pacing step tries to move left.
            _direction = 2;
            _leftArmLength = 4;
            _rightArmLength = 4;
            // Defers mouth creation to the first action call.
            _justCreated = true;
            _lickRange = false;
            _tongueRetracted = true;

            _moveClock = new Clock();
        }


        public void action(Vector2f playerPos)
        {
            // The mouth must exist before _mouth._angry is read just below, so this block has to
            // stay first; it is placed 16 px under the eyes and given this instance as its owner.
            if (_justCreated)
            {
                //Mouth
                _mouth = new Boss1.Boss1Mouth(_engine, new SFML.System.Vector2f(_sprite.Position.X, _sprite.Position.Y + 16), this);
                _engine._manager.getLevel()._horde.Add(_mouth);
                _justCreated = false;

                
            }

            // Once angry, the frame at x 48 is shown; nothing here switches back to the calm
            // frame.
            if(_mouth._angry == true)
            {
                _sprite.TextureRect = new IntRect(48, 0, 48, 16);
            }

            switch (_behavior)
            {
                case 0:
                    //Set the player position
                    float eyePosX = _sprite.Position.X, eyePosY = _sprite.Position.Y;
                    float moveDistX = Math.Abs(playerPos.X - eyePosX), moveDistY = Math.Abs(playerPos.Y - eyePosY);
                    _playerPos = new Vector2f(playerPos.X, playerPos.Y);
                    // Worked example: eyes at (100,100) and player at (110,150) give distances 10
                    // and 50, both inside the 16 by 80 box, so the lick branch is chosen; a player
                    // at (120,150) is 20 across and falls back to tracking.
                    if ((moveDistX < 16) && (moveDistY < 80))
                    {
                        _normBehavior = 1;
                    }
                    else
                    {
                        _normBehavior = 0; ;
                    }
                    //Invinciblity stuff
                    if (_damage.ElapsedTime.AsMilliseconds() >= 500)
                    {
                        _sprite.Color = Color.White;
                    }
                    switch (_normBehavior)
                    {
                        case 0:
                            trackPlayerX(playerPos);
                            break;

                        case 1:

                            lickAttack(playerPos);
                            // Stagger steps are throttled to one per 150 ms, so while licking the
                            // eyes drift at most 1 px every 150 ms.
                            if(_moveClock.ElapsedTime.AsMilliseconds() > 150)
                            {
                                staggar(playerPos);
                                _moveClock.Restart();
                            }
                            break;

                    }

                    break;


                case 1:

                    //Set the player position
                    float _eyePosX = _sprite.Position.X, _eyePosY = _sprite.Position.Y;
                    float _moveDistX = Math.Abs(playerPos.X - _eyePosX), _moveDistY = Math.Abs(playerPos.Y - _eyePosY);
                    _playerPos = new Vector2f(playerPos.X, playerPos.Y);
                    if ((_moveDistX < 16) && (_moveDistY < 80))
                    {
                        _normBehavior = 1;
                    }
                    else
                    {
                        _normBehavior = 0; ;
                    }
                    //Invinciblity stuff
                    if (_damage.ElapsedTime.AsMilliseconds() >= 500)
                    {
                        _sprite.Color = Color.White;
                    }

                    switch (_normBehavior)
                    {
                        case 0:
                            // Both direction checks run in the same call, so when the left move is
                            // refused the direction flips to 3 and the right move is tried at once
                            // in the same frame.
                            if (_direction == 2 && _engine._manager.checkEnemyMove(this, new Vector2f(_eyePosX, _eyePosY), _direction, false))
                            {
                                _eyePosX -= 1;
                            }
                            else
                            {
                                _direction = 3;
                            }

                            if (_direction == 3 && _engine._manager.checkEnemyMove(this, new Vector2f(_eyePosX, _eyePosY), _direction, false))
                            {
                                _eyePosX += 1;
                            }
                            else
                            {
                                _direction = 2;
                            }
                            break;

                        case 1:
                            if (_direction == 2 && _engine._manager.checkEnemyMove(this, new Vector2f(_eyePosX, _eyePosY), _direction, false))
                            {
                                _eyePosX -= 1;
                            }
                            else
                            {
                                _direction = 3;
                            }

                            if (_direction == 3 && _engine._manager.checkEnemyMove(this, new Vector2f(_eyePosX, _eyePosY), _direction, false))
                            {
                                _eyePosX += 1;
                            }
                            else
                            {
                                _direction = 2;
                            }
                            lickAttack(playerPos);


                            break;
                    }

                    // Pacing edits local copies, so the position is written back once here;
                    // trackPlayerX and staggar write it themselves.
                    _sprite.Position = new Vector2f(_eyePosX, _eyePosY);

                    break;


            }
        }

        private void lickAttack(Vector2f playerPos)
        {
            _lickRange = true;
            _tongueRetracted = false;
        }


        

        /// <summary>
        /// Moves 1.5 px toward the player's X with a 3 px dead zone. Example: eyes at X 100, player
        /// at 102 gives distance 2 and no move; player at 90 probes (100,y) and, if clear, moves to
        /// 98.5. Rightward moves probe 16 px ahead of the current X.
        /// </summary>
        private void trackPlayerX(Vector2f playerPos)
        {
            float _eyePosX, _eyePosY;
            _eyePosX = _sprite.Position.X;
            _eyePosY = _sprite.Position.Y;
            float eyeDist;
            eyeDist = Math.Abs(playerPos.X - _eyePosX);

            if ((playerPos.X <= _eyePosX) && (eyeDist > 3))
            {
                if (_engine._manager.checkLeap(this, new Vector2f(_eyePosX, _eyePosY), false))
                {
                    _eyePosX -= 1.5f;
                }

            }

            else if ((playerPos.X > _eyePosX) && (eyeDist > 3))
            {
                if (_engine._manager.checkLeap(this, new Vector2f(_eyePosX + 16, _eyePosY), false))
                {
                    _eyePosX += 1.5f;
                }

            }

            _sprite.Position = new Vector2f(_eyePosX, _eyePosY);
        }

        /// <summary>
        /// Same as trackPlayerX but with 1 px steps and no dead zone; a player at exactly the same
        /// X counts as being on the left.
        /// </summary>
        public void staggar(Vector2f playerPos)
        {
            float _eyePosX, _eyePosY;
            _eyePosX = _sprite.Position.X;
            _eyePosY = _sprite.Position.Y;

            if (playerPos.X <= _eyePosX)
            {
                if (_engine._manager.checkLeap(this, new Vector2f(_eyePosX, _eyePosY), false))
                {
                    _eyePosX -= 1;
                }

            }

            else if (playerPos.X > _eyePosX)
            {
                if (_engine._manager.checkLeap(this, new Vector2f(_eyePosX + 16, _eyePosY), false))
                {
                    _eyePosX += 1;
                }

            }

            _sprite.Position = new Vector2f(_eyePosX, _eyePosY);
        }
        public void hit(byte damage)
        {


        }

    }
}
