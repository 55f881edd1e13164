/*
 * Each action call checks three things: money above zero, C held, and 250 ms passed since the last
 * throw. When all three hold, it subtracts one from _money and adds a CoinWeapon to the current
 * level's _collect list, as shown by the engine.
 */
using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;
using Ascension.items;
using Ascension.collect;
using Ascension.interact;

namespace Ascension.item
{
    /// <summary>
    /// Enables the user to throw their money at enemies, deals 1 damage
    /// </summary>
    class CoinProjectile : Item
    {

        Engine _engine;
        Clock _throwCheck;

        public Sprite _sprite { set; get; }

        public CoinProjectile(Engine engine)
        {
            _engine = engine;
            _throwCheck = new Clock();

            _sprite = new Sprite(_engine._texture);

            _sprite.TextureRect = new IntRect(32, 48, 16, 16);
            // The origin is (7,8) rather than the (8,8) used by the other items.
            _sprite.Origin = new Vector2f(7, 8);
            _sprite.Scale = new Vector2f(2, 2);
        }

        public void action()
        {
            // Because money is tested before anything is spent, this method never takes money from
            // an empty purse.
            if (_engine._player._money == 0)
            {
            }
            else if(Keyboard.IsKeyPressed(Keyboard.Key.C) && _throwCheck.ElapsedTime.AsMilliseconds() >= 250)
            {
                _engine._player._money -= 1;
                //fires projectile towards the player's facing direction
                _engine._manager.getLevel()._collect.Add(new CoinWeapon(_engine));
                // The cooldown counts from the last successful throw, so holding C throws one coin
                // every 250 ms or so while money lasts.
                _throwCheck.Restart();
            }
        }
    }
}
