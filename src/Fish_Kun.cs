/*
 * Gives a Kun fish its fin swing, blinking and slow healing. Start launches endless fin tweens,
 * and EnterGameInit rerolls both timers and sets the update flag; until then Update does nothing.
 * After that, each frame runs the blink and regeneration timers until self.death is set. Healing
 * adds a fraction of constHp to HP and takes the same amount off FishMgr.Instance.allDamage.
 * SettingSortLayer and ChangeColor are override hooks: one stacks the parts' draw order on top of
 * self.sortingId, the other swaps in the color's sprite set from ResRefMgr.
 */
using DG.Tweening;
using UnityEngine;

public class Fish_Kun : FishComFunc
{
    public BaseFish self;
    public SpriteRenderer bodyBottom;
    public SpriteRenderer body;
    public SpriteRenderer leftFin;
    public SpriteRenderer rightFin;
    public SpriteRenderer leftEyeWrite;
    public SpriteRenderer rightEyeWrite;
    public SpriteRenderer leftEyePoint;
    public SpriteRenderer rightEyePoint;
    public Transform leftFinNode;
    public Transform rightFinNode;

    /// <summary>
    /// Seconds gathered toward the next heal; reset to 0 each time it reaches rate.
    /// </summary>
    float timer;
    /// <summary>
    /// Stays false until EnterGameInit, so neither blinking nor healing runs before the fish enters
    /// play.
    /// </summary>
    bool update;
    double addHp;           // 每次补充的血量
    /// <summary>
    /// Both blink sequences are built on first use and then kept, never rebuilt.
    /// </summary>
    Sequence eyePointSamll;
    Sequence eyePointBig;
    /// <summary>
    /// Says whether the open pupil sprites are showing; it flips only when a blink sequence ends,
    /// and KunEye reads and writes it too.
    /// </summary>
    public bool bigEye = true;
    float idleTimer;        // 待机计时器
    /// <summary>
    /// The starting 10 s holds only until EnterGameInit rerolls it to 6–10 s.
    /// </summary>
    float rate = 10;        // 补血计时器
    float recoveryFactor = 0.05f;  // 补血系数
    float waitTime = 2;     // 眨眼计时器
    float winkTime = 0.25f; // 眨眼速度

    private void Start()
    {
        // With loopTime 0.5 the left fin turns 0→60° in 0.5 s, 60→-15° in 1 s and -15→0° in 0.5 s.
        // The right fin mirrors this with 0→-60→15→0.
        SwingLoop(leftFinNode, -15, 60, 0.5f);      // 鳍摆动
        SwingLoop(rightFinNode, 15, -60, 0.5f);
    }

    private void Update()
    {
        if (self.death) { return; }
        // Checked after death, so a dead fish stops even when update is true.
        if (!update) { return; }
        UpdateWink();           // 眨眼
        UpdateRecovery();       // 自动补血
    }

    /// <summary>
    /// Base order from back to front: fins 0, lower body 1, body 2, eye whites 3, pupils 4.
    /// </summary>
    void SetSortingLayer()
    {
        leftFin.sortingOrder = 0;
        rightFin.sortingOrder = 0;
        bodyBottom.sortingOrder = 1;
        body.sortingOrder = 2;
        leftEyeWrite.sortingOrder = 3;
        rightEyeWrite.sortingOrder = 3;
        leftEyePoint.sortingOrder = 4;
        rightEyePoint.sortingOrder = 4;
    }

    /// <summary>
    /// 设置渲染层级
    /// </summary>
    public override void SettingSortLayer()
    {
        // Resetting to the base values first keeps repeated calls from stacking offsets. With
        // sortingId 10 the fins get 10 and the pupils 14.
        SetSortingLayer();
        leftFin.sortingOrder += self.sortingId;           // 叠加层级id
        rightFin.sortingOrder += self.sortingId;
        bodyBottom.sortingOrder += self.sortingId;
        body.sortingOrder += self.sortingId;
        leftEyeWrite.sortingOrder += self.sortingId;
        rightEyeWrite.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
    }

    public override void ChangeColor()
    {
        // Each color array is indexed as 0 lower body, 5 body, 1 left fin, 2 right fin, 3 and 4
        // eye whites. Pupils are not recolored, and a color without a case leaves every sprite as
        // it was.
        switch (self.FColor)
        {
            case FishColor.Red:
                bodyBottom.sprite = ResRefMgr.Instance.kunRed[0];
                body.sprite = ResRefMgr.Instance.kunRed[5];
                leftFin.sprite = ResRefMgr.Instance.kunRed[1];
                rightFin.sprite = ResRefMgr.Instance.kunRed[2];
                leftEyeWrite.sprite = ResRefMgr.Instance.kunRed[3];
                rightEyeWrite.sprite = ResRefMgr.Instance.kunRed[4];
                break;
            case FishColor.Pink:
                bodyBottom.sprite = ResRefMgr.Instance.kunPink[0];
                body.sprite = ResRefMgr.Instance.kunPink[5];
                leftFin.sprite = ResRefMgr.Instance.kunPink[1];
                rightFin.sprite = ResRefMgr.Instance.kunPink[2];
                leftEyeWrite.sprite = ResRefMgr.Instance.kunPink[3];
                rightEyeWrite.sprite = ResRefMgr.Instance.kunPink[4];
                break;
            case FishColor.BrightPurple:
                bodyBottom.sprite = ResRefMgr.Instance.kunBrightPurple[0];
                body.sprite = ResRefMgr.Instance.kunBrightPurple[5];
                leftFin.sprite = ResRefMgr.Instance.kunBrightPurple[1];
                rightFin.sprite = ResRefMgr.Instance.kunBrightPurple[2];
                leftEyeWrite.sprite = ResRefMgr.Instance.kunBrightPurple[3];
                rightEyeWrite.sprite = ResRefMgr.Instance.kunBrightPurple[4];
                break;
            case FishColor.Purple:
                bodyBottom.sprite = ResRefMgr.Instance.kunPurple[0];
                body.sprite = ResRefMgr.Instance.kunPurple[5];
                leftFin.sprite = ResRefMgr.Instance.kunPurple[1];
                rightFin.sprite = ResRefMgr.Instance.kunPurple[2];
                leftEyeWrite.sprite = ResRefMgr.Instance.kunPurple[3];
                rightEyeWrite.sprite = ResRefMgr.Instance.kunPurple[4];
                break;
            case FishColor.DarkPurple:
                bodyBottom.sprite = ResRefMgr.Instance.kunDarkPurple[0];
                body.sprite = ResRefMgr.Instance.kunDarkPurple[5];
                leftFin.sprite = ResRefMgr.Instance.kunDarkPurple[1];
                rightFin.sprite = ResRefMgr.Instance.kunDarkPurple[2];
                leftEyeWrite.sprite = ResRefMgr.Instance.kunDarkPurple[3];
                rightEyeWrite.sprite = ResRefMgr.Instance.kunDarkPurple[4];
                break;
            case FishColor.Blue:
                bodyBottom.sprite = ResRefMgr.Instance.kunBlue[0];
                body.sprite = ResRefMgr.Instance.kunBlue[5];
                leftFin.sprite = ResRefMgr.Instance.kunBlue[1];
                rightFin.sprite = ResRefMgr.Instance.kunBlue[2];
                leftEyeWrite.sprite = ResRefMgr.Instance.kunBlue[3];
                rightEyeWrite.sprite = ResRefMgr.Instance.kunBlue[4];
                break;
            case FishColor.Cyan:
                bodyBottom.sprite = ResRefMgr.Instance.kunCyan[0];
                body.sprite = ResRefMgr.Instance.kunCyan[5];
                leftFin.sprite = ResRefMgr.Instance.kunCyan[1];
                rightFin.sprite = ResRefMgr.Instance.kunCyan[2];
                leftEyeWrite.sprite = ResRefMgr.Instance.kunCyan[3];
                rightEyeWrite.sprite = ResRefMgr.Instance.kunCyan[4];
                break;
            case FishColor.Green:
                bodyBottom.sprite = ResRefMgr.Instance.kunGreen[0];
                body.sprite = ResRefMgr.Instance.kunGreen[5];
                leftFin.sprite = ResRefMgr.Instance.kunGreen[1];
                rightFin.sprite = ResRefMgr.Instance.kunGreen[2];
                leftEyeWrite.sprite = ResRefMgr.Instance.kunGreen[3];
                rightEyeWrite.sprite = ResRefMgr.Instance.kunGreen[4];
                break;
            case FishColor.Yellow:
                bodyBottom.sprite = ResRefMgr.Instance.kunYellow[0];
                body.sprite = ResRefMgr.Instance.kunYellow[5];
                leftFin.sprite = ResRefMgr.Instance.kunYellow[1];
                rightFin.sprite = ResRefMgr.Instance.kunYellow[2];
                leftEyeWrite.sprite = ResRefMgr.Instance.kunYellow[3];
                rightEyeWrite.sprite = ResRefMgr.Instance.kunYellow[4];
                break;
        }
    }


    #region 补血
    void UpdateRecovery()
    {
        // Path fish return before the timer moves, so their heal countdown stays frozen.
        if (self.pathFish) { return; }
        timer += Time.deltaTime;
        if (timer >= rate)
        {
            timer = 0;
            // Each wait after a heal is a fresh 6–10 s.
            rate = Random.Range(6f, 10f);     // 每次随机等待6~10秒
            AddBlood();
        }
    }

    void AddBlood()
    {
        // At full HP nothing changes: no heal, no allDamage change, no effect.
        if (self.HP < self.constHp)
        {
            SetRecoverFactor();
            // With constHp 100 and HP 20 the ratio is 0.2, so the factor is 0.15 and addHp is 15.
            // HP becomes 35 and allDamage drops by 15.
            addHp = self.constHp * recoveryFactor;
            // This caps the heal at the missing amount. With constHp 100 and HP 97, addHp 5 would
            // reach 102, so only 3 is restored and allDamage drops by 3.
            if (self.HP + addHp >= self.constHp)
            {
                // 回满血
                FishMgr.Instance.allDamage -= (self.constHp - self.HP);
                self.HP = self.constHp;
            }
            else
            {
                FishMgr.Instance.allDamage -= addHp;
                self.HP += addHp;
            }
            self.ReturnBloodEffect();
        }
    }

    // 设置回血系数
    void SetRecoverFactor()
    {
        // The lower the health ratio, the bigger the heal: below 0.3 gives 15%, below 0.6 gives
        // 10%, otherwise 5%.
        if ((self.HP / self.constHp) < 0.3f)
        {
            recoveryFactor = 0.15f;
        }
        else if ((self.HP / self.constHp) < 0.6f)
        {
            recoveryFactor = 0.1f;
        }
        else
        {
            recoveryFactor = 0.05f;
        }
    }
    #endregion

    #region 眨眼
    void UpdateWink()
    {
        if (self.death) { return; }
        idleTimer += Time.deltaTime;
        // waitTime is rerolled to 2–5 s each blink. That is always longer than a blink's 2 ×
        // winkTime = 0.5 s, so a blink ends and flips bigEye before the next starts.
        if (idleTimer >= waitTime)
        {
            idleTimer = 0;
            waitTime = Random.Range(2f, 5f);

            // bigEye is still the old state here, so blinks alternate between the two directions.
            if (bigEye)
            {
                EyeAnimationToSmall();
            }
            else
            {
                EyeAnimationToBig();
            }
        }
    }

    void EyeAnimationToSmall()
    {
        // SetAutoKill(false) keeps a finished sequence alive, so Restart replays it instead of
        // building a new one.
        if (eyePointSamll != null)
        {
            eyePointSamll.Restart();
        }
        else
        {
            eyePointSamll = DOTween.Sequence();
            // Timeline: both pupils shrink to 0 over 0–0.25 s (the right one inserted at time 0),
            // the callback runs at 0.25 s, and both grow back to 1 over 0.25–0.5 s.
            eyePointSamll.Append(leftEyePoint.transform.DOScale(0, winkTime))
                .Insert(0, rightEyePoint.transform.DOScale(0, winkTime))
                .AppendCallback(() =>
                {
                    // The sprite is swapped while the pupils are at zero scale, so the change
                    // cannot be seen.
                    ChangeEyePoint();
                })
                .Append(leftEyePoint.transform.DOScale(1, winkTime))
                .Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime))
                .AppendCallback(() =>
                {
                    // bigEye flips only at the very end of the sequence.
                    bigEye = false;
                })
                .SetAutoKill(false);
        }
    }

    void EyeAnimationToBig()
    {
        if (eyePointBig != null)
        {
            eyePointBig.Restart();
        }
        else
        {
            eyePointBig = DOTween.Sequence();
            eyePointBig.Append(leftEyePoint.transform.DOScale(0, winkTime))
                .Insert(0, rightEyePoint.transform.DOScale(0, winkTime))
                .AppendCallback(() =>
                {
                    ChangeEyePoint();
                })
                .Append(leftEyePoint.transform.DOScale(1, winkTime))
                .Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime))
                .AppendCallback(() =>
                {
                    // Same timeline as the shrink version, but it ends by setting bigEye back to
                    // true.
                    bigEye = true;
                })
                .SetAutoKill(false);
        }
    }

    void ChangeEyePoint()
    {
        // Called before the flip, so a true bigEye means the closed sprites are being put on now.
        if (bigEye)
        {
            leftEyePoint.sprite = ResRefMgr.Instance.kunCloseEye[0];
            rightEyePoint.sprite = ResRefMgr.Instance.kunCloseEye[1];
        }
        else
        {
            leftEyePoint.sprite = ResRefMgr.Instance.kunOpenEye[0];
            rightEyePoint.sprite = ResRefMgr.Instance.kunOpenEye[1];
        }
    }
    #endregion

    /// <summary>
    /// 鳍摆动
    /// </summary>
    /// <param name="tran">动画挂载节点</param>
    /// <param name="minAngle">最小角度</param>
    /// <param name="maxAngle">最大角度</param>
    /// <param name="loopTime">动画播放时长</param>
    void SwingLoop(Transform tran, int minAngle, int maxAngle, float loopTime)
    {
        // The sequence is not stored; it loops forever over a 4 × loopTime cycle that ends where
        // it began, at 0°.
        Sequence seq = DOTween.Sequence();
        seq.Append(tran.DOLocalRotate(Vector3.forward * maxAngle, loopTime, RotateMode.Fast).SetEase(Ease.Linear))
        .Append(tran.DOLocalRotate(Vector3.forward * minAngle, loopTime * 2, RotateMode.Fast).SetEase(Ease.Linear))
        .Append(tran.DOLocalRotate(Vector3.zero, loopTime, RotateMode.Fast).SetEase(Ease.Linear))
        .SetLoops(-1, LoopType.Restart);
    }

    public override void EnterGameInit()
    {
        // Rerolled here so the first heal and first blink come after a random wait, not the field
        // defaults.
        rate = Random.Range(6f, 10f);
        waitTime = Random.Range(2f, 5f);

        // Turns on the per-frame blink and healing in Update.
        update = true;
    }
}
