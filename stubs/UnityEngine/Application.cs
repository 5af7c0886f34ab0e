// Stand-in for Unity's Application, RuntimePlatform and Random. Paths come from the machine (the
// persistent data folder from the STUDIO_DATA_PATH setting), OpenURL only logs, Quit ends the host
// after the frame. Not Unity.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, OSXPlayer, LinuxPlayer }

    public static class Application
    {
        /// <summary>STUDIO_DATA_PATH, or ~/.config/VirtualStudio; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("STUDIO_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "VirtualStudio");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string temporaryCachePath
        {
            get
            {
                var path = Path.Combine(Path.GetTempPath(), "VirtualStudio");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        /// <summary>There is no browser: the address is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        /// <summary>Sets EngineHost.Host.QuitRequested and sends OnApplicationQuit (at the end of the frame).</summary>
        public static void Quit() => Engine.RequestQuit();
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
    }

    /// <summary>Seeded the same on every run (and on Host.Reset), so runs repeat.</summary>
    public static class Random
    {
        internal const int Seed = 12345;
        internal static System.Random s_rng = new System.Random(Seed);
        /// <summary>An int in [min, max) (min if max &lt;= min).</summary>
        public static int Range(int min, int max) => max <= min ? min : s_rng.Next(min, max);
        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) => min + (float)s_rng.NextDouble() * (max - min);
    }
}
