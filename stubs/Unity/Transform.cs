// Stand-in for UnityEngine.Transform and UnityEngine.RectTransform (hierarchy, local position/scale, UI size).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps parent and child lists with local position and scale, and composes world position and
    /// scale by walking up the parent chain without any rotation, unlike Unity, whose world values
    /// also apply each ancestor's rotation.
    /// </summary>
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        private Vector3 m_LocalPosition;
        private Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        /// <summary>
        /// Here parent is internal and read-only, and reparenting goes through SetParent; Unity's
        /// Transform.parent is public and has a setter.
        /// </summary>
        internal Transform parent
        {
            get { return parentT; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
                throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        /// <summary>Relative lookup by name or slash path; null when a step is missing.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.gameObject.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == parentT)
                return;
            for (Transform a = p; a != null; a = a.parentT)
            {
                if (a == this)
                {
                    Debug.Warn("SetParent: " + gameObject.name + " can't be parented under its own child");
                    return;
                }
            }
            Vector3 worldPos = WorldPosition();
            Vector3 worldScale = WorldScale();
            bool was = gameObject.activeInHierarchy;
            if (parentT != null)
                parentT.children.Remove(this);
            else
                Engine.RemoveRoot(gameObject);
            parentT = p;
            if (p != null)
                p.children.Add(this);
            else if (gameObject.scene)
                Engine.AddRoot(gameObject);
            if (worldPositionStays)
            {
                Vector3 pp = p == null ? new Vector3(0f, 0f, 0f) : p.WorldPosition();
                Vector3 ps = p == null ? new Vector3(1f, 1f, 1f) : p.WorldScale();
                m_LocalPosition = new Vector3(Div(worldPos.x - pp.x, ps.x), Div(worldPos.y - pp.y, ps.y), Div(worldPos.z - pp.z, ps.z));
                m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            Engine.HierarchyChanged(gameObject, was);
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        internal Vector3 WorldPosition()
        {
            if (parentT == null)
                return m_LocalPosition;
            Vector3 pp = parentT.WorldPosition();
            Vector3 ps = parentT.WorldScale();
            return new Vector3(pp.x + ps.x * m_LocalPosition.x, pp.y + ps.y * m_LocalPosition.y, pp.z + ps.z * m_LocalPosition.z);
        }

        internal Vector3 WorldScale()
        {
            if (parentT == null)
                return m_LocalScale;
            Vector3 ps = parentT.WorldScale();
            return new Vector3(ps.x * m_LocalScale.x, ps.y * m_LocalScale.y, ps.z * m_LocalScale.z);
        }
    }

    /// <summary>
    /// A UI transform with a centred pivot and anchors: its rectangle is sizeDelta around the local
    /// position.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Rect rect
        {
            get { return new Rect(-m_SizeDelta.x / 2f, -m_SizeDelta.y / 2f, m_SizeDelta.x, m_SizeDelta.y); }
        }

        public Vector2 offsetMin
        {
            get { return new Vector2(localPosition.x - m_SizeDelta.x / 2f, localPosition.y - m_SizeDelta.y / 2f); }
            set { SetCorners(value, offsetMax); }
        }

        public Vector2 offsetMax
        {
            get { return new Vector2(localPosition.x + m_SizeDelta.x / 2f, localPosition.y + m_SizeDelta.y / 2f); }
            set { SetCorners(offsetMin, value); }
        }

        private void SetCorners(Vector2 min, Vector2 max)
        {
            m_SizeDelta = new Vector2(max.x - min.x, max.y - min.y);
            localPosition = new Vector3((min.x + max.x) / 2f, (min.y + max.y) / 2f, localPosition.z);
        }
    }

    internal sealed class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
