/*
 * Drives one fish in the game. SetData prepares a new or reused fish: sorting, bubble, collision
 * radius, scale, HP, speed and tintable renderers. An enter-game method then places it just past
 * the top, left or right edge and activates it. Each frame, Update first pulls a suck-gun-killed
 * fish into the gun. For an entered, living fish it then refreshes the HP text, and non-path fish
 * also turn, move and are recycled once outside the recycle bounds. Damage goes through the HP
 * setter, which retweens the bubble text and recolours by HP band. Death drops loot, releases
 * pre-split children and registers with the shared FishMgr, BuffMgr and GameMgr singletons.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class BaseFish : MonoBehaviour
{
    //枚举
    public FishName name;
    /// <summary>
    /// SplitFish reads this: SplitThree makes three children, any other value one or two.
    /// </summary>
    public FishFunction function;
    [SerializeField]
    private FishColor color;
    public FishSize size;
    public MoveType moveType;
    //内部变量
    [Space(20)]
    public bool enterGame;
    public bool firstAncestor;                  /* 是起祖鱼吗 */
    /// <summary>
    /// Filled by _SplitOne while the parent is alive; each child waits inactive under
    /// FishMgr.fishChild until ShowChildFish releases it at the parent's death.
    /// </summary>
    public List<BaseFish> childList = new List<BaseFish>(4);  //0-3子鱼数组
    /// <summary>
    /// Also seeds DropBuff, is passed to the buff creators and becomes the damage text's
    /// sortingOrder; split children get FishMgr.count * 10.
    /// </summary>
    public int sortingId;
    //属性
    [SerializeField]
    private double hp;
    /// <summary>
    /// Starting HP from SetData; BeHurtBySuckGun kills once HP falls below 20% of it.
    /// </summary>
    public double constHp;
    [SerializeField]
    private float detal = 1;
    public float scale;                         /* 鱼的整体缩放 */
    /// <summary>
    /// Set per name in SetRadiusXY, then multiplied by scale; DeathEffect sizes the death animation
    /// with twice this value.
    /// </summary>
    public float radius;                        /* 用于碰撞*/
    //组件
    public Bubble bubble;
    public bool death;
    /// <summary>
    /// While true, Update skips this class's own turning, moving and recycling.
    /// </summary>
    public bool pathFish;

    public Transform beHit;
    public Transform SizeAngleTrigger;
    public FishComFunc comFunc;
    public Transform huge;
    //private变量
    private float randPos;
    private float x;
    private float y;
    private float minAngle;
    private float maxAngle;
    /// <summary>
    /// Target heading in degrees about z; UpdateMove rotates the fish toward it gradually rather
    /// than snapping.
    /// </summary>
    public float angle;
    public bool move;

    private float turnTimer;
    /// <summary>
    /// The first heading change comes after 10 seconds, and later ones every 3 to 6 seconds.
    /// </summary>
    private float rateTurn = 10;
    /// <summary>
    /// Replaced by SetSpeed; 3 remains only for a size outside its four cases.
    /// </summary>
    private float speed = 3;
    public float suckWeaponFactor = 1;          /* 吸枪能力系数(设小吸枪用) */
    public bool beSuck;                         /* 被张鱼吸引 */
    public Fish_zhangyu zhangyu;                /* 是谁吸引了这条鱼 */
    public Transform followPoint;               /* 被张鱼吸引鱼的目标点 */
    /// <summary>
    /// Turning rate factor: 5 normally, 10 after AngleSpeedUp. It scales both the free-swim and the
    /// suck-follow rotation.
    /// </summary>
    private float angleSpeed = 5;               /* 鱼头转向看向张鱼角度的速度 */
    private float shakeTime = 0.5f;
    private Vector3 v3Shake = new Vector3(0.2f, 0.2f, 0);
    private Tweener twBeHit;                    /* 位移抖动 */
    public SpriteRenderer[] arrSpRender;        /* 用于改变颜色的子物体渲染组件 */
    public List<Tweener> twList = new List<Tweener>(); /* 与twBeHit动画进度相同的动画tween变色 */
    /// <summary>
    /// Shown HP value; TextTween moves it toward hp and UpdateText prints it.
    /// </summary>
    private double lerpHp;
    private float doTextTime = 0.2f;
    private Tweener twDotext;
    private Queue<Tweener> twQueue = new Queue<Tweener>();
    /// <summary>
    /// True only while a text tween runs, so UpdateText writes the label only then.
    /// </summary>
    private bool doTextAnimation;
    /// <summary>
    /// Set by DeathBySuckGun; UpdateBeSuck then pulls the fish into suckFishGun and destroys it.
    /// </summary>
    public bool sucked;
    private FollowThePath followThePath;
    private NianyuBubble nianyuBubble;       /* 念力鱼的炸弹 */
    public Transform suckFishGun;
    /// <summary>
    /// Grows every frame while sucked, so each pull step is longer than the last.
    /// </summary>
    private float distanceSuckTimer;

    //死亡特效
    private float randDeathEffect;
    private FishDeathAnimation fishDeathAnimation;
    //分裂有关
    private BaseFish tempFish;
    private int tempId;
    private FishSize tempSize;
    private double tempHP;
    //掉落buff
    private float randBuff;
    private float randBuffType;
    /// <summary>
    /// rateBuff and rateSSBuff are cumulative thresholds on one draw: below 0.1 drops a game buff
    /// (10%), and 0.1 to 0.25 drops an SS buff (15%).
    /// </summary>
    private float rateBuff = 0.1f;
    private float rateSSBuff = 0.25f;
    //巨大
    public bool isHuge;
    private Tweener twHuge;
    private float hugeTime = 0.5f;
    /// <summary>
    /// Together with isPlayAddSpeedEffect, stops a second effect being spawned on the same fish.
    /// </summary>
    public bool isPlaySlowDownEffect;
    private Transform tempEffect;
    public bool isPlayAddSpeedEffect;
    /// <summary>
    /// Blocks a new crab collision until the current spin finishes.
    /// </summary>
    private bool beCollsion;

    /// <summary>
    /// Calls comFunc.ChangeColor only when the value actually differs.
    /// </summary>
    public FishColor FColor
    {
        get { return color; }
        set
        {
            if (value != color)
            {
                color = value;
                comFunc.ChangeColor();
            }
        }
    }

    /// <summary>
    /// Every assignment, including `HP -= damage`, retweens the bubble text and picks a new colour
    /// band.
    /// </summary>
    public double HP
    {
        get { return hp; }
        set
        {
            hp = value;
            TextTween(hp);
            SetColor();
        }
    }

    void Start()
    {

    }

    /// <summary>
    /// UpdateBeSuck runs before the enterGame and death checks, so a fish killed by the suck gun
    /// keeps being pulled in.
    /// </summary>
    void Update()
    {
        UpdateBeSuck();

        if (!enterGame)
            return;

        if (death)
            return;

        UpdateText();
        if (!pathFish)
        {
            UpdateReSetAngle();
            UpdateMove();
            UpdateRecycl();
        }
        
    }

    /* 设置数据 */
    public void SetData(int _sortingId, FishSize _size, double _hp, bool isFirst)
    {
        // Set first so the HP assignment below writes the bubble text directly instead of starting
        // a tween.
        enterGame = false;
        sortingId = _sortingId;
        SpriteSorting();

        if (bubble == null)
        {
            // Created only once; a reused fish keeps its existing bubble.
            bubble = BubbleMgr.Instance.CreateBubble(this);
        }

        // The radius must be reset per name before SetScale multiplies it by scale.
        SetRadiusXY();
        size = _size;
        SetScale();
        // Needs the bubble created above and uses FishMgr.redLine for the colour.
        HP = _hp;
        constHp = _hp;
        // Resets the shown value so the first damage tween starts from full HP.
        lerpHp = _hp;
        firstAncestor = isFirst;
        SetSpeed();
        move = true;
        arrSpRender = GetComponentsInChildren<SpriteRenderer>();

        //因为outline不应该改变颜色，于是把数组中对应的位置变为null
        for (int i = 0; i < arrSpRender.Length; i++)
        {
            // PlayBeHitAnimation skips these null slots when it builds the tint tweens.
            if (arrSpRender[i].gameObject.name == "outline")
                arrSpRender[i] = null;
        }
    }
    //设置不同大小鱼的的速度
    private void SetSpeed()
    {
        // Bigger fish swim slower. A size outside the four cases keeps its previous speed.
        switch (size)
        {
            case FishSize.Boss:
                speed = 1;
                break;
            case FishSize.Big:
                speed = 1.5f;
                break;
            case FishSize.Middle:
                speed = 2;
                break;
            case FishSize.Small:
                speed = 2.5f;
                break;
            default:
                break;
        }
    }
    //根据血量改变鱼的颜色
    private void SetColor()
    {
        // Splits redLine into nine equal bands. With redLine 900 each band is 100, so HP 250 is
        // Cyan, HP 0 is Yellow and HP 800 or more is Red.
        if (HP < FishMgr.Instance.redLine / 9f)
            FColor = FishColor.Yellow;
        else if (HP < FishMgr.Instance.redLine / 9f * 2)
            FColor = FishColor.Green;
        else if (HP < FishMgr.Instance.redLine / 9f * 3)
            FColor = FishColor.Cyan;
        else if (HP < FishMgr.Instance.redLine / 9f * 4)
            FColor = FishColor.Blue;
        else if (HP < FishMgr.Instance.redLine / 9f * 5)
            FColor = FishColor.DarkPurple;
        else if (HP < FishMgr.Instance.redLine / 9f * 6)
            FColor = FishColor.Purple;
        else if (HP < FishMgr.Instance.redLine / 9f * 7)
            FColor = FishColor.BrightPurple;
        else if (HP < FishMgr.Instance.redLine / 9f * 8)
            FColor = FishColor.Pink;
        else
            FColor = FishColor.Red;
    }
    //设置图层
    private void SpriteSorting()
    {
        comFunc.SettingSortLayer();
    }
    //根据大小设置鱼的缩放
    private void SetScale()
    {
        // Any size other than Boss, Big or Middle gets 0.5.
        if (size == FishSize.Boss)
         scale = 1.5f;
        else if (size == FishSize.Big)
                scale = 1f;
        else if (size == FishSize.Middle)
             scale = 0.75f;
        else
             scale = 0.5f;
        SizeAngleTrigger.transform.localScale = new Vector3(1 * scale, 1 * scale, 1);
        // For example, kun (1.25) at Boss size gives 1.25 × 1.5 = 1.875.
        radius = radius * scale;
    }
    //根据枚举设置碰撞半径 作用是检测鱼能不能被张鱼吸到附近，是根据半径大的碰撞体做的
    private void SetRadiusXY()
    {
        // Names with an empty case, and unlisted names, keep their current radius.
        switch (name)
        {
            case FishName.ciqiu:
                radius = 0.9f;
                break;
            case FishName.dayan:
                radius = 0.9f;
                break;
            case FishName.jianci:
                radius = 0.8f;
                break;
            case FishName.haixing:
                radius = 0.8f;
                break;
            case FishName.jianya:
                break;
            case FishName.citun:
                radius = 0.8f;
                break;
            case FishName.dengyu:
                radius = 1f;
                break;
            case FishName.sanjiao:
                radius = 1f;
                break;
            case FishName.taiyang:
                radius = 0.8f;
                break;
            case FishName.bianyu:
                radius = 0.5f;
                break;
            case FishName.pangyu:
                radius = 0.8f;
                break;
            case FishName.xiaociyu:             /* 小刺鱼*/
                break;
            case FishName.datou:
                radius = 0.75f;
                break;
            case FishName.tiaowenyu:
                radius = 1f;
                break;
            case FishName.haima:
                radius = 0.9f;
                break;
            case FishName.numuyu:
                radius = 0.8f;
                break;
            case FishName.zhangyu:
                radius = 1f;
                break;
            case FishName.pangxie:
                radius = 0.75f;
                break;
            case FishName.haiyu:
                radius = 0.75f;
                break;
            case FishName.kun:
                radius = 1.25f;
                break;
            case FishName.shayu:                /* 鲨鱼 */
                break;
            case FishName.nianyu:
                radius = 1f;
                break;
            case FishName.sanyu:                /* 伞鱼 */
                break;
            default:
                break;
        }
    }

    /* 普通进入游戏时执行 */
    public void CommonEnterGame()
    {
        // The Contains check keeps a fish from being listed twice.
        if (!FishMgr.Instance.fishEnterGameList.Contains(this))
        {
            FishMgr.Instance.fishEnterGameList.Add(this);
        }

        //如果签到巨大了，就制作巨大
        if (BuffMgr.Instance.isHuge && !isHuge)
        {
            // Fish entering while the global huge buff is on are made huge too.
            Huge();
        }

        // The slow effect appears only when the factor is exactly 0.5, and the speed effect only
        // when it is exactly 2.
        if(BuffMgr.Instance.factorFishSlowDown == 0.5f)
        {
            PoisonSlowDown();
        }

        if(BuffMgr.Instance.factorFishAddSpeed == 2)
        {
            AddSpeedEffect();
        }

        comFunc.EnterGameInit();

            move = true;
        
    }
    /* 首代鱼进入游戏 */
    public void FirstAncestorEnterGame()
    {
        // Each third of the draw selects one edge: top, left or right.
        randPos = UnityEngine.Random.value;
        if (randPos < 0.33f)
        {
            SetEnterGameUpPos();
        }
        else if (randPos < 0.66f)
        {
            SetEnterGameLeftPos();
        }
        else
        {
            SetEnterGameRightPos();
        }

        if (randPos < 0.5f)
        {
            moveType = MoveType.Straight;
        }
        else
        {
            moveType = MoveType.Turn;
        }

        enterGame = true;
        // Moves the fish from wherever it was parked under the FishMgr transform.
        transform.SetParent(FishMgr.Instance.transform);
        bubble.Follow();
        gameObject.SetActive(true);

        CommonEnterGame();
        

        move = true;
    }


    /* 回收利用的鱼进入游戏 */
    public void RecyclingEnterGame()
    {
        // Same entry as FirstAncestorEnterGame; CommonEnterGame sets move.
        randPos = UnityEngine.Random.value;
        if (randPos < 0.33f)
        {
            SetEnterGameUpPos();
        }
        else if (randPos < 0.66f)
        {
            SetEnterGameLeftPos();
        }
        else
        {
            SetEnterGameRightPos();
        }

        if (randPos < 0.5f)
        {
            moveType = MoveType.Straight;
        }
        else
        {
            moveType = MoveType.Turn;
        }

        enterGame = true;
        transform.SetParent(FishMgr.Instance.transform);
        bubble.Follow();
        gameObject.SetActive(true);

        CommonEnterGame();
        
    }
    /* 子鱼进入游戏 */
    private void ChildFishEneterGame(BaseFish child)
    {
        // The child's new random angle is its target heading. Its starting rotation uses the
        // parent's angle, so it turns from the parent's heading toward its own.
        child.transform.position = transform.position;
        child.angle = UnityEngine.Random.Range(0, 360);
        child.transform.rotation = Quaternion.Euler(Vector3.forward * angle);

        // This reads the parent's randPos, so every child shares the move type the parent's entry
        // draw chose.
        if (randPos < 0.5f)
        {
            child.moveType = MoveType.Straight;
        }
        else
        {
            child.moveType = MoveType.Turn;
        }

        child.enterGame = true;
        child.transform.SetParent(FishMgr.Instance.transform);
        child.bubble.Follow();
        child.gameObject.SetActive(true);

        child.CommonEnterGame();
    }
    //设置鱼的进入点的位置集合
    private void SetEnterGameUpPos()
    {
        if (transform == null)
            return;

        // The spawn point is a random x across the screen and y just above the top.
        x = UnityEngine.Random.Range(GameMgr.Instance.left, GameMgr.Instance.right);
        y = GameMgr.Instance.up + detal;
        transform.position = new Vector3(x, y, 0);

        // Unity rotates local up by the z angle, and 180 points straight down. Fish on the right
        // half get 120 to 180 (down and left), and fish on the left get 180 to 240 (down and
        // right), so both head inward.
        if (x > 0)
        {
            minAngle = 120;
            maxAngle = 180;
        }
        else
        {
            minAngle = 180;
            maxAngle = 240;
        }
        angle = UnityEngine.Random.Range(minAngle, maxAngle);
        transform.rotation = Quaternion.Euler(Vector3.forward * angle);
    }
    private void SetEnterGameLeftPos()
    {
        if (transform == null)
            return;

        x = GameMgr.Instance.left - detal;
        // The spawn point is in the upper half of the screen, just past the left edge; 200 to 250
        // degrees heads right and down.
        y = UnityEngine.Random.Range(GameMgr.Instance.up * 0.5f, GameMgr.Instance.up);
        transform.position = new Vector3(x, y, 0);
        minAngle = 200;
        maxAngle = 250;

        angle = UnityEngine.Random.Range(minAngle, maxAngle);

        transform.rotation = Quaternion.Euler(Vector3.forward * angle);
    }
    private void SetEnterGameRightPos()
    {
        if (transform == null)
            return;

        x = GameMgr.Instance.right + detal;
        // The spawn point is just past the right edge; 100 to 150 degrees heads left and down.
        y = UnityEngine.Random.Range(GameMgr.Instance.up * 0.5f, GameMgr.Instance.up);
        transform.position = new Vector3(x, y, 0);
        minAngle = 100;
        maxAngle = 150;

        angle = UnityEngine.Random.Range(minAngle, maxAngle);

        transform.rotation = Quaternion.Euler(Vector3.forward * angle);
    }
    //鱼的移动
    private void UpdateMove()
    {
        if (!move)
            return;

        //如果是被吸引的状态 鱼游向张鱼的吸引点
        if (beSuck && zhangyu != null)
        {
            // Moves at 10 units per second toward the follow point and turns to match the octopus
            // at 100 × angleSpeed degrees per second.
            transform.position = Vector3.MoveTowards(transform.position, followPoint.position, 10 * Time.deltaTime);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, zhangyu.transform.rotation, 10 * 10 * Time.deltaTime * angleSpeed);
        }
        //否则向面向的方向移动
        else if (!beSuck && zhangyu == null)
        {
            if (name == FishName.numuyu)
            {
                transform.Translate(speed * Vector3.up * Time.deltaTime * BuffMgr.Instance.factorFishAddSpeed * BuffMgr.Instance.factorFishSlowDown * ((Fish_numuyu)comFunc).factor * GameMgr.Instance.fingerFactor * suckWeaponFactor);
            }
            else
            {
                // Translate is in local space, so up is the facing direction. A Small fish (2.5)
                // under speed-up 2 and slowdown 0.5, with the other factors at 1, moves 2.5 units
                // per second.
                transform.Translate(speed * Vector3.up * Time.deltaTime * BuffMgr.Instance.factorFishAddSpeed * BuffMgr.Instance.factorFishSlowDown * GameMgr.Instance.fingerFactor * suckWeaponFactor);
            }
            // Turns toward angle at 10 × angleSpeed degrees per second: 50 normally, 100 after
            // AngleSpeedUp.
            transform.rotation = Quaternion.RotateTowards(transform.rotation,Quaternion.Euler(Vector3.forward * angle), 10 * 1 *Time.deltaTime  * angleSpeed);
            
        }

    }
    //时间到达转向角度
    private void UpdateReSetAngle()
    {
        if (beSuck)
        {
            return;
        }

        //如果是等鱼并且等鱼已经转身了，则不用角度转向
        if (name == FishName.dengyu && GetComponent<Fish_dengyu>().follow)
            return;

        if (moveType == MoveType.Turn)
        {
            turnTimer += Time.deltaTime;
            if (turnTimer >= rateTurn)
            {
                turnTimer = 0;
                rateTurn = UnityEngine.Random.Range(3f, 6f);
                // Integer arguments, so the new heading is a whole number from 0 to 359.
                angle = UnityEngine.Random.Range(0, 360);
            }
        }
    }
    public void SetAngle(float _angle)
    {
        angle = _angle;
    }
    public void AngleSpeedUp()
    {
        // Raises only from the default, so repeated calls stay at 10.
        if (angleSpeed == 5)
        {
            angleSpeed = 10;
        }
    }
    public void RecoverAngleSpeed()
    {
        angleSpeed = 5;
    }

    public void BeSuckFollow(Fish_zhangyu _zhangyu, Transform _followPoint)
    {
        // UpdateMove uses these three fields to steer the fish to the follow point.
        zhangyu = _zhangyu;
        beSuck = true;
        followPoint = _followPoint;
    }
    private void UpdateRecycl()
    {
        if (!enterGame)
            return;

        // Leaving the recycle bounds on any side returns the fish to the pool.
        if (transform.position.x < GameMgr.Instance.recyclLeft)
        {
            ExitGame();
        }
        else if (transform.position.x > GameMgr.Instance.recyclRight)
        {
            ExitGame();
        }
        else if (transform.position.y > GameMgr.Instance.recyclUp)
        {
            ExitGame();
        }
        else if (transform.position.y < GameMgr.Instance.recyclDown)
        {
            ExitGame();
        }
    }

    //翻鱼
    private void ExitGame()
    {
        // The fish is hidden, parked under FishMgr.recycling and moved from fishEnterGameList to
        // recyclingList. Its suck state is cleared so the reused fish swims freely.
        enterGame = false;
        gameObject.SetActive(false);
        transform.SetParent(FishMgr.Instance.recycling);
        FishMgr.Instance.recyclingList.Add(this);
        FishMgr.Instance.fishEnterGameList.Remove(this);
        comFunc.ExitGame();

        zhangyu = null;
        beSuck = false;
    }

    public void BeHurt(double damage)
    {
        if (death)
            return;

        // A booming pangyu or citun ignores damage.
        if (name == FishName.pangyu && GetComponent<Fish_pangyu>().booming)
            return;

        if (name == FishName.citun && GetComponent<Fish_citun>().booming)
            return;

        if(BuffMgr.Instance.firePowerUp)
        {
            damage *= 2;
        }

        // Caps the damage at the remaining HP, so allDamage counts only what was there: HP 30 hit
        // for 50 subtracts 30.
        if (HP < damage)
            damage = HP;

        HP -= damage;

        GamePool.DaltelioSpawn子弹打击音效(this);

        PlayBeHitAnimation();


        FishMgr.Instance.allDamage += damage;

        // Values below 1 count as dead; HP 0.4 is dead.
        if (HP < 1 && !death)
        {
            DeathByBullet();
        }
    }

    public void BeHurtBySuckGun(double damage, Transform _suckFishGun)
    {
        if (death)
            return;

        if (name == FishName.pangyu && GetComponent<Fish_pangyu>().booming)
            return;

        if (name == FishName.citun && GetComponent<Fish_citun>().booming)
            return;

        if(BuffMgr.Instance.firePowerUp)
        {
            damage *= 2;
        }

        if (HP < damage)
            damage = HP;

        HP -= damage;

        PlayBeHitAnimation();


        FishMgr.Instance.allDamage += damage;


        // With constHp 1000, HP falling to 150 is below 200, so the remaining 150 is credited to
        // allDamage before DeathBySuckGun zeroes HP.
        if (HP  < (constHp * 0.2f))
        {
            FishMgr.Instance.allDamage += HP;

            DeathBySuckGun(_suckFishGun);
        }
    }
    //受击的位置移动抖动、 颜色变红
    public void PlayBeHitAnimation()
    {
        // A hit during a running shake adds no new animation.
        if (twBeHit != null && twBeHit.IsPlaying())
            return;

        if (twBeHit == null)
        {
            // Auto-kill is off so the shake and the tint tweens survive and can be restarted on
            // later hits.
            twBeHit = beHit.DOShakeScale(shakeTime, v3Shake, 30, 90).SetAutoKill(false);
            for (int i = 0; i < arrSpRender.Length; i++)
            {
                if (arrSpRender[i] != null)
                {
                    twList.Add(arrSpRender[i].DOColor(Color.gray, shakeTime).SetEase(Ease.Flash, 2).SetAutoKill(false));
                }
            }
        }
        else
        {
            // Later hits restart the tweens built on the first hit; renderers found after that are
            // not included.
            twBeHit.Restart();
            for (int i = 0; i < twList.Count; i++)
            {
                twList[i].Restart();
            }
        }
    }
    //血量变化时的归零顺畅动画
    private void TextTween(double value)
    {
        if (!enterGame)
        {
            // Before the fish enters the game, the label is set immediately with no animation.
            bubble.text.text = GameDataMgr.DoubleToStr(value);
            return;
        }

        // Killing the running tween leaves one tween at a time; the new one starts from the
        // current lerpHp.
        if (twDotext != null)
            twDotext.Kill(false);
        doTextAnimation = true;
        twDotext = DOTween.To(() => lerpHp, x => lerpHp = x, value, doTextTime).OnComplete(delegate ()
          {
              doTextAnimation = false;
              twDotext.Kill(false);
              twDotext = null;
          });
    }

    private void UpdateText()
    {
        if (!enterGame)
            return;

        if (doTextAnimation)
        {
            if (death)
                bubble.text.text = GameDataMgr.DoubleToStr(0);
            else
            {
                // Rounds up to a whole number, so 37.2 shows as 38.
                lerpHp = Math.Ceiling(lerpHp);
                bubble.text.text = GameDataMgr.DoubleToStr(lerpHp);
            }
        }
    }

    public void DeathByBullet()
    {
        GameMgr.Instance.GameShock(50);
        // death is set first so any further BeHurt calls return at once.
        death = true;

        DeathDrop();
        ShowChildFish();
        DeathEffect();
        FishMgr.Instance.RemoveFishInList(this);

        ComFuncDeath();
        bubble.BubbleDespawn();
        // Drops, children and the effect above use the position before the object is destroyed.
        Destroy(gameObject);
    }

    private void DeathBySuckGun(Transform _suckFishGun)
    {
        //念力鱼
        if (name == FishName.nianyu)
        {
            // A nianyu closes its bubble before it dies.
            nianyuBubble = GetComponent<Fish_nianyu>().nianyuBubble;
            if (nianyuBubble != null)
            {
                nianyuBubble.CloseBubble();
            }
        }

        GameMgr.Instance.GameShock(50);
        death = true;
        move = false;
		DeathEffect ();
        ShowChildFish();
        DeathDrop();

        // The collider is switched off so the dying fish can no longer be hit.
        SizeAngleTrigger.GetComponent<Collider2D>().enabled = false;
        //如果是用路线图移动的只改变彼此isActive
        if (pathFish)
        {
            pathFish = false;
            followThePath = GetComponent<FollowThePath>();
            // Path movement is stopped and its component removed, so only UpdateBeSuck moves the
            // fish from here on.
            followThePath.movingIsActive = false;
            Destroy(GetComponent<FollowThePath>());
        }
        suckFishGun = _suckFishGun;
        sucked = true;
        
        // The HP setter runs here with death already true; HP is zero by the time the next line
        // adds it to allDamage.
        HP = 0;
        FishMgr.Instance.allDamage += HP;
        FishMgr.Instance.RemoveFishInList(this);
        ComFuncDeath();
        // No Destroy here; UpdateBeSuck destroys the fish once it reaches the gun.
        bubble.BubbleDespawn();
    }

    /* 小于20%HP的鱼被吸枪吸入 */
    private void UpdateBeSuck()
    {
        if (sucked)
        {
            distanceSuckTimer += Time.deltaTime;
            if (Vector3.Distance(transform.position, suckFishGun.transform.position) > 0.2f)
            {
                // The step is distanceSuckTimer × 0.5 per frame. At 60 fps the step after one
                // second is about 0.5 units, and scale shrinks by the same step.
                transform.position = Vector3.MoveTowards(transform.position, suckFishGun.transform.position, distanceSuckTimer * 0.5f);
                transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, distanceSuckTimer * 0.5f);
                transform.Rotate(Vector3.forward, 360 * Time.deltaTime);
            }
            else
            {
                // Within 0.2 units the pull ends and the fish is destroyed.
                distanceSuckTimer = 0;
                sucked = false;
                Destroy(gameObject);
            }
        }
    }

    private void ComFuncDeath()
    {
        comFunc.Death();
    }

    //随机播放一种死亡特效
    private void DeathEffect()
    {
        randDeathEffect = UnityEngine.Random.value;
        // Each of the four death animations has a 25% chance.
        if (randDeathEffect < 0.25f)
            fishDeathAnimation = GamePool.SpawnFishDeathAnimation1(this).GetComponent<FishDeathAnimation>();
        else if (randDeathEffect < 0.5f)
            fishDeathAnimation = GamePool.SpawnFishDeathAnimation2(this).GetComponent<FishDeathAnimation>();
        else if (randDeathEffect < 0.75f)
            fishDeathAnimation = GamePool.SpawnFishDeathAnimation3(this).GetComponent<FishDeathAnimation>();
        else
            fishDeathAnimation = GamePool.SpawnFishDeathAnimation4(this).GetComponent<FishDeathAnimation>();

        fishDeathAnimation.Init(radius * 2);
        fishDeathAnimation.transform.position = transform.position;
        GamePool.DaltelioSpawn鱼爆掉的音效(this);
    }
    
    //分裂出一条小一号的子鱼
    private void _SplitOne()
    {
        // Small fish do not split.
        if (size == FishSize.Small)
            return;

        FishMgr.Instance.count++;
        tempFish = FishMgr.Instance.CreateFishByName(name);
        // The bumped count gives the child a sortingId of count × 10 and seeds its HP below.
        tempId = FishMgr.Instance.count * 10;

        // The child gets the next FishSize value after the parent's.
        tempSize = size + 1;

        // Seeding with count makes the HP repeat for the same count. It is a value in [minDouble,
        // maxDouble), then rounded up.
        System.Random rdn = new System.Random(FishMgr.Instance.count);
        tempHP = rdn.NextDouble() * (FishMgr.Instance.maxDouble - FishMgr.Instance.minDouble) + FishMgr.Instance.minDouble;
        tempHP = Math.Ceiling(tempHP);

        tempFish.SetData(tempId, tempSize, tempHP, false);
        // The child splits at once too, so splitting repeats down the sizes until a Small fish
        // returns.
        tempFish.SplitFish();
        FishMgr.Instance.fishList.Add(tempFish);
        tempFish.transform.SetParent(FishMgr.Instance.fishChild);
        // The child stays inactive until the parent dies and ShowChildFish releases it.
        tempFish.gameObject.SetActive(false);
        childList.Add(tempFish);
    }
    //随机1-2个子鱼分裂 特殊鱼分裂成三条小鱼
    public void SplitFish()
    {

        if (function == FishFunction.SplitThree)
        {
            _SplitOne();
            _SplitOne();
            _SplitOne();
        }
        else
        {
            // A 50/50 draw between two children and one.
            if (UnityEngine.Random.value < 0.5f)
            {
                _SplitOne();
                _SplitOne();
            }
            else
            {
                _SplitOne();
            }
        }
    }
    //衍生子鱼进入游戏
    private void ShowChildFish()
    {
        if (childList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < childList.Count; i++)
        {
            if (i == 0)
            {
                // Reseeds UnityEngine.Random before each child: +10000 for the first child and
                // +50000 for every later one.
                UnityEngine.Random.InitState(GameMgr.Instance.GetPosSeed() + 10000);
                ChildFishEneterGame(childList[i]);
            }
            else
            {
                UnityEngine.Random.InitState(GameMgr.Instance.GetPosSeed() + 50000);
                ChildFishEneterGame(childList[i]);
            }
        }
    }
    //掉落
    private void DeathDrop()
    {
        // Order of drops: buff roll, then one coin, then a fish bone.
        DropBuff();
        DropOneCoin(GameDataMgr.GetCoinValue());
        DropFishBone();
    }

    private void DropFishBone()
    {
        Transform bone = GamePool.SpawnFishBone(this).transform;
        bone.GetComponent<Fishbone>().FishBoneDespawn(transform.position);
    }

    private void DropBuff()
    {
        // Seed example: sortingId 30 at position (1.7, 2.6) adds (int)4.3 = 4 to GetPosSeed().
        UnityEngine.Random.InitState(sortingId + GetIntNumberByPosition() + GameMgr.Instance.GetPosSeed());
        randBuff = UnityEngine.Random.value;
		if (randBuff < rateBuff)
        {
            BuffMgr.Instance.CreateGameBuff(sortingId, transform.position);
        }
        else if(randBuff < rateSSBuff)
        {
            BuffMgr.Instance.CreateSSBuff(sortingId, transform.position);
        }
        else
        {
           
        }

    }

    private int GetIntNumberByPosition()
    {
        // The cast truncates toward zero, so (-1.5, 0.2) gives -1.
        return (int)(transform.position.x + transform.position.y);
    }

    public void Huge()
    {
        isHuge = true;
        // The previous tween is killed so Huge and ResetHuge never run against each other.
        if(twHuge != null)
            twHuge.Kill(false);
        twHuge = huge.DOScale(2, hugeTime);
        // Every call spawns a new effect; CommonEnterGame calls this only when isHuge is false.
        tempEffect = GamePool.SpawnFishHugeEffect(this).transform;
        tempEffect.SetParent(transform);
        tempEffect.localPosition = Vector3.zero;
    }

    public void ResetHuge()
    {
        isHuge = false;
        if (twHuge != null)
            twHuge.Kill(false);
        // Shrinks huge back to scale 1 over the same half second.
        twHuge = huge.DOScale(1, hugeTime);
    }

    public void PoisonSlowDown()
    {
        if (isPlaySlowDownEffect)
            return;
        isPlaySlowDownEffect = true;
        // The effect is parented at the fish's centre so it moves with it.
        tempEffect = GamePool.SpawnFishSlowDownEffect(this).transform;
        tempEffect.SetParent(transform);
        tempEffect.localPosition = Vector3.zero;
    }

    public void AddSpeedEffect()
    {
        if (isPlayAddSpeedEffect)
            return;
        isPlayAddSpeedEffect = true;
        tempEffect = GamePool.SpawnFishAddSpeedEffect(this).transform;
        tempEffect.SetParent(transform);
        tempEffect.localPosition = Vector3.zero;
    }

    public void DropOneCoin(double coin)
    {
        // The coin flies from the fish to the home panel's coin position, carrying the coin value.
        GamePool.SpawnGameCoin(this).GetComponent<GameCoin>().GameCoinMoveToUI(transform.position, UIMgr.Instance.GetHomePanel().gameCoinAddress, coin);
    }

    public void FishBeCollsion(Fish_pangxie pangxie)
    {
        if (beCollsion)
            return;
        beCollsion = true;

        // The angle is negated and the body rotated past 360 degrees onto it, and beCollsion
        // blocks repeated crab collisions until the rotation completes.
        angle = -angle;


        // Movement pauses until the spin completes.
        move = false;
        // FastBeyond360 makes a full extra turn. An angle of 30 becomes -30, and the body rotates
        // to 330.
        transform.DORotate(Vector3.forward * (angle + 360), 1f, RotateMode.FastBeyond360).OnComplete(delegate ()
          {
              move = true;
              beCollsion = false;
          });
        RENLAVO.DDLog.Log("旋转");
        // The crab's own reaction runs right after the spin starts.
        pangxie.CollisionEffect();
    }
    //回血了
    public void ReturnBloodEffect()
    {
        // No guard: each call adds another recovery effect.
        tempEffect = GamePool.SpawnRecoveryEffect(this).transform;
        tempEffect.SetParent(transform);
        tempEffect.localPosition = Vector3.zero;
    }

}
