/*
 * Declares the state of the Main form: the Windows Forms controls it shows, public references to
 * its helper objects, and private flags and counters that start at fixed values. Text and numeric
 * constants are kept beside them. Dispose releases the form's component container before the base
 * form cleans up. Refresh repaints the form and then the page selected in tcMain.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;

using BeldaZa.Support;
using BeldaZa.Properties;
using BeldaZa.Testing;

namespace BeldaZa
{
    public partial class Main : System.Windows.Forms.Form
    {
        /// <summary>
        /// These private const strings are fixed at compile time and replaced by their text
        /// wherever this form's code uses them, so a change here reaches every use on the next
        /// build.
        /// </summary>
        private const string    COUNTER_BALANCED    = "RANDOM BALANCED";
        private const string TUNE_START = "START";
        /// <summary>
        /// DEFAULT_SERIES_DESC and DEFAULT_SEQ_DESC are each a complete text with the same
        /// "Unknown: " prefix, kept here so the wording lives in one place.
        /// </summary>
        private const string DEFAULT_SERIES_DESC = "Unknown: Running the last valid download";
        private const string DEFAULT_SEQ_DESC = "Unknown: ----";
        /// <summary>
        /// Three public double constants declared on one line; being public const, their values are
        /// copied into any other assembly that reads them at that assembly's compile time, so
        /// changing a value here needs those callers rebuilt too.
        /// </summary>
        public const double CAL_MM_MG_CONVERTER = 1.36, CAL_KPASCAL_CONVERTER = 10.22, CAL_PSI_CONVERTER = 70.3;

        #region Private Properties
        /// <summary>
        /// The container that Dispose releases; it may stay null, which is why Dispose checks it
        /// before use.
        /// </summary>
        private System.ComponentModel.IContainer    components;
        private System.Windows.Forms.TextBox        txtResults;
        private System.Windows.Forms.TabControl     tcMain;
        private System.Windows.Forms.TabPage        tpMain;
        private System.Windows.Forms.TabPage        tpRun;
        private System.Windows.Forms.Label          lblFileDownLoad;
        private System.Windows.Forms.Button         btnSend;
        /// <summary>
        /// Two open/save dialog pairs are kept apart, one pair for series files and one for TTL
        /// sequence files, so each keeps its own settings between uses.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileSeries;
        private System.Windows.Forms.SaveFileDialog saveFileSeries;
        private System.Windows.Forms.OpenFileDialog openTTLFileSeq;
        private System.Windows.Forms.SaveFileDialog saveTTLFileSeq;
        /// <summary>
        /// A Windows Forms timer, not a System.Timers timer, so its Tick event is raised on the
        /// form's UI thread and its handlers may touch controls directly.
        /// </summary>
        private System.Windows.Forms.Timer          timerComm;

        /// <summary>
        /// The splash screen is held in a field so that it stays reachable from more than the one
        /// place that creates it.
        /// </summary>
        private SplashScreen                        splashScreen;
        private System.Windows.Forms.Button         btnSaveFileAs;
        private System.Windows.Forms.Button         btnFileOpen;
        private System.Windows.Forms.Button         btnRun;
        private System.Windows.Forms.TabPage        tpMaintenance;
        private System.Windows.Forms.TextBox        txtPressure;
        private System.Windows.Forms.TextBox        txtCalibration;
        private System.Windows.Forms.Button         btnCalibration;
        private System.Windows.Forms.ComboBox       cmbPressureRelay;
        private System.Windows.Forms.TabPage        tpTune;
        private System.Windows.Forms.Button         btnDelayPlus;
        private System.Windows.Forms.NumericUpDown  upSeq;
        private System.Windows.Forms.CheckBox       cbSeqOn;
        private System.Windows.Forms.Label          label3;
        private System.Windows.Forms.Label          label5;
        private System.Windows.Forms.NumericUpDown  updnSeqRun;
        private System.Windows.Forms.Label          label4;
        private System.Windows.Forms.TextBox        txtCycleTime;
        private System.Windows.Forms.ListView       lvSequence;
        /// <summary>
        /// These column headers are named Channel, Start, Duration and Enabled, unlike the numbered
        /// headers of lvTTL further down.
        /// </summary>
        private System.Windows.Forms.ColumnHeader   Channel;
        private System.Windows.Forms.ColumnHeader   Start;
        private System.Windows.Forms.ColumnHeader   Duration;
        private System.Windows.Forms.GroupBox       gbSequence;
        private System.Windows.Forms.ColumnHeader   Enabled;
        private System.Windows.Forms.TextBox        txtItem;
        private System.Windows.Forms.CheckBox       cbChanON;
        private System.Windows.Forms.Button         btnClearDebug;
        private System.Windows.Forms.Button         btnSaveDebug;
        private System.Windows.Forms.SaveFileDialog saveFileDialogText;
        private System.Windows.Forms.Label          label1;
        private System.Windows.Forms.ComboBox       cbDelayChan;
        private System.Windows.Forms.TabPage        tpDebug;
        private System.Windows.Forms.ComboBox       cmbPressureUnits;
        private System.Windows.Forms.Label          lblStatus;
        private System.Windows.Forms.Label          label9;
        private System.Windows.Forms.TextBox        txtVersion;
        private System.Windows.Forms.TextBox        txtError;
        private System.Windows.Forms.Label          label10;
        private System.Windows.Forms.Button         btnDelayMinus;
        private System.Windows.Forms.Button         btnExit;
        private System.Windows.Forms.CheckBox       cbRunContinuous;
        private System.Windows.Forms.NumericUpDown  updnRunCount;
        private System.Windows.Forms.Button         btnDebugVersion;
        private System.Windows.Forms.Button         btnDebugError;
        private System.Windows.Forms.Button         btnClipboard;
        private System.Windows.Forms.Button         btnDebugPressure;
        private System.Windows.Forms.Button         btnDebugDelay;
        private System.Windows.Forms.Button         btnDebugSeries;
        private System.Windows.Forms.CheckBox       cbDebugTune;
        private System.Windows.Forms.Button         btnDebugTune;
        private System.Windows.Forms.CheckBox       cbDebugSeqUpdates;
        private System.Windows.Forms.Button         btnSeqUpdates;
        private System.Windows.Forms.NumericUpDown  updownDebugSeq;
        private System.Windows.Forms.Button         btnDebugGetSeq;
        private System.Windows.Forms.TextBox        txtDebugSerialNumber;
        private System.Windows.Forms.Button         btnDebugSerialNumber;
        private System.Windows.Forms.Button         btnDebugCalibration;
        private System.Windows.Forms.Label          label6;
        private System.Windows.Forms.Label          label2;
        private System.Windows.Forms.TextBox        txtCalOffset;
        private System.Windows.Forms.TextBox        txtCalGain;
        private System.Windows.Forms.Label          label11;
        private System.Windows.Forms.Label          label8;
        private System.Windows.Forms.Label          label7;
        private System.Windows.Forms.Button         btnTuneRun;
        private System.Windows.Forms.Label          label12;
        private System.Windows.Forms.TextBox        txtSeriesDescription;
        private System.Windows.Forms.Label          label13;
        private System.Windows.Forms.TextBox        txtSeqDescription;
        private System.Windows.Forms.Label          lblRun3;
        private System.Windows.Forms.Label          lblRun2;
        private System.Windows.Forms.Label          lblRun1;
        private System.Windows.Forms.Label          lblRunSeries;
        private System.Windows.Forms.Label          lblRunSeqRepeat;
        private System.Windows.Forms.Label          lblRunSeqNum;
        private System.Windows.Forms.Button         btnSetSeq;
        private System.Windows.Forms.Label          lblTuneRiseTime;
        private System.Windows.Forms.Label          lblTuneCounter;
        private System.Windows.Forms.Label          label15;
        private System.Windows.Forms.Label          label14;
        private System.Windows.Forms.Label          lblTuneMax;
        private System.Windows.Forms.Label          lblTuneMin;
        private System.Windows.Forms.Label          label17;
        private System.Windows.Forms.Label          label16;
        private System.Windows.Forms.Label          label21;
        private System.Windows.Forms.Label          label20;
        private System.Windows.Forms.Label          label19;
        private System.Windows.Forms.Label          label18;
        private System.Windows.Forms.Label          lblTuneZero;
        private System.Windows.Forms.Label          lblTuneHigh;
        private System.Windows.Forms.Button         btnDebug;
        private System.Windows.Forms.CheckBox       cbDebugFileLogging;
        private System.Windows.Forms.Button         btnDebugDir;
        private System.Windows.Forms.Label          lblRunDir;
        private System.Windows.Forms.Label          lblDebugFileLogging;
        private System.Windows.Forms.Label          lblDebugDir;
        private System.Windows.Forms.Button         btnRunDir;
        private System.Windows.Forms.Label          label24;
        private System.Windows.Forms.Label          label23;
        private System.Windows.Forms.Label          label22;
        private System.Windows.Forms.NumericUpDown  updnRandomCount;
        private System.Windows.Forms.Button         btnRandomRun;
        private System.Windows.Forms.NumericUpDown  updnCBCount;
        private System.Windows.Forms.Button         btnCounterBalanceRun;
        private System.Windows.Forms.Label          lblRunSeconds;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.CheckBox cbRandomContinuous;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtRunDescription;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox txtDeadTime;
        private System.Windows.Forms.Label lblSeriesTime;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox txtSerialNumber;
        private System.Windows.Forms.Button btnDebugBadRange;
        private System.Windows.Forms.Button btnDebugBadCommand;
        private System.Windows.Forms.Button btnDebugBadRange2;
        private System.Windows.Forms.Button btnDebugBadCommand2;
        private System.Windows.Forms.Button btnDebugBadChecksum;
        private System.Windows.Forms.Button btnDebugBadRawRandomData;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnCompareFile;
        private System.Windows.Forms.Button btnDebugGetAllSeries;
        private System.Windows.Forms.Button btnCompareTest;
        /// <summary>
        /// The TTL tab has its own list view, its own send and run buttons, and its own file open
        /// and save buttons, apart from the sequence editor's controls above.
        /// </summary>
        private System.Windows.Forms.TabPage tpTTL;
        private System.Windows.Forms.Button btnRunTTL;
        private System.Windows.Forms.GroupBox gbTTL;
        private System.Windows.Forms.ListView lvTTL;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Button btnTTLSend;
        private System.Windows.Forms.GroupBox gbHwTrigger;
        /// <summary>
        /// Three radio buttons for the hardware trigger: one named Off and two named On1 and On2.
        /// </summary>
        private System.Windows.Forms.RadioButton rbHwTriggerOn2;
        private System.Windows.Forms.RadioButton rbHwTriggerOn1;
        private System.Windows.Forms.RadioButton rbHwTriggerOff;
        private System.Windows.Forms.TextBox txtHwTrigger;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox txtTTLDescription;
        private System.Windows.Forms.TextBox txtTTLItem;
        private System.Windows.Forms.GroupBox gbCurrentlyRunning;
        private System.Windows.Forms.Label lblProgram;
        private System.Windows.Forms.TextBox txtCurRunSeq;
        private System.Windows.Forms.TextBox txtCurRunProgram;
        private System.Windows.Forms.Label lblSequence;
        private System.Windows.Forms.Button btnSaveTTLFileAs;
        private System.Windows.Forms.Button btnTTLFileOpen;
        private System.Windows.Forms.Label lblTTLFileName;

        /// <summary>
        /// These helper references are public fields with no initializer, so each stays null until
        /// it is assigned, and code that reads one first must run after that assignment.
        /// </summary>
        public CommThread       _CommThread;
        public Support.Message  _Msg;
        public StateMachine     _SM;
        public Drawing          _Drawing;
        public TestMsg          _TestMsg;
        public TestSeries       _TestSeries; 
        public Series           _Series;
        public Config           _Config;
        /// <summary>
        /// Two fields of the same Sequence type: _SeqEditor and _SeqRunning can refer to different
        /// Sequence objects, so a change made through one does not reach the other unless both name
        /// the same object.
        /// </summary>
        public Sequence         _SeqEditor;
        public Sequence         _SeqRunning;
        /// <summary>
        /// The TTL editor has its own TTLSequence reference, separate from the two Sequence fields
        /// above.
        /// </summary>
        public TTLSequence      _TTLSeqEditor;

        /// <summary>
        /// Starts false by the language default, since it has no initializer.
        /// </summary>
        private bool            done;
        /// <summary>
        /// _LV_Index and _TTL_LV_Index start at zero, an index of the first row in a non-empty list
        /// view.
        /// </summary>
        private int             _LV_Index = 0;
        private int             _TTL_LV_Index = 0;
        /// <summary>
        /// TabPage references kept as fields of their own, apart from the designer's tpMaintenance
        /// and tpDebug.
        /// </summary>
        private TabPage         _tabPageMaint;
        private TabPage         _tabPageDebug;
        private int             _iSequenceRequest = 0;
        private int             _iSequenceSentCounter = 0;
        /// <summary>
        /// The series send block flag, its counter and its error flag start cleared; the TTL set
        /// below mirrors them with separate fields, so the two kinds of send never share a counter.
        /// </summary>
        private bool            _bFileSendBlock = false;
        private int             _iFileSendBlockCntr = 0;
        private bool            _bFileSendError = false;
        /// <summary>
        /// Starts false, so the run-time description counts as unknown until code sets it.
        /// </summary>
        private bool            _bRunTimeDescKnown = false;
        private bool            _bFileSendTTLBlock = false;
        private int             _iFileSendTTLBlockCntr = 0;
        private bool            _bFileSendTTLError = false;
        /// <summary>
        /// The tune counter and the two stop flags for the tune waveform start at zero and false.
        /// </summary>
        private int             _iTuneCounter = 0;
        private bool            _bStopTuneWaveformNow = false;
        private bool            _bStopTuneWaveformBlocking = false;
        /// <summary>
        /// Series run counter and resume flag start at zero and false.
        /// </summary>
        private int             _iSeriesRunCounter = 0;
        private bool            _bRunResumable = false;
        /// <summary>
        /// No initializer, so both maintenance flags start false by the language default.
        /// </summary>
        private bool            _bMaintenanceTabVisible;
        private bool            _bMaintenanceAvailable;
        /// <summary>
        /// Compare test flags and their three counters all start at zero or false.
        /// </summary>
        private bool            _bCompareTest = false;
        private bool            _bCompareTTLTest = false;
        private int             _iCompareFailCounter = 0;
        private int             _iCompareTestCounter = 0;
        private int             _iCompareTestIdleCounter = 0;
        /// <summary>
        /// The compare state starts at CompareState.Idle rather than the enum's default value.
        /// </summary>
        private CompareState    _eCompareState = CompareState.Idle;
        /// <summary>
        /// The compare series and its Random source have no initializer and stay null until
        /// assigned.
        /// </summary>
        private Series          _SeriesCompare;
        private Random          _RandomCompare;

        /// <summary>
        /// The draw, results and test counters start at zero.
        /// </summary>
        private int             _iDrawCounter = 0;
        private int             _iResultsCounter = 0;
        private int             _iTestCounter = 0;

        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true on an explicit Dispose call and false when the finalizer runs;
            // other managed objects are released only in the first case, since during finalization
            // they may already be finalized.
            if (disposing)
            {
                // The container is checked first because it may never have been created.
                if (components != null)
                {
                    // Disposing the container disposes every component added to it, in one call.
                    components.Dispose();
                }
            }
            // The base form is disposed last, after the components it owns, and in both the
            // explicit and the finalizer case.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Mono's Form.Refresh repaints the form alone, not its children as Windows does:
        /// repaint the shown page too, so that the editor, run and tune drawings follow.
        /// </summary>
        public override void Refresh()
        {
            // The base call repaints the form first, as before.
            base.Refresh();
            // The selected tab page is then repainted, so whichever page the user is viewing
            // redraws along with the form.
            tcMain.SelectedTab.Refresh();
        }

    }
}
