/*
 * Scales a death effect uniformly and returns it to GamePool 0.5 seconds after Init.
 */
using RENLAVO;
using UnityEngine;

public class FishDeathAnimation : MonoBehaviour
{
    void Start()
    {
        
    }

    public void Init(float scale)
    {
        transform.localScale = Vector3.one * scale;
        this.DelayCall(0.5f, () => { GamePool.Despawn(this); });
    }
}
