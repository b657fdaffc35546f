/*
 * Runs a background worker that owns one serial port: it opens the port from settings held as
 * strings, moves bytes between the port and a Message object, and moves to the next port when the
 * link goes quiet or fails. StartRunning sets the restart flag and starts the worker. On each
 * pass, Working reopens the port if that flag is set, sends queued bytes, drains received bytes
 * into Message and checks a no-traffic timer. Received data resets that timer, so a port that
 * stays silent past the limit throws, and the catch in Working picks the next port name and sets
 * the restart flag again. Flags, timers and port settings are shared with the UI thread under
 * _lock, and status text goes back to Main through PostResults.
 */
using System;
using System.IO.Ports;
using System.Diagnostics;
using System.Threading;

namespace BeldaZa.Support
{
    public class CommThread
    {
        /// <summary>
        /// Pause in milliseconds between loop passes in Running, so passes happen at most about 20
        /// times a second, less the time Working itself takes.
        /// </summary>
        public const int _SLEEPTIME = 50;
        public const int _CHAR_SLEEPTIME = 2;

        private bool _bMsgDebugInfo;
        private bool _bDebugInfo;

        private Thread _t;
        private bool _bStop;

        private SerialPort _comPort;
        private Main _caller;
        private Message _msg;

        private string _baudRate = String.Empty;
        private string _parity = String.Empty;
        private string _stopBits = String.Empty;
        private string _dataBits = String.Empty;
        private string _portName = String.Empty;
        /// <summary>
        /// Current limit in milliseconds for silence on the link. TrafficTimerFast sets it to the
        /// base value and TrafficTimerSlow to five times it, for example 2000 and 10000 for a base
        /// of 2000.
        /// </summary>
        private int _iTrafficTimerMS = -1;
        /// <summary>
        /// Base silence limit, taken from the constructor's timeout argument.
        /// </summary>
        private int _iBasicTrafficTimerMS = -1;
        private DateTime _pollTrafficStart = DateTime.Now;
        private DateTime _pollTrafficNow = DateTime.Now;

        /// <summary>
        /// After each successful open, queued outgoing bytes are discarded rather than sent until
        /// this many milliseconds have passed; see Working.
        /// </summary>
        private int _iBlockingTimerMS = 1000;
        private DateTime _pollBlockingStart = DateTime.Now;
        private DateTime _pollBlockingNow = DateTime.Now;

        private string[] _portNames;
        /// <summary>
        /// When true, the next pass of Working closes and reopens the port. Working clears it only
        /// after a successful open.
        /// </summary>
        private bool _Restart;

        /// <summary>
        /// Guards the flags, timers and port settings that both the UI thread and the worker touch.
        /// </summary>
        private object _lock = new object();
        /// <summary>
        /// Serialises comPort_DataReceived, which runs both from the port's event and from the
        /// worker loop.
        /// </summary>
        private object _readLock = new object();

        public bool StopNow
        {
            get
            {
                lock (_lock)
                {
                    return _bStop;
                }
            }
            set
            {
                lock (_lock)
                {
                    _bStop = value;
                }
            }
        }

        public bool MsgDebugInfo
        {
            get
            {
                lock (_lock)
                {
                    return _bMsgDebugInfo;
                }
            }
            set
            {
                lock (_lock)
                {
                    _bMsgDebugInfo = value;
                }
            }
        }

        public bool DebugInfo
        {
            get
            {
                lock (_lock)
                {
                    return _bDebugInfo;
                }
            }
            set
            {
                lock (_lock)
                {
                    _bDebugInfo = value;
                }
            }
        }

        /// <summary>
        /// Both speed setters also restart the silence window, so switching speed cannot cause an
        /// immediate expiry from time already spent.
        /// </summary>
        public void TrafficTimerFast()
        {
            lock (_lock)
            {
                _iTrafficTimerMS = _iBasicTrafficTimerMS;
                _pollTrafficStart = DateTime.Now;
            }
        }

        public void TrafficTimerSlow()
        {
            lock (_lock)
            {
                _iTrafficTimerMS = _iBasicTrafficTimerMS * 5;
                _pollTrafficStart = DateTime.Now;
            }
        }

        private void Traffic_TimerReset()
        {
            lock (_lock)
            {
                _pollTrafficStart = DateTime.Now;
            }
        }


        /// <summary>
        /// Returns true once more than _iTrafficTimerMS ms have passed since the last reset, and
        /// restarts the window at that moment, so each expiry is reported once. The test is strict:
        /// with a 2000 ms limit, exactly 2000 ms elapsed still returns false.
        /// </summary>
        private bool Traffic_TimerExpired()
        {
            lock (_lock)
            {
                _pollTrafficNow = DateTime.Now;
                TimeSpan ts = _pollTrafficNow - _pollTrafficStart;
                int diff = (int)ts.TotalMilliseconds;
                if (diff > _iTrafficTimerMS)
                {
                    _pollTrafficStart = DateTime.Now;
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private void Blocking_TimerReset()
        {
            lock (_lock)
            {
                _pollBlockingStart = DateTime.Now;
                _bBlockingExpired = false;
            }
        }

        private bool _bBlockingExpired = false;
        /// <summary>
        /// Unlike the traffic timer, this one latches. Once past _iBlockingTimerMS it keeps
        /// returning true without reading the clock until Blocking_TimerReset clears the latch.
        /// </summary>
        private bool Blocking_TimerExpired()
        {
            lock (_lock)
            {
                if (_bBlockingExpired == true)
                {
                    return _bBlockingExpired;
                }
                _pollBlockingNow = DateTime.Now;
                TimeSpan ts = _pollBlockingNow - _pollBlockingStart;
                int diff = (int)ts.TotalMilliseconds;
                if (diff > _iBlockingTimerMS)
                {
                    _bBlockingExpired = true;
                }
                return _bBlockingExpired;
            }
        }



        /// <summary>
        /// Only stores settings and wires up the DataReceived handler; the port is neither named
        /// nor opened here. The port name and candidate list come from AllCommPorts, and any
        /// failure is reported through PostResults instead of being thrown.
        /// </summary>
        public CommThread(Main caller, Message msg,
            string baud, string par, string sBits, string dBits, int timeout)
        {
            try
            {
                _baudRate = baud;
                _parity = par;
                _stopBits = sBits;
                _dataBits = dBits;

                _comPort = new SerialPort();
                _comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);

                _caller = caller;
                _msg = msg;

                _iTrafficTimerMS = timeout;
                _iBasicTrafficTimerMS = timeout;
                PostResults("Success : CommThread ready");
            }
            catch (Exception ex)
            {
                PostResults("Error : CommThread exception");
                PostResults(ex.Message);
            }
        }

        /// <summary>
        /// DumpPorts enumerates the list set by AllCommPorts, so that call has to come first; if
        /// anything here throws, the catch returns false and no worker thread is started. Setting
        /// the restart flag before the thread starts makes the first pass of Working open the port.
        /// </summary>
        public bool StartRunning()
        {
            bool bRet = false;
            try
            {
                // list the available port names
                DumpPorts();

                // restart just in case
                RestartPort(true);  // will set up the port as it opens

                _t = new Thread(Running);
                _t.Start();

                bRet = true;
                if (_bDebugInfo == true)
                {
                    PostResults("Success : starting the Comm thread");
                }
            }
            catch (Exception ex)
            {
                PostResults("ERROR : exception in starting the Comm thread");
                PostResults(ex.Message);
            }
            return bRet;
        }

        //
        // Main running thread now
        //
        private void Running()
        {
            if (_bDebugInfo == true)
            {
                PostResults("Starting CommThread now");
            }

            // StopNow is read under _lock on every pass; once it turns true the current pass
            // finishes and the worker closes the port itself.
            while (!StopNow)
            {
                Working();
                Thread.Sleep(_SLEEPTIME);
            }
            _comPort.Close();
        }
        /// <summary>
        /// One pass of the worker. An expired traffic timer, a closed port, or a throw from
        /// OpenPort or WriteData all end in the catch. That catch marks comms down, moves to the
        /// next port and blocks this thread for 5 seconds.
        /// </summary>
        private void Working()
        {
            try
            {
                // Check for restart required (holding Stop)
                if (RestartPort() == true)
                {
                    PostResults("Restarting...");
                    ClosePort();
                    // OpenPort either returns true or throws. On failure the restart flag stays
                    // set, and the catch below moves on to another port.
                    if (OpenPort() == true)
                    {
                        RestartPort(false);
                        Traffic_TimerReset();   // here's the kick off for the activity
                        Blocking_TimerReset();
                    }
                }

                //
                // Port is open, do your thing
                //
                if (_comPort.IsOpen)
                {
                    _msg.CommReady(true);

                    // Session is now open, check blocking timer
                    if (Blocking_TimerExpired() == true)
                    {
                        WriteData();
                    }
                    else
                    {
                        // During the first 1000 ms after an open, anything queued is cleared on
                        // every pass instead of being sent.
                        _msg.ClearOutBuffer();
                    }

                    // Mono never raises DataReceived: take the waiting bytes here too
                    if (_comPort.BytesToRead > 0)
                    {
                        // Passing null for the event args works because the handler never reads
                        // them; _readLock keeps this call and a real event from reading at the
                        // same time.
                        comPort_DataReceived(_comPort, null);
                    }

                    // Update any received messages
                    _msg.RX_Process();

                    // Are we dead?
                    if (Traffic_TimerExpired() == true)
                    {
                        // Each arrival of data resets the traffic timer, so this fires only after
                        // a full window with no bytes received.
                        throw new Exception("Traffic timer expired");
                    }
                }
                else
                {
                    _msg.ClearOutBuffer();      // so po need for anymore processing
                    _msg.CommReady(false);
                    // A port that has closed on its own is sent through the same recovery path as
                    // any other failure.
                    throw new Exception("CommPort " + GetPortValue() + " no longer open");
                }
            }
            catch (Exception oEx)
            {
                PostResults(oEx.Message);
                PostResults("CommPort " + GetPortValue() + " threw an exception - closing");
                _msg.ClearOutBuffer();
                _msg.CommReady(false);
                // Picks the next port name and sets the restart flag, so the first pass after the
                // sleep reopens on that port.
                TryNextCommPort();

                // Blocks the worker for 5 seconds, so StopNow is not seen during this time.
                // TrafficTimerFast then restores the base limit and restarts its window.
                Thread.Sleep(5000);
                TrafficTimerFast();
            }
        }

        /// <summary>
        /// Asks the loop to stop, then waits 200 ms plus a Join of up to 100 ms. If the worker is
        /// inside its 5 second recovery sleep, the join times out and this method returns while the
        /// thread is still running.
        /// </summary>
        public void OnShuttingDown()
        {
            // let the main loop know to stop.
            StopNow = true;
            Thread.Sleep(200);
            try
            {
                if (_t != null)
                {
                    _t.Join(100);
                }
            }
            catch (Exception oEx)
            {
                Trace.WriteLine("ERROR : shutdown of CommThread");
                Trace.WriteLine(oEx.Message);
            }
        }

        /// <summary>
        /// Only drops the thread reference; the worker itself keeps running until StopNow is set.
        /// </summary>
        public void OnHardShuttingDown()
        {
            if (_t != null)
            {
                _t = null;
            }
        }

        //
        // THE THREAD SERVICING ROUTINES FOLLOW
        //
        // cross thread routines for posting results
        //
        public delegate void PostResultCallback(string text);
        /// <summary>
        /// When called from the worker, the text is marshalled to the caller's thread with a
        /// "Comm:" prefix; there the re-entered call takes the else branch and hands the text to
        /// Main.PostResults. When called on the caller's thread, the text is posted without a
        /// prefix. Once StopNow is set, calls from other threads are dropped, and any exception
        /// goes to Trace rather than being thrown.
        /// </summary>
        private void PostResults(string s)
        {
            try
            {
                // InvokeRequired required compares the thread ID of the
                // calling thread to the thread ID of the creating thread.
                // If these threads are different, it returns true.
                if (_caller.InvokeRequired)
                {
                    if (StopNow == true)        // for shutdown problems
                    {
                        return;
                    }

                    PostResultCallback d = new PostResultCallback(PostResults);
                    _caller.Invoke(d, new object[] { "Comm:" + s });
                }
                else
                {
                    _caller.PostResults(s);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ERROR : PostResults");
                Trace.WriteLine(ex.Message);
            }
            return;
        }

        public delegate void PostIncomingCallback(string text);
        /// <summary>
        /// Its delegate also targets PostResults, so text from the worker reaches Main as
        /// "INCOMING:" followed by the data, and the "Comm:" prefix is not added. A call on the
        /// caller's thread posts the bare text.
        /// </summary>
        private void PostIncoming(string s)
        {
            try
            {
                // InvokeRequired required compares the thread ID of the
                // calling thread to the thread ID of the creating thread.
                // If these threads are different, it returns true.
                if (_caller.InvokeRequired)
                {
                    if (StopNow == true)        // for shutdown problems
                    {
                        return;
                    }

                    PostIncomingCallback d = new PostIncomingCallback(PostResults);
                    _caller.Invoke(d, new object[] { "INCOMING:" + s });
                }
                else
                {
                    _caller.PostResults(s);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ERROR : PostResults");
                Trace.WriteLine(ex.Message);
            }
            return;
        }

        // Receiving data - this handler is called when the serial port recives data
        private void comPort_DataReceived(
          object sender, SerialDataReceivedEventArgs e)
        {
            // The traffic timer is reset on every call, before reading, even when zero bytes are
            // waiting, in which case an empty array is passed to InBuffer. Errors are only posted,
            // not rethrown, so a failed read does not by itself cause a port switch.
            lock (_readLock)    // the event and the worker loop never read at once
            try
            {
                Traffic_TimerReset();

                int numBytes = _comPort.BytesToRead;        // how many are there
                byte[] data = new byte[numBytes];   // friendlier 
                _comPort.Read(data, 0, numBytes);   // get them
                _msg.InBuffer(data);                // save the read bytes

                if (_bDebugInfo == true)
                {
                    string s = SupportFuncs.ByteToHex(data);

                    PostIncoming(s);
                }
            }
            catch (Exception ex)
            {
                PostResults("ERROR : Recieving data failed");
                PostResults(ex.Message);
            }
        }

        // this is called when trying to send bytes
        public void WriteData()
        {
            // The one-byte array is only a placeholder: OutBuffer fills data through ref and
            // returns a count. Nothing is written unless Message reports ReadyToSend and that
            // count is above zero.
            byte[] data = new byte[1];
            try
            {
                if ((_msg.ReadyToSend() == true) && (_msg.OutBuffer(ref data) > 0))
                {
                    // there's not much error checking we can do here as the RS232 protocol
                    // does not allow for returning any I/O error...
                    for (int i = 0; i < data.Length; i++)
                    {
                        // Each byte goes out in its own Write call. A failure partway leaves the
                        // earlier bytes sent and, through the catch, the rest of the out buffer
                        // cleared.
                        _comPort.Write(data, i, 1);
                    }

                    if (_bDebugInfo == true)
                    {
                        string s = "OUTGOING:";
                        s += SupportFuncs.ByteToHex(data);
                    }
                }
            }
            catch (Exception ex)
            {
                // The rethrow reaches the catch in Working, which drops this port and moves to the
                // next one.
                _msg.ClearOutBuffer();  // so no more chances
                                        // just throe up and let the main loop close everything
                throw new Exception("ERROR : Recieving data failed, " + ex.Message);
            }
        }

        // port open/close

        private bool OpenPort()
        {

            // Applies the stored settings to the port and opens it. Any failure, including
            // non-numeric baud or data-bits text making Int32.Parse throw, is rethrown with the
            // port name attached, so the method either returns true or throws.
            string s = "";
            try
            {
                //
                // open up the port
                //
                // get rid of anything hanging
                _msg.ClearOutBuffer();

                if (_bDebugInfo == true)
                {
                    PostResults("Trying to open=> " + _portName);
                }
                if (_comPort.IsOpen)
                {
                    _comPort.Close();
                }

                _comPort.BaudRate = Int32.Parse(_baudRate);
                _comPort.DataBits = Int32.Parse(_dataBits);
                _comPort.PortName = _portName;
                _comPort.Parity = ParityBitDecode();
                _comPort.StopBits = StopBitsDecode();
                _comPort.Open();

                if (_bDebugInfo == true)
                {
                    s = "SUCCESS: Port opened at =>" + _portName + System.Environment.NewLine;
                    s += "BAUD:" + _baudRate + System.Environment.NewLine;
                    s += "Now searching for unit with version requests...";
                    PostResults(s);
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("ERROR: failed opening port =>" + _portName + ", " + ex.Message);
            }
        }

        /// <summary>
        /// Maps "0", "1" and "2" to StopBits; any other text, including "1.5", falls back to None.
        /// </summary>
        private StopBits StopBitsDecode()
        {
            if (_stopBits == "0")
            {
                return StopBits.None;
            }
            else if (_stopBits == "1")
            {
                return StopBits.One;
            }
            else if (_stopBits == "2")
            {
                return StopBits.Two;
            }
            else
                return StopBits.None;
        }

        /// <summary>
        /// Matches only the upper-case words NONE, ODD and EVEN; anything else, such as "none" or
        /// "MARK", falls back to Even.
        /// </summary>
        private Parity ParityBitDecode()
        {
            if (_parity == "NONE")
            {
                return Parity.None;
            }
            else if (_parity == "ODD")
            {
                return Parity.Odd;
            }
            else if (_parity == "EVEN")
            {
                return Parity.Even;
            }
            else
                return Parity.Even;
        }

        /// <summary>
        /// Errors here are only posted, so a failed close never stops the reopen that follows in
        /// Working.
        /// </summary>
        private void ClosePort()
        {
            try
            {
                if (_comPort.IsOpen)
                {
                    _comPort.Close();
                }
                _msg.ClearOutBuffer();
            }
            catch (Exception ex)
            {
                PostResults("ERROR: Closing port error =>" + ex.Message);
            }

        }

        //
        // binders etc.
        //
        public void SetParityValue(string str)
        {
            // New settings from these setters take effect only the next time OpenPort runs, that
            // is, after RestartPort(true) or a port switch.
            lock (_lock)
            {
                _parity = str;
            }
        }

        public void SetStopBitValue(string str)
        {
            lock (_lock)
            {
                _stopBits = str;
            }
        }
        public void SetDataBitValue(string str)
        {
            lock (_lock)
            {
                _dataBits = str;
            }
        }
        public void SetBaudRateValue(string str)
        {
            lock (_lock)
            {
                _baudRate = str;
            }
        }

        public void SetPortValue(string str)
        {
            lock (_lock)
            {
                _portName = str;
            }
        }

        public string GetPortValue()
        {
            lock (_lock)
            {
                return _portName;
            }
        }

        public void RestartPort(bool setting)
        {
            // The worker reads this flag in Working and clears it after a successful open. Setting
            // it from another thread makes the next loop pass reopen the port.
            lock (_lock)
            {
                _Restart = setting;
            }
        }

        public bool RestartPort()
        {
            lock (_lock)
            {
                return _Restart;
            }
        }

        //
        // Comm Ports
        //
        public void AllCommPorts(string[] ports, string port)
        {
            // Sets the candidate list and the current name together, so TryNextCommPort, which
            // reads both under the same lock, sees them as one pair.
            lock (_lock)
            {
                _portNames = ports;
                _portName = port;
            }
        }
        /// <summary>
        /// Moves _portName to the entry after the current one and sets the restart flag. cntr
        /// counts entries up to and including the match, so it ends as the index of the next one:
        /// with [COM1, COM2, COM3] and COM2 current, cntr is 2 and COM3 is chosen. If the current
        /// name is last or missing, cntr equals the length, so the list is refreshed from
        /// SupportFuncs.CommPorts and index 0 is used. With an empty list the name is left
        /// unchanged, but the restart flag is already set, so the same port is retried.
        /// </summary>
        public void TryNextCommPort()
        {
            // shutdown com for a while
            // restart on next timer roll
            Traffic_TimerReset();
            RestartPort(true);

            int cntr;
            lock (_lock)
            {
                //
                // catch for no comm ports, go back to the beginning
                //
                cntr = 0;
                if (_portNames.GetLength(0) == 0)
                {
                    return;
                }

                //
                // look for the one we're using, go to the next one, repeat if needed
                //
                foreach (string s in _portNames)
                {
                    cntr++;
                    if (_portName == s)
                    {
                        break;
                    }
                }

                // catches problems for at the end of the list
                if (cntr >= _portNames.GetLength(0))
                {
                    cntr = 0;
                    _portNames = SupportFuncs.CommPorts;
                    if (_portNames.GetLength(0) == 0)
                    {
                        return;
                    }
                }
                _portName = _portNames[cntr];
            }
        }

        private void DumpPorts()
        {
            // Posts the candidate list as one line with a trailing comma inside the brackets, for
            // example PORTS AVAILABLE=>[COM1,COM2,].
            string s = "PORTS AVAILABLE=>[";
            foreach (string str in _portNames)
            {
                s += str + ",";
            }

            s += "]";
            PostResults(s);
        }


    }  // end of class
} // end of namespace
