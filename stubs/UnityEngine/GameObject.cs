// Stand-in for UnityEngine's GameObject (the engine is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_dontDestroy;
        internal bool m_prefab;
        Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.s_objects.Add(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform => m_transform;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag has not
        /// been defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is accepted as the layer here, unlike Unity, which logs an error for a layer
        /// outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => !m_destroyed && !m_prefab && m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy);
        internal bool ActiveChain => m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.ActiveChain);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            RefreshTree();
        }

        // Brings every behaviour in this hierarchy in line with its activity (Awake/OnEnable/OnDisable).
        internal void RefreshTree()
        {
            if (Engine.s_defer > 0 || m_prefab) return;
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour mb) mb.Refresh();
            foreach (Transform t in m_transform.m_children.ToArray())
                t.gameObject.RefreshTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(m_transform is RectTransform))
            {
                var rt = new RectTransform();
                m_transform.CopyTo(rt);
                rt.m_gameObject = this;
                rt.m_parent = m_transform.m_parent;
                if (rt.m_parent != null) rt.m_parent.m_children[rt.m_parent.m_children.IndexOf(m_transform)] = rt;
                foreach (Transform c in m_transform.m_children) { c.m_parent = rt; rt.m_children.Add(c); }
                m_components[0] = rt;
                m_transform = rt;
                return rt;
            }
            Component comp = AddComponentInternal(type);
            if (comp is MonoBehaviour mb && Engine.s_defer == 0 && !m_prefab) mb.Refresh();
            return comp;
        }

        internal Component AddComponentInternal(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb) Engine.s_behaviours.Add(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => Collect(type, includeInactive, true).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect(typeof(T), includeInactive, true).Cast<T>().ToArray();

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)Collect(typeof(T), includeInactive, false).FirstOrDefault();

        IEnumerable<Component> Collect(Type type, bool includeInactive, bool down)
        {
            var res = new List<Component>();
            if (down) CollectDown(this, type, includeInactive, res);
            else
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (includeInactive || t.gameObject.ActiveChain)
                        res.AddRange(t.gameObject.m_components.Where(c => type.IsInstanceOfType(c)));
            return res;
        }

        static void CollectDown(GameObject go, Type type, bool includeInactive, List<Component> res)
        {
            if (!includeInactive && !go.ActiveChain) return;
            res.AddRange(go.m_components.Where(c => type.IsInstanceOfType(c)));
            foreach (Transform t in go.m_transform.m_children) CollectDown(t.gameObject, type, includeInactive, res);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (Component c in GetComponentsInChildren<Component>())
                if (c is MonoBehaviour mb) any |= mb.CallMessage(methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        internal bool Deliver(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour mb) any |= mb.CallMessage(methodName, value);
            return any;
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in Engine.s_objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (parts.Length == 1) { if (go.name == name) return go; continue; }
                if (rooted && go.transform.m_parent != null) continue;
                string first = rooted ? parts[1] : parts[0];
                if (go.name != first) continue;
                string rest = string.Join("/", parts.Skip(rooted ? 2 : 1));
                Transform t = rest.Length == 0 ? go.transform : go.transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives an empty array here, and so null from FindWithTag and
        /// FindGameObjectWithTag, unlike Unity, where these lookups throw for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.s_objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }
}
