// Stand-in for the Unity engine: Application (scenes, paths, platform), AsyncOperation, Screen, SystemInfo and device settings.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage { Korean = 23 }

    public class AsyncOperation
    {
        internal float m_Progress;
        internal bool m_IsDone;

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_Progress; } }
        public bool allowSceneActivation { get; set; } = true;

        internal static AsyncOperation Done()
        {
            return new AsyncOperation { m_Progress = 1f, m_IsDone = true };
        }
    }

    public sealed class Application
    {
        internal static bool s_Quit;
        internal static string s_LastUrl;

        public static string loadedLevelName { get { return Engine.s_LoadedLevelName; } }

        public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(levelName, op);
            return op;
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            if (index < 0 || index >= UnityPlayer.BuildScenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded.");
                return AsyncOperation.Done();
            }
            return LoadLevelAsync(UnityPlayer.BuildScenes[index]);
        }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(UnityPlayer.PersistentDataPath);
                return UnityPlayer.PersistentDataPath;
            }
        }

        /// <summary>
        /// Each of these gives one fixed value here, whatever machine the game runs on. Unity
        /// reports the real platform, network and system language.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.Korean; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void Quit()
        {
            if (s_Quit) return;
            s_Quit = true;
            foreach (Behaviour b in Engine.s_Behaviours.ToArray())
                if (b is MonoBehaviour && b.m_Live && !b.m_Destroyed)
                    Engine.Call(b, Engine.FindMethod(b.GetType(), "OnApplicationQuit", 0));
            PlayerPrefs.Save();
        }

        // Nothing is opened; the host can print the last URL.
        public static void OpenURL(string url) { s_LastUrl = url; }
    }

    public sealed class Screen
    {
        internal static int s_Width = 720;
        internal static int s_Height = 1280;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        /// <summary>
        /// dpi is always 320 here, while Unity reports the screen's own value.
        /// </summary>
        public static float dpi { get { return 320f; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// These are fixed strings here, while Unity reports the real device.
        /// </summary>
        public static string deviceModel { get { return "Stand-in Android Device"; } }
        public static string deviceName { get { return "stand-in"; } }
        public static string operatingSystem { get { return "Android OS 6.0.1 / API-23"; } }
    }

    public sealed class Handheld
    {
        /// <summary>
        /// This does nothing here, while on a phone Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { }
    }

    public sealed class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }
}
