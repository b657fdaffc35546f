/*
 * Holds one numbered pulse sequence: a run count, a cycle time, a description and per-channel on
 * and off times in two parallel arrays of Message.SEQ_CH_CNT entries, all checked against limits
 * read from a Config. An off time of 0 marks a channel as disabled, and the setters keep that
 * rule: moving an on time shifts a nonzero off time by the same amount, so the pulse length stays
 * fixed. Validate builds ErrorStr as it goes and empties it on success; Set and ToString both call
 * it. The sequence is written to and read from one XML element whose Num attribute must match the
 * instance's Num.
 */
using System;
using System.Xml;

namespace BeldaZa.Support {
    public class Sequence {
        // XML strings------------------------
        public const string SEQUENCE_STR = "Sequence";
        /// <summary>
        /// Num is the attribute name on both the Sequence element and each Channel element.
        /// </summary>
        public const string NUM_STR = "Num";
        public const string ON_STR = "On";
        public const string RUNS_STR = "Runs";
        public const string CYCLE_STR = "CycleTime";
        public const string TEXT_STR = "Description";
        public const string CHAN_STR = "Channel";
        public const string ONTIME_STR = "OnTime";
        public const string OFFTIME_STR = "OffTime";
        //-------------------------------------

        Config _config;

        //for Assay Scheduler, avoids conversion
        public int[] OnTimes() { return _iOnTime; }
        /// <summary>
        /// Both accessors return the internal arrays themselves, so a caller's writes change this
        /// sequence directly without setting Changed or being validated.
        /// </summary>
        public int[] OffTimes() { return _iOffTime; }

        //////////////////////////////////////////////////////////////////////////
        // Sequence variable
        int[] _iOnTime = new int[Message.SEQ_CH_CNT];
        /// <summary>
        /// Index i holds channel i+1 as it appears in the XML and in ToString output.
        /// </summary>
        int[] _iOffTime = new int[Message.SEQ_CH_CNT];
        //////////////////////////////////////////////////////////////////////////
        public Sequence(int num, Config config)
        {
            // _config must be assigned before Clear, which reads CycleMin from it.
            _config = config;
            // Clear leaves Num alone, so it is set separately afterwards.
            Clear("Default");
            Num = num;
        }
        public void Clear(string desc)
        {
            Description = desc;
            Runs = 1;
            CycleTime = _config.CycleMin;
            Changed = true;
            OnOff = false;
            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                _iOnTime[i] = 0;
                // Off time 50 with on time 0 leaves every channel enabled, because GetOnOff only
                // tests for a nonzero off time.
                _iOffTime[i] = 50;
            }
            ErrorStr = "";
        }

        public int Num { get; set; }
        public bool OnOff { get; set; }
        public int Runs { get; set; }
        public bool Changed { get; set; }
        public int CycleTime { get; set; }

        public string ErrorStr { get; set; }

        public string Description { get; set; }

        // a channel is off when its off time is 0
        public bool GetOnOff(int chan)
        {
            if (chan < 0 || chan >= Message.SEQ_CH_CNT) {
                return false;
            }
            // Enabled means a nonzero off time, whatever the on time is.
            return _iOffTime[chan] != 0;
        }
        public void SetOnOff(int chan, bool set)
        {
            if (chan < 0 || chan >= Message.SEQ_CH_CNT) {
                return;
            }
            if (set) {
                // Turning a channel on always resets its pulse to DurationDefault. For example,
                // with on 10 and DurationDefault 20, off becomes 30, even if the channel was
                // already on with a different length.
                _iOffTime[chan] = _iOnTime[chan] + _config.DurationDefault;
            } else {
                _iOffTime[chan] = 0;
            }
        }
        public int OnTime(int chan)
        {
            if (chan < 0 || chan >= Message.SEQ_CH_CNT) {
                // -1 marks an out-of-range channel. OnValid rejects negative times, so a real on
                // time is never -1.
                return -1;
            }
            return _iOnTime[chan];
        }
        public void OnTime(int chan, int value)
        {
            int diff = 0;
            if (chan < 0 || chan >= Message.SEQ_CH_CNT) {
                return;
            }
            // Shifting keeps the pulse length. For example, on 10 and off 40, set to 25: diff is
            // 15 and off becomes 55, so the length stays 30. A disabled channel keeps off 0. No
            // range check is made here.
            diff = value - _iOnTime[chan];
            _iOnTime[chan] = value;
            if (_iOffTime[chan] != 0) {
                _iOffTime[chan] += diff;
            }
        }
        public int OffTime(int chan)
        {
            if (chan < 0 || chan >= Message.SEQ_CH_CNT) {
                return -1;
            }
            return _iOffTime[chan];
        }
        public void OffTime(int chan, int value)
        {
            if (chan < 0 || chan >= Message.SEQ_CH_CNT) {
                return;
            }
            // Stored without checks; writing 0 disables the channel.
            _iOffTime[chan] = value;
        }
        public bool Set(int runs, int cycletime, int[] on, int[] off)
        {
            // Runs and CycleTime are stored even when the arrays are rejected by the length check
            // below.
            Runs = runs;
            CycleTime = cycletime;
            if (on.GetLength(0) != Message.SEQ_CH_CNT || off.GetLength(0) != Message.SEQ_CH_CNT) {
                return false;
            }
            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                _iOnTime[i] = on[i];
                _iOffTime[i] = off[i];
            }
            // Set clears Changed, whereas Clear, XMLRead and Randomize set it.
            Changed = false;
            if (Validate()) {
                // The description is replaced by the validation outcome.
                Description = "VALID DOWNLOAD";
                return true;
            } else {
                Description = "INVALID DOWNLOAD";
                return false;
            }
        }
        public bool Validate()
        {
            ErrorStr = "SEQ#" + Num.ToString();
            //Num range
            if (Num < 1 || Num > Message.SEQ_MAX_CNT) {
                ErrorStr += ", illegal seq number";
                return false;
            }
            // repeat count
            if (Runs < _config.SeqRunMin || Runs > _config.SeqRunMax) {
                ErrorStr += ", illegal repeats";
                return false;
            }
            //test each individual channel: on off and duration
            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                // The prefix is rebuilt per channel, so a failure names only the failing channel,
                // as in "SEQ#3, Chan2 , on time or duration out of range".
                ErrorStr = "SEQ#" + Num.ToString() + ", Chan" + (i + 1).ToString() + " ";
                //OFF => on time = 0
                if (_iOffTime[i] == 0) {
                    // Validate changes state here: a disabled channel's on time is forced to 0.
                    // ToString also calls Validate, so it has the same effect.
                    _iOnTime[i] = 0;
                    continue;
                }
                //legal channel on time
                if (!OnValid(i, _iOnTime[i])) {
                    ErrorStr += ", on time or duration out of range";
                    return false;
                }
                //legal channel off time
                if (!OffValid(i, _iOffTime[i])) {
                    ErrorStr += ", off time or duration out of range";
                    return false;
                }
            }
            ErrorStr = "";
            return true;
        }
        //new values for single channel
        public bool OnValid(int index, int value)
        {
            // The duration comes from the stored arrays, not from value. For example, stored on 10
            // and off 40 give 30, which is checked against DurationMin and DurationMax. A disabled
            // channel gives 0, and so does an enabled one whose off time equals its on time;
            // either way only the on-time range is checked.
            int dur = 0;
            if (_iOffTime[index] != 0) {
                dur = _iOffTime[index] - _iOnTime[index];
            }
            //on time range
            if (value < 0 || value < _config.OnMin || value > _config.OnMax) {
                return false;
            }
            //duration =0 for onoff is empty
            if (dur == 0) {
                return true;
            }
            //duration range
            if (dur < _config.DurationMin || dur > _config.DurationMax) {
                return false;
            }
            return true;
        }

        public bool OffValid(int index, int value)
        {
            //off => empty
            if (value == 0) {
                // 0 means disabled and needs no further check.
                return true;
            }
            // The duration is measured from the stored on time. For example, on 10 and value 35
            // give 25.
            int dur = value - _iOnTime[index];
            //duration range
            if (value < 0 || dur < _config.DurationMin || dur > _config.DurationMax) {
                return false;
            }
            return true;
        }
        //minimum from largest end time
        public int CycleTime_MinLegal()
        {
            // Returns the latest off time over all channels, or 0 when every channel is disabled.
            // For example, off times 0, 40 and 75 give 75.
            int iMax = 0;
            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                if (iMax < _iOffTime[i]) {
                    iMax = _iOffTime[i];
                }
            }
            return iMax;
        }
        //cycle - the last end time
        public int DeadTime()
        {
            // Negative when a pulse ends after the cycle. For example, CycleTime 100 with a latest
            // off time of 75 gives 25.
            return CycleTime - CycleTime_MinLegal();
        }
        public override string ToString()
        {
            string str = "-----------" + Environment.NewLine;
            str = str + "SEQ:" + Num.ToString() + " " + OnOff.ToString() + Environment.NewLine;
            str = str + "Runs:" + Runs.ToString() + Environment.NewLine;
            str = str + "CycleTime:" + CycleTime.ToString() + Environment.NewLine;
            str = str + "Description:" + Description + Environment.NewLine;
            // Calling Validate here rewrites ErrorStr, so the ERROR line below reflects this
            // check.
            str = str + "VALID:" + Validate().ToString() + Environment.NewLine;
            if (ErrorStr != "") {
                str = str + "ERROR:" + ErrorStr + Environment.NewLine;
            }
            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                // Only enabled channels are listed, as "2: 10-40".
                if (_iOffTime[i] != 0) {
                    str = str + (i + 1).ToString() + ": " + _iOnTime[i].ToString() + "-" + _iOffTime[i].ToString() + Environment.NewLine;
                }
            }
            return str;
        }

        // Sequence XML write, one <Sequence Num="n"> element of the series file
        public void XMLWrite(XmlWriter writer)
        {
            // Produces the Sequence element with On, Runs, CycleTime and Description children,
            // then a Channel element with OnTime and OffTime for every channel, disabled ones
            // included.
            writer.WriteStartElement(SEQUENCE_STR);
            writer.WriteAttributeString(NUM_STR, Num.ToString());
            // bool.ToString writes "True" or "False", which Convert.ToBoolean in XMLRead parses
            // back.
            writer.WriteElementString(ON_STR, OnOff.ToString());
            writer.WriteElementString(RUNS_STR, Runs.ToString());
            writer.WriteElementString(CYCLE_STR, CycleTime.ToString());
            writer.WriteElementString(TEXT_STR, Description);
            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                writer.WriteStartElement(CHAN_STR);
                writer.WriteAttributeString(NUM_STR, (i + 1).ToString());
                writer.WriteElementString(ONTIME_STR, _iOnTime[i].ToString());
                writer.WriteElementString(OFFTIME_STR, _iOffTime[i].ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        // Sequence XML read operations
        public void XMLRead(XmlNode SeriesNode)
        {
            string name, innerText;
            int i = -1;
            int chan = 0;

            //Sequence number embedded, match
            innerText = SeriesNode.Attributes.GetNamedItem(NUM_STR).InnerText;
            // Num must already be set to the expected value. A mismatch throws, and a missing
            // attribute makes GetNamedItem return null, which then fails on InnerText.
            if (Num != Convert.ToInt32(innerText)) {
                throw new Exception("Failed xml read, Seq Num match");
            }

            foreach (XmlNode node in SeriesNode.ChildNodes) {
                //Channel-----------
                if (node.ChildNodes.Count > 1) {
                    innerText = node.Attributes.GetNamedItem(NUM_STR).InnerText;
                    i = Convert.ToInt32(innerText);
                    // Channels must arrive in order 1, 2, 3 and so on, and never more than
                    // SEQ_CH_CNT of them. If fewer arrive, the remaining channels keep their
                    // earlier values.
                    if (i != chan + 1 || chan >= Message.SEQ_CH_CNT) {
                        throw new Exception("Failed xml read, Sequence [channel number failed match]");
                    }
                    foreach (XmlNode subnode in node.ChildNodes) {
                        name = subnode.Name;
                        innerText = subnode.InnerText;
                        if (name == ONTIME_STR) {
                            // Convert.ToInt32 throws FormatException on non-numeric text.
                            _iOnTime[chan] = Convert.ToInt32(innerText);
                        } else if (name == OFFTIME_STR) {
                            _iOffTime[chan] = Convert.ToInt32(innerText);
                        } else {
                            throw new Exception("Failed xml read in Sequence, unkown item in channel data");
                        }
                    }
                    //next channel
                    chan++;
                } else {
                    //Header parameters
                    name = node.Name;
                    innerText = node.InnerText;
                    if (name == RUNS_STR) {
                        Runs = Convert.ToInt32(innerText);
                    } else if (name == CYCLE_STR) {
                        CycleTime = Convert.ToInt32(innerText);
                    } else if (name == ON_STR) {
                        OnOff = Convert.ToBoolean(innerText);
                    } else if (name == TEXT_STR) {
                        Description = innerText;
                    } else {
                        throw new Exception("Failed xml read in Sequence, unknown item in header");
                    }
                }
            }
            // Read values are not validated here.
            Changed = true;
        }

        public string Compare(Sequence seq)
        {
            // Description and Num take no part in the match, and the result line uses this
            // instance's Num, as in "SEQ3 OK".
            bool bMatch = (OnOff == seq.OnOff) && (Runs == seq.Runs) && (CycleTime == seq.CycleTime);

            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                if (_iOnTime[i] != seq._iOnTime[i] || _iOffTime[i] != seq._iOffTime[i]) {
                    bMatch = false;
                }
            }
            return "SEQ" + Num.ToString() + (bMatch ? " OK" : " FAILED") + Environment.NewLine;
        }

        // setup for a random, valid sequence
        public void Randomize(Random rnd)
        {
            OnOff = rnd.NextDouble() > 0.5;
            // Random.Next excludes its upper bound, so the +1 makes SeqRunMax reachable. The same
            // holds for each draw below.
            Runs = rnd.Next(_config.SeqRunMin, _config.SeqRunMax + 1);
            CycleTime = rnd.Next(_config.CycleMin, _config.CycleMax + 1);
            //per-channel setup, pulses end within the cycle
            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                // The pulse length is capped at CycleTime so that a pulse can fit inside the
                // cycle.
                int dur = rnd.Next(_config.DurationMin, Math.Min(_config.DurationMax, CycleTime) + 1);
                if (rnd.NextDouble() > 0.5 && dur < CycleTime) {
                    // The start is capped so that the pulse ends by CycleTime. For example,
                    // CycleTime 100 and dur 30 give an on time of at most 70 and an off time of at
                    // most 100. Random.Next throws if OnMin exceeds that cap.
                    _iOnTime[i] = rnd.Next(_config.OnMin, Math.Min(_config.OnMax, CycleTime - dur) + 1);
                    _iOffTime[i] = _iOnTime[i] + dur;
                } else {
                    // Channels left off, or whose pulse would fill the whole cycle, get both times
                    // 0.
                    _iOnTime[i] = 0;
                    _iOffTime[i] = 0;
                }
            }
            Changed = true;
        }
    } //end of class Sequence
} //end of namespace
