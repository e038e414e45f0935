// Stand-in for UnityEngine.Camera (Camera.main = the enabled camera tagged MainCamera) and UnityEngine.Canvas.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private bool m_Orthographic;
        private float m_OrthographicSize = 5f;

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                var level = new List<Transform>();
                foreach (GameObject r in Engine.Roots())
                    level.Add(r.transform);
                while (level.Count > 0)
                {
                    var next = new List<Transform>();
                    foreach (Transform t in level)
                    {
                        GameObject go = t.gameObject;
                        if (!go.activeInHierarchy)
                            continue;
                        if (go.tag == "MainCamera")
                        {
                            Camera cam = go.GetComponent<Camera>();
                            if (cam != null && cam.enabled)
                                return cam;
                        }
                        next.AddRange(t.children);
                    }
                    level = next;
                }
                return null;
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
    }
}
