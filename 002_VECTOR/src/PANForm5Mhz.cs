/*
 * Keeps the panorama form's helpers for files and parameters. Presets are XML settings files in
 * DefaultPresetDir, read through SwSettingsLoad and written through SwSettingsSave. Screenshots,
 * PNG exports of the spectrum and polar plots, and text trace files go wherever the user picks in
 * a save dialog. The PNG exports restyle and resize the live plot controls, draw them to a bitmap,
 * then put every saved property back in a finally block. The numeric handlers read txtParamEdit or
 * step a UI value, then recompute shared state in a fixed order: clamp the center, derive start
 * and stop from center and span, convert between frequency and channel, then refresh the plot and
 * menu page; each int-returning handler returns 0 on every path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using System.Globalization;
using System.Threading;
using System.Linq.Expressions;
using System.Reflection;
using System.Numerics;
using System.Xml.Serialization;

namespace VECTOR
{
    public partial class PANForm5MHz : Form, IRemoteCmd
    {
        #region Private Methods

        /**
         *  проверка адреса записи файлов, при отсутствии создание директории
         *  
         * */

        private void CheckPresetDirectory()
        {
            // Creates the preset folder on demand, so the file enumerations in GetPresetCount and
            // GetPresetFileList have a directory to read.
            if (!Directory.Exists(DefaultPresetDir))
            {
                Directory.CreateDirectory(DefaultPresetDir);
            }
        }

        /// <summary>
        /// Counts the .xml files whose names begin with "PAN_Preset", the names SavePreset builds.
        /// </summary>
        private int GetPresetCount()
        {
            int count = 0;
            DirectoryInfo d = new DirectoryInfo(DefaultPresetDir);
            var xmlFiles = d.EnumerateFiles("*.xml");
            foreach (FileInfo file in xmlFiles)
            {
                if (file.Name.StartsWith("PAN_Preset"))
                {
                    count++;
                }
            }

            return count;
        }

        /**
         * Вывод списка пресетов
         * 
         * 
         * */
        private List<string> GetPresetFileList()
        {
            // Returns the bare names of every .xml file in the preset folder, not only those named
            // PAN_Preset, in the order the file system enumerates them; LoadPresetFile joins the
            // chosen name back onto DefaultPresetDir.
            List<string> PresetList = new List<string>();
            DirectoryInfo d = new DirectoryInfo(DefaultPresetDir);

            var xmlFiles = d.EnumerateFiles("*.xml");
            foreach(FileInfo file in xmlFiles)
            {
                PresetList.Add(file.Name);
            }

            return PresetList;
        }

        /// <summary>
        /// flagWaitLoad stays true from before the pause until the grid redraw has been issued,
        /// marking a load in progress for code that checks it. Settings are loaded, then checked,
        /// and only then is the plot rebuilt, so the plot uses the checked values; saveIfexception
        /// is handed straight to SwSettingsLoad.
        /// </summary>
        void LoadPresetFile(string filename, bool saveIfexception)
        {
            MethodInvoker Invdel = null;
            flagWaitLoad = true;
            System.Threading.Thread.Sleep(200); // wait 0.2sec to close שׂigital marker window

            string FileName = Path.Combine(DefaultPresetDir, filename);
            SwSettingsLoad(FileName, saveIfexception, false); 
            SwSettingsCheck();

            InitPlotCb(true);
            // RedrawGrid must run on the control's own thread; from another thread it is queued
            // with BeginInvoke, and flagWaitLoad is cleared without waiting for that redraw to
            // finish.
            if (plotter_scan.InvokeRequired)
            {
                plotter_scan.BeginInvoke(Invdel = delegate () { plotter_scan.RedrawGrid(); });
            }
            else
                plotter_scan.RedrawGrid();

            flagWaitLoad = false;

            // Menu page 0 is reloaded last so it shows the values just loaded.
            LoadMenuFreqModeCb(0);
        }

        private void LoadPreset()
        {
            PreseLoadForm LoadWnd = new PreseLoadForm(GetPresetFileList(), DefaultPresetDir);
            // The dialog is placed at the point that centers it within this form's width and
            // height.
            LoadWnd.SetPosition(new Point(this.Width / 2 - LoadWnd.Width / 2, this.Height / 2 - LoadWnd.Height / 2));
            if (LoadWnd.ShowDialog() == DialogResult.OK)
            {
                LoadPresetFile(LoadWnd.SelectedPresetFname, false);
            }
        }

        private void SavePreset()
        {
            // With three matching files already present, the suggested name is PAN_Preset_0003,
            // the count padded to four digits.
            int presetCount = GetPresetCount();
            string defaultName = String.Format("PAN_Preset_{0}", presetCount.ToString("0000"));

            PresetNameForm SaveWnd = new PresetNameForm(DefaultPresetDir, defaultName);
            SaveWnd.SetPosition(new Point(this.Width / 2 - SaveWnd.Width / 2 , this.Height / 2 - SaveWnd.Height / 2 ));
            if (SaveWnd.ShowDialog() == DialogResult.OK)
            {
                // The typed name gets .xml appended and is always written into DefaultPresetDir.
                string filename = Path.Combine(DefaultPresetDir, SaveWnd.PresetName + ".xml");
                SwSettingsSave(filename);
            }
        }
        /****************************************************/

        private void CheckSavesDirectory()
        {
            // Makes sure the screenshot, trace and report folders exist; SaveGraphics falls back
            // to the screenshot folder and SaveTrace opens its dialog in the trace folder.
            if (!Directory.Exists(DefaultPrintScreenDir))
            {
                Directory.CreateDirectory(DefaultPrintScreenDir);
            }
            if (!Directory.Exists(DefaultTraceDir))
            {
                Directory.CreateDirectory(DefaultTraceDir);
            }
            if (!Directory.Exists(DefaultReportDir))
            {
                Directory.CreateDirectory(DefaultReportDir);
            }
        }
        /// <summary>
        /// Captures the whole primary screen, not only this form, as a 32-bit ARGB PNG at the path
        /// chosen in the dialog.
        /// </summary>
        private void PrintScreen()
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = "png files (*.png)|*.png";
            fileDialog.FileName = "capture";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // The short pause gives the just-closed dialog time to leave the screen before the
                // copy.
                Thread.Sleep(150);
                Rectangle bounds = Screen.PrimaryScreen.Bounds;
                Bitmap bmp = new Bitmap(bounds.Width, Screen.PrimaryScreen.Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                Graphics gr = Graphics.FromImage(bmp);
                gr.CopyFromScreen(Screen.PrimaryScreen.Bounds.X, Screen.PrimaryScreen.Bounds.Y, 0, 0, Screen.PrimaryScreen.Bounds.Size, CopyPixelOperation.SourceCopy);
                bmp.Save(fileDialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
            }
        }
        /// <summary>
        /// Exports the spectrum plot as a PNG; the dialog opens in the last folder the user chose
        /// if it still exists, otherwise in DefaultPrintScreenDir.
        /// </summary>
        private void SaveGraphics()
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = "png files (*.png)|*.png";
            fileDialog.FileName = "graphics";
            if(Directory.Exists(PrintScreenDir))
            {
                fileDialog.InitialDirectory = PrintScreenDir;
            }
            else
            {
                fileDialog.InitialDirectory = DefaultPrintScreenDir;
            }
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                string pathname = fileDialog.FileName;
                Thread.Sleep(150);
                GenerateGraphics(pathname);

                string pathDir = Path.GetDirectoryName(pathname);
                // Only a folder other than the default is remembered, so picking the default
                // folder leaves PrintScreenDir pointing at the earlier custom folder.
                if (pathDir != DefaultPrintScreenDir)
                {
                    PrintScreenDir = pathDir;
                }
            }
        }
        /// <summary>
        /// Renders plotter_scan at 1024 by 768 with print colors, the date shown, and frequency and
        /// span captions, writes it to ImgPath, then restores the on-screen plotter. Every property
        /// it changes is captured first so the finally block can put it back. Any SystemException,
        /// including one from the file write, ends in a message box instead of propagating.
        /// </summary>
        private void GenerateGraphics(string ImgPath)
        {
            try
            {
                // Save SA-DISTANCE values
                int backup_distance = plotter_scan.BorderTop;
                // Width is kept as a double so the marker scaling below divides in floating point.
                double backup_width = plotter_scan.Width;
                int backup_height = plotter_scan.Height;
                double[] backup_Xpower;
                // Marker X positions are copied element by element because they are rescaled in
                // place below; when there are none, a one-element placeholder keeps backup_Xpower
                // non-null.
                if (plotter_scan.CoordXPowerVal != null)
                {
                    backup_Xpower = new double[plotter_scan.CoordXPowerVal.Length];
                    for (int i = 0; i < plotter_scan.CoordXPowerVal.Length; i++)
                    {
                        backup_Xpower[i] = (double)plotter_scan.CoordXPowerVal[i];
                    }
                }
                else
                {
                    backup_Xpower = new double[1];
                }

                // Save Color info
                PloterColorInfo PlotColorInfo = BackupColorInfo(plotter_scan);
                bool DateCatch_TM = plotter_scan.DisplayDateTime;
                int backup_DefaultTraceName = plotter_scan.LabelBorder;

                // Set Plotter param
                EVRIVEX_PwrPlotterControl plotDump = new EVRIVEX_PwrPlotterControl();
                // plotDump now refers to plotter_scan itself, so each setting below changes the
                // visible control and must be undone in the finally block.
                plotDump = plotter_scan;
                plotDump.BorderTop = DEFAULT_MAX_OUTPUT_POWER_ATTENUATION;
                plotDump.Width = 1024;
                plotDump.Height = 768;
                // Set Power X axis
                plotDump.DisplayDateTime = true;
                plotDump.LabelBorder = 10;
                // Marker positions are stretched from the old plot area to the new one, keeping
                // the left border fixed. Width is already 1024 here, so with borders of 50 each,
                // an old width of 654 and a marker at 352, the new position is 50 + 302 × 924 /
                // 554 ≈ 553.7.
                if (plotter_scan.CoordXPowerVal != null)
                {
                    for (int i = 0; i < plotter_scan.CoordXPowerVal.Length; i++)
                    {
                        plotDump.CoordXPowerVal[i] = plotDump.BorderLeft + (plotter_scan.CoordXPowerVal[i] - plotDump.BorderLeft) * (plotDump.Width - plotDump.BorderLeft - plotDump.BorderRight) / (backup_width - plotDump.BorderLeft - plotDump.BorderRight);
                    }
                }

                // Redraw Graph on PLOTTER FORM
                SetPrintColors(plotDump);
                plotDump.RedrawGrid();
                plotDump.Refresh();

                // Draw bitmap file
                Bitmap bmp = new Bitmap(plotDump.Width, plotDump.Height);
                // The control paints its client area into the bitmap; the captions start 20 pixels
                // above the lower edge, frequency near the left and span near the right.
                plotDump.DrawToBitmap(bmp, plotDump.ClientRectangle);
                RectangleF boxFreq = new RectangleF(30, plotDump.Height - 20, 200, 50);
                RectangleF boxSpan = new RectangleF(plotDump.Width - 130, plotDump.Height - 20, 150, 50); 
                Graphics g = Graphics.FromImage(bmp);
                // The frequency caption also carries the Tetra channel; the span caption below
                // uses GloabalSpan × MinimumSpan, the same product CheckStartStop_daCenter halves
                // to place start and stop.
                string CenterFreq = string.Format("Freq:{0}MHz", CenterFreqManual.UiVal.ToString(FREQ_FORMAT)) + " CH:" + TetraChannel.UiVal.ToString();
                string SpanLimit = string.Format("Span:{0}MHz", (GloabalSpan.UiVal * MinimumSpan).ToString(FREQ_FORMAT));
                g.DrawString(CenterFreq, new Font("Tahoma", 10), Brushes.Black, boxFreq);
                g.DrawString(SpanLimit, new Font("Tahoma", 10), Brushes.Black, boxSpan);
                g.Flush();
                // A failed save still restores the plotter; the catch below shows the error.
                try
                {
                    using (FileStream png = File.Create(ImgPath)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                }
                finally
                {
                    // Restore SA-DISTANCE values
                    plotter_scan.BorderTop = backup_distance;
                    plotter_scan.Width = (int)backup_width;
                    plotter_scan.Height = backup_height;
                    plotter_scan.DisplayDateTime = DateCatch_TM;
                    plotter_scan.LabelBorder = backup_DefaultTraceName;

                    //Restore Color Info
                    RestorePlotterColor(plotter_scan, PlotColorInfo);

                    // Marker positions are copied back from the backup while the array exists.
                    if (plotter_scan.CoordXPowerVal != null)
                    {
                        for (int i = 0; i < plotter_scan.CoordXPowerVal.Length; i++)
                        {
                            plotter_scan.CoordXPowerVal[i] = backup_Xpower[i];
                        }
                    }

                    // Redraw and refresh so the screen shows the restored size, colors and markers
                    // again.
                    plotter_scan.RedrawGrid();
                    plotter_scan.Refresh();
                }
            }
            catch (SystemException SaveGraphicsFail)
            {
                string errorlogstring = "GraphicsSAVE error " + SaveGraphicsFail.Message + Environment.NewLine;
                MessageBox.Show(errorlogstring, "SaveGraphics", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Same export pattern for the polar plot: square 1024 by 1024, white background, black
        /// grid and traces with the second trace red, 15-point Arial fonts and 50-pixel borders,
        /// then every saved property is restored in the finally block and errors go to a message
        /// box.
        /// </summary>
        private void GenerateGraphicsDegree(string ImgPath)
        {
            try
            {

                // Save Color info
                Color BkgColor = this.plotDeg.BackColor;
                Color GridColor = plotDeg.GridColor;
                Color DataDrawColor1 = plotDeg.Color1;
                Color DataDrawColor2 = plotDeg.Color2;
                Color RefLineColor = plotDeg.Color3;
                Color NoteColor = plotDeg.NoteColor;
                Font AxisFont = plotDeg.FontAxis;
                Font GridFont = plotDeg.GridFont;
                int W = plotDeg.Width;
                int H = plotDeg.Height;
                int B = plotDeg.BorderBottom, BT = plotDeg.BorderTop, BR = plotDeg.BorderRight, BL = plotDeg.BorderLeft;

                // Set Plotter param
                EvrivexPolarPlot plotDump = new EvrivexPolarPlot();
                // As in GenerateGraphics, plotDump refers to plotDeg itself, so the changes below
                // show on screen until restored.
                plotDump = plotDeg;
                plotDump.Width = 1024;
                plotDump.Height = 1024;
                plotDump.BackColor = Color.White;
                plotDump.GridColor = Color.Black;
                plotDump.Color1 = Color.Black;
                plotDump.Color2 = Color.Red;
                plotDump.Color3 = Color.Black;
                plotDump.NoteColor = Color.Black;
                plotDump.FontAxis = new Font("Arial", 15, FontStyle.Regular);
                plotDump.GridFont = new Font("Arial", 15, FontStyle.Regular);
                plotDump.BorderBottom = 50;
                plotDump.BorderTop = 50;
                plotDump.BorderRight = 50;
                plotDump.BorderLeft = 50;

                // Redraw Graph on PLOTTER FORM
                plotDump.Refresh();

                // Draw bitmap file
                Bitmap bmp = new Bitmap(plotDump.Width, plotDump.Height);
                plotDump.DrawToBitmap(bmp, plotDump.ClientRectangle);
                try
                {
                    using (FileStream png = File.Create(ImgPath)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                }
                finally
                {
                    // Restore values
                    plotDeg.Width = W;
                    plotDeg.Height = H;
                    plotDeg.BackColor = BkgColor;
                    plotDeg.GridColor = GridColor;
                    plotDeg.Color1 = DataDrawColor1;
                    plotDeg.Color2 = DataDrawColor2;
                    plotDeg.Color3 = RefLineColor;
                    plotDeg.NoteColor = NoteColor;
                    plotDeg.FontAxis = AxisFont;
                    plotDeg.GridFont = GridFont;
                    plotDeg.BorderBottom = B;
                    plotDeg.BorderTop = BT;
                    plotDeg.BorderRight = BR;
                    plotDeg.BorderLeft = BL;

                    // Refresh after the restore so the on-screen polar plot repaints with its own
                    // size, colors and fonts.
                    plotDeg.Refresh();
                }
            }
            catch (SystemException SaveGraphicsFail)
            {
                string errorlogstring = "GraphicsSAVE error " + SaveGraphicsFail.Message + Environment.NewLine;
                MessageBox.Show(errorlogstring, "SaveGraphics", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Moves the export onto the form's thread, since GenerateGraphics touches control
        /// properties; Invoke waits for it to finish, and any exception from the call is dropped,
        /// so an off-thread caller gets no sign of failure.
        /// </summary>
        private void GenerateGraphicsCb(string ImgPath)
        {
            if (plotter_scan.InvokeRequired)
            {
                SetParamValueDelegate d = new SetParamValueDelegate(GenerateGraphicsCb);
                try
                {
                    this.Invoke(d, new object[] { ImgPath});
                }
                catch { }
            }
            else
            {
                GenerateGraphics(ImgPath);
            }
        }

        /// <summary>
        /// Captures the plotter's current colors so RestorePlotterColor can undo SetPrintColors.
        /// </summary>
        private PloterColorInfo BackupColorInfo(EVRIVEX_PwrPlotterControl plotter)
        {
            PloterColorInfo retInfo = new PloterColorInfo();
            retInfo.BkgColor = plotter.BkgColor;
            retInfo.GridColor = plotter.GridColor;
            retInfo.RefLineColor = plotter.RefLineColor;
            retInfo.DataDrawColor1 = plotter.DataDrawColor;
            retInfo.DataDrawColor2 = plotter.CursorStringColor;
            retInfo.RefDrawColor1  = plotter_scan.RefColor1;
            retInfo.NoteColor = plotter.NoteColor;
            return retInfo;
        }
        /// <summary>
        /// Print palette: white background, gray grid and reference line, blue data trace, black
        /// cursor text and notes.
        /// </summary>
        private void SetPrintColors(EVRIVEX_PwrPlotterControl plotter)
        {
            plotter.BkgColor = Color.White;
            plotter.GridColor = Color.Gray;
            plotter.RefLineColor = Color.Gray;
            plotter.DataDrawColor = Color.Blue;
            plotter.CursorStringColor = Color.Black;
            plotter.NoteColor = Color.Black;
        }
        /// <summary>
        /// Writes back the six colors SetPrintColors changes, from the fields BackupColorInfo
        /// filled.
        /// </summary>
        private void RestorePlotterColor(EVRIVEX_PwrPlotterControl plotter, PloterColorInfo info)
        {
            plotter.BkgColor = info.BkgColor;
            plotter.GridColor = info.GridColor;
            plotter.RefLineColor = info.RefLineColor;
            plotter.DataDrawColor = info.DataDrawColor1;
            plotter.CursorStringColor = info.DataDrawColor2;
            plotter.NoteColor = info.NoteColor;
        }

        /**
         * Сохранение трассы
         * */

        private void SaveTrace()
        {
            // Builds the whole .pan text in memory before asking for a file name, so cancelling
            // the dialog writes nothing. Header lines start with "!": device company, product and
            // serial, then the date as yyyy/MM/dd, HH:mm:ss in 24-hour time, then the offset in
            // dB. A line of "P" plus the scan point count follows, then one plotter value per
            // line.
            try
            {
                //Trace File
                string TraceA = "!" + DeviceInfoHw.Company + " ," + DeviceInfoHw.NameProduct + " ," + DeviceInfoHw.SerialNumber + " ,2.0.50" + Environment.NewLine;
                DateTime HeadDate = DateTime.Now;
                TraceA += "!Date: ";
                TraceA += HeadDate.Year + "/" + (HeadDate.Month).ToString("00") + "/" + (HeadDate.Day).ToString("00") + ", ";
                TraceA += HeadDate.Hour.ToString("00") + ":" + (HeadDate.Minute).ToString("00") + ":" + (HeadDate.Second).ToString("00") + Environment.NewLine;
                TraceA += "!PAN File: Offset(dB) ";
                // The offset is AntennaGain only while the antenna factor is enabled; otherwise 0
                // is written.
                if (EnableAntennaFact)
                {
                    TraceA += AntennaGain.UiVal.ToString();
                }
                else
                    TraceA += "0";
                TraceA += Environment.NewLine;
                TraceA += "P" + ScanPointN.UiVal.ToString() + Environment.NewLine;
                for (int i = 0; i < plotter_scan.Ydata.Length; ++i)
                {
                    // Each value uses invariant scientific notation with six decimals, so -85
                    // becomes -8.500000E+001 whatever the system culture.
                    TraceA += plotter_scan.Ydata[i].ToString("E", System.Globalization.CultureInfo.InvariantCulture) + Environment.NewLine;
                }

                //Chose trace file destination
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = DefaultTraceDir;
                saveFileDialog.Filter = "pan files (*.pan)|*.pan";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.FileName = "PanoramaScan";

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    System.IO.File.WriteAllText(saveFileDialog.FileName, TraceA);
                }
            }
            catch (System.Exception except)
            {
                // Any failure, in building the text or in writing the file, is shown in a message
                // box.
                MessageBox.Show(except.Message, "SaveTrace", MessageBoxButtons.OK);
            }
        }

        /********************************************************/
        private string FormatPowerLevelForPlot(int Level)
        {
            // Adds the "Pwr: " prefix to the FormatPowerLevel format: 5 becomes "Pwr: +5dBm", -12
            // becomes "Pwr: -12dBm".
            string pwrString = "Pwr: ";
            string LevelValue = (Level >= 0) ? Level.ToString("+##0") : Level.ToString("##0");
            string Units = "dBm";

            string PwrInfoStr = String.Format("{0}{1}{2}", pwrString, LevelValue, Units);
            return PwrInfoStr;
        }

        private string FormatPowerLevel(int Level)
        {
            // Non-negative levels get an explicit plus, so 0 gives "+0dBm"; negatives keep the
            // minus sign from the "##0" format.
            string LevelValue = (Level >= 0) ? Level.ToString("+##0") : Level.ToString("##0");
            string Units = "dBm";

            string PwrInfoStr = String.Format("{0}{1}", LevelValue, Units);
            return PwrInfoStr;
        }


        /**
        * 
        *  Функции выбора Tetra/Custom Parameter
        *  
        * */

        private void CheckCenterManualFrequency()
        {
            // Clamps the center to MinFreq..MaxFreq inclusive; callers run it before start and
            // stop are derived, so those are centered on an in-range value.
            if (CenterFreqManual.UiVal <= MinFreq)
                CenterFreqManual.UiVal = MinFreq;
            if (CenterFreqManual.UiVal >= MaxFreq)
                CenterFreqManual.UiVal = MaxFreq;
        }

        /// <summary>
        /// Steps ShiftBit and reloads page 3 through LoadMenuSetup2Cb to show the new value.
        /// </summary>
        private int SetBitShiftValIncr(IncrDirection Incr, double IncrCount)
        {
            ShiftBit.Incr(Incr, IncrCount);
            LoadMenuSetup2Cb(3);
            return 0;
        }

        /// <summary>
        /// SpanList is an index into SpanDefaultList, and the span is that entry times 1000, so an
        /// entry of 25 gives GloabalSpan 25000. Start and stop, the span class, the zoom limits,
        /// the plot and menu page 3 are then refreshed in that order.
        /// </summary>
        private int SetStepFreqSpanValIncr(IncrDirection Incr, double IncrCount)
        {
            SpanList.Incr(Incr, IncrCount);
            GloabalSpan.UiVal = (int)(SpanDefaultList[SpanList.UiVal] * 1000);
            
            CheckStartStop_daCenter();
            CheckSpanDLL();
            RecalcZoomStartStop();
            InitPlotCb(false);
            LoadMenuFreqModeCb(3);

            return 0;
        }

        /**
         * Находит индекс списка спланов в списке превел к left-right 
         */
        private int FoundSpanListIdx()
        {
            // Picks the first SpanDefaultList entry whose value times 1000 is at least the current
            // span; with entries 25 and 50, a span of 30000 selects index 1. If the span exceeds
            // every entry, SpanList is left as it was. The result lives in SpanList; the return
            // value is always 0.
            int RetVal = 0;
            for (int i = 0; i < SpanDefaultList.Length; i++)
            {
                if (GloabalSpan.UiVal <= SpanDefaultList[i] * 1000)
                {
                    SpanList.UiVal = i;
                    break;
                }
            }
            return RetVal;
        }

        /// <summary>
        /// The typed number is scaled by coeff and freqDivisor and truncated to an int span. A
        /// parse failure returns before anything is recomputed; if no number is found, the old span
        /// is kept but start, stop, span class and zoom are still recomputed.
        /// </summary>
        private int SetFreqSpanVal(double coeff)
        {
            string tmp = "";
            double val = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out tmp))
            {
                try
                {
                    val = Convert.ToDouble(tmp);
                    GloabalSpan.UiVal = (int)(val*coeff*freqDivisor);
                    FoundSpanListIdx();
                }
                catch (System.Exception)
                {
                    return 0;
                }
            }

            CheckStartStop_daCenter();
            CheckSpanDLL();

            RecalcZoomStartStop();
            LoadMenuFreqMode(3);

            return 0;
        }
        
        /// <summary>
        /// Flags the channel-power table and points for recalculation, then sets the span class in
        /// MaxFrequencySpan: 0 up to MaxFrequencySpan_192k, 1 up to 1250000, 2 above; both bounds
        /// are inclusive.
        /// </summary>
        private void CheckSpanDLL()
        {
            RefrechCPtable = true;
            RecalculatePointCP = true;
            if (GloabalSpan.UiVal <= MaxFrequencySpan_192k)
                MaxFrequencySpan.UiVal = 0;
            else if (GloabalSpan.UiVal <= 1250 * 1000)
                MaxFrequencySpan.UiVal = 1;
            else
                MaxFrequencySpan.UiVal = 2;
        }

        /// <summary>
        /// Start and stop sit half the span either side of the center, GloabalSpan × MinimumSpan
        /// giving the span in the center's units: a center of 302.5125 and a span product of 0.2
        /// give 302.4125 to 302.6125. SetNewSweepTable then moves the sweep limits to the same
        /// center. Exceptions are caught and discarded.
        /// </summary>
        private void CheckStartStop_daCenter()
        {
            try
            {
                StartFrequency.UiVal = CenterFreqManual.UiVal - ((GloabalSpan.UiVal * MinimumSpan) / 2);
                StopFrequency.UiVal = CenterFreqManual.UiVal + ((GloabalSpan.UiVal * MinimumSpan) / 2);

                SetNewSweepTable();
            }
            catch (SystemException SetStartStopFail)
            {
                string errorlogstring = "StartStopValue SET error " + SetStartStopFail.Message + Environment.NewLine;
            }
        }

        /// <summary>
        /// Mode 1 derives the center from TetraChannel: channel 100 gives 0.025 × 100 + 300 +
        /// 0.0125 = 302.5125, and start and stop follow. Any other mode derives the channel from
        /// the center and, with AutoCorrectionFreq on, snaps the center onto that channel's exact
        /// frequency. The channel-power table is flagged for refresh in both branches.
        /// </summary>
        private void ConvertCh_to_Freq(int modo)
        {
            if (modo == 1)
            {
                CenterFreqManual.UiVal = 0.025 * TetraChannel.UiVal + 300 + 0.0125;
                CheckStartStop_daCenter();
            }
            else
            {
                TetraChannel.UiVal = CalculateChannel(CenterFreqManual.UiVal);

                if (AutoCorrectionFreq)
                {
                    CenterFreqManual.UiVal = 0.025 * TetraChannel.UiVal + 300 + 0.0125;
                    CheckStartStop_daCenter();
                }
            }
            RefrechCPtable = true;
        }

        /// <summary>
        /// Inverts the formula in ConvertCh_to_Freq: 302.5125 gives (302.5125 − 300.0125) / 0.025 =
        /// 100. The quotient is truncated to a multiple of 1 / RefLevelDbMax and then rounded to
        /// the nearest channel.
        /// </summary>
        private int CalculateChannel(double freq)
        {
            double ff = (freq - 300 - 0.0125) / 0.025;
            double gf = Math.Truncate(ff * RefLevelDbMax) / RefLevelDbMax;
            int ch = (int)Math.Round(gf);
            return ch;
        }

        /// <summary>
        /// Sweep limits are SweepPointN half-steps of MinimumSpan either side of the center,
        /// independent of GloabalSpan. Each value passes through its default string form and is
        /// parsed back with the same culture; a failed parse would leave tev at 0. The plot
        /// frequency label then follows the center, and exceptions are discarded.
        /// </summary>
        private void SetNewSweepTable()
        {
            try
            {
                double tev;
                tev = CenterFreqManual.UiVal - (SweepPointN.UiVal * (double)0.5 * MinimumSpan);
                double.TryParse(tev.ToString(), out tev);
                StartFrequencySweep.UiVal = tev;
                tev = CenterFreqManual.UiVal + (SweepPointN.UiVal * (double)0.5 * MinimumSpan);
                double.TryParse(tev.ToString(), out tev);
                StopFrequencySweep.UiVal = tev;
                SetLabelFreqPlot(CenterFreqManual.UiVal);
            }
            catch (SystemException SetSweepStartStopFail)
            {
                string errorlogstring = "SweepStartStopValue error " + SetSweepStartStopFail.Message + Environment.NewLine;
            }
        }

        /// <summary>
        /// Performs the same computation as SetNewSweepTable; it differs only in building no error
        /// message in its catch.
        /// </summary>
        private void SetNewSweepTableManual()
        {
            try
            {
                double tev;
                tev = CenterFreqManual.UiVal - (SweepPointN.UiVal * (double)0.5 * MinimumSpan);
                double.TryParse(tev.ToString(), out tev);
                StartFrequencySweep.UiVal = tev;
                tev = CenterFreqManual.UiVal + (SweepPointN.UiVal * (double)0.5 * MinimumSpan);
                double.TryParse(tev.ToString(), out tev);
                StopFrequencySweep.UiVal = tev;
                SetLabelFreqPlot(CenterFreqManual.UiVal);
            }
            catch (SystemException)
            {
            }
        }

        /// <summary>
        /// With SetIncrFlg set, the typed value becomes the center's increment step instead of the
        /// center. A parse failure returns early; otherwise the Tetra channel-power table is
        /// updated if active, the center clamped, start and stop recomputed and the channel
        /// derived, in that order, so the channel matches the clamped center. Menu page 1 and the
        /// plot refresh even when no number was found.
        /// </summary>
        private int SetFreqCenterManual(double coeff)
        {
            string tmp = "";
            double val = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out tmp))
            {
                try
                {
                    val = Convert.ToDouble(tmp);
                    if (!SetIncrFlg)
                    {
                        CenterFreqManual.UiVal = (val * coeff);
                    }
                    else
                    {
                        CenterFreqManual.IncrStep = (val * coeff);
                    }
                }
                catch (System.Exception)
                {
                    return 0;
                }

                if(CP_ActivateTetraFile)
                {
                     SetTableCP_TetraInfo();
                }
                CheckCenterManualFrequency();
                CheckStartStop_daCenter();
                ConvertCh_to_Freq(0);
            }
            LoadMenuFreqMode(1);
            InitPlot(false);

            return 0;
        }

        /// <summary>
        /// Stepping runs the same chain as typed entry, using the Cb variants for the plot and menu
        /// refresh.
        /// </summary>
        private int SetFreqCenterManualIncr(IncrDirection Incr, double IncrCount)
        {
            CenterFreqManual.Incr(Incr, IncrCount);

            if (CP_ActivateTetraFile)
            {
                SetTableCP_TetraInfo();
            }
            CheckCenterManualFrequency();
            CheckStartStop_daCenter();
            ConvertCh_to_Freq(0);
            InitPlotCb(false);
            LoadMenuFreqModeCb(1);
            return 0;
        }

        /// <summary>
        /// The depth is parsed as an integer, so a fractional number makes Convert.ToInt32 throw
        /// and the method returns without refreshing; coeff is not used.
        /// </summary>
        private int SetAVGdepth(double coeff)
        {
            string tmp = "";
            int val = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out tmp))
            {
                try
                {
                    val = Convert.ToInt32(tmp);
                    PlotAvgDepth.UiVal = val;
                }
                catch (System.Exception)
                {
                    return 0;
                }
            }

            LoadMenuTrace(5);
            SetLabelFreqPlot(CenterFreqManual.UiVal);
            InitPlot(false);

            return 0;
        }

        /// <summary>
        /// A typed channel replaces TetraChannel and the center is derived from it through mode 1;
        /// coeff is not used. Menu page 2 and the plot refresh even when no number is found.
        /// </summary>
        private int SetTetraChannel(double coeff)
        {
            string tmp = "";
            int val = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out tmp))
            {
                try
                {
                    val = Convert.ToInt32(tmp);
                    TetraChannel.UiVal = val;
                }
                catch (System.Exception)
                {
                    return 0;
                }
                ConvertCh_to_Freq(1);

                CheckStartStop_daCenter();
            }

            LoadMenuFreqMode(2);
            InitPlot(false);

            return 0;
        }

        /// <summary>
        /// Steps the channel and moves the center, start and stop with it.
        /// </summary>
        private int SetTetraChannelIncr(IncrDirection Incr, double IncrCount)
        {
            TetraChannel.Incr(Incr, IncrCount);
            ConvertCh_to_Freq(1);

            CheckStartStop_daCenter();
            InitPlotCb(false);
            LoadMenuFreqMode(2);
            return 0;
        }

        /// <summary>
        /// Steps the averaging depth, then refreshes the frequency label, the plot and menu page 5.
        /// </summary>
        private int SetAVGdepthIncr(IncrDirection Incr, double IncrCount)
        {
            PlotAvgDepth.Incr(Incr, IncrCount);
            SetLabelFreqPlot(CenterFreqManual.UiVal);
            InitPlotCb(false);
            LoadMenuTrace(5);
            return 0;
        }

        /// <summary>
        /// Up key for averaging depth, acting only while menu button 5 is selected; selecting all
        /// the text afterwards lets the next keystroke replace the shown value.
        /// </summary>
        private int SetAVGdepthUpFunc(double coeff)
        {
            int tmp;
            //off line scan
            tmp = SelectedButton;
            if (tmp == 5)
            {
                SetAVGdepthIncr(IncrDirection.Up, 1.0);
                if (txtParamEdit.SelectionLength == 0)
                    txtParamEdit.SelectAll();
            }
            return 0;
        }
        private int SetAVGdepthDownFunc(double coeff)
        {
            int tmp;
            //off line scan
            tmp = SelectedButton;
            if (tmp == 5)
            {
                SetAVGdepthIncr(IncrDirection.Down, 1.0);
                if (txtParamEdit.SelectionLength == 0)
                    txtParamEdit.SelectAll();
            }
            return 0;
        }

        /// <summary>
        /// Steps the share of height between waterfall and spectrum; the layout is resized first so
        /// the plot is rebuilt at its new size.
        /// </summary>
        private int SetPercentualeIncr(IncrDirection Incr, double IncrCount)
        {
            PlotPercentuale.Incr(Incr, IncrCount);
            ResizePlotterPanorama();
            InitPlot(false);
            LoadMenuTrace(6);
            return 0;
        }
        /// <summary>
        /// Same as the averaging-depth keys, for button 6 and the height share.
        /// </summary>
        private int SetWTFUpFunc(double coeff)
        {
            int tmp;
            //off line WTF
            tmp = SelectedButton;
            if (tmp == 6)
            {
                SetPercentualeIncr(IncrDirection.Up, 1.0);
                if (txtParamEdit.SelectionLength == 0)
                    txtParamEdit.SelectAll();
            }
            return 0;
        }
        private int SetWTFDownFunc(double coeff)
        {
            int tmp;
            //off line WTF
            tmp = SelectedButton;
            if (tmp == 6)
            {
                SetPercentualeIncr(IncrDirection.Down, 1.0);
                if (txtParamEdit.SelectionLength == 0)
                    txtParamEdit.SelectAll();
            }
            return 0;
        }

        /// <summary>
        /// Moves ResizePlotterPanorama onto the form's thread; exceptions from Invoke are ignored.
        /// </summary>
        private void ResizePlotterPanoramaCb()
        {
            if (this.InvokeRequired)
            {
                PlotDel SLabel2 = new PlotDel(ResizePlotterPanoramaCb);
                try
                {
                    this.Invoke(SLabel2);
                }
                catch (System.Exception) { }
            }
            else
            {
                ResizePlotterPanorama();
            }
        }

        /// <summary>
        /// Places the waterfall, its palette, the spectrum plot, the channel labels and the
        /// channel-power grid at fixed pixel positions. EnableTableCP sets the widths and the
        /// grid's left edge, and ViewPercentuale[PlotPercentuale.UiVal] sets how the 345-pixel area
        /// is shared between waterfall and spectrum.
        /// </summary>
        private void ResizePlotterPanorama()
        {
            int Rwidth = 612;
            int Rheight = 654 ;
            int RPwidth = CMD_SET_FREQ_AND_LEVEL;
            int RSwidth = 50;
            int RLeft = 17;
            int RTop1 = 30;
            int RTop2 = 100;
            int RTop3 = 100;
            int RHeight = 345;
            int RCPwidth = 193;
            int RCPheight = 328; 
            int CPLeft = 642;
            int CPTop2 = 99;
            switch ( EnableTableCP)
            {
                default:
                case CP_Table.Disable:
                    Rwidth = 612;
                    Rheight = 654;
                    break;
                case CP_Table.Small:
                    Rwidth = 467;
                    Rheight = 509;
                    RCPwidth = 147;
                    CPLeft = 525;
                    break;
                case CP_Table.Large:
                    RCPwidth = 672;
                    CPLeft = 3;
                    break;
                case CP_Table.MaxTab:
                    RCPwidth = 258;
                    CPLeft = 414;
                    break;
            }

            // Below 100 the spectrum gets five extra percent. For 50: MaxV is 55, RHstart = 345 ×
            // 55 / 100 = 189 by integer division, the waterfall gets 156 pixels and the spectrum
            // starts at 100 + 156 = 256. For 100 the spectrum takes all 345 pixels and the
            // waterfall none.
            int MinV = ViewPercentuale[PlotPercentuale.UiVal];
            int MaxV = MinV;
            if(MinV < 100)
                MaxV = MinV + 5;
            int RHstart = (RHeight * MaxV) / 100;
            int RHend = RHeight - RHstart;
            int RTop4 = RTop3 + RHend;

            evrivexWaterfall1.Location = new Point(RSwidth, RTop2);
            evrivexWaterfall1.Size = new Size(Rwidth, RHend);
            WaterfallPalette.Location = new Point(RTop1, RTop2 + 5);
            WaterfallPalette.Size = new Size(RPwidth, RHend - 10);
            plotter_scan.Location = new Point(RLeft, RTop4);
            plotter_scan.Size = new Size(Rheight, RHstart);
            // The channel labels sit 4 pixels above the spectrum's bottom border, at its left,
            // middle and right.
            lblCHstart.Location = new Point(RLeft + 32, RTop4 + RHstart - plotter_scan.BorderBottom - 4);
            lblCH.Location = new Point(RLeft + (Rheight / 2) - 5, RTop4 + RHstart - plotter_scan.BorderBottom - 4);
            lblCHstop.Location = new Point(RLeft + Rheight - 35, RTop4 + RHstart - plotter_scan.BorderBottom - 4);
            gridCP.Location = new Point(CPLeft, CPTop2);
            gridCP.Size = new Size(RCPwidth, RCPheight);


            // Only 0, 25, 50, 75 and 100 change visibility: 0 shows just the waterfall and
            // palette, 100 just the spectrum, the others both; any other value keeps the current
            // visibility.
            switch(MinV)
            {
                case 0:
                    WaterfallPalette.Visible = true;
                    evrivexWaterfall1.Visible = true;
                    plotter_scan.Visible = false;
                    break;
                case 25:
                case 50:
                case 75:
                    WaterfallPalette.Visible = true;
                    evrivexWaterfall1.Visible = true;
                    plotter_scan.Visible = true;
                    break;
                case 100:
                    WaterfallPalette.Visible = false;
                    evrivexWaterfall1.Visible = false;
                    plotter_scan.Visible = true;
                    break;
            }

            // The table mode is applied after the percentage, so Large and MaxTab hide the
            // waterfall and spectrum whatever the percentage chose; MaxTab also shows the polar
            // plot.
            switch (EnableTableCP)
            {
                case CP_Table.Disable:
                    gridCP.Visible = false;
                    plotDeg.Visible = false;
                    lblCPTime.Visible = false;
                    lblCPTime.Visible = true;
                    break;
                case CP_Table.Small:
                    gridCP.Visible = true;
                    lblCPTime.Visible = true;
                    plotDeg.Visible = false;
                    break;
                case CP_Table.Large:
                    gridCP.Visible = true;
                    lblCPTime.Visible = true;
                    WaterfallPalette.Visible = false;
                    evrivexWaterfall1.Visible = false;
                    plotter_scan.Visible = false;
                    plotDeg.Visible = false;
                    lblCHstart.Visible = false;
                    lblCHstop.Visible = false;
                    break;
                case CP_Table.MaxTab:
                    gridCP.Visible = true;
                    lblCPTime.Visible = true;
                    WaterfallPalette.Visible = false;
                    evrivexWaterfall1.Visible = false;
                    plotter_scan.Visible = false;
                    plotDeg.Visible = true;
                    lblCHstart.Visible = false;
                    lblCHstop.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Up key for the frequency menu: button 2 steps the channel, 3 the span preset, 6 the
        /// panorama mode; other buttons do nothing.
        /// </summary>
        private int FreqParamUp(double coeff)
        {
            switch(SelectedButton)
            {
                case 2:
                    SetTetraChannelIncr(IncrDirection.Up, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    break;
                case 3:
                    SetStepFreqSpanValIncr(IncrDirection.Up, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    break;
                case 6:
                    IncrMODEPAN(IncrDirection.Up);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Down-key counterpart of FreqParamUp, with the same button mapping.
        /// </summary>
        private int FreqParamDown(double coeff)
        {
            switch (SelectedButton)
            {
                case 2:
                    SetTetraChannelIncr(IncrDirection.Down, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    break;
                case 3:
                    SetStepFreqSpanValIncr(IncrDirection.Down, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    break;
                case 6:
                    IncrMODEPAN(IncrDirection.Down);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Toggles whether typed center frequencies set the value or its step, then reloads the
        /// current menu page to show the mode.
        /// </summary>
        private int EnterFreqIncrStep(double val)
        {
            SetIncrFlg = !SetIncrFlg;
            LoadMenuFreqMode(SelectedButton);
            return 0;
        }

        /// <summary>
        /// Steps the panorama mode with wraparound: past the last mode it lands on Generic, below
        /// zero on PMR; menu page 6 is then refreshed.
        /// </summary>
        private void IncrMODEPAN(IncrDirection dir)
        {
            if(dir == IncrDirection.Up)
            {
                MODE_pan = MODE_pan + 1;
            }
            else if(dir == IncrDirection.Down)
            {
                MODE_pan = MODE_pan - 1;
            }
            if (MODE_pan >=  MODEPAN.N_MODEPAN)
            {
                MODE_pan = MODEPAN.Generic;
            }
            if (MODE_pan < 0)
            {
                MODE_pan = MODEPAN.PMR;
            }
            LoadMenuFreqModeCb(6);
        }

        /// <summary>
        /// Returns the enum member's name; a value with no named member gives its number as text.
        /// </summary>
        private string GetVnaModeName(VNAMode mode)
        {
            return mode.ToString();
        }

        #endregion               

    }
}
