// Stand-in for the Unity engine (not available here): the player loop. The host (and the tests)
// register scene builders and prefabs, load the first scene and call Step once per frame; Step
// runs the life cycle as Unity does: Awake/OnEnable when an object becomes active, Start before a
// behaviour's first Update, then FixedUpdate and 2D physics, Update, coroutines, animation events,
// LateUpdate, end-of-frame coroutines, and the destroys and scene loads asked for during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every live object, behaviour, pending wake, delayed destroy and coroutine in static
    /// lists, and each Step walks these lists. Build holds Awake and OnEnable back until the
    /// outermost build returns, so a whole prefab tree exists before any part of it wakes. Unlike
    /// Unity, each frame lasts exactly 1/FrameRate seconds, and contacts come only from the host's
    /// Touch and Leave calls. Reset wipes all of this state, as a fresh program start would.
    /// </summary>
    public static class Engine
    {
        public const float FrameRate = 60f;

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<Component> s_pendingAwake = new List<Component>();
        private static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<Routine> s_routines = new List<Routine>();
        private static readonly Dictionary<string, Func<GameObject>> s_prefabs = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> s_prefabAssets = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static int s_buildDepth;
        private static string s_pendingScene;
        private static float s_fixedAccumulator;

        /// <summary>Every line the engine and the game printed, for the tests to read.</summary>
        public static readonly List<string> Printed = new List<string>();

        /// <summary>Exceptions thrown by game code during the loop (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Where a line goes besides Printed; the host writes it to the console.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>The folder Application.persistentDataPath names.</summary>
        public static string DataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR")
                                        ?? Path.Combine(Path.GetTempPath(), "ball-game-data");

        public static string ActiveScene { get; private set; }
        public static bool QuitRequested { get; set; }

        internal static List<GameObject> LiveObjects { get { return s_objects; } }

        /// <summary>The objects at the top of the hierarchy, in creation order.</summary>
        public static List<GameObject> Roots() { return s_objects.Where(go => go.transform.parent == null).ToList(); }

        public static void Print(string line)
        {
            Printed.Add(line);
            Output?.Invoke(line);
        }

        // ---- registration (host) -------------------------------------------------------------

        public static void RegisterScene(string name, Action builder) { s_scenes[name] = builder; }

        /// <summary>A prefab: Resources.Load(path) returns it, and instantiating it runs the builder.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> builder)
        {
            s_prefabs[path] = builder;
            s_prefabAssets.Remove(path);
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject asset;
            if (s_prefabAssets.TryGetValue(path, out asset)) return asset;
            Func<GameObject> builder;
            if (!s_prefabs.TryGetValue(path, out builder)) return null;
            asset = new GameObject(path.Substring(path.LastIndexOf('/') + 1), builder);
            s_prefabAssets[path] = asset;
            return asset;
        }

        /// <summary>Builds a fresh copy of a prefab: the whole tree is made, then it wakes.</summary>
        public static GameObject Instantiate(Func<GameObject> builder, Transform parent = null)
        {
            return Build(() =>
            {
                var go = builder();
                if (parent != null) go.transform.SetParent(parent, false);
                return go;
            });
        }

        internal static Object InstantiatePrefab(Object original, Transform parent)
        {
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null || go._builder == null)
            {
                // Unity can clone any object or component. Here only an object that carries a
                // builder can be copied, as the assets made by LoadPrefab do. Anything else
                // throws.
                throw new NotSupportedException("Only prefabs registered with the engine can be instantiated: " + original);
            }
            var copy = Instantiate(go._builder, parent);
            copy.name = go.name + "(Clone)";
            return original is Component ? (Object)copy.GetComponent(original.GetType()) : copy;
        }

        /// <summary>Runs f with the life cycle held back, then wakes what it created, in order.</summary>
        public static T Build<T>(Func<T> f)
        {
            s_buildDepth++;
            try
            {
                return f();
            }
            finally
            {
                if (--s_buildDepth == 0) FlushPendingAwake();
            }
        }

        // ---- scenes ---------------------------------------------------------------------------

        internal static void RequestScene(string name)
        {
            if (!s_scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            s_pendingScene = name;
        }

        /// <summary>Unloads the current scene (not DontDestroyOnLoad objects) and builds the named one.</summary>
        public static void LoadScene(string name)
        {
            s_pendingScene = null;
            Action builder;
            if (!s_scenes.TryGetValue(name, out builder)) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (var go in s_objects.Where(o => o.transform._parent == null && !o._dontDestroyOnLoad).ToList())
            {
                DestroyNow(go);
            }
            s_destroyQueue.RemoveAll(e => !e.Key);
            ActiveScene = name;
            Print("[scene] " + name);
            Build(() => { builder(); return 0; });
        }

        // ---- the frame -------------------------------------------------------------------------

        public static void Step()
        {
            if (s_pendingScene != null) LoadScene(s_pendingScene);
            // The frame's length is always 1/FrameRate, whatever time really passed. Unity
            // measures each frame's real duration instead.
            Time.BeginFrame(1f / FrameRate);
            Input.BeginFrame();

            RunStarts();

            s_fixedAccumulator += Time.deltaTime;
            while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.InFixedStep = true;
                CallAll("FixedUpdate");
                foreach (var body in ActiveComponents<Rigidbody2D>()) body.Simulate(Time.fixedDeltaTime);
                foreach (var body in ActiveComponents<Rigidbody>()) body.Simulate(Time.fixedDeltaTime);
                Time.InFixedStep = false;
            }

            CallAll("Update");
            ResumeRoutines(Routine.Wait.Frame);
            foreach (var animator in ActiveComponents<Animator>()) animator.Advance();
            foreach (var animation in ActiveComponents<Animation>()) animation.Advance();
            CallAll("LateUpdate");
            ResumeRoutines(Routine.Wait.EndOfFrame);

            ProcessDestroyQueue();
            Input.EndFrame();
            if (s_pendingScene != null) LoadScene(s_pendingScene);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * FrameRate);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Destroys everything, forgets the scenes, prefabs and clock: a fresh program start.</summary>
        public static void Reset()
        {
            foreach (var go in s_objects.ToList()) DestroyNow(go);
            s_objects.Clear();
            s_behaviours.Clear();
            s_pendingAwake.Clear();
            s_destroyQueue.Clear();
            s_routines.Clear();
            s_prefabs.Clear();
            s_prefabAssets.Clear();
            s_scenes.Clear();
            s_pendingScene = null;
            s_buildDepth = 0;
            s_fixedAccumulator = 0;
            ActiveScene = null;
            QuitRequested = false;
            Printed.Clear();
            Errors.Clear();
            Time.Reset();
            Input.EndFrame();
            PlayerPrefs.Reload();
            Physics2D.Reset();
            Screen.Reset();
            AndroidJavaObject.s_grantedPermissions.Clear();
        }

        internal static IEnumerable<T> ActiveComponents<T>() where T : Component
        {
            return s_objects.Where(go => go.activeInHierarchy).SelectMany(go => go._components.OfType<T>()).ToList();
        }

        // ---- life cycle ------------------------------------------------------------------------

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static void OnComponentAdded(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour != null) s_behaviours.Add(behaviour);
            if (s_buildDepth > 0) s_pendingAwake.Add(component);
            else if (component.gameObject.activeInHierarchy) Wake(component);
        }

        private static void FlushPendingAwake()
        {
            var pending = s_pendingAwake.ToList();
            s_pendingAwake.Clear();
            foreach (var component in pending)
            {
                if (component && component.gameObject.activeInHierarchy) Wake(component);
            }
        }

        private static void Wake(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                if (!behaviour._awoken)
                {
                    behaviour._awoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.enabled && !behaviour._enableCalled && behaviour.gameObject.activeInHierarchy && behaviour)
                {
                    behaviour._enableCalled = true;
                    Call(behaviour, "OnEnable");
                }
            }
            else if (component is Animator)
            {
                ((Animator)component).Rebind();
            }
        }

        private static void Sleep(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && behaviour._enableCalled)
            {
                behaviour._enableCalled = false;
                Call(behaviour, "OnDisable");
            }
        }

        internal static void OnHierarchyActiveChanged(GameObject go, bool wasActive)
        {
            if (s_buildDepth > 0 || go._isAsset) return;
            bool isActive = go.activeInHierarchy;
            if (isActive == wasActive) return;
            if (isActive) Activate(go);
            else Deactivate(go);
        }

        private static void Activate(GameObject go)
        {
            foreach (var component in go._components.ToList())
            {
                if (!go.activeInHierarchy) return;
                if (component) Wake(component);
            }
            foreach (var child in go.transform._children.ToList())
            {
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (var component in go._components.ToList()) Sleep(component);
            foreach (var routine in s_routines.Where(r => r.Owner.gameObject == go).ToList()) Finish(routine);
            foreach (var child in go.transform._children.ToList())
            {
                if (child.gameObject._activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            if (!behaviour.gameObject.activeInHierarchy) return;
            var mono = behaviour as MonoBehaviour;
            if (mono != null && !mono._awoken) return;
            if (behaviour.enabled) Wake(behaviour);
            else Sleep(behaviour);
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var ready = s_behaviours.Where(b => !b._started && b._enableCalled && b.isActiveAndEnabled).ToList();
                if (ready.Count == 0) return;
                foreach (var behaviour in ready)
                {
                    if (behaviour._started || !behaviour.isActiveAndEnabled) continue;
                    behaviour._started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        private static void CallAll(string method)
        {
            foreach (var behaviour in s_behaviours.ToList())
            {
                if (behaviour._started && behaviour.isActiveAndEnabled) Call(behaviour, method);
            }
        }

        // ---- destroy ---------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void ProcessDestroyQueue()
        {
            var due = s_destroyQueue.Where(e => e.Value <= Time.time + 1e-6f).ToList();
            foreach (var entry in due)
            {
                s_destroyQueue.Remove(entry);
                if (entry.Key) DestroyNow(entry.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
                return;
            }
            var component = obj as Component;
            if (component == null || component is Transform) return;
            if (component.gameObject.activeInHierarchy) Sleep(component);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && behaviour._awoken) Call(behaviour, "OnDestroy");
            component._destroyed = true;
            component.gameObject._components.Remove(component);
            Forget(component);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var behaviour in go._components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour._awoken && !behaviour._destroyed) Call(behaviour, "OnDestroy");
            }
            foreach (var child in go.transform._children.ToList()) DestroyTree(child.gameObject);
            foreach (var component in go._components)
            {
                component._destroyed = true;
                Forget(component);
            }
            go._destroyed = true;
            s_objects.Remove(go);
        }

        private static void Forget(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null) return;
            s_behaviours.Remove(behaviour);
            foreach (var routine in s_routines.Where(r => r.Owner == behaviour).ToList()) Finish(routine);
        }

        // ---- messages --------------------------------------------------------------------------

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo method;
            if (s_methods.TryGetValue(key, out method)) return method;
            for (var t = type; t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                          .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethod);
            }
            s_methods[key] = method;
            return method;
        }

        /// <summary>Calls a message method (any visibility, with or without the argument); false when none.</summary>
        internal static bool Invoke(MonoBehaviour target, string name, object argument)
        {
            var method = FindMethod(target.GetType(), name, 1);
            object[] args = { argument };
            if (method == null || (argument == null && method.GetParameters()[0].ParameterType.IsValueType))
            {
                method = FindMethod(target.GetType(), name, 0);
                args = null;
            }
            if (method == null) return false;
            try
            {
                var result = method.Invoke(target, args);
                var routine = result as IEnumerator;
                if (routine != null) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                ReportError(e.InnerException, target, name);
            }
            return true;
        }

        private static void Call(MonoBehaviour target, string name) { Invoke(target, name, null); }

        private static void ReportError(Exception e, Object target, string where)
        {
            Errors.Add(e);
            Print("[exception] " + e.GetType().Name + " in " + target.GetType().Name + "." + where + " on '" + SafeName(target) + "': " + e.Message
                  + Environment.NewLine + e.StackTrace);
        }

        private static string SafeName(Object target)
        {
            var component = target as Component;
            return component != null && !ReferenceEquals(component.gameObject, null) ? component.gameObject.name : target.name;
        }

        // ---- coroutines ------------------------------------------------------------------------

        internal sealed class Routine
        {
            internal enum Wait { Frame, Seconds, EndOfFrame, Routine }

            internal MonoBehaviour Owner;
            internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            internal Wait WaitKind;
            internal float ResumeAt;
            internal int YieldFrame;
            internal Routine WaitingFor;
            internal bool Done;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator enumerator)
        {
            if (enumerator == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                var e = new InvalidOperationException("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                ReportError(e, owner, "StartCoroutine");
                return null;
            }
            var routine = new Routine { Owner = owner };
            routine.Stack.Push(enumerator);
            s_routines.Add(routine);
            Advance(routine);
            return new Coroutine { _routine = routine };
        }

        private static void ResumeRoutines(Routine.Wait phase)
        {
            foreach (var routine in s_routines.ToList())
            {
                if (routine.Done || !s_routines.Contains(routine)) continue;
                bool ready;
                switch (routine.WaitKind)
                {
                    case Routine.Wait.Seconds:
                        ready = phase == Routine.Wait.Frame && Time.time >= routine.ResumeAt - 1e-5f && Time.frameCount > routine.YieldFrame;
                        break;
                    case Routine.Wait.Routine:
                        ready = phase == Routine.Wait.Frame && routine.WaitingFor.Done;
                        break;
                    case Routine.Wait.Frame:
                        ready = phase == Routine.Wait.Frame && Time.frameCount > routine.YieldFrame;
                        break;
                    default:
                        ready = phase == routine.WaitKind;
                        break;
                }
                if (ready) Advance(routine);
            }
        }

        private static void Advance(Routine routine)
        {
            while (true)
            {
                if (routine.Stack.Count == 0)
                {
                    Finish(routine);
                    return;
                }
                var top = routine.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    ReportError(e, routine.Owner, "coroutine");
                    Finish(routine);
                    return;
                }
                if (routine.Done) return;
                if (!moved)
                {
                    routine.Stack.Pop();
                    continue;
                }
                routine.YieldFrame = Time.frameCount;
                var current = top.Current;
                if (current is WaitForSeconds)
                {
                    routine.WaitKind = Routine.Wait.Seconds;
                    routine.ResumeAt = Time.time + ((WaitForSeconds)current).Seconds;
                }
                else if (current is WaitForEndOfFrame) routine.WaitKind = Routine.Wait.EndOfFrame;
                else if (current is Coroutine)
                {
                    var inner = ((Coroutine)current)._routine;
                    if (inner == null || inner.Done) continue;
                    routine.WaitKind = Routine.Wait.Routine;
                    routine.WaitingFor = inner;
                }
                else if (current is IEnumerator)
                {
                    routine.Stack.Push((IEnumerator)current);
                    continue;
                }
                else if (current is AsyncOperation) continue;
                else routine.WaitKind = Routine.Wait.Frame;
                return;
            }
        }

        private static void Finish(Routine routine)
        {
            routine.Done = true;
            s_routines.Remove(routine);
        }

        // ---- contacts (delivered by the host) ---------------------------------------------------

        /// <summary>a starts touching b: trigger or collision messages to both, as Unity sends them.</summary>
        public static bool Touch(GameObject a, GameObject b) { return Contact(a, b, true); }

        /// <summary>a stops touching b.</summary>
        public static bool Leave(GameObject a, GameObject b) { return Contact(a, b, false); }

        private static bool Contact(GameObject a, GameObject b, bool enter)
        {
            // Only the first enabled Collider2D of each object takes part, and no Rigidbody2D is
            // needed. Unity sends contact messages for each collider pair, and only when at least
            // one of the pair has a Rigidbody2D.
            var colliderA = a.GetComponents<Collider2D>().FirstOrDefault(c => c.enabled);
            var colliderB = b.GetComponents<Collider2D>().FirstOrDefault(c => c.enabled);
            if (colliderA == null || colliderB == null || !a.activeInHierarchy || !b.activeInHierarchy) return false;
            if (Physics2D.GetIgnoreLayerCollision(a.layer, b.layer)) return false;
            if (colliderA.isTrigger || colliderB.isTrigger)
            {
                var message = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                SendContact(colliderA, message, colliderB);
                SendContact(colliderB, message, colliderA);
            }
            else
            {
                var message = enter ? "OnCollisionEnter2D" : "OnCollisionExit2D";
                SendContact(colliderA, message, new Collision2D(colliderB, colliderA));
                SendContact(colliderB, message, new Collision2D(colliderA, colliderB));
            }
            return true;
        }

        private static void SendContact(Collider2D receiver, string message, object argument)
        {
            receiver.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            var body = receiver.attachedRigidbody;
            if (body != null && body.gameObject != receiver.gameObject)
            {
                body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
