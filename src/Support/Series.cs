/*
 * Holds a series of Message.SEQ_MAX_CNT Sequence objects together with series-level run counts, a
 * continuous flag and a hardware trigger value, and checks them against limits taken from the
 * shared Config. XMLWrite and XMLRead save and load the whole set as one XML element tree, and
 * XMLRead ends by running Validate, so a successful load also means the values passed validation.
 * Change tracking is split between _bChanged for the series itself and each Sequence's own Changed
 * flag, and Changed() combines them. Several methods also copy each sequence's OnOff into _bOnOff,
 * the array GetOnOff hands out.
 */
namespace BeldaZa.Support
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml;

    public class Series
    {
        /// <summary>
        /// Series-level dirty flag only; Changed() ORs it with every sequence's Changed flag, so
        /// clearing it alone does not make the series report unchanged.
        /// </summary>
        private bool _bChanged;
        /// <summary>
        /// Snapshot of each sequence's OnOff, where index i belongs to sequence number i+1. It is
        /// refreshed only by the constructor, Validate, XMLRead, Changed() and DownloadComplete, so
        /// between those calls it can lag behind the sequences.
        /// </summary>
        private bool[] _bOnOff;
        private Config _config;
        /// <summary>
        /// Filled with exactly SEQ_MAX_CNT entries by the constructor; the other methods index it
        /// from 0 to SEQ_MAX_CNT-1 without range checks.
        /// </summary>
        private List<Sequence> _Seqs = new List<Sequence>();
        /// <summary>
        /// XML element names shared by XMLWrite and XMLRead; ToString writes its own literal labels
        /// instead.
        /// </summary>
        public const string SERIES_STR = "Series";
        public const string DATE_STR = "Date";
        public const string FILE_STR = "File";
        public const string TEXT_STR = "Description";
        public const string RUNS_STR = "Runs";
        public const string CBRUNS_STR = "CBRuns";
        public const string RANDOMRUNS_STR = "RandomRuns";
        public const string CONTINUOUS_STR = "Continuous";
        public const string HARDWARETRIGGER_STR = "HardwareTrigger";
        /// <summary>
        /// Set at construction, replaced with the current time on every XMLWrite and with the
        /// parsed Date element on XMLRead.
        /// </summary>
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
            _bOnOff = new bool[Message.SEQ_MAX_CNT];
            for (int i = 0; i < Message.SEQ_MAX_CNT; i++)
            {
                // Sequence numbers start at 1, so _Seqs[0] is sequence 1.
                Sequence item = new Sequence(i + 1, _config);
                _bOnOff[i] = item.OnOff;
                _Seqs.Add(item);
            }
        }

        /// <summary>
        /// Returns null rather than throwing for any pos outside 0 to SEQ_MAX_CNT-1; for example
        /// pos equal to SEQ_MAX_CNT gives null.
        /// </summary>
        public Sequence GetSeq(int pos)
        {
            if ((pos >= 0) && (pos < Message.SEQ_MAX_CNT))
            {
                return _Seqs[pos];
            }
            return null;
        }

        /// <summary>
        /// Checks Runs, CBRuns and RandomRuns in that order against the inclusive range
        /// SeriesRunMin..SeriesRunMax, then each sequence in index order, and stops at the first
        /// failure. ErrorStr holds only that first message and is not cleared on success. _bOnOff
        /// is refreshed only up to the failing sequence; later entries keep their old values.
        /// </summary>
        public bool Validate()
        {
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
            for (int i = 0; i < Message.SEQ_MAX_CNT; i++)
            {
                Sequence sequence = _Seqs[i];
                _bOnOff[i] = sequence.OnOff;
                if (!sequence.Validate())
                {
                    ErrorStr = sequence.ErrorStr;
                    return false;
                }
            }
            return true;
        }

        public override string ToString()
        {
            string str = "Series - START" + Environment.NewLine
                + "Date:" + _date.ToString() + Environment.NewLine
                + "File:" + FileName + Environment.NewLine
                + "Description:" + Description + Environment.NewLine
                + "Continuous:" + Continuous.ToString() + Environment.NewLine
                + "HardwareTrigger:" + HardwareTrigger.ToString() + Environment.NewLine
                + "Runs:" + Runs.ToString() + Environment.NewLine
                + "CBRuns:" + CBRuns.ToString() + Environment.NewLine
                + "RandomRuns:" + RandomRuns.ToString() + Environment.NewLine + Environment.NewLine;
            // Sequences that are off print only a one-line "SEQ:n OFF" marker instead of their
            // full text.
            for (int i = 0; i < Message.SEQ_MAX_CNT; i++)
            {
                Sequence sequence = _Seqs[i];
                if (sequence.OnOff)
                {
                    str = str + sequence.ToString();
                }
                else
                {
                    str = str + "SEQ:" + sequence.Num.ToString() + " OFF" + Environment.NewLine;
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
                // FileName and _date are updated before the file is opened, so they change even if
                // the write then fails.
                FileName = filename;
                _date = DateTime.Now;
                writer = XmlWriter.Create(filename, settings);
                writer.WriteStartElement(SERIES_STR);
                writer.WriteElementString(DATE_STR, _date.ToString());
                writer.WriteElementString(FILE_STR, FileName);
                writer.WriteElementString(TEXT_STR, Description);
                writer.WriteElementString(CONTINUOUS_STR, Continuous.ToString());
                writer.WriteElementString(HARDWARETRIGGER_STR, HardwareTrigger.ToString());
                writer.WriteElementString(RUNS_STR, Runs.ToString());
                writer.WriteElementString(CBRUNS_STR, CBRuns.ToString());
                writer.WriteElementString(RANDOMRUNS_STR, RandomRuns.ToString());
                // Every sequence is written, on or off, inside the Series element, which is what
                // lets XMLRead fill sequences by position.
                for (int i = 0; i < Message.SEQ_MAX_CNT; i++)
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

        /// <summary>
        /// On success the result is Validate's, so a well-formed file with out-of-range run counts
        /// still returns false, with the reason in ErrorStr.
        /// </summary>
        public bool XMLRead(string file, bool bPrompt)
        {
            string name = "???";
            string innerText = "???";
            int seqIndex = 0;
            Sequence sequence;
            string xmlerr = "[Series level error] ";
            // FileName starts as the failure marker and is replaced only by a File element; a file
            // without one leaves the marker in place even when the read succeeds.
            FileName = "FAILED READING FILE";
            XmlDocument document = new XmlDocument();
            try
            {
                document.Load(file);
                XmlNodeList childNodes = document.DocumentElement.ChildNodes;
                foreach (XmlNode node in childNodes)
                {
                    // Elements with more than one child node are taken as sequences and assigned
                    // in document order to _Seqs[0], _Seqs[1] and so on; a file with more than
                    // SEQ_MAX_CNT of them throws on the list index and the read fails. Sequences
                    // not present in the file keep their earlier values.
                    if (node.ChildNodes.Count > 1)
                    {
                        sequence = _Seqs[seqIndex];
                        sequence.XMLRead(node);
                        _bOnOff[seqIndex] = sequence.OnOff;
                        seqIndex++;
                    }
                    else
                    {
                        name = node.Name;
                        innerText = node.InnerText;
                        if (name == DATE_STR)
                        {
                            // DateTime.Parse and the DateTime.ToString used by XMLWrite both use
                            // the current culture.
                            _date = DateTime.Parse(innerText);
                        }
                        else if (name == FILE_STR)
                        {
                            FileName = innerText;
                        }
                        else if (name == TEXT_STR)
                        {
                            Description = innerText;
                        }
                        else if (name == CONTINUOUS_STR)
                        {
                            Continuous = Convert.ToBoolean(innerText);
                        }
                        else if (name == HARDWARETRIGGER_STR)
                        {
                            HardwareTrigger = Convert.ToInt32(innerText);
                        }
                        else if (name == RUNS_STR)
                        {
                            Runs = Convert.ToInt32(innerText);
                        }
                        else if (name == CBRUNS_STR)
                        {
                            CBRuns = Convert.ToInt32(innerText);
                        }
                        else if (name == RANDOMRUNS_STR)
                        {
                            RandomRuns = Convert.ToInt32(innerText);
                        }
                        else
                        {
                            // Any unknown leaf element aborts the whole read; fields parsed before
                            // it keep their new values.
                            throw new Exception(xmlerr + "Failed xml read in Series");
                        }
                    }
                }
                // After a load everything is marked changed, so Changed() returns true until
                // DownloadComplete or the flags are cleared.
                for (int i = 0; i < Message.SEQ_MAX_CNT; i++)
                {
                    _Seqs[i].Changed = true;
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

        /// <summary>
        /// Besides combining the flags, this refreshes all of _bOnOff from the sequences.
        /// </summary>
        public bool Changed()
        {
            bool bChanged = _bChanged;
            for (int i = 0; i < Message.SEQ_MAX_CNT; i++)
            {
                Sequence sequence = _Seqs[i];
                bChanged |= sequence.Changed;
                _bOnOff[i] = sequence.OnOff;
            }
            return bChanged;
        }

        /// <summary>
        /// Sets only the series-level flag; sequence flags are untouched, so Changed() can still
        /// return true after Changed(false).
        /// </summary>
        public void Changed(bool state)
        {
            _bChanged = state;
        }

        /// <summary>
        /// Clears every sequence's Changed flag, then validates. The outcome overwrites Description
        /// with "VALID DOWNLOAD" or "INVALID DOWNLOAD"; on the invalid path _bChanged is set so
        /// Changed() keeps reporting true.
        /// </summary>
        public bool DownloadComplete()
        {
            for (int i = 0; i < Message.SEQ_MAX_CNT; i++)
            {
                Sequence sequence = _Seqs[i];
                sequence.Changed = false;
                _bOnOff[i] = sequence.OnOff;
            }
            bool bValid = this.Validate();
            if (!bValid)
            {
                Description = "INVALID DOWNLOAD";
                _bChanged = true;
                return bValid;
            }
            Description = "VALID DOWNLOAD";
            _bChanged = false;
            return bValid;
        }

        public bool[] GetOnOff()
        {
            // Returns the internal array itself, so the caller sees later refreshes and any writes
            // it makes affect this series.
            return _bOnOff;
        }

        /// <summary>
        /// Sums CycleTime times Runs over sequences that are on; the series-level run counts are
        /// not applied. For example, sequences of 250 ms with 4 runs and 100 ms with 2 runs give
        /// 1200.
        /// </summary>
        public int SeriesTimeMS()
        {
            int ms = 0;
            for (int i = 0; i < Message.SEQ_MAX_CNT; i++)
            {
                Sequence sequence = _Seqs[i];
                if (sequence.OnOff)
                {
                    ms += sequence.CycleTime * sequence.Runs;
                }
            }
            return ms;
        }

        public string SeriesTimeString()
        {
            double ms = this.SeriesTimeMS();
            // 1200 ms becomes "1.200 Sec"; F3 uses the current culture's decimal separator.
            return ((ms / 1000.0).ToString("F3") + " Sec");
        }

        /// <summary>
        /// Compares only the sequences, pairing each index with the same index in the other series;
        /// series-level fields are not compared.
        /// </summary>
        public string Compare(Series series)
        {
            string str = "SERIES COMPARE=>" + Environment.NewLine;
            for (int i = 0; i < Message.SEQ_MAX_CNT; i++)
            {
                str = str + _Seqs[i].Compare(series._Seqs[i]);
            }
            return str;
        }

        public void Randomize(Random rnd)
        {
            for (int i = 0; i < Message.SEQ_MAX_CNT; i++)
            {
                _Seqs[i].Randomize(rnd);
            }
            // The validation result is discarded, but ErrorStr and _bOnOff are still updated by
            // it.
            this.Validate();
        }
    }
}
