/*
 * Drives the look and one special behaviour of a layered sprite fish. Start begins looping fin and
 * tail swings, ChangeColor swaps eight part sprites from per-colour arrays, and SettingSortLayer
 * stacks the parts above the fish's sortingId. No per-frame work runs until EnterGameInit sets the
 * update flag. After that, while the fish is alive, each frame blinks the eyelid at random
 * intervals and checks whether a small yellow non-path fish has dropped to half health. That check
 * starts SelfBoom once: the parts flash red, the body shakes for shakeTime, and then the fish
 * spawns the blast trigger and effect and dies through its BaseFish.
 */
using System;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class Fish_citun : FishComFunc
{
    /// <summary>
    /// Shared fish state read throughout this class: death, sortingId, FColor, size, HP, constHp
    /// and pathFish.
    /// </summary>
    public BaseFish self;
    //魚鰭
    public SpriteRenderer leftFin;
    public SpriteRenderer rightFin;

    //尾鰭
    public SpriteRenderer tail;
    //身體
    public SpriteRenderer body;
    public SpriteRenderer bodyFin1;
    public SpriteRenderer bodyFin2;

    //眼白
    public SpriteRenderer eyeWhite;
    //左眼
    public SpriteRenderer leftEyePoint;
    //右眼
    public SpriteRenderer rightEyePoint;
    //眼瞼
    public SpriteRenderer eyelid;

    /// <summary>
    /// Pivots that Start hands to SwingLoop, each getting its own endless rotation sequence.
    /// </summary>
    public Transform leftFinNode;
    public Transform rightFinNode;
    public Transform bodyFin1Node;
    public Transform bodyFin2Node;
    public Transform tailNode;
    /// <summary>
    /// Its scale is shaken during SelfBoom, and the blast fires only when that shake completes.
    /// </summary>
    public Transform selfBoomAnimNode;
    #region 眨眼
    //狀態(睁眼/眨眼)
    private bool update;
    //眨眼時間
    private float winkTime = 0.4f;
    /// <summary>
    /// Created on the first blink and restarted on later ones, so blinking reuses one tween object.
    /// </summary>
    private Tweener twWink;
    //等待時間
    private float waiteTime = 1f;
    /// <summary>
    /// Seconds since the last blink, compared against waiteTime in UpdateWink.
    /// </summary>
    private float timer = 0f;
    #endregion

    /// <summary>
    /// Length in seconds of both the red flash and the scale shake in SelfBoom, so the blast comes
    /// two seconds after it is triggered.
    /// </summary>
    private float shakeTime = 2f;
    void Start()
    {
        // Left and right pieces get mirrored arguments so they swing in opposite directions; the
        // tail's 0.1 s step gives a 0.4 s cycle against the fins' 2 s.
        SwingLoop(leftFinNode, -15, 15, 0.5f);
        SwingLoop(rightFinNode, 15, -15, 0.5f);
        SwingLoop(bodyFin1Node, 15, -15, 0.5f);
        SwingLoop(bodyFin2Node, -15, 15, 0.5f);
        SwingLoop(tailNode, -15, 15, 0.1f);
    }
    /// <summary>
    /// Transform of the latest spawned blast effect, positioned once when SelfBoom completes.
    /// </summary>
    private Transform tempPs;
    /// <summary>
    /// Stays true from SelfBoom's start until its shake completes, so UpdateBoom does not restart
    /// the tweens every frame while the fish stays under half health.
    /// </summary>
    public bool booming = false;

    void Update()
    {
        // Off until EnterGameInit, so no blinking or blast check runs before the fish enters the
        // game.
        if (!update)
            return;
        if (self.death)
            return;
        UpdateWink();
        UpdateBoom();
    }


    /// <summary>
    /// Relative stacking: fins and tail at 0, body at 1, bodyFin1, bodyFin2 and eye white at 2,
    /// pupils at 3, eyelid at 4, so the eyelid covers the eyes.
    /// </summary>
    void SetSortingLayer()
    {
        leftFin.sortingOrder = 0;
        rightFin.sortingOrder = 0;
        tail.sortingOrder = 0;

        body.sortingOrder = 1;
        bodyFin1.sortingOrder = 2;
        bodyFin2.sortingOrder = 2;
        eyeWhite.sortingOrder = 2;
        leftEyePoint.sortingOrder = 3;
        rightEyePoint.sortingOrder = 3;
        eyelid.sortingOrder = 4;
    }
    public override void SettingSortLayer()
    {
        // Resetting to the base orders first keeps repeated calls from adding sortingId twice;
        // with sortingId 100 the fins end at 100, the body at 101 and the eyelid at 104.
        SetSortingLayer();
        leftFin.sortingOrder += self.sortingId;
        rightFin.sortingOrder += self.sortingId;
        tail.sortingOrder += self.sortingId;

        body.sortingOrder += self.sortingId;
        bodyFin1.sortingOrder += self.sortingId;
        bodyFin2.sortingOrder += self.sortingId;
        eyeWhite.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
        eyelid.sortingOrder += self.sortingId;
    }

    public override void ChangeColor()
    {
        // Every colour array is read through the same slots: 0 body, 1 left fin, 2 right fin, 3
        // and 4 the body fins, 5 tail, 6 eye white, 7 eyelid, so each array needs at least eight
        // entries. The pupils keep their sprites, and Empty leaves all sprites unchanged.
        switch (self.FColor)
        {
            case FishColor.Empty:
                break;
            case FishColor.Red:
                body.sprite = ResRefMgr.Instance.citunRed[0];
                leftFin.sprite = ResRefMgr.Instance.citunRed[1];
                rightFin.sprite = ResRefMgr.Instance.citunRed[2];
                bodyFin1.sprite = ResRefMgr.Instance.citunRed[3];
                bodyFin2.sprite = ResRefMgr.Instance.citunRed[4];
                tail.sprite = ResRefMgr.Instance.citunRed[5];
                eyeWhite.sprite = ResRefMgr.Instance.citunRed[6];
                eyelid.sprite = ResRefMgr.Instance.citunRed[7];
                break;
            case FishColor.Pink:
                body.sprite = ResRefMgr.Instance.citunPink[0];
                leftFin.sprite = ResRefMgr.Instance.citunPink[1];
                rightFin.sprite = ResRefMgr.Instance.citunPink[2];
                bodyFin1.sprite = ResRefMgr.Instance.citunPink[3];
                bodyFin2.sprite = ResRefMgr.Instance.citunPink[4];
                tail.sprite = ResRefMgr.Instance.citunPink[5];
                eyeWhite.sprite = ResRefMgr.Instance.citunPink[6];
                eyelid.sprite = ResRefMgr.Instance.citunPink[7];
                break;
            case FishColor.BrightPurple:
                body.sprite = ResRefMgr.Instance.citunBrightPurple[0];
                leftFin.sprite = ResRefMgr.Instance.citunBrightPurple[1];
                rightFin.sprite = ResRefMgr.Instance.citunBrightPurple[2];
                bodyFin1.sprite = ResRefMgr.Instance.citunBrightPurple[3];
                bodyFin2.sprite = ResRefMgr.Instance.citunBrightPurple[4];
                tail.sprite = ResRefMgr.Instance.citunBrightPurple[5];
                eyeWhite.sprite = ResRefMgr.Instance.citunBrightPurple[6];
                eyelid.sprite = ResRefMgr.Instance.citunBrightPurple[7];
                break;
            case FishColor.Purple:
                body.sprite = ResRefMgr.Instance.citunPurple[0];
                leftFin.sprite = ResRefMgr.Instance.citunPurple[1];
                rightFin.sprite = ResRefMgr.Instance.citunPurple[2];
                bodyFin1.sprite = ResRefMgr.Instance.citunPurple[3];
                bodyFin2.sprite = ResRefMgr.Instance.citunPurple[4];
                tail.sprite = ResRefMgr.Instance.citunPurple[5];
                eyeWhite.sprite = ResRefMgr.Instance.citunPurple[6];
                eyelid.sprite = ResRefMgr.Instance.citunPurple[7];
                break;
            case FishColor.DarkPurple:
                body.sprite = ResRefMgr.Instance.citunDarkPurple[0];
                leftFin.sprite = ResRefMgr.Instance.citunDarkPurple[1];
                rightFin.sprite = ResRefMgr.Instance.citunDarkPurple[2];
                bodyFin1.sprite = ResRefMgr.Instance.citunDarkPurple[3];
                bodyFin2.sprite = ResRefMgr.Instance.citunDarkPurple[4];
                tail.sprite = ResRefMgr.Instance.citunDarkPurple[5];
                eyeWhite.sprite = ResRefMgr.Instance.citunDarkPurple[6];
                eyelid.sprite = ResRefMgr.Instance.citunDarkPurple[7];
                break;
            case FishColor.Blue:
                body.sprite = ResRefMgr.Instance.citunBlue[0];
                leftFin.sprite = ResRefMgr.Instance.citunBlue[1];
                rightFin.sprite = ResRefMgr.Instance.citunBlue[2];
                bodyFin1.sprite = ResRefMgr.Instance.citunBlue[3];
                bodyFin2.sprite = ResRefMgr.Instance.citunBlue[4];
                tail.sprite = ResRefMgr.Instance.citunBlue[5];
                eyeWhite.sprite = ResRefMgr.Instance.citunBlue[6];
                eyelid.sprite = ResRefMgr.Instance.citunBlue[7];
                break;
            case FishColor.Cyan:
                body.sprite = ResRefMgr.Instance.citunCyan[0];
                leftFin.sprite = ResRefMgr.Instance.citunCyan[1];
                rightFin.sprite = ResRefMgr.Instance.citunCyan[2];
                bodyFin1.sprite = ResRefMgr.Instance.citunCyan[3];
                bodyFin2.sprite = ResRefMgr.Instance.citunCyan[4];
                tail.sprite = ResRefMgr.Instance.citunCyan[5];
                eyeWhite.sprite = ResRefMgr.Instance.citunCyan[6];
                eyelid.sprite = ResRefMgr.Instance.citunCyan[7];
                break;
            case FishColor.Green:
                body.sprite = ResRefMgr.Instance.citunGreen[0];
                leftFin.sprite = ResRefMgr.Instance.citunGreen[1];
                rightFin.sprite = ResRefMgr.Instance.citunGreen[2];
                bodyFin1.sprite = ResRefMgr.Instance.citunGreen[3];
                bodyFin2.sprite = ResRefMgr.Instance.citunGreen[4];
                tail.sprite = ResRefMgr.Instance.citunGreen[5];
                eyeWhite.sprite = ResRefMgr.Instance.citunGreen[6];
                eyelid.sprite = ResRefMgr.Instance.citunGreen[7];
                break;
            case FishColor.Yellow:
                body.sprite = ResRefMgr.Instance.citunYellow[0];
                leftFin.sprite = ResRefMgr.Instance.citunYellow[1];
                rightFin.sprite = ResRefMgr.Instance.citunYellow[2];
                bodyFin1.sprite = ResRefMgr.Instance.citunYellow[3];
                bodyFin2.sprite = ResRefMgr.Instance.citunYellow[4];
                tail.sprite = ResRefMgr.Instance.citunYellow[5];
                eyeWhite.sprite = ResRefMgr.Instance.citunYellow[6];
                eyelid.sprite = ResRefMgr.Instance.citunYellow[7];
                break;
        }
    }
    /// <summary>
    /// Builds an endless three-step rotation about Z. The piece turns from 0 to maxAngle in
    /// loopTime, across to minAngle in twice that, and back to 0 in loopTime. With -15, 15, 0.5 it
    /// reaches 15° at 0.5 s, -15° at 1.5 s and rest at 2 s, then restarts.
    /// </summary>
    void SwingLoop(Transform tran, int minAngle, int maxAngle, float loopTime)
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(tran.DOLocalRotate(Vector3.forward * maxAngle, loopTime).SetEase(Ease.Linear));
        seq.Append(tran.DOLocalRotate(Vector3.forward * minAngle, loopTime * 2).SetEase(Ease.Linear));
        seq.Append(tran.DOLocalRotate(Vector3.zero, loopTime).SetEase(Ease.Linear));
        seq.SetLoops(-1, LoopType.Restart);
    }

    void UpdateWink()
    {
        timer += Time.deltaTime;
        if (timer >= waiteTime)
        {
            // Random.Range with int arguments excludes the upper bound, so each later wait is a
            // whole 1, 2, 3 or 4 seconds; the first wait is the initial 1 s.
            waiteTime = UnityEngine.Random.Range(1, 5);
            timer = 0;
            FishWink();
        }
    }

    void FishWink()
    {
        // Ease.Flash with an even count of 2 ends the fade at the eyelid's starting alpha, so the
        // eyelid shows briefly and then returns to how it was.
        if (twWink != null)
            twWink.Restart();
        else
            twWink = eyelid.DOFade(1f, winkTime).SetEase(Ease.Flash, 2).SetAutoKill(false);
    }

    void UpdateBoom()
    {
        // Path fish never explode.
        if (self.pathFish)
            return;
        // The blast applies only to small yellow fish at or below half of constHp; for example,
        // with constHp 200 it triggers once HP reaches 100.
        if (self.size == FishSize.Small && self.FColor == FishColor.Yellow && self.HP <= self.constHp * .5f)
        {
            if (booming == false)
                SelfBoom();
        }
    }
    void SelfBoom()
    {
        // Set before the tweens start so the next frame's UpdateBoom skips this fish.
        booming = true;
        // Ease.Flash with 8 flashes blinks each renderer toward red over shakeTime; the eyelid is
        // not included.
        leftFin.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        rightFin.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        tail.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        body.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);

        bodyFin1.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        bodyFin2.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        eyeWhite.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        leftEyePoint.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        rightEyePoint.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        // Shake strength is 0.3 on X and Y only, with vibrato 20 and randomness 90. The blast runs
        // in OnComplete, so it waits out the full shakeTime.
        selfBoomAnimNode.DOShakeScale(shakeTime, new Vector3(.3f, .3f), 20, 90).OnComplete(() =>
        {
            // The trigger and the effect are both placed where the fish is when the shake ends,
            // not where the boom began.
            GamePool.SpawnSelfBoomTrigger(this).GetComponent<SelfBoomTrigger>().Init(transform.position);
            tempPs = GamePool.SpawnSelfBoomEffect(this).transform;
            tempPs.position = transform.position;
            // The remaining HP counts as damage done before it is set to 0.
            FishMgr.Instance.allDamage += self.HP;
            self.HP = 0;
            self.DeathByBullet();
            // Cleared after the kill, so the flag returns to its initial false.
            booming = false;
        });
        
    }

    public override void EnterGameInit()
    {
        // Enables the per-frame work in Update; the swing loops from Start do not depend on this.
        update = true;
    }
}
