/*
 * Draws the pincer at the tip of the boss's left arm. Every action call places it 14 pixels below
 * the claw, and at most once per 200 ms it flips between two 16x12 cells of the sheet. It has no
 * wander mode of its own, so it follows the claw in every behavior.
 */
using System.Collections.Generic;
using SFML.System;
using SFML.Graphics;

namespace Ascension.enemy.Boss1
{
    class Boss1LeftPincer:Monster
    {
        private Texture _texture;
        public Sprite _sprite { get; set; }
        private bool frame = true;
        private Clock _frameClock;
        private Engine _engine;

        private int _behavior;
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        Boss1Mouth _mouth;
        private Boss1LeftClaw _LeftClaw;

       /// <summary>
       /// The claw passed in must keep a valid _sprite, since action reads its position every call.
       /// </summary>
       public Boss1LeftPincer(Engine engine,Vector2f startPos,Boss1LeftClaw lc)
        {
            _frameClock = new Clock();

            _texture = new Texture("textures/boss_1.png");
            _sprite = new Sprite(_texture, new IntRect(48, 64, 16, 12));
            _damage = new Clock();

            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(8, 8);

            _behavior = 0;
            _engine = engine;
            _direction = 0;
            _LeftClaw = lc;
        }

       public void action(Vector2f playerPos)
       {
           float x = _LeftClaw._sprite.Position.X;
           float y = _LeftClaw._sprite.Position.Y + 14;
           _sprite.Position = new Vector2f(x, y);
           // Uses elapsed time, not a frame count, so the flip rate holds whatever the frame rate.
           if (_frameClock.ElapsedTime.AsMilliseconds() >= 200) //switches animation frame
           {
               if (frame == true)
               {

                   _sprite.TextureRect = new IntRect(48,64,16,12); //1st Sprite
               }
               else
               {
                   _sprite.TextureRect = new IntRect(64, 64, 16, 12); //2nd Sprite
               }

               // frame starts true, so the first flip shows the first cell again and the second
               // cell appears only after the next 200 ms.
               frame = !frame;
               _frameClock.Restart();
           }
       }

        internal void die()
        {
            // Removes only the pincer; it owns no further segments.
            _engine._manager.getLevel()._horde.Remove(this);
        }

        public void hit(byte damage)
        {

        }
    }
}
