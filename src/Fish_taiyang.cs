/*
 * Animates, layers and recolors a round fish whose body spins while its pupils trace looping paths
 * laid out by marker transforms. Start copies the marker positions and starts the endless eye-path
 * and body-rotation tweens. EnterGameInit enables Update, which, for a live fish that is not a
 * path fish, counts time and fires ChangeBig at random intervals. ChangeBig scales the animation
 * node and fades the body together through a pair of reusable tweens. SettingSortLayer and
 * ChangeColor read self.sortingId and self.FColor.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Fish_taiyang : FishComFunc
{
    public BaseFish self;

    public SpriteRenderer body, flash, leftEyeWhite, rightEyeWhite, leftEyePoint, rightEyePoint;
    public Transform leftEyePointNode, rightEyePointNode, bodyNode, changBigAnimNode;

    private bool update = false;
    /// <summary>
    /// Marker transforms whose local positions, read once in Start, become the pupil paths.
    /// </summary>
    public Transform[] leftEyePath, rightEyePath;      // 左眼和右眼轨迹点
    /// <summary>
    /// Snapshots of the marker positions, so moving a marker after Start does not change a running
    /// path.
    /// </summary>
    private Vector3[] leftPath, rightPath;               // 眼睛的记录点

    private float timer, rate;
    private float fadeFactor = 0.5f;
    private Tweener twChangeBig;
    private Tweener twFade;

    private void Start()
    {
        EyeMoveLoop();
        BodyLoop();
    }

    private void Update()
    {
        if (!update) return;
        if (self.death) return;

        UpdateChangeBig();
    }

    private void SetSortingLayer()
    {
        // Base orders stack body 0, flash 1, eye whites 2 and pupils 3.
        body.sortingOrder = 0;
        flash.sortingOrder = 1;
        leftEyeWhite.sortingOrder = 2;
        rightEyeWhite.sortingOrder = 2;
        leftEyePoint.sortingOrder = 3;
        rightEyePoint.sortingOrder = 3;
    }

    public override void SettingSortLayer()
    {
        // Resetting to the base orders before adding sortingId keeps repeated calls from stacking
        // offsets; with sortingId 40 the pupils always land at 43.
        SetSortingLayer();

        body.sortingOrder += self.sortingId;
        flash.sortingOrder += self.sortingId;
        leftEyeWhite.sortingOrder += self.sortingId;
        rightEyeWhite.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
    }

    public override void ChangeColor()
    {
        // Only the body and the two eye whites are swapped, taken from indices 0, 1 and 2. The
        // flash and the pupils keep their sprites, and Empty changes nothing.
        switch (self.FColor)
        {
            case FishColor.Empty:
                break;
            case FishColor.Red:
                body.sprite = ResRefMgr.Instance.taiyangRed[0];
                leftEyeWhite.sprite = ResRefMgr.Instance.taiyangRed[1];
                rightEyeWhite.sprite = ResRefMgr.Instance.taiyangRed[2];
                break;

            case FishColor.Pink:
                body.sprite = ResRefMgr.Instance.taiyangPink[0];
                leftEyeWhite.sprite = ResRefMgr.Instance.taiyangPink[1];
                rightEyeWhite.sprite = ResRefMgr.Instance.taiyangPink[2];
                break;

            case FishColor.BrightPurple:
                body.sprite = ResRefMgr.Instance.taiyangBrightPurple[0];
                leftEyeWhite.sprite = ResRefMgr.Instance.taiyangBrightPurple[1];
                rightEyeWhite.sprite = ResRefMgr.Instance.taiyangBrightPurple[2];
                break;

            case FishColor.Purple:
                body.sprite = ResRefMgr.Instance.taiyangPurple[0];
                leftEyeWhite.sprite = ResRefMgr.Instance.taiyangPurple[1];
                rightEyeWhite.sprite = ResRefMgr.Instance.taiyangPurple[2];
                break;

            case FishColor.DarkPurple:
                body.sprite = ResRefMgr.Instance.taiyangDarkPurple[0];
                leftEyeWhite.sprite = ResRefMgr.Instance.taiyangDarkPurple[1];
                rightEyeWhite.sprite = ResRefMgr.Instance.taiyangDarkPurple[2];
                break;

            case FishColor.Blue:
                body.sprite = ResRefMgr.Instance.taiyangBlue[0];
                leftEyeWhite.sprite = ResRefMgr.Instance.taiyangBlue[1];
                rightEyeWhite.sprite = ResRefMgr.Instance.taiyangBlue[2];
                break;

            case FishColor.Cyan:
                body.sprite = ResRefMgr.Instance.taiyangCyan[0];
                leftEyeWhite.sprite = ResRefMgr.Instance.taiyangCyan[1];
                rightEyeWhite.sprite = ResRefMgr.Instance.taiyangCyan[2];
                break;

            case FishColor.Green:
                body.sprite = ResRefMgr.Instance.taiyangGreen[0];
                leftEyeWhite.sprite = ResRefMgr.Instance.taiyangGreen[1];
                rightEyeWhite.sprite = ResRefMgr.Instance.taiyangGreen[2];
                break;

            case FishColor.Yellow:
                body.sprite = ResRefMgr.Instance.taiyangYellow[0];
                leftEyeWhite.sprite = ResRefMgr.Instance.taiyangYellow[1];
                rightEyeWhite.sprite = ResRefMgr.Instance.taiyangYellow[2];
                break;
        }
    }

    // 眼睛移动循环
    private void EyeMoveLoop()
    {
        leftPath = new Vector3[leftEyePath.Length];
        rightPath = new Vector3[rightEyePath.Length];

        for (int i = 0; i < leftEyePath.Length; i++)
        {
            leftPath[i] = leftEyePath[i].localPosition;
        }
        for (int i = 0; i < rightEyePath.Length; i++)
        {
            rightPath[i] = rightEyePath[i].localPosition;
        }

        // Each pupil follows a Catmull-Rom curve through its points in 1 s and then retraces it, a
        // 2 s round trip.
        leftEyePointNode.DOLocalPath(leftPath, 1.0f, PathType.CatmullRom).SetLoops(-1, LoopType.Yoyo);
        rightEyePointNode.DOLocalPath(rightPath, 1.0f, PathType.CatmullRom).SetLoops(-1, LoopType.Yoyo);
    }

    // 身体动画
    private void BodyLoop()
    {
        // FastBeyond360 makes the 360° target a full turn instead of resolving to no rotation.
        // Linear easing with restart loops gives a steady 36° per second.
        bodyNode.DOLocalRotate(Vector3.forward * 360, 10f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
    }

    // 变大动画
    private void UpdateChangeBig()
    {
        // 寻路鱼无此动画
        if (self.pathFish) return;

        timer += Time.deltaTime;

        // timer starts at 0 and rate comes from EnterGameInit; after each pulse, timer is reset to
        // 0 and rate is redrawn from 4 to 8 s.
        if (timer >= rate)
        {
            timer = 0;
            rate = UnityEngine.Random.Range(4f, 8f);
            ChangeBig();
        }
    }
    private void ChangeBig()
    {
        // twFade is made alongside twChangeBig, so it is never null in this branch.
        if (twChangeBig != null)
        {
            twChangeBig.Restart();
            twFade.Restart();
        }
        else
        {
            // Ease.Flash with 2 as the flash count grows the node to 1.5 and brings it back within
            // 1 s. SetAutoKill(false) keeps the tween alive so that Restart can replay it.
            twChangeBig = changBigAnimNode.DOScale(1.5f, 1f).SetEase(Ease.Flash, 2f).SetAutoKill(false);
            FadeAnimation();
        }
    }

    private void FadeAnimation()
    {
        // Matches the scale tween's duration and ease, so the body dims to alpha 0.5 and recovers
        // in step with the growth.
        twFade = body.DOFade(fadeFactor, 1f).SetEase(Ease.Flash, 2f).SetAutoKill(false);
    }

    public override void EnterGameInit()
    {
        update = true;

        // Delay before the first grow pulse, drawn from 2 to 6 s.
        rate = UnityEngine.Random.Range(2f, 6f);
    }
}
