/*
 * An NPC that animates in place and sells potions for 5 money when the player presses Z within 32
 * pixels. loop handles both the animation and the sale, using the same 150 ms alternating gate as
 * Helper. A sale lowers _money, raises _potions and increases the count in inventory slot 0, which
 * Potion.action later spends. sell is a separate loop driven by the purchase flag and _sellClock.
 */
using System;
using System.Collections.Generic;
using SFML.System;
using SFML.Window;
using SFML.Graphics;
using Ascension.items;

namespace Ascension.npcs
{
    class Shopkeeper : NPC
    {
        public Sprite _sprite { get; set; }

        private Clock _frameClock, //Time in between frame changes
            _reset, //Reset for Message
            _sellClock; //Used to prevent spamming
        private bool frame, //Current walking animation frame
            active, //Reset Bool for Message
            purchase; //If waiting for the player to buy
        private Engine _engine;

        public Shopkeeper(Engine engine, Vector2f startPos)
        {
            _engine = engine;
            _frameClock = new Clock();
            _reset = new Clock();
            _sellClock = new Clock();
            active = false;
            _sprite = new Sprite(_engine._texture, new IntRect(48, 32, 16, 16));
            frame = true;
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.Position = startPos;
        }

        public void loop()
        {
            //Animation
            if (_frameClock.ElapsedTime.AsMilliseconds() >= 500)
            {
                if (frame)
                { _sprite.TextureRect = new IntRect(32, 32, 16, 16); }
                else { _sprite.TextureRect = new IntRect(48, 32, 16, 16); }
                frame = !frame;
                _frameClock.Restart();
            }

            //Selling
            if (_reset.ElapsedTime.AsMilliseconds() > 150)
            {
                if (active) { _reset.Restart(); active = false; } else
                {
                    float x = _engine._player._sprite.Position.X,
                        y = _engine._player._sprite.Position.Y;
                    x = Math.Abs(_sprite.Position.X - x);
                    y = Math.Abs(_sprite.Position.Y - y);
                    // The current count is read before the keypress check so the new inventory
                    // entry can be built from it.
                    int amount = _engine._player._inventory[0].Value;
                    if (Keyboard.IsKeyPressed(Keyboard.Key.Z) && x <= 32 && y <= 32)
                    {
                        while (Keyboard.IsKeyPressed(Keyboard.Key.Z)) { }
                        _engine.PlaySound(1, true);
                        if (_engine._player._money >= 5) { _engine.displayMessage("Thank You", 57);
                            _engine._player._money -= 5; _engine._player._potions += 1;
                            purchase = false;
                            // Slot 0 holds the potion stack; since KeyValuePair cannot be
                            // modified, it is replaced with an entry one higher.
                            _engine._player._inventory[0] = new KeyValuePair<Item, int>(new Potion(_engine), amount + 1);
                        } else if (_engine._player._money < 5) { _engine.displayMessage("Not enough money GET OUT", 0);
                            // After either branch, purchase is set true and _sellClock is
                            // restarted, which is the state sell waits for.
                            purchase = false; } purchase = true; _sellClock.Restart();
                    }
                    active = true;
                }
            }
        }

        public void sell()
        {
            // The loop runs only once a second has passed since _sellClock was restarted, and
            // repeats until a Z press clears purchase. The clock is then restarted.
            while (purchase && _sellClock.ElapsedTime.AsMilliseconds() >= 1000)
            {
                if (Keyboard.IsKeyPressed(Keyboard.Key.Z) && _engine._player._money > 5)
                {
                    _engine.displayMessage("Thank You", 57);
                    _engine._player._money -= 5; _engine._player._potions += 1;
                    purchase = false;
                }
                else if (Keyboard.IsKeyPressed(Keyboard.Key.Z) && _engine._player._money < 5)
                {
                    _engine.displayMessage("Not enough money GET OUT", 0);
                    purchase = false;
                }
            }
            _sellClock.Restart();
        }

        public void action() { }
    }
}
