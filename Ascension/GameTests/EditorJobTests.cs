/*
 * Drives the arena editor of the shared, already started game one frame at a time, with pad One's
 * buttons fed in, and checks the arena data, the block grid and the save file after each step. The
 * constructor points XNA_STORAGE_DIR at a folder of this process and removes any earlier save.
 * Dispose puts back the variable, the Guide's trial and message box simulation, and deletes the
 * folder. frame feeds one frame, press builds a press from frames, waitFor repeats frames until a
 * condition holds, and openSlot uses all three to walk from the title to a slot's options. The
 * tests share Game1's static state through the "game" collection, so every test begins where
 * openSlot or the title leaves it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Ascension;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using MyFirstLibrary;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// The arena editor, played frame by frame as Game1.Update runs it, with pad One fed in through
    /// ControllingPlayers' seam; saves go to a folder of this test's own.
    /// </summary>
    [Collection("game")]
    public class EditorJobTests : IDisposable
    {
        /// <summary>
        /// Update is non-public, so it is fetched once by reflection; frame calls it only while a
        /// purchase prompt is pending.
        /// </summary>
        static readonly MethodInfo gameUpdate = typeof(Game1).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
        /// <summary>
        /// The process id gives each test process its own folder.
        /// </summary>
        static readonly string saveFolder = Path.Combine(Path.GetTempPath(), "EditorJobTests" + Environment.ProcessId);
        /// <summary>
        /// The constructor and the save tests check this file under saveFolder, which the
        /// constructor sets as XNA_STORAGE_DIR.
        /// </summary>
        static readonly string saveFile = Path.Combine(saveFolder, "ASCENSION SAVE", "editorData.sav");
        readonly Game1 game;
        /// <summary>
        /// Read when the test object is built, so Dispose can put the variable back as it was, null
        /// included.
        /// </summary>
        readonly string storageBefore = Environment.GetEnvironmentVariable("XNA_STORAGE_DIR");

        public EditorJobTests(StartedGame started)
        {
            Assert.True(started.reachedTitle);
            game = started.game;
            Environment.SetEnvironmentVariable("XNA_STORAGE_DIR", saveFolder);
            // Each test starts with no save file, so File.Exists and savedEditor see only what
            // this test wrote.
            if (File.Exists(saveFile))
            {
                File.Delete(saveFile);
            }
        }

        public void Dispose()
        {
            // Tests switch off trial mode or preset a message box answer, so these are reset for
            // the next test.
            Guide.SimulateTrialMode = true;
            Guide.SimulateMessageBoxButton = null;
            Environment.SetEnvironmentVariable("XNA_STORAGE_DIR", storageBefore);
            if (Directory.Exists(saveFolder))
            {
                // A recursive delete, since storage writes into the ASCENSION SAVE subfolder.
                Directory.Delete(saveFolder, true);
            }
        }

        static T member<T>(object o, string name)
        {
            // GetField returns null for an unknown name, which makes this throw rather than return
            // a default.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static ArenaEditorData[] arenas(ArenaEditor editor) { return member<ArenaEditorData[]>(editor, "arenas"); }
        /// <summary>
        /// The tests wait on 1 for a slot's options, 2 for painting, 3 for a test play and 0 after
        /// a save.
        /// </summary>
        static int editorState { get { return member<int>(Game1.levelEditor, "state"); } }

        /// <summary>
        /// One frame with pad One's buttons down; a pending purchase prompt holds the game as in
        /// Game1.Update.
        /// </summary>
        void frame(params Buttons[] down)
        {
            // While a prompt is pending, Game1's full Update runs and no pad state is fed in, so
            // the buttons passed for this frame are dropped.
            if (Game1.waitingResult)
            {
                gameUpdate.Invoke(game, new object[] { Frame.gameTime });
                return;
            }
            Frame.padOne(down);
        }

        void press(params Buttons[] buttons)
        {
            // Each button gets a frame held down and then an idle frame, so repeated buttons
            // arrive as separate presses.
            foreach (Buttons button in buttons)
            {
                frame(button);
                frame();
            }
        }

        void waitFor(Func<bool> done)
        {
            // Storage runs on threads, so the limit is in real time.
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                // Storage works on other threads, so the 30-second limit is measured in real time
                // rather than in frames.
                Assert.True(watch.Elapsed.TotalSeconds < 30);
                frame();
            }
            // Once the condition holds, 400 more idle frames run, so even waitFor(() => true)
            // moves the game on 400 frames.
            for (int i = 0; i < 400; i++)
            {
                frame();
            }
        }

        /// <summary>
        /// From the title, one player joins, picks ARENA EDITOR and opens the given slot's options.
        /// </summary>
        ArenaEditorData openSlot(int slot)
        {
            // The sequence is B, Start, A, Start, A, then Down, Down and A. Each step waits for
            // the state the next one needs: the title with storage idle, the game setup, then the
            // level editor.
            Game1.titleScreen.enterMainBorder();
            waitFor(() => true);
            press(Buttons.B);
            waitFor(() => true);
            press(Buttons.Start);
            waitFor(() => member<object>(Game1.titleScreen, "state").ToString() == "title" && !Game1.accessingStorage);
            press(Buttons.A);
            waitFor(() => Game1.gameState == Game1.GameState.gameSetUp);
            press(Buttons.Start);
            waitFor(() => true);
            press(Buttons.A);
            waitFor(() => true);
            press(Buttons.DPadDown, Buttons.DPadDown, Buttons.A);
            waitFor(() => Game1.gameState == Game1.GameState.levelEditor);
            // The cursor starts on the first slot, so slot 3 takes three Down presses before A.
            for (int i = 0; i < slot; i++)
            {
                press(Buttons.DPadDown);
            }
            press(Buttons.A);
            waitFor(() => editorState == 1);
            // The element of the editor's own array comes back, so later asserts see the editor's
            // edits as they happen.
            return arenas(Game1.levelEditor)[slot];
        }

        [Fact]
        public void EditorNamesTypesPaintsTestsAndDeletesButSavesNothingInTrial()
        {
            ArenaEditorData arena = openSlot(3);
            // The keyboard stand-in answers the default name.
            press(Buttons.A);
            Assert.Equal("Arena 4", arena.title);
            press(Buttons.DPadDown, Buttons.A);
            Assert.True(arena.pacman);

            press(Buttons.DPadDown, Buttons.A);
            waitFor(() => editorState == 2);
            // The cursor starts on cell (14, 8); A paints the first block, B erases.
            press(Buttons.A);
            Assert.Equal(ID.foregroundPlatform, arena.data[8, 14]);
            Assert.Equal(ID.foregroundPlatform, Game1.blockEngine.foregroundBlocks[14, 8].reference);
            // Right moves to column 15, A paints there and B erases it again, so both grids end
            // empty there.
            press(Buttons.DPadRight, Buttons.A, Buttons.B);
            Assert.Equal(ID.empty, arena.data[8, 15]);
            Assert.Equal(ID.empty, Game1.blockEngine.foregroundBlocks[15, 8].reference);
            press(Buttons.Start);
            waitFor(() => editorState == 1);

            // The test play starts as horde on the painted grid, so the block painted at (14, 8)
            // is in the game.
            press(Buttons.DPadDown, Buttons.A);
            waitFor(() => editorState == 3);
            Assert.Equal(Gameplay.GameType.horde, Game1.gamePlay.getGameType);
            Assert.Equal(ID.foregroundPlatform, Game1.blockEngine.foregroundBlocks[14, 8].reference);
            press(Buttons.Start);
            waitFor(() => editorState == 1);

            // From the options, one Down reaches save. A in trial mode raises the purchase prompt
            // instead of writing, so no file appears.
            press(Buttons.DPadDown);
            frame(Buttons.A);
            Assert.True(Game1.waitingResult);
            waitFor(() => editorState == 0);
            Assert.False(File.Exists(saveFile));

            press(Buttons.A);
            waitFor(() => editorState == 1);
            // The options run name, type, paint, test, save, delete, so five Down presses from the
            // first reach delete. Delete clears the title, the flag and the cells.
            press(Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.A);
            Assert.False(arena.active);
            Assert.Equal("", arena.title);
            Assert.Equal(ID.empty, arena.data[8, 14]);
            // Storage must be idle before Dispose deletes the folder.
            waitFor(() => !Game1.accessingStorage);
        }

        [Fact]
        public void SingleUseBlockStaysOnlyWherePaintedLastAndTheTestStartsThere()
        {
            ArenaEditorData arena = openSlot(7);
            // No name is given here, so from the first option two Down presses reach paint.
            press(Buttons.DPadDown, Buttons.DPadDown, Buttons.A);
            waitFor(() => editorState == 2);
            // The fifth block is player one's spawn; painted at (14, 8), then at (12, 8).
            press(Buttons.RightTrigger, Buttons.RightTrigger, Buttons.RightTrigger, Buttons.RightTrigger, Buttons.A);
            press(Buttons.DPadLeft, Buttons.DPadLeft, Buttons.A);
            Assert.Equal(ID.player1Spawn, arena.data[8, 12]);
            Assert.Equal(ID.empty, arena.data[8, 14]);
            Assert.Equal(ID.empty, Game1.blockEngine.foregroundBlocks[14, 8].reference);
            press(Buttons.B);
            Assert.Equal(ID.empty, arena.data[8, 12]);
            Assert.Equal(ID.empty, Game1.blockEngine.foregroundBlocks[12, 8].reference);
            // A puts the spawn back at (12, 8) before leaving, so the test play spawns there.
            press(Buttons.A, Buttons.Start);
            waitFor(() => editorState == 1);
            press(Buttons.DPadDown, Buttons.A);
            waitFor(() => editorState == 3);
            // The spawn sits at the cell's centre column and the top of the next row: 12 * 128 +
            // 64 = 1600 and 9 * 128 = 1152.
            Assert.Equal(new Vector2(12 * 128 + 64, 9 * 128), Game1.gamePlay.playerSpawnVect[0]);
        }

        [Fact]
        public void FullGameSaveWritesTheArenaThroughStorageAndDeleteRewritesWithoutIt()
        {
            ArenaEditorData arena = openSlot(5);
            // Out of trial, save writes at once and raises no prompt.
            Guide.SimulateTrialMode = false;
            // A names the arena, and two Down presses then reach paint.
            press(Buttons.A, Buttons.DPadDown, Buttons.DPadDown, Buttons.A);
            waitFor(() => editorState == 2);
            press(Buttons.A, Buttons.Start);
            waitFor(() => editorState == 1);
            // From paint, two Down presses pass test and land on save.
            press(Buttons.DPadDown, Buttons.DPadDown);
            frame(Buttons.A);
            Assert.False(Game1.waitingResult);
            waitFor(() => !Game1.accessingStorage && editorState == 0);

            // A fresh editor loaded from the file shows what storage wrote, not the live editor's
            // memory.
            ArenaEditorData saved = arenas(savedEditor()).Single(a => a.title == "Arena 6");
            Assert.Equal(arena.data, saved.data);
            Assert.Equal(ID.foregroundPlatform, saved.data[8, 14]);

            press(Buttons.A);
            waitFor(() => editorState == 1);
            // After the save, A reopens the options on the first one; Up from there lands on
            // delete.
            press(Buttons.DPadUp, Buttons.A);
            waitFor(() => !Game1.accessingStorage);
            Assert.DoesNotContain(arenas(savedEditor()), a => a.title == "Arena 6");
        }

        ArenaEditor savedEditor()
        {
            // The editor is built from the game's content and only fills its arenas from the
            // reader.
            ArenaEditor editor = new ArenaEditor(game.Content);
            using (BinaryReader reader = new BinaryReader(File.OpenRead(saveFile)))
                editor.load(reader);
            return editor;
        }

        [Fact]
        public void PurchasePromptBuyNowWithoutAProfileAsksForOneAndCancelCloses()
        {
            StringWriter console = new StringWriter();
            TextWriter before = Console.Out;
            // Console output is captured to count the prompt messages, and the finally block
            // restores it even when an assert fails.
            Console.SetOut(console);
            try
            {
                // Button 0 chooses to buy. With no profile, this opens the marketplace and then
                // clears the pending prompt on the next frame.
                Guide.SimulateMessageBoxButton = 0;
                Game1.setUpPush();
                frame();
                Assert.True(Game1.showMarketPlace);
                frame();
                Assert.False(Game1.waitingResult);

                // Button 1 cancels, which leaves both flags false after one frame.
                Guide.SimulateMessageBoxButton = 1;
                Game1.setUpPush();
                frame();
                Assert.False(Game1.waitingResult || Game1.showMarketPlace);
            }
            finally
            {
                Console.SetOut(before);
            }
            // Splitting gives occurrences plus one. Both prompts print LOCKED, and only the buy
            // leads to PROFILE REQUIRED.
            Assert.Equal(2, console.ToString().Split("LOCKED:").Length - 1);
            Assert.Equal(1, console.ToString().Split("PROFILE REQUIRED:").Length - 1);
        }
    }
}
