// Stand-in for the Unity engine's player loop: a fixed 1/30 s frame steps Awake/Start/Update,
// the work posted to the loop's SynchronizationContext, coroutines, the tween hook and pending
// destroys and scene loads. The Player drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> loads = new List<Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>The Player's scene table: builds the named scene's objects, false when unknown.</summary>
        public static Func<string, bool> SceneBuilder;
        /// <summary>Tween engines (HOTween) step here each frame, after coroutines.</summary>
        public static event Action Tweens;
        public static string LoadedScene = "";
        // A counter of hides and prefab instantiations (see FindPath).
        internal static int Seq, PrefabShownAt;
        public static bool QuitRequested;
        static readonly FrameLoopContext context = new FrameLoopContext();

        /// <summary>As Unity's: work posted from another thread (a timer's) runs on the loop, after Update.</summary>
        sealed class FrameLoopContext : System.Threading.SynchronizationContext
        {
            readonly System.Collections.Concurrent.ConcurrentQueue<Action> posted = new System.Collections.Concurrent.ConcurrentQueue<Action>();
            public override void Post(System.Threading.SendOrPostCallback d, object state) { posted.Enqueue(() => d(state)); }
            internal void Run()
            {
                while (posted.TryDequeue(out Action a))
                {
                    try { a(); }
                    catch (Exception ex) { Debug.LogException(ex); }
                }
            }
        }

        internal static IEnumerable<GameObject> Live { get { return live.Where(g => !g.destroyed).ToArray(); } }
        internal static void Register(GameObject go) { live.Add(go); }
        internal static void Unregister(GameObject go) { live.Remove(go); }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            string key = t.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type s = t; s != null && m == null; s = s.BaseType)
                    m = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[key] = m;
            }
            return m;
        }

        /// <summary>Calls an engine message (Awake, Start, Update ...) as Unity does: an exception is logged, the loop goes on.</summary>
        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) mb.Invoke(name, null);
        }

        public static GameObject FindPath(string path, bool makeBlank)
        {
            string[] parts = path.TrimStart('/').Split('/');
            List<GameObject> matches = new List<GameObject>();
            foreach (GameObject g in live.Where(g => !g.destroyed && g.name == parts[parts.Length - 1]))
            {
                Transform t = g.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match) matches.Add(g);
            }
            GameObject active = matches.FirstOrDefault(g => g.activeInHierarchy);
            // A blank hidden before the newest prefab (popup) was made stands for a child of an
            // earlier copy of that prefab: the new copy has its own, shown, so a fresh blank is made.
            if (active != null || !makeBlank || matches.Any(g => !g.blank || g.hiddenAt > PrefabShownAt)) return active;
            // Nothing made this name: it is scene art, stood in for by a blank object.
            Transform parent = null;
            GameObject made = null;
            foreach (string part in parts)
            {
                made = parent == null ? FindPath(part, false) : parent.Find(part).gameObject;
                if (made == null) made = CreateBlank(part);
                parent = made.transform;
            }
            return made;
        }

        /// <summary>The prefabs instantiated and shown now (popups, effects), for the Player's screen.</summary>
        public static IEnumerable<GameObject> ShownPrefabs { get { return Live.Where(g => g.prefab && g.activeInHierarchy); } }

        internal static GameObject CreateBlank(string name) { return new GameObject(name) { blank = true }; }

        internal static void QueueDestroy(Object obj, float t) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void QueueLoad(string scene, bool additive, AsyncOperation op)
        {
            loads.Add(() =>
            {
                if (!additive)
                {
                    foreach (GameObject g in live.Where(g => g.transform.parent == null && !g.keep).ToArray()) g.DestroyNow();
                    Time.levelStart = Time.time;
                }
                LoadedScene = scene;
                Debug.Log("[scene] " + (additive ? "add " : "load ") + scene);
                if (SceneBuilder == null || !SceneBuilder(scene)) Debug.LogError("Scene '" + scene + "' is not in the scene table");
                if (op != null) op.isDone = true;
            });
        }

        /// <summary>Calls the [RuntimeInitializeOnLoadMethod] static methods of an assembly, as Unity does at load.</summary>
        public static void InitializeOnLoad(Assembly assembly)
        {
            foreach (MethodInfo m in assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) m.Invoke(null, null);
        }

        /// <summary>Loads a scene at once (the Player's start).</summary>
        public static void LoadNow(string scene, bool additive)
        {
            QueueLoad(scene, additive, null);
            RunLoads();
        }

        static void RunLoads()
        {
            while (loads.Count > 0)
            {
                Action a = loads[0];
                loads.RemoveAt(0);
                a();
            }
        }

        /// <summary>Steps one frame of 1/30 s.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            System.Threading.SynchronizationContext.SetSynchronizationContext(context);
            foreach (GameObject g in live.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.destroyed || !mb.enabled || mb.started) continue;
                    mb.DoAwake();
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (string message in new[] { "Update", "LateUpdate" })
                foreach (MonoBehaviour mb in Behaviours())
                    if (mb.started && mb.enabled) Call(mb, message);
            context.Run();
            foreach (MonoBehaviour mb in Behaviours())
                foreach (Coroutine c in mb.routines.ToArray()) Resume(c, false);
            foreach (MonoBehaviour mb in Behaviours())
                foreach (Coroutine c in mb.routines.ToArray()) Resume(c, true);
            Tweens?.Invoke();
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                destroys.Remove(d);
                d.Key.DestroyNow();
            }
            RunLoads();
            Input.EndFrame();
        }

        /// <summary>Sends an application message (OnApplicationPause ...) to every active behaviour that defines it, as Unity does.</summary>
        public static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in Behaviours().ToArray())
                if (FindMethod(mb.GetType(), message) != null) mb.Invoke(message, arg);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return live.ToArray().Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).Where(mb => !mb.destroyed);
        }
        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.waitingOn)
            {
                case null: return !endOfFrame;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= co.until - 0.0001f;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return !endOfFrame;
            }
        }

        static void Resume(Coroutine c, bool endOfFrame)
        {
            if (c.done || !Ready(c, endOfFrame)) return;
            Advance(c);
        }

        internal static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0 && !c.done)
            {
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); more = false; c.stack.Clear(); }
                if (!more) { if (c.stack.Count > 0) c.stack.Pop(); c.waitingOn = null; continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
                c.waitingOn = y;
                return;
            }
            c.done = true;
            c.owner.routines.Remove(c);
        }

        /// <summary>Forgets every object (tests start from nothing).</summary>
        public static void Reset()
        {
            foreach (GameObject g in live.ToArray()) g.DestroyNow();
            live.Clear(); destroys.Clear(); loads.Clear();
            LoadedScene = ""; QuitRequested = false;
            Time.Reset();
        }
    }
}
