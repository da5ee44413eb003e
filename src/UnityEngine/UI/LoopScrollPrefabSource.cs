/*
 * Supplies scroll cells from an object pool built from poolPrefab on the first GetObject call, and
 * gives cells back to it in ReturnObject. GetObject must run before ReturnObject.
 */
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public class LoopScrollPrefabSource
    {
        public GameObject poolPrefab;
        public bool isDontDestroyOnLoad = false;

        private Pool pool;
        private bool inited = false;

        /// <summary>
        /// 获得物体
        /// </summary>
        /// <returns></returns>
        public virtual GameObject GetObject()
        {
            if (!inited)
            {
                pool = PoolManager.instance.CreatPool(poolPrefab, isDontDestroyOnLoad, null, -1);
                inited = true;
            }
            // Later calls reuse the same pool, so changing poolPrefab afterwards has no effect.
            return pool.GetOneGo();
        }
        /// <summary>
        /// 将物体返回对象池
        /// </summary>
        /// <param name="go"></param>
        public virtual void ReturnObject(Transform go)
        {
            pool.RestoreOneGo(go.gameObject);
        }
    }
}
