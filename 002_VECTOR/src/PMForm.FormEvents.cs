/*
 * Persists and restores the meter form's state, runs its startup and shutdown, and routes keys,
 * buttons and mouse actions to the current menu and the plot. Form1_Load runs a fixed order:
 * battery and log setup, defaults, SwSettingsLoad, range checks in SwSettingsCheck, the optional
 * knob and hardware start, then StartPMThread. FormLoaded is set only at the very end, and the key
 * handlers test it before acting. F12 and Form1_FormClosing both set PMThreadCurrentStatus to
 * CloseSerialSM and then wait, so the sensor thread can act on it. Zoom and drag-scrolling share
 * StartPoint, the two trigger buffers and plotterPM.Ydata, and ResetZoom returns StartPoint to 0.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace VECTOR
{
    public partial class PMForm : Form, IRemoteCmd
    {
        
        /// <summary>
        /// Copies the UI values into the XML tree under PM/FREQ, PM/TRACE/TRACE1 and PM/SETUP, then
        /// writes everything with a single Save at the end. Each of the trace slots 0..2 gets its
        /// own reference level, position and scale. Any exception is shown in a message box and not
        /// rethrown, so callers such as CloseUPM carry on.
        /// </summary>
        private void SwSettingsSave(string FilePath)
        {
            try
            {
                Xmlconfig Cfg = new Xmlconfig(FilePath, true);
                Cfg.Settings["PM"]["FREQ"]["MEAS"].floatValue = (float)MeasuringFrequency.UiVal;
                Cfg.Settings["PM"]["TRACE"]["TRACE1"]["STATE"].boolValue = (this.TraceStateVector == TraceState.ON);
                Cfg.Settings["PM"]["TRACE"]["TRACE1"]["REFLEVEL0"].floatValue = (float)RefLevel[0].UiVal;
                // The settings store only int and float, so values are narrowed here. The int cast
                // drops any fraction of a position: 7.8 would be stored as 7.
                Cfg.Settings["PM"]["TRACE"]["TRACE1"]["POSITION0"].intValue = (int)RefPosition[0].UiVal;
                Cfg.Settings["PM"]["TRACE"]["TRACE1"]["SCALE0"].floatValue = (float)PointPerDiv[0].UiVal;

                Cfg.Settings["PM"]["TRACE"]["TRACE1"]["REFLEVEL1"].floatValue = (float)RefLevel[1].UiVal;
                Cfg.Settings["PM"]["TRACE"]["TRACE1"]["POSITION1"].intValue = (int)RefPosition[1].UiVal;
                Cfg.Settings["PM"]["TRACE"]["TRACE1"]["SCALE1"].floatValue = (float)PointPerDiv[1].UiVal;

                Cfg.Settings["PM"]["TRACE"]["TRACE1"]["REFLEVEL2"].floatValue = (float)RefLevel[2].UiVal;
                Cfg.Settings["PM"]["TRACE"]["TRACE1"]["POSITION2"].intValue = (int)RefPosition[2].UiVal;
                Cfg.Settings["PM"]["TRACE"]["TRACE1"]["SCALE2"].floatValue = (float)PointPerDiv[2].UiVal;

                // The display mode is stored as the enum's integer value. GetTraceDisplayMode
                // turns such an integer back into the enum.
                Cfg.Settings["PM"]["TRACE"]["TRACE1"]["DISPLAYMODE"].intValue = Convert.ToInt32(TraceDisplayModeVector);
                Cfg.Settings["PM"]["TRACE"]["TRACE1"]["FORMAT"].intValue = GetFormatNumber(TracePwrUnitsVector);

                // If a display mode is active but GenerateRefCurveString yields an empty string,
                // DISPLAYMODE is overwritten with 0. The file then does not ask for a reference
                // trace that has no data. With OFF, the reference data is cleared.
                if (TraceDisplayModeVector != TraceDisplayMode.OFF)
                {
                    Cfg.Settings["PM"]["TRACE"]["TRACE1"]["REFDATA"].Value = GenerateRefCurveString(0);
                    if (Cfg.Settings["PM"]["TRACE"]["TRACE1"]["REFDATA"].Value == "")
                    {
                        Cfg.Settings["PM"]["TRACE"]["TRACE1"]["DISPLAYMODE"].intValue = 0;
                    }
                }
                else
                {
                    Cfg.Settings["PM"]["TRACE"]["TRACE1"]["REFDATA"].Value = "";
                }


                string key_str = "";
                // Writes one entry for each of MK0..MK7, holding the semicolon string from
                // GenerateMkStatusString. This needs markers to hold at least eight entries;
                // otherwise indexing throws and the catch reports it.
                for (int i = 0; i < 8; i++)
                {
                    key_str = string.Format("MK{0}", i);
                    Cfg.Settings["PM"]["SETUP"][key_str].Value = this.GenerateMkStatusString(i);
                }
                Cfg.Settings["PM"]["SETUP"]["REFRESHTIME"].intValue = this.UIResfreshTime;
                // The keyboard option is stored as the text "on" or "off", not as a bool.
                if (EnableOnScreenKeyboard)
                {
                    Cfg.Settings["PM"]["SETUP"]["SCREENKEYBOARD"].Value = "on";
                }
                else
                {
                    Cfg.Settings["PM"]["SETUP"]["SCREENKEYBOARD"].Value = "off";
                }
                Cfg.Settings["PM"]["SETUP"]["TYPE"].intValue = PMselect;
                // A null port name is written as a single space rather than left out.
                if (SerialPortName != null)
                {
                    Cfg.Settings["PM"]["SETUP"]["COM"].Value = SerialPortName;
                }
                else
                {
                    Cfg.Settings["PM"]["SETUP"]["COM"].Value = " ";
                }
                Cfg.Settings["PM"]["SETUP"]["FREQSAMPLING"].intValue = Freq_Sampling_Continue;
                Cfg.Settings["PM"]["SETUP"]["NSAMPLE"].intValue = NSample_Continue;

                Cfg.Settings["PM"]["SETUP"]["TRIGLEV"].floatValue = (float)TrigLevel.UiVal;
                // The direction is saved as true for IncrDirection.Up and false for any other
                // direction.
                Cfg.Settings["PM"]["SETUP"]["TRIGDIR"].boolValue = (TrigDir == IncrDirection.Up);
                Cfg.Settings["PM"]["SETUP"]["PRETRIGINDEX"].intValue = Trig_PreTrigIndex.UiVal;

                Cfg.Settings["PM"]["SETUP"]["POWERMIN"].boolValue = ViewMin;
                Cfg.Settings["PM"]["SETUP"]["POWERAVG"].boolValue = ViewAVG;
                Cfg.Settings["PM"]["SETUP"]["POWERMAX"].boolValue = ViewMax;
                Cfg.Settings["PM"]["SETUP"]["OFFSET"].floatValue = (float)OffsetPWR.UiVal;
                Cfg.Settings["PM"]["SETUP"]["RELATIVE"].floatValue = (float)Relative.UiVal;
                Cfg.Settings["PM"]["SETUP"]["AUTOSCALE"].boolValue = AutoSetWscale;

                Cfg.Save(FilePath);
            }
            catch (Exception e)
            {
                string msg = "Save settings error\n" + e.Message;

                MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads Kn00.xml in DeviceInfoHw.FolderPath, and only a USEKNOB value of 1 returns true.
        /// If the file cannot be opened or read, SaveUseKeyboardStatus writes USEKNOB=1 and the
        /// method returns true, so a missing file turns the knob requirement on.
        /// </summary>
        bool LoadUseKnobStatus()
        {
            bool res = true;
            string baseFolderPath = DeviceInfoHw.FolderPath;
            string TgtFilePath = Path.Combine(baseFolderPath, "Kn00.xml");

            try
            {
                Xmlconfig Cfg = new Xmlconfig(TgtFilePath, false);

                res = (Cfg.Settings["USEKNOB"].intValue == 1);
            }
            catch (Exception)
            {
                SaveUseKeyboardStatus();
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Writes USEKNOB=1 to Kn00.xml. A failure only shows a message box, so LoadUseKnobStatus
        /// still returns true.
        /// </summary>
        void SaveUseKeyboardStatus()
        {
            string baseFolderPath = DeviceInfoHw.FolderPath;
            string TgtFilePath = Path.Combine(baseFolderPath, "Kn00.xml");
            Xmlconfig Cfg;

            try
            {
                Cfg = new Xmlconfig(TgtFilePath, true);
                Cfg.Settings["USEKNOB"].intValue = 1;
                Cfg.Save(TgtFilePath);
            }
            catch (Exception e)
            {
                string msg = string.Format("SaveUseKeyboardStatus error:\n{0}", e.Message);
                MessageBox.Show(msg);
            }
        }

        /// <summary>
        /// Same pattern as the knob flag, using Kn01.xml and USEHW. Any read failure writes USEHW=1
        /// and reports true, so hardware use stays on unless the file holds another value.
        /// </summary>
        bool LoadUseHwStatus()
        {
            bool res = true;
            string baseFolderPath = DeviceInfoHw.FolderPath;
            string TgtFilePath = Path.Combine(baseFolderPath, "Kn01.xml");

            try
            {
                Xmlconfig Cfg = new Xmlconfig(TgtFilePath, false);

                res = (Cfg.Settings["USEHW"].intValue == 1);
            }
            catch (Exception)
            {
                SaveUseHwStatus();
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Writes USEHW=1 to Kn01.xml. Errors are only reported in a message box.
        /// </summary>
        void SaveUseHwStatus()
        {
            string baseFolderPath = DeviceInfoHw.FolderPath;
            string TgtFilePath = Path.Combine(baseFolderPath, "Kn01.xml");
            Xmlconfig Cfg;

            try
            {
                Cfg = new Xmlconfig(TgtFilePath, true);
                Cfg.Settings["USEHW"].intValue = 1;
                Cfg.Save(TgtFilePath);
            }
            catch (Exception e)
            {
                string msg = string.Format("SaveUseHwStatus error:\n{0}", e.Message);
                MessageBox.Show(msg);
            }
        }

        /// <summary>
        /// Bounds the measuring frequency by meter type. PMselect 0 allows MinFreq..MaxFreq,
        /// PMselect 1 caps the top at 3000, and any other value leaves the frequency unchecked. An
        /// out-of-range value resets to 3000; for example, PMselect 1 with 6000 becomes 3000.
        /// </summary>
        private void SwSettingsCheck()
        {
            if (PMselect == 0)
            {
                if (MeasuringFrequency.UiVal < MinFreq || MeasuringFrequency.UiVal > MaxFreq)
                {
                    MeasuringFrequency.UiVal = 3000;
                }
            }
            else if (PMselect == 1)
            {
                if (MeasuringFrequency.UiVal < MinFreq || MeasuringFrequency.UiVal > 3000)
                {
                    MeasuringFrequency.UiVal = 3000;
                }
            }
            CheckTraces();
        }

        /// <summary>
        /// Checks only the trace slot that GetTraceMeasId picks for the current unit, and resets
        /// each out-of-range value to a default for that unit. Reference level limits are
        /// RefLevel_dBm_Min..100 for dBm and dB, 0..1000 for mW and 0..50 for W; a value outside
        /// them becomes 0.
        /// </summary>
        private void CheckTraces()
        {
            int traceId = GetTraceMeasId(TracePwrUnitsVector);

            if ((TracePwrUnitsVector == TracePwrUnits.dBm) || (TracePwrUnitsVector == TracePwrUnits.dB))
            {
                if ((RefLevel[traceId].UiVal < RefLevel_dBm_Min) || (RefLevel[traceId].UiVal > 100))
                {
                    RefLevel[traceId].UiVal = 0;
                }
            }
            if (TracePwrUnitsVector == TracePwrUnits.mWatt)
            {
                if ((RefLevel[traceId].UiVal < 0) || (RefLevel[traceId].UiVal > 1000))
                {
                    RefLevel[traceId].UiVal = 0;
                }
            }
            if (TracePwrUnitsVector == TracePwrUnits.Watt)
            {
                if ((RefLevel[traceId].UiVal < 0) || (RefLevel[traceId].UiVal > 50))
                {
                    RefLevel[traceId].UiVal = 0;
                }
            }

            // The position must lie in 0..10. An invalid position moves to 10 for dBm and dB, and
            // to 0 for mW and W; for example, 12 in dBm becomes 10.
            if ((RefPosition[traceId].UiVal < 0) || (RefPosition[traceId].UiVal > 10))
            {
                if ((TracePwrUnitsVector == TracePwrUnits.dBm) || (TracePwrUnitsVector == TracePwrUnits.dB))
                {
                    RefPosition[traceId].UiVal = 10;
                }
                if (TracePwrUnitsVector == TracePwrUnits.mWatt)
                {
                    RefPosition[traceId].UiVal = 0;
                }
                if (TracePwrUnitsVector == TracePwrUnits.Watt)
                {
                    RefPosition[traceId].UiVal = 0;
                }
            }

            // Scale limits: dBm, dB and W accept 0.1..50 and fall back to 5, while mW accepts
            // Scale_mW_Min..1000 and falls back to 10. For example, 0.05 in W resets to 5.
            if ((TracePwrUnitsVector == TracePwrUnits.dBm) || (TracePwrUnitsVector == TracePwrUnits.dB))
            {
                if ((PointPerDiv[traceId].UiVal < 0.1) || (PointPerDiv[traceId].UiVal > 50))
                {
                    PointPerDiv[traceId].UiVal = 5;
                }
            }
            if (TracePwrUnitsVector == TracePwrUnits.mWatt)
            {
                if ((PointPerDiv[traceId].UiVal < Scale_mW_Min) || (PointPerDiv[traceId].UiVal > 1000))
                {
                    PointPerDiv[traceId].UiVal = 10;
                }
            }
            if (TracePwrUnitsVector == TracePwrUnits.Watt)
            {
                if ((PointPerDiv[traceId].UiVal < 0.1) || (PointPerDiv[traceId].UiVal > 50))
                {
                    PointPerDiv[traceId].UiVal = 5;
                }
            }
        }

        /// <summary>
        /// Runs after the settings are loaded. A trace that is OFF at this point is turned ON,
        /// whatever the saved TRACE1 STATE said.
        /// </summary>
        private void SwSettingsAdjust()
        {
            if (TraceStateVector == TraceState.OFF)
                TraceStateVector = TraceState.ON;
        }

        /// <summary>
        /// Builds
        /// "Enabled;Selected;FormatType;abscissa*100;AbscissaUnit;OrdinateUnit;FreqVectorIdx", the
        /// field order that LoadMkStatusFromString splits back. Booleans and the enum print as
        /// their names, e.g. "True;False;LOG_MAG;1250;MHz;dBm;3" for an abscissa of 12.5. The
        /// abscissa is kept as whole hundredths by Convert.ToInt32, which rounds halves to even:
        /// 0.125 gives 12.5 and then 12.
        /// </summary>
        private string GenerateMkStatusString(int MkIdx)
        {
            string res = "";
            Marker mk = this.markers[MkIdx];
            int periodGR = Convert.ToInt32(mk.AbscissaValue * 100);
            res = String.Concat(
                mk.Enabled, ";",
                mk.Selected, ";",
                mk.FormatType, ";",
                periodGR, ";",
                mk.AbscissaUnit, ";",
                mk.OrdinateUnit, ";",
                mk.FreqVectorIdx.UiVal
                );


            return res;
        }

        /// <summary>
        /// Reverses GenerateMkStatusString. Fewer than seven fields throw IndexOutOfRangeException,
        /// and malformed text throws FormatException. The format name parses without regard to
        /// case. The abscissa is divided by 100 again, so 1250 gives 12.5, and numbers parse with
        /// the thread's current culture.
        /// </summary>
        private void LoadMkStatusFromString(string MkStatusStr, int MkIdx)
        {
            Marker mk = this.markers[MkIdx];
            string[] pieces = MkStatusStr.Split(';');

            mk.Enabled = Convert.ToBoolean(pieces[0]);
            mk.Selected = Convert.ToBoolean(pieces[1]);
            mk.FormatType = (Marker.FormatTypeEnum)Enum.Parse(typeof(Marker.FormatTypeEnum), pieces[2], true);
            mk.AbscissaValue = Convert.ToDouble(pieces[3]) / 100;
            mk.AbscissaUnit = pieces[4];
            mk.OrdinateUnit = pieces[5];
            mk.FreqVectorIdx.UiVal = Convert.ToInt32(pieces[6]);
        }

        /// <summary>
        /// This is a plain cast with no range check. An integer with no matching member becomes an
        /// unnamed enum value instead of raising an error.
        /// </summary>
        private TraceDisplayMode GetTraceDisplayMode(int val)
        {
            TraceDisplayMode res;

            res = (TraceDisplayMode)val;
            return res;
        }

        private string GenerateRefCurveString(int TraceIdx)
        {
            string RefCurveStr = "";

            return RefCurveStr;
        }

        /// <summary>
        /// Up and Down go to the current menu's arrow handlers with a step of 1 and are marked as
        /// handled, so a focused text box does not also act on them. Before FormLoaded the method
        /// returns false without calling the base, so no command key is processed during loading.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!FormLoaded)
                return false;

            if ((keyData & Keys.KeyCode) == Keys.Up)
            {
                this.CurrentMenu.UpArrFunction(1);
                return true;
            }
            if ((keyData & Keys.KeyCode) == Keys.Down)
            {
                this.CurrentMenu.DownArrFunction(1);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Function-key shortcuts are tried first, and only keys ManageKeyShortcut does not report
        /// as handled reach the base dialog-key handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (!FormLoaded)
                return false;

            bool processed = ManageKeyShortcut(keyData);
            if (processed)
                return processed;

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Function-key dispatcher shared with the form's input path. F2 and F3 open the frequency
        /// menu and trigger its button 1 or 2, and F4 opens the power menu and triggers button 2.
        /// Handled keys return true. F1 loads the mode menu but leaves processed false, so
        /// ProcessDialogKey still hands it to the base.
        /// </summary>
        public bool ManageKeyShortcut(Keys keyData)
        {
            bool processed = false;

			switch (keyData)
			{
				case Keys.F1:
					this.LoadMenuMode1(0);
					break;
				case Keys.F2:
                    this.LoadMenuFreq(1);
                    this.CurrentMenu.Btn1Function(1);
                    processed = true;
					break;
				case Keys.F3:
					this.LoadMenuFreq(1);
                    this.CurrentMenu.Btn2Function(1);
                    processed = true;
					break;
				case Keys.F4:
					this.LoadMenuPower(1);
                    this.CurrentMenu.Btn2Function(1);
                    processed = true;
					break;
				case Keys.F5:
                    this.LoadMenuTrace(0);
                    processed = true;
					break;
				case Keys.F6:
					this.LoadMenuUtility(0);
                    processed = true;
					break;
				case Keys.F7:
					this.LoadMenuSetup(0);
                    processed = true;
					break;
				case Keys.F8:
					this.LoadMenuNormalMarker_1();
                    processed = true;
					break;
                case Keys.F11:
                    this.ManageAssistant();
                    processed = true;
					break;
                // F12 asks the sensor thread to close the serial state machine and waits 500 ms so
                // it can run that state. It then closes the form, which leads to
                // Form1_FormClosing.
                case Keys.F12:
                    PMThreadCurrentStatus = PMThreadStatus.CloseSerialSM;
                    Thread.Sleep(500);
                    SoftClose();
                    processed = true;
                    break;
			}

            return processed;
        }

        /// <summary>
        /// FlagCloseSoftware is raised before Close, so it is already set while the FormClosing
        /// handlers run.
        /// </summary>
        private void SoftClose()
        {
            this.FlagCloseSoftware = true;
            this.Close();
        }

        void Form1_Load(object sender, EventArgs e)
        {
            // Startup waits one timer1 interval before touching the battery device and enabling
            // timer1.
            Thread.Sleep(timer1.Interval);
            // The battery handle is opened at most once. IsBatteryDevHandleOpened is set only when
            // GetIdDeviceForBattery returns 1 and OpenBattery(0) returns 1.
            if (IsBatteryDevHandleOpened == false)
            {
                IdBattery = GetIdDeviceForBattery();
                if ((IdBattery == 1) && (OpenBattery(0) == 1))
                    IsBatteryDevHandleOpened = true;
            }
            timer1.Enabled = true;

            LoadForm = new LoadingForm();
            LoadForm.Show();

            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Init performance Monitor", DeviceInfoHw.Company);

            InitProcessCounter();

            ServiceMode = LoadServiceStatus();
            DebugBatteryMode = LoadBatteryDebugStatus();

            if (DebugBatteryMode == true)
            {
                DateTime RTC = DateTime.Now;

                // The log path is fixed on first use and reused on later loads. The name is
                // BatteryLog_ followed by the year and by two-digit month, day, hour, minute and
                // second, joined with underscores. It sits in the Personal folder under
                // company\product\Saves.
                if (LogDebugBatFile == null)
                {
                    logBatStopWatch = new Stopwatch();
                    logBatStopWatch.Start();

                    string CSVnLogFile = string.Format("BatteryLog_{0}_{1}_{2}_{3}_{4}_{5}.csv", RTC.Year.ToString(), RTC.Month.ToString("00"), RTC.Day.ToString("00"), RTC.Hour.ToString("00"), RTC.Minute.ToString("00"), RTC.Second.ToString("00"));
                    LogDebugBatFile = string.Format("{0}\\{1}\\{2}\\Saves\\{3}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct, CSVnLogFile);
                }

                // Opens the log in append mode and writes a start line, then a CSV header:
                // "DateTime," followed by every plotterPM.info2 label, each with a trailing comma.
                // StreamWriter throws if the Saves folder does not exist.
                using (TextWriter tw = new StreamWriter(LogDebugBatFile, true))
                {
                    tw.WriteLine(RTC.ToShortTimeString() + " " + RTC.ToShortDateString() + " Start BATTERY Log..." + Environment.NewLine);
                    string vHeadCsv = "DateTime,";
                    for (int imt = 0; imt < plotterPM.info2.Length; imt++)
                        vHeadCsv += plotterPM.info2[imt] + ",";
                    vHeadCsv += Environment.NewLine;
                    tw.WriteLine(vHeadCsv);
                }
            }


            LoadPresetUSB_PM();

            // Defaults are set before SwSettingsLoad so the loaded settings can replace them.
            // Trace ON and dBm units are the fallback values.
            this.Location = new Point(0, 0);
            TraceStateVector = TraceState.ON;
            TracePwrUnitsVector = TracePwrUnits.dBm;
            CreateMarkers();
            SetScaleDefaultParameter();


            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "LoadSettings", DeviceInfoHw.Company);
            // Order matters here. Settings load first, then SwSettingsCheck bounds them before
            // ChkActiveMkFreq, the frequency menu and InitPlot use them.
            CheckSettingsDirectory();
            SwSettingsLoad(SettingFilePath, true);
            SwSettingsCheck();
            ChkActiveMkFreq();
            LoadMenuFreq(1);
            SwSettingsAdjust();
            InitPlot();
            plotterPM.RedrawGrid();

            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Start UI Management", DeviceInfoHw.Company);
            if (LoadUseKnobStatus() == true)
            {
                int retVal;
                // OpenKnobConnection returns 0 on success. Any other code is shown to the user.
                retVal = PNA4500EncoderInterface.PNA4500EncoderInterfaceClass.OpenKnobConnection();
                KnobConnected = (retVal == 0) ? true : false;

                // Without the knob the form is closed when the knob is required, and loading ends.
                if (!KnobConnected)
                {
                    MessageBox.Show("VNA_KnobOpenConnection() returns " + retVal.ToString(), "Keyboard error");
                    Close();
                    LoadForm.Close();
                    return;
                }
                else
                {
                    StartKnobThread();
                }
            }
            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Configuring Hardware", DeviceInfoHw.Company);
            UseHW = LoadUseHwStatus();
            if (UseHW == true)
            {
                // The hardware parameters must be accepted before StartHwManagemt is called. A
                // non-zero return closes through SoftClose and ends loading.
                int ret = CmdSetParamsBeforeStart((uint)MeasurementConfig, (int)HwFpgaConfig, 0);
                if (ret != 0)
                {
                    MessageBox.Show("CmdSetParamsBeforeStart() failed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SoftClose();
                    LoadForm.Close();
                    return;
                }

                // Only a return of 0 sets OkStartVna. Any other code lets loading continue with
                // the flag unchanged.
                int valueRet = PNA4500DllInterface.PNA4500DllInterfaceClass.StartHwManagemt();
                string HwMsg = "DTF StartHwManagemt ";
                string str;
                str = DeviceInfoHw.DecodingDeviceInfoHwError(valueRet);
                HwMsg += str;
                if (valueRet == 0)
                    OkStartVna = true;

            }


            // The sensor thread starts only after the hardware setup. The plotter then gets the
            // form's markers.
            StartPMThread();
            plotterPM.markers = this.markers;
            AssignTraceMkXlabel("MHz");
            // The Y label and marker format follow the active unit: dBm and dB use LOG_MAG, while
            // mW and W use PHASE.
            if (TracePwrUnitsVector == TracePwrUnits.dBm)
            {
                AssignTraceMkYlabel("dBm", Marker.FormatTypeEnum.LOG_MAG);
            }
            if (TracePwrUnitsVector == TracePwrUnits.dB)
            {
                AssignTraceMkYlabel("dB", Marker.FormatTypeEnum.LOG_MAG);
            }
            if (TracePwrUnitsVector == TracePwrUnits.mWatt)
            {
                AssignTraceMkYlabel("mW", Marker.FormatTypeEnum.PHASE);
            }
            if (TracePwrUnitsVector == TracePwrUnits.Watt)
            {
                AssignTraceMkYlabel("W", Marker.FormatTypeEnum.PHASE);
            }

            
            // Clears the loading text, closes the splash and waits 2 s before activating the form.
            // FormLoaded is set last, so the key handlers stay inactive until all of the steps
            // above have run.
            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "", DeviceInfoHw.Company);
            LoadForm.Close();
            Thread.Sleep(2000);
            Activate();
            FormLoaded = true;
        }

        /// <summary>
        /// Each button stores its number in SelectedButton, then calls the current menu's handler
        /// of the same number with that number.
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

        /// <summary>
        /// With Ctrl held, key codes 112..119 are F1..F8 and repeat ManageKeyShortcut's menu
        /// actions. G, M, K and H call EnterFunction with 1000, 1, Scale_mW_Min and 1e-6
        /// respectively.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                switch (e.KeyValue)
                {
                    case 'I':
                    break;
                    case 'J':
                    break;
                    case 'L':
                    break;
                    case 112:// F1
                    this.LoadMenuMode1(0);
                    break;
                    case 113:// F2
                    this.LoadMenuFreq(1);
                    this.CurrentMenu.Btn1Function(1);
                    break;
                    case 114:// F3
                    this.LoadMenuFreq(1);
                    this.CurrentMenu.Btn2Function(1);
                    break;
                    case 115:// F4
                    this.LoadMenuPower(1);
                    this.CurrentMenu.Btn2Function(1);
                    break;
                    case 116:// F5
                    this.LoadMenuTrace(0);
                    break;
                    case 117:// F6
                    this.LoadMenuUtility(0);
                    break;
                    case 118:// F7
                    this.LoadMenuSetup(0);
                    break;
                    case 119:// F8
                    this.LoadMenuNormalMarker_1();
                    break;
                    case 'G':
                    // After EnterFunction, if txtParamEdit holds text, it takes focus with that
                    // text selected, so the next keystrokes replace it.
                    this.CurrentMenu.EnterFunction(1000);
                    if (this.txtParamEdit.Text != "")
                    {
                        this.ActiveControl = this.txtParamEdit;
                        this.txtParamEdit.SelectAll();
                    }
                    break;
                    case 'M':
                    this.CurrentMenu.EnterFunction(1);
                    if (this.txtParamEdit.Text != "")
                    {
                        this.ActiveControl = this.txtParamEdit;
                        this.txtParamEdit.SelectAll();
                    }
                    break;
                    case 'K':
                    this.CurrentMenu.EnterFunction(Scale_mW_Min);
                    if (this.txtParamEdit.Text != "")
                    {
                        this.ActiveControl = this.txtParamEdit;
                        this.txtParamEdit.SelectAll();
                    }
                    break;
                    case 'H':
                    this.CurrentMenu.EnterFunction(1e-6);
                    if (this.txtParamEdit.Text != "")
                    {
                        this.ActiveControl = this.txtParamEdit;
                        this.txtParamEdit.SelectAll();
                    }
                    break;
                }
            }
            else
            {
                switch (e.KeyValue)
                {
                    // Key code 13 is Enter, which calls EnterFunction(1), the same as Ctrl+M.
                    case 13:
                    CurrentMenu.EnterFunction(1);
                    if (this.txtParamEdit.Text != "")
                    {
                        this.ActiveControl = this.txtParamEdit;
                        this.txtParamEdit.SelectAll();
                    }
                    break;
                    case 33:
                       
                        break;
                    case 34:
                       
                        break;
                    case 35:
                      
                        break;
                    case 36:
                    
                        break;
                    case 37:
                     
                        break;
                    case 38:
                       
                        break;
                    case 39:
                    
                        break;
                    case 40:
                     
                        break;
                    case 46:
                       
                        break;
                }
            }
        }

        /// <summary>
        /// ExecuteClose makes the shutdown body run only once, even if closing is raised again.
        /// After a 300 ms wait, hardware management stops and both timers are disabled. When
        /// shutdownPC is set, the waits for timer1 and the knob are skipped.
        /// </summary>
        void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (!ExecuteClose)
                {
                    ExecuteClose = true;
                    // The sensor thread closes the sensor, saves the settings and ends, as on F12.
                    PMThreadCurrentStatus = PMThreadStatus.CloseSerialSM;

                    Thread.Sleep(300);
                    PNA4500DllInterface.PNA4500DllInterfaceClass.StopHwManagemt();
                    timer1.Enabled = false;
                    timer2.Enabled = false;
                    if (shutdownPC == false)
                        Thread.Sleep(timer1.Interval);

                    // Puts back the culture saved by SetEnUsCulture before teardown continues.
                    this.ResetEnUsCulture();
                    if (KnobConnected)
                    {
                        // The knob thread is stopped before its connection is closed.
                        StopKnobThread();

                        PNA4500EncoderInterface.PNA4500EncoderInterfaceClass.CloseKnobConnection();
                        if (shutdownPC == false)
                            Thread.Sleep(CONSTTimeout);
                    }
                }
            }
            catch (SystemException Ex)
            {
                string mess = Ex.Message;
            }
        }

        /// <summary>
        /// RiposizionaMK runs before SwSettingsSave, so the saved MK strings reflect the
        /// repositioned markers. Only then is the sensor thread stopped.
        /// </summary>
        private void CloseUPM()
        {
            RiposizionaMK();
            SwSettingsSave(SettingFilePath);
            StopPMThread();
        }

        /// <summary>
        /// Saves the current culture only when it has not already been switched. The IsEnUsCulture
        /// flag stops a second call from overwriting the saved culture with en-US. Only the calling
        /// thread is affected; under en-US, "1.5" parses as 1.5.
        /// </summary>
        private void SetEnUsCulture()
        {
            if (IsEnUsCulture == false)
            {
                curr_Culture = Thread.CurrentThread.CurrentCulture;
                curr_UICulture = Thread.CurrentThread.CurrentUICulture;
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
                IsEnUsCulture = true;
            }

        }

        private void ResetEnUsCulture()
        {
            if (IsEnUsCulture == true)
            {
                Thread.CurrentThread.CurrentCulture = curr_Culture;
                Thread.CurrentThread.CurrentUICulture = curr_UICulture;
                IsEnUsCulture = false;
            }
        }

        /// <summary>
        /// Minimizing restores the saved culture, and any other resize switches back to en-US.
        /// </summary>
        void Form1_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                ResetEnUsCulture();
            }
            else
            {
                SetEnUsCulture();
            }
        }

        /// <summary>
        /// Milliseconds per plotted point equal NSample_Continue / Freq_Sampling_Continue * 1000,
        /// and the 1.0 forces floating division. For example, 1000 Hz with 10 samples gives 10 ms,
        /// so 501 points span 500 * 10 = 5000 ms.
        /// </summary>
        private void CalculatePeriodSampling()
        {
            Period_Continue = (double)(1.0 / Freq_Sampling_Continue * NSample_Continue) * 1000;
            plotterPM.msPointPeriod = Period_Continue;
            int TimePeriodGraph = (int)((PlotPointN - 1) * Period_Continue);
            CalcPeriod(TimePeriodGraph);
        }

        /// <summary>
        /// Formats the span of the graph. Spans under 2000 ms show as whole milliseconds, and spans
        /// under 60000 ms as seconds with one decimal (5000 gives "5.0s"). Longer spans show
        /// minutes and seconds: 90000 gives p2 = 1 and p3 = 30, so "1.0min 30s".
        /// </summary>
        private void CalcPeriod(int PeriodGraph)
        {
            double TimePerGraph_s = (double)((double)PeriodGraph / 1000.0);
            int p2 = (int)(TimePerGraph_s / 60);
            int p3 = (int)TimePerGraph_s - p2 * 60;
            if (PeriodGraph < 2000)
                plotterPM.stopFreqString = PeriodGraph.ToString() + "ms";
            else if (PeriodGraph < 60000)
                plotterPM.stopFreqString = TimePerGraph_s.ToString("#.0") + "s";
            else
                plotterPM.stopFreqString = p2.ToString("#.0") + "min " + p3.ToString() + "s";

            // Time per division is Period_Continue * (PlotPointN - 1) / NbufferGr. For example, 10
            // ms, 501 points and NbufferGr 10 give "500ms/div".
            double PointDiv = Period_Continue * ((double)(PlotPointN - 1) / (double)NbufferGr);
            plotterPM.PointDivString = PointDiv.ToString() + "ms/div";
        }

        /// <summary>
        /// Holding Shift arms zoom only when zoom is enabled, ModeWork is 1 or 2 and the thread
        /// status is AnalyzeTrig. Any key release disarms it in plotterPM_KeyUp.
        /// </summary>
        private void plotterPM_KeyDown(object sender, KeyEventArgs e)
        {
            if (plotterPM.ZoomEnabled)
            {
                if (ModeWork == 2 || ModeWork == 1)
                {
                    if (PMThreadCurrentStatus == PMThreadStatus.AnalyzeTrig)
                    {
                        ZoomEnable = e.Shift;
                    }
                }
            }
        }

        private void plotterPM_KeyUp(object sender, KeyEventArgs e)
        {
            ZoomEnable = false;
        }

        /// <summary>
        /// The left button starts a zoom rectangle when zoom is armed, or else records where a drag
        /// begins. The right button restores the unzoomed view.
        /// </summary>
        private void plotterPM_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (ZoomEnable)
                {
                    plotterPM.DrawZoomRect = true;
                    plotterPM.StartZoomPoint = e.Location;
                }
                else if (MoveGrEnable)
                {
                    startMoveGR = e.Location;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                ResetZoom();
            }
        }

        /// <summary>
        /// Rebuilds the plot and, in mode 1 or 2 while analysing a trigger, reloads Ydata from the
        /// trigger plot buffer. StartPoint returns to 0, so a later drag starts from the unshifted
        /// window.
        /// </summary>
        private void ResetZoom()
        {
            /* Ripristino vecchio Numero di punti sul grafico*/
            RiposizionaMK();
            ReinitPlot();
            InitPlotCb();
            int Nbuffer = 0;
            // In mode 2 this picks the other of the two buffers (indexMEMtrigbuff 0 gives 1, and 1
            // gives 0). Other modes use buffer 0.
            if (ModeWork == 2)
                Nbuffer = (indexMEMtrigbuff + 1) % 2;
            
            if (ModeWork == 2 || ModeWork == 1)
            {
                if (PMThreadCurrentStatus == PMThreadStatus.AnalyzeTrig)
                {
                    for (int i = 0; i < PlotPointN; i++)
                        plotterPM.Ydata[i] = TrigPlotBuffer[Nbuffer][i];
                }
            }
            RefreshPlotCb();
            StartPoint = 0;
        }

        private void plotterPM_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (ZoomEnable && plotterPM.DrawZoomRect) //è stato definito il range di puti da zoomare
                {
                    // Refreshes before DrawZoomRect is cleared and the end point is stored.
                    // CalculateNewGraphZoom then applies the zoom, and a return of 1 is reported
                    // as the zoom limit.
                    plotterPM.Refresh();
                    ZoomEnable = false;
                    plotterPM.DrawZoomRect = false;
                    plotterPM.StopZoomPoint = e.Location;
                    if (CalculateNewGraphZoom() == 1)
                    {
                        MessageBox.Show("Zoom limit reached!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if (MoveGrEnable)
                {
                    stopMoveGR = e.Location;
                    // Converts the drag length in pixels to plot points: PlotPointN * pixels /
                    // plot width. For example, 100 px on a 400 px plot with 500 points gives 125.
                    // A left-to-right drag negates it, moving the window back 125 samples.
                    double pixel = Math.Abs(startMoveGR.X - stopMoveGR.X);
                    double pixel_graph = plotterPM.bound_right - plotterPM.BorderLeft;
                    int PointToMove = (int)(PlotPointN * pixel / pixel_graph);

                    if (startMoveGR.X < stopMoveGR.X)
                        PointToMove = -PointToMove;

                    MoveGraph(PointToMove);
                }
            }
        }

        /// <summary>
        /// Shifts StartPoint and rebuilds Ydata from the trigger memory buffer around the trigger
        /// event. If the shifted window would run past the trigger index, the shift is taken back
        /// and the window is rebuilt.
        /// </summary>
        private void MoveGraph(int PointToMove)
        {
            try
            {
                {
                    if (PointToMove != 0)
                    {
                        this.StartPoint += PointToMove;
                        while (true)
                        {
                            InitPlotCb();
                            int idx, Nbuffer = 0;
                            if (ModeWork == 2)
                                Nbuffer = (indexMEMtrigbuff + 1) % 2;
                            int Trig_index = this.TrigPnt_event[Nbuffer];
                            double value;
                            bool noMakeMove = true;
                            // When the trigger index is not beyond PlotPointN, the stored plot
                            // buffer is copied unshifted.
                            if (Trig_index > PlotPointN)
                            {
                                for (int i = 0; i < PlotPointN; i++)
                                {
                                    // Worked example: with Trig_index 3000, NPOINT 2000 and
                                    // PlotPointN 500, the base is 3000 - 750 - 500 = 1750, so
                                    // StartPoint 0 shows samples 1750..2249. In the non-negative
                                    // branch, any StartPoint above 751 pushes the last idx past
                                    // 3000 and the move is rejected.
                                    idx = (Trig_index) - ((NPOINT - PlotPointN) / 2) - PlotPointN + StartPoint + i;
                                    if (StartPoint < 0)
                                    {
                                        if (idx > 0 || idx > TrigMEMbuffer[Nbuffer].Length)
                                        {
                                            value = TrigMEMbuffer[Nbuffer][idx];
                                            // Samples are converted with ConvertTomW or ConvertToW
                                            // for mW and W units, and used as stored for dBm and
                                            // dB.
                                            if (TracePwrUnitsVector == TracePwrUnits.mWatt)
                                                value = ConvertTomW(TrigMEMbuffer[Nbuffer][idx]);
                                            else if (TracePwrUnitsVector == TracePwrUnits.Watt)
                                                value = ConvertToW(TrigMEMbuffer[Nbuffer][idx]);
                                            this.plotterPM.Ydata[i] = value;
                                        }
                                        else if (idx < 0)
                                        {
                                            // A negative index wraps from the end of the buffer.
                                            // If the wrapped index falls below Trig_index, the
                                            // move is rejected.
                                            idx = TrigMEMbuffer[Nbuffer].Length - 1 + idx;
                                            if (idx < Trig_index)
                                            {
                                                noMakeMove = false;
                                                break;
                                            }
                                            value = TrigMEMbuffer[Nbuffer][idx];
                                            if (TracePwrUnitsVector == TracePwrUnits.mWatt)
                                                value = ConvertTomW(TrigMEMbuffer[Nbuffer][idx]);
                                            else if (TracePwrUnitsVector == TracePwrUnits.Watt)
                                                value = ConvertToW(TrigMEMbuffer[Nbuffer][idx]);
                                            this.plotterPM.Ydata[i] = value;
                                        }
                                    }
                                    else
                                    {
                                        if (idx > (Trig_index))
                                        {
                                            noMakeMove = false;
                                            break;
                                        }
                                        if (idx >= 0)
                                        {
                                            value = TrigMEMbuffer[Nbuffer][idx];
                                            if (TracePwrUnitsVector == TracePwrUnits.mWatt)
                                                value = ConvertTomW(TrigMEMbuffer[Nbuffer][idx]);
                                            else if (TracePwrUnitsVector == TracePwrUnits.Watt)
                                                value = ConvertToW(TrigMEMbuffer[Nbuffer][idx]);
                                            this.plotterPM.Ydata[i] = value;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i < PlotPointN; i++)
                                    plotterPM.Ydata[i] = TrigPlotBuffer[Nbuffer][i];
                            }
                            // A pass that finishes without a rejection keeps the new StartPoint.
                            // Otherwise StartPoint steps back by PointToMove and the loop rebuilds
                            // the window.
                            if (noMakeMove)
                                break;
                            else
                                this.StartPoint -= PointToMove;
                        }
                        // Markers are placed on the rebuilt data before the plot is redrawn.
                        SetMksInMainLoop();
                        RefreshPlotCb();
                    }
                }
            }
            catch (SystemException Ex)
            {
                string MESS = Ex.Message ;
            }
        }


    }
}
