// Stand-in for Unity's player loop: scene roots, life-cycle messages found by reflection, destruction, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit, OnGUI;
            public bool Any;
        }

        private static readonly List<GameObject> roots = new List<GameObject>();
        // Awake components whose type has at least one message, in wake order.
        private static readonly List<Component> live = new List<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();

        internal static IEnumerable<GameObject> Roots()
        {
            return roots.ToArray();
        }

        /// <summary>Active objects of the scene, shallowest first; depth 0 are the scene roots.</summary>
        internal static IEnumerable<KeyValuePair<Transform, int>> ActiveByDepth()
        {
            var level = new List<Transform>();
            foreach (GameObject r in Roots())
                level.Add(r.transform);
            for (int depth = 0; level.Count > 0; depth++)
            {
                var next = new List<Transform>();
                foreach (Transform t in level)
                {
                    if (!t.gameObject.activeInHierarchy)
                        continue;
                    yield return new KeyValuePair<Transform, int>(t, depth);
                    next.AddRange(t.children);
                }
                level = next;
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
                roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static Messages MessagesOf(Type type)
        {
            Messages m;
            if (messages.TryGetValue(type, out m))
                return m;
            m = new Messages
            {
                Awake = Find(type, "Awake"),
                OnEnable = Find(type, "OnEnable"),
                Start = Find(type, "Start"),
                Update = Find(type, "Update"),
                LateUpdate = Find(type, "LateUpdate"),
                FixedUpdate = Find(type, "FixedUpdate"),
                OnDisable = Find(type, "OnDisable"),
                OnDestroy = Find(type, "OnDestroy"),
                OnApplicationQuit = Find(type, "OnApplicationQuit"),
                OnGUI = Find(type, "OnGUI"),
            };
            m.Any = m.Awake != null || m.OnEnable != null || m.Start != null || m.Update != null || m.LateUpdate != null
                || m.FixedUpdate != null || m.OnDisable != null || m.OnDestroy != null || m.OnApplicationQuit != null || m.OnGUI != null;
            messages[type] = m;
            return m;
        }

        // Parameterless void method of that name, private ones and those of base classes included.
        internal static MethodInfo Find(Type type, string name, Type[] args = null)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, args ?? Type.EmptyTypes, null);
                // Only void methods count, so a Start returning IEnumerator, which Unity runs as a
                // coroutine, is never called here.
                if (mi != null && mi.ReturnType == typeof(void))
                    return mi;
            }
            return null;
        }

        internal static void Call(MethodInfo mi, Component c, object[] args = null)
        {
            if (mi == null)
                return;
            try
            {
                mi.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Exception(e.InnerException ?? e);
            }
        }

        // ---- life cycle ----

        internal static void Wake(Component c)
        {
            if (c.destroyed || c.owner == null || !c.owner.activeInHierarchy)
                return;
            Messages m = MessagesOf(c.GetType());
            if (!c.awoken)
            {
                c.awoken = true;
                if (m.Any)
                    live.Add(c);
                Call(m.Awake, c);
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !b.enableCalled && !c.destroyed && c.owner.activeInHierarchy)
                Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.enableCalled = true;
            Call(MessagesOf(b.GetType()).OnEnable, b);
        }

        internal static void Disable(Behaviour b)
        {
            b.enableCalled = false;
            Call(MessagesOf(b.GetType()).OnDisable, b);
        }

        /// <summary>Sends the activation or deactivation messages after go's active-in-hierarchy state may have changed.</summary>
        internal static void HierarchyChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now)
                return;
            if (now)
                ActivateTree(go);
            else
                DeactivateTree(go);
        }

        private static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                    return;
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active && go.activeInHierarchy)
                    ActivateTree(child.gameObject);
            }
        }

        private static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.enableCalled)
                    Disable(b);
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                    Coroutine.StopAll(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active)
                    DeactivateTree(child.gameObject);
            }
        }

        private static bool Runs(Component c)
        {
            if (c.destroyed || !c.awoken || c.owner == null)
                return false;
            Behaviour b = c as Behaviour;
            if (b != null && !b.enabled)
                return false;
            return c.owner.activeInHierarchy;
        }

        private static void RunStarts()
        {
            foreach (Component c in live.ToArray())
            {
                if (!started.Contains(c) && Runs(c))
                {
                    started.Add(c);
                    Call(MessagesOf(c.GetType()).Start, c);
                }
            }
        }

        private static void Broadcast(Func<Messages, MethodInfo> pick, bool startedOnly)
        {
            foreach (Component c in live.ToArray())
            {
                if (Runs(c) && (!startedOnly || started.Contains(c)))
                    Call(pick(MessagesOf(c.GetType())), c);
            }
        }

        /// <summary>One frame of dt seconds, in Unity's order.</summary>
        internal static void Frame(float dt)
        {
            Time.BeginFrame(dt);
            BluetoothLEHardwareInterface.Deliver();
            RunStarts();
            // Every fixed step that fits in the elapsed time runs here, however many there are;
            // Unity caps the time one frame may count with Time.maximumDeltaTime.
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    Broadcast(m => m.FixedUpdate, true);
                }
                finally
                {
                    Time.inFixed = false;
                }
            }
            RunStarts();
            Broadcast(m => m.Update, true);
            Coroutine.StepAll();
            Broadcast(m => m.LateUpdate, true);
            // OnGUI runs once per frame here; Unity calls it once per GUI event, so at least a
            // layout call and a repaint call each frame.
            Broadcast(m => m.OnGUI, true);
            ProcessDestroyQueue();
        }

        internal static void ApplicationQuit()
        {
            foreach (Component c in live.ToArray())
            {
                if (!c.destroyed)
                    Call(MessagesOf(c.GetType()).OnApplicationQuit, c);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if ((object)obj == null || obj.destroyed || destroyQueue.Contains(obj))
                return;
            destroyQueue.Add(obj);
        }

        internal static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                    DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                    DeactivateTree(go);
                DestroyTree(go);
                Transform p = go.transform.parentT;
                if (p != null)
                    p.children.Remove(go.transform);
                else
                    roots.Remove(go);
                return;
            }
            // Anything but a GameObject is only marked destroyed and forgotten here, so a
            // component given here gets no OnDisable or OnDestroy, both of which Unity sends when
            // destroying one.
            obj.destroyed = true;
            Resources.Forget(obj);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
                DestroyComponent(c);
            go.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            if (c.awoken)
                Call(MessagesOf(c.GetType()).OnDestroy, c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
                Coroutine.StopAll(mb);
            c.destroyed = true;
            live.Remove(c);
            started.Remove(c);
        }

        /// <summary>Destroys every scene object now, with OnDisable/OnDestroy, and forgets pending destroys.</summary>
        internal static void DestroyScene()
        {
            foreach (GameObject go in roots.ToArray())
                DestroyNow(go);
            ProcessDestroyQueue();
            roots.Clear();
            live.Clear();
            started.Clear();
            destroyQueue.Clear();
        }

        // ---- Instantiate ----

        private sealed class RefEq : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        /// <summary>
        /// Copies the object tree of original (a GameObject): same names,
        /// active flags, positions and component field values; references to objects inside the tree
        /// point to their copies. The copy goes under parent (or becomes a scene root) and then wakes.
        /// </summary>
        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject src = original as GameObject;
            // Only a GameObject can be copied here; Unity also copies a component, by cloning its
            // GameObject and returning the copied component.
            if (src == null)
                throw new ArgumentException("Instantiate: the object to copy is null or not a GameObject");
            var map = new Dictionary<Object, Object>(new RefEq());
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneTree(src, map, pairs);
            foreach (var pair in pairs)
                CopyFields(pair.Key, pair.Value, map);
            copy.name = src.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.parentT = parent;
                parent.children.Add(copy.transform);
            }
            else
            {
                AddRoot(copy);
            }
            if (copy.activeInHierarchy)
                ActivateTree(copy);
            return copy;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, true, src.transform is RectTransform);
            dst.active = src.active;
            dst.tag = src.tag;
            map[src] = dst;
            map[src.transform] = dst.transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, dst.transform));
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.parentT = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        // Copies what Unity serializes: value types, strings, Object references, arrays and lists of
        // those. Other reference fields keep the copy's own initial value; events copy their
        // persistent (view-set) calls only.
        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(src);
                    if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
                    {
                        UnityEventBase de = f.GetValue(dst) as UnityEventBase;
                        if (v != null && de != null)
                            de.CopyPersistent((UnityEventBase)v, map);
                        continue;
                    }
                    // Private fields are copied here even without SerializeField, which Unity
                    // needs before it copies a private field.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral)
                        continue;
                    object nv;
                    if (TryCopy(f.FieldType, v, map, out nv))
                        f.SetValue(dst, nv);
                }
            }
        }

        private static bool Copyable(Type t)
        {
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
        }

        private static bool TryCopy(Type ft, object v, Dictionary<Object, Object> map, out object nv)
        {
            nv = null;
            if (ft.IsValueType || ft == typeof(string))
            {
                nv = v;
                return true;
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                Object o = v as Object;
                Object m;
                nv = (object)o != null && map.TryGetValue(o, out m) ? m : v;
                return true;
            }
            if (ft.IsArray && ft.GetArrayRank() == 1 && Copyable(ft.GetElementType()))
            {
                // A null array or list stays null in the copy here; Unity's serializer gives an
                // empty one instead.
                if (v == null)
                    return true;
                Array a = (Array)v;
                Array na = Array.CreateInstance(ft.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    TryCopy(ft.GetElementType(), a.GetValue(i), map, out e);
                    na.SetValue(e, i);
                }
                nv = na;
                return true;
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Copyable(ft.GetGenericArguments()[0]))
            {
                if (v == null)
                    return true;
                Type et = ft.GetGenericArguments()[0];
                IList nl = (IList)Activator.CreateInstance(ft);
                foreach (object item in (IList)v)
                {
                    object e;
                    TryCopy(et, item, map, out e);
                    nl.Add(e);
                }
                nv = nl;
                return true;
            }
            return false;
        }
    }
}
