/*
 * Drives the pincer at the tip of the boss's right arm, which never moves on its own: in both
 * behaviors copied from the claw, it sits 14 pixels below the claw. It also alternates between two
 * 16 by 12 frames every 200 ms. It has no children, so die() only removes the pincer itself from
 * the horde.
 */
using SFML.Window;
using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy.Boss1
{
    class Boss1RightPincer : Monster
    {
        private Texture _texture;
        public Sprite _sprite { get; set; }
        private bool frame = true;               
        private Clock _frameClock;
        private Engine _engine;
        public int _behavior;
        private int _direction;
        private Clock _damage;
        private Vector2f _playerPos;
        private Boss1Mouth _mouth;
        private Boss1RightClaw _RightClaw;

        public bool _behaviorComplete;

        public Boss1RightPincer(Engine engine, Vector2f startPos, Boss1RightClaw rc)
        {
            _frameClock = new Clock();
            _texture = new Texture("textures/boss_1.png");
            _sprite = new Sprite(_texture, new IntRect(48, 64, 16, 12));
            _damage = new Clock();
            _sprite.Position = startPos;
            _sprite.Origin = new Vector2f(8, 8);
            _behavior = 0;
            _engine = engine;
            _direction = 0;
            _RightClaw = rc;

            // The claw passes itself mid-construction, after setting its own _behavior to 0, so
            // this copies 0.
            _behavior = _RightClaw._behavior;
            _behaviorComplete = false;
        }

        public void action(Vector2f playerPos)
        {
            _behavior = _RightClaw._behavior;
            switch (_behavior)
            {
                // Both cases place the pincer at the same spot under the claw, so it trails the
                // claw even while the claw wanders.
                case 0:
                    float x = _RightClaw._sprite.Position.X;
                    float y = _RightClaw._sprite.Position.Y + 14;
                    _sprite.Position = new Vector2f(x, y);
                    break;
                case 1:
                    float x1 = _RightClaw._sprite.Position.X;
                    float y1 = _RightClaw._sprite.Position.Y + 14;
                    _sprite.Position = new Vector2f(x1, y1);
                    break;
            }

            // The animation runs in every behavior, after the position update.
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                if (frame)
                {
                    _sprite.TextureRect = new IntRect(48, 64, 16, 12);
                }
                else
                {
                    _sprite.TextureRect = new IntRect(64, 64, 16, 12);
                }
                frame = !frame;
                _frameClock.Restart();
            }
        }

        /// <summary>
        /// Last link of the newBehavior() chain; only clears the flag.
        /// </summary>
        internal void newBehavior()
        {
            _behaviorComplete = false;
        }

        public void hit(byte damage)
        {
        }

        /// <summary>
        /// End of the die() chain passed down from the claw.
        /// </summary>
        internal void die()
        {
            _engine._manager.getLevel()._horde.Remove(this);
        }
    }
}
