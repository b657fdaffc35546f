/*
 * Handles the main form's controls for the TTL sequence tab, pressure units and calibration, debug
 * commands, the debug panel and log folders, the main series send, and a repeated randomized
 * compare test. Edits are made in _TTLSeqEditor and _Series, and each unit command goes out
 * through a _Msg TX_ method. The flags _bFileSendBlock and _bFileSendTTLBlock are set by
 * EditPageLock and TTLPageLock before a send, and while either is set the send and save handlers
 * refuse to start. The compare test is a small state machine that moves one step per CompareTest
 * call: it loads a random series, sends it through btnSend_Click, waits, clears and re-reads, and
 * CompareTest_Check scores the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using BeldaZa.Support;

namespace BeldaZa
{
    public partial class Main : Form
    {
        /// <summary>
        /// Steps of the compare test cycle: Send loads and transmits a random series, IdleSend
        /// waits, Read requests unit info, and IdleRead waits before the next Send.
        /// </summary>
        private enum CompareState { Idle, Send, IdleSend, Read, IdleRead };

        #region TTL STUFF

        /// <summary>
        /// Refused while either send block flag is set. Otherwise the dialog opens on the
        /// configured TTL folder and last file name. On OK it writes the sequence as XML, refreshes
        /// the list, and stores the folder and name in the config so the next dialog reopens there.
        /// </summary>
        private void btnSaveTTLFileAs_Click(object sender, EventArgs e)
        {
            if (_bFileSendBlock || _bFileSendTTLBlock)
            {
                MessageBox.Show("Busy getting or sending down file, please wait", "WARNING");
                return;
            }
           
            saveTTLFileSeq.InitialDirectory = _Config.TTLFileDir;
            saveTTLFileSeq.FileName = _Config.LastTTLFile;

            // With this false, only the text after the last dot is treated as the extension.
            saveTTLFileSeq.SupportMultiDottedExtensions = false;
            if (saveTTLFileSeq.ShowDialog() == DialogResult.OK)
            {
                _TTLSeqEditor.XMLWrite(saveTTLFileSeq.FileName);
                TTL_LV_DisplaySeq();

                FileInfo fi = new FileInfo(saveTTLFileSeq.FileName);
                _Config.SaveTTLFileInfo(fi.DirectoryName, fi.Name);

                this.lblTTLFileName.Text = fi.Name; 
            }
        }

        /// <summary>
        /// _iSequenceRequest is reset before the busy check, so even a refused click clears it. A
        /// send happens only when the editor sequence is marked Changed. The TTL page is locked
        /// first, so other sends and saves are refused until TTLPageLock(false) runs. Changed is
        /// then cleared, so a second click sends nothing.
        /// </summary>
        private void btnTTLSend_Click(object sender, EventArgs e)
        {
            TTLSequence seq = _TTLSeqEditor;

            _iSequenceRequest = 0;

            if (_bFileSendBlock || _bFileSendTTLBlock)
            {
                MessageBox.Show("Busy getting or sending down file, please wait", "WARNING");
                return;
            }


            if (seq.Changed)
            {
                TTLPageLock(true);
                _Msg.TX_TTLSet(seq.Num, seq.Runs, seq.CycleTime, seq.OnTimes(), seq.OffTimes());
                seq.Changed = false;
            }
        }

        /// <summary>
        /// The button text selects the action. "RUN TTL" is accepted only while the state machine
        /// is Idle. "STOP" returns it to Idle and sends a stop. Anything else, such as "RUN TTL"
        /// while not Idle, shows the results tab with a warning and clears _bRunResumable.
        /// </summary>
        private void btnRunTTL_Click(object sender, EventArgs e)
        {
            if (this.btnRunTTL.Text == "RUN TTL" && _SM.State() == StateMachine.UnitState.Idle)
            {
                this.tcMain.SelectedIndex = 2;

                _SM.RunLogging_Type("RUN TTL");

                // The state is set to RunningTTL before the header is logged and the run command
                // is sent, so the screen update already sees the running state.
                _SM.State(StateMachine.UnitState.RunningTTL);
                _SM.RunLoggingHeader("TTL Enabled", btnRunTTL.Text);
                UUT_Screen(true);
                _Msg.TX_TTLRun();
            }
            else if (this.btnRunTTL.Text == "STOP")
            {
                _SM.RunLogging("STOP WAS HIT=>" + DateTime.Now.ToString());
                _SM.State(StateMachine.UnitState.Idle);
                UUT_Screen(true);
                _Msg.TX_Stop();
            }
            else
            {
                this.tcMain.SelectedIndex = 2;
                MessageBox.Show("Not runnable");
                _bRunResumable = false;
            }

        }

       
        /// <summary>
        /// Finds the selected row and the cell under the mouse, then lays the txtTTLItem box over
        /// that cell for editing. _TTL_LV_selCol stays -1 when no cell matches, and is 0 for the
        /// channel column, which is never opened for editing.
        /// </summary>
        private void TTL_LV_DoubleClick(object sender, MouseEventArgs e)
        {
            #region Edit overlay
                        
            // Counts every item, selected or not, so when the selected one is reached it holds
            // that row's index in lvTTL.Items.
            int itemIndex = -1;
            ListViewHitTestInfo info = lvTTL.HitTest(e.X, e.Y);
            _TTL_LV_selCol = -1;

            foreach (ListViewItem item in lvTTL.Items)
            {
                itemIndex++;
                if (item.Selected)
                {
                    for (int i = 0; i < item.SubItems.Count; i++)
                    {
                        // Checking this way plus the TAG check keeps us from
                        // editing the wrong boxes. GTM-286
                        if (info.SubItem.Text == item.SubItems[i].Text &&
                            info.SubItem.Tag == item.SubItems[i].Tag)
                        {
                            // Text alone could match the wrong cell. For example, an on time of 0
                            // and a duration of 0 look the same, but the tags "ONTIME3" and
                            // "DURATION3" set by TTL_LV_DisplaySeq tell them apart.
                            _TTL_LV_selCol = i;
                            _TTL_LV_selText = item.SubItems[i].Text;

                            if (_TTL_LV_selCol == 0)
                            {
                                // start row RESITRCTED from editing
                                _TTL_LV_Index = itemIndex;
                                return;
                            }

                            _TTL_LV_Index = itemIndex;

                            // Position is the list view's offset plus the cell bounds, with 3
                            // pixels added horizontally so the box sits inside the cell.
                            txtTTLItem.Left = lvTTL.Left + info.SubItem.Bounds.Left + 3;
                            txtTTLItem.Top = lvTTL.Top + info.SubItem.Bounds.Top;
                           
                            txtTTLItem.Text = info.SubItem.Text;

                            txtTTLItem.Visible = true;
                            txtTTLItem.Enabled = true;
                            txtTTLItem.Focus();
                            txtTTLItem.SelectAll();
                            break;
                        }
                    }
                }
            }

            #endregion

        }

        private void TTL_LV_Click(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Enter commits the edit by running the lost-focus handler directly. That handler uses
        /// neither argument, so passing null is fine.
        /// </summary>
        private void TTL_LV_TextOverlayValueChanged(object sender, KeyPressEventArgs ex)
        {
            if (ex.KeyChar == Convert.ToChar(Keys.Return))
                TTL_LV_TextOverlayValueLostFocus(sender, null);
        }

        /// <summary>
        /// Commits the overlay edit. Column 1 is the on time. Column 2 is shown as a duration but
        /// stored as an off time. Resetting _TTL_LV_selCol to 0 after each outcome makes any second
        /// pass through this method return early, so a value is applied and an error shown only
        /// once.
        /// </summary>
        private void TTL_LV_TextOverlayValueLostFocus(object sender, EventArgs e)
        {
            int data = -1;
            TTLSequence seq = _TTLSeqEditor;

            // The box is hidden before parsing, so it disappears even when the text is rejected.
            txtTTLItem.Visible = false;

            try
            {
                // Convert.ToInt32 throws on non-numeric text and on values outside the int range;
                // both land in the catch below.
                data = Convert.ToInt32(txtTTLItem.Text);
            }
            catch (Exception)
            {
                // hiding the box calls this again; say it once
                if (_TTL_LV_selCol != 0)
                {
                    _TTL_LV_selCol = 0;
                    MessageBox.Show("Please redo the edit.  The value was not an integer.  [" + txtTTLItem.Text + "]", "ERROR");
                }
                return;
            }

            // 0 means no cell edit is pending, either because the channel column was hit or
            // because an earlier pass already handled the edit.
            if (_TTL_LV_selCol == 0)
                return;

            // Unchanged text skips validation and leaves Changed as it was.
            if (_TTL_LV_selText != txtTTLItem.Text)
            {
                if (_TTL_LV_selCol == 1)
                {
                    if (seq.OnValid(_TTL_LV_Index, data))
                    {
                        seq.OnTime(_TTL_LV_Index, data);
                        seq.Changed = true;
                        lvTTL.Items[_TTL_LV_Index].SubItems[_TTL_LV_selCol].Text = txtTTLItem.Text;
                        _TTL_LV_selCol = 0;
                    }
                    else
                    {
                        _TTL_LV_selCol = 0;
                        MessageBox.Show("On Time out of range", "ERROR");
                    }
                }
                else if (_TTL_LV_selCol == 2)
                {
                    // The typed duration is turned back into an absolute off time. For example,
                    // with an on time of 100 and a typed duration of 50, OffValid and OffTime
                    // receive 150, and the cell keeps showing 50.
                    if (seq.OffValid(_TTL_LV_Index, (data + seq.OnTime(_TTL_LV_Index))))
                    {
                        seq.OffTime(_TTL_LV_Index, (data + seq.OnTime(_TTL_LV_Index)));
                        seq.Changed = true;
                        lvTTL.Items[_TTL_LV_Index].SubItems[_TTL_LV_selCol].Text = txtTTLItem.Text;
                        _TTL_LV_selCol = 0;
                    }
                    else
                    {
                        _TTL_LV_selCol = 0;
                        MessageBox.Show("Duration out of range", "ERROR");
                    }
                }

                // Rebuilding the list shows the stored values and re-evaluates the Send button now
                // that Changed is set.
                if (seq.Changed)
                    TTL_LV_DisplaySeq();
            }
        }

        /// <summary>
        /// Rebuilds the TTL list from _TTLSeqEditor and sets the buttons. Send is enabled only when
        /// no TTL send is in progress, _SM.Good() holds, the unit is Idle and the sequence is
        /// Changed. Run needs the same conditions except Changed. Otherwise both are disabled.
        /// </summary>
        void TTL_LV_DisplaySeq()
        {
            TTLSequence seq = _TTLSeqEditor;
            ListViewItem lvi;
            int duration = -1; // ms the channel is on

            txtTTLDescription.Text = seq.Description;

            if (!_bFileSendTTLBlock && _SM.Good() && _SM.State() == StateMachine.UnitState.Idle)
            {
                if (seq.Changed == true)
                    btnTTLSend.Enabled = true;
                else
                    btnTTLSend.Enabled = false;

                btnRunTTL.Enabled = true;
            }
            else
            {
                btnTTLSend.Enabled = false;
                btnRunTTL.Enabled = false;
            }

            // The list is disabled while its rows are cleared and re-added, and enabled again once
            // all channels are in.
            lvTTL.Enabled = false;
            lvTTL.Items.Clear();

            // One row per channel, numbered from 1. A channel that is on with an on time of 100
            // and an off time of 250 shows a duration of 150. A channel that is off shows a
            // duration of 0 whatever times it holds.
            for (int i = 0; i < Support.Message.SEQ_CH_CNT; i++)
            {
                if (seq.GetOnOff(i))
                    duration = seq.OffTime(i) - seq.OnTime(i);
                else
                    duration = 0;

                lvi = new ListViewItem((i + 1).ToString());
                
                ListViewItem.ListViewSubItem subItem = lvi.SubItems.Add(seq.OnTime(i).ToString()); // IMPORTANT - Keep track of what you are changing by TAG
                // Each tag combines the column and the channel index. TTL_LV_DoubleClick compares
                // these tags to pick the exact cell.
                subItem.Tag = "ONTIME" + i.ToString();
                subItem = lvi.SubItems.Add(duration.ToString());
                subItem.Tag = "DURATION" + i.ToString();
                this.lvTTL.Items.Add(lvi);
            }
            lvTTL.Enabled = true;
            this.Refresh();
        }

        #endregion

        #region Pressure Stuff
        /// <summary>
        /// Scales a pressure by the constant for the unit chosen in cmbPressureUnits. bTocmH2 true
        /// divides by it and false multiplies. btnCalibration_Click uses false on the typed value
        /// before comparing it with the config limits, and true to turn a limit back into display
        /// units. Index 0 returns the value unchanged, and any other index, including -1 for no
        /// selection, throws with the combo text.
        /// </summary>
        private double CalibrationConversion(double value, bool bTocmH2)
        {
            switch (cmbPressureUnits.SelectedIndex)
            {
                case 1: // kPascals
                    if (bTocmH2)
                        value /= CAL_KPASCAL_CONVERTER;
                    else
                        value *= CAL_KPASCAL_CONVERTER;
                    break;
                case 2: // PSI
                    if (bTocmH2)
                        value /= CAL_PSI_CONVERTER;
                    else
                        value *= CAL_PSI_CONVERTER;
                    break;
                case 3: // mmHG
                    if (bTocmH2)
                        value /= CAL_MM_MG_CONVERTER;
                    else
                        value *= CAL_MM_MG_CONVERTER;
                    break;
                case 0: // cmH20
                    break;
                default:
                    throw new Exception("Unknown conversion: " + cmbPressureUnits.Text);
            }
            return value;
        }

        private void PressureRelayChanged(object sender, EventArgs e)
        {
            // The combo is zero-based and relay numbers start at 1, so index 0 becomes relay 1.
            // The value is stored in _SM before it is sent.
            _SM.PressureRelay = cmbPressureRelay.SelectedIndex+1;
            _Msg.TX_PressureSet(_SM.PressureRelay);
        }

        #endregion
        #region CALIBRATION
        /// <summary>
        /// Parses the typed value, converts it with CalibrationConversion(false) and checks it
        /// against the config limits in that same scale. Then it sends the value and asks for it
        /// back, so the displayed calibration refreshes. A parse error, an unknown unit or an
        /// out-of-range value all show the message and reset the box to PressureMin in display
        /// units.
        /// </summary>
        private void btnCalibration_Click(object sender, EventArgs e)
        {
            double value = -1;
            try
            {
                value = Convert.ToDouble(txtCalibration.Text);
                value = CalibrationConversion(value, false);
                if (value < _Config.PressureMin || value > _Config.PressureMax)
                    throw new Exception("Pressure is out of range!");
                _Msg.TX_CalibrationSet(value);
                _Msg.TX_CalibrationGet(); // Update as soon as done.
            }
            catch (Exception ex)
            {
                MessageBox.Show("Calibration value problem, " + ex.Message, "ERROR");
                txtCalibration.Text = CalibrationConversion(_Config.PressureMin, true).ToString();
            }
        }
        #endregion
        #region DEBUG TAB

        private void cmbPressureUnits_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void DebugVersion_Click(object sender, EventArgs e)
        {
            _Msg.TX_VersionGet();
        }

        private void DebugError_Click(object sender, EventArgs e)
        {
            _Msg.TX_ErrorGet();
        }

        private void DebugDelay_Click(object sender, EventArgs e)
        {
            // Delay channels are numbered from 1, so the combo index is shifted up by one.
            _Msg.TX_DelayGet(cbDelayChan.SelectedIndex + 1);
        }

        private void btnDebugPressure_Click(object sender, EventArgs e)
        {
            _Msg.TX_PressureGet();
        }

        private void btnDebugSeries_Click(object sender, EventArgs e)
        {
            _Msg.TX_SeriesGet();
        }

        private void btnDebugSetSeq_Click(object sender, EventArgs e)
        {
            // The up-down shows 1-based numbers, and _iSequenceRequest holds the 0-based index.
            // Nothing is sent if _Series has no sequence at that index.
            _iSequenceRequest = (int)this.updownDebugSeq.Value - 1;
            BeldaZa.Support.Sequence seq = _Series.GetSeq(_iSequenceRequest);
            if (seq != null)
                _Msg.TX_SequenceSet(seq.Num, seq.Runs, seq.CycleTime, seq.OnTimes(), seq.OffTimes());
        }

        private void btnDebugGetSeq_Click(object sender, EventArgs e)
        {
            _iSequenceRequest = (int)this.updownDebugSeq.Value - 1;
            // The request index is stored 0-based, while the get command is given the 1-based
            // number shown in the up-down.
            _Msg.TX_SequenceGet((int)this.updownDebugSeq.Value);
        }

        private void btnDebugGetAllSeries_Click(object sender, EventArgs e)
        {
            // Asks for the series first, then for each sequence number from 1 to SEQ_MAX_CNT in
            // order.
            _Msg.TX_SeriesGet();
            for (int i = 0; i < Support.Message.SEQ_MAX_CNT; i++)
                _Msg.TX_SequenceGet(i + 1);
        }

        private void btnSeqUpdates_Click(object sender, EventArgs e)
        {
            _Msg.TX_SequenceUpdatesGet(cbDebugSeqUpdates.Checked);
        }

        private void btnDebugTune_Click(object sender, EventArgs e)
        {
            // Uses the same 1-based channel taken from cbDelayChan as the delay request.
            _Msg.TX_Tune(cbDebugTune.Checked, cbDelayChan.SelectedIndex+1);
        }

        /// <summary>
        /// Parses the typed serial number, writes it back in normalized form (for example " +42"
        /// becomes "42"), keeps both the int and string copies, and sends it. If parsing fails, the
        /// stored copies keep their earlier values and the error is shown and posted to the
        /// results.
        /// </summary>
        private void btnDebugSerialNumber_Click(object sender, EventArgs e)
        {
            try
            {
                _iSerialNumber = Convert.ToInt32(this.txtDebugSerialNumber.Text);
                this.txtDebugSerialNumber.Text = _iSerialNumber.ToString();
                _sSerialNumber = _iSerialNumber.ToString();
                _Msg.TX_SerialNumber(_iSerialNumber);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Serial Number Entered =>" + this.txtDebugSerialNumber.Text + "\nValid Integer Range is: 0 - 9999\n " + ex.Message);
                PostResults("NAN - what SN are you typing?, " + ex.Message);
            }
        }

        private void btnDebugCalibration_Click(object sender, EventArgs e)
        {
            _Msg.TX_CalibrationGet();
        }

        #endregion
        #region Debug DISPLAY
        /// <summary>
        /// The button text tracks whether the results panel is shown. Text containing "OFF" means
        /// it is shown, so this click hides it and narrows the form by the text box width.
        /// Otherwise it shows it and widens the form by the same amount, so alternate clicks undo
        /// each other.
        /// </summary>
        private void btnDebug_Click(object sender, EventArgs e)
        {
            if (btnDebug.Text.Contains("OFF"))
            {
                btnDebug.Text = "DEBUG ON >>";
                this.btnClearDebug.Visible = false;
                this.btnSaveDebug.Visible = false;
                this.btnClipboard.Visible = false;
                this.txtResults.Visible = false;
                this.Size = new Size(this.Size.Width - txtResults.Size.Width, this.Size.Height);
            }
            else
            {
                btnDebug.Text = "DEBUG OFF >>";
                this.btnClearDebug.Visible = true;
                this.btnSaveDebug.Visible = true;
                this.btnClipboard.Visible = true;
                this.txtResults.Visible = true;
                this.Size = new Size(this.Size.Width + txtResults.Size.Width, this.Size.Height);
            }
        }

        private void btnClearDebug_Click(object sender, EventArgs e)
        {
            // card text off so not to confuse anyone looking at debug Screen
            this.txtResults.Text = "CLEARED:" + Environment.NewLine;

        }

        private void btnClipboard_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(this.txtResults.Text);
        }

        /// <summary>
        /// The dialog opens in a subfolder of the user's Documents folder. AddExtension lets it
        /// append the default extension when the user types none. The whole results text is written
        /// out.
        /// </summary>
        private void btnSaveDebug_Click(object sender, EventArgs e)
        {
            this.saveFileDialogText.AddExtension = true;
            this.saveFileDialogText.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\EMCI";
            this.saveFileDialogText.SupportMultiDottedExtensions = false;
            if (this.saveFileDialogText.ShowDialog() == DialogResult.OK)
            {
                Stream fileStream;
                fileStream = this.saveFileDialogText.OpenFile();
                using (StreamWriter sw = new StreamWriter(fileStream))
                {
                    sw.Write(this.txtResults.Text);
                }
                fileStream.Close();
            }
        }

        /// <summary>
        /// The checkbox value is saved to the config first, and the branch then reads it back from
        /// the config. If starting debug logging fails, both the config and the checkbox revert to
        /// false. The label always ends up showing whatever file name _SM reports.
        /// </summary>
        private void cbDebugFileLogging_Changed(object sender, EventArgs e)
        {
            _Config.SaveDebugFileLogging(cbDebugFileLogging.Checked);
            if (_Config.DebugLogging == true)
            {
                // Start Debug Logging
                if (!_SM.DebugLogging_Start())
                {
                    _Config.SaveDebugFileLogging(false);
                    this.cbDebugFileLogging.Checked = false;
                }
            }
            else
            {
                // Shut Down Debug Logging
                _SM.DebugLogging_Stop();
                _Config.SaveDebugFileLogging(false);
            }
            this.lblDebugFileLogging.Text = _SM.DebugFileName();
        }

        /// <summary>
        /// The dialog starts in the debug log folder, or the data folder when none is set. Only an
        /// OK result changes the config, and the label reads the value back from it. Any exception
        /// is swallowed, leaving the setting unchanged.
        /// </summary>
        private void btnDebugDir_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog browseForFolderDlg = new FolderBrowserDialog();
                browseForFolderDlg.Description = "Select the Debug folder";
                browseForFolderDlg.ShowNewFolderButton = true;
                if (_Config.DebugLogDir == "")
                    browseForFolderDlg.SelectedPath = _Config.DataNewFileDir;
                else
                    browseForFolderDlg.SelectedPath = _Config.DebugLogDir;
                DialogResult dret = browseForFolderDlg.ShowDialog();
                if (dret == DialogResult.OK)
                {
                    _Config.SaveDebugLogDir(browseForFolderDlg.SelectedPath);
                    this.lblDebugDir.Text = _Config.DebugLogDir;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Same flow as the debug folder, but for the run log folder.
        /// </summary>
        private void btnRunDir_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog browseForFolderDlg = new FolderBrowserDialog();
                browseForFolderDlg.Description = "Select the Run folder";
                browseForFolderDlg.ShowNewFolderButton = true;
                if (_Config.RunLogDir == "")
                    browseForFolderDlg.SelectedPath = _Config.DataNewFileDir;
                else
                    browseForFolderDlg.SelectedPath = _Config.RunLogDir;
                DialogResult dret = browseForFolderDlg.ShowDialog();
                if (dret == DialogResult.OK)
                {
                    _Config.SaveRunLogDir(browseForFolderDlg.SelectedPath);
                    this.lblRunDir.Text = _Config.RunLogDir;
                }
            }
            catch (Exception)
            { }

        }

        /// <summary>
        /// These test buttons each take a deliberately malformed message from _TestMsg (bad range,
        /// bad command, bad checksum or random raw data) and push it out through the testing-only
        /// raw transmit call.
        /// </summary>
        private void btnDebugBadRange_Click(object sender, EventArgs e)
        {
            _Msg.TXTestingOnly_DangerousCallAvoidThis(_TestMsg.SendBadRange());
        }

        private void btnDebugBadRange2_Click(object sender, EventArgs e)
        {
            _Msg.TXTestingOnly_DangerousCallAvoidThis(_TestMsg.SendBadRange2());
        }

        private void btnDebugBadCommand_Click(object sender, EventArgs e)
        {
            _Msg.TXTestingOnly_DangerousCallAvoidThis(_TestMsg.SendBadCommand());
        }

        private void btnDebugBadCommand2_Click(object sender, EventArgs e)
        {
            _Msg.TXTestingOnly_DangerousCallAvoidThis(_TestMsg.SendBadCommand2());
        }

        private void btnDebugBadChecksum_Click(object sender, EventArgs e)
        {
            _Msg.TXTestingOnly_DangerousCallAvoidThis(_TestMsg.SendBadChecksum());
        }

        private void btnDebugBadRawRandomData_Click(object sender, EventArgs e)
        {
            _Msg.TXTestingOnly_DangerousCallAvoidThis(_TestMsg.SendBadRawRandomData());
        }


        #endregion

        #region MAIN MENU

        //This is the upper right send button
        private void btnSend_Click(object sender, EventArgs e)
        {
            // Sends the edited series: the series on/off state first, then each changed sequence
            // in index order. The indexes sent are recorded in _iSequencesSent. The edit page is
            // locked first, so later sends and saves are refused until EditPageLock(false).
            _iSequenceRequest = 0;

            if (_bFileSendBlock || _bFileSendTTLBlock)
            {
                MessageBox.Show("Busy getting or sending down file, please wait", "WARNING");
                return;
            }

            if (_Series.Changed() == true)
            {
                EditPageLock(true);
                // The list and counter are reset here so the new send starts its tracking from
                // zero.
                this._iSequencesSent.Clear();
                _iSequenceSentCounter = 0;

                _Msg.TX_SeriesSet(_Series.GetOnOff());

                Sequence seq;
                for (int i = 0; i < Support.Message.SEQ_MAX_CNT; i++)
                {
                    seq = _Series.GetSeq(i);
                    if (seq.Changed == true)
                    {
                        this._iSequencesSent.Add(i);
                        _Msg.TX_SequenceSet(seq.Num, seq.Runs, seq.CycleTime, seq.OnTimes(), seq.OffTimes());
                    }
                }

                // If the series is marked changed but no single sequence is, the list would be
                // empty. In that case sequence index 0 is sent, so at least one sequence follows
                // the series command.
                if (this._iSequencesSent.Count() == 0)
                {
                    _iSequencesSent.Add(0);
                    seq = _Series.GetSeq(0);
                    _Msg.TX_SequenceSet(seq.Num, seq.Runs, seq.CycleTime, seq.OnTimes(), seq.OffTimes());
                    PostResults("ERROR: No changed seq, so sending 1 for a default");
                }
                // The run-time descriptions are marked known and shown for index 0 as soon as the
                // messages are queued.
                _bRunTimeDescKnown = true;
                SetRunTimeDescriptions(0); // Display what will be sent

            }
            else
            {
                // Reaching this branch means the button was enabled with nothing changed, so it is
                // disabled again.
                MessageBox.Show("Nothing to send.  This should not really be enabled.");
                btnSend.Enabled = false;
            }
        }

        private void upSeq_ValueChanged(object sender, EventArgs e)
        {

        }

        private void cbDebugSeqUpdates_CheckedChanged(object sender, EventArgs e)
        {

        }



        #endregion

        #region UNIT CONFIG

        /// <summary>
        /// true locks the sequence editing controls, sets _bFileSendBlock (which makes the send and
        /// save handlers refuse) and clears the counter and error flag for the new send. false
        /// unlocks them and reports any error flagged during the send. TTLPageLock shares the same
        /// counter and error flag.
        /// </summary>
        private void EditPageLock(bool state)
        {
            if (state == true)
            {
                gbSequence.Enabled = false;
                _bFileSendBlock = true;
                upSeq.Enabled = false;
                txtSeriesDescription.Enabled = false;

                upSeq.Enabled = false;

                _iFileSendBlockCntr = 0;
                _bFileSendError = false;
            }
            else
            {
                gbSequence.Enabled = true;
                _bFileSendBlock = false;
                upSeq.Enabled = true;
                txtSeriesDescription.Enabled = true;

                upSeq.Enabled = true;

                _iFileSendBlockCntr = 0;


                if (_bFileSendError == true)
                    MessageBox.Show("The sequences have errors.");
            }
        }

        /// <summary>
        /// Same as EditPageLock but for the TTL group and _bFileSendTTLBlock, reporting errors for
        /// the TTL sequence.
        /// </summary>
        private void TTLPageLock(bool state)
        {
            if (state == true)
            {
                gbTTL.Enabled = false;
                _bFileSendTTLBlock = true;

                _iFileSendBlockCntr = 0;
                _bFileSendError = false;
            }
            else
            {
                gbTTL.Enabled = true;
                _bFileSendTTLBlock = false;
                _iFileSendBlockCntr = 0;

                if (_bFileSendError == true)
                    MessageBox.Show("The TTL sequence has errors.");
            }
        }

        private void txtCycleTime_TextChanged(object sender, EventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// The button text selects start or stop. Start resets the counters, allows 100 send
        /// rounds, creates a new Random and sets the state to Send. Stop only clears the flag, and
        /// the next start sets the state to Send again.
        /// </summary>
        private void btnCompareTest_Click(object sender, EventArgs e)
        {
            if (btnCompareTest.Text == "Start Compare Test")
            {
                PostResults("COMPARE TEST START => " + DateTime.Now.ToString());
                this.btnCompareTest.Text = "Stop Compare Test";
                _bCompareTest = true;
                _iCompareFailCounter = 0;
                _iCompareTestCounter = 0;
                _iCompareTestMax = 100;

                _RandomCompare = new Random();
                _eCompareState = CompareState.Send;
            }
            else
            {
                this.btnCompareTest.Text = "Start Compare Test";
                _bCompareTest = false;
            }
        }

        /// <summary>
        /// Moves the compare test one step per call. Send leads to IdleSend. After more than 100
        /// idle calls (the 101st), IdleSend clears the series and moves to Read. Read requests unit
        /// info and moves to IdleRead. After another 101 calls, IdleRead goes back to Send.
        /// </summary>
        private void CompareTest()
        {
            if (_bCompareTest == true)
            {
                if (_iCompareTestCounter >= _iCompareTestMax)
                {
                    // While running, the button reads "Stop Compare Test", so the simulated click
                    // takes the stop branch.
                    btnCompareTest.PerformClick();
                    return;
                }
                if (_eCompareState == CompareState.Send)
                {
                    CompareTest_Send();
                    _eCompareState = CompareState.IdleSend;
                }
                else if (_eCompareState == CompareState.IdleSend || _eCompareState == CompareState.IdleRead)
                {
                    _iCompareTestIdleCounter++;
                    if (_iCompareTestIdleCounter > 100)
                    {
                        if (_eCompareState == CompareState.IdleRead)
                            _eCompareState = CompareState.Send;
                        else
                        {
                            ClearSeries();
                            // ClearSeries runs once per round, after the send wait and before the
                            // unit info request.
                            _eCompareState = CompareState.Read;
                        }
                        _iCompareTestIdleCounter = 0;
                    }
                }
                else if (_eCompareState == CompareState.Read)
                {
                    _SM.NewUnitInfo();
                    _eCompareState = CompareState.IdleRead;
                }
            }
        }

        /// <summary>
        /// Builds a random series in _SeriesCompare and writes it to a new temporary file. It then
        /// loads that file into _Series, the series btnSend_Click sends. A failed load counts as a
        /// fail and returns without sending or raising the test counter.
        /// </summary>
        private void CompareTest_Send()
        {
            // GetTempFileName creates an empty file with a unique name, which XMLWrite then fills.
            string file = Path.GetTempFileName();
            _SeriesCompare = new Support.Series(_Config);
            _SeriesCompare.Randomize(_RandomCompare);
            _SeriesCompare.XMLWrite(file);
            if (_Series.XMLRead(file, false) == false)
            {
                PostResults("ERROR: COMPARE TEST START - Failed to read series!" + file);
                _iCompareFailCounter++;
                return;
            }

            PostResults("---------------------------------------");
            PostResults("PRE CHECK of COMPARE DATA");
            // This check compares the generated series with what was loaded from the file, before
            // anything reaches the unit.
            PostResults(_SeriesCompare.Compare(_Series));
            PostResults("END - PRE CHECK of COMPARE DATA");
            PostResults("---------------------------------------");

            UUT_Screen(true);
            _iCompareTestCounter++;
            // The counter rises before the send. btnSend_Click ignores its arguments, so nulls are
            // fine, and it can still refuse if a send is in progress.
            this.btnSend_Click(null, null);
        }

        /// <summary>
        /// Compares the generated series with the current _Series. The round fails when IndexOf
        /// finds "FAILED" at a position above 0. The state is then set to IdleRead with a zero idle
        /// counter, so the next Send comes 101 CompareTest calls later.
        /// </summary>
        private void CompareTest_Check()
        {
            string result = this._SeriesCompare.Compare(_Series);
            bool pass = false;

            if (result.IndexOf("FAILED") > 0)
                pass = false;
            else
                pass = true;

            if (pass == false)
            {
                _iCompareFailCounter++;
                PostResults("---------------------------------------");
                PostResults("ERROR: COMPARE DATA FAILURE:  Test#:" + _iCompareTestCounter.ToString() + ", Fail#:" + _iCompareFailCounter.ToString());
                PostResults("ERROR: Failed Compare =>" + result);
                // On failure the full generated series is posted as well, so the values can be
                // checked against the reported differences.
                PostResults(_SeriesCompare.ToString());
                PostResults("---------------------------------------");
            }
            else
            {
                PostResults("---------------------------------------");
                PostResults("COMPARE DATA SUCCESS:  Test#:" + _iCompareTestCounter.ToString() + ", Fail#:" + _iCompareFailCounter.ToString());
                PostResults("---------------------------------------");
            }
            _eCompareState = CompareState.IdleRead;
            _iCompareTestIdleCounter = 0;
        }


    }
}
