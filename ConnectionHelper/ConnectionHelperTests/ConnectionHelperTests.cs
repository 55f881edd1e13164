/*
 * Tests how the connection helper starts, with and without a launch ticket, against a fake
 * launcher process. ConnectionStartPolicy.Run takes the bool from LaunchTicket.Consume, a notice
 * callback and a relay starter, and the tests count notice calls and check what Run returns.
 * FakeLauncher runs a copied sleep binary named Ascension.exe and writes ticket files under
 * .ascension/launch-tickets in the test base folder. Test parallelization is off because the tests
 * share that executable path, that ticket folder and a redirected Console.Out.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConnectionStartPolicyTests
{
    [Fact]
    public void WithoutTicketShowsNoticeOnceAndRunsTheEmbeddedRelay()
    {
        int shown = 0;
        string notice = null;
        // Binds the private static StartRelay of ConnectionEntry by reflection, so the real relay
        // runs; if the method is missing or its signature differs, CreateDelegate throws.
        Func<int> startRelay = (Func<int>)Delegate.CreateDelegate(typeof(Func<int>),
            typeof(ConnectionEntry).GetMethod("StartRelay", BindingFlags.NonPublic | BindingFlags.Static));
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // The finally block puts the original writer back even if Run throws.
        Console.SetOut(output);
        int result;
        try
        {
            // An empty argument array gives no ticket, so Run must show the notice and return what
            // startRelay returns.
            result = ConnectionStartPolicy.Run(LaunchTicket.Consume(new string[0]), text => { shown++; notice = text; }, startRelay);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal(0, result);
        Assert.StartsWith("Relay started", output.ToString());
        Assert.Equal(1, shown);
        Assert.Equal(ConnectionStartPolicy.Notice, notice);
    }

    [Fact]
    public void WithTicketShowsNothing()
    {
        using (FakeLauncher launcher = new FakeLauncher())
        {
            string[] args = launcher.WriteTicket(launcher.Process.Id);
            int shown = 0;
            // With a valid ticket, Run still returns the relay's value (3 here) but never calls
            // the notice callback.
            Assert.Equal(3, ConnectionStartPolicy.Run(LaunchTicket.Consume(args), text => shown++, () => 3));
            Assert.Equal(0, shown);
            // Consume deletes the file of a ticket it accepts.
            Assert.False(File.Exists(launcher.TicketPath(args)));
        }
    }
}

public class LaunchTicketTests
{
    const string Id = "0123456789abcdef0123456789abcdef";
    static readonly string Secret = new string('A', 64);

    [Fact]
    public void MalformedArgumentsAreRefused()
    {
        string pid = Process.GetCurrentProcess().Id.ToString();
        // Each array breaks one rule and keeps the rest valid: no pid, a wrong flag, a non-hex id
        // character, a 33-character id, a 65-character third argument, and pid 0.
        Assert.False(LaunchTicket.Consume(new[] { "--updater-ticket", Id, Secret }));
        Assert.False(LaunchTicket.Consume(new[] { "--ticket", Id, Secret, pid }));
        Assert.False(LaunchTicket.Consume(new[] { "--updater-ticket", "0123456789abcdeg0123456789abcdef", Secret, pid }));
        Assert.False(LaunchTicket.Consume(new[] { "--updater-ticket", Id + "0", Secret, pid }));
        Assert.False(LaunchTicket.Consume(new[] { "--updater-ticket", Id, Secret + "A", pid }));
        Assert.False(LaunchTicket.Consume(new[] { "--updater-ticket", Id, Secret, "0" }));
    }

    [Fact]
    public void MissingTicketIsRefused()
    {
        // The arguments are well formed and name a live process, but no ticket file exists, so
        // Consume fails.
        using (FakeLauncher launcher = new FakeLauncher())
            Assert.False(LaunchTicket.Consume(new[] { "--updater-ticket", Id, Secret, launcher.Process.Id.ToString() }));
    }

    [Fact]
    public void TicketOfAnotherProcessIsRefusedAndStays()
    {
        using (FakeLauncher launcher = new FakeLauncher())
        {
            // The ticket names the test's own process as owner instead of the launcher, so Consume
            // refuses it and must leave the file in place.
            string[] args = launcher.WriteTicket(Process.GetCurrentProcess().Id);
            Assert.False(LaunchTicket.Consume(args));
            Assert.True(File.Exists(launcher.TicketPath(args)));
        }
    }
}

// A native process started from "Ascension.exe" in the helper's folder, standing for the updater that writes tickets.
sealed class FakeLauncher : IDisposable
{
    static readonly string Root = AppDomain.CurrentDomain.BaseDirectory;
    static readonly string Tickets = Path.Combine(Root, ".ascension", "launch-tickets");
    readonly string exe = Path.Combine(Root, "Ascension.exe");
    internal readonly Process Process;

    internal FakeLauncher()
    {
        // Copying /bin/sleep gives the running process a module path that ends in Ascension.exe,
        // so this needs a Unix-like system; overwriting allows a copy left over from a previous
        // run.
        File.Copy("/bin/sleep", exe, true);
        Directory.CreateDirectory(Tickets);
        Process = Process.Start(new ProcessStartInfo(exe, "60") { UseShellExecute = false });
        // Until the started process has replaced itself with the copy, it still runs as the test's runtime.
        for (int wait = 0; wait < 100 && Process.MainModule.FileName != exe; wait++)
        {
            // Polls at most 100 times, 20 ms apart (about two seconds), and then goes on even if
            // the path still differs.
            System.Threading.Thread.Sleep(20);
            Process.Refresh();
        }
    }

    internal string TicketPath(string[] args)
    {
        return Path.Combine(Tickets, args[1] + ".ticket");
    }

    internal string[] WriteTicket(int owner)
    {
        // The id is 32 hex characters and the third argument is 64, from two N-format GUIDs; these
        // are the lengths the malformed-argument test breaks by one.
        string[] args = { "--updater-ticket", Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N"), owner.ToString() };
        // The file holds the third argument, the owner pid and the current UTC ticks, one per
        // line.
        File.WriteAllText(TicketPath(args), args[2] + "\n" + owner + "\n" + DateTime.UtcNow.Ticks);
        return args;
    }

    public void Dispose()
    {
        // Kill and wait come first, so the process has ended before its executable and folder are
        // removed.
        Process.Kill();
        Process.WaitForExit();
        Process.Dispose();
        Directory.Delete(Path.Combine(Root, ".ascension"), true);
        File.Delete(exe);
    }
}
