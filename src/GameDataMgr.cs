/*
 * Static formulas behind level HP, upgrade costs and incomes, all read from the levels stored in
 * GamePref.sInstance. GetCurLvlMaxHp multiplies the fire value, the SS value, the checkpoint
 * factor, a 0.4 constant and an idle factor. GetlongTimeNoPlayFactor lowers that idle factor only
 * on its first call in a run, using the seconds since the exit time that RecordTimeExitApp stored.
 * DoubleToStr shortens large numbers for display with K, M, G or T and one truncated decimal.
 */
using UnityEngine;
using System;

public class GameDataMgr
{
    /// <summary>
    /// Holds 1 except after the first call of GetlongTimeNoPlayFactor, which may lower it until the
    /// next call.
    /// </summary>
    public static float longTimeNoPlayFactor = 1;
    public static bool firstOpenApp = true;

    /// <summary>
    /// Level HP grows 1.5 times per checkpoint and is divided by 1.2 for each combined fire and SS
    /// level above 2.
    /// </summary>
    public const float checkPint_难度递增系数 = 1.5f;
    public const float fireOrss_难度减小系数 = 1.2f;
    public const int SSMaxLvl = 200;
    public const int SSBuffFactor = 3;
    public const int MaxBullet = 14;
    public const float SSRate = 0.08f;
    public const int FireMaxLvl = 999;
    public const int CoinValueMaxLvl = 999;
    public const int DailyIncomeMaxLvl = 999;


    //获得退出app时间倍数
    public static float GetlongTimeNoPlayFactor()
    {
        // Only the first call after launch looks at the time away: 9000 s (2.5 h) gives 0.8. Later
        // calls return 1, so only the first level HP computed after launch is eased.
        if (firstOpenApp)
        {
            firstOpenApp = false;
            int time = GetPassTimeFromExitApp();
            if (time >= 3 * 60 * 60)
            {
                longTimeNoPlayFactor = 0.7f;
            }
            else if (time >= 2 * 60 * 60)
            {
                longTimeNoPlayFactor = 0.8f;
            }
            else if (time >= 1 * 60 * 60)
            {
                longTimeNoPlayFactor = 0.9f;
            }
            else
            {
                longTimeNoPlayFactor = 1;
            }
        }
        else
        {
            longTimeNoPlayFactor = 1;
        }
        return longTimeNoPlayFactor;
    }

    public static float GetCheckpointFactor()
    {
        int _checkPointLevel = GamePref.sInstance.CheckpointLevel;
        int _fireLvl = GamePref.sInstance.FireLvl;
        int _ssLvl = GamePref.sInstance.SSLvl;

        // Level 1 returns the stored CheckpointFactor unchanged. Level 3 with fire and SS at 2
        // each gives 1.5^2 / 1.2^2 = 2.25 / 1.44 = 1.5625.
        if (_checkPointLevel > 1)
        {
            int _fireAndSsLvl = _fireLvl + _ssLvl;
            if (_fireAndSsLvl == 2)
            {
                GamePref.sInstance.CheckpointFactor = Mathf.Pow(checkPint_难度递增系数, _checkPointLevel - 1);
            }
            else
            {
                GamePref.sInstance.CheckpointFactor = Mathf.Pow(checkPint_难度递增系数, _checkPointLevel - 1) /
                    Mathf.Pow(fireOrss_难度减小系数, _fireAndSsLvl - 2);
            }
            // High upgrades can push the factor below 1: level 2 with a combined level of 10 gives
            // 1.5 / 1.2^8 ≈ 0.35, which is raised to 1.
            if (GamePref.sInstance.CheckpointFactor < 1)
            {
                GamePref.sInstance.CheckpointFactor = 1;
            }
        }
        return GamePref.sInstance.CheckpointFactor;
    }

    public static double GetCurLvlMaxHp()
    {
        double _maxHp = 0;
        double _firePow = GetFireValue();
        double _ss = GetSSValue();
        float _buff = 2;
        float _value = 0.2f;
        float _checkpointFactor = GetCheckpointFactor();
        // _buff * _value is 0.4. Fire and SS at level 2 (value 11 each), factor 1.5625 and idle
        // factor 1 give 121 * 0.4 * 1.5625 = 75.625.
        _maxHp = _firePow * _ss * _buff * _checkpointFactor * _value * GetlongTimeNoPlayFactor();
        return _maxHp;
    }

    public static int GetSSValue(int lvl)
    {
        return lvl + 9;
    }
    public static int GetSSValue()
    {
        return GamePref.sInstance.SSLvl + 9;
    }
    public static double GetSSUpdateCoin()
    {
        // Same curve as GetFireValue, driven by SSLvl; the SS value itself (lvl + 9) has no cube
        // term.
        float factor = Mathf.Pow(GamePref.sInstance.SSLvl / 5, 3);
        double res = GamePref.sInstance.SSLvl + 9 + factor * 10;
        return res;
    }


    public static double GetFireValue()
    {
        // FireLvl / 5 is integer division, so the cube term steps every five levels: level 12
        // gives 12 + 9 + 2^3 * 10 = 101. The upgrade cost methods use the same shape.
        float factor = Mathf.Pow(GamePref.sInstance.FireLvl / 5, 3);
        double res = GamePref.sInstance.FireLvl + 9 + factor * 10;
        return res;
    }


    public static double GetFireUpdateCoin()
    {
        float factor = Mathf.Pow(GamePref.sInstance.FireLvl / 5, 3);
        double res = GamePref.sInstance.FireLvl + 9 + factor * 10;
        return res;
    }

    public static double GetCoinValue()
    {
        return GamePref.sInstance.CoinValueLvl * 6;
    }

    public static double GetUpdateCoinValueCoin()
    {
        float factor = Mathf.Pow(GamePref.sInstance.CoinValueLvl / 5, 3);
        double res = GamePref.sInstance.CoinValueLvl + 9 + factor * 10;
        return res;
    }

    public static double GetDailyIncome()
    {
        return GamePref.sInstance.DailyIncomeLvl * 12;
    }

    public static double GetUpdateDailyIncomeCoin()
    {
        float factor = Mathf.Pow(GamePref.sInstance.DailyIncomeLvl / 5, 3);
        double res = GamePref.sInstance.DailyIncomeLvl + 9 + factor * 10;
        return res;
    }

    static string mShowValue;
    static double constValue;
    static int temp;
    static double temp1;
    static int temp2;

    /// <summary>
    /// Splits aValue into whole units of _constValue and one truncated tenth: 1234567 with 1000000
    /// gives 1 and 2, so "1.2M"; a zero tenth is dropped, as in "1M". It writes to shared static
    /// scratch fields.
    /// </summary>
    static string _DoubleToStr(double aValue, double _constValue, string str)
    {
        mShowValue = string.Empty;
        constValue = _constValue;
        temp = (int)(aValue / constValue);
        temp1 = aValue - temp * constValue;
        temp2 = (int)(temp1 / (constValue / 10));
        if (temp2 > 0)
        {
            mShowValue = temp.ToString() + "." + temp2.ToString() + str;
        }
        else
        {
            mShowValue = temp.ToString() + str;
        }
        return mShowValue;
    }

    public static string DoubleToStr(double aValue)
    {
        mShowValue = string.Empty;
        // Values below 1000 use the default ToString and can keep decimals.
        if (aValue >= Mathf.Pow(1000, 4))
        {
            mShowValue = _DoubleToStr(aValue, Mathf.Pow(1000, 4), "T");
        }
        else if (aValue >= 1000000000)
        {
            mShowValue = _DoubleToStr(aValue, 1000000000, "G");
        }
        else if (aValue >= 1000000)
        {
            mShowValue = _DoubleToStr(aValue, 1000000, "M");
        }
        else if (aValue >= 1000)
        {
            mShowValue = _DoubleToStr(aValue, 1000, "K");
        }
        else
        {
            mShowValue = aValue.ToString();
        }

        return mShowValue;
    }

    static DateTime pauseT;
    static DateTime resumeT;
    static TimeSpan ts1;
    static TimeSpan ts2;
    static TimeSpan tsSub;
    static int count;

    //返回多少秒
    public static int GetPassTimeFromExitApp()
    {
        // With no stored date it records the current time first, giving about 0 s. Duration makes
        // the gap absolute and milliseconds are dropped: 1 day 2 h 3 min 4 s gives 93784.
        if (GamePref.sInstance.ExiteAppDate == null)
        {
            RecordTimeExitApp();
        }

        pauseT = Convert.ToDateTime(GamePref.sInstance.ExiteAppDate);
        resumeT = DateTime.Now;
        ts1 = new TimeSpan(pauseT.Ticks);
        ts2 = new TimeSpan(resumeT.Ticks);
        tsSub = ts1.Subtract(ts2).Duration();
        count = tsSub.Days * 24 * 60 * 60 + tsSub.Hours * 60 * 60 + tsSub.Minutes * 60 + tsSub.Seconds;

        return count;
    }

    public static void RecordTimeExitApp()
    {
        // Stored to the second; GetPassTimeFromExitApp reads it back with Convert.ToDateTime.
        GamePref.sInstance.ExiteAppDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

}
