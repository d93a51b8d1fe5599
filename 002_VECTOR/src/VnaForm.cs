namespace VECTOR
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Numerics;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;



    #endregion

    public partial class VnaForm : Form, IRemoteCmd
    {
        /// <summary>
        /// Switches the plotter to a white background with fixed dark data colors and black notes
        /// for printing.
        /// </summary>
        private void SetPrintColors(EVRIVEX_FastPlotterControl plotter)
        {
            plotter.BkgColor = Color.White;
            plotter.GridColor = Color.Gray;
            plotter.RefLineColor = Color.Gray;
            plotter.DataDrawColorVector[0] = Color.Maroon;
            plotter.DataDrawColorVector[1] = Color.Blue;
            plotter.DataDrawColorVector[2] = Color.Green;
            plotter.DataDrawColorVector[3] = Color.Red;

            // Reference colors are each data color at half intensity by integer division: Blue
            // (0,0,255) becomes (0,0,127) and Maroon (128,0,0) becomes (64,0,0).
            plotter.RefDrawColorVector[0] = Color.FromArgb(
                plotter.DataDrawColorVector[0].R / 2,
                plotter.DataDrawColorVector[0].G / 2,
                plotter.DataDrawColorVector[0].B / 2);

            plotter.RefDrawColorVector[1] = Color.FromArgb(
                plotter.DataDrawColorVector[1].R / 2,
                plotter.DataDrawColorVector[1].G / 2,
                plotter.DataDrawColorVector[1].B / 2);

            plotter.RefDrawColorVector[2] = Color.FromArgb(
                plotter.DataDrawColorVector[2].R / 2,
                plotter.DataDrawColorVector[2].G / 2,
                plotter.DataDrawColorVector[2].B / 2);

            plotter.RefDrawColorVector[3] = Color.FromArgb(
                plotter.DataDrawColorVector[3].R / 2,
                plotter.DataDrawColorVector[3].G / 2,
                plotter.DataDrawColorVector[3].B / 2);
            plotter.NoteColor = Color.Black;
        }

        /// <summary>
        /// Restore plotter colors from info
        /// </summary>
        /// <param name="plotter"></param>
        /// <param name="info"></param>
        private void RestorePlotterColor(
            EVRIVEX_FastPlotterControl plotter,
            PloterColorInfo info)
        {
            // Puts back every color field SetPrintColors touches, with reference colors and the
            // note color taken from info.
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

        /// <summary>
        /// Save trace to s1p format
        /// </summary>
        private void SaveTrace()
        {
            try
            {
                // Trace selected by user
                if (TraceStateVector[TraceSelected - 1] == TraceState.OFF)
                {
                    // TraceSelected is 1-based, so index 0 of the per-trace vectors is trace 1.
                    MessageBox.Show("Trace disabled", "Trace saving", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // s1p content string
                string Output =
                    "!" + this.DeviceInfoHw.Company + " ," + this.DeviceInfoHw.NameProduct + " ,"
                    + this.DeviceInfoHw.SerialNumber + " ,2.0.50" + Environment.NewLine;

                // Time [YYYY/MM/DD , HH:mm:ss]
                DateTime lt = DateTime.Now;
                Output +=
                    "!Date: " + lt.Year + "/" + lt.Month.ToString("00") + "/" + lt.Day.ToString("00") + ", "
                    + lt.Hour.ToString("00") + ":" + lt.Minute.ToString("00") + ":" + lt.Second.ToString("00")
                    + Environment.NewLine;

                // Measure type and data format
                Output += "!S1P File: ";
                Output += ((TraceMeas)TraceMeasVector[TraceSelected - 1]).ToString() + ", "
                          + ((TraceFormat)TraceFormatVector[TraceSelected - 1]).ToString() + Environment.NewLine;

                // This is the Touchstone option line: frequency in Hz, S-parameters, magnitude in
                // dB with angle in degrees, 50 ohm reference. Each data line below must follow the
                // same column order.
                Output += "# Hz  S  DB  R 50" + Environment.NewLine;

                // Request access to GlobalMeasData(for a limited period of time)
                this.flagGlobalMeasBusy_SaveTrace = true;
                // SaveTrace raises its own busy flag before this wait and clears it right after
                // the copy, so the flag covers only the snapshot; the loop polls every
                // MeasPointTimeDefault milliseconds until flagGlobalMeasBusy_VnaThread is false.
                while (this.flagGlobalMeasBusy_VnaThread)
                {
                    // Wait for a while...
                    Thread.Sleep(MeasPointTimeDefault);
                }

                // Update current measurements
                float[] localMeasData = new float[this.GlobalMeasData.Length];
                // Everything below is formatted from this snapshot, so the file comes from one
                // copy of GlobalMeasData taken while the other flag was clear.
                Array.Copy(this.GlobalMeasData, localMeasData, localMeasData.Length);

                // Gain access to GlobalMeasData
                this.flagGlobalMeasBusy_SaveTrace = false;

                // complex data pair, normalized data
                for (int i = 0; i < FreqTable.Length; i++)
                {
                    // D10 pads the frequency to ten digits, e.g. 1000000 Hz is written as
                    // 0001000000. It needs an integer type and leaves longer values unpadded.
                    Output += FreqTable[i].ToString("D10") + "  ";

                    // GlobalMeasData holds interleaved pairs: element 2i goes through ToLogMag and
                    // 2i+1 through RadianToDegree, so it must hold at least twice FreqTable.Length
                    // values. "E" with the invariant culture always uses a dot, e.g. -3.5 is
                    // written as "-3.500000E+000".
                    Output += ToLogMag(localMeasData[i * 2]).ToString("E", CultureInfo.InvariantCulture) + "  ";
                    Output += RadianToDegree(localMeasData[i * 2 + 1]).ToString("E", CultureInfo.InvariantCulture)
                              + " " + Environment.NewLine;
                }

                SaveFileDialog dlg = new SaveFileDialog();
                dlg.InitialDirectory = DefaultTraceDir;
                dlg.Filter = "s1p files (*.s1p)|*.s1p";
                dlg.FilterIndex = 1;
                dlg.FileName = "Trace" + TraceSelected.ToString() + "-" + ((TraceMeas)TraceMeasVector[TraceSelected - 1]).ToString() + "-" + ((TraceFormat)TraceFormatVector[TraceSelected - 1]).ToString();
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The file is built fully in memory and written only when the dialog returns
                    // OK; cancelling writes nothing.
                    File.WriteAllText(dlg.FileName, Output);
                }
            }
            catch (Exception e)
            {
                // Any failure, from the trace lookup to the file write, ends here with only the
                // message shown.
                MessageBox.Show(e.Message, "SaveTrace",MessageBoxButtons.OK);
            }
        }

        private void SaveReport()
        {
            try
            {
                // A missing report directory is ignored and the current directory stays as it was;
                // other exceptions from SetCurrentDirectory are not caught here.
                Directory.SetCurrentDirectory(this.DefaultReportDir);
            }
            catch (DirectoryNotFoundException)
            {
            }

            string MeasurementType = string.Format("VNA REPORT");
            InfoReport inforeport = new VECTOR.InfoReport(MeasurementType, false);
            inforeport.SetPosition(new Point(this.Width / 2 - inforeport.Width / 2, this.Height / 2 - inforeport.Height / 2));
            if (inforeport.ShowDialog() == DialogResult.OK)
            {
                // Generate graphics
                string reportPath = DeviceInfoHw.FolderPath;

                // The plot image always uses the name g00.png in FolderPath, so each report
                // overwrites the previous image.
                string reportPath_PngPlot = reportPath + "\\g00.png";
                // The report viewer receives images as file URIs; backslashes from the Windows
                // path are kept as they are.
                string graphicPath1 = "file:///" + reportPath + "\\g00.png";
                this.GenerateGraphics(reportPath_PngPlot);

                string titleStr = this.DeviceInfoHw.NameProduct + "  Report Ver 1.02";
                string headerpath = Path.GetDirectoryName(Application.ExecutablePath) + "\\logo.jpg";
                string headerimgPath = "file:///" + headerpath;

                ReportParam rpp = new ReportParam(
                    titleStr,
                    headerimgPath,
                    inforeport.ReportName,
                    "",
                    DateTime.Now.ToLongDateString(),
                    graphicPath1,
                    TraceStateVector[0] == TraceState.ON,
                    TraceStateVector[1] == TraceState.ON,
                    TraceStateVector[2] == TraceState.ON,
                    TraceStateVector[3] == TraceState.ON,
                    GetTraceDescriptionForReport(0),
                    GetTraceDescriptionForReport(1),
                    GetTraceDescriptionForReport(2),
                    GetTraceDescriptionForReport(3),
                    inforeport.ReportNote);

                List<MarkerReport> mkpt = GetTraceMkForReport();

                // Report viewer
                ReportViewerForm ReportViewer = new ReportViewerForm(rpp, mkpt, this.EnableOnScreenKeyboard, this.DeviceInfoHw.FolderPath + "\\Saves\\Report");

                ReportViewer.ShowDialog();
            }
        }

        /// <summary>
        /// Builds one row per enabled marker on each trace that is ON: at most 4 traces × 8 markers
        /// = 32 rows, ordered by trace, then marker. A trace that is OFF contributes nothing, even
        /// with markers enabled.
        /// </summary>
        private List<MarkerReport> GetTraceMkForReport()
        {
            List<MarkerReport> marklist = new List<MarkerReport>();

            for (int trcno = 0; trcno < 4; trcno++)
            {
                if (TraceStateVector[trcno] == TraceState.ON)
                {
                    for (int mkno = 0; mkno < 8; mkno++)
                    {
                        var mk = markers[trcno, mkno];
                        string mkname, mkfreq, mkval;
                        if (mk.Enabled)
                        {
                            // Marker names are 1-based: index 0 is labelled Mk1.
                            mkname = string.Format("Mk{0}", (mkno + 1).ToString());
                            // This prints up to six decimals with trailing zeros dropped: 1.5
                            // prints "1.5", 0.1234567 prints "0.123457".
                            mkfreq = string.Format(
                                "{0}{1}",
                                mk.AbscissaValue.ToString("##0.######"),
                                mk.AbscissaUnit);
                            mkval = "";
                            // A format not listed here leaves mkval empty, but the row is still
                            // added.
                            switch (TraceFormatVector[trcno])
                            {
                                case TraceFormat.LogMag:

                                case TraceFormat.LinMag:

                                case TraceFormat.Real:
                                    // The three-section format gives an explicit sign, even on
                                    // zero: -3.456 gives "-3.46", 0 gives "+0.00". Only the real
                                    // part of OrdinateValue is shown.
                                    mkval = string.Format(
                                        "{0}{1}",
                                        mk.OrdinateValue.Real.ToString("+##0.00;-##0.00;+##0.00"),
                                        mk.OrdinateUnit);
                                    break;
                                case TraceFormat.Phase:

                                case TraceFormat.Imm:
                                    mkval = string.Format(
                                        "{0}{1}",
                                        mk.OrdinateValue.Real.ToString("+##0.00;-##0.00;+##0.00"),
                                        mk.OrdinateUnit);
                                    break;
                                case TraceFormat.SWR:
                                    // SWR is the only format routed through FormatMkMeasString
                                    // together with the marker's FormatType.
                                    mkval = string.Format(
                                        "{0}",
                                        FormatMkMeasString(
                                            mk.OrdinateValue.Real,
                                            mk.OrdinateUnit,
                                            mk.FormatType));
                                    break;
                            }

                            marklist.Add(
                                new VECTOR.MarkerReport(trcno == 0, trcno == 1, trcno == 2, trcno == 3, mkname, mkfreq, mkval));
                        }
                    }
                }
            }

            return marklist;
        }

        private string FormatPowerLevelForPlot(int Level)
        {
            string txt0 = "Pwr: ";
            // "+##0" forces a plus sign for zero and positive levels, so 0 shows "+0" and 5 shows
            // "Pwr: +5dBm"; negative values carry their own "-", e.g. "-10".
            string txt1 = (Level >= 0 ? Level.ToString("+##0") : Level.ToString("##0"));
            string txt2 = "dBm";

            string output = string.Format("{0}{1}{2}", txt0, txt1, txt2);

            return output;
        }

        private string FormatPowerLevel(int Level)
        {
            // Same sign rule without the prefix: -10 gives "-10dBm".
            string txt1 = (Level >= 0 ? Level.ToString("+##0") : Level.ToString("##0"));
            string txt2 = "dBm";

            string output = string.Format("{0}{1}", txt1, txt2);

            return output;
        }

        /// <summary>
        /// Set output power level from user input
        /// </summary>
        /// <param name="coeff"></param>
        /// <returns></returns>
        private int SetPowerLevel(double coeff)
        {
            // Power level was read from text box
            string txt_pwr = "";
            double newPwrVal = 0.0;

            if (ExtractNumFromString(txtParamEdit.Text, out txt_pwr))
            {
                try
                {
                    newPwrVal = Convert.ToDouble(txt_pwr);
                    // Convert.ToInt32 rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4.
                    OutputPower.UiVal = Convert.ToInt32(newPwrVal);
                    // Attenuation is derived from the power so the two stay linked. With
                    // OutputPowerAtAttenuation0dB of 10 and a typed -5, attenuation becomes 15.
                    OutputPowerAttenuation.UiVal = OutputPowerAtAttenuation0dB - Convert.ToInt32(newPwrVal);
                }
                catch (Exception)
                {
                    // A failed conversion returns before the menu and plot refresh; when no number
                    // is found at all, the refresh still runs with the old values.
                    return 0;
                }
            }

            // Update power value and menu
            LoadMenuPower(1);

            InitPlot(false);

            return 0;
        }

        /// <summary>
        /// Increment power value
        /// </summary>
        /// <param name="IncrDir"></param>
        /// <param name="IncrCount"></param>
        /// <returns></returns>
        private int SetPowerLevelIncr(
             IncrDirection IncrDir,
             double IncrCount)
        {
           OutputPower.Incr(IncrDir, IncrCount);
           // Attenuation is recomputed from the already stepped power so both values move
           // together.
           OutputPowerAttenuation.UiVal = OutputPowerAtAttenuation0dB - OutputPower.UiVal;

            // This uses the callback variants of the plot and menu refresh, unlike SetPowerLevel.
            InitPlotCb(false);
            LoadMenuPowerCb(1);

            return 0;
        }

        /// <summary>
        /// INCrease  selected parameter
        /// </summary>
        /// <returns></returns>
        private int PowerParamUp(double coeff)
        {
            // Only button 1 responds, and each press is exactly one increment of OutputPower.
            switch (this.SelectedButton)
            {
                case 1:

                    this.SetPowerLevelIncr(IncrDirection.Up, 1);
                    // Selecting the whole text after a step lets the next typed value replace it
                    // instead of being appended.
                    if (this.txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;
            }

            return 0;
        }

        /// <summary>
        /// DeCrease  selected parameter
        /// </summary>
        /// <returns></returns>
        private int PowerParamDw(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:

                    SetPowerLevelIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Adjust Center and Span frequencies according to Start and Stop values
        /// </summary>
        private void AdjustCenterSpanFrequencies()
        {
            try
            {
                // Center is the midpoint and span the width: start 1, stop 3 gives center 2, span
                // 2.
                CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
                FrequencySpan.UiVal = (StopFrequency.UiVal - StartFrequency.UiVal);
            }
            catch (Exception)
            {
                // If either assignment throws, both derived values are zeroed rather than left
                // half updated.
                CenterFrequency.UiVal = 0;
                FrequencySpan.UiVal = 0;
            }
        }

        /// <summary>
        /// Set values for Start , Stop, Span and Center frequency
        /// </summary>
        private void SetFrequenciesDefaultValue()
        {
            // The start default is the literal 1, not MinFreq or a named default.
            StartFrequency.UiVal = 1;
            StopFrequency.UiVal = StopFrequencyDefault;
            CenterFrequency.UiVal = CenterFrequencyDefault;
            FrequencySpan.UiVal = FrequencySpanDefault;
        }

        /// <summary>
        /// Check if Start freq value is allowed, if not change it
        /// </summary>
        private void CheckStartFrequency()
        {
            // When start reaches or passes stop, stop is pushed up to keep MinimumSpan. If that
            // would exceed MaxFreq, the pair is pinned to the top: with MaxFreq 3000 and
            // MinimumSpan 10, a start of 2995 gives start 2990, stop 3000.
            if (StartFrequency.UiVal >= StopFrequency.UiVal)
            {
                // Start frequency upper than Stop freq
                // Increase Stop value
                double newStopFreq = StartFrequency.UiVal + MinimumSpan;
                if (newStopFreq <= MaxFreq)
                {
                    StopFrequency.UiVal = newStopFreq;
                }
                else
                {
                    // Whops! it seams we are stuck to MaxFrequency
                    // Force Stop on LCD value
                    StartFrequency.UiVal = MaxFreq - MinimumSpan;
                    StopFrequency.UiVal = MaxFreq;
                }
            }

            // This lower clamp is applied last, so a start below MinFreq is raised even after the
            // stop adjustment above.
            if (StartFrequency.UiVal < MinFreq)
            {
                StartFrequency.UiVal = MinFreq;
            }
        }

        /// <summary>
        /// Check if Stop freq value is allowed, if not change it
        /// </summary>
        private void CheckStopFrequency()
        {
            // This mirrors CheckStartFrequency: a stop at or below start pulls start down by
            // MinimumSpan, or pins the pair to MinFreq and MinFreq + MinimumSpan.
            if (StopFrequency.UiVal <= StartFrequency.UiVal)
            {
                // Stop frequency lower than Start freq
                // Decrease Start value
                double newStartFreq = StopFrequency.UiVal - MinimumSpan;
                if (newStartFreq >= MinFreq)
                {
                    StartFrequency.UiVal = newStartFreq;
                }
                else
                {
                    // Whops! it seams we are stuck to minFrequency
                    // Force Start on LCD value
                    StartFrequency.UiVal = MinFreq;
                    StopFrequency.UiVal = MinFreq + MinimumSpan;
                }
            }

            // The upper clamp is applied last, after the start adjustment.
            if (StopFrequency.UiVal > MaxFreq)
            {
                StopFrequency.UiVal = MaxFreq;
            }
        }

        /// <summary>
        /// Check if Center freq value is allowed, if not change it
        /// </summary>
        private void CheckCenterFrequency()
        {
            // FreqMode 1: Center/Span
            if (CenterFrequency.UiVal <= MinFreq)
            {
                // A center at or below MinFreq moves to MinFreq + MinimumSpan with span 2 ×
                // MinimumSpan, so start lands on MinFreq. With MinFreq 1 and MinimumSpan 10 this
                // gives center 11, span 20, start 1, stop 21.
                CenterFrequency.UiVal = MinFreq + MinimumSpan;

                // Keep Start freq fixed =
                // Decrease Span value
                FrequencySpan.UiVal = (CenterFrequency.UiVal - MinFreq) * 2;
            }

            if (CenterFrequency.UiVal >= MaxFreq)
            {
                // At the top, center becomes MaxFreq - MinimumSpan and span 2 × MinimumSpan, so
                // stop lands on MaxFreq.
                CenterFrequency.UiVal = MaxFreq - MinimumSpan;

                // Keep Start freq fixed
                // Decrease Span value
                FrequencySpan.UiVal = (MaxFreq - CenterFrequency.UiVal) * 2;
            }

            // In order to avoid variation of Center Freq value
            // START should be modified by Span to obtain
            // the center value as it appears on LCD
            if (CenterFrequency.UiVal - (FrequencySpan.UiVal / 2) < MinFreq)
            {
                // The center is kept and the span shrunk so that start lands exactly on MinFreq.
                // For example, center 100, span 300 and MinFreq 1 give span 198, start 1, stop
                // 199.
                FrequencySpan.UiVal = (CenterFrequency.UiVal - MinFreq) * 2;
            }

            if (CenterFrequency.UiVal + (FrequencySpan.UiVal / 2) > MaxFreq)
            {
                // The same rule applies at the top edge: the span shrinks so that stop equals
                // MaxFreq.
                FrequencySpan.UiVal = (MaxFreq - CenterFrequency.UiVal) * 2;
            }
        }

        /// <summary>
        /// Check if Span freq value is allowed, if not change it
        /// </summary>
        private void CheckSpanFrequency()
        {
            // FreqMode 1: Center/Span
            if (FrequencySpan.UiVal < MinimumSpan)
            {
                // The minimum span is enforced first; the edge checks below may then shrink the
                // span again to fit around the center.
                FrequencySpan.UiVal = MinimumSpan;
            }

            // In order to avoid variation of Center Freq value
            // START should be modified by Span to obtain
            // the center value as it appears on LCD
            if (CenterFrequency.UiVal - (FrequencySpan.UiVal / 2) < MinFreq)
            {
                // Center stays fixed here; only the span gives way when the band would pass
                // MinFreq or MaxFreq.
                FrequencySpan.UiVal = (CenterFrequency.UiVal - MinFreq) * 2;
            }

            if (CenterFrequency.UiVal + (FrequencySpan.UiVal / 2) > MaxFreq)
            {
                FrequencySpan.UiVal = (MaxFreq - CenterFrequency.UiVal) * 2;
            }
        }

        /// <summary>
        /// Increment freq start value
        /// </summary>
        /// <param name="Incr"></param>
        /// <param name="IncrCount"></param>
        /// <returns></returns>
        private int SetFreqStartIncr(
             IncrDirection Incr,
             double IncrCount)
        {
            // Edit increment step for Freq Start
            if (!SetIncrFlg)
            {
                // SetIncrFlg switches the arrow keys from stepping the value to choosing a step
                // preset; the range checks below run in both modes.
                StartFrequency.Incr(Incr, IncrCount);
            }
            else
            {
                StartFrequency.SetIncrPreset(Incr, Convert.ToInt32(IncrCount));
            }

            // Clamp first, then derive center and span from the final start/stop pair.
            this.CheckStartFrequency();
            CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
            FrequencySpan.UiVal = (StopFrequency.UiVal - StartFrequency.UiVal);

            // FreqMode 0 marks start/stop entry; the center/span setters use 1.
            FreqMode = 0;
            // Marker indices are updated for the new range before the plot is rebuilt.
            UpdateMkFreqIdx();

            InitPlotCb(false);
            LoadMenuFreqCb(1);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Increment freq stop value
        /// </summary>
        /// <param name="Incr"></param>
        /// <param name="IncrCount"></param>
        /// <returns></returns>
        private int SetFreqStopIncr(
             IncrDirection Incr,
             double IncrCount)
        {
            // Edit increment step for Freq Stop
            if (!SetIncrFlg)
            {
                StopFrequency.Incr(Incr, IncrCount);
            }
            else
            {
                // This cast truncates, while the other setters use Convert.ToInt32, which rounds;
                // with the count of 1 passed by the arrow handlers both give 1.
                StopFrequency.SetIncrPreset(Incr, (int)IncrCount);
            }

            this.CheckStopFrequency();
            CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
            FrequencySpan.UiVal = (StopFrequency.UiVal - StartFrequency.UiVal);
            FreqMode = 0;
            UpdateMkFreqIdx();

            InitPlotCb(false);
            LoadMenuFreqCb(2);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Increment center freq value
        /// </summary>
        /// <param name="Incr"></param>
        /// <param name="IncrCount"></param>
        /// <returns></returns>
        private int SetCenterFreqIncr(
             IncrDirection Incr,
             double IncrCount)
        {
            // Edit increment step for Center Frequency

            // conversion from double to int for newer version of VECTOR
            if (!SetIncrFlg)
            {
                CenterFrequency.Incr(Incr, IncrCount);
            }
            else
            {
                CenterFrequency.SetIncrPreset(Incr, Convert.ToInt32(IncrCount));
            }

            // Check if CENTER FREQ value is legal
            // if not modify it and Span freq to preserve Start&Stop values
            this.CheckCenterFrequency();

            // Calculate Start and Stop Freq from Center Freq
            double newStart = CenterFrequency.UiVal - (FrequencySpan.UiVal / 2);
            // Start and stop are rebuilt from the checked center and span: center 100 with span 50
            // gives 75 and 125.
            double newStop = CenterFrequency.UiVal + (FrequencySpan.UiVal / 2);
            StartFrequency.UiVal = newStart;
            StopFrequency.UiVal = newStop;

            // FreqMode 1 marks center/span entry.
            FreqMode = 1;
            UpdateMkFreqIdx();

            InitPlotCb(false);
            LoadMenuFreqCb(3);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Increment freq span value
        /// </summary>
        /// <param name="Incr"></param>
        /// <param name="IncrCount"></param>
        /// <returns></returns>
        private int SetFreqSpanIncr(
             IncrDirection Incr,
             double IncrCount)
        {
            // Edit increment step for Freq span

            // conversion from double to int for newer version of VECTOR
            if (!SetIncrFlg)
            {
                FrequencySpan.Incr(Incr, IncrCount);
            }
            else
            {
                FrequencySpan.SetIncrPreset(Incr, Convert.ToInt32(IncrCount));
            }

            // Check if SPAN FREQ value is legal
            // if not modify it and Start/Stop values to preserve Center
            this.CheckSpanFrequency();

            // Calculate Start and Stop Freq from Center Freq
            double newStart = CenterFrequency.UiVal - (FrequencySpan.UiVal / 2);
            double newStop = CenterFrequency.UiVal + (FrequencySpan.UiVal / 2);
            StartFrequency.UiVal = newStart;
            StopFrequency.UiVal = newStop;

            FreqMode = 1;
            UpdateMkFreqIdx();

            InitPlotCb(false);
            LoadMenuFreqCb(4);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Set freq start value from user input
        /// </summary>
        /// <param name="coeff"></param>
        /// <returns></returns>
        private int SetFreqStart(double coeff)
        {
            // Frwewuency was read from text box
            string txt_fStart = "";
            double newFreqVal = 0.0;

            // Extract freq value
            if (ExtractNumFromString(txtParamEdit.Text, out txt_fStart))
            {
                try
                {
                    newFreqVal = Convert.ToDouble(txt_fStart);

                    if (!SetIncrFlg)
                    {
                        // The typed number is scaled by coeff, e.g. 2.5 with coeff 1000000 gives
                        // 2500000.
                        StartFrequency.UiVal = newFreqVal * coeff;
                    }
                    else
                    {
                        // In step mode the typed value becomes the increment step, while the range
                        // checks below still run on the unchanged frequencies.
                        StartFrequency.IncrStep = newFreqVal * coeff;
                    }
                }
                catch (Exception)
                {
                    return 0;
                }

                // Check if STARTFREQ value is legal
                // if not modify it and Stop freq in order to preserve Freq Span
                CheckStartFrequency();
                CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
                FrequencySpan.UiVal = (StopFrequency.UiVal - StartFrequency.UiVal);
            }

            // Update value and menu
            LoadMenuFreq(1);
            FreqMode = 0;
            UpdateMkFreqIdx();

            InitPlot(false);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Set freq stop value from user input
        /// </summary>
        /// <param name="coeff"></param>
        /// <returns></returns>
        private int SetFreqStop(double coeff)
        {
            // Frwewuency was read from text box
            string txt_fStop = "";
            double newFreqVal = 0.0;

            if (ExtractNumFromString(txtParamEdit.Text, out txt_fStop))
            {
                try
                {
                    newFreqVal = Convert.ToDouble(txt_fStop);

                    if (!SetIncrFlg)
                    {
                        StopFrequency.UiVal = newFreqVal * coeff;
                    }
                    else
                    {
                        StopFrequency.IncrStep = newFreqVal * coeff;
                    }
                }
                catch (Exception)
                {
                    return 0;
                }

                // Check if STOPFREQ value is legal
                // if not modify it and Start freq
                CheckStopFrequency();
                CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
                FrequencySpan.UiVal = (StopFrequency.UiVal - StartFrequency.UiVal);
            }

            // Update value and menu
            LoadMenuFreq(2);
            FreqMode = 0;
            UpdateMkFreqIdx();

            InitPlot(false);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Set freq center value from user input
        /// </summary>
        /// <param name="coeff"></param>
        /// <returns></returns>
        private int SetFreqCenter(double coeff)
        {
            // Frequency was read from text box
            string txt_fCenter = "";
            double newFreqVal = 0.0;
            double cenFreqTemp = CenterFrequency.UiVal;

            if (ExtractNumFromString(txtParamEdit.Text, out txt_fCenter))
            {
                try
                {
                    newFreqVal = Convert.ToDouble(txt_fCenter);

                    if (!SetIncrFlg)
                    {
                        CenterFrequency.UiVal = newFreqVal * coeff;
                    }
                    else
                    {
                        CenterFrequency.IncrStep = newFreqVal * coeff;
                    }
                }
                catch (Exception)
                {
                    return 0;
                }

                // These checks run only when a number was found; otherwise the menu and plot are
                // refreshed with the old range.
                CheckCenterFrequency();

                // Calculate Start and Stop Freq from Center Freq
                double newStart = CenterFrequency.UiVal - (FrequencySpan.UiVal / 2);
                double newStop = CenterFrequency.UiVal + (FrequencySpan.UiVal / 2);
                StartFrequency.UiVal = newStart;
                StopFrequency.UiVal = newStop;
            }

            // Update values and menu
            LoadMenuFreq(3);
            FreqMode = 1;
            UpdateMkFreqIdx();

            InitPlot(false);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Set freq span value from user input
        /// </summary>
        /// <param name="coeff"></param>
        /// <returns></returns>
        private int SetFreqSpan(double coeff)
        {
            // Frequency was read from text box
            string txt_fspan = "";
            double newFreqVal = 0.0;

            // Extract freq value
            if (ExtractNumFromString(txtParamEdit.Text, out txt_fspan))
            {
                try
                {
                    newFreqVal = Convert.ToDouble(txt_fspan);

                    if (!SetIncrFlg)
                    {
                        FrequencySpan.UiVal = newFreqVal * coeff;
                    }
                    else
                    {
                        FrequencySpan.IncrStep = newFreqVal * coeff;
                    }
                }
                catch (Exception)
                {
                    return 0;
                }

                // Check if SPAN FREQ value is legal
                // if not modify it and Start/Stop to preserve Center
                this.CheckSpanFrequency();

                // Calculate Start and Stop Freq from Center Freq
                double newStart = CenterFrequency.UiVal - (FrequencySpan.UiVal / 2);
                double newStop = CenterFrequency.UiVal + (FrequencySpan.UiVal / 2);
                StartFrequency.UiVal = newStart;
                StopFrequency.UiVal = newStop;
            }

            // Update value and menu
            LoadMenuFreq(4);
            FreqMode = 1;
            UpdateMkFreqIdx();

            InitPlot(false);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// UP selected parameter
        /// </summary>
        /// <returns></returns>
        private int FreqParamUp(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:

                    this.SetFreqStartIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;

                case 2:

                    this.SetFreqStopIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;

                case 3:

                    this.SetCenterFreqIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;

                case 4:

                    this.SetFreqSpanIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Down selected parameter
        /// </summary>
        /// <returns></returns>
        private int FreqParamDown(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:

                    this.SetFreqStartIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;

                case 2:
                    this.SetFreqStopIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;

                case 3:
                    this.SetCenterFreqIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;

                case 4:
                    this.SetFreqSpanIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Enter freq incr value
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private int EnterFreqIncrStep(double val)
        {
            // Flip
            SetIncrFlg = !SetIncrFlg;

            // The menu is reloaded after the flip so it is built with the new SetIncrFlg value.
            LoadMenuFreq(this.SelectedButton);

            return 0;
        }

        /// <summary>
        /// Check if defult preset dir exist
        /// </summary>
        private void CheckPresetDirectory()
        {
            if (!Directory.Exists(DefaultPresetDir))
            {
                // GetPresetCount and GetPresetFileList enumerate this directory, and
                // EnumerateFiles throws DirectoryNotFoundException if it is missing.
                Directory.CreateDirectory(DefaultPresetDir);
            }
        }

        /// <summary>
        /// Retrieve the number of preset files found in the default preset directory
        /// </summary>
        /// <returns></returns>
        private int GetPresetCount()
        {
            int count = 0;

            DirectoryInfo dirInfo = new DirectoryInfo(DefaultPresetDir);
            foreach (var file in dirInfo.EnumerateFiles("*.xml"))
            {
                // Only names starting with "Preset" (case-sensitive) are counted, while
                // GetPresetFileList returns every xml file.
                if (file.Name.StartsWith("Preset"))
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Retrieve the names of all preset files found in the default preset directory
        /// </summary>
        /// <returns></returns>
        private List<string> GetPresetFileList()
        {
            // Create a list for preset names
            List<string> presetNames = new List<string>();

            // Retrieve file paths
            DirectoryInfo dirInfo = new DirectoryInfo(DefaultPresetDir);
            foreach (var file in dirInfo.EnumerateFiles("*.xml"))
            {
                presetNames.Add(file.Name);
            }

            return presetNames;
        }

        /// <summary>
        /// Load Preset 'filename' from the default preset dir
        /// </summary>
        /// <param name="filename"></param>
        private void LoadPresetFile(string filename, bool saveIfexception)
        {
            try
            {
                // Wait until the task is finished
                flagWaitLoad = true;
                // Order matters: flagWaitLoad is raised and the 200 ms pause taken before any
                // setting is loaded, and the flag is cleared only at the end of the sequence.
                Thread.Sleep(200);

                // Reload is needed because of StartFrequency.IncrVal in SwSettingsAdjust
                string presetFile = Path.Combine(DefaultPresetDir, filename);
                // Path.Combine returns the second argument when it is rooted, so the full path
                // from LoadPreset's dialog is used as is, while a bare name resolves into
                // DefaultPresetDir.
                this.SwSettingsLoad(presetFile, saveIfexception, false, false);

                // Because of some issue impossible to diagnose in this VNA configureation
                SwSettingsCheck();

                ChkActiveMkFreq();
                // Center and span are recomputed from the loaded start/stop before
                // SwSettingsAdjust runs.
                AdjustCenterSpanFrequencies();
                SwSettingsAdjust();

                // All graphics and texts with color info are not updated.
                SetPlotGridType();
                UpdateTraceButtonTextCb(0);
                SetTraceBtns();
                UpdateMkFreqIdx();

                InitPlotCb(true);

                // The redraw is marshalled to the plotter's UI thread when this runs on another
                // thread.
                if (this.plotter1.InvokeRequired)
                {
                    this.plotter1.BeginInvoke((MethodInvoker)(() => { this.plotter1.RedrawGrid(); }));
                }
                else
                {
                    this.plotter1.RedrawGrid();
                }

                flagWaitLoad = false;
            }
            catch (SystemException systemEx)
            {
                // The message is kept only in a local; the wait flag is released so the sweep
                // loop runs again.
                string strMessage = systemEx.Message;
                flagWaitLoad = false;
            }
        }

        /// <summary>
        /// Select and load a preset file from default preset dir
        /// </summary>
        private void LoadPreset()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "xml files (*.xml)|*.xml";
            if (Directory.Exists(PresetDir))
            {
                dlg.InitialDirectory = PresetDir;
            }
            else
            {
                dlg.InitialDirectory = DefaultPresetDir;
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                LoadPresetFile(dlg.FileName, true);
            }
        }

        /// <summary>
        /// Save settings(*.xml) to default preset directory
        /// </summary>
        private void SavePreset()
        {
            // Retrieving preset number
            int PresetCount = this.GetPresetCount();
            // The suggested name follows the count: three Preset files give Preset_0003.
            string filename = string.Format("Preset_{0}", PresetCount.ToString("0000"));

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "xml files (*.xml)|*.xml";
            dlg.FileName = filename;
            if (Directory.Exists(PresetDir))
            {
                dlg.InitialDirectory = PresetDir;
            }
            else
            {
                dlg.InitialDirectory = DefaultPresetDir;
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Full path file name
                string fullpathfile = dlg.FileName;
                string dir = Path.GetDirectoryName(fullpathfile);
                // Only a non-default folder is remembered, and the comparison is an exact string
                // match.
                if (dir != DefaultPresetDir)
                {
                    PresetDir = dir;
                }

                this.SwSettingsSave(fullpathfile, false);
            }
        }

        private string GetVnaModeName(VNAMode mode)
        {
            // Enum ToString gives the member name; a value not defined in VNAMode comes back as
            // its number.
            return mode.ToString();
        }

        private void LoadMenuUtility(int SelectedParameter)
        {
            labelMM.Text = "FILE";
            // onOff follows ViewAssistant, which ManageAssistant sets true when it finds or starts
            // the assistant.
            string onOff = (ViewAssistant) ? "On" : "Off";
          
            DimmedButton(0);
           
            // The assistant labels are filled only when Company equals the value tested here; for
            // other devices they are empty strings.
            CurrentMenu = new Menu(
                "Preset",
                "",
                "Save",
                "",
                "Load File",
                "",
                (DeviceInfoHw.Company == "RENSARA") ? "Assistant" : "",
                (DeviceInfoHw.Company == "RENSARA") ? onOff : "",
                "",
                "",
                "Default",
                "Preset",
                MenuUtilityButton,
                MenuUtilityButton,
                MenuUtilityButton,
                MenuUtilityButton,
                MenuUtilityButton,
                MenuUtilityButton,
                Fnull,
                ManageAssistant,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull);

            SelectedMenu = MenuList.UTILITY;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();

            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        /// <summary>
        /// Returns 1 to block the assistant, 0 to allow it.
        /// </summary>
        private int verifyAssistantGO()
        {
            // To prevent exception during vna loading
            if (!FormLoaded)
            {
                return 1;
            }

            // Knob control is connected, but the thread is not running
            if (KnobConnected && !RunKnobThread)
            {
                return 1;
            }

            return 0;
        }

        private int ManageAssistant()
        {
            // ManageAssistant checks the company itself, so button 4 does nothing on other devices
            // even though MenuUtilityButton always dispatches it.
            if (this.DeviceInfoHw.Company == "RENSARA")
            {
                try
                {
                    // Verify that the form is totally initialized
                    if (this.verifyAssistantGO() == 1)
                    {
                        return 1;
                    }

                    // Verify processlist for assistant software
                    System.Diagnostics.Process[] controllerProcesses = System.Diagnostics.Process.GetProcesses();
                    bool isRunning = false;
                    // Every process whose name matches exactly, without extension, is handled, and
                    // each match sets ViewAssistant.
                    foreach (System.Diagnostics.Process theprocess in controllerProcesses)
                    {
                        // VECTORAssistant Process is found...
                        if (theprocess.ProcessName == "VectorAssistant")
                        {
                            // Show the process if minimized
                            FindWind fw = new FindWind();
                            FindWind.WINDOWPLACEMENT placement = fw.GetPlacement(theprocess.MainWindowHandle);
                            if (placement.showCmd == FindWind.ShowWindowCommands.Minimized)
                            {
                                fw.ActivateApp("VectorAssistant", 1);
                            }
                            else if (placement.showCmd == FindWind.ShowWindowCommands.Normal)
                            {
                                // Minimize assitant window
                                // VNA app window is the priority
                                fw.ActivateApp("VectorAssistant", 2);
                                // After the assistant window is pushed back, the VNA form is
                                // brought forward again.
                                ActivateFormVNA();
                            }

                            this.ViewAssistant = true;

                            isRunning = true;
                        }
                    }

                    // The process is not yet run => Start the VectorAssistant App
                    if (!isRunning)
                    {
                        string strcmdPath = Environment.GetEnvironmentVariable("VECTOR_ASSISTANT_DIR") ?? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\RENSARA\\RENSARA PNA4500 Assistant";

                        // Run assistant
                        System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo();
                        start.WorkingDirectory = strcmdPath;
                        start.FileName = Path.Combine(strcmdPath, "VectorAssistant.exe");
                        System.Diagnostics.Process.Start(start);
                        this.ViewAssistant = true;
                    }

                    // Refresh menu
                    this.LoadMenuUtility(0);
                }
                catch (SystemException)
                {
                }
            }

            // Always returns 1, whether the assistant was found, started, blocked or failed.
            return 1;
        }

        private int MenuUtilityButton(int SelectedParameter)
        {
            this.SelectedButton = SelectedParameter;

            // Button 5 and unknown values take no action; button 6 loads DefaultPreset.xml.
            switch (SelectedParameter)
            {
                case 1:
                    this.LoadMenuPreset(0);
                    break;

                case 2:
                    this.LoadMenuSave(0);
                    break;

                case 3:
                    this.VNA_LoadFile();
                    break;

                case 4:
                    this.ManageAssistant();
                    break;

                case 6:
                    this.LoadPresetDefault();
                    break;
            }

            return 0;
        }

        private void LoadPresetDefault()
        {
            // Wait until the task is finished
            flagWaitLoad = true;
            Thread.Sleep(200);

            // Reload is needed because of StartFrequency.IncrVal in SwSettingsAdjust
            string presetFile = Path.Combine(DefaultPresetDir, "DefaultPreset.xml");
            // This follows the same sequence as LoadPresetFile, but uses the direct UI calls and
            // has no try/catch, so exceptions propagate to the caller.
            this.SwSettingsLoad(presetFile, true, true, false);

            // Because of some issue impossible to diagnose in this VNA configureation
            SwSettingsCheck();

            ChkActiveMkFreq();
            AdjustCenterSpanFrequencies();
            SwSettingsAdjust();

            // All graphics and texts with color info are not updated.
            SetPlotGridType();
            UpdateTraceButtonText();
            SetTraceBtns();
            UpdateMkFreqIdx();

            InitPlot(true);
            plotter1.RedrawGrid();

            flagWaitLoad = false;
        }

        private void LoadMenuSave(int SelectedParameter)
        {
            labelMM.Text = "SAVE";
            DimmedButton(0);
           
            CurrentMenu = new Menu(
                "Print screen",
                "",
                "Trace",
                "",
                "Report",
                "",
                "",
                "",
                "",
                "",
                "- Back -",
                "",
                MenuSaveButton,
                MenuSaveButton,
                MenuSaveButton,
                MenuSaveButton,
                MenuSaveButton,
                MenuSaveButton,
                Fnull,
                ManageAssistant,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull);

            SelectedMenu = MenuList.SAVE;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();

            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }
    }
}
