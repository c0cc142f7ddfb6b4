/*
 * Fades a dim overlay in to 0.6 alpha and out to 0. Clicking it asks UIMgr to close it, the weapon
 * panel and the coin upgrade panel, and re-enables the home panel's mask button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MaskPanel : BasePanel
{
    float time = 0.5f;
    public CanvasGroup canvasGroup;
    public Button button;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void PanelInit()
    {
        button.onClick.AddListener(ClickMaskPanel);
    }

    Tweener tw;

    public override void PanelEnter()
    {
        // The state check makes a repeated enter a no-op. Kill(false) stops a running fade-out
        // without completing it, so its deactivation callback cannot hide the panel that was just
        // reopened.
        if (state == PanelState.Open)
            return;
        this.gameObject.SetActive(true);
        if (tw != null)
        {
            tw.Kill(false);
        }
        canvasGroup.alpha = 0;
        tw = canvasGroup.DOFade(0.6f, time).OnComplete(() =>
        {

        });
        state = PanelState.Open;
    }

    public override void PanelExit()
    {
        if (state == PanelState.Close)
            return;
        if (tw != null)
        {
            tw.Kill(false);
        }
        canvasGroup.alpha = 0.6f;
        tw = canvasGroup.DOFade(0f, time).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
        state = PanelState.Close;
    }

    public void ClickMaskPanel()
    {
        UIMgr.Instance.ClosePanel(PanelName.MaskPanel);
        UIMgr.Instance.ClosePanel(PanelName.WeaponPanel);
        UIMgr.Instance.ClosePanel(PanelName.UpdateCoinPanel);
        UIMgr.Instance.GetHomePanel().maskButton.enabled = true;
    }
}
