// Stand-in for the Unity engine (namespace UnityEngine): not Unity, and no renderer or physics.
// It holds only the members that src/ calls, follows Unity's lifecycle (Awake, OnEnable, Start,
// Update, OnDisable, coroutines, Destroy at the end of the frame) and adds Host, the host side that
// example/ and tests use in place of the Unity player: load a scene, run frames, press a key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool alive { get { return !destroyed; } }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0);
        }

        public static void Destroy(Object obj, float t)
        {
            Host.destroyQueue.Add((obj, Host.clock + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.persistent = true;
        }

        // As in Unity, a destroyed object equals null and is false in a condition.
        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || !b.alive;
            if (b is null) return !a.alive;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Compares references only, so a destroyed object never Equals null here, unlike Unity,
        /// whose Equals treats it as null the way == does.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool persistent;
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { owner = this });
            Host.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { owner = this };
            components.Add(component);
            if (component is MonoBehaviour script && !Host.building && activeInHierarchy)
            {
                script.Wake();
            }
            return component;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (Host.building || was == activeInHierarchy) return;
            foreach (MonoBehaviour script in Scripts())
            {
                if (value) script.Wake(); else script.Sleep();
            }
        }

        // The scripts of this object and of its children whose own flag is on.
        internal IEnumerable<MonoBehaviour> Scripts()
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
                yield return script;
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.active)
                    foreach (MonoBehaviour script in child.gameObject.Scripts())
                        yield return script;
            }
        }

        /// <summary>
        /// Host side: a name, or a "Parent/Child" path; an active match wins over an inactive one.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            var found = Host.objects.Where(g => g.Matches(parts, parts.Length - 1)).ToList();
            // Unity's Find never returns an inactive object; here one is returned when no active
            // object matches.
            return found.FirstOrDefault(g => g.activeInHierarchy) ?? found.FirstOrDefault();
        }

        bool Matches(string[] parts, int i)
        {
            if (name != parts[i]) return false;
            if (i == 0) return true;
            Transform parent = transform.parent;
            return parent != null && parent.gameObject.Matches(parts, i - 1);
        }

        /// <summary>
        /// No tag list is kept, so an undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        /// <summary>
        /// Calls the method of that name on each script of this active object, with the argument
        /// where given; as in Unity, nothing is sent to an inactive object. Host side: a static
        /// method of the script is reached too.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy)
            {
                if (options == SendMessageOptions.RequireReceiver) Debug.Log(name + " is inactive: " + methodName + " not sent");
                return;
            }
            bool received = false;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo method = Host.Method(script.GetType(), methodName);
                if (method == null) continue;
                received = true;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = null;
                if (parameters.Length == 1)
                {
                    Type type = parameters[0].ParameterType;
                    try
                    {
                        // The argument is converted to the parameter's type with
                        // Convert.ChangeType, so a typed int or string can reach a float
                        // parameter; Unity passes the value unconverted.
                        args = new[] { value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type) };
                    }
                    catch (Exception)
                    {
                        Debug.Log(methodName + " takes a " + type.Name + ", not " + value);
                        continue;
                    }
                }
                object result = Host.Invoke(script, method, args);
                // Host side: a returned value is printed, since no caller takes it.
                if (method.ReturnType != typeof(void)) Debug.Log(methodName + " returned " + result);
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        internal override bool alive { get { return !destroyed && owner.alive; } }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform root { get { return parent == null ? this : parent.root; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        /// <summary>
        /// Turns the rotation so that its forward axis (+z) points at the position, with world up.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            double yaw = Math.Atan2(d.x, d.z) / 2;
            double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) / 2;
            rotation = new Quaternion((float)(Math.Cos(yaw) * Math.Sin(pitch)), (float)(Math.Sin(yaw) * Math.Cos(pitch)),
                (float)(-Math.Sin(yaw) * Math.Sin(pitch)), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started, onEnabled;
        internal List<Routine> routines = new List<Routine>();

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Host.Call(this, "Awake");
            }
            if (enabled && !onEnabled && gameObject.activeInHierarchy)
            {
                onEnabled = true;
                Host.Call(this, "OnEnable");
            }
        }

        internal void Sleep()
        {
            foreach (Routine routine in routines) routine.stopped = true;
            routines.Clear();
            if (onEnabled)
            {
                onEnabled = false;
                Host.Call(this, "OnDisable");
            }
        }

        /// <summary>
        /// Runs the routine at once up to its first yield; null resumes it next frame, and
        /// WaitForSeconds after that much scaled time.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing here, unlike Unity, which returns a Coroutine.
            StartRoutine(routine, null);
        }

        /// <summary>
        /// Starts this script's coroutine method of that name; only a routine started by name can
        /// be stopped by name.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            StartRoutine((IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null), methodName);
        }

        void StartRoutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return;
            }
            Routine started = new Routine { enumerator = routine, methodName = methodName };
            routines.Add(started);
            Step(started);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            StopRoutines(r => r.enumerator == routine);
        }

        public void StopCoroutine(string methodName)
        {
            StopRoutines(r => r.methodName == methodName);
        }

        void StopRoutines(Func<Routine, bool> which)
        {
            foreach (Routine running in routines.Where(which).ToList())
            {
                running.stopped = true;
                routines.Remove(running);
            }
        }

        internal void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.enumerator.MoveNext();
            }
            catch (Exception e)
            {
                Host.Report(e);
                more = false;
            }
            if (!more || routine.stopped)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = Time.frameCount;
            // Any yielded value other than WaitForSeconds resumes the routine next frame, unlike
            // Unity, where a yielded IEnumerator or Coroutine is waited on until it ends.
            WaitForSeconds wait = routine.enumerator.Current as WaitForSeconds;
            routine.wakeAt = wait == null ? 0 : Host.clock + wait.seconds;
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    internal class Routine
    {
        public IEnumerator enumerator;
        public string methodName;
        public int frame;
        public double wakeAt;
        public bool stopped;

        public bool due { get { return !stopped && Time.frameCount > frame && Host.clock + 1e-6 >= wakeAt; } }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            // Parameters are only stored, never read; nothing animates.
            bools[name] = value;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even with no clip or on a disabled source, unlike
        /// Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public void SetTexture(string name, Texture value)
        {
            // Only _MainTex is kept; any other texture property name is ignored, unlike Unity,
            // which stores each one.
            if (name == "_MainTex") mainTexture = value;
        }
    }

    public class AudioClip : Object { }

    public class Texture : Object { }

    public class Sprite : Object { }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString()
        {
            return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")";
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color black { get { return new Color { a = 1 }; } }
    }

    public enum KeyCode { Escape }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum FullScreenMovieControlMode { CancelOnInput }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Saved values, kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keys.Contains(key);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // Only prints the URL; nothing is opened.
            Console.WriteLine("open URL " + url);
        }
    }

    public static class QualitySettings
    {
        static int level;
        public static int vSyncCount;
        public static int antiAliasing;

        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Console.WriteLine("Movie " + path);
        }

        public static void Vibrate()
        {
            Console.WriteLine("Vibrate");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The host side, in place of the Unity player: scene builders by build index, frames of 1/60 s,
    /// key presses, and a reset of everything between tests.
    /// </summary>
    public static class Host
    {
        public const float frameTime = 1f / 60;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool building;
        internal static double clock;
        internal static int activeScene;
        internal static int? pendingScene;
        static Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Register(int buildIndex, Action builder)
        {
            builders[buildIndex] = builder;
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes its
        /// active objects in creation order.
        /// </summary>
        public static void Load(int buildIndex)
        {
            Console.WriteLine("Load scene " + buildIndex);
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.persistent) DestroyNow(go);
            }
            activeScene = buildIndex;
            int first = objects.Count;
            building = true;
            try
            {
                builders[buildIndex]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Skip(first).ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray()) script.Wake();
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            // deltaTime is a fixed 1/60 s times timeScale here, where Unity measures each frame;
            // at timeScale 0 the clock stops, so no WaitForSeconds and no delayed Destroy comes
            // due.
            Time.deltaTime = frameTime * Time.timeScale;
            clock += Time.deltaTime;
            foreach (MonoBehaviour script in Running())
            {
                if (script.started) continue;
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in Running())
            {
                if (script.started) Call(script, "Update");
            }
            foreach (MonoBehaviour script in objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()))
            {
                foreach (Routine routine in script.routines.ToArray())
                {
                    if (routine.due) script.Step(routine);
                }
            }
            keys.Clear();
            if (pendingScene is int scene)
            {
                pendingScene = null;
                Load(scene);
            }
            foreach (var entry in destroyQueue.Where(d => d.at <= clock + 1e-6).ToList())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.obj);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--) Frame();
        }

        public static void Press(KeyCode key)
        {
            keys.Add(key);
        }

        public static IEnumerable<GameObject> Roots()
        {
            return objects.Where(g => g.transform.parent == null).ToList();
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            destroyQueue.Clear();
            keys.Clear();
            pendingScene = null;
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Time.frameCount = 0;
            clock = 0;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.ToArray()
                .Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray())
                .Where(s => s.awake && s.enabled && !s.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    // Scripts get OnDisable only; OnDestroy is never called here, unlike Unity.
                    foreach (MonoBehaviour script in go.Scripts()) script.Sleep();
                }
                Remove(go);
                go.transform.parent = null;
            }
            else if (obj is Component component)
            {
                (component as MonoBehaviour)?.Sleep();
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component component in go.components) component.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            return methods[(type, name)] = found;
        }

        internal static void Call(MonoBehaviour script, string name)
        {
            MethodInfo method = Method(script.GetType(), name);
            if (method != null) Invoke(script, method, null);
        }

        internal static object Invoke(MonoBehaviour script, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(method.IsStatic ? null : script, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;

        // Clamped to 0..1, as in Unity.
        public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }

        /// <summary>
        /// Does nothing here; in Unity it sizes the RectTransform to the sprite.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// A plain field: unlike Unity's Slider, setting it neither clamps to the slider's range
        /// nor raises onValueChanged, so scripts see a new value only by reading it.
        /// </summary>
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame, as in Unity.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Host.activeScene };
        }
    }
}
