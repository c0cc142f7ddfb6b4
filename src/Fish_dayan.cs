/*
 * Drives a multi-sprite fish's look: tails, wings and mouth swing endlessly from Start, and the
 * two eye points blink at random intervals once EnterGameInit has enabled updating. Each blink
 * swaps the eye points between a big and a small sprite pair. ChangeColor and ChangeEyePoint pick
 * sprites from one per-colour array in ResRefMgr, chosen by the BaseFish's FColor.
 * SettingSortLayer stacks the parts on top of the fish's own sorting offset. The bigEye flag is
 * shared state: it selects the eye sprites in ChangeColor, and UpdateWink reads it to choose which
 * blink to play.
 */
using UnityEngine;
using DG.Tweening;

public class Fish_dayan : FishComFunc
{
    /// <summary>
    /// Owning fish; this component reads its death flag, sortingId and FColor.
    /// </summary>
    public BaseFish self;
    public SpriteRenderer body;
    public SpriteRenderer leftWing;
    public SpriteRenderer rightWing;
    public SpriteRenderer leftTail;
    public SpriteRenderer rightTail;
    public SpriteRenderer mouse;
    public SpriteRenderer eye;
    public SpriteRenderer leftEyePoint;
    public SpriteRenderer rightEyePoint;
    /// <summary>
    /// Pivot transforms that are rotated by the looping tweens, kept apart from the SpriteRenderers
    /// whose sprites and sorting are changed.
    /// </summary>
    public Transform leftTailNode;
    public Transform rightTailNode;
    public Transform leftWingNode;
    public Transform rightWingNode;
    public Transform mouseNode;

    /// <summary>
    /// Stays false until EnterGameInit, so Update does nothing before the fish enters the game.
    /// </summary>
    private bool update;
    /// <summary>
    /// Seconds since the last blink; it is reset to 0 each time a blink starts.
    /// </summary>
    private float timer;
    /// <summary>
    /// True when the eye points show sprites 7 and 8, false for 9 and 10. During a blink it flips
    /// only after the sprites are swapped and the scale-up ends.
    /// </summary>
    public bool bigEye = true;
    /// <summary>
    /// Delay before the next blink. It starts at 2 and is re-rolled to 2 to 5 seconds after every
    /// blink.
    /// </summary>
    private float waitTime = 2;
    /// <summary>
    /// Duration of each half of a blink, so a full shrink and grow lasts 0.5 seconds.
    /// </summary>
    private float winkTime = 0.25f;
    /// <summary>
    /// Cached blink sequences, built on first use and replayed with Restart after that.
    /// </summary>
    Sequence eyePointSamll;
    Sequence eyePointBig;
    void Start()
    {
        // Yoyo loop: with a loop time of 0.5 the tail turns to +60 or -60 degrees on local Z over
        // 0.5 seconds and back over the next 0.5 seconds, forever.
        TailAnimationLoop(leftTailNode, 60, 0.5f);//左边尾巴循环动画
        TailAnimationLoop(rightTailNode, -60, 0.5f);//右边尾巴循环动画

        // One swing cycle lasts 4 × 0.5 = 2 seconds. For the left wing it turns to -15 (the
        // maxAngle argument), then to +15 over 1 second, then back to 0.
        SwingLoop(leftWingNode, 15, -15, 0.5f);//左翅膀循环摆动动画
        SwingLoop(rightWingNode, -15, 15, 0.5f);//右翅膀循环摆动动画
        SwingLoop(mouseNode, -5, 5, 0.5f);//嘴巴循环摆动动画
    }

    void Update()
    {
        if (!update)
            return;
        // A dead fish stops starting new blinks, but the swing loops started in Start keep
        // running.
        if (self.death)
        {
            return;
        }

        UpdateWink();
    }

    /// <summary>
    /// Base stacking: tails and wings at 0 sit behind the body at 1, eye and mouth at 2, and the
    /// eye points at 3 on top.
    /// </summary>
    void SetSortingLayer()
    {
        leftTail.sortingOrder = 0;
        rightTail.sortingOrder = 0;
        leftWing.sortingOrder = 0;
        rightWing.sortingOrder = 0;
        body.sortingOrder = 1;
        eye.sortingOrder = 2;
        mouse.sortingOrder = 2;
        leftEyePoint.sortingOrder = 3;
        rightEyePoint.sortingOrder = 3;
    }

    public override void SettingSortLayer()
    {
        // Resetting to the base values first means repeated calls do not pile up offsets. For
        // example, a sortingId of 10 gives body 11 and eye points 13 every time.
        SetSortingLayer();
        leftTail.sortingOrder += self.sortingId;
        rightTail.sortingOrder += self.sortingId;
        leftWing.sortingOrder += self.sortingId;
        rightWing.sortingOrder += self.sortingId;
        body.sortingOrder += self.sortingId;
        eye.sortingOrder += self.sortingId;
        mouse.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
    }

    public override void ChangeColor()
    {
        // Each colour array is read by fixed index: 0 body, 1 and 2 wings, 3 and 4 tails, 5 mouth,
        // 6 eye, 7 and 8 big eye points, 9 and 10 small eye points. This means each array needs at
        // least 11 entries. A colour not listed here leaves every sprite as it was.
        switch (self.FColor)
        {
            case FishColor.Red:
                leftTail.sprite = ResRefMgr.Instance.dayanRed[3];
                rightTail.sprite = ResRefMgr.Instance.dayanRed[4];
                leftWing.sprite = ResRefMgr.Instance.dayanRed[1];
                rightWing.sprite = ResRefMgr.Instance.dayanRed[2];

                body.sprite = ResRefMgr.Instance.dayanRed[0];
                eye.sprite = ResRefMgr.Instance.dayanRed[6];
                mouse.sprite = ResRefMgr.Instance.dayanRed[5];

                // The eye-point pair follows the current bigEye state, so a recolour in the middle
                // of the blink cycle keeps the eyes at their present size.
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanRed[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanRed[8];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanRed[9];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanRed[10];
                }

                break;
            case FishColor.Pink:
                leftTail.sprite = ResRefMgr.Instance.dayanPink[3];
                rightTail.sprite = ResRefMgr.Instance.dayanPink[4];
                leftWing.sprite = ResRefMgr.Instance.dayanPink[1];
                rightWing.sprite = ResRefMgr.Instance.dayanPink[2];

                body.sprite = ResRefMgr.Instance.dayanPink[0];
                eye.sprite = ResRefMgr.Instance.dayanPink[6];
                mouse.sprite = ResRefMgr.Instance.dayanPink[5];

                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanPink[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanPink[8];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanPink[9];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanPink[10];
                }
                break;
            case FishColor.BrightPurple:
                leftTail.sprite = ResRefMgr.Instance.dayanBrightPurple[3];
                rightTail.sprite = ResRefMgr.Instance.dayanBrightPurple[4];
                leftWing.sprite = ResRefMgr.Instance.dayanBrightPurple[1];
                rightWing.sprite = ResRefMgr.Instance.dayanBrightPurple[2];

                body.sprite = ResRefMgr.Instance.dayanBrightPurple[0];
                eye.sprite = ResRefMgr.Instance.dayanBrightPurple[6];
                mouse.sprite = ResRefMgr.Instance.dayanBrightPurple[5];

                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanBrightPurple[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanBrightPurple[8];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanBrightPurple[9];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanBrightPurple[10];
                }

                break;
            case FishColor.Purple:
                leftTail.sprite = ResRefMgr.Instance.dayanPurple[3];
                rightTail.sprite = ResRefMgr.Instance.dayanPurple[4];
                leftWing.sprite = ResRefMgr.Instance.dayanPurple[1];
                rightWing.sprite = ResRefMgr.Instance.dayanPurple[2];

                body.sprite = ResRefMgr.Instance.dayanPurple[0];
                eye.sprite = ResRefMgr.Instance.dayanPurple[6];
                mouse.sprite = ResRefMgr.Instance.dayanPurple[5];

                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanPurple[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanPurple[8];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanPurple[9];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanPurple[10];
                }
                break;
            case FishColor.DarkPurple:
                leftTail.sprite = ResRefMgr.Instance.dayanDarkPurple[3];
                rightTail.sprite = ResRefMgr.Instance.dayanDarkPurple[4];
                leftWing.sprite = ResRefMgr.Instance.dayanDarkPurple[1];
                rightWing.sprite = ResRefMgr.Instance.dayanDarkPurple[2];

                body.sprite = ResRefMgr.Instance.dayanDarkPurple[0];
                eye.sprite = ResRefMgr.Instance.dayanDarkPurple[6];
                mouse.sprite = ResRefMgr.Instance.dayanDarkPurple[5];

                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanDarkPurple[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanDarkPurple[8];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanDarkPurple[9];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanDarkPurple[10];
                }
                break;
            case FishColor.Blue:
                leftTail.sprite = ResRefMgr.Instance.dayanBlue[3];
                rightTail.sprite = ResRefMgr.Instance.dayanBlue[4];
                leftWing.sprite = ResRefMgr.Instance.dayanBlue[1];
                rightWing.sprite = ResRefMgr.Instance.dayanBlue[2];

                body.sprite = ResRefMgr.Instance.dayanBlue[0];
                eye.sprite = ResRefMgr.Instance.dayanBlue[6];
                mouse.sprite = ResRefMgr.Instance.dayanBlue[5];

                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanBlue[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanBlue[8];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanBlue[9];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanBlue[10];
                }
                break;
            case FishColor.Cyan:
                leftTail.sprite = ResRefMgr.Instance.dayanCyan[3];
                rightTail.sprite = ResRefMgr.Instance.dayanCyan[4];
                leftWing.sprite = ResRefMgr.Instance.dayanCyan[1];
                rightWing.sprite = ResRefMgr.Instance.dayanCyan[2];

                body.sprite = ResRefMgr.Instance.dayanCyan[0];
                eye.sprite = ResRefMgr.Instance.dayanCyan[6];
                mouse.sprite = ResRefMgr.Instance.dayanCyan[5];

                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanCyan[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanCyan[8];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanCyan[9];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanCyan[10];
                }
                break;
            case FishColor.Green:
                leftTail.sprite = ResRefMgr.Instance.dayanGreen[3];
                rightTail.sprite = ResRefMgr.Instance.dayanGreen[4];
                leftWing.sprite = ResRefMgr.Instance.dayanGreen[1];
                rightWing.sprite = ResRefMgr.Instance.dayanGreen[2];

                body.sprite = ResRefMgr.Instance.dayanGreen[0];
                eye.sprite = ResRefMgr.Instance.dayanGreen[6];
                mouse.sprite = ResRefMgr.Instance.dayanGreen[5];

                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanGreen[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanGreen[8];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanGreen[9];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanGreen[10];
                }
                break;
            case FishColor.Yellow:
                leftTail.sprite = ResRefMgr.Instance.dayanYellow[3];
                rightTail.sprite = ResRefMgr.Instance.dayanYellow[4];
                leftWing.sprite = ResRefMgr.Instance.dayanYellow[1];
                rightWing.sprite = ResRefMgr.Instance.dayanYellow[2];

                body.sprite = ResRefMgr.Instance.dayanYellow[0];
                eye.sprite = ResRefMgr.Instance.dayanYellow[6];
                mouse.sprite = ResRefMgr.Instance.dayanYellow[5];

                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanYellow[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanYellow[8];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.dayanYellow[9];
                    rightEyePoint.sprite = ResRefMgr.Instance.dayanYellow[10];
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Counts frame time. When the wait is reached, it resets the timer, rolls a new 2 to 5 second
    /// wait and plays the blink toward the opposite eye size.
    /// </summary>
    void UpdateWink()
    {
        timer += Time.deltaTime;
        if (timer >= waitTime)
        {
            timer = 0;
            // The float overload of Random.Range can return both 2 and 5. The shortest wait of 2
            // seconds is longer than the 0.5 second blink, so a blink has always finished and
            // updated bigEye before the next one is chosen.
            waitTime = UnityEngine.Random.Range(2f, 5f);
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

    /// <summary>
    /// Builds the shrink-swap-grow sequence once, then replays it. Because auto-kill is off, the
    /// finished sequence stays valid for Restart.
    /// </summary>
    void EyeAnimationToSmall()
    {
        if (eyePointSamll != null)
        {
            eyePointSamll.Restart();
            return;
        }
        eyePointSamll = DOTween.Sequence();
        // Both eye points shrink to scale 0 together, since the right tween is inserted at time 0
        // beside the left one.
        eyePointSamll.Append(leftEyePoint.transform.DOScale(0, winkTime)).Insert(0, rightEyePoint.transform.DOScale(0, winkTime))
            .AppendCallback(() =>
            {
                // The sprites change while the eye points are at scale 0, so the swap itself is
                // not visible.
                ChangeEyePoint(9, 10);
            })
            .Append(leftEyePoint.transform.DOScale(1, winkTime)).Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime))
            .AppendCallback(() =>
            {
                // Only now does the state flip, so UpdateWink's next choice matches the sprites on
                // screen.
                bigEye = false;
            });
        // Without this, DOTween would kill the sequence when it completes, and the cached
        // reference would no longer be restartable.
        eyePointSamll.SetAutoKill(false);
    }

    /// <summary>
    /// Mirror of EyeAnimationToSmall: same timing and caching, but it swaps to the big eye-point
    /// sprites 7 and 8 and sets bigEye back to true.
    /// </summary>
    void EyeAnimationToBig()
    {
        if (eyePointBig != null)
        {
            eyePointBig.Restart();
            return;
        }
        eyePointBig = DOTween.Sequence();
        eyePointBig.Append(leftEyePoint.transform.DOScale(0, winkTime)).Insert(0, rightEyePoint.transform.DOScale(0, winkTime))
            .AppendCallback(() =>
            {
                ChangeEyePoint(7, 8);
            })
            .Append(leftEyePoint.transform.DOScale(1, winkTime)).Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime))
            .AppendCallback(() =>
            {
                bigEye = true;
            });
        eyePointBig.SetAutoKill(false);
    }

    /// <summary>
    /// Replaces only the two eye-point sprites from the array of the fish's current colour. FColor
    /// is read at call time, so a blink that runs after a recolour uses the new colour. An unlisted
    /// colour changes nothing.
    /// </summary>
    void ChangeEyePoint(int leftIndex, int rightIndex)
    {
        switch (self.FColor)
        {
            case FishColor.Red:
                leftEyePoint.sprite = ResRefMgr.Instance.dayanRed[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.dayanRed[rightIndex];
                break;
            case FishColor.Pink:
                leftEyePoint.sprite = ResRefMgr.Instance.dayanPink[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.dayanPink[rightIndex];
                break;
            case FishColor.BrightPurple:
                leftEyePoint.sprite = ResRefMgr.Instance.dayanBrightPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.dayanBrightPurple[rightIndex];
                break;
            case FishColor.Purple:
                leftEyePoint.sprite = ResRefMgr.Instance.dayanPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.dayanPurple[rightIndex];
                break;
            case FishColor.DarkPurple:
                leftEyePoint.sprite = ResRefMgr.Instance.dayanDarkPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.dayanDarkPurple[rightIndex];
                break;
            case FishColor.Blue:
                leftEyePoint.sprite = ResRefMgr.Instance.dayanBlue[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.dayanBlue[rightIndex];
                break;
            case FishColor.Cyan:
                leftEyePoint.sprite = ResRefMgr.Instance.dayanCyan[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.dayanCyan[rightIndex];
                break;
            case FishColor.Green:
                leftEyePoint.sprite = ResRefMgr.Instance.dayanGreen[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.dayanGreen[rightIndex];
                break;
            case FishColor.Yellow:
                leftEyePoint.sprite = ResRefMgr.Instance.dayanYellow[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.dayanYellow[rightIndex];
                break;
            default:
                break;
        }
    }

    void TailAnimationLoop(Transform tran, float targetAngle, float loopTime)
    {
        // The loop count of -1 repeats forever. The tween is not stored, so nothing here stops it.
        tran.DOLocalRotate(Vector3.forward * targetAngle, loopTime).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Chains three linear rotations (to maxAngle, to minAngle over twice the time, then to 0) and
    /// repeats the chain forever. Ending at 0 makes each cycle start from the same pose.
    /// </summary>
    void SwingLoop(Transform tran, int minAngle, int maxAngle, float loopTime)
    {
        Sequence sequence = DOTween.Sequence();
        // The middle step is given double time because it covers twice the arc of the other two
        // steps, which keeps the angular speed constant.
        sequence.Append(tran.DOLocalRotate(Vector3.forward * maxAngle, loopTime).SetEase(Ease.Linear))
            .Append(tran.DOLocalRotate(Vector3.forward * minAngle, loopTime * 2).SetEase(Ease.Linear))
            .Append(tran.DOLocalRotate(Vector3.zero, loopTime).SetEase(Ease.Linear))
            .SetLoops(-1);
    }

    /// <summary>
    /// Entry point for gameplay: blinking is switched on here.
    /// </summary>
    public override void EnterGameInit()
    {
        update = true;
        // A fresh random first delay keeps fish that enter at the same moment from blinking in
        // step.
        waitTime = UnityEngine.Random.Range(2f, 5f);
    }
}
