/*
 * Checks the rules that whole rounds rest on, without playing a round: PlayerPrefs-backed values,
 * upgrade and HP formulas, number formatting, named delays, events and the object pool. Most tests
 * skip Play and reset the headless host directly. FreshPrefs points it at a new empty prefs file,
 * EmptyScene loads a registered empty scene, and Owner makes a bare KunEye to own delays and
 * listeners. Away sets a fake exit time and reads the away factor for it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RENLAVO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules the jobs rest on: saved values, formulas, delays, events and the pool.</summary>
public class RuleTests
{
    [Fact]
    public void PrefDefaultsWhenKeyMissingAndStoredZeroKept()
    {
        FreshPrefs();
        GamePref pref = GamePref.sInstance;
        Assert.Equal(new[] { 80, 300, 1, 1, 0 },
            new[] { pref.Energy, pref.EnergyTimer, pref.CheckpointLevel, pref.SSLvl, pref.CurWeaponType });
        Assert.Equal(new[] { 1f, 0f }, new[] { pref.CheckpointFactor, pref.LuckyValue });
        Assert.Equal(new[] { "100", "0" }, new[] { pref.Coin, pref.FourHourCoin });
        Assert.Null(pref.ExiteAppDate);
        Assert.True(pref.Shock && pref.Music);
        Assert.False(pref.UnlockLaser || pref.FingerStartGame);
        // A stored 0 and a stored false read back as themselves rather than falling back to the
        // defaults of 80 and true.
        pref.Energy = 0;
        pref.Music = false;
        Assert.True(pref.Energy == 0 && !pref.Music);
    }

    [Fact]
    public void PrefEnergyClampedCoinAsTextBoolsAsOneAndMinusOne()
    {
        FreshPrefs();
        GamePref pref = GamePref.sInstance;
        List<int> seen = new List<int>();
        DDEvent.AddListener(Owner("listener"), GameEventType.UpdateEnergy, d => seen.Add(pref.Energy));
        // Energy is capped at 80: setting 95 stores and reports 80, while 79 is kept as it is.
        pref.Energy = 95;
        pref.Energy = 79;
        Assert.Equal(new[] { 80, 79 }, seen);
        pref.Coin = "1234567890123";
        // Coin is kept as text, so the sum survives a value above int range: 1234567890123 + 50
        // gives ...173, and subtracting 0.5 gives ...172.5.
        GamePref.SaveCoin(50);
        Assert.Equal("1234567890173", PlayerPrefs.GetString("Coin"));
        GamePref.SaveSubCoin(0.5);
        Assert.Equal("1234567890172.5", pref.Coin);
        pref.Shock = false;
        pref.UnlockSuck = true;
        // Bools are stored as 1 and -1. A stored 2 reads as false.
        Assert.Equal(-1, PlayerPrefs.GetInt("Shock"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockSuck"));
        PlayerPrefs.SetInt("Music", 2);
        Assert.False(pref.Music);
    }

    [Fact]
    public void PrefWrittenDuringPlayIsReadBackAfterRestart()
    {
        Play play = new Play();
        GamePref.sInstance.CheckpointLevel = 7;
        GamePref.sInstance.Coin = "4321";
        GamePref.sInstance.UnlockLaser = true;
        // The values are set during play, 1.5 s pass, and a restart on the same file must read
        // them back.
        play.Wait(1.5f);
        play.Restart();
        Assert.Equal(7, GamePref.sInstance.CheckpointLevel);
        Assert.Equal("4321", GamePref.sInstance.Coin);
        Assert.True(GamePref.sInstance.UnlockLaser);
    }

    [Fact]
    public void UpgradeCostsAndValuesStepEveryFiveLevels()
    {
        FreshPrefs();
        GamePref pref = GamePref.sInstance;
        // Fire level 4 costs 13 and level 5 costs 24, so the price jumps at the step from 4 to 5.
        pref.FireLvl = 4;
        Assert.Equal(13, GameDataMgr.GetFireUpdateCoin());
        pref.FireLvl = 5;
        Assert.Equal(24, GameDataMgr.GetFireUpdateCoin());
        pref.FireLvl = 9;
        Assert.Equal(28, GameDataMgr.GetFireValue());
        pref.SSLvl = 10;
        pref.CoinValueLvl = 5;
        pref.DailyIncomeLvl = 15;
        Assert.Equal(new double[] { 99, 19, 24, 30, 294, 180 },
            new[] { GameDataMgr.GetSSUpdateCoin(), GameDataMgr.GetSSValue(), GameDataMgr.GetUpdateCoinValueCoin(),
                GameDataMgr.GetCoinValue(), GameDataMgr.GetUpdateDailyIncomeCoin(), GameDataMgr.GetDailyIncome() });
    }

    /// <summary>Max HP = fire × SS × 0.4 × level factor × away factor; only the first call is eased.</summary>
    [Fact]
    public void LevelMaxHpEasedOnceAfterTimeAwayAndCheckpointFactorFloorOne()
    {
        FreshPrefs();
        GamePref pref = GamePref.sInstance;
        Assert.Equal(1, GameDataMgr.GetlongTimeNoPlayFactor());
        // The first call stores an exit date when none was saved.
        Assert.NotNull(pref.ExiteAppDate);
        // Each reading uses a fresh exit time: 0.9 h gives 1, 1.1 h gives 0.9, 2.1 h gives 0.8 and
        // 3.1 h gives 0.7.
        Assert.Equal(0.8f, Away(2.1));
        Assert.Equal(0.9f, Away(1.1));
        Assert.Equal(1, Away(0.9));
        Assert.Equal(0.7f, Away(3.1));
        GameDataMgr.firstOpenApp = true;
        // With firstOpenApp set again, the first max-HP call is eased and gives 28, while the next
        // call gives the plain 40.
        Assert.Equal(28, GameDataMgr.GetCurLvlMaxHp(), 3);
        Assert.Equal(40, GameDataMgr.GetCurLvlMaxHp(), 3);
        pref.CheckpointLevel = 3;
        Assert.Equal(90, GameDataMgr.GetCurLvlMaxHp(), 3);
        pref.FireLvl = 2;
        pref.SSLvl = 2;
        // Level 3 at fire and speed level 2 gives a factor of 1.5625. Level 2 with fire level 10
        // gives a factor that stops at the floor of 1, and level 1 returns the stored
        // CheckpointFactor of 3 as it is.
        Assert.Equal(1.5625f, GameDataMgr.GetCheckpointFactor(), 4);
        pref.CheckpointLevel = 2;
        pref.FireLvl = 10;
        Assert.Equal(1, GameDataMgr.GetCheckpointFactor());
        pref.CheckpointLevel = 1;
        pref.CheckpointFactor = 3;
        Assert.Equal(3, GameDataMgr.GetCheckpointFactor());
    }

    [Fact]
    public void DoubleToStrKeepsOneTruncatedDecimal()
    {
        Assert.Equal("999", GameDataMgr.DoubleToStr(999));
        Assert.Equal("12.5", GameDataMgr.DoubleToStr(12.5));
        Assert.Equal("1K", GameDataMgr.DoubleToStr(1000));
        // The single decimal is cut, not rounded, and a zero decimal is dropped: 1050 is 1.05K,
        // which shows as 1K, and 1.25e12 shows as 1.2T.
        Assert.Equal("1K", GameDataMgr.DoubleToStr(1050));
        Assert.Equal("1.5K", GameDataMgr.DoubleToStr(1599));
        Assert.Equal("2.5M", GameDataMgr.DoubleToStr(2500000));
        Assert.Equal("3G", GameDataMgr.DoubleToStr(3000000000));
        Assert.Equal("1.2T", GameDataMgr.DoubleToStr(1.25e12));
    }

    [Fact]
    public void NamedDelaysAndRepeatsOutliveSceneLoadUntilFiredOrKilled()
    {
        EmptyScene();
        List<string> calls = new List<string>();
        int repeats = 0;
        // A second delay under the same name replaces the first. Killing a name removes its delay,
        // and killing a name that was never used is harmless.
        DDDelay.DelayCall("n", 1, () => calls.Add("replaced"));
        DDDelay.DelayCall("n", 2, () => calls.Add("second"));
        DDDelay.DelayCall("k", 1, () => calls.Add("killed"));
        DDDelay.DelayKill("k");
        DDDelay.DelayKill("unknown");
        DDDelay.DelayCallRepeat("r", 1, () => repeats++);
        // Loading a scene leaves all named delays and repeats in place.
        SceneManager.LoadScene("a");
        // The repeat first fires at 1 s: none by 0.9 s, one by 1.5 s. By 2.5 s "second" has fired
        // and its name is cleared, and the repeat has run twice. After being killed it stays at 2.
        HeadlessPlayer.RunSeconds(0.9f);
        Assert.Equal(0, repeats);
        HeadlessPlayer.RunSeconds(0.6f);
        Assert.Equal(1, repeats);
        Assert.Empty(calls);
        Assert.True(DDDelay.DelayContains("n") && DDDelay.DelayContains("r"));
        Assert.False(DDDelay.DelayContains("k"));
        HeadlessPlayer.RunSeconds(1);
        Assert.Equal(new[] { "second" }, calls);
        Assert.False(DDDelay.DelayContains("n"));
        DDDelay.DelayKill("r");
        HeadlessPlayer.RunSeconds(2);
        Assert.Equal(2, repeats);
    }

    [Fact]
    public void OwnerDelaysKeptWhileInactiveDroppedWhenDestroyed()
    {
        EmptyScene();
        KunEye kept = Owner("kept");
        KunEye gone = Owner("gone");
        List<string> calls = new List<string>();
        // Named delays on an owner replace each other per owner and are not visible through the
        // global DelayContains.
        kept.DelayCall("n", 1, () => calls.Add("replaced"));
        kept.DelayCall("n", 1.5f, () => calls.Add("kept"));
        _DDDelayExtention.DelayCall(gone, 1, () => calls.Add("gone"));
        gone.DelayCall("n", 1, () => calls.Add("gone named"));
        Assert.False(DDDelay.DelayContains("n"));
        // Deactivating an owner keeps its delays running, while destroying one drops both its
        // plain and its named delays.
        kept.gameObject.SetActive(false);
        UnityEngine.Object.Destroy(gone.gameObject);
        HeadlessPlayer.RunSeconds(2);
        Assert.Equal(new[] { "kept" }, calls);
    }

    [Fact]
    public void EventReachesInactiveOwnersNotDestroyedOnesOnlyForItsType()
    {
        EmptyScene();
        KunEye active = Owner("active");
        KunEye inactive = Owner("inactive");
        KunEye gone = Owner("gone");
        List<string> got = new List<string>();
        DDEventCallback onCoins = d => got.Add("active " + d);
        DDEvent.AddListener(active, GameEventType.UpdateCoins, onCoins);
        // Adding the same callback twice for one owner and type still calls it once.
        DDEvent.AddListener(active, GameEventType.UpdateCoins, onCoins);
        DDEvent.AddListener(active, GameEventType.UpdateEnergy, d => got.Add("energy"));
        DDEvent.AddListener(inactive, GameEventType.UpdateCoins, d => got.Add("inactive " + d));
        DDEvent.AddListener(gone, GameEventType.UpdateCoins, d => got.Add("gone " + d));
        inactive.gameObject.SetActive(false);
        UnityEngine.Object.Destroy(gone.gameObject);
        // Destroy takes effect at the end of the frame, so a frame is run before sending.
        HeadlessPlayer.Frame();
        // Only UpdateCoins listeners are called, inactive owners included: the energy listener and
        // the destroyed owner stay silent.
        DDEvent.SendEvent(GameEventType.UpdateCoins, 5);
        Assert.Equal(new[] { "active 5", "inactive 5" }, got);
    }

    [Fact]
    public void PoolReusesDespawnedAndEffectsReturnThemselves()
    {
        new Play();
        Scene scene = SceneManager.GetActiveScene();
        GameObject bone = DDPool.SpawnGO(scene, "FishBone");
        DDPool.Despawn(bone.transform);
        // A second despawn of the same object is harmless and leaves it inactive.
        DDPool.Despawn(bone.transform);
        Assert.False(bone.activeSelf);
        // The despawned bone is handed out again, while a spawn made while it is in use gives a
        // new object.
        Assert.Same(bone, DDPool.SpawnGO(scene, "FishBone"));
        Assert.NotSame(bone, DDPool.SpawnGO(scene, "FishBone"));
        ParticleSystem effect = DDPool.SpawnPS(scene, "CollisionEffect");
        Assert.True(effect.isPlaying);
        // A pooled effect returns itself once it finishes, so within 1.2 s it is inactive and is
        // reused by the next spawn.
        HeadlessPlayer.RunSeconds(1.2f);
        Assert.False(effect.gameObject.activeSelf);
        Assert.Same(effect, DDPool.SpawnPS(scene, "CollisionEffect"));
        // Switching pool audio on or off mutes or unmutes a source that is already playing.
        DDPool.SetAudioEnabled(false);
        AudioSource sound = DDPool.SpawnAS("GetCoin");
        Assert.True(sound.isPlaying && sound.mute);
        DDPool.SetAudioEnabled(true);
        Assert.False(sound.mute);
    }

    static void FreshPrefs()
    {
        HeadlessPlayer.Reset();
        // A fresh temp file gives each test its own empty prefs, so every value falls back to its
        // default.
        HeadlessPlayer.PrefsPath = Path.Combine(Path.GetTempPath(), "rule-test-" + Guid.NewGuid().ToString("N") + ".txt");
        GameDataMgr.firstOpenApp = true;
    }

    static void EmptyScene()
    {
        HeadlessPlayer.Reset();
        // Registers an empty scene named "a" so tests can load a scene with nothing in it.
        HeadlessPlayer.RegisterScene("a", () => { });
        SceneManager.LoadScene("a");
    }

    static KunEye Owner(string name)
    {
        return new GameObject(name).AddComponent<KunEye>();
    }

    /// <summary>The away factor of a launch that many hours after the recorded exit.</summary>
    static float Away(double hours)
    {
        GameDataMgr.firstOpenApp = true;
        // Writes an exit time that many hours back in the format the pref holds, and sets
        // firstOpenApp so the factor is worked out again.
        GamePref.sInstance.ExiteAppDate = DateTime.Now.AddHours(-hours).ToString("yyyy-MM-dd HH:mm:ss");
        return GameDataMgr.GetlongTimeNoPlayFactor();
    }
}
