/*
 * Keeps the settings and startup path of the radiation-pattern form. Preset defaults are written
 * into the UI value objects, SwSettingsSave stores them under an ARP section of an XML file, and
 * SwSettingsCheck replaces out-of-range values after a load. Small XML files in
 * DeviceInfoHw.FolderPath hold knob, hardware, service and debug flags, and each loader rewrites
 * its file with fixed values when reading fails. Form1_Load reads those flags, opens the knob and
 * hardware, loads and checks settings, builds plots and grids, and sets FormLoaded last; the key
 * handlers ignore input until then. The complex-pattern buttons step an angle, and StartSaveCP
 * copies enabled marker levels into gridCP and the polar plot.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Numerics;
using PNA4500EncoderInterface;
using System.Collections.Concurrent;
using static PNA4500DllInterface.PNA4500DllInterfaceClass;

namespace VECTOR
{
    public partial class RadPattern : Form, IRemoteCmd
    {

        #region PresetManagment
        /// <summary>
        /// Resets every preset value in memory only; nothing is written to disk here. Callers that
        /// want the defaults stored must call SwSettingsSave afterwards.
        /// </summary>
        void SaveDefaultPreset()
        {
            StartFrequency.UiVal = 1.0; //MHz
            StopFrequency.UiVal = StopFrequencyFromFileDefault;
            FreqMode = 0;
            RefLevel.UiVal = 0.0; //dB
            RefPosition.UiVal = 5.0; //Div
            PointPerDivIdx.UiVal = 3;
            BwFilterIdx.UiVal = 5;
            // FilterBwPreset and MinMeasTimeVector are both indexed with the same BwFilterIdx of
            // 5, so each must hold at least six entries.
            FilterBw.UiVal = FilterBwPreset[BwFilterIdx.UiVal]; //kHz
            SweepPointN.UiVal = SweepPointNumberPreset[0];
            MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
            OutputPower.UiVal = -10;//DefaultOutput Power
            // Attenuation is derived from the chosen power. If OutputPowerAtAttenuation0dB were 5,
            // then 5 - (-10) gives 15 dB of attenuation.
            OutputPowerAttenuation.UiVal = OutputPowerAtAttenuation0dB - OutputPower.UiVal;//OUtouput attenuation
            UIResfreshTime.UiVal = 1;//Default value
            for (var i = 0; i < 1; i++)
            {
                // All eight markers are reset to disabled at 1500 MHz in log magnitude, so markers
                // must hold at least eight entries.
                for (var j = 0; j < 8; j++)
                {
                    markers[j].Enabled = false;
                    markers[j].Selected = false;
                    markers[j].AbscissaValue = 1500.0;
                    markers[j].AbscissaUnit = "MHz";
                    markers[j].OrdinateUnit = "dB";
                    markers[j].FormatType = Marker.FormatTypeEnum.LOG_MAG;
                }

            }
            //Only Marker 1 is Active

            markers[0].Enabled = true;
            markers[0].Selected = true;
            PrintScreenDir = DefaultPrintScreenDir;
            TraceDir = DefaultTraceDir;
            ReportDir = DefaultReportDir;
            StepKnobRatio.UiVal = PointPerDivDefaultPlot3;
            // The flag and the keyboard picture box are set together so the visible control
            // matches the stored setting.
            EnableOnScreenKeyboard = true;
            pictureBoxKeyboard.Visible = true;
            EnableAntennaOffset = false;
            AntennaGain.UiVal = 0.0;
        }
        /// <summary>
        /// Fills keys under ARP/FREQ and ARP/SETUP, then calls Save as the last step. An exception
        /// while filling keys therefore skips the save. Every exception is shown in a message box
        /// and not rethrown, so callers cannot tell whether the save failed.
        /// </summary>
        void SwSettingsSave(string FilePath)
        {
            try
            {
                Xmlconfig config = new Xmlconfig(FilePath, true);
                // Frequencies, step ratio, power and antenna gain are stored as GetSettingsString
                // text. Other values use the typed int, float and bool setters, so a loader must
                // read each key with the matching type.
                config.Settings["ARP"]["FREQ"]["START"].Value = StartFrequency.GetSettingsString();
                config.Settings["ARP"]["FREQ"]["STOP"].Value = StopFrequency.GetSettingsString();
                config.Settings["ARP"]["TRACE"]["REFLEVEL"].floatValue = (float)(RefLevel.UiVal);
                // The cast to int truncates a fractional reference position: 5.7 divisions is
                // stored as 5.
                config.Settings["ARP"]["TRACE"]["POSITION"].intValue = (int)(RefPosition.UiVal);
                config.Settings["ARP"]["TRACE"]["SCALEIDX"].intValue = PointPerDivIdx.UiVal;
                config.Settings["ARP"]["SETUP"]["BANDWIDTHINDEX"].intValue = BwFilterIdx.UiVal;
                config.Settings["ARP"]["SETUP"]["SWEEPPOINTS"].intValue = SweepPointN.UiVal;
                config.Settings["ARP"]["SETUP"]["MEASTIME"].intValue = MeasPointTime.UiVal;
                config.Settings["ARP"]["SETUP"]["REFRESHTIME"].intValue = UIResfreshTime.UiVal;
                config.Settings["ARP"]["SETUP"]["PRINTSCREENDIR"].Value = PrintScreenDir;
                config.Settings["ARP"]["SETUP"]["TRACEDIR"].Value = TraceDir;
                config.Settings["ARP"]["SETUP"]["REPORTDIR"].Value = ReportDir;
                config.Settings["ARP"]["FREQ"]["STEPKNOBRATIO"].Value = StepKnobRatio.GetSettingsString();
                config.Settings["ARP"]["FREQ"]["POWERLEVEL"].Value = OutputPower.GetSettingsString();
                // The on-screen keyboard flag is stored as the text "on" or "off" rather than as a
                // bool.
                if (EnableOnScreenKeyboard)
                {
                    config.Settings["ARP"]["FREQ"]["SCREENKEYBOARD"].Value = "on";
                }
                else
                {
                    config.Settings["ARP"]["FREQ"]["SCREENKEYBOARD"].Value = "off";
                }
                config.Settings["ARP"]["SETUP"]["FREQMODE"].intValue = FreqMode;
                config.Settings["ARP"]["SETUP"]["RTPE"].boolValue = RealTimePointUpdate;
                config.Settings["ARP"]["SETUP"]["SWAPIQ"].boolValue = SwapMode;
                config.Settings["ARP"]["SETUP"]["OFFSETFREQ"].intValue = OffsetHzFreq.UiVal;
                config.Settings["ARP"]["SETUP"]["ENATENNACORR"].boolValue = EnableAntennaOffset;
                config.Settings["ARP"]["SETUP"]["ANTENNAGAIN"].Value = AntennaGain.GetSettingsString();
                config.Settings["ARP"]["SETUP"]["ENMINHOLD"].boolValue = EnMinHold;
                config.Settings["ARP"]["SETUP"]["ENMAXHOLD"].boolValue = EnMaxHold;
                // Enum settings such as CPTABLE, CPMODE and CPTYPE are stored as their integer
                // values, so reordering those enums changes the meaning of saved files.
                config.Settings["ARP"]["SETUP"]["CPTABLE"].intValue = (int)(EnableTableCP);
                config.Settings["ARP"]["SETUP"]["OPERATOR"].Value = Operator;
                config.Settings["ARP"]["SETUP"]["ANTENNANAME"].Value = AntennaName;
                config.Settings["ARP"]["SETUP"]["CPCOLOR"].intValue = CPColor.UiVal;
                string mks;
                // Writes one key per marker, MK0 to MK7, each holding the text built by
                // GenerateMkStatusString for that index.
                for (var i = 0; i < 8; i++)
                {
                    mks = string.Format("MK{0}", i);
                    config.Settings["ARP"]["SETUP"][mks].Value = GenerateMkStatusString(i);
                }
                config.Settings["ARP"]["SETUP"]["CPMODE"].intValue = (int)(CP_ModeView);
                config.Settings["ARP"]["SETUP"]["CPSTEPDEG"].intValue = (int)(CP_StepDeg.UiVal);
                config.Settings["ARP"]["SETUP"]["CPDEG"].intValue = (int)(CP_Deg.UiVal);
                config.Settings["ARP"]["SETUP"]["CPTETRAFILEACTIVE"].boolValue = CP_ActivateTetraFile;
                // An empty tetra file path is stored as a single space, so a loader reading this
                // key sees " " when no file is set.
                if (CP_TetraFile=="")
                {
                    config.Settings["ARP"]["SETUP"]["CPTETRAFILE"].Value = " ";
                }
                else
                {
                    config.Settings["ARP"]["SETUP"]["CPTETRAFILE"].Value = CP_TetraFile;
                }
                config.Settings["ARP"]["SETUP"]["FREQCORRECTION"].boolValue = AutoCorrectionFreq;
                config.Settings["ARP"]["SETUP"]["AUTOTARINITIAL"].boolValue = EnableAutoTaraturaIniziale;
                config.Settings["ARP"]["SETUP"]["CPTYPE"].intValue = (int)Lev_ModeType;
                config.Settings["ARP"]["SETUP"]["CPTIME"].intValue = (int)(CP_Time.UiVal);
                config.Save(FilePath);
            }
            catch (System.Exception ex)
            {
                string msg = "Save settings error\n" + ex.Message;
                MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
 

        #endregion

        #region Service
        /// <summary>
        /// Reads USEKNOB from Kn00.xml. Only the value 1 returns true, and any other number, such
        /// as 0, turns the knob off.
        /// </summary>
        bool LoadUseKnobStatus()
        {
            bool status=true;
            string UseKnobFolderPath = DeviceInfoHw.FolderPath;
            string FileName = "Kn00.xml";
            string pathKnobSave = System.IO.Path.Combine(UseKnobFolderPath, FileName);
            try
            {
                Xmlconfig KnobConf = new Xmlconfig(pathKnobSave, false);
                // Any failure to read the file, including a missing file, rewrites it with
                // USEKNOB=1 and returns true, so the knob defaults to on.
                status = (KnobConf.Settings["USEKNOB"].intValue == 1) ? true : false;
            }
            catch (Exception ex)
            {
                SaveUseKeyboardStatus();
                status = true;
            }
            return status;
        }
        /// <summary>
        /// Reads USEHW from Kn01.xml, and only 1 means hardware is used. On any read failure it
        /// rewrites the file through SaveUseHwStatus with USEHW=1 and returns true, so hardware use
        /// defaults to on.
        /// </summary>
        bool LoadUseHwStatus()
        {
            bool status = true;
            string UseHwFolderPath = DeviceInfoHw.FolderPath;
            string FileName = "Kn01.xml";
            string pathHwSave = System.IO.Path.Combine(UseHwFolderPath, FileName);
            try
            {
                Xmlconfig HwConf = new Xmlconfig(pathHwSave, false);
                status = (HwConf.Settings["USEHW"].intValue == 1) ? true : false;
            }
            catch (Exception ex)
            {
                SaveUseHwStatus();
                status = true;
            }
            return status;
        }
        /// <summary>
        /// Always writes USEKNOB=1. Errors are shown in a message box and not thrown, so
        /// LoadUseKnobStatus still returns true after a failed rewrite.
        /// </summary>
        void SaveUseKeyboardStatus()
        {
            string UseKnobFolderPath = DeviceInfoHw.FolderPath;
            string fileName = "Kn00.xml";
            string pathKnobSave = System.IO.Path.Combine(UseKnobFolderPath, fileName);
            
           try
            {
                Xmlconfig KnobConf = new Xmlconfig(pathKnobSave, true);
                KnobConf.Settings["USEKNOB"].intValue = 1;
                KnobConf.Save(pathKnobSave);
            }
            catch (Exception ex)
            {
                string MsgErr = string.Format("SaveUseKeyboardStatus error:\n{0}", ex.Message);
                MessageBox.Show(MsgErr);
            }
        }
        /// <summary>
        /// Always writes USEHW=1 to Kn01.xml. Failures are only reported in a message box.
        /// </summary>
        void SaveUseHwStatus()
        {
            string UseKeyFolderPath = DeviceInfoHw.FolderPath;
            string fileName = "Kn01.xml";
            string pathKnobSave = System.IO.Path.Combine(UseKeyFolderPath, fileName);

            try
            {
                Xmlconfig KnobConf = new Xmlconfig(pathKnobSave, true);
                KnobConf.Settings["USEHW"].intValue = 1;
                KnobConf.Save(pathKnobSave);
            }
            catch (Exception ex)
            {
                string MsgErr = string.Format("SaveUseHwStatus error:\n{0}", ex.Message);
                MessageBox.Show(MsgErr);
            }
        }

        /// <summary>
        /// Debug mode is on only when ServiceStatus in Srv01.xml equals one fixed key string. On a
        /// read failure the file is rewritten by SaveServiceStatus, which also resets
        /// ServiceStatusBat, and the method returns false.
        /// </summary>
        bool LoadDebugStatus()
        { 
            bool status=false;
            string ServiceFolderPath = DeviceInfoHw.FolderPath;
            string FileName = "Srv01.xml";
            string pathServiceSave = System.IO.Path.Combine(ServiceFolderPath, FileName);
            try
            {
                Xmlconfig ServiceConf = new Xmlconfig(pathServiceSave, false);
                status = (ServiceConf.Settings["ServiceStatus"].Value == "<DEBUG_SERVICE_KEY>") ? true : false;
            }
            catch (Exception ex)
            {
                SaveServiceStatus();
                status = false;
            }
            return status;
            
        }
        /// <summary>
        /// Appends only when DebugMode is set. LogDebugFile is set in Form1_Load, so calls must
        /// come after that.
        /// </summary>
        void WriteDebug(string txt)
        {
            if (DebugMode)
            {
                // The mutex makes concurrent callers append one at a time. The finally block
                // releases it even if opening or writing the file throws.
                MutexDebug.WaitOne();
                try
                {
                    using (TextWriter tw = new StreamWriter(LogDebugFile, true))
                    {
                        // Each entry is the short time, a space and the text, plus an extra "\n",
                        // so WriteLine leaves a blank line after every entry.
                        tw.WriteLine(DateTime.Now.ToShortTimeString() + " " + txt+"\n");
                    }
                }
                finally
                {
                    MutexDebug.ReleaseMutex();
                }
            }
        }
        /// <summary>
        /// Battery logging is on only when ServiceStatusBat in Srv01.xml is exactly "enable". A
        /// read failure rewrites the file and returns false.
        /// </summary>
        bool LoadBatteryDebugStatus()
        {
            bool status = false;
            string ServiceFolderPath = DeviceInfoHw.FolderPath;
            string FileName = "Srv01.xml";
            string pathServiceSave = System.IO.Path.Combine(ServiceFolderPath, FileName);
            try
            {
                Xmlconfig ServiceConf = new Xmlconfig(pathServiceSave, false);
                status = (ServiceConf.Settings["ServiceStatusBat"].Value == "enable") ? true : false;
            }
            catch (Exception ex)
            {
                SaveServiceStatus();
                status = false;
            }
            return status;
        }
        /// <summary>
        /// Writes at most one CSV row per minute. The buffer must be longer than one byte with a
        /// non-zero first byte, and calls within 60 s of the last row do nothing. logBatStopWatch
        /// is created in Form1_Load only when battery logging is on.
        /// </summary>
        void WriteBatteryDebug(byte[] InfoBatteria)
        {
            if (DebugBatteryMode)
            {
                if (InfoBatteria.Length > 1 && InfoBatteria[0] != 0)
                {
                    if (logBatStopWatch.ElapsedMilliseconds > 60000)
                    {
                        logBatStopWatch.Stop();
                        string dataString="";
                        using (TextWriter tw = new StreamWriter(LogDebugBatFile, true))
                        {
                            for (int i = 0; i < 5; i++)
                            {
                                // Turns the running sums in MedieBattValue into averages over
                                // counterMedie samples: a sum of 20.0 over 4 samples becomes 5.0.
                                MedieBattValue[i] = MedieBattValue[i] / counterMedie;
                            }
                            // DecodeBatteryInfo receives both this minute's averages and the
                            // previous minute's, so the old values must still be in place at this
                            // point.
                            string[] InfoBattery = plotterARP.DecodeBatteryInfo(InfoBatteria, MedieBattValue, MedieBattValueOld);
                            for (int i = 0; i < 5; i++)
                            {
                                // The averages become the previous values and the sums and counter
                                // restart at zero for the next minute.
                                MedieBattValueOld[i] = MedieBattValue[i];
                                MedieBattValue[i] = 0;
                            }
                            counterMedie = 0;
                            // The row is the timestamp followed by every decoded field, each with
                            // a trailing comma. This matches the header written in Form1_Load.
                            dataString = DateTime.Now.ToString()+",";
                            for (int i = 0; i < InfoBattery.Length; i++)
                            {
                                dataString = dataString + InfoBattery[i] + ",";
                            }
                            tw.WriteLine(dataString);
                        }
                        // A fresh stopwatch starting from zero makes the next row due one minute
                        // after this one.
                        logBatStopWatch = new Stopwatch();
                        logBatStopWatch.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Service mode is on only when ServiceStatus equals a second fixed key string, different
        /// from the debug key. Form1_Load widens the frequency range when it is on.
        /// </summary>
        bool LoadServiceStatus()
        {
            bool  status=false;
            string ServiceFolderPath = DeviceInfoHw.FolderPath;
            string FileName = "Srv01.xml";
            string pathServiceSave = System.IO.Path.Combine(ServiceFolderPath, FileName);
            try
            {
                Xmlconfig ServiceConf = new Xmlconfig(pathServiceSave, false);
                status = (ServiceConf.Settings["ServiceStatus"].Value == "<SERVICE_KEY>") ? true : false;
            }
            catch (Exception ex)
            {
                SaveServiceStatus();
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Writes "None" to both ServiceStatus and ServiceStatusBat. That value matches neither key
        /// nor "enable", so after a rewrite all three service loaders return false.
        /// </summary>
        void SaveServiceStatus()
        {
            string ServiceFolderPath = DeviceInfoHw.FolderPath;
            string fileName = "Srv01.xml";
            string pathServiceSave = System.IO.Path.Combine(ServiceFolderPath, fileName);
            try
            {
                Xmlconfig ServiceConf = new Xmlconfig(pathServiceSave, true);
                ServiceConf.Settings["ServiceStatus"].Value = "None";
                ServiceConf.Settings["ServiceStatusBat"].Value = "None";
                ServiceConf.Save(pathServiceSave);
            }
            catch (Exception ex)
            {
                string MsgErr = string.Format("SaveServiceStatus error:\n{0}", ex.Message);
                MessageBox.Show(MsgErr);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Replaces out-of-range loaded values with defaults. The single-frequency checks run
        /// before the order check, so a start of 300 and a stop of 200 are both reset, to 1.0 and
        /// StopFrequencyDefault.
        /// </summary>
        void SwSettingsCheck()
        {

            if (StartFrequency.UiVal < MinFreq || StartFrequency.UiVal > MaxFreq)
            {
                StartFrequency.UiVal = 1.0;
            }
            if (StopFrequency.UiVal < MinFreq || StopFrequency.UiVal > MaxFreq)
            {
                StopFrequency.UiVal = StopFrequencyDefault;
            }

            if (StartFrequency.UiVal >= StopFrequency.UiVal)
            {
                StartFrequency.UiVal = 1.0;
                StopFrequency.UiVal = StopFrequencyDefault;
            }
            CheckTraces(0);
            CheckTraces(1);
            CheckTraces(2);
            CheckTraces(3);
            // BwFilterIdx must be a valid index into FilterBwPreset, and any other value falls
            // back to 0.
            if (BwFilterIdx.UiVal < 0 || BwFilterIdx.UiVal >= FilterBwPreset.Length)
            {
                BwFilterIdx.UiVal = 0;
            }
            // Sweep point counts below 11 or above SweepPointNMax are replaced by
            // SweepPointNDefault.
            if (SweepPointN.UiVal < 11 || SweepPointN.UiVal > SweepPointNMax)
            {
                SweepPointN.UiVal = SweepPointNDefault;
            }
            
        }

        /// <summary>
        /// First forces each trace enum field to a defined value, then maps Unassigned to S11 and
        /// LogMag. Only LogMag, Phase, Smith and SWR formats are kept. The reference level and
        /// scale index ranges are checked only for LogMag traces.
        /// </summary>
        private void CheckTraces(int i)
        {
            if (!Enum.IsDefined(typeof(TraceState), TraceStateVector))
            {
                TraceStateVector = TraceState.OFF;
            }
            if (!Enum.IsDefined(typeof(TraceMeas), TraceMeasVector))
            {
                TraceMeasVector = TraceMeas.Unassigned;
            }
            if (!Enum.IsDefined(typeof(TraceFormat), TraceFormatVector))
            {
                TraceFormatVector = TraceFormat.Unassigned;
            }
            if (TraceMeasVector == TraceMeas.Unassigned)
            {
                TraceMeasVector = TraceMeas.S11;
            }
            if (TraceFormatVector == TraceFormat.Unassigned)
            {
                TraceFormatVector = TraceFormat.LogMag;
            }

            // Any defined format outside these four is turned into LogMag, because the checks
            // below assume one of them.
            if (TraceFormatVector != TraceFormat.LogMag
                && TraceFormatVector != TraceFormat.Phase
                && TraceFormatVector != TraceFormat.Smith
                && TraceFormatVector != TraceFormat.SWR)
            {
                TraceFormatVector = TraceFormat.LogMag;
            }

            if (TraceFormatVector == TraceFormat.LogMag)//Solo per la log mag!!
            {
                if (RefLevel.UiVal < -200.0 || RefLevel.UiVal > RefLevelDbMax)
                {
                    RefLevel.UiVal = RefLevelDefault;
                }
            }
            // An out-of-range reference position goes to 8.0, the top of the allowed range, not to
            // the preset's 5.0.
            if (RefPosition.UiVal < 0 || RefPosition.UiVal > 8.0)
            {
                RefPosition.UiVal = 8.0;
            }
            if (TraceFormatVector == TraceFormat.LogMag)
            {
                // An invalid scale index is set to the last entry of PointPerDiv_LogMag: with five
                // entries, index 9 becomes 4.
                if (PointPerDivIdx.UiVal < 0 || PointPerDivIdx.UiVal > PointPerDiv_LogMag.Length - 1)
                {
                    PointPerDivIdx.UiVal = PointPerDiv_LogMag.Length - 1;
                }
            }
        }
        TraceDisplayMode GetTraceDisplayMode(int val)
        {
            // The cast does not check that val names a defined TraceDisplayMode, so any integer
            // passes through unchanged.
            TraceDisplayMode d = (TraceDisplayMode)val;
            return d;
        }
        /// <summary>
        /// Until FormLoaded is set this returns false without calling the base class, so keys are
        /// neither handled nor passed on. A true result from ManageKeyShortcut marks the key as
        /// handled.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (!FormLoaded) return false;
            bool needProcessing = ManageKeyShortcut(keyData);
            if (needProcessing) return needProcessing;
            return base.ProcessDialogKey(keyData);
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!FormLoaded) return false;
            // Modifier bits are masked off, so Shift+Up or Ctrl+Down also step the current menu by
            // 1.0. Returning true here stops further processing of the key.
            if ((keyData & Keys.KeyCode) == Keys.Up)
            {
                CurrentMenu.UpArrFunction(1.0);
                return true;
            }
            if ((keyData & Keys.KeyCode) == Keys.Down)
            {
                CurrentMenu.DownArrFunction(1.0);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Handles Ctrl+H and the function keys. The return value is true for Ctrl+H, F2, F4 to F7,
        /// F11, F12, Up and Down. F1, F3 and F8 load a menu but return false, so the base handler
        /// still sees them.
        /// </summary>
        public bool ManageKeyShortcut(Keys keyData)
        {
            bool needProcessing = false;
            // keyData carries the modifier bits, so the exact comparison with Control|H matches
            // Ctrl+H only when Shift and Alt are not held.
            int icode = Convert.ToInt32(keyData);
            if (icode == (int)(Keys.Control | Keys.H))
            {
                CurrentMenu.EnterFunction(MinimumSpan);
                // The edit box is focused and its text selected only when the menu's EnterFunction
                // left text in it.
                if (txtParamEdit.Text != "")
                {
                    ActiveControl = txtParamEdit;
                    txtParamEdit.SelectAll();
                }
                needProcessing = true;
            }
            switch (keyData)////Global key
            {
                case Keys.F1:
                    LoadMenuMode1(0);
                    break;
                case Keys.F2:
                    LoadMenuFreq(0);
                    needProcessing = true;
                    break;
                case Keys.F3:
                    LoadMenuFreq(0);
                    break;
                case Keys.F4:
                    LoadCP_Menu1(0);
                    needProcessing = true;
                    break;
                case Keys.F5:
                    LoadMenuTrace(0);
                    needProcessing = true;
                    break;
                case Keys.F6:
                    LoadMenuUtility(0);
                    needProcessing = true;
                    break;
                case Keys.F7:
                    LoadMenuSetup(0);
                    needProcessing = true;
                    break;
                case Keys.F8:
                    LoadMenuNormalMarker_1();
                    break;
                case Keys.F11:
                    ManageAssistant();
                    needProcessing = true;
                    break;
                case Keys.F12:
                    SoftClose();
                    needProcessing = true;
                    break;
                case Keys.Up:
                    CurrentMenu.UpArrFunction(1.0);
                    needProcessing = true;
                    break;
                case Keys.Down:
                    CurrentMenu.DownArrFunction(1.0);
                    needProcessing = true;
                    break;
                case Keys.Right:
                    break;
                case Keys.F9:
                    break;
                case Keys.F10:
                    break;

            }
            return needProcessing;
        }
        #endregion

        #region HandlerForms
        //Handles the Load event of the Form control.

        private void Form1_Load(object sender, System.EventArgs e)
        {
            // Blocks the UI thread for one timer interval. The battery device is marked open only
            // when its id is 1 and OpenBattery(0) returns 1.
            Thread.Sleep(timer1.Interval);
            if (!IsBatteryDevHandleOpened)
            {
                IdBattery = GetIdDeviceForBattery();
                if (IdBattery == 1)
                    if (OpenBattery(0) == 1) IsBatteryDevHandleOpened = true;
            }
            timer1.Enabled = true;
            LoadForm = new LoadingForm();
            LoadForm.Show(this);

            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Init performance Monitor",DeviceInfoHw.Company);
            InitProcessCounter();
            Location = new System.Drawing.Point(0, 0);//Start position
            // Debug mode implies service mode. Service mode widens the range to 0.1 to 550, and it
            // is set before SwSettingsCheck so loaded frequencies are checked against the wider
            // range.
            ServiceMode = LoadServiceStatus();
            DebugMode = LoadDebugStatus();
            if (DebugMode) { ServiceMode = true; }
            DebugBatteryMode = LoadBatteryDebugStatus();
            if (ServiceMode)
            {
                MinFreq = 0.1;
                MaxFreq = 550.0;
            }

            DateTime timestamp = System.DateTime.Now;

            if (DebugMode)
            {
                // The log name is built from the start time down to the second with zero-padded
                // fields, under the Saves folder in the user's Personal folder. The name is built
                // only when none is set yet.
                if (LogDebugFile == null)
                {
                    string logFileName = string.Format("DebugLog_{0}_{1}_{2}_{3}_{4}_{5}.txt",
                                    timestamp.Year.ToString(),
                                    timestamp.Month.ToString("00"),
                                    timestamp.Day.ToString("00"),
                                    timestamp.Hour.ToString("00"),
                                    timestamp.Minute.ToString("00"),
                                    timestamp.Second.ToString("00"));
                    LogDebugFile = string.Format("{0}\\{1}\\{2}\\Saves\\{3}",
                                                        Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                                        DeviceInfoHw.Company,
                                                        DeviceInfoHw.NameProduct,
                                                        logFileName) ;
                }
                using (TextWriter tw = new StreamWriter(LogDebugFile, true))
                {
                    tw.WriteLine(timestamp.ToShortTimeString() + " " + timestamp.ToShortDateString() + " Start Debug Tetra");
                }
            }
            if (DebugBatteryMode)
            {
                if (LogDebugBatFile == null)
                {
                    string logFileName;
                    // The stopwatch starts here, so the first battery row is written after about a
                    // minute of sampling.
                    logBatStopWatch = new Stopwatch();
                    logBatStopWatch.Start();
                    logFileName = string.Format("BatteryLog_{0}_{1}_{2}_{3}_{4}_{5}.csv",
                                                timestamp.Year.ToString(),
                                                timestamp.Month.ToString("00"),
                                                timestamp.Day.ToString("00"),
                                                timestamp.Hour.ToString("00"),
                                                timestamp.Minute.ToString("00"),
                                                timestamp.Second.ToString("00"));
                    LogDebugBatFile = string.Format("{0}\\{1}\\{2}\\Saves\\{3}",
                                                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                                    DeviceInfoHw.Company,
                                                    DeviceInfoHw.NameProduct,
                                                    logFileName);
                }
                // The header is "DateTime," followed by every plotterARP.info2 label and a comma,
                // the same column layout as the rows from WriteBatteryDebug.
                using (TextWriter tw = new StreamWriter(LogDebugBatFile, true))
                {
                    string dataString;
                    tw.WriteLine(timestamp.ToShortTimeString() + " " + timestamp.ToShortDateString() + " Start BATTERY Log..."+Environment.NewLine);
                    dataString="DateTime,";
                    for (int i=0;i<plotterARP.info2.Length;i++)
                    {
                        dataString = dataString + plotterARP.info2[i] + ",";
                    }
                    dataString += Environment.NewLine;
                    tw.WriteLine(dataString);
                }
            }
            // Sets a single S21 log-magnitude trace before markers and scales are created, because
            // those steps and SwSettingsCheck read these fields.
            TraceStateVector = TraceState.ON;
            TraceMeasVector = TraceMeas.S21;
            TraceFormatVector = TraceFormat.LogMag;

            CreateMarkers();
            SetScaleDefaultParameter();
            // When bit 0 of option2 is clear, the next-degree and save-pattern buttons stay
            // disabled.
            if ((DeviceInfoHw.option2 & 1) == 0)
            {
                BtnH2.Enabled = false;
                BtnH3.Enabled = false;
            }
            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Start UI Management", DeviceInfoHw.Company);
            int ret;
            // When the knob is in use, OpenKnobConnection must return 0. Otherwise the form closes
            // and the method returns early, so FormLoaded is never set.
            if (LoadUseKnobStatus())
            {
                /*open the KNOB connection*/
                ret = PNA4500EncoderInterfaceClass.OpenKnobConnection();
                KnobConnected = (ret == 0) ? true : false;
                if (!KnobConnected)
                {
                    MessageBox.Show("VNA_KnobOpenConnection() returns " + ret.ToString(), "Keyboard error");
                    Close();
                    LoadForm.Close();
                    return;
                }
                else
                    StartKnobThread();/*start the KNOB thread */
            }
            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Configuring Hardware", DeviceInfoHw.Company);
            bool StartManagment = false;
            UseHW = LoadUseHwStatus();
            // With hardware, parameters are sent before StartHwManagemt, and a failure there
            // closes and returns at once. If StartHwManagemt fails, the decoded error is shown and
            // SoftClose is requested. Setup then continues, but StartVnaThread is skipped.
            if (UseHW)
            {
                ret = CmdSetParamsBeforeStart((uint)MeasurementConfig, HwFpgaConfigUI, WinType);
                if (ret != 0)
                {
                    MessageBox.Show("CmdSetParamsBeforeStart() failed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SoftClose();
                    LoadForm.Close();
                    return;
                }
                ret =StartHwManagemt();
                string msg = "VNA StartHwManagemt ";
                string msg2 = "";
                msg2 = DeviceInfoHw.DecodingDeviceInfoHwError(ret);
                msg += msg2;

                if (ret == 0)
                {
                    StartManagment = true;
                }
                if (!StartManagment)
                {
                    MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SoftClose();
                }
            }
            else
            {
                // Without hardware, StartManagment is still true, so the VNA thread is started as
                // well.
                StartManagment = true;
            }
            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "LoadSettings", DeviceInfoHw.Company);
            // Order matters here. The minimum measurement times and output power parameters are
            // read before loading, the sweep time is checked after loading, and the optional
            // auto-calibration runs before SwSettingsCheck clamps the result.
            GetMinMeasTime();
            CmdGetOutputPowerParam();
            CheckSettingsDirectory();
            SwSettingsLoad(SettingFilePath, true, false);//NO set hw and Trace Only in plot3
            CheckAndSetSweepTime();
            if (EnableAutoTaraturaIniziale)
            {
                AttivaAutoTaratura();
            }
            SwSettingsCheck();
            LoadMenuFreq(0);////Load menu freq as prefault
            CheckSavesDirectory();
            CheckPresetDirectory();
            InitPlot(true);//true-->preset plot at startup
            InitPlotDeg();
            plotterARP.RedrawGrid();
            if (StartManagment)
            {
                StartVnaThread();////Start VNA thread
            }
            CreateGrid();
            AddGridMK();
            // Copies each marker into row 0 of plotterARP.markers, which needs at least
            // markers.Length columns.
            for (int i = 0; i < markers.Length; i++)
            {
                plotterARP.markers[0, i] = markers[i];
            }
                
            AddGridSmall();

            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "", DeviceInfoHw.Company);
            LoadForm.Close();
            Activate();
            // Set last, so the key handlers ignore input until every step above has finished.
            FormLoaded = true;
        }
        void SoftClose()
        {
            // The flag is set before Close, so it is already true when the closing sequence
            // starts.
            FlagCloseSoftware = true;
            Close();
        }
        private void plotterARP_MouseMove(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Clamps a marker frequency to the sweep range: with start 1 and stop 500, 600 returns 500
        /// and 0.5 returns 1.
        /// </summary>
        double CheckMkFrequency(double freq)
        {
            double Fout = freq;
            if (freq < StartFrequency.UiVal) Fout = StartFrequency.UiVal;
            if (freq > StopFrequency.UiVal) Fout = StopFrequency.UiVal;
            return Fout;
        }

        private void plotterARP_MouseClick(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Returns the squared distance without a square root: (0,0) to (3,4) gives 25, not 5.
        /// Callers must compare it with squared thresholds.
        /// </summary>
        static double CalcDist(System.Drawing.Point p1, System.Drawing.Point p2)
        {
            double dist = 0.0;
            double dx = (double)p2.X - p1.X;
            double dy = (double)p2.Y - p1.Y;
            dist = dx * dx + dy * dy;
            return dist;
        }

        ////Handlers for drop down menus
        private void btnTrace1_Click(object sender, EventArgs e)//Grig table
        {
            // Any SystemException from IncGridTable is caught, and its message is kept only in a
            // local variable.
            try
            {
                IncGridTable();
            }
            catch (SystemException ex)
            {
                string s = ex.Message;
            }
        }
        /// <summary>
        /// Acts only when the step is between 1 and 359. If the next angle would reach 360 it wraps
        /// to 0. Otherwise it adds the step and snaps down to a multiple of it: 100 plus 30 gives
        /// 130, and 130/30=4 gives 120. The button text is updated even when the step is invalid.
        /// </summary>
        void IncrDegStep()
        {
            try
            {
                if (CP_StepDeg.UiVal > 0 && CP_StepDeg.UiVal < 360)//Check scaning deg validity
                {
                    if ((CP_Deg.UiVal + CP_StepDeg.UiVal) >= 360) CP_Deg.UiVal = 0;//complete scan
                    else
                    {
                        CP_Deg.Incr(IncrDirection.Up, CP_StepDeg.UiVal);///Incr deg
                        int ndiv = CP_Deg.UiVal / CP_StepDeg.UiVal;
                        CP_Deg.UiVal = ndiv * CP_StepDeg.UiVal;
                    }
                    // The polar plot's current angle follows the grid angle so both show the same
                    // position.
                    plotRad.CurrentDeg = CP_Deg.UiVal;
                }
                BtnH2.Text = "NEXT DEG (" + Convert.ToString(CP_Deg.UiVal) + "°)";
            }
            catch (SystemException ex)
            {
                string s = ex.Message;
            }
        }
        private void btnTrace2_Click(object sender, EventArgs e)//Next deg in radiation pattern plot
        {
            IncrDegStep();
        }
        private void btnTrace3_Click(object sender, EventArgs e)//Save pattern
        {

            StartSaveLev();////start thread to change button color
        }
        /// <summary>
        /// Disables the save buttons and starts TimerCP. StartSaveCPDelegate re-enables them when
        /// it writes the levels.
        /// </summary>
        void StartSaveLev()
        {
            try
            {
                BtnH3.Enabled = false;
                BtnH4.Enabled = false;
                TimerCP.Start();
                UpdateBtnColorDelegate(1);
            }
            catch (SystemException ex)
            {
                string s = ex.Message;
            }

        }
        /// <summary>
        /// Finds the grid column for the current angle and writes only when the index is positive.
        /// Each enabled marker fills its own row, the same row number as the marker.
        /// </summary>
        void StartSaveCP()//Complex Pattern
        {
            try
            {
                int m;
                int ndeg = SearchIndexCPgrid(CP_Deg.UiVal);
                if (ndeg > 0)
                {
                    for (m = 0; m < 8; m++)////Loop alla traccie
                    {
                        if (markers[m].Enabled)
                        {
                            // The level is the real part of OrdinateValue, always signed with
                            // one decimal: 3.456 gives "+3.5" and 0 gives "+0.0". It is formatted
                            // with the current culture, and RicercaMaxDeg parses it back with the
                            // same culture.
                            string msg = string.Format("{0}", markers[m].OrdinateValue.Real.ToString("+##0.0;-##0.0;+##0.0"));
                            gridCP.Rows[m].Cells[ndeg].Value = msg;
                        }
                    }
                    // RicercaMaxDeg runs before the plot update, so AbsoluteMax already includes
                    // the levels just written.
                    RicercaMaxDeg();
                    for (m = 0; m < 8; m++)////Loop alla traccie
                    {
                        if (markers[m].Enabled)
                        {
                            // The plot stores depth below the table maximum: AbsoluteMax 11 and a
                            // level of 3.5 give 7.5. It uses the unrounded level, while the grid
                            // holds the rounded text.
                            plotRad.VectorDBmulti[m, CP_Deg.UiVal] = AbsoluteMax- markers[m].OrdinateValue.Real;
                        }
                    }
                }
                gridCP.Refresh();
            }
            catch (SystemException ex)
            {
                string s = ex.Message;
            }
        }
        /// <summary>
        /// Scans every row except the last, from the angle-0 column onward. It resets cell colours,
        /// tracks the maximum per row and the overall min and max, and marks each row's peak
        /// according to EnableTableCP. The bounds are rewritten for each row that has a value, so
        /// after the loop they cover every scanned row.
        /// </summary>
        void RicercaMaxDeg()
        {
            try
            {
                int i, j, max_index;
                double dval;
                // The starting values -1000 and 1000 act as sentinels, so levels must lie strictly
                // between them to count.
                double max = -1000;
                double min = 1000;
                for (i = 0; i < gridCP.Rows.Count - 1; i++)
                {
                    double max_i = (-1000);
                    max_index = -1;
                    int start_col = SearchIndexCPgrid(0);

                    for (j = start_col; j < gridCP.Columns.Count; j++)
                    {

                        gridCP.Rows[i].Cells[j].Style.BackColor = Color.White;
                        if (gridCP.Rows[i].Cells[j].Value != null)
                        {
                            dval = Convert.ToDouble(gridCP.Rows[i].Cells[j].Value);
                            if (dval > max)
                                max = dval;
                            if (dval < min)
                                min = dval;
                            if (dval > max_i)
                            {
                                max_index = j;
                                max_i = dval;
                                if (EnableTableCP == CP_Table.MaxTab)
                                    gridCP.Rows[i].Cells[start_col - 1].Value = (max_index - start_col).ToString();
                            }
                        }
                    }
                    if (max_index >= 0)
                    {
                        if (EnableTableCP == CP_Table.Large)
                            gridCP.Rows[i].Cells[max_index].Style.BackColor = Color.Red;
                        // The bounds are the table's min and max widened by one dB each side: a
                        // table spanning -20..10 gives -21..11 and a GlobalDeltaSpan of 32.
                        GlobalDeltaSpan = (int)Math.Floor(Math.Abs((max + 1) - (min - 1)));
                        AbsoluteMax = max + 1;
                        AbsoluteMin = min - 1;
                        plotRad.DivNumber = 3;
                        SetAntessaOffset();
                    }
                }
            }
            catch (SystemException ex)
            {
               string s = ex.Message;
            }
        }
        /// <summary>
        /// Can be called from a thread other than the grid's. BeginInvoke then queues the work on
        /// the UI thread and returns without waiting. On the UI thread it runs directly.
        /// </summary>
        void StartSaveCPDelegate()
        {
            if (this.gridCP.InvokeRequired)
            {
                this.gridCP.BeginInvoke((MethodInvoker)(() => 
                    {
                        BtnH3.Enabled = true;
                        BtnH4.Enabled = true;
                        StartSaveCP();
                    }
                    ));
            }
            else
            {
                BtnH3.Enabled = true;
                BtnH4.Enabled = true;
                StartSaveCP();
            }
        }

        /// <summary>
        /// The angle is advanced first, so the levels saved afterwards belong to the new angle.
        /// </summary>
        private void btnTrace4_Click(object sender, EventArgs e)//Combo button fro scan deg and save measumens
        {
            try
            {
                IncrDegStep();
                StartSaveLev();////start thread to change button color
            }
            catch (SystemException ex)
            {
                string s = ex.Message;
            }
        }

        /// <summary>
        /// Each of the six soft-key handlers stores its number in SelectedButton before calling the
        /// matching function of CurrentMenu, which also receives that number as its argument.
        /// </summary>
        private void btn6_Click(object sender, EventArgs e)
        {
            SelectedButton = 6;
            CurrentMenu.Btn6Function(6);
        }

        private void btn5_Click(object sender, EventArgs e)
        {
            SelectedButton = 5;
            CurrentMenu.Btn5Function(5);
        }

        private void btn4_Click(object sender, EventArgs e)
        {
            SelectedButton = 4;
            CurrentMenu.Btn4Function(4);

        }

        private void btn3_Click(object sender, EventArgs e)
        {
            SelectedButton = 3;
            CurrentMenu.Btn3Function(3);
        }

        private void btn2_Click(object sender, EventArgs e)
        {
            SelectedButton = 2;
            CurrentMenu.Btn2Function(2);
        }

        private void btn1_Click(object sender, EventArgs e)
        {
            SelectedButton = 1;
            CurrentMenu.Btn1Function(1);
        }

        #endregion
    }
}
