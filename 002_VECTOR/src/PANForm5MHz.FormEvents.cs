/*
 * Handles the analyzer window's user and device events: mouse clicks on the plot, the fixed trace
 * and menu buttons, function keys, closing, resizing and a periodic timer, along with the remote
 * command entry points of IRemoteCmd. Frequencies are snapped and clamped to a grid that starts at
 * StartFrequency and steps by the bandwidth preset step times MinimumSpan. Power readings for the
 * CP table reach StartSaveCP through StartSaveCPDelegate, which moves the grid update onto the UI
 * thread. On each timer tick the battery HID device is polled, the battery icons are redrawn and a
 * USB shutdown request may close the form. The en-US culture switch and its restore are paired
 * through IsEnUsCulture and the saved culture fields.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Numerics;
using System.Resources;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Reflection;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Globalization;
using PNA4500DllInterface;
using System.Runtime.InteropServices;
using PNA4500EncoderInterface;
using PNA4500batteryInteface;
using System.IO.Ports;
using System.Runtime;
using System.Security.Principal;
using System.Net.Sockets;
using System.Xml.Serialization;

namespace VECTOR
{
    public partial class PANForm5MHz : Form, IRemoteCmd
    {
        /// <summary>
        /// Clamps a marker frequency to the current StartFrequency..StopFrequency range; with a
        /// range of 100..200, 250 returns 200 and 50 returns 100, and values inside the range come
        /// back unchanged.
        /// </summary>
        double CheckMkFrequency(double freq)
        {
            double newFreq = freq;

            if (freq < StartFrequency.UiVal) newFreq = StartFrequency.UiVal;
            if (freq > StopFrequency.UiVal) newFreq = StopFrequency.UiVal;
            return newFreq;
        }

        /// <summary>
        /// Snaps freq, in place, to the nearer of the two grid points around it, where the grid is
        /// StartFrequency + n * step * MinimumSpan. The return value is the index of the first grid
        /// point at or above freq, even when the lower neighbour is chosen. Example: start 100 and
        /// a grid spacing of 0.5, with freq 101.2, gives n = 3 (f = 101.5); 101 is closer (0.2
        /// against 0.3), so freq becomes 101 and 3 is returned. If no grid point inside the loop
        /// reaches freq, freq is left unchanged.
        /// </summary>
        Int32 SearchSnapFreq(ref double freq)
        {
            Int32 n = 0;
            double f = StartFrequency.UiVal, pf = StartFrequency.UiVal;
            Int32 analiticFilter = FilterBwPresetStep[BwFilterIdx.UiVal];

            // The loop condition is tested only before f is recomputed, so the last pass can
            // compute a grid point just past StopFrequency and still snap to it.
            while (f < StopFrequency.UiVal)
            {
                f = StartFrequency.UiVal + n * analiticFilter * MinimumSpan;
                // Converts the value to its default text form and back, so that f keeps only what
                // that formatting preserves. A failed parse would leave f at 0.
                _ = double.TryParse(f.ToString(), out f);

                if (f >= freq)
                {
                    // On a tie the earlier point pf wins. When freq is at or below StartFrequency,
                    // f and pf are both the start, so the start is chosen and 0 is returned.
                    if (Math.Abs(f - freq) < Math.Abs(freq - pf))
                    {
                        freq = f;
                    }
                    else
                    {
                        freq = pf;
                    }
                    break;
                }
                else
                {
                    n++;
                    pf = f;
                }
            }
            return n;
        }

        /// <summary>
        /// A click left of the plot border opens the scale menu, and a click above the top border
        /// opens the CP menu. Only when a marker menu is active does the click go on to move the
        /// selected marker.
        /// </summary>
        private void plotter_scan_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                double f = 0;
                Point p = new Point(e.X, e.Y);
                if (p.X < plotter_scan.BorderLeft)
                {
                    LoadMenuScale(0);
                }
                else if (p.Y < plotter_scan.BorderTop)
                {
                    LoadCP_Menu1(0);
                }
                // Markers can be moved by clicking only when the marker main menu or the first
                // normal marker menu is selected.
                if ((SelectedMenu != MenuList.MARKER_MAIN) && (SelectedMenu != MenuList.MARKER_NORMAL_1)) return;

                TrovaIdxPlot(p);
                if (CalcFreqFromPlot(ref p, ref f))
                {
                    // SelectedMarker is numbered from 1 while markers is indexed from 0.
                    Int32 index = SelectedMarker - 1;
                    // The marker's frequency and its index into the frequency vector are both
                    // updated, so the two stay consistent for later readouts.
                    markers[index].AbscissaValue = f;
                    markers[index].FreqVectorIdx.UiVal = FindIdxMk(f);
                    lblParamName.Text = string.Format("Mk{0} Freq.", SelectedMarker);
                    txtParamEdit.Text = $"{f.ToString(FREQ_FORMAT)}MHz";
                }
            }
            catch (SystemException ex)
            {
                string sss = ex.Message;
            }
        }
        /// <summary>
        /// Centres the sweep on channel NewFreq, with half of SweepPointN on each side, converting
        /// channels to frequency through MinimumSpan. Example: NewFreq 1000, SweepPointN 200 and
        /// MinimumSpan 0.01 give start 9, stop 11 and centre 10.
        /// </summary>
        private void SetNewFreqView(Int32 NewFreq)
        {

            double fr;
            fr = (NewFreq - (SweepPointN.UiVal * 1.0 / 2.0)) * MinimumSpan;
            _ = double.TryParse(fr.ToString(), out fr);

            StartFrequencySweep.UiVal = fr;
            fr = (NewFreq + (SweepPointN.UiVal * 1.0 / 2.0)) * MinimumSpan;
            _ = double.TryParse(fr.ToString(), out fr);
            StopFrequencySweep.UiVal = fr;

            fr = Convert.ToDouble(NewFreq * MinimumSpan);
            _ = double.TryParse(fr.ToString(), out fr);
            CenterFreqManual.UiVal = fr;

            // Runs only after the start, stop and centre values are set, so the derived sweep
            // frequencies are computed from the new channel span.
            ConvertCh_to_Freq(0); //Update Sweep Freq from Sweep Ch
            SetLabelFreqPlot(CenterFreqManual.UiVal);
        }
        /// <summary>
        /// Returns the squared distance, with no square root. This is enough for finding a nearest
        /// point: from (0,0) to (3,4) it gives 25.
        /// </summary>
        static double CalcDist(Point p1, Point p2)
        {
            double calc = 0;
            double x_t = p2.X - p1.X;
            double y_t = p2.Y - p1.Y;

            calc = (x_t * x_t) + (y_t * y_t);

            return calc;
        }
        /// <summary>
        /// Finds the trace point closest to pt in screen coordinates by walking every Ydata sample.
        /// It returns pt itself when no sample lies within a squared distance of 1000 pixels, about
        /// 31.6 pixels.
        /// </summary>
        private Point GetNearPointOnTrace(Point pt)
        {
            Point cursor = pt;
            double value = 1000;
            double f, val;
            int analiticFilter = FilterBwPresetStep[BwFilterIdx.UiVal];

            try
            {
                for (int i = 0; i < plotter_scan.Ydata.Length; i++)
                {
                    // Sample frequencies start at the zoomed start frequency while a zoom level
                    // below the last PointDiv entry is active, and at the full StartFrequency
                    // otherwise.
                    if (SpectrumPoint.UiVal < PointDiv.Length - 1)
                    {
                        f = StartFreqZoom + (i * analiticFilter * MinimumSpan);
                    }
                    else
                    {
                        f = StartFrequency.UiVal + (i * analiticFilter * MinimumSpan);
                    }

                    Point p = plotter_scan.CalcPointFunction(f, i);
                    val = CalcDist(pt, p);
                    if (val < value)
                    {
                        value = val;
                        cursor = p;
                    }
                }
            }
            catch (SystemException Ex) { String message = Ex.Message; }

            return cursor;
        }

        /// <summary>
        /// The first trace button only adds to the grid table through IncGridTable; any exception
        /// is swallowed.
        /// </summary>
        private void btnTrace1_Click(object sender, EventArgs e)
        {
            try
            {
                IncGridTable();
            }
            catch (SystemException ex)
            {
                String ss = ex.Message;
            }
        }
        /// <summary>
        /// Advances the CP angle by CP_StepDeg, but only when bit 0 of option2 is set and the step
        /// is in 1..359. A value that would reach 360 wraps to 0, so with step 45 the angle 315
        /// becomes 0.
        /// </summary>
        private void btnTrace2_Click(object sender, EventArgs e)
        {
            try
            {
                if ((DeviceInfoHw.option2 & 1) == 0) return;
                if (CP_StepDeg.UiVal > 0 && CP_StepDeg.UiVal < 360)
                {
                    if ((CP_Deg.UiVal + CP_StepDeg.UiVal) >= 360)
                    {
                        CP_Deg.UiVal = 0;
                    }
                    else
                    {
                        CP_Deg.Incr(IncrDirection.Up, CP_StepDeg.UiVal);
                        // Integer division snaps the angle down to a multiple of the step. If Incr
                        // leaves 145 with a step of 45, then 145 / 45 = 3 and the angle becomes
                        // 135.
                        Int32 n = CP_Deg.UiVal / CP_StepDeg.UiVal;
                        CP_Deg.UiVal = n * CP_StepDeg.UiVal;
                    }
                }
                SetLabelButtonH2Cb();
            }
            catch (SystemException ex)
            {
                String ss = ex.Message;
            }
        }

        /// <summary>
        /// Starts TimerCP, which paces saving into the CP table, and recolours the button. In Max
        /// table mode nothing is started and a warning is shown, because values are not stored in
        /// that mode.
        /// </summary>
        private void btnTrace3_Click(object sender, EventArgs e)
        {
            try
            {
                if ((DeviceInfoHw.option2 & 1) == 0) return;

                if (EnableTableCP != CP_Table.MaxTab)
                {
                    TimerCP.Start();
                    UpdateBtnColorDelegate(1);
                }
                else
                {
                    _ = MessageBox.Show("Values are not saved in Table in Max mode", "Warning", MessageBoxButtons.OK);
                };
            }
            catch (SystemException ex)
            {
                String ss = ex.Message;
            }
        }


        /// <summary>
        /// Writes one reading per row into the grid column for the current CP angle, then marks the
        /// highest value in every row in red. Only rows before the last one are used, and at most
        /// powerCh.Length of them. If SearchIndexCPgrid gives no column above 0, nothing is written
        /// or recoloured, but the grid is still refreshed.
        /// </summary>
        private void StartSaveCP(float[] powerCh)
        {
            try
            {
                Int32 indexArray, indexGrid, deg;
                double f, gridval;
                deg = SearchIndexCPgrid(CP_Deg.UiVal);
                if (deg > 0)
                {
                    // Takes the smaller of the usable row count and the array length, so neither
                    // the grid nor powerCh is overrun.
                    Int32 len = (gridCP.Rows.Count - 1) < powerCh.Length ? (gridCP.Rows.Count - 1) : powerCh.Length;
                    for (indexGrid = 0; indexGrid < len; indexGrid++)
                    {
                        gridCP.Rows[indexGrid].Cells[deg].Value = powerCh[indexGrid].ToString("0.0");
                    }

                    for (indexGrid = 0; indexGrid < gridCP.Rows.Count - 1; indexGrid++)
                    { // check and set red cell
                        // The starting value of -1000 means only cells above -1000 can become the
                        // row maximum. A row with no such value paints the column of angle 0 red.
                        double old = -1000;
                        indexArray = SearchIndexCPgrid(0);
                        for (deg = indexArray; deg < gridCP.Columns.Count; deg++)
                        {
                            // Every cell is reset to white first, so a red mark left by an earlier
                            // save does not remain once a new maximum appears.
                            gridCP.Rows[indexGrid].Cells[deg].Style.BackColor = Color.White;
                            if (gridCP.Rows[indexGrid].Cells[deg].Value != null)
                            {
                                f = Convert.ToDouble(gridCP.Rows[indexGrid].Cells[deg].Value);
                                if (f > old)
                                {
                                    indexArray = deg;
                                    old = f;
                                }
                            }
                        }
                        gridCP.Rows[indexGrid].Cells[indexArray].Style.BackColor = Color.Red;

                    }
                }
                gridCP.Refresh();
            }

            catch (SystemException ex) { String sss = ex.Message; }
        }
        /// <summary>
        /// Called from non-UI threads. BeginInvoke queues StartSaveCP on the grid's thread and
        /// returns at once, so powerCh is read later and must not be changed by the caller
        /// afterwards.
        /// </summary>
        private void StartSaveCPDelegate(float[] powerCh)
        {
            if (gridCP.InvokeRequired)
                gridCP.BeginInvoke((MethodInvoker)delegate { StartSaveCP(powerCh); });
            else
                StartSaveCP(powerCh);
        }

        /// <summary>
        /// Switches between Auto and Manual work modes. Leaving Auto also clears PanTestGo.
        /// Entering Auto is refused with a warning unless a rotor is connected.
        /// </summary>
        private void btnTrace4_Click(object sender, EventArgs e)
        {
            try
            {
                if (PanMode == ModeWork.Auto)
                {
                    LoadButtonFastWork(1); // imposta manual mode
                    PanMode = ModeWork.Manual;
                    PanTestGo = false;
                    lblMODE.Text = "MODE: Manual";
                }
                else if (PanMode == ModeWork.Manual)
                {
                    if (RotoreConnected)
                    {
                        LoadButtonFastWork(0); // imposta auto mode
                        PanMode = ModeWork.Auto;
                        lblMODE.Text = "MODE: Auto";
                    }
                    else
                    {
                        _ = MessageBox.Show("No Rotor connected", "warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            catch (SystemException ex)
            {
                String ss = ex.Message;
            }
        }
        /// <summary>
        /// Resets all four H buttons to grey on white, then labels H2 to H4 for mode 0 (auto) or
        /// mode 1 (manual). Any other mode value only resets the colours.
        /// </summary>
        private void LoadButtonFastWork(Int32 mode)
        {
            try
            {
                BtnH1.BackColor = Color.DimGray;
                BtnH1.ForeColor = Color.White;
                BtnH2.BackColor = Color.DimGray;
                BtnH2.ForeColor = Color.White;
                BtnH3.BackColor = Color.DimGray;
                BtnH3.ForeColor = Color.White;
                BtnH4.BackColor = Color.DimGray;
                BtnH4.ForeColor = Color.White;

                switch (mode)
                {
                    case 0: // MODE AUTO
                        BtnH2.Text = "START";
                        BtnH3.Text = "STOP";
                        BtnH4.Text = "MANUAL";
                        break;
                    case 1: // MODE MAN
                        // In manual mode the H2 label depends on the CP state, so it is set by
                        // SetLabelButtonH2Cb instead of being fixed text.
                        SetLabelButtonH2Cb();
                        BtnH3.Text = "START SAVE";
                        BtnH4.Text = "AUTOMATIC";
                        break;
                }
            }
            catch (SystemException ex)
            {
                String ss = ex.Message;
            }
        }
        /// <summary>
        /// Each soft button stores its number in SelectedButton before calling the matching handler
        /// of the current menu, so the value is already updated when that handler runs.
        /// </summary>
        void btn6_Click(object sender, EventArgs e)
        {
            SelectedButton = 6;
            CurrentMenu.Btn6Function(6);
        }

        void btn5_Click(object sender, EventArgs e)
        {
            SelectedButton = 5;
            CurrentMenu.Btn5Function(5);
        }
        void btn4_Click(object sender, EventArgs e)
        {
            SelectedButton = 4;
            CurrentMenu.Btn4Function(4);
        }
        void btn3_Click(object sender, EventArgs e)
        {
            SelectedButton = 3;
            CurrentMenu.Btn3Function(3);
        }
        void btn2_Click(object sender, EventArgs e)
        {
            SelectedButton = 2;
            CurrentMenu.Btn2Function(2);
        }

        void btn1_Click(object sender, EventArgs e)
        {
            SelectedButton = 1;
            CurrentMenu.Btn1Function(1);
        }
        /// <summary>
        /// With Ctrl held, F1 to F8 (key values 112 to 119) open the main menus. G, M, K and H call
        /// EnterFunction with the factors 1000, 1, 0.001 and MinimumSpan. Without Ctrl, Enter (13)
        /// calls EnterFunction(1) and Page Up (33) calls UpRigthFunction.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Control)
            {
                switch (e.KeyValue)
                {
                    // Ctrl+I, J and L are matched but do nothing. KeyValue for letter keys equals
                    // the upper-case character code whatever the Shift state, so these char cases
                    // match.
                    case 'I':
                    case 'J':
                    case 'L':
                        _ = 0;
                        break;
                    case 112:
                        LoadMenuMode1(0);
                        break;
                    case 113:
                        LoadMenuFreqMode(0);
                        break;
                    case 114:
                        LoadMenuRotore(0);
                        break;
                    case 115:
                        LoadCP_Menu1(0);
                        break;
                    case 116:
                        LoadMenuTrace(0);
                        break;
                    case 117:
                        LoadMenuUtility(0);
                        break;
                    case 118:
                        LoadMenuSetup(1);
                        break;
                    case 119:
                        LoadMenuNormalMarker_1();
                        break;

                    case 'G':
                        CurrentMenu.EnterFunction(1000);
                        // After a value is entered, focus goes back to the edit box with its text
                        // selected so the next value can be typed over it; an empty box does not
                        // take focus.
                        if (txtParamEdit.Text != "")
                        {
                            ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                    case 'M':
                        CurrentMenu.EnterFunction(1);
                        if (txtParamEdit.Text != "")
                        {
                            ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                    case 'K':
                        CurrentMenu.EnterFunction(0.001);
                        if (txtParamEdit.Text != "")
                        {
                            ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                    case 'H':
                        CurrentMenu.EnterFunction(MinimumSpan);
                        if (txtParamEdit.Text != "")
                        {
                            ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                }
            }
            else
            {
                switch (e.KeyValue)
                {
                    case 13:
                        CurrentMenu.EnterFunction(1);
                        if (txtParamEdit.Text != "")
                        {
                            ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                    case 33:
                        CurrentMenu.UpRigthFunction(1);
                        break;
                }
            }
        }
        /// <summary>
        /// Runs its shutdown sequence once, guarded by ExecuteClose. Settings are saved first, then
        /// the knob is stopped and disconnected, then the VNA thread, the rotor thread, hardware
        /// management and the timer are stopped, and finally the saved culture is restored.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (ExecuteClose) return;
                ExecuteClose = true;
                SwSettingsSave(SettingFilePath);

                if (KnobConnected)
                {
                    StopKnobThread();
                    PNA4500EncoderInterfaceClass.CloseKnobConnection();

                    // The one-second wait after closing the knob, and the wait of one timer
                    // interval below, are both skipped when the close came from a shutdown
                    // request, so it proceeds without delay.
                    if (!shutdownPC) Thread.Sleep(1000);
                }

                // The knob thread is stopped first, then the VNA and rotor threads, then hardware
                // management.
                StopVnaThread();
                StopRotoreThread();
                PNA4500DllInterfaceClass.StopHwManagemt();

                timer1.Enabled = false;

                if (!shutdownPC) Thread.Sleep(timer1.Interval);

                ResetEnUsCulture();
            }
            catch (SystemException ex)
            {
                string ss = ex.Message;
            }
        }

        /// <summary>
        /// On each tick the CPU load is read, the battery is polled while its HID handle is open,
        /// and the markers are updated. A shutdown flag reported by the battery device closes the
        /// application through SoftClose.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                Int32 val = 0;
                bool bat, chg;
                bat = chg = false;

                GetCpuLoad();

                if (IsBatteryDevHandleOpened)
                {
                    // shutdownPC is passed by reference and is set only when a status packet
                    // arrives. The same field later tells Form1_FormClosing to skip its waits.
                    int ris = ReadBatteryInfos(ref bat, ref val, ref chg, ref shutdownPC);
                    if (ris == 0)
                    {
                        GestioneBatt(bat, val, chg);
                        if (shutdownPC) SoftClose();
                    }
                }

                SetMksInMainLoop();
            }
            catch (SystemException EX) { string ss=EX.Message; }
        }

        /// <summary>
        /// Shows the battery level text and one of four icons, or hides both when batt is false.
        /// Levels above 98 show the full icon, levels above the middle threshold show the medium
        /// icon, levels above 10 show the low icon, and anything else, such as 5, shows the lowest
        /// icon. The charge icon is shown only while charge is true.
        /// </summary>
        private void GestioneBatt(bool batt, int level, bool charge)
        {
            int indexLev = 0;
            Bitmap battImg, chargeImg;
            // A new ResourceManager is created on every call, and the images are looked up by name
            // from the VECTOR.Resource1 resources.
            ResourceManager rm = new ResourceManager("VECTOR.Resource1", Assembly.GetExecutingAssembly());
            battImg = (Bitmap)rm.GetObject("battfull");
            chargeImg = (Bitmap)rm.GetObject("charge");
            
            if (batt)
            {
                labelLevelBatt.Text = level.ToString() + "%";
                if (level > 98) { indexLev = 3; }
                else if (level > DEFAULT_MAX_OUTPUT_POWER_ATTENUATION) { indexLev = 2; }
                else if (level > 10) { indexLev = 1; }
                else indexLev = 0;

                switch (indexLev)
                {
                    case 3: battImg = (Bitmap)rm.GetObject("battfull"); break;
                    case 2: battImg = (Bitmap)rm.GetObject("battmed"); break;
                    case 1:
                        battImg = (Bitmap)rm.GetObject("battlow");
                        break;
                    case 0: battImg = (Bitmap)rm.GetObject("battlow2"); break;
                }
                pictureBatt.BackgroundImage = battImg;
                pictureBatt.Visible = true;

                labelLevelBatt.Visible = true;
            }
            else
            {
                pictureBatt.Visible = false;
                labelLevelBatt.Visible = false;
            }
            pictureCharge.BackgroundImage = chargeImg;
            if (charge)
            {

                pictureCharge.Visible = true;
            }
            else pictureCharge.Visible = false;
        }
        /// <summary>
        /// Initialises the HID layer and looks for the battery device. Any result outside 0..1, a
        /// result of 0, or an exception uninitialises HID again and shows an error. Only a result
        /// of 1 returns with HID still initialised, ready for OpenBattery.
        /// </summary>
        int GetIdDeviceForBattery()
        {
            int devIdx = -1;
            try
            {
                PNA4500batteryIntefaceClass.HIDInit();
                devIdx = PNA4500batteryIntefaceClass.HIDFindDevices();
                if (devIdx < 0 || devIdx > 1)
                {
                    PNA4500batteryIntefaceClass.HIDUnInit();
                    _ = MessageBox.Show("Battery Device Error (id error)", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return devIdx;
                }
                if (devIdx == 0)
                {
                    PNA4500batteryIntefaceClass.HIDUnInit();
                    _ = MessageBox.Show("Battery Device Error (device not found)", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return devIdx;
                }
            }
            catch (SystemException ex) {
                PNA4500batteryIntefaceClass.HIDUnInit();
                _ = MessageBox.Show("Battery Device Error: "+ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return devIdx; 
            }
            return devIdx;
        }

        /// <summary>
        /// Opens the HID device at the given index and passes back the library's return code
        /// without changes.
        /// </summary>
        int OpenBattery(int devIdx)
        {
            int retVal = 0;
            retVal = PNA4500batteryIntefaceClass.HIDOpen(devIdx);
            return retVal;
        }

        /// <summary>
        /// Reads the first four bytes of input as a single-precision float using BitConverter's
        /// machine byte order. Input shorter than four bytes throws.
        /// </summary>
        static float ToFloat(byte[] input)
        {
            byte[] arr = new byte[4];
            arr[0] = input[0];
            arr[1] = input[1];
            arr[2] = input[2];
            arr[3] = input[3];

            return BitConverter.ToSingle(arr, 0);
        }

        /// <summary>
        /// Reads up to two feature packets per call, pausing after each, so a status packet and a
        /// measurement packet can both arrive within one tick. The byte at index
        /// VNA_CMD_GET_OPERATION_ALERT selects the packet kind. The method returns 0 on every path.
        /// </summary>
        int ReadBatteryInfos(ref bool bat, ref int valore, ref bool charge, ref bool shutdown)
        {

            int retVal = 0;
            byte[] buffer = new byte[0];
            for (int i = 0; i < 2; i++)
            {
                if (PNA4500batteryIntefaceClass.HIDGetFeatures(ref buffer, USB_PACKET_SIZE) == 1)
                {

                    switch (buffer[VNA_CMD_GET_OPERATION_ALERT])
                    {
                        // valore batteria
                        case 0:
                            // A status packet gives the level, the charge flag (mask 4 of byte 6),
                            // the battery-present flag (mask 8 of byte 6) and the USB shutdown
                            // request. The packet is also copied into the first USB_PACKET_SIZE
                            // bytes of InfoBatteria.
                            valore = buffer[BATMETER_CHARGE_LBYTE];
                            charge = ((buffer[6] & 4) == 0) ? false : true;
                            bat = ((buffer[6] & 8) == 0) ? false : true;
                            shutdown = ((buffer[VNA_CMD_GET_PLUG_UNPLUG_STATUS] & SHUTDOWN_FROM_USB_BIT_MASK) == 0) ? false : true;

                            if (plotter_scan.InfoBatteria != null)
                                Array.Copy(buffer, plotter_scan.InfoBatteria, USB_PACKET_SIZE);
                            break;
                        // misure batteria
                        case 1:
                            // salvo tutti i dati per print messaggi su form check
                            if (plotter_scan.InfoBatteria != null)
                            {
                                // A measurement packet goes into the second half of InfoBatteria,
                                // starting at offset USB_PACKET_SIZE, so InfoBatteria must hold at
                                // least two packets.
                                Array.Copy(buffer, 0, plotter_scan.InfoBatteria, USB_PACKET_SIZE, USB_PACKET_SIZE);
                                int ledIdx = USB_PACKET_SIZE;
                                // Each MedieBattValue entry adds a four-byte float taken from the
                                // stored packet; the first two are divided by 1000. counterMedie
                                // counts how many packets have been added to these sums.
                                MedieBattValue[0] += ToFloat(new byte[] { plotter_scan.InfoBatteria[ledIdx + VNA_CMD_START_FREQ_PARAM], plotter_scan.InfoBatteria[ledIdx + VNA_CMD_STOP_FREQ_PARAM], plotter_scan.InfoBatteria[ledIdx + 16], plotter_scan.InfoBatteria[ledIdx + 17] }) / 1000;
                                MedieBattValue[1] += ToFloat(new byte[] { plotter_scan.InfoBatteria[ledIdx + VNA_CMD_ENABLE_EXTIO_COMM], plotter_scan.InfoBatteria[ledIdx + VNA_CMD_GET_SPECTRUM_TETRA], plotter_scan.InfoBatteria[ledIdx + 24], plotter_scan.InfoBatteria[ledIdx + 25] }) / 1000;
                                MedieBattValue[2] += ToFloat(new byte[] { plotter_scan.InfoBatteria[ledIdx + 42], plotter_scan.InfoBatteria[ledIdx + 43], plotter_scan.InfoBatteria[ledIdx + 44], plotter_scan.InfoBatteria[ledIdx + 45] });
                                MedieBattValue[3] += ToFloat(new byte[] { plotter_scan.InfoBatteria[ledIdx + 46], plotter_scan.InfoBatteria[ledIdx + 47], plotter_scan.InfoBatteria[ledIdx + 48], plotter_scan.InfoBatteria[ledIdx + 49] });
                                MedieBattValue[4] += ToFloat(new byte[] { plotter_scan.InfoBatteria[ledIdx + 50], plotter_scan.InfoBatteria[ledIdx + 51], plotter_scan.InfoBatteria[ledIdx + 52], plotter_scan.InfoBatteria[ledIdx + 53] });

                                counterMedie++;
                                WriteBatteryDebug(plotter_scan.InfoBatteria);
                            }

                            break;
                    }
                }
                Thread.Sleep(DAUGHTER_BATTERY_POLLING_DELAY_MS);

            }
            return retVal;
        }

        /// <summary>
        /// Saves the thread's current cultures and switches both to en-US, but only if the switch
        /// is not already in effect. This keeps a second call from overwriting the saved originals
        /// with en-US.
        /// </summary>
        void SetEnUsCulture()
        {
            if (!IsEnUsCulture)
            {
                curr_Culture = Thread.CurrentThread.CurrentCulture;
                curr_UICulture = Thread.CurrentThread.CurrentUICulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                IsEnUsCulture = true;
            }
        }

        /// <summary>
        /// Restores the saved cultures only if the switch is active, then clears the flag, so
        /// repeated calls are harmless. Only the current thread is affected.
        /// </summary>
        void ResetEnUsCulture()
        {
            if (IsEnUsCulture)
            {
                Thread.CurrentThread.CurrentCulture = curr_Culture;
                Thread.CurrentThread.CurrentUICulture = curr_UICulture;
            }
            IsEnUsCulture = false;
        }

        /// <summary>
        /// Minimising the window gives back the original culture, and any other resize puts en-US
        /// back.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
                ResetEnUsCulture();
            else
                SetEnUsCulture();
        }

        #region IRemoteCmd Members

        /// <summary>
        /// For p1 0, data 1..5 goes to MenuModeButton_1 and data 6..8 is shifted to 1..3 for
        /// MenuModeButton_2. The call returns 1 for p1 0 whatever data holds and whatever those
        /// calls return; any other p1 returns 0.
        /// </summary>
        public int RemoteSetModeWork(int p1, int data)
        {

            int retVal = 0;
            switch (p1)
            {
                case 0:
                    if (data >= 1 && data <= 5) { retVal = MenuModeButton_1(data); }
                    else if (data >= 6 && data <= 8) { retVal = MenuModeButton_2(data - 5); }

                    break;
                default:
                    return retVal;
            }
            return 1;
        }

        /// <summary>
        /// Only p1 0 is answered, and it always reports mode 8 and returns 1.
        /// </summary>
        public int RemoteGetModeWork(int p1, out int value)
        {
            value = 0;

            int retVal = 0;
            switch (p1)
            {
                case 0:
                    // unico modo compatibile con questa versione
                    value = 8;
                    return 1;
                default:
                    return retVal;
            }
        }
        /// <summary>
        /// Returns 0 and changes nothing.
        /// </summary>
        public int RemoteCmdSetLoFreq(int p1, uint value)
        {
            int retVal = 0;

            return retVal;
        }
        /// <summary>
        /// Reports the start (p1 0) or stop (p1 1) frequency scaled by freqDivisor and truncated to
        /// uint, with any fraction dropped. Any other p1 leaves value 0 and returns 0.
        /// </summary>
        public int RemoteCmdGetLoFreq(int p1, out uint value)
        {
            int retVal = 0;
            value = 0;
            uint minOrMax;
            switch (p1)
            {
                case 0: // Start
                    minOrMax = (uint)(StartFrequency.UiVal * freqDivisor);
                    value = minOrMax;
                    retVal = 1;
                    break;
                case 1: // Stop
                    minOrMax = (uint)(StopFrequency.UiVal * freqDivisor);
                    value = minOrMax;
                    retVal = 1;
                    break;

            }
            return retVal;
        }
        public int RemoteCmdGetBw(int p1, out int value)
        {
            value = 0;
            int retVal = 0;
            switch (p1)
            {
                case 0:

                    value = FilterBwPreset[BwFilterIdx.UiVal];
                    return 1;
                default:
                    return retVal;
            }
        }
        /// <summary>
        /// Chooses the bandwidth preset matching value, refreshes the setup menu and the plot, and
        /// returns the preset actually applied, so the caller learns the real bandwidth. A p1 other
        /// than 0 returns 0.
        /// </summary>
        public int RemoteCmdSetBw(int p1, int value)
        {
            int retVal = 0;

            switch (p1)
            {
                case 0:
                    SearchInBWArray(value);
                    LoadMenuSetupCb(1);
                    InitPlot(false);

                    retVal = FilterBwPreset[BwFilterIdx.UiVal];
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// p1 1..4 returns 1 with the text from GetInfoMeas, which is always "---". Any other p1
        /// returns 0 and keeps "0000".
        /// </summary>
        public int RemoteCmdGetMeasSet(int p1, out string value)
        {
            value = "0000";
            if (p1 >= 1 && p1 <= 4)
            {
                value = GetInfoMeas(p1);
                return 1;
            }
            return 0;
        }

        string GetInfoMeas(int p1)
        {
            string StrRetVal = "---";

            return StrRetVal;
        }
        public int RemoteCmdSetMeasSet(int p1, string data, out string retval)
        {
            retval = "0000";
            int retVal = 0;
            return retVal;
        }

        public int RemoteCmdGetMK(int p1, int p2, out string data1, out string data2, int ndigit)
        {
            int retVal = 0;
            data1 = "00";
            data2 = "00";
            return retVal;
        }

        public int RemoteCmdSetMK(int p1, int p2, uint freq, out string dataOut, int ndigit)
        {
            int retVal = 0;
            dataOut = "";
            return retVal;
        }
        public int RemoteCmdGetMKenable(int p1, out string data)
        {
            int retVal = 0;
            data = "";
            return retVal;
        }
        public int RemoteCmdSetMKenable(int p1, char p2, char p3)
        {
            int retVal = 0;
            return retVal;
        }
        public int RemoteCmdGetMKlayout(int p1, out string data)
        {
            int retVal = 1;
            data = "";
            return retVal;
        }
        public int RemoteCmdSetMKlayout(int p1, char p2)
        {
            int retVal = 0;
            return retVal;
        }
        public int RemoteCmdSetMKmove(int p1, char p2, char p3)
        {
            int retVal = 0;
            return retVal;
        }
        public int RemoteCmdGetPw(int p1, out string value)
        {
            int retVal = 0;
            value = "000";
            return retVal;
        }
        public int RemoteCmdSetPw(int p1, int data, out string value)
        {
            int retVal = 0;
            value = "000";
            return retVal;
        }
        /// <summary>
        /// Only trace 1 is valid; it reports the numeric value of TraceFormatVector zero-padded to
        /// d1 digits. A value of 3 with d1 = 2 gives "03".
        /// </summary>
        public int RemoteCmdGetMeasFormat(int p1, out string data, int d1)
        {
            data = "00";
            TraceFormat f = TraceFormat.Unassigned;

            if (p1 <= 0 || p1 > 1) return 0;

            if (p1 == 1) f = TraceFormatVector;

            // ChangeType to the enum's own type code gives its underlying integral value boxed,
            // which the next line unboxes as int.
            object val = System.Convert.ChangeType(f, f.GetTypeCode());
            int n = (int)val;
            string format = "D" + d1.ToString();
            data = n.ToString(format);
            return 1;
        }
        public int RemoteCmdSetMeasFormat(int p1, int data)
        {
            int retVal = 0;
            return retVal;
        }
        public int RemoteCmdGetGP(int p1, out int data)
        {
            data = 0;
            switch (p1)
            {

                case 0:
                    data = SweepPointN.UiVal;
                    return 1;
                default:

                    return 0;
            }
        }
        /// <summary>
        /// p1 is not used. The requested point count is matched to the allowed list, and dataOut
        /// reports the count actually set after the setup menu and plot are rebuilt.
        /// </summary>
        public int RemoteCmdSetGP(int p1, int data, out int dataOut)
        {
            dataOut = 0;
            SearchInPointNumberArray(data);
            dataOut = SweepPointN.UiVal;
            LoadMenuSetupCb(2);
            InitPlot(true);
            return 1;
        }
        public int RemoteCmdGetCAL(int p1, out int data)
        {
            int retVal = 0;
            data = 0;
            return retVal;
        }
        public int RemoteCmdSetCAL(int p1, int data, out int dataOut)
        {
            dataOut = 0;
            return 0;
        }

        /// <summary>
        /// Unlike most commands here, this one returns 1 for an invalid trace and 0 on success.
        /// Reference level, reference position and scale are joined into one string, then
        /// left-padded with '0' to 32 characters.
        /// </summary>
        public int RemoteCmdGetScaleTrace(int p1, out string data)
        {
            int retVal = 1;
            data = "00000000000000000000000000000000";

            if (p1 <= 0 || p1 > 1) return retVal;

            int tracAnalIdx = GetTraceMeasId(TraceFormatVector);
            int ppd = PointPerDivIdx[tracAnalIdx].UiVal;
            // The "##0.0" format always keeps one decimal: -10 becomes "-10.0".
            string str1 = (RefLevel[tracAnalIdx].UiVal.ToString("##0.0")) + FormatRefLevel2() + ","
                            + FormatRefPos() + "p," + LoadTraceFormatId(ppd) + FormatScaleString2();
            if (str1.Length < 32)
                data = str1.PadLeft(32, '0');
            else data = str1;


            retVal = 0;
            return retVal;

        }
        /// <summary>
        /// Returns 0 when p2 is 0, 1 or 2 and 1 otherwise. dataout echoes the value in force after
        /// range checks, which may differ from p3. p1 0 and 1 are both accepted here, while the
        /// getter accepts only 1.
        /// </summary>
        public int RemoteCmdSetScaleTrace(int p1, int p2, double p3, out double dataout)
        {
            int retVal = 1;
            dataout = 0;

            if (p1 < 0 || p1 > 1) return retVal;

            int tracAnalIdx = GetTraceMeasId(TraceFormatVector);

            switch (p2)
            {
                case 0: // Ref Level
                    RefLevel[tracAnalIdx].UiVal = p3;
                    // Rounds the reference level to 0.1 with midpoints away from zero, so 2.25
                    // becomes 2.3 and -2.25 becomes -2.3. CheckRefLevel may then adjust it
                    // further.
                    RefLevel[tracAnalIdx].UiVal = Math.Round(RefLevel[tracAnalIdx].UiVal, 1, MidpointRounding.AwayFromZero);

                    CheckRefLevel();
                    LoadMenuScaleCb(1);
                    InitPlot(false);
                    dataout = RefLevel[tracAnalIdx].UiVal;

                    retVal = 0;
                    break;

                case 1: // Ref Position
                    RefPosition[tracAnalIdx].UiVal = p3;
                    CheckRefPosition();
                    LoadMenuScaleCb(2);
                    InitPlot(false);
                    dataout = RefPosition[tracAnalIdx].UiVal;

                    retVal = 0;
                    break;

                case 2: // Point Per Div
                    // The menu and plot are refreshed only when p3 matches a listed points-per-div
                    // value. The reply still reports the current setting either way.
                    if (SearchInPointPerDivArray(tracAnalIdx, p3))
                    {
                        LoadMenuScaleCb(3);
                        InitPlot(false);
                    }
                    int ppd = PointPerDivIdx[GetTraceMeasId(TraceFormatVector)].UiVal;
                    // LogMag traces look up their scale in their own table, and every other format
                    // uses the Unassigned table.
                    switch (TraceFormatVector)
                    {
                        case TraceFormat.LogMag:
                            dataout = PointPerDiv_LogMag[ppd];
                            break;
                        default:
                            dataout = PointPerDiv_Unassigned[ppd];
                            break;
                    }
                    retVal = 0;
                    break;
            }


            return retVal;
        }
        /// <summary>
        /// Returns 1 for every p1. Text fields are left-padded with '0' to 16 characters, and an
        /// unknown p1 leaves dataout empty.
        /// </summary>
        public int RemoteCmdGetSerialNum(int p1, out string dataout)
        {
            dataout = "";
            switch (p1)
            {
                case 0:
                    // versione
                    string st0 = "2.0.50";
                    if (st0.Length < 16)
                        dataout = st0.PadLeft(16, '0');
                    else dataout = st0;
                    break;
                case 1:
                    // Serial Number
                    string st = DeviceInfoHw.SerialNumber;
                    if (st.Length < 16)
                        dataout = st.PadLeft(16, '0');
                    else dataout = st;
                    break;
                case 2:
                    // option
                    dataout = String.Format("{0:X02}", DeviceInfoHw.option1) + String.Format("{0:X02}", DeviceInfoHw.option2);
                    break;
                case 3:
                    // nome prod
                    string st3 = DeviceInfoHw.NameProduct;
                    if (st3.Length < 16)
                        dataout = st3.PadLeft(16, '0');
                    else dataout = st3;
                    break;
                case 4:
                    // company
                    string st4 = DeviceInfoHw.Company;
                    if (st4.Length < 16)
                        dataout = st4.PadLeft(16, '0');
                    else dataout = st4;
                    break;
            }
            return 1;
        }

        /// <summary>
        /// Turns a hex string into bytes, two characters at a time: "0A1F" becomes {0x0A, 0x1F}. A
        /// string of odd length throws, because its last Substring runs past the end.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        #endregion

        /// <summary>
        /// Swaps the byte order of a 16-bit value, so 0x1234 becomes 0x3412.
        /// </summary>
        static short ReverseBytes(short val)
        {
            byte[] buffer = BitConverter.GetBytes(val);
            Array.Reverse(buffer);
            return BitConverter.ToInt16(buffer, 0);
        }

        /// <summary>
        /// Reverses the four bytes of a 32-bit value, so 0x11223344 becomes 0x44332211.
        /// </summary>
        static uint ReverseBytes32(uint val)
        {
            byte[] buffer = BitConverter.GetBytes(val);
            Array.Reverse(buffer);
            return BitConverter.ToUInt32(buffer, 0);
        }

        /// <summary>
        /// Cuts the CP grid down to a single row and clears the selection, running on the grid's
        /// own thread. BeginInvoke returns before the grid is cleared when called from another
        /// thread.
        /// </summary>
        void ClearSelectGrid()
        {
            try
            {
                if (gridCP.InvokeRequired)
                {
                    gridCP.BeginInvoke((MethodInvoker)delegate
                    {
                        gridCP.RowCount = 1;
                        gridCP.ClearSelection();
                        gridCP.Refresh();
                    });
                }
                else
                {
                    gridCP.RowCount = 1;
                    gridCP.ClearSelection();
                    gridCP.Refresh();
                }
            }
            catch (SystemException ex) { String sss = ex.Message; }
        }
    }
}
