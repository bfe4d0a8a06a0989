/*
 * Runs the WinForms windows under test from code. It opens MainWindow with settings reset, reaches
 * private fields and methods by reflection, clicks menu items and buttons, and answers the modal
 * forms a click opens. Answer carries most of the work: the action it runs blocks in a modal loop,
 * and meanwhile a timer hands each newly shown modal form to the next queued step. Message, File,
 * Password and NewPassword build those steps. Settings, the clipboard and Application.OpenForms
 * are shared by all tests, so the assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataVault.Tests
{
    // Drives MainWindow as a user does: menu clicks, and answers to the modal forms they open.
    static class Ui
    {
        /// <summary>
        /// These flags cover public and non-public instance members only, so static fields and
        /// methods are not found.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        static Ui()
        {
            // Keeps the settings that the window saves out of the user's own folder
            string dataHome = Path.Combine(Path.GetTempPath(), "DataVault.Tests-" + Guid.NewGuid().ToString("N"));
            // A fresh folder name per test run means settings saved by one run are not read by the
            // next.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        }

        public static MainWindow Start()
        {
            // Each of these settings makes a window open dialogs or start timers on its own. Tests
            // that need one switch it on after calling Start.
            Properties.Settings.Default.ShowStartupTip = false;
            Properties.Settings.Default.AutoOpenLastVault = false;
            Properties.Settings.Default.AutoLockdownEnabled = false;
            Properties.Settings.Default.PromptForClipboardClear = false;
            MainWindow window = new MainWindow();
            window.Show();
            // Handles the messages queued by Show, so the window is fully shown before the test
            // acts on it.
            Application.DoEvents();
            return window;
        }

        public static MainWindow NewVault(string password)
        {
            MainWindow window = Start();
            // The master password is given the same way twice. Selecting Default then makes it the
            // category that later records go into.
            Answer(() => Click(window, "newToolStripMenuItem"), NewPassword(password, password));
            Select(window, "categoryList", "Default");
            return window;
        }

        public static void AddRecord(MainWindow window, string title, string password)
        {
            // The record dialog is answered with a title and password only, and its other fields
            // are left as the dialog sets them.
            Answer(() => Click(window, "recordToolStripMenuItem"), form =>
            {
                RecordDialogBox dlg = (RecordDialogBox)form;
                dlg.TitleEditField.Text = title;
                dlg.PasswordEditField.Text = password;
                Press(form, "OK");
            });
        }

        public static string[] Items(MainWindow window, string list)
        {
            ListView view = Field<ListView>(window, list);
            string[] texts = new string[view.Items.Count];
            for (int i = 0; i < texts.Length; i++)
                texts[i] = view.Items[i].Text;
            return texts;
        }

        public static ListViewItem Select(MainWindow window, string list, params string[] texts)
        {
            ListView view = Field<ListView>(window, list);
            view.SelectedItems.Clear();
            foreach (string text in texts)
                view.FindItemWithText(text).Selected = true;
            Application.DoEvents();
            // Returns the first selected item, so calling this with no texts throws.
            return view.SelectedItems[0];
        }

        public static T Field<T>(object owner, string name)
        {
            Type type = owner.GetType();
            // Walks up the base types until one declares the field, because GetField without
            // FlattenHierarchy does not return private fields of base classes. If no type declares
            // the name, the loop reaches null and throws.
            while (type.GetField(name, Any) == null)
                type = type.BaseType;
            return (T)type.GetField(name, Any).GetValue(owner);
        }

        public static void Call(object owner, string method, params object[] args)
        {
            // Invoke wraps any exception thrown by the method in a TargetInvocationException.
            owner.GetType().GetMethod(method, Any).Invoke(owner, args);
        }

        public static void Click(Form owner, string item)
        {
            Field<ToolStripItem>(owner, item).PerformClick();
        }

        public static string Temp(string name)
        {
            // The name is appended to a random 32-digit hex string, so callers pass an extension
            // such as ".vlt".
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + name);
        }

        // Runs act; each step answers the next modal form (dialog or message box) that opens.
        // A form that no step is left for, or whose step fails, is cancelled and fails the test.
        public static void Answer(Action act, params Action<Form>[] steps)
        {
            // Steps are taken in order, one for each modal form in the order the forms are seen.
            Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
            // A form stays open across many ticks, including while its own step runs. Without this
            // set, the same form would take the next step too.
            HashSet<Form> answered = new HashSet<Form>();
            Exception failure = null;
            Timer timer = new Timer();
            // The timer ticks only while a message loop runs, which is the case while act is
            // blocked in ShowDialog or a message box.
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // Scans from the end of OpenForms, where the newest form sits, so a message box
                // opened over a dialog is answered before the dialog.
                for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                {
                    Form form = Application.OpenForms[i];
                    if (form.Modal && form.Visible && !answered.Contains(form))
                    {
                        answered.Add(form);
                        Action<Form> step = queue.Count == 0 ? null : queue.Dequeue();
                        // Posted, so that the timer runs on while the step waits on a form it opens
                        form.BeginInvoke((MethodInvoker)delegate
                        {
                            try
                            {
                                if (step == null)
                                    throw new InvalidOperationException("Unanswered " + form.GetType().Name + " " + form.Text);
                                step(form);
                            }
                            catch (Exception e)
                            {
                                failure = failure ?? e;
                                // Cancelling ends the form's modal loop, so act can return and the
                                // first failure can be reported instead of the test hanging.
                                form.DialogResult = DialogResult.Cancel;
                            }
                        });
                        // Only one form is taken per tick. A form opened by a step is picked up on
                        // a later tick.
                        return;
                    }
                }
            };
            timer.Start();
            try
            {
                act();
            }
            finally
            {
                // The timer is disposed even when act throws, so no later tick answers forms of
                // another test.
                timer.Dispose();
            }
            if (failure != null)
                throw new InvalidOperationException("A step failed", failure);
            // Steps left over mean a form the test expected never opened.
            Assert.Empty(queue);
        }

        public static void Press(Form form, string text)
        {
            foreach (Button button in Buttons(form))
            {
                // The ampersands that mark access keys are removed first, so "&OK" matches "OK".
                if (button.Text.Replace("&", "") == text)
                {
                    button.PerformClick();
                    return;
                }
            }
            throw new InvalidOperationException("No button " + text + " on " + form.GetType().Name);
        }

        static IEnumerable<Button> Buttons(Control parent)
        {
            // The search is depth-first, so buttons inside panels and group boxes are found too.
            // The first button whose text matches is the one pressed.
            foreach (Control control in parent.Controls)
            {
                if (control is Button)
                    yield return (Button)control;
                foreach (Button inner in Buttons(control))
                    yield return inner;
            }
        }

        // Answers a message box with a button, after checking its text
        public static Action<Form> Message(string text, string button = "OK")
        {
            return form =>
            {
                // Message boxes here are forms that keep their text in the msgbox_text field.
                // Checking it makes sure the step answers the box the test meant.
                Assert.Equal(text, Field<string>(form, "msgbox_text"));
                Press(form, button);
            };
        }

        // Answers a Save or Open file dialog with a file name
        public static Action<Form> File(string fileName)
        {
            return form =>
            {
                // The form's fields are searched for a FileDialog, and its own file name box and
                // open or save button are used, as if typed and clicked.
                foreach (FieldInfo field in form.GetType().GetFields(Any))
                {
                    FileDialog dialog = field.GetValue(form) as FileDialog;
                    if (dialog != null)
                    {
                        Field<ComboBox>(dialog, "fileNameComboBox").Text = fileName;
                        Field<Button>(dialog, "openSaveButton").PerformClick();
                        return;
                    }
                }
                throw new InvalidOperationException("No file dialog");
            };
        }

        public static Action<Form> NewPassword(string password, string confirmation)
        {
            return form =>
            {
                ((CreateMasterPassword)form).passwordEditField.Text = password;
                Field<TextBox>(form, "confirmEditField").Text = confirmation;
                Press(form, "OK");
            };
        }

        public static Action<Form> Password(string password)
        {
            return form =>
            {
                ((EnterMasterPassword)form).PasswordEditField.Text = password;
                Press(form, "OK");
            };
        }
    }
}
