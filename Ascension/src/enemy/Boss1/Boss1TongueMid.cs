/*
 * Middle piece of the first boss's tongue. On construction it creates its Boss1TongueEnd and adds
 * it to the level's horde; each action pins it 8 px below its Boss1TongueBase; after 200 ms it
 * retracts itself together with the tip.
 */
using System.Collections.Generic;

using SFML.Graphics;
using SFML.Window;
using SFML.System;

namespace Ascension.enemy.Boss1 {
    class Boss1TongueMid : Monster {

        private Texture _texture;
        private Clock _frameClock;
        private Engine _engine;
        private int _behavior;
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        private bool frame;
        private Boss1Mouth _mouth;
        private Boss1TongueBase _tongueBase;
        private Boss1TongueEnd _tongueEnd;

        public Sprite _sprite { get; set; }

        public Boss1TongueMid(Engine engine, Vector2f startPos, Boss1TongueBase tb) {
            _frameClock = new Clock();
            _texture = new Texture("textures/boss_1.png");
            _sprite = new Sprite(_texture, new IntRect(80, 64, 8, 8));
            _damage = new Clock();
            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(4, 4);
            frame = true;
            _behavior = 0;
            _engine = engine;
            _direction = 0;
            _tongueBase = tb;
            // Needs _engine set and the level available, since the tip is registered in the horde
            // here; the tip starts 4 px below this piece until its first action moves it to 8 px.
            _tongueEnd = new Boss1TongueEnd(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y + 4), this);

            _engine._manager.getLevel()._horde.Add(_tongueEnd);
        }

        public void action(Vector2f playerPos) {
            float x = _tongueBase._sprite.Position.X;
            float y = _tongueBase._sprite.Position.Y + 8;

            _sprite.Position = new Vector2f(x, y);

            if(_frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                retractTongue();
                _frameClock.Restart();
            }
        }

        /// <summary>
        /// Removes the tip first, then this piece; removing an entry already gone leaves the list
        /// unchanged.
        /// </summary>
        public void retractTongue() {
            _tongueEnd.retractTongue();
            _engine._manager.getLevel()._horde.Remove(this);
        }

        public void hit(byte damage) {

        }
    }
}
