using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Ralvanex.NextScreen;
using Ralvanex.Utilites.NsAssist;
using Xunit;

namespace NextScreen.Tests
{
    /// <summary>Jobs 3 to 6: NsAssist.exe started as the README starts it, its windows watched on the X server.</summary>
    public class NsAssistTests
    {
        readonly string home = Run.NewDataHome();

        string Log
        {
            get
            {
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
            return Process.Start("xmessage", "-title \"NextScreen Viewer\" error");
        }

        [Fact]
        public void StartRemovesAStaleQuitAndQuitsWhenAnotherProgramAsks()
        {
            Assert.True(MainForm.QuitNsAssistByControlFile());
            using (Process p = StartNsAssist())
            {
                Assert.False(File.Exists(MainForm.GetControlFilePath()));
                Assert.False(p.WaitForExit(1000));

                Assert.True(MainForm.QuitNsAssistByControlFile());
                Assert.True(p.WaitForExit(20000));
                Assert.Contains("終了しました", Log);
            }
        }

        [Fact]
        public void ErrorDialogIsKilledWithoutNsViewerAndHiddenWhileNsViewerRuns()
        {
            string viewer = Path.Combine(home, "NsViewer");
            File.Copy("/bin/sleep", viewer);
            using (Process p = StartNsAssist())
            using (Process dialog = ShowErrorDialog())
            {
                Process nsViewer = null, hidden = null;
                try
                {
                    Assert.True(dialog.WaitForExit(20000));
                    Assert.Contains("スレッドエラーウィンドウを閉じました", Log);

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
                    foreach (Process left in new[] { p, dialog, nsViewer, hidden })
                    {
                        if (left != null && !left.HasExited) { left.Kill(); }
                    }
                }
            }
        }

        [Fact]
        public void XButtonDoesNotCloseAndQuitMenuQuits()
        {
            var form = new MainForm();
            form.Show();
            form.Close(); // Without a window manager the window stays in view: it is only not closed.
            Assert.False(form.IsDisposed);
            Assert.True(form.Visible);

            Invoke(form, "ToolStripMenuItem_Quit_Click");
            Assert.True(form.IsDisposed);
            Assert.Contains("ユーザーが終了を選択しました。", Log);
            Assert.Contains("終了しました。", Log);
        }

        static void Invoke(Form form, string handler)
        {
            typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void LogOlderThanItsDaysStartsAfresh()
        {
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
