/*
 * A stationary enemy that, each action call after more than 500 ms have passed, adds a Fire_Arrow
 * aimed at the player to the level's horde. Hits have no effect on it.
 */
using System;

using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy {
    class Turret : Monster {
        public Sprite _sprite { get; set; }

        private Engine _engine;
        private Vector2f _startPos;
        private Vector2f refPoint;

        private Clock _fireClock;

        public Turret(Engine engine, Vector2f startPos) {
            _engine = engine;
            _startPos = startPos;
            _sprite = new Sprite(engine._texture, new IntRect(80, 112, 16, 16));
            _sprite.Position = startPos;
            refPoint = new Vector2f(startPos.X, startPos.Y - 100);
            _sprite.Origin = new Vector2f(8.0f, 8.0f);
            _fireClock = new Clock();
        }

        public void action(Vector2f playerPos) {
            float x = Math.Abs(playerPos.X - _sprite.Position.X);
            float y = Math.Abs(playerPos.Y - 7f - _sprite.Position.Y);

            if(_fireClock.ElapsedTime.AsMilliseconds() > 500) {
                // Vector2f is a struct, so the arrow gets copies of both positions. It flies
                // toward where the player stood at this call.
                _engine._manager.getLevel()._horde.Add(new Fire_Arrow(_engine, _sprite.Position, playerPos, 0f));
                _fireClock.Restart();
            }
        }

        public void hit(byte damage) {
        }
    }
}
