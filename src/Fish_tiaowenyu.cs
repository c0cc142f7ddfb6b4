/*
 * Animates a layered sprite fish that raises a coloured protective cover from time to time. Start
 * begins endless fin and tail swings, ChangeColor and SettingSortLayer set sprites and draw order,
 * and EnterGameInit turns on per-frame work and seeds the cover timers. While the fish is alive,
 * each frame runs UpdateCover and then UpdateWink. UpdateCover alternates between waiting to open
 * and waiting to close, and UpdateWink blinks the eyelid at random intervals. Path fish blink but
 * never show the cover.
 */
using System;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class Fish_tiaowenyu : FishComFunc
{
    /// <summary>
    /// Shared fish state read here: death, sortingId, FColor and pathFish.
    /// </summary>
    public BaseFish self;
    //魚鰭
    public SpriteRenderer leftFin;
    public SpriteRenderer rightFin;

    //尾鰭
    public SpriteRenderer tail;
    //身體
    public SpriteRenderer body;
    //眼白
    public SpriteRenderer eyeWhite;
    //左眼
    public SpriteRenderer leftEyePoint;
    //右眼
    public SpriteRenderer rightEyePoint;
    //眼瞼
    public SpriteRenderer eyelid;

    public Transform leftFinNode;
    public Transform rightFinNode;
    public Transform tailNode;

    /// <summary>
    /// This renderer is tinted by GetColor and faded out on close; protectedCoverNode is the object
    /// that is scaled in and switched on or off.
    /// </summary>
    public SpriteRenderer protectedCover;
    public Transform protectedCoverNode;


    #region 眨眼
    //狀態(睁眼/眨眼)
    private bool update;
    //眨眼時間
    private float winkTime = 0.4f;
    private Tweener twWink;
    //等待時間
    private float waiteTime = 1f;
    private float timer = 0f;

    /// <summary>
    /// Time spent closed; it advances only while openCover is false and opens the cover on reaching
    /// openRate.
    /// </summary>
    private float openTimer = 0f;
    /// <summary>
    /// Seconds the cover stays closed before the next open: 2 to 5 for the first, set in
    /// EnterGameInit, then 4 to 8, rolled each time the cover opens.
    /// </summary>
    private float openRate = 0f;
    /// <summary>
    /// True while the cover is up; it selects which timer UpdateCover advances.
    /// </summary>
    private bool openCover = false;
    /// <summary>
    /// Time spent open; it closes the cover on reaching closeRate.
    /// </summary>
    private float closeTimer = 0f;
    /// <summary>
    /// Seconds the cover stays up, fixed at 4 by EnterGameInit and 0 before that call.
    /// </summary>
    private float closeRate = 0f;


    #endregion

    void Start()
    {
        // Fins reach 40° one way and 15° the other, mirrored between left and right, on a 2 s
        // cycle; the tail's 0.25 s steps give a 1 s cycle.
        SwingLoop(leftFinNode, -15, 40, 0.5f);
        SwingLoop(rightFinNode, 15, -40, 0.5f);
        SwingLoop(tailNode, -15, 15, 0.25f);
    }

    void Update()
    {
        // Off until EnterGameInit; if UpdateCover ran before that, openRate would still be 0 and
        // the cover would open on the first frame.
        if (!update)
            return;
        if (self.death)
            return;
        UpdateCover();
        UpdateWink();
    }


    /// <summary>
    /// Base draw order, with fins and tail lowest and the cover at 5, above the eyelid, so the
    /// cover draws over the whole fish.
    /// </summary>
    void SetSortingLayer()
    {
        leftFin.sortingOrder = 0;
        rightFin.sortingOrder = 0;
        tail.sortingOrder = 0;
        body.sortingOrder = 1;
        eyeWhite.sortingOrder = 2;
        leftEyePoint.sortingOrder = 3;
        rightEyePoint.sortingOrder = 3;
        eyelid.sortingOrder = 4;
        protectedCover.sortingOrder = 5;
    }

    public override void SettingSortLayer()
    {
        // Reapplying the base orders first keeps repeated calls from adding sortingId more than
        // once.
        SetSortingLayer();
        leftFin.sortingOrder += self.sortingId;
        rightFin.sortingOrder += self.sortingId;
        tail.sortingOrder += self.sortingId;

        body.sortingOrder += self.sortingId;
        eyeWhite.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
        eyelid.sortingOrder += self.sortingId;
        protectedCover.sortingOrder += self.sortingId;
    }

    public override void ChangeColor()
    {
        // The slots here are 0 body, 1 left fin, 2 right fin, 3 tail, 4 eyelid, 5 eye white, so
        // each array needs six entries. The pupils and the cover keep their sprites, and Empty
        // changes nothing.
        switch (self.FColor)
        {
            case FishColor.Empty:
                break;
            case FishColor.Red:
                body.sprite = ResRefMgr.Instance.tiaowenyuRed[0];
                leftFin.sprite = ResRefMgr.Instance.tiaowenyuRed[1];
                rightFin.sprite = ResRefMgr.Instance.tiaowenyuRed[2];
                tail.sprite = ResRefMgr.Instance.tiaowenyuRed[3];
                eyelid.sprite = ResRefMgr.Instance.tiaowenyuRed[4];
                eyeWhite.sprite = ResRefMgr.Instance.tiaowenyuRed[5];
                break;
            case FishColor.Pink:
                body.sprite = ResRefMgr.Instance.tiaowenyuPink[0];
                leftFin.sprite = ResRefMgr.Instance.tiaowenyuPink[1];
                rightFin.sprite = ResRefMgr.Instance.tiaowenyuPink[2];
                tail.sprite = ResRefMgr.Instance.tiaowenyuPink[3];
                eyelid.sprite = ResRefMgr.Instance.tiaowenyuPink[4];
                eyeWhite.sprite = ResRefMgr.Instance.tiaowenyuPink[5];
                break;
            case FishColor.BrightPurple:
                body.sprite = ResRefMgr.Instance.tiaowenyuBrightPurple[0];
                leftFin.sprite = ResRefMgr.Instance.tiaowenyuBrightPurple[1];
                rightFin.sprite = ResRefMgr.Instance.tiaowenyuBrightPurple[2];
                tail.sprite = ResRefMgr.Instance.tiaowenyuBrightPurple[3];
                eyelid.sprite = ResRefMgr.Instance.tiaowenyuBrightPurple[4];
                eyeWhite.sprite = ResRefMgr.Instance.tiaowenyuBrightPurple[5];
                break;
            case FishColor.Purple:
                body.sprite = ResRefMgr.Instance.tiaowenyuPurple[0];
                leftFin.sprite = ResRefMgr.Instance.tiaowenyuPurple[1];
                rightFin.sprite = ResRefMgr.Instance.tiaowenyuPurple[2];
                tail.sprite = ResRefMgr.Instance.tiaowenyuPurple[3];
                eyelid.sprite = ResRefMgr.Instance.tiaowenyuPurple[4];
                eyeWhite.sprite = ResRefMgr.Instance.tiaowenyuPurple[5];
                break;
            case FishColor.DarkPurple:
                body.sprite = ResRefMgr.Instance.tiaowenyuDarkPurple[0];
                leftFin.sprite = ResRefMgr.Instance.tiaowenyuDarkPurple[1];
                rightFin.sprite = ResRefMgr.Instance.tiaowenyuDarkPurple[2];
                tail.sprite = ResRefMgr.Instance.tiaowenyuDarkPurple[3];
                eyelid.sprite = ResRefMgr.Instance.tiaowenyuDarkPurple[4];
                eyeWhite.sprite = ResRefMgr.Instance.tiaowenyuDarkPurple[5];
                break;
            case FishColor.Blue:
                body.sprite = ResRefMgr.Instance.tiaowenyuBlue[0];
                leftFin.sprite = ResRefMgr.Instance.tiaowenyuBlue[1];
                rightFin.sprite = ResRefMgr.Instance.tiaowenyuBlue[2];
                tail.sprite = ResRefMgr.Instance.tiaowenyuBlue[3];
                eyelid.sprite = ResRefMgr.Instance.tiaowenyuBlue[4];
                eyeWhite.sprite = ResRefMgr.Instance.tiaowenyuBlue[5];
                break;
            case FishColor.Cyan:
                body.sprite = ResRefMgr.Instance.tiaowenyuCyan[0];
                leftFin.sprite = ResRefMgr.Instance.tiaowenyuCyan[1];
                rightFin.sprite = ResRefMgr.Instance.tiaowenyuCyan[2];
                tail.sprite = ResRefMgr.Instance.tiaowenyuCyan[3];
                eyelid.sprite = ResRefMgr.Instance.tiaowenyuCyan[4];
                eyeWhite.sprite = ResRefMgr.Instance.tiaowenyuCyan[5];
                break;
            case FishColor.Green:
                body.sprite = ResRefMgr.Instance.tiaowenyuGreen[0];
                leftFin.sprite = ResRefMgr.Instance.tiaowenyuGreen[1];
                rightFin.sprite = ResRefMgr.Instance.tiaowenyuGreen[2];
                tail.sprite = ResRefMgr.Instance.tiaowenyuGreen[3];
                eyelid.sprite = ResRefMgr.Instance.tiaowenyuGreen[4];
                eyeWhite.sprite = ResRefMgr.Instance.tiaowenyuGreen[5];
                break;
            case FishColor.Yellow:
                body.sprite = ResRefMgr.Instance.tiaowenyuYellow[0];
                leftFin.sprite = ResRefMgr.Instance.tiaowenyuYellow[1];
                rightFin.sprite = ResRefMgr.Instance.tiaowenyuYellow[2];
                tail.sprite = ResRefMgr.Instance.tiaowenyuYellow[3];
                eyelid.sprite = ResRefMgr.Instance.tiaowenyuYellow[4];
                eyeWhite.sprite = ResRefMgr.Instance.tiaowenyuYellow[5];
                break;
        }
    }
    /// <summary>
    /// The same three-step Z rotation: 0 to maxAngle in loopTime, to minAngle in twice loopTime,
    /// back to 0 in loopTime, restarting forever.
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
            // The integer Range excludes 5, so the next wait is 1, 2, 3 or 4 whole seconds.
            waiteTime = UnityEngine.Random.Range(1, 5);
            timer = 0;
            FishWink();
        }
    }

    /// <summary>
    /// The eyelid tween has autokill turned off so it stays reusable. Ease.Flash with 2 flashes
    /// makes it close and reopen within winkTime. Only the first blink makes it; later ones replay
    /// it.
    /// </summary>
    void FishWink()
    {
        if (twWink != null)
            twWink.Restart();
        else
            twWink = eyelid.DOFade(1f, winkTime).SetEase(Ease.Flash, 2).SetAutoKill(false);
    }


    void UpdateCover()
    {
        // Path fish never raise the cover.
        if (self.pathFish)
            return;

        // Only one timer advances at a time, so the closed wait counts from the close and the open
        // wait from the open. For example, an openRate of 3 from EnterGameInit opens the cover at
        // 3 s and rolls, say, 6; the cover then closes at 7 s and reopens at 13 s.
        if (openCover == false)
        {
            openTimer += Time.deltaTime;
            if (openTimer >= openRate)
            {
                openTimer = 0f;
                // Rolled when the cover opens but used for the next closed period, because
                // openTimer only advances after CloseCover.
                openRate = UnityEngine.Random.Range(4f, 8f);
                OpenCover();
            }
        }
        else
        {
            closeTimer += Time.deltaTime;
            if (closeTimer >= closeRate)
            {
                closeTimer = 0f;
                CloseCover();
            }
        }
    }

    void OpenCover()
    {
        openCover = true;
        protectedCover.color = Color.white;
        // Starting from zero scale lets the cover grow to full size over 0.3 s.
        protectedCoverNode.localScale = Vector3.zero;
        protectedCoverNode.gameObject.SetActive(true);
        // GetColor returns opaque colours, which also restores the alpha that CloseCover faded to
        // 0.
        protectedCover.color = GetColor();
        protectedCoverNode.DOScale(1, 0.3f);
    }



    void CloseCover()
    {
        // The flag clears at once, so the closed wait starts during the 0.3 s fade; the node is
        // hidden only when the fade completes.
        openCover = false;
        protectedCover.DOFade(0, .3f).OnComplete(() =>
        {
            protectedCoverNode.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// Maps FColor to an opaque tint for the cover; Empty and any unlisted value give black.
    /// </summary>
    Color GetColor()
    {
        switch (self.FColor)
        {
            case FishColor.Empty:
                return Color.black;
            case FishColor.Red:
                return Color.red;
            case FishColor.Pink:
                return new Color(1.0f, 0.7529412f, 0.79607844f);
            case FishColor.BrightPurple:
                return new Color(0.7294118f, 0.33333334f, 0.827451f);
            case FishColor.Purple:
                return new Color(0.5019608f, 0.0f, 0.5019608f);
            case FishColor.DarkPurple:
                return new Color(0.54509807f, 0.0f, 0.54509807f);
            case FishColor.Blue:
                return Color.blue;
            case FishColor.Cyan:
                return Color.cyan;
            case FishColor.Green:
                return Color.green;
            case FishColor.Yellow:
                return Color.yellow;

            default:
                return Color.black;
        }
    }
    void SetCoverColor()
    {


    }

    public override void EnterGameInit()
    {
        update = true;
        // The first open comes 2 to 5 s after entering, and each cover stays up 4 s.
        openRate = UnityEngine.Random.Range(2f, 5f);
        closeRate = 4;
    }
}
