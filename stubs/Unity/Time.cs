// Stand-in for UnityEngine's static services: Time, Application, Screen, SleepTimeout, SystemInfo, Input, KeyCode, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>Game time: follows the frames the runner runs.</summary>
    public static class Time
    {
        internal static double now;
        internal static double fixedNow;
        internal static bool inFixed;
        private static float frameDelta;
        private static float smooth;
        private static int frames;

        internal static void BeginFrame(float dt)
        {
            frames++;
            frameDelta = dt;
            now += dt;
            smooth = frames == 1 ? dt : smooth + (dt - smooth) * 0.2f;
        }

        internal static void Reset()
        {
            now = 0;
            fixedNow = 0;
            inFixed = false;
            frameDelta = 0f;
            smooth = 0f;
            frames = 0;
        }

        public static float time
        {
            get { return (float)(inFixed ? fixedNow : now); }
        }

        public static float deltaTime
        {
            get { return inFixed ? fixedDeltaTime : frameDelta; }
        }

        public static float smoothDeltaTime
        {
            get { return smooth; }
        }

        /// <summary>
        /// Fixed at 0.02 with no setter; Unity's also defaults to 0.02 but can be set.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }

        // The stand-in never slows or speeds up game time.
        public static float timeScale
        {
            get { return 1f; }
        }

        public static int frameCount
        {
            get { return frames; }
        }
    }

    public static class Application
    {
        internal static bool quitRequested;

        /// <summary>URLs given to OpenURL, in call order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>DRUMLEARN_DATA, default ~/.drumlearn; created if missing; forward slashes.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("DRUMLEARN_DATA");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".drumlearn");
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir.Replace('\\', '/').TrimEnd('/');
            }
        }

        /// <summary>The app's version: major.minor of the DrumLearn assembly.</summary>
        public static string version
        {
            get
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    AssemblyName n = a.GetName();
                    if (n.Name == "DrumLearn" && n.Version != null)
                        return n.Version.ToString(2);
                }
                return "0.0";
            }
        }

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void CancelQuit()
        {
            quitRequested = false;
        }

        public static void OpenURL(string url)
        {
            // Only records the URL; Unity hands it to the system to open.
            OpenedUrls.Add(url);
        }
    }

    public static class Screen
    {
        private static int m_SleepTimeout = -2;

        /// <summary>
        /// The size is always 1280 by 720 here, while Unity reports the real screen or window size.
        /// </summary>
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static int sleepTimeout
        {
            get { return m_SleepTimeout; }
            set { m_SleepTimeout = value; }
        }

        internal static void Reset()
        {
            m_SleepTimeout = -2;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        /// <summary>Stable per machine and user: MD5 of both names.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (MD5 md5 = MD5.Create())
                {
                    byte[] h = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    var sb = new StringBuilder();
                    foreach (byte b in h)
                        sb.Append(b.ToString("x2"));
                    return sb.ToString();
                }
            }
        }
    }

    public enum KeyCode
    {
        S = 115,
        W = 119,
    }

    /// <summary>No keyboard here: no key is ever pressed.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }

    /// <summary>Writes to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        internal static void Warn(string message)
        {
            LogWarning(message);
        }

        /// <summary>
        /// Internal, and there is no public LogError or LogException as Unity's Debug has, so game
        /// code calling those won't compile against this stub.
        /// </summary>
        internal static void Error(string message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        internal static void Exception(Exception e)
        {
            Console.Error.WriteLine("Exception: " + e);
        }
    }
}
