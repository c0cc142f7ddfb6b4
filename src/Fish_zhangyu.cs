/*
 * Drives the octopus fish's visuals and its hold on captured fish. Start launches endless DOTween
 * loops that bob the body and swing the six feet. Once EnterGameInit has enabled it, and while
 * self is alive, Update times random winks that swap the pupil sprites. ChangeColor and the wink
 * sequences both take sprites from the ResRefMgr array for self.FColor, and bigEye chooses which
 * pupil pair is shown. ZhangyuTrigger fills beSuckList and the usePoint flags as fish are caught,
 * and ExitGame and Death release those fish by clearing their zhangyu link and beSuck flag.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Fish_zhangyu : FishComFunc
{
    //章鱼
    public BaseFish self;
    public SpriteRenderer foot1;
    public SpriteRenderer foot2;
    public SpriteRenderer foot3;
    public SpriteRenderer foot4;
    public SpriteRenderer foot5;
    public SpriteRenderer foot6;
    public SpriteRenderer body;
    public SpriteRenderer leftEyeWhite;
    public SpriteRenderer rightEyeWhite;
    public SpriteRenderer leftEyePoint;
    public SpriteRenderer rightEyePoint;
    public Transform footNode1;
    public Transform footNode2;
    public Transform footNode3;
    public Transform footNode4;
    public Transform footNode5;
    public Transform footNode6;
    public Transform zhangyuUpAnimNode;

    /// <summary>
    /// Fish currently held. ZhangyuTrigger adds at most five, one per attach point, and it will not
    /// catch an adsorption fish whose own list is non-empty.
    /// </summary>
    public List<BaseFish> beSuckList = new List<BaseFish>();

    /// <summary>
    /// Gate for Update: EnterGameInit sets it true and ExitGame sets it false, so winking only runs
    /// between those calls.
    /// </summary>
    private bool update;
    /// <summary>
    /// Seconds for a quarter of a foot swing. SwingLoop spends 1x, 2x and 1x this value, so one
    /// full cycle takes 2 s.
    /// </summary>
    private float swingTime = 0.5f;
    /// <summary>
    /// Seconds until the next wink. It starts at 2 and is redrawn from 2 to 5 in EnterGameInit and
    /// after every wink.
    /// </summary>
    private float waitTime = 2;
    /// <summary>
    /// Duration of each half of a wink: the pupils shrink to zero in this time and grow back in the
    /// same time, 0.5 s in total.
    /// </summary>
    private float winkTime = 0.25f;

    /// <summary>
    /// Seconds since the last wink, reset to zero once it reaches waitTime.
    /// </summary>
    private float timer;
    /// <summary>
    /// Which pupil pair is shown: true uses sprite indices 3 and 4, false uses 11 and 12. The wink
    /// sequences change it only in their final step.
    /// </summary>
    public bool bigEye;
    /// <summary>
    /// Cached wink sequences, built on first use with auto-kill off so that later winks Restart
    /// them instead of building new ones.
    /// </summary>
    private Sequence eyePointSamll;
    private Sequence eyePointBig;

    /// <summary>
    /// Attach points for caught fish. ZhangyuTrigger sends each fish to the nearest point whose
    /// usePoint flag is still false.
    /// </summary>
    public Transform point1;
    public Transform point2;
    public Transform point3;
    public Transform point4;
    public Transform point5;

    /// <summary>
    /// True while the matching point holds a fish. ZhangyuTrigger sets these flags and ExitGame
    /// resets them.
    /// </summary>
    public bool usePoint1;
    public bool usePoint2;
    public bool usePoint3;
    public bool usePoint4;
    public bool usePoint5;

    void Start()
    {
        // Bobs the whole body 0.2 units up and back down, 0.5 s each way, forever (-1 loops,
        // Yoyo).
        zhangyuUpAnimNode.DOBlendableLocalMoveBy(Vector3.up * 0.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        // Feet 1-3 swing to -30 degrees, over to 5, then back to 0. Feet 4-6 mirror this with 30
        // and -5, so the two sides move in step but in opposite directions.
        SwingLoop(footNode1, 5, -30, swingTime);
        SwingLoop(footNode2, 5, -30, swingTime);
        SwingLoop(footNode3, 5, -30, swingTime);
        SwingLoop(footNode4, -5, 30, swingTime);
        SwingLoop(footNode5, -5, 30, swingTime);
        SwingLoop(footNode6, -5, 30, swingTime);
    }
    void Update()
    {
        // Skips winking before EnterGameInit, after ExitGame and once self is dead, so a dead
        // octopus keeps whatever pupils it had.
        if (!update) return;
        if (self.death) return;
        UpdateWink();
    }

    /// <summary>
    /// Base draw order within one octopus: feet 0, body 1, eye whites 2, left pupil 3, right pupil
    /// 4, so each layer covers the one below it.
    /// </summary>
    private void SetSortingLayer()
    {
        foot1.sortingOrder = 0;
        foot2.sortingOrder = 0;
        foot3.sortingOrder = 0;
        foot4.sortingOrder = 0;
        foot5.sortingOrder = 0;
        foot6.sortingOrder = 0;
        body.sortingOrder = 1;
        leftEyeWhite.sortingOrder = 2;
        rightEyeWhite.sortingOrder = 2;
        leftEyePoint.sortingOrder = 3;
        rightEyePoint.sortingOrder = 4;
    }

    /// <summary>
    /// Resets the base orders first and then adds self.sortingId, so calling it again does not
    /// stack offsets. For example, sortingId 20 gives feet 20, body 21, whites 22 and pupils 23 and
    /// 24.
    /// </summary>
    public override void SettingSortLayer()
    {
        SetSortingLayer();
        foot1.sortingOrder += self.sortingId;
        foot2.sortingOrder += self.sortingId;
        foot3.sortingOrder += self.sortingId;
        foot4.sortingOrder += self.sortingId;
        foot5.sortingOrder += self.sortingId;
        foot6.sortingOrder += self.sortingId;
        body.sortingOrder += self.sortingId;
        leftEyeWhite.sortingOrder += self.sortingId;
        rightEyeWhite.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
    }

    /// <summary>
    /// Sets every part's sprite from the array for self.FColor, so each array needs at least 13
    /// entries. Body is 0; foot1 to foot6 are 1, 2, 7, 8, 5 and 6; the eye whites are 9 and 10; the
    /// pupils are 3/4 or 11/12 depending on bigEye. Empty and any unlisted colour leave the sprites
    /// unchanged.
    /// </summary>
    public override void ChangeColor()
    {
        switch (self.FColor)
        {
            case FishColor.Empty:
                break;
            case FishColor.Red:
                body.sprite = ResRefMgr.Instance.zhangyuRed[0];
                foot1.sprite = ResRefMgr.Instance.zhangyuRed[1];
                foot2.sprite = ResRefMgr.Instance.zhangyuRed[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.zhangyuRed[9];
                foot3.sprite = ResRefMgr.Instance.zhangyuRed[7];
                rightEyeWhite.sprite = ResRefMgr.Instance.zhangyuRed[10];
                foot4.sprite = ResRefMgr.Instance.zhangyuRed[8];
                foot5.sprite = ResRefMgr.Instance.zhangyuRed[5];
                foot6.sprite = ResRefMgr.Instance.zhangyuRed[6];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuRed[3];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuRed[4];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuRed[11];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuRed[12];
                }
                break;
            case FishColor.Pink:
                body.sprite = ResRefMgr.Instance.zhangyuPink[0];
                foot1.sprite = ResRefMgr.Instance.zhangyuPink[1];
                foot2.sprite = ResRefMgr.Instance.zhangyuPink[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.zhangyuPink[9];
                foot3.sprite = ResRefMgr.Instance.zhangyuPink[7];
                rightEyeWhite.sprite = ResRefMgr.Instance.zhangyuPink[10];
                foot4.sprite = ResRefMgr.Instance.zhangyuPink[8];
                foot5.sprite = ResRefMgr.Instance.zhangyuPink[5];
                foot6.sprite = ResRefMgr.Instance.zhangyuPink[6];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuPink[3];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuPink[4];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuPink[11];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuPink[12];
                }
                break;
            case FishColor.BrightPurple:
                body.sprite = ResRefMgr.Instance.zhangyuBrightPurple[0];
                foot1.sprite = ResRefMgr.Instance.zhangyuBrightPurple[1];
                foot2.sprite = ResRefMgr.Instance.zhangyuBrightPurple[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.zhangyuBrightPurple[9];
                foot3.sprite = ResRefMgr.Instance.zhangyuBrightPurple[7];
                rightEyeWhite.sprite = ResRefMgr.Instance.zhangyuBrightPurple[10];
                foot4.sprite = ResRefMgr.Instance.zhangyuBrightPurple[8];
                foot5.sprite = ResRefMgr.Instance.zhangyuBrightPurple[5];
                foot6.sprite = ResRefMgr.Instance.zhangyuBrightPurple[6];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuBrightPurple[3];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuBrightPurple[4];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuBrightPurple[11];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuBrightPurple[12];
                }
                break;
            case FishColor.Purple:
                body.sprite = ResRefMgr.Instance.zhangyuPurple[0];
                foot1.sprite = ResRefMgr.Instance.zhangyuPurple[1];
                foot2.sprite = ResRefMgr.Instance.zhangyuPurple[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.zhangyuPurple[9];
                foot3.sprite = ResRefMgr.Instance.zhangyuPurple[7];
                rightEyeWhite.sprite = ResRefMgr.Instance.zhangyuPurple[10];
                foot4.sprite = ResRefMgr.Instance.zhangyuPurple[8];
                foot5.sprite = ResRefMgr.Instance.zhangyuPurple[5];
                foot6.sprite = ResRefMgr.Instance.zhangyuPurple[6];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuPurple[3];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuPurple[4];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuPurple[11];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuPurple[12];
                }
                break;
            case FishColor.DarkPurple:
                body.sprite = ResRefMgr.Instance.zhangyuDarkPurple[0];
                foot1.sprite = ResRefMgr.Instance.zhangyuDarkPurple[1];
                foot2.sprite = ResRefMgr.Instance.zhangyuDarkPurple[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.zhangyuDarkPurple[9];
                foot3.sprite = ResRefMgr.Instance.zhangyuDarkPurple[7];
                rightEyeWhite.sprite = ResRefMgr.Instance.zhangyuDarkPurple[10];
                foot4.sprite = ResRefMgr.Instance.zhangyuDarkPurple[8];
                foot5.sprite = ResRefMgr.Instance.zhangyuDarkPurple[5];
                foot6.sprite = ResRefMgr.Instance.zhangyuDarkPurple[6];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuDarkPurple[3];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuDarkPurple[4];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuDarkPurple[11];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuDarkPurple[12];
                }
                break;
            case FishColor.Blue:
                body.sprite = ResRefMgr.Instance.zhangyuBlue[0];
                foot1.sprite = ResRefMgr.Instance.zhangyuBlue[1];
                foot2.sprite = ResRefMgr.Instance.zhangyuBlue[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.zhangyuBlue[9];
                foot3.sprite = ResRefMgr.Instance.zhangyuBlue[7];
                rightEyeWhite.sprite = ResRefMgr.Instance.zhangyuBlue[10];
                foot4.sprite = ResRefMgr.Instance.zhangyuBlue[8];
                foot5.sprite = ResRefMgr.Instance.zhangyuBlue[5];
                foot6.sprite = ResRefMgr.Instance.zhangyuBlue[6];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuBlue[3];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuBlue[4];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuBlue[11];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuBlue[12];
                }
                break;
            case FishColor.Cyan:
                body.sprite = ResRefMgr.Instance.zhangyuCyan[0];
                foot1.sprite = ResRefMgr.Instance.zhangyuCyan[1];
                foot2.sprite = ResRefMgr.Instance.zhangyuCyan[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.zhangyuCyan[9];
                foot3.sprite = ResRefMgr.Instance.zhangyuCyan[7];
                rightEyeWhite.sprite = ResRefMgr.Instance.zhangyuCyan[10];
                foot4.sprite = ResRefMgr.Instance.zhangyuCyan[8];
                foot5.sprite = ResRefMgr.Instance.zhangyuCyan[5];
                foot6.sprite = ResRefMgr.Instance.zhangyuCyan[6];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuCyan[3];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuCyan[4];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuCyan[11];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuCyan[12];
                }
                break;
            case FishColor.Green:
                body.sprite = ResRefMgr.Instance.zhangyuGreen[0];
                foot1.sprite = ResRefMgr.Instance.zhangyuGreen[1];
                foot2.sprite = ResRefMgr.Instance.zhangyuGreen[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.zhangyuGreen[9];
                foot3.sprite = ResRefMgr.Instance.zhangyuGreen[7];
                rightEyeWhite.sprite = ResRefMgr.Instance.zhangyuGreen[10];
                foot4.sprite = ResRefMgr.Instance.zhangyuGreen[8];
                foot5.sprite = ResRefMgr.Instance.zhangyuGreen[5];
                foot6.sprite = ResRefMgr.Instance.zhangyuGreen[6];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuGreen[3];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuGreen[4];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuGreen[11];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuGreen[12];
                }
                break;
            case FishColor.Yellow:
                body.sprite = ResRefMgr.Instance.zhangyuYellow[0];
                foot1.sprite = ResRefMgr.Instance.zhangyuYellow[1];
                foot2.sprite = ResRefMgr.Instance.zhangyuYellow[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.zhangyuYellow[9];
                foot3.sprite = ResRefMgr.Instance.zhangyuYellow[7];
                rightEyeWhite.sprite = ResRefMgr.Instance.zhangyuYellow[10];
                foot4.sprite = ResRefMgr.Instance.zhangyuYellow[8];
                foot5.sprite = ResRefMgr.Instance.zhangyuYellow[5];
                foot6.sprite = ResRefMgr.Instance.zhangyuYellow[6];
                if (bigEye)
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuYellow[3];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuYellow[4];
                }
                else
                {
                    leftEyePoint.sprite = ResRefMgr.Instance.zhangyuYellow[11];
                    rightEyePoint.sprite = ResRefMgr.Instance.zhangyuYellow[12];
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Builds an endlessly restarting linear rotation about z. It turns to maxAngle in loopTime,
    /// across to minAngle in twice that, then back to 0 in loopTime. With loopTime 0.5 one cycle
    /// takes 2 s. The sequence is not kept in a field.
    /// </summary>
    private void SwingLoop(Transform tran, int minAngle, int maxAngle, float loopTime)
    {
        var seq = DOTween.Sequence();
        seq.Append(tran.DOLocalRotate(Vector3.forward * maxAngle, loopTime).SetEase(Ease.Linear));
        seq.Append(tran.DOLocalRotate(Vector3.forward * minAngle, loopTime * 2).SetEase(Ease.Linear));
        seq.Append(tran.DOLocalRotate(Vector3.zero, loopTime).SetEase(Ease.Linear));
        seq.SetLoops(-1, LoopType.Restart);
    }

    private void UpdateWink()
    {
        // Accumulates frame time. For example, with waitTime 3.4 the wink fires on the first frame
        // where timer reaches 3.4, and timer then restarts from 0 rather than carrying the
        // overshoot.
        timer += Time.deltaTime;
        if (timer >= waitTime)
        {
            timer = 0;
            // The next gap is at least 2 s, longer than the 0.5 s wink, so a wink finishes and
            // flips bigEye before the next one can start.
            waitTime = Random.Range(2f, 5f);
            // Alternates direction: big pupils shrink into the small pair, and small ones grow
            // into the big pair.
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

    private void EyeAnimationToSmall()
    {
        // Reuses the finished sequence; Restart rewinds it and plays it again from the start.
        if (eyePointSamll != null)
        {
            eyePointSamll.Restart();
        }
        else
        {
            eyePointSamll = DOTween.Sequence();
            // Both pupils scale to 0 together, with the right one inserted at time 0. The sprites
            // swap to the small pair 11/12 while hidden. Both then scale back to 1 over the next
            // winkTime, with the right one inserted at winkTime alongside the left. Only after
            // that does bigEye turn false.
            eyePointSamll.Append(leftEyePoint.transform.DOScale(0, winkTime))
                .Insert(0, rightEyePoint.transform.DOScale(0, winkTime))
                .AppendCallback(() => { ChangeEyePoint(11, 12); })
                .Append(leftEyePoint.transform.DOScale(1, winkTime))
                .Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime))
                .AppendCallback(() => { bigEye = false; });
            // Keeps the sequence alive after it completes so Restart works on the next wink.
            eyePointSamll.SetAutoKill(false);
        }
    }

    private void EyeAnimationToBig()
    {
        // Same reuse as the shrink sequence: after the first build, each wink only restarts it.
        if (eyePointBig != null)
        {
            eyePointBig.Restart();
        }
        else
        {
            eyePointBig = DOTween.Sequence();
            // Same timeline as the shrink sequence, but it swaps to the big pupils 3/4 and sets
            // bigEye true at the end.
            eyePointBig.Append(leftEyePoint.transform.DOScale(0, winkTime))
                .Insert(0, rightEyePoint.transform.DOScale(0, winkTime))
                .AppendCallback(() => { ChangeEyePoint(3, 4); })
                .Append(leftEyePoint.transform.DOScale(1, winkTime))
                .Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime))
                .AppendCallback(() => { bigEye = true; });
            eyePointBig.SetAutoKill(false);
        }
    }

    /// <summary>
    /// Swaps only the pupil sprites, looked up in the current colour's array at wink time, so a
    /// colour change between winks is picked up. Empty and unlisted colours leave the pupils
    /// unchanged.
    /// </summary>
    private void ChangeEyePoint(int leftIndex, int rightIndex)
    {
        switch (self.FColor)
        {
            case FishColor.Red:
                leftEyePoint.sprite = ResRefMgr.Instance.zhangyuRed[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.zhangyuRed[rightIndex];
                break;
            case FishColor.Pink:
                leftEyePoint.sprite = ResRefMgr.Instance.zhangyuPink[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.zhangyuPink[rightIndex];
                break;
            case FishColor.BrightPurple:
                leftEyePoint.sprite = ResRefMgr.Instance.zhangyuBrightPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.zhangyuBrightPurple[rightIndex];
                break;
            case FishColor.Purple:
                leftEyePoint.sprite = ResRefMgr.Instance.zhangyuPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.zhangyuPurple[rightIndex];
                break;
            case FishColor.DarkPurple:
                leftEyePoint.sprite = ResRefMgr.Instance.zhangyuDarkPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.zhangyuDarkPurple[rightIndex];
                break;
            case FishColor.Blue:
                leftEyePoint.sprite = ResRefMgr.Instance.zhangyuBlue[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.zhangyuBlue[rightIndex];
                break;
            case FishColor.Cyan:
                leftEyePoint.sprite = ResRefMgr.Instance.zhangyuCyan[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.zhangyuCyan[rightIndex];
                break;
            case FishColor.Green:
                leftEyePoint.sprite = ResRefMgr.Instance.zhangyuGreen[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.zhangyuGreen[rightIndex];
                break;
            case FishColor.Yellow:
                leftEyePoint.sprite = ResRefMgr.Instance.zhangyuYellow[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.zhangyuYellow[rightIndex];
                break;
            default:
                break;
        }
    }

    #region
    /// <summary>
    /// Enables winking and draws the first gap at random, so octopuses that enter together spread
    /// out their first winks.
    /// </summary>
    public override void EnterGameInit()
    {
        update = true;
        waitTime = Random.Range(2f, 5f);
    }
    /// <summary>
    /// Stops winking and releases every held fish by clearing its zhangyu link and beSuck flag. It
    /// then empties the list and frees all five attach points so ZhangyuTrigger can reuse them.
    /// </summary>
    public override void ExitGame()
    {
        update = false;
        for (int i = 0; i < beSuckList.Count; i++)
        {
            beSuckList[i].zhangyu = null;
            beSuckList[i].beSuck = false;
        }
        beSuckList.Clear();
        usePoint1 = false;
        usePoint2 = false;
        usePoint3 = false;
        usePoint4 = false;
        usePoint5 = false;
    }
    /// <summary>
    /// Releases the held fish the same way as ExitGame but keeps beSuckList and the usePoint flags.
    /// The trigger's count check therefore still counts these fish until ExitGame runs.
    /// </summary>
    public override void Death()
    {
        for (int i = 0; i < beSuckList.Count; i++)
        {
            beSuckList[i].zhangyu = null;
            beSuckList[i].beSuck = false;
        }
    }
    #endregion
}
