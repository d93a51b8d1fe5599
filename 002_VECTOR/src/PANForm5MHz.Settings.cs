/*
 * Manages the spectrum-analyzer form's settings and its startup sequence, and converts between
 * plot pixels, frequencies and data indices. Form1_Load drives startup: it reads the service,
 * debug and battery-log flags from Srv01.xml and opens log files, opens the knob connection if
 * Kn00.xml allows it, and configures and starts the hardware if Kn01.xml allows it. It then loads
 * saved settings, repairs them with SwSettingsCheck, builds the plot and starts the measurement
 * thread. Each flag loader recreates its file with default values when reading fails. FormLoaded
 * is set only at the end of startup, and the key handlers ignore input until then.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using VECTOR;

using System.Numerics;
using System.Diagnostics;
using PNA4500DllInterface;


using PNA4500EncoderInterface;
using PNA4500RotoreInterface;

namespace VECTOR
{
    public partial class PANForm5MHz : Form, IRemoteCmd
    {
        /// <summary>
        /// Resets the working settings to factory values in memory only; nothing is written to disk
        /// here, so SwSettingsSave must run afterwards if the preset should persist.
        /// </summary>
        private void SaveDefaultPreset()
        {
            // frequenza
            StartFrequency.UiVal = 1;
            StopFrequency.UiVal = StopFrequencyFromFileDefault;
            // The manual center is the midpoint of start and stop; for example, start 1 and a stop
            // of 3001 give a center of 1501.
            CenterFreqManual.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
            FreqMode = 0;

            TraceStateVector = TraceState.ON;
            TraceMeasVector = TraceMeas.S21;
            TraceFormatVector = TraceFormat.LogMag;


            // The outer loop runs once and the inner loop touches only index 0, so only the first
            // trace's reference level, position and scale index are reset.
            for (int i = 0; i < 1; i++)
            {
                TraceDisplayModeVector = TraceDisplayMode.Data;
                for (int j = 0; j < 1; j++)
                {
                    RefLevel[j].UiVal = 0;
                    RefPosition[j].UiVal = 5;
                    PointPerDivIdx[j].UiVal = 3;
                }
            }

            // banda bw
            BwFilterIdx.UiVal = 5;
            // The bandwidth index 5 is used directly as an index into FilterBwPreset, so that
            // table must hold at least six entries.
            Filter_Bw.UiVal = FilterBwPreset[BwFilterIdx.UiVal];

            SweepPointN.UiVal = SweepPointNumberPreset[0];

            UIResfreshTime.UiVal = VNA_CMD_GET_HWOPTIONS;

            // All eight markers are disabled and placed at 1500 MHz in log-magnitude format, so
            // markers must hold at least eight entries.
            for (int i = 0; i < 1; i++)
                for (int j = 0; j < 8; j++)
                {
                    markers[j].Enabled = false;
                    markers[j].Selected = false;
                    markers[j].AbscissaValue = 1500;
                    markers[j].AbscissaUnit = "MHz";
                    markers[j].OrdinateUnit = "dB";
                    markers[j].FormatType = Marker.FormatTypeEnum.LOG_MAG;
                }

            // Marker 0 is re-enabled and selected after the loop, so exactly one marker is active
            // after a reset.
            markers[0].Enabled = true;
            markers[0].Selected = true;

            PrintScreenDir = DefaultPrintScreenDir;
            TraceDir = DefaultTraceDir;
            ReportDir = DefaultReportDir;
            StepKnobRatio.UiVal = PointPerDivDefaultPlot3;

            // The on-screen keyboard flag and the picture box that shows it are set together so
            // they stay in step.
            EnableOnScreenKeyboard = true;
            pictureBoxKeyboard.Visible = true;

            EnableAntennaFact = false;
            Units_dBm = true;
            AntennaGain.UiVal = 0;
        }

        /// <summary>
        /// Writes the current settings into an XML tree under PAN/FREQ and PAN/SETUP and saves it
        /// to FilePath. Any exception from the constructor, an assignment or Save is shown in an
        /// error box and not rethrown, so callers cannot tell whether the save succeeded. Start,
        /// stop, center, knob ratio and antenna gain are stored as text from GetSettingsString
        /// rather than as numbers.
        /// </summary>
        private void SwSettingsSave(string FilePath)
        {
            try
            {
                Xmlconfig settings = new Xmlconfig(FilePath, true);

                settings.Settings["PAN"]["FREQ"]["START"].Value = StartFrequency.GetSettingsString();
                settings.Settings["PAN"]["FREQ"]["STOP"].Value = StopFrequency.GetSettingsString();

                // The trace state is stored as a boolean that is true only for ON. The format is
                // stored through GetFormatNumber rather than as the raw enum value.
                settings.Settings["PAN"]["TRACE"]["STATE"].boolValue = TraceStateVector == TraceState.ON;
                settings.Settings["PAN"]["TRACE"]["FORMATNB"].intValue = GetFormatNumber(TraceFormatVector);
                // Only the first trace's reference level, position and scale index are persisted.
                settings.Settings["PAN"]["TRACE"]["REFLEVEL"].floatValue = (float)RefLevel[0].UiVal;
                settings.Settings["PAN"]["TRACE"]["POSITION"].intValue = (int)RefPosition[0].UiVal;
                settings.Settings["PAN"]["TRACE"]["SCALEIDX"].intValue = PointPerDivIdx[0].UiVal;
                settings.Settings["PAN"]["TRACE"]["DISPLAYMODE"].intValue = Convert.ToInt32(TraceDisplayModeVector);

                settings.Settings["PAN"]["SETUP"]["BANDWIDTHINDEX"].intValue = BwFilterIdx.UiVal;
                settings.Settings["PAN"]["SETUP"]["SWEEPPOINTS"].intValue = SweepPointN.UiVal;
                settings.Settings["PAN"]["SETUP"]["REFRESHTIME"].intValue = UIResfreshTime.UiVal;

                settings.Settings["PAN"]["SETUP"]["PRINTSCREENDIR"].Value = PrintScreenDir;
                settings.Settings["PAN"]["SETUP"]["TRACEDIR"].Value = TraceDir;
                settings.Settings["PAN"]["SETUP"]["REPORTDIR"].Value = ReportDir;
                settings.Settings["PAN"]["FREQ"]["STEPKNOBRATIO"].Value = StepKnobRatio.GetSettingsString();

                // The keyboard flag is stored as the text "on" or "off" rather than as a
                // boolValue, so any loader must compare text.
                if (EnableOnScreenKeyboard)
                {
                    settings.Settings["PAN"]["FREQ"]["SCREENKEYBOARD"].Value = "on";
                }
                else
                {
                    settings.Settings["PAN"]["FREQ"]["SCREENKEYBOARD"].Value = "off";
                }
                settings.Settings["PAN"]["SETUP"]["CURSOR"].boolValue = plotter_scan.CursorStringEnabled;

                settings.Settings["PAN"]["SETUP"]["FREQMODE"].intValue = FreqMode;

                settings.Settings["PAN"]["SETUP"]["RTPE"].boolValue = RealTimePointUpdate;
                settings.Settings["PAN"]["SETUP"]["SWAPIQ"].boolValue = SwapMode;

                settings.Settings["PAN"]["SETUP"]["OFFSETFREQ"].intValue = OffsetHzFreq.UiVal;

                settings.Settings["PAN"]["FREQ"]["CENTERMANUAL"].Value = CenterFreqManual.GetSettingsString();

                settings.Settings["PAN"]["SETUP"]["ENATENNACORR"].boolValue = EnableAntennaFact;
                settings.Settings["PAN"]["SETUP"]["UNITS"].boolValue = Units_dBm;
                settings.Settings["PAN"]["SETUP"]["ANTENNAGAIN"].Value = AntennaGain.GetSettingsString();
                settings.Settings["PAN"]["SETUP"]["ENMINHOLD"].boolValue = EnMinHold;
                settings.Settings["PAN"]["SETUP"]["ENMAXHOLD"].boolValue = EnMaxHold;
                settings.Settings["PAN"]["SETUP"]["WATERFALLMAX"].intValue = MaxValControlWaterfall;
                settings.Settings["PAN"]["SETUP"]["WATERFALLMIN"].intValue = MinValControlWaterfall;
                settings.Settings["PAN"]["SETUP"]["PLOTPERCENT"].intValue = PlotPercentuale.UiVal;
                settings.Settings["PAN"]["SETUP"]["CPTABLE"].intValue = Convert.ToInt32(EnableTableCP);
                settings.Settings["PAN"]["SETUP"]["AVGDEPTH"].intValue = PlotAvgDepth.UiVal;
                settings.Settings["PAN"]["SETUP"]["GLOABALSPAN"].intValue = GloabalSpan.UiVal;
                settings.Settings["PAN"]["SETUP"]["CPCOLOR"].intValue = CPColor.UiVal;
                // Each of the eight markers is stored as a single string under MK0 to MK7, built
                // by GenerateMkStatusString.
                string mkstring = "";
                for (int i = 0; i < 8; i++)
                {
                    mkstring = string.Format("MK{0}", i);
                    settings.Settings["PAN"]["SETUP"][mkstring].Value = GenerateMkStatusString(i);
                }

                settings.Settings["PAN"]["SETUP"]["CPMODE"].intValue = (int)CP_ModeView;
                settings.Settings["PAN"]["SETUP"]["CPSTEPDEG"].intValue = CP_StepDeg.UiVal;
                settings.Settings["PAN"]["SETUP"]["CPDEG"].intValue = CP_Deg.UiVal;
                settings.Settings["PAN"]["SETUP"]["CPTETRAFILEACTIVE"].boolValue = CP_ActivateTetraFile;
                // An empty tetra file path is written as a single space rather than as an empty
                // value.
                if (CP_TetraFile == "")
                {
                    settings.Settings["PAN"]["SETUP"]["CPTETRAFILE"].Value = " ";
                }
                else
                {
                    settings.Settings["PAN"]["SETUP"]["CPTETRAFILE"].Value = CP_TetraFile;
                }
                settings.Settings["PAN"]["SETUP"]["FREQCORRECTION"].boolValue = AutoCorrectionFreq;
                settings.Settings["PAN"]["SETUP"]["AUTOTARINITIAL"].boolValue = EnableAutoTaraturaIniziale;
                settings.Settings["PAN"]["SETUP"]["CPTYPE"].intValue = (int)CP_ModeType;
                settings.Settings["PAN"]["SETUP"]["CPTIME"].intValue = CP_Time.UiVal;

                // The file is written only here, at the end, so an exception in any earlier
                // assignment leaves the file on disk unchanged.
                settings.Save(FilePath);
            }
            catch (Exception ex)
            {
                string err = "Save settings error\n" + ex.Message;
                MessageBox.Show(err, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Reads the knob flag from Kn00.xml in the device folder; if the file cannot be read, a
        /// default file with the flag set to 1 is written and that value is used, so a missing
        /// file means the knob is used.
        /// </summary>
        private bool LoadUseKnobStatus()
        {
            bool ret = true;
            string destPath = DeviceInfoHw.FolderPath;
            string path = Path.Combine(destPath, "Kn00.xml");
            try
            {
                Xmlconfig settings = new Xmlconfig(path, false);
                if (settings.Settings["USEKNOB"].intValue == 1)
                    ret = true;
                else
                    ret = false;

            }
            catch (Exception)
            {
                SaveUseKeyboardStatus();
                ret = true;
            }

            return ret;
        }
        /// <summary>
        /// Works like LoadUseKnobStatus, but for Kn01.xml and USEHW. A value of 1 means true and
        /// any other value means false. If reading fails, SaveUseHwStatus writes a file with USEHW
        /// set to 1 and the method returns true.
        /// </summary>
        private bool LoadUseHwStatus()
        {
            bool ret = true;
            string destPath = DeviceInfoHw.FolderPath;
            string path = Path.Combine(destPath, "Kn01.xml");
            try
            {
                Xmlconfig settings = new Xmlconfig(path, false);
                if (settings.Settings["USEHW"].intValue == 1)
                    ret = true;
                else
                    ret = false;

            }
            catch (Exception)
            {
                SaveUseHwStatus();
                ret = true;
            }

            return ret;
        }
        /// <summary>
        /// Creates or overwrites Kn00.xml with USEKNOB set to 1. It is called by LoadUseKnobStatus
        /// when that file cannot be read. Errors are shown in a message box and not rethrown.
        /// </summary>
        private void SaveUseKeyboardStatus()
        {
            string destPath = DeviceInfoHw.FolderPath;
            string path = Path.Combine(destPath, "Kn00.xml");
            try
            {
                Xmlconfig settings = new Xmlconfig(path, true);
                settings.Settings["USEKNOB"].intValue = 1;

                settings.Save(path);
            }
            catch (Exception ex)
            {
                string err = string.Format("SaveUseKeyboardStatus error:\n{0}", ex.Message);
                System.Windows.Forms.MessageBox.Show(err);
            }
        }

        /// <summary>
        /// Creates or overwrites Kn01.xml with USEHW set to 1, for LoadUseHwStatus when that file
        /// cannot be read. Errors are shown and not rethrown.
        /// </summary>
        private void SaveUseHwStatus()
        {
            string destPath = DeviceInfoHw.FolderPath;
            string path = Path.Combine(destPath, "Kn01.xml");
            try
            {
                Xmlconfig settings = new Xmlconfig(path, true);
                settings.Settings["USEHW"].intValue = 1;

                settings.Save(path);
            }
            catch (Exception ex)
            {
                string err = string.Format("SaveUseHwStatus error:\n{0}", ex.Message);
                System.Windows.Forms.MessageBox.Show(err);
            }
        }
        /// <summary>
        /// Returns true only when ServiceStatus in Srv01.xml matches the debug service code
        /// exactly. If reading fails, SaveServiceStatus recreates the file and the method returns
        /// false. The file is shared with LoadServiceStatus and LoadBatteryDebugStatus.
        /// </summary>
        private bool LoadDebugStatus()
        {
            bool ret = false;
            string destPath = DeviceInfoHw.FolderPath;
            string path = Path.Combine(destPath, "Srv01.xml");
            try
            {
                Xmlconfig settings = new Xmlconfig(path, false);
                if (settings.Settings["ServiceStatus"].Value == "<DEBUG_SERVICE_CODE>")
                    ret = true;
                else
                    ret = false;
            }
            catch (Exception)
            {
                SaveServiceStatus();
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Appends a time-stamped line to LogDebugFile only when DebugMode is set. MutexDebug
        /// serialises writers across threads, and the finally block releases it even if the write
        /// throws; the exception itself still reaches the caller. WriteLine plus the extra newline
        /// leaves a blank line after each entry.
        /// </summary>
        private void WriteDebug(string txt)
        {
            if (DebugMode)
            {
                MutexDebug.WaitOne();
                try
                {
                    using (TextWriter writer = new StreamWriter(LogDebugFile, true))
                    {
                        writer.WriteLine(DateTime.Now.ToShortTimeString() + " " + txt + "\n");
                    }
                }
                finally
                {
                    MutexDebug.ReleaseMutex();
                }
            }
        }
        /// <summary>
        /// Enables battery logging only when ServiceStatusBat in Srv01.xml is exactly "enable". If
        /// reading fails, the file is reset through SaveServiceStatus and the method returns false.
        /// </summary>
        private bool LoadBatteryDebugStatus()
        {
            bool ret = false;
            string destPath = DeviceInfoHw.FolderPath;
            string path = Path.Combine(destPath, "Srv01.xml");
            try
            {
                Xmlconfig settings = new Xmlconfig(path, false);
                if (settings.Settings["ServiceStatusBat"].Value == "enable")
                    ret = true;
                else
                    ret = false;
            }
            catch (Exception)
            {
                SaveServiceStatus();
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Appends one CSV row only when all of these hold: battery logging is on, the buffer holds
        /// more than one byte, its first byte is non-zero, and more than 60000 ms have passed on
        /// logBatStopWatch. The row is a timestamp followed by each decoded field, with a comma
        /// after every value.
        /// </summary>
        private void WriteBatteryDebug(byte[] InfoBatteria)
        {
            if (DebugBatteryMode)
                if (InfoBatteria.Length > 1)
                    if (InfoBatteria[0] != 0)
                        if (logBatStopWatch.ElapsedMilliseconds > 60000)
                        {
                            // If the file write below throws, no new stopwatch is created. The
                            // stopped watch keeps an elapsed time above 60000, so the next call
                            // tries to write again.
                            logBatStopWatch.Stop();
                            string logStr = "";
                            using (TextWriter writer = new StreamWriter(LogDebugBatFile, true))
                            {
                                string[] str = plotter_scan.DecodeBatteryInfo(InfoBatteria);
                                logStr = DateTime.Now.ToString() + ",";
                                for (int i = 0; i < str.Length; i++)
                                {
                                    logStr += str[i] + ",";
                                }
                                writer.WriteLine(logStr);
                            }
                            // A fresh, started stopwatch replaces the old one, so the next row is
                            // written at least a minute after this one.
                            logBatStopWatch = new Stopwatch();
                            logBatStopWatch.Start();
                        }
        }
        /// <summary>
        /// Returns true only when ServiceStatus matches the service code exactly. Debug mode is
        /// read separately from the same entry, and Form1_Load turns service mode on whenever debug
        /// mode is on.
        /// </summary>
        private bool LoadServiceStatus()
        {
            bool ret = false;
            string destPath = DeviceInfoHw.FolderPath;
            string path = Path.Combine(destPath, "Srv01.xml");
            try
            {
                Xmlconfig settings = new Xmlconfig(path, false);
                if (settings.Settings["ServiceStatus"].Value == "<SERVICE_CODE>")
                    ret = true;
                else
                    ret = false;
            }
            catch (Exception)
            {
                SaveServiceStatus();
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Overwrites both ServiceStatus and ServiceStatusBat with "None". A read failure in any of
        /// the three Srv01.xml loaders therefore clears the service, debug and battery flags
        /// together.
        /// </summary>
        private void SaveServiceStatus()
        {
            string destPath = DeviceInfoHw.FolderPath;
            string path = Path.Combine(destPath, "Srv01.xml");
            try
            {
                Xmlconfig settings = new Xmlconfig(path, true);
                settings.Settings["ServiceStatus"].Value = "None";
                settings.Settings["ServiceStatusBat"].Value = "None";
                settings.Save(path);
            }
            catch (Exception ex)
            {
                string err = string.Format("SaveServiceStatus error:\n{0}", ex.Message);
                System.Windows.Forms.MessageBox.Show(err);
            }
        }

        /// <summary>
        /// Repairs settings after loading. Start and stop outside MinFreq to MaxFreq are replaced
        /// one at a time by their defaults. For example, in service mode (MaxFreq 550), start 100
        /// and stop 600 make stop the default. If start is then not below stop, both are reset.
        /// </summary>
        private void SwSettingsCheck()
        {
            if ((StartFrequency.UiVal < MinFreq) || (StartFrequency.UiVal > MaxFreq))
                StartFrequency.UiVal = StartFrequencyDefault;
            if ((StopFrequency.UiVal < MinFreq) || (StopFrequency.UiVal > MaxFreq))
                StopFrequency.UiVal = StopFrequencyDefault;
            if (StartFrequency.UiVal >= StopFrequency.UiVal)
            {
                StartFrequency.UiVal = StartFrequencyDefault;
                StopFrequency.UiVal = StopFrequencyDefault;
            }

            // CheckTraces returns at once for any index other than 0, so only the first of these
            // calls has an effect.
            CheckTraces(0); CheckTraces(1); CheckTraces(2); CheckTraces(3);


            // An index outside FilterBwPreset falls back to 0, so later lookups such as
            // FilterBwPresetStep[BwFilterIdx.UiVal] stay in range as long as that table is at
            // least as long.
            if ((BwFilterIdx.UiVal < 0) || (BwFilterIdx.UiVal >= (FilterBwPreset.Length)))
                BwFilterIdx.UiVal = 0;

            // Sweep point counts below 11 or above SweepPointNMax are replaced by
            // SweepPointNDefault.
            if ((SweepPointN.UiVal < 11) || (SweepPointN.UiVal > SweepPointNMax))
                SweepPointN.UiVal = SweepPointNDefault;

        }

        /// <summary>
        /// Brings the trace state, measurement and format back to defined enum values. It then
        /// keeps the reference level, reference position and LogMag scale index within their
        /// ranges. Only index 0 is processed.
        /// </summary>
        private void CheckTraces(int i)
        {
            if ((i < 0) || (i >= (1)))
                return;

            // The index into the per-trace arrays is taken from the format before the format
            // itself is validated below.
            int iTrt = GetTraceMeasId(TraceFormatVector);

            // An undefined state becomes OFF. An undefined measurement or format becomes
            // Unassigned, and the next checks then replace Unassigned with S11 and LogMag.
            if (!Enum.IsDefined(typeof(TraceState), TraceStateVector))
                TraceStateVector = TraceState.OFF;
            if (!Enum.IsDefined(typeof(TraceMeas), TraceMeasVector))
                TraceMeasVector = TraceMeas.Unassigned;
            if (!Enum.IsDefined(typeof(TraceFormat), TraceFormatVector))
                TraceFormatVector = TraceFormat.Unassigned;


            if (TraceMeasVector == TraceMeas.Unassigned)
                TraceMeasVector = TraceMeas.S11;
            if (TraceFormatVector == TraceFormat.Unassigned)
                TraceFormatVector = TraceFormat.LogMag;
            // Only LogMag, Phase, Smith and SWR are kept; any other defined format is forced to
            // LogMag.
            if (TraceFormatVector != TraceFormat.LogMag
                && TraceFormatVector != TraceFormat.Phase
                && TraceFormatVector != TraceFormat.Smith
                && TraceFormatVector != TraceFormat.SWR)
                TraceFormatVector = TraceFormat.LogMag;
            // The reference level is range-checked only for LogMag: values below -200 or above
            // RefLevelDbMax become RefLevelDefault.
            if (TraceFormatVector == TraceFormat.LogMag)
                if ((RefLevel[iTrt].UiVal < -200) || (RefLevel[iTrt].UiVal > RefLevelDbMax))
                    RefLevel[iTrt].UiVal = RefLevelDefault;

            // The reference position must lie between 0 and 8; out-of-range values go to 8.
            if ((RefPosition[iTrt].UiVal < 0) || (RefPosition[iTrt].UiVal > 8))
                RefPosition[iTrt].UiVal = 8;
            if (TraceFormatVector == TraceFormat.LogMag)
            {
                // An out-of-range scale index is set to the last entry of PointPerDiv_LogMag, for
                // example 4 for a five-entry table.
                if ((PointPerDivIdx[iTrt].UiVal < 0) || (PointPerDivIdx[iTrt].UiVal > (PointPerDiv_LogMag.Length - 1)))
                    PointPerDivIdx[iTrt].UiVal = PointPerDiv_LogMag.Length - 1;
            }
        }


        /// <summary>
        /// Plain cast with no range check, so an undefined integer gives an undefined enum value.
        /// </summary>
        TraceDisplayMode GetTraceDisplayMode(int val)
        {

            TraceDisplayMode ret = (TraceDisplayMode)val;

            return ret;
        }


        /// <summary>
        /// Until FormLoaded is set, it returns false without passing the key to the base class.
        /// Afterwards, a key that ManageKeyShortcut reports as handled stops there; any other key
        /// goes to the base class.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (FormLoaded == false)
                return false;
            bool ret = ManageKeyShortcut(keyData);
            if (ret == true)
                return ret;
            return base.ProcessDialogKey(keyData);
        }
        /// <summary>
        /// Up and Down are compared after masking with Keys.KeyCode, so they are caught with any
        /// modifier. They go to the current menu's arrow delegates with a step of 1 and are marked
        /// handled, so focused controls do not receive them.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (FormLoaded == false)
                return false;
            if ((keyData & Keys.KeyCode) == Keys.Up)
            {
                CurrentMenu.UpArrFunction.Invoke(1);
                return true;
            }
            else if ((keyData & Keys.KeyCode) == Keys.Down)
            {
                CurrentMenu.DownArrFunction.Invoke(1);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Maps shortcut keys to menu actions and returns true when the key counts as handled. F1,
        /// F3 and F8 load their menus but leave ret false, so those keys still go on to base
        /// dialog-key processing. F9, F10 and Right do nothing.
        /// </summary>
        public bool ManageKeyShortcut(Keys keyData)
        {
            bool ret = false;
            int keyvalue = Convert.ToInt32(keyData);
            // Compares the full key value, modifier bits included, against one fixed number. A
            // match invokes the current menu's Enter function with MinimumSpan, then focuses
            // txtParamEdit and selects its text if the box is non-empty.
            if (keyvalue == 131144)
            {
                CurrentMenu.EnterFunction.Invoke(MinimumSpan);
                if (txtParamEdit.Text != "")
                {
                    this.ActiveControl = txtParamEdit;
                    txtParamEdit.SelectAll();
                }
                ret = true;
            }
            switch (keyData)
            {
                case Keys.F1:
                    LoadMenuMode1(0);
                    break;
                case Keys.F2:
                    LoadMenuFreqMode(0);
                    ret = true;
                    break;
                case Keys.F3:
                    LoadMenuRotore(0);
                    break;
                case Keys.F4:
                    LoadCP_Menu1(0);
                    ret = true;
                    break;
                case Keys.F5:
                    LoadMenuTrace(0);
                    ret = true;
                    break;
                case Keys.F6:
                    LoadMenuUtility(0);
                    ret = true;
                    break;
                case Keys.F7:
                    LoadMenuSetup(0);
                    ret = true;
                    break;
                case Keys.F8:
                    LoadMenuNormalMarker_1();
                    break;
                case Keys.F9:
                    break;
                case Keys.F10:
                    break;
                case Keys.F11:
                    ManageAssistant();
                    ret = true;
                    break;
                case Keys.F12:
                    SoftClose();
                    ret = true;
                    break;
                case Keys.Up:
                    CurrentMenu.UpArrFunction.Invoke(1);
                    ret = true;
                    break;
                case Keys.Down:
                    CurrentMenu.DownArrFunction.Invoke(1);
                    ret = true;
                    break;
                case Keys.Right:
                    break;


            }
			return ret;
        }

        /// <summary>
        /// Runs the whole startup in order. The battery handle is opened first, then the loading
        /// form and process counter are set up, then the flags are read, logs opened, knob and
        /// hardware started, settings loaded and checked, and the plot built. Any early return
        /// leaves FormLoaded false.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            Thread.Sleep(timer1.Interval);
            if (!IsBatteryDevHandleOpened)
            {
                IdBattery = GetIdDeviceForBattery();
                // The && short-circuits, so OpenBattery(0) is called only when the device id is 1.
                // The handle counts as open only when OpenBattery returns 1.
                if ((IdBattery == 1) && (1 == OpenBattery(0)))
                    IsBatteryDevHandleOpened = true;
            }
            timer1.Enabled = true;
			LoadForm = new LoadingForm();
			LoadForm.Show(this);
            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Init performance Monitor", DeviceInfoHw.Company);
			InitProcessCounter();
			Location=new Point(0,0);

			// Debug mode implies service mode. Service mode widens MinFreq and MaxFreq to 0.1 and
			// 550 before SwSettingsCheck uses them later in startup.
			ServiceMode = LoadServiceStatus();
			DebugMode = LoadDebugStatus();
			if (DebugMode)
				ServiceMode = true;
			DebugBatteryMode = LoadBatteryDebugStatus();
			if (ServiceMode)
			{
				MinFreq = 0.1;
				MaxFreq = 550;
			}
#region DEBUGMODE
            DateTime NowDateTime = DateTime.Now;
			if (DebugMode)
            {
                // The log path is built only once per run, from the start time with zero-padded
                // fields, under the user's Documents folder in Company\Product\Saves.
                if (LogDebugFile == null)
                {
                    string FileNameStr = string.Format("DebugLog_{0}_{1}_{2}_{3}_{4}_{5}.txt", NowDateTime.Year.ToString(), NowDateTime.Month.ToString("00"),
                                                                                    NowDateTime.Day.ToString("00"), NowDateTime.Hour.ToString("00"),
                                                                                    NowDateTime.Minute.ToString("00"), NowDateTime.Second.ToString("00"));

                    string myDocFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    LogDebugFile = string.Format("{0}\\{1}\\{2}\\Saves\\{3}", myDocFolder, DeviceInfoHw.Company, DeviceInfoHw.NameProduct,
                                                                FileNameStr);
                }
                using (TextWriter writer = new StreamWriter(LogDebugFile, true))
                {
                    writer.WriteLine(NowDateTime.ToShortTimeString() + " " + NowDateTime.ToShortDateString() + " Start Debug Tetra");
                }
            }
            if (DebugBatteryMode)
            {
                if (LogDebugBatFile == null)
                {
                    // The stopwatch starts here, so WriteBatteryDebug writes its first row only
                    // after a minute has passed.
                    logBatStopWatch = new Stopwatch();
                    logBatStopWatch.Start();

                    string FileNameStr = string.Format("BatteryLog_{0}_{1}_{2}_{3}_{4}_{5}.csv", NowDateTime.Year.ToString(), NowDateTime.Month.ToString("00"),
                                                                    NowDateTime.Day.ToString("00"), NowDateTime.Hour.ToString("00"),
                                                                    NowDateTime.Minute.ToString("00"), NowDateTime.Second.ToString("00"));

                    string myDocFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    LogDebugBatFile = string.Format("{0}\\{1}\\{2}\\Saves\\{3}", myDocFolder, DeviceInfoHw.Company, DeviceInfoHw.NameProduct,
                                                                FileNameStr);
                }
                using (TextWriter writer = new StreamWriter(LogDebugBatFile, true))
                {
                    writer.WriteLine(NowDateTime.ToShortTimeString() + " " + NowDateTime.ToShortDateString() + " Start BATTERY Log..." + Environment.NewLine);
                    string strHeader = "DateTime,";
                    // The header is "DateTime" followed by each name in plotter_scan.info2, with a
                    // comma after each one, in the same form as the rows WriteBatteryDebug
                    // appends.
                    for (int i = 0; i < plotter_scan.info2.Length; i++)
                        strHeader += plotter_scan.info2[i] + ",";
                    strHeader += Environment.NewLine;
                    writer.WriteLine(strHeader);
                }
            } 
#endregion

			TraceStateVector = TraceState.ON;
            TraceMeasVector = TraceMeas.S21;
            TraceFormatVector = TraceFormat.LogMag;

            CreateMarkers();
			SetScaleDefaultParameter();
            // When bit 0 of option2 is clear, BtnH2 and BtnH3 are disabled.
            if ((DeviceInfoHw.option2 & 0x01) == 0)
            {
                BtnH2.Enabled = false;
                BtnH3.Enabled = false;
            }
            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Start UI Management", DeviceInfoHw.Company);

            // When the knob is enabled, OpenKnobConnection must return 0. Any other value is shown
            // to the user, and both forms are closed before the hardware is ever configured. The
            // knob thread starts only on success.
            if (LoadUseKnobStatus())
            {

                int knobstatus = PNA4500EncoderInterfaceClass.OpenKnobConnection();
                if (knobstatus == 0)
                    KnobConnected = true;
                else
                    KnobConnected = false;
                if (KnobConnected == false)
                {
                    string infomsg = string.Format("VNA_KnobOpenConnection() returns {0}", knobstatus);
                    MessageBox.Show(infomsg, "Keyboard error");
                    Close();
                    LoadForm.Close();
                    return;
                }
                else
                    StartKnobThread();
            }

            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Configuring Hardware", DeviceInfoHw.Company);
			bool RetVal = false;

            // With hardware enabled, the plot parameters are set and CmdSetParamsBeforeStart must
            // return 0, otherwise startup aborts through SoftClose. If StartHwManagemt fails, its
            // decoded code is shown and SoftClose is called, but loading continues with RetVal
            // false, so the measurement thread is not started.
            UseHW = LoadUseHwStatus();
            if (UseHW)
            {
                ChangePlotParams(MaxFrequencySpan.UiVal);
                int err = CmdSetParamsBeforeStart((uint)MeasurementConfig,HwFpgaConfigUI,WinType);
                if (err != 0)
                {
                    MessageBox.Show("CmdSetParamsBeforeStart() failed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SoftClose();
                    LoadForm.Close();
                    return;
                }

                int Vna2errCode = PNA4500DllInterfaceClass.StartHwManagemt();
                string err2ret = "VNA StartHwManagemt ";
                string infomsgHwcode = "";
                infomsgHwcode = DeviceInfoHw.DecodingDeviceInfoHwError(Vna2errCode);
                err2ret += infomsgHwcode;
                if (Vna2errCode == 0)
                    RetVal = true;
                if (RetVal == false)
                {
                    MessageBox.Show(err2ret, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SoftClose();
                }
            }
            else
                RetVal = true;

            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "LoadSettings", DeviceInfoHw.Company);

            // Saved settings are loaded after hardware setup. A failing rotor connection is not
            // reported; it only leaves RotoreConnected unset. Auto-calibration depends on the flag
            // just loaded from the settings.
            CheckSettingsDirectory();
            SwSettingsLoad(SettingFilePath, true, false);

            int erof = PNA4500RotoreInterfaceClass.OpenRotoreConnection();
            if (erof == 0)
            {
                RotoreConnected = true;
                StartRotoreThread();
            }
            if (EnableAutoTaraturaIniziale)
                AttivaAutoTaratura();

            // The check runs after loading and auto-calibration but before the menus and plot are
            // built, so those see repaired values.
            SwSettingsCheck(); 
            LoadMenuFreqMode(1);
            CheckSavesDirectory();
			CheckPresetDirectory();

			SettaPlotter();
			InitPlot(true);

            plotter_scan.RedrawGrid();

			// RetVal is true only when the hardware started or hardware use is off.
			if (RetVal == true)
                StartVnaThread();

            // The plotter is given the form's own markers array, so marker changes made by the
            // form are visible to the plotter without copying.
            plotter_scan.markers = markers;			
			InitPlotDeg();
			CreateGrid();
            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "", DeviceInfoHw.Company);
			LoadForm.Close();
            Activate();
            // Set last so that ProcessDialogKey and ProcessCmdKey ignore keys until every step
            // above has finished.
            FormLoaded = true;
        }
        /// <summary>
        /// FlagCloseSoftware is set before Close, so it is already true while the form closes.
        /// </summary>
        void SoftClose()
        {
            FlagCloseSoftware = true;
            Close();
        }
        /// <summary>
        /// Maps a pixel X to an index into plotter_scan.Ydata. X is first clamped inside the plot
        /// borders; Point is a struct, so the caller's point is unchanged. For example, BorderLeft
        /// 50, Width 850 and BorderRight 50 give a 750-pixel plot; with 1500 samples, X 425 maps to
        /// 1500/750*375 = 750. An exception is swallowed and returns whatever index was reached, 0
        /// if none.
        /// </summary>
        private int TrovaIdxPlot(Point pt)
        {
            int ret = 0;
            try
            {
                if (pt.X < plotter_scan.BorderLeft)
                {
                    pt.X = plotter_scan.BorderLeft + 1;
                }
                int BorderRight = plotter_scan.Width - plotter_scan.BorderRight;
                if (pt.X > BorderRight)
                {
                    pt.X = BorderRight - 1;
                }


                int vdeltaX = pt.X - plotter_scan.BorderLeft;
                int xSupPlot = plotter_scan.Width - plotter_scan.BorderLeft - plotter_scan.BorderRight;
                double indiceIdxPlot = ((double)plotter_scan.Ydata.Length / (double)xSupPlot) * (double)vdeltaX;
                ret = (int)indiceIdxPlot;
                // Guards the upper end, where the proportional mapping can reach Ydata.Length.
                if (ret >= plotter_scan.Ydata.Length)
                {
                    ret = plotter_scan.Ydata.Length - 1;
                }
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
            return ret;
        }

        private void plotter_scan_MouseMove(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Builds the cursor label from the frequency under pointCursor and the Ydata value at the
        /// matching index. The label is drawn 10 pixels to the right of the cursor. When the cursor
        /// is outside the plot the label is cleared. An exception leaves the previous label in
        /// place.
        /// </summary>
        private void UpdateCursorGraph()
        {
            try
            {
                double frequency = 0;
                int iplot = TrovaIdxPlot(pointCursor);
                double power = 0.0;
                power = plotter_scan.Ydata[iplot];

                // pointCursor is passed by ref, so CalcFreqFromPlot can move its X back inside the
                // borders before the label position is taken from it.
                if (CalcFreqFromPlot(ref pointCursor, ref frequency))
                {
                    string txt = string.Format("{0}MHz {1}dB", frequency.ToString("###.####"), power.ToString("##0.0"));
                    plotter_scan.CursorStringPoint = new Point(pointCursor.X + 10, pointCursor.Y);
                    plotter_scan.SetCursorString(txt, plotter_scan.CursorStringColor);

                }
                else
                    plotter_scan.SetCursorString("", plotter_scan.CursorStringColor);
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Fills CoordXPowerVal with npower+1 pixel X positions for vertical lines spaced
        /// Framestep*MinimumSpan apart around CenterFreqManual. For example, npower 3 gives four
        /// lines: indices 1 and 2 are the center pair, and 0 and 3 lie one step further out on each
        /// side. With an odd count the extra line falls on the right.
        /// </summary>
        private void CalculateCPlinePoint(int npower)
        {
            int npointT= npower+1;
            plotter_scan.CoordXPowerVal = new double[npointT];

            int Framestep = FilterBwPresetStep[BwFilterIdx.UiVal];
            // Framestep/2 is integer division, so a step of 5 gives a half-width of 2*MinimumSpan.
            double BarraDeltaFreq = Framestep/2 * MinimumSpan;
            double f1 = CenterFreqManual.UiVal - BarraDeltaFreq;
            // The center pair is stored only when on-screen; otherwise it keeps the array default
            // 0. The outer lines store -1 when they fall off the plot.
            if (CalcCoordXFromFreq(f1) > 0.0)
                plotter_scan.CoordXPowerVal[npointT / 2 - 1] = CalcCoordXFromFreq(f1);
            double f2 = CenterFreqManual.UiVal + BarraDeltaFreq;
            if (CalcCoordXFromFreq(f2) >0.0)
                plotter_scan.CoordXPowerVal[npointT / 2] = CalcCoordXFromFreq(f2);

            int j=npointT/2-1;
            double Vspostamento=f1;
            for (int i = j-1; i >= 0; i--)
            {
                Vspostamento -= Framestep * MinimumSpan;
                plotter_scan.CoordXPowerVal[i] = CalcCoordXFromFreq(Vspostamento);
            }
            j = npointT / 2 + 1;
            Vspostamento = f2;
            for (int i = j; i < npointT; i++)
            {
                Vspostamento += Framestep * MinimumSpan;
                plotter_scan.CoordXPowerVal[i] = CalcCoordXFromFreq(Vspostamento);
            }
        }

        /// <summary>
        /// Converts a frequency to a pixel X over a span of PointDivSpan[SpectrumPoint]*MinimumSpan
        /// centered on CenterFreqManual, and returns -1 outside the plot. For example, center 1500,
        /// a span of 10, left border 50 and right edge 800 map 1500 to 50+5*750/10 = 425. The
        /// locals StartFrequency and StopFrequency hide the form's fields of the same names inside
        /// this method.
        /// </summary>
        double CalcCoordXFromFreq(double Freq)
        {
            double StartFrequency = CenterFreqManual.UiVal - (PointDivSpan[SpectrumPoint.UiVal] / 2 * MinimumSpan);
            double StopFrequency = CenterFreqManual.UiVal + (PointDivSpan[SpectrumPoint.UiVal] / 2 * MinimumSpan);
            int BorderRight = plotter_scan.Width - plotter_scan.BorderRight;

            double ret = plotter_scan.BorderLeft + ((Freq - StartFrequency) * (BorderRight - plotter_scan.BorderLeft) /
                                (StopFrequency - StartFrequency));

            if (ret < plotter_scan.BorderLeft)
            {
                ret = -1;
            }
            if (ret > BorderRight)
            {
                ret = -1;
            }

            return ret;
        }

        /// <summary>
        /// Converts a pixel point to a frequency. If X is outside the borders, the caller's point
        /// is clamped inside through ref and the method returns false; if Y is outside, it returns
        /// false with no change. Inside the plot it interpolates linearly over the zoom range when
        /// SpectrumPoint is below the last PointDiv index, otherwise over the full start and stop.
        /// </summary>
        private bool CalcFreqFromPlot(ref Point pt, ref double freq)
        {
            freq = 0;
            bool ret = false;
            try
            {
                if (pt.X < plotter_scan.BorderLeft)
                {
                    pt.X = plotter_scan.BorderLeft + 1;
                    return ret;
                }
                int borderRight = plotter_scan.Width - plotter_scan.BorderRight;
                if (pt.X > borderRight)
                {
                    pt.X = borderRight - 1;
                    return ret;
                }
                if (pt.Y < plotter_scan.BorderTop)
                {
                    return ret;
                }
                if (pt.Y > plotter_scan.Height - plotter_scan.BorderBottom)
                {
                    return ret;
                }

                if (SpectrumPoint.UiVal < PointDiv.Length - 1)
                    freq = (double)(StartFreqZoom + ((StopFreqZoom - StartFreqZoom) * (pt.X - plotter_scan.BorderLeft) /
                                (borderRight - plotter_scan.BorderLeft)));
                else
                    freq = (double)(StartFrequency.UiVal + ((StopFrequency.UiVal - StartFrequency.UiVal) * (pt.X - plotter_scan.BorderLeft) /
                                       (borderRight - plotter_scan.BorderLeft)));
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
			// This is also reached after a caught exception, so the method can return true with
			// freq still 0.
			ret = true;
			return ret;
        }
        /// <summary>
        /// Converts a frequency to a marker index: its fraction of the current span times
        /// PointDiv[SpectrumPoint], truncated toward zero. It uses the zoom range or the full start
        /// and stop by the same rule as CalcFreqFromPlot. For example, start 1000, stop 2000,
        /// frequency 1500 and 1000 points give 500. An exception such as an out-of-range
        /// SpectrumPoint leaves 0.
        /// </summary>
        int FindIdxMk(double freq)
        {
            int ret = 0;
            try
            {
                if (SpectrumPoint.UiVal < PointDiv.Length - 1)
                {
                    ret = (int)((freq - StartFreqZoom) / (StopFreqZoom - StartFreqZoom) * PointDiv[SpectrumPoint.UiVal]);
                }
                else
                {
                    ret = (int)((freq - StartFrequency.UiVal) / (StopFrequency.UiVal - StartFrequency.UiVal) * PointDiv[SpectrumPoint.UiVal]);
                }
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
            return ret;
        }
    }
}
