using SFML.System;
using Ascension.enemy;
using Ascension.enemy.Boss0;
using Ascension.interact;

namespace Ascension.levels
{
    /// <summary>
    /// Floor 4: a knight in the hall, then the corridor to the snake's arena (tiles 62..76 by 1..12,
    /// entered at 61,3-4 and left at 68..70,13 once the snake is dead).
    /// </summary>
    class Level_04 : Level_Base
    {
        private Snake_Cont _snake;

        public Level_04(Engine engine) : base(engine)
        {
            down(3, 3);
            fill(30, 3, 32, 2, 6);
            fill(62, 1, 15, 12, 6);
            fill(68, 14, 3, 4, 6);
            up(69, 17);
            _horde.Add(new Dark_Knight(engine, at(20, 10)));
            _collect.Add(new BossTrigger(engine, new Vector2f(63 * 16 + 8, 4 * 16)));
            _snake = new Snake_Cont(engine);
            build();
        }

        public override void loop()
        {
            base.loop();
            _snake.action();
        }
    }
}
