/*
 * Hands this sphere back to the Pool_Sphere pool half a second after each enable.
 */
using UnityEngine;

public class EverySphere : MonoBehaviour
{
    void OnEnable()
    {
        Debug.Log("0.5s发出Restore请求!");
        // Invoke finds Restore by its name string, so the two names must stay in step.
        Invoke("Restore", 0.5f);
    }

    private void Restore()
    {
        PoolManager.instance.GetPool("Pool_Sphere").RestoreOneGo(gameObject);
    }
}
