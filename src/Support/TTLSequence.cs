/*
 * Holds one numbered TTL pulse sequence: a run count, a cycle time, and one on time and one off
 * time per channel. Limits come from the Config passed to the constructor. The channel setters and
 * Set write their values and then call Validate, which checks the whole sequence; the channel
 * setters zero the edited channel if that check fails. Validate also changes data: it zeroes the
 * on time of every channel whose off time is 0, and it rewrites ErrorStr. XMLWrite and the two
 * XMLRead overloads store and load the sequence as an XML file; the file-level reader passes the
 * sequence element to the node-level reader.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace BeldaZa.Support {
    /// <summary>
    /// Within a cycle a channel's pulse runs from its on time to its off time, so its duration is
    /// off minus on. An off time of 0 marks the channel as unused, and Validate then forces its on
    /// time to 0.
    /// </summary>
    public class TTLSequence {
        // XML strings------------------------
        public const string TTL_STR = "TTL_Definition";
        public const string DATE_STR = "Date"; //time stamp when series file was created
        public const string FILE_STR = "File"; //filename that this series came from
        public const string SEQUENCE_STR = "TTL_Sequence";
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

        /// <summary>
        /// XMLWrite sets this to the target path. XMLRead replaces it with the File element, or
        /// with "FAILED READING FILE" when the read fails.
        /// </summary>
        public string FileName { get; set; }

        //for Assay Scheduler, avoids conversion
        public int[] OnTimes() { return _iOnTime; }
        public int[] OffTimes() { return _iOffTime; }

        //////////////////////////////////////////////////////////////////////////
        // Sequence variable
        int[] _iOnTime = new int[Message.SEQ_CH_CNT];
        int[] _iOffTime = new int[Message.SEQ_CH_CNT];
        /// <summary>
        /// XMLWrite refreshes this before writing the Date element, and XMLRead parses that element
        /// back into it.
        /// </summary>
        DateTime _date = DateTime.Now;
        //////////////////////////////////////////////////////////////////////////
        public TTLSequence(int num, Config config)
        {
            // This must be assigned before Clear runs, because Clear reads CycleMin from it.
            _config = config;
            Clear("Default");
            // Clear does not touch Num, so Num is set after the reset.
            Num = num;
        }
       /// <summary>
       /// Resets to one run at the minimum cycle time, with every channel on at 0 and off at 50, a
       /// 50-unit pulse. It marks the sequence Changed and clears the error text, but it does not
       /// validate.
       /// </summary>
       public void Clear(string desc)
        {
            Description = desc;
            Runs = 1;
            CycleTime = _config.CycleMin;
            Changed = true;
            OnOff = false;
            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                _iOnTime[i] = 0;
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

        public bool GetOnOff(int chan)
        {
            //all channels are forced on
            return true;
        }
        /// <summary>
        /// Only an unused channel (off time 0) is altered, by giving it a default-length pulse; for
        /// example, on time 200 with DurationDefault 100 gives off time 300. Validate then checks
        /// the whole sequence, so a failure in Num, Runs or any other channel also zeroes this
        /// channel.
        /// </summary>
        public void SetOnOff(int chan, bool set)
        {
            if(chan<0 || chan >=Message.SEQ_CH_CNT)
            {
                return;
            }
            // initial on/off
            if (_iOffTime[chan] == 0)
            {
                _iOffTime[chan] = _iOnTime[chan] + _config.DurationDefault;
            }
            // clear if validation fails
            if (!Validate()) {
                _iOnTime[chan] = 0;
                _iOffTime[chan] = 0;
            }
        }
        /// <summary>
        /// Returns -1 for a channel index outside the array; in-range channels always return a
        /// value of 0 or more.
        /// </summary>
        public int OnTime(int chan) 
        {
            if(chan<0 || chan >=Message.SEQ_CH_CNT)
            {
                return -1;
            }
            return _iOnTime[chan];
        }
        /// <summary>
        /// Moving the on time shifts the off time by the same amount, so the pulse keeps its
        /// duration. For example, on 100 and off 250 with a new on time of 300 gives diff 200 and
        /// off 450; the duration stays 150.
        /// </summary>
        public void OnTime(int chan, int value)
        {
            int diff = 0;
            if (chan < 0 || chan >= Message.SEQ_CH_CNT) {
                return;
            }
            diff = value - _iOnTime[chan];
            _iOnTime[chan] =value;
            _iOffTime[chan] += diff;
            // clear if validation fails
            if (!Validate()) {
                _iOnTime[chan] = 0;
                _iOffTime[chan] = 0;
            }
        }
        public int OffTime(int chan) 
        {
            if(chan<0 || chan >=Message.SEQ_CH_CNT)
            {
                return -1;
            }
            return _iOffTime[chan];
        }
        /// <summary>
        /// Only the off time moves here, so the duration changes. Writing 0 turns the channel off,
        /// and Validate then zeroes its on time.
        /// </summary>
        public void OffTime(int chan, int value)
        {
            if(chan<0 || chan >=Message.SEQ_CH_CNT)
            {
                return;
            }
            _iOffTime[chan] = value;
            // clear if validation fails
            if (!Validate()) {
                _iOnTime[chan] = 0;
                _iOffTime[chan] = 0;
            }
        }
        /// <summary>
        /// Runs and CycleTime are assigned before the array lengths are checked, so a length
        /// mismatch returns false with those two already changed and the channels unchanged. The
        /// arrays are copied element by element, so the caller's arrays are not shared. The result
        /// overwrites Description and clears Changed.
        /// </summary>
        public bool Set(int runs, int cycletime, int[] on, int[] off)
        {
            Runs = runs;
            CycleTime = cycletime;
            if (on.GetLength(0) != Message.SEQ_CH_CNT || off.GetLength(0) != Message.SEQ_CH_CNT) {
                return false;
            }
            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                _iOnTime[i] = on[i];
                _iOffTime[i] = off[i];
            }
            Changed = false;
            if (Validate()) {
                Description = "VALID DOWNLOAD";
                return true;
            } else {
                Description = "INVALID DOWNLOAD";
                return false;
            }
        }
        /// <summary>
        /// The ref parameters receive the internal arrays themselves, so the caller then shares
        /// them with this object. The returned value comes from Validate, which may zero on times
        /// as a side effect.
        /// </summary>
        public bool Get(ref int run, ref int cycletime, ref int[] on, ref int[] off)
        {
            run = Runs;
            cycletime = CycleTime;
            on = _iOnTime;
            off = _iOffTime;
            return Validate();
        }
        /// <summary>
        /// Checks run in this order and stop at the first failure: Num in 1..SEQ_MAX_CNT, Runs
        /// within SeqRunMin..SeqRunMax, the array lengths, then each channel in turn. CycleTime is
        /// not checked here.
        /// </summary>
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
            //channel arrays
            if (_iOnTime.GetLength(0) != Message.SEQ_CH_CNT || _iOffTime.GetLength(0) != Message.SEQ_CH_CNT) {
                ErrorStr += ", illegal channels";
                return false;
            }
            //test each individual channel: on off and duration
            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                // ErrorStr is rebuilt for each channel, so a failure names the channel. For
                // example, channel 2 of sequence 3 gives "SEQ#3, Chan2 , on time or duration out
                // of range".
                ErrorStr = "SEQ#" + Num.ToString() + ", Chan" + (i + 1).ToString() + " ";
                //OFF => on time = 0
                if (_iOffTime[i] == 0) {
                    // Zeroing the on time makes every unused channel read 0-0, which Compare and
                    // the XML output then see.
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
            int dur = 0;
            if (_iOffTime[index] == 0) {
                dur = 0;
            } else {
                dur = _iOffTime[index] - _iOnTime[index];
            }
            //minimum on time
            if (value < 0) {
                return false;
            }

            if (value < _config.OnMin) {
                return false;
            }
            //max on time
            if (value > _config.OnMax) {
                return false;
            }
            //duration =0 for onoff is empty
            if (dur == 0) {
                return true;
            }
            //min duration
            if (dur < _config.DurationMin || dur > _config.DurationMax) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// An off value of 0 means the channel is unused and passes. Any other value must be
        /// non-negative, and its distance from the stored on time must lie within
        /// DurationMin..DurationMax; for example, on 100 and value 250 give a duration of 150.
        /// </summary>
        public bool OffValid(int index, int value)
        {
            //duration
            int dur = 0;
            if (value == 0) {
                dur = _config.DurationMin;
            } else {
                dur = value - _iOnTime[index];
                //min turn off time
                if (value < 0) {
                    return false;
                }
                //min duration
                if (dur < _config.DurationMin || dur > _config.DurationMax) {
                    return false;
                }
            }
            return true;
        }
        //minimum from largest end time
        public int CycleTime_MinLegal()
        {
            int iMax = 0;
            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                //find max end time
                if (iMax < _iOffTime[i]) {
                    iMax = _iOffTime[i];
                }
            }
            return iMax;
        }
        //cycle - the last end time
        public int DeadTime()
        {
            return CycleTime - CycleTime_MinLegal();
        }
        /// <summary>
        /// Calling Validate here can zero on times and rewrite ErrorStr as a side effect. Only
        /// channels with a non-zero off time are listed, as "n: on-off" with n 1-based.
        /// </summary>
        public override string ToString()
        {
            string str = "-----------" + Environment.NewLine;
            str = str + "SEQ:" + Num.ToString() +" " + OnOff.ToString() + Environment.NewLine;
            str = str + "Runs:" + Runs.ToString() + Environment.NewLine;
            str = str + "CycleTime: NA" + Environment.NewLine;
            str = str + "Description:" + Description + Environment.NewLine;
            str = str + "VALID:" + Validate().ToString() + Environment.NewLine;
            if (ErrorStr != "") {
                str = str + "ERROR:" + ErrorStr + Environment.NewLine;
            }
            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                if (_iOffTime[i] != 0) {
                    str = str + (i + 1).ToString() + ": " + _iOnTime[i].ToString() + "-" + _iOffTime[i].ToString() + Environment.NewLine;
                }
            }
            str += Environment.NewLine;
            return str; 
        }

      //  XML read and write operations
        // Make the xml file
        public bool XMLWrite(string filename)
        {
            System.Xml.XmlWriterSettings xmlSettings = new System.Xml.XmlWriterSettings();
            xmlSettings.Indent = true;
            xmlSettings.OmitXmlDeclaration = true;

            System.Xml.XmlWriter writer;

            int i=0;

            try
            {
                FileName = filename;
                _date = DateTime.Now;
                writer = System.Xml.XmlWriter.Create(filename, xmlSettings);

                writer.WriteStartElement(TTL_STR);  //Laser Cell Series 
                    writer.WriteElementString(DATE_STR, _date.ToString()); //tack in current date and time.
                    writer.WriteElementString(FILE_STR, FileName);

                // The sequence number goes in a Num attribute, and each Channel element carries
                // its 1-based Num attribute. The node-level XMLRead requires both to match.
                writer.WriteStartElement(SEQUENCE_STR);  //Laser Cell Sequence follows
                    writer.WriteAttributeString(NUM_STR, Num.ToString());
                    writer.WriteElementString(ON_STR, OnOff.ToString());
                    writer.WriteElementString(RUNS_STR, Runs.ToString());
                     writer.WriteElementString(CYCLE_STR, CycleTime.ToString());
                    writer.WriteElementString(TEXT_STR, Description);
                        //loop here for the set
                        for(i=0; i<Message.SEQ_CH_CNT; i++)
                        {
                            writer.WriteStartElement(CHAN_STR);
                                writer.WriteAttributeString(NUM_STR, (i+1).ToString());
                                writer.WriteElementString(ONTIME_STR, _iOnTime[i].ToString());
                                writer.WriteElementString(OFFTIME_STR, _iOffTime[i].ToString());
                            writer.WriteEndElement();
                        }
                    writer.WriteEndElement();//Sequence
                    writer.WriteEndElement();//TTL definition
                writer.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("TTL File Save Failed, " + e.Message, "ERROR");
                return false;
            }

            return true;
        }

        // Read the xml file
        public bool XMLRead(string file, bool bPrompt)
        {
            string name = "???";
            string innerText = "???";
            int i = 0;
            string xmlerr = "[TTL File level error] ";

            FileName = "FAILED READING FILE";

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            try
			{	
                //  Open the XML document 
                doc.Load(file);
                //  Get the nodes under the document 
                XmlNodeList nodelist = doc.DocumentElement.ChildNodes;   
                //  Loop through and read in the header values and sequences 
                foreach (System.Xml.XmlNode node in nodelist)
                {
                    // A text-only element such as Date has one child, its text node, so only an
                    // element with two or more children is read as the sequence. An element that
                    // has a single child is treated as a header item, and an unknown header name
                    // throws.
                    if (node.ChildNodes.Count > 1)
                    {
                        XMLRead(node);
                        i++;
                    }//Header parameters
                    else
                    {
                        name = node.Name;
                        innerText = node.InnerText;
                        if (name == DATE_STR) {
                            // _date.ToString() and DateTime.Parse both use the current culture, so
                            // a file reads back only under a culture that can parse the written
                            // date.
                            _date = DateTime.Parse(innerText);
                        } else if (name == FILE_STR) {
                            FileName = innerText;
                        } else if (name == TEXT_STR) {
                            Description = innerText;
                        } else if (name == RUNS_STR) {
                            Runs = Convert.ToInt32(innerText);
                        } else {
                            throw new Exception(xmlerr + "Failed xml read in Series");
                        }
                    } 
                }//end of foreach (System.Xml.XmlNode node in nodelist)
			}//end of try
			catch (Exception e)
			{
                if (bPrompt) {
				    MessageBox.Show("Failed to read xml series file, " + e.Message, "ERROR");
                }
                FileName = "FAILED READING FILE";
				return false;
			}
            return Validate();
        }

         // Sequence XML read operations
         public void XMLRead(System.Xml.XmlNode SeriesNode)
        {		
            string name, innerText;
		    int i=-1;
            int iSeqNum =-1;
            int chan = 0;

            //Sequence number match
            innerText = SeriesNode.Attributes.GetNamedItem(NUM_STR).InnerText;
            iSeqNum = Convert.ToInt32(innerText);
            //Sequence number embedded, match
            if (Num != iSeqNum) {
                throw new Exception("Failed xml read, Seq Num match");
            }

				foreach (XmlNode node in SeriesNode.ChildNodes)
				{
                    //Channel-----------
                    if (node.ChildNodes.Count > 1)
                    {
                        //Number value of channel
                        innerText = node.Attributes.GetNamedItem(NUM_STR).InnerText;
                        i = Convert.ToInt32(innerText);
                        // For example, the third Channel element must carry Num="3", since chan is
                        // 2 at that point.
                        if (i != chan + 1) {
                            throw new Exception("Failed xml read, Sequence [channel number failed match]");
                        }
                        foreach (XmlNode subnode in node.ChildNodes)
                        {	
                            name = subnode.Name;
					        innerText = subnode.InnerText;
                            if (name == ONTIME_STR) {
                                _iOnTime[chan] = Convert.ToInt32(innerText);
                            } else if (name == OFFTIME_STR) {
                                _iOffTime[chan] = Convert.ToInt32(innerText);
                            } else {                            
                                throw new Exception("Failed xml read in Sequence, unkown item in channel data");

                            }
                        }//end of foreach (System.Xml.XmlNode subnode in node.ChildNodes)

                        //next channel
                        chan++;

                    }//Header parameters
                    else
                    {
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
                // This is reached only when every node was parsed; any throw leaves Changed as it
                // was.
                Changed = true;
        }//end of XMLRead(XmlNode SeriesNode)

        /// <summary>
        /// Compares OnOff, Runs, CycleTime and every channel's on and off times, but not Num or
        /// Description. The result uses this object's number; for example, sequence 5 gives "SEQ5
        /// OK" or "SEQ5 FAILED" followed by a newline.
        /// </summary>
        public string Compare(TTLSequence seq)
        {
            bool bMatch = true;
            string strResult = "";

            if (OnOff != seq.OnOff) {
                bMatch = false;
            }

            if (Runs != seq.Runs) {
                bMatch = false;
            }

            if (CycleTime != seq.CycleTime) {
                bMatch = false;
            }

            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                if (_iOnTime[i] != seq._iOnTime[i]) {
                    bMatch = false;
                }
                if (_iOffTime[i] != seq._iOffTime[i]) {
                    bMatch = false;
                }
            }
            if (bMatch) {
                strResult = " OK";
            } else {
                strResult = " FAILED";
            }

            return "SEQ" + this.Num.ToString() + strResult + Environment.NewLine;
        }

        // setup for a random TTL sequence
        public void Randomize(Random rnd)
        {
            bool bOn= true;
            //Randomly pick on/offi
            if (rnd.NextDouble() > 0.5) {
                OnOff = true;
            } else {
                OnOff = false;
            }
            Runs = rnd.Next(3000);
            //cell cycle time, min cycle time 1000usec
            CycleTime = Convert.ToInt32(_config.CycleMax * rnd.NextDouble());
            if (CycleTime < 1000) {
                CycleTime = 1000;
            }
            //per-channel setup
            for (int i = 0; i < Message.SEQ_CH_CNT; i++) {
                if (rnd.NextDouble() > 0.5) {
                    bOn = true;
                } else {
                    bOn = false;
                }
                if (bOn) {
                    // An active channel starts anywhere in the cycle, and its duration is drawn
                    // from DurationMin up to but not including DurationMax.
                    _iOnTime[i] = Convert.ToInt32(CycleTime * rnd.NextDouble());
                    _iOffTime[i] = rnd.Next(_config.DurationMin, _config.DurationMax) + _iOnTime[i];
                    //avoid pulses that extend for more than a cycle, max off of cycletmie -100
                    if (_iOffTime[i] >= CycleTime - 100) {
                        _iOnTime[i] = rnd.Next(100);
                        _iOffTime[i] = rnd.Next(_config.DurationMin, _config.DurationMax) + _iOnTime[i];
                    }
                } else {
                    // An inactive channel gets a random on time and off 0; the Validate call below
                    // then zeroes that on time.
                    _iOnTime[i] = rnd.Next(800);
                    _iOffTime[i] = 0;
                }
            }
            // The result is not returned; afterwards ErrorStr is empty when the random sequence is
            // valid, or otherwise names the first failure.
            Validate();
        }
    } //end of class TTLSeq
} //end of namespace
