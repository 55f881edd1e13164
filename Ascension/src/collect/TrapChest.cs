/*
 * A chest that releases a GreenSlime instead of loot. Each loop call first refreshes horde from
 * the current level. It then ignores all later input once used is set. When Z is pressed with the
 * player within 32 pixels on both axes, it swaps the tile, adds one slime beside the chest to that
 * level's monster list and marks itself used.
 */
using System;
using System.Collections.Generic;

using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;
using Ascension.enemy;

namespace Ascension.collect
{
    class TrapChest : Interactables
    {

        public Engine _engine;
        public Sprite _sprite { set; get; }
        public Vector2f _start;
        private List<Monster> horde;
        private Texture _texture;
        private bool used;

        public TrapChest(Engine engine, Vector2f start)
        {
            _engine = engine;
            _start = start;

             // Loads its own copy of the tileset from disk rather than sharing engine._texture as
             // FiveChest does.
             _texture = new Texture("textures/ascension_tileset.png");
             _sprite = new Sprite(_texture);
            _sprite.TextureRect = new IntRect(0, 48, 16, 16);
            _sprite.Position = start;
            used = false;
        }

        public void loop()
        {
            // Fetched on every call, before the used check, so the slime goes into whichever level
            // the manager reports at the moment the chest opens.
            horde = _engine._manager.getLevel()._horde;


            if (used)
            {
                return;
            }

            float playerX = _engine._player._sprite.Position.X;
            float playerY = _engine._player._sprite.Position.Y;

            playerX = Math.Abs(_sprite.Position.X - playerX);
            playerY = Math.Abs(_sprite.Position.Y - playerY);


            if (Keyboard.IsKeyPressed(Keyboard.Key.Z) && playerX <= 32 && playerY <= 32)
            {
                while (Keyboard.IsKeyPressed(Keyboard.Key.Z)) ;              

                _sprite.TextureRect = new IntRect(16, 48, 16, 16);
                // Exact float equality, so only a player standing precisely 16 pixels right of the
                // chest moves the spawn below the chest. For example, with the chest at (64,64)
                // and the player at (80,64), the slime appears at (64,80). Any other player X
                // places it at (80,64).
                if (_engine._player._sprite.Position.X == _sprite.Position.X + 16)
                {
                    horde.Add(new GreenSlime(new Vector2f(_sprite.Position.X, _sprite.Position.Y + 16), _engine));
                }
                else
                {
                    horde.Add(new GreenSlime(new Vector2f(_sprite.Position.X + 16, _sprite.Position.Y), _engine));
                }

                used = true;
            }

        }
    }
}
