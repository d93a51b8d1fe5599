using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using mcl_pm64;
using FTD2XX_NET;

namespace VECTOR
{
    /// <summary>
    /// The power meter's declarations that the other PMForm files use: constants, state of the
    /// sensor thread, trigger, statistics, zoom and menus.
    /// </summary>
    public partial class PMForm : Form, IRemoteCmd
    {
        #region CONSTANTS
        /// <summary>Divisions of the time axis; also the pause between sensor commands (ms).</summary>
        const int NbufferGr = 10;
        const int VNA_GET_VEM_HW = 18;
        const int VNA_CMD_SET_INIT_PARAMS = 20;
        const int NCHAR_SC = 32;
        /// <summary>Points of the unzoomed trace.</summary>
        const int NPOINT = 501;
        const int CONSTTimeout = 1000;
        const double Scale_mW_Min = 0.001;
        const double RefLevel_dBm_Min = -100;
        /// <summary>Measuring frequency range (MHz); the serial sensor stops at 3000.</summary>
        const double MinFreq = 0.009;
        const double MaxFreq = 4000;
        const string FREQ_FORMAT = "###0.000000";
        const string FREQ_FORMAT_MARKER = "##0.000000";
        const string AMPL_WATT_FORMAT = "#0.0000";
        const string AMPL_MWATT1_FORMAT = "####0.000";
        const string AMPL_MWATT2_FORMAT = "0.000000";
        /// <summary>The serial sensor's FTDI chip is found by this text in its description.</summary>
        const string UPM_DESCRIPTION = "UPM";
        const uint UPM_BAUD_RATE = 115200;
        #endregion

        #region TYPES
        public enum PMThreadStatus
        {
            Init,
            OpenConnection,
            SetPowerMeterParameter,
            ReadPower,
            ConnectionError,
            CloseSerialSM,
            WaitStartRead,
            AnalyzeTrig,
            SerialError
        }

        /// <summary>Sensor work modes by ModeWork: 0 free run, 1 single trigger, 2 auto trigger.</summary>
        enum ModeVar
        {
            m_CW,
            m_Trigger,
            m_MEM,
            m_Buffer
        }

        /// <summary>What SetSubCommandPM sends to the serial sensor.</summary>
        enum SubCommand
        {
            Freq,
            Sampling,
            Init
        }

        enum MenuList
        {
            NONE,
            MODE,
            FREQ,
            TRIGGER,
            TRACE,
            SCALE,
            POWER,
            UTILITY,
            SETUP,
            MARKER_NORMAL_1
        }

        delegate void MyDelegate();
        delegate void PlotDel();
        delegate void ReloadMenuDel(int val);
        delegate void SetLblVisibleDel(bool val);
        delegate void SetTxtDel(string txt);
        delegate void SetTxtDel2(string txt, string format);
        #endregion

        #region STATE
        /// <summary>Set when the software closes itself (F12, exit, battery shutdown): the program ends.</summary>
        public bool FlagCloseSoftware = false;

        PMThreadStatus PMThreadCurrentStatus = PMThreadStatus.Init;
        SubCommand GO_command = SubCommand.Init;
        int ModeWork = 0;
        /// <summary>0: USB sensor (mcl_pm64), 1: serial sensor on the FTDI line.</summary>
        int PMselect = 0;
        usb_pm PowerMeter;
        FTDI myFtdiDevice;
        AutoResetEvent evHandle;
        Thread ListenThread;
        bool Listening;
        bool changingCOM = false;
        int NumberDeviceUSBPM = 0;
        List<string> UpmSerials = new List<string>();
        string SensModel = "";
        string SensSN = "";
        string VerFW = "";
        string Version = "";

        Thread PMThread;
        Thread KnobThread;
        bool RunPMThread;
        bool RunKnobThread;
        bool KnobConnected;
        bool FormLoaded;
        bool ExecuteClose;
        bool shutdownPC;
        bool IsEnUsCulture;
        bool IsBatteryDevHandleOpened;
        bool DebugBatteryMode;
        bool ServiceMode;
        bool EnableOnScreenKeyboard;
        bool OkStartVna;
        bool ViewAssistant;
        bool WaitReport;
        CultureInfo curr_Culture;
        CultureInfo curr_UICulture;
        string LogDebugBatFile;
        Stopwatch logBatStopWatch;
        LoadingForm LoadForm;
        PerformanceCounter VNACpuCounter;
        PerformanceCounter TotalCpuCounter;
        int CoreCount = 1;
        int MeasurementConfig = 0;

        Menu CurrentMenu = new Menu();
        MenuList SelectedMenu = MenuList.NONE;
        int SelectedButton;
        /// <summary>1-based number of the selected marker, 0 for none.</summary>
        int SelectedMarker;
        /// <summary>The marker menu shows markers 1-4 (page 0) or 5-8 (page 1).</summary>
        int MarkerPage;

        TracePwrUnits TracePwrUnitsVector = TracePwrUnits.dBm;
        TraceState TraceStateVector = TraceState.ON;
        TraceDisplayMode TraceDisplayModeVector = TraceDisplayMode.Data;
        bool RelativeEnabled;
        bool AutoSetWscale;
        bool ViewMin;
        bool ViewAVG;
        bool ViewMax;

        /// <summary>Statistics of the trace on screen, in dBm.</summary>
        double PWRmin = RefLevel_dBm_Min, PWRavg = RefLevel_dBm_Min, PWRmax = RefLevel_dBm_Min;
        double PWRminOld, PWRavgOld, PWRmaxOld;
        /// <summary>Valid samples in the trace, up to PlotPointN.</summary>
        int CntAddPwr;

        IncrDirection TrigDir = IncrDirection.Up;
        double TrigValue;
        bool TriggerFind;
        bool TrigEvent;
        int TrigCounterIndex;
        int indexMEMtrigbuff;

        /// <summary>Time per trace point (ms).</summary>
        double Period_Continue;
        /// <summary>Time axis presets: ms per division, and the sampling rate and samples per point giving it.</summary>
        int[] PresetTimeSamp;
        int[] PresetFREQ;
        int[] PresetCAMPIONI;

        int StartPoint;
        int StartPointZoom;
        bool ZoomEnable;
        bool MoveGrEnable;
        Point startMoveGR;
        Point stopMoveGR;
        #endregion
    }
}
