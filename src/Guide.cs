using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial overlay: a mask over the screen with a highlight on the target image. The mask
/// carries the EventPermeate that passes clicks through to the target only.
/// </summary>
public class Guide : MonoBehaviour
{
    public RectTransform highlight;
    public EventPermeate eventPermeate;

    public void Init(Image target)
    {
        gameObject.SetActive(true);
        RectTransform rect = target.GetComponent<RectTransform>();
        highlight.position = rect.position;
        highlight.sizeDelta = rect.sizeDelta;
        eventPermeate.target = target.gameObject;
    }
}
