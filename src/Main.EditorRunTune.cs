/*
 * Drives the main form's status, series editor, run, tune and TTL controls from the state machine
 * _SM and the loaded series _Series. UUT_Screen repaints status, run buttons, hardware-trigger
 * radios, calibration and tune controls, and most handlers call it or Seq_LV_DisplaySeriesSeqs
 * after they change something. Series and TTL files are opened, compared and saved through file
 * dialogs, and the folder and name of a good file are stored back in _Config. The sequence list
 * view is edited through a checkbox or text box laid over the clicked cell. The double-click
 * handler records row, column and original text in _LV_Index, _LV_selCol and _LV_selText, and the
 * lost-focus handlers read those fields to write into the sequence chosen by upSeq. Run,
 * counter-balance, random and tune buttons set the _SM state, log, redraw and then send the
 * matching command through _Msg.
 */
namespace BeldaZa {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.IO;

    using BeldaZa.Support;

    public partial class Main : System.Windows.Forms.Form {
        #region Screen Refresh
        /// <summary>
        /// Rebuilds the status display. If the ready state has not changed and no redraw is forced,
        /// only the version, serial-number and error text are refreshed before returning. Otherwise
        /// every status, button, counter and calibration control is set again from _SM, _Series and
        /// the cached unit fields.
        /// </summary>
        public void UUT_Screen(bool bForceRedraw) {
            bool bReady = _SM.Good();
            bool bReadyChanged = _SM.StateChanged();
            StateMachine.UnitState unitstate = _SM.State();

            // Open and Save As stay disabled while _bFileSendBlock is set. Send is switched off
            // here too, and Seq_LV_DisplaySeriesSeqs decides when it is enabled again.
            btnSaveFileAs.Enabled = !_bFileSendBlock;
            btnFileOpen.Enabled = !_bFileSendBlock;
            if (_bFileSendBlock) {
                btnSend.Enabled = !_bFileSendBlock;
            }

            if (!bReadyChanged && !bForceRedraw) {
                // Just update the alert fields.
                txtVersion.Text = _sVersion;
                txtSerialNumber.Text = BuildSerialNumber(_sVersion, _sSerialNumber);
                txtError.Text = _sError;
                return;
            }

            // If the good to go was changed, reset things.
            if (bReady) {
                // The comm port is saved only on the transition into ready, not on every forced
                // redraw while the unit stays ready.
                if (bReadyChanged) {
                    _Config.SaveCommPort(_CommThread.GetPortValue());
                }
            }

            // A forced redraw also rebuilds the sequence list view and the TTL view, so they match
            // the current series and unit state.
            if (bForceRedraw) {
                Seq_LV_DisplaySeriesSeqs();
                TTL_LV_DisplaySeq();
            }
            // Change the lights & the flags based on ready to go.
            if (!bReady) {
                // When the unit is not ready, only the Editor, TTL and Debug tabs may stay
                // selected; any other tab is swapped for tab index 0.
                if ((tcMain.SelectedTab.Text != "Editor") && (tcMain.SelectedTab.Text != "TTL") && (tcMain.SelectedTab.Text != "Debug")) {
                    tcMain.SelectedIndex = 0;
                }
                lblStatus.Text = "NOT READY";
                lblStatus.BackColor = System.Drawing.Color.Red;

                // Cached unit readings are replaced with placeholder text, and the numeric serial
                // number, calibration offset and gain are set to -1. Version, serial and error
                // text are then written from these fields below.
                _sVersion = "---";
                _sSerialNumber = "----";
                _iSerialNumber = -1;
                _sError = "NOT READY";

                // Tune state is reset as well: the delay-channel combo goes back to its first
                // entry and the tune counter returns to zero.
                cbDelayChan.SelectedIndex = 0;
                lblTuneCounter.Text = "---";
                lblTuneRiseTime.Text = "---";
                _iTuneCounter = 0;

                txtPressure.Text = "---";
                txtCalGain.Text = "---";
                txtCalOffset.Text = "---";
                txtCalibration.Text = "0.0";
                _iCalOffset = -1;
                _dCalGain = -1;
            }
            else if ((!_bFileSendBlock) && (!_bFileSendTTLBlock)) {
                lblStatus.Text = "UNIT READY";
                lblStatus.BackColor = System.Drawing.Color.Green;
            }
            else {
                lblStatus.Text = "PLEASE WAIT";
                lblStatus.BackColor = System.Drawing.Color.DarkOliveGreen;
            }
            txtVersion.Text = _sVersion;
            txtSerialNumber.Text = BuildSerialNumber(_sVersion, _sSerialNumber);
            txtError.Text = _sError;

            // Set the buttons based on the Ready.
            lblFileDownLoad.Text = _Series.FileName;
            // Both run buttons depend only on readiness here; the Running branch below hides the
            // other run-mode controls.
            btnRun.Enabled = (bReady);
            btnRunTTL.Enabled = (bReady);
            cbRunContinuous.Checked = _Series.Continuous;

            // HardwareTrigger values 0, 1 and 2 each check exactly one radio button, and the
            // caption box is visible only for 1 and 2. Any other value leaves the radios and
            // caption as they were. Checking a radio here can raise rbHwTriggerXX_Changed, but
            // that handler does nothing because the series value already matches.
            if (_Series.HardwareTrigger == 0) {
                rbHwTriggerOff.Checked = true;
                rbHwTriggerOn1.Checked = false;
                rbHwTriggerOn2.Checked = false;
                txtHwTrigger.Text = "Hw Trig: Off";
                txtHwTrigger.Visible = false;
            } else if (_Series.HardwareTrigger == 1) {
                rbHwTriggerOff.Checked = false;
                rbHwTriggerOn1.Checked = true;
                rbHwTriggerOn2.Checked = false;
                txtHwTrigger.Text = "Hw Trig:[Starts Entire Series]";
                txtHwTrigger.Visible = true;
            } else if (_Series.HardwareTrigger == 2) {
                rbHwTriggerOff.Checked = false;
                rbHwTriggerOn1.Checked = false;
                rbHwTriggerOn2.Checked = true;
                txtHwTrigger.Text = "Hw Trig:[Starts Next Sequence]";
                txtHwTrigger.Visible = true;
            }

            gbHwTrigger.Enabled = (bReady);

            // The up-down controls are written from the series. Their Changed handlers write the
            // same values back to _Series and call UUT_Screen(true).
            updnRunCount.Value = _Series.Runs;
            updnCBCount.Value = _Series.CBRuns;
            updnRandomCount.Value = _Series.RandomRuns;

            // The TTL button caption is reset on every full redraw; only the RunningTTL branch
            // turns it into STOP.
            btnRunTTL.Text = "RUN TTL";
            // In Idle, _bRunResumable chooses between two layouts. One is a fresh layout with RUN,
            // the counter-balance button and RANDOM. The other is a paused layout where RUN reads
            // RESUME and the counter-balance button reads CANCEL. btnRun_Click and btnCBRun_Click
            // act on these captions.
            if (unitstate == StateMachine.UnitState.Idle) {
                // Not Running.
                gbCurrentlyRunning.Visible = false;
                if (_bRunResumable == false) {
                    btnRun.Text = "RUN";
                    btnCounterBalanceRun.Text = COUNTER_BALANCED;
                    btnCounterBalanceRun.Visible = true;
                    btnRandomRun.Text = "RANDOM";
                    lblRunSeqNum.Text = "---";
                    lblRunSeries.Text = "---";
                    lblRunSeqRepeat.Text = "---";
                    lblRunSeconds.Text = "---";
                } else {
                    btnRun.Text = "RESUME";
                    btnCounterBalanceRun.Text = "CANCEL";
                    btnCounterBalanceRun.Visible = true;
                    btnRandomRun.Text = "RANDOM";
                }
                // While a run can be resumed, the random button and all count and continuous
                // controls are hidden, leaving only RESUME and CANCEL.
                btnRandomRun.Visible = !_bRunResumable;
                cbRunContinuous.Visible = !_bRunResumable;
                updnRunCount.Visible = !_bRunResumable;
                updnCBCount.Visible = !_bRunResumable;
                updnRandomCount.Visible = !_bRunResumable;
                cbRandomContinuous.Visible = !_bRunResumable;
            } else if (unitstate == StateMachine.UnitState.Running) {
                gbCurrentlyRunning.Visible = true;
                lblRunSeconds.Text = _SM.Running_ActualSecondsString();
                btnRun.Text = "STOP";
                btnCounterBalanceRun.Text = COUNTER_BALANCED;
                btnRandomRun.Text = "RANDOM";
                btnCounterBalanceRun.Visible = false;
                btnRandomRun.Visible = false;
                cbRunContinuous.Visible = false;
                updnRunCount.Visible = false;
                updnCBCount.Visible = false;
                updnRandomCount.Visible = false;
                cbRandomContinuous.Visible = false;
                gbHwTrigger.Enabled = false;
            } else if (unitstate == StateMachine.UnitState.RunningTTL) {
                btnRunTTL.Text = "STOP";
            }

            // Calibrate Stuff
            if ((unitstate == StateMachine.UnitState.Idle) ||
                (unitstate == StateMachine.UnitState.Maintenance)) {
                btnCalibration.Enabled = (bReady);
                cmbPressureRelay.Enabled = (bReady);
                txtCalibration.Enabled = (bReady);
                txtPressure.Enabled = (bReady);
            } else {
                btnCalibration.Enabled = false;
                cmbPressureRelay.Enabled = false;
                txtCalibration.Enabled = false;
                txtPressure.Enabled = false;
            }

            // The tune button follows readiness in every state. Only in Tuning do the delay +/-
            // buttons work, and the channel combo is locked so _SM.DelayChan stays fixed for the
            // whole tune.
            btnTuneRun.Enabled = (bReady);
            if (unitstate == StateMachine.UnitState.Tuning) {
                btnTuneRun.Text = "STOP";
                btnDelayPlus.Enabled = true;
                btnDelayMinus.Enabled = true;
                cbDelayChan.Enabled = false;
            } else {
                btnTuneRun.Text = TUNE_START;
                btnDelayPlus.Enabled = false;
                btnDelayMinus.Enabled = false;
                cbDelayChan.Enabled = true;
            }
        }
        #endregion

        #region Series Interaction Handlers
        /// <summary>
        /// Loads a user-chosen series file; this is refused while a series transfer holds
        /// _bFileSendBlock. A read failure or a failed ValidateSeries clears the series again and
        /// shows the reason in the label. Only a valid file updates the saved folder and last file
        /// name in _Config. On every OK, the editor returns to sequence 1 and is redrawn.
        /// </summary>
        private void btnFileOpen_Click(object sender, System.EventArgs e) {
            if (_bFileSendBlock) {
                MessageBox.Show("Busy getting or sending down file, please wait", "WARNING");
                return;
            }

            openFileSeries.CheckFileExists = true;
            openFileSeries.AddExtension = true;

            openFileSeries.InitialDirectory = _Config.SeriesFileDir;
            openFileSeries.FileName = _Config.LastSeriesFile;

            openFileSeries.ReadOnlyChecked = true;
            openFileSeries.SupportMultiDottedExtensions = false;
            if (openFileSeries.ShowDialog() == DialogResult.OK) {
                // Clearing first means the read starts from an empty series rather than layering
                // over the previous one.
                ClearSeries();
                if (_Series.XMLRead(openFileSeries.FileName, true) == false) {
                    ClearSeries();
                    lblFileDownLoad.Text = "Failed to read series!";
                } else {
                    if (ValidateSeries(true) == false) {
                        ClearSeries();
                        lblFileDownLoad.Text = "Not a valid set of series!";
                    } else {
                        FileInfo fileinfo = new FileInfo(openFileSeries.FileName);
                        _Config.SaveSeriesFileInfo(fileinfo.DirectoryName, fileinfo.Name);
                        lblFileDownLoad.Text = fileinfo.Name;
                    }
                }
                // upSeq is 1-based, and every GetSeq call subtracts one. Setting it to 1 points
                // the editor at the first sequence of whatever is now loaded.
                upSeq.Value = 1;
                Seq_LV_DisplaySeriesSeqs();
            }
        }

        /// <summary>
        /// Reads a second file into a separate Series and posts the text returned by its Compare
        /// against the loaded _Series. The loaded series and the _Config file info are not changed.
        /// This handler does not check _bFileSendBlock.
        /// </summary>
        private void btnCompareFiles_Click(object sender, System.EventArgs e) {
            Series CompareSeries = new Series(_Config);

            openFileSeries.CheckFileExists = true;
            openFileSeries.AddExtension = true;

            openFileSeries.InitialDirectory = _Config.SeriesFileDir;
            openFileSeries.FileName = _Config.LastSeriesFile;

            openFileSeries.ReadOnlyChecked = true;
            openFileSeries.SupportMultiDottedExtensions = false;
            if (openFileSeries.ShowDialog() == DialogResult.OK) {
                string result;

                // The file name is posted before the read so the failure or comparison text that
                // follows appears under it.
                PostResults(openFileSeries.FileName);
                if (CompareSeries.XMLRead(openFileSeries.FileName, true) == false) {
                    PostResults("Failed to read series!");
                    return;
                }

                result = CompareSeries.Compare(_Series);
                PostResults(result);
            }
        }

        /// <summary>
        /// Writes _Series to the chosen file. It then resets the editor to sequence 1, redraws, and
        /// stores the folder and name in _Config as the last series file.
        /// </summary>
        private void btnSaveFileAs_Click(object sender, System.EventArgs e) {
            if (_bFileSendBlock) {
                MessageBox.Show("Busy getting or sending down file, please wait", "WARNING");
                return;
            }

            saveFileSeries.InitialDirectory = _Config.SeriesFileDir;
            saveFileSeries.FileName = _Config.LastSeriesFile;

            saveFileSeries.SupportMultiDottedExtensions = false;
            if (saveFileSeries.ShowDialog() == DialogResult.OK) {
                _Series.XMLWrite(saveFileSeries.FileName);
                upSeq.Value = 1;
                Seq_LV_DisplaySeriesSeqs();
                FileInfo fileinfo = new FileInfo(saveFileSeries.FileName);
                _Config.SaveSeriesFileInfo(fileinfo.DirectoryName, fileinfo.Name);
                lblFileDownLoad.Text = fileinfo.Name;
            }
        }

        /// <summary>
        /// Setting e.Cancel to true keeps the form open; ClosingAbortCheck returns true only when
        /// the user answers No to discarding unsaved series changes.
        /// </summary>
        private void OnClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
            e.Cancel = ClosingAbortCheck();
        }
        #endregion

        #region Sequence Stuff
        /// <summary>
        /// Only a real change in the run count marks the sequence changed and clears
        /// _bRunTimeDescKnown. A missing sequence at index upSeq-1 throws.
        /// </summary>
        private void SequenceRepeatValueChanged(object sender, System.EventArgs e) {
            Sequence SeqRep = _Series.GetSeq((int)upSeq.Value - 1);
            if (SeqRep != null) {
                if (SeqRep.Runs != (int)updnSeqRun.Value) {
                    SeqRep.Changed = true;
                    SeqRep.Runs = (int)updnSeqRun.Value;
                    _bRunTimeDescKnown = false;
                }
            } else {
                throw new System.Exception("Bad Sequence value");
            }
        }

        private void SeqSelectionChanged(object sender, System.EventArgs e) {
            Seq_LV_DisplaySeriesSeqs();
        }

        /// <summary>
        /// Finds the selected row and which cell of it was hit. Cells are matched on both text and
        /// Tag, because two cells in a row can show the same text, such as "0", while tags like
        /// "ONTIME3" and "DURATION3" differ. Column 0, the channel number, only records the row.
        /// Column 1 opens the ON/OFF checkbox overlay. Columns 2 and 3 open the text overlay with
        /// its text selected.
        /// </summary>
        private void Seq_LV_DoubleClick(object sender, System.Windows.Forms.MouseEventArgs e) {
            int iSel = -1;
            int i;

            ListViewHitTestInfo hitTest = lvSequence.HitTest(e.X, e.Y);
            _LV_Index = -1;
            // iSel starts at -1 and is incremented before the Selected test, so it holds the
            // zero-based index of the item being examined.
            foreach (ListViewItem item in lvSequence.Items) {
                iSel++;
                if (item.Selected) {
                    // Determine subitem clicked
                    for (i = 0; i < item.SubItems.Count; i++) {
                        if ((hitTest.SubItem.Text == item.SubItems[i].Text) && (hitTest.SubItem.Tag == item.SubItems[i].Tag)) {
                            _LV_selCol = i;
                            _LV_selText = item.SubItems[i].Text;

                            if (_LV_selCol == 0) {
                                _LV_Index = iSel;
                                return;
                            }
                            else if (_LV_selCol == 1) {
                                _LV_Index = iSel;
                                // Overlay position is the cell's bounds, which are relative to the
                                // list view, plus the list view's own position. It is shifted 3
                                // pixels right to sit inside the cell.
                                cbChanON.Left = lvSequence.Left + hitTest.SubItem.Bounds.Left + 3;
                                cbChanON.Top = lvSequence.Top + hitTest.SubItem.Bounds.Top;
                                cbChanON.Checked = (hitTest.SubItem.Text == "ON");
                                cbChanON.Enabled = true;
                                cbChanON.Visible = true;
                                cbChanON.Focus();
                                break;
                            } else {
                                _LV_Index = iSel;
                                txtItem.Left = lvSequence.Left + hitTest.SubItem.Bounds.Left + 3;
                                txtItem.Top = lvSequence.Top + hitTest.SubItem.Bounds.Top;
                                txtItem.Text = hitTest.SubItem.Text;
                                txtItem.Visible = true;
                                txtItem.Enabled = true;
                                txtItem.Focus();
                                txtItem.SelectAll();
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void Seq_LV_Click(object sender, System.Windows.Forms.MouseEventArgs e) {
        }

        private void Seq_LV_TextOverlayValueChanged(object sender, System.Windows.Forms.KeyPressEventArgs ex) {
            // Enter commits the text overlay the same way losing focus does. A null EventArgs is
            // passed because the lost-focus handler does not use it.
            if (ex.KeyChar == Convert.ToChar(Keys.Return)) {
                Seq_LV_TextOverlayValueLostFocus(sender, null);
            }
        }

        /// <summary>
        /// Commits the text overlay into the current sequence. Text that is not an integer shows an
        /// error and leaves the overlay visible for another try. Unchanged text returns without
        /// validation. Column 2 writes an on-time after OnValid accepts it. Column 3 holds a
        /// duration, but the sequence stores an absolute off-time: with on-time 100 and a typed
        /// duration of 50, OffValid and OffTime receive 150 while the cell shows 50.
        /// </summary>
        private void Seq_LV_TextOverlayValueLostFocus(object sender, System.EventArgs e) {
            int value = -1;
            Sequence sequence;

            try {
                // GetSeq is inside the try, so any failure there also ends in the "not an integer"
                // message.
                sequence = _Series.GetSeq((int)upSeq.Value - 1);
                value = System.Convert.ToInt32(txtItem.Text);
            } catch (System.Exception) {
                MessageBox.Show("Please redo the edit.  The value was not an integer.  [" + txtItem.Text + "]", "ERROR");
                return;
            }
            txtItem.Visible = false;

            if (_LV_selCol == 0) {
                return;
            }
            if (_LV_selText == txtItem.Text) {
                return;
            }

            if (_LV_selCol == 2) {
                if (sequence.OnValid(_LV_Index, value)) {
                    sequence.OnTime(_LV_Index, value);
                    sequence.Changed = true;
                    _bRunTimeDescKnown = false;
                    lvSequence.Items[_LV_Index].SubItems[_LV_selCol].Text = txtItem.Text;
                    // Column 0 is reset after either outcome, so a later lost-focus with no new
                    // double-click returns early at the column-0 check.
                    _LV_selCol = 0;
                } else {
                    _LV_selCol = 0;
                    MessageBox.Show("On Time out of range", "ERROR");
                }
            } else if (_LV_selCol == 3) {
                // Off-time is on-time plus the typed duration, the inverse of the OffTime minus
                // OnTime subtraction used when the list is built.
                if (sequence.OffValid(_LV_Index, value + sequence.OnTime(_LV_Index))) {
                    sequence.OffTime(_LV_Index, value + sequence.OnTime(_LV_Index));
                    sequence.Changed = true;
                    _bRunTimeDescKnown = false;
                    lvSequence.Items[_LV_Index].SubItems[_LV_selCol].Text = txtItem.Text;
                    _LV_selCol = 0;
                } else {
                    _LV_selCol = 0;
                    MessageBox.Show("Duration out of range", "ERROR");
                }
            }

            // A sequence's Changed flag stays set after an earlier edit, so once it is set, every
            // commit here redraws the editor.
            if (sequence.Changed) {
                Seq_LV_DisplaySeriesSeqs();
            }
        }

        /// <summary>
        /// Commits the ON/OFF checkbox overlay. The original cell text "ON" is compared with the
        /// checkbox, and only a flip is written through SetOnOff.
        /// </summary>
        private void Seq_LV_cbChanONLostFocus(object sender, System.EventArgs e) {
            Sequence sequence = _Series.GetSeq((int)upSeq.Value - 1);
            cbChanON.Visible = false;
            if (_LV_selCol == 0) {
                return;
            }
            if ((_LV_selText == "ON") != cbChanON.Checked) {
                sequence.Changed = true;
                _bRunTimeDescKnown = false;
                sequence.SetOnOff(_LV_Index, cbChanON.Checked);
                _LV_selCol = 0;
            }
            if (sequence.Changed) {
                Seq_LV_DisplaySeriesSeqs();
            }
        }

        /// <summary>
        /// Central editor refresh. Send is enabled only when no series transfer is running, the
        /// unit is good and idle, and the series has changes. If _Series.Validate passes, the
        /// sequence at upSeq-1 is shown with one row per channel, up to SEQ_CH_CNT. Each row holds
        /// the 1-based number, ON/OFF, on-time and duration. Otherwise the editor is emptied and
        /// disabled, and _Series.ErrorStr is posted.
        /// </summary>
        private void Seq_LV_DisplaySeriesSeqs() {
            Sequence seqDisplay;
            ListViewItem lvi;
            int value = -1;

            if ((_bFileSendBlock == false) && _SM.Good() && (_SM.State() == StateMachine.UnitState.Idle) && _Series.Changed()) {
                btnSend.Enabled = true;
            } else {
                btnSend.Enabled = false;
            }

            txtSeriesDescription.Text = _Series.Description;

            lblSeriesTime.Text = _Series.SeriesTimeString();
            if (_Series.Validate()) {
                upSeq.Enabled = true;
                cbSeqOn.Enabled = true;
                seqDisplay = _Series.GetSeq((int)upSeq.Value - 1);
                // _SeqEditor tracks the sequence being shown and becomes null whenever the series
                // fails validation.
                _SeqEditor = seqDisplay;
                if (seqDisplay != null) {
                    cbSeqOn.Checked = seqDisplay.OnOff;
                    txtSeqDescription.Text = seqDisplay.Description;
                    // Every per-sequence editor is enabled or disabled together with the
                    // sequence's own ON checkbox.
                    lvSequence.Enabled = cbSeqOn.Checked;
                    txtCycleTime.Enabled = cbSeqOn.Checked;
                    txtDeadTime.Enabled = cbSeqOn.Checked;
                    updnSeqRun.Enabled = cbSeqOn.Checked;
                    txtSeqDescription.Enabled = cbSeqOn.Checked;
                    // The controls are written only when they differ from the sequence;
                    // updnSeqRun's ValueChanged handler calls back into this method.
                    if (updnSeqRun.Value != seqDisplay.Runs)
                        updnSeqRun.Value = seqDisplay.Runs;
                    if (txtCycleTime.Text != seqDisplay.CycleTime.ToString()) {
                        txtCycleTime.Text = seqDisplay.CycleTime.ToString();
                    }

                    txtDeadTime.Text = seqDisplay.DeadTime().ToString();

                    lvSequence.Items.Clear();
                    for (int i = 0; i < Support.Message.SEQ_CH_CNT; i++) {
                        if (seqDisplay.GetOnOff(i) == true) {
                            // Duration is derived rather than stored: OnTime 200 and OffTime 350
                            // give 150. A channel that is off shows 0.
                            value = seqDisplay.OffTime(i) - seqDisplay.OnTime(i);
                        } else {
                            value = 0;
                        }
                        // Row layout is channel number, then ON/OFF, ONTIME and DURATION cells.
                        // Their tags end in the channel index and are compared by
                        // Seq_LV_DoubleClick.
                        lvi = new ListViewItem((i + 1).ToString());
                        ListViewItem.ListViewSubItem lvsi;
                        lvsi = lvi.SubItems.Add((seqDisplay.GetOnOff(i)) ? "ON" : "OFF");
                        lvsi.Tag = "ON" + i;

                        lvsi = lvi.SubItems.Add(seqDisplay.OnTime(i).ToString());
                        lvsi.Tag = "ONTIME" + i;

                        lvsi = lvi.SubItems.Add(value.ToString());
                        lvsi.Tag = "DURATION" + i;
                        lvSequence.Items.Add(lvi);
                    }
                }
            } else {
                _SeqEditor = null;

                lvSequence.Items.Clear();

                upSeq.Enabled = false;
                updnSeqRun.Enabled = false;
                txtCycleTime.Enabled = false;
                txtDeadTime.Enabled = false;
                lvSequence.Enabled = false;
                cbSeqOn.Checked = false;
                txtSeqDescription.Text = "";
                txtDeadTime.Text = "";
                txtCycleTime.Text = "";
                PostResults(_Series.ErrorStr);
            }
            // Refresh repaints the form and its children, which gives the paint handler a chance
            // to redraw from the new sequence.
            this.Refresh();
        }

        /// <summary>
        /// Passes the list view's position and size and the sequence group box height to
        /// _Drawing.EditorDraw. Any exception from drawing is caught and dropped inside the paint
        /// handler.
        /// </summary>
        private void PaintEditor(object sender, System.Windows.Forms.PaintEventArgs e) {
            try {
                if (lvSequence != null) {
                    _Drawing.EditorDraw(e, lvSequence.Location.X, lvSequence.Location.Y, lvSequence.Size.Width, lvSequence.Size.Height, gbSequence.Size.Height);
                }
            } catch (System.Exception) {
                //  Don't know if the folks want to know.
            }

        }

        /// <summary>
        /// Checks a typed cycle time when the box is left. An unchanged value returns, and
        /// non-integer text restores the stored value. A value outside _Config.CycleMin..CycleMax
        /// is refused; for example, with a range of 10 to 1000, typing 5 shows the range message. A
        /// value below the sequence's CycleTime_MinLegal is also refused. An accepted value is
        /// assigned, and if the sequence then fails Validate, the old value is put back before the
        /// redraw.
        /// </summary>
        private void CycleTimeLeave(object sender, System.EventArgs e) {
            int value = -1;
            Sequence sequence = _Series.GetSeq((int)upSeq.Value - 1);
            int iSeqCycleTime = sequence.CycleTime;

            try {
                value = System.Convert.ToInt32(txtCycleTime.Text);
                if (value == iSeqCycleTime) {
                    return;
                }
                if ((value < _Config.CycleMin) || (value > _Config.CycleMax)) {
                    MessageBox.Show("Cycle time is out of legal range, " + _Config.CycleMin.ToString() + " to " + _Config.CycleMax.ToString(), "ERROR");
                    txtCycleTime.Text = sequence.CycleTime.ToString();
                } else if (sequence.CycleTime_MinLegal() > value) {
                    MessageBox.Show("Cycle time is too short for this sequence", "ERROR");
                    txtCycleTime.Text = sequence.CycleTime.ToString();
                } else {
                    sequence.CycleTime = value;
                    if (!sequence.Validate()) {
                        sequence.CycleTime = iSeqCycleTime;
                        MessageBox.Show("Sequence is not valid, please fix " + sequence.ErrorStr, "ERROR");
                    }
                    // The sequence is marked changed and redrawn both when the new value stays and
                    // when Validate made it roll back.
                    sequence.Changed = true;
                    _bRunTimeDescKnown = false;
                    Seq_LV_DisplaySeriesSeqs();
                }
            } catch (System.Exception) {
                txtCycleTime.Text = sequence.CycleTime.ToString();
            }
        }

        /// <summary>
        /// Only a real on/off change is written; the redraw then enables or disables that
        /// sequence's editors to match.
        /// </summary>
        private void SequenceOnChanged(object sender, System.EventArgs e) {
            Sequence sequence = _Series.GetSeq((int)upSeq.Value - 1);

            if (sequence.OnOff != cbSeqOn.Checked) {
                sequence.Changed = true;
                _bRunTimeDescKnown = false;
                sequence.OnOff = cbSeqOn.Checked;
                Seq_LV_DisplaySeriesSeqs();
            }
        }

        private void updnSeqRun_ValueChanged(object sender, System.EventArgs e) {
            Sequence sequence = _Series.GetSeq((int)upSeq.Value - 1);

            if (sequence.Runs != (int)updnSeqRun.Value) {
                sequence.Changed = true;
                _bRunTimeDescKnown = false;
                sequence.Runs = (int)updnSeqRun.Value;
                Seq_LV_DisplaySeriesSeqs();
            }
        }

        /// <summary>
        /// The sequence description is committed only when the box is left, and only if the text
        /// differs.
        /// </summary>
        private void SeqDescriptionLeave(object sender, System.EventArgs e) {
            Sequence sequence = _Series.GetSeq((int)upSeq.Value - 1);

            if (sequence.Description != txtSeqDescription.Text) {
                sequence.Changed = true;
                _bRunTimeDescKnown = false;
                sequence.Description = txtSeqDescription.Text;
                Seq_LV_DisplaySeriesSeqs();
            }
        }
        #endregion

        #region Series Interaction Handlers
        /// <summary>
        /// The series description is committed on every text change. The equality check stops the
        /// loop when Seq_LV_DisplaySeriesSeqs writes the same text back into the box. Changed(true)
        /// sets the series flag that Changed() reads elsewhere.
        /// </summary>
        private void txtSeriesDescription_Changed(object sender, System.EventArgs e) {
            if (_Series.Description != txtSeriesDescription.Text) {
                _Series.Description = txtSeriesDescription.Text;
                _Series.Changed(true);
                _bRunTimeDescKnown = false;
                Seq_LV_DisplaySeriesSeqs();
            }
        }

        private void Exit_OnClick(object sender, System.EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Returns true to cancel closing. That happens only when unsaved series changes exist and
        /// the user answers No. Otherwise shutdown runs in order. The comm timer stops, then there
        /// is a 100 ms pause. The unit is asked to stop, with a wait of _Config.TimeOut when
        /// StopUnit returns true. Finally the comm thread gets a soft and then a hard shutdown,
        /// each followed by a pause. The method then returns false.
        /// </summary>
        private bool ClosingAbortCheck() {
            if (_Series != null) {
                if (_Series.Changed()) {
                    DialogResult q = MessageBox.Show("Unsaved Series data!  Are you sure you want to exit application?", "Exit", MessageBoxButtons.YesNo);
                    if (q == DialogResult.No) {
                        return (true);
                    }
                }
            }

            timerComm.Enabled = false;
            System.Threading.Thread.Sleep(100);

            if (_SM != null) {
                if (_SM.StopUnit()) {
                    // Pending window messages are processed before the blocking sleep, so the UI
                    // thread handles them while the unit stops.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(_Config.TimeOut);
                }
            }

            if (_CommThread != null) {
                _CommThread.OnShuttingDown();
                System.Threading.Thread.Sleep(200);
                _CommThread.OnHardShuttingDown();
                System.Threading.Thread.Sleep(100);
            }
            return (false);
        }
        #endregion

        #region Run Mainline
        /// <summary>
        /// Acts on btnRun's caption. RUN starts a new run: continuous mode sends a count of 0,
        /// otherwise it sends the run-count value. RESUME continues without a new count or log
        /// type. STOP makes the run resumable, returns to Idle and sends TX_Stop. In each branch
        /// the state is set and the screen redrawn before the message goes to the unit.
        /// </summary>
        private void btnRun_Click(object sender, System.EventArgs e) {
            if ((btnRun.Text == "RUN") && (_SM.State() == StateMachine.UnitState.Idle)) {
                _SeqRunning = null;
                if (cbRunContinuous.Checked) {
                    _iSeriesRunCounter = 0;
                } else {
                    _iSeriesRunCounter = (int)updnRunCount.Value;
                }
                // Tab index 1 is selected so the run view is shown as the run starts.
                tcMain.SelectedIndex = 1;
                _SM.RunLogging_Type("RUN");
                _SM.State(StateMachine.UnitState.Running);
                _SM.RunLoggingHeader(txtRunDescription.Text, btnRun.Text);
                UUT_Screen(true);
                _Msg.TX_Run(_iSeriesRunCounter);
                _bRunResumable = false;
            } else if ((btnRun.Text == "RESUME") && (_SM.State() == StateMachine.UnitState.Idle)) {
                tcMain.SelectedIndex = 1;
                _SM.State(StateMachine.UnitState.Running);
                _SM.RunLoggingHeader(txtRunDescription.Text, "RESUMING...");
                UUT_Screen(true);
                _Msg.TX_Resume();
                _bRunResumable = false;
            } else if (btnRun.Text == "STOP") {
                _SeqRunning = null;
                _SM.RunLogging("STOP WAS HIT=>" + System.DateTime.Now.ToString());
                // Setting _bRunResumable before the redraw makes UUT_Screen show the RESUME and
                // CANCEL layout.
                _bRunResumable = true;
                _SM.State(StateMachine.UnitState.Idle);
                UUT_Screen(true);
                _Msg.TX_Stop();

                txtRunDescription.Text = "Resume the test?";
            } else {
                MessageBox.Show("Not runnable");
                _bRunResumable = false;
            }
        }

        /// <summary>
        /// CANCEL drops a resumable run locally: nothing is sent to the unit, and the redraw
        /// restores the fresh-run layout. The counter-balance caption starts a counter-balance run
        /// with the updnCBCount value; this mode has no continuous option.
        /// </summary>
        private void btnCBRun_Click(object sender, System.EventArgs e) {
            if ((_SM.State() == StateMachine.UnitState.Idle) && (btnCounterBalanceRun.Text == "CANCEL")) {
                _SeqRunning = null;
                _bRunResumable = false;
                UUT_Screen(true);
            } else if ((_SM.State() == StateMachine.UnitState.Idle) && (btnCounterBalanceRun.Text == COUNTER_BALANCED)) {
                _SeqRunning = null;
                _iSeriesRunCounter = (int)updnCBCount.Value;
                tcMain.SelectedIndex = 1;
                _SM.RunLogging_Type("CB");
                _SM.State(StateMachine.UnitState.Running);
                _SM.RunLoggingHeader(txtRunDescription.Text, btnCounterBalanceRun.Text);
                UUT_Screen(true);
                _Msg.TX_CounterBalance(_iSeriesRunCounter);
                _bRunResumable = false;
            } else {
                MessageBox.Show("Not runnable");
                _bRunResumable = false;
            }
        }

        /// <summary>
        /// Starts a random run from any Idle state, regardless of captions. Checking
        /// cbRandomContinuous sends a count of 0. The button caption is used both as the log type
        /// and as the header label. Unlike the other run handlers, this one leaves _bRunResumable
        /// unchanged.
        /// </summary>
        private void btnRandomRun_Click(object sender, System.EventArgs e) {
            if (_SM.State() == StateMachine.UnitState.Idle) {
                _SeqRunning = null;
                if (cbRandomContinuous.Checked) {
                    _iSeriesRunCounter = 0;
                } else {
                    _iSeriesRunCounter = (int)updnRandomCount.Value;
                }
                tcMain.SelectedIndex = 1;
                _SM.RunLogging_Type(btnRandomRun.Text);
                _SM.State(StateMachine.UnitState.Running);
                _SM.RunLoggingHeader(txtRunDescription.Text, btnRandomRun.Text);
                UUT_Screen(true);
                _Msg.TX_Random(_iSeriesRunCounter);
            } else {
                MessageBox.Show("Not runnable");
            }
        }

        /// <summary>
        /// The continuous flag is stored in the series and marks it changed. The run-count box is
        /// disabled while continuous is on, and the counter is set to 0 to match.
        /// </summary>
        private void cbRunContinuous_Changed(object sender, System.EventArgs e) {
            if (cbRunContinuous.Checked) {
                _iSeriesRunCounter = 0;
            } else {
                _iSeriesRunCounter = (int)updnRunCount.Value;
            }
            updnRunCount.Enabled = !cbRunContinuous.Checked;
            _Series.Continuous = cbRunContinuous.Checked;
            _Series.Changed(true);
            _bRunTimeDescKnown = false;
            UUT_Screen(true);
        }

        /// <summary>
        /// One handler serves all three radio buttons. Only the checked one acts, and only when the
        /// series value differs, so the event raised by the radio being unchecked does nothing. The
        /// new mode is sent to the unit only when _SM.Good().
        /// </summary>
        private void rbHwTriggerXX_Changed(object sender, System.EventArgs e) {
            if (rbHwTriggerOff.Checked) {
                if (_Series.HardwareTrigger != 0) {
                    _Series.HardwareTrigger = 0;
                    _Series.Changed(true);
                    _bRunTimeDescKnown = false;
                    UUT_Screen(true);
                    if (_SM.Good()) {
                        _Msg.TX_HardwareTrigger(_Series.HardwareTrigger);
                    }
                }
            } else if (rbHwTriggerOn1.Checked) {
                if (_Series.HardwareTrigger != 1) {
                    _Series.HardwareTrigger = 1;
                    _Series.Changed(true);
                    _bRunTimeDescKnown = false;
                    UUT_Screen(true);
                    if (_SM.Good()) {
                        _Msg.TX_HardwareTrigger(_Series.HardwareTrigger);
                    }
                }
            } else if (rbHwTriggerOn2.Checked) {
                if (_Series.HardwareTrigger != 2) {
                    _Series.HardwareTrigger = 2;
                    _Series.Changed(true);
                    _bRunTimeDescKnown = false;
                    UUT_Screen(true);
                    if (_SM.Good()) {
                        _Msg.TX_HardwareTrigger(_Series.HardwareTrigger);
                    }
                }
            }
        }

        /// <summary>
        /// Run counts are saved into the series and mark it changed. The redraw writes the same
        /// value back into this control.
        /// </summary>
        private void updnRunCount_Changed(object sender, System.EventArgs e) {
            _Series.Runs = (int)updnRunCount.Value;
            _Series.Changed(true);
            _bRunTimeDescKnown = false;
            UUT_Screen(true);
        }

        private void updnRandomCount_Changed(object sender, System.EventArgs e) {
            _Series.RandomRuns = (int)updnRandomCount.Value;
            _Series.Changed(true);
            _bRunTimeDescKnown = false;
            UUT_Screen(true);
        }

        private void updnCBCount_Changed(object sender, System.EventArgs e) {
            _Series.CBRuns = (int)updnCBCount.Value;
            _Series.Changed(true);
            _bRunTimeDescKnown = false;
            UUT_Screen(true);
        }

        /// <summary>
        /// The random continuous flag only toggles the count box. Unlike cbRunContinuous, it is not
        /// stored in the series.
        /// </summary>
        private void cbRandomContinuous_CheckedChanged(object sender, System.EventArgs e) {
            this.updnRandomCount.Enabled = !this.cbRandomContinuous.Checked;
        }
        #endregion

        #region Calibrate and Tune Combined
        private void DelayChannelChanged(object sender, System.EventArgs e) {
            // The combo index is zero-based and the delay channel is one-based, so index 0 selects
            // channel 1.
            _SM.DelayChan = cbDelayChan.SelectedIndex + 1;
        }

        private void DelayPlus(object sender, System.EventArgs e) {
            // Each press sends a single '+' step and then requests the channel's delay value back.
            _Msg.TX_DelaySet(_SM.DelayChan, '+');
            _Msg.TX_DelayGet(_SM.DelayChan);
        }

        private void DelayMinus(object sender, System.EventArgs e) {
            _Msg.TX_DelaySet(_SM.DelayChan, '-');
            _Msg.TX_DelayGet(_SM.DelayChan);
        }

        /// <summary>
        /// Starts tuning only when the caption is TUNE_START and the unit is idle. The chosen
        /// channel is fixed in _SM, the state becomes Tuning, the screen is redrawn, and the unit
        /// gets tune-on plus requests for calibration and delay. The stop flags and tune counter
        /// are then cleared. Any other click only raises both stop flags; this handler neither
        /// changes _SM state nor sends anything when stopping.
        /// </summary>
        private void btnTuneRun_Click(object sender, System.EventArgs e) {
            if ((btnTuneRun.Text == TUNE_START) && (_SM.State() == StateMachine.UnitState.Idle)) {
                _SM.DelayChan = cbDelayChan.SelectedIndex + 1;
                _SM.State(StateMachine.UnitState.Tuning);
                UUT_Screen(true);
                _Msg.TX_Tune(true, _SM.DelayChan);
                _Msg.TX_CalibrationGet();
                _Msg.TX_DelayGet(_SM.DelayChan);
                _bStopTuneWaveformNow = false;
                _bStopTuneWaveformBlocking = false;
                _iTuneCounter = 0;
            } else {
                _bStopTuneWaveformNow = true;
                _bStopTuneWaveformBlocking = true;
            }
        }
        #endregion

        #region TTL Stuff
        /// <summary>
        /// The TTL description is committed to _TTLSeqEditor when the box is left, and only if the
        /// text differs.
        /// </summary>
        private void TTLDescriptionLeave(object sender, System.EventArgs e) {
            TTLSequence ttlSeq = _TTLSeqEditor;

            if (ttlSeq.Description != txtTTLDescription.Text) {
                ttlSeq.Changed = true;
                ttlSeq.Description = txtTTLDescription.Text;
                TTL_LV_DisplaySeq();
            }
        }

        /// <summary>
        /// Loads a TTL file, refused while either a series or a TTL transfer is blocking. The
        /// editor is reset with Clear("Default") before the read and again after a read or
        /// validation failure. Only a valid file updates _Config's TTL folder and name. The TTL
        /// view is redrawn after every OK.
        /// </summary>
        private void btnTTLFileOpen_Click(object sender, System.EventArgs e) {
            if (_bFileSendBlock || _bFileSendTTLBlock) {
                MessageBox.Show("Busy getting or sending down file, please wait", "WARNING");
                return;
            }

            openTTLFileSeq.CheckFileExists = true;
            openTTLFileSeq.AddExtension = true;

            openTTLFileSeq.InitialDirectory = _Config.TTLFileDir;
            openTTLFileSeq.FileName = _Config.LastTTLFile;

            openTTLFileSeq.ReadOnlyChecked = true;
            openTTLFileSeq.SupportMultiDottedExtensions = false;
            if (openTTLFileSeq.ShowDialog() == DialogResult.OK) {
                _TTLSeqEditor.Clear("Default");

                if (_TTLSeqEditor.XMLRead(openTTLFileSeq.FileName, true) == false) {
                    _TTLSeqEditor.Clear("Default");
                    lblTTLFileName.Text = "Failed to read TTL file!";
                } else {
                    if (_TTLSeqEditor.Validate() == false) {
                        _TTLSeqEditor.Clear("Default");
                        lblTTLFileName.Text = "Not a valid TTL file!";
                    } else {
                        FileInfo fileinfo = new FileInfo(openTTLFileSeq.FileName);
                        _Config.SaveTTLFileInfo(fileinfo.DirectoryName, fileinfo.Name);
                        lblTTLFileName.Text = fileinfo.Name;
                    }
                }
                TTL_LV_DisplaySeq();
            }
        }
        #endregion
    }
}
