/*
 * Pooled level marker that shows a number with yellow, white and horn graphics chosen by type. The
 * Move methods reparent it onto the home panel's pre or cur anchor while tweening scale and
 * colour. Moving also changes the type: a yellow marker becomes white, and a white marker reaching
 * cur becomes boss or yellow according to the checkpoint.
 */
using RENLAVO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UILvlPrefab : MonoBehaviour
{

	public LvlPrefabType type;
	public Text text;
	public Image yellow;
	public Image white;
	public Transform leftHorn;
	public Transform rightHorn;
	/// <summary>
	/// Duration of every tween here. WhiteToBoss delays the horns by it, so they grow between 0.5 s
	/// and 1 s.
	/// </summary>
	private float time = 0.5f;
	private Color fade = new Color(1f, 1f, 1f, 0f);
	public void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	/// <summary>
	/// Variant for the current slot at full scale, where SetType uses 0.8.
	/// </summary>
	public void SetTypeMid(LvlPrefabType _type, int lvl, Transform parent)
	{
		_SetType(_type, lvl, parent);
		transform.localScale = Vector3.one * 1f;
	}
	void _SetType(LvlPrefabType _type, int lvl, Transform parent)
	{
		// Resets the colours, horn scales and visibility that a reused instance may still carry
		// from earlier tweens, then applies the type.
		transform.SetParent(parent, false);
		transform.localPosition = Vector3.zero;
		white.color = Color.white;
		yellow.color = Color.white;
		leftHorn.localScale = Vector3.one;
		rightHorn.localScale = Vector3.one;
		leftHorn.gameObject.SetActive(true);
		rightHorn.gameObject.SetActive(true);
		white.gameObject.SetActive(true);
		yellow.gameObject.SetActive(true);
		type = _type;
		// Boss shows yellow with horns, Yellow shows yellow alone and White shows white alone. An
		// unknown type leaves all four visible.
		switch (type)
		{
			case LvlPrefabType.Boss:
				{
					yellow.gameObject.SetActive(true);
					white.gameObject.SetActive(false);
					leftHorn.gameObject.SetActive(true);
					rightHorn.gameObject.SetActive(true);
					break;
				}
			case LvlPrefabType.Yellow:
				{
					yellow.gameObject.SetActive(true);
					white.gameObject.SetActive(false);
					leftHorn.gameObject.SetActive(false);
					rightHorn.gameObject.SetActive(false);
					break;
				}
			case LvlPrefabType.White:
				{
					yellow.gameObject.SetActive(false);
					white.gameObject.SetActive(true);
					leftHorn.gameObject.SetActive(false);
					rightHorn.gameObject.SetActive(false);
					break;
				}
			default:
				break;
		}
		text.text = lvl.ToString();
	}

	public void SetType(LvlPrefabType _type, int lvl, Transform parent)
	{
		_SetType(_type, lvl, parent);
		transform.localScale = Vector3.one * 0.8f;
	}

	void BossToWhite()
	{
		// Boss keeps its graphics and its type and only shrinks to the 0.8 side scale.
		transform.DOScale(0.8f, time);
	}

	void YellowToWhite()
	{
		// Making yellow the last sibling draws it above white, so white fades in beneath the
		// fading yellow.
		white.transform.SetAsLastSibling();
		yellow.transform.SetAsLastSibling();
		white.gameObject.SetActive(true);
		white.DOFade(1f, time);
		transform.DOScale(0.8f, time);
		yellow.DOFade(0f, time).OnComplete(() =>
		{
			yellow.gameObject.SetActive(false);
		});
	}
	void WhiteToYellow()
	{
		white.transform.SetAsLastSibling();
		yellow.transform.SetAsLastSibling();
		leftHorn.gameObject.SetActive(false);
		rightHorn.gameObject.SetActive(false);
		// White starts opaque so that its fade-out shows under the yellow fading in.
		white.color = Color.white;
		transform.DOScale(1f, time);
		white.DOFade(0f, time);

		yellow.gameObject.SetActive(true);
		yellow.DOFade(1f, time);
	}
	void WhiteToBoss()
	{
		white.transform.SetAsLastSibling();
		yellow.transform.SetAsLastSibling();
		// The horns start at zero scale and grow only after the colour swap finishes.
		leftHorn.localScale = Vector3.zero;
		rightHorn.localScale = Vector3.zero;
		leftHorn.gameObject.SetActive(true);
		rightHorn.gameObject.SetActive(true);
		white.color = Color.white;
		transform.DOScale(1f, time);
		white.DOFade(0f, time);

		yellow.gameObject.SetActive(true);
		yellow.DOFade(1f, time);

		leftHorn.DOScale(1f, time).SetDelay(time);
		rightHorn.DOScale(1f, time).SetDelay(time);
	}
	public void MoveToPre()
	{
		Move(UIMgr.Instance.GetHomePanel().pre);
		// In the pre slot a boss shrinks but stays Boss, a yellow turns White, and a white is left
		// as it is.
		switch (type)
		{
			case LvlPrefabType.Boss:
				{
					BossToWhite();
					break;
				}
			case LvlPrefabType.Yellow:
				{
					YellowToWhite();
					type = LvlPrefabType.White;
					break;
				}
			case LvlPrefabType.White:
				break;
			default:
				break;
		}
	}
	public void MoveToCur()
	{
		Move(UIMgr.Instance.GetHomePanel().cur);
		switch (type)
		{
			case LvlPrefabType.Boss:
				{
					transform.DOScale(1f, time);
					break;
				}
			// Only the type changes here; the yellow graphics stay until a later transition.
			case LvlPrefabType.Yellow:
				{
					transform.DOScale(1f, time);
					type = LvlPrefabType.White;
					break;
				}
			case LvlPrefabType.White:
				{
					DDLog.Log(GamePref.sInstance.CheckpointLevel);
					// The checkpoint decides what a white marker becomes on reaching cur: true
					// gives a boss with horns, false gives plain yellow.
					if (GamePref.IsBossCheckPoint())
					{

						WhiteToBoss();
						DDLog.Log(GamePref.sInstance.CheckpointLevel);
						type = LvlPrefabType.Boss;
					}
					else
					{

						WhiteToYellow();
						DDLog.Log(GamePref.sInstance.CheckpointLevel);
						type = LvlPrefabType.Yellow;
					}
					break;
				}
			default:
				break;
		}
	}
	public void MoveToNext()
	{
		// Starts from zero scale and grows to the 0.8 side size.
		transform.localScale = Vector3.zero;
		transform.DOScale(0.8f, time);
	}
	public void Disapper()
	{
		transform.DOScale(0f, time).OnComplete(() =>
		{
			GamePool.Despawn(this);
		});
	}
	void Move(Transform parent)
	{
		transform.SetParent(parent);
		// SetParent keeps the world position, so the marker slides from where it was onto the new
		// anchor.
		transform.DOLocalMove(Vector3.zero, time);
	}
}
