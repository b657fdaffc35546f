/*
 * Starts stubs/unit.py under python3 on a pseudo-terminal at Link, and records each line it prints
 * into a shared log. It then starts forms whose CommPort setting is that link, waiting until each
 * one has connected and downloaded the unit's series. Dispose ends the process and removes the
 * link. The log is written from the output reader's thread and read from the test thread, so both
 * sides lock it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BeldaZa;

namespace Galileo.Tests
{
    /// <summary>
    /// Runs the unit's stand-in (stubs/unit.py) on a pseudo-terminal of its own and
    /// starts the program with its CommPort setting pointed there.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        /// <summary>
        /// A path in a fresh temp folder; the script creates it, and the constructor waits for it
        /// to appear.
        /// </summary>
        public readonly string Link = Path.Combine(Ui.TempDir(), "ttyUNIT");
        private readonly Process _unit;
        private readonly StringBuilder _log = new StringBuilder();

        public StandIn()
        {
            string preload = Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "";
            // Without this preload library in LD_PRELOAD the tests refuse to start at all.
            if (!preload.Contains("ptyfix"))
                throw new InvalidOperationException("run the tests with LD_PRELOAD=stubs/ptyfix.so, as the README says");
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder, one parent at a time, until a stubs/unit.py
            // is found.
            while (!File.Exists(Path.Combine(root, "stubs", "unit.py")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            var start = new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "unit.py") + "\" \"" + Link + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            _unit = Process.Start(start);
            // Output lines arrive on another thread; a null Data marks the end of the stream and
            // is skipped.
            _unit.OutputDataReceived += (s, e) => { if (e.Data != null) lock (_log) _log.AppendLine(e.Data); };
            _unit.BeginOutputReadLine();
            // Waits up to WaitFor's default 10 seconds for the link to exist.
            if (!Ui.WaitFor(() => File.Exists(Link)))
                throw new InvalidOperationException("the unit's stand-in did not start");
        }

        // the commands the unit got, one "got ..." line each
        public string Log { get { lock (_log) return _log.ToString(); } }

        public Main StartConnected(bool fromDefaults = true)
        {
            // Passing Link makes Ui.Start save it as CommPort before the form is created.
            Main main = Ui.Start(fromDefaults, Link);
            if (!Connected(main))
                throw new InvalidOperationException("no UNIT READY: " + Ui.Get<TextBox>(main, "txtResults").Text);
            return main;
        }

        // UNIT READY and the unit's series downloaded into the editor
        public static bool Connected(Main main)
        {
            // The send block must also be clear, so no transfer is still in progress when a test
            // begins. The wait is 20 seconds, twice WaitFor's default.
            return Ui.WaitFor(() => Ui.Get<Label>(main, "lblStatus").Text == "UNIT READY"
                && main._Series.Description == "VALID DOWNLOAD" && !Ui.Get<bool>(main, "_bFileSendBlock"), 20000);
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already exited; that case
            // is ignored.
            try { _unit.Kill(); } catch (InvalidOperationException) { }
            _unit.WaitForExit(2000);
            File.Delete(Link);
        }
    }
}
