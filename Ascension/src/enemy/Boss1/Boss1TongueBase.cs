/*
 * Drives the root of the boss's tongue. It sits 20 pixels below the mouth and builds the tongue's
 * middle section when created. It takes itself out of the horde, after asking that section to
 * retract, either 300 ms after creation or when the mouth calls retractTongue().
 */
using SFML.Window;
using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy.Boss1
{
    class Boss1TongueBase : Monster
    {
        private Texture _texture;
        public Sprite _sprite { get; set; }
        private bool frame = true;               
        private Clock _frameClock;
        private Engine _engine;
        private int _behavior;
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;

        private Boss1Mouth _mouth;
        private Boss1TongueMid _tongueMid;

        public Boss1TongueBase(Engine engine, Vector2f startPos, Boss1Mouth mouth)
        {
            _frameClock = new Clock();
            _texture = new Texture("textures/boss_1.png");
            _sprite = new Sprite(_texture, new IntRect(80, 64, 8, 8));
            _damage = new Clock();
            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(4, 4);
            _behavior = 0;
            _engine = engine;
            _direction = 0;

            _mouth = mouth;

            // The middle section starts 4 pixels below this base and is added to the horde.
            _tongueMid = new Boss1TongueMid(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y + 4), this);
            _engine._manager.getLevel()._horde.Add(_tongueMid);
        }

        public void action(Vector2f playerPos)
        {
            // Pinned to the mouth on each call, so the tongue follows the mouth as it tracks the
            // eyes.
            float x = _mouth._sprite.Position.X;
            float y = _mouth._sprite.Position.Y + 20;
            _sprite.Position = new Vector2f(x, y);

            // The frame clock starts at construction, so each base retracts itself about 300 ms
            // after it was made, before the mouth's 400 ms lick timer runs out.
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 300)
            {
                retractTongue();
                _frameClock.Restart();
            }
            
        }

        /// <summary>
        /// Called by action() and by the mouth when a lick ends; the middle section is told to
        /// retract before this base leaves the horde.
        /// </summary>
        public void retractTongue()
        {
            _tongueMid.retractTongue();
            _engine._manager.getLevel()._horde.Remove(this);
        }
        /// <summary>
        /// Hits on the tongue base have no effect.
        /// </summary>
        public void hit(byte damage)
        {
        }
    }
}
