/*
 * Keeps only an engine reference and an empty action; _sprite is never assigned here, so it stays
 * null.
 */
using SFML.System;
using SFML.Audio;
using SFML.Window;
using SFML.Graphics;

namespace Ascension.items
{
    class Trident : Item
    {
        private Engine _engine;

        public Sprite _sprite
        { 
            set; get;
        }

        public Trident (Engine engine)
        {
            _engine = engine;
        }

        public void action()
        {
        }
    }
}
