using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Threading;
using System.Xml.Serialization;
using System.Diagnostics;
using PNA4500EncoderInterface;

namespace VECTOR
{
    public partial class PANForm5MHz : Form, IRemoteCmd
    {

        // This is the PANORAMIC Main Form


        private string DefaultPrintScreenDir = "";
        private string DefaultTraceDir = "";
        private string DefaultReportDir = "";
        private string DefaultAntennaDir = "";
        private string PrintScreenDir = "";
        private string TraceDir = "";
        private string ReportDir = "";
        private string DefaultPresetDir = "";
        
        private double MinFreq = 0.1;
        private double MaxFreq = 550;

        // switch to use HW interface or 'offline' mode
        private bool UseHW = true;

         // Option class, content options valid for this instrument
        private readonly Mutex MutexDebug = new Mutex();
        private Option DeviceOption = new Option();
        public DeviceInfoHwClass DeviceInfoHw = new DeviceInfoHwClass();
      
        public int NewInstrumentModeId = 7;

        private DoubleParameter StepKnobRatio = new DoubleParameter(10,0,1,100,1,1,1);
        private bool EnableAutoTaraturaIniziale = true;

        // plotter y axis settings
        
        private double[] PointPerDiv_Unassigned = { 1, 2, 5, 10, 20}; // unassigned
        private double[] PointPerDiv_LogMag = { 1, 2, 5, 10, 20 }; //logarithmic Magnitude
        private List<double[]> PointPerDivPreset = new List<double[]>();
        /// <summary>
        /// Index range 0..4 matches the five entries of each points-per-division list.
        /// </summary>
        private IntParameter[] PointPerDivIdx = { new IntParameter(3, 3, 1, 4, 0, 1, 1) };

        private DoubleParameter[] RefLevel = { new DoubleParameter(-40, -40, 10, 100, -200, 10, 0.1) };
        private DoubleParameter[] RefPosition = { new DoubleParameter(8, 8, 1, 10, 0, 1, 1) };

        private Stopwatch TimerCP = new Stopwatch();

        //PRM Variables
        private bool CwDbgFlg = true;
        //************FreqValue number serve par mettere F. Centrale dalla Freq della portante
        private IntParameter FreqValue728dll = new IntParameter(728000000, 0, 1, 1000000000, 100000000, 1, 1);
        private DoubleParameter OffsetLevdll = new DoubleParameter(0, 0, 0.1, 200, -200, 0.1, 0.1);
        


        private double[] FreqIncrStepPresets = { 0.000001, 0.000002, 0.000005,
												 0.00001, 0.00002, 0.00005,
												 0.0001, 0.0002, 0.0005,
												 0.001, 0.002, 0.005,0.01,0.0125,
												 0.02, 0.05, 0.1, 0.2, 0.5, 1,
												 2, 5, 10, 20, 50, 100,
												 200, 500, 1000};

        private double[] FreqStepIncrStepPresets = { 0.00001,
												 0.00002, 0.00005,
												 0.0001, 0.0002, 0.0005,
												 0.001, 0.002, 0.005,
												 0.01, 0.02, 0.05,
												 0.1, 0.2, 0.5,
												 1};


        bool[] markersUsedToLock = new bool[1];
        int[] markersLockedState = new int[1];
        public Marker[] markers = new Marker[8];
        private int SelectedMarker = 1;
        public IntParameter CoupledMarkers = new IntParameter(0, 0, 1, 1, 0, 1, 1);
        private DoubleParameter MKbandwidth = new DoubleParameter(-3, 0, 1, 100, -100, 1, 1);

        // Others Presets
        private int[] SweepPointNumberPreset = {201,401,801,1001};
        /// <summary>
        /// FilterBwPreset, FilterBwPresetStep and FilterBwPresetStr are parallel arrays of 12
        /// entries, matching BwFilterIdx 0..11. The step table holds 25000 at the 24300 slot.
        /// </summary>
        private int[] FilterBwPreset = { 5000, 7500, 8330, 10000, 12500, 20000, 24300, 25000, 50000, 75000, 100000, 150000};
        private int[] FilterBwPresetStep = { 5000, 7500, 8330, 10000, 12500, 20000, 25000, 25000, 50000, 75000, 100000, 150000 };
        private string[] FilterBwPresetStr = {"5kHz", "7.5kHz", "8.33kHz", "10kHz", "DMR/12.5kHz", "PMR/20kHz", "TETRA/24.3kHz", "25kHz", "50kHz", "75kHz", "100kHz", "150kHz" };
        private IntParameter BwFilterIdx = new IntParameter(0, 0, 1, 11, 0, 1, 1);
        private double[] FilterBwIncrStepPresets = {0.000001, 0.000002, 0.000005,
												 0.00001, 0.00002, 0.00005,
												 0.0001, 0.0002, 0.0005,
												 0.001, 0.002, 0.005,0.01,0.0125,
												 0.02, 0.05, 0.1, 0.2, 0.5, 1,
												 2, 5, 10, 20, 50, 100,
												 200, 500, 1000};



        // Battery
        private int IdBattery = -1;

        private OnScreenKeyboardInterface OskInterface = new OnScreenKeyboardInterface();
        private bool Units_dBm = true;
        private string FilterCP_DLL = "24.3kHz";


        // Plot Measurement
        private bool ResetMaxHoldFlag_Demod = true;
        private bool ResetMinHoldFlag_Demod = true;
        private IntParameter PlotAvgDepth = new IntParameter(1, 1, 1, 32, 1, 1, 1);
        /// <summary>
        /// There are 32 rows to match the PlotAvgDepth maximum of 32, and 16384 columns per trace.
        /// </summary>
        private double[,] PlotArray = new double[32, 16384];
        private double[] YdataWfall = new double[16384];
        private int MaxValControlWaterfall = -10, MinValControlWaterfall = -160;
        private IntParameter PlotPercentuale = new IntParameter(2,2,1,4,0,1,1);
        /// <summary>
        /// There are five entries for PlotPercentuale 0..4.
        /// </summary>
        private int[] ViewPercentuale = {0,25,50,75,100};
        bool UpdateLabelPalette = true;

        // Pan Measurement
        private int MeasurementConfig = (int)MeasurementConfiguration.Spectrum; //Spectrum Analyzer mode
        private int WinType = (int)WindowType.Flat_Top;       // set RBW window
#if false // repeats enums of PANForm5MHz.RemoteCommands.cs: left out of the build

        public enum CP_View
        {
            Off = 0,
            Single,
        };

        public enum CP_Mode
        {
               
            AVG4 = 4,
            AVG8 = 8,
            AVG16 = 16,
        };
#endif

        // CONSTELLATION variables

        private IntParameter CPColor = new IntParameter(0, 0, 1, 7, 0, 1, 1);
        /// <summary>
        /// There are eight colours for CPColor 0..7.
        /// </summary>
        Color[] CPcolorList = { Color.Orange, Color.Lime, Color.Cyan, Color.Magenta, Color.Silver, Color.SteelBlue, Color.Salmon, Color.White};

        private IntParameter CP_StepDeg = new IntParameter(15, 15, 1, 360, 0, 15, 1);
        private IntParameter CP_Deg = new IntParameter(0, 0, 1,360, 0, 360, 1);

        public List<TetraInfo> BufferTetraScan = new List<TetraInfo>();

        // SolidStatePlotter
        private CP_Mode CP_ModeType = CP_Mode.AVG8;
        private IntParameter CP_Time = new IntParameter(0, 0, 1, 6, 0, 1, 1);
        /// <summary>
        /// There are seven entries for CP_Time 0..6.
        /// </summary>
        private int[] CP_TimeList = { 0, 1, 2, 5, 10, 30, 60 };

        // COMMON SCAN PARAMETERS

        private IntParameter UIResfreshTime = new IntParameter(1, 1, 1, 10000, 1, 100, 1);


        private UserCalibration UserCalS11 = new UserCalibration();
        private UserCalibration UserCalS21 = new UserCalibration();


        private List<PowerMeasureStruct> MeasureList = new List<PowerMeasureStruct>();
        IntParameter SpectrumPoint = new IntParameter(3, 1, 1, 3, 0, 1, 1);
        private IntParameter SpectrumPoint_Small = new IntParameter(1, 1, 1, 3, 0, 1, 1);
        /// <summary>
        /// PointDiv, PointDivSpan and PointDivLabel are parallel arrays of 4 entries, matching
        /// SpectrumPoint 0..3. Each label is the span divided by 10 divisions; for example, 18750 /
        /// 10 = 1875 Hz, shown as "1.875KHz/div".
        /// </summary>
        private int[] PointDiv = { 256,512,1024,2048};
        private int[] PointDivSpan = { 18750, 37500, 75000, 150000 };

        private IntParameter MaxFrequencySpan = new IntParameter(0, 0, 1, 2, 0, 1, 1);
        private IntParameter GloabalSpan = new IntParameter(150000, 0, 1, 5000000, 1000, 1000, 1000);
        private int[] SpanDefaultList = { 1, 5, 10, 25, 50, 100, 250, 500, 1000, 2500, 5000 };
        private IntParameter SpanList = new IntParameter(0, 0, 1, 10, 0, 1, 1);
        private IntParameter ShiftBit = new IntParameter(0, 2, 1, 15, 0, 1, 1);
        private string[] PointDivLabel = { "1.875KHz/div", "3.75KHz/div", "7.5KHz/div", "15KHz/div"};

        private IntParameter OffsetHzFreq = new IntParameter(0,0,1,100,0,1,1);
        private DoubleParameter AntennaGain = new DoubleParameter(0, 0, 1, 1000, -1000, 1, 1);

        private bool PerfCounterOk = true;

        private string SettingFilePath = "Settings.xml";

        private double[] MedieBattValue = new double[5];
        private double[] MedieBattValueOld = new double[5];


        #region formFunction
        public PANForm5MHz()
        {
            InitializeComponent();

            // This must run first, because the save folders below and LoadLogo use Company and
            // NameProduct.
            CmdGetDeviceInfoHw(ref DeviceInfoHw);
            
            // The order of Add sets the preset index: 0 is the unassigned list and 1 is the
            // logarithmic magnitude list.
            PointPerDivPreset.Add(PointPerDiv_Unassigned);
            PointPerDivPreset.Add(PointPerDiv_LogMag);

            StartFrequency = new DoubleParameter(StartFrequencyDefault , 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
            StopFrequency = new DoubleParameter(StopFrequencyDefault, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);

            StartFrequencySweep = new DoubleParameter(StartFrequencyDefault, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
            StopFrequencySweep = new DoubleParameter(StopFrequencyDefault, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);

            CenterFreqManual = new DoubleParameter(CenterFrequencyDefault, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets); 
            
            TetraChannel = new IntParameter(1, 0, 1, 10000, 0, 10000, 1 );

            // The limits come from the preset table at the index bounds of BwFilterIdx, so with
            // the table as shown the range is 5000 to 150000.
            Filter_Bw = new DoubleParameter(FilterBwPreset[BwFilterIdx.UiVal], 0, 1, (double)FilterBwPreset[BwFilterIdx.MaxVal], (double)FilterBwPreset[BwFilterIdx.MinVal], FilterBwIncrStepPresets);

            SweepPointN = new IntParameter(SweepPointNDefault, 0, 1, 1001, 1, 1, 1);

            ScanPointN = new IntParameter(SweepPointNDefault, 0, 1, 10000, 1, 1, 1);
            
            // The upper bound follows the preset array length, so adding a preset size needs no
            // change here.
            SweepPointNumberIdx = new IntParameter(1, 0, 1, SweepPointNumberPreset.Length-1, 0, 1, 1);

            CwStopPointIdx = new UshortParameter((ushort)DEFAULT_MAX_OUTPUT_POWER_ATTENUATION, 0, 1, (ushort)1000, 0, 100, 1);

            // All save folders sit under the user's Documents folder, then the company name, then
            // the product name.
            DefaultPrintScreenDir = string.Format("{0}\\{1}\\{2}\\Saves\\Printscreen", Environment.GetFolderPath(Environment.SpecialFolder.Personal),DeviceInfoHw.Company,DeviceInfoHw.NameProduct);
            DefaultTraceDir = string.Format("{0}\\{1}\\{2}\\Saves\\Trace", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultReportDir = string.Format("{0}\\{1}\\{2}\\Saves\\Report", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            PrintScreenDir = DefaultPrintScreenDir;
            TraceDir = DefaultTraceDir;
            ReportDir = DefaultReportDir;
            DefaultPresetDir = string.Format("{0}\\{1}\\{2}\\Presets", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultAntennaDir = string.Format("{0}\\{1}\\{2}\\Corrections", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            
               
            LoadLogo();
        }

        private void LoadLogo()
        {
            ResourceManager resources = new ResourceManager("VECTOR.Resource1", Assembly.GetExecutingAssembly());
            Bitmap logo = (Bitmap)resources.GetObject("RENSARALogo");
            System.Drawing.Icon formIcon = (System.Drawing.Icon)resources.GetObject("RensaRa");

            // The logo size and position differ per company string, so the product label below is
            // placed relative to the logo.
            if (DeviceInfoHw.Company == "RENSARA")
            {
                logo = (Bitmap)resources.GetObject("RensaRaLogo");
                pictureBox2.Size = new Size(75, 32);
                pictureBox2.Location = new Point(10, 441);
                formIcon = (System.Drawing.Icon)resources.GetObject("RensaRa");
            }
            else
            {
                logo = (Bitmap)resources.GetObject("logoEvrivex");
                pictureBox2.Size = new Size(35, 35);
                pictureBox2.Location = new Point(10, 433);
                formIcon = (System.Drawing.Icon)resources.GetObject("logoeladnew");
            }

            Icon = formIcon;
            // The label goes 5 px right of the logo: 10 + 75 + 5 = 90, or 10 + 35 + 5 = 50.
            label1.Location = new Point(pictureBox2.Location.X + pictureBox2.Size.Width + 5, 448);
            label1.Text = DeviceInfoHw.NameProduct;
            pictureBox2.BackgroundImage = logo;
        }
        #endregion

        #region Plot
        private void SettaPlotter()
        {
            plotter_scan.PlotStartPosition = PowerPlotStarPosition.Begin;
            // The plot X axis is the sample index 0..N-1, not frequency.
            plotter_scan.Xdata = new double[SweepPointN.UiVal];
            plotter_scan.Ydata = new double[SweepPointN.UiVal];
            for (int i = 0; i < SweepPointN.UiVal; i++)
            {
                plotter_scan.Xdata[i] = i;
                plotter_scan.Ydata[i] = -200;
            }
            plotter_scan.XStart = 0;
            plotter_scan.XStop = SweepPointN.UiVal - 1;

            plotter_scan.DisplayDateTime = false;
            plotter_scan.DisplayStartFreq = false;
            plotter_scan.DisplayStopFreq = true;
            SetLabelFreqPlot(CenterFreqManual.UiVal);
            plotter_scan.ZoomEnabled = true;
            plotter_scan.DisplayMaxLev = false;
            plotter_scan.DisplayStationContactList = true;
        }

        /// <summary>
        /// The arguments are not read; the point count always comes from
        /// PointDiv[SpectrumPoint.UiVal], so this must run after SpectrumPoint changes. Every
        /// sample starts at -200 so nothing shows until real data arrives.
        /// </summary>
        private void ReInitPlotterScan(int pointScan, double StartFreq)
        {
            int points = PointDiv[SpectrumPoint.UiVal];
            plotter_scan.Xdata = new double[points];
            plotter_scan.Ydata = new double[points];
            for (int i = 0; i < points; i++)
            {
                plotter_scan.Xdata[i] = i;
                plotter_scan.Ydata[i] = -200;
            }
            plotter_scan.XStart = 0;
            plotter_scan.XStop = points - 1;
        }

        private void ChangePlotParams(int code)
        {
            switch (code)
            {
                case 0:
                    HwFpgaConfigUI = 2;
                    break;
                case 1:
                    HwFpgaConfigUI = 3;
                    break;
                case 2:
                    HwFpgaConfigUI = 4;
                    break;
            }
        }

        private void InitPlotDeg()
        {
            plotDeg.PlotType = EvrivexPolarPlot.PlotTypeEnum.Panorama;
            plotDeg.DivNumber = 4;
            plotDeg.Start_dB = -60;
            plotDeg.Stop_dB = -150;
            plotDeg.modeView = EvrivexPolarPlot.ModeDraw.Point;
        }

        private void InitPlot(bool ReInitAmplVector)
        {
            try
            {
                if (ReInitAmplVector)
                    ReInitPlotterScan(ScanPointN.UiVal, StartFrequency.UiVal);

                plotter_scan.StationContactList = new List<StationContact>();
                plotter_scan.InfoBatteria = new byte[REPORT_SIZE];

                plotter_scan.RefLevel = RefLevel[0].UiVal;
                // The plots always take list 0 here; both lists hold the same values.
                plotter_scan.PointPerDiv = PointPerDivPreset[0][PointPerDivIdx[0].UiVal];
                plotter_scan.RefPosition = RefPosition[0].UiVal;

                plotter3.RefLevel[0] = RefLevel[0].UiVal;
                plotter3.PointPerDiv[0] = PointPerDivPreset[0][PointPerDivIdx[0].UiVal];
                plotter3.RefPosition[0] = RefPosition[0].UiVal;
                plotter3.MeasUnitStr[0] = "dBm";

                plotter_scan.DataFormat = TracePwrUnitsVector;
                plotter_scan.EnableBigFont_PointPreDiv = true;
                plotter_scan.ViewScanFreq = false;
                // This uses half the point count, for example 1024 points give 512.
                plotter_scan.PointView_ToScan = PointDiv[SpectrumPoint.UiVal] / 2;

                ChangePlotParamsZoom();
                plotter_scan.RedrawGrid();

                plotter_scan.startFreqString = "";
                plotter_scan.stopFreqString = "";
                plotter_scan.ViewTrigger = false;

                plotter_scan.CPgridColor = CPcolorList[CPColor.UiVal];
                plotter_scan.CPlblColor = CPcolorList[CPColor.UiVal];
                plotter_scan.MaxLevelPloted = -200;
                GestCPplot();

                plotter_scan.ViewMinMaxHold = true;
                plotter_scan.EnMinHold = EnMinHold;
                plotter_scan.EnMaxHold = EnMaxHold;
                plotter_scan.EnCPMaxHold = EnMaxHold;
                plotter_scan.EnCPMinHold = EnMinHold;
                ResetMaxHoldFlag_Demod = true;
                ResetMinHoldFlag_Demod = true;
                PlotArrayFull = false;

                plotter_scan.InitData();
                plotter_scan.RedrawGrid();
                plotter_scan.Refresh();

                InitWaterfall();
            }
            catch (SystemException)
            {
            }
        }

        private void GestCPplot()
        {
            // The order of checks matters: Off disables channel power entirely, Single shows one
            // band, and any other mode shows multiple bands.
            if (CP_ModeView == CP_View.Disable)
            {
                plotter_scan.EnableCP = false;
                return;
            }

            plotter_scan.EnableCP = true;

            if (CP_ModeView == CP_View.Single)
            {
                plotter_scan.ViewMultiCP = false;
                return;
            }

            plotter_scan.ViewMultiCP = true;
            // Labels for multiple channel-power bands are shown only when the span is below
            // 500000; wider spans show the bands without labels.
            if (GloabalSpan.UiVal < 500000)
                plotter_scan.ViewMultiCPLbl = true;
            else
                plotter_scan.ViewMultiCPLbl = false;
        }
        #endregion

        #region Utility
        private static byte[] SerializeString(string str)
        {
            // Two bytes per char are copied in memory order (UTF-16), so "AB" gives 4 bytes.
            byte[] bytes = new byte[str.Length * 2];
            Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        private static bool ExtractNumFromString(string input_string, out string out_string)
        {
            out_string = "";
            bool found = false;
            // This keeps everything up to the last digit, dot or comma. For example, "12.5kHz"
            // gives "12.5" and "10k5" gives "10k5"; with no such character the result is false and
            // "".
            int lastIdx = input_string.LastIndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', ',' });
            if (lastIdx >= 0)
            {
                found = true;
                string numStr = input_string.Substring(0, lastIdx + 1);
                out_string = string.Format(new CultureInfo("en-US"), numStr);
            }
            return found;
        }

        private static bool ExtractUnitMeasureFromString(string input_string, out string out_string)
        {
            out_string = "";
            string unitStr;
            bool found;
            // The last 'k' or 'M' wins, so "12.5kHz" gives "k". Without one, the first character
            // is returned, so an empty input makes Substring throw.
            int unitIdx = input_string.LastIndexOfAny(new char[] { 'k', 'M' });
            if (unitIdx >= 0)
            {
                found = true;
                unitStr = input_string.Substring(unitIdx, 1);
                out_string = string.Format(new CultureInfo("en-US"), unitStr);
            }
            else
            {
                found = true;
                unitStr = input_string.Substring(0, 1);
                out_string = string.Format(new CultureInfo("en-US"), unitStr);
            }
            return found;
        }

        /// <summary>
        /// These overloads all ignore their arguments and return 0.
        /// </summary>
        private int Fnull()
        {
            return 0;
        }

        private int Fnull(int val)
        {
            return 0;
        }

        private int Fnull(double val)
        {
            return 0;
        }

        private int Fnull(IncrDirection IncrDir, double IncrCount)
        {
            return 0;
        }
        #endregion

        #region Buttons
        private void ClearButtonUnderline()
        {
            btn1.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = new Font(btn1.Font1, FontStyle.Bold);
        }

        /// <summary>
        /// Value 0 re-enables and restores all six buttons. Values 1..6 dim only that button, and
        /// other values do nothing.
        /// </summary>
        private void DimmedButton(int i)
        {
            switch (i)
            {
                case 0:
                    btn1.Enabled = true;
                    btn1.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn1.ForeColor = Color.Black;
                    btn2.Enabled = true;
                    btn2.Font1 = new Font(btn2.Font1, FontStyle.Bold);
                    btn2.ForeColor = Color.Black;
                    btn3.Enabled = true;
                    btn3.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn3.ForeColor = Color.Black;
                    btn4.Enabled = true;
                    btn4.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn4.ForeColor = Color.Black;
                    btn5.Enabled = true;
                    btn5.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn5.ForeColor = Color.Black;
                    btn6.Enabled = true;
                    btn6.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn6.ForeColor = Color.Black;
                    break;
                case 1:
                    btn1.Enabled = false;
                    btn1.Font1 = new Font(btn1.Font1, FontStyle.Italic);
                    btn1.ForeColor = Color.Gray;
                    break;
                case 2:
                    btn2.Enabled = false;
                    btn2.Font1 = new Font(btn2.Font1, FontStyle.Italic);
                    btn2.ForeColor = Color.Gray;
                    break;
                case 3:
                    btn3.Enabled = false;
                    btn3.Font1 = new Font(btn3.Font1, FontStyle.Italic);
                    btn3.ForeColor = Color.Gray;
                    break;
                case 4:
                    btn4.Enabled = false;
                    btn4.Font1 = new Font(btn4.Font1, FontStyle.Italic);
                    btn4.ForeColor = Color.Gray;
                    break;
                case 5:
                    btn5.Enabled = false;
                    btn5.Font1 = new Font(btn5.Font1, FontStyle.Italic);
                    btn5.ForeColor = Color.Gray;
                    break;
                case 6:
                    btn6.Enabled = false;
                    btn6.Font1 = new Font(btn6.Font1, FontStyle.Italic);
                    btn6.ForeColor = Color.Gray;
                    break;
            }
        }

        /// <summary>
        /// Only buttons 1..5 are handled; any other number is a no-op.
        /// </summary>
        private void SetBtnUnderline(int btn, bool status)
        {
            switch (btn)
            {
                case 1:
                    btn1.Font1 = status ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
                    break;
                case 2:
                    btn2.Font1 = status ? new Font(btn2.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn2.Font1, FontStyle.Bold);
                    break;
                case 3:
                    btn3.Font1 = status ? new Font(btn3.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn3.Font1, FontStyle.Bold);
                    break;
                case 4:
                    btn4.Font1 = status ? new Font(btn4.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn4.Font1, FontStyle.Bold);
                    break;
                case 5:
                    btn5.Font1 = status ? new Font(btn5.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn5.Font1, FontStyle.Bold);
                    break;
            }
        }

        private void SetButtonUnderline(int buttonNumber)
        {
            // Every new font here is built from btn1's font, so all buttons share btn1's family
            // and size.
            btn1.Font1 = (buttonNumber == 1) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = (buttonNumber == 2) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = (buttonNumber == 3) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = (buttonNumber == 4) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = (buttonNumber == 5) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = (buttonNumber == 6) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
        }

        private static void SetGuiItemBackImage(Control GuiItem, string ImgResName)
        {
            ResourceManager resources = new ResourceManager("VECTOR.Resource1", Assembly.GetExecutingAssembly());
            GuiItem.BackgroundImage = (Image)resources.GetObject(ImgResName);
        }

        private void LoadMenu(Menu menu)
        {
            btn1.Text1 = menu.Btn1AStr;
            btn1.Text2 = menu.Btn1BStr;
            btn2.Text1 = menu.Btn2AStr;
            btn2.Text2 = menu.Btn2BStr;
            btn3.Text1 = menu.Btn3AStr;
            btn3.Text2 = menu.Btn3BStr;
            btn4.Text1 = menu.Btn4AStr;
            btn4.Text2 = menu.Btn4BStr;
            btn5.Text1 = menu.Btn5AStr;
            btn5.Text2 = menu.Btn5BStr;
            btn6.Text1 = menu.Btn6AStr;
            btn6.Text2 = menu.Btn6BStr;

            // An empty resource name clears the image rather than keeping the one from the
            // previous menu.
            if (menu.Btn1ImgResName != "")
                SetGuiItemBackImage(btn1, menu.Btn1ImgResName);
            else
                btn1.BackgroundImage = null;

            if (menu.Btn2ImgResName != "")
                SetGuiItemBackImage(btn2, menu.Btn2ImgResName);
            else
                btn2.BackgroundImage = null;

            if (menu.Btn3ImgResName != "")
                SetGuiItemBackImage(btn3, menu.Btn3ImgResName);
            else
                btn3.BackgroundImage = null;

            if (menu.Btn4ImgResName != "")
                SetGuiItemBackImage(btn4, menu.Btn4ImgResName);
            else
                btn4.BackgroundImage = null;

            if (menu.Btn5ImgResName != "")
                SetGuiItemBackImage(btn5, menu.Btn5ImgResName);
            else
                btn5.BackgroundImage = null;

            if (menu.Btn6ImgResName != "")
                SetGuiItemBackImage(btn6, menu.Btn6ImgResName);
            else
                btn6.BackgroundImage = null;
        }
        #endregion
        
        #region Interfaces
        /// <summary>
        /// The thread starts only if the knob was detected. The loop flag is set before Start so
        /// the loop does not exit at once.
        /// </summary>
        private void StartKnobThread() // Starts Knob Thread
        {
            if (KnobConnected)
            {
                KnobThread = new Thread(KnobThreadLoop);
                RunKnobThread = true;
                KnobThread.Start();
            }
        }

        private void StopKnobThread() // Stops Knob Thread
        {
            // The loop flag is cleared first. The loop sleeps 100 ms per pass, so 300 ms normally
            // lets it end; Abort is only the fallback after a further 100 ms join.
            if (KnobThread != null)
            {
                RunKnobThread = false;
                Thread.Sleep(300);
                if (KnobThread.IsAlive)
                {
                    KnobThread.Join(100);
                    KnobThread.Abort();
                }
            }
        }

        // Function called by thread for knob handling
        private void KnobThreadLoop() // Knob Thread Loop
        {
            // Encoder loop: polls every 100 ms and turns the absolute count into relative steps
            // for the current menu. It only reads the hardware once FormLoaded is true.
            int prev = 0, curr = 0, diff_int;
            bool start = true;
            int knobkey = 0;

            Stopwatch knobkeyTimeOut;
            bool touchkeyStarted = false;

            // Create new stopwatch
            knobkeyTimeOut = new Stopwatch();
            
            while (RunKnobThread)
            {
                Thread.Sleep(100);

                if(FormLoaded == true)
                {

                int err_code = PNA4500EncoderInterface.PNA4500EncoderInterfaceClass.ReadKnob(ref curr, ref knobkey);
                // On a read error the message box is shown from this worker thread. The loop then
                // ends, and KnobConnected is cleared so the knob is treated as gone.
                if (err_code < 0)
                {
                    MessageBox.Show("VNA_KnobReadValue returns " + err_code);
                    KnobConnected = false;
                    RunKnobThread = false;
                    continue;
                }
                
                // Manage Knob Key start condition
                if(knobkey > 1)
                {
                    if (!touchkeyStarted)
                    {
                        touchkeyStarted = true;
                        knobkeyTimeOut.Restart();
                    }
                }
                // manage Knob key end condition
                else
                {
                    if(touchkeyStarted)
                    {
                        knobkeyTimeOut.Stop();

                        // A press counts only if the key was held for more than 100 ms, timed from
                        // the first down sample to the first up sample. Because of the 100 ms
                        // poll, a single-sample tap usually falls below this.
                        long d = knobkeyTimeOut.ElapsedMilliseconds;

                        if(d > 100)
                            CurrentMenu.KnobKeyFunction();

                        touchkeyStarted = false;
                    }

                }

                int diff_int_tmp = 0;
                
                // The first reading only sets the reference count, so the knob's power-on count
                // does not register as a turn.
                if (start)
                {
                    prev = curr;
                    start = false;
                }

                else
                {
                    diff_int_tmp = curr - prev;
                    // Four raw counts make one step, and integer division truncates toward zero.
                    // For example, 7 counts give 1 step and 3 counts give 0 steps.
                    diff_int_tmp = diff_int_tmp/4;
                    
                }
                // A jump of more than 16000 steps in one poll is discarded and the reference
                // resyncs, so a counter wrap or glitch does not make a huge change.
                if (diff_int_tmp > 16000 || diff_int_tmp < -16000)
                {
                    diff_int_tmp = 0;
                    prev = curr;
                }
                diff_int = diff_int_tmp;

                // The reference moves only when at least one step is sent. Turns smaller than 4
                // counts therefore add up across polls instead of being lost, but any remainder is
                // dropped once a step is sent (7 counts → 1 step, and 3 counts are lost).
                if (diff_int != 0)
                {
                    if (diff_int > 0)
                    {
                        // The step count is divided by StepKnobRatio, a double, so the menu may
                        // get a fractional increment. For example, 5 steps with a ratio of 10 give
                        // 0.5.
                        CurrentMenu.KnobFunction(IncrDirection.Up, diff_int / StepKnobRatio.UiVal);
                        prev = curr;
                    }

                    else
                    {
                        // The magnitude is passed as a positive value, and the direction carries
                        // the sign.
                        CurrentMenu.KnobFunction(IncrDirection.Down, (-1 * diff_int) / StepKnobRatio.UiVal);
                        prev = curr;
                    }
                }

                } // Manage Start Condition Thread Loop

            }
            Thread.Sleep(100);
        }
        #endregion

        #region Rotore
        private void StartRotoreThread()
        {
            if (RotoreConnected)
            {
                RotoreThread = new Thread(RotoreThreadLoop);
                RunRotoreThread = true;
                RotoreThread.Start();
            }
        }

        private void StopRotoreThread()
        {
            if (RotoreThread != null)
            {
                // Same shutdown order as the knob thread, but with a shorter 100 ms grace period
                // before Join and Abort.
                RunRotoreThread = false;
                Thread.Sleep(100);
                if (RotoreThread.IsAlive)
                {
                    RotoreThread.Join(100);
                    RotoreThread.Abort();
                }
            }
        }
        #endregion
    }
}
