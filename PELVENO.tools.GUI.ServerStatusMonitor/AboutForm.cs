/*
 * Shows a fixed-size dialog with the product name and version read from this assembly's metadata.
 * Enter and Esc both press OK, which closes it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace PELVENO.tools.GUI.ServerStatusMonitor
{
    /// <summary>
    /// Version dialog: the program's name and version, read from its assembly.
    /// </summary>
    public class AboutForm : Form
    {
        private Label labelProductName;
        private Label labelVersion;
        private Button buttonOK;

        public AboutForm()
        {
            InitializeComponent();

            Assembly asm = typeof(AboutForm).Assembly;
            labelProductName.Text = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyProductAttribute))).Product;
            // labelVersion's text, loaded from the resources in InitializeComponent, is the format
            // string, so any {0} in it receives the assembly version, e.g. 1.2.0.0.
            labelVersion.Text = String.Format(labelVersion.Text, asm.GetName().Version);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
            this.labelProductName = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelProductName
            // 
            this.labelProductName.Location = new System.Drawing.Point(12, 15);
            this.labelProductName.Name = "labelProductName";
            this.labelProductName.Size = new System.Drawing.Size(230, 15);
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Location = new System.Drawing.Point(12, 37);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(230, 15);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Location = new System.Drawing.Point(167, 62);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // AboutForm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(254, 97);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
