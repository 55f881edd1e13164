/*
 * A sign that shows its message when read. When Z is pressed with the player within 32 pixels of
 * _startPos on both axes, loop passes _message to engine.displayMessage. The _delay clock and
 * active flag rate-limit this. Each call within 150 ms of the last restart returns early. The
 * first call after a display only restarts the clock, so a held Z cannot show the message on
 * back-to-back calls.
 */
using System;

using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;
using Ascension.collect;

namespace Ascension.interact
{
    class Sign : Interactables
    {
        private Engine _engine;
        public Sprite _sprite { set; get; }
        private Vector2f _startPos;
        private Clock _delay;
        /// <summary>
        /// Set when the message is shown. It is consumed by the next call past the delay, which
        /// restarts the clock.
        /// </summary>
        private bool active;
        private string _message;

        public Sign (Engine engine, Vector2f startPos, string message)
        {
            _engine = engine;
            _startPos = startPos;
            _message = message;

            active = false;
            _delay = new Clock();

            _sprite = new Sprite(_engine._texture, new IntRect(64, 48, 16, 16));
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.Position = _startPos;
        }

        public void loop()
        {
            // The clock starts in the constructor, so the sign also ignores input for its first
            // 150 ms.
            if (_delay.ElapsedTime.AsMilliseconds() <= 150)
                return;
            
            if(active)
            {
                _delay.Restart();
                active = false;
                return;
            }

            // Distances are measured from _startPos rather than the live sprite position.
            float fromX = Math.Abs(_engine._player._sprite.Position.X - _startPos.X);
            float fromY = Math.Abs(_engine._player._sprite.Position.Y - _startPos.Y);

            if (fromX <= 32 && fromY <= 32)
            {
                if (Keyboard.IsKeyPressed(Keyboard.Key.Z))
                {
                    _engine.displayMessage(_message, 0);
                    active = true;
                }
            }
        }
    }
}
