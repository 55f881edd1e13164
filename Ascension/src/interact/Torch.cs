/*
 * A flickering torch with no player interaction. Every 200 ms loop picks a random frame out of
 * three tile regions that is never the current one. It applies that frame and restarts the clock.
 */
using System;

using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;
using Ascension.collect;

namespace Ascension.interact
{
    class Torch : Interactables
    {
        private Engine _engine;
        public Sprite _sprite { set; get; }
        private Vector2f _startPos;
        /// <summary>
        /// Three 16-pixel frames laid side by side on the same tile row.
        /// </summary>
        private IntRect[] _frames;
        private Random _rng;
        private byte frame;
        private Clock _frameClock;

        public Torch(Engine engine, Vector2f startPos)
        {
            _engine = engine;
            _startPos = startPos;
            // The seed is the current millisecond, from 0 to 999, so torches created within the
            // same millisecond produce the same flicker sequence.
            _rng = new Random(System.DateTime.Now.Millisecond);
            _frameClock = new Clock();
            frame = 0;
            _frames = new IntRect[3];
            _frames[0] = new IntRect(16, 16, 16, 16);
            _frames[1] = new IntRect(32, 16, 16, 16);
            _frames[2] = new IntRect(48, 16, 16, 16);

            // Loads its own texture file instead of using engine._texture.
            _sprite = new Sprite ( new Texture("textures/ascension_tileset.png") );
            _sprite.Origin = new Vector2f (8, 8);
            _sprite.TextureRect = _frames[0];
            _sprite.Position = startPos;
        }

        public void loop()
        {
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                bool set = true;
                // Rerolls until the result differs from the current frame. Each roll succeeds two
                // times in three, and from frame 1 the only outcomes are 0 and 2.
                while (set)
                {
                    byte r = Convert.ToByte(_rng.Next(0, 3));

                    if (r != frame)
                    {
                        frame = r;
                        set = false;
                    }
                }
                _sprite.TextureRect = _frames[frame];
                _frameClock.Restart();
            }

        }
    }
}
