/*
 * Starts one Game1 for every test class in the "game" collection and runs it until it reaches the
 * title, or for two minutes at most, then stops it and keeps its static state. Frame then stands
 * in for the game loop: it feeds pad states through ControllingPlayers' non-public update and runs
 * one frame of the current state's update with a fixed 16 ms step. GameStartTests checks what
 * startup left. BlockEngineTests builds arenas from editor data, places chests and checks the
 * editor grid against a rebuild. It also searches each challenge tower breadth-first for a route
 * from the start door to the exit, using the jump height worked out from Player's constants.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Ascension;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using MyFirstLibrary;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// One game for the whole run (its state is static): it runs until it shows the title, which
    /// needs a display (xvfb-run) and ALSOFT_DRIVERS=null, and then stops.
    /// </summary>
    public class StartedGame
    {
        /// <summary>
        /// It is true only when the run stopped at the title and not at the two-minute limit; every
        /// test constructor asserts it.
        /// </summary>
        public readonly bool reachedTitle;
        public readonly Game1 game;

        public StartedGame()
        {
            game = new Game1();
            game.Components.Add(new StopAtTitle(game));
            // Run returns only after StopAtTitle calls Exit.
            game.Run();
            reachedTitle = Game1.gameState == Game1.GameState.title;
        }

        class StopAtTitle : GameComponent
        {
            readonly Stopwatch watch = Stopwatch.StartNew();

            public StopAtTitle(Game game) : base(game) { }

            public override void Update(GameTime gameTime)
            {
                // The time limit ends a run that never reaches the title, which leaves
                // reachedTitle false instead of hanging the tests.
                if (Game1.gameState == Game1.GameState.title || watch.Elapsed > TimeSpan.FromMinutes(2))
                {
                    Game.Exit();
                }
            }
        }
    }

    /// <summary>
    /// One frame of Game1.Update's state switch, with the pads' states fed in through
    /// ControllingPlayers' seam in place of the real pads and keyboard.
    /// </summary>
    static class Frame
    {
        /// <summary>
        /// Total time is zero and each frame counts 16 ms. The tower test reuses the 16 ms in its
        /// jump arithmetic.
        /// </summary>
        public static readonly GameTime gameTime = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));
        static readonly MethodInfo seam = typeof(ControllingPlayers).GetMethod("update", BindingFlags.NonPublic | BindingFlags.Instance);

        public static void run(GamePadState[] pads)
        {
            // An empty keyboard state is passed, so only the given pads count as input.
            seam.Invoke(Game1.controllingPlayers, new object[] { new KeyboardState(), pads });
            // Only these four states have an update here; in any other state the frame feeds input
            // and does nothing more.
            switch (Game1.gameState)
            {
                case Game1.GameState.title: Game1.titleScreen.update(Game1.storage, gameTime); break;
                case Game1.GameState.gameSetUp: Game1.gameSetUp.update(gameTime); break;
                case Game1.GameState.levelEditor: Game1.levelEditor.update(gameTime); break;
                case Game1.GameState.playingMainGame: Game1.gamePlay.update(gameTime); break;
            }
        }

        /// <summary>
        /// A pad with the given buttons down, its triggers fully pressed when they are among them.
        /// </summary>
        public static GamePadState pad(Buttons[] down)
        {
            // Triggers are analog, so each one reads 1 when listed among the buttons and 0
            // otherwise.
            return new GamePadState(Vector2.Zero, Vector2.Zero, down.Contains(Buttons.LeftTrigger) ? 1 : 0, down.Contains(Buttons.RightTrigger) ? 1 : 0, down);
        }

        /// <summary>
        /// One frame with pad One's buttons down and the other pads idle.
        /// </summary>
        public static void padOne(params Buttons[] down)
        {
            // Pad One comes first and the other three stay at a default, idle state.
            run(new[] { pad(down), new GamePadState(), new GamePadState(), new GamePadState() });
        }
    }

    /// <summary>
    /// xUnit builds StartedGame once for the collection and hands the same instance to each class
    /// that takes it.
    /// </summary>
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<StartedGame> { }

    [Collection("game")]
    public class GameStartTests
    {
        readonly StartedGame started;

        public GameStartTests(StartedGame started)
        {
            this.started = started;
        }

        [Fact]
        public void StartPassesLogoAndLoadingToTitle()
        {
            Assert.True(started.reachedTitle);
            Assert.NotNull(Game1.gamePlay);
            Assert.NotNull(Game1.camera);
        }
    }

    [Collection("game")]
    public class BlockEngineTests
    {
        /// <summary>
        /// Read from Game1 on each use, so it always gives the block engine Game1 holds at that
        /// moment.
        /// </summary>
        static BlockEngine engine { get { return Game1.blockEngine; } }

        public BlockEngineTests(StartedGame started)
        {
            Assert.True(started.reachedTitle);
        }

        [Fact]
        public void CustomArenaComesFromTheEditorsSavedArenas()
        {
            ArenaEditorData arena = new ArenaEditorData();
            arena.title = "TEST";
            arena.data[10, 4] = ID.foregroundWall;
            arena.data[9, 4] = ID.player1Spawn;
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // The byte written before the arena is part of what load reads, so the stream matches
            // the editor's own save layout.
            writer.Write((byte)1);
            arena.save(writer);
            stream.Position = 0;
            Game1.levelEditor.load(new BinaryReader(stream));
            Assert.True(Game1.levelEditor.customArenaPresent());

            Game1.gamePlay.startNewGame(Gameplay.GameType.horde, Gameplay.ArenaType.custom);
            Assert.Equal(Gameplay.CustomArenaType.skyIsland, Game1.gamePlay.customArenaType);
            // Data row 10, column 4 becomes foregroundBlocks[4, 10]. The spawn drawn at row 9
            // lands at x = 4 * 128 + 64 and y = 10 * 128, the top of the row below it.
            Assert.Equal(ID.foregroundWall, engine.foregroundBlocks[4, 10].reference);
            Assert.Equal(new Vector2(4 * 128 + 64, 10 * 128), Game1.gamePlay.playerSpawnVect[0]);
            // Drawn without a door, it still has one for the horde to come out of.
            Assert.Equal(ID.prisonDoor, engine.prisonDoor.reference);
        }

        [Fact]
        public void ChestGoesOnAnEmptyCellAboveFloorInView()
        {
            Game1.gamePlay.startNewGame(Gameplay.GameType.battle, Gameplay.ArenaType.looped);
            int tries = 0;
            // chestPosition returns false on a failed try, so it is called again, up to 100,000
            // tries.
            while (!engine.chestPosition())
            {
                Assert.True(++tries < 100000);
            }
            int x = (int)(engine.chestVect.X / 128), y = (int)(engine.chestVect.Y / 128);
            // The chest is aligned to a 128-pixel cell, and the cell under it is solid, not
            // deadly, and inside the camera's area.
            Assert.Equal(new Vector2(x * 128, y * 128), engine.chestVect);
            Assert.Equal(ID.empty, engine.foregroundBlocks[x, y].reference);
            Assert.True(engine.foregroundBlocks[x, y + 1].solid);
            Assert.False(engine.foregroundBlocks[x, y + 1].deadly);
            Assert.True(Game1.camera.cameraArea.Contains(engine.foregroundBlocks[x, y].rect));
        }

        [Fact]
        public void EditorGridHoldsTheArenaAndEditsMatchARebuild()
        {
            ArenaEditorData arena = new ArenaEditorData();
            arena.data[3, 2] = ID.torch;
            arena.data[5, 5] = ID.foregroundPlatform;
            engine.setUpLevelEditor(arena);
            // The editor grid is 29 cells by 16 whatever the arena holds, and each cell matches
            // data[y, x].
            Assert.Equal(29, engine.getXDimension);
            Assert.Equal(16, engine.getYDimension);
            for (int x = 0; x < 29; x++)
            {
                for (int y = 0; y < 16; y++)
                {
                    Assert.Equal(arena.data[y, x], engine.foregroundBlocks[x, y].reference);
                }
            }

            // Painting a platform beside another, as the editor does, then rebuilding from the data.
            engine.foregroundBlocks[6, 5].reallocateForeground(ID.foregroundPlatform, new Vector2(6 * 128, 5 * 128));
            // The edit is followed by two texture updates at (6, 5). Rebuilding from data with the
            // same platform must give neighbour (5, 5) the same rect as the edit did.
            engine.updateTextures(6, 5);
            engine.updateTextures(6, 5);
            Rectangle edited = engine.foregroundBlocks[5, 5].rect;
            arena.data[5, 6] = ID.foregroundPlatform;
            engine.setUpLevelEditor(arena);
            Assert.Equal(engine.foregroundBlocks[5, 5].rect, edited);
        }

        /// <summary>
        /// From the start door to the exit door by walking, falls and the high jump, which rises
        /// straight up with nothing solid over the head, steps one cell aside at its top and falls;
        /// landing on a spike ends the route.
        /// </summary>
        [Fact]
        public void ChallengeTowersHaveARouteFromTheStartDoorToTheExit()
        {
            const BindingFlags consts = BindingFlags.NonPublic | BindingFlags.Static;
            float power = (float)typeof(Player).GetField("maxJumpPower", consts).GetValue(null);
            // The speed lost each 16 ms frame is 2 * drag * 16.
            float gravity = 2 * (float)typeof(Player).GetField("drag", consts).GetValue(null) * Frame.gameTime.ElapsedGameTime.Milliseconds;
            float rise = 0;
            // Rise adds each frame's speed while it stays positive. For example, a power of 10 and
            // a loss of 4 give 10 + 6 + 2 = 18.
            for (float v = power; v > 0; v -= gravity)
            {
                rise += v;
            }
            // Seeds 0 to 20 are tried in turn, and the game's own seed is put back afterwards.
            int seed = Game1.challengeSeed;
            Game1.gamePlay.ascensionMode = Gameplay.AscensionMode.challenge;
            foreach (int s in Enumerable.Range(0, 21))
            {
                Game1.challengeSeed = s;
                Game1.gamePlay.startNewGame(Gameplay.GameType.ascension, Gameplay.ArenaType.ascension);
                Rectangle door = engine.prisonDoor.rect;
                Game1.players[0].setCharacterSkin(0);
                // The player stands at the door only so its bounding rect gives the body height in
                // pixels.
                Game1.players[0].newGame(new Vector2(door.Center.X, door.Bottom));
                int body = Game1.players[0].getBoundRect.Height;
                Block[,] cells = engine.foregroundBlocks;
                Func<int, int, bool> free = (x, y) => !cells[x, y].solid;
                bool[,] reached = new bool[cells.GetLength(0), cells.GetLength(1)];
                Queue<Point> route = new Queue<Point>();
                // Drops down column x while the cell below is free. The landing cell is recorded
                // only if the block under it is not deadly and the cell was not reached before, so
                // spikes end a route.
                Action<int, int> fall = (x, y) =>
                {
                    while (free(x, y + 1))
                    {
                        y++;
                    }
                    if (!cells[x, y + 1].deadly && !reached[x, y])
                    {
                        reached[x, y] = true;
                        route.Enqueue(new Point(x, y));
                    }
                };
                // The search starts from the cell row just above the door's bottom edge.
                fall(door.Center.X / ID.blockWidthHeight, door.Bottom / ID.blockWidthHeight - 1);
                while (route.Count > 0)
                {
                    Point at = route.Dequeue();
                    // The rows from the head's highest to the feet's at the top of the jump.
                    int feet = (at.Y + 1) * ID.blockWidthHeight, head = (int)((feet - body - rise) / ID.blockWidthHeight), top = (int)((feet - rise) / ID.blockWidthHeight);
                    // Range(head, at.Y - head) covers rows head to at.Y - 1, the column the body
                    // rises through.
                    bool jump = Enumerable.Range(head, at.Y - head).All(y => free(at.X, y));
                    foreach (int x in new[] { at.X - 1, at.X + 1 })
                    {
                        if (free(x, at.Y))
                        {
                            fall(x, at.Y);
                        }
                        // Stepping aside at the peak needs the side column free from the head row
                        // down to the feet row.
                        if (jump && Enumerable.Range(head, top - head + 1).All(y => free(x, y)))
                        {
                            fall(x, top);
                        }
                    }
                }
                // Single throws unless exactly one door stands in the middle column among the
                // first sectionHeight rows.
                Block exit = Enumerable.Range(0, ID.sectionHeight).Select(y => cells[ID.blocksWideTower / 2, y]).Single(b => b.reference == ID.prisonDoor);
                // The exit counts as reached when its cell row above the bottom edge was reached;
                // a failure names the seed.
                Assert.True(reached[ID.blocksWideTower / 2, exit.rect.Bottom / ID.blockWidthHeight - 1], "seed " + s);
            }
            Game1.challengeSeed = seed;
        }
    }
}
