/*
 * Tests the tool windows reached from MainWindow: the password change dialog, the password
 * generator, the options dialog and the startup tip. It also tests idle lockdown, which hides the
 * window to the tray icon until the master password is given again. Each test drives the real
 * forms through Ui.Answer, which queues one step per modal form in the order the forms open.
 * Several tests change Properties.Settings.Default, and Ui.Start resets the settings that matter
 * before building a window.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace DataVault.Tests
{
    public class ToolsTests
    {
        /// <summary>
        /// Fills all three fields and presses OK. A rejected attempt leaves the dialog open, so one
        /// dialog can be given several attempts in a row.
        /// </summary>
        static void ChangePassword(Form form, string current, string password, string confirmation)
        {
            PasswordChangeDlg dlg = (PasswordChangeDlg)form;
            dlg.CurrentPassword.Text = current;
            dlg.NewPassword.Text = password;
            dlg.ConfirmPassword.Text = confirmation;
            Ui.Press(form, "OK");
        }

        [Fact]
        public void VaultPasswordChangesOnlyWithTheCurrentOneAndOpensWithTheNewOne()
        {
            string file = Ui.Temp(".vlt");
            using (MainWindow window = Ui.NewVault("old"))
            {
                // All four attempts run in a single step on the same dialog. Each of the first
                // three opens a message box, answered in order by the three Message steps: wrong
                // current password, empty new password, then mismatched confirmation. The fourth
                // attempt is accepted and closes the dialog. This works because Answer posts each
                // step, so its timer keeps running while a step waits on a message box.
                Ui.Answer(() => Ui.Click(window, "changePasswordToolStripMenuItem"), form =>
                {
                    ChangePassword(form, "wrong", "new", "new");
                    ChangePassword(form, "old", "", "");
                    ChangePassword(form, "old", "new", "other");
                    ChangePassword(form, "old", "new", "new");
                }, Ui.Message("The current password is incorrect."), Ui.Message("Please enter a new password."),
                    Ui.Message("The new passwords do not match."));
                Assert.Equal("new", Ui.Field<Vault>(window, "vault").Password);
                // Saving the new vault needs only the file dialog answered. The second window then
                // opens the file with the new password, which shows that the changed password is
                // what reaches the file.
                Ui.Answer(() => Ui.Click(window, "saveToolStripMenuItem"), Ui.File(file));
            }

            using (MainWindow window = Ui.Start())
            {
                Ui.Answer(() => Ui.Click(window, "openVaultToolStripMenuItem"), Ui.File(file), Ui.Password("new"));
                Assert.Equal(new[] { "Default" }, Ui.Items(window, "categoryList"));
            }
        }

        [Fact]
        public void PasswordIsGeneratedOfTheChosenLengthAndSets()
        {
            using (MainWindow window = Ui.Start())
            {
                string password = null;
                Ui.Answer(() => Ui.Click(window, "passwordGeneratorBtn"), form =>
                {
                    CreatePassword dlg = (CreatePassword)form;
                    // With both letter sets unchecked, the first Generate may use digits only. The
                    // assertions below require the result to be all digits, so no other set may be
                    // checked by default.
                    dlg.passwordLength.Value = 30;
                    dlg.upperCaseCheckBox.Checked = false;
                    dlg.lowerCaseCheckBox.Checked = false;
                    Ui.Press(form, "Generate");
                    // The result is read before digits are also unchecked. The second Generate has
                    // no set left and answers with the message box instead.
                    password = dlg.passwordField.Text;
                    dlg.digitsCheckBox.Checked = false;
                    Ui.Press(form, "Generate");
                    Ui.Press(form, "Close");
                }, Ui.Message("Please choose at least one set of characters."));

                Assert.Equal(30, password.Length);
                Assert.Matches("^[0-9]+$", password);
            }
        }

        [Fact]
        public void OptionsTurnLockdownOnAndCancelChangesNothing()
        {
            using (MainWindow window = Ui.Start())
            {
                Ui.Answer(() => Ui.Click(window, "toolOptionsButton"), form =>
                {
                    Ui.Field<CheckBox>(form, "autoLockdownCheckBox").Checked = true;
                    ((Options)form).autoLockdownTimer.Value = 3;
                    // OK writes the values to the settings and starts idle monitoring on the
                    // window, which the onIdleActivated field records.
                    Ui.Press(form, "OK");
                });
                Assert.True(Properties.Settings.Default.AutoLockdownEnabled);
                Assert.Equal(3, Properties.Settings.Default.AutoLockdownTime);
                Assert.True(Ui.Field<bool>(window, "onIdleActivated"));

                Ui.Answer(() => Ui.Click(window, "toolOptionsButton"), form =>
                {
                    // The dialog reopens with the saved value of 3. Cancel then discards the
                    // unchecked box, so the setting stays enabled.
                    Assert.Equal(3, ((Options)form).autoLockdownTimer.Value);
                    Ui.Field<CheckBox>(form, "autoLockdownCheckBox").Checked = false;
                    Ui.Press(form, "Cancel");
                });
                Assert.True(Properties.Settings.Default.AutoLockdownEnabled);
            }
        }

        [Fact]
        public void StartupTipShowsUntilTurnedOff()
        {
            // Building and disposing a window through Start first resets the other startup
            // settings, such as auto-opening the last vault. After that, the constructor below
            // opens only the startup tip.
            Ui.Start().Dispose();
            Properties.Settings.Default.ShowStartupTip = true;
            MainWindow window = null;
            // The constructor shows the tip modally, so window is assigned only after the step
            // presses OK.
            Ui.Answer(() => window = new MainWindow(), form =>
            {
                Ui.Field<CheckBox>(form, "showAtStartupCheckBox").Checked = false;
                Ui.Press(form, "OK");
            });
            window.Dispose();
            Assert.False(Properties.Settings.Default.ShowStartupTip);
        }

        [Fact]
        public void LockdownHidesToTheTrayUntilTheMasterPasswordIsGiven()
        {
            using (MainWindow window = Ui.NewVault("pw"))
            {
                NotifyIcon tray = Ui.Field<NotifyIcon>(window, "systemTrayIcon");
                // Calling the tick handler directly triggers lockdown at once instead of waiting
                // for the countdown.
                Ui.Call(window, "idleLockdownTimer_Tick", null, EventArgs.Empty);
                Assert.False(window.Visible);
                Assert.True(tray.Visible);

                // A click on the tray icon asks for the master password. A wrong one shows
                // "Invalid Password" and leaves the window hidden.
                Ui.Answer(() => Ui.Call(window, "systemTrayIcon_Click", tray, EventArgs.Empty),
                    Ui.Password("guess"), Ui.Message("Invalid Password"));
                Assert.False(window.Visible);
                Ui.Answer(() => Ui.Call(window, "systemTrayIcon_Click", tray, EventArgs.Empty), Ui.Password("pw"));
                Assert.True(window.Visible);
                Assert.False(tray.Visible);

                window.WindowState = FormWindowState.Minimized;
                // Minimizing should also send the window to the tray. The loop polls with DoEvents
                // for at most 40 × 50 ms = 2 seconds before asserting.
                for (int i = 0; i < 40 && window.Visible; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.False(window.Visible);
                Assert.True(tray.Visible);
                // Hides the tray icon that the minimize left showing before the window is
                // disposed.
                tray.Visible = false;
            }
        }

        // Runs the message loop, which raises Application.Idle, for a while
        static void Run(int milliseconds)
        {
            ApplicationContext context = new ApplicationContext();
            Timer stop = new Timer();
            stop.Interval = milliseconds;
            // The stop timer disposes itself on its first tick, so it fires once. ExitThread then
            // makes Application.Run return.
            stop.Tick += delegate { stop.Dispose(); context.ExitThread(); };
            stop.Start();
            Application.Run(context);
        }

        [Fact]
        public void IdleCountdownRestartsOnInputAndRunsOutWithout()
        {
            using (MainWindow window = Ui.NewVault("pw"))
            {
                Ui.Call(window, "EnableIdleLockdown");
                Timer timer = Ui.Field<Timer>(window, "idleLockdownTimer");
                Run(100);
                // After 100 ms of running the loop the countdown timer is still enabled, because
                // it has not yet run out.
                Assert.True(timer.Enabled);

                // The interval is shortened so that a countdown not restarted would expire within
                // the 300 ms run.
                timer.Interval = 100;
                // This message has no window handle and is handed straight to the window's own
                // PreFilterMessage, the hook the message loop calls for input.
                Message move = Message.Create(IntPtr.Zero, 0x200, IntPtr.Zero, IntPtr.Zero);
                ((IMessageFilter)window).PreFilterMessage(ref move);
                Run(300);
                // The input restarted the countdown at full length: AutoLockdownTime minutes in
                // milliseconds, so a setting of 3 gives 180000. The window therefore stays
                // visible.
                Assert.Equal(Properties.Settings.Default.AutoLockdownTime * 60000, timer.Interval);
                Assert.True(window.Visible);

                timer.Interval = 100;
                // With no input this time, the 100 ms interval runs out during the 500 ms run and
                // locks the window away.
                Run(500);
                Assert.False(window.Visible);
                // Stops idle monitoring before disposal, so no lockdown tick reaches the disposed
                // window.
                Ui.Call(window, "DisableIdleLockdown");
            }
        }
    }
}
