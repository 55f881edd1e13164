// Stand-in for the online connection component (the relay) that ConnectionEntry.StartRelay loads and runs.
// The game server it connects to is not on these machines: this only reports that it started.
using System;

internal static class Relay
{
    static int Main(string[] args)
    {
        Console.WriteLine("Relay started (stand-in: no game server on this machine).");
        return 0;
    }
}
