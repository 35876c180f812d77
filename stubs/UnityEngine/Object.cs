// Stand-in for the Unity engine (no renderer, audio device or editor): objects, components,
// the hierarchy, cloning, destruction and the frame loop that the host drives through Engine.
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
        private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aLive = a, bLive = b;
            return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CopyTree(source, map, pairs, false);
            clone.name = source.name + "(Clone)";
            foreach (var pair in pairs)
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value;
                        if (IsSerialized(f) && TryCopy(f.GetValue(pair.Key), map, out value)) f.SetValue(pair.Value, value);
                    }
                }
            }
            clone.transform.SetParent(parent, worldPositionStays);
            clone.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, bool active)
        {
            var copy = new GameObject(source.name, active, source.transform.GetType());
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
                pairs.Add(new KeyValuePair<Component, Component>(c, clone));
            }
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, map, pairs, child.gameObject.activeSelf).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        /// <summary>
        /// Copies a serialized value; references into the cloned hierarchy point at the clone. Types the
        /// engine does not serialize keep the value the clone's constructor gave them.
        /// </summary>
        static bool TryCopy(object value, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            object mapped;
            if (value is Object) { if (map.TryGetValue(value, out mapped)) copy = mapped; return true; }
            if (value is Array array)
            {
                var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) { TryCopy(array.GetValue(i), map, out mapped); result.SetValue(mapped, i); }
                copy = result;
                return true;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) { TryCopy(item, map, out mapped); result.Add(mapped); }
                copy = result;
                return true;
            }
            if (!value.GetType().IsDefined(typeof(SerializableAttribute))) return false;
            // Nested serializable objects are created without running their constructor or field
            // initializers, and only their public fields are copied, so a private [SerializeField]
            // field inside them comes back zero or null, where Unity copies it.
            copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
            foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (TryCopy(f.GetValue(value), map, out mapped)) f.SetValue(copy, mapped);
            }
            return true;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }

        public static void Destroy(Object obj, float t) { Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Engine.clock + t)); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        /// <summary>
        /// The components (or objects) of the type on objects active in the hierarchy, in hierarchy order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active;
        public int layer;

        /// <summary>
        /// A RectTransform among the types replaces the Transform, as in the engine; the rest are added.
        /// </summary>
        public GameObject(string name, params Type[] types)
            : this(name, true, types.FirstOrDefault(t => t == typeof(RectTransform)) ?? typeof(Transform))
        {
            foreach (Type t in types.Where(t => t != typeof(RectTransform))) Attach((Component)Activator.CreateInstance(t));
            Engine.Awaken(this);
        }

        internal GameObject(string name, bool active, Type transformType)
        {
            this.name = name;
            this.active = active;
            transform = (Transform)Activator.CreateInstance(transformType);
            Attach(transform);
            Engine.roots.Add(transform);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            Engine.Awaken(this);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            Attach(c);
            if (activeInHierarchy) Engine.Awaken(this);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public static GameObject Find(string name) { return FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name); }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awakened, started;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(new Engine.Routine { owner = this, body = routine }); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The host's side of the engine: it runs the frames, resets the world between launches and asks
    /// for the editor's gizmos.
    /// </summary>
    public static class Engine
    {
        public static float step = 1f / 60;
        internal static float clock;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        internal static IEnumerable<GameObject> Objects()
        {
            var all = new List<GameObject>();
            void Walk(Transform t) { all.Add(t.gameObject); foreach (Transform c in t.children) Walk(c); }
            foreach (Transform root in roots.ToArray()) Walk(root);
            return all;
        }

        internal static void Awaken(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
            {
                if (!c.awakened) { c.awakened = true; Send(c, "Awake"); }
            }
            foreach (Transform child in g.transform.children.ToArray()) Awaken(child.gameObject);
        }

        /// <summary>
        /// Only Awake, Start, Update and OnDrawGizmos are ever sent, so OnEnable, OnDisable,
        /// OnDestroy, LateUpdate and FixedUpdate never run in this stub, unlike Unity; destroying
        /// an object or component sends nothing.
        /// </summary>
        static void Send(Component c, string message)
        {
            string key = c.GetType().FullName + "." + message;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (Type t = c.GetType(); method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            if (method != null) method.Invoke(c, null);
        }

        static bool Live(Behaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        /// <summary>
        /// One frame: Start for scripts that have not started, Update, coroutines, then the destroys
        /// that are due.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = step * Time.timeScale;
            clock += Time.deltaTime;
            MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
            Routine[] waiting = routines.ToArray();
            foreach (MonoBehaviour s in scripts)
            {
                if (!s.started && Live(s)) { s.started = true; Send(s, "Start"); }
            }
            foreach (MonoBehaviour s in scripts)
            {
                if (s.started && Live(s)) Send(s, "Update");
            }
            foreach (Routine r in waiting)
            {
                if (clock >= r.resumeAt) { routines.Remove(r); Resume(r); }
            }
            foreach (var pending in destroys.ToArray())
            {
                if (pending.Value <= clock) { destroys.Remove(pending); DestroyNow(pending.Key); }
            }
            Input.EndFrame();
        }

        internal static void Resume(Routine r)
        {
            // A coroutine whose script is disabled is dropped here and never resumed, whereas
            // Unity keeps running a coroutine when only its MonoBehaviour is disabled and stops it
            // when the object is deactivated or destroyed.
            if (!Live(r.owner) || !r.body.MoveNext()) return;
            var wait = r.body.Current as WaitForSeconds;
            r.resumeAt = clock + (wait == null ? 0 : wait.seconds);
            routines.Add(r);
        }

        static void DestroyNow(Object obj)
        {
            var c = obj as Component;
            if (c != null) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
            var g = (GameObject)obj;
            if (!g) return;
            g.transform.SetParent(null, false);
            roots.Remove(g.transform);
            void Mark(GameObject o)
            {
                o.destroyed = true;
                foreach (Component part in o.components) part.destroyed = true;
                foreach (Transform child in o.transform.children) Mark(child.gameObject);
            }
            Mark(g);
        }

        /// <summary>
        /// Ends the running world, as quitting does: every object goes, time and input start anew and
        /// the saved prefs are read again from disk at the next launch.
        /// </summary>
        public static void Reset()
        {
            foreach (Transform root in roots.ToArray()) DestroyNow(root.gameObject);
            destroys.Clear();
            routines.Clear();
            clock = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Input.Clear();
            PlayerPrefs.Reload();
        }

        /// <summary>
        /// Draws what the editor's scene view would: Gizmos.drawn is refilled by every active script's
        /// OnDrawGizmos.
        /// </summary>
        public static void DrawGizmos()
        {
            Gizmos.drawn.Clear();
            foreach (MonoBehaviour s in Object.FindObjectsOfType<MonoBehaviour>())
            {
                Gizmos.color = Color.white;
                Send(s, "OnDrawGizmos");
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>
        /// Only a direct child with exactly this name is found; Unity also accepts a
        /// slash-separated path such as "a/b" to reach deeper descendants.
        /// </summary>
        public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform == null ? new Vector3(1, 1, 1) : parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        /// <summary>
        /// Rotation is ignored here and in position, so a point is only scaled and offset; Unity's
        /// TransformPoint also applies the rotation of the transform and its parents.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale;
            return position + new Vector3(point.x * s.x, point.y * s.y, point.z * s.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            if (newParent != parentTransform)
            {
                (parentTransform == null ? Engine.roots : parentTransform.children).Remove(this);
                parentTransform = newParent;
                (newParent == null ? Engine.roots : newParent.children).Add(this);
            }
            if (worldPositionStays)
            {
                Vector3 s = newParent == null ? new Vector3(1, 1, 1) : newParent.lossyScale;
                localScale = new Vector3(worldScale.x / s.x, worldScale.y / s.y, worldScale.z / s.z);
                position = worldPosition;
            }
            Engine.Awaken(gameObject);
        }
    }

    public class RectTransform : Transform
    {
    }
}
