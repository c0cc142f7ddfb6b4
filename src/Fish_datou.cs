/*
 * Animates a fish with big eyes and lets it heal one nearby fish at a time. Start sets up endless
 * fin swings. After EnterGameInit, Update makes both eyes blink and runs the heal logic. While
 * idle, the heal logic checks FishMgr.Instance.fishEnterGameList every 0.1 s for a wounded fish in
 * range. Once it has a target, it draws a coloured LineRenderer to it and, every 0.2 s, restores
 * 1% of the target's constHp. It also takes the same amount off FishMgr.Instance.allDamage.
 * Healing ends when the target is full, dead or out of range, or when this fish dies. The other
 * fish's HP and the shared allDamage total are the state it changes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class Fish_datou : FishComFunc
{
    /// <summary>
    /// Owning fish: supplies the death, pathFish, sortingId and FColor values read throughout this
    /// class.
    /// </summary>
    public BaseFish self;

    public SpriteRenderer leftFin;
    public SpriteRenderer rightFin;
    public SpriteRenderer body;
    public SpriteRenderer leftEyeWhite;
    public SpriteRenderer rightEyeWhite;
    public SpriteRenderer leftEyePoint;
    public SpriteRenderer rightEyePoint;
    public SpriteRenderer leftEyelid;
    public SpriteRenderer rightEyelid;

    public Transform leftFinNode;
    public Transform rightFinNode;
    /// <summary>
    /// Beam to the heal target; it holds two points only while a heal is running and zero points
    /// otherwise.
    /// </summary>
    public LineRenderer line;

    /// <summary>
    /// Stays false until EnterGameInit; until then Update skips everything, including the cleanup
    /// on death.
    /// </summary>
    private bool update = false;
    private Tweener twleftWink;
    private Tweener twrightWink;
    private float timer;
    private float winkTime = 0.4f;
    /// <summary>
    /// The first blink comes 1 second after EnterGameInit; after that UpdateWink replaces this
    /// value.
    /// </summary>
    private float waiteTime = 1f;

    /// <summary>
    /// True only while cureObeject is set and being healed; it is set in SetCureObjectAndStartCure
    /// and cleared when the target is full, dead or out of range.
    /// </summary>
    private bool curing;
    private float cureTimer = 0;
    /// <summary>
    /// Seconds between heal ticks; with cureFactor 0.01 that is 5% of the target's constHp per
    /// second.
    /// </summary>
    private float cureRate=0.2f;

    private float getTargetTimer;
    /// <summary>
    /// Seconds between target scans while idle, so the fish list is not walked every frame.
    /// </summary>
    private float getTargetRate=0.1f;

    private MaterialPropertyBlock matPro;
    /// <summary>
    /// Integer value of the colour last applied to the line; it starts at 0, so a colour whose enum
    /// value is 0 counts as already applied.
    /// </summary>
    private int lineColorIndex;

    /// <summary>
    /// World-space range, used both to pick a target and to drop one that moves away.
    /// </summary>
    private float cureDistance=4;

    /// <summary>
    /// Share of the target's constHp restored per tick: a fish with constHp 500 gains 5 HP each
    /// tick.
    /// </summary>
    private float cureFactor = 0.01f;

    /// <summary>
    /// Current heal target, or null when idle.
    /// </summary>
    private BaseFish cureObeject;

    private Transform tempPs;//治疗特效的临时变量

    void Start()
    {
        // The fins get reversed angle pairs, so they swing as mirror images; each cycle takes 2
        // seconds.
        SwingLoop(leftFinNode, -15, 15, 0.5f);
        SwingLoop(rightFinNode, 15, -15, 0.5f);
    }


    void Update()
    {
        // The enable check comes before the death check, so a fish that dies before EnterGameInit
        // leaves its line untouched.
        if (update == false)
        {
            return;
        }
        // On death the line is emptied and hidden, and the heal logic stops running.
        if (self.death)
        {
            line.positionCount = 0;
            line.gameObject.SetActive(false);
            return;
        }
        UpdateWink();

        UpdateCureOther();
    }

    /// <summary>
    /// Base draw order: fins 0, body 1, eye whites 2, pupils 3, eyelids 4. The eyelids are on top
    /// so that fading them in covers the eyes.
    /// </summary>
    void SetSortingLayer()
    {
        leftFin.sortingOrder = 0;
        rightFin.sortingOrder = 0;

        body.sortingOrder = 1;

        leftEyeWhite.sortingOrder = 2;
        rightEyeWhite.sortingOrder = 2;

        leftEyePoint.sortingOrder = 3;
        rightEyePoint.sortingOrder = 3;

        leftEyelid.sortingOrder = 4;
        rightEyelid.sortingOrder = 4;
    }

    /// <summary>
    /// Resets to the base orders before adding sortingId, so calling this more than once does not
    /// pile up offsets.
    /// </summary>
    public override void SettingSortLayer()
    {
        SetSortingLayer();
        leftFin.sortingOrder += self.sortingId;
        rightFin.sortingOrder += self.sortingId;

        body.sortingOrder += self.sortingId;

        leftEyeWhite.sortingOrder += self.sortingId;
        rightEyeWhite.sortingOrder += self.sortingId;

        leftEyePoint.sortingOrder += self.sortingId;
        rightEyePoint.sortingOrder += self.sortingId;

        leftEyelid.sortingOrder += self.sortingId;
        rightEyelid.sortingOrder += self.sortingId;
    }

    public override void ChangeColor()
    {
        // Sprite layout in each colour array: 0 body, 1 left eyelid, 2 right eyelid, 3 left eye
        // white, 4 right eye white, 5 right fin, 6 left fin. The pupils keep their sprites.
        switch (self.FColor)
        {
            // Empty, like any unlisted colour, leaves all sprites as they are.
            case FishColor.Empty:
                break;
            case FishColor.Red:
                body.sprite = ResRefMgr.Instance.datouRed[0];
                leftEyelid.sprite = ResRefMgr.Instance.datouRed[1];
                rightEyelid.sprite = ResRefMgr.Instance.datouRed[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.datouRed[3];
                rightEyeWhite.sprite = ResRefMgr.Instance.datouRed[4];
                rightFin.sprite = ResRefMgr.Instance.datouRed[5];
                leftFin.sprite = ResRefMgr.Instance.datouRed[6];
                break;
            case FishColor.Pink:
                body.sprite = ResRefMgr.Instance.datouPink[0];
                leftEyelid.sprite = ResRefMgr.Instance.datouPink[1];
                rightEyelid.sprite = ResRefMgr.Instance.datouPink[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.datouPink[3];
                rightEyeWhite.sprite = ResRefMgr.Instance.datouPink[4];
                rightFin.sprite = ResRefMgr.Instance.datouPink[5];
                leftFin.sprite = ResRefMgr.Instance.datouPink[6];

                break;
            case FishColor.BrightPurple:
                body.sprite = ResRefMgr.Instance.datouBrightPurple[0];
                leftEyelid.sprite = ResRefMgr.Instance.datouBrightPurple[1];
                rightEyelid.sprite = ResRefMgr.Instance.datouBrightPurple[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.datouBrightPurple[3];
                rightEyeWhite.sprite = ResRefMgr.Instance.datouBrightPurple[4];
                rightFin.sprite = ResRefMgr.Instance.datouBrightPurple[5];
                leftFin.sprite = ResRefMgr.Instance.datouBrightPurple[6];

                break;
            case FishColor.Purple:
                body.sprite = ResRefMgr.Instance.datouPurple[0];
                leftEyelid.sprite = ResRefMgr.Instance.datouPurple[1];
                rightEyelid.sprite = ResRefMgr.Instance.datouPurple[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.datouPurple[3];
                rightEyeWhite.sprite = ResRefMgr.Instance.datouPurple[4];
                rightFin.sprite = ResRefMgr.Instance.datouPurple[5];
                leftFin.sprite = ResRefMgr.Instance.datouPurple[6];

                break;
            case FishColor.DarkPurple:
                body.sprite = ResRefMgr.Instance.datouDarkPurple[0];
                leftEyelid.sprite = ResRefMgr.Instance.datouDarkPurple[1];
                rightEyelid.sprite = ResRefMgr.Instance.datouDarkPurple[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.datouDarkPurple[3];
                rightEyeWhite.sprite = ResRefMgr.Instance.datouDarkPurple[4];
                rightFin.sprite = ResRefMgr.Instance.datouDarkPurple[5];
                leftFin.sprite = ResRefMgr.Instance.datouDarkPurple[6];

                break;
            case FishColor.Blue:
                body.sprite = ResRefMgr.Instance.datouBlue[0];
                leftEyelid.sprite = ResRefMgr.Instance.datouBlue[1];
                rightEyelid.sprite = ResRefMgr.Instance.datouBlue[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.datouBlue[3];
                rightEyeWhite.sprite = ResRefMgr.Instance.datouBlue[4];
                rightFin.sprite = ResRefMgr.Instance.datouBlue[5];
                leftFin.sprite = ResRefMgr.Instance.datouBlue[6];

                break;
            case FishColor.Cyan:
                body.sprite = ResRefMgr.Instance.datouCyan[0];
                leftEyelid.sprite = ResRefMgr.Instance.datouCyan[1];
                rightEyelid.sprite = ResRefMgr.Instance.datouCyan[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.datouCyan[3];
                rightEyeWhite.sprite = ResRefMgr.Instance.datouCyan[4];
                rightFin.sprite = ResRefMgr.Instance.datouCyan[5];
                leftFin.sprite = ResRefMgr.Instance.datouCyan[6];

                break;
            case FishColor.Green:
                body.sprite = ResRefMgr.Instance.datouGreen[0];
                leftEyelid.sprite = ResRefMgr.Instance.datouGreen[1];
                rightEyelid.sprite = ResRefMgr.Instance.datouGreen[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.datouGreen[3];
                rightEyeWhite.sprite = ResRefMgr.Instance.datouGreen[4];
                rightFin.sprite = ResRefMgr.Instance.datouGreen[5];
                leftFin.sprite = ResRefMgr.Instance.datouGreen[6];

                break;
            case FishColor.Yellow:
                body.sprite = ResRefMgr.Instance.datouYellow[0];
                leftEyelid.sprite = ResRefMgr.Instance.datouYellow[1];
                rightEyelid.sprite = ResRefMgr.Instance.datouYellow[2];
                leftEyeWhite.sprite = ResRefMgr.Instance.datouYellow[3];
                rightEyeWhite.sprite = ResRefMgr.Instance.datouYellow[4];
                rightFin.sprite = ResRefMgr.Instance.datouYellow[5];
                leftFin.sprite = ResRefMgr.Instance.datouYellow[6];

                break;
            default:
                break;
        }
    }

     /// <summary>
     /// Turns to maxAngle, sweeps to minAngle over double time, returns to 0, and loops forever.
     /// The second parameter is reached first.
     /// </summary>
     void SwingLoop(Transform tran, int minAngle, int maxAngle, float loopTime)
    {
        var seq = DOTween.Sequence();
        seq.Append(tran.DOLocalRotate(Vector3.forward * maxAngle, loopTime).SetEase(Ease.Linear))
            .Append(tran.DOLocalRotate(Vector3.forward * minAngle, loopTime * 2).SetEase(Ease.Linear))
            .Append(tran.DOLocalRotate(Vector3.zero, loopTime).SetEase(Ease.Linear))
            .SetLoops(-1, LoopType.Restart);
    }

    void UpdateWink()
    {
        timer += Time.deltaTime;
        if (timer >= waiteTime)
        {
            // Random.Range with int arguments excludes the upper bound, so the next wait is a
            // whole 1, 2, 3 or 4 seconds.
            waiteTime = Random.Range(1, 5);
            timer    = 0;
            FishWink();
        }
    }

    /// <summary>
    /// Both eyelids use the same duration and Flash ease with two flashes, so the eyes close and
    /// reopen together and end at their starting alpha.
    /// </summary>
    void FishWink()
    {
        // Each eyelid's tweener is made once with auto-kill off; later blinks replay it.
        if (twleftWink != null)
        {
            twleftWink.Restart();
        }
        else
        {
            twleftWink = leftEyelid.DOFade(1f, winkTime).SetEase(Ease.Flash, 2).SetAutoKill(false);
        }

        if (twrightWink != null)
        {
            twrightWink.Restart();
        }
        else
        {
            twrightWink = rightEyelid.DOFade(1f, winkTime).SetEase(Ease.Flash, 2).SetAutoKill(false);
        }
    }

    /// <summary>
    /// Takes the first fish in list order that qualifies, not the nearest. Fish whose function is
    /// CureOther are never chosen.
    /// </summary>
    void GetCurTarget()
    {
        for (int i = 0; i < FishMgr.Instance.fishEnterGameList.Count; i++)
        {
            if (FishMgr.Instance.fishEnterGameList[i].function != FishFunction.CureOther)
            {
                var dis=Vector3.Distance(FishMgr.Instance.fishEnterGameList[i].transform.position,this.transform.position);
                // A fish qualifies only within cureDistance and at 80% HP or less: with constHp
                // 1000, HP 800 qualifies and HP 801 does not.
                if(dis<=cureDistance)
                    if(FishMgr.Instance.fishEnterGameList[i].HP<= FishMgr.Instance.fishEnterGameList[i].constHp*0.8f)
                    {
                        SetCureObjectAndStartCure(FishMgr.Instance.fishEnterGameList[i]);
                        // Stops at the first match; SetCureObjectAndStartCure has already set
                        // curing, so this frame goes on to draw the line and count toward a tick.
                        break;
                    }
            }
        }
    }


    /// <summary>
    /// Runs in this order: clear a stale line, drop a dead target, then either scan for a target or
    /// check range, and finally draw the line and tick while a heal is on.
    /// </summary>
    void UpdateCureOther()
    {
        // Fish flagged pathFish never heal.
        if (self.pathFish) return;
        // This cleanup runs before the state checks below, so a heal that ends this frame leaves
        // its line visible until the next frame clears it.
        if (line.positionCount == 2)
        {
            if (!curing || cureObeject == null || self.death)
            {
                line.positionCount = 0;
                line.gameObject.SetActive(false);
            }
        }
        // A target that died is released, which lets the scan below run again in this same frame.
        if (cureObeject != null)
        {
            if (cureObeject.death)
            {
                cureObeject = null;
                curing = false;
            }
        }
        // The scan timer runs only while idle, so switching targets waits up to 0.1 s.
        if (cureObeject == null && curing==false)
        {
            getTargetTimer+=Time.deltaTime;
            if(getTargetTimer>=getTargetRate){
                getTargetTimer=0;
                GetCurTarget();
            }
            
        }else if(cureObeject!=null&&curing==true){
            // Range is checked each frame while healing; once the target is farther than 4 units,
            // the heal is dropped and a new scan starts on the next frame.
            var dis=Vector3.Distance(cureObeject.transform.position,this.transform.position);
            if(dis>cureDistance){
                curing=false;
                cureObeject=null;
            }
        }

        // While healing, positionCount is 2, so both SetPosition indices are valid. The line
        // follows both fish every frame.
        if (curing && cureObeject != null)
        {
            SetLineColor();
            line.SetPosition(0, transform.position);
            line.SetPosition(1, cureObeject.transform.position);
            line.gameObject.SetActive(true);
            // cureTimer is not reset when a new target is chosen, so leftover time can bring the
            // first tick in sooner than 0.2 s.
            cureTimer += Time.deltaTime;
            if (cureTimer >= cureRate)
            {
                cureTimer = 0;
                CureOther();
            }
        }
    }

    /// <summary>
    /// Empties and hides the line, then destroys the LineRenderer component itself, not its
    /// GameObject.
    /// </summary>
    void OnDestroy()
    {
        line.positionCount = 0;
        line.gameObject.SetActive(false);
        Destroy(line);
    }

    /// <summary>
    /// Gives the line the colour texture for this fish's FColor, doing the work only when the
    /// colour has changed since the last call.
    /// </summary>
    void SetLineColor()
    {
        // Same colour as last time: nothing to do, so this costs almost nothing when called every
        // frame during a heal.
        if((int)self.FColor==lineColorIndex){
            return;
        }
        // The property block is made once, on first use, and reused after that.
        if (matPro == null)
        {
            matPro = new MaterialPropertyBlock();
            line.SetPropertyBlock(matPro);
        }
        switch (self.FColor)
        {
            // Empty and unknown colours set no texture and leave lineColorIndex as it is, so the
            // block is applied again on every call.
            case FishColor.Empty:
                break;
            case FishColor.Red:
                matPro.SetTexture("_MainTex", ResRefMgr.Instance.Red);
                lineColorIndex = (int)FishColor.Red;
                break;
            case FishColor.Pink:
                matPro.SetTexture("_MainTex", ResRefMgr.Instance.Pink);
                lineColorIndex = (int)FishColor.Pink;
                break;
            case FishColor.BrightPurple:
                matPro.SetTexture("_MainTex", ResRefMgr.Instance.BrightPurple);
                lineColorIndex = (int)FishColor.BrightPurple;
                break;
            case FishColor.Purple:
                matPro.SetTexture("_MainTex", ResRefMgr.Instance.Purple);
                lineColorIndex = (int)FishColor.Purple;
                break;
            case FishColor.DarkPurple:
                matPro.SetTexture("_MainTex", ResRefMgr.Instance.DarkPurple);
                lineColorIndex = (int)FishColor.DarkPurple;
                break;
            case FishColor.Blue:
                matPro.SetTexture("_MainTex", ResRefMgr.Instance.Blue);
                lineColorIndex = (int)FishColor.Blue;
                break;
            case FishColor.Cyan:
                matPro.SetTexture("_MainTex", ResRefMgr.Instance.Cyan);
                lineColorIndex = (int)FishColor.Cyan;
                break;
            case FishColor.Green:
                matPro.SetTexture("_MainTex", ResRefMgr.Instance.Green);
                lineColorIndex = (int)FishColor.Green;
                break;
            case FishColor.Yellow:
                matPro.SetTexture("_MainTex", ResRefMgr.Instance.Yellow);
                lineColorIndex = (int)FishColor.Yellow;
                break;
            default:
                break;
        }
        // The block is applied after the texture is set so that the new texture reaches the
        // renderer.
        line.SetPropertyBlock(matPro);
    }
    



    /// <summary>
    /// One heal tick. It expects cureObeject to be set, which UpdateCureOther checks before
    /// calling. It places a pooled effect on the target and then raises the target's HP.
    /// </summary>
    public void CureOther()
    {
        // The effect is parented to the target at its origin, so it moves with the healed fish.
        tempPs = GamePool.SpawnCureOtherEffect(this).transform;
        tempPs.SetParent(cureObeject.transform);
        tempPs.localPosition = Vector3.zero;
        // A tick that would overshoot is capped. With constHp 1000 and HP 995, 995 + 10 ≥ 1000, so
        // allDamage drops by 5 and HP becomes 1000. The heal then ends and the fish goes back to
        // scanning.
        if (cureObeject.HP+cureObeject.constHp * cureFactor>=cureObeject.constHp)
        {
            FishMgr.Instance.allDamage-=cureObeject.constHp-cureObeject.HP;
            cureObeject.HP=cureObeject.constHp;
            curing=false;
            cureObeject=null;
            
        }else{
            // Normal tick: with constHp 1000 and HP 900, allDamage drops by 10 and HP becomes 910,
            // so allDamage falls by exactly the HP restored.
            FishMgr.Instance.allDamage -= cureObeject.constHp * cureFactor;
            cureObeject.HP += cureObeject.constHp * cureFactor;
        }
    }

    /// <summary>
    /// Reports whether a heal is running right now; a target chosen this frame already counts.
    /// </summary>
    public bool GetCureState()
    {
        return curing;
    }

    /// <summary>
    /// Starts a heal on the given fish. Setting two line points here is what makes the SetPosition
    /// calls in UpdateCureOther valid.
    /// </summary>
    public void SetCureObjectAndStartCure(BaseFish fish){
        cureObeject=fish;
        curing=true;
        line.positionCount = 2;
    }


    /// <summary>
    /// Only switches processing on; the first blink uses the starting 1-second wait instead of a
    /// random one.
    /// </summary>
    public override void EnterGameInit()
    {
        update = true;
    }
}
