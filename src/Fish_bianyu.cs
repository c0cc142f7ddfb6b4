/*
 * Drives the look of a bianyu fish made of eight SpriteRenderers: endless DOTween swings on the
 * tail and both fins, per-colour sprite sets, layered sorting orders and a periodic change of
 * eye-point size. Start launches the three swings at once, while the eye change waits until
 * EnterGameInit sets the update flag, and Update stops advancing its timer once self.death is
 * true. Every 2 to 5 seconds UpdateWink plays one of two reusable sequences. Each sequence shrinks
 * both eye points to zero, swaps their sprites through ChangeEyePoint, grows them back and then
 * flips bigEye. ChangeColor and ChangeEyePoint read the same index layout in the ResRefMgr colour
 * arrays, and both rely on bigEye so a recolour keeps the current eye size.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Fish_bianyu : FishComFunc
{
    /// <summary>
    /// Owning fish; its death flag, sortingId and FColor are read here.
    /// </summary>
    public BaseFish self;
    public SpriteRenderer body;
    public SpriteRenderer tail;
    public SpriteRenderer leftFin;
    public SpriteRenderer rightFin;
    public SpriteRenderer leftEyeWirte;
    public SpriteRenderer rightEyeWrite;
    public SpriteRenderer leftEyePoint;
    public SpriteRenderer rightEyePoint;
    /// <summary>
    /// Transforms rotated by the endless SwingLoop sequences started in Start.
    /// </summary>
    public Transform tailNode;
    public Transform leftFinNode;
    public Transform rightFinNode;
    /// <summary>
    /// Set only by EnterGameInit; until then Update never advances the eye timer.
    /// </summary>
    bool update;
    /// <summary>
    /// Both sequences are built on first use and kept alive with SetAutoKill(false), so later eye
    /// changes restart them instead of building new ones.
    /// </summary>
    Sequence eyePointSamll;
    Sequence eyePointBig;

    /// <summary>
    /// Seconds since the last eye change, compared against waitTime.
    /// </summary>
    float timer = 0f;
    /// <summary>
    /// True while the large eye-point sprites (indices 6 and 7) are shown; ChangeColor picks eye
    /// sprites from it, and each eye sequence flips it only at its very end.
    /// </summary>
    public bool bigEye=true;
    /// <summary>
    /// Delay before the next eye change; 2 until EnterGameInit, then re-rolled between 2 and 5
    /// seconds each time it expires.
    /// </summary>
    float waitTime = 2f;
    /// <summary>
    /// Length of each half of an eye change, so a full shrink-and-grow takes 0.5 seconds, well
    /// under the minimum 2-second wait.
    /// </summary>
    float winkTime = 0.25f;
    /// <summary>
    /// The tail swings ±5 degrees on a 0.8 s cycle. The fins swing ±45 degrees on a 2 s cycle, with
    /// mirrored arguments so they move in opposite directions.
    /// </summary>
    void Start()
    {
        SwingLoop(tailNode, 5, -5, 0.2f);
        SwingLoop(leftFinNode, 45, -45, 0.5f);
        SwingLoop(rightFinNode, -45, 45, 0.5f);
    }
    // Update is called once per frame
    void Update()
    {
        // The death check comes first, so a dead fish stops triggering eye changes even after
        // EnterGameInit; the swing loops are not touched here.
        if (self.death) return;
        if (!update)return;
        UpdateWink();
    }

    /// <summary>
    /// Base draw order inside the fish: tail and fins behind the body, eye whites above it, eye
    /// points on top.
    /// </summary>
    void SetSortingLayer()
    {
        tail.sortingOrder = 0;
        leftFin.sortingOrder = 0;
        rightFin.sortingOrder = 0;
        body.sortingOrder = 1;
        leftEyeWirte.sortingOrder = 2;
        rightEyeWrite.sortingOrder = 2;
        leftEyePoint.sortingOrder = 3;
        rightEyePoint.sortingOrder = 3;
    }
    /// <summary>
    /// Resets to the base orders before adding sortingId, so repeated calls do not accumulate. With
    /// sortingId 10, the tail and fins get 10, the body 11, the eye whites 12 and the eye points
    /// 13.
    /// </summary>
    public override void SettingSortLayer()
    {
        SetSortingLayer();
        tail.sortingOrder += self.sortingId;
        leftFin.sortingOrder += self.sortingId;
        rightFin.sortingOrder += self.sortingId;
        body.sortingOrder += self.sortingId;
        leftEyeWirte.sortingOrder += self.sortingId;
        rightEyeWrite.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
    }

    /// <summary>
    /// Every colour array shares one layout: 0 body, 1 left fin, 2 right fin, 3 tail, 4 and 5 eye
    /// whites, 6 and 7 large eye points, 8 and 9 small ones, so each needs at least ten entries.
    /// Colours without a case leave the sprites as they are.
    /// </summary>
    public override void ChangeColor()
    {
        switch (self.FColor)
        {
            case FishColor.Red:
                tail.sprite = ResRefMgr.Instance.bianyuRed[3];
                leftFin.sprite = ResRefMgr.Instance.bianyuRed[1];
                rightFin.sprite = ResRefMgr.Instance.bianyuRed[2];
                body.sprite = ResRefMgr.Instance.bianyuRed[0];
                leftEyeWirte.sprite = ResRefMgr.Instance.bianyuRed[4];
                rightEyeWrite.sprite = ResRefMgr.Instance.bianyuRed[5];
                // Eye points follow the current bigEye state, so recolouring keeps whichever size
                // is showing.
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuRed[6];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuRed[7];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuRed[8];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuRed[9];
                }
                break;
            case FishColor.Pink:
                tail.sprite = ResRefMgr.Instance.bianyuPink[3];
                leftFin.sprite = ResRefMgr.Instance.bianyuPink[1];
                rightFin.sprite = ResRefMgr.Instance.bianyuPink[2];
                body.sprite = ResRefMgr.Instance.bianyuPink[0];
                leftEyeWirte.sprite = ResRefMgr.Instance.bianyuPink[4];
                rightEyeWrite.sprite = ResRefMgr.Instance.bianyuPink[5];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuPink[6];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuPink[7];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuPink[8];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuPink[9];
                }
                break;
            case FishColor.BrightPurple:
                tail.sprite = ResRefMgr.Instance.bianyuBrightPurple[3];
                leftFin.sprite = ResRefMgr.Instance.bianyuBrightPurple[1];
                rightFin.sprite = ResRefMgr.Instance.bianyuBrightPurple[2];
                body.sprite = ResRefMgr.Instance.bianyuBrightPurple[0];
                leftEyeWirte.sprite = ResRefMgr.Instance.bianyuBrightPurple[4];
                rightEyeWrite.sprite = ResRefMgr.Instance.bianyuBrightPurple[5];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuBrightPurple[6];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuBrightPurple[7];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuBrightPurple[8];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuBrightPurple[9];
                }
                break;
            case FishColor.Purple:
                tail.sprite = ResRefMgr.Instance.bianyuPurple[3];
                leftFin.sprite = ResRefMgr.Instance.bianyuPurple[1];
                rightFin.sprite = ResRefMgr.Instance.bianyuPurple[2];
                body.sprite = ResRefMgr.Instance.bianyuPurple[0];
                leftEyeWirte.sprite = ResRefMgr.Instance.bianyuPurple[4];
                rightEyeWrite.sprite = ResRefMgr.Instance.bianyuPurple[5];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuPurple[6];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuPurple[7];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuPurple[8];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuPurple[9];
                }
                break;
            case FishColor.DarkPurple:
                tail.sprite = ResRefMgr.Instance.bianyuDarkPurple[3];
                leftFin.sprite = ResRefMgr.Instance.bianyuDarkPurple[1];
                rightFin.sprite = ResRefMgr.Instance.bianyuDarkPurple[2];
                body.sprite = ResRefMgr.Instance.bianyuDarkPurple[0];
                leftEyeWirte.sprite = ResRefMgr.Instance.bianyuDarkPurple[4];
                rightEyeWrite.sprite = ResRefMgr.Instance.bianyuDarkPurple[5];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuDarkPurple[6];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuDarkPurple[7];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuDarkPurple[8];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuDarkPurple[9];
                }
                break;
            case FishColor.Blue:
                tail.sprite = ResRefMgr.Instance.bianyuBlue[3];
                leftFin.sprite = ResRefMgr.Instance.bianyuBlue[1];
                rightFin.sprite = ResRefMgr.Instance.bianyuBlue[2];
                body.sprite = ResRefMgr.Instance.bianyuBlue[0];
                leftEyeWirte.sprite = ResRefMgr.Instance.bianyuBlue[4];
                rightEyeWrite.sprite = ResRefMgr.Instance.bianyuBlue[5];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuBlue[6];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuBlue[7];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuBlue[8];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuBlue[9];
                }
                break;
            case FishColor.Cyan:
                tail.sprite = ResRefMgr.Instance.bianyuCyan[3];
                leftFin.sprite = ResRefMgr.Instance.bianyuCyan[1];
                rightFin.sprite = ResRefMgr.Instance.bianyuCyan[2];
                body.sprite = ResRefMgr.Instance.bianyuCyan[0];
                leftEyeWirte.sprite = ResRefMgr.Instance.bianyuCyan[4];
                rightEyeWrite.sprite = ResRefMgr.Instance.bianyuCyan[5];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuCyan[6];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuCyan[7];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuCyan[8];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuCyan[9];
                }
                break;
            case FishColor.Green:
                tail.sprite = ResRefMgr.Instance.bianyuGreen[3];
                leftFin.sprite = ResRefMgr.Instance.bianyuGreen[1];
                rightFin.sprite = ResRefMgr.Instance.bianyuGreen[2];
                body.sprite = ResRefMgr.Instance.bianyuGreen[0];
                leftEyeWirte.sprite = ResRefMgr.Instance.bianyuGreen[4];
                rightEyeWrite.sprite = ResRefMgr.Instance.bianyuGreen[5];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuGreen[6];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuGreen[7];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuGreen[8];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuGreen[9];
                }
                break;
            case FishColor.Yellow:
                tail.sprite = ResRefMgr.Instance.bianyuYellow[3];
                leftFin.sprite = ResRefMgr.Instance.bianyuYellow[1];
                rightFin.sprite = ResRefMgr.Instance.bianyuYellow[2];
                body.sprite = ResRefMgr.Instance.bianyuYellow[0];
                leftEyeWirte.sprite = ResRefMgr.Instance.bianyuYellow[4];
                rightEyeWrite.sprite = ResRefMgr.Instance.bianyuYellow[5];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuYellow[6];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuYellow[7];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.bianyuYellow[8];
                    rightEyePoint.sprite = ResRefMgr.Instance.bianyuYellow[9];
                }
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// Accumulates frame time until waitTime is reached. It then resets the timer to zero, dropping
    /// any overshoot, and rolls a new wait between 2 and 5 seconds. Finally it starts the sequence
    /// toward the opposite eye size, so successive triggers alternate small, big, small.
    /// </summary>
    private void UpdateWink()
    {
        timer += Time.deltaTime;
        if (timer >= waitTime)
        {
            timer = 0;
            waitTime = Random.Range(2f, 5f);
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
    /// Timeline with winkTime 0.25: both eye points scale to 0 over 0–0.25 s, and the sprites
    /// switch to the small pair 8/9 at 0.25 s while invisible. Both then scale back to 1 over
    /// 0.25–0.5 s, and bigEye becomes false at 0.5 s.
    /// </summary>
    void EyeAnimationToSmall()
    {
        // After the first call the same sequence replays from its start; it is still valid because
        // auto-kill is off.
        if (eyePointSamll != null)
        {
            eyePointSamll.Restart();
        }
        else
        {
            eyePointSamll = DOTween.Sequence();
            // The Insert calls at 0 and at winkTime run the right eye in parallel with the
            // left-eye tween appended just before each.
            eyePointSamll.Append(
            leftEyePoint.transform.DOScale(0, winkTime)
            ).Insert(0,
            rightEyePoint.transform.DOScale(0, winkTime)
            ).AppendCallback(() => ChangeEyePoint(8, 9)
            ).Append(
            leftEyePoint.transform.DOScale(1, winkTime)
            ).Insert(winkTime,
            rightEyePoint.transform.DOScale(1, winkTime)
            ).AppendCallback(() => bigEye = false
            ).SetAutoKill(false);
        }
       
    }

    /// <summary>
    /// Mirror of EyeAnimationToSmall that swaps to the large pair 6/7 and sets bigEye to true at
    /// the end of its 0.5 s run.
    /// </summary>
    void EyeAnimationToBig()
    {
        if (eyePointBig != null)
        {
            eyePointBig.Restart();
        }
        else
        {
            eyePointBig = DOTween.Sequence();
            eyePointBig.Append(
            leftEyePoint.transform.DOScale(0, winkTime)
            ).Insert(0,
            rightEyePoint.transform.DOScale(0, winkTime)
            ).AppendCallback(() => ChangeEyePoint(6, 7)
            ).Append(
            leftEyePoint.transform.DOScale(1, winkTime)
            ).Insert(winkTime,
            rightEyePoint.transform.DOScale(1, winkTime)
            ).AppendCallback(() => bigEye = true
            ).SetAutoKill(false);
        }
    }
    /// <summary>
    /// Sets only the two eye-point sprites, using indices from the shared colour-array layout.
    /// FColor is read when the sequence callback fires, so the current colour is used, not the one
    /// from when the sequence was built. Unlisted colours leave the sprites unchanged.
    /// </summary>
    void ChangeEyePoint(int leftIndex, int rightIndex)
    {
        switch (self.FColor)
        {
            case FishColor.Red:
                leftEyePoint.sprite = ResRefMgr.Instance.bianyuRed[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.bianyuRed[rightIndex];
                break;
            case FishColor.Pink:
                leftEyePoint.sprite = ResRefMgr.Instance.bianyuPink[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.bianyuPink[rightIndex];
                break;
            case FishColor.BrightPurple:
                leftEyePoint.sprite = ResRefMgr.Instance.bianyuBrightPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.bianyuBrightPurple[rightIndex];
                break;
            case FishColor.Purple:
                leftEyePoint.sprite = ResRefMgr.Instance.bianyuPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.bianyuPurple[rightIndex];
                break;
            case FishColor.DarkPurple:
                leftEyePoint.sprite = ResRefMgr.Instance.bianyuDarkPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.bianyuDarkPurple[rightIndex];
                break;
            case FishColor.Blue:
                leftEyePoint.sprite = ResRefMgr.Instance.bianyuBlue[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.bianyuBlue[rightIndex];
                break;
            case FishColor.Cyan:
                leftEyePoint.sprite = ResRefMgr.Instance.bianyuCyan[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.bianyuCyan[rightIndex];
                break;
            case FishColor.Green:
                leftEyePoint.sprite = ResRefMgr.Instance.bianyuGreen[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.bianyuGreen[rightIndex];
                break;
            case FishColor.Yellow:
                leftEyePoint.sprite = ResRefMgr.Instance.bianyuYellow[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.bianyuYellow[rightIndex];
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Builds an endless rotation around local Z: to maxAngle over loopTime, across to minAngle
    /// over twice that, then back to zero over loopTime. Each cycle lasts 4 × loopTime and ends at
    /// zero before restarting. Example: the tail call (5, -5, 0.2) goes to -5 first, then to +5,
    /// and loops every 0.8 s.
    /// </summary>
    void SwingLoop(Transform tran, int minAngle, int maxAngle, float loopTime)
    {
        Sequence seq = DOTween.Sequence();

        seq.Append(tran.DOLocalRotate(Vector3.forward * maxAngle, loopTime).SetEase(Ease.Linear))
           .Append(tran.DOLocalRotate(Vector3.forward * (minAngle), loopTime * 2).SetEase(Ease.Linear))
           .Append(tran.DOLocalRotate(Vector3.zero, loopTime).SetEase(Ease.Linear))
           .SetLoops(-1, LoopType.Restart);
    }
    /// <summary>
    /// Enables eye changes; the first one fires after a fresh random delay of 2 to 5 seconds rather
    /// than the default 2. The timer is still zero here because Update never advanced it before
    /// update was set.
    /// </summary>
    public override void EnterGameInit()
    {
        update = true;
        waitTime = Random.Range(2f, 5f);
    }
}
