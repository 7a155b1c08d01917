/*
 * Shows one unit's ID, name and both controller states. A confirmed OK requests a switch-over
 * through that unit's SwOverUnit. setTargetUnit must run before the dialog is shown, because it
 * fills the labels and stores the unit that OK acts on. The dialog closes after the request
 * whether it succeeded or not. On failure it first shows the error text that SwOverUnit returned.
 * Esc is bound to Cancel; no button is bound to Enter.
 */
using System;
using System.Windows.Forms;

namespace PELVENO.tools.GUI.ServerStatusMonitor
{
    /// <summary>
    /// Switch-over dialog: shows the selected unit and, after a confirmation, asks its active
    /// controller to go to standby and the other one to become active.
    /// </summary>
    public class SwitchOverForm : Form
    {
        private MainForm m_parent;
        private CUnitInfo m_unitInfo;

        private Label labelUnitIDTitle;
        private Label labelUnitID;
        private Label labelUnitNameTitle;
        private Label labelUnitName;
        private Label labelMainTitle;
        private Label labelMainState;
        private Label labelBackupTitle;
        private Label labelBackupState;
        private Button buttonOK;
        private Button buttonCancel;

        public SwitchOverForm()
        {
            InitializeComponent();
        }

        public void setParentForm(MainForm parent)
        {
            m_parent = parent;
        }

        public void setTargetUnit(ref CUnitInfo unitInfo)
        {
            m_unitInfo = unitInfo;
            labelUnitID.Text = unitInfo.GetUnitId();
            labelUnitName.Text = unitInfo._unitName;
            labelMainState.Text = unitInfo.GetMainState();
            labelBackupState.Text = unitInfo.GetBackupState();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Anything but OK in the confirmation leaves this dialog open and sends nothing.
            if (MessageBox.Show(this, Properties.Message.msg_0007_string, Properties.Message.title_0004_string,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }

            // 運用中の側を待機(S)、もう一方を運用(A)に切り替える。
            string errMessage;
            bool ret;
            // Only 0 selects the order ("S", "A"). Every other value, unknown ones included,
            // selects ("A", "S").
            if (m_unitInfo._mainState == 0)
            {
                ret = m_unitInfo.SwOverUnit("S", "A", out errMessage);
            }
            else
            {
                ret = m_unitInfo.SwOverUnit("A", "S", out errMessage);
            }
            if (!ret)
            {
                MessageBox.Show(this, errMessage, Properties.Message.title_0004_string,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached on success and after the error box alike, so a failed request also ends the
            // dialog.
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SwitchOverForm));
            this.labelUnitIDTitle = new System.Windows.Forms.Label();
            this.labelUnitID = new System.Windows.Forms.Label();
            this.labelUnitNameTitle = new System.Windows.Forms.Label();
            this.labelUnitName = new System.Windows.Forms.Label();
            this.labelMainTitle = new System.Windows.Forms.Label();
            this.labelMainState = new System.Windows.Forms.Label();
            this.labelBackupTitle = new System.Windows.Forms.Label();
            this.labelBackupState = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelUnitIDTitle
            // 
            resources.ApplyResources(this.labelUnitIDTitle, "labelUnitIDTitle");
            this.labelUnitIDTitle.Location = new System.Drawing.Point(12, 15);
            this.labelUnitIDTitle.Name = "labelUnitIDTitle";
            this.labelUnitIDTitle.Size = new System.Drawing.Size(80, 15);
            // 
            // labelUnitID
            // 
            this.labelUnitID.Location = new System.Drawing.Point(100, 15);
            this.labelUnitID.Name = "labelUnitID";
            this.labelUnitID.Size = new System.Drawing.Size(150, 15);
            // 
            // labelUnitNameTitle
            // 
            resources.ApplyResources(this.labelUnitNameTitle, "labelUnitNameTitle");
            this.labelUnitNameTitle.Location = new System.Drawing.Point(12, 37);
            this.labelUnitNameTitle.Name = "labelUnitNameTitle";
            this.labelUnitNameTitle.Size = new System.Drawing.Size(80, 15);
            // 
            // labelUnitName
            // 
            this.labelUnitName.Location = new System.Drawing.Point(100, 37);
            this.labelUnitName.Name = "labelUnitName";
            this.labelUnitName.Size = new System.Drawing.Size(150, 15);
            // 
            // labelMainTitle
            // 
            resources.ApplyResources(this.labelMainTitle, "labelMainTitle");
            this.labelMainTitle.Location = new System.Drawing.Point(12, 59);
            this.labelMainTitle.Name = "labelMainTitle";
            this.labelMainTitle.Size = new System.Drawing.Size(80, 15);
            // 
            // labelMainState
            // 
            this.labelMainState.Location = new System.Drawing.Point(100, 59);
            this.labelMainState.Name = "labelMainState";
            this.labelMainState.Size = new System.Drawing.Size(150, 15);
            // 
            // labelBackupTitle
            // 
            resources.ApplyResources(this.labelBackupTitle, "labelBackupTitle");
            this.labelBackupTitle.Location = new System.Drawing.Point(12, 81);
            this.labelBackupTitle.Name = "labelBackupTitle";
            this.labelBackupTitle.Size = new System.Drawing.Size(80, 15);
            // 
            // labelBackupState
            // 
            this.labelBackupState.Location = new System.Drawing.Point(100, 81);
            this.labelBackupState.Name = "labelBackupState";
            this.labelBackupState.Size = new System.Drawing.Size(150, 15);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Location = new System.Drawing.Point(94, 110);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Location = new System.Drawing.Point(175, 110);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // SwitchOverForm
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(262, 145);
            this.Controls.Add(this.labelUnitIDTitle);
            this.Controls.Add(this.labelUnitID);
            this.Controls.Add(this.labelUnitNameTitle);
            this.Controls.Add(this.labelUnitName);
            this.Controls.Add(this.labelMainTitle);
            this.Controls.Add(this.labelMainState);
            this.Controls.Add(this.labelBackupTitle);
            this.Controls.Add(this.labelBackupState);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SwitchOverForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
