using System.Collections.Generic;
using SFML.System;
using Ascension.enemy;
using Ascension.npcs;
using Ascension.collect;

namespace Ascension.levels
{
    /// <summary>
    /// What every floor shares: 90 by 70 tiles of 16 px, built in code as solid wall with a hall at
    /// tiles 2..29 by 2..19, and the lists the engine draws. Each Level_NN carves the rest, places
    /// its things and then calls build().
    /// </summary>
    abstract class Level_Base : Level
    {
        protected Engine _engine;
        private List<Map> _floor;

        public Vector2f _ascVec { get; set; }
        public Vector2f _dscVec { get; set; }
        public List<Interactables> _collect { get; set; }
        public List<Monster> _horde { get; set; }
        public List<NPC> _npc { get; set; }
        public byte[] _mainFloorData { get; set; }
        public Map _mainFloor { get; set; }

        protected Level_Base(Engine engine)
        {
            _engine = engine;
            _collect = new List<Interactables>();
            _horde = new List<Monster>();
            _npc = new List<NPC>();
            _mainFloorData = new byte[90 * 70];
            fill(0, 0, 90, 70, 7);
            fill(2, 2, 28, 18, 6);
        }

        public List<Map> getFloor() { return _floor; }

        protected void build()
        {
            _mainFloor = new Map(_mainFloorData, new Vector2f(16, 16), 90, 70, _engine._texture);
            _floor = new List<Map>();
            _floor.Add(_mainFloor);
        }

        protected void fill(int x, int y, int width, int height, byte tile)
        {
            for (int j = y; j < y + height; j++)
            {
                for (int i = x; i < x + width; i++)
                {
                    _mainFloorData[j * 90 + i] = tile;
                }
            }
        }

        /// <summary>
        /// The centre of a tile in pixels.
        /// </summary>
        protected Vector2f at(float x, float y) { return new Vector2f(x * 16 + 8, y * 16 + 8); }

        /// <summary>
        /// Stairs down (tile 1); arriving from the floor below puts the player beside them.
        /// </summary>
        protected void down(int x, int y)
        {
            fill(x, y, 1, 1, 1);
            _ascVec = at(x + 1, y);
        }

        /// <summary>
        /// Stairs up (tile 3); arriving from the floor above puts the player beside them.
        /// </summary>
        protected void up(int x, int y)
        {
            fill(x, y, 1, 1, 3);
            _dscVec = at(x - 1, y);
        }

        /// <summary>
        /// Runs every collectable and NPC by index, since they remove themselves, and add to the
        /// lists, while they run.
        /// </summary>
        public virtual void loop()
        {
            for (int i = 0; i < _collect.Count; i++)
            {
                _collect[i].loop();
            }
            for (int i = 0; i < _npc.Count; i++)
            {
                _npc[i].loop();
            }
        }
    }
}
