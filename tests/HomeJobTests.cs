/*
 * xUnit tests that drive the home screen headlessly through a Play helper. Each test builds a
 * Play, optionally seeding saved prefs through a lambda, then clicks named buttons, advances game
 * time with Wait, and reads one shown text with Text or the whole screen dump with Show. Results
 * are checked both on screen and in GamePref.sInstance. Restart is used to check what a relaunch
 * keeps. HoursAgo back-dates the saved quit time to stand for time spent offline, and
 * Services.RewardedAds.AdReady turns the rewarded ad off for the no-ad cases.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using RENLAVO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The home-screen jobs: loading, offline catch-up, energy, idle income, settings, upgrades, saving.</summary>
public class HomeJobTests
{
    /// <summary>
    /// Shared by HoursAgo, which writes the saved quit time, and by the quit test, which parses it
    /// back.
    /// </summary>
    const string Format = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// Gives the local time the given number of hours before now, so a Play seeded with
    /// HoursAgo(10) starts as if the app had been closed for ten hours.
    /// </summary>
    static string HoursAgo(double hours)
    {
        return DateTime.Now.AddHours(-hours).ToString(Format);
    }

    /// <summary>The looping home music track of the sound pool.</summary>
    static AudioSource Music()
    {
        // Single throws unless exactly one looping AudioSource with that clip name exists across
        // all game objects, so a missing or duplicated music track fails the test here.
        return HeadlessPlayer.AllGameObjects().SelectMany(go => go.GetComponents<AudioSource>())
            .Single(a => a.loop && a.clip != null && a.clip.name == "轻快背景音");
    }

    /// <summary>Job 1, beyond StartTests: the bar fills to the end before the switch, which waits 3 s; GameGlobalInit ran.</summary>
    [Fact]
    public void LoadingBarFillsThenMainSceneOpensAfterThreeSecondsWithGlobalInit()
    {
        Play play = new Play();
        // Clears the static init flag through reflection so global init runs again in this test
        // even if an earlier test in the same process already ran it; APPSTORE_URL is nulled so
        // the later assertion proves that init set it.
        typeof(GameGlobalInit).GetField("sIsInited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        DDGlobalData.APPSTORE_URL = null;
        Boot.Start(play.PrefsPath, play.Log);
        int bar = 0;
        // The Time.time < 10 bound ends the loop if the scene never switches.
        while (SceneManager.GetActiveScene().name == "loading" && Time.time < 10)
        {
            // Reads the percentage from the screen dump on every frame; a dump without the bar
            // line would make int.Parse throw.
            int now = int.Parse(Regex.Match(play.Show(), @"loading bar (\d+)%").Groups[1].Value);
            Assert.True(now >= bar, "the bar went back");
            bar = now;
            HeadlessPlayer.Frame();
        }
        Assert.Equal(100, bar);
        Assert.Equal("main", SceneManager.GetActiveScene().name);
        // The switch is expected 3 s after boot, with 0.2 s allowed for frame steps.
        Assert.InRange(Time.time, 3f, 3.2f);
        Assert.Equal("xxxxxxxxxx", DDGlobalData.APPSTORE_URL);
        Assert.Equal(DDGlobalData.enumPUBLISHER_TYPE.GT7, DDGlobalData.PUBLISHER_TYPE);
        play.Wait(1);
        Assert.Contains("panels: HomePanel", play.Show());
    }

    /// <summary>Job 2: ten hours away fill the idle pool to its four-hour cap and energy to 80; the pool stays capped online.</summary>
    [Fact]
    public void HomeScreenShowsProgressAndTenHoursAwayFillTheCappedPool()
    {
        Play play = new Play(p => { p.Coin = "1234"; p.Energy = 10; p.CheckpointLevel = 5; p.ExiteAppDate = HoursAgo(10); });
        string screen = play.Show();
        Assert.Contains("text coinText: 1.2K\n", screen);
        // Ten hours of regeneration take 10 energy past its cap, so it shows 80 and the countdown
        // text is absent.
        Assert.Contains("text energyText: 80\n", screen);
        Assert.DoesNotContain("energyTimerText", screen);
        // The level strip is expected to show the levels around the current one, 4, 5 and 6, in
        // that order.
        Assert.Contains("text levelText: 4\ntext levelText: 5\ntext levelText: 6\n", screen);
        // The pool is capped at 14400 s (four hours); at 12 coins per 15 s that is 14400 / 15 * 12
        // = 11520, shown as 11.5K.
        Assert.Contains("text fourHourText: 11.5K\n", screen);
        Assert.Equal(14400, GamePref.sInstance.FourHourTimeCount);
        Assert.Equal("11520", GamePref.sInstance.FourHourCoin);
        Assert.Equal(1f, Play.Find<HomePanel>().fourHourFill.fillAmount);
        // Thirty more seconds online must not take the pool past its cap.
        play.Wait(31);
        Assert.Equal("11520", GamePref.sInstance.FourHourCoin);
        Assert.Equal(14400, GamePref.sInstance.FourHourTimeCount);
    }

    /// <summary>Job 2 edge: a short absence adds to the saved pool time, and energy below 80 shows its countdown.</summary>
    [Fact]
    public void OneHourAwayAddsToSavedPoolTimeAndEnergy()
    {
        Play play = new Play(p => { p.Energy = 10; p.FourHourTimeCount = 600; p.ExiteAppDate = HoursAgo(1); });
        // The saved 600 s plus 3600 s away make 4200, with two seconds of slack for setup.
        Assert.InRange(GamePref.sInstance.FourHourTimeCount, 4200, 4202);
        // 4200 / 15 = 280 gathers of 12 coins = 3360, shown as 3.3K, so the shortened form
        // truncates rather than rounds.
        Assert.Equal("3.3K", play.Text("fourHourText"));
        // One hour at one point per five minutes adds 12 to the 10 saved energy.
        Assert.Equal("22", play.Text("energyText"));
        Assert.Matches(@"^0[45]:\d\d\+1$", play.Text("energyTimerText"));
    }

    [Fact]
    public void EnergyRisesOnePointWhenTheFiveMinuteCountdownEnds()
    {
        Play play = new Play(p => { p.Energy = 70; p.EnergyTimer = 4; });
        Assert.Equal("70", play.Text("energyText"));
        // The stored timer of 4 is expected to read 00:03 once the play is set up.
        Assert.Equal("00:03+1", play.Text("energyTimerText"));
        play.Wait(3);
        Assert.Equal("71", play.Text("energyText"));
        // After the point is gained the countdown starts again near five minutes; either side of
        // the second boundary is accepted.
        Assert.Matches(@"^0(4:59|5:00)\+1$", play.Text("energyTimerText"));
        // A further minute lowers the countdown by a minute without adding energy.
        play.Wait(60);
        Assert.Equal("71", play.Text("energyText"));
        Assert.Matches(@"^0(3:59|4:00)\+1$", play.Text("energyTimerText"));
    }

    [Fact]
    public void EnergyStopsAtEightyAndItsCountdownHalts()
    {
        Play play = new Play(p => { p.Energy = 79; p.EnergyTimer = 4; });
        // The countdown ends and takes energy from 79 to the cap of 80.
        play.Wait(3);
        Assert.Equal(80, GamePref.sInstance.Energy);
        int timer = GamePref.sInstance.EnergyTimer;
        play.Wait(20);
        Assert.Equal(80, GamePref.sInstance.Energy);
        // At the cap the stored timer stays where it was and its text is no longer shown.
        Assert.Equal(timer, GamePref.sInstance.EnergyTimer);
        Assert.Null(play.Text("energyTimerText"));
    }

    /// <summary>Job 4: below 5 energy the start opens the energy panel; its ad gives 20, and then a start costs 5.</summary>
    [Fact]
    public void LowEnergyOpensEnergyPanelWhoseAdGivesTwentyThenStartCostsFive()
    {
        Play play = new Play(p => { p.Energy = 4; });
        // With 4 energy, one below the cost of 5, starting opens EnergyPanel instead and the game
        // state stays Start.
        play.Click("HomePanel/maskButton");
        play.Wait(1);
        Assert.Contains("panels: HomePanel, EnergyPanel", play.Show());
        Assert.Equal(GameSate.Start, GameMgr.Instance.curState);
        play.Click("energyButton");
        play.Wait(1);
        // The ad adds 20 to the 4 held, giving 24, and closes the panel.
        Assert.Equal("24", play.Text("energyText"));
        Assert.DoesNotContain("EnergyPanel", play.Show());
        play.Click("HomePanel/maskButton");
        play.Wait(1);
        Assert.Equal(GameSate.Gaming, GameMgr.Instance.curState);
        // Starting now costs 5, leaving 19, and the state becomes Gaming.
        Assert.Equal("19", play.Text("energyText"));
    }

    /// <summary>Job 4 edges: with no ad ready the energy button gives nothing; exactly 5 energy is enough to start.</summary>
    [Fact]
    public void NoAdGivesNoEnergyAndFiveEnergyStartsALevel()
    {
        Play play = new Play(p => { p.Energy = 4; });
        // With no ad ready, the energy button leaves energy at 4, and the panel still closes.
        Services.RewardedAds.AdReady = false;
        play.Click("HomePanel/maskButton");
        play.Click("energyButton");
        play.Wait(1);
        Assert.Equal(4, GamePref.sInstance.Energy);
        Assert.DoesNotContain("EnergyPanel", play.Show());

        // A fresh Play with exactly 5 energy starts a level and spends all of it.
        play = new Play(p => { p.Energy = 5; });
        play.StartLevel();
        Assert.Equal(GameSate.Gaming, GameMgr.Instance.curState);
        Assert.Equal(0, GamePref.sInstance.Energy);
    }

    /// <summary>Job 5: 12 coins gather every 15 s; the panel pays them once and the pool starts again.</summary>
    [Fact]
    public void IdleIncomeGathersEveryFifteenSecondsAndPaysOnce()
    {
        Play play = new Play();
        // Thirty seconds are two 15-second gathers of 12 coins, so the pool shows 24.
        play.Wait(30);
        Assert.Equal("24", play.Text("fourHourText"));
        play.Click("Get4HourButton");
        play.Wait(1);
        Assert.Equal("24", play.Text("poolCoinText"));
        play.Click("oneTimeButton");
        play.Wait(2);
        // Paying once adds the 24 to the starting coins, expected as 124, and empties the pool.
        Assert.Equal("124", play.Text("coinText"));
        Assert.Equal("0", play.Text("fourHourText"));
        Assert.Equal(0, GamePref.sInstance.FourHourTimeCount);
        Assert.DoesNotContain("Get4HourPanel", play.Show());
    }

    /// <summary>Job 5 edges: x3 after an ad; x3 without an ad pays once; an empty pool opens nothing.</summary>
    [Fact]
    public void IdleIncomeTripledAfterAdOnceWithoutAndEmptyPoolOpensNothing()
    {
        // 1500 s is 100 gathers of 12 = 1200 coins, shown as 1.2K.
        Play play = new Play(p => p.FourHourTimeCount = 1500);
        Assert.Equal("1.2K", play.Text("fourHourText"));
        play.Click("Get4HourButton");
        play.Wait(1);
        play.Click("threeTimeButton");
        play.Wait(2);
        // Tripled after the ad: 3 * 1200 = 3600 added to the starting coins gives 3700.
        Assert.Equal("3700", GamePref.sInstance.Coin);
        play.Click("Get4HourButton");
        play.Wait(1);
        Assert.DoesNotContain("Get4HourPanel", play.Show());
        // After the empty pool opens nothing, 15 s gather 12 coins; with the ad off, the x3 button
        // pays them once, so 3700 + 12 = 3712.
        play.Wait(15);
        Services.RewardedAds.AdReady = false;
        play.Click("Get4HourButton");
        play.Wait(1);
        play.Click("threeTimeButton");
        Assert.Equal("3712", GamePref.sInstance.Coin);
    }

    /// <summary>Job 6: music and vibration switch off, stay off after a restart, and switch on again.</summary>
    [Fact]
    public void MusicAndVibrationSwitchesOutlastARestart()
    {
        Play play = new Play();
        Assert.False(Music().mute);
        play.Click("settingButton");
        play.Click("musicButton");
        play.Click("shockButton");
        Assert.True(Music().mute);
        play.Wait(2);
        play.Restart();
        // After the restart the music must still be muted and vibration still off, and the
        // settings panel must show both ban marks.
        Assert.True(Music().mute);
        Assert.False(GamePref.sInstance.Shock);
        play.Click("settingButton");
        SettingPanel settings = Play.Find<SettingPanel>();
        Assert.True(settings.musicBan.activeInHierarchy);
        Assert.True(settings.shockBan.activeInHierarchy);
        // Switching both back on clears the mute, hides the ban marks and saves both as on.
        play.Click("musicButton");
        play.Click("shockButton");
        Assert.False(Music().mute);
        Assert.False(settings.musicBan.activeInHierarchy);
        Assert.False(settings.shockBan.activeInHierarchy);
        Assert.True(GamePref.sInstance.Music && GamePref.sInstance.Shock);
    }

    /// <summary>Job 7: fire power and speed cost 10 at level 1; a coin short of the next cost changes nothing.</summary>
    [Fact]
    public void WeaponUpgradesCostCoinsAndNeedEnoughOfThem()
    {
        Play play = new Play(p => p.Coin = "30");
        play.Click("weaponButton");
        play.Wait(1);
        // Level 1 fire power costs 10, so 30 coins become 20 and the next level shows a cost of
        // 11.
        play.Click("fireButton");
        Assert.Equal("(Lv2)", play.Text("fireLvl"));
        Assert.Equal("11", play.Text("fireNeedCoinText"));
        play.Click("ssButton");
        Assert.Equal("(Lv2)", play.Text("ssLvl"));
        // Speed also costs 10 at level 1, leaving 10 coins.
        Assert.Equal("10", play.Text("coinText"));
        // Both next levels cost more than the 10 coins left, so these clicks change neither the
        // levels nor the coins.
        play.Click("fireButton");
        play.Click("ssButton");
        Assert.Equal("(Lv2)", play.Text("fireLvl"));
        Assert.Equal("(Lv2)", play.Text("ssLvl"));
        Assert.Equal("10", play.Text("coinText"));
        Assert.Equal(2, GamePref.sInstance.FireLvl);
        Assert.Equal(2, GamePref.sInstance.SSLvl);
    }

    /// <summary>Job 8: laser (100K) and suck gun (500K) unlock on their pages; paging back equips the laser, kept after a restart.</summary>
    [Fact]
    public void WeaponsUnlockForTheirPricesAndPagingKeepsTheChoice()
    {
        Play play = new Play(p => p.Coin = "600000");
        play.Click("weaponButton");
        play.Wait(1);
        play.Click("rightButton");
        Assert.Equal("100K", play.Text("priceText"));
        play.Click("unlockButton");
        // 600000 - 100000 leaves 500K, and the laser is equipped at once.
        Assert.Equal("500K", play.Text("coinText"));
        Assert.Equal(WeaponType.Laser, GameMgr.Instance.player.weaponType);
        play.Click("rightButton");
        Assert.Equal("500K", play.Text("priceText"));
        play.Click("unlockButton");
        // The suck gun's 500K takes the rest of the coins, down to 0.
        Assert.Equal("0", play.Text("coinText"));
        Assert.Equal(WeaponType.SuckFish, GameMgr.Instance.player.weaponType);
        play.Click("leftButton");
        // Paging back to the unlocked laser shows no price and equips it; this is the weapon
        // expected after the restart.
        Assert.Null(play.Text("priceText"));
        Assert.True(GameMgr.Instance.player.laserWeapon.activeSelf);
        play.Wait(2);
        play.Restart();
        Assert.Equal(WeaponType.Laser, GameMgr.Instance.player.weaponType);
        Assert.True(GamePref.sInstance.UnlockLaser && GamePref.sInstance.UnlockSuck);
    }

    /// <summary>Job 8 edge: too few coins leave the weapon locked and the player on the normal gun.</summary>
    [Fact]
    public void LockedWeaponNeedsItsFullPrice()
    {
        Play play = new Play(p => p.Coin = "99999");
        play.Click("weaponButton");
        play.Wait(1);
        play.Click("rightButton");
        play.Click("unlockButton");
        // 99999 shows as 99.9K, truncated rather than rounded to 100K, and the unlock click leaves
        // the coins, the lock and the weapon unchanged.
        Assert.Equal("99.9K", play.Text("coinText"));
        Assert.Equal("100K", play.Text("priceText"));
        Assert.False(GamePref.sInstance.UnlockLaser);
        Assert.Equal(WeaponType.Normal, GameMgr.Instance.player.weaponType);
        Assert.Equal(0, GamePref.sInstance.CurWeaponType);
    }

    /// <summary>Job 9: coin value and daily income each cost 10 at level 1; the new income then gathers 24 per 15 s.</summary>
    [Fact]
    public void CoinPanelUpgradesCoinValueAndDailyIncome()
    {
        Play play = new Play(p => p.Coin = "25");
        play.Click("coinButton");
        play.Wait(1);
        play.Click("coinValueButton");
        Assert.Equal("(Lv2)", play.Text("coinValueLvl"));
        // Coin value costs 10 at level 1, and its shown value at level 2 is 12.
        Assert.Equal("12", play.Text("coinValueValue"));
        play.Click("dailyIncomButton");
        Assert.Equal("(Lv2)", play.Text("dailyIncomeLvl"));
        // Daily income at level 2 shows 24, the amount then gathered per 15 s in place of 12.
        Assert.Equal("24", play.Text("dailyIncomeValue"));
        play.Click("coinValueButton");
        Assert.Equal("(Lv2)", play.Text("coinValueLvl"));
        // 25 - 10 - 10 leaves 5, too few for the next coin value level, which stays at 2.
        Assert.Equal("5", play.Text("coinText"));
        play.Wait(14);
        // With the earlier one-second wait this makes 15 s, one gather at the new rate of 24.
        Assert.Equal("24", play.Text("fourHourText"));
    }

    /// <summary>Job 23: quitting at once still saves progress and settings, and records the time of quitting.</summary>
    [Fact]
    public void QuitSavesProgressSettingsAndTheTimeOfQuitting()
    {
        Play play = new Play(p => { p.Coin = "1000"; p.ExiteAppDate = HoursAgo(24); });
        play.Click("weaponButton");
        play.Wait(1);
        play.Click("fireButton");
        play.Click("closeButton");
        play.Click("settingButton");
        play.Click("musicButton");
        // The quit command is expected to give empty output; the restart then shows what the quit
        // saved.
        Assert.Equal("", play.Do("quit"));
        play.Restart();
        // The level 2 fire upgrade cost 10 of the seeded 1000 coins.
        Assert.Equal("990", play.Text("coinText"));
        Assert.Equal(2, GamePref.sInstance.FireLvl);
        Assert.False(GamePref.sInstance.Music);
        DateTime quit = DateTime.ParseExact(GamePref.sInstance.ExiteAppDate, Format, CultureInfo.InvariantCulture);
        // The saved quit time must fall within the last minute, replacing the seeded time of 24
        // hours ago.
        Assert.InRange((DateTime.Now - quit).TotalSeconds, 0, 60);
    }
}
