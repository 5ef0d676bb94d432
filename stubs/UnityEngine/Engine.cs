// Stand-in for the Unity engine's player loop, not Unity itself: frames of fixed length, messages
// looked up by name as Unity does, coroutines, Invoke, scaled time and scene loads. Engine is the
// host's side: the player (example/Player) builds the scenes and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Length of one frame in seconds, before Time.timeScale.</summary>
        public const float frameTime = 0.02f;

        /// <summary>Builds the named scene's objects; a scene it has nothing for stays empty.</summary>
        public static Action<string> sceneBuilder;
        public static bool quitRequested;
        internal static int frameCount;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static double time;
        /// <summary>Unscaled seconds since the start, which Time.timeScale does not stop.</summary>
        internal static double realtime;
        internal static string activeScene = "";
        internal static string pendingScene;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
            public double untilReal;
            public AsyncOperation operation;
        }

        private class Call
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        private static List<Routine> routines = new List<Routine>();
        private static List<Call> calls = new List<Call>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        /// <summary>The objects of the active scene that are active, prefabs left out.</summary>
        public static List<GameObject> Objects
        {
            get { return objects.FindAll(go => go.activeInHierarchy); }
        }

        /// <summary>Forgets every object, time, input and loaded preference, as a fresh start does.</summary>
        public static void Reset()
        {
            Unload("");
            time = 0;
            realtime = 0;
            frameCount = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            quitRequested = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Input.location = new LocationService();
            Input.EndFrame();
            PlayerPrefs.Unload();
        }

        /// <summary>Loads the first scene and gives the application focus, as a start does.</summary>
        public static void Start(string scene)
        {
            Load(scene);
            Broadcast("OnApplicationFocus", true);
        }

        public static void Step()
        {
            frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;
            realtime += frameTime;
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour mb in live)
            {
                if (mb.awoken && !mb.started && Runs(mb))
                {
                    mb.started = true;
                    IEnumerator body = Send(mb, "Start") as IEnumerator;
                    if (body != null) StartRoutine(mb, body);
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (mb.started && Runs(mb)) Send(mb, "FixedUpdate");
            }
            foreach (MonoBehaviour mb in live)
            {
                if (mb.started && Runs(mb)) Send(mb, "Update");
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (!r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                // A web request started in an earlier frame has answered by this one: the frame
                // lasts until it has, as on a fast network.
                if (frameCount > r.frame && time + 1e-6 >= r.until && realtime + 1e-6 >= r.untilReal && (r.operation == null || r.operation.Wait())) Advance(r);
            }
            foreach (Call c in calls.ToArray())
            {
                if (c.owner.gameObject.destroyed) { calls.Remove(c); continue; }
                if (time + 1e-6 >= c.due)
                {
                    calls.Remove(c);
                    Send(c.owner, c.method);
                }
            }
            if (pendingScene != null) Load(pendingScene);
            Input.EndFrame();
        }

        /// <summary>Runs frames for that many seconds at the frame length.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < (int)Math.Round(seconds / frameTime); i++) Step();
        }

        /// <summary>Sends a message to every behaviour of the active objects, as the host sends OnApplicationPause.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours()) Send(mb, message, args);
        }

        /// <summary>
        /// Calls the method of that name on the component's class or, failing that, its base classes,
        /// whatever its access. An exception is logged and the frame goes on, as in Unity.
        /// </summary>
        public static object Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo m = Message(target.GetType(), message, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException, m.DeclaringType.Name + "." + message);
                return null;
            }
        }

        /// <summary>The method that a message of that name reaches on the class, looked up once a class.</summary>
        private static MethodInfo Message(Type type, string message, int argCount)
        {
            string key = type.FullName + "." + message + "/" + argCount;
            MethodInfo found;
            if (messages.TryGetValue(key, out found)) return found;
            for (Type t = type; t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            messages[key] = found;
            return found;
        }

        internal static void Awake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.awoken || !c.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            if (body == null) return null;
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        internal static void StopRoutines(GameObject go)
        {
            routines.RemoveAll(r => r.owner.gameObject == go);
        }

        internal static void Later(MonoBehaviour owner, string method, float seconds)
        {
            calls.Add(new Call { owner = owner, method = method, due = time + seconds });
        }

        internal static void LoadLater(string scene)
        {
            pendingScene = scene;
        }

        private static void Load(string scene)
        {
            Unload(scene);
            if (sceneBuilder != null) sceneBuilder(scene);
        }

        /// <summary>The scene's objects go, with their coroutines and pending Invokes.</summary>
        private static void Unload(string nextScene)
        {
            pendingScene = null;
            foreach (GameObject go in objects) go.destroyed = true;
            objects = new List<GameObject>();
            routines.Clear();
            calls.Clear();
            activeScene = nextScene;
        }

        private static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(r);
                LogException(e, r.owner.GetType().Name + " coroutine");
                return;
            }
            r.frame = frameCount;
            r.until = 0;
            r.untilReal = 0;
            r.operation = r.body.Current as AsyncOperation;
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            if (wait != null) r.until = time + wait.seconds;
            WaitForSecondsRealtime real = r.body.Current as WaitForSecondsRealtime;
            if (real != null) r.untilReal = realtime + real.seconds;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return mb.enabled && mb.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
                }
            }
            return list;
        }

        private static void LogException(Exception e, string where)
        {
            Debug.Log(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Waits unscaled seconds, so it ends while Time.timeScale is 0.</summary>
    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        private readonly System.Threading.ManualResetEvent done = new System.Threading.ManualResetEvent(false);

        public bool isDone
        {
            get { return done.WaitOne(0); }
            internal set { if (value) done.Set(); }
        }

        internal bool Wait()
        {
            return done.WaitOne(15000);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadLater(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}
