/*
 * Pulls each listed transform to its parent's origin, fades its image out after that, and destroys
 * the object after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EnergyAnim : MonoBehaviour {

	public Transform[] arr;

	void Start () {
        for (int i = 0; i < arr.Length; i++)
        {
			arr[i].DOLocalMove(Vector3.zero,0.5f).SetEase(Ease.OutBack);
			// The delay equals the move time, so each fade begins once its move has ended.
			arr[i].GetComponent<Image>().DOFade(0f,0.5f).SetDelay(0.5f);
        }
		Destroy(gameObject,1f);
	}
	

	void Update () {
		
	}
}
