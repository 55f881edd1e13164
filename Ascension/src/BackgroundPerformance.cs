using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Ascension
{
    // Option.ini is compared solely to inspect UseLazyMode in the Video section.
    // The patcher writes that exact full image to a sibling temporary file and
    // atomically replaces it only after checking unchanged content. Existing
    // Option.ini is fully consumed and then released before File.Replace; the
    // content comparison detects concurrent edits at that point.
    internal static class BackgroundPerformance
    {
        internal static string Patch(string options)
        {
            // Only UseLazyMode=true inside any [Video] section changes, to False. A trailing ; or
            // # comment stays, and other values and sections are untouched.
            return Regex.Replace(options, @"(?im)^\[Video\][ \t]*\r?$[\s\S]*?(?=^\[|\z)",
                section => Regex.Replace(section.Value, @"(?im)^(?<prefix>[ \t]*UseLazyMode[ \t]*=[ \t]*)true(?=[ \t]*(?:[;#].*)?\r?$)", "${prefix}False"));
        }

        internal static void Apply(string root)
        {
            string systemDir = Path.GetDirectoryName(UpdateCore.Destination(root, "system/Interface.u"));
            string options = Path.Combine(systemDir, "Option.ini");
            // Every skip returns quietly with nothing recorded, so each later call checks again.
            if (!File.Exists(options)) return;
            if (UpdateCore.GameRunning(root)) return;
            if ((File.GetAttributes(options) & FileAttributes.ReparsePoint) != 0) return;
            // The Latin-1 round trip writes unchanged bytes back verbatim.
            Encoding encoding = Encoding.GetEncoding(28591);
            string text = encoding.GetString(File.ReadAllBytes(options));
            string patched = Patch(text);
            if (patched == text) return;
            string temporary = Path.Combine(systemDir, ".ascension-video-" + Guid.NewGuid().ToString("N") + ".tmp");
            try
            {
                File.WriteAllBytes(temporary, encoding.GetBytes(patched));
                if (UpdateCore.GameRunning(root) || text != encoding.GetString(File.ReadAllBytes(options))) return;
                // No backup of the previous Option.ini is kept.
                File.Replace(temporary, options, null);
            }
            finally { if (File.Exists(temporary)) File.Delete(temporary); }
        }
    }
}
