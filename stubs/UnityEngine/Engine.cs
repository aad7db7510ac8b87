// Stand-in for Unity's player loop, the part of the engine that the host runs: scenes registered
// by name and built again on load, prefabs kept out of the running scene, and each frame Awake,
// Start, FixedUpdate with the physics messages, Update, coroutines and the end-of-frame Destroy.
// An exception in a message is printed as an error and the loop goes on, as Unity logs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // The running scene's objects; prefabs are not among them.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(Object target, float time)> destroying = new List<(Object, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static string sceneToLoad;
        static AsyncOperation loadOperation;
        static float physicsTime;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float wakeTime;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Destroys the running scene and builds the named one; Awake runs once it is all built.
        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects.ToList())
                Kill(g);
            routines.Clear();
            destroying.Clear();
            Physics.touching.Clear();
            loading = true;
            scenes[name]();
            loading = false;
            foreach (GameObject g in objects.ToList())
                Wake(g);
        }

        public static void MakePrefab(GameObject prefab)
        {
            foreach (GameObject g in prefab.Tree())
                objects.Remove(g);
        }

        // Runs one frame of 1/60 s.
        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = 1f / 60f;
            float frameTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += frameTime;
            foreach (MonoBehaviour behaviour in Behaviours())
                Ready(behaviour);
            physicsTime += frameTime;
            while (physicsTime >= Time.fixedDeltaTime)
            {
                physicsTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = frameTime;
            Send("Update");
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                    routines.Remove(routine);
                else if (routine.frame < Time.frameCount && Time.time >= routine.wakeTime)
                    Resume(routine);
            }
            foreach (var entry in destroying.ToList().Where(d => Time.time >= d.time))
            {
                destroying.Remove(entry);
                Kill(entry.target);
            }
            if (sceneToLoad != null)
            {
                LoadScene(sceneToLoad);
                sceneToLoad = null;
                loadOperation.isDone = true;
            }
        }

        internal static AsyncOperation RequestLoad(string name)
        {
            sceneToLoad = name;
            return loadOperation = new AsyncOperation();
        }

        internal static void Destroy(Object target, float delay) => destroying.Add((target, Time.time + delay));

        // Awake for an object tree that joins the running scene while no scene is being built.
        internal static void Created(GameObject root)
        {
            if (!loading && objects.Contains(root))
            {
                foreach (GameObject g in root.Tree())
                    Wake(g);
            }
        }

        static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy)
                return;
            foreach (MonoBehaviour behaviour in g.GetComponents<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        static void Kill(Object target)
        {
            if (!target)
                return;
            if (target is GameObject root)
            {
                foreach (GameObject g in root.Tree().ToList())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
                root.transform.SetParent(null);
            }
            else if (target is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            target.destroyed = true;
        }

        static List<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

        // A behaviour gets messages while it and its object are live, after its Awake and Start.
        static bool Ready(MonoBehaviour behaviour)
        {
            if (behaviour.destroyed || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
                return false;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (!behaviour.started)
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            return true;
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (Ready(behaviour))
                    Call(behaviour, message);
            }
        }

        // Sends a message with one argument to the live behaviours of an object.
        internal static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                if (Ready(behaviour))
                    Call(behaviour, message, argument);
            }
        }

        static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            var key = (behaviour.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            try
            {
                object result = method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : arguments);
                // A Start that returns IEnumerator runs as a coroutine.
                if (result is IEnumerator routine)
                    StartCoroutine(behaviour, routine);
            }
            catch (TargetInvocationException e)
            {
                LogError(behaviour.GetType().Name + "." + message, e.InnerException);
            }
        }

        static void LogError(string where, Exception e) => Console.Error.WriteLine($"error in {where}: {e.GetType().Name}: {e.Message}");

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { owner = owner, body = body });

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits scaled time.
        static void Resume(Routine routine)
        {
            routines.Remove(routine);
            try
            {
                if (!routine.body.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                LogError(routine.owner.GetType().Name + " coroutine", e);
                return;
            }
            routine.frame = Time.frameCount;
            routine.wakeTime = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f);
            routines.Add(routine);
        }
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public bool isDone;
    }

    public enum KeyCode
    {
        Mouse0
    }

    // Set by the host: axes, buttons and keys held by name, and the cursor in pixels.
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        // Each held name with the frame on which it went down.
        static readonly Dictionary<string, int> held = new Dictionary<string, int>();

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void Press(string name) => held.TryAdd(name, Time.frameCount + 1);
        public static void Release(string name) => held.Remove(name);

        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
        public static bool GetButton(string name) => held.ContainsKey(name);
        public static bool GetButtonDown(string name) => held.TryGetValue(name, out int frame) && frame == Time.frameCount;
        // As in Unity's default input, Fire1 also holds the left mouse button.
        public static bool GetKey(KeyCode key) => GetButton(key.ToString()) || key == KeyCode.Mouse0 && GetButton("Fire1");
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static void SetString(string key, string value) => strings[key] = value;
        public static string GetString(string key) => strings.GetValueOrDefault(key, "");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 direction) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class TextAreaAttribute : Attribute { }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Carried out at the end of the frame; the operation is done once the scene is built again.
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoad(sceneName);
    }
}
