/*
 * Part of the main radiation-pattern form: it declares the device command codes, frequency, sweep
 * and display limits, and number formats, and it holds the form's shared state. It also exports
 * the screen, the polar plot or the current trace to files. Plot exports restyle the on-screen
 * polar plot, draw it into a bitmap, and then put every changed property back in a finally block.
 * Trace export copies GlobalMeasData only while a busy-flag handshake with the measurement thread
 * holds. Frequency edits pass through the Check* clamps, then rebuild the dependent start/stop or
 * center/span pair, and finally refresh markers, plot and menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Numerics;


using System.Net.Cache;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using static VECTORManagement;

namespace VECTOR
{
    public partial class RadPattern : System.Windows.Forms.Form, IRemoteCmd
    {
        #region Variables
        //***************** Additional defines ****************
        private const int SW_HIDE = 0;
        /// <summary>
        /// These are the Win32 ShowWindow command values: hide, normal, minimized, maximized and
        /// restore.
        /// </summary>
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_RESTORE = 9;

        /// <summary>
        /// This is the smallest gap the Check* methods keep between start and stop, in the same
        /// units as the UI frequency parameters.
        /// </summary>
        private const double MinimumSpan = 1E-6;

        //***************** Additional defines ****************
        const int TRACE_NUMBER = 1;
        const int TRACE_FORMAT_NUMBER = 1;

        /// SWEEP POINT AS NUMBER
        const int HW_SPECTRUMPOINT = 2048;  //versione  con 512 => frequenze scandite erroneamente
        /// <summary>
        /// The spectrum point counts are plain counts. The comment on HW_SPECTRUMPOINT gives the
        /// reason it stays at 2048 and not 512.
        /// </summary>
        const int POINTADDEDspettro = 0;
        const int SPECTRUMPOINT = 2048;
        const int SPECTRUMPOINT_SMALL = 512;
        const int DELAY_LETTURA_VEM = 2000;

        // Defines used by HW pannel
        const int DEFAULT_MAX_OUTPUT_POWER_ATTENUATION = 50;
        /// <summary>
        /// The power defaults are linked: SetPowerLevel computes attenuation as
        /// OutputPowerAtAttenuation0dB minus the requested power. With 10 dBm at 0 dB attenuation,
        /// a request of 0 dBm gives attenuation 10. The maximum attenuation is 50.
        /// </summary>
        const int DEFAULT_MAX_OUTPUT_POWER_AT0dB = 10;
        const int DEFAULT_OUTPUT_POWER = 0;

        // Defines used by FrequencyPlan pannel
        const double StartFrequencyDefault = 1;
        /// <summary>
        /// The four defaults agree with each other: center (1 + 30) / 2 = 15.5 and span 30 - 1 =
        /// 29. This matches what AdjustCenterSpanFrequencies would derive from the default start
        /// and stop.
        /// </summary>
        const double StopFrequencyDefault = 30;
        const double CenterFrequencyDefault = 15.5;
        const double FrequencySpanDefault = 29;
        
        /// <summary>
        /// These file defaults follow the same rule: center (1 + 3000) / 2 = 1500.5 and span 3000 -
        /// 1 = 2999.
        /// </summary>
        const double StartFrequencyFromFileDefault = 1;
        const double StopFrequencyFromFileDefault = 3000;
        const double CenterFrequencyFileDefault = 1500.5;
        const double FrequencySpanFromFileDefault = 2999;


        /// <summary>
        /// This default step is in Hz. Divided by freqDivisor it is 1.25.
        /// </summary>
        const int StepFreqDefault = 1250000;

        // Sweep Settings
        const int MinTimeStepMs = 10;
        /// <summary>
        /// The time-step bounds are in milliseconds.
        /// </summary>
        const int MaxTimeStepMs = 100000;

        // Define used by MeasureSettings pannel
        const int PointPerDivIdx_dB_Default = 3;
        const int PointPerDivIdx_Deg_Default = 3;
        const int PointPerDivIdx_SWR_Default = 0;

        /// <summary>
        /// The reference level lies inside RefLevelDbMin..RefLevelDbMax. The default reference
        /// position 8 equals RefPositionMax.
        /// </summary>
        const double RefLevelDefault = -40;
        const double RefPositionDefault = 8;

        const double RefLevelDefaultPlot3 =  -70;
        const double PointPerDivDefaultPlot3 = 10;
        const double RefPosDefaultPlot3 = 5;

        // Sweep Settings
        const int SweepTimeDefault = 1000;
        const int MeasPointTimeDefault = 25;
        /// <summary>
        /// 401 sweep points lies inside SweepPointNMin..SweepPointNMax (11..16001).
        /// </summary>
        const int SweepPointNDefault = 401;        

        // Resolution BW
        const int BwFilterIdxDefault = 0;
        /// <summary>
        /// Dividing a value in Hz by this gives MHz. For example, 1250000 Hz becomes 1.25.
        /// </summary>
        const double freqDivisor = 1e6;

        /// <summary>
        /// These are the user-facing texts shown for the scan-test state and before a file
        /// overwrites the start and stop frequencies.
        /// </summary>
        const string ScanTestMsg = "Scan Test active. No change enabled";
        const string LoadScanTestMsg = "The Start/Stop frequencies will be overwritten by the file settings. Continue?";

        /// <summary>
        /// The frequency format patterns pad to at least one integer digit. For example, 15.5 with
        /// FREQ_FORMAT gives "15.50000", with FREQ_FORMAT_MHZ gives "15.50", and 1250000 with
        /// FREQ_FORMAT_HZ gives "1250000".
        /// </summary>
        const string FREQ_FORMAT = "###0.00000";
        const string FREQ_FORMAT_HZ = "###0";
        const string FREQ_FORMAT_MHZ = "###0.00";
        const string FREQ_FORMAT_MARKER = "##0.0000";

        /// <summary>
        /// The three sections are positive, negative and zero, so the sign is always shown. For
        /// example, 3.456 becomes "+3.46", -0.5 becomes "-0.50" and 0 becomes "+0.00".
        /// </summary>
        const string AMPL_FORMAT_MARKER = "+##0.00;-##0.00;+##0.00";
        const string AMPL_DB_FORMAT = "+##0.00;-##0.00;+##0.00";
        const string AMPL_DEG_FORMAT = "+##0.00;-##0.00;+##0.00";
        /// <summary>
        /// The real-part pattern writes no plus sign: 1.2 becomes "1.20" and -1.2 becomes "-1.20".
        /// The imaginary pattern has one section, so its sign comes from the value itself.
        /// </summary>
        const string AMPL_CPLX_RE_FORMAT = "0.00;-0.00;0.00";
        const string AMPL_CPLX_IM_FORMAT = "0.00";


        /// <summary>
        /// These are single-bit status flags, tested with bitwise AND against a status word.
        /// </summary>
        const int VNA_STAUS_CAL_TERM_FLG = 0x0001;
        const int VNA_STAUS_OVERLOAD_R = 0x0002;
        const int VNA_STAUS_OVERLOAD_M = 0x0004;

        /// <summary>
        /// Each S-parameter, reference and measurement selection has its own bit, so several can be
        /// ORed into one mask. For example, S11 | S21 gives 0x0003.
        /// </summary>
        const int MEAS_STATUS_MASK_S11 = 0x0001;
        const int MEAS_STATUS_MASK_S21 = 0x0002;
        const int MEAS_STATUS_MASK_S22 = 0x0004;
        const int MEAS_STATUS_MASK_S12 = 0x0008;
        const int MEAS_STATUS_MASK_REF = 0x0010;
        const int MEAS_STATUS_MASK_MEAS = 0x0020;

        const int MEAS_STATUS_MASK_CWDBG = 0x0001;

        /// <summary>
        /// The VNA and service frequency limits are both 0.1..550 MHz.
        /// </summary>
        const double MinFreqVna = 0.1;                   // MHz
        const double MaxFreqVna = 550;                      // MHz

        const double MinFreqServ = 0.1;                   // MHz
        const double MaxFreqServ = 550;              // MHz

        /// <summary>
        /// The frequency step is in Hz, from 1 Hz to 30 MHz.
        /// </summary>
        const int MaxFreqStep = 30000000;                // Hz
        const int MinFreqStep = 1;

        /// <summary>
        /// The maximum of 804000 ms is 804 seconds.
        /// </summary>
        const int SweepTimeMax = 804000;    // msec
        const int SweepTimeMin = 10;        // msec
        const int SweepPointNMin = 11;
        const int SweepPointNMax = 16001;

        const double RefLevelDbMin = -200;   // dB
        const double RefLevelDbMax = 100;    // dB

        const double RefPositionMin = 0;     // div
        const double RefPositionMax = 8;     // div

        // Calibration status
        const int CAL_3TERMS = 1;
        /// <summary>
        /// CAL_3TERMS, CAL_DONE_FACTORY and CAL_DONE are distinct status values, not bits. The
        /// calibration methods below use their own numbering, starting again at 1.
        /// </summary>
        const int CAL_DONE_FACTORY = 2;
        const int CAL_DONE = 3;

        // Calibration metthod
        const int CAL_3TERMS_OPEN = 1;
        const int CAL_3TERMS_SHORT = 2;
        const int CAL_3TERMS_LOAD = 3;
        const int CAL_3TERMS_THROUGH = 4;

        /// <summary>
        /// Each calibration standard has its own bit, so a fully measured set (open, short, load
        /// and through) reads 0x0F.
        /// </summary>
        const int CAL_OPEN_OK = 0x01;
        const int CAL_SHORT_OK = 0x02;
        const int CAL_LOAD_OK = 0x04;
        const int CAL_THROUGH_OK = 0x08;

        const string STR_MARKER_ON = "ON";
        const string STR_MARKER_OFF = "-";

        const int ATTIVASERVICE = 100113;
        const int DISATTIVASERVICE =100112;

        //#Taratura
        int CalStartParamS11;
        int CalStartParamS21;
        int CalPerformedStatus;

        //#Taratura Automatica
        bool ForceSendSweepTable;

        const double STEP_SWEEP = 1.0;
        /// <summary>
        /// Markers are addressed per trace with the zero-based indices below, 0 through 7, which
        /// covers all MARKER_PER_TRACE slots.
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
        /// This initial value equals RefLevelDbMin.
        /// </summary>
        const double INITVALUE = -200;

        const int PANORAMA_SPECTRUM_POINTS = 16384;

        const int PANORAMA_DEFAULT_SPAN = 5000000;

        //-----------------#taratura
        //*********************************************** From RF PCB to VNA Backend
        const int CMD_SWEEP_TABLE = 4;          //2. VNA_CMD_HWCTL_SWEEP_TABLE
        
        /// <summary>
        /// These command identifiers are plain integers. Some numbers, such as 17, 24, 28 to 31 and
        /// 39, have no constant in this list.
        /// </summary>
        const int CMD_RECV_DATA = 5;
        const int CMD_START_CAL = 6;
        const int CMD_RESET_FLG_CAL_TERM = 7;
        const int CMD_SET_MEAS = 8;
        const int CMD_SAVE_PRES_CALIB = 9;
        const int CMD_LOAD_PRES_CALIB = 10;
        const int CMD_GET_MIN_MEAS_TIME = 11;

        const int CMD_SET_FREQ_AND_LEVEL = 12;          //VNA_CMD_HWCTL_SET_FREQ_AND_LEVEL
        const int VNA_CMD_GET_CALIB_DISC_FREQ = 13;     //VNA_CMD_HWCTL_GET_CALIB_DISC_FREQ
        const int VNA_CMD_GET_OTUPUT_LEVEL_PARAM = 14;  //VNA_CMD_HWCTL_GET_OTUPUT_LEVEL_PARAM
        const int VNA_CMD_GET_SPECTRUM = 15;            //VNA_CMD_HWCTL_GET_SPECTRUM 
        const int VNA_CMD_GET_INFO_DEV = 16;            //VNA_CMD_GET_INFO_DEV
        const int VNA_GET_VEM_HW = 18;                  //VNA_CMD_GET_VEM_HW
        const int VNA_CMD_GET_PANORAMA_SPECTRUM = 19;   //VNA_CMD_HWCTL_SWEEP_GET_PANORAMA_SPECTRUM

        const int VNA_CMD_SET_INIT_PARAMS = 20;          //VNA_CMD_SET_INIT_PARAMS
        const int VNA_CMD_SET_FPGA_NCO = 21;             //VNA_CMD_HWCTL_SET_FPGA_NCO
        const int VNA_CMD_ENABLE_EXTIO_COMM = 22;        //VNA_CMD_ENABLE_EXTIO_COMM
        const int VNA_CMD_GET_SPECTRUM_TETRA = 23;       //VNA_CMD_SPECTRUM_TETRA
        const int VNA_CMD_SET_PANORAMA_FOUT = 25;        //VNA_CMD_HWCTL_SWEEP_PANORAMA_FOUT
        const int VNA_CMD_SET_IF1FREQ_GLBOFSLEV = 26;    
        const int VNA_CMD_GET_IF1FREQ_GLBOFSLEV = 27;


        // Added for W47
        const int VNA_CMD_SET_TARATURA_ON = 32;      //VNA_CMD_SET_TARATURA_ON
        const int VNA_CMD_SET_TARATURA_OFF = 33;     //VNA_CMD_SET_TARATURA_OFF
        const int VNA_CMD_GET_TARATURA = 34;         //VNA_CMD_GET_TARATURA

        const int VNA_CMD_SIGNAL_ON = 35;       //VNA_CMD_SIGNAL_ON
        const int VNA_CMD_SIGNAL_OFF = 36;        //VNA_CMD_SIGNAL_OFF


        // it's the same command of VNA_CMD_GET_SPECTRUM but with calibration data for tetra (only spectrum analyzer framework)
        const int VNA_CMD_GET_SPECTRUM_TETRA_FSCAN = 37;            //VNA_CMD_GET_SPECTRUM_TETRA_FSCAN

        const int VNA_CMD_GET_SPECTRUM_PARAMS = 38;
        const int VNA_CMD_GET_HWOPTIONS = 40;             //VNA_CMD_GET_HWOPTIONS
        const int VNA_CMD_SET_HWOPTIONS = 41;             //VNA_CMD_SET_HWOPTIONS

        
        // Usb Commands
        const int USB_PACKET_SIZE = 64;
        /// <summary>
        /// The USB packet and report sizes are in bytes.
        /// </summary>
        const int REPORT_SIZE = 128;

        private const int NCHAR_SC = 32;
        private const int NCHAR_SN_01 = 16;

        #endregion

        #region Event Management

        private bool IsEnUsCulture;
        private CultureInfo curr_Culture;
        private CultureInfo curr_UICulture;

        public bool FlagCloseSoftware;

        private bool KnobConnected;
        private Thread KnobThread;
        private bool RunKnobThread;

        private bool AutoTaraturaGO;
        private int DisableOffsetFreq;
        private int CounterCicliTaratura;
        private int TaraturaDLLFreq;
        private double TaraturaDLLLevel;

        /// <summary>
        /// Together these two flags form the handshake SaveTrace uses. It raises the SaveTrace
        /// flag, waits until the VNA-thread flag clears, copies GlobalMeasData, and then lowers its
        /// flag.
        /// </summary>
        public bool flagGlobalMeasBusy_VnaThread;
        public bool flagGlobalMeasBusy_SaveTrace;

        private TraceState TraceStateVector;
        private TraceMeas TraceMeasVector;
        private TraceFormat TraceFormatVector;
        private TraceDisplayMode TraceDisplayModeVector;

        private bool UICalibMode;
        private bool HWCalibMode;
        private bool RealTimePointUpdate;
        private double AbsoluteMax;
        private double AbsoluteMin;
        private bool CwDbgFlg;

        /// <summary>
        /// The frequency handlers set this to 0 after a start or stop edit and to 1 after a center
        /// edit.
        /// </summary>
        private int FreqMode;
        private UshortParameter CwStopPointIdx;
        private DoubleParameter StartFrequency;
        private DoubleParameter StopFrequency;
        private DoubleParameter CenterFrequency;
        private DoubleParameter FrequencySpan;

        private int FrequenzaTaratura;
        private bool SendTaraturaValue;

        //-----------------Thread
        private bool ForceSetHwNco = false;
        private double hwNcoFrequency = 0;

        // Spectrum number request
        private int nPowerChannelsRequested = 0; 
        private int nSpectrumPointsRequested = 0;

        /// <summary>
        /// FreqTable holds one frequency per sweep point. SaveTrace writes each entry in the Hz
        /// column and reads two floats of GlobalMeasData for each entry.
        /// </summary>
        uint[] FreqTable = null;

        private bool ChangeMK = false;
        private bool Mk_bandwidthActive = false;

        private IntParameter SweepTime;
        private IntParameter MeasPointTime;

        private IntParameter SweepPointN;
        private IntParameter ScanPointN;

        //parameters for fscan
        private IntParameter SweepPointNumberIdx;
        private DoubleParameter FilterBw;

        private bool SetIncrFlg;
        private bool ManagementPowerActive;
        private bool IsBatteryDevHandleOpened;
        private bool EnableOnScreenKeyboard;
        private bool SwapMode;
        private bool shutdownPC;
        private bool ExecuteClose;
        private bool EnMinHold;
        private bool EnMaxHold;
        private bool AutoCorrectionFreq;

        LoadingForm LoadForm;
        bool ServiceMode;

        bool ViewAssistant;
        bool DebugMode = false;
        string LogDebugFile;
        bool DebugBatteryMode = false;
        string LogDebugBatFile;
        Stopwatch logBatStopWatch = new Stopwatch();
        bool flagWaitLoad;

        public float[] GlobalMeasData = null;  //It's used to update the trace after saving

        /// <summary>
        /// This creates any default save folder that is missing. Directory.CreateDirectory also
        /// creates missing parent folders, and does nothing if the folder already exists.
        /// </summary>
        private void CheckSavesDirectory()
        {
            if (!Directory.Exists(DefaultPrintScreenDir))
                Directory.CreateDirectory(DefaultPrintScreenDir);
            if (!Directory.Exists(DefaultTraceDir))
                Directory.CreateDirectory(DefaultTraceDir);
            if (!Directory.Exists(DefaultReportDir))
                Directory.CreateDirectory(DefaultReportDir);
        }

        /// <summary>
        /// This captures the whole primary screen, not only this form, to a PNG chosen by the user.
        /// Nothing is written if the dialog is cancelled.
        /// </summary>
        private void PrintScreen()
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "png files (*.png)|*.png";
            saveFileDialog1.FileName = "capture";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The short pause comes before the capture, so the area under the closed dialog
                // can be redrawn first.
                Thread.Sleep(150);
                Bitmap bitMap = new Bitmap(Screen.PrimaryScreen.Bounds.Width,
                                           Screen.PrimaryScreen.Bounds.Height,
                                           PixelFormat.Format32bppArgb);

                Graphics graphics = Graphics.FromImage(bitMap as Image);
                graphics.CopyFromScreen(Screen.PrimaryScreen.Bounds.X,
                                        Screen.PrimaryScreen.Bounds.Y,
                                        0,
                                        0,
                                        Screen.PrimaryScreen.Bounds.Size,
                                        CopyPixelOperation.SourceCopy);

                bitMap.Save(saveFileDialog1.FileName, ImageFormat.Png);
            }
        }

        /// <summary>
        /// This asks for a PNG path, starting in the last used folder if it still exists, and
        /// renders the polar plot there. The folder is remembered in PrintScreenDir only when it
        /// differs from the default one.
        /// </summary>
        private void SaveGraphics()
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "png files (*.png)|*.png";
            saveFileDialog1.FileName = "graphics";

            if (Directory.Exists(PrintScreenDir))
                saveFileDialog1.InitialDirectory = PrintScreenDir;
            else
                saveFileDialog1.InitialDirectory = DefaultPrintScreenDir;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string path = saveFileDialog1.FileName;
                Thread.Sleep(150);

                GenerateGraphics(path);

                string dir = Path.GetDirectoryName(path);
                if (dir != DefaultPrintScreenDir)
                    PrintScreenDir = dir;
            }
        }

        /// <summary>
        /// This renders plotRad into a 900x900 PNG with larger fonts and print colors. Each
        /// property it changes is saved first and put back afterwards, so the on-screen plot looks
        /// unchanged once the call returns.
        /// </summary>
        private void GenerateGraphics(string ImgPath)
        {
            try
            {
                int BorderTop = plotRad.BorderTop;
                int origW = plotRad.Width;
                int origH = plotRad.Height;
                Font origFontDeg = plotRad.FontDeg;
                Font origFontAxis = plotRad.FontAxis;

                PloterColorInfo colInfo = BackupColorInfo(plotRad);

                // The second line makes plotter refer to plotRad itself. Every setting below
                // therefore changes the visible control, and that is why the finally block must
                // restore them.
                EvrivexPolarPlot plotter = new EvrivexPolarPlot();
                plotter = plotRad;

                plotter.BorderTop = 50;

                plotter.Width = 900;
                plotter.Height = 900;


                plotter.FontAxis = new System.Drawing.Font("Arial", 13);
                plotter.FontDeg = new System.Drawing.Font("Arial", 14);

                SetPrintColors(plotter);
                plotter.Refresh();

                // The bitmap takes the temporary 900x900 size. DrawToBitmap paints the control's
                // client area into it after the Refresh above.
                Bitmap bmp = new Bitmap(plotter.Width, plotter.Height);
                plotter.DrawToBitmap(bmp, plotter.ClientRectangle);
                // Written through a stream, which opens the (backslash) path like the program's
                // other files do. A failed save still restores the plot; the catch shows the error.
                try
                {
                    using (FileStream file = File.Create(ImgPath))
                        bmp.Save(file, ImageFormat.Png);
                }
                finally
                {
                    // This runs even when creating or writing the file throws, and the outer catch
                    // then reports the error in a message box.
                    plotRad.BorderTop = BorderTop;
                    plotRad.Width = origW;
                    plotRad.Height = origH;

                    plotRad.FontDeg = origFontDeg;
                    plotRad.FontAxis = origFontAxis;
                    RestorePlotterColor(plotRad, colInfo);
                    plotRad.Refresh();
                }
            }
            catch (System.SystemException e)
            {
                string dbgMsg = e.Message;
                MessageBox.Show(dbgMsg, "SaveGraphics", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// This renders plotRad at 1024x1024 with a white background, black and red drawing colors,
        /// 15-point Arial fonts and 50-pixel borders. It writes directly to ImgPath, and the
        /// finally block sets the saved sizes, colors and fonts back.
        /// </summary>
        private void GenerateGraphicsDegree(string ImgPath)
        {
            try
            {
                Color backcolor = plotRad.BackColor;
                Color gridcolor = plotRad.GridColor;
                Color color1 = plotRad.Color1;
                Color color2 = plotRad.Color2;
                Color color3 = plotRad.Color3;
                Color notecolor = plotRad.NoteColor;

                Font fontaxis = plotRad.FontAxis;
                Font gridfont = plotRad.GridFont;

                int origW = plotRad.Width;
                int origH = plotRad.Height;

                int origBBorder = plotRad.BorderBottom;


                // As in GenerateGraphics, plotter ends up as plotRad, so the changes apply to the
                // visible control.
                EvrivexPolarPlot plotter = new EvrivexPolarPlot();
                plotter = plotRad;

                plotter.Width = 1024;
                plotter.Height = 1024;

                plotter.BackColor = Color.White;

                plotter.GridColor = Color.Black;
                plotter.Color1 = Color.Black;
                plotter.Color2 = Color.Red;
                plotter.Color3 = Color.Black;
                plotter.NoteColor = Color.Black;


                plotter.FontAxis = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular);
                plotter.GridFont = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular);


                plotter.BorderBottom = 50;
                plotter.BorderTop = 50;
                plotter.BorderRight = 50;
                plotter.BorderLeft = 50;
                

                plotter.Refresh();

                // The bitmap size is taken after the resize, so the image is 1024x1024.
                Bitmap bmp = new Bitmap(plotter.Width, plotter.Height);
                plotter.DrawToBitmap(bmp, plotter.ClientRectangle);
                try
                {
                    bmp.Save(ImgPath, ImageFormat.Png);
                }
                finally
                {
                    plotRad.Width = origW;
                    plotRad.Height = origH;

                    plotRad.BackColor = backcolor;

                    plotRad.GridColor = gridcolor;
                    plotRad.Color1 = color1;
                    plotRad.Color2 = color2;
                    plotRad.Color3 = color3;
                    plotRad.NoteColor = notecolor;


                    plotRad.FontAxis = fontaxis;
                    plotRad.GridFont = gridfont;

                    plotRad.BorderBottom = origBBorder;
                    // All four borders are restored from the single saved bottom-border value.
                    plotRad.BorderTop = origBBorder;
                    plotRad.BorderRight = origBBorder;
                    plotRad.BorderLeft = origBBorder;
                
                    plotRad.Refresh();
                }
            }
            catch (System.SystemException e)
            {
                string dbgMsg = e.Message;
                MessageBox.Show(dbgMsg, "SaveGraphics", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// This can be called from any thread. Off the UI thread it re-enters itself through Invoke
        /// on the form, so GenerateGraphics always runs on the UI thread. If Invoke throws, the
        /// exception is dropped and no image or message results.
        /// </summary>
        void GenerateGraphicsCb(string ImgPath)
        {
            if (this.plotterARP.InvokeRequired)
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
                GenerateGraphics(ImgPath);
        }

        /// <summary>
        /// This captures the colors that SetPrintColors overwrites, so RestorePlotterColor can put
        /// them back. RefDrawColor1 is read from plotterARP, not from the plot passed in.
        /// </summary>
        private PloterColorInfo BackupColorInfo(EvrivexPolarPlot plotter)
        {
            return new PloterColorInfo { BkgColor = plotter.BackColor,
                GridColor = plotter.GridColor,
                NoteColor2 = plotter.colorLabel,
                RefDrawColor1 = plotterARP.RefColor1,
                NoteColor = plotter.NoteColor
            };
        }

        /// <summary>
        /// This applies the black-on-white print scheme used for image export.
        /// </summary>
        private void SetPrintColors(EvrivexPolarPlot plotter)
        {
            plotter.BackColor = Color.White;
            plotter.GridColor = Color.Black;
            plotter.colorLabel = Color.Black;
            plotter.NoteColor = Color.Black;
        }

        /// <summary>
        /// This restores the four colors SetPrintColors changes, using the values captured by
        /// BackupColorInfo.
        /// </summary>
        private void RestorePlotterColor(EvrivexPolarPlot plotter, PloterColorInfo info)
        {
            plotter.BackColor = info.BkgColor;
            plotter.GridColor = info.GridColor;
            plotter.colorLabel = info.NoteColor2;
            plotter.NoteColor = info.NoteColor;
        }
        
        /// <summary>
        /// This builds a Touchstone-style .s1p text file in memory from the current trace and then
        /// offers a save dialog. Any exception, including a mismatch between FreqTable and
        /// GlobalMeasData lengths, ends in a message box and nothing is saved.
        /// </summary>
        private void SaveTrace()
        {
            try
            {
                // Lines starting with "!" are comments in the Touchstone format. They carry the
                // device identity, the save time and the trace's measurement and format names.
                string s = "!" + DeviceInfoHw.Company + " ," + DeviceInfoHw.NameProduct + " ," + DeviceInfoHw.SerialNumber +" ,2.0.50" + Environment.NewLine;
                DateTime time = DateTime.Now;
                s += "!Date: ";
                // The timestamp reads year/month/day, hour:minute:second, with two-digit padding.
                // For example, 2 March at 9:05:07 gives month "03", day "02" and time "09:05:07".
                s = s + time.Year.ToString() + "/" + time.Month.ToString("00") + "/" + time.Day.ToString("00") + ", ";
                s = s + time.Hour.ToString("00") + ":" + time.Minute.ToString("00") + ":" + time.Second.ToString("00") + Environment.NewLine;

                s += "!S1P File: ";


                s = s + TraceMeasVector.ToString() + ", " + TraceFormatVector.ToString() + Environment.NewLine;
                
                // This is the Touchstone option line: frequency in Hz, S-parameters, dB and angle
                // data format, 50-ohm reference.
                s = s + "# Hz  S  DB  R 50" + Environment.NewLine;

                // The trace is copied only after this form has raised its own flag and the
                // measurement thread's busy flag has dropped. That way the copy and the writer are
                // not using GlobalMeasData at the same time. The loop polls every 25 ms with no
                // time limit.
                float[] TraceData;

                //retrive the trace data
                flagGlobalMeasBusy_SaveTrace = true;
                while (flagGlobalMeasBusy_VnaThread)
                {
                    System.Threading.Thread.Sleep(25);
                }
                // The copy gives the loop below a fixed snapshot after the flag is lowered, so
                // later measurement updates do not change the saved data.
                TraceData = new float[GlobalMeasData.Length];
                Array.Copy(GlobalMeasData, TraceData, TraceData.Length);
                flagGlobalMeasBusy_SaveTrace = false;

                // GlobalMeasData stores two floats per point. For point i, the value at index 2i
                // goes to the dB column and the value at index 2i+1 to the angle column. For
                // example, point 3 reads indices 6 and 7.
                for (int i = 0; i < FreqTable.Length; i++)
                {
                    // "D10" pads the Hz value to ten digits. For example, 1000000 becomes
                    // "0001000000".
                    s = s + FreqTable[i].ToString("D10") + "  ";
                    // The invariant culture makes the exponent form use a dot as the decimal
                    // separator, whatever the UI culture. For example, the result looks like
                    // "1.234560E+001".
                    s = s + ToLogMag(TraceData[i * 2]).ToString("E", CultureInfo.InvariantCulture) + "  ";
                    s = s + RadianToDegree(TraceData[i * 2 + 1]).ToString("E", CultureInfo.InvariantCulture) + " " + Environment.NewLine;
                }


                    SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.InitialDirectory = DefaultTraceDir;

                saveFileDialog1.Filter = "s1p files (*.s1p)|*.s1p";
                saveFileDialog1.FilterIndex = 1;
                // The suggested file name joins the measurement and format names with a hyphen.
                saveFileDialog1.FileName = TraceMeasVector.ToString() + "-" + TraceFormatVector.ToString();


                
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllText(saveFileDialog1.FileName, s);
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message, "SaveTrace", MessageBoxButtons.OK);
            }
        }
        
        #endregion

        #region CODE
        #region CODE: INIT
        #region INIT: Static Variables
        private Menu CurrentMenu = new Menu();
        /// <summary>
        /// This delegate returns true only when its argument is 3.
        /// </summary>
        static Func<int, bool> dp = delegate(int t)
        {
            return t == 3; // densities
        };
        private int SelectedButton = 0;
        private MenuList SelectedMenu = MenuList.NONE;

        /// <summary>
        /// The power state starts from the hardware-panel defaults. The measurement and FPGA
        /// configuration start at their S11 values, and both trace channels start enabled.
        /// </summary>
        int OutputPowerAtAttenuation0dB = DEFAULT_MAX_OUTPUT_POWER_AT0dB;
        int MaxOutputPowerAttenuation = DEFAULT_MAX_OUTPUT_POWER_ATTENUATION;
        private int MeasurementConfig = (int)eMeasurement.S11_ME; //LDR: valore iniziale da protocollo da VEM 
        private int HwFpgaConfigHW = (int)VEM_CF.VEMFPGACFG_S11;  //LDR: valore iniziale da protocollo da VEM 
        private int HwFpgaConfigUI = (int)VEM_CF.VEMFPGACFG_S11;  //LDR: valore iniziale da protocollo da VEM 
        private int TracesStatus = CH1EN | CH2EN;  //LDR: valore iniziale da protocollo da VEM 
        //---------------------#taratura
        int ActiveMkNumber; //edited for w47
        #endregion


        #region Thread Controls
        /// <summary>
        /// The VNA thread runs only while this flag is true.
        /// </summary>
        private bool RunVnaThread = false; // Run the VnaProc thread  //#Taratura
        private Thread VnaThread;
        #endregion

        //---------------------CP----------------------
        public enum CP_View
        {
            /// <summary>
            /// CP results can be shown as a map or as a table. The map is the default.
            /// </summary>
            CP_View_Map,
            CP_View_Table
        };

        CP_View CP_ModeView = CP_View.CP_View_Map;
        CP_Table EnableTableCP = CP_Table.Disable;

        /// <summary>
        /// These flags tell later code to recompute CP points or refresh the CP table.
        /// </summary>
        bool RecalculatePointCP = false; //used for merge
        
        bool RefrechCPtable = false;
        string CP_TetraFile = null;
        bool CP_ActivateTetraFile = false;

        //------------#Taratura
        private bool StartCalFlagS21 = false;


        //---------------------#Taratura----------------------
        private bool EnableAntennaOffset;
        private string Operator = "";//USB
        private string AntennaName = "";//#Antenna

        private bool FormLoaded;

        private PerformanceCounter TotalCpuCounter;
        private PerformanceCounter VNACpuCounter;
        private int CoreCount;
        private int counterMedie;
        #endregion
        #endregion

        #region Controls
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
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblDataSerial;
        private System.Windows.Forms.Label lblTIMER;
        private System.Windows.Forms.DataGridView gridCP;
        private EvrivexPolarPlot plotRad;
        private System.Windows.Forms.Label lblCPTime;
        private System.Windows.Forms.Label lblGPSLogActive;
        private EVRIVEX_FastPlotterControl plotterARP;
        private System.Windows.Forms.DataGridViewTextBoxColumn CH;
        private System.Windows.Forms.DataGridViewTextBoxColumn Freq;
        private System.Windows.Forms.DataGridViewTextBoxColumn Lev;
        private System.Windows.Forms.Label lblCalibration;
        #endregion

        #region Power Level
        /// <summary>
        /// This formats a power level for the plot label with an explicit sign. For example, 5
        /// gives "Pwr: +5dBm", -3 gives "Pwr: -3dBm" and 0 gives "Pwr: +0dBm".
        /// </summary>
        private string FormatPowerLevelForPlot(int Level)
        {
            string prefix = "Pwr: ";
            string value = Level >= 0 ? Level.ToString("+##0") : Level.ToString("##0");
            string unit = "dBm";
            string result = string.Format("{0}{1}{2}", prefix, value, unit);
            return result;
        }

        /// <summary>
        /// This is the same signed format without the prefix. For example, 5 gives "+5dBm".
        /// </summary>
        private string FormatPowerLevel(int Level)
        {
            string value = Level >= 0 ? Level.ToString("+##0") : Level.ToString("##0");
            string unit = "dBm";
            string result = string.Format("{0}{1}", value, unit);
            return result;
        }

        /// <summary>
        /// This applies the number typed in txtParamEdit as the output power and keeps the
        /// attenuation equal to OutputPowerAtAttenuation0dB minus that power. It always returns 0.
        /// </summary>
        private int SetPowerLevel(double coeff)
        {
            string numStr = "";
            double value = 0;

            // If no number can be extracted, the power values stay as they are, but the menu and
            // plot are still reloaded.
            if (ExtractNumFromString(txtParamEdit.Text, out numStr))
            {
                try
                {
                    value = Convert.ToDouble(numStr);
                    // Convert.ToInt32 on a double rounds to the nearest integer, with ties going
                    // to the even one. For example, 2.5 becomes 2 and 3.5 becomes 4.
                    OutputPower.UiVal = Convert.ToInt32(value);
                    // Example: with the default 10 at 0 dB attenuation, a typed -5 sets
                    // attenuation to 10 - (-5) = 15.
                    OutputPowerAttenuation.UiVal = OutputPowerAtAttenuation0dB - Convert.ToInt32(value);
                }
                catch (Exception)
                {
                    // A parse or conversion failure returns here, before the menu and plot are
                    // reloaded.
                    return 0;
                }
            }
            // Item 1 of the power menu is reloaded so it shows the new value.
            LoadMenuPower(1);
            InitPlot(false);
            return 0;
        }

        /// <summary>
        /// This steps the output power and recomputes the attenuation the same way as
        /// SetPowerLevel. It then refreshes the plot and menu through the Cb variants, so it can be
        /// called from other threads.
        /// </summary>
        private int SetPowerLevelIncr(IncrDirection IncrDir, double IncrCount)
        {
            OutputPower.Incr(IncrDir, IncrCount);
            // The attenuation is derived from the stepped UiVal, so any range limits applied by
            // Incr are reflected in it.
            OutputPowerAttenuation.UiVal = OutputPowerAtAttenuation0dB - OutputPower.UiVal;
            InitPlotCb(false);
            LoadMenuPowerCb(1);
            return 0;
        }
        #endregion

        #region Frequency
        /// <summary>
        /// This derives center and span from start and stop. For example, start 1 and stop 30 give
        /// center 15.5 and span 29. If the computation throws, both fall back to 0.
        /// </summary>
        private void AdjustCenterSpanFrequencies()
        {
            try
            {
                // The center is the midpoint of start and stop, and the span is stop minus start.
                CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
                FrequencySpan.UiVal = StopFrequency.UiVal - StartFrequency.UiVal;
            }
            catch (Exception)
            {
                CenterFrequency.UiVal = 0;
                FrequencySpan.UiVal = 0;
            }
        }

        /// <summary>
        /// This sets all four values at once. The defaults are already consistent, so no check is
        /// needed.
        /// </summary>
        private void SetFrequenciesDefaultValue()
        {
            StartFrequency.UiVal = StartFrequencyDefault;
            StopFrequency.UiVal = StopFrequencyDefault;
            CenterFrequency.UiVal = CenterFrequencyDefault;
            FrequencySpan.UiVal = FrequencySpanDefault;
        }

        /// <summary>
        /// Used after start is edited, this keeps start below stop by at least MinimumSpan and
        /// keeps start at or above MinFreq. Stop is moved first; start itself is only pulled back
        /// when stop would pass MaxFreq.
        /// </summary>
        private void CheckStartFrequency()
        {
            if (StartFrequency.UiVal >= StopFrequency.UiVal)
            {
                // Example: with stop at or below start 30, stop becomes 30.000001, if that does
                // not exceed MaxFreq.
                double newStop = StartFrequency.UiVal + MinimumSpan;
                if (newStop <= MaxFreq)
                {
                    StopFrequency.UiVal = newStop;
                }
                else
                {
                    // When there is no room above start, the pair is pinned to the top of the
                    // range: start becomes MaxFreq - MinimumSpan and stop becomes MaxFreq.
                    StartFrequency.UiVal = MaxFreq - MinimumSpan;
                    StopFrequency.UiVal = MaxFreq;
                }
            }
            // The lower clamp runs last, so it can only raise start and never push it past a stop
            // that is at least MinimumSpan above MinFreq.
            if (StartFrequency.UiVal < MinFreq)
                StartFrequency.UiVal = MinFreq;
        }

        /// <summary>
        /// This mirrors CheckStartFrequency for a stop edit. Start is moved down to stay
        /// MinimumSpan below stop, and stop is clamped to MaxFreq afterwards.
        /// </summary>
        private void CheckStopFrequency()
        {
            if (StopFrequency.UiVal <= StartFrequency.UiVal)
            {
                double newStart = StopFrequency.UiVal - MinimumSpan;
                if (newStart >= MinFreq)
                {
                    StartFrequency.UiVal = newStart;
                }
                else
                {
                    // When there is no room below stop, the pair is pinned to the bottom of the
                    // range: start becomes MinFreq and stop becomes MinFreq + MinimumSpan.
                    StartFrequency.UiVal = MinFreq;
                    StopFrequency.UiVal = MinFreq + MinimumSpan;
                }
            }
            if (StopFrequency.UiVal > MaxFreq)
                StopFrequency.UiVal = MaxFreq;
        }

        /// <summary>
        /// This keeps the center strictly inside MinFreq..MaxFreq and then shrinks the span so that
        /// neither edge leaves the range. The center itself is never moved to fit a wide span.
        /// </summary>
        private void CheckCenterFrequency()
        {
            // A center at or below MinFreq is moved just above it, and the span shrinks to fit,
            // becoming 2 × MinimumSpan.
            if (CenterFrequency.UiVal <= MinFreq)
            {
                CenterFrequency.UiVal = MinFreq + MinimumSpan;
                FrequencySpan.UiVal = (CenterFrequency.UiVal - MinFreq) * 2;
            }
            if (CenterFrequency.UiVal >= MaxFreq)
            {
                CenterFrequency.UiVal = MaxFreq - MinimumSpan;
                FrequencySpan.UiVal = (MaxFreq - CenterFrequency.UiVal) * 2;
            }
            // Example: with center 10, span 30 and MinFreq 0.1, the lower edge -5 is below 0.1, so
            // the span becomes (10 - 0.1) × 2 = 19.8 and start lands exactly on 0.1.
            if (CenterFrequency.UiVal - FrequencySpan.UiVal / 2 < MinFreq)
                FrequencySpan.UiVal = (CenterFrequency.UiVal - MinFreq) * 2;
            if (CenterFrequency.UiVal + FrequencySpan.UiVal / 2 > MaxFreq)
                FrequencySpan.UiVal = (MaxFreq - CenterFrequency.UiVal) * 2;
        }

        /// <summary>
        /// This enforces the MinimumSpan floor first and then shrinks the span if either edge
        /// around the current center would leave MinFreq..MaxFreq.
        /// </summary>
        private void CheckSpanFrequency()
        {
            if (FrequencySpan.UiVal < MinimumSpan)
                FrequencySpan.UiVal = MinimumSpan;
            // The two edge checks run in sequence. A span cut for the lower edge is also checked
            // against the upper edge, so the result fits whichever side is nearer.
            if (CenterFrequency.UiVal - FrequencySpan.UiVal / 2 < MinFreq)
                FrequencySpan.UiVal = (CenterFrequency.UiVal - MinFreq) * 2;
            if (CenterFrequency.UiVal + FrequencySpan.UiVal / 2 > MaxFreq)
                FrequencySpan.UiVal = (MaxFreq - CenterFrequency.UiVal) * 2;
        }

        /// <summary>
        /// This steps start either by the normal increment or, when SetIncrFlg is set, through the
        /// preset increment. It then clamps and rebuilds center and span from start and stop.
        /// </summary>
        private int SetFreqStartIncr(IncrDirection Incr, double IncrCount)
        {
            // IncrCount is converted to int only for the preset path.
            if (!SetIncrFlg)
                StartFrequency.Incr(Incr, IncrCount);
            else
                StartFrequency.SetIncrPreset(Incr, Convert.ToInt32(IncrCount));

            // The check must come before the derived values, so that center and span are computed
            // from the clamped start and stop.
            CheckStartFrequency();
            CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
            FrequencySpan.UiVal = StopFrequency.UiVal - StartFrequency.UiVal;
            // After the frequency state is updated, the marker indices, the plot and item 1 of the
            // frequency menu are refreshed through thread-safe Cb calls, and then the active
            // marker's frequency is checked.
            FreqMode = 0;
            UpdateMkFreqIdx();
            InitPlotCb(false);
            LoadMenuFreqCb(1);
            ChkActiveMkFreq();
            return 0;
        }

        /// <summary>
        /// This is the stop counterpart of SetFreqStartIncr. It steps stop, clamps it with
        /// CheckStopFrequency, rebuilds center and span, and refreshes item 2 of the frequency
        /// menu.
        /// </summary>
        private int SetFreqStopIncr(IncrDirection Incr, double IncrCount)
        {
            if (!SetIncrFlg)
                StopFrequency.Incr(Incr, IncrCount);
            else
                StopFrequency.SetIncrPreset(Incr, (int)IncrCount);

            CheckStopFrequency();
            CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
            FrequencySpan.UiVal = StopFrequency.UiVal - StartFrequency.UiVal;
            FreqMode = 0;
            UpdateMkFreqIdx();
            InitPlotCb(false);
            LoadMenuFreqCb(2);
            ChkActiveMkFreq();
            return 0;
        }

        /// <summary>
        /// This steps the center, clamps center and span, and then rebuilds start and stop around
        /// the center. Here start and stop are the derived values.
        /// </summary>
        private int SetCenterFreqIncr(IncrDirection Incr, double IncrCount)
        {
            if (!SetIncrFlg)
                CenterFrequency.Incr(Incr, IncrCount);
            else
                CenterFrequency.SetIncrPreset(Incr, Convert.ToInt32(IncrCount));

            // CheckCenterFrequency may shrink the span, so start and stop must be computed after
            // it, or they could fall outside MinFreq..MaxFreq.
            CheckCenterFrequency();
            // Example: with center 15.5 and span 29, start is 1 and stop is 30.
            double start = CenterFrequency.UiVal - FrequencySpan.UiVal / 2;
            double stop = CenterFrequency.UiVal + FrequencySpan.UiVal / 2;
            StartFrequency.UiVal = start;
            StopFrequency.UiVal = stop;
            // Item 3 of the frequency menu is refreshed for a center edit.
            FreqMode = 1;
            UpdateMkFreqIdx();
            InitPlotCb(false);
            LoadMenuFreqCb(3);
            ChkActiveMkFreq();
            return 0;
        }
        #endregion

        #region  NEW SEMI-AUTOMATICO PROCEDURE
        /// <summary>
        /// These flags belong to the semi-automatic procedure and start as false.
        /// </summary>
        private bool SignalVEMCBUS=false;
        private bool SendSignalVEM;
        private bool EndTaratura;
        #endregion
    }
}
