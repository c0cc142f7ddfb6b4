/*
 * Holds shared asset references in one ScriptableObject: panel and effect prefabs, fish prefabs,
 * backgrounds, buff icons, sprite sets, color textures, per-fish sprite arrays for nine colors,
 * and the track names passed to DDPool.PlayMusic. Instance loads the Config/ResRefMgr asset on
 * first access, instantiates a copy and marks it DontDestroyOnLoad, so one copy serves every
 * scene. ClickButtonTweener plays a scale shake on a pressed button, using one tween slot shared
 * by all buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using RENLAVO;
using DG.Tweening;

public class ResRefMgr : ScriptableObject
{

    /// <summary>
    /// This backing field for Instance stays null until the first access loads the asset.
    /// </summary>
    private static ResRefMgr instance;

    public string Name;


    /// <summary>
    /// GameMgr.StartGame instantiates this prefab under the UI canvas at the start of each round.
    /// </summary>
    public EnergyAnim energyAnimPrefab;


    /// <summary>
    /// These are transparent and half-transparent black and white; each pair shares its RGB and
    /// differs only in alpha, 0 versus 0.5.
    /// </summary>
    public Color fadeBack = new Color(0, 0, 0, 0);
    public Color halfFadeBack = new Color(0, 0, 0, 0.5f);
    public Color fadeWhite = new Color(1, 1, 1, 0);
    public Color halfFadeWhite = new Color(1, 1, 1, 0.5f);

    /// <summary>
    /// Each of the three sprite sets has four entries; the normal and laser sets use blue, yellow,
    /// red and Add, while the suck set uses yellow, red, pupple and green.
    /// </summary>
    public Sprite normalBlue;
    public Sprite normalYellow;
    public Sprite normalRed;
    public Sprite normalAdd;

    public Sprite laserBlue;
    public Sprite laserYellow;
    public Sprite laserRed;
    public Sprite laserAdd;

    public Sprite suckYellow;
    public Sprite suckRed;
    public Sprite suckPupple;
    public Sprite suckGreen;

    /// <summary>
    /// These are the track names handed to DDPool.PlayMusic. GameMgr passes the defaultBgMusic text
    /// as its own literal, so renaming that track means changing both places.
    /// </summary>
    public const string defaultBgMusic = "轻快背景音";
    public const string aLotOfFishBgMusicg = "大量鱼的背景音";
    public const string bossBgMusic = "boss鱼的背景音";
    public const string successBgMusic = "成功背景音";
    public const string failBgMusic = "失败背景音";

    public GameObject coinAddForce;

    /// <summary>
    /// GameMgr.ChangeBg picks from this array with Random.Range, whose int upper bound Length is
    /// exclusive.
    /// </summary>
    public Sprite[] bg;


    /// <summary>
    /// There are eight buff icons, and the same eight buff names come back below with an En suffix
    /// as a second set.
    /// </summary>
    public Sprite uibuff_FishSpeedUpBuff;
    public Sprite uibuff_FishHugeBuff;
    public Sprite uibuff_PlayerSlowDownBuff;
    public Sprite uibuff_FishSlowDownBuff;
    public Sprite uibuff_CallSupportBuff;
    public Sprite uibuff_MoreCoinsBuff;
    public Sprite uibuff_FirepowerBuff;
    public Sprite uibuff_ShootSpeedBuff;
    public Sprite goodUIbuffSprite;
    public Sprite badUIbuffSprite;

    public Sprite uibuff_FishSpeedUpBuffEn;
    public Sprite uibuff_FishHugeBuffEn;
    public Sprite uibuff_PlayerSlowDownBuffEn;
    public Sprite uibuff_FishSlowDownBuffEn;
    public Sprite uibuff_CallSupportBuffEn;
    public Sprite uibuff_MoreCoinsBuffEn;
    public Sprite uibuff_FirepowerBuffEn;
    public Sprite uibuff_ShootSpeedBuffEn;
    public GameObject boosLvl;
    public GameObject norLvl;
    public GameObject leftPoint;
    public GameObject rightPoint;
    /// <summary>
    /// UIMgr.OpenPanel instantiates these prefabs, one per PanelName case, the first time that
    /// panel is opened.
    /// </summary>
    public MaskPanel maskPanel;
    public HomePanel homePanel;
    public WeaponPanel weaponPanel;
    public UpdateCoinPanel updateCoinPanel;
    public Get4HourPanel get4HourPanel;
    public SettingPanel settingPanel;
    public EnergyPanel energyPanel;
    public RelivePanel relivePanel;

    public LuckyPanel luckyPanel;
    public List<Wave> waveList;

    /// <summary>
    /// Space(30) only adds a 30-pixel gap in the Inspector and has no runtime effect. The nine
    /// textures are named after the nine colors that the fish sprite arrays use.
    /// </summary>
    [Space(30)]
    public Texture Red;
    public Texture Pink;
    public Texture BrightPurple;
    public Texture Purple;
    public Texture DarkPurple;
    public Texture Blue;
    public Texture Cyan;
    public Texture Green;
    public Texture Yellow;

    [Space(30)]
    public Sprite FishSpeedUpBuff;
    public Sprite FishHugeBuff;
    public Sprite PlayerSlowDownBuff;
    public Sprite FishSlowDownBuff;
    public Sprite CallSupportBuff;
    public Sprite MoreCoinsBuff;
    public Sprite FirepowerBuff;
    public Sprite ShootSpeedBuff;

    [Space(30)]
    public BaseFish ciqiu;
    public BaseFish dayan;
    public BaseFish haiyu;
    public BaseFish numuyu;
    public BaseFish haixing;
    public BaseFish bianyu;
    public BaseFish kun;
    public BaseFish nianyu;
    public BaseFish pangxie;
    public BaseFish jianci;
    public BaseFish jianya;
    public BaseFish citun;
    public BaseFish dengyu;
    public BaseFish sanjiao;
    public BaseFish taiyang;
    public BaseFish pangyu;
    public BaseFish xiaociyu;
    public BaseFish datou;
    public BaseFish tiaowenyu;
    public BaseFish haima;
    public BaseFish zhangyu;
    public BaseFish shayu;
    public BaseFish sanyu;

    [Space(30)]
    public Sprite[] ciqiuRed;
    public Sprite[] ciqiuPink;
    public Sprite[] ciqiuBrightPurple;
    public Sprite[] ciqiuPurple;
    public Sprite[] ciqiuDarkPurple;
    public Sprite[] ciqiuBlue;
    public Sprite[] ciqiuCyan;
    public Sprite[] ciqiuGreen;
    public Sprite[] ciqiuYellow;

    [Space(30)]
    public Sprite[] dayanRed;
    public Sprite[] dayanPink;
    public Sprite[] dayanBrightPurple;
    public Sprite[] dayanPurple;
    public Sprite[] dayanDarkPurple;
    public Sprite[] dayanBlue;
    public Sprite[] dayanCyan;
    public Sprite[] dayanGreen;
    public Sprite[] dayanYellow;

    [Space(30)]
    public Sprite[] haiyuRed;
    public Sprite[] haiyuPink;
    public Sprite[] haiyuBrightPurple;
    public Sprite[] haiyuPurple;
    public Sprite[] haiyuDarkPurple;
    public Sprite[] haiyuBlue;
    public Sprite[] haiyuCyan;
    public Sprite[] haiyuGreen;
    public Sprite[] haiyuYellow;

    [Space(30)]
    public Sprite[] numuyuRed;
    public Sprite[] numuyuPink;
    public Sprite[] numuyuBrightPurple;
    public Sprite[] numuyuPurple;
    public Sprite[] numuyuDarkPurple;
    public Sprite[] numuyuBlue;
    public Sprite[] numuyuCyan;
    public Sprite[] numuyuGreen;
    public Sprite[] numuyuYellow;

    [Space(30)]
    public Sprite[] haixingRed;
    public Sprite[] haixingPink;
    public Sprite[] haixingBrightPurple;
    public Sprite[] haixingPurple;
    public Sprite[] haixingDarkPurple;
    public Sprite[] haixingBlue;
    public Sprite[] haixingCyan;
    public Sprite[] haixingGreen;
    public Sprite[] haixingYellow;

    [Space(30)]
    public Sprite[] bianyuRed;
    public Sprite[] bianyuPink;
    public Sprite[] bianyuBrightPurple;
    public Sprite[] bianyuPurple;
    public Sprite[] bianyuDarkPurple;
    public Sprite[] bianyuBlue;
    public Sprite[] bianyuCyan;
    public Sprite[] bianyuGreen;
    public Sprite[] bianyuYellow;

    [Space(30)]
    public Sprite[] kunCloseEye;
    public Sprite[] kunOpenEye;
    public Sprite[] kunRed;
    public Sprite[] kunPink;
    public Sprite[] kunBrightPurple;
    public Sprite[] kunPurple;
    public Sprite[] kunDarkPurple;
    public Sprite[] kunBlue;
    public Sprite[] kunCyan;
    public Sprite[] kunGreen;
    public Sprite[] kunYellow;

    [Space(30)]
    public Sprite[] nianyuCloseEye;
    public Sprite[] nianyuOpenEye;
    public Sprite[] nianyuRed;
    public Sprite[] nianyuPink;
    public Sprite[] nianyuBrightPurple;
    public Sprite[] nianyuPurple;
    public Sprite[] nianyuDarkPurple;
    public Sprite[] nianyuBlue;
    public Sprite[] nianyuCyan;
    public Sprite[] nianyuGreen;
    public Sprite[] nianyuYellow;

    [Space(30)]
    public Sprite[] pangxieRed;
    public Sprite[] pangxiePink;
    public Sprite[] pangxieBrightPurple;
    public Sprite[] pangxiePurple;
    public Sprite[] pangxieDarkPurple;
    public Sprite[] pangxieBlue;
    public Sprite[] pangxieCyan;
    public Sprite[] pangxieGreen;
    public Sprite[] pangxieYellow;


    [Space(30)]
    public Sprite haimaOpenEye;
    public Sprite haimaCloseEye;
    public Sprite[] haimaRed;
    public Sprite[] haimaPink;
    public Sprite[] haimaBrightPurple;
    public Sprite[] haimaPurple;
    public Sprite[] haimaDarkPurple;
    public Sprite[] haimaBlue;
    public Sprite[] haimaCyan;
    public Sprite[] haimaGreen;
    public Sprite[] haimaYellow;

    [Space(30)]
    public Sprite[] sanjiaoRed;
    public Sprite[] sanjiaoPink;
    public Sprite[] sanjiaoBrightPurple;
    public Sprite[] sanjiaoPurple;
    public Sprite[] sanjiaoDarkPurple;
    public Sprite[] sanjiaoBlue;
    public Sprite[] sanjiaoCyan;
    public Sprite[] sanjiaoGreen;
    public Sprite[] sanjiaoYellow;

    [Space(30)]
    public Sprite[] dengyuRed;
    public Sprite[] dengyuPink;
    public Sprite[] dengyuBrightPurple;
    public Sprite[] dengyuPurple;
    public Sprite[] dengyuDarkPurple;
    public Sprite[] dengyuBlue;
    public Sprite[] dengyuCyan;
    public Sprite[] dengyuGreen;
    public Sprite[] dengyuYellow;

    [Space(30)]
    public Sprite[] pangyuRed;
    public Sprite[] pangyuPink;
    public Sprite[] pangyuBrightPurple;
    public Sprite[] pangyuPurple;
    public Sprite[] pangyuDarkPurple;
    public Sprite[] pangyuBlue;
    public Sprite[] pangyuCyan;
    public Sprite[] pangyuGreen;
    public Sprite[] pangyuYellow;


    [Space(30)]
    public Sprite[] citunRed;
    public Sprite[] citunPink;
    public Sprite[] citunBrightPurple;
    public Sprite[] citunPurple;
    public Sprite[] citunDarkPurple;
    public Sprite[] citunBlue;
    public Sprite[] citunCyan;
    public Sprite[] citunGreen;
    public Sprite[] citunYellow;

    [Space(30)]
    public Sprite[] jianciRed;
    public Sprite[] jianciPink;
    public Sprite[] jianciBrightPurple;
    public Sprite[] jianciPurple;
    public Sprite[] jianciDarkPurple;
    public Sprite[] jianciBlue;
    public Sprite[] jianciCyan;
    public Sprite[] jianciGreen;
    public Sprite[] jianciYellow;

    [Space(30)]
    public Sprite[] taiyangRed;
    public Sprite[] taiyangPink;
    public Sprite[] taiyangBrightPurple;
    public Sprite[] taiyangPurple;
    public Sprite[] taiyangDarkPurple;
    public Sprite[] taiyangBlue;
    public Sprite[] taiyangCyan;
    public Sprite[] taiyangGreen;
    public Sprite[] taiyangYellow;

    [Space(30)]
    public Sprite[] tiaowenyuRed;
    public Sprite[] tiaowenyuPink;
    public Sprite[] tiaowenyuBrightPurple;
    public Sprite[] tiaowenyuPurple;
    public Sprite[] tiaowenyuDarkPurple;
    public Sprite[] tiaowenyuBlue;
    public Sprite[] tiaowenyuCyan;
    public Sprite[] tiaowenyuGreen;
    public Sprite[] tiaowenyuYellow;

    [Space(30)]
    public Sprite[] datouRed;
    public Sprite[] datouPink;
    public Sprite[] datouBrightPurple;
    public Sprite[] datouPurple;
    public Sprite[] datouDarkPurple;
    public Sprite[] datouBlue;
    public Sprite[] datouCyan;
    public Sprite[] datouGreen;
    public Sprite[] datouYellow;

    [Space(30)]
    public Sprite[] zhangyuRed;
    public Sprite[] zhangyuPink;
    public Sprite[] zhangyuBrightPurple;
    public Sprite[] zhangyuPurple;
    public Sprite[] zhangyuDarkPurple;
    public Sprite[] zhangyuBlue;
    public Sprite[] zhangyuCyan;
    public Sprite[] zhangyuGreen;
    public Sprite[] zhangyuYellow;

    /// <summary>
    /// This is the duration of every button shake, in seconds.
    /// </summary>
    private float tweenTime = 0.5f;
    /// <summary>
    /// This is the latest shake, shared by all buttons. It stays assigned after the shake finishes,
    /// so every later click takes the Kill branch.
    /// </summary>
    private Tweener tw;
    public static ResRefMgr Instance
    {
        get
        {
            // The first access loads and copies the asset, and later accesses return the cached
            // copy. Instantiating a ScriptableObject makes a new instance, so runtime edits do not
            // touch the asset itself.
            if (instance == null)
            {
                instance = GameObject.Instantiate(DDResourcesDD.Load<ResRefMgr>("Config/ResRefMgr"));
                DontDestroyOnLoad(instance);
                return instance;
            }
            else
            {
                return instance;
            }
        }
    }

    /// <summary>
    /// Only one shake runs at a time across all buttons; the previous one is completed, which puts
    /// its button back at its scale, and the scale of the button passed now is reset to one, so
    /// the shakes do not stack into a lasting scale change.
    /// </summary>
    public void ClickButtonTweener(Transform bt)
    {
        if (tw != null)
        {
            tw.Kill(true);
            bt.localScale = Vector3.one;
        }
        // The shake has strength 0.1 on each axis, 10 vibrations and randomness 90, and lasts
        // tweenTime seconds.
        tw = bt.DOShakeScale(tweenTime, Vector3.one * 0.1f, 10, 90);
    }
}
