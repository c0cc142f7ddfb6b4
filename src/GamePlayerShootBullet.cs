/*
 * Fires volleys for the normal and laser weapons on a fixed-step timer while switched on; the
 * suction gun is skipped. The shoot-speed level sets both the volley size and the interval between
 * volleys: Init and RecoverSSData use the stored level, and UpdateSSData adds 10 per buff. Each
 * volley spawns maxCount bullets at shootPoint, each given its own vector from a row spread evenly
 * along x.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePlayerShootBullet : MonoBehaviour
{
    /// <summary>
    /// 动态射击频率 值越小射速越快
    /// </summary>
    public float addRate = 0.5f;

    public GamePlayer player;
    public Transform shootPoint;
    /// <summary>
    /// 缓存最大数量
    /// </summary>
    public int maxCount;

    /// <summary>
    /// 子弹的间隔
    /// </summary>
    private float bulletSpaace = 0.005f;

    /// <summary>
    /// 子弹的大小
    /// </summary>
    private float bulletSize = 0.15f;

    /// <summary>
    /// 创建子弹的长度
    /// </summary>
    private float length;

    /// <summary>
    /// 子弹的位置集合
    /// </summary>
    private List<Vector3> posList = new List<Vector3>();

    /// <summary>
    /// 定时器
    /// </summary>
    public float addTimer = 0;
    private Bullet bullet;
    private LaserBullet laserBullet;
    private bool openShoot;
    /// <summary>
    /// 临时子弹lvl
    /// </summary>
    public int tempSSLvl;

    private void Awake()
    {

    }

    private void Start()
    {

    }

    private void FixedUpdate()
    {
        FiexdShoot();

    }


    /// <summary>
    /// 根据等级设置射击频率和发射子弹数量
    /// </summary>
    /// <param name="lvl">等级</param>
    private void SetShootRateAndBulletCount(int lvl)
    {
        int rate = GameDataMgr.GetSSValue(lvl);
        // One more bullet per 10 levels, starting at 2: level 25 gives 4, capped at
        // GameDataMgr.MaxBullet.
        maxCount = (lvl / 10) + 2;
        if (maxCount > GameDataMgr.MaxBullet)
        {
            maxCount = GameDataMgr.MaxBullet;
        }

        // rate bullets a second in volleys of maxCount: level 25 gives 34 / 4 = 8.5 volleys a
        // second, one every 1/8.5 seconds.
        addRate = (1f / ((float)rate / maxCount));
    }

    private void SetShootRateAndBulletCount()
    {
        int rate = GameDataMgr.GetSSValue();
        maxCount = (GamePref.sInstance.SSLvl / 10) + 2;
        if (maxCount > GameDataMgr.MaxBullet)
        {
            maxCount = GameDataMgr.MaxBullet;
        }


        // If GetSSValue gives 0, addRate becomes infinite and the timer never reaches it.
        addRate = (1f / ((float)rate / maxCount));
    }

    /// <summary>
    /// 吃到射速的Buff时，更新SS数据
    /// </summary>
    public void UpdateSSData()
    {
        // Starts from tempSSLvl, which Init and RecoverSSData set to the stored level, so buffs
        // stack: stored 15 and two buffs give level 35.
        tempSSLvl += 10;
        SetShootRateAndBulletCount(tempSSLvl);
    }

    /// <summary>
    /// 购买ss，更新数据
    /// </summary>
    public void RecoverSSData()
    {
        SetShootRateAndBulletCount();
        // The rate is recomputed first, then tempSSLvl returns to the stored level so the next
        // buff adds 10 on top of it.
        tempSSLvl = GamePref.sInstance.SSLvl;
    }

    private void FiexdShoot()
    {
        //吸收鱼的武器不在这里发射
        if (player.weaponType == WeaponType.SuckFish)
        {
            return;
        }

        if (!openShoot)
        {
            return;
        }
        // fingerFactor scales how fast the timer fills, so a factor of 2 halves the time between
        // volleys.
        addTimer += Time.fixedDeltaTime * GameMgr.Instance.fingerFactor;

        if (addTimer >= addRate)
        {
            // Reset to 0 instead of reduced by addRate, so time left over past the interval is
            // dropped.
            addTimer = 0;
            if (player.weaponType == WeaponType.Normal)
            {
                ShootNormalBullet();
            }
            else if (player.weaponType == WeaponType.Laser)
            {
                ShootLaserBullet();
            }
        }
    }

    /// <summary>
    /// 普通枪是发射普通子弹
    /// </summary>
    private void ShootNormalBullet()
    {
        posList.Clear();
        GamePool.DaltelioSpawn发射子弹音效轻声(this);
        // Row width is maxCount bullets of 0.15 with 0.005 gaps: for 4 bullets length is 0.615 and
        // x runs -0.2325, -0.0775, 0.0775, 0.2325, centred on 0 at y = 1.
        length = maxCount * bulletSize + bulletSpaace * (maxCount - 1);
        //计算出子弹可以发射的位置
        for (int i = 0; i < maxCount; i++)
        {
            posList.Add(new Vector3(-length * 0.5f + bulletSize * 0.5f + i * (bulletSize + bulletSpaace) , 1f, 0));
        }


        for (int i = 0; i < maxCount; i++)
        {
            bullet = GamePool.SpawnNormalBullet(this).GetComponent<Bullet>();
            // The row vector is passed as the second Init argument; subtracting Vector3.zero
            // leaves it unchanged.
            bullet.Init(shootPoint.position, posList[i] - Vector3.zero);
            bullet.SetSprite();
        }
    }

    /// <summary>
    /// 激光枪发射激光子弹
    /// </summary>
    private void ShootLaserBullet()
    {
        posList.Clear();
        GamePool.DaltelioSpawn发射子弹音效轻声(this);
        length = maxCount * bulletSize + bulletSpaace * (maxCount - 1);
        //计算出子弹可以发射的位置
        for (int i = 0; i < maxCount; i++)
        {
            // Same row layout as ShootNormalBullet, spawning laser bullets.
            posList.Add(new Vector3(-length * 0.5f + bulletSize * 0.5f + i * (bulletSize + bulletSpaace), 1f, 0));
        }

        for (int i = 0; i < maxCount; i++)
        {
            laserBullet = GamePool.SpawnLaserBullet(this).GetComponent<LaserBullet>();
            laserBullet.Init(shootPoint.position, posList[i] - Vector3.zero);
            laserBullet.SetSprite();
        }
    }


    public void Init()
    {
        SetShootRateAndBulletCount();
        tempSSLvl = GamePref.sInstance.SSLvl;
    }

    public void Switch(bool flag)
    {
        // Only gates FiexdShoot; the timer keeps its value while firing is off.
        openShoot = flag;
    }
}
