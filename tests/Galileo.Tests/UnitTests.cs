/*
 * Runs the form against the unit.py process started by StandIn, checking what the form shows and
 * the "got ..." command lines the process logs. WithUnit starts a connected form, fails on any
 * dialog the test did not answer, and closes the form and the process afterwards. Helpers set up
 * and send sequences, wait with labelled timeouts, and line up actions after a version poll. Unit
 * commands run asynchronously, so assertions that depend on them wait with Wait rather than
 * checking once.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BeldaZa;
using BeldaZa.Support;
using Xunit;

namespace Galileo.Tests
{
    // The tests that need the unit, against its stand-in over a pseudo-terminal.
    public class UnitTests
    {
        static T C<T>(Main main, string name) { return Ui.Get<T>(main, name); }

        static string Results(Main main) { return C<TextBox>(main, "txtResults").Text; }

        /// <summary>
        /// The StandIn outlives the form: the form is closed in finally before the process is
        /// disposed.
        /// </summary>
        static void WithUnit(Action<Main, StandIn> body)
        {
            Ui.Run(() =>
            {
                using (var unit = new StandIn())
                {
                    Main main = unit.StartConnected();
                    try
                    {
                        using (var unexpected = new Modal())
                        {
                            body(main, unit);
                            Assert.True(unexpected.Seen.Count == 0, "unexpected dialogs: " + unexpected.All);
                        }
                    }
                    finally { Ui.Close(main); }
                }
            });
        }

        /// <summary>
        /// Longer default than WaitFor's, and the label names what was awaited when the wait times
        /// out.
        /// </summary>
        static void Wait(Func<bool> done, string what, int ms = 15000)
        {
            Assert.True(Ui.WaitFor(done, ms), "waited for " + what);
        }

        // two short sequences on (1 and 2, or those given), sent to the unit with the send button
        static void SendTwoSequences(Main main, int first = 0, int second = 1)
        {
            // The first sequence gets 2 repeats and the second 1, each with a 200 ms cycle.
            // Marking them Changed makes them part of the send.
            foreach (int i in new[] { first, second })
            {
                Sequence seq = main._Series.GetSeq(i);
                seq.OnOff = true;
                seq.CycleTime = 200;
                seq.Runs = i == first ? 2 : 1;
                seq.Description = "Seq " + (i + 1);
                seq.Changed = true;
            }
            // Refreshes the screen so the send button reflects the changed sequences.
            main.UUT_Screen(true);
            C<Button>(main, "btnSend").PerformClick();
            // Both the reply in the pane and the cleared send block are required before the test
            // goes on.
            Wait(() => Results(main).Contains("SERIES OK") && !Ui.Get<bool>(main, "_bFileSendBlock"), "the series sent");
        }

        // a version reply that comes after a state change puts the state back to Idle:
        // act right after one, so that no version request is outstanding
        static void AfterVersionPoll(StandIn unit)
        {
            // Counts the version requests already logged, waits for one more, then pumps 200 ms so
            // its reply has arrived.
            int polls = unit.Log.Split('\n').Count(l => l == "got v");
            Wait(() => unit.Log.Split('\n').Count(l => l == "got v") > polls, "a version poll");
            Ui.Pump(200);
        }

        static bool Idle(Main main)
        {
            return main._SM.State() == StateMachine.UnitState.Idle;
        }

        // The comm thread opens the port, the unit answers and its series comes down.
        [Fact]
        public void ConnectsAndDownloadsTheUnitsSeries()
        {
            WithUnit((main, unit) =>
            {
                Assert.Equal(Color.Green, C<Label>(main, "lblStatus").BackColor);
                Assert.Equal("3.2", C<TextBox>(main, "txtVersion").Text);
                Assert.Equal("700-32-0017", C<TextBox>(main, "txtSerialNumber").Text);
                // 1000 is the cycle time the unit reports for the 25th sequence; the editor's
                // default differs.
                Assert.Equal(1000, main._Series.GetSeq(24).CycleTime);     // the unit's, not the editor's default
                Assert.Contains("got z", unit.Log);
                Assert.Contains("got h", unit.Log);
                Assert.Contains("got s25", unit.Log);
                // Send stays disabled because nothing was edited after the download.
                Assert.False(C<Button>(main, "btnSend").Enabled);
                Wait(() => C<TextBox>(main, "txtCalGain").Text == "0.1", "the unit's calibration");
            });
        }

        // Z and the changed S go down, the editor is locked until the unit acknowledges.
        [Fact]
        public void SendsChangedSequencesToTheUnit()
        {
            WithUnit((main, unit) =>
            {
                // Index 3 is sent as sequence 4, as the "S4" line below shows. Its third channel's
                // on time is 70, and 120 is that on time moved along by the default duration of
                // 50.
                Sequence seq = main._Series.GetSeq(3);
                seq.OnOff = true;
                seq.OnTime(2, 70);
                seq.Changed = true;
                main.UUT_Screen(true);
                Assert.True(C<Button>(main, "btnSend").Enabled);
                C<Button>(main, "btnSend").PerformClick();
                // The sequence group is locked from the click until the unit acknowledges.
                Assert.False(C<GroupBox>(main, "gbSequence").Enabled);
                Wait(() => C<GroupBox>(main, "gbSequence").Enabled, "the unit's acknowledgement");
                Assert.Contains("SERIES OK", Results(main));
                Assert.False(C<Button>(main, "btnSend").Enabled);
                Assert.Contains("got Z0,0,0,1,0", unit.Log);
                Assert.Contains("got S4,1,1000,0,50,0,50,70,120,", unit.Log);
                // Only changed sequences are sent, so sequence 1 never goes out.
                Assert.DoesNotContain("got S1,", unit.Log);

                // Empties the editor and asks for the unit's data again, so the check below sees
                // what the unit stored, not the editor's copy.
                main.ClearSeries();
                main._SM.NewUnitInfo();
                Wait(() => main._Series.Description == "VALID DOWNLOAD" && !Ui.Get<bool>(main, "_bFileSendBlock")
                    && main._Series.GetSeq(3).OnTime(2) == 70, "the series read back");
                Assert.True(main._Series.GetSeq(3).OnOff);
            });
        }

        // RUN with a count; the U messages update the screen, a run log is written, the end brings idle.
        [Fact]
        public void RunsTheSeriesToItsEnd()
        {
            WithUnit((main, unit) =>
            {
                // A fresh folder, so exactly one RUN_ log file exists for Single to find.
                main._Config.RunLogDir = Ui.TempDir();
                SendTwoSequences(main);
                C<TabControl>(main, "tcMain").SelectedIndex = 1;
                C<Button>(main, "btnRun").PerformClick();
                Assert.Equal("Run", C<TabControl>(main, "tcMain").SelectedTab.Text);
                Assert.Equal("STOP", C<Button>(main, "btnRun").Text);
                Wait(() => C<Label>(main, "lblRunSeqNum").Text == "2", "sequence 2 running");
                Assert.Equal("1", C<Label>(main, "lblRunSeqRepeat").Text);
                Wait(() => main._Drawing.SeqRunning == main._Series.GetSeq(1), "the running drawing of sequence 2");
                Assert.True(C<GroupBox>(main, "gbCurrentlyRunning").Visible);
                Wait(() => Idle(main), "the end of the run");
                Assert.Equal("RUN", C<Button>(main, "btnRun").Text);
                Assert.Contains("got R1", unit.Log);

                // The "sequence, repeat" pairs 1, 1 / 1, 2 / 2, 1 match 2 repeats of the first
                // sequence and 1 of the second.
                string log = File.ReadAllText(Directory.GetFiles(main._Config.RunLogDir, "RUN_*.txt").Single());
                Assert.Contains("1, 1", log);
                Assert.Contains("1, 2", log);
                Assert.Contains("2, 1", log);
                Assert.Contains("CLOSED:", log);
            });
        }

        // the "Sequence" description while running is the running sequence's, up to the 25th
        [Fact]
        public void ShowsTheRunningSequencesDescription()
        {
            WithUnit((main, unit) =>
            {
                // Indexes 0 and 24 give descriptions "Seq 1" and "Seq 25"; the second has 1
                // repeat.
                SendTwoSequences(main, 0, 24);
                C<TabControl>(main, "tcMain").SelectedIndex = 1;
                C<Button>(main, "btnRun").PerformClick();
                TextBox running = C<TextBox>(main, "txtCurRunSeq");
                Wait(() => C<Label>(main, "lblRunSeqNum").Text == "1", "sequence 1 running");
                Assert.Equal("Seq 1", running.Text);
                Wait(() => C<Label>(main, "lblRunSeqNum").Text == "25", "sequence 25 running");
                Assert.Equal("Seq 25", running.Text);
                Assert.Equal("1", C<Label>(main, "lblRunSeqRepeat").Text);
                Wait(() => Idle(main), "the end of the run");
            });
        }

        [Fact]
        public void StopsResumesCancelsAndRunsRandomly()
        {
            WithUnit((main, unit) =>
            {
                SendTwoSequences(main);
                C<TabControl>(main, "tcMain").SelectedIndex = 1;
                // Continuous mode keeps the run going, so it can be stopped and resumed before it
                // ends.
                C<CheckBox>(main, "cbRunContinuous").Checked = true;
                Button run = C<Button>(main, "btnRun"), balanced = C<Button>(main, "btnCounterBalanceRun");
                run.PerformClick();
                Wait(() => C<Label>(main, "lblRunSeqNum").Text == "2", "a continuous run");
                // Stopping turns the run button into RESUME and the balanced button into CANCEL.
                run.PerformClick();
                Assert.Equal("RESUME", run.Text);
                Assert.Equal("CANCEL", balanced.Text);
                // Resuming sends G. The run counts as resumed once the state is Running and a
                // sequence number is showing again.
                run.PerformClick();
                Wait(() => unit.Log.Contains("got G"), "the resume sent");
                Wait(() => main._SM.State() == StateMachine.UnitState.Running && C<Label>(main, "lblRunSeqNum").Text != "---", "running again");
                // Stop, then cancel: both buttons are back to RUN and RANDOM BALANCED.
                run.PerformClick();
                balanced.PerformClick();
                Assert.Equal("RUN", run.Text);
                Assert.Equal("RANDOM BALANCED", balanced.Text);
                Assert.Contains("got R0", unit.Log);

                // A pause before the next run starts.
                Ui.Pump(500);
                balanced.PerformClick();
                Wait(() => unit.Log.Contains("got B1") && Idle(main) && C<Label>(main, "lblRunSeqNum").Text == "---", "a balanced run to its end");
                Assert.Contains("CMD=B, RSP=OK", Results(main));
                C<Button>(main, "btnRandomRun").PerformClick();
                Wait(() => unit.Log.Contains("got F1") && Idle(main) && C<Label>(main, "lblRunSeqNum").Text == "---", "a random run to its end");
            });
        }

        // The trigger mode goes to the unit and comes back from it at the next connect.
        [Fact]
        public void SetsTheHardwareTrigger()
        {
            Ui.Run(() =>
            {
                using (var unit = new StandIn())
                {
                    Main main = unit.StartConnected();
                    try
                    {
                        C<TabControl>(main, "tcMain").SelectedIndex = 1;
                        C<RadioButton>(main, "rbHwTriggerOn1").Checked = true;
                        Wait(() => unit.Log.Contains("got H1"), "H1 sent");
                        Assert.Equal("Hw Trig:[Starts Entire Series]", C<TextBox>(main, "txtHwTrigger").Text);
                    }
                    finally { Ui.Close(main); }

                    // The default fromDefaults resets the settings, so the checked radio button
                    // must come from the unit, not from saved settings.
                    main = unit.StartConnected();
                    try
                    {
                        C<TabControl>(main, "tcMain").SelectedIndex = 1;
                        Assert.True(C<RadioButton>(main, "rbHwTriggerOn1").Checked, "trigger from the unit");
                        Assert.True(C<TextBox>(main, "txtHwTrigger").Visible);
                    }
                    finally { Ui.Close(main); }
                }
            });
        }

        // edits one cell of the TTL list the way a double click and Enter do
        static void EditTTLCell(Main main, int row, int col, string text)
        {
            // Like EditCell but for the TTL list, without checking that the overlay became
            // visible.
            ListView lv = C<ListView>(main, "lvTTL");
            lv.Items[row].Selected = true;
            Rectangle b = lv.Items[row].SubItems[col].Bounds;
            Ui.Raise(lv, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, b.X + 5, b.Y + b.Height / 2, 0));
            TextBox item = C<TextBox>(main, "txtTTLItem");
            item.Text = text;
            Ui.Raise(item, "OnKeyPress", new KeyPressEventArgs('\r'));
        }

        // Open a TTL file, edit, save as, send (L), RUN TTL and STOP.
        [Fact]
        public void OpensEditsSavesSendsAndRunsTTL()
        {
            WithUnit((main, unit) =>
            {
                // TTLSequence is built with number 25, matching the "L25" command sent later.
                string dir = Ui.TempDir();
                new TTLSequence(25, main._Config).XMLWrite(Path.Combine(dir, "ttl.xml"));
                main._Config.TTLFileDir = dir;
                main._Config.LastTTLFile = "ttl.xml";
                C<TabControl>(main, "tcMain").SelectedIndex = 2;
                using (new Modal("Open"))
                    C<Button>(main, "btnTTLFileOpen").PerformClick();
                Assert.Equal("ttl.xml", C<Label>(main, "lblTTLFileName").Text);

                using (var modal = new Modal())
                {
                    EditTTLCell(main, 1, 1, "abc");
                    // Equal, not Contains: the bad value gives exactly one message, and the on
                    // time stays 0.
                    Assert.Equal("ERROR: Please redo the edit.  The value was not an integer.  [abc]", modal.All);   // once
                }
                Assert.Equal(0, main._TTLSeqEditor.OnTime(1));
                // On time 30 and duration 40 give off time 30 + 40 = 70.
                EditTTLCell(main, 1, 1, "30");
                EditTTLCell(main, 1, 2, "40");
                Assert.Equal(30, main._TTLSeqEditor.OnTime(1));
                Assert.Equal(70, main._TTLSeqEditor.OffTime(1));

                // The save dialog proposes this name in the same folder, and answering "Save"
                // writes it there.
                main._Config.LastTTLFile = "edited.xml";
                using (new Modal("Save"))
                    C<Button>(main, "btnSaveTTLFileAs").PerformClick();
                var saved = new TTLSequence(25, main._Config);
                Assert.True(saved.XMLRead(Path.Combine(dir, "edited.xml"), false));
                Assert.Equal(70, saved.OffTime(1));
                saved.Runs = 4;                             // repeats and on/off come back from the file too
                saved.OnOff = true;
                saved.XMLWrite(Path.Combine(dir, "edited.xml"));
                var again = new TTLSequence(25, main._Config);
                Assert.True(again.XMLRead(Path.Combine(dir, "edited.xml"), false));
                Assert.Equal(4, again.Runs);
                Assert.True(again.OnOff);
                // A file saved for sequence 25 is refused by a TTLSequence numbered 3.
                Assert.False(new TTLSequence(3, main._Config).XMLRead(Path.Combine(dir, "edited.xml"), false));   // another sequence's file

                Assert.True(C<Button>(main, "btnTTLSend").Enabled);
                C<Button>(main, "btnTTLSend").PerformClick();
                Wait(() => Results(main).Contains("SEQ OK=TTL") && C<GroupBox>(main, "gbTTL").Enabled, "the TTL sequence sent");
                Assert.Contains("got L25,1,100,0,50,30,70,", unit.Log);

                Button runTTL = C<Button>(main, "btnRunTTL");
                // The run starts right after a version poll, so no version reply can come after
                // the state change.
                AfterVersionPoll(unit);
                runTTL.PerformClick();
                Assert.Equal("STOP", runTTL.Text);
                Assert.Equal(StateMachine.UnitState.RunningTTL, main._SM.State());
                // M0 is expected in the log while RunningTTL; the stop sends X and returns to
                // Idle.
                Wait(() => unit.Log.Contains("got M0"), "M0 sent");
                runTTL.PerformClick();
                Wait(() => unit.Log.Contains("got X"), "the stop sent");
                Assert.True(Idle(main));
                Assert.Equal("RUN TTL", runTTL.Text);

                AfterVersionPoll(unit);
                // A second run checks that the first stop left the form able to start again; the
                // second M0 is counted to tell it apart from the first.
                runTTL.PerformClick();      // and a second time
                Assert.Equal("STOP", runTTL.Text);
                Wait(() => unit.Log.Split('\n').Count(l => l == "got M0") == 2, "the second M0");
                runTTL.PerformClick();
                Assert.Equal("RUN TTL", runTTL.Text);
            });
        }

        // Waveforms plotted with counter and rise time; delay + and - within the unit's limits.
        [Fact]
        public void TunesADelayChannel()
        {
            WithUnit((main, unit) =>
            {
                C<TabControl>(main, "tcMain").SelectedIndex = 3;
                // Index 2 is the third channel, sent as "T1,3".
                C<ComboBox>(main, "cbDelayChan").SelectedIndex = 2;
                Button tune = C<Button>(main, "btnTuneRun");
                AfterVersionPoll(unit);
                tune.PerformClick();
                Assert.Equal("STOP", tune.Text);
                // Waits until the waveform counter parses as an integer of at least 2.
                Wait(() => int.TryParse(C<Label>(main, "lblTuneCounter").Text, out int n) && n >= 2, "waveforms");
                Assert.Contains("got T1,3", unit.Log);
                Assert.EndsWith(" mS", C<Label>(main, "lblTuneRiseTime").Text);
                Wait(() => C<Label>(main, "lblTuneMax").Text != "---", "the plot drawn");
                // The delay starts at 10, as the unit reports it.
                Assert.Contains("CMD=d, RSP=10", Results(main));

                Button plus = C<Button>(main, "btnDelayPlus");
                // Each press should raise the delay by one, 11 for i = 0 and so on. The loop stops
                // after 10 presses or once the button is disabled, so the delay reaches at most
                // 20.
                for (int i = 0; i < 10 && plus.Enabled; i++)
                {
                    plus.PerformClick();
                    Wait(() => Results(main).Contains("CMD=d, RSP=" + (11 + i)), "delay " + (11 + i));
                }
                Assert.False(plus.Enabled);      // the unit's upper limit, 20
                C<Button>(main, "btnDelayMinus").PerformClick();
                Wait(() => Results(main).Contains("CMD=d, RSP=19"), "delay 19");
                Assert.DoesNotContain("Device says out of range", Results(main));

                tune.PerformClick();
                Wait(() => Idle(main) && unit.Log.Contains("got T0,3"), "tune stopped");
                Assert.Equal("START", tune.Text);
            });
        }

        /// <summary>
        /// Ctrl+M on the tab control makes the Maintenance tab appear. Selecting it brings up a
        /// password box, and "password|OK" types the password and confirms.
        /// </summary>
        static void ShowMaintenance(Main main, string password)
        {
            TabControl tabs = C<TabControl>(main, "tcMain");
            Ui.Raise(tabs, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.M));
            using (new Modal(password + "|OK"))
                tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => p.Text == "Maintenance");
        }

        // Ctrl+M and the password open Maintenance; relay, pressure units and calibration.
        [Fact]
        public void MaintenanceReadsPressureAndCalibrates()
        {
            WithUnit((main, unit) =>
            {
                TabControl tabs = C<TabControl>(main, "tcMain");
                ShowMaintenance(main, "wrong");
                // A wrong password sends the selection back to Editor, while the Maintenance tab
                // stays (five tabs).
                Assert.Equal("Editor", tabs.SelectedTab.Text);
                Assert.Equal(5, tabs.TabPages.Count);

                AfterVersionPoll(unit);
                using (new Modal("galileo|OK"))
                    tabs.SelectedIndex = 4;
                Assert.Equal("Maintenance", tabs.SelectedTab.Text);
                Assert.Equal(6, tabs.TabPages.Count);      // Debug comes with the password
                TextBox pressure = C<TextBox>(main, "txtPressure");
                Wait(() => pressure.Text == "10", "relay 1's pressure");

                C<ComboBox>(main, "cmbPressureRelay").SelectedIndex = 1;
                Wait(() => pressure.Text == "20", "relay 2's pressure");
                C<ComboBox>(main, "cmbPressureUnits").SelectedIndex = 1;
                // Relay 2's 20 shown in kPa, formatted with the default ToString.
                Wait(() => pressure.Text == (20 / Main.CAL_KPASCAL_CONVERTER).ToString(), "kPa");
                C<ComboBox>(main, "cmbPressureUnits").SelectedIndex = 0;

                C<TextBox>(main, "txtCalibration").Text = "50";
                C<Button>(main, "btnCalibration").PerformClick();
                Wait(() => C<TextBox>(main, "txtCalGain").Text == "0.25", "the new gain");
                Assert.Equal("200", C<TextBox>(main, "txtCalOffset").Text);
                Wait(() => pressure.Text == "50", "the calibrated pressure");

                using (var modal = new Modal())
                {
                    C<TextBox>(main, "txtCalibration").Text = "500";
                    C<Button>(main, "btnCalibration").PerformClick();
                    // A value out of range shows a message instead of being sent.
                    Assert.Contains("Calibration value problem, Pressure is out of range!", modal.All);
                }
                // Exactly one C command was logged, so the refused calibration never reached the
                // unit.
                Assert.Single(unit.Log.Split('\n').Where(l => l.StartsWith("got C")));
            });
        }

        // The query buttons, the serial number, the bad messages and the debug pane.
        [Fact]
        public void DebugButtonsQueryTheUnit()
        {
            WithUnit((main, unit) =>
            {
                ShowMaintenance(main, "galileo");
                C<TabControl>(main, "tcMain").SelectedIndex = 5;
                Assert.Equal("Debug", C<TabControl>(main, "tcMain").SelectedTab.Text);

                // Builds a wait condition that the pane contains the given text.
                Func<string, Func<bool>> has = text => () => Results(main).Contains(text);
                C<Button>(main, "btnDebugDelay").PerformClick();
                Wait(has("CMD=d, RSP=10"), "delay");
                C<Button>(main, "btnDebugError").PerformClick();
                Wait(has("CMD=e RSP=["), "error");
                // The chooser is one-based here as well; the replies name sequence 3.
                C<NumericUpDown>(main, "updownDebugSeq").Value = 3;
                C<Button>(main, "btnDebugGetSeq").PerformClick();
                Wait(has("SEQ:3 "), "sequence 3");
                C<Button>(main, "btnSetSeq").PerformClick();
                Wait(has("CMD=S, SEQ#=3 , RSP=OK"), "sequence 3 set");
                C<CheckBox>(main, "cbDebugSeqUpdates").Checked = true;
                C<Button>(main, "btnSeqUpdates").PerformClick();
                Wait(has("CMD=U, RSP=OK"), "updates on");
                foreach (string button in new[] { "btnDebugVersion", "btnDebugPressure", "btnDebugSeries", "btnDebugCalibration", "btnDebugGetAllSeries" })
                    C<Button>(main, button).PerformClick();
                // "got s25" at least twice: once from the connect and once from the get-all
                // button.
                Wait(() => unit.Log.Contains("got p") && unit.Log.Split('\n').Count(l => l == "got s25") >= 2, "the other queries");

                C<TextBox>(main, "txtDebugSerialNumber").Text = "1234";
                C<Button>(main, "btnDebugSerialNumber").PerformClick();
                // The entered digits replace the last part of the serial number, and the prefix is
                // kept.
                Wait(() => C<TextBox>(main, "txtSerialNumber").Text == "700-32-1234", "the new serial number");
                using (var modal = new Modal())
                {
                    C<TextBox>(main, "txtDebugSerialNumber").Text = "abc";
                    C<Button>(main, "btnDebugSerialNumber").PerformClick();
                    Assert.Contains("Invalid Serial Number Entered", modal.All);
                }

                C<Button>(main, "btnDebugBadRange").PerformClick();
                Wait(has("RSP=[Device says out of range]"), "out of range");
                C<Button>(main, "btnDebugBadCommand").PerformClick();
                Wait(has("RSP=[Device says unknown command recieved]"), "unknown command");
                C<Button>(main, "btnDebugBadChecksum").PerformClick();
                Wait(has("RSP=[Device says bad checksum]"), "bad checksum");
                // After the three bad messages the unit is still shown as ready.
                Assert.Equal("UNIT READY", C<Label>(main, "lblStatus").Text);
            });
        }

        // the loop sends a random series, reads it back and compares, until stopped; its fixed
        // 100-tick waits can overlap the transfers, which it reports as failed rounds
        [Fact]
        public void CompareTestSendsReadsBackAndCompares()
        {
            WithUnit((main, unit) =>
            {
                ShowMaintenance(main, "galileo");
                C<TabControl>(main, "tcMain").SelectedIndex = 5;
                Button compare = C<Button>(main, "btnCompareTest");
                // Six "OK" answers for dialogs the compare loop may show; any more would get the
                // default "OK" anyway.
                using (new Modal("OK", "OK", "OK", "OK", "OK", "OK"))
                {
                    compare.PerformClick();
                    Assert.Equal("Stop Compare Test", compare.Text);
                    Wait(() => Results(main).Contains("COMPARE DATA SUCCESS") || Results(main).Contains("COMPARE DATA FAILURE"), "one compare round", 40000);
                    compare.PerformClick();
                }
                Assert.Equal("Start Compare Test", compare.Text);
                string log = unit.Log;
                // Checks only the log from the first Z on, which is where the compare test's send
                // began.
                string sent = log.Substring(log.IndexOf("got Z"));
                Assert.Contains("got S25,", sent);
                Assert.Contains("got s25", sent);
                Assert.Contains("SERIES COMPARE=>", Results(main));
            });
        }

        [Fact]
        public void DebugLoggingAndThePane()
        {
            WithUnit((main, unit) =>
            {
                string dir = Ui.TempDir();
                main._Config.DebugLogDir = dir;
                CheckBox logging = C<CheckBox>(main, "cbDebugFileLogging");
                logging.Checked = true;
                // Ticking the box creates exactly one Debug_*.txt file in the folder, and the
                // label shows its path.
                string file = Directory.GetFiles(dir, "Debug_*.txt").Single();
                Assert.Equal(file, C<Label>(main, "lblDebugFileLogging").Text);
                main.PostResults("to the log");
                // Unticking closes the file; the line posted before that must be in it.
                logging.Checked = false;
                Assert.Equal("NOT OPEN", C<Label>(main, "lblDebugFileLogging").Text);
                Assert.Contains("to the log", File.ReadAllText(file));

                // "OK" accepts the folder dialog; the label must then show the RunLogDir setting.
                using (new Modal("OK"))
                    C<Button>(main, "btnRunDir").PerformClick();
                Assert.Equal(main._Config.RunLogDir, C<Label>(main, "lblRunDir").Text);

                Button debug = C<Button>(main, "btnDebug");
                TextBox results = C<TextBox>(main, "txtResults");
                int width = main.Width;
                debug.PerformClick();
                Assert.True(results.Visible);
                Assert.Equal("DEBUG OFF >>", debug.Text);
                // Showing the debug pane widens the form by exactly the pane's width; hiding it
                // restores the old width.
                Assert.Equal(width + results.Width, main.Width);
                string saved = Path.Combine(dir, "pane.txt");
                // Types the full path into the save dialog and clicks Save.
                using (new Modal(saved + "|Save"))
                    C<Button>(main, "btnSaveDebug").PerformClick();
                Assert.Equal(results.Text, File.ReadAllText(saved));
                C<Button>(main, "btnClipboard").PerformClick();
                // Works because the test runs on an STA thread.
                Assert.Equal(results.Text, Clipboard.GetText());
                C<Button>(main, "btnClearDebug").PerformClick();
                Assert.StartsWith("CLEARED:", results.Text);
                debug.PerformClick();
                Assert.False(results.Visible);
                Assert.Equal(width, main.Width);
            });
        }

        // Unsaved changes ask first; a running unit is stopped; the comm thread ends.
        [Fact]
        public void ExitAsksStopsTheUnitAndEndsTheCommThread()
        {
            Ui.Run(() =>
            {
                using (var unit = new StandIn())
                {
                    Main main = unit.StartConnected();
                    SendTwoSequences(main);
                    C<TextBox>(main, "txtSeriesDescription").Text = "Not saved";
                    // "No" to the unsaved-data question cancels the exit, so the form stays
                    // visible.
                    using (var modal = new Modal("No"))
                    {
                        C<Button>(main, "btnExit").PerformClick();
                        Assert.Contains("Unsaved Series data!", modal.All);
                    }
                    Assert.True(main.Visible);

                    C<TabControl>(main, "tcMain").SelectedIndex = 1;
                    C<CheckBox>(main, "cbRunContinuous").Checked = true;
                    C<Button>(main, "btnRun").PerformClick();
                    Wait(() => C<Label>(main, "lblRunSeqNum").Text != "---", "running");
                    // "Yes" confirms exit during a continuous run; the last command the unit got
                    // must be X.
                    using (new Modal("Yes"))
                        C<Button>(main, "btnExit").PerformClick();
                    Assert.False(main.Visible);
                    Assert.EndsWith("got X", unit.Log.Trim());
                    Assert.True(main._CommThread.StopNow);
                    // Disposed here directly, because the form was closed by its exit button
                    // rather than by Ui.Close.
                    main.Dispose();
                }
            });
        }
    }
}
