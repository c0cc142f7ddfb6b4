/*
 * Shows a revive offer with a 3-2-1 countdown: a ring empties over 3.5 s and the label counts
 * down. A named 4 s delay then exits and shows the failed result, unless ClickRelive kills it
 * first. A successful rewarded ad revives through GameMgr; a failed or unavailable ad goes to the
 * failed result at once.
 */
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using RENLAVO;

public class RelivePanel : BasePanel
{
	public Image mask;
	public RectTransform reliveCirRect;
	public RectTransform reliveButtonRect;
	public Button reliveButton;
	public Text text;
	public Image cir;

	public Sprite cnReliveButton;

	private float maskTime = 0.25f;
	
	private float time = 0.25f;
	/// <summary>
	/// Created the first time the button finishes scaling in, then only paused and restarted, so
	/// repeated entries do not pile up shake loops.
	/// </summary>
	public Tweener twReliveBtLoop;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	private void SetENCN ()
	{
		if (GamePref.CN)
		{
			reliveButton.image.sprite = cnReliveButton;
			reliveButton.image.SetNativeSize ();
		}
	}

	public override void PanelInit ()
	{
		reliveButton.onClick.AddListener (ClickRelive);
		SetENCN ();
	}

	public override void PanelEnter ()
	{
		// The shake is paused while the button sits at zero scale and restarts after its pop-in
		// completes.
		if (twReliveBtLoop != null)
		{
			twReliveBtLoop.Pause ();
		}
		
		mask.color = new Color (0, 0, 0, 0);
		reliveCirRect.localScale = Vector3.zero;
		reliveButtonRect.localScale = Vector3.zero;
		text.text = "3";
		this.gameObject.SetActive (true);
		mask.DOFade (0.5f, maskTime)
			.OnComplete (() =>
			{
				reliveCirRect.DOScale (1, time).SetEase (Ease.OutBack);
				reliveButtonRect.DOScale (1, time).SetEase (Ease.OutBack).OnComplete (() =>
				{
					if (twReliveBtLoop == null)
					{
						twReliveBtLoop = reliveButtonRect.DOShakeScale (1, Vector3.one * 0.1f, 10, 90)
							.SetLoops (-1, LoopType.Yoyo);
					}
					else
					{
						twReliveBtLoop.Restart ();
					}
				});
			});
		GamePool.DaltelioSpawn复活倒计时3s音效 (this);
		cir.fillAmount = 1;
		cir.DOFillAmount (0, 3.5f)
			.SetEase (Ease.Linear);
		this.DelayCall (0.5f, () =>
		{
			text.text = "3";
		});
		this.DelayCall (1.5f, () =>
		{
			text.text = "2";
		});
		this.DelayCall (2.5f, () =>
		{
			text.text = "1";
		});
		// The name lets ClickRelive cancel this timeout with DelayKill; the 4 s mark falls half a
		// second after the ring empties.
		this.DelayCall ("enterResultPanel", 4f, () =>
		{
			PanelExit ();
			UIMgr.Instance.GetHomePanel ().HomePanelResultFail ();
		});
	}

	public override void PanelExit ()
	{
		// All three tweens last 0.25 s, so the panel is deactivated when all of them have
		// finished.
		mask.DOFade (0, maskTime);
		reliveCirRect.DOScale (0, time);
		reliveButtonRect.DOScale (0, time)
			.OnComplete (() =>
			{
				this.gameObject.SetActive (false);
			});
	}

	public void ClickRelive ()
	{
		GamePool.DaltelioSpawn按钮点击音效 (this);
		if (DDAd.sInstance.RewardAdIsReady())
		{
			// The timeout is cancelled before the ad plays, so an ad longer than the countdown
			// cannot report failure while its callback revives.
			this.DelayKill("enterResultPanel");
			DDAd.sInstance.RewardAdShow (aSuccess =>
			{
				if (aSuccess)
				{
					this.DelayKill("enterResultPanel");
					PanelExit();
					GameMgr.Instance.GameRelive ();
				}
				else
				{
					this.DelayKill("enterResultPanel");
					PanelExit ();
					UIMgr.Instance.GetHomePanel ().HomePanelResultFail ();
				}
			});
		}
		else
		{
			this.DelayKill("enterResultPanel");
			PanelExit();
			UIMgr.Instance.GetHomePanel().HomePanelResultFail();
			return;
		}
	}
}
