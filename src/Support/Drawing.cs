/*
 * Draws on WinForms paint surfaces: timing bars for the running sequence and for the editor's
 * sequence, and a tuning waveform plot with tick marks and reference marks. It also derives a rise
 * time from the same tuning samples. TuneData must come first: it converts raw samples with
 * SupportFuncs.ConvertWaveform, and every later tune method reads that converted array. TuneDraw
 * calls Tune_Range, which keeps the plot range in fields across repaints, and records the label
 * coordinates that TuneZeroPoint, TuneHighPoint and TuneHighValue hand back to the form.
 * TestingOnly_FireNewTune builds a synthetic waveform and feeds it to the form through
 * Main.PostMsgWaveform.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace BeldaZa.Support
    {
    public class Drawing
        {
        //AAAAAAAAAAAAAAAAAAAAAAAAA   MAIN COMPONENTS                                                  AAAAAAAAAAAAAAAAAAAAAAAAAAAAA

        //. IF YOU CHANGE THIS CHANGE RISETIME BELOW
        public const int LEADING_ZERO_AVERAGE = 20;
        public const int LEADING_ZERO_SKIP_BACK = 3;
        public const int BACK_SKIP = 3;
        /// <summary>
        /// ComputeRiseTimeString averages this many samples, ending just before its fixed stop
        /// index, to get the settled level; with a stop index of 99 that window is samples 79 to
        /// 98.
        /// </summary>
        public const int BACK_AREA_AVERAGE = 20;

        /// <summary>
        /// The 10% and 90% threshold search starts at sample 15, so a crossing in the first 15
        /// samples is never reported.
        /// </summary>
        private const int RISE_SEARCH_START = 15;

        /// <summary>
        /// The owning form; EditorDraw reads its _SeqEditor and the test waveform is posted back to
        /// it.
        /// </summary>
        private Main _main;
        private int[] _iRawTuningData;
        /// <summary>
        /// Converted samples produced by TuneData; the rise-time, range and plot code read only
        /// this array, never the raw one.
        /// </summary>
        private double[] _dTuningData;
        private double   _dTuneGain;
        private int      _iTuneOffset;
        /// <summary>
        /// Expected sample count: ComputeRiseTimeString gives up when fewer samples are loaded,
        /// TuneDraw uses it for the x scale before any data arrives, and the synthetic waveform is
        /// built with exactly this length.
        /// </summary>
        private int _points;
        private Random Testrnd;
        private Pen penBlack = new Pen(Color.Black);
        Random testRnd = new Random();
        /// <summary>
        /// One fill colour per channel, indexed by channel number; the constructor fills indices 0
        /// to 7, so Message.SEQ_CH_CNT must be at least 8 for the assignments to succeed.
        /// </summary>
        private SolidBrush[] brushes;

        /// <summary>
        /// When null, RunDraw draws only the empty outer frame.
        /// </summary>
        public Sequence SeqRunning { get; set; }

        public Drawing(Main caller, int wavePoints)
            {
            _main = caller;
            _points = wavePoints;
            Testrnd = new Random();
            brushes = new SolidBrush[Message.SEQ_CH_CNT];
            brushes[0] = new SolidBrush(Color.Red);
            brushes[1] = new SolidBrush(Color.Orange);
            brushes[2] = new SolidBrush(Color.Yellow);
            brushes[3] = new SolidBrush(Color.Green);
            brushes[4] = new SolidBrush(Color.Blue);
            brushes[5] = new SolidBrush(Color.Purple);
            brushes[6] = new SolidBrush(Color.Black);
            brushes[7] = new SolidBrush(Color.LightGray);
            }

        public void Clear(PaintEventArgs e)
            {
            e.Graphics.Clear(Color.White);
            }

        /// <summary>
        /// Splits the height into equal rows with integer division, so the leftover pixels are
        /// dropped. For example, a height of 100 over 8 channels gives rows of 12 and a frame of
        /// 96.
        /// </summary>
        public void RunDraw(PaintEventArgs e, int topX, int topY, int width, int height)
            {
            int i, x, y;
            int boxHeight = height / Message.SEQ_CH_CNT;
            int onvalue = 0;
            int boxWidth = width;
            Rectangle box;
            Point p1, p2;
            p1 = new Point();
            p2 = new Point();

            box = new Rectangle(topX, topY, boxWidth, Message.SEQ_CH_CNT * boxHeight);
            e.Graphics.DrawRectangle(penBlack, box);

            // The frame is drawn before this check, so an empty outline still appears when no
            // sequence is running.
            if (SeqRunning == null) return;
            int cycleTime     = SeqRunning.CycleTime;
            int[] onTime      = SeqRunning.OnTimes();
            int[] offTime     = SeqRunning.OffTimes();
            // Cycle time units per pixel. For example, a cycle of 1000 across 500 pixels gives 2,
            // so a channel on at 100 and off at 300 is drawn from topX+50 with a width of 100.
            double scale      = ((cycleTime * 1d) / boxWidth);

            for (i = 0; i < Message.SEQ_CH_CNT; i++)
                {
                onvalue = offTime[i] - onTime[i];
                y         = topY + i * boxHeight;
                // A bar is drawn only when the off time is positive and later than the on time;
                // other channels get just their end markers.
                if (onvalue > 0 && offTime[i] > 0)
                    {
                    x = (int)(topX + (onTime[i] / scale));
                    // The width parameter is reused here as the bar width. The later marker
                    // positions use boxWidth, which still holds the caller's original width.
                    width = (int)(onvalue / scale);
                    box = new Rectangle(x, y, width, boxHeight);
                    e.Graphics.DrawRectangle(penBlack, box);
                    e.Graphics.FillRectangle(brushes[i], box);
                    }
                // mark region as being continued from left
                p1.X = topX;              p1.Y = y + boxHeight;
                // Each marker is as long as the row is tall and runs along the row's bottom edge.
                // Both markers are drawn for every channel, with or without a bar.
                p2.X = topX + boxHeight;  p2.Y = y + boxHeight;
                e.Graphics.DrawLine(penBlack, p1, p2);
                // mark region as being continued to the right
                p1.X = topX + boxWidth - boxHeight;         p1.Y = y + boxHeight;
                p2.X = topX + boxWidth;                     p2.Y = y + boxHeight;
                e.Graphics.DrawLine(penBlack, p1, p2);
                }
            }

        /// <summary>
        /// Works like RunDraw, but the rows are a fixed 10 pixels tall whatever boxHeight is. The
        /// frame starts 5 pixels below the bottom of the given box, and the sequence comes from the
        /// form's editor rather than SeqRunning.
        /// </summary>
        public void EditorDraw(PaintEventArgs e, int boxX, int boxY, int boxWidth, int boxHeight, int groupHeight)
            {
            int i, x, y;
            int valueHeight = 10;
            int onvalue = 0;
            Point p1, p2;
            p1 = new Point();
            p2 = new Point();

            int width         = boxWidth;
            int topX          = boxX;                                     // because box starts at the left, no scrolling
            int topY          = boxHeight + boxY + valueHeight / 2;       // the middle of the box heignt
            Rectangle box = new Rectangle(topX, topY, width, Message.SEQ_CH_CNT * valueHeight);
            e.Graphics.DrawRectangle(penBlack, box);

            if (_main._SeqEditor == null) return;
            int cycleTime = _main._SeqEditor.CycleTime;
            // Same time-per-pixel scaling as RunDraw. The width variable is then overwritten with
            // each bar's width, while the markers use boxWidth.
            double scale = ((cycleTime * 1d) / width);
            int[] onTime = _main._SeqEditor.OnTimes();
            int[] offTime = _main._SeqEditor.OffTimes();

            for (i = 0; i < Message.SEQ_CH_CNT; i++)
                {
                onvalue = offTime[i] - onTime[i];
                y = topY + i * valueHeight;
                if (onvalue > 0 && offTime[i] > 0)
                    {
                    x = (int)(topX + (onTime[i] / scale));
                    width = (int)(onvalue / scale);
                    box = new Rectangle(x, y, width, valueHeight);
                    e.Graphics.DrawRectangle(penBlack, box);
                    e.Graphics.FillRectangle(brushes[i], box);
                    }
                // mark region as being continued from left
                p1.X = topX;
                p1.Y = y + valueHeight;
                p2.X = topX + valueHeight;
                p2.Y = y + valueHeight;
                e.Graphics.DrawLine(penBlack, p1, p2);
                // mark region as being continued to the right
                p1.X = topX + boxWidth - valueHeight;
                p1.Y = y + valueHeight;
                p2.X = topX + boxWidth;
                p2.Y = y + valueHeight;
                e.Graphics.DrawLine(penBlack, p1, p2);
                }
            }

        /// <summary>
        /// Requires TuneData to have been called, because Max is evaluated on the converted array
        /// before the length check. It needs at least _points samples and at least 99 for the fixed
        /// stop index. It returns "???" unless both crossings are found.
        /// </summary>
        public string ComputeRiseTimeString()
            {
            double pre;
            double post;
            int    i, j;
            int    iStopIndex = 99;

            pre = -1;
            post = -1;
            computedRiseTime = -1;
            double MaxV = _dTuningData.Max();
            int startB4rise = 0;
            int riseStart = 0;
            int riseEnd = 0;
            int StartNoise = 0;
            string riseTimeString = "???";

            // A short capture returns "???" straight away, before TuneMinValue or TuneMaxValue are
            // touched.
            if (_dTuningData.GetLength(0) < _points)
                return riseTimeString;

            for (i = 0; i < LEADING_ZERO_AVERAGE; i++)         // get leading zeros
                pre += _dTuningData[i];
            pre = pre / LEADING_ZERO_AVERAGE;

            if (iStopIndex > 0)
                {
                for (i = iStopIndex - BACK_AREA_AVERAGE; i < iStopIndex; i++)     // get back area 
                    post += _dTuningData[i];
                post = post / BACK_AREA_AVERAGE;

                for (i = RISE_SEARCH_START; i < iStopIndex; i++)
                    {
                    // The thresholds are truncated to integers. For example, a settled level of
                    // 1000 gives 100 and 900; if sample 22 first reaches 100 and sample 26 first
                    // reaches 900, the result is 26 - 22 + 1 = 5, shown as "5 mS". The value 0
                    // works as "not found" because the search never starts below 15.
                    if (startB4rise == 0 && _dTuningData[i] >= (int)(post * 0.10))
                        startB4rise = i;
                    if (riseEnd == 0 && _dTuningData[i] >= (int)(post * 0.90))
                        {
                        riseEnd = i;
                        break;
                        }
                    }
                if (startB4rise > 0 && riseEnd > 0)
                    {
                    computedRiseTime = riseEnd - startB4rise + 1;

                    // The noise window ends just before the 10% crossing. For example, a start of
                    // 30 averages samples 10 to 29; a start of 20 or less uses samples 0 to 19.
                    if (startB4rise > LEADING_ZERO_AVERAGE) 
                        StartNoise = startB4rise - LEADING_ZERO_AVERAGE;
                    pre = 0;
                    post = 0;

                    for (j = _dTuningData.GetLength(0) - LEADING_ZERO_AVERAGE; j < _dTuningData.GetLength(0); j++)     // get back area average again with latest gains
                        post += _dTuningData[j];

                    for (j = StartNoise; j < StartNoise + LEADING_ZERO_AVERAGE; j++)        // get leading zero area with latest gains
                        pre += _dTuningData[j];
                    TuneMinValue = pre / LEADING_ZERO_AVERAGE;
                    // These replace the earlier averages only when a rise was found. The maximum
                    // is the mean of the array's last 20 samples, not of the window ending at the
                    // stop index.
                    TuneMaxValue = post / LEADING_ZERO_AVERAGE;
                    }
                }

            if (computedRiseTime > 0)
                riseTimeString = computedRiseTime.ToString() + " mS";

            return riseTimeString;
            }

        /// <summary>
        /// Keeps the raw samples, gain and offset, and replaces the converted array that every
        /// later tune computation and repaint reads.
        /// </summary>
        public void TuneData(int[] data, double gain, int offset)
            {
            _iRawTuningData = data;
            _dTuneGain      = gain;
            _iTuneOffset    = offset;
            _dTuningData = SupportFuncs.ConvertWaveform(gain, offset, data);
            }

        //AAAAAAAAAAAAAAAAAAAAAAAAA   ACCESSORS                                                    AAAAAAAAAAAAAAAAAAAAAAAAAAAAA

        public double TuneMaxValue { get; set; }

        public double TuneMinValue { get; set; }

        /// <summary>
        /// Set by Tune_Range, or to 80 by TuneDraw when no data is loaded.
        /// </summary>
        public int TuneHighValue()                          // we need these to set the gains gui
            {
            return _iTuneHighValue;
            }

        /// <summary>
        /// Valid only after a TuneDraw pass; before that both coordinates are 0.
        /// </summary>
        public Point TuneZeroPoint()                        // these are the frame coordinates of zero and 800mV
            {
            return new Point(_iTuneZeroX, _iTuneZeroY);

            }

        public Point TuneHighPoint()
            {
            return new Point(_iTuneHighX, _iTuneHighY);
            }

        //AAAAAAAAAAAAAAAAAAAAAAAAA   TUNE RELATED                                                 AAAAAAAAAAAAAAAAAAAAAAAAAAAAA

        double _dOldTuneMaxRange   = new double();
        /// <summary>
        /// These two persist between calls so the plot range changes only when the data moves far
        /// enough; both start at 0.
        /// </summary>
        double _dOldTuneMinRange   = new double();
        private int    _iTuneZeroX;
        private int    _iTuneZeroY;
        private int    _iTuneHighX;
        private int    _iTuneHighY;
        private int    _iTuneHighValue;
        private int    actualRiseTime;
        private int    computedRiseTime;
        int createdWaveformCount;
        int drawnWaveformCount;
        //*** SETS TUNE L&R LINES

        public void Tune_Range()
            {
            if (_dTuningData == null)
                return;

            double max = _dTuningData.Max();
            double min = _dTuningData.Min();

            // Values above zero are ignored for the lower bound, so the lower margin never starts
            // above zero.
            if (min >= 0) min = 0;
            double DeltaForWaveformBelowZero = ((min / 100d) * 100d) - 100;     // find how far below zero,,, and add 100
            // The divide-by-100 and multiply-by-100 cancel in double arithmetic, so the lower edge
            // is min - 100 and the upper edge is max * 1.2 + 100. For example, max 1000 and min
            // -30 give -130 and 1300.
            double DeltaForWaveformAboveZero = (((max * 1.2) / 100d) * 100d) + 100; // find how much above top,,, and add 100

            if (max > _dOldTuneMaxRange)
                _dOldTuneMaxRange = DeltaForWaveformAboveZero;

            // The top is re-fitted when the data exceeds it or falls below a third of it, so
            // moderate changes keep the previous scale.
            if ((max * 3) < _dOldTuneMaxRange)
                _dOldTuneMaxRange = DeltaForWaveformAboveZero;

            if (_dOldTuneMaxRange < 200)
                _dOldTuneMaxRange = 200;

            // 80% of the range, truncated to whole hundreds. For example, a range of 1300 gives
            // 1040, then 1000.
            _iTuneHighValue = ((int)(_dOldTuneMaxRange * 0.8) / 100) * 100;

            if (min <= _dOldTuneMinRange)
                _dOldTuneMinRange = DeltaForWaveformBelowZero;

            // The lower edge also resets when the data's bottom has risen. For example, an old
            // edge of -300 and a new edge of -130 give -260 > -300, so the edge becomes -130.
            if ((DeltaForWaveformBelowZero * 2) > _dOldTuneMinRange)
                _dOldTuneMinRange = DeltaForWaveformBelowZero;
            }

        public double Tune_MaxRange() 
            { 
            return _dOldTuneMaxRange; 
            }
        public double Tune_MinRange() 
            { 
            return _dOldTuneMinRange; 
            }

        //*** DRAWS TUNE

        public void TuneDraw(PaintEventArgs e)
            {
            // The plot is a fixed 420 by 300 pixels at (50, 190), whatever the size of the
            // control.
            int height = 300;
            int width = 420;
            int WaveformX = 50;                       // graph starts at x
            int WaveformY = 190;                      // graph starts at y

            _iTuneHighX = WaveformX - 28;     // these two set Tune high/low annotation correctly

            _iTuneZeroX = WaveformX - 18;

            _iTuneZeroY = WaveformY;

            Pen drawPen = new Pen(Color.Black);
            drawPen.Color = Color.Black;
            Rectangle box = new Rectangle(WaveformX, WaveformY, width, height);
            e.Graphics.DrawRectangle(drawPen, box);

            double MaxValue = 100;
            double MinValue = -100;

            Point p1 = new Point();
            Point p2 = new Point();
            int points = _points;
            double scalex = width * 1.0 / (points + 1);
            // Data units per pixel. y = WaveformY + (MaxValue - v) / scaley, so larger values are
            // drawn higher. For example, a range of -130 to 1300 gives about 4.77, which puts v =
            // 0 about 272 pixels below the top.
            double scaley = ((MaxValue - MinValue) / (height * 1.0));

            if (_dTuningData == null)
                _iTuneHighValue = (int)(MaxValue * 0.8);
            else
            {
                Tune_Range();
                MaxValue = Tune_MaxRange();
                MinValue = Tune_MinRange();

                points = _dTuningData.Length;
                scalex = width * 1.0 / (points + 1);
                scaley = ((MaxValue - MinValue) / (height * 1.0));
                drawnWaveformCount++;
                for (int i = 0; i < points; i++)
                    {
                    // p2 carries the previous sample forward. On the first pass p1 is (0, 0), and
                    // the check below skips that segment.
                    p1 = p2;

                    p2.X = WaveformX + (int)(i * scalex);
                    p2.Y = WaveformY + (int)((MaxValue - _dTuningData[i]) / scaley);

                    if (p1.X != 0 && p1.Y != 0)
                        e.Graphics.DrawLine(drawPen, p1, p2);
                    }
                }
            //draw 100uS lines
            const int TICMARKS = 5;
            // Five 12-pixel ticks at 84-pixel steps along the top and bottom edges; the last one
            // sits on the right edge.
            for (int i = 0; i < TICMARKS; i++)
                {
                p1.X = WaveformX + (i + 1) * width / TICMARKS;
                p1.Y = WaveformY;
                p2.X = WaveformX + (i + 1) * width / TICMARKS;
                p2.Y = WaveformY + 12;
                e.Graphics.DrawLine(drawPen, p1, p2);

                p1.X = WaveformX + (i + 1) * width / TICMARKS;
                p1.Y = WaveformY + height;
                p2.X = WaveformX + (i + 1) * width / TICMARKS;
                p2.Y = WaveformY + height - 12;
                e.Graphics.DrawLine(drawPen, p1, p2);
                }
            //draw 0V and 800mV lines
            p1.X = WaveformX;
            // Marks the y position of value 0, at both the left and right edges.
            p1.Y = WaveformY + (int)(MaxValue / scaley);
            p2.X = WaveformX + 12;
            p2.Y = WaveformY + (int)(MaxValue / scaley);
            e.Graphics.DrawLine(drawPen, p1, p2);

            p1.X = WaveformX + width;
            p1.Y = WaveformY + (int)(MaxValue / scaley);
            p2.X = WaveformX + width - 12;
            p2.Y = WaveformY + (int)(MaxValue / scaley);
            e.Graphics.DrawLine(drawPen, p1, p2);

            p1.X = WaveformX;
            // Marks the level of _iTuneHighValue at both edges.
            p1.Y = WaveformY + (int)((MaxValue - _iTuneHighValue) / scaley);
            p2.X = WaveformX + 12;
            p2.Y = WaveformY + (int)((MaxValue - _iTuneHighValue) / scaley);
            e.Graphics.DrawLine(drawPen, p1, p2);

            p1.X = WaveformX + width;
            p1.Y = WaveformY + (int)((MaxValue - _iTuneHighValue) / scaley);
            p2.X = WaveformX + width - 12;
            p2.Y = WaveformY + (int)((MaxValue - _iTuneHighValue) / scaley);
            e.Graphics.DrawLine(drawPen, p1, p2);

            // The label anchors sit 7 pixels above their marks (15 up, then 8 down), and
            // TuneZeroPoint and TuneHighPoint return them to the form.
            _iTuneZeroY = WaveformY - 15 + (int)(MaxValue / scaley) + 8;
            _iTuneHighY = WaveformY - 15 + (int)((MaxValue - _iTuneHighValue) / scaley) + 8;
            }

        public void TestingOnly_FireNewTune()
            {
            createdWaveformCount++;
            // The rise length is a whole number from 3 to 6.
            actualRiseTime = 3 + (int)(testRnd.NextDouble() * 4);
            int lag = 20;
            // The plateau is 1000 plus or minus up to 9, and the base is between -49 and 49; the
            // truncation toward zero keeps the offsets inside those bounds.
            int oMax = 1000 + (int)((testRnd.NextDouble() - 0.50) * 20);
            int oMin = (int)((testRnd.NextDouble() - 0.50) * 100);
            double oShoot = testRnd.NextDouble();
            int[] waveform = TestingOnly_ComputeNewWaveform(actualRiseTime, lag, oMax, oMin, oShoot);

            _main.PostMsgWaveform(waveform);
            }

        private int[] TestingOnly_ComputeNewWaveform(int rise, int lag, int max, int min, double oShoot)
            {
            int[] dArray = new int[_points];
            // Half of what remains after the leading-average count and the lag and rise. For
            // example, _points 200, lag 20 and rise 4 give (200 - 20 - 24) * 0.5 = 78. The loops
            // also need _points of at least lag + rise.
            int overShootLength = (int)((_points - LEADING_ZERO_AVERAGE - (lag + rise)) * 0.5);

            if (overShootLength < 0)
                overShootLength = 0;
            int i;
            for (i = 0; i < lag; i++)
                dArray[i] = min + (int)((testRnd.NextDouble() - 0.50) * 20);

            // A linear ramp from min toward max over the rise samples; integer division truncates
            // each step.
            for (i = lag; i < (lag + rise); i++)
                dArray[i] = ((i - lag) * (max - min) / rise) + min;

            int Index = 0;
            for (i = lag + rise; i < lag + rise + overShootLength; i++)
                {
                Index = i - lag + rise;
                // 1 - cos ranges from 0 to 2, so each overshoot sample lies between max and max *
                // (1 + 2 * oShoot).
                dArray[i] = (int)(max + ((1 - Math.Cos(Index / 5.0)) * oShoot * max));
                }

            // The rest of the array is the plateau with noise of up to plus or minus 9.
            for (i = lag + rise + overShootLength; i < _points; i++)
                dArray[i] = max + (int)((testRnd.NextDouble() - 0.50) * 20);

            return dArray;
            }

        }
    }
