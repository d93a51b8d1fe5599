/*
 * Part of the main window of a measurement program: it holds the form's constants, controls and
 * state, plus the routines that save the plot, the screen and the trace, and that keep centre
 * frequency, span, TETRA channel and sweep limits consistent with each other. A frequency edit
 * enters from the parameter text box or a step increment into CenterFreqManual or GloabalSpan. It
 * then runs through CheckStartStop_daCenter, which sets start and stop to centre minus and plus
 * half the span and calls SetNewSweepTable. Span edits also pass through CheckSpanDLL, which picks
 * a span class and raises the CP-table refresh flags; centre edits pass through ConvertCh_to_Freq.
 * GenerateGraphics reshapes and recolours the live plotter for export and restores it in a finally
 * block; GenerateGraphicsCb routes calls from other threads through Invoke.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using FTD2XX_NET;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Security.Cryptography;

namespace VECTOR
{
    public partial class GPSMapCP : Form, IRemoteCmd
    {
        #region Const

        /// <summary>
        /// Despite the name, this is used as a Hz-to-MHz factor: GloabalSpan holds Hz, and span ×
        /// 1e-6 gives MHz, e.g. 25000 × 1e-6 = 0.025.
        /// </summary>
        private const double MinimumSpan = 1e-6;
        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_RESTORE = 9;

        const int TRACE_NUMBER = 1;
        const int TRACE_FORMAT_NUMBER = 1;

        private const int HW_SPECTRUMPOINT = 2048;
        private const int POINTADDEDspettro = 0;
        private const int SPECTRUMPOINT = 2048;
        private const int SPECTRUMPOINT_SMALL = 512;

        const int DELAY_LETTURA_VEM = 2000;


        const int DEFAULT_MAX_OUTPUT_POWER_ATTENUATION = 50;
        const int DEFAULT_MAX_OUTPUT_POWER_AT0dB = 10;
        const int DEFAULT_OUTPUT_POWER = 0;

        /// <summary>
        /// The four defaults agree with each other: centre 15.5 = (1 + 30) / 2 and span 29 = 30 −
        /// 1.
        /// </summary>
        const double StartFrequencyDefault = 1;
        const double StopFrequencyDefault = 30;
        const double CenterFrequencyDefault = 15.5;
        const double FrequencySpanDefault = 29;

        /// <summary>
        /// Same relation as the defaults above: 1500.5 = (1 + 3000) / 2 and 2999 = 3000 − 1.
        /// </summary>
        const double StartFrequencyFromFileDefault = 1;
        const double StopFrequencyFromFileDefault = 3000;
        const double CenterFrequencyFileDefault = 1500.5;
        const double FrequencySpanFromFileDefault = 2999;

        const int StepFreqDefault = 1250000;


        /// <summary>
        /// Lower and upper bounds, in milliseconds, for a time step.
        /// </summary>
        const int MinTimeStepMs = 10;
        const int MaxTimeStepMs = 100000;

        const int PointPerDivIdx_dB_Default = 3;
        const int PointPerDivIdx_Deg_Default = 3;
        const int PointPerDivIdx_SWR_Default = 0;

        const double RefLevelDefault = -40;
        const double RefPositionDefault = 8;
        const double RefLevelDefaultPlot3 = -70; 
		const double PointPerDivDefaultPlot3 = 10; 
		const double RefPosDefaultPlot3 = 5; 

        const int SweepTimeDefault = 1000;
        const int MeasPointTimeDefault = 25;
        const int SweepPointNDefault = 401;
        const int BwFilterIdxDefault = 0;


        /// <summary>
        /// MHz-to-Hz multiplier, used when a typed span is stored in GloabalSpan.
        /// </summary>
        private const double freqDivisor = 1e6;
        private const string ScanTestMsg = "Scan Test active. No change enabled";
        private const string LoadScanTestMsg = "The Start/Stop frequencies will be overwritten by the file settings. Continue?";
        /// <summary>
        /// Four decimals past the MHz point plus a fifth, so 380.0125 prints as "380.01250"; "###0"
        /// keeps at least one integer digit, so 0.025 prints as "0.02500".
        /// </summary>
        private const string FREQ_FORMAT = "###0.00000";
        private const string FREQ_FORMAT_HZ = "###0";
        private const string FREQ_FORMAT_MHZ = "###0.00";
        private const string FREQ_FORMAT_MARKER = "##0.0000";
        /// <summary>
        /// Three format sections for positive, negative and zero values, so zero prints as "+0.00"
        /// rather than "0.00".
        /// </summary>
        private const string AMPL_FORMAT_MARKER = "+##0.00;-##0.00;+##0.00";
        private const string AMPL_DB_FORMAT = "+##0.00;-##0.00;+##0.00";
        private const string AMPL_DEG_FORMAT = "+##0.00;-##0.00;+##0.00";
        /// <summary>
        /// The zero section prints "0.00" with no sign, unlike the signed dB and degree formats.
        /// </summary>
        private const string AMPL_CPLX_RE_FORMAT = "0.00;-0.00;0.00";
        private const string AMPL_CPLX_IM_FORMAT = "0.00";

        //VNA STAUS
        private const int VNA_STAUS_CAL_TERM_FLG = 0x01;
        /// <summary>
        /// Together with CAL_TERM_FLG these are single-bit masks (0x01, 0x02, 0x04), so several
        /// states can be tested with &amp; on one status value.
        /// </summary>
        private const int VNA_STAUS_OVERLOAD_R = 0x02;
        private const int VNA_STAUS_OVERLOAD_M = 0x04;

        //MEAS STATUS
        private const int MEAS_STATUS_MASK_S11 = 0x01;
        /// <summary>
        /// S11, S21, S22 and S12 take one bit each from 0x01 to 0x08; CWDBG reuses 0x01, so it
        /// shares a bit with S11 and must be tested on a different value.
        /// </summary>
        private const int MEAS_STATUS_MASK_S21 = 0x02;
        private const int MEAS_STATUS_MASK_S22 = 0x04;
        private const int MEAS_STATUS_MASK_S12 = 0x08;
        private const int MEAS_STATUS_MASK_CWDBG = 0x01;

        /// <summary>
        /// Frequency limits in MHz, matching the MHz units of the default frequencies above.
        /// </summary>
        const double MinFreqVna = 0.1;
        const double MaxFreqVna = 550;
        const double MinFreqServ = 0.1;
        const double MaxFreqServ = 550;
        const int MaxFreqStep = 30000000;
        const int MinFreqStep = 1;
        const int SweepTimeMax = 804000;
        const int SweepTimeMin = 10;
        /// <summary>
        /// Sweep point count range; 401, the default, lies inside it.
        /// </summary>
        const int SweepPointNMin = 11;
        const int SweepPointNMax = 16001;
        const double RefLevelDbMin = -200;
        const double RefLevelDbMax = 100;
        const double RefPositionMin = 0;
        const double RefPositionMax = 8;

        const string STR_MARKER_ON = "ON";
        const string STR_MARKER_OFF = "-";
        // assistant constants

        const int MODELOGGPS = 1;        // 1) LOG GPS o GPSGN
        const int ATTIVASERVICE = 100113;   // Attiva Servizio
        const int DISATTIVASERVICE = 100112;   // Disattiva Servizio
        const double STEP_SWEEP = 1;

        /// <summary>
        /// Eight markers per trace, addressed by the indices 0 through 7 below.
        /// </summary>
        const int MARKER_PER_TRACE = 8;
        const int MARKER_01_INDEX = 0;
        const int MARKER_02_INDEX = 1;
        const int MARKER_03_INDEX = 2;
        const int MARKER_04_INDEX = 3;
        const int MARKER_05_INDEX = 4;
        const int MARKER_06_INDEX = 5;
        const int MARKER_07_INDEX = 6;
        const int MARKER_08_INDEX = 7;

        /// <summary>
        /// Same value as RefLevelDbMin, the lowest reference level allowed.
        /// </summary>
        const double INITVALUE = -200;

        /// <summary>
        /// Span thresholds in Hz that CheckSpanDLL compares against GloabalSpan to pick span class
        /// 0, 1 or 2.
        /// </summary>
        const int MaxFrequencySpan_6144k = 5000000;
        const int MaxFrequencySpan_1536k = 1250000;
        const int MaxFrequencySpan_192k = 150000;

        /// <summary>
        /// 25000 Hz equals the 0.025 MHz channel step used in ConvertCh_to_Freq and
        /// CalculateChannel.
        /// </summary>
        const int DIST_25KHz = 25000;
        const int DIST_25KhzTETRA = 24300;
        const int DIST_1KHz = 1000;

        const int PANORAMA_SPECTRUM_POINTS = 16384;
        const int PANORAMA_DEFAULT_SPAN = 5000000;

        const int CMD_SWEEP_TABLE = 4;
        const int CMD_RECV_DATA = 5;
        const int CMD_START_CAL = 6;
        const int CMD_RESET_FLG_CAL_TERM = 7;
        const int CMD_SET_MEAS = 8;
        const int CMD_GET_MIN_MEAS_TIME = 11;
        const int CMD_SET_FREQ_AND_LEVEL = 12;
        const int VNA_CMD_GET_CALIB_DISC_FREQ = 13;
        const int VNA_CMD_GET_OTUPUT_LEVEL_PARAM = 14;
        const int VNA_CMD_GET_SPECTRUM = 15;
        const int VNA_CMD_GET_INFO_DEV = 16;
        const int VNA_GET_VEM_HW = 18;
        const int VNA_CMD_GET_PANORAMA_SPECTRUM = 19;
        const int VNA_CMD_SET_INIT_PARAMS = 20;
        const int VNA_CMD_SET_FPGA_NCO = 21;
        const int VNA_CMD_ENABLE_EXTIO_COMM = 22;
        const int VNA_CMD_GET_SPECTRUM_TETRA = 23;
        const int VNA_CMD_SET_PANORAMA_FOUT = 25;
        const int VNA_CMD_SET_IF1FREQ_GLBOFSLEV = 26;
        const int VNA_CMD_GET_IF1FREQ_GLBOFSLEV = 27;
        const int VNA_CMD_SET_TARATURA_ON = 32;
        const int VNA_CMD_SET_TARATURA_OFF = 33;
        const int VNA_CMD_GET_TARATURA = 34;
        const int VNA_CMD_SIGNAL_ON = 35;
        const int VNA_CMD_SIGNAL_OFF = 36;
        const int VNA_CMD_GET_SPECTRUM_TETRA_FSCAN = 37;
        const int VNA_CMD_GET_SPECTRUM_PARAMS = 38;
        const int VNA_CMD_GET_HWOPTIONS = 40;
        const int VNA_CMD_SET_HWOPTIONS = 41;

        /// <summary>
        /// REPORT_SIZE is exactly two USB packets of 64 bytes.
        /// </summary>
        const int USB_PACKET_SIZE = 64;
        const int REPORT_SIZE = 128;
        const int NCHAR_SC = 32;
        const int NCHAR_SN_01 = 16;
        const int LEN_DATA_SA = 32;

        #endregion

        #region Controlli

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
        private LoadingForm LoadForm;
        private System.Windows.Forms.Timer timer1;
        private TextBox textBox1;
        private Label labelMM;
        private Panel panel2;
        /// <summary>
        /// Source of the typed numbers parsed by SetFreqSpanVal and SetFreqCenterManual.
        /// </summary>
        private TextBox txtParamEdit;
        private Label lblCpu;
        private Label label1;
        private Label labelLevelBatt;
        private PictureBox pictureCharge;
        private PictureBox pictureBatt;
        private PictureBox pictureBoxKeyboard;
        private TextBox txtDebug;
        /// <summary>
        /// The on-screen plot; GenerateGraphics draws the exported image from this same control.
        /// </summary>
        private EVRIVEX_PwrPlotterControl plotter_scan;
        private Label lblGPSm;
        private PictureBox zoomPlusScan;
        private Label lblVEMseriale;
        private Label lblDataSerial;
        private Label lblTIMER;
        private DataGridView gridCPmap;
        private Label lblFreq;
        private Label lblFFTres;
        private Label lblSpan;
        private Label lblDiv;
        private Label lblAVG;
        private Label lblCHstart;
        private Label lblCHstop;
        private Label lblCH;
        private Label label4;
        private Label label2;
        private Panel panelGPSinfo;
        private Label label14;
        private Label label7;
        private Label lblQuality;
        private Label label17;
        private Label label6;
        private Label label3;
        private DataGridViewTextBoxColumn CH;
        private DataGridViewTextBoxColumn Freq;
        private DataGridViewTextBoxColumn CP_real;
        private DataGridView gridCPmaplog;
        private Label lblCurrentLat;
        private Label lblCurrentLon;
        private Label label18;
        private Label lblUTC;
        private Label label5;
        private Label label11;
        private Label label10;
        private Label lblAntModel;
        private Label lblOperator;
        private Label lblGroundH;
        private Label lblAntDir;
        private Label labelPowerAnt;
        private DataGridViewTextBoxColumn ID;
        private DataGridViewTextBoxColumn MODE;
        private DataGridViewTextBoxColumn DataOra;
        private DataGridViewTextBoxColumn Latitude;
        private DataGridViewTextBoxColumn Longitude;
        private DataGridViewTextBoxColumn AntDir;
        private DataGridViewTextBoxColumn GroundHeight;
        private DataGridViewTextBoxColumn cplist;
       

        #endregion

        #region Variabili

        private bool ServiceMode;
        private bool ViewAssistant;

        private bool DebugMode;
        private string LogDebugFile;
        private bool DebugBatteryMode;
        private string LogDebugBatFile;
        private Stopwatch logBatStopWatch;

        public bool FlagCloseSoftware;

        private bool flagWaitLoad;
        private bool IsEnUsCulture;

        private CultureInfo curr_Culture;
        private CultureInfo curr_UICulture;

        #region Variabili Knob
        
        private bool KnobConnected;
        private Thread KnobThread;
        private bool RunKnobThread;

        #endregion


        #region Variabili Taratura

        bool AutoTaraturaGO=false;
        int DisableOffsetFreq=0;
        int CounterCicliTaratura = 0;
        int TaraturaDLLFreq = 0;
        double TaraturaDLLLevel = 0;
        bool SignalVEMCBUS = false;
        bool SendSignalVEM = false;
        private bool EndTaratura;
        #endregion

        //Scan Variables

        TraceState       TraceStateVector;
        TraceMeas         TraceMeasVector;
        TraceFormat     TraceFormatVector;
        TraceDisplayMode TraceDisplayModeVector;

        bool UICalibMode; //se true si deve fare la calibrazione step
        bool HWCalibMode; //se true la calibrazione dal vna è attiva

        bool RealTimePointUpdate;


        bool CwDbgFlg;

        int FreqMode;

        UshortParameter CwStopPointIdx;

        DoubleParameter StartFrequencySweep;
        DoubleParameter StopFrequencySweep;
        /// <summary>
        /// Start and stop in MHz, always rewritten together from CenterFreqManual and GloabalSpan
        /// by CheckStartStop_daCenter.
        /// </summary>
        DoubleParameter StartFrequency;
        DoubleParameter StopFrequency;
        /// <summary>
        /// Centre frequency in MHz, clamped to [MinFreq, MaxFreq] by CheckCenterManualFrequency.
        /// </summary>
        DoubleParameter CenterFreqManual;

        /// <summary>
        /// Channel number derived from CenterFreqManual by CalculateChannel, or used to set it when
        /// ConvertCh_to_Freq is called with mode 1.
        /// </summary>
        IntParameter TetraChannel;
        
                    
        int FrequenzaTaratura;
        bool SendTaraturaValue;

        bool ForceSetHwNco;
        double hwNcoFrequency;
        int nPowerChannelsRequested;
        int nSpectrumPointsRequested;

        bool ForceSendSweepTable;
        UInt32[] FreqTable;

        bool Mk_bandwidthActive;

        IntParameter SweepPointN;
        IntParameter ScanPointN;

        IntParameter SweepPointNumberIdx;

        DoubleParameter Filter_Bw;
        /// <summary>
        /// When set, a typed centre value becomes the increment step instead of the centre itself.
        /// </summary>
        bool SetIncrFlg;

        bool ManagementPowerActive;
        bool IsBatteryDevHandleOpened;

        bool EnableOnScreenKeyboard;

        bool SwapMode;

        TracePwrUnits TracePwrUnitsVector;

        MODEPAN MODE_pan;

        bool shutdownPC;

        bool ExecuteClose;

        bool ReloadDSPlib;

        Point pointCursor;


        bool EnMinHold;
        bool EnMaxHold;

        double[] YDemodDataMaxH;
        double[] YDemodDataMinH;


        float[] YCPMaxH;
        float[] YCPMinH;

        int PlotAvgIndex;
        bool PlotArrayFull;
        #endregion

        #region MENU
        /// <summary>
        /// When set, ConvertCh_to_Freq snaps the centre onto the exact frequency of the nearest
        /// channel.
        /// </summary>
        bool AutoCorrectionFreq;

        Menu CurrentMenu;
        int SelectedButton;
        MenuList SelectedMenu;
        int HwFpgaConfigHW;
        int HwFpgaConfigUI;
        int TracesStatus;
       
        int ActiveMkNumber;
       

       

        #endregion

        #region THREAD
        // VnaThread ---------------------------------------------------------
        bool RunVnaThread;
        Thread VnaThread;

        CP_View CP_ModeView;
        CP_Table EnableTableCP;
        /// <summary>
        /// Raised by CheckSpanDLL whenever the span is re-evaluated, together with RefrechCPtable.
        /// </summary>
        bool RecalculatePointCP;
        /// <summary>
        /// Raised by CheckSpanDLL and by every call to ConvertCh_to_Freq so the CP table is
        /// rebuilt.
        /// </summary>
        bool RefrechCPtable;
        int conterUpdateTable;
        float[] GlobalPowerValues;

        double StartFreqZoom;
        double StopFreqZoom;

        #endregion


        string SerialVEM;
        bool EnableAntennaFact;
        bool DecodedTetra;

        FTDI myFtdiDevice;

        #region Variabili GPS
        bool ActiveAutoLog;

        private DateTime LastLogTime;
        private GPSMapCP.PIN_FTDI PinAntennaSet;
        private bool SendResetGPS;
        private bool ResetFTDI;
        private Label lblGPSLogActive;
        private System.Windows.Forms.Timer timer2;

        int counterLog;

        Stopwatch stopwatchT1;
        Stopwatch stopwatchT3;
        Stopwatch stopwatchT4;
        Stopwatch stopwatchT5;

        public bool StartGPSATest = false;

        GPSProcessStatus LogProcessStatus;

        bool PanTestGo;
        bool FormLoaded = false;

       PerformanceCounter TotalCpuCounter;
        PerformanceCounter VNACpuCounter;
        int CoreCount = 0;
        int counterMedie;

        bool fileLogSelected;
        #endregion





        #region Save Trace
        /// <summary>
        /// Creates each of the three default output folders that is missing; folders that already
        /// exist are left as they are.
        /// </summary>
        private void CheckSavesDirectory()
        {
            if (!Directory.Exists(DefaultPrintScreenDir))
            {
                Directory.CreateDirectory(DefaultPrintScreenDir);
            }

            if (!Directory.Exists(DefaultTraceDir))
            {
                Directory.CreateDirectory(DefaultTraceDir);
            }

            if (!Directory.Exists(DefaultReportDir))
            {
                Directory.CreateDirectory(DefaultReportDir);
            }
        }

        /// <summary>
        /// Saves a PNG of the whole primary screen to the chosen file; other monitors are not
        /// captured.
        /// </summary>
        private void PrintScreen()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "png files (*.png)|*.png";
            saveFileDialog.FileName = "capture";

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Short pause before copying, so the area under the just-closed dialog can be
                // repainted first.
                Thread.Sleep(150);
                Rectangle bounds = Screen.PrimaryScreen.Bounds;
                Bitmap bitmap = new Bitmap(bounds.Width, Screen.PrimaryScreen.Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                Graphics graphics = Graphics.FromImage(bitmap);
                graphics.CopyFromScreen(Screen.PrimaryScreen.Bounds.X, Screen.PrimaryScreen.Bounds.Y, 0, 0, Screen.PrimaryScreen.Bounds.Size, CopyPixelOperation.SourceCopy);
                bitmap.Save(saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        /// <summary>
        /// Exports only the plot, through GenerateGraphics, and remembers the chosen folder for the
        /// next dialog.
        /// </summary>
        private void SaveGraphics()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "png files (*.png)|*.png";
            saveFileDialog.FileName = "graphics";
            // Falls back to the default folder when the remembered folder no longer exists.
            if (Directory.Exists(PrintScreenDir))
            { saveFileDialog.InitialDirectory = PrintScreenDir; }
            else
            { saveFileDialog.InitialDirectory = DefaultPrintScreenDir; }

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string File = saveFileDialog.FileName;
                Thread.Sleep(150);
                GenerateGraphics(File);
                string TempImageDir = Path.GetDirectoryName(File);
                // A plain string comparison: choosing the default folder leaves PrintScreenDir
                // unchanged.
                if (TempImageDir != DefaultPrintScreenDir)
                {
                    PrintScreenDir = TempImageDir;
                }
            }
        }

        /// <summary>
        /// The "printer" plotter is a reference to plotter_scan itself, so every size, border,
        /// colour and coordinate change lands on the visible control; that is why the originals are
        /// copied first and put back in the finally block.
        /// </summary>
        private void GenerateGraphics(string ImgPath)
        {
            try
            {
                int BorderTop = plotter_scan.BorderTop; // salvo un backup del BorderTop del plotter originale.
                double plotter_Original_Width = plotter_scan.Width;
                int plotter_Original_Height = plotter_scan.Height;
                double[] coordXPower;

                // Coordinates are copied element by element, because the later loop overwrites the
                // same array in place; with no coordinates, a one-element placeholder keeps the
                // variable assigned.
                if (plotter_scan.CoordXPowerVal != null)
                {
                    coordXPower = new double[plotter_scan.CoordXPowerVal.Length]; // salvo un backup delle coordinalte originali del plotter.
                    for (int i = 0; i < plotter_scan.CoordXPowerVal.Length; i++)
                    {
                        coordXPower[i] = plotter_scan.CoordXPowerVal[i];
                    }
                }
                else
                {
                    coordXPower = new double[1];
                }
                // RefDrawColor1 is captured here, but neither SetPrintColors nor
                // RestorePlotterColor writes it, so that colour is left as it was.
                PloterColorInfo plotter_Original_Info = BackupColorInfo(plotter_scan); // salvo un backup del colori originali del plotter.

                // salvo un backup delle informazioni del plotter originali che andro' a modificare per il plotter di stampa
                bool plotter_Original_DisplayDateTime = plotter_scan.DisplayDateTime;
                int plotter_Original_LabelBorder = plotter_scan.LabelBorder;
                
                EVRIVEX_PwrPlotterControl plotter_Printer = new EVRIVEX_PwrPlotterControl();

                // The control created on the line above is dropped; from here on both names refer
                // to plotter_scan.
                plotter_Printer = plotter_scan;
                plotter_Printer.BorderTop = 50;
                plotter_Printer.Width = 1024;
                plotter_Printer.Height = 768;
                plotter_Printer.DisplayDateTime = true;
                plotter_Printer.LabelBorder = 10;

                if (plotter_scan.CoordXPowerVal != null)
                {
                    for (int i = 0; i < plotter_scan.CoordXPowerVal.Length; i++)
                    {
                        // Rescales each x coordinate from the old plot width to 1024 while keeping
                        // the left border fixed. With left 50, right 20, old width 800 and x =
                        // 435: 50 + 385 × 954 / 730 ≈ 553.1.
                        plotter_Printer.CoordXPowerVal[i] = plotter_Printer.BorderLeft + (plotter_scan.CoordXPowerVal[i] - plotter_Printer.BorderLeft) * (plotter_Printer.Width - plotter_Printer.BorderLeft - plotter_Printer.BorderRight) / (plotter_Original_Width - plotter_Printer.BorderLeft - plotter_Printer.BorderRight);
                    }
                }

                SetPrintColors(plotter_Printer); // set dei colori specifici per la stampa

                plotter_Printer.RedrawGrid();
                plotter_Printer.Refresh();
               
                Bitmap bmp = new Bitmap(plotter_Printer.Width, plotter_Printer.Height);
                plotter_Printer.DrawToBitmap(bmp, plotter_Printer.ClientRectangle);

                RectangleF labelCenterFrequencyPosition = new RectangleF(30,plotter_Printer.Height-20,200,50);
                RectangleF labelSpanPosition = new RectangleF(plotter_Printer.Width-130,plotter_Printer.Height-20,150,50);

                Graphics g = Graphics.FromImage(bmp);
                // Captions drawn under the exported plot: centre in MHz with the channel number,
                // and span converted from Hz, e.g. 25000 gives "Span:0.02500MHz".
                string CenterFrequency = string.Format("Freq:{0}MHz", CenterFreqManual.UiVal.ToString(FREQ_FORMAT)) + " CH:" + TetraChannel.UiVal.ToString();
                string SpanGraph = string.Format("Span:{0}MHz", (GloabalSpan.UiVal*MinimumSpan).ToString(FREQ_FORMAT));

                g.DrawString(CenterFrequency, new Font("Tahoma", 10), Brushes.Black, labelCenterFrequencyPosition);
                g.DrawString(SpanGraph, new Font("Tahoma", 10), Brushes.Black, labelSpanPosition);
                
                g.Flush();
                // If saving throws, the plotter is still restored, then the catch below shows the
                // error.
                // Written through a file stream, which takes the program's backslash paths on Mono too.
                try
                {
                    using (FileStream png = File.Create(ImgPath))
                        bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                }
                finally
                {
                    // ripristino le informazioni del plotter originale modificate per la stampa
                    plotter_scan.BorderTop = BorderTop;
                    plotter_scan.Width = (int)plotter_Original_Width;
                    plotter_scan.Height = plotter_Original_Height;
                    plotter_scan.DisplayDateTime = plotter_Original_DisplayDateTime;
                    plotter_scan.LabelBorder = plotter_Original_LabelBorder;
                    RestorePlotterColor(plotter_scan, plotter_Original_Info);// ripristino i colori originali del plotter

                    if (plotter_scan.CoordXPowerVal != null)
                    {
                        for (int i = 0; i < plotter_scan.CoordXPowerVal.Length; i++)
                        {
                            plotter_scan.CoordXPowerVal[i] = coordXPower[i];
                        }
                    }

                    plotter_scan.RedrawGrid();
                    plotter_scan.Refresh();
                }
            }
            catch (SystemException ex)
            { MessageBox.Show(ex.Message, "SaveGraphics", MessageBoxButtons.OK); }
        }

        /// <summary>
        /// Lets worker threads request an export: if the plotter belongs to another thread, the
        /// call is re-sent to the UI thread through a blocking Invoke, and any failure of that
        /// Invoke is dropped silently.
        /// </summary>
        private void GenerateGraphicsCb(string ImgPath)
        {
            if (plotter_scan.InvokeRequired)
            {
                SetParamValueDelegate d = new SetParamValueDelegate(GenerateGraphicsCb);
                try
                {
                    this.Invoke(d, new object[] { ImgPath });
                }
                catch
                { }
            }
            else
            {
                GenerateGraphics(ImgPath);
            }
        }

        /// <summary>
        /// Captures the colours that SetPrintColors will overwrite, so RestorePlotterColor can put
        /// them back afterwards.
        /// </summary>
        private PloterColorInfo BackupColorInfo(EVRIVEX_PwrPlotterControl plotter)
        {
            return new PloterColorInfo()
            {
                BkgColor = plotter.BkgColor,
                GridColor = plotter.GridColor,
                RefLineColor = plotter.RefLineColor,
                DataDrawColor1 = plotter.DataDrawColor,
                DataDrawColor2 = plotter.CursorStringColor,
                RefDrawColor1 = plotter_scan.RefColor1,
                NoteColor = plotter.NoteColor
            };
        }

        /// <summary>
        /// Switches the plotter to a white background with dark lines and text for the exported
        /// image.
        /// </summary>
        private void SetPrintColors(EVRIVEX_PwrPlotterControl plotter)
        {
            plotter.BkgColor = Color.White;
            plotter.GridColor = Color.Gray;
            plotter.RefLineColor = Color.Gray;

            plotter.DataDrawColor = Color.Blue;
            plotter.CursorStringColor = Color.Black;
            plotter.NoteColor = Color.Black;
        }

        /// <summary>
        /// Reverses SetPrintColors using a record taken by BackupColorInfo.
        /// </summary>
        private void RestorePlotterColor(EVRIVEX_PwrPlotterControl plotter, PloterColorInfo info)
        {
            plotter.BkgColor = info.BkgColor;
            plotter.GridColor = info.GridColor;
            plotter.RefLineColor = info.RefLineColor;

            plotter.DataDrawColor = info.DataDrawColor1;
            plotter.CursorStringColor = info.DataDrawColor2;
            plotter.NoteColor = info.NoteColor;
        }

        /// <summary>
        /// Builds the whole .pan text in memory before asking for a file name, so cancelling the
        /// dialog writes nothing; any exception is shown in a message box.
        /// </summary>
        private void SaveTrace()
        {
            try
            {
                #region Header
                // Header lines start with "!" and carry device identity, then date and offset.
                string FileText = "!" + DeviceInfoHw.Company + " ," + DeviceInfoHw.NameProduct + " ," + DeviceInfoHw.SerialNumber + " ,2.0.50" + Environment.NewLine;
                DateTime thisDay = DateTime.Now;

                FileText += "!Date: ";
                // Local time, zero-padded, for example "2024/03/07, 09:05:01".
                FileText += thisDay.Year.ToString() + "/" + thisDay.Month.ToString("00") + "/" + thisDay.Day.ToString("00") + ", ";
                FileText += thisDay.Hour.ToString("00") + ":" + thisDay.Minute.ToString("00") + ":" + thisDay.Second.ToString("00") + Environment.NewLine;

                FileText += "!PAN File: Offset(dB) ";
                // The offset is AntennaGain when the antenna factor is enabled and "0" otherwise;
                // it is written with the current culture, unlike the samples below.
                if (EnableAntennaFact) { FileText += AntennaGain.UiVal.ToString(); }
                else { FileText += "0"; }
                FileText += Environment.NewLine;
                #endregion

                // The "P" line carries the count of the Ydata samples that follow.
                FileText += "P" + plotter_scan.Ydata.Length.ToString() + Environment.NewLine;
                for (int i = 0; i < plotter_scan.Ydata.Length; i++)
                {
                    // Invariant "E" format with six decimals, so −45.23 is written as
                    // "-4.523000E+001" whatever the machine's culture.
                    FileText += plotter_scan.Ydata[i].ToString("E", CultureInfo.InvariantCulture) + Environment.NewLine;
                }


                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = DefaultTraceDir;
                saveFileDialog.Filter = "pan files (*.pan)|*.pan";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.FileName = "PanoramaScan";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                { File.WriteAllText(saveFileDialog.FileName, FileText); }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "SaveTrace", MessageBoxButtons.OK); }
        }
        #endregion
        #region Funzioni generali

        /// <summary>
        /// Adds a "Pwr: " prefix and "dBm" suffix with an explicit sign: 5 gives "Pwr: +5dBm", 0
        /// gives "Pwr: +0dBm", −12 gives "Pwr: -12dBm".
        /// </summary>
        string FormatPowerLevelForPlot(int Level)
        {
            string LevelSign = "Pwr: ";
            string LevelNumber = ((Level >= 0) ? Level.ToString("+##0") : Level.ToString("##0"));
            string LevelPostfix = "dBm";
            string FormattedLevel = string.Format("{0}{1}{2}", LevelSign, LevelNumber, LevelPostfix);
            return FormattedLevel;
        }

        /// <summary>
        /// Same signed formatting as FormatPowerLevelForPlot without the prefix, e.g. −3 gives
        /// "-3dBm".
        /// </summary>
        string FormatPowerLevel(int Level)
        {
            string LevelNumber = ((Level >= 0) ? Level.ToString("+##0") : Level.ToString("##0"));
            string LevelPostfix = "dBm";
            string FormattedLevel = string.Format("{0}{1}", LevelNumber, LevelPostfix);
            return FormattedLevel;
        }

        /// <summary>
        /// Clamps the centre into [MinFreq, MaxFreq]; a value already on a limit is simply
        /// rewritten with the same value.
        /// </summary>
        private void CheckCenterManualFrequency()
        {

            if (CenterFreqManual.UiVal <= MinFreq)
            {
                CenterFreqManual.UiVal = MinFreq;
            }

            if (CenterFreqManual.UiVal >= MaxFreq)
            {
                CenterFreqManual.UiVal = MaxFreq;
            }
        }

        /// <summary>
        /// Moves ShiftBit by the given direction and count and redraws menu page 3; the return
        /// value is always 0.
        /// </summary>
        int SetBitShiftValIncr(IncrDirection Incr, double IncrCount)
        {
            ShiftBit.Incr(Incr, IncrCount);
            LoadMenuSetup2Cb(3);
            return 0;

        }

        /// <summary>
        /// Steps through the preset span list. Each entry is multiplied by 1000 before being stored
        /// in GloabalSpan, then start/stop, span class, zoom limits, plot and menu are all
        /// refreshed from the new span.
        /// </summary>
        int SetStepFreqSpanValIncr(IncrDirection Incr, double IncrCount)
        {
            SpanList.Incr(Incr, IncrCount);
            GloabalSpan.UiVal = (int)(SpanDefaultList[SpanList.UiVal] * 1000);

            // Order matters: start/stop come from the new span first, then the span class and zoom
            // range are recomputed, then the plot is reinitialised.
            CheckStartStop_daCenter();
            CheckSpanDLL();
            RecalcZoomStartStop();
            InitPlotCb(false);
           
            LoadMenuFreqModeCb(3);
            return 0;
        }

        /// <summary>
        /// Sets SpanList to the first preset whose value × 1000 is at least GloabalSpan. If no
        /// preset is that large, SpanList keeps its old index. The returned value is always 0.
        /// </summary>
        int FoundSpanListIdx()
        {
            int res = 0;

                for (int i = 0; i < SpanDefaultList.Length; i++)
                {
                    if (GloabalSpan.UiVal <=  SpanDefaultList[i]*1000)
                    {
                        this.SpanList.UiVal = i;
                        break;  
                    }
                }

                return res;
        }

        /// <summary>
        /// Parses the typed span, multiplies it by coeff and 1e6 into Hz (e.g. "2.5" with coeff 1
        /// gives 2,500,000), then aligns the preset index.
        /// </summary>
        int SetFreqSpanVal(double coeff)
        {
            string parValStr = "";
            double parVal = 0;

            // If no number can be extracted, the span stays as it was, but start/stop, span class
            // and zoom are still recomputed below.
            if (ExtractNumFromString(txtParamEdit.Text, out parValStr))
            { 
                    try
                    {
                        parVal = Convert.ToDouble(parValStr);
                        GloabalSpan.UiVal = (int)(parVal * coeff * freqDivisor);
                        FoundSpanListIdx();
                      
                    }
                    catch (Exception e1) { string Err = e1.Message; return 0; }
            }                      

            CheckStartStop_daCenter();
            CheckSpanDLL();
            RecalcZoomStartStop();
            LoadMenuFreqMode(3);
            return 0;
        }

        /// <summary>
        /// Raises the CP refresh flags before classifying, so every exit path requests a rebuild.
        /// Spans ≤ 150000 Hz give class 0, ≤ 1250000 Hz give class 1, and larger spans give class
        /// 2; for example, 200000 Hz gives class 1.
        /// </summary>
        private void CheckSpanDLL()
        {
            RefrechCPtable = true;
            RecalculatePointCP = true;

            if (GloabalSpan.UiVal <= MaxFrequencySpan_192k)
            {
                MaxFrequencySpan.UiVal = 0;
                return;
            }
            else
            if (GloabalSpan.UiVal <= MaxFrequencySpan_1536k)
            {

                MaxFrequencySpan.UiVal = 1;
                return;
            }
            else
            {
                MaxFrequencySpan.UiVal = 2;
                return;
            }
        }

        /// <summary>
        /// Start = centre − span/2 and stop = centre + span/2, in MHz. For centre 380.0125 and span
        /// 25000 Hz that gives 380.0 and 380.025. Exceptions are caught and discarded, so a failure
        /// leaves earlier values in place.
        /// </summary>
        private void CheckStartStop_daCenter()
        {
            try
            {
                StartFrequency.UiVal = (CenterFreqManual.UiVal - GloabalSpan.UiVal * MinimumSpan / 2);
                StopFrequency.UiVal = (CenterFreqManual.UiVal + GloabalSpan.UiVal * MinimumSpan / 2);

                SetNewSweepTable();

            }
            catch (SystemException ex)
            { string error = ex.Message; }

        }

        /// <summary>
        /// Mode 1 sets the centre from the channel: channel 3200 gives 0.025 × 3200 + 300 + 0.0125
        /// = 380.0125 MHz, after which start and stop are recomputed. Any other mode derives the
        /// channel from the centre instead.
        /// </summary>
        void ConvertCh_to_Freq(int modo)
        {
            if (modo == 1)
            {
                CenterFreqManual.UiVal = ((0.025 * TetraChannel.UiVal) + 300) + 0.0125;
                CheckStartStop_daCenter();
            }
            else
            {
                TetraChannel.UiVal = CalculateChannel(CenterFreqManual.UiVal);

                // Without auto-correction, an off-grid centre such as 380.02 stays as typed while
                // the channel shows the nearest one, 3200.
                if (AutoCorrectionFreq)
                {
                    CenterFreqManual.UiVal = ((0.025 * TetraChannel.UiVal) + 300) + 0.0125;
                    CheckStartStop_daCenter();    
                }
                
            }

            RefrechCPtable = true;
        }

        /// <summary>
        /// Inverts the channel formula. 380.02 gives (380.02 − 300.0125) / 0.025 = 3200.3,
        /// truncated to two decimals and then rounded to 3200. Math.Round rounds exact halves to
        /// the even number, so 3200.5 gives 3200.
        /// </summary>
        private int CalculateChannel(double freq)
        {
            double a2 = (freq - 300 - 0.0125) / 0.025;

            // Cutting to two decimals first removes tiny floating-point tails before rounding.
            double b2 = System.Math.Truncate(a2 * 100) / 100; //tronco la coda

            int c2 = (int)Math.Round(b2);

            return c2;
        }

        /// <summary>
        /// The sweep limits are based on the point count, not the span: centre ± SweepPointN/2 ×
        /// 1e-6. With 401 points around 400 MHz they are 399.9997995 and 400.0002005. The plot's
        /// frequency label is then updated; exceptions are discarded.
        /// </summary>
        void SetNewSweepTable()
        {
            try
            {
                
                double tempFreq = (double)(CenterFreqManual.UiVal - SweepPointN.UiVal * (1 / 2.0) * MinimumSpan); ;
                double.TryParse(tempFreq.ToString(), out tempFreq);
                StartFrequencySweep.UiVal = tempFreq;

                tempFreq = (double)(CenterFreqManual.UiVal + SweepPointN.UiVal * (1 / 2.0) * MinimumSpan); ;
                double.TryParse(tempFreq.ToString(), out tempFreq);
                StopFrequencySweep.UiVal = tempFreq;

                SetLabelFreqPlot(CenterFreqManual.UiVal);

            }
            catch (SystemException ex)
            { string error = ex.Message; } 
        }

        /// <summary>
        /// Performs the same computation as SetNewSweepTable.
        /// </summary>
        void SetNewSweepTableManual()
        {
            try
            {

                double tempFreq = (double)(CenterFreqManual.UiVal - SweepPointN.UiVal * (1 / 2.0) * MinimumSpan); ;
                double.TryParse(tempFreq.ToString(), out tempFreq);
                StartFrequencySweep.UiVal = tempFreq;

                tempFreq = (double)(CenterFreqManual.UiVal + SweepPointN.UiVal * (1 / 2.0) * MinimumSpan); ;
                double.TryParse(tempFreq.ToString(), out tempFreq);
                StopFrequencySweep.UiVal = tempFreq;

                
                SetLabelFreqPlot(CenterFreqManual.UiVal);

            }
            catch (SystemException ex)
            { string error = ex.Message; }
        }

        /// <summary>
        /// Reads a typed number, scales it by coeff, and applies it either as the new centre or as
        /// the increment step. The result is then clamped, start and stop are recomputed, and the
        /// channel is derived from it. The menu and plot are refreshed even when no number is
        /// found; the return value is always 0.
        /// </summary>
        int SetFreqCenterManual(double coeff)
        {
            string parValStr = "";
            double parVal = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out parValStr))
            {
                try
                {
                    parVal = Convert.ToDouble(parValStr);
                    if (!SetIncrFlg) { CenterFreqManual.UiVal = parVal * coeff; }
                    else { CenterFreqManual.IncrStep = parVal * coeff; }

                }
                catch (Exception ex1) { string Err = ex1.Message; return 0; }

                // The clamp runs before start/stop and the channel are derived, so they never come
                // from an out-of-range centre; in step mode they are simply recomputed from the
                // unchanged centre.
                CheckCenterManualFrequency();
                CheckStartStop_daCenter();
                ConvertCh_to_Freq(0);
            }

            // The plot is reinitialised after the channel conversion, which may already have
            // snapped the centre.
            LoadMenuFreqMode(1);
            InitPlot(false);
            return 0;
        }

        #endregion

    }
}
