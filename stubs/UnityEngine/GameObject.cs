// Stand-in for UnityEngine (see README.md): GameObject, its components and active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isAsset;    // a prefab or a copy being built: not in the scene
        readonly RectTransform m_transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_isAsset = asset;
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!asset)
            {
                Engine.AddRoot(this);
            }
        }

        public Transform transform { get { return m_transform; } }

        public GameObject gameObject { get { return this; } }

        public int layer { get; set; }

        public bool activeSelf { get { return m_activeSelf; } }

        internal bool InScene
        {
            get
            {
                Transform root = m_transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                return !m_destroyed && !root.gameObject.m_isAsset;
            }
        }

        public bool activeInHierarchy
        {
            get
            {
                return m_activeSelf && (m_transform.parent == null ? InScene : m_transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf != value)
            {
                m_activeSelf = value;
                Engine.Refresh(this);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return AddComponent(type, true); }

        internal Component AddComponent(Type type, bool wire)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return m_transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (wire)
            {
                // Unity leaves a new component's reference fields null; here they are filled by
                // name at once (see Serialization.WireFields), which can also add children or
                // components.
                Serialization.WireFields(c);
            }
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return m_components.Find(c => type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return m_components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        /// <summary>Self first, then the children depth first; inactive objects only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Collect(go.transform.GetChild(i).gameObject, includeInactive, found);
            }
        }

        /// <summary>An active scene object by name, or by path when the name holds '/'.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                // A leading '/' does not limit the match to root objects here, unlike Unity, where
                // "/name" finds only a root: "/Hand" matches an object named Hand at any depth.
                if (go.activeInHierarchy && (go.name == name || (name.Contains("/") && ("/" + PathOf(go)).EndsWith("/" + name.TrimStart('/')))))
                {
                    return go;
                }
            }
            return null;
        }

        internal static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }
    }
}
