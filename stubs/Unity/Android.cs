// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass: there is no Java VM here, so they throw.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>
        /// Always throws, unlike Unity on Android, which creates the Java object, so no instance
        /// ever exists.
        /// </summary>
        public AndroidJavaObject(string className)
        {
            throw new PlatformNotSupportedException("AndroidJavaObject '" + className + "': no Java VM on this platform");
        }

        public ReturnType GetStatic<ReturnType>(string fieldName)
        {
            throw new PlatformNotSupportedException("AndroidJavaObject.GetStatic(" + fieldName + "): no Java VM on this platform");
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            throw new PlatformNotSupportedException("AndroidJavaObject.CallStatic(" + methodName + "): no Java VM on this platform");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
