// Stand-in for UnityEngine.GameObject: components, active state, GameObject.Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        // False for prefab templates built from views: they never wake or update.
        [NonSerialized] internal bool scene;
        [NonSerialized] internal bool active = true;
        [NonSerialized] private Transform m_Transform;

        /// <summary>
        /// Any string is accepted as a tag here; Unity rejects a tag that is not defined in its tag
        /// list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true, false)
        {
            Engine.AddRoot(this);
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool scene, bool rect)
        {
            this.name = name;
            this.scene = scene;
            m_Transform = rect ? new RectTransform() : new Transform();
            Attach(m_Transform);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = m_Transform;
                while (true)
                {
                    GameObject g = t.gameObject;
                    if (!g.active || g.destroyed)
                        return false;
                    if (t.parentT == null)
                        return g.scene;
                    t = t.parentT;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            Engine.HierarchyChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                    return found;
            }
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            // RequireComponent and DisallowMultipleComponent are ignored here; Unity adds the
            // required components and refuses a second component whose type is disallowed.
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy)
                Engine.Wake(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        /// <summary>
        /// Finds an active object by name or by a slash path. A path starting with '/' starts at a
        /// scene root; otherwise its first name may be any active object (shallowest first).
        /// </summary>
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string path = fromRoot ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (KeyValuePair<Transform, int> t in Engine.ActiveByDepth())
            {
                if (fromRoot && t.Value > 0)
                    break;
                if (t.Key.gameObject.name == first)
                {
                    Transform hit = rest == null ? t.Key : t.Key.Find(rest);
                    if (hit != null && hit.gameObject.activeInHierarchy)
                        return hit.gameObject;
                }
            }
            return null;
        }
    }
}
