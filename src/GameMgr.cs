/*
 * Runs one scene's game flow as a singleton set in Awake. It credits time spent away from the app
 * to the stored coin counter and to energy, measures the camera's world-space borders, opens the
 * home panel and shows the tutorial finger on early levels. A round moves curState from Gaming to
 * Success through StartGame and GameSuceess, or to Fail through the PlayerDeath event. The first
 * two deaths open the revive panel and the third shows the fail result. Finger down and up events
 * change fingerFactor and fade fingerMask, but only while Gaming. GoBackHome clears the round's
 * coin and resets the other managers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using RENLAVO;
using System;
using DG.Tweening;

public class GameMgr : MonoBehaviour
{
    public static GameMgr Instance;
    public Camera gameCamera;
    public GamePlayer player;

    private double gamingCoin;
    /// <summary>
    /// Every assignment, even of an unchanged value, broadcasts UpdateGamingCoin with a null
    /// payload; writing the field directly skips that broadcast.
    /// </summary>
    public double GamingCoin { get => gamingCoin; set { gamingCoin = value; DDEvent.SendEvent(GameEventType.UpdateGamingCoin, null); } }

    /// <summary>
    /// These are the world-space screen edges, filled by SetGameBorder from the camera viewport;
    /// the recycl values below sit two units outside them.
    /// </summary>
    public float up;
    public float down;
    public float left;
    public float right;

    public float recyclUp;
    public float recyclDown;
    public float recyclLeft;
    public float recyclRight;

    /// <summary>
    /// This is 1 while a finger is down and 0.5 after it lifts during Gaming, and it starts at 1.
    /// </summary>
    public float fingerFactor = 1;
    public GameSate curState;
    private float fingerMaskTime = 1;
    public UnityEngine.UI.Image fingerMask;
    private Tweener twfingerMask;
    public Transform pathMoveRandomSeed;

    private int reliveCount = 0;
    public SpriteRenderer bgSprender;
    private Sprite bgSp;
    public int GetPosSeed()
    {
        // The cast truncates the sum toward zero: x 1.7 and y 2.6 give 4, and a sum of -1.5 gives
        // -1.
        return (int)(pathMoveRandomSeed.position.x + pathMoveRandomSeed.position.y);

    }
    private void Awake()
    {
        // Instance is assigned in Awake, so other components can reach it from their own Start.
        Instance = this;
        AwakeInit();
    }

    private void Start()
    {

        StartInit();
        DDEvent.AddListener(this, GameEventType.PlayerDeath, PlayerDeathCallBackGameFail);
        DDEvent.AddListener(this, GameEventType.FingerDown, FingerDownCallBack);
        DDEvent.AddListener(this, GameEventType.FingerUp, FingerUpCallBack);
        GameMusicInit();
    }
    private void FingerDownCallBack(object obj)
    {
        if (curState != GameSate.Gaming) return;
        fingerFactor = 1;
        FingerMaskLight();
    }
    private void FingerUpCallBack(object obj)
    {
        if (curState != GameSate.Gaming) return;

        fingerFactor = 0.5f;
        FingerMaskDark();
    }

    private void FingerMaskLight()
    {
        if (twfingerMask != null)
        {
            // Kill(false) stops the running fade where it is instead of finishing it, so the new
            // fade starts from the current alpha.
            twfingerMask.Kill(false);
        }
        // This fades to alpha 0 over fingerMaskTime (1 second), which clears the mask;
        // FingerMaskDark fades it back to 1.
        twfingerMask = fingerMask.DOFade(0, fingerMaskTime);
    }

    private void FingerMaskDark()
    {
        if (twfingerMask != null)
        {
            twfingerMask.Kill(false);
        }
        twfingerMask = fingerMask.DOFade(1, fingerMaskTime);
    }

    /// <summary>
    /// 处理4H金币和体力恢复的逻辑
    /// </summary>
    void GamingCoinAndEnergyInit()
    {
        int passTime = GameDataMgr.GetPassTimeFromExitApp();
        // The counter gains the seconds passed but is capped at 4 * 3600 = 14400: a stored 14000
        // plus 1000 passed becomes 14400, not 15000.
        if (passTime + GamePref.sInstance.FourHourTimeCount >= 4 * 3600)
        {
            GamePref.sInstance.FourHourTimeCount = 4 * 3600;
        }
        else
            GamePref.sInstance.FourHourTimeCount += passTime;

        // The capped count is divided by 15 before scaling by daily income, so a full 14400 gives
        // 960 times GetDailyIncome(); the result is stored as a string.
        double res = GamePref.sInstance.FourHourTimeCount / 15 * GameDataMgr.GetDailyIncome();
        GamePref.sInstance.FourHourCoin = res.ToString();
        DDLog.Log(passTime, GamePref.sInstance.Energy);
        // passTime is an int, so this adds one energy per whole 300 seconds: 899 seconds add 2. No
        // upper bound is applied here.
        GamePref.sInstance.Energy += passTime / 300;
    }
    private void AwakeInit()
    {
        GamingCoinAndEnergyInit();
    }
    private void StartInit()
    {

        // HomePanel must be open before GuideCallBack runs 0.5 seconds later, because the guide
        // reads the home panel from UIMgr.
        SetGameBorder();
        UIMgr.Instance.OpenPanel(PanelName.HomePanel);

        player.InitStart();
        _DDDelayExtention.DelayCall(this, 0.5f, GuideCallBack);
    }


    private void GuideCallBack()
    {
        // The level 1 tutorial puts the finger and a clickable image on the player. The click
        // grants invincibility, starts the game and slides the finger 100 units left, then removes
        // its listeners so it fires once.
        if (GamePref.sInstance.CheckpointLevel == 1 && !GamePref.sInstance.FingerStartGame)
        {
            UIMgr.Instance.finger.gameObject.SetActive(true);
            UIMgr.Instance.finger.FingerIdle(player.transform.position);

            UIMgr.Instance.playerImage.gameObject.SetActive(true);
            UIMgr.Instance.playerImage.transform.position = player.transform.position;

            UIMgr.Instance.playerImage.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
            {
                GamePref.Invincible = true;

                UIMgr.Instance.GetHomePanel().ClickStartGame();

                Vector3 viewPos = UIMgr.Instance.playerImage.GetComponent<RectTransform>().anchoredPosition + Vector2.left * 100;
                UIMgr.Instance.finger.FingerMove(viewPos);
                UIMgr.Instance.playerImage.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
            });

            UIMgr.Instance.guide.Init(UIMgr.Instance.playerImage);
        }
        else if (GamePref.sInstance.CheckpointLevel == 2 && !GamePref.sInstance.FingerFireUpdate)
        {
            // The level 2 tutorial points the finger and the guide at the weapon button, deferred
            // through DelayCall with zero delay.
            _DDDelayExtention.DelayCall(this, 0, () =>
            {
                UIMgr.Instance.finger.gameObject.SetActive(true);
                UIMgr.Instance.finger.FingerIdle(UIMgr.Instance.GetHomePanel().WeaponButtonPosNode.transform.position);
                UIMgr.Instance.guide.Init(UIMgr.Instance.GetHomePanel().weaponButton.GetComponent<UnityEngine.UI.Image>());
            });
        }
    }
    public Vector3 SetPosition(float x, float y)
    {
        // Viewport depth is the camera's |z|, so a camera at z -10 facing along z uses depth 10
        // and the point lands on the world z = 0 plane.
        return gameCamera.ViewportToWorldPoint(new Vector3(x, y, Mathf.Abs(gameCamera.transform.position.z)));
    }
    private void SetGameBorder()
    {
        up = SetPosition(0.5f, 1).y;
        down = SetPosition(0.5f, 0).y;
        left = SetPosition(0, 0.5f).x;
        right = SetPosition(1, 0.5f).x;

        recyclUp = up + 2;
        recyclDown = down - 2;
        recyclLeft = left - 2;
        recyclRight = right + 2;
    }
    public void StartGame()
    {
        FishMgr.Instance.Init();
        // Each round starts with its own two revives, however the last round ended.
        reliveCount = 0;
        Instance.player.InitEnterGame();
        BuffMgr.Instance.SetBuffListByCheckpointLevel();
        curState = GameSate.Gaming;
        // The energy animation prefab is spawned under the UI canvas each round.
        Instantiate(ResRefMgr.Instance.energyAnimPrefab, UIMgr.Instance.canvas);
    }
    public void GameSuceess()
    {
        // The Gaming check makes the reward one-shot: a second call after success adds no extra 5
        // energy and no extra level.
        if (curState == GameSate.Gaming)
        {
            curState = GameSate.Success;
            GamePref.sInstance.Energy += 5;
            GamePref.sInstance.CheckpointLevel++;
            player.FinishCheckPoint();
            UIMgr.Instance.GetHomePanel().HomePanelResultSuccess();
            FingerMaskLight();
        }

    }

    public void GameRelive()
    {
        player.Relive();
        curState = GameSate.Gaming;
    }

    private void OnApplicationQuit()
    {
        GameDataMgr.RecordTimeExitApp();
        DDLog.Log("退出程序，记录退出时间");
    }
    public void PlayerDeathCallBackGameFail(object obj)
    {
        // Fail is set at once, so finger events stop changing the mask during the 2-second delay;
        // the mask is faded clear.
        curState = GameSate.Fail;
        FingerMaskLight();
        // Counts 0 and 1 become 1 and 2 and open the revive panel. Count 2 shows the fail result
        // after 2 seconds and resets to 0.
        if (reliveCount >= 2)
        {
            _DDDelayExtention.DelayCall(this, 2, () =>
            {
                reliveCount = 0;
                UIMgr.Instance.GetHomePanel().HomePanelResultFail();

            });
        }
        else
        {
            reliveCount++;
            _DDDelayExtention.DelayCall(this, 2, () =>
            {
                UIMgr.Instance.OpenPanel(PanelName.RelivePanel);

            });
        }

    }
    public void GoBackHome()
    {
        // Zeroing through the property also broadcasts UpdateGamingCoin.
        GamingCoin = 0;
        FishMgr.Instance.GoBackHome();
        BubbleMgr.Instance.GoBackHome();
        BuffMgr.Instance.GoBackHome();
        player.GoBackHome();
        // This is the same literal as ResRefMgr.defaultBgMusic, restarted on the way home.
        RENLAVO.DDPool.PlayMusic("轻快背景音", true, true);
        _DDDelayExtention.DelayCall(this, 0.5f, GuideCallBack);

    }

    public void GameShock(int ms = 50)
    {
        if (!GamePref.sInstance.Shock)
        {
            return;
        }
        // ms defaults to 50 and is skipped entirely when the Shock preference is off.
        RENLAVO.DDVibrator.Vibrate毫秒(ms);

    }

    public void GameMusicInit()
    {
        // One Music preference switches both the audio flag and the music flag of DDPool.
        if (GamePref.sInstance.Music)
        {
            RENLAVO.DDPool.SetAudioEnabled(true);
            RENLAVO.DDPool.SetMusicEnabled(true);
        }
        else
        {
            RENLAVO.DDPool.SetAudioEnabled(false);
            RENLAVO.DDPool.SetMusicEnabled(false);
        }

        RENLAVO.DDPool.PlayMusic("轻快背景音", true, true);


    }


    public void ChangeBg()
    {
        // The loop draws again until the sprite differs from the one shown, so a call never keeps
        // the same background.
        while (true)
        {
            bgSp = ResRefMgr.Instance.bg[UnityEngine.Random.Range(0, ResRefMgr.Instance.bg.Length)];
            if (bgSp != bgSprender.sprite)
                break;
        }
        // It tints to black over 0.5 seconds and swaps the sprite at full black. It then tints
        // back to white, which shows the sprite's own colors.
        bgSprender.DOColor(Color.black, 0.5f).OnComplete(() =>
        {

            bgSprender.sprite = bgSp;
            bgSprender.DOColor(Color.white, 0.5f);

        });

    }
}
