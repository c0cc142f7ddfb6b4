/*
 * Turns bullet and suck-gun contacts on a fish into damage and effects, in two stages: the trigger
 * callbacks only count hits and record the latest fire value and hit position, and Update then
 * applies each counter once per frame through three handlers that reset it. All three handlers
 * read the one shared damage field, so hits of every kind are priced at the most recently recorded
 * fire value. Coins drop per hit only while the moreCoins buff is on.
 */
using UnityEngine;

public class FishTrigger : MonoBehaviour
{
    public BaseFish self;
    private int netCount = 0;
    private int laserCount = 0;
    private int suckCount = 0;
    /// <summary>
    /// Overwritten by each counted hit and multiplied by a count later, e.g. three net hits at fire
    /// value 10 give BeHurt(30).
    /// </summary>
    double damage = 0;
    Vector3 netEffectPos;
    Vector3 laserEffectPos;

    float sucktimer = 0;
    public Transform suckFishGun;

    void Start()
    {
    }

    void Update()
    {
        UpdateHandleNetCount();
        UpdateHandleLaserCount();
        UpdateHandleSuckCount();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!col.gameObject.activeSelf)
        {
            return;
        }
        if (self.death)
        {
            return;
        }

        if (col.CompareTag("fishNetBullet"))
        {
            damage = GameDataMgr.GetFireValue();
            netCount++;
            GamePool.Despawn(col);
            netEffectPos = col.transform.position;
        }
        else if (col.CompareTag("LaserBullet"))
        {
            damage = GameDataMgr.GetFireValue();
            laserCount++;
            GamePool.Despawn(col);
            laserEffectPos = col.transform.position;
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (!col.gameObject.activeSelf)
        {
            return;
        }
        // While this fish's protective cover node is active, suck-gun contact neither builds up
        // time nor counts hits.
        if (self.function == FishFunction.ProtectiveCover && self.GetComponent<Fish_tiaowenyu>().protectedCoverNode.gameObject.activeSelf)
        {
            return;
        }
        if (col.CompareTag("suckGun") && !self.death)
        {
            // Contact time is scaled by fingerFactor and counted as one hit each time it reaches
            // addRate, e.g. addRate 0.5 with factor 1 gives one hit per half second.
            sucktimer += Time.deltaTime * GameMgr.Instance.fingerFactor;
            // Kept at 0.5 while a suck gun touches the fish and set back to 1 in OnTriggerExit2D.
            self.suckWeaponFactor = 0.5f;
            if (sucktimer >= GameMgr.Instance.player.gamePlayerShootBullet.addRate)
            {
                sucktimer = 0;
                damage = GameDataMgr.GetFireValue();
                suckCount++;
                // The gun collider's grandparent is kept as the target passed to BeHurtBySuckGun.
                suckFishGun = col.transform.parent.parent;
            }
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("suckGun"))
        {
            self.suckWeaponFactor = 1;
        }
    }

    void UpdateHandleNetCount()
    {
        if (netCount > 0)
        {
            self.BeHurt(damage * netCount);
            if (BuffMgr.Instance.moreCoins)
            {
                self.DropOneCoin(GameDataMgr.GetCoinValue() * netCount);
            }
            // Reset before the effect spawns, so these hits are applied only once.
            netCount = 0;
            GamePool.SpawnFishNetHitEffect(this).GetComponent<FishNetHitEffect>().Play(this.transform, netEffectPos);
        }
    }

    void UpdateHandleLaserCount()
    {
        if (laserCount > 0)
        {
            // Laser hits deal half the fire value each.
            self.BeHurt(damage * laserCount * 0.5f);
            if (BuffMgr.Instance.moreCoins)
            {
                self.DropOneCoin(GameDataMgr.GetCoinValue() * laserCount);
            }
            
            laserCount = 0;
            GamePool.SpawnHitedLaserEffect(this).GetComponent<HitedLaserEffect>().Init(this.transform);
        }
    }

    void UpdateHandleSuckCount()
    {
        if (suckCount > 0)
        {
            // Suck hits deal 1.5 times the fire value, e.g. value 10 and two hits give 30.
            self.BeHurtBySuckGun(damage * suckCount * 1.5f, suckFishGun);
            // The text doubles the shown figure under firePowerUp, while BeHurtBySuckGun is passed
            // the undoubled amount.
            GamePool.SpawnBeSuckText(this).GetComponent<BeSuckText>().Init(self, BuffMgr.Instance.firePowerUp ? damage * suckCount * 1.5f * 2 : damage * suckCount * 1.5f);
            if (BuffMgr.Instance.moreCoins)
            {
                self.DropOneCoin(GameDataMgr.GetCoinValue() * suckCount);
            }
            suckCount = 0;
        }
    }
}
