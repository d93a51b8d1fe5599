/*
 * Part of the distance-to-fault form. It handles saving a trace as an .s1p file, building a report
 * and saving or loading presets, and it keeps the start, stop, center and span entries inside the
 * allowed band. It also manages the markers: a grid of four traces by eight markers, held in
 * `markers`. Most methods work on the trace chosen by the 1-based `TraceSelected`. Marker
 * distances come from the marker's point index times a resolution. In FromFile mode that
 * resolution, the range and the start/stop limits are taken from the loaded file instead of the
 * live sweep. Reading the shared measurement buffer waits on the VNA thread's busy flag, and
 * loading a preset runs the settings checks before the plot is rebuilt.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;
using System.Numerics;





namespace VECTOR
{
    /// <summary>
    /// Classe: DTFForm
    /// </summary>
    public partial class DTFForm : System.Windows.Forms.Form, IRemoteCmd
    {

        /////////////////////////////////////////////////////////////////////////////////////////
        //
        //  Save on beginning:
        //
        /////////////////////////////////////////////////////////////////////////////////////////


        private PloterColorInfo BackupColorInfo(EVRIVEX_FastPlotterControl plotter)
        {
            // Snapshots every colour the plotter draws with, including four data and four
            // reference trace colours, so RestorePlotterColor can put them back after a temporary
            // colour change such as the print palette.
            PloterColorInfo info = new PloterColorInfo();

            info.BkgColor = plotter.BkgColor;
            info.GridColor = plotter.GridColor;
            info.RefLineColor = plotter.RefLineColor;

            info.DataDrawColor1 = plotter.DataDrawColorVector[0];
            info.DataDrawColor2 = plotter.DataDrawColorVector[1];
            info.DataDrawColor3 = plotter.DataDrawColorVector[2];
            info.DataDrawColor4 = plotter.DataDrawColorVector[3];

            info.RefDrawColor1 = plotter.RefDrawColorVector[0];
            info.RefDrawColor2 = plotter.RefDrawColorVector[1];
            info.RefDrawColor3 = plotter.RefDrawColorVector[2];
            info.RefDrawColor4 = plotter.RefDrawColorVector[3];

            info.NoteColor = plotter.NoteColor;

            return info;
        }


        /// <summary>
        /// Switches to a palette for white paper: white background, gray grid, and blue, red, green
        /// and fuchsia data traces. Each reference colour is written to plotter1 as its data colour
        /// with every RGB channel halved by integer division. For example, Blue (0,0,255) gives
        /// (0,0,127) and Fuchsia (255,0,255) gives (127,0,127).
        /// </summary>
        private void SetPrintColors(EVRIVEX_FastPlotterControl plotter)
        {
            plotter.BkgColor = Color.White;
            plotter.GridColor = Color.Gray;
            plotter.RefLineColor = Color.Gray;
            plotter.DataDrawColorVector[0] = System.Drawing.Color.Blue;
            plotter.DataDrawColorVector[1] = System.Drawing.Color.Red;
            plotter.DataDrawColorVector[2] = System.Drawing.Color.Green;
            plotter.DataDrawColorVector[3] = System.Drawing.Color.Fuchsia;
            this.plotter1.RefDrawColorVector[0] = System.Drawing.Color.FromArgb(plotter.DataDrawColorVector[0].R / 2, plotter.DataDrawColorVector[0].G / 2, plotter.DataDrawColorVector[0].B / 2);
            this.plotter1.RefDrawColorVector[1] = System.Drawing.Color.FromArgb(plotter.DataDrawColorVector[1].R / 2, plotter.DataDrawColorVector[1].G / 2, plotter.DataDrawColorVector[1].B / 2);
            this.plotter1.RefDrawColorVector[2] = System.Drawing.Color.FromArgb(plotter.DataDrawColorVector[2].R / 2, plotter.DataDrawColorVector[2].G / 2, plotter.DataDrawColorVector[2].B / 2);
            this.plotter1.RefDrawColorVector[3] = System.Drawing.Color.FromArgb(plotter.DataDrawColorVector[3].R / 2, plotter.DataDrawColorVector[3].G / 2, plotter.DataDrawColorVector[3].B / 2);
            plotter.NoteColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Writes back every field captured by BackupColorInfo. It mirrors that method slot for
        /// slot, so a colour added to one needs adding to the other.
        /// </summary>
        private void RestorePlotterColor(EVRIVEX_FastPlotterControl plotter, PloterColorInfo info)
        {
            plotter.BkgColor = info.BkgColor;
            plotter.GridColor = info.GridColor;
            plotter.RefLineColor = info.RefLineColor;

            plotter.DataDrawColorVector[0] = info.DataDrawColor1;
            plotter.DataDrawColorVector[1] = info.DataDrawColor2;
            plotter.DataDrawColorVector[2] = info.DataDrawColor3;
            plotter.DataDrawColorVector[3] = info.DataDrawColor4;

            plotter.RefDrawColorVector[0] = info.RefDrawColor1;
            plotter.RefDrawColorVector[1] = info.RefDrawColor2;
            plotter.RefDrawColorVector[2] = info.RefDrawColor3;
            plotter.RefDrawColorVector[3] = info.RefDrawColor4;

            plotter.NoteColor = info.NoteColor;
        }


        private void SaveTrace()
        {
            // Any exception, from formatting or from the file write, ends here and is only shown
            // in a message box, so nothing is saved.
            try
            {
                // TraceSelected is 1-based, hence the -1. A trace switched OFF is refused before
                // any file text is built.
                if (TraceStateVector[TraceSelected - 1] == TraceState.OFF)
                {
                    MessageBox.Show("Trace disabled",
                    "Trace saving",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                    return;
                }
                // Lines starting with '!' are comment lines in the Touchstone .s1p format, so the
                // header with device, date and settings is ignored by readers of the numeric data.
                string DataStr = "!" + DeviceInfoHw.Company + " ," + DeviceInfoHw.NameProduct + " ," + DeviceInfoHw.SerialNumber + " ,2.0.50" + Environment.NewLine; ;

                System.DateTime currentTime = System.DateTime.Now;
                DataStr += "!Date: ";
                DataStr += currentTime.Year.ToString() + "/"
                        + currentTime.Month.ToString("00") + "/"
                        + currentTime.Day.ToString("00") + ", ";

                DataStr += currentTime.Hour.ToString("00") + ":"
                        + currentTime.Minute.ToString("00") + ":"
                        + currentTime.Second.ToString("00")
                        + Environment.NewLine;
                DataStr += "!S1P File: ";


                DataStr += TraceMeasVector[TraceSelected - 1].ToString() + ", " + TraceFormatVector[TraceSelected - 1].ToString()
                           + Environment.NewLine;
                DataStr += "!Dielectric: " + Dielectric.UiVal.ToString(TO_STR__DIELECTRIC) + Environment.NewLine;
                DataStr += "!Operator: " + OperatorName + Environment.NewLine;
                DataStr += "!Site: " + Site + Environment.NewLine;
                // Touchstone option line: frequencies are in Hz, the data are S-parameters in
                // dB/angle form, and the reference impedance is 50 ohm. The rows below must match
                // it.
                DataStr += "# Hz  S  DB  R 50" + Environment.NewLine;

                // Handshake with the measurement thread: wait until it is not writing the buffer,
                // then raise this method's own busy flag while copying. The rows are built from
                // the copy, so a sweep can run on while the text is formatted.
                while (flagGlobalMeasBusy_VnaThread) { Thread.Sleep(MeasPointTimeDefault); }
                flagGlobalMeasBusy_SaveTrace = true;
                float[] Data = new float[GlobalMeasData.Length];
                Array.Copy(GlobalMeasData, Data, Data.Length);
                flagGlobalMeasBusy_SaveTrace = false;

                // The row count follows FreqTable, and Data is read as interleaved pairs: entry 2k
                // is the value ToLogMag turns into dB and entry 2k+1 is a phase in radians turned
                // into degrees. Data must hold at least twice FreqTable.Length values.
                for (int k = 0; k < FreqTable.Length; k++)
                {
                    // D10 zero-pads the frequency to ten digits, for example 1000000 becomes
                    // 0001000000. The values use InvariantCulture so the decimal mark is always a
                    // dot.
                    DataStr += FreqTable[k].ToString("D10") + "  ";
                    DataStr += ToLogMag(Data[2 * k]).ToString("E", CultureInfo.InvariantCulture) + "  ";
                    DataStr += RadianToDegree(Data[(2 * k) + 1]).ToString("E", CultureInfo.InvariantCulture) + " " + Environment.NewLine;
                }

                SaveFileDialog SaveDiag = new SaveFileDialog();
                SaveDiag.InitialDirectory = DefaultTraceDir;

                SaveDiag.Filter = "s1p files (*.s1p)|*.s1p";
                SaveDiag.FilterIndex = 1;
                // The suggested file name joins trace number, measurement and format, so each
                // trace gets its own default name.
                SaveDiag.FileName = "DTFTrace" + TraceSelected.ToString() + "-" + TraceMeasVector[TraceSelected - 1].ToString()
                            + "-" + TraceFormatVector[TraceSelected - 1].ToString();
                // The text is built before the dialog appears. If the user cancels, the work is
                // simply discarded.
                if (SaveDiag.ShowDialog() == DialogResult.OK)
                {
                    System.IO.File.WriteAllText(SaveDiag.FileName, DataStr);
                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message,
                       "SaveTrace",
                       MessageBoxButtons.OK);
            }
        }


        private void SaveReport()
        {
            // The report dialog collects the name and note. Only on OK is the plot image generated
            // and the viewer opened.
            InfoReport fi = new InfoReport("REPORT Distance To Fault", false);
            fi.SetPosition(new Point(this.Width / 2 - fi.Width / 2, this.Height / 2 - fi.Height / 2));
            if (fi.ShowDialog() == DialogResult.OK)
            {
                string FolderPath;
                FolderPath = DeviceInfoHw.FolderPath;
                string SourceFileNamePng = FolderPath + "\\g00.png";
                GenerateGraphics(SourceFileNamePng);
                string DeviceName = DeviceInfoHw.NameProduct + "  Report Ver 1.02";

                string dir = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                string SourceFileNameLogo = dir + "\\logo.jpg";

                // Each of the four trace flags is true only when that trace is ON, so the report
                // can hide the columns of traces that are off.
                ReportParamDTF ReportData = new ReportParamDTF(DeviceName,
                        "file:///" + SourceFileNameLogo,
                        fi.ReportName,
                        "",
                        "" + DateTime.Now.ToLongDateString(),
                        "file:///" + SourceFileNamePng,
                        TraceStateVector[0] == TraceState.ON,
                        TraceStateVector[1] == TraceState.ON,
                        TraceStateVector[2] == TraceState.ON,
                        TraceStateVector[3] == TraceState.ON,
                        GetTraceDescriptionForReport(0),
                        GetTraceDescriptionForReport(1),
                        GetTraceDescriptionForReport(2),
                        GetTraceDescriptionForReport(3),
                        OperatorName,
                        Site,
                        fi.ReportNote
                        );
                List<MarkerReportDTF> MkReportList = GetTraceMkForReport();
                string DefaultReportDir = DeviceInfoHw.FolderPath + "\\Saves\\Report";
                ReportViewerForm3 p = new ReportViewerForm3(ReportData, MkReportList, EnableOnScreenKeyboard, DefaultReportDir);
                p.ShowDialog();
            }
        }


        /// <summary>
        /// Builds one report row for each enabled marker on each trace that is ON. Traces are
        /// walked 0 to 3 and markers 0 to 7, so rows come out in that order. The four booleans mark
        /// which trace owns the row.
        /// </summary>
        private List<MarkerReportDTF> GetTraceMkForReport()
        {
            List<MarkerReportDTF> MkReportList = new List<MarkerReportDTF>();
            for (int t = 0; t < 4; t++)
            {
                if (TraceStateVector[t] == TraceState.ON)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        Marker mk = markers[t, i];

                        if (mk.Enabled)
                        {
                            string NumMarkerTag = string.Format("Mk{0}", ((int)(i + 1)).ToString());
                            string FreqMkText = string.Format("{0}{1}", (mk.AbscissaValue).ToString("##0.######"), mk.AbscissaUnit);
                            // The distance is the marker's point index times the metres-per-point
                            // resolution. For example, index 25 at 0.2 gives 5.0. FromFile mode
                            // swaps in the resolution of the loaded file.
                            double DistFromFile = (double)mk.FreqVectorIdx.UiVal * (double)meterResolution;
                            if (DtfMode == DTFMode.FromFile)
                            {
                                DistFromFile = (double)mk.FreqVectorIdx.UiVal * (double)meterResolutionFromFile;
                            }
                            string DistanceString = string.Format(STR_FMT__RANGE, DistFromFile.ToString(TO_STR__RANGE));

                            string AmplitudeMkText = "";
                            // Amplitude text is filled only for LogMag and Phase. A trace in any
                            // other format gets an empty amplitude cell.
                            switch (TraceFormatVector[t])
                            {
                                case TraceFormat.LogMag:
                                    // The three-part format forces a sign and two decimals, and
                                    // zero prints as +0.00. For example, -3.456 becomes -3.46.
                                    AmplitudeMkText = string.Format("{0}{1}", mk.OrdinateValue.Real.ToString("+##0.00;-##0.00;+##0.00"), mk.OrdinateUnit);
                                    break;
                                case TraceFormat.Phase:
                                    AmplitudeMkText = string.Format("{0}{1}", mk.OrdinateValue.Real.ToString("+##0.00;-##0.00;+##0.00"), mk.OrdinateUnit);
                                    break;
                            }
                            MkReportList.Add(new MarkerReportDTF(
                                             (t == 0),
                                             (t == 1),
                                             (t == 2),
                                             (t == 3),
                                             NumMarkerTag,
                                             FreqMkText,
                                             DistanceString,
                                             AmplitudeMkText));
                        }
                    }

                }
            }

            return MkReportList;
        }


        /// <summary>
        /// Builds the power label drawn on the plot. Non-negative levels get an explicit plus sign:
        /// 5 gives "Pwr: +5dBm", 0 gives "Pwr: +0dBm" and -10 gives "Pwr: -10dBm".
        /// </summary>
        private string FormatPowerLevelForPlot(int Level)
        {
            string SignAndNumStr = "Pwr: ";
            string LevelStr = Level >= 0 ? Level.ToString("+##0") : Level.ToString("##0");
            string UnitsStr = "dBm";

            string RetStr = string.Format("{0}{1}{2}", SignAndNumStr, LevelStr, UnitsStr);

            return RetStr;
        }

        /// <summary>
        /// Same sign rule as FormatPowerLevelForPlot but without the "Pwr: " prefix, for example
        /// "+3dBm".
        /// </summary>
        private string FormatPowerLevel(int Level)
        {

            string LevelStr = Level >= 0 ? Level.ToString("+##0") : Level.ToString("##0");
            string UnitsStr = "dBm";

            string RetStr = string.Format("{0}{1}", LevelStr, UnitsStr);

            return RetStr;
        }


        private int SetPowerLevel(double coeff)
        {
            string strNum;
            double tempDouble = 0.0;

            // Reads the number typed in the edit box. Power and attenuation are kept paired:
            // attenuation is the power reached at 0 dB attenuation minus the requested level. For
            // example, if 0 dB gives +10 and -5 is typed, attenuation becomes 15.
            if (ExtractNumFromString(txtParamEdit.Text, out strNum) == true)
            {
                try
                {
                    tempDouble = Convert.ToDouble(strNum);
                    // Convert.ToInt32 on a double rounds to the nearest integer, with halves going
                    // to the even one, so 2.5 becomes 2 and 3.5 becomes 4.
                    OutputPower.UiVal = Convert.ToInt32(tempDouble);
                    OutputPowerAttenuation.UiVal = OutputPowerAtAttenuation0dB - Convert.ToInt32(tempDouble);
                }
                catch (Exception)
                {
                    // A value that fails conversion leaves power unchanged and returns before the
                    // menu and plot refresh. Text with no number still falls through to the
                    // refresh below.
                    return 0;
                }
            }
            LoadMenuPower(1);
            InitPlot(false);
            return 0;
        }


        /// <summary>
        /// Steps the power by IncrCount and keeps the attenuation pairing used in SetPowerLevel.
        /// The plot and menu are refreshed through their Cb variants.
        /// </summary>
        private int SetPowerLevelIncr(IncrDirection IncrDir, double IncrCount)
        {
            OutputPower.Incr(IncrDir, IncrCount);
            OutputPowerAttenuation.UiVal = OutputPowerAtAttenuation0dB - OutputPower.UiVal;
            InitPlotCb(false);
            LoadMenuPowerCb(1);
            return 0;
        }


        private int PowerParamUp(double coeff)
        {
            int SelPowerLevel;
            SelPowerLevel = SelectedButton;

            // The step applies only when button 1, the power level entry, is the selected menu
            // button.
            if (SelPowerLevel == 1)
            {
                SetPowerLevelIncr(IncrDirection.Up, 1.0);
                // Re-selecting the whole text means the next key typed replaces the value instead
                // of being appended.
                if (txtParamEdit.SelectionLength == 0)
                {
                    txtParamEdit.SelectAll();
                }
            }
            return 0;
        }


        private int PowerParamDw(double coeff)
        {
            int SelPowerLevel;
            SelPowerLevel = SelectedButton;

            if (SelPowerLevel == 1)
            {
                SetPowerLevelIncr(IncrDirection.Down, 1.0);
                if (txtParamEdit.SelectionLength == 0)
                {
                    txtParamEdit.SelectAll();
                }
            }
            return 0;
        }

        /// <summary>
        /// Derives center and span from start and stop. For example, start 100 and stop 500 give
        /// center 300 and span 400. If the assignment throws, both fall back to 0.
        /// </summary>
        private void AdjustCenterSpanFrequencies()
        {
            try
            {
                CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
                FrequencySpan.UiVal = StopFrequency.UiVal - StartFrequency.UiVal;
            }
            catch (Exception)
            {
                CenterFrequency.UiVal = 0.0;
                FrequencySpan.UiVal = 0.0;
            }

        }

        /// <summary>
        /// Keeps start below stop and not below MinFreq. When start reaches stop, stop is pushed up
        /// by MinimumSpan. If that would pass 3000, the pair is pinned to 2999.999999 and 3000.
        /// </summary>
        private void CheckStartFrequency()
        {
            if (StartFrequency.UiVal >= StopFrequency.UiVal)
            {
                // Example, assuming a MinimumSpan of 1: start 2999.5 with stop 2000 gives 3000.5,
                // which is above 3000, so the else branch pins the pair at the top of the band.
                double temp = StartFrequency.UiVal + MinimumSpan;
                if (temp <= 3000.0)
                {
                    StopFrequency.UiVal = temp;
                }
                else
                {
                    StartFrequency.UiVal = 2999.999999;
                    StopFrequency.UiVal = 3000.0;
                }
            }

            // The MinFreq clamp runs after the ordering step, so a start below the band is raised
            // even when it was already below stop.
            if (StartFrequency.UiVal < MinFreq)
            {
                StartFrequency.UiVal = MinFreq;
            }
        }


        /// <summary>
        /// Mirror of CheckStartFrequency. When stop is at or below start, start is pulled down by
        /// MinimumSpan. If that would fall below MinFreq, the pair becomes MinFreq and 0.100001.
        /// Stop is then capped at 3000.
        /// </summary>
        void CheckStopFrequency()
        {
            if (StopFrequency.UiVal <= StartFrequency.UiVal)
            {
                double temp = StopFrequency.UiVal - MinimumSpan;
                if (temp >= MinFreq)
                {
                    StartFrequency.UiVal = temp;
                }
                else
                {
                    StartFrequency.UiVal = MinFreq;
                    StopFrequency.UiVal = 0.100001;
                }
            }

            if (StopFrequency.UiVal > 3000.0)
            {
                StopFrequency.UiVal = 3000.0;
            }
        }

        /// <summary>
        /// Keeps the band defined by center ± span/2 inside MinFreq..3000. The center is pinned
        /// first, then the span is cut so neither edge crosses a limit, and the center is left as
        /// it is.
        /// </summary>
        private void CheckCenterFrequency()
        {
            if (CenterFrequency.UiVal <= (MinFreq))
            {
                CenterFrequency.UiVal = 0.100001;
                FrequencySpan.UiVal = (CenterFrequency.UiVal - MinFreq) * 2;
            }

            if (CenterFrequency.UiVal >= 3000.0)
            {
                CenterFrequency.UiVal = 2999.999999;
                FrequencySpan.UiVal = (3000.0 - CenterFrequency.UiVal) * 2;
            }

            if (CenterFrequency.UiVal - (FrequencySpan.UiVal / 2) < MinFreq)
            {
                FrequencySpan.UiVal = (CenterFrequency.UiVal - MinFreq) * 2;
            }

            // Example: center 2990 with span 40 puts the upper edge at 3010, so the span becomes
            // (3000 - 2990) * 2 = 20.
            if (CenterFrequency.UiVal + (FrequencySpan.UiVal / 2) > 3000.0)
            {
                FrequencySpan.UiVal = (3000.0 - CenterFrequency.UiVal) * 2;
            }
        }

        /// <summary>
        /// Enforces the MinimumSpan floor first and then the band edges. Near a limit, the edge cut
        /// can bring the span back below MinimumSpan.
        /// </summary>
        private void CheckSpanFrequency()
        {
            if (FrequencySpan.UiVal < MinimumSpan)
            {
                FrequencySpan.UiVal = MinimumSpan;
            }


            if (CenterFrequency.UiVal - (FrequencySpan.UiVal / 2) < MinFreq)
            {
                FrequencySpan.UiVal = (CenterFrequency.UiVal - MinFreq) * 2;
            }

            if (CenterFrequency.UiVal + (FrequencySpan.UiVal / 2) > 3000.0)
            {
                FrequencySpan.UiVal = (3000.0 - CenterFrequency.UiVal) * 2;
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        //
        //  Presets
        //
        /////////////////////////////////////////////////////////////////////////////////////////

        private void CheckPresetDirectory()
        {
            // Creates the preset folder when it is missing, so later enumeration and saving find
            // it.
            if (!Directory.Exists(DefaultPresetDir))
            {
                Directory.CreateDirectory(DefaultPresetDir);
            }
        }

        /// <summary>
        /// Counts only .xml files whose names start with "Preset". SavePreset uses the count to
        /// number the suggested name.
        /// </summary>
        private int GetPresetCount()
        {
            int NumPreset = 0;

            DirectoryInfo hdDirectoryInWhichToSearch =
                           new DirectoryInfo(DefaultPresetDir);

            foreach (FileInfo fi in hdDirectoryInWhichToSearch.EnumerateFiles("*.xml"))
            {
                if (fi.Name.StartsWith("Preset"))
                {
                    NumPreset++;
                }
            }
            return NumPreset;
        }

        /// <summary>
        /// Unlike GetPresetCount, this lists every .xml file name in the folder, whatever its
        /// prefix. Names are returned without the directory.
        /// </summary>
        private List<String> GetPresetFileList()
        {
            List<String> PresetList = new List<String>();

            DirectoryInfo hdDirectoryInWhichToSearch =
                           new DirectoryInfo(DefaultPresetDir);

            foreach (FileInfo fi in hdDirectoryInWhichToSearch.EnumerateFiles("*.xml"))
            {
                PresetList.Add(fi.Name);
            }

            return PresetList;
        }

        /// <summary>
        /// Loads a preset and applies it in order: read and validate the settings, clamp markers to
        /// the new start/stop, rebuild center/span, adjust the settings, refresh the trace buttons,
        /// clamp marker values again, then rebuild the plot and redraw the grid.
        /// </summary>
        private void LoadPresetFile(string filename, bool saveIfexception)
        {
            string fullPath = System.IO.Path.Combine(DefaultPresetDir, filename);

            SwSettingsLoad(fullPath, saveIfexception, true);
            SwSettingsCheck();
            ChkActiveMkFreq();
            AdjustCenterSpanFrequencies();
            SwSettingsAdjust();
            UpdateTraceButtonTextCb(0);
            SetTraceBtns();
            UpdateMkFreqIdx();
            InitPlot(true);
            plotter1.RedrawGrid();
        }

        private void LoadPreset()
        {
            // The picker receives the file names and the folder. Only on OK is the chosen file
            // loaded, and a read failure there is passed with saveIfexception false.
            PreseLoadForm P = new PreseLoadForm(GetPresetFileList(), DefaultPresetDir);
            P.SetPosition(new Point(this.Width / 2 - P.Width / 2, this.Height / 2 - P.Height / 2));
            if (P.ShowDialog() == DialogResult.OK)
            {
                LoadPresetFile(P.SelectedPresetFname, false);
            }
        }




        private void SavePreset()
        {
            // The suggested name is numbered from the current preset count. For example, three
            // existing Preset files give Preset_0003.
            int CurrNumPreset = GetPresetCount();
            string PresetName = string.Format("Preset_{0}", CurrNumPreset.ToString("0000"));
            PresetNameForm P = new PresetNameForm(DefaultPresetDir, PresetName);
            P.SetPosition(new Point(this.Width / 2 - P.Width / 2, this.Height / 2 - P.Height / 2));
            if (P.ShowDialog() == DialogResult.OK)
            {
                // The user's name gets ".xml" appended, so it matches the filter used by the list
                // and count methods.
                string fullPath = System.IO.Path.Combine(DefaultPresetDir, P.PresetName + ".xml");

                SwSettingsSave(fullPath);
            }
        }



        /////////////////////////////////////////////////////////////////////////////////////////
        //
        //  Marker:
        //
        /////////////////////////////////////////////////////////////////////////////////////////

        private void CreateMarkers()
        {
            // Fills the 4-by-8 grid with fresh Marker objects. The other marker methods index into
            // it without null checks, so this must run before them.
            for (int i = 0; i < 4; i++)  // traces
            {
                for (int j = 0; j < 8; j++)
                {
                    markers[i, j] = new Marker();
                }
            }

        }

        /// <summary>
        /// Returns "-" for a disabled or out-of-range marker, otherwise one of the two marker-on
        /// strings, depending on whether it is the selected marker.
        /// </summary>
        private string GetMarkerState(int traceNumber, int markerNumber)
        {
            string RetStr = "-";

            if ((traceNumber < 4) && (markerNumber < 8))
            {
                if (markers[traceNumber, markerNumber].Enabled)
                {
                    if (markers[traceNumber, markerNumber].Selected)
                    {
                        RetStr = STR_MARKER_ON_SELECT;
                    }
                    else
                    {
                        RetStr = STR_MARKER_ON;
                    }
                }
            }

            return RetStr;
        }

        /// <summary>
        /// Returns the 0-based index of the first selected marker on the trace. With none selected
        /// it falls back to 0, so callers then act on the first marker.
        /// </summary>
        private int GetSelectedMarker(int trace)
        {
            for (int i = 0; i < 8; i++)
            {
                if (markers[trace, i].Selected)
                {
                    return i;  // zero base
                }
            }
            return 0;
        }

        private void DeselectAllMarkers(int trace)
        {
            for (int i = 0; i < 8; i++)
            {
                markers[trace, i].Selected = false;
            }
        }

        /// <summary>
        /// Disables all eight markers of the trace and clears their selection.
        /// </summary>
        private void AllMkOff(int traceIndex)
        {
            for (int i = 0; i < 8; i++)
            {
                markers[traceIndex, i].Enabled = false;
            }
            DeselectAllMarkers(traceIndex);
        }

        private bool AtLeastOneMarkerEnabled(int traceIndex)
        {
            for (int i = 0; i < 8; i++)
            {
                if (markers[traceIndex, i].Enabled)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the 0-based index of the first enabled marker, or 0 when none is enabled or the
        /// trace index is rejected.
        /// </summary>
        private int FirstEnabledMarker(int traceIndex)
        {
            int idx = 0;

            if (traceIndex < 0 || traceIndex >= 8)
            {
                return idx;
            }

            for (int i = 0; i < 8; i++)
            {
                if (markers[traceIndex, i].Enabled)
                {
                    idx = i;
                    break;
                }
            }

            return idx;
        }

        /// <summary>
        /// Toggles one marker. A disabled marker is enabled and becomes the trace's only selected
        /// marker, and true is returned. An enabled marker is disabled and deselected, and the
        /// selection moves to the lowest other enabled marker; then false is returned. If no other
        /// marker is enabled, nothing stays selected and true is returned.
        /// </summary>
        private bool UpdateMarkersState(int traceNumber, int markerNumber)
        {
            bool retVal = true;
            if (!markers[traceNumber, markerNumber].Enabled)
            {
                markers[traceNumber, markerNumber].Enabled = true;
                DeselectAllMarkers(traceNumber);
                markers[traceNumber, markerNumber].Selected = true;
            }
            else if ((markers[traceNumber, markerNumber].Enabled) && (markers[traceNumber, markerNumber].Selected))
            {
                markers[traceNumber, markerNumber].Enabled = false;
                markers[traceNumber, markerNumber].Selected = false;
                DeselectAllMarkers(traceNumber);

                for (int k = 0; k < 8; k++)
                {
                    if (k != markerNumber && markers[traceNumber, k].Enabled)
                    {
                        markers[traceNumber, k].Selected = true;
                        retVal = false;
                        break;
                    }
                }

            }
            else if ((markers[traceNumber, markerNumber].Enabled) && (!markers[traceNumber, markerNumber].Selected))
            {
                markers[traceNumber, markerNumber].Enabled = false;
                DeselectAllMarkers(traceNumber);
                markers[traceNumber, markerNumber].Selected = false;

                for (int k = 0; k < 8; k++)
                {
                    if (k != markerNumber && markers[traceNumber, k].Enabled)
                    {
                        markers[traceNumber, k].Selected = true;
                        retVal = false;
                        break;
                    }
                }

            }
            else
            {
                markers[traceNumber, markerNumber].Enabled = false;
                DeselectAllMarkers(traceNumber);
                markers[traceNumber, markerNumber].Selected = false;
            }
            return retVal;
        }

        /// <summary>
        /// SelectedMarker is 1-based and 0 means no marker, in which case the label and edit box
        /// are cleared. The edit box shows a distance, the point index times the resolution,
        /// clamped to 0..range. For example, index 30 at 0.5 shows 15.
        /// </summary>
        private void DisplaySelMarkerFreq()
        {
            int SelTrace = this.TraceSelected - 1;

            double Resolution = meterResolution;
            double Range_tempVar = Range.UiVal;

            if (SelectedMarker > 0)

            {
                if (DtfMode == DTFMode.FromFile)
                {
                    Resolution = this.meterResolutionFromFile;
                    Range_tempVar = this.RangeFromFile.UiVal;
                }


                double mkFreq = markers[SelTrace, SelectedMarker - 1].FreqVectorIdx.UiVal * Resolution;
                // Clamping also writes the bounded value into AbscissaValue, so a marker found
                // outside the range is corrected as well as shown.
                if (mkFreq < 0.0)
                {
                    mkFreq = 0.0;
                    markers[SelTrace, SelectedMarker - 1].AbscissaValue = mkFreq;
                }

                if (mkFreq > Range_tempVar)
                {
                    mkFreq = Range_tempVar;
                    markers[SelTrace, SelectedMarker - 1].AbscissaValue = mkFreq;
                }

                this.lblParamName.Text = string.Format("Mk{0}", (SelectedMarker));

                this.txtParamEdit.Text = string.Format(STR_FMT__RANGE, mkFreq.ToString(TO_STR__RANGE));

                this.txtParamEdit.SelectAll();
            }
            else
            {
                lblParamName.Text = "";
                txtParamEdit.Text = "";
            }
        }

        /// <summary>
        /// Walks the enabled markers of every trace that is ON and clamps each AbscissaValue into
        /// the start..stop band. FromFile mode uses the file's band. Point indices are not changed
        /// here.
        /// </summary>
        void UpdateMkFreqIdx()
        {
            for (int i = 0; i < 4; i++)  // traces
            {
                if (TraceStateVector[i] == TraceState.ON)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        Marker mk = markers[i, j];
                        double StartFreq = this.StartFrequency.UiVal;
                        double StopFreq = this.StopFrequency.UiVal;
                        if (DtfMode == DTFMode.FromFile)
                        {
                            StartFreq = this.StartFrequencyFromFile;
                            StopFreq = this.StopFrequencyFromFile;
                        }
                        if (mk.Enabled)
                        {


                            if (mk.AbscissaValue < StartFreq)
                            {
                                mk.AbscissaValue = StartFreq;
                            }

                            if (mk.AbscissaValue > StopFreq)
                            {
                                mk.AbscissaValue = StopFreq;
                            }
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Returns freq clamped to the active start..stop band, without writing it anywhere. For
        /// example, start 10 and stop 100 turn 150 into 100 and 5 into 10.
        /// </summary>
        double CheckMkFrequency(double freq)
        {
            double retVal = freq;
            double StartFreq = this.StartFrequency.UiVal;
            double StopFreq = this.StopFrequency.UiVal;
            if (DtfMode == DTFMode.FromFile)
            {
                StartFreq = this.StartFrequencyFromFile;
                StopFreq = this.StopFrequencyFromFile;
            }
            if (freq < StartFreq)
            {
                retVal = StartFreq;
            }

            if (freq > StopFreq)
            {
                retVal = StopFreq;
            }

            return retVal;
        }

        private int SetMkFreq(double coeff)
        {
            string valStr;
            double tempDouble = 0.0;
            double freq = 0.0;

            int trace = TraceSelected - 1;
            // GetSelectedMarker is 0-based, while DisplaySelMarkerFreq reads the 1-based
            // SelectedMarker field. Both are expected to name the same marker.
            int mk = GetSelectedMarker(trace);

            if (mk >= 0)
            {
                if (ExtractNumFromString(txtParamEdit.Text, out valStr) == true)
                {
                    try
                    {
                        tempDouble = Convert.ToDouble(valStr);
                        // coeff scales the typed number, for example by a unit multiplier chosen
                        // on the menu. A parse failure returns without touching the marker.
                        freq = tempDouble * coeff;
                    }
                    catch (Exception)
                    {
                        return 0;
                    }

                    // The typed value is a distance: it is held inside 0..range.
                    freq = Math.Max(0, Math.Min(freq, DtfMode == DTFMode.FromFile ? RangeFromFile.UiVal : Range.UiVal));

                    // The distance becomes a point index through the resolution, rounded by
                    // Convert.ToInt16. For example, 12.3 at 0.5 gives 24.6, which rounds to 25. In
                    // FromFile mode the index is recomputed with the file's resolution.
                    markers[trace, mk].FreqVectorIdx.UiVal = Convert.ToInt16(freq / (double)meterResolution);
                    if (DtfMode == DTFMode.FromFile)
                    {
                        markers[trace, mk].FreqVectorIdx.UiVal = Convert.ToInt16(freq / (double)meterResolutionFromFile);
                    }
                    // The X value is rebuilt from the snapped point: the table entry at the index
                    // times MinimumSpan.
                    markers[trace, mk].AbscissaValue = Convert.ToDouble(FreqTable[markers[trace, mk].FreqVectorIdx.UiVal]) * MinimumSpan;
                }
                // Redisplays the value read back from the snapped index, so the box shows the
                // rounded distance rather than the typed text, and focus returns to the box for
                // the next edit.
                DisplaySelMarkerFreq();
                this.ActiveControl = txtParamEdit;
            }

            return 0;
        }


        /// <summary>
        /// Moves the selected marker by whole points. The upper bound is the point count minus one,
        /// taken from the sweep or from the loaded file. For example, with 201 points an Up at
        /// index 200 stays at 200.
        /// </summary>
        private int SetMkFreqIncr(IncrDirection IncrDir, double IncrCount)
        {
            int MaxPointN;
            MaxPointN = SweepPointN.UiVal;
            if (DtfMode == DTFMode.FromFile)
            {
                MaxPointN = (int)numberOfPointsFromFile;
            }

            int trace = TraceSelected - 1;
            int mk = GetSelectedMarker(trace);
            if (mk >= 0)
            {
                markers[trace, mk].FreqVectorIdx.Incr(IncrDir, IncrCount);
                if (markers[trace, mk].FreqVectorIdx.UiVal > (MaxPointN - 1))
                {
                    markers[trace, mk].FreqVectorIdx.UiVal = (MaxPointN - 1);
                }
                markers[trace, mk].AbscissaValue = Convert.ToDouble(FreqTable[markers[trace, mk].FreqVectorIdx.UiVal]) * MinimumSpan;
                LoadMkSelFreqCb(0);
            }
            return 0;
        }


        private int MkFreqUp(double coeff)
        {
            SetMkFreqIncr(IncrDirection.Up, 1.0);

            return 0;
        }



        private int MkFreqDown(double coeff)
        {
            SetMkFreqIncr(IncrDirection.Down, 1.0);

            return 0;
        }

        /// <summary>
        /// Cycles the 1-based SelectedMarker, wrapping 8 to 1 and 1 to 8, and skips disabled
        /// markers. The counter stops after eight steps, so with no enabled marker the selection
        /// comes back to its start value.
        /// </summary>
        private int MKnext(IncrDirection IncrDir, double IncrCount)
        {
            int trace = TraceSelected - 1;

            int cntr = 0;

            do
            {

                if (IncrDir == IncrDirection.Up)
                {
                    SelectedMarker++;
                }
                else
                {
                    SelectedMarker--;
                }
                // Both bounds are checked because a start of 0 (no marker) stepped Down gives -1,
                // which wraps to 8.
                if (SelectedMarker > 8)
                {
                    SelectedMarker = 1;
                }

                if (SelectedMarker < 1)
                {
                    SelectedMarker = 8;
                }

                cntr++;

            } while ((markers[trace, SelectedMarker - 1].Enabled == false) && (cntr < 8));

            LoadMkMenuCb(SelectedMarker); //update graphics
            return 0;
        }

        private int MKnextUp(double coeff)
        {
            MKnext(IncrDirection.Up, 1.0);

            return 0;
        }



        private int MKnextDown(double coeff)
        {
            MKnext(IncrDirection.Down, 1.0);

            return 0;
        }


        /// <summary>
        /// Finds the sweep point for a frequency in Hz. An exact match keeps PointChanged false,
        /// and a value between two points snaps to the nearer one with PointChanged true. If
        /// nothing matches, the result is -1 and PointChanged is left unchanged. The table must not
        /// be empty because entry 0 is read first.
        /// </summary>
        private int FindMkIdx(uint MkFreqHz, uint[] inFreqTable, int inSweepPoints, ref bool PointChanged)
        {
            int retVal = -1;

            bool found = false;

            if (MkFreqHz == inFreqTable[0])
            {
                retVal = 0;
                found = true;
                PointChanged = false;
            }
            else
            {

                for (int k = 1; (k < inSweepPoints) && (found == false); k++)
                {
                    if (MkFreqHz == inFreqTable[k])
                    {
                        found = true;
                        PointChanged = false;
                        retVal = k;
                    }
                    else if (MkFreqHz > inFreqTable[k - 1] && MkFreqHz < inFreqTable[k])
                    {
                        // Ties go to the upper point. With 100 and 200, the value 150 gives equal
                        // deltas of 50 and index 1, while 140 gives 40 against 60 and index 0. The
                        // test above guarantees the unsigned subtractions stay positive.
                        uint LowDelta = MkFreqHz - inFreqTable[k - 1];
                        uint HiDelta = inFreqTable[k] - MkFreqHz;
                        if (HiDelta <= LowDelta)
                        {
                            retVal = k;
                        }
                        else
                        {
                            retVal = k - 1;
                        }
                        found = true;
                        PointChanged = true;
                    }

                }
            }


            return retVal;
        }

        /// <summary>
        /// Sets the X unit on all eight markers of the trace, enabled or not, so a marker enabled
        /// later already shows the right unit.
        /// </summary>
        private void AssignTraceMkXlabel(int TraceIdx, string Xlabel)
        {
            for (int MkIdx = 0; MkIdx < 8; MkIdx++)
            {
                markers[TraceIdx, MkIdx].AbscissaUnit = Xlabel;
            }
        }

        /// <summary>
        /// Sets the Y unit and number format together for all eight markers of the trace, keeping
        /// the two consistent.
        /// </summary>
        private void AssignTraceMkYlabel(int TraceIdx, string Ylabel, Marker.FormatTypeEnum FormatType)
        {
            for (int MkIdx = 0; MkIdx < 8; MkIdx++)
            {
                markers[TraceIdx, MkIdx].OrdinateUnit = Ylabel;
                markers[TraceIdx, MkIdx].FormatType = FormatType;
            }
        }


        /// <summary>
        /// freqDivisor turns the stored value into Hz, and the largest unit that keeps the number
        /// at 1 or more is chosen. For example, 2,450,000,000 Hz becomes 2.45 with "GHz". The
        /// initial "MHz" is overwritten in every branch.
        /// </summary>
        private static string FormatMkFreqString(double freq)
        {
            string RetStr = "";
            double Val;
            Val = freq * freqDivisor;
            double MkVal = Val;
            string UnitsVal = "MHz";

            if (Val >= 1000000000.0)
            {
                MkVal = Val * 0.000000001;
                UnitsVal = "GHz";
            }
            else if (Val >= 1000000.0)
            {
                MkVal = Val * 0.000001;
                UnitsVal = "MHz";
            }
            else if (Val >= 1000.0)
            {
                MkVal = Val * 0.001;
                UnitsVal = "kHz";
            }
            else
            {
                MkVal = Val * 1.0;
                UnitsVal = "Hz";
            }
            RetStr = MkVal.ToString(FREQ_FORMAT_MARKER);
            RetStr += UnitsVal;


            return RetStr;

        }

        /// <summary>
        /// Signed fixed two-decimal text plus the unit. Zero prints as +0.00, matching the report
        /// amplitude format.
        /// </summary>
        private static string FormatMkMeasString(double val, string UnitsVal)
        {
            string RetStr = "";

            RetStr = val.ToString("+##0.00;-##0.00;+##0.00");
            RetStr += UnitsVal;


            return RetStr;

        }

        /// <summary>
        /// Same as FormatMkMeasString but with the AMPL_FORMAT_MARKER2 pattern. GenerateMkString
        /// uses it for markers at short distances.
        /// </summary>
        private static string FormatMkMeasString2(double val, string UnitsVal)
        {
            string RetStr = "";

            RetStr = val.ToString(AMPL_FORMAT_MARKER2);
            RetStr += UnitsVal;


            return RetStr;

        }

        /// <summary>
        /// Builds one fixed-width marker line. A leading * marks the selected marker. The delta is
        /// the absolute difference to marker 1 (index 0) and is shown only when DeltaEnable is set
        /// on a marker other than marker 1.
        /// </summary>
        private string GenerateMkString(int TraceIdx, int MkIdx)
        {
            string RetStr = "";
            Marker mk = markers[TraceIdx, MkIdx];
            string MkNameStr = "Mk";
            double zeroDeltaAmpl = 0.0;

            if (markers[TraceIdx, MkIdx].Selected)
            {
                MkNameStr = "*Mk";
            }

            zeroDeltaAmpl = Math.Abs(markers[TraceIdx, 0].OrdinateValue.Real - mk.OrdinateValue.Real);

            // Without the DTF algorithm the X field is a frequency; with it the X field is a
            // distance, index times resolution, in a narrower column.
            if (!EnableDTFalgorithm)
            {
                if ((markers[TraceIdx, MkIdx].DeltaEnable) && (MkIdx != 0))
                {
                    // {0,3} right-aligns the name in three characters, so " Mk" and "*Mk" line up.
                    // The marker number follows as 1-based, for example "*Mk3".
                    RetStr = string.Format("{0,3}{1,1} {2,11} {3,8} D:{4,8}",
                                    MkNameStr,
                                    (MkIdx + 1).ToString(),
                                    FormatMkFreqString(mk.AbscissaValue),
                                    FormatMkMeasString(mk.OrdinateValue.Real, mk.OrdinateUnit),
                                    FormatMkMeasString(zeroDeltaAmpl, mk.OrdinateUnit));
                }
                else
                {
                    RetStr = string.Format("{0,3}{1,1} {2,11} {3,8}",
                                    MkNameStr,
                                    (MkIdx + 1).ToString(),
                                    FormatMkFreqString(mk.AbscissaValue),
                                    FormatMkMeasString(mk.OrdinateValue.Real, mk.OrdinateUnit));
                }
            }
            else
            {
                double DistFromFile = (double)mk.FreqVectorIdx.UiVal * (double)meterResolution;
                if (DtfMode == DTFMode.FromFile)
                {
                    DistFromFile = (double)mk.FreqVectorIdx.UiVal * (double)meterResolutionFromFile;
                }
                string DistanceString = string.Format(STR_FMT__RANGE, DistFromFile.ToString(TO_STR__RANGE));
                // At a distance up to 1.0 the amplitude uses the alternate AMPL_FORMAT_MARKER2
                // pattern. Beyond that it uses the fixed two-decimal form.
                if (DistFromFile <= 1.0)
                {
                    if ((markers[TraceIdx, MkIdx].DeltaEnable) && (MkIdx != 0))
                    {
                        RetStr = string.Format("{0,3}{1,1} {2,7} {3,8} D:{4,8}",
                                        MkNameStr,
                                        (MkIdx + 1).ToString(),
                                        DistanceString,
                                        FormatMkMeasString2(mk.OrdinateValue.Real, mk.OrdinateUnit),
                                        FormatMkMeasString(zeroDeltaAmpl, mk.OrdinateUnit));
                    }
                    else
                    {
                        RetStr = string.Format("{0,3}{1,1} {2,7} {3,8}",
                                        MkNameStr,
                                        (MkIdx + 1).ToString(),
                                        DistanceString,
                                        FormatMkMeasString2(mk.OrdinateValue.Real, mk.OrdinateUnit));
                    }
                }
                else
                {
                    if ((markers[TraceIdx, MkIdx].DeltaEnable) && (MkIdx != 0))
                    {
                        RetStr = string.Format("{0,3}{1,1} {2,7} {3,8} D:{4,8}",
                                        MkNameStr,
                                        (MkIdx + 1).ToString(),
                                        DistanceString,
                                        FormatMkMeasString(mk.OrdinateValue.Real, mk.OrdinateUnit),
                                        FormatMkMeasString(zeroDeltaAmpl, mk.OrdinateUnit));
                    }
                    else
                    {
                        RetStr = string.Format("{0,3}{1,1} {2,7} {3,8}",
                                        MkNameStr,
                                        (MkIdx + 1).ToString(),
                                        DistanceString,
                                        FormatMkMeasString(mk.OrdinateValue.Real, mk.OrdinateUnit));
                    }
                }

            }
            return RetStr;
        }



        /// <summary>
        /// Like UpdateMkFreqIdx, this clamps marker X values into start..stop on traces that are
        /// ON. It always uses the live sweep band, even in FromFile mode, and it also clamps
        /// markers that are selected but not enabled.
        /// </summary>
        void ChkActiveMkFreq()
        {
            for (int i = 0; i < 4; i++)  // traces
            {
                if (TraceStateVector[i] == TraceState.ON)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        double StartFreq = this.StartFrequency.UiVal;
                        double StopFreq = this.StopFrequency.UiVal;
                        if (markers[i, j].Enabled || markers[i, j].Selected)
                        {

                            if (markers[i, j].AbscissaValue < StartFreq)
                            {
                                markers[i, j].AbscissaValue = StartFreq;
                            }

                            if (markers[i, j].AbscissaValue > StopFreq)
                            {
                                markers[i, j].AbscissaValue = StopFreq;
                            }
                        }

                    }
                }
            }

        }

    }



}
