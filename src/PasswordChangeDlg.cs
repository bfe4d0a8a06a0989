/*
 * Confirms the current vault password and collects a new one. The constructor receives the
 * expected password as a string. OK compares the typed entry against it exactly, then accepts a
 * non-empty new password that matches its confirmation. The caller reads NewPassword after an OK
 * result.
 */
using System;
using System.Windows.Forms;

namespace DataVault
{
    public class PasswordChangeDlg : Form
    {
        /// <summary>
        /// The expected current password, read only by okButton_Click.
        /// </summary>
        string currentPassword;

        private void InitializeComponent()
        {
            this.currentLabel = new System.Windows.Forms.Label();
            this.CurrentPassword = new System.Windows.Forms.TextBox();
            this.newLabel = new System.Windows.Forms.Label();
            this.NewPassword = new System.Windows.Forms.TextBox();
            this.confirmLabel = new System.Windows.Forms.Label();
            this.ConfirmPassword = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // currentLabel
            // 
            this.currentLabel.Location = new System.Drawing.Point(12, 15);
            this.currentLabel.Size = new System.Drawing.Size(110, 20);
            this.currentLabel.Text = "Current Password:";
            // 
            // CurrentPassword
            // 
            this.CurrentPassword.Location = new System.Drawing.Point(125, 12);
            this.CurrentPassword.Name = "CurrentPassword";
            this.CurrentPassword.Size = new System.Drawing.Size(180, 20);
            this.CurrentPassword.UseSystemPasswordChar = true;
            // 
            // newLabel
            // 
            this.newLabel.Location = new System.Drawing.Point(12, 45);
            this.newLabel.Size = new System.Drawing.Size(110, 20);
            this.newLabel.Text = "New Password:";
            // 
            // NewPassword
            // 
            this.NewPassword.Location = new System.Drawing.Point(125, 42);
            this.NewPassword.Name = "NewPassword";
            this.NewPassword.Size = new System.Drawing.Size(180, 20);
            this.NewPassword.UseSystemPasswordChar = true;
            // 
            // confirmLabel
            // 
            this.confirmLabel.Location = new System.Drawing.Point(12, 75);
            this.confirmLabel.Size = new System.Drawing.Size(110, 20);
            this.confirmLabel.Text = "Confirm Password:";
            // 
            // ConfirmPassword
            // 
            this.ConfirmPassword.Location = new System.Drawing.Point(125, 72);
            this.ConfirmPassword.Name = "ConfirmPassword";
            this.ConfirmPassword.Size = new System.Drawing.Size(180, 20);
            this.ConfirmPassword.UseSystemPasswordChar = true;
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
            // PasswordChangeDlg
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(317, 140);
            this.Controls.Add(this.currentLabel);
            this.Controls.Add(this.CurrentPassword);
            this.Controls.Add(this.newLabel);
            this.Controls.Add(this.NewPassword);
            this.Controls.Add(this.confirmLabel);
            this.Controls.Add(this.ConfirmPassword);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordChangeDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change Vault Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label currentLabel;
        public System.Windows.Forms.TextBox CurrentPassword;
        private System.Windows.Forms.Label newLabel;
        public System.Windows.Forms.TextBox NewPassword;
        private System.Windows.Forms.Label confirmLabel;
        public System.Windows.Forms.TextBox ConfirmPassword;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        public PasswordChangeDlg(string currentPassword)
        {
            InitializeComponent();
            this.currentPassword = currentPassword;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // A wrong current password is reported first, even when the new fields are also empty
            // or mismatched. Each failure keeps the dialog open.
            if (CurrentPassword.Text != currentPassword)
            {
                MessageBox.Show("The current password is incorrect.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else if (NewPassword.Text.Length == 0)
            {
                MessageBox.Show("Please enter a new password.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else if (NewPassword.Text != ConfirmPassword.Text)
            {
                MessageBox.Show("The new passwords do not match.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
