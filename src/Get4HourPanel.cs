/*
 * Panel for collecting a coin amount stored as a string preference. Entering refreshes the text
 * and scales the content in behind a darkening mask. Collecting saves the amount once, or three
 * times after a successful reward ad, then plays the home coin animation, zeroes the home counter
 * and records the time.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RENLAVO;
public class Get4HourPanel : BasePanel
{
	public Image mask;
	public Button maskButton;
	public Button oneTimeButton;
	public Button threeTimeButton;
	public Text text;
	public Transform root;
	public CanvasGroup rootCanvasGroup;
	public Image dailyReceiveImage;
	public Image clickImage;
	public Sprite cnDailyReceive;
	public Sprite cnClickSp;
	private double curCoin;
	private double poolCoin;
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	void SetCNEN()
	{
		if(GamePref.CN){
			clickImage.sprite = cnClickSp;
			dailyReceiveImage.sprite = cnDailyReceive;
			clickImage.SetNativeSize();
			dailyReceiveImage.SetNativeSize();
		}
	}

	public override void PanelInit()
	{
		SetCNEN();
		gameObject.SetActive(true);
		maskButton.onClick.AddListener(ClickMaskButton);
		oneTimeButton.onClick.AddListener(ClickOneTimeButton);
		threeTimeButton.onClick.AddListener(ClickThreeTimeButton);
		// The text refreshes on every UpdateFourHourCoin event, including while the panel is
		// hidden.
		DDEvent.AddListener(this, GameEventType.UpdateFourHourCoin, UpdateInfo);
	}
	public override void PanelEnter()
	{
		mask.color = ResRefMgr.Instance.fadeBack;
		root.localScale = Vector3.zero;
		// Exit fades the canvas group to zero, so alpha must be restored before the scale-in.
		rootCanvasGroup.alpha = 1f;
		UpdateInfo();
		gameObject.SetActive(true);
		mask.DOColor(ResRefMgr.Instance.halfFadeBack, 0.25f).OnComplete(() =>
		{
			root.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
		});
	}
	public override void PanelExit()
	{
		rootCanvasGroup.DOFade(0f,0.25f);
		root.DOScale(0, 0.25f).SetEase(Ease.OutExpo).OnComplete(() =>
		{
			mask.DOColor(ResRefMgr.Instance.fadeBack, 0.25f).OnComplete(() =>
			{
				gameObject.SetActive(false);
			});
		});
	}
	void UpdateInfo(object obj = null)
	{
		// The stored value is text, and double.Parse throws if it is not a number.
		text.text = GameDataMgr.DoubleToStr(double.Parse(GamePref.sInstance.FourHourCoin));
	}
	public void ClickMaskButton()
	{
		PanelExit();
	}
	public void ClickOneTimeButton()
	{
		GamePool.DaltelioSpawn按钮点击音效(this);
		ResRefMgr.Instance.ClickButtonTweener(oneTimeButton.transform);
		GetCoin(1);
	}
	/// <summary>
	/// For example, stored "1500" with count 3 gives poolCoin 4500, saved by a single SaveCoin
	/// call.
	/// </summary>
	void GetCoin(int count)
	{
		poolCoin = double.Parse(GamePref.sInstance.FourHourCoin) * count;
		GamePref.SaveCoin(poolCoin);
		UIMgr.Instance.GetHomePanel().GetCoinAnimaiton();
		PanelExit();
		// The home counter restarts from zero only after the coins are saved and the animation is
		// started.
		UIMgr.Instance.GetHomePanel().ReStartZero();
		GameDataMgr.RecordTimeExitApp();
	}
	public void ClickThreeTimeButton()
	{
		GamePool.DaltelioSpawn按钮点击音效(this);
		ResRefMgr.Instance.ClickButtonTweener(threeTimeButton.transform);
		// A failed or unavailable ad still pays the single amount through GetCoin(1).
		if (RENLAVO.DDAd.sInstance.RewardAdIsReady())
		{
			RENLAVO.DDAd.sInstance.RewardAdShow((bool aSuccess) =>
			{
				if (aSuccess)
				{
					GetCoin(3);
				}
				else
				{
					GetCoin(1);
				}
			});
		}
		else
		{
			GetCoin(1);
		}
	}
}
