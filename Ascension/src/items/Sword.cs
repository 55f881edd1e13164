/*
 * Holds a sword sprite: one 16-pixel tile from the engine texture with a centered origin, drawn at
 * double scale. Its action body is empty.
 */
using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;

namespace Ascension.items
{
    class Sword : Item
    {
        private Engine _engine;

        public Sprite _sprite
        {
            set;
            get;
        }

        public Sword(Engine engine)
        {
            _engine = engine;
            _sprite = new Sprite(_engine._texture);
            _sprite.TextureRect = new IntRect(128, 48, 16, 16);
            _sprite.Origin = new Vector2f(8, 8);
            // A scale of 2 doubles the drawn size of the 16-pixel tile, to 32 pixels.
            _sprite.Scale = new Vector2f(2, 2);
        }

        public void action()
        {
        }
    }
}
