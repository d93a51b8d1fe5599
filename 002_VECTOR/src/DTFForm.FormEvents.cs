/*
 * Drives the DTF instrument window's life cycle and input. Form loading brings up battery
 * monitoring, the optional knob, the measurement hardware and the saved settings, then starts the
 * VNA thread; form closing saves settings and shuts those parts down. Settings loaded from disk
 * pass through SwSettingsCheck, which clamps values and then resets the trace layout, and then
 * through SwSettingsAdjust, which makes sure the selected trace is on. Markers and reference
 * curves become semicolon-separated strings for storage and are parsed back, and the cable
 * dielectric list comes from an XML file that is rewritten with one default cable when it cannot
 * be read. Key presses, on-screen buttons and marker menu buttons go to the delegates of
 * CurrentMenu, and a timer polls the battery and closes the application when the battery reader
 * asks for a shutdown.
 */
using PNA4500DllInterface;
using PNA4500EncoderInterface;
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;
using System.Numerics;
using System.Data.SqlClient;

namespace VECTOR
{
    public partial class DTFForm : Form, IRemoteCmd
    {
        #region Sw controls
        /// <summary>
        /// Clamps settings loaded from file into valid ranges, then resets the four traces to one
        /// fixed layout with default scale values. Form1_Load calls it right after SwSettingsLoad
        /// and before SwSettingsAdjust, which relies on TraceSelected being 1 to 4.
        /// </summary>
        private void SwSettingsCheck()
        {
            // Only traces 1 to 4 exist. TraceSelected is one-based and is used as TraceSelected -
            // 1 to index the four-element trace vectors.
            if (TraceSelected <= 0 || TraceSelected > 4)
                TraceSelected = 1;

            // Start and stop frequencies must lie between MinFreq and 3000. An out-of-range start
            // falls back to 1 and an out-of-range stop to StopFrequencyDefault.
            if (StartFrequency.UiVal < MinFreq || StartFrequency.UiVal > 3000)
                StartFrequency.UiVal = 1;

            if (StopFrequency.UiVal < MinFreq || StopFrequency.UiVal > 3000)
                StopFrequency.UiVal = StopFrequencyDefault;

            // An empty or inverted span, for example start 500 and stop 500, resets both ends so
            // that start is below stop for the adjustments that follow.
            if (StartFrequency.UiVal >= StopFrequency.UiVal)
            {
                StartFrequency.UiVal = 1;
                StopFrequency.UiVal = StopFrequencyDefault;
            }

            // Each of the four traces is validated on its own; see CheckTraces.
            CheckTraces(0);
            CheckTraces(1);
            CheckTraces(2);
            CheckTraces(3);

            // BwFilterIdx indexes FilterBwPreset, so it must stay inside that array. SweepPointN
            // must be at least 11 and at most SweepPointNMax.
            if (BwFilterIdx.UiVal < 0 || BwFilterIdx.UiVal >= FilterBwPreset.Length)
                BwFilterIdx.UiVal = 0;
            if (SweepPointN.UiVal < 11 || SweepPointN.UiVal > SweepPointNMax)
                SweepPointN.UiVal = SweepPointNDefault;

            // DTF_AdjustFrequencies runs both before and after the range and window checks, so the
            // frequencies follow the dielectric first and then any changes those checks made.
            CheckDielectric();
            DTF_AdjustFrequencies();
            CheckRange();
            CheckWindow();
            DTF_AdjustFrequencies();
            // From here the trace layout is overwritten whatever was loaded: trace 1 on and the
            // rest off, all measuring S11 in LogMag and showing data.
            TraceSelected = 1;
            TraceStateVector[0] = TraceState.ON;
            TraceStateVector[1] = TraceState.OFF;
            TraceStateVector[2] = TraceState.OFF;
            TraceStateVector[3] = TraceState.OFF;
            TraceMeasVector[0] = TraceMeas.S11;
            TraceMeasVector[1] = TraceMeas.S11;
            TraceMeasVector[2] = TraceMeas.S11;
            TraceMeasVector[3] = TraceMeas.S11;
            TraceFormatVector[0] = TraceFormat.LogMag;
            TraceFormatVector[1] = TraceFormat.LogMag;
            TraceFormatVector[2] = TraceFormat.LogMag;
            TraceFormatVector[3] = TraceFormat.LogMag;
            TraceDisplayModeVector[0] = TraceDisplayMode.Data;
            TraceDisplayModeVector[1] = TraceDisplayMode.Data;
            TraceDisplayModeVector[2] = TraceDisplayMode.Data;
            TraceDisplayModeVector[3] = TraceDisplayMode.Data;
            // Scale, points per division, reference level and reference position are set to
            // defaults for every trace, replacing the values CheckTraces clamped above.
            SetScaleDefaultParameter();
            SetPointPerDivDefaultValue(0);
            SetPointPerDivDefaultValue(1);
            SetPointPerDivDefaultValue(2);
            SetPointPerDivDefaultValue(3);
            SetRefLevelDefaultValue(0);
            SetRefLevelDefaultValue(1);
            SetRefLevelDefaultValue(2);
            SetRefLevelDefaultValue(3);
            SetRefPositionDefaultValue(0);
            SetRefPositionDefaultValue(1);
            SetRefPositionDefaultValue(2);
            SetRefPositionDefaultValue(3);
        }

        /// <summary>
        /// Repairs one trace's settings: undefined enum values, unsupported formats, and scale
        /// values outside the limits of the trace's format. Indexes outside 0 to 3 are ignored.
        /// </summary>
        private void CheckTraces(int i)
        {
            if (i < 0 || i >= 4)
                return;
            // a, from GetTraceMeasId on the trace's format, selects the first index into RefLevel,
            // RefPosition and PointPerDivIdx; the trace index i is the second.
            int a = GetTraceMeasId(TraceFormatVector[i]);

            // Enum.IsDefined catches integers cast into the enum from stored settings that name no
            // member; an undefined state becomes OFF.
            if (!Enum.IsDefined(typeof(TraceState), TraceStateVector[i]))
                TraceStateVector[i] = TraceState.OFF;

            if (!Enum.IsDefined(typeof(TraceMeas), TraceMeasVector[i]))
                TraceMeasVector[i] = TraceMeas.Unassigned;
            if (!Enum.IsDefined(typeof(TraceFormat), TraceFormatVector[i]))
                TraceFormatVector[i] = TraceFormat.Unassigned;

            // Unassigned, whether stored or set just above, is turned into the usable defaults S11
            // and LogMag.
            if (TraceMeasVector[i] == TraceMeas.Unassigned)
                TraceMeasVector[i] = TraceMeas.S11;
            if (TraceFormatVector[i] == TraceFormat.Unassigned)
                TraceFormatVector[i] = TraceFormat.LogMag;

            // Only LogMag, Phase, Smith and SWR are accepted here; any other format falls back to
            // LogMag.
            if (TraceFormatVector[i] != TraceFormat.LogMag && TraceFormatVector[i] != TraceFormat.Phase && TraceFormatVector[i] != TraceFormat.Smith && TraceFormatVector[i] != TraceFormat.SWR)
                TraceFormatVector[i] = TraceFormat.LogMag;

            // Reference level limits depend on the format: LogMag from RefLevelDbMin to 100, Phase
            // from RefLevelDegMin to RefLevelDegMax, SWR from 0 to RefLevelSwrMax. A value outside
            // its range resets to 0, and Smith has no reference level check.
            if (TraceFormatVector[i] == TraceFormat.LogMag)
                if (RefLevel[a, i].UiVal < RefLevelDbMin || RefLevel[a, i].UiVal > 100)
                    RefLevel[a, i].UiVal = 0;

            if (TraceFormatVector[i] == TraceFormat.Phase)
                if (RefLevel[a, i].UiVal < RefLevelDegMin || RefLevel[a, i].UiVal > RefLevelDegMax)
                    RefLevel[a, i].UiVal = 0;

            if (TraceFormatVector[i] == TraceFormat.SWR)
                if (RefLevel[a, i].UiVal < 0 || RefLevel[a, i].UiVal > RefLevelSwrMax)
                    RefLevel[a, i].UiVal = 0;



            // The reference position must lie from 0 to 10; anything else goes to 10.
            if (RefPosition[a, i].UiVal < 0 || RefPosition[a, i].UiVal > 10)
                RefPosition[a, i].UiVal = 10;

            // PointPerDivIdx is an index into the format's scale table. An out-of-range index
            // picks the table's last entry, for example 7 when PointPerDiv_LogMag has 8 entries.
            if (TraceFormatVector[i] == TraceFormat.LogMag)
                if (PointPerDivIdx[a, i].UiVal < 0 || PointPerDivIdx[a, i].UiVal > PointPerDiv_LogMag.Length - 1)
                    PointPerDivIdx[a, i].UiVal = PointPerDiv_LogMag.Length - 1;

            if (TraceFormatVector[i] == TraceFormat.Phase)
                if (PointPerDivIdx[a, i].UiVal < 0 || PointPerDivIdx[a, i].UiVal > PointPerDiv_Phase.Length - 1)
                    PointPerDivIdx[a, i].UiVal = PointPerDiv_Phase.Length - 1;

            if (TraceFormatVector[i] == TraceFormat.SWR)
                if (PointPerDivIdx[a, i].UiVal < 0 || PointPerDivIdx[a, i].UiVal > PointPerDiv_SWR.Length - 1)
                    PointPerDivIdx[a, i].UiVal = PointPerDiv_SWR.Length - 1;


        }

        /// <summary>
        /// Makes sure the selected trace is on. Requires TraceSelected between 1 and 4, which
        /// SwSettingsCheck ensures.
        /// </summary>
        private void SwSettingsAdjust()
        {
            if (TraceStateVector[TraceSelected - 1] == TraceState.OFF)
            {
                // Picks the lowest-numbered trace that is not OFF. For example, with trace 1 off
                // and traces 3 and 4 on, TraceSelected becomes 3.
                TraceSelected = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (TraceStateVector[i] != TraceState.OFF)
                    {
                        TraceSelected = i + 1;
                        break;
                    }
                }
                // When every trace is off, trace 1 is chosen and the trace menu is loaded. The
                // line after this block then turns the chosen trace on, so at least one trace is
                // on when the method returns.
                if (TraceSelected == 0)
                {
                    TraceSelected = 1;
                    LoadMenuTrace(0);
                }
                TraceStateVector[TraceSelected - 1] = TraceState.ON;
            }
        }
        #endregion

        #region Markers
        /// <summary>
        /// Serializes one marker as six semicolon-separated fields: Enabled, Selected, FormatType,
        /// abscissa, abscissa unit and ordinate unit, in the order LoadMkStatusFromString reads
        /// them back.
        /// </summary>
        private string GenerateMkStatusString(int TraceIdx, int MkIdx)
        {
            string r = "";
            Marker p = markers[TraceIdx, MkIdx];
            // The abscissa is scaled by freqDivisor and converted with Convert.ToUInt32, which
            // rounds to the nearest integer and throws OverflowException for negative results or
            // results above uint.MaxValue.
            uint MkVal = Convert.ToUInt32(p.AbscissaValue * freqDivisor);
            r = p.Enabled.ToString() + ";" + p.Selected.ToString() + ";" + p.FormatType + ";" + MkVal + ";" + p.AbscissaUnit + ";" + p.OrdinateUnit;
            return r;
        }

        /// <summary>
        /// Restores a marker from a string made by GenerateMkStatusString. A string with fewer than
        /// six fields, or a field that does not parse, throws, and nothing is caught here.
        /// </summary>
        private void LoadMkStatusFromString(string MkStatusStr, int TraceIdx, int MkIdx)
        {
            Marker p = markers[TraceIdx, MkIdx];
            string[] sMks = MkStatusStr.Split(new char[] { ';' });
            p.Enabled = Convert.ToBoolean(sMks[0]);
            p.Selected = Convert.ToBoolean(sMks[1]);
            // The format name is parsed ignoring case, so LOG_MAG and log_mag both match.
            p.FormatType = (Marker.FormatTypeEnum)Enum.Parse(typeof(Marker.FormatTypeEnum), sMks[2], true);
            // The stored integer is multiplied by MinimumSpan to get the abscissa value back.
            p.AbscissaValue = Convert.ToDouble(sMks[3]) * MinimumSpan;
            p.AbscissaUnit = sMks[4];
            p.OrdinateUnit = sMks[5];
        }
        #endregion

        /// <summary>
        /// Casts without checking, so an integer naming no TraceDisplayMode member passes through
        /// unchanged.
        /// </summary>
        TraceDisplayMode GetTraceDisplayMode(int val)
        {
            TraceDisplayMode r;
            r = (TraceDisplayMode)val;
            return r;
        }

        #region Ref
        /// <summary>
        /// Writes a trace's reference curve as Real;Imag; pairs with a trailing semicolon; for
        /// example, points (0.5, -0.1) and (0.4, 0.2) give 0.5;-0.1;0.4;0.2;. Returns an empty
        /// string when the trace has no reference curve or formatting fails. Numbers use the
        /// current culture's format, as does the parser below.
        /// </summary>
        private string GenerateRefCurveString(int TraceIdx)
        {
            string r = "";
            BasicCplx[] y = plotter1.YrefList[TraceIdx];
            if (plotter1.YrefList[TraceIdx] != null)
            {
                try
                {
                    for (int i = 0; i < y.Length; i++) { r = r + y[i].Real.ToString() + ";"; r = r + y[i].Imag.ToString() + ";"; }
                }
                catch (SystemException se)
                {
                    String errMsg = se.Message;
                    return "";
                }
            }
            return r;
        }

        /// <summary>
        /// Parses the output of GenerateRefCurveString into complex points. Returns null on any
        /// parse error or when a component lies outside -1000 to 1000.
        /// </summary>
        private BasicCplx[] LoadRefCurveFromString(string str)
        {
            bool flagOutOfRange = false;
            BasicCplx[] wy;
            string[] sy = str.Split(new char[] { ';' });
            int si = 0;
            // The trailing semicolon leaves an empty last element, so the number of points is
            // (parts - 1) / 2: 0.5;-0.1;0.4;0.2; splits into 5 parts and gives 2 points. An empty
            // string gives 1 part and an empty array, and an unpaired extra value is dropped.
            int len = (sy.Length - 1) / 2;
            wy = new BasicCplx[len];
            // Each slot gets a zero point before its fields are assigned below.
            for (int i = 0; i < len; i++) wy[i] = new BasicCplx(0, 0);
            try
            {
                for (int k = 0; k < wy.Length; k++)
                {
                    wy[k].Real = Convert.ToDouble(sy[si]); si++;
                    wy[k].Imag = Convert.ToDouble(sy[si]); si++;
                    // One out-of-range component rejects the whole curve, not just that point.
                    if (wy[k].Real < -1000 || wy[k].Real > 1000)
                    {
                        flagOutOfRange = true;
                        break;
                    }
                    if (wy[k].Imag < -1000 || wy[k].Imag > 1000)
                    {
                        flagOutOfRange = true;
                        break;
                    }
                }
            }
            catch (SystemException se)
            {
                String errMsg = se.Message;
                return null;
            }
            if (flagOutOfRange)
            {
                return null;
            }
            return wy;
        }
        #endregion

        #region Dieletric
        /// <summary>
        /// Guards LoadDieletrics against endless recursion when the rewritten default file still
        /// cannot be read.
        /// </summary>
        private bool dieletricReloading = false;

        /// <summary>
        /// Reads the cable list from Dieletric.xml in the device folder. NCABLE gives the count,
        /// and CABLEn and VFn give each cable's name and value for n from 0 to NCABLE - 1.
        /// </summary>
        private void LoadDieletrics()
        {
            string section;
            string FolderPath = DeviceInfoHw.FolderPath;
            String fPath = System.IO.Path.Combine(FolderPath, "Dieletric.xml");
            try
            {
                Xmlconfig d = new Xmlconfig(fPath, false);
                NCable = d.Settings["NCABLE"].intValue;
                CABLENAME = new string[NCable];
                CABLEVAL = new double[NCable];
                for (int i = 0; i < NCable; i++)
                {
                    section = "CABLE" + i.ToString();
                    CABLENAME[i] = d.Settings[section].Value;
                    section = "VF" + i.ToString();
                    CABLEVAL[i] = d.Settings[section].floatValue;
                }
                // The page count is NCable / 3 + 1 in integer division, so 1 cable gives 1 page, 3
                // give 2 and 4 give 2.
                TotPageDieletric = ((int)NCable / 3) + 1;
            }
            catch (System.Exception)
            {
                // On the first failure the default file is written and read once more. If that
                // read also fails, the flag is already set and the error is dropped.
                if (!dieletricReloading)
                {
                    dieletricReloading = true;
                    SaveDieletrics();
                    LoadDieletrics();
                    dieletricReloading = false;
                }
            }
        }
        /// <summary>
        /// Overwrites Dieletric.xml with one default cable, RG-58 with value 0.66. Errors are shown
        /// in a message box rather than thrown, so LoadDieletrics continues either way.
        /// </summary>
        private void SaveDieletrics()
        {
            String FolderPath = DeviceInfoHw.FolderPath;
            String fPath = System.IO.Path.Combine(FolderPath, "Dieletric.xml");
            try
            {
                Xmlconfig d = new Xmlconfig(fPath, true);
                d.Settings["NCABLE"].intValue = 1;
                d.Settings["CABLE0"].Value = "RG-58";
                d.Settings["VF0"].floatValue = 0.66f;
                d.Save(fPath);
            }
            catch (System.Exception ex)
            {
                string s = string.Format("SaveUseHwStatus error:\n{0}", ex.Message);
                MessageBox.Show(s);
            }
        }
        #endregion

        #region Keyboard and knob section
        /// <summary>
        /// Before FormLoaded is set, keys are reported as not handled without reaching the shortcut
        /// table, so shortcuts cannot call menu delegates during loading.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (!FormLoaded)
                return false;
            if (ManageKeyShortcut(keyData))
                return true;
            else
                return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Handles the arrow keys before focused controls see them, so Up and Down step the current
        /// menu's value instead of moving focus. Masking with Keys.KeyCode makes Shift or Ctrl plus
        /// an arrow act the same.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!FormLoaded)
                return false;
            // Return true if the key was processed
            if ((keyData & Keys.KeyCode) == Keys.Up)
            {
                CurrentMenu.UpArrFunction.Invoke(1);
                return true;
            }
            if ((keyData & Keys.KeyCode) == Keys.Down)
            {
                CurrentMenu.DownArrFunction.Invoke(1);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Maps function and arrow keys to menu actions and returns true when the key was consumed.
        /// F4 and F7 load a menu and then press one of its buttons, so the button delegate runs
        /// against the menu just loaded.
        /// </summary>
        public bool ManageKeyShortcut(Keys keyData)
        {
            bool r = false;
            switch (keyData)
            {
                case Keys.F1: LoadMenuMode1(0); break;
                case Keys.F2: LoadMenuDtf(0); r = true; break;
                case Keys.F3: LoadMenuDtf(0); r = true; break;
                case Keys.F4: LoadMenuPower(1); CurrentMenu.Btn2Function.Invoke(1); r = true; break;
                case Keys.F5: LoadMenuTrace(0); r = true; break;
                case Keys.F6: LoadMenuUtility(0); r = true; break;
                case Keys.F7: LoadMenuSetup(1); CurrentMenu.Btn1Function.Invoke(1); r = true; break;
                case Keys.F8: LoadMenuNormalMarker_1(); r = true; break;
                case Keys.F11: ManageAssistant(); r = true; break;
                // F12, like SoftClose and the load errors, sets FlagCloseSoftware before closing.
                case Keys.F12: FlagCloseSoftware = true; Close(); r = true; break;
                case Keys.Up: CurrentMenu.UpArrFunction.Invoke(1); r = true; break;
                case Keys.Down: CurrentMenu.DownArrFunction.Invoke(1); r = true; break;
                // Right, F9 and F10 are listed but do nothing and return false, so base handling
                // sees them.
                case Keys.Right: break;
                case Keys.F9: break;
                case Keys.F10: break;
            }
            return r;

        }
        #endregion

        /// <summary>
        /// Brings the instrument up in this order: battery, loading screen and logging, trace
        /// defaults and markers, dielectrics, knob, hardware, settings, menus and plot, then the
        /// VNA thread. FormLoaded is set only at the very end, which enables key handling.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Blocks the UI thread for one timer interval before the battery handle is opened.
            Thread.Sleep(timer1.Interval);
            if (IsBatteryDevHandleOpened == false)
            {
                IdBattery = GetIdDeviceForBattery();
                // The battery handle counts as open only when the device id is 1 and
                // OpenBattery(0) returns 1; otherwise timer1_Tick skips battery reads.
                if ((IdBattery == 1) && (OpenBattery(0) == 1))
                {
                    IsBatteryDevHandleOpened = true;
                }
            }
            timer1.Enabled = true;
            #region Loading form
            LoadForm = new LoadingForm(); LoadForm.Show(); LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Init performance Monitor", DeviceInfoHw.Company); InitProcessCounter();
            this.Location = new Point(0, 0);

            ServiceMode = LoadServiceStatus();

            DebugBatteryMode = LoadBatteryDebugStatus();
            if (DebugBatteryMode)
            {
                //Create Battery Logging
                DateTime dt_now = DateTime.Now;

                // The log path is built once per run, so a later load appends to the same file.
                // The name carries the start time as year, month, day, hour, minute and second,
                // zero-padded, under Documents in the company and product Saves folder.
                if(LogDebugBatFile==null)
                {
                    //Start Stop Watch
                    logBatStopWatch = new Stopwatch();
                    logBatStopWatch.Start();

                    string file_name = "BatteryLog_{0}_{1}_{2}_{3}_{4}_{5}.csv";
                    file_name = string.Format(file_name, dt_now.Year.ToString(), dt_now.Month.ToString("00"), dt_now.Day.ToString("00"), dt_now.Hour.ToString("00"), dt_now.Minute.ToString("00"), dt_now.Second.ToString("00"));
                    LogDebugBatFile = string.Format("{0}\\{1}\\{2}\\Saves\\{3}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct, file_name);
                }

                Directory.CreateDirectory(Path.GetDirectoryName(LogDebugBatFile));
                // Opened in append mode. The header written below has a DateTime column followed
                // by one column per plotter1.info2 entry.
                TextWriter writer = new StreamWriter(LogDebugBatFile, true);
                try
                {
                    writer.WriteLine(dt_now.ToShortTimeString() + " " + dt_now.ToShortDateString() + " Start BATTERY Log..." + System.Environment.NewLine);
                    string str = "DateTime,";
                    for (int j = 0; j < plotter1.info2.Length; j++)
                    {
                        str += plotter1.info2[j] + ",";
                    }
                    str += System.Environment.NewLine;
                    writer.WriteLine(str);
                }
                finally
                {
                    if (writer != null) writer.Dispose();
                }
            }

            // Initial trace layout before settings are loaded; SwSettingsCheck later resets it.
            TraceStateVector[0] = TraceState.ON;
            TraceStateVector[1] = TraceState.OFF;
            TraceStateVector[2] = TraceState.OFF;
            TraceStateVector[3] = TraceState.OFF;
            TraceMeasVector[0] = TraceMeas.S11;
            TraceMeasVector[1] = TraceMeas.S11;
            TraceMeasVector[2] = TraceMeas.S11;
            TraceMeasVector[3] = TraceMeas.S11;
            TraceFormatVector[0] = TraceFormat.LogMag;
            TraceFormatVector[1] = TraceFormat.LogMag;
            TraceFormatVector[2] = TraceFormat.Phase;
            TraceFormatVector[3] = TraceFormat.LogMag;


            // Markers are created before any settings are loaded, and plotter1 is given the same
            // array near the end.
            CreateMarkers();
            SetScaleDefaultParameter();
            TraceSelected = 1;

            LoadDieletrics();


            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Start UI Management", DeviceInfoHw.Company);
            // The knob is opened only when its use is enabled in the stored status; the knob
            // thread is stopped in Form1_FormClosing.
            if (LoadUseKnobStatus())
            {
                int resKnob = PNA4500EncoderInterface.PNA4500EncoderInterfaceClass.OpenKnobConnection();
                KnobConnected = (resKnob == 0);
                // A knob that fails to open is fatal: the form closes and loading ends.
                if (!KnobConnected)
                {
                    MessageBox.Show("VNA_KnobOpenConnection() returns " + resKnob.ToString(), "Keyboard error");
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
            bool VnaThreadStarted = false;
            UseHW = LoadUseHwStatus();
            if (UseHW)
            {
                // This hardware parameter step must succeed before StartHwManagemt. Failure
                // triggers a close and ends loading.
                int resCmdSetParamsBeforeStart =  CmdSetParamsBeforeStart((uint)MeasurementConfig,HwFpgaConfig,0);
                if (resCmdSetParamsBeforeStart != 0)
                {
                    MessageBox.Show("CmdSetParamsBeforeStart() failed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    FlagCloseSoftware = true;
                    Close();
                    LoadForm.Close();
                    return;
                }
                // A nonzero StartHwManagemt result is turned into text by
                // DecodingDeviceInfoHwError for the message box.
                int resStartHwManagemt = PNA4500DllInterfaceClass.StartHwManagemt();
                String ApiErrorCode = "DTF StartHwManagemt " ;
                String ApiErrorText = "";
                ApiErrorText = DeviceInfoHw.DecodingDeviceInfoHwError(resStartHwManagemt);
                ApiErrorCode += ApiErrorText;
                if (resStartHwManagemt == 0)
                {
                    VnaThreadStarted = true;
                }
                else
                {
                    //error message show
                    MessageBox.Show(ApiErrorCode, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // VnaThreadStarted stays false here, so StartVnaThread below is skipped.
                    FlagCloseSoftware = true;
                    Close();
                }
            }
            else
            {
                // Without hardware, VnaThreadStarted is set anyway so the VNA thread still runs.
                VnaThreadStarted = true;
            }

            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "LoadSettings", DeviceInfoHw.Company);
            
            // Settings are loaded from SettingFilePath and clamped by SwSettingsCheck, and only
            // then are active marker frequencies and center/span values derived from them.
            GetMinMeasTime();
            CmdGetOutputPowerParam();   //duplciazione con la funzione InitPlot(true);
            CheckSettingsDirectory();
            SwSettingsLoad(SettingFilePath, true, false);
            SwSettingsCheck();
            ChkActiveMkFreq();
            AdjustCenterSpanFrequencies();

            // The form starts in frequency mode 0 with automatic DTF mode and the DTF menu on
            // screen.
            FreqMode = 0;
            DtfMode = DTFMode.Auto;
            LoadMenuDtf(0);

            SwSettingsAdjust();
            CheckSavesDirectory();
            CheckPresetDirectory();
            // Even zero-based trace indexes go to the plot's left curve slot and odd ones to the
            // right: trace 1 (index 0) is left, trace 2 (index 1) is right.
            int i = TraceSelected - 1;
            if (i % 2 == 0) { plotter1.CurveSelectedLeftIdx = i; }
            else { plotter1.CurveSelectedRightIdx = i; }

            
            // The plot is initialized and its grid drawn before the VNA thread starts.
            InitPlot(true);
            SetPlotGridType();
            plotter1.DisplayCalStatus = true;
            plotter1.DisplayPowerOutpuLevel = true;
            plotter1.RedrawGrid();
            if (VnaThreadStarted)
                StartVnaThread();


            // plotter1 receives a reference to the form's marker array, so marker changes made
            // here show on the plot.
            plotter1.markers = markers;


            // Every trace gets MHz on the marker X axis and a Y unit and marker format that match
            // its trace format; Smith has no unit.
            for (int i2 = 0; i2 < 4; i2++)
            {
                AssignTraceMkXlabel(i2, "MHz");
                if (TraceFormatVector[i2] == TraceFormat.LogMag)
                    AssignTraceMkYlabel(i2, "dB", Marker.FormatTypeEnum.LOG_MAG);
                if (TraceFormatVector[i2] == TraceFormat.Phase)
                    AssignTraceMkYlabel(i2, "°", Marker.FormatTypeEnum.PHASE);
                if (TraceFormatVector[i2] == TraceFormat.SWR)
                    AssignTraceMkYlabel(i2, "SWR", Marker.FormatTypeEnum.SWR);
                if (TraceFormatVector[i2] == TraceFormat.Smith)
                    AssignTraceMkYlabel(i2, "", Marker.FormatTypeEnum.SMITH);
            }

            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "", DeviceInfoHw.Company);
            LoadForm.Close();
            this.Activate();
            // Set last so key handlers stay inactive until everything above has run.
            FormLoaded = true;

            #endregion
        }

        /// <summary>
        /// Used when the battery reader requests a shutdown.
        /// </summary>
        private void SoftClose()
        {
            FlagCloseSoftware = true;
            this.Close();
        }

        #region button handling section
        /// <summary>
        /// Trace buttons set the one-based TraceSelected and let SetTraceControl update the
        /// display.
        /// </summary>
        private void btnTrace1_Click(object sender, EventArgs e)
        {
            TraceSelected = 1;
            SetTraceControl();
        }

        private void btnTrace2_Click(object sender, EventArgs e)
        {
            TraceSelected = 2;
            SetTraceControl();
        }

        private void btnTrace3_Click(object sender, EventArgs e)
        {
            TraceSelected = 3;
            SetTraceControl();
        }

        private void btnTrace4_Click(object sender, EventArgs e)
        {
            TraceSelected = 4;
            SetTraceControl();
        }

        /// <summary>
        /// Soft buttons keep the previous button in SelectedButton_Old, then pass their own number
        /// to the matching delegate of CurrentMenu.
        /// </summary>
        private void btn6_Click(object sender, EventArgs e)
        {
            SelectedButton_Old = SelectedButton;
            SelectedButton = 6;
            CurrentMenu.Btn6Function.Invoke(6);
        }

        private void btn5_Click(object sender, EventArgs e)
        {
            SelectedButton_Old = SelectedButton;
            SelectedButton = 5;
            CurrentMenu.Btn5Function.Invoke(5);
        }


        private void btn4_Click(object sender, EventArgs e)
        {
            SelectedButton_Old = SelectedButton;
            SelectedButton = 4;
            CurrentMenu.Btn4Function.Invoke(4);
        }

        private void btn3_Click(object sender, EventArgs e)
        {
            SelectedButton_Old = SelectedButton;
            SelectedButton = 3;
            CurrentMenu.Btn3Function.Invoke(3);
        }

        private void btn2_Click(object sender, EventArgs e)
        {
            SelectedButton_Old = SelectedButton;
            SelectedButton = 2;
            CurrentMenu.Btn2Function.Invoke(2);
        }

        private void btn1_Click(object sender, EventArgs e)
        {
            SelectedButton_Old = SelectedButton;
            SelectedButton = 1;
            CurrentMenu.Btn1Function.Invoke(1);
        }
        #endregion

        /// <summary>
        /// Runs on every timer tick: it updates the CPU load reading, then reads the battery only
        /// if its handle is open.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            #region Battery management
            int battery_status = 0;
            bool is_battery_charging = false;
            bool is_battery_alarm = false;
            // call_res stays -1 when the handle is closed, so the battery handling below is
            // skipped.
            int call_res = -1;

            #region Process Counter Update
            GetCpuLoad();
            #endregion


            //Read Battery Values
            if (IsBatteryDevHandleOpened)
            {
                call_res = ReadBatteryInfos(ref is_battery_charging, ref battery_status, ref is_battery_alarm, ref shutdownPC);
            }

            if (call_res == 0)
            {
                GestioneBatt(is_battery_charging, battery_status, is_battery_alarm);

                // shutdownPC is set by ReadBatteryInfos through ref; when it is true, the
                // application closes through SoftClose.
                if (shutdownPC) //Close Application
                {
                    this.SoftClose();
                }
            }
            #endregion
        }

        /// <summary>
        /// With Ctrl held, key codes 112 to 119 are F1 to F8 and repeat the F-key menus, while G,
        /// M, K and H run the menu's Enter function and select the edit box text. I, J and L do
        /// nothing. Ctrl combinations return before the plain keys are checked.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                switch (e.KeyValue)
                {
                    case (int)'I': break;
                    case (int)'J': break;
                    case (int)'L': break;
                    case (int)112: LoadMenuMode1(0); break;
                    case (int)113: LoadMenuDtf(0); break;
                    case (int)114: LoadMenuDtf(0); break;
                    case (int)115: LoadMenuPower(1); CurrentMenu.Btn2Function.Invoke(1); break;
                    case (int)116: LoadMenuTrace(0); break;
                    case (int)117: LoadMenuUtility(0); break;
                    case (int)118: LoadMenuSetup(1); CurrentMenu.Btn1Function.Invoke(1); break;
                    case (int)119: LoadMenuNormalMarker_1(); break;
                    case (int)'G': CurrentMenu.EnterFunction.Invoke(1); if (txtParamEdit.Text != "") { this.ActiveControl = txtParamEdit; txtParamEdit.SelectAll(); } break;
                    case (int)'M': CurrentMenu.EnterFunction.Invoke(1); if (txtParamEdit.Text != "") { this.ActiveControl = txtParamEdit; txtParamEdit.SelectAll(); } break;
                    case (int)'K': CurrentMenu.EnterFunction.Invoke(1); if (txtParamEdit.Text != "") { this.ActiveControl = txtParamEdit; txtParamEdit.SelectAll(); } break;
                    case (int)'H': CurrentMenu.EnterFunction.Invoke(1); if (txtParamEdit.Text != "") { this.ActiveControl = txtParamEdit; txtParamEdit.SelectAll(); } break;
                }
                return;
            }

            switch (e.KeyValue)
            {
                // Key code 13 is Enter: it runs the menu's Enter function and, if the edit box has
                // text, focuses it and selects the text for typing.
                case 13:
                    CurrentMenu.EnterFunction.Invoke(1);
                    if (txtParamEdit.Text != "")
                    {
                        this.ActiveControl = txtParamEdit;
                        txtParamEdit.SelectAll();
                    }
                    break;

                // Key code 33 is PageUp.
                case 33:
                    CurrentMenu.UpRigthFunction.Invoke(1);
                    break;
            }
        }


        /// <summary>
        /// ExecuteClose makes the shutdown steps run once even if closing is requested again.
        /// Settings are saved first, the knob thread is stopped before its connection closes, and
        /// exceptions are swallowed so closing continues.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (!ExecuteClose)
                {
                    ExecuteClose = true;
                    SwSettingsSave(SettingFilePath);
                    if (KnobConnected)
                    {
                        StopKnobThread();
                        int resKnob = PNA4500EncoderInterface.PNA4500EncoderInterfaceClass.CloseKnobConnection();
                    }
                    // The VNA thread is stopped before hardware management stops.
                    StopVnaThread();
                    int res = PNA4500DllInterfaceClass.StopHwManagemt();
                    
                    timer1.Enabled = false;
                    ResetEnUsCulture();
                }
            }
            catch (SystemException se)
            {
                String errMsg = se.Message;
            }
        }

        #region Marker handling - NORMAL
        /// <summary>
        /// Shows markers 1 to 4 of the selected trace on the first marker page. Buttons 1 to 6 all
        /// call MenuMarkerNormal_Button_1 with their own number.
        /// </summary>
        private void LoadMenuNormalMarker_1()
        {
            labelMM.Text = "MARKER";
            DimmedButton(0);
            CurrentMenu = new Menu("Marker 1", GetMarkerState(TraceSelected - 1, 0), "Marker 2", GetMarkerState(TraceSelected - 1, 1), "Marker 3", GetMarkerState(TraceSelected - 1, 2), "Marker 4", GetMarkerState(TraceSelected - 1, 3), "Edit", "", "- Marker -", "1/3",
                    MenuMarkerNormal_Button_1, MenuMarkerNormal_Button_1, MenuMarkerNormal_Button_1, MenuMarkerNormal_Button_1, MenuMarkerNormal_Button_1, MenuMarkerNormal_Button_1,
                    SetMkFreqIncr, ManageAssistant, SetMkFreq, Fnull, Fnull, MkFreqUp, MkFreqDown, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MARKER_NORMAL_1;
            LoadMenu(CurrentMenu);
            // When any marker is enabled, SelectedMarker becomes the one-based number of the
            // trace's selected marker and its frequency is shown; otherwise the edit box is
            // cleared.
            if (AtLeastOneMarkerEnabled(TraceSelected - 1))
            {
                SelectedMarker = GetSelectedMarker(TraceSelected - 1) + 1;
                DisplaySelMarkerFreq();
            }
            else
            {
                txtParamEdit.Text = "";
            }

            ClearButtonUnderline();
            lblParamName.Focus();
            this.ActiveControl = txtParamEdit;
        }

        /// <summary>
        /// Buttons 1 to 4 select markers 1 to 4 and act only when the selected trace is not off;
        /// the menu is reloaded so the button states reflect the change. Button 5 opens the
        /// single-marker edit menu and button 6 goes to page 2. Always returns 0.
        /// </summary>
        private int MenuMarkerNormal_Button_1(int btn)
        {
            SelectedButton = btn;
            switch (btn)
            {
                case 1: case 2: case 3: case 4:
                    if (TraceStateVector[TraceSelected - 1] != TraceState.OFF)
                    {
                        SelectedMarker = btn;
                        UpdateMarkersState(TraceSelected - 1, SelectedMarker - 1);
                        LoadMenuNormalMarker_1();
                        lblParamName.Text = "";
                        txtParamEdit.Text = "";
                        DisplaySelMarkerFreq();
                        this.ActiveControl = txtParamEdit;

                    }
                    break;
                case 5:
                    LoadMenuSingleMarker(SelectedMarker);
                    DisplaySelMarkerFreq();
                    break;
                case 6:
                    LoadMenuNormalMarker_2();
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Shows the enabled and selected flags of markers 0 to 7 of the selected trace in a
        /// message box, so the markers array needs at least 8 entries per trace.
        /// </summary>
        private void debugFunction()
        {
            string sa = "";
            for (int i = 0; i < 8; i++)
            {
                sa += i.ToString() + ": ";
                sa += "enabled:" + markers[TraceSelected - 1, i].Enabled.ToString();
                sa += " selected:" + markers[TraceSelected - 1, i].Selected.ToString();
                sa += "\n\r";
            }
            MessageBox.Show(sa);
        }

        /// <summary>
        /// Second marker page, with markers 5 to 8 (indexes 4 to 7) handled by
        /// MenuMarkerNormal_Button_2; otherwise it works like LoadMenuNormalMarker_1.
        /// </summary>
        private void LoadMenuNormalMarker_2()
        {
            labelMM.Text = "MARKER";
            DimmedButton(0);
            CurrentMenu = new Menu("Marker 5", GetMarkerState(TraceSelected - 1, 4), "Marker 6", GetMarkerState(TraceSelected - 1, 5), "Marker 7", GetMarkerState(TraceSelected - 1, 6), "Marker 8", GetMarkerState(TraceSelected - 1, 7), "Edit", "", "- Marker -", "2/3",
                   MenuMarkerNormal_Button_2, MenuMarkerNormal_Button_2, MenuMarkerNormal_Button_2, MenuMarkerNormal_Button_2, MenuMarkerNormal_Button_2, MenuMarkerNormal_Button_2,
                    SetMkFreqIncr, ManageAssistant, SetMkFreq, Fnull, Fnull, MkFreqUp, MkFreqDown, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MARKER_NORMAL_2;
            LoadMenu(CurrentMenu);
            if (AtLeastOneMarkerEnabled(TraceSelected - 1))
            {
                SelectedMarker = GetSelectedMarker(TraceSelected - 1) + 1;
                DisplaySelMarkerFreq();
            }
            else
            {
                txtParamEdit.Text = "";
            }

            ClearButtonUnderline();
            lblParamName.Focus();
            this.ActiveControl = txtParamEdit;
        }
        #endregion
    }
}
