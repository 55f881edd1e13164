/*
 * Sets up a caster enemy that idles until the player is within reach, then moves through a fixed
 * teleport sequence around the player. action only picks between idle and attacking. attackPattern
 * uses _counter as the step index and _clock as the one-second gate, and each step fires a
 * Lightning from the current spot before the caster moves. hit is independent of the attack cycle:
 * it counts _hp down behind a 500 ms window, then adds a possible coin or heart to the level's
 * collectibles and removes the caster from the level's horde.
 */
using SFML.Graphics;
using SFML.System;
using SFML.Window;
using System;
using System.Collections.Generic;
using System.Linq;
using Ascension.textures;
using Ascension.collect;

namespace Ascension.enemy
{
    /// <summary>
    /// Caster that wakes when the player comes near, then teleports around the player once per
    /// second, firing lightning from where it stood before each jump.
    /// </summary>
    class Teleporter : Monster
    {
        /// <summary>
        /// Public so other code can read the caster's position. Position, texture rect and tint are
        /// all set on this sprite.
        /// </summary>
        public Sprite _sprite { get; set; }
        private Engine _engine;
        /// <summary>
        /// Starts running at construction and is restarted only after a jump. A caster that wakes
        /// more than a second after it was created therefore jumps on its first attacking tick.
        /// </summary>
        private Clock _clock;
        /// <summary>
        /// Step index into attackPattern's switch: -1 between cycles, 0 to 3 for the 80 px ring,
        /// and 4 to 7 for the 16 px close jump.
        /// </summary>
        public int _counter;
        private Texture _texture;
        private int _behavior;
        /// <summary>
        /// Used only for the drop roll in hit. attackPattern makes its own Random for the
        /// close-jump choice.
        /// </summary>
        private Random _rand;
        public byte _hp;
        /// <summary>
        /// Also starts at construction, so hits in the first 500 ms after spawning are ignored as
        /// well.
        /// </summary>
        private Clock _damage;
        /// <summary>
        /// This flag and _lightExists are set by throwLightning and not read anywhere in this
        /// class.
        /// </summary>
        public bool _lightThrown;
        public bool _lightExists;
        /// <summary>
        /// Direction code handed to each Lightning. attackPattern writes it before every throw, so
        /// a bolt always carries the value set by the step that fired it.
        /// </summary>
        public byte dir;
        
        public Teleporter(Vector2f startPos, Engine engine)
        {
            _engine = engine;
            // Each caster loads its own texture from file instead of sharing one.
            _texture = new Texture("textures/ascension_tileset.png");
            _sprite = new Sprite(_texture, new IntRect(0,32,16,16));
            _sprite.Origin = new Vector2f(8,8);
            _sprite.Position = startPos;
            _clock = new Clock();
            // -1 means a new cycle: attackPattern bumps it to 0 on the next tick.
            _counter = -1;
            _behavior = 0;
            _damage = new Clock();
            // Two hits are needed. See hit for how this counts down.
            _hp = 2;
            _rand = new Random();
            _lightExists = false;
            _lightThrown = false;
        }

        public void action(Vector2f playerPos)
        {
            float newX = _sprite.Position.X;
            float newY = _sprite.Position.Y;
            // Per-axis distances, so the wake-up test in case 0 is a square, not a circle.
            float xDiff = Math.Abs(playerPos.X - newX);
            float yDiff = Math.Abs(playerPos.Y - newY);
            // Only 0 (idle) and 1 (attacking) are ever set, so any other value would leave the
            // caster inert.
            switch(_behavior)
            {
                case 0:
                    // A 300-pixel box on each axis. Once woken, _behavior stays 1, and the caster
                    // never goes back to idle.
                    if(xDiff < 300 && yDiff < 300)
                    {
                        _behavior++;
                    }
                    break;
                case 1:
                    attackPattern(playerPos);
                    break;
            }
        }
        
        public void attackPattern(Vector2f playerPos)
        {
            // Starts from the caster's own spot. A step whose fallback conditions all fail writes
            // these back unchanged, and the caster stays put.
            float newX = _sprite.Position.X;
            float newY = _sprite.Position.Y;
            // One teleport per second at most, since every case restarts the clock.
            if (_clock.ElapsedTime.AsMilliseconds() > 1000)
            {
                // Turning -1 into 0 here means the reset at the end of a cycle costs no extra
                // second: the same call goes straight on to case 0.
                if(_counter == -1)
                {
                    _counter++;
                }
                // A new generator on each firing tick, used only to choose the close-jump step in
                // case 3.
                var rand = new Random();
                // Cases 0 to 3 place the caster 80 px right, below, left and above the player in
                // turn. Case 3 then jumps at random to one of cases 4 to 7, which place it 16 px
                // away. After that the counter goes back to -1, and the sequence starts over.
                switch (_counter)
                {
                    case 0:
                        dir = 3;
                        // Lightning is fired before the position changes, so it leaves from the
                        // old spot. Cases 4 to 7 all fire from the same spot with dir 1.
                        throwLightning(_engine._player._sprite.Position);
                        // Inside this rectangle the position is set relative to the player.
                        // Outside it, the caster instead shifts 80 px from its own spot, away from
                        // the edge the player is beyond. For example, a player at X 50 moves the
                        // caster 80 px to the right of where it was.
                        if(playerPos.X >= 96 && playerPos.X <= 1344 && playerPos.Y >= 96 && playerPos.Y <= 1024)
                        {
                            newX = playerPos.X + 80;
                            newY = playerPos.Y;
                        }
                        else
                        {
                            if (playerPos.X < 96)
                            {
                                newX += 80;
                            }
                            if (playerPos.X > 1344)
                            {
                                newX -= 80;
                            }
                            if (playerPos.Y < 96)
                            {
                                newY += 80;
                            }
                            if (playerPos.Y > 1024)
                            {
                                newY -= 80;
                            }
                        }
                        _counter++;
                        _sprite.Position = new Vector2f(newX,newY);
                        _clock.Restart();
                        break;
                    // Second ring step: places the caster 80 px below the player. For example, a
                    // player at (500, 400) puts it at (500, 480).
                    case 1:
                        dir = 2;
                        throwLightning(_engine._player._sprite.Position);
                        // Same bounds as case 0. Outside them, several edges can apply at once: a
                        // player at X 50, Y 1050 shifts the caster 80 px right and 80 px up from
                        // where it stood.
                        if (playerPos.X >= 96 && playerPos.X <= 1344 && playerPos.Y >= 96 && playerPos.Y <= 1024)
                        {
                            newX = playerPos.X;
                            newY = playerPos.Y + 80;
                        }
                        else
                        {
                            if (playerPos.X < 96 )
                            {
                                newX += 80;
                            }
                            if (playerPos.X > 1344 )
                            {
                                newX -= 80;
                            }
                            if (playerPos.Y < 96 )
                            {
                                newY += 80;
                            }
                            if (playerPos.Y > 1024 )
                            {
                                newY -= 80;
                            }
                        }
                        _counter++;
                        _sprite.Position = new Vector2f(newX, newY);
                        _clock.Restart();
                        break;
                    // Third ring step: 80 px left of the player, with the bolt sent using dir 0.
                    case 2:
                        dir = 0;
                        throwLightning(_engine._player._sprite.Position);
                        if (playerPos.X >= 96 && playerPos.X <= 1344 && playerPos.Y >= 96 && playerPos.Y <= 1024)
                        {
                            newX = playerPos.X - 80;
                            newY = playerPos.Y;
                        }
                        else
                        {
                            if (playerPos.X < 96 )
                            {
                                newX += 80;
                            }
                            if (playerPos.X > 1344 )
                            {
                                newX -= 80;
                            }
                            if (playerPos.Y < 96 )
                            {
                                newY += 80;
                            }
                            if (playerPos.Y > 1024 )
                            {
                                newY -= 80;
                            }
                        }
                        _counter++;
                        _sprite.Position = new Vector2f(newX, newY);
                        _clock.Restart();
                        break;
                    // Last ring step: 80 px above the player. It uses dir 3, the same as case 0.
                    case 3:
                        dir = 3;
                        throwLightning(_engine._player._sprite.Position);
                        _sprite.Position = new Vector2f(newX,newY);
                        if (playerPos.X >= 96 && playerPos.X <= 1344 && playerPos.Y >= 96 && playerPos.Y <= 1024)
                        {
                            newX = playerPos.X;
                            newY = playerPos.Y - 80;
                        }
                        else
                        {
                            if (playerPos.X < 96 )
                            {
                                newX += 80;
                            }
                            if (playerPos.X > 1344 )
                            {
                                newX -= 80;
                            }
                            if (playerPos.Y < 96 )
                            {
                                newY += 80;
                            }
                            if (playerPos.Y > 1024 )
                            {
                                newY -= 80;
                            }
                        }
                        // Next's upper bound is exclusive, so this picks 4, 5, 6 or 7.
                        _counter = rand.Next(4, 8);
                        _sprite.Position = new Vector2f(newX, newY);
                        _clock.Restart();
                        break;
                    // Close jump to 16 px right of the player. For example, a player at (500, 400)
                    // puts the caster at (516, 400).
                    case 4:
                        dir = 1;
                        throwLightning(_engine._player._sprite.Position);
                        // The inside test still uses the wide rectangle, so only the fallback
                        // edges differ from the ring steps.
                        if (playerPos.X >= 96 && playerPos.X <= 1344 && playerPos.Y >= 96 && playerPos.Y <= 1024)
                        {
                            newX = playerPos.X + 16;
                            newY = playerPos.Y;
                        }
                        else
                        {
                            // The close-range cases fall back to edge thresholds of 16, 1424 and
                            // 1104, different from the 96/1344/1024 rectangle just tested. A
                            // player between the two sets of bounds leaves the caster where it
                            // stands.
                            if (playerPos.X < 16)
                            {
                                newX += 16;
                            }
                            if (playerPos.X > 1424)
                            {
                                newX -= 16;
                            }
                            if (playerPos.Y < 16)
                            {
                                newY += 16;
                            }
                            if (playerPos.Y > 1104)
                            {
                                newY -= 16;
                            }
                        }
                        // Ends the cycle. The next firing tick bumps this to 0 and the ring begins
                        // again, at least one second later.
                        _counter = -1;
                        _sprite.Position = new Vector2f(newX, newY);
                        _clock.Restart();
                        break;
                    // Close jump to 16 px below the player. Otherwise the same as case 4.
                    case 5:
                        dir = 1;
                        throwLightning(_engine._player._sprite.Position);
                        if (playerPos.X >= 96 && playerPos.X <= 1344 && playerPos.Y >= 96 && playerPos.Y <= 1024)
                        {
                            newX = playerPos.X;
                            newY = playerPos.Y + 16;
                        }
                        else
                        {
                            if (playerPos.X < 16)
                            {
                                newX += 16;
                            }
                            if (playerPos.X > 1424)
                            {
                                newX -= 16;
                            }
                            if (playerPos.Y < 16)
                            {
                                newY += 16;
                            }
                            if (playerPos.Y > 1104)
                            {
                                newY -= 16;
                            }
                        }
                        _counter = -1;
                        _sprite.Position = new Vector2f(newX, newY);
                        _clock.Restart();
                        break;
                    // Close jump to 16 px left of the player. Otherwise the same as case 4.
                    case 6:
                        dir = 1;
                        throwLightning(_engine._player._sprite.Position);
                        if (playerPos.X >= 96 && playerPos.X <= 1344 && playerPos.Y >= 96 && playerPos.Y <= 1024)
                        {
                            newX = playerPos.X-16;
                            newY = playerPos.Y;
                        }
                        else
                        {
                            if (playerPos.X < 16)
                            {
                                newX += 16;
                            }
                            if (playerPos.X > 1424)
                            {
                                newX -= 16;
                            }
                            if (playerPos.Y < 16)
                            {
                                newY += 16;
                            }
                            if (playerPos.Y > 1104)
                            {
                                newY -= 16;
                            }
                        }
                        _counter = -1;
                        _sprite.Position = new Vector2f(newX, newY);
                        _clock.Restart();
                        break;
                    // Close jump to 16 px above the player. Otherwise the same as case 4.
                    case 7:
                        dir = 1;
                        throwLightning(_engine._player._sprite.Position);
                        if (playerPos.X >= 96 && playerPos.X <= 1344 && playerPos.Y >= 96 && playerPos.Y <= 1024)
                        {
                            newX = playerPos.X;
                            newY = playerPos.Y - 16;
                        }
                        else
                        {
                            if (playerPos.X < 16)
                            {
                                newX += 16;
                            }
                            if (playerPos.X > 1424)
                            {
                                newX -= 16;
                            }
                            if (playerPos.Y < 16)
                            {
                                newY += 16;
                            }
                            if (playerPos.Y > 1104)
                            {
                                newY -= 16;
                            }
                        }
                        _counter = -1;
                        _sprite.Position = new Vector2f(newX,newY);
                        _clock.Restart();
                        break;
                }
            }
        }

        /// <summary>
        /// Each bolt gets this caster and the current dir. The flags are set, but attackPattern
        /// fires regardless of them.
        /// </summary>
        public void throwLightning(Vector2f playerPos)
        {
            // The bolt is added to the level's horde at a copy of the caster's current position,
            // so it moves and updates with the other enemies.
            _engine._manager.getLevel()._horde.Add(new Lightning(new Vector2f(_sprite.Position.X, _sprite.Position.Y), _engine, this, dir));
            _lightThrown = true;
            _lightExists = true;
        }

        /// <summary>
        /// Hits within 500 ms of the last are ignored, and the damage amount is not used. hp 2
        /// drops to 1, and the next hit removes it, so it takes two hits.
        /// </summary>
        public void hit(byte damage)
        {
            // Any hit inside the window is dropped without effect, and _damage is not restarted,
            // so rapid hits do not extend the window.
            if (_damage.ElapsedTime.AsMilliseconds() >= 500)
            {
                switch (_hp)
                {
                    case 0:
                        //remove enemy from list
                        _engine._manager.getLevel()._horde.Remove(this);
                        break;
                    // The last hit: the drop is added at the caster's position before the caster
                    // is removed.
                    case 1:
                        //remove enemy from list and maybe drop something
                        int rand = _rand.Next(1, 100);
                        if (rand < 20)
                        {
                            _engine._manager.getLevel()._collect.Add(new Coin(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y)));
                        }
                        else if (rand > 90)
                        {
                            _engine._manager.getLevel()._collect.Add(new Heart(_engine, new Vector2f(_sprite.Position.X, _sprite.Position.Y)));
                        }
                        _engine._manager.getLevel()._horde.Remove(this);
                        break;
                    // Takes one point and opens the 500 ms window. Unlike the goblin's hit, the
                    // attack cycle and the teleport clock are left as they were.
                    case 2:
                        //lose hp
                        _hp--;
                        // The red tint stays after this, because no code in this class sets the
                        // colour back.
                        _sprite.Color = Color.Red;
                        _damage.Restart();
                        break;
                }
            }
        }
    }
}
