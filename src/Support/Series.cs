namespace BeldaZa.Support
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml;

    public class Series
    {
        private bool _bChanged;
        private bool[] _bOnOff;
        private Config _config;
        private List<Sequence> _Seqs = new List<Sequence>();
        public const string SERIES_STR = "Series";
        public const string DATE_STR = "Date";
        public const string FILE_STR = "File";
        public const string TEXT_STR = "Description";
        public const string RUNS_STR = "Runs";
        public const string CBRUNS_STR = "CBRuns";
        public const string RANDOMRUNS_STR = "RandomRuns";
        public const string CONTINUOUS_STR = "Continuous";
        public const string HARDWARETRIGGER_STR = "HardwareTrigger";
        private DateTime _date = DateTime.Now;

        public bool Continuous { get; set; }
        public int HardwareTrigger { get; set; }
        public int Runs { get; set; }
        public int CBRuns { get; set; }
        public int RandomRuns { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public string ErrorStr { get; set; }

        public Series(Config config)
        {
            _config = config;
            _bChanged = false;
            Continuous = false;
            HardwareTrigger = 0;
            Runs = 1;
            CBRuns = 1;
            RandomRuns = 1;
            Description = "Default";
            FileName = "";
            _bOnOff = new bool[0x19];
            _bChanged = false;
            for (int i = 0; i < 0x19; i++)
            {
                Sequence item = new Sequence(i + 1, _config);
                _bOnOff[i] = item.OnOff;
                _Seqs.Add(item);
            }
        }

        public Sequence GetSeq(int pos)
        {
            if ((pos >= 0) && (pos < 0x19))
            {
                return _Seqs[pos];
            }
            return null;
        }

        public bool Validate()
        {
            bool flag = true;
            if ((Runs < _config.SeriesRunMin) || (Runs > _config.SeriesRunMax))
            {
                ErrorStr = "illegal number of runs";
                return false;
            }
            if ((CBRuns < _config.SeriesRunMin) || (CBRuns > _config.SeriesRunMax))
            {
                ErrorStr = "illegal number of CB runs";
                return false;
            }
            if ((RandomRuns < _config.SeriesRunMin) || (RandomRuns > _config.SeriesRunMax))
            {
                ErrorStr = "illegal number of Random runs";
                return false;
            }
            for (int i = 0; i < 0x19; i++)
            {
                Sequence sequence = _Seqs[i];
                _bOnOff[i] = sequence.OnOff;
                flag = sequence.Validate();
                if (!flag)
                {
                    ErrorStr = sequence.ErrorStr;
                    return false;
                }
            }
            return true;
        }

        public override string ToString()
        {
            string str = "";
            string[] strArray2 = new string[] { str, "Series - START", Environment.NewLine, "Date:", _date.ToString(), Environment.NewLine, "File:", FileName, Environment.NewLine, "Description:", Description, Environment.NewLine, "Continuous:", Continuous.ToString(), Environment.NewLine, "HardwareTrigger:", HardwareTrigger.ToString(), Environment.NewLine, "Runs:", Runs.ToString(), Environment.NewLine, "CBRuns:", CBRuns.ToString(), Environment.NewLine, "RandomRuns:", RandomRuns.ToString(), Environment.NewLine, Environment.NewLine };
            str = string.Concat(strArray2);
            for (int i = 0; i < 0x19; i++)
            {
                Sequence sequence = _Seqs[i];
                if (sequence.OnOff)
                {
                    str = str + sequence.ToString();
                }
                else
                {
                    string[] textArray1 = new string[] { str, "SEQ:", sequence.Num.ToString(), " OFF", Environment.NewLine };
                    str = string.Concat(textArray1);
                }
            }
            return (str + "Series - END" + Environment.NewLine + Environment.NewLine);
        }

        public bool XMLWrite(string filename)
        {
            XmlWriter writer;
            XmlWriterSettings settings = new XmlWriterSettings {
                Indent = true,
                OmitXmlDeclaration = true
            };
            try
            {
                FileName = filename;
                _date = DateTime.Now;
                writer = XmlWriter.Create(filename, settings);
                writer.WriteStartElement("Series");
                writer.WriteElementString("Date", _date.ToString());
                writer.WriteElementString("File", FileName);
                writer.WriteElementString("Description", Description);
                writer.WriteElementString("Continuous", Continuous.ToString());
                writer.WriteElementString("HardwareTrigger", HardwareTrigger.ToString());
                writer.WriteElementString("Runs", Runs.ToString());
                writer.WriteElementString("CBRuns", CBRuns.ToString());
                writer.WriteElementString("RandomRuns", RandomRuns.ToString());
                for (int i = 0; i < 0x19; i++)
                {
                    _Seqs[i].XMLWrite(writer);
                }
                writer.WriteEndElement();
                writer.Close();
            }
            catch (Exception exception)
            {
                MessageBox.Show("Series Save Failed, " + exception.Message, "ERROR");
                return false;
            }
            return true;
        }

        public bool XMLRead(string file, bool bPrompt)
        {
            string name = "???";
            string innerText = "???";
            int num = 0;
            Sequence sequence;
            string text1 = "[Series level error] ";
            FileName = "FAILED READING FILE";
            XmlDocument document = new XmlDocument();
            try
            {
                document.Load(file);
                XmlNodeList childNodes = document.DocumentElement.ChildNodes;
                foreach (XmlNode node3 in childNodes)
                {
                    if (node3.ChildNodes.Count > 1)
                    {
                        sequence = _Seqs[num];
                        sequence.XMLRead(node3);
                        _bOnOff[num] = sequence.OnOff;
                        num++;
                    }
                    else
                    {
                        name = node3.Name;
                        innerText = node3.InnerText;
                        if (name == "Date")
                        {
                            _date = DateTime.Parse(innerText);
                        }
                        else if (name == "File")
                        {
                            FileName = innerText;
                        }
                        else if (name == "Description")
                        {
                            Description = innerText;
                        }
                        else if (name == "Continuous")
                        {
                            Continuous = Convert.ToBoolean(innerText);
                        }
                        else if (name == "HardwareTrigger")
                        {
                            HardwareTrigger = Convert.ToInt32(innerText);
                        }
                        else if (name == "Runs")
                        {
                            Runs = Convert.ToInt32(innerText);
                        }
                        else if (name == "CBRuns")
                        {
                            CBRuns = Convert.ToInt32(innerText);
                        }
                        else
                        {
                            if (!(name == "RandomRuns"))
                            {
                                throw new Exception(text1 + "Failed xml read in Series");
                            }
                            RandomRuns = Convert.ToInt32(innerText);
                        }
                    }
                }
                for (int i = 0; i < 0x19; i++)
                {
                    sequence = _Seqs[i];
                    sequence.Changed = true;
                }
                _bChanged = true;
            }
            catch (Exception exception)
            {
                if (bPrompt)
                {
                    MessageBox.Show("Failed to read xml series file, " + exception.Message, "ERROR");
                }
                FileName = "FAILED READING FILE";
                return false;
            }
            return this.Validate();
        }

        public bool Changed()
        {
            bool flag = _bChanged;
            for (int i = 0; i < 0x19; i++)
            {
                Sequence sequence = _Seqs[i];
                flag |= sequence.Changed;
                _bOnOff[i] = sequence.OnOff;
            }
            return flag;
        }

        public void Changed(bool state)
        {
            _bChanged = state;
        }

        public bool DownloadComplete()
        {
            bool flag = false;
            for (int i = 0; i < 0x19; i++)
            {
                Sequence sequence = _Seqs[i];
                sequence.Changed = false;
                _bOnOff[i] = sequence.OnOff;
            }
            flag = this.Validate();
            if (!flag)
            {
                Description = "INVALID DOWNLOAD";
                _bChanged = true;
                return flag;
            }
            Description = "VALID DOWNLOAD";
            _bChanged = false;
            return flag;
        }

        public bool[] GetOnOff()
        {
            return _bOnOff;
        }

        public int SeriesTimeMS()
        {
            int num = 0;
            for (int i = 0; i < 0x19; i++)
            {
                Sequence sequence = _Seqs[i];
                if (sequence.OnOff)
                {
                    num += sequence.CycleTime * sequence.Runs;
                }
            }
            return num;
        }

        public string SeriesTimeString()
        {
            double num = this.SeriesTimeMS();
            return ((num / 1000.0).ToString("F3") + " Sec");
        }

        public string Compare(Series seriesC)
        {
            string str = "SERIES COMPARE=>" + Environment.NewLine;
            for (int i = 0; i < 0x19; i++)
            {
                Sequence sequence = _Seqs[i];
                Sequence sequence2 = seriesC._Seqs[i];
                str = str + sequence.Compare(sequence2);
            }
            return str;
        }

        public void Randomize(Random rnd)
        {
            for (int i = 0; i < 0x19; i++)
            {
                Sequence sequence = _Seqs[i];
                sequence.Randomize(rnd);
            }
            this.Validate();
        }
    }
}
