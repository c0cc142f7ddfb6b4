/*
 * Pooled hit effect. Each Play resets the sprite, grows it from zero over 0.2 s, fades it over
 * another 0.2 s and then despawns it.
 */
using DG.Tweening;
using UnityEngine;

public class FishNetHitEffect : MonoBehaviour
{
	private Sequence seq;
	public SpriteRenderer spRender;
	private float time = 0.2f;
	// Use this for initialization
	void Start()
	{

	}
	public void Play(Transform parent, Vector3 pos)
	{
		// Killing the old sequence drops its despawn callback, so a reused effect is not returned
		// mid-replay.
		if (seq != null)
		{
			seq.Kill();
		}
		spRender.color = Color.white;
		transform.localScale = Vector3.zero;
		transform.position = pos + Vector3.up * 0.2f;
		transform.rotation = Quaternion.Euler(Vector3.forward * Random.RandomRange(0f, 360f));
		transform.SetParent(parent);
		seq = DOTween.Sequence();
		seq.Append(transform.DOScale(1f, time))
			.Append(spRender.DOFade(0f, time))
			.OnComplete(() =>
			{
				GamePool.Despawn(this);
			});
	}
}
