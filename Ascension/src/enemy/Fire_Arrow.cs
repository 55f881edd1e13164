/*
 * A projectile that moves one x unit per action call along the straight line from its start point
 * to the target given at construction, with y computed from the slope. Any hit removes it from the
 * level's horde.
 */
using System;

using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy {
    class Fire_Arrow : Monster {
        public Sprite _sprite { get; set; }

        private Vector2f startPos;

        private Engine _engine;
        private Vector2f _startPos;
        private Vector2f _target;

        private Clock _update;
        private Random _rng;

        private int prev;
        private IntRect[] _frames;

        private bool quad;

        private float m; // Slope

        public Fire_Arrow(Engine engine, Vector2f startPos, Vector2f target, float angle) {
            _engine = engine;
            _startPos = startPos;
            _target = target;
            _update = new Clock();
            _sprite = new Sprite(engine._texture, new IntRect(64, 112, 16, 16));
            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(8.0f, 8.0f);
            _rng = new Random(DateTime.Now.Millisecond);

            // This is the slope of the start-to-target line. For example, start (0,0) and target
            // (10,5) give m = 0.5, so each x step moves y by 0.5.
            m = (target.Y - startPos.Y) / (target.X - startPos.X);

            // quad records whether the target lies left of the start, which fixes the x step
            // direction for the whole flight.
            if (target.X < startPos.X) {
                quad = true;
            } else {
                quad = false;
            }

            _frames = new IntRect[3];
            _frames[0] = new IntRect(32, 112, 16, 16);
            _frames[1] = new IntRect(48, 112, 16, 16);
            _frames[2] = new IntRect(64, 112, 16, 16);
        }

        public void action(Vector2f playerPos) {
            float x = _sprite.Position.X;
            if (quad) {
                x--;
            } else {
                x++;
            }
            // y is recomputed from the start point rather than incremented, so the arrow stays on
            // the line. With m = 0.5 and x four units past the start, y = start.Y + 2. Steeper
            // lines cover more distance per call.
            float y = _startPos.Y + m * (x - _startPos.X);

            _sprite.Position = new Vector2f(x, y);
        }

        public void hit(byte damage) {
            _engine._manager.getLevel()._horde.Remove(this);
        }
    }
}
