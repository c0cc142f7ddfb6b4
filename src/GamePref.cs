/*
 * Keeps the game's saved settings and progress in Unity PlayerPrefs behind a lazily created
 * singleton reached through sInstance. Each property reads a PlayerPrefs key equal to its own name
 * and falls back to a constant or static default while that key is absent. Each setter writes
 * through a typed helper that then calls Save, which batches disk flushes during play through one
 * delayed DDDelay call. The setters for Energy, Coin, FourHourCoin, JK金块 and YB银币 also broadcast a
 * GameEventType through DDEvent after the write.
 */
using UnityEngine;
using RENLAVO;

/// <summary>
/// The persisted values are instance properties reached through sInstance, while the boss checks
/// and coin helpers are static and go through sInstance themselves.
/// </summary>
public class GamePref {
    /// <summary>
    /// Static and never persisted, so it is false again on every launch unless code sets it.
    /// </summary>
    public static bool Invincible = false; //无敌模式---------------------

    /// <summary>
    /// Backing field for sInstance; it stays null until the first access.
    /// </summary>
    static GamePref _pref;

    /// <summary>
    /// The constructor is private, so the only instance is the one sInstance creates; it runs Init,
    /// which is empty.
    /// </summary>
    GamePref() {
        Init();
    }

    /// <summary>
    /// Creates the instance on first access and returns that same object on every later access.
    /// </summary>
    public static GamePref sInstance { get { if ( _pref == null ) { _pref = new GamePref(); } return _pref; } }

    #region Init
    internal void Init() {
    }//Init()
    #endregion


    #region 各种PREF封装

    //----------------能量
    const int _energy = 80;
    /// <summary>
    /// Every property derives its key the same way. Inside an accessor, GetCurrentMethod().Name is
    /// "get_Energy" or "set_Energy", and Substring(4) drops that four-character prefix to leave
    /// "Energy". The stored key therefore equals the property name, and renaming a property orphans
    /// its saved value.
    /// </summary>
    public int Energy {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, _energy ); }
        set {
            // Caps energy at 80, so setting 95 stores 80; values below zero are stored unchanged.
            if ( value >= 80 ) {
                value = 80;
            }
            string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value );
            // The event is sent after the write, so a listener that reads Energy sees the new
            // value; the event carries no data.
            RENLAVO.DDEvent.SendEvent( GameEventType.UpdateEnergy, null );
        }
    }
    //能量倒计时
    const int _energyTimer = 300;
    /// <summary>
    /// The default of 300 applies only while no key named EnergyTimer exists.
    /// </summary>
    public int EnergyTimer {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, _energyTimer ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value ); }
    }

    //--系数
    const float _CheckpointFactor = 1f;
    public float CheckpointFactor {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetFloatDefault( key, _CheckpointFactor ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetFloat( key, value ); }
    }
    //---等级
    const int _CheckpointLevel = 1;
    /// <summary>
    /// Starts at 1. IsBossCheckPoint() reads this value, not CurrentLevel.
    /// </summary>
    public int CheckpointLevel {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, _CheckpointLevel ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value ); }
    }

    //是否为boss关
    public static bool IsBossCheckPoint() {
        // Level 2 and every multiple of 5 are boss levels, so 2, 5, 10 and 15 are true and 3, 4
        // and 6 are false; a stored 0 is also true because 0 % 5 == 0.
        if ( sInstance.CheckpointLevel == 2 || sInstance.CheckpointLevel % 5 == 0 ) { return true; }
        return false;
    }
    /// <summary>
    /// Same rule applied to a given level without reading prefs: 7 gives false and 20 gives true.
    /// </summary>
    public static bool IsBossCheckPoint( int lvl ) {
        if ( lvl == 2 || lvl % 5 == 0 ) { return true; }
        return false;
    }
    //-----等级
    const int _FireLvl = 1;
    /// <summary>
    /// FireLvl, SSLvl, CoinValueLvl and DailyIncomeLvl each start at 1 and are stored as plain ints
    /// with no range check.
    /// </summary>
    public int FireLvl {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, _FireLvl ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value ); }
    }
    //-----------------运动速度
    const int _SSLvl = 1;
    public int SSLvl {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, _SSLvl ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value ); }
    }
    //--------------金币价值
    const int _CoinValueLvl = 1;
    public int CoinValueLvl {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, _CoinValueLvl ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value ); }
    }
    //--------------每日收益
    const int _DailyIncomeLvl = 1;
    public int DailyIncomeLvl {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, _DailyIncomeLvl ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value ); }
    }

    ///----------------------游戏中的硬币
    const string _Coin = "100";
    /// <summary>
    /// The balance is kept as text with a default of "100". The setter stores the string as given
    /// without parsing it, then sends UpdateCoins with null data.
    /// </summary>
    public string Coin {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetStringDefault( key, _Coin ); }
        set {
            string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 );
            SetString( key, value );
            RENLAVO.DDEvent.SendEvent( GameEventType.UpdateCoins, null );
        }
    }

    /// <summary>
    /// Scratch value shared by SaveCoin and SaveSubCoin; it holds only the last computed balance.
    /// </summary>
    static double curCoin = 0;
    /// <summary>
    /// Read-modify-write: parses the stored text, adds the amount and writes the result back
    /// through Coin, which fires UpdateCoins. With "100" stored, SaveCoin(25.5) stores "125.5".
    /// Double.Parse throws FormatException if the stored text is not a number.
    /// </summary>
    public static void SaveCoin( double addCoin ) {
        curCoin = System.Double.Parse( sInstance.Coin );
        curCoin += addCoin;
        sInstance.Coin = curCoin.ToString();
    }

    /// <summary>
    /// Same steps as SaveCoin but subtracting, with no lower bound here: "100" less 150 stores
    /// "-50".
    /// </summary>
    public static void SaveSubCoin( double subCoin ) {
        curCoin = System.Double.Parse( sInstance.Coin );
        curCoin -= subCoin;
        sInstance.Coin = curCoin.ToString();
    }

    ///----------------------值
    const string _FourHourCoin = "0";
    /// <summary>
    /// Stored as text like Coin, with a default of "0"; the setter fires UpdateFourHourCoin with
    /// null data.
    /// </summary>
    public string FourHourCoin {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetStringDefault( key, _FourHourCoin ); }
        set {
            string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 );
            SetString( key, value );
            RENLAVO.DDEvent.SendEvent( GameEventType.UpdateFourHourCoin, null );
        }
    }

    ///------------------------次数
    static int fourHourTimeCount = 0;
    /// <summary>
    /// The default comes from the private static fourHourTimeCount, which is 0 and is never
    /// reassigned in this class.
    /// </summary>
    public int FourHourTimeCount {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, fourHourTimeCount ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value ); }
    }
    //--------------------退出APP的日期
    static string _ExiteAppDate;
    /// <summary>
    /// _ExiteAppDate is never assigned, so the getter returns null until a value is stored.
    /// </summary>
    public string ExiteAppDate {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetStringDefault( key, _ExiteAppDate ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetString( key, value ); }
    }


    const bool _Shock = true;
    /// <summary>
    /// Shock and Music default to true; like every bool here they are stored as the ints 1 or -1
    /// (see SetBool).
    /// </summary>
    public bool Shock {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetBoolDefault( key, _Shock ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetBool( key, value ); }
    }
    const bool _Music = true;
    public bool Music {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetBoolDefault( key, _Music ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetBool( key, value ); }
    }

    ///----------------------------武器
    static bool _UnlockLaser = false;
    /// <summary>
    /// Both unlock flags default to false, and their setters do not check the price constants
    /// below.
    /// </summary>
    public bool UnlockLaser {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetBoolDefault( key, _UnlockLaser ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetBool( key, value ); }
    }
    static bool _UnlockSuck = false;
    public bool UnlockSuck {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetBoolDefault( key, _UnlockSuck ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetBool( key, value ); }
    }

    //------------------
    public const double laserWeaponPrice = 100000f;//设置武器价格
    /// <summary>
    /// Both prices are float literals widened to double; 100000 and 500000 are exact in float, so
    /// the widening changes neither value.
    /// </summary>
    public const double suckWeaponPrice = 500000f;//设置武器价格

    //---luck
    static float _LuckyValue = 0; //补充
    /// <summary>
    /// Static and assignable at run time; the LuckyValue setter does not clamp to it.
    /// </summary>
    public static float maxLuckyValue = 10;
    public float LuckyValue {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetFloatDefault( key, _LuckyValue ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetFloat( key, value ); }
    }

    //-------------当前武器类型
    static int _CurWeaponType = 0; //补充
    /// <summary>
    /// Stored as an int rather than a WeaponType; the default 0 equals WeaponType.Normal when cast.
    /// </summary>
    public int CurWeaponType {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, _CurWeaponType ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value ); }
    }

    static bool _FingerStartGame = false; //补充
    /// <summary>
    /// FingerStartGame and FingerFireUpdate are persisted flags that default to false.
    /// </summary>
    public bool FingerStartGame {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetBoolDefault( key, _FingerStartGame ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetBool( key, value ); }
    }

    static bool _FingerFireUpdate = false; //补充
    public bool FingerFireUpdate {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetBoolDefault( key, _FingerFireUpdate ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetBool( key, value ); }
    }

    //-------------余额
    const int _JK金块 = 100;//补充
    /// <summary>
    /// Default 100. Unlike Coin, its setter sends the new int as the event data with JK_金块值变更消息.
    /// </summary>
    public int JK金块 {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, _JK金块 ); }
        set {
            string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value );
            RENLAVO.DDEvent.SendEvent( GameEventType.JK_金块值变更消息, value ); //补充
        }
    }

    //-------------WeekSubscription
    static bool _WeekSubscription = false; //补充
    public bool WeekSubscription {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetBoolDefault( key, _WeekSubscription ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetBool( key, value ); }
    }

    //-------------余额
    const int _YB银币 = 200;//补充
    /// <summary>
    /// Default 200. The setter passes the new value as data with YB_银币值变更消息, so listeners need not
    /// read the property back.
    /// </summary>
    public int YB银币 {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, _YB银币 ); }
        set {
            string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value );
            RENLAVO.DDEvent.SendEvent( GameEventType.YB_银币值变更消息, value ); //补充
        }
    }

    //------最大关数
    const int _MaxLevel = 100;
    /// <summary>
    /// MaxLevel defaults to 100 and MaxOpenedLevel and CurrentLevel to 1; nothing here keeps
    /// CurrentLevel ≤ MaxOpenedLevel ≤ MaxLevel.
    /// </summary>
    public int MaxLevel {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, _MaxLevel ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value ); }
    }
    const int _MaxOpenedLevel = 1;
    public int MaxOpenedLevel {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, _MaxOpenedLevel ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value ); }
    }
    const int _CurrentLevel = 1;
    public int CurrentLevel {
        get { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); return GetIntDefault( key, _CurrentLevel ); }
        set { string key = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring( 4 ); SetInt( key, value ); }
    }

    //-------------当前分数 DQFS
    public int CurrentScoreDQFS当前分数 { get; set; }


    /// <summary>
    /// At 5 minutes per point, an empty bar takes 400 minutes to reach the Energy cap of 80.
    /// </summary>
    public const double CONST_MINUTE_PER_ENERGY_恢复一能量需多少分钟 = 5;
    public static bool CN = true;

    #region 底层功能
    /// <summary>
    /// Returns the default only when the key is absent, so a stored 0 comes back as 0. The other
    /// Get helpers follow the same rule.
    /// </summary>
    float GetFloatDefault( string key, float defaultValue ) {
        if ( PlayerPrefs.HasKey( key ) ) {
            return PlayerPrefs.GetFloat( key );
        } else {
            return defaultValue;
        }
    }

    /// <summary>
    /// Every typed setter writes to PlayerPrefs at once, so the value reads back immediately even
    /// before Save flushes it to disk.
    /// </summary>
    void SetFloat( string key, float num ) {
        PlayerPrefs.SetFloat( key, num );
        Save();
    }

    /// <summary>
    /// Only a stored 1 reads as true; the -1 that SetBool writes, or any other int, reads as false.
    /// </summary>
    bool GetBoolDefault( string key, bool defaultValue ) {
        if ( PlayerPrefs.HasKey( key ) ) {
            return PlayerPrefs.GetInt( key ) == 1;
        } else {
            return defaultValue;
        }
    }

    /// <summary>
    /// False is written as -1 rather than 0, and GetBoolDefault treats both as false.
    /// </summary>
    void SetBool( string key, bool value ) {
        PlayerPrefs.SetInt( key, value ? 1 : -1 );
        Save();
    }

    int GetIntDefault( string key, int defaultValue ) {
        if ( PlayerPrefs.HasKey( key ) ) {
            return PlayerPrefs.GetInt( key );
        } else {
            return defaultValue;
        }
    }

    void SetInt( string key, int num ) {
        PlayerPrefs.SetInt( key, num );
        Save();
    }

    /// <summary>
    /// The default may be null, as with ExiteAppDate, and it is returned as is when the key is
    /// absent.
    /// </summary>
    string GetStringDefault( string key, string defaultValue ) {
        if ( PlayerPrefs.HasKey( key ) ) {
            return PlayerPrefs.GetString( key );
        } else {
            return defaultValue;
        }
    }

    void SetString( string key, string str ) {
        PlayerPrefs.SetString( key, str );
        Save();
    }

    /// <summary>
    /// During play this coalesces writes. The first call schedules SaveImmediately under the name
    /// "GamePref_Save()" with a 1f delay, and later calls return early while DDDelay still reports
    /// that name. A burst of setters therefore causes one flush. Outside play mode it flushes at
    /// once.
    /// </summary>
    public void Save() {
        if ( Application.isPlaying ) {
            if ( DDDelay.DelayContains( "GamePref_Save()" ) ) {
                return;
            }

            RENLAVO.DDDelay.DelayCall( "GamePref_Save()", 1f, SaveImmediately );
        } else {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Flushes without the delay; it is also the callback that Save schedules.
    /// </summary>
    public void SaveImmediately() {
        PlayerPrefs.Save();
    }

    #endregion
    #endregion
}
