/*
 * Runs the soft-key menus of the form for markers, traces, measurement type, display format and
 * scale. Each LoadMenu method builds a Menu from twelve label strings, given as six title/subtitle
 * pairs, and sixteen handler delegates, of which the first six serve the six soft keys. It then
 * records SelectedMenu, loads the menu and resets the underlines. The matching Menu...Button
 * handler receives the pressed key number, changes per-trace state held in arrays indexed by
 * TraceSelected - 1, and usually reloads a menu so the labels show the new state. TraceSelected
 * and SelectedMarker are 1-based and shared by every handler, and flags such as SetMeasFlag,
 * EnableDTFalgorithm and EnableDTFcalibration carry choices to the plotting code. Two helpers pack
 * the trace and measurement settings into bit words.
 */
using System;
using System.Windows.Forms;
using System.Numerics;
using VECTOR.Properties;

namespace VECTOR
{
    public partial class DTFForm : System.Windows.Forms.Form, IRemoteCmd
    {
        /// <summary>
        /// Key handler for the second marker page. Keys 1-4 pick markers 5-8, key 5 opens the
        /// detail menu of the current marker and key 6 moves on to page 3.
        /// </summary>
        private int MenuMarkerNormal_Button_2(int btn)
        {
            SelectedButton = btn;

            switch (btn)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    // A marker is picked only when the selected trace is not OFF. Otherwise the
                    // key only updates SelectedButton.
                    if (TraceStateVector[TraceSelected - 1] != TraceState.OFF)
                    {
                        // SelectedMarker is 1-based while UpdateMarkersState takes zero-based
                        // indices. For example, key 3 gives marker 7, which is passed as index 6
                        // together with the zero-based trace index.
                        SelectedMarker = btn + 4;
                        UpdateMarkersState((int)(TraceSelected - 1), SelectedMarker - 1);
                        // The page is reloaded so its labels follow the new marker state. The
                        // parameter label and edit box are cleared before the marker frequency is
                        // shown and focus is moved to the edit box.
                        LoadMenuNormalMarker_2();
                        lblParamName.Text = "";
                        txtParamEdit.Text = "";
                        DisplaySelMarkerFreq();
                        this.ActiveControl = (Control)txtParamEdit;
                    }
                    break;

                // Opens the detail menu for whatever marker SelectedMarker holds, which may have
                // been picked on another page.
                case 5:
                    LoadMenuSingleMarker(SelectedMarker);
                    DisplaySelMarkerFreq();
                    break;

                case 6:
                    LoadMenuNormalMarker_3();
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Builds the marker caption with no separator, so 3 gives "Marker3".
        /// </summary>
        private string GetMKName(int SelectedParameter)
        {
            string text = "";
            text = "Marker" + SelectedParameter.ToString();
            return text;
        }
        /// <summary>
        /// Returns "Delta" for every zero-based marker index except 0. Callers pass SelectedMarker
        /// - 1, so marker 1 gets a blank title, which matches the blank state from GetDeltaState.
        /// </summary>
        private string GetDeltaEn(int SelectedParameter)
        {
            string text = "";
            if (SelectedParameter != 0)
            {
                text = "Delta";
            }
            return text;
        }
        /// <summary>
        /// Builds marker page 3 of 3. Its labelled keys are key 1 "Marker Layout", key 2 "All Off"
        /// and key 6 "- Marker -".
        /// </summary>
        private void LoadMenuNormalMarker_3()
        {
            labelMM.Text = "MARKER";
            DimmedButton(0);
            // All six key slots go to MenuMarkerMain_Button, which acts only on keys 1, 2 and 6.
            CurrentMenu = new Menu("Marker Layout", "", "All Off", "", "", "", "", "", "", "", "- Marker -", "3/3",
                MenuMarkerMain_Button, MenuMarkerMain_Button, MenuMarkerMain_Button, MenuMarkerMain_Button,
                MenuMarkerMain_Button, MenuMarkerMain_Button, Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);

            SelectedMenu = MenuList.MARKER_MAIN;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();

            // GetSelectedMarker returns a zero-based index, and the + 1 converts it to the 1-based
            // SelectedMarker. When no marker is enabled on the trace, the edit box is blanked so
            // it does not keep showing an old frequency.
            if(AtLeastOneMarkerEnabled(TraceSelected - 1) == true)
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
        /// Key handler for marker page 3. Keys 3-5 have no case and do nothing beyond setting
        /// SelectedButton.
        /// </summary>
        private int MenuMarkerMain_Button(int btn)
        {
            SelectedButton = btn;

            switch (btn)
            {

                case 1:
                    //Marker Layout
                    LoadMenuMkLayout1((int)(0));
                    break;

                case 2:
                    //All Off
                    AllMkOff(TraceSelected - 1);
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    break;



                // The "- Marker -" key wraps back to marker page 1.
                case 6:
                    LoadMenuNormalMarker_1();
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Builds the detail menu for one marker. SelectedParameter is the 1-based marker number:
        /// it is stored in SelectedMarker and shown in the title, for example "MARKER5". The
        /// subtitles of Delta, Max/Min and Track are read from markers[trace, marker - 1].
        /// </summary>
        private void LoadMenuSingleMarker(int SelectedParameter)
        {

            SelectedMarker = SelectedParameter;
            labelMM.Text = "MARKER" + SelectedMarker;
            DimmedButton(0);
            // Besides the six key slots, this menu wires MKnext, SetMkFreq, MKnextUp and
            // MKnextDown into its remaining handler slots.
            CurrentMenu = new Menu(GetDeltaEn(SelectedMarker - 1), GetDeltaState(TraceSelected - 1, SelectedMarker - 1), "Max/Min", GetMaxMinState(TraceSelected - 1, SelectedMarker - 1), "Track", GetTrackState(TraceSelected - 1, SelectedMarker - 1), "", "", "", "", "- Back -", "",
                MenuMarkerSingle_Button, MenuMarkerSingle_Button, MenuMarkerSingle_Button, MenuMarkerSingle_Button,
                MenuMarkerSingle_Button, MenuMarkerSingle_Button, MKnext, ManageAssistant, SetMkFreq, Fnull, Fnull, MKnextUp, MKnextDown, Fnull, Fnull, Fnull);

            SelectedMenu = MenuList.MARKER_NORMAL_2;
            LoadMenu(CurrentMenu);
            DisplaySelMarkerFreq();
            ClearButtonUnderline();

            lblParamName.Focus();
            // Focus ends on the edit box, because setting ActiveControl overrides the label Focus
            // call just before it.
            this.ActiveControl = (Control)txtParamEdit;
        }
        /// <summary>
        /// Key handler for the single-marker menu. The SelectedMarker &gt; 0 guards are needed
        /// because every case indexes the marker array with SelectedMarker - 1, which would be -1
        /// for marker 0.
        /// </summary>
        private int MenuMarkerSingle_Button(int btn)
        {
            SelectedButton = btn;

            switch (btn)
            {
                case 1:
                    if (SelectedMarker > 0)
                    {
                        //Delta ON
                        if (markers[TraceSelected - 1, SelectedMarker - 1].DeltaEnable == true)
                        {
                            markers[TraceSelected - 1, SelectedMarker - 1].DeltaEnable = false;
                        }
                        else
                        {
                            markers[TraceSelected - 1, SelectedMarker - 1].DeltaEnable = true;
                        }
                        // Every change reloads this menu so the On/Off, Min/Max subtitles match
                        // the new marker state.
                        LoadMenuSingleMarker(SelectedMarker);
                    }
                    break;


                case 2:
                    if (SelectedMarker > 0)
                    {
                        //Max Min ON
                        markers[TraceSelected - 1, SelectedMarker - 1].MaxMinEnable++;
                        if (markers[TraceSelected - 1, SelectedMarker - 1].MaxMinEnable > 2)
                        {
                            markers[TraceSelected - 1, SelectedMarker - 1].MaxMinEnable = 0;
                        }

                        if (markers[TraceSelected - 1, SelectedMarker - 1].MaxMinEnable == 1)
                        {
                            FindMinMK(TraceSelected - 1, SelectedMarker - 1);
                        }

                        if (markers[TraceSelected - 1, SelectedMarker - 1].MaxMinEnable == 2)
                        {
                            FindMaxMK(TraceSelected - 1, SelectedMarker - 1);
                        }
                        LoadMenuSingleMarker(SelectedMarker);
                    }
                    break;

                case 3:
                    if (SelectedMarker > 0)
                    {
                        //Track ON
                        if (markers[TraceSelected - 1, SelectedMarker - 1].TrackEnable == true)
                        {
                            markers[TraceSelected - 1, SelectedMarker - 1].TrackEnable = false;
                        }
                        else
                        {
                            markers[TraceSelected - 1, SelectedMarker - 1].TrackEnable = true;
                        }
                        LoadMenuSingleMarker(SelectedMarker);
                    }
                    break;

                case 6:
                    // Back returns to the page that lists this marker: markers 1-4 are on page 1,
                    // and 5 and up are on page 2.
                    if (SelectedMarker < 5)
                    {
                        LoadMenuNormalMarker_1();
                    }
                    else
                    {
                        LoadMenuNormalMarker_2();
                    }
                    ClearButtonUnderline();
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Moves a marker to the lowest point of a trace by a linear scan of the real parts.
        /// Element 0 seeds the search, so the trace needs at least one point. The strict &lt; keeps
        /// the first of equal minima: for reals [2, -3, 5, -3] the result is index 1.
        /// </summary>
        public void FindMinMK(int trace, int MKselect)
        {
            double MKUv = plotter1.YdataList[trace][0].Real;
            int idx = 0;
            for (int i = 0; i < plotter1.YdataList[trace].Length; i++)
            {
                if (plotter1.YdataList[trace][i].Real < MKUv)
                {
                    MKUv = plotter1.YdataList[trace][i].Real;
                    idx = i;
                }
            }

            // The point index is looked up in FreqTable, which must have an entry for every data
            // point. That entry is converted to double and multiplied by MinimumSpan to give the
            // marker abscissa.
            markers[trace, MKselect].AbscissaValue = Convert.ToDouble(FreqTable[idx]) * MinimumSpan;

        }

        /// <summary>
        /// Mirror of FindMinMK using &gt;, so among equal maxima the first highest point wins.
        /// </summary>
        public void FindMaxMK(int trace, int MKselect)
        {
            double MKUv = plotter1.YdataList[trace][0].Real;
            int idx = 0;
            for (int i = 0; i < plotter1.YdataList[trace].Length; i++)
            {
                if (plotter1.YdataList[trace][i].Real > MKUv)
                {
                    MKUv = plotter1.YdataList[trace][i].Real;
                    idx = i;
                }
            }
            markers[trace, MKselect].AbscissaValue = Convert.ToDouble(FreqTable[idx]) * MinimumSpan;

        }
        /// <summary>
        /// Delta subtitle for a marker: blank for zero-based marker 0, otherwise "On" or "Off" from
        /// DeltaEnable.
        /// </summary>
        private string GetDeltaState(int trace, int mk)
        {
            string text;
            if (mk == 0)
            {
                text = "";
            }
            else if (markers[trace, mk].DeltaEnable == true)
            {
                text = "On";
            }
            else
            {
                text = "Off";
            }
            return text;
        }
        /// <summary>
        /// Maps MaxMinEnable to its subtitle: 0 gives "Off", 1 gives "Min", and any other value
        /// gives "Max".
        /// </summary>
        private string GetMaxMinState(int trace, int mk)
        {
            string text;
            if (markers[trace, mk].MaxMinEnable == 0)
            {
                text = "Off";
            }
            else if (markers[trace, mk].MaxMinEnable == 1)
            {
                text = "Min";
            }
            else
            {
                text = "Max";
            }
            return text;
        }
        private string GetTrackState(int trace, int mk)
        {
            string text;
            if (markers[trace, mk].TrackEnable == true)
            {
                text = "On";
            }
            else
            {
                text = "Off";
            }
            return text;
        }
        /// <summary>
        /// Builds the trace menu. Only key 3 "Scale", key 5 "Service" and key 6 (labelled by
        /// HideShow_TraceMenuItem from the trace's visibility) are labelled and wired to
        /// MenuTraceButton. The other key slots hold Fnull.
        /// </summary>
        private void LoadMenuTrace(int SelectedParameter)
        {
            labelMM.Text = "TRACE";
            DimmedButton(0);
            int trace = TraceSelected - 1;
            CurrentMenu = new Menu("", "", "", "", "Scale", "", "", "", "Service", "", HideShow_TraceMenuItem(trace), "",
                Fnull, Fnull, MenuTraceButton, Fnull, MenuTraceButton, MenuTraceButton, Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);

            SelectedMenu = MenuList.TRACE;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();

            lblParamName.Text = "";
            txtParamEdit.Text = "";
            lblParamName.Focus();
        }
        /// <summary>
        /// Key handler for the trace menu. Key 1 opens Measure, key 2 opens Format, key 3 opens
        /// Scale on its Ref. Level entry, key 4 sets SaveDataToReferenceFlg, key 5 opens the
        /// service menu and key 6 shows or hides the trace.
        /// </summary>
        private int MenuTraceButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;

            switch (SelectedParameter)
            {
                case 1:
                    LoadMenuMeasure((int)(0));
                    break;
                case 2:
                    LoadMenuFormat((int)(0));
                    break;

                case 3:
                    LoadMenuScale((int)(1));
                    break;
                    
                case 4:
                    // This case only sets the flag; nothing else happens in this method.
                    SaveDataToReferenceFlg = true;
                    break;

                case 5:
                    // Passes 0 when DTF is on and 1 otherwise. The service menu underlines
                    // parameter + 1, which marks "Show DTF" or "Show S11" to match the current
                    // mode.
                    LoadMenuTraceServiceMode(EnableDTFalgorithm ? 0 : 1);
                    break;

                case 6:
                    // Any state other than ON becomes ON. The menu is then rebuilt so key 6 gets
                    // its new label, SetMeasFlag is raised, and the grid and plot are set up
                    // again.
                    if (TraceStateVector[TraceSelected - 1] == TraceState.ON)
                    {
                        TraceStateVector[TraceSelected - 1] = TraceState.OFF;
                        HideTrace();
                    }
                    else
                    {
                        TraceStateVector[TraceSelected - 1] = TraceState.ON;
                        ShowTrace();
                    }
                    LoadMenuTrace(0);
                    UpdateTraceButtonText();
                    SetTraceBtns();
                    SetMeasFlag = true;
                    SetPlotGridType();
                    InitPlot(false);
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Builds the service menu, with "Show DTF" on key 1, "Show S11" on key 2 and Back on key
        /// 6. SelectedMenu stays MenuList.TRACE.
        /// </summary>
        private void LoadMenuTraceServiceMode(int SelectedParameter)
        {
            labelMM.Text = "SERVICE MODE";
            DimmedButton(0);

            CurrentMenu = new Menu("Show DTF", "", "Show S11", "", "", "", "", "", "", "", "- Back -", "",
                MenuTraceDisplayModeButton, MenuTraceDisplayModeButton, Fnull, Fnull,
                Fnull, MenuTraceDisplayModeButton, Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);

            SelectedMenu = MenuList.TRACE;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            SetButtonUnderline(Convert.ToInt32(SelectedParameter + 1));
            lblParamName.Text = "";
            txtParamEdit.Text = "";

            lblParamName.Focus();
        }
        /// <summary>
        /// Switches the display between DTF, with a distance axis from 0 to Range, and S11, with a
        /// frequency axis from StartFrequency to StopFrequency. It rewrites the plot's axis strings
        /// to match.
        /// </summary>
        private int MenuTraceDisplayModeButton(int SelectedParameter)
        {
            double start = 0.0;
            double stop = 0.0;
            SelectedButton = SelectedParameter;
            var traceId = TraceSelected - 1;

            switch (SelectedParameter)
            {
                case 1:
                    // Entering DTF ends calibration. The reference position is reset with false
                    // before EnableDTFcalibration is cleared.
                    if (EnableDTFcalibration) { SetRefPositionFromDefaultValue(false); EnableDTFcalibration = false; }
                    EnableDTFalgorithm = true;
                    start = 0;
                    plotter1.StartFreqString = string.Format(STR_FMT__RANGE, start.ToString(TO_STR__RANGE));
                    plotter1.StopFreqString = string.Format(STR_FMT__RANGE, Range.UiVal.ToString(TO_STR__RANGE));
                    // Per-division distance is Range / DivX. For example, Range 50 with DivX 10
                    // gives 5, shown with an "m/div" suffix.
                    stop = Range.UiVal / plotter1.DivX;
                    plotter1.MHzPerDivString = string.Format("{0}m/div", stop.ToString(TO_STR__RANGE));
                    plotter1.PowerString = FormatPowerLevelForPlot(OutputPower.UiVal);
                    lblService.Visible = false;
                    TraceDisplayModeVector[traceId] = TraceDisplayMode.Data;
                    SetButtonUnderline((int)SelectedParameter);
                    break;

                case 2:
                    // When calibration is active it stays on and the reference position is reset
                    // with true. Otherwise the Scale menu opens on its Ref. Position entry and
                    // replaces the service menu.
                    if (EnableDTFcalibration) { SetRefPositionFromDefaultValue(true); }
                    else LoadMenuScale(2);
                    EnableDTFalgorithm = false;
                    plotter1.StartFreqString = string.Format("Start {0} MHz", StartFrequency.UiVal.ToString("F6"));
                    plotter1.StopFreqString = string.Format("Stop {0} MHz", StopFrequency.UiVal.ToString("F6"));
                    // Frequency span per division uses six decimals. For example, start 100, stop
                    // 600 and DivX 10 give 50, shown as "50.000000 MHz/div". PowerString is not
                    // updated in this case, and lblService is shown.
                    stop = (StopFrequency.UiVal - StartFrequency.UiVal) / plotter1.DivX;
                    plotter1.MHzPerDivString = string.Format("{0} MHz/div", stop.ToString("F6"));
                    lblService.Visible = true;
                    TraceDisplayModeVector[traceId] = TraceDisplayMode.Data;
                    SetButtonUnderline((int)SelectedParameter);
                    plotter1.Refresh();
                    break;

                // Back does the same as "Show DTF" and then returns to the trace menu, so leaving
                // this menu always restores DTF display.
                case 6:
                    if (EnableDTFcalibration) { SetRefPositionFromDefaultValue(false); EnableDTFcalibration = false; }
                    EnableDTFalgorithm = true;
                    start = 0.0;
                    plotter1.StartFreqString = string.Format(STR_FMT__RANGE, start.ToString(TO_STR__RANGE));
                    plotter1.StopFreqString = string.Format(STR_FMT__RANGE, Range.UiVal.ToString(TO_STR__RANGE));
                    stop = Range.UiVal / plotter1.DivX;
                    plotter1.MHzPerDivString = string.Format("{0}m/div", stop.ToString(TO_STR__RANGE));
                    plotter1.PowerString = FormatPowerLevelForPlot(OutputPower.UiVal);
                    lblService.Visible = false;
                    TraceDisplayModeVector[traceId] = TraceDisplayMode.Data;
                    SetButtonUnderline((int)SelectedParameter);
                    LoadMenuTrace(0);
                    break;

            }
            return 0;
        }

        /// <summary>
        /// Builds MeasurementConfig from scratch and writes 0 when CwDbgFlg is off. When it is on,
        /// the CW_DBG flag is set and the stop-point index is shifted into bits 8 and up: index 3
        /// gives 3 &lt;&lt; 8 = 768, ORed with the flag.
        /// </summary>
        private void UpdateMeasStatus()
        {
            int measurementConfig = 0;

            if(CwDbgFlg)
            {
                measurementConfig |= (int)MeasStatusFlag.CW_DBG;
                measurementConfig |= (CwStopPointIdx.UiVal << 8);
            }

            MeasurementConfig = measurementConfig;
        }

        /// <summary>
        /// ORs together the measurement flags of traces that are ON, so the result is a union over
        /// all traces. For example, an S11 trace plus an S21 trace with Ref gives S11 | S21 | REF.
        /// The loop is bounded by TraceMeasVector, and TraceStateVector and TraceAdvOptionVector
        /// are read with the same index.
        /// </summary>
        private void UpdateTracesStatus()
        {
            int tracesStatus = 0;
            for (int i = 0; i < TraceMeasVector.Length; i++)
            {
                if (TraceStateVector[i] == TraceState.ON)
                {
                    switch (TraceMeasVector[i])
                    {
                        // Z traces report the same S11 flag as S11 traces.
                        case TraceMeas.S11:
                        case TraceMeas.Z:
                            tracesStatus |= (int)MeasStatusFlag.S11;
                            break;
                        case TraceMeas.S21:
                            tracesStatus |= (int)MeasStatusFlag.S21;
                            break;
                        case TraceMeas.S12:
                            tracesStatus |= (int)MeasStatusFlag.S12;
                            break;
                        case TraceMeas.S22:
                            tracesStatus |= (int)MeasStatusFlag.S22;
                            break;
                    }
                    switch (TraceAdvOptionVector[i])
                    {
                        case DTFForm.TraceAdvOption.Ref:
                            tracesStatus |= (int)MeasStatusFlag.REF;
                            break;
                        case DTFForm.TraceAdvOption.Meas:
                            // Meas ORs in the MEAS_STATUS_MASK_MEAS constant rather than a single
                            // MeasStatusFlag member. None adds no bits.
                            tracesStatus |= MEAS_STATUS_MASK_MEAS;
                            break;
                    }
                }
            }
            TracesStatus = tracesStatus;
        }

        /// <summary>
        /// Builds the measurement menu. The advanced labels on keys 3-5 appear only in ServiceMode
        /// and are empty otherwise, while the handlers of those keys stay attached.
        /// </summary>
        private void LoadMenuMeasure(int SelectedParameter)
        {
            labelMM.Text = "MEASURE";

            var enableAdvancedMeasurements = ServiceMode;
            var advEnabledString = enableAdvancedMeasurements ? "M/R" : "";
            var advMeasOnlyString = enableAdvancedMeasurements ? "M" : "";
            var advStatsOnlyString = enableAdvancedMeasurements ? "R" : "";
            var advNoneString = enableAdvancedMeasurements ? "Standard" : "";
            var advMeasString = enableAdvancedMeasurements ? "Measure" : "";
            var advReferString = enableAdvancedMeasurements ? "Reference" : "";

            DimmedButton(0);
            CurrentMenu = new Menu("S11", "In reflec. coef.", "S21", "Forward gain", advEnabledString, advNoneString, advMeasOnlyString, advMeasString, advStatsOnlyString, advReferString, "- Back -", "",
                MenuMeasureButton, MenuMeasureButton, MenuMeasureButton, MenuMeasureButton, MenuMeasureButton, MenuMeasureButton,Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MEASURE;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();

            int traceId = TraceSelected - 1;
            // Key 1 is underlined for S11 and key 2 for S21. Any other measurement type, such as
            // Z, leaves both unmarked.
            switch (TraceMeasVector[traceId])
            {
                case TraceMeas.S11:
                    SetBtnUnderline(1, true);
                    break;
                case TraceMeas.S21:
                    SetBtnUnderline(2, true);
                    break;
            }
            if (enableAdvancedMeasurements)
            {
                // In service mode the advanced option of the trace is marked too: None on key 3,
                // Meas on key 4, Ref on key 5.
                switch (TraceAdvOptionVector[traceId])
                {
                    case DTFForm.TraceAdvOption.None:
                        SetBtnUnderline(3, true);
                        break;
                    case DTFForm.TraceAdvOption.Meas:
                        SetBtnUnderline(4, true);
                        break;
                    case DTFForm.TraceAdvOption.Ref:
                        SetBtnUnderline(5, true);
                        break;
                }
            }
            lblParamName.Text = "";
            txtParamEdit.Text = "";

            lblParamName.Focus();
        }

        /// <summary>
        /// Key handler for the measurement menu. Each change raises SetMeasFlag and reloads the
        /// menu. The reload clears the underlines and derives them again from the new state,
        /// overriding the SetButtonUnderline call made just before. InitPlot(false) then redraws.
        /// </summary>
        private int MenuMeasureButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            int traceId = TraceSelected - 1;
            switch (SelectedParameter)
            {
                case 1:
                    SetButtonUnderline(SelectedParameter);
                    // GetTraceMeasure turns the key number into the TraceMeas stored for the
                    // trace.
                    TraceMeasVector[traceId] = GetTraceMeasure(SelectedParameter);
                    UpdateTraceButtonText();
                    SetMeasFlag = true;
                    LoadMenuMeasure((int)(0));
                    InitPlot(false);
                    break;
                case 2:
                    SetButtonUnderline(SelectedParameter);
                    TraceMeasVector[traceId] = GetTraceMeasure(SelectedParameter);
                    UpdateTraceButtonText();
                    SetMeasFlag = true;
                    LoadMenuMeasure((int)(0));
                    InitPlot(false);
                    break;
                case 3:
                    TraceAdvOptionVector[traceId] = DTFForm.TraceAdvOption.None;
                    SetButtonUnderline(SelectedParameter);
                    UpdateTraceButtonText();
                    SetMeasFlag = true;
                    LoadMenuMeasure((int)(0));
                    InitPlot(false);
                    break;
                case 4:
                    TraceAdvOptionVector[traceId] = DTFForm.TraceAdvOption.Meas;
                    SetButtonUnderline(SelectedParameter);
                    UpdateTraceButtonText();
                    SetMeasFlag = true;
                    LoadMenuMeasure((int)(0));
                    InitPlot(false);
                    break;
                case 5:
                    TraceAdvOptionVector[traceId] = DTFForm.TraceAdvOption.Ref;
                    SetButtonUnderline(SelectedParameter);
                    UpdateTraceButtonText();
                    SetMeasFlag = true;
                    LoadMenuMeasure((int)(0));
                    InitPlot(false);
                    break;
                case 6:
                    LoadMenuTrace(0);
                    UpdateTraceButtonText();
                    break;
            }
            return 0;

        }

        /// <summary>
        /// Display name for a trace format. Any format without its own case gets "---".
        /// </summary>
        private string GetFormatName(TraceFormat traceFormat)
        {
            string text = "";
            switch (traceFormat)
            {
                default:
                    text = "---";
                    break;
                case TraceFormat.LogMag:
                    text = "Log. magnitude";
                    break;
                case TraceFormat.Smith:
                    text = "Smith chart";
                    break;
                case TraceFormat.Phase:
                    text = "Phase";
                    break;
                case TraceFormat.Delay:
                    text = "Group delay";
                    break;
                case TraceFormat.Polar:
                    text = "Polar chart";
                    break;
                case TraceFormat.LinMag:
                    text = "Lin. magnitude";
                    break;
                case TraceFormat.SWR:
                    text = "SWR";
                    break;
                case TraceFormat.Real:
                    text = "Real part";
                    break;
                case TraceFormat.Imm:
                    text = "Immaginary part";
                    break;
                case TraceFormat.InvSmith:
                    text = "Inverted Smith chart";
                    break;
                case TraceFormat.UnPhase:
                    text = "Unwrapped phase";
                    break;

            }
            return text;
        }
        /// <summary>
        /// Builds the format menu with Log. magnitude, Phase, Smith chart and SWR on keys 1-4. No
        /// key is underlined for the current format.
        /// </summary>
        private void LoadMenuFormat(int SelectedParameter)
        {
            labelMM.Text = "FORMAT";
            DimmedButton(0);
            CurrentMenu = new Menu(GetFormatName(TraceFormat.LogMag), "", GetFormatName(TraceFormat.Phase), "", GetFormatName(TraceFormat.Smith), "", GetFormatName(TraceFormat.SWR), "", "", "", "- Back -", "",
                MenuFormatButton, MenuFormatButton, MenuFormatButton, MenuFormatButton, MenuFormatButton, MenuFormatButton, Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.FORMAT;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            lblParamName.Text = "";
            txtParamEdit.Text = "";

            lblParamName.Focus();
        }
        /// <summary>
        /// Key handler for the format menu. The codes passed to GetTraceFormat do not follow key
        /// order: key 2 (Phase) passes 3, key 3 (Smith) passes 2, and key 4 (SWR) passes 4 + 3 = 7.
        /// </summary>
        private int MenuFormatButton(int SelectedParameter)
        {
            int traceId = TraceSelected - 1;
            switch (SelectedParameter)
            {
                case 1:
                    SetButtonUnderline(SelectedParameter);
                    TraceFormatVector[traceId] = GetTraceFormat(1);
                    UpdateTraceButtonText();
                    SetPlotGridType();
                    InitPlot(true);
                    break;
                case 2:
                    SetButtonUnderline(SelectedParameter);
                    TraceFormatVector[traceId] = GetTraceFormat(3);
                    UpdateTraceButtonText();
                    SetPlotGridType();
                    InitPlot(true);
                    break;
                case 3:
                    SetButtonUnderline(SelectedParameter);
                    TraceFormatVector[traceId] = GetTraceFormat(2);
                    UpdateTraceButtonText();
                    SetPlotGridType();
                    InitPlot(true);
                    SetPlotGridType();
                    InitPlot(true);
                    break;
                case 4:
                    // SWR is accepted only for S11 traces. Otherwise a warning box is shown and
                    // the format stays unchanged.
                    if (TraceMeasVector[traceId] == TraceMeas.S11)
                    {
                        SetButtonUnderline(SelectedParameter);
                        TraceFormatVector[traceId] = GetTraceFormat(SelectedParameter + 3);
                        UpdateTraceButtonText();
                        SetPlotGridType();
                        InitPlot(true);
                        SetPlotGridType();
                        InitPlot(true);
                    }
                    else
                    {
                        MessageBox.Show("Only available for S11 measurement!", "Warning", MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    break;
                // Back also resets the trace's points-per-division to its default for the current
                // format before redrawing.
                case 6:
                    LoadMenuTrace(0);
                    UpdateTraceButtonText();
                    SetPointPerDivDefaultValue(traceId);
                    InitPlot(false);
                    break;

            }
            // After every key, including Back and a refused SWR, the marker Y unit follows the
            // trace's current format. Formats other than these four leave the marker labels as
            // they were.
            if (TraceFormatVector[traceId] == TraceFormat.LogMag)
            {
                AssignTraceMkYlabel(traceId, "dB", Marker.FormatTypeEnum.LOG_MAG);
            }
            if (TraceFormatVector[traceId] == TraceFormat.Phase)
            {
                AssignTraceMkYlabel(traceId, "°", Marker.FormatTypeEnum.PHASE);
            }
            if (TraceFormatVector[traceId] == TraceFormat.SWR)
            {
                AssignTraceMkYlabel(traceId, "SWR", Marker.FormatTypeEnum.SWR);
            }
            if (TraceFormatVector[traceId] == TraceFormat.Smith)
            {
                AssignTraceMkYlabel(traceId, "", Marker.FormatTypeEnum.SMITH);
            }
            return 0;

        }
        /// <summary>
        /// Builds the scale menu, then calls MenuScaleButton(SelectedParameter) to preselect an
        /// entry, which fills the edit box and binds the Enter and knob handlers. Passing 1 selects
        /// Ref. Level and 2 selects Ref. Position. ScaleParamUp and ScaleParamDown take two of the
        /// remaining handler slots.
        /// </summary>
        private void LoadMenuScale(int SelectedParameter)
        {
            labelMM.Text = "SCALE";
            DimmedButton(0);
            CurrentMenu = new Menu("Ref. Level", FormatRefLevel((int)(TraceSelected - 1)), "Ref. Position", FormatRefPos((int)(TraceSelected - 1)), "Scale", FormatScaleString((int)(TraceSelected - 1)), "Autoscale", "",
                "Default", "", "- Back -", "",
                MenuScaleButton, MenuScaleButton, MenuScaleButton, MenuScaleButton,
                MenuScaleButton, MenuScaleButton, Fnull, ManageAssistant, Fnull, Fnull, Fnull, ScaleParamUp,
                ScaleParamDown, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.SCALE;
            LoadMenu(CurrentMenu);
            MenuScaleButton(SelectedParameter);
        }
        private int MenuScaleButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            // Focus goes to the edit box before the case runs, so the entry's value can be typed
            // at once.
            this.ActiveControl = (Control)txtParamEdit;
            switch (SelectedParameter)
            {
                case 1:
                    lblParamName.Text = string.Format("Ref. Level {0}", this.FormatRefLevel2(TraceSelected - 1));
                    // RefLevel is indexed by [measurement id of the format, trace], so each format
                    // keeps its own level. "##0.0" keeps one decimal, so -12.34 is shown as
                    // "-12.3".
                    txtParamEdit.Text = RefLevel[GetTraceMeasId(TraceFormatVector[TraceSelected - 1]), TraceSelected - 1].UiVal.ToString("##0.0");
                    // The Enter and knob handlers are rebound for each entry, so a typed value or
                    // a knob turn changes only the entry currently selected.
                    CurrentMenu.EnterFunction = SetRefLevel;
                    CurrentMenu.KnobFunction = SetRefLevelIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 2:
                    var traceId = TraceSelected - 1;
                    var formatId = GetTraceMeasId(TraceFormatVector[traceId]);
                    lblParamName.Text = "Ref. Position";
                    txtParamEdit.Text = string.Format("{0}", FormatRefPos(traceId));
                    CurrentMenu.EnterFunction = SetRefPosition;
                    CurrentMenu.KnobFunction = SetRefPosIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 3:
                    lblParamName.Text = string.Format("Scale {0}", this.FormatScaleString2(TraceSelected - 1));
                    // Shows the preset value, not its index. PointPerDivIdx holds a position in
                    // the format's row of PointPerDivPreset; for example, index 2 shows the third
                    // preset.
                    txtParamEdit.Text = PointPerDivPreset[GetTraceMeasId(TraceFormatVector[TraceSelected - 1])][PointPerDivIdx[GetTraceMeasId(TraceFormatVector[TraceSelected - 1]), TraceSelected - 1].UiVal].ToString("##0.0");
                    CurrentMenu.EnterFunction = SetPointPerDivIdx;
                    CurrentMenu.KnobFunction = SetPointPerDivIdxIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 4:
                    lblParamName.Text = "Autoscale";
                    txtParamEdit.Text = "";
                    // Autoscale has no value to edit, so Enter and the knob are cleared. After
                    // SetAutoscale, LoadMenuScale(1) rebuilds the menu and re-enters this method
                    // for case 1, which leaves Ref. Level selected.
                    CurrentMenu.EnterFunction = Fnull;
                    CurrentMenu.KnobFunction = Fnull;
                    SetAutoscale();
                    LoadMenuScale(1);
                    InitPlot(true);
                    break;
                case 5:
                    // Default resets reference level, reference position and scale for the trace,
                    // then rebuilds the menu the same way as Autoscale.
                    SetRefLevelDefaultValue(TraceSelected - 1);
                    SetRefPositionDefaultValue(TraceSelected - 1);
                    SetPointPerDivDefaultValue(TraceSelected - 1);
                    LoadMenuScale(1);
                    InitPlot(true);
                    break;
                case 6:
                    // Back returns to where the scale menu was reached from: the trace menu in DTF
                    // mode, or the service menu with "Show S11" underlined otherwise.
                    if (EnableDTFalgorithm)
                    { LoadMenuTrace(0); }
                    else
                    { LoadMenuTraceServiceMode(1); }
                    UpdateTraceButtonText();
                    break;
            }
            // Selects the whole value so typing replaces it. This is skipped when text is already
            // selected, and for Autoscale.
            if ((txtParamEdit.SelectionLength == 0) && (SelectedParameter != 4))
            {
                txtParamEdit.SelectAll();
            }
            return 0;
        }
        /// <summary>
        /// Formats the sweep time with digit grouping and up to six decimals, without trailing
        /// zeros. Under a comma-grouping culture, 1234.5 gives "1,234.5ms", and 0 gives "0ms".
        /// </summary>
        private string FormatSweepTime()
        {
            string text = "";

            text = string.Format("{0}ms", SweepTime.UiVal.ToString("###,##0.######"));

            return text;
        }
    }
}
