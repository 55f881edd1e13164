/*
 * Runs the forearm of the boss's left arm, a link between the bicep above and the wrist it creates
 * below. Each action call copies the bicep's behavior code. Code 0 pins the forearm 4 left and 14
 * below the bicep, code 1 wanders it in 0.7 steps along a random direction while the manager
 * allows, and other codes leave it still. The wrist follows it by reading the public _behavior and
 * _sprite in the same way. die passes down to the wrist before taking the forearm out of the
 * horde.
 */
using System;
using System.Collections.Generic;
using SFML.System;
using SFML.Graphics;

namespace Ascension.enemy.Boss1
{
    class Boss1LeftForearm:Monster
    {
        private Texture _texture;
        public Sprite _sprite { get; set; }
        private bool frame = true;
        private Clock _frameClock;
        private Engine _engine;

        /// <summary>
        /// Copied from the bicep at the top of each action call and read by the wrist, so it relays
        /// the mode down the arm.
        /// </summary>
        public int _behavior;
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        Boss1Mouth _mouth;
        Boss1LeftBicep _LeftBicep;
        Boss1LeftWrist _leftWrist;
        /// <summary>
        /// Wander steps left; the constructor's 64 gives a first run of 64 steps, and later runs
        /// get 63 because the refilling call also counts down.
        /// </summary>
        private int _moveCount;

       public Boss1LeftForearm(Engine engine,Vector2f startPos,Boss1LeftBicep lb)
        {
            _frameClock = new Clock();

            _texture = new Texture("textures/boss_1.png");
            // Same 16x16 cell as the bicep and wrist, turned 10 degrees about its centre below.
            _sprite = new Sprite(_texture, new IntRect(64, 48, 16, 16));
            _damage = new Clock();

            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(8, 8);

            _behavior = 0;
            _engine = engine;
            _direction = 0;
            _sprite.Rotation = 10f;
            _LeftBicep = lb;
            // Order matters: _engine and the sprite position must be set first, since the wrist is
            // placed from this position and registers through the engine.
            _leftWrist = new Boss1LeftWrist(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y + 12), this);
            _engine._manager.getLevel()._horde.Add(_leftWrist);
            _moveCount = 64;
        }

       public void action(Vector2f playerPos)
       {
           // A value set on this field from outside lasts only until this call replaces it with
           // the bicep's.
           _behavior = _LeftBicep._behavior;
           
           switch (_behavior)
           {
               case 0:
                   // Example: a bicep at (92, 62) puts the forearm at (88, 76).
                   float x = _LeftBicep._sprite.Position.X - 4;
                   float y = _LeftBicep._sprite.Position.Y + 14;
                   _sprite.Position = new Vector2f(x, y);
                   break;
               case 1:
                   float x1 = _sprite.Position.X;
                   float y1 = _sprite.Position.Y;
                   // Supplies the next direction, 0 to 3, when a run ends or a step is refused.
                   Random newDir = new Random();
                   switch (_direction)
                   {
                       case 0:
                           // Down step: the manager is asked with the current position and
                           // direction 0, and a refusal or an empty counter ends the run without
                           // moving this call.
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
                               // Direction 2 moves left by lowering x.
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

                   // In wander mode the forearm moves apart from the bicep; a return to mode 0
                   // snaps it back to the offset.
                   _sprite.Position = new Vector2f(x1, y1);
                   break;
           }
       }

        public void hit(byte damage)
        {

        }

        internal void die()
        {
            // The wrist removes the claw and pincer first, so the three lower segments leave the
            // horde before the forearm.
            _leftWrist.die();
           
           
            
                _engine._manager.getLevel()._horde.Remove(this);
            

           
        }
    }
}
