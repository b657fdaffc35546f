/*
 * Runs each test body on an STA thread and polls conditions while keeping the form's message loop
 * going. It reaches private fields and protected event methods by reflection, and resets or sets
 * the program's saved settings. Modal answers the dialogs that open while it lives: a timer picks
 * each new modal form, records its title and text, and clicks the button named by the next queued
 * answer. Modals nest, and only the most recent one answers. Tests run one at a time because the
 * saved settings and the list of active Modals are shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BeldaZa;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Galileo.Tests
{
    /// <summary>
    /// Runs the program's form on an STA thread and answers its modal dialogs
    /// the way a person would: each new dialog gets the next answer in line.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// WinForms dialogs and the clipboard need an STA thread. An exception thrown there would
        /// not reach xUnit, so it is caught, and rethrown on the calling thread with the original
        /// as the inner exception.
        /// </summary>
        public static void Run(Action body)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try { body(); }
                catch (Exception ex) { error = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw new Exception(error.Message, error);
        }

        public static T Get<T>(object owner, string field)
        {
            // Looks the field up on the object's runtime type, with public and non-public instance
            // flags.
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        // raises a protected On... event method of a control, as the user's action would
        public static void Raise(Control control, string method, EventArgs e)
        {
            // The method is looked up on Control, so only On... methods that Control declares can
            // be named. Invoking it still dispatches to any override.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Checks the condition before the deadline, and between checks pumps the message queue and
        /// sleeps 20 ms. This lets timers, invoked callbacks and dialogs on this thread keep
        /// running while the test waits.
        /// </summary>
        public static bool WaitFor(Func<bool> done, int ms = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public static void Pump(int ms)
        {
            // A condition that is never true, so this just keeps the message loop running for ms
            // milliseconds.
            WaitFor(() => false, ms);
        }

        public static string TempDir()
        {
            // A GUID makes each folder unique; the folders are not deleted afterwards.
            string dir = Path.Combine(Path.GetTempPath(), "galileo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // each test starts from the settings' defaults, as a first start does
        public static void ResetSettings()
        {
            // The Settings class is reached by its type name through reflection, since the tests
            // cannot name it directly.
            var settings = (System.Configuration.ApplicationSettingsBase)typeof(Main).Assembly
                .GetType("BeldaZa.Properties.Settings").GetProperty("Default").GetValue(null);
            settings.Reset();
        }

        public static Main Start(bool fromDefaults = true, string commPort = null)
        {
            if (fromDefaults)
                ResetSettings();
            if (commPort != null)
            {
                // Saved so that the form reads this port when it loads.
                var settings = (System.Configuration.ApplicationSettingsBase)typeof(Main).Assembly
                    .GetType("BeldaZa.Properties.Settings").GetProperty("Default").GetValue(null);
                settings["CommPort"] = commPort;
                settings.Save();
            }
            // No Application.Run here: WaitFor's DoEvents calls are what drive this form's
            // messages.
            var main = new Main();
            main.Show();     // Load runs OnLoad: splash, config, state machine, comm thread
            Application.DoEvents();
            return main;
        }

        public static void Close(Main main)
        {
            using (new Modal("Yes"))    // "Unsaved Series data!" may be asked
            {
                main.Close();
            }
            // Dispose runs after the dialog answer, even when Close was cancelled.
            main.Dispose();
        }
    }

    /// <summary>
    /// Answers the dialogs that open while it lives: a button's text, optionally
    /// typing into the dialog's text box first ("text|button").
    /// </summary>
    public sealed class Modal : IDisposable
    {
        /// <summary>
        /// One "title: text" entry for each dialog this Modal handled.
        /// </summary>
        public readonly List<string> Seen = new List<string>();
        private readonly Queue<string> _answers;
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        private readonly HashSet<Form> _known;
        /// <summary>
        /// A stack by order of creation: the last entry is the one that answers.
        /// </summary>
        private static readonly List<Modal> _active = new List<Modal>();   // the innermost one answers

        public Modal(params string[] answers)
        {
            _answers = new Queue<string>(answers);
            // Forms already open are remembered, so only dialogs opened later are answered.
            _known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            // A WinForms timer ticks on this thread, inside a dialog's modal loop as well, which
            // is how it can answer from there.
            _timer.Interval = 100;
            _timer.Tick += Tick;
            _timer.Start();
            _active.Add(this);
        }

        public string All { get { return string.Join("\n", Seen); } }

        private void Tick(object sender, EventArgs e)
        {
            // Only the innermost Modal answers; the others do nothing on this tick.
            if (_active[_active.Count - 1] != this)
                return;
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (_known.Contains(form) || !form.Visible || !form.Modal)
                    continue;
                _known.Add(form);
                // The dialog text comes from a private msgbox_text field when the form's type has
                // one; otherwise it is empty.
                FieldInfo msg = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                Seen.Add(form.Text + ": " + (msg != null ? (string)msg.GetValue(form) : ""));
                // When the queue is empty, the answer is "OK".
                string answer = _answers.Count > 0 ? _answers.Dequeue() : "OK";
                string[] parts = answer.Split('|');
                if (parts.Length == 2)
                {
                    // For "text|button", the text goes into the first TextBox found. If there is
                    // none, it goes into the first plain ComboBox with a DropDown style; the
                    // exact-type check skips derived combo boxes.
                    Control box = (Control)Find<TextBox>(form, c => true)
                        ?? Find<ComboBox>(form, c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                    box.Text = parts[0];
                    answer = parts[1];
                }
                // Ampersands are removed so that a mnemonic such as "&Save" matches "Save". A
                // dialog with no matching button is closed.
                Button button = Find<Button>(form, b => b.Text.Replace("&", "") == answer);
                if (button != null)
                    button.PerformClick();
                else
                    form.Close();
                // Handles at most one dialog per tick; the next one waits the 100 ms for the next
                // tick.
                return;
            }
        }

        /// <summary>
        /// Depth-first search through nested controls, returning the first match found.
        /// </summary>
        private static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T t = c as T;
                if (t != null && match(t))
                    return t;
                T inner = Find(c, match);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        public void Dispose()
        {
            _active.Remove(this);
            _timer.Stop();
            _timer.Dispose();
        }
    }
}
