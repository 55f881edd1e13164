// Stands in for XNA 4.0's Microsoft.Xna.Framework.Storage: the device is this machine's user, and a
// container is a folder named after it under the game's per-user data folder
// (LocalApplicationData/<entry assembly name>), or under XNA_STORAGE_DIR when that is set.
using System;
using System.IO;
using System.Reflection;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        private readonly string root;

        private StorageDevice(string root)
        {
            this.root = root;
        }

        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            string root = Environment.GetEnvironmentVariable("XNA_STORAGE_DIR");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                    (Assembly.GetEntryAssembly() ?? typeof(StorageDevice).Assembly).GetName().Name);
            }
            return CompletedResult.Complete(new StorageDevice(root), callback, state);
        }

        /// <summary>
        /// The player argument is ignored, so saves opened through this overload land in the same
        /// folders as those from the overload without a player, unlike XNA, which keeps each
        /// player's saves apart.
        /// </summary>
        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return BeginShowSelector(callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return CompletedResult.ValueOf<StorageDevice>(result);
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(this.root, displayName);
            Directory.CreateDirectory(folder);
            return CompletedResult.Complete(new StorageContainer(folder), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return CompletedResult.ValueOf<StorageContainer>(result);
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        private readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(this.folder, file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(this.folder, file));
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(this.folder, file));
        }

        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(this.folder, file), mode);
        }

        // Files are written through as their streams close, so nothing is left to commit.
        public void Dispose()
        {
        }
    }
}
