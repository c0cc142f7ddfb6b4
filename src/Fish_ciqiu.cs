/*
 * Animates a spiky fish made of several sprites and makes it blink. Start sets up endless DOTween
 * swing loops for the body, five thorns and tail, which run whatever the fish's state. The
 * blinking is driven from Update, but only after EnterGameInit has switched it on and only while
 * the owning BaseFish is alive. SettingSortLayer and ChangeColor are called from outside: one
 * stacks the sprites above the fish's sortingId, the other swaps in the sprite set for the fish's
 * FColor.
 */
using DG.Tweening;
using UnityEngine;
using Random=UnityEngine.Random;

public class Fish_ciqiu: FishComFunc
{
    /// <summary>
    /// Owning fish: its death flag gates Update, its sortingId offsets every sprite in
    /// SettingSortLayer, and its FColor picks the sprite set in ChangeColor.
    /// </summary>
    public BaseFish self;

    public SpriteRenderer body;
    public SpriteRenderer openEye;
    public SpriteRenderer closeEye;
    public SpriteRenderer tail;
    public SpriteRenderer thorn1;
    public SpriteRenderer thorn2;
    public SpriteRenderer thorn3;
    public SpriteRenderer thorn4;
    public SpriteRenderer thorn5;

    public Transform bodyNode;
    public Transform thorn1Node;
    public Transform thorn2Node;
    public Transform thorn3Node;
    public Transform thorn4Node;
    public Transform thorn5Node;
    public Transform tailNode;

    /// <summary>
    /// Stays false until EnterGameInit, so no blink can start before the fish has entered the game.
    /// </summary>
    private bool update=false;

    /// <summary>
    /// Seconds since the last blink, built up from Time.deltaTime in UpdateWink and reset to 0 at
    /// each blink.
    /// </summary>
    private float timer=0;
    private Tweener twWink;

    /// <summary>
    /// Seconds to wait before the next blink; EnterGameInit replaces this starting value with a
    /// random one, and each blink picks a new one.
    /// </summary>
    private float waitTime=2;
    /// <summary>
    /// Length of one blink tween in seconds, used only when the tweener is first built.
    /// </summary>
    private float winkTime=0.5f;

    void Start()
    {
        // Each part gets its own endless sequence; with loopTime 0.5 one cycle takes 0.5 + 1 + 0.5
        // = 2 seconds.
        SwingLoop(bodyNode, -2, 2, 0.5f);
        SwingLoop(thorn1Node, -15, 15, 0.5f);
        // The angle pair is reversed here, so this thorn turns to -15 first while thorn1 turns to
        // +15, which puts them in opposite phase.
        SwingLoop(thorn2Node, 15, -15, 0.5f);
        SwingLoop(thorn3Node, 10, -10, 0.5f);
        SwingLoop(thorn4Node, 10, -10, 0.5f);
        SwingLoop(thorn5Node, 15, -15, 0.5f);
        // The tail swings faster: one cycle takes 0.4 + 0.8 + 0.4 = 1.6 seconds.
        SwingLoop(tailNode, -8, 8, 0.4f);
    }


    void Update()
    {
        // A dead fish stops blinking, but its swing sequences keep running because nothing here
        // stops them.
        if (self.death)
        {
            return;
        }
        if (update==false)
        {
            return;
        }

        UpdateWink();
    }

    /// <summary>
    /// Base draw order, from back to front: tail 0, body 1, all thorns 2, open eye 3, closed eye 4.
    /// The closed eye is on top, so fading it in hides the open eye.
    /// </summary>
    void SetSortingLayer()
    {
        tail.sortingOrder = 0;

        body.sortingOrder = 1;

        thorn1.sortingOrder = 2;
        thorn2.sortingOrder = 2;
        thorn3.sortingOrder = 2;
        thorn4.sortingOrder = 2;
        thorn5.sortingOrder = 2;

        openEye.sortingOrder = 3;

        closeEye.sortingOrder = 4;
    }

    /// <summary>
    /// Resets to the base orders first so that repeated calls do not keep adding sortingId; with
    /// sortingId 10 the result is tail 10, body 11, thorns 12, open eye 13, closed eye 14.
    /// </summary>
    public override void SettingSortLayer()
    {
        SetSortingLayer();
        tail.sortingOrder += self.sortingId;

        body.sortingOrder += self.sortingId;

        thorn1.sortingOrder += self.sortingId;
        thorn2.sortingOrder += self.sortingId;
        thorn3.sortingOrder += self.sortingId;
        thorn4.sortingOrder += self.sortingId;
        thorn5.sortingOrder += self.sortingId;

        openEye.sortingOrder += self.sortingId;

        closeEye.sortingOrder += self.sortingId;
    }

    public override void ChangeColor()
    {
        // Every colour array uses the same layout: 0 body, 1 to 5 thorns in order, 6 tail, 7
        // closed eye, 8 open eye, so each array needs at least nine entries.
        switch (self.FColor)
        {
            case FishColor.Red:
                body.sprite = ResRefMgr.Instance.ciqiuRed[0];
                openEye.sprite = ResRefMgr.Instance.ciqiuRed[8];
                closeEye.sprite = ResRefMgr.Instance.ciqiuRed[7];
                tail.sprite = ResRefMgr.Instance.ciqiuRed[6];
                thorn1.sprite = ResRefMgr.Instance.ciqiuRed[1];
                thorn2.sprite = ResRefMgr.Instance.ciqiuRed[2];
                thorn3.sprite = ResRefMgr.Instance.ciqiuRed[3];
                thorn4.sprite = ResRefMgr.Instance.ciqiuRed[4];
                thorn5.sprite = ResRefMgr.Instance.ciqiuRed[5];
                break;
            case FishColor.Pink:
                body.sprite = ResRefMgr.Instance.ciqiuPink[0];
                openEye.sprite = ResRefMgr.Instance.ciqiuPink[8];
                closeEye.sprite = ResRefMgr.Instance.ciqiuPink[7];
                tail.sprite = ResRefMgr.Instance.ciqiuPink[6];
                thorn1.sprite = ResRefMgr.Instance.ciqiuPink[1];
                thorn2.sprite = ResRefMgr.Instance.ciqiuPink[2];
                thorn3.sprite = ResRefMgr.Instance.ciqiuPink[3];
                thorn4.sprite = ResRefMgr.Instance.ciqiuPink[4];
                thorn5.sprite = ResRefMgr.Instance.ciqiuPink[5];
                break;
            case FishColor.BrightPurple:
                body.sprite = ResRefMgr.Instance.ciqiuBrightPurple[0];
                openEye.sprite = ResRefMgr.Instance.ciqiuBrightPurple[8];
                closeEye.sprite = ResRefMgr.Instance.ciqiuBrightPurple[7];
                tail.sprite = ResRefMgr.Instance.ciqiuBrightPurple[6];
                thorn1.sprite = ResRefMgr.Instance.ciqiuBrightPurple[1];
                thorn2.sprite = ResRefMgr.Instance.ciqiuBrightPurple[2];
                thorn3.sprite = ResRefMgr.Instance.ciqiuBrightPurple[3];
                thorn4.sprite = ResRefMgr.Instance.ciqiuBrightPurple[4];
                thorn5.sprite = ResRefMgr.Instance.ciqiuBrightPurple[5];
                break;
            case FishColor.Purple:
                body.sprite = ResRefMgr.Instance.ciqiuPurple[0];
                openEye.sprite = ResRefMgr.Instance.ciqiuPurple[8];
                closeEye.sprite = ResRefMgr.Instance.ciqiuPurple[7];
                tail.sprite = ResRefMgr.Instance.ciqiuPurple[6];
                thorn1.sprite = ResRefMgr.Instance.ciqiuPurple[1];
                thorn2.sprite = ResRefMgr.Instance.ciqiuPurple[2];
                thorn3.sprite = ResRefMgr.Instance.ciqiuPurple[3];
                thorn4.sprite = ResRefMgr.Instance.ciqiuPurple[4];
                thorn5.sprite = ResRefMgr.Instance.ciqiuPurple[5];
                break;
            case FishColor.Blue:
                body.sprite = ResRefMgr.Instance.ciqiuBlue[0];
                openEye.sprite = ResRefMgr.Instance.ciqiuBlue[8];
                closeEye.sprite = ResRefMgr.Instance.ciqiuBlue[7];
                tail.sprite = ResRefMgr.Instance.ciqiuBlue[6];
                thorn1.sprite = ResRefMgr.Instance.ciqiuBlue[1];
                thorn2.sprite = ResRefMgr.Instance.ciqiuBlue[2];
                thorn3.sprite = ResRefMgr.Instance.ciqiuBlue[3];
                thorn4.sprite = ResRefMgr.Instance.ciqiuBlue[4];
                thorn5.sprite = ResRefMgr.Instance.ciqiuBlue[5];
                break;
            case FishColor.DarkPurple:
                body.sprite = ResRefMgr.Instance.ciqiuDarkPurple[0];
                openEye.sprite = ResRefMgr.Instance.ciqiuDarkPurple[8];
                closeEye.sprite = ResRefMgr.Instance.ciqiuDarkPurple[7];
                tail.sprite = ResRefMgr.Instance.ciqiuDarkPurple[6];
                thorn1.sprite = ResRefMgr.Instance.ciqiuDarkPurple[1];
                thorn2.sprite = ResRefMgr.Instance.ciqiuDarkPurple[2];
                thorn3.sprite = ResRefMgr.Instance.ciqiuDarkPurple[3];
                thorn4.sprite = ResRefMgr.Instance.ciqiuDarkPurple[4];
                thorn5.sprite = ResRefMgr.Instance.ciqiuDarkPurple[5];
                break;
            case FishColor.Cyan:
                body.sprite = ResRefMgr.Instance.ciqiuCyan[0];
                openEye.sprite = ResRefMgr.Instance.ciqiuCyan[8];
                closeEye.sprite = ResRefMgr.Instance.ciqiuCyan[7];
                tail.sprite = ResRefMgr.Instance.ciqiuCyan[6];
                thorn1.sprite = ResRefMgr.Instance.ciqiuCyan[1];
                thorn2.sprite = ResRefMgr.Instance.ciqiuCyan[2];
                thorn3.sprite = ResRefMgr.Instance.ciqiuCyan[3];
                thorn4.sprite = ResRefMgr.Instance.ciqiuCyan[4];
                thorn5.sprite = ResRefMgr.Instance.ciqiuCyan[5];
                break;
            case FishColor.Green:
                body.sprite = ResRefMgr.Instance.ciqiuGreen[0];
                openEye.sprite = ResRefMgr.Instance.ciqiuGreen[8];
                closeEye.sprite = ResRefMgr.Instance.ciqiuGreen[7];
                tail.sprite = ResRefMgr.Instance.ciqiuGreen[6];
                thorn1.sprite = ResRefMgr.Instance.ciqiuGreen[1];
                thorn2.sprite = ResRefMgr.Instance.ciqiuGreen[2];
                thorn3.sprite = ResRefMgr.Instance.ciqiuGreen[3];
                thorn4.sprite = ResRefMgr.Instance.ciqiuGreen[4];
                thorn5.sprite = ResRefMgr.Instance.ciqiuGreen[5];
                break;
            case FishColor.Yellow:
                body.sprite = ResRefMgr.Instance.ciqiuYellow[0];
                openEye.sprite = ResRefMgr.Instance.ciqiuYellow[8];
                closeEye.sprite = ResRefMgr.Instance.ciqiuYellow[7];
                tail.sprite = ResRefMgr.Instance.ciqiuYellow[6];
                thorn1.sprite = ResRefMgr.Instance.ciqiuYellow[1];
                thorn2.sprite = ResRefMgr.Instance.ciqiuYellow[2];
                thorn3.sprite = ResRefMgr.Instance.ciqiuYellow[3];
                thorn4.sprite = ResRefMgr.Instance.ciqiuYellow[4];
                thorn5.sprite = ResRefMgr.Instance.ciqiuYellow[5];
                break;
            // Any other colour, Empty included, leaves the current sprites unchanged.
            default:
                break;
        }
    }

     /// <summary>
     /// Turns from rest to maxAngle, then over twice the time sweeps to minAngle, then returns to
     /// 0, and restarts forever. The first target is the second parameter, so the order of the pair
     /// sets the direction.
     /// </summary>
     void SwingLoop(Transform tran, int minAngle, int maxAngle, float loopTime)
    {
        var seq = DOTween.Sequence();
        seq.Append(tran.DOLocalRotate(Vector3.forward * maxAngle, loopTime).SetEase(Ease.Linear))
            .Append(tran.DOLocalRotate(Vector3.forward * minAngle, loopTime * 2).SetEase(Ease.Linear))
            .Append(tran.DOLocalRotate(Vector3.zero, loopTime).SetEase(Ease.Linear))
            .SetLoops(-1, LoopType.Restart);
    }

    /// <summary>
    /// Blinks once timer reaches waitTime, then resets the timer and picks a new float wait between
    /// 2 and 5 seconds, so blinks come at irregular intervals.
    /// </summary>
    void UpdateWink(){
        timer+=Time.deltaTime;
        if(timer>=waitTime){
            timer=0;
            waitTime=Random.Range(2f,5f);
            Wink();
        }
    }

    /// <summary>
    /// Ease.Flash with an overshoot of 2 gives an even number of flashes, so the closed eye's alpha
    /// rises toward 1 and ends back at the value it had when the tweener was built: a short blink.
    /// </summary>
    void Wink(){
        if(twWink!=null){
            twWink.Restart();
        }
        else{
            // Made once with auto-kill off; later blinks replay it.
            twWink = closeEye.DOFade(1f, winkTime).SetEase(Ease.Flash,2).SetAutoKill(false);
        }
    }


    /// <summary>
    /// Switches on blinking and picks a random first wait of 2 to 5 seconds, so fish that enter
    /// together do not blink in step.
    /// </summary>
    public override void EnterGameInit()
    {
        update = true;
        waitTime=Random.Range(2f,5f);
    }
}
