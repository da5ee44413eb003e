/*
 * Schedules Restore half a second after every enable of this pooled object.
 */
using UnityEngine;

public class EveryCube : PoolObject
{
    void OnEnable()
    {
        Debug.Log("0.5s发出Restore请求!");
        Invoke("Restore", 0.5f);
    }
}
