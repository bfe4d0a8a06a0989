/*
 * Checks the state MainWindow is in right after Ui.Start. Its image list holds 52 images, keyed
 * "amex" first and "visa" last, plus the default category and record images. The title carries no
 * file name, and every save, edit and vault-tool item is disabled while no vault is open.
 */
using System.Windows.Forms;
using Xunit;

namespace DataVault.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowStartsWithItsImagesAndVaultControlsDisabled()
        {
            using (MainWindow window = Ui.Start())
            {
                ImageList images = Ui.Field<ImageList>(window, "imageList");
                Assert.Equal(52, images.Images.Count);
                Assert.Equal("amex", images.Images.Keys[0]);
                Assert.Equal("visa", images.Images.Keys[51]);
                Assert.NotNull(images.Images[Category.DefaultImageKey]);
                Assert.NotNull(images.Images[Record.DefaultImageKey]);

                Assert.Equal("Data Vault", window.Text);
                // The item name is passed as the assertion message, so a failure names the item
                // that was left enabled.
                foreach (string item in new[] { "toolSaveButton", "toolStripAddButton", "toolDeleteButton",
                    "saveToolStripMenuItem", "saveAsToolStripMenuItem", "closeToolStripMenuItem",
                    "createToolStripMenuItem", "deleteToolStripMenuItem", "changePasswordToolStripMenuItem",
                    "plaintextXMLToolStripMenuItem" })
                    Assert.False(Ui.Field<ToolStripItem>(window, item).Enabled, item);
            }
        }
    }
}
