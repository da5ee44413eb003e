using UnityEngine;

/// <summary>
/// An object handed out by a Pool. Restore hands it back to that pool.
/// </summary>
public class PoolObject : MonoBehaviour
{
    internal Pool pool;

    public virtual void OnUse()
    {
    }

    public void Restore()
    {
        if (pool != null)
        {
            pool.RestoreOneGo(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
