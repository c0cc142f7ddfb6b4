/*
 * Popup that offers energy for a reward ad. Entering darkens the mask and slides the content in
 * from the left; exiting slides it out to the right, clears the mask and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class EnergyPanel : BasePanel
{

	public Button maskButton;
	public Image mask;
	public Button energyButton;
	public Transform root;
	public Image title;
	public Sprite cnTitle;
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	void SetENCN()
	{
		if(GamePref.CN){
			title.sprite = cnTitle;
			title.SetNativeSize();
		}
	}

	public override void PanelInit()
	{
		// Listeners are added, not replaced, so each call adds one more handler per button.
		maskButton.onClick.AddListener(ClickMaskButton);
		energyButton.onClick.AddListener(ClickEnergyButton);
		SetENCN();
	}
	public override void PanelEnter()
	{
		// Exit leaves the content 800 to the right, so entry puts it back 800 to the left before
		// sliding it in.
		root.localPosition = Vector3.left * 800f;
		mask.color = ResRefMgr.Instance.fadeBack;
		gameObject.SetActive(true);
		mask.DOColor(ResRefMgr.Instance.halfFadeBack, 0.2f).OnComplete(() =>
		{
			root.DOLocalMove(Vector3.zero, 0.25f).SetEase(Ease.OutBack);
		});
	}
	public override void PanelExit()
	{
		root.DOLocalMove(Vector3.right * 800f, 0.25f).SetEase(Ease.InBack).OnComplete(() =>
		{
			mask.DOColor(ResRefMgr.Instance.fadeBack, 0.2f).OnComplete(() =>
			{
				gameObject.SetActive(false);
			});
		});
	}
	public void ClickMaskButton()
	{
		PanelExit();
	}
	public void ClickEnergyButton()
	{
		GamePool.DaltelioSpawn按钮点击音效(this);
		ResRefMgr.Instance.ClickButtonTweener(energyButton.transform);
		// Anything other than a successful ad closes the panel with no reward.
		if (RENLAVO.DDAd.sInstance.RewardAdIsReady())
		{
			RENLAVO.DDAd.sInstance.RewardAdShow((bool aSuccess) =>
			{
				if (aSuccess)
				{
					AddEnergy();
				}
				else
				{
					PanelExit();
				}
			});
		}
		else
		{
			PanelExit();
		}
	}
	void AddEnergy()
	{
		// Each successful ad grants 20 energy, then the panel closes.
		GamePref.sInstance.Energy += 20;
		PanelExit();
	}
}
