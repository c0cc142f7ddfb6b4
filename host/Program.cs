/*
 * Drives the game without a window. Main picks the PlayerPrefs file, and Boot.Start resets
 * HeadlessPlayer, registers the prefabs and scene builders and loads "loading". Each line from
 * standard input then goes to Commands.Run. Run turns the words into HeadlessPlayer input calls
 * (button clicks by name, touches, keys, waits) or into a text dump of the screen, and it reports
 * on one line any command it cannot carry out. End of input counts as quit, so HeadlessPlayer.Quit
 * runs either way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: boots the stand-in player, then runs one typed command per line from standard input.
/// GAME_PREFS gives the PlayerPrefs file (default ./game-prefs.txt); the game's log goes to
/// standard error.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = Environment.GetEnvironmentVariable("GAME_PREFS");
        // An unset GAME_PREFS and an empty one both fall back to a relative file name, which
        // resolves against the current directory.
        if (string.IsNullOrEmpty(prefs))
        {
            prefs = "game-prefs.txt";
        }
        Boot.Start(prefs, Console.Error);

        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            // Run returns false only for quit, which has already called HeadlessPlayer.Quit, so
            // returning here skips the second quit below.
            if (!Commands.Run(line, Console.Out))
            {
                return 0;
            }
        }
        // Reached only when input ends without a quit line; quit still runs here. The exit code is
        // 0 on both paths.
        Commands.Run("quit", Console.Out);
        return 0;
    }
}

/// <summary>What the Unity player does before the first scene runs.</summary>
public static class Boot
{
    public static void Start(string prefsPath, TextWriter log)
    {
        HeadlessPlayer.Reset();
        HeadlessPlayer.Log = log;
        HeadlessPlayer.SetScreen(Scenes.ScreenWidth, Scenes.ScreenHeight);
        HeadlessPlayer.PrefsPath = prefsPath;
        // Scenes.Register maps "loading" to BuildLoading, so registration has to come before
        // LoadScene asks for that name.
        Prefabs.Register();
        Scenes.Register();
        SceneManager.LoadScene("loading");
        HeadlessPlayer.Frame();
    }
}

/// <summary>
/// The typed commands. Run returns false after quit. A command that cannot be carried out prints why
/// on one line; nothing else is printed except by show.
/// </summary>
public static class Commands
{
    const string Usage = "commands: click NAME | touch X Y | move X Y | release | key NAME | wait SECONDS | show | quit";

    public static bool Run(string line, TextWriter output)
    {
        // A null separator array splits on any whitespace and drops empty entries, so extra spaces
        // or tabs are ignored, and a blank line does nothing and keeps the loop going.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        // Only the command word is lowercased; names, key names and numbers reach their handlers
        // as typed.
        string command = words[0].ToLowerInvariant();
        try
        {
            switch (command)
            {
                case "click":
                    if (words.Length != 2)
                    {
                        output.WriteLine("usage: click NAME or click ANCESTOR/NAME");
                        break;
                    }
                    Click(words[1], output);
                    break;
                case "touch":
                case "move":
                    float x, y;
                    if (words.Length != 3 || !TryNumber(words[1], out x) || !TryNumber(words[2], out y))
                    {
                        output.WriteLine("usage: " + command + " X Y (screen pixels, origin bottom-left)");
                        break;
                    }
                    if (command == "touch")
                    {
                        HeadlessPlayer.TouchDown(x, y);
                    }
                    else
                    {
                        HeadlessPlayer.TouchMove(x, y);
                    }
                    break;
                case "release":
                    HeadlessPlayer.TouchUp();
                    break;
                case "key":
                    KeyCode key;
                    // Parsing ignores case, so "rightarrow" and "RightArrow" give the same
                    // KeyCode.
                    if (words.Length != 2 || !Enum.TryParse(words[1], true, out key))
                    {
                        output.WriteLine("unknown key '" + (words.Length > 1 ? words[1] : "") + "' (use a KeyCode name such as RightArrow)");
                        break;
                    }
                    HeadlessPlayer.PressKey(key);
                    break;
                case "wait":
                    float seconds;
                    // Zero is accepted; a negative, NaN or infinite value is refused before
                    // RunSeconds is called.
                    if (words.Length != 2 || !TryNumber(words[1], out seconds) || seconds < 0)
                    {
                        output.WriteLine("usage: wait SECONDS (game time, not negative)");
                        break;
                    }
                    HeadlessPlayer.RunSeconds(seconds);
                    break;
                case "show":
                    Show(output);
                    break;
                case "quit":
                    HeadlessPlayer.Quit();
                    return false;
                default:
                    output.WriteLine("unknown command '" + words[0] + "'; " + Usage);
                    break;
            }
        }
        catch (Exception e)
        {
            // Any exception from a command becomes one line naming the command and the exception
            // type, with the message's newlines turned into spaces, and Run still returns true.
            output.WriteLine(command + " failed: " + e.GetType().Name + ": " + e.Message.Replace('\n', ' '));
        }
        return true;
    }

    static bool TryNumber(string text, out float value)
    {
        // The invariant culture makes "0.5" parse under any machine locale and makes "0,5" fail.
        // NaN and infinities are refused, so positions and durations stay finite.
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
            && !float.IsNaN(value) && !float.IsInfinity(value);
    }

    /// <summary>An object's name without the "(Clone)" Instantiate adds.</summary>
    static string Plain(GameObject go)
    {
        string name = go.name;
        // This loops because a copy of a copy carries the suffix twice: "Fish(Clone)(Clone)"
        // becomes "Fish(Clone)" and then "Fish", and TrimEnd drops the space in "Fish (Clone)".
        while (name.EndsWith("(Clone)"))
        {
            name = name.Substring(0, name.Length - "(Clone)".Length).TrimEnd();
        }
        return name;
    }

    static string PathOf(GameObject go)
    {
        string path = Plain(go);
        // Walks up to the root, putting each parent's plain name in front, e.g.
        // "Canvas/pop/Button".
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = Plain(t.gameObject) + "/" + path;
        }
        return path;
    }

    /// <summary>True when the path's leading names are ancestors of go, outermost first.</summary>
    static bool AncestorsMatch(GameObject go, string[] path)
    {
        // i starts at the name just before the object's own. A one-name path starts at -1 and so
        // matches any object.
        int i = path.Length - 2;
        for (Transform t = go.transform.parent; t != null && i >= 0; t = t.parent)
        {
            // Ancestors that don't match are passed over, so the names need not be direct parents.
            // For "Menu/Play", with Play under Panel under Menu, Panel is skipped, Menu matches, i
            // goes from 0 to -1, and the result is true. The names must still appear from outer to
            // inner.
            if (Plain(t.gameObject) == path[i])
            {
                i--;
            }
        }
        return i < 0;
    }

    static void Click(string name, TextWriter output)
    {
        // Empty segments are dropped, so "a//b" acts as "a/b" and "/b" as "b"; "/" alone leaves
        // nothing and gets the usage line.
        string[] path = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        if (path.Length == 0)
        {
            output.WriteLine("usage: click NAME or click ANCESTOR/NAME");
            return;
        }
        string last = path[path.Length - 1];
        int named = 0;
        int withButton = 0;
        List<GameObject> visible = new List<GameObject>();
        foreach (GameObject go in HeadlessPlayer.AllGameObjects())
        {
            if (Plain(go) != last || !AncestorsMatch(go, path))
            {
                continue;
            }
            // The three counts let the report name the first filter that failed: no object with
            // that name, none of those with a Button, or none active in the hierarchy.
            named++;
            if (go.GetComponent<Button>() == null)
            {
                continue;
            }
            withButton++;
            if (go.activeInHierarchy)
            {
                visible.Add(go);
            }
        }
        if (named == 0)
        {
            output.WriteLine("no object named " + name);
            return;
        }
        if (withButton == 0)
        {
            output.WriteLine(name + " has no button");
            return;
        }
        if (visible.Count == 0)
        {
            output.WriteLine(name + " is not visible (inactive)");
            return;
        }
        // A click goes only to exactly one active button. With two or more, each one's full path
        // is listed so the next click can name an ancestor that tells them apart.
        if (visible.Count > 1)
        {
            List<string> paths = new List<string>();
            foreach (GameObject go in visible)
            {
                paths.Add(PathOf(go));
            }
            output.WriteLine(visible.Count + " visible buttons named " + name + "; name an ancestor too: " + string.Join(", ", paths));
            return;
        }
        if (!HeadlessPlayer.Click(visible[0]))
        {
            output.WriteLine(name + " does not respond (button disabled or not interactable)");
        }
    }

    static string Pos(Transform t)
    {
        // Only world x and y are printed, to two decimals, as in "(1.50, -2.00)"; z is left out.
        Vector3 p = t.position;
        return "(" + p.x.ToString("0.00", CultureInfo.InvariantCulture) + ", "
            + p.y.ToString("0.00", CultureInfo.InvariantCulture) + ")";
    }

    static string Number(double value)
    {
        // Up to two decimals with trailing zeros dropped: 10 prints as "10", 3.5 as "3.5" and
        // 2.456 as "2.46".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    /// <summary>Prints, in text, what the screen shows.</summary>
    static void Show(TextWriter output)
    {
        // The whole dump is built here and written once at the end, so if a lookup throws
        // part-way, only Run's one-line failure message appears.
        StringBuilder text = new StringBuilder();
        text.Append("time ").Append(Time.time.ToString("0.00", CultureInfo.InvariantCulture))
            .Append(" s, scene ").Append(SceneManager.GetActiveScene().name).Append('\n');

        foreach (GameObject go in HeadlessPlayer.AllGameObjects())
        {
            // Each active object holding a GameStoveAI with a bar adds one line; a fillAmount of
            // 0.456 prints as 46%.
            RENLAVO.GameStoveAI stove = go.GetComponent<RENLAVO.GameStoveAI>();
            if (stove != null && stove.mProgressBar != null && go.activeInHierarchy)
            {
                Image bar = stove.mProgressBar.GetComponent<Image>();
                text.Append("loading bar ").Append(Mathf.RoundToInt(bar.fillAmount * 100)).Append("%\n");
            }
        }

        if (UIMgr.Instance != null)
        {
            List<string> panels = new List<string>();
            foreach (KeyValuePair<PanelName, BasePanel> pair in UIMgr.Instance.panelDict)
            {
                // Null entries and inactive panels are left out. An active panel whose CanvasGroup
                // alpha is below 0.01 is still listed but marked faded out.
                if (pair.Value == null || !pair.Value.gameObject.activeInHierarchy)
                {
                    continue;
                }
                CanvasGroup group = pair.Value.GetComponent<CanvasGroup>();
                panels.Add(pair.Key + (group != null && group.alpha < 0.01f ? " (faded out)" : ""));
            }
            text.Append("panels: ").Append(panels.Count == 0 ? "none" : string.Join(", ", panels)).Append('\n');
        }

        foreach (GameObject go in HeadlessPlayer.AllGameObjects())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            // An object with both a Text and a TextMeshPro prints two lines; disabled components
            // and inactive objects print none.
            Text uiText = go.GetComponent<Text>();
            if (uiText != null && uiText.enabled)
            {
                text.Append("text ").Append(Plain(go)).Append(": ").Append(OneLine(uiText.text)).Append('\n');
            }
            TextMeshPro tmp = go.GetComponent<TextMeshPro>();
            if (tmp != null && tmp.enabled)
            {
                text.Append("text ").Append(Plain(go)).Append(": ").Append(OneLine(tmp.text)).Append('\n');
            }
        }

        if (GameMgr.Instance != null)
        {
            GamePlayer player = GameMgr.Instance.player;
            text.Append("state ").Append(GameMgr.Instance.curState).Append('\n');
            if (player != null)
            {
                text.Append("player ").Append(Pos(player.transform));
                // The player counts as dead when its death flag is set or its object is inactive
                // in the hierarchy.
                if (player.death || !player.gameObject.activeInHierarchy)
                {
                    text.Append(" dead");
                }
                text.Append('\n');
            }
        }

        foreach (GameObject go in HeadlessPlayer.AllGameObjects())
        {
            BaseFish fish = go.GetComponent<BaseFish>();
            // Dead or inactive fish are skipped; each of the rest prints its name, size, position
            // and HP over constHp.
            if (fish == null || !go.activeInHierarchy || fish.death)
            {
                continue;
            }
            text.Append("fish ").Append(fish.name).Append(' ').Append(fish.size).Append(' ')
                .Append(Pos(fish.transform)).Append(" hp ").Append(Number(fish.HP))
                .Append('/').Append(Number(fish.constHp)).Append('\n');
        }
        output.Write(text.ToString());
    }

    static string OneLine(string s)
    {
        // Null becomes empty, carriage returns are dropped and line feeds become spaces, so each
        // text stays on one output line.
        return s == null ? "" : s.Replace("\r", "").Replace('\n', ' ');
    }
}
