/*
 * Holds the levels in a 33-slot array indexed by level number and tracks which one is current.
 * nextLevel and previousLevel move that index and record the direction in up and down, and
 * nextLevel creates levels 2 to 13 the first time they are reached. render draws every Map in the
 * current level's floor list. The movement checks turn a pixel position into an index into the
 * current level's _mainFloorData, a grid 90 tiles wide, and map each tile value to allowed or
 * blocked; the player check also triggers level changes or a fall from the tile underfoot.
 * changeTile edits that grid and rebuilds the drawn floor so the edit shows.
 */
using System;
using System.Collections.Generic;
using SFML.System;
using SFML.Window;
using SFML.Graphics;
using Ascension.levels;
using Ascension.enemy;

namespace Ascension
{
    class Level_Manager
    {
        /// <summary>
        /// One slot per level number; slots stay null until the constructor or nextLevel fills
        /// them, and play starts at index 1.
        /// </summary>
        public Level[] _manager { get; }

        private Engine _engine;

        private RenderWindow _win;

        private RectangleShape _checkBox;

        /// <summary>
        /// Reassigned on every render call from whatever level is current at that moment.
        /// </summary>
        private List<Map> _curFloor;

        /// <summary>
        /// Each level-change method sets both flags, so after nextLevel up is true and down false,
        /// and previousLevel sets the reverse.
        /// </summary>
        public bool up { get; set; }
        public bool down { get; set; }

        /// <summary>
        /// Used directly as an index into _manager, so it must name a filled slot whenever render,
        /// getLevel or any move check runs.
        /// </summary>
        public byte currentLevel { get; set; }

        public Level_Manager(Engine engine, RenderWindow win)
        {
            _engine = engine;
            _win = win;
            currentLevel = 1;
            _manager = new Level[33];
            _checkBox = new RectangleShape(new Vector2f(16, 16));
            _checkBox.Origin = new Vector2f(8, 8);
            // Levels 0 and 1 are built up front; every higher level waits until nextLevel first
            // reaches it.
            _manager[0] = new Level_00(engine);
            _manager[1] = new Level_01(engine);
        }

        //Level Progression
        public void nextLevel()
        {
            // Resetting the colour keeps any colour set on the player sprite from carrying over
            // into the new level.
            _engine._player._sprite.Color = Color.White;
            currentLevel++;
            up = true;
            down = false;

            // A level is created only on first arrival, and a later return reuses the stored
            // instance with its state. Numbers above 13 match no case, so nothing is created for
            // them.
            switch (currentLevel)
            {
                case 2:
                    if (_manager[2] == null)
                    {
                        _manager[2] = new Level_02(_engine);
                    }
                    else { Console.WriteLine("Level 2 already exists in memory"); }
                    break;
                case 3:
                    if (_manager[3] == null)
                    {
                        _manager[3] = new Level_03(_engine);
                    }
                    else { Console.WriteLine("Level 3 already exists in memory"); }
                    break;
                case 4:
                    if (_manager[4] == null)
                    {
                        _manager[4] = new Level_04(_engine);
                    }
                    else { Console.WriteLine("Level 4 already exists in memory"); }
                    break;
                case 5:
                    if (_manager[5] == null)
                    {
                        _manager[5] = new Level_05(_engine);
                    }
                    else { Console.WriteLine("Level 5 already exists in memory"); }
                    break;
                case 6:
                    if (_manager[6] == null)
                    {
                        _manager[6] = new Level_06(_engine);
                    }
                    else { Console.WriteLine("Level 6 already exists in memory"); }
                    break;
                case 7:
                    if (_manager[7] == null)
                    {
                        _manager[7] = new Level_07(_engine);
                    }
                    else { Console.WriteLine("Level 7 already exists in memory"); }
                    break;
                case 8:
                    if (_manager[8] == null)
                    {
                        _manager[8] = new Level_08(_engine);
                    }
                    else { Console.WriteLine("Level 8 already exists in memory"); }
                    break;
                case 9:
                    if (_manager[9] == null)
                    {
                        _manager[9] = new Level_09(_engine);
                    }
                    else { Console.WriteLine("Level 9 already exists in memory"); }
                    break;
                case 10:
                    if (_manager[10] == null)
                    {
                        _manager[10] = new Level_10(_engine);
                    }
                    else { Console.WriteLine("Level 10 already exists in memory"); }
                    break;
                case 11:
                    if (_manager[11] == null)
                    {
                        _manager[11] = new Level_11(_engine);
                    }
                    else { Console.WriteLine("Level 11 already exists in memory"); }
                    break;
                case 12:
                    if (_manager[12] == null)
                    {
                        _manager[12] = new Level_12(_engine);
                    }
                    else { Console.WriteLine("Level 12 already exists in memory"); }
                    break;
                case 13:
                    if (_manager[13] == null)
                    {
                        _manager[13] = new Level_13(_engine);
                    }
                    else { Console.WriteLine("Level 13 already exists in memory"); }
                    break;
                default: break;
            }
        }

        public void previousLevel()
        {
            _engine._player._sprite.Color = Color.White;
            currentLevel--;
            up = false;
            down = true;
            // This runs after the decrement, so the player is placed at _dscVec of the level that
            // is now current, as returned through the engine's manager.
            _engine._player._sprite.Position = _engine._manager.getLevel()._dscVec;
        }

        //Level Managment
        public void render()
        {
            // The list is fetched again on every call, so a level change or a changeTile rebuild
            // appears on the next frame.
            _curFloor = _manager[currentLevel].getFloor();
            foreach(Map map in _curFloor) { _win.Draw(map); }         
        }

        public int getLevelNumber() { return currentLevel; }

        /// <summary>
        /// getLevel, getFloorEnemies and render all read the slot at currentLevel, so they follow a
        /// level change at once.
        /// </summary>
        public Level getLevel() { return _manager[currentLevel]; }

        public List<Monster> getFloorEnemies() { return _manager[currentLevel]._horde; }

        //Movement Logic

        public bool checkMove(Vector2f pos, byte direction)
        {
            // The point tested is 7 pixels below pos, and the later probe is offset from this same
            // shifted point.
            float x = pos.X,
                  y = pos.Y + 7;
            // Subtracting the remainder before dividing gives whole tile coordinates: x = 40 gives
            // (40 - 8) / 16 = 2.
            float tileX = (x - (x % 16)) / 16,
                  tileY = (y - (y % 16)) / 16;
            // Rows are 90 tiles wide, so tile (2, 2) is index 2 * 90 + 2 = 182. Math.Abs keeps
            // this first index from going negative.
            int index = Convert.ToInt32((Math.Abs(tileY) * 90) + Math.Abs(tileX));
            int tile = _manager[currentLevel]._mainFloorData[index];
            // This first lookup reads the tile under the point itself, before any probing. Values
            // 0 to 4 act here and report the move as allowed: 0 tells the engine the player fell,
            // 1 and 2 step back a level, and 3 and 4 step forward.
            switch (tile)
            {
                case 0: //Empty
                    _engine.playerFell();
                    return true;
                case 1:
                    this.previousLevel();
                    return true;
                case 2:
                    this.previousLevel();
                    return true;
                case 3:
                    this.nextLevel();
                    return true;
                case 4:
                    this.nextLevel();
                    return true;
                default:
                    // For any other tile, a probe point is moved ahead: direction 0 adds 4 to y
                    // (down on screen), 1 subtracts 4, 2 subtracts 12 from x, and 3 adds 12.
                    switch (direction)
                    {
                        case 0:
                            y += 4;
                            break;
                        case 1:
                            y -= 4;
                            break;
                        case 2:
                            x -= 12;
                            break;
                        case 3:
                            x += 12;
                            break;
                        default:
                            // Any other direction byte is logged and the move is refused.
                            Console.WriteLine("Error: Direction Byte Out-Of-Range - " + direction);
                            return false;
                    }
                    x = (x - (x % 16)) / 16;
                    y = (y - (y % 16)) / 16;
                    // Unlike the first lookup, this index is not made positive, so the probe point
                    // must stay inside the grid.
                    index = Convert.ToInt32((y * 90) + x);
                    tile = _manager[currentLevel]._mainFloorData[index];
                    // The probed tile decides the move. Values 5, 7, 15 and 21 block it, as does
                    // every value not listed, including 14; the other listed values allow it.
                    switch (tile)
                    {
                        case 0: //Empty
                            return true;
                        case 1: //Grass
                            return true;
                        case 2: //Dirt
                            return true;
                        case 3: //Stone
                            return true;
                        case 4: //Stone Ground
                            return true;
                        case 5: //Tile
                            return false;
                        case 6: //Basic Floor
                            return true;
                        case 7: //Red and Yellow Bricks
                            return false;
                        case 8: //Candle
                            return true;
                        case 9: //Red Candle
                            return true;
                        case 10: //Yellow Candle
                            return true;
                        case 11: //Sign 1
                            return true;
                        case 12: //Sign 2
                            return true;
                        case 13: //Single Candle
                            return true;
                        case 15://Dirt-Stone
                            return false;
                        case 21: //Pit
                            return false;
                        case 24://Ladder Body
                            return true;
                        case 25://Ladder Mid
                            return true;
                        case 26://Ladder Down/Up
                            return true;
                        case 27://Ladder Base
                            return true;
                        // Any tile value with no case of its own blocks movement.
                        default:
                            return false;
                    }
            }

        }

        /// <summary>
        /// Reports whether an enemy may step from pos in the given direction, probing with no
        /// vertical offset.
        /// </summary>
        public bool checkEnemyMove(Monster enemy, Vector2f pos, byte direction, bool check)
        {
            float x = pos.X, 
                  y = pos.Y;
            float tileX = (x - (x % 16)) / 16,
                  tileY = (y - (y % 16)) / 16;
            int index = Convert.ToInt32((tileY * 90) + tileX);
            // All four directions use the same 8-pixel reach, unlike the player's 4 and 12 pixels.
            switch (direction)
            {
                case 0:
                    y += 8;
                    break;
                case 1:
                    y -= 8;
                    break;
                case 2:
                    x -= 8;
                    break;
                case 3:
                    x += 8;
                    break;
                default:
                    Console.WriteLine("Error: Direction Byte Out-Of-Range - " + direction);
                    return false;
            }
            // With check set, a probe point within 16 pixels on both axes of another horde member
            // blocks the move. The reference comparison skips the moving enemy itself.
            if (check)
            {
                for (int i = 0; i < _engine._manager.getLevel()._horde.Count; i++)
                {
                    float xTemp = Math.Abs(x - _engine._manager.getLevel()._horde[i]._sprite.Position.X),
                        yTemp = Math.Abs(y - _engine._manager.getLevel()._horde[i]._sprite.Position.Y);
                    if (xTemp <= 16 && yTemp <= 16 && _engine._manager.getLevel()._horde[i] != enemy)
                    {
                        return false;
                    }
                }
            }
            // Same tile conversion as the player check: x = 40 gives column 2.
            x = (x - (x % 16)) / 16;
            y = (y - (y % 16)) / 16;
            index = Convert.ToInt32((y * 90) + x);
            int tile = _manager[currentLevel]._mainFloorData[index];
            // Enemies follow a stricter list than the player: values 0 to 4 block them, while 14
            // lets them through.
            switch (tile)
            {
                case 0: //Empty
                    return false;
                case 1: //Grass
                    return false;
                case 2: //Dirt
                    return false;
                case 3: //Stone
                    return false;
                case 4: //Stone Ground
                    return false;
                case 6: //Basic Floor
                    return true;
                case 7: //Red and Yellow Bricks
                    return false;
                case 8: //Candle
                    return true;
                case 9: //Red Candle
                    return true;
                case 10: //Yellow Candle
                    return true;
                case 11: //Sign 1
                    return true;
                case 12: //Sign 2
                    return true;
                case 13: //Single Candle
                    return true;
                case 14: //Door
                    return true;
                case 15://Dirt-Stone
                    return false;
                case 24://Ladder Body
                    return true;
                case 25://Ladder Mid
                    return true;
                case 26://Ladder Down/Up
                    return true;
                case 27://Ladder Base
                    return true;
                default:
                    return false;
            }
        } //Check if enemy can move in a direction

        /// <summary>
        /// Uses the same crowding and tile rules as checkEnemyMove, but tests the destination
        /// directly with no directional probe.
        /// </summary>
        public bool checkLeap(Monster enemy, Vector2f destination, bool check)
        {
            float x = destination.X, y = destination.Y;
            // Helper passes null for enemy, so for it every horde member within 16 pixels counts
            // as a blocker.
            if (check)
            {
                for (int i = 0; i < _engine._manager.getLevel()._horde.Count; i++)
                {
                    float xTemp = Math.Abs(x - _engine._manager.getLevel()._horde[i]._sprite.Position.X),
                        yTemp = Math.Abs(y - _engine._manager.getLevel()._horde[i]._sprite.Position.Y);
                    if (xTemp <= 16 && yTemp <= 16 && _engine._manager.getLevel()._horde[i] != enemy)
                    {
                        return false;
                    }
                }
            }
            x = (x - (x % 16)) / 16;
            y = (y - (y % 16)) / 16;
            // A destination whose index falls outside _mainFloorData lands in the catch and is
            // refused instead of throwing.
            try
            {
                int index = Convert.ToInt32((y * 90) + x);
                int tile = _manager[currentLevel]._mainFloorData[index];
                switch (tile)
                {
                    case 0: //Empty
                        return false;
                    case 1: //Grass
                        return false;
                    case 2: //Dirt
                        return false;
                    case 3: //Stone
                        return false;
                    case 4: //Stone Ground
                        return false;
                    case 6: //Basic Floor
                        return true;
                    case 7: //Red and Yellow Bricks
                        return false;
                    case 8: //Candle
                        return true;
                    case 9: //Red Candle
                        return true;
                    case 10: //Yellow Candle
                        return true;
                    case 11: //Sign 1
                        return true;
                    case 12: //Sign 2
                        return true;
                    case 13: //Single Candle
                        return true;
                    case 14: //Door
                        return true;
                    case 15://Dirt-Stone
                        return false;
                    case 24://Ladder Body
                        return true;
                    case 25://Ladder Mid
                        return true;
                    case 26://Ladder Down/Up
                        return true;
                    case 27://Ladder Base
                        return true;
                    default:
                        return false;
                }
            } catch (Exception)
            {
                return false;
            }
        } //Check if enemy can leap in a direction
        
        /// <summary>
        /// Changes the tile at the cell containing tilePos and rebuilds the current floor so the
        /// new tile appears.
        /// </summary>
        public void changeTile(Vector2f tilePos, byte tile)
        {
            float x = tilePos.X,
                  y = tilePos.Y;
            x = (x - (x % 16)) / 16;
            y = (y - (y % 16)) / 16;
            int index = Convert.ToInt32((90 * y) + x);
            // Writes straight into the level's byte grid, so the move checks see the new value
            // immediately.
            getLevel()._mainFloorData[index] = tile;
            // Map reads the bytes only in its constructor, so the whole 90 by 70 floor is rebuilt
            // for the edit to appear.
            Map temp = new Map(getLevel()._mainFloorData, new Vector2f(16, 16), 90, 70, _engine._texture);
            getLevel()._mainFloor = temp;
            // Replacing element 0 of the list that render iterates makes the rebuilt map the one
            // drawn in that slot.
            getLevel().getFloor()[0] = temp;
        } //Change out tiles in memory
    }
}
