/*
 * Drives one segment of the boss's left arm, hung between the shoulder above it and the forearm it
 * creates below it. Each call to action first copies the shoulder's behavior code. It then either
 * pins the sprite at a fixed offset from the shoulder (code 0) or lets it wander in four
 * directions under the manager's movement check (code 1); any other code leaves the sprite where
 * it is. Building a bicep builds the whole chain beneath it, since each segment's constructor
 * creates the next one and adds it to the level's horde. die works the other way, taking the lower
 * segments out before the bicep.
 */
using System;
using System.Collections.Generic;
using SFML.System;
using SFML.Graphics;

namespace Ascension.enemy.Boss1
{
    class Boss1LeftBicep:Monster
    {
        private Texture _texture;
        public Sprite _sprite { get; set; }
        private bool frame = true;
        private Clock _frameClock;
        private Engine _engine;

        /// <summary>
        /// Public so the forearm can copy it each frame; action overwrites it from the shoulder
        /// before anything else.
        /// </summary>
        public int _behavior;
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        Boss1Mouth _mouth;
        Boss1LeftShoulder _LeftShoulder;
        Boss1LeftForearm _leftForearm;
        /// <summary>
        /// Steps left in the current wander run; it starts at 64 and is refilled to 64 whenever a
        /// new direction is drawn.
        /// </summary>
        private int _moveCount;

       public Boss1LeftBicep(Engine engine,Vector2f startPos,Boss1LeftShoulder ls)
        {
            _frameClock = new Clock();

            // Each segment loads its own copy of the sheet and shows a 16x16 cell of it.
            _texture = new Texture("textures/boss_1.png");
            _sprite = new Sprite(_texture, new IntRect(64, 48, 16, 16));
            _damage = new Clock();

            _sprite.Position = startPos;
            // Centre of the 16x16 cell, so Position and the 25-degree Rotation below act around
            // the middle of the sprite.
            _sprite.Origin = new Vector2f(8, 8);

            _behavior = 0;
            _engine = engine;
            _direction = 0;
            _sprite.Rotation = 25;
            _LeftShoulder = ls;
            // Needs _engine and the sprite's position set first, because the child is placed 6
            // left and 12 below this one and registers through the engine; e.g. a bicep at (100,
            // 50) starts its forearm at (94, 62).
            _leftForearm = new Boss1LeftForearm(_engine, new Vector2f(_sprite.Position.X-6, _sprite.Position.Y + 12), this);
            _engine._manager.getLevel()._horde.Add(_leftForearm);
            _moveCount = 64;
        }

       public void action(Vector2f playerPos)
       {
           // Because this overwrite comes first, the shoulder decides when the left arm changes
           // mode, whatever was stored here before.
           _behavior = _LeftShoulder._behavior;
           
           switch (_behavior)
           {
               case 0:
                   // Follow mode puts the bicep 8 left and 12 below the shoulder every frame and
                   // ignores its own wander state.
                   float x = _LeftShoulder._sprite.Position.X-8;
                   float y = _LeftShoulder._sprite.Position.Y +12;
                   _sprite.Position = new Vector2f(x, y);
                   break;
               case 1:
                   float x1 = _sprite.Position.X;
                   float y1 = _sprite.Position.Y;
                   // Next(0, 4) yields 0 to 3, matching the four direction cases below; the new
                   // direction may equal the old one.
                   Random newDir = new Random();
                   switch (_direction)
                   {
                       case 0:
                           // Direction 0 steps +y, down the screen. A step is taken only while the
                           // run has steps left and the manager allows the move; otherwise a new
                           // run starts and this call does not move. The constructor's 64 gives a
                           // first run of 64 steps, or 44.8 pixels at 0.7 a step.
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
                           // Also runs on the call that refilled the counter, so later runs start
                           // at 63 and cover 63 × 0.7 = 44.1 pixels.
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

                   // Written back even when the move was refused, in which case x1 and y1 are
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
            // The forearm's die passes on to the wrist, claw and pincer, so the lower segments
            // leave the horde before this one.
            _leftForearm.die();
           
            
                _engine._manager.getLevel()._horde.Remove(this);
           
            
        }
    }
}
