/*
 * Drives a helper fighter that trails a target transform, carries one randomly picked weapon and
 * fires volleys while the game state is Gaming. Init sets the target, places the fighter below the
 * bottom edge, picks a weapon, starts its looping tween and subscribes to the suction scale
 * events. Update then eases the fighter beside the target and keeps the suction gun and its
 * sprites in step with game state and buffs. FixedUpdate adds time to addTimer and fires a volley
 * when it reaches addRate. GoBack flies the fighter away, and HelpPlayerDespawn clears its flags
 * and returns it to the pool.
 */
using UnityEngine;
using DG.Tweening;
using RENLAVO;
using System.Collections.Generic;

public class HelpPlayer : MonoBehaviour
{
    public Transform target;
    public bool follow;

    public WeaponType weaponType;

    public GameObject normalWeapon;
    public GameObject laserWeapon;
    public GameObject suckWeapon;

    public GameObject suckFishGun;

    public Transform suckRotateRoot;
    float suckScaleX;
    float suckScaleY;
    Tweener twNormalWeapon;
    Tweener twLaserWeapon;
    Tweener twSuckWeapon;
    Tweener twLoopSuckRotateRoot;

    Vector3 endPos;

    /// <summary>
    /// Multiplies the lerp factor in Update together with the distance to the target, so a fighter
    /// that is farther away closes in faster.
    /// </summary>
    float smooth = 0.5f;
    public Vector3 followDir = Vector3.zero;

    public bool startLerp;

    float buff_addRate;

    public int shootBulletCount = 0;

    public int maxCount = 0;
    public float addRate = 0.5f;

    public bool openShoot;

    /// <summary>
    /// Gap between neighbouring bullets; together with bulletSize it sets the width of the row laid
    /// out by ShootNormalBullet and ShootLaserBullet.
    /// </summary>
    float bulletSpaace = 0.005f;
    float bulletSize = 0.15f;

    public float addTimer;

    public int frameCounter = 0;

    public int frameTarget = 0;

    public float extraRate;

    public Transform shootPoint;

    List<Vector3> posList = new List<Vector3>();

    float length;
    Bullet bullet;
    LaserBullet laserBullet;

    /// <summary>
    /// Set by GoBack when the exit flight starts. It stops Update from turning the suction gun back
    /// on, and it makes further GoBack calls do nothing until HelpPlayerDespawn clears it.
    /// </summary>
    bool leave;

    public SpriteRenderer[] suckSpRenderArr;
    /// <summary>
    /// curSuckState holds this frame's buff combination, from 1 to 4. preSuckState starts at 4, so
    /// while no buff is active no sprite is assigned at all.
    /// </summary>
    int curSuckState = 0;
    int preSuckState = 4;

    private void Start()
    {
    }

    /// <summary>
    /// Update reads target.position while follow is true, and follow is set to true here, so
    /// _target must not be null.
    /// </summary>
    public void Init(Transform _target)
    {
        target = _target;

        follow = true;
        openShoot = true;
        SetShootRateAndBulletCount();

        // Starts two units below GameMgr.Instance.down, with x and z at zero; the follow code in
        // Update then pulls it up toward the target.
        transform.position = (GameMgr.Instance.down - 2) * Vector3.up;

        // Random.Range with integer bounds excludes the upper bound, so the cast yields only the
        // enum values 0, 1 and 2.
        weaponType = (WeaponType)Random.Range(0, 3);
        ShowWeapon();

        DDEvent.AddListener(this, GameEventType.HelpPlayerSuckSpeedUp, SuckWeaponSpeedUp);
        DDEvent.AddListener(this, GameEventType.HelpPlayerSuckRecover, SuckWeaponSpeedRecover);
        // Called once directly so the suction gun takes the player's current scale without waiting
        // for an event.
        SuckWeaponSpeedUp(null);
    }

    void SuckWeaponSpeedUp(object obj)
    {
        suckScaleX = GameMgr.Instance.player.suckScaleX;
        suckScaleY = GameMgr.Instance.player.suckScaleY;
        suckFishGun.transform.localScale = new Vector3(suckScaleX, suckScaleY, 1);
    }
    void SuckWeaponSpeedRecover(object obj)
    {
        suckScaleX = GameMgr.Instance.player.suckScaleX;
        suckScaleY = GameMgr.Instance.player.suckScaleY;
        suckFishGun.transform.localScale = new Vector3(suckScaleX, suckScaleY, 1);
    }

    /// <summary>
    /// Hides all three weapon objects and the suction gun first, then shows only the ones for
    /// weaponType, so a pooled fighter that is reused keeps no earlier weapon visible.
    /// </summary>
    void ShowWeapon()
    {
        normalWeapon.SetActive(false);
        laserWeapon.SetActive(false);
        suckWeapon.SetActive(false);

        suckFishGun.gameObject.SetActive(false);

        switch (weaponType)
        {
            case WeaponType.Normal:
                normalWeapon.SetActive(true);
                break;
            case WeaponType.Laser:
                laserWeapon.SetActive(true);
                break;
            case WeaponType.SuckFish:
                suckWeapon.SetActive(true);

                suckFishGun.gameObject.SetActive(true);
                break;
            default:
                break;
        }

        WeaponTween(true);
    }

    /// <summary>
    /// Each tween is built once with SetAutoKill(false) and kept in its field, so a later call
    /// resumes it with Play instead of stacking a second loop on the same transform. A loop count
    /// of -1 with Yoyo pulses the scale between its start value and 0.95 every 0.1 seconds,
    /// forever.
    /// </summary>
    void WeaponTween(bool flag)
    {
        if (flag)
        {
            switch (weaponType)
            {
                case WeaponType.Normal:
                    if (twNormalWeapon == null)
                    {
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
                    if (twSuckWeapon == null)
                    {
                        twSuckWeapon = suckWeapon.transform.DOScaleX(0.95f, 0.1f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
                    }
                    else
                    {
                        twSuckWeapon.Play();
                    }

                    if (twLoopSuckRotateRoot == null)
                    {
                        // Adds 360 degrees about the local y axis every 2 seconds and repeats
                        // without end.
                        twLoopSuckRotateRoot = suckRotateRoot.DORotate(Vector3.up * 360, 2, RotateMode.LocalAxisAdd).SetLoops(-1);
                    }
                    else
                    {
                        twLoopSuckRotateRoot.Play();
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            StopWeaponTween();
        }
    }

    void StopWeaponTween()
    {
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
            default:
                break;
        }
    }

    /// <summary>
    /// 设置射击频率和子弹数
    /// </summary>
    void SetShootRateAndBulletCount()
    {
        int rate = GameDataMgr.GetSSValue();
        // Two bullets plus one for every ten SS levels, so level 0 gives 2 and level 25 gives 4,
        // capped at GameDataMgr.MaxBullet.
        maxCount = GamePref.sInstance.SSLvl / 10 + 2;
        if (maxCount > GameDataMgr.MaxBullet)
            maxCount = GameDataMgr.MaxBullet;
        // With rate = 100 and maxCount = 4, rate / maxCount is 25 and addRate is 0.04 seconds;
        // rate = 34 gives 8.5 volleys a second, not 8.
        addRate = 1f / ( (float)rate / maxCount);
    }

    private void Update()
    {
        // Outside Gaming the suction gun is hidden every frame. The next check turns it back on
        // once play resumes, unless the fighter is leaving.
        if(GameMgr.Instance.curState != GameSate.Gaming)
        {
            if (suckFishGun.activeSelf)
                suckFishGun.SetActive(false);
        }

        if (weaponType == WeaponType.SuckFish && !suckFishGun.activeSelf && GameMgr.Instance.curState == GameSate.Gaming && !leave)
        {
            suckFishGun.SetActive(true);
        }

        if (follow)
        {
            // Vector3.Lerp clamps its factor to 1, so when the distance or the frame time is large
            // the fighter jumps straight to endPos.
            float dis = Vector2.Distance(transform.position, target.position);
            followDir = target.position - transform.position;
            followDir = followDir.normalized;
            // The fighter stays on whichever side of the target it is already on, 2.5 units out,
            // plus one unit along followDir. With the fighter at (0,0) and the target at (3,0),
            // followDir is (1,0), and endPos is (3 + 1 - 2.5, 0) = (1.5, 0).
            if (transform.position.x < target.position.x)
            {
                endPos = target.position + followDir + Vector3.left * 2.5f;
            }
            else
            {
                endPos = target.position + followDir + Vector3.right * 2.5f;
            }

            transform.position = Vector3.Lerp(transform.position, endPos, Time.deltaTime * smooth * dis);
        }
        // While the player is dead the suction sprites are not updated, so the last tint stays.
        if (GameMgr.Instance.player.death)
            return;
        SuckWeaponChangeSp();
    }

    /// <summary>
    /// Runs on the fixed timestep, so the shot timer advances in fixedDeltaTime steps.
    /// </summary>
    private void FixedUpdate()
    {
        if (GameMgr.Instance.curState == GameSate.Gaming)
        {
            FiexdShoot();
        }
    }

    /// <summary>
    /// The suction weapon fires nothing here. fingerFactor scales the timer, so a factor of 2
    /// reaches addRate in half the time. The timer resets to zero rather than subtracting addRate,
    /// so leftover time is dropped.
    /// </summary>
    void FiexdShoot()
    {
        if (weaponType == WeaponType.SuckFish)
            return;
        
        if (!openShoot) return;

        addTimer += Time.fixedDeltaTime * GameMgr.Instance.fingerFactor;
        if (addTimer >= addRate)
        {
            addTimer = 0;
            if (weaponType == WeaponType.Normal)
            {
                ShootNormalBullet();
            }
            else if (weaponType == WeaponType.Laser)
            {
                ShootLaserBullet();
            }
        }
    }

    
    /// <summary>
    /// Each volley first copies maxCount and addRate from the player's shooter, so the values from
    /// SetShootRateAndBulletCount last only until the first volley.
    /// </summary>
    void ShootNormalBullet()
    {
        maxCount = GameMgr.Instance.player.gamePlayerShootBullet.maxCount;
        addRate = GameMgr.Instance.player.gamePlayerShootBullet.addRate;

        posList.Clear();

        GamePool.DaltelioSpawn发射子弹音效轻声(this);

        // Full width of the row: maxCount bullets plus the gaps between them.
        length = maxCount * bulletSize + bulletSpaace * (maxCount - 1);

        for (int i = 0; i < maxCount; i++)
        {
            // Centres the row on x = 0, with y fixed at 1. With maxCount 3, length is 0.46 and the
            // x values are -0.155, 0 and 0.155.
            posList.Add(new Vector3(-length * 0.5f + bulletSize * 0.5f + i * (bulletSize + bulletSpaace), 1, 0));
        }

        for (int i = 0; i < maxCount; i++)
        {
            bullet = GamePool.SpawnNormalBullet(this).GetComponent<Bullet>();
            bullet.Init(shootPoint.position, posList[i] - Vector3.zero);
            bullet.SetSprite();
        }
    }

    /// <summary>
    /// Same layout as ShootNormalBullet, but each bullet comes from SpawnLaserBullet and is set up
    /// as a LaserBullet.
    /// </summary>
    void ShootLaserBullet()
    {
        maxCount = GameMgr.Instance.player.gamePlayerShootBullet.maxCount;
        addRate = GameMgr.Instance.player.gamePlayerShootBullet.addRate;

        posList.Clear();

        GamePool.DaltelioSpawn发射子弹音效轻声(this);

        length = maxCount * bulletSize + bulletSpaace * (maxCount - 1);

        for (int i = 0; i < maxCount; i++)
        {
            posList.Add(new Vector3(-length * 0.5f + bulletSize * 0.5f + i * (bulletSize + bulletSpaace), 1, 0));
        }

        for (int i = 0; i < maxCount; i++)
        {
            laserBullet = GamePool.SpawnLaserBullet(this).GetComponent<LaserBullet>();
            laserBullet.Init(shootPoint.position, posList[i] - Vector3.zero);
            laserBullet.SetSprite();
        }
    }

    public void GoBack()
    {
        if (leave)
            return;

        // The exit starts only while the fighter is below GameMgr.Instance.up; above it the call
        // does nothing and can be made again later.
        if (transform.position.y < GameMgr.Instance.up)
        {
            DDLog.Log("呼叫支援返回路程");
            leave = true;
            follow = false;
            openShoot = false;

            if(weaponType == WeaponType.SuckFish)
                suckFishGun.SetActive(false);

            // Flies to one unit below the bottom edge over 3 seconds, then returns to the pool.
            transform.DOMove((GameMgr.Instance.down - 1) * Vector3.up, 3).OnComplete(() => {
                HelpPlayerDespawn();
            });
        }
    }
     
    /// <summary>
    /// Returns early when the object is already inactive. Otherwise it resets leave, target, follow
    /// and openShoot, so a reused fighter stays idle until Init runs again.
    /// </summary>
    public void HelpPlayerDespawn()
    {
        if (!gameObject.activeSelf)
            return;

        leave = false;
        target = null;
        follow = false;
        openShoot = false;

        GamePool.Despawn(this);
    }

    void ChangeSuckSp(Sprite sp)
    {
        for (int i = 0; i < suckSpRenderArr.Length; i++)
        {
            suckSpRenderArr[i].sprite = sp;
        }
    }

    /// <summary>
    /// Both buffs give state 1 (suckGreen), fire power alone gives 2 (suckRed), more coins alone
    /// gives 3 (suckPupple) and neither gives 4 (suckYellow). Sprites are assigned only when the
    /// state differs from the last one applied, so the renderers are not rewritten every frame.
    /// </summary>
    public void SuckWeaponChangeSp()
    {
        if(BuffMgr.Instance.firePowerUp && BuffMgr.Instance.moreCoins)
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

        if (preSuckState != curSuckState)
        {
            preSuckState = curSuckState;
            if(curSuckState == 1)
            {
                ChangeSuckSp(ResRefMgr.Instance.suckGreen);
            }
            else if(curSuckState == 2)
            {
                ChangeSuckSp(ResRefMgr.Instance.suckRed);
            }
            else if(curSuckState == 3)
            {
                ChangeSuckSp(ResRefMgr.Instance.suckPupple);
            }
            else if(curSuckState == 4)
            {
                ChangeSuckSp(ResRefMgr.Instance.suckYellow);
            }
        }
    }
}
