/*
 * Controller for the first boss, a snake of Segment links that emerges from one of three holes,
 * chases the player and retreats to a hole while a quake drops Rocks. action does nothing unless
 * boss mode is on; otherwise it drops a rock every 150 ms during a quake, tints links red for a
 * second after a counted hit, runs the ai state machine, then moves every link and counts the
 * step. States: 0 wait, 1 peek, 2 grow, 3 chase, 4 retreat. hit lowers hp and at set thresholds
 * starts a quake and switches state.
 */
using System;
using System.Collections.Generic;

using SFML.Graphics;
using SFML.System;
using Ascension.collect;

namespace Ascension.enemy.Boss0 {
    class Snake_Cont {

        public Engine _engine;
        public List<Segment> _snake { get; set; }
        public Texture _texture;
        public Vector2f _spawn { get; set; }
        private byte _hp;
        private bool init;
        private bool _quake;
        private Random _rng;
        /// <summary>
        /// Horizontal direction used by the retreat state, captured from the head when a retreat
        /// starts.
        /// </summary>
        private byte _checkDirection;
        /// <summary>
        /// Steps since the last steering decision; as a byte it wraps past 255 in states that never
        /// reset it.
        /// </summary>
        private byte counter;
        private byte ai;
        private byte position;
        private Clock _bossClock;
        private Clock _damageClock;
        private Clock _rockClock;
        private Peek _peek;
        /// <summary>
        /// Set by peek and cleared when the head emerges; Peek removes itself once it is false.
        /// </summary>
        public bool isPeeking;
        public bool alive { get; set; }


        public Snake_Cont(Engine engine) {
            _engine = engine;
            _hp = 10;
            _quake = false;
            alive = true;
            ai = 0;
            position = 1;
            counter = 0;
            // init makes the first boss-mode action restart _bossClock, so the 7 s wait counts
            // from when boss mode begins.
            init = true;
            _rng = new Random(DateTime.Now.Millisecond);
            _texture = new Texture("textures/boss_0.png");
            _bossClock = new Clock();
            _damageClock = new Clock();
            _rockClock = new Clock();
            _snake = new List<Segment>();
        }

        public void action() {
            if (!_engine.bossMode()) { // if boss mode not enabled do not initiate boss behaviour
                return;
            }

            if (_quake && _rockClock.ElapsedTime.AsMilliseconds() >= 150) {
                addRock();
            }

            if (_damageClock.ElapsedTime.AsSeconds() <= 1f) {
                for (int i = 0; i < _snake.Count; i++) {
                    _snake[i]._sprite.Color = Color.Red;
                }
            }
            else {
                for (int i = 0; i < _snake.Count; i++) {
                    _snake[i]._sprite.Color = Color.White;
                }
            }

            if (init) {
                _bossClock.Restart();
                init = false;
            }

            switch (ai) {
                // Ends the quake and drops the old link list, whose links state 4 already took out
                // of the horde, then shows a Peek.
                case 0: // Wait 7 sec before peeking
                    if (_bossClock.ElapsedTime.AsMilliseconds() >= 7000 && !isPeeking) {
                        _quake = false;
                        _snake = new List<Segment>();
                        _engine.stopQuake();
                        peek();
                        ai++;
                        _bossClock.Restart();
                    }
                    break;

                case 1: // wait 3 sec before spawning snake
                    if (_bossClock.ElapsedTime.AsSeconds() >= 3) {
                        isPeeking = false;

                        // The head emerges at the Peek sprite's spot; Peek leaves the horde on its
                        // next action now that isPeeking is false.
                        Segment temp = new Segment(_engine, this, _peek._sprite.Position, true, 0);
                        _snake.Add(temp);
                        _engine._manager.getLevel()._horde.Add(temp);
                        _bossClock.Restart();
                        position = 1;
                        ai = 2;
                    }
                    break;

                case 2:
                    // The head moves +Y from _spawn; each time the tail is 16 px past _spawn a new
                    // link is placed 16 px behind it, back at the hole. So one link is added every
                    // 32 moves of 0.5 px, until pos 7 brings the count to 8.
                    if (_snake[_snake.Count - 1]._sprite.Position.Y >= _spawn.Y + 16) {
                        Vector2f pos = new Vector2f(_snake[_snake.Count - 1]._sprite.Position.X, _snake[_snake.Count - 1]._sprite.Position.Y - 16);
                        Segment tmp = new Segment(_engine, this, pos, false, position);
                        position++;
                        _snake.Add(tmp);
                        _engine._manager.getLevel()._horde.Add(tmp);
                    }

                    if (_snake.Count == 8) {
                        ai = 3;
                    }
                    break;

                case 3:
                    float playerX = (_engine._player._sprite.Position.X);
                    float playerY = (_engine._player._sprite.Position.Y);
                    float snakeX = (_snake[0]._sprite.Position.X);
                    float snakeY = (_snake[0]._sprite.Position.Y);
                    // Steers only every 32 steps: 32 moves of 0.5 px cover 16 px, the spacing
                    // between links, so links turn on the head's spots. The head goes along the
                    // axis with the larger gap to the player, X winning ties; e.g. player 100 px
                    // left and 40 px above gives direction 2.
                    if (counter >= 32) {
                        if (playerX < snakeX) {
                            float xDiff = Math.Abs(playerX - snakeX);
                            float yDiff = Math.Abs(playerY - snakeY);
                            if (xDiff >= yDiff) {
                                _snake[0].updateDirection(2);
                            }
                            else {
                                if (playerY < snakeY) {
                                    _snake[0].updateDirection(1);
                                }
                                else {
                                    _snake[0].updateDirection(0);
                                }
                            }
                        }
                        else if (playerX > snakeX) {
                            float xDiff = Math.Abs(playerX - snakeX);
                            float yDiff = Math.Abs(playerY - snakeY);

                            if (xDiff >= yDiff) {
                                _snake[0].updateDirection(3);
                            }
                            else {
                                if (playerY < snakeY) {
                                    _snake[0].updateDirection(1);
                                }
                                else {
                                    _snake[0].updateDirection(0);
                                }
                            }
                        }
                        else {
                            // Same X as the player: move vertically toward them.
                            if (playerY < snakeY) {
                                _snake[0].updateDirection(1);
                            }
                            else {
                                _snake[0].updateDirection(0);
                            }
                        }
                        counter = 0;
                    }
                    break;

                case 4:
                    float xPos = _snake[0]._sprite.Position.X;
                    float yPos = _snake[0]._sprite.Position.Y;

                    // Once the head's X exactly equals a hole's X it turns toward decreasing Y; at
                    // Y 24 or less it is back in the hole, so the Peek and all links leave the
                    // horde and the cycle restarts at state 0.
                    if (xPos == 1032 || xPos == 1112 || xPos == 1192) {
                        _snake[0].updateDirection(1);
                        if (yPos <= 24) {
                            _engine._manager.getLevel()._horde.Remove(_peek);
                            for (int k = 0; k < _snake.Count; k++)
                                _engine._manager.getLevel()._horde.Remove(_snake[k]);
                            ai = 0;
                            _bossClock.Restart();
                        }
                    }
                    else if (counter >= 32) {
                        if (_checkDirection == 2) {
                            _snake[0].updateDirection(2);
                        }
                        else if (_checkDirection == 3) {
                            _snake[0].updateDirection(3);
                        }
                        else {
                            // With no horizontal direction captured, heads for whichever of X 992
                            // and X 1216 is farther; e.g. at X 1100 the gaps are 108 and 116, so
                            // it takes direction 3.
                            float xDif = Math.Abs(_snake[0]._sprite.Position.X - 992);
                            float xDif_2 = Math.Abs(_snake[0]._sprite.Position.X - 1216);
                            if (xDif > xDif_2) {
                                _checkDirection = 2;
                                _snake[0].updateDirection(2);
                            }
                            else {
                                _checkDirection = 3;
                                _snake[0].updateDirection(3);
                            }
                        }
                        counter = 0;
                    }
                    break;

                default:
                    break;
            }

            // move once
            for (int i = 0; i < _snake.Count; i++) {
                _snake[i].move();
            }

            counter++;
        }

        public void peek() {
            isPeeking = true;
            _peek = new Peek(_engine, this, Convert.ToByte(_rng.Next(0, 3)));
            _engine._manager.getLevel()._horde.Add(_peek);
        }

        public void hit() {
            // While a quake runs, hits are ignored as long as hp is above 2.
            if (_quake && _hp > 2) {
            }
            else {
                // A hit counts at most once per second; the same clock drives the red tint in
                // action.
                if (_damageClock.ElapsedTime.AsMilliseconds() >= 1000) {

                    _hp--;

                    // hp 7 and 4 start a quake and send the snake back to a hole; hp 2 starts a
                    // quake but keeps it chasing, and hits still count from then on; hp 0 removes
                    // the links and ends boss mode.
                    switch (_hp) {
                        case 0:
                            for (int i = 0; i < _snake.Count; i++) {
                                _engine._manager.getLevel()._horde.Remove(_snake[i]);
                            }
                            _snake = null;
                            _engine.stopQuake();
                            _quake = false;
                            _engine.disableBossMode();
                            return;
                        case 1:
                            break;
                        case 2:
                            _engine.startQuake();
                            _quake = true;
                            ai = 3;
                            break;
                        case 3:
                            break;
                        case 4:
                            _engine.startQuake();
                            _quake = true;
                            // Captures the head's direction so state 4 keeps going that way if it
                            // is already horizontal.
                            _checkDirection = _snake[0]._direction;
                            ai = 4;
                            break;
                        case 5:
                            break;
                        case 6:
                            break;
                        case 7:
                            _engine.startQuake();
                            _quake = true;
                            _checkDirection = _snake[0]._direction;
                            ai = 4;
                            break;
                        case 8:
                            break;
                        case 9:
                            break;
                    }

                    Console.WriteLine("Snake: " + _hp + " / 10");
                    _damageClock.Restart();

                }
            }
        }

        /// <summary>
        /// Rock registers its own Shadow; restarting the clock spaces rocks 150 ms apart.
        /// </summary>
        private void addRock() {
            _engine._manager.getLevel()._collect.Add(new Rock(_engine));
            _rockClock.Restart();
        }
    }
}
