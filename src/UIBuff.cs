/*
 * Icon for an active buff. Init pops the icon in, picks its sprite by buff type and language and
 * its background by category, then drains the background fill from full to empty over ten seconds.
 * Reset restarts the drain, and Disappear shrinks the icon and returns it to the pool.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UIBuff : MonoBehaviour
{
	public BuffType type;
	public Image bottomSpRender;
	public Image spRender;
	/// <summary>
	/// Holds the running drain tween so that a later init or reset can kill it before starting a
	/// new one.
	/// </summary>
	private Tweener tw;
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	public void InitUIbuff(BuffType _type)
	{
		transform.localScale = Vector3.zero;
		transform.DOScale(1f, 0.5f);
		type = _type;
		// Speed-up, huge-fish and player-slow-down buffs take the bad background; the other five
		// listed types take the good one.
		switch (type)
		{
			case BuffType.FishSpeedUpBuff:
				// GamePref.CN picks the sprite without the En suffix; otherwise the En sprite is
				// used.
				if (GamePref.CN)
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_FishSpeedUpBuff;
				}
				else
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_FishSpeedUpBuffEn;
				}
				bottomSpRender.sprite = ResRefMgr.Instance.badUIbuffSprite;
				break;
			case BuffType.FishHugeBuff:
				if (GamePref.CN)
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_FishHugeBuff;
				}
				else
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_FishHugeBuffEn;
				}
				bottomSpRender.sprite = ResRefMgr.Instance.badUIbuffSprite;
				break;
			case BuffType.PlayerSlowDownBuff:
				if (GamePref.CN)
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_PlayerSlowDownBuff;
				}
				else
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_PlayerSlowDownBuffEn;
				}
				bottomSpRender.sprite = ResRefMgr.Instance.badUIbuffSprite;
				break;
			case BuffType.FishSlowDownBuff:
				if (GamePref.CN)
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_FishSlowDownBuff;
				}
				else
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_FishSlowDownBuffEn;
				}
				bottomSpRender.sprite = ResRefMgr.Instance.goodUIbuffSprite;
				break;
			case BuffType.CallSupportBuff:
				if (GamePref.CN)
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_CallSupportBuff;
				}
				else
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_CallSupportBuffEn;
				}
				bottomSpRender.sprite = ResRefMgr.Instance.goodUIbuffSprite;
				break;
			case BuffType.MoreCoinsBuff:
				if (GamePref.CN)
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_MoreCoinsBuff;
				}
				else
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_MoreCoinsBuffEn;
				}
				bottomSpRender.sprite = ResRefMgr.Instance.goodUIbuffSprite;
				break;
			case BuffType.FirepowerBuff:
				if (GamePref.CN)
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_FirepowerBuff;
				}
				else
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_FirepowerBuffEn;
				}
				bottomSpRender.sprite = ResRefMgr.Instance.goodUIbuffSprite;
				break;
			case BuffType.ShootSpeedBuff:
				if (GamePref.CN)
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_ShootSpeedBuff;
				}
				else
				{
					spRender.sprite = ResRefMgr.Instance.uibuff_ShootSpeedBuffEn;
				}
				bottomSpRender.sprite = ResRefMgr.Instance.goodUIbuffSprite;
				break;
			// An unlisted type keeps both previous sprites, but the pop-in and the drain still
			// run.
			default:
				break;
		}
		if (tw != null)
		{
			tw.Kill();
		}
		// The drain is linear, so a fill of 0.5 means five of the ten seconds remain.
		bottomSpRender.fillAmount = 1f;
		tw = bottomSpRender.DOFillAmount(0f, 10f).SetEase(Ease.Linear);
	}
	public void ResetUIBuff()
	{
		// Nothing happens until InitUIbuff has created tw; after that a reset refills the
		// background and restarts the full ten seconds.
		if (tw != null)
		{
			tw.Kill();
			bottomSpRender.fillAmount = 1f;
			tw = bottomSpRender.DOFillAmount(0f, 10f).SetEase(Ease.Linear);
		}
	}
	public void Disappear()
	{
		transform.DOScale(0f, 0.5f).OnComplete(() =>
		{
			GamePool.Despawn(this);
		});
	}
}
