/*
 * Moves a thrown axe launched by a GoblinAxeThrower. On its first action call it locks onto the
 * player's position and works out a straight line from the axe to that point, then spins 90
 * degrees every 50 ms while advancing 0.5 px along X per frame. It moves straight up or down
 * instead when the target is within 8 px horizontally. When checkLeap refuses a step, or when the
 * axe is hit, it clears the thrower's _axeThrown and _axeExists flags and removes itself from the
 * level's horde.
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
    class GoblinAxe : Monster
    {
        private Texture _texture;
        private Clock _frameClock;
        private Engine _engine;
        public Sprite _sprite { get; set; }
        private Clock _damage;
        private Vector2f _playerPos;
        private bool _justCreated;
        private bool throwUp, throwRight, throwSlow;
        /// <summary>
        /// Slope and intercept of the flight line y = m * x + b, computed once on the first action
        /// call.
        /// </summary>
        private float m, b;
        /// <summary>
        /// The thrower whose flags are cleared when this axe is removed.
        /// </summary>
        private GoblinAxeThrower _daddy;
        private Vector2f _startPos;


        public GoblinAxe(Vector2f startPos, Engine engine, GoblinAxeThrower gobber)
        {
            _frameClock = new Clock();
            _texture = new Texture("textures/ascension_tileset.png");
            _sprite = new Sprite(_texture, new IntRect(80, 48, 16, 16));
            _damage = new Clock();

            _sprite.Origin = new Vector2f(_sprite.TextureRect.Width / 2, _sprite.TextureRect.Height / 2);

            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(_sprite.TextureRect.Width / 2, _sprite.TextureRect.Height / 2);
            _engine = engine;
            _justCreated = true;
            _daddy = gobber;
            _startPos = startPos;

        }

        public void action(Vector2f playerPos)
        {
            //If th Axe was just created, find direction to target
            if (_justCreated == true)
            {
                // Worked example: axe at (100,100) aiming at (140,120) gives m = 20 / 40 = 0.5 and
                // b = 120 - 0.5 * 140 = 50; the target lies to the right and below, so throwRight
                // is true and throwUp is false.
                _playerPos = new Vector2f(playerPos.X, playerPos.Y);
                _justCreated = false;
                m = (_playerPos.Y - _sprite.Position.Y) / (_playerPos.X - _sprite.Position.X);
                b = _playerPos.Y - m * _playerPos.X;

                if (_playerPos.Y < _sprite.Position.Y)
                {
                    throwUp = true;
                }
                else
                {
                    throwUp = false;
                }
                if (_playerPos.X > _sprite.Position.X)
                {
                    throwRight = true;
                }
                else
                {
                    throwRight = false;
                }

                // A target within 8 px horizontally gives a near-zero X difference in the slope,
                // so the axe flies vertically instead of along the line.
                if(Math.Abs(_playerPos.X - _sprite.Position.X) < 8)
                {
                    throwSlow = true;
                }
            }




            //Frame passing action
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 50)
            {
                    _sprite.Rotation += 90;
                    _frameClock.Restart();
            }

            if(throwSlow == true)
            {
                float posX, posY;
                posX = _sprite.Position.X;
                posY = _sprite.Position.Y;
                // If the player was level with the start, the slow axe moves down like a throw
                // below the start.
                if (_playerPos.Y < _startPos.Y)
                {
                    if (_engine._manager.checkLeap(this, new Vector2f(posX, posY - 0.5f), false))
                    {
                        _sprite.Position = new Vector2f(posX, posY - 0.5f);
                    }
                    else
                    {
                        _daddy._axeThrown = false;
                        _daddy._axeExists = false;
                        _engine._manager.getLevel()._horde.Remove(this);
                    }

                }
                else
                {
                    if (_engine._manager.checkLeap(this, new Vector2f(posX, posY + 0.5f), false))
                    {
                        _sprite.Position = new Vector2f(posX, posY + 0.5f);
                    }
                    else
                    {
                        _daddy._axeThrown = false;
                        _daddy._axeExists = false;
                        _engine._manager.getLevel()._horde.Remove(this);
                    }

                }
            }
            else
            {

                if (throwUp == true && throwRight == true)
                {
                    // The new Y is taken from the line at the X before the step, plus 0.5; in the
                    // example above, from X 100 this gives 0.5 * 100 + 0.5 + 50 = 100.5 with X
                    // moving to 100.5.
                    if (_engine._manager.checkLeap(this, new Vector2f(_sprite.Position.X + 0.5f, m * _sprite.Position.X + 0.5f + b), false))
                    {
                        _sprite.Position = new Vector2f(_sprite.Position.X + 0.5f, m * _sprite.Position.X + 0.5f + b);
                    }
                    else
                    {
                        _daddy._axeThrown = false;
                        _daddy._axeExists = false;
                        _engine._manager.getLevel()._horde.Remove(this);
                    }

                }
                else if (throwUp == false && throwRight == true)
                {
                    if (_engine._manager.checkLeap(this, new Vector2f(_sprite.Position.X + 0.5f, m * _sprite.Position.X + 0.5f + b), false))
                    {
                        _sprite.Position = new Vector2f(_sprite.Position.X + 0.5f, m * _sprite.Position.X + 0.5f + b);
                    }
                    else
                    {
                        _daddy._axeThrown = false;
                        _daddy._axeExists = false;
                        _engine._manager.getLevel()._horde.Remove(this);
                    }
                }
                else
                {
                    // Leftward flight uses the same Y formula as the rightward branches, with X
                    // stepping down by 0.5.
                    if (_engine._manager.checkLeap(this, new Vector2f(_sprite.Position.X - 0.5f, m * _sprite.Position.X + 0.5f + b), false))
                    {
                        _sprite.Position = new Vector2f(_sprite.Position.X - 0.5f, m * _sprite.Position.X + 0.5f + b);
                    }
                    else
                    {
                        _daddy._axeThrown = false;
                        _daddy._axeExists = false;
                        _engine._manager.getLevel()._horde.Remove(this);
                    }

                }
             
            }
        }

        /// <summary>
        /// A hit removes the axe at once and frees the thrower's flags the same way a blocked
        /// flight does, and also sets _justCreated so the aim would be recomputed on a later action
        /// call.
        /// </summary>
        public void hit(byte damage)
        {
            _daddy._axeThrown = false;
            _daddy._axeExists = false;
            _justCreated = true;
            _engine._manager.getLevel()._horde.Remove(this);


        }


    }
}
