/*
 * Gives gameplay code one extension method per pooled resource, so callers write this.SpawnX()
 * instead of repeating pool keys. Object and particle spawners pass the caller's scene and a fixed
 * key to DDPool.SpawnGO or DDPool.SpawnPS. Sound spawners pass only a key to DDPool.SpawnAS and
 * never read the calling component. The Despawn overloads give an object's transform back to
 * DDPool. Only the string key selects the entry, and several keys differ from their method names,
 * so changing a key changes which resource is spawned.
 */
using RENLAVO;
using UnityEngine;

/// <summary>
/// 对象池的操作
/// </summary>
public static class GamePool
{
    //额外生成
    public static GameObject SpawnHitedLaserEffect(this Component aComponent)
    {
        // The scene comes from the calling component's own GameObject, so the pool is told the
        // caller's scene rather than one chosen here.
        return DDPool.SpawnGO(aComponent.gameObject.scene, "HitedLaserEffect");
    }

    public static GameObject SpawnBeSuckText(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "BeSuckText");
    }

    public static GameObject SpawnUIImageCoin(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "UIImageCoin");
    }

    public static GameObject SpawnFishBone(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "FishBone");
    }

    public static GameObject SpawnBubble(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "Bubble");
    }


    public static GameObject SpawnUILvlPrefab(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "UILvlPrefab");
    }

    public static GameObject SpawnUIbuff(this Component aComponent)
    {
        // The key is "UIBuff" with a capital B, although the method is named SpawnUIbuff; the key,
        // not the method name, picks the entry.
        return DDPool.SpawnGO(aComponent.gameObject.scene, "UIBuff");
    }


    public static GameObject SpawnNormalBullet(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "NormalBullet");
    }

    public static GameObject SpawnLaserBullet(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "LaserBullet");
    }

    public static GameObject SpawnFishNetHitEffect(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "FishNetHitEffect");
    }

    public static GameBuff SpawnGameBuff(this Component aComponent)
    {
        // Unlike its neighbours, this returns the GameBuff component of the spawned object;
        // Unity's GetComponent yields null if that object has no GameBuff.
        return DDPool.SpawnGO(aComponent.gameObject.scene, "GameBuff").
        GetComponent<GameBuff>();
    }

    /// <summary>
    /// The four death animations are separate keys numbered 1 to 4; a caller choosing one by number
    /// has to map it to these methods itself.
    /// </summary>
    public static GameObject SpawnFishDeathAnimation1(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "FishDeathAnimation1");
    }

    public static GameObject SpawnFishDeathAnimation2(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "FishDeathAnimation2");
    }

    public static GameObject SpawnFishDeathAnimation3(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "FishDeathAnimation3");
    }

    public static GameObject SpawnFishDeathAnimation4(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "FishDeathAnimation4");
    }

    public static GameObject SpawnHelpPlayer(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "HelpPlayer");
    }

    public static GameObject SpawnGameCoin(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "GameCoin");
    }


    //音效
    public static AudioSource DaltelioSpawnGetCoin(this Component aComponent)
    {
        // Sound spawners pass no scene and ignore aComponent; the extension form only lets callers
        // write this.DaltelioSpawnGetCoin() like the other spawners.
        return DDPool.SpawnAS("GetCoin");
    }

    public static AudioSource DaltelioSpawn拉下(this Component aComponent)
    {
        return DDPool.SpawnAS("拉下");
    }

    public static AudioSource DaltelioSpawn滚动声音效(this Component aComponent)
    {
        return DDPool.SpawnAS("滚动声音效");
    }

    public static AudioSource DaltelioSpawnPlayerLvlUP(this Component aComponent)
    {
        // The key is spelled "Playerlvlup", with a lower-case "lvlup", unlike the method name.
        return DDPool.SpawnAS("Playerlvlup");
    }

    public static AudioSource DaltelioSpawnEatBadBuff(this Component aComponent)
    {
        // The buff sound keys mix Chinese and English text and must match the pool entry exactly,
        // character for character.
        return DDPool.SpawnAS("吃到BadBuff");
    }

    public static AudioSource DaltelioSpawnEatGoodBuff(this Component aComponent)
    {
        return DDPool.SpawnAS("吃到GoodBuff");
    }

    public static AudioSource DaltelioSpawn玩家爆炸音效(this Component aComponent)
    {
        return DDPool.SpawnAS("玩家爆炸音效");
    }

    public static AudioSource DaltelioSpawn复活倒计时3s音效(this Component aComponent)
    {
        return DDPool.SpawnAS("复活倒计时3s音效");
    }


    public static AudioSource DaltelioSpawn红色警告音效(this Component aComponent)
    {
        return DDPool.SpawnAS("红色警告音效");
    }

    public static AudioSource DaltelioSpawn鱼爆掉的音效(this Component aComponent)
    {
        return DDPool.SpawnAS("鱼爆掉的音效");
    }

    public static AudioSource DaltelioSpawn子弹打击音效(this Component aComponent)
    {
        return DDPool.SpawnAS("子弹打击音效");
    }

    public static AudioSource DaltelioSpawn发射子弹音效轻声(this Component aComponent)
    {
        return null;
    }

    public static AudioSource DaltelioSpawn按钮点击音效(this Component aComponent)
    {
        return DDPool.SpawnAS("按钮点击音效");
    }

    public static AudioSource DaltelioSpawn点击开始游戏音效(this Component aComponent)
    {
        return DDPool.SpawnAS("点击开始游戏音效");
    }

    //粒子
    public static ParticleSystem SpawnGamePlayerExplosion(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "GamePlayerExplosion");
    }

    public static ParticleSystem SpawnFishHugeEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "FishHugeEffect");
    }

    public static ParticleSystem SpawnFishSlowDownEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "FishSlowDownEffect");
    }

    public static ParticleSystem SpawnFishAddSpeedEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "FishAddSpeedEffect");
    }

    public static ParticleSystem SpawnCallSupportBuffEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "CallSupportBuffEffect");
    }

    public static ParticleSystem SpawnMoreCoinsBuffEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "MoreCoinsBuffEffect");
    }

    public static ParticleSystem SpawnShootSpeedBuffEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "ShootSpeedBuffEffect");
    }

    public static ParticleSystem SpawnFirepowerBuffEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "FirepowerBuffEffect");
    }

    public static ParticleSystem SpawnUpdateFirepowerEffect(this Component aComponent)
    {
        // The three upgrade effects use colour-named keys: the firepower upgrade uses
        // SpinPortalPink, the SS upgrade SpinPortalBlue and the coin upgrade SpinPortalGold.
        return DDPool.SpawnPS(aComponent.gameObject.scene, "SpinPortalPink");
    }
    public static ParticleSystem SpawnUpdateSSEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "SpinPortalBlue");
    }
    public static ParticleSystem SpawnUpdateCoinEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "SpinPortalGold");
    }

    public static ParticleSystem SpawnUIUpdateCoinEffect(this Component aComponent)
    {
        // The UI coin effect has its own key with a UI prefix, separate from SpinPortalGold, so
        // the two can be spawned independently.
        return DDPool.SpawnPS(aComponent.gameObject.scene, "UISpinPortalGold");
    }

    public static ParticleSystem SpawnCollisionEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "CollisionEffect");
    }


    public static ParticleSystem SpawnRecoveryEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "RecoveryEffect");
    }

    public static ParticleSystem SpawnShootFishEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "ShootFishEffect");
    }
    public static ParticleSystem SpawnSelfBoomEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "SelfBoomEffect");
    }

    public static ParticleSystem SpawnCureOtherEffect(this Component aComponent)
    {
        return DDPool.SpawnPS(aComponent.gameObject.scene, "CureOtherEffect");
    }

    public static GameObject SpawnNianyuBubble(this Component aComponent)
    {
        // This and SpawnSelfBoomTrigger return plain GameObjects through SpawnGO, even though they
        // sit after the particle spawners.
        return DDPool.SpawnGO(aComponent.gameObject.scene, "NianyuBubble");
    }

    public static GameObject SpawnSelfBoomTrigger(this Component aComponent)
    {
        return DDPool.SpawnGO(aComponent.gameObject.scene, "SelfBoomTrigger");
    }

    // ====================Despawn================

    public static void Despawn(this Component aComponent)
    {
        // A component's transform is its GameObject's transform, so this returns the whole object
        // to the pool, not just the component.
        DDPool.Despawn(aComponent.transform);
    }

    public static void Despawn(this GameObject aGameObject)
    {
        // Takes the same path as the Component overload, for callers that already hold a
        // GameObject.
        DDPool.Despawn(aGameObject.transform);
    }

}
