/*
 * Each test starts a fresh Play, drives the game through its managers and panels, advances time
 * with Play.Wait, then checks shared manager state.
 */
using UnityEngine;
using Xunit;

/// <summary>Three slips in the game rules, each through the game's own code.</summary>
public class SlipTests
{
    [Theory]
    [InlineData(FishName.citun)]
    [InlineData(FishName.pangyu)]
    public void SelfDestructAddsTheRemainingHpToTheDamageDone(FishName name)
    {
        Play play = new Play();
        FishMgr.Instance.redLine = 900;
        BaseFish fish = FishMgr.Instance.CreateDesignatedFish(name, FishSize.Small, 90);
        fish.CommonEnterGame();
        // The fish enters with 90 hp, so a 60 hit leaves 30 and allDamage reads 60.
        fish.BeHurt(60);
        Assert.Equal(60, FishMgr.Instance.allDamage);

        play.Wait(3);

        Assert.True(fish == null || fish.death);
        // Self-destruct must also count the remaining 30 hp: 60 + 30 = 90.
        Assert.Equal(90, FishMgr.Instance.allDamage);
    }

    [Fact]
    public void ClosingTheLuckyPanelBringsTheResultScreenBack()
    {
        Play play = new Play();
        HomePanel home = UIMgr.Instance.GetHomePanel();
        home.ClickLuckyButton();
        play.Wait(1);
        Assert.Equal(0, home.CanvasGroup.alpha);

        play.Click("closeButotn");
        play.Wait(1);

        Assert.Equal(1, home.CanvasGroup.alpha);
    }

    [Fact]
    public void TheLuckyWheelSpinsInTheScreensPlane()
    {
        Play play = new Play();
        UIMgr.Instance.GetHomePanel().ClickLuckyButton();
        play.Wait(1);
        Transform turntable = Play.Find<LuckyPanel>().turntable;

        play.Click("LuckyPanel/button");
        play.Wait(1.5f);

        // A dot above 0.999 keeps forward within about 2.6 degrees of world forward; below 0.99
        // means up turned over 8 degrees, so the wheel spins about that axis.
        Assert.True(Vector3.Dot(turntable.forward, Vector3.forward) > 0.999f);
        Assert.True(Vector3.Dot(turntable.up, Vector3.up) < 0.99f);
    }
}
