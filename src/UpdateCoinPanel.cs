/*
 * Offers two coin-paid upgrades, coin value and daily income, each showing a level, current value
 * and next cost read from GameDataMgr. A click checks the level cap and the stored coin string,
 * deducts the cost, raises the level and refreshes that row. UpdateNoMoreMenoy runs on the
 * UpdateCoins event and on each PanelEnter that opens the panel, and it dims any row the player
 * cannot afford. Opening and closing fade the whole group behind a state guard.
 */
using RENLAVO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpdateCoinPanel : BasePanel {

    float time = 0.25f;
    public CanvasGroup canvasGroup;

    public Text coinValueName;

    public Text coinValueLvl;    
	public Text coinValueValue;    
	public Text coinValueNeedCoinText;    
	public Button coinValueButton;    

    float btAnimTime = 0.2f;

    public Text dailyIncomeName;

    public Text dailyIncomeLvl;
    public Text dailyIncomeValue;
    public Text dailyIncomeNeedCoinText;
    public Button dailyIncomButton;

    public DDPositionFrom ddPositionFrom;

    // Use this for initialization
    void Start()
    {
    }

    Tweener tw;
    public Transform coinValueBt;
    Tweener twCoinValue;
    public Transform dailyIncomeBt;
    Tweener twDailyIncomeBt;
    /// <summary>
    /// Scratch values shared by the click handlers and UpdateNoMoreMenoy. Each is assigned before
    /// use, so nothing carries over between calls.
    /// </summary>
    double curCoin;
    double needCoin;

    public CanvasGroup coinValueCanvasGroup;
    public CanvasGroup dailyIncomeCanvasGroup;

    /// <summary>
    /// A separate overload rather than an override of PanelInit, taking the object assigned to
    /// ddPositionFrom.fromGameObject. It wires both buttons, fills both rows once and subscribes
    /// UpdateNoMoreMenoy to UpdateCoins.
    /// </summary>
    public void PanelInit(GameObject relativeGameobject)
    {
        coinValueButton.onClick.AddListener(ClickUpdateCoinValue);
        dailyIncomButton.onClick.AddListener(ClickUpdateDailyIncome);

        ddPositionFrom.fromGameObject = relativeGameobject;
        ChineseOrEnglish();
        UpdateInfoCoinValue();
        UpdateInfoDailyIncome();

        DDEvent.AddListener(this, GameEventType.UpdateCoins, UpdateNoMoreMenoy, null);
    }

    public override void PanelEnter()
    {
        if (state == PanelState.Open)
            return;
        if (tw != null)
        {
            tw.Kill(false);
        }
        canvasGroup.alpha = 0;
        this.gameObject.SetActive(true);
        tw = canvasGroup.DOFade(1f, time).OnComplete(() =>
        {
        });
        state = PanelState.Open;
        // Recomputes the dimming on every open, not only when the UpdateCoins event fires.
        UpdateNoMoreMenoy (null);
    }

    public override void PanelExit()
    {
        if (state == PanelState.Close)
            return;

        if (tw != null)
        {
            tw.Kill(false);
        }
        canvasGroup.alpha = 1;
        tw = canvasGroup.DOFade(0, time).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
        state = PanelState.Close;
        // Every close that gets past the guard also asks the home panel to remove its temporary
        // canvas.
        UIMgr.Instance.GetHomePanel().RemoveTempCanvas();
    }



    /// <summary>
    /// 设置 中文或英语
    /// </summary>
    private void ChineseOrEnglish()
    {
        if (GamePref.CN)
        {
            coinValueName.text = "金币价值";
            coinValueName.fontSize = 30;
			dailyIncomeName.fontSize = 30;
			dailyIncomeName.text = "日常收益";
        }
        else
        {
            coinValueName.text = "Coin Value";
            coinValueName.fontSize = 30;
            dailyIncomeName.text = "Daily Income";
            dailyIncomeName.fontSize = 30;
        }
    }

    private void UpdateInfoCoinValue()
    {
        coinValueLvl.text = string.Format("(Lv{0})", GamePref.sInstance.CoinValueLvl);
        coinValueValue.text = GameDataMgr.DoubleToStr(GameDataMgr.GetCoinValue());
        coinValueNeedCoinText.text = GameDataMgr.DoubleToStr(GameDataMgr.GetUpdateCoinValueCoin());

        // At or past the cap, the cost label reads Max instead of the computed cost.
        if (GamePref.sInstance.CoinValueLvl>=GameDataMgr.CoinValueMaxLvl)
        {
            coinValueNeedCoinText.text = "Max";
        }
    }

    private void UpdateInfoDailyIncome()
    {
        dailyIncomeLvl.text = string.Format("(Lv{0})", GamePref.sInstance.DailyIncomeLvl);
        dailyIncomeValue.text = GameDataMgr.DoubleToStr(GameDataMgr.GetDailyIncome());
        dailyIncomeNeedCoinText.text = GameDataMgr.DoubleToStr(GameDataMgr.GetUpdateDailyIncomeCoin());

        if (GamePref.sInstance.DailyIncomeLvl >= GameDataMgr.DailyIncomeMaxLvl)
        {
            dailyIncomeNeedCoinText.text = "Max";
        }
    }

    /// <summary>
    /// The click sound and press tween play before the coin check, so a click the player cannot
    /// afford still sounds but changes nothing.
    /// </summary>
    public void ClickUpdateCoinValue()
    {
        if (GamePref.sInstance.CoinValueLvl < GameDataMgr.CoinValueMaxLvl)
        {
            GamePool.DaltelioSpawn按钮点击音效 (this);
			ResRefMgr.Instance.ClickButtonTweener(coinValueButton.transform);
            // The cost is read before the level rises, so it is the price at the current level.
            // For example, 500 coins and a cost of 300 leave "200" stored as text and the level
            // one higher.
            needCoin = GameDataMgr.GetUpdateCoinValueCoin();
            curCoin = double.Parse(GamePref.sInstance.Coin);
            if (curCoin < needCoin)
                return;

            GameMgr.Instance.player.DisPlayUpdateCoinValueEffect();

            curCoin -= needCoin;
            GamePref.sInstance.Coin = curCoin.ToString();
            GamePref.sInstance.CoinValueLvl ++;
            UpdateInfoCoinValue();
            GamePool.DaltelioSpawnPlayerLvlUP (this);
        }
    }

    private void CoinValueButtonAnimation()
    {

        if (twCoinValue != null)
        {
            twCoinValue.Kill(false);
            coinValueBt.localScale = Vector3.one;
        }
        twCoinValue = coinValueBt.DOScale(0.9f, btAnimTime).SetEase(Ease.Flash, 2);
    }

    public void ClickUpdateDailyIncome()
    {
        // Same flow as ClickUpdateCoinValue, but the effect plays on the home panel rather than on
        // the player.
        if (GamePref.sInstance.DailyIncomeLvl < GameDataMgr.DailyIncomeMaxLvl)
        {
            GamePool.DaltelioSpawn按钮点击音效(this);
			ResRefMgr.Instance.ClickButtonTweener(dailyIncomButton.transform);
            needCoin = GameDataMgr.GetUpdateDailyIncomeCoin();
            curCoin = double.Parse(GamePref.sInstance.Coin);
            if (curCoin < needCoin)
                return;

            UIMgr.Instance.GetHomePanel().PlayDailyIncomeUpdateEffect();

            curCoin -= needCoin;
            GamePref.sInstance.Coin = curCoin.ToString();
            GamePref.sInstance.DailyIncomeLvl++;
            UpdateInfoDailyIncome();
            GamePool.DaltelioSpawnPlayerLvlUP (this);
        }
    }

    private void DailyIncomeButtonAnimation()
    {

        if (twDailyIncomeBt != null)
        {
            twDailyIncomeBt.Kill(false);
            dailyIncomeBt.localScale = Vector3.one;
        }
        twDailyIncomeBt = coinValueBt.DOScale(0.9f, btAnimTime).SetEase(Ease.Flash, 2);
    }

    public void UpdateNoMoreMenoy(object obj)
    {
        curCoin = double.Parse(GamePref.sInstance.Coin);
        // A row dims to 0.5 when the stored coins fall short of its next cost and fades back to 1
        // once they cover it. The alpha check skips that fade when the row is already fully
        // visible. The comparison ignores the level cap, so a maxed row still dims by cost alone.
        if (curCoin < GameDataMgr.GetUpdateCoinValueCoin())
        {
            coinValueCanvasGroup.DOFade(0.5f, 0.25f);
        }
        else
        {
            if (coinValueCanvasGroup.alpha != 1)
                coinValueCanvasGroup.DOFade(1, 0.25f);
        }

        if (curCoin < GameDataMgr.GetUpdateDailyIncomeCoin())
        {
            dailyIncomeCanvasGroup.DOFade(0.5f, 0.25f);
        }
        else
        {
            if (dailyIncomeCanvasGroup.alpha != 1)
                dailyIncomeCanvasGroup.DOFade(1, 0.25f);
        }
    }
}
