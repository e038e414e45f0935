// Stand-in for UnityEngine.Resources and its assets (Sprite, AudioClip): views become prefab templates, other assets blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        // Assets made outside Resources (clips from WWW), for FindObjectsOfTypeAll.
        private static readonly List<Object> loose = new List<Object>();

        internal static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>Untyped load: a sound (the only untyped asset src loads), the AudioClip placeholder.</summary>
        public static Object Load(string path)
        {
            // Unity's untyped Load returns whatever asset is stored at the path, of any type.
            return Load(path, typeof(AudioClip));
        }

        /// <summary>
        /// Only assets loaded through this class or added as loose are searched, so templates and
        /// scene objects are left out. Unity's version returns every loaded object of the type.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var found = new List<T>();
            foreach (Object o in assets.Values)
            {
                if (o is T && !o.destroyed)
                    found.Add((T)o);
            }
            foreach (Object o in loose)
            {
                if (o is T && !o.destroyed)
                    found.Add((T)o);
            }
            return found.ToArray();
        }

        private static string FileOf(string path, string ext)
        {
            return Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar) + ext);
        }

        internal static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject))
            {
                GameObject t;
                if (templates.TryGetValue(path, out t))
                    return t;
                string file = FileOf(path, ".json");
                if (!File.Exists(file))
                    return null;
                t = ViewLoader.Build(file);
                templates[path] = t;
                return t;
            }
            string key = type.FullName + ":" + path;
            Object a;
            if (assets.TryGetValue(key, out a))
                return a;
            // A blank instance is made and cached per type and path whether or not any file
            // exists, so such loads never return null; Unity returns null for a missing asset.
            a = MakeAsset(path, type);
            a.name = path.Substring(path.LastIndexOf('/') + 1);
            assets[key] = a;
            return a;
        }

        private static Object MakeAsset(string path, Type type)
        {
            // Clips loaded from Resources report length 0 here, while Unity gives the clip's real
            // length.
            if (type == typeof(AudioClip))
                return new AudioClip(0f);
            return (Object)Activator.CreateInstance(type, true);
        }

        internal static void AddLoose(Object o)
        {
            loose.Add(o);
        }

        internal static void Forget(Object o)
        {
            loose.Remove(o);
            foreach (var kv in assets)
            {
                if (ReferenceEquals(kv.Value, o))
                {
                    assets.Remove(kv.Key);
                    break;
                }
            }
        }

        internal static void Clear()
        {
            templates.Clear();
            assets.Clear();
            loose.Clear();
        }
    }

    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }

        /// <summary>A blank placeholder has no size.</summary>
        public Rect rect
        {
            get { return new Rect(0f, 0f, 0f, 0f); }
        }
    }

    public sealed class AudioClip : Object
    {
        private readonly float m_Length;

        internal AudioClip(float length)
        {
            m_Length = length;
        }

        /// <summary>Seconds.</summary>
        public float length
        {
            get { return m_Length; }
        }

        /// <summary>Length in seconds of a RIFF/WAVE file: data chunk size over byte rate; 0 if not a WAV.</summary>
        internal static float WavLength(byte[] wav)
        {
            if (wav == null || wav.Length < 12 || wav[0] != 'R' || wav[1] != 'I' || wav[2] != 'F' || wav[3] != 'F'
                || wav[8] != 'W' || wav[9] != 'A' || wav[10] != 'V' || wav[11] != 'E')
                return 0f;
            int byteRate = 0;
            long dataSize = -1;
            int pos = 12;
            while (pos + 8 <= wav.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, pos, 4);
                long size = BitConverter.ToUInt32(wav, pos + 4);
                if (id == "fmt " && pos + 20 <= wav.Length)
                    byteRate = BitConverter.ToInt32(wav, pos + 16);
                else if (id == "data")
                {
                    dataSize = Math.Min(size, wav.Length - pos - 8);
                    break;
                }
                pos += 8 + (int)size + (int)(size & 1);
            }
            if (byteRate <= 0 || dataSize < 0)
                return 0f;
            return (float)((double)dataSize / byteRate);
        }
    }
}
