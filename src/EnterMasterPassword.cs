/*
 * A modal prompt for the master password. Both buttons close it through their DialogResult with no
 * checks, and the caller reads PasswordEditField.
 */
using System;
using System.Windows.Forms;

namespace DataVault
{
    public class EnterMasterPassword : Form
    {
        private void InitializeComponent()
        {
            this.passwordLabel = new System.Windows.Forms.Label();
            this.PasswordEditField = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // passwordLabel
            // 
            this.passwordLabel.Location = new System.Drawing.Point(12, 15);
            this.passwordLabel.Size = new System.Drawing.Size(110, 20);
            this.passwordLabel.Text = "Master Password:";
            // 
            // PasswordEditField
            // 
            this.PasswordEditField.Location = new System.Drawing.Point(125, 12);
            this.PasswordEditField.Name = "PasswordEditField";
            this.PasswordEditField.Size = new System.Drawing.Size(180, 20);
            this.PasswordEditField.UseSystemPasswordChar = true;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(149, 45);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.Text = "OK";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(230, 45);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.Text = "Cancel";
            // 
            // EnterMasterPassword
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(317, 80);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.PasswordEditField);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EnterMasterPassword";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Enter Master Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label passwordLabel;
        public System.Windows.Forms.TextBox PasswordEditField;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        public EnterMasterPassword()
        {
            InitializeComponent();
        }
    }
}
