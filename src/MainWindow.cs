/*
 * Implements the main window of a password vault: a category list on the left, the chosen
 * category's records on the right, and menus, toolbar buttons, context menus and keys that route
 * to shared handlers. The Vault held in the vault field is the data model. Each list item carries
 * its Category or Record in Tag, so handlers edit the model through the item and then rebuild or
 * re-add list items to match. Edits set VaultModified, which updates the title bar and drives the
 * save prompts in New, Open, Close, Import and closing. Vaults are stored as XML serialized
 * through a TripleDES CryptoStream and opened by reversing that path. An idle timer, fed by a
 * message filter and Application.Idle, hides the window to the tray until the master password is
 * typed again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace DataVault
{
    public partial class MainWindow : Form, IMessageFilter
    {
        /// <summary>
        /// The open vault, or null when none is open. The VaultModified setter and most handlers
        /// dereference it, so closeToolStripMenuItem_Click clears the backing field directly
        /// instead of going through the setter.
        /// </summary>
        Vault vault;
        /// <summary>
        /// Backing field for VaultModified; true when the in-memory vault has edits that
        /// SaveCurrentVault has not yet written.
        /// </summary>
        bool vaultModified;
        /// <summary>
        /// True while Application_Idle and this form's message filter are registered. It stops
        /// EnableIdleLockdown from subscribing twice and DisableIdleLockdown from removing handlers
        /// that were never added.
        /// </summary>
        bool onIdleActivated;
        /// <summary>
        /// Set by PreFilterMessage on keyboard or mouse input and cleared by Application_Idle when
        /// it restarts the lockdown countdown.
        /// </summary>
        bool inputSinceIdle;
        /// <summary>
        /// The category item most recently passed to the selection handler. Record add, delete and
        /// drag code use it to find the current category even when the category list has no
        /// selection, and it keeps the highlight colours.
        /// </summary>
        ListViewItem lastSelectedCategory = null;

        /// <summary>
        /// Disposes the designer container, which owns the context menus, image list, tray icon and
        /// lockdown timer created with it in InitializeComponent, then lets the Form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires the controls. Menu, toolbar and context-menu items share handlers: Save
        /// on the menu and the toolbar both call saveToolStripMenuItem_Click, and Edit &gt; Delete
        /// goes to toolDeleteButton_Click. Both lists sort ascending, take their icons from
        /// imageList and allow in-place label editing, and only the category list accepts drops.
        /// The lockdown timer starts at 30000 ms, which Application_Idle replaces with the
        /// configured minutes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openVaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.plaintextXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.plaintextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.categoryToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.recordToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.changePasswordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generatePasswordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolSaveButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripAddButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.categoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolDeleteButton = new System.Windows.Forms.ToolStripButton();
            this.passwordGeneratorBtn = new System.Windows.Forms.ToolStripButton();
            this.toolOptionsButton = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.categoryList = new System.Windows.Forms.ListView();
            this.categoryContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CategoryAddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CategoryEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CategoryDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.recordList = new System.Windows.Forms.ListView();
            this.recordContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.RecordAddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RecordEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RecordDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RecordCopyPasswordToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.systemTrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.idleLockdownTimer = new System.Windows.Forms.Timer(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.StatusBar_CategoryDescription = new System.Windows.Forms.ToolStripStatusLabel();
            this.mainMenu.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.categoryContextMenu.SuspendLayout();
            this.recordContextMenu.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Size = new System.Drawing.Size(507, 24);
            this.mainMenu.TabIndex = 0;
            this.mainMenu.Text = "mainMenu";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openVaultToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.toolStripSeparator2,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.plaintextXMLToolStripMenuItem,
            this.plaintextToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newToolStripMenuItem.Image")));
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.newToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.newToolStripMenuItem.Text = "&New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openVaultToolStripMenuItem
            // 
            this.openVaultToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openVaultToolStripMenuItem.Image")));
            this.openVaultToolStripMenuItem.Name = "openVaultToolStripMenuItem";
            this.openVaultToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openVaultToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.openVaultToolStripMenuItem.Text = "&Open";
            this.openVaultToolStripMenuItem.Click += new System.EventHandler(this.openVaultToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("closeToolStripMenuItem.Image")));
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.closeToolStripMenuItem.Text = "&Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(189, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripMenuItem.Image")));
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveAsToolStripMenuItem.Image")));
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.S)));
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.saveAsToolStripMenuItem.Text = "Save &As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // plaintextXMLToolStripMenuItem
            // 
            this.plaintextXMLToolStripMenuItem.Name = "plaintextXMLToolStripMenuItem";
            this.plaintextXMLToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.plaintextXMLToolStripMenuItem.Text = "&Export Plaintext XML";
            this.plaintextXMLToolStripMenuItem.Click += new System.EventHandler(this.plaintextXMLToolStripMenuItem_Click);
            // 
            // plaintextToolStripMenuItem
            // 
            this.plaintextToolStripMenuItem.Name = "plaintextToolStripMenuItem";
            this.plaintextToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.plaintextToolStripMenuItem.Text = "&Import Plaintext XML";
            this.plaintextToolStripMenuItem.Click += new System.EventHandler(this.plaintextToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(189, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.exitToolStripMenuItem.Text = "&Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.createToolStripMenuItem,
            this.changePasswordToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.deleteToolStripMenuItem.Text = "&Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.toolDeleteButton_Click);
            // 
            // createToolStripMenuItem
            // 
            this.createToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.categoryToolStripMenuItem1,
            this.recordToolStripMenuItem1});
            this.createToolStripMenuItem.Name = "createToolStripMenuItem";
            this.createToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.createToolStripMenuItem.Text = "&Add";
            // 
            // categoryToolStripMenuItem1
            // 
            this.categoryToolStripMenuItem1.Name = "categoryToolStripMenuItem1";
            this.categoryToolStripMenuItem1.Size = new System.Drawing.Size(130, 22);
            this.categoryToolStripMenuItem1.Text = "Category";
            this.categoryToolStripMenuItem1.Click += new System.EventHandler(this.categoryToolStripMenuItem_Click);
            // 
            // recordToolStripMenuItem1
            // 
            this.recordToolStripMenuItem1.Name = "recordToolStripMenuItem1";
            this.recordToolStripMenuItem1.Size = new System.Drawing.Size(130, 22);
            this.recordToolStripMenuItem1.Text = "Record";
            this.recordToolStripMenuItem1.Click += new System.EventHandler(this.recordToolStripMenuItem_Click);
            // 
            // changePasswordToolStripMenuItem
            // 
            this.changePasswordToolStripMenuItem.Name = "changePasswordToolStripMenuItem";
            this.changePasswordToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.changePasswordToolStripMenuItem.Text = "&Change Vault Password";
            this.changePasswordToolStripMenuItem.Click += new System.EventHandler(this.changePasswordToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.generatePasswordToolStripMenuItem,
            this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // generatePasswordToolStripMenuItem
            // 
            this.generatePasswordToolStripMenuItem.Name = "generatePasswordToolStripMenuItem";
            this.generatePasswordToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.generatePasswordToolStripMenuItem.Text = "&Generate Password";
            this.generatePasswordToolStripMenuItem.Click += new System.EventHandler(this.passwordGeneratorBtn_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.optionsToolStripMenuItem.Text = "&Options";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.toolOptionsButton_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aboutToolStripMenuItem.Image")));
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolSaveButton,
            this.toolStripAddButton,
            this.toolDeleteButton,
            this.passwordGeneratorBtn,
            this.toolOptionsButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(507, 39);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolSaveButton
            // 
            this.toolSaveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolSaveButton.Image = ((System.Drawing.Image)(resources.GetObject("toolSaveButton.Image")));
            this.toolSaveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolSaveButton.Name = "toolSaveButton";
            this.toolSaveButton.Size = new System.Drawing.Size(36, 36);
            this.toolSaveButton.Text = "Save";
            this.toolSaveButton.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripAddButton
            // 
            this.toolStripAddButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripAddButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.categoryToolStripMenuItem,
            this.recordToolStripMenuItem});
            this.toolStripAddButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripAddButton.Image")));
            this.toolStripAddButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripAddButton.Name = "toolStripAddButton";
            this.toolStripAddButton.Size = new System.Drawing.Size(45, 36);
            this.toolStripAddButton.Text = "Add";
            // 
            // categoryToolStripMenuItem
            // 
            this.categoryToolStripMenuItem.Name = "categoryToolStripMenuItem";
            this.categoryToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.categoryToolStripMenuItem.Text = "Category";
            this.categoryToolStripMenuItem.Click += new System.EventHandler(this.categoryToolStripMenuItem_Click);
            // 
            // recordToolStripMenuItem
            // 
            this.recordToolStripMenuItem.Name = "recordToolStripMenuItem";
            this.recordToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.recordToolStripMenuItem.Text = "Record";
            this.recordToolStripMenuItem.Click += new System.EventHandler(this.recordToolStripMenuItem_Click);
            // 
            // toolDeleteButton
            // 
            this.toolDeleteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolDeleteButton.Image = ((System.Drawing.Image)(resources.GetObject("toolDeleteButton.Image")));
            this.toolDeleteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolDeleteButton.Name = "toolDeleteButton";
            this.toolDeleteButton.Size = new System.Drawing.Size(36, 36);
            this.toolDeleteButton.Text = "Delete";
            this.toolDeleteButton.Click += new System.EventHandler(this.toolDeleteButton_Click);
            // 
            // passwordGeneratorBtn
            // 
            this.passwordGeneratorBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.passwordGeneratorBtn.Image = ((System.Drawing.Image)(resources.GetObject("passwordGeneratorBtn.Image")));
            this.passwordGeneratorBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.passwordGeneratorBtn.Name = "passwordGeneratorBtn";
            this.passwordGeneratorBtn.Size = new System.Drawing.Size(36, 36);
            this.passwordGeneratorBtn.Text = "Password Generator";
            this.passwordGeneratorBtn.Click += new System.EventHandler(this.passwordGeneratorBtn_Click);
            // 
            // toolOptionsButton
            // 
            this.toolOptionsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolOptionsButton.Image = ((System.Drawing.Image)(resources.GetObject("toolOptionsButton.Image")));
            this.toolOptionsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolOptionsButton.Name = "toolOptionsButton";
            this.toolOptionsButton.Size = new System.Drawing.Size(36, 36);
            this.toolOptionsButton.Text = "Options";
            this.toolOptionsButton.Click += new System.EventHandler(this.toolOptionsButton_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 63);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.categoryList);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.recordList);
            this.splitContainer1.Size = new System.Drawing.Size(507, 324);
            this.splitContainer1.SplitterDistance = 169;
            this.splitContainer1.TabIndex = 2;
            // 
            // categoryList
            // 
            this.categoryList.AllowDrop = true;
            this.categoryList.ContextMenuStrip = this.categoryContextMenu;
            this.categoryList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.categoryList.LabelEdit = true;
            this.categoryList.LargeImageList = this.imageList;
            this.categoryList.Location = new System.Drawing.Point(0, 0);
            this.categoryList.MultiSelect = false;
            this.categoryList.Name = "categoryList";
            this.categoryList.ShowItemToolTips = true;
            this.categoryList.Size = new System.Drawing.Size(169, 324);
            this.categoryList.SmallImageList = this.imageList;
            this.categoryList.Sorting = SortOrder.Ascending;
            this.categoryList.TabIndex = 0;
            this.categoryList.UseCompatibleStateImageBehavior = false;
            this.categoryList.View = System.Windows.Forms.View.List;
            this.categoryList.DragEnter += new System.Windows.Forms.DragEventHandler(this.categoryList_DragEnter);
            this.categoryList.ItemActivate += new EventHandler(this.categoryList_NodeMouseDoubleClick);
            this.categoryList.DragDrop += new System.Windows.Forms.DragEventHandler(this.categoryList_DragDrop);
            this.categoryList.DragOver += new System.Windows.Forms.DragEventHandler(this.categoryList_DragOver);
            this.categoryList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.categoryList_KeyDown);
            this.categoryList.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.categoryList_AfterSelect);
            this.categoryList.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.categoryList_AfterLabelEdit);
            // 
            // categoryContextMenu
            // 
            this.categoryContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CategoryAddToolStripMenuItem,
            this.CategoryEditToolStripMenuItem,
            this.CategoryDeleteToolStripMenuItem});
            this.categoryContextMenu.Name = "categoryContextMenu";
            this.categoryContextMenu.ShowImageMargin = false;
            this.categoryContextMenu.Size = new System.Drawing.Size(131, 70);
            this.categoryContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.categoryContextMenu_Opening);
            // 
            // CategoryAddToolStripMenuItem
            // 
            this.CategoryAddToolStripMenuItem.Name = "CategoryAddToolStripMenuItem";
            this.CategoryAddToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.CategoryAddToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.CategoryAddToolStripMenuItem.Text = "&Add";
            this.CategoryAddToolStripMenuItem.Click += new System.EventHandler(this.categoryToolStripMenuItem_Click);
            // 
            // CategoryEditToolStripMenuItem
            // 
            this.CategoryEditToolStripMenuItem.Name = "CategoryEditToolStripMenuItem";
            this.CategoryEditToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.CategoryEditToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.CategoryEditToolStripMenuItem.Text = "&Edit";
            this.CategoryEditToolStripMenuItem.Click += new System.EventHandler(this.CategoryEditToolStripMenuItem_Click);
            // 
            // CategoryDeleteToolStripMenuItem
            // 
            this.CategoryDeleteToolStripMenuItem.Name = "CategoryDeleteToolStripMenuItem";
            this.CategoryDeleteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.CategoryDeleteToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.CategoryDeleteToolStripMenuItem.Text = "&Delete";
            this.CategoryDeleteToolStripMenuItem.Click += new System.EventHandler(this.CategoryDeleteToolStripMenuItem_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "amex");
            this.imageList.Images.SetKeyName(1, "application_key");
            this.imageList.Images.SetKeyName(2, "book_key");
            this.imageList.Images.SetKeyName(3, "building_key");
            this.imageList.Images.SetKeyName(4, "bullet_key");
            this.imageList.Images.SetKeyName(5, "coins");
            this.imageList.Images.SetKeyName(6, "computer_key");
            this.imageList.Images.SetKeyName(7, "creditcards");
            this.imageList.Images.SetKeyName(8, "cup_key");
            this.imageList.Images.SetKeyName(9, "database_key");
            this.imageList.Images.SetKeyName(10, "discover");
            this.imageList.Images.SetKeyName(11, "drive_key");
            this.imageList.Images.SetKeyName(12, "dvd_key");
            this.imageList.Images.SetKeyName(13, "eCheck");
            this.imageList.Images.SetKeyName(14, "film_key");
            this.imageList.Images.SetKeyName(15, "folder");
            this.imageList.Images.SetKeyName(16, "folder_key");
            this.imageList.Images.SetKeyName(17, "group_key");
            this.imageList.Images.SetKeyName(18, "key");
            this.imageList.Images.SetKeyName(19, "key_go");
            this.imageList.Images.SetKeyName(20, "lock");
            this.imageList.Images.SetKeyName(21, "lock_add");
            this.imageList.Images.SetKeyName(22, "lock_break");
            this.imageList.Images.SetKeyName(23, "lock_delete");
            this.imageList.Images.SetKeyName(24, "lock_edit");
            this.imageList.Images.SetKeyName(25, "lock_go");
            this.imageList.Images.SetKeyName(26, "lock_open");
            this.imageList.Images.SetKeyName(27, "masterCard");
            this.imageList.Images.SetKeyName(28, "money");
            this.imageList.Images.SetKeyName(29, "money_dollar");
            this.imageList.Images.SetKeyName(30, "money_euro");
            this.imageList.Images.SetKeyName(31, "money_pound");
            this.imageList.Images.SetKeyName(32, "money_yen");
            this.imageList.Images.SetKeyName(33, "Options 2");
            this.imageList.Images.SetKeyName(34, "Padlock Locked");
            this.imageList.Images.SetKeyName(35, "Padlock Opened");
            this.imageList.Images.SetKeyName(36, "page_key");
            this.imageList.Images.SetKeyName(37, "Password");
            this.imageList.Images.SetKeyName(38, "paypal");
            this.imageList.Images.SetKeyName(39, "Personal Bag");
            this.imageList.Images.SetKeyName(40, "picture_key");
            this.imageList.Images.SetKeyName(41, "report_key");
            this.imageList.Images.SetKeyName(42, "ruby_key");
            this.imageList.Images.SetKeyName(43, "Safe");
            this.imageList.Images.SetKeyName(44, "script_key");
            this.imageList.Images.SetKeyName(45, "server_key");
            this.imageList.Images.SetKeyName(46, "shape_square_key");
            this.imageList.Images.SetKeyName(47, "shield");
            this.imageList.Images.SetKeyName(48, "table_key");
            this.imageList.Images.SetKeyName(49, "telephone_key");
            this.imageList.Images.SetKeyName(50, "textfield_key");
            this.imageList.Images.SetKeyName(51, "visa");
            // 
            // recordList
            // 
            this.recordList.ContextMenuStrip = this.recordContextMenu;
            this.recordList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recordList.LabelEdit = true;
            this.recordList.LargeImageList = this.imageList;
            this.recordList.Location = new System.Drawing.Point(0, 0);
            this.recordList.Name = "recordList";
            this.recordList.Size = new System.Drawing.Size(334, 324);
            this.recordList.SmallImageList = this.imageList;
            this.recordList.Sorting = SortOrder.Ascending;
            this.recordList.TabIndex = 0;
            this.recordList.UseCompatibleStateImageBehavior = false;
            this.recordList.View = System.Windows.Forms.View.List;
            this.recordList.ItemActivate += new System.EventHandler(this.recordList_ItemActivate);
            this.recordList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.recordList_KeyDown);
            this.recordList.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.recordList_AfterLabelEdit);
            this.recordList.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.recordList_ItemDrag);
            // 
            // recordContextMenu
            // 
            this.recordContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RecordAddToolStripMenuItem,
            this.RecordEditToolStripMenuItem,
            this.RecordDeleteToolStripMenuItem,
            this.RecordCopyPasswordToClipboardToolStripMenuItem});
            this.recordContextMenu.Name = "recordContextMenu";
            this.recordContextMenu.ShowImageMargin = false;
            this.recordContextMenu.Size = new System.Drawing.Size(174, 92);
            this.recordContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.recordContextMenu_Opening);
            // 
            // RecordAddToolStripMenuItem
            // 
            this.RecordAddToolStripMenuItem.Name = "RecordAddToolStripMenuItem";
            this.RecordAddToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.RecordAddToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.RecordAddToolStripMenuItem.Text = "&Add";
            this.RecordAddToolStripMenuItem.Click += new System.EventHandler(this.recordToolStripMenuItem_Click);
            // 
            // RecordEditToolStripMenuItem
            // 
            this.RecordEditToolStripMenuItem.Name = "RecordEditToolStripMenuItem";
            this.RecordEditToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.RecordEditToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.RecordEditToolStripMenuItem.Text = "&Edit";
            this.RecordEditToolStripMenuItem.Click += new System.EventHandler(this.RecordEditToolStripMenuItem_Click);
            // 
            // RecordDeleteToolStripMenuItem
            // 
            this.RecordDeleteToolStripMenuItem.Name = "RecordDeleteToolStripMenuItem";
            this.RecordDeleteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.RecordDeleteToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.RecordDeleteToolStripMenuItem.Text = "&Delete";
            this.RecordDeleteToolStripMenuItem.Click += new System.EventHandler(this.RecordDeleteToolStripMenuItem_Click);
            // 
            // RecordCopyPasswordToClipboardToolStripMenuItem
            // 
            this.RecordCopyPasswordToClipboardToolStripMenuItem.Name = "RecordCopyPasswordToClipboardToolStripMenuItem";
            this.RecordCopyPasswordToClipboardToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.RecordCopyPasswordToClipboardToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.RecordCopyPasswordToClipboardToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.RecordCopyPasswordToClipboardToolStripMenuItem.Text = "&Copy Password";
            this.RecordCopyPasswordToClipboardToolStripMenuItem.ToolTipText = "Copy the record\'s password to the clipboard";
            this.RecordCopyPasswordToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyPasswordToClipboardToolStripMenuItem_Click);
            // 
            // systemTrayIcon
            // 
            this.systemTrayIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.systemTrayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("systemTrayIcon.Icon")));
            this.systemTrayIcon.Text = "Data Vault";
            this.systemTrayIcon.Click += new System.EventHandler(this.systemTrayIcon_Click);
            // 
            // idleLockdownTimer
            // 
            this.idleLockdownTimer.Interval = 30000;
            this.idleLockdownTimer.Tick += new System.EventHandler(this.idleLockdownTimer_Tick);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusBar_CategoryDescription});
            this.statusStrip1.Location = new System.Drawing.Point(0, 387);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(507, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip";
            // 
            // StatusBar_CategoryDescription
            // 
            this.StatusBar_CategoryDescription.Name = "StatusBar_CategoryDescription";
            this.StatusBar_CategoryDescription.Size = new System.Drawing.Size(0, 17);
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(507, 409);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.mainMenu);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mainMenu;
            this.Name = "MainWindow";
            this.Text = "Data Vault";
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.categoryContextMenu.ResumeLayout(false);
            this.recordContextMenu.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }	

		/// <summary>
		/// Owner of the non-control components; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView categoryList;
        private System.Windows.Forms.ToolStripMenuItem openVaultToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// Icons addressed by string key. Category.ImageKey and Record.ImageKey values are looked
        /// up here for list items and dialog previews.
        /// </summary>
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ListView recordList;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton toolStripAddButton;
        private System.Windows.Forms.ToolStripMenuItem categoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recordToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolDeleteButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem plaintextXMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem plaintextToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton passwordGeneratorBtn;
        private System.Windows.Forms.ToolStripButton toolOptionsButton;
        /// <summary>
        /// Counts down the idle period; its Tick hides the window to the tray.
        /// </summary>
        private System.Windows.Forms.Timer idleLockdownTimer;
        private System.Windows.Forms.NotifyIcon systemTrayIcon;
        private System.Windows.Forms.ContextMenuStrip categoryContextMenu;
        /// <summary>
        /// These context-menu items are public; the menus' Opening handlers set their Enabled state
        /// each time a menu opens.
        /// </summary>
        public System.Windows.Forms.ToolStripMenuItem CategoryAddToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem CategoryEditToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem CategoryDeleteToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip recordContextMenu;
        public System.Windows.Forms.ToolStripMenuItem RecordAddToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem RecordEditToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem RecordDeleteToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem RecordCopyPasswordToClipboardToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem createToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem categoryToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem recordToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem generatePasswordToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        /// <summary>
        /// Shows the Description of the category last picked in the category list.
        /// </summary>
        public System.Windows.Forms.ToolStripStatusLabel StatusBar_CategoryDescription;
        private System.Windows.Forms.ToolStripMenuItem changePasswordToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolSaveButton;

		/// <summary>
		/// Reports unsaved changes and keeps the title bar in step. A saved vault shows its file
		/// name, an edited one adds an asterisk, and an edited vault with no file name shows
		/// Untitled. The setter reads vault.FileName, so call it only while a vault is open.
		/// </summary>
		public bool VaultModified
		{
			get
			{
				return vaultModified;
			}
			set
			{
				vaultModified = value;

				if(vaultModified)
				{
                    // FileName is empty for a vault made by New that has not yet been saved.
                    if (vault.FileName.Length != 0)
                        this.Text = Path.GetFileName(vault.FileName) + "* - Data Vault";
                    else
                        this.Text = "Untitled - Data Vault";
				}
				else
				{
					this.Text = Path.GetFileName(vault.FileName) + " - Data Vault";
				}
			}
		}

		/// <summary>
		/// Starts with every vault-specific control disabled; they are enabled once New, OpenVault
		/// or Import has a vault in place. Settings then decide whether to reopen the last vault,
		/// start idle lockdown and show the tip dialog.
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();
            DisableVaultControls();

            // OpenVault writes LastOpenVault after each successful open, so this reopens the most
            // recent vault, still behind its password prompt.
            if (Properties.Settings.Default.AutoOpenLastVault)
            {
                if (!File.Exists(Properties.Settings.Default.LastOpenVault))
                {
                    MessageBox.Show("Unable to open previously used vault: file does not exist.", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else
                {
                    OpenVault(Properties.Settings.Default.LastOpenVault);
                }
            }

            if (Properties.Settings.Default.AutoLockdownEnabled)
            {
                EnableIdleLockdown();
            }

            if (Properties.Settings.Default.ShowStartupTip)
            {
                // Shows the main window first, so the modal tip appears over it rather than while
                // the form is still off screen.
                this.Show();
                StartupTipDlg dlg = new StartupTipDlg();
                dlg.ShowDialog();
            }
		}

		/// <summary>
		/// Opens the edit dialog for the first selected record, filled from the Record in its Tag.
		/// On OK every field is written back to that same Record object, so the category's Records
		/// list needs no update.
		/// </summary>
		private void recordList_ItemActivate(object sender, System.EventArgs e)
		{
			if(recordList.SelectedIndices.Count != 0)
			{
				Record record = (Record)recordList.Items[recordList.SelectedIndices[0]].Tag;
                RecordDialogBox dlg = new RecordDialogBox(imageList, record);
				dlg.TitleEditField.Text = record.Title;
				dlg.Text = recordList.SelectedItems[0].Text;
				dlg.LoginEditField.Text = record.Login;
				dlg.PasswordEditField.Text = record.Password;
				dlg.IconPreview.Tag = record.ImageKey;
				dlg.IconPreview.Image = imageList.Images[record.ImageKey];
                // Notes are split on line feeds to fill the multi-line box; on OK the edited Text
                // is stored back whole.
                dlg.NotesEditField.Lines = record.Notes.Split(new char[] { '\n' });

				if(dlg.ShowDialog() == DialogResult.OK)
				{
					record.Login = dlg.LoginEditField.Text;
					record.Password = dlg.PasswordEditField.Text;
					record.Notes = dlg.NotesEditField.Text;
					record.ImageKey = (string)dlg.IconPreview.Tag;
					record.Title = dlg.TitleEditField.Text;
                    // The item is removed and added again so it shows the new title and icon and
                    // is placed by the list's ascending sort. The new item carries the same Record
                    // as its Tag.
                    recordList.Items.Remove(recordList.SelectedItems[0]);
                    ListViewItem item = recordList.Items.Add(record.Title, record.ImageKey);
                    item.Tag = record;
					VaultModified = true;
				}
			}
		}

		/// <summary>
		/// Offers to save a modified vault first. Choosing Yes on an untitled vault asks for a
		/// path, and backing out of that dialog aborts New, as does Cancel. The lists are cleared
		/// and a vault with one Default category is built only after CreateMasterPassword returns
		/// OK, so cancelling that dialog leaves the current vault open.
		/// </summary>
		private void newToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(VaultModified)
			{
				DialogResult res = MessageBox.Show("Do you want to save the current vault?", "Message", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				if(res == DialogResult.Yes)
				{
					if(vault.FileName == "")
					{
						SaveFileDialog dlg = new SaveFileDialog();

						if(dlg.ShowDialog() == DialogResult.OK)
						{
							vault.FileName = dlg.FileName;
						}
						else
						{
							return;
						}
					}

					// Saves with the current vault's own password, before vault is replaced below.
					SaveCurrentVault(vault.FileName, vault.Password);
				}
				else if(res == DialogResult.Cancel)
				{
					return;
				}

			}

			CreateMasterPassword dlg2 = new CreateMasterPassword();
			if(dlg2.ShowDialog() == DialogResult.OK)
			{
				categoryList.Items.Clear();
				recordList.Clear();

				// The new vault has an empty FileName, so the title shows Untitled until the first
				// save.
				vault = new Vault();
                vault.Password = dlg2.passwordEditField.Text;

				Category defaultCategory = new Category();
				defaultCategory.Name = "Default";
				defaultCategory.ImageKey = Category.DefaultImageKey;
				// A vault keeps at least one category; the delete handlers refuse to remove the
				// last one.
				vault.Categories.Add(defaultCategory);

				// Uses the key, text, image-key overload, so the item's key is the category name.
				ListViewItem item = categoryList.Items.Add("Default", "Default", defaultCategory.ImageKey);
				item.Tag = defaultCategory;
				item.ToolTipText = defaultCategory.Description;

				// Marked modified at once, so closing the window or opening another vault prompts
				// to save this new one.
				VaultModified = true;
				EnableVaultControls();
			}
		}

		/// <summary>
		/// Saves to the vault's current file and asks for a path only when it has none. Cancelling
		/// that dialog saves nothing and leaves FileName empty.
		/// </summary>
		private void saveToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(vault.FileName == "")
			{
				SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "Vault Files (*.vlt)|*.vlt|All Files (*.*)|*.*";

				if(dlg.ShowDialog() == DialogResult.OK)
				{
					vault.FileName = dlg.FileName;
				}
				else
				{
					return;
				}
			}
			SaveCurrentVault(vault.FileName, vault.Password);
		}

        /// <summary>
        /// Always asks for a path. On OK the vault is re-bound to that path, so later plain Saves
        /// go there too.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Vault Files (*.vlt)|*.vlt|All Files (*.*)|*.*";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                vault.FileName = dlg.FileName;
            }
            else
            {
                return;
            }
            SaveCurrentVault(vault.FileName, vault.Password);
        }

        /// <summary>
        /// Writes the vault encrypted. PasswordDeriveBytes with SHA1 derives a 192-bit TripleDES
        /// key from the password, the Vault is XML-serialized straight through an encrypting
        /// CryptoStream into the file, and VaultModified is cleared. OpenVault repeats the same
        /// derivation with the same fixed IV to read the file back. Any change to the algorithm,
        /// hash, key size or IV here needs the same change there, and files written before the
        /// change would no longer open.
        /// </summary>
        private void SaveCurrentVault(string fileName, string password)
        {
            byte[] key = null;
            byte[] salt = new byte[20];
            // TripleDES works on 8-byte blocks, so the IV is 8 bytes. OpenVault uses the identical
            // array, and the IV is not written to the file.
            byte[] iv = { 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02 };

            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();

            // FileMode.Create truncates any existing file before anything is encrypted into it.
            FileStream fileStream = new FileStream(fileName, FileMode.Create);

            rng.GetBytes(salt);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, salt);
            // 192 bits gives the 24-byte key that TripleDES takes.
            key = pdb.CryptDeriveKey("TripleDES", "SHA1", 192, iv);

            CryptoStream cryptoStream = new CryptoStream(fileStream,
                TripleDES.Create().CreateEncryptor(key, iv), CryptoStreamMode.Write);

            XmlSerializer xml = new XmlSerializer(typeof(Vault));
            xml.Serialize(cryptoStream, vault);

            // FlushFinalBlock pads and writes the last cipher block; closing only the FileStream
            // without it would leave that block out of the file.
            cryptoStream.FlushFinalBlock();
            fileStream.Close();

            VaultModified = false;
        }

        /// <summary>
        /// Commits an in-place record rename. A null Label means the edit produced no new text, so
        /// nothing changes. The new title is refused when any record in the same category already
        /// has it, which keeps titles unique within a category; the drag-and-drop conflict check
        /// also compares titles.
        /// </summary>
        private void recordList_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
            Record editRecord = (Record)recordList.Items[e.Item].Tag;

            if (e.Label == null)
                return;

            // Record.Category is set when a record is loaded, created or moved, so this scan
            // covers exactly the category that owns the record.
            foreach (Record item in editRecord.Category.Records)
            {
                if (item.Title == e.Label)
                {
                    MessageBox.Show(editRecord.Category.Name + " already contains a record with the name '" +
                        item.Title + "'", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.CancelEdit = true;
                    return;
                }
            }

            editRecord.Title = e.Label;

            VaultModified = true;
		}

		/// <summary>
		/// Commits an in-place category rename. An empty name is refused silently, and a name
		/// already used by a category is refused with a message, so category names stay unique.
		/// Drag-and-drop compares categories by name and depends on that.
		/// </summary>
		private void categoryList_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			// The category list allows only one selection, so the selected item is taken as the
			// one being renamed.
			Category editCategory = (Category)categoryList.SelectedItems[0].Tag;

			if(e.Label != null)
			{
				if(e.Label.Length == 0)
				{
					e.CancelEdit = true;
				}
				else if (this.IsCategoryNameInUse(e.Label))
				{
					e.CancelEdit = true;
					MessageBox.Show("The category name '" + e.Label + "' is already in use", "Error",
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				else
				{
					editCategory.Name = e.Label;
					VaultModified = true;
				}
			}
		}

		/// <summary>
		/// Unlike New, this prompts whenever a vault is open, modified or not. Yes saves it, asking
		/// for a path if it has none; Cancel, or backing out of that path dialog, keeps it open.
		/// The file picked next goes to OpenVault, which asks for its password.
		/// </summary>
		private void openVaultToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(vault != null)
			{
				DialogResult res = MessageBox.Show("Do you want to save the current vault?", "Message", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				if(res == DialogResult.Yes)
				{
					if(vault.FileName == "")
					{
						SaveFileDialog dlg = new SaveFileDialog();

						if(dlg.ShowDialog() == DialogResult.OK)
						{
							vault.FileName = dlg.FileName;
						}
						else
						{
							return;
						}
					}

					SaveCurrentVault(vault.FileName, vault.Password);
				}
				else if(res == DialogResult.Cancel)
				{
					return;
				}
			}
            
			OpenFileDialog dlg2 = new OpenFileDialog();
            dlg2.Filter = "Vault Files (*.vlt)|*.vlt|All Files (*.*)|*.*";

			if(dlg2.ShowDialog() == DialogResult.OK)
			{
                OpenVault(dlg2.FileName);
			}
		}

		/// <summary>
		/// Wired to ItemSelectionChanged, which fires on deselection as well as selection. The
		/// handler does not check e.IsSelected, so every event refills the record list from
		/// e.Item's category and moves lastSelectedCategory to it. When the user switches
		/// categories, the last event decides what is shown.
		/// </summary>
		private void categoryList_AfterSelect(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			Category record = (Category)e.Item.Tag;

			// Record items are rebuilt from the model each time, so items from the previously
			// shown category cannot remain.
			recordList.Clear();
			recordList.SelectedItems.Clear();
			
			foreach(Record item in record.Records)
			{
				ListViewItem recordItem = recordList.Items.Add(item.Title, item.Title, item.ImageKey);
				recordItem.Tag = item;
			}
			
			// Every item is reset to black on white and only e.Item is painted blue, so one
			// category stays marked even when the list loses focus or its selection.
			foreach(ListViewItem item in categoryList.Items)
			{
				item.ForeColor = Color.Black;
				item.BackColor = Color.White;
			}
			
			e.Item.BackColor = Color.CornflowerBlue;
			e.Item.ForeColor = Color.White;

            // Shows the description of the category just selected in the status bar.
            StatusBar_CategoryDescription.Text = record.Description;
			lastSelectedCategory = e.Item;
		}

		/// <summary>
		/// Builds a Category named New Category with the default icon and lets CategoryDialogBox
		/// edit it with NewCategory set. On OK the dialog fields are copied back, and the category
		/// is added both to the list and to vault.Categories.
		/// </summary>
		private void categoryToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
            // Returns at once when no vault is open.
            if (vault == null)
                return;

			Category category = new Category();
			category.ImageKey = Category.DefaultImageKey;
			category.Name = "New Category";
			
			CategoryDialogBox dlg = new CategoryDialogBox(imageList, category, vault);
			dlg.TitleEditField.Text = category.Name;
			dlg.Text = category.Name;
			dlg.DescriptionEditField.Text = category.Description;
			dlg.IconPreview.Tag = category.ImageKey;
			dlg.IconPreview.Image = imageList.Images[category.ImageKey];
            dlg.NewCategory = true;

			if(dlg.ShowDialog() == DialogResult.OK)
			{
				category.Name = dlg.TitleEditField.Text;
				category.Description = dlg.DescriptionEditField.Text;
				category.ImageKey = (string)dlg.IconPreview.Tag;

				ListViewItem item = categoryList.Items.Add(category.Name, category.Name, category.ImageKey);
				item.ToolTipText = category.Description;
				item.Tag = category;
				
				vault.Categories.Add(category);
				VaultModified = true;
			}
		}

		/// <summary>
		/// Creates a record in the current category. If the category list has no selection, the
		/// last selected category is selected again, which raises ItemSelectionChanged and refills
		/// the record list, so the new item lands in a list showing its own category.
		/// Record.Category is set before the dialog opens, so RecordDialogBox receives a record
		/// that already knows its category.
		/// </summary>
		private void recordToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(vault == null)
				return;

            //enforce the 7 record per vault trial limit
            if (vault.GetRecordCount() >= 7)
            {
                MessageBox.Show("Sorry, but you need to purchase the full version to create more than 7 records",
                    "Trial Limit", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            if (categoryList.SelectedItems.Count == 0)
            {
                // Contains guards against a category item that was deleted after it was last
                // selected.
                if (lastSelectedCategory != null && categoryList.Items.Contains(lastSelectedCategory))
                    lastSelectedCategory.Selected = true;
                else
                {
                    MessageBox.Show("Please select a catagory.", "Notice", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

			Record record = new Record();
            // lastSelectedCategory is non-null here, because any category selection sets it and
            // the branch above returns when neither exists.
            Category category = (Category)lastSelectedCategory.Tag;
			record.Category = category;
			RecordDialogBox dlg = new RecordDialogBox(imageList, record);

			dlg.TitleEditField.Text = "New Record";
			dlg.IconPreview.Image = imageList.Images[Record.DefaultImageKey];
			dlg.IconPreview.Tag = Record.DefaultImageKey;

			if(dlg.ShowDialog() == DialogResult.OK)
			{
				record.Title = dlg.TitleEditField.Text;
				record.Login = dlg.LoginEditField.Text;
				record.Password = dlg.PasswordEditField.Text;
				record.Notes = dlg.NotesEditField.Text;
				record.ImageKey = (string)dlg.IconPreview.Tag;
				// Uses the text and image-key overload, so this item has no key, unlike items
				// built in categoryList_AfterSelect.
				ListViewItem item = recordList.Items.Add(record.Title, record.ImageKey);
				item.Tag = record;

                // The record joins the model only after OK, so cancelling leaves the category's
                // Records unchanged.
                category.Records.Add(record);
				
				VaultModified = true;
			}
		}

		private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			NewAboutBox dlg = new NewAboutBox();
            dlg.ShowDialog();
		}

        /// <summary>
        /// Writes the vault as unencrypted XML with the same XmlSerializer used inside the
        /// encrypted format, so plaintextToolStripMenuItem_Click can read the file back. The
        /// vault's own FileName is left unchanged.
        /// </summary>
        private void plaintextXMLToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            string fileName = "";

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                fileName = dlg.FileName;
            }
            else
            {
                return;
            }

            // FileMode.Create overwrites any existing file at the chosen path.
            FileStream fileStream = new FileStream(fileName, FileMode.Create);

            XmlSerializer xml = new XmlSerializer(typeof(Vault));
            xml.Serialize(fileStream, vault);

            fileStream.Close();

            VaultModified = false;
        }

        /// <summary>
        /// Replaces the open vault with one read from plaintext XML. The current vault is offered
        /// for saving first. Then the lists are cleared, the XML is deserialized, and the list
        /// items and each record's Category back-reference are rebuilt as OpenVault does. The
        /// imported vault's FileName becomes the XML path.
        /// </summary>
        private void plaintextToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!OfferToSaveVault())
                return;

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                FileStream fileStream = new FileStream(dlg.FileName, FileMode.Open);

                // The lists are cleared only after the FileStream has opened, so a file that
                // cannot be opened leaves the old vault on screen.
                recordList.Items.Clear();
                categoryList.Items.Clear();

                XmlSerializer xml = new XmlSerializer(typeof(Vault));
                vault = (Vault)xml.Deserialize(fileStream);
                vault.FileName = dlg.FileName;

                fileStream.Close();

                foreach (Category item in vault.Categories)
                {
                    ListViewItem catItem = categoryList.Items.Add(item.Name, item.Name, item.ImageKey);
                    catItem.Tag = item;
                    catItem.ToolTipText = item.Description;

                    // Every record's Category is reassigned because the delete, rename and drag
                    // code read it to reach the owning category.
                    foreach (Record record in item.Records)
                        record.Category = item;
                }

                EnableVaultControls();

                this.Text = Path.GetFileName(dlg.FileName) + " - Data Vault";
            }
        }

		private void passwordGeneratorBtn_Click(object sender, System.EventArgs e)
		{
			CreatePassword dlg = new CreatePassword();
			dlg.ShowDialog();
		}

		/// <summary>
		/// Application.Exit raises FormClosing for open forms, so the save and clipboard prompts in
		/// Form1_FormClosing still run.
		/// </summary>
		private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Offers to save, then drops the vault and returns to the no-vault state. The backing
		/// field is cleared directly because the VaultModified setter reads vault.FileName, and
		/// vault is null by then.
		/// </summary>
		private void closeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(!OfferToSaveVault())
				return;

			categoryList.Clear();
			recordList.Clear();
			vault = null;
			vaultModified = false;
			DisableVaultControls();
		}

		// Asks to save a modified vault; false when the user cancels or leaves the save dialog
		private bool OfferToSaveVault()
		{
			// An unmodified vault, or no vault at all, needs no prompt and lets the caller go on.
			if(VaultModified)
			{
				DialogResult res = MessageBox.Show("Do you want to save the current vault?", "Message", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				if(res == DialogResult.Yes)
				{
					// The Save handler asks for a path when the vault has none. If the user
					// cancels that dialog, SaveCurrentVault never runs and VaultModified stays
					// true, so false is returned and the caller stops.
					saveToolStripMenuItem_Click(this, EventArgs.Empty);
					return !VaultModified;
				}
				else if(res == DialogResult.Cancel)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Greys out every command that needs an open vault. EnableVaultControls sets the same
		/// twelve controls back, so a control added to one list belongs in the other. New, Open,
		/// Import, Options, the password generator, About and Exit stay enabled.
		/// </summary>
		private void DisableVaultControls()
		{
            toolDeleteButton.Enabled = false;
			toolStripAddButton.Enabled = false;
			toolSaveButton.Enabled = false;
            saveAsToolStripMenuItem.Enabled = false;
            plaintextXMLToolStripMenuItem.Enabled = false;
            saveToolStripMenuItem.Enabled = false;
            closeToolStripMenuItem.Enabled = false;
			deleteToolStripMenuItem.Enabled = false;
			createToolStripMenuItem.Enabled = false;
			changePasswordToolStripMenuItem.Enabled = false;
            recordContextMenu.Enabled = false;
            categoryContextMenu.Enabled = false;
		}

        /// <summary>
        /// Called once New, OpenVault or Import has put a vault in place.
        /// </summary>
        private void EnableVaultControls()
        {
            toolDeleteButton.Enabled = true;
            toolStripAddButton.Enabled = true;
            toolSaveButton.Enabled = true;
            saveAsToolStripMenuItem.Enabled = true;
            plaintextXMLToolStripMenuItem.Enabled = true;
            saveToolStripMenuItem.Enabled = true;
            closeToolStripMenuItem.Enabled = true;
            deleteToolStripMenuItem.Enabled = true;
            createToolStripMenuItem.Enabled = true;
            changePasswordToolStripMenuItem.Enabled = true;
            recordContextMenu.Enabled = true;
            categoryContextMenu.Enabled = true;
        }

        /// <summary>
        /// Loads an encrypted vault. It asks for the master password, derives the key as
        /// SaveCurrentVault does, and decrypts the first five bytes to check the password. It then
        /// reopens the file and deserializes the whole decrypted stream into a new Vault. After
        /// rebuilding the category list and the records' back-references, it selects the first
        /// category and stores the path as LastOpenVault for the next start.
        /// </summary>
        private void OpenVault(string fileName)
        {
            // The dialog title is the file name, so the user sees which vault the password is for.
            EnterMasterPassword dlg = new EnterMasterPassword();
            dlg.Text = Path.GetFileName(fileName);

            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            FileStream fileStream = new FileStream(fileName, FileMode.Open);

            byte[] key = null;
            byte[] iv = { 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02 };

            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            byte[] salt = new byte[20];
            rng.GetBytes(salt);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(dlg.PasswordEditField.Text, salt);
            key = pdb.CryptDeriveKey("TripleDES", "SHA1", 192, iv);

            CryptoStream cryptoStream = new CryptoStream(fileStream,
                TripleDES.Create().CreateDecryptor(key, iv), CryptoStreamMode.Read);

            // A correct key decrypts the file back to the text SaveCurrentVault wrote, which the
            // check expects to begin with "<?xml". A different key gives other bytes, and the open
            // stops before the lists or the current vault are touched.
            byte[] buffer = new byte[5];
            cryptoStream.Read(buffer, 0, 5);
            String temp = System.Text.Encoding.UTF8.GetString(buffer);

            if (temp != "<?xml")
            {
                MessageBox.Show("Incorrect Password");
                fileStream.Close();
                return;
            }

            // The check consumed the start of the stream, so the file is reopened and decryption
            // restarts from the first byte for the deserializer.
            fileStream.Close();
            fileStream = new FileStream(fileName, FileMode.Open);

            cryptoStream = new CryptoStream(fileStream,
                TripleDES.Create().CreateDecryptor(key, iv), CryptoStreamMode.Read);

            // The current vault is replaced only from here on; a wrong password above leaves it
            // open.
            recordList.Items.Clear();
            categoryList.Items.Clear();

            XmlSerializer xml = new XmlSerializer(typeof(Vault));
            vault = (Vault)xml.Deserialize(cryptoStream);
            vault.FileName = fileName;

            fileStream.Close();

            foreach (Category item in vault.Categories)
            {
                ListViewItem catItem = categoryList.Items.Add(item.Name, item.Name, item.ImageKey);
                catItem.Tag = item;
                catItem.ToolTipText = item.Description;

                // Back-references are restored here as in the import path.
                foreach (Record record in item.Records)
                    record.Category = item;
            }

            EnableVaultControls();

            categoryList.Focus();
            
            // Selecting the first item raises ItemSelectionChanged, which fills the record list
            // and sets lastSelectedCategory.
            if (categoryList.Items.Count != 0)
                categoryList.Items[0].Selected = true;
            
            this.Text = Path.GetFileName(fileName) + " - Data Vault";

            // Stored so the constructor can reopen this vault on the next start when
            // AutoOpenLastVault is set.
            Properties.Settings.Default.LastOpenVault = fileName;
            Properties.Settings.Default.Save();
        }

		/// <summary>
		/// Deletes records or a category, depending on which list has focus. When the record list
		/// is empty, focus moves to the category list first, so the command falls through to
		/// deleting the current category. Record deletion removes each selected item from the list
		/// and its Record from the current category's Records. Category deletion drops the category
		/// with all its records and selects the first one left.
		/// </summary>
		private void toolDeleteButton_Click(object sender, System.EventArgs e)
        {
            if (recordList.Items.Count == 0)
                categoryList.Focus();

            if (recordList.Focused)
            {
                string msg = "Are you sure you want to delete the selected record(s)?";

                if (MessageBox.Show(msg, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    ListView.SelectedListViewItemCollection items = recordList.SelectedItems;

                    foreach (ListViewItem item in items)
                    {
                        Record record = (Record)item.Tag;
                        recordList.Items.Remove(item);
                        // Records are removed from the category in lastSelectedCategory, which is
                        // the one whose records the list shows.
                        Category category = (Category)lastSelectedCategory.Tag;
                        category.Records.Remove(record);
                        VaultModified = true;
                    }
                }
            }
            else if (categoryList.Focused)
            {
                // A vault keeps at least one category, so the last one cannot be deleted.
                if (categoryList.Items.Count == 1)
                {
                    MessageBox.Show("Can not delete the last category.", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                }
                else if (lastSelectedCategory == null)
                {
                    MessageBox.Show("Please Select a Category to delete.", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                }
                else
                {
                    Category category = (Category)lastSelectedCategory.Tag;
                    string msg = "Are you sure you want to delete the category \"" +
                        category.Name + "\" and ALL of the records it contains?";

                    if (MessageBox.Show(msg, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        categoryList.Items.Remove(lastSelectedCategory);
                        vault.Categories.Remove(category);
                        // At least one item remains after the count check. Selecting it refreshes
                        // the record list and moves lastSelectedCategory off the removed item.
                        categoryList.Items[0].Selected = true;
                        VaultModified = true;
                    }
                }
            }
            else
            {
                MessageBox.Show("No item selected for deletion.\nPlease select a category or record.",
                    "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
		}

		/// <summary>
		/// AutoLockdownTime is stored in minutes, and Application_Idle converts it to milliseconds
		/// on the next idle. The enabled setting is read after the dialog closes, and lockdown is
		/// switched on or off to match.
		/// </summary>
		private void toolOptionsButton_Click(object sender, System.EventArgs e)
		{
            Options dlg = new Options();
            // Seeds the dialog's numeric control from the stored value; on OK it is cast back to
            // int.
            dlg.autoLockdownTimer.Value = Properties.Settings.Default.AutoLockdownTime;
            if (dlg.ShowDialog() == DialogResult.OK)
			{
                Properties.Settings.Default.AutoLockdownTime = (int)dlg.autoLockdownTimer.Value;
                Properties.Settings.Default.Save();

                if (Properties.Settings.Default.AutoLockdownEnabled)
                    EnableIdleLockdown();
                else
                    DisableIdleLockdown();
			}
		}

		/// <summary>
		/// Runs on every close, including Application.Exit. A modified vault is offered for saving;
		/// Cancel, or backing out of the path dialog for an untitled vault, sets e.Cancel so the
		/// window stays open. If the setting asks for it, answering Yes then clears the clipboard
		/// when it holds text, which removes a password copied with Copy Password.
		/// </summary>
		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			if(VaultModified)
			{
				DialogResult res = MessageBox.Show("Vault is not saved, would you like to save before exiting?", "Save?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				if(res == DialogResult.Yes)
				{
					if(vault.FileName == "")
					{
						SaveFileDialog dlg = new SaveFileDialog();

						if(dlg.ShowDialog() == DialogResult.OK)
						{
							vault.FileName = dlg.FileName;
						}
						else
						{
							e.Cancel = true;
							return;

						}
					}

					SaveCurrentVault(vault.FileName, vault.Password);
				}
				else if(res == DialogResult.Cancel)
				{
					e.Cancel = true;
					return;
				}
			}

            if (Properties.Settings.Default.PromptForClipboardClear)
            {
                // ContainsText is checked after the prompt, so the user is asked even when the
                // clipboard holds no text.
                if (MessageBox.Show("Clear Clipboard Contents?", "Data Vault",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes &&
                    Clipboard.ContainsText() == true)
                {
                    Clipboard.Clear();
                }
            }
		}

        /// <summary>
        /// Registers Application_Idle and this form's message filter together. The onIdleActivated
        /// flag makes repeated calls, such as from the constructor and then from Options, harmless.
        /// </summary>
        private void EnableIdleLockdown()
        {
            if (onIdleActivated == false)
            {
                onIdleActivated = true;
                Application.Idle += new EventHandler(Application_Idle);
                Application.AddMessageFilter(this);
            }
        }

        /// <summary>
        /// Unhooks both handlers and stops the timer, so no lockdown fires after the option is
        /// turned off. Removing with a new delegate works because delegates compare equal by target
        /// and method.
        /// </summary>
        private void DisableIdleLockdown()
        {
            if (onIdleActivated == true)
            {
                onIdleActivated = false;
                Application.Idle -= new EventHandler(Application_Idle);
                Application.RemoveMessageFilter(this);
                idleLockdownTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Uses string ==, an exact case-sensitive comparison, so "Bank" and "bank" count as
        /// different names.
        /// </summary>
        private bool IsCategoryNameInUse(string name)
        {
            foreach (Category item in vault.Categories)
            {
                if (name == item.Name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Restarts the countdown each time the message queue empties after user input, so the
        /// timer fires only after AutoLockdownTime minutes with no keyboard or mouse activity. It
        /// also starts a stopped timer, as on the first idle after a vault opens. Nothing restarts
        /// while the window is hidden or no vault is open.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            // Mono raises Idle without pause, so the countdown restarts only after input
            if (Visible == true && vault != null && (inputSinceIdle || !idleLockdownTimer.Enabled))
            {
                inputSinceIdle = false;
                // Converts minutes to milliseconds: a setting of 5 gives 5 * 1000 * 60 = 300000
                // ms.
                idleLockdownTimer.Interval = Properties.Settings.Default.AutoLockdownTime * 1000 * 60;
                // Switching Enabled off and on restarts the interval from zero.
                idleLockdownTimer.Enabled = false;
                idleLockdownTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Called for each message the application dispatches while this form is registered as a
        /// filter.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // Keyboard (WM_KEYDOWN to WM_UNICHAR) and mouse (WM_MOUSEMOVE to WM_MOUSEHWHEEL) messages
            if ((m.Msg >= 0x100 && m.Msg <= 0x109) || (m.Msg >= 0x200 && m.Msg <= 0x20E))
                inputSinceIdle = true;
            // Returning false lets every message go on to its control; the filter only watches
            // input.
            return false;
        }

        /// <summary>
        /// Locks the window by hiding it and showing the tray icon; systemTrayIcon_Click asks for
        /// the password to bring it back. The timer is stopped so it does not fire again while
        /// locked, and Application_Idle does not restart it while the window is hidden.
        /// </summary>
        private void idleLockdownTimer_Tick(object sender, EventArgs e)
        {
            if (vault != null)
            {
                this.Visible = false;
                systemTrayIcon.Visible = true;

                // The balloon tip appears only once, because the setting is cleared and saved
                // after it is first shown.
                if (Properties.Settings.Default.ShowSystrayPopup)
                {
                    systemTrayIcon.ShowBalloonTip(5000, "Data Vault",
                        "Click the system tray icon to reactivate Data Vault", ToolTipIcon.Info);

                    Properties.Settings.Default.ShowSystrayPopup = false;
                    Properties.Settings.Default.Save();
                }

                idleLockdownTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Unlocks after a lockdown or a minimize. The typed password is compared with the vault's
        /// in-memory master password. On a match the window is shown and restored to normal size,
        /// and the countdown restarts.
        /// </summary>
        private void systemTrayIcon_Click(object sender, EventArgs e)
        {
            EnterMasterPassword dlg = new EnterMasterPassword();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (dlg.PasswordEditField.Text == vault.Password)
                {
                    systemTrayIcon.Visible = false;
                    this.Visible = true;
                    idleLockdownTimer.Enabled = false;
                    idleLockdownTimer.Enabled = true;
                    WindowState = FormWindowState.Normal;
                }
                else
                    MessageBox.Show("Invalid Password", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Minimizing with a vault open is handled like a lockdown: the optional clipboard prompt
        /// runs, the window is hidden, the timer stops and the tray icon is shown, so restoring
        /// goes through systemTrayIcon_Click and the password. Without a vault the window minimizes
        /// normally.
        /// </summary>
        private void Form1_SizeChanged(object sender, System.EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized && vault != null)
            {
                if (Properties.Settings.Default.PromptForClipboardClear)
                {
                    if (MessageBox.Show("Clear Clipboard Contents?", "Data Vault",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes &&
                        Clipboard.ContainsText() == true)
                    {
                        Clipboard.Clear();
                    }
                }

                Visible = false;
                idleLockdownTimer.Enabled = false;
                systemTrayIcon.Visible = true;

                if (Properties.Settings.Default.ShowSystrayPopup)
                {
                    systemTrayIcon.ShowBalloonTip(5000, "Data Vault",
                        "Click the system tray icon to reactivate Data Vault", ToolTipIcon.Info);

                    Properties.Settings.Default.ShowSystrayPopup = false;
                    Properties.Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// Handles ItemActivate on the category list and edits the selected category in
        /// CategoryDialogBox with NewCategory false. On OK the model is updated and the list item
        /// replaced, so the sorted list and the tooltip pick up the new name, description and icon.
        /// </summary>
        private void categoryList_NodeMouseDoubleClick(object sender, EventArgs e)
        {
            Category category = (Category)categoryList.SelectedItems[0].Tag;

            CategoryDialogBox dlg = new CategoryDialogBox(imageList, category, vault);
            dlg.TitleEditField.Text = category.Name;
            dlg.Text = categoryList.SelectedItems[0].Text;
            dlg.DescriptionEditField.Text = category.Description;
            dlg.IconPreview.Tag = category.ImageKey;
            dlg.IconPreview.Image = imageList.Images[category.ImageKey];
            dlg.NewCategory = false;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                category.Name = dlg.TitleEditField.Text;
                category.Description = dlg.DescriptionEditField.Text;
                category.ImageKey = (string)dlg.IconPreview.Tag;

                categoryList.Items.Remove(categoryList.SelectedItems[0]);
                ListViewItem item = categoryList.Items.Add(category.Name, category.Name, category.ImageKey);
                item.ToolTipText = category.Description;
                item.Tag = category;
                VaultModified = true;
            }
        }

        /// <summary>
        /// Edit and Delete need a selected category; Add is always offered.
        /// </summary>
        private void categoryContextMenu_Opening(object sender, CancelEventArgs e)
        {
            if (categoryList.SelectedItems.Count == 0)
            {
                CategoryAddToolStripMenuItem.Enabled = true;
                CategoryEditToolStripMenuItem.Enabled = false;
                CategoryDeleteToolStripMenuItem.Enabled = false;
            }
            else
            {
                CategoryAddToolStripMenuItem.Enabled = true;
                CategoryEditToolStripMenuItem.Enabled = true;
                CategoryDeleteToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Same edit flow as categoryList_NodeMouseDoubleClick, reached from the context menu. It
        /// reads the category from lastSelectedCategory but takes the dialog title and the item to
        /// replace from the current selection. The Opening handler enables Edit only when a
        /// category is selected, and selecting one sets lastSelectedCategory to it.
        /// </summary>
        private void CategoryEditToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (vault == null)
                return; // Shouldn't ever run
			
            Category category = (Category)lastSelectedCategory.Tag;

            CategoryDialogBox dlg = new CategoryDialogBox(imageList, category, vault);
            dlg.TitleEditField.Text = category.Name;
            dlg.Text = categoryList.SelectedItems[0].Text;
            dlg.DescriptionEditField.Text = category.Description;
            dlg.IconPreview.Tag = category.ImageKey;
            dlg.IconPreview.Image = imageList.Images[category.ImageKey];
            dlg.NewCategory = false;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                category.Name = dlg.TitleEditField.Text;
                category.Description = dlg.DescriptionEditField.Text;
                category.ImageKey = (string)dlg.IconPreview.Tag;

                categoryList.Items.Remove(categoryList.SelectedItems[0]);
                ListViewItem item = categoryList.Items.Add(category.Name, category.Name, category.ImageKey);
                item.ToolTipText = category.Description;
                item.Tag = category;
                VaultModified = true;
            }
        }

        /// <summary>
        /// Context-menu delete. Unlike toolDeleteButton_Click, it takes the selected item directly
        /// instead of lastSelectedCategory and does not depend on focus.
        /// </summary>
        private void CategoryDeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (vault == null)
                return;
            else if (categoryList.Items.Count == 1)
            {
                MessageBox.Show("Can not delete the last category.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else if (categoryList.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please Select a Category to delete.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else
            {
                Category category = (Category)categoryList.SelectedItems[0].Tag;
                string msg = "Are you sure you want to delete the category \"" + category.Name + "\" and ALL of the records it contains?";

                if (MessageBox.Show(msg, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    categoryList.Items.Remove(categoryList.SelectedItems[0]);
                    vault.Categories.Remove(category);
                    categoryList.Items[0].Selected = true;
                    VaultModified = true;
                }
            }
        }

        /// <summary>
        /// Edit and Copy Password act on one record, so they are enabled only for a single
        /// selection. Delete works on any non-empty selection, and Add is always on.
        /// </summary>
        private void recordContextMenu_Opening(object sender, CancelEventArgs e)
        {
            if (recordList.SelectedItems.Count == 0)
            {
                RecordAddToolStripMenuItem.Enabled = true;
                RecordEditToolStripMenuItem.Enabled = false;
                RecordDeleteToolStripMenuItem.Enabled = false;
                RecordCopyPasswordToClipboardToolStripMenuItem.Enabled = false;
            }
            else if (recordList.SelectedIndices.Count == 1)
            {
                RecordAddToolStripMenuItem.Enabled = true;
                RecordEditToolStripMenuItem.Enabled = true;
                RecordDeleteToolStripMenuItem.Enabled = true;
                RecordCopyPasswordToClipboardToolStripMenuItem.Enabled = true;
            }
            else
            {
                RecordAddToolStripMenuItem.Enabled = true;
                RecordEditToolStripMenuItem.Enabled = false;
                RecordDeleteToolStripMenuItem.Enabled = true;
                RecordCopyPasswordToClipboardToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Same edit flow as recordList_ItemActivate, reached from the context menu or its
        /// shortcut.
        /// </summary>
        private void RecordEditToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (vault == null)
                return;
			
            if (recordList.SelectedIndices.Count != 0)
            {
                Record record = (Record)recordList.Items[recordList.SelectedIndices[0]].Tag;
                RecordDialogBox dlg = new RecordDialogBox(imageList, record);
                dlg.TitleEditField.Text = record.Title;
                dlg.Text = recordList.SelectedItems[0].Text;
                dlg.LoginEditField.Text = record.Login;
                dlg.PasswordEditField.Text = record.Password;
                dlg.IconPreview.Tag = record.ImageKey;
                dlg.IconPreview.Image = imageList.Images[record.ImageKey];
                dlg.NotesEditField.Lines = record.Notes.Split(new char[] { '\n' });

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    record.Login = dlg.LoginEditField.Text;
                    record.Password = dlg.PasswordEditField.Text;
                    record.Notes = dlg.NotesEditField.Text;
                    record.ImageKey = (string)dlg.IconPreview.Tag;
                    record.Title = dlg.TitleEditField.Text;
                    recordList.Items.Remove(recordList.SelectedItems[0]);
                    ListViewItem item = recordList.Items.Add(record.Title, record.ImageKey);
                    item.Tag = record;
                    VaultModified = true;
                }
            }
        }

        /// <summary>
        /// Deletes only while the record list has focus. With an empty record list, focus moves to
        /// the category list and nothing is deleted here.
        /// </summary>
        private void RecordDeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (vault == null)
                return;

            if (recordList.Items.Count == 0)
                categoryList.Focus();

            if (recordList.Focused)
            {
                string msg = "Are you sure you want to delete the selected record(s)?";

                if (MessageBox.Show(msg, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    ListView.SelectedListViewItemCollection items = recordList.SelectedItems;

                    foreach (ListViewItem item in items)
                    {
                        Record record = (Record)item.Tag;
                        recordList.Items.Remove(item);
                        Category category = (Category)lastSelectedCategory.Tag;
                        category.Records.Remove(record);
                        VaultModified = true;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the first selected record's password as text through a DataObject; an empty
        /// password leaves the clipboard as it was. Copy Password is enabled only for a single
        /// selection, so index 0 is that record.
        /// </summary>
        private void copyPasswordToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (vault == null)
                return;

            if (((Record)recordList.SelectedItems[0].Tag).Password.Length != 0)
            {
                DataObject data = new DataObject();
                data.SetText(((Record)recordList.SelectedItems[0].Tag).Password);
                Clipboard.SetDataObject(data);
            }
        }

        /// <summary>
        /// The Delete key on the category list removes the current category and all its records
        /// after confirmation, with the same last-category rule as the toolbar.
        /// </summary>
        private void categoryList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && lastSelectedCategory != null)
            {
                if (categoryList.Items.Count == 1)
                {
                    MessageBox.Show("Can not delete the last category.", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                }
                else
                {
                    Category category = (Category)lastSelectedCategory.Tag;
                    string msg = "Are you sure you want to delete the category \"" +
                        category.Name + "\" and ALL of the records it contains?";

                    if (MessageBox.Show(msg, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        categoryList.Items.Remove(lastSelectedCategory);
                        vault.Categories.Remove(category);
                        categoryList.Items[0].Selected = true;
                        VaultModified = true;
                    }
                }
            }
        }

        /// <summary>
        /// The Delete key on the record list removes each selected record, both from the list and
        /// from the current category's Records, after confirmation.
        /// </summary>
        private void recordList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && recordList.SelectedItems.Count != 0)
            {
                string msg = "Are you sure you want to delete the selected record(s)?";

                if (MessageBox.Show(msg, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    ListView.SelectedListViewItemCollection items = recordList.SelectedItems;

                    foreach (ListViewItem item in items)
                    {
                        Record record = (Record)item.Tag;
                        recordList.Items.Remove(item);
                        Category category = (Category)lastSelectedCategory.Tag;
                        category.Records.Remove(record);
                        VaultModified = true;
                    }
                }
            }
        }

        /// <summary>
        /// Only the in-memory password changes. The file keeps its old encryption until the next
        /// save, and the modified flag makes sure the user is prompted for one.
        /// </summary>
        private void changePasswordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PasswordChangeDlg dlg = new PasswordChangeDlg(vault.Password);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                vault.Password = dlg.NewPassword.Text;
                VaultModified = true;
            }
        }

        /// <summary>
        /// Starts a move drag carrying the record list's live SelectedItems collection.
        /// categoryList_DragEnter recognises the data by that collection's type name, and
        /// categoryList_DragDrop reads the selection from recordList itself.
        /// </summary>
        private void recordList_ItemDrag(object sender, ItemDragEventArgs e)
        {
            this.recordList.DoDragDrop(recordList.SelectedItems, DragDropEffects.Move);
        }

        private void categoryList_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts the drag only when one offered format is the full type name of
            // ListView.SelectedListViewItemCollection, which is how the collection passed by
            // recordList_ItemDrag is labelled.
            for (int i = 0; i <= e.Data.GetFormats().Length - 1; i++)
            {
                if (e.Data.GetFormats()[i].Equals(
                        "System.Windows.Forms.ListView+SelectedListViewItemCollection"))
                    e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Moves the selected records to the category under the pointer. The drop point comes in
        /// screen coordinates and is converted to the category list's client coordinates for
        /// GetItemAt; a drop off any item does nothing. Each record leaves its old category, joins
        /// the target and takes the target as its Category, and a title clash asks whether to
        /// overwrite, skip or cancel the rest. The record list and highlight are then rebuilt for
        /// the category still marked as current.
        /// </summary>
        private void categoryList_DragDrop(object sender, DragEventArgs e)
        {
            if (recordList.SelectedItems.Count == 0)
                return;
            Point cp = this.categoryList.PointToClient(new Point(e.X, e.Y));
            ListViewItem droptarget = (ListViewItem)categoryList.GetItemAt(cp.X, cp.Y);
            if (droptarget == null)
                return;
            int index = droptarget.Index;
            ListViewItem dt = categoryList.Items[index];

            // The selection is copied into an array first, because the loop and the rebuild below
            // change the record list and SelectedItems is a live view of it.
            ListViewItem[] items =
                        new ListViewItem[this.recordList.SelectedItems.Count];

            Category category = (Category)dt.Tag;

            for (int i = 0; i <= this.recordList.SelectedItems.Count - 1; i++)
                items[i] = this.recordList.SelectedItems[i];

            bool cancelled = false;

            for (int i = 0; i < items.GetLength(0); i++)
            {
                bool skip = false;

                ListViewItem dragged = items[i];
                Record draggedrecord = (Record)dragged.Tag;

                // Category names are unique, so equal names mean the drop landed on the records'
                // own category. All dragged records come from that one category, so the drop ends
                // on the first item, before anything moves.
                if (draggedrecord.Category.Name == category.Name)
                    return;

                foreach (Record crecord in category.Records)
                {
                    if (crecord.Title == draggedrecord.Title)
                    {
                        YesSkipCancelDlg ysc = new YesSkipCancelDlg(
                            "Record name '" + crecord.Title + "' already exists: Overwrite?",
                            "Record Name Conflict");
                        switch (ysc.ShowDialog())
                        {
                            case DialogResult.Yes:
                                category.Records.Remove(crecord);
                                break; //remove record from vault and add it to new category
                            case DialogResult.No:
                                skip = true;
                                break; //don't move the current record
                            case DialogResult.Cancel:
                                cancelled = true;
                                break; //stop moving the remaining records
                        }
                        break; //break foreach loop
                    }
                }                    

                // On Cancel, records moved earlier in the loop stay moved, and the rebuild below
                // still runs.
                if (cancelled)
                    break;
                    
                if (!skip)
                {
                    draggedrecord.Category.Records.Remove(draggedrecord);
                    category.Records.Add(draggedrecord);
                    draggedrecord.Category = category;
                }
            }

            // The record list is rebuilt from the source category's model, so moved records
            // disappear from it and skipped ones remain.
            this.recordList.Clear();
            recordList.SelectedItems.Clear();

            foreach (Record currentRecord in ((Category)lastSelectedCategory.Tag).Records)
            {
                ListViewItem recordItem =
                    recordList.Items.Add(
                        currentRecord.Title, currentRecord.Title, currentRecord.ImageKey);
                recordItem.Tag = currentRecord;
            }

            foreach (ListViewItem item in categoryList.Items)
            {
                item.ForeColor = Color.Black;
                item.BackColor = Color.White;
            }

            // Restores the category highlight on lastSelectedCategory, replacing the drop-target
            // colour set in categoryList_DragOver.
            lastSelectedCategory.BackColor = Color.CornflowerBlue;
            lastSelectedCategory.ForeColor = Color.White;

            VaultModified = true;
        }

        /// <summary>
        /// Gives drag feedback. Every category is reset, the current category stays blue, and the
        /// category under the pointer is drawn in MidnightBlue. The pointer is converted from
        /// screen to client coordinates as in the drop handler.
        /// </summary>
        private void categoryList_DragOver(object sender, DragEventArgs e)
        {
            if (this.recordList.SelectedItems.Count == 0)
                return;
            Point cp = this.categoryList.PointToClient(new Point(e.X, e.Y));
            ListViewItem dt = (ListViewItem)categoryList.GetItemAt(cp.X, cp.Y);
            if (dt == null)
                return;

            foreach (ListViewItem item in categoryList.Items)
            {
                item.ForeColor = Color.Black;
                item.BackColor = Color.White;
            }

            lastSelectedCategory.BackColor = Color.CornflowerBlue;
            lastSelectedCategory.ForeColor = Color.White;

            dt.ForeColor = Color.White;
            dt.BackColor = Color.MidnightBlue;
        }
    }
}
