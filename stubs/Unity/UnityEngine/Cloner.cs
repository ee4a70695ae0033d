// Stand-in for the Unity engine: Object.Instantiate (deep clone of a hierarchy and of its components' serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if ((object)source == null)
            {
                // A plain asset (texture, material...): a member-wise copy.
                var copy = (Object)CloneAsset(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            root.m_Transform.m_LocalPosition = position;
            root.m_Transform.m_LocalRotation = rotation;
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, map);
            Engine.s_Roots.Add(root);
            Engine.RefreshTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        private static object CloneAsset(Object original)
        {
            MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            var copy = (Object)mc.Invoke(original, null);
            copy.m_Destroyed = false;
            copy.m_DestroyPending = false;
            return copy;
        }

        // Objects and components, created without any lifecycle call; fields are copied afterwards.
        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true);
            go.m_IsAsset = false;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            Transform st = src.m_Transform, t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            t.m_Parent = parent;
            if (parent != null) parent.m_Children.Add(t);
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed || c.m_DestroyPending) continue;   // a component Destroy()ed this frame is not copied
                var copy = (Component)Engine.Create(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                Engine.Attach(go, copy);
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children)
                if (!child.m_GameObject.m_Destroyed) CloneTree(child.m_GameObject, t, map);
            return go;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        // Public fields, [SerializeField] fields and the backing fields of public auto-properties,
        // of the class and its bases down to MonoBehaviour/Behaviour/Component.
        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(t, f)) continue;
                    if (TryCopy(f.GetValue(from), f.FieldType, map, out object value)) f.SetValue(to, value);
                }
        }

        private static bool IsSerialized(Type owner, FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || ((int)f.Attributes & 0x80) != 0) return false;
            if (f.IsPublic) return true;
            foreach (CustomAttributeData a in f.CustomAttributes)
                if (a.AttributeType == typeof(SerializeField)) return true;
            // Unity does not serialize auto-property backing fields unless they are marked [field:
            // SerializeField]. Here the backing field of any public auto-property with a getter
            // and a setter is copied too.
            if (f.Name.StartsWith("<") && f.Name.EndsWith(">k__BackingField"))
            {
                PropertyInfo p = owner.GetProperty(f.Name.Substring(1, f.Name.IndexOf('>') - 1),
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                return p != null && p.GetGetMethod() != null && p.GetSetMethod(true) != null;
            }
            return false;
        }

        // Copies a value the way Unity's serializer would; false for types it does not keep
        // (delegates, dictionaries, plain classes not marked [Serializable]).
        private static bool TryCopy(object value, Type type, Dictionary<object, object> map, out object result)
        {
            result = null;
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            if (typeof(Object).IsAssignableFrom(type))
            {
                result = value != null && map.TryGetValue(value, out object mapped) ? mapped : value;
                return true;
            }
            if (type.IsValueType || type == typeof(string))
            {
                result = value;
                return true;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                if (type.GetArrayRank() != 1 || !IsKept(element)) return false;
                // A null array or list stays null in the clone here. Unity's serializer gives the
                // clone an empty one instead.
                if (value == null) return true;
                var src = (Array)value;
                Array dst = Array.CreateInstance(element, src.Length);
                for (int i = 0; i < src.Length; i++)
                    if (TryCopy(src.GetValue(i), element, map, out object e)) dst.SetValue(e, i);
                result = dst;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                if (!IsKept(element)) return false;
                if (value == null) return true;
                var dst = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    dst.Add(TryCopy(item, element, map, out object e) ? e : null);
                result = dst;
                return true;
            }
            if (!IsSerializableClass(type)) return false;
            // A null field of a [Serializable] class stays null here. Unity's serializer gives the
            // clone a new instance with default values.
            if (value == null) return true;
            // Two fields that point at one object get one shared copy here. Unity serializes such
            // classes by value, so each field gets its own copy.
            if (map.TryGetValue(value, out object done))
            {
                result = done;
                return true;
            }
            object copy = Engine.Create(value.GetType());
            map[value] = copy;
            CopyFields(value, copy, map);
            result = copy;
            return true;
        }

        private static bool IsKept(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) || t.IsValueType || t == typeof(string) || IsSerializableClass(t);
        }

        private static bool IsSerializableClass(Type t)
        {
            if (!t.IsClass || typeof(Object).IsAssignableFrom(t) || !t.IsDefined(typeof(SerializableAttribute), false)) return false;
            string assembly = t.Assembly.GetName().Name;
            return !(assembly == "mscorlib" || assembly == "netstandard" || assembly.StartsWith("System") || assembly.StartsWith("Microsoft"));
        }
    }
}
