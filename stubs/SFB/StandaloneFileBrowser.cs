// Stand-in for the StandaloneFileBrowser plug-in (SFB). Not that plug-in: there is no desktop
// dialog here, so a "dialog" prints its title to standard output and reads the chosen path from
// standard input, one line. An empty line or the end of input is a cancelled dialog.
using System;

namespace SFB
{
    public static class StandaloneFileBrowser
    {
        /// <summary>Returns the typed path, or an empty array if cancelled.</summary>
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
        {
            string path = Ask("Open file", title);
            return path == "" ? new string[0] : new[] { path };
        }

        /// <summary>Returns the typed folder, or an empty array if cancelled.</summary>
        public static string[] OpenFolderPanel(string title, string directory, bool multiselect)
        {
            string path = Ask("Open folder", title);
            return path == "" ? new string[0] : new[] { path };
        }

        /// <summary>Returns the typed path, or "" if cancelled.</summary>
        public static string SaveFilePanel(string title, string directory, string defaultName, string extension) =>
            Ask("Save file", title);

        static string Ask(string kind, string title)
        {
            Console.Out.WriteLine("[" + kind + " dialog] " + title);
            return Console.In.ReadLine()?.Trim() ?? "";
        }
    }
}
