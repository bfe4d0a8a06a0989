/*
 * Builds a random password from the character sets the user ticks, at a length from 1 to 128, and
 * shows it in a read-only box. Generate is the accept button, so Enter makes a fresh password,
 * while Close only dismisses the dialog. The controls are public, so a caller can preset options
 * and read passwordField afterwards.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace DataVault
{
    public class CreatePassword : Form
    {
        private void InitializeComponent()
        {
            this.lengthLabel = new System.Windows.Forms.Label();
            this.passwordLength = new System.Windows.Forms.NumericUpDown();
            this.upperCaseCheckBox = new System.Windows.Forms.CheckBox();
            this.lowerCaseCheckBox = new System.Windows.Forms.CheckBox();
            this.digitsCheckBox = new System.Windows.Forms.CheckBox();
            this.symbolsCheckBox = new System.Windows.Forms.CheckBox();
            this.passwordField = new System.Windows.Forms.TextBox();
            this.generateButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.passwordLength)).BeginInit();
            this.SuspendLayout();
            // 
            // lengthLabel
            // 
            this.lengthLabel.Location = new System.Drawing.Point(12, 14);
            this.lengthLabel.Size = new System.Drawing.Size(60, 20);
            this.lengthLabel.Text = "Length:";
            // 
            // passwordLength
            // 
            this.passwordLength.Location = new System.Drawing.Point(75, 12);
            this.passwordLength.Maximum = new decimal(new int[] { 128, 0, 0, 0 });
            this.passwordLength.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.passwordLength.Name = "passwordLength";
            this.passwordLength.Size = new System.Drawing.Size(60, 20);
            this.passwordLength.Value = new decimal(new int[] { 12, 0, 0, 0 });
            // 
            // upperCaseCheckBox
            // 
            this.upperCaseCheckBox.Checked = true;
            this.upperCaseCheckBox.Location = new System.Drawing.Point(12, 42);
            this.upperCaseCheckBox.Name = "upperCaseCheckBox";
            this.upperCaseCheckBox.Size = new System.Drawing.Size(140, 20);
            this.upperCaseCheckBox.Text = "Upper case (A-Z)";
            // 
            // lowerCaseCheckBox
            // 
            this.lowerCaseCheckBox.Checked = true;
            this.lowerCaseCheckBox.Location = new System.Drawing.Point(165, 42);
            this.lowerCaseCheckBox.Name = "lowerCaseCheckBox";
            this.lowerCaseCheckBox.Size = new System.Drawing.Size(140, 20);
            this.lowerCaseCheckBox.Text = "Lower case (a-z)";
            // 
            // digitsCheckBox
            // 
            this.digitsCheckBox.Checked = true;
            this.digitsCheckBox.Location = new System.Drawing.Point(12, 67);
            this.digitsCheckBox.Name = "digitsCheckBox";
            this.digitsCheckBox.Size = new System.Drawing.Size(140, 20);
            this.digitsCheckBox.Text = "Digits (0-9)";
            // 
            // symbolsCheckBox
            // 
            this.symbolsCheckBox.Location = new System.Drawing.Point(165, 67);
            this.symbolsCheckBox.Name = "symbolsCheckBox";
            this.symbolsCheckBox.Size = new System.Drawing.Size(140, 20);
            this.symbolsCheckBox.Text = "Symbols (!@#...)";
            // 
            // passwordField
            // 
            this.passwordField.Location = new System.Drawing.Point(12, 97);
            this.passwordField.Name = "passwordField";
            this.passwordField.ReadOnly = true;
            this.passwordField.Size = new System.Drawing.Size(293, 20);
            // 
            // generateButton
            // 
            this.generateButton.Location = new System.Drawing.Point(149, 130);
            this.generateButton.Name = "generateButton";
            this.generateButton.Size = new System.Drawing.Size(75, 23);
            this.generateButton.Text = "Generate";
            this.generateButton.Click += new System.EventHandler(this.generateButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(230, 130);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.Text = "Close";
            // 
            // CreatePassword
            // 
            this.AcceptButton = this.generateButton;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(317, 165);
            this.Controls.Add(this.lengthLabel);
            this.Controls.Add(this.passwordLength);
            this.Controls.Add(this.upperCaseCheckBox);
            this.Controls.Add(this.lowerCaseCheckBox);
            this.Controls.Add(this.digitsCheckBox);
            this.Controls.Add(this.symbolsCheckBox);
            this.Controls.Add(this.passwordField);
            this.Controls.Add(this.generateButton);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreatePassword";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Generate Password";
            ((System.ComponentModel.ISupportInitialize)(this.passwordLength)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lengthLabel;
        public System.Windows.Forms.NumericUpDown passwordLength;
        public System.Windows.Forms.CheckBox upperCaseCheckBox;
        public System.Windows.Forms.CheckBox lowerCaseCheckBox;
        public System.Windows.Forms.CheckBox digitsCheckBox;
        public System.Windows.Forms.CheckBox symbolsCheckBox;
        public System.Windows.Forms.TextBox passwordField;
        private System.Windows.Forms.Button generateButton;
        private System.Windows.Forms.Button closeButton;

        public CreatePassword()
        {
            InitializeComponent();
        }

        private void generateButton_Click(object sender, EventArgs e)
        {
            // Sets are joined in a fixed order. With the default ticks (upper, lower, digits) the
            // pool holds 26 + 26 + 10 = 62 characters.
            string chars = "";
            if (upperCaseCheckBox.Checked)
                chars += "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            if (lowerCaseCheckBox.Checked)
                chars += "abcdefghijklmnopqrstuvwxyz";
            if (digitsCheckBox.Checked)
                chars += "0123456789";
            if (symbolsCheckBox.Checked)
                chars += "!@#$%^&*()-_=+[]{};:,.<>/?";

            // With no set ticked the pool would be empty and the modulo below would divide by
            // zero, so generation stops here.
            if (chars.Length == 0)
            {
                MessageBox.Show("Please choose at least one set of characters.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            byte[] random = new byte[4];
            StringBuilder password = new StringBuilder();

            // Each character uses four fresh bytes from the cryptographic generator, read as an
            // unsigned integer and reduced modulo the pool size. Example: a value of 100 with the
            // 62-character pool gives index 38, which is 'm'.
            for (int i = 0; i < (int)passwordLength.Value; i++)
            {
                rng.GetBytes(random);
                password.Append(chars[(int)(BitConverter.ToUInt32(random, 0) % (uint)chars.Length)]);
            }

            passwordField.Text = password.ToString();
        }
    }
}
