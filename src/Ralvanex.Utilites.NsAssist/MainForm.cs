/*
 * Runs as a single-instance tray helper that checks every 100 ms for a window titled "NextScreen
 * Viewer" and removes it. When no NsViewer process is running, it kills the process that owns the
 * window; otherwise it hides the window. Each check also reads a control file under local
 * application data. A first line of "quit" there triggers the same shutdown as the Quit button and
 * menu item: it kills the process behind each remaining matching window and then disposes the
 * form. Closing a restored window only minimizes it, and the control file is deleted at startup
 * and on dispose.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using Ralvanex.NextScreen.NextScreenViewer;
using Ralvanex.NextScreen;

namespace Ralvanex.Utilites.NsAssist
{
    public partial class MainForm : Form
    {
        private const string ProductName = "NsAssist";
        private const string ProductGroup = "NextScreen";
        private const string Manufacturer = "Ralvanex";

        /// <summary>
        /// Both stay null when loading the config or creating the log throws in the constructor, so
        /// every log write below checks for null and the helper runs without logging.
        /// </summary>
        private Config appConfig = null;
        private NsLog log = null;

        public class Command
        {
            /// <summary>
            /// Compared exactly and case-sensitively against the first line of the control file.
            /// </summary>
            public const string Quit = "quit";
        }

        public MainForm()
        {
            InitializeComponent();

            // The log lives under the configured data directory; any failure here leaves both
            // fields null instead of stopping startup.
            try {
                appConfig = new Config();
                appConfig.GetConfigAll();

                string path = appConfig.DataDir + @"\Log\NsAssist\NsAssistLog.txt";
                log = new NsLog(path, 30);
            }
            catch {
                appConfig = null;
                log = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Runs before the disposing check, so every Dispose call removes the control file and
            // a consumed quit command cannot end a later run.
            RemoveControlFile();

            if (disposing && (components != null))
            {
                components.Dispose();
                notifyIcon1.Dispose();// Monoでは NotifyIcon がコンテナに入らないため
            }
            base.Dispose(disposing);
        }

        [STAThread]
        static void Main()
        {
            // 多重起動防止
            Mutex mutex = new Mutex(false, ProductName);

            // With a zero timeout, a second instance finds the named mutex already held and
            // returns at once without showing a form; only the owning instance releases it, after
            // Run returns.
            if (mutex.WaitOne(0, false))
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());
                mutex.ReleaseMutex();
            }

            mutex.Close();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            if (timer1.Enabled) { return; }// Monoではウィンドウの再作成ごとに Load が呼ばれるため

            // Clears any leftover command first; otherwise a quit written for an earlier run would
            // end this one on the first tick.
            RemoveControlFile();

            if (log != null) {
                log.Write(NsLog.Types.Information, "起動しました。");
            }

            // Polling starts at 100 ms, and the form then drops to a minimized state with no
            // taskbar button, so only the tray icon remains.
            timer1.Interval = 100;
            timer1.Start();

            this.WindowState = FormWindowState.Minimized;
            this.ShowInTaskbar = false;
        }

        private void FindSetupErrorWindow(object sender, EventArgs e)
        {
            // The timer stays stopped for the whole tick so the 50 ms sleep and the kill cannot
            // overlap another tick. It restarts only at the end, and the quit path returns without
            // restarting it.
            timer1.Stop();

            if (IsQuitByContorlFile() == true) {
                MainForm_Dispose(sender, e);
                return;
            }

            // Matched by window class and exact caption; a zero handle means no such window, and
            // the tick only restarts the timer.
            IntPtr hWnd = WinUser.FindWindow("#32770", "NextScreen Viewer");

            if (hWnd != IntPtr.Zero)
            {
                bool isKillAttempted = false;

                try
                {
                    Process[] ps = Process.GetProcessesByName("NsViewer");
                    // The kill branch runs only when no NsViewer process exists, and then the
                    // window's owning process is killed. While NsViewer is running,
                    // isKillAttempted stays false and the window is hidden instead.
                    if (ps.Length < 1)
                    {
                        isKillAttempted = true;

                        IntPtr pId = IntPtr.Zero;
                        WinUser.GetWindowThreadProcessId(hWnd, ref pId);

                        if (log != null) {
                            log.Write(NsLog.Types.Warning, "NextScreenのスレッドエラーを検知しました。");
                        }

                        try {
                            Process process = Process.GetProcessById(pId.ToInt32());
                            process.Kill();

                            if (log != null) {
                                log.Write(NsLog.Types.Warning, "スレッドエラーウィンドウを閉じました。");
                            }
                        }
                        catch {
                            if (log != null) {
                                log.Write(NsLog.Types.Error, "スレッドエラーウィンドウを閉じることに失敗しました。");
                            }
                        }

                    }
                }
                catch (Exception err)
                {
                    if (log != null) {
                        log.Write(NsLog.Types.Fatal, "エラーが発生しました。" + err.Message);
                    }
                    // An exception outside the inner kill try resets the flag, so the window still
                    // gets the hide attempt below.
                    isKillAttempted = false;
                }

                if (isKillAttempted == false)
                {
                    Thread.Sleep(50);

                    // A window that is already hidden is left alone and nothing is logged.
                    if (WinUser.IsWindowVisible(hWnd) == true)
                    {
                        if (log != null) {
                            log.Write(NsLog.Types.Warning, "NextScreenのスレッドエラーを検知しました。");
                        }

                        WinUser.ShowWindow(hWnd, (int)WinUser.WindowShowStyle.Hide);

                        if (log != null) {
                            log.Write(NsLog.Types.Warning, "NextScreenのスレッドエラーを修復しました。");
                        }
                    }
                }
            }

            timer1.Start();
        }

        private void button_Close_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
            this.ShowInTaskbar = true;

            if (log != null)
            {
                log.Write(NsLog.Types.Information, "ユーザーが終了を選択しました。");
            }

            MainForm_Dispose(sender, e);
        }

        private void ToolStripMenuItem_Quit_Click(object sender, EventArgs e)
        {
            if (log != null)
            {
                log.Write(NsLog.Types.Information, "ユーザーが終了を選択しました。");
            }

            MainForm_Dispose(sender, e);
        }

        private void MainForm_Closing(object sender, FormClosingEventArgs e)
        {
            // A form that is minimized or hidden takes the full shutdown path; a visible, restored
            // window cancels the close and is only minimized.
            if (this.WindowState == FormWindowState.Minimized || this.Visible == false)
            {
                MainForm_Dispose(sender, e);
                return;
            }
            else
            {
                e.Cancel = true;// ×ボタンで閉じないように
                this.WindowState = FormWindowState.Minimized;
            }
        }

        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            // Keeps the taskbar button in step with the window state each time focus leaves:
            // absent when minimized, present otherwise.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.ShowInTaskbar = false;
            }
            else{
                this.ShowInTaskbar = true;
            }
        }

        private void ToolStripMenuItem_ShowWindow_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
            this.ShowInTaskbar = true;
        }


        private void MainForm_Dispose(object sender, EventArgs e)
        {
            // Stops polling so that a tick cannot run while the loop below pumps messages through
            // DoEvents.
            this.timer1.Stop();

            int i = 0;

            IntPtr hWnd = WinUser.FindWindow("#32770", "NextScreen Viewer");
            IntPtr pId = IntPtr.Zero;

            // Kills the owner of each matching window until none is found; kill failures are
            // ignored and the search simply repeats. The counter check breaks out on the pass
            // where i is 1001, so at most 1002 kills are tried, about 30 s of sleeps, before
            // shutdown goes on anyway.
            while (hWnd != IntPtr.Zero)
            {

                WinUser.GetWindowThreadProcessId(hWnd, ref pId);

                try
                {
                    Process process = Process.GetProcessById(pId.ToInt32());
                    process.Kill();
                }
                catch
                {
                }

                // Keeps this form responsive while the loop waits for the killed process's window
                // to disappear.
                Application.DoEvents();
                Thread.Sleep(30);

                hWnd = WinUser.FindWindow("#32770", "NextScreen Viewer");

                if (i > 1000)
                {
                    break;
                }

                i++;
            }

            if (log != null) {
                log.Write(NsLog.Types.Information, "終了しました。");
            }

            this.Deactivate -= new System.EventHandler(this.MainForm_Deactivate);// Monoでは破棄中に Deactivate が呼ばれるため
            this.Dispose();
        }


        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking the tray icon behaves exactly like the Show menu item.
            ToolStripMenuItem_ShowWindow_Click(sender, e);
        }

        public static string GetControlDirectory()
        {
            // Builds LocalApplicationData\Ralvanex\NextScreen\NsAssist\Control, the one location
            // that both the writer and the reader below use.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            path = Path.Combine(path, Manufacturer);
            path = Path.Combine(path, ProductGroup);
            path = Path.Combine(path, ProductName);
            path = Path.Combine(path, "Control");
            return path;
        }

        public static string GetControlFilePath()
        {
            return Path.Combine(GetControlDirectory(), "command");
        }

        public static bool QuitNsAssistByControlFile()
        {

            // Only this method creates the directory; if creating it fails, false is returned and
            // nothing is written.
            string dir = GetControlDirectory();

            if (Directory.Exists(dir) == false)
            {
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch
                {
                    return false;
                }
            }

            string path = GetControlFilePath();

            StreamWriter sw = null;
            try
            {
                // Passing false for append overwrites any earlier command, and the UTF-16 byte
                // order mark lets the reader's default StreamReader detect the encoding.
                sw = new StreamWriter(path, false, Encoding.Unicode);
                sw.WriteLine(Command.Quit);
                sw.Flush();
                sw.Close();
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static bool RemoveControlFile()
        {


            string path = GetControlFilePath();

            try
            {
                // False is returned only when the delete throws.
                File.Delete(path);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static bool IsQuitByContorlFile()
        {
            string path = GetControlFilePath();

            string text = string.Empty;

            StreamReader sr = null;
            try {
                // A missing or unreadable file is swallowed and text stays empty; an empty file
                // makes ReadLine return null, which is normalized below, so both cases mean no
                // quit.
                sr = new StreamReader(path);
                text = sr.ReadLine();
                sr.Close();

            } catch {
            }

            if (text == null) {
                text = string.Empty;
            }

            text = text.Replace(Environment.NewLine, string.Empty);

            if (text == Command.Quit) {
                return true;
            }

            return false;
        }
    }
}
