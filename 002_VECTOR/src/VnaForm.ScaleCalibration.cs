/*
 * Holds the scale, sweep-setup and S11 calibration handlers of the analyzer form. Each setter
 * either steps a stored parameter with Incr or parses txtParamEdit, then maps or clamps the value
 * and reloads the matching menu and the plot. Scale values live in two-dimensional tables indexed
 * by [format row from GetTraceMeasId, trace index], so each trace keeps its own reference level,
 * position and per-division index for every display format. Sweep time, point count, filter
 * bandwidth and per-point measure time are kept consistent by recomputing sweep time after the
 * setters change any of them. Calibration steps pack a request into CalStartParamS11, raise
 * StartCalFlagS11 and record finished standards as bits of CalPerformedStatus; DoneCalS11
 * completes only when the open, short and load bits are all set.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Numerics;
using System.Drawing.Drawing2D;


using System.Xml.XPath;

using System.Media;



namespace VECTOR
{
    public partial class VnaForm : Form, IRemoteCmd
    {
        /// <summary>
        /// Resets the scale of all four trace columns (j = 0..3) for nine formats. Each gets
        /// reference level 0 and reference position 5. The per-division index is 3 for LogMag,
        /// Phase, LinMag, Real and Imm, and 0 for Smith, Delay, Polar and SWR. GetTraceMeasId gives
        /// each format its own row, so these values are used when a trace later switches to that
        /// format.
        /// </summary>
        private void SetScaleDefaultParameter()
        {
            int i=0, j=0;

            for (j = 0; j < 4; j++)
            {
                i = GetTraceMeasId(TraceFormat.LogMag);
                RefLevel[i, j].UiVal = 0;
                RefPosition[i, j].UiVal = 5;
                PointPerDivIdx[i, j].UiVal = 3;

                i = GetTraceMeasId(TraceFormat.Smith);
                RefLevel[i, j].UiVal = 0;
                RefPosition[i, j].UiVal = 5;
                PointPerDivIdx[i, j].UiVal = 0;

                i = GetTraceMeasId(TraceFormat.Phase);
                RefLevel[i, j].UiVal = 0;
                RefPosition[i, j].UiVal = 5;
                PointPerDivIdx[i, j].UiVal = 3;

                i = GetTraceMeasId(TraceFormat.Delay);
                RefLevel[i, j].UiVal = 0;
                RefPosition[i, j].UiVal = 5;
                PointPerDivIdx[i, j].UiVal = 0;

                i = GetTraceMeasId(TraceFormat.Polar);
                RefLevel[i, j].UiVal = 0;
                RefPosition[i, j].UiVal = 5;
                PointPerDivIdx[i, j].UiVal = 0;

                i = GetTraceMeasId(TraceFormat.LinMag);
                RefLevel[i, j].UiVal = 0;
                RefPosition[i, j].UiVal = 5;
                PointPerDivIdx[i, j].UiVal = 3;

                i = GetTraceMeasId(TraceFormat.SWR);
                RefLevel[i, j].UiVal = 0;
                RefPosition[i, j].UiVal = 5;
                PointPerDivIdx[i, j].UiVal = 0;

                i = GetTraceMeasId(TraceFormat.Real);
                RefLevel[i, j].UiVal = 0;
                RefPosition[i, j].UiVal = 5;
                PointPerDivIdx[i, j].UiVal = 3;

                i = GetTraceMeasId(TraceFormat.Imm);
                RefLevel[i, j].UiVal = 0;
                RefPosition[i, j].UiVal = 5;
                PointPerDivIdx[i, j].UiVal = 3;
            }
        }

        /// <summary>
        /// Restores only the per-division index of one trace for its current format, using the same
        /// 3-or-0 values as SetScaleDefaultParameter. The Smith and Polar cases leave the index as
        /// it is, and so does any format outside the switch.
        /// </summary>
        private void SetPointPerDivDefaultValue(int traceIndex)
        {
            int j;

            // j is the row for the trace's current format; the column is the trace index itself.
            j = GetTraceMeasId(TraceFormatVector[traceIndex]);

            switch (TraceFormatVector[traceIndex])
            {
                case TraceFormat.LogMag:
                    PointPerDivIdx[j, traceIndex].UiVal = 3;
                    break;
                case TraceFormat.Phase:
                    PointPerDivIdx[j, traceIndex].UiVal = 3;
                    break;
                case TraceFormat.SWR:
                    PointPerDivIdx[j, traceIndex].UiVal = 0;
                    break;
                case TraceFormat.Delay:
                    PointPerDivIdx[j, traceIndex].UiVal = 0;
                    break;
                case TraceFormat.LinMag:
                    PointPerDivIdx[j, traceIndex].UiVal = 3;
                    break;
                case TraceFormat.Real:
                    PointPerDivIdx[j, traceIndex].UiVal = 3;
                    break;
                case TraceFormat.Imm:
                    PointPerDivIdx[j, traceIndex].UiVal = 3;
                    break;
                case TraceFormat.Smith:
                    break;
                case TraceFormat.Polar:
                    break;
            }

        }

        /// <summary>
        /// Puts the reference level of the trace's current format back to 0, passed through the
        /// same one-decimal rounding that the stepping and typed setters apply.
        /// </summary>
        private void SetRefLevelDefaultValue(int traceIndex)
        {
            int j;
            j = GetTraceMeasId(TraceFormatVector[traceIndex]);
            RefLevel[j, traceIndex].UiVal = 0;
            RefLevel[j, traceIndex].UiVal = Math.Round(RefLevel[j, traceIndex].UiVal, 1, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Puts the reference position of the trace's current format back to 5, the same default
        /// that SetScaleDefaultParameter uses.
        /// </summary>
        private void SetRefPositionDefaultValue(int traceIndex)
        {
            int j;
            j = GetTraceMeasId(TraceFormatVector[traceIndex]);
            RefPosition[j, traceIndex].UiVal = 5;
        }

        /// <summary>
        /// Builds the per-division label from the format's preset table, indexed by the trace's
        /// stored per-division index; LinMag, Real and Imm all read the PointPerDiv_LogMag table.
        /// Smith, Polar and any other format fall to default and return an empty string. For
        /// example, a LogMag entry of 10 gives "10dB/div" and a Delay entry of 0.5 gives
        /// "0.50ns/div".
        /// </summary>
        private string FormatScaleString(int traceIndex)
        {
            string s = "";
            string sUnit = "";
            string sUnMeas = "";
            double Lev = 0;
            int j;

            j = GetTraceMeasId(TraceFormatVector[traceIndex]);

            switch (TraceFormatVector[traceIndex])
            {
                case TraceFormat.Phase:
                    sUnit = "°/div";
                    // The stored index must lie within the table read here, or the lookup throws.
                    Lev = PointPerDiv_Phase[PointPerDivIdx[j, traceIndex].UiVal];
                    // "##0" prints whole numbers; the SWR and Delay cases below keep one and two
                    // decimals.
                    sUnMeas = Lev.ToString("##0");
                    break;
                case TraceFormat.LogMag:
                    sUnit = "dB/div";
                    Lev = PointPerDiv_LogMag[PointPerDivIdx[j, traceIndex].UiVal];
                    sUnMeas = Lev.ToString("##0");
                    break;
                case TraceFormat.SWR:
                    sUnit = "SWR/div";
                    Lev = PointPerDiv_SWR[PointPerDivIdx[j, traceIndex].UiVal];
                    sUnMeas = Lev.ToString("##0.0");
                    break;
                case TraceFormat.Delay:
                    sUnit = "ns/div";
                    Lev = PointPerDiv_Delay[PointPerDivIdx[j, traceIndex].UiVal];
                    sUnMeas = Lev.ToString("##0.00");
                    break;
                case TraceFormat.LinMag:
                    // Z measurements read in ohms per division; any other measurement shows no
                    // unit before "/div".
                    sUnit = (TraceMeasVector[traceIndex] == TraceMeas.Z) ? "Ω/div" : "/div";
                    Lev = PointPerDiv_LogMag[PointPerDivIdx[j, traceIndex].UiVal];
                    sUnMeas = Lev.ToString("##0");
                    break;
                case TraceFormat.Real:
                    sUnit = (TraceMeasVector[traceIndex] == TraceMeas.Z) ? "Ω/div" : "/div";
                    Lev = PointPerDiv_LogMag[PointPerDivIdx[j, traceIndex].UiVal];
                    sUnMeas = Lev.ToString("##0");
                    break;
                case TraceFormat.Imm:
                    sUnit = (TraceMeasVector[traceIndex] == TraceMeas.Z) ? "Ω/div" : "/div";
                    Lev = PointPerDiv_LogMag[PointPerDivIdx[j, traceIndex].UiVal];
                    sUnMeas = Lev.ToString("##0");
                    break;
                default: break;

            }

            s = string.Format("{0}{1}", sUnMeas, sUnit);

            return (s);
        }

        /// <summary>
        /// Makes the same unit choice as FormatScaleString but without the number, so a caller can
        /// show value and unit apart; Smith and Polar give an empty string.
        /// </summary>
        private string FormatScaleString2(int traceIndex)
        {
            string sUnit = "";

            switch (TraceFormatVector[traceIndex])
            {
                case TraceFormat.Phase:
                    sUnit = "°/div";
                    break;
                case TraceFormat.LogMag:
                    sUnit = "dB/div";
                    break;
                case TraceFormat.SWR:
                    sUnit = "SWR/div";
                    break;
                case TraceFormat.Delay:
                    sUnit = "ns/div";
                    break;
                case TraceFormat.LinMag:
                    sUnit = (TraceMeasVector[traceIndex] == TraceMeas.Z) ? "Ω/div" : "/div";
                    break;
                case TraceFormat.Real:
                    sUnit = (TraceMeasVector[traceIndex] == TraceMeas.Z) ? "Ω/div" : "/div";
                    break;
                case TraceFormat.Imm:
                    sUnit = (TraceMeasVector[traceIndex] == TraceMeas.Z) ? "Ω/div" : "/div";
                    break;
                default: break;

            }

            return (sUnit);
        }

        /// <summary>
        /// Formats the reference level of the trace's current format with its unit. For example, a
        /// Phase level of 12.34 becomes "12.3°" and a Delay level of 1.5 becomes "1.50ns". The
        /// checks are separate ifs, but they test one format value, so at most one matches; Smith
        /// and Polar return an empty string.
        /// </summary>
        private string FormatRefLevel(int traceIndex)
        {
            string s = "";
            string sUnit = "";
            string sUnMeas = "";
            int j;
            j = GetTraceMeasId(TraceFormatVector[traceIndex]);

            if (TraceFormatVector[traceIndex] == TraceFormat.Phase)
            {
                sUnit = "°";
                sUnMeas = RefLevel[j, traceIndex].UiVal.ToString("##0.0");
            }
            if (TraceFormatVector[traceIndex] == TraceFormat.LogMag)
            {
                sUnit = "dB";
                sUnMeas = RefLevel[j, traceIndex].UiVal.ToString("##0.0");
            }
            if (TraceFormatVector[traceIndex] == TraceFormat.SWR)
            {
                sUnit = "SWR";
                sUnMeas = RefLevel[j, traceIndex].UiVal.ToString("##0.0");
            }
            if (TraceFormatVector[traceIndex] == TraceFormat.Delay)
            {
                sUnit = "ns";
                sUnMeas = RefLevel[j, traceIndex].UiVal.ToString("##0.00");
            }
            if (TraceFormatVector[traceIndex] == TraceFormat.LinMag)
            {
                // LinMag, Real and Imm carry no unit unless the trace measures Z, in which case
                // ohms are shown.
                sUnit = (TraceMeasVector[traceIndex] == TraceMeas.Z) ? "Ω" : "";
                sUnMeas = RefLevel[j, traceIndex].UiVal.ToString("##0.0");
            }
            if (TraceFormatVector[traceIndex] == TraceFormat.Real)
            {
                sUnit = (TraceMeasVector[traceIndex] == TraceMeas.Z) ? "Ω" : "";
                sUnMeas = RefLevel[j, traceIndex].UiVal.ToString("##0.0");
            }
            if (TraceFormatVector[traceIndex] == TraceFormat.Imm)
            {
                sUnit = (TraceMeasVector[traceIndex] == TraceMeas.Z) ? "Ω" : "";
                sUnMeas = RefLevel[j, traceIndex].UiVal.ToString("##0.0");
            }

            s = string.Format("{0}{1}", sUnMeas, sUnit);

            return (s);
        }

        /// <summary>
        /// Unit-only counterpart of FormatRefLevel. LinMag, Real and Imm return ohms only for Z and
        /// an empty string otherwise; Smith and Polar are also empty.
        /// </summary>
        private string FormatRefLevel2(int traceIndex)
        {
            string sUnit = "";

            if (TraceFormatVector[traceIndex] == TraceFormat.Phase)
            {
                sUnit = "°";
            }
            if (TraceFormatVector[traceIndex] == TraceFormat.LogMag)
            {
                sUnit = "dB";
            }
            if (TraceFormatVector[traceIndex] == TraceFormat.SWR)
            {
                sUnit = "SWR";
            }
            if (TraceFormatVector[traceIndex] == TraceFormat.Delay)
            {
                sUnit = "ns";
            }

            if ((TraceFormatVector[traceIndex] == TraceFormat.LinMag) && (TraceMeasVector[traceIndex] == TraceMeas.Z))
            {
                sUnit = "Ω";
            }

            if ((TraceFormatVector[traceIndex] == TraceFormat.Real) && (TraceMeasVector[traceIndex] == TraceMeas.Z))
            {
                sUnit = "Ω";
            }

            if ((TraceFormatVector[traceIndex] == TraceFormat.Imm) && (TraceMeasVector[traceIndex] == TraceMeas.Z))
            {
                sUnit = "Ω";
            }

            return (sUnit);
        }

        /// <summary>
        /// Returns the stored reference position of the trace's current format as text, with
        /// default ToString formatting.
        /// </summary>
        private string FormatRefPos(int traceIndex)
        {
            string s = "";
            int j;
            j = GetTraceMeasId(TraceFormatVector[traceIndex]);
            s = RefPosition[j, traceIndex].UiVal.ToString();
            return (s);
        }
        /// <summary>
        /// TraceSelected is treated as one-based, so subtracting one gives the column index. The
        /// level is stepped, rounded to one decimal, passed to CheckRefLevel, and then the plot and
        /// scale menu entry 1 are refreshed. The method always returns 0.
        /// </summary>
        private int SetRefLevelIncr(IncrDirection IncrDir, double IncrCount)
        {
            int i = (int)TraceSelected - 1;
            int j;

            j = GetTraceMeasId(TraceFormatVector[i]);

            RefLevel[j, i].Incr(IncrDir, IncrCount);
            // If steps add 0.1, three of them from 0 can leave 0.30000000000000004 in a double;
            // rounding to one decimal stores 0.3. Halves go away from zero, so 0.25 becomes 0.3
            // and -0.25 becomes -0.3.
            RefLevel[j, i].UiVal = Math.Round(RefLevel[j, i].UiVal, 1, MidpointRounding.AwayFromZero);

            CheckRefLevel(i);
            InitPlotCb(false);
            LoadScaleMenuCb(1);
            return (0);
        }

        /// <summary>
        /// Steps the reference position of the selected trace, runs CheckRefPosition on it, and
        /// refreshes the plot and scale menu entry 2. Unlike the level, no rounding is applied
        /// here.
        /// </summary>
        private int SetRefPosIncr(IncrDirection IncrDir, double IncrCount)
        {
            int i = (int)TraceSelected - 1;
            int j;
            j = GetTraceMeasId(TraceFormatVector[i]);
            RefPosition[j, i].Incr(IncrDir, IncrCount);

            CheckRefPosition((int)TraceSelected - 1);

            InitPlotCb(false);
            LoadScaleMenuCb(2);

            return (0);
        }

        /// <summary>
        /// Steps the per-division index, not the per-division value, for the selected trace's
        /// format. CheckPointPerDivIdx runs before the plot and scale menu entry 3 are refreshed.
        /// </summary>
        private int SetPointPerDivIdxIncr(IncrDirection IncrDir, double IncrCount)
        {
            int i = (int)TraceSelected - 1;
            int j;
            j = GetTraceMeasId(TraceFormatVector[i]);
            PointPerDivIdx[j, i].Incr(IncrDir, IncrCount);

            CheckPointPerDivIdx((int)TraceSelected - 1);

            InitPlotCb(false);
            LoadScaleMenuCb(3);

            return (0);
        }

        private int SetRefLevel(double coeff)
        {
            string s = "";


            double v = 0;
            int i = (int)TraceSelected - 1;
            int j;
            j = GetTraceMeasId(TraceFormatVector[i]);

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    v = System.Convert.ToDouble(s);
                }
                catch (System.Exception)
                {
                    LoadMenuScale(1);
                    InitPlot(false);
                    return 0;
                }
                RefLevel[j, i].UiVal = v;
                RefLevel[j, i].UiVal = Math.Round(RefLevel[j, i].UiVal, 1, MidpointRounding.AwayFromZero);
                CheckRefLevel(i);
            }
            LoadMenuScale(1);
            InitPlot(false);

            return (0);
        }

        /// <summary>
        /// Follows the same flow as SetRefLevel but for the reference position, refreshing menu
        /// entry 2.
        /// </summary>
        private int SetRefPosition(double coeff)
        {
            string s = "";

            double v = 0;
            int i = (int)TraceSelected - 1;
            int j;
            j = GetTraceMeasId(TraceFormatVector[i]);

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    v = System.Convert.ToDouble(s);
                }
                catch (System.Exception)
                {
                    LoadMenuScale(2);
                    InitPlot(false);
                    return 0;
                }
                // Casting to int truncates toward zero: 5.7 becomes 5 and -2.5 becomes -2.
                RefPosition[j, i].UiVal = (int)v;
                CheckRefPosition(i);
            }
            LoadMenuScale(2);
            InitPlot(false);

            return (0);
        }

        /// <summary>
        /// The user types a per-division value, not an index, and only an exact match in the
        /// format's preset table changes the stored index. When there is no match, or no number is
        /// found, this method reloads neither menu nor plot and the previous index stays.
        /// </summary>
        private int SetPointPerDivIdx(double coeff)
        {
            string s = "";


            double v = 0;
            int i = (int)TraceSelected - 1;
            int j;
            j = GetTraceMeasId(TraceFormatVector[i]);

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    v = System.Convert.ToDouble(s);
                }
                catch (System.Exception)
                {
                    LoadMenuScale(3);
                    InitPlot(false);
                    return 0;
                }
                // j selects the preset row for the format and i the trace column.
                if (SearchInPointPerDivArray(j, i, v))
                {
                    LoadMenuScale(3);
                    InitPlot(false);
                }
            }

            return (0);
        }

        /// <summary>
        /// Linear search with exact double equality; the position of the first equal entry becomes
        /// the stored index. A value that differs only by rounding, such as 0.1 + 0.2 compared with
        /// 0.3, does not match.
        /// </summary>
        private Boolean SearchInPointPerDivArray(int TraceFormatId, int TraceIndex, double PointPerDiv)
        {
            double[] PointPerDivArray = PointPerDivPreset[TraceFormatId];

            for (int i = 0; i < PointPerDivArray.Length; i++)
            {
                if (PointPerDiv == PointPerDivArray[i])
                {
                    PointPerDivIdx[TraceFormatId, TraceIndex].UiVal = i;
                    return (true);
                }
            }
            return (false);
        }

        /// <summary>
        /// Picks the preset nearest to the value and stores its index. A value below the first
        /// entry selects index 0, and one above the last selects the last index; in between, the
        /// loop finds the enclosing pair. The table must be non-empty and ascending, since the
        /// clamps read its first and last entries. Returns false only when no index was chosen, for
        /// example for NaN, where every comparison is false.
        /// </summary>
        private Boolean FindNearPointPerDivValue(int TraceFormatId, int TraceIndex, double PointPerDiv)
        {
            int iFindIdx = -1;
            double v1, v2;

            double[] PointPerDivArray = PointPerDivPreset[TraceFormatId];

            if (PointPerDiv < PointPerDivArray[0])
            {
                iFindIdx = 0;
            }
            else if (PointPerDiv > PointPerDivArray[PointPerDivArray.Length - 1])
            {
                iFindIdx = PointPerDivArray.Length - 1;
            }
            else
            {
                for (int i = 0; i < PointPerDivArray.Length; i++)
                {
                    if (PointPerDiv == PointPerDivArray[i])
                    {
                        iFindIdx = i;
                        break;
                    }
                    if (i < PointPerDivArray.Length - 1)
                    {
                        if ((PointPerDiv > PointPerDivArray[i]) && (PointPerDiv < PointPerDivArray[i + 1]))
                        {
                            // With presets {1, 2, 5, 10}, a value of 3 gives v1 = 1 and v2 = 2, so
                            // index 1 (value 2) is chosen. A value of 3.5 gives v1 = v2 = 1.5, and
                            // the strict less-than sends the tie to index 2 (value 5).
                            v1 = PointPerDiv - PointPerDivArray[i];
                            v2 = PointPerDivArray[i + 1] - PointPerDiv;
                            if (v1 < v2)
                            {
                                iFindIdx = i;
                                break;
                            }
                            else
                            {
                                iFindIdx = i + 1;
                                break;
                            }

                        }
                    }
                }
            }
            if (iFindIdx >= 0)
            {
                PointPerDivIdx[TraceFormatId, TraceIndex].UiVal = iFindIdx;
                return (true);
            }
            else
            {
                return (false);
            }

        }


        /// <summary>
        /// Routes an up step to the scale parameter of the highlighted button: 1 is reference
        /// level, 2 is reference position, 3 is per-division index, and other buttons do nothing.
        /// After the step, the edit text is selected if nothing was selected, so the next typed
        /// value replaces it. Returns 0 in every case.
        /// </summary>
        private int ScaleParamUp(double coeff)
        {

            switch (SelectedButton)
            {
                case 1:
                    SetRefLevelIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                case 2:
                    SetRefPosIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                case 3:
                    SetPointPerDivIdxIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                default:
                    break;
            }
            return (0);
        }

        /// <summary>
        /// Mirror of ScaleParamUp stepping down, with the same button mapping and text selection.
        /// </summary>
        private int ScaleParamDown(double coeff)
        {

            switch (SelectedButton)
            {
                case 1:
                    SetRefLevelIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                case 2:
                    SetRefPosIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                case 3:
                    SetPointPerDivIdxIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                default:
                    break;
            }
            return (0);
        }



        /// <summary>
        /// Builds the label for the current bandwidth filter from FilterBwPresetStr at BwFilterIdx;
        /// the index must lie within that table.
        /// </summary>
        private string FormatFilterBwt()
        {
            string s = "";
            s = string.Format("filter: {0}", FilterBwPresetStr[BwFilterIdx.UiVal]);
            return (s);
        }

        /// <summary>
        /// Builds the same label preceded by an average count written as the constant 1, giving
        /// "avg 1  filter: " followed by the preset text.
        /// </summary>
        private string FormatFilterBwtAvg()
        {
            string s = "";
            s = string.Format("avg {0}  filter: {1}", 1, FilterBwPresetStr[BwFilterIdx.UiVal]);
            return (s);
        }



        /// <summary>
        /// Steps the filter index and pushes both filter labels to the plotter. It then resets the
        /// per-point measure time to the new filter's minimum and recomputes sweep time, so any
        /// longer point time chosen earlier is replaced. Menu entry 1 and the plot are refreshed
        /// afterwards.
        /// </summary>
        private int SetFilterBwtIncr(IncrDirection IncrDir, double IncrCount)
        {
            BwFilterIdx.Incr(IncrDir, IncrCount);

            plotter1.FilterBwString = FormatFilterBwt();                //update plot filter bw string
            plotter1.FilterBwAvgString = FormatFilterBwtAvg();          //update plot filter bw string

            MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
            ReCalcSweepTime();
            LoadMenuSetupCb(1);
            InitPlotCb(false);
            return (0);
        }

        /// <summary>
        /// Steps the point-count index and copies the matching preset into SweepPointN. The
        /// per-point time is reset to the filter minimum and sweep time is recomputed;
        /// UpdateMkFreqIdx then runs before the plot is reinitialised with true. A SystemException
        /// anywhere in this sequence, such as an index outside a preset table, is only logged, and
        /// whatever was already assigned stays.
        /// </summary>
        private int SetSweepPointIncr(IncrDirection IncrDir, double IncrCount)
        {
            try
            {
                SweepPointNumberIdx.Incr(IncrDir, IncrCount);
                SweepPointN.UiVal = SweepPointNumberPreset[SweepPointNumberIdx.UiVal];

                MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                ReCalcSweepTime();

                UpdateMkFreqIdx();
                LoadMenuSetupCb(2);
                InitPlotCb(true);
            }
            catch (SystemException em)
            {
                WriteDebug("SetSweepPointIncr " + em.Message);
            }
            return (0);
        }



        /// <summary>
        /// Steps sweep time, then lets CheckAndSetSweepTime either derive the per-point time from
        /// it or clamp it.
        /// </summary>
        private int SetSweepTimeIncr(IncrDirection IncrDir, double IncrCount)
        {
            SweepTime.Incr(IncrDir, IncrCount);
            CheckAndSetSweepTime();
            LoadMenuSetupCb(3);
            return (0);
        }

        /// <summary>
        /// Keeps sweep time and per-point time consistent. The floor is the sweep time produced by
        /// the filter's minimum point time, computed with integer division. With, say, 101 points,
        /// a minimum of 100 and SweepTimeDefault of 1000, the floor is 10100 / 1000 = 10. At or
        /// below the floor, point time returns to the minimum and sweep time is recomputed; at or
        /// above SweepTimeMax, sweep time is capped; otherwise point time is derived from sweep
        /// time.
        /// </summary>
        private void CheckAndSetSweepTime()
        {
            int SweepTimeMini = SweepPointN.UiVal * MinMeasTimeVector[BwFilterIdx.UiVal] / SweepTimeDefault;

            if (SweepTime.UiVal <= SweepTimeMini)
            {
                MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                ReCalcSweepTime();
            }
            else if (SweepTime.UiVal >= SweepTimeMax)
            {
                SweepTime.UiVal = SweepTimeMax;
                // Inverse of ReCalcSweepTime: point time = sweep time × SweepTimeDefault / points.
                MeasPointTime.UiVal = SweepTime.UiVal * SweepTimeDefault / SweepPointN.UiVal;
            }
            else
            {
                MeasPointTime.UiVal = (SweepTime.UiVal * SweepTimeDefault / SweepPointN.UiVal);
            }
        }

        /// <summary>
        /// Steps the per-point time and raises it to the filter minimum if it fell below. It then
        /// recomputes sweep time and refreshes menu entry 4. No upper cap is applied here.
        /// </summary>
        private int SetMeasPointTimeIncr(IncrDirection IncrDir, double IncrCount)
        {
            MeasPointTime.Incr(IncrDir, IncrCount);

            if (MeasPointTime.UiVal < MinMeasTimeVector[BwFilterIdx.UiVal])     //check for minimum measure point time
            {
                MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
            }
            ReCalcSweepTime();
            LoadMenuSetupCb(4);
            return (0);
        }


        /// <summary>
        /// Sweep time = per-point time × point count / SweepTimeDefault. The filter, point-count
        /// and point-time setters in this file call this after changing their value.
        /// </summary>
        private void ReCalcSweepTime()
        {
            SweepTime.UiVal = MeasPointTime.UiVal * SweepPointN.UiVal / SweepTimeDefault;
        }

        /// <summary>
        /// Compares the value against FilterBwPreset for an exact integer match. On a hit, the
        /// filter index moves there and true is returned; otherwise nothing changes.
        /// </summary>
        Boolean SearchInBWArray(int freq)
        {
            for (int i = 0; i < FilterBwPreset.Length; i++)
            {
                if (freq == FilterBwPreset[i])
                {
                    BwFilterIdx.UiVal = i;
                    return (true);
                }
            }
            return (false);
        }

        /// <summary>
        /// Applies a typed bandwidth. The number is scaled by coeff, rounded to six decimals,
        /// multiplied by freqDivisor and truncated to int, and must then equal a preset exactly.
        /// Only on a match is the point time reset to the new filter minimum and sweep time
        /// recomputed. Menu entry 1 and the plot reload on every path.
        /// </summary>
        private int SetFilterBwt(double coeff)
        {
            string s = "";
            double v = 0;
            int freq = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    v = System.Convert.ToDouble(s);
                    v *= coeff;
                    // Rounding to six decimals turns a product such as 0.999999999 into 1 before
                    // the truncating int cast below.
                    v = Math.Round(v, 6);
                }
                catch (System.Exception)
                {
                    LoadMenuSetupCb(1);
                    InitPlot(false);
                    return 0;
                }
                freq = (int)(v * freqDivisor);
                if (SearchInBWArray(freq))
                {
                    MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];      //only if it is a user parameter
                    ReCalcSweepTime();
                }
            }
            LoadMenuSetupCb(1);
            InitPlot(false);
            return (0);
        }


        /// <summary>
        /// Looks up the point count in SweepPointNumberPreset by exact match. On a hit, it sets the
        /// index and SweepPointN, resets the point time to the filter minimum and recomputes sweep
        /// time. A count that is not a preset changes nothing.
        /// </summary>
        Boolean SearchInPointNumberArray(int PointNumber)
        {
            for (int i = 0; i < SweepPointNumberPreset.Length; i++)
            {
                if (PointNumber == SweepPointNumberPreset[i])
                {
                    SweepPointNumberIdx.UiVal = i;
                    SweepPointN.UiVal = SweepPointNumberPreset[SweepPointNumberIdx.UiVal];

                    MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                    ReCalcSweepTime();
                    return (true);
                }
            }
            return (false);
        }

        /// <summary>
        /// Applies a typed point count. int.Parse with AllowThousands accepts the current culture's
        /// group separators, such as "1,601" where the comma is the group separator, but rejects
        /// decimals. A parse failure takes the same refresh path and returns early. On every path,
        /// UpdateMkFreqIdx runs before the plot is reinitialised.
        /// </summary>
        private int SetSweepPoint(double coeff)
        {
            string s = "";
            int v = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    v = int.Parse(s, System.Globalization.NumberStyles.AllowThousands);
                }
                catch (System.Exception)
                {
                    LoadMenuSetupCb(2);
                    UpdateMkFreqIdx();
                    InitPlot(true);
                    return 0;
                }
                SearchInPointNumberArray(v);

            }

            LoadMenuSetupCb(2);
            UpdateMkFreqIdx();
            InitPlot(true);

            return (0);
        }

        /// <summary>
        /// Applies a typed sweep time. The coeff picks a multiplier: 0.001 multiplies the number by
        /// 1000, while MinimumSpan, 1000 and any other coeff leave it as typed; MinimumSpan is
        /// tested first. Convert.ToInt32 then rounds halves to even (2.5 becomes 2, 3.5 becomes 4),
        /// and CheckAndSetSweepTime clamps the result and derives the point time.
        /// </summary>
        private int SetSweepTime(double coeff)
        {
            string s = "";


            double v = 0, coeff2 = 0;


            if (coeff == MinimumSpan)
            {
                coeff2 = 1;
            }
            else if (coeff == 0.001)
            {
                coeff2 = 1000;
            }
            else if (coeff == 1000)
            {
                coeff2 = 1;
            }
            else
            {
                coeff2 = 1;
            }

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    // double.Parse uses the current culture; text it cannot parse reloads menu
                    // entry 3 and the plot and leaves sweep time unchanged.
                    v = double.Parse(s) * coeff2;
                }
                catch (System.Exception)
                {
                    LoadMenuSetupCb(3);
                    InitPlot(false);
                    return 0;
                }
                SweepTime.UiVal = System.Convert.ToInt32(v);

                CheckAndSetSweepTime();
            }

            LoadMenuSetupCb(3);
            InitPlot(false);

            return (0);
        }

        /// <summary>
        /// Applies a typed per-point time. MinimumSpan multiplies the number by 1000, 0.001
        /// multiplies it by freqDivisor, and 1000 or any other coeff leaves it unchanged. The value
        /// is rounded to int, raised to the filter minimum if lower, and sweep time is recomputed
        /// from it.
        /// </summary>
        private int SetMeasPointTime(double coeff)
        {
            string s = "";

            double v = 0, coeff2 = 0;

            if (coeff == MinimumSpan)
            {
                coeff2 = 1000;
            }
            else if (coeff == 0.001)
            {
                coeff2 = freqDivisor;
            }
            else if (coeff == 1000)
            {
                coeff2 = 1;
            }
            else
            {
                coeff2 = 1;
            }

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    v = double.Parse(s) * coeff2;
                }
                catch (System.Exception)
                {
                    LoadMenuSetupCb(3);
                    InitPlot(false);
                    return 0;
                }
                // Convert.ToInt32 rounds halves to even (2.5 becomes 2) and throws
                // OverflowException for values outside the int range.
                MeasPointTime.UiVal = System.Convert.ToInt32(v);

                if (MeasPointTime.UiVal < MinMeasTimeVector[BwFilterIdx.UiVal])     //check for minimum measure point time
                {
                    MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                }
                ReCalcSweepTime();
            }

            LoadMenuSetupCb(4);
            InitPlot(false);

            return (0);
        }




        /// <summary>
        /// Routes an up step on the setup menu: 1 is filter bandwidth, 2 is point count, 3 is sweep
        /// time, and 4 is per-point time, which acts only in ServiceMode. After the step, the edit
        /// text is selected if nothing was selected. Returns 0.
        /// </summary>
        private int SetupParamUp(double coeff)
        {

            switch (SelectedButton)
            {
                case 1:
                    SetFilterBwtIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                case 2:
                    SetSweepPointIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                case 3:
                    SetSweepTimeIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                case 4:
                    if (ServiceMode)
                    {
                        SetMeasPointTimeIncr(IncrDirection.Up, 1);
                        if (txtParamEdit.SelectionLength == 0)
                        {
                            txtParamEdit.SelectAll();
                        }
                    }
                    break;
                default:
                    break;
            }
            return (0);
        }

        /// <summary>
        /// Down counterpart of SetupParamUp, with the same button mapping and the ServiceMode gate
        /// on button 4; only button 4 re-selects the edit text here.
        /// </summary>
        private int SetupParamDown(double coeff)
        {

            switch (SelectedButton)
            {
                case 1:
                    SetFilterBwtIncr(IncrDirection.Down, 1);
                    break;
                case 2:
                    SetSweepPointIncr(IncrDirection.Down, 1);
                    break;
                case 3:
                    SetSweepTimeIncr(IncrDirection.Down, 1);
                    break;
                case 4:
                    if (ServiceMode)
                    {
                        SetMeasPointTimeIncr(IncrDirection.Down, 1);
                        if (txtParamEdit.SelectionLength == 0)
                        {
                            txtParamEdit.SelectAll();
                        }
                    }
                    break;
                default:
                    break;
            }
            return (0);
        }


        /// <summary>
        /// Steps UIResfreshTime and refreshes entry 2 of the second setup menu.
        /// </summary>
        private int SetUITimeIncr(IncrDirection IncrDir, double IncrCount)
        {

            UIResfreshTime.Incr(IncrDir, IncrCount);

            LoadMenuSetup2Cb(2);

            return (0);
        }



        /// <summary>
        /// Applies a typed UIResfreshTime as an integer, accepting group separators. The value is
        /// stored as parsed, with no range check in this method. If parsing fails, the second setup
        /// menu is reloaded with 0 and the method returns.
        /// </summary>
        private int SetUITime(double coeff)
        {
            string s = "";
            int v = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    v = int.Parse(s, System.Globalization.NumberStyles.AllowThousands);
                }
                catch (System.Exception)
                {
                    LoadMenuSetup2Cb(0);
                    return 0;
                }
                UIResfreshTime.UiVal = v;

            }
            LoadMenuSetup2Cb(2);
            return (0);
        }

        /// <summary>
        /// Second setup menu up step: button 1 steps StepKnobRatio and button 2 steps
        /// UIResfreshTime; buttons 3 and 4 do nothing.
        /// </summary>
        private int Setup2ParamUp(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    SetStepKnobRatioIncr(IncrDirection.Up, 1);
                    break;
                case 2:
                    SetUITimeIncr(IncrDirection.Up, 1);
                    break;
                case 3:
                    break;
                case 4:
                    break;
                default:
                    break;
            }
            return (0);
        }

        /// <summary>
        /// Down counterpart of Setup2ParamUp with the same mapping.
        /// </summary>
        private int Setup2ParamDown(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    SetStepKnobRatioIncr(IncrDirection.Down, 1);
                    break;
                case 2:
                    SetUITimeIncr(IncrDirection.Down, 1);
                    break;
                case 3:
                    break;
                case 4:
                    break;
                default:
                    break;
            }
            return (0);
        }

        /// <summary>
        /// Steps StepKnobRatio and refreshes entry 1 of the second setup menu.
        /// </summary>
        private int SetStepKnobRatioIncr(IncrDirection IncrDir, double IncrCount)
        {

            StepKnobRatio.Incr(IncrDir, IncrCount);

            LoadMenuSetup2Cb(1);

            return (0);
        }

        /// <summary>
        /// Follows the same typed-integer flow as SetUITime, storing into StepKnobRatio and
        /// refreshing entry 1.
        /// </summary>
        private int SetStepKnobRatio(double coeff)
        {
            string s = "";
            int v = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out s))
            {
                try
                {
                    v = int.Parse(s, System.Globalization.NumberStyles.AllowThousands);
                }
                catch (System.Exception)
                {
                    LoadMenuSetup2Cb(0);
                    return 0;
                }
                StepKnobRatio.UiVal = v;

            }
            LoadMenuSetup2Cb(1);
            return (0);
        }

        /// <summary>
        /// Maps each port's compatibility result to the plotter's status: Incompatible becomes
        /// Uncal, Interpolate becomes CalInterp, and Matching becomes Cal. A port whose calibration
        /// is disabled, or a result outside these three, keeps its current status.
        /// </summary>
        private void UpdateCalStatus(CalCompatibleResult CalResultS11, CalCompatibleResult CalResultS21)
        {
            if (CalibrationS11Enabled)
            {
                switch (CalResultS11)
                {
                    case CalCompatibleResult.Incompatible:
                        plotter1.CalStatusS11 = CalibrationStatus.Uncal;
                        break;
                    case CalCompatibleResult.Interpolate:
                        plotter1.CalStatusS11 = CalibrationStatus.CalInterp;
                        break;
                    case CalCompatibleResult.Matching:
                        plotter1.CalStatusS11 = CalibrationStatus.Cal;
                        break;
                    default: break;
                }
            }
            if (CalibrationS21Enabled)
            {
                switch (CalResultS21)
                {
                    case CalCompatibleResult.Incompatible:
                        plotter1.CalStatusS21 = CalibrationStatus.Uncal;
                        break;
                    case CalCompatibleResult.Interpolate:
                        plotter1.CalStatusS21 = CalibrationStatus.CalInterp;
                        break;
                    case CalCompatibleResult.Matching:
                        plotter1.CalStatusS21 = CalibrationStatus.Cal;
                        break;
                    default: break;
                }
            }
        }


        /// <summary>
        /// Asks each stored user calibration how it fits a proposed start, stop and point count,
        /// then shows the outcome. Both results are computed even when a port is disabled; the
        /// enabled flags are applied only in the other overload.
        /// </summary>
        private void UpdateCalStatus(double NewStartFreq, double NewStopFreq, int NewSweepPointNumber)
        {
            CalCompatibleResult CalResultS11;
            CalCompatibleResult CalResultS21;

            CalResultS11 = UserCalS11.CalcCompatibleResult(NewStartFreq, NewStopFreq, NewSweepPointNumber);
            CalResultS21 = UserCalS21.CalcCompatibleResult(NewStartFreq, NewStopFreq, NewSweepPointNumber);
            UpdateCalStatus(CalResultS11, CalResultS21);
        }

        /// <summary>
        /// Sets up a single trace for a calibration step, showing measurement meas in LogMag, data
        /// mode and no advanced option. AllOff is true here when at least one trace is ON.
        /// </summary>
        private void ActivateTraceForCalib(TraceMeas meas, bool start)
        {
            bool AllOff;
            int SelIdx = -1;

            AllOff = false;
            for (int i = 0; i < TraceStateVector.Length; i++)
            {
                if (TraceStateVector[i] == TraceState.ON)
                {
                    AllOff = true;
                    break;
                }
            }
            // When every trace is off, trace 0 is used regardless of TraceSelected. This branch
            // writes indexes 0 to 3, so the vector needs at least four entries.
            if (!AllOff)                    //all traces are off
            {
                SelIdx = 0;
                TraceStateVector[0] = TraceState.ON;
                TraceStateVector[1] = TraceState.OFF;
                TraceStateVector[2] = TraceState.OFF;
                TraceStateVector[3] = TraceState.OFF;
            }
            else                           //at least one trace is On
            {
                // The selected trace is switched on and every other trace is switched off, so the
                // calibration shows on a single trace.
                SelIdx = (int)TraceSelected - 1;
                TraceStateVector[SelIdx] = TraceState.ON;
                for (int i = 0; i < TraceStateVector.Length; i++)
                {
                    if (i != SelIdx)
                    {
                        TraceStateVector[i] = TraceState.OFF;
                    }
                }
            }
            TraceMeasVector[SelIdx] = meas;
            TraceFormatVector[SelIdx] = TraceFormat.LogMag;
            TraceDisplayModeVector[SelIdx] = TraceDisplayMode.Data;
            TraceAdvOptionVector[SelIdx] = TraceAdvOption.None;

            // start is stored as UICalibMode before the plot is reinitialised and the trace
            // buttons are refreshed.
            UICalibMode = start;
            InitPlotCb(true);
            UpdateTraceButtonTextCb(0);
        }

        /// <summary>
        /// Packs a request with CalType in bits 0–7, MeasMask shifted to bits 8–15 and Cal shifted
        /// to bits 16 and up. Bits are ORed in, so any bits already set stay set. Starting from 0,
        /// (1, 1, 2) gives 0x020101 and (3, 1, 0) gives 0x000103. Values above 255 spill into the
        /// next field.
        /// </summary>
        private void UpdateStartCalParamS11(int CalType, int MeasMask, int Cal)
        {

            CalStartParamS11 |= CalType;
            CalStartParamS11 |= (MeasMask << 8);
            CalStartParamS11 |= (Cal << 16);

        }

        /// <summary>
        /// Same packing as UpdateStartCalParamS11, into CalStartParamS21.
        /// </summary>
        private void UpdateStartCalParamS21(int CalType, int MeasMask, int Cal)
        {

            CalStartParamS21 |= CalType;
            CalStartParamS21 |= (MeasMask << 8);
            CalStartParamS21 |= (Cal << 16);

        }

        /// <summary>
        /// Builds a status byte with S11 in the low nibble and S21 in the high nibble. Each nibble
        /// is 0 when the port is disabled or its status is none of the three, 1 for Uncal, and 2
        /// for Cal or CalInterp. For example, S11 calibrated and S21 uncalibrated give 0x12.
        /// </summary>
        private byte CalcCalStatusByte()
        {
            int valS11 = 0;
            int valS21 = 0;
            if (CalibrationS11Enabled)
            {
                if (plotter1.CalStatusS11 == CalibrationStatus.Uncal)
                {
                    valS11 = 1;
                }
                else if ((plotter1.CalStatusS11 == CalibrationStatus.CalInterp) || (plotter1.CalStatusS11 == CalibrationStatus.Cal))
                {
                    valS11 = 2;
                }
            }

            if (CalibrationS21Enabled)
            {
                if (plotter1.CalStatusS21 == CalibrationStatus.Uncal)
                {
                    valS21 = 1;
                }
                else if ((plotter1.CalStatusS21 == CalibrationStatus.CalInterp) || (plotter1.CalStatusS21 == CalibrationStatus.Cal))
                {
                    valS21 = 2;
                }
            }

            byte CalStatus = 0;
            CalStatus |= (byte)(valS11);
            CalStatus |= (byte)(valS21 << 4);

            return CalStatus;
        }

        /// <summary>
        /// Runs the open-standard step for S11. It switches to an S11 trace in calibration mode,
        /// packs the open request (type 1, mask 1, standard 1), raises StartCalFlagS11 and sets bit
        /// 0x01 of CalPerformedStatus. The short and load steps use standards 2 and 3 and bits 0x02
        /// and 0x04.
        /// </summary>
        private void OpenCalS11()
        {
            ActivateTraceForCalib(TraceMeas.S11, true);

            UpdateStartCalParamS11(1, 1, 1);
            StartCalFlagS11 = true;
            CalPerformedStatus |= 0x01;
            WriteDebug("StartOpenCal3Term");
        }

        /// <summary>
        /// Runs the open step, then shows the calibration label and redraws the grid.
        /// </summary>
        private void StartOpenCalS11()
        {
            OpenCalS11();
            lblCalibration.Visible = true;
            plotter1.RedrawGrid();

        }

        /// <summary>
        /// Runs the short-standard step for S11: the same sequence as OpenCalS11, with standard 2
        /// and bit 0x02.
        /// </summary>
        private void ShortCalS11()
        {
            ActivateTraceForCalib(TraceMeas.S11, true);

            UpdateStartCalParamS11(1, 1, 2);
            StartCalFlagS11 = true;
            CalPerformedStatus |= 0x02;
            WriteDebug("StartShortCal3Term");
        }

        /// <summary>
        /// Runs the short step, then shows the calibration label and redraws the grid.
        /// </summary>
        private void StartShortCalS11()
        {
            ShortCalS11();

            lblCalibration.Visible = true;
            plotter1.RedrawGrid();
        }

        /// <summary>
        /// Runs the load-standard step for S11: the same sequence, with standard 3 and bit 0x04.
        /// </summary>
        private void LoadCalS11()
        {
            ActivateTraceForCalib(TraceMeas.S11, true);

            UpdateStartCalParamS11(1, 1, 3);
            StartCalFlagS11 = true;
            CalPerformedStatus |= 0x04;

            WriteDebug("StartLoadCal3Term");

        }

        /// <summary>
        /// Runs the load step, then shows the calibration label and redraws the grid.
        /// </summary>
        private void StartLoadCalS11()
        {
            LoadCalS11();
            lblCalibration.Visible = true;
            plotter1.RedrawGrid();

        }

        /// <summary>
        /// Clears the open, short and load bits (0x07), so DoneCalS11 refuses until all three are
        /// measured again; other bits of CalPerformedStatus are kept. It also marks S11
        /// uncalibrated, sets ForceSendSweepTable and redraws the grid.
        /// </summary>
        private void ResetCalS11()
        {
            CalPerformedStatus &= ~0x07;
            WriteDebug("ResetCal3Term");
            plotter1.CalStatusS11 = CalibrationStatus.Uncal;
            ForceSendSweepTable = true;
            plotter1.RedrawGrid();
        }

        /// <summary>
        /// Resets as ResetCalS11 does and also discards the stored S11 user calibration.
        /// </summary>
        private void InvalidateCalS11()
        {
            ResetCalS11();
            UserCalS11.Discard();
        }

        /// <summary>
        /// Finishes an S11 calibration only when bits 0x01, 0x02 and 0x04 are all set; a status of
        /// 0x03 (open and short only) does nothing. On success it packs request type 3, shows S11
        /// as calibrated and calls RestorePreCalibrationTraceStatus. It then records the current
        /// start, stop and point count in UserCalS11.
        /// </summary>
        private void DoneCalS11()
        {
            int CalPerformedMaks = (0x01 | 0x02 | 0x04);
            if ((CalPerformedStatus & CalPerformedMaks) == CalPerformedMaks)
            {
                UpdateStartCalParamS11(3, 1, 0);
                StartCalFlagS11 = true;

                WriteDebug("DoneCal3Term");
                plotter1.CalStatusS11 = CalibrationStatus.Cal;

                RestorePreCalibrationTraceStatus();

                UserCalS11.Done(StartFrequency.UiVal, StopFrequency.UiVal, SweepPointN.UiVal);

            }
        }

        /// <summary>
        /// Uses the same completion check as DoneCalS11 but packs request type 2. Here the S11
        /// status shown is Uncal, and UserCalS11.Done still receives the current start, stop and
        /// point count.
        /// </summary>
        private void DoneCalFactoryS11()
        {
            int CalPerformedMaks = (0x01 | 0x02 | 0x04);
            if ((CalPerformedStatus & CalPerformedMaks) == CalPerformedMaks)
            {
                UpdateStartCalParamS11(2, 1, 0);
                StartCalFlagS11 = true;

                WriteDebug("DoneCalFactoryS11");
                plotter1.CalStatusS11 = CalibrationStatus.Uncal;

                RestorePreCalibrationTraceStatus();

                UserCalS11.Done(StartFrequency.UiVal, StopFrequency.UiVal, SweepPointN.UiVal);

            }
        }
    }
}
