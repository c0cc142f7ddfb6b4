/*
 * Slides a settings card down from 1000 units above onto a dimmed backdrop and lets the player
 * toggle music and vibration. Each toggle flips a GamePref flag and calls ShowInfo, which redraws
 * the ban icons from the flags. For music, ShowInfo also switches the audio pool on or off and
 * starts the background track.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : BasePanel
{
    public Button maskButton;
    public Button musicButton;
    public GameObject musicBan;
    public Button shockButton;
    public GameObject shockBan;
    public Transform node;
    public Image mask;
    Tweener tw;
    private float tweenTime = 1f;

    public GameObject ButtonCnEn;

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
        maskButton.onClick.AddListener(ClickMaskButton);
        musicButton.onClick.AddListener(ClickMusicButton);
        shockButton.onClick.AddListener(ClickShockButton);
    }

    public override void PanelEnter()
    {

        // ShowInfo runs before the panel shows, so on every entry the icons and audio state match
        // the stored preferences.
        ShowInfo();
        node.localPosition = Vector3.up * 1000;

        mask.color = ResRefMgr.Instance.fadeBack;
        this.gameObject.SetActive(true);
        mask.DOColor(ResRefMgr.Instance.halfFadeBack, 0.2f).OnComplete(() =>
        {
            node.DOLocalMove(Vector3.zero, 0.5f, false).SetEase(Ease.OutBack);
        });

        ButtonCnEn.SetActive(false);
    }

    public override void PanelExit()
    {
        node.DOLocalMove(Vector3.up * 1000f, 0.2f, false).SetEase(Ease.InBack);
        // The card's 0.2 s slide ends together with the mask fade, and deactivation waits for the
        // mask.
        mask.DOColor(ResRefMgr.Instance.fadeBack, 0.2f).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }

    public void ClickMaskButton()
    {
        PanelExit();
    }

    private void ShowInfo()
    {
        if (GamePref.sInstance.Music)
        {
            musicBan.SetActive(false);
            RENLAVO.DDPool.SetAudioEnabled(true);
            RENLAVO.DDPool.SetMusicEnabled(true);
            RENLAVO.DDPool.PlayMusic("轻快背景音", true, false);
        }
        else
        {
            musicBan.SetActive(true);
            RENLAVO.DDPool.SetAudioEnabled(false);
            RENLAVO.DDPool.SetMusicEnabled(false);
        }
        // Vibration has no side effect here; only its icon changes.
        if (GamePref.sInstance.Shock)
        {
            shockBan.SetActive(false);
        }
        else
        {
            shockBan.SetActive(true);
        }
    }

    public void ClickMusicButton()
    {
        ResRefMgr.Instance.ClickButtonTweener(musicButton.transform);
        GamePool.DaltelioSpawn按钮点击音效(this);
        RENLAVO.DDLog.Log("点击声音按钮");
        GamePref.sInstance.Music = !GamePref.sInstance.Music;
        ShowInfo();
    }

    public void ClickShockButton()
    {
        ResRefMgr.Instance.ClickButtonTweener(shockButton.transform);
        GamePool.DaltelioSpawn按钮点击音效(this);
        RENLAVO.DDLog.Log("点击震动按钮");
        GamePref.sInstance.Shock = !GamePref.sInstance.Shock;
        ShowInfo();
    }

    /// <summary>
    /// Only the language flag flips here, followed by the root load with "main". Panels in this
    /// code read GamePref.CN only in their init methods.
    /// </summary>
    public void ClickChangeCNEN()
    {
        GamePref.CN = !GamePref.CN;
        RENLAVO.DDLoadLevel.LoadRoot("main");
    }
}
