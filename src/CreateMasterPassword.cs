/*
 * Asks for a new master password twice in a modal dialog. It closes with OK only when the entry is
 * non-empty and both boxes match exactly. The caller reads the result from the public
 * passwordEditField.
 */
using System;
using System.Windows.Forms;

namespace DataVault
{
    public class CreateMasterPassword : Form
    {
        private void InitializeComponent()
        {
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordEditField = new System.Windows.Forms.TextBox();
            this.confirmLabel = new System.Windows.Forms.Label();
            this.confirmEditField = new System.Windows.Forms.TextBox();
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
            // passwordEditField
            // 
            this.passwordEditField.Location = new System.Drawing.Point(125, 12);
            this.passwordEditField.Name = "passwordEditField";
            this.passwordEditField.Size = new System.Drawing.Size(180, 20);
            this.passwordEditField.UseSystemPasswordChar = true;
            // 
            // confirmLabel
            // 
            this.confirmLabel.Location = new System.Drawing.Point(12, 45);
            this.confirmLabel.Size = new System.Drawing.Size(110, 20);
            this.confirmLabel.Text = "Confirm Password:";
            // 
            // confirmEditField
            // 
            this.confirmEditField.Location = new System.Drawing.Point(125, 42);
            this.confirmEditField.Name = "confirmEditField";
            this.confirmEditField.Size = new System.Drawing.Size(180, 20);
            this.confirmEditField.UseSystemPasswordChar = true;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(149, 75);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(230, 75);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.Text = "Cancel";
            // 
            // CreateMasterPassword
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(317, 110);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordEditField);
            this.Controls.Add(this.confirmLabel);
            this.Controls.Add(this.confirmEditField);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateMasterPassword";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create Master Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label passwordLabel;
        public System.Windows.Forms.TextBox passwordEditField;
        private System.Windows.Forms.Label confirmLabel;
        private System.Windows.Forms.TextBox confirmEditField;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        public CreateMasterPassword()
        {
            InitializeComponent();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The checks run in order, so an empty password is reported before a mismatch. Each
            // failure leaves the dialog open.
            if (passwordEditField.Text.Length == 0)
            {
                MessageBox.Show("Please enter a master password.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else if (passwordEditField.Text != confirmEditField.Text)
            {
                MessageBox.Show("The passwords do not match.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
