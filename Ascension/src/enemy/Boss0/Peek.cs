/*
 * Shows the boss head peeking out of one of three holes on the row at Y 24, and removes itself
 * once the snake has emerged. The constructor also stores the chosen hole as the boss's _spawn,
 * which Snake_Cont uses to place and space new segments.
 */
using System.Collections.Generic;
using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy.Boss0 {
    class Peek : Monster {

        public Sprite _sprite { get; set; }
        public Engine _engine;
        private Snake_Cont _boss;
        private byte _pos;
        private Vector2f[] _peekLoc;

        public Peek(Engine engine, Snake_Cont boss, byte pos) {
            _engine = engine;
            _boss = boss;
            _pos = pos;
            _peekLoc = new Vector2f[3];
            _peekLoc[0] = new Vector2f(1032, 24);
            _peekLoc[1] = new Vector2f(1112, 24);
            _peekLoc[2] = new Vector2f(1192, 24);
            _sprite = new Sprite(_boss._texture, new IntRect(0, 48, 32, 16));
            _sprite.Origin = new Vector2f(16, 8);
            // pos must be 0, 1 or 2; any other value throws on the array index.
            _sprite.Position = _peekLoc[pos];
            _boss._spawn = _peekLoc[pos];
        }

        public void action(Vector2f playerPos) {
            if (!_boss.isPeeking)
                _engine._manager.getLevel()._horde.Remove(this);
        }

        public void hit(byte damage) {

        }
    }
}
