// The Unity engine's stand-in: objects, components, messages, frames, coroutines and scene loads,
// only as far as the game's scripts and the start call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    /// <summary>
    /// The host's side of the engine: the scene's objects, the scene builders, the frame step and
    /// the input that the next frame reports.
    /// </summary>
    public static class Engine {

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        public static bool quit;
        internal static string sceneToLoad;
        internal static int frame;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        private static bool press, release;
        private static KeyCode? keyReleased;

        /// <summary>
        /// Forgets every object, scene, coroutine and input, as a new start of the program.
        /// </summary>
        public static void Reset() {
            objects.Clear();
            scenes.Clear();
            coroutines.Clear();
            destroyed.Clear();
            scene = sceneToLoad = null;
            quit = press = release = false;
            keyReleased = null;
            Time.time = 0;
        }

        // The next frame reports a mouse press, a mouse release or a key release, for that frame only.
        public static void Press() { press = true; }
        public static void Release() { release = true; }
        public static void ReleaseKey(KeyCode key) { keyReleased = key; }

        /// <summary>
        /// An object that is only a prefab: it is not in the scene and runs only through its clones.
        /// </summary>
        public static GameObject Prefab(string name) {
            return new GameObject(name, false);
        }

        public static T Find<T>() where T : Component {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// One frame of 1/60 s: Start for new behaviours, FixedUpdate, Update, the coroutines, then
        /// the end of the frame with its destroys and scene load.
        /// </summary>
        public static void Step() {
            frame++;
            Time.time += Time.deltaTime;
            Input.Set(press, release, keyReleased);
            press = release = false;
            keyReleased = null;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) {
                b.started = true;
                Send(b, "Start");
                Send(b, "OnApplicationFocus", true);
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) {
                Send(b, "FixedUpdate");
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) {
                Send(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToList()) {
                bool ready = c.wait is WaitForSeconds ? Time.time >= c.until
                    : c.wait is WaitUntil until ? until.predicate()
                    : c.wait == null && c.frame < frame;
                if (ready) {
                    Advance(c);
                }
            }
            foreach (Coroutine c in coroutines.Where(c => c.wait is WaitForEndOfFrame).ToList()) {
                Advance(c);
            }
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (sceneToLoad != null) {
                scene = sceneToLoad;
                sceneToLoad = null;
                objects.RemoveAll(o => !o.kept);
                scenes[scene]();
            }
            coroutines.RemoveAll(c => !objects.Contains(c.owner.gameObject));
        }

        private static List<MonoBehaviour> Behaviours() {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        /// <summary>
        /// Calls the message by name, private ones too; an exception is printed, as the engine's
        /// console does, and the game goes on.
        /// </summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args) {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) {
                Guard(b.GetType().Name + "." + message, () => method.Invoke(b, args));
            }
        }

        public static void Guard(string where, Action action) {
            try {
                action();
            } catch (Exception e) {
                Exception cause = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine("exception in " + where + ": " + cause.GetType().Name + ": " + cause.Message);
            }
        }

        internal static void Advance(Coroutine c) {
            bool more = false;
            Guard("coroutine of " + c.owner.GetType().Name, () => more = c.routine.MoveNext());
            if (!more) {
                coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds seconds) {
                c.until = Time.time + seconds.seconds;
            }
        }
    }

    public class Object {

        public string name { get; set; }

        /// <summary>
        /// Copies the object with its tag and each component's field values; the copy joins the
        /// scene under the parent and its behaviours wake.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null) {
            GameObject clone = new GameObject(original.name + "(Clone)", false);
            clone.tag = original.tag;
            clone.components.Clear();
            foreach (Component component in original.components) {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.localPosition = position;
            clone.transform.rotation = rotation;
            clone.transform.parent = parent;
            Engine.objects.Add(clone);
            foreach (MonoBehaviour b in clone.components.OfType<MonoBehaviour>().ToList()) {
                Engine.Send(b, "Awake");
            }
            return clone;
        }

        public static void Destroy(Object obj) {
            Engine.destroyed.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target) {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object {

        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name) : this(name, true) {
        }

        internal GameObject(string name, bool inScene) {
            this.name = name;
            AddComponent<Transform>();
            if (inScene) {
                Engine.objects.Add(this);
            }
        }

        public Transform transform => GetComponent<Transform>();

        /// <summary>
        /// A behaviour added to an active object of the scene wakes at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour b && activeSelf && Engine.objects.Contains(this)) {
                Engine.Send(b, "Awake");
            }
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value) {
            activeSelf = value;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
        }
    }

    public class Component : Object {

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Positions are local; a parent's transform is not composed into its children's.
    /// </summary>
    public class Transform : Component {

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public Vector3 position {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public void Translate(Vector3 translation) {
            localPosition += rotation * translation;
        }
    }

    public class MonoBehaviour : Component {

        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield now; the frames resume it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }
    }

    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;
    }

    public sealed class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame {
    }

    public sealed class WaitUntil {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }
}
