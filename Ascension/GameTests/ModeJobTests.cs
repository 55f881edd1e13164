/*
 * Plays whole modes (race, challenge and endless ascension, battle and horde) by feeding all four
 * pads into Game1 one frame at a time through Frame.run, then checks public state and private
 * fields read by reflection. join and joinLeaving take the game from the title splash through
 * character select. After that, choose and press work the set-up menus, and waitFor runs frames
 * until a condition holds, failing after 20000. Several tests cut play short by moving a player
 * with standAt or by calling damage directly, then wait for the game to respond. Storage goes to a
 * per-process temp folder, and Dispose waits for storage access to end before deleting that
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Ascension;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MyFirstLibrary;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// The jobs of the game set-up and the modes, played frame by frame as Game1.Update runs them,
    /// with the four pads fed in through ControllingPlayers' seam.
    /// </summary>
    [Collection("game")]
    public class ModeJobTests : IDisposable
    {
        /// <summary>
        /// Public is included so get reads a field the same way whether it is public or private.
        /// </summary>
        const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        /// <summary>
        /// Created on the first drawn frame and, being static, reused by every later frame and
        /// test.
        /// </summary>
        static SpriteBatch batch;
        /// <summary>
        /// Counts frames across all tests, so which frames get drawn does not restart with each
        /// test.
        /// </summary>
        static int frames;
        /// <summary>
        /// The process id in the name keeps separate test processes from sharing storage.
        /// </summary>
        static readonly string folder = Path.Combine(Path.GetTempPath(), "ModeJobTests" + Environment.ProcessId);
        readonly string storageBefore = Environment.GetEnvironmentVariable("XNA_STORAGE_DIR");

        public ModeJobTests(StartedGame started)
        {
            Assert.True(started.reachedTitle);
            // Unlike MenuJobTests, the folder is not emptied up front; it is deleted only in
            // Dispose.
            Environment.SetEnvironmentVariable("XNA_STORAGE_DIR", folder);
        }

        public void Dispose()
        {
            // Waits for any storage access to end before the variable is restored and the folder
            // deleted.
            while (Game1.accessingStorage)
            {
                Thread.Sleep(1);
            }
            Environment.SetEnvironmentVariable("XNA_STORAGE_DIR", storageBefore);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A missing field gives a NullReferenceException and a field of another type gives an
        /// InvalidCastException.
        /// </summary>
        static T get<T>(object o, string name) { return (T)o.GetType().GetField(name, hidden).GetValue(o); }
        static int gamePlayState { get { return get<int>(Game1.gamePlay, "gamePlayState"); } }
        /// <summary>
        /// Play counts as started once the game is in the main game and gameplay's private state is
        /// 1.
        /// </summary>
        static bool playing() { return Game1.gameState == Game1.GameState.playingMainGame && get<int>(Game1.gamePlay, "state") == 1; }

        /// <summary>
        /// One frame of Game1.Update with the given pads' buttons down (all four pads connected),
        /// and every 30th frame drawn too (drawing is slow without a graphics card).
        /// </summary>
        static void frame(params (int pad, Buttons button)[] down)
        {
            GamePadState[] pads = new GamePadState[4];
            for (int i = 0; i < 4; i++)
            {
                // Every pad gets a state from Frame.pad, with only the buttons aimed at it, even
                // when it holds none.
                pads[i] = Frame.pad(down.Where(d => d.pad == i).Select(d => d.button).ToArray());
            }
            Frame.run(pads);
            // Pre-increment means frames 30, 60, 90 and so on are drawn.
            if (++frames % 30 != 0)
            {
                return;
            }
            batch = batch ?? new SpriteBatch(Game1.graphics.GraphicsDevice);
            // Only these three states are drawn; any other state draws nothing on that frame.
            switch (Game1.gameState)
            {
                case Game1.GameState.title: Game1.titleScreen.draw(batch); break;
                case Game1.GameState.gameSetUp: Game1.gameSetUp.draw(batch); break;
                case Game1.GameState.playingMainGame: Game1.gamePlay.draw(batch); break;
            }
        }

        /// <summary>
        /// Each button pressed and released in turn.
        /// </summary>
        static void press(int pad, params Buttons[] buttons)
        {
            foreach (Buttons button in buttons)
            {
                // Held for one frame, then released by a frame with nothing held.
                frame((pad, button));
                frame();
            }
        }

        /// <summary>
        /// Pressed, then frames enough for the next panel to slide in.
        /// </summary>
        static void choose(int pad, params Buttons[] buttons)
        {
            press(pad, buttons);
            wait(200);
        }

        static void wait(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                frame();
            }
        }

        static void waitFor(Func<bool> done)
        {
            for (int i = 0; !done(); i++)
            {
                // The cap of 20000 frames turns a stuck wait into a failure.
                Assert.True(i < 20000);
                frame();
            }
        }

        /// <summary>
        /// From the title splash to character select, joined by the given pads in that order, each
        /// locking in; ends when the game-type menu is down.
        /// </summary>
        static void join(params int[] pads)
        {
            joinLeaving(-1, pads);
        }

        /// <summary>
        /// As join, but the pad leaving presses B in character select instead of locking in.
        /// </summary>
        static void joinLeaving(int leaving, params int[] pads)
        {
            // enterMainBorder resets the title to the main menu, B backs out to the splash and
            // Start begins the loads, with 120-frame waits between transitions.
            Game1.titleScreen.enterMainBorder();
            wait(120);
            press(0, Buttons.B);
            wait(120);
            press(0, Buttons.Start);
            // The options, high scores and arenas load on threads of their own, one by one.
            waitFor(() => { Thread.Sleep(1); return get<object>(Game1.titleScreen, "state").ToString() == "title" && !Game1.accessingStorage; });
            // A on the first main-menu entry opens game set-up.
            press(0, Buttons.A);
            waitFor(() => Game1.gameState == Game1.GameState.gameSetUp);
            wait(120);
            foreach (int pad in pads)
            {
                // The order of the Start presses becomes the order of controlling players.
                press(pad, Buttons.Start);
            }
            wait(120);
            foreach (int pad in pads)
            {
                // Each pad locks in with A except leaving, which backs out with B; -1 matches no
                // pad.
                press(pad, pad == leaving ? Buttons.B : Buttons.A);
            }
            wait(300);
        }

        [Fact]
        public void FourPlayersJoinWithTheirOwnPadsAndStartARace()
        {
            join(0, 2, 1, 3);
            Assert.All(Game1.players, p => Assert.True(p.active));
            // Pads 0, 2, 1, 3 joined in that order, so the slots map to PlayerIndex One, Three,
            // Two, Four.
            Assert.Equal(new[] { PlayerIndex.One, PlayerIndex.Three, PlayerIndex.Two, PlayerIndex.Four }, Game1.controllingPlayers.returnControllingPlayer);
            // The multiplayer menu: ASCENSION, RACE, ...
            choose(3, Buttons.DPadDown, Buttons.A);
            Assert.Equal(Game1.GameState.playingMainGame, Game1.gameState);
            Assert.Equal(Gameplay.GameType.race, Game1.gamePlay.getGameType);
        }

        [Fact]
        public void TheRaceIntroWalksOutEachPlayerPastAnEmptySlot()
        {
            // Pad 1 joins and then backs out, leaving slots 0 and 2 active with an empty slot
            // between them.
            joinLeaving(1, 0, 1, 2);
            Assert.Equal(new[] { true, false, true, false }, Game1.players.Select(p => p.active));
            choose(0, Buttons.DPadDown, Buttons.A);
            // An introState of 5 or more is taken as the walk-out being over.
            waitFor(() => get<int>(Game1.gamePlay, "introState") >= 5);
            // Each has walked out of the door and stands nearer its own spawn X than the door.
            float door = Game1.blockEngine.prisonDoor.rect.Center.X;
            foreach (int i in new[] { 0, 2 })
            {
                float x = Game1.players[i].getPosition.X, spawn = Game1.gamePlay.playerSpawnVect[i].X;
                Assert.True(Math.Abs(x - spawn) < Math.Abs(x - door));
            }
        }

        [Fact]
        public void RaceLastOneAliveScoresAndAllRespawnOnTheRespawnArea()
        {
            join(0, 1);
            // With two players, down and A pick RACE; pad 1 presses X after 60 frames to get past
            // the intro.
            press(0, Buttons.DPadDown, Buttons.A);
            wait(60);
            press(1, Buttons.X);
            waitFor(playing);
            // Damage of 100 kills player 2, so player 1 is the last alive and scores.
            Game1.players[1].damage(Vector2.Zero, 100);
            waitFor(() => Game1.players[0].getCurrentScore == 1);
            Assert.Equal(0, Game1.players[1].getCurrentScore);
            waitFor(() => gamePlayState == 0);
            // One more frame runs after state 0 before the respawn positions are checked.
            frame();
            for (int i = 0; i < 2; i++)
            {
                Player player = Game1.players[i];
                Assert.False(player.isDead);
                Vector2 spawn = Game1.gamePlay.playerSpawnVect[i];
                // The feet must lie on the spawn's Y, within 2 units.
                Assert.Equal(spawn.Y, player.getBoundRect.Bottom, 2f);
                // Somewhere in the spawn's column is that player's own spawn block, player1Spawn +
                // i, with its bottom at the spawn Y.
                Assert.Contains(Enumerable.Range(0, Game1.blockEngine.getYDimension).Select(y => Game1.blockEngine.foregroundBlocks[(int)spawn.X / ID.blockWidthHeight, y]),
                    b => b.reference == ID.player1Spawn + i && b.rect.Bottom == spawn.Y);
            }
            // The way up stands over the respawn floor within a high jump: two rows above it.
            Block[,] blocks = Game1.blockEngine.foregroundBlocks;
            // Single also checks that exactly one block in the spawn column has its bottom at that
            // Y.
            int spawnRow = Enumerable.Range(0, Game1.blockEngine.getYDimension).Single(y => blocks[(int)Game1.gamePlay.playerSpawnVect[0].X / ID.blockWidthHeight, y].rect.Bottom == Game1.gamePlay.playerSpawnVect[0].Y);
            // Columns 1 to 5 of the row just above the spawn row are searched for a platform.
            Assert.Contains(Enumerable.Range(1, 5), x => blocks[x, spawnRow - 1].reference == ID.foregroundPlatform);
        }

        /// <summary>
        /// Puts the player's feet at the given point, keeping its start height for the score.
        /// </summary>
        static void standAt(Player player, Vector2 feet)
        {
            Rectangle body = player.getBoundRect;
            // Shifts the position by the gap between the wanted feet and the body's bottom centre;
            // for a bottom centre at (100, 300) and feet at (140, 500), the position moves by (40,
            // 200).
            player.getPosition = feet - new Vector2(body.Center.X, body.Bottom) + player.getPosition;
        }

        [Fact]
        public void ChallengeClimbEndsThroughTheExitDoorAsAscended()
        {
            startAscension(Gameplay.AscensionMode.challenge);
            // Single finds the one prison door in the middle column of the first section, which
            // serves as the exit.
            Block exit = Enumerable.Range(0, ID.sectionHeight).Select(y => Game1.blockEngine.foregroundBlocks[ID.blocksWideTower / 2, y]).Single(b => b.reference == ID.prisonDoor);
            // The player stands 40 units right of the door's centre, on its bottom edge.
            standAt(Game1.players[0], new Vector2(exit.rect.Center.X + 40, exit.rect.Bottom));
            // Gameplay state 3 is awaited, after which the door used must be the engine's
            // prisonDoor and the result must read ASCENDED.
            waitFor(() => gamePlayState == 3);
            Assert.Same(exit, Game1.blockEngine.prisonDoor);
            Assert.Equal("ASCENDED", get<string>(Game1.gamePlay, "currentScoreForResults"));
            Assert.True(Player.bestHeightChallenge >= exit.rect.Bottom - Game1.blockEngine.foregroundBlocks[0, ID.blocksHighTower - 1].rect.Top);
        }

        /// <summary>
        /// One player, through the one-player menu to ascension in the given mode, with the tower
        /// intro skipped.
        /// </summary>
        static void startAscension(Gameplay.AscensionMode mode)
        {
            join(0);
            // A opens ASCENSION; in the mode list, A picks challenge, while one down then A picks
            // random.
            choose(0, Buttons.A);
            if (mode == Gameplay.AscensionMode.random)
            {
                press(0, Buttons.DPadDown);
            }
            choose(0, Buttons.A);
            Assert.Equal(mode, Game1.gamePlay.ascensionMode);
            // X skips the tower intro.
            press(0, Buttons.X);
            waitFor(playing);
        }

        static void waitForStorage()
        {
            waitFor(() => { Thread.Sleep(1); return !Game1.accessingStorage; });
        }

        [Fact]
        public void EndlessClimbKeepsBuildingAndSavesTheBestHeight()
        {
            startAscension(Gameplay.AscensionMode.random);
            // The best is zeroed first, so the later checks can only pass on a value set during
            // this climb.
            Player.bestHeightRandom = 0;
            Player player = Game1.players[0];
            float start = player.getBoundRect.Bottom;
            int climbs = 0;
            // From the top platform in the tower with no spikes on or beside it to the next, five sections up.
            while (Player.currentHeightAll < 5 * ID.sectionHeight * ID.blockWidthHeight)
            {
                // Rows are scanned from 1 down to sectionHeight, and columns from 1 to
                // blocksWideTower - 2, for the first platform with no upward spike above it or its
                // two neighbours; starting at 1 and skipping the edges keeps y - 1, x - 1 and x +
                // 1 inside the array.
                Block top = Enumerable.Range(1, ID.sectionHeight).SelectMany(y => Enumerable.Range(1, ID.blocksWideTower - 2)
                    .Where(x => Enumerable.Range(x - 1, 3).All(i => Game1.blockEngine.foregroundBlocks[i, y - 1].reference != ID.spikeUp)).Select(x => Game1.blockEngine.foregroundBlocks[x, y]))
                    .First(b => b.reference == ID.foregroundPlatform);
                standAt(player, new Vector2(top.rect.Center.X, top.rect.Top));
                // 60 frames let the player land and the height update.
                wait(60);
                Assert.False(player.isDead);
                // Fails if 50 moves have not reached five sections.
                Assert.True(++climbs < 50);
            }
            int height = Player.currentHeightAll;
            // Block [0,0] now lies higher than the start minus the height climbed.
            Assert.True(Game1.blockEngine.foregroundBlocks[0, 0].pos.Y < start - height);
            // Left standing, the player falls behind the climbing camera.
            waitFor(() => gamePlayState == 1);
            // Reaching the results records the height as the best.
            Assert.Equal(height, Player.bestHeightRandom);
            waitForStorage();
            // The in-memory best is zeroed and reloaded directly from the saved file, so a match
            // can only come from storage.
            Player.bestHeightRandom = 0;
            Game1.accessingStorage = true;
            Game1.storage.DoLoadHighScores();
            Assert.Equal(height, Player.bestHeightRandom);
        }

        [Fact]
        public void ResultsReplayChangeGameAndQuit()
        {
            startAscension(Gameplay.AscensionMode.random);
            // The number of steps down the results menu: 0 replays, 1 changes game, 2 quits, as
            // the switch checks.
            int[] downs = { 0, 1, 2 };
            foreach (int down in downs)
            {
                // Each round waits for the results, state 1, reached by leaving the player to
                // fall, then lets 200 frames pass.
                waitFor(() => gamePlayState == 1);
                wait(200);
                choose(0, Buttons.A);
                for (int i = 0; i < down; i++)
                {
                    press(0, Buttons.DPadDown);
                }
                choose(0, Buttons.A);
                switch (down)
                {
                    case 0:
                        Assert.Equal(0, gamePlayState);
                        Assert.Equal(Game1.GameState.playingMainGame, Game1.gameState);
                        break;
                    case 1:
                        // Back at the one-player menu: ASCENSION, then CHALLENGE.
                        Assert.Equal(Game1.GameState.gameSetUp, Game1.gameState);
                        choose(0, Buttons.A);
                        choose(0, Buttons.A);
                        Assert.Equal(Game1.GameState.playingMainGame, Game1.gameState);
                        Assert.Equal(Gameplay.AscensionMode.challenge, Game1.gamePlay.ascensionMode);
                        break;
                    case 2:
                        Assert.Equal(Game1.GameState.title, Game1.gameState);
                        break;
                }
            }
        }

        [Fact]
        public void BattleChestOpensForTheHitterAndKillsWinTheMatch()
        {
            join(0, 1);
            // Two downs then A choose battle and open the arena menu.
            choose(0, Buttons.DPadDown, Buttons.DPadDown, Buttons.A);
            // The arena menu: LOOPED.
            press(0, Buttons.DPadDown, Buttons.A);
            waitFor(playing);
            Assert.Equal(Gameplay.GameType.battle, Game1.gamePlay.getGameType);
            Assert.Equal(Gameplay.ArenaType.looped, Game1.gamePlay.getArenaType);

            Enemies chest = null;
            // The assignment inside the lambda keeps the first active chest it finds for the later
            // checks.
            waitFor(() => (chest = Game1.enemyEngine.enemies.FirstOrDefault(e => e.active && e.reference == ID.chest)) != null);
            Assert.True(Game1.gamePlay.lockChest);
            Player hitter = Game1.players[1];
            Rectangle box = get<Rectangle>(chest, "boundingRect");
            // Player 2 stands at the chest; once its state is 1, 60 frames pass before pad 1
            // presses X.
            standAt(hitter, new Vector2(box.Center.X, box.Bottom));
            waitFor(() => get<int>(chest, "state") == 1);
            wait(60);
            press(1, Buttons.X);
            wait(20);
            // A state of 2 or more and playerIndex 1 show that pad 1's player opened it.
            Assert.True(get<int>(chest, "state") >= 2);
            Assert.Equal(1, get<int>(chest, "playerIndex"));
            // Once it has given its item and faded, the next chest may take its place.
            waitFor(() => !chest.active || get<int>(chest, "state") < 2);

            int kills = 0;
            // Player 2 is damaged whenever alive and not invulnerable, and each death is counted
            // until the match ends; kills may never exceed the match points.
            while (gamePlayState == 0)
            {
                if (!Game1.players[1].isDead && !get<bool>(Game1.players[1], "invulnerable"))
                {
                    Game1.players[1].damage(0);
                    if (Game1.players[1].isDead)
                    {
                        kills++;
                    }
                }
                frame();
                Assert.True(kills <= Game1.battleMatchPoints);
            }
            Assert.Equal(Game1.battleMatchPoints, kills);
            Assert.Equal(kills, Game1.players[0].getCurrentScore);
            // Player 1 ranks first, player 2 second, and the two empty slots hold 0.
            Assert.Equal(new[] { 1, 2, 0, 0 }, get<int[]>(Game1.gamePlay, "playerRank"));

            // Both players confirm REPLAY on the same frame, and the match starts again.
            wait(200);
            // Pad 0's A opens the replay choice, and on the next frame both pads hold A together.
            choose(0, Buttons.A);
            frame((0, Buttons.A), (1, Buttons.A));
            wait(200);
            Assert.Equal(0, gamePlayState);

            // In the new match, a shot of strength 1 takes one heart.
            waitFor(playing);
            waitFor(() => !Game1.players[1].isDead && !get<bool>(Game1.players[1], "invulnerable"));
            int hp = get<int>(Game1.players[1], "hp");
            // A projectile of strength 1 must cost exactly one hp.
            Game1.players[1].projectileDamage(Vector2.Zero, 0, 1);
            Assert.Equal(hp - 1, get<int>(Game1.players[1], "hp"));
        }

        [Fact]
        public void HordeWavesRegroupAfterTheBossAndTheRecordIsSaved()
        {
            join(0);
            choose(0, Buttons.DPadDown, Buttons.A);
            press(0, Buttons.DPadDown, Buttons.A);
            waitFor(playing);
            Assert.Equal(Gameplay.GameType.horde, Game1.gamePlay.getGameType);
            Player.bestHorde = 0;
            // The one-int overload of Enemies.damage, reached by reflection.
            MethodInfo meleeDamage = typeof(Enemies).GetMethod("damage", hidden, new[] { typeof(int) });
            List<string> announced = new List<string>();
            bool bossSeen = false;
            // Runs until wave 6 is reached with its newWaveState at 3 or more.
            while (get<int>(Game1.enemyEngine, "wave") < 6 || get<int>(Game1.enemyEngine, "newWaveState") < 3)
            {
                frame();
                string announcement = get<string>(Game1.gamePlay, "announcementString");
                // An announcement is added only when it differs from the last one, so a message
                // shown over many frames is listed once.
                if (Game1.gamePlay.announcementActive && (announced.Count == 0 || announced[announced.Count - 1] != announcement))
                {
                    announced.Add(announcement);
                }
                // Player one cuts down every creature as it comes out of the door.
                foreach (Enemies enemy in Game1.enemyEngine.enemies.Where(e => e.active && e.isTarget && e.health > 0))
                {
                    bossSeen |= get<bool>(enemy, "boss");
                    // A boss may appear only in wave 5.
                    Assert.True(!get<bool>(enemy, "boss") || get<int>(Game1.enemyEngine, "wave") == 5);
                    meleeDamage.Invoke(enemy, new object[] { 0 });
                }
                Assert.False(Game1.players[0].isDead);
            }
            Assert.True(bossSeen);
            Assert.Equal(new[] { "READY", "WAVE 1-1", "WAVE 1-2", "WAVE 1-3", "WAVE 1-4", "BOSS 1", "REGROUP", "WAVE 2-1" }, announced);
            int kills = Player.currentKills;
            // At least two kills in each of the four waves, plus the boss.
            Assert.True(kills >= 4 * 2 + 1);
            Assert.Equal(kills, Game1.players[0].hordeKills);

            // Killing the last player ends the run, so the results and the save follow.
            Game1.players[0].damage(Vector2.Zero, 100);
            waitFor(() => gamePlayState == 1);
            Assert.Equal(kills, Player.bestHorde);
            waitForStorage();
            Player.bestHorde = 0;
            Game1.accessingStorage = true;
            Game1.storage.DoLoadHighScores();
            Assert.Equal(kills, Player.bestHorde);
        }
    }
}
