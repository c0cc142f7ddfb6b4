/*
 * Drives the player character through its round lifecycle: InitStart resets it to an idle, bobbing
 * pose with the stored weapon shown, InitEnterGame hands movement and firing to GamePlayerControl
 * and GamePlayerShootBullet, Death and Relive take it out and bring it back, and FinishCheckPoint
 * flies it off upward. ShootSwitch pairs each firing switch with WeaponTween, which keeps one
 * looping scale pulse per weapon; each pulse is created once and then paused or replayed. Buff
 * pickups routed here by GamePlayerBuffTrigger start BuffMgr timers and spawn effects parented to
 * the player. While the player is alive, the suction gun's sprites are recoloured every frame from
 * BuffMgr's firepower and coin flags. The suction gun's scale follows the shoot-speed level, plus
 * a temporary bonus added per shoot-speed buff until RecoverNormalSSState tweens it back.
 */
using UnityEngine;
using DG.Tweening;
using RENLAVO;

public class GamePlayer : MonoBehaviour
{
    #region Init
    /// <summary>
    /// 保护时间
    /// </summary>
    private float beProtectTime = 5;

    /// <summary>
    /// 保护动画的时间
    /// </summary>
    private float beProtectAnimationTime = 0.5f;
    #endregion

    #region Script
    /// <summary>
    /// 玩家控制脚本
    /// </summary>
    public GamePlayerControl gamePlayerControl;

    /// <summary>
    /// 玩家发射子弹的脚本
    /// </summary>
    public GamePlayerShootBullet gamePlayerShootBullet;

    /// <summary>
    /// 玩家保护罩
    /// </summary>
    public ProtectiveCoverRoot protectiveCoverRoot;
    #endregion

    #region ScriptAttribute
    /// <summary>
    /// 武器的Sp
    /// </summary>
    public SpriteRenderer weaponSp;

    /// <summary>
    /// 身体的Sp
    /// </summary>
    public SpriteRenderer bodySprender;

    /// <summary>
    /// 减速泡泡
    /// </summary>
    public GameObject slowdownBubble;

    /// <summary>
    /// 武器的类型
    /// </summary>
    public WeaponType weaponType;

    /// <summary>
    /// 收集鱼枪
    /// </summary>
    public GameObject suckFishGun;

    /// <summary>
    /// 火力伤害
    /// </summary>
    public double fireDamage;

    /// <summary>
    /// 收集鱼枪的旋转物体
    /// </summary>
    public Transform suckRotateRoot;

    /// <summary>
    /// 是否打开游戏
    /// </summary>
    public bool enterGame;

    /// <summary>
    /// 玩家触发器
    /// </summary>
    public GameObject buffTrigger;

    /// <summary>
    /// Sprites of the suction beam; when the gun is switched on, index 0 fades to a stronger alpha
    /// than the rest, and ChangeSuckSp gives all of them the same sprite.
    /// </summary>
    public SpriteRenderer[] suckSpRenderArr;

    /// <summary>
    /// Played when a coin, firepower or shoot-speed buff is eaten, and on revival if BuffMgr still
    /// reports one of those active; InitStart stops it.
    /// </summary>
    public ParticleSystem buffPs;
    #endregion

    #region Private
    /// <summary>
    /// Endless full-turn spin of suckRotateRoot, built on the first InitStart and restarted on
    /// later ones.
    /// </summary>
    private Tweener twLoopSuckRotateRoot = null;
    /// <summary>
    /// Pulse tweens are built with SetAutoKill(false) on first use, so StopWeaponTween's Pause and
    /// WeaponTween's Play can reuse them.
    /// </summary>
    private Tweener twNormalWeapon = null;
    private Tweener twLaserWeapon = null;
    private Tweener twSuckWeapon = null;
    #endregion

    #region 死亡 复活 相关
    /// <summary>
    /// 是否死亡
    /// </summary>
    public bool death;

    /// <summary>
    /// 是否受到保护
    /// </summary>
    public bool beProtect;

    #endregion

    #region Buff 相关
    /// <summary>
    /// 地球待机动画
    /// </summary>
    private Tweener twIdle;

    /// <summary>
    /// 缓存一个特效
    /// </summary>
    private Transform tempEffect;

    /// <summary>
    /// 限制移动动画
    /// </summary>
    private Tweener twLimitMoveAnimation = null;
    #endregion

    /// <summary>
    /// 初始坐标点
    /// </summary>
    private Vector3 startPos = -Vector3.up * 2;

    /// <summary>
    /// DOTween动画时间
    /// </summary>
    private float time = 0.5f;

    /// <summary>
    /// 限制移动动画的时间
    /// </summary>
    private float limitMoveAnimationTime = 0.5f;

    /// <summary>
    /// 玩家进入的动画
    /// </summary>
    private Tweener twPlayerGo = null;

    /// <summary>
    /// The three weapon objects; AllWeaponUnable hides all of them and each ChangeTo method then
    /// shows one.
    /// </summary>
    public GameObject normalWeapon;

    public GameObject laserWeapon;

    public GameObject suckWeapon;

    /// <summary>
    /// Suction gun X and Y scale computed by UpdateSuckInfoBySSLVl, capped at 1.5 and 4.
    /// </summary>
    public float suckScaleX;

    public float suckScaleY;

    /// <summary>
    /// 临时sslevel
    /// </summary>
    private int tempSSlv;

    /// <summary>
    /// Set by SuckWeaponChangeSp: 1 firepower and coins, 2 firepower only, 3 coins only, 4 neither.
    /// </summary>
    private int curSuckState = 0;

    /// <summary>
    /// Last applied state; starting at 4 means the yellow sprite is taken as already set, so
    /// nothing is swapped until a buff changes the state.
    /// </summary>
    private int preSuckState = 4;

    #region 生命周期函数

    private void Awake()
    {

    }

    private void Start()
    {

    }

    private void Update()
    {
        if (death)
        {
            return;
        }
        // Polled every frame instead of on buff events, so the beam sprite follows BuffMgr's flags
        // whenever they change; skipped while dead.
        SuckWeaponChangeSp();
    }

    #endregion

    #region UIMgr
    
    /// <summary>
    /// 控制开关
    /// </summary>
    /// <param name="flag"></param>
    public void ControllerSwitch(bool flag)
    {
        gamePlayerControl.Switch(flag);
    }

    /// <summary>
    /// 射击开关
    /// </summary>
    /// <param name="flag"></param>
    public void ShootSwitch(bool flag)
    {
        // Normal and laser only toggle the fixed-step shooter; the suction gun is not fired there,
        // so here its beam sprites are faded in or out instead.
        switch (weaponType)
        {
            case WeaponType.Normal:
                gamePlayerShootBullet.Switch(flag);
                break;
            case WeaponType.Laser:
                gamePlayerShootBullet.Switch(flag);
                break;
            case WeaponType.SuckFish:
                if (flag)
                {
                    // A hide still pending from a switch-off just before is cancelled.
                    this.DelayKill("hideSuckFishGun");
                    suckFishGun.SetActive(true);
                    for (int i = 0; i < suckSpRenderArr.Length; i++)
                    {
                        // Every sprite is first set to ResRefMgr's fadeWhite, so the fade-in
                        // starts from that colour and not from wherever the last fade stopped.
                        suckSpRenderArr[i].color = ResRefMgr.Instance.fadeWhite;
                    }
                    for (int i = 0; i < suckSpRenderArr.Length; i++)
                    {
                        if (i == 0)
                        {
                            // Over one second the first sprite fades to about 64% alpha and every
                            // other one to about 10%.
                            suckSpRenderArr[i].DOFade(0.6431373f, 1f);
                        }
                        else
                        {
                            suckSpRenderArr[i].DOFade(0.09803922f, 1f);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < suckSpRenderArr.Length; i++)
                    {
                        suckSpRenderArr[i].DOFade(0f, 1f);
                    }

                    // Hidden after half of the one-second fade-out, so the gun vanishes before it
                    // is fully transparent; named so a switch back on can cancel it.
                    this.DelayCall("hideSuckFishGun", 0.5f, () => { suckFishGun.SetActive(false); });
                }
                break;
        }


        // Runs for every weapon type, so the pulse animation starts or pauses together with
        // firing.
        WeaponTween(flag);

    }
    #endregion

    #region 玩家初始化及游戏开始。复活等流程

    /// <summary>
    /// Returns the player to the pre-game state: cancels the exit flight, clears death and the red
    /// tint, resets, then turns control and firing off; the object is activated because Death
    /// leaves it inactive.
    /// </summary>
    public void GoBackHome()
    {
        enterGame = false;
        if (twPlayerGo != null)
        {
            twPlayerGo.Kill();
        }
        bodySprender.color = Color.white;
        death = false;
        InitStart();
        ControllerSwitch(false);
        ShootSwitch(false);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 玩家初始化，Reset
    /// </summary>
    public void InitStart()
    {
        // tempSSlv is the suction-gun bonus gathered from shoot-speed buffs; this is the only
        // place it goes back to zero.
        tempSSlv = 0;
        buffPs.Stop();
        enterGame = false;
        buffTrigger.SetActive(false);
        // Starts a new bob tween; the position is set at the end of this method.
        Idle();
        // StopWeaponTween pauses only the tween of the current weaponType, so it runs before
        // SetWeaponType can switch weaponType to another weapon.
        StopWeaponTween();
        SetWeaponType();
        gamePlayerControl.Init();
        gamePlayerShootBullet.Init();
        // The spin tween is kept across rounds: built once, afterwards rewound with Restart after
        // the rotation is zeroed.
        if (twLoopSuckRotateRoot == null)
        {
            suckRotateRoot.localRotation = Quaternion.identity;
            twLoopSuckRotateRoot = suckRotateRoot.DORotate(Vector3.up * 360, 1.0f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        }
        else
        {
            suckRotateRoot.localRotation = Quaternion.identity;
            twLoopSuckRotateRoot.Restart();
        }

        // The idle bob adds offsets to the current position, so placing the player here makes the
        // bob continue around y = -1.
        this.transform.position = Vector3.up * -1;
    }

    /// <summary>
    /// 玩家进入游戏
    /// </summary>
    public void InitEnterGame()
    {
        // Stops the idle bob, so only drag input moves the player during play.
        KillIdle();
        buffTrigger.SetActive(true);
        enterGame = true;
        // Reloads the firing rate from the stored shoot-speed level, which also drops any
        // temporary shoot-speed bonus; Relive comes through here as well.
        gamePlayerShootBullet.Init();
        ControllerSwitch(true);
        ShootSwitch(true);
        // Sizes the suction gun from the stored level alone, without the tempSSlv bonus.
        UpdateSuckInfoBySSLVl();
    }
    #endregion

    #region 地球武器动画停止和再次播放
    
    /// <summary>
    /// 停止武器动画
    /// </summary>
    private void StopWeaponTween()
    {
        // Pauses instead of killing, so WeaponTween can resume the same tween with Play.
        switch (weaponType)
        {
            case WeaponType.Normal:
                if (twNormalWeapon != null)
                {
                    twNormalWeapon.Pause();
                }
                break;
            case WeaponType.Laser:
                if (twLaserWeapon != null)
                {
                    twLaserWeapon.Pause();
                }
                break;
            case WeaponType.SuckFish:
                if (twSuckWeapon != null)
                {
                    twSuckWeapon.Pause();
                }
                break;
        }
    }

    /// <summary>
    /// 根据不同武器类型的动画设定
    /// </summary>
    /// <param name="flag"></param>
    private void WeaponTween(bool flag)
    {
        if (flag)
        {
            switch (weaponType)
            {
                case WeaponType.Normal:
                    if (twNormalWeapon == null)
                    {
                        // Squashes the weapon to 95% height and back every 0.1 s, without end.
                        twNormalWeapon = normalWeapon.transform.DOScaleY(0.95f, 0.1f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
                    }
                    else
                    {
                        twNormalWeapon.Play();
                    }
                    break;
                case WeaponType.Laser:
                    if (twLaserWeapon == null)
                    {
                        twLaserWeapon = laserWeapon.transform.DOScaleY(0.95f, 0.1f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
                    }
                    else
                    {
                        twLaserWeapon.Play();
                    }
                    break;
                case WeaponType.SuckFish:
                    ChangeToSuckGun();//吸收鱼的武器有些特殊所以需要加上这句话
                    if (twSuckWeapon == null)
                    {
                        // The suction gun pulses along X, the other two along Y.
                        twSuckWeapon = suckWeapon.transform.DOScaleX(0.95f, 0.1f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
                    }
                    else
                    {
                        twSuckWeapon.Play();
                    }
                    break;
            }
        }
        else
        {

            StopWeaponTween();
        }
    }
    #endregion

    #region 设置武器

    private void SetWeaponType()
    {
        // The stored int is cast straight to the enum; a value outside WeaponType switches no
        // weapon, and only the suction gun is hidden.
        weaponType = (WeaponType)GamePref.sInstance.CurWeaponType;
        suckFishGun.SetActive(false);
        // Each ChangeTo method also writes the type back to GamePref.
        switch (weaponType)
        {
            case WeaponType.Normal:
                ChangeToNormal();
                break;
            case WeaponType.Laser:
                ChangeToLaser();
                break;
            case WeaponType.SuckFish:
                ChangeToSuckGun();
                break;
        }
    }
    #endregion

    #region 死亡流程

    /// <summary>
    /// death is set first, so the Update loops here and in GamePlayerControl stop and
    /// GamePlayerDeathTrigger ignores further hits.
    /// </summary>
    public void Death()
    {
        death = true;
        if (GamePref.sInstance.Shock)
        {
            DDVibrator.Vibrate毫秒(50);
        }
        // Firing stops here; movement stops through the death check in GamePlayerControl.Update.
        ShootSwitch(false);
        // Clears the last drag point, so the first drag frame after revival only records a
        // position and does not jump by the distance to the old one.
        gamePlayerControl.ResetLastMousePosition();//置位初始值
        // The body flashes toward red for one second; only when that ends is the object hidden and
        // the explosion placed at the player's position.
        bodySprender.DOColor(Color.red, 1.0f).SetEase(Ease.Flash, 5).OnComplete(() =>
        {
            gameObject.SetActive(false);
            GamePool.SpawnGamePlayerExplosion(this).transform.position = transform.position;
        });
        GamePool.DaltelioSpawn玩家爆炸音效(this);
        GameMgr.Instance.gameCamera.DOShakePosition(1f, new Vector3(1, 1, 0), 10, 90);

        // Sent at once, before the flash finishes.
        DDEvent.SendEvent(GameEventType.PlayerDeath, null);
    }
    #endregion

    #region 玩家复活
    /// <summary>
    /// Order of revival: protected, visible and shielded first, shield fade scheduled at 5 s and
    /// unprotect at 5.5 s, then InitEnterGame turns control and firing back on and resets the
    /// firing rate.
    /// </summary>
    public void Relive()
    {
        beProtect = true;
        bodySprender.color = Color.white;
        gameObject.SetActive(true);
        protectiveCoverRoot.Init();
        protectiveCoverRoot.Display();

        this.DelayCall(beProtectTime, () =>
        {
            protectiveCoverRoot.Disappear(beProtectAnimationTime);

        });
        this.DelayCall(beProtectTime + beProtectAnimationTime, () =>
        {
            beProtect = false;
        });
        death = false;
        RecoverControlShoot();
        // The buff particle resumes only for buffs that BuffMgr still reports active.
        if (BuffMgr.Instance.firePowerUp || BuffMgr.Instance.moreCoins || BuffMgr.Instance.shootSpeedUp)
        {
            buffPs.Play();
        }
    }
    private void RecoverControlShoot()
    {
        InitEnterGame();
    }
    #endregion

    #region Idle

    /// <summary>
    /// 玩家待机动画
    /// </summary>
    private void Idle()
    {
        // Moves 0.2 units up and back every 0.5 s; as a blendable tween it adds to other movement
        // tweens on the same transform.
        twIdle = this.transform.DOBlendableLocalMoveBy(Vector3.up * 0.2f, time).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// 玩家待机动画杀死
    /// </summary>
    private void KillIdle()
    {
        if (twIdle != null)
        {
            twIdle.Kill();
        }
    }
    #endregion

    #region 吃到Buff的效果

    /// <summary>
    /// 升鱼的速度
    /// </summary>
    public void EatFishSpeedUpBuff()
    {
        // Harmful pickups spawn the bad-buff effect, helpful ones the good-buff effect.
        GamePool.DaltelioSpawnEatBadBuff(this);
        BuffMgr.Instance.StartFishAddSpeedTimer();
        // Only fish already in fishEnterGameList get the speed effect; fish that enter later are
        // not touched by this loop.
        for (int i = 0; i < FishMgr.Instance.fishEnterGameList.Count; i++)
        {
            FishMgr.Instance.fishEnterGameList[i].AddSpeedEffect();
        }

    }

    /// <summary>
    /// 升鱼的体积
    /// </summary>
    public void EatFishHugeBuff()
    {
        GamePool.DaltelioSpawnEatBadBuff(this);
        BuffMgr.Instance.StartFishHugeTimer();
    }

    /// <summary>
    /// 限制玩家的移动
    /// </summary>
    public void EatPlayerSlowDownBuff()
    {
        GamePool.DaltelioSpawnEatBadBuff(this);
        BuffMgr.Instance.StartLimitMoveTimer();
        LimitMoveAnimation();
    }

    /// <summary>
    /// 降低鱼的速度
    /// </summary>
    public void EatFishSlowDownBuff()
    {
        GamePool.DaltelioSpawnEatGoodBuff(this);
        BuffMgr.Instance.StartFishSlowDownTimer();
        for (int i = 0; i < FishMgr.Instance.fishEnterGameList.Count; i++)
        {
            FishMgr.Instance.fishEnterGameList[i].PoisonSlowDown();
        }

    }

    /// <summary>
    /// 呼叫支援
    /// </summary>
    public void EatCallSupportBuff()
    {
        GamePool.DaltelioSpawnEatGoodBuff(this);
        // Parented and centred so the effect follows the player; tempEffect only holds the effect
        // spawned most recently.
        tempEffect = GamePool.SpawnCallSupportBuffEffect(this).transform;
        tempEffect.SetParent(this.transform);
        tempEffect.localPosition = Vector3.zero;
        BuffMgr.Instance.StartCallSupportBuffTimer();
    }

    /// <summary>
    /// 获得更多金币
    /// </summary>
    public void EatMoreCoinsBuff()
    {
        GamePool.DaltelioSpawnEatGoodBuff(this);
        tempEffect = GamePool.SpawnMoreCoinsBuffEffect(this).transform;
        tempEffect.SetParent(this.transform);
        tempEffect.localPosition = Vector3.zero;
        BuffMgr.Instance.StartMoreCoinsBuffTimer();
        buffPs.Play();
    }

    /// <summary>
    /// 获得火力Buff
    /// </summary>
    public void EatFirepowerBuff()
    {
        GamePool.DaltelioSpawnEatGoodBuff(this);
        tempEffect = GamePool.SpawnFirepowerBuffEffect(this).transform;
        tempEffect.SetParent(this.transform);
        tempEffect.localPosition = Vector3.zero;
        BuffMgr.Instance.StartFirepowerBuffTimer();
        buffPs.Play();
    }

    /// <summary>
    /// 吃到增加射速Buff
    /// </summary>
    public void EatShootSpeedBuff()
    {
        GamePool.DaltelioSpawnEatGoodBuff(this);
        tempEffect = GamePool.SpawnShootSpeedBuffEffect(this).transform;
        tempEffect.SetParent(this.transform);
        tempEffect.localPosition = Vector3.zero;
        BuffMgr.Instance.StarShootSpeedBuffTimer();
        // The buff raises the firing level of the shooter and, through SuckSpeedUp, the suction
        // gun's size, so it acts whatever weapon is in use.
        gamePlayerShootBullet.UpdateSSData();
        SuckSpeedUp();
        buffPs.Play();
    }
    #endregion

    #region 限制移动动画
    /// <summary>
    /// 限制移动动画
    /// </summary>
    private void LimitMoveAnimation()
    {
        // A colour tween still running is killed first, so the black and white tints never run at
        // the same time on bodySprender.
        if (twLimitMoveAnimation != null)
        {
            twLimitMoveAnimation.Kill();
        }
        twLimitMoveAnimation = bodySprender.DOColor(Color.black, limitMoveAnimationTime);
    }

    /// <summary>
    /// 重置移动动画
    /// </summary>
    public void ResetLimitMoveAnimation()
    {
        // Tints the body back to white over the same 0.5 s, after killing any tint in progress.
        if (twLimitMoveAnimation != null)
        {
            twLimitMoveAnimation.Kill();
        }
        twLimitMoveAnimation = bodySprender.DOColor(Color.white, limitMoveAnimationTime);
    }
    #endregion

    #region 显示三个更新特效

    public void DisplayUpdateSSEffect()
    {
        tempEffect = GamePool.SpawnUpdateSSEffect(this).transform;
        tempEffect.SetParent(this.transform);
        tempEffect.localPosition = Vector3.zero;
    }

    public void DisplayUpdateFirepowerEffect()
    {
        tempEffect = GamePool.SpawnUpdateFirepowerEffect(this).transform;
        tempEffect.SetParent(this.transform);
        tempEffect.localPosition = Vector3.zero;
    }

    public void DisPlayUpdateCoinValueEffect()
    {
        tempEffect = GamePool.SpawnUpdateCoinEffect(this).transform;
        tempEffect.SetParent(this.transform);
        tempEffect.localPosition = Vector3.zero;
    }
    #endregion

    #region 解决被泡泡影响带来的效果

    public void ResloveNianyuBubble()
    {
        // Each bubble hit schedules its own undo after 5 s, which divides out one 0.75 factor; the
        // bubble is hidden only once the factor is back to 1. With two overlapping hits, 1 goes to
        // 0.75 then 0.5625, the first undo brings it to 0.75 and only the second undo hides the
        // bubble.
        this.DelayCall(5f, () =>
         {
             gamePlayerControl.InverseLimitMove();
             if (slowdownBubble.activeSelf && gamePlayerControl.factorFishLimitMove == 1)
             {
                 slowdownBubble.SetActive(false);
             }
         });
    }
    #endregion

    #region 通关处地球向上飞

    /// <summary>
    /// 通关
    /// </summary>
    public void FinishCheckPoint()
    {
        // Firing stops at once, but steering still works for 2 s; then control is switched off and
        // the player flies 20 units up over 2 s.
        ShootSwitch(false);
        this.DelayCall(2f, () =>
        {
            ControllerSwitch(false);
            if (twPlayerGo != null)
            {
                twPlayerGo.Kill();
            }
            twPlayerGo = transform.DOBlendableLocalMoveBy(Vector3.up * 20, 2);
        });
    }
    #endregion

    #region 转换武器

    /// <summary>
    /// 全部武器不可用
    /// </summary>
    private void AllWeaponUnable()
    {
        normalWeapon.SetActive(false);
        laserWeapon.SetActive(false);
        suckWeapon.SetActive(false);
    }

    /// <summary>
    /// 转换为普通枪
    /// </summary>
    public void ChangeToNormal()
    {
        AllWeaponUnable();
        normalWeapon.SetActive(true);
        weaponType = WeaponType.Normal;
        // Persists the choice, so SetWeaponType picks it up on the next InitStart.
        GamePref.sInstance.CurWeaponType = (int)weaponType;
    }

    /// <summary>
    /// 转换为激光枪
    /// </summary>
    public void ChangeToLaser()
    {
        AllWeaponUnable();
        laserWeapon.SetActive(true);
        weaponType = WeaponType.Laser;
        GamePref.sInstance.CurWeaponType = (int)weaponType;
    }

    /// <summary>
    /// 转换为抽杀枪
    /// </summary>
    public void ChangeToSuckGun()
    {
        AllWeaponUnable();
        weaponType = WeaponType.SuckFish;
        suckWeapon.gameObject.SetActive(true);
        GamePref.sInstance.CurWeaponType = (int)weaponType;

    }

    #endregion

    #region 吸收鱼的枪相关加强部分
    /// <summary>
    /// Scale grows linearly with the level plus the bonus: X by 0.0025 and Y by 0.015 per level
    /// above 1, capped at 1.5 and 4 (both caps are reached at level 201). Stored level 21 with a
    /// bonus of 10 gives 30 steps, X = 1.075 and Y = 1.45.
    /// </summary>
    public void UpdateSuckInfoBySSLVl(int _tempLvl)
    {
        suckScaleX = 1f + 0.0025f * (GamePref.sInstance.SSLvl + _tempLvl - 1);
        suckScaleY = 1f + 0.015f * (GamePref.sInstance.SSLvl + _tempLvl - 1);
        if (suckScaleX > 1.5f)
        {
            suckScaleX = 1.5f;
        }
        if (suckScaleY > 4f)
        {
            suckScaleY = 4f;
        }
        suckFishGun.transform.localScale = new Vector3(suckScaleX, suckScaleY, 1);
    }

    /// <summary>
    /// Same formula without the bonus; used on entering the game and when the bonus is dropped.
    /// </summary>
    public void UpdateSuckInfoBySSLVl()
    {
        suckScaleX = 1f + 0.0025f * (GamePref.sInstance.SSLvl - 1);
        suckScaleY = 1f + 0.015f * (GamePref.sInstance.SSLvl - 1);
        if (suckScaleX > 1.5f)
        {
            suckScaleX = 1.5f;
        }
        if (suckScaleY > 4f)
        {
            suckScaleY = 4f;
        }
        suckFishGun.transform.localScale = new Vector3(suckScaleX, suckScaleY, 1);
    }

    /// <summary>
    /// 临时收集鱼的武器的射速提升
    /// </summary>
    private void SuckSpeedUp()
    {
        // Each buff adds 10 to the bonus, so two buffs give +20.
        tempSSlv += 10;
        // This sets the scale directly, so the old scale is put back for the DOScale below to
        // tween from.
        Vector3 preScale = suckFishGun.transform.localScale;
        UpdateSuckInfoBySSLVl(tempSSlv );
        suckFishGun.transform.localScale = preScale;
        suckFishGun.transform.DOScale(new Vector3(suckScaleX, suckScaleY, 1), 0.5f);

        // Sent after the scale tween starts, for listeners on the suction speed-up.
        DDEvent.SendEvent(GameEventType.HelpPlayerSuckSpeedUp, null);
    }

    /// <summary>
    /// 恢复收集鱼的武器的正常属性
    /// </summary>
    private void RecoverSuckSpeed()
    {
        // Same save, recompute and restore as SuckSpeedUp, tweening over 0.5 s to the scale of the
        // stored level without the bonus.
        Vector3 preScale = suckFishGun.transform.localScale;
        UpdateSuckInfoBySSLVl();
        suckFishGun.transform.localScale = preScale;
        suckFishGun.transform.DOScale(new Vector3(suckScaleX, suckScaleY, 1), 0.5f);
        DDEvent.SendEvent(GameEventType.HelpPlayerSuckRecover, null);
    }
    #endregion


    private void ChangeSuckSp(Sprite sp)
    {
        for (int i = 0; i < suckSpRenderArr.Length; i++)
        {
            suckSpRenderArr[i].sprite = sp;
        }
    }

    public void SuckWeaponChangeSp()
    {
        // Firepower plus coins outranks either one alone.
        if (BuffMgr.Instance.firePowerUp && BuffMgr.Instance.moreCoins)
        {
            curSuckState = 1;
        }
        else if(BuffMgr.Instance.firePowerUp)
        {
            curSuckState = 2;
        }
        else if (BuffMgr.Instance.moreCoins)
        {
            curSuckState = 3;
        }
        else
        {
            curSuckState = 4;
        }
        // The sprite is swapped only when the state differs from the one last applied, so most
        // frames do just this comparison.
        if (preSuckState != curSuckState)
        {
            preSuckState = curSuckState;
            if (curSuckState == 1)
            {
                ChangeSuckSp(ResRefMgr.Instance.suckGreen);
            }
            else if(curSuckState == 2)
            {
                ChangeSuckSp(ResRefMgr.Instance.suckRed);
            }
            else if (curSuckState == 3)
            {
                ChangeSuckSp(ResRefMgr.Instance.suckPupple);
            }
            else if (curSuckState == 4)
            {
                ChangeSuckSp(ResRefMgr.Instance.suckYellow);
            }
        }
    }

    /// <summary>
    /// Restores the firing rate from the stored level; the suction gun is tweened back only when it
    /// is the current weapon.
    /// </summary>
    public void RecoverNormalSSState()
    {
        gamePlayerShootBullet.RecoverSSData();
        if (weaponType == WeaponType.SuckFish)
        {
            RecoverSuckSpeed();
        }
    }
}
