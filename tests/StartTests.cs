/*
 * Runs the Host program as its own dotnet process from the test assembly's folder, types commands
 * into its input and checks the printed screens.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

public class StartTests
{
    /// <summary>The start as a player runs it: the host program on typed commands, fresh progress.</summary>
    [Fact]
    public void HostShowsLoadingThenHomeScreenValues()
    {
        string dir = Path.GetDirectoryName(typeof(Boot).Assembly.Location);
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(dir, "Host.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        // A temp file name is taken then deleted, so GAME_PREFS points at a path with no saved
        // progress.
        info.Environment["GAME_PREFS"] = Path.GetTempFileName();
        File.Delete(info.Environment["GAME_PREFS"]);
        using (Process host = Process.Start(info))
        {
            // Draining standard error asynchronously keeps the child from stalling on a full pipe
            // while output is read to its end.
            host.ErrorDataReceived += (s, e) => { };
            host.BeginErrorReadLine();
            host.StandardInput.Write("wait 1\nshow\nwait 4\nshow\nquit\n");
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            Assert.True(host.WaitForExit(60000));
            // Index 1 holds the screen after wait 1, index 2 the one after the further wait 4.
            string[] screens = output.Split("time ");
            Assert.Contains("scene loading", screens[1]);
            // The bar must read 1% to 99%.
            Assert.Matches(@"loading bar [1-9]\d?%", screens[1]);
            Assert.Contains("scene main", screens[2]);
            Assert.Contains("panels: HomePanel", screens[2]);
            Assert.Contains("text coinText: 100\n", screens[2]);
            Assert.Contains("text energyText: 80\n", screens[2]);
            Assert.Contains("text levelText: 1\n", screens[2]);
            Assert.Contains("text levelText: 2\n", screens[2]);
        }
    }
}
