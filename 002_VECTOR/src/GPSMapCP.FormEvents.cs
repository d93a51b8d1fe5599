/************************************************************************/
/* GPSMap Control Panel                                                 */
/************************************************************************/

using System;
using System.Drawing;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using PNA4500DllInterface;
using PNA4500EncoderInterface;
using PNA4500batteryInteface;
using System.Resources;
using System.Reflection;
using System.Reflection.Emit;
using System.Diagnostics;
using System.Numerics;
using System.Globalization;

namespace VECTOR
{
    public partial class GPSMapCP : Form, IRemoteCmd
    {
        /// <summary>
        /// Runs the whole startup in a fixed order. The battery device is opened before timer1
        /// starts. Debug and battery logs are created next, then default trace settings, the knob
        /// and the hardware. Settings, menus and the plot are prepared before the VNA thread
        /// starts. The loading form shows progress throughout and is closed on every return path.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Blocks the UI thread for one timer1 interval before any device is touched.
            System.Threading.Thread.Sleep(timer1.Interval);
            if (!IsBatteryDevHandleOpened)
            {
                // The battery handle is opened only when GetIdDeviceForBattery returns exactly 1.
                // On any other result that method has already released the HID layer and shown an
                // error, so the flag stays false and timer1_Tick never tries to read the battery.
                IdBattery = GetIdDeviceForBattery();
                if (IdBattery == 1)
                {
                    if (OpenBattery(0) == 1)
                        IsBatteryDevHandleOpened = true;
                }
            }
            // Enabled only after the battery attempt, so every tick sees the final value of
            // IsBatteryDevHandleOpened.
            timer1.Enabled = true;
            // Shown modeless with this form as owner. The SetLblMsg calls below update its step
            // text until it is closed.
            LoadForm = new LoadingForm();
            LoadForm.Show(this);
            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Init performance Monitor", DeviceInfoHw.Company);
            InitProcessCounter();


            this.Location = new System.Drawing.Point(0, 0);
            // Debug mode forces service mode on, so any debug start also gets the service
            // features.
            ServiceMode = LoadServiceStatus();            
            
            DebugMode = LoadDebugStatus();
            if (DebugMode == true)
            {
                ServiceMode = true;
            }

            DebugBatteryMode = LoadBatteryDebugStatus();

            // In service mode the start frequency may range from 0.1 to 550 in place of the normal
            // limits.
            if (ServiceMode) // Max/Min Start Frequency
            { 
                MinFreq = 0.1;
                MaxFreq = 550d;
            } 
            // One timestamp is shared by the debug and battery log names and their start lines, so
            // logs from the same start carry the same suffix.
            DateTime dt = DateTime.Now;
            // Apertura file di LOG per Debug
            if (DebugMode)
            {
                if (LogDebugFile == null)
                {
                    // The name is built from the year and two-digit month, day, hour, minute and
                    // second, joined by underscores.
                    string componi = "DebugLog_{0}_{1}_{2}_{3}_{4}_{5}.txt";                    
                    string fileName = String.Format(componi, dt.Year.ToString(), dt.Month.ToString("00"), dt.Day.ToString("00"), dt.Hour.ToString("00"), dt.Minute.ToString("00"), dt.Second.ToString("00"));
                    // The name is built only while LogDebugFile is null, so a later load in the
                    // same process appends to the same file instead of starting a new one.
                    LogDebugFile = String.Format("{0}\\{1}\\{2}\\Saves\\{3}", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct, fileName);
                }
                // The second argument opens the file in append mode. The writer is disposed in the
                // finally block so the line is flushed and the file released even if WriteLine
                // throws.
                TextWriter tsw = new StreamWriter(LogDebugFile, true);
                try
                {
                    tsw.WriteLine(dt.ToShortTimeString() + " " + dt.ToShortDateString() + " Start Debug Tetra");
                }
                finally
                {
                    if(tsw!=null)
                        ((IDisposable)tsw).Dispose();
                }
            }
            
            // Apertura file di LOG per Battery
            if (DebugBatteryMode)
            {
                if (LogDebugBatFile == null)
                {
                    // The stopwatch is created and started only together with the first battery
                    // log name.
                    logBatStopWatch = new Stopwatch();
                    logBatStopWatch.Start();
                    string componi = "BatteryLog_{0}_{1}_{2}_{3}_{4}_{5}.csv";
                    string fileName = String.Format(componi, dt.Year.ToString(), dt.Month.ToString("00"), dt.Day.ToString("00"), dt.Hour.ToString("00"), dt.Minute.ToString("00"), dt.Second.ToString("00"));
                    LogDebugBatFile = String.Format("{0}\\{1}\\{2}\\Saves\\{3}", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct, fileName);                    
                }
                TextWriter twC = new StreamWriter(LogDebugBatFile, true);
                try
                {
                    twC.WriteLine(dt.ToShortTimeString() + " " + dt.ToShortDateString() + " Start BATTERY Log..." + Environment.NewLine);
                    // CSV header: "DateTime," followed by each plotter_scan.info2 entry and a
                    // comma, so the header ends with a trailing comma. The appended NewLine plus
                    // WriteLine leaves an empty line after it.
                    string confIntestaz = "DateTime,";
                    for (int ii = 0; ii < plotter_scan.info2.Length; ii++)
                    {
                        confIntestaz += plotter_scan.info2[ii] + ",";
                    }
                    confIntestaz += Environment.NewLine;
                    twC.WriteLine(confIntestaz);
                }
                finally
                {
                    if (twC != null)
                        ((IDisposable)twC).Dispose();
                }
            }

            
            // Default trace is on, measuring S21 in log magnitude. It is set before the markers
            // and scales are created.
            TraceStateVector = TraceState.ON;
            TraceMeasVector = TraceMeas.S21;
            TraceFormatVector = TraceFormat.LogMag;

            /* creazione marker */
            CreateMarkers();

            /* inizializzazione range asse x e scale */
            SetScaleDefaultParameter();
            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Start UI Management", DeviceInfoHw.Company);
            bool fHwConnected = false;
            int ret = 0;
            // When the knob is enabled in settings, OpenKnobConnection must return 0. Any other
            // value is shown to the user and the form is closed before hardware setup.
            if (LoadUseKnobStatus())
            {
                ret = PNA4500EncoderInterfaceClass.OpenKnobConnection();
                KnobConnected = (ret == 0);
                if (KnobConnected == false)
                {
                    MessageBox.Show("VNA_KnobOpenConnection() returns " + ret.ToString(), "Keyboard error");
                    // Close is called from inside Load, so loading ends here.
                    Close();
                    LoadForm.Close();
                    return;
                }
                else
                {
                    //Thread Encoder Polling in Background
                    StartKnobThread();
                }
            }
            /************************************************************************/
            /*     HARDWARE CONFIGURATION                                           */
            /************************************************************************/
            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "Configuring Hardware", DeviceInfoHw.Company);
            fHwConnected = false;            
            // Without hardware fHwConnected is forced true, so the VNA thread is still started at
            // the end of loading.
            UseHW = LoadUseHwStatus();
            if (UseHW == true)
            {                
                // The plot is set to the maximum span, and the measurement and FPGA parameters are
                // pushed before StartHwManagemt is called. If the push fails, loading stops at
                // once.
                ChangePlotParams(MaxFrequencySpan.UiVal);
                ret = CmdSetParamsBeforeStart((uint)MeasurementConfig, HwFpgaConfigUI, WinType);
                if (ret != 0)
                {
                    MessageBox.Show("CmdSetParamsBeforeStart() failed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // SoftClose sets FlagCloseSoftware and closes; loading ends here.
                    SoftClose();
                    LoadForm.Close();
                    return;
                }
                // 0 means the hardware started. Any other code is turned into text by
                // DecodingDeviceInfoHwError and shown. Unlike the failure above, this path does
                // not return: loading continues with fHwConnected false, so only the VNA thread
                // start is skipped.
                ret = PNA4500DllInterfaceClass.StartHwManagemt();
                string s = "VNA StartHwManagemt ";
                string l;
                l = "";
                l = DeviceInfoHw.DecodingDeviceInfoHwError(ret);
                s = s + l;
                if (ret == 0)
                    fHwConnected = true;
                if (fHwConnected == false)
                {
                    MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SoftClose();
                }
            }
            else
                fHwConnected = true;
            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "LoadSettings", DeviceInfoHw.Company);
            // The settings directory is checked before SwSettingsLoad reads SettingFilePath.
            // Auto-calibration, when enabled, runs after the load and before SwSettingsCheck.
            CheckSettingsDirectory();            
            
            SwSettingsLoad(SettingFilePath, true, false);
            
            // *** TARATURA ALLA PRIMA ACCENSIONE ***
            if (EnableAutoTaraturaIniziale)
                AttivaAutoTaratura();
            
            SwSettingsCheck();
            
            LoadMenuFreqMode(1);
            
            CheckSavesDirectory();
            CheckPresetDirectory();
            // The plotter is configured, initialised and its grid drawn before the acquisition
            // thread is started below.
            SettaPlotter(); 
            InitPlot(true);
            
            plotter_scan.RedrawGrid();

            //se hardware connected start Thread VNA
            if (fHwConnected)
            {
                StartVnaThread();
            }

            // The markers created by CreateMarkers are handed to the plotter only after the VNA
            // thread has been started.
            plotter_scan.markers = markers;
            
            LoadForm.SetLblMsg(DeviceInfoHw.NameProduct, "", DeviceInfoHw.Company);
            LoadForm.Close();
            Activate();
            // Set last, so FormLoaded is true only after every startup step has run.
            FormLoaded = true;

        }

        /// <summary>
        /// Raises FlagCloseSoftware before Close so the flag is already set while FormClosing runs.
        /// Used on hardware start failures and when the battery reports shutdown.
        /// </summary>
        private void SoftClose()
        {
            FlagCloseSoftware = true;
            Close();
        }

        /// <summary>
        /// Maps a pixel X to an index of plotter_scan.Ydata by proportion across the plot width.
        /// Example: Width 460, borders 50 and 10 give a width of 400. With 201 samples, x=250 gives
        /// pos 200, 201/400*200=100.5, so index 100. On an exception, such as missing Ydata, it
        /// returns 0.
        /// </summary>
        private int TrovaIdxPlot(Point pt)
        {
            int c = 0;
            try
            {
                // X is clamped inside the borders first, so a point outside the plot maps to the
                // first or last column rather than to a negative or too-large index.
                if (pt.X < plotter_scan.BorderLeft)
                    pt.X = plotter_scan.BorderLeft + 1;

                int limX = plotter_scan.Width - plotter_scan.BorderRight;
                if (pt.X > limX)
                    pt.X = limX - 1;

                int pos = pt.X - plotter_scan.BorderLeft; // valore relativo

                int width = plotter_scan.Width - plotter_scan.BorderLeft - plotter_scan.BorderRight;
                double hh = (double)((double)plotter_scan.Ydata.Length / (double)width * pos);
                c = (int)(hh);
                // Rounding can reach Ydata.Length at the right edge, so the index is pulled back
                // to the last sample.
                if (c >= plotter_scan.Ydata.Length)
                    c = plotter_scan.Ydata.Length - 1;
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
            return c;
        }

        private void plotter_scan_MouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Shows "freq MHz level dB" 10 px to the right of pointCursor. The level is the Ydata
        /// sample under the cursor column. Outside the plot area CalcFreqFromPlot returns false and
        /// the label is cleared.
        /// </summary>
        private void UpdateCursorGraph()
        {
            try
            {
                double freq = 0;
                int p = TrovaIdxPlot(pointCursor);
                double y = 0;
                y = plotter_scan.Ydata[p];

                if (CalcFreqFromPlot(ref pointCursor, ref freq))
                {
                    // "###.####" prints up to four decimals and drops trailing zeros.
                    string s2 = String.Format("{0}MHz {1}dB", freq.ToString("###.####"), y.ToString("##0.0"));

                    plotter_scan.CursorStringPoint = new System.Drawing.Point(pointCursor.X + 10, pointCursor.Y);
                    plotter_scan.SetCursorString(s2, plotter_scan.CursorStringColor);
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
        /// Fills CoordXPowerVal with npower+1 pixel X positions of channel edges. The centre
        /// channel's edges go at np/2-1 and np/2, and the rest step outward by one channel width,
        /// divCursor*MinimumSpan. Edges outside the plot get -1.
        /// </summary>
        private void CalculateCPlinePoint(int npower)
        {
            int index = 0;
            int divCursor = 0;
            double max = 0;
            double min = 0;
            double stepc_XAxis = 0;
            int indpos = 0;

            int np = npower + 1; //number power+1
            plotter_scan.CoordXPowerVal = new double[np];
            divCursor = FilterBwPresetStep[BwFilterIdx.UiVal];
            double sp = CenterFreqManual.UiVal;
            double sspan;
            // divCursor/2 is integer division. Example: step 5, MinimumSpan 0.1, centre 100 give a
            // half-width of 2*0.1=0.2, so min 99.8 and max 100.2. Neighbours then sit 0.5 further
            // out, at 99.3, 100.7, 101.2.
            sspan = divCursor / 2 * MinimumSpan;
            max = sp + sspan;
            min = sp - sspan;
            // The centre edges are written only when on screen. Otherwise they keep the 0 of the
            // newly created array rather than -1.
            if (CalcCoordXFromFreq(min) > 0)
            {
                plotter_scan.CoordXPowerVal[np / 2 - 1] = CalcCoordXFromFreq(min);
            }

            if (CalcCoordXFromFreq(max) > 0)
            {
                plotter_scan.CoordXPowerVal[np / 2] = CalcCoordXFromFreq(max);
            }
            index = np / 2 - 1;

            stepc_XAxis = min;

            // For npower=4, np=5: the centre edges fill slots 1 and 2, this loop fills slot 0, and
            // the next loop fills slots 3 and 4.
            for (int j = index - 1; j >= 0; j--)
            {
                indpos = j;
                stepc_XAxis = stepc_XAxis - (divCursor * MinimumSpan);

                plotter_scan.CoordXPowerVal[indpos] = CalcCoordXFromFreq(stepc_XAxis);
            }

            index = np / 2 + 1;
            stepc_XAxis = max;
            for (int j = index; j < np; j++)
            {
                indpos = j;
                stepc_XAxis = stepc_XAxis + (divCursor * MinimumSpan);

                plotter_scan.CoordXPowerVal[indpos] = CalcCoordXFromFreq(stepc_XAxis);
            }
        }

        /// <summary>
        /// Linear map from frequency to pixel across the window centred on CenterFreqManual,
        /// PointDivSpan[SpectrumPoint]*MinimumSpan wide. Example: window 99..101, BorderLeft 50,
        /// right edge 450: 100 maps to 50+1*400/2=250. Anything beyond either border returns -1.
        /// </summary>
        private double CalcCoordXFromFreq(double Freq)
        {
            double ifmin = CenterFreqManual.UiVal - (PointDivSpan[SpectrumPoint.UiVal] / 2 * MinimumSpan);
            double ifmax = CenterFreqManual.UiVal + (PointDivSpan[SpectrumPoint.UiVal] / 2 * MinimumSpan);
            int cx1 = plotter_scan.Width - plotter_scan.BorderRight;
            double retFreq = (plotter_scan.BorderLeft + (Freq - ifmin) * (cx1 - plotter_scan.BorderLeft) / (ifmax - ifmin));
            if (retFreq < plotter_scan.BorderLeft)
                retFreq = -1;
            if (retFreq > cx1)
                retFreq = -1;

            return retFreq;
        }

        /// <summary>
        /// Inverse of CalcCoordXFromFreq for the mouse. A point outside the plot area returns false
        /// with freq 0; for left and right overruns it also clamps pt.X through the ref. Inside,
        /// freq is interpolated across the zoom range, or across the full range when SpectrumPoint
        /// is the last PointDiv entry. Example: zoom 100..110, BorderLeft 50, limX 450, x=150 gives
        /// 100+10*100/400=102.5.
        /// </summary>
        private bool CalcFreqFromPlot(ref Point pt, ref double freq)
        {
            freq = 0;
            bool fRetCalcFreq = false;
            try
            {
                if (pt.X < plotter_scan.BorderLeft)
                {
                    pt.X = plotter_scan.BorderLeft + 1;
                    return fRetCalcFreq;
                }

                int limX = plotter_scan.Width - plotter_scan.BorderRight;
                if (pt.X > limX)
                {
                    pt.X = limX - 1;
                    return fRetCalcFreq;
                }

                if (pt.Y < plotter_scan.BorderTop)
                {
                    return fRetCalcFreq;
                }

                if (pt.Y > (plotter_scan.Height - plotter_scan.BorderBottom))
                {
                    return fRetCalcFreq;
                }

                if (SpectrumPoint.UiVal < (PointDiv.Length - 1))
                    freq = StartFreqZoom + (StopFreqZoom - StartFreqZoom) * (pt.X - (double)(plotter_scan.BorderLeft)) / ((double)(limX - plotter_scan.BorderLeft));
                else
                    freq = StartFrequency.UiVal + (StopFrequency.UiVal - StartFrequency.UiVal) * (pt.X - (double)(plotter_scan.BorderLeft)) / ((double)(limX - plotter_scan.BorderLeft));
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
            fRetCalcFreq = true;
            return fRetCalcFreq;
        }

        /// <summary>
        /// Converts a frequency to a trace index, truncating, using the same zoom-or-full choice as
        /// CalcFreqFromPlot. Example: zoom 100..110, PointDiv 400, 102.5 gives 0.25*400=100.
        /// Returns 0 if the calculation throws.
        /// </summary>
        private int FindIdxMk(double freq)
        {
            int indx = 0;
            try
            {

                if (SpectrumPoint.UiVal < (PointDiv.Length - 1))
                    indx = (int)((freq - StartFreqZoom) / (StopFreqZoom - StartFreqZoom) * PointDiv[SpectrumPoint.UiVal]);
                else
                    indx = (int)((freq - StartFrequency.UiVal) / (StopFrequency.UiVal - StartFrequency.UiVal) * PointDiv[SpectrumPoint.UiVal]);
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
            return indx;
        }

        /// <summary>
        /// Frequency (MHz) of a trace index, the inverse of FindIdxMk.
        /// </summary>
        private double FindFreqMk(int indx)
        {
            // Same branch choice as FindIdxMk, so an index produced there maps back to the
            // frequency of that index. Example: 100 gives 102.5 in the zoom example.
            if (SpectrumPoint.UiVal < (PointDiv.Length - 1))
                return StartFreqZoom + indx * (StopFreqZoom - StartFreqZoom) / PointDiv[SpectrumPoint.UiVal];
            return StartFrequency.UiVal + indx * (StopFrequency.UiVal - StartFrequency.UiVal) / PointDiv[SpectrumPoint.UiVal];
        }

        /// <summary>
        /// Clamps a marker frequency to the full StartFrequency..StopFrequency range, not the zoom
        /// range.
        /// </summary>
        private double CheckMkFrequency(double freq)
        {
            double fMk = freq;
            if (freq < StartFrequency.UiVal)
            {
                fMk = StartFrequency.UiVal;
            }
            if (freq > StopFrequency.UiVal)
            {
                fMk = StopFrequency.UiVal;
            }
            return fMk;
        }

        /// <summary>
        /// Walks frequencies StartFrequency + ii*step*MinimumSpan while below StopFrequency and
        /// returns the number of steps walked. It stops early only when a grid value equals freq
        /// exactly, and may then replace freq.
        /// </summary>
        private int SearchSnapFreq(ref double freq)
        {
            double ft = StartFrequency.UiVal;
            double ft_1 = StartFrequency.UiVal;
            int ii = 0;
            int divsweep = FilterBwPresetStep[BwFilterIdx.UiVal];
            while (ft < StopFrequency.UiVal)
            {
                ft = StartFrequency.UiVal + ii * divsweep * MinimumSpan;
                double.TryParse(ft.ToString(), out ft);
                if (ft == freq)
                {
                    if (Math.Abs(ft - freq) < Math.Abs(freq - ft_1))
                        freq = ft;
                    else
                        freq = ft_1;
                    break;
                }
                ii++;
                ft_1 = ft;
            }
            return ii;
        }

        /// <summary>
        /// A click left of the plot opens the scale menu, and a click above it opens the CP menu.
        /// When a marker menu is active, the click also moves marker SelectedMarker there.
        /// </summary>
        private void plotter_scan_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                double freq = 0;
                Point pt = new Point(e.X, e.Y);
                if (pt.X < plotter_scan.BorderLeft)
                    LoadMenuScale(0);
                else if (pt.Y < plotter_scan.BorderTop)
                    LoadCP_Menu1(0);
                if (SelectedMenu == MenuList.MARKER_MAIN || SelectedMenu == MenuList.MARKER_NORMAL_1)
                {
                    int k = TrovaIdxPlot(pt);
                    if (CalcFreqFromPlot(ref pt, ref freq))
                    {
                        // SelectedMarker is 1-based, so marker 1 is markers[0]. The marker keeps
                        // both its frequency and the matching trace index from FindIdxMk.
                        int idx_mk = SelectedMarker - 1;
                        markers[idx_mk].AbscissaValue = freq;
                        markers[idx_mk].FreqVectorIdx.UiVal = FindIdxMk(freq);
                        lblParamName.Text = String.Format("Mk{0} Freq.", SelectedMarker);
                        txtParamEdit.Text = String.Format("{0}MHz", freq.ToString(FREQ_FORMAT));
                    }
                }
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// NewFreq is a count of MinimumSpan steps. The sweep spans half of SweepPointN steps on
        /// each side of it. Example: NewFreq 1000, SweepPointN 200, MinimumSpan 0.1 give start 90,
        /// stop 110 and centre 100. All three are set before ConvertCh_to_Freq and the label update
        /// use them.
        /// </summary>
        private void SetNewFreqView(int NewFreq)
        {
            double fNew;
            fNew = (NewFreq - (SweepPointN.UiVal * 1d / 2d)) * MinimumSpan;
            double.TryParse(fNew.ToString(), out fNew);
            StartFrequencySweep.UiVal = fNew;
            fNew = (NewFreq + (SweepPointN.UiVal * 1d / 2d)) * MinimumSpan;
            double.TryParse(fNew.ToString(), out fNew);
            StopFrequencySweep.UiVal = fNew;
            fNew = Convert.ToDouble((NewFreq * MinimumSpan));
            double.TryParse(fNew.ToString(), out fNew);
            CenterFreqManual.UiVal = fNew;
            ConvertCh_to_Freq(0);   // start e stop freq
            SetLabelFreqPlot(CenterFreqManual.UiVal);
        }

        /// <summary>
        /// Returns the squared distance with no square root, which is enough for comparing.
        /// Example: (0,0) to (3,4) gives 25.
        /// </summary>
        private static double CalcDist(Point p1, Point p2)
        {
            double dist = 0;
            double v1 = p2.X - p1.X;
            double h1 = p2.Y - p1.Y;
            dist = v1 * v1 + h1 * h1;
            return dist;
        }

        /// <summary>
        /// Scans every Ydata sample, asks the plotter for its pixel and keeps the nearest. Because
        /// 1000 is a squared distance, only samples within about 31.6 px replace pt; otherwise pt
        /// comes back unchanged.
        /// </summary>
        private Point GetNearPointOnTrace(Point pt)
        {
            Point rp = pt;
            double distancenMin = 1000;
            double distancen;
            double fi;
            int divStep;
            divStep = FilterBwPresetStep[BwFilterIdx.UiVal];
            try
            {
                for (int j = 0; j < plotter_scan.Ydata.Length; j++)
                {
                    if (SpectrumPoint.UiVal < (PointDiv.Length - 1))
                        fi = StartFreqZoom + j * divStep * MinimumSpan;
                    else
                        fi = StartFrequency.UiVal + j * divStep * MinimumSpan;
                    Point pt1 = plotter_scan.CalcPointFunction(fi, j);
                    distancen = CalcDist(pt, pt1);
                    if (distancen < distancenMin)
                    {
                        distancenMin = distancen;
                        rp = pt1;
                    }
                }
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
            return rp;
        }

        private void btnTrace1_Click(object sender, EventArgs e)
        {
            try
            {
                IncGridTable();
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Toggles recording: IDLE starts it, RUN or SUSPENDED stops it, and any other status does
        /// nothing.
        /// </summary>
        private void btnTrace2_Click(object sender, EventArgs e)
        {
            try
            {
                /* Start/Stop Registrazione */
                if (LogProcessStatus == GPSProcessStatus.IDLE)
                {
                    StartLog();
                }
                else if (LogProcessStatus == GPSProcessStatus.RUN || LogProcessStatus == GPSProcessStatus.SUSPENDED)
                {
                    StopLog();
                }
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Pauses or resumes recording. The yellow button marks the current state. Resuming sets
        /// RUN directly and restarts stopwatchT1; Stopwatch.Start continues from the elapsed time
        /// it already holds rather than resetting it.
        /// </summary>
        private void btnTrace3_Click(object sender, EventArgs e)
        {
            try
            {
                /* Stop temporaneo */
                if (LogProcessStatus == GPSProcessStatus.RUN)
                {
                    SuspendLog();
                    BtnH3.BackColor = Color.Yellow;
                    BtnH3.ForeColor = Color.Black;
                    BtnH2.BackColor = Color.DimGray;
                    BtnH2.ForeColor = Color.White;
                }
                /* Rimuovo lo stop temporaneo */
                else if (LogProcessStatus == GPSProcessStatus.SUSPENDED)
                {
                    LogProcessStatus = GPSProcessStatus.RUN;
                    BtnH2.BackColor = Color.Yellow;
                    BtnH2.ForeColor = Color.Black;
                    BtnH3.BackColor = Color.DimGray;
                    BtnH3.ForeColor = Color.White;
                    stopwatchT1.Start();
                }
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
        }

        private void btnTrace4_Click(object sender, EventArgs e)
        {
            try
            {
                // Only raises the ForceLog flag; no log entry is written here.
                ForceLog = true;
               
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Each button records its number in SelectedButton before delegating to the active menu's
        /// matching function, so that function can read which button was pressed.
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
        /// With Ctrl held, F1..F8 open menus directly. G, M, K and H confirm the edit through
        /// EnterFunction with 1000, 1, 0.001 or MinimumSpan. I, J and L are consumed with no
        /// action. Without Ctrl, Enter behaves like Ctrl+M and PageUp calls UpRigthFunction.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control == true)
            {
                int a = e.KeyValue;
                switch (a)
                {
                    case 73: // i
                    case 74: // j
                    case 76: // l
                        break;
                    case 112: // F1
                        LoadMenuMode1(0);
                        break;
                    case 113: // F2
                        LoadMenuFreqMode(0);
                        break;
                    case 114: // F3
                        LoadMenuLogGPS(0);
                        break;
                    case 115: // F4
                        LoadCP_Menu1(0);
                        break;
                    case 116: // F5
                        LoadMenuTrace(0);
                        break;
                    case 117: // F6
                        LoadMenuUtility(0);
                        break;
                    case 118: // F7
                        LoadMenuSetup(1);
                        break;
                    case 119: // F8
                        LoadMenuNormalMarker_1();
                        break;
                    case 71: // g
                        CurrentMenu.EnterFunction(1000);
                        // When the edit box has text it takes focus with the text selected, so the
                        // next typing replaces the whole value. The same step follows every
                        // EnterFunction call below.
                        if (txtParamEdit.Text != "")
                        {
                            this.ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                    case 77: // m
                        CurrentMenu.EnterFunction(1);
                        if (txtParamEdit.Text != "")
                        {
                            this.ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                    case 75: // k
                        CurrentMenu.EnterFunction(0.001);
                        if (txtParamEdit.Text != "")
                        {
                            this.ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                    case 72: // h
                        CurrentMenu.EnterFunction(MinimumSpan);
                        if (txtParamEdit.Text != "")
                        {
                            this.ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                }
            }
            else
            {
                switch (e.KeyValue)
                {
                    case (int)Keys.Enter:
                        CurrentMenu.EnterFunction(1);
                        if (txtParamEdit.Text != "")
                        {
                            this.ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                    case (int)Keys.PageUp:
                        CurrentMenu.UpRigthFunction(1);
                        break;
                    case (int)Keys.Down:
                    case (int)Keys.Right:
                    case (int)Keys.Left:
                    case (int)Keys.Insert:
                    case (int)Keys.Delete:
                    case (int)Keys.Space:
                    case (int)Keys.Back:
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// ExecuteClose makes this shutdown run once, even though Close can be raised from load,
        /// SoftClose and timer1. Both timers stop and the GPS closes before settings are saved. The
        /// knob thread stops before its connection closes, and the VNA thread before hardware
        /// management. Waits are skipped when the battery requested a PC shutdown.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (ExecuteClose == false)
                {
                    ExecuteClose = true;
                    timer2.Enabled = false;
                    CloseGps();
                    // timer1 is stopped before the wait, so no battery tick or SoftClose can run
                    // while devices are being closed.
                    timer1.Enabled = false;
                    System.Threading.Thread.Sleep(DELAY_LETTURA_VEM);
                    SwSettingsSave(SettingFilePath);
                    //Close knob
                    if (KnobConnected)
                    {
                        StopKnobThread();
                        PNA4500EncoderInterfaceClass.CloseKnobConnection();
                        if (shutdownPC == false)
                            System.Threading.Thread.Sleep(1000);
                    }
                    StopVnaThread();
                    PNA4500DllInterfaceClass.StopHwManagemt();

                    if (shutdownPC == false)
                        System.Threading.Thread.Sleep(timer1.Interval);

                    // Restores the culture saved by SetEnUsCulture as the last step. Any exception
                    // above skips it, and because ExecuteClose is already true a later close will
                    // not retry.
                    ResetEnUsCulture();

                }
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;

            }

        }

        /// <summary>
        /// Runs on the UI thread every timer1 interval. It samples the CPU load, reads the battery
        /// only when its handle is open, and updates the markers on every tick whatever the battery
        /// result.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                int num = 0;
                bool bExt_1PPS = false;
                bool bconnect_status = false;

                GetCpuLoad();

                int ret = -1;
                if (IsBatteryDevHandleOpened)
                {
                    ret = ReadBatteryInfos(ref bconnect_status, ref num, ref bExt_1PPS, ref shutdownPC);
                    
                }

                // ret 1 means the last feature read succeeded. shutdownPC is filled through the
                // ref by ReadBatteryInfos, and a set shutdown bit closes the application through
                // SoftClose.
                if (ret == 1)
                {
                    GestioneBatt(bconnect_status, num, bExt_1PPS);

                    if (shutdownPC == true)
                        SoftClose();
                }
                SetMksInMainLoop();

            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
           
        }

        /// <summary>
        /// Picks the battery icon from the reported level and shows or hides the battery and charge
        /// indicators. The ResourceManager and both default images are loaded again on every call.
        /// </summary>
        private void GestioneBatt(bool batt, int level, bool charge )
        {
            int labl = -1;
            
            Bitmap battimg;
            Bitmap chargeimg;
            ResourceManager rm =
            new ResourceManager("VECTOR.Resource1",System.Reflection.Assembly.GetExecutingAssembly());
            battimg = (Bitmap)rm.GetObject("battfull");            
            chargeimg = (Bitmap)rm.GetObject("charge");
            if (batt)
            {
                labelLevelBatt.Text = level.ToString() + "%";
                // Bands: above 98 gives full, above DEFAULT_MAX_OUTPUT_POWER_ATTENUATION gives
                // medium, above 10 gives low, and anything else the lowest icon. Example: 99 shows
                // battfull and 5 shows battlow2.
                if (level > 98)
                    labl = 3;
                else if (level > (int)DEFAULT_MAX_OUTPUT_POWER_ATTENUATION)
                    labl = 2;
                else if (level > 10)
                    labl = 1;
                else
                    labl = 0;
                switch( labl )
                {
                    case (3):
                        battimg = (Bitmap)rm.GetObject("battfull");
                        break;
                    case (2):
                        battimg = (Bitmap)rm.GetObject("battmed");
                        break;
                    case (1):
                        battimg = (Bitmap)rm.GetObject("battlow");
                        break;
                    case (0):
                        battimg = (Bitmap)rm.GetObject("battlow2");
                        break;
                }
                pictureBatt.BackgroundImage = (Image)battimg;
                pictureBatt.Visible = true;
                labelLevelBatt.Visible = true;
            }
            else
            {
                pictureBatt.Visible = false;
                labelLevelBatt.Visible = false;
            }
            // The charge image is always assigned, but shown only while the charge flag from the
            // device is set.
            pictureCharge.BackgroundImage = (Image)chargeimg;
            if (charge)
                pictureCharge.Visible = true;
            else
                pictureCharge.Visible = false;
        }

        /// <summary>
        /// Initialises the HID layer and accepts only a device count of exactly 1. For 0, a
        /// negative or a value above 1, it uninitialises HID, shows the matching error and returns
        /// that value. The caller opens the device only when this returns 1.
        /// </summary>
        private int GetIdDeviceForBattery()
        {
            int retId = -1;
            try
            {
                PNA4500batteryIntefaceClass.HIDInit();
                retId = PNA4500batteryIntefaceClass.HIDFindDevices();
                if (retId < 0 || retId > 1)
                {
                    PNA4500batteryIntefaceClass.HIDUnInit();
                    MessageBox.Show("Battery Device Error (id error)", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                    return retId;
                }
                if (retId == 0)
                {
                    PNA4500batteryIntefaceClass.HIDUnInit();
                    MessageBox.Show("Battery Device Error (device not found)", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                    return retId;
                }
            }
            catch (SystemException ex)
            {
                PNA4500batteryIntefaceClass.HIDUnInit();
                MessageBox.Show("Battery Device Error: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return retId;
            }
            return retId;
        }

        private int OpenBattery(int devIdx)
        {
            int ret = 0;
            // HIDOpen's result is returned as is; Form1_Load treats 1 as opened.
            ret = PNA4500batteryIntefaceClass.HIDOpen(devIdx);
            return ret;
        }

        /// <summary>
        /// Reads the first four bytes as a float using BitConverter, so the byte order is the
        /// machine's. Any bytes after the fourth are ignored.
        /// </summary>
        private static float ToFloat(byte[] input)
        {
            byte[] data = new byte[] { input[0], input[1], input[2], input[3] };
            return BitConverter.ToSingle(data, 0);
        }

        /// <summary>
        /// Reads two feature reports with a pause after each. buffer[1] selects the report type.
        /// Type 0 carries the level in byte 8 and flags in byte 6, and is copied to the first
        /// USB_PACKET_SIZE bytes of InfoBatteria. Type 1 goes to the second half. The return value
        /// is the last read's result, so a failing second read makes the caller skip the update.
        /// </summary>
        private int ReadBatteryInfos(ref bool bat, ref int valore, ref bool charge, ref bool shutdown)
        {
            int ret = 0;
            
            byte[] buffer = new byte[] { };
            
            for (int i=0; i <  2; i++ )
            {
                ret = PNA4500batteryIntefaceClass.HIDGetFeatures(ref buffer, USB_PACKET_SIZE);
                if (ret == 1)
                {
                    switch (buffer[1])
                    {
                        case (byte)0:
                            valore = (int)buffer[8];
                            // Bit 0x04 of byte 6 sets the charge flag and bit 0x08 sets the
                            // battery-present flag, which GestioneBatt uses for icon visibility.
                            charge = ((buffer[6] & 0x04) == 0) ? false : true;
                            bat = ((buffer[6] & 0x08) == 0) ? false : true;
                            shutdown = ((buffer[VNA_CMD_GET_SPECTRUM_TETRA_FSCAN] & 0x08) == 0) ? false : true;
                            if (plotter_scan.InfoBatteria != null)
                                Array.Copy(buffer, plotter_scan.InfoBatteria, USB_PACKET_SIZE);
                            break;
                        case (byte)1:
                            if (plotter_scan.InfoBatteria != null)
                            {
                                Array.Copy(buffer, 0, plotter_scan.InfoBatteria, USB_PACKET_SIZE, USB_PACKET_SIZE);
                                int offs = USB_PACKET_SIZE;
                                // Five floats from the second half are added to MedieBattValue as
                                // running sums, with counterMedie counting the reports. The first
                                // two are divided by 1000 before adding. Each report is also
                                // passed to WriteBatteryDebug.
                                MedieBattValue[0] += (ToFloat(new byte[] { plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_CHARGE], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_CHARGE + 1], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_CHARGE + 2], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_CHARGE + 3] }) / 1000);
                                MedieBattValue[1] += (ToFloat(new byte[] { plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_DISCHARGE], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_DISCHARGE + 1], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_DISCHARGE + 2], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_DISCHARGE + 3] }) / 1000);
                                MedieBattValue[2] += (ToFloat(new byte[] { plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_WH], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_WH + 1], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_WH + 2], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_WH + 3] }));
                                MedieBattValue[3] += (ToFloat(new byte[] { plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_mAH], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_mAH + 1], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_mAH + 2], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BATT_mAH + 3] }));
                                MedieBattValue[4] += (ToFloat(new byte[] { plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BAT_MINUTES], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BAT_MINUTES + 1], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BAT_MINUTES + 2], plotter_scan.InfoBatteria[offs + USBBattPacketIdx.PACK_I_BAT_MINUTES + 3] }));
                                counterMedie++;
                                WriteBatteryDebug(plotter_scan.InfoBatteria);
                            }
                            break;
                    }

                }
                Thread.Sleep(DEFAULT_MAX_OUTPUT_POWER_ATTENUATION);
            }
            
            return ret;
        }

        /// <summary>
        /// Saves the current cultures and switches the thread to en-US. IsEnUsCulture keeps a
        /// second call from overwriting the saved originals with en-US.
        /// </summary>
        void SetEnUsCulture()
        {
            if (IsEnUsCulture == false)
            {
                curr_Culture = Thread.CurrentThread.CurrentCulture;
                curr_UICulture = Thread.CurrentThread.CurrentUICulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                IsEnUsCulture = true;
            }
        }

        /// <summary>
        /// Restores the saved cultures only if SetEnUsCulture switched them, so calling this
        /// without a prior switch leaves the culture unchanged.
        /// </summary>
        void ResetEnUsCulture()
        {
            if (IsEnUsCulture == true)
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = curr_Culture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = curr_UICulture;
                IsEnUsCulture = false;
            }
        }

     
      }
}
