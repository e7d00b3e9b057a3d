// Stand-in for the Unity engine: UnityEngine.Application (data folder from GAME_DATA_DIR, level loading, platform, quit).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // GAME_DATA_DIR, or ./data; created when missing.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "data" : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// This is always English in this stub, while Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor => false;

        public static void Quit() => EngineHost.RequestQuit();
        public static void LoadLevel(string name) => EngineHost.RequestScene(name);
        public static AsyncOperation LoadLevelAsync(string name) => EngineHost.RequestScene(name);
        public static float GetStreamProgressForLevel(string name) => EngineHost.HasScene(name) ? 1f : 0f;
    }
}
