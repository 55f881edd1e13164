/*
 * An invisible trigger. The first time its bounds overlap the player's, loop calls
 * engine.engageBossMode and sets hit. Every later call then returns immediately, so boss mode is
 * engaged only once per trigger object.
 */
using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;
using Ascension.collect;

namespace Ascension.interact
{
    class BossTrigger : Interactables
    {

        private Engine _engine;
        public Sprite _sprite { set; get; }
        private Vector2f _startPos;
        private bool hit;

        public BossTrigger(Engine engine, Vector2f startPos) {
            _engine = engine;
            hit = false;
            _startPos = startPos;

            _sprite = new Sprite(_engine._texture);
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.TextureRect = new IntRect(208, 0, 16, 16);
            // An alpha of 0 draws the tile fully transparent, but the sprite keeps its 16x16
            // bounds, so the intersection test still works.
            _sprite.Color = new Color(255, 255, 255, 0);
            _sprite.Position = startPos;
        }

        public void loop()
        {
            if (hit)
            {
                return;
            }

            // The test uses global bounds, so it depends on the player sprite's size and origin as
            // well as its position.
            if (_sprite.GetGlobalBounds().Intersects(_engine._player._sprite.GetGlobalBounds()))
            {     
                _engine.engageBossMode();
                hit = true;
            }
        }
    }
}
