// Part of the Unity engine stand-in: the engine's own part (scene, life cycle, frame loop) and the hook that drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>Holds the scene (roots, behaviours, coroutines, timers) and runs the life cycle. The start and the tests drive
    /// the engine through it:
    ///   RegisterScene(index, name, build)  what a scene holds; SceneManager.LoadScene(index|name) builds it
    ///   Frame(deltaTime)                   runs one frame; RunFor / RunUntil run many
    ///   SetScreen / SetMousePosition / SetMouseButton / SetKey / SetAxis / SetTouches / SetPointerOverUI
    ///   SetPlatform / SetInternetReachability / SetVersion  (start from env ACE_PLATFORM / ACE_NETWORK)
    ///   Click(go) / Type(go, text)          a person's pointer click and typing on the UI
    ///   OpenedUrls, QuitRequested          what Application.OpenURL / Quit asked for
    ///   GetRootObjects()                   every root object (for showing the UI)
    ///   LeaveUnassigned(type, fields)      serialized fields a scene leaves empty (not filled with placeholders)
    ///   Reset()                            destroys everything and clears the stand-in's statics (tests)</summary>
    public static class StandIn
    {
        internal static bool s_Building;
        internal static bool s_InFrame, s_AtEndOfFrame;
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static int s_Downloads;
        internal static bool s_PointerOverUI;
        static readonly List<Component> s_ToFill = new List<Component>();
        static readonly List<MonoBehaviour> s_ToWake = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> s_Scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<string> s_Unassigned = new HashSet<string>();
        static int s_PendingScene = -1, s_ScenesLoaded;

        /// <summary>URLs passed to Application.OpenURL, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Set by Application.Quit; the start ends its loop on it.</summary>
        public static bool QuitRequested { get; internal set; }

        // ---- settings ----

        public static void SetScreen(int width, int height) { Screen.s_Width = width; Screen.s_Height = height; }
        public static void SetMousePosition(Vector3 position) { Input.s_MousePosition = position; }
        /// <summary>Press or release a mouse button (0 left, 1 right, 2 middle); the next frame sees Down/Up.</summary>
        public static void SetMouseButton(int button, bool pressed) { Input.SetButton((KeyCode)((int)KeyCode.Mouse0 + button), pressed); }
        public static void SetKey(KeyCode key, bool pressed) { Input.SetButton(key, pressed); }
        public static void SetAxis(string axisName, float value) { Input.s_Axes[axisName] = value; }
        public static void SetTouches(params Touch[] touches) { Input.s_Touches = touches ?? new Touch[0]; }
        /// <summary>What EventSystem.IsPointerOverGameObject answers (nothing is drawn, so nothing is hit by itself).</summary>
        public static void SetPointerOverUI(bool over) { s_PointerOverUI = over; }
        public static void SetPlatform(RuntimePlatform platform) { Application.s_Platform = platform; }
        public static void SetInternetReachability(NetworkReachability reachability) { Application.s_Reachability = reachability; }
        public static void SetVersion(string version) { Application.s_Version = version; }

        // ---- scenes ----

        /// <summary>Registers a scene of the build: build creates its objects (they count as scene objects).</summary>
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            s_Scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        /// <summary>Serialized fields that the scenes leave empty (state the script sets itself): they are not filled.</summary>
        public static void LeaveUnassigned(Type type, params string[] fields)
        {
            foreach (string f in fields) s_Unassigned.Add(type.FullName + "." + f);
        }

        internal static int SceneIndex(string name)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in s_Scenes) if (s.Value.Key == name) return s.Key;
            return -1;
        }

        /// <summary>Loads at the end of the current frame, or at once between frames.</summary>
        internal static void LoadScene(int index)
        {
            if (!s_Scenes.ContainsKey(index))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (s_InFrame) s_PendingScene = index; else DoLoadScene(index);
        }

        static void DoLoadScene(int index)
        {
            foreach (GameObject go in s_Roots.ToArray()) if (!go.m_DontDestroy) DestroyNow(go);
            SceneManager.s_Active = new Scene(index, s_Scenes[index].Key);
            Build(s_Scenes[index].Value);
            if (s_ScenesLoaded++ == 0) return;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
                {
                    MethodInfo m = FindMethod(mb.GetType(), "OnLevelWasLoaded", index);
                    if (m != null) Invoke(mb, m, new object[] { index });
                }
        }

        /// <summary>Runs a scene builder: its components get their serialized fields filled, then Awake/OnEnable run.</summary>
        static void Build(Action build)
        {
            s_Building = true;
            try
            {
                build();
                for (int i = 0; i < s_ToFill.Count; i++) FillFields(s_ToFill[i]);
            }
            finally
            {
                s_Building = false;
                s_ToFill.Clear();
            }
            MonoBehaviour[] built = s_ToWake.ToArray();
            s_ToWake.Clear();
            foreach (MonoBehaviour mb in built)
                if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Wake(mb);
        }

        // ---- objects and life cycle ----

        internal static GameObject Placeholder(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.m_Kind = 2;
            go.UseRectTransform();
            if (parent != null)
            {
                go.m_Asset = parent.m_GameObject.m_Asset;
                go.m_Transform.SetParent(parent, false);
            }
            return go;
        }

        /// <summary>Preorder walk of go and its descendants; without includeInactive only objects active in the hierarchy.</summary>
        internal static List<GameObject> Subtree(GameObject go, bool includeInactive)
        {
            List<GameObject> list = new List<GameObject>();
            if (includeInactive || go.activeInHierarchy) Walk(go, includeInactive, list);
            return list;
        }

        static void Walk(GameObject go, bool includeInactive, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform t in go.m_Transform.m_Children.ToArray())
                if (includeInactive || t.m_GameObject.m_Active) Walk(t.m_GameObject, includeInactive, list);
        }

        /// <summary>A component added to a scene object gets its fields filled; while a scene is built, that and
        /// Awake/OnEnable wait until the builder is done.</summary>
        internal static void ComponentAdded(Component c, bool fill)
        {
            if (fill && c.m_GameObject.m_Kind > 0)
            {
                if (s_Building) s_ToFill.Add(c); else FillFields(c);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            s_Behaviours.Add(mb);
            if (s_Building) s_ToWake.Add(mb);
            else if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Wake(mb);
        }

        static int s_FillDepth;

        /// <summary>What the scene would have held: null serialized fields of a scene object's script get placeholder
        /// children named after the field (GameObject/Component), empty lists and arrays, empty strings, new
        /// serializable objects.</summary>
        static void FillFields(Component c)
        {
            if (c.m_Destroyed || s_FillDepth > 4) return;
            s_FillDepth++;
            try
            {
                foreach (FieldInfo f in Serialization.SerializedFields(c.GetType(), typeof(MonoBehaviour)))
                {
                    if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.GetValue(c) != null) continue;
                    Type t = f.FieldType;
                    if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                    {
                        if (t.IsAbstract || f.IsDefined(typeof(HideInInspector), false) || s_Unassigned.Contains(f.DeclaringType.FullName + "." + f.Name)) continue;
                        GameObject child = Placeholder(f.Name, c.m_GameObject.m_Transform);
                        f.SetValue(c, t == typeof(GameObject) ? (object)child : child.GetComponent(t));
                    }
                    else if (t == typeof(string)) f.SetValue(c, "");
                    else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                    else if (!typeof(Object).IsAssignableFrom(t)) f.SetValue(c, Serialization.New(t));
                }
            }
            finally { s_FillDepth--; }
        }

        /// <summary>Awake once, then OnEnable if enabled and still active.</summary>
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Subtree(go, false))
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed || !g.activeInHierarchy) continue;
                    if (s_Building) s_ToWake.Add(mb); else Wake(mb);
                }
        }

        /// <summary>OnDisable and an end to the coroutines of everything that just went inactive.</summary>
        internal static void Deactivate(GameObject go)
        {
            List<GameObject> was = new List<GameObject>();
            Walk(go, false, was);
            foreach (GameObject g in was)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    mb.StopAllCoroutines();
                    if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Call(mb, "OnDisable"); }
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.m_Awoken || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.enabled && !mb.m_OnEnableCalled) { mb.m_OnEnableCalled = true; Call(mb, "OnEnable"); }
            else if (!mb.enabled && mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Call(mb, "OnDisable"); }
        }

        internal static void QueueDestroy(Object obj, double time)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                List<GameObject> all = Subtree(go, true);
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray()) { DestroyComponent(c); c.m_Destroyed = true; }
                Transform t = go.m_Transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t); else s_Roots.Remove(go);
                foreach (GameObject g in all) { g.m_Destroyed = true; g.m_Transform.m_Destroyed = true; }
            }
            else if (component is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (component != null)
            {
                DestroyComponent(component);
                component.m_GameObject.m_Components.Remove(component);
                component.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Destroyed) return;
            if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Call(mb, "OnDisable"); }
            if (mb.m_Awoken) Call(mb, "OnDestroy");
            mb.StopAllCoroutines();
            mb.CancelInvoke();
            s_Behaviours.Remove(mb);
            mb.m_Destroyed = true;
        }

        // ---- calling scripts ----

        /// <summary>The instance method of that name (any access, also inherited) taking no argument or one that fits value.</summary>
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + (value == null ? "" : value.GetType().FullName);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) { found = m; break; }
                    if (p.Length == 0 && found == null) found = m;
                }
            s_Methods[key] = found;
            return found;
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, null);
            if (m != null && m.GetParameters().Length == 0) Invoke(mb, m, null);
        }

        /// <summary>Calls a script method as the engine does: an exception is logged, an IEnumerator result runs as a coroutine.</summary>
        internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
                if (routine != null) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Time;
            public float Repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new Invocation { Owner = owner, Method = method, Time = Time.s_Time + time, Repeat = repeat });
        }

        // ---- the frame ----

        /// <summary>One frame: advances Time, runs pending Start, Update, coroutines (WaitForSeconds by Time.time),
        /// due Invokes, end-of-frame coroutines, then Destroy and a scene load asked for during the frame.</summary>
        public static void Frame(float deltaTime)
        {
            Time.s_Delta = deltaTime;
            Time.s_Time += deltaTime;
            Time.s_Frame++;
            Input.BeginFrame();
            s_InFrame = true;
            try
            {
                bool started;
                do
                {
                    started = false;
                    foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                        if (!mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled) { mb.m_Started = true; started = true; Call(mb, "Start"); }
                } while (started);

                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "Update");

                RunCoroutines(false);

                foreach (Invocation i in s_Invokes.ToArray())
                {
                    if (i.Time > Time.s_Time || !s_Invokes.Contains(i)) continue;
                    if (i.Repeat > 0f) i.Time += i.Repeat; else s_Invokes.Remove(i);
                    if (Object.IsNull(i.Owner)) { s_Invokes.Remove(i); continue; }
                    Call(i.Owner, i.Method);
                }

                s_AtEndOfFrame = true;
                RunCoroutines(true);
            }
            finally
            {
                s_AtEndOfFrame = false;
                s_InFrame = false;
            }
            foreach (KeyValuePair<Object, double> d in s_DestroyQueue.ToArray())
                if (d.Value <= Time.s_Time) { s_DestroyQueue.Remove(d); DestroyNow(d.Key); }
            LoadPendingScene();
        }

        static void LoadPendingScene()
        {
            if (s_PendingScene >= 0)
            {
                int index = s_PendingScene;
                s_PendingScene = -1;
                DoLoadScene(index);
            }
        }

        /// <summary>Input is handled inside a frame (by the EventSystem), so a scene that its handler loads loads after the handler.</summary>
        static T InFrame<T>(Func<T> input)
        {
            if (s_InFrame) return input();
            s_InFrame = true;
            try { return input(); }
            finally { s_InFrame = false; LoadPendingScene(); }
        }

        /// <summary>Steps every coroutine whose wait is over, again until none is (one waiting on a coroutine that
        /// ended in this pass resumes in the same frame).</summary>
        static void RunCoroutines(bool endOfFrame)
        {
            bool stepped;
            do
            {
                stepped = false;
                foreach (Coroutine c in s_Coroutines.ToArray())
                {
                    if (Object.IsNull(c.m_Owner)) c.m_Done = true;
                    if (c.Ready(endOfFrame)) { c.Step(); stepped = true; }
                }
            } while (stepped);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        /// <summary>Frames of deltaTime for the given game time. While downloads are under way the frames wait for
        /// them (up to 30 s of real time), so a fetch takes no game time.</summary>
        public static void RunFor(float seconds, float deltaTime = 1f / 30f)
        {
            double end = Time.s_Time + seconds - deltaTime / 2;
            while (Time.s_Time < end)
            {
                WaitForDownloads();
                Frame(deltaTime);
            }
        }

        /// <summary>Runs frames until condition holds (true) or maxSeconds of game time pass (false).</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 10f, float deltaTime = 1f / 30f)
        {
            double end = Time.s_Time + maxSeconds;
            while (!condition())
            {
                if (Time.s_Time >= end) return false;
                WaitForDownloads();
                Frame(deltaTime);
            }
            return true;
        }

        static void WaitForDownloads()
        {
            DateTime limit = DateTime.UtcNow.AddSeconds(30);
            while (Volatile.Read(ref s_Downloads) > 0 && DateTime.UtcNow < limit) Thread.Sleep(1);
        }

        // ---- a person's input on the UI ----

        /// <summary>A pointer click on go as the EventSystem delivers it: a selection elsewhere is dropped, pointer
        /// down goes to the nearest handler up the hierarchy (a Selectable selects itself there), then up, and the
        /// click if the same object takes it. False if nothing handled the press.</summary>
        public static bool Click(GameObject go)
        {
            return InFrame(() => ClickNow(go));
        }

        static bool ClickNow(GameObject go)
        {
            if (Object.IsNull(go) || !go.activeInHierarchy) return false;
            EventSystem es = EventSystem.current;
            PointerEventData data = new PointerEventData(es) { position = Input.mousePosition, pressPosition = Input.mousePosition, clickCount = 1 };
            GameObject select = ExecuteEvents.GetEventHandler<ISelectHandler>(go);
            if (es != null && select != es.currentSelectedGameObject) es.SetSelectedGameObject(null, data);
            GameObject down = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown((PointerEventData)d));
            GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            data.pointerPress = down ?? click;
            ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp((PointerEventData)d));
            if (click != null && click == data.pointerPress)
                ExecuteEvents.Execute<IPointerClickHandler>(click, data, (h, d) => h.OnPointerClick((PointerEventData)d));
            return (object)down != null || (object)click != null;
        }

        /// <summary>A person's drag of the UI element go (from where it is) to the screen point to: begin drag, drag steps with
        /// the mouse moving there, a frame each, then end drag over no UI element (nothing is drawn to be over), so the drop
        /// lands on the scene. False if nothing took the begin.</summary>
        public static bool DragUI(GameObject go, Vector2 to, int steps = 5)
        {
            if (Object.IsNull(go) || !go.activeInHierarchy) return false;
            Vector2 from = go.transform.position;
            PointerEventData data = new PointerEventData(EventSystem.current) { position = from, pressPosition = from };
            SetMousePosition(from);
            GameObject handler = InFrame(() => ExecuteEvents.ExecuteHierarchy<IBeginDragHandler>(go, data, (h, d) => h.OnBeginDrag((PointerEventData)d)));
            if (handler == null) return false;
            for (int i = 1; i <= steps; i++)
            {
                Frame(1f / 30f);
                Vector2 p = Vector2.Lerp(from, to, i / (float)steps);
                data.delta = p - data.position;
                data.position = p;
                SetMousePosition(p);
                InFrame(() => ExecuteEvents.Execute<IDragHandler>(handler, data, (h, d) => h.OnDrag((PointerEventData)d)));
            }
            InFrame(() => ExecuteEvents.Execute<IEndDragHandler>(handler, data, (h, d) => h.OnEndDrag((PointerEventData)d)));
            return true;
        }

        /// <summary>Clicks into the InputField on go and types text a character at a time (the first replaces what was
        /// there, as focus selects it all; no text deletes it), then presses Enter, which ends the edit.</summary>
        public static bool Type(GameObject go, string text)
        {
            InputField input = Object.IsNull(go) ? null : go.GetComponent<InputField>();
            if (input == null || !input.IsActive() || !input.IsInteractable()) return false;
            Click(go);
            input.ActivateInputField();
            if (text.Length == 0) input.text = "";
            for (int i = 0; i < text.Length; i++) input.text = (i == 0 ? "" : input.text) + text[i];
            input.DeactivateInputField();
            return true;
        }

        /// <summary>All root objects, the scene's and those kept by DontDestroyOnLoad.</summary>
        public static GameObject[] GetRootObjects() { return s_Roots.ToArray(); }

        /// <summary>For tests: destroys every object and clears time, input, scenes, settings and the stand-in's caches.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Roots.ToArray()) DestroyNow(go);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_ToFill.Clear();
            s_ToWake.Clear();
            s_Scenes.Clear();
            s_Unassigned.Clear();
            s_Building = s_InFrame = s_AtEndOfFrame = s_PointerOverUI = false;
            s_PendingScene = -1;
            s_ScenesLoaded = 0;
            OpenedUrls.Clear();
            QuitRequested = false;
            Time.s_Time = 0;
            Time.s_Delta = 0f;
            Time.s_Frame = 0;
            Input.Reset();
            Screen.s_Width = 1920;
            Screen.s_Height = 1080;
            Application.Reset();
            PlayerPrefs.s_Values = null;
            Resources.s_Loaded.Clear();
            SceneManager.s_Active = new Scene(0, "");
            EventSystem.current = null;
        }
    }
}
