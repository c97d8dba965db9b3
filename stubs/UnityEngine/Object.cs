// Part of the Unity engine stand-in: Object (name, Unity's null, Destroy, Instantiate, DontDestroyOnLoad).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        readonly int m_Id = Interlocked.Increment(ref s_NextId);
        internal string m_Name = "";
        internal bool m_Destroyed;

        /// <summary>A component's name is its GameObject's name.</summary>
        public string name
        {
            get { Component c = this as Component; return c != null ? c.gameObject.name : m_Name; }
            set { Component c = this as Component; if (c != null) c.gameObject.name = value; else m_Name = value ?? ""; }
        }


        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        /// <summary>As in Unity, a destroyed object equals null.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && ReferenceEquals(o, null)) return false;
            return this == o;
        }

        public override int GetHashCode() { return m_Id; }

        public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

        /// <summary>Destroys the object at the end of the current frame (or of the next one when called between frames).</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) StandIn.QueueDestroy(obj, Time.s_Time + t);
        }

        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DestroyImmediate(Object obj) { StandIn.DestroyNow(obj); }

        /// <summary>
        /// allowDestroyingAssets is ignored and both overloads destroy whatever they get, while
        /// Unity refuses to destroy an asset unless this argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { StandIn.DestroyNow(obj); }

        /// <summary>Keeps a root GameObject (and its children) alive across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_DontDestroy = true;
        }

        internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }

        /// <summary>Deep copy as Unity does it: the whole hierarchy with its components; serialized fields are
        /// copied, and references into the copied hierarchy point at the copies.</summary>
        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Component component = original as Component;
            GameObject source = component != null ? component.m_GameObject : original as GameObject;
            if (source == null)
            {
                Object copy = original.CloneAsset();
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> sources = new List<GameObject>();
            GameObject root = CopyObjects(source, null, map, sources);
            root.m_Name = source.m_Name + "(Clone)";
            List<Component> copies = new List<Component>();
            foreach (GameObject go in sources)
            {
                GameObject target = (GameObject)map[go];
                foreach (Component c in go.m_Components)
                {
                    if (c is Transform) continue;
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.m_GameObject = target;
                    target.m_Components.Add(copy);
                    map[c] = copy;
                    copies.Add(copy);
                }
            }
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    Serialization.CopyFields(pair.Key, pair.Value, map, 0);

            Transform t = root.m_Transform, s = source.m_Transform;
            if (position.HasValue) { t.m_LocalPosition = position.Value; t.m_LocalRotation = rotation.Value; t.m_EulerHint = null; }
            else if (parent == null || worldStays) { t.m_LocalPosition = s.position; t.m_LocalRotation = s.rotation; t.m_EulerHint = s.m_Parent == null ? s.m_EulerHint : null; }
            if (parent != null) t.SetParent(parent, worldStays);
            foreach (Component c in copies) StandIn.ComponentAdded(c, false);
            return component != null ? map[component] : root;
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> sources)
        {
            GameObject go = new GameObject(source.m_Name);
            go.m_Kind = source.m_Kind;
            go.m_Active = source.m_Active;
            go.m_Tag = source.m_Tag;
            go.layer = source.layer;
            Transform s = source.m_Transform;
            if (s is RectTransform) go.UseRectTransform();
            Transform t = go.m_Transform;
            t.m_LocalPosition = s.m_LocalPosition;
            t.m_LocalRotation = s.m_LocalRotation;
            t.m_LocalScale = s.m_LocalScale;
            t.m_EulerHint = s.m_EulerHint;
            RectTransform rs = s as RectTransform, rt = t as RectTransform;
            if (rs != null)
            {
                rt.m_AnchorMin = rs.m_AnchorMin; rt.m_AnchorMax = rs.m_AnchorMax;
                rt.m_Pivot = rs.m_Pivot; rt.m_SizeDelta = rs.m_SizeDelta;
            }
            if (parent != null) t.SetParent(parent, false);
            map[source] = go;
            map[s] = t;
            sources.Add(source);
            foreach (Transform child in s.m_Children) CopyObjects(child.m_GameObject, t, map, sources);
            return go;
        }
    }

    /// <summary>Which fields Unity serializes, and copying them for Instantiate.</summary>
    static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static IEnumerable<FieldInfo> SerializedFields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && CanSerialize(f.FieldType))
                        yield return f;
        }

        internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        internal static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t))
            {
                Type e = ElementType(t);
                return !e.IsArray && !IsList(e) && CanSerialize(e);
            }
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract
                && t.Assembly != typeof(object).Assembly && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType(), typeof(Object)))
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
        }

        static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a plain serializable class stays null in the copy, while Unity's
            // serializer, which does not keep null for such inline classes, gives the copy a new
            // instance.
            if (value == null) return null;
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (type.IsArray || IsList(type))
            {
                Type e = ElementType(type);
                IList items = (IList)value;
                IList copy = type.IsArray ? (IList)Array.CreateInstance(e, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object item = Copy(items[i], e, map, depth);
                    if (type.IsArray) copy[i] = item; else copy.Add(item);
                }
                return copy;
            }
            if (type.IsValueType || depth >= 7) return value;
            object result = New(value.GetType());
            CopyFields(value, result, map, depth + 1);
            return result;
        }

        internal static object New(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return FormatterServices.GetUninitializedObject(type); }
        }
    }
}
