/*
 * Edits three boolean application settings: auto lockdown, opening the last vault at startup, and
 * the clipboard prompt. The constructor loads them from Properties.Settings.Default, and OK
 * assigns them back before closing. Cancel leaves the settings object unchanged.
 */
using System;
using System.Windows.Forms;

namespace DataVault
{
    public class Options : Form
    {
        private void InitializeComponent()
        {
            this.autoLockdownCheckBox = new System.Windows.Forms.CheckBox();
            this.autoLockdownTimer = new System.Windows.Forms.NumericUpDown();
            this.minutesLabel = new System.Windows.Forms.Label();
            this.autoOpenLastVaultCheckBox = new System.Windows.Forms.CheckBox();
            this.clipboardClearCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.autoLockdownTimer)).BeginInit();
            this.SuspendLayout();
            // 
            // autoLockdownCheckBox
            // 
            this.autoLockdownCheckBox.Location = new System.Drawing.Point(12, 12);
            this.autoLockdownCheckBox.Name = "autoLockdownCheckBox";
            this.autoLockdownCheckBox.Size = new System.Drawing.Size(150, 20);
            this.autoLockdownCheckBox.Text = "Lock down when idle for";
            // 
            // autoLockdownTimer
            // 
            this.autoLockdownTimer.Location = new System.Drawing.Point(165, 12);
            this.autoLockdownTimer.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            this.autoLockdownTimer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.autoLockdownTimer.Name = "autoLockdownTimer";
            this.autoLockdownTimer.Size = new System.Drawing.Size(60, 20);
            this.autoLockdownTimer.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // minutesLabel
            // 
            this.minutesLabel.Location = new System.Drawing.Point(230, 14);
            this.minutesLabel.Size = new System.Drawing.Size(75, 20);
            this.minutesLabel.Text = "minutes";
            // 
            // autoOpenLastVaultCheckBox
            // 
            this.autoOpenLastVaultCheckBox.Location = new System.Drawing.Point(12, 42);
            this.autoOpenLastVaultCheckBox.Name = "autoOpenLastVaultCheckBox";
            this.autoOpenLastVaultCheckBox.Size = new System.Drawing.Size(293, 20);
            this.autoOpenLastVaultCheckBox.Text = "Open the last vault at startup";
            // 
            // clipboardClearCheckBox
            // 
            this.clipboardClearCheckBox.Location = new System.Drawing.Point(12, 72);
            this.clipboardClearCheckBox.Name = "clipboardClearCheckBox";
            this.clipboardClearCheckBox.Size = new System.Drawing.Size(293, 20);
            this.clipboardClearCheckBox.Text = "Offer to clear the clipboard on exit and minimize";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(149, 105);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(230, 105);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.Text = "Cancel";
            // 
            // Options
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(317, 140);
            this.Controls.Add(this.autoLockdownCheckBox);
            this.Controls.Add(this.autoLockdownTimer);
            this.Controls.Add(this.minutesLabel);
            this.Controls.Add(this.autoOpenLastVaultCheckBox);
            this.Controls.Add(this.clipboardClearCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Options";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            ((System.ComponentModel.ISupportInitialize)(this.autoLockdownTimer)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.CheckBox autoLockdownCheckBox;
        /// <summary>
        /// The idle-minutes box is limited to 1 through 1440 and starts at 5. The settings code in
        /// this dialog reads and writes only the three check boxes.
        /// </summary>
        public System.Windows.Forms.NumericUpDown autoLockdownTimer;
        private System.Windows.Forms.Label minutesLabel;
        private System.Windows.Forms.CheckBox autoOpenLastVaultCheckBox;
        private System.Windows.Forms.CheckBox clipboardClearCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        public Options()
        {
            InitializeComponent();
            autoLockdownCheckBox.Checked = Properties.Settings.Default.AutoLockdownEnabled;
            autoOpenLastVaultCheckBox.Checked = Properties.Settings.Default.AutoOpenLastVault;
            clipboardClearCheckBox.Checked = Properties.Settings.Default.PromptForClipboardClear;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // These assignments change the shared settings object immediately, before the dialog
            // closes.
            Properties.Settings.Default.AutoLockdownEnabled = autoLockdownCheckBox.Checked;
            Properties.Settings.Default.AutoOpenLastVault = autoOpenLastVaultCheckBox.Checked;
            Properties.Settings.Default.PromptForClipboardClear = clipboardClearCheckBox.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
