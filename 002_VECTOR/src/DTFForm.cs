/*
 * Declares the constants and fields of a Windows Forms window that also implements IRemoteCmd. The
 * constants cover bit masks for measurement and device status words, USB command codes and a
 * 64-byte packet size, numeric display formats, default and limit values for frequency, sweep,
 * reference and distance settings, a list of cable names and a table of fractional values. The
 * fields hold per-trace settings, markers, calibration, battery, threading and path state. Because
 * the class is partial, every other part of DTFForm shares these fields and constants, so changing
 * a value here changes every place in the class that reads it. The only behaviour here is Dispose,
 * which releases the component container and then defers to the base Form.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;
using System.IO;

namespace VECTOR
{
    public partial class DTFForm : Form, IRemoteCmd
    {
        #region Local defines

        /// <summary>
        /// Each mask is a separate bit, so several can be combined in one int. For example, S11 and
        /// S21 together give 0x01 | 0x02 = 0x03, and (value &amp; MEAS_STATUS_MASK_S21) != 0 tests
        /// a single one.
        /// </summary>
        private const int MEAS_STATUS_MASK_S11 = 0x01;
        private const int MEAS_STATUS_MASK_S21 = 0x02;
        private const int MEAS_STATUS_MASK_S22 = 0x04;
        private const int MEAS_STATUS_MASK_S12 = 0x08;
        private const int MEAS_STATUS_MASK_REF = 0x10;
        private const int MEAS_STATUS_MASK_MEAS = 0x20;

        /// <summary>
        /// This mask has the same bit value as MEAS_STATUS_MASK_S11, so the two cannot be told
        /// apart within a single status word.
        /// </summary>
        private const int MEAS_STATUS_MASK_CWDBG = 0x01;

        private const int TRACE_NUMBER = 4;
        private const int TRACE_FORMAT_NUMBER = 8;

        /// <summary>
        /// Six decimals with at least one integer digit, so 15.5 formats as 15.500000. The marker
        /// variant has one fewer optional # place, but # placeholders never truncate the integer
        /// part, so both produce the same text.
        /// </summary>
        private const string FREQ_FORMAT = "###0.000000";
        private const string FREQ_FORMAT_MARKER = "##0.000000";

        /// <summary>
        /// Three sections: positive, negative and zero. Zero gets an explicit plus, so 0 gives
        /// +0.00, 3.456 gives +3.46 and -3.456 gives -3.46. The second marker format is the same
        /// with three decimals.
        /// </summary>
        private const string AMPL_FORMAT_MARKER = "+##0.00;-##0.00;+##0.00";
        private const string AMPL_FORMAT_MARKER2 = "+##0.000;-##0.000;+##0.000";

        private const string AMPL_DB_FORMAT = "+##0.00;-##0.00;+##0.00";
        private const string AMPL_DEG_FORMAT = "+##0.00;-##0.00;+##0.00";
        /// <summary>
        /// The real-part format puts no sign on positives or zero and a minus on negatives, so -0.5
        /// gives -0.50. The imaginary-part format has one section, so .NET adds the minus itself
        /// for negative values.
        /// </summary>
        private const string AMPL_CPLX_RE_FORMAT = "0.00;-0.00;0.00";
        private const string AMPL_CPLX_IM_FORMAT = "0.00";

        /// <summary>
        /// Eight markers per trace, addressed by the zero-based indices below, 0 through 7.
        /// </summary>
        private const int MARKER_PER_TRACE = 8;
        private const int MARKER_01_INDEX = 0;
        private const int MARKER_02_INDEX = 1;
        private const int MARKER_03_INDEX = 2;
        private const int MARKER_04_INDEX = 3;
        private const int MARKER_05_INDEX = 4;
        private const int MARKER_06_INDEX = 5;
        private const int MARKER_07_INDEX = 6;
        private const int MARKER_08_INDEX = 7;

        private const int DEFAULT_MAX_OUTPUT_POWER_ATTENUATION = 50;
        private const int DEFAULT_MAX_OUTPUT_POWER_AT0dB = 10;
        private const int DEFAULT_OUTPUT_POWER = 0;

        /// <summary>
        /// The three device status flags are distinct bits and can be set together. For example,
        /// 0x06 means both overload bits are set.
        /// </summary>
        private const int VNA_STAUS_CAL_TERM_FLG = 0x01;
        private const int VNA_STAUS_OVERLOAD_R = 0x02;
        private const int VNA_STAUS_OVERLOAD_M = 0x04;

        /// <summary>
        /// Range text uses two decimals with an m suffix, so 100 becomes 100.00m. Dielectric text
        /// uses three decimals with VF, so 0.66 becomes 0.660VF. The decimal separator follows the
        /// current culture.
        /// </summary>
        private const string STR__RANGE = "Range";
        private const string STR__RANGE_STEP = "Range Step";

        private const string STR__DIELECTRIC = "Dielectric";

        private const string STR__WINDOW = "Window";
        private const string STR__DTF_MODE = "Dtf Mode";

        private const string TO_STR__RANGE = "F2";
        private const string TO_STR__DIELECTRIC = "F3";

        private const string STR_FMT__RANGE = "{0}m";
        private const string STR_FMT__DIELECTRIC = "{0}VF";

        /// <summary>
        /// Button numbers for the menu parameters, where 0 means none. The values are not
        /// contiguous: no constant here has the value 4.
        /// </summary>
        private const int BUT_NB__NONE = 0;
        private const int BUT_NB__DIELECTRIC = 1;
        private const int BUT_NB__RANGE = 2;
        private const int BUT_NB__WINDOW = 3;
        private const int BUT_NB__DTF_MODE = 5;

        #region Physical constants

        /// <summary>
        /// Speed of light in vacuum in metres per second, and 1e6, the factor between hertz and
        /// megahertz.
        /// </summary>
        private const double lightSpeed = 299792458;
        private const double freqDivisor = 1e6;

        #endregion

        #region Default Values

        /// <summary>
        /// Center and span are tied to start and stop: (1 + 30) / 2 = 15.5 and 30 - 1 = 29.
        /// Changing one of these defaults without the others makes the four disagree.
        /// </summary>
        private const double StartFrequencyDefault = 1;
        private const double StopFrequencyDefault = 30;
        private const double CenterFrequencyDefault = 15.5;
        private const double FrequencySpanDefault = 29;

        /// <summary>
        /// The file defaults keep the same relation: (1 + 3000) / 2 = 1500.5 and 3000 - 1 = 2999.
        /// </summary>
        private const double StartFrequencyFromFileDefault = 1;
        private const double StopFrequencyFromFileDefault = 3000;
        private const double CenterFrequencyFileDefault = 1500.5;
        private const double FrequencySpanFromFileDefault = 2999;
        
        /// <summary>
        /// These are indices into a points-per-division preset list, not step sizes. SWR starts at
        /// index 0 and dB and degrees start at index 3.
        /// </summary>
        private const int PointPerDivIdx_dB_Default = 3;
        private const int PointPerDivIdx_Deg_Default = 3;
        private const int PointPerDivIdx_SWR_Default = 0;
        private const double RefLevelDefault = 0;
        /// <summary>
        /// The default reference position is the top of the 0 to 10 range declared below.
        /// Calibration has its own default of 5.
        /// </summary>
        private const double RefPositionDefault = 10;
        private const double RefPositionForCalibrationDefault = 5;
        private const int SweepTimeDefault = 1000;
        private const int MeasPointTimeDefault = 25;
        /// <summary>
        /// The default of 401 points lies inside the 11 to 16001 limits below.
        /// </summary>
        private const int SweepPointNDefault = 401;
        private const int BwFilterIdxDefault = 0;

        #endregion

        #region Min/Max values

        /// <summary>
        /// MaxFreq equals StopFrequencyFromFileDefault, so the file defaults span the full upper
        /// limit.
        /// </summary>
        private const double MinFreq = 0.1;
        private const double MaxFreq = 3000.0;

        private const int SweepTimeMax = 60000; //ms
        private const int SweepTimeMin = 10;

        private const int SweepPointNMin = 11;
        private const int SweepPointNMax = 16001;

        /// <summary>
        /// Reference-level limits differ per display kind: decibels, degrees (a full -180 to 180
        /// turn) and SWR.
        /// </summary>
        private const double RefLevelDbMin = -100;
        private const double RefLevelDbMax = 100;

        private const double RefLevelDegMin = -180;
        private const double RefLevelDegMax = 180;

        private const double RefLevelSwrMin = 0;
        private const double RefLevelSwrMax = 200.0;

        private const double RefPositionMin = 0;
        private const double RefPositionMax = 10.0;

        /// <summary>
        /// Allowed dielectric values are fractions strictly between 0 and 1. The default of 0.66
        /// lies inside that range.
        /// </summary>
        private const double MinDielectric = 0.001;
        private const double MaxDielectric = 0.999;
        private const double DefaultDielectric = 0.66;

        /// <summary>
        /// Range limits. The default of 100 formats as 100.00m with the strings above.
        /// </summary>
        private const double MinRange = 0.01;
        private const double MaxRange = 100000.0;
        private const double DefaultRange = 100.0;

        private const int DefaultWindow = 0;

        #endregion
        
        #region USB Comunication

        /// <summary>
        /// Packet size in bytes for the USB exchange.
        /// </summary>
        private const int USB_PACKET_SIZE = 64;

        // Host to Device commands
        private const int CMD_SWEEP_TABLE = 4;		// Setup sweeps table
        private const int CMD_RECV_DATA = 5;		// Get measured values from FIFO
        private const int CMD_START_CAL = 6;		// Start procb3 
        private const int CMD_RESET_FLG_CAL_TERM = 7;		// Enable 3 term calibration
        private const int CMD_SET_MEAS = 8;			// Setup measurement flags
        private const int CMD_SAVE_PRES_CALIB = 9;
        private const int CMD_LOAD_PRES_CALIB = 10;
        private const int CMD_GET_MIN_MEAS_TIME = 11;		// Read minimum measurement time as defined
        private const int CMD_SET_FREQ_AND_LEVEL = 12;		// set frequency and power level
        private const int VNA_CMD_GET_CALIB_DISC_FREQ = 13;
        private const int VNA_CMD_GET_OTUPUT_LEVEL_PARAM = 14;
        private const int VNA_CMD_GET_INFO_DEV = 16;        //Get Info Hw from al device
        private const int VNA_CMD_DTF_CALCULATION = 132;
        private const int VNA_CMD_SET_INIT_PARAMS = 20; //Set Frequecy and Power at Start Device

        private const int VNA_GET_VEM_HW = 18;   //Get VEM SN

        // V3.15 commands set
        private const int VNA_CMD_GET_HWOPTIONS = 40;
        private const int VNA_CMD_SET_HWOPTIONS = 41;
        

        #endregion

        #endregion

        #region Widget constants
        private const string STR_MARKER_ON = "ON";
        private const string STR_MARKER_OFF = "-";
        private const string STR_MARKER_ON_SELECT = "SELECTED";
        #endregion

        #region Window commands
        /// <summary>
        /// These values match the Win32 ShowWindow commands of the same names.
        /// </summary>
        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_RESTORE = 9;
        #endregion

        #region Frequency

        private const double MinimumSpan = 1e-6;

        #endregion

        #region Local declaration
        /// <summary>
        /// These three fields are public, so code outside the class can read the measurement buffer
        /// and the two busy flags.
        /// </summary>
        public float[] GlobalMeasData;
        public bool flagGlobalMeasBusy_VnaThread;
        public bool flagGlobalMeasBusy_SaveTrace;
        private System.ComponentModel.IContainer components;
        private EVRIVEX_FastPlotterControl plotter1;
        private System.Windows.Forms.Panel panel1;
        private Label lblParamName;
        private System.Windows.Forms.Button btnTrace2;
        private System.Windows.Forms.Button btnTrace4;
        private System.Windows.Forms.Button btnTrace3;
        private System.Windows.Forms.Button btnTrace1;
        private DualFontButton btn1;
        private DualFontButton btn2;
        private DualFontButton btn3;
        private DualFontButton btn4;
        private DualFontButton btn5;
        private DualFontButton btn6;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label labelMM;
        private System.Windows.Forms.Panel panel2;

        private System.Windows.Forms.TextBox txtParamEdit;

        private System.Windows.Forms.Label labelMode;
        private System.Windows.Forms.Label lblCalibration;
        private System.Windows.Forms.Label lblCpu;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lblService;
        private PictureBox pictureBatt;
        private PictureBox pictureCharge;
        private Label labelLevelBatt;

        private LoadingForm LoadForm;
        private System.ComponentModel.BackgroundWorker bw;

        private bool UseHW;
        private bool ServiceMode;
        private bool DebugBatteryMode;
        private string LogDebugBatFile;
        private System.Diagnostics.Stopwatch logBatStopWatch;

        private Option DeviceOption;

        public DeviceInfoHwClass DeviceInfoHw;

        private bool IsEnUsCulture;
        private CultureInfo curr_Culture;
        private CultureInfo curr_UICulture;

        private PictureBox pictureBoxKeyboard;

        public int NewInstrumentModeId;
        public bool FlagCloseSoftware;

        private bool shutdownPC;

        private bool ExecuteClose;

        #region knob
        private bool KnobConnected;
        private System.Threading.Thread KnobThread;
        private bool RunKnobThread;
        #endregion

        #region Ratio parameters 
        private DoubleParameter StepKnobRatio;
        #endregion
        
        private int PageDieletric;
        private int TotPageDieletric;
        private int NCable;

        /// <summary>
        /// Cable names kept in display order; index 0 is the custom entry.
        /// </summary>
        private string[] CABLENAME =
{ 
"CUSTOM"
  ,  "RG_8_Type_V_53.0kHz-4.170GHz"
  ,  "Ecoflex_10_53.0kHz-4.170GHz"
  ,  "Ecoflex_15_10m_53.0kHz-4.170GHz"
  ,  "LDF1-50A__FSJ1-50A_1-5/8EherS_1-5/8EherS■1-Copper_39.0MHz-1.775GHz"
  ,  "LDF4-50A_(Hel-green)_39.0MHz-1.591GHz"
  ,  "Generic_RG213_Coax_39.0MHz-2.998GHz"
  ,  "Generic_LMR400_Coax_39.0MHz-3.085GHz"
  ,  "Generic_LMR600_Coax_39.0MHz-4.020GHz"
  ,  "LDF2-50A__FSJ2-50A_3/4EherS_3/4EherS■1-Copper_39.0MHz-1.893GHz"
  ,  "Shaf_3-8super_39.0MHz-1.880GHz"
  ,  "Shaf_RG214_39.0MHz-1.652GHz"
  ,  "TOPflex_93P_39.0MHz-3.000GHz"
  ,  "Commscope_FSJ4-50B_35.0MHz-1.350GHz"
  ,  "Commscope_FSJ1-50B_1-5-8EherS_35.0MHz-1.150GHz"
  ,  "Commscope_FSJ1-50B_7-8EherS_35.0MHz-1.260GHz"
  ,  "Dielectric_EFX_FeedMaster_1-5-8_35.0MHz-420.0MHz"
  ,  "Commscope_RG393-U_35.0MHz-2.950GHz"
  ,  "Commscope_FSJ2-50B_35.0MHz-1.390GHz"
  ,  "WBC300_39.0MHz-593.0MHz"
  ,  "Andrew_RFLP400_39.0MHz-1.004GHz"
  ,  "Andrew_LDF6-50A_53.0MHz-423.0MHz"
  ,  "Andrew_LDF4-50A__Andrew_SCF12-50J_53.0MHz-879.0MHz"
  ,  "Generizc_RG59_Type_12_53.0kHz-1.235GHz"
  ,  "Generizc_RG58_Type_V_53.0kHz-3.152GHz"
  ,  "Generic_RG58_U_Type_IV_53.0kHz-2.262GHz"
  ,  "Generizc_RG6_Type_XV_53.0kHz-3.257GHz"
  ,  "UBIQUITI_FLEXJUMPER_5m_39.0MHz-420.0MHz"
  ,  "Wilson-Trapper_FlexonePro2C_39.0MHz-797.0MHz"
  ,  "Allen-ADF7-50JAL_3-8EherS_39.0MHz-1.240GHz"
  };

        /// <summary>
        /// One fraction per line. Index 0 is 1.00, and all later entries lie between 0.65 and 0.96.
        /// </summary>
        private double[] CABLEVAL =
                            {				1.00
                            , 				0.83
                            , 				0.83
                            , 				0.8165
                            , 				0.83
                            , 				0.913
                            , 				0.913
                            , 				0.913
                            , 				0.913
                            , 				0.913
                            , 				0.658
                            , 				0.65
                            , 				0.80
                            , 				0.85
                            , 				0.85
                            , 				0.8
                            , 				0.907
                            , 				0.94
                            , 				0.94
                            , 				0.85
                            , 				0.85
                            , 				0.83
                            , 				0.87
                            , 				0.66
                            , 				0.92
                            , 				0.92
                            , 				0.89
                            , 				0.94
                            , 				0.94
                            , 				0.93
                            , 				0.96
                            , 				0.86
                            , 				0.87
                            , 				0.66
                            , 				0.66
                            , 				0.822
                            , 				0.9
                            , 				0.937
                            , 				0.888
                            , 				0.84
                            , 				0.87
                            , 				0.87
                            , 				0.88
                            , 				0.88
                            , 				0.856
                            , 				0.83
                            , 				0.82
                            , 				0.83
                            , 				0.824
                            , 				0.82
                            , 				0.79
                            , 				0.80
                            , 				0.88
                            , 				0.82
                            , 				0.88
                            , 				0.81
                            , 				0.88
                            , 				0.88
                            , 				0.84
                            , 				0.83
                            , 				0.88
                            , 				0.86
                            , 				0.898
                            , 				0.79
                            , 				0.91
                            , 				0.83
                            , 				0.89
                            , 				0.89
                            , 				0.88
                            , 				0.837
                            , 				0.88
                            , 				0.66
                            , 				0.84
                            , 				0.85
                            , 				0.89
                            , 				0.92
                            , 				0.91
                            , 				0.85
                            , 				0.90
                            , 				0.66
                            , 				0.91
                            , 				0.94
                            , 				0.90
                            , 				0.93
                            , 				0.93
                            , 				0.66
                            , 				0.66
                            , 				0.86
                            };




        //Parameters

        private int TraceSelected;
        private TraceState[] TraceStateVector; //An array of the states of each trace (ON, OFF, ON SELECT)
        private TraceMeas[] TraceMeasVector; //An array of the measurement type associated to each trace
        private TraceFormat[] TraceFormatVector; //An array of the format type associated to each trace
        private TraceDisplayMode[] TraceDisplayModeVector; //An array of the display modes associated to each trace
        private TraceAdvOption[] TraceAdvOptionVector; //An array of advanced options associated to each trace

        private int[] TraceDieletricVector;

        /// <summary>
        /// UI and HW values are held as separate fields, as with UIAlcCalibrationPoint and
        /// HWAlcCalibrationPoint below.
        /// </summary>
        private bool UICalibMode;
        private bool HWCalibMode;

        /// <summary>
        /// A second set of the five per-trace arrays with the same element types, so one trace
        /// setup can be kept beside another.
        /// </summary>
        private TraceState[] OldTraceStateVector;
        private TraceMeas[] OldTraceMeasVector;
        private TraceFormat[] OldTraceFormatVector;
        private TraceDisplayMode[] OldTraceDisplayModeVector;
        private TraceAdvOption[] OldTraceAdvOptionVector;

        //widget - scale
        private double[] PointPerDiv_Unassigned;
        /// <summary>
        /// Each display format has its own array of points-per-division steps. PointPerDivPreset is
        /// a list of arrays of this same double[] type.
        /// </summary>
        private double[] PointPerDiv_LogMag;
        private double[] PointPerDiv_Smith;
        private double[] PointPerDiv_Phase;
        private double[] PointPerDiv_Delay;
        private double[] PointPerDiv_Polar;
        private double[] PointPerDiv_LinMag;
        private double[] PointPerDiv_SWR;

        private List<double[]> PointPerDivPreset;

        /// <summary>
        /// Two-dimensional, like RefLevel and RefPosition, so each entry is addressed by two
        /// indices.
        /// </summary>
        private IntParameter[,] PointPerDivIdx;

        //widget - reference level
        private DoubleParameter[,] RefLevel;
        //widget - reference position
        private DoubleParameter[,] RefPosition;

        private bool CwDbgFlg;
        private UshortParameter CwStopPointIdx;

        /// <summary>
        /// Four separate parameters. As the defaults show, center = (start + stop) / 2 and span =
        /// stop - start.
        /// </summary>
        private DoubleParameter StartFrequency;
        private DoubleParameter StopFrequency;
        private DoubleParameter CenterFrequency;
        private DoubleParameter FrequencySpan;

        private double StartFrequencyFromFile;
        private double StopFrequencyFromFile;
        private double CenterFrequencyFromFile;
        private double FrequencySpanFromFile;

        private double[] FreqIncrStepPresets;

        private int FreqMode;

        /// <summary>
        /// Entries are unsigned 32-bit integers, so each value is between 0 and 4294967295.
        /// </summary>
        private uint[] FreqTable;

        private IntParameter SweepTime;
        private IntParameter MeasPointTime;
        private IntParameter SweepPointN;
        private int[] SweepPointNumberPreset;

        private IntParameter SweepPointNumberIdx;

        /// <summary>
        /// Bandwidth presets have both a numeric and a string form. BwFilterIdx, which defaults to
        /// 0, holds a preset index.
        /// </summary>
        private int[] FilterBwPreset;
        private string[] FilterBwPresetStr;
        private IntParameter BwFilterIdx;

        private int[] MinMeasTimeVector;

        private bool SetIncrFlg;

        private bool ManagementPowerActive;

        private bool IsBatteryDevHandleOpened;

        private int IdBattery;

        private bool EnableOnScreenKeyboard;
        private OnScreenKeyboardInterface OskInterface;

        private string OperatorName;
        private string Site;

        private Menu CurrentMenu;
        private int SelectedButton;
        private int SelectedButton_Old;

        private MenuList SelectedMenu;

        /// <summary>
        /// A public two-dimensional marker array. MARKER_PER_TRACE gives eight markers per trace.
        /// </summary>
        public Marker[,] markers;
        private int SelectedMarker;

        private int OutputPowerAtAttenuation0dB;
        private int MaxOutputPowerAttenuation;
        private IntParameter OutputPowerAttenuation;
        private IntParameter OutputPower;

        private int MeasurementConfig;
        private int HwFpgaConfig;
        private int TracesStatus;

        private int ActiveMkNumber;

        /// <summary>
        /// Calibration state codes 1 to 3 are plain values, not bits.
        /// </summary>
        private const int CAL_3TERMS = 1;
        private const int CAL_DONE_FACTORY = 2;
        private const int CAL_DONE = 3;

        private bool StartCalFlagS11;

        private bool StartCalFlagS21;

        /// <summary>
        /// The standard codes 1 to 4 are sequential values. The *_OK constants are bits, so all
        /// four standards done together give 0x01 | 0x02 | 0x04 | 0x08 = 0x0F.
        /// </summary>
        private const int CAL_3TERMS_OPEN = 1;
        private const int CAL_3TERMS_SHORT = 2;
        private const int CAL_3TERMS_LOAD = 3;
        private const int CAL_3TERMS_THROUGH = 4;

        private const int CAL_OPEN_OK = 0x01;
        private const int CAL_SHORT_OK = 0x02;
        private const int CAL_LOAD_OK = 0x04;
        private const int CAL_THROUGH_OK = 0x08;

        private UserCalibration UserCalS11;
        private UserCalibration UserCalS21;

        private bool SetMeasFlag;

        private bool SaveDataToReferenceFlg;
        private bool ResetReferenceFlg;

        private bool RunVnaThread;
        private IntParameter UIResfreshTime;
        private System.Threading.Thread VnaThread;

        private bool EnableDTFcalibration;
        private bool EnableDTFalgorithm;

        private bool ViewAssistant;

        private bool FormLoaded;

        //Dtf RangeIncrStepPresets

        private double[] RangeIncrStepPresets;
        private DoubleParameter Dielectric;

        private DoubleParameter RangeFromFile;

        private DoubleParameter Range;

        private IntParameter Window;

        private DTFMode DtfMode;

        //[global variables]
        private double meterResolution;
        private double meterResolutionFromFile;
        private uint numberOfPointsFromFile;
        private int dtfWindowLen;
        private int dtfModeLen;
        private double[] dtfMag;

        private bool singleShotFlag;

        private bool PerfCounterOk;

        private PerformanceCounter TotalCpuCounter;
        private PerformanceCounter VNACpuCounter;

        private int CoreCount;

        private double[] MedieBattValue;
        private double[] MedieBattValueOld;
        private int counterMedie;

        #region Path for settings files 
        /// <summary>
        /// Each Default*Dir field has a matching field for the current directory.
        /// </summary>
        private string SettingFilePath;

        private string DefaultPrintScreenDir;
        private string DefaultTraceDir;
        private string DefaultReportDir;

        private string PrintScreenDir;
        private string TraceDir;
        private string ReportDir;
        private string DefaultPresetDir;
        #endregion

        private bool CalibrationS11Enabled;
        private bool CalibrationS21Enabled;

        private int CalStartParamS11;
        private int CalStartParamS21;

        private int CalPerformedStatus;

        /// <summary>
        /// This field has no access modifier, so it is private like the other fields.
        /// </summary>
        uint[] CalibDiscFrequencies;
        private bool ForceSendSweepTable;

        private AlcCalibrationPoint UIAlcCalibrationPoint;
        private AlcCalibrationPoint HWAlcCalibrationPoint;

        private const int NCHAR_SN_01 = 16;

        #endregion

        #region Destruction

        /// <summary>
        /// Standard dispose pattern: the component container is released only when disposing is
        /// true, so the finalizer path never touches other managed objects. base.Dispose runs in
        /// every case, including when components is null.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

    }
}
