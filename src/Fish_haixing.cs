/*
 * Animates a haixing fish made of seven SpriteRenderers: an endless body sway started in Start,
 * colour sprites chosen by self.FColor, layered sorting orders and an eyelid blink. The blink runs
 * only after EnterGameInit sets the update flag, and it stops being triggered once self.death is
 * true. UpdateWink waits a random 2 to 5 seconds between blinks. Wink then replays a single
 * reusable sequence that fades both eyelids in and back out.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Starfish: a body sway plus eyelid blinks at random intervals once play begins.
/// </summary>
public class Fish_haixing : FishComFunc
{
    public BaseFish self;
    public SpriteRenderer body;
    public SpriteRenderer leftEyeBottom;
    public SpriteRenderer rightEyeBottom;
    public SpriteRenderer leftEyePoint;
    public SpriteRenderer rightEyePoint;
    public SpriteRenderer leftEyelid;
    public SpriteRenderer rightEyelid;
    /// <summary>
    /// Rotated by the endless sway started in Start.
    /// </summary>
    public Transform bodyNode;
    bool update;
    /// <summary>
    /// Created on the first blink and kept with SetAutoKill(false) so later blinks restart it.
    /// </summary>
    Sequence seqWink;
    float timer = 0f;
    float waitTime = 2f;
    /// <summary>
    /// Length of one blink; 0.4 s fits well inside the 2-second minimum gap.
    /// </summary>
    float winkTime = 0.4f;
    void Start()
    {
        // Sways to -5 degrees, across to +5 and back to 0, taking 2 seconds per cycle (4 × 0.5).
        SwingLoop(bodyNode, 5, -5, 0.5f);
    }
    // Update is called once per frame
    void Update()
    {
        // A dead fish stops triggering blinks; the sway continues.
        if (self.death) return;
        if (!update)return;
        UpdateWink();
    }
    /// <summary>
    /// Base order: body at the back, then eye bottoms, then eye points, with eyelids on top so a
    /// visible lid covers the point.
    /// </summary>
    void SetSortingLayer()
    {
        body.sortingOrder = 0;
        leftEyeBottom.sortingOrder = 1;
        rightEyeBottom.sortingOrder = 1;
        leftEyePoint.sortingOrder = 2;
        rightEyePoint.sortingOrder = 2;
        leftEyelid.sortingOrder = 3;
        rightEyelid.sortingOrder = 3;
       

    }

    /// <summary>
    /// Base orders are reset before sortingId is added, so calls do not accumulate; with sortingId
    /// 5 the four layers become 5, 6, 7 and 8.
    /// </summary>
    public override void SettingSortLayer()
    {
        SetSortingLayer();
        body.sortingOrder += self.sortingId;
        leftEyeBottom.sortingOrder += self.sortingId;
        rightEyeBottom.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
        leftEyelid.sortingOrder += self.sortingId;
        rightEyelid.sortingOrder += self.sortingId;
    }

    /// <summary>
    /// Colour arrays share a five-entry layout: 0 body, 1 and 2 eye bottoms, 3 and 4 eyelids. Eye
    /// points are not recoloured, and unlisted colours leave every sprite unchanged.
    /// </summary>
    public override void ChangeColor()
    {
        switch (self.FColor)
        {
            case FishColor.Red:
                body.sprite = ResRefMgr.Instance.haixingRed[0];
                leftEyeBottom.sprite = ResRefMgr.Instance.haixingRed[1];
                rightEyeBottom.sprite = ResRefMgr.Instance.haixingRed[2];
                leftEyelid.sprite = ResRefMgr.Instance.haixingRed[3];
                rightEyelid.sprite = ResRefMgr.Instance.haixingRed[4];
                break;
            case FishColor.Pink:
                body.sprite = ResRefMgr.Instance.haixingPink[0];
                leftEyeBottom.sprite = ResRefMgr.Instance.haixingPink[1];
                rightEyeBottom.sprite = ResRefMgr.Instance.haixingPink[2];
                leftEyelid.sprite = ResRefMgr.Instance.haixingPink[3];
                rightEyelid.sprite = ResRefMgr.Instance.haixingPink[4];
                break;
            case FishColor.BrightPurple:
                body.sprite = ResRefMgr.Instance.haixingBrightPurple[0];
                leftEyeBottom.sprite = ResRefMgr.Instance.haixingBrightPurple[1];
                rightEyeBottom.sprite = ResRefMgr.Instance.haixingBrightPurple[2];
                leftEyelid.sprite = ResRefMgr.Instance.haixingBrightPurple[3];
                rightEyelid.sprite = ResRefMgr.Instance.haixingBrightPurple[4];
                break;
            case FishColor.Purple:
                body.sprite = ResRefMgr.Instance.haixingPurple[0];
                leftEyeBottom.sprite = ResRefMgr.Instance.haixingPurple[1];
                rightEyeBottom.sprite = ResRefMgr.Instance.haixingPurple[2];
                leftEyelid.sprite = ResRefMgr.Instance.haixingPurple[3];
                rightEyelid.sprite = ResRefMgr.Instance.haixingPurple[4];
                break;
            case FishColor.DarkPurple:
                body.sprite = ResRefMgr.Instance.haixingDarkPurple[0];
                leftEyeBottom.sprite = ResRefMgr.Instance.haixingDarkPurple[1];
                rightEyeBottom.sprite = ResRefMgr.Instance.haixingDarkPurple[2];
                leftEyelid.sprite = ResRefMgr.Instance.haixingDarkPurple[3];
                rightEyelid.sprite = ResRefMgr.Instance.haixingDarkPurple[4];
                break;
            case FishColor.Blue:
                body.sprite = ResRefMgr.Instance.haixingBlue[0];
                leftEyeBottom.sprite = ResRefMgr.Instance.haixingBlue[1];
                rightEyeBottom.sprite = ResRefMgr.Instance.haixingBlue[2];
                leftEyelid.sprite = ResRefMgr.Instance.haixingBlue[3];
                rightEyelid.sprite = ResRefMgr.Instance.haixingBlue[4];
                break;
            case FishColor.Cyan:
                body.sprite = ResRefMgr.Instance.haixingCyan[0];
                leftEyeBottom.sprite = ResRefMgr.Instance.haixingCyan[1];
                rightEyeBottom.sprite = ResRefMgr.Instance.haixingCyan[2];
                leftEyelid.sprite = ResRefMgr.Instance.haixingCyan[3];
                rightEyelid.sprite = ResRefMgr.Instance.haixingCyan[4];
                break;
            case FishColor.Green:
                body.sprite = ResRefMgr.Instance.haixingGreen[0];
                leftEyeBottom.sprite = ResRefMgr.Instance.haixingGreen[1];
                rightEyeBottom.sprite = ResRefMgr.Instance.haixingGreen[2];
                leftEyelid.sprite = ResRefMgr.Instance.haixingGreen[3];
                rightEyelid.sprite = ResRefMgr.Instance.haixingGreen[4];
                break;
            case FishColor.Yellow:
                body.sprite = ResRefMgr.Instance.haixingYellow[0];
                leftEyeBottom.sprite = ResRefMgr.Instance.haixingYellow[1];
                rightEyeBottom.sprite = ResRefMgr.Instance.haixingYellow[2];
                leftEyelid.sprite = ResRefMgr.Instance.haixingYellow[3];
                rightEyelid.sprite = ResRefMgr.Instance.haixingYellow[4];
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// When the accumulated time reaches waitTime, the timer resets to zero, the next gap is picked
    /// between 2 and 5 seconds, and a blink starts.
    /// </summary>
    private void UpdateWink()
    {
        timer += Time.deltaTime;
        if (timer >= waitTime)
        {
            timer = 0;
            waitTime = Random.Range(2f, 5f);
            Wink();
        }
    }

    /// <summary>
    /// Both lids fade toward alpha 1 over winkTime in parallel via Insert at 0. Ease.Flash with a
    /// count of 2 is an even number of flashes, so the alpha returns to its starting value by the
    /// end of the 0.4 s.
    /// </summary>
    void Wink()
    {
        if (seqWink != null)
        {
            // Replays from the start; the sequence is still alive because auto-kill is off.
            seqWink.Restart();
        }
        else
        {
            seqWink = DOTween.Sequence();
            seqWink.Append(
            leftEyelid.DOFade(1, winkTime).SetEase(Ease.Flash, 2)
            ).Insert(0,
            rightEyelid.DOFade(1, winkTime).SetEase(Ease.Flash, 2)
            ).SetAutoKill(false);
        }

    }

    /// <summary>
    /// Endless Z rotation: to maxAngle over loopTime, to minAngle over twice that, then back to
    /// zero over loopTime; each cycle is 4 × loopTime.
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
    /// Enables blinking, with the first blink coming after a fresh 2–5 s delay instead of the
    /// default 2.
    /// </summary>
    public override void EnterGameInit()
    {
        update = true;
        waitTime = Random.Range(2f, 5f);
    }
}
