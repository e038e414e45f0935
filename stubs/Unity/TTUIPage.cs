// Stand-in for the TinyTeam UI page framework (TinyTeam.UI: TTUIPage, UIType, UIMode, UICollider).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TinyTeam.UI
{
    public enum UIType
    {
        Normal,
        PopUp,
    }

    public enum UIMode
    {
        DoNothing,
    }

    public enum UICollider
    {
        None,
    }

    /// <summary>
    /// One instance per page type. The first ShowPage makes it and instantiates the view at uiPath
    /// under the UI root (named as the view's root, e.g. "Login_UI"), then calls Awake(go) once;
    /// every ShowPage sets data, activates the object and calls Refresh().
    /// </summary>
    public abstract class TTUIPage
    {
        private static readonly Dictionary<string, TTUIPage> allPages = new Dictionary<string, TTUIPage>();
        // Pages in the order they were last shown.
        private static readonly List<TTUIPage> order = new List<TTUIPage>();
        private static GameObject uiRoot;

        public string uiPath = string.Empty;
        public GameObject gameObject;
        public Transform transform;
        private object m_Data;

        protected TTUIPage(UIType type, UIMode mode, UICollider collider)
        {
        }

        public object data
        {
            get { return m_Data; }
        }

        /// <summary>Called once, right after the page's object is made.</summary>
        public virtual void Awake(GameObject go)
        {
        }

        /// <summary>Called on every show.</summary>
        public virtual void Refresh()
        {
        }

        public virtual void Hide()
        {
            if (gameObject != null)
                gameObject.SetActive(false);
            m_Data = null;
        }

        /// <summary>The pages whose object is active, in the order they were last shown.</summary>
        public static IEnumerable<TTUIPage> ActivePages
        {
            get
            {
                var list = new List<TTUIPage>();
                foreach (TTUIPage p in order)
                {
                    if (p.gameObject != null && p.gameObject.activeSelf)
                        list.Add(p);
                }
                return list;
            }
        }

        public static void ShowPage<T>() where T : TTUIPage, new()
        {
            Show<T>(null);
        }

        public static void ShowPage<T>(object pageData) where T : TTUIPage, new()
        {
            Show<T>(pageData);
        }

        public static void ClosePage<T>() where T : TTUIPage
        {
            TTUIPage page;
            if (!allPages.TryGetValue(typeof(T).ToString(), out page))
            {
                Debug.Error("[UI] " + typeof(T).Name + " has not been shown, nothing to close");
                return;
            }
            if (page.gameObject == null || !page.gameObject.activeSelf)
                return;
            page.Hide();
        }

        private static void Show<T>(object pageData) where T : TTUIPage, new()
        {
            string key = typeof(T).ToString();
            TTUIPage page;
            if (!allPages.TryGetValue(key, out page))
            {
                page = new T();
                allPages[key] = page;
            }
            if (page.gameObject == null)
            {
                GameObject prefab = Resources.Load<GameObject>(page.uiPath);
                if (prefab == null)
                {
                    Debug.Error("[UI] no view at Resources/" + page.uiPath + " for " + typeof(T).Name);
                    return;
                }
                GameObject go = (GameObject)Engine.Instantiate(prefab, Root().transform);
                go.name = prefab.name;
                page.gameObject = go;
                page.transform = go.transform;
                page.Awake(go);
            }
            order.Remove(page);
            order.Add(page);
            page.m_Data = pageData;
            page.gameObject.SetActive(true);
            page.Refresh();
        }

        private static GameObject Root()
        {
            if (uiRoot == null)
                uiRoot = new GameObject("UIRoot", true, true);
            if (uiRoot.transform.parent == null)
                Engine.AddRoot(uiRoot);
            return uiRoot;
        }

        /// <summary>Forgets every page and the UI root (the runner's Reset).</summary>
        internal static void Clear()
        {
            allPages.Clear();
            order.Clear();
            uiRoot = null;
        }
    }
}
