// Stand-in for UnityEngine's immediate-mode drawing (GL, GUI, GUISkin, GUIStyle): state is kept, nothing is drawn (no screen).
namespace UnityEngine
{
    public static class GL
    {
        /// <summary>No screen to clear.</summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
        }
    }

    public class GUIStyle
    {
        private int m_FontSize;

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }

    public sealed class GUISkin : Object
    {
        private GUIStyle m_Label = new GUIStyle();

        public GUIStyle label
        {
            get { return m_Label; }
        }
    }

    public static class GUI
    {
        private static readonly GUISkin defaultSkin = new GUISkin();
        private static GUISkin current = defaultSkin;

        /// <summary>Setting null goes back to the built-in skin, as in Unity.</summary>
        public static GUISkin skin
        {
            get { return current; }
            set { current = value ?? defaultSkin; }
        }

        /// <summary>Nothing is drawn: there is no screen.</summary>
        public static void Label(Rect position, string text)
        {
            // The label would be drawn here; the stand-in has no screen.
        }
    }
}
