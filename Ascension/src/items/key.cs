/*
 * Builds a fixed sprite for a key item from the shared engine texture. Calling its action does
 * nothing.
 */
using SFML.Window;
using SFML.System;
using SFML.Graphics;

namespace Ascension.items
{
    class Key : Item
    {

        public Sprite _sprite { get; set; }

        private Engine _engine;

        public Key(Engine engine)
        {
            _engine = engine;
            _sprite = new Sprite(_engine._texture);
            _sprite.TextureRect = new IntRect(80, 32, 16, 16);
            // The origin at (8, 8) centres the 16-pixel frame on the sprite's position, and the
            // scale of 2 draws it 32 pixels wide.
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.Scale = new Vector2f(2, 2);
        }

        public void action()
        {
        }
    }
}
