/*
 * Moves a ghost enemy half a unit per call toward the player on each axis, with no collision check
 * on the step itself. It swaps the sprite cell to face left or right. It then asks the level
 * manager's checkLeap about the new position to choose between drawn and invisible, and hits have
 * no effect.
 */
using SFML.Graphics;
using SFML.System;
using Ascension.textures;
using Ascension.collect;

namespace Ascension.enemy
{
    class Ghost : Monster
    {
        private Engine _engine;
        private bool frame = true;
        public Sprite _sprite { get; set; }

        public Ghost(Engine engine, Vector2f startPos)
        {
            _engine = engine;
            _sprite = new Sprite(_engine._texture, new IntRect(16,32, 16, 16));
            _sprite.Origin = new Vector2f(8,8);
            _sprite.Position = startPos;
        }

        public void action(Vector2f playerPos)
        {
            float newX = _sprite.Position.X;
            float newY = _sprite.Position.Y;
            if (playerPos.X < newX)
            {
                newX -= (float)0.5;
                _sprite.TextureRect = new IntRect(16, 32, 16, 16);
            }
            else
            {
                newX += (float)0.5;
                _sprite.TextureRect = new IntRect(0, 32, 16, 16);
            }
            if (playerPos.Y < newY)
            {
                newY -= (float)0.5;
            }
            else
            {
                newY += (float)0.5;
            }
            _sprite.Position = new Vector2f(newX,newY);
            // When checkLeap fails, the ghost keeps moving but is drawn with alpha 0, so it stays
            // invisible until it reaches a position the check accepts.
            if(_engine._manager.checkLeap(this, _sprite.Position, true))
            {
                _sprite.Color = new Color(255, 255, 255, 255);
            }
            else
            {
                _sprite.Color = new Color(255, 255, 255, 0);
            }
        }

        public void hit(byte damage)
        {
        }
    }
}
