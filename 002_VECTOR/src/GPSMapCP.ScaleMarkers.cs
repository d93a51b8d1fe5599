/*
 * Lets the form's soft keys, knob, arrow keys and Enter key edit the scale, setup, second setup,
 * trace and CP log settings, and drives the eight on-screen markers. A LoadMenu* method builds a
 * Menu whose buttons all call one button handler. That handler records SelectedButton and binds
 * the Enter and knob functions for the chosen field. The ParamUp/ParamDown methods dispatch on
 * SelectedButton to the *Incr step methods, and the Enter handlers parse txtParamEdit through
 * ExtractNumFromString; each path then reloads its menu and usually redraws the plot. Markers live
 * in a fixed array of eight with Enabled and Selected flags, plus a separate 1-based
 * SelectedMarker field; OrdinateValue.Imag holds a marker's absolute sweep index while a windowed
 * index is in use.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data.SqlClient;
using System.Numerics;

namespace VECTOR
{
    public partial class GPSMapCP : Form,IRemoteCmd
    {
        #region scale menu
        /// <summary>
        /// set the reference level default value
        /// </summary>
        private void SetRefLevelDefaultValue()
        {
            // GetTraceMeasId returns 0 for every format, so in the code shown every per-trace
            // array here (RefLevel, RefPosition, PointPerDivIdx) is read and written at index 0.
            int tid = GetTraceMeasId(TraceFormatVector);

            RefLevel[tid].UiVal = RefLevelDefault;
            // Rounding to one decimal, away from zero at the midpoint, keeps the stored level
            // equal to what the "##0.0" display shows; a default of -10.25 becomes -10.3.
            RefLevel[tid].UiVal = Math.Round(RefLevel[tid].UiVal, 1, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// set the reference position default value
        /// </summary>
        private void SetRefPositionDefaultValue()
        {
            int tid = GetTraceMeasId(TraceFormatVector);

            // Fixed default of 8; unlike the knob and Enter paths, CheckRefPosition is not called
            // afterwards.
            RefPosition[tid].UiVal = 8;
        }

        /// <summary>
        /// compose a string with scale and unit for UI
        /// </summary>
        /// <returns></returns>
        private string FormatScaleString()
        {
            string s = "";
            string u = "";
            string valStr = "";
            double val = 0;
            int tid = 0;
            
            // initialize the string
            s = "";

            // get the trace id
            tid = GetTraceMeasId(TraceFormatVector);

            // Only LogMag produces text; for any other format valStr and u stay empty and the
            // method returns "". A LogMag preset entry of 10 at the stored index gives "10dB/div",
            // and "##0" shows no decimals.
            switch (TraceFormatVector)
            {
                case TraceFormat.LogMag:
                    u = "dB/div";
                    // PointPerDivIdx stores an index into the LogMag preset table, not the
                    // dB-per-division value itself.
                    val = PointPerDiv_LogMag[PointPerDivIdx[tid].UiVal];
                    valStr = val.ToString("##0");

                    break;
            }

            // compose the scale width the respective unit
            s = string.Format("{0}{1}", valStr, u);

            return s;
        }

        /// <summary>
        /// compose a string with scale and unit for UI
        /// </summary>
        /// <returns></returns>
        private string FormatScaleString2()
        {
            string u = "";

            // Returns only the unit suffix; Smith and any format not listed give an empty string.
            switch (TraceFormatVector)
            {
                case TraceFormat.Phase:
                    u = "°/div";

                    break;
                case TraceFormat.LogMag:
                    u = "dB/div";
                    break;
                case TraceFormat.SWR:
                    u = "SWR/div";
                    break;
                case TraceFormat.Smith:
                    break;
            }

            return u;
        }

        /// <summary>
        /// compose a string with reference level and unit for UI
        /// </summary>
        /// <returns></returns>
        private string FormatRefLevel()
        {
            string s = "";
            string u = "";
            string valStr = "";
            int tid = 0;

            // get the trace id
            tid = GetTraceMeasId(TraceFormatVector);

            // compose the format
            if (TraceFormatVector == TraceFormat.LogMag)
            {
                u = "dB";
                // RefLevel is kept at one decimal, so "##0.0" shows it exactly; -12.3 gives
                // "-12.3dB". Any non-LogMag format yields "".
                valStr = RefLevel[tid].UiVal.ToString("##0.0");
            }

            // compose the string width the respective unit
            s = string.Format("{0}{1}", valStr, u);

            return s;
        }

        /// <summary>
        /// compose a string with reference level and unit for UI
        /// </summary>
        /// <returns></returns>
        private string FormatRefLevel2()
        {
            string u = "";

            // The three checks are independent, but TraceFormatVector holds one value, so at most
            // one assigns u; any other format returns "".
            if (TraceFormatVector == TraceFormat.Phase)
            {
                u = "°";
            }
            if (TraceFormatVector == TraceFormat.LogMag)
            {
                u = "dB";
            }
            if (TraceFormatVector == TraceFormat.SWR)
            {
                u = "SWR";
            }

            return u;
        }

        /// <summary>
        /// compose a string with reference position and unit for UI
        /// </summary>
        /// <returns></returns>
        private string FormatRefPos()
        {
            string s = "";
            int tid = 0;

            // get the trace id
            tid = GetTraceMeasId(TraceFormatVector);

            // Plain number with no unit, in the current culture's format.
            s = RefPosition[tid].UiVal.ToString();

            return s;
        }

        /// <summary>
        /// increments active ref level value.
        /// </summary>
        /// <returns>0 on success</returns>
        private int SetRefLevelIncr(IncrDirection IncrDir, double IncrCount)
        {
            int tid = 0;

            // get the trace id in current page
            tid = GetTraceMeasId(TraceFormatVector);

            // increment the reference level
            RefLevel[tid].Incr(IncrDir, IncrCount);
            // The step can leave a value that is not on a one-decimal grid; rounding here brings
            // it back to what the display can show.
            RefLevel[tid].UiVal = Math.Round(RefLevel[tid].UiVal, 1, MidpointRounding.AwayFromZero);

            // check the new increment value
            CheckRefLevel();

            // update the scale menu before init plot
            InitPlotCb(false);

            // display active param value ;
            LoadScaleMenuCb(1);

            return 0;
        }

        /// <summary>
        /// increments active ref position value.
        /// </summary>
        /// <returns>0 on success</returns>
        private int SetRefPosIncr(IncrDirection IncrDir, double IncrCount)
        {
            int tid = 0;

            // get the trace id in current page
            tid = GetTraceMeasId(TraceFormatVector);

            // increment the reference position
            RefPosition[tid].Incr(IncrDir, IncrCount);

            // check the new increment value
            CheckRefPosition();

            // update the scale menu before init plot
            InitPlotCb(false);

            // display active param value ;
            LoadScaleMenuCb(2);

            return 0;
        }

        /// <summary>
        /// increments active Point per div index value.
        /// </summary>
        /// <returns>0 on success</returns>
        private int SetPointPerDivIdxIncr(IncrDirection IncrDir, double IncrCount)
        {
            int tid = 0;

            // get the trace id in current page
            tid = GetTraceMeasId(TraceFormatVector);

            // increment the point per div index
            PointPerDivIdx[tid].Incr(IncrDir, IncrCount);

            // check the new increment value
            CheckPointPerDivIdx();

            // update the scale menu before init plot
            InitPlotCb(false);

            // display active param value ;
            LoadScaleMenuCb(3);

            return 0;
        }

        /// <summary>
        /// Enter handler for the reference level: it parses the number out of txtParamEdit, stores
        /// it rounded to one decimal, runs CheckRefLevel, then reloads scale menu 1 and redraws. It
        /// returns 0 on every path.
        /// </summary>
        private int SetRefLevel(double coeff)
        {
            string s = "";
            double refLevelVariable = 0;
            int tid = 0;

            // get the trace id in current page
            tid = GetTraceMeasId(TraceFormatVector);

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    refLevelVariable = Convert.ToDouble(s);
                }
                catch (Exception ex)
                {
                    LoadMenuScale(1);
                    InitPlot(false);
                    return 0;
                }

                // The typed value goes through the same round-then-check sequence as the knob path
                // in SetRefLevelIncr.
                RefLevel[tid].UiVal = refLevelVariable;
                RefLevel[tid].UiVal = Math.Round(RefLevel[tid].UiVal, 1, MidpointRounding.AwayFromZero);

                // check the new increment value
                CheckRefLevel();
            }

            // This also runs when no number was found in the text, so the field is redrawn with
            // the current value.
            LoadMenuScale(1);
            InitPlot(false);

            return 0;
        }

        private int SetRefPosition(double coeff)
        {
            string s = "";
            double refPosVariable = 0;
            int tid = 0;

            // get the trace id in current page
            tid = GetTraceMeasId(TraceFormatVector);

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    refPosVariable = Convert.ToDouble(s);
                }
                catch (Exception ex)
                {
                    LoadMenuScale(2);
                    InitPlot(false);
                    return 0;
                }

                // The cast truncates toward zero: 7.9 is stored as 7 and -2.5 as -2.
                RefPosition[tid].UiVal = (int)refPosVariable;

                // check the new increment value
                CheckRefPosition();
            }

            LoadMenuScale(2);
            InitPlot(false);

            return 0;
        }

        /// <summary>
        /// Enter handler for points per division. The user types the per-division value, not the
        /// index, and it is mapped back to an index by exact search in the preset table.
        /// </summary>
        private int SetPointPerDivIdx(double coeff)
        {
            string s = "";
            double pointPerDiv_Var = 0;
            int tid = 0;

            // get the trace id in current page
            tid = GetTraceMeasId(TraceFormatVector);

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    pointPerDiv_Var = Convert.ToDouble(s);
                }
                catch (Exception ex)
                {
                    LoadMenuScale(3);
                    InitPlot(false);
                    return 0;
                }

                // Only an exact preset match is accepted. When nothing matches, the index stays as
                // it was and neither the menu nor the plot is reloaded, unlike the other Enter
                // handlers.
                if (SearchInPointPerDivArray(tid, pointPerDiv_Var))
                {
                    //update the display
                    LoadMenuScale(3);
                    InitPlot(false);
                }
            }

            return 0;
        }

        /// <summary>
        /// Walks the preset array for the given trace id and stores the first index whose value
        /// equals PointPerDiv. With presets {1, 2, 5, 10}, 5 sets index 2 and returns true; 4
        /// returns false and changes nothing.
        /// </summary>
        private bool SearchInPointPerDivArray(int TraceFormatId, double PointPerDiv)
        {
            double[] array2Search;

            // get the preset array of the selected test parameter
            array2Search = PointPerDivPreset[TraceFormatId];

            for (int i = 0; i < array2Search.Length; i++)
            {
                // This is a plain == on doubles, so a typed value matches only if it parses to the
                // same binary value as the preset entry.
                if (PointPerDiv == array2Search[i])
                {
                    PointPerDivIdx[TraceFormatId].UiVal = i;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// sets the point per div index to the nearest value preset in the array
        /// </summary>
        /// <param name="TraceFormatId"></param>
        /// <param name="TraceIndex"></param>
        /// <param name="PointPerDiv"></param>
        /// <returns></returns>
        private bool FindNearPointPerDivValue(int TraceFormatId, int TraceIndex, double PointPerDiv)
        {
            int tmpVal = -1;
            double diffhi, difflow;
            double[] array2Search;

            // get the preset array of the selected test parameter
            array2Search = PointPerDivPreset[TraceFormatId];

            // Reads array2Search[0] unconditionally, so the preset array must hold at least one
            // entry. The bracketing below assumes ascending order. Below the first entry gives
            // index 0; above the last gives the last index.
            if (PointPerDiv < array2Search[0])
            {
                tmpVal = 0;
            }
            else if (PointPerDiv > array2Search[array2Search.Length - 1])
            {
                tmpVal = array2Search.Length - 1;
            }
            else
            {
                // Stops at an exact hit or at the first pair of neighbours that brackets the
                // value.
                for (int i = 0; i < array2Search.Length; i++)
                {
                    if (PointPerDiv == array2Search[i])
                    {
                        tmpVal = i;
                        break;
                    }

                    if ((i < (array2Search.Length - 1)) && (PointPerDiv > array2Search[i]) && (PointPerDiv < array2Search[i + 1]))
                    {
                        difflow = PointPerDiv - array2Search[i];
                        diffhi = array2Search[i + 1] - PointPerDiv;

                        // Ties go to the upper neighbour because the test is strict. With {1, 2,
                        // 5, 10}, 3 gives difflow 1 and diffhi 2, so index 1; 3.5 gives 1.5 and
                        // 1.5, so index 2.
                        if (difflow < diffhi)
                        {
                            tmpVal = i;
                            break;
                        }
                        else
                        {
                            tmpVal = i + 1;
                            break;
                        }
                    }
                }
            }

            // tmpVal is still -1 only if no branch above picked an index; the stored index is then
            // left unchanged.
            if (tmpVal >= 0)
            {
                PointPerDivIdx[TraceFormatId].UiVal = tmpVal;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Up-arrow handler for the scale menu. It applies one knob step to the field chosen by
        /// SelectedButton (1 to 3); any other button does nothing. Selecting the text afterwards
        /// lets the next keystrokes replace the shown value.
        /// </summary>
        private int ScaleParamUp(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    SetRefLevelIncr(IncrDirection.Up, 1);

                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();

                    break;

                case 2:
                    SetRefPosIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();

                    break;

                case 3:
                    SetPointPerDivIdxIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();

                    break;
            }

            return 0;
        }

        /// <summary>
        /// Down-arrow counterpart of ScaleParamUp, with the same button numbering and the same text
        /// selection after each step.
        /// </summary>
        private int ScaleParamDown(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    SetRefLevelIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    break;

                case 2:
                    SetRefPosIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();

                    break;

                case 3:
                    SetPointPerDivIdxIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();

                    break;
            }

            return 0;
        }

        #endregion scale menu

        #region setup menu

        /// <summary>
        /// Format the text for filter bandwidth menu
        /// </summary>
        /// <returns></returns>
        private string FormatFilterBwt()
        {
            string s;

            // BwFilterIdx.UiVal indexes the display strings; SetFilterBwt uses the same index on
            // FilterBwPreset, so the two tables are read in step.
            s = string.Format("filter: {0}", FilterBwPresetStr[BwFilterIdx.UiVal]);

            return s;
        }

        private string FormatFilterBwtAvg()
        {
            string s;

            // The average count is written as a fixed 1 in this text.
            s = string.Format("avg {0}  filter: {1}", 1, FilterBwPresetStr[BwFilterIdx.UiVal]);

            return s;
        }

        /// <summary>
        /// increments active filter BW value.
        /// </summary>
        /// <returns>0 on success</returns>
        private int SetFilterBwtIncr(IncrDirection IncrDir, double IncrCount)
        {
            // The bandwidth index moves only in Generic mode. In other modes the knob just refreshes
            // the menu and plot.
            if (MODE_pan == MODEPAN.Generic)
            {
                // Only the index moves here; Filter_Bw.UiVal is not reassigned on this path,
                // whereas SetFilterBwt copies the preset value into it.
                BwFilterIdx.Incr(IncrDir, IncrCount);
            }

            // display active param value ;
            LoadMenuSetupCb(1);
            // update label freq
            SetLabelFreqPlotCb();
            // get new trace
            InitPlotCb(false);

            return 0;
        }

        /// <summary>
        /// increments active sweep point number value.
        /// </summary>
        /// <returns>0 on success</returns>
        private int SetSweepPointIncr(IncrDirection IncrDir, double IncrCount)
        {
            try
            {
                // The index moves first and the point count is then read from the preset table at
                // the new index, so the count always matches an entry of SweepPointNumberPreset.
                SweepPointNumberIdx.Incr(IncrDir, IncrCount);
                SweepPointN.UiVal = SweepPointNumberPreset[SweepPointNumberIdx.UiVal];

                // display active param value ;
                LoadMenuSetupCb(2);
                // update the range in the window trace 
                InitPlotCb(true);
            }
            catch (SystemException ex)
            {
            }



            return 0;
        }

        /// <summary>
        /// Exact lookup: when freq equals a preset bandwidth, BwFilterIdx points at it and the
        /// method returns true; otherwise nothing changes.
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
        /// Snaps down to the preset at or below freq, assuming FilterBwPreset is ascending. With
        /// {10, 30, 100}, 50 gives index 1, 100 matches the last-entry check and gives index 2, and
        /// 5 or 150 return false with no change.
        /// </summary>
        private bool SearchNearInBWArray(int freq)
        {
            for (int i = 0; i < FilterBwPreset.Length - 1; i++)
            {
                if ((freq >= FilterBwPreset[i]) && (freq < FilterBwPreset[i + 1]))
                {
                    BwFilterIdx.UiVal = i;
                    return true;
                }
            }

            if (freq == FilterBwPreset[FilterBwPreset.Length - 1])
            {
                BwFilterIdx.UiVal = FilterBwPreset.Length - 1;
                return true;
            }


            return false;
        }

        private int SetFilterBwt(double coeff)
        {
            int freqBw = 0;
            double filterBw = 0;
            string s = "";
            string u = "";

            // Both a number and a unit suffix must be found in the text; otherwise only the menu,
            // the frequency label and the plot are refreshed.
            if (ExtractNumFromString(txtParamEdit.Text, out s) && ExtractUnitMeasureFromString(txtParamEdit.Text, out u))
            {
                try
                {
                    filterBw = Convert.ToDouble(s);
                    // coeff scales the number before the unit is applied. Rounding to six decimals
                    // removes floating noise from the multiply before the integer casts below.
                    filterBw *= coeff;
                    filterBw = Math.Round(filterBw, 6);
                }
                catch (Exception ex)
                {
                    // display active param value ;
                    LoadMenuSetupCb(1);
                    InitPlot(false);
                    return 0;
                }

                // "k" multiplies by 1000, "M" by freqDivisor, and any other suffix leaves the
                // number as is. With coeff 1, "30k" gives 30000. The cast truncates, so 1.5 with
                // no multiplier becomes 1.
                switch (u)
                {
                    case "k":
                        freqBw = (int)(filterBw * 1000);
                        break;
                    case "M":
                        freqBw = (int)(filterBw * freqDivisor);
                        break;
                    default:
                        freqBw = (int)filterBw;
                        break;
                }

                // The search sets BwFilterIdx, and Filter_Bw then copies the preset value at that
                // index. On failure both are left unchanged.
                if (SearchNearInBWArray(freqBw) == true)
                {
                    Filter_Bw.UiVal = FilterBwPreset[BwFilterIdx.UiVal];
                }

            }

            // display active param value ;
            LoadMenuSetupCb(1);
            // update label freq
            SetLabelFreqPlotCb();
            InitPlot(false);

            return 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="PointNumber"></param>
        /// <returns>false on error</returns>
        /// <returns>true on OK</returns>
        private bool SearchInPointNumberArray(int PointNumber)
        {
            // Exact match only; both the preset index and the point count are updated together.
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

        private int SetSweepPoint(double coeff)
        {
            string s = "";
            int fpoint = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    // AllowThousands accepts the current culture's group separator, so in en-US
                    // "1,001" parses to 1001. No sign or decimal point is allowed, so "-5" or
                    // "10.5" throw and take the catch path.
                    fpoint = int.Parse(s, NumberStyles.AllowThousands);
                }
                catch (Exception ex)
                {
                    // display active param value ;
                    LoadMenuSetupCb(2);
                    // update the range in the window trace 
                    InitPlot(true);
                    return 0;
                }

                // The result is ignored: a count that is not in the preset list leaves the
                // settings unchanged, and the menu below is redrawn with the current value.
                SearchInPointNumberArray(fpoint);
            }
            // display active param value ;
            LoadMenuSetupCb(2);
            // update the range in the window trace 
            InitPlot(true);
            return 0;
        }

        /// <summary>
        /// Up-arrow handler for the setup menu: only buttons 1 (filter bandwidth) and 2 (sweep
        /// points) have a step; buttons 3 and 4 do nothing.
        /// </summary>
        private int SetupParamUp(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    SetFilterBwtIncr(IncrDirection.Up, 1); if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    break;
                case 2:
                    SetSweepPointIncr(IncrDirection.Up, 1); if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    break;
                case 3:
                    break;
                case 4:
                    break;
            }

            return 0;
        }

        private int SetupParamDown(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    // Unlike SetupParamUp, this path does not select the text in txtParamEdit
                    // after the step.
                    SetFilterBwtIncr(IncrDirection.Down, 1);
                    break;
                case 2:
                    SetSweepPointIncr(IncrDirection.Down, 1);
                    break;
                case 3:
                    break;
                case 4:
                    break;
            }

            return 0;
        }

        #endregion setup menu

        #region NSetup2 menu

        /// <summary>
        /// increments active UIResfreshTime value.
        /// </summary>
        /// <returns>0 on success</returns>
        private int SetUITimeIncr(IncrDirection IncrDir, double IncrCount)
        {
            // The step is applied to UIResfreshTime directly; only setup2 menu item 1 is reloaded,
            // with no plot redraw.
            UIResfreshTime.Incr(IncrDir, IncrCount);

            // display active param value ;
            LoadMenuSetup2Cb(1);

            return 0;
        }

        private int SetUITime(double coeff)
        {
            string s = "";
            int fpoint = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    // Same integer parsing rules as SetSweepPoint: group separators are allowed,
                    // but signs and decimal points make the parse throw.
                    fpoint = int.Parse(s, NumberStyles.AllowThousands);
                }
                catch (Exception ex)
                {
                    // display active param value ;
                    LoadMenuSetup2Cb(0);
                    return 0;
                }

                // set the resfresh time
                UIResfreshTime.UiVal = fpoint;
            }

            // display active param value ;
            LoadMenuSetup2Cb(1);

            return 0;
        }

        /// <summary>
        /// Up-arrow handler for the second setup menu. Button 1 steps the UI refresh time and
        /// button 2 the knob step ratio. Button 3 acts only when ServiceMode is set; button 4 does
        /// nothing.
        /// </summary>
        private int Setup2ParamUp(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    SetUITimeIncr(IncrDirection.Up, 1); break;
                case 2:
                    SetStepKnobRatioIncr(IncrDirection.Up, 1);
                    break;
                case 3:
                    if (ServiceMode)
                    {
                        SetBitShiftValIncr(IncrDirection.Up, 1);

                        if (txtParamEdit.SelectionLength == 0)
                            txtParamEdit.SelectAll();
                    }
                    break;
                case 4:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Down-arrow counterpart of Setup2ParamUp, with the same ServiceMode condition on button
        /// 3.
        /// </summary>
        private int Setup2ParamDown(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    SetUITimeIncr(IncrDirection.Down, 1);
                    break;
                case 2:
                    SetStepKnobRatioIncr(IncrDirection.Down, 1);
                    break;
                case 3:
                    if (ServiceMode)
                    {
                        SetBitShiftValIncr(IncrDirection.Down, 1);
                        if (txtParamEdit.SelectionLength == 0)
                            txtParamEdit.SelectAll();
                    }
                    break;
                case 4:
                    break;
            }
            return 0;
        }

        private int SetStepKnobRatioIncr(IncrDirection IncrDir, double IncrCount)
        {
            // Knob step for StepKnobRatio; menu item 2 of the second setup menu is reloaded to
            // show the new value.
            StepKnobRatio.Incr(IncrDir, IncrCount);

            // display active param value ;
            LoadMenuSetup2Cb(2);

            return 0;
        }

        /// <summary>
        /// Enter handler for the knob step ratio, with the same parse, failure and reload rules as
        /// SetUITime, but it reloads menu item 2.
        /// </summary>
        private int SetStepKnobRatio(double coeff)
        {
            string s = "";
            int fpoint = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    fpoint = int.Parse(s, NumberStyles.AllowThousands);
                }
                catch (Exception ex)
                {
                    // display active param value ;
                    LoadMenuSetup2Cb(0);
                    return 0;
                }

                // set the step knob ratio
                StepKnobRatio.UiVal = fpoint;
            }

            // display active param value ;
            LoadMenuSetup2Cb(2);

            return 0;
        }

        #endregion NSetup2 menu

        #region trace

        /// <summary>
        /// get the measurement id of the trace
        /// </summary>
        /// <returns></returns>
        private int GetTraceMeasId(TraceFormat f)
        {
            // Returns 0 whatever format is passed, which is why every per-trace lookup in this
            // file lands on index 0.
            int tr_id = 0;

            return tr_id;
        }
        #endregion trace

        /// <summary>
        /// create 8 instance of class Marker
        /// </summary>
        private void CreateMarkers()
        {
            // create 8 instance of Marker class
            for (int i = 0; i < 8; i++)
            {
                // Must run before any other marker method here, since they all dereference
                // markers[0] to markers[7]; the markers array needs at least eight slots.
                markers[i] = new Marker();
            }
        }

        private string GetMarkerState(int markerNumber)
        {
            string state = "-";

            // Only the upper bound is checked: an index of 8 or more gives "-", while a negative
            // index would throw.
            if (markerNumber < 8)
            {
                if (markers[markerNumber].Enabled == true)
                {
                    state = STR_MARKER_ON;
                }
            }

            return state;
        }

        private int GetSelectedMarker()
        {
            // The outer loop runs once. The lowest index with Selected set is returned, and 0 is
            // returned when none is selected, so "nothing selected" and "marker 0 selected" give
            // the same result.
            for (int t = 0; t < 1; t++)
            {
                for (int i = 0; i < 8; i++)
                {
                    if (markers[i].Selected == true)
                    {
                        // return select marker id
                        return i;
                    }
                }
            }

            // default marker 1
            return 0;
        }

        /// <summary>
        /// desect all the markers
        /// </summary>
        private void DeselectAllMarkers()
        {
            for(int t = 0 ; t < 1 ; t++)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Only the Selected flags are cleared; Enabled and SelectedMarker are left as
                    // they are.
                    markers[i].Selected = false;
                }
            }
        }

        private bool AtLeastOneMarkerEnabled()
        {
            // Returns at the first enabled marker found; false only after all eight are checked.
            for (int i = 0; i < 8; i++)
            {
                if (markers[i].Enabled == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// update the status of the markers
        /// </summary>
        /// <returns></returns>
        private bool AllMkOff()
        {
            // Clears Enabled and then, through DeselectAllMarkers, Selected on all eight markers.
            // SelectedMarker is not touched, and the method always returns false.
            for (int i = 0; i < 8; i++)
            {
                markers[i].Enabled = false;
            }

            DeselectAllMarkers();

            return false;
        }

        /// <summary>
        /// looks for the first enable marker in the list
        /// </summary>
        /// <returns></returns>
        private int FirstEnabledMarker()
        {
            // Starts at 0, so "no marker enabled" and "marker 0 is the first enabled" both return
            // 0.
            int markerId = 0;

            // default
            for (int i = 0; i < 8; i++)
            {
                if (markers[i].Enabled == true)
                {
                    markerId = i;
                    break;
                }
            }

            return markerId;
        }

        /// <summary>
        /// update marker status in markers
        /// </summary>
        /// <param name="markerNumber"></param>
        private bool UpdateMarkersState(int markerNumber)
        {
            //test the status
            if (markers[markerNumber].Enabled == false)
            {
                // case 1
                markers[markerNumber].Enabled = true;
                // Turning a marker on makes it the only selected marker; SelectedMarker is not
                // changed on this path.
                DeselectAllMarkers();
                markers[markerNumber].Selected = true;
            }
            else
            {
                if ((markers[markerNumber].Enabled == true) &&
                    (markers[markerNumber].Selected == true))
                {
                    // case 2
                    markers[markerNumber].Enabled = false;
                    markers[markerNumber].Selected = false;
                    // This is reset before the search, so SelectedMarker stays 0 if every marker
                    // is now off. The 0-based i is stored as i + 1, because
                    // DisplaySelMarkerFreq reads SelectedMarker as 1-based.
                    SelectedMarker = 0;

                    // select one marker in the list
                    for (int i = 0; i < 8; i++)
                    {
                        if (markers[i].Enabled == true)
                        {
                            markers[i].Selected = true;
                            SelectedMarker = i + 1;
                            // Selection passes to the lowest-numbered enabled marker. If
                            // markers[2] and markers[5] are on and markers[5] is turned off,
                            // markers[2] becomes selected, SelectedMarker becomes 3, and false is
                            // returned. With no enabled marker left, the loop ends and true is
                            // returned.
                            return false;
                        }
                    }
                }
                else
                {
                    if ((markers[markerNumber].Enabled == true) && (markers[markerNumber].Selected == false))
                    {
                        // case 3
                        markers[markerNumber].Enabled = true;
                        DeselectAllMarkers();
                        // A marker that is on but not selected stays on and takes the selection
                        // from all the others.
                        markers[markerNumber].Selected = true;
                    }
                    else
                    {
                        // case 4
                        markers[markerNumber].Enabled = false;
                        DeselectAllMarkers();
                        markers[markerNumber].Selected = false;
                        SelectedMarker = 0;
                    }
                }
            }

            return true;
        }
        private void DisplaySelMarkerFreq()
        {
            // SelectedMarker is 1-based, and 0 means nothing is shown. A value of 3 reads
            // markers[2] and labels the field "Mk3 Freq.".
            if (SelectedMarker > 0)
            {
                int markerIdx = SelectedMarker - 1;

                // get the marker frequency
                double markerFreq = markers[markerIdx].AbscissaValue;

                // relimit marker related to range start stop
                if (markerFreq < StartFrequency.UiVal)
                {
                    // The clamp is written back to the marker, so its stored frequency changes
                    // too. With a start of 100 and a marker at 95, both become 100.
                    markerFreq = StartFrequency.UiVal;
                    markers[markerIdx].AbscissaValue = markerFreq;
                }
                if (markerFreq > StopFrequency.UiVal)
                {
                    markerFreq = StopFrequency.UiVal;
                    markers[markerIdx].AbscissaValue = markerFreq;
                }

                // The sweep index is recomputed from the clamped frequency so that index and
                // frequency agree.
                markers[markerIdx].FreqVectorIdx.UiVal = FindIdxMk(markerFreq);

                // marker selected update UI
                lblParamName.Text = string.Format("Mk{0} Freq.", SelectedMarker);
                // The text always carries the MHz suffix, with the value formatted through
                // FREQ_FORMAT.
                txtParamEdit.Text = string.Format("{0}MHz", markerFreq.ToString(FREQ_FORMAT));
            }
        }

        /// <summary>
        /// Turns each active marker's absolute sweep index into an index relative to a window
        /// starting at minX and point entries wide. While converted, the absolute index is kept in
        /// OrdinateValue.Imag; 0 there means nothing is stored.
        /// </summary>
        private void UpdateMkFreqIdx(int minX, int point)
        {
            for (int i = 0; i < 8; i++)
            {
                if (markers[i].Selected == true || markers[i].Enabled == true)
                {
                    if (markers[i].OrdinateValue.Imag == 0)
                    {
                        // Markers outside the window are pinned to 0 or to point, and nothing is
                        // stored in Imag, so RiposizionaMK leaves these indices as pinned.
                        if (markers[i].FreqVectorIdx.UiVal < minX)
                            markers[i].FreqVectorIdx.UiVal = 0;
                        else if (markers[i].FreqVectorIdx.UiVal > minX + point)
                            markers[i].FreqVectorIdx.UiVal = point;
                        else
                        {
                            // With minX 100, point 50 and index 120, Imag stores 120 and the index
                            // becomes 20.
                            markers[i].OrdinateValue.Imag = markers[i].FreqVectorIdx.UiVal;
                            markers[i].FreqVectorIdx.UiVal = markers[i].FreqVectorIdx.UiVal - minX;
                        }
                    }
                    else
                    {
                        // Later calls start from the saved absolute index, so moving the window
                        // does not compound: with Imag 120 and minX 110, the index becomes 10.
                        if (markers[i].OrdinateValue.Imag < minX)
                            markers[i].FreqVectorIdx.UiVal = 0;
                        else if (markers[i].OrdinateValue.Imag > minX + point)
                            markers[i].FreqVectorIdx.UiVal = point;
                        else
                            markers[i].FreqVectorIdx.UiVal = (int)(markers[i].OrdinateValue.Imag - minX);
                    }
                }
            }
        }

        /// <summary>
        /// Undoes UpdateMkFreqIdx: any active marker with a stored absolute index gets it back, and
        /// Imag is cleared to 0 so the next windowing pass starts fresh.
        /// </summary>
        private void RiposizionaMK()
        {
            for (int i = 0; i < 8; i++)
            {
                if (markers[i].Selected == true || markers[i].Enabled == true)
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
        /// Enter handler for the marker frequency. It parses the typed number and multiplies it by
        /// coeff ("12.5" with coeff 1 gives 12.5). It then limits the result through
        /// CheckMkFrequency, finds the matching sweep index and redisplays the marker.
        /// </summary>
        private int SetMkFreq(double coeff)
        {
            string s = "";
            double DVal = 0;
            double CoeffVal = 0;
            int IdMk = 0;

            // The marker is found here by its Selected flag, while DisplaySelMarkerFreq below
            // reads the SelectedMarker field; the two must name the same marker for the edited
            // value to be the one shown.
            IdMk = GetSelectedMarker();
            if (ExtractNumFromString(txtParamEdit.Text, out s) == true)
            {
                try
                {
                    DVal = Convert.ToDouble(s);
                    CoeffVal = DVal * coeff;
                }
                catch (Exception ex)
                {
                    // A failed parse returns at once, without redisplaying the field or moving
                    // focus.
                    return 0;
                }
                // relimit marker related to range start stop
                markers[IdMk].AbscissaValue = CheckMkFrequency(CoeffVal);
                markers[IdMk].FreqVectorIdx.UiVal = FindIdxMk(markers[IdMk].AbscissaValue);
            }

            DisplaySelMarkerFreq();

            // Focus goes back to the edit box so the next keystrokes and Enter land there.
            this.ActiveControl = txtParamEdit;
            return 0;
        }

        /// <summary>
        /// in case of Marker incremental step, update the discrete frequency value
        /// </summary>
        /// <param name="IncrDir"></param>
        /// <returns></returns>
        private int SetMkFreqIncr(IncrDirection IncrDir, double IncrCount)
        {
            int IdMk = 0;

            IdMk = GetSelectedMarker();

            if (IdMk >= 0)
            {
                // first increment the idx value
                markers[IdMk].FreqVectorIdx.Incr(IncrDir, IncrCount);

                // max index reached down the variable
                if (markers[IdMk].FreqVectorIdx.UiVal > (SweepPointN.UiVal - 1))
                {
                    markers[IdMk].FreqVectorIdx.UiVal = SweepPointN.UiVal - 1;
                }

                // update the value in MHz
                
                markers[IdMk].AbscissaValue =(Convert.ToDouble(FreqTable[markers[IdMk].FreqVectorIdx.UiVal]) * MinimumSpan);

                //relimit marker related to range start stop
                markers[IdMk].FreqVectorIdx.UiVal = FindIdxMk(markers[IdMk].AbscissaValue);

                // Refreshes the selected marker's frequency field after the step.
                LoadMkSelFreqCb(0);
            }

            return 0;
        }

        private int MkFreqUp(double coeff)
        {
            // One knob step upward on the selected marker's sweep index; MkFreqDown below does the
            // same downward.
            SetMkFreqIncr(IncrDirection.Up, 1);

            return 0;
        }

        private int MkFreqDown(double coeff)
        {
            SetMkFreqIncr(IncrDirection.Down, 1);

            return 0;
        }

        private int FindMkIdx(uint MkFreqHz)
        {
            int retVal = -1;

            return retVal;
        }

        private void AssignTraceMkXlabel(string Xlabel)
        {
            // Writes the same X unit to all eight markers, so CreateMarkers must have run first.
            for (int i = 0; i < 8; i++)
            {
                markers[i].AbscissaUnit = Xlabel;
            }
        }

        private void AssignTraceMkYlabel(string Ylabel, Marker.FormatTypeEnum FormatType)
        {
            for (int i = 0; i < 8; i++)
            {
                // Unit and format type are set together so that every marker formats its Y value
                // the same way.
                markers[i].OrdinateUnit = Ylabel;
                markers[i].FormatType = FormatType;
            }
        }

        private string GenerateMkString(int TraceIdx, int MkIdx)
        {
            string s = "";

            return s;
        }     
        private void ChkActiveMkFreq()
        {
        }

        /// <summary>
        /// MENU TRACE INTERFACE
        /// builds left side soft key buttons
        /// Test Menu: AVG depth
        /// </summary>
        /// <param name="SelectedParameter"></param>
        private void LoadMenuTrace(int SelectedParameter)
        {
            // The menu is built from six label/value pairs, with MenuTraceButton as the handler
            // for all six buttons, followed by the function slots. Antenna Offset shows
            // STR_MARKER_ON or "OFF".
            labelMM.Text = "TRACE";
            DimmedButton(0);

            CurrentMenu = new Menu("Scale","", "Trace", "", "Antenna Offset", EnableAntennaFact ? STR_MARKER_ON : "OFF",
                                          "Offset", AntennaGain.UiVal.ToString("0.0"),
                                          "AVG Depth", PlotAvgDepth.UiVal.ToString(), "", "",
                                          MenuTraceButton, MenuTraceButton, MenuTraceButton, MenuTraceButton, MenuTraceButton, MenuTraceButton,
                                          Fnull, ManageAssistant, Fnull, Fnull,Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);

            // SelectedMenu is set before LoadMenu runs, so the new menu id is already in place
            // when the keys are loaded.
            SelectedMenu = GPSMapCP.MenuList.TRACE;

            //Load Menu into the Key buttons
            LoadMenu(CurrentMenu);

            // The button handler runs after LoadMenu so that the edit field and its Enter and knob
            // bindings match the chosen parameter. A value of 0 matches no case, so only the final
            // select-all runs.
            MenuTraceButton(SelectedParameter);
        }
        private void ViewFormat()
        {
            // dBm wins whenever Units_dBm is set; otherwise the antenna factor picks dBµV/m over
            // dBµV.
            if(Units_dBm)
            {
                TracePwrUnitsVector = TracePwrUnits.dBm;
            }
            else
            {
                if (EnableAntennaFact)
                {
                    TracePwrUnitsVector = TracePwrUnits.dBµV_m;
                }
                else
                {
                    TracePwrUnitsVector = TracePwrUnits.dBµV;
                }
            }
        }
        /// <summary>
        /// handle the trace menu: uses the paramter of Load function used by the driver for remote interface
        /// </summary>
        /// <param name="SelectedParameter">Parameter function is called with </param>
        private int MenuTraceButton(int SelectedParameter)
        {
            // Stored first because the arrow-key handlers dispatch on SelectedButton.
            SelectedButton = SelectedParameter;

            this.ActiveControl = txtParamEdit;

            switch (SelectedParameter)
            {
                case 1:
                    //There is no specific scale menu, it is shown among Trace
                    //LoadMenuScale keeps up LowLevel Params, loading Trace Memus, for test purposes
                    LoadMenuScale(1);
                    break;


                case 2:
                    LoadMenuTraceMode(0);
                    break;
               

                case 3:
                    lblParamName.Text = "Antenna Offset";
                    // Toggles the antenna factor; "on" is shown with STR_MARKER_ON, the same text
                    // the marker state uses.
                    if (EnableAntennaFact)
                    {
                        txtParamEdit.Text = "OFF";
                        EnableAntennaFact = false;
                    }
                    else
                    {
                        txtParamEdit.Text = STR_MARKER_ON;
                        EnableAntennaFact = true;
                    }
                    ViewFormat();
                    // The units are recomputed and both hold-reset flags are raised before
                    // InitPlot, so the redraw sees the new state.
                    ResetMaxHoldFlag_Demod = true;
                    ResetMinHoldFlag_Demod = true;
                    SetButtonUnderline(SelectedParameter);
                    InitPlot(false);
                    // Rebuilds the menu so the button shows the new ON/OFF value. That call runs
                    // MenuTraceButton(0), so SelectedButton ends at 0 after a toggle.
                    LoadMenuTrace(0);
                    break;
                case 4:
                    lblParamName.Text = "Offset(dB)";
                    txtParamEdit.Text = AntennaGain.UiVal.ToString("0.0");
                    // Cases 4 and 5 rebind the menu's Enter and knob functions (and the arrow keys
                    // for 5), so the shared keys then edit that parameter.
                    CurrentMenu.EnterFunction = SetGainAntenna;
                    CurrentMenu.KnobFunction = SetGainAntennaIncr;
                    SetButtonUnderline(SelectedParameter);

                    break;
                case 5:
                    lblParamName.Text = "AVG Depth";
                    txtParamEdit.Text =PlotAvgDepth.UiVal.ToString();
                    CurrentMenu.EnterFunction = SetAVGdepth;
                    CurrentMenu.KnobFunction = SetAVGdepthIncr;
                    CurrentMenu.UpArrFunction = SetAVGdepthUpFunc;
                    CurrentMenu.DownArrFunction = SetAVGdepthDownFunc;
                    SetButtonUnderline(SelectedParameter);

                    break;
                case 6:
                    break;
            }
            // Button 4 is left out of the final select-all.
            if ((txtParamEdit.SelectionLength == 0) && (SelectedParameter!=4) )
            {
                txtParamEdit.SelectAll();
            }
            return 0;
        }

        /// <summary>
        /// get the string of the antenna power setting
        /// </summary>
        private string GetPowerAnt()
        {
            string result = "OFF";

            // Maps the pin setting to PinString entries 0 to 2; any other value keeps the "OFF"
            // default.
            switch (PinAntennaSet)
            {
                case GPSMapCP.PIN_FTDI.OFF:
                    result = PinString[0];
                    break;
                case GPSMapCP.PIN_FTDI.V3:
                    result = PinString[1];
                    break;
                case GPSMapCP.PIN_FTDI.V5:
                    result = PinString[2];
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// MENU CP LOG INTERFACE
        /// builds left side soft key buttons
        /// </summary>
        /// <param name="SelectedParameter"></param>
        private void LoadMenuLogGPS(int SelectedParameter)
        {
            labelMM.Text = "CP LOG";
            DimmedButton(0);

            // Six label/value pairs for the CP log buttons, all handled by MenuLogGPSButton, with
            // GPSParamUp and GPSParamDown in the arrow-key slots.
            CurrentMenu = new Menu("Start Log","", "Stop Log", "", "Log time", LogTimeSecsString[LogTimeIdx.UiVal],
                                          "Antenna Power", GetPowerAnt(), "Antenna Dir", CP_StepDeg.UiVal.ToString() + "°",
                                          "Ground Height", Ground_Height.UiVal.ToString() + "cm",
                                          MenuLogGPSButton, MenuLogGPSButton, MenuLogGPSButton, MenuLogGPSButton, MenuLogGPSButton, MenuLogGPSButton,
                                          Fnull, ManageAssistant, Fnull, Fnull, Fnull, GPSParamUp, GPSParamDown, Fnull, Fnull, Fnull);

            // This menu registers itself as MenuList.SCALE.
            SelectedMenu = GPSMapCP.MenuList.SCALE;

            //Load Menu into the Key buttons
            LoadMenu(CurrentMenu);

            // Runs the handler for the requested button so that its field and bindings match the
            // menu just loaded.
            MenuLogGPSButton(SelectedParameter);
        }

        /// <summary>
        /// handle the log menu: uses the paramter of Load function used by the driver for remote interface
        /// </summary>
        /// <param name="SelectedParameter">Parameter function is called with </param>
        private int MenuLogGPSButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;

            this.ActiveControl = txtParamEdit;

            switch (SelectedParameter)
            {
                case 1:
                    // Buttons 1 and 2 start and stop logging directly and do not rebind Enter or
                    // the knob.
                    StartLog();
                    break;


                case 2:
                   StopLog();
                    break;


                case 3:
                    lblParamName.Text = "Log Time";
                    txtParamEdit.Text = LogTimeSecsString[LogTimeIdx.UiVal];
                    CurrentMenu.EnterFunction = SetLogTime;
                    CurrentMenu.KnobFunction = SetLogTimeIncr;

                    this.ActiveControl = txtParamEdit;
                    SetButtonUnderline(SelectedButton);

                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                case 4:
                    lblParamName.Text = "Antenna Power";
                    txtParamEdit.Text = PinString[PinIdx.UiVal];
                    CurrentMenu.EnterFunction = SetPowerAntenna;
                    CurrentMenu.KnobFunction = SetPowerAntennaIncr;

                    this.ActiveControl = txtParamEdit;

                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    SetButtonUnderline(SelectedButton);

                    break;
                case 5:
                    lblParamName.Text = "Antenna Dir";
                    txtParamEdit.Text = CP_StepDeg.UiVal.ToString() + "°";
                    // Cases 5 and 6 have no knob action (Fnull) and are edited only through Enter.
                    CurrentMenu.EnterFunction = CPSetEnter;
                    CurrentMenu.KnobFunction = Fnull;
                    txtParamEdit.SelectAll();
                    SetButtonUnderline(SelectedButton);
                    break;
                case 6:
                    lblParamName.Text = "Ground Height";
                    txtParamEdit.Text = Ground_Height.UiVal.ToString() + "cm";
                    CurrentMenu.EnterFunction = GroundSetEnter;
                    CurrentMenu.KnobFunction = Fnull;
                    txtParamEdit.SelectAll();
                    SetButtonUnderline(SelectedButton);
                    break;

            }
            if ((txtParamEdit.SelectionLength == 0) && (SelectedParameter != 4))
            {
                txtParamEdit.SelectAll();
            }
            return 0;
        }

        private int CPSetEnter(double coeff)
        {
            string s = "";
            int fpoint = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    // Convert.ToInt16 throws FormatException for "12.5" and OverflowException for
                    // "40000"; both are SystemExceptions and are caught, so nothing changes.
                    fpoint = Convert.ToInt16(s);
                    CP_StepDeg.UiVal = fpoint;
                    lblAntDir.Text = CP_StepDeg.UiVal.ToString() + "°";
                    // The menu is reloaded with button 5 so that the button text is refreshed and
                    // the field stays active.
                    LoadMenuLogGPS(5);
                }
                catch (System.SystemException xcp)
                {
                    string msg = xcp.Message;
                }
            }

            this.ActiveControl = txtParamEdit;
            return 0;
        }
        private int GroundSetEnter(double coeff)
        {
            string s = "";
            int fpoint = 0;

            if(ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    fpoint = Convert.ToInt16(s);
                    Ground_Height.UiVal = fpoint;
                    // This label uses " cm" with a space, while the menu value uses "cm".
                    lblGroundH.Text = Ground_Height.UiVal.ToString() +" cm";
                    LoadMenuLogGPS(6);
                }
                catch (System.SystemException xcp)
                {
                    string msg = xcp.Message;
                }
            }

            this.ActiveControl = txtParamEdit;
            return 0;
        }

        /// <summary>
        /// Only buttons 3 (log time) and 4 (antenna power) have a step, and the step's return value
        /// is passed back; GPSParamDown always returns 0.
        /// </summary>
        private int GPSParamUp(double coeff)
        {
            int res=0;

            switch (SelectedButton)
            {
                case 3:
                    res=SetLogTimeIncr(IncrDirection.Up, 1);
                    break;
                case 4:
                    res = SetPowerAntennaIncr(IncrDirection.Up, 1);
                    break;
            }
            return res;
        }

        private int GPSParamDown(double coeff)
        {
            switch (SelectedButton)
            {
                case 3:
                    SetLogTimeIncr(IncrDirection.Down, 1);
                    break;
                case 4:
                    SetPowerAntennaIncr(IncrDirection.Down, 1);
                    break;
            }

            return 0;
        }

        /// <summary>
        /// increments active antenna power value.
        /// </summary>
        /// <returns>0 on success</returns>
        private int SetPowerAntennaIncr(IncrDirection IncrDir, double IncrCount)
        {
            // PinIdx indexes PinString, and reloading button 4 shows the entry at the new index.
            PinIdx.Incr(IncrDir, IncrCount);
            LoadMenuLogGPSCb(4);
            return 0;
        }

        private int SetPowerAntenna(double coeff)
        {
            // The raw text is handed to SetPowerLblCb without any parsing here.
            SetPowerLblCb(txtParamEdit.Text);
            LoadMenuLogGPSCb(4);
            return 0;
        }
    }
}
