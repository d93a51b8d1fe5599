/*
 * Maps the numeric codes for trace measures and display formats to their enum values and back. It
 * also keeps each trace's scale settings (reference level, reference position, per-division step
 * index) and the sweep setup values (filter bandwidth index, sweep points, sweep time, per-point
 * measurement time) consistent when they change. The per-trace scale values sit in two-dimensional
 * arrays: the first index comes from GetTraceMeasId for the trace's current format, and the second
 * is the zero-based trace number taken from TraceSelected minus one. Each edit path follows the
 * same order: change the value, clamp or recompute the values that depend on it, reload the
 * affected menu entry, then redraw the plot.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace VECTOR
{
    public partial class DTFForm : Form , IRemoteCmd 
    {
        #region Support-functions
        /// <summary>
        /// Converts a one-based measure code into an S-parameter: 1 gives S11, 2 gives S21, 3 gives
        /// S12 and 4 gives S22. GetMeasureNumber undoes this mapping, so a code from 1 to 4
        /// survives a round trip through both methods unchanged.
        /// </summary>
        private TraceMeas GetTraceMeasure(int measureNumber)
        {
            // Any code outside 1 to 4, including 0 and negative numbers, falls through the switch
            // and returns Unassigned.
            TraceMeas returnValue = TraceMeas.Unassigned;

            switch (measureNumber)
            {
                case 1:
                    returnValue = TraceMeas.S11;
                    break;
                case 2:
                    returnValue = TraceMeas.S21;
                    break;
                case 3:
                    returnValue = TraceMeas.S12;
                    break;
                case 4:
                    returnValue = TraceMeas.S22;
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Inverse of GetTraceMeasure. Unassigned and any other value with no case return 0, which
        /// GetTraceMeasure in turn maps back to Unassigned.
        /// </summary>
        private int GetMeasureNumber(TraceMeas traceMeas)
        {
            int returnValue = 0;

            switch (traceMeas)
            {
                case TraceMeas.S11:
                    returnValue = 1;
                    break;
                case TraceMeas.S21:
                    returnValue = 2;
                    break;
                case TraceMeas.S12:
                    returnValue = 3;
                    break;
                case TraceMeas.S22:
                    returnValue = 4;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Converts a one-based format code from 1 to 11 into a TraceFormat. For example, 7 gives
        /// SWR and 10 gives InvSmith. Any other code returns Unassigned, and GetFormatNumber
        /// applies the reverse mapping.
        /// </summary>
        private TraceFormat GetTraceFormat(int formatNumber)
        {
            TraceFormat returnValue = TraceFormat.Unassigned;

            switch (formatNumber)
            {
                case 1:
                    returnValue = TraceFormat.LogMag;
                    break;
                case 2:
                    returnValue = TraceFormat.Smith;
                    break;
                case 3:
                    returnValue = TraceFormat.Phase;
                    break;
                case 4:
                    returnValue = TraceFormat.Delay;
                    break;
                case 5:
                    returnValue = TraceFormat.Polar;
                    break;
                case 6:
                    returnValue = TraceFormat.LinMag;
                    break;
                case 7:
                    returnValue = TraceFormat.SWR;
                    break;
                case 8:
                    returnValue = TraceFormat.Real;
                    break;
                case 9:
                    returnValue = TraceFormat.Imm;
                    break;
                case 10:
                    returnValue = TraceFormat.InvSmith;
                    break;
                case 11:
                    returnValue = TraceFormat.UnPhase;
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Inverse of GetTraceFormat. Unassigned and any format without a case return 0.
        /// </summary>
        private int GetFormatNumber(TraceFormat traceFormat)
        {
            int returnValue = 0;

            switch (traceFormat)
            {
                case TraceFormat.LogMag:
                    returnValue = 1;
                    break;
                case TraceFormat.Smith:
                    returnValue = 2;
                    break;
                case TraceFormat.Phase:
                    returnValue = 3;
                    break;
                case TraceFormat.Delay:
                    returnValue = 4;
                    break;
                case TraceFormat.Polar:
                    returnValue = 5;
                    break;
                case TraceFormat.LinMag:
                    returnValue = 6;
                    break;
                case TraceFormat.SWR:
                    returnValue = 7;
                    break;
                case TraceFormat.Real:
                    returnValue = 8;
                    break;
                case TraceFormat.Imm:
                    returnValue = 9;
                    break;
                case TraceFormat.InvSmith:
                    returnValue = 10;
                    break;
                case TraceFormat.UnPhase:
                    returnValue = 11;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Picks the plotter grid from the formats of the active traces. Smith-format traces need
        /// the Smith chart, and every other active format needs the standard grid.
        /// </summary>
        private void SetPlotGridType()
        {
            bool stdPlot = false;
            bool smithChart = false;
            // Only traces whose state is Active count. A hidden trace in Smith format does not
            // switch the plotter to the Smith chart.
            for (int traceIndex = 0; traceIndex < 4; traceIndex++)
            {
                if (TraceStateVector[traceIndex] == TraceState.Active)
                {
                    if (TraceFormatVector[traceIndex] == TraceFormat.Smith)
                    {
                        smithChart = true;
                    }
                    else
                    {
                        stdPlot = true;
                    }
                }
            }

            // With both flags set, the combined layout is chosen. With no active trace, both flags
            // stay false, none of the three tests match, and the standard grid is used.
            if (stdPlot && !smithChart)
            {
                plotter1.PlotType = EVRIVEX_FastPlotterControl.PlotTypeEnum.Stantdard;
                return;
            }

            if (!stdPlot && smithChart)
            {
                plotter1.PlotType = EVRIVEX_FastPlotterControl.PlotTypeEnum.SmithChart;
                return;
            }

            if (stdPlot && smithChart)
            {
                plotter1.PlotType = EVRIVEX_FastPlotterControl.PlotTypeEnum.StandardAndSmithChart;
                return;
            }

            // Standard default
            plotter1.PlotType = EVRIVEX_FastPlotterControl.PlotTypeEnum.Stantdard;
        }

        /// <summary>
        /// Fits the scale of the selected trace to its current data. It finds the minimum and
        /// maximum of the plotted values, then sets the reference level, the reference position and
        /// the per-division step to match. Results are written only for LogMag, SWR and Phase
        /// traces.
        /// </summary>
        private void SetAutoscale()
        {
            // TraceSelected is one-based, while the trace arrays and plotter1.YdataList are
            // indexed from zero.
            int tec = (TraceSelected - 1);
            bool maxFound = false;
            bool minFound = false;
            // Start values for the search: Max begins below and Min above any value they are
            // compared with. A found flag becomes true only when a data point beats the start
            // value, so an empty data array leaves both flags false and nothing is changed.
            BasicCplx Max = new BasicCplx(-400, -400);
            BasicCplx Min = new BasicCplx(400, 400);

            // Cerca Min e Max sul trace selezionato
            int index = -1;
            // Selects the row of RefLevel, RefPosition and PointPerDivIdx that holds the settings
            // for this trace's current format.
            index = GetTraceMeasId(TraceFormatVector[tec]);

            switch (TraceFormatVector[tec])
            {
                // Magnitude-style formats search only the real part of each point.
                case TraceFormat.LogMag:
                case TraceFormat.Phase:
                case TraceFormat.SWR:
                    for (int i = 0; i < plotter1.YdataList[tec].Length; i++)
                    {
                        if (Max.Real < plotter1.YdataList[tec][i].Real)
                        {
                            Max.Real = plotter1.YdataList[tec][i].Real;
                            maxFound = true;
                        }
                        if (Min.Real > plotter1.YdataList[tec][i].Real)
                        {
                            Min.Real = plotter1.YdataList[tec][i].Real;
                            minFound = true;
                        }
                    }
                    break;
                // The Smith case tracks real and imaginary extremes but never sets maxFound or
                // minFound, so the block below applies nothing to a Smith trace.
                case TraceFormat.Smith:
                    for (int i = 0; i < plotter1.YdataList[tec].Length; i++)
                    {
                        if (Max.Real < plotter1.YdataList[tec][i].Real)
                        {
                            Max.Real = plotter1.YdataList[tec][i].Real;
                        }
                        if (Max.Imag < plotter1.YdataList[tec][i].Imag)
                        {
                            Max.Imag = plotter1.YdataList[tec][i].Imag;
                        }
                        if (Min.Real > plotter1.YdataList[tec][i].Real)
                        {
                            Min.Real = plotter1.YdataList[tec][i].Real;
                        }
                        if (Min.Imag > plotter1.YdataList[tec][i].Imag)
                        {
                            Min.Imag = plotter1.YdataList[tec][i].Imag;
                        }
                    }
                    break;
            }

            double range = 0;

            // Formats with no case in the switch above, such as Delay or Polar, also leave the
            // flags false and skip this block.
            if (maxFound && minFound)
            {
                switch (TraceFormatVector[tec])
                {
                    case TraceFormat.Smith:
                        break;
                    case TraceFormat.LogMag:
                    case TraceFormat.SWR:
                        // The largest value becomes the reference level, rounded to one decimal.
                        // For example, a peak of -3.26 gives -3.3.
                        RefLevel[index, tec].UiVal = Max.Real; // set reference level
                        RefLevel[index, tec].UiVal = Math.Round(RefLevel[index, tec].UiVal, 1, MidpointRounding.AwayFromZero);
                        CheckRefLevel(tec);
                        // The reference level is pinned at the top position, so the trace hangs
                        // below its highest point.
                        RefPosition[index, tec].UiVal = RefPosition[index, tec].MaxVal; // reference level position
                        CheckRefPosition(tec);
                        // Spreads the data over ten divisions. For example, with a maximum of -3
                        // and a minimum of -43, the range is 4 per division, and
                        // FindNearPointPerDivValue then picks the preset step closest to 4.
                        range = (Max.Real - Min.Real) / 10; // get charcterization value per div
                        FindNearPointPerDivValue(index, tec, range);
                        break;
                    case TraceFormat.Phase:
                        // Phase keeps a fixed reference of zero instead of using the data maximum.
                        RefLevel[index, tec].UiVal = 0; // set reference level
                        RefLevel[index, tec].UiVal = Math.Round(RefLevel[index, tec].UiVal, 1, MidpointRounding.AwayFromZero);
                        CheckRefLevel(tec);
                        // The reference position is set to half the span between the position
                        // limits, so zero phase sits in the middle of the grid.
                        RefPosition[index, tec].UiVal = (RefPosition[index, tec].MaxVal - RefPosition[index, tec].MinVal) / 2; // reference level position
                        CheckRefPosition(tec);
                        range = (Max.Real - Min.Real) / 10; // get charcterization value per div
                        FindNearPointPerDivValue(index, tec, range);
                        break;
                }
            }
        }
        #endregion

        #region Support-Functions relative all'autoscale and to the scale menu
        /// <summary>
        /// Clamps the reference level of one trace to the range allowed by its format, then rounds
        /// it to one decimal. Smith, and any format without a case here, keep both limits at 0, so
        /// the value is forced to 0.
        /// </summary>
        private void CheckRefLevel(int traceIndex)
        {
            double minRefLevel = 0;
            double maxRefLevel = 0;

            switch (TraceFormatVector[traceIndex])
            {
                case TraceFormat.LogMag:
                    minRefLevel = RefLevelDbMin; maxRefLevel = 100;
                    break;
                case TraceFormat.Phase:
                    minRefLevel = RefLevelDegMin; maxRefLevel = RefLevelDegMax;
                    break;
                case TraceFormat.SWR:
                    minRefLevel = 0; maxRefLevel = RefLevelSwrMax;
                    break;
                case TraceFormat.Smith: break;
            }

            int index = GetTraceMeasId(TraceFormatVector[traceIndex]);

            if (RefLevel[index, traceIndex].UiVal < minRefLevel) { RefLevel[index, traceIndex].UiVal = minRefLevel; }
            if (RefLevel[index, traceIndex].UiVal > maxRefLevel) { RefLevel[index, traceIndex].UiVal = maxRefLevel; }

            // Rounding happens after clamping, so the stored value always has at most one decimal,
            // even when a limit has more.
            RefLevel[index, traceIndex].UiVal = Math.Round(RefLevel[index, traceIndex].UiVal, 1, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Clamps the reference position to 0..10, the grid's division count, whatever the MinVal
        /// and MaxVal of the RefPosition entry are.
        /// </summary>
        private void CheckRefPosition(int traceIndex)
        {
            int index = GetTraceMeasId(TraceFormatVector[traceIndex]);

            if (RefPosition[index, traceIndex].UiVal < 0) { RefPosition[index, traceIndex].UiVal = 0; }
            if (RefPosition[index, traceIndex].UiVal > 10) { RefPosition[index, traceIndex].UiVal = 10; }
        }

        /// <summary>
        /// Keeps the per-division index inside the preset table for the trace's format, because
        /// FormatScaleString uses it directly as an array index.
        /// </summary>
        private void CheckPointPerDivIdx(int traceIndex)
        {
            int maxCfg = 0;
            int index = GetTraceMeasId(TraceFormatVector[traceIndex]);

            switch (TraceFormatVector[traceIndex])
            {
                case TraceFormat.LogMag: maxCfg = PointPerDiv_LogMag.Length - 1; break;
                case TraceFormat.Phase: maxCfg = PointPerDiv_Phase.Length - 1; break;
                case TraceFormat.SWR: maxCfg = PointPerDiv_SWR.Length - 1; break;
                // For Smith, and any format without a case, maxCfg stays 0, so the index is forced
                // to 0.
                case TraceFormat.Smith: break;
            }

            if (PointPerDivIdx[index, traceIndex].UiVal < 0) { PointPerDivIdx[index, traceIndex].UiVal = 0; }
            if (PointPerDivIdx[index, traceIndex].UiVal > maxCfg) { PointPerDivIdx[index, traceIndex].UiVal = maxCfg; }
        }
        // Set the scale parameters but not refresh the UI
        private void SetScaleDefaultParameter()
        {
            int index = 0;

            // Sets the LogMag and Phase rows for all four traces to reference 0, position 10 and
            // step index 3. The rows for other formats are left as they are.
            for (int trace = 0; trace < 4; trace++)
            {
                index = GetTraceMeasId(TraceFormat.LogMag);
                RefLevel[index, trace].UiVal = 0;
                RefPosition[index, trace].UiVal = 10;
                PointPerDivIdx[index, trace].UiVal = 3;

                index = GetTraceMeasId(TraceFormat.Phase);
                RefLevel[index, trace].UiVal = 0;
                RefPosition[index, trace].UiVal = 10;
                PointPerDivIdx[index, trace].UiVal = 3;
            }
        }

        /// <summary>
        /// Resets the step index for the trace's current format: 3 for LogMag and Phase, 0 for SWR.
        /// Smith returns early, and other formats leave the index unchanged.
        /// </summary>
        private void SetPointPerDivDefaultValue(int traceIndex)
        {
            int index = GetTraceMeasId(TraceFormatVector[traceIndex]);
            switch (TraceFormatVector[traceIndex])
            {
                case TraceFormat.LogMag: PointPerDivIdx[index, traceIndex].UiVal = 3; break;
                case TraceFormat.Phase: PointPerDivIdx[index, traceIndex].UiVal = 3; break;
                case TraceFormat.SWR: PointPerDivIdx[index, traceIndex].UiVal = 0; break;
                case TraceFormat.Smith: return;
            }
            if (TraceFormatVector[traceIndex] == TraceFormat.LogMag) { PointPerDivIdx[index, traceIndex].UiVal = 3; }
            if (TraceFormatVector[traceIndex] == TraceFormat.Phase) { PointPerDivIdx[index, traceIndex].UiVal = 3; }
        }

        /// <summary>
        /// Resets only the current format's reference level to 0. It does not clamp or redraw.
        /// </summary>
        private void SetRefLevelDefaultValue(int traceIndex)
        {
            int index = GetTraceMeasId(TraceFormatVector[traceIndex]);
            RefLevel[index, traceIndex].UiVal = 0;
        }

        /// <summary>
        /// Sets position 5, the middle of the 0..10 range used by CheckRefPosition.
        /// SetRefPositionFromDefaultValue uses it when isShowS11 is true.
        /// </summary>
        private void SetRefPositionForCalibrationDefaultValue(int traceIndex)
        {
            int index = GetTraceMeasId(TraceFormatVector[traceIndex]);
            RefPosition[index, traceIndex].UiVal = 5;
        }

        /// <summary>
        /// Sets position 10, the top of the range.
        /// </summary>
        private void SetRefPositionDefaultValue(int traceIndex)
        {
            int index = GetTraceMeasId(TraceFormatVector[traceIndex]);
            RefPosition[index, traceIndex].UiVal = 10;
        }

        /// <summary>
        /// Builds the per-division label from the preset table of the trace's format. For example,
        /// a LogMag step of 10 gives "10dB/div", and an SWR step of 0.5 gives "0.5SWR/div". Smith
        /// and other formats give an empty string.
        /// </summary>
        private string FormatScaleString(int traceIndex)
        {
            string scaleStr = "";
            string postfixStr = "";
            string prefixStr = "";
            double scaleParam = 0;

            int index = GetTraceMeasId(TraceFormatVector[traceIndex]);
            switch (TraceFormatVector[traceIndex])
            {
                // The "##0" pattern shows whole numbers only, while SWR steps use "##0.0" to keep
                // one decimal. ToString follows the current culture's decimal separator.
                case TraceFormat.Phase: postfixStr = "°/div"; scaleParam = PointPerDiv_Phase[PointPerDivIdx[index, traceIndex].UiVal]; prefixStr = scaleParam.ToString("##0"); break;
                case TraceFormat.LogMag: postfixStr = "dB/div"; scaleParam = PointPerDiv_LogMag[PointPerDivIdx[index, traceIndex].UiVal]; prefixStr = scaleParam.ToString("##0"); break;
                case TraceFormat.SWR: postfixStr = "SWR/div"; scaleParam = PointPerDiv_SWR[PointPerDivIdx[index, traceIndex].UiVal]; prefixStr = scaleParam.ToString("##0.0"); break;
                case TraceFormat.Smith: break;
            }

            scaleStr = string.Format("{0}{1}", prefixStr, postfixStr);

            return scaleStr;
        }

        /// <summary>
        /// Returns only the unit part of the per-division label, without the number.
        /// </summary>
        private string FormatScaleString2(int traceIndex)
        {
            string postfixStr = "";

            switch (TraceFormatVector[traceIndex])
            {
                case TraceFormat.Phase: postfixStr = "°/div"; break;
                case TraceFormat.LogMag: postfixStr = "dB/div"; break;
                case TraceFormat.SWR: postfixStr = "SWR/div"; break;
                case TraceFormat.Smith: break;
            }

            return postfixStr;
        }

        /// <summary>
        /// Formats the reference level with one decimal and a unit suffix. For example, 12.5 on a
        /// LogMag trace gives "12.5dB", and 0 on a Phase trace gives "0.0°". Formats other than
        /// Phase, LogMag and SWR give an empty string.
        /// </summary>
        private string FormatRefLevel(int traceIndex)
        {
            string scaleStr = "";
            string postfixStr = "";
            string prefixStr = "";

            int index = GetTraceMeasId(TraceFormatVector[traceIndex]);

            if (TraceFormatVector[traceIndex] == TraceFormat.Phase)
            {
                postfixStr = "°";
                double scaleParam = RefLevel[index, traceIndex].UiVal;
                prefixStr = scaleParam.ToString("##0.0");
            }

            if (TraceFormatVector[traceIndex] == TraceFormat.LogMag)
            {
                postfixStr = "dB";
                double scaleParam = RefLevel[index, traceIndex].UiVal;
                prefixStr = scaleParam.ToString("##0.0");
            }

            if (TraceFormatVector[traceIndex] == TraceFormat.SWR)
            {
                postfixStr = "SWR";
                prefixStr = RefLevel[index, traceIndex].UiVal.ToString("##0.0");
            }

            scaleStr = string.Format("{0}{1}", prefixStr, postfixStr);

            return scaleStr;
        }

        /// <summary>
        /// Unit suffix only, matching the suffixes used by FormatRefLevel.
        /// </summary>
        private string FormatRefLevel2(int traceIndex)
        {
            string postfixStr = "";

            if (TraceFormatVector[traceIndex] == TraceFormat.Phase) { postfixStr = "°"; }
            if (TraceFormatVector[traceIndex] == TraceFormat.LogMag) { postfixStr = "dB"; }
            if (TraceFormatVector[traceIndex] == TraceFormat.SWR) { postfixStr = "SWR"; }

            return postfixStr;
        }

        /// <summary>
        /// Returns the reference position as plain text, with no unit.
        /// </summary>
        private string FormatRefPos(int traceIndex)
        {
            string refPosStr = "";
            int index = GetTraceMeasId(TraceFormatVector[traceIndex]);
            refPosStr = RefPosition[index, traceIndex].UiVal.ToString();

            return refPosStr;
        }

        /// <summary>
        /// Steps the selected trace's reference level up or down by IncrCount. The return value is
        /// always 0.
        /// </summary>
        private int SetRefLevelIncr(IncrDirection IncrDir, double IncrCount)
        {
            int index = TraceSelected - 1;
            int ind_4 = GetTraceMeasId(TraceFormatVector[index]);
            RefLevel[ind_4, index].Incr(IncrDir, IncrCount);
            // The step result is rounded before CheckRefLevel, and CheckRefLevel rounds again
            // after clamping, so a clamped limit is stored rounded as well.
            RefLevel[ind_4, index].UiVal = Math.Round(RefLevel[ind_4, index].UiVal, 1, MidpointRounding.AwayFromZero);

            CheckRefLevel(index);
            // The plot is redrawn first, then menu entry 1 (reference level) is reloaded to show
            // the new value.
            InitPlotCb(false);
            LoadScaleMenuCb(1);
            return 0;
        }

        /// <summary>
        /// Steps the reference position, clamps it to 0..10, then redraws and reloads menu entry 2.
        /// </summary>
        private int SetRefPosIncr(IncrDirection IncrDir, double IncrCount)
        {
            int index = TraceSelected - 1;
            int ind_4 = GetTraceMeasId(TraceFormatVector[index]);
            RefPosition[ind_4, index].Incr(IncrDir, IncrCount);

            CheckRefPosition(TraceSelected - 1);
            InitPlotCb(false);
            LoadScaleMenuCb(2);
            return 0;
        }

        /// <summary>
        /// Steps the per-division index and clamps it to the preset table before the plot reads it
        /// through FormatScaleString.
        /// </summary>
        private int SetPointPerDivIdxIncr(IncrDirection IncrDir, double IncrCount)
        {
            int index = TraceSelected - 1;
            int ind_4 = GetTraceMeasId(TraceFormatVector[index]);
            PointPerDivIdx[ind_4, index].Incr(IncrDir, IncrCount);

            CheckPointPerDivIdx(index);
            InitPlotCb(false);
            LoadScaleMenuCb(3);
            return 0;
        }

        /// <summary>
        /// Applies a reference level typed into txtParamEdit. If no number can be extracted, or the
        /// conversion throws, the stored value is left as it was, but the menu and plot are still
        /// refreshed.
        /// </summary>
        private int SetRefLevel(double coeff)
        {
            string StrRet = "";
            double Val = 0;
            int index = TraceSelected - 1;
            int ind_4 = GetTraceMeasId(TraceFormatVector[index]);

            // ExtractNumFromString reports success through its return value and passes the text to
            // convert through StrRet.
            if (ExtractNumFromString(txtParamEdit.Text, out StrRet) == true)
            {
                try
                {
                    Val = Convert.ToDouble(StrRet);
                }
                catch (Exception)
                {
                    LoadMenuScale(1);
                    InitPlot(false);
                    return 0;
                }

                // The typed value is rounded to one decimal and then clamped to the format's
                // limits. For example, 150 on a LogMag trace is stored as 100.
                RefLevel[ind_4, index].UiVal = Val;
                RefLevel[ind_4, index].UiVal = Math.Round(RefLevel[ind_4, index].UiVal, 1, MidpointRounding.AwayFromZero);
                CheckRefLevel(index);
            }

            LoadMenuScale(1);
            InitPlot(false);
            return 0;
        }

        /// <summary>
        /// Resets the selected trace's reference position: 5 when isShowS11 is true, 10 otherwise.
        /// The value is clamped, and the plot is redrawn.
        /// </summary>
        private void SetRefPositionFromDefaultValue(bool isShowS11)
        {
            int index = TraceSelected - 1;
            if (isShowS11)
            {
                SetRefPositionForCalibrationDefaultValue(index);
            }

            else
            {
                SetRefPositionDefaultValue(index);
            }

            CheckRefPosition(index);

            // Menu entry 2 is reloaded only for the non-S11 path. The S11 path redraws the plot
            // without touching the menu.
            if (!isShowS11)
            {
                LoadMenuScale(2);
            }

            InitPlot(false);
        }

        /// <summary>
        /// Applies a reference position typed into txtParamEdit. Text that cannot be parsed leaves
        /// the stored value unchanged.
        /// </summary>
        private int SetRefPosition(double coeff)
        {
            string StrRet = "";
            double Val = 0;
            int index = TraceSelected - 1;
            int ind_4 = GetTraceMeasId(TraceFormatVector[index]);

            if (ExtractNumFromString(txtParamEdit.Text, out StrRet) == true)
            {
                try
                {
                    Val = Convert.ToDouble(StrRet);
                }
                catch (Exception)
                {
                    LoadMenuScale(2);
                    InitPlot(false);
                    return 0;
                }
                // The cast to int drops the fraction toward zero, so 7.9 becomes 7 and -0.5
                // becomes 0, before clamping to 0..10.
                RefPosition[ind_4, index].UiVal = (int)(Val);
                CheckRefPosition(index);
            }

            LoadMenuScale(2);
            InitPlot(false);
            return 0;
        }

        /// <summary>
        /// Applies a typed per-division step. Only a value that exactly equals an entry of the
        /// format's preset table is accepted.
        /// </summary>
        private int SetPointPerDivIdx(double coeff)
        {
            string StrRet = "";
            double val = 0;
            int index = TraceSelected - 1;
            int ind_4 = GetTraceMeasId(TraceFormatVector[index]);

            if (ExtractNumFromString(txtParamEdit.Text, out StrRet) == true)
            {
                try
                {
                    val = Convert.ToDouble(StrRet);
                }
                catch (Exception)
                {
                    LoadMenuScale(3);
                    InitPlot(false);
                    return 0;
                }
                // The menu and plot are refreshed only when a preset matches. A value that parses
                // but matches nothing leaves both as they were.
                if (SearchInPointPerDivArray(ind_4, index, val))
                {
                    LoadMenuScale(3);
                    InitPlot(false);
                }
            }
            return 0;
        }

        /// <summary>
        /// Finds the first preset equal to PointPerDiv in the table for TraceFormatId and stores
        /// its position as the step index. Returns false when nothing matches.
        /// </summary>
        private bool SearchInPointPerDivArray(int TraceFormatId, int TraceIndex, double PointPerDiv)
        {
            double[] points = PointPerDivPreset[TraceFormatId];
            for (int i = 0; i < points.Length; i++)
            {
                // This is an exact floating-point comparison, so a typed value must equal the
                // table entry exactly.
                if (PointPerDiv == points[i])
                {
                    PointPerDivIdx[TraceFormatId, TraceIndex].UiVal = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the preset closest to PointPerDiv and stores its position. A value below the first
        /// entry or above the last is clamped to that end of the table.
        /// </summary>
        private bool FindNearPointPerDivValue(int TraceFormatId, int TraceIndex, double PointPerDiv)
        {
            int index = -1;
            double near_1; double near_2;
            double[] points = PointPerDivPreset[TraceFormatId];
            // check if on the limits of the table
            if (PointPerDiv < points[0]) { index = 0; } else if (PointPerDiv > points[points.Length - 1]) { index = points.Length - 1; } else
            {// else check the nearest
                for (int i = 0; i < points.Length; i++)
                {
                    if (PointPerDiv == points[i])
                    {
                        index = i; break;
                    }
                    else if ((i < points.Length - 1) && (PointPerDiv > points[i]) && (PointPerDiv < points[i + 1]))
                    {
                        // The distances to the lower and upper neighbours decide the choice. For
                        // example, if neighbouring entries were 5 and 10, then 7 is 2 from 5 and 3
                        // from 10, so the index of 5 is chosen.
                        near_1 = PointPerDiv - points[i];
                        near_2 = points[i + 1] - PointPerDiv;
                        // An exact tie goes to the upper neighbour, so 7.5 between 5 and 10 picks
                        // 10.
                        if (near_1 < near_2) { index = i; break; }
                        else { index = i + 1; break; }
                    }
                }
            }

            // The index stays -1 only when no test matched. One case is a NaN input, which fails
            // every comparison.
            if (index >= 0)
            {
                PointPerDivIdx[TraceFormatId, TraceIndex].UiVal = index;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies one step up to whichever scale item is selected: 1 is reference level, 2 is
        /// reference position, 3 is per-division step. Any other button value does nothing.
        /// </summary>
        private int ScaleParamUp(double coeff)
        {
            switch (SelectedButton)
            {
                case 1: // Ref level
                    SetRefLevelIncr(IncrDirection.Up, 1);
                    // If nothing is selected in the edit box, all of its text is selected, so
                    // typing after a step replaces the shown value instead of adding to it.
                    if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); } break;
                case 2: // Ref Pos
                    SetRefPosIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); } break;
                case 3: // Char per div
                    SetPointPerDivIdxIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); } break;
            }
            return 0;
        }

        /// <summary>
        /// Mirror of ScaleParamUp that steps each item down.
        /// </summary>
        private int ScaleParamDown(double coeff)
        {
            switch (SelectedButton)
            {
                case 1: // Ref Level
                    SetRefLevelIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); } break;
                case 2: // Ref Pos
                    SetRefPosIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); } break;
                case 3: // Char per div
                    SetPointPerDivIdxIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); } break;
            }
            return 0;
        }
        #endregion


        #region Support-Functions relative to the setup menu
        /// <summary>
        /// Looks up the text label of the current filter bandwidth by its index in
        /// FilterBwPresetStr.
        /// </summary>
        private string FormatFilterBwt()
        {
            string strRet = "";

            strRet = string.Format("filter: {0}", FilterBwPresetStr[BwFilterIdx.UiVal]);

            return strRet;
        }

        /// <summary>
        /// Same label with an averaging count in front, which is always written as 1.
        /// </summary>
        private string FormatFilterBwtAvg()
        {
            string strRet = "";

            strRet = string.Format("avg {0}  filter: {1}", 1, FilterBwPresetStr[BwFilterIdx.UiVal]);

            return strRet;
        }

        /// <summary>
        /// Steps the filter bandwidth index and updates both plotter labels.
        /// </summary>
        private int SetFilterBwtIncr(IncrDirection IncrDir, double IncrCount)
        {
            BwFilterIdx.Incr(IncrDir, IncrCount);
            plotter1.FilterBwString = FormatFilterBwt();
            plotter1.FilterBwAvgString = FormatFilterBwtAvg();
            // Each filter has a minimum per-point time, so a new filter resets the per-point time
            // to that minimum and rebuilds the sweep time from it.
            MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
            ReCalcSweepTime();
            LoadMenuSetupCb(1);
            InitPlotCb(false);
            return 0;
        }

        /// <summary>
        /// Steps through the preset point counts and copies the chosen count into SweepPointN.
        /// </summary>
        private int SetSweepPointIncr(IncrDirection IncrDir, double IncrCount)
        {
            SweepPointNumberIdx.Incr(IncrDir, IncrCount);
            SweepPointN.UiVal = SweepPointNumberPreset[SweepPointNumberIdx.UiVal];
            MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
            ReCalcSweepTime();
            // Frequencies and marker positions depend on the point count, so they are adjusted
            // before the plot is rebuilt with InitPlotCb(true). Active marker frequencies are
            // checked last.
            DTF_AdjustFrequencies();
            UpdateMkFreqIdx();
            InitPlotCb(true);
            LoadMenuSetupCb(2);
            ChkActiveMkFreq();
            return 0;
        }

        /// <summary>
        /// Steps the sweep time, then lets CheckAndSetSweepTime enforce the limits and derive the
        /// per-point time.
        /// </summary>
        private int SetSweepTimeIncr(IncrDirection IncrDir, double IncrCount)
        {
            SweepTime.Incr(IncrDir, IncrCount);
            CheckAndSetSweepTime();
            LoadMenuSetupCb(3);
            return 0;
        }

        /// <summary>
        /// Keeps the sweep time between the shortest sweep the current filter allows and
        /// SweepTimeMax. It then derives the per-point time from the sweep time.
        /// </summary>
        private void CheckAndSetSweepTime()
        {
            // The lower bound is points multiplied by the filter's minimum per-point time, divided
            // by SweepTimeDefault in integer arithmetic. For example, 201 points, a minimum of 50
            // and a divisor of 1000 give 10050 / 1000 = 10.
            int Numerator = (SweepPointN.UiVal * MinMeasTimeVector[BwFilterIdx.UiVal]);
            int Denominator = (SweepTimeDefault);

            // At or below the minimum, the per-point time drops to the filter minimum and
            // SweepTime.UiVal is recalculated from it.
            if (SweepTime.UiVal <= (Numerator / Denominator))
            {
                MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                ReCalcSweepTime();
                return;
            }

            // At or above the maximum, the sweep time is capped, and the per-point time is spread
            // over the capped value.
            if (SweepTime.UiVal >= SweepTimeMax)
            {
                SweepTime.UiVal = SweepTimeMax;
                MeasPointTime.UiVal = (SweepTime.UiVal * SweepTimeDefault) / SweepPointN.UiVal;
                return;
            }

            // Within range, the per-point time follows from the sweep time. ReCalcMeasPointTime
            // holds the same formula.
            MeasPointTime.UiVal = (SweepTime.UiVal * SweepTimeDefault) / SweepPointN.UiVal;
        }

        /// <summary>
        /// Steps the per-point time, but never below the minimum for the current filter, then
        /// recomputes the sweep time from it.
        /// </summary>
        private int SetMeasPointTimeIncr(IncrDirection IncrDir, double IncrCount)
        {
            MeasPointTime.Incr(IncrDir, IncrCount);
            if (MeasPointTime.UiVal < MinMeasTimeVector[BwFilterIdx.UiVal])
            {
                MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
            }
            ReCalcSweepTime();
            LoadMenuSetupCb(4);
            return 0;
        }

        /// <summary>
        /// Sweep time is the per-point time multiplied by the number of points, scaled down by
        /// SweepTimeDefault. ReCalcMeasPointTime is its inverse.
        /// </summary>
        private void ReCalcSweepTime()
        {
            SweepTime.UiVal = (MeasPointTime.UiVal * SweepPointN.UiVal) / SweepTimeDefault;
        }

        /// <summary>
        /// Inverse of ReCalcSweepTime: it spreads the sweep time evenly over the points.
        /// </summary>
        private void ReCalcMeasPointTime()
        {
            MeasPointTime.UiVal = (SweepTime.UiVal * SweepTimeDefault) / SweepPointN.UiVal;
        }

        /// <summary>
        /// Selects the filter whose preset bandwidth exactly equals freq and returns true. If
        /// nothing matches, it returns false and the index is unchanged.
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
        /// Applies a typed filter bandwidth. The number is scaled by coeff and rounded to six
        /// decimals before it is compared with the presets.
        /// </summary>
        private int SetFilterBwt(double coeff)
        {
            string StrRet = "";
            double Val = 0;
            int NewFreq = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out StrRet) == true)
            {
                try
                {
                    Val = Convert.ToDouble(StrRet);
                    Val *= coeff;
                    Val = Math.Round(Val, 6);
                }
                catch (Exception)
                {
                    LoadMenuSetupCb(1);
                    InitPlot(false);
                    return 0;
                }

                // The cast to int truncates, so the scaled value has to land exactly on a preset
                // in the units of FilterBwPreset.
                NewFreq = (int)(Val * freqDivisor);

                // The timing is reset only when the filter actually changes. A value that matches
                // no preset leaves the filter and the timing as they were.
                if (SearchInBWArray(NewFreq))
                {
                    MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                    ReCalcSweepTime();
                }
            }

            LoadMenuSetupCb(1);
            InitPlot(false);
            return 0;
        }

        /// <summary>
        /// Looks for PointNumber in the point-count presets. On a match, it sets the index and
        /// count, resets the per-point time to the filter minimum, and recomputes the sweep time.
        /// </summary>
        private bool SearchInPointNumberArray(int PointNumber)
        {
            for (int i = 0; i < SweepPointNumberPreset.Length; i++)
            {
                if (PointNumber == SweepPointNumberPreset[i])
                {
                    SweepPointNumberIdx.UiVal = i;
                    SweepPointN.UiVal = SweepPointNumberPreset[SweepPointNumberIdx.UiVal];
                    MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                    ReCalcSweepTime();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies a typed number of sweep points. Marker indexes are updated, and the plot is
        /// rebuilt whether or not the input is accepted.
        /// </summary>
        private int SetSweepPoint(double coeff)
        {
            string StrRet = "";
            int Val = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out StrRet) == true)
            {
                try
                {
                    // NumberStyles.AllowThousands alone accepts group separators from the current
                    // culture, such as "1,001" for 1001, but rejects a sign, a decimal point and
                    // surrounding spaces.
                    Val = int.Parse(StrRet, NumberStyles.AllowThousands);
                }
                catch (Exception)
                {
                    // Even when parsing fails, the menu, marker indexes and plot are refreshed so
                    // the display matches the stored values.
                    LoadMenuSetupCb(2);
                    UpdateMkFreqIdx();
                    InitPlot(true);
                    return 0;
                }
                SearchInPointNumberArray(Val);
            }

            LoadMenuSetupCb(2);
            UpdateMkFreqIdx();
            InitPlot(true);
            return 0;
        }

        /// <summary>
        /// Applies a typed sweep time. The value is multiplied by 1000 only when coeff equals
        /// MinDielectric; every other coeff uses a factor of 1.
        /// </summary>
        private int SetSweepTime(double coeff)
        {
            string StrRet = "";
            double Val = 0;
            double Multiplier = 0;

            if (coeff == MinimumSpan) { Multiplier = 1; }
            else if (coeff == MinDielectric) { Multiplier = 1000; }
            else if (coeff == 1000) { Multiplier = 1; } else { Multiplier = 1; }

            if (ExtractNumFromString(txtParamEdit.Text, out StrRet) == true)
            {
                try
                {
                    Val = double.Parse(StrRet);
                    Val *= Multiplier;
                }
                catch (Exception)
                {
                    LoadMenuSetupCb(3);
                    InitPlot(false);
                    return 0;
                }
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
                SweepTime.UiVal = Convert.ToInt32(Val);

                CheckAndSetSweepTime();
            }

            LoadMenuSetupCb(3);
            InitPlot(false);
            return 0;
        }

        /// <summary>
        /// Applies a typed per-point time. The input is scaled by 1000 when coeff equals
        /// MinimumSpan, by freqDivisor when it equals MinDielectric, and by 1 otherwise.
        /// </summary>
        private int SetMeasPointTime(double coeff)
        {
            string StrRet = "";
            double Val = 0;
            double Multiplier = 0;

            if (coeff == MinimumSpan) { Multiplier = 1000; }
            else if (coeff == MinDielectric) { Multiplier = freqDivisor; }
            else if (coeff == 1000) { Multiplier = 1; } else { Multiplier = 1; }

            if (ExtractNumFromString(txtParamEdit.Text, out StrRet) == true)
            {
                try
                {
                    Val = double.Parse(StrRet);
                    Val *= Multiplier;
                }
                catch (Exception)
                {
                    LoadMenuSetupCb(3);
                    InitPlot(false);
                    return 0;
                }
                MeasPointTime.UiVal = Convert.ToInt32(Val);

                // A per-point time below the minimum for the current filter is raised to that
                // minimum before the sweep time is derived from it.
                if (MeasPointTime.UiVal < MinMeasTimeVector[BwFilterIdx.UiVal])
                {
                    MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                }

                ReCalcSweepTime();
            }

            LoadMenuSetupCb(4);
            InitPlot(false);
            return 0;
        }

        /// <summary>
        /// Applies one step up to the selected setup item: 1 is filter, 2 is point count, 3 is
        /// sweep time, 4 is per-point time. Afterwards, the edit text is selected if nothing was
        /// selected.
        /// </summary>
        private int SetupParamUp(double coeff)
        {
            switch (SelectedButton)
            {
                case 1: // Filter Bandwidth
                    SetFilterBwtIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); }
                    break;
                case 2: // Sweep Point
                    SetSweepPointIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); }
                    break;
                case 3: // Sweep Time
                    SetSweepTimeIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); }
                    break;
                case 4:
                    // The per-point time can be stepped only while ServiceMode is set. Outside it,
                    // button 4 does nothing.
                    if (ServiceMode)
                    { // Allow only in SM
                        SetMeasPointTimeIncr(IncrDirection.Up, 1);
                        if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); }
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Mirror of SetupParamUp that steps each item down. Only button 4 selects the edit text
        /// afterwards.
        /// </summary>
        private int SetupParamDown(double coeff)
        {
            switch (SelectedButton)
            {
                case 1: // Filter Bandwidth
                    SetFilterBwtIncr(IncrDirection.Down, 1);
                    break;
                case 2: // Sweep Point
                    SetSweepPointIncr(IncrDirection.Down, 1);
                    break;
                case 3: // Sweep Time
                    SetSweepTimeIncr(IncrDirection.Down, 1);
                    break;
                case 4:
                    if (ServiceMode)
                    { // Allow only in SM
                        SetMeasPointTimeIncr(IncrDirection.Down, 1);
                        if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); }
                    }
                    break;
            }

            return 0;
        }
        #endregion

        #region Support-Functions relative to the setup2 menu
        /// <summary>
        /// Steps the UI refresh time and reloads menu entry 2 of the second setup menu.
        /// </summary>
        private int SetUITimeIncr(IncrDirection IncrDir, double IncrCount)
        {
            UIResfreshTime.Incr(IncrDir, IncrCount);
            LoadMenuSetup2Cb(2);
            return 0;
        }

        /// <summary>
        /// Applies a typed UI refresh time, parsed with thousands separators allowed as in
        /// SetSweepPoint.
        /// </summary>
        private int SetUITime(double coeff)
        {
            string StrRet = "";
            int Val = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out StrRet) == true)
            {
                try
                {
                    Val = int.Parse(StrRet, NumberStyles.AllowThousands);
                }
                catch (Exception)
                {
                    // On a parse failure, entry 0 is reloaded instead of entry 2, and the stored
                    // time is left unchanged.
                    LoadMenuSetup2Cb(0);
                    return 0;
                }
                UIResfreshTime.UiVal = Val;
            }

            LoadMenuSetup2Cb(2);
            return 0;
        }

        /// <summary>
        /// Steps the second setup menu up: button 1 changes the knob step ratio, button 2 the UI
        /// refresh time, and buttons 3 and 4 do nothing.
        /// </summary>
        private int Setup2ParamUp(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    SetStepKnobRatioIncr(IncrDirection.Up, 1); break;
                case 2:
                    SetUITimeIncr(IncrDirection.Up, 1); break;
                case 3:
                    break;
                case 4:
                    break;
            }
            return 0;
        }

        private int Setup2ParamDown(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    SetStepKnobRatioIncr(IncrDirection.Down, 1); break;
                case 2:
                    SetUITimeIncr(IncrDirection.Down, 1); break;
                case 3:
                    break;
                case 4:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Steps the knob ratio and reloads menu entry 1 of the second setup menu.
        /// </summary>
        private int SetStepKnobRatioIncr(IncrDirection IncrDir, double IncrCount)
        {
            StepKnobRatio.Incr(IncrDir, IncrCount);
            LoadMenuSetup2Cb(1);
            return 0;
        }
        #endregion
    }
}
