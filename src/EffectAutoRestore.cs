/*
 * Pooled effect that schedules its own Restore, by name through Invoke, delayTime seconds after
 * each time it is taken into use.
 */
using UnityEngine;

//效果自动回收（音效或粒子）
public class EffectAutoRestore : PoolObject {
    public float delayTime = 1.0f;

    //使用后重新计时
    public override void OnUse()
    {
        base.OnUse();
        Invoke("Restore", delayTime);
    }
}
