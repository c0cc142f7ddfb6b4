/*
 * Runs the home screen of a round-based shooting game and its in-round HUD and result screen, with
 * all state read from and written to GamePref.sInstance. PanelInit must run first: it registers
 * the DDEvent and button listeners, starts the repeating "Energy1f" and "OneCir15f" timers (energy
 * regeneration and the four-hour coin pool), and applies cn sprites. A round flows PanelEnter
 * (slide in) → ClickStartGame (spend 5 energy) → HomePanelEnterGame (slide out, show the in-round
 * bar) → HomePanelResultFail or HomePanelResultSuccess. Then a settlement button saves the coins
 * and calls PanelEnter again after one second.
 */
using RENLAVO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HomePanel : BasePanel
{
    #region 语种切换

    /// <summary>
    /// cn-prefixed sprites replace the scene-assigned ones in SetEnCn whenever GamePref.CN is true.
    /// </summary>
    public Sprite cnTitle;
    public Sprite cnRemain;
    public Sprite cnAlotOfFish;
    public Sprite cnBigFish;

    public Sprite cnClick;
    public Sprite cnLuckyAwardButton;

    public Sprite cnLuckyAwardTitle;

    public Sprite cnGetFourSp;
    public Sprite cnStartTipImage;

    public Sprite cnPercentComplete;

    public Image titleImage;
    public Image remain;
    public Image luckyAwardTitle;
    public Image getFourImage;
    public Image startTipImage;
    public Image percentComplete;

    /// <summary>
    /// Only acts when GamePref.CN is true; otherwise every image keeps its scene sprite. Each swap
    /// is followed by SetNativeSize so the Image resizes to the new sprite's pixel dimensions
    /// instead of stretching it into the old rect.
    /// </summary>
    private void SetEnCn()
    {
        if (GamePref.CN)
        {
            titleImage.sprite = cnTitle;
            titleImage.SetNativeSize();

            remain.sprite = cnRemain;
            remain.SetNativeSize();

            alotOfFish.sprite = cnAlotOfFish;
            alotOfFish.SetNativeSize();

            bigFish.sprite = cnBigFish;
            bigFish.SetNativeSize();



            // These two are Buttons, so the sprite goes onto each button's own Image component.
            oneTimeButton.image.sprite = cnClick;
            oneTimeButton.image.SetNativeSize();

            luckyButton.image.sprite = cnLuckyAwardButton;
            luckyButton.image.SetNativeSize();

            luckyAwardTitle.sprite = cnLuckyAwardTitle;
            luckyAwardTitle.SetNativeSize();

            getFourImage.sprite = cnGetFourSp;
            getFourImage.SetNativeSize();

            startTipImage.sprite = cnStartTipImage;
            startTipImage.SetNativeSize();

            percentComplete.sprite = cnPercentComplete;
            percentComplete.SetNativeSize();
        }
    }

    #endregion

    #region 界面动画参数

    /// <summary>
    /// PosNode objects are the containers switched on and off by HideAllNode and PanelEnter; the
    /// Rect fields below are the children that actually get moved and scaled.
    /// </summary>
    public GameObject EnergyPosNode;
    public GameObject CoinPosNode;
    public GameObject SettingButtonPosNode;
    public GameObject TitlePosNode;
    public GameObject lvl;
    public GameObject Get4HourCoinButtonPosNode;
    public GameObject TouchTipPosNode;
    public GameObject WeaponButtonPosNode;
    public GameObject CoinButtonPosNode;
    public GameObject RewardPosNode;
    public GameObject LuckyAwardPosNode;


    public GameObject precent100;
    public GameObject energyAdd5;
    public GameObject weaponGameobject;
    public GameObject coinGameobject;


    public GameObject progressBar;

    public Transform LvlPosNode;
    public Transform gameLvlNodePos;


    public Image mask;
    public CanvasGroup CanvasGroup;
    public RectTransform EnergyRect;
    public RectTransform CoinRect;
    public RectTransform SettingButtonRect;
    public RectTransform TitleRect;
    public RectTransform LvlRect;
    public RectTransform Get4HourCoinButtonRect;
    public RectTransform WeaponButtonRect;
    public RectTransform CoinButtonRect;
    public RectTransform TouchTipRect;
    public RectTransform PopNode;
    /// <summary>
    /// Tip images start in `fade` (alpha 0) so DOFade can bring them in. `time` is the duration of
    /// most slide and scale tweens. The result mask tweens from dark0Fade to dark, half-transparent
    /// black, over maskTime.
    /// </summary>
    public Color fade = new Color(1, 1, 1, 0);
    float time = 0.5f;
    Color dark0Fade = new Color(0, 0, 0, 0);
    Color dark = new Color(0, 0, 0, 0.5f);
    float maskTime = 0.25f;
    #endregion

    #region 按钮绑定
    [Header("绑定")]
    public Transform gameCoinAddress;
    public Transform uiBuffAddress;


    public Button weaponButton;
    public Button coinButton;

    public Button maskButton;

    public Button Get4HourButton;
    public Button settingButton;
    public Button luckyButton;

    public Button oneTimeButton;
    public Button threeTimeButton;
    public Button ShareButton;


    public Text energyText;
    public Text coinText;
    public Text energyTimerText;


    /// <summary>
    /// Show the round's coins at ×1 and ×3, matching what the one-time and three-time settlement
    /// buttons pay out.
    /// </summary>
    public Text rewardCoinText;
    public Text rewardCoin3Text;
    #endregion


    public Image redWarn;
    public Image alotOfFish;
    public Image bigFish;
    public Image luckyBar;
    public Image rewardImage;

    /// <summary>
    /// Both looping tweens are created once with SetAutoKill(false) and kept here; the null checks
    /// in PanelEnter stop a new loop from stacking on every entry.
    /// </summary>
    Tweener tipLoopFade;
    Tweener titleLoopRotate;
    private void Awake()
    {
       
    }

    /// <summary>
    /// Cached parse of the string GamePref Coin value, refreshed by UpdateCoinInfo and UpdateTip.
    /// </summary>
    private double coin;

    #region UILvl

    /// <summary>
    /// pre/cur/next are anchor transforms for the three level markers. The prefab fields hold the
    /// spawned markers, and null means that slot is empty and UpdateLevelInfo will spawn it.
    /// </summary>
    public Transform pre;
    public Transform cur;
    public Transform next;
    public UILvlPrefab preUILvlPrefab;
    public UILvlPrefab curUILvlPrefab;
    public UILvlPrefab nextUILvlPrefab;
    #endregion
    /// <summary>
    /// Fetched from progressBar in HomePanelEnterGame each time a round starts.
    /// </summary>
    CanvasGroup progressBarCanvasGroup;
    public GameObject bottom1;
    public GameObject bottom2;

    /// <summary>
    /// Result-banner sprites: awesome or wonderful on success, awful or whatapity on failure, with
    /// cn variants when GamePref.CN is true.
    /// </summary>
    public Sprite awesomeSp;
    public Sprite cnAwesomeSp;
    public Sprite wonderfulSp;
    public Sprite cnWonderfulSp;
    public Sprite whatapitySp;
    public Sprite cnWhatapitySp;
    public Sprite awfulSp;
    public Sprite cnAwfulSp;


    /// <summary>
    /// Re-entry guard for the lucky and settlement buttons. ClickLuckyButton clears it in the same
    /// call. The one-time and three-time paths clear it only in ClickSettlementButton's one-second
    /// delayed callback, so settlement cannot start twice.
    /// </summary>
    bool click = false;

    /// <summary>
    /// Turns off every home, result and in-round node so PanelEnter can switch back on just the
    /// home set; this also clears result nodes left over from the last round.
    /// </summary>
    private void HideAllNode()
    {
        EnergyPosNode.SetActive(false);
        CoinPosNode.SetActive(false);
        SettingButtonPosNode.SetActive(false);
        TitlePosNode.SetActive(false);
        lvl.SetActive(false);
        Get4HourCoinButtonPosNode.SetActive(false);
        TouchTipPosNode.SetActive(false);
        WeaponButtonPosNode.SetActive(false);
        CoinButtonPosNode.SetActive(false);
        RewardPosNode.SetActive(false);
        LuckyAwardPosNode.SetActive(false);
        precent100.SetActive(false);
        energyAdd5.SetActive(false);
        weaponGameobject.SetActive(false);
        coinGameobject.SetActive(false);
        progressBar.SetActive(false);
        ShareButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Button listeners are added, not replaced, so this is expected to run once per panel.
    /// FourHourCoinPoolInit and EnergyRecover kill their named repeats before re-registering them.
    /// </summary>
    public override void PanelInit()
    {
       

        DDEvent.AddListener(this, GameEventType.UpdateCoins, UpdateCoinTextCallBacll);
        DDEvent.AddListener(this, GameEventType.UpdateGamingCoin, UpdateGamingCoinInfo);
        DDEvent.AddListener(this, GameEventType.UpdateFourHourCoin, FourHourCoinCallBack);
        DDEvent.AddListener(this, GameEventType.UpdateEnergy, UpdateEnergyInfo);

        weaponButton.onClick.AddListener(ClickWeaponButton);
        coinButton.onClick.AddListener(ClickUpdateCoinButton);
        Get4HourButton.onClick.AddListener(ClickGet4HourCoinButton);
        settingButton.onClick.AddListener(ClickSettingButton);
        maskButton.onClick.AddListener(ClickStartGame);


        luckyButton.onClick.AddListener(ClickLuckyButton);
        oneTimeButton.onClick.AddListener(ClickOneTimeButton);
        threeTimeButton.onClick.AddListener(ClickThreeTimeButton);
        ShareButton.onClick.AddListener(ClickShareButton);

      



        FourHourCoinPoolInit();

        EnergyRecover();

        SetEnCn();



        // Endless 0.25 s yoyo between full size and 0.9 makes the upgrade tips pulse whenever they
        // are active.
        weaponUpdateTip.transform.DOScale(.9f, .25f).SetLoops(-1, LoopType.Yoyo);

        coinUpdateTip.transform.DOScale(.9f, .25f).SetLoops(-1, LoopType.Yoyo);
    }
    /// <summary>
    /// Order matters here. Data is refreshed first, then HideAllNode runs, then the home nodes are
    /// re-enabled, so result nodes disappear. Each element is then put off screen (300 units up,
    /// right or down, or scale 0) and tweened back to zero with OutBack. The 0.1 s and 0.2 s delays
    /// stagger the top bar from left to right.
    /// </summary>
    public override void PanelEnter()
    {
        // PanelExit fades this group to 0, so it has to be restored to full opacity on every
        // entry.
        CanvasGroup.alpha = 1;
        // Reset to transparent so the flash tips in DisplayAlotOfFishTip and DisplayBigFishTip
        // start hidden in each round.
        alotOfFish.color = fade;
        bigFish.color = fade;
        redWarn.color = fade;
        mask.color = dark0Fade;
        UpdateCoinInfo();
        UpdateEnergyInfo();
        UpdateLevelInfo();
        UpdateFourHourInfo();
        UpdateTip();
        gameObject.SetActive(true);
        HideAllNode();
        lvl.SetActive(true);

        EnergyPosNode.SetActive(true);
        CoinPosNode.SetActive(true);
        SettingButtonPosNode.SetActive(true);
        TitlePosNode.SetActive(true);
        Get4HourCoinButtonPosNode.SetActive(true);
        TouchTipPosNode.SetActive(true);
        WeaponButtonPosNode.SetActive(true);
        CoinButtonPosNode.SetActive(true);
        
        CoinPosNode.SetActive(true);
        CoinPosNode.SetActive(true);
        LvlRect.gameObject.SetActive(true);
        
          
        // HomePanelEnterGame moved the level marker under gameLvlNodePos; it is parented back here
        // and zeroed before it scales in.
        LvlRect.SetParent(LvlPosNode);
        LvlRect.localPosition = Vector3.zero;

        EnergyRect.localPosition = Vector3.up * 300f;
        CoinRect.localPosition = Vector3.up * 300f;
        SettingButtonRect.localPosition = Vector3.up * 300f;
        TitleRect.localScale = Vector3.zero;
        LvlRect.localScale = Vector3.zero;
        Get4HourCoinButtonRect.localPosition = Vector3.right * 300f;
        TouchTipRect.localScale = Vector3.zero;
        WeaponButtonRect.localPosition = Vector3.down * 300f;
        CoinButtonRect.localPosition = Vector3.down * 300f;

        EnergyRect.DOLocalMove(Vector3.zero, time).SetEase(Ease.OutBack);
        CoinRect.DOLocalMove(Vector3.zero, time).SetEase(Ease.OutBack).SetDelay(0.1f);
        SettingButtonRect.DOLocalMove(Vector3.zero, time).SetEase(Ease.OutBack).SetDelay(0.2f);

        // An overshoot of 2 gives the title a stronger bounce than the default OutBack.
        TitleRect.DOScale(1, time).SetEase(Ease.OutBack, 2f);

        if (titleLoopRotate == null)
        {
            // Shake rotation with duration 1, strength 10, vibrato 1 and randomness 30, looped as
            // a yoyo forever to make the title sway.
            titleLoopRotate = TitleRect.DOShakeRotation(1, 10, 1, 30).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
        }
        
        LvlRect.DOScale(1, time).SetEase(Ease.OutBack);
        Get4HourCoinButtonRect.DOLocalMove(Vector3.zero, time).SetEase(Ease.OutBack);


        TouchTipRect.DOScale(1, time).SetEase(Ease.OutBack);
        if (tipLoopFade == null)
        {
            // Fades the first Image found under the touch tip between opaque and transparent every
            // 0.5 s, forever.
            tipLoopFade = TouchTipRect.GetComponentInChildren<Image>().DOFade(0, time).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
        }
        WeaponButtonRect.DOLocalMove(Vector3.zero, time).SetEase(Ease.OutBack);
        CoinButtonRect.DOLocalMove(Vector3.zero, time).SetEase(Ease.OutBack);

        weaponButton.enabled = true;
        coinButton.enabled = true;
        settingButton.enabled = true;
        Get4HourButton.enabled = true;
        maskButton.enabled = false;
        // The start mask stays disabled for 0.5 s, the length of the entrance tweens, so a tap
        // during the slide-in cannot start a round.
        this.DelayCall(0.5f, () => maskButton.enabled = true);
    }

    /// <summary>
    /// Only fades the group out over 0.25 s; the GameObject stays active.
    /// </summary>
    public override void PanelExit()
    {
        CanvasGroup.DOFade(0, 0.25f);
    }
    /// <summary>
    /// Opens the panel only when UIMgr has no such panel yet or has it in the Close state. An
    /// already open panel is left alone, so repeated clicks do not reopen it.
    /// </summary>
    private void OpenPanel(PanelName name)
    {
        if (UIMgr.Instance.HavePanel(name))
        {
            if (UIMgr.Instance.GetPanelState(name) == PanelState.Close)
            {
                UIMgr.Instance.OpenPanel(name);
            }
            else
            {
                return;
            }
        }
        else
        {
            UIMgr.Instance.OpenPanel(name);
        }
    }

    /// <summary>
    /// Handler for the UpdateCoins event: the balance text changes and so can the upgrade-tip
    /// visibility.
    /// </summary>
    private void UpdateCoinTextCallBacll(object obj)
    {
        UpdateCoinInfo();
        UpdateTip();
    }
    private void UpdateCoinInfo()
    {
        // Coin is stored as a string, so double.Parse throws a FormatException if the stored value
        // is not numeric.
        coin = double.Parse(GamePref.sInstance.Coin);
        coinText.text = GameDataMgr.DoubleToStr(coin);
    }

    /// <summary>
    /// Event-signature overload; the payload is ignored.
    /// </summary>
    private void UpdateEnergyInfo(object obj)
    {
        UpdateEnergyInfo();
    }
    /// <summary>
    /// The timer label is hidden once energy reaches 80, the cap. When EnergyTimer reaches 0, it is
    /// reset to 300 seconds and one energy is granted if below the cap.
    /// </summary>
    private void UpdateEnergyInfo()
    {
        energyText.text = GamePref.sInstance.Energy.ToString() ;
        if (GamePref.sInstance.Energy >= 80)
            energyTimerText.gameObject.SetActive(false);
        else
            energyTimerText.gameObject.SetActive(true);
        // The countdown ticks only in the once-per-second "Energy1f" repeat; calls from elsewhere
        // (PanelEnter, the UpdateEnergy event) only show it.
        if(GamePref.sInstance.EnergyTimer == 0)
        {
            // 300 seconds, so one energy point every five minutes.
            GamePref.sInstance.EnergyTimer=300;
            if(GamePref.sInstance.Energy<80)
            {
                GamePref.sInstance.Energy++;
                DDLog.Log(GamePref.sInstance.Energy);
            }
        }
        // Example: EnergyTimer 125 → minute 2, second 5 → "02:05+1".
        minute =GamePref.sInstance.EnergyTimer/60;
        second = GamePref.sInstance.EnergyTimer % 60;
        energyTimerText.text = string.Format("{0:d2}:{1:d2}+1",minute,second);
    }
    int minute, second;
    private void UpdateLevelInfo()
    {
        // On the first checkpoint there is no previous level, so only the current and next markers
        // are spawned, each only when missing, so a lost round adds no second pair.
        if (GamePref.sInstance.CheckpointLevel == 1)
        {
            if (curUILvlPrefab == null)
            {
                curUILvlPrefab = GamePool.SpawnUILvlPrefab(this).GetComponent<UILvlPrefab>();
                // The current marker uses SetTypeMid and is Yellow unless IsBossCheckPoint() is
                // true; neighbours use SetType and are White unless their own level number is a
                // boss checkpoint.
                curUILvlPrefab.SetTypeMid(GamePref.IsBossCheckPoint()? LvlPrefabType.Boss: LvlPrefabType.Yellow, GamePref.sInstance.CheckpointLevel, cur);
            }

            if (nextUILvlPrefab == null)
            {
                nextUILvlPrefab = GamePool.SpawnUILvlPrefab(this).GetComponent<UILvlPrefab>();
                nextUILvlPrefab.SetType(GamePref.IsBossCheckPoint(GamePref.sInstance.CheckpointLevel+1)? LvlPrefabType.Boss : LvlPrefabType.White, GamePref.sInstance.CheckpointLevel+1,next);
            }
        }
        else
        {

            // Past level 1, a marker for CheckpointLevel-1 is added too. After a win
            // HomePanelResultSuccess has already shifted all three slots, so these null checks
            // normally skip spawning.
            if (preUILvlPrefab == null)
            {
                preUILvlPrefab = GamePool.SpawnUILvlPrefab(this).GetComponent<UILvlPrefab>();
                preUILvlPrefab.SetType(GamePref.IsBossCheckPoint(GamePref.sInstance.CheckpointLevel-1)? LvlPrefabType.Boss : LvlPrefabType.White, GamePref.sInstance.CheckpointLevel-1,pre);
            }
            if (curUILvlPrefab == null)
            {
                curUILvlPrefab = GamePool.SpawnUILvlPrefab(this).GetComponent<UILvlPrefab>();
                curUILvlPrefab.SetTypeMid(GamePref.IsBossCheckPoint() ? LvlPrefabType.Boss : LvlPrefabType.Yellow, GamePref.sInstance.CheckpointLevel, cur);
            }
            if (nextUILvlPrefab == null)
            {
                nextUILvlPrefab = GamePool.SpawnUILvlPrefab(this).GetComponent<UILvlPrefab>();
                nextUILvlPrefab.SetType(GamePref.IsBossCheckPoint(GamePref.sInstance.CheckpointLevel+1)? LvlPrefabType.Boss : LvlPrefabType.White, GamePref.sInstance.CheckpointLevel+1,next);
            }
        }
        DDLog.Log("更新等级文本");
    }


    /// <summary>
    /// The mirror of PanelEnter: the home buttons are disabled, then each element tweens back off
    /// screen with InBack. Delays are reversed (energy 0.2 s, coin 0.1 s, setting 0), so elements
    /// leave in the opposite order from their entrance.
    /// </summary>
    public void HomePanelEnterGame()
    {
        weaponButton.enabled = false;
        coinButton.enabled = false;
        settingButton.enabled = false;
        Get4HourButton.enabled = false;

        EnergyRect.DOLocalMove(Vector3.up * 300, time).SetEase(Ease.InBack).SetDelay(0.2f);
        CoinRect.DOLocalMove(Vector3.up * 300, time).SetEase(Ease.InBack).SetDelay(0.1f);
        SettingButtonRect.DOLocalMove(Vector3.up * 300, time).SetEase(Ease.InBack);

        TitleRect.DOScale(0, time).SetEase(Ease.InBack, 2f);
        Get4HourCoinButtonRect.DOLocalMove(Vector3.right * 300, time).SetEase(Ease.InBack);

        TouchTipRect.DOScale(0, time).SetEase(Ease.InBack);
        WeaponButtonRect.DOLocalMove(Vector3.down * 300, time).SetEase(Ease.InBack);
        CoinButtonRect.DOLocalMove(Vector3.down * 300, time).SetEase(Ease.InBack);
       
        
        // SetParent keeps the world position, so the level marker slides from its home spot to the
        // in-round anchor, starting after 0.3 s.
        LvlRect.SetParent(gameLvlNodePos);
        LvlRect.DOLocalMove(Vector3.zero, time).SetDelay(0.3f);
        progressBarCanvasGroup = progressBar.GetComponent<CanvasGroup>();
        // The bar is reset to 100% and made transparent before activation, then fades in after 0.5
        // s once the home elements have mostly left.
        progressBarCanvasGroup.alpha = 0;
        GameBarInit();
        progressBar.SetActive(true);
        progressBarCanvasGroup.DOFade(1, time).SetDelay(0.5f);


        
        UpdateTip();
    }
    /// <summary>
    /// Everything runs after the mask darkens for 0.25 s. The lucky button stays hidden unless the
    /// bar fills. If the round earned coins, luck rises by 2 and the bar animates; otherwise
    /// bottom2 and the lucky node are hidden.
    /// </summary>
    public void HomePanelResultFail()
    {
        DDPool.PlayMusic("失败背景音");
        mask.DOColor(dark, maskTime).OnComplete(() =>
        {
            HandleShareButton();
            RewardPosNode.SetActive(true);
            LuckyAwardPosNode.SetActive(true);
            luckyButton.gameObject.SetActive(false);
            bottom2.SetActive(true);
            rewardImage.transform.localScale = Vector3.zero;
            bottom1.transform.localScale = Vector3.zero;
            bottom2.transform.localScale = Vector3.zero;
            bottom2.SetActive(true);
            rewardImage.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack);
            bottom1.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack).SetDelay(0.1f);
            bottom2.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack).SetDelay(0.2f);
            // Set to the old value first so DOFillAmount animates from the old fraction to the new
            // one.
            luckyBar.fillAmount = GamePref.sInstance.LuckyValue / GamePref.maxLuckyValue;
            if (GameMgr.Instance.GamingCoin > 0)
            {
                GamePref.sInstance.LuckyValue += 2f;
                

                luckyBar.DOFillAmount(GamePref.sInstance.LuckyValue / GamePref.maxLuckyValue, 0.5f).OnComplete(() => {
                    // The clamp to maxLuckyValue happens only when the 0.5 s fill ends. The sprite
                    // check below already sees the raised value: at max-1, +2 gives max+1, so
                    // "awful" shows, bottom2 hides, and afterwards the value clamps and the lucky
                    // button pops in.
                    if (GamePref.sInstance.LuckyValue >= GamePref.maxLuckyValue)
                    {
                        GamePref.sInstance.LuckyValue = GamePref.maxLuckyValue;
                        luckyButton.transform.localScale = Vector3.zero;
                        luckyButton.gameObject.SetActive(true);
                        luckyButton.transform.DOScale(1, 0.4f).SetEase(Ease.OutBack);
                    }
                });

               
            }
            else
            {
                bottom2.SetActive(false);
                LuckyAwardPosNode.gameObject.SetActive(false);
            }
            if (GamePref.sInstance.LuckyValue >= GamePref.maxLuckyValue)
            {
                bottom2.SetActive(false);
                if (GamePref.CN)
                {
                    rewardImage.sprite = cnAwfulSp;
                }
                else
                {
                    rewardImage.sprite = awfulSp;
                }
                    
            }
            else
            {
                if (GamePref.CN)
                {
                    rewardImage.sprite = cnWhatapitySp;
                }
                else
                {
                    rewardImage.sprite = whatapitySp;
                }
                    
            }
            rewardImage.SetNativeSize();
        });

    }

    /// <summary>
    /// The share button is shown only when GamePref.CN is false.
    /// </summary>
    private void HandleShareButton()
    {
        if(GamePref.CN)
        {
            ShareButton.gameObject.SetActive(false);
        }
        else
        {
            ShareButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The whole reveal waits 3 s (the SetDelay on the mask tween), then darkens for 0.25 s.
    /// curUILvlPrefab and nextUILvlPrefab must already exist here, which UpdateLevelInfo ensures on
    /// PanelEnter.
    /// </summary>
    public void HomePanelResultSuccess()
    {
        HandleShareButton();

        DDPool.PlayMusic("成功背景音");
        mask.DOColor(dark, maskTime).OnComplete(() =>
        {
            HandleShareButton();
            progressBar.SetActive(false);
            precent100.SetActive(true);
            energyAdd5.SetActive(true);
            RewardPosNode.SetActive(true);
            LuckyAwardPosNode.SetActive(true);
            rewardImage.transform.localScale = Vector3.zero;
            bottom1.transform.localScale = Vector3.zero;
            bottom2.transform.localScale = Vector3.zero;
            bottom2.SetActive(true);
            rewardImage.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack);
            bottom1.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack).SetDelay(0.1f);
            bottom2.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack).SetDelay(0.2f);

            // The level markers shift one slot left: the old previous marker disappears, current
            // becomes previous, next becomes current, and a new next is spawned for
            // CheckpointLevel+1 as read at this moment.
            if (preUILvlPrefab != null)
            {
                preUILvlPrefab.Disapper();
                preUILvlPrefab = null;
            }
            curUILvlPrefab.MoveToPre();
            preUILvlPrefab = curUILvlPrefab;

            nextUILvlPrefab.MoveToCur();
            curUILvlPrefab = nextUILvlPrefab;
            nextUILvlPrefab = null;


            nextUILvlPrefab = GamePool.SpawnUILvlPrefab(this).GetComponent<UILvlPrefab>();
            nextUILvlPrefab.SetType(GamePref.IsBossCheckPoint(GamePref.sInstance.CheckpointLevel + 1) ? LvlPrefabType.Boss : LvlPrefabType.White, GamePref.sInstance.CheckpointLevel + 1, next);
            nextUILvlPrefab.MoveToNext();

            precent100.transform.localScale = Vector3.zero;
            precent100.transform.DOScale(1, time).SetEase(Ease.OutBack);
            energyAdd5.transform.localScale = Vector3.zero;
            energyAdd5.transform.DOScale(1, time).SetEase(Ease.OutBack);
            luckyButton.gameObject.SetActive(false);
            luckyBar.fillAmount = GamePref.sInstance.LuckyValue / GamePref.maxLuckyValue;


            // Unlike the failure path, a win always adds 2 luck, whether or not coins were earned.
            GamePref.sInstance.LuckyValue += 2;
            if (GamePref.sInstance.LuckyValue >= GamePref.maxLuckyValue)
            {
                bottom2.SetActive(false);
                if (GamePref.CN)
                {
                    rewardImage.sprite = cnAwesomeSp;
                }
                else
                {
                    rewardImage.sprite = awesomeSp;
                }
                    
            }
            else
            {
                if (GamePref.CN)
                {
                    rewardImage.sprite = cnWonderfulSp;
                }
                else
                {
                    rewardImage.sprite = wonderfulSp;
                }
                   
            }
            rewardImage.SetNativeSize();
            luckyBar.DOFillAmount(GamePref.sInstance.LuckyValue / GamePref.maxLuckyValue, 0.5f).OnComplete(() => {
                if (GamePref.sInstance.LuckyValue >= GamePref.maxLuckyValue)
                {
                    GamePref.sInstance.LuckyValue = GamePref.maxLuckyValue;
                    luckyButton.transform.localScale = Vector3.zero;
                    luckyButton.gameObject.SetActive(true);
                    luckyButton.transform.DOScale(1, 0.4f).SetEase(Ease.OutBack);
                }
            });

        }).SetDelay(3f);
    }

    /// <summary>
    /// Plays the click sound and press tween, then opens the native share sheet.
    /// </summary>
    public void ClickShareButton()
    {
        GamePool.DaltelioSpawn按钮点击音效(this);
        ResRefMgr.Instance.ClickButtonTweener(ShareButton.transform);
        DDShare.DoShareNative();
    }

    /// <summary>
    /// Opens the mask panel and the weapon panel and closes the coin upgrade panel, so only one
    /// upgrade panel shows. Disabling maskButton stops taps from starting a round behind the panel;
    /// PanelEnter re-enables it.
    /// </summary>
    public void ClickWeaponButton()
    {
        GamePool.DaltelioSpawn按钮点击音效(this);
        ResRefMgr.Instance.ClickButtonTweener(weaponButton.transform);
        OpenPanel(PanelName.MaskPanel);
        UIMgr.Instance.ClosePanel(PanelName.UpdateCoinPanel);
        OpenPanel(PanelName.WeaponPanel);
        
        maskButton.enabled = false;

        if (UIMgr.Instance.finger.gameObject.activeSelf)
        {
            // While the tutorial finger is showing, it waits 0.5 s for the weapon panel to open,
            // then points the guide at that panel's fire button.
            this.DelayCall(0.5f, () => {
                UIMgr.Instance.guide.Init((UIMgr.Instance.panelDict[PanelName.WeaponPanel] as WeaponPanel).fireButton.GetComponent<Image>());
                UIMgr.Instance.finger.FingerIdle((UIMgr.Instance.panelDict[PanelName.WeaponPanel] as WeaponPanel).fireButton.transform.position);
            });
        }
    }
    /// <summary>
    /// Mirror of ClickWeaponButton, with the weapon and coin-upgrade panels swapped.
    /// </summary>
    public void ClickUpdateCoinButton()
    {
        GamePool.DaltelioSpawn按钮点击音效(this);
        ResRefMgr.Instance.ClickButtonTweener(coinButton.transform);
        OpenPanel(PanelName.MaskPanel);
        UIMgr.Instance.ClosePanel(PanelName.WeaponPanel);
        OpenPanel(PanelName.UpdateCoinPanel);
        maskButton.enabled = false;
    }
    public void ClickGet4HourCoinButton()
    {
        GamePool.DaltelioSpawn按钮点击音效(this);
        ResRefMgr.Instance.ClickButtonTweener(Get4HourButton.transform);
        // The pool is stored as a string and is "0" while nothing has accumulated, so the collect
        // panel is not opened then.
        if (GamePref.sInstance.FourHourCoin == "0")
        {
            return;
        }

        UIMgr.Instance.OpenPanel(PanelName.Get4HourPanel);
    }
    public void ClickSettingButton()
    {
        GamePool.DaltelioSpawn按钮点击音效(this);
        ResRefMgr.Instance.ClickButtonTweener(settingButton.transform);
        UIMgr.Instance.OpenPanel(PanelName.SettingPanel);
    }
    /// <summary>
    /// Needs at least 5 energy: with 4 the energy panel opens and nothing is spent; with 5 energy
    /// drops to 0 and the round starts. Disabling maskButton first stops a second tap during the
    /// transition.
    /// </summary>
    public void ClickStartGame()
    {
        GamePool.DaltelioSpawn点击开始游戏音效(this);
        if(GamePref.sInstance.Energy < 5)
        {
            DDLog.Log("能量不足");
            UIMgr.Instance.OpenPanel(PanelName.EnergyPanel);
            return;
        }
        maskButton.enabled = false;
        GamePref.sInstance.Energy -= 5;
        GameMgr.Instance.StartGame();
        HomePanelEnterGame();
    }

    /// <summary>
    /// The guard is set and cleared within one call, so it only blocks re-entry during this call.
    /// The home panel fades before the lucky panel opens.
    /// </summary>
    public void ClickLuckyButton()
    {
        if (click)
            return;
        click = true;
        GamePool.DaltelioSpawn按钮点击音效(this);
        ResRefMgr.Instance.ClickButtonTweener(luckyButton.transform);
        PanelExit();
        UIMgr.Instance.OpenPanel(PanelName.LuckyPanel);
        click = false;
    }
    /// <summary>
    /// Banks the round's coins at ×1, then settles.
    /// </summary>
    public void ClickOneTimeButton()
    {
        if (click)
            return;
        click = true;
        GamePool.DaltelioSpawn按钮点击音效(this);
        ResRefMgr.Instance.ClickButtonTweener(oneTimeButton.transform);
        GamePref.SaveCoin(GameMgr.Instance.GamingCoin);
        ClickSettlementButton();
    }
    /// <summary>
    /// Pays ×3 only when a rewarded ad is ready and reports success; a failed ad or no ready ad
    /// pays ×1. The click flag stays set until settlement's delayed callback.
    /// </summary>
    public void ClickThreeTimeButton()
    {
        if (click)
            return;
        click = true;
        GamePool.DaltelioSpawn按钮点击音效(this);
        ResRefMgr.Instance.ClickButtonTweener(threeTimeButton.transform);
        if (DDAd.sInstance.RewardAdIsReady())
        {
            DDAd.sInstance.RewardAdShow((aSuccess) => {
                if (aSuccess)
                {
                    GamePref.SaveCoin(GameMgr.Instance.GamingCoin*3);
                    ClickSettlementButton();
                }
                else
                {
                    GamePref.SaveCoin(GameMgr.Instance.GamingCoin);
                    ClickSettlementButton();
                }
            });
        }
        else
        {
            GamePref.SaveCoin(GameMgr.Instance.GamingCoin);
            ClickSettlementButton();
        }
        
    }

    /// <summary>
    /// Spawns a coin burst only if coins were earned. After one second it returns the game home,
    /// replays the home entrance with PanelEnter, and releases the click guard.
    /// </summary>
    private void ClickSettlementButton()
    {
        if(GameMgr.Instance.GamingCoin > 0)
        {
            GameObject temp = GameObject.Instantiate(ResRefMgr.Instance.coinAddForce);
            temp.transform.localPosition = Vector3.zero;
        }


        this.DelayCall(1f, () =>
        {
            GameMgr.Instance.GoBackHome();
            PanelEnter();
            click = false;
        });
    }
    /// <summary>
    /// Empties the four-hour pool. The "0" string makes ClickGet4HourCoinButton return early until
    /// coins accrue again, and the ring and fill restart from zero.
    /// </summary>
    public void ReStartZero()
    {
        GamePref.sInstance.FourHourCoin = "0";
        GamePref.sInstance.FourHourTimeCount = 0;
        FourHourCirRotate();
        fourHourFill.fillAmount = 0;

    }
    /// <summary>
    /// The ring fills from 0 to 1 linearly over 15 s, matching the 15 s pool tick. The tween is
    /// kept alive and restarted from 0 on later calls rather than recreated.
    /// </summary>
    public void FourHourCirRotate()
    {
        if (twfourHourCir == null)
        {
            twfourHourCir = fourHourCir.DOFillAmount(1, 15).SetEase(Ease.Linear).SetAutoKill(false);
        }
        else
        {
            twfourHourCir.Restart();
        }
    }
    /// <summary>
    /// 14400 s is four hours. Each 15 s tick adds one GetDailyIncome() and 15 to the count, so the
    /// pool fills after 14400 / 15 = 960 ticks; after that, ticks return at once and the ring is
    /// not restarted. Any earlier "OneCir15f" repeat is killed first so two never run together.
    /// </summary>
    private void FourHourCoinPoolInit()
    {
        if (GamePref.sInstance.FourHourTimeCount < 14400)
        {
            FourHourCirRotate();
        }
        if (DDDelay.DelayContains("OneCir15f"))
        {
            DDDelay.DelayKill("OneCir15f");
        }
        DDDelay.DelayCallRepeat("OneCir15f", 15, () =>
        {
            if (GamePref.sInstance.FourHourTimeCount >= 14400)
                return;
            FourHourCirRotate();

            // The pool is kept as a string: parsed, summed as a double, then written back with
            // ToString.
            curCoin = double.Parse(GamePref.sInstance.FourHourCoin);
            curCoin += GameDataMgr.GetDailyIncome();
            GamePref.sInstance.FourHourCoin = curCoin.ToString();
            GamePref.sInstance.FourHourTimeCount += 15;
            UpdateFourHourInfo();
        });
    }

    private void UpdateFourHourInfo()
    {
        // Example: a count of 7200 gives a fill of 7200 / 14400 = 0.5.
        fourHourFill.fillAmount = GamePref.sInstance.FourHourTimeCount / 14400f;
        curCoin = double.Parse(GamePref.sInstance.FourHourCoin);
        fourHourText.text = GameDataMgr.DoubleToStr(curCoin);
    }

    /// <summary>
    /// Handler for UpdateFourHourCoin: refreshes only the amount text, not the fill.
    /// </summary>
    private void FourHourCoinCallBack(object obj)
    {
        curCoin = double.Parse(GamePref.sInstance.FourHourCoin);
        fourHourText.text = GameDataMgr.DoubleToStr(curCoin);
    }

    public Image fourHourFill;
    public Image fourHourCir;
    public Text fourHourText;
    Tweener twfourHourCir;
    double curCoin;
    Transform tempEffect;
    Canvas tempCanvas;
    /// <summary>
    /// A Canvas is added once to the four-hour button node with overrideSorting and sortingOrder
    /// -1, giving the node its own sort order. The spawned effect is parented there at its origin.
    /// RemoveTempCanvas destroys the Canvas and nulls the field, so the next call adds a fresh one.
    /// </summary>
    public void PlayDailyIncomeUpdateEffect()
    {

        if (tempCanvas == null)
        {
            tempCanvas = Get4HourCoinButtonPosNode.AddComponent<Canvas>();
            tempCanvas.overrideSorting = true;
            tempCanvas.sortingOrder = -1;
        }


        tempEffect = GamePool.SpawnUIUpdateCoinEffect(this).transform;
        tempEffect.SetParent(Get4HourCoinButtonPosNode.transform);
        tempEffect.localPosition = Vector3.zero;
    }

    public void RemoveTempCanvas()
    {
        if(tempCanvas!=null)
        {
            Destroy(tempCanvas);
            tempCanvas = null;
        }
    }

    void Start()
    {
    }

    #region 游戏内的信息
    public Text remainText;
    public Text gameCoinText;
    public Image barFill;

    public Transform coinPoint;

    /// <summary>
    /// Resets the in-round bar to full and the round coins to 0 before each round.
    /// </summary>
    private void GameBarInit()
    {
        barFill.fillAmount = 1;
        gameCoinText.text = "0";
        remainText.text = "100%";
    }
    /// <summary>
    /// Handler for UpdateGamingCoin: updates the in-round counter and both result amounts, the
    /// second at ×3.
    /// </summary>
    private void UpdateGamingCoinInfo(object obj)
    {
        gameCoinText.text = GameDataMgr.DoubleToStr(GameMgr.Instance.GamingCoin);
        rewardCoinText.text = GameDataMgr.DoubleToStr(GameMgr.Instance.GamingCoin);
        rewardCoin3Text.text = GameDataMgr.DoubleToStr(GameMgr.Instance.GamingCoin*3);
    }
    /// <summary>
    /// Runs every frame from Update. While Gaming, the fill is remaining HP over total: 1000 HP
    /// with 250 damage gives 0.75 and "75%". The int cast truncates, so 0.999 shows "99%". Start
    /// and Success force 100% and 0%; other states leave the bar unchanged.
    /// </summary>
    private void UpdateGameBar()
    {
        if (GameMgr.Instance.curState == GameSate.Gaming)
        {
            barFill.fillAmount = (float)((FishMgr.Instance.endFishHp - FishMgr.Instance.allDamage) / FishMgr.Instance.endFishHp);
            remainText.text = string.Format("{0}%", (int)(barFill.fillAmount * 100));
        }
        else if (GameMgr.Instance.curState == GameSate.Start)
        {
            barFill.fillAmount = 1;
            remainText.text = "100%";
        }
        else if (GameMgr.Instance.curState == GameSate.Success)
        {
            barFill.fillAmount = 0;
            remainText.text = "0%";
        }
    }
    private void Update()
    {
        UpdateGameBar();
    }
    public void DisplayAlotOfFishTip()
    {
        // The Flash ease with 8 flashes blinks the image over 3 s; an even count ends at the
        // starting value, so the tip finishes transparent again.
        alotOfFish.DOFade(1, 3f).SetEase(Ease.Flash, 8);
        DDPool.PlayMusic("大量鱼的背景音");
    }
    /// <summary>
    /// Flashes the boss tip and red warning together, plays the warning sound and boss music, and
    /// switches the background.
    /// </summary>
    public void DisplayBigFishTip()
    {
        bigFish.DOFade(1, 3f).SetEase(Ease.Flash, 8);
        redWarn.DOFade(1, 3f).SetEase(Ease.Flash, 8);
        GamePool.DaltelioSpawn红色警告音效(this);
        DDPool.PlayMusic("boss鱼的背景音");
        GameMgr.Instance.ChangeBg();

    }
    /// <summary>
    /// Spawns 10 coins at the four-hour ring. Each scatters by up to 1 unit in x and y, then flies
    /// to coinPoint. Coin i scatters from i*0.05 s for 0.5 s and flies from 0.6 + i*0.05 s, so the
    /// moves never overlap: coin 9 scatters 0.45–0.95 s and flies 1.05–1.8 s. On arrival it plays
    /// the get-coin effect and is despawned.
    /// </summary>
    public void GetCoinAnimaiton()
    {
        for(int i=0;i<10;i++)
        {
            Transform tempCoin = GamePool.SpawnUIImageCoin(this).transform;
            tempCoin.SetParent(UIMgr.Instance.canvas);
            tempCoin.position = fourHourCir.transform.position;
            tempCoin.localScale = Vector3.zero;
            tempCoin.DOScale(1, 0.5f).SetEase(Ease.OutBack);
            tempCoin.DOMove(tempCoin.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)), 0.5f).SetDelay(i*0.05f);
            tempCoin.DOMove(coinPoint.transform.position,0.75f).SetEase(Ease.OutCubic).SetDelay(0.6f + i * 0.05f).OnComplete(()=> {
                GamePool.DaltelioSpawnGetCoin(this);
                GamePool.Despawn(tempCoin);
            });
        }
    }
    #endregion


    #region 体力自动恢复
    /// <summary>
    /// Shows energy once, then re-registers the single "Energy1f" one-second repeat. Each tick
    /// below 80 decrements EnergyTimer and lets UpdateEnergyInfo grant a point when it hits 0: at
    /// 70 energy with 3 s left, three ticks give 71 and a fresh 300. At the cap the label is
    /// cleared and the timer pauses.
    /// </summary>
    public void EnergyRecover()
    {
        UpdateEnergyInfo();
        if(DDDelay.DelayContains("Energy1f"))
        {
            DDDelay.DelayKill("Energy1f");
        }
        DDDelay.DelayCallRepeat("Energy1f", 1, ()=> {
            if(GamePref.sInstance.Energy >=80)
            {
                energyTimerText.text = string.Empty;
                return;
            }
            GamePref.sInstance.EnergyTimer--;
            UpdateEnergyInfo();
        });

    }
    #endregion


    #region 武器和金币可更新提示

    public GameObject weaponUpdateTip;
    public GameObject coinUpdateTip;

    /// <summary>
    /// Comparisons are strict, so a balance exactly equal to a cost does not show the tip. The
    /// weapon tip checks the two weapon upgrade costs, and the coin tip checks the coin-value and
    /// daily-income upgrade costs.
    /// </summary>
    public void UpdateTip()
    {
       
        coin = double.Parse(GamePref.sInstance.Coin);

        if (coin > GameDataMgr.GetFireUpdateCoin()|| coin > GameDataMgr.GetSSUpdateCoin())
        {
            weaponUpdateTip.SetActive(true);
        }
        else
        {
            weaponUpdateTip.SetActive(false);
        }

        if (coin > GameDataMgr.GetUpdateCoinValueCoin() || coin > GameDataMgr.GetUpdateDailyIncomeCoin())
        {
            coinUpdateTip.SetActive(true);
        }
        else
        {
            coinUpdateTip.SetActive(false);
        }
    }

    #endregion
}
