/*
 * Represents the potion stack held in slot 0 of the player's inventory. Each C press, at most one
 * per 150 ms, heals 1 HP and lowers the stored count by one.
 */
using System.Collections.Generic;
using SFML.Window;
using SFML.System;
using SFML.Graphics;

namespace Ascension.items
{
    class Potion : Item
    {
        public Sprite _sprite { get; set; }

        private Engine _engine;

        private Clock _useCheck;

        public Potion(Engine engine)
        {
            _engine = engine;
            _sprite = new Sprite(_engine._texture);
            _sprite.TextureRect = new IntRect(112, 48, 16, 16);
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.Scale = new Vector2f(2, 2);
            _useCheck = new Clock();
        }

        public void action()
        {
            // The count lives in the inventory entry, not in this object, so the Shopkeeper's
            // purchases and this method share it.
            int potions = _engine._player._inventory[0].Value;
            if (potions == 0) { }
            else if (Keyboard.IsKeyPressed(Keyboard.Key.C) && _useCheck.ElapsedTime.AsMilliseconds() >= 150)
            {
                _engine._player.restoreHP(1);
                // KeyValuePair cannot be changed in place, so the whole slot is replaced; with 3
                // potions it becomes a new entry holding 2.
                _engine._player._inventory[0] = new KeyValuePair<Item, int>(new Potion(_engine), potions - 1);
                _useCheck.Restart();
            }
        }
        
    }
}
