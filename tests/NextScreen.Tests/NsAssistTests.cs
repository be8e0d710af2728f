/*
 * Runs NsAssist.exe under Mono and judges it by its log file and by the X windows it handles,
 * driving and reading them with xdotool, xwininfo and xmessage. Tests that need a window manager
 * and a tray start their own Xvfb display through Desktop. Desktop points DISPLAY at that display
 * while in use and restores it afterwards. The last test writes through NsLog directly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using Ralvanex.NextScreen;
using Ralvanex.Utilites.NsAssist;
using Xunit;

namespace NextScreen.Tests
{
    /// <summary>NsAssist.exe started as the README starts it, its windows watched on the X server.</summary>
    public class NsAssistTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty data folder.
        /// Run's assembly attribute turns off parallel runs, which the shared XDG_DATA_HOME
        /// variable requires.
        /// </summary>
        readonly string home = Run.NewDataHome();

        string Log
        {
            get
            {
                // The Data folder that Config places under local application data, plus
                // Log/NsAssist. An absent file reads as empty, so polling can start before
                // NsAssist has written anything.
                string path = Path.Combine(home, "Ralvanex", "NextScreen", "Data", "Log", "NsAssist", "NsAssistLog.txt");
                return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
            }
        }

        Process StartNsAssist()
        {
            Process p = Run.Mono("NsAssist.exe");
            Assert.True(Run.Until(() => Log.Contains("起動しました")));
            return p;
        }

        static Process ShowErrorDialog()
        {
            // An xmessage window with the viewer's title, for NsAssist to close or hide.
            return Process.Start("xmessage", "-title \"NextScreen Viewer\" error");
        }

        [Fact]
        public void StartRemovesAStaleQuitAndQuitsWhenAnotherProgramAsks()
        {
            // Called with no NsAssist running, it leaves a quit request behind. The new process
            // must delete that request and keep running for at least a second.
            Assert.True(MainForm.QuitNsAssistByControlFile());
            using (Process p = StartNsAssist())
            {
                Assert.False(File.Exists(MainForm.GetControlFilePath()));
                Assert.False(p.WaitForExit(1000));

                // A fresh request must end the process within 20 seconds, and the log must record
                // the end.
                Assert.True(MainForm.QuitNsAssistByControlFile());
                Assert.True(p.WaitForExit(20000));
                Assert.Contains("終了しました", Log);
            }
        }

        [Fact]
        public void ErrorDialogIsKilledWithoutNsViewerAndHiddenWhileNsViewerRuns()
        {
            // A copy of /bin/sleep named NsViewer gives a process of that name for 60 seconds.
            string viewer = Path.Combine(home, "NsViewer");
            File.Copy("/bin/sleep", viewer);
            using (new Desktop()) // a window manager puts the dialog inside its frame
            using (Process p = StartNsAssist())
            using (Process dialog = ShowErrorDialog())
            {
                Process nsViewer = null, hidden = null;
                try
                {
                    // With no NsViewer process running, the dialog must be closed (its process
                    // exits) and the closing logged.
                    Assert.True(dialog.WaitForExit(20000));
                    Assert.True(Run.Until(() => Log.Contains("スレッドエラーウィンドウを閉じました")));

                    // While NsViewer runs, a new dialog must be hidden instead. xwininfo must
                    // report it unmapped while its process stays alive.
                    nsViewer = Process.Start(viewer, "60");
                    Assert.True(Run.Until(() => Process.GetProcessesByName("NsViewer").Length > 0));
                    hidden = ShowErrorDialog();
                    Assert.True(Run.Until(() => Log.Contains("修復しました")));
                    Assert.Contains("IsUnMapped", Run.Tool("xwininfo", "-name \"NextScreen Viewer\""));
                    Assert.False(hidden.HasExited);

                    // On quitting, NsAssist closes the dialogs that remain.
                    MainForm.QuitNsAssistByControlFile();
                    Assert.True(hidden.WaitForExit(20000));
                    Assert.True(p.WaitForExit(20000));
                }
                finally
                {
                    // Kills whatever is still running, whichever assertion failed. nsViewer and
                    // hidden are still null if the test stopped before starting them.
                    foreach (Process left in new[] { p, dialog, nsViewer, hidden })
                    {
                        if (left != null && !left.HasExited) { left.Kill(); }
                    }
                }
            }
        }

        /// <summary>On a desktop: X minimizes, the tray shows the window, the 終了 button and the tray's 終了 quit.</summary>
        [Fact]
        public void XMinimizesTheTrayShowsAndEveryQuitEndsTheProgram()
        {
            using (new Desktop())
            {
                using (Process p = StartAndSettle())
                {
                    // Geometry gives the client area's absolute corner, so the title bar lies
                    // above window[1]. For a window at x 100, y 50 and width 300, the X button is
                    // clicked at 390, 39.
                    int[] window = Geometry(); // x, y, width, height
                    Click(1, window[0] + window[2] - 10, window[1] - 11); // X
                    Assert.True(Run.Until(() => MapState.Contains("IsUnMapped")));
                    Assert.False(p.HasExited);

                    // Desktop places trayer at the top edge, right-aligned and 120 by 32 pixels,
                    // so on the 1024-pixel display it spans x 904 to 1024. The icon is
                    // right-clicked inside that area, and the menu items are fixed offsets from
                    // it.
                    Click(3, 1010, 13); // the tray icon
                    Click(1, 915, 27); // 表示する
                    Assert.True(Run.Until(() => MapState.Contains("IsViewable")));
                    window = Geometry(); // 表示する re-creates the window, which the window manager may place anew
                    // The 終了 button is clicked at the middle of the width and 70 percent of the
                    // height; with a height of 200, that is 140 pixels below the top.
                    Click(1, window[0] + window[2] / 2, window[1] + window[3] * 7 / 10); // the 終了 button
                    AssertQuits(p);
                }
                // A second run quits from the tray menu alone.
                using (Process p = StartAndSettle())
                {
                    Click(3, 1010, 13);
                    Click(1, 900, 89); // 終了
                    AssertQuits(p);
                }
            }
        }

        /// <summary>Mono re-creates the window on its first Deactivate: a user acts once the desktop has settled.</summary>
        Process StartAndSettle()
        {
            Process p = StartNsAssist();
            Assert.True(Run.Until(() => MapState.Contains("IsViewable")));
            Thread.Sleep(2000);
            return p;
        }

        string MapState
        {
            get { return Run.Tool("xwininfo", "-name NsAssist"); }
        }

        int[] Geometry()
        {
            // Picks four xwininfo lines by their labels and parses the text after the colon. For
            // "Absolute upper-left X:  100", int.Parse accepts the leading spaces. A missing label
            // throws.
            string[] lines = MapState.Split('\n');
            return Array.ConvertAll(new[] { "Absolute upper-left X:", "Absolute upper-left Y:", "Width:", "Height:" },
                name => int.Parse(Array.Find(lines, line => line.Trim().StartsWith(name)).Split(':')[1]));
        }

        static void Click(int button, int x, int y)
        {
            Run.Tool("xdotool", "mousemove " + x + " " + y + " click " + button);
            // The pause gives the menu or window time to respond before the next step.
            Thread.Sleep(1000);
        }

        void AssertQuits(Process p)
        {
            Assert.True(p.WaitForExit(20000));
            Assert.Equal(0, p.ExitCode);
            // The log is trimmed first so that a trailing newline does not leave an empty last
            // line. TrimEnd on the line before the last removes a possible carriage return.
            string[] lines = Log.TrimEnd().Split('\n');
            Assert.EndsWith("ユーザーが終了を選択しました。", lines[lines.Length - 2].TrimEnd());
            Assert.EndsWith("終了しました。", lines[lines.Length - 1]);
        }

        /// <summary>Xvfb with openbox (window manager) and trayer (system tray), DISPLAY pointed at it while in use.</summary>
        sealed class Desktop : IDisposable
        {
            /// <summary>
            /// The value before the test, restored by Dispose.
            /// </summary>
            readonly string display = Environment.GetEnvironmentVariable("DISPLAY");
            readonly List<Process> programs = new List<Process>();

            public Desktop()
            {
                try
                {
                    // -displayfd 1 makes Xvfb print the display number it chose on standard
                    // output. The next line reads that number into DISPLAY.
                    var xvfb = new ProcessStartInfo("Xvfb", "-displayfd 1 -screen 0 1024x768x24") { UseShellExecute = false, RedirectStandardOutput = true };
                    programs.Add(Process.Start(xvfb));
                    Environment.SetEnvironmentVariable("DISPLAY", ":" + Run.Line(programs[0]));
                    programs.Add(Process.Start("openbox"));
                    // Waits for openbox's and trayer's windows on the root window, so no test
                    // clicks before they exist.
                    Assert.True(Run.Until(() => Run.Tool("xwininfo", "-root -children").Contains("\"Openbox\"")));
                    programs.Add(Process.Start("trayer", "--edge top --align right --widthtype pixel --width 120 --height 32"));
                    Assert.True(Run.Until(() => Run.Tool("xwininfo", "-root -tree").Contains("\"Trayer\"")));
                }
                catch
                {
                    Dispose(); // the later tests keep their own display
                    throw;
                }
            }

            public void Dispose()
            {
                // Kills Xvfb, openbox and trayer in the order started, then restores DISPLAY, even
                // after a failure partway through the constructor.
                programs.ForEach(p => { if (!p.HasExited) { p.Kill(); } });
                Environment.SetEnvironmentVariable("DISPLAY", display);
            }
        }

        [Fact]
        public void LogOlderThanItsDaysStartsAfresh()
        {
            // With days 30, setting the file time 31 days back must make the third Write replace
            // both earlier lines.
            string path = Path.Combine(home, "Log", "test.txt");
            var log = new NsLog(path, 30);
            log.Write(NsLog.Types.Warning, "first");
            log.Write(NsLog.Types.Error, "second");
            Assert.Equal(2, File.ReadAllLines(path).Length);

            File.SetLastWriteTime(path, DateTime.Now.AddDays(-31));
            log.Write(NsLog.Types.Fatal, "third");
            string[] lines = File.ReadAllLines(path);
            Assert.Single(lines);
            Assert.Contains("Fatal", lines[0]);
            Assert.EndsWith("third", lines[0]);
        }
    }
}
