/*
 * Holds the power-meter settings and runs two polling loops on their own threads. The knob loop
 * reads a rotary encoder every 100 ms and sends turns and presses to CurrentMenu. The PM loop is a
 * state machine over PMThreadCurrentStatus. When PMselect is 0 it drives a USB sensor through
 * usb_pm. When PMselect is 1 it drives a serial sensor with text commands, and it pushes each
 * reading to the display callbacks and to plotterPM. SwSettingsLoad fills the parameter fields
 * from the XML file, and when it changes settings during reading it moves the PM loop back to
 * SetPowerMeterParameter so that the new values take effect.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Reflection;
using mcl_pm64;
using FTD2XX_NET;

namespace VECTOR
{
	public partial class PMForm : System.Windows.Forms.Form, IRemoteCmd
	{
        /// <summary>
        /// Per-mode options object; this file only creates it.
        /// </summary>
        Option DeviceOption = new Option();
        /// <summary>
        /// Filled by CmdGetDeviceInfoHw in the constructor; Company, NameProduct and FolderPath
        /// from it drive the logo, the default save folders and the settings folder.
        /// </summary>
        public DeviceInfoHwClass DeviceInfoHw = new DeviceInfoHwClass();

        public int NewInstrumentModeId = 3;
        bool UseHW = true;
        int HwFpgaConfig = 1;

        /// <summary>
        /// Three parallel sets of scale parameters, indexed 0 to 2 like RefLevel and RefPosition.
        /// SwSettingsLoad reads entry n of each from SCALEn, REFLEVELn and POSITIONn.
        /// </summary>
        DoubleParameter[] PointPerDiv = new DoubleParameter[3] { new DoubleParameter(5.0, 5.0, 1, 50, 0.1, 10, 0.1),
            new DoubleParameter(10.0, 10.0, 1, 1000, 0.001, 100, 0.0001),
            new DoubleParameter(5.0, 5.0, 1, 50, 0.1, 50, 0.1) };
        DoubleParameter[] RefLevel = new DoubleParameter[3] { new DoubleParameter(20.0, 20.0, 1, 100, -100, 10, 0.1),
            new DoubleParameter(100.0, 100.0, 1, 1000, 0, 10, 0.1),
            new DoubleParameter(0.0, 0.0, 1, 50, 0, 10, 0.1)};
        DoubleParameter[] RefPosition = new DoubleParameter[3] { new DoubleParameter(10.0, 10.0, 1, 10, 0, 1, 1),
            new DoubleParameter(0.0, 0.0, 1, 10, 0, 1, 1),
            new DoubleParameter(0.0, 0.0, 1, 10, 0, 1, 1)};

        /// <summary>
        /// UiVal is multiplied by 1,000,000 before it is sent in the FS command, so the default
        /// 3000.0 goes out as FS003000000000;.
        /// </summary>
        DoubleParameter MeasuringFrequency = new DoubleParameter(3000.0, 3000.0, 1, 4000, 0.009, 100, 0.000001);
        /// <summary>
        /// Eight slots, matching the MK0 to MK7 entries that SwSettingsLoad reads by index.
        /// </summary>
        public Marker[] markers = new Marker[8];

        private int IdBattery=-1;
        OnScreenKeyboardInterface OskInterface = new OnScreenKeyboardInterface();

        /// <summary>
        /// Milliseconds the PM loop sleeps after every pass; SwSettingsLoad overwrites it from
        /// REFRESHTIME.
        /// </summary>
        private int UIResfreshTime = 1;// ms
        DoubleParameter OffsetPWR = new DoubleParameter(0.0, 0.0, 1, 100, -100, 1, 1);
        DoubleParameter Relative = new DoubleParameter(0.0, 0.0, 1, 100, -100, 1, 1);

        /// <summary>
        /// Read from the COM setting and handed to OpenSerial in the serial branch.
        /// </summary>
        string SerialPortName = "";
        /// <summary>
        /// The serial wait loops keep sending SM0 while this is true; the places that start such a
        /// wait set it to true just before and wait for it to turn false.
        /// </summary>
        bool StreamDatiActive = true;

        int PlotPointN = 501;

        /// <summary>
        /// Sampling rate and sample count sent in the AS command; with these defaults the command
        /// is AS010000000200; (7 digits of rate, then 5 digits of count).
        /// </summary>
        int Freq_Sampling_Continue = 100000;  //100kHz
        int NSample_Continue = 200;

        #region TRIGGER
        /// <summary>
        /// Trigger threshold; SwSettingsLoad copies its UiVal into plotterPM.TrigLevel.
        /// </summary>
        DoubleParameter TrigLevel = new DoubleParameter(-30.0, -30.0, 1, 100, -100, 1, 1);
        IntParameter Trig_PreTrigIndex = new IntParameter(5, 5, 1, 10, 0, 1, 1);  //per 2018_03_14 ± 5 = 100%
        private bool WhaitNewTrig = true;
        double[][] TrigMEMbuffer = new double[2][];
        double[][] TrigPlotBuffer = new double[2][];
        int[] TrigPnt_buffer = new int[2] { 0, 0 };
        int[] TrigPnt_event = new int[2] { 0, 0 };
        bool TrigStart = true;
        #endregion

        string DefaultPrintScreenDir = "";
        string DefaultTraceDir = "";
        string DefaultReportDir = "";
        string PrintScreenDir = "";

        double[] MedieBattValue = new double[5] { 0, 0, 0, 0, 0 };
        double[] MedieBattValueOld = new double[5] { 0, 0, 0, 0, 0 };
     
        bool PerfCounterOk = true;

        #region DATI_STORICI
        string datalast = "";
        /// <summary>
        /// A fixed seed, so this generator produces the same sequence on every run.
        /// </summary>
        System.Random rnd_gen = new System.Random(2);
        #endregion

        #region SETTINGS
        /// <summary>
        /// Relative default until CheckSettingsDirectory replaces it with a path inside
        /// DeviceInfoHw.FolderPath; the retry inside SwSettingsLoad saves to this path.
        /// </summary>
        string SettingFilePath = "Settings.xml";
        string DefaultPresetDir = "";

        #endregion

        /// <summary>
        /// Copies the two caption lines of each of the six soft buttons from the given menu. For
        /// each button it sets the background from the named resource, or clears it when the name
        /// is empty, so an image from the previously loaded menu does not stay on a button that has
        /// none.
        /// </summary>
        private void LoadMenu(Menu menu)
        {
            btn1.Text1 = menu.Btn1AStr;
            btn1.Text2 = menu.Btn1BStr;
            btn2.Text1 = menu.Btn2AStr;
            btn2.Text2 = menu.Btn2BStr;
            btn3.Text1 = menu.Btn3AStr;
            btn3.Text2 = menu.Btn3BStr;
            btn4.Text1 = menu.Btn4AStr;
            btn4.Text2 = menu.Btn4BStr;
            btn5.Text1 = menu.Btn5AStr;
            btn5.Text2 = menu.Btn5BStr;
            btn6.Text1 = menu.Btn6AStr;
            btn6.Text2 = menu.Btn6BStr;

            if (menu.Btn1ImgResName != "")
            {
                SetGuiItemBackImage(btn1, menu.Btn1ImgResName);
            }
            else
            {
                btn1.BackgroundImage = null;
            }

            if (menu.Btn2ImgResName != "")
            {
                SetGuiItemBackImage(btn2, menu.Btn2ImgResName);
            }
            else
            {
                btn2.BackgroundImage = null;
            }

            if (menu.Btn3ImgResName != "")
            {
                SetGuiItemBackImage(btn3, menu.Btn3ImgResName);
            }
            else
            {
                btn3.BackgroundImage = null;
            }

            if (menu.Btn4ImgResName != "")
            {
                SetGuiItemBackImage(btn4, menu.Btn4ImgResName);
            }
            else
            {
                btn4.BackgroundImage = null;
            }

            if (menu.Btn5ImgResName != "")
            {
                SetGuiItemBackImage(btn5, menu.Btn5ImgResName);
            }
            else
            {
                btn5.BackgroundImage = null;
            }

            if (menu.Btn6ImgResName != "")
            {
                SetGuiItemBackImage(btn6, menu.Btn6ImgResName);
            }
            else
            {
                btn6.BackgroundImage = null;
            }
        }	

        /// <summary>
        /// Redraws the grid, then reloads the soft-key menu that matches SelectedMenu. When the
        /// trace is off, or the selected menu is none of the three handled ones, the trace menu is
        /// shown.
        /// </summary>
        private void SetTraceControl()
        {
            plotterPM.RedrawGrid();
            if (TraceStateVector == TraceState.OFF)
            {
                LoadMenuTrace(0);
            }
            else
            {
                if (SelectedMenu == MenuList.SCALE)
                    LoadMenuScale(1);
                else if (SelectedMenu == MenuList.TRACE)
                    LoadMenuTrace(0);
                else if (SelectedMenu == MenuList.MARKER_NORMAL_1)
                {
                    LoadMenuNormalMarker_1();
                    // FirstEnabledMarker() % 4 + 1 maps a marker index onto soft buttons 1 to 4;
                    // for example, marker 5 highlights button 2. A value of 0 is passed when no
                    // marker is on.
                    if (AtLeastOneMarkerEnabled())
                        UpdateMarkerButtons_1(FirstEnabledMarker() % 4 + 1);
                    else
                        UpdateMarkerButtons_1(0);
                }
                else LoadMenuTrace(0);
            }
        }         

        /// <summary>
        /// Returns the text up to and including the last digit, dot or comma. For example, "12.5
        /// dBm" gives "12.5" and true. Any text before the number is kept, so "x12dB" gives "x12".
        /// With no such character the result is false and out_string is empty. A null input throws
        /// on LastIndexOfAny.
        /// </summary>
        static bool ExtractNumFromString(string input_string, out string out_string)
        {
            out_string = "";
            bool Ok = false;
            int len = input_string.LastIndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', ',' });
            if (len >= 0)
            {
                Ok = true;
                out_string = input_string.Substring(0, len + 1);
            }
            return Ok;
        }

        #region NULL_FUNC
        /// <summary>
        /// Overloads that ignore their arguments and return 0. The last one has the same
        /// (IncrDirection, double) shape that the knob loop passes to KnobFunction.
        /// </summary>
        int Fnull()
        {
            return 0;
        }
        int Fnull(int val)
        {
            return 0;
        }
        int Fnull(double val)
        {
            return 0;
        }

        int Fnull(IncrDirection IncrDir, double IncrCount)
        {
            return 0;
        }
        #endregion

        /// <summary>
        /// Loads the logo bitmap and window icon from the embedded VECTOR.Resource1 resources. The
        /// company string selects which pair is used and sets the size and position of pictureBox2.
        /// Then label1 is placed 5 pixels to the right of the picture and shows the product name.
        /// </summary>
        void LoadLogo()
        {
            System.Resources.ResourceManager manager = 
                new System.Resources.ResourceManager("VECTOR.Resource1", 
                                                     System.Reflection.Assembly.GetExecutingAssembly());
            System.Drawing.Bitmap LogoVector = (Bitmap)manager.GetObject("RENSARALogo");
            System.Drawing.Icon resIcon = (Icon)manager.GetObject("RensaRa");

            if(DeviceInfoHw.Company=="RENSARA")
            {
                LogoVector = (Bitmap)manager.GetObject("RensaRaLogo");
                pictureBox2.Size = new Size(75, NCHAR_SC);
                pictureBox2.Location = new Point(NbufferGr, 441);
                resIcon = (Icon)manager.GetObject("RensaRa");                    
            }
            else
            {                
                LogoVector = (Bitmap)manager.GetObject("logoEvrivex");
                pictureBox2.Size = new Size(35,35);
                pictureBox2.Location = new Point(NbufferGr, 433);
                resIcon = (Icon)manager.GetObject("logoeladnew");
            }
            this.Icon = resIcon;
            label1.Location = new Point(pictureBox2.Location.X + pictureBox2.Size.Width+5,448);
            label1.Text = DeviceInfoHw.NameProduct;
            pictureBox2.BackgroundImage = LogoVector;            
        }

        /// <summary>
        /// InitializeComponent must come first because LoadLogo sets controls. The device info must
        /// be read before LoadLogo and before the folder paths are built, because both use Company
        /// and NameProduct. The paths take the form
        /// &lt;Documents&gt;\&lt;Company&gt;\&lt;Product&gt;\Saves\Printscreen and so on; this code
        /// builds the strings but does not create the folders.
        /// </summary>
        public PMForm()
        {
            InitializeComponent();
            CmdGetDeviceInfoHw(ref DeviceInfoHw);
            LoadLogo();

            string DocumentsDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            DefaultPrintScreenDir = string.Format("{0}\\{1}\\{2}\\Saves\\Printscreen", DocumentsDir, DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultTraceDir = string.Format("{0}\\{1}\\{2}\\Saves\\Trace", DocumentsDir, DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultReportDir = string.Format("{0}\\{1}\\{2}\\Saves\\Report", DocumentsDir, DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            DefaultPresetDir = string.Format("{0}\\{1}\\{2}\\Presets", DocumentsDir, DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
        }

        #region KNOB_THREAD
        /// <summary>
        /// Starts only when a knob is connected. RunKnobThread is set before Start so the loop
        /// finds it true on its first check.
        /// </summary>
        void StartKnobThread()
        {
            if (KnobConnected)
            {                
                KnobThread = new Thread(new ThreadStart(KnobThreadLoop));                
                RunKnobThread = true;
                KnobThread.Start();
            }
        }

        /// <summary>
        /// Clears the run flag and waits 300 ms, which covers about three 100 ms passes of the
        /// loop. If the thread is still alive, it waits up to 100 ms more and then aborts it.
        /// </summary>
        void StopKnobThread()
        {
            if(KnobThread!=null)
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
        /// Thread loop controllo manopola e rotary amplitude
        /// </summary>
        void KnobThreadLoop()
        {
            // start_knob_val is the encoder count at which the last turn was reported; each delta
            // is measured against it.
            int start_knob_val = 0;
            int knob_val = 0, KnobClick = 0;
            bool FirstRead = true;

            Stopwatch KeyBtn_timer;
            bool Startemit = false;

            // Times how long the knob button is held down.
            KeyBtn_timer = new Stopwatch();

            //attesa creazione oggetti allocati dal form
            while (FormLoaded==false)
            {
                // CurrentMenu and the controls it touches are created with the form, so the loop
                // polls every 100 ms until FormLoaded is set before it reads the knob.
                Thread.Sleep(100);
            }

            while (RunKnobThread)
            {
                // A negative return ends the loop after this pass and marks the knob as
                // disconnected. The message box is shown from this worker thread.
                int ret = PNA4500EncoderInterface.PNA4500EncoderInterfaceClass.ReadKnob(ref knob_val, ref KnobClick);
                if (ret < 0)
                {
                    MessageBox.Show("VNA_KnobReadValue returns " + ret.ToString());
                    KnobConnected = false;
                    RunKnobThread = false;
                }
                else
                {
                    #region KEY_PRESS_MANAGER
                    //Intercetta pressione pulsante e valutazione durata
                    if (KnobClick > 1)
                    {
                        // A KnobClick value above 1 counts as pressed. The timer starts on the
                        // first poll that sees the press, and KnobKeyFunction runs only when the
                        // release is seen more than 100 ms later, so shorter presses are ignored.
                        if (Startemit == false)
                        {
                            Startemit = true;
                            KeyBtn_timer.Restart();
                        }
                    }
                    else
                    {
                        if (Startemit == true)
                        {
                            KeyBtn_timer.Stop();
                            long LongKey = KeyBtn_timer.ElapsedMilliseconds;
                            if (LongKey > 100)
                            {
                                CurrentMenu.KnobKeyFunction();
                            }
                            Startemit = false;
                        }
                    }
                    #endregion

                    int delta = 0;

                    // The first reading only sets the baseline, so whatever count the encoder
                    // starts at is not reported as a turn.
                    if (FirstRead)
                    {
                        start_knob_val = knob_val;
                        FirstRead = false;
                    }
                    else
                    {
                        delta = knob_val - start_knob_val;
                        // Four raw counts make one step, and integer division truncates toward
                        // zero. A raw change of 3 gives 0, and the baseline stays where it was, so
                        // small moves add up. A raw change of 7 gives 1 step, and the baseline
                        // then moves to the current count, so the leftover 3 counts are dropped.
                        delta /= 4;
                    }

                    // A jump of more than 16000 steps (about 64000 raw counts) is not reported;
                    // the current count becomes the new baseline instead.
                    if (delta > 16000 || delta < -16000)  //CAMBIO VERSO
                    {
                        delta = 0;
                        start_knob_val = knob_val;
                    }

                    if(delta!=0)
                    {                        
                        // The direction goes as an enum and the size as a positive count. For
                        // example, a raw change of +12 becomes KnobFunction(Up, 3.0) and -12
                        // becomes KnobFunction(Down, 3.0). These menu calls run on the knob
                        // thread, not the UI thread.
                        if(delta>0)
                        {
                            CurrentMenu.KnobFunction(IncrDirection.Up, Convert.ToDouble(delta));
                            start_knob_val = knob_val;
                        }
                        else
                        {
                            CurrentMenu.KnobFunction(IncrDirection.Down, Convert.ToDouble(-1 * delta));
                            start_knob_val = knob_val;
                        }
                    }
                }
                // Sets the polling rate, about ten reads a second, which the 100 ms press
                // threshold and the 300 ms wait in StopKnobThread both rely on.
                Thread.Sleep(100);
            }
            Thread.Sleep(100);
        }
        #endregion

        #region PM_THREAD
        void StartPMThread()
        {
            PMThread = new Thread(new ThreadStart(PMThreadLoop));
            // The program can end while the thread still waits for a serial sensor that is not there.
            PMThread.IsBackground = true;
            // The flag is set before Start so that the loop runs its first pass.
            RunPMThread = true;
            PMThread.Start();
        }

        void StopPMThread()
        {
            // Only clears the flag and returns without waiting. The loop finishes its current pass
            // and then closes the sensor or port itself.
            if (PMThread != null && RunPMThread)
            {
                RunPMThread = false;
            }
        }

        void PMThreadLoop()
        {
            double Pwr = 0;
            string Serialnumber;
            short Ret;
            int IterCicle;

            while (RunPMThread)
            {
            	// Any exception in a pass is caught and ignored, and the loop goes on with the
            	// next pass in whatever state it was in.
            	try
            	{
		            // PMselect picks the sensor path: 0 is the USB sensor through usb_pm, 1 is the
		            // serial sensor driven by text commands; any other value does nothing in a
		            // pass.
		            switch (PMselect)
		            {
		                case 0:
		                    switch (PMThreadCurrentStatus)
		                    {
		                        case PMThreadStatus.Init:
                                    // When the serial device is still open, SM0 is sent three
                                    // times with NbufferGr ms after each, before the USB path
                                    // resets the plot and the labels.
                                    if (myFtdiDevice != null && myFtdiDevice.IsOpen)
                                    {
                                        SendWrCommand("SM0" + ";");
                                        Thread.Sleep(NbufferGr);
                                        SendWrCommand("SM0" + ";");
                                        Thread.Sleep(NbufferGr);
                                        SendWrCommand("SM0" + ";");
                                        Thread.Sleep(NbufferGr);
                                    }
                                    InitPlotCb();
		                            DisplayMeasCb("");
                                    LblErrorVisibleCb(false);
		                            plotterPM.ViewTrigger = false;
                                    DisplayInfosampling("");
                                    PMThreadCurrentStatus = PMThreadStatus.OpenConnection;
		                            break;

		                        case PMThreadStatus.OpenConnection:                                    
		                            // A new usb_pm object is created on every connection attempt,
		                            // so a failed one is never reused.
		                            PowerMeter = null;
		                            PowerMeter = new usb_pm();
		                            Serialnumber = "";
		                            Ret = PowerMeter.Open_Sensor(ref Serialnumber);
		                            // A return of 0 from Open_Sensor is handled as failure.
		                            // ConnectionError then sends the loop back here on the next
		                            // pass, so the loop keeps retrying once per refresh interval.
		                            if (Ret == 0)
		                            {
		                                PMThreadCurrentStatus = PMThreadStatus.ConnectionError;
		                                DisplaySensorModelCb("Mini-Circuits Sensor:");
		                            }
		                            else
		                            {
		                                PMThreadCurrentStatus = PMThreadStatus.SetPowerMeterParameter;
		                                SensModel = PowerMeter.GetSensorModelName();
		                                DisplaySensorModelCb("Mini-Circuits Sensor: " + SensModel);
		                                LblErrorVisibleCb(false);
		                            }
		                            break;

		                        // Sends the frequency and the units to the sensor and shows them.
		                        // The state is set to ReadPower before the units switch; a units
		                        // value not listed leaves the units label unchanged.
		                        case PMThreadStatus.SetPowerMeterParameter:
		                            CmdSetMeasFreq(PowerMeter, MeasuringFrequency.UiVal);
		                            CmdSetMeasUnits(PowerMeter, TracePwrUnitsVector);
		                            DisplayFreqCb(MeasuringFrequency.UiVal.ToString(FREQ_FORMAT));
                                    PMThreadCurrentStatus = PMThreadStatus.ReadPower;
		                            switch (TracePwrUnitsVector)
		                            {
		                                case TracePwrUnits.dBm:                                            
		                                    DisplayMeasUnitsCb("dBm");
		                                    break;
		                                case TracePwrUnits.mWatt:
		                                    DisplayMeasUnitsCb("mW");
		                                    break;
		                                case TracePwrUnits.dB:
		                                    DisplayMeasUnitsCb("dB");
		                                    break;
		                                case TracePwrUnits.Watt:
		                                    DisplayMeasUnitsCb("W");
		                                    break;
		                            }
		                            break;

		                        case PMThreadStatus.ReadPower:
		                            //leggo il sensore!
		                            if (PowerMeter.GetStatus() == 0)
		                            {
		                                PMThreadCurrentStatus = PMThreadStatus.ConnectionError;
		                            }
		                            else
		                            {
		                                Pwr = PowerMeter.ReadPower();
		                                Application.DoEvents();
		                                // dBm and dB readings are shown as they are. mW and W
		                                // readings go through AddPowerWatt, which in W mode
		                                // divides Pwr by 1000 through its ref parameter, so in W
		                                // mode the plot gets the value already divided by 1000.
		                                if (TracePwrUnitsVector == TracePwrUnits.dBm || TracePwrUnitsVector == TracePwrUnits.dB)
		                                {
		                                    AddPowerdBm(Pwr);
		                                }
		                                if (TracePwrUnitsVector == TracePwrUnits.mWatt || TracePwrUnitsVector == TracePwrUnits.Watt)
		                                {
		                                    if (AutoSetWscale == true)
		                                    {
		                                        VerifyAutoscale(Pwr);
		                                    }
		                                    AddPowerWatt(ref Pwr);
		                                }
		                                plotterPM.AddData(Pwr);
		                            }
		                            break;
		                        case PMThreadStatus.ConnectionError:
		                            PMThreadCurrentStatus = PMThreadStatus.OpenConnection;
		                            DisplayMeasCb("");
		                            LblErrorVisibleCb(true);
		                            break;
		                        // Calls CloseUPM on every pass while the state stays
		                        // CloseSerialSM; the USB path does not change the state here.
		                        case PMThreadStatus.CloseSerialSM:
		                            CloseUPM();
		                            break;
		                        default:
		                            LblErrorVisibleCb(false);
		                            break;
		                    }
		                    break;
		                case 1:
		                    // While changingCOM is set, every serial state does nothing except
		                    // CloseSerialSM, which runs so the port can still be closed.
		                    if (!changingCOM || PMThreadCurrentStatus == PMThreadStatus.CloseSerialSM)
		                    {
		                            switch (PMThreadCurrentStatus)
		                            {
		                                case PMThreadStatus.Init:
		                                    // A full restart: it stops any open port and searches
		                                    // again. Both the result of the search and the error
		                                    // path from ConnectionError come back through here.
		                                    StopCOM();
		                                    SearchSerial_UPM();
                                            if (NumberDeviceUSBPM > 0)
                                            {
                                                PMThreadCurrentStatus = PMThreadStatus.OpenConnection;
                                                DisplayMeasCb("");
                                                LblErrorVisibleCb(false);
                                            }
                                            else                
                                            {
                                                PMThreadCurrentStatus = PMThreadStatus.ConnectionError;
                                                DisplaySensorModelCb(DeviceInfoHw.Company + " Sensor:");
                                            }
		                                    break;
		                                case PMThreadStatus.OpenConnection:
		                                    if (CheckSerialPortUPM())
		                                    {                                                
                                                // A return of 1 from OpenSerial is handled as
                                                // failure.
                                                if (OpenSerial(SerialPortName) == 1)
		                                        {
		                                            PMThreadCurrentStatus = PMThreadStatus.ConnectionError;
                                                    DisplaySensorModelCb(DeviceInfoHw.Company + " Sensor:");
		                                        }
		                                        else
		                                        {
                                                    // timer2 belongs to the form, so it is enabled on
                                                    // the UI thread through BeginInvoke rather than from
                                                    // this thread.
                                                    BeginInvoke(new MyDelegate(() => timer2.Enabled = true));
		                                            LblErrorVisibleCb(false);
		                                            PMThreadCurrentStatus = PMThreadStatus.SetPowerMeterParameter;
                                                    DisplaySensorModelCb(DeviceInfoHw.Company + " Sensor:" + SerialPortName);
                                                    StreamDatiActive = true;
		                                            // Sends SM0 every NbufferGr ms until
		                                            // StreamDatiActive becomes false, then sends the
		                                            // fixed start-up command sequence, with NbufferGr ms
		                                            // after each command.
		                                            while (StreamDatiActive)
		                                            {
		                                                SendWrCommand("SM0" + ";");
		                                                Thread.Sleep(NbufferGr);
		                                            }
		                                            SendWrCommand("HI" + ";");
		                                            Thread.Sleep(NbufferGr);
		                                            SendWrCommand("VSM" + ";");
		                                            Thread.Sleep(NbufferGr);
		                                            SendWrCommand("SE11234" + ";");
		                                            Thread.Sleep(NbufferGr);
		                                            SendWrCommand("TE0" + ";");
		                                            Thread.Sleep(NbufferGr);
		                                            SendWrCommand("SE0" + ";");
		                                            Thread.Sleep(NbufferGr);
		                                        }
		                                    }
		                                    else
		                                    {
                                                PMThreadCurrentStatus = PMThreadStatus.ConnectionError;
                                                DisplaySensorModelCb(DeviceInfoHw.Company + " Sensor:");
		                                    }
		                                    break;
		                                // Resends SM0, clears TriggerFind and empties the plot on
		                                // every pass. The state does not change here.
		                                case PMThreadStatus.WaitStartRead:
		                                    SendWrCommand("SM0" + ";");
		                                    TriggerFind = false;
		                                    plotterPM.InitData();
		                                    break;
		                                // The state is set to ReadPower before the mode switch, so
		                                // a ModeWork value that is none of the listed cases still
		                                // moves on to reading.
		                                case PMThreadStatus.SetPowerMeterParameter:
		                                    DisplayFreqCb(MeasuringFrequency.UiVal.ToString(FREQ_FORMAT));
                                            PMThreadCurrentStatus = PMThreadStatus.ReadPower;
		                                    switch (TracePwrUnitsVector)
		                                    {
		                                        case TracePwrUnits.dBm:                                            
		                                            DisplayMeasUnitsCb("dBm");
		                                            break;
		                                        case TracePwrUnits.mWatt:
		                                            DisplayMeasUnitsCb("mW");
		                                            break;
		                                        case TracePwrUnits.dB:
		                                            DisplayMeasUnitsCb("dB");
		                                            break;
		                                        case TracePwrUnits.Watt:
		                                            DisplayMeasUnitsCb("W");
		                                            break;
		                                    }
		                                    switch (ModeWork)
		                                    {
		                                        case (int)ModeVar.m_Trigger:    //trigger                                                    
		                                            // Trigger mode: waits for StreamDatiActive to clear,
		                                            // then sends SA000, then the pending subcommand,
		                                            // then SA100, with NbufferGr ms after each command.
		                                            StreamDatiActive = true;
		                                            while (StreamDatiActive)
		                                            {
		                                                SendWrCommand("SM0" + ";");
		                                                Thread.Sleep(NbufferGr);
		                                            }
		                                            SendWrCommand("SA000" + ";");
		                                            Thread.Sleep(NbufferGr);
		                                            SetSubCommandPM();
		                                            Thread.Sleep(NbufferGr);
		                                            SendWrCommand("SA100" + ";");
		                                            Thread.Sleep(NbufferGr);
                                                    PMThreadCurrentStatus = PMThreadStatus.ReadPower;
		                                            break;
		                                        case (int)ModeVar.m_CW:
		                                        case (int)ModeVar.m_MEM:
		                                        case (int)ModeVar.m_Buffer:
		                                            // Continuous modes first show Period_Continue.
		                                            // Unlike the trigger branch, StreamDatiActive is not
		                                            // set to true first, so the SM0 loop runs only if
		                                            // the flag is still true. It then sends SA000, the
		                                            // subcommand and SM2;.
		                                            string StringCont = Period_Continue.ToString();
		                                            DisplayInfosampling(StringCont);
		                                            while (StreamDatiActive)
		                                            {
		                                                SendWrCommand("SM0" + ";");
		                                                Thread.Sleep(NbufferGr);
		                                            }
		                                            SendWrCommand("SA000" + ";");
		                                            Thread.Sleep(NbufferGr);
		                                            SetSubCommandPM();
		                                            Thread.Sleep(NbufferGr);
		                                            string modi="SM2;";
		                                            SendWrCommand(modi);
		                                            Thread.Sleep(NbufferGr);
                                                    PMThreadCurrentStatus = PMThreadStatus.ReadPower;
		                                            break;
		                                    }
		                                    break;
		                                case PMThreadStatus.ReadPower:
		                                    // Only trigger mode sends a command (RP) on each pass.
		                                    // In CW, MEM and Buffer modes the pass sends nothing.
		                                    switch (ModeWork)  //modo di lavoro
		                                    {
		                                        case (int)ModeVar.m_CW:
		                                            break;
                                                case (int)ModeVar.m_MEM:                                                
		                                        case (int)ModeVar.m_Buffer:        //CONTINUE sampling mode
		                                            break;
		                                        case (int)ModeVar.m_Trigger:    //trigger
		                                            SendWrCommand("RP" + ";");
		                                            break;
		                                    }
		                                    break;
                                        // Updates the markers and refreshes the plot on every pass
                                        // while this state holds.
                                        case PMThreadStatus.AnalyzeTrig:
                                            //analyze trigger
                                            SetMksInMainLoop();
                                            RefreshPlotCb();
                                            break;
		                                // Shows the error label and stays in this state; nothing
		                                // in this loop leaves SerialError.
		                                case PMThreadStatus.SerialError:
		                                    //mostra stato errori di seriale
		                                    DisplayMeasCb("");
		                                    LblErrorVisibleCb(true);
		                                    break;
		                                case PMThreadStatus.ConnectionError:
                                            // The serial path goes back to Init for a full port
                                            // search, while the USB path goes straight back to
                                            // OpenConnection.
                                            PMThreadCurrentStatus = PMThreadStatus.Init;
		                                    DisplayMeasCb("");
		                                    LblErrorVisibleCb(true);
                                            break;
                                        case PMThreadStatus.CloseSerialSM:
		                                    StreamDatiActive = true;
		                                    // Caps the SM0 loop at 100 sends, so closing takes at
		                                    // most about 100 times NbufferGr ms even if the flag
		                                    // never clears.
		                                    IterCicle = 100;
		                                    while (StreamDatiActive)
		                                    {
		                                        SendWrCommand("SM0" + ";");
		                                        Thread.Sleep(NbufferGr);
		
		                                        IterCicle--;
		                                        if (IterCicle <= 0)
		                                        {
		                                            break;
		                                        }
		                                    }
		
		                                    // Then SA000 is sent and the port is closed. The state
		                                    // does not change here, so this runs again on every
		                                    // later pass until another part changes it.
		                                    SendWrCommand("SA000" + ";");
		
		                                    Thread.Sleep(NbufferGr);
		                                    CloseUPM();
                                            Thread.Sleep(100);
		                                    break;
		                            }
		                    }
		                    break;
		            }
		
		            //aspetto prima di trasmettere il prossimo comando
		            Thread.Sleep((int)UIResfreshTime);
		            Application.DoEvents();
		        }
		        catch(Exception)
            	{
            	}
            }
            // Runs once after RunPMThread is cleared, and closes the connection that matches the
            // current PMselect. Both handles are then set to null, so the next start has to open
            // the sensor or port again.
            if (PMselect == 0)
            {
                if (PowerMeter != null)
                    PowerMeter.CloseConnection();
            }
            else if (PMselect == 1)
            {
                StopCOM();
            }
            PowerMeter = null;
            myFtdiDevice = null;
        }

        /// <summary>
        /// Builds subcommands from the current fields. FS carries the frequency times 1,000,000 as
        /// 12 digits. AS carries the sampling rate as 7 digits and the sample count as 5 digits.
        /// Init sends both, 200 ms apart. Any other GO_command value sends nothing.
        /// </summary>
        void SetSubCommandPM()
        {
            string SendCommand;
            switch (GO_command)
            {
                case SubCommand.Freq:
                    {
                        // Convert.ToUInt32 rounds to the nearest whole number and throws
                        // OverflowException for results outside 0 to 4,294,967,295, which the PM
                        // loop catches and ignores.
                        UInt32 FreqSet = Convert.ToUInt32(MeasuringFrequency.UiVal * 1000000.0);
                        SendCommand = "FS" + FreqSet.ToString("D12") + ";";
                        SendWrCommand(SendCommand);
                        break;
                    }
                case SubCommand.Sampling:
                    {
                        SendCommand = "AS" + Freq_Sampling_Continue.ToString("D7") + NSample_Continue.ToString("D5") + ";";
                        SendWrCommand(SendCommand);
                        break;
                    }
                case SubCommand.Init:
                    {
                        UInt32 FreqSet = Convert.ToUInt32(MeasuringFrequency.UiVal * 1000000.0);
                        SendCommand = "FS" + FreqSet.ToString("D12") + ";";
                        SendWrCommand(SendCommand);
                        Thread.Sleep(200);
                        SendCommand = "AS" + Freq_Sampling_Continue.ToString("D7") + NSample_Continue.ToString("D5") + ";";
                        SendWrCommand(SendCommand);
                        break;
                    }
            }
        }
        private void AddPowerdBm(double Pwr)
        {
        	// Shows nothing while the port is closing. Otherwise values below -99 show LOW, values
        	// above 99 show HIGH, and the rest show with a sign from the three-part format: 3
        	// shows "+3.00", -12.5 shows "-12.50", and 0 shows "+0.00".
        	if( PMThreadCurrentStatus != PMThreadStatus.CloseSerialSM ){
            if (Pwr < -99)
                DisplayMeasCb("LOW");
            else if (Pwr > 99)
                DisplayMeasCb("HIGH");
            else
                DisplayMeasCb(Pwr.ToString("+##0.00;-##0.00;+##0.00"));
        	}
        }

        /// <summary>
        /// Changes dBm to mW as 10^(dBm/10); for example, 20 dBm gives 100 mW.
        /// </summary>
        private double ConvertTomW(double Pwr)
        {
            double Valuedbm = Math.Pow(10.0, Pwr / 10.0);
            return Valuedbm;
        }

        /// <summary>
        /// The same as ConvertTomW, divided by 1000; for example, 20 dBm gives 0.1 W.
        /// </summary>
        private double ConvertToW(double Pwr)
        {
            double Valuedbm = Math.Pow(10.0, Pwr / 10.0) / 1000.0;
            return Valuedbm;
        }

        /// <summary>
        /// Takes watts and gives dBm: 0.1 W gives 10·log10(100) = 20 dBm. An input of 0 gives
        /// negative infinity and a negative input gives NaN.
        /// </summary>
        private double ConvertTodBm(double Pwr)
        {
            double Valuedbm = 10.0 * Math.Log10(1000.0 * Pwr);
            return Valuedbm;
        }

        /// <summary>
        /// Pwr is tested on the scale it arrives in. In mW mode it stays the same and the text
        /// depends on its size: below 0.0001 gives LOW, above 32000 gives HIGH, above 0.1 uses the
        /// first format, and the rest use the second. In W mode, Pwr is divided by 1000 in every
        /// branch; for example, 2500 comes back as 2.5 with its W text. In any other unit the
        /// result is an empty string and Pwr is unchanged.
        /// </summary>
        private string CalculatePowerWatt(ref double Pwr)
        {
            string ValueStr = "";
            if (TracePwrUnitsVector == TracePwrUnits.mWatt)
            {
                if (Pwr < 0.0001)
                    ValueStr = "LOW";
                else if (Pwr > 32000)
                    ValueStr = "HIGH";
                else
                {
                    if (Pwr > 0.1)
                        ValueStr = Pwr.ToString(AMPL_MWATT1_FORMAT);
                    else
                        ValueStr = Pwr.ToString(AMPL_MWATT2_FORMAT);
                }
            }
            else if (TracePwrUnitsVector == TracePwrUnits.Watt)
            {
                // The LOW and HIGH limits are compared before the division by 1000.
                if (Pwr < 0.1)
                {
                    Pwr = Pwr / 1000;
                    ValueStr = "LOW";
                }
                else if (Pwr > 32000)
                {
                    Pwr = Pwr / 1000;
                    ValueStr = "HIGH";
                }
                else
                {
                    Pwr = Pwr / 1000;
                    ValueStr = Pwr.ToString(AMPL_WATT_FORMAT);
                }
            }
            return (ValueStr);
        }

        /// <summary>
        /// Pwr is passed by ref so that the caller, which plots the value next, gets the W value
        /// after the division.
        /// </summary>
        private void AddPowerWatt(ref double Pwr)
        {
            string PowerStr = CalculatePowerWatt(ref Pwr);
            DisplayMeasCb(PowerStr);
        }
        #endregion //PM_THREAD        

        #region CHECK_FUNCTION
        /// <summary>
        /// Creates the settings folder if it does not exist and points SettingFilePath at
        /// Settings.xml inside it. It must run before SwSettingsLoad so that the save-and-retry
        /// path writes into that folder.
        /// </summary>
        void CheckSettingsDirectory()
        {
            string path = DeviceInfoHw.FolderPath;
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            SettingFilePath = Path.Combine(path, "Settings.xml");
        }
        #endregion


        /// <summary>
        /// Reads the PM section field by field into the live parameters. An exception part way
        /// through leaves the fields read so far updated. If SaveOnLoadException is set, any
        /// failure saves the current values to SettingFilePath and loads that file once with the
        /// flag off. Otherwise, or when that second load fails, the error is shown in a message
        /// box. The retry uses SettingFilePath even when FilePath is a different file.
        /// </summary>
        private void SwSettingsLoad(string FilePath, bool SaveOnLoadException)
        {
            Xmlconfig xmloption;
            string msg;
            string nome_mk;
            int count;

            MethodInvoker methodInvokerDelegate1 = null;
            MethodInvoker methodInvokerDelegate2 = null;
            try
            {
                xmloption = new Xmlconfig(FilePath, false);
                // Missing entries read as 0, so a file without the PM section (written by another
                // mode first) fails here and gets the present values, as a missing file does.
                if (!xmloption.ExistNode("/Settings/PM"))
                    throw new System.Xml.XmlException("No PM settings in " + FilePath);

                MeasuringFrequency.UiVal = Convert.ToDouble(xmloption.Settings["PM"]["FREQ"]["MEAS"].floatValue);

                TraceStateVector = xmloption.Settings["PM"]["TRACE"]["TRACE1"]["STATE"].boolValue ? TraceState.ON : TraceState.OFF;
                RefLevel[0].UiVal = Convert.ToDouble(xmloption.Settings["PM"]["TRACE"]["TRACE1"]["REFLEVEL0"].floatValue);
                RefPosition[0].UiVal = Convert.ToDouble(xmloption.Settings["PM"]["TRACE"]["TRACE1"]["POSITION0"].intValue);
                PointPerDiv[0].UiVal = Convert.ToDouble(xmloption.Settings["PM"]["TRACE"]["TRACE1"]["SCALE0"].floatValue);

                RefLevel[1].UiVal = Convert.ToDouble(xmloption.Settings["PM"]["TRACE"]["TRACE1"]["REFLEVEL1"].floatValue);
                RefPosition[1].UiVal = Convert.ToDouble(xmloption.Settings["PM"]["TRACE"]["TRACE1"]["POSITION1"].intValue);
                PointPerDiv[1].UiVal = Convert.ToDouble(xmloption.Settings["PM"]["TRACE"]["TRACE1"]["SCALE1"].floatValue);

                TraceDisplayModeVector = GetTraceDisplayMode(xmloption.Settings["PM"]["TRACE"]["TRACE1"]["DISPLAYMODE"].intValue);
                TracePwrUnitsVector = GetTraceFormat(xmloption.Settings["PM"]["TRACE"]["TRACE1"]["FORMAT"].intValue);                

                nome_mk = "";                
                // Restores marker n from the MKn string, for the eight markers.
                for (count = 0; count < 8; count++)
                {
                    nome_mk = string.Format("MK{0}", count);
                    LoadMkStatusFromString(xmloption.Settings["PM"]["SETUP"][nome_mk].Value, count);
                }

                // This value becomes the PM loop's sleep. A missing entry reads as 0, so the loop
                // would then pause for 0 ms.
                UIResfreshTime = xmloption.Settings["PM"]["SETUP"]["REFRESHTIME"].intValue;

                // Only the exact text "on" shows the keyboard icon; any other value hides it. The
                // load can run off the UI thread, so in that case the visibility change is queued
                // with BeginInvoke.
                if (xmloption.Settings["PM"]["SETUP"]["SCREENKEYBOARD"].Value == "on")
                {
                    EnableOnScreenKeyboard = true;
                    if (pictureBoxKeyboard.InvokeRequired)
                    {
                        if(methodInvokerDelegate1==null)
                            pictureBoxKeyboard.BeginInvoke(methodInvokerDelegate1=delegate()
                            {
                                pictureBoxKeyboard.Visible = true;
                            });
                    }
                    else
                    {
                        pictureBoxKeyboard.Visible = true;
                    }
                }
                else
                {
                    EnableOnScreenKeyboard = false;
                    if (pictureBoxKeyboard.InvokeRequired)
                    {
                        if (methodInvokerDelegate2 == null)
                            pictureBoxKeyboard.BeginInvoke(methodInvokerDelegate2 = delegate()
                                {
                                    pictureBoxKeyboard.Visible = false;
                                });
                    }
                    else
                    {
                        pictureBoxKeyboard.Visible = false;
                    }
                }
                
                //PM
                PMselect = xmloption.Settings["PM"]["SETUP"]["TYPE"].intValue;
                // PMselect, just above, chooses the USB or serial branch in the PM loop on its
                // next pass.
                SerialPortName = xmloption.Settings["PM"]["SETUP"]["COM"].Value;
                Freq_Sampling_Continue = xmloption.Settings["PM"]["SETUP"]["FREQSAMPLING"].intValue;
                NSample_Continue = xmloption.Settings["PM"]["SETUP"]["NSAMPLE"].intValue;
                // Runs after both sampling values are read, so that the period shown later by the
                // serial setup matches them.
                CalculatePeriodSampling();
                TrigLevel.UiVal = Convert.ToDouble(xmloption.Settings["PM"]["SETUP"]["TRIGLEV"].floatValue);
                // Copied into the plotter because the plotter keeps its own copy of the trigger
                // level.
                plotterPM.TrigLevel = TrigLevel.UiVal;
                TrigDir = xmloption.Settings["PM"]["SETUP"]["TRIGDIR"].boolValue ? IncrDirection.Up : IncrDirection.Down;
                Trig_PreTrigIndex.UiVal = xmloption.Settings["PM"]["SETUP"]["PRETRIGINDEX"].intValue;

                ViewMin = xmloption.Settings["PM"]["SETUP"]["POWERMIN"].boolValue;
                ViewAVG = xmloption.Settings["PM"]["SETUP"]["POWERAVG"].boolValue;
                ViewMax = xmloption.Settings["PM"]["SETUP"]["POWERMAX"].boolValue;
                OffsetPWR.UiVal = Convert.ToDouble(xmloption.Settings["PM"]["SETUP"]["OFFSET"].floatValue);
                Relative.UiVal = Convert.ToDouble(xmloption.Settings["PM"]["SETUP"]["RELATIVE"].floatValue);
                AutoSetWscale = xmloption.Settings["PM"]["SETUP"]["AUTOSCALE"].boolValue;                
                // Runs after OffsetPWR and Relative are loaded, so that the label shows the new
                // values.
                UpdateOffsetLbl();

                // If the PM loop is reading, it moves back to setup, so that the USB branch sends
                // the new frequency and units again, or the serial branch restarts the stream with
                // the new sampling settings.
                if (PMThreadCurrentStatus == PMThreadStatus.ReadPower)
                {
                    PMThreadCurrentStatus = PMThreadStatus.SetPowerMeterParameter;
                }
                
                // The third set of scale values is read last, so a failure here comes after the
                // earlier settings have been applied.
                RefLevel[2].UiVal = Convert.ToDouble(xmloption.Settings["PM"]["TRACE"]["TRACE1"]["REFLEVEL2"].floatValue);
                RefPosition[2].UiVal = Convert.ToDouble(xmloption.Settings["PM"]["TRACE"]["TRACE1"]["POSITION2"].intValue);
                PointPerDiv[2].UiVal = Convert.ToDouble(xmloption.Settings["PM"]["TRACE"]["TRACE1"]["SCALE2"].floatValue);
            }
            catch (Exception exc)
            {
                if (SaveOnLoadException)
                {
                    // Writes the current values to the file so that the second load finds every
                    // entry; with the flag off, the retry cannot loop again.
                    SwSettingsSave(SettingFilePath);
                    SwSettingsLoad(SettingFilePath, false);       //riprova caricamento
                }
                else
                {
                    msg = "Load settings error (old file settings) \n" + exc.Message;
                    MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }            
        }
    }
}
