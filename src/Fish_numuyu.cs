/*
 * Drives the look of one layered-sprite fish: it swaps sprite sets by colour, stacks sorting
 * orders above the owner's base id, swings fins and tail with looping DOTween sequences, blinks at
 * random intervals from Update, and runs a coroutine that alternates speed-ups and slow-downs.
 * EnterGameInit is the entry point: it builds the idle sequences, starts the speed loop, then
 * enables polling. SpeedUp, SlowDown and SetIdleScaleTime share the kept tweens and the five fin
 * sequences, so Idle must run before the loop first speeds up. Death stops only the coroutine;
 * blinking stops through the death check in Update.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Fish_numuyu : FishComFunc
{
    [Header("组件")]
    public BaseFish self;
    public SpriteRenderer body;
    public SpriteRenderer leftUpFin;
    public SpriteRenderer rightUpFin;
    public SpriteRenderer leftDownFin;
    public SpriteRenderer rightDownFin;
    public SpriteRenderer tail;
    public SpriteRenderer eyelid;
    public SpriteRenderer leftEyeWrite;
    public SpriteRenderer rightEyeWrite;
    public SpriteRenderer leftEyePoint;
    public SpriteRenderer rightEyePoint;
    public SpriteRenderer closeEye;
    /// <summary>
    /// Outline sprite faded to full alpha during a speed-up and rewound on slow-down; StartLoop
    /// resets it to transparent white.
    /// </summary>
    public SpriteRenderer outLineSp;

    [Header("轮询")]
    private bool update;

    [Header("待机")]
    public Transform leftUpFinNode;
    public Transform rightUpFinNode;
    public Transform leftDownFinNode;
    public Transform rightDownFinNode;
    public Transform tailNode;
    /// <summary>
    /// Built once by FinSwing and reused; null means not yet built.
    /// </summary>
    private Sequence leftUpFinSeq;
    private Sequence rightUpFinSeq;
    private Sequence leftDownFinSeq;
    private Sequence rightDownFinSeq;
    private Sequence tailSeq;

    [Header("眨眼")]
    private Tweener twWink;
    /// <summary>
    /// Seconds accumulated since the last blink, compared against waiteTime.
    /// </summary>
    private float timer;

    [Header("游动")]
    public float factor = 1f;
    private Tweener twFactor;
    private Tweener twOutLine;

    [Header("参数")]
    private float finTime = 0.5f;
    private float winkTime = 0.4f;
    /// <summary>
    /// First blink comes after 1s; after that UpdateWink picks each interval at random.
    /// </summary>
    private float waiteTime = 1f;
    private float time = 0.5f;

    [Header("协程")]
    private bool start;
    /// <summary>
    /// Handle to the running ELoop coroutine, kept so StartLoop and Death can stop it.
    /// </summary>
    private Coroutine corLoop;


    private void Start()
    {

    }

    private void Update()
    {
        // Skips all polling until initialised, and once the owner is dead.
        if (!this.update)
            return;
        if (self.death)
            return;
        UpdateWink();
    }

    /// <summary>
    /// 设置默认的图层
    /// </summary>
    private void SetSortingLayer()
    {
        // Outline sits at 0, behind everything. Fins and tail are at 1, body at 2, eyelid and eye
        // whites at 3, pupils at 4, and the closed-eye sprite at 5 on top, so a blink covers the
        // open eye.
        this.outLineSp.sortingOrder = 0;
        this.leftUpFin.sortingOrder = 1;
        this.rightUpFin.sortingOrder = 1;
        this.leftDownFin.sortingOrder = 1;
        this.rightDownFin.sortingOrder = 1;
        this.tail.sortingOrder = 1;
        this.body.sortingOrder = 2;
        this.eyelid.sortingOrder = 3;
        this.leftEyeWrite.sortingOrder = 3;
        this.rightEyeWrite.sortingOrder = 3;
        this.leftEyePoint.sortingOrder = 4;
        this.rightEyePoint.sortingOrder = 4;
        this.closeEye.sortingOrder = 5;
    }

    public override void SettingSortLayer()
    {
        // Base orders are reset first so repeated calls do not pile offsets on top of one another.
        // The outline is never offset. Example with sortingId 100: body 102, closeEye 105, outline
        // 0.
        SetSortingLayer();
        this.leftUpFin.sortingOrder += this.self.sortingId;
        this.rightUpFin.sortingOrder += this.self.sortingId;
        this.leftDownFin.sortingOrder += this.self.sortingId;
        this.rightDownFin.sortingOrder += this.self.sortingId;
        this.tail.sortingOrder += this.self.sortingId;
        this.body.sortingOrder += this.self.sortingId;
        this.eyelid.sortingOrder += this.self.sortingId;
        this.leftEyeWrite.sortingOrder += this.self.sortingId;
        this.rightEyeWrite.sortingOrder += this.self.sortingId;
        this.leftEyePoint.sortingOrder += this.self.sortingId;
        this.rightEyePoint.sortingOrder += this.self.sortingId;
        this.closeEye.sortingOrder += this.self.sortingId;
    }

    public override void ChangeColor()
    {
        // Every colour array uses the same layout: 0–3 fins, 4 tail, 5 and 6 eye whites, 7 eyelid,
        // 8 closed eye, 9 body, so each needs at least 10 entries. Pupils and outline keep their
        // sprites, and a colour not listed here changes nothing.
        switch (this.self.FColor)
        {
            case FishColor.Red:
                this.leftUpFin.sprite = ResRefMgr.Instance.numuyuRed[0];
                this.rightUpFin.sprite = ResRefMgr.Instance.numuyuRed[1];
                this.leftDownFin.sprite = ResRefMgr.Instance.numuyuRed[2];
                this.rightDownFin.sprite = ResRefMgr.Instance.numuyuRed[3];
                this.tail.sprite = ResRefMgr.Instance.numuyuRed[4];
                this.body.sprite = ResRefMgr.Instance.numuyuRed[9];
                this.eyelid.sprite = ResRefMgr.Instance.numuyuRed[7];
                this.leftEyeWrite.sprite = ResRefMgr.Instance.numuyuRed[5];
                this.rightEyeWrite.sprite = ResRefMgr.Instance.numuyuRed[6];
                this.closeEye.sprite = ResRefMgr.Instance.numuyuRed[8];
                break;
            case FishColor.Pink:
                this.leftUpFin.sprite = ResRefMgr.Instance.numuyuPink[0];
                this.rightUpFin.sprite = ResRefMgr.Instance.numuyuPink[1];
                this.leftDownFin.sprite = ResRefMgr.Instance.numuyuPink[2];
                this.rightDownFin.sprite = ResRefMgr.Instance.numuyuPink[3];
                this.tail.sprite = ResRefMgr.Instance.numuyuPink[4];
                this.body.sprite = ResRefMgr.Instance.numuyuPink[9];
                this.eyelid.sprite = ResRefMgr.Instance.numuyuPink[7];
                this.leftEyeWrite.sprite = ResRefMgr.Instance.numuyuPink[5];
                this.rightEyeWrite.sprite = ResRefMgr.Instance.numuyuPink[6];
                this.closeEye.sprite = ResRefMgr.Instance.numuyuPink[8];
                break;
            case FishColor.BrightPurple:
                this.leftUpFin.sprite = ResRefMgr.Instance.numuyuBrightPurple[0];
                this.rightUpFin.sprite = ResRefMgr.Instance.numuyuBrightPurple[1];
                this.leftDownFin.sprite = ResRefMgr.Instance.numuyuBrightPurple[2];
                this.rightDownFin.sprite = ResRefMgr.Instance.numuyuBrightPurple[3];
                this.tail.sprite = ResRefMgr.Instance.numuyuBrightPurple[4];
                this.body.sprite = ResRefMgr.Instance.numuyuBrightPurple[9];
                this.eyelid.sprite = ResRefMgr.Instance.numuyuBrightPurple[7];
                this.leftEyeWrite.sprite = ResRefMgr.Instance.numuyuBrightPurple[5];
                this.rightEyeWrite.sprite = ResRefMgr.Instance.numuyuBrightPurple[6];
                this.closeEye.sprite = ResRefMgr.Instance.numuyuBrightPurple[8];
                break;
            case FishColor.Purple:
                this.leftUpFin.sprite = ResRefMgr.Instance.numuyuPurple[0];
                this.rightUpFin.sprite = ResRefMgr.Instance.numuyuPurple[1];
                this.leftDownFin.sprite = ResRefMgr.Instance.numuyuPurple[2];
                this.rightDownFin.sprite = ResRefMgr.Instance.numuyuPurple[3];
                this.tail.sprite = ResRefMgr.Instance.numuyuPurple[4];
                this.body.sprite = ResRefMgr.Instance.numuyuPurple[9];
                this.eyelid.sprite = ResRefMgr.Instance.numuyuPurple[7];
                this.leftEyeWrite.sprite = ResRefMgr.Instance.numuyuPurple[5];
                this.rightEyeWrite.sprite = ResRefMgr.Instance.numuyuPurple[6];
                this.closeEye.sprite = ResRefMgr.Instance.numuyuPurple[8];
                break;
            case FishColor.DarkPurple:
                this.leftUpFin.sprite = ResRefMgr.Instance.numuyuDarkPurple[0];
                this.rightUpFin.sprite = ResRefMgr.Instance.numuyuDarkPurple[1];
                this.leftDownFin.sprite = ResRefMgr.Instance.numuyuDarkPurple[2];
                this.rightDownFin.sprite = ResRefMgr.Instance.numuyuDarkPurple[3];
                this.tail.sprite = ResRefMgr.Instance.numuyuDarkPurple[4];
                this.body.sprite = ResRefMgr.Instance.numuyuDarkPurple[9];
                this.eyelid.sprite = ResRefMgr.Instance.numuyuDarkPurple[7];
                this.leftEyeWrite.sprite = ResRefMgr.Instance.numuyuDarkPurple[5];
                this.rightEyeWrite.sprite = ResRefMgr.Instance.numuyuDarkPurple[6];
                this.closeEye.sprite = ResRefMgr.Instance.numuyuDarkPurple[8];
                break;
            case FishColor.Blue:
                this.leftUpFin.sprite = ResRefMgr.Instance.numuyuBlue[0];
                this.rightUpFin.sprite = ResRefMgr.Instance.numuyuBlue[1];
                this.leftDownFin.sprite = ResRefMgr.Instance.numuyuBlue[2];
                this.rightDownFin.sprite = ResRefMgr.Instance.numuyuBlue[3];
                this.tail.sprite = ResRefMgr.Instance.numuyuBlue[4];
                this.body.sprite = ResRefMgr.Instance.numuyuBlue[9];
                this.eyelid.sprite = ResRefMgr.Instance.numuyuBlue[7];
                this.leftEyeWrite.sprite = ResRefMgr.Instance.numuyuBlue[5];
                this.rightEyeWrite.sprite = ResRefMgr.Instance.numuyuBlue[6];
                this.closeEye.sprite = ResRefMgr.Instance.numuyuBlue[8];
                break;
            case FishColor.Cyan:
                this.leftUpFin.sprite = ResRefMgr.Instance.numuyuCyan[0];
                this.rightUpFin.sprite = ResRefMgr.Instance.numuyuCyan[1];
                this.leftDownFin.sprite = ResRefMgr.Instance.numuyuCyan[2];
                this.rightDownFin.sprite = ResRefMgr.Instance.numuyuCyan[3];
                this.tail.sprite = ResRefMgr.Instance.numuyuCyan[4];
                this.body.sprite = ResRefMgr.Instance.numuyuCyan[9];
                this.eyelid.sprite = ResRefMgr.Instance.numuyuCyan[7];
                this.leftEyeWrite.sprite = ResRefMgr.Instance.numuyuCyan[5];
                this.rightEyeWrite.sprite = ResRefMgr.Instance.numuyuCyan[6];
                this.closeEye.sprite = ResRefMgr.Instance.numuyuCyan[8];
                break;
            case FishColor.Green:
                this.leftUpFin.sprite = ResRefMgr.Instance.numuyuGreen[0];
                this.rightUpFin.sprite = ResRefMgr.Instance.numuyuGreen[1];
                this.leftDownFin.sprite = ResRefMgr.Instance.numuyuGreen[2];
                this.rightDownFin.sprite = ResRefMgr.Instance.numuyuGreen[3];
                this.tail.sprite = ResRefMgr.Instance.numuyuGreen[4];
                this.body.sprite = ResRefMgr.Instance.numuyuGreen[9];
                this.eyelid.sprite = ResRefMgr.Instance.numuyuGreen[7];
                this.leftEyeWrite.sprite = ResRefMgr.Instance.numuyuGreen[5];
                this.rightEyeWrite.sprite = ResRefMgr.Instance.numuyuGreen[6];
                this.closeEye.sprite = ResRefMgr.Instance.numuyuGreen[8];
                break;
            case FishColor.Yellow:
                this.leftUpFin.sprite = ResRefMgr.Instance.numuyuYellow[0];
                this.rightUpFin.sprite = ResRefMgr.Instance.numuyuYellow[1];
                this.leftDownFin.sprite = ResRefMgr.Instance.numuyuYellow[2];
                this.rightDownFin.sprite = ResRefMgr.Instance.numuyuYellow[3];
                this.tail.sprite = ResRefMgr.Instance.numuyuYellow[4];
                this.body.sprite = ResRefMgr.Instance.numuyuYellow[9];
                this.eyelid.sprite = ResRefMgr.Instance.numuyuYellow[7];
                this.leftEyeWrite.sprite = ResRefMgr.Instance.numuyuYellow[5];
                this.rightEyeWrite.sprite = ResRefMgr.Instance.numuyuYellow[6];
                this.closeEye.sprite = ResRefMgr.Instance.numuyuYellow[8];
                break;
        }
    }

    /// <summary>
    /// 鱼摆动
    /// </summary>
    private Sequence FinSwing(ref Sequence seq, Transform fin, int minAngle, int maxAngle)
    {
        // Returns the stored sequence if it already exists, so calling Idle again does not stack
        // duplicate rotations; ref writes a new sequence back into the caller's field.
        if (seq != null)
            return seq;
        seq = DOTween.Sequence();
        // Rotates to maxAngle over finTime, across to minAngle over twice that, then back to 0
        // over finTime. For the left upper fin that is 0 → -30 in 0.5s, → 30 in 1s, → 0 in 0.5s.
        seq.Append(fin.DOLocalRotate(Vector3.forward * maxAngle, finTime).SetEase(Ease.Linear)).
            Append(fin.DOLocalRotate(Vector3.forward * minAngle, finTime * 2).SetEase(Ease.Linear)).
            Append(fin.DOLocalRotate(Vector3.zero, finTime).SetEase(Ease.Linear)).SetLoops(-1, LoopType.Restart);
        return seq;
    }

    /// <summary>
    /// 鱼眨眼
    /// </summary>
    private void FishWink()
    {
        // Replays the kept tween if one exists; only the first blink builds it.
        // SetAutoKill(false) keeps the tween alive after it completes, so the next blink can reuse
        // it. Ease.Flash with overshoot 2 fades the closed-eye sprite in and back out within the
        // 0.4s, so the eye ends open.
        if (twWink != null)
            twWink.Restart();
        else
            twWink = closeEye.DOFade(1f, winkTime).SetEase(Ease.Flash, 2f).SetAutoKill(false);
    }

    /// <summary>
    /// 轮询眨眼
    /// </summary>
    private void UpdateWink()
    {
        // Uses scaled frame time, so blink timing follows Time.timeScale.
        timer += Time.deltaTime;
        if (timer >= waiteTime)
        {
            // The int overload excludes the maximum, so the next gap is a whole 1, 2, 3 or 4
            // seconds; it is chosen before this blink plays.
            waiteTime = Random.Range(1, 5);
            timer = 0;
            FishWink();
        }
    }

    /// <summary>
    /// 待机
    /// </summary>
    private void Idle()
    {
        // Left and right fins get mirrored angle pairs so each pair swings in opposite directions;
        // the tail swings a narrower ±15.
        FinSwing(ref leftUpFinSeq, leftUpFinNode, 30, -30);
        FinSwing(ref rightUpFinSeq, rightUpFinNode, -30, 30);
        FinSwing(ref leftDownFinSeq, leftDownFinNode, 30, -30);
        FinSwing(ref rightDownFinSeq, rightDownFinNode, -30, 30);
        FinSwing(ref tailSeq, tailNode, -15, 15);
    }

    private void SetIdleScaleTime(float scaleTime)
    {
        // Dereferences all five sequences, so Idle must have built them first. A scale of 3 cuts a
        // fin cycle from 2s to about 0.67s.
        leftUpFinSeq.timeScale = scaleTime;
        rightUpFinSeq.timeScale = scaleTime;
        leftDownFinSeq.timeScale = scaleTime;
        rightDownFinSeq.timeScale = scaleTime;
        tailSeq.timeScale = scaleTime;
    }

    #region 加速

    /// <summary>
    /// 加速
    /// </summary>
    private void SpeedUp()
    {
        // The first call creates a kept tween from the current factor to 3 over 0.5s; later calls
        // replay the same tween.
        if (twFactor == null)
            twFactor = DOTween.To(() => factor, x => factor = x, 3f, time).SetAutoKill(false);
        else
            twFactor.Restart();

        if (twOutLine == null)
            twOutLine = this.outLineSp.DOFade(1, time).SetAutoKill(false);
        else
            twOutLine.Restart();
        // Fins flap three times faster while the outline fades in.
        SetIdleScaleTime(3f);
    }

    /// <summary>
    /// 减速
    /// </summary>
    private void SlowDown()
    {
        // Rewind snaps both tweens back to their start values at once. This needs SpeedUp to have
        // created them, which ELoop always ensures by calling SpeedUp first.
        twOutLine.Rewind();
        twFactor.Rewind();
        SetIdleScaleTime(1f);
    }

    /// <summary>
    /// 加速循环
    /// </summary>
    private IEnumerator ELoop()
    {
        while (true)
        {
            // Each cycle idles 1–2s, stays sped up 1–2s, then rests 2–3s, all in whole seconds.
            // For example, draws of 2, 1 and 3 give a 6s cycle.
            yield return new WaitForSeconds(Random.Range(1, 3));
            SpeedUp();
            yield return new WaitForSeconds(Random.Range(1, 3));
            SlowDown();
            yield return new WaitForSeconds(Random.Range(2, 4));
        }
    }

    /// <summary>
    /// 开始游动加速循环
    /// </summary>
    public void StartLoop()
    {
        // Path fish never get the speed-up loop.
        if (this.self.pathFish)
            return;
        // Stops any previous loop so two coroutines never alternate the same tweens.
        if (corLoop != null)
        {
            this.start = false;
            StopCoroutine(corLoop);
        }

        if (twFactor != null)
        {
            // Kills the tween without completing it, so the next SpeedUp builds a fresh tween that
            // starts from the reset factor of 1.
            twFactor.Kill(false);
            twFactor = null;
            factor = 1;
        }
        if (twOutLine != null)
        {
            twOutLine.Kill(false);
            twOutLine = null;
            // Alpha 0 leaves the outline hidden, so the next outline tween fades it from 0 to 1.
            this.outLineSp.color = new Color(1, 1, 1, 0);
        }

        start = true;
        corLoop = StartCoroutine(ELoop());
    }

    #endregion

    /// <summary>
    /// 进入游戏后初始化
    /// </summary>
    public override void EnterGameInit()
    {
        // Idle runs before StartLoop because the loop's first SpeedUp scales the fin sequences.
        // Polling is enabled last, which starts blinking.
        Idle();
        StartLoop();
        update = true;
    }

    /// <summary>
    /// 游戏开始执行一次
    /// </summary>
    public override void RunOnce()
    {

    }

    /// <summary>
    /// 死亡
    /// </summary>
    public override void Death()
    {
        // Only the coroutine stops here. Fin sequences and kept tweens are left as they are, and
        // Update's death check ends blinking.
        if (corLoop != null)
        {
            this.start = false;
            StopCoroutine(corLoop);
        }
    }

}
