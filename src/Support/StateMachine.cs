/*
 * Tracks the connected unit's operating state and, through Main's Message object, sends it
 * periodic requests; it also manages the debug and run log files. State(ev) is the single
 * transition point: it records whether the state changed, closes the run log on any change, and,
 * depending on the target state, turns version and pressure polling on or off, starts or stops the
 * run watchdog, sets CommThread's traffic timeout and sends entry requests. ProcessLoop forces
 * NoUnit when comms drop, and while comms are up it runs the three polling timers, each sending a
 * request once its interval has passed. Running_SetSeqAndRepeat takes sequence and repeat
 * progress, logs it, restarts the run watchdog and counts series passes.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace BeldaZa.Support
{
    public class StateMachine
    {
        public enum UnitState
        {
            NoUnit,             // no unit connected
            Idle,               // unit connected, not measuring or tuning
            Running,            // unit is running a series
            Tuning,             // unit is tuning
            RunningTTL,         // unit is running, triggered by an external pulse source
            Maintenance,        // unit connected, not measuring or tuning, manual pneumatics
        }

        private Main _main = null;

        /// <summary>
        /// Current state. It changes only through State(ev), which assigns it last, after the
        /// switch has run for the new state.
        /// </summary>
        private UnitState us;
        /// <summary>
        /// True only when the most recent State(ev) call moved to a different state; a repeated
        /// call with the same state clears it.
        /// </summary>
        private bool _bStateChanged = false;
        /// <summary>
        /// Relay value sent with TX_PressureSet on entering Maintenance; it is reset to 1 and sent
        /// again on leaving that state.
        /// </summary>
        public int PressureRelay
        {
            get;
            set; 
        }

        /// <summary>
        /// Channel passed to TX_DelayGet on entering Tuning.
        /// </summary>
        public int DelayChan
        {
            get;
            set; 
        }
        // variables used for things that change between threads
        private object _lock = new object();
        /// <summary>
        /// Set only on entering Running; Running_ActualMSeconds measures from here.
        /// </summary>
        private DateTime _dRunStartTime = DateTime.Now;
        //
        // running info stuff
        //
        private int _iRunningSeries = 0;
        /// <summary>
        /// Latest sequence and repeat numbers from Running_SetSeqAndRepeat; together with the _Old
        /// copies they decide when _iRunningSeries advances.
        /// </summary>
        private int _iRunningSequence = 0;
        private int _iRunningRepeatCntr = 0;
        private string _writerDebugFileName = "";
        private string _writerRunFileName = "";
        //
        // old values
        //
        private int _iRunningSequenceOld = 0;
        private int _iRunningRepeatCntrOld = 0;
        /// <summary>
        /// Run type text. It is the prefix of the run log file name and selects the counting rule
        /// in Running_SetSeqAndRepeat, where only RUN, CB and RANDOM are accepted.
        /// </summary>
        private string _sRunType = "";
        private StreamWriter _writerDebugFileLogging;
        private StreamWriter _writerRunFileLogging;
        //
        // timer for how long to run
        //
        private int _iRunTimerMS = -1;
        /// <summary>
        /// The run watchdog is active only while this is true. Its limit is CycleMax plus TimeOut
        /// from the config, set in the constructor.
        /// </summary>
        private bool _bRunTimerStarted = false;
        private DateTime _pollRunStart = DateTime.Now;
        private DateTime _pollRunNow = DateTime.Now;
        //  
        // timer for how long to sleep betweeen version requests
        //
        private int _iVersionTimerMS = -1;
        /// <summary>
        /// The polling flags are read and written under _lock, but the start times are not reset
        /// when polling is switched on. So if the interval has already passed since the last send,
        /// the first request goes out on the first ProcessLoop pass after enabling.
        /// </summary>
        private bool _bVersionPoll = false;
        private DateTime _pollVersionStart = DateTime.Now;
        private DateTime _pollVersionNow = DateTime.Now;
        //
        // timer for how long to sleep betweeen pressure manual requests
        //
        private int _iPressureTimerMS = -1;
        private bool _bPressurePoll = false;
        private DateTime _pollPressureStart = DateTime.Now;
        private DateTime _pollPressureNow = DateTime.Now;

        /// <summary>
        /// Reads all three intervals from the config once, so later config changes do not reach
        /// these timers. The initial State(us) call is not a change, so it only applies the NoUnit
        /// settings, and that case skips CommThread while it is null.
        /// </summary>
        public StateMachine(Main main)
        {
            _main = main;
            //
            // timers
            //
            _iVersionTimerMS = main._Config.VersionPoll;
            _iPressureTimerMS = main._Config.PressurePoll;
            _iRunTimerMS = main._Config.CycleMax + main._Config.TimeOut;
            //
            // defaults
            //
            DelayChan = 1;
            PressureRelay = 1;
            //
            // state machine
            //
            us = UnitState.NoUnit;
            State(us);
            _writerDebugFileName = "NOT OPEN";
            _writerRunFileName = "NOT OPEN";
        }

        public UnitState State()
        {
            return us;
        }
        public bool StateChanged()
        {
            return _bStateChanged;
        }
        /// <summary>
        /// Order matters. The run log is closed before the switch, so entering Running, which opens
        /// a new one, starts a fresh file. us is assigned last, so us_hold still holds the old
        /// state while the cases run.
        /// </summary>
        public void State(UnitState ev)
        {
            UnitState us_hold = us;
            if (us_hold != ev)
            {
                _bStateChanged = true;

            }
            else
            {
                _bStateChanged = false;
            }
            //
            // look for leaving maint state
            if ((_bStateChanged == true) && (us_hold == UnitState.Maintenance))
            {
                // Leaving Maintenance always returns the relay to 1 and sends that value to the
                // unit, whatever the new state is.
                PressureRelay = 1;
                _main._Msg.TX_PressureSet(PressureRelay);
            }
            //
            // look for leaving run state
            if (_bStateChanged == true)
            {
                RunLogging_Close();
            }
            switch (ev)
            {
                case UnitState.NoUnit:      // default when no unit is connected
                    // NoUnit keeps version requests going and uses the base traffic timeout.
                    VersionPolling(true);
                    PressurePolling(false);
                    RunTimerStop();
                    if (_main._CommThread != null)
                    {
                        _main._CommThread.TrafficTimerFast();       // quicker traffic time-out during connecting
                    }
                    break;

                case UnitState.Idle:        // Ready to start work, unit is tethered
                    // Done only on a real change, so repeated Idle calls leave a newly posted
                    // fatal error message in place.
                    if (_bStateChanged == true)
                    {
                        _main.PostMsgFatalError("");    // in case this is an exit from a prvious error
                    }

                    // and the running info
                    _iRunningSeries = 1;
                    // The series count starts at 1 and sequence and repeat at 0. Under RUN, a
                    // first report of sequence 1 repeat 1 therefore does not advance the series;
                    // under CB or RANDOM it does, because the sequence differs from 0.
                    _iRunningSequence = 0;
                    _iRunningRepeatCntr = 0;
                    _iRunningSequenceOld = 0;
                    _iRunningRepeatCntrOld = 0;

                    // start the program event management, and the unit stuff
                    if(us_hold == UnitState.NoUnit)
                    {
                        // Unit details are requested only when coming from NoUnit, not when
                        // returning to Idle from a run or tuning.
                        NewUnitInfo();
                    }

                    VersionPolling(true);
                    PressurePolling(false);

                    if (_main._CommThread != null)
                    {
                        _main._CommThread.TrafficTimerFast();       // now in active coms for the unit
                    }
                    break;


                case UnitState.Running:     // Measurement being made, run/series process has started
                                            // either trigger manually for normal, or wait for TTL active
                    if (_bStateChanged == true)
                    {
                        // The start time is set and a fresh run log opened only on entry, so
                        // repeated State(Running) calls stay within the same run.
                        _dRunStartTime = DateTime.Now;
                        RunLogging_Open(_sRunType);
                    }

                    // only for stand alone runs
                    if (_main._Series.Continuous == false)
                    {
                        int i = _main._Series.Runs;
                    }
                    VersionPolling(false);
                    // RunTimerStart restarts the watchdog window on every State(Running) call, not
                    // just on entry. Unlike NoUnit and Idle, this case calls _CommThread without a
                    // null check, so it requires the comm thread to exist.
                    RunTimerStart();
                    // Five times the base traffic timeout while the unit is running.
                    _main._CommThread.TrafficTimerSlow();
                    break;


                case UnitState.Tuning:      // Sensitivity tuning process started
                    // On entry the delay for DelayChan is requested first, then calibration data;
                    // both blocks test the same flag, so they always run together.
                    if (_bStateChanged == true)
                    {
                        // kick off fetching a delay time
                        _main._Msg.TX_DelayGet(DelayChan);
                    }
                    if (_bStateChanged == true)
                    {
                        // kick off fetching the calibration data
                        _main._Msg.TX_CalibrationGet();
                    }
                    VersionPolling(false);
                    RunTimerStop();
                    break;


                case UnitState.RunningTTL:      // TTL line constantly held high
                    // doing run without having to pull the trigger. Holding high in unit

                    VersionPolling(false);
                    // Unlike Running, RunningTTL stops the watchdog and does not set the run start
                    // time, so Running_ActualSecondsString shows --- in this state.
                    RunTimerStop();
                    _main._CommThread.TrafficTimerSlow();
                    break;

                case UnitState.Maintenance:     // manual pneumatic stuff

                    // On entry, calibration data is requested and then the current PressureRelay
                    // value is sent; pressure polling then runs for as long as Maintenance lasts.
                    if (_bStateChanged == true)
                    {
                        // kick off fetching the calibration data
                        _main._Msg.TX_CalibrationGet();
                    }
                    if (_bStateChanged == true)
                    {
                        _main._Msg.TX_PressureSet(PressureRelay);
                    }

                    PressurePolling(true);
                    VersionPolling(false);
                    RunTimerStop();
                    break;

                default:
                    if (_bStateChanged == true)
                    {
                        RunLogging_Close();
                    }
                    break;
            }
            us = ev;
        }

        public int RunTimerRange
        {
            get;
            set;
        }
        // restart the version poll timer
        public void VersionTimerReset()
        {
           // Pushes the next version request a full VersionPoll interval away.
           _pollVersionStart = DateTime.Now;
        }

        // this just keeps the port open, otherwise it will close on the read timer
        private void Version_Poll()
        {
            // Sends TX_VersionGet when polling is on and more than VersionPoll ms have passed
            // since the last send or reset; the window restarts at each send.
            if (VersionPolling() == false)
            {
                return;
            }
            //
            // timer test
            //
            _pollVersionNow = DateTime.Now;
            TimeSpan ts = _pollVersionNow - _pollVersionStart;
            int diff = (int)ts.TotalMilliseconds;
            if (diff > _iVersionTimerMS)
            {
                _pollVersionStart = DateTime.Now;
                _main._Msg.TX_VersionGet();
            }
        }
        //
        // timer for how long to sleep betweeen pressure manual requests
        //
        private void Pressure_Poll()
        {
            // Same pattern as Version_Poll, using the PressurePoll interval and TX_PressureGet; of
            // all the states, only Maintenance turns this polling on.
            if (PressurePolling() == false)
            {
                return;
            }

            //
            // timer test
            //
            _pollPressureNow = DateTime.Now;
            TimeSpan ts = _pollPressureNow - _pollPressureStart;
            int diff = (int)ts.TotalMilliseconds;
            if (diff > _iPressureTimerMS)
            {
                _pollPressureStart = DateTime.Now;
                _main._Msg.TX_PressureGet();
            }
        }

        public bool VersionPolling(bool bPoll)
        {
            lock (_lock)
            {
                // Returns the value just stored, so the call can be used directly as a condition.
                return (_bVersionPoll = bPoll);
            }
        }
        public bool VersionPolling()
        {
            lock (_lock)
            {
                return _bVersionPoll;
            }
        }
        public bool PressurePolling(bool bPoll)
        {
            lock (_lock)
            {
                return (_bPressurePoll = bPoll);
            }
        }
        public bool PressurePolling()
        {
            lock (_lock)
            {
                return _bPressurePoll;
            }
        }

        //
        // Running Timer, for the series/run command

        public void RunTimerStart()         // first time start of series/run command
        {
            _bRunTimerStarted = true;
            _pollRunStart = DateTime.Now;
        }
        public void RunTimerReset()         // "ready"/ or new run/step command has been issued -- re-start timer
        {
            _bRunTimerStarted = true;
            _pollRunStart = DateTime.Now;
        }
        public void RunTimerStop()          // turn it off when it's donewith the run command
        {
            _bRunTimerStarted = false;
        }

        //
        // Here's the actual timer test
        private void RunTimer_Polled()
        {
            // When no progress report has arrived for more than CycleMax plus TimeOut ms, a
            // version request is sent and the window restarts. For example, with 5000 and 2000 the
            // request goes out after 7000 ms without a report and then every 7000 ms after that.
            if (_bRunTimerStarted == false)
            {
                return;
            }

            _pollRunNow = DateTime.Now;
            TimeSpan ts = _pollRunNow - _pollRunStart;
            int diff = (int)ts.TotalMilliseconds;
            if (diff > _iRunTimerMS)
            {
                _main._Msg.TX_VersionGet();
                _pollRunStart = DateTime.Now;
            }
        }

        //
        // top of the main processing loop for the polling of messages etc.
        //
        public void ProcessLoop()
        {
            // A comms drop in any state other than NoUnit forces NoUnit, which closes the run log
            // and restores version polling. UUT_Screen(true) is called once per drop, because
            // after that the state check fails.
            if ((_main._Msg.CommReady() == false) && (State() != UnitState.NoUnit))
            {
                State(UnitState.NoUnit);
                _main.UUT_Screen(true);
            }

            //
            // only start process up when the thread is good to go
            if (_main._Msg.CommReady() == true)
            {
                //
                // update any of the poll timers
                Version_Poll();
                Pressure_Poll();
                RunTimer_Polled();
            }
        }

        //
        // when first connecting -- get unit status
        //
        public void NewUnitInfo()
        {
            //
            // get the unit ROM versions as soon as the hardware is applied
            _main._Msg.TX_VersionGet();
            // After the version request, the series, hardware trigger setting, each sequence
            // numbered 1 to Message.SEQ_MAX_CNT, and calibration data are requested in that order.
            _main._Msg.TX_SeriesGet();
            _main._Msg.TX_HardwareTriggerGet();

            for (int i = 0; i < Message.SEQ_MAX_CNT; i++)
            {
                _main._Msg.TX_SequenceGet(i + 1);
            }
            //
            // and the current valve set up
            _main._Msg.TX_CalibrationGet();
        }

        // for the rest of the Form operation stuff

        public bool StopUnit()
        {
            // Returns false when there is nothing to stop (NoUnit or Idle). Running and RunningTTL
            // send TX_Stop, while Tuning and Maintenance return true without sending anything. The
            // state itself is not changed here.
            switch (us)
            {
                case UnitState.NoUnit:          // default when no unit is connected
                    return false;

                case UnitState.Idle:            // Ready to start work, unit is tethered
                    return false;

                case UnitState.Running:         // Measurement being made, run/series process has started
                                                // either trigger manually for normal, or wait for TTL active
                    _main._Msg.TX_Stop();
                    break;

                case UnitState.Tuning:          // Sensitivity tuning process started
                    break;

                case UnitState.RunningTTL:      // TTL line constantly held high
                    // doing run without having to pull the trigger. Holding high in unit
                    _main._Msg.TX_Stop();
                    break;

                case UnitState.Maintenance:     // manual pneumatic stuff
                    break;
            }
            return true;
        }

        public bool Good()
        {
            return us != UnitState.NoUnit;
        }

        // ------------ logging stuff
        // header dump

        public bool DebugLogging_Start()
        {
            // Applies the DebugLogging config flag. When it is on, any open file is closed and a
            // new one created, so each call starts a new debug file; when it is off, the current
            // file is closed.
            if (_main._Config.DebugLogging == true)
            {
                try
                {
                    if (_writerDebugFileLogging != null)
                    {
                        _writerDebugFileLogging.Close();
                    }
                    _writerDebugFileName = SupportFuncs.CreateTextFileName(_main._Config.DebugLogDir, "Debug");
                    _writerDebugFileLogging = File.CreateText(_writerDebugFileName);
                    DebugLogging("OPENED AT:" + DateTime.Now.ToString());
                    return (true);
                }
                catch (Exception oEx)
                {
                    // On failure the name becomes "ERROR", so DebugFileName shows it, and debug
                    // logging stays off until the next successful start.
                    MessageBox.Show("File error for " + _writerDebugFileName + ", " + oEx.Message, "ERROR");
                    _writerDebugFileLogging = null;
                    _writerDebugFileName = "ERROR";
                    return (false);
                }
            }
            else
            {
                // trying to close the file...
                return DebugLogging_Stop();
            }
        }

        public bool DebugLogging_Stop()
        {
            try
            {
                if (_writerDebugFileLogging != null)
                {
                    _writerDebugFileLogging.Close();
                    _writerDebugFileLogging = null;
                    _writerDebugFileName = "NOT OPEN";
                    return (true);
                }
                else
                    return true;
            }
            catch (Exception oEx)
            {
                MessageBox.Show("File error for " + _writerDebugFileName + ", " + oEx.Message, "ERROR");
                _writerDebugFileLogging = null;
                _writerDebugFileName = "ERROR";
                return (false);
            }
        }

        public void DebugLogging(string text)
        {
            // Writes nothing while no file is open. After a write error the writer is dropped
            // without being closed, so later lines are skipped silently and the file name keeps
            // its last value.
            try
            {
                if (_writerDebugFileLogging != null)
                {
                    _writerDebugFileLogging.WriteLine(text);
                }
            }
            catch (Exception oEx)
            {
                MessageBox.Show("File error for " + _writerDebugFileName + ", " + oEx.Message, "ERROR");
                _writerDebugFileLogging = null;
            }
        }
        public string DebugFileName()
        {
            return _writerDebugFileName;
        }
        public void DebugFile_Flush()
        {
            // StreamWriter buffers text, so lines reach the file only on Flush or Close.
            try
            {
                if (_writerDebugFileLogging != null)
                {
                    _writerDebugFileLogging.Flush();
                }
            }
            catch (Exception oEx)
            {
                MessageBox.Show("File error for " + _writerDebugFileName + ", " + oEx.Message, "ERROR");
                _writerDebugFileLogging = null;
            }
        }


        /// <summary>
        /// Closes any earlier run file before creating the new one; the name is built from
        /// RunLogDir and the given prefix, which both callers here pass as the run type.
        /// </summary>
        private bool RunLogging_Open(string startF)
        {
            try
            {
                if (_writerRunFileLogging != null)
                {
                    _writerRunFileLogging.Close();
                }
                _writerRunFileName = SupportFuncs.CreateTextFileName(_main._Config.RunLogDir, startF);
                _writerRunFileLogging = File.CreateText(_writerRunFileName);
                return (true);
            }
            catch (Exception oEx)
            {
                MessageBox.Show("File error for " + _writerRunFileName + ", " + oEx.Message, "ERROR");
                _writerRunFileLogging = null;
                _writerRunFileName = "ERROR";
                return (false);
            }
        }

        /// <summary>
        /// Writes a footer with the close time before closing, and returns true when no file was
        /// open.
        /// </summary>
        private bool RunLogging_Close()
        {
            try
            {
                if (_writerRunFileLogging != null)
                {
                    RunLogging("-------------------------------------------------");
                    RunLogging("");
                    RunLogging("CLOSED:" + DateTime.Now.ToString());
                    _writerRunFileLogging.Close();
                    _writerRunFileLogging = null;
                    _writerRunFileName = "NOT OPEN";
                }
                return true;
            }
            catch (Exception oEx)
            {
                MessageBox.Show("File error for " + _writerRunFileName + ", " + oEx.Message, "ERROR");
                _writerRunFileLogging = null;
                _writerRunFileName = "ERROR";
                return (false);
            }
        }

        public void RunLogging(string text)
        {
            try
            {
                if (_writerRunFileLogging != null)
                {
                    _writerRunFileLogging.WriteLine(text);
                }
            }
            catch (Exception oEx)
            {
                MessageBox.Show("File error for " + _writerRunFileName + ", " + oEx.Message, "ERROR");
                _writerRunFileLogging = null;
            }
        }

        public void RunLoggingHeader(string description, string test)
        {
            // Replaces any open run file with a fresh one, then writes the series dump, the open
            // time, the description, the test text and the column titles for the seq, repeat
            // lines. Because State(ev) closes the run log on every change and opens another on
            // entering Running, a header written before that transition ends up in the closed
            // file, and the new file starts without it.
            RunLogging_Open(_sRunType);

            DebugLogging("OPENED AT:" + DateTime.Now.ToString());

            // run struct
            RunLogging_DumpSeriesToFile();

            RunLogging("OPENED:" + DateTime.Now.ToString());
            RunLogging("DESCRIPTION:" + description);
            RunLogging(test);
            RunLogging("-------------------------------------------------");

            RunLogging("Seq, Repeat");
        }
        public string RunLogging_FileName()
        {
            return _writerRunFileName;
        }
        public string RunLogging_Type()
        {
            return _sRunType;
        }
        public void RunLogging_Type(string type)
        {
            _sRunType = type;
        }
        public double Running_ActualMSeconds()
        {
            // Milliseconds since the last entry into Running; it keeps counting after the run ends
            // until the next entry.
            TimeSpan ts = (DateTime.Now - _dRunStartTime);
            return (ts.TotalMilliseconds);
        }
        public string Running_ActualSecondsString()
        {
            // Converts to seconds with three decimals, so 12345.6 ms gives 12.346, but only in
            // Running; every other state gives ---.
            double d = Running_ActualMSeconds();
            string s = (d / 1000.0).ToString("F3");
            if (us == UnitState.Running)
            {
                return s;
            }
            else
                return "---";
        }

        private void RunLogging_DumpSeriesToFile()
        {
            // Writes whatever text the series object's ToString produces.
            RunLogging(_main._Series.ToString());
        }

        // the sequence of run/series things
        public void Running_SetSeqAndRepeat(int seq, int rep)
        {
            string s = "";

            // Every progress report restarts the run watchdog, so RunTimer_Polled fires only when
            // reports stop arriving.
            RunTimerReset();

            _iRunningSequenceOld = _iRunningSequence;
            _iRunningRepeatCntrOld = _iRunningRepeatCntr;
            _iRunningSequence = seq;
            _iRunningRepeatCntr = rep;

            s = seq.ToString() + ", " + rep.ToString();
            RunLogging(s);

            // RUN counts a new series when the sequence goes back, for example from sequence 3
            // repeat 2 to sequence 1 repeat 1, or when the same sequence reports a repeat not
            // above the last one. CB and RANDOM also count any change of sequence, so going from
            // sequence 1 to 2 advances the series there but not under RUN.
            if (RunLogging_Type() == "RUN")
            {
                if (_iRunningSequence < _iRunningSequenceOld)
                {
                    _iRunningSeries++;
                }
                else if ((_iRunningSequence == _iRunningSequenceOld) && (_iRunningRepeatCntr <= _iRunningRepeatCntrOld))
                {
                    _iRunningSeries++;
                }
            }
            else if (RunLogging_Type() == "CB")
            {
                if (_iRunningSequence != _iRunningSequenceOld)
                {
                    _iRunningSeries++;
                }
                else if ((_iRunningSequence == _iRunningSequenceOld) && (_iRunningRepeatCntr <= _iRunningRepeatCntrOld))
                {
                    _iRunningSeries++;
                }
            }
            else if (RunLogging_Type() == "RANDOM")
            {
                if (_iRunningSequence != _iRunningSequenceOld)
                {
                    _iRunningSeries++;
                }
                else if ((_iRunningSequence == _iRunningSequenceOld) && (_iRunningRepeatCntr <= _iRunningRepeatCntrOld))
                {
                    _iRunningSeries++;
                }
            }
            else
            {
                // Any other type, including the empty default, throws after the new values have
                // already been stored and logged.
                throw new Exception("Wrong type of run string");
            }
        }

        public int Running_GetSeries()
        {
            return _iRunningSeries;
        }
    }
}
