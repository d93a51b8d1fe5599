/*
 * Runs the TETRA receiver screen. Six soft keys, function keys, the arrow keys and the knob edit
 * the channel, the scan range, step and time, logging options and the plot scale. A background
 * loop tunes the receiver, reads the band sweep and the tuned channel's spectrum, decodes cells
 * and collects scan records. The menus write the UiVal side of the shared parameters; when
 * CheckHwVariables returns true, the loop runs UpdateHwVariables and repeats the receiver set-up.
 * BufferTetraScan is shared by the loop, the screen text and the file writer, each of which takes
 * its lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PNA4500DllInterface;
using PNA4500EncoderInterface;
using PNA4500batteryInteface;

namespace VECTOR
{
    public partial class TetraForm : Form, IRemoteCmd
    {
        #region Constants
        /// <summary>
        /// Also the MHz-to-Hz factor: dividing MHz by it gives Hz, so 390.0 MHz becomes 390,000,000
        /// Hz, and multiplying Hz by it gives MHz back.
        /// </summary>
        private const double MinimumSpan = 1e-6;          // MHz per Hz
        private const double MinFreqVna = 0.1;            // MHz
        private const int MaxFreqStep = 30000000;         // Hz
        private const int MaxTimeStepMs = 100000;
        /// <summary>
        /// The defaults agree with each other: the centre 392.5 is the mean of 390.0 and 395.0, and
        /// the span 5.0 is their difference.
        /// </summary>
        private const double StartFrequencyDefault = 390.0;
        private const double StopFrequencyDefault = 395.0;
        private const double CenterFrequencyDefault = 392.5;
        private const double FrequencySpanDefault = 5.0;
        private const int SweepPointNDefault = 401;
        private const int DEFAULT_MAX_OUTPUT_POWER_ATTENUATION = 50;
        private const int HW_SPECTRUMPOINT = 2048;
        /// <summary>
        /// Points added to each TETRA trace: 42 copies of its first sample before it and 42 of its
        /// last after it.
        /// </summary>
        private const int POINTADDEDspettro = 84;
        /// <summary>
        /// Besides being a level limit, this 100 is the scale CalculateChannel uses to cut the
        /// channel fraction to two decimals.
        /// </summary>
        private const double RefLevelDbMax = 100.0;
        /// <summary>
        /// At least one integer digit and exactly four decimals, so 390.0125 prints as 390.0125 and
        /// 0.5 prints as 0.5000.
        /// </summary>
        private const string FREQ_FORMAT = "###0.0000";

        // Instrument command ids
        private const int CMD_GET_MIN_MEAS_TIME = 11;
        private const int VNA_CMD_GET_OTUPUT_LEVEL_PARAM = 14;
        private const int VNA_GET_VEM_HW = 18;
        private const int VNA_CMD_SET_INIT_PARAMS = 20;
        private const int VNA_CMD_ENABLE_EXTIO_COMM = 22;
        private const int VNA_CMD_GET_SPECTRUM_TETRA = 23;
        private const int VNA_CMD_SET_IF1FREQ_GLBOFSLEV = 26;
        private const int VNA_CMD_GET_IF1FREQ_GLBOFSLEV = 27;
        private const int VNA_GET_TETRA_DECODE = 28;
        private const int VNA_GET_STATISTICS_TETRA = 29;
        private const int VNA_CMD_SIGNAL_ON = 35;
        private const int VNA_CMD_SIGNAL_OFF = 36;
        private const int VNA_CMD_GET_SPECTRUM_TETRA_FSCAN = 37;
        private const int VNA_CMD_GET_SPECTRUM_PARAMS = 38;
        private const int VNA_CMD_GET_HWOPTIONS = 40;
        private const int VNA_CMD_SET_HWOPTIONS = 41;
        /// <summary>
        /// Equals the 0.025 MHz spacing of the channel raster that ChannelFrequency uses.
        /// </summary>
        private const int DIST_25KHz = 25000;
        #endregion

        /// <summary>Trace status bit that hands the instrument's processing to its external COM port.</summary>
        private enum TraceStatus { EXTIO_COMMUNICATION = 0x100 }

        /// <summary>Parameter ids of the FPGA set-up command (25).</summary>
        private enum COMMAND_PARAM { SET_FOUT = 4 }

        /// <summary>
        /// These are shapes for marshalling calls onto the form's thread with Invoke; ScaleChanged
        /// uses PlotDel to run InitPlot from another thread.
        /// </summary>
        private delegate void EnterParamDelegate(double param);
        private delegate void LoadMenuDelegate(int param);
        private delegate void PlotDel();
        private delegate void SetParamValueDelegate(string param);
        private delegate void SetTxtDbg(string str);
        private delegate void TetraPlotDel(long D1, double D2, double D3);

        #region Fields
        /// <summary>
        /// Frequencies in MHz. The menus write UiVal, while the loop reads HwVal for the start,
        /// stop and manual centre frequencies.
        /// </summary>
        private DoubleParameter StartFrequency;
        private DoubleParameter StopFrequency;
        private DoubleParameter CenterFrequency;
        private DoubleParameter FrequencySpan;
        private DoubleParameter CenterFreqManual;
        /// <summary>
        /// Scan step in Hz, for example 25000 for one channel. The loop adds it to TunedFreqHz, and
        /// the Trace menu shows it in kHz.
        /// </summary>
        private IntParameter StepFrequency;
        /// <summary>
        /// Channel number on the raster; ConvertCh_to_Freq copies its frequency into
        /// CenterFreqManual.
        /// </summary>
        private IntParameter TetraChannel;
        /// <summary>
        /// Dwell time in ms on each scan step; TimeScanTetraIdx indexes TimeScanIncrStepPresets for
        /// knob steps.
        /// </summary>
        private IntParameter TimeScanTetra;
        private IntParameter TimeScanTetraIdx;
        private IntParameter SweepPointN;
        private IntParameter ScanPointN;
        private IntParameter SweepPointNumberIdx;
        private UshortParameter CwStopPointIdx;
        private bool HWCalibMode;
        private bool UICalibMode;
        private bool ForceSendSweepTable;
        /// <summary>
        /// Both counts are zeroed when the loop starts and again at each receiver set-up.
        /// </summary>
        private int nSpectrumPointsRequested;
        private int nPowerChannelsRequested;
        /// <summary>
        /// Kept at 0 by UpdateTracesStatus.
        /// </summary>
        private int TracesStatus;

        /// <summary>
        /// Replaced by each LoadMenu method; EditParam then points its EnterFunction and
        /// KnobFunction at the setters of the selected value.
        /// </summary>
        private Menu CurrentMenu = new Menu();
        /// <summary>
        /// Number 1 to 6 of the key last pressed in the current menu, or 0 for none; EditParam
        /// underlines it.
        /// </summary>
        private int SelectedButton;
        /// <summary>
        /// Stays false when Form1_Load returns early after a hardware failure.
        /// </summary>
        private bool FormLoaded;
        /// <summary>
        /// Guards Form1_FormClosing so that its shutdown steps run only once.
        /// </summary>
        private bool ExecuteClose;
        public bool FlagCloseSoftware;
        private bool KnobConnected;
        private bool RunKnobThread;
        private Thread KnobThread;
        /// <summary>
        /// VnaThreadLoop runs while RunVnaThread is true and tests it once per pass.
        /// </summary>
        private bool RunVnaThread;
        private Thread VnaThread;
        private bool DebugMode;
        private string LogDebugFile;

        // Receiver state kept by the measurement loop for the screen and the remote commands
        private uint TunedFreqHz;
        /// <summary>
        /// Holds -200 until a spectrum read returns a non-zero power count; after that it is the
        /// middle power value plus the antenna gain.
        /// </summary>
        private float ChannelPower = -200;
        /// <summary>
        /// The last accepted decode. CellDecoded tells whether the latest read succeeded, so the
        /// screen text can hide a stale cell.
        /// </summary>
        private TetraInfo LastTetraInfo;
        private bool CellDecoded;
        /// <summary>
        /// Path of the manual log, set when logging is switched on; LogRecords numbers its records
        /// from 1.
        /// </summary>
        private string LogFileTetra = "";
        private int LogRecords;
        /// <summary>
        /// The row PlotArray fills next, and whether all PlotAvgDepth rows hold data. Both are
        /// reset at each receiver set-up and at each scale change.
        /// </summary>
        private int PlotAvgIndex;
        private bool PlotArrayFull;
        #endregion

        #region Form
        private void LoadLogo()
        {
            ResourceManager resources = new ResourceManager("VECTOR.Resource1", Assembly.GetExecutingAssembly());
            // One company string selects a second icon resource; any other value gets the default
            // logo.
            Icon = (Icon)resources.GetObject(DeviceInfoHw.Company == "RENSARA" ? "RensaRa" : "logoeladnew");
            // The title is the product name with " TETRA" appended.
            Text = DeviceInfoHw.NameProduct + " TETRA";
        }

        /// <summary>
        /// The order follows the sibling screens: battery board and timer, knob, hardware start,
        /// the plots and the first menu, then the measurement loop; FormLoaded is set last so the
        /// keys and the knob stay off until everything exists.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // The battery board is used only when both the device search and opening device 0
            // return 1; otherwise IdBattery keeps its value, and timer1_Tick tests it before each
            // read.
            PNA4500batteryIntefaceClass.HIDInit();
            if (PNA4500batteryIntefaceClass.HIDFindDevices() == 1 && PNA4500batteryIntefaceClass.HIDOpen(0) == 1)
                IdBattery = 1;
            // The timer runs even without a battery board; its handler then does nothing.
            timer1.Enabled = true;
            Location = new Point(0, 0);

            // A successful OpenKnobConnection returns 0, and KnobConnected records exactly that.
            if (LoadUseKnobStatus())
            {
                KnobConnected = PNA4500EncoderInterfaceClass.OpenKnobConnection() == 0;
                StartKnobThread();
            }

            // The set-up parameters reach the instrument before hardware management starts. On
            // either failure the error is shown, SoftClose ends the software and the rest of the
            // load is skipped, so FormLoaded stays false.
            if (CmdSetParamsBeforeStart((uint)MeasurementConfig, HwFpgaConfig, WinType) != 0)
            {
                MessageBox.Show("CmdSetParamsBeforeStart() failed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SoftClose();
                return;
            }
            // A non-zero code is turned into text by DecodingDeviceInfoHwError for the message.
            int Vna2errCode = PNA4500DllInterfaceClass.StartHwManagemt();
            if (Vna2errCode != 0)
            {
                MessageBox.Show("VNA StartHwManagemt " + DeviceInfoHw.DecodingDeviceInfoHwError(Vna2errCode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SoftClose();
                return;
            }

            // The manual frequency is put on the TETRA channel raster, as the panorama screen does.
            TetraChannel.UiVal = CalculateChannel(CenterFreqManual.UiVal);
            // Example: a manual frequency of 392.51 MHz gives channel 3699.9, which rounds to
            // 3700, and ConvertCh_to_Freq then sets the frequency to 392.5125 MHz.
            ConvertCh_to_Freq();
            InitPlot();
            // The plots get their scale before the loop that fills them starts, and the Trace menu
            // opens with no key selected.
            LoadMenuTrace(0);
            StartVnaThread();
            FormLoaded = true;
        }

        /// <summary>
        /// Marks the close as asked for by the software (F12, hardware errors, battery shutdown), so
        /// the program ends instead of opening another mode.
        /// </summary>
        private void SoftClose()
        {
            // Set before Close, so it is already true when Form1_FormClosing runs.
            FlagCloseSoftware = true;
            Close();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // LetThreadEnd pumps messages, so a timer tick that calls SoftClose can re-enter this
            // handler in the middle of shutdown; the flag makes that second entry return at once.
            if (ExecuteClose) return;
            ExecuteClose = true;
            // The knob thread is stopped and waited for before its connection is closed.
            if (KnobConnected)
            {
                StopKnobThread();
                LetThreadEnd(KnobThread);
                PNA4500EncoderInterfaceClass.CloseKnobConnection();
            }
            // The loop gets up to 1 s to finish its pass before StopHwManagemt runs.
            StopVnaThread();
            LetThreadEnd(VnaThread);
            PNA4500DllInterfaceClass.StopHwManagemt();
            timer1.Enabled = false;
        }

        /// <summary>
        /// Mono does not break a thread's wait in Invoke with Abort: a thread stopped while it
        /// waits for this form's thread ends once the calls pending here have run (up to 1 s).
        /// </summary>
        private static void LetThreadEnd(Thread thread)
        {
            // Returns at once for a null or finished thread. Otherwise it returns after at most
            // 100 rounds of 10 ms, whether or not the thread has ended.
            for (int i = 0; i < 100 && thread != null && thread.IsAlive; i++)
            {
                // Without this pump, the thread blocked in Invoke and this wait would hold each
                // other until the full second ran out.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The battery board's shutdown request closes the software, as on the other screens.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // HIDGetFeatures fills the buffer through ref. Because && stops early, the flag bytes
            // are read only after a read that returned 1.
            byte[] buffer = new byte[0];
            // The flag record byte must be 0 and the shutdown bit must be set in the checked byte.
            if (IdBattery == 1 && PNA4500batteryIntefaceClass.HIDGetFeatures(ref buffer, Constants.USB_PACKET_SIZE) == 1
                && buffer[Constants.FLAGS_RECORD] == 0 && (buffer[Constants.TEMPERATURE_3] & Constants.SHUTDOWN_BIT) != 0)
            {
                SoftClose();
            }
        }

        /// <summary>
        /// The knob is used unless Kn00.xml in the instrument's folder (written by the other
        /// screens) says USEKNOB 0.
        /// </summary>
        private bool LoadUseKnobStatus()
        {
            try
            {
                // Any failure to read the file or the key, a missing file included, falls back to
                // using the knob. Any USEKNOB value other than 1, such as 2, turns the knob off.
                return new Xmlconfig(Path.Combine(DeviceInfoHw.FolderPath, "Kn00.xml"), false).Settings["USEKNOB"].intValue == 1;
            }
            catch (Exception)
            {
                return true;
            }
        }

        private void WriteDebug(string txt)
        {
            // Nothing is written unless DebugMode is set.
            if (DebugMode)
            {
                // The mutex keeps the loop thread and the form's thread from writing the file at
                // the same time. The finally block releases it even when the write throws, and the
                // exception still leaves this method.
                MutexDebug.WaitOne();
                try
                {
                    using (TextWriter writer = new StreamWriter(LogDebugFile, true))
                    {
                        // Each line starts with the short time in the current culture, followed by
                        // the text.
                        writer.WriteLine(DateTime.Now.ToShortTimeString() + " " + txt);
                    }
                }
                finally
                {
                    MutexDebug.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// The TETRA measurement word is the one the form starts with (0x0200 in the upper half):
        /// the receiver has no CW sweep or IQ swap to add to it.
        /// </summary>
        private void UpdateMeasStatus()
        {
            // 0x0200 shifted left 16 places gives 0x02000000, which leaves the lower 16 bits zero.
            MeasurementConfig = 0x0200 << 16;
        }

        /// <summary>
        /// No S-parameter trace is measured on this screen, so no trace bit is set.
        /// </summary>
        private void UpdateTracesStatus()
        {
            TracesStatus = 0;
        }
        #endregion

        #region Keys and soft keys
        private DualFontButton[] SoftKeys
        {
            // Builds a new array in key order on each call, so a key's index plus one is its
            // number.
            get { return new DualFontButton[] { btn1, btn2, btn3, btn4, btn5, btn6 }; }
        }

        private void btn_Click(object sender, EventArgs e)
        {
            // btn3 gives index 2 and key 3; a sender outside the array gives -1 and key 0.
            TouchKeyFunctionCb(Array.IndexOf(SoftKeys, sender) + 1);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Until the load completes, every dialog key is dropped without being passed to the
            // base class.
            if (FormLoaded == false)
                return false;
            // Function keys handled here never reach the base processing.
            if (ManageKeyShortcut(keyData))
                return true;
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Up and Down step the current value before the focused control gets them.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (FormLoaded == false)
                return false;
            // Masking with KeyCode drops the modifiers, so Shift+Up and Ctrl+Up step as well.
            if ((keyData & Keys.KeyCode) == Keys.Up)
            {
                // Each press is one step, and returning true stops the focused control from
                // receiving the key.
                UpFunctionCb(1);
                return true;
            }
            if ((keyData & Keys.KeyCode) == Keys.Down)
            {
                DwFunctionCb(1);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// F1 mode menu, F2 and F5 TETRA menu, F6 utility, F7 scale, F12 closes the software.
        /// </summary>
        public bool ManageKeyShortcut(Keys keyData)
        {
            // keyData includes the modifiers, so only bare keys match; F1 with Shift falls through
            // and returns false.
            switch (keyData)
            {
                case Keys.F1:
                    LoadMenuMode1(0);
                    return true;
                case Keys.F2:
                case Keys.F5:
                    LoadMenuTrace(0);
                    return true;
                case Keys.F6:
                    LoadMenuUtility(0);
                    return true;
                case Keys.F7:
                    // Opens the Scale menu with Ref. Level already open for editing.
                    LoadMenuScale(1);
                    return true;
                case Keys.F12:
                    SoftClose();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Enter confirms the typed value in MHz; Ctrl+G, M, K and H confirm it in GHz, MHz, kHz
        /// and Hz. PageUp runs the menu's upper right key.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            // A Ctrl chord never reaches the Enter branch, so Ctrl+Enter confirms nothing, and
            // Ctrl with any other letter is ignored.
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    // The factors turn the typed number into MHz: 2.4 with Ctrl+G becomes 2400
                    // MHz, and 25 with Ctrl+K becomes 0.025 MHz.
                    case Keys.G: EnterParamCb(1000); break;
                    case Keys.M: EnterParamCb(1); break;
                    case Keys.K: EnterParamCb(0.001); break;
                    case Keys.H: EnterParamCb(MinimumSpan); break;
                }
            }
            else if (e.KeyCode == Keys.Enter)
            {
                EnterParamCb(1);
            }
            else if (e.KeyCode == Keys.PageUp)
            {
                CurrentMenu.UpRigthFunction(1);
            }
        }
        #endregion

        #region Menus
        /// <summary>
        /// Placeholders for the four callback shapes the Menu constructor takes. Each one does
        /// nothing and returns 0, filling the slots a menu leaves unused.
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

        private void LoadMenu(Menu menu)
        {
            // Each key owns two strings: key i gets entries 2i and 2i+1, so Btn1A and Btn1B land
            // on the first and second lines of key 1.
            string[] texts = { menu.Btn1AStr, menu.Btn1BStr, menu.Btn2AStr, menu.Btn2BStr, menu.Btn3AStr, menu.Btn3BStr,
                               menu.Btn4AStr, menu.Btn4BStr, menu.Btn5AStr, menu.Btn5BStr, menu.Btn6AStr, menu.Btn6BStr };
            DualFontButton[] keys = SoftKeys;
            for (int i = 0; i < keys.Length; i++)
            {
                keys[i].Text1 = texts[2 * i];
                keys[i].Text2 = texts[2 * i + 1];
            }
        }

        /// <summary>
        /// 0 enables all six keys; 1 to 6 dims that key (grey italics, disabled).
        /// </summary>
        private void DimmedButton(int i)
        {
            DualFontButton[] keys = SoftKeys;
            for (int k = 0; k < keys.Length; k++)
            {
                if (i == 0 || i == k + 1)
                {
                    keys[k].Enabled = i == 0;
                    // A new Font is built from the key's own Font1 on each call. For i = 0 all six
                    // keys become bold, black and enabled again; for any other i the remaining
                    // keys are left as they are.
                    keys[k].Font1 = new Font(keys[k].Font1, i == 0 ? FontStyle.Bold : FontStyle.Italic);
                    keys[k].ForeColor = i == 0 ? Color.Black : Color.Gray;
                }
            }
        }

        private void SetButtonUnderline(int buttonNumber)
        {
            DualFontButton[] keys = SoftKeys;
            // Every key takes btn1's font with only its style changed, so a key dimmed by
            // DimmedButton loses its italics but stays disabled and grey. A value of 0, or a
            // number outside 1 to 6, leaves no key underlined.
            for (int k = 0; k < keys.Length; k++)
                keys[k].Font1 = new Font(btn1.Font1, k + 1 == buttonNumber ? FontStyle.Bold | FontStyle.Underline : FontStyle.Bold);
        }

        /// <summary>
        /// Shows a parameter in the edit box and points Enter and the knob at its setters.
        /// </summary>
        private void EditParam(string value, Func<double, int> enter, Func<IncrDirection, double, int> knob)
        {
            // The text is focused and selected, so the next typed digits replace it. Enter and the
            // knob reach the setters given here until another EditParam call or a new menu
            // replaces them.
            txtParamEdit.Text = value;
            CurrentMenu.EnterFunction = enter;
            CurrentMenu.KnobFunction = knob;
            SetButtonUnderline(SelectedButton);
            ActiveControl = txtParamEdit;
            txtParamEdit.SelectAll();
        }

        /// <summary>The arrows step the selected value as one knob detent does, in whole steps.</summary>
        private int ParamUp(double coeff)
        {
            // The coefficient is ignored; the step always goes to the function EditParam set last.
            return CurrentMenu.KnobFunction(IncrDirection.Up, 1);
        }

        private int ParamDown(double coeff)
        {
            return CurrentMenu.KnobFunction(IncrDirection.Down, 1);
        }

        /// <summary>The typed value times the unit factor of the key that confirmed it, or NaN.</summary>
        private double TypedValue(double coeff)
        {
            double val;
            // Parsed with the invariant culture, so 392.5 is read with a point, a comma decimal
            // gives NaN, and exponents such as 2.5E2 are accepted. Example: 0.025 with coefficient
            // 1000 gives 25.
            return double.TryParse(txtParamEdit.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out val) ? val * coeff : double.NaN;
        }

        private static string OnOff(bool on)
        {
            return on ? "ON" : "OFF";
        }

        // ---- TETRA receiver: work mode, channel and the scan ----
        private void LoadMenuTrace(int SelectedParameter)
        {
            // All keys are re-enabled before the six captions are replaced.
            DimmedButton(0);
            // Scan Step shows the Hz value divided by 1000, so 25000 reads as 25kHz. ParamUp and
            // ParamDown fill two of the ten trailing slots, and Fnull fills the rest.
            CurrentMenu = new Menu("Mode", TetraMode == ModeWork.Scan ? "Scan" : "Manual",
                                   "Channel", TetraChannel.UiVal.ToString(),
                                   "Scan Start", StartFrequency.UiVal.ToString(FREQ_FORMAT) + "MHz",
                                   "Scan Stop", StopFrequency.UiVal.ToString(FREQ_FORMAT) + "MHz",
                                   "Scan Step", (StepFrequency.UiVal / 1000.0).ToString("0.###") + "kHz",
                                   "Scan Time", TimeScanTetra.UiVal.ToString() + "ms",
                                   MenuTraceButton, MenuTraceButton, MenuTraceButton, MenuTraceButton, MenuTraceButton, MenuTraceButton,
                                   Fnull, Fnull, Fnull, Fnull, Fnull, ParamUp, ParamDown, Fnull, Fnull, Fnull);
            LoadMenu(CurrentMenu);
            // Selecting the key again puts its value back into the edit box after the rebuild; 0
            // selects nothing.
            MenuTraceButton(SelectedParameter);
        }

        private int MenuTraceButton(int SelectedParameter)
        {
            // Stored before the switch so that EditParam underlines this key.
            SelectedButton = SelectedParameter;
            switch (SelectedParameter)
            {
                case 1:
                    // A new work mode starts the receiver set-up again (and a scan from its start).
                    TetraMode = TetraMode == ModeWork.Scan ? ModeWork.Manual : ModeWork.Scan;
                    // The menu is rebuilt with no edit open, and key 1 is underlined afterwards.
                    ForceSendSweepTable = true;
                    LoadMenuTrace(0);
                    SetButtonUnderline(1);
                    break;
                case 2:
                    EditParam(TetraChannel.UiVal.ToString(), SetChannel, SetChannelIncr);
                    break;
                case 3:
                    EditParam(StartFrequency.UiVal.ToString(FREQ_FORMAT), SetScanStart, SetScanStartIncr);
                    break;
                case 4:
                    EditParam(StopFrequency.UiVal.ToString(FREQ_FORMAT), SetScanStop, SetScanStopIncr);
                    break;
                case 5:
                    // The edit box shows the step in MHz, so 25000 Hz appears as 0.025, which
                    // matches Enter confirming in MHz.
                    EditParam((StepFrequency.UiVal * MinimumSpan).ToString("0.######"), SetScanStep, SetScanStepIncr);
                    break;
                case 6:
                    EditParam(TimeScanTetra.UiVal.ToString(), SetScanTime, SetScanTimeIncr);
                    break;
            }
            return 0;
        }

        /// <summary>TETRA channel raster: channel n is at 300.0125 + 0.025 n MHz.</summary>
        private static double ChannelFrequency(int channel)
        {
            // Channel 3700 gives 0.025 × 3700 + 300.0125 = 392.5125 MHz, and channel 0 gives
            // 300.0125 MHz.
            return 0.025 * channel + 300 + 0.0125;
        }

        private void ConvertCh_to_Freq()
        {
            // Only UiVal changes; the loop tunes from CenterFreqManual.HwVal in Manual mode.
            CenterFreqManual.UiVal = ChannelFrequency(TetraChannel.UiVal);
        }

        /// <summary>A scan starts on the TETRA channel nearest the start frequency, in Hz.</summary>
        private uint ScanStartHz()
        {
            // Example: a start of 390.02 MHz is channel 3600.3, which rounds to 3600, that is
            // 390.0125 MHz or 390,012,500 Hz. A scan therefore starts on the raster even when
            // Start lies between channels.
            return (uint)Math.Round(ChannelFrequency(CalculateChannel(StartFrequency.HwVal)) / MinimumSpan);
        }

        /// <summary>
        /// Inverse of ConvertCh_to_Freq. The fraction is cut to 1/RefLevelDbMax before rounding, so
        /// float noise in the frequency cannot push the channel across a .5 boundary.
        /// </summary>
        private static int CalculateChannel(double freq)
        {
            // ff is the channel as a real number; for 392.5125 MHz it is about 3700.
            double ff = (freq - 300 - 0.0125) / 0.025;
            // Truncate cuts toward zero: 3699.996 times 100 is 369999.6, cut to 369999, giving
            // 3699.99, which still rounds to 3700. Math.Round sends exact halves to the even
            // channel, and frequencies below 300.0125 MHz give negative channels.
            return (int)Math.Round(Math.Truncate(ff * RefLevelDbMax) / RefLevelDbMax);
        }

        private int SetChannel(double coeff)
        {
            // Enter's unit factor is ignored here: the typed number is a channel and is cut to a
            // whole number, so 3700.9 becomes 3700.
            double val = TypedValue(1);
            if (!double.IsNaN(val))
            {
                TetraChannel.UiVal = (int)val;
                ConvertCh_to_Freq();
            }
            // Text that does not parse leaves the channel unchanged; the menu call runs either
            // way.
            LoadMenuTraceCb(2);
            return 0;
        }

        private int SetChannelIncr(IncrDirection IncrDir, double IncrCount)
        {
            // The knob moves the channel by IncrCount steps in IncrDir, and the frequency follows
            // it.
            TetraChannel.Incr(IncrDir, IncrCount);
            ConvertCh_to_Freq();
            LoadMenuTraceCb(2);
            return 0;
        }

        private int SetScanStart(double coeff)
        {
            // The confirming key's factor applies: 390 with Enter and 0.39 with Ctrl+G both set
            // 390 MHz.
            double val = TypedValue(coeff);
            if (!double.IsNaN(val))
                StartFrequency.UiVal = val;
            LoadMenuTraceCb(3);
            return 0;
        }

        private int SetScanStartIncr(IncrDirection IncrDir, double IncrCount)
        {
            StartFrequency.Incr(IncrDir, IncrCount);
            LoadMenuTraceCb(3);
            return 0;
        }

        private int SetScanStop(double coeff)
        {
            double val = TypedValue(coeff);
            if (!double.IsNaN(val))
                StopFrequency.UiVal = val;
            LoadMenuTraceCb(4);
            return 0;
        }

        private int SetScanStopIncr(IncrDirection IncrDir, double IncrCount)
        {
            StopFrequency.Incr(IncrDir, IncrCount);
            LoadMenuTraceCb(4);
            return 0;
        }

        /// <summary>The step is typed in MHz (or the unit of the confirming key) and kept in Hz.</summary>
        private int SetScanStep(double coeff)
        {
            double val = TypedValue(coeff);
            if (!double.IsNaN(val))
                StepFrequency.UiVal = (int)Math.Round(val / MinimumSpan);
            LoadMenuTraceCb(5);
            return 0;
        }

        private int SetScanStepIncr(IncrDirection IncrDir, double IncrCount)
        {
            StepFrequency.Incr(IncrDir, IncrCount);
            LoadMenuTraceCb(5);
            return 0;
        }

        /// <summary>Time on each scan step in ms: typed freely, or stepped through the presets.</summary>
        private int SetScanTime(double coeff)
        {
            // Like the channel, the time ignores the unit factor and is cut to whole ms.
            double val = TypedValue(1);
            if (!double.IsNaN(val))
                TimeScanTetra.UiVal = (int)val;
            LoadMenuTraceCb(6);
            return 0;
        }

        private int SetScanTimeIncr(IncrDirection IncrDir, double IncrCount)
        {
            // A typed time leaves TimeScanTetraIdx unchanged, so the next knob step moves from the
            // last preset index, not from the typed value.
            TimeScanTetraIdx.Incr(IncrDir, IncrCount);
            TimeScanTetra.UiVal = TimeScanIncrStepPresets[TimeScanTetraIdx.UiVal];
            LoadMenuTraceCb(6);
            return 0;
        }

        // ---- Utility: logging, decoder options, scan file ----
        private void LoadMenuUtility(int SelectedParameter)
        {
            // Log and Neighbours are 0/1 integers shown through OnOff; Save Scan shows how many
            // cells BufferTetraScan held when the menu was built, and key 6 does nothing.
            DimmedButton(0);
            CurrentMenu = new Menu("Log", OnOff(TetraManualLogEnable.UiVal == 1),
                                   "Neighbours", OnOff(NeighboursSearch.UiVal == 1),
                                   "Multi LAC", OnOff(MultiLAC),
                                   "Save Scan", BufferTetraScan.Count.ToString() + " cells",
                                   "Scale", "",
                                   "", "",
                                   MenuUtilityButton, MenuUtilityButton, MenuUtilityButton, MenuUtilityButton, MenuUtilityButton, Fnull,
                                   Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            LoadMenu(CurrentMenu);
            // The edit box is cleared because no key in this menu edits a value.
            txtParamEdit.Text = "";
            SetButtonUnderline(SelectedParameter);
        }

        private int MenuUtilityButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            switch (SelectedParameter)
            {
                case 1:
                    // The measurement loop opens a new log file when logging is switched on.
                    TetraManualLogEnable.UiVal = 1 - TetraManualLogEnable.UiVal;
                    break;
                case 2:
                    // 1 - value flips between 0 and 1, as Log does above.
                    NeighboursSearch.UiVal = 1 - NeighboursSearch.UiVal;
                    break;
                case 3:
                    MultiLAC = !MultiLAC;
                    break;
                case 4:
                    // The name is made before the menu is rebuilt, and the result is written
                    // afterwards, because LoadMenuUtility clears the edit box.
                    string path = NewTetraFileName(".pan");
                    LoadMenuUtility(4);
                    // On success only the file name is shown. On failure the fixed text is shown,
                    // and the reason goes to the debug log when DebugMode is on.
                    txtParamEdit.Text = SaveTetraScan(path) ? Path.GetFileName(path) : "Save failed";
                    return 0;
                case 5:
                    // Returns at once so that the Utility menu is not rebuilt over the Scale menu.
                    LoadMenuScale(1);
                    return 0;
            }
            // The rebuild refreshes the ON/OFF captions and keeps the pressed key underlined.
            LoadMenuUtility(SelectedParameter);
            return 0;
        }

        // ---- Scale of the three plots ----
        private void LoadMenuScale(int SelectedParameter)
        {
            DimmedButton(0);
            // Only the first trace's settings are edited; InitPlot gives the same values to all
            // three plots.
            CurrentMenu = new Menu("Ref. Level", RefLevel[0].UiVal.ToString("##0.0") + "dBm",
                                   "Ref. Position", RefPosition[0].UiVal.ToString("0"),
                                   "Scale", PointPerDivPreset[0][PointPerDivIdx[0].UiVal].ToString() + "dB/div",
                                   "Average", PlotAvgDepth.UiVal.ToString(),
                                   "", "",
                                   "- Back -", "",
                                   MenuScaleButton, MenuScaleButton, MenuScaleButton, MenuScaleButton, Fnull, MenuScaleButton,
                                   Fnull, Fnull, Fnull, Fnull, Fnull, ParamUp, ParamDown, Fnull, Fnull, Fnull);
            LoadMenu(CurrentMenu);
            MenuScaleButton(SelectedParameter);
        }

        private int MenuScaleButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            switch (SelectedParameter)
            {
                case 1:
                    EditParam(RefLevel[0].UiVal.ToString("##0.0"), SetRefLevel, SetRefLevelIncr);
                    break;
                case 2:
                    EditParam(RefPosition[0].UiVal.ToString("0"), SetRefPosition, SetRefPosIncr);
                    break;
                case 3:
                    EditParam(PointPerDivPreset[0][PointPerDivIdx[0].UiVal].ToString(), SetPointPerDiv, SetPointPerDivIdxIncr);
                    break;
                case 4:
                    EditParam(PlotAvgDepth.UiVal.ToString(), SetAvgDepth, SetAvgDepthIncr);
                    break;
                // Back returns to the Utility menu with its Scale key underlined.
                case 6:
                    LoadMenuUtility(5);
                    break;
            }
            return 0;
        }

        private int SetRefLevel(double coeff)
        {
            double val = TypedValue(1);
            if (!double.IsNaN(val))
                RefLevel[0].UiVal = val;
            // Typed values ignore the unit factor, since the level is in dBm.
            return ScaleChanged(1);
        }

        private int SetRefLevelIncr(IncrDirection IncrDir, double IncrCount)
        {
            RefLevel[0].Incr(IncrDir, IncrCount);
            return ScaleChanged(1);
        }

        private int SetRefPosition(double coeff)
        {
            double val = TypedValue(1);
            if (!double.IsNaN(val))
                RefPosition[0].UiVal = val;
            return ScaleChanged(2);
        }

        private int SetRefPosIncr(IncrDirection IncrDir, double IncrCount)
        {
            RefPosition[0].Incr(IncrDir, IncrCount);
            return ScaleChanged(2);
        }

        /// <summary>A typed dB/div value picks its preset; others are ignored.</summary>
        private int SetPointPerDiv(double coeff)
        {
            // The typed number must equal a preset entry. A 7 with no 7 among the presets changes
            // nothing, yet the plots are still re-initialised.
            int idx = Array.IndexOf(PointPerDivPreset[0], TypedValue(1));
            if (idx >= 0)
                PointPerDivIdx[0].UiVal = idx;
            return ScaleChanged(3);
        }

        private int SetPointPerDivIdxIncr(IncrDirection IncrDir, double IncrCount)
        {
            PointPerDivIdx[0].Incr(IncrDir, IncrCount);
            return ScaleChanged(3);
        }

        private int SetAvgDepth(double coeff)
        {
            double val = TypedValue(1);
            if (!double.IsNaN(val))
                PlotAvgDepth.UiVal = (int)val;
            return ScaleChanged(4);
        }

        private int SetAvgDepthIncr(IncrDirection IncrDir, double IncrCount)
        {
            PlotAvgDepth.Incr(IncrDir, IncrCount);
            return ScaleChanged(4);
        }

        private int ScaleChanged(int btn)
        {
            // A new averaging depth starts the average again.
            PlotAvgIndex = 0;
            PlotArrayFull = false;
            // The knob thread may call here, so when btn1 reports that Invoke is needed, InitPlot
            // runs on the form's thread. Every scale key restarts the average, not only Average.
            if (btn1.InvokeRequired)
                Invoke(new PlotDel(InitPlot));
            else
                InitPlot();
            LoadMenuScaleCb(btn);
            return 0;
        }

        // ---- Mode (the other instruments) ----
        private string LoadMenuOption(string name, byte option, byte index, int btn)
        {
            // Example: option1 0x09 has bits 1 and 8, so DTF and GPS Map stay usable and the GPS
            // Antenna key, which tests 0x10, is dimmed. The name is returned either way.
            if ((option & index) == 0x00)
                DimmedButton(btn);
            return name;
        }

        private string LoadMenuOptionPan(string name, int btn)
        {
            // Called for both captions of the same key, so a key may be dimmed twice, with the
            // same result.
            if (DeviceInfoHw.pan500 == 0)
                DimmedButton(btn);
            return name;
        }

        private void LoadMenuMode1(int SelectedParameter)
        {
            DimmedButton(0);
            CurrentMenu = new Menu("VNA", "Vector Network\n\r     Analyzer",
                                   LoadMenuOption("DTF", DeviceInfoHw.option1, 1, 2), "Distance To Fault",
                                   "PM", "Power Meter",
                                   LoadMenuOption("GPS", DeviceInfoHw.option1, 8, 4), "GPS Map",
                                   LoadMenuOption("GPS", DeviceInfoHw.option1, 0x10, 5), "GPS Antenna Meas",
                                   "- Mode -", "2/2",
                                   MenuModeButton_1, MenuModeButton_1, MenuModeButton_1, MenuModeButton_1, MenuModeButton_1, MenuModeButton_1,
                                   Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            LoadMenu(CurrentMenu);
            txtParamEdit.Text = "";
        }

        private void LoadMenuMode2(int SelectedParameter)
        {
            DimmedButton(0);
            // Page 2 uses keys 1 to 3 and key 6; keys 4 and 5 are blank and wired to Fnull.
            CurrentMenu = new Menu(LoadMenuOption("ARP", DeviceInfoHw.option1, 4, 1), "Antenna Radiation\n\r         Pattern",
                                   LoadMenuOptionPan("TETRA", 2), LoadMenuOptionPan("Measurement", 2),
                                   LoadMenuOptionPan("PANORAMA", 3), LoadMenuOptionPan("Measurement", 3),
                                   "", "", "", "",
                                   "- Mode -", "1/2",
                                   MenuModeButton_2, MenuModeButton_2, MenuModeButton_2, Fnull, Fnull, MenuModeButton_2,
                                   Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            LoadMenu(CurrentMenu);
            txtParamEdit.Text = "";
        }

        private int MenuModeButton_1(int btn)
        {
            SelectedButton = btn;
            // Key 6 turns to the other page without changing mode.
            if (btn >= 6)
            {
                LoadMenuMode2(0);
                return 0;
            }
            SetButtonUnderline(btn);
            return SetModeWork(btn);
        }

        private int MenuModeButton_2(int btn)
        {
            SelectedButton = btn;
            if (btn >= 6)
            {
                LoadMenuMode1(0);
                return 0;
            }
            SetButtonUnderline(btn);
            // On page 2, key 1 is mode 6 (ARP), key 2 is mode 7 (TETRA) and key 3 is mode 8
            // (PANORAMA).
            return SetModeWork(btn + 5);
        }

        /// <summary>
        /// Mode keys 1 to 8 (page 2 adds 5): VNA, DTF, PM, GPS map, GPS antenna, ARP, TETRA,
        /// PANORAMA. A mode whose option1 bit (or, for TETRA and PANORAMA, the VEM board) is
        /// missing is refused with 2; otherwise the form closes with the new mode id and 1 is
        /// returned. TETRA is this screen and stays.
        /// </summary>
        private int SetModeWork(int btn)
        {
            int[] modeIds = { (int)ID_MODE.MODE_VNA, (int)ID_MODE.MODE_DTF, (int)ID_MODE.MODE_PM, (int)ID_MODE.MODE_GPS_MAP,
                              (int)ID_MODE.MODE_GPS, (int)ID_MODE.MODE_ARP, (int)ID_MODE.MODE_TETRA, (int)ID_MODE.MODE_PANORAMA };
            // An entry of 0 means no option bit is needed; the other entries are the option1 bits
            // the menu pages test.
            int[] optionBits = { 0, 1, 0, 8, 0x10, 4, 0, 0 };
            if (btn < 1 || btn > modeIds.Length)
                return 0;
            // Example: key 4 needs bit 8 of option1, key 1 needs nothing, and keys 7 and 8 need
            // pan500 equal to 1. A key outside 1 to 8 has already returned 0 before this test.
            bool allowed = btn >= 7 ? DeviceInfoHw.pan500 == 1 : (optionBits[btn - 1] == 0 || (DeviceInfoHw.option1 & optionBits[btn - 1]) != 0);
            if (!allowed)
                return 2;
            if (modeIds[btn - 1] != (int)ID_MODE.MODE_TETRA)
            {
                // NewInstrumentModeId is set first, so it is already in place when DialogResult is
                // set.
                NewInstrumentModeId = modeIds[btn - 1];
                DialogResult = DialogResult.OK;
            }
            return 1;
        }
        #endregion

        #region Plots
        private void InitPlot()
        {
            // Each plot gets its first trace turned on in log magnitude with the shared scale, and
            // is then redrawn.
            foreach (EVRIVEX_FastPlotterControl plotter in new[] { plotter_scan, plotter2, plotter3 })
            {
                plotter.TraceStatusVector[0] = TraceState.ON;
                plotter.TraceFormatVector[0] = TraceFormat.LogMag;
                plotter.MeasUnitStr[0] = "dBm";
                plotter.RefLevel[0] = RefLevel[0].UiVal;
                plotter.PointPerDiv[0] = PointPerDivPreset[0][PointPerDivIdx[0].UiVal];
                plotter.RefPosition[0] = RefPosition[0].UiVal;
                plotter.DisplayDateTime = false;
                plotter.Refresh();
            }
        }

        /// <summary>
        /// Hands a level trace (dBm, antenna factor added) to a plotter as its trace 1.
        /// </summary>
        private void SetTrace(EVRIVEX_FastPlotterControl plotter, float[] data, int count)
        {
            // The length is the smaller of count and the array length, so a count larger than the
            // array is cut down to it.
            BasicCplx[] trace = new BasicCplx[Math.Min(count, data.Length)];
            for (int i = 0; i < trace.Length; i++)
                trace[i] = new BasicCplx(data[i] + AntennaGain.UiVal, 0);
            // The whole list is replaced, so the plot holds only this one trace.
            plotter.YdataList = new List<BasicCplx[]> { trace };
        }

        /// <summary>
        /// Mean of the last PlotAvgDepth channel spectra, kept in the rows of PlotArray; until
        /// that many have come in, the newest is shown.
        /// </summary>
        private float[] AverageTrace(float[] data)
        {
            // n caps each row at PlotArray's column count.
            int depth = PlotAvgDepth.UiVal, n = Math.Min(data.Length, PlotArray.GetLength(1));
            // When the depth has been lowered below the current row, filling restarts at row 0.
            if (PlotAvgIndex >= depth)
                PlotAvgIndex = 0;
            for (int i = 0; i < n; i++)
                PlotArray[PlotAvgIndex, i] = data[i];
            // Example with depth 4: passes 1 to 3 fill rows 0 to 2 and return the newest data.
            // Pass 4 fills row 3, sets the full flag and returns the mean of the four rows. From
            // pass 5 on, each new spectrum replaces the oldest row.
            if (++PlotAvgIndex >= depth)
            {
                PlotAvgIndex = 0;
                PlotArrayFull = true;
            }
            // Until the rows are full the raw array is returned, which may be longer than n.
            if (!PlotArrayFull)
                return data;
            float[] avg = new float[n];
            for (int i = 0; i < n; i++)
            {
                double sum = 0;
                for (int j = 0; j < depth; j++)
                    sum += PlotArray[j, i];
                // The mean is taken over the stored dBm values as they are, not over power.
                avg[i] = (float)(sum / depth);
            }
            return avg;
        }

        private void SetPlotLabels()
        {
            // Hz to MHz: a tuned 392,512,500 Hz is 392.5125 MHz. With a span of 100,000 Hz the
            // half span is 0.05 MHz, so plots 2 and 3 run from 392.4625 to 392.5625.
            double tuned = TunedFreqHz * MinimumSpan, halfSpan = GloabalSpan.HwVal / 2 * MinimumSpan;
            plotter_scan.StartFreqString = StartFrequency.HwVal.ToString(FREQ_FORMAT) + "MHz";
            plotter_scan.StopFreqString = StopFrequency.HwVal.ToString(FREQ_FORMAT) + "MHz";
            // The band plot's middle label shows the scan position only in Scan mode.
            plotter_scan.MHzPerDivString = TetraMode == ModeWork.Scan ? "Scan " + tuned.ToString(FREQ_FORMAT) + "MHz" : "";
            foreach (EVRIVEX_FastPlotterControl plotter in new[] { plotter2, plotter3 })
            {
                plotter.StartFreqString = (tuned - halfSpan).ToString(FREQ_FORMAT);
                plotter.StopFreqString = (tuned + halfSpan).ToString(FREQ_FORMAT);
            }
            // The channel label is worked back from the tuned frequency, so 392.5125 MHz gives CH
            // 3700.
            plotter2.MHzPerDivString = "CH " + CalculateChannel(tuned);
        }
        #endregion

        #region Measurement loop
        /// <summary>
        /// Tunes the receiver (the CW frequency of command 12).
        /// </summary>
        private void TuneTo(uint freqHz)
        {
            // Stored before the command, so the labels and any decode later in this pass use the
            // new frequency.
            TunedFreqHz = freqHz;
            CmdSetFreqAndLevel(new AlcCalibrationPoint(0, freqHz, 0, 0));
            SetPlotLabels();
        }

        /// <summary>
        /// Polls the instrument: the VEM board every 2 s; on a changed setting the receiver set-up
        /// (and a scan from its start); in Scan mode the next step each TimeScanTetra ms; then on
        /// every pass the band sweep (plotter_scan), the tuned channel's spectrum (plotter2,
        /// averaged, and its second trace on plotter3), the cell decode and the statistics.
        /// </summary>
        private void VnaThreadLoop()
        {
            // The buffers start empty and are passed by ref to the read commands, which may
            // replace them.
            int MeasCount = 0, MeasCount1 = 0, PwrCount = 0;
            float[] MeasData = new float[0], MeasData1 = new float[0], PwrValues = new float[0];
            Stopwatch VemSw = new Stopwatch();
            Stopwatch ScanSw = new Stopwatch();
            // 1 for the first FPGA output set-up only, and 0 for every later one.
            int ValTerza = 1;
            nSpectrumPointsRequested = 0;
            nPowerChannelsRequested = 0;

            while (RunVnaThread)
            {
                try
                {
                    // The stopwatch is not running on the first pass, so the first check happens
                    // at once.
                    if (!VemSw.IsRunning || VemSw.ElapsedMilliseconds > 2000)
                    {
                        string serial = FoundPan500();
                        UpdateVemSerialCb(serial != "" ? "PAN500:" + serial : "PAN500:not found!");
                        VemSw.Restart();
                    }

                    if (CheckHwVariables())
                    {
                        // Read before UpdateHwVariables runs. A UiVal of 1 against a HwVal of 0
                        // marks logging as just switched on, and only then is a new file named and
                        // the record count reset.
                        if (TetraManualLogEnable.UiVal == 1 && TetraManualLogEnable.HwVal == 0)
                        {
                            LogFileTetra = NewTetraFileName(".csv");
                            LogRecords = 0;
                        }
                        UpdateHwVariables();
                        nSpectrumPointsRequested = 0;
                        nPowerChannelsRequested = 0;
                        // Set-up order: external COM off, then the FPGA output, then the spectrum
                        // parameters for half the span either side of the tuned frequency, and
                        // finally a fresh average.
                        CmdEnableExtIoCommunication(false);
                        CmdSetFpgaFout(HwFpgaConfig, ValTerza);
                        ValTerza = 0;
                        CmdReadSpectrumParams(HwFpgaConfig, -GloabalSpan.HwVal / 2, GloabalSpan.HwVal / 2, 0, 0, false, 2);
                        PlotAvgIndex = 0;
                        PlotArrayFull = false;
                        // A new scan empties the found cells and the location-area filter, then
                        // tunes to the raster channel nearest Start.
                        if (TetraMode == ModeWork.Scan)
                        {
                            lock (BufferTetraScan)
                                BufferTetraScan.Clear();
                            LastLACscan = -1;
                            TuneTo(ScanStartHz());
                        }
                        else
                        {
                            // Manual mode tunes to the manual centre in Hz, so 392.5125 MHz
                            // becomes 392,512,500.
                            TuneTo((uint)Math.Round(CenterFreqManual.HwVal / MinimumSpan));
                        }
                        // The dwell time counts from this tune.
                        ScanSw.Restart();
                    }
                    else if (TetraMode == ModeWork.Scan && ScanSw.ElapsedMilliseconds >= TimeScanTetra.UiVal)
                    {
                        // Past the stop frequency the scan begins again at the start.
                        uint next = TunedFreqHz + (uint)StepFrequency.UiVal;
                        // Example: a stop of 395.0 MHz is 395,000,000 Hz. From 394,987,500 a
                        // 25,000 step gives 395,012,500, which is past it, so the scan returns to
                        // the start channel and the LA filter resets.
                        if (next > StopFrequency.HwVal / MinimumSpan)
                        {
                            next = ScanStartHz();
                            LastLACscan = -1;
                        }
                        TuneTo(next);
                        ScanSw.Restart();
                    }

                    // The band sweep is read on every pass, between the hardware start and stop in
                    // Hz. A negative result leaves the previous trace. MeasCount1 and MeasData1
                    // are reused: after the next read they hold the second trace for plot 3.
                    if (CmdReadTetraSpectrumFscan((int)Math.Round(StartFrequency.HwVal / MinimumSpan), (int)Math.Round(StopFrequency.HwVal / MinimumSpan),
                                                  ref MeasCount1, ref PwrCount, ref MeasData1, ref PwrValues) >= 0)
                        SetTrace(plotter_scan, MeasData1, MeasCount1);

                    if (CmdReadTetraSpectrum(-GloabalSpan.HwVal / 2, GloabalSpan.HwVal / 2, 2, ref MeasCount, ref MeasCount1, ref PwrCount,
                                             ref MeasData, ref MeasData1, ref PwrValues) >= 0)
                    {
                        SetTrace(plotter2, AverageTrace(MeasData), MeasCount);
                        SetTrace(plotter3, MeasData1, MeasCount1);
                        // The middle power value is used: with 5 values the index is 2.
                        if (PwrCount > 0)
                            ChannelPower = PwrValues[PwrCount / 2] + (float)AntennaGain.UiVal;
                    }

                    TetraInfo tinfo = new TetraInfo();
                    // A result of 0 means decoded. CellDecoded is overwritten on every pass,
                    // repeats included.
                    CellDecoded = CmdReadTetraDecode(ref tinfo) == 0;
                    // A decode with the frame and multiframe numbers of the last one is the same
                    // burst read again, not a new one.
                    if (CellDecoded && (!VerifyMN_FN || tinfo.main._mn != LastMN || tinfo.main._fn != LastFN))
                    {
                        LastMN = (int)tinfo.main._mn;
                        LastFN = (int)tinfo.main._fn;
                        // The record takes the receiver's frequency and the channel power measured
                        // in this pass.
                        tinfo.FreqScan = TunedFreqHz;
                        tinfo.LEV = ChannelPower;
                        LastTetraInfo = tinfo;
                        // In Scan mode the cell joins the scan list; in Manual mode it is logged
                        // only while logging is on, and otherwise it only updates the screen.
                        if (TetraMode == ModeWork.Scan)
                            AddScanCell(tinfo);
                        else if (TetraManualLogEnable.UiVal == 1)
                            AppendTetraLog(tinfo);
                    }
                    // The text is refreshed on every pass, whether or not a cell was decoded.
                    RefreshtxtDebug(TetraText());

                    tetra_statistics tstats = new tetra_statistics();
                    // The slot count and the two error counts reach the screen only when the
                    // statistics read returns 0.
                    if (CmdReadTetraStatistics(ref tstats) == 0)
                        UpdateTetraInfoCb(tstats._totslot, tstats._berr, tstats._ferr);

                    RefreshPlotCb();
                    RefreshPlot2Cb();
                    RefreshPlot3Cb();
                }
                catch (Exception ex)
                {
                    // An exception ends only this pass. It is written to the debug log when
                    // DebugMode is on, and the loop carries on after its sleep.
                    WriteDebug("TETRA Loop exc: " + ex.Message);
                }
                // The sleep sets the pass rate, and it also runs after a failed pass.
                Thread.Sleep(UIResfreshTime.UiVal);
            }
        }

        /// <summary>
        /// Keeps one record per scanned frequency. Without MultiLAC only cells of the first
        /// location area found in this pass of the scan are kept.
        /// </summary>
        private void AddScanCell(TetraInfo tinfo)
        {
            lock (BufferTetraScan)
            {
                // Only the first decode on each frequency is kept; a later, different cell on the
                // same frequency is dropped.
                if (BufferTetraScan.Exists(x => x.FreqScan == tinfo.FreqScan))
                    return;
                // Example without MultiLAC: a first cell in LA 5 sets the filter, and a later cell
                // in LA 7 is dropped until the scan wraps and the filter goes back to -1.
                if (!MultiLAC && LastLACscan >= 0 && LastLACscan != tinfo.main._la)
                    return;
                LastLACscan = (int)tinfo.main._la;
                // IDs run 1, 2, 3 in the order the cells are found.
                tinfo.ID = BufferTetraScan.Count + 1;
                BufferTetraScan.Add(tinfo);
            }
        }

        /// <summary>The decoded cell (Manual) or the cells found so far (Scan), for txtDebug.</summary>
        private string TetraText()
        {
            StringBuilder sb = new StringBuilder();
            if (TetraMode == ModeWork.Scan)
            {
                lock (BufferTetraScan)
                {
                    sb.AppendFormat("Scan {0} MHz: {1} cells\r\n", (TunedFreqHz * MinimumSpan).ToString(FREQ_FORMAT), BufferTetraScan.Count);
                    foreach (TetraInfo inf in BufferTetraScan)
                        sb.AppendFormat("{0,2} {1} MHz MCC {2} MNC {3} LA {4} CC {5} {6:0.0}dBm\r\n", inf.ID, (inf.FreqScan * MinimumSpan).ToString(FREQ_FORMAT),
                                        inf.main._mcc, inf.main._mnc, inf.main._la, inf.main._cc, inf.LEV);
                }
                return sb.ToString();
            }
            TetraInfo cell = LastTetraInfo;
            // In Manual mode, a failed latest read hides the last good cell.
            if (!CellDecoded || cell == null)
                return "No TETRA cell decoded at " + (TunedFreqHz * MinimumSpan).ToString(FREQ_FORMAT) + " MHz";
            tetra_main m = cell.main;
            sb.AppendFormat("DL {0} MHz  UL {1} MHz  Carrier {2}\r\n", (m._dl_freq * MinimumSpan).ToString(FREQ_FORMAT), (m._ul_freq * MinimumSpan).ToString(FREQ_FORMAT), m._main_carrier);
            sb.AppendFormat("MCC {0}  MNC {1}  LA {2}  CC {3}  DL usage {4}\r\n", m._mcc, m._mnc, m._la, m._cc, m._dl_usage);
            sb.AppendFormat("TN {0}  FN {1}  MN {2}  Level {3:0.0}dBm\r\n", m._tn, m._fn, m._mn, cell.LEV);
            if (NeighboursSearch.UiVal == 0)
                return sb.Append("Neighbours: search off").ToString();
            sb.AppendFormat("Neighbours ({0}):", m._nadjCells);
            // The loop is bounded both by the reported count and by the array size.
            for (int i = 0; i < m._nadjCells && i < tetra_neighbour.MaxNeighbours; i++)
                sb.AppendFormat(" {0} {1} MHz LA {2};", cell.neighbours._main_carrier[i], (cell.neighbours._dl_freq[i] * MinimumSpan).ToString(FREQ_FORMAT), cell.neighbours._la[i]);
            return sb.ToString();
        }
        #endregion

        #region TETRA files
        /// <summary>A new file name in the trace folder: TETRA_yyyyMMdd_HHmmss plus the extension.</summary>
        private string NewTetraFileName(string extension)
        {
            // The name has one-second resolution, so two names made in the same second are equal.
            return Path.Combine(TraceDir, FileTetraPrefix + DateTime.Now.ToString("_yyyyMMdd_HHmmss") + extension);
        }

        /// <summary>
        /// One record as the panorama screen imports it: ID, UL, DL, [main carrier,] MCC, MNC, LA,
        /// FN, MN, bearing, level, scanned frequency (Hz), [the 32 neighbour carriers and their
        /// count,] flags. The neighbour fields are written when neighbours are searched for.
        /// </summary>
        private string TetraRecord(TetraInfo inf)
        {
            // With neighbours on, the main carrier and the neighbour block are added, so files
            // written with the option on and off have different columns.
            bool neighbours = NeighboursSearch.UiVal == 1;
            List<string> fields = new List<string> { inf.ID.ToString(), inf.main._ul_freq.ToString(), inf.main._dl_freq.ToString() };
            if (neighbours)
                fields.Add(inf.main._main_carrier.ToString());
            // Bearing and level use the invariant culture, so their decimal point is a dot and
            // commas stay separators, as in 123.4 and -85.25.
            fields.AddRange(new[] { inf.main._mcc.ToString(), inf.main._mnc.ToString(), inf.main._la.ToString(), inf.main._fn.ToString(), inf.main._mn.ToString(),
                                    inf.DEG.ToString("0.0", CultureInfo.InvariantCulture), inf.LEV.ToString("0.00", CultureInfo.InvariantCulture), inf.FreqScan.ToString() });
            if (neighbours)
            {
                // Every entry of the neighbour carrier array is written, not only the first
                // _nadjCells, so the column count stays fixed.
                foreach (uint carrier in inf.neighbours._main_carrier)
                    fields.Add(carrier.ToString());
                fields.Add(inf.main._nadjCells.ToString());
            }
            fields.Add(inf.FLAGS.ToString());
            return string.Join(",", fields);
        }

        /// <summary>Manual logging: each new decode is one record in the log file opened when logging was switched on.</summary>
        private void AppendTetraLog(TetraInfo tinfo)
        {
            // The folder is created when missing, and IDs in a log count up from 1 in each file.
            Directory.CreateDirectory(Path.GetDirectoryName(LogFileTetra));
            tinfo.ID = ++LogRecords;
            File.AppendAllText(LogFileTetra, TetraRecord(tinfo) + Environment.NewLine);
        }

        /// <summary>
        /// Writes the scan as a TETRA file the panorama screen imports: header (S start, E stop,
        /// K step in Hz, P points, T records), the P + 1 levels of the last band sweep, then the
        /// records of the cells found.
        /// </summary>
        private bool SaveTetraScan(string path)
        {
            try
            {
                // The band sweep without the points added at its ends
                BasicCplx[] trace = plotter_scan.YdataList != null ? plotter_scan.YdataList[0] : new BasicCplx[POINTADDEDspettro];
                // With no trace yet, an array of POINTADDEDspettro empty points gives a sweep of
                // length 0 and a P line of -1.
                BasicCplx[] sweep = new BasicCplx[trace.Length - POINTADDEDspettro];
                // Example: 485 points less 84 leaves 401, copied from index 42, which gives P400.
                Array.Copy(trace, POINTADDEDspettro / 2, sweep, 0, sweep.Length);
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("!" + DeviceInfoHw.Company + " ," + DeviceInfoHw.NameProduct + " ," + DeviceInfoHw.SerialNumber + " ,2.0.50");
                sb.AppendLine("!Date: " + DateTime.Now.ToString("yyyy/MM/dd, HH:mm:ss"));
                // S, E and K come from the UI values in whole Hz, so 390.0 MHz writes S390000000.
                sb.AppendLine("S" + ((long)Math.Round(StartFrequency.UiVal / MinimumSpan)).ToString());
                sb.AppendLine("E" + ((long)Math.Round(StopFrequency.UiVal / MinimumSpan)).ToString());
                sb.AppendLine("K" + StepFrequency.UiVal.ToString());
                sb.AppendLine("P" + (sweep.Length - 1).ToString());
                // The lock keeps the T count equal to the number of records written after it.
                lock (BufferTetraScan)
                {
                    sb.AppendLine("T" + BufferTetraScan.Count.ToString());
                    foreach (BasicCplx point in sweep)
                        sb.AppendLine(point.Real.ToString("E", CultureInfo.InvariantCulture));
                    foreach (TetraInfo inf in BufferTetraScan)
                        sb.AppendLine(TetraRecord(inf));
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, sb.ToString());
                return true;
            }
            catch (Exception ex)
            {
                // Any failure returns false after a debug-log line; nothing is rethrown.
                WriteDebug("SaveTetraScan: " + ex.Message);
                return false;
            }
        }

        private static bool IsInsideFolder(string baseDir, string path)
        {
            // An empty or null base stands for the current folder.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            // The trailing separator stops a sibling folder such as data2 from matching a base
            // named data.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            // Both paths are made full first, so .. parts are resolved before the test, and the
            // comparison ignores case.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
    }
}
