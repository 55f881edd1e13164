/*
 * A stationary enemy that swaps between two tileset frames on action calls at least 150 ms apart.
 * It loses hp when hit and leaves the level's horde only when hp lands exactly on 0.
 */
using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy {
	class Dark_Knight : Monster {

		public Sprite _sprite { get; set; }

		private Engine _engine;
		private Vector2f _startPos;
		private Clock _frameClock;

		private bool frame;
		private byte hp;
		private float speed;

		public Dark_Knight(Engine engine, Vector2f startPos) {
			_engine = engine;
			_startPos = startPos;
			_frameClock = new Clock();
			hp = 9;
			_sprite = new Sprite(engine._texture, new IntRect(160, 112, 16, 16));
			_sprite.Origin = new Vector2f(8, 8);
			_sprite.Scale = new Vector2f(1.5f, 1.5f);
			_sprite.Position = startPos;
		}

		public void action(Vector2f playerPos) {
			if (_frameClock.ElapsedTime.AsMilliseconds() >= 150) {
				if (frame) {
					_sprite.TextureRect = new IntRect(144, 112, 16, 16);
				} else {
					_sprite.TextureRect = new IntRect(160, 112, 16, 16);
				}
				frame = !frame;
				_frameClock.Restart();
			}
		}

		public void hit(byte damage) {
			hp -= damage;
			// Only exact values act. From 9, hits of 3 go to 6, then 3 (speed set to 1.5), then 0
			// and removal.
			switch(hp) {
				case 0:
					_engine._manager.getLevel()._horde.Remove(this);
					break;
				case 3:
					speed = 1.5f;
					break;
			}
		}
	}
}
