/*
 * Edits the persisted user settings. The constructor loads both server addresses, both update
 * intervals and the language into the controls. OK checks the two addresses and writes all five
 * values back with one Save. The interval fields are stored exactly as typed, without any check.
 * Cancel closes without touching the settings.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace PELVENO.tools.GUI.ServerStatusMonitor
{
    /// <summary>
    /// Setup dialog: main and backup server addresses, the two update intervals and the language,
    /// kept in the user settings.
    /// </summary>
    public class SetupForm : Form
    {
        private MainForm m_parent;

        private Label labelMainIPA;
        private TextBox textBoxMainIPA;
        private Label labelBackupIPA;
        private TextBox textBoxBackupIPA;
        private Label labelListInterval;
        private TextBox textBoxListInterval;
        private Label labelStateInterval;
        private TextBox textBoxStateInterval;
        private Label labelLanguage;
        private ComboBox comboBoxLanguage;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// first is true on the first start, before any language was saved: the language list then
        /// shows the language the window opens in.
        /// </summary>
        public SetupForm(bool first)
        {
            InitializeComponent();

            textBoxMainIPA.Text = Properties.Settings.Default.MainIPA;
            textBoxBackupIPA.Text = Properties.Settings.Default.BackupIPA;
            textBoxListInterval.Text = Properties.Settings.Default.UpdateListInterval;
            textBoxStateInterval.Text = Properties.Settings.Default.UpdateStateInterval;

            comboBoxLanguage.Items.Add(Properties.Message.language_en_string);
            comboBoxLanguage.Items.Add(Properties.Message.language_ch_string);
            String lang = Properties.Settings.Default.Language;
            // On a first start under a zh-CN UI culture, the preselected language comes from the
            // zh_CN settings class instead of the saved value.
            if (first && Thread.CurrentThread.CurrentUICulture.ToString() == "zh-CN")
            {
                lang = Properties.zh_CN.Settings.Default.Language;
            }
            // Only the exact string "Chinese" selects index 1. Anything else, empty or unknown
            // included, falls back to index 0, the English entry added first.
            comboBoxLanguage.SelectedIndex = (lang == "Chinese") ? 1 : 0;
        }

        public void setParentForm(MainForm parent)
        {
            m_parent = parent;
        }

        // IPv4アドレス形式のチェック
        private bool isIPv4Address(string strIPA)
        {
            IPAddress ipa;
            return strIPA.Split('.').Length == 4 && IPAddress.TryParse(strIPA, out ipa)
                && ipa.AddressFamily == AddressFamily.InterNetwork;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // If either address fails, nothing is saved and the dialog stays open.
            if (!isIPv4Address(textBoxMainIPA.Text) || !isIPv4Address(textBoxBackupIPA.Text))
            {
                MessageBox.Show(this, Properties.Message.msg_0004_string, Properties.Message.title_0002_string,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Properties.Settings.Default.MainIPA = textBoxMainIPA.Text;
            Properties.Settings.Default.BackupIPA = textBoxBackupIPA.Text;
            Properties.Settings.Default.UpdateListInterval = textBoxListInterval.Text;
            Properties.Settings.Default.UpdateStateInterval = textBoxStateInterval.Text;
            // Maps the index back to the same two strings the constructor tests, so the choice
            // reloads as it was saved.
            Properties.Settings.Default.Language = (comboBoxLanguage.SelectedIndex == 1) ? "Chinese" : "English";
            // Persists all five values together; until this call the assignments above live only
            // in memory.
            Properties.Settings.Default.Save();
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupForm));
            this.labelMainIPA = new System.Windows.Forms.Label();
            this.textBoxMainIPA = new System.Windows.Forms.TextBox();
            this.labelBackupIPA = new System.Windows.Forms.Label();
            this.textBoxBackupIPA = new System.Windows.Forms.TextBox();
            this.labelListInterval = new System.Windows.Forms.Label();
            this.textBoxListInterval = new System.Windows.Forms.TextBox();
            this.labelStateInterval = new System.Windows.Forms.Label();
            this.textBoxStateInterval = new System.Windows.Forms.TextBox();
            this.labelLanguage = new System.Windows.Forms.Label();
            this.comboBoxLanguage = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelMainIPA
            // 
            resources.ApplyResources(this.labelMainIPA, "labelMainIPA");
            this.labelMainIPA.Location = new System.Drawing.Point(12, 15);
            this.labelMainIPA.Name = "labelMainIPA";
            this.labelMainIPA.Size = new System.Drawing.Size(150, 15);
            // 
            // textBoxMainIPA
            // 
            this.textBoxMainIPA.Location = new System.Drawing.Point(170, 12);
            this.textBoxMainIPA.Name = "textBoxMainIPA";
            this.textBoxMainIPA.Size = new System.Drawing.Size(110, 19);
            this.textBoxMainIPA.TabIndex = 0;
            // 
            // labelBackupIPA
            // 
            resources.ApplyResources(this.labelBackupIPA, "labelBackupIPA");
            this.labelBackupIPA.Location = new System.Drawing.Point(12, 41);
            this.labelBackupIPA.Name = "labelBackupIPA";
            this.labelBackupIPA.Size = new System.Drawing.Size(150, 15);
            // 
            // textBoxBackupIPA
            // 
            this.textBoxBackupIPA.Location = new System.Drawing.Point(170, 38);
            this.textBoxBackupIPA.Name = "textBoxBackupIPA";
            this.textBoxBackupIPA.Size = new System.Drawing.Size(110, 19);
            this.textBoxBackupIPA.TabIndex = 1;
            // 
            // labelListInterval
            // 
            resources.ApplyResources(this.labelListInterval, "labelListInterval");
            this.labelListInterval.Location = new System.Drawing.Point(12, 67);
            this.labelListInterval.Name = "labelListInterval";
            this.labelListInterval.Size = new System.Drawing.Size(150, 15);
            // 
            // textBoxListInterval
            // 
            this.textBoxListInterval.Location = new System.Drawing.Point(170, 64);
            this.textBoxListInterval.Name = "textBoxListInterval";
            this.textBoxListInterval.Size = new System.Drawing.Size(110, 19);
            this.textBoxListInterval.TabIndex = 2;
            // 
            // labelStateInterval
            // 
            resources.ApplyResources(this.labelStateInterval, "labelStateInterval");
            this.labelStateInterval.Location = new System.Drawing.Point(12, 93);
            this.labelStateInterval.Name = "labelStateInterval";
            this.labelStateInterval.Size = new System.Drawing.Size(150, 15);
            // 
            // textBoxStateInterval
            // 
            this.textBoxStateInterval.Location = new System.Drawing.Point(170, 90);
            this.textBoxStateInterval.Name = "textBoxStateInterval";
            this.textBoxStateInterval.Size = new System.Drawing.Size(110, 19);
            this.textBoxStateInterval.TabIndex = 3;
            // 
            // labelLanguage
            // 
            resources.ApplyResources(this.labelLanguage, "labelLanguage");
            this.labelLanguage.Location = new System.Drawing.Point(12, 119);
            this.labelLanguage.Name = "labelLanguage";
            this.labelLanguage.Size = new System.Drawing.Size(150, 15);
            // 
            // comboBoxLanguage
            // 
            this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguage.Location = new System.Drawing.Point(170, 116);
            this.comboBoxLanguage.Name = "comboBoxLanguage";
            this.comboBoxLanguage.Size = new System.Drawing.Size(110, 20);
            this.comboBoxLanguage.TabIndex = 4;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Location = new System.Drawing.Point(124, 150);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Location = new System.Drawing.Point(205, 150);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // SetupForm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(292, 185);
            this.Controls.Add(this.labelMainIPA);
            this.Controls.Add(this.textBoxMainIPA);
            this.Controls.Add(this.labelBackupIPA);
            this.Controls.Add(this.textBoxBackupIPA);
            this.Controls.Add(this.labelListInterval);
            this.Controls.Add(this.textBoxListInterval);
            this.Controls.Add(this.labelStateInterval);
            this.Controls.Add(this.textBoxStateInterval);
            this.Controls.Add(this.labelLanguage);
            this.Controls.Add(this.comboBoxLanguage);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
