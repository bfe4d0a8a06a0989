/*
 * Edits a category's name, description and icon in a modal dialog. The constructor fills the icon
 * picker with the image list's keys. Load then selects whatever key IconPreview.Tag holds, which
 * fires the selection handler to refresh the preview. The caller reads the public edit fields and
 * IconPreview.Tag after an OK result. OK closes the dialog only when the name is non-empty and not
 * taken by another category in the vault.
 */
using System;
using System.Windows.Forms;

namespace DataVault
{
    public class CategoryDialogBox : Form
    {
        ImageList imageList;
        Category category;
        Vault vault;
        /// <summary>
        /// When true, any existing category with the same name blocks OK. When false, the category
        /// being edited is exempt from the duplicate check.
        /// </summary>
        public bool NewCategory;

        private void InitializeComponent()
        {
            this.titleLabel = new System.Windows.Forms.Label();
            this.TitleEditField = new System.Windows.Forms.TextBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.DescriptionEditField = new System.Windows.Forms.TextBox();
            this.iconLabel = new System.Windows.Forms.Label();
            this.iconComboBox = new System.Windows.Forms.ComboBox();
            this.IconPreview = new System.Windows.Forms.PictureBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.Location = new System.Drawing.Point(12, 15);
            this.titleLabel.Size = new System.Drawing.Size(80, 20);
            this.titleLabel.Text = "Name:";
            // 
            // TitleEditField
            // 
            this.TitleEditField.Location = new System.Drawing.Point(95, 12);
            this.TitleEditField.Name = "TitleEditField";
            this.TitleEditField.Size = new System.Drawing.Size(210, 20);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Location = new System.Drawing.Point(12, 45);
            this.descriptionLabel.Size = new System.Drawing.Size(80, 20);
            this.descriptionLabel.Text = "Description:";
            // 
            // DescriptionEditField
            // 
            this.DescriptionEditField.Location = new System.Drawing.Point(95, 42);
            this.DescriptionEditField.Name = "DescriptionEditField";
            this.DescriptionEditField.Size = new System.Drawing.Size(210, 20);
            // 
            // iconLabel
            // 
            this.iconLabel.Location = new System.Drawing.Point(12, 75);
            this.iconLabel.Size = new System.Drawing.Size(80, 20);
            this.iconLabel.Text = "Icon:";
            // 
            // iconComboBox
            // 
            this.iconComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.iconComboBox.Location = new System.Drawing.Point(95, 72);
            this.iconComboBox.Name = "iconComboBox";
            this.iconComboBox.Size = new System.Drawing.Size(182, 21);
            this.iconComboBox.SelectedIndexChanged += new System.EventHandler(this.iconComboBox_SelectedIndexChanged);
            // 
            // IconPreview
            // 
            this.IconPreview.Location = new System.Drawing.Point(285, 74);
            this.IconPreview.Name = "IconPreview";
            this.IconPreview.Size = new System.Drawing.Size(20, 20);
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
            // CategoryDialogBox
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(317, 140);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.TitleEditField);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.DescriptionEditField);
            this.Controls.Add(this.iconLabel);
            this.Controls.Add(this.iconComboBox);
            this.Controls.Add(this.IconPreview);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CategoryDialogBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.CategoryDialogBox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.TextBox TitleEditField;
        public System.Windows.Forms.TextBox DescriptionEditField;
        public System.Windows.Forms.PictureBox IconPreview;
        private System.Windows.Forms.ComboBox iconComboBox;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.Label iconLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        public CategoryDialogBox(ImageList imageList, Category category, Vault vault)
        {
            InitializeComponent();
            this.imageList = imageList;
            this.category = category;
            this.vault = vault;

            // Items follow the image list's key order, so only keys in that list can be chosen.
            foreach (string key in imageList.Images.Keys)
                iconComboBox.Items.Add(key);
        }

        private void CategoryDialogBox_Load(object sender, EventArgs e)
        {
            // Setting SelectedItem raises SelectedIndexChanged, which copies the key back to Tag
            // and shows its image.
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
                MessageBox.Show("Please enter a category name.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            foreach (Category item in vault.Categories)
            {
                // Names are compared exactly, so case matters. Example: renaming "Email" without
                // changing it passes, because the match is the same object. With NewCategory true,
                // the same match is rejected.
                if (item.Name == TitleEditField.Text && (NewCategory || item != category))
                {
                    MessageBox.Show("The category name '" + TitleEditField.Text + "' is already in use", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
            }

            // Setting DialogResult closes the modal dialog. The early returns above keep it open
            // so the user can correct the name.
            DialogResult = DialogResult.OK;
        }
    }
}
