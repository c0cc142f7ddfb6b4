/*
 * Attaches a pooled sprite to a target's origin at 1.5 scale with a random spin. It holds for 0.25
 * s, fades over 0.5 s, then despawns.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class HitedLaserEffect : MonoBehaviour
{
	public SpriteRenderer spRender;
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	public void Init(Transform _parent)
	{
		transform.SetParent(_parent, false);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one * 1.5f;
		transform.localRotation = Quaternion.Euler(Vector3.forward * UnityEngine.Random.Range(0f, 360f));
		spRender.color = Color.white;
		spRender.DOFade(0f, 0.5f).SetDelay(0.25f).OnComplete(() =>
		{
			GamePool.Despawn(gameObject);
		});
	}
}
