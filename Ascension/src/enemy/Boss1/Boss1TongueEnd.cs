/*
 * Tip of the first boss's tongue, added to the horde by Boss1TongueMid. Each action pins it 8 px
 * below the mid piece, and once its own clock reaches 100 ms it removes itself from the horde, so
 * it lasts about half as long as the mid piece's 200 ms.
 */
using System.Collections.Generic;

using SFML.Graphics;
using SFML.Window;
using SFML.System;

namespace Ascension.enemy.Boss1 {
    class Boss1TongueEnd : Monster {

        private Texture _texture;
        private Clock _frameClock;
        private Engine _engine;
        private int _behavior;
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        private bool frame;
        private Boss1Mouth _mouth;
        private Boss1TongueMid _tongueMid;

        public Sprite _sprite { get; set; }

        public Boss1TongueEnd(Engine engine, Vector2f startPos, Boss1TongueMid tm) {
            _frameClock = new Clock();
            _texture = new Texture("textures/boss_1.png");
            _sprite = new Sprite(_texture, new IntRect(80, 48, 8, 8));
            _damage = new Clock();
            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(4, 4);
            frame = true;
            _behavior = 0;
            _engine = engine;
            _direction = 0;
            _tongueMid = tm;
        }

        public void action(Vector2f playerPos) {
            // Position follows the mid piece rather than startPos, which only places the tip until
            // its first action.
            float x = _tongueMid._sprite.Position.X;
            float y = _tongueMid._sprite.Position.Y + 8;

            _sprite.Position = new Vector2f(x, y);

            if(_frameClock.ElapsedTime.AsMilliseconds() >= 100)
            {
                retractTongue();
                _frameClock.Restart();
            }
        }

        /// <summary>
        /// Also called by Boss1TongueMid.retractTongue, so the tip leaves together with the mid
        /// piece.
        /// </summary>
        public void retractTongue() {
            _engine._manager.getLevel()._horde.Remove(this);
        }

        public void hit(byte damage) {

        }
    }
}
