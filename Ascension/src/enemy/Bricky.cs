/*
 * Drives a block enemy that sits still until the player lines up with it on the same row or column
 * within 7 tiles (112 px), then charges toward the player in 3 px steps until checkEnemyMove
 * refuses the move, and slides back toward its start in 0.5 px steps. Two flags form the state
 * machine: idle (both false), attacking, and returning. While the player is near or a charge is
 * under way, updateSprite picks a facing frame.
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
    class Bricky : Monster
    {
        public Sprite _sprite { get; set; }
        private Engine _engine;
        private Vector2f _start;
        private Texture _tex;
        private Clock _frameClock, _resetClock;
        /// <summary>
        /// Frame 0 is the idle look, 1 faces down, 2 faces left, 3 faces right.
        /// </summary>
        private IntRect[] _frames;
        private bool attacking;
        private bool returning;
        /// <summary>
        /// Uses the checkEnemyMove codes: 0 is +Y, 1 is -Y, 2 is -X, 3 is +X.
        /// </summary>
        private byte direction;

        public Bricky(Vector2f start, Engine engine)
        {
            _engine = engine;
            _start = start;
            _tex = engine._texture;
            _sprite = new Sprite(_tex, new IntRect(80, 0, 16, 16));
            _sprite.Position = start;
            _sprite.Origin = new Vector2f(_sprite.TextureRect.Width / 2, _sprite.TextureRect.Height / 2);

            _frameClock = new Clock();
            _resetClock = new Clock();

            attacking = false;
            returning = false;

            _frames = new IntRect[4];
            _frames[0] = new IntRect(80, 0, 16, 16);
            _frames[1] = new IntRect(0, 80, 16, 16);
            _frames[2] = new IntRect(16, 80, 16, 16);
            _frames[3] = new IntRect(32, 80, 16, 16);
        }

        public void action(Vector2f playerPos)
        {
            float xPlayerPos = playerPos.X;
            float yPlayerPos = playerPos.Y;
            float xPos = _sprite.Position.X;
            float yPos = _sprite.Position.Y;
            float xDist = Math.Abs(xPos - xPlayerPos);
            float yDist = Math.Abs(yPos - yPlayerPos);

            if (((xDist <= 7 * 16) && (yDist <= 7 * 16)) || (attacking))
            {
                updateSprite(playerPos);
            }
            else
            {
                _sprite.TextureRect = _frames[0];
            }

            if (attacking && !returning)
            {
                attack();
            }
            else if (returning && !attacking)
            {
                reset();
            }
            else if (!attacking && !returning)
            {
                // Alignment needs exact float equality of X or Y. Example: Bricky at (200,100),
                // player at (150,100): distances 50 and 0, Y matches, and player X is smaller, so
                // direction 2 is chosen. X is compared first, so Y only decides when the X values
                // are equal.
                if ((xDist <= 7 * 16) && (yDist <= 7 * 16) && ((xPlayerPos == xPos) || (yPlayerPos == yPos)))
                {
                    attacking = true;

                    if (xPlayerPos < xPos)
                    {
                        direction = 2;
                    }
                    else if (xPlayerPos > xPos)
                    {
                        direction = 3;
                    }
                    else if (yPlayerPos < yPos)
                    {
                        direction = 1;
                    }
                    else
                    {
                        direction = 0;
                    }
                }
            }
        }

        public void hit(byte damage)
        {

        }

        /// <summary>
        /// The sprite is moved before the check, so the step that hits the obstacle is kept and the
        /// block stops where checkEnemyMove first refuses.
        /// </summary>
        private void attack()
        {
            float xPos = _sprite.Position.X;
            float yPos = _sprite.Position.Y;
            returning = false;
            switch (direction)
            {
                case 0:
                    yPos += 3;
                    break;
                case 1:
                    yPos -= 3;
                    break;
                case 2:
                    xPos -= 3;
                    break;
                case 3:
                    xPos += 3;
                    break;
            }

            Vector2f v = new Vector2f(xPos, yPos);
            _sprite.Position = v;
            if (!_engine._manager.checkEnemyMove(this, v, direction, false))
            {
                attacking = false;
                returning = true;
            }
        }

        /// <summary>
        /// Each 3 px charge step is undone by six 0.5 px return steps, which lets the exact
        /// comparison with _start match when the block gets back.
        /// </summary>
        private void reset()
        {
            float xPos = _sprite.Position.X;
            float yPos = _sprite.Position.Y;
            attacking = false;
            switch (direction)
            {
                case 0:
                    yPos -= 0.5f;
                    break;
                case 1:
                    yPos += 0.5f;
                    break;
                case 2:
                    xPos += 0.5f;
                    break;
                case 3:
                    xPos -= 0.5f;
                    break;
            }
            _sprite.Position = new Vector2f(xPos, yPos);

            if ((xPos == _start.X) && (yPos == _start.Y))
            {
                returning = false;
                attacking = false;
            }
        }

        /// <summary>
        /// A player more than 16 px left or right picks the side frame; anything within 16 px
        /// across shows the down frame, whether the player is above or below.
        /// </summary>
        private void updateSprite(Vector2f playerPos)
        {
            float xPlayerPos = playerPos.X;
            float yPlayerPos = playerPos.Y;
            float xPos = _sprite.Position.X;
            float yPos = _sprite.Position.Y;

            if(xPlayerPos < (xPos-16))
            {
                //left
                _sprite.TextureRect = _frames[2];
            }
            else if(xPlayerPos > (xPos+16))
            {
                //right
                _sprite.TextureRect = _frames[3];
            }
            else
            {
                //down
                _sprite.TextureRect = _frames[1];
            }
        }
    }
}
