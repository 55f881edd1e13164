/*
 * A thrown coin created by CoinProjectile. It is placed and moved exactly like ArrowWeapon:
 * shifted 8 pixels toward the engine's direction at creation, then 1.5 pixels per loop call in
 * that fixed direction. It deals 1 damage instead of 2. It removes itself from the current level's
 * _collect list when checkLeap rejects its position or when it overlaps a monster.
 */
using System.Collections.Generic;

using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;
using Ascension.collect;

namespace Ascension.interact
{
    class CoinWeapon : Interactables
    {
        Engine _engine;
        /// <summary>
        /// Saved once in the constructor so the coin keeps flying the same way whatever the player
        /// does later.
        /// </summary>
        byte direction;

        public Sprite _sprite
        { set; get; }

        public CoinWeapon(Engine engine)
        {
            _engine = engine;
            _sprite = new Sprite(_engine._texture);

            _sprite.TextureRect = new IntRect(32, 48, 16, 16);
            // The base position is the player's position minus 4 on X and minus 7 on Y.
            float x = _engine._player._sprite.Position.X - 4;
            float y = _engine._player._sprite.Position.Y - 7;
            direction = _engine._direction;

            // Directions map 0 to down, 1 to up, 2 to left and 3 to right. For example, a player
            // at (50,80) with direction 0 starts the coin at (46,81).
            switch (_engine._direction)
            {
                case 0:
                    y += 8;
                    break;

                case 1:
                    y -= 8;
                    break;

                case 2:
                    x -= 8;
                    break;

                case 3:
                    x += 8;
                    break;
            }

            _sprite.Position = new Vector2f(x, y);
        }

        public void loop()
        {
            float x = _sprite.Position.X;
            float y = _sprite.Position.Y;

            // Moves 1.5 pixels per call along the stored direction. Other direction values leave
            // the coin in place.
            switch (direction)
            {
                case 0:
                    y += 1.5f;
                    break;

                case 1:
                    y -= 1.5f;
                    break;

                case 2:
                    x -= 1.5f;
                    break;

                case 3:
                    x += 1.5f;
                    break;
            }

            _sprite.Position = new Vector2f(x, y);

            // The null and false arguments are passed as they stand; only a false result triggers
            // removal.
            if (!_engine._manager.checkLeap(null, _sprite.Position, false))
            {
                _engine._manager.getLevel()._collect.Remove(this);
            }

            // Every overlapping monster this call takes 1 damage, since the loop keeps going after
            // a hit.
            for (int i = 0; i < _engine._manager.getLevel()._horde.Count; i++)
            {
                if (_sprite.GetGlobalBounds().Intersects(_engine._manager.getLevel()._horde[i]._sprite.GetGlobalBounds()))
                {
                    _engine._manager.getLevel()._horde[i].hit(1);
                    _engine._manager.getLevel()._collect.Remove(this);
                }
            }
        }

    }
}
