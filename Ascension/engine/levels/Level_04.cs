using SFML.System;
using Ascension.enemy;
using Ascension.enemy.Boss0;
using Ascension.interact;
using Ascension.textures;

namespace Ascension.levels
{
    /// <summary>
    /// Floor 4: a knight in the hall, then the corridor to the snake's arena (tiles 62..76 by 1..12,
    /// entered at 61,3-4 and left at 68..70,13 once the snake is dead), with 4 heart containers,
    /// 4 hearts and 12 potions in the corridor for the fight.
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
            // On row 3 of the corridor, in the order a player walking in takes them: heart
            // containers, then hearts to fill them, then potions, since each rock of a quake
            // costs 1.5 hearts.
            for (int x = 32; x < 36; x++)
            {
                _collect.Add(new HeartContainer(engine, new Vector2f(x * 16, 3 * 16)));
            }
            for (int x = 37; x < 41; x++)
            {
                _collect.Add(new Heart(engine, new Vector2f(x * 16, 3 * 16)));
            }
            for (int x = 42; x < 54; x++)
            {
                _collect.Add(new DropPotion(engine, new Vector2f(x * 16, 3 * 16)));
            }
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
