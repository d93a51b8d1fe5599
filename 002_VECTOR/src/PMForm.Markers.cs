/*
 * Keeps the power meter's markers in step with the plotted trace. The soft keys, Enter and the
 * knob change which markers are on and selected and where they sit, and SetMksInMainLoop then
 * reads each enabled marker's level from plotterPM.Ydata and builds its readout string. A marker
 * position is an index into the trace as shown; a zoom stores each full-trace index in
 * OrdinateValue.Imag, and RiposizionaMK puts it back. timer1 polls the CPU load and the battery
 * board over HID and redraws the USB sensor's markers and trace. The rest of the code asks the
 * instrument library for the board identity and sends its start parameters, handles preset XML
 * files and PNG captures, and brings up or starts the external assistant process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PNA4500DllInterface;
using PNA4500batteryInteface;

namespace VECTOR
{
    /// <summary>
    /// The power meter's markers and marker menu, battery and CPU readout (timer1), the
    /// instrument board's identity and start parameters, presets, screenshots and the assistant.
    /// </summary>
    public partial class PMForm : Form, IRemoteCmd
    {
        #region MARKERS
        /// <summary>
        /// Fills every slot of the preallocated markers array. The other marker methods index it
        /// without null checks, so they rely on this having run.
        /// </summary>
        private void CreateMarkers()
        {
            for (int i = 0; i < markers.Length; i++)
                markers[i] = new Marker();
        }

        private bool AtLeastOneMarkerEnabled()
        {
            for (int j = 0; j < markers.Length; j++)
                if (markers[j].Enabled)
                    return true;
            return false;
        }

        /// <summary>0 when no marker is enabled, as for marker 1.</summary>
        private int FirstEnabledMarker()
        {
            for (int j = 0; j < markers.Length; j++)
                if (markers[j].Enabled)
                    return j;
            return 0;
        }

        /// <summary>Off, then on and selected; selected, then off; on, then selected.</summary>
        private void UpdateMarkersState(int markerNumber)
        {
            Marker mk = markers[markerNumber];
            // turnOff is decided before the selections are cleared, because clearing them would
            // lose whether this marker was the selected one. Example: markers 1 and 2 are on and
            // marker 2 is selected; pressing key 2 turns marker 2 off, marker 1 becomes selected
            // and SelectedMarker becomes 1.
            bool turnOff = mk.Enabled && mk.Selected;
            for (int j = 0; j < markers.Length; j++)
                markers[j].Selected = false;
            mk.Enabled = !turnOff;
            mk.Selected = !turnOff;
            // SelectedMarker is 1-based and 0 means no marker is selected, while markerNumber is a
            // 0-based index.
            SelectedMarker = turnOff ? 0 : markerNumber + 1;
            if (turnOff && AtLeastOneMarkerEnabled())
            {
                // When the marker just turned off leaves others on, the selection moves to the
                // lowest enabled one, so the knob and Enter still have a target.
                markers[FirstEnabledMarker()].Selected = true;
                SelectedMarker = FirstEnabledMarker() + 1;
            }
        }

        /// <summary>
        /// Puts marker MKselect on the trace maximum; AbscissaValue takes its level until
        /// SetMksInMainLoop runs (TrovaMaxDopoTrigger reads it there).
        /// </summary>
        public void FindMaxMK(int MKselect)
        {
            double[] y = plotterPM.Ydata;
            int idx = 0;
            // The strict greater-than keeps the earliest of equal maxima; for example, levels -5,
            // -2, -2 give index 1.
            for (int cont = 0; cont < y.Length; cont++)
            {
                if (y[cont] > y[idx])
                    idx = cont;
            }
            markers[MKselect].FreqVectorIdx.UiVal = idx;
            markers[MKselect].AbscissaValue = y[idx];
        }

        /// <summary>
        /// The enabled markers read the trace at their point; tracking markers follow the maximum.
        /// Their abscissa is the measuring frequency (MHz, as the remote MK reports it).
        /// </summary>
        private void SetMksInMainLoop()
        {
            double[] y = plotterPM.Ydata;
            for (int i = 0; i < markers.Length; i++)
            {
                // A marker that is selected but not enabled is refreshed as well.
                if (markers[i].Selected || markers[i].Enabled)
                {
                    // With MaxMinEnable at 2 and tracking on, the marker jumps to the maximum on
                    // every pass; other markers keep their index.
                    if (markers[i].MaxMinEnable == 2 && markers[i].TrackEnable)
                        FindMaxMK(i);
                    markers[i].AbscissaValue = MeasuringFrequency.UiVal;
                    // The index is checked against the trace as it is now, which can be shorter
                    // after a zoom; when it is out of range the marker keeps its previous level
                    // and string.
                    if (markers[i].FreqVectorIdx.UiVal >= 0 && markers[i].FreqVectorIdx.UiVal < y.Length)
                    {
                        markers[i].OrdinateValue.Real = y[markers[i].FreqVectorIdx.UiVal];
                        markers[i].DisplayString = GenerateMkString(i);
                    }
                }
            }
        }

        /// <summary>Time of a marker's point from the left of the unzoomed trace (ms).</summary>
        private double MarkerTime(int MkIdx)
        {
            // The index is relative to the zoomed trace, so StartPointZoom is added back first.
            // Example: Period_Continue 0.5 ms, StartPointZoom 4 and index 16 give (4 + 16) × 0.5 =
            // 10 ms.
            return (StartPointZoom + markers[MkIdx].FreqVectorIdx.UiVal) * Period_Continue;
        }

        private string GenerateMkString(int MkIdx)
        {
            Marker mk = markers[MkIdx];
            // Fixed-width fields keep the readouts aligned. The selected marker reads "*Mk1" and
            // the others " Mk1" (padded to three characters), followed by the time right-aligned
            // in 11 characters and the level in 10.
            return string.Format("{0,3}{1,1} {2,11} {3,10} ", mk.Selected ? "*Mk" : "Mk", MkIdx + 1,
                                 MarkerTime(MkIdx).ToString("##0.###") + "ms", FormatMkMeasString(mk.OrdinateValue.Real, mk.OrdinateUnit));
        }

        private static string FormatMkMeasString(double val, string UnitsVal)
        {
            // The third format section covers zero, so 0 shows as +0.00; -3.2 becomes -3.20,
            // followed by the unit.
            return val.ToString("+##0.00;-##0.00;+##0.00") + UnitsVal;
        }

        private void AssignTraceMkXlabel(string Xlabel)
        {
            for (int j = 0; j < markers.Length; j++)
                markers[j].AbscissaUnit = Xlabel;
        }

        private void AssignTraceMkYlabel(string Ylabel, Marker.FormatTypeEnum FormatType)
        {
            for (int j = 0; j < markers.Length; j++)
            {
                markers[j].OrdinateUnit = Ylabel;
                markers[j].FormatType = FormatType;
            }
        }

        /// <summary>
        /// On a zoom to point samples from minX, each marker keeps its point of the full trace in
        /// OrdinateValue.Imag and gets its index in the zoomed trace (clamped to its ends).
        /// </summary>
        private void UpdateMkFreqIdx(int minX, int point)
        {
            for (int i = 0; i < markers.Length; i++)
            {
                if (markers[i].Selected || markers[i].Enabled)
                {
                    // Imag 0 means no full-trace point is stored yet. The first zoom records the
                    // index plus the old StartPointZoom, and later zooms reuse that value instead
                    // of stacking offsets.
                    if (markers[i].OrdinateValue.Imag == 0)
                        markers[i].OrdinateValue.Imag = markers[i].FreqVectorIdx.UiVal + StartPointZoom;
                    // Example: with a stored point of 120 and a zoom from minX 100 over 50 points,
                    // the index is 20. A stored point of 90 clamps to 0, and 160 clamps to 49.
                    if (markers[i].OrdinateValue.Imag < minX)
                        markers[i].FreqVectorIdx.UiVal = 0;
                    else if (markers[i].OrdinateValue.Imag >= minX + point)
                        markers[i].FreqVectorIdx.UiVal = point - 1;
                    else
                        markers[i].FreqVectorIdx.UiVal = (int)(markers[i].OrdinateValue.Imag - minX);
                }
            }
        }

        /// <summary>Back to the full trace: each marker returns to the point it kept.</summary>
        private void RiposizionaMK()
        {
            for (int i = 0; i < markers.Length; i++)
            {
                // Markers with Imag 0 keep their position. Clearing Imag after the restore lets
                // the next zoom store a fresh point.
                if ((markers[i].Selected || markers[i].Enabled) && markers[i].OrdinateValue.Imag != 0)
                {
                    markers[i].FreqVectorIdx.UiVal = (int)markers[i].OrdinateValue.Imag;
                    markers[i].OrdinateValue.Imag = 0;
                }
            }
        }

        private void ChkActiveMkFreq()
        {
        }

        /// <summary>Shows the selected marker's time in the edit box.</summary>
        private void DisplaySelMarkerFreq()
        {
            if (SelectedMarker > 0)
            {
                lblParamName.Text = string.Format("Mk{0} Time [ms]", SelectedMarker);
                // SelectedMarker is 1-based, hence the -1 to reach the array.
                txtParamEdit.Text = MarkerTime(SelectedMarker - 1).ToString("0.###");
            }
        }

        private void LoadMenuNormalMarker_1()
        {
            // Page 0 shows markers 1-4 and page 1 shows markers 5-8, so the array must hold at
            // least eight. Captions come in name/value pairs per key: entries 0-7 for the four
            // marker keys, 8-9 for Peak and 10-11 for the page key.
            string[] texts = new string[12];
            for (int b = 0; b < 4; b++)
            {
                texts[2 * b] = "Marker " + (MarkerPage * 4 + b + 1).ToString();
                texts[2 * b + 1] = markers[MarkerPage * 4 + b].Enabled ? "On" : "-";
            }
            texts[8] = "Peak";
            texts[9] = "Max";
            texts[10] = "- Marker -";
            texts[11] = (MarkerPage + 1).ToString() + "/2";
            LoadPage("MARKER", MenuList.MARKER_NORMAL_1, MenuMarkerButton, texts);
            // These replace the handlers LoadPage installed, so Enter and the knob act on the
            // selected marker's time and the arrows move it by one point.
            CurrentMenu.EnterFunction = MarkerEnter;
            CurrentMenu.KnobFunction = MarkerKnob;
            CurrentMenu.UpArrFunction = x => MarkerKnob(IncrDirection.Up, 1);
            CurrentMenu.DownArrFunction = x => MarkerKnob(IncrDirection.Down, 1);
            if (AtLeastOneMarkerEnabled())
                DisplaySelMarkerFreq();
            ActiveControl = txtParamEdit;
        }

        /// <summary>Shows the state of the page's four markers and underlines key btn (1-4).</summary>
        private void UpdateMarkerButtons_1(int btn)
        {
            LoadMenuNormalMarker_1();
            // btn 1-4 is a key on the current page and maps to marker MarkerPage × 4 + btn - 1.
            // The underline is drawn only if that marker ended up selected.
            if (btn >= 1 && btn <= 4 && markers[MarkerPage * 4 + btn - 1].Selected)
                SetButtonUnderline(btn);
        }

        private int MenuMarkerButton(int btn)
        {
            SelectedButton = btn;
            // Keys 1-4 toggle a marker, key 5 (Peak) acts only when a marker is selected, and key
            // 6 flips between the two pages.
            if (btn <= 4)
            {
                UpdateMarkersState(MarkerPage * 4 + btn - 1);
                // The readouts are recomputed before the menu reload, so the edit box shows the
                // new state.
                SetMksInMainLoop();
                UpdateMarkerButtons_1(btn);
            }
            else if (btn == 5 && SelectedMarker > 0)
            {
                FindMaxMK(SelectedMarker - 1);
                SetMksInMainLoop();
                DisplaySelMarkerFreq();
            }
            else if (btn == 6)
            {
                MarkerPage = 1 - MarkerPage;
                LoadMenuNormalMarker_1();
            }
            RefreshPlotCb();
            return 0;
        }

        /// <summary>Puts the selected marker at the time typed (ms).</summary>
        private int MarkerEnter(double coeff)
        {
            double value;
            if (SelectedMarker > 0 && ReadParamEdit(1, out value) && Period_Continue > 0)
                MoveMarker((int)Math.Round(value / Period_Continue) - StartPointZoom);
            return 0;
        }

        private int MarkerKnob(IncrDirection dir, double count)
        {
            // The knob moves the marker by its count, at least one point, in the turn direction;
            // MoveMarker clamps the result.
            if (SelectedMarker > 0)
                MoveMarker(markers[SelectedMarker - 1].FreqVectorIdx.UiVal + (dir == IncrDirection.Up ? 1 : -1) * (int)Math.Max(1, count));
            return 0;
        }

        private void MoveMarker(int idx)
        {
            Marker mk = markers[SelectedMarker - 1];
            // The index is clamped to 0..PlotPointN - 1. Clearing Imag drops any full-trace point
            // kept by a zoom, so RiposizionaMK leaves this hand-placed marker where it is.
            mk.FreqVectorIdx.UiVal = Math.Max(0, Math.Min(PlotPointN - 1, idx));
            mk.OrdinateValue.Imag = 0;
            SetMksInMainLoop();
            LoadMkSelFreqCb(0);
            RefreshPlotCb();
        }
        #endregion

        #region BATTERY AND CPU (timer1)
        /// <summary>
        /// Once a second: CPU load, battery state (a shutdown request from the battery board
        /// closes the software), and the USB sensor's trace, which no other timer redraws.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                int level = 0;
                bool batt = false, charge = false;
                GetCpuLoad();
                // The battery is handled only when its HID handle is open and the status report
                // was read (return 0). shutdownPC is passed by ref, so it is a field and its value
                // outlasts the tick.
                if (IsBatteryDevHandleOpened && ReadBatteryInfos(ref batt, ref level, ref charge, ref shutdownPC) == 0)
                {
                    GestioneBatt(batt, level, charge);
                    if (shutdownPC)
                        SoftClose();
                }
                // For the USB sensor (PMselect 0) the markers are read again here before the
                // redraw.
                if (PMselect == 0)
                {
                    SetMksInMainLoop();
                    plotterPM.Refresh();
                }
            }
            catch (SystemException)
            {
            }
        }

        private void GestioneBatt(bool batt, int level, bool charge)
        {
            // The icons are loaded by name from the embedded VECTOR.Resource1 resources.
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VECTOR.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            if (batt)
            {
                // Example: 99% shows battfull, 75% battmed, 30% battlow, and 10% or less battlow2.
                string img = (level > 98) ? "battfull" : (level > 50) ? "battmed" : (level > 10) ? "battlow" : "battlow2";
                labelLevelBatt.Text = level.ToString() + "%";
                pictureBatt.BackgroundImage = (Image)rm.GetObject(img);
            }
            // With no battery present, the icon and percentage are hidden, but the charge icon
            // still follows charge.
            pictureBatt.Visible = batt;
            labelLevelBatt.Visible = batt;
            pictureCharge.BackgroundImage = (Image)rm.GetObject("charge");
            pictureCharge.Visible = charge;
        }

        private int GetIdDeviceForBattery()
        {
            int ret = -1;
            try
            {
                PNA4500batteryIntefaceClass.HIDInit();
                ret = PNA4500batteryIntefaceClass.HIDFindDevices();
                // HIDFindDevices must report exactly 1. A result of 0 shows the not-found message
                // and any other value shows the id error; the HID layer is uninitialised on every
                // failure. The finder's result is returned, or -1 when it threw.
                if (ret != 1)
                {
                    PNA4500batteryIntefaceClass.HIDUnInit();
                    MessageBox.Show(ret == 0 ? "Battery Device Error (device not found)" : "Battery Device Error (id error)", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (SystemException e)
            {
                PNA4500batteryIntefaceClass.HIDUnInit();
                MessageBox.Show("Battery Device Error: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return ret;
        }

        private int OpenBattery(int devIdx)
        {
            return PNA4500batteryIntefaceClass.HIDOpen(devIdx);
        }

        /// <summary>
        /// Reads the battery board's two reports: the status (level, battery, charge, shutdown
        /// request) and the measures, both kept in the plot's InfoBatteria for the debug log.
        /// 0 when the status was read.
        /// </summary>
        private int ReadBatteryInfos(ref bool bat, ref int valore, ref bool charge, ref bool shutdown)
        {
            int ret = -1;
            // rec_buf starts empty; HIDGetFeatures fills it by ref, and the code indexes it only
            // after a return of 1.
            byte[] rec_buf = new byte[0];
            // Two reads are made per call. A FLAGS_RECORD byte of 0 marks the status report, which
            // goes into the first USB_PACKET_SIZE bytes of InfoBatteria. Any other report goes
            // into the next USB_PACKET_SIZE bytes and triggers the debug write, so the log pairs
            // the latest of each.
            for (int i = 0; i < 2; i++)
            {
                if (PNA4500batteryIntefaceClass.HIDGetFeatures(ref rec_buf, Constants.USB_PACKET_SIZE) == 1)
                {
                    if (rec_buf[Constants.FLAGS_RECORD] == 0)
                    {
                        valore = rec_buf[Constants.LEVEL_2];
                        charge = (rec_buf[Constants.FLAGS_1] & Constants.CHARGING_BIT) != 0;
                        bat = (rec_buf[Constants.FLAGS_1] & Constants.BAT_PRESENT_BIT) != 0;
                        shutdown = (rec_buf[Constants.TEMPERATURE_3] & Constants.SHUTDOWN_BIT) != 0;
                        if (plotterPM.InfoBatteria != null)
                            Array.Copy(rec_buf, plotterPM.InfoBatteria, Constants.USB_PACKET_SIZE);
                        ret = 0;
                    }
                    else if (plotterPM.InfoBatteria != null)
                    {
                        Array.Copy(rec_buf, 0, plotterPM.InfoBatteria, Constants.USB_PACKET_SIZE, Constants.USB_PACKET_SIZE);
                        WriteBatteryDebug(plotterPM.InfoBatteria);
                    }
                }
                // The pause follows every read, whether it succeeded or not, so each call lasts at
                // least twice SLEEP_BATTERY.
                Thread.Sleep(Constants.SLEEP_BATTERY);
            }
            return ret;
        }

        private void InitProcessCounter()
        {
            try
            {
                // If the Processor category is absent, no counters are created and PerfCounterOk
                // is left as it was.
                if (!PerformanceCounterCategory.Exists("Processor"))
                    return;
                CoreCount = Environment.ProcessorCount;
                // The per-process counter adds up the time on all cores, up to 100% per core, so
                // GetCpuLoad divides it by CoreCount to match the scale of the total counter.
                VNACpuCounter = new PerformanceCounter("Process", "% Processor Time", Process.GetCurrentProcess().ProcessName);
                TotalCpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                PerfCounterOk = true;
            }
            catch (Exception)
            {
                PerfCounterOk = false;
            }
        }

        private void GetCpuLoad()
        {
            try
            {
                // NextValue on a newly created counter reports 0, so the first reading after
                // InitProcessCounter shows 0.0%.
                if (PerfCounterOk && TotalCpuCounter != null)
                    lblCpu.Text = string.Format("CPU: {0}%/{1}%", (VNACpuCounter.NextValue() / CoreCount).ToString("##0.0"), TotalCpuCounter.NextValue().ToString("##0.0"));
                else
                    lblCpu.Text = "";
            }
            catch
            {
            }
        }
        #endregion

        #region INSTRUMENT BOARD
        private int CmdGetDeviceInfoHw(ref DeviceInfoHwClass device)
        {
            byte[] inBuffer = new byte[0];
            int inBuffLen = 0;
            // The library allocates the reply buffer through ref. Only on 0 is the buffer parsed
            // into device, and the parse result becomes the return value.
            int err = PNA4500DllInterfaceClass.DecodeCmdVNALib(16, ref inBuffer, ref inBuffLen);
            if (err == 0)
                err = device.InitializeDeviceInfoHw(inBuffer, inBuffLen);
            return err;
        }

        private int CmdSetParamsBeforeStart(uint hwOperatingnMode, int hwConfigId, int winType)
        {
            int err = 0;
            // Three 4-byte values in the machine's byte order: operating mode at offset 0, config
            // id at offset 4 and window type at offset 8.
            byte[] CmdBuff = new byte[3 * 4];
            Array.Copy(BitConverter.GetBytes(hwOperatingnMode), 0, CmdBuff, 0, 4);
            Array.Copy(BitConverter.GetBytes(hwConfigId), 0, CmdBuff, 4, 4);
            Array.Copy(BitConverter.GetBytes(winType), 0, CmdBuff, 8, 4);
            if (UseHW)
            {
                int resLen = 0;
                // Success needs a non-negative result and a reply of exactly 12 bytes. Without
                // UseHW nothing is sent and 0 is returned.
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_INIT_PARAMS, ref CmdBuff, ref resLen) < 0 || resLen != CmdBuff.Length)
                    err = -1;
            }
            return err;
        }
        #endregion

        #region PRESETS AND SCREENSHOTS
        /// <summary>Loads the settings of a preset (a name in the preset folder, or a full path).</summary>
        private void LoadPresetFile(string filename, bool saveIfexception)
        {
            // The settings are loaded, checked and adjusted before the plot, the units and the
            // frequency menu are rebuilt from them.
            SwSettingsLoad(Path.Combine(DefaultPresetDir, filename), saveIfexception);
            SwSettingsCheck();
            ChkActiveMkFreq();
            SwSettingsAdjust();
            InitPlotCb();
            DisplayMeasUnitsCb(GetFormat());
            LoadMenuFreqCb(0);
        }

        private List<string> GetPresetFileList()
        {
            Directory.CreateDirectory(DefaultPresetDir);
            List<string> filelist = new List<string>();
            // Only .xml file names, without the folder, are listed. Creating the folder first
            // keeps the enumeration from failing when the folder is absent.
            foreach (FileInfo fi in new DirectoryInfo(DefaultPresetDir).EnumerateFiles("*.xml"))
                filelist.Add(fi.Name);
            return filelist;
        }

        private void LoadPreset()
        {
            PreseLoadForm Pform = new PreseLoadForm(GetPresetFileList(), DefaultPresetDir);
            Pform.SetPosition(new Point(Width / 2 - Pform.Width / 2, Height / 2 - Pform.Height / 2));
            if (Pform.ShowDialog() == DialogResult.OK)
                LoadPresetFile(Pform.SelectedPresetFname, false);
        }

        private void SavePreset()
        {
            string defaultname = string.Format("PM_Preset_{0}", GetPresetFileList().Count.ToString("0000"));
            PresetNameForm PNform = new PresetNameForm(DefaultPresetDir, defaultname);
            PNform.SetPosition(new Point(Width / 2 - PNform.Width / 2, Height / 2 - PNform.Height / 2));
            if (PNform.ShowDialog() == DialogResult.OK)
                SwSettingsSave(Path.Combine(DefaultPresetDir, PNform.PresetName + ".xml"));
        }

        /// <summary>The trace as a PNG in the print screen folder.</summary>
        private void SaveGraphics()
        {
            // An empty PrintScreenDir falls back to the default folder.
            string dir = (PrintScreenDir != "") ? PrintScreenDir : DefaultPrintScreenDir;
            Directory.CreateDirectory(dir);
            // File names carry the time down to the second, so two captures within the same second
            // write to the same file.
            GenerateGraphicsCb(Path.Combine(dir, "PM_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png"));
        }

        private void GenerateGraphicsCb(string ImgPath)
        {
            // When called off the UI thread, the method re-enters itself through Invoke; if Invoke
            // fails, the capture is dropped without notice.
            if (plotterPM.InvokeRequired)
            {
                SetTxtDel d = new SetTxtDel(GenerateGraphicsCb);
                try { this.Invoke(d, new object[] { ImgPath }); }
                catch { }
            }
            else
            {
                using (Bitmap img = new Bitmap(plotterPM.Width, plotterPM.Height))
                using (FileStream fs = new FileStream(ImgPath, FileMode.Create))
                {
                    // The plot draws itself into a bitmap of its own size, and FileMode.Create
                    // overwrites any file with the same name.
                    plotterPM.DrawToBitmap(img, plotterPM.ClientRectangle);
                    img.Save(fs, ImageFormat.Png);
                }
            }
        }
        #endregion

        #region ASSISTANT
        /// <summary>1 while the form is loading or the knob thread is not running.</summary>
        private int verifyAssistantGO()
        {
            return (!FormLoaded || (KnobConnected && !RunKnobThread)) ? 1 : 0;
        }

        /// <summary>
        /// Brings the assistant up, or starts it from its folder (VECTOR_ASSISTANT_DIR, else its
        /// install folder), as the VNA window does.
        /// </summary>
        private int ManageAssistant()
        {
            try
            {
                if (verifyAssistantGO() == 1)
                    return 1;
                bool isRunning = false;
                // ActivateApp gets 1 for a minimized VectorAssistant window and 2 for a normal
                // one; any other show state only marks the assistant as running.
                foreach (Process proc in Process.GetProcesses())
                {
                    if (proc.ProcessName == "VectorAssistant")
                    {
                        FindWind fw = new FindWind();
                        FindWind.WINDOWPLACEMENT placement = fw.GetPlacement(proc.MainWindowHandle);
                        if (placement.showCmd == FindWind.ShowWindowCommands.Minimized)
                            fw.ActivateApp("VectorAssistant", 1);
                        else if (placement.showCmd == FindWind.ShowWindowCommands.Normal)
                            fw.ActivateApp("VectorAssistant", 2);
                        isRunning = true;
                    }
                }
                if (!isRunning)
                {
                    // The environment variable wins when it is set; otherwise the install folder
                    // under the 32-bit Program Files folder is used.
                    string dir = Environment.GetEnvironmentVariable("VECTOR_ASSISTANT_DIR") ?? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\RENSARA\\RENSARA PNA4500 Assistant";
                    Process.Start(new ProcessStartInfo { WorkingDirectory = dir, FileName = Path.Combine(dir, "VectorAssistant.exe") });
                }
                // ViewAssistant is set on both paths, and the FILE menu is reloaded so its
                // Assistant key reads On.
                ViewAssistant = true;
                LoadMenuUtility(0);
            }
            catch (SystemException)
            {
            }
            // Always 1, also after a caught exception.
            return 1;
        }
        #endregion
    }
}
