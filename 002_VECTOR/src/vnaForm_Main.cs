/*
 * Declares the fields of a Windows Forms class that also implements IRemoteCmd, and its Dispose
 * override. Its constants set the fixed values the rest of the class checks against: frequency,
 * sweep and reference-level limits and defaults, display and number formats, calibration and
 * measurement bit masks, and numeric device command codes. Instance fields hold the state that the
 * other partial declarations of the class share, such as trace settings, markers, frequency
 * parameters, calibration flags, thread handles and designer controls. Dispose releases the
 * designer component container and then hands cleanup to the base Form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;



namespace VECTOR
{
    public partial class VnaForm : Form, IRemoteCmd
    {
        /// <summary>
        /// Smallest allowed span. In the megahertz units that the MinFreqVna comment implies (0.1
        /// is 100 kHz), 0.000001 is 1 Hz, which matches freqDivisor of 1e6.
        /// </summary>
        private const double MinimumSpan = 0.000001;

        /// <summary>
        /// These values match the Win32 ShowWindow command codes: hide 0, normal 1, minimized 2,
        /// maximized 3, restore 9.
        /// </summary>
        private const Int32 SW_HIDE = 0;
        private const Int32 SW_SHOWNORMAL = 1;
        private const Int32 SW_SHOWMINIMIZED = 2;
        private const Int32 SW_SHOWMAXIMIZED = 3;
        private const Int32 SW_RESTORE = 9;

        private const double StartFrequencyDefault = 1;
        private const double StopFrequencyDefault = 30;
        /// <summary>
        /// The center and span defaults are derived from start and stop: (1 + 30) / 2 = 15.5 and 30
        /// - 1 = 29.
        /// </summary>
        private const double CenterFrequencyDefault = 15.5;
        private const double FrequencySpanDefault = 29;
        private const double StartFrequencyFromFileDefault = 1;
        private const double StopFrequencyFromFileDefault = 3000;
        /// <summary>
        /// The file defaults follow the same rule: (1 + 3000) / 2 = 1500.5 and 3000 - 1 = 2999.
        /// </summary>
        private const double CenterFrequencyFileDefault = 1500.5;
        private const double FrequencySpanFromFileDefault = 2999;

        /// <summary>
        /// There are ten default division indices, one for each of the ten PointPerDiv arrays
        /// below. This count equals TRACE_FORMAT_NUMBER.
        /// </summary>
        private const int PointPerDivIdx_Unassigned_Default = 3;
        private const int PointPerDivIdx_dB_Default = 3; 
        private const int PointPerDivIdx_Smith_Default = 0;  
        private const int PointPerDivIdx_Deg_Default = 3;    
        private const int PointPerDivIdx_SWR_Default = 0;
        private const int PointPerDivIdx_Delay_Default = 0; 
        private const int PointPerDivIdx_Polar_Default = 0;
        private const int PointPerDivIdx_Lin_Default = 3;   
        private const int PointPerDivIdx_Real_Default = 3;  
        private const int PointPerDivIdx_Imm_Default = 3;   

        private const double RefLevelDefault = 0.0;
        /// <summary>
        /// A default of 5.0 is the midpoint of the 0 to 10 range that RefPositionMin and
        /// RefPositionMax allow.
        /// </summary>
        private const double RefPositionDefault = 5.0;
        private const int SweepTimeDefault = 1000;
        private const int MeasPointTimeDefault = 25;
        /// <summary>
        /// The default of 401 points lies inside the SweepPointNMin to SweepPointNMax range of 11
        /// to 16001.
        /// </summary>
        private const int SweepPointNDefault = 401;
        private const int BwFilterIdxDefault = 0;

        /// <summary>
        /// Two frequency windows are defined. The VNA limits are 0.1 to 3000 and the service limits
        /// are 0 to 4200, both in the same megahertz scale.
        /// </summary>
        private const double MinFreqVna = 0.1; //100Khz
        private const double MaxFreqVna = 3000; //3Ghz
        private const double MinFreqServ = 0.0; //0 Hz
        private const double MaxFreqServ = 4200; //4.2Ghz
        private const int SweepTimeMax = 60000; //us
        private const int SweepTimeMin = 10; //10us
        private const int SweepPointNMin = 11;
        private const int SweepPointNMax = 16001;
        /// <summary>
        /// Each display format has its own reference-level range. Degrees cover one full turn (-180
        /// to +180), and SWR starts at 0.
        /// </summary>
        private const double RefLevelDbMin = -100.0;
        private const double RefLevelDbMax = +100.0;
        private const double RefLevelDegMin = -180.0;
        private const double RefLevelDegMax = +180.0;
        private const double RefLevelSwrMin = 0.0;
        private const double RefLevelSwrMax = +200.0;
        private const double RefLevelDelayMin = -3.6e12;
        private const double RefLevelDelayMax = +3.6e12;
        private const double RefLevelLinMin = -100e3;
        private const double RefLevelLinMax = +100e3;
        private const double RefLevelRealMin = -100e3;
        private const double RefLevelRealMax = +100e3;
        private const double RefLevelImmMin = -100e3;
        private const double RefLevelImmMax = +100e3;
        private const double RefPositionMin = 0.0;
        private const double RefPositionMax = 10.0;

        /// <summary>
        /// The CAL_3TERMS_* values are sequential step identifiers (1 to 4). The CAL_*_OK values
        /// are powers of two, so completed standards can be ORed into one status word. With all
        /// four done the word is 1 | 2 | 4 | 8 = 15.
        /// </summary>
        private const int CAL_3TERMS = 1;
        private const int CAL_DONE_FACTORY = 2;
        private const  int CAL_DONE = 3;
        private const int CAL_3TERMS_OPEN = 1;
        private const int CAL_3TERMS_SHORT = 2;
        private const int CAL_3TERMS_LOAD = 3;
        private const int CAL_3TERMS_THROUGH = 4;
        private const int CAL_OPEN_OK = 1;
        private const int CAL_SHORT_OK = 2;
        private const int CAL_LOAD_OK = 4;
        private const int CAL_THROUGH_OK = 8;

        private const string STR_MARKER_ON = "ON"; 
        private const string STR_MARKER_OFF = "-";  
        private const string STR_MARKER_ON_SELECT  = "SELECTED";
        private const string STR__VNA_MODE = "VNA Mode";

        private const double freqDivisor = 1e6;

        /// <summary>
        /// Measurement status masks each occupy one separate bit (0x01 to 0x20), so several can be
        /// set and tested together in one int.
        /// </summary>
        private const int MEAS_STATUS_MASK_S11 = 0x00000001;
        private const int MEAS_STATUS_MASK_S21 = 0x00000002;
        private const int MEAS_STATUS_MASK_S22 = 0x00000004;
        private const int MEAS_STATUS_MASK_S12 = 0x00000008;
        private const int MEAS_STATUS_MASK_REF = 0x00000010;
        private const int MEAS_STATUS_MASK_MEAS = 0x00000020;

        /// <summary>
        /// This mask has the same value as MEAS_STATUS_MASK_S11. Its meaning therefore depends on
        /// which status word it is tested against.
        /// </summary>
        private const int MEAS_STATUS_MASK_CWDBG = 0x00000001;


        private const int TRACE_NUMBER = 4;
        private const int TRACE_FORMAT_NUMBER = 10;

        /// <summary>
        /// Frequencies print with five decimals and marker frequencies with four. In the megahertz
        /// scale, 1500.5 becomes "1500.50000" and "1500.5000".
        /// </summary>
        private const string FREQ_FORMAT = "###0.00000";
        private const string FREQ_FORMAT_MARKER = "##0.0000";
        /// <summary>
        /// These are three-section .NET custom formats (positive;negative;zero). 3.5 prints
        /// "+3.50", -3.5 prints "-3.50", and zero prints "+0.00". A nonzero value that rounds to
        /// zero is formatted by the third section.
        /// </summary>
        private const string AMPL_FORMAT_MARKER = "+##0.00;-##0.00;+##0.00";
        private const string AMPL_DB_FORMAT = "+##0.00;-##0.00;+##0.00";
        private const string AMPL_DEG_FORMAT = "+##0.00;-##0.00;+##0.00";
        /// <summary>
        /// In the real-part format, a value such as -0.001 rounds to zero and uses the zero
        /// section. It therefore prints "0.00" rather than a signed zero.
        /// </summary>
        private const string AMPL_CPLX_RE_FORMAT = "0.00;-0.00;0.00";
        private const string AMPL_CPLX_IM_FORMAT = "0.00";

        /// <summary>
        /// Eight markers are allowed per trace, addressed by the zero-based indices 0 to 7 below.
        /// </summary>
        private const int MARKER_PER_TRACE = 8;
        private const int MARKER_01_INDEX = 0 ;
        private const int MARKER_02_INDEX = 1;
        private const int MARKER_03_INDEX = 2;
        private const int MARKER_04_INDEX = 3;
        private const int MARKER_05_INDEX = 4;
        private const int MARKER_06_INDEX = 5;
        private const int MARKER_07_INDEX = 6;
        private const int MARKER_08_INDEX = 7;

        /// <summary>
        /// These defaults are 10 at 0 dB attenuation, a maximum attenuation of 50, and a starting
        /// output power of 0.
        /// </summary>
        private const int DEFAULT_MAX_OUTPUT_POWER_ATTENUATION = 50;
        private const int DEFAULT_MAX_OUTPUT_POWER_AT0dB = 10;
        private const int DEFAULT_OUTPUT_POWER = 0;

        /// <summary>
        /// Device status flags use bits 0 to 2, so a calibration-term flag and both overload
        /// indications can be reported in one status value.
        /// </summary>
        private const int VNA_STAUS_CAL_TERM_FLG = 0x00000001;
        private const int VNA_STAUS_OVERLOAD_R   = 0x00000002;
        private const int VNA_STAUS_OVERLOAD_M   = 0x00000004;

        /// <summary>
        /// Each numeric command code is distinct, so the device can tell requests apart by this
        /// value alone.
        /// </summary>
        private const int CMD_SWEEP_TABLE = 4;
        private const int CMD_RECV_DATA = 5;
        private const int CMD_START_CAL = 6;
        private const int CMD_RESET_FLG_CAL_TERM = 7;
        private const int CMD_SET_MEAS = 8;
        private const int CMD_SAVE_PRES_CALIB = 9;
        private const int CMD_LOAD_PRES_CALIB = 10;
        private const int CMD_GET_MIN_MEAS_TIME = 11;
        private const int CMD_SET_FREQ_AND_LEVEL = 12;
        private const int VNA_CMD_GET_CALIB_DISC_FREQ = 13;
        private const int VNA_CMD_GET_OTUPUT_LEVEL_PARAM = 14;
        private const int VNA_CMD_GET_INFO_DEV = 16;
        private const int VNA_CMD_SET_INIT_PARAMS = 20;
        private const int VNA_GET_VEM_HW = 18;
        private const int VNA_CMD_GET_HWOPTIONS = 40;
        private const int VNA_CMD_SET_HWOPTIONS = 41;

        private const int USB_PACKET_SIZE = 64;
        /// <summary>
        /// REPORT_SIZE is two USB_PACKET_SIZE packets: 2 × 64 = 128.
        /// </summary>
        private const int REPORT_SIZE     =   128;
        private const int NCHAR_SC = 32;
        private const int NCHAR_SN_01 = 16;

        private string DefaultPrintScreenDir;
        private string DefaultTraceDir;
        private string DefaultReportDir;
        private string PrintScreenDir;
        private string TraceDir;
        private string ReportDir;
        private string DefaultPresetDir;
        private string PresetDir;
        private double MinFreq;
        private double MaxFreq;
        private bool CalibrationS11Enabled;
        private bool CalibrationS21Enabled;
        private int CalStartParamS11;
        private int CalStartParamS21;
        private int CalPerformedStatus;
        /// <summary>
        /// Frequencies as unsigned integers, unlike the double frequency parameters, which use the
        /// megahertz scale.
        /// </summary>
        private uint[] CalibDiscFrequencies;
        private bool ForceSendSweepTable;

        /// <summary>
        /// These are public so that code outside the class can read the measurement buffer and its
        /// busy flags.
        /// </summary>
        public float[] GlobalMeasData;
        public bool flagGlobalMeasBusy_VnaThread;
        public bool flagGlobalMeasBusy_SaveTrace;
        private LoadingForm LoadForm;
        private bool UseHW;          //Real Mode
        private bool ServiceMode;
        private bool DebugMode;
        private bool EnableBwFunc;
        /// <summary>
        /// Readonly, so the language allows it to be assigned only in a field initializer or in a
        /// constructor of this class.
        /// </summary>
        private readonly System.Threading.Mutex MutexDebug;

        private bool ViewAssistant;

        #region PUT HERE MEMBER TO LOG I2C BATTERY DATA
        private string LogDebugFile;
        private bool DebugBatteryMode;
        private string LogDebugBatFile;
        private System.Diagnostics.Stopwatch logBatStopWatch;
        #endregion
        /// <summary>
        /// Current instrument mode. STR__VNA_MODE holds the matching label text.
        /// </summary>
        private VNAMode VnaMode;


        /// <summary>
        /// Point count and frequency bounds read from a file are kept apart from the live sweep
        /// parameters. Their defaults are the *FromFileDefault constants.
        /// </summary>
        private uint numberOfPointsFromFile;
        private double StartFrequencyFromFile;
        private double StopFrequencyFromFile;
        private double CenterFrequencyFromFile;
        private double FrequencySpanFromFile;

        private bool flagWaitLoad;
        private bool FormLoaded;


        private Option DeviceOption;
        public DeviceInfoHwClass DeviceInfoHw;

        private bool IsEnUsCulture;
        private CultureInfo curr_Culture;
        private CultureInfo curr_UICulture;

        public Int32 NewInstrumentModeId;
        public bool FlagCloseSoftware;
        private bool shutdownPC;
        private bool ExecuteClose;

        //Opzioni dell'encoder
        private bool KnobConnected;
        private Thread KnobThread;
        private bool RunKnobThread;
        private DoubleParameter StepKnobRatio;

        #region TRACE PARAMETERS
        private int TraceSelected;
        /// <summary>
        /// The five per-trace vectors below each have a matching Old* vector of the same element
        /// type.
        /// </summary>
        private TraceState[] TraceStateVector;
        private TraceMeas[] TraceMeasVector;
        private TraceFormat[] TraceFormatVector;
        private TraceDisplayMode[] TraceDisplayModeVector;
        private TraceAdvOption[] TraceAdvOptionVector;
        private bool[] IsPlotterTraceBusy;
      

        private bool UICalibMode;
        private bool HWCalibMode;

        private bool SaveOldFormat;


        /// <summary>
        /// These have the same element types as the current trace vectors above, so one set of
        /// trace settings can be held alongside another.
        /// </summary>
        private TraceState[] OldTraceStateVector;
        private TraceMeas[] OldTraceMeasVector;
        private TraceFormat[] OldTraceFormatVector;
        private TraceDisplayMode[] OldTraceDisplayModeVector;
        private TraceAdvOption[] OldTraceAdvOptionVector;



        /// <summary>
        /// There are ten division tables, one per display format, which matches
        /// TRACE_FORMAT_NUMBER.
        /// </summary>
        private double[] PointPerDiv_Unassigned;
        private double[] PointPerDiv_LogMag;
        private double[] PointPerDiv_Smith;
        private double[] PointPerDiv_Phase;
        private double[] PointPerDiv_Delay;
        private double[] PointPerDiv_Polar;
        private double[] PointPerDiv_LinMag;
        private double[] PointPerDiv_Real;
        private double[] PointPerDiv_Imm;
        private double[] PointPerDiv_SWR;
        
        private List<double[]> PointPerDivPreset;

        /// <summary>
        /// These are two-dimensional parameter arrays, each indexed along two axes.
        /// </summary>
        private IntParameter[,] PointPerDivIdx;
        private DoubleParameter[,] RefLevel;
        private DoubleParameter[,] RefPosition;
        #endregion

       #region CWDBG PARAMS BANDPASS
        private bool CwDbgFlg;
        private UshortParameter CwStopPointIdx;
    #endregion

        #region FREQ PARAMTERS
        /// <summary>
        /// Start, stop, center and span are stored as four separate parameters. By the defaults
        /// above, center is the midpoint of start and stop and span is their difference.
        /// </summary>
        private DoubleParameter StartFrequency;
        private DoubleParameter StopFrequency;
        private DoubleParameter CenterFrequency;
        private DoubleParameter FrequencySpan;



        private double[] FreqIncrStepPresets;
         private int FreqMode;
       
        private uint[] FreqTable;
      
        private IntParameter SweepTime;
        private IntParameter MeasPointTime;
        private IntParameter SweepPointN;
        /// <summary>
        /// The point count can be set directly in SweepPointN or chosen from this preset table
        /// through SweepPointNumberIdx.
        /// </summary>
        private int[] SweepPointNumberPreset;
        private IntParameter SweepPointNumberIdx;

        // BW
         private int[] FilterBwPreset;
        /// <summary>
        /// Bandwidth presets are stored both as numbers and as display strings. BwFilterIdxDefault
        /// of 0 selects the first entry.
        /// </summary>
        private string[] FilterBwPresetStr;
         private IntParameter BwFilterIdx;

        //min meas time
        private  int[] MinMeasTimeVector;
        private bool SaveDataToReferenceFlg;
        private bool ResetReferenceFlg;
        #endregion


        private bool SetIncrFlg;
        private bool ManagementPowerActive;

        private bool IsBatteryDevHandleOpened;
        private int IdBattery;

     

        private bool EnableOnScreenKeyboard;
        private OnScreenKeyboardInterface OskInterface;

        //MENU SECTION
        private Menu CurrentMenu;
        private int SelectedButton;
        private MenuList SelectedMenu;

        /// <summary>
        /// One array holds booleans and the other holds ints, so each marker slot can carry both a
        /// lock flag and a lock state value.
        /// </summary>
        private bool[] markersUsedToLock ;
        private int[] markersLockedState;

        /// <summary>
        /// Two-dimensional marker grid, exposed publicly together with CoupledMarkers.
        /// </summary>
        public Marker[,] markers;
        private int SelectedMarker;
        public IntParameter CoupledMarkers;
        private bool Mk_bandwidthActive;
        private DoubleParameter MKbandwidth;

        //Otuput and Atten
        private int OutputPowerAtAttenuation0dB;
        private int MaxOutputPowerAttenuation;
        private IntParameter OutputPowerAttenuation;
        private IntParameter OutputPower;
        private int MeasurementConfig;
        private int HwFpgaConfig;
        private int TracesStatus;
        private int ActiveMkNumber;


        #region USB STREAM
        /// <summary>
        /// Separate S11 and S21 flags and UserCalibration objects let each path be calibrated on
        /// its own.
        /// </summary>
        private bool StartCalFlagS11;
        private bool StartCalFlagS21;
        private UserCalibration UserCalS11;
        private UserCalibration UserCalS21;
        private bool SetMeasFlag;

        #endregion


        private bool RunVnaThread;
        /// <summary>
        /// Refresh interval held as an IntParameter, like the other user-settable values.
        /// </summary>
        private IntParameter UIResfreshTime;
        private Thread VnaThread;

        /// <summary>
        /// Two AlcCalibrationPoint fields of the same type are declared side by side.
        /// </summary>
        private AlcCalibrationPoint UIAlcCalibrationPoint;
        private AlcCalibrationPoint HWAlcCalibrationPoint;


       



        // WEB MISURATION TABLE SECTION
        private bool WebControlActive = false;


        //CPU MONITOR WINDOWS 7
        private bool PerfCounterOk = false;
        private System.Diagnostics.PerformanceCounter TotalCpuCounter;
        private System.Diagnostics.PerformanceCounter VNACpuCounter;
        private int CoreCount;
         /// <summary>
         /// Created by a field initializer, so the instance exists before any constructor body
         /// runs.
         /// </summary>
         private Random lev = new Random();

//PLOT WEB SECTION
        private string SettingFilePath;

        //MAX VALUE BATTERIA 

        private  double[] MedieBattValue;
        /// <summary>
        /// Averaging arrays together with the counter below.
        /// </summary>
        private  double[] MedieBattValueOld;
        private int counterMedie;

        private string NAME_CMD;
        private string NAME_RESP;
        /// <summary>
        /// ManualResetEvent: once signaled it stays signaled until reset, so every waiting thread
        /// is released.
        /// </summary>
        private ManualResetEvent evt;
        private bool RunPipeServer;
 
        private DateTime PlotBitmapTime;
        private string PlotWebPath;
        private EVRIVEX_FastPlotterControl plotterWeb;
        /// <summary>
        /// The previous plot filename is kept alongside PlotWebPath and PlotBitmapTime.
        /// </summary>
        private string PrevWebPlotFilename;
        // Dispose
        protected override void Dispose(Boolean disposing)
        {
            // Managed components are released only when disposing is true, which means an explicit
            // Dispose call. On the finalizer path (disposing false) they are left alone, and the
            // null check covers a form that created no components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Base Form cleanup always runs last, whether or not components were disposed.
            base.Dispose(disposing);
        }


        #region WINDOWS SECTION
        /// <summary>
        /// Container that owns the designer-created components. Dispose releases it before the base
        /// class cleans up.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private EVRIVEX_FastPlotterControl plotter1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblParamName;
        private System.Windows.Forms.Button btnTrace2;
        private System.Windows.Forms.Button btnTrace4;
        private System.Windows.Forms.Button btnTrace3;
        private System.Windows.Forms.Button btnTrace1;
        /// <summary>
        /// Six DualFontButton controls, btn1 to btn6, sit next to four trace buttons and the labels
        /// and pictures below.
        /// </summary>
        private VECTOR.DualFontButton btn1;
        private VECTOR.DualFontButton btn2;
        private VECTOR.DualFontButton btn3;
        private VECTOR.DualFontButton btn4;
        private VECTOR.DualFontButton btn5;
        private VECTOR.DualFontButton btn6;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label labelMM;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox txtParamEdit;
        private System.Windows.Forms.Label labelMode;
        private System.Windows.Forms.Label lblCalibration;
        private System.Windows.Forms.Label lblCpu;
        private Label label1;
        private Label lblOvl;
        private Label labelLevelBatt;
        private PictureBox pictureCharge;
        private PictureBox pictureBatt;
        private PictureBox pictureBoxKeyboard;
        private Label lblDbg;
        #endregion
    }
}
