/*
 * Tests the vault file life cycle through the menus of MainWindow. Covered are saving and
 * reopening with the master password, refusing a wrong password, and auto-opening the last vault
 * at start. Further tests cover plaintext XML export and import and the checks on a new master
 * password. The last test covers the prompts to save a modified vault before New, Open, Close and
 * exit. Each file goes to a unique temp path from Ui.Temp, and the settings a test switches on are
 * switched off again before the next window is built.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace DataVault.Tests
{
    public class VaultFileTests
    {
        [Fact]
        public void NewVaultIsSavedAndOpenedAgainWithItsPassword()
        {
            string file = Ui.Temp(".vlt");
            using (MainWindow window = Ui.NewVault("secret"))
            {
                Assert.Equal(new[] { "Default" }, Ui.Items(window, "categoryList"));
                // A new vault shows "Untitled" until it is first saved. After saving, the title
                // takes the file name and the vault counts as unmodified.
                Assert.Equal("Untitled - Data Vault", window.Text);
                Ui.AddRecord(window, "Mail", "pw1");

                Ui.Answer(() => Ui.Click(window, "saveToolStripMenuItem"), Ui.File(file));
                Assert.Equal(Path.GetFileName(file) + " - Data Vault", window.Text);
                Assert.False(window.VaultModified);
            }
            // Only checks that the master password does not appear as plain text in the saved
            // file.
            Assert.DoesNotContain("secret", File.ReadAllText(file));

            using (MainWindow window = Ui.Start())
            {
                // Open first shows the file dialog and then asks for the password, so the steps
                // come in that order.
                Ui.Answer(() => Ui.Click(window, "openVaultToolStripMenuItem"), Ui.File(file), Ui.Password("secret"));
                Assert.Equal(new[] { "Default" }, Ui.Items(window, "categoryList"));
                Assert.Equal(new[] { "Mail" }, Ui.Items(window, "recordList"));
                // Each record list item carries its Record in Tag, which holds the decrypted
                // password.
                Assert.Equal("pw1", ((Record)Ui.Field<ListView>(window, "recordList").Items[0].Tag).Password);
                Assert.True(Ui.Field<ToolStripItem>(window, "saveToolStripMenuItem").Enabled);
                // Opening a file stores its full path as the last open vault, which the auto-open
                // test relies on.
                Assert.Equal(file, Properties.Settings.Default.LastOpenVault);

                // No Answer wraps this click, since a vault that was just opened and not changed
                // closes without a prompt.
                Ui.Click(window, "closeToolStripMenuItem");
                Assert.Empty(Ui.Items(window, "categoryList"));
                Assert.False(Ui.Field<ToolStripItem>(window, "saveToolStripMenuItem").Enabled);
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            string file = Ui.Temp(".vlt");
            using (MainWindow window = Ui.NewVault("secret"))
                Ui.Answer(() => Ui.Click(window, "saveAsToolStripMenuItem"), Ui.File(file));

            using (MainWindow window = Ui.Start())
            {
                // The wrong password opens a message box after the password dialog. The vault then
                // stays closed and saving stays disabled.
                Ui.Answer(() => Ui.Click(window, "openVaultToolStripMenuItem"), Ui.File(file), Ui.Password("guess"),
                    Ui.Message("Incorrect Password"));
                Assert.Empty(Ui.Items(window, "categoryList"));
                Assert.False(Ui.Field<ToolStripItem>(window, "saveToolStripMenuItem").Enabled);
            }
        }

        [Fact]
        public void LastVaultOpensAtStartAndAMissingOneIsTold()
        {
            string file = Ui.Temp(".vlt");
            using (MainWindow window = Ui.NewVault("secret"))
                Ui.Answer(() => Ui.Click(window, "saveAsToolStripMenuItem"), Ui.File(file));

            Properties.Settings.Default.AutoOpenLastVault = true;
            Properties.Settings.Default.LastOpenVault = file;
            MainWindow reopened = null;
            // With auto-open on, the constructor asks for the password before returning, so
            // reopened is assigned only after the step answers.
            Ui.Answer(() => reopened = new MainWindow(), Ui.Password("secret"));
            using (reopened)
                Assert.Equal(Path.GetFileName(file) + " - Data Vault", reopened.Text);

            Properties.Settings.Default.AutoOpenLastVault = true;
            Properties.Settings.Default.LastOpenVault = file + ".gone";
            // A path that does not exist opens a message box instead of the password dialog.
            Ui.Answer(() => new MainWindow().Dispose(),
                Ui.Message("Unable to open previously used vault: file does not exist."));
            // Switched off again so that later constructors do not try to open the last vault.
            Properties.Settings.Default.AutoOpenLastVault = false;
        }

        [Fact]
        public void PlaintextExportImportsAgainWithRecordsInTheirCategory()
        {
            string file = Ui.Temp(".xml");
            using (MainWindow window = Ui.NewVault("secret"))
            {
                Ui.AddRecord(window, "Bank", "pin");
                // The export runs before Card is added, so the file holds Bank only.
                Ui.Answer(() => Ui.Click(window, "plaintextXMLToolStripMenuItem"), Ui.File(file));
                Ui.AddRecord(window, "Card", "1234");
                // Import asks first about saving the modified vault. Cancel stops the import and
                // leaves both records in place.
                Ui.Answer(() => Ui.Click(window, "plaintextToolStripMenuItem"),
                    Ui.Message("Do you want to save the current vault?", "Cancel"));
                Assert.Equal(new[] { "Bank", "Card" }, Ui.Items(window, "recordList"));
            }
            Assert.Contains("<Title>Bank</Title>", File.ReadAllText(file));

            using (MainWindow window = Ui.Start())
            {
                // No save prompt appears here because no vault is open in this window.
                Ui.Answer(() => Ui.Click(window, "plaintextToolStripMenuItem"), Ui.File(file));
                ListView categories = Ui.Field<ListView>(window, "categoryList");
                Category category = (Category)categories.Items[0].Tag;
                Assert.Equal("Default", category.Name);
                Assert.Equal("pin", category.Records[0].Password);
                // Imported records point back to the same Category object that holds them, not to
                // a copy.
                Assert.Same(category, category.Records[0].Category);
            }
        }

        [Fact]
        public void MasterPasswordMustBeGivenTwiceAlike()
        {
            using (MainWindow window = Ui.Start())
            {
                // Both invalid attempts leave the dialog open. Cancel then closes it, and no vault
                // is created.
                Ui.Answer(() => Ui.Click(window, "newToolStripMenuItem"), form =>
                {
                    ((CreateMasterPassword)form).passwordEditField.Text = "one";
                    Ui.Field<TextBox>(form, "confirmEditField").Text = "two";
                    Ui.Press(form, "OK");
                    ((CreateMasterPassword)form).passwordEditField.Text = "";
                    Ui.Field<TextBox>(form, "confirmEditField").Text = "";
                    Ui.Press(form, "OK");
                    Ui.Press(form, "Cancel");
                }, Ui.Message("The passwords do not match."), Ui.Message("Please enter a master password."));
                Assert.Empty(Ui.Field<ListView>(window, "categoryList").Items);
            }
        }

        [Fact]
        public void ModifiedVaultIsOfferedForSavingBeforeNewOpenCloseAndExit()
        {
            string file = Ui.Temp(".vlt");
            // No using block here, because the window is closed and disposed at the end of the
            // test.
            MainWindow window = Ui.NewVault("secret");
            // New, Open and Close each ask about saving the modified vault. Cancel aborts each
            // action, so the Default category is still there afterwards.
            Ui.Answer(() => Ui.Click(window, "newToolStripMenuItem"),
                Ui.Message("Do you want to save the current vault?", "Cancel"));
            Ui.Answer(() => Ui.Click(window, "openVaultToolStripMenuItem"),
                Ui.Message("Do you want to save the current vault?", "Cancel"));
            Ui.Answer(() => Ui.Click(window, "closeToolStripMenuItem"),
                Ui.Message("Do you want to save the current vault?", "Cancel"));
            Assert.Equal(new[] { "Default" }, Ui.Items(window, "categoryList"));
            using (MainWindow other = Ui.NewVault("pw"))
            {
                // "No" discards the changes and lets the close go ahead.
                Ui.Answer(() => Ui.Click(other, "closeToolStripMenuItem"),
                    Ui.Message("Do you want to save the current vault?", "No"));
                Assert.Empty(Ui.Items(other, "categoryList"));
            }
            // Exit uses its own wording. Cancel keeps the window open and the vault still
            // modified.
            Ui.Answer(() => Ui.Click(window, "exitToolStripMenuItem"),
                Ui.Message("Vault is not saved, would you like to save before exiting?", "Cancel"));
            Assert.True(window.Visible);
            Assert.True(window.VaultModified);

            Clipboard.SetText("copied password");
            Properties.Settings.Default.PromptForClipboardClear = true;
            // "Yes" saves through the file dialog before closing. Because PromptForClipboardClear
            // is on, the clipboard prompt follows, and "Yes" empties the clipboard.
            Ui.Answer(() => window.Close(),
                Ui.Message("Vault is not saved, would you like to save before exiting?", "Yes"), Ui.File(file),
                Ui.Message("Clear Clipboard Contents?", "Yes"));
            // Close on a form shown without ShowDialog disposes it.
            Assert.True(window.IsDisposed);
            Assert.True(File.Exists(file));
            Assert.False(Clipboard.ContainsText());
        }
    }
}
