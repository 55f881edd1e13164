/*
 * An NPC that trails the player, takes damage from enemies it touches, animates, and shows a line
 * of dialogue when the player presses Z nearby. Each call to loop runs action to move it and
 * checkHit to apply damage, then animation and the interaction check on their own clocks.
 * _damageClock limits how often it can be hurt. When its hit points run out, it removes itself
 * from the current level's NPC list.
 */
using System;
using System.Collections.Generic;
using SFML.System;
using SFML.Window;
using SFML.Graphics;
using Ascension.enemy;

namespace Ascension.npcs
{
    class Helper : NPC
    {
        public Sprite _sprite { get; set; }

        private Engine _engine;

        //Animation Clocks
        private Clock _frameClock; //Time in between frame changes
        private Clock _reset; //Reset for Message
        private bool frame; //Current walking animation frame

        private Clock _damageClock;

        private bool active; //Reset Bool for Message

        public float _maxHP { get; set; }

        public float _hp { get; set; }

        private bool _hit;

        List<Monster> _enemies; //Temporary List used for checking hits

        public Helper(Engine engine, Vector2f startPos)
        {
            _engine = engine;
            _frameClock = new Clock();
            _reset = new Clock();
            active = false;
            _sprite = new Sprite(_engine._texture, new IntRect(48, 32, 16, 16));
            frame = true;
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.Position = startPos;
            _hit = false;
            _maxHP = 3;
            _hp = _maxHP;
            _damageClock = new Clock();
        }

        public void action()
        {
            float x = _engine._player._sprite.Position.X,
                  y = _engine._player._sprite.Position.Y,
                  helperX = _sprite.Position.X,
                  helperY = _sprite.Position.Y;
            // The old position is kept so that a step onto a blocked tile, or next to an enemy,
            // can be undone.
            Vector2f currentPos = _sprite.Position;
            // Each axis moves 0.5 pixels toward the player per call; when the coordinates are
            // equal, the else branch still steps +0.5.
            if (x < helperX) { helperX -= 0.5f; }
            else { helperX += 0.5f; }
            if (y < helperY) { helperY -= 0.5f; }
            else { helperY += 0.5f; }
            _sprite.Position = new Vector2f(helperX, helperY);
            // With a null enemy, every horde member within 16 pixels blocks the step, as do tiles
            // that enemies cannot enter.
            if (!_engine._manager.checkLeap(null, _sprite.Position, true))
            {
                _sprite.Position = currentPos;
            }
        }

        public void checkHit()
        {
            _enemies = _engine._manager.getLevel()._horde;
            foreach (Monster enemy in _enemies)
            {
                float delta = _damageClock.ElapsedTime.AsSeconds();
                // Damage can land only after more than 2 seconds since the last hit. A hit
                // restarts the clock, so any later enemies in the same pass fall into the red
                // branch.
                if (delta > 2)
                {
                    _hit = true;
                    if (_sprite.GetGlobalBounds().Intersects(enemy._sprite.GetGlobalBounds()))
                    {
                        // At 0.5 per hit against 3 max HP, six hits remove the helper.
                        helperHit(0.5f);
                        Console.WriteLine("Helper got Hit! " + _hp + "/" + _maxHP);
                        _damageClock.Restart();
                    }
                    else { _sprite.Color = Color.White; }

                }
                else if (_hit)
                {
                    _sprite.Color = Color.Red;
                }
            }
        }

        public void helperHit(float damage)
        {
            _hp -= damage;
            if (_hp <= 0)
            {
                // Removal from the level's NPC list is what takes the helper out of the game.
                _engine._manager.getLevel()._npc.Remove(this);
            }
        }

        public void loop()
        {
            //Behaviors
            action();
            checkHit();

            //Animation
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 500)
            {
                // The sprite alternates between two 16-pixel frames every 500 ms.
                if (frame)
                { _sprite.TextureRect = new IntRect(32, 32, 16, 16); }
                else { _sprite.TextureRect = new IntRect(48, 32, 16, 16); }
                frame = !frame;
                _frameClock.Restart();
            }

            //Interactions
            if (_reset.ElapsedTime.AsMilliseconds() > 150)
            {
                // The gate alternates: a pass with active set only restarts the clock, and the
                // next pass after 150 ms runs the check, so Z is polled about once per 150 ms.
                if (active) { _reset.Restart(); active = false; } else
                {
                    float x = _engine._player._sprite.Position.X,
                        y = _engine._player._sprite.Position.Y;
                    x = Math.Abs(_sprite.Position.X - x);
                    y = Math.Abs(_sprite.Position.Y - y);
                    // The player counts as close enough within 32 pixels on both axes.
                    if (Keyboard.IsKeyPressed(Keyboard.Key.Z) && x <= 32 && y <= 32)
                    {
                        // Waiting here until Z is released keeps one press from showing the
                        // message repeatedly.
                        while (Keyboard.IsKeyPressed(Keyboard.Key.Z)) { }
                        _engine.PlaySound(1, true);
                        _engine.displayMessage("Ill help you", 57);
                    }
                    active = true;
                }
            }
        }
    }
}
