// Stand-in for the Unity engine: UnityEngine.Object (fake null, Instantiate, Destroy), SerializeField, MissingReferenceException.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;

        private string m_Name = "";
        internal readonly int m_Id = ++s_NextId;
        internal bool m_Destroyed;
        internal bool m_DestroyPending;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value ?? ""; }

        // Destroyed (or, for components, detached from a destroyed object): compares equal to null.
        internal virtual bool IsDead { get { return m_Destroyed; } }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.IsDead;
            bool yNull = (object)y == null || y.IsDead;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return exists != null; }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && IsDead); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return GetName() + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Instantiate(original, position, rotation);
        }

        public static void Destroy(Object obj) { Engine.Destroy(obj, false); }
        public static void DestroyObject(Object obj) { Engine.Destroy(obj, false); }
        public static void DestroyImmediate(Object obj) { Engine.Destroy(obj, true); }
        /// <summary>
        /// The allowDestroyingAssets argument is ignored and the call behaves like the one-argument
        /// overload, whereas Unity refuses to destroy an asset unless the argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.Destroy(obj, true); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if ((object)go != null) go.m_DontDestroyOnLoad = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
