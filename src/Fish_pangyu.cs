/*
 * Animates a fish drawn from nine sprite layers and gives some fish a timed self-destruct. Start
 * sets the fin and tail nodes rocking on endless tweens. Update does nothing until EnterGameInit
 * sets the update flag, and it stops once the owning BaseFish reports death. Each active frame
 * advances a wink on a random interval, which swaps both pupils between the big and small sprites
 * of the per-color array that ChangeColor also reads. It then checks whether a small yellow fish
 * at or below half HP should flash, shake and explode, spawning a pooled SelfBoomTrigger at the
 * blast point.
 */
using RENLAVO;
using UnityEngine;
using DG.Tweening;

public class Fish_pangyu : FishComFunc
{
    /// <summary>
    /// The BaseFish whose death, FColor, sortingId, HP, constHp, size and pathFish values drive
    /// every decision in this component.
    /// </summary>
    public BaseFish self;
    public SpriteRenderer leftFin;
    public SpriteRenderer rightFin;
    public SpriteRenderer tail;
    public SpriteRenderer body;
    public SpriteRenderer midFin;
    public SpriteRenderer leftEyeWhite;
    public SpriteRenderer rightEyeWhite;
    public SpriteRenderer leftEyePoint;
    public SpriteRenderer rightEyePoint;
    /// <summary>
    /// Records which pupil set is showing. ChangeColor reads it to choose indices 7/8 or 9/10, and
    /// the wink sequences flip it only after the pupils have grown back.
    /// </summary>
    public bool bigEye = false;
    public Transform leftFinNode;
    public Transform rightFinNode;
    public Transform tailNode;
    public Transform middleFinNode;
    /// <summary>
    /// The transform that is scale-shaken during the self-boom; the explosion fires when this shake
    /// completes.
    /// </summary>
    public Transform selfBoomAnimNode;
    /// <summary>
    /// Seconds until the next wink. The starting 2 is replaced by a random value in EnterGameInit
    /// and again after each wink.
    /// </summary>
    float waitTime = 2;
    /// <summary>
    /// Length of each half of a wink: 0.25 s shrinking and 0.25 s growing, 0.5 s in all. That is
    /// below the 2 s minimum wait, so one wink ends before the next can start.
    /// </summary>
    float winkTime = 0.25f;
    /// <summary>
    /// Shared duration of the red flash tweens and the scale shake in SelfBoom.
    /// </summary>
    float shakeTime = 2;
    /// <summary>
    /// Stays false until EnterGameInit, so a fish that has not entered play neither winks nor
    /// self-booms.
    /// </summary>
    private bool update = false;
    float timer;
    /// <summary>
    /// Both eye sequences are built on first use and kept alive with SetAutoKill(false), so later
    /// winks Restart the same objects instead of allocating new ones.
    /// </summary>
    Sequence eyePointSamll;
    Sequence eyePointBig;
    private Transform tempPs;
    /// <summary>
    /// True from the start of SelfBoom until its completion callback, which keeps UpdateBoom from
    /// launching a second boom on later frames.
    /// </summary>
    public bool booming;
    void Start()
    {
        // The left and right fins get mirrored ranges, so they rock in opposite directions. All
        // four nodes share a 0.5 s step, giving a 2 s cycle.
        SwingLoop(leftFinNode, -15, 15, 0.5f);
        SwingLoop(rightFinNode, 15, -15, 0.5f);
        SwingLoop(middleFinNode, 10, -10, 0.5f);
        SwingLoop(tailNode, -10, 10, 0.5f);
    }
    private void Update()
    {
        // Both guards must pass before any wink or boom logic runs each frame.
        if (!update)
        {
            return;
        }
        // Once the fish is dead, winking and boom checks stop, though the looping swing tweens
        // keep running.
        if (self.death)
        {
            return;
        }
        UpdateWink();
        UpdateBoom();
    }
    /// <summary>
    /// Base layering before the per-fish offset: fins and tail at 0 behind the body at 1, the mid
    /// fin and eye whites at 2, and the pupils on top at 3.
    /// </summary>
    void SetSortingLayer()
    {
        leftFin.sortingOrder = 0;
        rightFin.sortingOrder = 0;
        tail.sortingOrder = 0;
        body.sortingOrder = 1;
        midFin.sortingOrder = 2;
        leftEyeWhite.sortingOrder = 2;
        rightEyeWhite.sortingOrder = 2;
        leftEyePoint.sortingOrder = 3;
        rightEyePoint.sortingOrder = 3;
    }
    public override void SettingSortLayer()
    {
        // The base orders are reset first so that repeated calls add sortingId only once. For
        // example, sortingId 10 gives fins and tail 10, body 11, mid fin and whites 12, and pupils
        // 13.
        SetSortingLayer();
        leftFin.sortingOrder += self.sortingId;
        rightFin.sortingOrder += self.sortingId;
        tail.sortingOrder += self.sortingId;
        body.sortingOrder += self.sortingId;
        midFin.sortingOrder += self.sortingId;
        leftEyeWhite.sortingOrder += self.sortingId;
        rightEyeWhite.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
    }
    public override void ChangeColor()
    {
        // Every color array uses the same layout: 0 body, 1 left fin, 2 right fin, 3 mid fin, 4
        // tail, 5 and 6 left and right whites, 7 and 8 right and left big pupils, 9 and 10 right
        // and left small pupils. Each array therefore needs at least 11 entries.
        switch (self.FColor)
        {
            // Empty, and any color not listed, leaves the current sprites unchanged.
            case FishColor.Empty:
                break;
            case FishColor.Red:
                body.sprite = ResRefMgr.Instance.pangyuRed[0];
                leftFin.sprite = ResRefMgr.Instance.pangyuRed[1];
                rightFin.sprite = ResRefMgr.Instance.pangyuRed[2];
                midFin.sprite = ResRefMgr.Instance.pangyuRed[3];
                tail.sprite = ResRefMgr.Instance.pangyuRed[4];
                leftEyeWhite.sprite = ResRefMgr.Instance.pangyuRed[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.pangyuRed[6];
                // The pupils follow the current bigEye state, so a color change keeps whichever
                // pupil size is showing.
                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuRed[7];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuRed[8];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuRed[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuRed[10];
                }
                break;
            case FishColor.Pink:
                body.sprite = ResRefMgr.Instance.pangyuPink[0];
                leftFin.sprite = ResRefMgr.Instance.pangyuPink[1];
                rightFin.sprite = ResRefMgr.Instance.pangyuPink[2];
                midFin.sprite = ResRefMgr.Instance.pangyuPink[3];
                tail.sprite = ResRefMgr.Instance.pangyuPink[4];
                leftEyeWhite.sprite = ResRefMgr.Instance.pangyuPink[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.pangyuPink[6];
                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuPink[7];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuPink[8];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuPink[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuPink[10];
                }
                break;
            case FishColor.BrightPurple:
                body.sprite = ResRefMgr.Instance.pangyuBrightPurple[0];
                leftFin.sprite = ResRefMgr.Instance.pangyuBrightPurple[1];
                rightFin.sprite = ResRefMgr.Instance.pangyuBrightPurple[2];
                midFin.sprite = ResRefMgr.Instance.pangyuBrightPurple[3];
                tail.sprite = ResRefMgr.Instance.pangyuBrightPurple[4];
                leftEyeWhite.sprite = ResRefMgr.Instance.pangyuBrightPurple[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.pangyuBrightPurple[6];
                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuBrightPurple[7];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuBrightPurple[8];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuBrightPurple[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuBrightPurple[10];
                }
                break;
            case FishColor.Purple:
                body.sprite = ResRefMgr.Instance.pangyuPurple[0];
                leftFin.sprite = ResRefMgr.Instance.pangyuPurple[1];
                rightFin.sprite = ResRefMgr.Instance.pangyuPurple[2];
                midFin.sprite = ResRefMgr.Instance.pangyuPurple[3];
                tail.sprite = ResRefMgr.Instance.pangyuPurple[4];
                leftEyeWhite.sprite = ResRefMgr.Instance.pangyuPurple[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.pangyuPurple[6];
                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuPurple[7];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuPurple[8];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuPurple[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuPurple[10];
                }
                break;
            case FishColor.DarkPurple:
                body.sprite = ResRefMgr.Instance.pangyuDarkPurple[0];
                leftFin.sprite = ResRefMgr.Instance.pangyuDarkPurple[1];
                rightFin.sprite = ResRefMgr.Instance.pangyuDarkPurple[2];
                midFin.sprite = ResRefMgr.Instance.pangyuDarkPurple[3];
                tail.sprite = ResRefMgr.Instance.pangyuDarkPurple[4];
                leftEyeWhite.sprite = ResRefMgr.Instance.pangyuDarkPurple[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.pangyuDarkPurple[6];
                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuDarkPurple[7];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuDarkPurple[8];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuDarkPurple[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuDarkPurple[10];
                }
                break;
            case FishColor.Blue:
                body.sprite = ResRefMgr.Instance.pangyuBlue[0];
                leftFin.sprite = ResRefMgr.Instance.pangyuBlue[1];
                rightFin.sprite = ResRefMgr.Instance.pangyuBlue[2];
                midFin.sprite = ResRefMgr.Instance.pangyuBlue[3];
                tail.sprite = ResRefMgr.Instance.pangyuBlue[4];
                leftEyeWhite.sprite = ResRefMgr.Instance.pangyuBlue[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.pangyuBlue[6];
                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuBlue[7];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuBlue[8];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuBlue[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuBlue[10];
                }
                break;
            case FishColor.Cyan:
                body.sprite = ResRefMgr.Instance.pangyuCyan[0];
                leftFin.sprite = ResRefMgr.Instance.pangyuCyan[1];
                rightFin.sprite = ResRefMgr.Instance.pangyuCyan[2];
                midFin.sprite = ResRefMgr.Instance.pangyuCyan[3];
                tail.sprite = ResRefMgr.Instance.pangyuCyan[4];
                leftEyeWhite.sprite = ResRefMgr.Instance.pangyuCyan[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.pangyuCyan[6];
                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuCyan[7];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuCyan[8];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuCyan[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuCyan[10];
                }
                break;
            case FishColor.Green:
                body.sprite = ResRefMgr.Instance.pangyuGreen[0];
                leftFin.sprite = ResRefMgr.Instance.pangyuGreen[1];
                rightFin.sprite = ResRefMgr.Instance.pangyuGreen[2];
                midFin.sprite = ResRefMgr.Instance.pangyuGreen[3];
                tail.sprite = ResRefMgr.Instance.pangyuGreen[4];
                leftEyeWhite.sprite = ResRefMgr.Instance.pangyuGreen[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.pangyuGreen[6];
                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuGreen[7];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuGreen[8];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuGreen[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuGreen[10];
                }
                break;
            case FishColor.Yellow:
                body.sprite = ResRefMgr.Instance.pangyuYellow[0];
                leftFin.sprite = ResRefMgr.Instance.pangyuYellow[1];
                rightFin.sprite = ResRefMgr.Instance.pangyuYellow[2];
                midFin.sprite = ResRefMgr.Instance.pangyuYellow[3];
                tail.sprite = ResRefMgr.Instance.pangyuYellow[4];
                leftEyeWhite.sprite = ResRefMgr.Instance.pangyuYellow[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.pangyuYellow[6];
                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuYellow[7];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuYellow[8];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.pangyuYellow[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.pangyuYellow[10];
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Builds an endless linear sequence: 0 to maxAngle in loopTime, then maxAngle to minAngle in
    /// twice loopTime, then back to 0 in loopTime. With -15/15 and 0.5 s, it covers 15°, 30° and
    /// 15° in 0.5 s, 1 s and 0.5 s, a steady 30°/s. The sequence is not stored and is never stopped
    /// here.
    /// </summary>
    void SwingLoop(Transform tran, int minAngle, int maxAngle, float loopTime)
    {
        Sequence seq = DOTween.Sequence();
        // Rotation is about the local z axis only, since each target is Vector3.forward scaled by
        // the angle.
        seq.Append(tran.DOLocalRotate(Vector3.forward * maxAngle, loopTime).SetEase(Ease.Linear))
        .Append(tran.DOLocalRotate(Vector3.forward * minAngle, loopTime * 2).SetEase(Ease.Linear))
        .Append(tran.DOLocalRotate(Vector3.zero, loopTime).SetEase(Ease.Linear))
        .SetLoops(-1, LoopType.Restart);
    }
    void UpdateWink()
    {
        // The timer runs only while Update passes its guards, so paused or dead fish do not build
        // up wink time.
        timer += Time.deltaTime;
        if (timer >= waitTime)
        {
            timer = 0;
            // Each interval is redrawn between 2 and 5 seconds, so winks do not fall into a fixed
            // rhythm.
            waitTime = UnityEngine.Random.Range(2f, 5f);
            // Each wink toggles the pupil size, choosing the animation from the state the last
            // completed wink left.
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
        // A restarted sequence replays the same tweens on the same pupil transforms from their
        // start.
        if (eyePointSamll != null)
        {
            eyePointSamll.Restart();
        }
        else
        {
            eyePointSamll = DOTween.Sequence();
            // Insert(0, …) shrinks the right pupil alongside the left. The callback at 0.25 s
            // swaps sprites while both are at scale 0, and Insert(winkTime, …) lines the right
            // pupil's regrowth up with the left's.
            eyePointSamll.Append(leftEyePoint.transform.DOScale(0, winkTime))
            .Insert(0, rightEyePoint.transform.DOScale(0, winkTime))
            .AppendCallback(() =>
            {
                // Left 10 and right 9 are the small pupils, matching what ChangeColor assigns when
                // bigEye is false.
                ChangeEyePoint(10, 9);
            })
            .Append(leftEyePoint.transform.DOScale(1, winkTime))
            .Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime))
            .AppendCallback(() =>
            {
                // The flag changes only after regrowth. A ChangeColor call during the 0.5 s wink
                // still uses the old size, and the pending swap then corrects it.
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
            // This mirrors EyeAnimationToSmall, using the big pupil sprites (left 8, right 7, as
            // ChangeColor gives them) and ending with bigEye true.
            eyePointBig = DOTween.Sequence();
            eyePointBig.Append(leftEyePoint.transform.DOScale(0, winkTime))
            .Insert(0, rightEyePoint.transform.DOScale(0, winkTime))
            .AppendCallback(() =>
            {
                ChangeEyePoint(8, 7);
            })
            .Append(leftEyePoint.transform.DOScale(1, winkTime))
            .Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime))
            .AppendCallback(() =>
            {
                bigEye = true;
            })
            .SetAutoKill(false);
        }
    }
    /// <summary>
    /// Swaps only the two pupil sprites, using the same per-color array as ChangeColor. Empty and
    /// unlisted colors leave the pupils untouched, yet the wink still flips bigEye.
    /// </summary>
    void ChangeEyePoint(int leftIndex, int rightIndex)
    {
        switch (self.FColor)
        {
            case FishColor.Red:
                leftEyePoint.sprite = ResRefMgr.Instance.pangyuRed[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.pangyuRed[rightIndex];
                break;
            case FishColor.Pink:
                leftEyePoint.sprite = ResRefMgr.Instance.pangyuPink[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.pangyuPink[rightIndex];
                break;
            case FishColor.BrightPurple:
                leftEyePoint.sprite = ResRefMgr.Instance.pangyuBrightPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.pangyuBrightPurple[rightIndex];
                break;
            case FishColor.Purple:
                leftEyePoint.sprite = ResRefMgr.Instance.pangyuPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.pangyuPurple[rightIndex];
                break;
            case FishColor.DarkPurple:
                leftEyePoint.sprite = ResRefMgr.Instance.pangyuDarkPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.pangyuDarkPurple[rightIndex];
                break;
            case FishColor.Blue:
                leftEyePoint.sprite = ResRefMgr.Instance.pangyuBlue[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.pangyuBlue[rightIndex];
                break;
            case FishColor.Cyan:
                leftEyePoint.sprite = ResRefMgr.Instance.pangyuCyan[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.pangyuCyan[rightIndex];
                break;
            case FishColor.Green:
                leftEyePoint.sprite = ResRefMgr.Instance.pangyuGreen[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.pangyuGreen[rightIndex];
                break;
            case FishColor.Yellow:
                leftEyePoint.sprite = ResRefMgr.Instance.pangyuYellow[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.pangyuYellow[rightIndex];
                break;
            default:
                break;
        }
    }
    void UpdateBoom()
    {
        // Fish with pathFish set never self-boom, whatever their color or HP.
        if (self.pathFish)
        {
            return;
        }
        // The check needs a small yellow fish at half HP or less with no boom running. With
        // constHp 100, HP 50 triggers it and HP 51 does not.
        if (self.size == FishSize.Small && self.FColor == FishColor.Yellow &&
         self.HP <= self.constHp * 0.5 && !booming)
        {
            SelfBoom();
        }
    }
    void SelfBoom()
    {
        // The flag is set before any tween starts, so the next frame's UpdateBoom already sees a
        // boom in progress.
        booming = true;
        // Ease.Flash with 8 as its overshoot value makes each layer blink toward red over
        // shakeTime instead of fading in once; all nine layers get the same tween.
        leftFin.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        rightFin.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        tail.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        body.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        midFin.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        leftEyeWhite.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        rightEyeWhite.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        leftEyePoint.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        rightEyePoint.DOColor(Color.red, shakeTime).SetEase(Ease.Flash, 8);
        // The shake runs for shakeTime with strength 0.3 on x and y only, vibrato 20 and
        // randomness 90. Its OnComplete carries out the explosion.
        selfBoomAnimNode.DOShakeScale(shakeTime, new Vector3(0.3f, 0.3f), 20, 90).OnComplete(() =>
        {
            // The trigger and the effect are both taken from GamePool and placed at the fish's
            // current world position.
            GamePool.SpawnSelfBoomTrigger(this).GetComponent<SelfBoomTrigger>().Init(this.transform.position);
            tempPs = GamePool.SpawnSelfBoomEffect(this).transform;
            tempPs.position = this.transform.position;
            // The remaining HP is added to FishMgr's allDamage before HP is zeroed. Reversing
            // these two lines would always add 0.
            FishMgr.Instance.allDamage += self.HP;
            self.HP = 0;
            // booming is cleared only after DeathByBullet runs.
            self.DeathByBullet(); booming = false;
        });
    }
    public override void EnterGameInit()
    {
        // Opens the Update gate and draws a fresh first wink delay, so fish entering together get
        // different first delays.
        update = true;
        waitTime = UnityEngine.Random.Range(2f, 5f);
    }
}
public class SelfBoomTrigger : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Moves the pooled trigger to the blast position, then calls DelayKill and DelayCall, both
    /// keyed by the GameObject's name. DelayCall is given 0.5 and a callback that returns this
    /// trigger to GamePool.Despawn.
    /// </summary>
    public void Init(Vector3 pos)
    {
        transform.position = pos;
        this.DelayKill(gameObject.name);
        this.DelayCall(gameObject.name, 0.5f, () =>
        {
            GamePool.Despawn(this);
        });
    }
}
