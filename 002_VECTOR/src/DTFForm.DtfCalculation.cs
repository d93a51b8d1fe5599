/*
 * Handles the distance-to-fault settings of the form: a cable menu that picks preset dielectric
 * values, text and knob editing of dielectric, range and window, and the conversion between range
 * and sweep span that moves the start, stop, span and center frequencies. Dielectric and range
 * edits follow one path: the value is rounded and clamped by a Check method, the frequencies are
 * recomputed, then markers, plot and menu are refreshed. Loading an s1p file switches DtfMode to
 * FromFile, where a parallel set of FromFile values is kept and the live-sweep adjust method
 * returns early. The file's magnitude and phase are packed into a byte buffer for the native VNA
 * library, and the spectrum it returns fills trace 0 of the plotter. The rest saves the screen, or
 * a fixed-size rendering of the plotter, as PNG.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace VECTOR
{
    public partial class DTFForm : Form, IRemoteCmd
    {

        #region Other form

        #region ----- Menu Dielectric/Cable
        //
        // =======================================================================
        //
        // =======================================================================
        private int MenuDieletricButton(int SelectedParameter)
        {
            // Remembered so the arrow handlers, including DtfParamUp2 and DtfParamDown2, know
            // which button they act on.
            SelectedButton = SelectedParameter;
            // TraceSelected counts from 1, so the zero-based index into TraceDieletricVector is
            // one less; TraceSelected 1 uses entry 0.
            int VNA = TraceSelected - 1;

            // Focus goes to the edit box first so the SelectAll at the end leaves the value ready
            // to be overtyped.
            this.ActiveControl = txtParamEdit;
            switch (SelectedParameter)
            {
                // Button 1 makes the dielectric freely editable: Enter applies the typed text
                // through SetDielectric and the knob steps it through SetDielectricIncr.
                case 1:
                    lblParamName.Text = STR__DIELECTRIC;
                    txtParamEdit.Text = String.Format(STR_FMT__DIELECTRIC, Dielectric.UiVal.ToString(TO_STR__DIELECTRIC));
                    CurrentMenu.EnterFunction = SetDielectric;
                    CurrentMenu.KnobFunction = SetDielectricIncr;
                    SetButtonUnderline(SelectedParameter);
                    TraceDieletricVector[VNA] = 0;
                    break;
                // Buttons 2 to 4 pick one of three cable presets on the current page: the index is
                // (PageDieletric - 1) * 3 plus the button offset, so page 2, button 3 reads
                // CABLEVAL[4]. A slot at or past NCable on the last page does nothing.
                case 2:
                    if ((PageDieletric - 1) * 3 < NCable)
                    {
                        Dielectric.UiVal = CABLEVAL[(PageDieletric - 1) * 3];
                        lblParamName.Text = STR__DIELECTRIC;
                        txtParamEdit.Text = String.Format(STR_FMT__DIELECTRIC, Dielectric.UiVal.ToString(TO_STR__DIELECTRIC));
                        // SetDielectric reparses the text box just filled, so the text must be
                        // written before this call; the coefficient 1.0 keeps the preset
                        // unchanged, and the call also clamps it, recomputes the frequencies and
                        // redraws.
                        SetDielectric(1.0);
                        // A chosen preset is fixed: Enter and the knob do nothing until button 1
                        // is pressed again.
                        CurrentMenu.EnterFunction = Fnull;
                        CurrentMenu.KnobFunction = Fnull;
                        TraceDieletricVector[VNA] = 0;
                        SetButtonUnderline(SelectedParameter);
                    }
                    break;
                case 3:
                    if ((PageDieletric - 1) * 3 + 1 < NCable)
                    {
                        Dielectric.UiVal = CABLEVAL[(PageDieletric - 1) * 3 + 1];
                        lblParamName.Text = STR__DIELECTRIC;
                        txtParamEdit.Text = String.Format(STR_FMT__DIELECTRIC, Dielectric.UiVal.ToString(TO_STR__DIELECTRIC));
                        SetDielectric(1.0);
                        CurrentMenu.EnterFunction = Fnull;
                        CurrentMenu.KnobFunction = Fnull;
                        TraceDieletricVector[VNA] = 0;
                        SetButtonUnderline(SelectedParameter);
                    }
                    break;
                case 4:
                    if ((PageDieletric - 1) * 3 + 2 < NCable)
                    {
                        Dielectric.UiVal = CABLEVAL[(PageDieletric - 1) * 3 + 2];
                        lblParamName.Text = STR__DIELECTRIC;
                        txtParamEdit.Text = String.Format(STR_FMT__DIELECTRIC, Dielectric.UiVal.ToString(TO_STR__DIELECTRIC));
                        SetDielectric(1.0);
                        CurrentMenu.EnterFunction = Fnull;
                        CurrentMenu.KnobFunction = Fnull;
                        TraceDieletricVector[VNA] = 0;
                        SetButtonUnderline(SelectedParameter);
                    }
                    break;
                // Button 5 pages forward through the presets and wraps from TotPageDieletric back
                // to page 1, e.g. with 3 pages, page 3 goes to page 1.
                case 5:
                    PageDieletric++;
                    if (PageDieletric > TotPageDieletric)
                    {
                        PageDieletric = 1;
                    }
                    LoadMenuDieletric(0);
                    break;
                case 6:
                    // Button 6 leaves the cable menu and goes back to the DTF menu.
                    LoadMenuDtf(0);
                    break;
            }

            // The whole text is selected only when nothing is selected yet, so a selection the
            // user made is kept.
            if (txtParamEdit.SelectionLength == 0)
            {
                txtParamEdit.SelectAll();
            }

            return 0;
        }


        #endregion

        #region  -----------------  Dielectric / Range / Window Check

        /// <summary>
        /// Clamps the dielectric into MinDielectric..MaxDielectric, then rounds to 3 decimals, e.g.
        /// 0.66666 becomes 0.667.
        /// </summary>
        private void CheckDielectric()
        {
            if (Dielectric.UiVal > MaxDielectric)
                Dielectric.UiVal = MaxDielectric;
            if (Dielectric.UiVal < MinDielectric)
                Dielectric.UiVal = MinDielectric;
            Dielectric.UiVal = Math.Round(Dielectric.UiVal, 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Same clamp for the live-sweep range, rounded to 2 decimals, e.g. 12.3456 becomes 12.35.
        /// </summary>
        private void CheckRange()
        {
            if (Range.UiVal > MaxRange)
                Range.UiVal = MaxRange;
            if (Range.UiVal < MinRange)
                Range.UiVal = MinRange;
            Range.UiVal = Math.Round(Range.UiVal, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Acts only while the DTF comes from a file, clamping RangeFromFile with the same MinRange
        /// and MaxRange bounds as the live range.
        /// </summary>
        private void CheckRangeFromFile()
        {
            if (DtfMode != DTFMode.FromFile)
                return;

            if (RangeFromFile.UiVal > MaxRange)
                RangeFromFile.UiVal = MaxRange;
            if (RangeFromFile.UiVal < MinRange)
                RangeFromFile.UiVal = MinRange;
            RangeFromFile.UiVal = Math.Round(RangeFromFile.UiVal, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Window is an index into dtfWindowLen entries. A value past the last index wraps to 0
        /// instead of stopping at the top, so stepping up from the last window returns to the
        /// first; a negative value also becomes 0.
        /// </summary>
        private void CheckWindow()
        {
            int len = dtfWindowLen - 1;
            int rangeMin = 0;

            if (Window.UiVal > len)
                Window.UiVal = rangeMin;
            if (Window.UiVal < rangeMin)
                Window.UiVal = rangeMin;
        }

        #endregion

        #region  -----------------  Change Range/Dielectric
        //
        // =======================================================================
        //
        // =======================================================================
        private int SetRangeIncr(IncrDirection Incr, double IncrCount)
        {
            // In normal mode the knob moves the range by one step; with SetIncrFlg set it changes
            // the step preset instead of the value. IncrCount is not used, so every knob event
            // moves one unit.
            if (!SetIncrFlg)
            {
                Range.Incr(Incr, 1.0);                
            }
            else
            {
                Range.SetIncrPreset(Incr, Convert.ToInt32(1.0));
            }
            // Round and clamp come before DTF_AdjustFrequencies, because the span is derived from
            // Range.UiVal and that call may in turn lower the range when the stop frequency would
            // pass its cap.
            Range.UiVal = Math.Round(Range.UiVal, 2, MidpointRounding.AwayFromZero);
            CheckRange();
            DTF_AdjustFrequencies();

            // Markers are reindexed after the frequencies move and before the plot and the range
            // menu entry are rebuilt.
            UpdateMkFreqIdx();
            InitPlotCb(true);
            LoadMenuDtfCb(2);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Knob handler for the free dielectric of button 1: steps by IncrCount, rounds to 3
        /// decimals, clamps, then recomputes the frequencies and refreshes in the same order as
        /// SetRangeIncr.
        /// </summary>
        private int SetDielectricIncr(IncrDirection Incr, double IncrCount)
        {
            Dielectric.Incr(Incr, IncrCount);
            Dielectric.UiVal = Math.Round(Dielectric.UiVal, 3, MidpointRounding.AwayFromZero);

            CheckDielectric();
            DTF_AdjustFrequencies();

            UpdateMkFreqIdx();
            InitPlotCb(true);
            LoadMenuDtfCb(1);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Same as SetDielectricIncr but also rewrites the label and edit box, so the box follows
        /// the stepped value when the arrows are used from cable menu buttons 1 to 4.
        /// </summary>
        private int SetDielectricIncr2(IncrDirection Incr, double IncrCount)
        {
            Dielectric.Incr(Incr, IncrCount);
            Dielectric.UiVal = Math.Round(Dielectric.UiVal, 3, MidpointRounding.AwayFromZero);
            lblParamName.Text = STR__DIELECTRIC;
            txtParamEdit.Text = String.Format( STR_FMT__DIELECTRIC, Dielectric.UiVal.ToString( TO_STR__DIELECTRIC));

            CheckDielectric();
            DTF_AdjustFrequencies();

            UpdateMkFreqIdx();
            InitPlotCb(true);
            LoadMenuDtfCb(1);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Only the window index changes, so the frequencies are not recomputed; markers, plot and
        /// the window menu entry are refreshed.
        /// </summary>
        private int SetWindowIncr(IncrDirection Incr, double IncrCount)
        {
            Window.Incr(Incr, IncrCount);

            CheckWindow();

            UpdateMkFreqIdx();
            InitPlotCb(true);
            LoadMenuDtfCb(3);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Enter handler for the range: the number found in the edit box becomes the range, or the
        /// step size while SetIncrFlg is set. coeff is not used.
        /// </summary>
        private int SetRange(double coeff)
        {
            string strOut = "";
            double val = 0.0;

            // When no number can be extracted, the value is left alone but markers, plot and menu
            // are still refreshed.
            if (ExtractNumFromString(txtParamEdit.Text, out strOut))
            {
                try
                {
                    val = Convert.ToDouble(strOut);

                    if (!SetIncrFlg)
                    {
                        Range.UiVal = val;
                    }
                    else
                    {
                        Range.IncrStep = val;
                    }
                }
                catch (Exception)
                {
                    return 0;
                }

                // The order round, clamp, adjust matches SetRangeIncr, so typed and stepped ranges
                // end in the same state.
                Range.UiVal = Math.Round(Range.UiVal, 2, MidpointRounding.AwayFromZero);
                CheckRange();
                DTF_AdjustFrequencies();
            }

            UpdateMkFreqIdx();
            InitPlotCb(true);
            LoadMenuDtfCb(2);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Enter handler for the dielectric: the typed number is multiplied by coeff, so a caller
        /// passing 1.0 takes the text as is; the value is rounded to 3 decimals and clamped before
        /// the frequencies are recomputed.
        /// </summary>
        private int SetDielectric(double coeff)
        {
            string strOut = "";
            double val = 0.0;

            if (ExtractNumFromString(txtParamEdit.Text, out strOut))
            {
                try
                {
                    val = Convert.ToDouble(strOut);
                    Dielectric.UiVal = val * coeff;
                }
                catch (Exception)
                {
                    return 0;
                }
                
                Dielectric.UiVal = Math.Round(Dielectric.UiVal, 3, MidpointRounding.AwayFromZero);
                CheckDielectric();
                DTF_AdjustFrequencies();
            }

            LoadMenuDtf(1);
            UpdateMkFreqIdx();
            InitPlot(true);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Enter handler for the window index. Convert.ToInt32 rounds to the nearest integer with
        /// ties to even, so 2.5 gives 2 and 3.5 gives 4; while SetIncrFlg is set the typed number
        /// is ignored and only the check and refresh run.
        /// </summary>
        private int SetWindow(double coeff)
        {
            string strOut = "";
            double val = 0.0;

            if (ExtractNumFromString(txtParamEdit.Text, out strOut))
            {
                try
                {
                    val = Convert.ToDouble(strOut);
                    if (!SetIncrFlg)
                    {
                        Window.UiVal = Convert.ToInt32(val);
                    }
                }
                catch (Exception)
                {
                    return 0;
                }
                CheckWindow();
            }

            LoadMenuDtf(3);
            UpdateMkFreqIdx();
            InitPlot(true);
            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Up-arrow handler routed by SelectedButton; coeff is not used and each press steps one
        /// unit. Button 6 is folded into the dielectric case and SelectedButton is reset to 1, so
        /// later presses go straight to case 1.
        /// </summary>
        private int DtfParamUp(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:  // Dielectric
                case 6:
                    SelectedButton = 1;
                    SetDielectricIncr(IncrDirection.Up, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                case 2:  // Range
                    SetRangeIncr(IncrDirection.Up, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                case 3: // Window
                    SetWindowIncr(IncrDirection.Up, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Mirror of DtfParamUp stepping down; any other SelectedButton value does nothing.
        /// </summary>
        private int DtfParamDown(double coeff)
        {
            switch (SelectedButton)
            {
                case 1: // Dielectric
                case 6:
                    SelectedButton = 1;
                    SetDielectricIncr(IncrDirection.Down, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                case 2:  // Range
                    SetRangeIncr(IncrDirection.Down, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                case 3: // Window
                    SetWindowIncr(IncrDirection.Down, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Up-arrow handler for the cable menu: buttons 1 to 4 all step the dielectric, whether a
        /// preset or the free value was chosen, and SetDielectricIncr2 rewrites the edit box.
        /// </summary>
        private int DtfParamUp2(double coeff)
        {
            switch (SelectedButton)
            {
                case 1: // Dielectric
                case 2:
                case 3:
                case 4:
                    SetDielectricIncr2(IncrDirection.Up, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Down counterpart of DtfParamUp2; buttons other than 1 to 4 are ignored.
        /// </summary>
        private int DtfParamDown2(double coeff)
        {
            switch (SelectedButton)
            {
                case 1: // Dielectric
                case 2:
                case 3:
                case 4:
                    SetDielectricIncr2(IncrDirection.Down, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
            }
            return 0;
        }

        #endregion

        /// <summary>
        /// Enter on the range button toggles between editing the range value and editing its step,
        /// and the range menu entry is redrawn to show the mode. Other buttons leave the flag
        /// untouched.
        /// </summary>
        private int EnterRangeIncrStep(double val)
        {
            if (SelectedButton == 2)
            {
                SetIncrFlg = !SetIncrFlg;
                LoadMenuDtf(2);
            }
            return 0;
        }

        #endregion

        #region -----------------  DTF Calculation

        #region  ----------------- Load FIle from Dell'S11
        //
        // =======================================================================
        //
        // =======================================================================
        private int DTF_LoadFile()
        {
            // Returns 0 when a file was loaded, -2 when the dialog was cancelled and -1 when any
            // step threw, after showing the exception message.
            OpenFileDialog LoadFile = new OpenFileDialog();

            LoadFile.InitialDirectory = DefaultTraceDir;
            LoadFile.Filter = "s1p files (*.s1p)|*.s1p";
            LoadFile.FilterIndex = 1;
            LoadFile.RestoreDirectory = true;

            try
            {
                if (LoadFile.ShowDialog() == DialogResult.OK)
                {
                    // The mode is switched before the file is read, so when LoadFrequencyS11
                    // adopts the file's dielectric, its call to DTF_AdjustFrequencies returns at
                    // once and the live-sweep frequencies stay untouched.
                    DtfMode = DTFMode.FromFile;

                    // The file is read here for frequencies and again inside DtfCalculation for
                    // magnitude and phase. A null table from a failed read makes the next line
                    // throw, and the catch reports it.
                    float[] freqS11 = LoadFrequencyS11(LoadFile.FileName);
                    numberOfPointsFromFile = (uint)freqS11.Length;

                    // The first and last file frequencies divided by freqDivisor give the FromFile
                    // start and stop in the same units as the live sweep values.
                    StartFrequencyFromFile = freqS11[0] / freqDivisor;
                    StopFrequencyFromFile = freqS11[freqS11.Length-1] / freqDivisor;
                    FrequencySpanFromFile = StopFrequencyFromFile - StartFrequencyFromFile;
                    FreqTable = GenerateFreqTableFromFile();

                    double rangem;
                    // The file's raw span and point count give the range it covers, using the
                    // dielectric LoadFrequencyS11 may just have replaced; e.g. 201 points over a
                    // span S give a time peak of 100 / S.
                    DTF_SpanToRange( freqS11[freqS11.Length - 1] - freqS11[0], freqS11.Length, Dielectric.UiVal, out rangem, out meterResolutionFromFile);
                    RangeFromFile.UiVal = rangem;
                    // The range is clamped and then turned back into a span, which lowers
                    // FrequencySpanFromFile when the clamp or the stop-frequency cap shortened the
                    // range.
                    CheckRangeFromFile();
                    DTF_AdjustFrequenciesFromFile();

                    LoadMenuDtf(2);

                    // The spectrum has one value per file point; after InitPlotFromFile, each
                    // value goes into the real part of trace 0, so that trace must hold at least
                    // as many points as the file.
                    dtfMag = DtfCalculation(Window.UiVal, LoadFile.FileName);
                    InitPlotFromFile(true);

                    for (int i = 0; i < dtfMag.Length; ++i)
                    {
                        plotter1.YdataList[0][i].Real = dtfMag[i];
                    }
                    // Markers are reindexed against the new data after the redraw.
                    RefreshPlotCb();
                    UpdateMkFreqIdx();
                    ChkActiveMkFreq();
                }
                else
                {
                    return -2;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "LoadFile", MessageBoxButtons.OK);
                return -1;
            }
            return 0;
        }

        #endregion

        #region  ----- API for DTF
        //
        // =======================================================================
        //
        // =======================================================================
        private void DTF_AdjustFrequencies()
        {
            // The live sweep is left alone while the DTF comes from a file;
            // DTF_AdjustFrequenciesFromFile covers that mode.
            if (DtfMode == DTFMode.FromFile)
                return;

            double freqSpan;
            // The span comes from range, sweep point count and dielectric; meterResolution becomes
            // range / (points - 1), e.g. 100 over 201 points gives 0.5.
            DTF_RangeToSpan(Range.UiVal,
                            SweepPointN.UiVal,
                            Dielectric.UiVal,
                            out freqSpan, out meterResolution);

            StartFrequency.UiVal = 1.0;  // minimum is 1MHz  this is the and in the window of 0 - 3000MHz

            // Start plus span is checked against the 3000-unit stop limit, both scaled by
            // freqDivisor. If the span would pass it, the span is cut to 3000 - 1 = 2999 units so
            // stop lands on 3000, and the range is recomputed from that span, so Range.UiVal can
            // drop below what was set or typed.
            double startFreq = StartFrequency.UiVal * freqDivisor + freqSpan;
            double maxStopFreq = 3000.0 * freqDivisor;

            if (startFreq > maxStopFreq)
            {
                freqSpan = maxStopFreq - StartFrequency.UiVal * freqDivisor;
                double range;
                DTF_SpanToRange(freqSpan, SweepPointN.UiVal, Dielectric.UiVal, out range, out meterResolution);
                Range.UiVal = range;
            }

            // Stop is start plus span and center is their midpoint, e.g. a 1000-unit span gives
            // stop 1001 and center 501.
            FrequencySpan.UiVal = freqSpan / freqDivisor;
            StopFrequency.UiVal = StartFrequency.UiVal + FrequencySpan.UiVal;
            CenterFrequency.UiVal = StartFrequency.UiVal + FrequencySpan.UiVal / 2.0;
        }

        /// <summary>
        /// FromFile counterpart of DTF_AdjustFrequencies: it keeps the file's start frequency
        /// instead of forcing 1, uses the file's point count and writes only the FromFile fields,
        /// so the live sweep settings are left intact.
        /// </summary>
        private void DTF_AdjustFrequenciesFromFile()
        {
            if (DtfMode != DTFMode.FromFile)
                return;

            double freqSpan;
            DTF_RangeToSpan(RangeFromFile.UiVal,
                            (int)numberOfPointsFromFile,
                            Dielectric.UiVal,
                            out freqSpan, out meterResolutionFromFile);

            double startFreq = StartFrequencyFromFile * freqDivisor + freqSpan;
            double maxStopFreq = 3000.0 * freqDivisor;

            if (startFreq > maxStopFreq)
            {
                freqSpan = maxStopFreq - StartFrequencyFromFile * freqDivisor;
                double range;
                DTF_SpanToRange(freqSpan, (int)numberOfPointsFromFile, Dielectric.UiVal, out range, out meterResolutionFromFile);
                RangeFromFile.UiVal = range;
            }

            FrequencySpanFromFile = freqSpan / freqDivisor;
            StopFrequencyFromFile = StartFrequencyFromFile + FrequencySpanFromFile;
            CenterFrequencyFromFile = StartFrequencyFromFile + FrequencySpanFromFile / 2.0;
        }

        /// <summary>
        /// Turns a frequency span into the range it resolves: the time peak is 0.5 * (npoints - 1)
        /// / span, and the range is that time times lightSpeed times the dielectric, which acts as
        /// a velocity factor. Resolution is range / (npoints - 1); doubling the span halves both. A
        /// span of 0 gives an infinite range, and npoints of 1 gives range 0 with a NaN resolution.
        /// </summary>
        private void DTF_SpanToRange(double freqSpan, int npoints, double dielectric_c, out double rangem, out double resm)
        {
            double timePeak = 0.5 * (npoints - 1) / freqSpan;
            double range = timePeak * lightSpeed * dielectric_c;

            rangem = range;
            resm = range / (npoints - 1);
        }

        /// <summary>
        /// Inverse of DTF_SpanToRange: span = 0.5 * (npoints - 1) * lightSpeed * dielectric /
        /// range, so feeding the result back through DTF_SpanToRange returns the same range. A
        /// range of 0 gives an infinite span.
        /// </summary>
        private void DTF_RangeToSpan(double rangem, int npoints, double dielectric_c, out double freqSpan, out double resm)
        {
            double timePeak = rangem / (lightSpeed * dielectric_c);
            double time = 0.5 * ((npoints - 1) / timePeak);

            freqSpan = time;
            resm = rangem / (npoints - 1);
        }

        #endregion

        #region  ----- Dll wrapper calls
        //
        // =======================================================================
        //
        // =======================================================================
        private int DTF_Calculation(
            int winType,
            float[] ampDb,
            float[] phaseDeg,
            out double[] pwrSpectrumDb,
            bool msgBoxFlag
            )
        {
            // Packs the request as [int amp count][int window type][amp floats][phase floats] in
            // machine byte order and passes the buffer by ref to the native VNA library; the
            // result is read back from the same buffer. With msgBoxFlag false no failure shows a
            // message and only the return value reports it.
            int retVal = -1;

            pwrSpectrumDb = new double[ampDb.Length];
            Array.Clear(pwrSpectrumDb, 0, pwrSpectrumDb.Length);
            try
            {
                int cmdIdx = 0;
                // With N amplitudes and N phases the buffer is 8 + 8N bytes, e.g. 1616 for N =
                // 201, which is exactly the 8 header bytes plus the N doubles read back below.
                byte[] data = new byte[sizeof(int) + sizeof(int) + (ampDb.Length + phaseDeg.Length) * sizeof(float)];
                int dataLen = 0;

                // ampDb length
                Array ba = BitConverter.GetBytes((int)ampDb.Length);
                Array.Copy(ba, 0, data, cmdIdx, ba.Length); cmdIdx += ba.Length;
                // Window Type;
                ba = BitConverter.GetBytes((int)winType);
                Array.Copy(ba, 0, data, cmdIdx, ba.Length); cmdIdx += ba.Length;
                //amp vector
                for (int a = 0; a < ampDb.Length; a++)
                {
                    ba = BitConverter.GetBytes(ampDb[a]);
                    Array.Copy(ba, 0, data, cmdIdx, ba.Length); cmdIdx += ba.Length;
                }
                for (int p = 0; p < phaseDeg.Length; p++)
                {
                    ba = BitConverter.GetBytes(phaseDeg[p]);
                    Array.Copy(ba, 0, data, cmdIdx, ba.Length); cmdIdx += ba.Length;
                }


                // A negative code from the library is returned to the caller as is.
                retVal = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_DTF_CALCULATION, ref data, ref dataLen);
                if (retVal < 0)
                {
                    if (msgBoxFlag)
                    { 
                        MessageBox.Show(retVal.ToString(), "DTF_Calculation", MessageBoxButtons.OK);
                    }
                    return retVal;
                }
                if (dataLen != data.Length)
                {
                    if (msgBoxFlag)
                        MessageBox.Show("Data length mismatch", "DTF_Calculation", MessageBoxButtons.OK);
                    return retVal;
                }

                // The reply keeps the 8-byte header, and N doubles follow it, so with equal amp
                // and phase lengths cmdIdx ends at data.Length.
                cmdIdx = sizeof(int) + sizeof(int);   // skip des pay length and window type
                for (int i = 0; i < pwrSpectrumDb.Length; i++)
                {
                    pwrSpectrumDb[i] = BitConverter.ToDouble(data, cmdIdx);
                    cmdIdx += sizeof(double);
                }

                if (cmdIdx != data.Length)
                {
                    if (msgBoxFlag)
                        MessageBox.Show("Data length mismatch", "DTF_Calculation", MessageBoxButtons.OK);
                    return retVal;
                }


                // Success is reported only after the whole reply was read; an exception raised
                // before the library call leaves the result at -1.
                retVal = 0;
            }
            catch (Exception e)
            {
                if(msgBoxFlag)
                {
                    MessageBox.Show("Exception: " + e.Message, "DTF_Calculation", MessageBoxButtons.OK);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads the magnitude and phase halves from the file and returns the spectrum from
        /// CmdDtfCalculation, or null if the read fails, the library reports an error or anything
        /// throws.
        /// </summary>
        private double[] DtfCalculation(int windowType, string pathFile)
        {
            int retVal = 0;
            double[] specFFT  = null; 

            float[] amp  = null;
            float[] phase = null;

            try
            {
                // LoadMagAndPhaseS11 returns all magnitudes followed by all phases, so the first
                // half goes to amp and the second to phase; e.g. 6 values give amp from [0..2] and
                // phase from [3..5]. A null result makes the Length access throw, which returns
                // null.
                float[] magAndPhase  = LoadMagAndPhaseS11(pathFile);

                amp = new float[magAndPhase.Length / 2];
                phase = new float[magAndPhase.Length / 2];
                specFFT = new double[magAndPhase.Length / 2];


                Array.Copy( magAndPhase,0, amp,  0, amp.Length);
                Array.Copy( magAndPhase, amp.Length, phase, 0, phase.Length);

                Array.Clear(specFFT, 0, specFFT.Length);
                
                // The out parameter replaces the array allocated above with the one
                // CmdDtfCalculation creates.
                retVal = CmdDtfCalculation(windowType, amp, phase, out specFFT);

                if (retVal < 0)
                {
                    return null;
                }

            }
            catch (Exception)
            {
                return null;
            }

            return specFFT;
        }



        /// <summary>
        /// Same protocol as DTF_Calculation, but every failure is shown in a message box before the
        /// code is returned.
        /// </summary>
        private int CmdDtfCalculation(
            int winType,
            float[] ampDb,
            float[] phaseDeg,
            out double[] pwrSpectrumDb
            )
        {
            int retVal = -1;

            pwrSpectrumDb = new double[ampDb.Length];
            Array.Clear(pwrSpectrumDb, 0, pwrSpectrumDb.Length);
            try
            {
                int cmdIdx = 0;
                byte[] data = new byte[sizeof(int) + sizeof(int) + (ampDb.Length + phaseDeg.Length) * sizeof(float)];
                int dataLen = 0;

                // ampDb length
                Array ba = BitConverter.GetBytes((int)ampDb.Length);
                Array.Copy(ba, 0, data, cmdIdx, ba.Length); cmdIdx += ba.Length;
                // Window Type;
                ba = BitConverter.GetBytes((int)winType);
                Array.Copy(ba, 0, data, cmdIdx, ba.Length); cmdIdx += ba.Length;
                //amp vector
                for (int a = 0; a < ampDb.Length; a++)
                {
                    ba = BitConverter.GetBytes(ampDb[a]);
                    Array.Copy(ba, 0, data, cmdIdx, ba.Length); cmdIdx += ba.Length;
                }
                for (int p = 0; p < phaseDeg.Length; p++)
                {
                    ba = BitConverter.GetBytes(phaseDeg[p]);
                    Array.Copy(ba, 0, data, cmdIdx, ba.Length); cmdIdx += ba.Length;
                }


                retVal = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_DTF_CALCULATION, ref data, ref dataLen);
                if (retVal < 0)
                {
                    MessageBox.Show("CmdDtfCalculation error: " + retVal.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return retVal;
                }
                if (dataLen != data.Length)
                {
                    MessageBox.Show("CmdDtfCalculation data length mismatch", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return retVal;
                }

                cmdIdx = sizeof(int) + sizeof(int);   // skip des pay length and window type
                for (int i = 0; i < pwrSpectrumDb.Length; i++)
                {
                    pwrSpectrumDb[i] = BitConverter.ToDouble(data, cmdIdx);
                    cmdIdx += sizeof(double);
                }

                if (cmdIdx != data.Length)
                {
                    MessageBox.Show("CmdDtfCalculation data length mismatch", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return retVal;
                }
                retVal = 0;
            }
            catch (Exception e)
            {
                MessageBox.Show("CmdHwDtfCalculation exception: " + e.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return retVal;
        }




        /// <summary>
        /// Flattens the file's triples into one array: magnitudes from the second value of each
        /// triple, then phases from the third, so the result has two thirds as many entries as S11.
        /// E.g. 9 values take indices 1, 4, 7 then 2, 5, 8. A null or empty read shows a message
        /// and returns null.
        /// </summary>
        private float[] LoadMagAndPhaseS11(string filePath)
        {
            double[] S11 = null;
            double S11_dielectric = 0.0;

            S11 = LoadFileS11(filePath, ref S11_dielectric);
            float[] magAndPhase = null;

            if (S11 == null)
            {
                MessageBox.Show("Error Loading S11 data from file");
                return null;
            }

            try
            {
                if (S11.Length == 0)
                {
                    MessageBox.Show("Error Loading S11 data from file");
                    return null;
                }

                magAndPhase = new float[2 * S11.Length / 3];
                
                int i = 0;
                for (int n = 0; n < S11.Length; n += 3)
                {
                    magAndPhase[i] = Convert.ToSingle(S11[n + 1]);
                    i++;
                }
                for (int n = 0; n < S11.Length; n += 3)
                {
                    magAndPhase[i] = Convert.ToSingle(S11[n + 2]);
                    i++;

                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception Loading magnitude and phase vectors: " + e.Message);
                return null;
            }

            return magAndPhase;
        }


        /// <summary>
        /// Returns the first value of each triple, the frequency, as a float table with one entry
        /// per sample line. When the file's dielectric differs from the current one the user may
        /// adopt it; it is then clamped and the frequencies and menu refreshed before the table is
        /// returned.
        /// </summary>
        private float[] LoadFrequencyS11(string filePath)
        {
            double[] S11 = null;
            double S11_dielectric = 0.0;

            S11 = LoadFileS11(filePath, ref S11_dielectric);
            float[] freqTable = null;

            if (S11 == null)
            {
                MessageBox.Show("Error Loading S11 data from file");
                return null;
            }

            try
            {
                if (S11.Length == 0)
                {
                    MessageBox.Show("Error Loading S11 data from file");
                    return null;
                }

                freqTable = new float[S11.Length / 3];

                int i = 0;
                for (int n = 0; n < S11.Length; n += 3)
                {
                    freqTable[i] = Convert.ToSingle(S11[n]);
                    i++;
                }

                // A file without a Dielectric line leaves the value at 0.0, and the question is
                // asked whenever that differs from the current dielectric.
                if (S11_dielectric != Dielectric.UiVal)
                {
                    string str = "Load Dielectric " + S11_dielectric.ToString(TO_STR__DIELECTRIC) + ". Set this value?";

                    if (MessageBox.Show(str, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        Dielectric.UiVal = S11_dielectric;
                        CheckDielectric();
                        DTF_AdjustFrequencies();
                        ChkActiveMkFreq();
                        LoadMenuDtfCb(0);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception Loading magnitude and phase vectors: " + e.Message);

                return null;
            }

            return freqTable;
        }


        /// <summary>
        /// Reads an s1p-style text file into a flat array of three numbers per sample line
        /// (frequency, magnitude, phase), and reads the dielectric from a line starting with
        /// '!Dielectric'. Returns null when the file does not exist; on an exception it shows a
        /// message and returns whatever array exists so far, possibly null.
        /// </summary>
        private double[] LoadFileS11(string path, ref double dielectric)
        {           

            double[] S11 = null;

            try
            {


                List<string> list = new List<string>();
                // Read file using StreamReader. Reads file line by line
                if (File.Exists(path))
                {
                    using (StreamReader file = new StreamReader(path))
                    {
                        while (file.Peek() >= 0)
                        {
                            list.Add(file.ReadLine());
                        }
                    }

                    int totSample = 0;
                    foreach (string item in list)
                    {
                        // Only the first character is tested. Empty lines are skipped.
                        if (item.Length == 0)
                            continue;
                        // For '!Dielectric 0.66' the value is taken from character 12 on, past the
                        // name and one separator; text that does not convert gives 0.0.
                        if (item.IndexOf('!', 0, 1) >= 0)
                        {
                            if (item.Length > 10 && item.Substring(1, 10) == "Dielectric")
                            {
                                try
                                {
                                    dielectric = Convert.ToDouble(item.Substring(12));
                                }
                                catch (SystemException)
                                {
                                    dielectric = 0.0;
                                }
                            }
                        }
                        else if (item.IndexOf('#', 0, 1) >= 0)
                        {
                            //comments
                        }
                        else
                        {
                            // Every non-empty line that starts with neither '!' nor '#' counts as a sample
                            // and reserves three slots.
                            totSample++;
                        }
                    }

                    // Three slots per counted line, zeroed below, so a value that fails to parse
                    // stays 0.
                    S11 = new double[3 * totSample];


                    string substring = "";
                    // extract data from file list
                    string strarr = "";
                    double Val = 0.0;

                    int sample = 0;
                    int index = 0;
                    int space = 0;

                    Array.Clear(S11, 0, S11.Length);

                    // Second pass over the same lines, skipping the same ones as the count, so
                    // sample lines fill slots in the order counted.
                    for (int i = 0; i < list.Count; i++)
                    {
                        space = 0;
                        strarr = list[i];

                        if (strarr.Length == 0)
                            continue;
                        if (strarr.IndexOf('!', 0, 1) >= 0)
                            continue; // this is a comment
                        if (strarr.IndexOf('#', 0, 1) >= 0)
                            continue; // this is a comment

                        // Each line is cut at most twice, each time at the earlier of a double
                        // space or a tab; the text before the cut fills the next slot and the rest
                        // is carried on. A single space is not a separator.
                        while (space < 2)
                        {
                            int indSpace0 = strarr.IndexOf("  ");
                            int indSpace1 = strarr.IndexOf("\t");

                            if (indSpace0 != -1 && indSpace1 != -1)
                            {
                                if (indSpace0 < indSpace1)
                                    index = indSpace0;
                                else
                                    index = indSpace1;
                            }
                            else if (indSpace0 == -1 && indSpace1 != -1)
                            {
                                index = indSpace1;
                            }
                            else if (indSpace0 != -1 && indSpace1 == -1)
                            {
                                index = indSpace0;
                            }
                            else
                                index = -1;

                            if (index != -1)
                            {
                                substring = strarr.Substring(0, index);
                                if (Double.TryParse(substring, out Val))
                                {
                                    S11[sample] = Val;
                                }
                                sample++;
                                // Only the first character of the separator is dropped; the
                                // leftover space is accepted by Double.TryParse, which allows
                                // leading and trailing white space, e.g. '1.0  2.0  3.0' yields
                                // '1.0', then ' 2.0', then ' 3.0'.
                                substring = strarr.Substring(index + 1, strarr.Length - index - 1);
                                strarr = substring;
                            }
                            space++;
                        }

                        // Whatever is left after the cuts, normally the third value, fills the
                        // next slot.
                        if (Double.TryParse(strarr, out Val))
                        {
                            S11[sample] = Val;
                        }

                        sample++;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception Loading S11 data from file: " + e.Message);                
                return S11;
            }
            return S11;
        }

        #endregion
        #endregion


        #region -----------------  Save / Print gaphics
        //
        // =======================================================================
        //
        // =======================================================================
        private void CheckSavesDirectory()
        {
            // Creates each default folder that is missing; Directory.CreateDirectory also creates
            // any missing parent folders.
            if (!Directory.Exists(DefaultPrintScreenDir))
                Directory.CreateDirectory(DefaultPrintScreenDir);
            if (!Directory.Exists(DefaultTraceDir))
                Directory.CreateDirectory(DefaultTraceDir);
            if (!Directory.Exists(DefaultReportDir))
                Directory.CreateDirectory(DefaultReportDir);
        }

        /// <summary>
        /// Captures the whole primary screen at its full size as 32-bit ARGB and writes it as PNG
        /// to the file picked in the dialog, 150 ms after the dialog closes. Other monitors are not
        /// included.
        /// </summary>
        private void PrintScreen()
        {
            Bitmap screenshot;
            Graphics graph;
            SaveFileDialog SaveFile = new SaveFileDialog();

            SaveFile.Filter = "png files (*.png)|*.png";
            SaveFile.FileName = "capture";
            if (SaveFile.ShowDialog() == DialogResult.OK)
            {
                Thread.Sleep(150);
                Rectangle bounds = Screen.PrimaryScreen.Bounds;
                screenshot = new Bitmap(bounds.Width,
                    Screen.PrimaryScreen.Bounds.Height,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                graph = Graphics.FromImage(screenshot);
                graph.CopyFromScreen(Screen.PrimaryScreen.Bounds.X,
                    Screen.PrimaryScreen.Bounds.Y, 0, 0,
                    Screen.PrimaryScreen.Bounds.Size,
                    CopyPixelOperation.SourceCopy);

                screenshot.Save(SaveFile.FileName, System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        /// <summary>
        /// Starts the dialog in the last folder used, or in the default folder when that one no
        /// longer exists, then renders the plotter to the chosen file.
        /// </summary>
        private void SaveGraphics()
        {
            SaveFileDialog SaveFile = new SaveFileDialog();

            SaveFile.Filter = "png files (*.png)|*.png";
            SaveFile.FileName = "graphics";

            if (Directory.Exists(PrintScreenDir))
                SaveFile.InitialDirectory = PrintScreenDir;
            else
                SaveFile.InitialDirectory = DefaultPrintScreenDir;
            if (SaveFile.ShowDialog() == DialogResult.OK)
            {
                string fname = SaveFile.FileName;
                Thread.Sleep(150);

                GenerateGraphics(fname);

                string dname = System.IO.Path.GetDirectoryName(fname);
                // Only a folder other than the default is remembered, so the next save opens
                // there.
                if (dname != DefaultPrintScreenDir)
                {
                    PrintScreenDir = dname;
                }
            }
        }

        /// <summary>
        /// Renders the plot at a fixed 1024 x 768 with markers, legend, date and border shown and
        /// print colours applied, then restores the saved size, flags and colours. plotterPrint is
        /// assigned plotter1, so these settings are made on the visible plotter itself, and the
        /// restore is what returns it to its screen layout.
        /// </summary>
        private void GenerateGraphics(string ImgPath)
        {
            int ptop = plotter1.BorderTop;
            int pw = plotter1.Width;
            int ph = plotter1.Height;

            // backup colors
            PloterColorInfo backupColor = BackupColorInfo(plotter1);
         
            // Every setting changed below is saved first so the finally block can put it back; a
            // new print setting needs a matching save and restore.
            bool refmark = plotter1.DisplayRefMarkers;
            bool legnd = plotter1.DisplayTraceLegend;
            bool dattim = plotter1.DisplayDateTime;
            int lbord = plotter1.LabelBorder;

            bool brect = plotter1.DisplayBorderRectangle;

            EVRIVEX_FastPlotterControl plotterPrint = new EVRIVEX_FastPlotterControl();
            plotterPrint = plotter1;
            plotterPrint.BorderTop = DEFAULT_MAX_OUTPUT_POWER_ATTENUATION;
            plotterPrint.Width = 1024;
            plotterPrint.Height = 768;
            plotterPrint.DisplayRefMarkers = true;
            plotterPrint.DisplayTraceLegend = true;
            plotterPrint.DisplayDateTime = true;
            plotterPrint.LabelBorder = 10;
            plotterPrint.DisplayBorderRectangle = true;

            SetPrintColors(plotterPrint);

            plotterPrint.RedrawGrid();
            plotterPrint.Refresh();

            // The bitmap is sized from the plotter after it was set to 1024 x 768.
            Bitmap img = new Bitmap(plotterPrint.Width, plotterPrint.Height);
            plotterPrint.DrawToBitmap(img, plotterPrint.ClientRectangle);
            // Written through a file stream, so the path resolves as every other file of the form.
            // A failed save still restores the plotter before the error goes on to the caller.
            try
            {
                using (FileStream file = File.Create(ImgPath))
                    img.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            finally
            {
                // restore
                plotter1.BorderTop = ptop;
                plotter1.Width = pw;
                plotter1.Height = ph;
                plotter1.DisplayRefMarkers = refmark;
                plotter1.DisplayTraceLegend = legnd;
                plotter1.DisplayDateTime = dattim;
                plotter1.LabelBorder = lbord;
                plotter1.DisplayBorderRectangle = brect;
                RestorePlotterColor(plotter1, backupColor);

                // Redrawing after the restore makes the screen show the normal layout again
                // instead of the print rendering.
                plotter1.RedrawGrid();
                plotter1.Refresh();

                // end restore
            }
        }


        /// <summary>
        /// Runs GenerateGraphics on the thread that owns the plotter: from another thread the call
        /// is re-sent through Invoke with the same path and waits for it. Any exception raised
        /// through Invoke, including a failed save, ends in the empty catch, so the caller gets no
        /// error.
        /// </summary>
        private void GenerateGraphicsCb(string ImgPath)
        {


            if (plotter1.InvokeRequired)
            {
                SetParamValueDelegate d = new SetParamValueDelegate(GenerateGraphicsCb);

                try
                {
                    this.Invoke(d, new object[] { ImgPath});
                }
                catch
                { 
                }
            }
            else
            {
                GenerateGraphics(ImgPath);
            }

        }

        #endregion

    }
}
