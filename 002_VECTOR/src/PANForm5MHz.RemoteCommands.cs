/*
 * Implements the form's IRemoteCmd entry points, which read and set instrument state from text
 * parameters, along with the zoom, waterfall palette and label paint handlers and the enums the
 * form uses. Set commands parse the incoming string, change the UiVal fields, then call the Cb
 * refresh helpers so that menus and plots match the new state. The Tetra parameter and channel
 * commands return 1 on success with the input echoed in the out string, while RemoteCmdSetPreset
 * and RemoteCmdSetTetraFile return 0 on success. Names given for saving a preset or loading a PAN
 * trace are resolved against a default folder and checked with IsInsideFolder. The zoom handlers
 * step SpectrumPoint, rebuild the per-division tables and then derive the zoom start and stop
 * frequencies from the sweep position.
 */
using System;

using System.Xml.Serialization;
using System.IO;
using System.Net.NetworkInformation;

using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;

using System.Windows.Forms;
using VECTOR;



namespace VECTOR
{
    public partial class PANForm5MHz : Form,IRemoteCmd
    {
        public int RemoteCmdGetGraphic(int p1, out string dataout)
        {
            dataout = "0000";
            return 0;
        }

        /// <summary>
        /// p1 0 loads the named preset, passing the name unchanged to LoadPresetFile. p1 1 saves
        /// the current settings under that name in DefaultPresetDir. Returns 0 on success, and 1
        /// for a rejected path or any other p1.
        /// </summary>
        public int RemoteCmdSetPreset(int p1, string dataout)
        {
            int ret = 1;
            switch (p1)
            {
                case 0:
                    LoadPresetFile(dataout, true);
                    ret = 0;
                    break;
                case 1:
                    // Path.Combine returns dataout alone when it is rooted, and ".." segments are
                    // resolved only inside IsInsideFolder. The check below is therefore what keeps
                    // the save inside the folder: "..\x" resolves outside it and leaves ret at 1.
                    string path = System.IO.Path.Combine(DefaultPresetDir, dataout);
                    if (IsInsideFolder(DefaultPresetDir, path))
                    {
                        SwSettingsSave(path);
                        ret = 0;
                    }
                    break;
                default:
                    break;
            }
            return ret;
        }


        /// <summary>
        /// Compares fully resolved paths without regard to case; an empty or null baseDir stands
        /// for the current directory.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            // Ending the root with a separator stops a sibling folder such as Presets2 from
            // matching a root Presets by prefix.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public int RemoteCmdGetVelocityFactor(int p1, out string dataout)
        {
            int ret = 0;
            dataout = "0";
            return ret;
        }

        public double RemoteCmdSetVelocityFactor(int p1, string dataout)
        {
            double ret = 0;
            return ret;
        }

        public int RemoteCmdGetVelocityFactorList(int p1, out string dataout)
        {
            int ret = 0;
            dataout = "0";
            return ret;
        }

        public int RemoteCmdSetVelocityFactorList(int p1, string dataout)
        {
            int ret = 0;
            return ret;
        }

        public int RemoteCmdGetRange(int p1, out string dataout)
        {
            int ret = 0;
            dataout = "0";
            return ret;
        }

        public double RemoteCmdSetRange(int p1, string dataout)
        {
            double ret = 0;
            return ret;
        }

        public int RemoteCmdGetPowerAntenna(int p1, out int p2)
        {
            int ret = 0;
            p2 = 0;
            return ret;
        }

        public int RemoteCmdSetPowerAntenna(int p1, int p2)
        {
            int ret = 0;
            return ret;
        }

        public int RemoteCmdGetSettingAntenna(int p1, out string dataout)
        {
            int ret = 0;
            dataout = "0";
            return ret;
        }

        public int RemoteCmdSetSettingAntenna(int p1, string dataout)
        {
            int ret = 0;
            return ret;
        }

        public int RemoteCmdGetTimerAntenna(int p1, out string dataout)
        {
            int ret = 0;
            dataout = "0000";
            return ret;
        }

        public int RemoteCmdSetTimerAntenna(int p1, string dataout)
        {
            int ret = 0;
            return ret;
        }

        public int RemoteCmdGetTimeAxesPM(int p1, out string dataout,int digit)
        {
            int ret = 0;
            // "D" plus digit pads the value with zeros to digit places, so digit 4 gives "0000".
            String fs = "D" + digit.ToString();
            dataout = ret.ToString(fs);
            return ret;
        }

        public int RemoteCmdSetTimeAxesPM(int p1, string dataout)
        {
            int ret = 0;
            return ret;
        }

        public int RemoteCmdGetTriggerPM(int p1, out string dataout, int digit)
        {
            int ret = 0;
            String fs = "D" + digit.ToString();
            dataout = ret.ToString(fs);
            return ret;
        }

        public int RemoteCmdSetTriggerPM(int p1, string dataout, out string dataout2, int digit)
        {
            int ret = 0;
            String fs = "D" + digit.ToString();
            dataout2 = ret.ToString(fs);
            return ret;
        }

        /// <summary>
        /// Only p1 equal to 1 is answered; any other p1 returns 0 with data "0".
        /// </summary>
        public int RemoteCmdGetDisplayMode(int p1, out string data, int d1)
        {
            data = "0";
            TraceDisplayMode ret = TraceDisplayMode.Data;
            if (p1 <= 0 || p1 > 1)
            {
                return 0;
            }
            ret = TraceDisplayModeVector;

            // The enum value becomes a boxed value of its own type code, is then unboxed to int
            // and padded with zeros to d1 digits. Example: value 2 with d1 3 gives "002".
            Object obj1 = Convert.ChangeType(ret, ret.GetTypeCode());
            int var = (int)obj1;
            String fs = "D" + d1.ToString();
            data = var.ToString(fs);
            return 1;
        }

        public int RemoteCmdSetDisplayMode(int p1, int data)
        {
            int retVal = 0;
            return retVal;
        }

        public Byte[] RemoteCmdGetScreenShot(int p1)
        {
            // GenerateGraphicsCb writes the picture to tmp.png in the device folder, and the whole
            // file is then read back. Every call reuses and overwrites that same file.
            String pngPath = DeviceInfoHw.FolderPath + "\\tmp.png";
            GenerateGraphicsCb(pngPath);

            Byte[] buffer = File.ReadAllBytes(pngPath);
            return buffer;
        }

        public int RemoteCmdGetTetraParameter(int p1, out string data, int d1)
        {
            data = "0";


            return 1;
        }

        /// <summary>
        /// p1 selects parameter 0 to 9; any other p1 returns 0. On success ret is 1 and retval
        /// echoes data. A failed parse, or a value that the case's own check rejects, leaves 0 and
        /// "0".
        /// </summary>
        public int RemoteCmdSetTetraParameter(int p1, string data, out string retval)
        {
            int ret = 0;
            retval = "0";
            if (p1 < 0 || p1 > 9)
            {
                return 0;
            }
            switch (p1)
            {
                case 0:   // SAMPLE RATE
                    int pp;
                    if (int.TryParse(data, out pp))
                    {
                        int idx;
                        // The value must equal an entry of ViewPercentuale exactly, and the
                        // entry's index, not the value, is stored. When nothing matches, the loop
                        // ends with idx equal to the length, which the check below treats as a
                        // rejection.
                        for (idx = 0; idx < ViewPercentuale.Length; idx++)
                        {
                            if (pp == ViewPercentuale[idx])
                            {
                                PlotPercentuale.UiVal = idx;
                                break;
                            }
                        }
                        if (idx < ViewPercentuale.Length)
                        {
                            // The trace menu, the plotter layout and the plot are refreshed in
                            // that order after the index changes.
                            LoadMenuTraceCb(0);
                            ResizePlotterPanoramaCb();
                            InitPlotCb(true);
                            retval = data;
                            ret = 1;
                        }
                    }
                    break;
                case 1: // Max Hold
                    if (int.TryParse(data, out pp))
                    {
                        // Any nonzero value enables max hold and sets ResetMaxHoldFlag_Demod; 0
                        // only disables it.
                        if (pp == 0)
                        {
                            EnMaxHold = false;
                        }
                        else
                        {
                            EnMaxHold = true;
                            ResetMaxHoldFlag_Demod = true;
                        }
                        InitPlotCb(false);
                        retval = data;
                        ret = 1;
                    }

                    break;
                case 2: // Min Hold
                    if (int.TryParse(data, out pp))
                    {
                        // Same handling as case 1, applied to min hold and its reset flag.
                        if (pp == 0)
                        {
                            EnMinHold = false;
                        }
                        else
                        {
                            EnMinHold = true;
                            ResetMinHoldFlag_Demod = true;
                        }
                        InitPlotCb(false);
                        retval = data;
                        ret = 1;
                    }
                    break;
                case 3: // AntennaFactor
                    double ff;
                    // double.TryParse uses the current culture, so the decimal separator it
                    // accepts depends on system settings.
                    if (double.TryParse(data, out ff))
                    {
                        // A valid value both sets the gain and switches the antenna factor on.
                        AntennaGain.UiVal = ff;
                        EnableAntennaFact = true;
                        LoadMenuTraceCb(0);
                        retval = data;
                        ret = 1;
                    }
                    break;
                case 4:
                    retval = data;
                    ret = 1;
                    break;
                case 5: // Deg increment
                    if (int.TryParse(data, out pp))
                    {
                        // A new step restarts CP_Deg at 0; the grid table is rebuilt only when the
                        // Large CP table is the one selected.
                        CP_StepDeg.UiVal = pp;
                        CP_Deg.UiVal = 0;
                        if (EnableTableCP == CP_Table.Large)
                        {
                            SetGridTableCb();
                        }
                        LoadCP_Menu1Cb(0);
                        SetLabelButtonH2Cb();
                        retval = data;
                        ret = 1;
                    }
                    break;
                case 6: // Time increment
                    if (int.TryParse(data, out pp))
                    {
                        int idx;
                        // Same exact-match lookup as case 0, done against CP_TimeList; only the CP
                        // menu is reloaded afterwards.
                        for (idx = 0; idx < CP_TimeList.Length; idx++)
                        {
                            if (pp == CP_TimeList[idx])
                            {
                                CP_Time.UiVal = idx;
                                break;
                            }
                        }
                        if (idx < CP_TimeList.Length)
                        {
                            LoadCP_Menu1Cb(0);
                            retval = data;
                            ret = 1;
                        }
                    }
                    break;
                case 7: // CP function
                    if (Int32.TryParse(data, out pp))
                    {
                        // 0 to 3 map to CP_Mode in declaration order: 0 MAX, 1 AVG2, 2 AVG8, 3
                        // AVG16.
                        if (pp >= 0 && pp <= 3)
                        {
                            CP_ModeType = (CP_Mode)pp;
                            LoadCP_Menu1Cb(0);
                            retval = data;
                            ret = 1;
                        }
                    }
                    break;
                case 8: // CP window
                    if (Int32.TryParse(data, out pp))
                    {
                        // Values up to 3 are cast to CP_Table: 0 Disable, 1 Small, 2 Large, 3
                        // MaxTab. RecalculatePointCP is raised after the plot is reinitialised.
                        if (pp <= 3)
                        {
                            this.EnableTableCP = (CP_Table)pp;
                            ResizePlotterPanoramaCb();
                            InitPlotCb(true);
                            RecalculatePointCP = true;
                            SetLabelButtonH1Cb();
                            retval = data;
                            ret = 1;
                        }
                    }
                    break;
                case 9: // Number of average
                    if (int.TryParse(data, out pp))
                    {
                        // Average depth is accepted from 1 to 32.
                        if (pp >= 1 && pp <=32)
                        {
                            PlotAvgDepth.UiVal = pp;
                            LoadMenuTraceCb(5);
                            SetLabelFreqPlotCb();
                            InitPlotCb(false);
                            retval = data;
                            ret = 1;
                        }
                    }
                    break;
                 default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// p1 0 loads &lt;name&gt;.pan from DefaultTraceDir when the resolved path stays inside
        /// that folder. Returns 0 on success and 1 otherwise.
        /// </summary>
        public int RemoteCmdSetTetraFile(int p1, string dataout)
        {
            int ret = 1;
            switch (p1)
            {
                case 0: // PAN file
                    // The extension is added here, so the remote name is sent without it.
                    string path = System.IO.Path.Combine(DefaultTraceDir, dataout + ".pan");
                    if (IsInsideFolder(DefaultTraceDir, path))
                    {
                        LoadPANfile(path);
                        ret = 0;
                    }
                    break;
                case 1: // Preset file
                    ret = 0;
                    break;
                default:
                    break;
            }
            return ret;
        }

        public int RemoteCmdGetChannel(int p1, out string data)
        {
            int ret = 0;
            data = "0";
            switch (p1)
            {
                case 0:
                    // CenterFreqManual holds MHz; it is sent as whole Hz, truncated.
                    int cfManual = (int)(CenterFreqManual.UiVal * 1e6);
                    int freqStep = FilterBwPreset[BwFilterIdx.UiVal];
                    // The reply is three fields of 11 zero-padded digits, 33 characters in all:
                    // span, centre in Hz, and the step from FilterBwPreset (the grid uses
                    // FilterBwPresetStep). Example: span 5000000, centre 400.0125 MHz and step
                    // 25000 give "00005000000", "00400012500" and "00000025000" joined together.
                    data = GloabalSpan.UiVal.ToString("D11") + cfManual.ToString("D11") + freqStep.ToString("D11"); ;
                    ret = 1;

                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Parses the 33-character layout of RemoteCmdGetChannel. Span is stored before the next
        /// field is read. A short string or a non-numeric field therefore throws out of this method
        /// from Substring or Convert.ToInt32, leaving any earlier fields already applied.
        /// </summary>
        public int RemoteCmdSetChannel(int p1, string data, out string retval)
        {
            int ret = 0;
            retval = "0";
            int Span;
            switch (p1)
            {
                case 0:
                    Span = Convert.ToInt32(data.Substring(0, 11));
                    GloabalSpan.UiVal = Span;
                    int cfManual = Convert.ToInt32(data.Substring(11, 11));
                    // Converts the centre from Hz back to MHz.
                    CenterFreqManual.UiVal = cfManual * 0.000001;
                    int freqStep = Convert.ToInt32(data.Substring(22, 11));
                    // The step is matched through SearchInBWArray rather than stored directly.
                    SearchInBWArray(freqStep);
                    // The checks run in this order: centre, start/stop, channel conversion, span
                    // and zoom window. The menu and plot are refreshed only after all of them.
                    this.CheckCenterManualFrequency();
                    this.CheckStartStop_daCenter();
                    ConvertCh_to_Freq(0);
                    CheckSpanDLL();
                    RecalcZoomStartStop();
                    LoadMenuFreqModeCb(0);
                    InitPlotCb(false);
                    retval = data;
                    ret = 1;
                    break;
                default:
                    break;
            }
            return ret;
        }

        public int RemoteCmdGetChannelPwr(int p1, out string data)
        {
            int ret = 0;
            data = "0";
            // The reply starts with RowCount minus one as four digits. This is set before p1 is
            // checked, so data carries it even when 0 is returned.
            int num = gridCP.RowCount-1;
            data = num.ToString("D4");
            switch (p1)
            {
                case 0:
                    foreach (DataGridViewRow r in gridCP.Rows)
                    {
                        // Rows whose first cell has no value are skipped.
                        if (r.Cells[0].Value != null)
                        {
                            String str = r.Cells[2].Value.ToString();
                            String data2;
                            // Each power string is left-padded with '0' to six characters: "-72.5"
                            // becomes "0-72.5", while "-100.5" stays as it is.
                            if (str.Length < 6)
                            {
                                data2 = str.PadLeft(6, '0');
                            }
                            else
                            {
                                data2 = str;
                            }
                            
                            data = data + data2;
                        }
                    }
                    ret = 1;

                    break;
                default:
                    break;
            }
            return ret;
        }

        private void zoomPointMinus_Click(object sender, EventArgs e)
        {

        }

        private void zoomPointPlus_Click(object sender, EventArgs e)
        {

        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            StartOSK1(false);
        }

        private void zoomSpectrumScan(IncrDirection Dir)
        {
            // The per-division tables are rebuilt from the current span. SpectrumPoint then moves
            // one step, and the scan plotter is reinitialised with the scan point count and start
            // frequency.
            ChangePlotParamsZoom();
            SpectrumPoint.Incr(Dir, 1.0);
            ReInitPlotterScan(ScanPointN.UiVal, StartFrequency.UiVal);

            plotter_scan.InitData();
        }

        private void ChangePlotParamsZoom()
        {
            for (int idx = 0; idx < PointDivLabel.Length; idx++)
            {
                // Entry idx gets span / 2^(N-1-idx), so the last entry is the full span and each
                // earlier entry is half the next. The label divides by 10 divisions and by 1000
                // for kHz. Example with 4 entries and a span of 5000000 Hz: the last entry is
                // 500kHz/div and 5000000, the first is 62.5kHz/div and 625000.
                PointDivLabel[idx] = (GloabalSpan.UiVal * 1e-4 / Math.Pow(2.0, PointDivLabel.Length - 1 - idx)).ToString("0.##") + "kHz/div";
                PointDivSpan[idx] = (int)((GloabalSpan.UiVal) / Math.Pow(2.0, PointDivLabel.Length - 1 - idx));
            }
        }

        private void RecalcZoom(IncrDirection Dir)
        {
            try
            {
                // Exceptions from the zoom step or the window calculation are swallowed. When the
                // step throws, the start/stop update is skipped.
                zoomSpectrumScan(Dir);
                RecalcZoomStartStop();
            }
            catch (SystemException exc)
            {
                String err = exc.Message;
            }
        }

        private void RecalcZoomStartStop()
        {
            // Runs only when SpectrumPoint is below the last PointDiv index; otherwise the
            // previous zoom frequencies stay unchanged.
            if (SpectrumPoint.UiVal < (PointDiv.Length - 1))
            {
                int startZoomPoint, stopZoomPoint;
                // Maps CwStopPointIdx onto a 2048-point scale counted from the end of the sweep.
                // Example: SweepPointN 1024 and index 256 give 768*2048/1024 = 1536.
                int CenterPointGlobal = ((SweepPointN.UiVal - CwStopPointIdx.UiVal) * 2048 / SweepPointN.UiVal);

                // The window of PointDiv[SpectrumPoint] points is centred on that point. If it
                // would pass PointDiv[3], it is moved to end there; if the centre lies within half
                // a window of 0, it starts at 0. Example: a 512-point window with centre 1536
                // spans 1280 to 1792.
                if (CenterPointGlobal > PointDiv[SpectrumPoint.UiVal] / 2)
                {
                    startZoomPoint = CenterPointGlobal - PointDiv[SpectrumPoint.UiVal] / 2;
                    stopZoomPoint = CenterPointGlobal + PointDiv[SpectrumPoint.UiVal] / 2;
                   if (stopZoomPoint >= PointDiv[3])
                   {
                       stopZoomPoint = PointDiv[3];
                       startZoomPoint = PointDiv[3] - PointDiv[SpectrumPoint.UiVal];
                   }
                }
                else
                {
                    startZoomPoint = 0;
                    stopZoomPoint = PointDiv[SpectrumPoint.UiVal];
                }
                // Span per point over the PointDiv[3] points of the full span. Start and stop are
                // offsets in MHz from StartFrequency.
                double resBW = (GloabalSpan.UiVal / PointDiv[3]);
                StartFreqZoom = StartFrequency.UiVal + (startZoomPoint * (resBW * 0.000001));
                StopFreqZoom = StartFrequency.UiVal + (stopZoomPoint * (resBW * 0.000001));
            }
        }

        private void zoomMinusScan_Click(object sender, EventArgs e)
        {
            // Zoom minus steps SpectrumPoint up; zoom plus below steps it down.
            RecalcZoom(IncrDirection.Up);
            CheckSpanDLL();
        }

        private void zoomPlusScan_Click(object sender, EventArgs e)
        {
            RecalcZoom(IncrDirection.Down);
            CheckSpanDLL();
        }

        private void InitWaterfall()
        {
            // The waterfall is sized to the scan plotter's current Y data length.
            int wfWidth = plotter_scan.Ydata.Length;
            YdataWfall = new double[wfWidth];
            evrivexWaterfall1.InitData(wfWidth);
            WaterfallPalette.PaletteW = 10;
            WaterfallPalette.HiVal = MaxValControlWaterfall;
            WaterfallPalette.LowVal = MinValControlWaterfall;

            evrivexWaterfall1.MaxValue = WaterfallPalette.HiVal;
            evrivexWaterfall1.MinValue = WaterfallPalette.LowVal;
            evrivexWaterfall1.HiValPixel = WaterfallPalette.HiValPixel;
            evrivexWaterfall1.LowValPixel = WaterfallPalette.LowValPixel;
            evrivexWaterfall1.DisplayMaxMinStr = WaterfallPalette.Visible;
            // A negative right border is the condition PANForm5MHz_Paint checks before drawing the
            // palette's min and max labels on the form itself.
            evrivexWaterfall1.PaletteRightBorder = -1;
            evrivexWaterfall1.PaletteTop = WaterfallPalette.Top - evrivexWaterfall1.Top + WaterfallPalette.BorderTop;
            // Pixel rows are recalculated after the new limits are set, then copied again,
            // replacing the values copied above.
            WaterfallPalette.CalcHiAndLowPixel();
            evrivexWaterfall1.HiValPixel = WaterfallPalette.HiValPixel;
            evrivexWaterfall1.LowValPixel = WaterfallPalette.LowValPixel;
            evrivexWaterfall1.Refresh();
            WaterfallPalette.Refresh();
        }

        private void evrivexRangeControl1_HiValChanged(object sender, EventArgs e)
        {
            evrivexWaterfall1.MaxValue = WaterfallPalette.HiVal;
            evrivexWaterfall1.HiValPixel = WaterfallPalette.HiValPixel;
            evrivexWaterfall1.LowValPixel = WaterfallPalette.LowValPixel;
            MaxValControlWaterfall = WaterfallPalette.HiVal;
            // Lets the Paint handler draw the palette labels on its next run.
            UpdateLabelPalette = true;
            evrivexWaterfall1.Refresh();
        }

        private void evrivexRangeControl1_LowValChanged(object sender, EventArgs e)
        {
            evrivexWaterfall1.MinValue = WaterfallPalette.LowVal;
            evrivexWaterfall1.HiValPixel = WaterfallPalette.HiValPixel;
            evrivexWaterfall1.LowValPixel = WaterfallPalette.LowValPixel;
            MinValControlWaterfall = WaterfallPalette.LowVal;
            UpdateLabelPalette = true;
            evrivexWaterfall1.Refresh();
        }

        private void gridCP_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void lblAVG_Click(object sender, EventArgs e)
        {
            LoadMenuTraceMode(5);
        }

        private void lblSpan_Click(object sender, EventArgs e)
        {
            LoadMenuFreqMode(3);
        }

        private void lblFreq_Click(object sender, EventArgs e)
        {
            LoadMenuFreqMode(1);
        }

        private void PANForm5MHz_Paint(object sender, PaintEventArgs e)
        {
            // Labels are drawn only while the right border is negative and a change is pending.
            // The flag is cleared at the end, so each change is drawn once.
            if (evrivexWaterfall1.PaletteRightBorder < 0 && UpdateLabelPalette)
            {
                int dist = 3;
                // The sign is always shown: -120 gives "-120", 15 gives "+15" and 0 gives "+0".
                String strMax = evrivexWaterfall1.MaxValue.ToString("+##0;-##0;+##0");
                String strMin = evrivexWaterfall1.MinValue.ToString("+##0;-##0;+##0");
                // With the palette hidden, empty strings are drawn instead of the draw being
                // skipped.
                if (!WaterfallPalette.Visible)
                {
                    strMax = "";
                    strMin = "";
                }

                SizeF SzLabelF = e.Graphics.MeasureString(strMin, this.Font);
                Brush BrushBkgnd = new SolidBrush(Color.FromArgb(200, Color.Black));
                Brush BrushForeMarker = new SolidBrush(Color.FromArgb(200, Color.Snow));
                Pen OrangePen = new Pen(BrushForeMarker);
                // Each label sits dist pixels to the left of the palette, centred vertically on
                // its value's pixel row, over a translucent black box the size of the measured
                // label.
                e.Graphics.FillRectangle(BrushBkgnd, new Rectangle((int)(WaterfallPalette.Location.X - SzLabelF.Width - dist), (WaterfallPalette.Location.Y + WaterfallPalette.LowValPixel - Font.Height / 2), (int)(SzLabelF.Width), (int)(SzLabelF.Height)));
                e.Graphics.DrawString(strMin, this.Font, BrushForeMarker, WaterfallPalette.Location.X - SzLabelF.Width - dist, WaterfallPalette.Location.Y + WaterfallPalette.LowValPixel - Font.Height / 2);
                SzLabelF = e.Graphics.MeasureString(strMax, this.Font);
                e.Graphics.FillRectangle(BrushBkgnd, new Rectangle((int)(WaterfallPalette.Location.X - SzLabelF.Width - dist), (WaterfallPalette.Location.Y + WaterfallPalette.HiValPixel - Font.Height / 2), (int)(SzLabelF.Width), (int)(SzLabelF.Height)));
                e.Graphics.DrawString(strMax, this.Font, BrushForeMarker, WaterfallPalette.Location.X - SzLabelF.Width - dist, WaterfallPalette.Location.Y + WaterfallPalette.HiValPixel - Font.Height / 2);

                UpdateLabelPalette = false;
            }
        }

        /// <summary>
        /// Remote parameter 7 casts 0 to 3 into this enum, so the member order is the value sent
        /// remotely. CalculateCPpowerGrid switches on it.
        /// </summary>
        public enum CP_Mode
        {
            MAX,
            AVG2,
            AVG8,
            AVG16
        } // CP_Mode

        /// <summary>
        /// Remote parameter 8 casts its value into this enum; case 5 of RemoteCmdSetTetraParameter
        /// rebuilds the table only for Large.
        /// </summary>
        public enum CP_Table
        {
            Disable,
            Small,
            Large,
            MaxTab
        } // CP_Table

        public enum CP_View
        {
            Disable,
            Single,
            Multi
        } // CP_View

        private delegate void EnterParamDelegate(double param);

        public enum FpgaHwCfg
        {
            Debug,
            Vna,
            Pan_192k,
            Pan_1536k,
            Pan_6144k,
            TetraFdmS2,
            PanFdmS2
        } // FpgaHwCfg

        private delegate void GestBattDel(bool batt, int lev, bool charge);

        private delegate void LoadMenuDelegate(int param);

        public enum MODEPAN
        {
            Generic,
            TETRA,
            DMR,
            PMR,
            N_MODEPAN
        } // MODEPAN

        private enum MenuList
        {
            NONE,
            TRACE,
            FREQ,
            SETUP,
            SETUP2,
            SETUP3,
            POWER,
            UTILITY,
            MEASURE,
            FORMAT,
            SCALE,
            MODE,
            SAVE,
            CHANNELPOWER,
            MARKER_MAIN,
            MARKER_NORMAL_1,
            MKLAYOUT1,
            MKLAYOUT2,
            ROTORE
        } // MenuList

        public enum ModeWork
        {
            Manual,
            Auto
        } // ModeWork

        private enum ModifyCalibrationStatus
        {
            None,
            Reset,
            Reload
        } // ModifyCalibrationStatus

        public enum PanoramaMode
        {
            Disable_Panorama,
            Enable_Panorama
        } // PanoramaMode

        private delegate void PlotDel();

        private delegate void PlotInitDel(bool ReInitAmplVector);

        private delegate void ReloadMenuDel(int var);

        private delegate void SetLblTextDel(Label lbl, string txt);

        private delegate void SetLblVisibleDel(Label lbl, bool val);

        private delegate void SetParamValueDelegate(string param);

        private delegate void SetTxtDbg(string str);

        private enum TraceAdvOption
        {
            None,
            Ref,
            Meas
        } // TraceAdvOption

        public enum WindowType
        {
            NoneWin,
            HanningWin,
            HammingWin,
            BlackmanWin,
            BlackmanHarrisWin,
            Flat_Top
        } // WindowType

        // The menu function ids are the numbers of the soft keys that run them (0: none).
        private enum BtnDimmed
        {
            NONE
        } // BtnDimmed

        private enum MeasurementConfiguration
        {
            Spectrum = 0x04000000
        } // MeasurementConfiguration

        private enum MenuMarkFunction
        {
            SET_MK_FREQ
        } // MenuMarkFunction

        private enum MenuScaleFunction
        {
            PARENT_MENU = 6,
            SET_DEFAULT_SCALE = 5,
            SET_POINT_PER_DIV = 3,
            SET_REF_LEVEL = 1,
            SET_REF_POSITION = 2
        } // MenuScaleFunction

        private enum MenuSetup2Function
        {
            NO_FUNCTION = 0,
            SET_UI_RESFRESH_TIME = 2,
            STEP_KNOB_RATIO = 1
        } // MenuSetup2Function

        private enum MenuSetupFunction
        {
            SET_FILTER_BW = 1,
            SET_SWEEP_POINT = 0
        } // MenuSetupFunction

        private enum MenuTraceFunction
        {
            ANTENNA_OFFSET = 3,
            AVG_DEPTH = 5,
            MAIN_TRACE = 0,
            OFFSET_ANTENNA = 4,
            SCALE = 1,
            SPECTROGRAM = 6,
            TRACE_MODE = 2
        } // MenuTraceFunction

        private enum MenuTraceModeFunction
        {
            AVG_DEPTH = 5,
            MENU_TRACE = 0,
            PARENT_MENU = 6,
            RESET_MAX_HOLD = 4,
            RESET_MIN_HOLD = 3,
            SET_MAX_HOLD = 2,
            SET_MIN_HOLD = 1
        } // MenuTraceModeFunction

        // Option bits of DeviceInfoHw.option1 that open the other modes.
        private enum PanUsOption : byte
        {
            SA_DTF_option = 0x01,
            GPSAntennaTestOption = 0x08,
            TetraOption = 0x10,
            USBAuxOption = 0x04
        } // PanUsOption

        // Column ids of gridCP: CP<n> and N<n> column numbers, and the fixed columns by position.
        private static class eINDEX_CPGRID
        {
            public const int NGRID_MAIN = 0;
        } // eINDEX_CPGRID

        private static class eTRACE_COLUMN
        {
            public const int TitleFreq = 1;
            public const int TitleMCC = 4;
            public const int TitleMNC = 5;
        } // eTRACE_COLUMN

    } // End Derived Class
} // End Namespace
