/*
 * Runs a goblin that wanders the level and throws an axe when the player comes within 80 units on
 * both axes. action re-picks the behavior every call once the run clock passes 500 ms, then
 * dispatches to patrol, chuckAxe or backOff. hit shares the run and damage clocks with action: a
 * hit restarts both, switches to the retreat behavior and tints the sprite red until action
 * restores white. The axe is added to the level's horde with a reference back to this goblin, and
 * the public axe flags gate further throws.
 */
using SFML.Graphics;
using SFML.Window;
using SFML.System;
using Ascension.textures;
using System.Collections.Generic;
using System;

namespace Ascension.enemy
{
    class GoblinAxeThrower : Monster
    {
        public Sprite _sprite { get; set; }
        private Texture _texture;
        private Clock _frameClock;
        private bool frame = true;
        private Engine _engine;
        /// <summary>
        /// 0 means throw-and-patrol, 1 means patrol only, 2 means retreat after a hit.
        /// </summary>
        private int _behavior;
        private byte hp = 3;
        private int _direction;
        /// <summary>
        /// Time since the last accepted hit; it drives both the 500 ms invulnerability in hit and
        /// the red tint reset in action.
        /// </summary>
        private Clock _damage;
        private Vector2f _playerPos;
        /// <summary>
        /// chuckAxe sets this flag and _axeThrown together, and nothing in this class clears either
        /// one. Another throw waits until code outside this class resets them.
        /// </summary>
        public bool _axeExists;
        public bool _axeThrown;
        public Clock _runClock;
        /// <summary>
        /// Seeded from the engine's shared generator so each goblin gets its own sequence for drop
        /// rolls.
        /// </summary>
        private Random _rand;

        public GoblinAxeThrower(Vector2f startPos, Engine engine)
        {
            _frameClock = new Clock();
            _texture = new Texture("textures/ascension_tileset.png");
            _sprite = new Sprite(_texture, new IntRect(144,80,16,16));
            _sprite.Origin = new Vector2f(8,8);
            _damage = new Clock();
            _sprite.Position = startPos;
            _behavior = 0;
            _engine = engine;
            _direction = 0;
            _axeThrown = false;
            _axeExists = false;
            _runClock = new Clock();
            _rand = new System.Random(_engine._random.Next(0,2000000));
        }

        public void action(Vector2f playerPos)
        {
            float newX = _sprite.Position.X;
            float newY = _sprite.Position.Y;
            float xDiff = Math.Abs(playerPos.X - newX);
            float yDiff = Math.Abs(playerPos.Y - newY);
            _playerPos = new Vector2f(playerPos.X, playerPos.Y);
            // This check runs before the switch. Once 500 ms pass after a hit, it replaces
            // behavior 2 with 0 or 1, so the retreat lasts about 500 ms rather than the full
            // second tested in case 2.
            if(_runClock.ElapsedTime.AsMilliseconds() > 500)
            {
                // Within 80 on both axes means throwing range. For example, a player 50 units
                // right and 90 units up is out of range, which gives behavior 1.
                if(xDiff < 80 && yDiff < 80)
                {
                    _behavior = 0;
                }
                else
                {
                    _behavior = 1;
                }
            }
            if (_damage.ElapsedTime.AsMilliseconds() >= 500)
            {
                _sprite.Color = Color.White;
            }
            switch(_behavior)
            {
                case 0:
                    if(!_axeThrown && !_axeExists)
                    {
                        chuckAxe(playerPos);
                    }
                    patrol();
                    break;
                case 1:
                    patrol();
                    break;
                case 2:
                    if(_runClock.ElapsedTime.AsSeconds() < 1)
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

        /// <summary>
        /// Direction codes: 0 moves up (y − 0.7), 1 down, 2 right, 3 left. The manager's
        /// checkEnemyMove is passed a different code for each: 1, 0, 3 and 2 in that order.
        /// </summary>
        public void patrol()
        {
            float newX = _sprite.Position.X;
            float newY = _sprite.Position.Y;
            var rng = new Random();
            switch(_direction)
            {
                case 0:
                    if (_engine._manager.checkEnemyMove(this, new Vector2f(newX, newY), 1, true)){
                        newY -= 0.7f;
                    }
                    else
                    {
                        // A blocked vertical move switches to a random horizontal direction:
                        // Next(2, 4) yields 2 or 3. A blocked horizontal move picks 0 or 1 the
                        // same way, so the goblin always turns perpendicular.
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

            _sprite.Position = new Vector2f(newX, newY);
            // The two-frame walk cycle advances at most every 200 ms. Moving up uses the cells at
            // x 176 and 192, and the other directions use 144 and 160.
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                if (_direction == 1 || _direction == 2 || _direction == 3)
                {
                    if (frame)
                    {
                        _sprite.TextureRect = new IntRect(160, 80, 16, 16);
                    }
                    else
                    {
                        _sprite.TextureRect = new IntRect(144, 80, 16, 16);
                    }
                    frame = !frame;
                    _frameClock.Restart();
                }
                if (_direction == 0)
                {
                    if (frame)
                    {
                        _sprite.TextureRect = new IntRect(176, 80, 16, 16);
                    }
                    else
                    {
                        _sprite.TextureRect = new IntRect(192, 80, 16, 16);
                    }
                    frame = !frame;
                    _frameClock.Restart();
                }
            }
        }

        public void chuckAxe(Vector2f playerPos)
        {
            // The axe starts at the goblin's current position and is given this goblin as its
            // owner.
            _engine._manager.getLevel()._horde.Add(new GoblinAxe(new Vector2f(_sprite.Position.X, _sprite.Position.Y),_engine,this));
            _axeThrown = true;
            _axeExists = true; 
        }

        public void hit(byte damage)
        {
            // Hits within 500 ms of the previous accepted hit are dropped, so one swing cannot
            // drain several points. Each accepted hit costs one hp whatever the damage value.
            if (_damage.ElapsedTime.AsMilliseconds() >= 500)
            {
                switch (hp)
                {
                    case 0:
                        //remove enemy from list
                        _engine._manager.getLevel()._horde.Remove(this);
                        break;
                    // Starting from 3 hp, the first two accepted hits take cases 3 and 2. The
                    // third lands here, rolls for a drop and removes the goblin.
                    case 1:
                        //remove enemy from list and maybe drop something
                        int rand = _rand.Next(1, 100);
                        if (rand <= 20)
                        {
                            _engine._manager.getLevel()._collect.Add(new Coin(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y)));
                        }
                        else if (rand > 90)
                        {
                            _engine._manager.getLevel()._collect.Add(new Heart(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y)));
                        }
                        else if (rand > 20 && rand <= 25)
                        {
                            _engine._manager.getLevel()._horde.Add(new Spawner(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y), 1));
                        }
                        _engine._manager.getLevel()._horde.Remove(this);
                        break;
                    case 2:
                        //lose hp
                        hp--;
                        _sprite.Color = Color.Red;
                        _runClock.Restart();
                        _damage.Restart();
                        // Retreat: action calls backOff while the run clock, just restarted, is
                        // below its limits.
                        _behavior = 2;
                        break;
                    case 3:
                        //lose hp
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
        /// Steps one unit away from the player on each axis, taking a step only if checkLeap
        /// accepts the candidate position. The y check uses the x already updated in this call. The
        /// retreat uses its own two-cell animation, at x 96 and 80.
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
                    _sprite.TextureRect = new IntRect(96, 80, 16, 16);
                }
                else
                {
                    _sprite.TextureRect = new IntRect(80, 80, 16, 16);
                }
                frame = !frame;
                _frameClock.Restart();
            }
        }
    }
}
