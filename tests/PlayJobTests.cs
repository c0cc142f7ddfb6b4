/*
 * Plays whole rounds through the headless host and checks what the player would see. Each test
 * builds a fresh Play from a seeded PlayerPrefs file, usually through Level or Playing, then
 * advances time with Wait or WaitFor and reads the game back in three ways: the text `show` prints
 * (parsed by Fish and Play.Text), the live components found through Play.All, and the host's log
 * (Vibrations). Saved values such as Coin and LuckyValue are read from GamePref.sInstance. Steer
 * and SteerIntoAFish turn world positions into finger moves, using the screen-to-world ratio that
 * the drag test pins down.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using BigInteger = System.Numerics.BigInteger;

/// <summary>
/// The jobs of a round: tutorials, fish, moving, weapons, drops, special fish, buffs, progress,
/// winning, dying, luck, vibration and the debug key.
/// </summary>
public class PlayJobTests
{
    /// <summary>Boots on a level with the tutorials done and fire power and shooting speed at `power`.</summary>
    static Play Level(int level, int power, Action<GamePref> more = null)
    {
        return new Play(g =>
        {
            // The seed runs before the boot, so the first launch already stands on this level with
            // the start tutorial marked done and no finger guide in the way.
            g.CheckpointLevel = level;
            g.FingerStartGame = true;
            // One power value sets both fire level and shooting speed level, so a single number
            // tunes how fast fish die.
            g.FireLvl = power;
            g.SSLvl = power;
            more?.Invoke(g);
        });
    }

    /// <summary>As Level, then starts the round with the player invincible.</summary>
    static Play Playing(int level, int power, Action<GamePref> more = null)
    {
        // Invincibility is switched on only after the round has started, because constructing Play
        // sets it back to false.
        Play p = Level(level, power, more);
        p.StartLevel();
        GamePref.Invincible = true;
        return p;
    }

    /// <summary>
    /// Clones get a "(Clone)" suffix when they are instantiated, so it is stripped to match a
    /// spawned or pooled copy by its prefab name. Only objects active in the hierarchy count as
    /// visible.
    /// </summary>
    static bool Visible(string name) =>
        HeadlessPlayer.AllGameObjects().Any(g => g.activeInHierarchy && g.name.Replace("(Clone)", "").Trim() == name);

    /// <summary>
    /// Invariant culture keeps "12.5" parsing the same whatever the machine's locale.
    /// </summary>
    static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

    static double Coin() => Number(GamePref.sInstance.Coin);

    /// <summary>
    /// Counts every vibrate line the host has logged since boot, so a caller compares totals rather
    /// than reading single events.
    /// </summary>
    static int Vibrations(Play p) => Regex.Matches(p.Log.ToString(), "Vibrator: vibrate 50 ms").Count;

    /// <summary>The fish `show` lists: size, hp and full hp.</summary>
    static List<(string size, double hp, double full)> Fish(Play p) =>
        Regex.Matches(p.Show(), @"fish \w+ (\w+) \(\S+, \S+\) hp (\S+)/(\S+)")
            .Select(m => (m.Groups[1].Value, Number(m.Groups[2].Value), Number(m.Groups[3].Value))).ToList();

    /// <summary>Waits in small steps until the condition holds or the time runs out.</summary>
    static bool WaitFor(Play p, Func<bool> done, float seconds)
    {
        // The condition is checked before each 0.1 s step, and once more after the loop so a
        // condition that turns true during the last step still counts. For example, with seconds =
        // 1 there are ten steps and eleven checks.
        for (float t = 0; t < seconds; t += 0.1f)
        {
            if (done())
            {
                return true;
            }
            p.Wait(0.1f);
        }
        return done();
    }

    [Fact]
    public void TutorialsLeadToStartThenToFireUpgrade()
    {
        Play p = new Play();
        // On a fresh save the start tutorial shows the finger, the guide mask and the player's
        // image, and the mask forwards clicks to playerImage.
        Assert.True(Visible("finger") && Visible("guide") && Visible("playerImage"));
        Assert.Equal("playerImage", Play.Find<Guide>().eventPermeate.target.name);
        // A tap on the player's image: the guide's mask takes it and passes the click to its target.
        p.Do("touch 360 540");
        p.Wait(0.1f);
        p.Do("release");
        // During the tutorial round the player is invincible, so after 15 s the round is still
        // running and the player is not dead.
        p.Wait(15);
        Assert.Contains("state Gaming", p.Show());
        Assert.DoesNotContain("dead", p.Show());
        Assert.True(GamePref.Invincible);
        // A second touch somewhere else closes the guide: invincibility ends, all three tutorial
        // objects hide, and FingerStartGame is saved.
        p.Do("touch 360 300");
        p.Wait(0.1f);
        Assert.False(GamePref.Invincible || Visible("finger") || Visible("guide") || Visible("playerImage"));
        Assert.True(GamePref.sInstance.FingerStartGame);

        // Second scenario: on level 2 with 1000 coins the fire-upgrade guide shows. Its target
        // moves from weaponButton to fireButton, and the fire click buys one level, so FireLvl
        // reads 2.
        p = new Play(g => { g.CheckpointLevel = 2; g.FingerStartGame = true; g.Coin = "1000"; });
        Assert.True(Visible("finger") && Visible("guide"));
        Assert.Equal("weaponButton", Play.Find<Guide>().eventPermeate.target.name);
        p.Click("weaponButton");
        p.Wait(1);
        Assert.Equal("fireButton", Play.Find<Guide>().eventPermeate.target.name);
        p.Click("fireButton");
        p.Wait(0.5f);
        Assert.False(Visible("finger") || Visible("guide"));
        Assert.True(GamePref.sInstance.FingerFireUpdate);
        Assert.Equal(2, GamePref.sInstance.FireLvl);
    }

    [Fact]
    public void FishComeInBatchesPathFishOnWavesBossOnBossLevels()
    {
        Play p = Playing(4, 80);
        p.Wait(1);
        // One second into the round, the first batch holds between one and four fish.
        Assert.InRange(Fish(p).Count, 1, 4);
        p.Wait(2);
        // By three seconds a Wave has appeared, carrying at least one active fish that follows a
        // path.
        Assert.NotNull(Play.Find<Wave>());
        Assert.Contains(Play.All<FollowThePath>(), f => f.isActiveAndEnabled && f.GetComponent<BaseFish>().pathFish);
        int most = 0;
        // Each second for up to 60 s the test checks that no boss shows on this non-boss level and
        // that exactly one Wave0 object exists. It also records the largest number of free,
        // non-path fish on screen at once, which must exceed one batch of four.
        for (int t = 0; t < 60 && GameMgr.Instance.curState == GameSate.Gaming; t++)
        {
            Assert.DoesNotContain(Fish(p), f => f.size == "Boss");
            most = Math.Max(most, Play.All<BaseFish>().Count(f => f.gameObject.activeInHierarchy && !f.pathFish));
            Assert.Single(HeadlessPlayer.AllGameObjects(), g => g.name.StartsWith("Wave0"));
            p.Wait(1);
        }
        Assert.True(most > 4);

        // Level 5 is a boss level: a boss must appear within 40 s, and no path-following fish
        // exists there.
        p = Playing(5, 40);
        Assert.True(WaitFor(p, () => Fish(p).Any(f => f.size == "Boss"), 40));
        Assert.Null(Play.Find<FollowThePath>());
    }

    [Fact]
    public void DraggingMovesPlayerAndLiftingHalvesSpeedAndDarkens()
    {
        Play p = Playing(3, 20);
        Transform player = GameMgr.Instance.player.transform;
        Vector3 from = player.position;
        // A 100 px drag right and 50 px up moves the player 1.38 and 0.69 world units, so the
        // finger maps 0.0138 units per pixel on both axes and screen y grows upward.
        p.Do("touch 360 300");
        p.Wait(0.1f);
        p.Do("move 460 350");
        p.Wait(0.1f);
        Vector3 moved = player.position - from;
        Assert.Equal(1.38f, moved.x, 0.02f);
        Assert.Equal(0.69f, moved.y, 0.02f);
        // Dragging far past the edge stops the player exactly at GameMgr's right bound.
        p.Do("move 1400 350");
        p.Wait(0.1f);
        Assert.Equal(GameMgr.Instance.right, player.position.x, 0.01f);
        // After the finger is lifted and 1.2 s have passed, the speed factor is halved and the
        // dark mask is fully opaque. A new touch restores factor 1 and clears the mask in the same
        // time.
        p.Do("release");
        p.Wait(1.2f);
        Assert.Equal(0.5f, GameMgr.Instance.fingerFactor);
        Assert.Equal(1f, GameMgr.Instance.fingerMask.color.a, 0.01f);
        p.Do("touch 360 300");
        p.Wait(1.2f);
        Assert.Equal(1f, GameMgr.Instance.fingerFactor);
        Assert.Equal(0f, GameMgr.Instance.fingerMask.color.a, 0.01f);
    }

    /// <summary>
    /// A finger held through a win is lifted after control closed, so the player never sees it
    /// end; the first touch of the next round must still start a new drag, not jump.
    /// </summary>
    [Fact]
    public void ATouchAfterALiftControlMissedStartsANewDrag()
    {
        Play p = Playing(3, 80);
        // The finger goes down during the round and stays down through the win.
        p.Do("touch 360 300");
        Assert.Equal(GameSate.Success, p.PlayUntilEnd(90));
        p.Wait(2.5f);
        // Released 2.5 s after the win, when the round no longer takes input, so this lift never
        // reaches the player's drag logic.
        p.Do("release");
        p.Wait(2);
        p.Click("oneTimeButton");
        p.Wait(2);
        p.StartLevel();
        Vector3 from = GameMgr.Instance.player.transform.position;
        // A touch far from the last finger position must not move the player in its first frame.
        // It should begin a new drag instead of continuing the one that was never lifted.
        p.Do("touch 100 900");
        p.Wait(0.1f);
        Assert.Equal(from, GameMgr.Instance.player.transform.position);
    }

    /// <summary>
    /// The round holds pre-built children besides the first fish; it can only be won when each one
    /// came out and died, and every fish pays its coin into the counter.
    /// </summary>
    [Fact]
    public void DeadFishDropCoinsBonesAndBuffsAndReleaseTheirChildren()
    {
        Play p = Playing(1, 20, g => g.CoinValueLvl = 2);
        // fishList holds every fish of the round, pre-built children included, while
        // firstAncestorList holds only the first generation, so the first count must be larger.
        int all = FishMgr.Instance.fishList.Count;
        Assert.True(all > FishMgr.Instance.firstAncestorList.Count);
        bool bone = false, coin = false, buff = false;
        // Polls every 0.1 s until the round leaves Gaming or 90 s pass. Each flag stays set once
        // its drop has been seen at least once.
        for (float t = 0; t < 90 && GameMgr.Instance.curState == GameSate.Gaming; t += 0.1f)
        {
            bone |= Visible("FishBone");
            coin |= Visible("GameCoin");
            buff |= Visible("GameBuff");
            p.Wait(0.1f);
        }
        Assert.Equal(GameSate.Success, GameMgr.Instance.curState);
        // The reward panel appears about 4 s after the win.
        p.Wait(4);
        Assert.True(bone && coin && buff);
        // At coin value level 2 the test expects each fish of the round to pay 12 coins. For
        // example, a round of 30 fish shows 360.
        Assert.Equal((12 * all).ToString(), p.Text("rewardCoinText"));
    }

    /// <summary>
    /// A bone sucked in and used again falls with its own fade and is pulled in from the start:
    /// the fade of its first use does not despawn it, nor does the first suction's time carry over.
    /// </summary>
    [Fact]
    public void ReusedBoneGetsItsOwnFadeAndSuction()
    {
        Play p = new Play();
        // The gun is placed 50 units away, so the bone is still being pulled when the test checks
        // it.
        Transform gun = new GameObject("gun").transform;
        gun.position = new Vector3(0, 50, 0);
        // FishBoneDespawn starts the bone's fall and fade, and Besuck then pulls it toward the gun
        // until it goes back to the pool, which makes it inactive.
        Fishbone bone = GamePool.SpawnFishBone(FishMgr.Instance).GetComponent<Fishbone>();
        bone.FishBoneDespawn(Vector3.zero);
        bone.Besuck(gun);
        Assert.True(WaitFor(p, () => !bone.gameObject.activeSelf, 5));

        // The pool hands out the same object again, so anything left over from its first use would
        // show here.
        Fishbone again = GamePool.SpawnFishBone(FishMgr.Instance).GetComponent<Fishbone>();
        Assert.Same(bone, again);
        again.FishBoneDespawn(Vector3.zero);
        // Two seconds after its second fall starts, the bone must still be active, meaning no fade
        // from its first use has despawned it.
        p.Wait(2);
        Assert.True(again.gameObject.activeSelf);

        again.Besuck(gun);
        p.Wait(0.05f);
        // 0.05 s into the new suction the scale must still be above 0.9. The test reads that as a
        // pull starting from its beginning rather than resuming the first suction's elapsed time.
        Assert.True(again.transform.localScale.x > 0.9f);
    }

    /// <summary>Each blink replays the fish's one kept eyelid tween instead of making another.</summary>
    [Theory]
    [InlineData(FishName.ciqiu)]
    [InlineData(FishName.citun)]
    [InlineData(FishName.datou)]
    [InlineData(FishName.dengyu)]
    [InlineData(FishName.numuyu)]
    [InlineData(FishName.pangxie)]
    [InlineData(FishName.tiaowenyu)]
    public void BlinksReplayTheOneKeptEyelidTween(FishName name)
    {
        Play p = new Play();
        // The fish is made directly at full HP 1000 and entered, so it blinks for 20 s without
        // being killed.
        BaseFish fish = FishMgr.Instance.CreateDesignatedFish(name, FishSize.Small, 1000);
        fish.CommonEnterGame();
        p.Wait(20);
        Assert.All(fish.GetComponentsInChildren<SpriteRenderer>(true),
            r => Assert.InRange(DG.Tweening.DOTween.TweensByTarget(r)?.Count ?? 0, 0, 1));
    }

    /// <summary>After a blink to small pupils each eye shows the sprite ChangeColor gives it.</summary>
    [Fact]
    public void BlinkKeepsEachPupilOnItsSide()
    {
        Play p = new Play();
        BaseFish fish = FishMgr.Instance.CreateDesignatedFish(FishName.sanjiao, FishSize.Small, 1000);
        fish.CommonEnterGame();
        Fish_sanjiao sanjiao = fish.GetComponent<Fish_sanjiao>();
        // Waits until the blink has switched to small pupils, then records the sprite of each eye.
        Assert.True(WaitFor(p, () => !sanjiao.bigEye, 10));
        Sprite[] shown = { sanjiao.leftEyePoint.sprite, sanjiao.rightEyePoint.sprite };

        // ChangeColor must leave the left and right pupils exactly as the blink set them, not
        // swapped or replaced.
        sanjiao.ChangeColor();

        Assert.Equal(shown, new[] { sanjiao.leftEyePoint.sprite, sanjiao.rightEyePoint.sprite });
    }

    /// <summary>
    /// Plays three levels whose batches hold all twelve kinds of special fish, with fire power that
    /// brings the level's HP factor down to about 3, until each kind's effect has shown.
    /// </summary>
    [Fact]
    public void SpecialFishShowTheirEffectsInPlay()
    {
        var levels = new (int level, int fire, string[] effects)[]
        {
            (121, 233, new[] { "speed-up", "split", "heal others", "push", "shield" }),
            (149, 296, new[] { "slowing bubble", "self-heal", "grab", "self-destruct", "tracking" }),
            (159, 318, new[] { "copies", "swell" }),
        };
        foreach (var (level, fire, effects) in levels)
        {
            // Shooting speed level 31 overrides the fire value passed to Playing, so only fire
            // power differs between the three levels.
            Play p = Playing(level, fire, g => g.SSLvl = 31);
            HashSet<string> seen = new HashSet<string>();
            // The last HP seen for each live fish. A later reading more than 0.5 higher counts as
            // healing, named by the fish's own function: self-heal for SelfHealing, heal others
            // for any other function.
            Dictionary<BaseFish, double> hp = new Dictionary<BaseFish, double>();
            // Remembers a three-way splitter's children once it holds three of them.
            Dictionary<BaseFish, List<BaseFish>> split = new Dictionary<BaseFish, List<BaseFish>>();
            Dictionary<string, Func<bool>> looks = new Dictionary<string, Func<bool>>
            {
                { "split", () => split.Any(s => s.Key == null && s.Value.All(c => c != null && c.enterGame)) },
                { "speed-up", () => Play.All<Fish_numuyu>().Any(f => f.factor > 2) },
                { "slowing bubble", () => Visible("NianyuBubble") },
                { "copies", () => Play.All<Fish_haima>().Any(f => f.beShoot)
                    || Play.All<Fish_sanjiao>().Any(f => f.beShoot) },
                { "grab", () => Play.All<BaseFish>().Any(f => f.beSuck) },
                { "self-destruct", () => Visible("SelfBoomTrigger") },
                { "push", () => Visible("CollisionEffect") },
                { "swell", () => Play.All<Fish_jianci>().Any(f => f.changBigAnimNode.localScale.x > 1.2f)
                    || Play.All<Fish_taiyang>().Any(f => f.changBigAnimNode.localScale.x > 1.2f) },
                { "shield", () => Play.All<Fish_tiaowenyu>().Any(f => f.protectedCoverNode.gameObject.activeInHierarchy) },
                { "tracking", () => Play.All<Fish_dengyu>().Any(f => f.isActiveAndEnabled && f.flash.color.g < 0.5f) },
            };
            // Each 0.1 s poll updates the HP and split records, then adds every effect whose probe
            // is true right now. Effects accumulate across polls, and waiting stops early once all
            // of this level's effects have been seen.
            WaitFor(p, () =>
            {
                foreach (BaseFish f in Play.All<BaseFish>().Where(f => f.enterGame && !f.death))
                {
                    if (hp.ContainsKey(f) && f.HP > hp[f] + 0.5)
                    {
                        seen.Add(f.function == FishFunction.SelfHealing ? "self-heal" : "heal others");
                    }
                    hp[f] = f.HP;
                    if (f.function == FishFunction.SplitThree && f.childList.Count == 3)
                    {
                        split[f] = f.childList;
                    }
                }
                seen.UnionWith(looks.Where(l => l.Value()).Select(l => l.Key));
                return effects.All(seen.Contains);
            }, 90);
            // The WaitFor result is ignored, so this assertion names exactly which effects never
            // showed within 90 s.
            Assert.Empty(effects.Except(seen));
        }
    }

    /// <summary>Moves the held finger so that the player reaches the target in the next frame.</summary>
    static void Steer(Play p, ref Vector2 finger, Vector3 target)
    {
        // The world gap is turned into pixels at 100/1.38 px per unit, the inverse of the ratio
        // the drag test measures. For example, a gap of 0.69 units moves the finger 50 px.
        Vector3 gap = target - GameMgr.Instance.player.transform.position;
        finger += new Vector2(gap.x, gap.y) * (100 / 1.38f);
        // finger is passed by ref so each call continues from the last sent position. The
        // invariant format with one optional decimal keeps the command parseable whatever the
        // locale.
        p.Do(FormattableString.Invariant($"move {finger.x:0.#} {finger.y:0.#}"));
    }

    /// <summary>Level 12 drops a support buff at a set time; the player is steered onto it.</summary>
    [Fact]
    public void PickedBuffShowsItsIconAndHelperUntilItsTimeEnds()
    {
        Play p = Playing(12, 19);
        GameBuff buff = null;
        Func<GameBuff> support = () =>
            Play.All<GameBuff>().FirstOrDefault(b => b.enterGame && b.type == BuffType.CallSupportBuff);
        // The buff is captured inside the condition so the steering loop below can follow it. The
        // test waits up to 30 s for it to enter play.
        Assert.True(WaitFor(p, () => (buff = support()) != null, 30));
        Func<bool> icon = () => Play.All<UIBuff>().Any(u => u.isActiveAndEnabled && u.type == BuffType.CallSupportBuff);
        Vector2 finger = new Vector2(360, 300);
        p.Do("touch 360 300");
        // Each poll steers toward the buff's current position until its icon appears, which marks
        // the pickup.
        Assert.True(WaitFor(p, () =>
        {
            Steer(p, ref finger, buff.transform.position);
            return icon();
        }, 10));
        p.Do("release");
        // Nine seconds after pickup the icon and the helper both show. Two seconds later the icon
        // is gone, and three more seconds later the helper has left too.
        p.Wait(9);
        Assert.True(icon() && Visible("HelpPlayer"));
        p.Wait(2);
        Assert.False(icon());
        p.Wait(3);
        Assert.False(Visible("HelpPlayer"));
    }

    /// <summary>A helper that drew the suction gun (seed 7) shows it while it helps and hides it when it leaves.</summary>
    [Fact]
    public void LeavingHelperKeepsItsSuctionGunHidden()
    {
        Play p = Playing(1, 20);
        // The seed is set just before the timer starts, so the helper's weapon draw is repeatable
        // and comes out as the suction gun.
        UnityEngine.Random.InitState(7);
        BuffMgr.Instance.StartCallSupportBuffTimer();
        HelpPlayer helper = BuffMgr.Instance.helpPlayer;
        Assert.Equal(WeaponType.SuckFish, helper.weaponType);
        p.Wait(9);
        Assert.True(helper.suckFishGun.activeSelf);
        // At 11 s the round is still running, so the gun being hidden comes from the helper
        // leaving and not from the round ending.
        p.Wait(2);
        Assert.Equal(GameSate.Gaming, GameMgr.Instance.curState);
        Assert.False(helper.suckFishGun.activeSelf);
    }

    /// <summary>A round started at once after a reset keeps the suction gun shown, the reset's hiding undone.</summary>
    [Fact]
    public void SuctionGunStaysShownWhenARoundStartsRightAfterAReset()
    {
        Play p = Playing(1, 20, g => { g.UnlockSuck = true; g.CurWeaponType = (int)WeaponType.SuckFish; });
        // Going home and starting again in the same frame makes the reset's hiding of the gun and
        // the new round's showing of it happen back to back.
        GameMgr.Instance.GoBackHome();
        UIMgr.Instance.GetHomePanel().ClickStartGame();
        p.Wait(1);
        Assert.True(GameMgr.Instance.player.suckFishGun.activeSelf);
    }

    [Fact]
    public void ProgressBarFallsAndWarningsAndBackgroundChangeOnABossLevel()
    {
        Play p = Level(5, 40);
        // The background and home panel are read before the round starts so they can be compared
        // after it.
        Sprite background = GameMgr.Instance.bgSprender.sprite;
        HomePanel home = Play.Find<HomePanel>();
        p.StartLevel();
        GamePref.Invincible = true;
        Assert.Equal("100%", p.Text("remainText"));
        bool fell = false, many = false, boss = false;
        for (float t = 0; t < 90 && GameMgr.Instance.curState == GameSate.Gaming; t += 0.1f)
        {
            // Over the round the test checks three things: the remaining percentage drops below
            // 50, the many-fish warning fades in, and the boss warning shows its picture and red
            // overlay together.
            fell |= Number(p.Text("remainText").TrimEnd('%')) < 50;
            many |= home.alotOfFish.color.a > 0.5f;
            boss |= home.bigFish.color.a > 0.5f && home.redWarn.color.a > 0.5f;
            p.Wait(0.1f);
        }
        Assert.True(fell && many && boss);
        Assert.Equal("0%", p.Text("remainText"));
        // Winning a boss level swaps the background sprite.
        Assert.NotSame(background, GameMgr.Instance.bgSprender.sprite);
    }

    /// <summary>
    /// Each weapon takes fish HP in whole hits of the fire value times its share (net 1, laser 0.5,
    /// suck gun 1.5), and single hits occur, so the hits have no larger common step.
    /// </summary>
    [Theory]
    [InlineData(0, 10, 1.0)]
    [InlineData(1, 5, 0.5)]
    [InlineData(2, 7, 1.5)]
    public void WeaponsDamageFishByTheFireLevel(int weapon, int fireLvl, double share)
    {
        // Shooting speed level 1 slows the firing, so fish are seen partly damaged rather than
        // killed at once.
        Play p = Playing(1, fireLvl, g => { g.CurWeaponType = weapon; g.SSLvl = 1; });
        double hit = GameDataMgr.GetFireValue() * share;
        List<double> hits = new List<double>();
        WaitFor(p, () =>
        {
            // Each damaged fish's lost HP is divided by one hit. The same fish may be counted
            // again on later polls, which keeps every sample a whole number of hits.
            hits.AddRange(Fish(p).Where(f => f.hp < f.full).Select(f => (f.full - f.hp) / hit));
            return hits.Count > 20;
        }, 30);
        Assert.All(hits, h => Assert.Equal(Math.Round(h), h, 3));
        // Folds the GCD across all hit counts. For example, 2, 4 and 3 give gcd(2,4) = 2, then
        // gcd(2,3) = 1. A result above 1 would mean the damage came in larger steps than a single
        // hit.
        BigInteger step = hits.Select(h => new BigInteger(Math.Round(h))).Aggregate(BigInteger.GreatestCommonDivisor);
        Assert.Equal(BigInteger.One, step);
    }

    /// <summary>The frames between the player's volleys over two seconds, the first gap left out.</summary>
    static IEnumerable<int> VolleyGaps()
    {
        List<int> volleys = new List<int>();
        HashSet<Bullet> before = new HashSet<Bullet>();
        // One hundred frames cover two seconds. A frame counts as a volley when some active bullet
        // appears that was not active in the frame before.
        for (int frame = 0; frame < 100; frame++)
        {
            HeadlessPlayer.Frame();
            HashSet<Bullet> now = Play.All<Bullet>().Where(b => b.gameObject.activeInHierarchy).ToHashSet();
            if (now.Except(before).Any())
            {
                volleys.Add(frame);
            }
            before = now;
        }
        // Pairs the second volley with the third, the third with the fourth, and so on. For
        // example, volleys at frames 3, 11, 19 and 27 give gaps 8 and 8, so the distinct set is
        // {8}.
        return volleys.Skip(1).Zip(volleys.Skip(2), (a, b) => b - a).Distinct();
    }

    /// <summary>
    /// Shooting speed level 4 fires 13 bullets a second in pairs, a volley each 2/13 s, which the
    /// 0.02 s step makes 8 frames; the speed buff's level 14 fires 23 in threes, 3/23 s, 7 frames.
    /// </summary>
    [Fact]
    public void VolleysFollowTheShootingSpeedOfTheSavedAndBuffedLevel()
    {
        Playing(1, 4);
        Assert.Equal(new[] { 8 }, VolleyGaps());
        // Eating the speed buff takes effect at once, so the next two seconds show the buffed gap.
        GameMgr.Instance.player.EatShootSpeedBuff();
        Assert.Equal(new[] { 7 }, VolleyGaps());
    }

    [Fact]
    public void WinningRaisesLevelAndEnergyAndPaysTheRoundOnceOrThreeTimes()
    {
        Play p = Playing(3, 80);
        Assert.Equal(GameSate.Success, p.PlayUntilEnd(90));
        // A win raises the saved level to 4 and leaves energy at 80. Starting the next round below
        // brings it down to 75.
        Assert.Equal(4, GamePref.sInstance.CheckpointLevel);
        Assert.Equal(80, GamePref.sInstance.Energy);
        p.Wait(4);
        double round = GameMgr.Instance.GamingCoin;
        double before = Coin();
        Assert.Equal(round.ToString(), p.Text("rewardCoinText"));
        Assert.Equal((3 * round).ToString(), p.Text("rewardCoin3Text"));
        // A second click on the one-time button must not pay again. Coin rises by exactly one
        // round.
        p.Click("oneTimeButton");
        p.Click("oneTimeButton");
        p.Wait(2);
        Assert.Equal(before + round, Coin());
        Assert.Null(p.Text("rewardCoinText"));
        // Once the reward panel is gone, the home screen's levelText shows 5.
        Assert.Contains("text levelText: 5\n", p.Show());

        p.StartLevel();
        Assert.Equal(75, GamePref.sInstance.Energy);
        Assert.Equal(GameSate.Success, p.PlayUntilEnd(90));
        p.Wait(4);
        round = GameMgr.Instance.GamingCoin;
        before = Coin();
        // The three-time button adds three rounds' coins.
        p.Click("threeTimeButton");
        p.Wait(1.5f);
        Assert.Equal(before + 3 * round, Coin());
    }

    [Fact]
    public void DyingOffersReviveForAnAdAndTheThirdDeathFails()
    {
        // At power 1 and without invincibility, the player dies within a minute.
        Play p = Level(3, 1);
        p.StartLevel();
        // The first two deaths each open the revive panel over home. With an ad ready, reviving
        // resumes the round with a live player.
        for (int death = 1; death <= 2; death++)
        {
            Assert.Equal(GameSate.Fail, p.PlayUntilEnd(60));
            p.Wait(2.5f);
            Assert.Contains("panels: HomePanel, RelivePanel", p.Show());
            p.Click("reliveButton");
            p.Wait(0.5f);
            Assert.Contains("state Gaming", p.Show());
            Assert.DoesNotContain("dead", p.Show());
        }
        // The third death offers no revive and goes straight to the fail screen with its coin
        // reward.
        Assert.Equal(GameSate.Fail, p.PlayUntilEnd(60));
        p.Wait(3);
        Assert.DoesNotContain("RelivePanel", p.Show());
        Assert.NotNull(p.Text("rewardCoinText"));
    }

    /// <summary>Steers the player onto the first fish in play until it dies.</summary>
    static void SteerIntoAFish(Play p)
    {
        Vector2 finger = new Vector2(360, 300);
        p.Do("touch 360 300");
        Assert.True(WaitFor(p, () =>
        {
            // Heads for the first live fish that has entered play, choosing again on each poll
            // because the target can die or move. The loop ends when the round is lost.
            BaseFish fish = Play.All<BaseFish>().FirstOrDefault(f => f.enterGame && !f.death);
            if (fish != null)
            {
                Steer(p, ref finger, fish.transform.position);
            }
            return GameMgr.Instance.curState == GameSate.Fail;
        }, 30));
        p.Do("release");
    }

    /// <summary>
    /// A round lost on level 1 after one revive: home shows one current and one next marker, and
    /// the next round offers its own revives again.
    /// </summary>
    [Fact]
    public void AfterALostRoundHomeKeepsTwoMarkersAndTheNextRoundOffersRevive()
    {
        Play p = Level(1, 1);
        p.StartLevel();
        SteerIntoAFish(p);
        p.Wait(2.5f);
        p.Click("reliveButton");
        SteerIntoAFish(p);
        // After this death the test waits 7.5 s and then collects the reward on the fail screen.
        p.Wait(7.5f);
        p.Click("oneTimeButton");
        p.Wait(2);
        // The home screen must show two level markers: the current one and the next.
        Assert.Equal(2, Play.All<UILvlPrefab>().Count(u => u.gameObject.activeInHierarchy));
        p.StartLevel();
        SteerIntoAFish(p);
        p.Wait(2.5f);
        Assert.Contains("panels: HomePanel, RelivePanel", p.Show());
    }

    [Fact]
    public void ReviveTimeoutOrMissingAdEndsInTheFailScreen()
    {
        // First pass: the ad is ready but revive is never clicked, so the panel runs out. Second
        // pass: revive is clicked with no ad available. Both passes must end on the fail screen.
        foreach (bool adReady in new[] { true, false })
        {
            Play p = Level(3, 1);
            p.StartLevel();
            Assert.Equal(GameSate.Fail, p.PlayUntilEnd(60));
            p.Wait(2.5f);
            Services.RewardedAds.AdReady = adReady;
            if (!adReady)
            {
                p.Click("reliveButton");
            }
            p.Wait(5);
            Assert.DoesNotContain("RelivePanel", p.Show());
            Assert.Contains("state Fail", p.Show());
            Assert.NotNull(p.Text("rewardCoinText"));
        }
    }

    [Fact]
    public void FullLuckBarPaysFiveToTenTimesTheRoundAfterAnAd()
    {
        // A luck value of 8 seeded before the round reads 10 after the win, which fills the bar
        // and shows the lucky button.
        Play p = Playing(3, 80, g => g.LuckyValue = 8);
        Assert.Equal(GameSate.Success, p.PlayUntilEnd(90));
        p.Wait(4.5f);
        double round = GameMgr.Instance.GamingCoin;
        double before = Coin();
        p.Click("luckyButton");
        p.Wait(0.5f);
        // With no ad ready, pressing the panel's button pays nothing and leaves the full bar at
        // 10.
        Services.RewardedAds.AdReady = false;
        p.Click("LuckyPanel/button");
        p.Wait(1);
        Assert.Equal(before, Coin());
        Assert.Equal(10, GamePref.sInstance.LuckyValue);
        Services.RewardedAds.AdReady = true;
        p.Click("LuckyPanel/button");
        p.Wait(6);
        // Once the ad plays, the payout divided by the round's coins must be a whole multiple
        // between 5 and 10. After that the bar is empty and both the lucky panel and the reward
        // screen are closed.
        double times = (Coin() - before) / round;
        Assert.InRange(times, 5, 10);
        Assert.Equal(Math.Round(times), times);
        Assert.Equal(0, GamePref.sInstance.LuckyValue);
        Assert.DoesNotContain("LuckyPanel", p.Show());
        Assert.Null(p.Text("rewardCoinText"));
    }

    [Fact]
    public void VibratesOnFishAndPlayerDeathsOnlyWhileSwitchedOn()
    {
        foreach (bool shock in new[] { true, false })
        {
            Play p = Level(3, 1, g => g.Shock = shock);
            p.StartLevel();
            int fish = FishMgr.Instance.fishList.Count;
            int before = 0;
            // Steps 0.02 s at a time. before is read ahead of each step, so it ends holding the
            // count from before the step in which the round ended.
            for (float t = 0; t < 60 && GameMgr.Instance.curState == GameSate.Gaming; t += 0.02f)
            {
                before = Vibrations(p);
                p.Wait(0.02f);
            }
            // Fish that died are those no longer in fishList. With vibration on, the test expects
            // one vibration per dead fish before the final step and one more for the player's
            // death. With vibration off, it expects none at all.
            int died = fish - FishMgr.Instance.fishList.Count;
            Assert.True(died > 0);
            Assert.Equal(shock ? died : 0, before);
            Assert.Equal(shock ? died + 1 : 0, Vibrations(p));
        }
    }

    [Fact]
    public void RightArrowSkipsALevelAndReloadsTheMainScene()
    {
        Play p = new Play(g => g.FingerStartGame = true);
        GameMgr first = GameMgr.Instance;
        // The debug key raises the saved level from 1 to 2 and reloads the main scene, so GameMgr
        // is a new instance and only the home panel shows.
        p.Do("key RightArrow");
        p.Wait(1);
        Assert.Equal(2, GamePref.sInstance.CheckpointLevel);
        Assert.NotSame(first, GameMgr.Instance);
        Assert.Contains("panels: HomePanel\n", p.Show());
        Assert.Contains("text levelText: 3\n", p.Show());
    }
}
