/*
 * Drives a goblin enemy with three behaviours: it chases the player when they are within 5 tiles
 * (80 px) on both axes, patrols up and down otherwise, and backs away for a moment after the first
 * hit. The distance test reruns only while _runClock is past 250 ms, so a hit, which restarts that
 * clock, keeps the back-off going until the next test. Movement is gated by the manager's
 * checkLeap and checkEnemyMove, and the second hit rolls a drop and removes the goblin from the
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
    class Goblin : Monster
    {
        private bool frame = true;
        /// <summary>
        /// Hit counter: 2 means unhurt, 1 means wounded, and a hit at 1 kills.
        /// </summary>
        private byte hp = 2;
        private Texture _texture;
        private Clock _frameClock;
        private Engine _engine;
        private int _behavior;
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        private Clock _runClock;
        private Random _rand;
        public Sprite _sprite { get; set; }

        public Goblin(Vector2f startPos, Engine engine)
        {
            _frameClock = new Clock();
            _engine = engine;
            _sprite = new Sprite(_engine._texture, new IntRect(80, 80, 16, 16));
            _sprite.Origin = new Vector2f(_sprite.TextureRect.Width / 2, _sprite.TextureRect.Height / 2);
            _damage = new Clock();
            _runClock = new Clock();

            _sprite.Position = startPos;
            _behavior = 0;
            _direction = 0;
            // Each goblin gets its own Random seeded from the engine's generator with a value
            // below 2 * 10^6 = 2,000,000, so drop rolls differ between goblins.
            _rand = new Random(_engine._random.Next(0, 2 * 10 * 10 * 10 * 10 * 10 * 10));

 
        }

        public void action(Vector2f playerPos)
        {
            //Set the player position
            float posX = _sprite.Position.X, posY = _sprite.Position.Y;
            float xDist = Math.Abs(playerPos.X - posX), yDist = Math.Abs(playerPos.Y - posY);
            _playerPos = new Vector2f(playerPos.X, playerPos.Y);

            // Once _runClock passes 250 ms this replaces whatever _behavior holds, including the
            // back-off set by hit, so backing off lasts about 250 ms after a hit.
            if((_runClock.ElapsedTime.AsMilliseconds() > 250))
            {
                if((xDist < 5*16) && (yDist < 5*16))
                {
                    _behavior = 0;
                }
                else
                {
                    _behavior = 1;
                }
            
            }

            //Invinciblity stuff
            if(_damage.ElapsedTime.AsMilliseconds() >= 500)
            {
                _sprite.Color = Color.White;
            }

            //Behavior switch
            switch(_behavior)
            {
                case 0:
                    chasePlayer(playerPos);
                    break;

                case 1:
                    patrol();
                    break;

                // The one-second limit is measured on the same clock the distance test above
                // reads.
                case 2:
                    if (_runClock.ElapsedTime.AsSeconds() < 1)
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
        }

        public void patrol()
        {
            float posX, posY;
            posX = _sprite.Position.X;
            posY = _sprite.Position.Y;

            // The goblin's own direction numbers are reversed from the manager's codes: _direction
            // 0 walks up and asks checkEnemyMove about code 1, _direction 1 walks down and asks
            // about code 0.
            switch(_direction)
            {
                case 0:
                    if (_engine._manager.checkEnemyMove(this, new Vector2f(posX, posY), 1, true))
                    {
                        posY -= 0.5f;
                    }
                    else
                    {
                        _direction = 1;
                    }
                    break;

                case 1:
                    if (_engine._manager.checkEnemyMove(this, new Vector2f(posX, posY), 0, true))
                    {
                        posY += 0.5f;
                    }
                    else
                    {
                        _direction = 0;
                    }
                    break;
            }

            _sprite.Position = new Vector2f(posX, posY);

            // Every 200 ms the two-frame walk cycle advances; moving down uses frames at x 80 and
            // 96, moving up uses x 112 and 128.
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                if (_direction == 1)
                {
                    if (frame == true)
                    {
                        _sprite.TextureRect = new IntRect(80, 80, 16, 16);
                    }
                    else
                    {
                        _sprite.TextureRect = new IntRect(96, 80, 16, 16);
                    }
                    frame = !frame;
                    _frameClock.Restart();
                }

                if (_direction == 0)
                {
                    if (frame == true)
                    {
                        _sprite.TextureRect = new IntRect(112, 80, 16, 16);
                    }
                    else
                    {
                        _sprite.TextureRect = new IntRect(128, 80, 16, 16);
                    }
                    frame = !frame;
                    _frameClock.Restart();
                }
            }

        }

        public void chasePlayer(Vector2f playerPos)
        {
            float posX, posY;
            posX = _sprite.Position.X;
            posY = _sprite.Position.Y;

            // Probes a full tile (16 px) ahead but steps only 0.5 px. When the player is to the
            // left but the left probe fails, control falls to the else branch and the goblin tries
            // to move right; the vertical axis works the same way.
            if((playerPos.X <= posX) && _engine._manager.checkLeap(this, new Vector2f(posX - 16, posY), true))
            {
                posX -= 0.5f;
            }
            else if(_engine._manager.checkLeap(this, new Vector2f(posX + 16, posY), true))
            {
                posX += 0.5f;
            }

            if ((playerPos.Y <= posY) && _engine._manager.checkLeap(this, new Vector2f(posX, posY - 16), true))
            {
                posY -= 0.5f;
            }
            else if (_engine._manager.checkLeap(this, new Vector2f(posX, posY + 16), true))
            {
                posY += 0.5f;
            }

            _sprite.Position = new Vector2f(posX, posY);

            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                if (frame == true)
                {
                    _sprite.TextureRect = new IntRect(80, 80, 16, 16);
                }
                else
                {
                    _sprite.TextureRect = new IntRect(96, 80, 16, 16);
                }
                frame = !frame;
                _frameClock.Restart();
            }


        }


        /// <summary>
        /// Hits inside 500 ms of the last damage are ignored, which gives the invincibility window
        /// that the red tint shows.
        /// </summary>
        public void hit(byte damage)
        {
            //if I'm not invincible
            if(_damage.ElapsedTime.AsMilliseconds() >= 500)
            {
                switch (hp)
                {
                    //if I'm dead
                    case 0:
                        _engine._manager.getLevel()._horde.Remove(this);
                        break;
                    //If I'm bleeding
                    case 1:
                        //roll for drop
                        int drop = _rand.Next(1, 100);

                        if (drop <= 20)
                        {
                            _engine._manager.getLevel()._collect.Add(new Coin(_engine, new SFML.System.Vector2f(_sprite.Position.X, _sprite.Position.Y)));
                        }
                        else if (drop >= 90)
                        {
                            _engine._manager.getLevel()._collect.Add(new Heart(_engine, new SFML.System.Vector2f(_sprite.Position.X, _sprite.Position.Y)));
                        }
                        else if (drop > 20 && drop <= 25)
                        {
                            _engine._manager.getLevel()._horde.Add(new Spawner(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y), 0));

                        }

                        _engine._manager.getLevel()._horde.Remove(this);
                        break;

                    //If I'm fine still
                    case 2:
                        // The first hit only wounds: it tints the sprite red and starts the
                        // back-off and invincibility clocks.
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
        /// Steps 1 px away from the player on each axis, probing the spot it is about to enter; an
        /// axis where the player lines up exactly is left unchanged.
        /// </summary>
        public void backOff(Vector2f playerPos)
        {
            float posX, posY;
            posX = _sprite.Position.X;
            posY = _sprite.Position.Y;

            if (playerPos.X > posX)
            {
                if (_engine._manager.checkLeap(this, new Vector2f(posX - 1, posY), true))
                {
                    posX -= 1;
                }
            }
            else if (playerPos.X < posX)
            {
                if (_engine._manager.checkLeap(this, new Vector2f(posX + 1, posY), true))
                {
                    posX += 1;
                }
            }

            if (playerPos.Y > posY)
            {
                if (_engine._manager.checkLeap(this, new Vector2f(posX, posY - 1), true))
                {
                    posY -= 1;
                }
            }
            else if (playerPos.Y < posY)
            {
                if (_engine._manager.checkLeap(this, new Vector2f(posX, posY + 1), true))
                {
                    posY += 1;
                }
            }

            _sprite.Position = new Vector2f(posX, posY);

            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                if (frame == true)
                {
                    _sprite.TextureRect = new IntRect(80, 80, 16, 16);
                }
                else
                {
                    _sprite.TextureRect = new IntRect(96, 80, 16, 16);
                }
                frame = !frame;
                _frameClock.Restart();
            }


        }
    }
}
