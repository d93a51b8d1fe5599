/*
 * Startup part of the main form: it sets field defaults, builds the frequency and sweep
 * parameters, and runs two background threads. The constructor reads the hardware info first,
 * because the save and preset folder paths are built from its Company and NameProduct fields. A
 * knob thread polls a rotary encoder and passes turns and button releases to CurrentMenu until
 * RunKnobThread is cleared. For the VNA worker, CheckHwVariables reports when any UI value differs
 * from the value last marked as sent, and UpdateHwVariables then copies the UI values over so the
 * next check returns false.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using System.Security.Cryptography;
using System.Diagnostics;

namespace VECTOR
{
    public partial class TetraForm : Form
    {
    private DoubleParameter     StepKnobRatio = new DoubleParameter(10.0, 0.0, 1.0, 100.0, 1.0, 1.0, 1.0);

    private bool MultiLAC = true;

        private IntParameter NeighboursSearch = new IntParameter(0, 0, 1, 1, 0, 1,1);
    
        private double[] PointPerDiv_Unassigned = { 1.0, 2.0, 5.0, 10.0, 20.0 };
        private double[] PointPerDiv_LogMag = { 1.0, 2.0, 5.0, 10.0, 20.0 };
        /// <summary>
        /// Filled in the constructor in the order PointPerDiv_Unassigned, then PointPerDiv_LogMag,
        /// so those arrays sit at index 0 and 1.
        /// </summary>
        private List<double[]> PointPerDivPreset = new List<double[]>();


        private IntParameter[] PointPerDivIdx         = { new IntParameter    (3, 3, 1, 4, 0, 1, 1) };

        private DoubleParameter[] RefLevel            = { new DoubleParameter (-40.0,  -40.0,  10.0,   100.0,  -200.0,  10.0,  0.1 ) };
        private DoubleParameter[] RefPosition         = { new DoubleParameter ( 8.0,     8.0,   1.0,    8.0,     0.0,    1.0,  1.0 ) };

        private IntParameter FreqValue728dll = new IntParameter(728000000, 0, 1, 1000000000, 100000000, 1, 1);
        private DoubleParameter OffsetLevdll = new DoubleParameter(0, 0, 0.1, 200, -200, 0.1, 0.1);
        private bool FirstReadOffsetParam = true;
       
     


        private int indexSelectedRow = -1;

        /// <summary>
        /// Indexed through TimeScanTetraIdx, which the constructor builds from Length - 1 = 4, the
        /// last valid index here.
        /// </summary>
        private int[] TimeScanIncrStepPresets = { 200, 300, 500, 800, 1000 };

        /// <summary>
        /// Passed to the Start, Stop, Center, CenterManual and Span frequency parameters in the
        /// constructor.
        /// </summary>
        private double[] FreqIncrStepPresets = { 
                                                 0.000001,0.000002,
                                                 0.000005,0.00001,0.00002,0.00005,
                                                 0.0001,0.0002,0.0005,0.001,0.002,
                                                 0.005,0.01,0.0125,0.02, 0.05,0.1,0.2,
                                                 0.5, 1.0, 2.0, 5.0, 10.0,20.0,50.0,100.0,200.0,500.0,1000.0 };

        private double[] FreqStepIncrStepPresets = { 
                                                 0.00001,0.00002,
                                                 0.00005,0.0001,0.0002,0.0005,0.001,0.002,0.005,
                                                 0.01,0.02, 0.05,0.1,0.2,0.5, 1.0 };


        private EVRIVEX_FastPlotterControl.ModeConstellation ConstellationType = EVRIVEX_FastPlotterControl.ModeConstellation.Line;

        public enum ModeWork : int
        {
            Scan,
            Manual
        }
        public ModeWork TetraMode = ModeWork.Manual;

        public List<TetraInfo> BufferTetraScan = new List<TetraInfo>();

        /// <summary>
        /// Four entries, so SweepPointNumberIdx is built with Length - 1 = 3.
        /// </summary>
        private int[] SweepPointNumberPreset = { 201, 401, 801, 1001 };




        private double MinFreq = MinFreqVna;
        private double MaxFreq = 3000.0;



        Boolean UseHW = true;
        private int IdBattery = -1;

        readonly System.Threading.Mutex MutexDebug = new System.Threading.Mutex();

        private OnScreenKeyboardInterface   OskInterface = new OnScreenKeyboardInterface();

        private Option DeviceOption = new Option();

        public DeviceInfoHwClass DeviceInfoHw = new DeviceInfoHwClass();

        private IntParameter TetraManualLogEnable = new IntParameter(0, 0, 1, 1, 0, 1, 1);
        private bool ResetMaxHoldFlag_Demod = true;
        private bool ResetMinHoldFlag_Demod = true;
        private IntParameter PlotAvgDepth = new IntParameter(1, 1, 1, 32, 1, 1, 1);
        /// <summary>
        /// 32 × 16384 doubles, which allocates 4,194,304 bytes with each form instance.
        /// </summary>
        private double[,] PlotArray = new double[32, 16384];
        public Marker[] markers = new Marker[8];

        /// <summary>
        /// Shifting 0x0200 left by 16 places it in the upper half-word: 0x02000000, or 33,554,432.
        /// </summary>
        private int MeasurementConfig = 0x0200 << 16;
        private int HwFpgaConfig = 2;
        private int WinType = 4;


         IntParameter     UIResfreshTime = new IntParameter(1, 1, 1, 10000, 1, 100, 1);

        private UserCalibration UserCalS11 = new UserCalibration();
        private UserCalibration UserCalS21 = new UserCalibration();

        private List<PowerMeasureStruct> MeasureList      = new List<PowerMeasureStruct>();

        private IntParameter     SpectrumPoint            = new IntParameter(3, 1, 1, 3, 0, 1, 1);
        private IntParameter     SpectrumPoint_Small      = new IntParameter(1, 1, 1, 3, 0, 1, 1);
        /// <summary>
        /// PointDiv, PointDivSpan and both label arrays have four entries each and are read by the
        /// same index; the span values double at each step: 20000, 40000, 80000, 160000.
        /// </summary>
        private int[] PointDiv =                        { 212, 426, 852, 1706 };
        private int[] PointDivSpan =                    { 20000, 40000, 80000, 160000 };
        private string[] PointDivLabel =                { "2KHz/div", "5KHz/div" , "10KHz/div", "20KHz/div"};
        private string[] PointDivLabel_small =          { "4KHz/div", "10KHz/div", "20KHz/div", "40KHz/div" };


        private IntParameter zoomIndexPoint = new IntParameter(0, 0, 1, 10, 0, 1, 1);
        private IntParameter GloabalSpan = new IntParameter(192000, 0, 1, 5000000, 1000, 1000, 1000);
        private int LastLACscan = -1;
        private int LastMN = -1;
        private int LastFN = -1;
        private bool VerifyMN_FN = true;

        private DoubleParameter AntennaGain = new DoubleParameter(0, 0, 1, 1000, -1000, 1, 1);
        private bool EnableAutoTaraturaIniziale = true;

        string DefaultPrintScreenDir = "";
        string DefaultTraceDir = "";
        string DefaultReportDir = "";
        string DefaultAntennaDir = "";

        string PrintScreenDir = "";
        string TraceDir = "";
        string ReportDir = "";

        string DefaultPresetDir = "";
        string FileTetraPrefix =  "TETRA";


        Boolean PerfCounterOk = true;

        /// <summary>
        /// Relative path, so it resolves against the process working directory.
        /// </summary>
        private string SettingFilePath = "Settings.xml";
        private double[] MedieBattValue = new double[5];
        private double[] MedieBattValueOld = new double[5];

        /// <summary>
        /// InitializeComponent runs first so the designer controls exist before anything else
        /// touches them.
        /// </summary>
        public TetraForm()
        {
            InitializeComponent();

            // Fills DeviceInfoHw through ref; this must come before the folder strings below,
            // which read its Company and NameProduct.
            CmdGetDeviceInfoHw(ref this.DeviceInfoHw);

            

            PointPerDivPreset.Add(PointPerDiv_Unassigned);

            PointPerDivPreset.Add(PointPerDiv_LogMag);

            // Built here instead of at the declaration because C# field initializers cannot read
            // instance fields such as MaxFreq or FreqIncrStepPresets.
            StartFrequency = new DoubleParameter(1.0, 0.0, MinFreqVna, MaxFreq, MinFreq, FreqIncrStepPresets);
            StopFrequency = new DoubleParameter(StopFrequencyDefault, 0.0, MinFreqVna, MaxFreq, MinFreq, FreqIncrStepPresets);
            StepFrequency = new IntParameter(1250000, 0, 1, MaxFreqStep, 1, 10000, 1);
            CenterFrequency = new DoubleParameter(CenterFrequencyDefault, 0.0, MinFreqVna, MaxFreq, MinFreq, FreqIncrStepPresets);
            FrequencySpan = new DoubleParameter(FrequencySpanDefault, 0.0, MinFreqVna, MaxFreq - MinFreq, MinimumSpan, FreqIncrStepPresets);
            CenterFreqManual = new DoubleParameter(CenterFrequencyDefault, 0.0, MinFreqVna, MaxFreq, MinFreq, FreqIncrStepPresets);
            TetraChannel = new IntParameter(1, 0, 1, 10000, 0, 10000, 1);
            TimeScanTetra = new IntParameter(200, 0, 1, MaxTimeStepMs, 1, 1, 1);
            // Derived from the preset array length, so adding an entry to TimeScanIncrStepPresets
            // needs no change here.
            TimeScanTetraIdx = new IntParameter(1, 0, 1, TimeScanIncrStepPresets.Length - 1, 0, 1, 1);
            SweepPointN = new IntParameter(SweepPointNDefault, 0, 1, 1001, 1, 1, 1);
            ScanPointN = new IntParameter(SweepPointNDefault, 0, 1, 10000, 1, 1, 1);
            SweepPointNumberIdx = new IntParameter(1, 0, 1, SweepPointNumberPreset.Length - 1, 0, 1, 1);
            CwStopPointIdx = new UshortParameter(DEFAULT_MAX_OUTPUT_POWER_ATTENUATION, 0, 1, 1000, 0, 100, 1);

            // Each path is <Documents>\<Company>\<NameProduct>\..., with Personal giving the
            // user's Documents folder and backslash separators written out by hand.
            DefaultPrintScreenDir = String.Format("{0}\\{1}\\{2}\\Saves\\Printscreen", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultTraceDir       = String.Format("{0}\\{1}\\{2}\\Saves\\Trace"      , Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultReportDir      = String.Format("{0}\\{1}\\{2}\\Saves\\Report"     , Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            // The working folders start equal to the defaults and can later differ from them while
            // the Default fields keep the base paths.
            PrintScreenDir        = DefaultPrintScreenDir;
            TraceDir              = DefaultTraceDir;
            ReportDir             = DefaultReportDir;
            DefaultPresetDir = String.Format("{0}\\{1}\\{2}\\Presets", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultAntennaDir     = String.Format("{0}\\{1}\\{2}\\Corrections", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);


            LoadLogo();

        }

        public int NewInstrumentModeId = 6;
        #region Knob encoder Functions
        /// <summary>
        /// The thread is created only when KnobConnected is true, which is why StopKnobThread
        /// checks KnobThread for null.
        /// </summary>
        private void StartKnobThread()
        {
            if (KnobConnected)
            {
                KnobThread = new Thread(this.KnobThreadLoop);
                RunKnobThread = true;
                KnobThread.Start();
            }
        }


        /// <summary>
        /// Clears the flag, then gives the loop 300 ms to see it; if the thread is still alive it
        /// waits a further 100 ms and then aborts it.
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
        /// Polls the encoder: b is the raw position, j the button state, and i the position from
        /// which the last rotation was measured.
        /// </summary>
        private void KnobThreadLoop()
        {
            int i = 0;
            int b = 0, j = 0, Outcome;
            bool FirstSample = true;
            bool buttonPressed = false;
            Stopwatch timeoutSw = new Stopwatch();

            try
            {
                while (RunKnobThread)
                {
                    // Reads are held back until FormLoaded is set, so no menu call happens before
                    // the form is shown.
                    while ((FormLoaded == false))
                    {
                        Thread.Sleep(100);
                    }


                    // A negative outcome shows a message box from this worker thread, clears both
                    // flags and leaves the loop, so the knob stays off until the thread is
                    // restarted.
                    Outcome = PNA4500EncoderInterface.PNA4500EncoderInterfaceClass.ReadKnob(ref b, ref j);

                    if (Outcome < 0)
                    {
                        MessageBox.Show("VNA_KnobReadValue returns " + Outcome);
                        KnobConnected = false;
                        RunKnobThread = false;
                        break;
                    }
                    else
                    {
                        //OnClikDown - when user hold knob
                        if (j > 1)
                        {
                            // j > 1 counts as held; the stopwatch restarts only on the change from
                            // released to held, not on every poll while held.
                            if (!buttonPressed)
                            {
                                buttonPressed = true;
                                timeoutSw.Reset();
                                timeoutSw.Start();
                            }
                        }
                        else
                        {
                            if(buttonPressed) //OnClickUp - when user relax knob
                            {
                                timeoutSw.Stop();
                                Int64 delay = timeoutSw.ElapsedMilliseconds;
                                // A release is handled as a key press only if the button was held
                                // for more than 100 ms, which drops short bounces. The stopwatch
                                // is reset when each press begins, so ElapsedMilliseconds covers
                                // only the current press.
                                if (delay > 100)
                                {
                                    CurrentMenu.KnobKeyFunction();
                                }
                                buttonPressed = false;
                            }
                        }
                        
                    }


                    // The first sample only sets the baseline; later ones divide the raw change by
                    // 4 with integer truncation. Example: with a change of 3, diff is 0 and i is
                    // kept, so counts pile up; a later change of 5 gives 1, and i = b drops the
                    // leftover 1.
                    int diff = 0;
                    if (FirstSample)
                    {
                        i = b;
                        FirstSample = false;
                    }
                    else
                    {
                        diff = (b - i);
                        diff = diff / 4;
                    }

                    // A change beyond ±16000 after division, that is beyond ±64000 raw counts, is
                    // discarded and the baseline is moved to the current position.
                    if (diff > 16000 || diff < -16000)
                    {
                        diff = 0;
                        i = b;
                    }


                    if (diff != 0)
                    {

                          if (diff > 0)
                          {
                              // diff is an int and UiVal a double, so this divides as a double:
                              // with UiVal at 10, a diff of 3 passes 0.3.
                              CurrentMenu.KnobFunction(IncrDirection.Up, diff / StepKnobRatio.UiVal);
                              i = b;
                          }
                          else
                          {
                              // Negated so KnobFunction gets a positive amount, with the direction
                              // carried by IncrDirection.Down.
                              CurrentMenu.KnobFunction(IncrDirection.Down, -1 * diff / StepKnobRatio.UiVal);
                              i = b;
                          }
                    }


                }

                // Runs once, after the loop ends; inside the loop successive reads have no pause
                // except while waiting for FormLoaded.
                Thread.Sleep(100);
            }
            catch (SystemException e)
            {
                // SystemException includes the ThreadAbortException raised by Abort in
                // StopKnobThread, which the runtime raises again after this block.
                WriteDebug("Encoder Err " + e.Message);
            }
        }
        #endregion
        #region Vna Functions
        /// <summary>
        /// True when any UI value differs from its HwVal, when the calibration modes differ, or
        /// when ForceSendSweepTable is set.
        /// </summary>
        private bool CheckHwVariables()
        {
            return
                (CenterFrequency.HwVal != CenterFrequency.UiVal) ||
                (CenterFreqManual.HwVal != CenterFreqManual.UiVal) ||
                (FrequencySpan.HwVal != FrequencySpan.UiVal) ||
                (CwStopPointIdx.HwVal != CwStopPointIdx.UiVal) ||
                (SweepPointN.HwVal != SweepPointN.UiVal) ||
                (HWCalibMode != UICalibMode) ||
                (GloabalSpan.HwVal != GloabalSpan.UiVal) ||
              (TetraManualLogEnable.HwVal != TetraManualLogEnable.UiVal) ||
                  (StartFrequency.HwVal != StartFrequency.UiVal) ||
                  (StopFrequency.HwVal != StopFrequency.UiVal) ||
                  (ScanPointN.HwVal != ScanPointN.UiVal) ||
                (ForceSendSweepTable);
        }



        /// <summary>
        /// Must cover exactly the fields tested in CheckHwVariables; any one left out would keep
        /// that check returning true. Clearing ForceSendSweepTable ends a forced resend.
        /// </summary>
        private void UpdateHwVariables()
        {
            CenterFrequency.HwVal       = CenterFrequency.UiVal;
            CenterFreqManual.HwVal      = CenterFreqManual.UiVal;
            FrequencySpan.HwVal         = FrequencySpan.UiVal;
            CwStopPointIdx.HwVal        = CwStopPointIdx.UiVal;
            SweepPointN.HwVal           = SweepPointN.UiVal;
            HWCalibMode                 = UICalibMode;
            GloabalSpan.HwVal           = GloabalSpan.UiVal;
            TetraManualLogEnable.HwVal  = TetraManualLogEnable.UiVal;
            StartFrequency.HwVal        = StartFrequency.UiVal;
            StopFrequency.HwVal         = StopFrequency.UiVal;
            ScanPointN.HwVal            = ScanPointN.UiVal;
            ForceSendSweepTable = false;
        }


        /// <summary>
        /// Unlike the knob thread, this one starts with no connection check, so VnaThread is
        /// replaced on every call.
        /// </summary>
        private void StartVnaThread()
        {

            VnaThread = new Thread(this.VnaThreadLoop);
            RunVnaThread = true;
            VnaThread.Start();

        }

        /// <summary>
        /// Same shutdown order as the knob thread, but with a 500 ms grace period before the 100 ms
        /// join and the abort.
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
        #endregion
    }
}
