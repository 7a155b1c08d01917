/*
 * Tests the monitor's parts that work without a server: start-up, the setup, login and about
 * dialogs, the language switch and the log file. Each test runs on a fresh instance whose
 * constructor resets Language, MainIPA and BackupIPA, and Dispose returns the thread's UI culture
 * to invariant. Parallel runs are off for the assembly, so tests share the Settings and open forms
 * one at a time. CloseModals and Find are also used by JobTests and StandInServers to drive forms.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CALRIVEX.Lib.WriteLog;
using Message = PELVENO.tools.GUI.ServerStatusMonitor.Properties.Message;
using Settings = PELVENO.tools.GUI.ServerStatusMonitor.Properties.Settings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELVENO.tools.GUI.ServerStatusMonitor.Tests
{
    /// <summary>
    /// The program's own parts that need no server: start, dialogs, language and log.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        public ProgramTests()
        {
            Settings.Default.Language = "English";
            Settings.Default.MainIPA = "127.0.0.1";
            Settings.Default.BackupIPA = "127.0.0.2";
        }

        public void Dispose()
        {
            // Returns the UI culture to invariant so that a language one test chooses does not
            // carry over into the next test run on this thread.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Runs action while a timer closes each modal window that opens, and returns
        /// "type:title" of every window it closed.
        /// </summary>
        internal static List<string> CloseModals(Action action)
        {
            List<string> closed = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            // A Forms timer ticks on the UI thread whenever a message loop runs, including the one
            // a modal ShowDialog runs, so it can close a dialog that blocks action.
            timer.Interval = 300;
            timer.Tick += (s, e) =>
            {
                // The modal forms are copied into a list first, since closing a form changes
                // Application.OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    closed.Add(form.GetType().Name + ":" + form.Text);
                    form.Close();
                }
            };
            timer.Start();
            // Stop in finally keeps the timer from closing later dialogs once action has thrown.
            try { action(); } finally { timer.Stop(); }
            return closed;
        }

        internal static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested containers too; if no control has that name, indexing the empty
            // result throws.
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void FirstStartOpensSetupBeforeMainWindow()
        {
            Settings.Default.MainIPA = "0.0.0.0";
            List<string> closed = CloseModals(() => new MainForm().Dispose());
            Assert.Equal("SetupForm:Setup", closed.Single());
        }

        [Fact]
        public void SetupSavesSettingsOnlyForIPv4Addresses()
        {
            SetupForm setup = new SetupForm(false);
            setup.Show();
            Find<TextBox>(setup, "textBoxMainIPA").Text = "10.0.0.1";
            // "10.0.0" has three parts, so it is not an IPv4 address and the expected result is a
            // warning with nothing saved.
            Find<TextBox>(setup, "textBoxBackupIPA").Text = "10.0.0";
            List<string> closed = CloseModals(() => Find<Button>(setup, "buttonOK").PerformClick());
            Assert.Equal("MessageBoxForm:" + Message.title_0002_string, closed.Single());
            Assert.Equal("127.0.0.1", Settings.Default.MainIPA);
            Assert.True(setup.Visible);

            Find<TextBox>(setup, "textBoxBackupIPA").Text = "10.0.0.2";
            Find<TextBox>(setup, "textBoxStateInterval").Text = "3";
            // Index 1 is expected to save as Chinese.
            Find<ComboBox>(setup, "comboBoxLanguage").SelectedIndex = 1;
            Find<Button>(setup, "buttonOK").PerformClick();
            Assert.Equal("10.0.0.1", Settings.Default.MainIPA);
            Assert.Equal("10.0.0.2", Settings.Default.BackupIPA);
            Assert.Equal("3", Settings.Default.UpdateStateInterval);
            Assert.Equal("Chinese", Settings.Default.Language);
            Assert.False(setup.Visible);
        }

        [Fact]
        public void LoginTakesOnlyNumbers()
        {
            LoginForm login = new LoginForm();
            login.Show();
            Find<TextBox>(login, "textBoxUserID").Text = "1";
            // The password "pw" is not a number, so OK shows the title_0003 warning and the dialog
            // stays open.
            Find<TextBox>(login, "textBoxPassword").Text = "pw";
            List<string> closed = CloseModals(() => Find<Button>(login, "buttonOK").PerformClick());
            Assert.Equal("MessageBoxForm:" + Message.title_0003_string, closed.Single());
            Assert.True(login.Visible);
            login.Close();
        }

        [Fact]
        public void AboutShowsNameAndVersion()
        {
            AboutForm about = new AboutForm();
            Assert.Equal("Server Status Monitor", Find<Label>(about, "labelProductName").Text);
            Assert.Equal("Version " + typeof(MainForm).Assembly.GetName().Version, Find<Label>(about, "labelVersion").Text);
        }

        [Fact]
        public void ChineseLanguageShowsChineseUI()
        {
            Settings.Default.Language = "Chinese";
            MainForm form = new MainForm();
            Assert.Equal("单元(&U)", form.MainMenuStrip.Items[0].Text);
            // The message resources follow the chosen language once MainForm is built.
            Assert.Equal("运行", Message.status_active_string);
            Assert.Equal("确定", Find<Button>(new LoginForm(), "buttonOK").Text);
            form.Dispose();
        }

        [Fact]
        public void LogAppendsTimeStampedLines()
        {
            string logFile = Application.StartupPath + "\\log\\ServerStatusMonitor.log";
            // A GUID makes the line unique, so the file's last line can only be this call's; its
            // hex digits and hyphens mean nothing special in the pattern.
            string text = "test line " + Guid.NewGuid();
            new ClsOutputLog().OutputLog(text, LogLevel.ERROR);
            string line = File.ReadAllLines(logFile).Last();
            Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d:\d\d\.\d{3} \[ERROR\] " + text + "$", line);
        }
    }
}
