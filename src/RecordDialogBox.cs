/*
 * Edits one record in a modal dialog. The constructor fills the icon list from the ImageList keys,
 * Load selects the key left in IconPreview.Tag, and each selection change refreshes the preview
 * and Tag. OK closes the dialog only when the title is non-empty and unused in the record's
 * category. Nothing is written back to the record here: the results stay in the public edit fields
 * and IconPreview.Tag.
 */
using System;
using System.Windows.Forms;

namespace DataVault
{
    public class RecordDialogBox : Form
    {
        ImageList imageList;
        Record record;

        private void InitializeComponent()
        {
            this.titleLabel = new System.Windows.Forms.Label();
            this.TitleEditField = new System.Windows.Forms.TextBox();
            this.loginLabel = new System.Windows.Forms.Label();
            this.LoginEditField = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.PasswordEditField = new System.Windows.Forms.TextBox();
            this.iconLabel = new System.Windows.Forms.Label();
            this.iconComboBox = new System.Windows.Forms.ComboBox();
            this.IconPreview = new System.Windows.Forms.PictureBox();
            this.notesLabel = new System.Windows.Forms.Label();
            this.NotesEditField = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.Location = new System.Drawing.Point(12, 15);
            this.titleLabel.Size = new System.Drawing.Size(80, 20);
            this.titleLabel.Text = "Title:";
            // 
            // TitleEditField
            // 
            this.TitleEditField.Location = new System.Drawing.Point(95, 12);
            this.TitleEditField.Name = "TitleEditField";
            this.TitleEditField.Size = new System.Drawing.Size(210, 20);
            // 
            // loginLabel
            // 
            this.loginLabel.Location = new System.Drawing.Point(12, 45);
            this.loginLabel.Size = new System.Drawing.Size(80, 20);
            this.loginLabel.Text = "Login:";
            // 
            // LoginEditField
            // 
            this.LoginEditField.Location = new System.Drawing.Point(95, 42);
            this.LoginEditField.Name = "LoginEditField";
            this.LoginEditField.Size = new System.Drawing.Size(210, 20);
            // 
            // passwordLabel
            // 
            this.passwordLabel.Location = new System.Drawing.Point(12, 75);
            this.passwordLabel.Size = new System.Drawing.Size(80, 20);
            this.passwordLabel.Text = "Password:";
            // 
            // PasswordEditField
            // 
            this.PasswordEditField.Location = new System.Drawing.Point(95, 72);
            this.PasswordEditField.Name = "PasswordEditField";
            this.PasswordEditField.Size = new System.Drawing.Size(210, 20);
            // 
            // iconLabel
            // 
            this.iconLabel.Location = new System.Drawing.Point(12, 105);
            this.iconLabel.Size = new System.Drawing.Size(80, 20);
            this.iconLabel.Text = "Icon:";
            // 
            // iconComboBox
            // 
            this.iconComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.iconComboBox.Location = new System.Drawing.Point(95, 102);
            this.iconComboBox.Name = "iconComboBox";
            this.iconComboBox.Size = new System.Drawing.Size(182, 21);
            this.iconComboBox.SelectedIndexChanged += new System.EventHandler(this.iconComboBox_SelectedIndexChanged);
            // 
            // IconPreview
            // 
            this.IconPreview.Location = new System.Drawing.Point(285, 104);
            this.IconPreview.Name = "IconPreview";
            this.IconPreview.Size = new System.Drawing.Size(20, 20);
            // 
            // notesLabel
            // 
            this.notesLabel.Location = new System.Drawing.Point(12, 135);
            this.notesLabel.Size = new System.Drawing.Size(80, 20);
            this.notesLabel.Text = "Notes:";
            // 
            // NotesEditField
            // 
            this.NotesEditField.AcceptsReturn = true;
            this.NotesEditField.Location = new System.Drawing.Point(95, 132);
            this.NotesEditField.Multiline = true;
            this.NotesEditField.Name = "NotesEditField";
            this.NotesEditField.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.NotesEditField.Size = new System.Drawing.Size(210, 90);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(149, 235);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(230, 235);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.Text = "Cancel";
            // 
            // RecordDialogBox
            // 
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(317, 270);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.TitleEditField);
            this.Controls.Add(this.loginLabel);
            this.Controls.Add(this.LoginEditField);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.PasswordEditField);
            this.Controls.Add(this.iconLabel);
            this.Controls.Add(this.iconComboBox);
            this.Controls.Add(this.IconPreview);
            this.Controls.Add(this.notesLabel);
            this.Controls.Add(this.NotesEditField);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecordDialogBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Record";
            this.Load += new System.EventHandler(this.RecordDialogBox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.TextBox TitleEditField;
        public System.Windows.Forms.TextBox LoginEditField;
        public System.Windows.Forms.TextBox PasswordEditField;
        public System.Windows.Forms.TextBox NotesEditField;
        public System.Windows.Forms.PictureBox IconPreview;
        private System.Windows.Forms.ComboBox iconComboBox;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label loginLabel;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.Label iconLabel;
        private System.Windows.Forms.Label notesLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        public RecordDialogBox(ImageList imageList, Record record)
        {
            InitializeComponent();
            this.imageList = imageList;
            this.record = record;

            foreach (string key in imageList.Images.Keys)
                iconComboBox.Items.Add(key);
        }

        private void RecordDialogBox_Load(object sender, EventArgs e)
        {
            // If Tag is null or is not one of the keys, no item gets selected and the preview
            // stays blank.
            iconComboBox.SelectedItem = IconPreview.Tag;
        }

        private void iconComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            IconPreview.Tag = iconComboBox.SelectedItem;
            IconPreview.Image = imageList.Images[(string)iconComboBox.SelectedItem];
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (TitleEditField.Text.Length == 0)
            {
                MessageBox.Show("Please enter a title for the record.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // The reference check lets an unrenamed record pass against itself; == is ordinal and
            // case-sensitive, so "Mail" and "mail" can coexist.
            foreach (Record item in record.Category.Records)
            {
                if (item.Title == TitleEditField.Text && item != record)
                {
                    MessageBox.Show(record.Category.Name + " already contains a record with the name '" +
                        item.Title + "'", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
            }

            // Setting DialogResult closes the dialog; the earlier returns leave it open so the
            // title can be corrected.
            DialogResult = DialogResult.OK;
        }
    }
}
