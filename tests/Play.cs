using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as a player does: through the host's boot and typed commands. Each test boots a
/// fresh player with its own PlayerPrefs file; the engine's state is static, so tests run one at a time.
/// </summary>
public class Play
{
    public readonly string PrefsPath;
    public readonly StringWriter Log = new StringWriter();

    public Play(Action<GamePref> seed = null)
    {
        PrefsPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".txt");
        GamePref.Invincible = false;
        GameDataMgr.firstOpenApp = true;
        Services.RewardedAds.AdReady = true;
        if (seed != null)
        {
            HeadlessPlayer.Reset();
            HeadlessPlayer.PrefsPath = PrefsPath;
            seed(GamePref.sInstance);
            PlayerPrefs.Save();
        }
        Restart();
    }

    /// <summary>Quits and launches again on the same PlayerPrefs file, up to the home screen.</summary>
    public void Restart()
    {
        Boot.Start(PrefsPath, Log);
        Wait(5);
    }

    /// <summary>Runs one typed command and returns what it printed.</summary>
    public string Do(string command)
    {
        StringWriter output = new StringWriter();
        Commands.Run(command, output);
        return output.ToString();
    }

    public void Click(string name)
    {
        Assert.Equal("", Do("click " + name));
    }

    public void Wait(float seconds)
    {
        HeadlessPlayer.RunSeconds(seconds);
    }

    public string Show()
    {
        return Do("show");
    }

    /// <summary>The text shown on the visible object of that name, as `show` prints it.</summary>
    public string Text(string name)
    {
        string prefix = "text " + name + ": ";
        string line = Show().Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(prefix));
        return line == null ? null : line.Substring(prefix.Length);
    }

    public static T Find<T>() where T : Component
    {
        return All<T>().FirstOrDefault();
    }

    public static IEnumerable<T> All<T>() where T : Component
    {
        return HeadlessPlayer.AllGameObjects().Select(go => go.GetComponent<T>()).Where(c => c != null);
    }

    /// <summary>Starts the current level from the home screen with the start button.</summary>
    public void StartLevel()
    {
        Click("maskButton");
        Wait(1);
    }

    /// <summary>Keeps the game running until the state leaves Gaming, or the time runs out.</summary>
    public GameSate PlayUntilEnd(float maxSeconds = 300)
    {
        for (float t = 0; t < maxSeconds && GameMgr.Instance.curState == GameSate.Gaming; t += 1)
        {
            Wait(1);
        }
        return GameMgr.Instance.curState;
    }
}
