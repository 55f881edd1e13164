/*
 * Keeps the client folder's documentation in one fixed state. SkipArchiveFile names the files
 * excluded when the folder is archived. Apply first stops if any managed name is a link or a
 * folder, then deletes the retired kit files. It then writes READ-ME.txt with the ReadMe text
 * through a temporary file.
 */
using System;
using System.IO;
using System.Text;

namespace Ascension
{
    internal static class ClientPresentation
    {
        internal const string ReadMe = "Ascension - Full client\r\n\r\n1. Extract the entire archive to its own folder.\r\n2. Open Ascension.exe in that folder.\r\n3. The launcher checks for updates and then starts the game.\r\n\r\nAlways start with Ascension.exe.\r\nStarting without the updater.exe starts the game without checking for updates.\r\nClose all game windows before applying an update.\r\nKeep this client separate from other servers and H5 clients.\r\n\r\nWebsite and downloads: https://game-server.example/\r\n";

        internal static bool SkipArchiveFile(string relative)
        {
            return relative.Equals("Online-connection.log", StringComparison.OrdinalIgnoreCase)
                || relative.Equals("Ascension.Connection.exe", StringComparison.OrdinalIgnoreCase)
                || relative.Equals("Starting without the updater.exe", StringComparison.OrdinalIgnoreCase)
                || relative.Equals("UNRAR-LICENSE.txt", StringComparison.OrdinalIgnoreCase)
                || relative.Equals("Ascension-START-HERE.txt", StringComparison.OrdinalIgnoreCase)
                || relative.Equals("READ-ME.txt", StringComparison.OrdinalIgnoreCase);
        }

        internal static void Apply(string root)
        {
            UpdateCore.Destination(root, "system/Interface.u");
            // READ-ME.txt is checked along with the files to delete, so a link or folder under any
            // of these names stops Apply before anything is removed.
            string[] nonReadMeFiles = { "Online-connection.log", "Ascension-START-HERE.txt", "UNRAR-LICENSE.txt", "Ascension.Connection.exe", "READ-ME.txt" };
            foreach (string leaf in nonReadMeFiles)
            {
                string candidate = Path.Combine(root, leaf);
                // GetAttributes runs only on an existing entry, and it reports the link flag of
                // the entry itself.
                if ((File.Exists(candidate) || Directory.Exists(candidate))
                    && (File.GetAttributes(candidate) & FileAttributes.ReparsePoint) != 0)
                    throw new IOException("A client documentation file is linked. Use a normal game folder.");
                if (Directory.Exists(candidate)) throw new IOException("A client documentation filename is used by a folder.");
            }
            string[] retiredKitNames = { "Online-connection.log", "Ascension-START-HERE.txt", "UNRAR-LICENSE.txt", "Ascension.Connection.exe" };
            foreach (string leaf in retiredKitNames)
            {
                string candidate = Path.Combine(root, leaf);
                if (File.Exists(candidate)) File.Delete(candidate);
            }
            string readme = Path.Combine(root, "READ-ME.txt");
            // An existing READ-ME.txt that already reads as exactly ReadMe is left untouched.
            if (File.Exists(readme) && File.ReadAllText(readme) == ReadMe) return;
            string temporary = Path.Combine(root, ".ascension-readme-" + Guid.NewGuid().ToString("N") + ".tmp");
            try
            {
                File.WriteAllText(temporary, ReadMe, new UTF8Encoding(false));
                // File.Replace needs an existing target, so a new file is moved into place
                // instead. The finally block removes the temporary file if either step fails.
                if (File.Exists(readme)) File.Replace(temporary, readme, null);
                else File.Move(temporary, readme);
            }
            finally { if (File.Exists(temporary)) File.Delete(temporary); }
        }
    }
}
