/*
 * An enemy that adds monsters to the level's horde. It spawns only while the player is within 160
 * px on both axes, the horde holds fewer than 128 entries, and its randomized delay has elapsed.
 * Each spawn is one monster of the type selected by enType, placed one tile away, with positions
 * rotating right, below, left and above. Hits are accepted at most every 500 ms and each removes
 * one hp. The hit that lands at 1 hp drops a Heart collectable and removes the spawner.
 */
using System;

using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy {
    class Spawner : Monster {

        public Sprite _sprite { get; set; }

        /// <summary>
        /// Starts at 4. Hits take it to 3, 2 and 1, and the fourth accepted hit removes the
        /// spawner.
        /// </summary>
        private byte hp = 4;
        private Texture _texture;

        private Engine _engine;

        /// <summary>
        /// This measures time since the last accepted hit, and hits within 500 ms of it are
        /// ignored. It starts at construction, so hits in the first 500 ms are ignored too.
        /// </summary>
        private Clock _damage;
        /// <summary>
        /// Together with _delay this paces spawns. The first spawn waits 1500 ms from construction,
        /// and later ones wait a random 500 to 1199 ms.
        /// </summary>
        private Clock _generate;

        private Random _rng;
        private int _delay;

        private byte _enType;
        private byte _spawnLoc;

        public Spawner(Engine engine, Vector2f startPos, byte enType) {
            _engine = engine;
            _damage = new Clock();
            _generate = new Clock();
            _delay = 1500;
            // Each spawner gets its own Random, seeded from the engine's generator with a value
            // from 0 to 1999999.
            _rng = new Random(_engine._random.Next(0, 2000000));
            _sprite = new Sprite(_engine._texture, new IntRect(112, 32, 16, 16));
            _sprite.Origin = new Vector2f(8f, 8f);
            _sprite.Position = startPos;
            /*
             * 0 = goblin
             * 1 = goblin axe thrower
             * 2 = green slime
             * 3 = blue goblin
             * 4 = ghost
             */
            _enType = enType;
            // _spawnLoc cycles 0, 1, 2, 3, 0: right, below, left, above. The cycle carries over
            // between spawns, so four spawns surround the spawner once.
            _spawnLoc = 0;
        }

        public void action(Vector2f playerPos) {
            float spriteX = _sprite.Position.X;
            float spriteY = _sprite.Position.Y;
            // Distances are per-axis absolute values, so the trigger area is an open 320 by 320
            // square around the spawner, not a circle.
            float dx = Math.Abs(playerPos.X - spriteX);
            float dy = Math.Abs(playerPos.Y - spriteY);

            // All four conditions must hold. The 128 cap counts every horde entry, including
            // Fire_Arrow projectiles and other spawners.
            if (dx < 160 && dy < 160 && _generate.ElapsedTime.AsMilliseconds() >= _delay && _engine._manager.getLevel()._horde.Count < 128) {

                // An _enType outside 0 to 4 adds nothing, but the delay is still re-rolled and the
                // clock restarted below.
                switch (_enType) {
                    case 0: // goblin
                        switch (_spawnLoc) {
                            case 0:
                                // The offset is one 16 px tile from the spawner's position. No
                                // checkLeap test is made here before adding.
                                _engine._manager.getLevel()._horde.Add(new Goblin(new Vector2f(spriteX + 16, spriteY), _engine));
                                _spawnLoc = 1;
                                break;
                            case 1:
                                _engine._manager.getLevel()._horde.Add(new Goblin(new Vector2f(spriteX, spriteY + 16), _engine));
                                _spawnLoc = 2;
                                break;
                            case 2:
                                _engine._manager.getLevel()._horde.Add(new Goblin(new Vector2f(spriteX - 16, spriteY), _engine));
                                _spawnLoc = 3;
                                break;
                            case 3:
                                _engine._manager.getLevel()._horde.Add(new Goblin(new Vector2f(spriteX, spriteY - 16), _engine));
                                _spawnLoc = 0;
                                break;
                        }
                        break;
                    case 1: // goblin axe thrower
                        switch (_spawnLoc) {
                            case 0:
                                _engine._manager.getLevel()._horde.Add(new GoblinAxeThrower(new Vector2f(spriteX + 16, spriteY), _engine));
                                _spawnLoc = 1;
                                break;
                            case 1:
                                _engine._manager.getLevel()._horde.Add(new GoblinAxeThrower(new Vector2f(spriteX, spriteY + 16), _engine));
                                _spawnLoc = 2;
                                break;
                            case 2:
                                _engine._manager.getLevel()._horde.Add((new GoblinAxeThrower(new Vector2f(spriteX - 16, spriteY), _engine)));
                                _spawnLoc = 3;
                                break;
                            case 3:
                                _engine._manager.getLevel()._horde.Add((new GoblinAxeThrower(new Vector2f(spriteX, spriteY - 16), _engine)));
                                _spawnLoc = 0;
                                break;
                        }
                        break;
                    case 2: // green slime
                        switch (_spawnLoc) {
                            case 0:
                                _engine._manager.getLevel()._horde.Add(new GreenSlime(new Vector2f(spriteX + 16, spriteY), _engine));
                                _spawnLoc = 1;
                                break;
                            case 1:
                                _engine._manager.getLevel()._horde.Add(new GreenSlime(new Vector2f(spriteX, spriteY + 16), _engine));
                                _spawnLoc = 2;
                                break;
                            case 2:
                                _engine._manager.getLevel()._horde.Add((new GreenSlime(new Vector2f(spriteX - 16, spriteY), _engine)));
                                _spawnLoc = 3;
                                break;
                            case 3:
                                _engine._manager.getLevel()._horde.Add((new GreenSlime(new Vector2f(spriteX, spriteY - 16), _engine)));
                                _spawnLoc = 0;
                                break;
                        }
                        break;
                    case 3: // blue goblin
                        switch (_spawnLoc) {
                            case 0:
                                _engine._manager.getLevel()._horde.Add(new blueGoblin(new Vector2f(spriteX + 16, spriteY), _engine));
                                _spawnLoc = 1;
                                break;
                            case 1:
                                _engine._manager.getLevel()._horde.Add(new blueGoblin(new Vector2f(spriteX, spriteY + 16), _engine));
                                _spawnLoc = 2;
                                break;
                            case 2:
                                _engine._manager.getLevel()._horde.Add((new blueGoblin(new Vector2f(spriteX - 16, spriteY), _engine)));
                                _spawnLoc = 3;
                                break;
                            case 3:
                                _engine._manager.getLevel()._horde.Add((new blueGoblin(new Vector2f(spriteX, spriteY - 16), _engine)));
                                _spawnLoc = 0;
                                break;
                        }
                        break;
                    case 4: // ghost
                        switch (_spawnLoc) {
                            case 0:
                                // Ghost takes the engine first, unlike the other constructors
                                // here, which take the position first.
                                _engine._manager.getLevel()._horde.Add(new Ghost(_engine, new Vector2f(spriteX + 16, spriteY)));
                                _spawnLoc = 1;
                                break;
                            case 1:
                                _engine._manager.getLevel()._horde.Add(new Ghost(_engine, new Vector2f(spriteX, spriteY + 16)));
                                _spawnLoc = 2;
                                break;
                            case 2:
                                _engine._manager.getLevel()._horde.Add((new Ghost(_engine, new Vector2f(spriteX - 16, spriteY))));
                                _spawnLoc = 3;
                                break;
                            case 3:
                                _engine._manager.getLevel()._horde.Add((new Ghost(_engine, new Vector2f(spriteX, spriteY - 16))));
                                _spawnLoc = 0;
                                break;
                        }
                        break;
                }
                // This is re-rolled only after a spawn attempt, so the initial 1500 ms delay
                // applies only once.
                _delay = _rng.Next(500, 1200);
                _generate.Restart();
            }
        }

        public void hit(byte damage) {
            // The damage amount is ignored: each accepted hit removes exactly one hp, whatever
            // value is passed.
            if (_damage.ElapsedTime.AsMilliseconds() >= 500) {
                switch (hp) {
                    case 0:
                        _engine._manager.getLevel()._horde.Remove(this);
                        return;
                    case 1:
                        // At 1 hp the hit drops a Heart at the spawner's position, then removes
                        // the spawner and returns.
                        _engine._manager.getLevel()._collect.Add(new textures.Heart(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y)));
                        _engine._manager.getLevel()._horde.Remove(this);
                        return;
                    case 2:
                        hp--;
                        _sprite.Color = Color.Red;
                        _damage.Restart();
                        return;
                    case 3:
                        hp--;
                        _sprite.Color = Color.Red;
                        _damage.Restart();
                        return;
                    case 4:
                        hp--;
                        _sprite.Color = Color.Red;
                        _damage.Restart();
                        return;
                }
            }
        }
    }
}
