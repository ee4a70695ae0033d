// Stand-in for the Unity engine: GameObject (components, active flags, tags, scene-wide Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object", false) { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) Engine.s_Roots.Add(this);
        }

        internal void Check()
        {
            if (m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
        }

        public Transform transform { get { Check(); return m_Transform; } }
        public GameObject gameObject { get { Check(); return this; } }
        /// <summary>
        /// layer takes any int here, while Unity accepts only 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { Check(); return m_Tag; }
            // Any non-empty tag is accepted here. Unity throws when the tag is not defined in the
            // project's tag list.
            set { Check(); m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag) { Check(); return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        // Active, in the scene (not an asset) and not destroyed: the state in which scripts run.
        internal bool IsLive { get { return !m_Destroyed && !m_IsAsset && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            Check();
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.RefreshTree(this);
        }

        public T GetComponent<T>()
        {
            Check();
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed) return t;
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            Check();
            foreach (GameObject go in Engine.Tree(this))
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (c is T t && !c.m_Destroyed) return t;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            Check();
            var result = new List<T>();
            foreach (GameObject go in Engine.Tree(this))
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (c is T t && !c.m_Destroyed) result.Add(t);
            }
            return result.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            Check();
            return (T)Engine.AddComponent(this, typeof(T));
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') < 0) return Engine.FindActive(go => go.name == name);
            bool rootOnly = name[0] == '/';
            string[] parts = name.TrimStart('/').Split('/');
            GameObject result = null;
            Engine.FindActive(go =>
            {
                if (go.name != parts[0] || (rootOnly && go.m_Transform.m_Parent != null)) return false;
                Transform t = go.m_Transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    Transform next = null;
                    foreach (Transform c in t.m_Children)
                        if (!c.m_GameObject.m_Destroyed && c.m_GameObject.m_ActiveSelf && c.m_GameObject.name == parts[i]) { next = c; break; }
                    t = next;
                }
                if (t == null) return false;
                result = t.m_GameObject;
                return true;
            });
            return result;
        }

        public static GameObject FindWithTag(string tag)
        {
            // The tag string is matched as it stands, and an unknown tag just gives null. Unity
            // throws when the tag is not defined.
            return Engine.FindActive(go => go.m_Tag == tag);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Check();
            if (!IsLive) return;
            if (!Engine.SendMessageTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
