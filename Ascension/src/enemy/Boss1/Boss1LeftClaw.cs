/*
 * Moves the claw segment near the end of the boss's left arm, which follows the wrist and owns the
 * pincer below it. On each action call it copies the wrist's behavior code. It then either snaps
 * 14 pixels straight below the wrist (code 0) or wanders one 0.7-pixel step at a time in a random
 * direction, asking the manager before each step (code 1). Construction creates the pincer and
 * adds it to the level's horde, and die removes the pincer before the claw.
 */
using System;
using System.Collections.Generic;
using SFML.System;
using SFML.Graphics;

namespace Ascension.enemy.Boss1
{
    class Boss1LeftClaw:Monster
    {
        private Texture _texture;
        public Sprite _sprite { get; set; }
        private bool frame = true;
        private Clock _frameClock;
        private Engine _engine;

        /// <summary>
        /// Private here, unlike the upper segments, since the pincer follows only the claw's
        /// position and never reads its mode.
        /// </summary>
        private int _behavior;
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        Boss1Mouth _mouth;
        Boss1LeftWrist _LeftWrist;
        private Boss1LeftPincer _leftPincer;
        /// <summary>
        /// Steps remaining in the current wander run, refilled to 64 on each direction change.
        /// </summary>
        private int _moveCount;
       public Boss1LeftClaw(Engine engine,Vector2f startPos,Boss1LeftWrist lw)
        {
            _frameClock = new Clock();

            _texture = new Texture("textures/boss_1.png");
            // A 16x14 cell; with origin (8, 8), the position point sits one pixel below the cell's
            // vertical middle.
            _sprite = new Sprite(_texture, new IntRect(48, 52, 16, 14));
            _damage = new Clock();

            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(8, 8);

            _behavior = 0;
            _engine = engine;
            _direction = 0;
            _LeftWrist = lw;
            // Placed 12 below the claw, but the pincer's own action moves it to 14 below; e.g. a
            // claw at (40, 80) creates the pincer at (40, 92) and then holds it at (40, 94).
            _leftPincer = new Boss1LeftPincer(_engine,new Vector2f(_sprite.Position.X,_sprite.Position.Y+12),this);
            // Uses _engine, so this must stay after the assignment above.
            _engine._manager.getLevel()._horde.Add(_leftPincer);
            _moveCount = 64;
        }

       public void action(Vector2f playerPos)
       {
           // The wrist copies the forearm's mode, so the claw ends up with the mode chosen higher
           // up the arm.
           _behavior = _LeftWrist._behavior;
           
           switch (_behavior)
           {
               case 0:
                   // Follow mode keeps the claw directly under the wrist, so any offset built up
                   // while wandering is dropped at once.
                   float x = _LeftWrist._sprite.Position.X;
                   float y = _LeftWrist._sprite.Position.Y + 14;
                   _sprite.Position = new Vector2f(x, y);
                   break;
               case 1:
                   float x1 = _sprite.Position.X;
                   float y1 = _sprite.Position.Y;
                   // Drawn values 0 to 3 map to down, up, left and right in the cases below.
                   Random newDir = new Random();
                   switch (_direction)
                   {
                       case 0:
                           // If the counter has run out or the manager rejects direction 0 from
                           // the current position, this call draws a new direction and refills the
                           // counter instead of stepping.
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
                           // Refill followed by this decrement means each fresh run starts at 63
                           // and takes its first step on the next call.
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

                   // Set on every wander call; when no step was taken the position is rewritten
                   // unchanged.
                   _sprite.Position = new Vector2f(x1, y1);
                   break;
           }
       }

        public void hit(byte damage)
        {

        }

        internal void die()
        {
            // Pincer first, then the claw, so nothing below the claw stays in the horde.
            _leftPincer.die();
                
           
            

                _engine._manager.getLevel()._horde.Remove(this);
            

           
        }
    }
}
