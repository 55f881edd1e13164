/*
 * A stateless exit: on every loop call where its bounds overlap the player's, it calls
 * engine.exitStore, repeating for as long as the overlap lasts.
 */
using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;
using Ascension.collect;

namespace Ascension.interact
{
    class Return_Door : Interactables
    {
        private Engine _engine;
        public Sprite _sprite { set; get; }
        private Vector2f _startPos;

        public Return_Door(Engine engine, Vector2f startPos)
        {
            _engine = engine;
            _startPos = startPos;

            _sprite = new Sprite(engine._texture, new IntRect(32, 96, 16, 16));
            // No origin is set, so Position is the tile's top-left corner, unlike the centered
            // doors and signs.
            _sprite.Position = startPos;
        }

        public void loop()
        {
            if(_sprite.GetGlobalBounds().Intersects(_engine._player._sprite.GetGlobalBounds()))
            {
                _engine.exitStore();
            }
        }
    }
}
