// Stand-in for the game engine's object model (UnityEngine): objects, components, behaviours and
// their life cycle, run by the frame loop in Frame.cs. Not the engine; just enough to run the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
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
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Destruction happens at once here, and a component passed in is ignored; Unity defers
        /// destruction to the end of the frame and removes a component passed to it.
        /// </summary>
        public static void Destroy(Object obj) => (obj as GameObject)?.DestroyTree();

        /// <summary>
        /// This does nothing here; in Unity it keeps the object through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Views.Build(source.node, parent);
            return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal Newtonsoft.Json.Linq.JObject node;
        internal event Action destroyedEvent;
        internal bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Every object gets a RectTransform here, where a plain Unity GameObject gets a
            // Transform.
            transform = new RectTransform { gameObject = this };
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity; activation only runs Awake on
        /// behaviours not yet awoken.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Frame.AwakeTree(this);
            else Frame.routines.RemoveAll(r => !r.owner.isActiveAndEnabled);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            if (type.IsInstanceOfType(transform)) return transform;
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            // The name is copied once, so renaming the object later leaves the component behind;
            // in Unity a component's name is always its object's name.
            c.name = name;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Frame.behaviours.Add(b);
                if (activeInHierarchy && !Views.building) b.DoAwake();
            }
            return c;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (Component c in components.ToArray()) c.Kill();
            destroyed = true;
            transform.SetParent(null);
            Frame.routines.RemoveAll(r => r.owner.destroyed);
            destroyedEvent?.Invoke();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Inactive objects are searched too, whereas Unity's overload without arguments skips
        /// them.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var found = gameObject.GetComponent(typeof(T));
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                found = child.GetComponentInChildren<T>() as Component;
            }
            return (T)(object)found;
        }

        internal virtual void Kill() { destroyed = true; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void DoAwake()
        {
            awoken = true;
            Frame.Call(this, "Awake");
        }

        internal override void Kill()
        {
            if (destroyed) return;
            if (awoken) Frame.Call(this, "OnDestroy");
            base.Kill();
            Frame.behaviours.Remove(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Frame.routines.Add(c);
            c.Resume();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => Frame.routines.Remove(routine);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float until;
        internal int frame;

        internal bool Ready => frame < Frame.frameCount && Time.time >= until - 1e-4f &&
                               !(routine.Current is AsyncOperation op && !op.isDone);

        internal void Resume()
        {
            frame = Frame.frameCount;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Frame.Report(e); more = false; }
            if (!more) Frame.routines.Remove(this);
            else if (routine.Current is WaitForSeconds w) until = Time.time + w.seconds;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal Func<bool> done = () => true;
        public bool isDone => done();
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only the parents' offsets are added; Unity also applies each parent's rotation and
        /// scale.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(Math.Min(index, parent.children.Count), this);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => c.gameObject.name == part);
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
