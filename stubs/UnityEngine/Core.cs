// Stand-in for the Unity engine core (not Unity itself): objects, components, transforms, the frame loop,
// coroutines, scenes and prefabs, with just what the game's scripts call and what a host needs to feed them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }
        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Gives the bare name, unlike Unity, which appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }
        /// <summary>Unity's rule: a destroyed object tests as null, and a script that still uses it gets an exception.</summary>
        internal void Check()
        {
            if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
        }

        /// <summary>
        /// The delay t is ignored: the object is destroyed at the end of the current frame, unlike
        /// Unity, which waits t seconds. No OnDestroy is called either, while Unity calls it.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) { if (Alive(obj)) Host.destroyQueue.Add(obj); }
        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, go => { go.transform.position = position; go.transform.rotation = rotation; });
        }
        internal static T Instantiate<T>(T original, Action<GameObject> beforeAwake) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = Clone(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            if (beforeAwake != null) beforeAwake(copy);
            Host.Awake(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }
        static GameObject Clone(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true);
            map[src] = go;
            map[src.transform] = go.transform; // its local position, rotation and scale are copied with the components' fields
            go.tag = src.tag;
            go.activeSelf = src.activeSelf;
            go.transform.sizeDelta = src.transform.sizeDelta;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                map[c] = n;
                go.Attach(n);
            }
            foreach (var child in src.transform.children)
                Clone(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Copies only public, non-readonly fields, unlike Unity, which also copies private
            // fields marked SerializeField.
            for (var t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(to, Map(f.GetValue(from), map));
        }
        static object Map(object v, Dictionary<object, object> map)
        {
            object m;
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            if (v is Array)
            {
                var a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Map(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList)
            {
                var l = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in (IList)v) l.Add(Map(e, map));
                return l;
            }
            if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
            {
                var c = Activator.CreateInstance(v.GetType());
                foreach (var f in v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) f.SetValue(c, Map(f.GetValue(v), map));
                return c;
            }
            return v;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool asset;
        public bool activeSelf = true;
        public string tag = "Untagged";
        internal Transform tr;
        public Transform transform { get { Check(); return tr; } }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool clone)
        {
            this.name = name;
            asset = Host.buildingPrefab && !clone;
            // Every object gets a RectTransform from the start, unlike Unity, where a new
            // GameObject has a plain Transform.
            tr = new RectTransform();
            Attach(tr);
            if (!asset) Host.objects.Add(this);
        }
        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.GetValue(c) == null && !typeof(Object).IsAssignableFrom(f.FieldType) && f.FieldType.IsDefined(typeof(SerializableAttribute), false) && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
        }

        public bool activeInHierarchy
        {
            get { return !asset && !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            Check();
            activeSelf = value;
            if (value) Host.Awake(this);
            else Host.coroutines.RemoveAll(c => !c.owner.go.activeInHierarchy);
        }
        public T AddComponent<T>() where T : Component, new()
        {
            Check();
            var c = new T();
            Attach(c);
            if (c is MonoBehaviour) Host.Awake(this);
            return c;
        }
        public T GetComponent<T>() { Check(); return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { Check(); return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>()
        {
            Check();
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            foreach (var child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            if (activeInHierarchy) list.AddRange(GetComponents<T>());
            foreach (var child in transform.children) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }
        /// <summary>
        /// A tag that is not defined just compares unequal here, unlike Unity, which reports an
        /// error.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }
        /// <summary>
        /// A method that no script has is skipped silently, unlike Unity, which by default logs an
        /// error when a message has no receiver.
        /// </summary>
        public void SendMessage(string method, object value = null)
        {
            Check();
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Host.Call(b, method, value == null ? new object[0] : new[] { value });
        }

        /// <summary>
        /// Matches the whole name only, unlike Unity, which treats a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Host.Live().FirstOrDefault(g => g.name == name); }
        /// <summary>
        /// A tag that is not defined gives null here, and an empty array in the method below,
        /// unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Host.Live().FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.Live().Where(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject { get { Check(); return go; } }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public bool CompareTag(string t) { return gameObject.tag == t; }
        public void SendMessage(string method, object value = null) { gameObject.SendMessage(method, value); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && go.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal int frame;
        internal bool done;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForFixedUpdate : YieldInstruction { }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            Host.coroutines.Add(c);
            Host.Resume(c);
            return c;
        }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform _parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Vector2 sizeDelta;

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public Transform GetChild(int i) { return children[i]; }
        public void SetAsFirstSibling() { if (_parent != null) { _parent.children.Remove(this); _parent.children.Insert(0, this); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (p != null && gameObject.activeInHierarchy) Host.Awake(gameObject);
        }
        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                localPosition = _parent == null ? value : Vector3.Scale(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), Vector3.Inverse(_parent.lossyScale));
            }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
        public void Translate(Vector3 v) { localPosition += localRotation * v; }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Maps straight to localPosition x and y, unlike Unity, where this is the pivot's offset
        /// from the anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public new Vector2 sizeDelta { get { return base.sizeDelta; } set { base.sizeDelta = value; } }
    }

    /// <summary>The host's side of the engine: scenes, prefabs, the frame loop.</summary>
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool buildingPrefab, loading;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static string pendingScene;
        public static string scene;
        /// <summary>Runs at the start of every frame (network messages, animation events).</summary>
        public static event Action beforeFrame;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static GameObject RegisterPrefab(string name, Func<GameObject> build)
        {
            buildingPrefab = true;
            try { return prefabs[name] = build(); } finally { buildingPrefab = false; }
        }
        internal static void RequestScene(string name) { pendingScene = name; }

        public static void Reset()
        {
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); beforeFrame = null;
            scenes.Clear(); prefabs.Clear(); pendingScene = null; scene = null;
            Time.time = 0; Time.frameCount = 0;
            PhotonServer.Reset();
            PlayerPrefs.folder = null; PlayerPrefs.Reload();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
            Application.quitting = false; Application.systemLanguage = SystemLanguage.English;
            QualitySettings.SetQualityLevel(2); AudioListener.volume = 1; Input.mousePosition = Vector3.zero;
        }

        public static void LoadScene(string name)
        {
            foreach (var g in objects.ToList()) Kill(g);
            scene = name;
            loading = true;
            try { scenes[name](); } finally { loading = false; }
            foreach (var g in objects.ToList()) Awake(g);
        }

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => g.activeInHierarchy).ToList(); }
        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken && b.isActiveAndEnabled).ToList();
        }

        internal static void Awake(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToList())
                if (!c.awoken && !c.destroyed) { c.awoken = true; Call(c, "Awake"); }
            foreach (var child in g.transform.children.ToList()) Awake(child.gameObject);
        }

        static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        internal static MethodInfo Method(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (var t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                methods[key] = m;
            }
            return m;
        }
        internal static object Call(object target, string name, params object[] args)
        {
            var m = Method(target.GetType(), name);
            if (m == null) return null;
            object r;
            try { r = m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
            if (r is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)r);
            return r;
        }

        /// <summary>As Unity's console shows an exception of a script's message, callback or coroutine; the frame goes on.</summary>
        static void LogException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        internal static void Resume(Coroutine c)
        {
            if (c.wait is Coroutine && !((Coroutine)c.wait).done) return;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            c.wait = c.routine.Current;
            c.frame = Time.frameCount + 1;
            if (c.wait is IEnumerator) c.wait = c.owner.StartCoroutine((IEnumerator)c.wait);
            else if (c.wait is WaitForSeconds) c.wait = Time.time + ((WaitForSeconds)c.wait).seconds;
        }
        static void RunCoroutines(bool fixedStep)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || !coroutines.Contains(c)) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                bool ready = c.wait is WaitForFixedUpdate ? fixedStep
                    : !fixedStep && (c.wait is float ? Time.time >= (float)c.wait - 1e-4f : Time.frameCount >= c.frame);
                if (ready) Resume(c);
            }
        }

        static void Starts()
        {
            foreach (var b in Behaviours()) if (!b.started) { b.started = true; Call(b, "Start"); }
        }

        /// <summary>One frame: network messages, Start, FixedUpdate, physics, Update, then destroys and scene loads.</summary>
        public static void Step()
        {
            PhotonNetwork.Deliver();
            if (beforeFrame != null) beforeFrame();
            Starts();
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "FixedUpdate");
            Physics.Step(Time.fixedDeltaTime);
            RunCoroutines(true);
            Starts();
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            RunCoroutines(false);
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            Time.time += Time.deltaTime;
            Time.frameCount++;
            foreach (var o in destroyQueue.ToList())
            {
                if (o is GameObject) Kill((GameObject)o);
                else if (o is Component && !o.destroyed) { o.destroyed = true; ((Component)o).go.components.Remove((Component)o); }
            }
            destroyQueue.Clear();
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        /// <summary>Steps frames for the given game time.</summary>
        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds - 1e-4f; Time.time < end && !Application.quitting;) Step();
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            if (g.tr._parent != null) g.tr._parent.children.Remove(g.tr);
            objects.Remove(g);
            coroutines.RemoveAll(c => c.owner.go == g);
        }
    }
}
