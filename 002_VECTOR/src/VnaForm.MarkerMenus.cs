/*
 * Handles part of the analyzer form: S21 calibration state, the trace layout around a calibration,
 * trace label text, and the three-page marker soft-key menus. Calibration progress is kept as bit
 * value 8 in CalPerformedStatus: ThroughCalS21 sets it, ResetCalS21 clears it, and the Done
 * methods act only while it is set. SavePreCalibrationTraceStatus and
 * RestorePreCalibrationTraceStatus form a pair linked by SaveOldFormat, so a restore only happens
 * after a save. Each marker menu page builds a Menu whose button delegates point back to a handler
 * here. That handler then reloads the page so labels reflect the new marker state in the markers
 * array, indexed by TraceSelected - 1 and a zero-based marker index.
 */
namespace VECTOR
{
    public partial class VnaForm : System.Windows.Forms.Form, IRemoteCmd
    {
        /// <summary>
        /// Stores the S11 calibration enable flag and mirrors it into the plotter, then redraws the
        /// grid so the change shows at once.
        /// </summary>
        private void EnableCalibrationS11(bool CalibEnabled)
        {
            CalibrationS11Enabled = CalibEnabled;
            plotter1.CalibrationS11Enabled = CalibrationS11Enabled;
            plotter1.RedrawGrid();
        }
        /// <summary>
        /// Begins the S21 through calibration without touching the UI. It makes S21 the active
        /// trace for calibration, sets bit value 8 in CalPerformedStatus, and raises
        /// StartCalFlagS21 so the new parameters are picked up.
        /// </summary>
        private void ThroughCalS21()
        {
            ActivateTraceForCalib(TraceMeas.S21, true);
            UpdateStartCalParamS21(1, 2, 4);
            StartCalFlagS21 = true;
            // DoneCalS21 and DoneCalFactoryS21 test this bit; without it, finishing the
            // calibration does nothing.
            CalPerformedStatus |= 8;
            WriteDebug("StartThroughCal3Term");
        }
        /// <summary>
        /// Runs the through calibration, then shows the calibration label and redraws, since
        /// ThroughCalS21 alone changes no visible state.
        /// </summary>
        private void StartThroughCalS21()
        {
            ThroughCalS21();
            lblCalibration.Visible = true;
            plotter1.RedrawGrid();
        }
        /// <summary>
        /// Clears only the S21 bit (value 8) and leaves other bits of CalPerformedStatus as they
        /// are. ForceSendSweepTable is raised so the sweep table is sent again once the calibration
        /// is dropped.
        /// </summary>
        private void ResetCalS21()
        {
            WriteDebug("ResetCal3Term");
            CalPerformedStatus &= ~8;
            plotter1.CalStatusS21 = CalibrationStatus.Uncal;
            ForceSendSweepTable = true;
            plotter1.RedrawGrid();
        }
        /// <summary>
        /// Resets the S21 status and also discards the stored user calibration data. ResetCalS21 on
        /// its own keeps that data.
        /// </summary>
        private void InvalidateCalS21()
        {
            ResetCalS21();
            UserCalS21.Discard();
        }
        /// <summary>
        /// Completes an S21 calibration only if ThroughCalS21 started one (bit value 8 set). It
        /// marks the plotter as calibrated and restores the trace layout saved before calibration.
        /// It then hands the current start, stop and point count to UserCalS21.Done, so the
        /// calibration is tied to those sweep settings.
        /// </summary>
        private void DoneCalS21()
        {
            if ((CalPerformedStatus & 8) == 8)
            {
                UpdateStartCalParamS21(3, 2, 0);
                StartCalFlagS21 = true;
                WriteDebug("DoneCal3Term");
                plotter1.CalStatusS21 = CalibrationStatus.Cal;
                RestorePreCalibrationTraceStatus();
                UserCalS21.Done(StartFrequency.UiVal, StopFrequency.UiVal, SweepPointN.UiVal);
            }
        }
        /// <summary>
        /// Same steps as DoneCalS21, but it passes a different first parameter to
        /// UpdateStartCalParamS21 and leaves the plotter status Uncal instead of Cal.
        /// </summary>
        private void DoneCalFactoryS21()
        {
            if ((CalPerformedStatus & 8) == 8)
            {
                UpdateStartCalParamS21(2, 2, 0);
                StartCalFlagS21 = true;
                WriteDebug("DoneCalFactoryS21");
                plotter1.CalStatusS21 = CalibrationStatus.Uncal;
                RestorePreCalibrationTraceStatus();
                UserCalS21.Done(StartFrequency.UiVal, StopFrequency.UiVal, SweepPointN.UiVal);
            }
        }
        private void EnableCalibrationS21(bool CalibEnabled)
        {
            CalibrationS21Enabled = CalibEnabled;
            plotter1.CalibrationS21Enabled = CalibrationS21Enabled;
            plotter1.RedrawGrid();
        }
        /// <summary>
        /// Snapshots the four per-trace arrays (state, measurement, format, display mode, advanced
        /// option) into fresh four-element copies, so later edits to the live arrays do not change
        /// the snapshot. Setting SaveOldFormat arms RestorePreCalibrationTraceStatus.
        /// </summary>
        private void SavePreCalibrationTraceStatus()
        {
            OldTraceStateVector = new TraceState[4];
            OldTraceMeasVector = new TraceMeas[4];
            OldTraceFormatVector = new TraceFormat[4];
            OldTraceDisplayModeVector = new TraceDisplayMode[4];
            OldTraceAdvOptionVector = new TraceAdvOption[4];
            System.Array.Copy(TraceStateVector, OldTraceStateVector, OldTraceStateVector.Length);
            // The length is taken from OldTraceStateVector; every Old array has four elements, so
            // the count is the same.
            System.Array.Copy(TraceMeasVector, OldTraceMeasVector, OldTraceStateVector.Length);
            System.Array.Copy(TraceFormatVector, OldTraceFormatVector, OldTraceFormatVector.Length);
            System.Array.Copy(TraceDisplayModeVector, OldTraceDisplayModeVector, OldTraceDisplayModeVector.Length);
            System.Array.Copy(TraceAdvOptionVector, OldTraceAdvOptionVector, OldTraceAdvOptionVector.Length);
            InitPlotCb(true);
            SaveOldFormat = true;
        }
        /// <summary>
        /// Does nothing unless a snapshot is armed. It copies the saved arrays back and reapplies
        /// the grid type, the plot and the trace button text. It then clears SaveOldFormat, so a
        /// second call has no effect until the next save.
        /// </summary>
        private void RestorePreCalibrationTraceStatus()
        {
            if (SaveOldFormat)
            {
                System.Array.Copy(OldTraceStateVector, TraceStateVector, TraceStateVector.Length);
                System.Array.Copy(OldTraceMeasVector, TraceMeasVector, TraceStateVector.Length);
                System.Array.Copy(OldTraceFormatVector, TraceFormatVector, TraceFormatVector.Length);
                System.Array.Copy(OldTraceDisplayModeVector, TraceDisplayModeVector, TraceDisplayModeVector.Length);
                System.Array.Copy(OldTraceAdvOptionVector, TraceAdvOptionVector, TraceAdvOptionVector.Length);
                SetMeasFlag = true;
                SetPlotGridType();
                InitPlotCb(true);
                UpdateTraceButtonTextCb(0);
                SaveOldFormat = false;
            }
        }
        private void ReloadCal3Term()
        {
            WriteDebug("ReloadCal3Term");
        }
        /// <summary>
        /// Sets label visibility from any thread. Off the UI thread it re-invokes itself through
        /// Invoke with the same arguments, and that second call takes the direct branch. Any
        /// exception from Invoke is swallowed, so the update is silently skipped.
        /// </summary>
        private void SetLblVisibleCb(System.Windows.Forms.Label lbl, bool val)
        {
            if (lbl.InvokeRequired)
            {
                SetLblVisibleDel method = SetLblVisibleCb;
                try
                {
                    Invoke(method, lbl, val);
                }
                catch
                {
                }
            }
            else
                lbl.Visible = val;
        }
        /// <summary>
        /// Cross-thread counterpart of SetLblVisibleCb for label text, with the same re-invoke
        /// pattern and the same silent skip when Invoke throws.
        /// </summary>
        private void SetLblText(System.Windows.Forms.Label lbl, string txt)
        {
            if (lbl.InvokeRequired)
            {
                SetLblTextDel method = SetLblText;
                try
                {
                    Invoke(method, lbl, txt);
                }
                catch
                {
                }
            }
            else
                lbl.Text = txt;
        }
        /// <summary>
        /// Callback handed to the ALC calibration dialog. It stores a new AlcCalibrationPoint built
        /// from the one passed in and always returns 0.
        /// </summary>
        private int SetAlcCalibrationPoint(AlcCalibrationPoint CalPoint)
        {
            UIAlcCalibrationPoint = new AlcCalibrationPoint(CalPoint);
            return 0;
        }
        /// <summary>
        /// Shows the ALC calibration dialog modally, passing SetAlcCalibrationPoint as its
        /// callback. Once it closes, ForceSendSweepTable is set so the sweep table is resent to the
        /// device.
        /// </summary>
        private void OpenAlcCalibration()
        {
            AlcCalibration alcCalibration = new AlcCalibration(SetAlcCalibrationPoint, DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            alcCalibration.ShowDialog();
            ForceSendSweepTable = true;
        }
        /// <summary>
        /// Maps a trace format to the integer used as the first index into PointPerDivPreset and
        /// RefLevel. Unassigned, and any format not listed, gives 0; for example Phase gives 3 and
        /// SWR gives 7.
        /// </summary>
        private int GetTraceMeasId(TraceFormat f)
        {
            int result = 0;
            switch (f)
            {
            case TraceFormat.Unassigned:
                result = 0;
                break;
            case TraceFormat.LogMag:
                result = 1;
                break;
            case TraceFormat.Smith:
                result = 2;
                break;
            case TraceFormat.Phase:
                result = 3;
                break;
            case TraceFormat.Delay:
                result = 4;
                break;
            case TraceFormat.Polar:
                result = 5;
                break;
            case TraceFormat.LinMag:
                result = 6;
                break;
            case TraceFormat.SWR:
                result = 7;
                break;
            case TraceFormat.Real:
                result = 8;
                break;
            case TraceFormat.Imm:
                result = 9;
                break;
            }
            return result;
        }
        private void HideTrace(int num)
        {
            // Even indices (traces 1 and 3) go on the left axis and odd indices on the right.
            if (num % 2 == 0)
                plotter1.CurveSelectedLeftIdx = num;
            else
                plotter1.CurveSelectedRightIdx = num;
            // InitPlot is called directly here, while ShowTrace uses InitPlotCb.
            InitPlot(false);
        }
        /// <summary>
        /// Picks the plot side the same way HideTrace does, rebuilds the plot, and sets the marker
        /// X label to MHz. The Y label and marker format come from the trace format. LinMag, Real
        /// and Imm show "Ω" only when the measurement is Z and otherwise have no unit; for example
        /// a Z trace in Real format gets "Ω" with the REAL format type.
        /// </summary>
        private void ShowTrace(int traceIndex)
        {
            if (traceIndex % 2 == 0)
                plotter1.CurveSelectedLeftIdx = traceIndex;
            else
                plotter1.CurveSelectedRightIdx = traceIndex;
            InitPlotCb(false);
            AssignTraceMkXlabel(traceIndex, "MHz");
            if (TraceFormatVector[traceIndex] == TraceFormat.LogMag)
                AssignTraceMkYlabel(traceIndex, "dB", Marker.FormatTypeEnum.LOG_MAG);
            if (TraceFormatVector[traceIndex] == TraceFormat.Phase)
                AssignTraceMkYlabel(traceIndex, "°", Marker.FormatTypeEnum.PHASE);
            if (TraceFormatVector[traceIndex] == TraceFormat.SWR)
                AssignTraceMkYlabel(traceIndex, "SWR", Marker.FormatTypeEnum.SWR);
            if (TraceFormatVector[traceIndex] == TraceFormat.Smith)
                AssignTraceMkYlabel(traceIndex, "", Marker.FormatTypeEnum.SMITH);
            if (TraceFormatVector[traceIndex] == TraceFormat.Delay)
                AssignTraceMkYlabel(traceIndex, "ns", Marker.FormatTypeEnum.GROUP_DELAY);
            if (TraceFormatVector[traceIndex] == TraceFormat.LinMag)
            {
                string unitStr2 = (TraceMeasVector[traceIndex] == TraceMeas.Z) ? "Ω" : "";
                AssignTraceMkYlabel(traceIndex, unitStr2, Marker.FormatTypeEnum.LIN_MAG);
            }
            if (TraceFormatVector[traceIndex] == TraceFormat.Real)
            {
                string unitStr2 = (TraceMeasVector[traceIndex] == TraceMeas.Z) ? "Ω" : "";
                AssignTraceMkYlabel(traceIndex, unitStr2, Marker.FormatTypeEnum.REAL);
            }
            if (TraceFormatVector[traceIndex] == TraceFormat.Imm)
            {
                string unitStr2 = (TraceMeasVector[traceIndex] == TraceMeas.Z) ? "Ω" : "";
                AssignTraceMkYlabel(traceIndex, unitStr2, Marker.FormatTypeEnum.IMAGINARY);
            }
        }
        /// <summary>
        /// Refreshes the four trace buttons and the four plot legends. The button text comes from
        /// GetTraceDescription and the legend text from GetPlotTraceDescription.
        /// </summary>
        private void UpdateTraceButtonText()
        {
            btnTrace1.Text = GetTraceDescription(0);
            btnTrace2.Text = GetTraceDescription(1);
            btnTrace3.Text = GetTraceDescription(2);
            btnTrace4.Text = GetTraceDescription(3);
            plotter1.TraceDescriptionVector[0] = GetPlotTraceDescription(0);
            plotter1.TraceDescriptionVector[1] = GetPlotTraceDescription(1);
            plotter1.TraceDescriptionVector[2] = GetPlotTraceDescription(2);
            plotter1.TraceDescriptionVector[3] = GetPlotTraceDescription(3);
        }
        /// <summary>
        /// Button text for a trace: "---" if the trace is off or its measurement or format is
        /// unassigned. Otherwise it is the measurement name, a line break, then the format name. In
        /// ServiceMode an advanced-option tag is inserted after the measurement, so S21 with option
        /// Meas gives "S21(M)\n\rLogMag".
        /// </summary>
        private string GetTraceDescription(int traceIndex)
        {
            string descr = "";
            if (TraceStateVector[traceIndex] == TraceState.OFF || TraceMeasVector[traceIndex] == TraceMeas.Unassigned || TraceFormatVector[traceIndex] == TraceFormat.Unassigned)
            {
                return descr = "---";
            }

            descr = TraceMeasVector[traceIndex].ToString();
            if (ServiceMode)
            {
                switch (TraceAdvOptionVector[traceIndex])
                {
                    case TraceAdvOption.None:
                        descr += "(M/R)";
                        break;
                    case TraceAdvOption.Meas:
                        descr += "(M)";
                        break;
                    case TraceAdvOption.Ref:
                        descr += "(R)";
                        break;
                }
            }

            descr = descr + "\n\r" + TraceFormatVector[traceIndex];
            return descr;
        }

        /// <summary>
        /// Report text such as "Trace 2: S21 - LogMag" for index 1. For an off or unassigned trace
        /// the whole string becomes "---", with no "Trace n: " prefix.
        /// </summary>
        private string GetTraceDescriptionForReport(int traceIndex)
        {
            string descr;
            descr = string.Format("Trace {0}: ", (traceIndex + 1).ToString());
            if (TraceStateVector[traceIndex] == TraceState.OFF || TraceMeasVector[traceIndex] == TraceMeas.Unassigned || TraceFormatVector[traceIndex] == TraceFormat.Unassigned)
            {
                return descr = "---";
            }

            descr += TraceMeasVector[traceIndex].ToString();
            descr = descr + " - " + TraceFormatVector[traceIndex];
            return descr;
        }
        /// <summary>
        /// Plot legend made of measurement, format, scale per division and reference level. The
        /// scale is PointPerDivPreset[id][selected index] and the reference is RefLevel[id, trace],
        /// with id from GetTraceMeasId. An off or unassigned trace returns an empty string.
        /// Example: S21 LogMag with a preset of 10 and reference 0 gives "S21 LogMag 10dB/div 0dB".
        /// </summary>
        private string GetPlotTraceDescription(int traceIndex)
        {
            string descr = "";
            // The id is computed before the off check, but it is only used once the trace is known
            // to be active.
            int traceMeasId = GetTraceMeasId(TraceFormatVector[traceIndex]);
            if (TraceStateVector[traceIndex] == TraceState.OFF || TraceMeasVector[traceIndex] == TraceMeas.Unassigned || TraceFormatVector[traceIndex] == TraceFormat.Unassigned)
            {
                return descr = "";
            }

            descr = TraceMeasVector[traceIndex].ToString();
            descr = descr + " " + TraceFormatVector[traceIndex];
            // The "##0.#" format drops a zero decimal and keeps one digit otherwise: 10 prints as
            // "10" and 2.5 as "2.5".
            descr = descr + " " + PointPerDivPreset[traceMeasId][PointPerDivIdx[traceMeasId, traceIndex].UiVal].ToString("##0.#");
            if (TraceFormatVector[traceIndex] == TraceFormat.LogMag)
                descr += "dB/div";
            if (TraceFormatVector[traceIndex] == TraceFormat.Phase)
                descr += "°/div";
            if (TraceFormatVector[traceIndex] == TraceFormat.Delay)
                descr += "ns/div";
            // The non-short-circuit | only joins three comparisons here. LinMag, Real and Imm
            // share units: "Ω/div" for Z and a bare "/div" otherwise.
            if ((TraceFormatVector[traceIndex] == TraceFormat.LinMag) | (TraceFormatVector[traceIndex] == TraceFormat.Real) | (TraceFormatVector[traceIndex] == TraceFormat.Imm))
            {
                if (TraceMeasVector[traceIndex] == TraceMeas.Z)
                    descr += "Ω/div";
                else
                    descr += "/div";
            }
            // SWR gets no per-division unit above but gets "SWR" after the reference value. Smith
            // gets no unit in either place.
            descr = descr + " " + RefLevel[traceMeasId, traceIndex].UiVal.ToString("##0.#");
            if (TraceFormatVector[traceIndex] == TraceFormat.LogMag)
                descr += "dB";
            if (TraceFormatVector[traceIndex] == TraceFormat.Phase)
                descr += "°";
            if (TraceFormatVector[traceIndex] == TraceFormat.SWR)
                descr += "SWR";
            if (TraceFormatVector[traceIndex] == TraceFormat.Delay)
                descr += "ns";
            if ((TraceFormatVector[traceIndex] == TraceFormat.LinMag) | (TraceFormatVector[traceIndex] == TraceFormat.Real) | (TraceFormatVector[traceIndex] == TraceFormat.Imm))
            {
                if (TraceMeasVector[traceIndex] == TraceMeas.Z)
                    descr += "Ω";
            }

            return descr;
        }
        /// <summary>
        /// Returns the measurement name of a trace. Unassigned and any value outside the listed
        /// cases both fall to "---".
        /// </summary>
        private string GetCurrentMeasure(int selectedTrace)
        {
            var n=""; 
            switch (TraceMeasVector[selectedTrace])
            {
            case TraceMeas.Unassigned:
            default:
                n = "---";
                break;
            case TraceMeas.S11:
                n = "S11";
                break;
            case TraceMeas.S12:
                n = "S12";
                break;
            case TraceMeas.S21:
                n = "S21";
                break;
            case TraceMeas.S22:
                n = "S22";
                break;
            case TraceMeas.Z:
                n = "Z";
                break;
            }
            return n;
        }
        private string GetCurrentFormat(int selectedTrace)
        {
            string str = "";
            str = GetFormatName(TraceFormatVector[selectedTrace]);
            return str;
        }
        /// <summary>
        /// Menu caption that offers the opposite of the trace's current state: "Hide" when ON and
        /// "Show" otherwise.
        /// </summary>
        private string HideShow_TraceMenuItem(int traceIndex)
        {
            string n = "";
            if (TraceStateVector[traceIndex] == TraceState.ON)
                n = "Hide";
            else
                n = "Show";
            return n;
        }
        /// <summary>
        /// Human-readable display mode. A value outside the four listed cases gives an empty
        /// string.
        /// </summary>
        private string GetDisplayModeDescr(int traceIdx)
        {
            string str = "";
            switch (TraceDisplayModeVector[traceIdx])
            {
            case TraceDisplayMode.Data:
                str = "Data";
                break;
            case TraceDisplayMode.DataAndReference:
                str = "Data & Ref.";
                break;
            case TraceDisplayMode.DataMinusReference:
                str = "Data - Ref.";
                break;
            case TraceDisplayMode.Reference:
                str = "Reference";
                break;
            }
            return str;
        }
        /// <summary>
        /// Freezes the current data of a trace as its reference. It builds a new array of new
        /// BasicCplx values copied field by field, so later sweeps that change YdataList do not
        /// alter the reference.
        /// </summary>
        private void SaveDataToReferenceTrace(int TraceIdx)
        {
            plotter1.YrefList[TraceIdx] = new BasicCplx[plotter1.YdataList[TraceIdx].Length];
            for (var i = 0; i < plotter1.YdataList[TraceIdx].Length; i++)
            {
                plotter1.YrefList[TraceIdx][i] = new BasicCplx(0.0, 0.0);
                plotter1.YrefList[TraceIdx][i].Real = plotter1.YdataList[TraceIdx][i].Real;
                plotter1.YrefList[TraceIdx][i].Imag = plotter1.YdataList[TraceIdx][i].Imag;
            }
        }

        /// <summary>
        /// Drops the reference trace by setting its slot to null.
        /// </summary>
        private void ResetReferenceTrace(int TraceIdx)
        {
            plotter1.YrefList[TraceIdx] = null;
        }

        /// <summary>
        /// First marker page (markers 1 to 4 of the selected trace). TraceSelected is one-based, so
        /// TraceSelected - 1 indexes the markers array. The six soft keys all go to
        /// MenuMarkerNormal_Button_1, and the knob, enter and arrow slots change the selected
        /// marker frequency.
        /// </summary>
        private void LoadMenuNormalMarker_1()
        {
            labelMM.Text = "MARKER";
            DimmedButton(0);
            CurrentMenu = new Menu("Marker 1", GetMarkerState(TraceSelected - 1, 0), "Marker 2", GetMarkerState(TraceSelected - 1, 1), "Marker 3", GetMarkerState(TraceSelected - 1, 2), "Marker 4", GetMarkerState((TraceSelected - 1), 3), "Edit", "", "- Marker -", "1/3", MenuMarkerNormal_Button_1, MenuMarkerNormal_Button_1, MenuMarkerNormal_Button_1, MenuMarkerNormal_Button_1, MenuMarkerNormal_Button_1, MenuMarkerNormal_Button_1, SetMkFreqIncr, ManageAssistant, SetMkFreq, Fnull, Fnull, MkFreqUp, MkFreqDown, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MARKER_NORMAL_1;
            LoadMenu(CurrentMenu);
            // If any marker on the trace is on, SelectedMarker is set one-based from the
            // zero-based value of GetSelectedMarker and its frequency is shown. Otherwise the edit
            // box is cleared.
            var isAnyEnabled = AtLeastOneMarkerEnabled(TraceSelected - 1);
            if (isAnyEnabled == true)
            {
                SelectedMarker = GetSelectedMarker(TraceSelected - 1) + 1;
                DisplaySelMarkerFreq();

            }
            else
            {
                txtParamEdit.Text = "";
            }
            ClearButtonUnderline();
        // Focus goes to the label first and ActiveControl then moves it to the edit box, so typed
        // input lands in txtParamEdit.
        lblParamName.Focus();
            ActiveControl = txtParamEdit;
    }
    /// <summary>
    /// Page 1 handler. Buttons 1 to 4 select markers 1 to 4, but only while the selected trace is
    /// not OFF. Button 5 opens the single-marker menu for the current marker, and button 6 moves to
    /// page 2. Always returns 0.
    /// </summary>
    private int MenuMarkerNormal_Button_1(int btn)
    {

        SelectedButton = btn;

        switch(btn)
        {
            case 1:
            case 2:
            case 3:
            case 4:
                if(TraceStateVector[TraceSelected - 1] != TraceState.OFF)
                {
                    SelectedMarker = btn;
                    // UpdateMarkersState is given zero-based trace and marker indices. Reloading
                    // the page afterwards refreshes every marker button's state text.
                    UpdateMarkersState(TraceSelected - 1, SelectedMarker - 1);
                    LoadMenuNormalMarker_1();
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    DisplaySelMarkerFreq();
                    ActiveControl = txtParamEdit;
                }
                break;

            case 5:
                LoadMenuSingleMarker(SelectedMarker);
                DisplaySelMarkerFreq();
                break;

            case 6:
                LoadMenuNormalMarker_2();
                break;

            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Shows enabled and selected flags for all eight markers of the selected trace in a message
    /// box.
    /// </summary>
    private void debugFunction()
    {
        var text = "";
        for(var i = 0; i < 8; i++)
        {
            text += i + ": ";
            text += "enabled:" + markers[TraceSelected - 1, i].Enabled.ToString();
            text += " selected:" + markers[TraceSelected - 1, i].Selected.ToString();
            text += "\n\r";
        }
        System.Windows.Forms.MessageBox.Show(text);
    }
    /// <summary>
    /// Second marker page, like page 1 but for markers 5 to 8 (zero-based 4 to 7), with
    /// MenuMarkerNormal_Button_2 as the handler.
    /// </summary>
    private void LoadMenuNormalMarker_2()
    {
        labelMM.Text = "MARKER";
        DimmedButton(0);
        CurrentMenu = new Menu("Marker 5", GetMarkerState(TraceSelected - 1, 4), "Marker 6", GetMarkerState(TraceSelected - 1, 5), "Marker 7", GetMarkerState(TraceSelected - 1, 6), "Marker 8", GetMarkerState((TraceSelected - 1), 7), "Edit", "", "- Marker -", "2/3", MenuMarkerNormal_Button_2, MenuMarkerNormal_Button_2, MenuMarkerNormal_Button_2, MenuMarkerNormal_Button_2, MenuMarkerNormal_Button_2, MenuMarkerNormal_Button_2, SetMkFreqIncr, ManageAssistant, SetMkFreq, Fnull, Fnull, MkFreqUp, MkFreqDown, Fnull, Fnull, Fnull);
        SelectedMenu = MenuList.MARKER_NORMAL_2;
        LoadMenu(CurrentMenu);
        var isAnyEnabled = AtLeastOneMarkerEnabled(TraceSelected - 1);
        if (isAnyEnabled)
        {
            SelectedMarker = GetSelectedMarker(TraceSelected - 1) + 1;
            DisplaySelMarkerFreq();
        }
        else
        {
            txtParamEdit.Text = "";
        }
        
        ClearButtonUnderline();
        lblParamName.Focus();
        ActiveControl = txtParamEdit;
    }
    /// <summary>
    /// Page 2 handler. Buttons 1 to 4 map to markers btn + 4, so button 1 selects marker 5. Button
    /// 6 moves to page 3.
    /// </summary>
    private int MenuMarkerNormal_Button_2(int btn)
    {
      
        SelectedButton = btn;

        switch(btn)
        {
            case 1:
            case 2:
            case 3:
            case 4:
                if(TraceStateVector[TraceSelected - 1] != TraceState.OFF)
                {
                    SelectedMarker = btn + 4;
                    UpdateMarkersState(TraceSelected - 1, SelectedMarker - 1);
                    LoadMenuNormalMarker_2();
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    DisplaySelMarkerFreq();
                    ActiveControl = txtParamEdit;
                }
                break;

            case 5:
                LoadMenuSingleMarker(SelectedMarker);
                DisplaySelMarkerFreq();
                break;

            case 6:
                LoadMenuNormalMarker_3();
                break;

            default:
                break;
        }
        return 0;
    }
    /// <summary>
    /// Third marker page with layout, coupling, all-off and, when ServiceMode or EnableBwFunc is
    /// set, the marker bandwidth toggle. Without either flag that button shows a blank label.
    /// Unlike pages 1 and 2, it does not move ActiveControl to the edit box.
    /// </summary>
    private void LoadMenuNormalMarker_3()
    {
        labelMM.Text = "MARKER";
        DimmedButton(0);
        CurrentMenu = new Menu("Marker Layout", "", "Markers Coupled", GetCoupledMksState(), "All Off", "", ServiceMode || EnableBwFunc ? "Mk Bandwidth" : " ", ServiceMode || EnableBwFunc ? Mk_bandwidthActive ? "On" : "Off" : " ", "", "", "- Marker -", "3/3", MenuMarkerMain_Button, MenuMarkerMain_Button, MenuMarkerMain_Button, MenuMarkerMain_Button, MenuMarkerMain_Button, MenuMarkerMain_Button, Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
        SelectedMenu = MenuList.MARKER_MAIN;
        LoadMenu(CurrentMenu);
        ClearButtonUnderline();
            var isAnyEnabled = AtLeastOneMarkerEnabled(TraceSelected - 1);
            if (isAnyEnabled)
            {
                SelectedMarker = GetSelectedMarker(TraceSelected - 1) + 1;
                DisplaySelMarkerFreq();
            }
            else
            {
                txtParamEdit.Text = "";
            }
           
        lblParamName.Focus();
    }
    /// <summary>
    /// Page 3 handler. Buttons 1 to 3 clear the enter, knob and arrow delegates so input does
    /// nothing until a mode sets them. Button 6 wraps back to page 1, and button 5 does nothing.
    /// </summary>
    private int MenuMarkerMain_Button(int btn)
    {
        int idxF, i, idxSel;

        SelectedButton = btn;
        switch(btn)
        {
            case 1:
                LoadMenuMkLayout1(0);
                CurrentMenu.EnterFunction = Fnull;
                CurrentMenu.KnobFunction = Fnull;
                CurrentMenu.UpArrFunction = Fnull;
                CurrentMenu.DownArrFunction = Fnull;
                SetButtonUnderline(SelectedButton);
                break;

            case 2:
                ActiveControl = txtParamEdit;
                // Coupling flips between 0 and 1. Any value other than 0 becomes 0 here, and
                // GetCoupledMksState shows any value other than 1 as "OFF".
                if(CoupledMarkers.UiVal == 0)
                    CoupledMarkers.UiVal = 1;
                else
                    CoupledMarkers.UiVal = 0;
                lblParamName.Text = "Markers coupled";
                txtParamEdit.Text = GetCoupledMksState();
                btn2.Text2 = GetCoupledMksState();
                CurrentMenu.EnterFunction = Fnull;
                CurrentMenu.KnobFunction = Fnull;
                CurrentMenu.UpArrFunction = Fnull;
                CurrentMenu.DownArrFunction = Fnull;
                SetButtonUnderline(SelectedButton);
                break;

            case 3:
                AllMkOff(TraceSelected - 1);
                lblParamName.Text = "";
                txtParamEdit.Text = "";
                CurrentMenu.EnterFunction = Fnull;
                CurrentMenu.KnobFunction = Fnull;
                CurrentMenu.UpArrFunction = Fnull;
                CurrentMenu.DownArrFunction = Fnull;
                SetButtonUnderline(SelectedButton);
                break;

            case 4:
                // The bandwidth button works only with ServiceMode or EnableBwFunc, and only when
                // some trace is S21 in LogMag. Otherwise a warning is shown and the state is left
                // unchanged.
                if((ServiceMode == true) | (EnableBwFunc == true))
                {
                    idxF = FindS21logMag();
                    if(idxF >= 0) //trace found
                    {
                        Mk_bandwidthActive = !Mk_bandwidthActive;
                        // The page is reloaded right after the toggle so the button text shows the
                        // new On/Off state.
                        LoadMenuNormalMarker_3();
                        // When switched on, every trace that is ON gets markers 1 to 4 enabled,
                        // with marker 4 selected. The S21 LogMag trace then becomes the selected
                        // trace and its curve is put on the matching plot side.
                        if(Mk_bandwidthActive == true)
                        {
                            for(i = 0; i < 4; i++)
                            {
                                if(TraceStateVector[i] == TraceState.ON)
                                {
                                    if(i == idxF)
                                    {
                                        markers[idxF, 0].Enabled = true;
                                        markers[idxF, 0].Selected = false;
                                        markers[idxF, 1].Enabled = true;
                                        markers[idxF, 1].Selected = false;
                                        markers[idxF, 2].Enabled = true;
                                        markers[idxF, 2].Selected = false;
                                        markers[idxF, 3].Enabled = true;
                                        markers[idxF, 3].Selected = true;
                                    }
                                    else
                                    {
                                        markers[i, 0].Enabled = true;
                                        markers[i, 0].Selected = false;
                                        markers[i, 1].Enabled = true;
                                        markers[i, 1].Selected = false;
                                        markers[i, 2].Enabled = true;
                                        markers[i, 2].Selected = false;
                                        markers[i, 3].Enabled = true;
                                        markers[i, 3].Selected = true;
                                    }

                                }
                            }
                            TraceSelected = idxF + 1;
                            SetTraceBtns();
                            idxSel = TraceSelected - 1;
                            if((idxSel % 2) == 0)
                                plotter1.CurveSelectedLeftIdx = idxSel;
                            else
                                plotter1.CurveSelectedRightIdx = idxSel;
                            plotter1.RedrawGrid();
                        }
                        lblParamName.Text = "MK BW Level";
                        txtParamEdit.Text = MKbandwidth.UiVal.ToString(AMPL_CPLX_IM_FORMAT) + "dB";
                        ActiveControl = txtParamEdit;
                        // After this, enter applies the bandwidth level through SetMkBw and the
                        // knob and arrows use the marker frequency routines. These delegates are
                        // set whether the toggle turned the function on or off.
                        CurrentMenu.EnterFunction = SetMkBw;
                        CurrentMenu.KnobFunction = SetMkFreqIncr;
                        CurrentMenu.UpArrFunction = MkFreqUp;
                        CurrentMenu.DownArrFunction = MkFreqDown;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Please set a Trace on S21 (logMag) for Bandwidth functions", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                    SetButtonUnderline(SelectedButton);

                }
                break;

            case 5:
                break;


            case 6:
                LoadMenuNormalMarker_1();
                break;

            default:
                break;
        }
        return 0;
    }
    /// <summary>
    /// Returns the index of the first of the four traces that measures S21 in LogMag format, or -1
    /// if none does. The trace state is not checked.
    /// </summary>
    private int FindS21logMag()
    {
        int i;
        int idx = -1;

        for(i = 0; i < 4; i++)
        {
            if((TraceMeasVector[i] == TraceMeas.S21) & (TraceFormatVector[i] == TraceFormat.LogMag))
            {
                idx = i;
                break;
            }
        }
        return idx;
    }
    private string GetCoupledMksState()
    {
        if(CoupledMarkers.UiVal != 1)
        {
            return "OFF";
        }
        else
        {
            return STR_MARKER_ON;
        }
    }
    /// <summary>
    /// Builds "Marker" plus the number with no space; 3 gives "Marker3".
    /// </summary>
    private string GetMKName(int SelectedParameter)
    {
        string n;
        n = "Marker" + SelectedParameter;
        return n;
    }
    /// <summary>
    /// Label for the delta button: empty for marker index 0 (marker 1), "Delta" for any other
    /// marker.
    /// </summary>
    private string GetDeltaEn(int SelectedParameter)
    {
        string n = "";

        if(SelectedParameter != 0)
        {
            n = "Delta";
        }
        return n;
    }
    /// <summary>
    /// Opens the edit menu for one marker, whose number is one-based. Its buttons toggle delta,
    /// cycle max/min and toggle tracking. The knob and arrow slots step through markers with
    /// MKnext, MKnextUp and MKnextDown.
    /// </summary>
    private void LoadMenuSingleMarker(int SelectedParameter)
    {
        SelectedMarker = SelectedParameter;
        labelMM.Text = "MARKER" + SelectedMarker;
        DimmedButton(0);
        CurrentMenu = new Menu(GetDeltaEn(SelectedMarker - 1), GetDeltaState(TraceSelected - 1, SelectedMarker - 1), "Max/Min", GetMaxMinState(TraceSelected - 1, SelectedMarker - 1), "Track", GetTrackState(TraceSelected - 1, SelectedMarker - 1), "", "", "", "", "- Back -", "", MenuMarkerSingle_Button, MenuMarkerSingle_Button, MenuMarkerSingle_Button, MenuMarkerSingle_Button, MenuMarkerSingle_Button, MenuMarkerSingle_Button, MKnext, ManageAssistant, SetMkFreq, Fnull, Fnull, MKnextUp, MKnextDown, Fnull, Fnull, Fnull);
        SelectedMenu = MenuList.MARKER_NORMAL_2;
        LoadMenu(CurrentMenu);
        DisplaySelMarkerFreq();
        ClearButtonUnderline();
        lblParamName.Focus();
        ActiveControl = txtParamEdit;
    }
    /// <summary>
    /// Single-marker handler. Buttons 1 to 3 act only when a marker is selected (SelectedMarker
    /// &gt; 0), change that marker of the selected trace, and reload the menu so the state text
    /// updates.
    /// </summary>
    private int MenuMarkerSingle_Button(int btn)
    {
        SelectedButton = btn;
        switch(btn)
        {
            case 1: //delta selected
                if(SelectedMarker > 0)
                {
                    if(markers[TraceSelected - 1, SelectedMarker - 1].DeltaEnable == true)
                        markers[TraceSelected - 1, SelectedMarker - 1].DeltaEnable = false;
                    else
                        markers[TraceSelected - 1, SelectedMarker - 1].DeltaEnable = true;
                    LoadMenuSingleMarker(SelectedMarker);
                }
                break;

            case 2: //max min
                if(SelectedMarker > 0)
                {
                    // MaxMinEnable cycles 0, 1, 2, 0. On 1 the marker jumps to the trace minimum
                    // and on 2 to the maximum; for example starting at 2, one press wraps to 0 and
                    // moves nothing.
                    markers[TraceSelected - 1, SelectedMarker - 1].MaxMinEnable++;
                    if(markers[TraceSelected - 1, SelectedMarker - 1].MaxMinEnable > 2)
                        markers[TraceSelected - 1, SelectedMarker - 1].MaxMinEnable = 0;
                    if(markers[TraceSelected - 1, SelectedMarker - 1].MaxMinEnable == 1)
                        FindMinMK(TraceSelected - 1, SelectedMarker - 1);
                    if(markers[TraceSelected - 1, SelectedMarker - 1].MaxMinEnable == 2)
                        FindMaxMK(TraceSelected - 1, SelectedMarker - 1);
                    LoadMenuSingleMarker(SelectedMarker);
                }
                break;

            case 3: //track
                if(SelectedMarker > 0)
                {
                    if(markers[TraceSelected - 1, SelectedMarker - 1].TrackEnable == true)
                        markers[TraceSelected - 1, SelectedMarker - 1].TrackEnable = false;
                    else
                        markers[TraceSelected - 1, SelectedMarker - 1].TrackEnable = true;
                    LoadMenuSingleMarker(SelectedMarker);
                }
                break;

            // Back returns to the page that holds the marker: markers 1 to 4 go to page 1 and
            // higher numbers to page 2.
            case 6:
                if(SelectedMarker < 5)
                    LoadMenuNormalMarker_1();
                else
                    LoadMenuNormalMarker_2();
                ClearButtonUnderline();
                break;


            default:
                break;
        }
        return 0;
    }
    /// <summary>
    /// Moves a marker to the lowest real value of a trace's data. The strict comparison keeps the
    /// first of equal minima, so [-3, -10, -10] gives index 1. Element 0 is read before the loop,
    /// so the trace must hold at least one point.
    /// </summary>
    public void FindMinMK(int trace, int MKselect)
    {
        double localValue;
        int localIndex;
        int i;

        localValue = plotter1.YdataList[trace][0].Real;
        localIndex = 0;
        for(i = 0; i < plotter1.YdataList[trace].Length; i++)
        {
            if(plotter1.YdataList[trace][i].Real < localValue)
            {
                localValue = plotter1.YdataList[trace][i].Real;
                localIndex = i;
            }
        }
        // The frequency is the FreqTable entry at that index converted to double and scaled by
        // MinimumSpan, stored as the marker's abscissa.
        markers[trace, MKselect].AbscissaValue = System.Convert.ToDouble(FreqTable[localIndex]) * MinimumSpan;
    }


    }
}
