/*
 * Runs the main form's life cycle and input handling: startup, key and button dispatch to the
 * current menu, battery polling, shutdown, and two remote commands. Form1_Load sets FormLoaded
 * only after every startup step succeeds, and both key hooks ignore input until then. timer1 polls
 * the battery over HID on each tick, adding to running sums that WriteBatteryDebug averages and
 * writes to a CSV roughly once a minute. Form1_FormClosing undoes startup once, guarded by
 * ExecuteClose, and SoftClose sets FlagCloseSoftware before closing. The thread culture is en-US
 * while the window is not minimized, and Form1_Resize restores the saved culture when it is
 * minimized.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Diagnostics;

namespace VECTOR
{
    public partial class VnaForm : Form, IRemoteCmd  
    {
        /// <summary>
        /// Parses semicolon-separated real;imag pairs into a curve. It returns null if a value
        /// fails to parse or any part falls outside -1000..1000. An empty string gives an empty
        /// array, not null.
        /// </summary>
        private BasicCplx[] LoadRefCurveFromString(string str)
        {
            bool e;
            e = false;
            string[] splitted = null;
            int idx;
            int max;
            BasicCplx[] curve=null;
            int i;
            splitted = str.Split( new char[] {';'} );
            idx = 0;
            // The pair count assumes a trailing separator. For "0.5;-0.2;1;0;" Split gives 5
            // fields, so max = (5-1)/2 = 2 points: (0.5,-0.2) and (1,0).
            max = (splitted.Length-1)/2;

            // Every slot gets a zeroed point first, so the loop below can assign Real and Imag in
            // place.
            curve = new BasicCplx[max];
            for( int k=0; k<max; k++ )
            {
                curve[k] = new BasicCplx( 0.0, 0.0 );
            }

            
            try
            {
                for( i=0; i<curve.Length; i++ )
                {
                    curve[i].Real = Convert.ToDouble(splitted[idx]);
                    idx = idx + 1;
                    curve[i].Imag = Convert.ToDouble(splitted[idx]);
                    idx = idx + 1;
                    // One out-of-range part stops the loop. The whole curve is then discarded, not
                    // truncated.
                    if( (curve[i].Real<-1000.0) || (curve[i].Real>1000.0 ))
                    {
                        e = true;
                        break;
                    }
                    if( (curve[i].Imag<-1000.0) || (curve[i].Imag>1000.0 ))
                    {
                        e = true;
                        break;
                    }
                }
            }
            catch(System.SystemException excp)
            {
                string str3 = excp.Message;
                WriteDebug("LoadRefCurveFromString exc: " + excp.Message);
                return null;
            }

            if( e == true )
            {
                return null;
            }

            return curve;
        }

        //-------------
        //Keyboard manage
        protected override bool ProcessDialogKey(Keys keyData)
        {

            // Returning false without calling the base class drops dialog keys until startup
            // completes.
            if (!FormLoaded)
            {
                return false;
            }
            bool result;
            // Custom shortcuts take priority. The base dialog handling, such as focus movement,
            // runs only for keys ManageKeyShortcut does not claim.
            result = ManageKeyShortcut(keyData);
            if (result == true)
            {
                return result;
            }
               

            
            return base.ProcessDialogKey(keyData);
        }


        /// <summary>
        /// Handles Up and Down before any focused control sees them, so the arrows always step the
        /// current menu's value and never move a caret or list selection.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            if (!FormLoaded)
            {
                return false;
            }

            //returns the keyboard code without any modifier key

            if ((keyData & Keys.KeyCode) == Keys.Up)
            {
                // Masking with Keys.KeyCode drops the modifiers, so Shift+Up or Ctrl+Up also step
                // by 1.0.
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
        /// Maps keys to menu actions and returns true when the key was consumed. ProcessDialogKey
        /// then stops further handling.
        /// </summary>
        public bool ManageKeyShortcut(Keys keyData)
        {
            bool retValue;
            retValue = false;
            // The comparison uses the raw combined value, modifiers included. A match confirms the
            // pending entry through EnterFunction with MinimumSpan as the factor.
            int aaa = Convert.ToInt32(keyData);
            if (aaa == 131144)
            {
                CurrentMenu.EnterFunction(MinimumSpan);
                // After confirming, focus returns to the edit box with its text selected, so the
                // next typed digits replace the old value. An empty box is left unfocused.
                if (txtParamEdit.Text != "")
                {
                    this.ActiveControl = txtParamEdit;
                    txtParamEdit.SelectAll();
                }
                retValue = true;
            }

            switch (keyData)
            {

                // F1 loads the mode menu but leaves retValue false, so ProcessDialogKey still
                // passes F1 on to the base class.
                case Keys.F1:
                    LoadMenuMode1(0);
                    break;
                case Keys.F2:
                    // F2 and F3 open the same frequency menu on different pages and then press
                    // that page's button, jumping straight to editing one parameter.
                    LoadMenuFreq(1);
                    CurrentMenu.Btn1Function(1);
                    retValue = true;
                    break;
                case Keys.F3:
                    LoadMenuFreq(2);
                    CurrentMenu.Btn2Function(2);
                    retValue = true;
                    break;
                case Keys.F4:
                    LoadMenuPower(1);
                    CurrentMenu.Btn2Function(1);
                    retValue = true;
                    break;
                case Keys.F5:
                    LoadMenuTrace(0);
                    retValue = true;
                    break;
                case Keys.F6:
                    LoadMenuUtility(0);
                    retValue = true;
                    break;
                case Keys.F7:
                    LoadMenuSetup(1);
                    CurrentMenu.Btn1Function(1);
                    retValue = true;
                    break;
                case Keys.F8:
                    LoadMenuNormalMarker_1();
                    retValue = true;
                    break;
                case Keys.F11:
                    ManageAssistant();
                    retValue = true;
                    break;
                case Keys.F12:
                    // F12 goes through SoftClose, so FlagCloseSoftware is set before
                    // Form1_FormClosing runs.
                    SoftClose();
                    retValue = true;
                    break;

                case Keys.Up:
                    CurrentMenu.UpArrFunction(1.0);
                    retValue = true;
                    break;
                case Keys.Down:
                    CurrentMenu.DownArrFunction(1.0);
                    retValue = true;
                    break;
                case Keys.Right:

                    break;

                case Keys.F9:

                    break;
                case Keys.F10:

                    break;
                default:

                    break;
            }

            // Keys that reach the empty cases or default return false and fall through to the base
            // class.
            return retValue;
        }

        /// <summary>
        /// Startup sequence. The order matters: settings load after hardware parameters, plotting
        /// after settings, and the remote server after the sweep thread. Any SystemException stops
        /// the rest of startup: it is shown and the program closes, as on a hardware set-up failure.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                // The UI thread waits one timer period before the battery device is probed and the
                // timer is started.
                Thread.Sleep(this.timer1.Interval);
                if( IsBatteryDevHandleOpened == false )
                {
                    // The battery handle opens only when exactly one HID device is found and
                    // HIDOpen on index 0 returns 1. Otherwise timer1_Tick never reads the battery.
                    IdBattery = GetIdDeviceForBattery();
                    if( IdBattery == 1 )
                    {
                        if( OpenBattery(0) == 1 )
                            IsBatteryDevHandleOpened = true;
                    }
                }
                // The timer starts before the rest of startup, so CPU load and battery ticks can
                // run while the loading window is shown.
                this.timer1.Enabled = true;

                LoadForm = new LoadingForm();
                LoadForm.Show(this);
                LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Init performance Monitor", DeviceInfoHw.Company);
                InitProcessCounter();
                this.Location = new Point(0, 0);


                ServiceMode = LoadServiceStatus();
                DebugMode = LoadDebugStatus();

                // Debug mode implies service mode, so debug startup also gets the service
                // frequency limits below.
                if (DebugMode == true)
                {
                    ServiceMode = true;
                }

                DebugBatteryMode = LoadBatteryDebugStatus();

                if (ServiceMode == true)
                {
                    // Service mode rebuilds all four frequency parameters with MinFreq 0 and
                    // MaxFreqServ as bounds. The span's upper limit becomes MaxFreq - MinFreq,
                    // which here equals MaxFreqServ.
                    MinFreq = 0;
                    MaxFreq = MaxFreqServ;

                    this.StartFrequency = new DoubleParameter(1.0, 0, MinFreqVna, MaxFreq, MinFreq, FreqIncrStepPresets);
                    this.StopFrequency = new DoubleParameter(StopFrequencyDefault, 0, MinFreqVna, MaxFreq, MinFreq, FreqIncrStepPresets);
                    this.CenterFrequency = new DoubleParameter(CenterFrequencyDefault, 0, MinFreqVna, MaxFreq, MinFreq, FreqIncrStepPresets);
                    this.FrequencySpan = new DoubleParameter(FrequencySpanDefault, 0, MinFreqVna, MaxFreq - MinFreq, MinimumSpan, FreqIncrStepPresets);
                }
                else
                {
                    // The bandwidth-function flag is loaded only outside service mode. In service
                    // mode EnableBwFunc keeps its prior value.
                    EnableBwFunc = LoadBwFuncStatus();
                }
                DateTime curtime;
                curtime = System.DateTime.Now;
                if (DebugMode == true)
                {
                    // The log name is built once per run from the start time, with month, day,
                    // hour, minute and second zero-padded to two digits so names sort
                    // chronologically. Later loads reuse the existing path.
                    if (LogDebugFile == null)
                    {
                        string name = String.Format("DebugLog_{0}_{1}_{2}_{3}_{4}_{5}.txt", curtime.Year.ToString(), curtime.Month.ToString("00"), curtime.Day.ToString("00"),
                            curtime.Hour.ToString("00"), curtime.Minute.ToString("00"), curtime.Second.ToString("00"));
                        // Logs go under Personal\Company\Product\Saves. CheckSavesDirectory runs
                        // later in this method, so the folder is created here when missing.
                        LogDebugFile =  String.Format( "{0}\\{1}\\{2}\\Saves\\{3}",Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
                                DeviceInfoHw.Company, DeviceInfoHw.NameProduct,name );
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(LogDebugFile));
                    // The file opens in append mode and closes at once. WriteDebug reopens it for
                    // every entry.
                    using (System.IO.TextWriter writer = new System.IO.StreamWriter(LogDebugFile, true))
                    {
                        writer.WriteLine(curtime.ToShortTimeString() + " " + curtime.ToShortDateString() + " Start Debug");
                    }
                    plotter1.writeDebug = true;
                }
               
                // The battery log mirrors the debug log, but as a CSV. Its stopwatch starts here
                // and times the first averaging window in WriteBatteryDebug.
                if (DebugBatteryMode == true)
                {
                    if (LogDebugBatFile == null)
                    {
                        this.logBatStopWatch = new Stopwatch();
                        this.logBatStopWatch.Start();
                        string name = String.Format("BatteryLog_{0}_{1}_{2}_{3}_{4}_{5}.csv", curtime.Year.ToString(), curtime.Month.ToString("00"), curtime.Day.ToString("00"),
                            curtime.Hour.ToString("00"), curtime.Minute.ToString("00"), curtime.Second.ToString("00"));
                        LogDebugBatFile = String.Format( "{0}\\{1}\\{2}\\Saves\\{3}",Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
                                DeviceInfoHw.Company, DeviceInfoHw.NameProduct,name );
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(LogDebugBatFile));
                    using (System.IO.TextWriter writer = new System.IO.StreamWriter(LogDebugBatFile, true))
                    {
                        writer.WriteLine( curtime.ToShortTimeString() + " " + curtime.ToShortDateString() + " Start BATTERY Log..." + System.Environment.NewLine);
                        // The header has a DateTime column, then one column per plotter1.info2
                        // label, each followed by a comma. WriteLine after the added NewLine
                        // leaves a blank line under the header.
                        string desc="DateTime,";
                        int i;
                        for( i=0; i<plotter1.info2.Length; i++ )
                        {
                            desc = desc + plotter1.info2[i] + ",";
                        }
                        desc = desc + System.Environment.NewLine;
                        writer.WriteLine(desc);
                    }
                }

                //Default trace state and conf
                TraceStateVector[0] = TraceState.ON;
                TraceStateVector[1] = TraceState.OFF;
                TraceStateVector[2] = TraceState.OFF;
                TraceStateVector[3] = TraceState.OFF;

                TraceMeasVector[0] = TraceMeas.S11;
                TraceMeasVector[1] = TraceMeas.S11;
                TraceMeasVector[2] = TraceMeas.S11;
                TraceMeasVector[3] = TraceMeas.S11;

                // Defaults before settings load: only trace 1 is on, all traces measure S11, and
                // trace 3 shows phase while the others show log magnitude. SwSettingsLoad below
                // may replace them.
                TraceFormatVector[0] = TraceFormat.LogMag;
                TraceFormatVector[1] = TraceFormat.LogMag;
                TraceFormatVector[2] = TraceFormat.Phase;
                TraceFormatVector[3] = TraceFormat.LogMag;

                // Markers are created here, but they are handed to the plotter only after plotting
                // has started further down.
                this.CreateMarkers();
                this.SetScaleDefaultParameter();
				// TraceSelected is 1-based. The plot code below converts it to a 0-based curve
				// index.
				TraceSelected = 1;
                LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Start UI Management", DeviceInfoHw.Company);
                if (LoadUseKnobStatus())
                {
                    // A return value of 0 means the knob connected. Any other code is shown, the
                    // form is closed and loading ends.
                    int ret = PNA4500EncoderInterface.PNA4500EncoderInterfaceClass.OpenKnobConnection();
                    this.KnobConnected = (ret == 0);
                    if (this.KnobConnected == false)
                    {
                        MessageBox.Show("VNA_KnobOpenConnection() returns " + ret.ToString(), "Keyboard error");
                        this.Close();
                        this.LoadForm.Close();
                        return;
                    }
                    else
                    {
                        this.StartKnobThread();
                    }
                }
                    
                this.LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Configuring Hardware", DeviceInfoHw.Company);
                bool okVNA;
                okVNA = false;
                // With hardware disabled, okVNA is set true, so the sweep thread still starts and
                // the form runs without a device.
                this.UseHW = this.LoadUseHwStatus();
                if (this.UseHW == true )
                {
                    // If parameters fail to set, SoftClose is called and loading ends.
                    int ret = CmdSetParamsBeforeStart((uint)this.MeasurementConfig, HwFpgaConfig, 0);
                    if (ret != 0)
                    {
                        MessageBox.Show("CmdSetParamsBeforeStart() failed", "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                        SoftClose();
                        this.LoadForm.Close();
                        return;
                    }
                    // StartHwManagemt returns 0 on success. Any other code is turned into readable
                    // text by DecodingDeviceInfoHwError for the error box.
                    int ret2 = PNA4500DllInterface.PNA4500DllInterfaceClass.StartHwManagemt();

                    String message = "VNA StartHwManagemt ";
                    String aux = "";
                    aux = DeviceInfoHw.DecodingDeviceInfoHwError(ret2);
                    message += aux;

                    if (ret2 == 0)
                    {
                       okVNA = true;
                    }
                    // This failure has no return. SoftClose requests the close, and the remaining
                    // steps still run with okVNA false, so StartVnaThread is skipped.
                    if (okVNA == false)
                    {
                        MessageBox.Show(message, "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                        SoftClose();
                    }
                }
                else
                    okVNA=true;
                LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "LoadSettings", DeviceInfoHw.Company);
                // The measurement-time and output-power limits are read before settings load, and
                // SwSettingsCheck then validates the loaded settings.
                GetMinMeasTime();
                CmdGetOutputPowerParam();
                this.CheckSettingsDirectory();
                this.SwSettingsLoad(SettingFilePath, true, false, true);
                this.SwSettingsCheck();
                this.ChkActiveMkFreq();
                this.AdjustCenterSpanFrequencies();
                // FreqMode is reset and the frequency menu page 1 is loaded, so startup always
                // opens on the frequency menu whatever was saved.
                FreqMode = 0;
                this.LoadMenuFreq(1);
                this.SwSettingsAdjust();

                this.UpdateTraceButtonText();
                this.SetTraceBtns();
                
                // The saves and preset folders are checked only after settings load, which is why
                // the debug log above creates its own folder.
                this.CheckSavesDirectory();
                this.CheckPresetDirectory();

                //------- INIT VNA
                int currentTrace;
                // Even 0-based indexes go to the left axis selection and odd ones to the right.
                // TraceSelected 2 gives index 1, which is odd, so CurveSelectedRightIdx = 1.
                currentTrace = TraceSelected - 1;
                if (currentTrace % 2 == 0)
                {
                    this.plotter1.CurveSelectedLeftIdx = currentTrace;
                }
                else
                {
                    this.plotter1.CurveSelectedRightIdx = currentTrace;
                }
                // Plotting starts only after settings load and the trace controls are set, so the
                // first grid reflects loaded scales and formats.
                this.InitPlot(true);
                this.SetPlotGridType();
                this.plotter1.DisplayCalStatus = true;
                this.plotter1.DisplayPowerOutpuLevel = true;
                this.plotter1.RedrawGrid();

                if (okVNA)
                {
                    // The sweep thread starts after the plotter is ready and before the pipe
                    // server, matching the order stated in the summary.
                    this.StartVnaThread();
                }

                //----- INIT WEB SERVER FOR PLOT REMOTE VISUALIZATION
                if (CheckWebServerActive("8081"))
                {
                    this.CheckPlotWebPath();
                    LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Starting Web Server", DeviceInfoHw.Company);
                    StartPipeServer();
                }
                // The plotter gets the marker array only after plot init, so InitPlot runs without
                // markers attached.
                this.plotter1.markers = markers;

                // Marker labels are set from the final formats of all four traces. Each gets an
                // MHz X label, and a format with no branch below keeps its existing Y label.
                for( int i=0; i<4; i++ )
                {
                    this.AssignTraceMkXlabel(i, "MHz");
                    if( TraceFormatVector[i] == TraceFormat.LogMag )
                    {
                        this.AssignTraceMkYlabel( i, "dB", Marker.FormatTypeEnum.LOG_MAG );
                    }
                    if( TraceFormatVector[i] == TraceFormat.Phase )
                    {
                        this.AssignTraceMkYlabel( i, "°",  Marker.FormatTypeEnum.PHASE  );
                    }
                    if( TraceFormatVector[i] == TraceFormat.SWR )
                    {
                        this.AssignTraceMkYlabel( i, "SWR",  Marker.FormatTypeEnum.SWR  );
                    }
                    if( TraceFormatVector[i] == TraceFormat.Smith )
                    {
                        this.AssignTraceMkYlabel( i, "",  Marker.FormatTypeEnum.SMITH  );
                    }
                    if( TraceFormatVector[i] == TraceFormat.Delay )
                    {
                        this.AssignTraceMkYlabel( i, "ns",Marker.FormatTypeEnum.GROUP_DELAY  );
                    }
                    if( TraceFormatVector[i] == TraceFormat.LinMag )
                    {
                        string postfixYlabel;
                        // Linear magnitude, real and imaginary formats show Ω only for impedance
                        // measurements. For example, a Z trace in Real format gets "Ω" and an S11
                        // trace gets "".
                        postfixYlabel = ((TraceMeasVector[i] == TraceMeas.Z)?"Ω":"");
                        this.AssignTraceMkYlabel( i,postfixYlabel,Marker.FormatTypeEnum.LIN_MAG  );
                    }
                    if( TraceFormatVector[i] == TraceFormat.Real )
                    {
                        string postfixYlabel;
                        postfixYlabel = ((TraceMeasVector[i] == TraceMeas.Z)?"Ω":"");
                        this.AssignTraceMkYlabel( i,postfixYlabel,Marker.FormatTypeEnum.REAL  );
                    }
                    if( TraceFormatVector[i] == TraceFormat.Imm )
                    {
                        string postfixYlabel;
                        postfixYlabel = ((TraceMeasVector[i] == TraceMeas.Z)?"Ω":"");
                        this.AssignTraceMkYlabel( i,postfixYlabel,Marker.FormatTypeEnum.IMAGINARY );
                    }
                }

                LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "", DeviceInfoHw.Company);
                LoadForm.Close();
                this.Activate();

                // The key handlers start working only from here. An exception or early return
                // leaves FormLoaded false.
                this.FormLoaded = true;
            }
            catch (SystemException excp)
            {
                WriteDebug("LOAD Error: " + excp.Message);
                MessageBox.Show("LOAD Error: " + excp.Message, "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                SoftClose();
                // The null-conditional guards the case where the exception came before LoadForm
                // was created.
                this.LoadForm?.Close();
            }
        }
        /// <summary>
        /// Appends one time-stamped line when debug mode is on. It relies on LogDebugFile set by
        /// Form1_Load, and the mutex keeps concurrent callers from interleaving writes to the file.
        /// </summary>
        private void WriteDebug(string txt)
        {

            if (DebugMode == false)
            {
                return;
            }

            MutexDebug.WaitOne();
            try
            {
                using (System.IO.TextWriter writer = new System.IO.StreamWriter(LogDebugFile, true))
                {
                    // The explicit "\n" plus WriteLine's own line end puts an empty line after
                    // each entry.
                    writer.WriteLine(System.DateTime.Now.ToShortTimeString() + " " + txt + "\n");
                }

            }
            finally
            {
                // The release sits in finally, so a failed write still frees the mutex for the
                // next caller.
                MutexDebug.ReleaseMutex();
            }
        }


        /// <summary>
        /// Writes one averaged CSV row once more than 60 seconds have passed since the stopwatch
        /// started. Calls in between only return, while ReadBatteryInfos keeps adding to the sums.
        /// </summary>
        private void WriteBatteryDebug( byte[] InfoBatteria )
        {
            string str2;
            if( DebugBatteryMode == false )
                return;
            // A buffer of one byte or less, or one whose first byte is 0, is skipped before the
            // timer check, so it never triggers a row.
            if( InfoBatteria.Length <= 1 )
                return;
            if( InfoBatteria[0] == 0 )
                return;
            if (this.logBatStopWatch.ElapsedMilliseconds > (60 * 1000))
            {
                this.logBatStopWatch.Stop();
                str2 = "";
                using (System.IO.TextWriter writer = new System.IO.StreamWriter(LogDebugBatFile, true))
                {
                    for (int i = 0; i < 5; i++)
                    {
                        // The sums become means by dividing by the sample count. Readings of 3.6,
                        // 3.7 and 3.8 with counterMedie 3 give 3.7.
                        MedieBattValue[i] = MedieBattValue[i] / counterMedie;
                    }
                    // The current and previous window means both go to DecodeBatteryInfo, so a row
                    // can reflect change between windows.
                    string[] infos = plotter1.DecodeBatteryInfo( InfoBatteria, MedieBattValue, MedieBattValueOld );
                    for (int i = 0; i < 5; i++)
                    {
                        // The means are kept as the next window's previous values, then the sums
                        // and counter reset, so each row covers only its own window.
                        MedieBattValueOld[i] = MedieBattValue[i];
                        MedieBattValue[i] = 0;

                    }
                    counterMedie = 0;
                    str2 = DateTime.Now.ToString() + ",";
                    for (int i = 0; i < infos.Length; i++)
                    {
                        str2 = str2 + infos[i] + ",";
                    }
                    writer.WriteLine(str2);
                }
                // A new stopwatch starts the next window when the row is written, not when the 60
                // seconds ran out.
                this.logBatStopWatch = new Stopwatch();
                this.logBatStopWatch.Start();
            }
        }
        /// <summary>
        /// Setting the flag before Close lets the closing path tell a program-requested close from
        /// other closes.
        /// </summary>
        private void SoftClose()
        {
            FlagCloseSoftware = true;
            this.Close();
        }

        private void btnTrace1_Click(object sender, EventArgs e)
        {
            // The four trace buttons differ only in the 1-based trace number. SetTraceControl
            // applies the change.
            this.TraceSelected = 1;
            this.SetTraceControl();
        }


        private void btnTrace2_Click(object sender, EventArgs e)
        {
            this.TraceSelected = 2;
            this.SetTraceControl();
        }

        private void btnTrace3_Click(object sender, EventArgs e)
        {
            this.TraceSelected = 3;
            this.SetTraceControl();
        }

        private void btnTrace4_Click(object sender, EventArgs e)
        {
            this.TraceSelected = 4;
            this.SetTraceControl();
        }

        private void btn6_Click(object sender, EventArgs e)
        {
            // Each soft button records its number in SelectedButton before the current menu
            // handles it, so the handler can read which button fired.
            this.SelectedButton = 6;
            CurrentMenu.Btn6Function(6);
        }

        private void btn5_Click(object sender, EventArgs e)
        {
            this.SelectedButton = 5;
            CurrentMenu.Btn5Function(5);
        }

        private void btn4_Click(object sender, EventArgs e)
        {
            this.SelectedButton = 4;
            CurrentMenu.Btn4Function(4);
        }

        private void btn3_Click(object sender, EventArgs e)
        {
            this.SelectedButton = 3;
            CurrentMenu.Btn3Function(3);
        }

        private void btn2_Click(object sender, EventArgs e)
        {
            SelectedButton = 2;
            CurrentMenu.Btn2Function(2);
        }

        private void btn1_Click(object sender, EventArgs e)
        {
            this.SelectedButton = 1;
            CurrentMenu.Btn1Function(1);
        }

        /// <summary>
        /// Runs on the UI thread each period. It samples CPU load, and when the battery handle is
        /// open it reads the battery, updates the icons, and closes the program if the shutdown
        /// flag is set.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            int valoreBatteria = 0;
            bool batterycharge = false;
            bool batteria = false;
            int ret = -1;
            GetCpuLoad();
            if( this.IsBatteryDevHandleOpened == true )
            {
                // ret stays -1 when no battery handle is open, so GestioneBatt is skipped and the
                // icons keep their last state.
                ret = ReadBatteryInfos(ref batteria, ref valoreBatteria, ref batterycharge, ref shutdownPC);
            }
            if( ret == 0 )
            {
                GestioneBatt(batteria, valoreBatteria, batterycharge);
                // shutdownPC is a field passed by ref. Once the device sets it, SoftClose runs,
                // and Form1_FormClosing skips its waits.
                if(shutdownPC == true)
                {
                    SoftClose();
                }
            }
        }

        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                // The numbered cases call the same menu loaders with the same arguments as the F1
                // to F8 cases in ManageKeyShortcut. The letter cases confirm an entry with a unit
                // factor.
                switch ((int)e.KeyCode)
                {
                    case 73: //I
                        break;
                    case 74: //J
                        break;
                    case 76: //L
                        break;
                    case 112:
                        LoadMenuMode1(0);
                        break;
                    case 113:
                        LoadMenuFreq(1);
                        CurrentMenu.Btn1Function(1);
                        break;
                    case 114:
                        LoadMenuFreq(2);
                        CurrentMenu.Btn2Function(2);
                        break;
                    case 115:
                        LoadMenuPower(1);
                        CurrentMenu.Btn2Function(1);
                        break;
                    case 116:
                        LoadMenuTrace(0);
                        break;
                    case 117:
                        LoadMenuUtility(0);
                        break;
                    case 118:
                        LoadMenuSetup(1);
                        CurrentMenu.Btn1Function(1);
                        break;
                    case 119:
                        LoadMenuNormalMarker_1();
                        break;
                    case 71:
                        // The factor is relative to 1 for Mega, so Giga passes 1000 and Kilo
                        // passes 1.0/1000. Plain Enter below also passes 1.0, the Mega factor.
                        CurrentMenu.EnterFunction(1000); //Giga
                        if( txtParamEdit.Text != "" )
                        {
                            this.ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                    case 77:
                        CurrentMenu.EnterFunction(1); //Mega
                        if( txtParamEdit.Text != "" )
                        {
                            this.ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                    case 75:
                        CurrentMenu.EnterFunction(1.0 / 1000); //Kilo
                        if( txtParamEdit.Text != "" )
                        {
                            this.ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                    case 72: //h
                        CurrentMenu.EnterFunction(MinimumSpan); //Hertz
                        if( txtParamEdit.Text != "" )
                        {
                            this.ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (e.KeyValue)
                {
                    case 13:
                        // After confirming, focus returns to the edit box with all its text
                        // selected, ready for the next value.
                        CurrentMenu.EnterFunction(1.0);
                        if (txtParamEdit.Text != "")
                        {
                            this.ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                    case 33:
                        // Code 33 is the only key in this branch with an action. The other listed
                        // codes do nothing.
                        CurrentMenu.UpRigthFunction(1.0);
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
                    case 46:
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Runs shutdown once. It roughly reverses Form1_Load: settings are saved first, then the
        /// threads, pipe server, hardware, timer and knob stop, and the saved culture is restored
        /// last.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // ExecuteClose is set before any work, so a second close request during shutdown
                // skips the whole block.
                if (ExecuteClose == false)
                {

                    this.ExecuteClose = true;
                    // Settings are saved before any thread stops, while the current parameters are
                    // still in place.
                    this.SwSettingsSave(SettingFilePath, true);
                    // The sweep thread stops before StopHwManagemt. It was started after
                    // StartHwManagemt, so the order is the reverse of startup.
                    this.StopVnaThread();

                    StopPipeServer();
                    PNA4500DllInterface.PNA4500DllInterfaceClass.StopHwManagemt();
                    this.timer1.Enabled = false;

                    // Unless a device shutdown is pending, the UI thread waits one timer period
                    // after disabling the timer. A shutdown skips this and the knob wait.
                    if (shutdownPC == false)
                    {
                        Thread.Sleep(timer1.Interval);
                    }

                    if (KnobConnected == true)
                    {
                        // The knob thread stops before its connection closes. It then waits
                        // SweepTimeDefault.
                        this.StopKnobThread();
                        PNA4500EncoderInterface.PNA4500EncoderInterfaceClass.CloseKnobConnection();
                        if (shutdownPC == false)
                        {
                            Thread.Sleep(SweepTimeDefault);
                        }
                    }

                    ResetEnUsCulture();

                }
            }
            catch (SystemException excp)
            {
                // Any SystemException during shutdown is caught and only its message read, so the
                // close goes on.
                string str = excp.Message;
            }
        }

        /// <summary>
        /// Shows the battery level. Over 98 shows full, over 50 medium, over 10 low, else the
        /// lowest icon. Level 50 is not over 50, so it shows "battlow". The charge icon is shown
        /// only while charging.
        /// </summary>
        private void GestioneBatt(bool batt, int level, bool charge)
        {
            int liv = 0;
            // A new ResourceManager is built on every call. "battfull" is loaded up front as the
            // initial image.
            ResourceManager resources = new ResourceManager("VECTOR.Resource1", Assembly.GetExecutingAssembly());
            Bitmap battfullMap = (Bitmap)resources.GetObject("battfull");
            Bitmap battchargeMap= (Bitmap)resources.GetObject("charge");
            if (batt == true)
            {
                this.labelLevelBatt.Text = level.ToString() + "%";
                if (level > 98)
                {
                    liv = 3;
                }
                else
                    if (level > 50)
                    {
                        liv = 2;
                    }
                    else
                        if (level > 10)
                        {
                            liv = 1;
                        }
                        else
                        {
                            liv = 0;
                        }
                switch (liv)
                {
                    case 3:
                        battfullMap = (Bitmap)resources.GetObject("battfull");
                        break;
                    case 2:
                        battfullMap = (Bitmap)resources.GetObject("battmed");
                        break;
                    case 1:
                        battfullMap = (Bitmap)resources.GetObject("battlow");
                        break;
                    case 0:
                        battfullMap = (Bitmap)resources.GetObject("battlow2");
                        break;
                }
                this.pictureBatt.BackgroundImage = battfullMap;
                this.pictureBatt.Visible = true;
                this.labelLevelBatt.Visible = true;
            }
            else
            {
                this.pictureBatt.Visible = false;
                this.labelLevelBatt.Visible = false;
            }
            // The charge bitmap is set on every call, even when it stays hidden.
            this.pictureCharge.BackgroundImage = battchargeMap;
            if (charge == true)
            {
                this.pictureCharge.Visible = true;
            }
            else
            {
                this.pictureCharge.Visible = false;
            }
        }

        /// <summary>
        /// Counts battery HID devices. It returns the count, 0 or 1, or -1 if init threw. More than
        /// one device, none, or an exception shows an error and uninitializes HID. The caller opens
        /// the device only for a return of 1.
        /// </summary>
        private int GetIdDeviceForBattery()
        {
            int num;
            num = -1;  
            try
            {
                PNA4500batteryInteface.PNA4500batteryIntefaceClass.HIDInit();
                num = PNA4500batteryInteface.PNA4500batteryIntefaceClass.HIDFindDevices();
                // Counts outside 0..1 are returned as they are, so Form1_Load's check for 1
                // rejects them.
                if( (num<0) || (num>1) )
                {
                    this.WriteDebug("Error Device number!!!!");
                    PNA4500batteryInteface.PNA4500batteryIntefaceClass.HIDUnInit();
                    MessageBox.Show("Battery Device Error (id error)", "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return num;
                }
                if (num == 0)
                {
                    this.WriteDebug("Device not found!!!!");
                    PNA4500batteryInteface.PNA4500batteryIntefaceClass.HIDUnInit();
                    MessageBox.Show("Battery Device Error (device not found)", "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return num;
                }
            }
            catch (SystemException excp)
            {
                // An exception leaves num as last assigned. That is -1 if HIDFindDevices never
                // returned.
                this.WriteDebug("GetHandleDeviceForBattery error: " + excp.Message);
                PNA4500batteryInteface.PNA4500batteryIntefaceClass.HIDUnInit();
                MessageBox.Show("Battery Device Error: " + excp.Message, "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                return num;
            }

            return num;
        }

        /// <summary>
        /// Opens the HID device at devIdx and returns the library's code unchanged. Form1_Load
        /// treats 1 as success.
        /// </summary>
        private int OpenBattery( int devIdx )
        {
            int res;
            res = 0;
            res = PNA4500batteryInteface.PNA4500batteryIntefaceClass.HIDOpen(devIdx);
            return res;
        }

        /// <summary>
        /// Reads the first four bytes as a single-precision float. BitConverter uses the machine's
        /// byte order, and an input shorter than four bytes throws.
        /// </summary>
        private static float ToFloat(byte[] input)
        {
            byte[] ClearArray = { input[0], input[1], input[2], input[3] };
            return BitConverter.ToSingle(ClearArray, 0);
        }

        /// <summary>
        /// Makes two feature reads, each followed by a 50 ms sleep, so each call blocks the UI
        /// thread for at least 100 ms. Byte 1 of each packet says which half it is, so both halves
        /// can arrive in one call. It returns 0 after both reads.
        /// </summary>
        private int ReadBatteryInfos(ref bool bat, ref int valore, ref bool charge, ref bool shutdown)
        {
            int res;
            byte[] lpBuf;
            int i;
            res = 0;
            // The empty array is passed by ref, so HIDGetFeatures can supply a filled buffer.
            lpBuf = new byte[0];
            for (i = 0; i < 2; i++)
            {
                if (PNA4500batteryInteface.PNA4500batteryIntefaceClass.HIDGetFeatures(ref lpBuf, USB_PACKET_SIZE) == 1)
                {
                    // A read that does not return 1 is skipped, and the ref outputs keep the
                    // values they had on entry.
                    switch (lpBuf[1])
                    {
                        case 0x00:      //wait First Part of packet
                            // The level comes from byte 8. Charging and battery-present come from
                            // bits 0x04 and 0x08 of byte 6, and the shutdown request from bit 0x08
                            // of byte 37.
                            valore = lpBuf[8];
                            charge = (((lpBuf[6] & 0x04) != 0) ? true : false);
                            bat = (((lpBuf[6] & 0x08) != 0) ? true : false);
                            shutdown = (((lpBuf[37] & 0x08) != 0) ? true : false);
                            if (plotter1.InfoBatteria != null)
                            {
                                // The first half is copied to the start of InfoBatteria, and the
                                // second half to offset USB_PACKET_SIZE.
                                Array.Copy(lpBuf, plotter1.InfoBatteria, USB_PACKET_SIZE);
                            }
                            break;
                        case 0x01:      //wait Second Part of packet
                            if (plotter1.InfoBatteria != null)
                            {
                                Array.Copy(lpBuf, 0, plotter1.InfoBatteria, USB_PACKET_SIZE, USB_PACKET_SIZE);
                                int idx = USB_PACKET_SIZE;
                                // Five floats at fixed offsets in the second half are each divided
                                // by 1000 and added to running sums. counterMedie counts the
                                // samples, and WriteBatteryDebug later divides by it.
                                MedieBattValue[0] += ToFloat( new byte[] {plotter1.InfoBatteria[idx+3],plotter1.InfoBatteria[idx+4],
                                                            plotter1.InfoBatteria[idx+5],plotter1.InfoBatteria[idx+6]})/1000.0f;
                                MedieBattValue[1] += ToFloat( new byte[] {plotter1.InfoBatteria[idx+0x11],plotter1.InfoBatteria[idx+0x12],
                                                            plotter1.InfoBatteria[idx+0x13],plotter1.InfoBatteria[idx+0x14]})/1000.0f;
                                MedieBattValue[2] += ToFloat( new byte[] {plotter1.InfoBatteria[idx+0x19],plotter1.InfoBatteria[idx+0x1a],
                                                            plotter1.InfoBatteria[idx+0x1b],plotter1.InfoBatteria[idx+0x1c]})/1000.0f;
                                MedieBattValue[3] += ToFloat( new byte[] {plotter1.InfoBatteria[idx+0x21],plotter1.InfoBatteria[idx+0x22],
                                                            plotter1.InfoBatteria[idx+0x23],plotter1.InfoBatteria[idx+0x24]})/1000.0f;
                                MedieBattValue[4] += ToFloat( new byte[] {plotter1.InfoBatteria[idx+0x29],plotter1.InfoBatteria[idx+0x2a],
                                                            plotter1.InfoBatteria[idx+0x2b],plotter1.InfoBatteria[idx+0x2c]})/1000.0f;
                                counterMedie = counterMedie + 1;
                                WriteBatteryDebug(plotter1.InfoBatteria);
                            }
                            break;
                        default:
                            break;
                    }
                }
                // The sleep also runs after the second read, so every call pays both delays.
                Thread.Sleep(50);
            }
            return res;
        }

        /// <summary>
        /// Switches the UI thread to en-US, saving the previous cultures first. IsEnUsCulture makes
        /// a repeat call do nothing, so the saved culture is never overwritten with en-US.
        /// </summary>
        private void SetEnUsCulture()
        {
            if (IsEnUsCulture == false)
            {
                curr_Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                curr_UICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
                IsEnUsCulture = true;
            }
        }

        /// <summary>
        /// Restores the cultures saved by SetEnUsCulture. It does nothing unless en-US is in
        /// effect, so a call without a prior switch leaves the culture unchanged.
        /// </summary>
        private void ResetEnUsCulture()
        {
            if (IsEnUsCulture == true)
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = curr_Culture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = curr_UICulture;
                IsEnUsCulture = false;
            }
        }

        /// <summary>
        /// Minimizing restores the saved culture, and any other size change sets en-US. Number
        /// parsing and formatting on this thread follow that state.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                ResetEnUsCulture();
            }
            else
            {
                SetEnUsCulture();
            }
        }

        //*************** IRemoteCmd methods implementation
        public int RemoteSetModeWork( int p1, int data )
        {
            // Only p1 = 0 is handled. Data 1 to 5 go to the first mode-button group as they are,
            // and 6 to 8 go to the second group shifted down by 5, so 6 becomes 1 and 8 becomes 3.
            // Anything else returns 0.
            int retValue=0;

            switch(p1)
            {
                case 0: //Activate Screen
                    if( (data>=1) && (data<=5) )
                    {
                        retValue = this.MenuModeButton_1(data);
                    }
                    else if( (data>=6) && (data<=8) )
                    {
                        retValue = this.MenuModeButton_2(data-5);
                    }
                    break;
                default:
                    break;
            }
            return retValue;
        }

        /// <summary>
        /// For p1 = 0 this returns 1 with value 1, whatever the current screen is. Any other p1
        /// returns 0 with value 0.
        /// </summary>
        public int RemoteGetModeWork( int p1, out int value )
        {
            int retValue=0;
            value=0;
            switch(p1)
            {
                case 0: //Activate Screen
                    retValue = 1;
                    value = 1;
                    break;
                default:
                    break;
            }
            return retValue;
        }
            

    }
}
