/*
 * Controls the wrist of the boss's left arm, following the forearm and owning the claw below it.
 * At the start of every action call it takes the forearm's behavior code. Code 0 keeps the wrist
 * 14 pixels straight below the forearm. Code 1 moves it on its own in 0.7-pixel steps and picks a
 * fresh random direction when a run ends or the manager refuses a move. die hands off to the claw
 * first, then removes the wrist from the horde.
 */
using System;
using System.Collections.Generic;
using SFML.System;
using SFML.Graphics;

namespace Ascension.enemy.Boss1
{
    class Boss1LeftWrist:Monster
    {
        private Texture _texture;
        public Sprite _sprite { get; set; }
        private bool frame = true;
        private Clock _frameClock;
        private Engine _engine;

        /// <summary>
        /// Relays the forearm's mode for the claw to read; rewritten at the top of every action
        /// call.
        /// </summary>
        public int _behavior;
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        Boss1Mouth _mouth;
        Boss1LeftForearm _LeftForearm;
        private Boss1LeftClaw _leftClaw;
        /// <summary>
        /// Wander step counter, starting at 64 and refilled to 64 at each new direction.
        /// </summary>
        private int _moveCount;

       public Boss1LeftWrist(Engine engine,Vector2f startPos,Boss1LeftForearm lf)
        {
            _frameClock = new Clock();

            _texture = new Texture("textures/boss_1.png");
            // A 16x16 cell with origin at its centre; unlike the bicep and forearm, no rotation is
            // set.
            _sprite = new Sprite(_texture, new IntRect(64, 48, 16, 16));
            _damage = new Clock();

            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(8, 8);

            _behavior = 0;
            _engine = engine;
            _direction = 0;
            _LeftForearm = lf;
            // Created 12 below the wrist with this wrist as parent, then added to the horde; the
            // claw in turn creates and registers the pincer, so one wrist construction adds two
            // segments.
            _leftClaw = new Boss1LeftClaw(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y + 12), this);
            _engine._manager.getLevel()._horde.Add(_leftClaw);
            _moveCount = 64;
        }

       public void action(Vector2f playerPos)
       {
           _behavior = _LeftForearm._behavior;
           
           switch (_behavior)
           {
               case 0:
                   // Example: a forearm at (88, 76) places the wrist at (88, 90).
                   float x = _LeftForearm._sprite.Position.X;
                   float y = _LeftForearm._sprite.Position.Y + 14;
                   _sprite.Position = new Vector2f(x, y);
                   break;
               case 1:
                   float x1 = _sprite.Position.X;
                   float y1 = _sprite.Position.Y;
                   Random newDir = new Random();
                   switch (_direction)
                   {
                       case 0:
                           // A step happens only while steps remain and the manager approves
                           // direction 0 from the current spot; otherwise this call draws a new
                           // direction, refills the counter and does not move.
                           if (_moveCount > 0 && _engine._manager.checkEnemyMove(this, new Vector2f(x1, y1), 0, false))
                           {
                               y1 += 0.7f;
                           }
                           else
                           {
                               _direction = newDir.Next(0, 4);
                               _moveCount = 64;
                           }
                           if (_moveCount == 0)
                           {
                               _direction = newDir.Next(0, 4);
                               _moveCount = 64;
                           }
                           _moveCount--;
                           break;
                       case 1:
                           if (_moveCount > 0 && _engine._manager.checkEnemyMove(this, new Vector2f(x1, y1), 1, false))
                           {
                               y1 -= 0.7f;
                           }
                           else
                           {
                               _direction = newDir.Next(0, 4);
                               _moveCount = 64;
                           }
                           if (_moveCount == 0)
                           {
                               _direction = newDir.Next(0, 4);
                               _moveCount = 64;
                           }
                           _moveCount--;
                           break;
                       case 2:
                           if (_moveCount > 0 && _engine._manager.checkEnemyMove(this, new Vector2f(x1, y1), 2, false))
                           {
                               // Direction 2 moves left and 3 right, while 0 and 1 move down and
                               // up along y.
                               x1 -= 0.7f;
                           }
                           else
                           {
                               _direction = newDir.Next(0, 4);
                               _moveCount = 64;
                           }
                           if (_moveCount == 0)
                           {
                               _direction = newDir.Next(0, 4);
                               _moveCount = 64;
                           }
                           _moveCount--;
                           break;
                       case 3:
                           if (_moveCount > 0 && _engine._manager.checkEnemyMove(this, new Vector2f(x1, y1), 3, false))
                           {
                               x1 += 0.7f;
                           }
                           else
                           {
                               _direction = newDir.Next(0, 4);
                               _moveCount = 64;
                           }
                           if (_moveCount == 0)
                           {
                               _direction = newDir.Next(0, 4);
                               _moveCount = 64;
                           }
                           _moveCount--;
                           break;
                   }

                   // Applied once after the inner switch, so a call makes at most one 0.7 step.
                   _sprite.Position = new Vector2f(x1, y1);
                   break;
           }
       }

        public void hit(byte damage)
        {

        }

        internal void die()
        {
            // The claw removes its pincer before itself, so the lower segments leave the horde
            // first.
            _leftClaw.die();
               
                _engine._manager.getLevel()._horde.Remove(this);
            

            
        }
    }
}
