/*
 * Starts the program by checking the command line for an updater launch ticket, warning the user
 * when none is accepted, then loading the assembly embedded as the manifest resource "relay" and
 * invoking its entry point with no arguments, whose integer result becomes the exit code.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

internal static class ConnectionStartPolicy
{
    internal const string Notice = "Starting without the updater. Updates will not be checked.";

    internal static int Run(bool fromUpdater, Action<string> showNotice, Func<int> start)
    {
        // MessageBox.Show is modal, so the relay starts only after the user dismisses the warning.
        if (!fromUpdater) showNotice(Notice);
        return start();
    }
}

internal static class ConnectionEntry
{
    [STAThread]
    static int Main(string[] args)
    {
        return Run(args);
    }

    internal static int Run(string[] args)
    {
        return ConnectionStartPolicy.Run(LaunchTicket.Consume(args),
            notice => MessageBox.Show(notice, "Ascension", MessageBoxButtons.OK, MessageBoxIcon.Warning),
            StartRelay);
    }

    static int StartRelay()
    {
        try
        {
            byte[] data;
            using (Stream source = Assembly.GetExecutingAssembly().GetManifestResourceStream("relay"))
            using (MemoryStream memory = new MemoryStream())
            {
                source.CopyTo(memory);
                data = memory.ToArray();
            }
            Assembly relay = Assembly.Load(data);
            return (int)relay.EntryPoint.Invoke(null, new object[] { new string[0] });
        }
        catch (Exception exception)
        {
            // Reflection wraps exceptions thrown inside the invoked entry point in
            // TargetInvocationException, so the inner message is shown instead; any failure yields
            // exit code 1.
            Exception failure = exception is TargetInvocationException && exception.InnerException != null ? exception.InnerException : exception;
            MessageBox.Show(failure.Message, "Ascension", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 1;
        }
    }
}
