using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Ascension;
using Ascension.enemy;
using Ascension.enemy.Boss0;
using Ascension.interact;
using Ascension.item;
using Ascension.items;
using Ascension.textures;
using SFML.Graphics;
using SFML.System;
using SFML.Window;
using Xunit;

// The game reads the live keyboard of the X display, where these tests press keys with xdotool, so
// they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EngineTests
{
    public class EngineTests
    {
        static RenderWindow window;

        /// <summary>
        /// An engine as New Game leaves it: the constructor's texture and window, initalization(),
        /// and the game music, without the title menu.
        /// </summary>
        static Engine newGame()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Engine engine = (Engine)RuntimeHelpers.GetUninitializedObject(typeof(Engine));
            engine._texture = new Texture("textures/ascension_tileset.png");
            if (window == null)
            {
                window = new RenderWindow(new VideoMode(1024, 576), "Ascension", Styles.Close, new ContextSettings());
            }
            typeof(Engine).GetField("_win", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(engine, window);
            call(engine, "initalization");
            engine.PlayMusic("audio/track_7.wav");
            engine.run = true;
            return engine;
        }

        static void call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        static FieldInfo field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Runs game frames, as the game loop does while not paused, for about ms milliseconds.
        /// </summary>
        static void play(Engine engine, int ms)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                call(engine, "loop");
                Thread.Sleep(16);
            } while (watch.ElapsedMilliseconds < ms);
        }

        static void hold(Engine engine, string key, int ms)
        {
            Process.Start("xdotool", "keydown " + key).WaitForExit();
            try { play(engine, ms); } finally { Process.Start("xdotool", "keyup " + key).WaitForExit(); }
        }

        /// <summary>
        /// Presses Z for a moment while frames run, as things that wait for Z to be let go need, and
        /// tells whether a message came up; Z then closes it as in the game.
        /// </summary>
        static bool pressZ(Engine engine)
        {
            Process.Start("xdotool", "keydown z sleep 0.4 keyup z");
            while (!Keyboard.IsKeyPressed(Keyboard.Key.Z)) { Thread.Sleep(5); }
            play(engine, 700);
            bool shown = (bool)field(engine, "showMessage").GetValue(engine);
            call(engine, "OnKeyPress", window, new KeyEventArgs(Keyboard.Key.Z));
            return shown;
        }

        static Vector2f at(float x, float y) { return new Vector2f(x * 16 + 8, y * 16 + 8); }

        [Fact]
        public void ArrowsMoveUpToTheWallAndStairsAndPitsChangeFloor()
        {
            Engine engine = newGame();
            Vector2f start = engine._player._sprite.Position;
            // The hall's top wall is row 1, so the feet stop at the top of row 2.
            hold(engine, "Up", 1500);
            Assert.Equal(new Vector2f(start.X, 28), engine._player._sprite.Position);
            engine._player._sprite.Position = at(28, 18);
            engine._manager.checkMove(engine._player._sprite.Position, 0);
            play(engine, 0);
            Assert.Equal(2, engine._manager.getLevelNumber());
            Assert.Equal(engine._manager.getLevel()._ascVec, engine._player._sprite.Position);
            engine._manager.nextLevel();
            // Floor 3's pit is at 14..15 in the bottom row; feet that reach its top edge fall 300 px
            // onto floor 2, at 5 px a frame, and Up held on the way probes the map above them.
            Vector2f pit = new Vector2f(14 * 16 + 8, 19 * 16 - 7);
            engine._player._sprite.Position = pit;
            engine._manager.checkMove(engine._player._sprite.Position, 0);
            Process.Start("xdotool", "keydown Up").WaitForExit();
            try
            {
                for (int frame = 0; frame < 60; frame++)
                {
                    call(engine, "loop");
                    call(engine, "render");
                }
            }
            finally { Process.Start("xdotool", "keyup Up").WaitForExit(); }
            Assert.Equal(2, engine._manager.getLevelNumber());
            Assert.Equal(pit, engine._player._sprite.Position);
            engine._player._sprite.Position = at(3, 3);
            engine._manager.checkMove(engine._player._sprite.Position, 0);
            play(engine, 0);
            Assert.Equal(1, engine._manager.getLevelNumber());
            Assert.Equal(engine._manager.getLevel()._dscVec, engine._player._sprite.Position);
        }

        [Fact]
        public void TheSwordHitsASpawnerUntilItDiesAndDropsAHeart()
        {
            Engine engine = newGame();
            Vector2f below = new Vector2f(engine._player._sprite.Position.X, engine._player._sprite.Position.Y + 16);
            // Type 9 spawns nothing.
            Spawner spawner = new Spawner(engine, below, 9);
            engine._manager.getLevel()._horde.Add(spawner);
            hold(engine, "x", 3000);
            Assert.DoesNotContain(spawner, engine._manager.getLevel()._horde);
            Assert.Contains(engine._manager.getLevel()._collect, c => c is Heart && c._sprite.Position == below);
        }

        [Fact]
        public void VSwitchesTheCItemAndEachWorksWithC()
        {
            Engine engine = newGame();
            Player player = engine._player;
            Thread.Sleep(300);
            player._potions = 1;
            player._hp = 1;
            hold(engine, "c", 100);
            Assert.Equal(2f, player._hp);
            Assert.Equal(0, player._potions);

            hold(engine, "v", 50);
            Assert.IsType<Bow>(player._seconday);
            player._arrows = 1;
            hold(engine, "c", 100);
            Assert.Equal(0, player._arrows);
            Assert.Contains(engine._manager.getLevel()._collect, c => c is ArrowWeapon);

            hold(engine, "v", 50);
            Assert.IsType<CoinProjectile>(player._seconday);
            player._money = 1;
            hold(engine, "c", 100);
            Assert.Equal(0, player._money);

            hold(engine, "v", 50);
            Assert.IsType<Key>(player._seconday);
            // Floor 2's stairs up are behind the lock at the hall's east wall, 30,10.
            engine._manager.nextLevel();
            play(engine, 0);
            player._inventory[2] = new KeyValuePair<Item, int>(new Key(engine), 1);
            player._sprite.Position = at(29, 10);
            Assert.False(engine._manager.checkMove(player._sprite.Position, 3));
            hold(engine, "c", 100);
            Assert.Equal(0, player._inventory[2].Value);
            Assert.True(engine._manager.checkMove(at(29, 10), 3));
        }

        [Fact]
        public void AChestASignAndTheHelperAnswerZ()
        {
            Engine engine = newGame();
            engine._player._sprite.Position = at(10, 6);
            Assert.True(pressZ(engine));
            Assert.Equal(5, engine._player._money);
            engine._player._sprite.Position = at(9, 3);
            Assert.True(pressZ(engine));
            engine._player._sprite.Position = engine._manager.getLevel()._npc[0]._sprite.Position;
            Assert.True(pressZ(engine));
        }

        [Fact]
        public void PickupsAreTakenByTouch()
        {
            Engine engine = newGame();
            Player player = engine._player;
            Vector2f here = player._sprite.Position;
            player._hp = 2;
            engine._manager.getLevel()._collect.AddRange(new Ascension.collect.Interactables[] {
                new Coin(engine, here), new Heart(engine, here), new HeartContainer(engine, here),
                new Arrow(engine, here), new KeyDrop(engine, here), new DropPotion(engine, here) });
            play(engine, 200);
            Assert.Equal(1, player._money);
            Assert.Equal(3f, player._hp);
            Assert.Equal(4f, player._maxHP);
            Assert.Equal(1, player._arrows);
            Assert.Equal(1, player._inventory[2].Value);
            Assert.Equal(1, player._potions);
        }

        [Fact]
        public void TheStoreSellsAPotionForFiveSilverAndRefusesWithout()
        {
            Engine engine = newGame();
            Player player = engine._player;
            // The store door is in the hall's top wall at 20,1.
            player._sprite.Position = new Vector2f(at(20, 1).X, 29);
            pressZ(engine);
            Assert.Equal(0, engine._manager.getLevelNumber());
            player._sprite.Position = at(45, 7);
            player._money = 5;
            Assert.True(pressZ(engine));
            Assert.Equal(0, player._money);
            Assert.Equal(1, player._potions);
            Assert.True(pressZ(engine));
            Assert.Equal(1, player._potions);
            player._sprite.Position = at(41, 17);
            play(engine, 0);
            Assert.Equal(1, engine._manager.getLevelNumber());
        }

        [Fact]
        public void ASavePointSavesAndContinueRestoresFloorMoneyAndHearts()
        {
            File.Delete(Path.Combine(AppContext.BaseDirectory, "ascension.sav"));
            Engine engine = newGame();
            engine._manager.nextLevel();
            engine._manager.nextLevel();
            engine._player._money = 7;
            engine._player._maxHP = 4;
            engine._player._hp = 2.5f;
            // Floor 3's save point is at 26,3, on the way to the stairs up.
            engine._player._sprite.Position = at(26, 3);
            engine._manager.getLevel().loop();
            Engine next = newGame();
            call(next, "loadGame");
            Assert.Equal(3, next._manager.getLevelNumber());
            Assert.Equal(next._manager.getLevel()._ascVec, next._player._sprite.Position);
            Assert.Equal(7, next._player._money);
            Assert.Equal(4f, next._player._maxHP);
            Assert.Equal(2.5f, next._player._hp);
        }

        /// <summary>
        /// Floor 4 after one frame with the player on the snake's trigger, and its snake.
        /// </summary>
        static Snake_Cont snakeFight(Engine engine)
        {
            for (int i = 0; i < 3; i++)
            {
                engine._manager.nextLevel();
            }
            engine._player._sprite.Position = new Vector2f(63 * 16 + 8, 4 * 16);
            play(engine, 0);
            return (Snake_Cont)field(engine._manager.getLevel(), "_snake").GetValue(engine._manager.getLevel());
        }

        [Fact]
        public void TheSnakesTriggerStartsBossModeAndItsDeathEndsIt()
        {
            Engine engine = newGame();
            Snake_Cont snake = snakeFight(engine);
            Assert.True(engine.bossMode());
            Assert.False(engine._manager.checkMove(at(62, 3), 2));
            // The last of its ten hits; hits are a second apart.
            field(snake, "_hp").SetValue(snake, (byte)1);
            Thread.Sleep(1000);
            snake.hit();
            Assert.False(engine.bossMode());
            Assert.True(engine._manager.checkMove(at(69, 12), 0));
        }

        [Fact]
        public void ARetreatBegunWhileTheHeadMovesNorthTurnsToAHoleAndWaitsForTheNextPeek()
        {
            Engine engine = newGame();
            Snake_Cont snake = snakeFight(engine);
            // The head comes out of its hole three seconds after the peek.
            snake.peek();
            field(snake, "ai").SetValue(snake, (byte)1);
            Thread.Sleep(3000);
            call(engine, "loop");
            // It heads N between the holes at 1032 and 1112; the hit to 7 starts the retreat.
            Segment head = snake._snake[0];
            head._sprite.Position = new Vector2f(1096, 40);
            snake._snake = new List<Segment> { head };
            field(snake, "_hp").SetValue(snake, (byte)8);
            snake.hit();
            for (int frame = 0; frame < 200; frame++)
            {
                call(engine, "loop");
            }
            Assert.Equal(1112f, head._sprite.Position.X);
            Assert.Equal((byte)0, field(snake, "ai").GetValue(snake));
            Assert.DoesNotContain(head, engine._manager.getLevel()._horde);
        }

        [Fact]
        public void AMonsterTakingTheLastHeartEndsTheRun()
        {
            Engine engine = newGame();
            engine._player._hp = 0.5f;
            engine._manager.getLevel()._horde.Add(new Goblin(engine._player._sprite.Position, engine));
            play(engine, 1200);
            Assert.Equal(0f, engine._player._hp);
            Assert.False(engine.run);

            // The game over sets the game up again on the same window; P released once still
            // pauses.
            call(engine, "initalization");
            EventHandler<KeyEventArgs> released = (EventHandler<KeyEventArgs>)typeof(RenderWindow).GetField("KeyReleased", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            released(window, new KeyEventArgs(Keyboard.Key.P));
            Assert.True((bool)field(engine, "pause").GetValue(engine));
        }
    }
}
