/*
 * Handles the Scale, Setup, Setup2, Trace and Trace Mode menu actions and the marker list of the
 * form. Each setter either reads the number typed in txtParamEdit or steps a value with the knob,
 * stores it in a field's UiVal, then reloads the active menu and redraws the plot so the screen
 * shows the new state. Menu loaders build a Menu whose six buttons all route to one handler with
 * the button index. That handler records SelectedButton and rebinds EnterFunction and KnobFunction
 * to the setter for the chosen parameter, so later Enter presses and knob turns act on it. Markers
 * live in the markers array, with SelectedMarker holding the selected marker's number plus one and
 * 0 meaning none, while UpdateMeasStatus and UpdateTracesStatus pack current flags into the
 * MeasurementConfig and TracesStatus bit words.
 */
#region Using Directives
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data.SqlClient;
using System.Numerics;
using Microsoft.Win32;
using System.Globalization;
#endregion

namespace VECTOR
{
    public partial class PANForm5MHz : Form, IRemoteCmd
    {

        #region Set Functions
        // 45:	 SET REF POSITION (INCR)
        private int SetRefPosIncr(IncrDirection IncrDir, double IncrCount)
        {
            // GetTraceMeasId returns 0 for any format, so RefPosition, PointPerDivIdx and RefLevel
            // are read and written at slot 0 throughout this file.
            int traceFmt = GetTraceMeasId(TraceFormatVector);
            // The step is applied first and CheckRefPosition runs after it, so the range check
            // sees the stepped value before InitPlotCb redraws with it.
            RefPosition[traceFmt].Incr(IncrDir, IncrCount);
            CheckRefPosition();
            InitPlotCb(false);
            // Update menu number
            LoadScaleMenuCb((int)MenuScaleFunction.SET_REF_POSITION);
            return 0;
        }
        // 46:	 SET POINT PER DIV (INCR)
        private int SetPointPerDivIdxIncr(IncrDirection IncrDir, double IncrCount)
        {
            int traceFmt = GetTraceMeasId(TraceFormatVector);
            // Steps the index into the format's PointPerDivPreset table rather than the Pt/Div
            // value itself; CheckPointPerDivIdx then vets the new index before the redraw.
            PointPerDivIdx[traceFmt].Incr(IncrDir, IncrCount);
            CheckPointPerDivIdx();
            InitPlotCb(false);
            // Update menu number
            LoadScaleMenuCb((int)MenuScaleFunction.SET_POINT_PER_DIV);
            return 0;
        }

        #region Functions of Scale menu (related to Reference Level and Scale)
        /// <summary>
        /// Set the reference level for the displayed trace.
        /// </summary>
        private int SetRefLevel(double coeff)
        {
            string param = "";
            double refLvl = 0;
            int traceFmt = GetTraceMeasId(TraceFormatVector);

            // The level changes only when ExtractNumFromString pulls a number from the text;
            // otherwise the menu and plot are simply refreshed with the old value.
            if (ExtractNumFromString(txtParamEdit.Text, out param))
            {
                try
                {
                    refLvl = Convert.ToDouble(param);
                }
                catch (Exception)
                {
                    LoadMenuScale((int)MenuScaleFunction.SET_REF_LEVEL);
                    InitPlot(false);
                    return 0;
                }
                RefLevel[traceFmt].UiVal = refLvl;
                // Rounds to one decimal with halves going away from zero, so -12.25 becomes -12.3
                // and 3.75 becomes 3.8.
                RefLevel[traceFmt].UiVal = Math.Round(RefLevel[traceFmt].UiVal, 1, MidpointRounding.AwayFromZero);
                // CheckRefLevel runs after rounding, so it validates the exact value that will be
                // displayed.
                CheckRefLevel();
            }
            // Reloading the Scale menu on SET_REF_LEVEL rebuilds the value column from
            // FormatRefLevel and reselects that button.
            LoadMenuScale((int)MenuScaleFunction.SET_REF_LEVEL);
            InitPlot(false);
            return 0;
        }
        /// <summary>
        /// Set the reference position for the displayed trace.
        /// </summary>
        private int SetRefPosition(double coeff)
        {
            string param = "";
            double refPos = 0;
            int traceFmt = GetTraceMeasId(TraceFormatVector);

            if (ExtractNumFromString(txtParamEdit.Text, out param))
            {
                try
                {
                    refPos = Convert.ToDouble(param);
                }
                catch (Exception)
                {
                    LoadMenuScale((int)MenuScaleFunction.SET_REF_POSITION);
                    InitPlot(false);
                    return 0;
                }

                // The int cast truncates toward zero: 3.7 stores 3 and -2.5 stores -2.
                RefPosition[traceFmt].UiVal = (int)(refPos);
                CheckRefPosition();
            }
            LoadMenuScale((int)MenuScaleFunction.SET_REF_POSITION);
            InitPlot(false);
            return 0;
        }
        /// <summary>
        /// Set the number of point per division.
        /// For each trace format there is an array of point per division.
        /// For example for the trace format "Log Mag" the menu allows to select 1 to 7 dB/Div.
        /// The setting depends on "Meas trace" (S11, S21, S12, S22), "Format" (Log Mag, Phase, ...)
        /// and "Scale" of the displayed traces.
        /// </summary>
        private int SetPointPerDivIdx(double coeff)
        {
            string param = "";
            double pointPerDiv = 0;
            int traceFmt = GetTraceMeasId(TraceFormatVector);

            if (ExtractNumFromString(txtParamEdit.Text, out param))
            {
                try
                {
                    pointPerDiv = Convert.ToDouble(param);
                }
                catch (Exception)
                {
                    LoadMenuScale((int)MenuScaleFunction.SET_POINT_PER_DIV);
                    InitPlot(false);
                    return 0;
                }

                // Only an exact preset match changes the index and redraws; a value such as 3 when
                // the table holds 2 and 5 leaves both the index and the screen as they were.
                if (SearchInPointPerDivArray(traceFmt, pointPerDiv))
                {
                    LoadMenuScale((int)MenuScaleFunction.SET_POINT_PER_DIV);
                    InitPlot(false);
                }
            }
            return 0;
        }
        /// <summary>
        /// Search an exact value of Pt/Div in the related array. If the value is found return true otherwise false.
        /// </summary>
        private bool SearchInPointPerDivArray(int TraceFormatId, double PointPerDiv)
        {
            // Scans the format's preset table in order and stores the index of the first entry
            // equal to PointPerDiv; the test is exact double equality, so 2.0 matches a stored 2
            // but 1.9999 does not.
            double[] array = PointPerDivPreset[TraceFormatId];
            for (int i = 0; i < array.Length; i++)
            {
                if (PointPerDiv == array[i])
                {
                    PointPerDivIdx[TraceFormatId].UiVal = i;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Snaps PointPerDiv to the nearest preset of the format and stores that index in
        /// PointPerDivIdx, which relies on the table being in ascending order.
        /// </summary>
        private bool FindNearPointPerDivValue(int TraceFormatId, int TraceIndex, double PointPerDiv)
        {
            int indexVal = -1;
            double deltaLow;
            double deltaHigh;

            double[] array = PointPerDivPreset[TraceFormatId];

            // Values outside the table clamp to its ends: below the first entry picks index 0,
            // above the last picks the final index.
            if (PointPerDiv < array[0])
            {
                indexVal = 0;
            }
            else if (PointPerDiv > array[array.Length - 1])
            {
                indexVal = array.Length - 1;
            }
            else
            {
                for (int i = 0; i < array.Length; i++)
                {
                    if (PointPerDiv == array[i])
                    {
                        indexVal = i;
                        break;
                    }
                    else if ((i < array.Length - 1) && (PointPerDiv > array[i] && PointPerDiv < array[i + 1]))
                    {
                        deltaLow = PointPerDiv - array[i];
                        deltaHigh = array[i + 1] - PointPerDiv;
                        if (deltaLow < deltaHigh)
                        {
                            indexVal = i;
                        }
                        else
                        {
                            indexVal = i + 1;
                        }
                        break;
                    }
                }
            }

            // indexVal stays -1 only when no branch matched, for instance a NaN input that fails
            // every comparison; then nothing is stored and false is returned.
            if (indexVal >= 0)
            {
                PointPerDivIdx[TraceFormatId].UiVal = indexVal;
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #endregion

        #region Get Functions

        // 110: Select Nex Parameter (SCALE LEVEL)
        private int ScaleParamUp(double coeff)
        {
            // SelectedButton holds the Scale menu button last pressed: case 1 steps the reference
            // level, case 2 the reference position and case 3 the points-per-division index, each
            // by one unit up; any other button does nothing.
            switch (SelectedButton)
            {
                case 1:
                    SetRefLevelIncr(IncrDirection.Up, 1.0);
                    // Selecting the whole text when nothing is selected lets the next typed entry
                    // replace the shown value instead of being inserted into it.
                    if (txtParamEdit.SelectionLength == 0)
                    { txtParamEdit.SelectAll(); }
                    break;
                case 2:
                    SetRefPosIncr(IncrDirection.Up, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    { txtParamEdit.SelectAll(); }
                    break;
                case 3:
                    SetPointPerDivIdxIncr(IncrDirection.Up, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    { txtParamEdit.SelectAll(); }
                    break;
            }
            return 0;
        }
        // 111: Select Previous Parameter (SCALE LEVEL)
        private int ScaleParamDown(double coeff)
        {
            // Down-direction counterpart of ScaleParamUp, with the same button-to-parameter
            // mapping.
            switch (SelectedButton)
            {
                case 1:
                    SetRefLevelIncr(IncrDirection.Down, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    { txtParamEdit.SelectAll(); }
                    break;
                case 2:
                    SetRefPosIncr(IncrDirection.Down, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    { txtParamEdit.SelectAll(); }
                    break;
                case 3:
                    SetPointPerDivIdxIncr(IncrDirection.Down, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    { txtParamEdit.SelectAll(); }
                    break;
            }
            return 0;
        }

        #endregion

        /// <summary>
        /// Returns "filter: " followed by the preset string at BwFilterIdx, so FilterBwPresetStr
        /// needs an entry for every index BwFilterIdx can hold.
        /// </summary>
        private string FormatFilterBwt()
        {
            string xlabel = "";
            xlabel = string.Format("filter: {0}",
                FilterBwPresetStr[BwFilterIdx.UiVal]);
            return xlabel;
        }

        /// <summary>
        /// Same filter text as FormatFilterBwt, with an averaging count placed in front of it.
        /// </summary>
        private string FormatFilterBwtAvg()
        {
            string xlabel = "";
            xlabel = string.Format("avg {0}  filter: {1}",
                1,
                FilterBwPresetStr[BwFilterIdx.UiVal]);
            return xlabel;
        }
        // 123: SET BANDWIDTH (INCR)
        private int SetFilterBwtIncr(IncrDirection IncrDir, double IncrCount)
        {
            // The filter index moves only in MODEPAN.Generic; in the other modes the menu,
            // frequency label and plot are still refreshed, so the index last set, for example by
            // LoadFilter, stays in force.
            if (MODE_pan == MODEPAN.Generic)
                BwFilterIdx.Incr(IncrDir, IncrCount);
            LoadMenuSetupCb((int)MenuSetupFunction.SET_FILTER_BW);
            SetLabelFreqPlotCb();
            InitPlotCb(false);
            return 0;
        }
        // 125: SET SWEEP POINT (INCR)
        private int SetSweepPointIncr(IncrDirection IncrDir, double IncrCount)
        {
            // Any SystemException thrown by these steps, such as one from an index beyond
            // SweepPointNumberPreset, is swallowed: the remaining steps are skipped and 0 is still
            // returned.
            try
            {
                // The index is stepped first and the preset count is then copied into SweepPointN,
                // keeping the two paired; InitPlotCb is called with true here, unlike the false
                // passed by the other setters.
                SweepPointNumberIdx.Incr(IncrDir, IncrCount);
                SweepPointN.UiVal = SweepPointNumberPreset[SweepPointNumberIdx.UiVal];
                LoadMenuSetupCb((int)MenuSetupFunction.SET_SWEEP_POINT);
                InitPlotCb(true);
            }
            catch (SystemException)
            {

            }
            return 0;
        }
        /// <summary>
        /// Exact lookup of a bandwidth in FilterBwPreset; on a hit BwFilterIdx points at it and
        /// true is returned, on a miss the index is left as it was.
        /// </summary>
        private bool SearchInBWArray(int freq)
        {
            for (int i = 0; i < FilterBwPreset.Length; i++)
            {
                if (freq == FilterBwPreset[i])
                {
                    BwFilterIdx.UiVal = i;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Floor lookup: finds the interval where FilterBwPreset[i] &lt;= freq &lt;
        /// FilterBwPreset[i + 1] and stores i, so with ascending presets the chosen bandwidth is
        /// the largest one not above freq.
        /// </summary>
        private bool SearchNearInBWArray(int freq)
        {
            int i;
            // With presets 1000, 3000 and 10000, a request of 5000 selects index 1 (3000), 999
            // matches nothing, and 12000 also returns false because the last entry is accepted
            // only on an exact match.
            for (i = 0; i < FilterBwPreset.Length - 1; i++)
            {
                if (freq >= FilterBwPreset[i] && freq < FilterBwPreset[i + 1])
                {
                    BwFilterIdx.UiVal = i;
                    return true;
                }
            }
            // The last entry has no upper neighbour, so the loop never selects it and it is
            // checked separately for equality.
            if (freq == FilterBwPreset[FilterBwPreset.Length - 1])
            {
                BwFilterIdx.UiVal = FilterBwPreset.Length - 1;
                return true;
            }
            return false;
        }
        private int SetFilterBwt(double coeff)
        {
            string param = "";
            string UnitMeasure = "";
            double bw = 0;
            int intVal = 0;

            // Both a number and a unit must be found in the text before anything changes;
            // otherwise only the menu, frequency label and plot are refreshed.
            if (ExtractNumFromString(txtParamEdit.Text, out param) &&
                 ExtractUnitMeasureFromString(txtParamEdit.Text, out UnitMeasure))
            {
                try
                {
                    bw = Convert.ToDouble(param);
                    // coeff scales the typed number before the unit is applied, and rounding to
                    // six decimals strips floating-point residue before the integer conversion.
                    bw *= coeff;
                    bw = Math.Round(bw, 6);
                }
                catch (Exception)
                {
                    LoadMenuSetupCb((int)MenuSetupFunction.SET_FILTER_BW);
                    InitPlot(false);
                    return 0;
                }
                // The unit letter picks the multiplier: "k" multiplies by 1000, "M" by
                // freqDivisor, and anything else takes the number as is, so "12.5k" with coeff 1
                // gives 12500; the int cast drops any fraction.
                switch (UnitMeasure)
                {
                    case "k":
                        intVal = (int)(bw * 1000);
                        break;

                    case "M":
                        intVal = (int)(bw * freqDivisor);
                        break;

                    default:
                        intVal = (int)(bw);
                        break;
                }


                // Filter_Bw changes only when the floor lookup hits, and it then takes the preset
                // value rather than the typed one: 5000 with presets 3000 and 10000 stores 3000.
                if (SearchNearInBWArray(intVal))
                {
                    Filter_Bw.UiVal = FilterBwPreset[BwFilterIdx.UiVal];
                }
            }
            LoadMenuSetupCb((int)MenuSetupFunction.SET_FILTER_BW);
            SetLabelFreqPlotCb();
            InitPlot(false);
            return 0;
        }
        // 11yy:	 SET SWEEP POINT (DIRECT)
        private bool SearchInPointNumberArray(int PointNumber)
        {
            // Exact match of a sweep point count against SweepPointNumberPreset; on a hit both the
            // index and SweepPointN are set together, on a miss neither changes.
            for (int i = 0; i < SweepPointNumberPreset.Length; i++)
            {
                if (PointNumber == SweepPointNumberPreset[i])
                {
                    SweepPointNumberIdx.UiVal = i;
                    SweepPointN.UiVal = SweepPointNumberPreset[SweepPointNumberIdx.UiVal];
                    return true;
                }
            }
            return false;
        }
        // 600: Select Nex Parameter (SETUP LEVEL)
        private int SetupParamUp(double coeff)
        {
            // Setup menu stepping: button 1 steps the filter bandwidth and button 2 the sweep
            // point count, while buttons 3 and 4 have no value to step.
            switch (SelectedButton)
            {
                case 1:
                    SetFilterBwtIncr(IncrDirection.Up, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    { txtParamEdit.SelectAll(); }
                    break;
                case 2:
                    SetSweepPointIncr(IncrDirection.Up, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                    { txtParamEdit.SelectAll(); }
                    break;
                case 3:
                    // Void
                    break;
                case 4:
                    // Void
                    break;
            }
            return 0;
        }
        // 601: Select Previous Parameter (SETUP LEVEL)
        private int SetupParamDown(double coeff)
        {
            // Down-direction counterpart of SetupParamUp with the same button mapping.
            switch (SelectedButton)
            {
                case 1:
                    SetFilterBwtIncr(IncrDirection.Down, 1.0);
                    break;
                case 2:
                    SetSweepPointIncr(IncrDirection.Down, 1.0);
                    break;
                case 3:
                    // Void
                    break;
                case 4:
                    // Void
                    break;
            }
            return 0;
        }

        #region UI Resfresh Time
        // 191: SET REFRESH TIME (INCR)
        private int SetUITimeIncr(IncrDirection IncrDir, double IncrCount)
        {
            // Steps the refresh time without redrawing the plot; only the Setup2 menu is reloaded
            // to show the new value.
            UIResfreshTime.Incr(IncrDir, IncrCount);
            LoadMenuSetup2Cb((int)MenuSetup2Function.SET_UI_RESFRESH_TIME);
            return 0;
        }
        private int SetUITime(double coeff)
        {
            string param = "";
            int UiResfreshTime = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out param))
            {
                try
                {
                    // AllowThousands on its own accepts digits and the culture's group separator,
                    // so "1,500" parses as 1500 where "," is that separator, while "-5" or "2.5"
                    // throw and take the catch path.
                    UiResfreshTime = int.Parse(param, NumberStyles.AllowThousands);
                }
                catch (Exception)
                {
                    // On a parse failure the Setup2 menu reloads with NO_FUNCTION and
                    // UIResfreshTime keeps its old value.
                    LoadMenuSetup2Cb((int)MenuSetup2Function.NO_FUNCTION);
                    return 0;
                }

                UIResfreshTime.UiVal = UiResfreshTime;
            }
            LoadMenuSetup2Cb((int)MenuSetup2Function.SET_UI_RESFRESH_TIME);
            return 0;
        }
        #endregion

        // 600: Select Nex Parameter (SETUP LEVEL)
        private int Setup2ParamUp(double coeff)
        {
            // Button 1 steps the UI refresh time and button 2 the knob step ratio; button 3 steps
            // the bit-shift value only while ServiceMode is set and otherwise does nothing.
            switch (SelectedButton)
            {
                case 1:
                    SetUITimeIncr(IncrDirection.Up, 1.0);
                    break;
                case 2:
                    SetStepKnobRatioIncr(IncrDirection.Up, 1.0);
                    break;
                case 3:
                    if (ServiceMode)
                    {
                        SetBitShiftValIncr(IncrDirection.Up, 1.0);
                        if (txtParamEdit.SelectionLength == 0)
                        { txtParamEdit.SelectAll(); }
                    }
                    break;
                case 4:
                    // Void
                    break;
            }
            return 0;
        }
        // 601: Select Previous Parameter (SETUP LEVEL)
        private int Setup2ParamDown(double coeff)
        {
            // Same mapping as Setup2ParamUp, stepping down.
            switch (SelectedButton)
            {
                case 1:
                    SetUITimeIncr(IncrDirection.Down, 1.0);
                    break;
                case 2:
                    SetStepKnobRatioIncr(IncrDirection.Down, 1.0);
                    break;
                case 3:
                    if (ServiceMode)
                    {
                        SetBitShiftValIncr(IncrDirection.Down, 1.0);
                        if (txtParamEdit.SelectionLength == 0)
                        { txtParamEdit.SelectAll(); }
                    }
                    break;
                case 4:
                    // Void
                    break;
            }
            return 0;
        }
        #region STEP RATIO
        // SET STEP KNOB RATIO (INCR)
        private int SetStepKnobRatioIncr(IncrDirection IncrDir, double IncrCount)
        {
            // Steps StepKnobRatio and reloads the Setup2 menu on STEP_KNOB_RATIO; no plot redraw
            // follows.
            StepKnobRatio.Incr(IncrDir, IncrCount);
            LoadMenuSetup2Cb((int)MenuSetup2Function.STEP_KNOB_RATIO);
            return 0;
        }
        private int SetStepKnobRatio(double coeff)
        {
            string param = "";
            int step_knob = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out param))
            {
                try
                {
                    // Parsed by the same rules as SetUITime: digits and group separators only, so
                    // a sign or decimal point fails and StepKnobRatio keeps its old value.
                    step_knob = int.Parse(param, NumberStyles.AllowThousands);
                }
                catch (Exception)
                {
                    LoadMenuSetup2Cb((int)MenuSetup2Function.NO_FUNCTION);
                    return 0;
                }

                StepKnobRatio.UiVal = step_knob;
            }
            LoadMenuSetup2Cb((int)MenuSetup2Function.STEP_KNOB_RATIO);
            return 0;
        }
        #endregion

        #region ------------- TRACE FUNCTIONs ---------------
        /// <summary>
        /// Returns 0 whatever format is passed, which makes every per-format array access in this
        /// file use element 0.
        /// </summary>
        private int GetTraceMeasId(TraceFormat f)
        {
            int traceIdx = 0;

            return traceIdx;
        }
        #endregion

        #region ---- MARKER FUNCTIONS ----
        // Create an array of Marker object
        private void CreateMarkers()
        {

            // Fills markers with one new Marker per measurement trace; the array must already hold
            // at least maxTraceMeasurement slots, and this must run before any other marker method
            // dereferences an entry.
            for (int i = 0; i < maxTraceMeasurement; i++)
                markers[i] = new Marker();
        }
        /// <summary>
        /// Returns STR_MARKER_ON for an enabled marker, and "-" for a disabled one or for a number
        /// at or beyond maxTraceMeasurement.
        /// </summary>
        private string GetMarkerState(int markerNumber)
        {
            string markerState = "-";

            if (markerNumber < maxTraceMeasurement)
                if (markers[markerNumber].Enabled)
                    markerState = STR_MARKER_ON;

            return markerState;
        }
        /// <summary>
        /// Returns the index of the first selected marker, or 0 when none is selected, so a result
        /// of 0 by itself does not show whether marker 0 is really selected.
        /// </summary>
        private int GetSelectedMarker()
        {
            int SelMarker = 0;

            for (int i = 0; i < traceBundle; i++)
                for (int j = 0; j < maxTraceMeasurement; j++)
                    if (markers[j].Selected)
                        return j;


            return SelMarker;
        }
        /// <summary>
        /// Clears Selected on every marker and leaves Enabled untouched.
        /// </summary>
        private void DeselectAllMarkers()
        {
            for (int i = 0; i < traceBundle; i++)
                for (int j = 0; j < maxTraceMeasurement; j++)
                    markers[j].Selected = false;

        }
        private bool AtLeastOneMarkerEnabled()
        {
            for (int j = 0; j < maxTraceMeasurement; j++)
                if (markers[j].Enabled)
                    return true;

            return false;
        }
        /// <summary>
        /// Disables every marker and then clears every selection; the return value is always false.
        /// </summary>
        private bool AllMkOff()
        {
            // Loop on all markers to switch off
            for (int j = 0; j < maxTraceMeasurement; j++)
                markers[j].Enabled = false;

            DeselectAllMarkers();

            return false;
        }
        /// <summary>
        /// Index of the lowest-numbered enabled marker; 0 is also returned when no marker is
        /// enabled.
        /// </summary>
        private int FirstEnabledMarker()
        {
            int firstenabledmarker = 0;

            for (int j = 0; j < maxTraceMeasurement; j++)
                if (markers[j].Enabled)
                {
                    firstenabledmarker = j;
                    break;
                }

            return firstenabledmarker;
        }
        /// <summary>
        /// Cycles a marker through its states when its button is pressed, keeping at most one
        /// marker selected. An off marker becomes enabled and the only selected one, an enabled but
        /// unselected marker becomes the only selected one, and an enabled, selected marker is
        /// switched off with selection passing to the lowest-numbered marker still enabled.
        /// </summary>
        private bool UpdateMarkersState(int markerNumber)
        {

            // Marker OFF -> Enabled & Selected
            if (markers[markerNumber].Enabled == false)
            {
                markers[markerNumber].Enabled = true;

                DeselectAllMarkers();
                markers[markerNumber].Selected = true;
            }
            // Marker Enabled & Selected -> OFF
            else if (markers[markerNumber].Enabled && markers[markerNumber].Selected)
            {
                markers[markerNumber].Enabled = false;
                markers[markerNumber].Selected = false;

                // Reset an initial value Marker selected 
                SelectedMarker = 0;
                // Search the first Marker Enabled and selected
                for (int j = 0; j < maxTraceMeasurement; j++)
                    if (markers[j].Enabled)
                    {
                        markers[j].Selected = true;
                        // SelectedMarker is one-based, so selecting markers[2] stores 3, and
                        // DisplaySelMarkerFreq subtracts one again.
                        SelectedMarker = j + 1;
                        // false signals that selection moved to another marker: with markers 0 and
                        // 2 enabled and 2 selected, pressing 2 switches it off, selects marker 0,
                        // sets SelectedMarker to 1 and returns false; if no enabled marker
                        // remains, SelectedMarker stays 0 and true is returned.
                        return false;
                    }
            }
            // Marker Enabled & Non selected -> Enabled & Selected
            else if (markers[markerNumber].Enabled && markers[markerNumber].Selected == false)
            {
                markers[markerNumber].Enabled = true;

                DeselectAllMarkers();
                markers[markerNumber].Selected = true;
            }
            // Default
            else
            {
                markers[markerNumber].Enabled = false;

                DeselectAllMarkers();
                markers[markerNumber].Selected = false;

                // Reset an initial value Marker selected 
                SelectedMarker = 0;
            }
            return true;
        }
        private void DisplaySelMarkerFreq()
        {
            double markerFreq;

            // Nothing is shown while SelectedMarker is 0, meaning no marker is selected.
            if (SelectedMarker > 0)
            {
                int markerIdx = SelectedMarker - 1;
                markerFreq = markers[markerIdx].AbscissaValue;

                // Clamps the marker into the current start-stop span and writes the clamped value
                // back, so a marker at 95 with StartFrequency 100 moves to 100 before its index is
                // recomputed.
                if (markerFreq < StartFrequency.UiVal)
                {
                    markerFreq = StartFrequency.UiVal;
                    markers[markerIdx].AbscissaValue = markerFreq;
                }
                if (markerFreq > StopFrequency.UiVal)
                {
                    markerFreq = StopFrequency.UiVal;
                    markers[markerIdx].AbscissaValue = markerFreq;
                }

                // FindIdxMk maps the clamped frequency to a sweep index, keeping FreqVectorIdx
                // consistent with AbscissaValue.
                markers[markerIdx].FreqVectorIdx.UiVal = FindIdxMk(markerFreq);
                lblParamName.Text = string.Format("Mk{0} Freq.", SelectedMarker);
                // The label uses the one-based marker number, and the value is printed with
                // FREQ_FORMAT plus a MHz suffix.
                txtParamEdit.Text = string.Format("{0}MHz", markerFreq.ToString(FREQ_FORMAT));
            }
        }
        /// <summary>
        /// Update the Marker Index (MarkerIdx) related to selected / enabled Markers
        /// </summary>
        private void UpdateMkFreqIdx(int minX, int point)
        {
            // Turns each active marker's absolute sweep index into an offset within a window that
            // starts at minX and spans point samples. OrdinateValue.Imag holds the absolute index
            // once it has been saved, and 0 there means nothing is saved yet.
            for (int i = 0; i < maxTraceMeasurement; i++)
            {
                if (markers[i].Selected || markers[i].Enabled)
                {
                    // First pass, with the absolute index still in FreqVectorIdx: below the window
                    // it clamps to 0, beyond minX + point to point, and inside it is saved in Imag
                    // and replaced by its offset, so with minX 100 and point 50, index 120 saves
                    // 120 and becomes 20. Clamped markers save nothing.
                    if (markers[i].OrdinateValue.Imag == 0)
                    {
                        if (markers[i].FreqVectorIdx.UiVal < minX)
                        {
                            markers[i].FreqVectorIdx.UiVal = 0;
                        }
                        else
                        {
                            if (markers[i].FreqVectorIdx.UiVal > (minX + point))
                            {
                                markers[i].FreqVectorIdx.UiVal = point;
                            }
                            else
                            {
                                markers[i].OrdinateValue.Imag = markers[i].FreqVectorIdx.UiVal;
                                markers[i].FreqVectorIdx.UiVal = markers[i].FreqVectorIdx.UiVal - minX;
                            }
                        }
                    }
                    else
                    {
                        // Later passes read the saved absolute index, so the window can move
                        // without losing it: with 120 saved, a new minX of 110 gives 10 and a minX
                        // of 130 clamps to 0.
                        if (markers[i].OrdinateValue.Imag < minX)
                        {
                            markers[i].FreqVectorIdx.UiVal = 0;
                        }
                        else if (markers[i].OrdinateValue.Imag > (minX + point))
                        {
                            markers[i].FreqVectorIdx.UiVal = point;
                        }
                        else
                        {
                            markers[i].FreqVectorIdx.UiVal = (int)(markers[i].OrdinateValue.Imag - minX);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Repositioning of Markers
        /// </summary>
        private void RiposizionaMK()
        {
            // Reverses UpdateMkFreqIdx: each active marker with a saved absolute index gets it
            // back in FreqVectorIdx and Imag is reset to 0, so the next UpdateMkFreqIdx starts
            // from its first-pass branch; markers clamped without saving keep their clamped index.
            for (int i = 0; i < maxTraceMeasurement; i++)
            {
                if (markers[i].Selected || markers[i].Enabled)
                {
                    if (markers[i].OrdinateValue.Imag != 0)
                    {
                        markers[i].FreqVectorIdx.UiVal = (int)markers[i].OrdinateValue.Imag;
                        markers[i].OrdinateValue.Imag = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Function to enter a value directly in the selected Marker
        /// </summary>
        private int SetMkFreq(double coeff)
        {
            string param = "";
            double value = 0;
            double markerFreq = 0;
            // GetSelectedMarker returns 0 when no marker is selected, so the entry then goes to
            // markers[0].
            int markerNumber = GetSelectedMarker();

            if (ExtractNumFromString(txtParamEdit.Text, out param))
            {
                try
                {
                    value = Convert.ToDouble(param);
                    // coeff scales the typed number, so 12.5 with coeff 1 stays 12.5; a parse
                    // failure returns at once without redisplaying the marker.
                    markerFreq = value * coeff;
                }
                catch (Exception)
                {
                    return 0;
                }

                // CheckMkFrequency vets the frequency first, and the index is then derived from
                // the vetted value so AbscissaValue and FreqVectorIdx stay in step.
                markers[markerNumber].AbscissaValue = CheckMkFrequency(markerFreq);

                markers[markerNumber].FreqVectorIdx.UiVal = FindIdxMk(markers[markerNumber].AbscissaValue);
            }
            // Runs even when no number was found, so while a marker is selected the text box is
            // rewritten with its current frequency.
            DisplaySelMarkerFreq();

            // Focus returns to the text box so the next value can be typed straight away.
            this.ActiveControl = txtParamEdit;
            return 0;
        }
        /// <summary>
        /// Function to change value INCR the selected Marker
        /// </summary>
        private int SetMkFreqIncr(IncrDirection IncrDir, double IncrCount)
        {
            int markerNumber = GetSelectedMarker();

            if (markerNumber >= 0)
            {
                // Steps the sample index and caps it at the last sweep point: with SweepPointN
                // 201, a step to 201 is pulled back to 200.
                markers[markerNumber].FreqVectorIdx.Incr(IncrDir, IncrCount);
                if (markers[markerNumber].FreqVectorIdx.UiVal > SweepPointN.UiVal - 1)
                {
                    markers[markerNumber].FreqVectorIdx.UiVal = SweepPointN.UiVal - 1;
                }

                // The frequency is FreqTable at the new index scaled by MinimumSpan, and FindIdxMk
                // then derives the index again from that frequency.
                markers[markerNumber].AbscissaValue = Convert.ToDouble(FreqTable[markers[markerNumber].FreqVectorIdx.UiVal]) * MinimumSpan;

                markers[markerNumber].FreqVectorIdx.UiVal = FindIdxMk(markers[markerNumber].AbscissaValue);

                LoadMkSelFreqCb((int)MenuMarkFunction.SET_MK_FREQ);
            }
            return 0;
        }
        // 505: Increment the Markers (fast)
        private int MkFreqUp(double coeff)
        {
            SetMkFreqIncr(IncrDirection.Up, 1.0);
            return 0;
        }
        // 506: Decrement the Markers (fast)
        private int MkFreqDown(double coeff)
        {
            SetMkFreqIncr(IncrDirection.Down, 1.0);
            return 0;
        }
        private int FindMkIdx(uint MkFreqHz)
        {
            int pointsAcquired = -1;

            return pointsAcquired;
        }
        /// <summary>
        /// Gives every marker the same abscissa unit string.
        /// </summary>
        private void AssignTraceMkXlabel(string Xlabel)
        {
            for (int i = 0; i < traceBundle; i++)
                for (int j = 0; j < maxTraceMeasurement; j++)
                    markers[j].AbscissaUnit = Xlabel;
        }
        /// <summary>
        /// Sets one ordinate unit and one format type on every marker, so all markers read out in
        /// the same units.
        /// </summary>
        private void AssignTraceMkYlabel(string Ylabel, Marker.FormatTypeEnum FormatType)
        {
            for (int i = 0; i < traceBundle; i++)
                for (int j = 0; j < maxTraceMeasurement; j++)
                {
                    markers[j].OrdinateUnit = Ylabel;
                    markers[j].FormatType = FormatType;
                }
        }
        private string GenerateMkString(int TraceIdx, int MkIdx)
        {
            string temp="";

            return temp;
        }
        private void ChkActiveMkFreq()
        {
                                          
        }
        #endregion

        #region ---- MENU ----
        //****************************************************************************************
        // TRACE MENU
        //****************************************************************************************
        private void LoadMenuTrace(int SelectedParameter)
        {
            
            labelMM.Text = "TRACE";
            DimmedButton((int)BtnDimmed.NONE);

            // Six label/value pairs come first, then six button callbacks that all route to
            // MenuTraceButton, then a Func<IncrDirection, double, int>, ManageAssistant and eight
            // Func<double, int> handlers, all Fnull here; value strings are read from current
            // state, so the menu must be rebuilt whenever a shown setting changes.
            CurrentMenu = new Menu("Scale",
                                        "",
                                        "Trace",
                                        "",
                                        "Antenna Offset",
                                        EnableAntennaFact ? STR_MARKER_ON : "OFF",
                                        "Offset", 
                                        AntennaGain.UiVal.ToString("0.0"),
                                        "AVG Depth",
                                        PlotAvgDepth.UiVal.ToString(),
                                        "SPC/WTF",
                                        Convert.ToString(ViewPercentuale[PlotPercentuale.UiVal]) + "%",
                                      
                                   new Func<int, int>(MenuTraceButton),
                                   new Func<int, int>(MenuTraceButton),
                                   new Func<int, int>(MenuTraceButton),
                                   new Func<int, int>(MenuTraceButton),
                                   new Func<int, int>(MenuTraceButton),
                                   new Func<int, int>(MenuTraceButton),
                                   new Func<IncrDirection, double, int>(Fnull),
                                   new Func<int>(ManageAssistant),
                                   new Func<double, int>(Fnull),
                                   new Func<double, int>(Fnull),
                                   new Func<double, int>(Fnull),
                                   new Func<double, int>(Fnull),
                                   new Func<double, int>(Fnull),
                                   new Func<double, int>(Fnull),
                                   new Func<double, int>(Fnull),
                                   new Func<double, int>(Fnull));

            SelectedMenu = MenuList.TRACE;
            LoadMenu(CurrentMenu);
            // Calling the button handler after LoadMenu activates the requested parameter and
            // binds its Enter and knob handlers as if its button had been pressed.
            MenuTraceButton(SelectedParameter);
        }
        /// <summary>
        /// dBm takes precedence when Units_dBm is set; otherwise the antenna factor decides between
        /// dBµV/m and dBµV.
        /// </summary>
        private void ViewFormat()
        {
            if (Units_dBm == true)
            {
                TracePwrUnitsVector = TracePwrUnits.dBm;

            }
            else
            {
                if (EnableAntennaFact == true)
                {
                    TracePwrUnitsVector = TracePwrUnits.dBµV_m;
                }
                else
                {
                    TracePwrUnitsVector = TracePwrUnits.dBµV;
                }

            }
        }
        private int MenuTraceButton(int SelectedParameter)
        {

            // SelectedButton is recorded first because the stepping handlers in this file read it
            // to decide which value to change.
            SelectedButton = SelectedParameter;
            this.ActiveControl = txtParamEdit;

            switch ((MenuTraceFunction)SelectedParameter)
            {
                case MenuTraceFunction.SCALE:
                    LoadMenuScale((int)MenuScaleFunction.SET_REF_LEVEL);
                    break;
                case MenuTraceFunction.TRACE_MODE:
                    LoadMenuTraceMode((int)MenuTraceModeFunction.MENU_TRACE);
                    break;
                case MenuTraceFunction.ANTENNA_OFFSET:
                    this.lblParamName.Text = string.Format("Antenna Offset");
                    // Toggles the antenna factor, updates the units through ViewFormat and flags
                    // both hold buffers for reset, so held traces restart under the new setting.
                    if (EnableAntennaFact == true)
                    {
                        txtParamEdit.Text = "OFF";
                        EnableAntennaFact = false;
                    }
                    else
                    {
                        txtParamEdit.Text = PANForm5MHz.STR_MARKER_ON;
                        EnableAntennaFact = true;
                    }
                    ViewFormat();
                    ResetMaxHoldFlag_Demod = true;  // RESET MAX HOLD
                    ResetMinHoldFlag_Demod = true;  // RESET MIN HOLD
                    SetButtonUnderline(SelectedParameter);
                    InitPlot(false);
                    // The trace menu is rebuilt so its ON/OFF value column shows the new state.
                    LoadMenuTrace((int)MenuTraceFunction.MAIN_TRACE);
                    break;
                case MenuTraceFunction.OFFSET_ANTENNA:
                    this.lblParamName.Text = string.Format("Offset(dB)");
                    txtParamEdit.Text = AntennaGain.UiVal.ToString("0.0");
                    // Binds Enter and the knob to the antenna gain setters, so typed or stepped
                    // values go to AntennaGain.
                    CurrentMenu.EnterFunction = SetGainAntenna;
                    CurrentMenu.KnobFunction = SetGainAntennaIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case MenuTraceFunction.AVG_DEPTH:
                    this.lblParamName.Text = string.Format("AVG Depth");
                    txtParamEdit.Text = PlotAvgDepth.UiVal.ToString();
                    CurrentMenu.EnterFunction = SetAVGdepth;
                    CurrentMenu.KnobFunction = SetAVGdepthIncr;
                    CurrentMenu.UpArrFunction = SetAVGdepthUpFunc;
                    CurrentMenu.DownArrFunction = SetAVGdepthDownFunc;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case MenuTraceFunction.SPECTROGRAM:
                    this.lblParamName.Text = string.Format("SPC/WTF");
                    txtParamEdit.Text = Convert.ToString(ViewPercentuale[PlotPercentuale.UiVal]) + "%";
                    CurrentMenu.KnobFunction = SetPercentualeIncr;
                    CurrentMenu.EnterFunction = Fnull;
                    CurrentMenu.UpArrFunction = SetWTFUpFunc;
                    CurrentMenu.DownArrFunction = SetWTFDownFunc;
                    SetButtonUnderline(SelectedParameter);
                    break;
            }
            // The whole text is pre-selected for every parameter except the antenna offset value,
            // where the cursor is left where it is.
            if (txtParamEdit.SelectionLength == 0 && SelectedParameter != (int)MenuTraceFunction.OFFSET_ANTENNA)
            { txtParamEdit.SelectAll(); }
            return 0;
        }
        #endregion

      
        private void UpdateMeasStatus()
        {

            int modeCfg;
            UInt32 BIT31 = 0x80000000;

            // The config word starts from a fixed base of 0x04000000, gains optional fields by OR,
            // and is then stored in MeasurementConfig.
            modeCfg = 0x04000000;
            
               
            if (CwDbgFlg == true)
            {
                // In CW mode bit 0 is set and the stop point index goes into bits 8 and up: with
                // 201 frequency points the index is 100, which adds 0x6400 and gives 0x04006401.
                modeCfg |= 0x01;            // CW mode
                CwStopPointIdx.UiVal = (ushort)(FreqTable.Length / 2);      // stop in the middle of CW sweep
                modeCfg |= (int)(CwStopPointIdx.UiVal << 8);
            }



            if (SwapMode == true)
            {
                // Casting BIT31 to int sets the sign bit, so with SwapMode on modeCfg becomes
                // negative.
                modeCfg |= (int)BIT31;
            }


            MeasurementConfig = modeCfg;
        }


        private void UpdateTracesStatus()
        {

            int trace_status = 0;

            // ReloadDSPlib is a one-shot request: bit 0x10 is set and the flag cleared, so only
            // the next status word carries it.
            if (ReloadDSPlib == true)
            {
                trace_status |= 0x00000010;
                ReloadDSPlib = false;
            }

            // DisableOffsetFreq selects 0x20, 0x40 or both for the values 1, 2 and 3; any other
            // value adds neither bit.
            if (DisableOffsetFreq == 1)
            {
                trace_status |= 0x00000020;     // VISUALIZZAZIONE VERA  
            }
            else if (DisableOffsetFreq == 2)    
            {
                trace_status |= 0x00000040;     // VISUALIZZAZIONE RICALCOLATA
            }
            else if (DisableOffsetFreq == 3)    
            {
                trace_status |= 0x00000020;     // VISUALIZZAZIONE VERA
                trace_status |= 0x00000040;     // VISUALIZZAZIONE RICALCOLATA
            }

            // Aggiungo il gruppo delle TRACCE 
            if (TraceStateVector == TraceState.ON)
            {
                // With the trace on, one bit names the measured parameter: S11 0x1, S21 0x2, S22
                // 0x4 and S12 0x8, so bit order differs from the S-parameter order; a trace that
                // is off adds no measurement bit.
                switch (TraceMeasVector)
                {
                    case TraceMeas.S11:
                        trace_status |= 0x00000001;
                        break;
                    case TraceMeas.S21:
                        trace_status |= 0x00000002;
                        break;
                    case TraceMeas.S12:
                        trace_status |= 0x00000008;
                        break;
                    case TraceMeas.S22:
                        trace_status |= 0x00000004;
                        break;
                    default:
                        break;
                }
            }

            // TracesStatus is rebuilt from zero on each call, so bits from earlier calls do not
            // carry over.
            TracesStatus = trace_status;
        }

        //****************************************************************************************
        // SCALE MENU
        //****************************************************************************************
        private void LoadMenuScale(int SelectedParameter)
        {
            labelMM.Text = "SCALE";
            DimmedButton((int)BtnDimmed.NONE);
            
            // Value texts come from FormatRefLevel, FormatRefPos and FormatScaleString at load
            // time; ScaleParamUp and ScaleParamDown sit in slots the other menus fill with Fnull,
            // so only this menu steps values through SelectedButton there.
            CurrentMenu = new Menu("Ref. Level", FormatRefLevel(),
                                   "Ref. Position", FormatRefPos(),
                                   "Scale", FormatScaleString(),
                                   "", "",
                                   "Default", "",
                                   "- Back -", "",
                                  new Func<int, int>(MenuScaleButton),
                                  new Func<int, int>(MenuScaleButton),
                                  new Func<int, int>(MenuScaleButton),
                                  new Func<int, int>(MenuScaleButton),
                                  new Func<int, int>(MenuScaleButton),
                                  new Func<int, int>(MenuScaleButton),
                                  new Func<IncrDirection, double, int>(Fnull),
                                  new Func<int>(ManageAssistant),
                                  new Func<double, int>(Fnull),
                                  new Func<double, int>(Fnull),
                                  new Func<double, int>(Fnull),
                                  new Func<double, int>(ScaleParamUp),
                                  new Func<double, int>(ScaleParamDown),
                                  new Func<double, int>(Fnull),
                                  new Func<double, int>(Fnull),
                                  new Func<double, int>(Fnull));

            SelectedMenu = MenuList.SCALE;
            LoadMenu(CurrentMenu);

            MenuScaleButton(SelectedParameter);
        }
        private int MenuScaleButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            this.ActiveControl = txtParamEdit;


            switch ((MenuScaleFunction)SelectedParameter)
            {
                case MenuScaleFunction.SET_REF_LEVEL:
                    // The label carries FormatRefLevel2, and the edit box shows the slot 0 level
                    // with one decimal, so -20 appears as "-20.0".
                    lblParamName.Text = string.Format("Ref. Level {0}", FormatRefLevel2());
                    txtParamEdit.Text = RefLevel[GetTraceMeasId(TraceFormatVector)].UiVal.ToString("##0.0");
                    CurrentMenu.EnterFunction = SetRefLevel;
                    CurrentMenu.KnobFunction = SetRefLevelIncr;

                    SetButtonUnderline(SelectedParameter);
                    break;
                case MenuScaleFunction.SET_REF_POSITION:
                    int TraceFormat = GetTraceMeasId(TraceFormatVector);
                    lblParamName.Text = "Ref. Position";
                    txtParamEdit.Text = string.Format("{0}", FormatRefPos());
                    CurrentMenu.EnterFunction = SetRefPosition;
                    CurrentMenu.KnobFunction = SetRefPosIncr;

                    SetButtonUnderline(SelectedParameter);
                    break;
                case MenuScaleFunction.SET_POINT_PER_DIV:
                    lblParamName.Text = string.Format("Scale {0}", FormatScaleString2());

                    // The text box shows the preset value at the stored index, not the index
                    // itself, through LoadTraceFormatId.
                    int point = PointPerDivIdx[GetTraceMeasId(TraceFormatVector)].UiVal;
                    txtParamEdit.Text = LoadTraceFormatId(point);

                    CurrentMenu.EnterFunction = SetPointPerDivIdx;
                    CurrentMenu.KnobFunction = SetPointPerDivIdxIncr;

                    SetButtonUnderline(SelectedParameter);
                    break;
                case MenuScaleFunction.SET_DEFAULT_SCALE:
                    // Initialize default signal power level
                    SetRefLevelDefaultValue();
                    // Initialize default reference position
                    SetRefPositionDefaultValue();
                    // Initialize Trc Format Structure of Points per Div
                    SetPointPerDivDefaultValue();

                    // Once the three defaults are restored, the menu is reloaded on the reference
                    // level so every value column reflects them.
                    LoadMenuScale((int)MenuScaleFunction.SET_REF_LEVEL);
                    InitPlot(true);
                    break;
                case MenuScaleFunction.PARENT_MENU:
                    // Back returns to the Trace menu on its main entry.
                    LoadMenuTrace((int)MenuTraceFunction.MAIN_TRACE);
                    break;

            }
            if (txtParamEdit.SelectionLength == 0 && SelectedParameter != (int)MenuTraceFunction.OFFSET_ANTENNA)
            { txtParamEdit.SelectAll(); }
            return 0;
        }

        private string LoadTraceFormatId(int point)
        {
            string pointPerDiv = "";
            int TraceFormat = GetTraceMeasId(TraceFormatVector);
            // Reads the Log Mag preset table whatever the format and formats it as "##0.0", so 5
            // gives "5.0" and 0.5 gives "0.5".
            pointPerDiv = PointPerDiv_LogMag[point].ToString("##0.0");
        
          
            return pointPerDiv;
        }

        //****************************************************************************************
        // TRACE MODE (MIN/MAX HOLD & AVG) MENU
        //****************************************************************************************
        private void LoadMenuTraceMode(int SelectedParameter)
        {
            labelMM.Text = "TRACE";
            DimmedButton((int)BtnDimmed.NONE);
            
            // Values show ON/OFF from EnMinHold and EnMaxHold; the stepping and extra handlers are
            // all Fnull, so this menu reacts only to its buttons.
            CurrentMenu = new Menu(
                "Enable Min Hold", EnMinHold ? STR_MARKER_ON : "OFF",
                "Enable Max Hold", EnMaxHold ? STR_MARKER_ON : "OFF",
                "Reset", "Min Hold",
                "Reset", "Max Hold",
                "", "",
                "- Back -", "",
                new Func<int, int>(MenuTraceModeButton),
                new Func<int, int>(MenuTraceModeButton),
                new Func<int, int>(MenuTraceModeButton),
                new Func<int, int>(MenuTraceModeButton),
                new Func<int, int>(MenuTraceModeButton),
                new Func<int, int>(MenuTraceModeButton),
                new Func<IncrDirection, double, int>(Fnull),
                new Func<int>(ManageAssistant),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull));

            SelectedMenu = MenuList.SCALE;
            LoadMenu(CurrentMenu);

            MenuTraceModeButton(SelectedParameter);
        }
        private int MenuTraceModeButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            this.ActiveControl = txtParamEdit;
            switch ((MenuTraceModeFunction)SelectedParameter)
            {
                case MenuTraceModeFunction.SET_MIN_HOLD:
                    this.lblParamName.Text = "Enable Min Hold";
                    // Turning Min Hold on also flags its buffer for reset so it starts fresh;
                    // turning it off leaves the flag untouched.
                    if (EnMinHold == true)
                    {
                        txtParamEdit.Text = "OFF";
                        EnMinHold = false;
                    }
                    else
                    {
                        txtParamEdit.Text = PANForm5MHz.STR_MARKER_ON;
                        EnMinHold = true;
                        this.ResetMinHoldFlag_Demod = true;  // enabling MIN HOLD reset the buffer
                    }
                    // The menu is reloaded afterwards so its ON/OFF column shows the toggled
                    // state.
                    SetButtonUnderline(SelectedParameter);
                    InitPlot(false);
                    LoadMenuTraceMode((int)MenuTraceModeFunction.MENU_TRACE);
                    break;
                case MenuTraceModeFunction.SET_MAX_HOLD:
                    this.lblParamName.Text = "Enable Max Hold";
                    if (EnMaxHold == true)
                    {
                        txtParamEdit.Text = "OFF";
                        EnMaxHold = false;
                    }
                    else
                    {
                        txtParamEdit.Text = PANForm5MHz.STR_MARKER_ON;
                        EnMaxHold = true;
                        this.ResetMaxHoldFlag_Demod = true;  // enabling MAX HOLD reset the buffer
                    }
                    SetButtonUnderline(SelectedParameter);
                    InitPlot(false);
                    LoadMenuTraceMode((int)MenuTraceModeFunction.MENU_TRACE);
                    break;

                case MenuTraceModeFunction.RESET_MIN_HOLD:
                    // Reset only raises the flag and redraws; the hold setting itself stays as it
                    // was.
                    this.ResetMinHoldFlag_Demod = true;
                    InitPlot(false);
                    break;
                case MenuTraceModeFunction.RESET_MAX_HOLD:
                    this.ResetMaxHoldFlag_Demod = true;
                    InitPlot(false);
                    break;
                case MenuTraceModeFunction.AVG_DEPTH:
                    this.lblParamName.Text = string.Format("AVG Depth");
                    txtParamEdit.Text = PlotAvgDepth.UiVal.ToString();
                    CurrentMenu.EnterFunction = SetAVGdepth;
                    CurrentMenu.KnobFunction = SetAVGdepthIncr;
                    CurrentMenu.UpArrFunction = SetAVGdepthUpFunc;
                    CurrentMenu.DownArrFunction = SetAVGdepthDownFunc;
                    SetButtonUnderline(SelectedParameter);
                    break;

                case MenuTraceModeFunction.PARENT_MENU:
                    LoadMenuTrace((int)MenuTraceFunction.MAIN_TRACE);
                    break;
            }

            if (txtParamEdit.SelectionLength == 0 && SelectedParameter != (int)MenuTraceFunction.OFFSET_ANTENNA)
            { txtParamEdit.SelectAll(); }

            return 0;
        }

        #region LoadFilter
        private string LoadFilter()
        {

            // Forces fixed preset indices for TETRA, DMR and PMR and returns the matching display
            // string; any other mode keeps the current BwFilterIdx, such as one chosen with the
            // knob in Generic mode.
            if (MODE_pan == MODEPAN.TETRA)
            {
               BwFilterIdx.UiVal = 6;
            }
            else if (MODE_pan == MODEPAN.DMR)
            {
                BwFilterIdx.UiVal = 4;
            }
            else if (MODE_pan == MODEPAN.PMR)
            {
                BwFilterIdx.UiVal = 5;
            }

            return FilterBwPresetStr[BwFilterIdx.UiVal];
        }
        #endregion 
    }
}
