/*
 * Frames, queues, resends and decodes an ASCII command protocol over a serial link. Each frame is
 * '<', a one-byte header, then either optional comma-separated ASCII fields or 200 raw bytes for a
 * waveform, then '>', an additive checksum byte and a carriage return. TX_* methods build
 * payloads, EncodeData wraps them and InsertIntoOutBuffer queues them; a sender polls ReadyToSend
 * and OutBuffer, which allow one unanswered command at a time and resend it once after the
 * configured retry time. Received bytes are appended with InBuffer, and each RX_Process call cuts
 * at most one complete frame and decodes it; a successful decode releases the outstanding command.
 * Results and errors reach the owning Main object through PostMsg* methods that re-post themselves
 * with BeginInvoke when called off its thread.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace BeldaZa.Support
{
    /// <summary>
    /// Holds all protocol state for one link. The owning Main must supply _Config.RetryTime,
    /// InvokeRequired, BeginInvoke and the PostMsg* receivers called below.
    /// </summary>
    public class Message
    {
        /// <summary>
        /// States of RX_ExtractMsg's scan, visited in declared order for a good frame. Each state
        /// acts at the position reached after the previous state's step, so VerifyCheckSum runs at
        /// the checksum byte's index and FindTermChar at the carriage return's.
        /// </summary>
        enum ParseState
        {
            FindStartChar = 0,
            FindCommandChar,
            FindEndChar,
            VerifyCheckSum,
            FindTermChar,
        }

        // constants

        public const int ERROR_NONE = 0;
        /// <summary>
        /// Codes 1 to 5 are numbers the device itself sends in 'E'/'e' replies, which RX_Error
        /// turns into text through LookupError; codes from 200 up name conditions detected on this
        /// side and passed to CommError.
        /// </summary>
        public const int ERROR_DEVICE_BAD_CHKSUM = 1;
        public const int ERROR_DEVICE_BAD_FRAME = 2;
        public const int ERROR_DEVICE_UNKNOWN_CMD = 3;
        public const int ERROR_DEVICE_OUT_OF_RANGE = 4;
        public const int ERROR_DEVICE_VALUE = 5;
        public const int ERROR_NO_REPLY_TIMEOUT = 200;
        public const int ERROR_UNKNOWN_CMD = 201;
        public const int ERROR_CHECKSUM_FAILED = 202;
        public const int ERROR_RESENDING = 203;
        public const int ERROR_FAILED_DECODE_INT = 210;
        public const int ERROR_FAILED_DECODE_INTS = 211;
        public const int ERROR_FAILED_DECODE_OK = 212;
        public const int ERROR_FAILED_DECODE_STRING = 213;
        public const int ERROR_FAILED_DECODE_DOUBLE = 214;

        /// <summary>
        /// Header bytes: the first payload byte of every frame in both directions. RX_DecodeMsg
        /// chooses a decoder from the same constants the TX_* methods send.
        /// </summary>
        public const byte HEADER_v = (byte)'v';
        public const byte HEADER_W = (byte)'W';
        public const byte HEADER_D = (byte)'D';
        public const byte HEADER_d = (byte)'d';
        public const byte HEADER_R = (byte)'R';
        public const byte HEADER_P = (byte)'P';
        public const byte HEADER_p = (byte)'p';
        public const byte HEADER_B = (byte)'B';
        public const byte HEADER_C = (byte)'C';
        public const byte HEADER_c = (byte)'c';
        public const byte HEADER_S = (byte)'S';
        public const byte HEADER_s = (byte)'s';
        public const byte HEADER_Z = (byte)'Z';
        public const byte HEADER_z = (byte)'z';
        public const byte HEADER_U = (byte)'U';
        public const byte HEADER_T = (byte)'T';
        public const byte HEADER_E = (byte)'E';
        public const byte HEADER_F = (byte)'F';
        public const byte HEADER_G = (byte)'G';
        public const byte HEADER_e = (byte)'e';
        public const byte HEADER_N = (byte)'N';
        public const byte HEADER_X = (byte)'X';
        public const byte HEADER_H = (byte)'H';
        public const byte HEADER_h = (byte)'h';
        public const byte HEADER_L = (byte)'L';
        public const byte HEADER_l = (byte)'l';
        public const byte HEADER_M = (byte)'M';

        /// <summary>
        /// Frame delimiters: STARTCHAR and FINISHCHAR enclose the payload, then come one checksum
        /// byte and TERMCHAR (carriage return). Example: a version request is 3C 76 3E F0 0D, where
        /// F0 = 0x3C + 0x76 + 0x3E.
        /// </summary>
        public const byte STARTCHAR = (byte)'<';
        public const byte FINISHCHAR = (byte)'>';
        public const byte TERMCHAR = 0x0D;

        /// <summary>
        /// ERRORSTR is the fallback text when a string can't be read or an error code is unknown.
        /// OK_STR is the acknowledgement that follows the header, so a plain acknowledgement
        /// payload is exactly four bytes, e.g. "R_OK".
        /// </summary>
        public const string ERRORSTR = "???";
        public const string OK_STR = "_OK";

        /// <summary>
        /// SEQ_MAX_CNT is the number of on/off flags in a series ('Z'/'z'). SEQ_CH_CNT is the
        /// channels per sequence, each with an on and an off time. WAVE_POINTS is the 16-bit
        /// samples in a waveform reply, i.e. 200 raw payload bytes.
        /// </summary>
        public const int SEQ_MAX_CNT = 25;
        public const int TTLSEQ_MAX_CNT = 1;
        public const int SEQ_CH_CNT = 8;
        public const int WAVE_POINTS = 100;
  
        // class variables

        protected byte _LastSentCmd;
        /// <summary>
        /// Set by ReadyToSend on the first timeout so the next OutBuffer call returns _LastSentData
        /// again. A second timeout while it is still set ends in ERROR_NO_REPLY_TIMEOUT.
        /// </summary>
        protected bool _bResendData;
        /// <summary>
        /// When OutBuffer last handed out a frame; ResendTimerExpired measures elapsed time from
        /// here.
        /// </summary>
        protected DateTime _LastSentTime;
        /// <summary>
        /// The last frame dequeued from _out, kept so it can be handed out once more on a resend.
        /// </summary>
        protected byte[] _LastSentData;
        /// <summary>
        /// Milliseconds to wait for a reply before resending or giving up, taken from
        /// caller._Config.RetryTime; stays -1 if the constructor fails before reading it.
        /// </summary>
        private int _waitForResponseMSTimeout = -1;
        /// <summary>
        /// Gate for RX_Process: until CommReady(true) is called, received bytes only pile up in
        /// _in.
        /// </summary>
        protected bool _bCommReady;

        /// <summary>
        /// Owner that receives every result and error and supplies the retry time.
        /// </summary>
        protected Main _caller;

        /// <summary>
        /// Debug switches: when set, outgoing frames or incoming payloads are echoed to the results
        /// output.
        /// </summary>
        protected bool _bOutDebugInfo;
        protected bool _bInDebugInfo;

        /// <summary>
        /// True while a waveform reply is arriving; ReadyToSend refuses to send while it is set.
        /// </summary>
        protected bool _bTuneWait;

        //-------------------------------------------

        protected object _lock = new object();
        protected object _tunelock = new object();
        protected object _errlock = new object();

        /// <summary>
        /// _in holds raw received bytes until a whole frame is cut from its front. _out holds
        /// encoded frames waiting for OutBuffer. _parsed holds extracted payloads (header plus
        /// data, no framing) waiting for RX_DecodeMsg.
        /// </summary>
        protected Queue<byte> _in = new Queue<byte>();
        protected Queue<byte[]> _out = new Queue<byte[]>();
        protected Queue<byte[]> _parsed = new Queue<byte[]>();

        /// <summary>
        /// Delegate types matching each PostMsg* method, so that method can re-post itself through
        /// _caller.BeginInvoke with the same arguments.
        /// </summary>
        public delegate void PostMsgBoolCallback(bool bOk, char type);
        public delegate void PostMsgBoolIntCallback(bool bOk, int value, char type);
        public delegate void PostMsgCalDataCallback(int offset, double gain);
        public delegate void PostMsgDoubleCallback(double value, char type);
        public delegate void PostMsgFatalErrorCallback(string errstr);
        public delegate void PostMsgGetSequenceCallback(int seqnum, int reps, int cycleTime, int[] Ontime, int[] Offtime);
        public delegate void PostMsgGetSeriesCallback(bool[] seqs);
        public delegate void PostMsgIntCallback(int value, char type);
        public delegate void PostMsgNonFatalErrorCallback(string errstr);
        public delegate void PostMsgResultCallback(string text);
        public delegate void PostMsgSeqUpdateCallback(int seq, int rep);
        public delegate void PostMsgStringCallback(string msg, char type);
        public delegate void PostMsgWaveformCallback(int[] data);

        /// <summary>
        /// Reads the retry time and clears TuneWait. Any exception, including one from a null
        /// caller, is caught here and reported through PostMsgResults, which catches its own
        /// failures in turn.
        /// </summary>
        public Message(Main caller)
        {
            try
            {
                _waitForResponseMSTimeout = caller._Config.RetryTime;
                _caller = caller;

                PostMsgResults("Success : Message ready");

                TuneWait(false);
            }
            catch (Exception ex)
            {
                PostMsgResults("Error : Message exception");
                PostMsgResults(ex.Message);
            }
        }

        /// <summary>
        /// When input debugging is on, posts the bytes as an uppercase hex dump prefixed "IN:";
        /// bytes 3C 76 give "IN:3C76".
        /// </summary>
        void DebugStrIn(byte[] data)
        {
            if (_bInDebugInfo)
            {
                StringBuilder sb = new StringBuilder(data.Length * 2);

                foreach (byte b in data)
                {
                    sb.AppendFormat("{0:x2}", b);
                }


                PostMsgResults("IN:" + sb.ToString().ToUpper());
            }
        }

        //--------------------------------------------------
        // Thread method
        //--------------------------------------------------

        public bool TuneWait()
        {
            // Read under _tunelock so the parser, which sets it while holding _lock, and the
            // sending side see the same value.
            lock (_tunelock)
            {
                return _bTuneWait;
            }
        }
        /// <summary>
        /// Set to true by RX_ExtractMsg when it meets a 'W' header. Cleared by RX_DecodeMsg after
        /// the 'W' payload, by the constructor and by ReadyToSend's give-up branch.
        /// </summary>
        public void TuneWait(bool setting)
        {
            lock (_tunelock)
            {
                _bTuneWait = setting;
            }
        }

        /// <summary>
        /// Polled by RX_Process on every call; nothing is parsed while it returns false.
        /// </summary>
        public bool CommReady()
        {
            lock (_lock)
            {
                return _bCommReady;
            }
        }
        public void CommReady(bool setting)
        {
            lock (_lock)
            {
                _bCommReady = setting;
            }
        }

        /// <summary>
        /// Counts everything still in _in, including partial frames and any bytes before the next
        /// '&lt;'.
        /// </summary>
        public int InBufferCount()
        {
            lock (_lock)
            {
                return _in.Count;
            }
        }
        /// <summary>
        /// Appends received bytes in arrival order. A chunk may end anywhere inside a frame,
        /// because RX_ExtractMsg stops and waits when a frame's tail is missing.
        /// </summary>
        public void InBuffer(byte[] data)
        {
            lock (_lock)
            {
                foreach (byte b in data)
                {
                    _in.Enqueue(b);
                }
            }
        }
        /// <summary>
        /// Hands the sender the next frame to write and returns its length, or 0 when the queue is
        /// empty. On a resend it returns _LastSentData again and leaves _bResendData set, so
        /// ReadyToSend can tell a second timeout from the first. It does not itself check whether a
        /// reply is still outstanding; ReadyToSend is that gate.
        /// </summary>
        public int OutBuffer(ref byte[] data)
        {
            lock (_lock)
            {
                // Resend path, armed by ReadyToSend after the first timeout; the retry timer
                // restarts so the second wait is a full period.
                if (_bResendData)
                {
                    data = _LastSentData;

                    ResendTimerReset();
                    // Byte 1 is the header because byte 0 of every frame built by EncodeData is
                    // STARTCHAR.
                    _LastSentCmd = data[1];

                    System.Diagnostics.Trace.WriteLine("msg-resending");
                }
                else
                {
                    // With nothing outstanding, an empty queue returns 0 and leaves _LastSentCmd
                    // at 0, so ReadyToSend stays open.
                    _LastSentCmd = 0;
                    _bResendData = false;

                    if (_out.Count == 0)
                        return 0;

                    data = _out.Dequeue();
                    // Marks this header as awaiting a reply and keeps the frame for a possible
                    // resend; the timer starts now.
                    _LastSentCmd = data[1];
                    _LastSentData = data;

                    ResendTimerReset();
                }
            }

            // For a frame built by EncodeData this is the payload length plus four.
            return data.GetLength(0);
        }

        /// <summary>
        /// Queues the given bytes unchanged; nothing here adds framing or a checksum.
        /// </summary>
        public void TXTestingOnly_DangerousCallAvoidThis(byte[] data)
        {
            InsertIntoOutBuffer(data);
        }
        /// <summary>
        /// Each TX_* method calls this after EncodeData, so frames queue in the order the commands
        /// were issued.
        /// </summary>
        protected void InsertIntoOutBuffer(byte[] data)
        {
            lock (_lock)
            {
                _out.Enqueue(data);
            }
        }
        /// <summary>
        /// Drops frames not yet handed out. A frame already awaiting a reply and its resend state
        /// are left as they are.
        /// </summary>
        public void ClearOutBuffer()
        {
            lock (_lock)
            {
                _out.Clear();
            }
        }

        /// <summary>
        /// Decides whether the sender may call OutBuffer now and drives the retry. With no command
        /// outstanding it returns true. On the first expiry it arms a resend and returns true; on
        /// the second it abandons the command, clears the state and raises ERROR_NO_REPLY_TIMEOUT.
        /// Example with RetryTime 500: a frame sent at t=0 with no reply is resent soon after t=500
        /// and abandoned soon after t=1000, because OutBuffer restarts the timer on the resend.
        /// </summary>
        public bool ReadyToSend()
        {
            bool bOKtoSend = false;

            // While a waveform is arriving nothing is sent and no timeout is acted on. The timer
            // keeps running, so an expiry may be seen as soon as this clears.
            if (TuneWait())
                return false;

            lock (_lock)
            {
                if (_LastSentCmd == 0)
                {
                    bOKtoSend = true;
                }
                else if (ResendTimerExpired() == true && _bResendData == false)
                {
                    _bResendData = true;
                    bOKtoSend = true;
                }
                else if (ResendTimerExpired() == true && _bResendData == true)
                {
                    // Second expiry: the command is dropped and its frame is not queued again.
                    _bResendData = false;
                    _LastSentCmd = 0;
                    bOKtoSend = false;
                    TuneWait(false);

                    System.Diagnostics.Trace.WriteLine("msg-failed");
                    // CommError reports through PostMsgFatalError.
                    CommError(ERROR_NO_REPLY_TIMEOUT);
                }
                else
                {
                    bOKtoSend = false;
                }
            }

            return bOKtoSend;
        }

        /// <summary>
        /// Cuts at most one complete frame from _in and decodes it. Both steps run under _lock, so
        /// InBuffer and OutBuffer wait until the frame is handled; call it repeatedly to drain
        /// several frames. buf receives the extracted payload, but only _parsed is used afterwards.
        /// </summary>
        public void RX_Process()
        {
            byte[] buf = new byte[1];

            if (!CommReady())
                return;

            lock (_lock)
            {
                // RX_ExtractMsg reads and dequeues _in directly, so _lock must be held around it.
                if (RX_ExtractMsg(ref buf))
                {
                    if (_parsed.Count > 0)
                        RX_DecodeMsg();
                }
            }
        }
        /// <summary>
        /// Scans a snapshot of _in for the first complete frame after the first '&lt;', stopping
        /// early when the frame's tail hasn't arrived yet. On success it dequeues the leading
        /// bytes, payload and tail from _in and queues the payload to _parsed, returning true.
        /// Bytes before a '&lt;' leave _in only together with a completed frame, and a checksum
        /// mismatch empties _in. Example: 3C 76 31 3E 21 0D gives startPos 0, endPos 5 and payload
        /// "v1".
        /// </summary>
        protected bool RX_ExtractMsg(ref byte[] msg)
        {
            ParseState state = ParseState.FindStartChar;
            bool keepCheckingInBuffer = true;
            byte[] inBuffer;
            int inBufferPos = 0;
            bool bDecodedSomething = false;
            int startPos = -1;
            int endPos = -1;
            byte cmd = 0x00;
            bool bChecksumFailed = false;
            bool bWaveform = false;

            // copy _in to inBuffer so that we can remove entries from the queue when necessary
            // so that the queue doesn't get too bloated.
            inBuffer = new byte[_in.Count];
            // The snapshot lets the scan index freely; _in itself changes only when a frame
            // completes or a checksum fails.
            _in.CopyTo(inBuffer, 0);

            // Empty input skips the loop and returns false.
            if (inBufferPos == inBuffer.GetLength(0))
            {
                keepCheckingInBuffer = false;
            }

            while (keepCheckingInBuffer)
            {
                switch (state)
                {
                    case ParseState.FindStartChar:
                        {
                            // Bytes before '<' are passed over but stay in _in until a frame after
                            // them completes.
                            if (inBuffer[inBufferPos] == STARTCHAR)
                            {
                                startPos = inBufferPos;

                                state = ParseState.FindCommandChar;
                            }
                        }
                        break;
                    case ParseState.FindCommandChar:
                        {
                            // The byte right after '<' is taken as the header without checks; the
                            // search for '>' starts at the next byte.
                            cmd = inBuffer[inBufferPos];

                            // Waveform payloads are 200 raw bytes that may contain '<', '>' or
                            // 0x0D, so the scan jumps over them instead of searching. It goes on
                            // only when the buffer already reaches the '>' at startPos + 202: with
                            // startPos 0 it needs 203 bytes, the jump lands on index 201 and the
                            // loop increment moves to 202.
                            if (cmd == HEADER_W) // read waveform
                            {
                                if (inBuffer.GetLength(0) >= (startPos + WAVE_POINTS*2) + 1 + 2)
                                {
                                    inBufferPos += (WAVE_POINTS * 2);
                                    state = ParseState.FindEndChar;
                                    bWaveform = true;
                                    // Sending is held off from the first sight of a 'W' header,
                                    // even before its data is complete, until the 'W' payload is
                                    // decoded.
                                    TuneWait(true);
                                }
                                else
                                {
                                    TuneWait(true);
                                    // Incomplete waveform: stop here; the next call rescans from
                                    // the start of _in.
                                    keepCheckingInBuffer = false;
                                }
                            }
                            else
                            {
                                state = ParseState.FindEndChar;
                            }
                        }
                        break;
                    case ParseState.FindEndChar:
                        {
                            // A '>' counts as the end only when a carriage return sits two bytes
                            // later, after the checksum byte. Otherwise the scan continues, so a
                            // '>' inside the data is passed over.
                            if (inBuffer[inBufferPos] == FINISHCHAR)
                            {
                                if (inBufferPos + 2 < inBuffer.GetLength(0))
                                {
                                    if (inBuffer[inBufferPos + 2] == TERMCHAR)
                                    {
                                        endPos = inBufferPos + 2;
                                        state = ParseState.VerifyCheckSum;
                                    }
                                }
                                else
                                {
                                    // The tail can't be checked yet, so give up for now and rescan
                                    // the whole buffer on the next call.
                                    keepCheckingInBuffer = false;
                                }
                            }
                        }
                        break;
                    case ParseState.VerifyCheckSum:
                        {
                            // Waveform frames skip the checksum; every other frame is checked over
                            // the bytes from '<' to '>'.
                            if (bWaveform)
                            {
                                state = ParseState.FindTermChar;
                            }
                            else if (VerifyCheckSum(inBuffer, startPos, endPos))
                            {
                                state = ParseState.FindTermChar;
                            }
                            else
                            {
                                bChecksumFailed = true;
                                // A bad checksum discards every received byte, including any later
                                // frames already buffered; the error is raised after the loop.
                                _in.Clear();
                                keepCheckingInBuffer = false;
                            }
                        }
                        break;
                    case ParseState.FindTermChar:
                        {
                            if (inBuffer[inBufferPos] == TERMCHAR)
                            {
                                int i;

                                // The payload length is endPos - startPos - 3, which leaves out
                                // '<', '>', the checksum and the carriage return at endPos. A
                                // waveform frame with startPos 0 has endPos 204 and yields 201
                                // bytes: the header plus 200 data bytes.
                                msg = new byte[endPos - startPos - 1 - 1 - 2 + 1]; // removes extra chars being start/end/checksum + to fix pos number
                                // The dequeues must mirror the snapshot indices exactly: startPos
                                // + 1 bytes of leading data and '<', then the payload, then three
                                // tail bytes. This relies on nothing having removed bytes from _in
                                // since the snapshot, which holding _lock ensures.
                                for (i = 0; i < startPos + 1; i++)
                                {
                                    _in.Dequeue(); // removes any leading chars and the start char
                                }

                                for (i = 0; i < endPos - startPos - 1 - 1 - 2 + 1; i++)
                                {
                                    msg[i] = _in.Dequeue();
                                }
                                for (i = 0; i < 1 + 1 + 1; i++)
                                {
                                    _in.Dequeue(); // remove special characters end, checksum and term
                                }

                                _parsed.Enqueue(msg);
                                bDecodedSomething = true;
                                // Only one frame is taken per call; further frames wait for the
                                // next RX_Process.
                                keepCheckingInBuffer = false;
                            }

                        }
                        break;
                    default:
                        throw new Exception("bad state");
                }

                // Every state uses exactly one position per pass, apart from the waveform jump.
                inBufferPos++;
                if (inBufferPos == inBuffer.GetLength(0))
                {
                    keepCheckingInBuffer = false;
                }
            }

            if (bChecksumFailed)
                CommError(ERROR_CHECKSUM_FAILED);

            return bDecodedSomething;
        }
        /// <summary>
        /// Takes the oldest payload from _parsed, picks a decoder by its header byte and, on
        /// success, clears the outstanding-command state so ReadyToSend opens again. The header is
        /// not compared with _LastSentCmd, so any reply that decodes, including a 'U' progress
        /// report, releases the wait. A failed decode posts the error text and leaves the command
        /// outstanding, so it is resent or times out.
        /// </summary>
        protected bool RX_DecodeMsg()
        {
            if (_parsed.Count == 0)
                return false;

            byte[] msg = _parsed.Dequeue();
            byte header = msg[0];
            bool bDecoded = false;
            string dbg = "";

            // Hex form of the raw payload, used in the text posted if decoding fails.
            dbg = SupportFuncs.ByteToHex(msg);
            string err = "ERROR: Not decoded [" + dbg + "]";

            switch (header)
            {
                case HEADER_v: // GetVersion
                    {                      
                            bDecoded = RX_String(msg, HEADER_v);
                    }
                break;
                case HEADER_W: // WaveForm
                    {
                            bDecoded = RX_WaveformBinary(msg, HEADER_W);
                            // Sending resumes once the waveform payload has been handled, whether
                            // or not it decoded.
                            TuneWait(false);
                    }
                    break;

                //----------------------

                case HEADER_D: // SetDelay
                    { 
                        bDecoded = RX_Ok(msg, HEADER_D);
                    }
                    break;
                case HEADER_d: // GetDelay
                    {
                        bDecoded = RX_Double(msg, HEADER_d);
                    }
                    break;

                //----------------------

                case HEADER_R: // Run
                    {
                        bDecoded = RX_Ok(msg, HEADER_R);
                    }
                    break;
                case HEADER_B: // CounterBalance
                    {
                        bDecoded = RX_Ok(msg, HEADER_B);
                    }
                    break;

                //----------------------

                case HEADER_F: // Random
                    {
                        bDecoded = RX_Ok(msg, HEADER_F);
                    }
                    break;
                case HEADER_G: // Resume
                    {
                        bDecoded = RX_Ok(msg, HEADER_G);
                    }
                    break;

                //----------------------

                case HEADER_P: // SetPressure
                    {
                        bDecoded = RX_Ok(msg, HEADER_P);
                    }
                    break;
                case HEADER_p: // GetPressure
                    {
                        bDecoded = RX_Double(msg, HEADER_p);
                    }
                    break;

                //----------------------

                case HEADER_C: // SetCalData
                    {
                        bDecoded = RX_Ok(msg, HEADER_C);
                    }
                    break;
                case HEADER_c: // GetCalData
                    {
                        bDecoded = RX_Calibration(msg, HEADER_c);
                    }
                    break;

                //----------------------

                case HEADER_S: // setSequencedata
                    {
                        // The set commands for sequences and TTL sequences are answered with "_OK"
                        // plus a one- or two-digit number, decoded by RX_OkInt.
                        bDecoded = RX_OkInt(msg, HEADER_S);
                    }
                    break;
                case HEADER_s: // getsequencedata
                    {
                        // Sequence and TTL-sequence reads share the 19-field layout decoded by
                        // RX_SeqValues.
                        bDecoded = RX_SeqValues(msg, HEADER_s);
                    }
                    break;

                //----------------------

                case HEADER_Z: // SetSeries
                    {
                        bDecoded = RX_Ok(msg, HEADER_Z);
                    }
                    break;
                case HEADER_z: // GetSeries
                    {
                        bDecoded = RX_SeriesValues(msg, HEADER_z);
                    }
                    break;
               
                //----------------------

                case HEADER_U: // updates
                    {
                        // A 'U' payload is either a plain acknowledgement or a sequence/repetition
                        // report; RX_SeqUpdateOkOrValues tells them apart.
                        bDecoded = RX_SeqUpdateOkOrValues(msg, HEADER_U);
                    }
                    break;
                case HEADER_T: // tune
                    {
                        bDecoded = RX_Ok(msg, HEADER_T);
                    }
                    break;

                //----------------------

                case HEADER_E: // SetError
                    {
                        // Both error headers carry a numeric code that RX_Error turns into text
                        // through LookupError.
                        bDecoded = RX_Error(msg, HEADER_E);
                    }
                    break;
                case HEADER_e: // GetError
                    {
                        bDecoded = RX_Error(msg, HEADER_e);
                    }
                    break;

                //----------------------

                case HEADER_X: // Stop
                    {
                        bDecoded = RX_Ok(msg, HEADER_X);
                    }
                    break;
                
                //----------------------

                case HEADER_N: // SerialNumber
                    {
                        bDecoded = RX_Ok(msg, HEADER_N);
                    }
                    break;

                //----------------------

                case HEADER_H: // set hw trigger
                    {
                        bDecoded = RX_Ok(msg, HEADER_H);
                    }
                    break;
                case HEADER_h: // get hw trigger
                    { 
                        bDecoded = RX_Int(msg, HEADER_h);
                    }
                    break;
                
                //----------------------

                case HEADER_L: // set ttl
                    {
                        bDecoded = RX_OkInt(msg, HEADER_L);
                    }
                    break;
                case HEADER_l:
                    {
                        bDecoded = RX_SeqValues(msg, HEADER_l);
                    }
                    break;

                // ------

                case HEADER_M: // run ttl sequence
                    {
                        bDecoded = RX_Ok(msg, HEADER_M);
                    }
                    break;
               
                default:
                    // Unknown header: the generic text is replaced and a fatal error raised, and
                    // the outstanding command stays as it is.
                    err = "ERROR: Bad Header [" + dbg + "]";
                    CommError(ERROR_UNKNOWN_CMD);
                    break;
            }

            if (bDecoded)
            {
                // A decoded reply frees the single-command slot and cancels any pending resend.
                _LastSentCmd = 0;
                _bResendData = false;

                if (_bInDebugInfo)
                {
                    dbg = Encoding.ASCII.GetString(msg);
                    PostMsgResults(dbg);
                }
            }
            else
            {
                PostMsgResults(err);  
            }

            return bDecoded;
        }

        /// <summary>
        /// Returns the payload bytes after the header as ASCII, or ERRORSTR for a header-only
        /// payload; "v1.2" gives "1.2".
        /// </summary>
        protected string RX_Generic_Str(byte[] msg)
        {
            string str = ERRORSTR;
            int len = msg.GetLength(0);

            try
            {
                if (len > 1)
                {
                    str = Encoding.ASCII.GetString(msg, 1, len - 1);
                }
            }
            catch (Exception)
            {
                CommError(ERROR_FAILED_DECODE_STRING);
            }

            return str;
        }
        /// <summary>
        /// Parses everything after the header as one integer, returning -1 on failure, so a value
        /// of -1 from the device looks the same as a failure. A header-only payload becomes "???",
        /// which fails to parse, so it also returns -1 and raises ERROR_FAILED_DECODE_INT.
        /// </summary>
        protected int RX_Generic_Int(byte[] msg)
        {
            int res = -1;

            try
            {
                string str = RX_Generic_Str(msg);
                res = Convert.ToInt32(str);
            }
            catch (Exception e)
            {
                res = -1;
                PostMsgResults(e.Message); 
                CommError(ERROR_FAILED_DECODE_INT);
            }
            return res;
        }
        /// <summary>
        /// Like RX_Generic_Int but parsed with en-US culture, so '.' is the decimal separator
        /// whatever the machine's regional settings; "p12.5" gives 12.5.
        /// </summary>
        protected double RX_Generic_Double(byte[] msg)
        {
            double res = -1;
            var ci = new System.Globalization.CultureInfo("en-US");
            string str = "";

            try
            {
                str = RX_Generic_Str(msg);
                res = Convert.ToDouble(str, ci);
            }
            catch (Exception e)
            {
                res = -1;
                PostMsgResults(e.Message); 
                CommError(ERROR_FAILED_DECODE_DOUBLE);
            }
            return res;
        }

        /// <summary>
        /// Reads the integer field from pos up to the next comma or the end of the payload and
        /// moves pos just past that comma. Example: "s3,10" with pos 1 returns 3 and sets pos to 3;
        /// the next call returns 10 and sets pos to 6, one past the end, so a further call fails
        /// the len &lt;= pos check. On failure it returns -1, raises ERROR_FAILED_DECODE_INTS and
        /// leaves pos unchanged.
        /// </summary>
        protected int RX_Generic_IntCommas(byte[] msg, ref int pos)
        {
            int res = -1;
            byte[] substr;
            int msgLength = msg.GetLength(0);
            int len = msgLength;
            string strInt = ERRORSTR;

            if (len <= pos)
            {
                CommError(ERROR_FAILED_DECODE_INTS);
                return res;
            }

            try
            {
                for (int i = pos; i < msgLength; i++)
                {
                    if (msg[i] == Convert.ToByte(','))
                    {
                        len = i;
                        break;
                    }
                }

                // Two adjacent commas give an empty field, and Convert.ToInt32 rejects the empty
                // string.
                substr = new byte[len - pos];
                for (int i = 0; i < len - pos; i++)
                {
                    substr[i] = msg[i + pos];
                }

                strInt = Encoding.ASCII.GetString(substr);
                res = Convert.ToInt32(strInt);

                pos = len + 1;//,=1 crtl 
            }
            catch (Exception e)
            {
                res = -1;
                PostMsgResults(e.Message); 
                CommError(ERROR_FAILED_DECODE_INTS);
            }

            return res;
        }
        /// <summary>
        /// Same field walk as RX_Generic_IntCommas, but parses the field as an en-US double;
        /// "c12,1.25" read from pos 4 returns 1.25.
        /// </summary>
        protected double RX_Generic_DoubleCommas(byte[] msg, ref int pos)
        {
            double res = -1;
            byte[] substr;
            int msgLength = msg.GetLength(0);
            int len = msgLength;
            string str = ERRORSTR;
            var ci = new System.Globalization.CultureInfo("en-US");

            if (len <= pos)
            {
                PostMsgResults("Out of data");
                CommError(ERROR_FAILED_DECODE_DOUBLE);
                return res;
            }

            try
            {
                for (int i = pos; i < msgLength; i++)
                {
                    if (msg[i] == Convert.ToByte(','))
                    {
                        len = i;
                        break;
                    }
                }

                substr = new byte[len - pos];
                for (int i = 0; i < len - pos; i++)
                {
                    substr[i] = msg[i + pos];
                }

                str = Encoding.ASCII.GetString(substr);
                res = Convert.ToDouble(str, ci);

                pos = len + 1;//,=1 crtl 
            }
            catch (Exception e)
            {
                res = -1;
                PostMsgResults(e.Message); 
                CommError(ERROR_FAILED_DECODE_DOUBLE);
            }

            return res;
        }

        /// <summary>
        /// True only for a four-byte payload whose last three bytes are "_OK". The header byte is
        /// not checked, which lets RX_OkInt pass just the leading bytes of a longer reply.
        /// </summary>
        protected bool RX_Generic_Bool(byte[] msg)
        {
            string str = "";  
            int len = msg.GetLength(0);

            if (len == OK_STR.Length + 1)
            {
                str = Encoding.ASCII.GetString(msg, 1, len - 1);

                if (str == OK_STR)
                {  
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Posts the text after the header with the header as its type; a header-only payload is a
        /// decode failure.
        /// </summary>
        protected bool RX_String(byte[] msg, byte type)
        {
            bool bDecoded = false;
            string str = ERRORSTR;
            int len = msg.GetLength(0);

            if (len > 1)
            {
                str = RX_Generic_Str(msg);
                bDecoded = true;

                PostMsgString(str, Convert.ToChar(type));
            }
            else
            {
                string dbg;
                dbg = "ERROR: DecodeStr failed: Cmd=" + type + " [" + SupportFuncs.ByteToHex(msg) + "]";
                PostMsgResults(dbg);
                CommError(ERROR_FAILED_DECODE_STRING);
            }

            return bDecoded;
        }
        /// <summary>
        /// Turns the device's numeric code into text. A non-numeric code parses as -1, which also
        /// raises ERROR_FAILED_DECODE_INT and maps to "Undefined error string", yet the reply still
        /// counts as decoded.
        /// </summary>
        protected bool RX_Error(byte[] msg, byte type)
        {
            bool bDecoded = false;
            string str = ERRORSTR;
            int errorCode = 0;
            int len = msg.GetLength(0);

            if (len >= 2)
            {
                errorCode = RX_Generic_Int(msg);
                str = LookupError(errorCode);
                 bDecoded = true;
                PostMsgString(str, Convert.ToChar(type));
            }
            else
            {
                string dbg;
                dbg = "ERROR: Decode Error failed: Cmd=" + type + " [" + SupportFuncs.ByteToHex(msg) + "]";
                PostMsgResults(dbg);
                CommError(ERROR_FAILED_DECODE_STRING);
            }

            return bDecoded;
        }

        /// <summary>
        /// Accepts only a four-byte "&lt;header&gt;_OK" payload and posts true with the header as
        /// its type. Anything else posts a failure text and raises ERROR_FAILED_DECODE_OK, so
        /// PostMsgBool is never called with false from here.
        /// </summary>
        protected bool RX_Ok(byte[] msg, byte type)
        {
            bool bDecoded = false;
            int len = msg.GetLength(0);

            if (len == OK_STR.Length + 1)
            {
                bDecoded = RX_Generic_Bool(msg);
            }

            if (bDecoded)
            {
                PostMsgBool(bDecoded, Convert.ToChar(type));
                bDecoded = true;
            }
            else
            {
                string dbg;
                dbg = "_OK failed: Cmd=" + Convert.ToChar(type) + " [" + SupportFuncs.ByteToHex(msg) + "]";
                PostMsgResults(dbg);
                CommError(ERROR_FAILED_DECODE_OK);
            }

            return bDecoded;
        }
        /// <summary>
        /// Expects "&lt;header&gt;_OK" followed by one or two ASCII digits; "S_OK12" (six bytes)
        /// posts true with 12. The first four bytes go through RX_Generic_Bool and the rest into a
        /// two-byte buffer. Any other length, a missing "_OK" or a parse exception ends in
        /// ERROR_FAILED_DECODE_OK.
        /// </summary>
        protected bool RX_OkInt(byte[] msg, byte type)
        {
            bool bDecoded = false;
            int len = msg.GetLength(0);
            byte[] okBytes = new byte[OK_STR.Length + 1];
            byte[] valueBytes = new byte[2];
            int value = -1;
            string str = "";
            
            if (len == (OK_STR.Length + 1 + 1) || len == (OK_STR.Length + 1 + 2))
            {
                try
                {
                    int i;
                    for (i = 0; i < OK_STR.Length + 1; i++)
                    {
                        okBytes[i] = msg[i];
                    }

                    for (i = OK_STR.Length + 1; i < len; i++)
                    {
                        valueBytes[i - (OK_STR.Length + 1)] = msg[i];
                    }

                    bDecoded = RX_Generic_Bool(okBytes);
                    str = Encoding.ASCII.GetString(valueBytes);
                    value = Convert.ToInt32(str);
                }
                catch (Exception)
                {
                    value = -1;
                    bDecoded = false;
                }
            }

            if (bDecoded)
            {
                PostMsgBoolInt(bDecoded, value, Convert.ToChar(type));
            }
            else
            {
                string dbg;
                dbg = "_OK# failed: Cmd=" + Convert.ToChar(type) + " [" + SupportFuncs.ByteToHex(msg) + "]";
                PostMsgResults(dbg);
                CommError(ERROR_FAILED_DECODE_OK);
            }

            return bDecoded;
        }

        /// <summary>
        /// Posts the parsed value even when it is the failure value -1, but then returns false, so
        /// the command stays outstanding.
        /// </summary>
        protected bool RX_Int(byte[] msg, byte type)
        {
            bool bDecoded = false;
            int len = msg.GetLength(0);
            int value = -1;
         
            if (len > 1)
            {  
                value = RX_Generic_Int(msg);
                PostMsgInt(value, Convert.ToChar(type));
                if (value != -1)
                {
                    bDecoded = true;
                }
            }
            else
            {
                string dbg;
                dbg = "DecodeStr failed: Cmd=" + Convert.ToChar(type) + " [" + SupportFuncs.ByteToHex(msg) + "]";
                PostMsgResults(dbg);
                CommError(ERROR_FAILED_DECODE_INT);
            }

            return bDecoded;
        }
        /// <summary>
        /// Same pattern as RX_Int for a decimal value: a -1 is posted and then treated as not
        /// decoded.
        /// </summary>
        protected bool RX_Double(byte[] msg, byte type)
        {
            bool bDecoded = false;
            int len = msg.GetLength(0);
            double value = -1;

            if (len > 1)
            {
                value = RX_Generic_Double(msg);
                PostMsgDouble(value, Convert.ToChar(type));
                if (value != -1)
                {
                    bDecoded = true;
                }
            }
            else
            {
                string dbg;
                dbg = "DecodeDouble failed: Cmd=" + Convert.ToChar(type) + " [" + SupportFuncs.ByteToHex(msg) + "]";
                PostMsgResults(dbg);
                CommError(ERROR_FAILED_DECODE_DOUBLE);
            }

            return bDecoded;
        }

        /// <summary>
        /// Expects the header plus exactly 200 bytes and turns each byte pair into a signed 16-bit
        /// sample with BitConverter, in the machine's byte order, then posts the 100 values.
        /// Example: bytes 10 00 at indices 1 and 2 on a little-endian machine give sample 0 = 16.
        /// </summary>
        protected bool RX_WaveformBinary(byte[] msg, byte type)
        {
            bool bDecoded = false;
            int len = msg.GetLength(0);
            byte[] data = new byte[2];
            int[] bins = new int[WAVE_POINTS];
            string dbg;

            // 201 bytes is the payload length RX_ExtractMsg cuts for a 'W' frame.
            if (len == 1 + (WAVE_POINTS * 2))
            {
                for (int i = 0; i < WAVE_POINTS; i++)
                {
                    data[0] = msg[1 + (i * 2)];
                    data[1] = msg[1 + ((i * 2) + 1)];

                    bins[i] = BitConverter.ToInt16(data, 0);
                }

                bDecoded = true;

                PostMsgWaveform(bins);
                dbg = "Decode Waveform => " + System.DateTime.Now.ToString();
            }
            else
            {
                dbg = "Decode Waveform failed: Cmd=" + Convert.ToChar(type) + " [" + SupportFuncs.ByteToHex(msg) + "]";
                System.Diagnostics.Trace.WriteLine(dbg);
                PostMsgResults(dbg);
                CommError(ERROR_FAILED_DECODE_INTS);
            }

            return bDecoded;
        }
        /// <summary>
        /// A four-byte payload whose second byte is '_' is read as a "U_OK" acknowledgement;
        /// anything else is read as "U&lt;seq&gt;,&lt;reps&gt;", so "U3,12" posts sequence 3,
        /// repetition 12. Either field coming back as -1 fails the decode.
        /// </summary>
        protected bool RX_SeqUpdateOkOrValues(byte[] msg, byte type)
        {
            bool bDecoded = false;
            int len = msg.GetLength(0);
            int seqNum = -1;
            int reps = -1;
            int pos = 1;
            string dbg;
            
            if (len == OK_STR.Length+1 && msg[1] == Convert.ToByte('_'))
            {
                bDecoded = RX_Generic_Bool(msg);
                if (bDecoded)
                {
                    PostMsgBool(bDecoded, Convert.ToChar(type));
                }
                else
                {
                   dbg = "Decode Seq failed: Cmd=" + Convert.ToChar(type) + " [" + SupportFuncs.ByteToHex(msg) + "]";
                   PostMsgResults(dbg);
                   CommError(ERROR_FAILED_DECODE_OK);
                }
            }
            else
            {
                seqNum = RX_Generic_IntCommas(msg, ref pos);
                reps = RX_Generic_IntCommas(msg, ref pos);     

                if (seqNum != -1 && reps != -1)
                {
                    bDecoded = true;
                    PostMsgSeqUpdate(seqNum, reps);
                }
                else
                {
                    dbg = "Decode Seq failed: Cmd=" + Convert.ToChar(type) + " [" + SupportFuncs.ByteToHex(msg) + "]";
                    PostMsgResults(dbg);
                    CommError(ERROR_FAILED_DECODE_INTS);
                }
            }
            return bDecoded;
        }
        /// <summary>
        /// Reads 19 comma-separated integers: sequence number, repetitions, cycle time, then an
        /// on/off pair for each of the 8 channels. From field 3 on, odd fields go to OnVals and
        /// even fields to OffVals, and cnt advances after each off value, so fields 3 and 4 fill
        /// channel 0 and fields 17 and 18 fill channel 7. A -1 anywhere fails the whole decode;
        /// fields after the 19th are ignored.
        /// </summary>
        protected bool RX_SeqValues(byte[] msg, byte type)
        {
            bool bDecoded = false;
            int len = msg.GetLength(0);
            int val = -1;
            int[] OnVals = new int[SEQ_CH_CNT];
            int[] OffVals = new int[SEQ_CH_CNT];
            int seqNum = -1;
            int reps = -1;
            int cycleTime = -1;
            int pos = 1;
            int cnt = 0;

            bDecoded = true; // default true so we can exit early
            for (int i = 0; i < 19; i++) // 3 first values plus 8 * (On,Off) = 19
            {
                val = RX_Generic_IntCommas(msg, ref pos);
                if (val != -1)
                {
                    if (i == 0)
                    {
                        seqNum = val;
                    }
                    else if (i == 1)
                    {
                        reps = val;
                    }
                    else if (i == 2)
                    {
                        cycleTime = val;
                    }
                    else
                    {
                        if (i > 2 && (i % 2) == 1)
                        {
                            OnVals[cnt] = val;
                        }
                        else
                        {
                            OffVals[cnt] = val;
                            cnt++;
                        }
                    }
                }
                else
                {
                    bDecoded = false;
                    break;
                }
            }

            if (bDecoded)
            {
                PostMsgGetSequence(seqNum, reps, cycleTime, OnVals, OffVals);
            }
            else
            {
                string dbg;
                dbg = "Decode Seq failed: Cmd=" + Convert.ToChar(type) + " [" + SupportFuncs.ByteToHex(msg) + "]";
                PostMsgResults(dbg);
                CommError(ERROR_FAILED_DECODE_INTS);
            }

            return bDecoded;
        }
        /// <summary>
        /// Reads 25 comma-separated flags, where 1 means on and any other number off; a payload
        /// with fewer than 25 fields fails the decode.
        /// </summary>
        protected bool RX_SeriesValues(byte[] msg, byte type)
        {
            bool bDecoded = false;
            int len = msg.GetLength(0);
            int val = -1;
            bool[] seqs = new bool[SEQ_MAX_CNT];
            int pos = 1;

            bDecoded = true; // default true so we can exit early
            for (int i = 0; i < SEQ_MAX_CNT; i++)
            {
                val = RX_Generic_IntCommas(msg, ref pos);
                if (val != -1)
                {
                    seqs[i] = (val == 1);
                }
                else
                {
                    bDecoded = false;
                    break;
                }
            }

            if (bDecoded)
            {
                PostMsgGetSeries(seqs);
            }
            else
            {
                string dbg;
                dbg = "Decode Seq failed: Cmd=" + Convert.ToChar(type) + " [" + SupportFuncs.ByteToHex(msg) + "]";
                PostMsgResults(dbg);
                CommError(ERROR_FAILED_DECODE_INTS);
            }

            return bDecoded;
        }
        /// <summary>
        /// Reads "c&lt;offset&gt;,&lt;gain&gt;" with an integer offset and an en-US double gain, so
        /// "c12,1.25" posts 12 and 1.25. An offset of -1 fails the decode and the gain is not read.
        /// </summary>
        protected bool RX_Calibration(byte[] msg, byte type)
        {
            bool bDecoded = false;
            int len = msg.GetLength(0);
            int  offset = -1;
            double gain = -1;
            int pos = 1;

            bDecoded = true; // default true so we can exit early

            offset = RX_Generic_IntCommas(msg, ref pos);
            if (offset == -1) bDecoded = false; 
            else
            {
                gain = RX_Generic_DoubleCommas(msg, ref pos);
                if (offset == -1) bDecoded = false; 
            }

           if (bDecoded)
           {
               PostMsgCalData(offset, gain);
           }
           else
           {
               string dbg;
               dbg = "Decode Seq failed: Cmd=" + Convert.ToChar(type) + " [" + SupportFuncs.ByteToHex(msg) + "]";
               PostMsgResults(dbg);
               CommError(ERROR_FAILED_DECODE_INTS);
           }

            return bDecoded;
        }
        
        //--------------------------------------------------
        // TX
        //--------------------------------------------------

        protected void TX_Generic(byte type, int value)
        {
            // Builds "<type><decimal value>"; type 'd' with 2 gives the payload "d2". The initial
            // two-byte array is replaced by PackDataStart.
            byte[] data = new byte[1 + 1];
            byte[] valueBytes = Encoding.ASCII.GetBytes(value.ToString()); 
            
            PackDataStart(ref data, type, valueBytes);
            EncodeData(ref data);

            InsertIntoOutBuffer(data);
        }
        protected void TX_Generic(byte type)
        {
            // Header-only command: 'v' becomes the five-byte frame 3C 76 3E F0 0D.
            byte[] data = new byte[1];

            data[0] = type;
            EncodeData(ref data);
            InsertIntoOutBuffer(data);

        }
        public void TX_VersionGet()
        {
            TX_Generic(HEADER_v);
        }
        
        //

        public void TX_DelaySet(int chan, char inc_dec)
        {
            // Payload "D<chan>,<inc_dec>"; channel 2 with '+' gives "D2,+". Convert.ToByte throws
            // for a char above 255.
            byte[] data = new byte[1 + 1 + 2];
            byte[] chanBytes = Encoding.ASCII.GetBytes(chan.ToString());
            byte[] incDecBytes = { Convert.ToByte(inc_dec) };

            PackDataStart(ref data, HEADER_D, chanBytes);
            PackDataAddNextNum(ref data, incDecBytes);

            EncodeData(ref data);

            InsertIntoOutBuffer(data);
        }
        public void TX_DelayGet(int chan)
        {
            TX_Generic(HEADER_d, chan);
        }

        //

        public void TX_SerialNumber(int value)
        {
            TX_Generic(HEADER_N, value);
        }

        //

        public void TX_Run(int value)
        {
            TX_Generic(HEADER_R, value);
        }

        //

        public void TX_CounterBalance(int value)
        {
            TX_Generic(HEADER_B, value);
        }
        
        //

        public void TX_Random(int value)
        {
            TX_Generic(HEADER_F, value);
        }
        public void TX_Resume()
        {
            TX_Generic(HEADER_G);
        }

        //

        public void TX_Stop()
        {
            TX_Generic(HEADER_X);
        }

        //

        public void TX_PressureSet(int type)
        {
            TX_Generic(HEADER_P, type);
        }
        public void TX_PressureGet()
        {
            TX_Generic(HEADER_p);
        }

        //

        public void TX_CalibrationSet(double value)
        {
            // Sends "C" plus the value in en-US form, so 1.5 gives "C1.5", the same culture the
            // decimal decoders use.
            var ci = new System.Globalization.CultureInfo("en-US");
            byte[] cmd = new byte[1];
            string str = Convert.ToString(value, ci);
            byte[] data = Encoding.ASCII.GetBytes(str);

            PackDataStart(ref cmd, HEADER_C, data);
            EncodeData(ref cmd);

            InsertIntoOutBuffer(cmd);
        }

        //

        public void TX_HardwareTrigger(int value)
        {
            TX_Generic(HEADER_H, value);
        }
        public void TX_HardwareTriggerGet()
        {
            TX_Generic(HEADER_h);
        }

        //

        public void TX_CalibrationGet()
        {
            TX_Generic(HEADER_c);
        }


        //

        public void TX_SequenceSet(int seqNum, int reps, int cycleTime, int[] timeOn, int[] timeOff)
        {
            // The payload is "S" followed by 19 comma-separated numbers in the order RX_SeqValues
            // reads them: seq, reps, cycle time, then on and off for each channel. Arrays not
            // exactly SEQ_CH_CNT long make the call return without queuing anything or reporting
            // an error.
            byte[] cmd = new byte[1];
            byte[] data;

            if (timeOn.GetLength(0) != SEQ_CH_CNT)
                return;
            if (timeOff.GetLength(0) != SEQ_CH_CNT)
                return;

            data = Encoding.ASCII.GetBytes(seqNum.ToString());
            PackDataStart(ref cmd, HEADER_S, data);
            data = Encoding.ASCII.GetBytes(reps.ToString());
            PackDataAddNextNum(ref cmd, data);
            data = Encoding.ASCII.GetBytes(cycleTime.ToString());
            PackDataAddNextNum(ref cmd, data);

            for (int i = 0; i < SEQ_CH_CNT; i++)
            {
                data = Encoding.ASCII.GetBytes(timeOn[i].ToString());
                PackDataAddNextNum(ref cmd, data);
                data = Encoding.ASCII.GetBytes(timeOff[i].ToString());
                PackDataAddNextNum(ref cmd, data);
            }

            EncodeData(ref cmd);
            InsertIntoOutBuffer(cmd);
        }
        public void TX_SequenceGet(int chan)
        {
            TX_Generic(HEADER_s, chan);
        }
        public void TX_SeriesSet(bool[] On)
        {
            // The payload is "Z" followed by 25 comma-separated 0/1 flags. The first flag is
            // attached by PackDataStart, so no comma follows the header: "Z1,0,0,...". A
            // wrong-length array is ignored without any report.
            byte[] cmd = new byte[1];
            byte[] data = new byte[2];
            int onOff = 0;

            if (On.Length != SEQ_MAX_CNT)
                return;

            for (int i = 0; i < SEQ_MAX_CNT; i++)
            {
                onOff = (On[i]) ? 1 : 0;
                data = Encoding.ASCII.GetBytes(onOff.ToString());

                if (i == 0)
                    PackDataStart(ref cmd, HEADER_Z, data);
                else
                    PackDataAddNextNum(ref cmd, data);
            }

            EncodeData(ref cmd);
            InsertIntoOutBuffer(cmd);
        }
        public void TX_SeriesGet()
        {
            TX_Generic(HEADER_z);
        }

        public void TX_SequenceUpdatesGet(bool bOn)
        {
            // The payload is "U1" when bOn is true, otherwise "U0".
            byte[] data = new byte[2];

            data[0] = HEADER_U;
            data[1] = Convert.ToByte((bOn == false) ? '0' : '1');

            EncodeData(ref data);
            InsertIntoOutBuffer(data);
        }
        public void TX_Tune(bool bOn, int chan)
        {
            // Payload "T<0|1>,<chan>"; switching on for channel 3 gives "T1,3".
            byte[] cmd = new byte[1];
            byte[] data = Encoding.ASCII.GetBytes((bOn == false) ? "0" : "1"); 

            PackDataStart(ref cmd, HEADER_T, data);
            data = Encoding.ASCII.GetBytes(chan.ToString());
            PackDataAddNextNum(ref cmd, data);

            EncodeData(ref cmd);

            InsertIntoOutBuffer(cmd);
        }

        public void TX_ErrorGet()
        {
            TX_Generic(HEADER_e);
        }

        //

        public void TX_TTLRun()
        {
            // Sends "M0"; the value field is always 0.
            TX_Generic(HEADER_M, 0);
        }
        /// <summary>
        /// Same layout as TX_SequenceSet under header 'L'; the 'l' reply is read back through
        /// RX_SeqValues.
        /// </summary>
        public void TX_TTLSet(int seqNum, int reps, int cycleTime, int[] timeOn, int[] timeOff)
        {
            byte[] cmd = new byte[1];
            byte[] data;

            if (timeOn.GetLength(0) != SEQ_CH_CNT)
                return;
            if (timeOff.GetLength(0) != SEQ_CH_CNT)
                return;

            data = Encoding.ASCII.GetBytes(seqNum.ToString());
            PackDataStart(ref cmd, HEADER_L, data);
            data = Encoding.ASCII.GetBytes(reps.ToString());
            PackDataAddNextNum(ref cmd, data);
            data = Encoding.ASCII.GetBytes(cycleTime.ToString());
            PackDataAddNextNum(ref cmd, data);

            for (int i = 0; i < SEQ_CH_CNT; i++)
            {
                data = Encoding.ASCII.GetBytes(timeOn[i].ToString());
                PackDataAddNextNum(ref cmd, data);
                data = Encoding.ASCII.GetBytes(timeOff[i].ToString());
                PackDataAddNextNum(ref cmd, data);
            }

            EncodeData(ref cmd);
            InsertIntoOutBuffer(cmd);
        }
        
        //--------------------------------------------------
        // UTILITY
        //--------------------------------------------------

        protected byte MakeCheckSum(byte[] data, int size)
        {
            // Sums the first size bytes modulo 256, since byte addition wraps; EncodeData passes
            // '<', the payload and '>'.
            byte chksum = 0x00;

            for (int i = 0; i < size; i++)
            {
                chksum += data[i];
            }

            return chksum;
        }
        /// <summary>
        /// end is the index of the carriage return, so the sum covers start through end - 2 ('&lt;'
        /// to '&gt;') and is compared with the checksum byte at end - 1. On a mismatch both values
        /// are posted in hex.
        /// </summary>
        protected bool VerifyCheckSum(byte[] data, int start, int end)
        {
            byte chksum = 0x00;
            StringBuilder sb = new StringBuilder("");
            bool bMatch;

            for (int i = start; i < end - 1; i++)
            {
                chksum += data[i];
            }

            if (chksum == data[end - 1])
            {
                bMatch = true;
            }
            else
            {
                sb.AppendFormat("ERROR CHECKSUM: Actual=");
                sb.AppendFormat("{0:x2}", data[end - 1]);

                sb.AppendFormat(", Desired=");
                sb.AppendFormat("{0:x2}", chksum);

                PostMsgResults(sb.ToString());

                bMatch = false;
            }

            return bMatch;

        }

        /// <summary>
        /// Wraps a payload in place as '&lt;' + payload + '&gt;' + checksum + carriage return, four
        /// bytes longer; payload "v1" (76 31) becomes 3C 76 31 3E 21 0D.
        /// </summary>
        protected void EncodeData(ref byte[] data)
        {
            int len = data.GetLength(0);
            byte[] frame = new byte[len + 1 + 1 + 1 + 1];

            frame[0] = STARTCHAR;
            data.CopyTo(frame, 1);
            frame[len + 1] = FINISHCHAR;

            // The debug echo is taken before the checksum and terminator are written, so those two
            // bytes are still zero; PostMsgResults turns them into spaces.
            if (_bOutDebugInfo)
            {
                string dbg = Encoding.ASCII.GetString(frame);
                PostMsgResults(dbg);
            }

            frame[len + 1 + 1] = MakeCheckSum(frame, len + 1 + 1);
            frame[len + 1 + 1 + 1] = TERMCHAR;

            data = frame;
        }

        /// <summary>
        /// Replaces payload with a new array holding cmd followed by data, so the array a caller
        /// passes in is never read.
        /// </summary>
        protected void PackDataStart(ref byte[] payload, byte cmd, byte[] data)
        {
            int dataLen = data.GetLength(0);

            payload = new byte[1 + dataLen];

            payload[0] = cmd;

            for (int j = 0; j < dataLen; j++)
            {
                payload[0 + 1 + j] = data[j];
            }
        }
        /// <summary>
        /// Appends a comma and data to payload; "S3" plus "10" gives "S3,10".
        /// </summary>
        protected void PackDataAddNextNum(ref byte[] payload, byte[] data)
        {
            int dataLen = data.GetLength(0);
            int payLen = payload.GetLength(0);
            int cnt = 0;

            byte[] newArray = new byte[dataLen+payLen+1];

            for (int i = 0; i < payLen; i++)
            {
                newArray[cnt] = payload[i];
                cnt++;
            }

            newArray[cnt] = Convert.ToByte(',');
            cnt++;

            for (int i = 0; i < dataLen; i++)
            {
                newArray[cnt] = data[i];
                cnt++;
            }

            payload = new byte[dataLen + payLen + 1];
            newArray.CopyTo(payload, 0);
        }

        //--------------------------------------------------
        // RESULTS / OUTPUT
        //--------------------------------------------------

        private void PostMsgResults(string s)
        {
            // Replaces NUL characters with spaces. Off the owner's thread it re-posts itself
            // through BeginInvoke with "Msg," prepended and returns without waiting; on that
            // thread it hands the text to the owner's PostMsgResults. Any exception goes to Trace
            // instead of reaching the caller.
            try
            {
                s = s.Replace("\0", " ");

                if (_caller.InvokeRequired)
                {
                    _caller.BeginInvoke(new PostMsgResultCallback(PostMsgResults), new object[] { 
                        "Msg," + s
                     });
                    return;
                }

                _caller.PostMsgResults(s);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ERROR : PostMsgResults");
                System.Diagnostics.Trace.WriteLine(ex.Message);
            } 
        }

        /// <summary>
        /// Same marshalling pattern as PostMsgResults without the prefix; the other PostMsg*
        /// methods below repeat it for their own argument types.
        /// </summary>
        private void PostMsgString(string str, char type)
        {
            try
            {
                if (_caller.InvokeRequired)
                {
                    _caller.BeginInvoke(new PostMsgStringCallback(PostMsgString), new object[] { 
                        str, type 
                     });
                    return;
                }

                _caller.PostMsgString(str, type);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ERROR : PostMsgString");
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        private void PostMsgBool(bool bOK, char type)
        {
            try
            {
                if (_caller.InvokeRequired)
                {
                    _caller.BeginInvoke(new PostMsgBoolCallback(PostMsgBool), new object[] { 
                        bOK, type 
                     });
                    return;
                }

                _caller.PostMsgBool(bOK, type);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ERROR : PostMsgBool");
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        private void PostMsgBoolInt(bool bOK, int value, char type)
        {
            try
            {
                if (_caller.InvokeRequired)
                {
                    _caller.BeginInvoke(new PostMsgBoolIntCallback(PostMsgBoolInt), new object[] { 
                        bOK, value, type
                     });
                    return;
                }

                _caller.PostMsgBoolInt(bOK, value, type);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ERROR : PostMsgBoolInt");
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void PostMsgWaveform(int[] data)
        {
            try
            {
                if (_caller.InvokeRequired)
                {
                    _caller.BeginInvoke(new PostMsgWaveformCallback(PostMsgWaveform), new object[] { 
                        data 
                     });
                    return;
                }

                _caller.PostMsgWaveform(data);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ERROR : PostMsgWaveform");
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        private void PostMsgInt(int value, char type)
        {
            try
            {
                if (_caller.InvokeRequired)
                {
                    _caller.BeginInvoke(new PostMsgIntCallback(PostMsgInt), new object[] { 
                       value, type
                     });
                    return;
                }

                _caller.PostMsgInt(value, type);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ERROR : PostMsgInt");
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        private void PostMsgDouble(double value, char type)
        {
            try
            {
                if (_caller.InvokeRequired)
                {
                    _caller.BeginInvoke(new PostMsgDoubleCallback(PostMsgDouble), new object[] { 
                       value, type
                     });
                    return;
                }

                _caller.PostMsgDouble(value, type);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ERROR : PostMsgDouble");
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void PostMsgGetSequence(int seqnum, int reps, int cycleTime, int[] Ontime, int[] Offtime)
        {
            try
            {
                if (_caller.InvokeRequired)
                {
                    _caller.BeginInvoke(new PostMsgGetSequenceCallback(PostMsgGetSequence), new object[] { 
                        seqnum, reps, cycleTime, Ontime, Offtime
                     });
                    return;
                }

                _caller.PostMsgGetSequence(seqnum, reps, cycleTime, Ontime, Offtime);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ERROR : PostMsgGetSequence");
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        private void PostMsgGetSeries(bool[] seqs)
        {
            try
            {
                if (_caller.InvokeRequired)
                {
                    _caller.BeginInvoke(new PostMsgGetSeriesCallback(PostMsgGetSeries), new object[] { 
                        seqs
                     });
                    return;
                }
                _caller.PostMsgGetSeries(seqs);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ERROR : PostMsgGetSeries");
                System.Diagnostics.Trace.WriteLine(ex.Message);
            } 
        }
        private void PostMsgSeqUpdate(int seq, int rep)
        {
            try
            {
                if (_caller.InvokeRequired)
                {
                    _caller.BeginInvoke(new PostMsgSeqUpdateCallback(PostMsgSeqUpdate), new object[] { 
                        seq, rep
                     });
                    return;
                }

                _caller.PostMsgSeqUpdate(seq, rep);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ERROR : PostMsgRunningSeq");
                System.Diagnostics.Trace.WriteLine(ex.Message);
            } 
        }
        private void PostMsgCalData(int offset, double gain)
        {
            try
            {
                if (_caller.InvokeRequired)
                {
                    _caller.BeginInvoke(new PostMsgCalDataCallback(PostMsgCalData), new object[] { 
                        offset, gain
                     });
                    return;
                }

                _caller.PostMsgCalData(offset, gain);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ERROR : PostMsgCalData");
                System.Diagnostics.Trace.WriteLine(ex.Message);
            } 
        }
        /// <summary>
        /// Receives every error raised through CommError, including decode failures, checksum
        /// failures and timeouts.
        /// </summary>
        private void PostMsgFatalError(string errstr)
        {
            try
            {
                if (_caller.InvokeRequired)
                {
                    _caller.BeginInvoke(new PostMsgFatalErrorCallback(PostMsgFatalError), new object[] { 
                        errstr 
                     });
                    return;
                }

                _caller.PostMsgFatalError(errstr);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ERROR : PostFatalMsgError");
                System.Diagnostics.Trace.WriteLine(ex.Message);
            } 
        }
        //--------------------------------------------------
        // ERROR HANDLING
        //--------------------------------------------------

        public bool ResendTimerExpired()
        {
            // True once more than the retry time has passed since OutBuffer last handed out a
            // frame; with 500 ms, 501 ms elapsed counts as expired and 500 does not. Reads
            // _LastSentTime without taking _lock.
            TimeSpan TS;
            int TimeDiff;

            DateTime curTime = System.DateTime.Now;

            TS = (curTime - _LastSentTime);
            TimeDiff = (int)TS.TotalMilliseconds;

            if (TimeDiff > _waitForResponseMSTimeout)
                return true;

            return false;
        }
        /// <summary>
        /// Called only from OutBuffer, under _lock.
        /// </summary>
        private void ResendTimerReset()
        {
            _LastSentTime = System.DateTime.Now;
        }

        /// <summary>
        /// ERROR_NONE only posts "No error"; every other code is looked up and sent to
        /// PostMsgFatalError.
        /// </summary>
        private void CommError(int err)
        {
            string errstr = ERRORSTR;

            if (err == ERROR_NONE)
            {
                PostMsgResults("No error");
                return;
            }

            errstr = LookupError(err);
            PostMsgFatalError(errstr);
        }
        /// <summary>
        /// Maps host-side and device-reported codes to text; ERROR_NONE leaves ERRORSTR and unknown
        /// codes give "Undefined error string".
        /// </summary>
        public string LookupError(int err)
        {
            string str;

            lock (_errlock)
            {
                str = ERRORSTR;
                switch (err)
                {
                    case ERROR_NONE:
                        break;
                    case ERROR_DEVICE_OUT_OF_RANGE:
                        str = "Device says out of range";
                        break;
                    case ERROR_DEVICE_UNKNOWN_CMD:
                        str = "Device says unknown command recieved";
                        break;
                    case ERROR_DEVICE_BAD_CHKSUM:
                        str = "Device says bad checksum";
                        break;
                    case ERROR_DEVICE_BAD_FRAME:
                        str = "Device says bad frame";
                        break;
                    case ERROR_DEVICE_VALUE:
                        str = "Device says bad value";
                        break;
                    case ERROR_NO_REPLY_TIMEOUT:
                        str = "Msg sent and resent, no reply";
                        break;
                    case ERROR_UNKNOWN_CMD:
                        str = "Unknown command recieved";
                        break;
                    case ERROR_CHECKSUM_FAILED:
                        str = "Checksums don't match";
                        break;
                    case ERROR_RESENDING:
                        str = "Msg sent, no reply";
                        break;
                    case ERROR_FAILED_DECODE_INT:
                        str = "Integer decode failed";
                        break;
                    case ERROR_FAILED_DECODE_INTS:
                        str = "Integers decoding failed";
                        break;
                    case ERROR_FAILED_DECODE_OK:
                        str = "OK not found";
                        break;
                    case ERROR_FAILED_DECODE_STRING:
                        str = "Msg sent and resent, no reply";
                        break;
                    case ERROR_FAILED_DECODE_DOUBLE:
                        str = "Msg sent and resent, no reply";
                        break;
                    default:
                        str = "Undefined error string";
                        break;

                }
            }

            return str;
        }
    }
}
