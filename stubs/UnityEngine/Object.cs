// Stand-in of the Unity engine's object model: Object (with "fake null"), GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform and ScriptableObject (plain, for running the game's scripts outside Unity).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool gone; // destroyed for good: compares equal to null from then on

        public virtual string name { get => objectName; set => objectName = value; }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.gone;
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Copy(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Copy(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Engine.Copy(original, parent, true, position, rotation);
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!Alive(go)) return;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Engine.comps)
                if (c is T t && !c.gone && Engine.Live(c.gameObject) && !c.gameObject.dying) return t;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, prefab, kept, dying;

        /// <summary>
        /// Any string is accepted as a tag here. Unity throws when a tag that is not defined in the
        /// project's tag list is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            // Every object here gets a RectTransform, even one that is not UI. In Unity a new
            // GameObject has a plain Transform.
            transform = new RectTransform();
            Engine.Attach(this, transform);
        }

        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => selfActive; set => SetActive(value); } // the old name of activeSelf

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(this, c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.gone) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.gone) list.Add(t);
            return list.ToArray();
        }

        /// <summary>The object itself, then its children depth first, active or not.</summary>
        public T GetComponentInChildren<T>()
        {
            // Unity's GetComponentInChildren without includeInactive returns only components on
            // active objects. This search takes inactive ones as well.
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in Engine.objects) if (g.tag == tag && Engine.Live(g) && !g.dying) return g;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject g in Engine.objects) if (g.tag == tag && Engine.Live(g) && !g.dying) list.Add(g);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }

        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();

        /// <summary>Called on a copy made by Instantiate after its fields were copied.</summary>
        internal virtual void Copied() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so setting it runs no code at the moment of the change. In
        /// Unity, enabled is a property whose change calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started; // live: Awake and OnEnable done and active in the hierarchy

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void StopAllCoroutines() => Engine.StopRoutines(this);
    }

    /// <summary>Position is the parent's position plus localPosition; rotation is kept as Euler angles.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 euler;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent => parentT;

        public Vector3 position
        {
            // Parent rotation and scale are ignored here. In Unity the local position is rotated
            // and scaled by each parent before it is added to the parent's position.
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        public Quaternion rotation { get => Quaternion.Euler(euler); set => euler = value.eulerAngles; }
        public Vector3 eulerAngles { get => euler; set => euler = Quaternion.Euler(value).eulerAngles; }

        internal Vector2 lossyScale
        {
            get
            {
                Vector2 s = new Vector2(localScale.x, localScale.y);
                for (Transform p = parentT; p != null; p = p.parentT) s = new Vector2(s.x * p.localScale.x, s.y * p.localScale.y);
                return s;
            }
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Link(p);
            if (worldPositionStays) position = world;
            Engine.Reparented(this);
        }

        internal void Link(Transform p)
        {
            if (parentT != null) Engine.RemoveRef(parentT.children, this);
            parentT = p;
            p?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            // Unity measures anchoredPosition from the anchors and pivot. Here it is only the x
            // and y of localPosition, and z is left as it was.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>Makes an asset. Any asset type (Sprite, AudioClip...) is allowed, so the host can make those too.</summary>
        public static T CreateInstance<T>() where T : Object
        {
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = "";
            return asset;
        }
    }
}
