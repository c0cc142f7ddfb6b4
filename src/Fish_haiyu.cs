/*
 * Animates one fish built from separate sprite parts: the tail and fins swing forever on DOTween
 * loops, and the pupils now and then shrink, swap to the other sprite pair and grow back. Every
 * part's sprite and draw order follow the owning BaseFish's colour and sortingId. Sprites come
 * from one array per colour on ResRefMgr.Instance: index 0 is the body, 1 and 2 the left and right
 * fins, 3 the tail, 4 the eye, and 5/6 and 7/8 the two pupil pairs. The bigEye flag is shared by
 * ChangeColor, UpdateWink and both wink sequences, and decides which pupil pair is shown and which
 * sequence runs next. Winking starts only after EnterGameInit and pauses while self.death is true.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Fish_haiyu : FishComFunc
{
   
    /// <summary>
    /// The fish whose death flag, FColor and sortingId this component reads on every use.
    /// </summary>
    public BaseFish       self;
    public SpriteRenderer body;
    public SpriteRenderer leftfin;
    public SpriteRenderer rightfin;
    public SpriteRenderer tail;
    public SpriteRenderer leftEyePoint;
    public SpriteRenderer rightEyePoint;
    public SpriteRenderer eye;
    public Transform      tailNode;
    public Transform      leftFinNode;
    public Transform      rightFinNode;

    /// <summary>
    /// Gates winking in Update; it stays false until EnterGameInit sets it.
    /// </summary>
    private bool         update;

    /// <summary>
    /// Each sequence is built on first use and kept alive by SetAutoKill(false), so later winks
    /// restart it rather than build a new one.
    /// </summary>
    private Sequence     eyePointSamll;
    private Sequence     eyePointBig;

    /// <summary>
    /// Seconds of Update time gathered since the last wink started, reset to 0 when a wink begins.
    /// </summary>
    private float        timer;

    /// <summary>
    /// True while pupil sprites 5/6 are shown. A wink flips it only when its sequence ends, not
    /// when it starts.
    /// </summary>
    public bool          bigEye = true;
    /// <summary>
    /// Delay before the next wink, re-rolled between 2 and 5 seconds each time a wink starts.
    /// </summary>
    private float        waitTime = 2;
    /// <summary>
    /// Length of each half of a wink, shrink and then grow, so with 0.25 a whole wink takes 0.5
    /// seconds.
    /// </summary>
    private float        winkTime = 0.25f;

    void Start()
    {
        // The tail and right fin get a negative max angle and the left fin a positive one, so the
        // two fins swing in mirror image. These loops start in Start and run even before
        // EnterGameInit enables winking.
        SwingLoop(tailNode, 30, -30, 0.5f);
        SwingLoop(leftFinNode, -15, 15, 0.5f);
        SwingLoop(rightFinNode, 15, -15, 0.5f);
    }

    void Update()
    {
        // The death check comes first, so a dead fish stops winking. The swing loops are tweens
        // not driven by Update, so they keep running.
        if(self.death){
            return;
        }
        if(!update){
            return;
        }
        UpdateWink();
    }

    /// <summary>
    /// Sets the base order inside one fish: tail and fins behind the body, eye over the body,
    /// pupils on top. It resets every value, so the offset added afterwards never builds up over
    /// repeated calls.
    /// </summary>
    private void SetSortingLayer(){
        tail.sortingOrder = 0;
        leftfin.sortingOrder = 0;
        rightfin.sortingOrder = 0;
        body.sortingOrder = 1;
        eye.sortingOrder = 2;
        leftEyePoint.sortingOrder = 3;
        rightEyePoint.sortingOrder = 3;
    }

    /// <summary>
    /// Adds sortingId to the base order. For example, sortingId 10 gives tail and fins 10, body 11,
    /// eye 12 and pupils 13. Two fish keep their parts from interleaving only if their sortingIds
    /// differ by at least 4.
    /// </summary>
    public override void SettingSortLayer(){
        SetSortingLayer();
        tail.sortingOrder += self.sortingId;
        leftfin.sortingOrder += self.sortingId;
        rightfin.sortingOrder += self.sortingId;
        body.sortingOrder += self.sortingId;
        eye.sortingOrder += self.sortingId;
        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;
    }

    /// <summary>
    /// Picks the array for the fish's colour and assigns all seven sprites. The pupils follow the
    /// current bigEye, so a recolour keeps the present pupil size. A colour missing from the switch
    /// leaves every sprite as it was.
    /// </summary>
    public override void ChangeColor(){
        switch (self.FColor)
        {
            case FishColor.Red:
                tail.sprite = ResRefMgr.Instance.haiyuRed[3];
                leftfin.sprite = ResRefMgr.Instance.haiyuRed[1];
                rightfin.sprite = ResRefMgr.Instance.haiyuRed[2];
                body.sprite = ResRefMgr.Instance.haiyuRed[0];
                eye.sprite = ResRefMgr.Instance.haiyuRed[4];
                if(bigEye){
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuRed[5];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuRed[6];
                }
                else{
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuRed[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuRed[8];
                }
                break;
            case FishColor.Pink:
                tail.sprite = ResRefMgr.Instance.haiyuPink[3];
                leftfin.sprite = ResRefMgr.Instance.haiyuPink[1];
                rightfin.sprite = ResRefMgr.Instance.haiyuPink[2];
                body.sprite = ResRefMgr.Instance.haiyuPink[0];
                eye.sprite = ResRefMgr.Instance.haiyuPink[4];
                if(bigEye){
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuPink[5];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuPink[6];
                }
                else{
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuPink[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuPink[8];
                }
                break;
            case FishColor.BrightPurple:
                tail.sprite = ResRefMgr.Instance.haiyuBrightPurple[3];
                leftfin.sprite = ResRefMgr.Instance.haiyuBrightPurple[1];
                rightfin.sprite = ResRefMgr.Instance.haiyuBrightPurple[2];
                body.sprite = ResRefMgr.Instance.haiyuBrightPurple[0];
                eye.sprite = ResRefMgr.Instance.haiyuBrightPurple[4];
                if(bigEye){
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuBrightPurple[5];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuBrightPurple[6];
                }
                else{
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuBrightPurple[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuBrightPurple[8];
                }
                break;
            case FishColor.Purple:
                tail.sprite = ResRefMgr.Instance.haiyuPurple[3];
                leftfin.sprite = ResRefMgr.Instance.haiyuPurple[1];
                rightfin.sprite = ResRefMgr.Instance.haiyuPurple[2];
                body.sprite = ResRefMgr.Instance.haiyuPurple[0];
                eye.sprite = ResRefMgr.Instance.haiyuPurple[4];
                if(bigEye){
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuPurple[5];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuPurple[6];
                }
                else{
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuPurple[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuPurple[8];
                }
                break;
            case FishColor.DarkPurple:
                tail.sprite = ResRefMgr.Instance.haiyuDarkPurple[3];
                leftfin.sprite = ResRefMgr.Instance.haiyuDarkPurple[1];
                rightfin.sprite = ResRefMgr.Instance.haiyuDarkPurple[2];
                body.sprite = ResRefMgr.Instance.haiyuDarkPurple[0];
                eye.sprite = ResRefMgr.Instance.haiyuDarkPurple[4];
                if(bigEye){
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuDarkPurple[5];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuDarkPurple[6];
                }
                else{
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuDarkPurple[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuDarkPurple[8];
                }
                break;
            case FishColor.Blue:
                tail.sprite = ResRefMgr.Instance.haiyuBlue[3];
                leftfin.sprite = ResRefMgr.Instance.haiyuBlue[1];
                rightfin.sprite = ResRefMgr.Instance.haiyuBlue[2];
                body.sprite = ResRefMgr.Instance.haiyuBlue[0];
                eye.sprite = ResRefMgr.Instance.haiyuBlue[4];
                if(bigEye){
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuBlue[5];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuBlue[6];
                }
                else{
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuBlue[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuBlue[8];
                }
                break;
            case FishColor.Cyan:
                tail.sprite = ResRefMgr.Instance.haiyuCyan[3];
                leftfin.sprite = ResRefMgr.Instance.haiyuCyan[1];
                rightfin.sprite = ResRefMgr.Instance.haiyuCyan[2];
                body.sprite = ResRefMgr.Instance.haiyuCyan[0];
                eye.sprite = ResRefMgr.Instance.haiyuCyan[4];
                if(bigEye){
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuCyan[5];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuCyan[6];
                }
                else{
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuCyan[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuCyan[8];
                }
                break;
            case FishColor.Green:
                tail.sprite = ResRefMgr.Instance.haiyuGreen[3];
                leftfin.sprite = ResRefMgr.Instance.haiyuGreen[1];
                rightfin.sprite = ResRefMgr.Instance.haiyuGreen[2];
                body.sprite = ResRefMgr.Instance.haiyuGreen[0];
                eye.sprite = ResRefMgr.Instance.haiyuGreen[4];
                if(bigEye){
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuGreen[5];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuGreen[6];
                }
                else{
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuGreen[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuGreen[8];
                }
                break;
            case FishColor.Yellow:
                tail.sprite = ResRefMgr.Instance.haiyuYellow[3];
                leftfin.sprite = ResRefMgr.Instance.haiyuYellow[1];
                rightfin.sprite = ResRefMgr.Instance.haiyuYellow[2];
                body.sprite = ResRefMgr.Instance.haiyuYellow[0];
                eye.sprite = ResRefMgr.Instance.haiyuYellow[4];
                if(bigEye){
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuYellow[5];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuYellow[6];
                }
                else{
                    leftEyePoint.sprite = ResRefMgr.Instance.haiyuYellow[7];
                    rightEyePoint.sprite = ResRefMgr.Instance.haiyuYellow[8];
                }
                break;
        }
    }

    /// <summary>
    /// Time only gathers while Update gets past its gates. At 60 fps a waitTime of 3 fires after
    /// about 180 frames. Because waitTime is never below 2 and a wink lasts 0.5 seconds, bigEye has
    /// always flipped before the next wink checks it.
    /// </summary>
    private void UpdateWink(){
        timer += Time.deltaTime;
        if(timer >= waitTime){
            timer = 0;
            waitTime = Random.Range(2,5f);
            if(bigEye){
                EyeAnimationToSmall();
            }
            else{
                EyeAnimationToBig();
            }
        }
        
    }

    /// <summary>
    /// Timeline with winkTime 0.25: both pupils scale to 0 from 0 to 0.25 s, and sprites 7/8 are
    /// swapped in at 0.25 s while they are invisible. They grow back to 1 from 0.25 to 0.5 s, and
    /// bigEye turns false at 0.5 s.
    /// </summary>
    private void EyeAnimationToSmall(){
        // Restart replays the cached tweens from the start. They scale to fixed values 0 and 1, so
        // replays look the same however the previous run ended.
        if(eyePointSamll != null){
            eyePointSamll.Restart();
        }
        else{
            eyePointSamll = DOTween.Sequence();
            // Insert at time 0 runs the right pupil's shrink alongside the left's, so both eyes
            // close together.
            eyePointSamll.Append(leftEyePoint.transform.DOScale(0,winkTime))
                .Insert(0, rightEyePoint.transform.DOScale(0, winkTime))
                .AppendCallback(()=>{
                    ChangeEyePoint(7,8);          
                })
                .Append(leftEyePoint.transform.DOScale(1, winkTime))
                .Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime))
                .AppendCallback(()=>{
                    bigEye = false;
                })
                .SetAutoKill(false);
        }
    }

    /// <summary>
    /// Mirror of EyeAnimationToSmall: it shrinks both pupils, swaps in sprites 5/6 while they are
    /// invisible, grows them back and then sets bigEye true.
    /// </summary>
    private void EyeAnimationToBig(){
        if(eyePointBig != null){
            eyePointBig.Restart();
        }
        else{
            eyePointBig = DOTween.Sequence();
            eyePointBig.Append(leftEyePoint.transform.DOScale(0,winkTime))
                .Insert(0, rightEyePoint.transform.DOScale(0, winkTime))
                .AppendCallback(()=>{
                    ChangeEyePoint(5,6);          
                })
                .Append(leftEyePoint.transform.DOScale(1, winkTime))
                .Insert(winkTime, rightEyePoint.transform.DOScale(1, winkTime))
                .AppendCallback(()=>{
                    bigEye = true;
                })
                .SetAutoKill(false);
        }
    }

    /// <summary>
    /// Reads the colour when the sequence callback runs, not when the sequence was built, so a
    /// cached sequence still uses the fish's current colour. A colour with no case leaves both
    /// pupils unchanged.
    /// </summary>
    void ChangeEyePoint(int leftIndex, int rightIndex)
    {
        switch (self.FColor)
        {
            case FishColor.Red:
                leftEyePoint.sprite = ResRefMgr.Instance.haiyuRed[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.haiyuRed[rightIndex];
                break;
            case FishColor.Pink:
                leftEyePoint.sprite = ResRefMgr.Instance.haiyuPink[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.haiyuPink[rightIndex];
                break;
            case FishColor.BrightPurple:
                leftEyePoint.sprite = ResRefMgr.Instance.haiyuBrightPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.haiyuBrightPurple[rightIndex];
                break;
            case FishColor.Purple:
                leftEyePoint.sprite = ResRefMgr.Instance.haiyuPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.haiyuPurple[rightIndex];
                break;
            case FishColor.DarkPurple:
                leftEyePoint.sprite = ResRefMgr.Instance.haiyuDarkPurple[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.haiyuDarkPurple[rightIndex];
                break;
            case FishColor.Blue:
                leftEyePoint.sprite = ResRefMgr.Instance.haiyuBlue[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.haiyuBlue[rightIndex];
                break;
            case FishColor.Cyan:
                leftEyePoint.sprite = ResRefMgr.Instance.haiyuCyan[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.haiyuCyan[rightIndex];
                break;
            case FishColor.Green:
                leftEyePoint.sprite = ResRefMgr.Instance.haiyuGreen[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.haiyuGreen[rightIndex];
                break;
            case FishColor.Yellow:
                leftEyePoint.sprite = ResRefMgr.Instance.haiyuYellow[leftIndex];
                rightEyePoint.sprite = ResRefMgr.Instance.haiyuYellow[rightIndex];
                break;
        }
    }

    /// <summary>
    /// One cycle turns about local Z from 0 to maxAngle over loopTime, then to minAngle over
    /// 2×loopTime, then back to 0 over loopTime, and SetLoops(-1) repeats it forever. For the tail
    /// (30, -30, 0.5) that is 0→-30 in 0.5 s, -30→30 in 1 s and 30→0 in 0.5 s, a 2-second period.
    /// Each leg turns at 60°/s, so the linear ease gives an even swing. The sequence is not stored
    /// in a field, so this class has no handle to stop it.
    /// </summary>
    private void SwingLoop(Transform tran, int minAngle, int maxAngle, float loopTime){
        Sequence mSequence = DOTween.Sequence();
        mSequence.Append(tran.DOLocalRotate(Vector3.forward * maxAngle, loopTime, RotateMode.Fast).SetEase(Ease.Linear))
            .Append(tran.DOLocalRotate(Vector3.forward * minAngle, loopTime*2, RotateMode.Fast).SetEase(Ease.Linear))
            .Append(tran.DOLocalRotate(Vector3.zero, loopTime, RotateMode.Fast).SetEase(Ease.Linear))
            .SetLoops(-1, LoopType.Restart);
    }

    /// <summary>
    /// Turns on winking and rolls the first delay. timer gathers only while update is true, so the
    /// first wink comes after this roll.
    /// </summary>
    public override void EnterGameInit(){
        update = true;
        waitTime = Random.Range(2,5f);
    }
}
