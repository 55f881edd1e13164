/*
 * Ground marker at a Rock's landing point, drawn with the shadow frame that matches the rock's
 * frame index 0 to 2. It sits in the level's collect list until the owning Rock removes it on
 * landing; its loop does nothing.
 */
using Ascension.collect;
using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy.Boss0 {
    class Shadow : Interactables {

        public Sprite _sprite { get; set; }
        private Engine _engine;

        public Shadow(Engine engine, Vector2f pos, int parent) {
            _engine = engine;
            _sprite = new Sprite(new Texture("textures/boss_0.png"));
            _sprite.Position = pos;
            _sprite.Origin = new Vector2f(8, 8);
            _sprite.Scale = new Vector2f(2, 2);
            // Any other parent value leaves the whole texture as the frame.
            switch (parent) {
                case 0:
                    _sprite.TextureRect = new IntRect(0, 80, 16, 16);
                    break;
                case 1:
                    _sprite.TextureRect = new IntRect(16, 80, 16, 16);
                    break;
                case 2:
                    _sprite.TextureRect = new IntRect(32, 80, 16, 16);
                    break;
            }
        }

        public void loop() {

        }
    }
}
