/*
 * Asks a three-way question whose message and caption come from the constructor. Yes returns
 * DialogResult.Yes, Skip returns No, Cancel or Escape returns Cancel, and Enter picks Yes.
 */
using System;
using System.Windows.Forms;

namespace DataVault
{
    public class YesSkipCancelDlg : Form
    {
        private void InitializeComponent()
        {
            this.messageLabel = new System.Windows.Forms.Label();
            this.yesButton = new System.Windows.Forms.Button();
            this.skipButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new System.Drawing.Point(12, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(293, 45);
            // 
            // yesButton
            // 
            this.yesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.yesButton.Location = new System.Drawing.Point(68, 65);
            this.yesButton.Name = "yesButton";
            this.yesButton.Size = new System.Drawing.Size(75, 23);
            this.yesButton.Text = "Yes";
            // 
            // skipButton
            // 
            this.skipButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.skipButton.Location = new System.Drawing.Point(149, 65);
            this.skipButton.Name = "skipButton";
            this.skipButton.Size = new System.Drawing.Size(75, 23);
            this.skipButton.Text = "Skip";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(230, 65);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.Text = "Cancel";
            // 
            // YesSkipCancelDlg
            // 
            this.AcceptButton = this.yesButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(317, 100);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.yesButton);
            this.Controls.Add(this.skipButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "YesSkipCancelDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Button yesButton;
        private System.Windows.Forms.Button skipButton;
        private System.Windows.Forms.Button cancelButton;

        public YesSkipCancelDlg(string message, string caption)
        {
            InitializeComponent();
            messageLabel.Text = message;
            Text = caption;
        }
    }
}
