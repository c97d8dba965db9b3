// Part of the Unity engine stand-in: GameObject (active state, components, Find, tag, layer, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        /// <summary>0 made by code, 1 built with a scene, 2 placeholder for what the scene would have held.</summary>
        internal int m_Kind;
        /// <summary>A prefab asset (Resources.Load): outside the scene, never active.</summary>
        internal bool m_Asset;
        internal bool m_DontDestroy;
        internal string m_Tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_Name = name ?? "";
            m_Kind = StandIn.s_Building ? 1 : 0;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            StandIn.s_Roots.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        void Check()
        {
            if (m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
        }

        public Transform transform { get { Check(); return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is stored here; Unity's setter throws for a tag that is not defined in the
        /// tag manager.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        /// <summary>
        /// Unlike transform, this reads a destroyed object without complaint, while Unity throws
        /// MissingReferenceException when a member of a destroyed GameObject is used.
        /// </summary>
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = m_Transform.m_Parent;
                return m_Active && (p == null ? !m_Asset && !m_Destroyed : p.m_GameObject.activeInHierarchy);
            }
        }

        /// <summary>Activating runs Awake (once) and OnEnable below it; deactivating runs OnDisable and stops its coroutines.</summary>
        public void SetActive(bool value)
        {
            Check();
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was == activeInHierarchy) return;
            if (value) StandIn.Activate(this); else StandIn.Deactivate(this);
        }

        /// <summary>Replaces the plain Transform by a RectTransform, as Unity does for UI components.</summary>
        internal void UseRectTransform()
        {
            Transform old = m_Transform;
            if (old is RectTransform) return;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_Parent = old.m_Parent;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rt.m_Children) child.m_Parent = rt;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_EulerHint = old.m_EulerHint;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            m_Components[0] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Check();
            if (componentType == typeof(RectTransform)) { UseRectTransform(); return m_Transform; }
            if (componentType == typeof(Transform)) return null;
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (Find(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            c.Added();
            StandIn.ComponentAdded(c, true);
            return c;
        }

        Component Find(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>A placeholder answers with a new component where the scene would have held one.</summary>
        static bool CanAdd(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            Check();
            Component c = Find(type);
            // On a placeholder (m_Kind 2) a missing component is created and added to it, whereas
            // Unity's GetComponent never adds anything and gives null when nothing matches.
            if (c == null && m_Kind == 2 && CanAdd(type)) c = AddComponent(type);
            return c;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components) if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            if (all.Length > 0) return all[0];
            // On a placeholder with nothing matching below it, a new placeholder child is made to
            // carry a fresh component, while Unity's GetComponentInChildren just gives null.
            if (m_Kind == 2 && CanAdd(typeof(T)))
                return (T)(object)StandIn.Placeholder(typeof(T).Name, m_Transform).AddComponent(typeof(T));
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        /// <summary>Depth first, this object first; inactive objects only with includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            Check();
            List<T> list = new List<T>();
            foreach (GameObject go in StandIn.Subtree(this, includeInactive))
                foreach (Component c in go.m_Components) if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        /// <summary>Finds an active GameObject by name, or by a path of names ending in it.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject root in StandIn.s_Roots.ToArray())
                foreach (GameObject go in StandIn.Subtree(root, false))
                {
                    Transform t = go.m_Transform;
                    int i = path.Length - 1;
                    while (i >= 0 && t != null && t.m_GameObject.m_Name == path[i]) { t = t.m_Parent; i--; }
                    if (i < 0 || (i == 0 && path[0].Length == 0 && t == null)) return go;
                }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Calls the method of that name on every MonoBehaviour here (an IEnumerator one runs as a coroutine).</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        /// <summary>SendMessage to this object and every active object below it.</summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool found = false;
            foreach (GameObject go in StandIn.Subtree(this, false)) found |= go.Deliver(methodName, parameter);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        bool Deliver(string methodName, object value)
        {
            if (m_Destroyed || !activeInHierarchy) return false;
            bool found = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = StandIn.FindMethod(mb.GetType(), methodName, value);
                if (m == null) continue;
                found = true;
                StandIn.Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            return found;
        }
    }
}
