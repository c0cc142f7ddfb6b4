/*
 * Runs a reward-ad wheel spin: the reward button shows a rewarded ad, and only a successful ad
 * starts SuccessWatchAd, which plays five lever frames, picks a random slot, saves the coin reward
 * and spins the turntable onto it. The clicked flag is shared by both buttons. From the press it
 * blocks further clicks until the ad fails or the panel is entered again. After a spin the panel
 * hands control back to the home screen.
 */
using System;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using RENLAVO;
using Random = UnityEngine.Random;

public class LuckyPanel : BasePanel
{
	public Button button;
	public Transform turntable;
	public Transform title;
	public Transform imageRoot;
	public Image mask;
	public Image imageTitle;
	public Sprite cnTitle;
	public Sprite cnButtonSp;
	public Button closeButotn;
	public Sprite run1;
	public Sprite run2;
	public Sprite run3;
	public Sprite run4;
	public Sprite run5;
	public Image run;

	/// <summary>
	/// Set while an ad is pending and through the spin; cleared on ad failure, when no ad is ready,
	/// and in PanelEnter.
	/// </summary>
	private bool clicked;
	private int angle;
	private float time = 0.25f;

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Only the Chinese setting swaps sprites; otherwise the panel keeps the ones it already has.
	/// </summary>
	private void SetENCN ()
	{
		if (GamePref.CN)
		{
			imageTitle.sprite = cnTitle;
			imageTitle.SetNativeSize ();
			button.image.sprite = cnButtonSp;
			button.image.SetNativeSize ();
		}
	}

	public void ClickCloseButton ()
	{
		if (clicked)
		{
			return;
		}
		GamePool.DaltelioSpawn按钮点击音效 (this);
		ResRefMgr.Instance.ClickButtonTweener (closeButotn.transform);
		PanelExit ();
		// The home panel faded out when the lucky panel opened; its result screen comes back.
		UIMgr.Instance.GetHomePanel ().CanvasGroup.DOFade (1, 0.25f);
	}

	public override void PanelInit ()
	{
		button.onClick.AddListener (ClickRewardButton);
		closeButotn.onClick.AddListener (ClickCloseButton);
		SetENCN ();
	}

	public override void PanelEnter ()
	{
		clicked = false;
		this.gameObject.SetActive (true);
		title.localScale = Vector3.zero;
		imageRoot.localScale = Vector3.zero;
		button.transform.localScale = Vector3.zero;
		mask.color = ResRefMgr.Instance.fadeBack;
		// The backdrop fades first; the title, image root and button then pop in 0.1 s apart.
		mask.DOColor (ResRefMgr.Instance.halfFadeBack, time)
			.OnComplete (() =>
			{
				title.DOScale (1, time).SetEase (Ease.OutBack);
				imageRoot.DOScale (1, time).SetEase (Ease.OutBack).SetDelay (0.1f);
				button.transform.DOScale (1, time).SetEase (Ease.OutBack).SetDelay (0.2f);
			});
		run.sprite = run1;
		run.SetNativeSize ();
	}

	public override void PanelExit ()
	{
		this.gameObject.SetActive (false);
	}

	public void  ClickRewardButton ()
	{
		if (clicked)
		{
			return;
		}
		clicked = true;
		
		GamePool.DaltelioSpawn按钮点击音效(this);
		ResRefMgr.Instance.ClickButtonTweener (button.transform);
		if (DDAd.sInstance.RewardAdIsReady())
		{
			DDAd.sInstance.RewardAdShow (aSuccess =>
			{
				if (aSuccess)
				{
					SuccessWatchAd ();
				}
				else
				{
					clicked = false;
				}
			});
		}
		else
		{
			clicked = false;
		}
		return;
	}


	private void SuccessWatchAd ()
	{
		GamePref.sInstance.LuckyValue = 0;
		GamePool.DaltelioSpawn拉下(this);
		this.DelayCall (0.04f, () =>
		{
			run.sprite = run1;
			run.SetNativeSize ();
		});
		this.DelayCall (0.08f, () =>
		{
			run.sprite = run2;
			run.SetNativeSize ();
		});
		this.DelayCall (0.12f, () =>
		{
			run.sprite = run3;
			run.SetNativeSize ();
		});
		this.DelayCall (0.16f, () =>
		{
			run.sprite = run4;
			run.SetNativeSize ();
		});
		this.DelayCall (0.20f, () =>
		{
			run.sprite = run5;
			run.SetNativeSize ();
		});
		// Random.Range with ints excludes the top value, so angle is 0 to 5 and the reward is 5 to
		// 10 times GamingCoin. For example, angle 3 pays 8x and the wheel turns 1080 + 180 = 1260
		// degrees, which is three full turns plus half.
		angle = Random.Range (0, 6);
		GamePref.SaveCoin ((5 + angle) * GameMgr.Instance.GamingCoin);
		DDLog.Log (angle);
		// FastBeyond360 keeps the full turns instead of taking the shortest path. The 0.25 s delay
		// lets the five lever frames, 0.04 s apart, finish first.
		turntable.DORotate (Vector3.forward * (1080 + 60 * angle), 3, RotateMode.FastBeyond360)
			.SetEase (Ease.OutBack)
			.SetDelay (0.25f)
			.OnComplete (() =>
			{
				var tempCoin = GameObject.Instantiate(ResRefMgr.Instance.coinAddForce);
				tempCoin.transform.localPosition = Vector3.zero;
				this.DelayCall(1.5f, (() =>
				{
					PanelExit();
					GameMgr.Instance.GoBackHome();
					UIMgr.Instance.OpenPanel(PanelName.HomePanel);
				}));
			})
			.OnPlay (() =>
		{
			GamePool.DaltelioSpawn滚动声音效(this);
		});
	}
}
