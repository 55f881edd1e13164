/*
 * Implements a handshake between the launcher and its helper process. Start writes a ticket,
 * starts the helper with the ticket id, token and its own process id, and waits for the ticket to
 * disappear. Consume runs in the helper: it validates the arguments and checks that the parent
 * runs Ascension.exe from the helper's own folder. It then matches the ticket's contents and age,
 * and deletes the ticket as the acknowledgement. Start's root and the helper's base directory must
 * resolve to the same tickets folder for the handshake to succeed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Ascension
{
    // A bounded ASCII record named by an unpredictable GUID carries the
    // token. Publication is FileMode.CreateNew + FileShare.None + Flush;
    // contents beyond 256 bytes or records older than 60 seconds fail, and the
    // launcher continues only after the helper deletes the record.
    internal static class LaunchTicket
    {
        static string Tickets(string root)
        {
            string result = Path.Combine(root, ".ascension", "launch-tickets");
            // Every existing ancestor up to the drive root is checked, and GetDirectoryName
            // returns null there to end the loop.
            for (string path = result; path != null; path = Path.GetDirectoryName(path))
                if ((File.Exists(path) || Directory.Exists(path)) && (File.GetAttributes(path) & FileAttributes.ReparsePoint) != 0)
                    throw new IOException("Linked launcher folders are not supported.");
            return result;
        }

        internal static Process Start(string root, string helper)
        {
            string directory = Tickets(root);
            Directory.CreateDirectory(directory);
            // The "N" format gives 32 lowercase hex digits, the exact shape Consume requires for
            // the id.
            string id = Guid.NewGuid().ToString("N");
            string ticket = Path.Combine(directory, id + ".ticket");
            byte[] tokenBytes = new byte[32];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create()) random.GetBytes(tokenBytes);
            // The result is 64 uppercase hex characters, and Consume compares it to its argument
            // with exact case.
            string token = BitConverter.ToString(tokenBytes).Replace("-", "");
            int parent = Process.GetCurrentProcess().Id;
            // The record is three lines: token, launcher process id, and UTC ticks. It has no
            // trailing newline, which ReadLine handles.
            string record = token + "\n" + parent + "\n" + DateTime.UtcNow.Ticks;
            using (FileStream write = new FileStream(ticket, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                byte[] bytes = Encoding.ASCII.GetBytes(record);
                write.Write(bytes, 0, bytes.Length);
                write.Flush(true);
            }
            Process child = null;
            try
            {
                child = Process.Start(new ProcessStartInfo(helper,
                    "--updater-ticket " + id + " " + token + " " + parent)
                    { WorkingDirectory = root, UseShellExecute = false, CreateNoWindow = true });
                Stopwatch wait = Stopwatch.StartNew();
                while (File.Exists(ticket))
                {
                    // Waits up to 15 seconds, polling every 30 ms, and fails at once if the helper
                    // exits without deleting the ticket.
                    if (child.HasExited || wait.ElapsedMilliseconds > 15000) throw new IOException("The connection component did not accept the updater. Restart Ascension.exe.");
                    Thread.Sleep(30);
                }
                return child;
            }
            catch
            {
                // On any failure the helper is killed if still running and disposed; errors while
                // killing are ignored so the original exception is rethrown.
                if (child != null) { try { if (!child.HasExited) child.Kill(); } catch { } child.Dispose(); }
                throw;
            }
            finally { if (File.Exists(ticket)) File.Delete(ticket); }
        }

        internal static bool Consume(string[] args)
        {
            if (args.Length != 4 || args[0] != "--updater-ticket" || args[1].Length != 32 || args[2].Length != 64) return false;
            // Allowing only lowercase hex keeps path separators and dots out of the ticket file
            // name.
            foreach (char value in args[1]) if ("0123456789abcdef".IndexOf(value) < 0) return false;
            int parent;
            if (!int.TryParse(args[3], out parent) || parent <= 0) return false;
            try
            {
                string launcherDir = AppDomain.CurrentDomain.BaseDirectory;
                string expected = Path.GetFullPath(Path.Combine(launcherDir, "Ascension.exe"));
                // Reading MainModule can throw for an exited or inaccessible process, and the
                // catch turns that into a rejection.
                using (Process process = Process.GetProcessById(parent))
                    if (!string.Equals(Path.GetFullPath(process.MainModule.FileName), expected, StringComparison.OrdinalIgnoreCase)) return false;
                string ticket = Path.Combine(Tickets(launcherDir), args[1] + ".ticket");
                if (!File.Exists(ticket) || (File.GetAttributes(ticket) & FileAttributes.ReparsePoint) != 0) return false;
                // FileShare.None opens the ticket exclusively while it is checked, and the size
                // limit is tested before any line is read.
                using (FileStream read = new FileStream(ticket, FileMode.Open, FileAccess.Read, FileShare.None))
                using (StreamReader reader = new StreamReader(read))
                {
                    if (read.Length > 256) return false;
                    string token = reader.ReadLine(), owner = reader.ReadLine(), stamp = reader.ReadLine();
                    long ticks;
                    if (token != args[2] || owner != args[3] || !long.TryParse(stamp, out ticks)) return false;
                    long age = DateTime.UtcNow.Ticks - ticks;
                    // Accepts only ages from 0 to 60 seconds, so stamps from the future are
                    // rejected too.
                    if (age < 0 || age > TimeSpan.FromMinutes(1).Ticks) return false;
                }
                // Deleting the ticket is what ends Start's wait loop in the launcher.
                File.Delete(ticket);
                return true;
            }
            catch { return false; }
        }
    }
}
