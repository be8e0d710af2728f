/*
 * Exercises the viewer's settings form and its Config store against a fresh data home created per
 * test, because xUnit builds a new class instance for every test. ViewerConfigTests reaches the
 * form's private controls and handlers through reflection and calls them as the form's events
 * would. Any modal dialog those handlers open is answered from a timer armed just before the call.
 * ConfigTests checks Config directly: the defaults it keeps, round trips through config.ini, and
 * when the data folder is created.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Ralvanex.NextScreen.NextScreenViewer;
using Xunit;

namespace NextScreen.Tests
{
    /// <summary>
    /// The settings tool behind the licence check: the form's own handlers, called as its Load, buttons and links call them.
    /// </summary>
    public class ViewerConfigTests : IDisposable
    {
        /// <summary>
        /// ConfigTests expects Config's default DataDir to sit under this folder, so every Config
        /// built in a test reads and writes there.
        /// </summary>
        readonly string home = Run.NewDataHome();
        readonly ViewerConfig form = new ViewerConfig();

        /// <summary>
        /// The form is built per test, so each test disposes its own.
        /// </summary>
        public void Dispose() { form.Dispose(); }

        T Control<T>(string name)
        {
            // GetField returns null for a wrong name, so a misspelt control name fails here with a
            // NullReferenceException rather than a clear message.
            return (T)typeof(ViewerConfig).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        void Call(string method, params object[] args)
        {
            // The handlers take a sender and event args, so callers pass two values, usually null
            // and EventArgs.Empty.
            typeof(ViewerConfig).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        /// <summary>Acts on the first modal dialog that opens while the form's code runs.</summary>
        static void OnDialog(Action<Form> act)
        {
            // A Windows Forms timer ticks through the message loop, and ShowDialog pumps that loop
            // while the handler blocks. The timer must therefore be armed before the handler is
            // called.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    // The timer is disposed before acting so that it fires once, even if the act
                    // closes the dialog and a second modal form appears later.
                    if (f.Modal) { timer.Dispose(); act(f); return; }
                }
            };
            timer.Start();
        }

        [Fact]
        public void OpenWritesDefaultsWhenMissingAndShowsWhatConfigIniHolds()
        {
            // With no config.ini yet, the read must leave a file that GetConfigAll can load, and
            // Channel folders under both the data and upload folders.
            Call("ReadConfigFile");
            var config = new Config();
            Assert.True(config.GetConfigAll());
            Assert.Equal(config.DataDir, Control<TextBox>("textBox_DataFolder").Text);
            Assert.True(Directory.Exists(Path.Combine(config.DataDir, "Channel")));
            Assert.True(Directory.Exists(Path.Combine(config.UploadDir, "Channel")));

            // BasicSpec is read, changed and assigned back, the same pattern used for it in every
            // test here.
            var spec = config.BasicSpec;
            spec.TopMost = true;
            config.BasicSpec = spec;
            config.UploadDir = Path.Combine(home, "up");
            Assert.True(config.SaveConfigFile());
            // Reading again must pick up values saved from outside the form and create the new
            // upload folder's Channel subfolder.
            Call("ReadConfigFile");
            Assert.True(Control<CheckBox>("checkBox_TopMost").Checked);
            Assert.Equal(config.UploadDir, Control<TextBox>("textBox_UploadFolder").Text);
            Assert.True(Directory.Exists(Path.Combine(home, "up", "Channel")));
        }

        [Fact]
        public void OkSavesTheControlsAndCreatesTheDataFolder()
        {
            Call("ReadConfigFile");
            string dataDir = Path.Combine(home, "data");
            Control<TextBox>("textBox_DataFolder").Text = dataDir;
            Control<CheckBox>("checkBox_NotActivate").Checked = true;
            // OK writes the edited controls to config.ini and creates the typed data folder with
            // its Channel subfolder.
            Call("button_OK_Click", null, EventArgs.Empty);

            var config = new Config();
            Assert.True(config.GetConfigAll());
            Assert.Equal(dataDir, config.DataDir);
            Assert.True(config.BasicSpec.NotActivate);
            Assert.True(Directory.Exists(Path.Combine(dataDir, "Channel")));
        }

        [Fact]
        public void FolderPicturesPutThePickedFolderInTheirBoxes()
        {
            Call("ReadConfigFile");
            string uploadDir = Control<TextBox>("textBox_UploadFolder").Text;
            OnDialog(dialog =>
            {
                TreeView tree = Find<TreeView>(dialog);
                tree.SelectedNode = tree.Nodes[0].Nodes[0]; // Desktop > Personal
                Find<Button>(dialog, "OK").PerformClick();
            });
            Call("pictureBox_SelectFolder_Click", null, EventArgs.Empty);
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Control<TextBox>("textBox_DataFolder").Text);

            // Cancel must leave the upload box holding the value that was read from the file.
            OnDialog(dialog => Find<Button>(dialog, "Cancel").PerformClick());
            Call("pictureBox_SelectUploadFolder_Click", null, EventArgs.Empty);
            Assert.Equal(uploadDir, Control<TextBox>("textBox_UploadFolder").Text);
        }

        /// <summary>
        /// Searches depth first and returns the first control of type T in Controls order; a null
        /// text matches any caption.
        /// </summary>
        static T Find<T>(Control parent, string text = null) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T && (text == null || c.Text == text)) { return (T)c; }
                T found = Find<T>(c, text);
                if (found != null) { return found; }
            }
            return null;
        }

        [Theory]
        [InlineData(DialogResult.Yes)]
        [InlineData(DialogResult.No)]
        public void MaintenanceClearsSettingsAndScheduleOnlyAfterYes(DialogResult answer)
        {
            var config = new Config();
            var spec = config.BasicSpec;
            spec.TopMost = true;
            config.BasicSpec = spec;
            // Saving and creating the data folder first makes the channel.xml path writable.
            Assert.True(config.SaveConfigFile() && config.CheckDataDir(true));
            string channel = Path.Combine(config.DataDir, "Channel", "channel.xml");
            File.WriteAllText(channel, "<Channel><Item /></Channel>");
            Call("ReadConfigFile");

            Control<CheckBox>("checkBox_DeleteConfig").Checked = true;
            Control<CheckBox>("checkBox_DeleteChannel").Checked = true;
            Assert.True(Control<Button>("button_DeleteConfig").Enabled);
            // Setting DialogResult on a modal form closes it, and ShowDialog returns that value to
            // the handler.
            OnDialog(dialog => dialog.DialogResult = answer);
            Call("button_DeleteConfig_Click", null, EventArgs.Empty);

            Assert.True(config.GetConfigAll());
            bool cleared = answer == DialogResult.Yes;
            // After Yes, TopMost is back to its default of false in both the file and the form;
            // after No it stays true.
            Assert.Equal(!cleared, config.BasicSpec.TopMost);
            Assert.Equal(!cleared, Control<CheckBox>("checkBox_TopMost").Checked);
            Assert.Equal(!cleared, File.ReadAllText(channel).Contains("Item"));
            // Clearing the schedule empties channel.xml but keeps a Channel root element, so
            // either answer leaves that text in the file.
            Assert.Contains("<Channel", File.ReadAllText(channel));
        }

        [Fact]
        public void LicenceLinkOpensTheLicenceDialogAndNewMultiScreenEnablesOpenGL()
        {
            Call("ReadConfigFile");
            string title = null;
            OnDialog(dialog => { title = dialog.Text; dialog.Close(); });
            // The handler's two arguments are both passed as null.
            Call("linkLabel_LisenceKey_LinkClicked", null, null);
            Assert.Contains("ライセンスキー", title);

            // The OpenGL box starts disabled and is enabled by checking the new multi-screen
            // option.
            Assert.False(Control<CheckBox>("checkBox_OpenGLEnabledOnMulti").Enabled);
            Control<CheckBox>("checkBox_UseNewMultiScreen").Checked = true;
            Assert.True(Control<CheckBox>("checkBox_OpenGLEnabledOnMulti").Enabled);
        }
    }

    /// <summary>Config's rules for config.ini and the data folder.</summary>
    public class ConfigTests
    {
        readonly string home = Run.NewDataHome();

        [Fact]
        public void MissingOrUnreadableFileLeavesTheDefaults()
        {
            var config = new Config();
            // With no file, GetConfigAll returns false, and the defaults shown on the next lines
            // stay in place.
            Assert.False(config.GetConfigAll());
            Assert.Equal(Path.Combine(home, "Ralvanex", "NextScreen", "Data"), config.DataDir);
            Assert.True(config.AllInOne);

            Directory.CreateDirectory(Path.GetDirectoryName(config.FileName));
            // A file holding only a Basic section with DataDir is not accepted: the read fails and
            // sets ErrorMessage.
            File.WriteAllText(config.FileName, "[Basic]\nDataDir=/x\n");
            Assert.False(config.GetConfigAll());
            Assert.NotEqual(string.Empty, config.ErrorMessage);
        }

        [Fact]
        public void SavedValuesReadBack()
        {
            var config = new Config();
            // These values and the password contain '=', so a reader that split each line at every
            // '=' would lose part of them.
            config.DataDir = "/data=1";
            config.AllInOne = false;
            // Upload holds boxed UploadInfo items, so each entry is cast, changed and stored back
            // at the same index.
            var upload = (Config.UploadInfo)config.Upload[0];
            upload.Address = "server1";
            upload.Password = "p=w";
            config.Upload[0] = upload;
            var spec = config.BasicSpec;
            spec.OpenGLEnabledOnTelopScreen = true;
            config.BasicSpec = spec;
            Assert.True(config.SaveConfigFile());

            var read = new Config();
            Assert.True(read.GetConfigAll());
            Assert.Equal("/data=1", read.DataDir);
            Assert.False(read.AllInOne);
            Assert.True(read.BasicSpec.OpenGLEnabledOnTelopScreen);
            Assert.False(read.BasicSpec.TopMost);
            Assert.Equal("server1", ((Config.UploadInfo)read.Upload[0]).Address);
            Assert.Equal("p=w", ((Config.UploadInfo)read.Upload[0]).Password);
        }

        [Fact]
        public void CheckDataDirCreatesOnlyWhenAskedAndRefusesAnEmptyFolder()
        {
            var config = new Config();
            // Without the create flag a missing folder gives false, and nothing is created.
            Assert.False(config.CheckDataDir(false));
            Assert.False(Directory.Exists(config.DataDir));
            Assert.True(config.CheckDataDir(true));
            Assert.True(Directory.Exists(Path.Combine(config.DataDir, "Channel")));
            Assert.True(config.CheckDataDir(false));

            config.DataDir = string.Empty;
            // An empty DataDir is refused even when creation is allowed.
            Assert.False(config.CheckDataDir(true));
        }
    }
}
