// Stand-in for the Unity player loop (host API): scenes, the frame loop, message dispatch, destroy and triggers.
//
// Host API:
//   Engine.RegisterScene(name, build)  build() creates the scene's objects (see Building)
//   Engine.Frame()                     one frame of 1/60 s unscaled
//   Engine.Run(seconds)                frames until `seconds` of unscaled time passed or Application.Quit
//   Engine.QuitRequested               Application.Quit was called
//   Engine.Reset()                     drops every object without messages and starts time, input, Random,
//                                      PlayerPrefs (reloaded) and scene events afresh; registered scenes stay
//   Engine.Find("Root/Child")          by names from a root, inactive and DontDestroyOnLoad objects included
//   Engine.Roots, Engine.ActiveScene
//   Engine.Building(action)            runs action with wake-up deferred: AddComponent does not call Awake/OnEnable
//                                      until the action returns; then Awake and OnEnable run per component in
//                                      creation order on active objects (as when Unity loads a scene)
// A GameObject gets a Transform; AddComponent<RectTransform>() or new GameObject(name, typeof(RectTransform))
// replaces it with a RectTransform.
//
// Frame order: Start (pending), the fixed steps (coroutines waiting for one), Update, coroutines, LateUpdate, OnGUI,
// trigger checks, InvokeRepeating, then at the end of the frame the deferred Destroys, scene-load progress and a
// pending scene load; then the clock advances and the one-frame input (a pressed IMGUI button too) is cleared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Calls each MonoBehaviour message itself, found by reflection, on the behaviours it tracks;
    /// trigger contacts come from pairwise overlap tests and asynchronous loads from a fixed
    /// progress step, rather than from Unity's physics engine and asset loading.
    /// </summary>
    public static class Engine
    {
        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float rate;
        }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
        static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static List<Object> destroyQueue = new List<Object>();
        static List<Invocation> invocations = new List<Invocation>();
        static List<AsyncOperation> loads = new List<AsyncOperation>();
        static HashSet<long> touching = new HashSet<long>();
        static string pendingLoad;
        static string activeScene;
        static int building;
        static bool inFrame;
        static bool loading;

        public static bool QuitRequested { get; internal set; }

        public static string ActiveScene { get { return activeScene ?? ""; } }

        public static IEnumerable<GameObject> Roots
        {
            get
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (GameObject go in objects)
                    if (!go.destroyed && go.transformRef.parentRef == null) roots.Add(go);
                return roots;
            }
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60f - 1e-3f);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            try
            {
                MonoBehaviour[] starts = startQueue.ToArray();
                startQueue.Clear();
                foreach (MonoBehaviour mb in starts)
                {
                    if (mb.started || !mb.enabledOn || mb.destroyed) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }

                Coroutines.RunFixedSteps();
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (mb.started && mb.enabledOn && !mb.destroyed) Call(mb, "Update");

                Coroutines.ResumeAll();

                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (mb.started && mb.enabledOn && !mb.destroyed) Call(mb, "LateUpdate");
                // OnGUI runs once per frame here, unlike Unity, which calls it at least twice a
                // frame (a layout pass and a repaint) and again for each input event.
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (mb.started && mb.enabledOn && !mb.destroyed) Call(mb, "OnGUI");

                // Triggers are checked once per frame after OnGUI, unlike Unity, which sends
                // trigger messages from its physics step, after FixedUpdate and before Update.
                CheckTriggers();
                RunInvocations();

                ProcessDestroys();
                AdvanceLoads();
                if (pendingLoad != null)
                {
                    string name = pendingLoad;
                    pendingLoad = null;
                    LoadNow(name);
                }
            }
            finally
            {
                inFrame = false;
            }
            Time.Advance();
            Input.EndFrame();
            GUILayout.EndFrame();
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            pendingWake = new List<MonoBehaviour>();
            startQueue = new List<MonoBehaviour>();
            destroyQueue = new List<Object>();
            invocations = new List<Invocation>();
            loads = new List<AsyncOperation>();
            touching = new HashSet<long>();
            pendingLoad = null;
            activeScene = null;
            building = 0;
            inFrame = false;
            loading = false;
            Coroutines.Clear();
            SceneManager.ClearHandlers();
            Time.Restart();
            Input.Clear();
            Random.Reseed();
            PlayerPrefs.Drop();
            QuitRequested = false;
        }

        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject root in Roots)
            {
                GameObject found = FindBelow(root, parts, 0);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindBelow(GameObject go, string[] parts, int index)
        {
            if (go.name != parts[index]) return null;
            if (index == parts.Length - 1) return go;
            foreach (Transform child in go.transformRef.children)
            {
                GameObject found = FindBelow(child.gameObjectRef, parts, index + 1);
                if (found != null) return found;
            }
            return null;
        }

        public static void Building(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building > 0) return;
            List<MonoBehaviour> wake = pendingWake;
            pendingWake = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in wake)
                if (!mb.destroyed && mb.gameObjectRef.activeInHierarchy) Wake(mb);
        }

        // ---- objects and components

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed) yield return go;
        }

        internal static void ObjectCreated(GameObject go) { objects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours.Add(mb);
            if (building > 0) pendingWake.Add(mb);
            else if (c.gameObjectRef.activeInHierarchy) Wake(mb);
        }

        // Awake (first time), then OnEnable if enabled; Start is queued for the next frame.
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.destroyed || !mb.enabledFlag || mb.enabledOn || !mb.gameObjectRef.activeInHierarchy) return;
            mb.enabledOn = true;
            Call(mb, "OnEnable");
            if (!mb.started) startQueue.Add(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledOn) return;
            mb.enabledOn = false;
            Call(mb, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go)
        {
            if (go.activeInHierarchy) Activate(go); else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (building > 0) pendingWake.Add(mb); else Wake(mb);
            }
            foreach (Transform child in go.transformRef.children.ToArray())
                if (child.gameObjectRef.activeSelfFlag) Activate(child.gameObjectRef);
        }

        // Deactivation stops the coroutines of the object's behaviours.
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                Disable(mb);
                Coroutines.StopAll(mb);
            }
            foreach (Transform child in go.transformRef.children.ToArray())
                if (child.gameObjectRef.activeSelfFlag) Deactivate(child.gameObjectRef);
        }

        // Behaviour.enabled changed. Coroutines keep running (Unity stops them only on deactivation or destroy).
        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.destroyed || mb.gameObjectRef == null || !mb.gameObjectRef.activeInHierarchy) return;
            if (!mb.enabledFlag) Disable(mb);
            else if (building > 0) pendingWake.Add(mb);
            else Wake(mb);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).gameObjectRef;
            if ((object)go == null) return;
            if (go.transformRef.parentRef != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.keepOnLoad = true;
        }

        // ---- destroy

        internal static void QueueDestroy(Object obj)
        {
            if (obj == null || obj.destroyPending) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            obj.destroyPending = true;
            destroyQueue.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    if (o is GameObject) DestroyObject((GameObject)o);
                    else if (o is Component) DestroyComponent((Component)o);
                    else o.destroyed = true;
                }
                Compact();
            }
        }

        // OnDisable on the enabled behaviours of the whole tree, then OnDestroy on the awoken ones; then the tree is gone.
        static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            List<GameObject> tree = new List<GameObject>();
            Subtree(go, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour) Disable((MonoBehaviour)c);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour) Coroutines.StopAll((MonoBehaviour)c);
                }
            }
            Transform parent = go.transformRef.parentRef;
            if (parent != null) parent.children.Remove(go.transformRef);
        }

        static void Subtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transformRef.children) Subtree(child.gameObjectRef, into);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                if (mb.awoken) Call(mb, "OnDestroy");
                Coroutines.StopAll(mb);
            }
            c.destroyed = true;
            c.gameObjectRef.components.Remove(c);
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // ---- scenes

        internal static void RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                SceneMissing(name);
                return;
            }
            if (inFrame || loading) pendingLoad = name;
            else LoadNow(name);
        }

        internal static AsyncOperation RequestLoadAsync(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                SceneMissing(name);
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            op.sceneName = name;
            loads.Add(op);
            return op;
        }

        static void SceneMissing(string name)
        {
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
        }

        static void AdvanceLoads()
        {
            foreach (AsyncOperation op in loads.ToArray())
            {
                // Progress climbs a fixed 0.3 per frame, unlike Unity, where it follows the real
                // loading: from 0 the frames give 0.3, 0.6, then 0.9 (capped by Math.Min), it then
                // holds at 0.9 while allowSceneActivation is false, and the first later frame with
                // it true loads the scene, sets progress to 1 and isDone.
                if (op.progress < 0.9f)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                    continue;
                }
                if (!op.allowSceneActivation) continue;
                loads.Remove(op);
                LoadNow(op.sceneName);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        static void LoadNow(string name)
        {
            loading = true;
            try
            {
                foreach (GameObject root in Roots)
                    if (!root.keepOnLoad) DestroyObject(root);
                Compact();
                if (activeScene != null) SceneManager.RaiseUnloaded(new Scene(activeScene));
                activeScene = name;
                Building(scenes[name]);
                SceneManager.RaiseLoaded(new Scene(name), LoadSceneMode.Single);
            }
            finally
            {
                loading = false;
            }
        }

        // ---- triggers

        static void CheckTriggers()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    Collider2D col = c as Collider2D;
                    if (col != null && col.enabledFlag) colliders.Add(col);
                }
            }
            HashSet<long> now = new HashSet<long>();
            List<Collider2D> entering = new List<Collider2D>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObjectRef == b.gameObjectRef || !Collider2D.Overlap(a, b)) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    long key = ((long)Math.Min(ia, ib) << 32) | (uint)Math.Max(ia, ib);
                    now.Add(key);
                    if (!touching.Contains(key)) { entering.Add(a); entering.Add(b); }
                }
            touching = now;
            for (int i = 0; i < entering.Count; i += 2)
            {
                SendTrigger(entering[i], entering[i + 1]);
                SendTrigger(entering[i + 1], entering[i]);
            }
        }

        /// <summary>
        /// Only OnTriggerEnter2D is sent, on the first frame a pair overlaps; unlike Unity there is
        /// no OnTriggerStay2D while they keep touching and no OnTriggerExit2D when they part.
        /// </summary>
        static void SendTrigger(Collider2D self, Collider2D other)
        {
            if (self.destroyed) return;
            foreach (Component c in self.gameObjectRef.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !mb.awoken) continue;
                MethodInfo m = Lookup(mb.GetType(), "OnTriggerEnter2D", 1);
                if (m != null) Invoke(mb, m, new object[] { other });
            }
        }

        // ---- InvokeRepeating

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
        {
            Invocation inv = new Invocation();
            inv.target = target;
            inv.method = method;
            inv.due = Time.time + time;
            inv.rate = rate;
            invocations.Add(inv);
        }

        static void RunInvocations()
        {
            foreach (Invocation inv in invocations.ToArray())
            {
                if (inv.target.destroyed) { invocations.Remove(inv); continue; }
                if (Time.time < inv.due) continue;
                if (inv.rate > 0f) inv.due += inv.rate; else invocations.Remove(inv);
                if (!inv.target.gameObjectRef.activeInHierarchy) continue;
                MethodInfo m = Lookup(inv.target.GetType(), inv.method, 0);
                if (m != null) Invoke(inv.target, m, null);
                else Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---- messages

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The most derived declaration of an instance method with that name and parameter count, private ones included.
        static MethodInfo Lookup(Type type, string name, int parameters)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, parameters), out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters) { found = m; break; }
            methods[(type, name, parameters)] = found;
            return found;
        }

        static void Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = Lookup(mb.GetType(), message, 0);
            if (m == null) return;
            object result = Invoke(mb, m, null);
            IEnumerator routine = result as IEnumerator;
            // Any message that returns an IEnumerator starts a coroutine here, unlike Unity, which
            // does this for Start but rejects Awake, Update and LateUpdate as coroutines.
            if (routine != null) mb.StartCoroutine(routine);
        }

        // An exception in a message is logged and the frame goes on, as in Unity.
        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                MethodInfo m = hasValue ? Lookup(mb.GetType(), name, 1) : null;
                if (m != null)
                {
                    Invoke(mb, m, new object[] { value });
                    received = true;
                    continue;
                }
                m = Lookup(mb.GetType(), name, 0);
                if (m != null)
                {
                    Invoke(mb, m, null);
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}
