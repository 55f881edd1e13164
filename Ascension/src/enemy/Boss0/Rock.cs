/*
 * A falling rock spawned during the snake boss's quake. It picks one of three rock frames,
 * registers a matching Shadow at its landing point, and drops straight down until it reaches that
 * point. On landing it damages the player if they overlap and boss mode is still on, then removes
 * both itself and its shadow from the level's collect list.
 */
using System;
using System.Collections.Generic;
using Ascension.collect;
using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy.Boss0 {
    class Rock : Interactables {

        public Sprite _sprite { get; set; }
        public Engine _engine;
        private Random _rng;
        private Vector2f _end;
        private Shadow _shadow;
        private Vector2f[] _locations;

        public Rock(Engine engine) {
            _engine = engine;
            _rng = new Random(DateTime.Now.Millisecond);
            _sprite = new Sprite(new Texture("textures/boss_0.png"));
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.Scale = new Vector2f(2, 2);
            // Next(0, 3) yields 0 to 2, and the same index goes to Shadow so its frame matches
            // this rock.
            int spriteNum = _rng.Next(0, 3);
            switch (spriteNum) {
                case 0:
                    _sprite.TextureRect = new IntRect(0, 64, 16, 16);
                    break;
                case 1:
                    _sprite.TextureRect = new IntRect(16, 64, 16, 16);
                    break;
                case 2:
                    _sprite.TextureRect = new IntRect(32, 64, 16, 16);
                    break;
            }

            // One roll in twelve (7 out of 0 to 11) aims at the player's current spot; otherwise
            // the landing point is random, with X in 1000 to 1224 and Y in 40 to 199.
            int roll = _rng.Next(0, 12);
            if (roll == 7) {
                _end = new Vector2f(_engine._player._sprite.Position.X, _engine._player._sprite.Position.Y - 7);
                _shadow = new Shadow(engine, _end, spriteNum);
                _engine._manager.getLevel()._collect.Add(_shadow);
                // Starts 250 px above its landing point (257 - 7), the same drop height as the
                // random branch.
                _sprite.Position = new Vector2f(_engine._player._sprite.Position.X, _engine._player._sprite.Position.Y - 257);
            }
            else {
                int posX = _rng.Next(1000, 1225);
                int posY = _rng.Next(40, 200);
                _end = new Vector2f(posX, posY);
                _shadow = new Shadow(engine, _end, spriteNum);
                _engine._manager.getLevel()._collect.Add(_shadow);
                _sprite.Position = new Vector2f(posX, posY - 250);
            }

            
        }

        public void loop() {
            float x = _sprite.Position.X;
            float y = _sprite.Position.Y;
            // Falls 3 px per loop, so a 250 px drop lands after 84 calls.
            y += 3;

            _sprite.Position = new Vector2f(x, y);

            if (_sprite.Position.Y >= _end.Y) {
                if (_sprite.GetGlobalBounds().Intersects(_engine._player._sprite.GetGlobalBounds())) {
                    if(_engine.bossMode())
                        _engine._player.playerHit(1.5f);
                }

                _engine._manager.getLevel()._collect.Remove(this);
                _engine._manager.getLevel()._collect.Remove(_shadow);
            }
        }

        public void hit(byte damage) {

        }
    }
}
