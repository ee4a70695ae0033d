// Stand-in for the Unity engine: the player loop as the host drives it (not Unity API; used by start/ and the tests).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class UnityPlayer
    {
        // Called with the scene name after a scene loads (old objects destroyed, name set).
        public static Action<string> SceneBuilder;

        // Called once for each placeholder asset Resources/AssetBundle hand out (path as loaded,
        // e.g. "popup/Prefab_MsgBox_1"), so the host can give prefabs their parts.
        public static Action<string, Object> AssetBuilder;

        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        // Scene names by build index (LoadLevelAsync(int)); every loaded scene is appended if missing.
        public static readonly List<string> BuildScenes = new List<string>();

        // When false, Debug.Log and Debug.LogWarning print nothing (errors always print).
        public static bool LogEnabled = true;

        public static bool QuitRequested { get { return Application.s_Quit; } }
        public static string LastOpenedURL { get { return Application.s_LastUrl; } }

        public static IEnumerable<GameObject> SceneObjects { get { return Engine.SceneObjects(); } }

        public static void LoadFirstScene(string name) { Engine.LoadScene(name); }

        public static void RunFrame()
        {
            Engine.s_InFrame = true;
            Input.BeginFrame();
            Engine.RunBehaviours(null, true);
            Physics.UpdateTriggers();
            Engine.RunBehaviours(m => m.Update, false);
            Scheduler.RunInvokes();
            Scheduler.RunCoroutines(false);
            Engine.RunBehaviours(m => m.LateUpdate, false);
            Engine.RunBehaviours(m => m.OnGUI, false);
            Scheduler.RunCoroutines(true);
            Engine.FlushDestroys();
            Engine.FlushLoads();
            Engine.Compact();
            Engine.s_InFrame = false;
            Time.Advance();
        }

        // An asset object (not in the scene, no lifecycle) carrying those components.
        public static GameObject MakePrefab(string name, params Type[] components)
        {
            var go = new GameObject(name, true);
            foreach (Type t in components) Engine.AddComponent(go, t);
            return go;
        }

        public static void SetPointer(Vector2 screenPos, bool down) { Input.SetPointer(screenPos, down); }

        public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }

        // Destroys everything and clears all engine state (time 0), for booting the game again in one process.
        public static void Reset()
        {
            Engine.Clear();
            Scheduler.Clear();
            Physics.Reset();
            Resources.Assets.Clear();
            Caching.s_Cached.Clear();
            PlayerPrefs.Unload();
            Input.Reset();
            Time.Reset();
            Random.Reset();
            Screen.s_Width = 720;
            Screen.s_Height = 1280;
            Application.s_Quit = false;
            Application.s_LastUrl = null;
            BuildScenes.Clear();
        }
    }
}
