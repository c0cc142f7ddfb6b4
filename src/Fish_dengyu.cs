/*
 * Drives one fish built from layered sprites. Start sets up endless swings on the fin, eyebrow and
 * deng nodes. Update waits until EnterGameInit sets update and stops once the BaseFish in self is
 * dead; until then it turns the fish toward a nearby player and blinks the eyelid at random
 * intervals. SettingSortLayer and ChangeColor override FishComFunc: one stacks the sprites above
 * self.sortingId, the other swaps them to the color set for self.FColor. The blink tween and the
 * red flash tween are each built on first use, then restarted or paused instead of rebuilt.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class Fish_dengyu : FishComFunc
{
    /// <summary>
    /// The BaseFish whose death, pathFish, sortingId and FColor this component reads and whose
    /// angle it sets.
    /// </summary>
    public BaseFish self;

    public SpriteRenderer upFin;

    public SpriteRenderer middleFin;

    public SpriteRenderer downFin;

    public SpriteRenderer deng;

    public SpriteRenderer body;

    public SpriteRenderer eyeWhite;

    public SpriteRenderer eyelid;

    public SpriteRenderer eyebrow;

    public SpriteRenderer flash;

    /// <summary>
    /// Gates Update and stays false until EnterGameInit runs, so the swings play but following and
    /// blinking wait.
    /// </summary>
    public bool update;

    public Transform upFinNode;

    public Transform middleFinNode;

    public Transform downFinNode;

    public Transform dengNode;

    public Transform eyebrowNode;

    /// <summary>
    /// Blink tween, kept alive after it finishes so FishWink can restart it instead of building a
    /// new one.
    /// </summary>
    Tweener twWink;

    float winkTime = 0.4f;

    /// <summary>
    /// Seconds until the next blink: 1 at first, then redrawn by UpdateWink after each blink.
    /// </summary>
    float waiteTime = 1;

    float timer;

    /// <summary>
    /// Rewritten by UpdateFollow on every frame, true while the player is within 3.5 units.
    /// </summary>
    public bool follow;

    /// <summary>
    /// Scratch values recomputed on each UpdateFollow call; nothing carries over between frames.
    /// </summary>
    float distance;

    float angle;

    Vector3 dir;

    /// <summary>
    /// Red flash tween, created on the first approach and then paused and replayed.
    /// </summary>
    Tweener twFlash;
    void Start()
    {
        // Each call gives a node its own endless sequence. For a fin: 0 to 10 degrees in 0.5 s, 10
        // to -10 in 1 s, -10 to 0 in 0.5 s, which is a 2 s cycle at a steady 20 degrees per
        // second.
        SwingLoop(upFinNode, -10, 10, 0.5f);

        SwingLoop(middleFinNode, -10, 10, 0.5f);

        SwingLoop(downFinNode, -10, 10, 0.5f);

        SwingLoop(eyebrowNode, 5, -5, 0.5f);

        // The deng swing is lopsided: 0 to 10 in 1 s, 10 to -5 in 2 s, -5 to 0 in 1 s, a 4 s
        // cycle.
        SwingLoop(dengNode, -5, 10, 1);
    }

    void Update()
    {
        // A dead fish stops following and blinking, but the swing tweens from Start keep running.
        if (self.death)
        {
            return;
        }
        if (!update)
        {
            return;
        }
        UpdateFollow();
        UpdateWink();
    }

    /// <summary>
    /// Base stacking within one fish: fins and deng at 0 behind the body, then the eye white, then
    /// the eyelid and eyebrow, with the flash sprite on top at 4.
    /// </summary>
    void SetSortingLayer()
    {
        upFin.sortingOrder = 0;
        middleFin.sortingOrder = 0;
        downFin.sortingOrder = 0;
        deng.sortingOrder = 0;
        body.sortingOrder = 1;
        eyeWhite.sortingOrder = 2;
        eyelid.sortingOrder = 3;
        eyebrow.sortingOrder = 3;
        flash.sortingOrder = 4;
    }

    public override void SettingSortLayer()
    {
        // Resetting to the base before adding keeps repeated calls from piling up. Two calls with
        // sortingId 10 still give body 11 and flash 14, not 21 and 24.
        SetSortingLayer();
        upFin.sortingOrder += self.sortingId;
        middleFin.sortingOrder += self.sortingId;
        downFin.sortingOrder += self.sortingId;
        deng.sortingOrder += self.sortingId;
        body.sortingOrder += self.sortingId;
        eyeWhite.sortingOrder += self.sortingId;
        eyelid.sortingOrder += self.sortingId;
        eyebrow.sortingOrder += self.sortingId;
        flash.sortingOrder += self.sortingId;
    }

    public override void ChangeColor()
    {
        // Every color array is read in the same slot order: 0 body, 1 deng, 2 upFin, 3 eyelid, 4
        // eyeWhite, 5 downFin, 6 middleFin, so each array needs at least seven entries. Eyebrow
        // and flash keep their sprites. Empty, or any color not listed, leaves every sprite
        // unchanged.
        switch (self.FColor)
        {
            case FishColor.Empty:
                break;
            case FishColor.Red:
                body.sprite = ResRefMgr.Instance.dengyuRed[0];
                deng.sprite = ResRefMgr.Instance.dengyuRed[1];
                upFin.sprite = ResRefMgr.Instance.dengyuRed[2];
                eyelid.sprite = ResRefMgr.Instance.dengyuRed[3];
                eyeWhite.sprite = ResRefMgr.Instance.dengyuRed[4];
                downFin.sprite = ResRefMgr.Instance.dengyuRed[5];
                middleFin.sprite = ResRefMgr.Instance.dengyuRed[6];
                break;
            case FishColor.Pink:
                body.sprite = ResRefMgr.Instance.dengyuPink[0];
                deng.sprite = ResRefMgr.Instance.dengyuPink[1];
                upFin.sprite = ResRefMgr.Instance.dengyuPink[2];
                eyelid.sprite = ResRefMgr.Instance.dengyuPink[3];
                eyeWhite.sprite = ResRefMgr.Instance.dengyuPink[4];
                downFin.sprite = ResRefMgr.Instance.dengyuPink[5];
                middleFin.sprite = ResRefMgr.Instance.dengyuPink[6];
                break;
            case FishColor.BrightPurple:
                body.sprite = ResRefMgr.Instance.dengyuBrightPurple[0];
                deng.sprite = ResRefMgr.Instance.dengyuBrightPurple[1];
                upFin.sprite = ResRefMgr.Instance.dengyuBrightPurple[2];
                eyelid.sprite = ResRefMgr.Instance.dengyuBrightPurple[3];
                eyeWhite.sprite = ResRefMgr.Instance.dengyuBrightPurple[4];
                downFin.sprite = ResRefMgr.Instance.dengyuBrightPurple[5];
                middleFin.sprite = ResRefMgr.Instance.dengyuBrightPurple[6];
                break;
            case FishColor.Purple:
                body.sprite = ResRefMgr.Instance.dengyuPurple[0];
                deng.sprite = ResRefMgr.Instance.dengyuPurple[1];
                upFin.sprite = ResRefMgr.Instance.dengyuPurple[2];
                eyelid.sprite = ResRefMgr.Instance.dengyuPurple[3];
                eyeWhite.sprite = ResRefMgr.Instance.dengyuPurple[4];
                downFin.sprite = ResRefMgr.Instance.dengyuPurple[5];
                middleFin.sprite = ResRefMgr.Instance.dengyuPurple[6];
                break;
            case FishColor.DarkPurple:
                body.sprite = ResRefMgr.Instance.dengyuDarkPurple[0];
                deng.sprite = ResRefMgr.Instance.dengyuDarkPurple[1];
                upFin.sprite = ResRefMgr.Instance.dengyuDarkPurple[2];
                eyelid.sprite = ResRefMgr.Instance.dengyuDarkPurple[3];
                eyeWhite.sprite = ResRefMgr.Instance.dengyuDarkPurple[4];
                downFin.sprite = ResRefMgr.Instance.dengyuDarkPurple[5];
                middleFin.sprite = ResRefMgr.Instance.dengyuDarkPurple[6];
                break;
            case FishColor.Blue:
                body.sprite = ResRefMgr.Instance.dengyuBlue[0];
                deng.sprite = ResRefMgr.Instance.dengyuBlue[1];
                upFin.sprite = ResRefMgr.Instance.dengyuBlue[2];
                eyelid.sprite = ResRefMgr.Instance.dengyuBlue[3];
                eyeWhite.sprite = ResRefMgr.Instance.dengyuBlue[4];
                downFin.sprite = ResRefMgr.Instance.dengyuBlue[5];
                middleFin.sprite = ResRefMgr.Instance.dengyuBlue[6];
                break;
            case FishColor.Cyan:
                body.sprite = ResRefMgr.Instance.dengyuCyan[0];
                deng.sprite = ResRefMgr.Instance.dengyuCyan[1];
                upFin.sprite = ResRefMgr.Instance.dengyuCyan[2];
                eyelid.sprite = ResRefMgr.Instance.dengyuCyan[3];
                eyeWhite.sprite = ResRefMgr.Instance.dengyuCyan[4];
                downFin.sprite = ResRefMgr.Instance.dengyuCyan[5];
                middleFin.sprite = ResRefMgr.Instance.dengyuCyan[6];
                break;
            case FishColor.Green:
                body.sprite = ResRefMgr.Instance.dengyuGreen[0];
                deng.sprite = ResRefMgr.Instance.dengyuGreen[1];
                upFin.sprite = ResRefMgr.Instance.dengyuGreen[2];
                eyelid.sprite = ResRefMgr.Instance.dengyuGreen[3];
                eyeWhite.sprite = ResRefMgr.Instance.dengyuGreen[4];
                downFin.sprite = ResRefMgr.Instance.dengyuGreen[5];
                middleFin.sprite = ResRefMgr.Instance.dengyuGreen[6];
                break;
            case FishColor.Yellow:
                body.sprite = ResRefMgr.Instance.dengyuYellow[0];
                deng.sprite = ResRefMgr.Instance.dengyuYellow[1];
                upFin.sprite = ResRefMgr.Instance.dengyuYellow[2];
                eyelid.sprite = ResRefMgr.Instance.dengyuYellow[3];
                eyeWhite.sprite = ResRefMgr.Instance.dengyuYellow[4];
                downFin.sprite = ResRefMgr.Instance.dengyuYellow[5];
                middleFin.sprite = ResRefMgr.Instance.dengyuYellow[6];
                break;
            default:
                break;
        }
    }

    void SwingLoop(Transform tran, int minAngle, int maxAngle, float loopTime)
    {
        // Rotation is only about the z axis, and each cycle ends back at zero, so SetLoops(-1)
        // repeats it with no jump.
        Sequence se = DOTween.Sequence();
        se.Append(tran.DOLocalRotate(Vector3.forward * maxAngle, loopTime).SetEase(Ease.Linear)).
            Append(tran.DOLocalRotate(Vector3.forward * minAngle, loopTime * 2).SetEase(Ease.Linear)).
            Append(tran.DOLocalRotate(Vector3.zero, loopTime).SetEase(Ease.Linear)).SetLoops(-1);
    }

    /// <summary>
    /// The fade tween is made on the first blink and replayed on every later one.
    /// </summary>
    void FishWink()
    {
        if (twWink != null)
        {
            twWink.Restart();
        }
        else
        {
            // Ease.Flash with an overshoot of 2 gives two flashes. With an even count DOTween ends
            // on the start value, so the eyelid fades to full alpha and back within 0.4 s.
            twWink = eyelid.DOFade(1, winkTime).SetEase(Ease.Flash, 2).SetAutoKill(false);
        }
    }

    void UpdateWink()
    {
        timer += Time.deltaTime;
        if (timer >= waiteTime)
        {
            // The int overload of Random.Range leaves out the maximum, so the next wait is a whole
            // 1, 2, 3 or 4 seconds.
            waiteTime = UnityEngine.Random.Range(1, 5);
            // The timer is set to zero rather than reduced by waiteTime, so the leftover time from
            // that frame is dropped.
            timer = 0;
            FishWink();
        }
    }

    void UpdateFollow()
    {
        // Fish that follow a path keep their route and never turn toward the player.
        if (self.pathFish)
        {
            return;
        }
        distance = Vector3.Distance(transform.position, GameMgr.Instance.player.transform.position);
        if (distance <= 3.5f)
        {
            follow = true;
            dir = (GameMgr.Instance.player.transform.position - transform.position).normalized;
            // Vector3.Angle has no sign (0 to 180), so the sign is put back by hand. A player
            // straight to the right gives dir (1,0,0) and angle 90, flipped to -90; straight to
            // the left stays +90.
            angle = Vector3.Angle(dir, Vector3.up);
            if (dir.x > 0)
            {
                angle = -angle;
            }
            self.SetAngle(angle);
            // SetAngle and AngleSpeedUp run again on every frame in range, just as
            // RecoverAngleSpeed runs on every frame out of range.
            self.AngleSpeedUp();

            FollowFlash();
        }
        else
        {
            follow = false;
            self.RecoverAngleSpeed();

            StopFlash();
        }
    }

    void FollowFlash()
    {
        if (twFlash == null)
        {
            // Yoyo loops swing the flash sprite from its current color to red and back, 0.2 s each
            // way, until StopFlash pauses it.
            twFlash = flash.DOColor(Color.red, 0.2f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
        }
        else
        {
            // Checking IsPlaying keeps repeated calls on each frame from restarting a flash that
            // is already running.
            if (!twFlash.IsPlaying())
            {
                twFlash.Play();
            }
        }
    }

    void StopFlash()
    {
        if (twFlash != null)
        {
            // Pausing leaves the color wherever the tween stopped, so it is set back to white by
            // hand. Before the first approach twFlash is null and nothing changes.
            twFlash.Pause();
            flash.color = Color.white;
        }
    }

    public override void EnterGameInit()
    {
        update = true;
    }
}
