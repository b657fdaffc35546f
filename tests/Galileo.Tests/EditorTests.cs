/*
 * Drives the program's main form the way a person would, with no unit attached, to check its
 * editor. Each test runs inside WithMain, which starts a form from default settings on an STA
 * thread. It fails the test if any dialog opens that the test did not answer itself, and always
 * closes the form at the end. Series files are written into fresh temporary folders that the
 * form's config is then pointed at, so the open and compare dialogs land on them when answered
 * "Open". Cells are edited by raising the double-click and key events that the form's own handlers
 * react to.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BeldaZa;
using BeldaZa.Support;
using Xunit;

namespace Galileo.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Reads a named field of the form by reflection, cast to the control type the test
        /// expects.
        /// </summary>
        static T C<T>(Main main, string name) { return Ui.Get<T>(main, name); }

        /// <summary>
        /// The debug pane's text, where compare and the self-tests write their lines.
        /// </summary>
        static string Results(Main main) { return C<TextBox>(main, "txtResults").Text; }

        /// <summary>
        /// This Modal has no answers, so any dialog it handles is answered "OK" and recorded in
        /// Seen. Modals that a test opens inside body take over while they live, because only the
        /// innermost one answers. So Seen holds only the dialogs that no test Modal was waiting
        /// for.
        /// </summary>
        static void WithMain(System.Action<Main> body)
        {
            Ui.Run(() =>
            {
                Main main = Ui.Start();
                try
                {
                    using (var unexpected = new Modal())
                    {
                        body(main);
                        // Checked inside the using block, before Dispose, while Seen still covers
                        // the whole body.
                        Assert.True(unexpected.Seen.Count == 0, "unexpected dialogs: " + unexpected.All);
                    }
                }
                finally { Ui.Close(main); }
            });
        }

        // a series file in a folder of its own, made the program's series folder
        static string WriteSeries(Main main, string name, System.Action<Series> change)
        {
            // A new folder per call, so a file written by one test is never found by another.
            string dir = Ui.TempDir();
            var series = new Series(main._Config);
            change(series);
            series.XMLWrite(Path.Combine(dir, name));
            // Setting the folder and the last file name means that answering the open dialog with
            // its Open button picks exactly this file.
            main._Config.SeriesFileDir = dir;
            main._Config.LastSeriesFile = name;
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// Answers are used in the order the dialogs appear: usually the file dialog first, then
        /// any message box that follows.
        /// </summary>
        static void Open(Main main, params string[] answers)
        {
            // PerformClick returns only after the dialogs have closed, because the Modal's timer
            // keeps ticking inside each dialog's own message loop.
            using (new Modal(answers))
                C<Button>(main, "btnFileOpen").PerformClick();
        }

        // Without a unit: the window titled from the assembly, four tabs, NOT READY in red.
        [Fact]
        public void StartsNotReadyWithoutUnit()
        {
            WithMain(main =>
            {
                // Only the prefix is fixed; the rest of the title is not asserted.
                Assert.StartsWith("Galileo: v3.0.0", main.Text);
                Label status = C<Label>(main, "lblStatus");
                Assert.Equal("NOT READY", status.Text);
                Assert.Equal(Color.Red, status.BackColor);
                var tabs = C<TabControl>(main, "tcMain").TabPages;
                // Compared as one array so a failure shows all four titles at once; the count
                // check then rules out extra tabs.
                Assert.Equal(new[] { "Editor", "Run", "TTL", "Tune" }, new[] { tabs[0].Text, tabs[1].Text, tabs[2].Text, tabs[3].Text });
                Assert.Equal(4, tabs.Count);
            });
        }

        // A series file is read, validated and shown in the editor.
        [Fact]
        public void OpensSeriesFile()
        {
            WithMain(main =>
            {
                // GetSeq is zero-based, so index 2 is the third sequence.
                WriteSeries(main, "good.xml", s => { s.Description = "Opened"; s.GetSeq(2).OnOff = true; s.GetSeq(2).CycleTime = 2000; });
                // "Open" accepts the file dialog and "OK" closes the message box that may follow
                // the read.
                Open(main, "Open", "OK");
                Assert.Equal("good.xml", C<Label>(main, "lblFileDownLoad").Text);
                Assert.Equal("Opened", C<TextBox>(main, "txtSeriesDescription").Text);
                Assert.True(main._Series.GetSeq(2).OnOff);
                Assert.Equal(2000, main._Series.GetSeq(2).CycleTime);
            });
        }

        // The series file opened last is back in the editor at the next start.
        [Fact]
        public void ReloadsLastSeriesFileAtStart()
        {
            Ui.Run(() =>
            {
                Main first = Ui.Start();
                try
                {
                    WriteSeries(first, "last.xml", s => s.Description = "Last one");
                    Open(first, "Open", "OK");
                }
                finally { Ui.Close(first); }

                // Start(false) skips ResetSettings, so the second form starts from whatever
                // settings the first one left behind, including the last series file.
                Main second = Ui.Start(false);
                try
                {
                    // EndsWith rather than Equal, since this label may carry more than the bare
                    // file name here.
                    Assert.EndsWith("last.xml", C<Label>(second, "lblFileDownLoad").Text);
                    Assert.Equal("Last one", second._Series.Description);
                }
                finally { Ui.Close(second); }
            });
        }

        /// <summary>
        /// A file with an unknown element is refused, and so is a well-formed file whose series
        /// fails validation; the editor keeps its own series in both cases.
        /// </summary>
        [Fact]
        public void RefusesUnreadableAndInvalidSeriesFiles()
        {
            WithMain(main =>
            {
                string bad = WriteSeries(main, "bad.xml", s => { });
                // Overwrites the file that was just written with XML holding an element the reader
                // does not know.
                File.WriteAllText(bad, "<Series><Sequence Num=\"1\"><Nonsense>1</Nonsense><On>1</On></Sequence></Series>");
                Open(main, "Open", "OK");
                Assert.Equal("Failed to read series!", C<Label>(main, "lblFileDownLoad").Text);

                // Cleared so the next assertion cannot pass on the first failure's leftover text.
                C<Label>(main, "lblFileDownLoad").Text = "";
                WriteSeries(main, "invalid.xml", s => s.Runs = 0);
                // Only the file dialog is answered here; any later message box gets the Modal's
                // default "OK".
                Open(main, "Open");
                Assert.Equal("Failed to read series!", C<Label>(main, "lblFileDownLoad").Text);
                // Runs is still 1 rather than the file's 0, so the refused series did not replace
                // the editor's.
                Assert.Equal(1, main._Series.Runs);
            });
        }

        // Save as writes the editor's series; the file reads back equal.
        [Fact]
        public void SavesSeriesAsFileThatReadsBackEqual()
        {
            WithMain(main =>
            {
                // WriteSeries is used only to point the config at a new folder and name. Deleting
                // the file means the save dialog finds nothing to overwrite, so no extra
                // confirmation appears.
                string path = WriteSeries(main, "saved.xml", s => { });
                File.Delete(path);
                C<TextBox>(main, "txtSeriesDescription").Text = "Saved";
                main._Series.GetSeq(4).OnOff = true;
                // On time 30 for the second channel of the fifth sequence; the read-back checks
                // the same channel.
                main._Series.GetSeq(4).OnTime(1, 30);
                using (new Modal("Save"))
                    C<Button>(main, "btnSaveFileAs").PerformClick();

                var read = new Series(main._Config);
                Assert.True(read.XMLRead(path, false));
                Assert.Equal("Saved", read.Description);
                // Compare emits one line per sequence, so the absence of "FAILED" means that every
                // sequence matched.
                Assert.DoesNotContain("FAILED", read.Compare(main._Series));
                Assert.Equal(30, read.GetSeq(4).OnTime(1));
                Assert.Equal("saved.xml", C<Label>(main, "lblFileDownLoad").Text);
            });
        }

        // Compare writes a line per sequence into the debug pane.
        [Fact]
        public void ComparesSeriesFileWithEditor()
        {
            WithMain(main =>
            {
                // Index 2 differs from the editor, so its one-based line "SEQ3" should fail, while
                // the first and last sequences should still match.
                WriteSeries(main, "other.xml", s => s.GetSeq(2).Runs = 9);
                using (new Modal("Open"))
                    C<Button>(main, "btnCompareFile").PerformClick();
                string results = Results(main);
                Assert.Contains("SEQ1 OK", results);
                Assert.Contains("SEQ3 FAILED", results);
                Assert.Contains("SEQ25 OK", results);
            });
        }

        // edits one cell of the sequence list the way a double click and Enter do
        static void EditCell(Main main, int row, int col, string text)
        {
            // Selects the row first, then double-clicks 5 pixels inside the cell and halfway down
            // its height. This makes the click's hit test land in that subitem rather than on a
            // neighbour. Enter in the overlay text box then commits the value.
            ListView lv = C<ListView>(main, "lvSequence");
            lv.Items[row].Selected = true;
            Rectangle b = lv.Items[row].SubItems[col].Bounds;
            Ui.Raise(lv, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, b.X + 5, b.Y + b.Height / 2, 0));
            TextBox item = C<TextBox>(main, "txtItem");
            // The overlay must be showing; otherwise the click missed the cell and the edit would
            // silently do nothing.
            Assert.True(item.Visible);
            item.Text = text;
            Ui.Raise(item, "OnKeyPress", new KeyPressEventArgs('\r'));
        }

        // Sequence chooser, on/off, repeats, description, cycle time and the channel list.
        [Fact]
        public void EditsSequence()
        {
            WithMain(main =>
            {
                // The chooser is one-based: Value 2 selects GetSeq(1).
                C<NumericUpDown>(main, "upSeq").Value = 2;
                C<CheckBox>(main, "cbSeqOn").Checked = true;
                C<NumericUpDown>(main, "updnSeqRun").Value = 7;
                TextBox desc = C<TextBox>(main, "txtSeqDescription");
                desc.Text = "Second";
                // Text boxes commit on Leave, so the event is raised after each change.
                Ui.Raise(desc, "OnLeave", System.EventArgs.Empty);
                TextBox cycle = C<TextBox>(main, "txtCycleTime");
                cycle.Text = "2000";
                Ui.Raise(cycle, "OnLeave", System.EventArgs.Empty);
                // Row 2 is the third channel. Column 2 sets its on time to 100 and column 3 its
                // duration to 300, so it ends at 100 + 300 = 400, as asserted below.
                EditCell(main, 2, 2, "100");
                EditCell(main, 2, 3, "300");

                Sequence seq = main._Series.GetSeq(1);
                Assert.True(seq.OnOff);
                Assert.Equal(7, seq.Runs);
                Assert.Equal("Second", seq.Description);
                Assert.Equal(2000, seq.CycleTime);
                Assert.Equal(100, seq.OnTime(2));
                Assert.Equal(400, seq.OffTime(2));
                // Dead time 2000 − 400 = 1600: the cycle time minus the point where the last
                // channel ends.
                Assert.Equal("1600", C<TextBox>(main, "txtDeadTime").Text);
                // 7 repeats × 2000 ms = 14 s.
                Assert.Equal("14.000 Sec", C<Label>(main, "lblSeriesTime").Text);
                // Send stays disabled without a connected unit, even though the sequence has
                // changed.
                Assert.True(C<Button>(main, "btnSend").Enabled == false);   // no unit

                // channel off through the ON/OFF overlay
                ListView lv = C<ListView>(main, "lvSequence");
                // Column 1 opens a check box overlay instead of the text box; losing focus commits
                // it.
                lv.Items[2].Selected = true;
                Rectangle b = lv.Items[2].SubItems[1].Bounds;
                Ui.Raise(lv, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, b.X + 5, b.Y + b.Height / 2, 0));
                CheckBox on = C<CheckBox>(main, "cbChanON");
                Assert.True(on.Visible);
                on.Checked = false;
                Ui.Raise(on, "OnLostFocus", System.EventArgs.Empty);
                Assert.False(seq.GetOnOff(2));
                Assert.Equal("OFF", lv.Items[2].SubItems[1].Text);
            });
        }

        /// <summary>
        /// Each refused edit shows a message and leaves the value as it was.
        /// </summary>
        [Fact]
        public void RefusesOutOfRangeEdits()
        {
            WithMain(main =>
            {
                C<CheckBox>(main, "cbSeqOn").Checked = true;
                Sequence seq = main._Series.GetSeq(0);
                TextBox cycle = C<TextBox>(main, "txtCycleTime");
                // Four "OK" answers, one per expected refusal; all four messages are asserted
                // below.
                using (var modal = new Modal("OK", "OK", "OK", "OK"))
                {
                    // Cycle time 5 is below the legal range.
                    cycle.Text = "5";
                    Ui.Raise(cycle, "OnLeave", System.EventArgs.Empty);
                    // Channel 1's on time is 0, so a duration of 500 makes it end at 500.
                    EditCell(main, 0, 3, "500");      // channel 1 ends at 500
                    // 400 is in range but shorter than the 500 where channel 1 ends.
                    cycle.Text = "400";
                    Ui.Raise(cycle, "OnLeave", System.EventArgs.Empty);
                    // On time 999999 and duration 20000 for channel 2 are both beyond their
                    // limits.
                    EditCell(main, 1, 2, "999999");
                    EditCell(main, 1, 3, "20000");
                    Assert.Contains("Cycle time is out of legal range", modal.All);
                    Assert.Contains("Cycle time is too short for this sequence", modal.All);
                    Assert.Contains("On Time out of range", modal.All);
                    Assert.Contains("Duration out of range", modal.All);
                }
                // After both refusals, the cycle time is still 100 in the sequence and in the text
                // box.
                Assert.Equal(100, seq.CycleTime);
                Assert.Equal("100", cycle.Text);
                Assert.Equal(500, seq.OffTime(0));
                // Channel 2 keeps on time 0 and off time 50.
                Assert.Equal(0, seq.OnTime(1));
                Assert.Equal(50, seq.OffTime(1));
            });
        }
    }
}
