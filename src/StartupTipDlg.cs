/*
 * Shows a fixed tip with a checkbox tied to ShowStartupTip. The constructor loads the current
 * value. OK is both the accept button and the cancel button, and closing the dialog by any route
 * stores the checkbox state and saves the settings.
 */
using System;
using System.Windows.Forms;

namespace DataVault
{
    public class StartupTipDlg : Form
    {
        private void InitializeComponent()
        {
            this.tipLabel = new System.Windows.Forms.Label();
            this.showAtStartupCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tipLabel
            // 
            this.tipLabel.Location = new System.Drawing.Point(12, 12);
            this.tipLabel.Name = "tipLabel";
            this.tipLabel.Size = new System.Drawing.Size(293, 60);
            this.tipLabel.Text = "Tip: create a vault with File > New, then add categories and records with Edit > Add. " +
                "Right-click a record to copy its password, and drag records onto a category to move them.";
            // 
            // showAtStartupCheckBox
            // 
            this.showAtStartupCheckBox.Location = new System.Drawing.Point(12, 80);
            this.showAtStartupCheckBox.Name = "showAtStartupCheckBox";
            this.showAtStartupCheckBox.Size = new System.Drawing.Size(200, 20);
            this.showAtStartupCheckBox.Text = "Show this tip at startup";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(230, 78);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.Text = "OK";
            // 
            // StartupTipDlg
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(317, 112);
            this.Controls.Add(this.tipLabel);
            this.Controls.Add(this.showAtStartupCheckBox);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StartupTipDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Startup Tip";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.StartupTipDlg_FormClosed);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label tipLabel;
        private System.Windows.Forms.CheckBox showAtStartupCheckBox;
        private System.Windows.Forms.Button okButton;

        public StartupTipDlg()
        {
            InitializeComponent();
            showAtStartupCheckBox.Checked = Properties.Settings.Default.ShowStartupTip;
        }

        private void StartupTipDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            Properties.Settings.Default.ShowStartupTip = showAtStartupCheckBox.Checked;
            Properties.Settings.Default.Save();
        }
    }
}
