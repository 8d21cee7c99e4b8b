// Stand-in for the Unity engine (UnityEngine): the objects, components and lifecycle the game's
// scripts use, kept in memory, plus Engine, a stand-in-only driver that steps the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class HideInInspector : Attribute { }
    /// <summary>
    /// Only marks fields here: Instantiate copies public fields alone, so a private field tagged
    /// with it keeps its initial value in a clone, whereas Unity serializes and copies it.
    /// </summary>
    public class SerializeField : Attribute { }

    public class Object
    {
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives the bare name, where Unity appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject src = original is Component c ? c.gameObject : original as GameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject copy = Engine.CloneTree(src, map);
            foreach (var pair in map) Engine.CopyFields(pair.Key, pair.Value, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = src.transform.position;
            Engine.roots.Add(copy);
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            T copy = Instantiate(original);
            GameObject go = copy is Component c ? c.gameObject : copy as GameObject;
            go.transform.SetParent(parent, false);
            return copy;
        }

        /// <summary>Stand-in only: how many live scripts of a type the scene holds.</summary>
        public static int FindCount<T>() { return Engine.behaviours.FindAll(b => b is T && !b.destroyed).Count; }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null) return;
            Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform;
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool rect = Array.Exists(types, t => t == typeof(RectTransform));
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.roots.Add(this);
            foreach (Type t in types) if (t != typeof(RectTransform)) AddComponent(t);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) { if (value) Engine.Activate(this); else Engine.Deactivate(this); }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() { return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray(); }
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return list.ToArray();
        }

        /// <summary>Finds an active object by its path from a root ("Canvas/Panel"), or by name anywhere.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject root in Engine.roots.ToArray())
            {
                if (root.name != parts[0]) continue;
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (parts.Length == 1)
                foreach (GameObject root in Engine.roots.ToArray())
                {
                    Transform t = Engine.FindDeep(root.transform, path);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (gameObject != null && gameObject.activeInHierarchy && this is MonoBehaviour mb && mb.awoken)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine { internal IEnumerator routine; internal float wakeAt; internal MonoBehaviour owner; }
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string method, float time)
        {
            Engine.invokes.Add(new Engine.Pending { owner = this, method = method, due = Time.time + time, seq = Engine.seq++ });
        }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == method); }
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this, wakeAt = Time.time };
            Engine.coroutines.Add(c);
            Engine.Resume(c);
            return c;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            // World position is the parent's position plus the local offset, so parent rotation
            // and scale are ignored here, unlike Unity; e.g. a parent at (10, 0, 0) scaled by 2
            // puts a child with local (1, 0, 0) at (11, 0, 0), where Unity gives (12, 0, 0).
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }
        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this); else Engine.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            bool now = gameObject.activeInHierarchy;
            if (was != now) { if (now) Engine.Activate(gameObject); else Engine.Deactivate(gameObject); }
        }

        /// <summary>Finds a descendant by its relative path ("a/b"), inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part && !c.gameObject.destroyed);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // Mirrors localPosition's x and y here; Unity measures anchoredPosition relative to
            // the anchors, so the two can differ.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        public List<AudioClip> played = new List<AudioClip>();
        public void Play() { isPlaying = true; if (clip != null) played.Add(clip); }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// No sound is produced: clips are only appended to played and volume is ignored, while
        /// Unity plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volume = 1f) { if (c != null) played.Add(c); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable defaults here; in Unity these report the actual screen or window size.
        /// </summary>
        public static int width = 640;
        public static int height = 1136;
    }

    public static class Debug
    {
        /// <summary>What the scripts logged, kept rather than printed.</summary>
        public static List<string> logs = new List<string>();
        public static void Log(object message) { logs.Add("" + message); }
        public static void LogError(object message) { Log("error: " + message); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and are erased by Engine.Reset; Unity's PlayerPrefs
        /// persist between runs.
        /// </summary>
        internal static Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>Stand-in only: the host registers what a Resources folder would hold.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }
        internal static void Clear() { assets.Clear(); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out Object o) && type.IsInstanceOfType(o)) return o;
            // An unregistered Sprite path yields a new empty Sprite here and is remembered;
            // Unity's Resources.Load returns null for a missing asset.
            if (type == typeof(Sprite)) return assets[path] = new Sprite { name = path };
            return null;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1 and reseeded by Engine.Reset, so every run repeats the same numbers; Unity
        /// seeds its generator randomly at startup.
        /// </summary>
        static System.Random rng = new System.Random(1);
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// Only 1,000,001 evenly spaced results are possible here, both ends included, e.g.
        /// Range(0f, 2f) moves in steps of 0.000002.
        /// </summary>
        public static float Range(float min, float max) { return min + rng.Next(0, 1000001) / 1000000f * (max - min); }
    }

    /// <summary>
    /// Stand-in only: the frame loop. Step runs Start, Update, due Invokes, coroutines and tweens,
    /// then the destroys that are due at the end of the frame.
    /// </summary>
    public static class Engine
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float due; public long seq; }
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static long seq;
        public static event Action<float> Tick;
        public static event Action Cleared;

        public static void Reset()
        {
            roots.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear();
            PlayerPrefs.DeleteAll(); Resources.Clear(); Debug.logs.Clear();
            Time.time = 0; Time.deltaTime = 0; Random.InitState(1);
            Screen.width = 640; Screen.height = 1136;
            if (Cleared != null) Cleared();
        }

        /// <summary>Runs the loop for the given seconds in frames of dt.</summary>
        public static void Run(float seconds, float dt = 0.05f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Live(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Live(b) && b.started) Call(b, "Update");
            for (Pending p = NextInvoke(); p != null; p = NextInvoke())
            {
                invokes.Remove(p);
                if (p.owner) Call(p.owner, p.method);
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (c.wakeAt <= Time.time && coroutines.Contains(c)) Resume(c);
            if (Tick != null) Tick(dt);
            foreach (var d in destroys.ToArray())
                if (d.Value <= Time.time + 1e-5f) { destroys.Remove(d); Kill(d.Key); }
        }

        static Pending NextInvoke()
        {
            Pending next = null;
            foreach (Pending p in invokes)
                if (p.due <= Time.time + 1e-5f && (next == null || p.due < next.due || (p.due == next.due && p.seq < next.seq))) next = p;
            return next;
        }

        static bool Live(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void Resume(Coroutine c)
        {
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); return; }
            if (!c.routine.MoveNext()) { coroutines.Remove(c); return; }
            // Any yield other than WaitForSeconds resumes on the next frame here, a nested
            // IEnumerator or Coroutine included, which Unity would instead wait on until it
            // finishes.
            c.wakeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + 1e-6f;
        }

        internal static void Awaken(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.awoken) return;
            mb.awoken = true;
            behaviours.Add(mb);
            Call(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || c.destroyed) continue;
                if (!mb.awoken) Awaken(mb);
                else if (mb.enabled) Call(mb, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Call(mb, "OnDisable");
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }

        /// <summary>
        /// No OnDestroy is sent here when an object or script is destroyed; Unity calls it on
        /// scripts that were awoken.
        /// </summary>
        static void Kill(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform); else roots.Remove(go);
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
            behaviours.RemoveAll(b => b.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            coroutines.RemoveAll(i => i.owner.destroyed);
        }

        internal static Transform FindDeep(Transform t, string name)
        {
            if (t.gameObject.name == name) return t;
            foreach (Transform child in t.children)
            {
                Transform found = FindDeep(child, name);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Calls a method by name, found on the most derived class that declares it.</summary>
        internal static bool Call(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    x => x.Name == method);
                if (m == null) continue;
                ParameterInfo[] ps = m.GetParameters();
                var values = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    values[i] = i < args.Length ? args[i] : (ps[i].HasDefaultValue ? ps[i].DefaultValue : null);
                try { m.Invoke(target, values); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return true;
            }
            return false;
        }

        /// <summary>Calls the method on every script of the object that has it, as SendMessage does.</summary>
        internal static void Send(GameObject go, string method, object value)
        {
            // A script without the method is skipped silently here; Unity's SendMessage by default
            // reports an error when no script receives it.
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) { if (value == null) Call(c, method); else Call(c, method, value); }
        }

        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            roots.Remove(go);
            go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParentQuiet(go.transform);
            return go;
        }

        /// <summary>Copies what Unity serializes: public fields (and the transform's values), references remapped into the copy.</summary>
        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is GameObject) return;
            if (from is Transform ft)
            {
                var tt = (Transform)to;
                tt.localPosition = ft.localPosition; tt.localScale = ft.localScale; tt.localEulerAngles = ft.localEulerAngles;
                return;
            }
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Values of Serializable classes get only a shallow copy, and other class instances
            // are shared with the original here, while Unity deep-copies serialized classes and
            // leaves unserialized fields at their initial values.
            if (v != null && v.GetType().IsSerializable && v.GetType().IsClass && !(v is string))
                return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            return v;
        }
    }

    static class TransformExtensions
    {
        internal static void SetParentQuiet(this Transform t, Transform p)
        {
            t.parentT = p;
            p.children.Add(t);
        }
    }
}
