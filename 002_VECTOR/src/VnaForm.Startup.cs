/*
 * Sets up the form's starting state and runs two kinds of background work. The constructor fills
 * each setting with defaults, including per-trace and per-display-mode scale tables, sweep and
 * filter presets, markers and power limits. It then creates the controls, reads the device info
 * and builds the frequency parameters and the save directories from that info. A knob thread polls
 * an encoder every 100 ms and forwards button presses and rotation to CurrentMenu. The sweep
 * helpers compare UI values with the values last marked as sent, fetch per-filter minimum measure
 * times and merge marker frequencies into the frequency table. Start and stop methods share one
 * pattern: set a run flag, start the thread, then clear the flag, sleep, join briefly and abort.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using PNA4500EncoderInterface;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Security.Cryptography;

namespace VECTOR
{
    public partial class VnaForm : Form, IRemoteCmd
    {
        #region KNOB
        public VnaForm()
        {
            // The directory strings start empty so none is null before the device info is read;
            // their real values are built near the end of the constructor from DeviceInfoHw.
            DefaultPrintScreenDir = string.Empty;
            DefaultTraceDir = string.Empty;
            DefaultReportDir = string.Empty;
            PrintScreenDir = string.Empty;
            TraceDir = string.Empty;
            ReportDir = string.Empty; ;

            DefaultPresetDir = string.Empty;
            PresetDir = string.Empty;


            // MinFreq and MaxFreq must be set here, before StartFrequency, StopFrequency,
            // CenterFrequency and FrequencySpan are built from them after InitializeComponent.
            MinFreq = MinFreqVna;
            MaxFreq = 3000;
            CalibrationS11Enabled = true;
            CalibrationS21Enabled = true;
            // An empty array rather than null, so code can read its Length before any discrete
            // calibration frequencies exist.
            CalibDiscFrequencies = new uint[0];
            UIAlcCalibrationPoint = new AlcCalibrationPoint();
            HWAlcCalibrationPoint = new AlcCalibrationPoint();


            UseHW = true;
            MutexDebug = new Mutex();

            VnaMode = VNAMode.Auto;

            // 201 matches the first entry of SweepPointNumberPreset.
            numberOfPointsFromFile = 201;
            DeviceOption = new Option();
            DeviceInfoHw = new DeviceInfoHwClass();

            #region vectors initialization
            // KnobThreadLoop divides each rotation step count by StepKnobRatio.UiVal, so this
            // parameter sets how many knob steps make one unit of change.
            StepKnobRatio = new DoubleParameter(RefPositionMax, 0, 1, RefLevelDbMax, 1, 1, 1);

            // Each per-trace array has one slot per TraceChoice value below QuantityTraces, and
            // CheckFreqTablePoints indexes these arrays by trace number.
            TraceStateVector = new TraceState[(int)TraceChoice.QuantityTraces];
            TraceMeasVector = new TraceMeas[(int)TraceChoice.QuantityTraces];
            TraceFormatVector = new TraceFormat[(int)TraceChoice.QuantityTraces];
            TraceDisplayModeVector = new TraceDisplayMode[(int)TraceChoice.QuantityTraces];
            TraceAdvOptionVector = new TraceAdvOption[(int)TraceChoice.QuantityTraces];
            IsPlotterTraceBusy = new bool[(int)TraceChoice.QuantityTraces];



            // Scale-per-division choices for each display format. Some entries are the constants
            // RefPositionMax, MinFreqVna, RefLevelDbMax and RefLevelSwrMax, so those constants
            // also set these list values. Each list is added to PointPerDivPreset after
            // InitializeComponent.
            PointPerDiv_Unassigned = new double[] { 1, 2, 5, RefPositionMax, 20 };
            PointPerDiv_LogMag = new double[] { 1, 2, 5, RefPositionMax, 20 };
            PointPerDiv_Smith = new double[] { 3, 6, 9, 18 };
            PointPerDiv_Phase = new double[] { 1, 3, 6, 9, 18, 36 };
            PointPerDiv_Delay = new double[] { .05, MinFreqVna, .2, .5, 1, 2, 5, RefPositionMax, 20, 50, RefLevelDbMax };
            PointPerDiv_Polar = new double[] { 3, 6, 9, 18 };
            PointPerDiv_LinMag = new double[] { 1, 2, 5, RefPositionMax, 20, 50, RefLevelDbMax, RefLevelSwrMax, 500, 1000 };
            PointPerDiv_Real = new double[] { 1, 2, 5, RefPositionMax, 20, 50, RefLevelDbMax, RefLevelSwrMax, 500, 1000 };
            PointPerDiv_Imm = new double[] { 1, 2, 5, RefPositionMax, 20, 50, RefLevelDbMax, RefLevelSwrMax, 500, 1000 };

            PointPerDiv_SWR = new double[] { MinFreqVna, .2, .5, 1, 2, 5, RefPositionMax, 20 };

            // Filled only after InitializeComponent, in the order Unassigned, LogMag, Smith,
            // Phase, Delay, Polar, LinMag, SWR, Real, Imm. Row r of PointPerDivIdx, RefLevel and
            // RefPosition belongs to the list at PointPerDivPreset[r], so any change to one order
            // must be made to the others.
            PointPerDivPreset = new List<double[]>();

            // Rows follow the display mode and columns follow the trace. The dimensions are
            // constant, so the compiler requires 10 rows of 4 entries here. For the five-entry
            // LogMag list, Length - 2 is 3 and Length - 1 is 4, which bound the index to the
            // list's last slot.
            PointPerDivIdx = new IntParameter[(int)TraceDisplayMode.QuantityTraceDisplay, (int)TraceChoice.QuantityTraces]
            {
                {new IntParameter(PointPerDiv_Unassigned.Length - 2, PointPerDiv_Unassigned.Length - 2, 1, PointPerDiv_Unassigned.Length-1, 0, 1,1), new IntParameter(PointPerDiv_Unassigned.Length - 2, PointPerDiv_Unassigned.Length - 2, 1, PointPerDiv_Unassigned.Length-1, 0, 1,1), new IntParameter(PointPerDiv_Unassigned.Length - 2, PointPerDiv_Unassigned.Length - 2, 1, PointPerDiv_Unassigned.Length-1, 0, 1,1), new IntParameter(PointPerDiv_Unassigned.Length - 2, PointPerDiv_Unassigned.Length - 2, 1, PointPerDiv_Unassigned.Length-1, 0, 1,1)},
                {new IntParameter(PointPerDiv_LogMag.Length - 2, PointPerDiv_LogMag.Length - 2, 1, PointPerDiv_LogMag.Length-1, 0, 1,1), new IntParameter(PointPerDiv_LogMag.Length - 2, PointPerDiv_LogMag.Length - 2, 1, PointPerDiv_LogMag.Length-1, 0, 1,1), new IntParameter(PointPerDiv_LogMag.Length - 2, PointPerDiv_LogMag.Length - 2, 1, PointPerDiv_LogMag.Length-1, 0, 1,1), new IntParameter(PointPerDiv_LogMag.Length - 2, PointPerDiv_LogMag.Length - 2, 1, PointPerDiv_LogMag.Length-1, 0, 1,1)},
                {new IntParameter(0, 0, 1, 36, 1, 1, 1), new IntParameter(0, 0, 1, 36, 1, 1, 1), new IntParameter(0, 0, 1, 36, 1, 1, 1), new IntParameter(0, 0, 1, 36, 1, 1, 1)},
                {new IntParameter(3, 3, 1, PointPerDiv_Phase.Length - 1, 0, 1,1), new IntParameter(3, 3, 1, PointPerDiv_Phase.Length - 1, 0, 1,1), new IntParameter(3, 3, 1, PointPerDiv_Phase.Length - 1, 0, 1,1), new IntParameter(3, 3, 1, PointPerDiv_Phase.Length - 1, 0, 1,1)},
                {new IntParameter(0, 0, 1, PointPerDiv_Delay.Length-1, 0, 1,1), new IntParameter(0, 0, 1, PointPerDiv_Delay.Length-1, 0, 1,1), new IntParameter(0, 0, 1, PointPerDiv_Delay.Length-1, 0, 1,1), new IntParameter(0, 0, 1, PointPerDiv_Delay.Length-1, 0, 1,1)},
                {new IntParameter(0, 0, 1, 36, 1, 1, 1), new IntParameter(0, 0, 1, 36, 1, 1, 1), new IntParameter(0, 0, 1, 36, 1, 1, 1), new IntParameter(0, 0, 1, 36, 1, 1, 1)},
                {new IntParameter(3, 3, 1, PointPerDiv_LinMag.Length-1, 0, 1,1), new IntParameter(3, 3, 1, PointPerDiv_LinMag.Length-1, 0, 1,1), new IntParameter(3, 3, 1, PointPerDiv_LinMag.Length-1, 0, 1,1), new IntParameter(3, 3, 1, PointPerDiv_LinMag.Length-1, 0, 1,1)},
                {new IntParameter(0, 0, 1, PointPerDiv_SWR.Length-1, 0, 1,1), new IntParameter(0, 0, 1, PointPerDiv_SWR.Length-1, 0, 1,1), new IntParameter(0, 0, 1, PointPerDiv_SWR.Length-1, 0, 1,1), new IntParameter(0, 0, 1, PointPerDiv_SWR.Length-1, 0, 1,1)},
                {new IntParameter(3, 3, 1, PointPerDiv_Real.Length-1, 0, 1,1), new IntParameter(3, 3, 1, PointPerDiv_Real.Length-1, 0, 1,1), new IntParameter(3, 3, 1, PointPerDiv_Real.Length-1, 0, 1,1), new IntParameter(3, 3, 1, PointPerDiv_Real.Length-1, 0, 1,1)},
                {new IntParameter(3, 3, 1, PointPerDiv_Imm.Length-1, 0, 1,1), new IntParameter(3, 3, 1, PointPerDiv_Imm.Length-1, 0, 1,1), new IntParameter(3, 3, 1, PointPerDiv_Imm.Length-1, 0, 1,1), new IntParameter(3, 3, 1, PointPerDiv_Imm.Length-1, 0, 1,1)}
            };
            // Reference level per display mode and trace. The limits follow the row: dB limits for
            // most rows, degree limits for Phase, delay limits with .05 and .01 for Delay, ±100000
            // for LinMag, Real and Imm, and 0 to RefLevelSwrMax for SWR.
            RefLevel = new DoubleParameter[(int)TraceDisplayMode.QuantityTraceDisplay, (int)TraceChoice.QuantityTraces]
            {
                {new DoubleParameter(0, 0, RefPositionMax, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna)},
                {new DoubleParameter(0, 0, RefPositionMax, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna)},
                {new DoubleParameter(0, 0, 1, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, 1, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, 1, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, 1, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna)},
                {new DoubleParameter(0, 0, RefPositionMax, RefLevelDegMax, RefLevelDegMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, RefLevelDegMax, RefLevelDegMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, RefLevelDegMax, RefLevelDegMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, RefLevelDegMax, RefLevelDegMin, RefPositionMax, MinFreqVna)},

                {new DoubleParameter(0, 0, .05, RefLevelDelayMax, RefLevelDelayMin, RefLevelDbMax, .01), new DoubleParameter(0, 0, .05, RefLevelDelayMax, RefLevelDelayMin, RefLevelDbMax, .01), new DoubleParameter(0, 0, .05, RefLevelDelayMax, RefLevelDelayMin, RefLevelDbMax, .01), new DoubleParameter(0, 0, .05, RefLevelDelayMax, RefLevelDelayMin, RefLevelDbMax, .01)},
                {new DoubleParameter(0, 0, 1, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, 1, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, 1, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, 1, RefLevelDbMax, RefLevelDbMin, RefPositionMax, MinFreqVna)},
                {new DoubleParameter(0, 0, RefPositionMax, 100000, -100000, RefLevelDbMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, 100000, -100000, RefLevelDbMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, 100000, -100000, RefLevelDbMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, 100000, -100000, RefLevelDbMax, MinFreqVna)},
                {new DoubleParameter(0, 0, 1, RefLevelSwrMax, 0, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, 1, RefLevelSwrMax, 0, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, 1, RefLevelSwrMax, 0, RefPositionMax, MinFreqVna), new DoubleParameter(0, 0, 1, RefLevelSwrMax, 0, RefPositionMax, MinFreqVna)},
                {new DoubleParameter(0, 0, RefPositionMax, 100000, -100000, RefLevelDbMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, 100000, -100000, RefLevelDbMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, 100000, -100000, RefLevelDbMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, 100000, -100000, RefLevelDbMax, MinFreqVna)},
                {new DoubleParameter(0, 0, RefPositionMax, 100000, -100000, RefLevelDbMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, 100000, -100000, RefLevelDbMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, 100000, -100000, RefLevelDbMax, MinFreqVna), new DoubleParameter(0, 0, RefPositionMax, 100000, -100000, RefLevelDbMax, MinFreqVna)}
            };
            // Every mode and trace starts with the same reference position of 5, with
            // RefPositionMax and 0 as its other bounds.
            RefPosition = new DoubleParameter[(int)TraceDisplayMode.QuantityTraceDisplay, (int)TraceChoice.QuantityTraces]
            {
                {new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1)},
                {new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1)},
                {new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1)},
                {new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1)},


                {new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1)},
                {new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1)},
                {new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1)},
                {new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1)},
                {new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1)},
                {new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1), new DoubleParameter(5, 5, 1, RefPositionMax, 0, 1, 1)}
            };
            // A 1-2-5 sequence of 28 step sizes from 1e-6 to 1000, handed to each frequency
            // parameter as its list of increment steps.
            FreqIncrStepPresets = new double[]
            { 
                1e-6, 2e-6, 5e-6,
                1e-5, 2e-5, 5e-5,
                1e-4, 2e-4, 5e-4,
                1e-3, 2e-3, 5e-3,
                .01, .02, .05,
                .1, .2, .5,
                1, 2, 5,
                10, 20, 50,
                100, 200, 500,
                1000
            };
            #endregion vectors initialization

            #region sweep settings variables/defaults
            // The choices for the number of sweep points. SweepPointNumberIdx starts at 1, which
            // selects 401.
            SweepPointNumberPreset = new int[]{ 201, 401, 801, 1001 };
            // FilterBwPreset and FilterBwPresetStr are parallel arrays of 17 entries each. The
            // same index gives a bandwidth and its label, so a new bandwidth must be added to both
            // at the same position.
            FilterBwPreset = new int[] {100, 200, 300, 500, 700, 1000, 1500, 2000, 3000, 5000, 7000, 10000, 20000, 50000, 75000, 100000, 150000};

            FilterBwPresetStr = new string[] { "100Hz", "200Hz", "300Hz", "500Hz", "700Hz", "1kHz", "1.5kHz", "2kHz", "3kHz", "5kHz", "7kHz", "10kHz", "20kHz", "50kHz", "75kHz", "100kHz", "150kHz"};
            // An index into FilterBwPreset, bounded above by Length - 1 (16). GetMinMeasTime uses
            // the same index range.
            BwFilterIdx = new IntParameter(0, 0, 1, FilterBwPreset.Length - 1, 0, 1, 1);
            // Empty until GetMinMeasTime sizes it to FilterBwPreset.Length and fills it.
            MinMeasTimeVector = new int[0];

            IdBattery = -1;

            // collegamento interfacce
            OskInterface = new OnScreenKeyboardInterface();

            // One entry per trace, sized like the other per-trace arrays.
            markersUsedToLock = new bool[(int)TraceChoice.QuantityTraces];
            markersLockedState = new int[(int)TraceChoice.QuantityTraces];

            //Markers
            markers = new Marker[(int)TraceChoice.QuantityTraces, 8];

            SelectedMarker = 1;
            CoupledMarkers = new IntParameter(0, 0, 1, 1, 0, 1, 1);

            MKbandwidth = new DoubleParameter(-3, 0, 1, RefLevelDbMax, RefLevelDbMin, 1, 1);

            // Both power parameters start at 0 and use 10 as a step argument;
            // DEFAULT_MAX_OUTPUT_POWER_ATTENUATION bounds the attenuation.
            OutputPowerAttenuation = new IntParameter(0, -50, 1, DEFAULT_MAX_OUTPUT_POWER_ATTENUATION, 0, 10, 1);
            OutputPower = new IntParameter(0, -50, 1, 10, -40, 10, 1);
            HwFpgaConfig = 1;


            UserCalS11 = new UserCalibration();
            UserCalS21 = new UserCalibration();

            // Refresh time runs from 1 to 10000.
            UIResfreshTime = new IntParameter(1, 1, 1, 10000, 1, 100, 1);
            #endregion sweep settings variables/defaults

            WebControlActive = true;


            PerfCounterOk = true;
            // The fixed seed 10 makes the random sequence the same on every run.
            lev = new Random(10);

            // A relative path, so it resolves against the process's current working directory.
            SettingFilePath = "Settings.xml";

            MedieBattValue = new double[5];
            MedieBattValueOld = new double[5];

            // Names for a command channel and a response channel.
            NAME_CMD = "PNAPipeCmd";
            NAME_RESP = "PNAPipeResp";
            // Created unsignaled, so a wait on evt blocks until some code calls Set.
            evt = new ManualResetEvent(false);

            PlotBitmapTime = DateTime.Now;
            PlotWebPath = " ";
            plotterWeb = new EVRIVEX_FastPlotterControl();
            PrevWebPlotFilename = "";
            // Creates the designer controls, among them plotter1, which CheckFreqTablePoints uses.
            // Every step below runs with the controls already in place.
            InitializeComponent();

            // Fills DeviceInfoHw. Its Company and NameProduct are needed for the directory paths
            // below, so this call must come before them.
            CmdGetDeviceInfoHw(ref DeviceInfoHw);

            // The order of these Add calls sets which scale list each display-mode row of
            // PointPerDivIdx indexes.
            PointPerDivPreset.Add(PointPerDiv_Unassigned);
            PointPerDivPreset.Add(PointPerDiv_LogMag);
            PointPerDivPreset.Add(PointPerDiv_Smith);
            PointPerDivPreset.Add(PointPerDiv_Phase);
            PointPerDivPreset.Add(PointPerDiv_Delay);
            PointPerDivPreset.Add(PointPerDiv_Polar);
            PointPerDivPreset.Add(PointPerDiv_LinMag);
            PointPerDivPreset.Add(PointPerDiv_SWR);
            PointPerDivPreset.Add(PointPerDiv_Real);
            PointPerDivPreset.Add(PointPerDiv_Imm);

            // These use MinFreq and MaxFreq from the top of the constructor. The span's upper
            // bound is the whole range MaxFreq - MinFreq, and its lower bound is MinimumSpan.
            StartFrequency = new DoubleParameter(1, 0, MinFreqVna, MaxFreq, MinFreq, FreqIncrStepPresets);
            StopFrequency = new DoubleParameter(StopFrequencyDefault, 0, MinFreqVna, MaxFreq, MinFreq, FreqIncrStepPresets);
            CenterFrequency = new DoubleParameter(CenterFrequencyDefault, 0, MinFreqVna, MaxFreq, MinFreq, FreqIncrStepPresets);
            FrequencySpan = new DoubleParameter(FrequencySpanDefault, 0, MinFreqVna, MaxFreq - MinFreq, MinimumSpan, FreqIncrStepPresets);

            // The "FromFile" values start at fixed numbers and stay independent of the live
            // parameters above.
            StartFrequencyFromFile = 1;
            StopFrequencyFromFile = 3000;
            CenterFrequencyFromFile = 3000;

            FrequencySpanFromFile = FrequencySpanFromFileDefault;

            // SweepTime and MeasPointTime start at their Default constants, with SweepTimeMax and
            // 1000000 as the upper bounds.
            SweepTime = new IntParameter(SweepTimeDefault, SweepTimeDefault, 1, SweepTimeMax, 10, 100, 1);
            MeasPointTime = new IntParameter(MeasPointTimeDefault, MeasPointTimeDefault, 10, 1000000, 1, 100000, 1);
            // The point count is bounded by 1001, which equals the largest SweepPointNumberPreset
            // entry.
            SweepPointN = new IntParameter(SweepPointNDefault, 0, 1, 1001, 1, 1, 1);   
            SweepPointNumberIdx = new IntParameter(1, 0, 1, SweepPointNumberPreset.Length-1, 0, 1, 1);

            // Constants are cast to ushort to fit UshortParameter, so values above 65535 would
            // wrap.
            CwStopPointIdx = new UshortParameter((ushort)DEFAULT_MAX_OUTPUT_POWER_ATTENUATION, 0, 1, (ushort)SweepTimeDefault, 0, 100, 1);

            // Builds a path of the form Documents\<Company>\<NameProduct>\Saves\Printscreen with
            // backslash separators; the Trace and Report folders follow the same pattern.
            DefaultPrintScreenDir = string.Format("{0}\\{1}\\{2}\\Saves\\Printscreen", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultTraceDir = string.Format("{0}\\{1}\\{2}\\Saves\\Trace", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultReportDir = string.Format("{0}\\{1}\\{2}\\Saves\\Report", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);


            // The working directories start at the defaults, so each Default*Dir keeps a copy of
            // its starting value.
            PrintScreenDir = DefaultPrintScreenDir;
            TraceDir = DefaultTraceDir;
            ReportDir = DefaultReportDir;

            DefaultPresetDir = string.Format("{0}\\{1}\\{2}\\Presets", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            PresetDir = DefaultPresetDir;
            LoadLogo();

        }
        #endregion
        #region 1 THREADS
        #region 1.1 Knob THREAD
        /// <summary>
        /// No thread is created when KnobConnected is false. StopKnobThread therefore checks
        /// KnobThread for null.
        /// </summary>
        void StartKnobThread()
        {
            if (KnobConnected)
            {
                KnobThread = new Thread(KnobThreadLoop);
                RunKnobThread = true;
                KnobThread.Start();
            }
        }

        /// <summary>
        /// Clearing RunKnobThread lets the loop end at its next check. The 300 ms sleep covers the
        /// loop's 100 ms poll sleep. If the thread is still alive, it gets 100 ms more to exit
        /// before Abort.
        /// </summary>
        void StopKnobThread()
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
        /// Polls the encoder every 100 ms. The button and rotation state live in locals, so each
        /// new thread starts over with a fresh baseline position.
        /// </summary>
        void KnobThreadLoop()
        {
            int initialPosition = 0;
            int currentPosition = 0;
            int buttonState = 0;
            bool isFirstDetection = true;
            bool buttonPressed = false;
            System.Diagnostics.Stopwatch buttonPressStepWatch;

            buttonPressStepWatch = new Stopwatch();

            try
            {
                while (RunKnobThread)
                {
                    // This wait does not check RunKnobThread. A stop requested before FormLoaded
                    // is set is left to the Abort in StopKnobThread.
                    while (FormLoaded == false)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    // ReadKnob fills currentPosition and buttonState through ref, and a negative
                    // result is an error.
                    int result = PNA4500EncoderInterface.PNA4500EncoderInterfaceClass.ReadKnob(ref currentPosition, ref buttonState);
                    if (result < 0)
                    {
                        // The message box is shown from this background thread. Clearing both
                        // flags makes the outer loop exit after the current sleep.
                        MessageBox.Show("VNA_KnobReadValue returns " + result.ToString());
                        KnobConnected = false;
                        RunKnobThread = false;
                    }
                    else
                    {
                        #region BUTTON CHECK
                        // A buttonState above 1 counts as pressed. Only the first poll of a press
                        // restarts the stopwatch.
                        if (buttonState > 1)
                        {
                            if (!buttonPressed)
                            {
                                buttonPressed = true;
                                // The stopwatch is restarted from zero, so ElapsedMilliseconds
                                // measures only the current press.
                                buttonPressStepWatch.Restart();
                            }
                        }
                        else
                        {
                            // On release, a press timed at over 100 ms calls KnobKeyFunction once.
                            // A shorter press does nothing.
                            if (buttonPressed)
                            {
                                long m_Time;
                                buttonPressStepWatch.Stop();
                                m_Time = buttonPressStepWatch.ElapsedMilliseconds;
                                if (m_Time > 100)
                                {
                                    CurrentMenu.KnobKeyFunction();
                                }
                                buttonPressed = false;
                            }
                        }
                        #endregion
                        #region KNOB ROTATION CHECK
                        int change;
                        // The first reading only sets the baseline, so no movement is reported on
                        // the first poll.
                        if (isFirstDetection)
                        {
                            initialPosition = currentPosition;
                            isFirstDetection = false;
                            change = 0;
                        }
                        else
                        {
                            // Raw counts are turned into steps by integer division by 4, which
                            // truncates toward zero. A raw 7 gives 1 step, and the baseline then
                            // moves, so the leftover 3 is lost. A raw 3 gives 0 steps and keeps
                            // the baseline, so it adds to the next poll.
                            change = currentPosition - initialPosition;
                            change = change / 4;

                        }
                        // A jump beyond 16000 steps (64000 raw counts) either way is thrown away
                        // and the baseline is reset to the current position.
                        if (change > 16000 || change < -16000)
                        {
                            change = 0;
                            initialPosition = currentPosition;
                        }
                        if (change != 0)
                        {
                            if (change > 0)
                            {
                                // Passes the direction and the step count divided by
                                // StepKnobRatio.UiVal. For example, 3 steps with a ratio of 1 give
                                // 3. The baseline is then reset to the current position.
                                CurrentMenu.KnobFunction(IncrDirection.Up, change / (StepKnobRatio.UiVal));
                                initialPosition = currentPosition;
                            }
                            else
                            {
                                // The count is negated so that KnobFunction always gets a positive
                                // amount, with the sign carried by IncrDirection.Down.
                                CurrentMenu.KnobFunction(IncrDirection.Down, -1 * change / (StepKnobRatio.UiVal));
                                initialPosition = currentPosition;
                            }
                        }
                    #endregion
                    }
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (System.SystemException ee)
            {
                // A SystemException ends the loop and is only logged. The ThreadAbortException
                // raised by Abort in StopKnobThread also derives from SystemException and lands
                // here.
                WriteDebug("Encoder Err " + ee.Message);
            }
        }
        #endregion
        #region 1.2 VNA THREAD
        /// <summary>
        /// Returns true when any UI value differs from the value last marked as sent, or when
        /// ForceSendSweepTable is set. UpdateHwVariables copies the same fields, so a field added
        /// here must also be added there, or this check stays true.
        /// </summary>
        bool CheckHwVariables()
        {
            return (StartFrequency.HwVal != StartFrequency.UiVal
                || StopFrequency.HwVal != StopFrequency.UiVal
                || CenterFrequency.HwVal != CenterFrequency.UiVal
                || FrequencySpan.HwVal != FrequencySpan.UiVal
                || CwStopPointIdx.HwVal != CwStopPointIdx.UiVal
                || SweepPointN.HwVal != SweepPointN.UiVal
                || BwFilterIdx.HwVal != BwFilterIdx.UiVal
                || MeasPointTime.HwVal != MeasPointTime.UiVal
                || SweepTime.HwVal != SweepTime.UiVal
                || OutputPowerAttenuation.HwVal != OutputPowerAttenuation.UiVal
                || HWCalibMode != UICalibMode
                || ForceSendSweepTable
                );
        }
        /// <summary>
        /// Marks the current UI values as sent and clears ForceSendSweepTable, so CheckHwVariables
        /// returns false until something changes again.
        /// </summary>
        void UpdateHwVariables()
        {
            StartFrequency.HwVal = StartFrequency.UiVal;
            StopFrequency.HwVal = StopFrequency.UiVal;
            CenterFrequency.HwVal = CenterFrequency.UiVal;
            FrequencySpan.HwVal = FrequencySpan.UiVal;
            CwStopPointIdx.HwVal = CwStopPointIdx.UiVal;
            SweepPointN.HwVal = SweepPointN.UiVal;
            BwFilterIdx.HwVal = BwFilterIdx.UiVal;
            MeasPointTime.HwVal = MeasPointTime.UiVal;
            SweepTime.HwVal = SweepTime.UiVal;
            OutputPowerAttenuation.HwVal = OutputPowerAttenuation.UiVal;
            HWCalibMode = UICalibMode;
            ForceSendSweepTable = false;
        }

        /// <summary>
        /// Asks the device for one minimum measure time per filter index. An entry whose query
        /// returns nonzero stays 0. The array is replaced on each call, so values from an earlier
        /// call do not carry over.
        /// </summary>
        void GetMinMeasTime()
        {
            MinMeasTimeVector = new int[FilterBwPreset.Length];
            for (int i = 0; i < FilterBwPreset.Length; ++i)
            {
                uint minMeasTime=0;
                int result = CmdGetMinMeasTime(i, out minMeasTime);
                if (result == 0)
                    MinMeasTimeVector[i] = (int)minMeasTime;
            }
        }

        /// <summary>
        /// For each trace that is On and each enabled marker among its 8, the marker frequency is
        /// converted to Hz with freqDivisor. FindMkIdx returns an index and reports whether the
        /// marker's exact frequency should be written into the table. The index is stored in the
        /// marker's FreqVectorIdx.UiVal. The plotter update reads the FreqTable field, so the
        /// caller's table reaches the plotter only when it is that same array.
        /// </summary>
        void CheckFreqTablePoints(ref uint[] inFreqTable)
        {
            bool inserted = false;
            for (int traceChoice = (int)TraceChoice.Ch1; traceChoice < (int)TraceChoice.QuantityTraces; ++traceChoice)
            {
                if (TraceStateVector[traceChoice] == TraceState.On)
                {
                    for (int i = 0; i < 8; ++i)
                    {
                        if (markers[traceChoice, i].Enabled)
                        {
                            bool TablePointInserted = false;
                            // Convert.ToUInt32 rounds half to even, so 100.5 gives 100, and it
                            // throws OverflowException for negative values or values above
                            // uint.MaxValue.
                            uint markValInHz = Convert.ToUInt32(markers[traceChoice, i].AbscissaValue * freqDivisor);
                            int freqIdx = FindMkIdx(markValInHz, inFreqTable, SweepPointN.UiVal, ref TablePointInserted);
                            if (TablePointInserted)
                                inFreqTable[freqIdx] = markValInHz;
                            markers[traceChoice, i].FreqVectorIdx.UiVal = freqIdx;
                            inserted = inserted || TablePointInserted;
                        }
                    }
                }
            }

            // The plotter is updated only when at least one marker frequency was written.
            if (inserted)
            {
                // Copies only as many entries as the shorter of the two arrays holds, so a longer
                // FreqTable is cut off at the plotter's length.
                if (plotter1.FrequencyVector.Length >= FreqTable.Length)
                    Array.Copy(FreqTable, plotter1.FrequencyVector, FreqTable.Length);
                else
                    Array.Copy(FreqTable, plotter1.FrequencyVector, plotter1.FrequencyVector.Length);
                // The plotter range is taken from the first and last table entries, so the table
                // must not be empty here.
                plotter1.FreqStart = FreqTable[0];
                plotter1.FreqStop = FreqTable[FreqTable.Length - 1];
            }

        }
        #region VNA_THREAD
        /// <summary>
        /// Creates a new thread on each call with no check for one already running, so calls must
        /// be paired with StopVnaThread.
        /// </summary>
        void StartVnaThread()
        {
            VnaThread = new Thread(VnaThreadLoop);
            RunVnaThread = true;
            VnaThread.Start();
        }

        /// <summary>
        /// Follows the same stop pattern as StopKnobThread, with a 500 ms grace period before the
        /// 100 ms join and Abort.
        /// </summary>
        void StopVnaThread()
        {
            if (VnaThread != null)
            {
                RunVnaThread = false;
                WriteDebug("StopThread VNA");

                System.Threading.Thread.Sleep(500);

                if (VnaThread.IsAlive)
                {
                    VnaThread.Join(100);
                    VnaThread.Abort();
                }
            }
        }
        delegate void SetParamValueDelegate(string param);
        /// <summary>
        /// When called off the UI thread, re-runs itself through Invoke, which blocks until the UI
        /// thread has set the label. Any exception from Invoke is swallowed so the calling thread
        /// goes on.
        /// </summary>
        void SetLblBebugCb(string param)
        {
            if (this.lblDbg.InvokeRequired)
            {
                SetParamValueDelegate d = new SetParamValueDelegate(SetLblBebugCb);
                try
                {
                    this.Invoke(d, param);
                }
                catch
                {
                }
            }
            else
            {
                lblDbg.Text = param;
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
