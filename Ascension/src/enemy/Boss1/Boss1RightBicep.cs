/*
 * Controls the upper segment of the boss's right arm as a mirror of the left bicep. It hangs 8
 * right and 12 below the right shoulder, is tilted -25 degrees, and creates a right forearm placed
 * to its right. Each action call takes the shoulder's behavior code and then either follows the
 * shoulder (code 0) or wanders in 0.7-pixel steps under the manager's movement check (code 1). It
 * also holds a public _behaviorComplete flag, which newBehavior clears before passing the call on
 * to the forearm. die calls the forearm's die before removing the bicep from the horde.
 */
using System;
using System.Collections.Generic;
using SFML.System;
using SFML.Graphics;

namespace Ascension.enemy.Boss1
{
    class Boss1RightBicep:Monster
    {
        private Texture _texture;
        public Sprite _sprite { get; set; }
        private bool frame = true;
        private Clock _frameClock;
        private Engine _engine;

        public int _behavior;
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        Boss1Mouth _mouth;
        Boss1RightShoulder _RightShoulder;
        Boss1RightForearm _rightForearm;
        /// <summary>
        /// Public flag set false at construction and by newBehavior; nothing in this class sets it
        /// true.
        /// </summary>
        public bool _behaviorComplete;
        private int _moveCount;

       public Boss1RightBicep(Engine engine,Vector2f startPos,Boss1RightShoulder rs)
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
            // Negative rotation tilts the opposite way to the left bicep's 25 degrees, keeping the
            // two arms mirrored.
            _sprite.Rotation = -25;
            _RightShoulder = rs;
            // Offset 6 right rather than left; e.g. a bicep at (200, 50) starts its forearm at
            // (206, 62).
            _rightForearm = new Boss1RightForearm(_engine, new Vector2f(_sprite.Position.X+6, _sprite.Position.Y + 12), this);
            _engine._manager.getLevel()._horde.Add(_rightForearm);
            // Reads the shoulder at once, so rs must be non-null at construction; the left bicep
            // reads its shoulder only inside action.
            _behavior = _RightShoulder._behavior;
            _behaviorComplete = false;
            _moveCount = 64;
        }

       public void action(Vector2f playerPos)
       {
           // Taken fresh from the shoulder each call, so the value copied in the constructor
           // matters only until the first action.
           _behavior = _RightShoulder._behavior;
           
           
           switch (_behavior)
           {
               case 0:
                   // Follow mode: e.g. a shoulder at (192, 38) puts the bicep at (200, 50).
                   float x = _RightShoulder._sprite.Position.X +8;
                   float y = _RightShoulder._sprite.Position.Y +12;
                   _sprite.Position = new Vector2f(x, y);
                   break;
               case 1:
                   float x1 = _sprite.Position.X;
                   float y1 = _sprite.Position.Y;
                   // Draws the next direction, 0 to 3, whenever a run ends.
                   Random newDir = new Random();
                   switch (_direction)
                   {
                       case 0:
                           // Steps down only while the counter is above zero and the manager
                           // allows direction 0; otherwise a new direction and a full counter take
                           // the place of the step for this call.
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
                           // Because of refill-then-decrement, runs after the first last 63 steps
                           // of 0.7, about 44.1 pixels when nothing blocks them.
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

                   // While wandering, the bicep leaves its shoulder offset; it snaps back on the
                   // next code-0 call.
                   _sprite.Position = new Vector2f(x1, y1);
                   break;
           }
       }

        internal void die()
        {
            // Forearm first, then the bicep itself.
            _rightForearm.die();
            
            _engine._manager.getLevel()._horde.Remove(this);
           
        }

        public void newBehavior()
        {
            // The flag is cleared before the forearm's newBehavior runs, so the bicep is already
            // marked incomplete at that point.
            _behaviorComplete = false;
            _rightForearm.newBehavior();
        }
        public void hit(byte damage)
        {

        }
    }
}
