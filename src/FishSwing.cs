/*
 * Swings its object forever around local z. Start builds one looping linear sequence: 0 to
 * maxAngle in time, then to minAngle in twice that time, then back to 0 in time. One cycle lasts 4
 * × time seconds.
 */
using UnityEngine;
using DG.Tweening;
//yu子鱼左右摇摆
public class FishSwing : MonoBehaviour {
    public float time;
    public int minAngle;
    public int maxAngle;

    // Use this for initialization

    void Start () {
        
        Sequence sequence = DOTween.Sequence();

        sequence.Append(transform.DOLocalRotate(Vector3.forward * maxAngle, time).SetEase(Ease.Linear))
                .Append(transform.DOLocalRotate(Vector3.forward * minAngle, time * 2).SetEase(Ease.Linear))
                .Append(transform.DOLocalRotate(Vector3.zero, time).SetEase(Ease.Linear))
                .SetLoops(-1);
    }

	public void Init()
    {
    }

    public void SetTimeScale()
    {
    }
}
