/*
 * Controls the left shoulder of the first boss, which creates its left bicep segment and adds it
 * to the level's horde. Each frame it copies the mouth's _behavior. In behavior 0 it is pinned 28
 * px left of the mouth; in behavior 1 it wanders on its own, moving 0.7 px per frame in one of
 * four directions and rerolling the direction after 64 frames or when checkEnemyMove refuses the
 * move. die takes the bicep out first and then removes the shoulder from the horde.
 */
using System;
using System.Collections.Generic;
using SFML;
using SFML.Audio;
using SFML.Graphics;
using SFML.Window;
using SFML.System;
using Ascension.textures;
using Ascension.collect;

namespace Ascension.enemy
{
    class Boss1LeftShoulder : Monster
    {
        private bool frame = true;
        private byte hp = 2;
        private Texture _texture;
        private Clock _frameClock;
        private Engine _engine;
        public int _behavior;
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        public Sprite _sprite { get; set; }
        private Boss1.Boss1Mouth _mouth;
        private Boss1.Boss1LeftBicep _leftBicep;
        /// <summary>
        /// Frames left in the current wandering heading; refilled to 64 whenever a new direction is
        /// rolled.
        /// </summary>
        private int _moveCount;

        public Boss1LeftShoulder(Engine engine, Vector2f startPos, Boss1.Boss1Mouth mouth)
        {
            _frameClock = new Clock();
            _texture = new Texture("textures/boss_1.png");
            _sprite = new Sprite(_texture, new IntRect(64, 48, 16, 16));
            _damage = new Clock();

            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(_sprite.TextureRect.Width / 2, _sprite.TextureRect.Height / 2);

            _behavior = 0;
            _engine = engine;
            _direction = 0;
            // Tilts the sprite 35 degrees about the centre origin set above.
            _sprite.Rotation = 35f;
            _mouth = mouth;

            //Add left bicep segment to engine
            _leftBicep = new Boss1.Boss1LeftBicep(_engine, new SFML.System.Vector2f(_sprite.Position.X - 8, _sprite.Position.Y + 12), this);
            // The bicep is placed 8 px left and 12 px below the shoulder, gets this shoulder as
            // its owner and joins the horde at construction, so die below can reach it.
            _engine._manager.getLevel()._horde.Add(_leftBicep);

            _moveCount = 64;

        }


        public void action(Vector2f playerPos)
        {
            // Behavior is mirrored from the mouth every call, so the mouth alone decides whether
            // the shoulder follows it or wanders.
            _behavior = _mouth._behavior;
            switch (_behavior)
            {
                case 0:
                    float shoulderX, shoulderY;
                    // Example: mouth at (200,80) puts the shoulder at (172,80).
                    shoulderX = _mouth._sprite.Position.X - 28;
                    shoulderY = _mouth._sprite.Position.Y;
                    _sprite.Position = new Vector2f(shoulderX, shoulderY);
                    break;

                case 1:
                                        float _posX, _posY;
                                        _posX = _sprite.Position.X;
                                        _posY = _sprite.Position.Y;
                                        Random rng = new Random();

                                        // Direction codes match the ones passed to checkEnemyMove:
                                        // 0 moves +Y, 1 moves -Y, 2 moves -X, 3 moves +X, each by
                                        // 0.7 px.
                                        switch (_direction)
                                        {

                                            case 0:
                                                if ((_moveCount > 0) && _engine._manager.checkEnemyMove(this, new Vector2f(_posX, _posY), 0, false))
                                                {
                                                    _posY += 0.7f;
                                                }
                                                else
                                                {
                                                    // A refused move rolls a new direction from 0 to 3
                                                    // (the upper bound of Next is exclusive), which may
                                                    // repeat the blocked one, and refills the counter.
                                                    _direction = rng.Next(0, 4);
                                                    _moveCount = 64;
                                                }
                                                // Counter trace: with 1 left the shoulder still
                                                // moves and the count drops to 0; on the next call
                                                // the first test fails, a new direction is rolled,
                                                // the count becomes 64 and is then decremented to
                                                // 63.
                                                if (_moveCount == 0)
                                                {
                                                    _direction = rng.Next(0, 4);
                                                    _moveCount = 64;
                                                }
                                                _moveCount--;
                                                break;

                                            case 1:
                                                if (_moveCount > 0 && _engine._manager.checkEnemyMove(this, new Vector2f(_posX, _posY), 1, false))
                                                {
                                                    _posY -= 0.7f;
                                                }
                                                else
                                                {
                                                    _direction = rng.Next(0, 4);
                                                    _moveCount = 64;
                                                }
                                                if (_moveCount == 0)
                                                {
                                                    _direction = rng.Next(0, 4);
                                                    _moveCount = 64;
                                                }
                                                _moveCount--;
                                                break;

                                            case 2:
                                                if ((_moveCount > 0) && _engine._manager.checkEnemyMove(this, new Vector2f(_posX, _posY), 2, false))
                                                {
                                                    _posX -= 0.7f;
                                                }
                                                else
                                                {
                                                    _direction = rng.Next(0, 4);
                                                    _moveCount = 64;
                                                }
                                                if (_moveCount == 0)
                                                {
                                                    _direction = rng.Next(0, 4);
                                                    _moveCount = 64;
                                                }
                                                _moveCount--;
                                                break;

                                            case 3:
                                                if (_moveCount > 0 && _engine._manager.checkEnemyMove(this, new Vector2f(_posX, _posY), 3, false))
                                                {
                                                    _posX += 0.7f;
                                                }
                                                else
                                                {
                                                    _direction = rng.Next(0, 4);
                                                    _moveCount = 64;
                                                }
                                                if (_moveCount == 0)
                                                {
                                                    _direction = rng.Next(0, 4);
                                                    _moveCount = 64;
                                                }
                                                _moveCount--;
                                                break;
                                        }

                                        // All branches edit local copies, so the new position is
                                        // written back once here.
                                        _sprite.Position = new Vector2f(_posX, _posY);
                    break;
            }
        }

        public void hit(byte damage)
        {


        }

        /// <summary>
        /// The bicep is removed before the shoulder; the mouth is not touched.
        /// </summary>
        internal void die()
        {
            _leftBicep.die();
            _engine._manager.getLevel()._horde.Remove(this);
        }
    }
}
