/*
 * Animates one multi-part fish sprite rig and keeps a mouth bubble attached to it. EnterGameInit
 * starts endless tail, fin, scale and inner-mouth tweens, picks a bubble delay and turns on the
 * per-frame work. Update then alternates open and closed eye sprites at random intervals. For a
 * living fish not flagged pathFish, it also spawns a pooled NianyuBubble at the inner-mouth node
 * whenever none is held. ChangeColor and SettingSortLayer restyle and restack the renderers from
 * self, and ExitGame, Death and OnDestroy release the bubble through the pool or through the
 * bubble itself.
 */
using DG.Tweening;
using UnityEngine;

public class Fish_nianyu : FishComFunc {

    public BaseFish self;
    public SpriteRenderer tail;
    public SpriteRenderer leftFin;
    public SpriteRenderer rightFin;
    public SpriteRenderer leftFishscale;
    public SpriteRenderer rightFishscale;
    public SpriteRenderer body;
    public SpriteRenderer outMouse;
    public SpriteRenderer inMouse;
    public SpriteRenderer leftEyeWrite;
    public SpriteRenderer rightEyeWrite;
    public SpriteRenderer leftEyePoint;
    public SpriteRenderer rightEyePoint;

    /// <summary>
    /// Which eye sprite set is showing, true for open. The last callback of each wink sequence
    /// flips it, after ChangeEyePoint has already used the old value to pick the next sprites.
    /// </summary>
    public bool bigEye = true;
    float swingTime = 0.5f;
    float scaleTime = 1f;
    /// <summary>
    /// Seconds until the next wink. It starts at 1, so the first wink comes one second after init,
    /// and is redrawn after each wink.
    /// </summary>
    float waitTime = 1f;
    float winkTime = 0.25f;
    /// <summary>
    /// Gate for Update. It stays false until EnterGameInit, so no winks or bubbles run on an
    /// uninitialised fish.
    /// </summary>
    bool update = false;

    #region Idle
    public Transform tailNode, leftFinNode, rightFinNode;
    /// <summary>
    /// Swing builds each of these once through ref and keeps it. SetIdleScaleTime reads them, so
    /// they must be non-null by then.
    /// </summary>
    Sequence tailSeq, leftFinSeq, rightFinSeq;
    public Transform leftFishscaleNode, rightFishscaleNode;
    Tweener twLeftFishscale, twRightFishscale;

    public Transform inMouseNode;
    Tweener twInMouse;

    float timer = 0f;

    /// <summary>
    /// Two reusable wink sequences, one per direction. Each is created on first use and restarted
    /// afterwards, which works because auto-kill is off.
    /// </summary>
    Sequence eyePointSamll, eyePointBig;
    #endregion

    void Start() {
    }

    private void Update() {
        if(!update) {
            return;
        }
        UpdateWink();
        UpdateSlowdown();
    }
    #region 魚裝飾部件動畫
    /// <summary>
    /// Creates an endless rotation loop about the local Z axis for one part and stores it in the
    /// caller's field through ref. A non-null field means the loop already exists, so repeated Idle
    /// calls don't stack tweens.
    /// </summary>
    void Swing(ref Sequence seq, Transform fin, int minAngle, int maxAngle) {
        if(seq != null) {
            return;
        }
        seq = DOTween.Sequence();
        // One cycle is 0 to max, max to min over double time, then min back to 0, so the rate
        // stays even: with swingTime 0.5 and ±30 degrees, 30 degrees per 0.5 s and a full cycle of
        // 2 s.
        seq.Append(fin.DOLocalRotate(Vector3.forward * maxAngle, swingTime).SetEase(Ease.Linear))
           .Append(fin.DOLocalRotate(Vector3.forward * minAngle, swingTime * 2).SetEase(Ease.Linear))
           .Append(fin.DOLocalRotate(Vector3.zero, swingTime).SetEase(Ease.Linear))
           .SetLoops(-1, LoopType.Restart);
    }

    /// <summary>
    /// Same build-once rule as Swing. Starts an endless Y-scale pulse toward 0.8 over scaleTime
    /// with a flash ease, leaving X and Z alone.
    /// </summary>
    void FishscaleAnimation(ref Tweener tw, Transform fishscale) {
        if(tw != null) {
            return;
        }
        tw = fishscale.DOScaleY(0.8f, scaleTime).SetEase(Ease.Flash, 2).SetLoops(-1);
    }
    void InMouseAnimation() {
        if(twInMouse != null) {
            return;
        }
        // Pulses the whole inner mouth toward half size on a one-second flash loop. Bubbles attach
        // to this same node.
        twInMouse = inMouseNode.DOScale(0.5f, 1f).SetEase(Ease.Flash, 2).SetLoops(-1);
    }

    /// <summary>
    /// Counts frame time and, once waitTime is reached, starts the wink that leads to the other eye
    /// state. A dead fish stops winking and keeps its current eye sprite.
    /// </summary>
    void UpdateWink() {

        if(self.death) {
            return;
        }

        timer += Time.deltaTime;
        if(timer >= waitTime) {
            timer = 0f;
            // The int overload of Random.Range excludes its upper bound, so the next gap is 2, 3
            // or 4 whole seconds. A wink lasts 2 × winkTime = 0.5 s, so a new wink never starts
            // while the last one is running.
            waitTime = Random.Range(2, 5);
            if(bigEye)
                EyeAnimationToSmall();
            else
                EyeAnimationToBig();
        }
    }
    /// <summary>
    /// Runs mid-wink while the eye points are scaled to zero, which hides the sprite swap. It reads
    /// bigEye before the sequence flips it, so an open eye gets the closed sprites and the reverse;
    /// index 0 is left and 1 is right.
    /// </summary>
    void ChangeEyePoint() {
        if(bigEye) {
            leftEyePoint.sprite = ResRefMgr.Instance.nianyuCloseEye[0];
            rightEyePoint.sprite = ResRefMgr.Instance.nianyuCloseEye[1];
        } else {
            leftEyePoint.sprite = ResRefMgr.Instance.nianyuOpenEye[0];
            rightEyePoint.sprite = ResRefMgr.Instance.nianyuOpenEye[1];
        }
    }
    void EyeAnimationToSmall() {

        if(eyePointSamll != null) {
            eyePointSamll.Restart();
            return;
        }

        eyePointSamll = DOTween.Sequence();
        // Both eye points shrink together, since the right one is inserted at time 0. The sprites
        // change at winkTime, then both grow back over the next winkTime, the right one inserted
        // at winkTime to run in parallel.
        eyePointSamll.Append(leftEyePoint.transform.DOScale(0, winkTime))
        .Insert(0, rightEyePoint.transform.DOScale(0, winkTime))
        .AppendCallback(() => { ChangeEyePoint(); })
        .Append(leftEyePoint.transform.DOScale(1, winkTime))
        .Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime))
        .AppendCallback(() => { bigEye = false; })
        .SetAutoKill(false);
    }
    /// <summary>
    /// Same timeline as EyeAnimationToSmall; only the final callback differs, setting bigEye back
    /// to true.
    /// </summary>
    void EyeAnimationToBig() {

        if(eyePointBig != null) {
            eyePointBig.Restart();
            return;
        }

        eyePointBig = DOTween.Sequence();
        eyePointBig.Append(leftEyePoint.transform.DOScale(0, winkTime))
        .Insert(0, rightEyePoint.transform.DOScale(0, winkTime))
        .AppendCallback(() => { ChangeEyePoint(); })
        .Append(leftEyePoint.transform.DOScale(1, winkTime))
        .Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime))
        .AppendCallback(() => { bigEye = true; })
        .SetAutoKill(false);
    }

    void Idle() {
        Swing(ref tailSeq, tailNode, -30, 30);
        Swing(ref leftFinSeq, leftFinNode, -30, 30);
        // The right fin gets the angles in reverse order, so it swings mirrored to the left fin.
        Swing(ref rightFinSeq, rightFinNode, 30, -30);
        FishscaleAnimation(ref twLeftFishscale, leftFishscaleNode);
        FishscaleAnimation(ref twRightFishscale, rightFishscaleNode);
        InMouseAnimation();
    }
    /// <summary>
    /// Changes the playback speed of the tail, fin and fishscale loops. It must run after Idle,
    /// since these fields are null until then.
    /// </summary>
    void SetIdleScaleTime(float scale) {
        tailSeq.timeScale = scale;
        leftFinSeq.timeScale = scale;
        rightFinSeq.timeScale = scale;
        twLeftFishscale.timeScale = scale;
        twRightFishscale.timeScale = scale;
    }
    #endregion

    #region 泡泡

    /// <summary>
    /// Seconds counted toward the next bubble. It only grows while no bubble is held.
    /// </summary>
    float slowDownTimer = 0f;
    /// <summary>
    /// Delay before the next bubble is spawned. It is drawn once in EnterGameInit from the float
    /// range 2 to 5 and then kept.
    /// </summary>
    float slowDownRate = 0f;
    public NianyuBubble nianyuBubble;

    /// <summary>
    /// Spawns a bubble after slowDownRate seconds without one. Path fish, dead fish and a fish
    /// already holding a bubble skip this. The Unity object test also treats a destroyed bubble as
    /// absent.
    /// </summary>
    void UpdateSlowdown() {

        if(self.pathFish) {
            return;
        }

        if(self.death) {
            return;
        }

        if(nianyuBubble) {
            return;
        }

        slowDownTimer += Time.deltaTime;
        if(slowDownTimer >= slowDownRate) {
            slowDownTimer = 0f;
            CreateBubble();
        }
    }
    void CreateBubble() {
        // Init gets the inner-mouth node as the bubble's root, so the bubble tracks the mouth each
        // frame. It also gets this fish, so the bubble can clear nianyuBubble when it goes away,
        // which lets the timer run again.
        nianyuBubble = GamePool.SpawnNianyuBubble(this).GetComponent<NianyuBubble>();
        nianyuBubble.Init(inMouseNode, this);
    }

    #endregion

    /// <summary>
    /// Base stacking inside the fish: tail, fins and scales at the back (0), body at 1, outer mouth
    /// and eye whites at 2, and inner mouth and eye points on top at 3.
    /// </summary>
    void SetSortingLayer() {
        tail.sortingOrder = 0;
        leftFin.sortingOrder = 0;
        rightFin.sortingOrder = 0;
        leftFishscale.sortingOrder = 0;
        rightFishscale.sortingOrder = 0;

        body.sortingOrder = 1;

        outMouse.sortingOrder = 2;
        inMouse.sortingOrder = 3;

        leftEyeWrite.sortingOrder = 2;
        rightEyeWrite.sortingOrder = 2;
        leftEyePoint.sortingOrder = 3;
        rightEyePoint.sortingOrder = 3;
    }

    /// <summary>
    /// Resets to the base orders before adding self.sortingId, so calling it again doesn't add the
    /// offset twice. With sortingId 10, the body ends at 11 and the eye points at 13.
    /// </summary>
    public override void SettingSortLayer() {
        SetSortingLayer();
        tail.sortingOrder += self.sortingId;
        leftFin.sortingOrder += self.sortingId;
        rightFin.sortingOrder += self.sortingId;
        leftFishscale.sortingOrder += self.sortingId;
        rightFishscale.sortingOrder += self.sortingId;
        body.sortingOrder += self.sortingId;
        outMouse.sortingOrder += self.sortingId;
        inMouse.sortingOrder += self.sortingId;
        leftEyeWrite.sortingOrder += self.sortingId;
        rightEyeWrite.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
    }


    #region 畫魚
    /// <summary>
    /// Each colour array uses the same index layout: 0 body, 1 and 2 left and right fin, 3 and 4
    /// left and right fishscale, 5 tail, 6 inner mouth, 8 and 9 left and right eye white. A colour
    /// with no case leaves the sprites as they were.
    /// </summary>
    public override void ChangeColor() {
        switch(self.FColor) {
            case FishColor.Red:
                tail.sprite = ResRefMgr.Instance.nianyuRed[5];
                leftFin.sprite = ResRefMgr.Instance.nianyuRed[1];
                rightFin.sprite = ResRefMgr.Instance.nianyuRed[2];
                leftFishscale.sprite = ResRefMgr.Instance.nianyuRed[3];
                rightFishscale.sprite = ResRefMgr.Instance.nianyuRed[4];
                body.sprite = ResRefMgr.Instance.nianyuRed[0];
                inMouse.sprite = ResRefMgr.Instance.nianyuRed[6];
                leftEyeWrite.sprite = ResRefMgr.Instance.nianyuRed[8];
                rightEyeWrite.sprite = ResRefMgr.Instance.nianyuRed[9];
                break;
            case FishColor.Pink:
                tail.sprite = ResRefMgr.Instance.nianyuPink[5];
                leftFin.sprite = ResRefMgr.Instance.nianyuPink[1];
                rightFin.sprite = ResRefMgr.Instance.nianyuPink[2];
                leftFishscale.sprite = ResRefMgr.Instance.nianyuPink[3];
                rightFishscale.sprite = ResRefMgr.Instance.nianyuPink[4];
                body.sprite = ResRefMgr.Instance.nianyuPink[0];
                inMouse.sprite = ResRefMgr.Instance.nianyuPink[6];
                leftEyeWrite.sprite = ResRefMgr.Instance.nianyuPink[8];
                rightEyeWrite.sprite = ResRefMgr.Instance.nianyuPink[9];
                break;
            case FishColor.BrightPurple:
                tail.sprite = ResRefMgr.Instance.nianyuBrightPurple[5];
                leftFin.sprite = ResRefMgr.Instance.nianyuBrightPurple[1];
                rightFin.sprite = ResRefMgr.Instance.nianyuBrightPurple[2];
                leftFishscale.sprite = ResRefMgr.Instance.nianyuBrightPurple[3];
                rightFishscale.sprite = ResRefMgr.Instance.nianyuBrightPurple[4];
                body.sprite = ResRefMgr.Instance.nianyuBrightPurple[0];
                inMouse.sprite = ResRefMgr.Instance.nianyuBrightPurple[6];
                leftEyeWrite.sprite = ResRefMgr.Instance.nianyuBrightPurple[8];
                rightEyeWrite.sprite = ResRefMgr.Instance.nianyuBrightPurple[9];
                break;
            case FishColor.Purple:
                tail.sprite = ResRefMgr.Instance.nianyuPurple[5];
                leftFin.sprite = ResRefMgr.Instance.nianyuPurple[1];
                rightFin.sprite = ResRefMgr.Instance.nianyuPurple[2];
                leftFishscale.sprite = ResRefMgr.Instance.nianyuPurple[3];
                rightFishscale.sprite = ResRefMgr.Instance.nianyuPurple[4];
                body.sprite = ResRefMgr.Instance.nianyuPurple[0];
                inMouse.sprite = ResRefMgr.Instance.nianyuPurple[6];
                leftEyeWrite.sprite = ResRefMgr.Instance.nianyuPurple[8];
                rightEyeWrite.sprite = ResRefMgr.Instance.nianyuPurple[9];
                break;
            case FishColor.DarkPurple:
                tail.sprite = ResRefMgr.Instance.nianyuDarkPurple[5];
                leftFin.sprite = ResRefMgr.Instance.nianyuDarkPurple[1];
                rightFin.sprite = ResRefMgr.Instance.nianyuDarkPurple[2];
                leftFishscale.sprite = ResRefMgr.Instance.nianyuDarkPurple[3];
                rightFishscale.sprite = ResRefMgr.Instance.nianyuDarkPurple[4];
                body.sprite = ResRefMgr.Instance.nianyuDarkPurple[0];
                inMouse.sprite = ResRefMgr.Instance.nianyuDarkPurple[6];
                leftEyeWrite.sprite = ResRefMgr.Instance.nianyuDarkPurple[8];
                rightEyeWrite.sprite = ResRefMgr.Instance.nianyuDarkPurple[9];
                break;
            case FishColor.Blue:
                tail.sprite = ResRefMgr.Instance.nianyuBlue[5];
                leftFin.sprite = ResRefMgr.Instance.nianyuBlue[1];
                rightFin.sprite = ResRefMgr.Instance.nianyuBlue[2];
                leftFishscale.sprite = ResRefMgr.Instance.nianyuBlue[3];
                rightFishscale.sprite = ResRefMgr.Instance.nianyuBlue[4];
                body.sprite = ResRefMgr.Instance.nianyuBlue[0];
                inMouse.sprite = ResRefMgr.Instance.nianyuBlue[6];
                leftEyeWrite.sprite = ResRefMgr.Instance.nianyuBlue[8];
                rightEyeWrite.sprite = ResRefMgr.Instance.nianyuBlue[9];
                break;
            case FishColor.Cyan:
                tail.sprite = ResRefMgr.Instance.nianyuCyan[5];
                leftFin.sprite = ResRefMgr.Instance.nianyuCyan[1];
                rightFin.sprite = ResRefMgr.Instance.nianyuCyan[2];
                leftFishscale.sprite = ResRefMgr.Instance.nianyuCyan[3];
                rightFishscale.sprite = ResRefMgr.Instance.nianyuCyan[4];
                body.sprite = ResRefMgr.Instance.nianyuCyan[0];
                inMouse.sprite = ResRefMgr.Instance.nianyuCyan[6];
                leftEyeWrite.sprite = ResRefMgr.Instance.nianyuCyan[8];
                rightEyeWrite.sprite = ResRefMgr.Instance.nianyuCyan[9];
                break;
            case FishColor.Green:
                tail.sprite = ResRefMgr.Instance.nianyuGreen[5];
                leftFin.sprite = ResRefMgr.Instance.nianyuGreen[1];
                rightFin.sprite = ResRefMgr.Instance.nianyuGreen[2];
                leftFishscale.sprite = ResRefMgr.Instance.nianyuGreen[3];
                rightFishscale.sprite = ResRefMgr.Instance.nianyuGreen[4];
                body.sprite = ResRefMgr.Instance.nianyuGreen[0];
                inMouse.sprite = ResRefMgr.Instance.nianyuGreen[6];
                leftEyeWrite.sprite = ResRefMgr.Instance.nianyuGreen[8];
                rightEyeWrite.sprite = ResRefMgr.Instance.nianyuGreen[9];
                break;
            case FishColor.Yellow:
                tail.sprite = ResRefMgr.Instance.nianyuYellow[5];
                leftFin.sprite = ResRefMgr.Instance.nianyuYellow[1];
                rightFin.sprite = ResRefMgr.Instance.nianyuYellow[2];
                leftFishscale.sprite = ResRefMgr.Instance.nianyuYellow[3];
                rightFishscale.sprite = ResRefMgr.Instance.nianyuYellow[4];
                body.sprite = ResRefMgr.Instance.nianyuYellow[0];
                inMouse.sprite = ResRefMgr.Instance.nianyuYellow[6];
                leftEyeWrite.sprite = ResRefMgr.Instance.nianyuYellow[8];
                rightEyeWrite.sprite = ResRefMgr.Instance.nianyuYellow[9];
                break;
        }
    }
    #endregion

    /// <summary>
    /// Starts the idle loops and picks this fish's bubble delay. It then enables Update, so winking
    /// and bubbling begin on the next frame.
    /// </summary>
    public override void EnterGameInit() {

        Idle();

        slowDownRate = Random.Range(2f, 5f);

        update = true;
    }
    /// <summary>
    /// Returns a held bubble to the pool and drops the reference, so a later UpdateSlowdown can
    /// spawn a fresh one.
    /// </summary>
    public override void ExitGame() {

        if(nianyuBubble) {
            GamePool.Despawn(nianyuBubble);
            nianyuBubble = null;
        }

    }
    /// <summary>
    /// Stops the bubble following the mouth, then despawns it through the pool.
    /// </summary>
    public override void Death() {
        if(nianyuBubble != null) {
            nianyuBubble.FishDeath();
            GamePool.Despawn(nianyuBubble);
        }
    }

    /// <summary>
    /// Lets the bubble despawn itself if it is still active, and clear this fish's reference to it.
    /// </summary>
    private void OnDestroy() {
        if(nianyuBubble != null) {
            nianyuBubble.BubbleDisapper();
        }
    }
}
