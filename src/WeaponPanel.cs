/*
 * Drives a weapon panel that pages between the normal, laser and suck weapons, raises the SS and
 * fire levels for coins, and unlocks the laser and suck weapons. PanelInit wires the button
 * listeners, the page-changed event and the UpdateCoins event. PanelEnter and PanelExit fade the
 * panel with one shared tween and use the inherited state to ignore repeat calls. Coins are stored
 * as a string in GamePref and parsed to double for each check. PageViewChangeWeapon maps a page
 * index to the arrow buttons, the lock overlay and the player's weapon.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using RENLAVO;

public class WeaponPanel : BasePanel
{
    /// <summary>
    /// Length of the press-scale tween on the SS and fire button transforms.
    /// </summary>
    [SerializeField]
    private float btAnimTime = 0.2f;

    public DDPositionFrom ddPositionFrom;
    public RectTransform PosNode;
    public CanvasGroup canvasGroup;

    public Text ssName;
    public Text ssLvl;
    public Text ssValue;
    public Text ssNeedCoinText;

    public Text fireName;
    public Text fireLvl;
    public Text fireValue;
    public Text fireNeedCoinText;

    public Button ssButton;
    public Button fireButton;
    public Button unlockButton;


    public DDPageView ddPageView;

    public GameObject updateSS;
    public GameObject updateFire;
    public GameObject unlockGameobject;
    public Text unlockText;

    public Image unlockImage;
    public Sprite cnUnlockSprite;

    public Button closeButton;
    public Button leftButton;
    public Button rightButton;


    public UIShowPlayer normal;
    public UIShowPlayer laser;
    public UIShowPlayer suck;


    /// <summary>
    /// Shared by UpdateInfoSS, UpdateInfoFire and both upgrade handlers; each one overwrites it
    /// before reading it, so it holds whichever cost was computed last.
    /// </summary>
    private double needCoin;
    public Transform ssBtTransform;
    private Tweener twSSTransform;
    public Transform firepowerBtTransform;
    private Tweener twFireTransform;

    private double curCoin;

    public Text priceText;
    /// <summary>
    /// 0 is normal, 1 laser, 2 suck. It is set by PageViewChangeWeapon and PanelEnter and read by
    /// ClickUnlockWeaponButton to decide which weapon to unlock.
    /// </summary>
    private int curPageIndex;

    /// <summary>
    /// The single fade tween for the whole panel; it is killed before each new fade so an enter
    /// fade and an exit fade never run together.
    /// </summary>
    private Tweener tw;
    public CanvasGroup ssCanvasGroup;
    public CanvasGroup fireCanvasGroup;
    /// <summary>
    /// Seconds for the enter and exit fades.
    /// </summary>
    [SerializeField]
    private float time = 0.25f;
    private void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }



    /// <summary>
    /// Runs from the page view's pageChanged event and from the arrow and enter handlers. Both
    /// arrows are hidden first; then page 0 shows only the right arrow, page 1 both and page 2 only
    /// the left, so the user cannot step outside 0 to 2. Page 0 is unlocked without a check. Pages
    /// 1 and 2 switch the player's weapon only if GamePref marks that weapon unlocked; otherwise
    /// they show the lock overlay and its price. Any other index leaves both arrows hidden.
    /// </summary>
    public void PageViewChangeWeapon(int page)//页码改变t  
    {
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);

        curPageIndex = page;
        if (curPageIndex == 0)//single  
        {
            UnLockWeapon();
            GameMgr.Instance.player.ChangeToNormal();
            rightButton.gameObject.SetActive(true);

        }
        else if (curPageIndex == 1)
        {
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
            if (GamePref.sInstance.UnlockLaser)
            {
                UnLockWeapon();
                GameMgr.Instance.player.ChangeToLaser();
            }
            else
            {
                LockWeapon();
                priceText.text = GameDataMgr.DoubleToStr(GamePref.laserWeaponPrice);
            }
        }
        else if (curPageIndex == 2)
        {
            leftButton.gameObject.SetActive(true);
            if (GamePref.sInstance.UnlockSuck)
            {
                UnLockWeapon();
                GameMgr.Instance.player.ChangeToSuckGun();
            }
            else
            {
                LockWeapon();
                priceText.text = GameDataMgr.DoubleToStr(GamePref.suckWeaponPrice);
            }
        }
    }
    /// <summary>
    /// Text and font size follow GamePref.CN. The unlock sprite is swapped and resized to native
    /// size only in the CN branch, so the other branch keeps the sprite already on unlockImage.
    /// </summary>
    private void ChineseOrEnglish()
    {
        if (GamePref.CN)
        {
            ssName.text = "射速";
            ssName.fontSize = 40;
            fireName.text = "火力";
            fireName.fontSize = 40;


            unlockImage.sprite = cnUnlockSprite;
            unlockImage.SetNativeSize();
        }
        else
        {
            ssName.text = "Speed";
            ssName.fontSize = 35;
            fireName.fontSize = 35;
            fireName.text = "Power";
        }
    }
    /// <summary>
    /// The cost is always computed and written, then replaced by "Max" once FireLvl reaches
    /// FireMaxLvl, so at the cap the label never shows a price.
    /// </summary>
    private void UpdateInfoFire()
    {
        fireLvl.text = string.Format("(Lv{0})", GamePref.sInstance.FireLvl);
        fireValue.text = GameDataMgr.DoubleToStr(GameDataMgr.GetFireValue());

        needCoin = GameDataMgr.GetFireUpdateCoin();
        fireNeedCoinText.text = GameDataMgr.DoubleToStr(needCoin);

        if(GamePref.sInstance.FireLvl >= GameDataMgr.FireMaxLvl)
        {
            fireNeedCoinText.text = "Max";
        }
    }
    private void UpdateInfoSS()
    {
        ssLvl.text = string.Format("(Lv{0})", GamePref.sInstance.SSLvl);
        // The SS value is shown with ToString, not DoubleToStr like the fire value, so it has a
        // different number format.
        ssValue.text = GameDataMgr.GetSSValue().ToString();

        needCoin = GameDataMgr.GetSSUpdateCoin();
        ssNeedCoinText.text = GameDataMgr.DoubleToStr(needCoin);

        if(GamePref.sInstance.SSLvl >= GameDataMgr.SSMaxLvl)
        {
            ssNeedCoinText.text = "Max";
        }
    }

    void SSButtonAnimation()
    {
        // Killing a running tween and resetting the scale to 1 makes a quick second press start
        // from full size instead of from a half-shrunk scale.
        if (twSSTransform != null)
        {
            twSSTransform.Kill();
            ssBtTransform.localScale = Vector3.one;
        }
        twSSTransform = ssBtTransform.DOScale(0.9f, btAnimTime).SetEase(Ease.Flash, 2);
    }

    void FireButtonAnimation()
    {
        if (twFireTransform != null)
        {
            twFireTransform.Kill();
            firepowerBtTransform.localScale = Vector3.one;
        }
        twFireTransform = firepowerBtTransform.DOScale(0.9f, btAnimTime).SetEase(Ease.Flash, 2);
    }

    public void ClickSSButton()//花钱升级攻击速度
    {
        // Below SSMaxLvl the click sound and button tween play before the coin check, so an
        // unaffordable click still gives feedback but changes nothing. Example: with "120" coins
        // and a cost of 100, Coin becomes "20", SSLvl rises by one and the labels refresh.
        if (GamePref.sInstance.SSLvl < GameDataMgr.SSMaxLvl)
        {
            this.DaltelioSpawn按钮点击音效();

            ResRefMgr.Instance.ClickButtonTweener(ssButton.transform);

            needCoin = GameDataMgr.GetSSUpdateCoin();
            curCoin = double.Parse(GamePref.sInstance.Coin);
            if (curCoin < needCoin)
            {
                return;
            }
            else
            {
                curCoin -= needCoin;
                GamePref.sInstance.Coin = curCoin.ToString();
                GamePref.sInstance.SSLvl++;
                UpdateInfoSS();
                this.DaltelioSpawnPlayerLvlUP();
                DDLog.Log("升级射速");
                // The effect plays only on the preview for the page now shown; an index outside 0
                // to 2 plays none.
                switch (ddPageView.mPageIndex第几页0起)
                {
                    case 0:
                        normal.DisplayUpdateSpeedEffect();
                        break;
                    case 1:
                        laser.DisplayUpdateSpeedEffect();
                        break;
                    case 2:
                        suck.DisplayUpdateSpeedEffect();
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            return;
        }


        
    }

    public void ClickFireButton()//花钱升级火力
    {
        // While the guide finger is showing, a fire click hides the finger and the guide and sets
        // FingerFireUpdate. This runs before the level check, so it also happens at max level.
        if (UIMgr.Instance.finger.gameObject.activeSelf)
        {
            UIMgr.Instance.finger.gameObject.SetActive(false);
            UIMgr.Instance.guide.gameObject.SetActive(false);
            GamePref.sInstance.FingerFireUpdate = true;
        }
        if (GamePref.sInstance.FireLvl < GameDataMgr.FireMaxLvl)
        {
            this.DaltelioSpawn按钮点击音效();

            ResRefMgr.Instance.ClickButtonTweener(fireButton.transform);

            // Same spend-and-level path as ClickSSButton, using the fire cost, FireLvl and the
            // fire effect on the current preview.
            needCoin = GameDataMgr.GetFireUpdateCoin();
            curCoin = double.Parse(GamePref.sInstance.Coin);
            if (curCoin < needCoin)
            {
                return;
            }
            else
            {
                curCoin -= needCoin;
                GamePref.sInstance.Coin = curCoin.ToString();
                GamePref.sInstance.FireLvl++;
                UpdateInfoFire();
                this.DaltelioSpawnPlayerLvlUP();
                DDLog.Log("升级火力");
                switch (ddPageView.mPageIndex第几页0起)
                {
                    case 0:
                        normal.DisplayUpdateFireEffect();
                        break;
                    case 1:
                        laser.DisplayUpdateFireEffect();
                        break;
                    case 2:
                        suck.DisplayUpdateFireEffect();
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            return;
        }
        
    }

    private void LockWeapon()
    {
        // LockWeapon and UnLockWeapon toggle the same three objects in opposite ways: the two
        // upgrade groups against the unlock group.
        updateFire.SetActive(false);
        updateSS.SetActive(false);
        unlockGameobject.SetActive(true);
    }

    private void UnLockWeapon()
    {
        updateFire.SetActive(true);
        updateSS.SetActive(true);
        unlockGameobject.SetActive(false);
    }

    public void ClickUnlockWeaponButton()
    {
        this.DaltelioSpawn按钮点击音效();

        ResRefMgr.Instance.ClickButtonTweener(unlockButton.transform);

        // The weapon is chosen by curPageIndex, not by the page view's own index. Page 0 has
        // nothing to unlock, so only the click feedback runs. Here the price is taken through
        // GamePref.SaveSubCoin, not by writing Coin directly as the upgrade buttons do.
        if (curPageIndex == 1)
        {
            if (double.Parse(GamePref.sInstance.Coin) >= GamePref.laserWeaponPrice)
            {
                GamePref.SaveSubCoin(GamePref.laserWeaponPrice);
                GamePref.sInstance.UnlockLaser = true;
                UnLockWeapon();
                GameMgr.Instance.player.ChangeToLaser();
            }
            else
            {

            }
        }
        else if (curPageIndex == 2)
        {
            if (double.Parse(GamePref.sInstance.Coin) >= GamePref.suckWeaponPrice)
            {
                GamePref.SaveSubCoin(GamePref.suckWeaponPrice);
                GamePref.sInstance.UnlockSuck = true;
                UnLockWeapon();
                GameMgr.Instance.player.ChangeToSuckGun();
            }
            else
            {

            }
        }
    }

    public void ClickCloseButton()
    {
        this.DaltelioSpawn按钮点击音效();

        // Closing goes through the mask panel's ClickMaskPanel rather than calling PanelExit on
        // this panel.
        ResRefMgr.Instance.ClickButtonTweener(closeButton.transform);

        (UIMgr.Instance.panelDict[PanelName.MaskPanel] as MaskPanel).ClickMaskPanel();
    }


    public void ClickLeftButton()
    {
        this.DaltelioSpawn按钮点击音效();

        ResRefMgr.Instance.ClickButtonTweener(leftButton.transform);

        // Jumps without animation and then calls PageViewChangeWeapon with the new index. Arrows
        // are hidden at the edges, so the index stays within 0 to 2.
        ddPageView.GotoPageImmediate立即跳到无动画(ddPageView.mPageIndex第几页0起 - 1);
        PageViewChangeWeapon(ddPageView.mPageIndex第几页0起);
    }

    public void ClickRightButton()
    {
        this.DaltelioSpawn按钮点击音效();

        ResRefMgr.Instance.ClickButtonTweener(rightButton.transform);

        ddPageView.GotoPageImmediate立即跳到无动画(ddPageView.mPageIndex第几页0起 + 1);
        PageViewChangeWeapon(ddPageView.mPageIndex第几页0起);
    }

    /// <summary>
    /// Call this once before the panel is used. Each call adds every listener again, so a second
    /// call would make each click and event run its handler twice.
    /// </summary>
    public void PanelInit(GameObject relativeGameobject)
    {
        ddPositionFrom.fromGameObject = relativeGameobject;
        ChineseOrEnglish();
        ssButton.onClick.AddListener(ClickSSButton);
        fireButton.onClick.AddListener(ClickFireButton);
        unlockButton.onClick.AddListener(ClickUnlockWeaponButton);

        closeButton.onClick.AddListener(ClickCloseButton);

        leftButton.onClick.AddListener(ClickLeftButton);
        rightButton.onClick.AddListener(ClickRightButton);

        ddPageView.pageChanged事件 += PageViewChangeWeapon;

        // Re-runs the affordability dimming whenever an UpdateCoins event is sent.
        DDEvent.AddListener(this, GameEventType.UpdateCoins, UpdateNoMoreMenoy, null);
    }

    public override void PanelEnter()
    {
        // An already open panel is left alone. Otherwise the affordability fades and both labels
        // are refreshed, and the panel fades from alpha 0 to 1.
        if (state== PanelState.Open)
        {
            return;
        }
        UpdateNoMoreMenoy(null);
        gameObject.SetActive(true);
        UpdateInfoSS();
        UpdateInfoFire();
        if (tw != null)
        {
            tw.Kill();
        }
        canvasGroup.alpha = 0;
        tw = canvasGroup.DOFade(1, time).OnComplete(() =>
            {
            });
        state = PanelState.Open;

        // Picks the page from the player's current weapon; a weapon type not listed keeps the
        // previous curPageIndex.
        switch (GameMgr.Instance.player.weaponType)
        {
            case WeaponType.Normal:
                curPageIndex = 0;
                break;
            case WeaponType.Laser:
                curPageIndex = 1;
                break;
            case WeaponType.SuckFish:
                curPageIndex = 2;
                break;
            default:
                break;
        }
        DDLog.Log(curPageIndex);
        // The index is set at once, but the jump and PageViewChangeWeapon run after a delay of
        // twice Time.deltaTime.
        ddPageView.mPageIndex第几页0起 = curPageIndex;
        this.DelayCall(Time.deltaTime*2, () => 
        {
            ddPageView.GotoPageImmediate立即跳到无动画(curPageIndex);
            PageViewChangeWeapon(ddPageView.mPageIndex第几页0起);
        });
    }

    public override void PanelExit()
    {
        if (state == PanelState.Close)
        {
            return;
        }
        if (tw != null)
        {
            tw.Kill();
        }
        canvasGroup.alpha = 1;
        // The object is deactivated only when this fade completes. A PanelEnter that kills the
        // tween first stops that completion, so the panel stays active.
        tw = canvasGroup.DOFade(0, time).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        state = PanelState.Close;
    }

    /// <summary>
    /// Each upgrade group is dimmed to half alpha when coins are below its next cost and faded back
    /// to full otherwise. The restore starts only when alpha is not already 1, but the dim starts
    /// on every call. Example: with 50 coins, an SS cost of 80 and a fire cost of 40, SS dims and
    /// fire stays at or returns to 1. The argument is not used.
    /// </summary>
    public void UpdateNoMoreMenoy(object obj)
    {
        curCoin = double.Parse(GamePref.sInstance.Coin);
        if (curCoin < GameDataMgr.GetSSUpdateCoin())
        {
            ssCanvasGroup.DOFade(0.5f, 0.25f);
        }
        else if(ssCanvasGroup.alpha != 1)
        {
            ssCanvasGroup.DOFade(1, 0.25f);
        }

        if(curCoin < GameDataMgr.GetFireUpdateCoin())
        {
            fireCanvasGroup.DOFade(0.5f, 0.25f);
        }
        else if (fireCanvasGroup.alpha != 1)
        {
            fireCanvasGroup.DOFade(1, 0.25f);
        }
    }
}
