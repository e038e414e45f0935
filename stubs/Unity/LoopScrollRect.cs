// Stand-in for the LoopScrollRect package (UnityEngine.UI.LoopScrollRect/LoopVerticalScrollRect): one cell per item, made from a view.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.UI
{
    /// <summary>
    /// Cells are copies of the view at Resources path <c>prefabName</c>, placed under <c>content</c>
    /// (default: the child "Content", else this object) and named "&lt;view name&gt; &lt;index&gt;"; each cell
    /// gets the message ScrollCellIndex(index) on every component that has it.
    /// </summary>
    public abstract class LoopScrollRect : MonoBehaviour
    {
        public int totalCount;
        private string prefabName = string.Empty;
        private RectTransform content = null;
        [System.NonSerialized] private readonly List<GameObject> cells = new List<GameObject>();
        // Cells taken out of the list wait here to be used again, as the plug-in's pool keeps them.
        [System.NonSerialized] private readonly List<GameObject> pool = new List<GameObject>();
        [System.NonSerialized] private int firstIndex;

        private Transform Content
        {
            get
            {
                if (content != null)
                    return content;
                Transform c = transform.Find("Content");
                return c != null ? c : transform;
            }
        }

        /// <summary>Takes every cell out to the pool; totalCount becomes 0.</summary>
        public void ClearCells()
        {
            foreach (GameObject cell in cells)
            {
                Pool(cell);
            }
            cells.Clear();
            firstIndex = 0;
            totalCount = 0;
        }

        /// <summary>Adds or removes cells to match totalCount and sends each its index again.</summary>
        public void RefreshCells()
        {
            int want = totalCount - firstIndex;
            if (want < 0)
                want = 0;
            while (cells.Count > want)
            {
                GameObject last = cells[cells.Count - 1];
                cells.RemoveAt(cells.Count - 1);
                Pool(last);
            }
            GameObject prefab = null;
            while (cells.Count < want)
            {
                if (pool.Count > 0)
                {
                    GameObject reused = pool[pool.Count - 1];
                    pool.RemoveAt(pool.Count - 1);
                    reused.SetActive(true);
                    cells.Add(reused);
                    continue;
                }
                if (prefab == null)
                    prefab = Resources.Load<GameObject>(prefabName);
                if (prefab == null)
                {
                    Debug.Error("LoopScrollRect on " + name + ": no cell view at Resources/" + prefabName);
                    return;
                }
                GameObject cell = (GameObject)Engine.Instantiate(prefab, Content);
                cells.Add(cell);
            }
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].name = (prefab != null ? prefab.name : cells[i].name.Split(' ')[0]) + " " + (firstIndex + i);
                SendIndex(cells[i], firstIndex + i);
            }
        }

        /// <summary>Rebuilds the cells for the items from offset on.</summary>
        public void RefillCells(int offset = 0)
        {
            int count = totalCount;
            ClearCells();
            totalCount = count;
            firstIndex = offset < 0 ? 0 : offset;
            RefreshCells();
        }

        // A pooled cell loses its index, so that paths name only the cells in the list.
        private void Pool(GameObject cell)
        {
            cell.SetActive(false);
            cell.name = cell.name.Split(' ')[0];
            pool.Add(cell);
        }

        private static void SendIndex(GameObject cell, int index)
        {
            foreach (Component c in cell.components.ToArray())
            {
                MethodInfo m = Engine.Find(c.GetType(), "ScrollCellIndex", new[] { typeof(int) });
                if (m != null && !c.destroyed)
                    Engine.Call(m, c, new object[] { index });
            }
        }
    }

    public class LoopVerticalScrollRect : LoopScrollRect
    {
    }
}
