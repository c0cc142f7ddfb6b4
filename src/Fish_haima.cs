/*
 * Gives a seahorse fish its idle motion and its egg spawning. Start begins an endless vertical bob
 * and a body swing on bodyNode. After EnterGameInit, every 3–6 s a fish that is not a path fish,
 * not spawned, not Small and above 25% HP spawns up to three offspring. Each offspring takes its
 * HP out of the parent's and is made by FishMgr.Instance.CreateDesignatedFish. Spawned fish get
 * beShoot set, so they never spawn in turn.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class Fish_haima : FishComFunc
{
    public BaseFish self;
    public SpriteRenderer fin;
    public SpriteRenderer body;
    public SpriteRenderer eyewhite;
    public SpriteRenderer eyePoint;
    public Transform bodyNode;
    public Transform shootAnimNode;
    public Transform shootPoint;

    /// <summary>
    /// Set on fish made by ShootOne so that UpdateShoot skips them.
    /// </summary>
    public bool beShoot;

    bool update;
    float timer;
    float shootRate;
    double shootHp;     // 发射子弹的血量
    BaseFish tempFish;
    /// <summary>
    /// Grows by one with every spawn attempt, so each attempt seeds Random differently.
    /// </summary>
    int count;
    Fish_haima shootFish;
    Transform tempEffect;

    private void Start()
    {
        BodyIdle();
        SwingLoop(bodyNode, -15, 15, 0.5f);
    }

    private void Update()
    {
        if (!update)
        {
            return;
        }
        if (self.death) { return; }
        UpdateShoot();
    }

    /// <summary>
    /// Base order from back to front: fin 0, body 1, eye white 2, pupil 3. SettingSortLayer resets
    /// these before adding sortingId, so offsets never stack.
    /// </summary>
    void SetSortingLayer()
    {
        fin.sortingOrder = 0;
        body.sortingOrder = 1;
        eyewhite.sortingOrder = 2;
        eyePoint.sortingOrder = 3;
    }

    public override void SettingSortLayer()
    {
        SetSortingLayer();
        fin.sortingOrder += self.sortingId;
        body.sortingOrder += self.sortingId;
        eyewhite.sortingOrder += self.sortingId;
        eyePoint.sortingOrder += self.sortingId;
    }

    public override void ChangeColor()
    {
        switch (self.FColor)
        {
            // Empty, and any color without a case, leaves the sprites as they are; for the others,
            // index 0 is body, 1 eye white, 2 fin.
            case FishColor.Empty:
                break;
            case FishColor.Red:
                body.sprite = ResRefMgr.Instance.haimaRed[0];
                eyewhite.sprite = ResRefMgr.Instance.haimaRed[1];
                fin.sprite = ResRefMgr.Instance.haimaRed[2];
                break;
            case FishColor.Pink:
                body.sprite = ResRefMgr.Instance.haimaPink[0];
                eyewhite.sprite = ResRefMgr.Instance.haimaPink[1];
                fin.sprite = ResRefMgr.Instance.haimaPink[2];
                break;
            case FishColor.BrightPurple:
                body.sprite = ResRefMgr.Instance.haimaBrightPurple[0];
                eyewhite.sprite = ResRefMgr.Instance.haimaBrightPurple[1];
                fin.sprite = ResRefMgr.Instance.haimaBrightPurple[2];
                break;
            case FishColor.Purple:
                body.sprite = ResRefMgr.Instance.haimaPurple[0];
                eyewhite.sprite = ResRefMgr.Instance.haimaPurple[1];
                fin.sprite = ResRefMgr.Instance.haimaPurple[2];
                break;
            case FishColor.DarkPurple:
                body.sprite = ResRefMgr.Instance.haimaDarkPurple[0];
                eyewhite.sprite = ResRefMgr.Instance.haimaDarkPurple[1];
                fin.sprite = ResRefMgr.Instance.haimaDarkPurple[2];
                break;
            case FishColor.Blue:
                body.sprite = ResRefMgr.Instance.haimaBlue[0];
                eyewhite.sprite = ResRefMgr.Instance.haimaBlue[1];
                fin.sprite = ResRefMgr.Instance.haimaBlue[2];
                break;
            case FishColor.Cyan:
                body.sprite = ResRefMgr.Instance.haimaCyan[0];
                eyewhite.sprite = ResRefMgr.Instance.haimaCyan[1];
                fin.sprite = ResRefMgr.Instance.haimaCyan[2];
                break;
            case FishColor.Green:
                body.sprite = ResRefMgr.Instance.haimaGreen[0];
                eyewhite.sprite = ResRefMgr.Instance.haimaGreen[1];
                fin.sprite = ResRefMgr.Instance.haimaGreen[2];
                break;
            case FishColor.Yellow:
                body.sprite = ResRefMgr.Instance.haimaYellow[0];
                eyewhite.sprite = ResRefMgr.Instance.haimaYellow[1];
                fin.sprite = ResRefMgr.Instance.haimaYellow[2];
                break;
        }
    }

    void BodyIdle()
    {
        // Moves bodyNode 0.1 up over 0.2 s and back, forever. The blendable move adds to other
        // position tweens on the node instead of overriding them.
        bodyNode.DOBlendableLocalMoveBy(Vector3.up * 0.1f, 0.2f).SetLoops(-1, LoopType.Yoyo);
    }


    /// <summary>
    /// 鳍摆动
    /// </summary>
    /// <param name="tran">动画挂载节点</param>
    /// <param name="minAngle">最小角度</param>
    /// <param name="maxAngle">最大角度</param>
    /// <param name="loopTime">动画播放时长</param>
    void SwingLoop(Transform tran, int minAngle, int maxAngle, float loopTime)
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(tran.DOLocalRotate(Vector3.forward * maxAngle, loopTime, RotateMode.Fast).SetEase(Ease.Linear))
        .Append(tran.DOLocalRotate(Vector3.forward * minAngle, loopTime * 2, RotateMode.Fast).SetEase(Ease.Linear))
        .Append(tran.DOLocalRotate(Vector3.zero, loopTime, RotateMode.Fast).SetEase(Ease.Linear))
        .SetLoops(-1, LoopType.Restart);
    }


    #region 发射鱼卵
    void UpdateShoot()
    {
        if (self.pathFish) { return; }
        if (beShoot) { return; }
        if (self.size == FishSize.Small) { return; }
        // This HP floor is checked once per burst, so the three spawns can still take HP below
        // 25%.
        if (self.HP <= self.constHp * 0.25) { return; }
        timer += Time.deltaTime;
        if (timer >= shootRate)
        {
            timer = 0;
            shootRate = UnityEngine.Random.Range(3f, 6f);
            // Each spawn checks the HP left after the ones before it, so a burst can produce fewer
            // than three fish.
            ShootOne();
            ShootOne();
            ShootOne();
            DisplayShootEffect();
        }

    }

    void ShootOne()
    {
        count++;
        // Seeding with sortingId + count makes each cost repeatable for a given fish and attempt.
        // The Random.value movement choice below follows from the same seed.
        UnityEngine.Random.InitState(self.sortingId + count);
        shootHp = self.constHp * UnityEngine.Random.Range(0.2f, 0.5f);
        // With constHp 100 and a roll of 0.337 the cost is 33.7, rounded up to 34. Costs fall
        // between 20% and 50% of constHp.
        shootHp = System.Math.Ceiling(shootHp);
        if (self.HP < shootHp) { return; }
        self.HP -= shootHp;
        // The offspring gets the next FishSize value after the parent's, and the cost as its HP.
        tempFish = FishMgr.Instance.CreateDesignatedFish(self.name, self.size + 1, shootHp);
        tempFish.transform.position = shootPoint.position;
        tempFish.transform.rotation = transform.rotation;
        shootFish = tempFish.GetComponent<Fish_haima>();
        shootFish.beShoot = true;
        // Starts at zero scale and grows to full size over 0.5 s.
        shootFish.shootAnimNode.localScale = Vector3.zero;
        shootFish.shootAnimNode.DOScale(1, 0.5f);
        tempFish.bubble.Follow();
        tempFish.enterGame = true;
        tempFish.move = true;
        if (UnityEngine.Random.value < 0.5f)
        {
            tempFish.moveType = MoveType.Straight;
        }
        else
        {
            tempFish.moveType = MoveType.Turn;
        }
    }

    /// <summary>
    /// 显示发射鱼卵的特效
    /// </summary>
    void DisplayShootEffect()
    {
        // Parented at the fish's local origin, so the effect follows the fish.
        tempEffect = GamePool.SpawnShootFishEffect(this).transform;
        tempEffect.SetParent(transform);
        tempEffect.localPosition = Vector3.zero;
    }
    #endregion

    public void ShootAnim()
    {
    }

    public override void EnterGameInit()
    {
        // The first burst waits a random 3–6 s.
        shootRate = UnityEngine.Random.Range(3f, 6f);

        update = true;
    }
}
