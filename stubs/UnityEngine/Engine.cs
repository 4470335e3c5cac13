// Part of the stand-in for the Unity engine: Engine (stand-in only, not Unity API) runs scene builds, the lifecycle and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal class SceneData
    {
        internal string name;
        internal bool loaded = true;
    }

    // Scene rule of the stand-in: a root object made while a scene is built (BuildScene) belongs to that scene;
    // a root made at any other time belongs to no scene (prefabs, runtime roots: found by Find while active, never unloaded).
    // A child belongs to the scene of its root; SetParent(null) keeps the scene the object was in.
    public static class Engine
    {
        class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string name;
            internal double due;
            internal long seq;
        }

        class DestroyEntry
        {
            internal Object obj;
            internal double due;
        }

        class LoadEntry
        {
            internal string name;
            internal bool single;
            internal AsyncOperation op;
        }

        internal static int frame;
        // The engine clock, kept in double so that sums of steps do not drift.
        internal static double clock;
        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<SceneData> scenes = new List<SceneData>();
        static Dictionary<string, Action> registered = new Dictionary<string, Action>();
        static SceneData building;
        static List<Component> pending = new List<Component>();
        static List<InvokeEntry> invokes = new List<InvokeEntry>();
        static long invokeSeq;
        static List<DestroyEntry> destroys = new List<DestroyEntry>();
        static List<LoadEntry> loads = new List<LoadEntry>();
        static List<AsyncOperation> unloads = new List<AsyncOperation>();
        static Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // Builds scene `name` now; root objects created during `build` belong to it. When build returns,
        // Awake then OnEnable run for the components made during it (if active in hierarchy), in creation order.
        public static void BuildScene(string name, Action build)
        {
            SceneData data = new SceneData();
            data.name = name;
            scenes.Add(data);
            SceneData outerScene = building;
            List<Component> outerPending = pending;
            building = data;
            pending = new List<Component>();
            List<Component> made = pending;
            try
            {
                build();
            }
            finally
            {
                building = outerScene;
                pending = outerPending;
            }
            foreach (Component c in made)
            {
                c.pending = false;
                Activate(c);
            }
        }

        // SceneManager.LoadSceneAsync(name) builds the scene with `build` at the next frame.
        public static void RegisterScene(string name, Action build)
        {
            registered[name] = build;
        }

        // Marks a parentless object as a prefab: an asset outside the scenes that Instantiate copies.
        public static void Prefab(GameObject go)
        {
            go.prefab = true;
        }

        // Advances the engine clock and runs one frame: keys, scene loads, Start, Update, tweens, coroutines, Invokes, destroys.
        public static void Step(float seconds)
        {
            // This frame sends only the Start and Update messages; Unity's FixedUpdate, LateUpdate
            // and OnGUI are never sent by this loop.
            frame++;
            Time.deltaTime = seconds;
            clock += seconds;
            Input.NextFrame();
            RunLoads();
            MonoBehaviour[] now = behaviours.ToArray();
            foreach (MonoBehaviour b in now)
            {
                if (b.enabledState && !b.started && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in now)
            {
                if (b.enabledState && b.started && !b.destroyed)
                {
                    Send(b, "Update");
                }
            }
            LeanTween.Run();
            Coroutines.Run();
            RunInvokes();
            RunDestroys();
        }

        // Forgets every scene, object, registration, coroutine, Invoke and tween at once (no messages); clock, keys,
        // EventSystem.current and the PlayerPrefs cache start again.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            scenes.Clear();
            registered.Clear();
            building = null;
            pending = new List<Component>();
            invokes.Clear();
            destroys.Clear();
            loads.Clear();
            unloads.Clear();
            Coroutines.running.Clear();
            LeanTween.Clear();
            Input.Clear();
            PlayerPrefs.Forget();
            EventSystems.EventSystem.current = null;
            frame = 0;
            clock = 0;
            Time.deltaTime = 0f;
        }

        // A due time counts as reached within a microsecond (steps such as 0.1 s do not add up exactly).
        internal static bool Reached(double due)
        {
            return clock + 1e-6 >= due;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            // Outside a build this sets no scene, so a runtime root survives every unload; in
            // Unity a new root joins the active scene and is destroyed when that scene unloads,
            // unless it is marked DontDestroyOnLoad.
            go.scene = building;
        }

        internal static void Attached(Component c)
        {
            if (c is MonoBehaviour)
            {
                behaviours.Add((MonoBehaviour)c);
            }
        }

        // A new component: during a scene build it waits for the build's end, else it wakes at once.
        internal static void Created(Component c)
        {
            if (building != null)
            {
                c.pending = true;
                pending.Add(c);
            }
            else
            {
                Activate(c);
            }
        }

        // Alive objects of loaded scenes and of no scene, in creation order.
        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (go.destroyed)
                {
                    continue;
                }
                SceneData s = go.transform.root.gameObject.scene;
                if (s == null || s.loaded)
                {
                    yield return go;
                }
            }
        }

        internal static void Activate(Component c)
        {
            if (c.destroyed || c.pending || (object)c.go == null || !c.go.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !c.enabledState && !c.destroyed && c.go.activeInHierarchy)
            {
                c.enabledState = true;
                Send(c, "OnEnable");
            }
        }

        static void Deactivate(Component c)
        {
            if (c.enabledState)
            {
                c.enabledState = false;
                Send(c, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.destroyed || (object)b.go == null)
            {
                return;
            }
            if (b.enabled)
            {
                Activate(b);
            }
            else
            {
                Deactivate(b);
            }
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            bool after = go.activeInHierarchy;
            if (before != after)
            {
                Walk(go, after);
            }
        }

        static void Walk(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (on)
                {
                    Activate(c);
                }
                else
                {
                    Deactivate(c);
                    Coroutines.StopAll(c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Walk(child.gameObject, on);
                }
            }
        }

        // A message (Awake, Start, Update, ...) by name: public or not, declared on the class or a base class.
        internal static MethodInfo FindMessage(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!messages.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                messages[type] = byName;
            }
            MethodInfo m;
            if (!byName.TryGetValue(name, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                byName[name] = m;
            }
            return m;
        }

        internal static void Send(Component c, string name)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null)
            {
                return;
            }
            MethodInfo m = FindMessage(c.GetType(), name);
            if (m != null)
            {
                Call(b, m);
            }
        }

        static void Call(MonoBehaviour b, MethodInfo m)
        {
            object result;
            try
            {
                result = m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return;
            }
            if (result is IEnumerator)
            {
                b.StartCoroutine((IEnumerator)result);
            }
        }

        internal static void LogException(Exception e)
        {
            Debug.LogError(e.ToString());
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time)
        {
            InvokeEntry e = new InvokeEntry();
            e.owner = owner;
            e.name = name;
            e.due = clock + time;
            e.seq = invokeSeq++;
            invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            invokes.RemoveAll(delegate(InvokeEntry e) { return ReferenceEquals(e.owner, owner); });
        }

        // Due Invokes in order of due time; Invokes of destroyed components are dropped.
        static void RunInvokes()
        {
            List<InvokeEntry> due = new List<InvokeEntry>();
            foreach (InvokeEntry e in invokes)
            {
                if (Reached(e.due))
                {
                    due.Add(e);
                }
            }
            due.Sort(delegate(InvokeEntry a, InvokeEntry b) { return a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq); });
            foreach (InvokeEntry e in due)
            {
                if (!invokes.Contains(e))
                {
                    continue;
                }
                invokes.Remove(e);
                if (e.owner.destroyed)
                {
                    continue;
                }
                MethodInfo m = FindMessage(e.owner.GetType(), e.name);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                }
                else
                {
                    Call(e.owner, m);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            DestroyEntry e = new DestroyEntry();
            e.obj = obj;
            e.due = clock + t;
            destroys.Add(e);
        }

        static void RunDestroys()
        {
            bool any = false;
            while (true)
            {
                DestroyEntry next = null;
                foreach (DestroyEntry e in destroys)
                {
                    if (Reached(e.due))
                    {
                        next = e;
                        break;
                    }
                }
                if (next == null)
                {
                    break;
                }
                destroys.Remove(next);
                DestroyNow(next.obj);
                any = true;
            }
            if (any)
            {
                objects.RemoveAll(delegate(GameObject go) { return go.destroyed; });
                behaviours.RemoveAll(delegate(MonoBehaviour b) { return b.destroyed; });
            }
            foreach (AsyncOperation op in unloads)
            {
                op.done = true;
            }
            unloads.Clear();
        }

        // OnDisable then OnDestroy (for components that woke), children too; the object leaves its parent and scene.
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            Component single = obj as Component;
            if (single != null)
            {
                if (single is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + single.name + "'.");
                    return;
                }
                Deactivate(single);
                if (single.awoken)
                {
                    Send(single, "OnDestroy");
                }
                single.destroyed = true;
                Coroutines.StopAll(single);
                if ((object)single.go != null)
                {
                    single.go.components.Remove(single);
                }
                return;
            }
            GameObject go = (GameObject)obj;
            List<GameObject> tree = new List<GameObject>();
            Subtree(go, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    Deactivate(c);
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c.awoken && !c.destroyed)
                    {
                        Send(c, "OnDestroy");
                    }
                }
            }
            Transform parent = go.transform.parentTransform;
            if ((object)parent != null)
            {
                parent.children.Remove(go.transform);
            }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    Coroutines.StopAll(c);
                }
            }
        }

        static void Subtree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Subtree(child.gameObject, tree);
            }
        }

        internal static AsyncOperation Load(string name, bool single)
        {
            if (!registered.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return null;
            }
            LoadEntry e = new LoadEntry();
            e.name = name;
            e.single = single;
            e.op = new AsyncOperation();
            loads.Add(e);
            return e.op;
        }

        static void RunLoads()
        {
            LoadEntry[] now = loads.ToArray();
            loads.Clear();
            foreach (LoadEntry e in now)
            {
                if (e.single)
                {
                    foreach (SceneData s in scenes.ToArray())
                    {
                        Unload(s);
                    }
                }
                BuildScene(e.name, registered[e.name]);
                e.op.done = true;
            }
        }

        // The scene stops being loaded at once; its roots are destroyed at the end of the frame.
        internal static AsyncOperation Unload(SceneData s)
        {
            AsyncOperation op = new AsyncOperation();
            s.loaded = false;
            scenes.Remove(s);
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && (object)go.transform.parentTransform == null && go.scene == s)
                {
                    QueueDestroy(go, 0f);
                }
            }
            unloads.Add(op);
            return op;
        }
    }
}
