/*
 * Drives the title screen, its options and extras menus, the one-player settings pages and the
 * in-game pause menu by feeding pad presses through Frame, then reads the game's private fields by
 * reflection to see where each menu ended up. Each test first returns to the main menu through
 * startFromSplash, which also waits for the storage loads, so a test does not rely on where an
 * earlier one left the menus. The constructor points XNA_STORAGE_DIR at a freshly emptied temp
 * folder. Because Game1's state is static and shared by the whole "game" collection, Dispose
 * writes back the volumes, screen size, chest, battle, horde and seed values captured at
 * construction, along with the old storage variable.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Ascension;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MyFirstLibrary;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// The title, options, extras, settings and pause jobs, played frame by frame as Game1.Update
    /// runs them, with pad One fed in through ControllingPlayers' seam; storage is a folder of
    /// this test's own.
    /// </summary>
    [Collection("game")]
    public class MenuJobTests : IDisposable
    {
        /// <summary>
        /// Private instance members only; used both for the game's private state fields and for the
        /// Game base class's exit flag.
        /// </summary>
        const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// The name is fixed, so the constructor deletes whatever an earlier test or run left
        /// there.
        /// </summary>
        static readonly string folder = Path.Combine(Path.GetTempPath(), "MenuJobTests");
        /// <summary>
        /// Captured per test so Dispose can put the variable back, which may mean setting it back
        /// to null.
        /// </summary>
        readonly string storageBefore = Environment.GetEnvironmentVariable("XNA_STORAGE_DIR");
        readonly Game1 game;
        /// <summary>
        /// Field initializers run before the constructor body of each test instance, so these hold
        /// the shared static values before this test changes them, and Dispose writes them back.
        /// </summary>
        readonly byte fx = Game1.titleScreen.options.setFxVol, music = Game1.titleScreen.options.setMusicVol;
        readonly byte matchPoints = Game1.battleMatchPoints, regroup = Game1.hordeRegroupPhase;
        readonly int seed = Game1.challengeSeed;

        public MenuJobTests(StartedGame started)
        {
            // Every test needs the fixture's game to have reached the title; if it has not, the
            // test stops here before storage is redirected.
            Assert.True(started.reachedTitle);
            game = started.game;
            // Starting from an empty folder means loads find only what the test itself writes.
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Environment.SetEnvironmentVariable("XNA_STORAGE_DIR", folder);
        }

        public void Dispose()
        {
            // chestContents[0] and the 1280x720 screen at scale 100 are restored as fixed values,
            // not captured ones.
            Game1.titleScreen.options.setFxVol = fx;
            Game1.titleScreen.options.setMusicVol = music;
            ScreenSize.setBaseScreenSize(1280, 720, 100);
            Game1.chestContents[0] = true;
            Game1.battleMatchPoints = matchPoints;
            Game1.hordeRegroupPhase = regroup;
            Game1.challengeSeed = seed;
            Environment.SetEnvironmentVariable("XNA_STORAGE_DIR", storageBefore);
        }

        /// <summary>
        /// GetField returns null for a missing name, so a misspelt field shows up as a
        /// NullReferenceException here.
        /// </summary>
        static object get(object o, string name) { return o.GetType().GetField(name, hidden).GetValue(o); }
        /// <summary>
        /// Compared by the enum value's name, so the tests need not reference the private enum
        /// type.
        /// </summary>
        static string titleState { get { return get(Game1.titleScreen, "state").ToString(); } }
        static int setUpState { get { return (int)get(Game1.gameSetUp, "state"); } }
        static PauseMenu pauseMenu { get { return (PauseMenu)get(Game1.gamePlay, "pauseMenu"); } }

        /// <summary>
        /// Each button pressed and released, then frames enough for any panel to slide in.
        /// </summary>
        static void press(params Buttons[] buttons)
        {
            // DefaultIfEmpty turns a call with no buttons into one pass with default(Buttons), so
            // press() only lets the idle frames run.
            foreach (Buttons button in buttons.DefaultIfEmpty())
            {
                Frame.padOne(button);
                for (int i = 0; i < 150; i++)
                {
                    Frame.padOne();
                }
            }
        }

        static void waitFor(Func<bool> done)
        {
            // Polls once per frame with a 1 ms sleep so background storage work can progress, and
            // fails after 5000 tries instead of hanging.
            for (int i = 0; !done(); i++)
            {
                Assert.True(i < 5000);
                Thread.Sleep(1);
                Frame.padOne();
            }
        }

        /// <summary>
        /// From the main menu back to the splash, Start, and the loads from storage done.
        /// </summary>
        static void startFromSplash()
        {
            // enterMainBorder brings the title back to the main menu from wherever a previous test
            // left it; B then backs out to the splash and Start begins again from there.
            Game1.titleScreen.enterMainBorder();
            press();
            press(Buttons.B);
            press(Buttons.Start);
            // The wait ends only when the title state's name is "title" and no storage access is
            // still running.
            waitFor(() => titleState == "title" && !Game1.accessingStorage);
        }

        static void write(string file, Action<BinaryWriter> save)
        {
            // Files go in an ASCENSION SAVE folder inside the redirected storage folder, which is
            // where the splash's loads read from.
            Directory.CreateDirectory(Path.Combine(folder, "ASCENSION SAVE"));
            // The using block closes the file before the test goes on, so the bytes are written
            // before startFromSplash reads them.
            using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(folder, "ASCENSION SAVE", file))))
                save(writer);
        }

        [Fact]
        public void SplashLoadsScoresAndArenasFromStorageAndExitWaitsForIt()
        {
            // saveHighScores writes the static best scores, so bestHorde is set to 17 before the
            // write and zeroed after it; seeing 17 later shows the value came from the file.
            write("data", w => { Player.bestHorde = 17; Player.saveHighScores(w); });
            // A byte 1 followed by one saved arena titled LOADED, which must come back as custom
            // arena 0.
            write("editorData.sav", w => { w.Write((byte)1); new ArenaEditorData { title = "LOADED" }.save(w); });
            Player.bestHorde = 0;
            startFromSplash();
            Assert.Equal(17, Player.bestHorde);
            Assert.Equal("LOADED", Game1.levelEditor.getCustomArena(0).title);

            // EXIT while a save is still being written.
            Game1.accessingStorage = true;
            // Three steps down from the first main-menu entry, then A, choose EXIT; gameState
            // changes at once even while storage is marked busy.
            press(Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.A);
            Assert.Equal(Game1.GameState.exit, Game1.gameState);
            // The fixture's component that stops the run at the title would ask to exit too.
            foreach (GameComponent component in game.Components.OfType<GameComponent>())
            {
                component.Enabled = false;
            }
            // Game's private _shouldExit flag is read directly because it is not public.
            FieldInfo exiting = typeof(Game).GetField("_shouldExit", hidden);
            MethodInfo update = typeof(Game1).GetMethod("Update", hidden);
            // Update is invoked directly with Frame's game time, so exactly one update runs; while
            // storage is busy it must not set the flag.
            update.Invoke(game, new object[] { Frame.gameTime });
            Assert.False((bool)exiting.GetValue(game));
            Game1.accessingStorage = false;
            // Once storage is free, the next update sets the flag, and it is cleared again so the
            // shared game keeps running for later tests.
            update.Invoke(game, new object[] { Frame.gameTime });
            Assert.True((bool)exiting.GetValue(game));
            exiting.SetValue(game, false);
        }

        [Fact]
        public void OptionsChangeTheVolumesAndScreenSizeAndComeBackAtTheNextStart()
        {
            startFromSplash();
            // One step down from the first main-menu entry opens the options.
            press(Buttons.DPadDown, Buttons.A);
            Assert.Equal("options", titleState);
            // Effects down, music up, screen size down a step.
            press(Buttons.DPadLeft, Buttons.DPadDown, Buttons.DPadRight, Buttons.DPadDown, Buttons.DPadLeft);
            // Volumes are percentages over 100, checked to three decimals; with fx at 80, one left
            // press gives 70 and a master volume of 0.7.
            Assert.Equal((fx - 10) / 100f, SoundEffect.MasterVolume, 3);
            Assert.Equal((music + 10) / 100f, MediaPlayer.Volume, 3);
            // Scale 95 of 1280x720 is 1216x684, centred with margins (1280-1216)/2 = 32 and
            // (720-684)/2 = 18.
            Assert.Equal(new Rectangle(32, 18, 1216, 684), ScreenSize.screenBounds);
            press(Buttons.B);
            // Leaving the options sets accessingStorage, and the wait covers that storage work.
            waitFor(() => titleState == "title" && !Game1.accessingStorage);

            // The in-memory settings are put back first, so the next start can only bring back the
            // changed values by loading them.
            Game1.titleScreen.options.setFxVol = fx;
            Game1.titleScreen.options.setMusicVol = music;
            ScreenSize.setBaseScreenSize(1280, 720, 100);
            startFromSplash();
            Assert.Equal(fx - 10, Game1.titleScreen.options.setFxVol);
            // Music is checked through MediaPlayer.Volume, which shows the loaded value was also
            // applied, not just stored.
            Assert.Equal((music + 10) / 100f, MediaPlayer.Volume, 3);
            // 95 is the scale that gave the 1216x684 bounds above.
            Assert.Equal(95, ScreenSize.getScreenScale);
        }

        [Fact]
        public void ExtrasTurnTheCatalogAndCreditPages()
        {
            startFromSplash();
            // Two downs and A open the extras, and A on its first entry enters the catalog at page
            // 0.
            press(Buttons.DPadDown, Buttons.DPadDown, Buttons.A);
            StandardExtraMenu extras = Game1.titleScreen.extras;
            press(Buttons.A);
            Assert.Equal(StandardExtraMenu.State.Catalog, extras.getState);
            press(Buttons.DPadRight);
            Assert.Equal(1, get(extras, "page"));
            // Two lefts from page 1 give page 6, so turning left from page 0 wraps to the
            // catalog's last page.
            press(Buttons.DPadLeft, Buttons.DPadLeft);
            Assert.Equal(6, get(extras, "page"));
            // B leaves the catalog, down and A open the credits, and one left wraps to credit page
            // 9.
            press(Buttons.B, Buttons.DPadDown, Buttons.A, Buttons.DPadLeft);
            Assert.Equal(StandardExtraMenu.State.Credits, extras.getState);
            Assert.Equal(9, get(extras, "page"));
            // Two B presses back out of the extras to the main title menu.
            press(Buttons.B, Buttons.B);
            Assert.Equal("title", titleState);
        }

        /// <summary>
        /// From the main menu, one player joins; ends on the one-player menu.
        /// </summary>
        static void joinAlone()
        {
            startFromSplash();
            // A takes the first main-menu entry, Start joins pad One and A locks in; set-up state
            // 1 is the one-player menu.
            press(Buttons.A);
            press(Buttons.Start);
            press(Buttons.A);
            press();
            Assert.Equal(1, setUpState);
        }

        [Fact]
        public void SettingsPagesChangeTheGameAndAreSaved()
        {
            joinAlone();
            // DPadUp then A reach the settings pages, which set-up state 4 denotes.
            press(Buttons.DPadUp, Buttons.A);
            // One change on each page: CHEST, BATTLE, HORDE, OTHER.
            press(Buttons.A, Buttons.A, Buttons.B);
            // For each later page: down to it, A to enter, right to raise its first value by one,
            // then B; this gives the +1 checks below.
            press(Buttons.DPadDown, Buttons.A, Buttons.DPadRight, Buttons.B);
            press(Buttons.DPadDown, Buttons.A, Buttons.DPadRight, Buttons.B);
            press(Buttons.DPadDown, Buttons.A, Buttons.DPadRight, Buttons.B);
            Assert.Equal(4, setUpState);
            // B leaves the settings and starts a save, and the wait lets it finish before the
            // values are checked.
            press(Buttons.B);
            waitFor(() => !Game1.accessingStorage);
            Assert.Equal(1, setUpState);
            Assert.False(Game1.chestContents[0]);
            Assert.Equal(matchPoints + 1, Game1.battleMatchPoints);
            Assert.Equal(regroup + 1, Game1.hordeRegroupPhase);
            Assert.Equal(seed + 1, Game1.challengeSeed);

            // Two values are reverted in memory and loaded back synchronously, so they can only
            // match again if the save wrote them.
            Game1.chestContents[0] = true;
            Game1.battleMatchPoints = matchPoints;
            Game1.storage.DoLoadGameOptions();
            Assert.False(Game1.chestContents[0]);
            Assert.Equal(matchPoints + 1, Game1.battleMatchPoints);
        }

        [Fact]
        public void PauseResumesShowsControlsAndHelpAndQuitsToTheTitle()
        {
            joinAlone();
            // A, A go into a mode and X skips its intro; gameplay state 1 marks that play has
            // started.
            press(Buttons.A, Buttons.A, Buttons.X);
            waitFor(() => (int)get(Game1.gamePlay, "state") == 1);

            press(Buttons.Start);
            Assert.True(pauseMenu.pause);
            // Down then A take the second pause entry, which puts the menu in state 1.
            press(Buttons.DPadDown, Buttons.A);
            Assert.Equal(1, get(pauseMenu, "state"));
            // This path through the controls ends on the help screen at helpMenuState 5; A then B
            // return the menu to state 0.
            press(Buttons.A, Buttons.DPadDown, Buttons.DPadDown, Buttons.A, Buttons.DPadDown, Buttons.A);
            Assert.Equal(2, get(pauseMenu, "state"));
            Assert.Equal(5, get(pauseMenu, "helpMenuState"));
            press(Buttons.A, Buttons.B);
            Assert.Equal(0, get(pauseMenu, "state"));
            // A on the first pause entry resumes play.
            press(Buttons.A);
            Assert.False(pauseMenu.pause);

            // Start pauses again, up moves to the last entry and A there quits: the game unpauses
            // and returns to the title.
            press(Buttons.Start, Buttons.DPadUp, Buttons.A);
            Assert.False(pauseMenu.pause);
            Assert.Equal(Game1.GameState.title, Game1.gameState);
        }
    }
}
