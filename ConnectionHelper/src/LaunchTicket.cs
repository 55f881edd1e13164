/*
 * Runs a one-time handshake in which the launcher proves to the connection component that it
 * started it. Start writes a ticket file holding a random secret, the launcher's process id and a
 * UTC timestamp, passes the ticket id, secret and id on the child's command line, then waits for
 * the child to delete the file. Consume, run in the child, checks the arguments, the caller's
 * executable and the ticket contents before deleting it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

internal static class LaunchTicket
{
    static string Tickets(string root)
    {
        string tickets = Path.Combine(root, ".ascension", "launch-tickets");
        // Walks from the tickets folder up through every ancestor until GetDirectoryName returns
        // null at the root, refusing any existing entry that is a reparse point.
        for (string path = tickets; path != null; path = Path.GetDirectoryName(path))
        {
            if (File.Exists(path) || Directory.Exists(path))
            {
                FileAttributes value = File.GetAttributes(path);
                if ((value & FileAttributes.ReparsePoint) != 0) throw new IOException("Linked launcher folders are not supported.");
            }
        }
        return tickets;
    }

    internal static Process Start(string root, string helper)
    {
        string tickets = Tickets(root);
        Directory.CreateDirectory(tickets);
        string id = Guid.NewGuid().ToString("N");
        string path = Path.Combine(tickets, id + ".ticket");
        byte[] entropy = new byte[32];
        using (RandomNumberGenerator random = RandomNumberGenerator.Create()) random.GetBytes(entropy);
        // 32 random bytes give 64 hex characters once dashes are removed, matching the secret
        // length Consume requires; the "N" id likewise gives 32 hex digits.
        string secret = BitConverter.ToString(entropy).Replace("-", "");
        int owner = Process.GetCurrentProcess().Id;
        string token = secret + "\n" + owner + "\n" + DateTime.UtcNow.Ticks;
        using (FileStream ticket = new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None))
        {
            byte[] bytes = Encoding.ASCII.GetBytes(token);
            ticket.Write(bytes, 0, bytes.Length);
            ticket.Flush(true);
        }

        Process child = null;
        try
        {
            child = Process.Start(new ProcessStartInfo(helper, "--updater-ticket " + id + " " + secret + " " + owner)
            {
                WorkingDirectory = root,
                UseShellExecute = false,
                CreateNoWindow = true
            });
            Stopwatch timer = Stopwatch.StartNew();
            // The child deleting the ticket is the only acceptance signal, polled every 30 ms for
            // at most 15 seconds.
            while (File.Exists(path))
            {
                if (child.HasExited || timer.ElapsedMilliseconds > 15000)
                    throw new IOException("The connection component did not accept the updater. Restart Ascension.exe.");
                Thread.Sleep(30);
            }
            return child;
        }
        catch
        {
            if (child != null)
            {
                // Kills the child on any failure, and the rethrow keeps the original exception.
                try { if (!child.HasExited) child.Kill(); } catch { }
                child.Dispose();
            }
            throw;
        }
        finally
        {
            // Removes a ticket the child never consumed, so it cannot be used after a timeout.
            if (File.Exists(path)) File.Delete(path);
        }
    }

    internal static bool Consume(string[] args)
    {
        if (args.Length != 4 || args[0] != "--updater-ticket" || args[1].Length != 32 || args[2].Length != 64) return false;
        foreach (char value in args[1])
            if ("0123456789abcdef".IndexOf(value) < 0) return false;
        int owner;
        if (!int.TryParse(args[3], out owner) || owner <= 0) return false;
        try
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            string launcher = Path.GetFullPath(Path.Combine(root, "Ascension.exe"));
            // GetProcessById throws when the id is not running, and the catch turns that into
            // false.
            using (Process caller = Process.GetProcessById(owner))
                if (!string.Equals(Path.GetFullPath(caller.MainModule.FileName), launcher, StringComparison.OrdinalIgnoreCase)) return false;
            string tickets = Tickets(root);
            string path = Path.Combine(tickets, args[1] + ".ticket");
            if (!File.Exists(path) || (File.GetAttributes(path) & FileAttributes.ReparsePoint) != 0) return false;
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
            using (StreamReader reader = new StreamReader(file))
            {
                if (file.Length > 256) return false;
                string secret = reader.ReadLine();
                string process = reader.ReadLine();
                string created = reader.ReadLine();
                long value;
                if (secret != args[2] || process != args[3] || !long.TryParse(created, out value)) return false;
                long age = DateTime.UtcNow.Ticks - value;
                // Ticks are 100 ns, so one minute is 600,000,000; a ticket written 30 s ago has
                // age 300,000,000 and passes, while a negative age is rejected.
                if (age < 0 || age > TimeSpan.FromMinutes(1).Ticks) return false;
            }
            // Deletion happens only after every check passes and is what ends Start's wait loop.
            File.Delete(path);
            return true;
        }
        catch
        {
            return false;
        }
    }
}
