/*
 * A serializable snapshot of the level number, money and health, taken from the engine at
 * construction; the get-only properties keep it fixed afterwards.
 */
using System;

using SFML.System;
using SFML.Window;
using SFML.Graphics;

namespace Ascension
{
    [Serializable]
    class Save
    {

        public byte _level { get; }

        public byte _money { get; }

        public float _maxHealth { get; }

        public float _health { get; }

        public Save(Engine engine)
        {
            _level = Convert.ToByte(engine._manager.getLevelNumber());
            // Convert.ToByte throws OverflowException for any value outside 0 to 255.
            _money = Convert.ToByte(engine._player._money);
            _maxHealth = engine._player._maxHP;
            _health = engine._player._hp;
        }
    }
}
