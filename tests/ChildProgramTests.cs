/*
 * Starts the program assembly as a separate mono process and drives it only through files and
 * xdotool. Environment variables point its receiver at a feed file and a log file and select short
 * reports. The test checks the three-step hello, then appends a report that opens the stray-light
 * notice and clicks inside it. It expects the process to exit after unregistering its hotkeys. The
 * finally block kills the child if it is still running, so a failed assertion does not leave it
 * behind.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace SP6.Tests
{
    /// <summary>The program started as its own process, as README says.</summary>
    public class ChildProgramTests
    {
        private readonly string folder = Sp6Program.Instance.Folder;

        [Fact]
        public void ShortReports_TakeTheThreeStepHello_AndPreviewExitEndsTheProgram()
        {
            string feed = Path.Combine(folder, "child-pen"), log = Path.Combine(folder, "child-log");
            // The feed must exist and be empty before start; lines appended later are read by the
            // child as receiver input.
            File.WriteAllText(feed, "");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(SP3connector.SP6).Assembly.Location + "\"");
            start.UseShellExecute = false;
            start.EnvironmentVariables["SP6_DONGLE"] = feed;
            start.EnvironmentVariables["SP6_DONGLE_LOG"] = log;
            start.EnvironmentVariables["SP6_DONGLE_REPORT"] = "11";
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process child = Process.Start(start);
            try
            {
                Func<string[]> lines = () => File.Exists(log) ? File.ReadAllLines(log) : new string[0];
                Sp6Program.Wait(() => lines().Any(l => l.StartsWith("write 00 57 57")), "the hello steps", 15000);
                // Distinct keeps one entry per step, since a step may repeat; substring(6,8) of
                // "write 00 48 01 ..." is "00 48 01".
                Assert.Equal(new[] { "00 48 00", "00 48 01", "00 48 02" }, lines().Where(l => l.StartsWith("write 00 48")).Select(l => l.Substring(6, 8)).Distinct());

                File.AppendAllText(feed, "00 73\n");
                string window = "";
                // The assignment inside the condition keeps the last xdotool output; search may
                // list several ids, so only the first line is used.
                Sp6Program.Wait(() => (window = Run("search --onlyvisible --pid " + child.Id + " --name \"" + Sp6Program.Text("Menu_PreWindow") + "\"")).Length > 0, "the stray-light notice", 10000);
                // The click position is relative to the notice window found above.
                Run("mousemove --window " + window.Split('\n')[0] + " 679 490 click 1");
                Assert.True(child.WaitForExit(5000), "the program ends");
                Assert.Equal(new[] { "hotkey unregister 101", "hotkey unregister 102", "hotkey unregister 103" }, lines().Where(l => l.StartsWith("hotkey unregister")));
                Assert.StartsWith("write 00 53 00 00 00", lines().Last(l => l.StartsWith("write")));
            }
            finally
            {
                if (!child.HasExited)
                    child.Kill();
            }
        }

        /// <summary>
        /// Returns xdotool's trimmed standard output.
        /// </summary>
        private static string Run(string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("xdotool", arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                // ReadToEnd comes before WaitForExit so a full output pipe cannot stall the child.
                string output = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit();
                return output;
            }
        }
    }
}
