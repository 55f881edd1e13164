/*
 * A lock that opens with a key. Each loop call returns early unless the player is within 16 pixels
 * on both axes and inventory slot 2 holds at least one key. If the selected secondary item is a
 * Key and C is held, it takes one key and writes every (position, tile) pair in _tiles through the
 * manager's changeTile. It then plays a sound and removes itself from the level's _collect list.
 */
using System;
using System.Collections.Generic;

using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;
using Ascension.collect;
using Ascension.items;

namespace Ascension.interact
{
    class Lock : Interactables
    {
        /// <summary>
        /// Supplied by the creator: each entry is a position and the tile value written there when
        /// the lock opens.
        /// </summary>
        private List<KeyValuePair<Vector2f, byte>> _tiles;
        private Engine _engine;
        public Sprite _sprite { set; get; }
        private Vector2f _startPos;

        public Lock (Engine engine, Vector2f startPos, List<KeyValuePair<Vector2f, byte>> tiles)
        {
            _engine = engine;
            _startPos = startPos;
            _tiles = tiles;

            _sprite = new Sprite(engine._texture, new IntRect(96, 32, 16, 16));
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.Position = startPos;
        }

        public void loop()
        {
            float fromX = _engine._player._sprite.Position.X;
            float fromY = _engine._player._sprite.Position.Y;

            fromX = Math.Abs(fromX - _sprite.Position.X);
            fromY = Math.Abs(fromY - _sprite.Position.Y);

            // The reach is 16 pixels, half that of the chests. With no keys, nothing is checked
            // further even if a Key is selected.
            if (fromX > 16 || fromY > 16 || _engine._player._inventory[2].Value < 1)
                return;           

            if(_engine._player._seconday is items.Key)
            {
                if(Keyboard.IsKeyPressed(Keyboard.Key.C))
                {
                    int keys = _engine._player._inventory[2].Value;
                    // A new pair replaces slot 2. For example, with 2 keys it becomes a new Key
                    // paired with 1.
                    _engine._player._inventory[2] = new KeyValuePair<Item, int>(new items.Key(_engine), keys -1);

                    // All tiles are written in list order. An empty list still spends a key and
                    // removes the lock.
                    for (int i = 0; i < _tiles.Count; i++)
                    {
                        _engine._manager.changeTile(_tiles[i].Key, _tiles[i].Value);
                    }


                    _engine.PlaySound(2, false);
                    Console.WriteLine("Unlocked! Keys: " + (keys -1));
                    // There is no used flag; removal from _collect is the only state change that
                    // marks the lock as opened.
                    _engine._manager.getLevel()._collect.Remove(this);
                }
            }
        }
    }
}
