/*
 * Drives the radiation-pattern form of the instrument. Frequency, sweep and power settings are
 * held as parameter objects that have a UiVal and an HwVal, and the constructor builds them
 * together with default save folders named after the device info. Two worker threads do the live
 * work. The knob thread turns encoder readings into menu steps. The VNA thread resends the sweep
 * table whenever any UiVal differs from its HwVal, then reads sweep data into the plot and into
 * GlobalMeasData, runs the CP countdown and refreshes the UI through delegates that marshal onto
 * the control's thread. Settings load reads the ARP section of an XML file, and on failure it
 * either saves current values and reloads once or shows an error.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Numerics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace VECTOR
{
    public partial class RadPattern : Form, IRemoteCmd
    {
        #region Priv Var

        /// <summary>
        /// These defaults are built in the constructor as Personal
        /// folder\Company\NameProduct\Saves\&lt;kind&gt;. The working folders below start out equal
        /// to them and are replaced by the folders stored in the settings file.
        /// </summary>
        private string DefaultPrintScreenDir = "";
        private string DefaultTraceDir = "";
        private string DefaultReportDir = "";
        private string DefaultAntennaDir = "";

        private string PrintScreenDir = "";
        private string TraceDir = "";
        private string ReportDir = "";
        private string DefaultPresetDir = "";


        /// <summary>
        /// Frequency limits in the same units as FreqIncrStepPresets, where 1.0 is 1 MHz, so the
        /// range is 0.1 MHz to 550 MHz. The constructor uses them to bound Start, Stop and Center,
        /// and sets the span's upper bound to MaxFreq - MinFreq (549.9).
        /// </summary>
        private double MinFreq = 0.1;
        private double MaxFreq = 550;


        private bool CalibrationS11Enabled = true;
        private bool CalibrationS21Enabled = true;



        private UInt32[] CalibDiscFrequencies = new UInt32[0];
        private AlcCalibrationPoint UIAlcCalibrationPoint = new AlcCalibrationPoint();
        private AlcCalibrationPoint HWAlcCalibrationPoint = new AlcCalibrationPoint();

        private bool UseHW = true;
        private readonly Mutex MutexDebug = new Mutex();
        private Option DeviceOption = new Option();

        public DeviceInfoHwClass DeviceInfoHw = new DeviceInfoHwClass();
        public int NewInstrumentModeId = (int)InstrumentModeEnum.VNA;



        //VectorPanorama Configuration
        private DoubleParameter StepKnobRatio = new DoubleParameter(10, 0, 1, 100, 1, 1, 1);


        /// <summary>
        /// Loaded from SETUP/AUTOTARINITIAL in settings load.
        /// </summary>
        private bool EnableAutoTaraturaIniziale = true;


        //Plot Config
        private double[] PointPerDiv_Unassigned = new double[] { 1, 2, 5, 10, 20 };
        private double[] PointPerDiv_LogMag = new double[] { 1, 2, 5, 10, 20 };


        /// <summary>
        /// Loaded from TRACE/SCALEIDX in settings load.
        /// </summary>
        private IntParameter PointPerDivIdx = new IntParameter(3, 3, 1, 4, 0, 1, 1);
        private DoubleParameter RefLevel = new DoubleParameter(-40.0, -40.0, 10.0, 100.0, -200.0, 10.0, 0.1);
        private DoubleParameter RefPosition = new DoubleParameter(8.0, 8.0, 1.0, 10.0, 0.0, 1.0, 1.0);
        
        /// <summary>
        /// CP countdown timer. Each VNA pass compares its elapsed milliseconds with
        /// CP_TimeList[CP_Time.UiVal] * SweepTimeDefault. On reaching that threshold it is stopped
        /// and reset, and a CP save is started. The countdown label also subtracts its elapsed time
        /// on every pass.
        /// </summary>
        private Stopwatch TimerCP = new Stopwatch();


        private int GlobalDeltaSpan = 50;


        private IntParameter FreqValue728dll = new IntParameter(728000000, 0, 1, 1000000000, 100000000, 1, 1);
        private DoubleParameter OffsetLevdll = new DoubleParameter(0.0, 0.0, 0.1, 200.0, -200.0, 0.1, 0.1);


        //Frequency Settings
        private double[] FreqIncrStepPresets = new double[] {
            0.000001, //1Hz
            0.000002, //2Hz
            0.000005, //5Hz
            0.00001,  //10Hz
            0.00002,  //20Hz
            0.00005,  //50Hz
            0.0001,   //100Hz
            0.0002,   //200Hz
            0.0005,   //500Hz
            0.001,    //1kHz
            0.002,    //2kHz
            0.005,    //5kHz
            0.01,     //10kHz
            0.0125,   //12.5kHz
            0.02,     //20kHz
            0.05,     //50kHz
            0.1,      //100kHz


            0.2,      //200kHz
            0.5,      //500kHz
            1.0,      //1MHz
            2.0,      //2MHz
            5.0,      //5MHz



            10.0,     //10MHz
            20.0,     //20MHz
            50.0,     //50MHz
            100.0,    //100MHz
            200.0,     //200MHz
            500.0,    //500MHz
            1000.0    //1GHz
        };

        /// <summary>
        /// Uses the same MHz units as FreqIncrStepPresets (1.0 = 1 MHz) but covers only 10 Hz to 1
        /// MHz.
        /// </summary>
        private double[] FreqStepIncrStepPresets = new double[]
        {
            0.00001,  //10Hz
            0.00002,  //20Hz
            0.00005,  //50Hz
            0.0001,   //100Hz
            0.0002,   //200Hz
            0.0005,   //500Hz
            0.001,    //1kHz
            0.002,    //2kHz
            0.005,    //5kHz
            0.01,     //10kHz
            0.02,     //20kHz
            0.05,     //50kHz
            0.1,      //100kHz
            0.2,      //200kHz
            0.5,      //500kHz
            1.0,      //1MHz
        };

        private bool StartSaveTab = true;

        #region Markers

        private bool[] markersUsedToLock = new bool[] { false };
        private int[] markersLockedState = new int[] { 0 };

        /// <summary>
        /// Eight marker slots. Settings load fills indices 0 to 7 from the keys MK0 to MK7, so the
        /// key loop and this length must match.
        /// </summary>
        public Marker[] markers = new Marker[8];
        private int SelectedMarker = 1;

        public IntParameter CoupledMarkers = new IntParameter(0, 0, 1, 1, 0, 1, 1);

        

        private DoubleParameter MKbandwidth = new DoubleParameter(-3, 0.0, 1.0, 100.0, -100.0, 1.0, 1.0);

        #endregion

        #region Sweep Settings

        //Number of points
        private int[] SweepPointNumberPreset = new int[] { 201, 401, 801, 1001 };

        //Filter Bandwidth
        private int[] FilterBwPreset = new int[]
        {
            100,    //100Hz
            200,    //200Hz
            300,    //300Hz
            500,    //500Hz
            700,    //700Hz
            1000,   //1kHz
            1500,   //1.5kHz
            2000,   //2kHz
            3000,   //3kHz
            5000,   //5kHz
            7000,   //7kHz
            10000,  //10kHz
            20000,  //20kHz
            25000,  //25kHz
            50000,  //50kHz
            75000,  //75kHz
            100000, //100kHz
            150000  //150kHz
        };

        /// <summary>
        /// Display labels that run parallel to FilterBwPreset. Both tables have 18 entries and
        /// share an index, so an entry added to one must be added to the other at the same
        /// position.
        /// </summary>
        private string[] FilterBwPresetStr = new string[]
        {
            "100Hz",   
            "200Hz",   
            "300Hz",   
            "500Hz",   
            "700Hz",   
            "1kHz",    
            "1.5kHz",  
            "2kHz",    
            "3kHz",    
            "5kHz",    
            "7kHz",    
            "10kHz",   
            "20kHz",   
            "25kHz",   
            "50kHz",   
            "75kHz",   
            "100kHz",  
            "150kHz"   
        };

        /// <summary>
        /// Index into FilterBwPreset and FilterBwPresetStr. The constructor uses its MinVal and
        /// MaxVal as table indices to get FilterBw's limits, so its range must stay within 0 to 17.
        /// </summary>
        private IntParameter BwFilterIdx = new IntParameter(0, 0, 1, 17, 0, 1, 1);

        /// <summary>
        /// Passed to FilterBw as its increment-step table.
        /// </summary>
        private double[] FilterBwIncrStepPresets = new double[] {
            0.000001, //1Hz
            0.000002, //2Hz
            0.000005, //5Hz
            0.00001,  //10Hz
            0.00002,  //20Hz
            0.00005,  //50Hz
            0.0001,   //100Hz
            0.0002,   //200Hz
            0.0005,   //500Hz
            0.001,    //1kHz
            0.002,    //2kHz
            0.005,    //5kHz
            0.01,     //10kHz
            0.0125,   //12.5kHz
            0.02,     //20kHz
            0.05,     //50kHz
            0.1,      //100kHz
            0.2,      //200kHz
            0.5,      //500kHz
            1.0,      //1MHz
            2.0,      //2MHz
            5.0,      //5MHz
            10.0,     //10MHz
            20.0,     //20MHz
            50.0,     //50MHz
            100.0,    //100MHz
            200.0,     //200MHz
            500.0,    //500MHz
            1000.0    //1GHz
        };

        #endregion

        /// <summary>
        /// Empty until GetMinMeasTime allocates one entry per filter-bandwidth preset. Entries
        /// whose hardware query fails keep the default 0.
        /// </summary>
        private int[] MinMeasTimeVector = new int[] { };

        #endregion Priv Var

        int IdBattery = -1;

        private OnScreenKeyboardInterface OskInterface = new OnScreenKeyboardInterface();
        /// <summary>
        /// Settings load derives this from the power setting as OutputPowerAtAttenuation0dB -
        /// OutputPower.UiVal. If that constant were 10 and OutputPower 0, the attenuation would be
        /// 10. It is one of the values whose change triggers a sweep-table resend.
        /// </summary>
        private IntParameter OutputPowerAttenuation = new IntParameter(0, -50, 1, 50, 0, 10, 1);
        private IntParameter OutputPower = new IntParameter(0, -50, 1, 10, -40, 10, 1);
        private int WinType = 4;
        /// <summary>
        /// Index into CPcolorList, which has 8 colors at indices 0 to 7. It is loaded from
        /// SETUP/CPCOLOR.
        /// </summary>
        private IntParameter CPColor = new IntParameter(0, 0, 1, 7, 0, 1, 1);
        private Color[] CPcolorList = new Color[]
        {
            Color.Orange,
            Color.Lime,
            Color.Cyan,
            Color.Magenta,
            Color.Silver,
            Color.SteelBlue,
            Color.Salmon,
            Color.White
        };
        /// <summary>
        /// Loaded from SETUP/CPSTEPDEG.
        /// </summary>
        private IntParameter CP_StepDeg = new IntParameter(15, 15, 1, 360, 0, 15, 1);
        /// <summary>
        /// Loaded from SETUP/CPDEG. Settings load copies it into plotRad.CurrentDeg and into the
        /// BtnH2 label.
        /// </summary>
        private IntParameter CP_Deg = new IntParameter(0, 0, 1, 360, 0, 360, 1);
        public List<TetraInfo> BufferTetraScan = new List<TetraInfo>();
        /// <summary>
        /// Loaded from SETUP/CPTYPE by casting the stored integer to Lev_Mode.
        /// </summary>
        private Lev_Mode Lev_ModeType = Lev_Mode.AVG8;
        /// <summary>
        /// Index into CP_TimeList (7 entries, so 0 to 6). Index 3 selects 5: the label counts down
        /// from 5 s, and the CP timer fires after 5 * SweepTimeDefault ms.
        /// </summary>
        private IntParameter CP_Time = new IntParameter(0, 0, 1, 6, 0, 1, 1);
        private int[] CP_TimeList = new int[] { 0, 1, 2, 5, 10, 30, 60 };
        /// <summary>
        /// The VNA loop sleeps this many milliseconds at the end of every pass, including passes
        /// skipped while flagWaitLoad is set. It is loaded from SETUP/REFRESHTIME.
        /// </summary>
        private IntParameter UIResfreshTime = new IntParameter(1, 1, 1, 10000, 1, 100, 1);
        private UserCalibration UserCalS21 = new UserCalibration();
        private List<PowerMeasureStruct> MeasureList = new List<PowerMeasureStruct>();
        /// <summary>
        /// Loaded from SETUP/OFFSETFREQ.
        /// </summary>
        private IntParameter OffsetHzFreq = new IntParameter(0, 0, 1, 100, 0, 1, 1);
        /// <summary>
        /// Loaded from SETUP/ANTENNAGAIN.
        /// </summary>
        private DoubleParameter AntennaGain = new DoubleParameter(0.0, 0.0, 1.0, 1000.0, -1000.0, 1.0, 1.0);
        private bool PerfCounterOk = true;
        private double[] MedieBattValue = new double[5];
        private double[] MedieBattValueOld = new double[5];

        #region Init

        public RadPattern()
        {
            InitializeComponent();

            // Must run before the folder strings below, because they embed DeviceInfoHw.Company
            // and NameProduct.
            CmdGetDeviceInfoHw(ref DeviceInfoHw);

            // All frequency parameters share the FreqIncrStepPresets step table and the
            // MinFreq/MaxFreq bounds. Only the span differs: its minimum is MinimumSpan and its
            // maximum is the full width MaxFreq - MinFreq.
            StartFrequency = new DoubleParameter(1.0, 0.0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
            StopFrequency = new DoubleParameter(StopFrequencyDefault, 0.0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
            CenterFrequency = new DoubleParameter(CenterFrequencyDefault, 0.0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
            FrequencySpan = new DoubleParameter(FrequencySpanDefault, 0.0, 0.1, MaxFreq - MinFreq, MinimumSpan, FreqIncrStepPresets);
            CenterFrequency = new DoubleParameter(CenterFrequencyDefault, 0.0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
            // The initial value is the preset at BwFilterIdx.UiVal. The limits are the presets at
            // BwFilterIdx.MaxVal and MinVal, so the bandwidth can only range over the table's
            // ends.
            FilterBw = new DoubleParameter(FilterBwPreset[BwFilterIdx.UiVal],
                                        0.0,
                                        1.0,
                                        FilterBwPreset[BwFilterIdx.MaxVal],
                                        FilterBwPreset[BwFilterIdx.MinVal], FilterBwIncrStepPresets);

            SweepTime = new IntParameter(SweepTimeDefault, SweepTimeDefault, 1, SweepTimeMax, 10, 100, 1);
            MeasPointTime = new IntParameter(25, 25, 10, 10000000, 1, MaxTimeStepMs, 1);

            //Sweep Points Initialization
            SweepPointN = new IntParameter(SweepPointNDefault, 0, 1, 1001, 1, 1, 1);
            // Kept separate from SweepPointN, with an upper bound of 10000 instead of 1001.
            ScanPointN = new IntParameter(SweepPointNDefault, 0, 1, 10000, 1, 1, 1);

            // Index into SweepPointNumberPreset; its upper bound Length - 1 is 3 for the four
            // presets.
            SweepPointNumberIdx = new IntParameter(1, 0, 1, SweepPointNumberPreset.Length - 1, 0, 1, 1);
            CwStopPointIdx = new UshortParameter((ushort)DEFAULT_MAX_OUTPUT_POWER_ATTENUATION, 0, 1, (ushort)SweepTimeDefault, 0, 100, 1);
            
            // For example this gives Personal\Company\NameProduct\Saves\Printscreen, with the
            // company and product names taken from DeviceInfoHw.
            DefaultPrintScreenDir = string.Format("{0}\\{1}\\{2}\\Saves\\Printscreen",
                Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultTraceDir = string.Format("{0}\\{1}\\{2}\\Saves\\Trace",
                Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultReportDir = string.Format("{0}\\{1}\\{2}\\Saves\\Report",
                Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);

            // The working folders start at the defaults. SwSettingsLoad overwrites them with
            // PRINTSCREENDIR, TRACEDIR and REPORTDIR.
            PrintScreenDir = DefaultPrintScreenDir;
            TraceDir = DefaultTraceDir;
            ReportDir = DefaultReportDir;

            DefaultPresetDir = string.Format("{0}\\{1}\\{2}\\Presets",
                Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultAntennaDir = string.Format("{0}\\{1}\\{2}\\Corrections",
                Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);

            LoadLogo();
        }
        #endregion

        #region Thread Knob
        /// <summary>
        /// The thread is created only when KnobConnected is set. RunKnobThread is set before Start
        /// so the loop condition holds on its first check.
        /// </summary>
        private void StartKnobThread()
        {
            if (KnobConnected)
            {
                KnobThread = new System.Threading.Thread(KnobThreadLoop);
                RunKnobThread = true;
                KnobThread.Start();
            }
        }

        /// <summary>
        /// Clears the loop flag and allows 300 ms for the loop to see it. If the thread is still
        /// alive, it waits up to another 100 ms and then aborts it.
        /// </summary>
        private void StopKnobThread()
        {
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

        /// <summary>
        /// Each pass reads the encoder's cumulative position (TurnDir) and speed. sum holds the
        /// position last acted on, so each step reports the movement since then, scaled down by 4.
        /// The first read only records a baseline. Speed above 1 is timed separately and turned
        /// into a key event when it ends.
        /// </summary>
        private void KnobThreadLoop()
        {
            Int32 sum = 0;
            Int32 TurnDir = 0;
            Int32 TurnSpeed = 0;
            bool start = true;

            Stopwatch sw = new Stopwatch();
            bool swStart = false;

            while (RunKnobThread)
            {
                // Blocks until the form has loaded, so CurrentMenu is not used before then.
                while (!FormLoaded)
                {
                    Thread.Sleep(100);
                }
                int knobRes = 0;
                knobRes = PNA4500EncoderInterface.PNA4500EncoderInterfaceClass.ReadKnob(ref TurnDir,ref TurnSpeed);
                // A negative read result shows the code in a message box, marks the knob
                // disconnected and clears the loop flag, so the loop exits after this pass.
                if (knobRes < 0)
                {
                    MessageBox.Show(string.Format("VNA_KnobReadValue returns {0}", knobRes));
                    KnobConnected = false;
                    RunKnobThread = false;
                }
                else
                {
                    // A stretch with TurnSpeed above 1 starts the stopwatch once. When the speed
                    // drops back to 1 or below, the stretch is reported as one KnobKeyFunction
                    // only if it lasted more than 100 ms; shorter stretches are dropped.
                    if (TurnSpeed > 1)
                    {
                        if (!swStart)
                        {
                            swStart = true;
                            sw.Restart();
                        }
                    }
                    else
                    {
                        if (swStart)
                        {   
                            sw.Stop();
                            var et = sw.ElapsedMilliseconds;
                            if (et > 100)
                            {
                                CurrentMenu.KnobKeyFunction();
                            }
                            swStart = false;
                        }
                    }

                    int delta = 0;
                    if (start)
                    {
                        sum = TurnDir;
                        start = false;
                    }
                    else
                    {
                        // Integer division truncates toward zero. A move of fewer than 4 counts
                        // gives delta 0 and leaves sum unchanged, so small moves add up until they
                        // reach 4. For example, sum 100 and TurnDir 110 give delta 2; sum then
                        // jumps to 110, so the 2 leftover counts are discarded.
                        delta = TurnDir - sum;
                        delta = delta / 4;
                    }
                    // A jump of more than 16000 steps in one read is treated as a discontinuity.
                    // No menu action is taken, and the baseline is moved to the new position.
                    if (delta > 16000 || delta < -16000)
                    {
                        delta = 0;
                        sum = TurnDir;
                    }

                    if (delta != 0)
                    {
                        if (delta > 0)
                        {
                            // The int delta divided by the double ratio gives a fractional step.
                            // For example, delta 5 with a ratio of 10 passes 0.5.
                            CurrentMenu.KnobFunction(IncrDirection.Up, delta / this.StepKnobRatio.UiVal);
                            sum = TurnDir;
                        }
                        else
                        {
                            CurrentMenu.KnobFunction(IncrDirection.Down, (-1 * delta) / this.StepKnobRatio.UiVal);
                            sum = TurnDir;
                        }

                    }
                }
            }
            Thread.Sleep(100);
        }
        #endregion

        #region Thread VNA

        /// <summary>
        /// True when any setting differs from the value last sent to the hardware, or when
        /// ForceSendSweepTable requests a resend. This list and the copies in UpdateHwVariables
        /// must name the same fields. A field missing from the copy would resend on every pass; a
        /// field missing from the check would never trigger a send.
        /// </summary>
        private bool CheckHwVariables()
        {
            return StartFrequency.HwVal != StartFrequency.UiVal ||
                   StopFrequency.HwVal != StopFrequency.UiVal ||
                   CenterFrequency.HwVal != CenterFrequency.UiVal ||
                   FrequencySpan.HwVal != FrequencySpan.UiVal ||
                   CwStopPointIdx.HwVal != CwStopPointIdx.UiVal ||
                   SweepPointN.HwVal != SweepPointN.UiVal ||
                   BwFilterIdx.HwVal != BwFilterIdx.UiVal ||
                   FilterBw.HwVal != FilterBw.UiVal ||
                   MeasPointTime.HwVal != MeasPointTime.UiVal ||
                   SweepTime.HwVal != SweepTime.UiVal ||
                   OutputPowerAttenuation.HwVal != OutputPowerAttenuation.UiVal ||
                   HWCalibMode != UICalibMode ||
                   HwFpgaConfigHW != HwFpgaConfigUI ||
                   ForceSendSweepTable;
        }

        /// <summary>
        /// Marks every setting as sent by copying UiVal into HwVal and clearing
        /// ForceSendSweepTable, so CheckHwVariables returns false until the UI changes something
        /// again.
        /// </summary>
        private void UpdateHwVariables()
        {
            StartFrequency.HwVal = StartFrequency.UiVal;
            StopFrequency.HwVal = StopFrequency.UiVal;
            CenterFrequency.HwVal = CenterFrequency.UiVal;
            FrequencySpan.HwVal = FrequencySpan.UiVal;
            CwStopPointIdx.HwVal = CwStopPointIdx.UiVal;
            SweepPointN.HwVal = SweepPointN.UiVal;
            BwFilterIdx.HwVal = BwFilterIdx.UiVal;
            FilterBw.HwVal = FilterBw.UiVal;
            MeasPointTime.HwVal = MeasPointTime.UiVal;
            SweepTime.HwVal = SweepTime.UiVal;
            OutputPowerAttenuation.HwVal = OutputPowerAttenuation.UiVal;
            HWCalibMode = UICalibMode;
            HwFpgaConfigHW = HwFpgaConfigUI;
            ForceSendSweepTable = false;
        }

        /// <summary>
        /// Queries the hardware once per filter-bandwidth preset index. Only successful queries
        /// (result 0) store a time; failed ones leave 0 in the vector.
        /// </summary>
        private void GetMinMeasTime()
        {
            MinMeasTimeVector = new int[FilterBwPreset.Length];
            for (int idx = 0; idx < FilterBwPreset.Length; idx++)
            {
                UInt32 minTime = 0;
                if (CmdGetMinMeasTime(idx, out minTime) == 0)
                {
                    MinMeasTimeVector[idx] = (int)minTime;
                }
            }
        }

        /// <summary>
        /// Unlike the knob thread there is no connection check, so the thread always starts.
        /// </summary>
        private void StartVnaThread()
        {
            VnaThread = new System.Threading.Thread(VnaThreadLoop);
            RunVnaThread = true;
            VnaThread.Start();
        }

        /// <summary>
        /// Same shutdown pattern as the knob thread, but with a 500 ms grace period before the
        /// bounded join and abort.
        /// </summary>
        private void StopVnaThread()
        {
            if (VnaThread != null)
            {
                RunVnaThread = false;
                Thread.Sleep(500);
                if (VnaThread.IsAlive)
                {
                    VnaThread.Join(100);
                    VnaThread.Abort();
                }
            }
        }
        /// <summary>
        /// Every pass first applies any pending option write. Unless flagWaitLoad is set, it then
        /// syncs settings to the hardware, reads sweep data, updates traces, markers, calibration
        /// status and the CP timer, and refreshes the plots. Exceptions are logged and the loop
        /// continues. The frequency table and calibration frequencies are fetched once before the
        /// loop starts.
        /// </summary>
        private void VnaThreadLoop()
        {
            Int32 pointIdx = 0;
            int result = 0;
            int status = 0;
            int cursorIdx = 0;

            float[] readData = new float[] { };

            FreqTable = GenerateFreqTable();
            CmdGetCalibDiscFreq();
            while (RunVnaThread)
            {
                try
                {
                    #region Update Stored Options
                    // A positive StartWriteOption requests an option write. The options are read
                    // back into DeviceInfoHw only if both the write and the read return 0. The
                    // request is cleared either way, so a failed write is not retried.
                    if (DeviceOption.StartWriteOption > 0)
                    {
                        Byte optByte1 = 1;
                        Byte optByte2 = 0;
                        int cmdres = CmdSetHwOptions(DeviceOption.NewOption1, DeviceOption.NewOption2);
                        if (cmdres == 0)
                        {
                            cmdres = CmdGetHwOptions(ref optByte1, ref optByte2);
                            if (cmdres == 0)
                            {
                                DeviceInfoHw.option1 = optByte1;
                                DeviceInfoHw.option2 = optByte2;
                            }
                        }
                        DeviceOption.NewOption1 = 0;
                        DeviceOption.NewOption2 = 0;
                        DeviceOption.StartWriteOption = 0;
                    }
                    #endregion

                    // While flagWaitLoad is set, no hardware command or UI refresh runs; the pass
                    // only sleeps.
                    if (!flagWaitLoad)
                    {
                        // This must come before UpdateHwVariables, which makes every HwVal equal
                        // its UiVal. Run afterwards, the comparison would never see the change and
                        // the table sent below would be stale.
                        if (StartFrequency.HwVal != StartFrequency.UiVal ||
                            StopFrequency.HwVal != StopFrequency.UiVal ||
                            SweepPointN.UiVal != SweepPointN.HwVal ||
                            HWCalibMode != UICalibMode
                            )
                        {
                            WriteDebug("New Freq Table");
                            FreqTable = GenerateFreqTable();
                        }

                        if (CheckHwVariables())
                        {
                            // Calibration status is recomputed only when the frequency grid
                            // changes (start, stop or point count). Like the table rebuild, it
                            // relies on comparing HwVal and UiVal before they are synced.
                            if (StartFrequency.HwVal != StartFrequency.UiVal ||
                                StopFrequency.HwVal != StopFrequency.UiVal ||
                                SweepPointN.HwVal != SweepPointN.UiVal)
                            {
                                UpdateCalStatus(StartFrequency.UiVal, StopFrequency.UiVal, SweepPointN.UiVal);
                                plotterARP.ReplotCalStatus = true;
                            }

                            WriteDebug("Send SweepTable");
                            UpdateHwVariables();
                            // Sent after the copy, so a setting changed during the send still
                            // differs on the next pass and is sent again.
                            CmdSendSweepTable(FreqTable);
                        }
                        if (!UICalibMode)
                        {
                            // Runs only outside calibration mode and may update FreqTable in place
                            // through the ref.
                            CheckFreqTablePoints(ref FreqTable);
                        }
                        #region Start Calibration
                        // One-shot request: the flag is cleared right after the calibration
                        // command is sent.
                        if (StartCalFlagS21)
                        {
                            WriteDebug("CmdStartCalib");
                            CmdStartCalib(ref CalStartParamS21);
                            StartCalFlagS21 = false;
                        }
                        #endregion
                        result = 0;
                        // Fills status, the cursor position, the number of available points and
                        // the raw buffer. A negative result skips trace handling, but markers,
                        // status bits and the CP timer are still processed on this pass.
                        result = CmdReadSweepData(ref status, ref cursorIdx, ref pointIdx, ref readData);
                        if (result >= 0)
                        {
                            if (pointIdx > 0)
                            {
                                SetTraceCursor(cursorIdx);
                                Int32 _start = 0;
                                // With two floats per point, float offset 2 * N is point N, the
                                // start of the block that SetTraceCursor labels S21. For N = 201
                                // the loop reads floats 402 to 803.
                                _start = 2 * FreqTable.Length;
                                uint pi = (uint) _start;
                                uint pi_bk = (uint) _start;
                                try
                                {
                                    if (TraceFormatVector == TraceFormat.LogMag)
                                    {
                                        //busy barrier
                                        flagGlobalMeasBusy_VnaThread = true;
                                        // GlobalMeasData is replaced only while the save-trace
                                        // side is not busy. Otherwise the previous buffer is left
                                        // untouched for the saver, and only the plot is updated.
                                        // flagGlobalMeasBusy_VnaThread marks the window during
                                        // which this side writes.
                                        Boolean Disable_force_save = false;
                                        if (!flagGlobalMeasBusy_SaveTrace)
                                        {
                                            GlobalMeasData = new float[FreqTable.Length * 2];
                                            Disable_force_save = true;
                                        }
                                        for (int index = 0; index < FreqTable.Length; index++)
                                        {
                                            if (Disable_force_save)
                                            {
                                                // Both floats of each pair are stored, while the
                                                // plot below uses only the first. pi and pi_bk start
                                                // equal and advance by 2 together.
                                                GlobalMeasData[index * 2] = readData[pi_bk];
                                                GlobalMeasData[index * 2 + 1] = readData[pi_bk + 1];
                                                pi_bk += 2;
                                            }
                                            plotterARP.YdataList[0][index].Real = ToLogMag(readData[pi]);
                                            pi += 2;
                                        }
                                        flagGlobalMeasBusy_VnaThread = false;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string LogMessage = "Vna Loop exc: " + ex.Message;
                                    WriteDebug(LogMessage);
                                }
                            }
                        }

                        SetMksInMainLoop();
                        #region Sweep Count

                        // Bit 0 of status ends calibration mode: the bit is acknowledged, the
                        // label is hidden and UICalibMode is cleared. Because HWCalibMode still
                        // holds the old value, the next pass rebuilds and resends the sweep table.
                        if ((status & 1) == 1)
                        {
                            CmdResetStatus(1);
                            SetLblVisibleCb(lblCalibration, false);
                            UICalibMode = false;
                        }
                        #endregion

                        // The countdown label is refreshed on every pass, even while TimerCP is
                        // stopped.
                        UpbatelblTimerDelegate(TimerCP.Elapsed);
                        // The threshold is the selected CP_TimeList value times SweepTimeDefault,
                        // in milliseconds. When reached, the timer is stopped and reset before the
                        // save starts, so it fires once per run. The button then returns to its
                        // idle colors (mode 0).
                        if ((TimerCP.IsRunning) && TimerCP.ElapsedMilliseconds >= CP_TimeList[CP_Time.UiVal] * SweepTimeDefault)
                        {
                            TimerCP.Stop();
                            TimerCP.Reset();
                            StartSaveCPDelegate();
                            UpdateBtnColorDelegate(0);
                        }

                        UpdategridDelegate();
                       
                        
                        RefreshPlotCb();
                        RefreshPlot2Cb();
                    }
                    System.Threading.Thread.Sleep(UIResfreshTime.UiVal);
                }
                catch (Exception e)
                {
                    string LogMessage = "PAN Loop exc: " + e.Message;
                    WriteDebug(LogMessage);
                }
            }
        }
        #endregion
        #region Misc: calcuration for angle and logmag value

        /// <summary>
        /// Converts radians to degrees; for example, π/2 gives 90.
        /// </summary>
        static double RadianToDegree(float angle)
        {
            double degree = 0;
            degree = angle * (180.0 / Math.PI);
            return degree;
        }


        /// <summary>
        /// Converts a linear magnitude to dB as 20·log10. For example, 1 gives 0 dB and 0.1 gives
        /// -20 dB. Math.Log10 returns -Infinity for 0 and NaN for negative input instead of
        /// throwing, so those results are returned as they are.
        /// </summary>
        static double ToLogMag(float LinMag)
        {
            double LogMag = 0;
            try
            {
                LogMag = 20 * Math.Log10(LinMag);
            }
            catch (Exception)
            {
            }

            return LogMag;
        }
        #endregion

        #region Unclassified

        /// <summary>
        /// Splits a flat point index into a measurement block of N = FreqTable.Length points and an
        /// index within that block. The blocks run S11, S21, S22, S12. For example, with N = 201,
        /// index 250 maps to S21 at index 49. An index of 4N or more stays Unassigned with index 0.
        /// </summary>
        private void SetTraceCursor(int PointIdx)
        {
            TraceMeas meas = TraceMeas.Unassigned;
            int idx = 0;
            if (PointIdx < FreqTable.Length)
            {
                meas = TraceMeas.S11;
                idx = PointIdx;
            }
            else if ((PointIdx >= FreqTable.Length) && (PointIdx < 2 * FreqTable.Length))
            {
                meas = TraceMeas.S21;
                idx = PointIdx - FreqTable.Length;
            }
            else if ((PointIdx >= 2 * FreqTable.Length) && (PointIdx < 3 * FreqTable.Length))
            {
                meas = TraceMeas.S22;
                idx = PointIdx - 2 * FreqTable.Length;
            }
            else if ((PointIdx >= 3 * FreqTable.Length) && (PointIdx < 4 * FreqTable.Length))
            {
                meas = TraceMeas.S12;
                idx = PointIdx - 3 * FreqTable.Length;
            }

            // All cursors are cleared first, so afterwards only traces whose measurement matches
            // have a cursor enabled.
            Array.Clear(plotterARP.TraceCursorEnabledVector, 0, plotterARP.TraceCursorEnabledVector.Length);
            Array.Clear(plotterARP.TraceCursorIndexVector, 0, plotterARP.TraceCursorIndexVector.Length);

            for (int i = 0; i < plotterARP.TraceMeasVector.Length; i++)
            {
                if (plotterARP.TraceMeasVector[i] == meas)
                {
                    plotterARP.TraceCursorEnabledVector[i] = true;
                    plotterARP.TraceCursorIndexVector[i] = idx;
                }
            }
        }

        /// <summary>
        /// Mode 1 shows red on gray text; any other mode restores gray on white. When called off
        /// the UI thread, the change is queued with BeginInvoke and the method returns without
        /// waiting for it.
        /// </summary>
        private void UpdateBtnColorDelegate(int mode)
        {
            if (BtnH3.InvokeRequired)
            {
                BtnH3.BeginInvoke(new MethodInvoker(delegate
                {
                    if (mode == 1)
                    {
                        BtnH3.BackColor = Color.Red;
                        BtnH3.ForeColor = Color.DimGray;
                    } 
                    else
                    {
                        BtnH3.BackColor = Color.DimGray;
                        BtnH3.ForeColor = Color.Snow;
                    }

                }));
            }
            else
            {
                if (mode == 1)
                {
                    BtnH3.BackColor = Color.Red;
                    BtnH3.ForeColor = Color.DimGray;
                }
                else
                {
                    BtnH3.BackColor = Color.DimGray;
                    BtnH3.ForeColor = Color.Snow;
                }
            }

                
        }

        /// <summary>
        /// Shows the remaining CP time as whole seconds and tenths. For example, 5 s minus 1.25 s
        /// elapsed leaves 3.75 s: Seconds is 3 and 750 / 100 is 7, so the label reads "CP 03.7s".
        /// </summary>
        private void UpbatelblTimerDelegate(TimeSpan ts)
        {
            if (lblCPTime.InvokeRequired)
            {
                lblCPTime.BeginInvoke(new MethodInvoker(delegate
                {
                    TimeSpan BtnTexts = new TimeSpan(0,0, CP_TimeList[CP_Time.UiVal]);
                    var result1 = BtnTexts - ts;

                    int msRes = result1.Milliseconds / 100;
                    lblCPTime.Text = string.Format("CP {0:00}.{1:0}s", result1.Seconds, msRes);
                }));
            }
            else
            {
                TimeSpan BtnTexts = new TimeSpan(0, 0, CP_TimeList[CP_Time.UiVal]);
                var result1 = BtnTexts - ts;
                int msRes = result1.Milliseconds / 100;
                lblCPTime.Text = string.Format("CP {0:00}.{1:0}s", result1.Seconds, msRes);
            }
        }

        #endregion

        /// <summary>
        /// Creates the settings folder from DeviceInfoHw.FolderPath if it is missing, including any
        /// parent folders. It then points SettingFilePath at Settings.xml inside it.
        /// </summary>
        private void CheckSettingsDirectory()
        {
            string SettingsDirPath = DeviceInfoHw.FolderPath;

            if (!Directory.Exists(SettingsDirPath))
            {
                Directory.CreateDirectory(SettingsDirPath);
            }
            SettingFilePath = Path.Combine(SettingsDirPath, "Settings.xml");
        }

        /// <summary>
        /// A relative path until CheckSettingsDirectory replaces it with the full path in the
        /// device folder.
        /// </summary>
        private string SettingFilePath = "Settings.xml";

        /// <summary>
        /// Applies each ARP setting from the file in a fixed order. On any exception with
        /// SaveOnLoadException set, it optionally saves the default preset, writes the current
        /// values back to the same file and reloads once with the flag cleared. A second failure
        /// then shows an error instead of repeating. Settings read before the failure keep their
        /// file values, so the rewritten file mixes file values with earlier ones.
        /// </summary>
        private void SwSettingsLoad(string FilePath, bool SaveOnLoadException, bool DefaultPresetFlg)
        {
            try
            {
                Xmlconfig x = new Xmlconfig(FilePath, false);
                // The settings file is shared by the modes: without an ARP section (another mode
                // wrote the file) this mode gets its defaults, as with no file.
                if (!x.ExistNode("//ARP"))
                    throw new InvalidDataException("No ARP settings in " + FilePath);

                #region Frequency
                // Frequency
                StartFrequency.LoadFromString(x.Settings["ARP"]["FREQ"]["START"].Value);
                // The center check runs only after both start and stop hold their file values.
                StopFrequency.LoadFromString(x.Settings["ARP"]["FREQ"]["STOP"].Value);
                CheckCenter_daStartStop();

                #endregion

                #region Trace
                //Trace
                this.RefLevel.UiVal = Convert.ToDouble((float)x.Settings["ARP"]["TRACE"]["REFLEVEL"].floatValue);
                this.RefPosition.UiVal = Convert.ToDouble(x.Settings["ARP"]["TRACE"]["POSITION"].intValue);
                this.PointPerDivIdx.UiVal = x.Settings["ARP"]["TRACE"]["SCALEIDX"].intValue;
                #endregion

                #region Setup
                #region Filter
                BwFilterIdx.UiVal = x.Settings["ARP"]["SETUP"]["BANDWIDTHINDEX"].intValue;
                #endregion Filter
                SweepPointN.UiVal = x.Settings["ARP"]["SETUP"]["SWEEPPOINTS"].intValue;
                SearchInPointNumberArray(SweepPointN.UiVal);
                MeasPointTime.UiVal = x.Settings["ARP"]["SETUP"]["MEASTIME"].intValue;
                // Runs after the point count and the per-point time have both been loaded.
                ReCalcSweepTime();

                // The VNA loop sleeps this many milliseconds between passes.
                UIResfreshTime.UiVal = x.Settings["ARP"]["SETUP"]["REFRESHTIME"].intValue;

                # region PrintScreen Default DIR
                // The stored folders replace the constructor defaults as they are read, without
                // any check.
                PrintScreenDir = x.Settings["ARP"]["SETUP"]["PRINTSCREENDIR"].Value;
                #endregion
                # region Trace Default DIR
                TraceDir = x.Settings["ARP"]["SETUP"]["TRACEDIR"].Value;
                #endregion
                # region Report Default DIR
                ReportDir = x.Settings["ARP"]["SETUP"]["REPORTDIR"].Value;
                #endregion

                StepKnobRatio.LoadFromString(x.Settings["ARP"]["FREQ"]["STEPKNOBRATIO"].Value);
                // POWER
                OutputPower.LoadFromString(x.Settings["ARP"]["FREQ"]["POWERLEVEL"].Value);
                // Attenuation is derived from the loaded power level, not stored in the file.
                OutputPowerAttenuation.UiVal = OutputPowerAtAttenuation0dB - OutputPower.UiVal;
                //Screen keyboard
                if (x.Settings["ARP"]["FREQ"]["SCREENKEYBOARD"].Value == "on")
                {
                    EnableOnScreenKeyboard = true;
                    if (pictureBoxKeyboard.InvokeRequired)
                    {
                        pictureBoxKeyboard.BeginInvoke(new MethodInvoker(delegate
                        {
                            this.pictureBoxKeyboard.Visible = true;
                        }));
                    }
                    else
                    {
                        this.pictureBoxKeyboard.Visible = true;
                    }
                    
                }
                else
                {
                    EnableOnScreenKeyboard = false;
                    if (pictureBoxKeyboard.InvokeRequired)
                    {
                        pictureBoxKeyboard.BeginInvoke(new MethodInvoker(delegate
                        {
                            this.pictureBoxKeyboard.Visible = false;
                        }));
                    }
                    else
                    {
                        this.pictureBoxKeyboard.Visible = false;
                    }
                }
                FreqMode = x.Settings["ARP"]["SETUP"]["FREQMODE"].intValue;
                RealTimePointUpdate = x.Settings["ARP"]["SETUP"]["RTPE"].boolValue;
                SwapMode = x.Settings["ARP"]["SETUP"]["SWAPIQ"].boolValue;
                OffsetHzFreq.UiVal = x.Settings["ARP"]["SETUP"]["OFFSETFREQ"].intValue;
                
                EnableAntennaOffset = x.Settings["ARP"]["SETUP"]["ENATENNACORR"].boolValue;
                AntennaGain.LoadFromString(x.Settings["ARP"]["SETUP"]["ANTENNAGAIN"].Value);

                EnMinHold = x.Settings["ARP"]["SETUP"]["ENMINHOLD"].boolValue;
                EnMaxHold = x.Settings["ARP"]["SETUP"]["ENMAXHOLD"].boolValue;


                EnableTableCP = (CP_Table)x.Settings["ARP"]["SETUP"]["CPTABLE"].intValue;

                // A null or empty operator is stored as a single space; the antenna name below
                // follows the same rule.
                if ((x.Settings["ARP"]["SETUP"]["OPERATOR"].Value != null) && (x.Settings["ARP"]["SETUP"]["OPERATOR"].Value != ""))
                {
                    Operator = x.Settings["ARP"]["SETUP"]["OPERATOR"].Value;
                }
                else
                {
                    Operator = " ";
                }

                if ((x.Settings["ARP"]["SETUP"]["ANTENNANAME"].Value != null) && (x.Settings["ARP"]["SETUP"]["ANTENNANAME"].Value != ""))
                {
                    AntennaName = x.Settings["ARP"]["SETUP"]["ANTENNANAME"].Value;
                }
                else
                {
                    AntennaName = " ";
                }

                CPColor.UiVal = x.Settings["ARP"]["SETUP"]["CPCOLOR"].intValue;

         
                if (gridCP.InvokeRequired)
                {
                    gridCP.BeginInvoke(new MethodInvoker(delegate
                    {
                        gridCP.Visible = SetVisibleGrid();
                    }));
                }
                else
                {
                    gridCP.Visible = SetVisibleGrid();
                }

                string mks = string.Empty;
                // Reads MK0 to MK7 into marker indices 0 to 7.
                for (int i = 0; i < 8; i++)
                {
                    mks = string.Format("MK{0}", i);
                    LoadMkStatusFromString(x.Settings["ARP"]["SETUP"][mks].Value, i);
                }

                CP_StepDeg.UiVal = x.Settings["ARP"]["SETUP"]["CPSTEPDEG"].intValue;

                CP_Deg.UiVal = x.Settings["ARP"]["SETUP"]["CPDEG"].intValue;

                // Keeps the plot's current angle equal to the loaded CP angle.
                plotRad.CurrentDeg = CP_Deg.UiVal;

                CP_ActivateTetraFile = x.Settings["ARP"]["SETUP"]["CPTETRAFILEACTIVE"].boolValue;

                // A null or empty value leaves CP_TetraFile unchanged. A single space means no
                // file and is stored as an empty string. Any other value is used as the path.
                if (x.Settings["ARP"]["SETUP"]["CPTETRAFILE"].Value != null &&
                    x.Settings["ARP"]["SETUP"]["CPTETRAFILE"].Value != "")
                {
                    if (x.Settings["ARP"]["SETUP"]["CPTETRAFILE"].Value == " ")
                    {
                        CP_TetraFile = "";
                    }
                    else
                    {
                        CP_TetraFile = x.Settings["ARP"]["SETUP"]["CPTETRAFILE"].Value;
                    }
                }



                AutoCorrectionFreq = x.Settings["ARP"]["SETUP"]["FREQCORRECTION"].boolValue;

                EnableAutoTaraturaIniziale = x.Settings["ARP"]["SETUP"]["AUTOTARINITIAL"].boolValue;

                #region Type of Power Measure
                Lev_ModeType = ((Lev_Mode)x.Settings["ARP"]["SETUP"]["CPTYPE"].intValue);

                #endregion
                #region CP Time Value
                CP_Time.UiVal = x.Settings["ARP"]["SETUP"]["CPTIME"].intValue;
                #endregion
                #endregion

                // The button labels are rebuilt from the values just loaded.
                BtnH1.Text = "CP TAB " + Table_CP_lbl();
                BtnH2.Text = "NEXT DEG (" + CP_Deg.UiVal.ToString() + "°)";

                this.ResizePlotterPanorama();
            }

            catch (Exception ex)
            {
                // The reload passes false, so a second failure shows the message box instead of
                // saving and reloading again.
                if (SaveOnLoadException)
                {
                    if (DefaultPresetFlg)
                    {
                        SaveDefaultPreset();
                    }
                    SwSettingsSave(FilePath);
                    SwSettingsLoad(FilePath, false, false);
                }
                else
                {
                    string message = "Load settings error\n" + ex.Message;
                    MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return;
        }



    }
}
