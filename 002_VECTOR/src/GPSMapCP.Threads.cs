/*
 * Runs two background loops behind the form: one polls a rotary knob and turns counter changes and
 * button presses into calls on CurrentMenu, the other keeps the connected hardware in step with
 * the UI settings and feeds each spectrum read to the plotter. Settings are held as parameter
 * objects whose UiVal is what the user chose and whose HwVal is what was last sent. The instrument
 * loop sends commands only when the two differ, then copies UiVal into HwVal. The constructor
 * builds those parameters and the default folders. Each Start method sets its run flag and starts
 * a thread; each Stop method clears the flag, waits, then joins and aborts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace VECTOR
{

    // Own Panel Form
    public partial class GPSMapCP : Form, IRemoteCmd
    {
        /// <summary>
        /// Lower and upper bounds given to each of the five frequency DoubleParameters built in the
        /// constructor.
        /// </summary>
        private double MinFreq = 0.1d;
        private double MaxFreq = 550.0d;

        private OnScreenKeyboardInterface OskInterface = new OnScreenKeyboardInterface();
        /// <summary>
        /// VnaThreadLoop treats a positive StartWriteOption as a one-shot request to write
        /// NewOption1 and NewOption2 to the hardware, then clears all three fields.
        /// </summary>
        private Option DeviceOption = new Option();
        private bool UseHW = true;

        #region Remote
        /// <summary>
        /// Filled by CmdGetDeviceInfoHw in the constructor; Company and NameProduct become folder
        /// names, and option1 and option2 are refreshed after an option write reads back correctly.
        /// </summary>
        public DeviceInfoHwClass DeviceInfoHw = new DeviceInfoHwClass();
        private readonly System.Threading.Mutex MutexDebug = new System.Threading.Mutex();
        /// <summary>
        /// The knob step count is divided by this UiVal before it reaches the menu; with a UiVal of
        /// 10, a step count of 25 gives 2.5.
        /// </summary>
        private DoubleParameter StepKnobRatio = new DoubleParameter(10, 0, 1, 100, 1, 1, 1);
        #endregion

        #region di prova
        //Device Control
        public int NewInstrumentModeId = 4;

        //KnobClass
        private bool EnableAutoTaraturaIniziale = true;

        //Graph
        private double[] PointPerDiv_Unassigned = new double[] { 1, 2, 5, 10, 20 };
        private double[] PointPerDiv_LogMag = new double[] { 1, 2, 5, 10, 20 };
        /// <summary>
        /// Filled in the constructor with the two arrays above, at index 0 and index 1.
        /// </summary>
        private List<double[]> PointPerDivPreset = new List<double[]>();
        private IntParameter[] PointPerDivIdx = new IntParameter[] { new IntParameter(3, 3, 1, 4, 0, 1, 1) };
        /// <summary>
        /// Number of PlotArray rows averaged per bin; PlotArray has 32 rows, so UiVal must stay at
        /// 32 or below.
        /// </summary>
        private IntParameter PlotAvgDepth = new IntParameter(1, 1, 1, 32, 1, 1, 1);
        /// <summary>
        /// One row per stored sweep, chosen by PlotAvgIndex, and one column per spectrum bin, so
        /// any bin index read from the hardware must stay below 16384.
        /// </summary>
        private double[,] PlotArray = new double[32, 16384];
        /// <summary>
        /// Index into PointDiv choosing how many bins the main plot window shows; with index 3 the
        /// window is PointDiv[3] bins wide.
        /// </summary>
        private IntParameter SpectrumPoint = new IntParameter(3, 1, 1, 3, 0, 1, 1);
        private IntParameter SpectrumPoint_Small = new IntParameter(1, 1, 1, 3, 0, 1, 1);
        private DoubleParameter[] RefLevel = new DoubleParameter[] { new DoubleParameter(-40, -40, 10, 100, -200, 10, 0.1) };
        private DoubleParameter[] RefPosition = new DoubleParameter[] { new DoubleParameter(8, 8, 1, 10, 0, 1, 1) };
        /// <summary>
        /// Bin counts per zoom level, smallest first. When a spectrum arrives whose length differs
        /// from the last entry, VnaThreadLoop rewrites entry i as length / 2^(3 - i), so a
        /// 4096-point spectrum gives 512, 1024, 2048, 4096 and the last entry always equals the
        /// full spectrum length.
        /// </summary>
        private int[] PointDiv =
        {
            256,
            512,
            1024,
            2048,
        };
        /// <summary>
        /// One span per PointDiv entry, each twice the one before.
        /// </summary>
        private int[] PointDivSpan =
        {
            18750,
            37500,
            75000,
            150000,
        };
        private string[] PointDivLabel =
        {
            "1.875KHz/div",
            "3.75KHz/div",
            "7.5KHz/div",
            "15KHz/div",
        };

        //Analisys
        private IntParameter MaxFrequencySpan = new IntParameter(0, 0, 1, 2, 0, 1, 1);
        /// <summary>
        /// Span sent to the hardware; its HwVal is the read window width, widened by 50000 when it
        /// is exactly 5000000 or 2500000.
        /// </summary>
        private IntParameter GloabalSpan = new IntParameter(150000, 0, 1, 5000000, 1000, 1000, 1000);
        private int[] SpanDefaultList = new int[] { 1, 5, 10, 25, 50, 100, 250, 500, 1000, 2500, 5000 };
        private IntParameter SpanList = new IntParameter(0, 0, 1, 10, 0, 1, 1);
        /// <summary>
        /// Compared and copied in CheckHwVariables and UpdateHwVariables, so a change here alone
        /// triggers a full reconfiguration.
        /// </summary>
        private IntParameter ShiftBit = new IntParameter(0, 2, 1, 15, 0, 1, 1);
        private IntParameter OffsetHzFreq = new IntParameter(0, 0, 1, 100, 0, 1, 1);

        //Antenna
        private DoubleParameter AntennaGain = new DoubleParameter(0, 0, 1, 1000, -1000, 1, 1);
        private string[] PinString = new string[] { "OFF", "3V", "5V" };
        private IntParameter PinIdx = new IntParameter(0, 0, 1, 2, 0, 1, 1);

        //Auto
        private System.Diagnostics.Stopwatch TimerCP = new System.Diagnostics.Stopwatch();

        //Markers
        private bool[] markersUsedToLock = new bool[1];
        private int[] markersLockedState = new int[1];

        //NewMarkers
        public Marker[] markers = new Marker[8];
        private int SelectedMarker = 1;
        public IntParameter CoupledMarkers = new IntParameter(0, 0, 1, 1, 0, 1, 1);

        //MkBandwidth
        private DoubleParameter MKbandwidth = new DoubleParameter(-3, 0, 1, 100, -100, 1, 1);

        //Autotaratura 728 Sq
        private IntParameter FreqValue728dll = new IntParameter(728000000, 0, 1, 1000000000, 100000000, 1, 1);
        /// <summary>
        /// OffsetLevdll and FreqValue728dll are loaded by CmdGetIF1FreqAndGlbOffsetLevel when a new
        /// device serial appears, and written back by CmdSetIF1FreqAndGlbOffsetLevel whenever
        /// SendTaraturaValue is set.
        /// </summary>
        private DoubleParameter OffsetLevdll = new DoubleParameter(0, 0, 0.1, 200, -200, 0.1, 0.1);

        /// <summary>
        /// SweepPointNumberIdx is bounded by this array's last index, so it always selects a valid
        /// entry.
        /// </summary>
        private int[] SweepPointNumberPreset = new int[] {
            201,
            401,
            801,
            1001
        };
        /// <summary>
        /// Filter bandwidths indexed by BwFilterIdx; the chosen entry and the FilterBwPresetStep
        /// entry at the same index go together to CmdReadSpectrumParams outside TETRA mode.
        /// </summary>
        private int[] FilterBwPreset = new int[] {
            5000,
            7500,
            8330,
            10000,
            12500,
            20000,
            24300,
            25000,
            50000,
            75000,
            100000,
            150000
        };
        /// <summary>
        /// Step paired with each FilterBwPreset entry at the same index; the two arrays match
        /// except at index 6, where a 24300 bandwidth uses a 25000 step.
        /// </summary>
        private int[] FilterBwPresetStep = new int[] {
            5000,
            7500,
            8330,
            10000,
            12500,
            20000,
            25000,
            25000,
            50000,
            75000,
            100000,
            150000
        };

        /// <summary>
        /// Display labels for the same twelve indices as FilterBwPreset.
        /// </summary>
        private string[] FilterBwPresetStr = new string[] {
            "5kHz",
            "7.5kHz",
            "8.33kHz",
            "10kHz",
            "DMR/12.5kHz",
            "PMR/20kHz",
            "TETRA/24.3kHz",
            "25kHz",
            "50kHz",
            "75kHz",
            "100kHz",
            "150kHz"
        };

        /// <summary>
        /// The constructor uses MaxVal and MinVal of this index to read FilterBwPreset, so both
        /// must stay within 0..11.
        /// </summary>
        private IntParameter BwFilterIdx = new IntParameter(0, 0, 1, 11, 0, 1, 1);

        /// <summary>
        /// Ascending step ladder handed to every frequency parameter built in the constructor.
        /// </summary>
        private double[] FreqIncrStepPresets = new double[] {
            1e-6,
            2e-6,
            5e-6,
            10e-6,
            20e-6,
            50e-6,
            100e-6,
            200e-6,
            500e-6,
            1e-3,
            2e-3,
            5e-3,
            10e-3,
            12.5e-3,
            20e-3,
            50e-3,
            100e-3,
            200e-3,
            500e-3,
            1,
            2,
            5,
            10,
            20,
            50,
            100,
            200,
            500,
            1000
        };

        private double[] FreqStepIncrStepPresets = new double[] {
            10e-6,
            20e-6,
            50e-6,
            100e-6,
            200e-6,
            500e-6,
            1e-3,
            2e-3,
            5e-3,
            10e-3,
            20e-3,
            50e-3,
            100e-3,
            200e-3,
            500e-3,
            1
        };


        /// <summary>
        /// Same ladder as FreqIncrStepPresets, handed to Filter_Bw.
        /// </summary>
        private double[] FilterBwIncrStepPresets = new double[] {
            1e-6,
            2e-6,
            5e-6,
            10e-6,
            20e-6,
            50e-6,
            100e-6,
            200e-6,
            500e-6,
            1e-3,
            2e-3,
            5e-3,
            10e-3,
            12.5e-3,
            20e-3,
            50e-3,
            100e-3,
            200e-3,
            500e-3,
            1,
            2,
            5,
            10,
            20,
            50,
            100,
            200,
            500,
            1000
        };
        #endregion

        #region Parameters

        private int IdBattery = -1;

        //Unit
        private bool Units_dBm = true;

        //Filter CP Sq
        private string FilterCP_DLL = "24.3kHz";

        //Min/Max Hold
        private bool ResetMaxHoldFlag_Demod = true;
        /// <summary>
        /// While a reset flag is true the next averaged pass seeds the hold arrays with the current
        /// values instead of comparing; the loop clears it after the last bin of that pass.
        /// </summary>
        private bool ResetMinHoldFlag_Demod = true;

        private int MeasurementConfig = 67108864;
        private int WinType = 4;

        //CounterPowerforColors
        private IntParameter CPColor = new IntParameter(0, 0, 1, 7, 0, 1, 1);
        /// <summary>
        /// Eight colours, one for each CPColor index from 0 to 7.
        /// </summary>
        private Color[] CPcolorList = new Color[] { System.Drawing.Color.Orange, System.Drawing.Color.Lime, System.Drawing.Color.Cyan, System.Drawing.Color.Magenta, System.Drawing.Color.Silver, System.Drawing.Color.SteelBlue, System.Drawing.Color.Salmon, System.Drawing.Color.White };
        private IntParameter CP_StepDeg = new IntParameter(15, 15, 1, 360, 0, 15, 1);
        public List<TetraInfo> BufferTetraScan = new List<TetraInfo>();

        /// <summary>
        /// Four channel power modes; CP_ModeType starts at AVG8.
        /// </summary>
        private enum CP_Mode
        {
            MAX,
            AVG2,
            AVG8,
            AVG16
        };
        private CP_Mode CP_ModeType = CP_Mode.AVG8;
        private IntParameter CP_Time = new IntParameter(0, 0, 1, 6, 0, 1, 1);
        /// <summary>
        /// Seven entries, one for each CP_Time index from 0 to 6.
        /// </summary>
        private int[] CP_TimeList = { 0, 1, 2, 5, 10, 30, 60 };
        //Performance
        private IntParameter UIResfreshTime = new IntParameter(1, 1, 1, 10000, 1, 100, 1);
        private bool PerfCounterOk = true;

        private UserCalibration UserCalS11 = new UserCalibration();
        private UserCalibration UserCalS21 = new UserCalibration();
        private List<PowerMeasureStruct> MeasureList = new List<PowerMeasureStruct>();

        //Report
        private string Operator = " ";
        private string Company = " ";
        private string AntennaModel = " ";
        private IntParameter Ground_Height = new IntParameter(0, 0, 1, 1000, 0, 1, 1);
        #endregion

        #region Settings
        private string SettingFilePath = "Settings.xml";

        /// <summary>
        /// Empty until the constructor builds them from the Personal folder and device info; the
        /// working folders below start as copies of these defaults.
        /// </summary>
        private string DefaultPrintScreenDir = "";
        private string DefaultTraceDir = "";
        private string DefaultReportDir = "";
        private string DefaultAntennaDir = "";

        private string PrintScreenDir = "";
        private string TraceDir = "";
        private string ReportDir = "";
        #endregion

        #region Preset
        private string DefaultPresetDir = "";
        #endregion

        #region Log
        private bool ForceLog = true;
        /// <summary>
        /// Parallel arrays: the same LogTimeIdx selects the number of seconds and its label.
        /// </summary>
        private int[] LogTimeSecs = new int[] { 10, 30, 60, 120, 300, 600 };
        private string[] LogTimeSecsString = new string[] { "10s", "30s", "1min", "2min", "5min", "10min" };
        private IntParameter LogTimeIdx = new IntParameter(0, 0, 1, 5, 0, 1, 1);
        #endregion

        #region LOG File
        //Battery File Log
        private double[] MedieBattValue = new double[5];
        private double[] MedieBattValueOld = new double[5];
        private string LogFilePath = "";
        #endregion


        /// <summary>
        /// Builds the form, reads device info, sets up the frequency, filter and point-count
        /// parameters, then derives the default folders from that device info.
        /// </summary>
        public GPSMapCP()
        {
            InitializeComponent();

            // Has to run before the folder paths below, which embed DeviceInfoHw.Company and
            // DeviceInfoHw.NameProduct.
            CmdGetDeviceInfoHw(ref DeviceInfoHw);

            PointPerDivPreset.Add(PointPerDiv_Unassigned);
            PointPerDivPreset.Add(PointPerDiv_LogMag);

            // All frequency parameters share MinFreq, MaxFreq and the FreqIncrStepPresets ladder,
            // so changing those bounds moves every frequency limit together.
            StartFrequency = new DoubleParameter(1, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
            StopFrequency = new DoubleParameter(StopFrequencyDefault, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);

            StartFrequencySweep = new DoubleParameter(1, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
            StopFrequencySweep = new DoubleParameter(StopFrequencyDefault, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
            CenterFreqManual = new DoubleParameter(CenterFrequencyDefault, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
            TetraChannel = new IntParameter(1, 0, 1, 10000, 0, 10000, 1);

            // Start value and limits all come from FilterBwPreset through BwFilterIdx; with the
            // index at 0 the start value is 5000.
            Filter_Bw = new DoubleParameter(FilterBwPreset[BwFilterIdx.UiVal], 0, 1, FilterBwPreset[BwFilterIdx.MaxVal], FilterBwPreset[BwFilterIdx.MinVal], FilterBwIncrStepPresets);

            // The upper limit 1001 matches the largest SweepPointNumberPreset entry.
            SweepPointN = new IntParameter(SweepPointNDefault, 0, 1, 1001, 1, 1, 1);
            ScanPointN = new IntParameter(SweepPointNDefault, 0, 1, 10000, 1, 1, 1);

            // Upper limit is the last preset index, here 3, so the index cannot run past
            // SweepPointNumberPreset.
            SweepPointNumberIdx = new IntParameter(1, 0, 1, SweepPointNumberPreset.Length - 1, 0, 1, 1);

            // CwStopPointIdx later picks the centre bin of the plot window through midFreqBin.
            CwStopPointIdx = new UshortParameter(DEFAULT_MAX_OUTPUT_POWER_ATTENUATION, 0, 1, 1000, 0, 100, 1);

            // Produces Personal\Company\NameProduct\Saves\Printscreen; the trace and report paths
            // follow the same pattern with their own last folder.
            DefaultPrintScreenDir = string.Format(@"{0}" + @"\" + @"{1}" + @"\" + @"{2}" + @"\" + @"Saves" + @"\" + @"Printscreen", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultTraceDir = string.Format(@"{0}" + @"\" + @"{1}" + @"\" + @"{2}" + @"\" + @"Saves" + @"\" + @"Trace", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultReportDir = string.Format(@"{0}" + @"\" + @"{1}" + @"\" + @"{2}" + @"\" + @"Saves" + @"\" + @"Report", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            PrintScreenDir = DefaultPrintScreenDir;
            TraceDir = DefaultTraceDir;
            ReportDir = DefaultReportDir;

            // Presets and corrections sit directly under the product folder, beside Saves rather
            // than inside it.
            DefaultPresetDir = string.Format(@"{0}" + @"\" + @"{1}" + @"\" + @"{2}" + @"\" + @"Presets", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultAntennaDir = string.Format(@"{0}" + @"\" + @"{1}" + @"\" + @"{2}" + @"\" + @"Corrections", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);

            LoadLogo();
        }

        /// <summary>
        /// Starts the knob loop only if a knob is connected; RunKnobThread is set before Start so
        /// the loop's first check already sees true.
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
        /// Clears RunKnobThread, gives the loop 300 ms to see it and exit, then joins for up to 100
        /// ms more and aborts a thread still running.
        /// </summary>
        private void StopKnobThread()
        {
            if (KnobThread != null)
            {
                RunKnobThread = false;
                System.Threading.Thread.Sleep(300);

                if (KnobThread.IsAlive)
                {
                    KnobThread.Join(100);
                    KnobThread.Abort();
                }
            }
        }

        /// <summary>
        /// Reads the knob counter and buttons in a tight loop until RunKnobThread is cleared or a
        /// read fails. Counter changes become Up or Down steps on CurrentMenu.KnobFunction, and a
        /// press longer than 100 ms calls CurrentMenu.KnobKeyFunction once on release.
        /// </summary>
        private void KnobThreadLoop()
        {
            // Counter value the next change is measured from; it moves only when a step is sent or
            // a jump is discarded.
            int LastTimerValue = 0;
            int NewTimerValue = 0;
            int Buttons = 0;

            // The first successful read only sets the baseline, so the counter's starting value is
            // never taken as movement.
            bool UseTimerStart = true;
            // True from the first read with a pressed button until the first read without one.
            bool ButtonRead = false;
            Stopwatch WatchButton;
            WatchButton = new Stopwatch();

            while (RunKnobThread)
            {
                // Nothing is read until the form reports it has loaded; the loop re-checks every
                // 100 ms.
                if (!FormLoaded)
                {
                    System.Threading.Thread.Sleep(100);
                    continue;
                }

                // Fills NewTimerValue with the counter and Buttons with the button state; a
                // negative return is an error code.
                int result = PNA4500EncoderInterface.PNA4500EncoderInterfaceClass.ReadKnob(ref NewTimerValue, ref Buttons);

                // A failed read ends the loop for good, and KnobConnected is cleared so
                // StartKnobThread will not start it again.
                if (result < 0)
                {
                    System.Windows.Forms.MessageBox.Show("VNA_KnobReadValue returns " + result.ToString());
                    KnobConnected = false;
                    RunKnobThread = false;

                    break;
                }

                //Call Menu Presed Button
                if (Buttons > 1)
                {
                    // Buttons above 1 count as pressed; the stopwatch starts only on the first
                    // such read, not on each read while held.
                    if (!ButtonRead)
                    {
                        ButtonRead = true;

                        // Each press is timed from zero.
                        WatchButton.Restart();
                    }
                }
                else
                {
                    // On release the press time decides: over 100 ms calls KnobKeyFunction once,
                    // shorter presses are ignored.
                    if (ButtonRead)
                    {
                        WatchButton.Stop();
                        long elapsedTime = WatchButton.ElapsedMilliseconds;

                        if (elapsedTime > 100)
                        {
                            CurrentMenu.KnobKeyFunction();
                        }

                        ButtonRead = false;
                    }
                }

                // Counter change divided by 4 with integer division, so a change of 7 gives 1 and
                // a change of 3 gives 0; a zero result leaves the baseline where it is, letting
                // small changes add up over later reads.
                int Value = 0;
                if (UseTimerStart)
                {
                    LastTimerValue = NewTimerValue;
                    UseTimerStart = false;
                }
                else
                {
                    Value = NewTimerValue - LastTimerValue;
                    Value /= 4;
                }

                // A result beyond 16000 either way is dropped and the baseline is resynced to the
                // current counter.
                if ((Value > 16000) || (Value < -16000))
                {
                    Value = 0;

                    LastTimerValue = NewTimerValue;
                }

                // The menu gets the direction and a positive amount; a result of -8 with a
                // StepKnobRatio of 2 becomes Down with 4.
                if (Value != 0)
                {
                    if (Value > 0)
                    {
                        CurrentMenu.KnobFunction(IncrDirection.Up, Value / StepKnobRatio.UiVal);

                        LastTimerValue = NewTimerValue;
                    }
                    else
                    {
                        CurrentMenu.KnobFunction(IncrDirection.Down, -1 * Value / StepKnobRatio.UiVal);

                        LastTimerValue = NewTimerValue;
                    }
                }
            }

            System.Threading.Thread.Sleep(100);
        }

        #region di prova

        /// <summary>
        /// Returns true when any listed UI value differs from its last sent value, or
        /// ForceSendSweepTable is set. StartFrequency, StopFrequency and ScanPointN are not checked
        /// here; VnaThreadLoop handles them through ForceSetHwNco.
        /// </summary>
        private bool CheckHwVariables()
        {
            return (((StartFrequencySweep.HwVal != StartFrequencySweep.UiVal) ||
                    (StopFrequencySweep.HwVal != StopFrequencySweep.UiVal) ||
                    (CenterFreqManual.HwVal != CenterFreqManual.UiVal) ||
                    (CwStopPointIdx.HwVal != CwStopPointIdx.UiVal) ||
                    (SweepPointN.HwVal != SweepPointN.UiVal) ||
                    (BwFilterIdx.HwVal != BwFilterIdx.UiVal) ||
                    (Filter_Bw.HwVal != Filter_Bw.UiVal) ||
                    (HWCalibMode != UICalibMode) ||
                    (HwFpgaConfigHW != HwFpgaConfigUI) ||
                    (MaxFrequencySpan.HwVal != MaxFrequencySpan.UiVal) ||
                    (ShiftBit.HwVal != ShiftBit.UiVal) ||
                    (GloabalSpan.HwVal != GloabalSpan.UiVal) ||
                    ForceSendSweepTable));
        }

        /// <summary>
        /// Copies every value checked by CheckHwVariables into its sent copy and clears
        /// ForceSendSweepTable; a field added to one method must be added to the other, or
        /// reconfiguration repeats each pass or never happens.
        /// </summary>
        private void UpdateHwVariables()
        {
            StartFrequencySweep.HwVal = StartFrequencySweep.UiVal;
            StopFrequencySweep.HwVal = StopFrequencySweep.UiVal;
            CenterFreqManual.HwVal = CenterFreqManual.UiVal;
            CwStopPointIdx.HwVal = CwStopPointIdx.UiVal;
            SweepPointN.HwVal = SweepPointN.UiVal;
            BwFilterIdx.HwVal = BwFilterIdx.UiVal;
            Filter_Bw.HwVal = Filter_Bw.UiVal;
            HWCalibMode = UICalibMode;
            HwFpgaConfigHW = HwFpgaConfigUI;
            MaxFrequencySpan.HwVal = MaxFrequencySpan.UiVal;
            ShiftBit.HwVal = ShiftBit.UiVal;
            GloabalSpan.HwVal = GloabalSpan.UiVal;
            ForceSendSweepTable = false;
        }

        /// <summary>
        /// RunVnaThread is set before Start so the loop runs from its first check.
        /// </summary>
        private void StartVnaThread()
        {
            VnaThread = new System.Threading.Thread(VnaThreadLoop);
            RunVnaThread = true;
            VnaThread.Start();
        }

        /// <summary>
        /// Clears RunVnaThread, waits 500 ms for the loop to finish its pass, then joins for up to
        /// 100 ms and aborts a thread still running.
        /// </summary>
        private void StopVnaThread()
        {
            if (VnaThread != null)
            {
                RunVnaThread = false;
                System.Threading.Thread.Sleep(500);

                if (VnaThread.IsAlive)
                {
                    VnaThread.Join(100);
                    VnaThread.Abort();
                }
            }
        }

        /// <summary>
        /// Each pass: applies a pending option write; unless flagWaitLoad is set, polls for the
        /// device every 2 s, sends one-shot values, rebuilds the frequency table and hardware setup
        /// when settings changed, and steps the Taratura cycle; then reads a spectrum and updates
        /// the averaged plot, max and min holds, peak level and channel power table. Exceptions are
        /// logged and the loop carries on.
        /// </summary>
        private void VnaThreadLoop()
        {
            int nSpectrumPoints = 0;
            int nPowerChannels = 0;
            float[] powerChannels = new float[0];
            float[] spectrumPoints = new float[0];
            // Set when CmdGetIF1FreqAndGlbOffsetLevel succeeds for a new serial and cleared when
            // no device is found; AutoTaraturaGO only takes the Taratura branch while it is true.
            bool maschera = false;

            //Posizionamenti temporanei
            FreqTable = GenerateFreqTable();

            string SNT = "";

            // Started once here; a device poll runs whenever it passes 2000 ms and restarts it
            // afterwards.
            Stopwatch TimerW_PanDevice = new Stopwatch();
            // Bit mask shown after the serial: bit 1 prints f, bit 2 prints l, REPORT_SIZE prints
            // x. Cleared when a new serial appears, and set to the return value of
            // CmdSendSweepTable when a Taratura run ends.
            int reportError = 0;
            TimerW_PanDevice.Start();

            float ValueAutotaratura = 0;
            int FreqAutoTaratura = 0;
            int SpanAutoTaratura = 0;
            int NCOSpan = 0;

            string ErrorStr = "";

            nPowerChannelsRequested = 0;
            nSpectrumPointsRequested = 0;

            // Passed to CmdSetFpgaFout; 1 for the first reconfiguration only, then 0.
            int FirstRun = 1;

            while (RunVnaThread)
            {
                try
                {
                    // The request is cleared whether or not the write succeeds; DeviceInfoHw
                    // changes only if both the write and the read-back return 0.
                    if (DeviceOption.StartWriteOption > 0)
                    {
                        byte Tmpoption1 = 1;
                        byte Tmpoption2 = 0;
                        int HwRes = CmdSetHwOptions(DeviceOption.NewOption1, DeviceOption.NewOption2);

                        if (HwRes == 0)
                        {
                            HwRes = CmdGetHwOptions(ref Tmpoption1, ref Tmpoption2);

                            if (HwRes == 0)
                            {
                                DeviceInfoHw.option1 = Tmpoption1;
                                DeviceInfoHw.option2 = Tmpoption2;
                            }
                        }

                        DeviceOption.NewOption1 = 0;
                        DeviceOption.NewOption2 = 0;
                        DeviceOption.StartWriteOption = 0;
                    }

                    // While flagWaitLoad is set, the pass does no device polling, hardware
                    // commands or reads, and only sleeps.
                    if (!flagWaitLoad)
                    {
                        if (TimerW_PanDevice.ElapsedMilliseconds > 2000)
                        {
                            try
                            {
                                // If an exception skips the Restart below, the stopped watch still
                                // reads over 2000 ms, so the next pass polls again.
                                TimerW_PanDevice.Stop();

                                SNT = FoundPan500();

                                // Only a non-empty serial different from the stored one counts as
                                // a new device: it forces a sweep table resend and reloads the
                                // calibration values. The same serial as before matches neither
                                // branch and changes nothing.
                                if ((SNT != "") && SNT != SerialVEM)
                                {
                                    SerialVEM = SNT;
                                    ForceSendSweepTable = true;

                                    if (CmdGetIF1FreqAndGlbOffsetLevel(ref FreqAutoTaratura, ref ValueAutotaratura, ref FrequenzaTaratura) >= 0)
                                    {
                                        FreqValue728dll.UiVal = FreqAutoTaratura;
                                        OffsetLevdll.UiVal = ValueAutotaratura;
                                        maschera = true;
                                    }
                                    reportError = 0;
                                    ErrorStr = "PAN500:" + SerialVEM;
                                    UpdateVemSerialCb(ErrorStr);
                                }
                                else if ((SNT == null) || (SNT == ""))
                                {
                                    // With no device found and no Taratura running, maschera is
                                    // cleared so a Taratura cannot start; during a Taratura the
                                    // REPORT_SIZE bit is set instead.
                                    if (!AutoTaraturaGO)
                                    {
                                        maschera = false;
                                    }
                                    else
                                    { // l'apparato è spento mentre sto facendo la taratura pan500
                                        reportError |= REPORT_SIZE;
                                    }

                                    UpdateVemSerialCb("PAN500:not found!");
                                }

                                // Appends one letter per set bit inside parentheses, so bits 1 and
                                // REPORT_SIZE give (fx).
                                if (reportError != 0)
                                {
                                    ErrorStr = "PAN500:" + SerialVEM + " FailAdj!(";
                                    if ((reportError & 1) != 0)
                                    {
                                        ErrorStr += "f";
                                    }
                                    if ((reportError & 2) != 0)
                                    {
                                        ErrorStr += "l";
                                    }
                                    if ((reportError & REPORT_SIZE) != 0)
                                    {
                                        ErrorStr += "x";
                                    }
                                    ErrorStr += ")";
                                    UpdateVemSerialCb(ErrorStr);
                                }
                                TimerW_PanDevice.Restart();
                            }
                            catch (Exception ex)
                            {
                                string SRINGADEBUG = "GPSmap exc: " + ex.Message;
                                WriteDebug(SRINGADEBUG);
                            }
                        }

                        // SendSignalVEM and SendTaraturaValue are one-shot requests, each cleared
                        // right after its command is sent.
                        if (SendSignalVEM)
                        {
                            CmdEnableSignalVEM(SignalVEMCBUS);
                            SendSignalVEM = false;
                        }

                        if (SendTaraturaValue)
                        {
                            CmdSetIF1FreqAndGlbOffsetLevel(FreqValue728dll.UiVal, (float)(OffsetLevdll.UiVal));

                            SendTaraturaValue = false;
                        }

                        // The table is rebuilt before CheckHwVariables runs, so any resend in this
                        // pass uses the new sweep settings.
                        if (((StartFrequencySweep.HwVal != StartFrequencySweep.UiVal) || (StopFrequencySweep.HwVal != StopFrequencySweep.UiVal) || (SweepPointN.UiVal != SweepPointN.HwVal) || (CenterFreqManual.UiVal != CenterFreqManual.HwVal)) || EndTaratura)
                        {
                            FreqTable = GenerateFreqTable();
                        }
                        // Recomputed every pass; true only when a scan setting changed or
                        // EndTaratura is set.
                        ForceSetHwNco = false;

                        if (((StartFrequency.HwVal != StartFrequency.UiVal) || (StopFrequency.HwVal != StopFrequency.UiVal) || (ScanPointN.HwVal != ScanPointN.UiVal) || (CenterFreqManual.UiVal != CenterFreqManual.HwVal)) || EndTaratura)
                        {
                            ForceSetHwNco = true;

                            // EndTaratura is used by both checks above and then cleared here,
                            // which also hides the Taratura view.
                            if (EndTaratura)
                            {
                                EndTaratura = false;
                                plotter_scan.ViewTaraturaEnabled = false;
                            }
                        }



                        //Excute Request
                        if (CheckHwVariables())
                        {
                            // Both requested counts go back to zero whenever the hardware is
                            // reconfigured.
                            nPowerChannelsRequested = 0;
                            nSpectrumPointsRequested = 0;

                            CmdEnableExtIoCommunication(false);

                            // These scan values are not part of UpdateHwVariables, so they are
                            // copied here, and the NCO is set to the current centre frequency.
                            if (ForceSetHwNco)
                            {
                                StartFrequency.HwVal = StartFrequency.UiVal;
                                StopFrequency.HwVal = StopFrequency.UiVal;
                                ScanPointN.HwVal = ScanPointN.UiVal;

                                hwNcoFrequency = CenterFreqManual.UiVal;
                                CmdSetFpgaNco(0, hwNcoFrequency);
                            }

                            //Update Plot Settings
                            ChangePlotParams(MaxFrequencySpan.UiVal);

                            // Runs after ChangePlotParams, which reads UiVal, so from here on
                            // every HwVal matches what was just sent.
                            UpdateHwVariables();

                            NCOSpan = GloabalSpan.HwVal;
                            // The span is widened only for the two largest values: 2500000 becomes
                            // 2550000, read later as a window from -1275000 to 1275000.
                            SpanAutoTaratura = ((NCOSpan == 5000000) || (NCOSpan == 2500000)) ? (NCOSpan + 50000) : NCOSpan;

                            // Taratura setup needs both the request and a device whose values
                            // loaded; it restarts the cycle count and tunes the NCO to
                            // FrequenzaTaratura times MinimumSpan.
                            if (AutoTaraturaGO && (maschera != false))
                            {
                                CounterCicliTaratura = 0;
                                plotter_scan.ViewTaraturaEnabled = true;

                                double NcoTaratura = FrequenzaTaratura * MinimumSpan;
                                CmdSetFpgaNco(0, NcoTaratura);
                                // Taratura sets up with 2 as the first argument, where the normal
                                // branch passes HwFpgaConfigHW.
                                CmdSetFpgaFout(2, FirstRun);

                                //Per avere Max - Min costanti a 100kHz
                                CmdReadSpectrumParams(2, -50000, 50000, FilterBwPreset[BwFilterIdx.UiVal], FilterBwPresetStep[BwFilterIdx.UiVal], true, 2);

                                //Crea vettore taratura
                                FreqTable = GenerateFreqTableTaratura(FrequenzaTaratura);

                                // Sends the table built for FrequenzaTaratura, with 32 as the
                                // second argument against 4 in the normal branch.
                                CmdSendSweepTable(FreqTable, 32);
                            }
                            else
                            {
                                CmdSetFpgaFout(HwFpgaConfigHW, FirstRun);
                                // In TETRA mode the read parameters carry zero bandwidth and step
                                // and a false flag; other modes pass the FilterBwPreset and
                                // FilterBwPresetStep entries at BwFilterIdx.
                                if (MODE_pan == (MODEPAN.TETRA))
                                {
                                    CmdReadSpectrumParams(HwFpgaConfigHW, -(int)(SpanAutoTaratura / 2), (int)(SpanAutoTaratura / 2), (int)0, (int)0, false, 2);
                                }
                                else
                                {
                                    CmdReadSpectrumParams(HwFpgaConfigHW, -SpanAutoTaratura / 2, SpanAutoTaratura / 2, FilterBwPreset[BwFilterIdx.UiVal], FilterBwPresetStep[BwFilterIdx.UiVal], true, 2);
                                }

                                CmdSendSweepTable(FreqTable, 4);
                            }

                            // Only the first reconfiguration after the thread starts gets FirstRun
                            // as 1.
                            FirstRun = 0;
                        }

                        int readOk = 0;



                        if (AutoTaraturaGO)
                        {
                            if (maschera)
                            {
                                // SpanAutoTaratura keeps its value between passes and is
                                // recomputed only by the reconfiguration block, so during the
                                // cycle count the read window is set from MaxTimeStepMs. When the
                                // count reaches DEFAULT_MAX_OUTPUT_POWER_ATTENUATION the run ends
                                // and the flags set below force normal settings to be rebuilt and
                                // resent on the next pass.
                                if (CounterCicliTaratura < DEFAULT_MAX_OUTPUT_POWER_ATTENUATION)
                                {
                                    SpanAutoTaratura = MaxTimeStepMs;

                                    CounterCicliTaratura++;
                                }
                                else
                                {
                                    // The return value becomes the error mask, so a non-zero
                                    // result shows as letters after the serial at the next device
                                    // poll.
                                    reportError = CmdSendSweepTable(FreqTable, VNA_CMD_SET_TARATURA_OFF);
                                    CmdGetTaratura();
                                    AutoTaraturaGO = false;
                                    EndTaratura = true;
                                    ForceSetHwNco = true;
                                    ForceSendSweepTable = true;
                                }
                            }
                        }

                        // Reads a window from minus to plus half of SpanAutoTaratura; the point
                        // arrays and counts come back by reference.
                        readOk = CmdRead5MHzSpectrum(-(int)(SpanAutoTaratura / 2), (int)(SpanAutoTaratura / 2), 2, ref nSpectrumPoints, ref nPowerChannels, ref spectrumPoints, ref powerChannels);

                        // Plot data is used only on a non-negative result with at least one point;
                        // otherwise the code is written to the debug log.
                        if ((readOk >= 0) && nSpectrumPoints > 0)
                        {
                            try
                            {
                                #region Plotting

                                // Column in the displayed window; 0 at the window's first bin, one
                                // step per bin.
                                int plotChPoint = 0;
                                // Offset added to every spectrum bin: AntennaGain when the antenna
                                // factor is on, plus 107 when units are not dBm, so a gain of 5
                                // gives 112. Channel powers get only the gain.
                                double AntennaFactor = 0;

                                // Rescales PointDiv when the spectrum length changes and
                                // re-initialises the plot so it matches.
                                if (spectrumPoints.Length != PointDiv[PointDiv.Length - 1])
                                {
                                    for (int i = 0; i < PointDiv.Length; ++i)
                                    {
                                        PointDiv[i] = (int)(spectrumPoints.Length / (Math.Pow(2, (PointDiv.Length - 1 - i))));
                                    }
                                    InitPlotCb(true);
                                }

                                if (EnableAntennaFact)
                                {
                                    double Frequency = CenterFreqManual.UiVal;
                                    AntennaFactor = AntennaGain.UiVal;

                                    for (int i = 0; i < powerChannels.Length; ++i)
                                    {
                                        powerChannels[i] += (float)AntennaFactor;
                                    }
                                }

                                if (!Units_dBm)
                                {
                                    AntennaFactor += 107.0;
                                }

                                // Centre bin on a 2048 scale; with SweepPointN 1001 and
                                // CwStopPointIdx 500 it is (501 * 2048) / 1001 = 1025.
                                int midFreqBin = ((SweepPointN.UiVal - CwStopPointIdx.UiVal) * 2048) / SweepPointN.UiVal;

                                // Reset each pass and rebuilt by the peak scan below.
                                plotter_scan.MaxLevelPloted = -200;

                                int locStartViewFreqBin;
                                int locEndViewFreqBin;

                                // The window is PointDiv[SpectrumPoint] bins centred on midFreqBin
                                // and kept inside PointDiv[3]. With 2048 and 512: centre 1025
                                // gives 769..1281, centre 1900 is clamped to 1536..2048, centre
                                // 200 gives 0..512.
                                if (midFreqBin > PointDiv[SpectrumPoint.UiVal] / 2)
                                {
                                    locStartViewFreqBin = midFreqBin - PointDiv[SpectrumPoint.UiVal] / 2;
                                    locEndViewFreqBin = midFreqBin + PointDiv[SpectrumPoint.UiVal] / 2;
                                    if (locEndViewFreqBin >= PointDiv[3])
                                    {
                                        locEndViewFreqBin = PointDiv[3];
                                        locStartViewFreqBin = PointDiv[3] - PointDiv[SpectrumPoint.UiVal];
                                    }
                                }
                                else
                                {
                                    locStartViewFreqBin = 0;
                                    locEndViewFreqBin = PointDiv[SpectrumPoint.UiVal];
                                }

                                plotChPoint = 0;
                                // Stores this sweep in row PlotAvgIndex; only once every row has
                                // been filled does it send the mean of the first PlotAvgDepth
                                // rows, so rows -80, -82, -78, -80 plot as -80.
                                for (int i = locStartViewFreqBin; i < locEndViewFreqBin; ++i)
                                {
                                    double val = spectrumPoints[i] + AntennaFactor;
                                    PlotArray[PlotAvgIndex, i] = val;

                                    if (PlotArrayFull)
                                    {
                                        val = 0;
                                        for (int j = 0; j < PlotAvgDepth.UiVal; ++j)
                                        {
                                            val = val + PlotArray[j, i];
                                        }
                                        val = val / PlotAvgDepth.UiVal;

                                        plotter_scan.AddData(val);

                                        if (plotter_scan.EnMaxHold)
                                        {
                                            // Hold arrays are rebuilt when the plot length
                                            // changes, and the reset flag makes the next pass seed
                                            // them.
                                            if ((plotter_scan.YdataMaxH == null) || plotter_scan.YdataMaxH.Length != plotter_scan.Ydata.Length)
                                            {
                                                plotter_scan.YdataMaxH = new double[PointDiv[SpectrumPoint.UiVal]];
                                                YDemodDataMaxH = new double[PointDiv[SpectrumPoint.UiVal]];
                                                ResetMaxHoldFlag_Demod = true;
                                            }

                                            // The channel max-hold array starts at -1000 so any
                                            // real reading replaces it.
                                            if ((plotter_scan.PowerValuesMaxHold == null) || (nPowerChannels != plotter_scan.PowerValuesMaxHold.Length))
                                            {
                                                plotter_scan.PowerValuesMaxHold = new float[nPowerChannels];
                                                YCPMaxH = new float[nPowerChannels];

                                                for (int j = 0; j < nPowerChannels; ++j)
                                                {
                                                    YCPMaxH[j] = -1000;
                                                }
                                            }

                                            if (ResetMaxHoldFlag_Demod)
                                            {
                                                YDemodDataMaxH[plotChPoint] = val;
                                            }
                                            else
                                            {
                                                if (YDemodDataMaxH[plotChPoint] < val)
                                                {
                                                    YDemodDataMaxH[plotChPoint] = val;
                                                }
                                            }

                                            plotter_scan.YdataMaxH[plotChPoint] = YDemodDataMaxH[plotChPoint];

                                            // Channel powers are held along the same column index,
                                            // only for the first nPowerChannels columns.
                                            if (plotChPoint < nPowerChannels)
                                            {
                                                if (ResetMaxHoldFlag_Demod)
                                                {
                                                    YCPMaxH[plotChPoint] = powerChannels[plotChPoint];
                                                }
                                                else
                                                {
                                                    if (YCPMaxH[plotChPoint] < powerChannels[plotChPoint])
                                                    {
                                                        YCPMaxH[plotChPoint] = powerChannels[plotChPoint];
                                                    }
                                                }

                                                plotter_scan.PowerValuesMaxHold[plotChPoint] = YCPMaxH[plotChPoint];
                                            }

                                            // Cleared only at the window's last bin so the whole
                                            // window is seeded in the same pass.
                                            if (ResetMaxHoldFlag_Demod)
                                            {
                                                if (i == (locEndViewFreqBin - 1))
                                                    ResetMaxHoldFlag_Demod = false;
                                            }
                                        }


                                        // Mirrors the max hold with the comparison reversed,
                                        // keeping the lowest value per column.
                                        if (plotter_scan.EnMinHold)
                                        {
                                            if ((plotter_scan.YdataMinH == null) || plotter_scan.YdataMinH.Length != plotter_scan.Ydata.Length)
                                            {
                                                plotter_scan.YdataMinH = new double[PointDiv[SpectrumPoint.UiVal]];
                                                YDemodDataMinH = new double[PointDiv[SpectrumPoint.UiVal]];
                                                ResetMinHoldFlag_Demod = true;
                                            }

                                            if ((plotter_scan.PowerValuesMinHold == null) || (nPowerChannels != plotter_scan.PowerValuesMinHold.Length))
                                            {
                                                plotter_scan.PowerValuesMinHold = new float[nPowerChannels];
                                                YCPMinH = new float[nPowerChannels];
                                            }

                                            if (ResetMinHoldFlag_Demod)
                                            {
                                                YDemodDataMinH[plotChPoint] = val;
                                            }
                                            else
                                            {
                                                if (YDemodDataMinH[plotChPoint] > val)
                                                {
                                                    YDemodDataMinH[plotChPoint] = val;
                                                }
                                            }

                                            plotter_scan.YdataMinH[plotChPoint] = YDemodDataMinH[plotChPoint];

                                            if (plotChPoint < nPowerChannels)
                                            {
                                                if (ResetMinHoldFlag_Demod)
                                                {
                                                    YCPMinH[plotChPoint] = powerChannels[plotChPoint];
                                                }
                                                else
                                                {
                                                    if (YCPMinH[plotChPoint] > powerChannels[plotChPoint])
                                                    {
                                                        YCPMinH[plotChPoint] = powerChannels[plotChPoint];
                                                    }
                                                }

                                                plotter_scan.PowerValuesMinHold[plotChPoint] = YCPMinH[plotChPoint];
                                            }

                                            if (ResetMinHoldFlag_Demod)
                                            {
                                                if (i == (locEndViewFreqBin - 1))
                                                    ResetMinHoldFlag_Demod = false;
                                            }
                                        }
                                    }

                                    plotChPoint++;
                                }

                                // A second window of PointDiv[0] bins around midFreqBin sets only
                                // MaxLevelPloted. If it would run past the spectrum end it becomes
                                // the whole spectrum from bin 0.
                                if (midFreqBin > PointDiv[0] / 2)
                                {
                                    locStartViewFreqBin = midFreqBin - PointDiv[0] / 2;
                                    locEndViewFreqBin = midFreqBin + PointDiv[0] / 2;
                                    if (locEndViewFreqBin >= spectrumPoints.Length)
                                    {
                                        locEndViewFreqBin = spectrumPoints.Length;
                                        locStartViewFreqBin = 0;
                                    }
                                }
                                else
                                {
                                    locStartViewFreqBin = 0;
                                    locEndViewFreqBin = PointDiv[0];
                                }

                                for (int i = locStartViewFreqBin; i < locEndViewFreqBin; ++i)
                                {
                                    double val = spectrumPoints[i] + AntennaFactor;

                                    if (plotter_scan.MaxLevelPloted < val)
                                    {
                                        plotter_scan.MaxLevelPloted = val;
                                    }
                                }

                                // The channel power table is skipped during a Taratura run and in
                                // the pass that ends it.
                                if (!AutoTaraturaGO && !EndTaratura)
                                {
                                    #region OldTetra
                                    // With a non-zero view mode, power arrays, zoom and channel
                                    // line points are rebuilt when the channel count changes or
                                    // RecalculatePointCP is set.
                                    if ((int)CP_ModeView != 0)
                                    {
                                        if ((plotter_scan.PowerValues == null) || plotter_scan.PowerValues.Length != nPowerChannels || RecalculatePointCP)
                                        {
                                            plotter_scan.PowerValues = new float[nPowerChannels];
                                            GlobalPowerValues = new float[nPowerChannels];
                                            InitGlobalPower();

                                            ChangePlotParamsZoom();

                                            CalculateCPlinePoint(nPowerChannels);
                                            InitPlotCb(true);
                                            RecalculatePointCP = false;
                                        }
                                    }


                                    CalculateCPpowerGrid(powerChannels);
                                    // The grid holds one row more than the channel count; a
                                    // mismatch or RefrechCPtable rebuilds it and selects the
                                    // middle channel, otherwise rows are updated in place.
                                    if (((gridCPmap.RowCount - 1 != nPowerChannels)) || RefrechCPtable)
                                    {
                                        plotter_scan.PowerValues = new float[nPowerChannels];
                                        GlobalPowerValues = new float[nPowerChannels];
                                        InitGlobalPower();
                                        ClearSelectGrid();

                                        AddgridDelegate(powerChannels);
                                        CalculateChStart_ChStopDelegate(powerChannels.Length);

                                        SelectGrid(nPowerChannels / 2, true);

                                        RefrechCPtable = false;

                                    }
                                    else if ((gridCPmap.RowCount - 1 == nPowerChannels))
                                    {
                                        UpdategridDelegate(powerChannels);
                                        SelectGrid(nPowerChannels / 2, false);
                                    }

                                    // Power values are copied to the plotter only when the grid
                                    // matches the channel count.
                                    if (gridCPmap.RowCount - 1 == nPowerChannels)
                                    {
                                        for (int i = 0; i < nPowerChannels; ++i)
                                        {
                                            plotter_scan.PowerValues[i] = powerChannels[i];
                                        }
                                    }
                                    #endregion
                                }

                                // Ring index over PlotAvgDepth rows: with a depth of 4 it runs 0,
                                // 1, 2, 3, then wraps to 0 and marks the array full.
                                if (PlotAvgIndex < PlotAvgDepth.UiVal - 1)
                                {
                                    PlotAvgIndex++;
                                }
                                else
                                {
                                    PlotAvgIndex = 0;
                                    PlotArrayFull = true;
                                }

                                #endregion
                            }
                            catch (Exception ex)
                            {
                                // A plotting error is logged and the pass still refreshes the plot
                                // below.
                                string SRINGADEBUG = "GPSmap exc: " + ex.Message;
                                WriteDebug(SRINGADEBUG);
                            }
                        }
                        else
                        {
                            string DebugFreq = "GPSmap Error: " + readOk.ToString();
                            WriteDebug(DebugFreq);
                        }

                        // Refreshed every pass that reaches here, whether or not the read
                        // succeeded.
                        RefreshPlotCb();
                    }

                    // Pause between passes in milliseconds, taken from UIResfreshTime.
                    Thread.Sleep(UIResfreshTime.UiVal);
                }
                catch (Exception ex)
                {
                    // Logs an error from anywhere in the pass; the loop then starts its next pass.
                    string SRINGADEBUG = "GPSmap Loop exc: " + ex.Message;
                    WriteDebug(SRINGADEBUG);
                }
            }
        }
        #endregion
    }
}
