/*
 * Animates a guide finger with DOTween. FingerIdle and RectFingerIdle pop it in from zero scale
 * and then pulse it between 1 and 1.1, while FingerMove slides it sideways. Each entry point first
 * kills any running tweens, so only one animation drives the finger.
 */
using UnityEngine;
using DG.Tweening;
public class GuideFinger : MonoBehaviour
{
    private Tweener tw1;
    private Tweener tw2;
    private Tweener tw3;
    public RectTransform zhuwuqi;
    public RectTransform fireBtn;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void FingerIdle(Vector3 pos)
    {
        InitTw();
        transform.position = pos;
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;

        tw1 = transform.DOScale(1, 0.2f);
        // The delay matches the 0.2 s pop-in, so the endless yoyo pulse starts after it; -1 loops
        // forever.
        tw2 = transform.DOScale(1.1f, 0.4f).SetLoops(-1, LoopType.Yoyo).SetDelay(0.2f);
    }

    public void RectFingerIdle(Vector3 pos)
    {
        InitTw();
        RectTransform t = transform as RectTransform;
        // Here pos is an anchored position inside the parent RectTransform, while FingerIdle takes
        // a world position.
        t.anchoredPosition = pos;

        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;

        tw1 = transform.DOScale(1, 0.2f);
        tw2 = transform.DOScale(1.1f, 0.4f).SetLoops(-1, LoopType.Yoyo).SetDelay(0.2f);
    }

    public void FingerMove(Vector3 pos)
    {
        InitTw();

        gameObject.SetActive(true);
        RectTransform t = transform as RectTransform;
        transform.localScale = Vector3.one;
        t.anchoredPosition = pos;
        // Slides anchored X to 100 and back, one second each way, endlessly; Y stays as given in pos.
        tw3 = t.DOAnchorPosX(100, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    private void InitTw()
    {
        if (tw1 != null) tw1.Kill();
        if (tw2 != null) tw2.Kill();
        if (tw3 != null) tw3.Kill();
    }
}
