/*
 * Takes a user ID and password, both of which must parse as integers, and hands them to the
 * MainForm given by setParentForm. It starts that form's update thread once the unit list loads.
 * On a parse or load failure the dialog stays open for another try. Cancel sets the parent's
 * bLoginCancel flag and closes.
 */
using System;
using System.Windows.Forms;

namespace PELVENO.tools.GUI.ServerStatusMonitor
{
    /// <summary>
    /// Login dialog: takes a numeric user ID and password and loads the unit list through the
    /// parent window.
    /// </summary>
    public class LoginForm : Form
    {
        private MainForm m_parent;

        private Label labelUserID;
        private TextBox textBoxUserID;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private Button buttonOK;
        private Button buttonCancel;

        public LoginForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before either button is clicked, because both handlers dereference
        /// m_parent.
        /// </summary>
        public void setParentForm(MainForm parent)
        {
            m_parent = parent;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            int iUserid, iPassword;
            if (!int.TryParse(textBoxUserID.Text, out iUserid))
            {
                MessageBox.Show(this, Properties.Message.msg_0005_string, Properties.Message.title_0003_string,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Only digits with an optional sign are accepted, and leading zeros are dropped:
            // "0123" becomes 123.
            if (!int.TryParse(textBoxPassword.Text, out iPassword))
            {
                MessageBox.Show(this, Properties.Message.msg_0005_2_string, Properties.Message.title_0003_string,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            m_parent.setLoginInfo(iUserid, iPassword);
            // Only a 0 return counts as success: the thread starts and the dialog closes. Any
            // other value keeps it open with a warning.
            if (m_parent.initializeUnitList() == 0)
            {
                m_parent.updtThreadStart();
                this.Close();
                return;
            }
            MessageBox.Show(this, Properties.Message.msg_0006_string, Properties.Message.title_0003_string,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            m_parent.bLoginCancel = true;
            this.Close();
        }

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
            this.labelUserID = new System.Windows.Forms.Label();
            this.textBoxUserID = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelUserID
            // 
            resources.ApplyResources(this.labelUserID, "labelUserID");
            this.labelUserID.Location = new System.Drawing.Point(12, 15);
            this.labelUserID.Name = "labelUserID";
            this.labelUserID.Size = new System.Drawing.Size(90, 15);
            // 
            // textBoxUserID
            // 
            this.textBoxUserID.Location = new System.Drawing.Point(110, 12);
            this.textBoxUserID.Name = "textBoxUserID";
            this.textBoxUserID.Size = new System.Drawing.Size(120, 19);
            this.textBoxUserID.TabIndex = 0;
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Location = new System.Drawing.Point(12, 41);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(90, 15);
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(110, 38);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(120, 19);
            this.textBoxPassword.TabIndex = 1;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Location = new System.Drawing.Point(74, 72);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Location = new System.Drawing.Point(155, 72);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // LoginForm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(242, 107);
            this.Controls.Add(this.labelUserID);
            this.Controls.Add(this.textBoxUserID);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
