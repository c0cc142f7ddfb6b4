/*
 * Animates a crab-shaped fish built from separate sprites and keeps its layering and colour in
 * step with the BaseFish in self. Start launches endless DOTween loops that swing both claws and
 * both paws, and Update makes the eyelid blink at random intervals until self.death is set.
 * SettingSortLayer stacks all sprites above self.sortingId, ChangeColor swaps every part's sprite
 * for the palette of self.FColor, and CollisionEffect attaches a pooled effect to the crab. The
 * sprite, claw and paw references are assigned from outside and must be set before Start runs.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 螃蟹
/// </summary>
public class Fish_pangxie : FishComFunc
{

    public BaseFish self;

    public SpriteRenderer body;
    public SpriteRenderer leftPaw;
    public SpriteRenderer rightPaw;
    public SpriteRenderer leftOpenClaw;
    public SpriteRenderer leftCloseClaw;
    public SpriteRenderer rightOpenClaw;
    public SpriteRenderer rightCloseClaw;

    public SpriteRenderer eyeWrite;
    public SpriteRenderer leftEyePoint;
    public SpriteRenderer rightEyePoint;
    public SpriteRenderer eyelid;
    public Transform leftClaw;
    public Transform rightClaw;
    public Transform leftPawNode;
    public Transform rightPawNode;

    /// <summary>
    /// Holds the transform of the most recently spawned collision effect; each call to
    /// CollisionEffect overwrites it.
    /// </summary>
    Transform ps;
    /// <summary>
    /// timer counts seconds since the last blink, and rate is the wait before the next one. It
    /// starts at 2, so the first blink comes about two seconds after the object begins updating.
    /// </summary>
    float timer;
    float rate = 2;
    /// <summary>
    /// Used for the eyelid fade and also for the final return-to-zero step of the paw loop.
    /// </summary>
    float time = 0.5f;
    float clawTime = 0.5f;//钳子动画速率
    float pawTime = 0.5f;//爪子动画速率
    /// <summary>
    /// Created on the first blink and reused afterwards, so only one eyelid tween ever exists per
    /// crab.
    /// </summary>
    Tweener twWink;

    /// <summary>
    /// Each part gets its own infinite sequence, so claws and paws animate independently of the
    /// blink timer. The left and right angles are mirrored so the two sides swing opposite ways.
    /// </summary>
    private void Start()
    {
        ClawAnimationLoop(leftClaw, -10, 30, leftCloseClaw.gameObject);
        ClawAnimationLoop(rightClaw, 10, -30, rightCloseClaw.gameObject);
        PawAnimationLoop(leftPawNode, -10, 10);
        PawAnimationLoop(rightPawNode, 10, -10);
    }

    private void Update()
    {
        UpdateWink();
    }

    void SetSortingLayer()
    {
        // Base draw order from back to front: paws and open claws, closed claws, body, eye white,
        // pupils, eyelid.
        leftPaw.sortingOrder = 0;
        rightPaw.sortingOrder = 0;
        leftOpenClaw.sortingOrder = 0;
        rightOpenClaw.sortingOrder = 0;

        leftCloseClaw.sortingOrder = 1;
        rightCloseClaw.sortingOrder = 1;

        body.sortingOrder = 2;

        eyeWrite.sortingOrder = 3;
        leftEyePoint.sortingOrder = 4;
        rightEyePoint.sortingOrder = 4;
        eyelid.sortingOrder = 5;
    }

    /// <summary>
    /// Resetting to the base orders before adding the offset keeps repeated calls from piling up.
    /// For example, with sortingId 10 the paws and open claws land on 10, the closed claws on 11,
    /// the body on 12, and the eyelid on 15.
    /// </summary>
    public override void SettingSortLayer()
    {
        SetSortingLayer();
        leftPaw.sortingOrder += self.sortingId;
        rightPaw.sortingOrder += self.sortingId;
        leftOpenClaw.sortingOrder += self.sortingId;
        rightOpenClaw.sortingOrder += self.sortingId;

        leftCloseClaw.sortingOrder += self.sortingId;
        rightCloseClaw.sortingOrder += self.sortingId;

        body.sortingOrder += self.sortingId;

        eyeWrite.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
        eyelid.sortingOrder += self.sortingId;
    }

    /// <summary>
    /// Every colour array is indexed the same way: 0 body, 1–2 paws, 3–4 open claws, 5–6 closed
    /// claws, 7 eye white, 8 eyelid. Each array therefore needs at least nine entries. The pupils
    /// are never recoloured, and any colour without a case leaves the current sprites as they are.
    /// </summary>
    public override void ChangeColor()
    {
        switch (self.FColor)
        {
            case FishColor.Red:
                leftPaw.sprite = ResRefMgr.Instance.pangxieRed[1];
                rightPaw.sprite = ResRefMgr.Instance.pangxieRed[2];
                leftOpenClaw.sprite = ResRefMgr.Instance.pangxieRed[3];
                rightOpenClaw.sprite = ResRefMgr.Instance.pangxieRed[4];
                leftCloseClaw.sprite = ResRefMgr.Instance.pangxieRed[5];
                rightCloseClaw.sprite = ResRefMgr.Instance.pangxieRed[6];
                body.sprite = ResRefMgr.Instance.pangxieRed[0];
                eyeWrite.sprite = ResRefMgr.Instance.pangxieRed[7];
                eyelid.sprite= ResRefMgr.Instance.pangxieRed[8];
                break;
            case FishColor.Pink:
                leftPaw.sprite = ResRefMgr.Instance.pangxiePink[1];
                rightPaw.sprite = ResRefMgr.Instance.pangxiePink[2];
                leftOpenClaw.sprite = ResRefMgr.Instance.pangxiePink[3];
                rightOpenClaw.sprite = ResRefMgr.Instance.pangxiePink[4];
                leftCloseClaw.sprite = ResRefMgr.Instance.pangxiePink[5];
                rightCloseClaw.sprite = ResRefMgr.Instance.pangxiePink[6];
                body.sprite = ResRefMgr.Instance.pangxiePink[0];
                eyeWrite.sprite = ResRefMgr.Instance.pangxiePink[7];
                eyelid.sprite = ResRefMgr.Instance.pangxiePink[8];
                break;
            case FishColor.BrightPurple:
                leftPaw.sprite = ResRefMgr.Instance.pangxieBrightPurple[1];
                rightPaw.sprite = ResRefMgr.Instance.pangxieBrightPurple[2];
                leftOpenClaw.sprite = ResRefMgr.Instance.pangxieBrightPurple[3];
                rightOpenClaw.sprite = ResRefMgr.Instance.pangxieBrightPurple[4];
                leftCloseClaw.sprite = ResRefMgr.Instance.pangxieBrightPurple[5];
                rightCloseClaw.sprite = ResRefMgr.Instance.pangxieBrightPurple[6];
                body.sprite = ResRefMgr.Instance.pangxieBrightPurple[0];
                eyeWrite.sprite = ResRefMgr.Instance.pangxieBrightPurple[7];
                eyelid.sprite = ResRefMgr.Instance.pangxieBrightPurple[8];
                break;

            case FishColor.Purple:
                leftPaw.sprite = ResRefMgr.Instance.pangxiePurple[1];
                rightPaw.sprite = ResRefMgr.Instance.pangxiePurple[2];
                leftOpenClaw.sprite = ResRefMgr.Instance.pangxiePurple[3];
                rightOpenClaw.sprite = ResRefMgr.Instance.pangxiePurple[4];
                leftCloseClaw.sprite = ResRefMgr.Instance.pangxiePurple[5];
                rightCloseClaw.sprite = ResRefMgr.Instance.pangxiePurple[6];
                body.sprite = ResRefMgr.Instance.pangxiePurple[0];
                eyeWrite.sprite = ResRefMgr.Instance.pangxiePurple[7];
                eyelid.sprite = ResRefMgr.Instance.pangxiePurple[8];
                break;

            case FishColor.DarkPurple:
                leftPaw.sprite = ResRefMgr.Instance.pangxieDarkPurple[1];
                rightPaw.sprite = ResRefMgr.Instance.pangxieDarkPurple[2];
                leftOpenClaw.sprite = ResRefMgr.Instance.pangxieDarkPurple[3];
                rightOpenClaw.sprite = ResRefMgr.Instance.pangxieDarkPurple[4];
                leftCloseClaw.sprite = ResRefMgr.Instance.pangxieDarkPurple[5];
                rightCloseClaw.sprite = ResRefMgr.Instance.pangxieDarkPurple[6];
                body.sprite = ResRefMgr.Instance.pangxieDarkPurple[0];
                eyeWrite.sprite = ResRefMgr.Instance.pangxieDarkPurple[7];
                eyelid.sprite = ResRefMgr.Instance.pangxieDarkPurple[8];
                break;

            case FishColor.Blue:
                leftPaw.sprite = ResRefMgr.Instance.pangxieBlue[1];
                rightPaw.sprite = ResRefMgr.Instance.pangxieBlue[2];
                leftOpenClaw.sprite = ResRefMgr.Instance.pangxieBlue[3];
                rightOpenClaw.sprite = ResRefMgr.Instance.pangxieBlue[4];
                leftCloseClaw.sprite = ResRefMgr.Instance.pangxieBlue[5];
                rightCloseClaw.sprite = ResRefMgr.Instance.pangxieBlue[6];
                body.sprite = ResRefMgr.Instance.pangxieBlue[0];
                eyeWrite.sprite = ResRefMgr.Instance.pangxieBlue[7];
                eyelid.sprite = ResRefMgr.Instance.pangxieBlue[8];
                break;
            case FishColor.Cyan:
                leftPaw.sprite = ResRefMgr.Instance.pangxieCyan[1];
                rightPaw.sprite = ResRefMgr.Instance.pangxieCyan[2];
                leftOpenClaw.sprite = ResRefMgr.Instance.pangxieCyan[3];
                rightOpenClaw.sprite = ResRefMgr.Instance.pangxieCyan[4];
                leftCloseClaw.sprite = ResRefMgr.Instance.pangxieCyan[5];
                rightCloseClaw.sprite = ResRefMgr.Instance.pangxieCyan[6];
                body.sprite = ResRefMgr.Instance.pangxieCyan[0];
                eyeWrite.sprite = ResRefMgr.Instance.pangxieCyan[7];
                eyelid.sprite = ResRefMgr.Instance.pangxieCyan[8];
                break;
            case FishColor.Green:
                leftPaw.sprite = ResRefMgr.Instance.pangxieGreen[1];
                rightPaw.sprite = ResRefMgr.Instance.pangxieGreen[2];
                leftOpenClaw.sprite = ResRefMgr.Instance.pangxieGreen[3];
                rightOpenClaw.sprite = ResRefMgr.Instance.pangxieGreen[4];
                leftCloseClaw.sprite = ResRefMgr.Instance.pangxieGreen[5];
                rightCloseClaw.sprite = ResRefMgr.Instance.pangxieGreen[6];
                body.sprite = ResRefMgr.Instance.pangxieGreen[0];
                eyeWrite.sprite = ResRefMgr.Instance.pangxieGreen[7];
                eyelid.sprite = ResRefMgr.Instance.pangxieGreen[8];
                break;
            case FishColor.Yellow:
                leftPaw.sprite = ResRefMgr.Instance.pangxieYellow[1];
                rightPaw.sprite = ResRefMgr.Instance.pangxieYellow[2];
                leftOpenClaw.sprite = ResRefMgr.Instance.pangxieYellow[3];
                rightOpenClaw.sprite = ResRefMgr.Instance.pangxieYellow[4];
                leftCloseClaw.sprite = ResRefMgr.Instance.pangxieYellow[5];
                rightCloseClaw.sprite = ResRefMgr.Instance.pangxieYellow[6];
                body.sprite = ResRefMgr.Instance.pangxieYellow[0];
                eyeWrite.sprite = ResRefMgr.Instance.pangxieYellow[7];
                eyelid.sprite = ResRefMgr.Instance.pangxieYellow[8];
                break;
            default:
                break;
        }
    }

    public void CollisionEffect()
    {
        // The effect is parented to the crab and placed at its local origin, so it follows the
        // crab as it moves.
        ps = GamePool.SpawnCollisionEffect(this).transform;
        ps.SetParent(this.transform);
        ps.localPosition = Vector3.zero;
    }

    private void UpdateWink()
    {
        // Dead crabs stop blinking, and the timer stays frozen while dead.
        if (self.death) return;
        timer += Time.deltaTime;
        if (timer >= rate)
        {
            timer = 0;
            // Each blink picks a fresh random interval between 2 and 5 seconds, so blinks are
            // irregular rather than periodic.
            rate = Random.Range(2f, 5f);
            EyeAnimation();
        }
    }

    void EyeAnimation()
    {
        // SetAutoKill(false) keeps the tween alive after it completes, so Restart can replay it.
        // Without it, the tween would be killed and later blinks would do nothing. DOFade captures
        // the eyelid's alpha at creation as the start value. Ease.Flash with overshoot 2 flashes
        // twice, which ends the fade back on that starting alpha.
        if (twWink != null)
            twWink.Restart();
        else
            twWink = eyelid.DOFade(1, time).SetEase(Ease.Flash, 2).SetAutoKill(false);
    }

    /// <summary>
    /// One cycle lasts 2 seconds with clawTime 0.5. The claw swings to maxAngle in 0.5 s, then the
    /// closed-claw sprite is shown. It sweeps to minAngle in 1 s, the closed claw is hidden again,
    /// and it returns to zero in 0.5 s. LoopType.Restart then repeats the cycle forever.
    /// </summary>
    void ClawAnimationLoop(Transform Claw, int minAngle, int maxAngle, GameObject closeClaw)
    {
        Sequence clawTween = DOTween.Sequence();
        clawTween.Append(Claw.DOLocalRotate(Vector3.forward * maxAngle, clawTime, RotateMode.Fast).SetEase(Ease.Linear)).AppendCallback(() =>
          {
              closeClaw.SetActive(true);
          }).Append(Claw.DOLocalRotate(Vector3.forward * minAngle, clawTime * 2, RotateMode.Fast).SetEase(Ease.Linear)).AppendCallback(() =>
          {
              closeClaw.SetActive(false);
          }).Append(Claw.DOLocalRotate(Vector3.zero, clawTime, RotateMode.Fast).SetEase(Ease.Linear)).SetLoops(-1, LoopType.Restart);
    }

    /// <summary>
    /// Same swing pattern as the claws but without sprite toggling. With both durations at 0.5 the
    /// paw reaches maxAngle after 0.5 s, minAngle after 1.5 s, and rest after 2 s, before looping.
    /// </summary>
    void PawAnimationLoop(Transform paw, int minAngle, int maxAngle)
    {
        Sequence pawTween = DOTween.Sequence();
        pawTween.Append(paw.DOLocalRotate(Vector3.forward * maxAngle, pawTime, RotateMode.Fast).SetEase(Ease.Linear)).Append(paw.DOLocalRotate(Vector3.forward * minAngle, pawTime * 2, RotateMode.Fast).SetEase(Ease.Linear)).Append(paw.DOLocalRotate(Vector3.zero, time, RotateMode.Fast).SetEase(Ease.Linear)).SetLoops(-1, LoopType.Restart);
    }
}
