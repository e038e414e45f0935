// Stand-in for UnityEngine.Component and UnityEngine.Behaviour.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner == null ? null : owner.transform; }
        }

        // A component's name is its GameObject's name.
        public override string name
        {
            get { return owner == null ? base.name : owner.name; }
            set
            {
                if (owner == null)
                    base.name = value;
                else
                    owner.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return owner == null ? default(T) : owner.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;
        [NonSerialized] internal bool enableCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (awoken && owner != null && owner.activeInHierarchy)
                {
                    if (value)
                        Engine.Enable(this);
                    else
                        Engine.Disable(this);
                }
            }
        }
    }
}
