namespace BeldaZa
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;
	using System.Diagnostics;

	using BeldaZa.Support;
	using BeldaZa.Testing;

	/// <summary>
	/// The main form from which the unit is controlled.
	/// </summary>
	public partial class Main : Form
	{
		#region Variables

		private int _LV_selCol = -1;
		private string _LV_selText = "";

		private int _TTL_LV_selCol = -1;
		private string _TTL_LV_selText = "";

		private string _sVersion = "";
		private string _sSerialNumber = "";
		private int _iSerialNumber = -1;
		private string _sError = "";
		private int _iCalOffset = -1;
		private double _dCalGain = -1;
		private List<int> _iSequencesSent = new List<int>();
		private int _iCompareTestMax = 100;
		private bool _bPrintVerOnce = true;
        #endregion Variables

		public Main()
		{
			InitializeComponent();
            splashScreen = new SplashScreen();
        }

        #region UI Functions
        /// <summary>
        /// Updates the run time descriptions.
        /// </summary>
        /// <param name="iCurrentSeq">The i current sequence.</param>
        private void SetRunTimeDescriptions(int iCurrentSeq)
		{
			if (_bRunTimeDescKnown)
			{
                // use the current series - as was described
				txtCurRunProgram.Text = _Series.Description;
				txtCurRunSeq.Text = _Series.GetSeq(iCurrentSeq).Description;
			}
			else
			{
                // nothing known
				txtCurRunProgram.Text = DEFAULT_SERIES_DESC;
				txtCurRunSeq.Text = DEFAULT_SEQ_DESC;
			}
		}

        /// <summary>
        /// Clears the series.
        /// </summary>
        public void ClearSeries()
		{
			// reset the UI and the current series to empty
			_Series = new Series(_Config);

			// reset the number of sequences in the series
			upSeq.Value = 1;

			// Is there a current description?
			_bRunTimeDescKnown = false;
		}

        /// <summary>
        /// Clears the TTL.
        /// </summary>
        public void ClearTTL()
		{
			if (_TTLSeqEditor == null)
			{
                // reset the UI and the current series to empty
                _TTLSeqEditor = new TTLSequence(Support.Message.SEQ_MAX_CNT, _Config);
            }
        }

        /// <summary>
        /// Validates the series.
        /// </summary>
        /// <param name="bDisplayInfo">if set to <c>true</c> [b display info].</param>
        /// <returns></returns>
        public bool ValidateSeries(bool bDisplayInfo)
		{
			if (!_Series.Validate())
			{
				if (bDisplayInfo)
				{
					MessageBox.Show("Problem with the series: " + _Series.ErrorStr, "ERROR");
                }

                // not valid!
				return false;
			}
			else
			{
				if (bDisplayInfo)
				{
                    MessageBox.Show("Series is valid");
                }

                // valid!
				return true;
			}
		}
        #endregion UI Functions

        #region UI tcMain Events

        /// <summary>
        /// Handles the KeyDown event of the tcMain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void tcMain_KeyDown(object sender, KeyEventArgs e)
		{
			if (!_bMaintenanceTabVisible)
			{
				// maintenance tab is hidden
				if (e.Control && e.KeyCode == Keys.M)
				{
                    // show it
					tcMain.TabPages.Add(_tabPageMaint);
					if (_bMaintenanceAvailable)
					{
                        // and show the debug tab as well if we need to
						tcMain.TabPages.Add(_tabPageDebug);
                    }

					_bMaintenanceTabVisible = true;
				}
			}
			else if (e.Control && e.KeyCode==Keys.M)
			{
                // hide it
				tcMain.TabPages.Remove(_tabPageMaint);
				tcMain.TabPages.Remove(_tabPageDebug);
				_bMaintenanceTabVisible = false;
			}

			// the key is handled here
			e.Handled = true;
		}

        /// <summary>
        /// Handles the Selecting event of the tcMain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TabControlCancelEventArgs"/> instance containing the event data.</param>
        private void tcMain_Selecting(object sender, TabControlCancelEventArgs e)
		{
			if (_bFileSendBlock || _bFileSendTTLBlock)
			{
                // block changes
				MessageBox.Show("Busy sending down file, please wait", "WARNING");
				e.Cancel = true;
                return;
            }

			TabPage newTab = (sender as TabControl).SelectedTab;

			if (_SM.State() == StateMachine.UnitState.Maintenance)
			{
                // leaving maintenance
				_SM.State(StateMachine.UnitState.Idle);
			}

			if (newTab.Text != "Run")
			{
				if (_SM.State() == StateMachine.UnitState.Running)
				{
					e.Cancel = true;
					return;
				}
			}
			if (newTab.Text != "Tune")
			{
				if (_SM.State() == StateMachine.UnitState.Tuning)
				{
					e.Cancel = true;
					return;
				}
			}
			if (newTab.Text != "TTL")
			{
				if (_SM.State() == StateMachine.UnitState.RunningTTL)
				{
					e.Cancel = true;
					return;
				}
			}
			if (newTab.Text != "Editor" && newTab.Text != "Debug" && newTab.Text != "Maintenance" && newTab.Text != "TTL")
			{
				if (_SM.State() == StateMachine.UnitState.NoUnit)
				{
					e.Cancel = true;
					return;
				}
			}

			if (newTab.Text == "Maintenance" || newTab.Text == "Debug")
			{
				if (!_bMaintenanceAvailable)
				{
					Password pass = new Password(_Config.Password);

					pass.ShowDialog();
					_bMaintenanceAvailable = pass.Success();

					if (_bMaintenanceAvailable)
					{
						// and show the debug tab as well
						tcMain.TabPages.Add(_tabPageDebug);
					}
				}

				if (!_bMaintenanceAvailable)
				{
					e.Cancel = true;
					return;
				}

				// we are in Maintenance now
				if (newTab.Text == "Maintenance")
				{
					_SM.State(StateMachine.UnitState.Maintenance);
				}
			}
		}
        #endregion UI tcMain Events

        #region UI Interaction Events
        #region OnLoad
        private void ShowSplashScreen()
        {
            splashScreen.Show();
            while (!done)
                Application.DoEvents();
            splashScreen.Close();
            splashScreen.Dispose();
        }

        /// <summary>
        /// Startup code for the sensor operator.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
		{
            string errMsg = "";
            string step = "";
            Thread flashScreenThread = null;

            try
            {
                this.Text = "Application is having problems setting up";
                step = "[Starting splash screen.]";
                
                this.Hide();
                flashScreenThread = new Thread(new ThreadStart(ShowSplashScreen));
                flashScreenThread.Start();
                Thread.Sleep(100);  // let it start

                lblFileDownLoad.Text = "";
                this.Text = SupportFuncs.Title + ": v" + SupportFuncs.Version.ToString();

                btnTuneRun.Text = TUNE_START;
                btnCounterBalanceRun.Text = COUNTER_BALANCED;
            }
            catch (Exception err)
            {
                KillFlashScreen(flashScreenThread);
                errMsg = "Application is having problems with starting basic services.  " + Environment.NewLine + step + Environment.NewLine + err.Message;
                MessageBox.Show(errMsg, "ERROR"); this.Text = errMsg;
                Close();
            }

            // get tab page maintenance control
            try
            {
                step = "[Adding Tab Pages]";
                splashScreen.UpdateProgress(10);

                _tabPageMaint = tcMain.TabPages[4];
                _tabPageDebug = tcMain.TabPages[5];
                // we start with maintained tabs removed
                tcMain.TabPages.Remove(_tabPageMaint);
                tcMain.TabPages.Remove(_tabPageDebug);
            }
            catch (Exception err)
            {
                KillFlashScreen(flashScreenThread);
                errMsg = "Application is having problems with starting basic services.  " + Environment.NewLine + step + Environment.NewLine + err.Message;
                MessageBox.Show(errMsg, "ERROR"); this.Text = errMsg;
                Close();
            }

            // get the configuration file loaded
            try
            {
                step = "[Reading configuration setup file - Do you have permissions?]";
                splashScreen.UpdateProgress(15);

                _Config = new Config(this);
                _Config.GetAll();

                // configuration known, reset the series and TTL
                ClearSeries();
                ClearTTL();
			}
			catch (Exception err)
			{
                KillFlashScreen(flashScreenThread);
                errMsg = "Application is having problems with starting basic services.  " + Environment.NewLine + step + Environment.NewLine + err.Message;
                MessageBox.Show(errMsg, "ERROR"); this.Text = errMsg;
                Close();
            }

            // normal
            try
            {
                step = "[State Machine and Log File Starting]";
                _SM = new StateMachine(this);
                if (_Config.DebugLogging)
                {
                    _SM.DebugLogging_Start();
                }

                step = "[Drawing control]";
                _Drawing = new Drawing(this, Support.Message.WAVE_POINTS);

                splashScreen.UpdateProgress(15);

                PostResults(@"FILEVER: " + SupportFuncs.Ver);
                PostResults(@"VERSION: " + SupportFuncs.Version);
                PostResults(@"TITLE: " + SupportFuncs.Title);
                PostResults(@"PRODUCT: " + SupportFuncs.ProductName);
                PostResults(@"CO NAME: " + SupportFuncs.CompanyName);

                // must be before the control values are set to get an event
                tcMain.Selecting += new TabControlCancelEventHandler(tcMain_Selecting);
                tcMain.KeyDown += new KeyEventHandler(tcMain_KeyDown);

                step = "[Tab Page control]";
                PostResults("SUCCESS: Configuration done");

                splashScreen.UpdateProgress(20);
                Thread.Sleep(100);  // let it see this value
            }
            catch (Exception err)
            {
                KillFlashScreen(flashScreenThread);
                errMsg = "Application is having problems with starting basic services.  " + Environment.NewLine + step + Environment.NewLine + err.Message;
                MessageBox.Show(errMsg, "ERROR"); this.Text = errMsg;
                Close();
            }
            
			// normal
			try
			{
				step = "[Configuring Screen control ranges]";

				// initial values
				txtCycleTime.Text = "10000"; 
                upSeq.Minimum = 1;
                upSeq.Maximum = Support.Message.SEQ_MAX_CNT;

				updnRunCount.Minimum = _Config.SeriesRunMin;
				updnRunCount.Maximum = _Config.SeriesRunMax;
				updnRunCount.Value = _Config.SeriesRunMin;
				
                cbRunContinuous.Checked = false;

				if (_Config.HardwareTrigger == 0)
				{
                    // nothing
					rbHwTriggerOff.Checked = true;
					rbHwTriggerOn1.Checked = false;
					rbHwTriggerOn2.Checked = false;
				}
				else if (_Config.HardwareTrigger == 1)
				{
					rbHwTriggerOff.Checked = false;
					rbHwTriggerOn1.Checked = true;
					rbHwTriggerOn2.Checked = false;
				}
				else if (_Config.HardwareTrigger == 2)
				{
					rbHwTriggerOff.Checked = false;
					rbHwTriggerOn1.Checked = false;
					rbHwTriggerOn2.Checked = true;
				}
				else
				{
                    // nothing
					_Config.HardwareTrigger = 0;
					rbHwTriggerOff.Checked = true;
					rbHwTriggerOn1.Checked = false;
					rbHwTriggerOn2.Checked = false;
				}

				updnSeqRun.Minimum = _Config.SeqRunMin;
				updnSeqRun.Maximum = _Config.SeqRunMax;

				// the rest
				gbCurrentlyRunning.Top = btnCounterBalanceRun.Top;
				gbCurrentlyRunning.Left = btnCounterBalanceRun.Left;
				gbCurrentlyRunning.Visible = false;
            
				// let the user know this is some default junk with no meaning
				txtCurRunProgram.Text = DEFAULT_SERIES_DESC;
				txtCurRunSeq.Text = DEFAULT_SEQ_DESC;
				_bRunTimeDescKnown = false;

				Thread.Sleep(100);

                splashScreen.UpdateProgress(25);

                step = "[Starting Comm Port]";
				// start the message processing thread capability
				_Msg = new Support.Message(this);	// start the message machine
				_CommThread = new CommThread(this, _Msg, _Config.Baud.ToString(),
						_Config.Parity, 
						_Config.Stopbits.ToString(),
						_Config.Databits.ToString(),
						_Config.TimeOut);

				_CommThread.AllCommPorts(_Config.CommPorts, _Config.CommPort);	// all possible handed in from Support, config file
				_CommThread.StartRunning();

				Thread.Sleep(100);  // let it get started

				splashScreen.UpdateProgress(30);

				step = "[Starting UI]";
                _SM.State(StateMachine.UnitState.NoUnit);

				// Vital User Interface Function Pointers
				upSeq.ValueChanged += new EventHandler(SeqSelectionChanged);
				updnSeqRun.ValueChanged += new EventHandler(SequenceRepeatValueChanged);

				txtItem.KeyPress += new KeyPressEventHandler(Seq_LV_TextOverlayValueChanged);
				txtItem.LostFocus += new EventHandler(Seq_LV_TextOverlayValueLostFocus);
				
				cbChanON.LostFocus += new EventHandler(Seq_LV_cbChanONLostFocus);

                splashScreen.UpdateProgress(35);

                txtTTLItem.KeyPress += new KeyPressEventHandler(TTL_LV_TextOverlayValueChanged);
				txtTTLItem.LostFocus += new EventHandler(TTL_LV_TextOverlayValueLostFocus);

				// debug window
				lblDebugDir.Text = _Config.DebugLogDir;
				lblDebugFileLogging.Text = _SM.DebugFileName();
				cbDebugFileLogging.Checked = _Config.DebugLogging;

				// Run window
				lblRunDir.Text = _Config.RunLogDir; 

				splashScreen.UpdateProgress(40);

				// initial start up
				btnDebug.Text = "DEBUG ON >>";
				btnClearDebug.Visible = false;
				btnSaveDebug.Visible = false;
				btnClipboard.Visible = false;
				txtResults.Visible = false;
				Size = new Size(Size.Width - txtResults.Size.Width, Size.Height);

                splashScreen.UpdateProgress(45);

                Thread.Sleep(100);

				timerComm.Enabled = true;
			}
			catch (Exception err)
			{
                KillFlashScreen(flashScreenThread);
                errMsg = "Application is having problems with starting basic services.  " + Environment.NewLine + step + Environment.NewLine + err.Message;
                MessageBox.Show(errMsg, "ERROR"); this.Text = errMsg;
                Close();
            }

            // normal
            try
			{
				step = "[Self Testing]";

                splashScreen.UpdateProgress(80);

				_TestMsg = new Testing.TestMsg(this);
                _TestSeries = new Testing.TestSeries(this);

                splashScreen.UpdateProgress(85);

                Thread.Sleep(100);  // let it get started
			}
			catch (Exception err)
			{
                KillFlashScreen(flashScreenThread);
                errMsg = "Application is having problems with starting basic services.  " + Environment.NewLine + step + Environment.NewLine + err.Message;
                MessageBox.Show(errMsg, "ERROR"); this.Text = errMsg;
			}

            try
			{
				step = "[Read in startup file used last]";
                splashScreen.UpdateProgress(90);

				updnSeqRun.Value = _Config.SeqRunMin;

				if (_Series.XMLRead(System.IO.Path.Combine(_Config.SeriesFileDir, _Config.LastSeriesFile), false))
					lblFileDownLoad.Text = _Config.LastSeriesFile;

				step = "[Updating UI with last series file]";
				UUT_Screen(true);
                splashScreen.UpdateProgress(100);

                Thread.Sleep(500);
			}
			catch (Exception err)
			{
                KillFlashScreen(flashScreenThread);
                errMsg = "Application is having problems with starting basic services.  " + Environment.NewLine + step + Environment.NewLine + err.Message;
                MessageBox.Show(errMsg, "ERROR"); this.Text = errMsg;
            }

            // going into running mode or user interface - period
            KillFlashScreen(flashScreenThread);
        }
        private void KillFlashScreen(Thread threadF)
        {
            try
            {
                // Turn off the Flash Screen
                done = true;
                Thread.Sleep(100);  // let it finish
                if (threadF != null && threadF.IsAlive)
                    threadF.Abort();
                Thread.Sleep(100);  // let it finish
                Show();
            }
            catch (Exception)
            {
            }
        }
        #endregion OnLoad

        #region Swiss Army Knife
        /// <summary>
                /// Posts the results.
                /// </summary>
                /// <param name="s">The string to post.</param>
        public void PostResults(string s)
		{
            _SM.DebugLogging(s);

			// flush the text output buffer to keep it from running us out of memory, 300 is a lot
			_iResultsCounter += 1;
			if (_iResultsCounter > 300)
			{
				txtResults.Clear();
				_iResultsCounter = 0;

				_SM.DebugFile_Flush();
			}
		
			txtResults.AppendText(s + System.Environment.NewLine);

			txtResults.SelectionStart = txtResults.Text.Length;
			txtResults.ScrollToCaret();
		}

        /// <summary>
        /// Posts a communications result.
        /// </summary>
        /// <param name="s">The string to post.</param>
        public void PostMsgResults(string s)
        {
            _SM.VersionTimerReset();
            PostResults(s);
        }

        /// <summary>
        /// Posts a message to the UI based on type of the results.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <param name="type">The type.</param>
        public void PostMsgString(string str, char type)
		{
            bool bDefaultState = false;

            _SM.VersionTimerReset();
            if (type == 'v')
            {
                if (_SM.State() != StateMachine.UnitState.Running && _SM.State() != StateMachine.UnitState.Idle)
                {
                    bDefaultState = true;
                    _SM.State(StateMachine.UnitState.Idle);
                }

                // printed version
                string[] sVerAndSerial = str.Split(',');
                if (sVerAndSerial.Count() == 2)
                {
                    _sVersion = sVerAndSerial[0];
                    _sSerialNumber = sVerAndSerial[1];
                    try
                    {
                        _iSerialNumber = Convert.ToInt32(_sSerialNumber);
                        _sError = "NONE";   // got serial number, all is well currently
                        if (_bPrintVerOnce == true)
                        {
                            PostResults("Serial Number =>" + _iSerialNumber.ToString());
                        }
                        _bPrintVerOnce = false;
                    }
                    catch (Exception err)
                    {
                        _iSerialNumber = -1;
                        _sSerialNumber += "?";
                        PostResults(err.Message);
                    }
                }

                // cannot make some requests until there is a real UUT - could be bad history
                UUT_Screen(bDefaultState);
            }
            else if (type=='e' || type=='E')
            {
                PostResults("CMD=" + type + " RSP=[" + str + "]");  // general response information
                _sError = str;
                txtError.Text = _sError;
                PostResults(_sError);
            }
        }

        /// <summary>
        /// Posts a message to the UI based on type of the results.
        /// </summary>
        /// <param name="bOk">if true, all is well</param>
        /// <param name="type">The type.</param>
        public void PostMsgBool(bool bOk, char type)
		{
            PostResults("CMD=" + type + ", RSP=" + (bOk ? "OK" : "ERROR"));  // general response information

			_SM.VersionTimerReset();

			if (type == 'R' || type == 'F' || type == 'B' || type == 'G')	// series started by the unit
			{
				// no longer allowed to resume a still running series if top user hardware tell us the series finished
				_bRunResumable = false;

				// hw trigger, race to idle state
				if (_SM.State() != StateMachine.UnitState.Running)
				{
					tcMain.SelectedIndex = 1;	// tab 2 for Run

                    if (type == 'F')
                    {
                        _SM.RunLogging_Type("RANDOM");  // assume running, we need to log what we expect
                    }
                    else if (type == 'B')
                    {
                        _SM.RunLogging_Type("CB");  // assume running, we need to log what we expect
                    }
                    else
                    {
                        _SM.RunLogging_Type("RUN");  // assume running, we need to log what we expect
                    }
                    _SM.RunLoggingHeader(txtRunDescription.Text, btnRun.Text);

					_SM.State(StateMachine.UnitState.Running);
					UUT_Screen(true);
				}
			}
			else if (type=='T')	// tune handled on hardware side
			{
			}
			else if (type=='Z')	// series accepted by the unit
			{
                _Series.Changed(false);
				UUT_Screen(true);
                PostResults("SERIES OK");
			}
			else if (type=='X')	// program tune reset by the user
			{
				// will kill the stream of tune data, back to idle
				_SM.State(StateMachine.UnitState.Idle);
				UUT_Screen(true);
			}
		}

        /// <summary>
        /// Posts a message to the UI based on type of the results.
        /// </summary>
        /// <param name="bOk">Did the request go down OK.</param>
        /// <param name="value">The integer value sent.</param>
        /// <param name="type">The general message type.</param>
        public void PostMsgBoolInt(bool bOk, int value, char type)
        {
			PostResults("CMD=" + type +  ", SEQ#=" + value.ToString() + " , RSP=" + (bOk ? "OK" : "ERROR"));  // general response information

			_SM.VersionTimerReset();

			if (type=='S' && value>=1)	// send of series next index
			{
                if (_iSequencesSent.Count > 0)
                {
                    if (value == -1 || _iSequencesSent[_iSequenceSentCounter] != (value - 1))
                    {
                        PostResults("Sequences out of order! Actual=" + value.ToString() + " , Desired=" + _iSequencesSent[_iSequenceSentCounter].ToString());
                        _bFileSendError = true;
                    }
                }

				Sequence s = _Series.GetSeq(value-1);
				if (s != null)
				{
					s.Changed = false;
					PostResults("SEQ OK=" + _iSequenceSentCounter.ToString());
				}

				// checking lists and completing the series send down
                if (_iSequenceSentCounter+1==_iSequencesSent.Count)
				{
					_iSequenceSentCounter = 0;	// reset the counter for use by the framework

                    EditPageLock(false);	// completed with full series being complete
                    
                }
				else	// not complete, just move to the next
				{
					_iSequenceSentCounter++;
				}
				UUT_Screen(true);
			}
			else if (type=='L')	// send of TTL sequence
			{
				TTLSequence s = _TTLSeqEditor;
				if (s != null)
				{
					s.Changed = false;
					PostResults("SEQ OK=TTL");

                    Thread.Sleep(500);  // wait for last transaction to finish
                    TTLPageLock(false);	// completed with full series being complete
                }
                UUT_Screen(true);
			}
        }

        /// <summary>
        /// Posts a message to the UI based on type of the results.
        /// </summary>
        /// <param name="value">The integer value sent.</param>
        /// <param name="type">The general message type.</param>
        public void PostMsgInt(int value, char type)
        {
			PostResults("CMD=" + type + ", RSP=" + value.ToString());  // general response information

			_SM.VersionTimerReset();

			if (type=='h')
			{
				if (value==0)
				{
					rbHwTriggerOff.Checked = true;
					rbHwTriggerOn1.Checked = false;
					rbHwTriggerOn2.Checked = false;

					txtHwTrigger.Text = "Hw Trig: Off";
					txtHwTrigger.Visible = false;
				}
				else if (value==1)
				{
					rbHwTriggerOff.Checked = false;
					rbHwTriggerOn1.Checked = true;
					rbHwTriggerOn2.Checked = false;

					txtHwTrigger.Text = "Hw Trig:[Starts Entire Series]";
					txtHwTrigger.Visible = true;
				}
				else if (value==2)
				{
					rbHwTriggerOff.Checked = false;
					rbHwTriggerOn1.Checked = false;
					rbHwTriggerOn2.Checked = true;

					txtHwTrigger.Text = "Hw Trig:[Starts Next Sequence]";		
					txtHwTrigger.Visible = true;
				}
			}
		}

        /// <summary>
        /// Posts a message to the UI based on type of the results.
        /// </summary>
        /// <param name="value">The double value sent.</param>
        /// <param name="type">The general message type.</param>
        public void PostMsgDouble(double value, char type)
        {
			PostResults("CMD=" + type + ", RSP=" + value.ToString());  // general response information

			_SM.VersionTimerReset();

			if (type=='p')
			{
				value = this.CalibrationConversion(value, true);
                txtPressure.Text = Convert.ToString(value);
			}
			else if (type=='d')
			{
                if (value <= _Config.DelayMin)
                {
                    btnDelayMinus.Enabled = false;
                }
                else
                {
                    btnDelayMinus.Enabled = true;
                }

                if (value >= _Config.DelayMax)
                {
                    btnDelayPlus.Enabled = false;
                }
                else
                {
                    btnDelayPlus.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Posts a message to the UI based on type of the results.
        /// </summary>
        /// <param name="data">The integer value sent.</param>
        public void PostMsgWaveform(int[] data)
		{
			// ignore waveform data once tuning has been stopped
			if (_bStopTuneWaveformBlocking == false)
			{
				_Drawing.TuneData(data, _dCalGain, _iCalOffset);
				_iTuneCounter++;
				lblTuneCounter.Text = _iTuneCounter.ToString();
				lblTuneRiseTime.Text = _Drawing.ComputeRiseTimeString();

				// fetch the calibration if not known yet
				if (_dCalGain == -1 || _iCalOffset == -1)
				{
					_Msg.TX_CalibrationGet();
				}

				if (_SM.State() != StateMachine.UnitState.Tuning)
				{
					// rude state change via hardware trig start
					_SM.State(StateMachine.UnitState.Tuning);

					tcMain.SelectedIndex = 3;	// tab 4 for Tune	
					UUT_Screen(true);
				}
				else
				{
					this.Refresh();
				}
			}

			// stop of the tune requested
			if (_bStopTuneWaveformNow)
			{
				_bStopTuneWaveformNow = false;
				_bStopTuneWaveformBlocking = true;

				_Msg.TX_Tune(false, _SM.DelayChan);
				_SM.State(StateMachine.UnitState.Idle);
				UUT_Screen(true);
			}
		}
        #endregion Swiss Army Knife

        #region Tune Data
        /// <summary>
        /// Handles the Paint event of the tune plot.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
        private void PaintTune(System.Object sender, PaintEventArgs e)
		{
            bool bSet = false;

			// tune data displayed
			if (_SM.State() == StateMachine.UnitState.Tuning)
			{
				_Drawing.TuneDraw(e);
				lblTuneMin.Text = _Drawing.TuneMinValue.ToString();
				lblTuneMax.Text = _Drawing.TuneMaxValue.ToString();
				lblTuneZero.Location = _Drawing.TuneZeroPoint();
				lblTuneHigh.Location = _Drawing.TuneHighPoint();
				lblTuneHigh.Text = _Drawing.TuneHighValue().ToString();

                bSet = true;
            }

            lblTuneMin.Visible = bSet;
			lblTuneMax.Visible = bSet;
			lblTuneZero.Visible = bSet;
			lblTuneHigh.Visible = bSet;
			lblTuneHigh.Visible = bSet;
        }
        #endregion Tune Data

        #region Sequence Downloads from Unit
        /// <summary>
        /// Posts a message string to the UI.
        /// </summary>
        /// <param name="seqnum">The sequence number.</param>
        /// <param name="reps">The reps.</param>
        /// <param name="cycleTime">The cycle time.</param>
        /// <param name="Ontime">The ontime of the pulse.</param>
        /// <param name="Offtime">The offtime of the count.</param>
        public void PostMsgGetSequence(int seqnum, int reps, int cycleTime, int[] Ontime, int[] Offtime)
		{
            Sequence seq;
            string errstr = "";

			_SM.VersionTimerReset();

			if (_iSequenceRequest != (seqnum-1))
			{
				errstr = "SEQ FETCH FAILURE PostMsgGetSequence: Got=" + (seqnum-1).ToString() + ", Desired=" + _iSequenceRequest.ToString();
                PostResults(errstr);
                Trace.WriteLine(errstr);
                _iSequenceRequest = seqnum - 1;     // resync of sort
				_iCompareFailCounter += 1;
			}

            seq = _Series.GetSeq(_iSequenceRequest);
			if (seq != null)
			{
                // get all of the sequences
                if (seq.Set(reps, cycleTime, Ontime, Offtime) == false)
                {
                    // error on unit widths
                    PostResults("INVALID DOWNLOAD FROM UNIT");

                    PostResults(seq.ToString());

                    seq.Clear("INVALID DOWNLOAD FROM UNIT");
					_iCompareFailCounter += 1;
				}
				else
				{
                    PostResults(seq.ToString());
                }
			}

			// 25 sequences means "EOT" we can display the data to the user
			if (_iSequenceRequest == Support.Message.SEQ_MAX_CNT - 1)
			{
				// testing
				if (_bCompareTest)
				{
					CompareTest_Check();
				}

				EditPageLock(false);	// we can now edit the pages
				if (_Series.DownloadComplete() == false)
				{
					// no description based on download
					_Series.FileName = "INVALID DOWNLOAD:" + _sVersion;
				}

				// reset for next round around the horn
				_iSequenceRequest = 0;
				UUT_Screen(true);
			}
			else
			{
				UUT_Screen(true);
				_iSequenceRequest++;
			}
		}


		/// <summary>
		/// Posts the updated value to the user for what is being triggered and the repetition count.
		/// </summary>
		/// <param name="seq">The sequence number just started.</param>
		/// <param name="rep">The current repetition of the seq.</param>
		public void PostMsgSeqUpdate(int seq, int rep)
		{
			// cache result from update for UI reference
            _SeqRunning = _Series.GetSeq(seq-1);

			if (_SM.State() != StateMachine.UnitState.Running)
			{
				// rude state change via hardware trig start

				tcMain.SelectedIndex = 1;	// tab 2 for Run	
				_SM.State(StateMachine.UnitState.Running);
				UUT_Screen(true);
			}

			_SM.Running_SetSeqAndRepeat(seq, rep);

			// update state variables for running controls
			lblRunSeconds.Text = _SM.Running_ActualSecondsString();
			lblRunSeries.Text = _SM.Running_GetSeries().ToString();
			lblRunSeqNum.Text = seq.ToString();
			lblRunSeqRepeat.Text = rep.ToString();
            SetRunTimeDescriptions(seq - 1);    // updates txtCurRunSeq.Text & txtCurRunProgram.Text
                
            PostResults("UPDATE: SEQ=" + seq.ToString() + ", REP=" + rep.ToString());

            this.Refresh();
        }
    
		/// <summary>
		/// Handles the Paint event of the running series.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
		private void PaintRun(System.Object sender, PaintEventArgs e)
		{
            if (_SM.State() == StateMachine.UnitState.Running)
			{
				gbHwTrigger.Visible = false;
				rbHwTriggerOff.Visible = false;
				rbHwTriggerOn1.Visible = false;
				rbHwTriggerOn2.Visible = false;

				_Drawing.SeqRunning = _SeqRunning;

				// getting a new fresh start
				_Drawing.RunDraw(e, btnRandomRun.Location.X, btnRandomRun.Location.Y+50, 
					lblRunSeconds.Location.X-btnRandomRun.Location.X, 
					365);
			}
            else
            {
				_Drawing.Clear(e);

				gbHwTrigger.Visible = true;
				rbHwTriggerOff.Visible = true;
				rbHwTriggerOn1.Visible = true;
				rbHwTriggerOn2.Visible = true;
			}
		}
        #endregion Sequence Downloads from Unit

        #region Configuration and Version Information
        /// <summary>
        /// Builds the serial number from the version and manufacture serial number
        /// in the form 700-XX-YYYY, where XX is the version times ten and
        /// YYYY the manufacture serial number.
        /// </summary>
        /// <param name="verstr">The verstr.</param>
        /// <param name="manufSNstr">The manuf sn string.</param>
        /// <returns>serial number per same manual version on front of unit sticker</returns>
        private string BuildSerialNumber(string verstr, string manufSNstr)
        {
            // defaults that should be corrected below
            string verstrManual = "xx";     // default to unknown as only two digits
            string serstrManual = "yyyy";   // default to unknown as only four digits

            int iver;       // manufacture serial number
            float fver;
            int ivalManual = 0; // version number as a value

            if (
                float.TryParse(verstr, out fver)
                &&
                int.TryParse(manufSNstr, out iver)
                )
            {
                // to int value then not more than two chars
                ivalManual = Convert.ToInt32(Convert.ToDouble(verstr) * 10.0);
                if (ivalManual >= 0 && ivalManual < 100)
                {
                    verstrManual = ivalManual.ToString("D2");
                }
                else
                {
                    verstrManual = "??";
                }

                // to int value then not more than four chars
                if (iver >= 0 && iver < 10000)
                {
                    serstrManual = iver.ToString("D4");
                }
                else
                {
                    serstrManual = "????";
                }
            }

            // build the number anyway
            return "700-" + verstrManual + "-" + serstrManual;
        }
        #endregion Configuration and Version Information

        #region Errors
        /// <summary>
        /// Posts the error message to the UI as a controlled systematic message.
        /// </summary>
        /// <param name="errstr">The error string to be displayed.</param>
        public void PostMsgFatalError(string errstr)
		{
			StateMachine.UnitState unitstate = _SM.State();

			_bFileSendError = true;
			if (unitstate != StateMachine.UnitState.NoUnit)	// only once the Unit is on line
			{
                if (errstr == "")
                {
                    _sError = "NONE";
                }
                else
                {
                    _SM.State(StateMachine.UnitState.NoUnit);
                    _sError = errstr;
                }

                if (txtError.Text != _sError)
                {
                    txtError.Text = _sError;
                    PostResults("ERROR: " + _sError);
                    UUT_Screen(true);
                }
            }    
        }
        #endregion Errors

        #region File Downloads From Unit
        /// <summary>
        /// Posts a message series from the controlling behind the VariableAmp.
        /// </summary>
        /// <param name="seqs">The boolean array indicating if the sequence it active or not.</param>
        public void PostMsgGetSeries(bool[] seqs)
		{
            // lock out the user from editing anything while dumping the data off the VA
            EditPageLock(true);

			_SM.VersionTimerReset();

			ClearSeries();
			_Series.FileName = "UNIT:" + _sVersion + " SN:" + _sSerialNumber;
			_iSequenceRequest = 0;
			
			string s = "SERIES=" + System.Environment.NewLine;

			for (int i = 0; i < Support.Message.SEQ_MAX_CNT; i++)
			{
				if ((i%10)==0) s += "\t";

				s += (seqs[i] == true) ? "1" : "0";				
                s += ((i%10)==9) ?
                    System.Environment.NewLine : ",";

                Sequence seq = _Series.GetSeq(i);
                seq.OnOff = seqs[i];
            }

			// freshly read from the unit, nothing changed
			_Series.Changed(false);

			s += System.Environment.NewLine;
			PostResults(s);

			UUT_Screen(true);
		}

        /// <summary>
        /// Posts a message to update the Calibration information.
        /// </summary>
        /// <param name="offset">The offset value.</param>
        /// <param name="gain">The double gain value.</param>
        public void PostMsgCalData(int offset, double gain)
		{
			_SM.VersionTimerReset();
            _iCalOffset = offset;
            _dCalGain = gain;
			txtCalGain.Text = gain.ToString();
			txtCalOffset.Text = offset.ToString();
		}
        #endregion File Downloads From Unit

        #region TimerComm
        /// <summary>
        /// Handles the Tick event of the timerComm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void timerComm_Tick(object sender, EventArgs e)
		{
			_SM.ProcessLoop();
			lblRunSeconds.Text = _SM.Running_ActualSecondsString();

			// deal with dead series file transactions
			if (_bFileSendBlock)
			{
				_iFileSendBlockCntr++;
				if (_iFileSendBlockCntr > 400)	// 8 seconds of missing info
				{
                    EditPageLock(false);
                    if (!_bCompareTest)
                    {
                        MessageBox.Show("Problem getting/setting sequences with unit.  Try disconnecting and reconnecting the unit.", "WARNING");
                    }
                    else
					{
						_eCompareState = CompareState.Send;
						_iCompareFailCounter += 1;
					}
				}
			}

			// comparison test
			if (_bCompareTest)
			{
				this.CompareTest();
			}

			// deal with dead ttl file transactions
			if (_bFileSendTTLBlock)
			{
				_iFileSendBlockCntr++;
				if (_iFileSendBlockCntr > 10)
				{
					TTLPageLock(false);
					MessageBox.Show("Problem getting/setting sequences with unit.  Try disconnecting and reconnecting the unit.", "WARNING");
				}
			}
		}
        #endregion TimerComm
        #endregion UI Interaction Events
    }
}
