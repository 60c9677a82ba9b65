// Stand-in for the Unity engine (UnityEngine): a plain object model with Unity's fake null, a fixed-step
// frame loop, scenes and prefabs that the host registers in code, Resources and PlayerPrefs. It draws
// nothing; the host (example/, tests/) drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject from Resources.Load can be copied here, and the copy is built
            // fresh by its registered factory, so changes made to the loaded object are not
            // carried over. Unity clones any object with its current state.
            return (T)(Object)EngineHost.Instantiate(original as GameObject);
        }

        // Like Unity, the object goes at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                EngineHost.toDestroy.Add(obj);
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineHost.objects.ToList())
            {
                if (go.activeInHierarchy && go.GetComponent(type) is Object found)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> factory;
        private bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "GameObject") : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            if (inScene)
            {
                EngineHost.objects.Add(this);
            }
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            // No OnEnable or OnDisable is ever called in this stub, unlike Unity, which calls them
            // when an object is activated or deactivated.
            EngineHost.Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.Attach(this);
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineHost.behaviours.Add(behaviour);
            }
            EngineHost.Awaken(this);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return GetComponent(typeof(T)) as T;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        // Calls the named method, public or not, on every behaviour of this object that has one.
        public void SendMessage(string methodName, object value = null)
        {
            // When no component has the method, nothing happens here. Unity by default logs an
            // error that the message has no receiver.
            foreach (Component c in components.ToList())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null && !c.destroyed)
                {
                    EngineHost.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        internal void Attach(GameObject go)
        {
            gameObject = go;
            // The name is copied once, so renaming the GameObject later leaves this component's
            // name behind. In Unity a component's name is always its GameObject's name.
            name = go.name;
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            // An unknown method name does nothing when the timer comes due. Unity logs that the
            // method couldn't be called.
            EngineHost.timers.Add(new EngineHost.Timer { owner = this, method = methodName, due = EngineHost.time + time, rate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.timers.Add(new EngineHost.Timer { owner = this, method = methodName, due = EngineHost.time + time, rate = repeatRate });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            EngineHost.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        // Without rotation or scale, a world position is the parents' positions added up.
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Keeps the world position, as Unity does.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
            EngineHost.Awaken(gameObject);
        }

        public Transform Find(string childName)
        {
            // Only a direct child's exact name matches here. Unity's Transform.Find also takes a
            // path such as "a/b" through grandchildren.
            return children.FirstOrDefault(c => c.gameObject.name == childName && !c.destroyed);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            // Only the position turns, by rotating the offset about the axis through point. For
            // example, point zero, axis z, angle 90 and position (1, 0, 0) give cross (0, 1, 0),
            // dot 0 and the result (0, 1, 0). Unity also turns the object's rotation, which this
            // stub does not have.
            Vector3 k = axis.normalized;
            Vector3 v = position - point;
            double a = angle * Math.PI / 180;
            float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
            Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
            float dot = k.x * v.x + k.y * v.y + k.z * v.z;
            position = point + v * cos + cross * sin + k * (dot * (1 - cos));
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// Only an exact zero length gives zero here. Unity also gives zero for lengths below a
        /// small epsilon.
        /// </summary>
        public Vector3 normalized => magnitude == 0 ? zero : this * (1 / magnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);

        /// <summary>
        /// t is not clamped here, so t = 2 lands past b. Unity's Vector3.Lerp clamps t to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 here, one fixed step per Frame. In Unity it is the real, varying length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => EngineHost.deltaTime;
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            // A seed repeats this stub's own System.Random sequence, not the numbers Unity gives
            // for the same seed.
            rng = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Rigidbody2D : Component
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal Coroutine waitFor;
        internal bool done;

        // Runs until the next yield that has to wait.
        internal void Step()
        {
            while (!done)
            {
                if (owner == null || !owner.gameObject.activeInHierarchy)
                {
                    done = true;
                    return;
                }
                if (EngineHost.time < resumeAt || (waitFor != null && !waitFor.done))
                {
                    return;
                }
                waitFor = null;
                try
                {
                    done = !routine.MoveNext();
                }
                catch (Exception e)
                {
                    EngineHost.Report(e);
                    done = true;
                }
                if (done)
                {
                    return;
                }
                switch (routine.Current)
                {
                    case WaitForSeconds wait:
                        resumeAt = EngineHost.time + wait.seconds;
                        return;
                    case Coroutine other:
                        waitFor = other;
                        continue;
                    // Any other yielded value, an AsyncOperation included, waits just one frame
                    // here. Unity waits on an AsyncOperation until it is done.
                    default:
                        resumeAt = EngineHost.time + EngineHost.deltaTime / 2;
                        return;
                }
            }
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // A prefab is what the host registered under the path; art and sound are blank placeholders.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                // Each Load of a prefab makes a new shell object, so two loads of one path are not
                // equal. Unity returns the same asset each time.
                return EngineHost.prefabs.TryGetValue(path, out Func<GameObject> make)
                    ? (T)(Object)new GameObject(path, false) { factory = make }
                    : null;
            }
            // For other types, any path gives a blank asset, even a path that was never
            // registered. Unity gives null for a path it does not have.
            if (!loaded.TryGetValue(typeof(T).Name + path, out Object asset))
            {
                asset = (Object)Activator.CreateInstance(typeof(T));
                asset.name = path;
                loaded[typeof(T).Name + path] = asset;
            }
            return asset as T;
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        internal static string file;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue("i" + key, out string v) ? int.Parse(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue("f" + key, out string v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue("s" + key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set("i" + key, value.ToString());
        public static void SetFloat(string key, float value) => Set("f" + key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set("s" + key, value);

        private static void Set(string key, string value)
        {
            values[key] = value;
            Write();
        }

        internal static void Read()
        {
            values.Clear();
            if (file != null && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] kv = line.Split('\t');
                    values[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
                }
            }
        }

        private static void Write()
        {
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
            }
        }
    }

    /// <summary>
    /// The host's side of the stand-in: scenes and prefabs built in code, the fixed-step frame loop
    /// (Awake, Start, Update, Invoke, coroutines, tweens, destruction, scene loads) and the prefs file.
    /// </summary>
    public static class EngineHost
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        public const float deltaTime = 0.02f;
        public static float time { get; private set; }
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static string pendingScene;
        private static int building;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabs[path] = build;

        // Where PlayerPrefs are kept between starts; null keeps them in memory only.
        public static void UsePrefsFile(string path)
        {
            PlayerPrefs.file = path;
            PlayerPrefs.Read();
        }

        // Destroys everything and forgets scenes, prefabs and prefs: a fresh engine for the next run.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                Kill(go);
            }
            objects.Clear();
            behaviours.Clear();
            timers.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            prefabs.Clear();
            scenes.Clear();
            Errors.Clear();
            pendingScene = null;
            PlayerPrefs.file = null;
            PlayerPrefs.values.Clear();
            time = 0;
            DG.Tweening.DOTween.tweens.Clear();
        }

        internal static void LoadScene(string name) => pendingScene = name;

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        public static void Frame()
        {
            time += deltaTime;
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!b.destroyed && b.awoken && !b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    CallByName(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!b.destroyed && b.started && b.gameObject.activeInHierarchy)
                {
                    CallByName(b, "Update");
                }
            }
            foreach (Timer t in timers.ToList())
            {
                if (t.owner == null)
                {
                    timers.Remove(t);
                }
                else if (time >= t.due)
                {
                    if (t.rate < 0)
                    {
                        timers.Remove(t);
                    }
                    t.due += t.rate;
                    CallByName(t.owner, t.method);
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Tick(deltaTime);
            Flush();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject go in objects.ToList())
                {
                    Object.Destroy(go);
                }
                Flush();
                Build(name);
            }
        }

        // Runs frames for the given seconds of game time.
        public static void Run(float seconds)
        {
            float end = time + seconds - deltaTime / 2;
            while (time < end)
            {
                Frame();
            }
        }

        // Builds a registered scene with no Awake until all of it stands, then wakes it.
        public static void Build(string name)
        {
            building++;
            scenes[name]();
            building--;
            foreach (GameObject go in objects.ToList())
            {
                Awaken(go);
            }
        }

        internal static GameObject Instantiate(GameObject original)
        {
            building++;
            GameObject copy = original.factory();
            building--;
            Awaken(copy);
            return copy;
        }

        internal static void Awaken(GameObject go)
        {
            if (building > 0 || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    CallByName(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Awaken(child.gameObject);
            }
        }

        private static void Flush()
        {
            foreach (Object o in toDestroy.ToList())
            {
                if (o is GameObject go)
                {
                    go.transform.parent?.children.Remove(go.transform);
                    Kill(go);
                }
                else if (o is Component c && !(c is Transform))
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            toDestroy.Clear();
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(g => g.destroyed);
        }

        private static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Kill(child.gameObject);
            }
        }

        private static void CallByName(Component c, string method)
        {
            // Only a parameterless method is found, and its result is dropped. An IEnumerator
            // Start, which Unity runs as a coroutine, returns an iterator here whose body never
            // runs.
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null)
            {
                Call(c, m, null);
            }
        }

        // Like Unity, an exception in a script is reported and the loop goes on.
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        public static void Report(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is built at the end of the frame, after the old one is destroyed.
        public static void LoadScene(string sceneName)
        {
            EngineHost.LoadScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // Same as LoadScene here: the scene is swapped at the end of this frame. Unity loads
            // it in the background over several frames and reports progress through the
            // AsyncOperation.
            EngineHost.LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}
