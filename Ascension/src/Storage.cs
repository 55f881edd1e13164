/*
 * Chooses a storage device and reads or writes three save files in one named container: high
 * scores, game options and level editor data. The two selector methods are polled once per frame.
 * They share the result and actionRequested fields, so only one request can be pending, and each
 * call returns true once, when the device is ready. The Do methods need deviceForAll to be set,
 * block the calling thread until the container opens, swallow every exception, and clear
 * Game1.accessingStorage on every exit path.
 */
namespace Ascension
{
    using System;
    using System.IO;
    using System.Threading;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Storage;

    public class Storage
    {
        private static string containerName = "ASCENSION SAVE";
        private static string saveFileName = "data";
        /// <summary>
        /// Pending async handle. It is shared by both selector methods and by the two high-score
        /// methods. The options and editor methods use a local variable instead.
        /// </summary>
        private IAsyncResult result;
        /// <summary>
        /// True while a selector request has started but EndShowSelector has not yet been called.
        /// </summary>
        private bool actionRequested = false;
        public StorageDevice deviceForAll;
        public StorageDevice deviceForOne;

        /// <summary>
        /// Polling method. The first call starts the selector and returns false. If the Guide is
        /// showing, it waits and tries on a later call. A later call that finds the request
        /// completed stores the device, clears the flag and returns true.
        /// </summary>
        public bool getStorageForAll()
        {
            if (!Guide.IsVisible && !this.actionRequested)
            {
                // No player index is given, unlike getStorageForOne.
                this.result = StorageDevice.BeginShowSelector(null, null);
                this.actionRequested = true;
            }
            else if (this.actionRequested)
            {
                if (this.result.IsCompleted)
                {
                    this.deviceForAll = StorageDevice.EndShowSelector(this.result);
                    this.actionRequested = false;
                    return true;
                }
            }

            return false;
        }

        public bool getStorageForOne()
        {
            if (!Guide.IsVisible && !this.actionRequested)
            {
                // The selector is shown for the player at index 0 of the controlling players.
                this.result = StorageDevice.BeginShowSelector(Game1.controllingPlayers.returnControllingPlayer[0], null, null);
                this.actionRequested = true;
            }

            // Unlike getStorageForAll, this check runs in the same call that starts the request,
            // so it can return true at once if the request has already completed.
            if (this.actionRequested && this.result.IsCompleted)
            {
                this.deviceForOne = StorageDevice.EndShowSelector(this.result);
                this.actionRequested = false;
                return true;
            }
            else
                return false;
        }

        public void DoSaveHighScores()
        {
            Thread saveHighScoreThread = Thread.CurrentThread;
            // Pins whichever thread calls this to hardware thread 4. Every Do method does the
            // same.
            saveHighScoreThread.SetProcessorAffinity(new[] { 4 });

            try
            {
                // Open a storage container.
                this.result = this.deviceForAll.BeginOpenContainer(containerName, null, null);

                // Wait for the WaitHandle to become signaled.
                this.result.AsyncWaitHandle.WaitOne();

                // End is called only after the wait handle has signalled, so it returns without
                // blocking.
                StorageContainer container = this.deviceForAll.EndOpenContainer(this.result);

                // Close the wait handle.
                this.result.AsyncWaitHandle.Close();

                // Get the path of the save game.
                string filename = saveFileName;

                // Check to see whether the save exists.
                if (container.FileExists(filename))
                    // Delete it so that we can create one fresh.
                    container.DeleteFile(filename);

                // Create the file.
                Stream stream = container.CreateFile(filename);

                // The file's byte layout belongs entirely to Player.saveHighScores, which must
                // stay in step with Player.loadHighScores.
                BinaryWriter writer = new BinaryWriter(stream);
                Player.saveHighScores(writer);

                // Close the file.
                stream.Close();

                // Dispose the container, to commit changes.

                container.Dispose();
            }
            catch (Exception)
            {
                // A failure anywhere, including a missing device, still releases the storage flag.
                Game1.accessingStorage = false;
                return;
            }

            Game1.accessingStorage = false;
        }

        public void DoLoadHighScores()
        {
            Thread loadHighScoreThread = Thread.CurrentThread;
            loadHighScoreThread.SetProcessorAffinity(new[] { 4 });

            try
            {
                this.result = this.deviceForAll.BeginOpenContainer(containerName, null, null);

                // Wait for the WaitHandle to become signaled.
                this.result.AsyncWaitHandle.WaitOne();

                StorageContainer container = this.deviceForAll.EndOpenContainer(this.result);

                // Close the wait handle.
                this.result.AsyncWaitHandle.Close();

                // Check to see whether the save exists.
                string filename = saveFileName;
                // A missing file is not an error. The current high scores are left unchanged.
                if (!container.FileExists(filename))
                {
                    // If not, dispose of the container and return
                    container.Dispose();
                    Game1.accessingStorage = false;
                    return;
                }

                Stream stream = container.OpenFile(filename, FileMode.Open);

                try
                {
                    BinaryReader reader = new BinaryReader(stream);

                    // The reader is handed straight to Player, so the read order is defined by
                    // Player.loadHighScores.
                    Player.loadHighScores(reader);
                }
                finally
                {
                    // The finally block closes the stream and disposes the container even if
                    // Player's read throws, before the outer catch clears the flag.
                    stream.Close();

                    container.Dispose();
                }

                Game1.accessingStorage = false;
            }
            catch (Exception)
            {
                Game1.accessingStorage = false;
            }
        }

        /// <summary>
        /// Reads options.sav in exactly the order DoSaveGameOptions writes it. Because exceptions
        /// are swallowed, a file that ends early leaves the fields read so far with their new
        /// values and all later fields with their old ones.
        /// </summary>
        public void DoLoadGameOptions()
        {
            Thread loadGameOptionthread = Thread.CurrentThread;
            loadGameOptionthread.SetProcessorAffinity(new[] { 4 });

            try
            {
                IAsyncResult result = this.deviceForAll.BeginOpenContainer(containerName, null, null);

                // Wait for the WaitHandle to become signaled.
                result.AsyncWaitHandle.WaitOne();

                StorageContainer container = this.deviceForAll.EndOpenContainer(result);

                // Close the wait handle.
                result.AsyncWaitHandle.Close();

                // Check to see whether the save exists.
                string filename = "options.sav";
                if (!container.FileExists(filename))
                {
                    // If not, dispose of the container and return
                    container.Dispose();
                    Game1.accessingStorage = false;
                    return;
                }

                Stream stream = container.OpenFile(filename, FileMode.Open);

                BinaryReader reader = new BinaryReader(stream);

                try
                {
                    // Each field is read with ReadByte except the chest flags (ReadBoolean) and
                    // the seed (ReadInt32), so the types written in DoSaveGameOptions must stay
                    // matched.
                    Game1.titleScreen.options.setMusicVol = reader.ReadByte();
                    Game1.titleScreen.options.setFxVol = reader.ReadByte();

                    // The third byte is the screen scale, applied together with the current
                    // viewport size.
                    ScreenSize.setBaseScreenSize(Game1.graphics.GraphicsDevice.Viewport.Width, Game1.graphics.GraphicsDevice.Viewport.Height, reader.ReadByte());

                    // The number of flags read equals the current length of chestContents, so that
                    // array must be the same length as when the file was written.
                    for (int i = 0; i < Game1.chestContents.Length; i++)
                        Game1.chestContents[i] = reader.ReadBoolean();

                    #region      start of challenge mode data load

                    Game1.battleMatchPoints = reader.ReadByte();
                    Game1.battleMaxHP = reader.ReadByte();
                    Game1.battleProjectileType = reader.ReadByte();
                    Game1.battleProjectileCount = reader.ReadByte();
                    Game1.battleProjectileStrength = reader.ReadByte();
                    Game1.battleMeleeStrength = reader.ReadByte();

                    Game1.hordeRegroupPhase = reader.ReadByte();
                    Game1.hordeMaxHP = reader.ReadByte();
                    Game1.hordeProjectileType = reader.ReadByte();
                    Game1.hordeProjectileCount = reader.ReadByte();
                    Game1.hordeProjectileStrength = reader.ReadByte();
                    Game1.hordeMeleeStrength = reader.ReadByte();

                    // The seed takes four bytes and is the only multi-byte field in the file.
                    Game1.challengeSeed = reader.ReadInt32();

                    Game1.raceMatchPoints = reader.ReadByte();
                    Game1.raceObstacleSections = reader.ReadByte();
                    Game1.raceHazards = reader.ReadByte();

                    #endregion

                    #region First look at expanded settings

                    // These two fields sit at the end of the file.
                    Game1.chestFrequency = reader.ReadByte();
                    Game1.projectilesPerChest = reader.ReadByte();

                    #endregion
                }
                finally
                {
                    stream.Close();

                    container.Dispose();
                }

                Game1.accessingStorage = false;
            }
            catch (Exception)
            {
                Game1.accessingStorage = false;
            }
        }

        /// <summary>
        /// Writes options.sav field by field. Deleting any existing file first means the new file
        /// starts empty.
        /// </summary>
        public void DoSaveGameOptions()
        {
            Thread saveGameOptionThread = Thread.CurrentThread;
            saveGameOptionThread.SetProcessorAffinity(new[] { 4 });

            try
            {
                // Open a storage container.
                IAsyncResult result = this.deviceForAll.BeginOpenContainer(containerName, null, null);

                // Wait for the WaitHandle to become signaled.
                result.AsyncWaitHandle.WaitOne();

                StorageContainer container = this.deviceForAll.EndOpenContainer(result);

                // Close the wait handle.
                result.AsyncWaitHandle.Close();

                // Get the path of the save game.
                string filename = "options.sav";

                // Check to see whether the save exists.
                if (container.FileExists(filename))
                    // Delete it so that we can create one fresh.
                    container.DeleteFile(filename);

                // Create the file.
                Stream stream = container.CreateFile(filename);

                BinaryWriter writer = new BinaryWriter(stream);

                // The write order here is the file layout, and it must match the read order in
                // DoLoadGameOptions.
                writer.Write(Game1.titleScreen.options.setMusicVol);
                writer.Write(Game1.titleScreen.options.setFxVol);
                writer.Write(ScreenSize.getScreenScale);

                // One Boolean is written per chest slot.
                for (int i = 0; i < Game1.chestContents.Length; i++)
                    writer.Write(Game1.chestContents[i]);

                #region Start of challenge mode data saving

                writer.Write(Game1.battleMatchPoints);
                writer.Write(Game1.battleMaxHP);
                writer.Write(Game1.battleProjectileType);
                writer.Write(Game1.battleProjectileCount);
                writer.Write(Game1.battleProjectileStrength);
                writer.Write(Game1.battleMeleeStrength);

                writer.Write(Game1.hordeRegroupPhase);
                writer.Write(Game1.hordeMaxHP);
                writer.Write(Game1.hordeProjectileType);
                writer.Write(Game1.hordeProjectileCount);
                writer.Write(Game1.hordeProjectileStrength);
                writer.Write(Game1.hordeMeleeStrength);

                // An Int32, read back with ReadInt32.
                writer.Write(Game1.challengeSeed);

                writer.Write(Game1.raceMatchPoints);
                writer.Write(Game1.raceObstacleSections);
                writer.Write(Game1.raceHazards);

                #endregion

                #region First look at expanded settings

                writer.Write(Game1.chestFrequency);
                writer.Write(Game1.projectilesPerChest);

                #endregion

                // Close the file.
                stream.Close();

                // Dispose the container, to commit changes.
                container.Dispose();
            }
            catch (Exception)
            {
                // Execution falls through to the statement below, so the flag is cleared on this
                // path as well.
                Game1.accessingStorage = false;
            }

            Game1.accessingStorage = false;
        }

        /// <summary>
        /// Hands the editor file to Game1.levelEditor.load. A missing file returns early and leaves
        /// the editor unchanged.
        /// </summary>
        public void DoLoadLevelEditor()
        {
            Thread loadLevelEditorThread = Thread.CurrentThread;
            loadLevelEditorThread.SetProcessorAffinity(new[] { 4 });

            try
            {
                IAsyncResult result = this.deviceForAll.BeginOpenContainer(containerName, null, null);

                // Wait for the WaitHandle to become signaled.
                result.AsyncWaitHandle.WaitOne();

                StorageContainer container = this.deviceForAll.EndOpenContainer(result);

                // Close the wait handle.
                result.AsyncWaitHandle.Close();

                // Check to see whether the save exists.
                string filename = "editorData.sav";
                if (!container.FileExists(filename))
                {
                    // If not, dispose of the container and return
                    container.Dispose();
                    Game1.accessingStorage = false;
                    return;
                }

                Stream stream = container.OpenFile(filename, FileMode.Open);

                try
                {
                    BinaryReader reader = new BinaryReader(stream);

                    // The read format is defined by the level editor's load method, which must
                    // mirror its save method.
                    Game1.levelEditor.load(reader);
                }
                finally
                {
                    stream.Close();

                    container.Dispose();
                }

                Game1.accessingStorage = false;
            }
            catch (Exception)
            {
                Game1.accessingStorage = false;
            }
        }

        public void DoSaveLevelEditor()
        {
            Thread saveLevelEditorThread = Thread.CurrentThread;
            saveLevelEditorThread.SetProcessorAffinity(new[] { 4 });

            try
            {
                // Open a storage container.
                IAsyncResult result = this.deviceForAll.BeginOpenContainer(containerName, null, null);

                // Wait for the WaitHandle to become signaled.
                result.AsyncWaitHandle.WaitOne();

                StorageContainer container = this.deviceForAll.EndOpenContainer(result);

                // Close the wait handle.
                result.AsyncWaitHandle.Close();

                // Get the path of the save game.
                string filename = "editorData.sav";

                // Check to see whether the save exists.
                if (container.FileExists(filename))
                    // Delete it so that we can create one fresh.
                    container.DeleteFile(filename);

                // Create the file.
                Stream stream = container.CreateFile(filename);

                BinaryWriter writer = new BinaryWriter(stream);

                // Game1.levelEditor.save owns the byte layout that DoLoadLevelEditor reads back.
                Game1.levelEditor.save(writer);

                // Close the file.
                stream.Close();

                // Dispose the container, to commit changes.
                container.Dispose();
            }
            catch (Exception)
            {
                Game1.accessingStorage = false;
            }

            Game1.accessingStorage = false;
        }
    }
}
