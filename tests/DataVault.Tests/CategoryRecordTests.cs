/*
 * Drives MainWindow through its menus, list handlers and dialogs to check that categories and
 * records are added, edited, renamed, moved and deleted correctly. Each test starts from
 * Ui.NewVault("pw"), whose window holds a single category named Default as the assertions show,
 * and disposes it in a using block. Dialog steps are written as lambdas that fill fields and name
 * buttons, or as expected message texts. Several tests keep the Vault object, so they check the
 * model as well as the lists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace DataVault.Tests
{
    public class CategoryRecordTests
    {
        /// <summary>
        /// Builds a step for CategoryDialogBox: it sets the name and description, always picks the
        /// coins icon so that ImageKey can be checked, and ends with OK.
        /// </summary>
        static Action<Form> CategoryDialog(string name, string description)
        {
            return form =>
            {
                CategoryDialogBox dlg = (CategoryDialogBox)form;
                dlg.TitleEditField.Text = name;
                dlg.DescriptionEditField.Text = description;
                Ui.Field<ComboBox>(form, "iconComboBox").SelectedItem = "coins";
                Ui.Press(form, "OK");
            };
        }

        /// <summary>
        /// Runs the save menu item and then returns the window's private vault field; tests keep
        /// this reference to check the model directly after later edits through the window.
        /// </summary>
        static Vault SavedVault(MainWindow window)
        {
            Ui.Answer(() => Ui.Click(window, "saveToolStripMenuItem"), Ui.File(Ui.Temp(".vlt")));
            return Ui.Field<Vault>(window, "vault");
        }

        [Fact]
        public void CategoryIsAddedSelectedEditedAndDeleted()
        {
            using (MainWindow window = Ui.NewVault("pw"))
            {
                Ui.Answer(() => Ui.Click(window, "categoryToolStripMenuItem"), CategoryDialog("Money", "Banks and cards"));
                // Money follows Default in both insertion order and alphabetical order, so this
                // assertion does not show which order the list uses.
                Assert.Equal(new[] { "Default", "Money" }, Ui.Items(window, "categoryList"));
                Category money = (Category)Ui.Select(window, "categoryList", "Money").Tag;
                Assert.Equal("coins", money.ImageKey);
                // Selecting Money puts its description in the status bar and leaves the record
                // list empty because the category is new.
                Assert.Equal("Banks and cards", Ui.Field<ToolStripStatusLabel>(window, "StatusBar_CategoryDescription").Text);
                Assert.Empty(Ui.Items(window, "recordList"));

                Vault vault = SavedVault(window);
                // The edit changes the same Category object in place, which is why the money
                // reference taken earlier now reads Cash.
                Ui.Answer(() => Ui.Click(window, "CategoryEditToolStripMenuItem"), CategoryDialog("Cash", "Wallet"));
                Assert.Equal("Cash", money.Name);
                Assert.True(window.VaultModified);

                Ui.Select(window, "categoryList", "Cash");
                Ui.Answer(() => Ui.Click(window, "CategoryDeleteToolStripMenuItem"), Ui.Message(
                    "Are you sure you want to delete the category \"Cash\" and ALL of the records it contains?", "Yes"));
                Assert.Equal(new[] { "Default" }, Ui.Items(window, "categoryList"));
                // The Vault kept from the save has one category left, so the delete removed the
                // category from the model as well as from the list.
                Assert.Single(vault.Categories);
            }
        }

        [Fact]
        public void RecordIsAddedEditedRenamedCopiedAndDeleted()
        {
            using (MainWindow window = Ui.NewVault("pw"))
            {
                Ui.AddRecord(window, "Mail", "one");
                Ui.AddRecord(window, "Shop", "two");
                Ui.AddRecord(window, "Bank", "three");
                // Records added as Mail, Shop, Bank are listed as Bank, Mail, Shop, so the record
                // list is sorted by title.
                Assert.Equal(new[] { "Bank", "Mail", "Shop" }, Ui.Items(window, "recordList"));

                Vault vault = SavedVault(window);
                Record mail = (Record)Ui.Select(window, "recordList", "Mail").Tag;
                Ui.Answer(() => Ui.Click(window, "RecordEditToolStripMenuItem"), form =>
                {
                    Assert.Equal("one", ((RecordDialogBox)form).PasswordEditField.Text);
                    ((RecordDialogBox)form).NotesEditField.Text = "line 1\nline 2";
                    Ui.Press(form, "OK");
                });
                Assert.Equal("line 1\nline 2", mail.Notes);
                Assert.True(window.VaultModified);

                ListView records = Ui.Field<ListView>(window, "recordList");
                // The rename calls the AfterLabelEdit handler directly with the item's index and
                // the new label, and the Record behind that item takes the new title.
                LabelEditEventArgs rename = new LabelEditEventArgs(Ui.Select(window, "recordList", "Mail").Index, "Post");
                Ui.Call(window, "recordList_AfterLabelEdit", records, rename);
                Assert.Equal("Post", mail.Title);

                // Mail was the last record selected, so its password "one" is expected on the
                // clipboard.
                Ui.Click(window, "RecordCopyPasswordToClipboardToolStripMenuItem");
                Assert.Equal("one", Clipboard.GetText());

                Ui.Select(window, "recordList", "Bank", "Shop");
                Ui.Answer(() => Ui.Call(window, "recordList_KeyDown", records, new KeyEventArgs(Keys.Delete)),
                    Ui.Message("Are you sure you want to delete the selected record(s)?", "Yes"));
                Assert.Equal(new[] { "Mail" }, Ui.Items(window, "recordList"));
                // Deleting Bank and Shop with the Delete key leaves one record, in the list and in
                // the saved Vault's count alike.
                Assert.Equal(1, vault.GetRecordCount());
            }
        }

        [Fact]
        public void DraggedRecordsMoveToTheCategoryUnlessSkipped()
        {
            using (MainWindow window = Ui.NewVault("pw"))
            {
                Ui.Answer(() => Ui.Click(window, "categoryToolStripMenuItem"), CategoryDialog("Work", ""));
                ListViewItem work = Ui.Select(window, "categoryList", "Work");
                Ui.AddRecord(window, "Mail", "work");
                Ui.Select(window, "categoryList", "Default");
                Ui.AddRecord(window, "Mail", "home");
                Ui.AddRecord(window, "Wiki", "wiki");

                // The Mail in Default clashes with the Mail already in Work, while Wiki has no
                // clash; skipping the conflict keeps Mail in Default and moves only Wiki.
                Ui.Select(window, "recordList", "Mail", "Wiki");
                ListView categories = Ui.Field<ListView>(window, "categoryList");
                // The drop point lies two pixels inside the Work item and is converted to screen
                // coordinates, because DragEventArgs carries screen X and Y.
                Point target = categories.PointToScreen(new Point(work.Bounds.X + 2, work.Bounds.Y + 2));
                DragEventArgs drop = new DragEventArgs(null, 0, target.X, target.Y, DragDropEffects.Move, DragDropEffects.Move);
                Ui.Answer(() => Ui.Call(window, "categoryList_DragDrop", categories, drop), form =>
                {
                    Assert.Equal("Record Name Conflict", form.Text);
                    Ui.Press(form, "Skip");
                });

                Assert.Equal(new[] { "Mail" }, Ui.Items(window, "recordList"));
                Category workCategory = (Category)work.Tag;
                // Work keeps its own Mail first and appends the moved Wiki, and the moved record's
                // Category now points at Work.
                Assert.Equal(new[] { "work", "wiki" }, workCategory.Records.ConvertAll(r => r.Password).ToArray());
                Assert.Same(workCategory, workCategory.Records[1].Category);
            }
        }

        [Fact]
        public void EmptyAndUsedNamesAreRefused()
        {
            using (MainWindow window = Ui.NewVault("pw"))
            {
                // One dialog session covers both refusals, an empty name and then a name already
                // in use, each answered by its message; Cancel then closes it without adding
                // anything.
                Ui.Answer(() => Ui.Click(window, "categoryToolStripMenuItem"), form =>
                {
                    ((CategoryDialogBox)form).TitleEditField.Text = "";
                    Ui.Press(form, "OK");
                    ((CategoryDialogBox)form).TitleEditField.Text = "Default";
                    Ui.Press(form, "OK");
                    Ui.Press(form, "Cancel");
                }, Ui.Message("Please enter a category name."), Ui.Message("The category name 'Default' is already in use"));

                Ui.AddRecord(window, "Mail", "pw");
                // Records follow the same pattern; the duplicate message starts with the category
                // name, Default, taken from record.Category.Name.
                Ui.Answer(() => Ui.Click(window, "recordToolStripMenuItem"), form =>
                {
                    ((RecordDialogBox)form).TitleEditField.Text = "";
                    Ui.Press(form, "OK");
                    ((RecordDialogBox)form).TitleEditField.Text = "Mail";
                    Ui.Press(form, "OK");
                    Ui.Press(form, "Cancel");
                }, Ui.Message("Please enter a title for the record."), Ui.Message("Default already contains a record with the name 'Mail'"));

                Assert.Equal(new[] { "Default" }, Ui.Items(window, "categoryList"));
                Assert.Equal(new[] { "Mail" }, Ui.Items(window, "recordList"));
            }
        }

        [Fact]
        public void LastCategoryIsKeptAndTheTrialStopsAtSevenRecords()
        {
            using (MainWindow window = Ui.NewVault("pw"))
            {
                // With only Default present, the delete is refused with a message and the category
                // stays.
                Ui.Answer(() => Ui.Click(window, "CategoryDeleteToolStripMenuItem"),
                    Ui.Message("Can not delete the last category."));
                Assert.Equal(new[] { "Default" }, Ui.Items(window, "categoryList"));

                Category category = Ui.Field<Vault>(window, "vault").Categories[0];
                // Six blank records go straight into the model, so the record added through the
                // window makes seven and the next add is refused.
                for (int i = 1; i <= 6; i++)
                    category.Records.Add(new Record());
                Ui.AddRecord(window, "Seventh", "pw");
                Ui.Answer(() => Ui.Click(window, "recordToolStripMenuItem"), Ui.Message(
                    "Sorry, but you need to purchase the full version to create more than 7 records"));
                // The refused add leaves the count at seven, so the limit allows exactly seven
                // records.
                Assert.Equal(7, category.Records.Count);
            }
        }
    }
}
