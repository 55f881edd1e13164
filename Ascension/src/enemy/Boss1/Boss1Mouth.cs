/*
 * Drives the mouth of the first boss. It rides below the eyes, shows a tongue when the eyes flag
 * lick range, and counts down hit points until the whole boss is torn down. The constructor builds
 * the left and right shoulders, and each shoulder copies this mouth's _behavior on every call, so
 * setting _behavior to 1 here is what sets the arms loose. action() reads _eyes._lickRange and
 * clears it when a lick ends, so the eyes and the mouth share that flag. hit() accepts at most one
 * hit per 500 ms and flashes the sprite red; the last point removes the mouth and eyes and calls
 * die() on both shoulders.
 */
using System;
using SFML.Window;
using SFML.Graphics;
using SFML.System;

namespace Ascension.enemy.Boss1
{
    class Boss1Mouth : Monster
    {
        private Texture _texture;
        public Sprite _sprite { get; set; }
        /// <summary>
        /// Chooses between the two idle frames and flips each time the idle animation advances.
        /// </summary>
        private bool frame = true;               
        /// <summary>
        /// Times the 200 ms idle animation step.
        /// </summary>
        private Clock _frameClock;
        /// <summary>
        /// Times a lick. It restarts when lick range begins and again when the tongue is retracted,
        /// so it also sets the 400 ms pause before idling resumes.
        /// </summary>
        private Clock _tongueClock;
        /// <summary>
        /// Value of _eyes._lickRange on the previous action call, used to spot the call where lick
        /// range turns on.
        /// </summary>
        private bool _licking;
        private Engine _engine;
        /// <summary>
        /// 0 before the boss is angered and 1 after. Both shoulders read it on every call and pass
        /// it down their arms.
        /// </summary>
        public int _behavior;
        private int _direction;
        /// <summary>
        /// Spaces out hits: a hit counts only if at least 500 ms have passed since the last
        /// accepted one, or since construction for the first hit.
        /// </summary>
        private Clock _damage;
        /// <summary>
        /// Starts at 10. Each accepted hit from 10 down to 2 lowers it by one, and the hit that
        /// lands at 1 defeats the boss, so ten accepted hits are needed.
        /// </summary>
        private byte _hp = 10;
        private Vector2f _playerPos;
        public Boss1Eyes _eyes;
        private Boss1LeftShoulder _leftSholder;
        private Boss1RightShoulder _rightSholder;
        /// <summary>
        /// Most recent tongue base this mouth created; the idle animation waits until it has left
        /// the horde.
        /// </summary>
        private Boss1TongueBase _tongueBase;
        /// <summary>
        /// Restarted on each accepted hit; once it passes 500 ms, action() turns the sprite from
        /// red back to white.
        /// </summary>
        private Clock _redClock;
        /// <summary>
        /// Set true by the hit that drops _hp from 8 to 7.
        /// </summary>
        public bool _angry;

        public Boss1Mouth(Engine engine, Vector2f startPos, Boss1Eyes eyes)
        {
            _tongueClock = new Clock();
            _frameClock = new Clock();
            _texture = new Texture("textures/boss_1.png");
            // Starts on the closed-mouth idle frame, 48 by 32 pixels.
            _sprite = new Sprite(_texture, new IntRect(0, 16, 48, 32));
            _damage = new Clock();
            _sprite.Position = startPos;
            // Puts the origin at the centre of the 48 by 32 frame, so the positions set below
            // refer to the middle of the mouth.
            _sprite.Origin = new Vector2f(24, 16);
            _behavior = 0;
            _engine = engine;
            _direction = 0;

            _eyes = eyes;

            // The shoulders sit 28 pixels to either side of the mouth. Building a shoulder also
            // builds the pieces below it, and they add themselves to the level's horde, so
            // _engine._manager.getLevel() must already return a level here.
            _leftSholder = new Boss1LeftShoulder(_engine, new Vector2f(_sprite.Position.X - 28, _sprite.Position.Y), this);
            _engine._manager.getLevel()._horde.Add(_leftSholder);
            _rightSholder = new Boss1RightShoulder(_engine, new Vector2f(_sprite.Position.X + 28, _sprite.Position.Y), this);
            _engine._manager.getLevel()._horde.Add(_rightSholder);

            _redClock = new Clock();
            _angry = false;
        }

        public void action(Vector2f playerPos)
        {
            // Cases 0 and 1 run the same steps. The difference shows up in the shoulders, which
            // copy _behavior.
            switch (_behavior)
            {
                case 0:
                    // Ends the red hit flash about 500 ms after the last accepted hit.
                    if (_redClock.ElapsedTime.AsMilliseconds() > 500)
                    {
                        _sprite.Color = Color.White;
                    }

                    float x = _eyes._sprite.Position.X;
                    float y = _eyes._sprite.Position.Y;
                    // The mouth has no movement of its own: on each call it is pinned 24 pixels
                    // below the eyes.
                    _sprite.Position = new Vector2f(x, y + 24);
                    if (_eyes._lickRange)
                    {
                        // Restarts the lick timer only on the call where lick range first turns
                        // on, so a lick that spans many frames is timed from its start.
                        if (!_licking)
                        {
                            _tongueClock.Restart();
                        }
                        // Open-mouth frame while licking.
                        _sprite.TextureRect = new IntRect(48, 16, 48, 32);
                        // Each call in lick range creates a tongue base 16 pixels below the mouth
                        // and adds it to the horde. The base then places itself 20 pixels below.
                        _tongueBase = new Boss1TongueBase(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y + 16), this);
                        _engine._manager.getLevel()._horde.Add(_tongueBase);
                        // After 400 ms the lick ends. The newest tongue base is retracted and the
                        // eyes' flag is cleared, so _licking goes false below. The timer restarts
                        // to hold off the idle animation for another 400 ms.
                        if (_tongueClock.ElapsedTime.AsMilliseconds() >= 400)
                        {
                            _tongueBase.retractTongue();
                            _eyes._lickRange = false;
                            _tongueClock.Restart();
                        }
                    }
                    else if (_frameClock.ElapsedTime.AsMilliseconds() >= 200 && !_engine._manager.getLevel()._horde.Contains(_tongueBase) && _tongueClock.ElapsedTime.AsMilliseconds() > 400)
                    {
                        if (frame)
                        {
                            _sprite.TextureRect = new IntRect(0, 16, 48, 32);
                        }
                        else
                        {
                            _sprite.TextureRect = new IntRect(0, 48, 48, 32);
                        }
                        frame = !frame;
                        _frameClock.Restart();
                    }
                    // Kept for the next call's check for lick range turning on.
                    _licking = _eyes._lickRange;

                    break;
                // Same steps as case 0; the mouth looks and acts the same once angry.
                case 1:
                    if (_redClock.ElapsedTime.AsMilliseconds() > 500)
                    {
                        _sprite.Color = Color.White;
                    }

                    float newX = _eyes._sprite.Position.X;
                    float newY = _eyes._sprite.Position.Y;
                    _sprite.Position = new Vector2f(newX, newY + 24);
                    if (_eyes._lickRange)
                    {
                        if (!_licking)
                        {
                            _tongueClock.Restart();
                        }
                        _sprite.TextureRect = new IntRect(48, 16, 48, 32);
                        _tongueBase = new Boss1TongueBase(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y + 16), this);
                        _engine._manager.getLevel()._horde.Add(_tongueBase);
                        if (_tongueClock.ElapsedTime.AsMilliseconds() >= 400)
                        {
                            _tongueBase.retractTongue();
                            _eyes._lickRange = false;
                            _tongueClock.Restart();
                        }
                    }
                    else if (_frameClock.ElapsedTime.AsMilliseconds() >= 200 && !_engine._manager.getLevel()._horde.Contains(_tongueBase) && _tongueClock.ElapsedTime.AsMilliseconds() > 400)
                    {
                        if (frame)
                        {
                            _sprite.TextureRect = new IntRect(0, 16, 48, 32);
                        }
                        else
                        {
                            _sprite.TextureRect = new IntRect(0, 48, 48, 32);
                        }
                        frame = !frame;
                        _frameClock.Restart();
                    }
                    _licking = _eyes._lickRange;

                    break;
            }
        }
        /// <summary>
        /// Hits are processed only when at least 500 ms have passed since the last accepted one.
        /// The switch on _hp picks the outcome, and each accepted hit costs one point.
        /// </summary>
        public void hit(byte damage)
        {
            if (_damage.ElapsedTime.AsMilliseconds() >= 500)
            {
                switch (_hp)
                {
                    // At 0 the four pieces are only dropped from the horde. No die() chain runs,
                    // and boss mode is left unchanged.
                    case 0:
                        _engine._manager.getLevel()._horde.Remove(this);
                        _engine._manager.getLevel()._horde.Remove(_eyes);
                        _engine._manager.getLevel()._horde.Remove(_leftSholder);
                        _engine._manager.getLevel()._horde.Remove(_rightSholder);

                        break;
                    // Final blow at hp 1. The mouth and eyes leave the horde, each shoulder's
                    // die() takes its arm down, and boss mode is turned off.
                    case 1:
                        _engine._manager.getLevel()._horde.Remove(this);
                        _engine._manager.getLevel()._horde.Remove(_eyes);
                        _leftSholder.die();
                        _rightSholder.die();
                        _engine.disableBossMode();
                        break;
                    case 2:
                        // Ordinary hit: lose one point and turn red at once, since the flash clock
                        // was just reset. Restarting _damage opens a new 500 ms window in which
                        // hits are ignored.
                        _hp--;
                        _redClock.Restart();
                        if (_redClock.ElapsedTime.AsMilliseconds() < 250)
                        {
                            _sprite.Color = Color.Red;
                        }
                        _damage.Restart();
                        break;
                    case 3:
                        _hp--;
                        _redClock.Restart();
                        if (_redClock.ElapsedTime.AsMilliseconds() < 250)
                        {
                            _sprite.Color = Color.Red;
                        }
                        _damage.Restart();
                        break;
                    case 4:
                        _hp--;
                        _redClock.Restart();
                        if (_redClock.ElapsedTime.AsMilliseconds() < 250)
                        {
                            _sprite.Color = Color.Red;
                        }
                        _damage.Restart();
                        break;
                    case 5:
                        _hp--;
                        _redClock.Restart();
                        if (_redClock.ElapsedTime.AsMilliseconds() < 250)
                        {
                            _sprite.Color = Color.Red;
                        }
                        _damage.Restart();
                        break;
                    case 6:
                        _hp--;
                        _redClock.Restart();
                        if (_redClock.ElapsedTime.AsMilliseconds() < 250)
                        {
                            _sprite.Color = Color.Red;
                        }
                        _damage.Restart();
                        break;
                    case 7:
                        _hp--;
                        _redClock.Restart();
                        if (_redClock.ElapsedTime.AsMilliseconds() < 250)
                        {
                            _sprite.Color = Color.Red;
                        }
                        _damage.Restart();
                        break;
                    // The hit at hp 8 is the third accepted hit, after those at 10 and 9. It
                    // leaves 7 points and angers the boss: the eyes and mouth switch to behavior
                    // 1, and the shoulders pick that up on their next action call.
                    case 8:
                        _hp--;
                        _eyes._behavior = 1;
                        _behavior = 1;
                        _angry = true;
                        _redClock.Restart();
                        if (_redClock.ElapsedTime.AsMilliseconds() < 250)
                        {
                            _sprite.Color = Color.Red;
                        }
                        _damage.Restart();
                        break;
                    case 9:
                        _hp--;
                        _redClock.Restart();
                        if (_redClock.ElapsedTime.AsMilliseconds() < 250)
                        {
                            _sprite.Color = Color.Red;
                        }
                        _damage.Restart();
                        break;
                    case 10:
                        _hp--;
                        _redClock.Restart();
                        if (_redClock.ElapsedTime.AsMilliseconds() < 250)
                        {
                            _sprite.Color = Color.Red;
                        }
                        _damage.Restart();
                        break;

                }
            }
        }
    }
}
