/*
 * Plays an animation from a sprite sheet made of equal-sized frames laid out in a grid, and draws
 * the current frame with SpriteBatch. A source rectangle picks out the current frame. The update
 * methods move that rectangle through the grid row by row: left to right, then down to the next
 * row. All update methods share one millisecond countdown timer, so switching between them keeps
 * the current frame and the countdown. reset and reverseReset place the current frame at the first
 * or last cell, ready for the play-once methods.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Ascension
{
    /// <summary>
    /// Strongly reminded to make use of sprite sheets and tilesets where possible
    /// as this is far more efficient.
    /// </summary>
    public class Animation
    {
        /// <summary>
        /// The sheet is divided evenly by integer division, so leftover pixels are never drawn; a
        /// 100-pixel-wide sheet with 3 frames gives 33-pixel frames and skips the last column.
        /// </summary>
        Texture2D tex;

        /// <summary>
        /// Its X and Y are recomputed after every frame change as frame index times frame size, so
        /// it always covers exactly one cell.
        /// </summary>
        Rectangle source;

        /// <summary>
        /// Centre of one frame, truncated by integer division (a 33-pixel frame gives 16). Used as
        /// the rotation pivot and for centring.
        /// </summary>
        Vector2 origin;

        public int currentFrameX;
        public int frameCountX;

        public int currentFrameY;
        public int frameCountY;

        public int frameWidth;
        public int frameHeight;

        /// <summary>
        /// Milliseconds left before the next frame change. It starts at zero, so the first update
        /// call advances straight away.
        /// </summary>
        float timer;

        /// <summary>
        /// Milliseconds per frame. It is added back onto the timer instead of being assigned, so
        /// overshoot carries over: with speed 100, timer 10 and a 16 ms tick, the timer goes to -6
        /// and then to 94. Each tick advances at most one frame.
        /// </summary>
        public float animationSpeed;

        public Vector2 getOrigin
        {
            get { return origin; }
        }

        public Animation(Texture2D tex, int framesWide, float animationSpeed)
        {
            this.tex = tex;
            this.frameCountX = framesWide;
            // A single-row strip.
            this.frameCountY = 1;

            this.animationSpeed = animationSpeed;

            //We get the individual frame's dimensions for further reference.
            frameWidth = tex.Width / frameCountX;
            frameHeight = tex.Height / frameCountY;

            //Set the origin as a vector 2.
            origin.X = frameWidth / 2;
            // With one row, tex.Height equals frameHeight, so this gives the same origin as the
            // other constructors.
            origin.Y = tex.Height / 2;

            //Instantiate the source rectangle that will be used to cull from the texture.
            source = new Rectangle(0, 0, frameWidth, frameHeight);
        }

        public Animation(Texture2D tex, int framesWide, int framesHigh, float animationSpeed)
        {
            this.tex = tex;
            this.frameCountX = framesWide;
            this.frameCountY = framesHigh;

            this.animationSpeed = animationSpeed;

            //We get the individual frame's dimensions for further reference.
            frameWidth = tex.Width / frameCountX;
            frameHeight = tex.Height / frameCountY;

            //Set the origin as a vector 2.
            origin.X = frameWidth / 2;
            origin.Y = frameHeight / 2;

            //Instantiate the source rectangle that will be used to cull from the texture.
            source = new Rectangle(0, 0, frameWidth, frameHeight);
        }

        //Copy constructor.
        public Animation(Animation animation)
        {
            // Shares the texture and copies only the layout and speed; the current frame and timer
            // start at zero, so the copy plays independently from the first cell.
            this.tex = animation.tex;
            this.frameCountX = animation.frameCountX;
            this.frameCountY = animation.frameCountY;

            this.animationSpeed = animation.animationSpeed;

            //We get the individual frame's dimensions for further reference.
            frameWidth = tex.Width / frameCountX;
            frameHeight = tex.Height / frameCountY;

            //Set the origin as a vector 2.
            origin.X = frameWidth / 2;
            origin.Y = frameHeight / 2;

            //Instantiate the source rectangle that will be used to cull from the texture.
            source = new Rectangle(0, 0, frameWidth, frameHeight);
        }

        /// <summary>
        /// The timer is left alone, so the first change after a reset comes when the remaining
        /// countdown runs out.
        /// </summary>
        public void reset()
        {
            this.currentFrameX = 0;
            this.currentFrameY = 0;
            source.X = currentFrameX * frameWidth;
            source.Y = currentFrameY * frameHeight;
        }

        public void reverseReset()
        {
            this.currentFrameX = this.frameCountX - 1;
            this.currentFrameY = this.frameCountY - 1;
            source.X = currentFrameX * frameWidth;
            source.Y = currentFrameY * frameHeight;
        }

        public void update(GameTime gameTime)
        {
            timer -= gameTime.ElapsedGameTime.Milliseconds;
            if (timer <= 0)
            {
                timer += animationSpeed;

                // Row-major step. On a 4x2 sheet, (3,0) goes to (0,1), and (3,1) wraps back to
                // (0,0).
                currentFrameX++;
                if (currentFrameX >= this.frameCountX)
                {
                    currentFrameX = 0;

                    currentFrameY++;
                    if (currentFrameY >= this.frameCountY)
                    {
                        currentFrameY = 0;
                    }
                }

                source.X = currentFrameX * frameWidth;
                source.Y = currentFrameY * frameHeight;
            }
        }

        //Returns false as long as there's frames to be updated.
        public bool updateOnce(GameTime gameTime)
        {
            timer -= gameTime.ElapsedGameTime.Milliseconds;
            if (timer <= 0)
            {
                timer += animationSpeed;

                //Return true (done) if statement is met.
                if (currentFrameX == this.frameCountX - 1 && currentFrameY == this.frameCountY - 1)
                {
                    return true;
                }

                currentFrameX++;
                if (currentFrameX >= this.frameCountX)
                {
                    currentFrameX = 0;

                    currentFrameY++;
                    if (currentFrameY >= this.frameCountY)
                    {
                        currentFrameY = 0;
                    }
                }

                source.X = currentFrameX * frameWidth;
                source.Y = currentFrameY * frameHeight;
            }
            return false;
        }

        public void updateReverse(GameTime gameTime)
        {
            timer -= gameTime.ElapsedGameTime.Milliseconds;
            if (timer <= 0)
            {
                timer += animationSpeed;

                // Mirror of the forward step: it moves left, then to the end of the previous row,
                // and wraps from (0,0) to the bottom-right cell.
                currentFrameX--;
                if (currentFrameX < 0)
                {
                    currentFrameX = this.frameCountX - 1;

                    currentFrameY--;
                    if (currentFrameY < 0)
                    {
                        currentFrameY = this.frameCountY - 1;
                    }
                }

                source.X = currentFrameX * frameWidth;
                source.Y = currentFrameY * frameHeight;
            }
        }

        //Stops at first animation frame.
        public void updateReverseOnce(GameTime gameTime)
        {
            timer -= gameTime.ElapsedGameTime.Milliseconds;
            if (timer <= 0)
            {
                timer += animationSpeed;

                // Holds on the first cell. The timer has already been refilled, so each later tick
                // just returns here.
                if (currentFrameX == 0 && currentFrameY == 0)
                {
                    return;
                }

                currentFrameX--;
                if (currentFrameX < 0)
                {
                    currentFrameX = this.frameCountX - 1;

                    currentFrameY--;
                    if (currentFrameY < 0)
                    {
                        currentFrameY = this.frameCountY - 1;
                    }
                }

                source.X = currentFrameX * frameWidth;
                source.Y = currentFrameY * frameHeight;
            }
        }

        public void draw(SpriteBatch spriteBatch, Vector2 position)
        {
            // There is no rotation and the origin is zero, so position is the frame's top-left
            // corner.
            spriteBatch.Draw(tex, position, source, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
        }

        public void draw(SpriteBatch spriteBatch, Vector2 position, SpriteEffects flip)
        {
            spriteBatch.Draw(tex, position, source, Color.White, 0f, Vector2.Zero, 1f, flip, 0f);
        }

        public void draw(SpriteBatch spriteBatch, Vector2 position, SpriteEffects flip, Color color)
        {
            spriteBatch.Draw(tex, position, source, color, 0f, Vector2.Zero, 1f, flip, 0f);
        }

        public void draw(SpriteBatch spriteBatch, Vector2 position, SpriteEffects flip, Color color, float scale)
        {
            spriteBatch.Draw(tex, position, source, color, 0f, Vector2.Zero, scale, flip, 0f);
        }

        public void draw(SpriteBatch spriteBatch, Vector2 position, SpriteEffects flip, Color color, float scale, float rotation)
        {
            // Adding origin to position and passing origin as the pivot keeps the unrotated
            // frame's top-left at position, while rotation and scaling happen around the frame's
            // centre.
            spriteBatch.Draw(tex, position + origin, source, color, rotation, origin, scale, flip, 0f);
        }

        public void drawCharacterSelect(SpriteBatch spriteBatch, Vector2 centre, Color color)
        {
            // Subtracting origin centres the frame on the given point; there is no flip, scale or
            // rotation.
            spriteBatch.Draw(tex, centre - origin,source, color);
        }


    }
}
