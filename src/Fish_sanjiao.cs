/*
 * Animates a fish built from layered sprites and lets larger fish split off smaller copies of
 * themselves. Start sets the tail and both fins swinging forever. Once EnterGameInit enables
 * updates, each frame of a living fish may toggle its pupils between big and small sprites at
 * random 2–5 s intervals. Each frame may also, on a 3–6 s timer, spend part of the fish's HP to
 * spawn up to three copies at shootPoint. ChangeColor and ChangeEyePoint read the same per-color
 * ResRefMgr sprite arrays, whose indices fix which body part each sprite fills, and bigEye records
 * which pupil pair is showing.
 */
using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// Expects self, all eight renderers and the transforms to be assigned; ShootOne also expects the
/// fish it creates to carry this same component.
/// </summary>
public class Fish_sanjiao : FishComFunc
{
    /// <summary>
    /// The BaseFish whose death, HP, constHp, FColor, size, sortingId and pathFish fields drive
    /// everything this component does.
    /// </summary>
    public BaseFish self;

    public SpriteRenderer body;
    public SpriteRenderer tail;
    public SpriteRenderer leftFin;
    public SpriteRenderer rightFin;
    public SpriteRenderer leftEyeWhite;
    public SpriteRenderer rightEyeWhite;
    public SpriteRenderer leftEyePoint;
    public SpriteRenderer rightEyePoint;

    public Transform tailFinNode;
    public Transform leftFinNode;
    public Transform rightFinNode;
    public Transform shootAnimNode;
    public Transform shootPoint;

    /// <summary>
    /// True while the big pupil sprites are shown; flipped only by the last callback of a wink
    /// sequence, and read by ChangeColor to choose indices 6/7 or 8/9.
    /// </summary>
    public bool bigEye = true;
    /// <summary>
    /// Set on every fish spawned by ShootOne, which makes UpdateShoot return early, so a split-off
    /// fish never splits again.
    /// </summary>
    public bool beShoot = false;

    private bool update = false;

    /// <summary>
    /// Seconds until the next wink; starts at 2 and is redrawn in the 2–5 s range by EnterGameInit
    /// and after every wink.
    /// </summary>
    private float waitTime = 2;
    /// <summary>
    /// Length of each half of a wink (shrink, then grow back), so a whole wink takes 0.5 s, well
    /// under the 2 s minimum wait between winks.
    /// </summary>
    private float winkTime = 0.25f;
    private float timer;

    /// <summary>
    /// Built on first use and then kept and restarted, so each direction allocates its sequence
    /// only once.
    /// </summary>
    private Sequence eyePointSamll;
    private Sequence eyePointBig;

    private float shootTimer;
    /// <summary>
    /// Starts at 0, so the first burst fires on the first frame the fish is eligible; after that it
    /// is redrawn in the 3–6 s range.
    /// </summary>
    private float shootRate;

    private double shootHp;

    private BaseFish tempFish;
    /// <summary>
    /// Grows by one on every ShootOne call, including calls that spawn nothing, and is added to
    /// sortingId to seed the random split size.
    /// </summary>
    private int count = 0;

    private Fish_sanjiao shootFish;

    private Transform tempEffect;

    /// <summary>
    /// The left and right fins start in opposite directions (left toward +10, right toward −10),
    /// and the tail swings wider at ±15 degrees.
    /// </summary>
    private void Start()
    {
        SwingLoop(leftFinNode, -10, 10, 0.5f);
        SwingLoop(rightFinNode, 10, -10, 0.5f);
        SwingLoop(tailFinNode, -15, 15, 0.5f);
    }

    private void Update()
    {
        // Blinking and splitting start only after EnterGameInit, and both stop once the fish is
        // dead.
        if (!update)
        {
            return;
        }

        if (self.death)
        {
            return;
        }

        UpdateWink();
        UpdateShoot();
    }

    /// <summary>
    /// Base layering: tail and fins behind the body, eye whites above it, pupils on top.
    /// </summary>
    private void SetSortingLayer()
    {
        tail.sortingOrder = 0;
        leftFin.sortingOrder = 0;
        rightFin.sortingOrder = 0;
        body.sortingOrder = 1;
        leftEyeWhite.sortingOrder = 2;
        rightEyeWhite.sortingOrder = 2;
        leftEyePoint.sortingOrder = 3;
        rightEyePoint.sortingOrder = 3;
    }

    /// <summary>
    /// Resets to the base orders before adding sortingId, so repeated calls never stack offsets;
    /// with sortingId 20 the fins and tail get 20, the body 21, the whites 22 and the pupils 23.
    /// </summary>
    public override void SettingSortLayer()
    {
        SetSortingLayer();

        tail.sortingOrder += self.sortingId;
        leftFin.sortingOrder += self.sortingId;
        rightFin.sortingOrder += self.sortingId;
        body.sortingOrder += self.sortingId;
        leftEyeWhite.sortingOrder += self.sortingId;
        rightEyeWhite.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
    }

    /// <summary>
    /// Sprite arrays use 0 body, 1 tail, 2/3 fins, 4 right eye white, 5 left eye white, 6/7 big
    /// pupils (right/left) and 8/9 small pupils (left/right); Red and Yellow take the left fin from
    /// 2, the other colors from 3. Empty and unlisted colors leave every sprite as it is.
    /// </summary>
    public override void ChangeColor()
    {
        switch (self.FColor)
        {
            case FishColor.Empty:
                break;
            case FishColor.Red:

                body.sprite = ResRefMgr.Instance.sanjiaoRed[0];
                tail.sprite = ResRefMgr.Instance.sanjiaoRed[1];
                leftFin.sprite = ResRefMgr.Instance.sanjiaoRed[2];
                rightFin.sprite = ResRefMgr.Instance.sanjiaoRed[3];

                leftEyeWhite.sprite = ResRefMgr.Instance.sanjiaoRed[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.sanjiaoRed[4];

                // Picks the pupil pair from the current bigEye, so a recolor keeps whichever pupil
                // size is showing.
                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoRed[6];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoRed[7];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoRed[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoRed[8];
                }

                break;
            case FishColor.Pink:

                body.sprite = ResRefMgr.Instance.sanjiaoPink[0];
                tail.sprite = ResRefMgr.Instance.sanjiaoPink[1];
                leftFin.sprite = ResRefMgr.Instance.sanjiaoPink[3];
                rightFin.sprite = ResRefMgr.Instance.sanjiaoPink[2];

                leftEyeWhite.sprite = ResRefMgr.Instance.sanjiaoPink[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.sanjiaoPink[4];

                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoPink[6];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoPink[7];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoPink[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoPink[8];
                }

                break;
            case FishColor.BrightPurple:

                body.sprite = ResRefMgr.Instance.sanjiaoBrightPurple[0];
                tail.sprite = ResRefMgr.Instance.sanjiaoBrightPurple[1];
                leftFin.sprite = ResRefMgr.Instance.sanjiaoBrightPurple[3];
                rightFin.sprite = ResRefMgr.Instance.sanjiaoBrightPurple[2];

                leftEyeWhite.sprite = ResRefMgr.Instance.sanjiaoBrightPurple[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.sanjiaoBrightPurple[4];

                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoBrightPurple[6];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoBrightPurple[7];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoBrightPurple[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoBrightPurple[8];
                }

                break;
            case FishColor.Purple:

                body.sprite = ResRefMgr.Instance.sanjiaoPurple[0];
                tail.sprite = ResRefMgr.Instance.sanjiaoPurple[1];
                leftFin.sprite = ResRefMgr.Instance.sanjiaoPurple[3];
                rightFin.sprite = ResRefMgr.Instance.sanjiaoPurple[2];

                leftEyeWhite.sprite = ResRefMgr.Instance.sanjiaoPurple[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.sanjiaoPurple[4];

                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoPurple[6];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoPurple[7];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoPurple[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoPurple[8];
                }

                break;
            case FishColor.DarkPurple:

                body.sprite = ResRefMgr.Instance.sanjiaoDarkPurple[0];
                tail.sprite = ResRefMgr.Instance.sanjiaoDarkPurple[1];
                leftFin.sprite = ResRefMgr.Instance.sanjiaoDarkPurple[3];
                rightFin.sprite = ResRefMgr.Instance.sanjiaoDarkPurple[2];

                leftEyeWhite.sprite = ResRefMgr.Instance.sanjiaoDarkPurple[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.sanjiaoDarkPurple[4];

                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoDarkPurple[6];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoDarkPurple[7];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoDarkPurple[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoDarkPurple[8];
                }

                break;
            case FishColor.Blue:

                body.sprite = ResRefMgr.Instance.sanjiaoBlue[0];
                tail.sprite = ResRefMgr.Instance.sanjiaoBlue[1];
                leftFin.sprite = ResRefMgr.Instance.sanjiaoBlue[3];
                rightFin.sprite = ResRefMgr.Instance.sanjiaoBlue[2];

                leftEyeWhite.sprite = ResRefMgr.Instance.sanjiaoBlue[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.sanjiaoBlue[4];

                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoBlue[6];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoBlue[7];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoBlue[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoBlue[8];
                }

                break;
            case FishColor.Cyan:

                body.sprite = ResRefMgr.Instance.sanjiaoCyan[0];
                tail.sprite = ResRefMgr.Instance.sanjiaoCyan[1];
                leftFin.sprite = ResRefMgr.Instance.sanjiaoCyan[3];
                rightFin.sprite = ResRefMgr.Instance.sanjiaoCyan[2];

                leftEyeWhite.sprite = ResRefMgr.Instance.sanjiaoCyan[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.sanjiaoCyan[4];

                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoCyan[6];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoCyan[7];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoCyan[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoCyan[8];
                }

                break;
            case FishColor.Green:

                body.sprite = ResRefMgr.Instance.sanjiaoGreen[0];
                tail.sprite = ResRefMgr.Instance.sanjiaoGreen[1];
                leftFin.sprite = ResRefMgr.Instance.sanjiaoGreen[3];
                rightFin.sprite = ResRefMgr.Instance.sanjiaoGreen[2];

                leftEyeWhite.sprite = ResRefMgr.Instance.sanjiaoGreen[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.sanjiaoGreen[4];

                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoGreen[6];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoGreen[7];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoGreen[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoGreen[8];
                }

                break;
            case FishColor.Yellow:

                body.sprite = ResRefMgr.Instance.sanjiaoYellow[0];
                tail.sprite = ResRefMgr.Instance.sanjiaoYellow[1];
                leftFin.sprite = ResRefMgr.Instance.sanjiaoYellow[2];
                rightFin.sprite = ResRefMgr.Instance.sanjiaoYellow[3];

                leftEyeWhite.sprite = ResRefMgr.Instance.sanjiaoYellow[5];
                rightEyeWhite.sprite = ResRefMgr.Instance.sanjiaoYellow[4];

                if (bigEye)
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoYellow[6];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoYellow[7];
                }
                else
                {
                    rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoYellow[9];
                    leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoYellow[8];
                }

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Swings a transform around its local Z axis from its current angle out to maxAngle, over to
    /// minAngle and back to 0, looping forever. The middle leg spans twice the angle and gets twice
    /// the time, so speed is constant: for −10/10 at 0.5 s the cycle is 0.5 + 1 + 0.5 = 2 s at 20
    /// degrees per second.
    /// </summary>
    private void SwingLoop(Transform tran, int minAngle, int maxAngle, float loopTime)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(tran.DOLocalRotate(Vector3.forward * maxAngle, loopTime).SetEase(Ease.Linear))
                .Append(tran.DOLocalRotate(Vector3.forward * minAngle, loopTime * 2).SetEase(Ease.Linear))
                .Append(tran.DOLocalRotate(Vector3.zero, loopTime).SetEase(Ease.Linear))
                .SetLoops(-1);
    }

    /// <summary>
    /// Runs only through Update's guards; when the wait runs out it resets the timer, draws the
    /// next wait and starts the wink toward the other pupil size.
    /// </summary>
    private void UpdateWink()
    {
        timer += Time.deltaTime;

        if (timer >= waitTime)
        {
            timer = 0;
            waitTime = UnityEngine.Random.Range(2f, 5f);

            // bigEye does not change until the started sequence ends 0.5 s later, but the next
            // check is at least 2 s away, so the same direction is never started twice in a row.
            if (bigEye)
            {
                EyeAnimationToSmall();
                return;
            }

            if (!bigEye)
            {
                EyeAnimationToBig();
                return;
            }
        }
    }
    /// <summary>
    /// Timeline: both pupils shrink to scale 0 over 0–0.25 s, the sprites are swapped at 0.25 s
    /// while nothing is visible, both grow back to 1 by 0.5 s, then bigEye is cleared.
    /// </summary>
    private void EyeAnimationToSmall()
    {
        if (eyePointSamll != null)
        {
            // Replays the cached sequence from the start, which works only because auto-kill was
            // turned off when it was built.
            eyePointSamll.Restart();
            return;
        }

        eyePointSamll = DOTween.Sequence();
        eyePointSamll.Insert(0, leftEyePoint.transform.DOScale(0, winkTime));
        eyePointSamll.Insert(0, rightEyePoint.transform.DOScale(0, winkTime));
        eyePointSamll.AppendCallback(() =>
        {
            // 8 for the left and 9 for the right match the small-pupil indices that ChangeColor
            // uses.
            ChangeEyePoint(8, 9);
        });

        //眼球回弹
        eyePointSamll.Append(leftEyePoint.transform.DOScale(1, winkTime));
        // Inserting at winkTime, where the left pupil's appended tween also starts, makes both
        // pupils grow back together.
        eyePointSamll.Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime));
        eyePointSamll.AppendCallback(() =>
        {
            bigEye = false;
        });
        // Without this DOTween would dispose of the sequence after its first run, and the Restart
        // call above would act on a dead tween.
        eyePointSamll.SetAutoKill(false);
    }

    /// <summary>
    /// Mirror of EyeAnimationToSmall that swaps in the big pupils (7 left, 6 right) and sets bigEye
    /// once the pupils have grown back.
    /// </summary>
    private void EyeAnimationToBig()
    {
        if (eyePointBig != null)
        {
            eyePointBig.Restart();
            return;
        }

        eyePointBig = DOTween.Sequence();

        eyePointBig.Insert(0, leftEyePoint.transform.DOScale(0, winkTime));
        eyePointBig.Insert(0, rightEyePoint.transform.DOScale(0, winkTime));
        eyePointBig.AppendCallback(() =>
        {
            ChangeEyePoint(7, 6);
        });

        //眼球回弹
        eyePointBig.Append(leftEyePoint.transform.DOScale(1, winkTime));
        eyePointBig.Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime));
        eyePointBig.AppendCallback(() =>
        {
            bigEye = true;
        });
        eyePointBig.SetAutoKill(false);
    }

    /// <summary>
    /// Swaps only the pupil sprites, using the same per-color arrays as ChangeColor; Empty and
    /// unlisted colors change nothing.
    /// </summary>
    private void ChangeEyePoint(int leftIndex, int rightIndex)
    {
        switch (self.FColor)
        {
            case FishColor.Red:
                leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoRed[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoRed[rightIndex];
                break;
            case FishColor.Pink:
                leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoPink[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoPink[rightIndex];
                break;
            case FishColor.BrightPurple:
                leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoBrightPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoBrightPurple[rightIndex];
                break;
            case FishColor.Purple:
                leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoPurple[rightIndex];
                break;
            case FishColor.DarkPurple:
                leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoDarkPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoDarkPurple[rightIndex];
                break;
            case FishColor.Blue:
                leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoBlue[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoBlue[rightIndex];
                break;
            case FishColor.Cyan:
                leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoCyan[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoCyan[rightIndex];
                break;
            case FishColor.Green:
                leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoGreen[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoGreen[rightIndex];
                break;
            case FishColor.Yellow:
                leftEyePoint.sprite = ResRefMgr.Instance.sanjiaoYellow[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.sanjiaoYellow[rightIndex];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Splitting is skipped for path fish, for fish that were themselves split off, for Small fish
    /// and for fish at or below a quarter of their constHp.
    /// </summary>
    private void UpdateShoot()
    {
        if (self.pathFish)
        {
            return;
        }

        if (beShoot)
        {
            return;
        }

        if (self.size == FishSize.Small)
        {
            return;
        }

        // With constHp 200, splitting stops once HP is 50 or less; the check runs only before a
        // burst, so the three shots inside one burst can take HP lower.
        if (self.HP <= self.constHp * 0.25)
        {
            return;
        }

        shootTimer += Time.deltaTime;
        if (shootTimer >= shootRate)
        {
            shootTimer = 0;
            shootRate = UnityEngine.Random.Range(3f, 6f);
            // Each of the three calls checks HP on its own, so a burst can spawn three, two, one
            // or no fish.
            ShootOne();
            ShootOne();
            ShootOne();
            DisplayShootEffect();
        }
    }

    /// <summary>
    /// Takes a ceiling share of 20–50% of constHp from this fish and gives exactly that amount as
    /// HP to a new fish of the same name and the next size, so no HP is created or lost.
    /// </summary>
    private void ShootOne()
    {
        count++;
        // Reseeds the shared UnityEngine.Random state, so the share below and the movement choice
        // at the end follow from sortingId + count, and any later random calls in the game
        // continue from this seed.
        UnityEngine.Random.InitState(self.sortingId + count);
        // With constHp 100 and a draw of 0.37 the share is 37; Math.Ceiling turns a value such as
        // 36.2 into 37.
        shootHp = self.constHp * UnityEngine.Random.Range(0.2f, 0.5f);
        shootHp = Math.Ceiling(shootHp);
        // If HP is 30 and the share is 37 the shot is skipped, but count has already moved on, so
        // the next call draws a different share.
        if (self.HP < shootHp)
        {
            return;
        }
        self.HP -= shootHp;

        tempFish = FishMgr.Instance.CreateDesignatedFish(self.name, self.size + 1, shootHp);
        tempFish.transform.position = shootPoint.position;
        tempFish.transform.rotation = base.transform.rotation;
        // Reads this component back from the new fish to mark it beShoot and to play its pop-in.
        shootFish = tempFish.GetComponent<Fish_sanjiao>();
        shootFish.beShoot = true;
        // The new fish grows from scale 0 to full size over 0.5 s at the shoot point.
        shootFish.shootAnimNode.localScale = Vector3.zero;
        shootFish.shootAnimNode.DOScale(1f, 0.5f);
        tempFish.bubble.Follow();
        tempFish.enterGame = true;
        tempFish.move = true;
        // Each spawned fish has an even chance of the Straight or the Turn movement type.
        if (UnityEngine.Random.value < 0.5f)
        {
            tempFish.moveType = MoveType.Straight;
        }
        else
        {
            tempFish.moveType = MoveType.Turn;
        }
    }

    /// <summary>
    /// Parents the pooled effect to this fish at its local origin so the effect moves with it;
    /// tempEffect is overwritten on every burst.
    /// </summary>
    private void DisplayShootEffect()
    {
        tempEffect = GamePool.SpawnShootFishEffect(this).transform;
        tempEffect.SetParent(transform);
        tempEffect.localPosition = Vector3.zero;
    }

    public void ShootAnim()
    {

    }

    /// <summary>
    /// Enables Update's blink and split logic and gives the first blink a random 2–5 s delay.
    /// </summary>
    public override void EnterGameInit()
    {
        update = true;

        waitTime = UnityEngine.Random.Range(2f, 5f);
    }
}
