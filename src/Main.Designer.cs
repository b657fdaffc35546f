namespace BeldaZa
{
    partial class Main
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblStatus = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtVersion = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.txtSerialNumber = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtError = new System.Windows.Forms.TextBox();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnDebug = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txtResults = new System.Windows.Forms.TextBox();
            this.btnClearDebug = new System.Windows.Forms.Button();
            this.btnSaveDebug = new System.Windows.Forms.Button();
            this.btnClipboard = new System.Windows.Forms.Button();
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpMain = new System.Windows.Forms.TabPage();
            this.tpRun = new System.Windows.Forms.TabPage();
            this.tpTTL = new System.Windows.Forms.TabPage();
            this.tpTune = new System.Windows.Forms.TabPage();
            this.tpMaintenance = new System.Windows.Forms.TabPage();
            this.tpDebug = new System.Windows.Forms.TabPage();
            this.btnFileOpen = new System.Windows.Forms.Button();
            this.btnSaveFileAs = new System.Windows.Forms.Button();
            this.btnCompareFile = new System.Windows.Forms.Button();
            this.label28 = new System.Windows.Forms.Label();
            this.lblFileDownLoad = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txtSeriesDescription = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.lblSeriesTime = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.upSeq = new System.Windows.Forms.NumericUpDown();
            this.gbSequence = new System.Windows.Forms.GroupBox();
            this.cbSeqOn = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtSeqDescription = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.updnSeqRun = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.txtCycleTime = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.txtDeadTime = new System.Windows.Forms.TextBox();
            this.txtItem = new System.Windows.Forms.TextBox();
            this.cbChanON = new System.Windows.Forms.CheckBox();
            this.Channel = new System.Windows.Forms.ColumnHeader();
            this.Enabled = new System.Windows.Forms.ColumnHeader();
            this.Start = new System.Windows.Forms.ColumnHeader();
            this.Duration = new System.Windows.Forms.ColumnHeader();
            this.lvSequence = new System.Windows.Forms.ListView();
            this.lblRun3 = new System.Windows.Forms.Label();
            this.btnRandomRun = new System.Windows.Forms.Button();
            this.updnRandomCount = new System.Windows.Forms.NumericUpDown();
            this.cbRandomContinuous = new System.Windows.Forms.CheckBox();
            this.gbHwTrigger = new System.Windows.Forms.GroupBox();
            this.rbHwTriggerOff = new System.Windows.Forms.RadioButton();
            this.rbHwTriggerOn1 = new System.Windows.Forms.RadioButton();
            this.rbHwTriggerOn2 = new System.Windows.Forms.RadioButton();
            this.label26 = new System.Windows.Forms.Label();
            this.txtRunDescription = new System.Windows.Forms.TextBox();
            this.lblRun2 = new System.Windows.Forms.Label();
            this.btnCounterBalanceRun = new System.Windows.Forms.Button();
            this.updnCBCount = new System.Windows.Forms.NumericUpDown();
            this.gbCurrentlyRunning = new System.Windows.Forms.GroupBox();
            this.lblProgram = new System.Windows.Forms.Label();
            this.txtCurRunProgram = new System.Windows.Forms.TextBox();
            this.lblSequence = new System.Windows.Forms.Label();
            this.txtCurRunSeq = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.lblRunSeqNum = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.lblRunSeqRepeat = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.lblRunSeries = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.lblRunSeconds = new System.Windows.Forms.Label();
            this.txtHwTrigger = new System.Windows.Forms.TextBox();
            this.lblRun1 = new System.Windows.Forms.Label();
            this.btnRun = new System.Windows.Forms.Button();
            this.updnRunCount = new System.Windows.Forms.NumericUpDown();
            this.cbRunContinuous = new System.Windows.Forms.CheckBox();
            this.btnTTLFileOpen = new System.Windows.Forms.Button();
            this.btnSaveTTLFileAs = new System.Windows.Forms.Button();
            this.lblTTLFileName = new System.Windows.Forms.Label();
            this.gbTTL = new System.Windows.Forms.GroupBox();
            this.label31 = new System.Windows.Forms.Label();
            this.txtTTLDescription = new System.Windows.Forms.TextBox();
            this.txtTTLItem = new System.Windows.Forms.TextBox();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.lvTTL = new System.Windows.Forms.ListView();
            this.btnTTLSend = new System.Windows.Forms.Button();
            this.btnRunTTL = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this.cbDelayChan = new System.Windows.Forms.ComboBox();
            this.btnTuneRun = new System.Windows.Forms.Button();
            this.btnDelayMinus = new System.Windows.Forms.Button();
            this.btnDelayPlus = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.lblTuneCounter = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.lblTuneRiseTime = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.lblTuneMin = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.lblTuneMax = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.lblTuneZero = new System.Windows.Forms.Label();
            this.lblTuneHigh = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbPressureRelay = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPressure = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cmbPressureUnits = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtCalibration = new System.Windows.Forms.TextBox();
            this.btnCalibration = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.txtCalGain = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtCalOffset = new System.Windows.Forms.TextBox();
            this.btnDebugVersion = new System.Windows.Forms.Button();
            this.btnDebugError = new System.Windows.Forms.Button();
            this.btnDebugDelay = new System.Windows.Forms.Button();
            this.btnDebugPressure = new System.Windows.Forms.Button();
            this.btnDebugSeries = new System.Windows.Forms.Button();
            this.btnDebugGetAllSeries = new System.Windows.Forms.Button();
            this.btnDebugCalibration = new System.Windows.Forms.Button();
            this.updownDebugSeq = new System.Windows.Forms.NumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.btnDebugGetSeq = new System.Windows.Forms.Button();
            this.btnSetSeq = new System.Windows.Forms.Button();
            this.cbDebugSeqUpdates = new System.Windows.Forms.CheckBox();
            this.btnSeqUpdates = new System.Windows.Forms.Button();
            this.cbDebugTune = new System.Windows.Forms.CheckBox();
            this.btnDebugTune = new System.Windows.Forms.Button();
            this.btnDebugBadRange = new System.Windows.Forms.Button();
            this.btnDebugBadRange2 = new System.Windows.Forms.Button();
            this.btnDebugBadCommand = new System.Windows.Forms.Button();
            this.btnDebugBadCommand2 = new System.Windows.Forms.Button();
            this.btnDebugBadChecksum = new System.Windows.Forms.Button();
            this.btnDebugBadRawRandomData = new System.Windows.Forms.Button();
            this.label20 = new System.Windows.Forms.Label();
            this.txtDebugSerialNumber = new System.Windows.Forms.TextBox();
            this.btnDebugSerialNumber = new System.Windows.Forms.Button();
            this.btnCompareTest = new System.Windows.Forms.Button();
            this.cbDebugFileLogging = new System.Windows.Forms.CheckBox();
            this.lblDebugFileLogging = new System.Windows.Forms.Label();
            this.btnDebugDir = new System.Windows.Forms.Button();
            this.lblDebugDir = new System.Windows.Forms.Label();
            this.btnRunDir = new System.Windows.Forms.Button();
            this.lblRunDir = new System.Windows.Forms.Label();
            this.openFileSeries = new System.Windows.Forms.OpenFileDialog();
            this.saveFileSeries = new System.Windows.Forms.SaveFileDialog();
            this.openTTLFileSeq = new System.Windows.Forms.OpenFileDialog();
            this.saveTTLFileSeq = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogText = new System.Windows.Forms.SaveFileDialog();
            this.timerComm = new System.Windows.Forms.Timer(this.components);
            this.tcMain.SuspendLayout();
            this.tpMain.SuspendLayout();
            this.tpRun.SuspendLayout();
            this.tpTTL.SuspendLayout();
            this.tpTune.SuspendLayout();
            this.tpMaintenance.SuspendLayout();
            this.tpDebug.SuspendLayout();
            this.gbSequence.SuspendLayout();
            this.gbHwTrigger.SuspendLayout();
            this.gbCurrentlyRunning.SuspendLayout();
            this.gbTTL.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upSeq)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnSeqRun)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnRandomCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnCBCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnRunCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updownDebugSeq)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(10, 10);
            this.lblStatus.Size = new System.Drawing.Size(130, 34);
            this.lblStatus.BackColor = System.Drawing.Color.Red;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblStatus.ForeColor = System.Drawing.Color.White;
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblStatus.Text = "NOT READY";
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.TabIndex = 0;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(150, 6);
            this.label9.Text = "Version";
            this.label9.Name = "label9";
            this.label9.TabIndex = 1;
            // 
            // txtVersion
            // 
            this.txtVersion.Location = new System.Drawing.Point(150, 24);
            this.txtVersion.Size = new System.Drawing.Size(60, 20);
            this.txtVersion.ReadOnly = true;
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.TabIndex = 2;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(220, 6);
            this.label30.Text = "Serial Number";
            this.label30.Name = "label30";
            this.label30.TabIndex = 3;
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.Location = new System.Drawing.Point(220, 24);
            this.txtSerialNumber.Size = new System.Drawing.Size(100, 20);
            this.txtSerialNumber.ReadOnly = true;
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.TabIndex = 4;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(330, 6);
            this.label10.Text = "Error";
            this.label10.Name = "label10";
            this.label10.TabIndex = 5;
            // 
            // txtError
            // 
            this.txtError.Location = new System.Drawing.Point(330, 24);
            this.txtError.Size = new System.Drawing.Size(180, 20);
            this.txtError.ReadOnly = true;
            this.txtError.Name = "txtError";
            this.txtError.TabIndex = 6;
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(520, 10);
            this.btnSend.Size = new System.Drawing.Size(90, 34);
            this.btnSend.Text = "SEND";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Name = "btnSend";
            this.btnSend.TabIndex = 7;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnDebug
            // 
            this.btnDebug.Location = new System.Drawing.Point(620, 10);
            this.btnDebug.Size = new System.Drawing.Size(100, 34);
            this.btnDebug.Text = "DEBUG ON >>";
            this.btnDebug.UseVisualStyleBackColor = true;
            this.btnDebug.Name = "btnDebug";
            this.btnDebug.TabIndex = 8;
            this.btnDebug.Click += new System.EventHandler(this.btnDebug_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(730, 10);
            this.btnExit.Size = new System.Drawing.Size(80, 34);
            this.btnExit.Text = "EXIT";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Name = "btnExit";
            this.btnExit.TabIndex = 9;
            this.btnExit.Click += new System.EventHandler(this.Exit_OnClick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Size = new System.Drawing.Size(1, 1);
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabIndex = 10;
            // 
            // txtResults
            // 
            this.txtResults.Location = new System.Drawing.Point(825, 10);
            this.txtResults.Size = new System.Drawing.Size(400, 640);
            this.txtResults.Font = new System.Drawing.Font("Courier New", 8F);
            this.txtResults.Multiline = true;
            this.txtResults.ReadOnly = true;
            this.txtResults.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtResults.Name = "txtResults";
            this.txtResults.TabIndex = 11;
            // 
            // btnClearDebug
            // 
            this.btnClearDebug.Location = new System.Drawing.Point(825, 655);
            this.btnClearDebug.Size = new System.Drawing.Size(90, 28);
            this.btnClearDebug.Text = "Clear";
            this.btnClearDebug.UseVisualStyleBackColor = true;
            this.btnClearDebug.Name = "btnClearDebug";
            this.btnClearDebug.TabIndex = 12;
            this.btnClearDebug.Click += new System.EventHandler(this.btnClearDebug_Click);
            // 
            // btnSaveDebug
            // 
            this.btnSaveDebug.Location = new System.Drawing.Point(925, 655);
            this.btnSaveDebug.Size = new System.Drawing.Size(90, 28);
            this.btnSaveDebug.Text = "Save...";
            this.btnSaveDebug.UseVisualStyleBackColor = true;
            this.btnSaveDebug.Name = "btnSaveDebug";
            this.btnSaveDebug.TabIndex = 13;
            this.btnSaveDebug.Click += new System.EventHandler(this.btnSaveDebug_Click);
            // 
            // btnClipboard
            // 
            this.btnClipboard.Location = new System.Drawing.Point(1025, 655);
            this.btnClipboard.Size = new System.Drawing.Size(90, 28);
            this.btnClipboard.Text = "Copy";
            this.btnClipboard.UseVisualStyleBackColor = true;
            this.btnClipboard.Name = "btnClipboard";
            this.btnClipboard.TabIndex = 14;
            this.btnClipboard.Click += new System.EventHandler(this.btnClipboard_Click);
            // 
            // tcMain
            // 
            this.tcMain.Controls.Add(this.tpMain);
            this.tcMain.Controls.Add(this.tpRun);
            this.tcMain.Controls.Add(this.tpTTL);
            this.tcMain.Controls.Add(this.tpTune);
            this.tcMain.Controls.Add(this.tpMaintenance);
            this.tcMain.Controls.Add(this.tpDebug);
            this.tcMain.Location = new System.Drawing.Point(10, 55);
            this.tcMain.SelectedIndex = 0;
            this.tcMain.Size = new System.Drawing.Size(810, 630);
            this.tcMain.Name = "tcMain";
            this.tcMain.TabIndex = 15;
            // 
            // tpMain
            // 
            this.tpMain.Location = new System.Drawing.Point(4, 22);
            this.tpMain.Padding = new System.Windows.Forms.Padding(3);
            this.tpMain.Size = new System.Drawing.Size(802, 604);
            this.tpMain.Text = "Editor";
            this.tpMain.UseVisualStyleBackColor = true;
            this.tpMain.Name = "tpMain";
            this.tpMain.Controls.Add(this.btnFileOpen);
            this.tpMain.Controls.Add(this.btnSaveFileAs);
            this.tpMain.Controls.Add(this.btnCompareFile);
            this.tpMain.Controls.Add(this.label28);
            this.tpMain.Controls.Add(this.lblFileDownLoad);
            this.tpMain.Controls.Add(this.label12);
            this.tpMain.Controls.Add(this.txtSeriesDescription);
            this.tpMain.Controls.Add(this.label29);
            this.tpMain.Controls.Add(this.lblSeriesTime);
            this.tpMain.Controls.Add(this.label3);
            this.tpMain.Controls.Add(this.upSeq);
            this.tpMain.Controls.Add(this.gbSequence);
            // 
            // tpRun
            // 
            this.tpRun.Location = new System.Drawing.Point(4, 22);
            this.tpRun.Padding = new System.Windows.Forms.Padding(3);
            this.tpRun.Size = new System.Drawing.Size(802, 604);
            this.tpRun.Text = "Run";
            this.tpRun.UseVisualStyleBackColor = true;
            this.tpRun.Name = "tpRun";
            this.tpRun.Controls.Add(this.lblRun3);
            this.tpRun.Controls.Add(this.btnRandomRun);
            this.tpRun.Controls.Add(this.updnRandomCount);
            this.tpRun.Controls.Add(this.cbRandomContinuous);
            this.tpRun.Controls.Add(this.gbHwTrigger);
            this.tpRun.Controls.Add(this.label26);
            this.tpRun.Controls.Add(this.txtRunDescription);
            this.tpRun.Controls.Add(this.lblRun2);
            this.tpRun.Controls.Add(this.btnCounterBalanceRun);
            this.tpRun.Controls.Add(this.updnCBCount);
            this.tpRun.Controls.Add(this.gbCurrentlyRunning);
            this.tpRun.Controls.Add(this.label22);
            this.tpRun.Controls.Add(this.lblRunSeqNum);
            this.tpRun.Controls.Add(this.label23);
            this.tpRun.Controls.Add(this.lblRunSeqRepeat);
            this.tpRun.Controls.Add(this.label24);
            this.tpRun.Controls.Add(this.lblRunSeries);
            this.tpRun.Controls.Add(this.label25);
            this.tpRun.Controls.Add(this.lblRunSeconds);
            this.tpRun.Controls.Add(this.txtHwTrigger);
            this.tpRun.Controls.Add(this.lblRun1);
            this.tpRun.Controls.Add(this.btnRun);
            this.tpRun.Controls.Add(this.updnRunCount);
            this.tpRun.Controls.Add(this.cbRunContinuous);
            this.tpRun.Paint += new System.Windows.Forms.PaintEventHandler(this.PaintRun);
            // 
            // tpTTL
            // 
            this.tpTTL.Location = new System.Drawing.Point(4, 22);
            this.tpTTL.Padding = new System.Windows.Forms.Padding(3);
            this.tpTTL.Size = new System.Drawing.Size(802, 604);
            this.tpTTL.Text = "TTL";
            this.tpTTL.UseVisualStyleBackColor = true;
            this.tpTTL.Name = "tpTTL";
            this.tpTTL.Controls.Add(this.btnTTLFileOpen);
            this.tpTTL.Controls.Add(this.btnSaveTTLFileAs);
            this.tpTTL.Controls.Add(this.lblTTLFileName);
            this.tpTTL.Controls.Add(this.gbTTL);
            this.tpTTL.Controls.Add(this.btnTTLSend);
            this.tpTTL.Controls.Add(this.btnRunTTL);
            // 
            // tpTune
            // 
            this.tpTune.Location = new System.Drawing.Point(4, 22);
            this.tpTune.Padding = new System.Windows.Forms.Padding(3);
            this.tpTune.Size = new System.Drawing.Size(802, 604);
            this.tpTune.Text = "Tune";
            this.tpTune.UseVisualStyleBackColor = true;
            this.tpTune.Name = "tpTune";
            this.tpTune.Controls.Add(this.label19);
            this.tpTune.Controls.Add(this.cbDelayChan);
            this.tpTune.Controls.Add(this.btnTuneRun);
            this.tpTune.Controls.Add(this.btnDelayMinus);
            this.tpTune.Controls.Add(this.btnDelayPlus);
            this.tpTune.Controls.Add(this.label14);
            this.tpTune.Controls.Add(this.lblTuneCounter);
            this.tpTune.Controls.Add(this.label15);
            this.tpTune.Controls.Add(this.lblTuneRiseTime);
            this.tpTune.Controls.Add(this.label16);
            this.tpTune.Controls.Add(this.lblTuneMin);
            this.tpTune.Controls.Add(this.label17);
            this.tpTune.Controls.Add(this.lblTuneMax);
            this.tpTune.Controls.Add(this.label18);
            this.tpTune.Controls.Add(this.lblTuneZero);
            this.tpTune.Controls.Add(this.lblTuneHigh);
            this.tpTune.Paint += new System.Windows.Forms.PaintEventHandler(this.PaintTune);
            // 
            // tpMaintenance
            // 
            this.tpMaintenance.Location = new System.Drawing.Point(4, 22);
            this.tpMaintenance.Padding = new System.Windows.Forms.Padding(3);
            this.tpMaintenance.Size = new System.Drawing.Size(802, 604);
            this.tpMaintenance.Text = "Maintenance";
            this.tpMaintenance.UseVisualStyleBackColor = true;
            this.tpMaintenance.Name = "tpMaintenance";
            this.tpMaintenance.Controls.Add(this.label1);
            this.tpMaintenance.Controls.Add(this.cmbPressureRelay);
            this.tpMaintenance.Controls.Add(this.label2);
            this.tpMaintenance.Controls.Add(this.txtPressure);
            this.tpMaintenance.Controls.Add(this.label11);
            this.tpMaintenance.Controls.Add(this.cmbPressureUnits);
            this.tpMaintenance.Controls.Add(this.label6);
            this.tpMaintenance.Controls.Add(this.txtCalibration);
            this.tpMaintenance.Controls.Add(this.btnCalibration);
            this.tpMaintenance.Controls.Add(this.label7);
            this.tpMaintenance.Controls.Add(this.txtCalGain);
            this.tpMaintenance.Controls.Add(this.label8);
            this.tpMaintenance.Controls.Add(this.txtCalOffset);
            // 
            // tpDebug
            // 
            this.tpDebug.Location = new System.Drawing.Point(4, 22);
            this.tpDebug.Padding = new System.Windows.Forms.Padding(3);
            this.tpDebug.Size = new System.Drawing.Size(802, 604);
            this.tpDebug.Text = "Debug";
            this.tpDebug.UseVisualStyleBackColor = true;
            this.tpDebug.Name = "tpDebug";
            this.tpDebug.Controls.Add(this.btnDebugVersion);
            this.tpDebug.Controls.Add(this.btnDebugError);
            this.tpDebug.Controls.Add(this.btnDebugDelay);
            this.tpDebug.Controls.Add(this.btnDebugPressure);
            this.tpDebug.Controls.Add(this.btnDebugSeries);
            this.tpDebug.Controls.Add(this.btnDebugGetAllSeries);
            this.tpDebug.Controls.Add(this.btnDebugCalibration);
            this.tpDebug.Controls.Add(this.updownDebugSeq);
            this.tpDebug.Controls.Add(this.label21);
            this.tpDebug.Controls.Add(this.btnDebugGetSeq);
            this.tpDebug.Controls.Add(this.btnSetSeq);
            this.tpDebug.Controls.Add(this.cbDebugSeqUpdates);
            this.tpDebug.Controls.Add(this.btnSeqUpdates);
            this.tpDebug.Controls.Add(this.cbDebugTune);
            this.tpDebug.Controls.Add(this.btnDebugTune);
            this.tpDebug.Controls.Add(this.btnDebugBadRange);
            this.tpDebug.Controls.Add(this.btnDebugBadRange2);
            this.tpDebug.Controls.Add(this.btnDebugBadCommand);
            this.tpDebug.Controls.Add(this.btnDebugBadCommand2);
            this.tpDebug.Controls.Add(this.btnDebugBadChecksum);
            this.tpDebug.Controls.Add(this.btnDebugBadRawRandomData);
            this.tpDebug.Controls.Add(this.label20);
            this.tpDebug.Controls.Add(this.txtDebugSerialNumber);
            this.tpDebug.Controls.Add(this.btnDebugSerialNumber);
            this.tpDebug.Controls.Add(this.btnCompareTest);
            this.tpDebug.Controls.Add(this.cbDebugFileLogging);
            this.tpDebug.Controls.Add(this.lblDebugFileLogging);
            this.tpDebug.Controls.Add(this.btnDebugDir);
            this.tpDebug.Controls.Add(this.lblDebugDir);
            this.tpDebug.Controls.Add(this.btnRunDir);
            this.tpDebug.Controls.Add(this.lblRunDir);
            // 
            // btnFileOpen
            // 
            this.btnFileOpen.Location = new System.Drawing.Point(10, 10);
            this.btnFileOpen.Size = new System.Drawing.Size(100, 28);
            this.btnFileOpen.Text = "Open...";
            this.btnFileOpen.UseVisualStyleBackColor = true;
            this.btnFileOpen.Name = "btnFileOpen";
            this.btnFileOpen.TabIndex = 0;
            this.btnFileOpen.Click += new System.EventHandler(this.btnFileOpen_Click);
            // 
            // btnSaveFileAs
            // 
            this.btnSaveFileAs.Location = new System.Drawing.Point(120, 10);
            this.btnSaveFileAs.Size = new System.Drawing.Size(100, 28);
            this.btnSaveFileAs.Text = "Save As...";
            this.btnSaveFileAs.UseVisualStyleBackColor = true;
            this.btnSaveFileAs.Name = "btnSaveFileAs";
            this.btnSaveFileAs.TabIndex = 1;
            this.btnSaveFileAs.Click += new System.EventHandler(this.btnSaveFileAs_Click);
            // 
            // btnCompareFile
            // 
            this.btnCompareFile.Location = new System.Drawing.Point(230, 10);
            this.btnCompareFile.Size = new System.Drawing.Size(100, 28);
            this.btnCompareFile.Text = "Compare...";
            this.btnCompareFile.UseVisualStyleBackColor = true;
            this.btnCompareFile.Name = "btnCompareFile";
            this.btnCompareFile.TabIndex = 2;
            this.btnCompareFile.Click += new System.EventHandler(this.btnCompareFiles_Click);
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(345, 17);
            this.label28.Text = "File:";
            this.label28.Name = "label28";
            this.label28.TabIndex = 3;
            // 
            // lblFileDownLoad
            // 
            this.lblFileDownLoad.Location = new System.Drawing.Point(385, 17);
            this.lblFileDownLoad.Size = new System.Drawing.Size(400, 20);
            this.lblFileDownLoad.Text = "";
            this.lblFileDownLoad.Name = "lblFileDownLoad";
            this.lblFileDownLoad.TabIndex = 4;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 52);
            this.label12.Text = "Series Description";
            this.label12.Name = "label12";
            this.label12.TabIndex = 5;
            // 
            // txtSeriesDescription
            // 
            this.txtSeriesDescription.Location = new System.Drawing.Point(130, 49);
            this.txtSeriesDescription.Size = new System.Drawing.Size(450, 20);
            this.txtSeriesDescription.Name = "txtSeriesDescription";
            this.txtSeriesDescription.TabIndex = 6;
            this.txtSeriesDescription.TextChanged += new System.EventHandler(this.txtSeriesDescription_Changed);
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(595, 52);
            this.label29.Text = "Series Time";
            this.label29.Name = "label29";
            this.label29.TabIndex = 7;
            // 
            // lblSeriesTime
            // 
            this.lblSeriesTime.Location = new System.Drawing.Point(670, 52);
            this.lblSeriesTime.Size = new System.Drawing.Size(120, 20);
            this.lblSeriesTime.Text = "";
            this.lblSeriesTime.Name = "lblSeriesTime";
            this.lblSeriesTime.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 87);
            this.label3.Text = "Sequence";
            this.label3.Name = "label3";
            this.label3.TabIndex = 9;
            // 
            // upSeq
            // 
            this.upSeq.Location = new System.Drawing.Point(130, 85);
            this.upSeq.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.upSeq.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upSeq.Size = new System.Drawing.Size(60, 20);
            this.upSeq.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upSeq.Name = "upSeq";
            this.upSeq.TabIndex = 10;
            this.upSeq.ValueChanged += new System.EventHandler(this.upSeq_ValueChanged);
            // 
            // gbSequence
            // 
            this.gbSequence.Location = new System.Drawing.Point(10, 115);
            this.gbSequence.Size = new System.Drawing.Size(780, 420);
            this.gbSequence.TabStop = false;
            this.gbSequence.Text = "Sequence";
            this.gbSequence.Name = "gbSequence";
            this.gbSequence.TabIndex = 11;
            this.gbSequence.Controls.Add(this.cbSeqOn);
            this.gbSequence.Controls.Add(this.label13);
            this.gbSequence.Controls.Add(this.txtSeqDescription);
            this.gbSequence.Controls.Add(this.label5);
            this.gbSequence.Controls.Add(this.updnSeqRun);
            this.gbSequence.Controls.Add(this.label4);
            this.gbSequence.Controls.Add(this.txtCycleTime);
            this.gbSequence.Controls.Add(this.label27);
            this.gbSequence.Controls.Add(this.txtDeadTime);
            this.gbSequence.Controls.Add(this.txtItem);
            this.gbSequence.Controls.Add(this.cbChanON);
            this.gbSequence.Controls.Add(this.lvSequence);
            this.gbSequence.Paint += new System.Windows.Forms.PaintEventHandler(this.PaintEditor);
            // 
            // cbSeqOn
            // 
            this.cbSeqOn.AutoSize = true;
            this.cbSeqOn.Location = new System.Drawing.Point(15, 22);
            this.cbSeqOn.Text = "Sequence On";
            this.cbSeqOn.UseVisualStyleBackColor = true;
            this.cbSeqOn.Name = "cbSeqOn";
            this.cbSeqOn.TabIndex = 0;
            this.cbSeqOn.CheckedChanged += new System.EventHandler(this.SequenceOnChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(15, 55);
            this.label13.Text = "Description";
            this.label13.Name = "label13";
            this.label13.TabIndex = 1;
            // 
            // txtSeqDescription
            // 
            this.txtSeqDescription.Location = new System.Drawing.Point(110, 52);
            this.txtSeqDescription.Size = new System.Drawing.Size(400, 20);
            this.txtSeqDescription.Name = "txtSeqDescription";
            this.txtSeqDescription.TabIndex = 2;
            this.txtSeqDescription.Leave += new System.EventHandler(this.SeqDescriptionLeave);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 87);
            this.label5.Text = "Repeats";
            this.label5.Name = "label5";
            this.label5.TabIndex = 3;
            // 
            // updnSeqRun
            // 
            this.updnSeqRun.Location = new System.Drawing.Point(110, 85);
            this.updnSeqRun.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.updnSeqRun.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnSeqRun.Size = new System.Drawing.Size(80, 20);
            this.updnSeqRun.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnSeqRun.Name = "updnSeqRun";
            this.updnSeqRun.TabIndex = 4;
            this.updnSeqRun.ValueChanged += new System.EventHandler(this.updnSeqRun_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(215, 87);
            this.label4.Text = "Cycle Time (ms)";
            this.label4.Name = "label4";
            this.label4.TabIndex = 5;
            // 
            // txtCycleTime
            // 
            this.txtCycleTime.Location = new System.Drawing.Point(320, 84);
            this.txtCycleTime.Size = new System.Drawing.Size(80, 20);
            this.txtCycleTime.Name = "txtCycleTime";
            this.txtCycleTime.TabIndex = 6;
            this.txtCycleTime.TextChanged += new System.EventHandler(this.txtCycleTime_TextChanged);
            this.txtCycleTime.Leave += new System.EventHandler(this.CycleTimeLeave);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(425, 87);
            this.label27.Text = "Dead Time (ms)";
            this.label27.Name = "label27";
            this.label27.TabIndex = 7;
            // 
            // txtDeadTime
            // 
            this.txtDeadTime.Location = new System.Drawing.Point(525, 84);
            this.txtDeadTime.Size = new System.Drawing.Size(80, 20);
            this.txtDeadTime.ReadOnly = true;
            this.txtDeadTime.Name = "txtDeadTime";
            this.txtDeadTime.TabIndex = 8;
            // 
            // txtItem
            // 
            this.txtItem.Location = new System.Drawing.Point(20, 140);
            this.txtItem.Size = new System.Drawing.Size(80, 20);
            this.txtItem.Visible = false;
            this.txtItem.Name = "txtItem";
            this.txtItem.TabIndex = 9;
            // 
            // cbChanON
            // 
            this.cbChanON.BackColor = System.Drawing.SystemColors.Window;
            this.cbChanON.Location = new System.Drawing.Point(20, 170);
            this.cbChanON.Size = new System.Drawing.Size(50, 18);
            this.cbChanON.Text = "ON";
            this.cbChanON.UseVisualStyleBackColor = false;
            this.cbChanON.Visible = false;
            this.cbChanON.Name = "cbChanON";
            this.cbChanON.TabIndex = 10;
            // 
            // Channel
            // 
            this.Channel.Text = "Channel";
            this.Channel.Width = 70;
            // 
            // Enabled
            // 
            this.Enabled.Text = "Enabled";
            this.Enabled.Width = 80;
            // 
            // Start
            // 
            this.Start.Text = "On Time (ms)";
            this.Start.Width = 130;
            // 
            // Duration
            // 
            this.Duration.Text = "Duration (ms)";
            this.Duration.Width = 130;
            // 
            // lvSequence
            // 
            this.lvSequence.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Channel,
            this.Enabled,
            this.Start,
            this.Duration});
            this.lvSequence.FullRowSelect = true;
            this.lvSequence.GridLines = true;
            this.lvSequence.HideSelection = false;
            this.lvSequence.Location = new System.Drawing.Point(15, 115);
            this.lvSequence.MultiSelect = false;
            this.lvSequence.Size = new System.Drawing.Size(450, 200);
            this.lvSequence.UseCompatibleStateImageBehavior = false;
            this.lvSequence.View = System.Windows.Forms.View.Details;
            this.lvSequence.Name = "lvSequence";
            this.lvSequence.TabIndex = 11;
            this.lvSequence.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Seq_LV_Click);
            this.lvSequence.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Seq_LV_DoubleClick);
            // 
            // lblRun3
            // 
            this.lblRun3.AutoSize = true;
            this.lblRun3.Location = new System.Drawing.Point(180, 2);
            this.lblRun3.Text = "Random runs";
            this.lblRun3.Name = "lblRun3";
            this.lblRun3.TabIndex = 0;
            // 
            // btnRandomRun
            // 
            this.btnRandomRun.Location = new System.Drawing.Point(20, 15);
            this.btnRandomRun.Size = new System.Drawing.Size(150, 36);
            this.btnRandomRun.Text = "RANDOM";
            this.btnRandomRun.UseVisualStyleBackColor = true;
            this.btnRandomRun.Name = "btnRandomRun";
            this.btnRandomRun.TabIndex = 1;
            this.btnRandomRun.Click += new System.EventHandler(this.btnRandomRun_Click);
            // 
            // updnRandomCount
            // 
            this.updnRandomCount.Location = new System.Drawing.Point(180, 23);
            this.updnRandomCount.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.updnRandomCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnRandomCount.Size = new System.Drawing.Size(70, 20);
            this.updnRandomCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnRandomCount.Name = "updnRandomCount";
            this.updnRandomCount.TabIndex = 2;
            this.updnRandomCount.ValueChanged += new System.EventHandler(this.updnRandomCount_Changed);
            // 
            // cbRandomContinuous
            // 
            this.cbRandomContinuous.AutoSize = true;
            this.cbRandomContinuous.Location = new System.Drawing.Point(260, 24);
            this.cbRandomContinuous.Text = "Continuous";
            this.cbRandomContinuous.UseVisualStyleBackColor = true;
            this.cbRandomContinuous.Name = "cbRandomContinuous";
            this.cbRandomContinuous.TabIndex = 3;
            this.cbRandomContinuous.CheckedChanged += new System.EventHandler(this.cbRandomContinuous_CheckedChanged);
            // 
            // gbHwTrigger
            // 
            this.gbHwTrigger.Location = new System.Drawing.Point(20, 90);
            this.gbHwTrigger.Size = new System.Drawing.Size(330, 110);
            this.gbHwTrigger.TabStop = false;
            this.gbHwTrigger.Text = "Hardware Trigger";
            this.gbHwTrigger.Name = "gbHwTrigger";
            this.gbHwTrigger.TabIndex = 4;
            this.gbHwTrigger.Controls.Add(this.rbHwTriggerOff);
            this.gbHwTrigger.Controls.Add(this.rbHwTriggerOn1);
            this.gbHwTrigger.Controls.Add(this.rbHwTriggerOn2);
            // 
            // rbHwTriggerOff
            // 
            this.rbHwTriggerOff.AutoSize = true;
            this.rbHwTriggerOff.Checked = true;
            this.rbHwTriggerOff.TabStop = true;
            this.rbHwTriggerOff.Location = new System.Drawing.Point(15, 25);
            this.rbHwTriggerOff.Text = "Off";
            this.rbHwTriggerOff.UseVisualStyleBackColor = true;
            this.rbHwTriggerOff.Name = "rbHwTriggerOff";
            this.rbHwTriggerOff.TabIndex = 0;
            this.rbHwTriggerOff.CheckedChanged += new System.EventHandler(this.rbHwTriggerXX_Changed);
            // 
            // rbHwTriggerOn1
            // 
            this.rbHwTriggerOn1.AutoSize = true;
            this.rbHwTriggerOn1.Location = new System.Drawing.Point(15, 50);
            this.rbHwTriggerOn1.Text = "Starts Entire Series";
            this.rbHwTriggerOn1.UseVisualStyleBackColor = true;
            this.rbHwTriggerOn1.Name = "rbHwTriggerOn1";
            this.rbHwTriggerOn1.TabIndex = 1;
            this.rbHwTriggerOn1.CheckedChanged += new System.EventHandler(this.rbHwTriggerXX_Changed);
            // 
            // rbHwTriggerOn2
            // 
            this.rbHwTriggerOn2.AutoSize = true;
            this.rbHwTriggerOn2.Location = new System.Drawing.Point(15, 75);
            this.rbHwTriggerOn2.Text = "Starts Next Sequence";
            this.rbHwTriggerOn2.UseVisualStyleBackColor = true;
            this.rbHwTriggerOn2.Name = "rbHwTriggerOn2";
            this.rbHwTriggerOn2.TabIndex = 2;
            this.rbHwTriggerOn2.CheckedChanged += new System.EventHandler(this.rbHwTriggerXX_Changed);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(600, 262);
            this.label26.Text = "Run Description";
            this.label26.Name = "label26";
            this.label26.TabIndex = 5;
            // 
            // txtRunDescription
            // 
            this.txtRunDescription.Location = new System.Drawing.Point(600, 280);
            this.txtRunDescription.Size = new System.Drawing.Size(190, 60);
            this.txtRunDescription.Multiline = true;
            this.txtRunDescription.Name = "txtRunDescription";
            this.txtRunDescription.TabIndex = 6;
            // 
            // lblRun2
            // 
            this.lblRun2.AutoSize = true;
            this.lblRun2.Location = new System.Drawing.Point(180, 435);
            this.lblRun2.Text = "Balanced runs";
            this.lblRun2.Name = "lblRun2";
            this.lblRun2.TabIndex = 7;
            // 
            // btnCounterBalanceRun
            // 
            this.btnCounterBalanceRun.Location = new System.Drawing.Point(20, 450);
            this.btnCounterBalanceRun.Size = new System.Drawing.Size(150, 36);
            this.btnCounterBalanceRun.Text = "RANDOM BALANCED";
            this.btnCounterBalanceRun.UseVisualStyleBackColor = true;
            this.btnCounterBalanceRun.Name = "btnCounterBalanceRun";
            this.btnCounterBalanceRun.TabIndex = 8;
            this.btnCounterBalanceRun.Click += new System.EventHandler(this.btnCBRun_Click);
            // 
            // updnCBCount
            // 
            this.updnCBCount.Location = new System.Drawing.Point(180, 458);
            this.updnCBCount.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.updnCBCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnCBCount.Size = new System.Drawing.Size(70, 20);
            this.updnCBCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnCBCount.Name = "updnCBCount";
            this.updnCBCount.TabIndex = 9;
            this.updnCBCount.ValueChanged += new System.EventHandler(this.updnCBCount_Changed);
            // 
            // gbCurrentlyRunning
            // 
            this.gbCurrentlyRunning.Location = new System.Drawing.Point(20, 450);
            this.gbCurrentlyRunning.Size = new System.Drawing.Size(560, 100);
            this.gbCurrentlyRunning.TabStop = false;
            this.gbCurrentlyRunning.Text = "Currently Running";
            this.gbCurrentlyRunning.Name = "gbCurrentlyRunning";
            this.gbCurrentlyRunning.TabIndex = 10;
            this.gbCurrentlyRunning.Controls.Add(this.lblProgram);
            this.gbCurrentlyRunning.Controls.Add(this.txtCurRunProgram);
            this.gbCurrentlyRunning.Controls.Add(this.lblSequence);
            this.gbCurrentlyRunning.Controls.Add(this.txtCurRunSeq);
            // 
            // lblProgram
            // 
            this.lblProgram.AutoSize = true;
            this.lblProgram.Location = new System.Drawing.Point(10, 28);
            this.lblProgram.Text = "Series";
            this.lblProgram.Name = "lblProgram";
            this.lblProgram.TabIndex = 0;
            // 
            // txtCurRunProgram
            // 
            this.txtCurRunProgram.Location = new System.Drawing.Point(80, 25);
            this.txtCurRunProgram.Size = new System.Drawing.Size(460, 20);
            this.txtCurRunProgram.ReadOnly = true;
            this.txtCurRunProgram.Name = "txtCurRunProgram";
            this.txtCurRunProgram.TabIndex = 1;
            // 
            // lblSequence
            // 
            this.lblSequence.AutoSize = true;
            this.lblSequence.Location = new System.Drawing.Point(10, 63);
            this.lblSequence.Text = "Sequence";
            this.lblSequence.Name = "lblSequence";
            this.lblSequence.TabIndex = 2;
            // 
            // txtCurRunSeq
            // 
            this.txtCurRunSeq.Location = new System.Drawing.Point(80, 60);
            this.txtCurRunSeq.Size = new System.Drawing.Size(460, 20);
            this.txtCurRunSeq.ReadOnly = true;
            this.txtCurRunSeq.Name = "txtCurRunSeq";
            this.txtCurRunSeq.TabIndex = 3;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(600, 15);
            this.label22.Text = "Sequence";
            this.label22.Name = "label22";
            this.label22.TabIndex = 11;
            // 
            // lblRunSeqNum
            // 
            this.lblRunSeqNum.Location = new System.Drawing.Point(600, 33);
            this.lblRunSeqNum.Size = new System.Drawing.Size(150, 20);
            this.lblRunSeqNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblRunSeqNum.Text = "---";
            this.lblRunSeqNum.Name = "lblRunSeqNum";
            this.lblRunSeqNum.TabIndex = 12;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(600, 65);
            this.label23.Text = "Repeat";
            this.label23.Name = "label23";
            this.label23.TabIndex = 13;
            // 
            // lblRunSeqRepeat
            // 
            this.lblRunSeqRepeat.Location = new System.Drawing.Point(600, 83);
            this.lblRunSeqRepeat.Size = new System.Drawing.Size(150, 20);
            this.lblRunSeqRepeat.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblRunSeqRepeat.Text = "---";
            this.lblRunSeqRepeat.Name = "lblRunSeqRepeat";
            this.lblRunSeqRepeat.TabIndex = 14;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(600, 115);
            this.label24.Text = "Series";
            this.label24.Name = "label24";
            this.label24.TabIndex = 15;
            // 
            // lblRunSeries
            // 
            this.lblRunSeries.Location = new System.Drawing.Point(600, 133);
            this.lblRunSeries.Size = new System.Drawing.Size(150, 20);
            this.lblRunSeries.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblRunSeries.Text = "---";
            this.lblRunSeries.Name = "lblRunSeries";
            this.lblRunSeries.TabIndex = 16;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(600, 165);
            this.label25.Text = "Seconds";
            this.label25.Name = "label25";
            this.label25.TabIndex = 17;
            // 
            // lblRunSeconds
            // 
            this.lblRunSeconds.Location = new System.Drawing.Point(600, 183);
            this.lblRunSeconds.Size = new System.Drawing.Size(150, 20);
            this.lblRunSeconds.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblRunSeconds.Text = "---";
            this.lblRunSeconds.Name = "lblRunSeconds";
            this.lblRunSeconds.TabIndex = 18;
            // 
            // txtHwTrigger
            // 
            this.txtHwTrigger.Location = new System.Drawing.Point(600, 220);
            this.txtHwTrigger.Size = new System.Drawing.Size(190, 20);
            this.txtHwTrigger.ReadOnly = true;
            this.txtHwTrigger.Visible = false;
            this.txtHwTrigger.Name = "txtHwTrigger";
            this.txtHwTrigger.TabIndex = 19;
            // 
            // lblRun1
            // 
            this.lblRun1.AutoSize = true;
            this.lblRun1.Location = new System.Drawing.Point(600, 402);
            this.lblRun1.Text = "Series runs";
            this.lblRun1.Name = "lblRun1";
            this.lblRun1.TabIndex = 20;
            // 
            // btnRun
            // 
            this.btnRun.Location = new System.Drawing.Point(600, 420);
            this.btnRun.Size = new System.Drawing.Size(150, 40);
            this.btnRun.Text = "RUN";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Name = "btnRun";
            this.btnRun.TabIndex = 21;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // updnRunCount
            // 
            this.updnRunCount.Location = new System.Drawing.Point(600, 470);
            this.updnRunCount.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.updnRunCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnRunCount.Size = new System.Drawing.Size(70, 20);
            this.updnRunCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnRunCount.Name = "updnRunCount";
            this.updnRunCount.TabIndex = 22;
            this.updnRunCount.ValueChanged += new System.EventHandler(this.updnRunCount_Changed);
            // 
            // cbRunContinuous
            // 
            this.cbRunContinuous.AutoSize = true;
            this.cbRunContinuous.Location = new System.Drawing.Point(680, 471);
            this.cbRunContinuous.Text = "Continuous";
            this.cbRunContinuous.UseVisualStyleBackColor = true;
            this.cbRunContinuous.Name = "cbRunContinuous";
            this.cbRunContinuous.TabIndex = 23;
            this.cbRunContinuous.CheckedChanged += new System.EventHandler(this.cbRunContinuous_Changed);
            // 
            // btnTTLFileOpen
            // 
            this.btnTTLFileOpen.Location = new System.Drawing.Point(10, 10);
            this.btnTTLFileOpen.Size = new System.Drawing.Size(100, 28);
            this.btnTTLFileOpen.Text = "Open...";
            this.btnTTLFileOpen.UseVisualStyleBackColor = true;
            this.btnTTLFileOpen.Name = "btnTTLFileOpen";
            this.btnTTLFileOpen.TabIndex = 0;
            this.btnTTLFileOpen.Click += new System.EventHandler(this.btnTTLFileOpen_Click);
            // 
            // btnSaveTTLFileAs
            // 
            this.btnSaveTTLFileAs.Location = new System.Drawing.Point(120, 10);
            this.btnSaveTTLFileAs.Size = new System.Drawing.Size(100, 28);
            this.btnSaveTTLFileAs.Text = "Save As...";
            this.btnSaveTTLFileAs.UseVisualStyleBackColor = true;
            this.btnSaveTTLFileAs.Name = "btnSaveTTLFileAs";
            this.btnSaveTTLFileAs.TabIndex = 1;
            this.btnSaveTTLFileAs.Click += new System.EventHandler(this.btnSaveTTLFileAs_Click);
            // 
            // lblTTLFileName
            // 
            this.lblTTLFileName.Location = new System.Drawing.Point(235, 17);
            this.lblTTLFileName.Size = new System.Drawing.Size(400, 20);
            this.lblTTLFileName.Text = "";
            this.lblTTLFileName.Name = "lblTTLFileName";
            this.lblTTLFileName.TabIndex = 2;
            // 
            // gbTTL
            // 
            this.gbTTL.Location = new System.Drawing.Point(10, 50);
            this.gbTTL.Size = new System.Drawing.Size(500, 300);
            this.gbTTL.TabStop = false;
            this.gbTTL.Text = "TTL Sequence";
            this.gbTTL.Name = "gbTTL";
            this.gbTTL.TabIndex = 3;
            this.gbTTL.Controls.Add(this.label31);
            this.gbTTL.Controls.Add(this.txtTTLDescription);
            this.gbTTL.Controls.Add(this.txtTTLItem);
            this.gbTTL.Controls.Add(this.lvTTL);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(15, 25);
            this.label31.Text = "Description";
            this.label31.Name = "label31";
            this.label31.TabIndex = 0;
            // 
            // txtTTLDescription
            // 
            this.txtTTLDescription.Location = new System.Drawing.Point(100, 22);
            this.txtTTLDescription.Size = new System.Drawing.Size(380, 20);
            this.txtTTLDescription.Name = "txtTTLDescription";
            this.txtTTLDescription.TabIndex = 1;
            this.txtTTLDescription.Leave += new System.EventHandler(this.TTLDescriptionLeave);
            // 
            // txtTTLItem
            // 
            this.txtTTLItem.Location = new System.Drawing.Point(20, 80);
            this.txtTTLItem.Size = new System.Drawing.Size(80, 20);
            this.txtTTLItem.Visible = false;
            this.txtTTLItem.Name = "txtTTLItem";
            this.txtTTLItem.TabIndex = 2;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Channel";
            this.columnHeader1.Width = 80;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "On Time (ms)";
            this.columnHeader2.Width = 130;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Duration (ms)";
            this.columnHeader3.Width = 130;
            // 
            // lvTTL
            // 
            this.lvTTL.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lvTTL.FullRowSelect = true;
            this.lvTTL.GridLines = true;
            this.lvTTL.HideSelection = false;
            this.lvTTL.Location = new System.Drawing.Point(15, 55);
            this.lvTTL.MultiSelect = false;
            this.lvTTL.Size = new System.Drawing.Size(470, 200);
            this.lvTTL.UseCompatibleStateImageBehavior = false;
            this.lvTTL.View = System.Windows.Forms.View.Details;
            this.lvTTL.Name = "lvTTL";
            this.lvTTL.TabIndex = 3;
            this.lvTTL.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TTL_LV_Click);
            this.lvTTL.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TTL_LV_DoubleClick);
            // 
            // btnTTLSend
            // 
            this.btnTTLSend.Location = new System.Drawing.Point(10, 365);
            this.btnTTLSend.Size = new System.Drawing.Size(120, 36);
            this.btnTTLSend.Text = "SEND TTL";
            this.btnTTLSend.UseVisualStyleBackColor = true;
            this.btnTTLSend.Name = "btnTTLSend";
            this.btnTTLSend.TabIndex = 4;
            this.btnTTLSend.Click += new System.EventHandler(this.btnTTLSend_Click);
            // 
            // btnRunTTL
            // 
            this.btnRunTTL.Location = new System.Drawing.Point(140, 365);
            this.btnRunTTL.Size = new System.Drawing.Size(120, 36);
            this.btnRunTTL.Text = "RUN TTL";
            this.btnRunTTL.UseVisualStyleBackColor = true;
            this.btnRunTTL.Name = "btnRunTTL";
            this.btnRunTTL.TabIndex = 5;
            this.btnRunTTL.Click += new System.EventHandler(this.btnRunTTL_Click);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(20, 20);
            this.label19.Text = "Delay Channel";
            this.label19.Name = "label19";
            this.label19.TabIndex = 0;
            // 
            // cbDelayChan
            // 
            this.cbDelayChan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDelayChan.FormattingEnabled = true;
            this.cbDelayChan.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8"});
            this.cbDelayChan.Location = new System.Drawing.Point(120, 17);
            this.cbDelayChan.Size = new System.Drawing.Size(80, 21);
            this.cbDelayChan.Name = "cbDelayChan";
            this.cbDelayChan.TabIndex = 1;
            this.cbDelayChan.SelectedIndex = 0;
            this.cbDelayChan.SelectedIndexChanged += new System.EventHandler(this.DelayChannelChanged);
            // 
            // btnTuneRun
            // 
            this.btnTuneRun.Location = new System.Drawing.Point(230, 12);
            this.btnTuneRun.Size = new System.Drawing.Size(100, 32);
            this.btnTuneRun.Text = "START";
            this.btnTuneRun.UseVisualStyleBackColor = true;
            this.btnTuneRun.Name = "btnTuneRun";
            this.btnTuneRun.TabIndex = 2;
            this.btnTuneRun.Click += new System.EventHandler(this.btnTuneRun_Click);
            // 
            // btnDelayMinus
            // 
            this.btnDelayMinus.Location = new System.Drawing.Point(350, 12);
            this.btnDelayMinus.Size = new System.Drawing.Size(90, 32);
            this.btnDelayMinus.Text = "Delay -";
            this.btnDelayMinus.UseVisualStyleBackColor = true;
            this.btnDelayMinus.Name = "btnDelayMinus";
            this.btnDelayMinus.TabIndex = 3;
            this.btnDelayMinus.Click += new System.EventHandler(this.DelayMinus);
            // 
            // btnDelayPlus
            // 
            this.btnDelayPlus.Location = new System.Drawing.Point(450, 12);
            this.btnDelayPlus.Size = new System.Drawing.Size(90, 32);
            this.btnDelayPlus.Text = "Delay +";
            this.btnDelayPlus.UseVisualStyleBackColor = true;
            this.btnDelayPlus.Name = "btnDelayPlus";
            this.btnDelayPlus.TabIndex = 4;
            this.btnDelayPlus.Click += new System.EventHandler(this.DelayPlus);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(20, 60);
            this.label14.Text = "Counter";
            this.label14.Name = "label14";
            this.label14.TabIndex = 5;
            // 
            // lblTuneCounter
            // 
            this.lblTuneCounter.Location = new System.Drawing.Point(120, 60);
            this.lblTuneCounter.Size = new System.Drawing.Size(150, 20);
            this.lblTuneCounter.Text = "---";
            this.lblTuneCounter.Name = "lblTuneCounter";
            this.lblTuneCounter.TabIndex = 6;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(20, 85);
            this.label15.Text = "Rise Time";
            this.label15.Name = "label15";
            this.label15.TabIndex = 7;
            // 
            // lblTuneRiseTime
            // 
            this.lblTuneRiseTime.Location = new System.Drawing.Point(120, 85);
            this.lblTuneRiseTime.Size = new System.Drawing.Size(150, 20);
            this.lblTuneRiseTime.Text = "---";
            this.lblTuneRiseTime.Name = "lblTuneRiseTime";
            this.lblTuneRiseTime.TabIndex = 8;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(20, 110);
            this.label16.Text = "Min";
            this.label16.Name = "label16";
            this.label16.TabIndex = 9;
            // 
            // lblTuneMin
            // 
            this.lblTuneMin.Location = new System.Drawing.Point(120, 110);
            this.lblTuneMin.Size = new System.Drawing.Size(150, 20);
            this.lblTuneMin.Text = "---";
            this.lblTuneMin.Name = "lblTuneMin";
            this.lblTuneMin.TabIndex = 10;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(20, 135);
            this.label17.Text = "Max";
            this.label17.Name = "label17";
            this.label17.TabIndex = 11;
            // 
            // lblTuneMax
            // 
            this.lblTuneMax.Location = new System.Drawing.Point(120, 135);
            this.lblTuneMax.Size = new System.Drawing.Size(150, 20);
            this.lblTuneMax.Text = "---";
            this.lblTuneMax.Name = "lblTuneMax";
            this.lblTuneMax.TabIndex = 12;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(50, 152);
            this.label18.Text = "Waveform";
            this.label18.Name = "label18";
            this.label18.TabIndex = 13;
            // 
            // lblTuneZero
            // 
            this.lblTuneZero.AutoSize = true;
            this.lblTuneZero.Location = new System.Drawing.Point(32, 340);
            this.lblTuneZero.Text = "0";
            this.lblTuneZero.Name = "lblTuneZero";
            this.lblTuneZero.TabIndex = 14;
            // 
            // lblTuneHigh
            // 
            this.lblTuneHigh.AutoSize = true;
            this.lblTuneHigh.Location = new System.Drawing.Point(22, 220);
            this.lblTuneHigh.Text = "800";
            this.lblTuneHigh.Name = "lblTuneHigh";
            this.lblTuneHigh.TabIndex = 15;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 20);
            this.label1.Text = "Pressure Relay";
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            // 
            // cmbPressureRelay
            // 
            this.cmbPressureRelay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPressureRelay.FormattingEnabled = true;
            this.cmbPressureRelay.Items.AddRange(new object[] {
            "Relay 1",
            "Relay 2",
            "Relay 3",
            "Relay 4"});
            this.cmbPressureRelay.Location = new System.Drawing.Point(150, 17);
            this.cmbPressureRelay.Size = new System.Drawing.Size(120, 21);
            this.cmbPressureRelay.Name = "cmbPressureRelay";
            this.cmbPressureRelay.TabIndex = 1;
            this.cmbPressureRelay.SelectedIndex = 0;
            this.cmbPressureRelay.SelectedIndexChanged += new System.EventHandler(this.PressureRelayChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 55);
            this.label2.Text = "Pressure";
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            // 
            // txtPressure
            // 
            this.txtPressure.Location = new System.Drawing.Point(150, 52);
            this.txtPressure.Size = new System.Drawing.Size(100, 20);
            this.txtPressure.ReadOnly = true;
            this.txtPressure.Name = "txtPressure";
            this.txtPressure.TabIndex = 3;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(260, 35);
            this.label11.Text = "Units";
            this.label11.Name = "label11";
            this.label11.TabIndex = 4;
            // 
            // cmbPressureUnits
            // 
            this.cmbPressureUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPressureUnits.FormattingEnabled = true;
            this.cmbPressureUnits.Items.AddRange(new object[] {
            "cmH2O",
            "kPa",
            "PSI",
            "mmHg"});
            this.cmbPressureUnits.Location = new System.Drawing.Point(260, 52);
            this.cmbPressureUnits.Size = new System.Drawing.Size(90, 21);
            this.cmbPressureUnits.Name = "cmbPressureUnits";
            this.cmbPressureUnits.TabIndex = 5;
            this.cmbPressureUnits.SelectedIndex = 0;
            this.cmbPressureUnits.SelectedIndexChanged += new System.EventHandler(this.cmbPressureUnits_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(20, 90);
            this.label6.Text = "Calibration";
            this.label6.Name = "label6";
            this.label6.TabIndex = 6;
            // 
            // txtCalibration
            // 
            this.txtCalibration.Location = new System.Drawing.Point(150, 87);
            this.txtCalibration.Size = new System.Drawing.Size(100, 20);
            this.txtCalibration.Name = "txtCalibration";
            this.txtCalibration.TabIndex = 7;
            // 
            // btnCalibration
            // 
            this.btnCalibration.Location = new System.Drawing.Point(260, 85);
            this.btnCalibration.Size = new System.Drawing.Size(90, 26);
            this.btnCalibration.Text = "Calibrate";
            this.btnCalibration.UseVisualStyleBackColor = true;
            this.btnCalibration.Name = "btnCalibration";
            this.btnCalibration.TabIndex = 8;
            this.btnCalibration.Click += new System.EventHandler(this.btnCalibration_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(20, 125);
            this.label7.Text = "Gain";
            this.label7.Name = "label7";
            this.label7.TabIndex = 9;
            // 
            // txtCalGain
            // 
            this.txtCalGain.Location = new System.Drawing.Point(150, 122);
            this.txtCalGain.Size = new System.Drawing.Size(100, 20);
            this.txtCalGain.ReadOnly = true;
            this.txtCalGain.Name = "txtCalGain";
            this.txtCalGain.TabIndex = 10;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(20, 155);
            this.label8.Text = "Offset";
            this.label8.Name = "label8";
            this.label8.TabIndex = 11;
            // 
            // txtCalOffset
            // 
            this.txtCalOffset.Location = new System.Drawing.Point(150, 152);
            this.txtCalOffset.Size = new System.Drawing.Size(100, 20);
            this.txtCalOffset.ReadOnly = true;
            this.txtCalOffset.Name = "txtCalOffset";
            this.txtCalOffset.TabIndex = 12;
            // 
            // btnDebugVersion
            // 
            this.btnDebugVersion.Location = new System.Drawing.Point(20, 15);
            this.btnDebugVersion.Size = new System.Drawing.Size(120, 28);
            this.btnDebugVersion.Text = "Version";
            this.btnDebugVersion.UseVisualStyleBackColor = true;
            this.btnDebugVersion.Name = "btnDebugVersion";
            this.btnDebugVersion.TabIndex = 0;
            this.btnDebugVersion.Click += new System.EventHandler(this.DebugVersion_Click);
            // 
            // btnDebugError
            // 
            this.btnDebugError.Location = new System.Drawing.Point(20, 50);
            this.btnDebugError.Size = new System.Drawing.Size(120, 28);
            this.btnDebugError.Text = "Error";
            this.btnDebugError.UseVisualStyleBackColor = true;
            this.btnDebugError.Name = "btnDebugError";
            this.btnDebugError.TabIndex = 1;
            this.btnDebugError.Click += new System.EventHandler(this.DebugError_Click);
            // 
            // btnDebugDelay
            // 
            this.btnDebugDelay.Location = new System.Drawing.Point(20, 85);
            this.btnDebugDelay.Size = new System.Drawing.Size(120, 28);
            this.btnDebugDelay.Text = "Delay";
            this.btnDebugDelay.UseVisualStyleBackColor = true;
            this.btnDebugDelay.Name = "btnDebugDelay";
            this.btnDebugDelay.TabIndex = 2;
            this.btnDebugDelay.Click += new System.EventHandler(this.DebugDelay_Click);
            // 
            // btnDebugPressure
            // 
            this.btnDebugPressure.Location = new System.Drawing.Point(20, 120);
            this.btnDebugPressure.Size = new System.Drawing.Size(120, 28);
            this.btnDebugPressure.Text = "Pressure";
            this.btnDebugPressure.UseVisualStyleBackColor = true;
            this.btnDebugPressure.Name = "btnDebugPressure";
            this.btnDebugPressure.TabIndex = 3;
            this.btnDebugPressure.Click += new System.EventHandler(this.btnDebugPressure_Click);
            // 
            // btnDebugSeries
            // 
            this.btnDebugSeries.Location = new System.Drawing.Point(20, 155);
            this.btnDebugSeries.Size = new System.Drawing.Size(120, 28);
            this.btnDebugSeries.Text = "Series";
            this.btnDebugSeries.UseVisualStyleBackColor = true;
            this.btnDebugSeries.Name = "btnDebugSeries";
            this.btnDebugSeries.TabIndex = 4;
            this.btnDebugSeries.Click += new System.EventHandler(this.btnDebugSeries_Click);
            // 
            // btnDebugGetAllSeries
            // 
            this.btnDebugGetAllSeries.Location = new System.Drawing.Point(20, 190);
            this.btnDebugGetAllSeries.Size = new System.Drawing.Size(120, 28);
            this.btnDebugGetAllSeries.Text = "All Series";
            this.btnDebugGetAllSeries.UseVisualStyleBackColor = true;
            this.btnDebugGetAllSeries.Name = "btnDebugGetAllSeries";
            this.btnDebugGetAllSeries.TabIndex = 5;
            this.btnDebugGetAllSeries.Click += new System.EventHandler(this.btnDebugGetAllSeries_Click);
            // 
            // btnDebugCalibration
            // 
            this.btnDebugCalibration.Location = new System.Drawing.Point(20, 225);
            this.btnDebugCalibration.Size = new System.Drawing.Size(120, 28);
            this.btnDebugCalibration.Text = "Calibration";
            this.btnDebugCalibration.UseVisualStyleBackColor = true;
            this.btnDebugCalibration.Name = "btnDebugCalibration";
            this.btnDebugCalibration.TabIndex = 6;
            this.btnDebugCalibration.Click += new System.EventHandler(this.btnDebugCalibration_Click);
            // 
            // updownDebugSeq
            // 
            this.updownDebugSeq.Location = new System.Drawing.Point(160, 18);
            this.updownDebugSeq.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.updownDebugSeq.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updownDebugSeq.Size = new System.Drawing.Size(60, 20);
            this.updownDebugSeq.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updownDebugSeq.Name = "updownDebugSeq";
            this.updownDebugSeq.TabIndex = 7;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(225, 20);
            this.label21.Text = "Sequence";
            this.label21.Name = "label21";
            this.label21.TabIndex = 8;
            // 
            // btnDebugGetSeq
            // 
            this.btnDebugGetSeq.Location = new System.Drawing.Point(160, 50);
            this.btnDebugGetSeq.Size = new System.Drawing.Size(120, 28);
            this.btnDebugGetSeq.Text = "Get Seq";
            this.btnDebugGetSeq.UseVisualStyleBackColor = true;
            this.btnDebugGetSeq.Name = "btnDebugGetSeq";
            this.btnDebugGetSeq.TabIndex = 9;
            this.btnDebugGetSeq.Click += new System.EventHandler(this.btnDebugGetSeq_Click);
            // 
            // btnSetSeq
            // 
            this.btnSetSeq.Location = new System.Drawing.Point(160, 85);
            this.btnSetSeq.Size = new System.Drawing.Size(120, 28);
            this.btnSetSeq.Text = "Set Seq";
            this.btnSetSeq.UseVisualStyleBackColor = true;
            this.btnSetSeq.Name = "btnSetSeq";
            this.btnSetSeq.TabIndex = 10;
            this.btnSetSeq.Click += new System.EventHandler(this.btnDebugSetSeq_Click);
            // 
            // cbDebugSeqUpdates
            // 
            this.cbDebugSeqUpdates.AutoSize = true;
            this.cbDebugSeqUpdates.Location = new System.Drawing.Point(160, 122);
            this.cbDebugSeqUpdates.Text = "Updates On";
            this.cbDebugSeqUpdates.UseVisualStyleBackColor = true;
            this.cbDebugSeqUpdates.Name = "cbDebugSeqUpdates";
            this.cbDebugSeqUpdates.TabIndex = 11;
            this.cbDebugSeqUpdates.CheckedChanged += new System.EventHandler(this.cbDebugSeqUpdates_CheckedChanged);
            // 
            // btnSeqUpdates
            // 
            this.btnSeqUpdates.Location = new System.Drawing.Point(160, 145);
            this.btnSeqUpdates.Size = new System.Drawing.Size(120, 28);
            this.btnSeqUpdates.Text = "Seq Updates";
            this.btnSeqUpdates.UseVisualStyleBackColor = true;
            this.btnSeqUpdates.Name = "btnSeqUpdates";
            this.btnSeqUpdates.TabIndex = 12;
            this.btnSeqUpdates.Click += new System.EventHandler(this.btnSeqUpdates_Click);
            // 
            // cbDebugTune
            // 
            this.cbDebugTune.AutoSize = true;
            this.cbDebugTune.Location = new System.Drawing.Point(160, 187);
            this.cbDebugTune.Text = "Tune On";
            this.cbDebugTune.UseVisualStyleBackColor = true;
            this.cbDebugTune.Name = "cbDebugTune";
            this.cbDebugTune.TabIndex = 13;
            // 
            // btnDebugTune
            // 
            this.btnDebugTune.Location = new System.Drawing.Point(160, 210);
            this.btnDebugTune.Size = new System.Drawing.Size(120, 28);
            this.btnDebugTune.Text = "Tune";
            this.btnDebugTune.UseVisualStyleBackColor = true;
            this.btnDebugTune.Name = "btnDebugTune";
            this.btnDebugTune.TabIndex = 14;
            this.btnDebugTune.Click += new System.EventHandler(this.btnDebugTune_Click);
            // 
            // btnDebugBadRange
            // 
            this.btnDebugBadRange.Location = new System.Drawing.Point(300, 15);
            this.btnDebugBadRange.Size = new System.Drawing.Size(120, 28);
            this.btnDebugBadRange.Text = "Bad Range";
            this.btnDebugBadRange.UseVisualStyleBackColor = true;
            this.btnDebugBadRange.Name = "btnDebugBadRange";
            this.btnDebugBadRange.TabIndex = 15;
            this.btnDebugBadRange.Click += new System.EventHandler(this.btnDebugBadRange_Click);
            // 
            // btnDebugBadRange2
            // 
            this.btnDebugBadRange2.Location = new System.Drawing.Point(300, 50);
            this.btnDebugBadRange2.Size = new System.Drawing.Size(120, 28);
            this.btnDebugBadRange2.Text = "Bad Range 2";
            this.btnDebugBadRange2.UseVisualStyleBackColor = true;
            this.btnDebugBadRange2.Name = "btnDebugBadRange2";
            this.btnDebugBadRange2.TabIndex = 16;
            this.btnDebugBadRange2.Click += new System.EventHandler(this.btnDebugBadRange2_Click);
            // 
            // btnDebugBadCommand
            // 
            this.btnDebugBadCommand.Location = new System.Drawing.Point(300, 85);
            this.btnDebugBadCommand.Size = new System.Drawing.Size(120, 28);
            this.btnDebugBadCommand.Text = "Bad Command";
            this.btnDebugBadCommand.UseVisualStyleBackColor = true;
            this.btnDebugBadCommand.Name = "btnDebugBadCommand";
            this.btnDebugBadCommand.TabIndex = 17;
            this.btnDebugBadCommand.Click += new System.EventHandler(this.btnDebugBadCommand_Click);
            // 
            // btnDebugBadCommand2
            // 
            this.btnDebugBadCommand2.Location = new System.Drawing.Point(300, 120);
            this.btnDebugBadCommand2.Size = new System.Drawing.Size(120, 28);
            this.btnDebugBadCommand2.Text = "Bad Command 2";
            this.btnDebugBadCommand2.UseVisualStyleBackColor = true;
            this.btnDebugBadCommand2.Name = "btnDebugBadCommand2";
            this.btnDebugBadCommand2.TabIndex = 18;
            this.btnDebugBadCommand2.Click += new System.EventHandler(this.btnDebugBadCommand2_Click);
            // 
            // btnDebugBadChecksum
            // 
            this.btnDebugBadChecksum.Location = new System.Drawing.Point(300, 155);
            this.btnDebugBadChecksum.Size = new System.Drawing.Size(120, 28);
            this.btnDebugBadChecksum.Text = "Bad Checksum";
            this.btnDebugBadChecksum.UseVisualStyleBackColor = true;
            this.btnDebugBadChecksum.Name = "btnDebugBadChecksum";
            this.btnDebugBadChecksum.TabIndex = 19;
            this.btnDebugBadChecksum.Click += new System.EventHandler(this.btnDebugBadChecksum_Click);
            // 
            // btnDebugBadRawRandomData
            // 
            this.btnDebugBadRawRandomData.Location = new System.Drawing.Point(300, 190);
            this.btnDebugBadRawRandomData.Size = new System.Drawing.Size(120, 28);
            this.btnDebugBadRawRandomData.Text = "Bad Raw Data";
            this.btnDebugBadRawRandomData.UseVisualStyleBackColor = true;
            this.btnDebugBadRawRandomData.Name = "btnDebugBadRawRandomData";
            this.btnDebugBadRawRandomData.TabIndex = 20;
            this.btnDebugBadRawRandomData.Click += new System.EventHandler(this.btnDebugBadRawRandomData_Click);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(440, 18);
            this.label20.Text = "Serial Number";
            this.label20.Name = "label20";
            this.label20.TabIndex = 21;
            // 
            // txtDebugSerialNumber
            // 
            this.txtDebugSerialNumber.Location = new System.Drawing.Point(440, 36);
            this.txtDebugSerialNumber.Size = new System.Drawing.Size(140, 20);
            this.txtDebugSerialNumber.Name = "txtDebugSerialNumber";
            this.txtDebugSerialNumber.TabIndex = 22;
            // 
            // btnDebugSerialNumber
            // 
            this.btnDebugSerialNumber.Location = new System.Drawing.Point(440, 62);
            this.btnDebugSerialNumber.Size = new System.Drawing.Size(140, 28);
            this.btnDebugSerialNumber.Text = "Set Serial Number";
            this.btnDebugSerialNumber.UseVisualStyleBackColor = true;
            this.btnDebugSerialNumber.Name = "btnDebugSerialNumber";
            this.btnDebugSerialNumber.TabIndex = 23;
            this.btnDebugSerialNumber.Click += new System.EventHandler(this.btnDebugSerialNumber_Click);
            // 
            // btnCompareTest
            // 
            this.btnCompareTest.Location = new System.Drawing.Point(440, 120);
            this.btnCompareTest.Size = new System.Drawing.Size(140, 28);
            this.btnCompareTest.Text = "Start Compare Test";
            this.btnCompareTest.UseVisualStyleBackColor = true;
            this.btnCompareTest.Name = "btnCompareTest";
            this.btnCompareTest.TabIndex = 24;
            this.btnCompareTest.Click += new System.EventHandler(this.btnCompareTest_Click);
            // 
            // cbDebugFileLogging
            // 
            this.cbDebugFileLogging.AutoSize = true;
            this.cbDebugFileLogging.Location = new System.Drawing.Point(20, 282);
            this.cbDebugFileLogging.Text = "Debug File Logging";
            this.cbDebugFileLogging.UseVisualStyleBackColor = true;
            this.cbDebugFileLogging.Name = "cbDebugFileLogging";
            this.cbDebugFileLogging.TabIndex = 25;
            this.cbDebugFileLogging.CheckedChanged += new System.EventHandler(this.cbDebugFileLogging_Changed);
            // 
            // lblDebugFileLogging
            // 
            this.lblDebugFileLogging.Location = new System.Drawing.Point(180, 284);
            this.lblDebugFileLogging.Size = new System.Drawing.Size(600, 20);
            this.lblDebugFileLogging.Text = "";
            this.lblDebugFileLogging.Name = "lblDebugFileLogging";
            this.lblDebugFileLogging.TabIndex = 26;
            // 
            // btnDebugDir
            // 
            this.btnDebugDir.Location = new System.Drawing.Point(20, 310);
            this.btnDebugDir.Size = new System.Drawing.Size(140, 28);
            this.btnDebugDir.Text = "Debug Folder...";
            this.btnDebugDir.UseVisualStyleBackColor = true;
            this.btnDebugDir.Name = "btnDebugDir";
            this.btnDebugDir.TabIndex = 27;
            this.btnDebugDir.Click += new System.EventHandler(this.btnDebugDir_Click);
            // 
            // lblDebugDir
            // 
            this.lblDebugDir.Location = new System.Drawing.Point(180, 316);
            this.lblDebugDir.Size = new System.Drawing.Size(600, 20);
            this.lblDebugDir.Text = "";
            this.lblDebugDir.Name = "lblDebugDir";
            this.lblDebugDir.TabIndex = 28;
            // 
            // btnRunDir
            // 
            this.btnRunDir.Location = new System.Drawing.Point(20, 350);
            this.btnRunDir.Size = new System.Drawing.Size(140, 28);
            this.btnRunDir.Text = "Run Log Folder...";
            this.btnRunDir.UseVisualStyleBackColor = true;
            this.btnRunDir.Name = "btnRunDir";
            this.btnRunDir.TabIndex = 29;
            this.btnRunDir.Click += new System.EventHandler(this.btnRunDir_Click);
            // 
            // lblRunDir
            // 
            this.lblRunDir.Location = new System.Drawing.Point(180, 356);
            this.lblRunDir.Size = new System.Drawing.Size(600, 20);
            this.lblRunDir.Text = "";
            this.lblRunDir.Name = "lblRunDir";
            this.lblRunDir.TabIndex = 30;
            // 
            // openFileSeries
            // 
            this.openFileSeries.DefaultExt = "xml";
            this.openFileSeries.Filter = "Series files (*.xml)|*.xml|All files (*.*)|*.*";
            // 
            // saveFileSeries
            // 
            this.saveFileSeries.DefaultExt = "xml";
            this.saveFileSeries.Filter = "Series files (*.xml)|*.xml|All files (*.*)|*.*";
            // 
            // openTTLFileSeq
            // 
            this.openTTLFileSeq.DefaultExt = "xml";
            this.openTTLFileSeq.Filter = "TTL files (*.xml)|*.xml|All files (*.*)|*.*";
            // 
            // saveTTLFileSeq
            // 
            this.saveTTLFileSeq.DefaultExt = "xml";
            this.saveTTLFileSeq.Filter = "TTL files (*.xml)|*.xml|All files (*.*)|*.*";
            // 
            // saveFileDialogText
            // 
            this.saveFileDialogText.DefaultExt = "txt";
            this.saveFileDialogText.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
            // 
            // timerComm
            // 
            this.timerComm.Interval = 20;
            this.timerComm.Tick += new System.EventHandler(this.timerComm_Tick);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1235, 695);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtVersion);
            this.Controls.Add(this.label30);
            this.Controls.Add(this.txtSerialNumber);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtError);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnDebug);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.txtResults);
            this.Controls.Add(this.btnClearDebug);
            this.Controls.Add(this.btnSaveDebug);
            this.Controls.Add(this.btnClipboard);
            this.Controls.Add(this.tcMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Galileo";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.upSeq)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnSeqRun)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnRandomCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnCBCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnRunCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updownDebugSeq)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.gbTTL.ResumeLayout(false);
            this.gbTTL.PerformLayout();
            this.gbCurrentlyRunning.ResumeLayout(false);
            this.gbCurrentlyRunning.PerformLayout();
            this.gbHwTrigger.ResumeLayout(false);
            this.gbHwTrigger.PerformLayout();
            this.gbSequence.ResumeLayout(false);
            this.gbSequence.PerformLayout();
            this.tpDebug.ResumeLayout(false);
            this.tpDebug.PerformLayout();
            this.tpMaintenance.ResumeLayout(false);
            this.tpMaintenance.PerformLayout();
            this.tpTune.ResumeLayout(false);
            this.tpTune.PerformLayout();
            this.tpTTL.ResumeLayout(false);
            this.tpTTL.PerformLayout();
            this.tpRun.ResumeLayout(false);
            this.tpRun.PerformLayout();
            this.tpMain.ResumeLayout(false);
            this.tpMain.PerformLayout();
            this.tcMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
