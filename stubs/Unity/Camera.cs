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
                foreach (KeyValuePair<Transform, int> t in Engine.ActiveByDepth())
                {
                    if (t.Key.gameObject.tag == "MainCamera")
                    {
                        Camera cam = t.Key.GetComponent<Camera>();
                        if (cam != null && cam.enabled)
                            return cam;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Empty in this stub, unlike Unity's Canvas, which has members such as renderMode and
    /// sortingOrder.
    /// </summary>
    public sealed class Canvas : Behaviour
    {
    }
}
