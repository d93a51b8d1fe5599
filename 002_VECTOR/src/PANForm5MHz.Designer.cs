namespace VECTOR
{
public partial class PANForm5MHz : System.Windows.Forms.Form, IRemoteCmd
{
	private const double MinimumSpan = 1e-6;
	private const int SW_HIDE = 0;
	private const int SW_SHOWNORMAL = 1;
	private const int SW_SHOWMINIMIZED = 2;
	private const int SW_SHOWMAXIMIZED = 3;
	private const int SW_RESTORE = 9;
	private const int TRACE_NUMBER = 1;
	private const int TRACE_FORMAT_NUMBER = 1;
	private const int HW_SPECTRUMPOINT = 2048;
	private const int POINTADDEDspettro = 0;
	private const int SPECTRUMPOINT = 2048;
	private const int SPECTRUMPOINT_SMALL = 512;
	private const int DELAY_LETTURA_VEM = 2000;
	private const int DEFAULT_MAX_OUTPUT_POWER_ATTENUATION = 50;
	private const int DEFAULT_MAX_OUTPUT_POWER_AT0dB = 10;
	private const int DEFAULT_OUTPUT_POWER = 0;
	private const double StartFrequencyDefault = 390.0;
	private const double StopFrequencyDefault = 395.0;
	private const double CenterFrequencyDefault = 392.5;
	private const double FrequencySpanDefault = 5.0;
	private const double StartFrequencyFromFileDefault = 1.0;
	private const double StopFrequencyFromFileDefault = 3000.0;
	private const double CenterFrequencyFileDefault = 1500.5;
	private const double FrequencySpanFromFileDefault = 2999.0;
	private const int StepFreqDefault = 1250000;
	private const int MinTimeStepMs = 10;
	private const int MaxTimeStepMs = 100000;
	private const int PointPerDivIdx_dB_Default = 3;
	private const int PointPerDivIdx_Deg_Default = 3;
	private const int PointPerDivIdx_SWR_Default = 0;
	private const double RefLevelDefault = -40.0;
	private const double RefPositionDefault = 8.0;
	private const double RefLevelDefaultPlot3 = -70.0;
	private const double PointPerDivDefaultPlot3 = 10.0;
	private const double RefPosDefaultPlot3 = 5.0;
	private const int SweepTimeDefault = 1000;
	private const int MeasPointTimeDefault = 25;
	private const int SweepPointNDefault = 401;
	private const int BwFilterIdxDefault = 0;
	private const double freqDivisor = 1e6;
	private const string ScanTestMsg = "Scan Test active. No change enabled";
	private const string LoadScanTestMsg = "The Start/Stop frequencies will be overwritten by the file settings. Continue?";
	private const string FREQ_FORMAT = "###0.00000";
	private const string FREQ_FORMAT_HZ = "###0";
	private const string FREQ_FORMAT_MHZ = "###0.00";
	private const string FREQ_FORMAT_MARKER = "##0.0000";
	private const string AMPL_FORMAT_MARKER = "+##0.00;-##0.00;+##0.00";
	private const string AMPL_DB_FORMAT = "+##0.00;-##0.00;+##0.00";
	private const string AMPL_DEG_FORMAT = "+##0.00;-##0.00;+##0.00";
	private const string AMPL_CPLX_RE_FORMAT = "0.00;-0.00;0.00";
	private const string AMPL_CPLX_IM_FORMAT = "0.00";
	private const int VNA_STAUS_CAL_TERM_FLG = 1;
	private const int VNA_STAUS_OVERLOAD_R = 2;
	private const int VNA_STAUS_OVERLOAD_M = 4;
	private const int MEAS_STATUS_MASK_S11 = 1;
	private const int MEAS_STATUS_MASK_S21 = 2;
	private const int MEAS_STATUS_MASK_S22 = 4;
	private const int MEAS_STATUS_MASK_S12 = 8;
	private const int MEAS_STATUS_MASK_CWDBG = 1;
	private const double MinFreqVna = 0.1;
	private const double MaxFreqVna = 550.0;
	private const double MinFreqServ = 0.1;
	private const double MaxFreqServ = 550.0;
	private const int MaxFreqStep = 30000000;
	private const int MinFreqStep = 1;
	private const int SweepTimeMax = 804000;
	private const int SweepTimeMin = 10;
	private const int SweepPointNMin = 11;
	private const int SweepPointNMax = 16001;
	private const double RefLevelDbMin = -200.0;
	private const double RefLevelDbMax = 100.0;
	private const double RefPositionMin = 0.0;
	private const double RefPositionMax = 8.0;
	private const string STR_MARKER_ON = "ON";
	private const string STR_MARKER_OFF = "-";
	private const int NUMBERNEIGHBOUR = 32;
	private const int ATTIVASERVICE = 100113;
	private const int DISATTIVASERVICE = 100112;
	private const double STEP_SWEEP = 1.0;
	private const int MARKER_PER_TRACE = 8;
	private const int MARKER_01_INDEX = 0;
	private const int MARKER_02_INDEX = 1;
	private const int MARKER_03_INDEX = 2;
	private const int MARKER_04_INDEX = 3;
	private const int MARKER_05_INDEX = 4;
	private const int MARKER_06_INDEX = 5;
	private const int MARKER_07_INDEX = 6;
	private const int MARKER_08_INDEX = 7;
	private const double INITVALUE = -200.0;
	private const int MaxFrequencySpan_6144k = 5000000;
	private const int MaxFrequencySpan_1536k = 1250000;
	private const int MaxFrequencySpan_192k = 150000;
	private const int DIST_25KHz = 25000;
	private const int DIST_1KHz = 1000;
	private const int DIST_25KhzTETRA = 24300;
	private const int PANORAMA_SPECTRUM_POINTS = 16384;
	private const int PANORAMA_DEFAULT_SPAN = 5000000;
	private const int CMD_SWEEP_TABLE = 4;
	private const int CMD_RECV_DATA = 5;
	private const int CMD_START_CAL = 6;
	private const int CMD_RESET_FLG_CAL_TERM = 7;
	private const int CMD_SET_MEAS = 8;
	private const int CMD_GET_MIN_MEAS_TIME = 11;
	private const int CMD_SET_FREQ_AND_LEVEL = 12;
	private const int VNA_CMD_GET_CALIB_DISC_FREQ = 13;
	private const int VNA_CMD_GET_OTUPUT_LEVEL_PARAM = 14;
	private const int VNA_CMD_GET_SPECTRUM = 15;
	private const int VNA_CMD_GET_INFO_DEV = 16;
	private const int VNA_GET_VEM_HW = 18;
	private const int VNA_CMD_GET_PANORAMA_SPECTRUM = 19;
	private const int VNA_CMD_SET_INIT_PARAMS = 20;
	private const int VNA_CMD_SET_FPGA_NCO = 21;
	private const int VNA_CMD_ENABLE_EXTIO_COMM = 22;
	private const int VNA_CMD_GET_SPECTRUM_TETRA = 23;
	private const int VNA_CMD_SET_PANORAMA_FOUT = 25;
	private const int VNA_CMD_SET_IF1FREQ_GLBOFSLEV = 26;
	private const int VNA_CMD_GET_IF1FREQ_GLBOFSLEV = 27;
	private const int VNA_CMD_SET_TARATURA_ON = 32;
	private const int VNA_CMD_SET_TARATURA_OFF = 33;
	private const int VNA_CMD_GET_TARATURA = 34;
	private const int VNA_CMD_SIGNAL_ON = 35;
	private const int VNA_CMD_SIGNAL_OFF = 36;
	private const int VNA_CMD_GET_SPECTRUM_TETRA_FSCAN = 37;
	private const int VNA_CMD_GET_SPECTRUM_PARAMS = 38;
	private const int VNA_CMD_GET_HWOPTIONS = 40;
	private const int VNA_CMD_SET_HWOPTIONS = 41;
	private const int USB_PACKET_SIZE = 64;
	private const int REPORT_SIZE = 128;
	private const int NCHAR_SC = 32;
	private const int NCHAR_SN_01 = 16;
	private const int maxTraceMeasurement = 8;
	private const int traceBundle = 1;
	private const int VNA_CMD_GET_OPERATION_ALERT = 1;
	private const int BATMETER_CHARGE_LBYTE = 8;
	private const int VNA_CMD_START_FREQ_PARAM = 14;
	private const int VNA_CMD_STOP_FREQ_PARAM = 15;
	private const int VNA_CMD_GET_PLUG_UNPLUG_STATUS = 37;
	private const int SHUTDOWN_FROM_USB_BIT_MASK = 0x08;
	private const int DAUGHTER_BATTERY_POLLING_DELAY_MS = 50;

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Panel panel1;
	private System.Windows.Forms.Label lblParamName;
	private System.Windows.Forms.Button BtnH2;
	private System.Windows.Forms.Button BtnH4;
	private System.Windows.Forms.Button BtnH3;
	private System.Windows.Forms.Button BtnH1;
	private DualFontButton btn1;
	private DualFontButton btn2;
	private DualFontButton btn3;
	private DualFontButton btn4;
	private DualFontButton btn5;
	private DualFontButton btn6;
	private System.Windows.Forms.PictureBox pictureBox2;
	private System.Windows.Forms.Timer timer1;
	private System.Windows.Forms.TextBox textBox1;
	private System.Windows.Forms.Label labelMM;
	private System.Windows.Forms.Panel panel2;
	private System.Windows.Forms.TextBox txtParamEdit;
	private System.Windows.Forms.Label lblCpu;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Label labelLevelBatt;
	private System.Windows.Forms.PictureBox pictureCharge;
	private System.Windows.Forms.PictureBox pictureBatt;
	private System.Windows.Forms.PictureBox pictureBoxKeyboard;
	private System.Windows.Forms.TextBox txtDebug;
	private EVRIVEX_FastPlotterControl plotter3;
	private EVRIVEX_PwrPlotterControl plotter_scan;
	private System.Windows.Forms.Label lblMODE;
	private System.Windows.Forms.Label labelMode;
	private System.Windows.Forms.PictureBox zoomPointMinus;
	private System.Windows.Forms.PictureBox zoomPointPlus;
	private System.Windows.Forms.PictureBox zoomMinusScan;
	private System.Windows.Forms.PictureBox zoomPlusScan;
	private System.Windows.Forms.Label lblVEMseriale;
	private System.Windows.Forms.Label lblAnnnn;
	private EVRIVEXWaterfall evrivexWaterfall1;
	private EvrivexRangeControl WaterfallPalette;
	private System.Windows.Forms.Label lblDataSerial;
	private System.Windows.Forms.Label lblTIMER;
	private System.Windows.Forms.DataGridView gridCP;
	private System.Windows.Forms.Label lblFreq;
	private System.Windows.Forms.Label lblFFTres;
	private System.Windows.Forms.Label lblSpan;
	private System.Windows.Forms.Label lblDiv;
	private System.Windows.Forms.Label lblAVG;
	private System.Windows.Forms.Label TetraFileLoad;
	private EvrivexPolarPlot plotDeg;
	private System.Windows.Forms.Label lblCPTime;
	private System.Windows.Forms.Label lblCHstart;
	private System.Windows.Forms.Label lblCHstop;
	private System.Windows.Forms.Label lblCH;
	private System.Windows.Forms.Label lblGPSLogActive;
	private System.Windows.Forms.DataGridViewTextBoxColumn CH;
	private System.Windows.Forms.DataGridViewTextBoxColumn Freq;
	private System.Windows.Forms.DataGridViewTextBoxColumn CP_real;
	private System.Windows.Forms.DataGridViewTextBoxColumn MAINCH;
	private System.Windows.Forms.DataGridViewTextBoxColumn MCC;
	private System.Windows.Forms.DataGridViewTextBoxColumn MNC;
	private System.Windows.Forms.DataGridViewTextBoxColumn LAC;

	private PANForm5MHz.MODEPAN MODE_pan;
	public PANForm5MHz.ModeWork PanMode;
	private LoadingForm LoadForm;
	private bool ServiceMode;
	private bool ViewAssistant;
	private bool DebugMode;
	private string LogDebugFile;
	private bool DebugBatteryMode;
	private string LogDebugBatFile;
	private System.Diagnostics.Stopwatch logBatStopWatch;
	private bool flagWaitLoad;
	private bool IsEnUsCulture;
	private System.Globalization.CultureInfo curr_Culture;
	private System.Globalization.CultureInfo curr_UICulture;
	public bool FlagCloseSoftware;
	private bool KnobConnected;
	private System.Threading.Thread KnobThread;
	private bool RunKnobThread;
	private bool AutoTaraturaGO;
	private int DisableOffsetFreq;
	private int CounterCicliTaratura;
	private int TaraturaDLLFreq;
	private double TaraturaDLLLevel;
	private bool SignalVEMCBUS;
	private bool SendSignalVEM;
	private bool EndTaratura;
	private TraceState TraceStateVector;
	private TraceMeas TraceMeasVector;
	private TraceFormat TraceFormatVector;
	private TraceDisplayMode TraceDisplayModeVector;
	private bool UICalibMode;
	private bool HWCalibMode;
	private bool RealTimePointUpdate;
	private int FreqMode;
	private UshortParameter CwStopPointIdx;
	private DoubleParameter StartFrequencySweep;
	private DoubleParameter StopFrequencySweep;
	private DoubleParameter StartFrequency;
	private DoubleParameter StopFrequency;
	private DoubleParameter CenterFreqManual;
	private IntParameter TetraChannel;
	private int FrequenzaTaratura;
	private bool SendTaraturaValue;
	private bool ForceSetHwNco;
	private double hwNcoFrequency;
	private int nPowerChannelsRequested;
	private int nSpectrumPointsRequested;
	private bool ForceSendSweepTable;
	private uint[] FreqTable;
	private bool Mk_bandwidthActive;
	private IntParameter SweepPointN;
	private IntParameter ScanPointN;
	private IntParameter SweepPointNumberIdx;
	private DoubleParameter Filter_Bw;
	private bool SetIncrFlg;
	private bool ManagementPowerActive;
	private bool IsBatteryDevHandleOpened;
	private bool EnableOnScreenKeyboard;
	private bool SwapMode;
	private TracePwrUnits TracePwrUnitsVector;
	private bool shutdownPC;
	private bool ExecuteClose;
	private bool ReloadDSPlib;
	private System.Drawing.Point pointCursor;
	private bool EnMinHold;
	private bool EnMaxHold;
	private double[] YDemodDataMaxH;
	private double[] YDemodDataMinH;
	private float[] YCPMaxH;
	private float[] YCPMinH;
	private int PlotAvgIndex;
	private bool PlotArrayFull;
	private bool AutoCorrectionFreq;
	private Menu CurrentMenu;
	private int SelectedButton;
	private PANForm5MHz.MenuList SelectedMenu;
	private int HwFpgaConfigHW;
	private int HwFpgaConfigUI;
	private int TracesStatus;
	private int ActiveMkNumber;
	private bool RunVnaThread;
	private System.Threading.Thread VnaThread;
	private PANForm5MHz.CP_View CP_ModeView;
	private PANForm5MHz.CP_Table EnableTableCP;
	private bool RecalculatePointCP;
	private bool RefrechCPtable;
	private int conterUpdateTable;
	private string CP_TetraFile;
	private bool CP_ActivateTetraFile;
	private float[] GlobalPowerValues;
	private double StartFreqZoom;
	private double StopFreqZoom;
	private string SerialVEM;
	private bool EnableAntennaFact;
	private bool DecodedTetra;
	private bool PanTestGo;
	private bool RotoreConnected;
	private System.Threading.Thread RotoreThread;
	private bool RunRotoreThread;
	private bool EnableRotore;
	private bool FormLoaded;
	private System.Diagnostics.PerformanceCounter TotalCpuCounter;
	private System.Diagnostics.PerformanceCounter VNACpuCounter;
	private int CoreCount;
	private double AutoSearchAngle;
	private int startiAutoSearch;
	private int TaraturaError;
	private int counterMedie;

	/// <summary>
	/// Creates the declared controls and wires the handlers the form holds. Layout for an
	/// 800 x 480 screen: labels on top, waterfall, spectrum, CP table and polar plot in the area
	/// ResizePlotterPanorama lays out (x 3..675, y 99..445), soft keys on the right, logo, H keys
	/// and status along the bottom.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.panel1 = new System.Windows.Forms.Panel();
		this.panel2 = new System.Windows.Forms.Panel();
		this.labelMM = new System.Windows.Forms.Label();
		this.labelMode = new System.Windows.Forms.Label();
		this.btn1 = new DualFontButton();
		this.btn2 = new DualFontButton();
		this.btn3 = new DualFontButton();
		this.btn4 = new DualFontButton();
		this.btn5 = new DualFontButton();
		this.btn6 = new DualFontButton();
		this.lblParamName = new System.Windows.Forms.Label();
		this.txtParamEdit = new System.Windows.Forms.TextBox();
		this.BtnH1 = new System.Windows.Forms.Button();
		this.BtnH2 = new System.Windows.Forms.Button();
		this.BtnH3 = new System.Windows.Forms.Button();
		this.BtnH4 = new System.Windows.Forms.Button();
		this.pictureBox2 = new System.Windows.Forms.PictureBox();
		this.pictureCharge = new System.Windows.Forms.PictureBox();
		this.pictureBatt = new System.Windows.Forms.PictureBox();
		this.pictureBoxKeyboard = new System.Windows.Forms.PictureBox();
		this.zoomPointMinus = new System.Windows.Forms.PictureBox();
		this.zoomPointPlus = new System.Windows.Forms.PictureBox();
		this.zoomMinusScan = new System.Windows.Forms.PictureBox();
		this.zoomPlusScan = new System.Windows.Forms.PictureBox();
		this.textBox1 = new System.Windows.Forms.TextBox();
		this.txtDebug = new System.Windows.Forms.TextBox();
		this.lblCpu = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.labelLevelBatt = new System.Windows.Forms.Label();
		this.lblMODE = new System.Windows.Forms.Label();
		this.lblVEMseriale = new System.Windows.Forms.Label();
		this.lblAnnnn = new System.Windows.Forms.Label();
		this.lblDataSerial = new System.Windows.Forms.Label();
		this.lblTIMER = new System.Windows.Forms.Label();
		this.lblFreq = new System.Windows.Forms.Label();
		this.lblFFTres = new System.Windows.Forms.Label();
		this.lblSpan = new System.Windows.Forms.Label();
		this.lblDiv = new System.Windows.Forms.Label();
		this.lblAVG = new System.Windows.Forms.Label();
		this.TetraFileLoad = new System.Windows.Forms.Label();
		this.lblCPTime = new System.Windows.Forms.Label();
		this.lblCHstart = new System.Windows.Forms.Label();
		this.lblCHstop = new System.Windows.Forms.Label();
		this.lblCH = new System.Windows.Forms.Label();
		this.lblGPSLogActive = new System.Windows.Forms.Label();
		this.timer1 = new System.Windows.Forms.Timer(this.components);
		this.gridCP = new System.Windows.Forms.DataGridView();
		this.CH = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.Freq = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.CP_real = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.MAINCH = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.MCC = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.MNC = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.LAC = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.plotter3 = new EVRIVEX_FastPlotterControl();
		this.plotter_scan = new EVRIVEX_PwrPlotterControl();
		this.evrivexWaterfall1 = new EVRIVEXWaterfall();
		this.WaterfallPalette = new EvrivexRangeControl();
		this.plotDeg = new EvrivexPolarPlot();
		this.SuspendLayout();

		// Top strip: mode, probe serial, TETRA file, CPU, battery, screen keyboard, then the
		// spectrum read-outs and the zoom keys.
		System.Windows.Forms.Label[] topLabels = { lblMODE, lblVEMseriale, TetraFileLoad, lblCPTime, lblCpu, lblGPSLogActive, lblFreq, lblSpan, lblFFTres, lblDiv, lblAVG, lblAnnnn, lblDataSerial, lblTIMER };
		int[] topX = { 5, 160, 320, 520, 5, 160, 5, 160, 300, 430, 520, 600, 600, 600 };
		int[] topY = { 4, 4, 4, 4, 26, 26, 76, 76, 76, 76, 76, 26, 44, 60 };
		for (int i = 0; i < topLabels.Length; i++)
		{
			topLabels[i].Location = new System.Drawing.Point(topX[i], topY[i]);
			topLabels[i].AutoSize = true;
		}
		this.lblMODE.Text = "MODE: Manual";
		this.TetraFileLoad.Visible = false;
		this.lblGPSLogActive.Visible = false;
		this.lblFreq.Click += new System.EventHandler(this.lblFreq_Click);
		this.lblSpan.Click += new System.EventHandler(this.lblSpan_Click);
		this.lblAVG.Click += new System.EventHandler(this.lblAVG_Click);
		System.Windows.Forms.PictureBox[] zoomKeys = { zoomMinusScan, zoomPlusScan, zoomPointMinus, zoomPointPlus };
		string[] zoomText = { "Z-", "Z+", "", "" };
		for (int i = 0; i < zoomKeys.Length; i++)
		{
			zoomKeys[i].Location = new System.Drawing.Point(520 + i * 38, 44);
			zoomKeys[i].Size = new System.Drawing.Size(34, 26);
			zoomKeys[i].BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			zoomKeys[i].BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			zoomKeys[i].Paint += (sender, e) => System.Windows.Forms.TextRenderer.DrawText(e.Graphics, zoomText[System.Array.IndexOf(zoomKeys, sender)], this.Font, ((System.Windows.Forms.Control)sender).ClientRectangle, System.Drawing.Color.Black);
		}
		this.zoomPointMinus.Visible = false;
		this.zoomPointPlus.Visible = false;
		this.zoomPointMinus.Click += new System.EventHandler(this.zoomPointMinus_Click);
		this.zoomPointPlus.Click += new System.EventHandler(this.zoomPointPlus_Click);
		this.zoomMinusScan.Click += new System.EventHandler(this.zoomMinusScan_Click);
		this.zoomPlusScan.Click += new System.EventHandler(this.zoomPlusScan_Click);
		this.pictureBoxKeyboard.Location = new System.Drawing.Point(640, 4);
		this.pictureBoxKeyboard.Size = new System.Drawing.Size(30, 20);
		this.pictureBoxKeyboard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
		this.pictureBoxKeyboard.Visible = false;
		this.pictureBoxKeyboard.Click += new System.EventHandler(this.pictureBox1_Click);
		this.pictureBatt.Location = new System.Drawing.Point(640, 26);
		this.pictureBatt.Size = new System.Drawing.Size(30, 16);
		this.pictureBatt.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
		this.pictureCharge.Location = new System.Drawing.Point(622, 26);
		this.pictureCharge.Size = new System.Drawing.Size(16, 16);
		this.pictureCharge.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
		this.pictureCharge.Visible = false;
		this.labelLevelBatt.Location = new System.Drawing.Point(636, 44);
		this.labelLevelBatt.Size = new System.Drawing.Size(38, 14);
		this.labelLevelBatt.Visible = false;

		// Measurement area; ResizePlotterPanorama and LoadLogo set the final places.
		this.evrivexWaterfall1.Location = new System.Drawing.Point(50, 100);
		this.evrivexWaterfall1.Size = new System.Drawing.Size(612, 150);
		this.WaterfallPalette.Location = new System.Drawing.Point(30, 105);
		this.WaterfallPalette.Size = new System.Drawing.Size(12, 140);
		this.WaterfallPalette.HiValChanged += new System.EventHandler(this.evrivexRangeControl1_HiValChanged);
		this.WaterfallPalette.LowValChanged += new System.EventHandler(this.evrivexRangeControl1_LowValChanged);
		this.plotter_scan.Location = new System.Drawing.Point(17, 250);
		this.plotter_scan.Size = new System.Drawing.Size(654, 195);
		this.plotter_scan.MouseClick += new System.Windows.Forms.MouseEventHandler(this.plotter_scan_MouseClick);
		this.plotter_scan.MouseMove += new System.Windows.Forms.MouseEventHandler(this.plotter_scan_MouseMove);
		this.plotter3.Location = new System.Drawing.Point(17, 250);
		this.plotter3.Size = new System.Drawing.Size(654, 195);
		this.plotter3.Visible = false;
		this.plotDeg.Location = new System.Drawing.Point(17, 99);
		this.plotDeg.Size = new System.Drawing.Size(395, 340);
		this.plotDeg.Visible = false;
		System.Windows.Forms.Label[] chLabels = { lblCHstart, lblCH, lblCHstop };
		foreach (System.Windows.Forms.Label l in chLabels)
		{
			l.AutoSize = true;
			l.BackColor = System.Drawing.Color.Black;
			l.ForeColor = System.Drawing.Color.White;
		}
		this.gridCP.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { CH, Freq, CP_real, MAINCH, MCC, MNC, LAC });
		string[] gridColumns = { "CH", "Freq", "CP_real", "MAINCH", "MCC", "MNC", "LAC" };
		for (int i = 0; i < gridColumns.Length; i++)
		{
			this.gridCP.Columns[i].Name = gridColumns[i];
			this.gridCP.Columns[i].HeaderText = gridColumns[i];
			this.gridCP.Columns[i].Width = 50;
		}
		this.gridCP.Location = new System.Drawing.Point(642, 99);
		this.gridCP.Size = new System.Drawing.Size(193, 328);
		this.gridCP.RowHeadersVisible = false;
		this.gridCP.AllowUserToAddRows = true;
		this.gridCP.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gridCP_MouseClick);

		// Soft keys: menu title, six buttons, then the parameter name and its value entry.
		this.panel1.Location = new System.Drawing.Point(676, 0);
		this.panel1.Size = new System.Drawing.Size(124, 480);
		this.labelMM.Location = new System.Drawing.Point(2, 2);
		this.labelMM.Size = new System.Drawing.Size(120, 20);
		this.labelMM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		DualFontButton[] softKeys = { btn1, btn2, btn3, btn4, btn5, btn6 };
		for (int i = 0; i < softKeys.Length; i++)
		{
			softKeys[i].Location = new System.Drawing.Point(2, 24 + i * 56);
			softKeys[i].Size = new System.Drawing.Size(120, 52);
			softKeys[i].TabStop = false;
		}
		this.btn1.Click += new System.EventHandler(this.btn1_Click);
		this.btn2.Click += new System.EventHandler(this.btn2_Click);
		this.btn3.Click += new System.EventHandler(this.btn3_Click);
		this.btn4.Click += new System.EventHandler(this.btn4_Click);
		this.btn5.Click += new System.EventHandler(this.btn5_Click);
		this.btn6.Click += new System.EventHandler(this.btn6_Click);
		this.panel2.Location = new System.Drawing.Point(2, 362);
		this.panel2.Size = new System.Drawing.Size(120, 64);
		this.lblParamName.Location = new System.Drawing.Point(0, 0);
		this.lblParamName.Size = new System.Drawing.Size(120, 20);
		this.lblParamName.Click += new System.EventHandler(this.lblParamName_Click);
		this.txtParamEdit.Location = new System.Drawing.Point(0, 22);
		this.txtParamEdit.Size = new System.Drawing.Size(120, 20);
		this.labelMode.Location = new System.Drawing.Point(0, 44);
		this.labelMode.Size = new System.Drawing.Size(120, 18);
		this.panel2.Controls.Add(this.lblParamName);
		this.panel2.Controls.Add(this.txtParamEdit);
		this.panel2.Controls.Add(this.labelMode);
		this.panel1.Controls.Add(this.labelMM);
		this.panel1.Controls.AddRange(softKeys);
		this.panel1.Controls.Add(this.panel2);

		// Bottom strip: logo and product name (placed by LoadLogo), H keys (CP table, angle step,
		// timed CP save, Auto/Manual), debug read-out.
		this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
		this.label1.AutoSize = true;
		System.Windows.Forms.Button[] hKeys = { BtnH1, BtnH2, BtnH3, BtnH4 };
		string[] hText = { "CP TAB", "NEXT DEG", "START SAVE", "AUTOMATIC" };
		for (int i = 0; i < hKeys.Length; i++)
		{
			hKeys[i].Location = new System.Drawing.Point(160 + i * 100, 446);
			hKeys[i].Size = new System.Drawing.Size(96, 32);
			hKeys[i].Text = hText[i];
			hKeys[i].TabStop = false;
		}
		this.BtnH1.Click += new System.EventHandler(this.btnTrace1_Click);
		this.BtnH2.Click += new System.EventHandler(this.btnTrace2_Click);
		this.BtnH3.Click += new System.EventHandler(this.btnTrace3_Click);
		this.BtnH4.Click += new System.EventHandler(this.btnTrace4_Click);
		this.txtDebug.Location = new System.Drawing.Point(560, 452);
		this.txtDebug.Size = new System.Drawing.Size(112, 20);
		this.txtDebug.Visible = false;
		this.textBox1.Location = new System.Drawing.Point(17, 330);
		this.textBox1.Size = new System.Drawing.Size(654, 100);
		this.textBox1.Multiline = true;
		this.textBox1.Visible = false;

		// Battery, CPU load and markers are refreshed every second once Form1_Load has run.
		this.timer1.Interval = 1000;
		this.timer1.Tick += new System.EventHandler(this.timer1_Tick);

		this.ClientSize = new System.Drawing.Size(800, 480);
		this.Controls.AddRange(topLabels);
		this.Controls.AddRange(zoomKeys);
		this.Controls.Add(this.pictureBoxKeyboard);
		this.Controls.Add(this.pictureCharge);
		this.Controls.Add(this.pictureBatt);
		this.Controls.Add(this.labelLevelBatt);
		this.Controls.AddRange(chLabels);
		this.Controls.Add(this.textBox1);
		this.Controls.Add(this.gridCP);
		this.Controls.Add(this.plotDeg);
		this.Controls.Add(this.WaterfallPalette);
		this.Controls.Add(this.evrivexWaterfall1);
		this.Controls.Add(this.plotter_scan);
		this.Controls.Add(this.plotter3);
		this.Controls.Add(this.panel1);
		this.Controls.AddRange(hKeys);
		this.Controls.Add(this.pictureBox2);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.txtDebug);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.KeyPreview = true;
		this.Text = "PANORAMA";
		this.Load += new System.EventHandler(this.Form1_Load);
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
		this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
		this.Resize += new System.EventHandler(this.Form1_Resize);
		this.Paint += new System.Windows.Forms.PaintEventHandler(this.PANForm5MHz_Paint);
		this.ResumeLayout(false);
		this.PerformLayout();
		// The window exists before Form1_Load starts the acquisition threads, so their calls
		// are marshalled to this thread from the start.
		this.CreateHandle();
	}

	/// <summary>
	/// Free any resources being used.
	/// </summary>
	/// <param name="disposing">If true, free resources.</param>
	protected override void Dispose(bool disposing)
	{
		if(disposing && components != null) {
			components.Dispose();
		}
		
		base.Dispose(disposing);
	}
}
}
