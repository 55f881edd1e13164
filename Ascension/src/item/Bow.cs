/*
 * A ranged secondary item. When action is called with arrows available, C held and at least 250 ms
 * since the last shot, it takes one arrow and adds a new ArrowWeapon to the current level's
 * _collect list.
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
    class Bow : Item
    {
        Engine _engine;
        Clock _throwCheck;


        public Sprite _sprite { set; get; }

        public Bow(Engine engine)
        {
            _engine = engine;
            _throwCheck = new Clock();

            _sprite = new Sprite(_engine._texture);

            _sprite.TextureRect = new IntRect(144, 64, 16, 16);
            _sprite.Origin = new Vector2f(8, 8);
            // Drawn at double size, from a centered origin.
            _sprite.Scale = new Vector2f(2, 2);
        }

        public void action()
        {
            // The empty branch means a player with zero arrows gets no shot and no cooldown reset.
            if (_engine._player._arrows == 0)
            {
            }
            else if (Keyboard.IsKeyPressed(Keyboard.Key.C) && _throwCheck.ElapsedTime.AsMilliseconds() >= 250)
            {
                _engine._player._arrows -= 1;
                _engine._manager.getLevel()._collect.Add(new ArrowWeapon(_engine));
                // Restarted only on a shot, so the 250 ms is measured from the last arrow fired.
                _throwCheck.Restart();
            }
        }
    }
}
