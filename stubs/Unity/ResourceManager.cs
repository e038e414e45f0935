// Stand-in for the EasyObjectPool ResourceManager bundled with LoopScrollRect: pools of copies of Resources views.
using System.Collections.Generic;
using UnityEngine;

public enum PoolInflationType
{
    DOUBLE,
}

public class ResourceManager : MonoBehaviour
{
    private sealed class Pool
    {
        public GameObject template;
        public readonly Stack<GameObject> free = new Stack<GameObject>();
        public int total;
    }

    private static ResourceManager instance;
    private readonly Dictionary<string, Pool> pools = new Dictionary<string, Pool>();
    private readonly Dictionary<GameObject, Pool> owners = new Dictionary<GameObject, Pool>();

    public static ResourceManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("ResourceManager", typeof(ResourceManager));
                instance = go.GetComponent<ResourceManager>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    /// <summary>Makes size inactive copies of the view at Resources path poolName (once per name).</summary>
    public void InitPool(string poolName, int size, PoolInflationType type = PoolInflationType.DOUBLE)
    {
        if (pools.ContainsKey(poolName))
            return;
        GameObject template = Resources.Load<GameObject>(poolName);
        if (template == null)
        {
            Debug.LogWarning("ResourceManager: no view at Resources/" + poolName);
            return;
        }
        Pool pool = new Pool { template = template };
        pools[poolName] = pool;
        Grow(pool, size < 1 ? 1 : size);
    }

    private void Grow(Pool pool, int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(pool.template);
            go.name = pool.template.name;
            go.SetActive(false);
            go.transform.SetParent(transform, false);
            owners[go] = pool;
            pool.free.Push(go);
            pool.total++;
        }
    }

    /// <summary>
    /// A free copy from the pool (activated if autoActive); an empty pool doubles; a missing pool
    /// gives null (src passes autoCreate 0).
    /// </summary>
    public GameObject GetObjectFromPool(string poolName, bool autoActive = true, int autoCreate = 0)
    {
        Pool pool;
        if (!pools.TryGetValue(poolName, out pool))
        {
            Debug.LogWarning("ResourceManager: no pool named " + poolName);
            return null;
        }
        while (pool.free.Count > 0 && pool.free.Peek() == null)
        {
            pool.free.Pop();
            pool.total--;
        }
        if (pool.free.Count == 0)
            Grow(pool, pool.total > 0 ? pool.total : 1);
        GameObject go = pool.free.Pop();
        if (autoActive)
            go.SetActive(true);
        return go;
    }

    /// <summary>Deactivates a pooled copy and makes it free again.</summary>
    public void ReturnObjectToPool(GameObject go)
    {
        Pool pool;
        if (go == null || !owners.TryGetValue(go, out pool))
        {
            Debug.LogWarning("ResourceManager: " + (go == null ? "null" : go.name) + " is not a pooled object");
            return;
        }
        if (pool.free.Contains(go))
            return;
        go.SetActive(false);
        go.transform.SetParent(transform, false);
        pool.free.Push(go);
    }
}
