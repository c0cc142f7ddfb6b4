/*
 * Shows a floating red "-damage" number at a fish. Init places it, sorts it on HitEffectLayer with
 * the fish's sortingId and starts three tweens at once. The label grows from zero and drifts up
 * one unit over a second. It fades during the last half second, then returns itself to GamePool.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class BeSuckText : MonoBehaviour {
    public TextMeshPro textMeshPro;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Init(BaseFish fish, double damage)
    {
        transform.position = fish.transform.position;
        textMeshPro.color = Color.red;
        textMeshPro.sortingLayerID = SortingLayer.NameToID("HitEffectLayer");
        textMeshPro.sortingOrder = fish.sortingId;
        transform.localScale = Vector3.zero;
        textMeshPro.text = $"-{ GameDataMgr.DoubleToStr(damage)}";
        textMeshPro.DOFade(0, 0.5f).SetDelay(0.5f).OnComplete(delegate()
        {
            GamePool.Despawn(this);
        });
        transform.DOBlendableMoveBy(Vector3.up, 1, false);
        transform.DOScale(1, 0.5f);
    }
    
}
