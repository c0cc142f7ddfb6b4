/*
 * Absorbs net bullets: when an active collider tagged fishNetBullet enters this trigger, the
 * bullet is returned to the pool and a hit effect plays where it struck.
 */
using UnityEngine;

public class ProtectCoverTrigger : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("fishNetBullet"))
            if(col.gameObject.activeSelf)
            {
                GamePool.Despawn(col);
                GamePool.SpawnFishNetHitEffect(this).GetComponent<FishNetHitEffect>().Play(transform, col.transform.position);
            }
    }
}
