/*
 * A save tile. Loop measures the player's distance from the stored start position, and onSpace
 * limits saving to once per visit. The game is saved and a message shown on arrival. The flag is
 * cleared only after the player moves more than 4 pixels away on either axis.
 */
using System;

using SFML.Window;
using SFML.Audio;
using SFML.System;
using SFML.Graphics;
using Ascension.collect;

namespace Ascension.interact
{
    class SavePoint : Interactables
    {
        private Engine _engine;
        public Sprite _sprite { set; get; }
        private Vector2f _startPos;
        /// <summary>
        /// Defaults to false, so a player who is already on the tile when it is first updated
        /// triggers a save.
        /// </summary>
        private bool onSpace;

        public SavePoint (Engine engine, Vector2f startPos)
        {
            _engine = engine;
            _startPos = startPos;

            _sprite = new Sprite(_engine._texture, new IntRect(0, 96, 16, 16));
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.Position = startPos;
        }

        public void loop()
        {
            float playerX = Math.Abs(_engine._player._sprite.Position.X - _startPos.X);
            float playerY = Math.Abs(_engine._player._sprite.Position.Y - _startPos.Y);

            // The match area is a 9x9 square. For example, with the start at (64,64) and the
            // player at (66,61), the distances are 2 and 3, and the game saves.
            if(playerX <= 4 && playerY <= 4)
            {
                if (!onSpace)
                {
                    _engine.saveGame();
                    _engine.displayMessage("Game Saved!", 59);
                    onSpace = true;
                }
            } else {
                onSpace = false;
            }
        }
    }
}
