using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the pools that are created with a name, so they can be found again by GetPool.
/// </summary>
public class PoolManager
{
    private static readonly PoolManager _instance = new PoolManager();
    private Dictionary<string, Pool> dicPool = new Dictionary<string, Pool>();

    public static PoolManager instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Creates count objects at once. A pool with no name is not kept by name; a name that is
    /// already kept gives the pool made before.
    /// </summary>
    public Pool CreatPool(GameObject prefab, bool isDontDestroyOnLoad, string name, int count)
    {
        Pool pool = string.IsNullOrEmpty(name) ? null : dicPool.TryGet(name);
        if (pool == null)
        {
            pool = new Pool(prefab, isDontDestroyOnLoad);
            if (!string.IsNullOrEmpty(name))
                dicPool.Add(name, pool);
        }
        for (int i = 0; i < count; i++)
        {
            pool.RestoreOneGo(pool.CreatOneGo());
        }
        return pool;
    }

    public Pool GetPool(string name)
    {
        return dicPool.TryGet(name);
    }
}

public class Pool
{
    private GameObject prefab;
    private bool isDontDestroyOnLoad;
    private List<GameObject> lisIdleGo = new List<GameObject>();

    public Pool(GameObject prefab, bool isDontDestroyOnLoad)
    {
        this.prefab = prefab;
        this.isDontDestroyOnLoad = isDontDestroyOnLoad;
    }

    public GameObject CreatOneGo()
    {
        GameObject go = Object.Instantiate(prefab);
        if (isDontDestroyOnLoad)
            Object.DontDestroyOnLoad(go);
        return go;
    }

    /// <summary>
    /// An idle object, or a new one when none is idle; it is activated and its OnUse called.
    /// </summary>
    public GameObject GetOneGo()
    {
        // Objects destroyed with their scene are dropped.
        lisIdleGo.RemoveAll(idle => idle == null);
        GameObject go;
        if (lisIdleGo.Count > 0)
        {
            go = lisIdleGo[lisIdleGo.Count - 1];
            lisIdleGo.RemoveAt(lisIdleGo.Count - 1);
        }
        else
        {
            go = CreatOneGo();
        }
        go.SetActive(true);
        PoolObject poolObject = go.GetComponent<PoolObject>();
        if (poolObject != null)
        {
            poolObject.pool = this;
            poolObject.OnUse();
        }
        return go;
    }

    public void RestoreOneGo(GameObject go)
    {
        go.SetActive(false);
        if (isDontDestroyOnLoad)
            Object.DontDestroyOnLoad(go);
        if (!lisIdleGo.Contains(go))
            lisIdleGo.Add(go);
    }
}
