/*
 * Implements Item with only an engine reference and an action that does nothing.
 */
using SFML.Window;
using SFML.System;
using SFML.Graphics;

namespace Ascension.items
{
    class Staff : Item
    {

        public Sprite _sprite { get; set; }

        private Engine _engine;

        public Staff(Engine engine)
        {
            _engine = engine;
        }

        public void action()
        {
        }
    }
}
