/*
 * Drives the idle motion, draw order and recoloring of one fish built from fin, body, spike, eye
 * and eyelid sprites. Start launches endless DOTween loops for the fin swings, spike pulsing and
 * eye sway, and those loops run regardless of game state. EnterGameInit arms Update and picks the
 * first delay. From then on, while the BaseFish in self is alive and not a path fish, a timer
 * fires ChangeBig at random intervals to grow the animation node and dim the body together.
 * SettingSortLayer and ChangeColor read self.sortingId and self.FColor, so self must be assigned
 * before they run.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Fish_jianci : FishComFunc
{
    /// <summary>
    /// The owning fish. Its death, pathFish, sortingId and FColor values gate or drive everything
    /// below.
    /// </summary>
    public BaseFish self;

    public SpriteRenderer leftFin, rightFin, body, ci, eyeWhite, leftEyePoint, rightEyePoint, eyelid;
    public Transform leftFinNode, rightFinNode, ciNode, leftEyeNode, rightEyeNode, changBigAnimNode;

    /// <summary>
    /// Stays false until EnterGameInit, so the grow timer does not advance before the fish enters
    /// the game.
    /// </summary>
    private bool update = false;
    /// <summary>
    /// timer counts seconds since the last grow pulse, and rate is how many seconds to wait before
    /// the next one.
    /// </summary>
    private float timer, rate;
    /// <summary>
    /// Body alpha at the peak of each grow pulse.
    /// </summary>
    private float fadeFactor = 0.5f;
    private Tweener twChangeBig;
    private Tweener twFade;

    private void Start()
    {
        SwingLoop(leftFinNode, -15, 15, 0.25f);
        // Passing the limits in swapped order makes the right fin turn to -15 first while the left
        // turns to +15, so the two fins mirror each other.
        SwingLoop(rightFinNode, 15, -15, 0.25f);
        CiScaleLoop();
        EyeLoop();
    }

    private void Update()
    {
        if (!update) return;
        // This check only stops new grow pulses; the looping tweens started in Start are not
        // touched here.
        if (self.death) return;

        UpdateChangeBig();
    }

    private void SetSortingLayer()
    {
        // Base orders run fins 0, body 1, spike 2, eye white 3, pupils 4 and eyelid 5, so the fins
        // draw behind the body and the eyelid draws over everything.
        leftFin.sortingOrder = 0;
        rightFin.sortingOrder = 0;
        body.sortingOrder = 1;
        ci.sortingOrder = 2;
        eyeWhite.sortingOrder = 3;
        leftEyePoint.sortingOrder = 4;
        rightEyePoint.sortingOrder = 4;
        eyelid.sortingOrder = 5;
    }

    public override void SettingSortLayer()
    {
        // Resetting to the base orders first keeps repeated calls from piling up offsets; with
        // sortingId 100 the fins end at 100 and the eyelid at 105 on every call.
        SetSortingLayer();

        leftFin.sortingOrder += self.sortingId;
        rightFin.sortingOrder += self.sortingId;
        body.sortingOrder += self.sortingId;
        ci.sortingOrder += self.sortingId;
        eyeWhite.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
        eyelid.sortingOrder += self.sortingId;
    }

    public override void ChangeColor()
    {
        // Empty leaves all current sprites in place, and in every case the two pupils keep their
        // sprites because only six renderers are swapped.
        switch (self.FColor)
        {
            case FishColor.Empty:
                break;
            case FishColor.Red:
                leftFin.sprite = ResRefMgr.Instance.jianciRed[0];
                rightFin.sprite = ResRefMgr.Instance.jianciRed[1];
                ci.sprite = ResRefMgr.Instance.jianciRed[3];
                eyeWhite.sprite = ResRefMgr.Instance.jianciRed[4];
                eyelid.sprite = ResRefMgr.Instance.jianciRed[5];
                body.sprite = ResRefMgr.Instance.jianciRed[6];
                break;

            case FishColor.Pink:
                leftFin.sprite = ResRefMgr.Instance.jianciPink[0];
                rightFin.sprite = ResRefMgr.Instance.jianciPink[1];
                ci.sprite = ResRefMgr.Instance.jianciPink[3];
                eyeWhite.sprite = ResRefMgr.Instance.jianciPink[4];
                eyelid.sprite = ResRefMgr.Instance.jianciPink[5];
                body.sprite = ResRefMgr.Instance.jianciPink[6];
                break;

            case FishColor.BrightPurple:
                leftFin.sprite = ResRefMgr.Instance.jianciBrightPurple[0];
                rightFin.sprite = ResRefMgr.Instance.jianciBrightPurple[1];
                ci.sprite = ResRefMgr.Instance.jianciBrightPurple[3];
                eyeWhite.sprite = ResRefMgr.Instance.jianciBrightPurple[4];
                eyelid.sprite = ResRefMgr.Instance.jianciBrightPurple[5];
                body.sprite = ResRefMgr.Instance.jianciBrightPurple[6];
                break;

            case FishColor.Purple:
                leftFin.sprite = ResRefMgr.Instance.jianciPurple[0];
                rightFin.sprite = ResRefMgr.Instance.jianciPurple[1];
                ci.sprite = ResRefMgr.Instance.jianciPurple[3];
                eyeWhite.sprite = ResRefMgr.Instance.jianciPurple[4];
                eyelid.sprite = ResRefMgr.Instance.jianciPurple[5];
                body.sprite = ResRefMgr.Instance.jianciPurple[6];
                break;

            case FishColor.DarkPurple:
                leftFin.sprite = ResRefMgr.Instance.jianciDarkPurple[0];
                rightFin.sprite = ResRefMgr.Instance.jianciDarkPurple[1];
                ci.sprite = ResRefMgr.Instance.jianciDarkPurple[3];
                eyeWhite.sprite = ResRefMgr.Instance.jianciDarkPurple[4];
                eyelid.sprite = ResRefMgr.Instance.jianciDarkPurple[5];
                body.sprite = ResRefMgr.Instance.jianciDarkPurple[6];
                break;

            case FishColor.Blue:
                leftFin.sprite = ResRefMgr.Instance.jianciBlue[0];
                rightFin.sprite = ResRefMgr.Instance.jianciBlue[1];
                ci.sprite = ResRefMgr.Instance.jianciBlue[3];
                eyeWhite.sprite = ResRefMgr.Instance.jianciBlue[4];
                eyelid.sprite = ResRefMgr.Instance.jianciBlue[5];
                body.sprite = ResRefMgr.Instance.jianciBlue[6];
                break;

            case FishColor.Cyan:
                leftFin.sprite = ResRefMgr.Instance.jianciCyan[0];
                rightFin.sprite = ResRefMgr.Instance.jianciCyan[1];
                ci.sprite = ResRefMgr.Instance.jianciCyan[3];
                eyeWhite.sprite = ResRefMgr.Instance.jianciCyan[4];
                eyelid.sprite = ResRefMgr.Instance.jianciCyan[5];
                body.sprite = ResRefMgr.Instance.jianciCyan[6];
                break;

            case FishColor.Green:
                leftFin.sprite = ResRefMgr.Instance.jianciGreen[0];
                rightFin.sprite = ResRefMgr.Instance.jianciGreen[1];
                ci.sprite = ResRefMgr.Instance.jianciGreen[3];
                eyeWhite.sprite = ResRefMgr.Instance.jianciGreen[4];
                eyelid.sprite = ResRefMgr.Instance.jianciGreen[5];
                body.sprite = ResRefMgr.Instance.jianciGreen[6];
                break;

            case FishColor.Yellow:
                leftFin.sprite = ResRefMgr.Instance.jianciYellow[0];
                rightFin.sprite = ResRefMgr.Instance.jianciYellow[1];
                ci.sprite = ResRefMgr.Instance.jianciYellow[3];
                eyeWhite.sprite = ResRefMgr.Instance.jianciYellow[4];
                eyelid.sprite = ResRefMgr.Instance.jianciYellow[5];
                body.sprite = ResRefMgr.Instance.jianciYellow[6];
                break;
        }
    }

    // 摆动动画循环
    private void SwingLoop(Transform tran, int minAngle, int maxAngle, float loopTime)
    {
        Sequence seq = DOTween.Sequence();

        // One cycle lasts 4 × loopTime: out to maxAngle, across to minAngle in twice the time,
        // then back to rest. With ±15 and 0.25 the fin turns 15° in 0.25 s and 30° in 0.5 s, a
        // steady 60° per second over a 1 s cycle.
        seq.Append(tran.DOLocalRotate(Vector3.forward * maxAngle, loopTime).SetEase(Ease.Linear));
        seq.Append(tran.DOLocalRotate(Vector3.forward * minAngle, loopTime * 2).SetEase(Ease.Linear));
        // Ending at zero means each restarted cycle begins where the last one ended, provided the
        // node rests at zero rotation.
        seq.Append(tran.DOLocalRotate(Vector3.zero, loopTime).SetEase(Ease.Linear));

        seq.SetLoops(-1, LoopType.Restart);
    }

    // 刺的缩放动画循环
    private void CiScaleLoop()
    {
        // Scales to 0.9 over 0.5 s and back again, a 1 s pulse.
        ciNode.DOScale(0.9f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    // 眼睛左右移动循环
    private void EyeLoop()
    {
        // The eyes move to local x -0.25 and 0.25 with y and z at 0, then return over the same 0.5
        // s, so they sway apart and together.
        leftEyeNode.DOLocalMove(new Vector3(-0.25f, 0), 0.5f).SetLoops(-1, LoopType.Yoyo);
        rightEyeNode.DOLocalMove(new Vector3(0.25f, 0), 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    // 变大动画
    private void UpdateChangeBig()
    {
        // 寻路鱼无此动画
        if (self.pathFish) return;

        timer += Time.deltaTime;

        if (timer >= rate)
        {
            // Resetting to 0 drops any overshoot, so the next interval counts from the frame that
            // fired.
            timer = 0;
            // Later intervals are drawn from 4 to 8 s, which is longer than the first delay of 2
            // to 6 s.
            rate = UnityEngine.Random.Range(4f, 8f);
            ChangeBig();
        }
    }

    private void ChangeBig()
    {
        // Both tweens are made together, so twFade is set whenever twChangeBig is; the pair is reused
        // instead of rebuilt.
        if (twChangeBig != null)
        {
            twChangeBig.Restart();
            twFade.Restart();
        }
        else
        {
            // Ease.Flash with 2 as the flash count takes the scale out to 1.5 and back to its
            // start within the 1 s. SetAutoKill(false) keeps the tween alive after it completes so
            // that Restart can replay it.
            twChangeBig = changBigAnimNode.DOScale(1.5f, 1f).SetEase(Ease.Flash, 2f).SetAutoKill(false);
            FadeAnimation();
        }
    }

    private void FadeAnimation()
    {
        // Uses the same duration and ease as the scale tween, so the body dims to alpha 0.5 and
        // recovers in step with the growth.
        twFade = body.DOFade(fadeFactor, 1f).SetEase(Ease.Flash, 2f).SetAutoKill(false);
    }

    public override void EnterGameInit()
    {
        update = true;

        // The first grow pulse comes 2 to 6 s after the fish enters the game.
        rate = UnityEngine.Random.Range(2f, 6f);
    }
}
