// Stand-in for the Unity player loop (Unity engine, not available here). This is the stand-in's
// host API, used by examples/Host and the tests and never by the game's scripts: scene list, data
// folder, frame stepping and pointer input. One frame runs: pending Starts, FixedUpdate, trigger
// checks, Update, coroutines and Invokes, LateUpdate, end-of-frame coroutines, destroys, then a
// pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float time)> s_Destroys = new List<(Object, float)>();
        static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static int s_PendingScene = -1, s_Tick;
        internal static int s_ActiveScene = -1;

        /// <summary>Where Debug.Log output goes; standard output unless the host or a test says otherwise.</summary>
        public static Action<string> LogSink = Console.WriteLine;
        /// <summary>Errors and exceptions logged since Start.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested { get; internal set; }

        public static void AddScene(string name, Action build)
        {
            s_Scenes.Add((name, build));
        }

        internal static int SceneCount
        {
            get { return s_Scenes.Count; }
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < s_Scenes.Count ? s_Scenes[index].name : "";
        }

        /// <summary>Starts the player with its data folder and the scene at this build index.</summary>
        public static void Start(string dataPath, int scene = 0)
        {
            Stop();
            Directory.CreateDirectory(dataPath);
            Application.s_PersistentDataPath = dataPath;
            PlayerPrefs.Load();
            RunInitializers(RuntimeInitializeLoadType.BeforeSceneLoad);
            LoadSceneNow(scene);
            RunInitializers(RuntimeInitializeLoadType.AfterSceneLoad);
        }

        /// <summary>Destroys every object and forgets all state, so the next Start begins afresh.</summary>
        public static void Stop()
        {
            while (s_Objects.Count > 0)
            {
                foreach (GameObject go in s_Objects.ToArray())
                    Deactivate(go.transform);
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (go.transform.m_Parent == null)
                        DestroyNow(go);
                }
            }
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_PendingScene = s_ActiveScene = -1;
            Physics.s_Contacts.Clear();
            Resources.s_Cache.Clear();
            Errors.Clear();
            QuitRequested = false;
            Time.Reset();
        }

        public static void Step(float deltaTime = 1f / 30)
        {
            Time.Advance(deltaTime);
            RunStarts();
            // FixedUpdate runs exactly once per Step, at the Step's own deltaTime, while Unity
            // runs it zero or more times a frame at its fixed timestep.
            Send("FixedUpdate");
            Physics.Simulate();
            RunStarts();
            Send("Update");
            RunCoroutines(false);
            RunInvokes();
            Send("LateUpdate");
            RunCoroutines(true);
            // Destroys run after the end-of-frame coroutines, so those coroutines still see
            // objects destroyed this frame. In Unity, destruction happens before rendering and
            // WaitForEndOfFrame resumes after rendering, so they would already be gone.
            for (int i = s_Destroys.Count - 1; i >= 0; i--)
            {
                if (s_Destroys[i].time <= Time.time)
                {
                    Object o = s_Destroys[i].obj;
                    s_Destroys.RemoveAt(i);
                    DestroyNow(o);
                }
            }
            if (s_PendingScene >= 0)
            {
                int scene = s_PendingScene;
                s_PendingScene = -1;
                LoadSceneNow(scene);
            }
        }

        public static void Run(float seconds, float deltaTime = 1f / 30)
        {
            for (float t = 0; t < seconds - deltaTime / 2; t += deltaTime)
                Step(deltaTime);
        }

        /// <summary>Steps frames until the condition holds or the time runs out; returns the condition.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float deltaTime = 1f / 30)
        {
            for (float t = 0; !condition(); t += deltaTime)
            {
                if (t >= maxSeconds)
                    return false;
                Step(deltaTime);
            }
            return true;
        }

        /// <summary>Instantiates the roots of a scene file (see Serializer) into the world.</summary>
        public static GameObject[] Spawn(string file)
        {
            return Serializer.SpawnScene(Path.Combine(AppContext.BaseDirectory, file));
        }

        public static void SetPointer(Vector2 position, bool down)
        {
            Input.s_MousePosition = position;
            Input.s_MouseDown = down;
        }

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static GameObject[] AllObjects()
        {
            return s_Objects.ToArray();
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive = false)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy && !includeInactive)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                        yield return c;
                }
            }
        }

        internal static int RootIndex(Transform t)
        {
            int i = 0;
            foreach (GameObject go in s_Objects)
            {
                if (go.transform == t)
                    return i;
                if (go.transform.m_Parent == null)
                    i++;
            }
            return -1;
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.m_GameObject.activeInHierarchy)
                Activate(c);
        }

        internal static void ParentChanged(Transform t)
        {
            UpdateActivation(t.m_GameObject);
        }

        internal static void UpdateActivation(GameObject go)
        {
            if (go.m_IsAsset)
                return;
            if (go.activeInHierarchy)
                ActivateTree(go.transform);
            else
                Deactivate(go.transform);
        }

        static void ActivateTree(Transform t)
        {
            foreach (Component c in t.m_GameObject.m_Components.ToArray())
            {
                if (!t.m_GameObject.activeInHierarchy)
                    return;
                Activate(c);
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                if (child.m_GameObject.activeInHierarchy)
                    ActivateTree(child);
            }
        }

        static void Activate(Component c)
        {
            if (c.m_Destroyed)
                return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Call(c, "Awake");
            }
            if (c.IsEnabled && !c.m_EnabledState && c.m_GameObject.activeInHierarchy && !c.m_Destroyed)
            {
                c.m_EnabledState = true;
                Call(c, "OnEnable");
            }
        }

        static void Deactivate(Transform t)
        {
            foreach (Component c in t.m_GameObject.m_Components.ToArray())
                Disable(c, true);
            foreach (Transform child in t.m_Children.ToArray())
                Deactivate(child);
        }

        static void Disable(Component c, bool stopRoutines)
        {
            if (!c.m_EnabledState)
                return;
            c.m_EnabledState = false;
            if (stopRoutines && c is MonoBehaviour mb)
                StopAllCoroutines(mb);
            Call(c, "OnDisable");
        }

        internal static void UpdateEnabled(Behaviour b)
        {
            if (!b.m_GameObject.activeInHierarchy)
                return;
            if (b.IsEnabled)
                Activate(b);
            else
                Disable(b, false);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Destroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            if (obj is GameObject go)
            {
                Deactivate(go.transform);
                DestroyTree(go.transform);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                Disable(c, true);
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(Transform t)
        {
            GameObject go = t.m_GameObject;
            foreach (Component c in go.m_Components.ToArray())
                DestroyComponent(c);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
            foreach (Transform child in t.m_Children.ToArray())
                DestroyTree(child);
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
                return;
            if (c.m_Awoken)
                Call(c, "OnDestroy");
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
            }
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string name, Type[] args)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo m))
                return m;
            for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            return s_Methods[(type, name)] = m;
        }

        static object Call(Component c, string name)
        {
            return Invoke(c, Find(c.GetType(), name, Type.EmptyTypes), null);
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            if (m == null)
                return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void SendTrigger(GameObject go, string name, Collider other)
        {
            var args = new Type[] { typeof(Collider) };
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_Destroyed && go.activeInHierarchy)
                    Invoke(c, Find(c.GetType(), name, args), new object[] { other });
            }
        }

        static IEnumerable<Component> Live()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_Components.ToArray())
                    yield return c;
            }
        }

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (Component c in Live())
                {
                    if (c.m_Started || !c.m_EnabledState || c.m_Destroyed)
                        continue;
                    c.m_Started = again = true;
                    if (Call(c, "Start") is IEnumerator routine && c is MonoBehaviour mb)
                        StartCoroutine(mb, routine);
                }
            }
        }

        static void Send(string message)
        {
            foreach (Component c in Live())
            {
                if (c.m_Started && c.m_EnabledState && !c.m_Destroyed && c.m_GameObject.activeInHierarchy)
                    Call(c, message);
            }
        }

        static void RunInitializers(RuntimeInitializeLoadType when)
        {
            var assemblies = new List<Assembly> { typeof(Engine).Assembly };
            try
            {
                assemblies.Add(Assembly.Load("Assembly-CSharp"));
            }
            catch (FileNotFoundException)
            {
            }
            foreach (Assembly assembly in assemblies)
            {
                foreach (Type type in assembly.GetTypes())
                {
                    foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (a != null && (a.loadType == RuntimeInitializeLoadType.BeforeSceneLoad) == (when == RuntimeInitializeLoadType.BeforeSceneLoad))
                            Invoke(null, m, null);
                    }
                }
            }
        }

        // ---- scenes ----

        internal static void RequestScene(int index)
        {
            s_PendingScene = index;
        }

        static void LoadSceneNow(int index)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.transform.m_Parent == null && !go.m_DontDestroy)
                    DestroyNow(go);
            }
            s_ActiveScene = index;
            s_Scenes[index].build();
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            Advance(c);
            if (!c.m_Done)
                s_Coroutines.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = c.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more || c.m_Done)
                {
                    c.m_Done = true;
                    return;
                }
                object y = c.m_Routine.Current;
                c.m_YieldFrame = Time.frameCount;
                c.m_YieldTick = s_Tick;
                c.m_ResumeTime = float.MinValue;
                c.m_EndOfFrame = false;
                c.m_Custom = null;
                c.m_Child = null;
                switch (y)
                {
                    case WaitForSeconds w:
                        c.m_ResumeTime = Time.time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.m_EndOfFrame = true;
                        return;
                    case CustomYieldInstruction custom:
                        c.m_Custom = custom;
                        return;
                    case IEnumerator nested:
                        var child = new Coroutine { m_Owner = c.m_Owner, m_Routine = nested };
                        Advance(child);
                        if (child.m_Done)
                            continue;
                        s_Coroutines.Add(child);
                        c.m_Child = child;
                        return;
                    case Coroutine other:
                        if (other.m_Done)
                            continue;
                        c.m_Child = other;
                        return;
                    default:
                        return;
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            s_Tick++;
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy))
                    c.m_Done = true;
                if (c.m_Done)
                {
                    s_Coroutines.Remove(c);
                    continue;
                }
                if (c.m_EndOfFrame != endOfFrame || c.m_YieldTick == s_Tick)
                    continue;
                bool ready;
                if (endOfFrame)
                    ready = true;
                else if (c.m_Child != null)
                    ready = c.m_Child.m_Done;
                else if (c.m_Custom != null)
                    ready = !KeepWaiting(c.m_Custom);
                else
                    ready = Time.frameCount > c.m_YieldFrame && Time.time >= c.m_ResumeTime;
                if (ready)
                    Advance(c);
                if (c.m_Done)
                    s_Coroutines.Remove(c);
            }
        }

        static bool KeepWaiting(CustomYieldInstruction custom)
        {
            try
            {
                return custom.keepWaiting;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return true;
            }
        }

        internal static void StopCoroutine(Coroutine c)
        {
            for (; c != null; c = c.m_Child)
                c.m_Done = true;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            StopCoroutine(s_Coroutines.Find(c => c.m_Owner == owner && c.m_Routine == routine));
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if (ReferenceEquals(c.m_Owner, owner))
                    c.m_Done = true;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            s_Invokes.Add((owner, method, Time.time + time));
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(i => ReferenceEquals(i.owner, owner) && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (var entry in s_Invokes.ToArray())
            {
                if (entry.time > Time.time || !s_Invokes.Remove(entry))
                    continue;
                // A method name that is not found is skipped without a message, while Unity logs
                // an error that the Invoke couldn't be called.
                if (!entry.owner.m_Destroyed)
                    Call(entry.owner, entry.method);
            }
        }
    }
}
