// Stand-in for Unity's prefab deserialisation: builds a GameObject template from a view file (see DESIGN.md "Views").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using LitJson;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Reads a JSON view into an inactive template tree in two passes: Node creates objects,
    /// transforms and components depth first and queues each component's field map, then Build
    /// applies the queue against the finished root so that paths resolve to nodes created later in
    /// the file, unlike Unity, which stores prefabs as serialized YAML assets.
    /// </summary>
    internal static class ViewLoader
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>
        /// A view node is {name, active, position, components {Class: {field: value}}, children}.
        /// The result is a template: not in the scene, never awake. Fields are set once the whole
        /// tree exists, so paths can point anywhere in it.
        /// </summary>
        internal static GameObject Build(string file)
        {
            JsonData root = JsonMapper.ToObject(File.ReadAllText(file));
            var pending = new List<KeyValuePair<Component, JsonData>>();
            GameObject go = Node(root, null, pending, Path.GetFileNameWithoutExtension(file));
            foreach (var p in pending)
                SetFields(p.Key, p.Value, go, file);
            return go;
        }

        private static bool Has(JsonData node, string key)
        {
            return node.IsObject && node.ContainsKey(key) && node[key] != null;
        }

        private static GameObject Node(JsonData node, Transform parent, List<KeyValuePair<Component, JsonData>> pending, string defaultName)
        {
            GameObject go = new GameObject(Has(node, "name") ? (string)node["name"] : defaultName, false, true);
            if (Has(node, "active"))
                go.active = (bool)node["active"];
            if (Has(node, "position"))
                go.transform.localPosition = (Vector3)Convert(node["position"], typeof(Vector3), null, "position");
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            if (Has(node, "components"))
            {
                JsonData comps = node["components"];
                foreach (string cname in comps.Keys)
                {
                    Type t = Resolve(cname);
                    if (t == null)
                    {
                        Debug.Error("view: no component class '" + cname + "' (object " + go.name + ")");
                        continue;
                    }
                    // A Transform (or RectTransform) entry matches the object's existing
                    // transform, so its fields are set there instead of attaching a second
                    // transform component.
                    Component c = go.transform;
                    if (!t.IsInstanceOfType(c))
                    {
                        c = (Component)Activator.CreateInstance(t, true);
                        go.Attach(c);
                    }
                    JsonData fields = comps[cname];
                    if (fields != null && fields.IsObject && fields.Count > 0)
                        pending.Add(new KeyValuePair<Component, JsonData>(c, fields));
                }
            }
            if (Has(node, "children"))
            {
                JsonData kids = node["children"];
                for (int i = 0; i < kids.Count; i++)
                    Node(kids[i], go.transform, pending, "GameObject");
            }
            return go;
        }

        /// <summary>A component class by name (or full name) across the loaded assemblies.</summary>
        internal static Type Resolve(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found))
                return found;
            found = Search(name);
            if (found == null)
            {
                try
                {
                    Assembly.Load("DrumLearn");
                }
                catch (Exception)
                {
                }
                found = Search(name);
            }
            if (found != null)
                types[name] = found;
            return found;
        }

        private static Type Search(string name)
        {
            Type byName = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                foreach (Type t in all)
                {
                    if (t == null || t.IsAbstract || !typeof(Component).IsAssignableFrom(t))
                        continue;
                    if (t.FullName == name)
                        return t;
                    if (byName == null && t.Name == name)
                        byName = t;
                }
            }
            return byName;
        }

        private static void SetFields(Component c, JsonData fields, GameObject root, string file)
        {
            foreach (string key in fields.Keys)
            {
                string where = file + ": " + c.gameObject.name + "/" + c.GetType().Name + "." + key;
                try
                {
                    SetField(c, key, fields[key], root, where);
                }
                catch (Exception e)
                {
                    Debug.Error("view " + where + ": " + e.Message);
                }
            }
        }

        /// <summary>
        /// Unlike Unity's serializer, which writes only serialized fields, a key here may also name
        /// a property, whose setter then runs, or a non-public field with no serialization
        /// attribute; the first match found while walking up from the runtime type wins.
        /// </summary>
        private static void SetField(Component c, string key, JsonData value, GameObject root, string where)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(key, all);
                if (f != null)
                {
                    if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
                        AddCalls((UnityEventBase)f.GetValue(c), value, root, where);
                    else
                        f.SetValue(c, Convert(value, f.FieldType, root, where));
                    return;
                }
                PropertyInfo p = t.GetProperty(key, all);
                if (p != null)
                {
                    if (typeof(UnityEventBase).IsAssignableFrom(p.PropertyType))
                        AddCalls((UnityEventBase)p.GetValue(c), value, root, where);
                    else if (p.CanWrite)
                        p.SetValue(c, Convert(value, p.PropertyType, root, where));
                    else
                        Debug.Error("view " + where + ": property has no setter");
                    return;
                }
            }
            Debug.Error("view " + where + ": no such field or property");
        }

        // An event takes persistent calls: ["path:Component.Method", ...] ("path:" may be left out
        // for the view root); the method is parameterless, of any visibility.
        private static void AddCalls(UnityEventBase ev, JsonData value, GameObject root, string where)
        {
            for (int i = 0; i < value.Count; i++)
            {
                string s = (string)value[i];
                int colon = s.LastIndexOf(':');
                string path = colon < 0 ? string.Empty : s.Substring(0, colon);
                string rest = s.Substring(colon + 1);
                int dot = rest.LastIndexOf('.');
                GameObject target = At(root, path, where);
                Type t = dot < 0 ? null : Resolve(rest.Substring(0, dot));
                Component comp = target == null || t == null ? null : target.GetComponent(t);
                MethodInfo m = comp == null ? null : Engine.Find(t, rest.Substring(dot + 1));
                if (m == null)
                    Debug.Error("view " + where + ": no call target '" + s + "'");
                else
                    ev.AddPersistent(comp, m);
            }
        }

        private static GameObject At(GameObject root, string path, string where)
        {
            if (string.IsNullOrEmpty(path))
                return root;
            Transform t = root.transform.Find(path);
            if (t == null)
                Debug.Error("view " + where + ": no object at path '" + path + "'");
            return t == null ? null : t.gameObject;
        }

        private static double Num(JsonData v)
        {
            if (v.IsInt)
                return (int)v;
            if (v.IsLong)
                return (long)v;
            if (v.IsDouble)
                return (double)v;
            if (v.IsString)
                return double.Parse((string)v, CultureInfo.InvariantCulture);
            throw new FormatException("expected a number");
        }

        private static float F(JsonData arr, int i, float dflt)
        {
            return i < arr.Count ? (float)Num(arr[i]) : dflt;
        }

        internal static object Convert(JsonData v, Type t, GameObject root, string where)
        {
            if (v == null)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(GameObject))
                return At(root, (string)v, where);
            if (typeof(Component).IsAssignableFrom(t))
            {
                GameObject go = At(root, (string)v, where);
                Component c = go == null ? null : go.GetComponent(t);
                if (go != null && c == null)
                    Debug.Error("view " + where + ": no " + t.Name + " on '" + (string)v + "'");
                return c;
            }
            // Asset references are loaded by Resources path here, whereas Unity prefabs refer to
            // assets by GUID.
            if (typeof(Object).IsAssignableFrom(t))
                return Resources.Load((string)v, t);
            if (t == typeof(string))
                return v.IsString ? (string)v : v.ToString();
            if (t == typeof(bool))
                return (bool)v;
            if (t.IsPrimitive)
                return System.Convert.ChangeType(Num(v), t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector3))
                return new Vector3(F(v, 0, 0f), F(v, 1, 0f), F(v, 2, 0f));
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                Array a = Array.CreateInstance(et, v.Count);
                for (int i = 0; i < v.Count; i++)
                    a.SetValue(Convert(v[i], et, root, where), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(t);
                for (int i = 0; i < v.Count; i++)
                    list.Add(Convert(v[i], et, root, where));
                return list;
            }
            throw new NotSupportedException("a view can't set a field of type " + t.Name);
        }
    }
}
