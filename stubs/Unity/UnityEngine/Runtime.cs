// Stand-in for the Unity engine: the player's object registry, script lifecycle, destruction and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Camera> s_Cameras = new List<Camera>();
        internal static readonly List<Rigidbody> s_Rigidbodies = new List<Rigidbody>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> s_PendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        internal static string s_LoadedLevelName = "";
        internal static bool s_InFrame;

        // The frame a wait or invoke counts from: the current one inside RunFrame, else the one
        // before the next RunFrame, so "next frame" means the next RunFrame either way.
        internal static int ScheduleFrame { get { return s_InFrame ? Time.s_FrameCount : Time.s_FrameCount - 1; } }

        // ---- hierarchy ----

        // The object and everything below it, depth first (a snapshot).
        internal static List<GameObject> Tree(GameObject root)
        {
            var list = new List<GameObject>();
            AddTree(root.m_Transform, list);
            return list;
        }

        private static void AddTree(Transform t, List<GameObject> list)
        {
            GameObject go = t.m_GameObject;
            if (go.m_Destroyed) return;
            list.Add(go);
            foreach (Transform c in t.m_Children) AddTree(c, list);
        }

        internal static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in s_Roots) AddTree(root.m_Transform, list);
            return list;
        }

        // The first active scene object (hierarchy order) that matches.
        internal static GameObject FindActive(Func<GameObject, bool> match)
        {
            foreach (GameObject root in s_Roots.ToArray())
            {
                GameObject found = FindActive(root.m_Transform, match);
                if ((object)found != null) return found;
            }
            return null;
        }

        private static GameObject FindActive(Transform t, Func<GameObject, bool> match)
        {
            GameObject go = t.m_GameObject;
            if (go.m_Destroyed || !go.m_ActiveSelf) return null;
            if (match(go)) return go;
            foreach (Transform c in t.m_Children)
            {
                GameObject found = FindActive(c, match);
                if ((object)found != null) return found;
            }
            return null;
        }

        internal static void SetParent(Transform child, Transform parent)
        {
            if (parent == child.m_Parent) return;
            for (Transform p = parent; p != null; p = p.m_Parent)
                if (p == child) { Debug.LogError("Cannot make a transform its own ancestor."); return; }
            GameObject go = child.m_GameObject;
            if (child.m_Parent != null) child.m_Parent.m_Children.Remove(child);
            else s_Roots.Remove(go);
            child.m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(child);
                bool asset = parent.m_GameObject.m_IsAsset;
                if (asset != go.m_IsAsset)
                    foreach (GameObject g in Tree(go)) g.m_IsAsset = asset;
            }
            else if (!go.m_IsAsset) s_Roots.Add(go);
            RefreshTree(go);
        }

        // ---- components and lifecycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.m_Transform;
            foreach (Type req in RequiredComponents(type))
                if (go.GetComponent(req) == null) AddComponent(go, req);
            var c = (Component)Create(type);
            Attach(go, c);
            if (c is Behaviour b) Sync(b);
            return c;
        }

        internal static object Create(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return ctor.Invoke(null);
            ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(int), typeof(int) }, null);
            // Types with no parameterless constructor but an (int, int) one, such as textures, are
            // built 2 by 2 here, so placeholder textures never have the size of the real art.
            if (ctor != null) return ctor.Invoke(new object[] { 2, 2 });
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        private static readonly Dictionary<Type, List<Type>> s_Required = new Dictionary<Type, List<Type>>();

        // The component types named by [RequireComponent] on the class or its bases.
        private static List<Type> RequiredComponents(Type type)
        {
            if (s_Required.TryGetValue(type, out List<Type> list)) return list;
            list = new List<Type>();
            for (Type k = type; k != null && k != typeof(Component); k = k.BaseType)
                foreach (CustomAttributeData a in k.GetCustomAttributesData())
                    if (a.AttributeType.Name == "RequireComponent")
                        foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
                            if (arg.Value is Type t && t != type && typeof(Component).IsAssignableFrom(t)) list.Add(t);
            s_Required[type] = list;
            return list;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is Behaviour b) s_Behaviours.Add(b);
            if (c is Collider col) s_Colliders.Add(col);
            if (c is Camera cam) s_Cameras.Add(cam);
            if (c is Rigidbody body) s_Rigidbodies.Add(body);
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's state.
        internal static void Sync(Behaviour b)
        {
            GameObject go = b.m_GameObject;
            if (b.m_Destroyed || (object)go == null || go.m_Destroyed) return;
            bool live = go.IsLive;
            if (live && !b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, Messages.Get(b.GetType()).Awake);
                if (b.m_Destroyed || go.m_Destroyed) return;
                live = go.IsLive;
            }
            if (!live && b is MonoBehaviour mb) Scheduler.StopCoroutines(mb);
            bool on = live && b.m_Enabled && b.m_Awoken;
            if (on && !b.m_Live)
            {
                b.m_Live = true;
                Call(b, Messages.Get(b.GetType()).OnEnable);
            }
            else if (!on && b.m_Live)
            {
                b.m_Live = false;
                Call(b, Messages.Get(b.GetType()).OnDisable);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (GameObject g in Tree(go))
                foreach (Component c in g.m_Components.ToArray())
                    if (c is Behaviour b) Sync(b);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            GameObject owner = obj as GameObject ?? (obj as Component)?.m_GameObject;
            if (!immediate && (object)owner != null && owner.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (immediate) DestroyNow(obj);
            else if (!obj.m_DestroyPending)
            {
                obj.m_DestroyPending = true;
                s_PendingDestroy.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.IsDead) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = Tree(go);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is Behaviour b && b.m_Live)
                    {
                        b.m_Live = false;
                        Call(b, Messages.Get(b.GetType()).OnDisable);
                    }
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed)
                        Call(b, Messages.Get(b.GetType()).OnDestroy);
            if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
            else s_Roots.Remove(go);
            foreach (GameObject g in tree)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour mb) Scheduler.Forget(mb);
                }
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.m_Live)
                {
                    b.m_Live = false;
                    Call(b, Messages.Get(b.GetType()).OnDisable);
                }
                if (b.m_Awoken) Call(b, Messages.Get(b.GetType()).OnDestroy);
            }
            c.m_Destroyed = true;
            if ((object)c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
            if (c is MonoBehaviour mb) Scheduler.Forget(mb);
        }

        internal static void FlushDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        // ---- scenes ----

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            s_PendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
        }

        internal static void FlushLoads()
        {
            while (s_PendingLoads.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> next = s_PendingLoads[0];
                if (next.Value != null && !next.Value.allowSceneActivation)
                {
                    next.Value.m_Progress = 0.9f;
                    return;
                }
                s_PendingLoads.RemoveAt(0);
                LoadScene(next.Key);
                if (next.Value != null)
                {
                    next.Value.m_Progress = 1f;
                    next.Value.m_IsDone = true;
                }
            }
        }

        internal static void LoadScene(string name)
        {
            FlushDestroys();
            foreach (GameObject root in s_Roots.ToArray())
                if (!root.m_DontDestroyOnLoad && !root.m_Destroyed) DestroyGameObject(root);
            s_LoadedLevelName = name;
            Time.s_LevelLoadTime = s_InFrame ? Time.s_Time + Time.deltaTime : Time.s_Time;
            // Any scene name is accepted and added to the build list, unlike Unity, which logs an
            // error and loads nothing for a scene missing from the build settings; the scene's
            // content comes only from the scene builder callback.
            if (!UnityPlayer.BuildScenes.Contains(name)) UnityPlayer.BuildScenes.Add(name);
            try
            {
                UnityPlayer.SceneBuilder?.Invoke(name);
            }
            catch (Exception e)
            {
                LogException(e, "scene builder");
            }
        }

        // ---- frame ----

        internal static void RunBehaviours(Func<Messages, MethodInfo> pick, bool start)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Live || b.m_Destroyed) continue;
                if (start)
                {
                    if (b.m_Started) continue;
                    b.m_Started = true;
                    MethodInfo m = Messages.Get(b.GetType()).Start;
                    if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && b is MonoBehaviour mb)
                    {
                        IEnumerator routine = (IEnumerator)Call(b, m);
                        if (routine != null) Scheduler.Start(mb, routine);
                    }
                    else Call(b, m);
                }
                else if (b.m_Started) Call(b, pick(Messages.Get(b.GetType())));
            }
        }

        internal static void Compact()
        {
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            s_Cameras.RemoveAll(c => c.m_Destroyed);
            s_Rigidbodies.RemoveAll(c => c.m_Destroyed);
        }

        internal static void Clear()
        {
            foreach (GameObject root in s_Roots.ToArray())
                if (!root.m_Destroyed) DestroyGameObject(root);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Colliders.Clear();
            s_Cameras.Clear();
            s_Rigidbodies.Clear();
            s_PendingDestroy.Clear();
            s_PendingLoads.Clear();
            s_LoadedLevelName = "";
            s_InFrame = false;
        }

        // ---- messages by name ----

        internal static object Call(object target, MethodInfo m, params object[] args)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e, m.DeclaringType.Name + "." + m.Name);
            }
            catch (Exception e)
            {
                LogException(e, m.DeclaringType.Name + "." + m.Name);
            }
            return null;
        }

        internal static void LogException(Exception e, string where)
        {
            // Exceptions from script messages go to the standard error stream here, not through
            // Debug.LogException to Unity's console; as in Unity, the failing message is abandoned
            // and the frame goes on.
            Console.Error.WriteLine("[Exception] in " + where + ": " + e);
        }

        internal static bool SendMessageTo(GameObject go, string name, object arg)
        {
            bool found = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), name, 1);
                if (m == null || (arg != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                    m = FindMethod(c.GetType(), name, 0);
                if (m == null) continue;
                found = true;
                if (m.GetParameters().Length == 0) Call(c, m);
                else Call(c, m, arg);
            }
            return found;
        }

        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        // A method declared by the script class or one of its bases (private ones too), with that
        // many parameters; paramCount -1 accepts any.
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && (paramCount < 0 || m.GetParameters().Length == paramCount))
                    {
                        found = m;
                        break;
                    }
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }
    }

    // The engine-called messages of one script type, looked up once.
    internal sealed class Messages
    {
        private static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();

        internal MethodInfo Awake, Start, Update, LateUpdate, OnGUI, OnEnable, OnDisable, OnDestroy;

        internal static Messages Get(Type type)
        {
            if (s_Cache.TryGetValue(type, out Messages m)) return m;
            m = new Messages();
            m.Awake = Engine.FindMethod(type, "Awake", 0);
            m.Start = Engine.FindMethod(type, "Start", 0);
            m.Update = Engine.FindMethod(type, "Update", 0);
            m.LateUpdate = Engine.FindMethod(type, "LateUpdate", 0);
            m.OnGUI = Engine.FindMethod(type, "OnGUI", 0);
            m.OnEnable = Engine.FindMethod(type, "OnEnable", 0);
            m.OnDisable = Engine.FindMethod(type, "OnDisable", 0);
            m.OnDestroy = Engine.FindMethod(type, "OnDestroy", 0);
            s_Cache[type] = m;
            return m;
        }
    }
}
