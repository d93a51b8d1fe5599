/*
 * Drives the plot setup, a debug menu for a single continuous-wave stop point, and per-trace
 * marker handling for the analyzer form. InitPlotFromFile copies the file-loaded sweep, per-trace
 * scale settings and the label strings into plotter1. The CW menu methods rebuild the menu each
 * time its state changes, and they point the Enter and knob handlers at the index setters. Markers
 * sit in a grid of four traces by MarkerNumber. Menu actions toggle, select, step or type in
 * marker positions, and every marker frequency is clamped into the current start..stop range. The
 * static formatters and the RCL helpers turn marker values into display strings with scaled units.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    public partial class VnaForm : Form, IRemoteCmd
    {

        /// <summary>
        /// Rebuilds the plot from the file-loaded sweep. The start and stop values are multiplied
        /// by freqDivisor before they are stored as unsigned plotter limits. When ReInitAmplVector
        /// is true, the old traces are replaced by four new complex arrays, one per trace, each
        /// sized to the frequency vector's length.
        /// </summary>
        private void InitPlotFromFile(bool ReInitAmplVector)
        {
            plotter1.FrequencyVector = GenerateFreqTableFromFile();
            plotter1.FreqStart = Convert.ToUInt32(StartFrequencyFromFile * freqDivisor);
            plotter1.FreqStop = Convert.ToUInt32(StopFrequencyFromFile * freqDivisor);

            if (ReInitAmplVector == true)
            {
                plotter1.YdataList = new List<BasicCplx[]>();
                plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
            }

            // For each of the four traces, the measurement id comes from its format. That id is
            // the first index into the RefLevel, RefPosition and PointPerDivIdx tables, and the
            // trace number is the second, so the same format can keep different scales on
            // different traces.
            int[] idx = new int[4];

            idx[0] = GetTraceMeasId(TraceFormatVector[0]);
            idx[1] = GetTraceMeasId(TraceFormatVector[1]);
            idx[2] = GetTraceMeasId(TraceFormatVector[2]);
            idx[3] = GetTraceMeasId(TraceFormatVector[3]);

            double refLev0 = RefLevel[idx[0], 0].UiVal;
            double refPos0 = RefPosition[idx[0], 0].UiVal;
            double ppd0 = PointPerDivPreset[idx[0]][PointPerDivIdx[idx[0], 0].UiVal];

            double refLev1 = RefLevel[idx[1], 1].UiVal;
            double refPos1 = RefPosition[idx[1], 1].UiVal;
            double ppd1 = PointPerDivPreset[idx[1]][PointPerDivIdx[idx[1], 1].UiVal];

            double refLev2 = RefLevel[idx[2], 2].UiVal;
            double refPos2 = RefPosition[idx[2], 2].UiVal;
            double ppd2 = PointPerDivPreset[idx[2]][PointPerDivIdx[idx[2], 2].UiVal];

            double refLev3 = RefLevel[idx[3], 3].UiVal;
            double refPos3 = RefPosition[idx[3], 3].UiVal;
            double ppd3 = PointPerDivPreset[idx[3]][PointPerDivIdx[idx[3], 3].UiVal];

            plotter1.RefLevel = new double[4];
            plotter1.PointPerDiv = new double[4];
            plotter1.RefPosition = new double[4];
            for (int i = 0; i < 4; i++)
            {
                plotter1.RefLevel[i] = RefLevel[idx[i], i].UiVal;
            }
            for (int i = 0; i < 4; i++)
            {
                // PointPerDivIdx holds only a position in the preset list for that measurement id.
                // The points-per-division value itself is read from PointPerDivPreset at that
                // position.
                plotter1.PointPerDiv[i] = PointPerDivPreset[idx[i]][PointPerDivIdx[idx[i], i].UiVal];
            }
            for (int i = 0; i < 4; i++)
            {
                plotter1.RefPosition[i] = RefPosition[idx[i], i].UiVal;
            }

            // Array.Copy writes into the plotter's existing arrays, so each one must already hold
            // at least four elements.
            Array.Copy(TraceStateVector, plotter1.TraceStatusVector, 4);
            Array.Copy(TraceDisplayModeVector, plotter1.TraceDisplayModeVector, 4);
            Array.Copy(TraceFormatVector, plotter1.TraceFormatVector, 4);
            Array.Copy(TraceMeasVector, plotter1.TraceMeasVector, 4);

            // Each trace's unit string depends on both its format and its measurement. The loop
            // runs over TraceStateVector's length, so MeasUnitStr must be at least that long.
            for (int i = 0; i < TraceStateVector.Length; i++)
            {
                plotter1.MeasUnitStr[i] = GetTraceFormatUnit(TraceFormatVector[i], TraceMeasVector[i]);
            }

            plotter1.RedrawGrid();

            // Only FreqMode 0 and 1 set the frequency labels, as start/stop or as center/span. Any
            // other mode leaves the previous strings on the plotter.
            if (FreqMode == 0)
            {
                plotter1.StartFreqString = String.Format("Start {0}MHz", StartFrequency.UiVal.ToString("##0.######"));
                plotter1.StopFreqString = String.Format("Stop {0}MHz", StopFrequency.UiVal.ToString("##0.######"));
            }
            if (FreqMode == 1)
            {
                plotter1.StartFreqString = String.Format("Center {0}MHz", CenterFrequency.UiVal.ToString("##0.######"));
                plotter1.StopFreqString = String.Format("Span {0}MHz", FrequencySpan.UiVal.ToString("##0.######"));
            }

            // The per-division label is the span divided by the plotter's horizontal division
            // count. For example, a start of 100 MHz, a stop of 600 MHz and DivX of 10 give
            // "50MHz/div".
            double fSpan = (StopFrequency.UiVal - StartFrequency.UiVal) / plotter1.DivX;
            plotter1.MHzPerDivString = String.Format("{0}MHz/div", fSpan.ToString("##0.########"));


            // The output power is recomputed as the power at 0 dB attenuation minus the current
            // attenuation. For example, 0 minus an attenuation of 10 gives -10.
            OutputPower.UiVal = OutputPowerAtAttenuation0dB - OutputPowerAttenuation.UiVal;
            plotter1.PowerString = FormatPowerLevelForPlot(OutputPower.UiVal);
            plotter1.FilterBwString = FormatFilterBwt();
            plotter1.FilterBwAvgString = FormatFilterBwtAvg();
            // The grid is redrawn again here, after the power and filter strings are set. The
            // power string is emptied only after this redraw.
            plotter1.RedrawGrid();

            plotter1.PowerString = "";

            plotter1.Refresh();
        }

        /// <summary>
        /// Builds the CW debug menu. The first button's label reads "Disable" while CwDbgFlg is set
        /// and "Enable" otherwise. The second button shows the current stop point index, and the up
        /// and down callbacks step that index.
        /// </summary>
        private int LoadMenuCw(int SelectedParameter)
        {

            labelMM.Text = "CW DBG";
            string CwEnStr = CwDbgFlg ? "Disable" : "Enable";

            DimmedButton((int)OneOfTen.None);

            CurrentMenu = new Menu(
                CwEnStr, "",
                "Stop Point Idx", string.Format("{0}", CwStopPointIdx.UiVal.ToString()),
                "", "", "", "", "", "", "",
                "",
                MenuCwButton,
                MenuCwButton, Fnull, Fnull,
                Fnull, Fnull, Fnull,
                ManageAssistant,
                Fnull, Fnull, Fnull,
                CwIdxUp, CwIdxDw, Fnull, Fnull, Fnull);
            LoadMenu(CurrentMenu);

            // Replays the selected button against the new menu, so the parameter label, the edit
            // box and the Enter and knob handlers match the button that was active before the
            // rebuild.
            MenuCwButton(SelectedParameter);
            SelectedMenu = MenuList.CW_DBG;

            return 0;
        }


        /// <summary>
        /// Handles a CW menu button press. The first button flips CwDbgFlg, requests a new
        /// measurement and rebuilds the menu with no selection. This cannot recurse without end,
        /// because LoadMenuCw then calls back with None, which only reaches the default branch.
        /// </summary>
        private int MenuCwButton(int SelectedParameter)
        {
            OneOfTen ot = (OneOfTen)SelectedParameter;

            switch (ot)
            {
                case OneOfTen.FirstButton:
                    CwDbgFlg = !CwDbgFlg;
                    SetMeasFlag = true;
                    LoadMenuCw((int)OneOfTen.None);
                    break;

                // Routes the Enter key to SetCwStopPointIdx and the knob to SetCwStopPointIdxIncr.
                // After that, typed values and knob turns change the CW point index.
                case OneOfTen.SecondButton:
                    lblParamName.Text = "CW POINT IDX";
                    txtParamEdit.Text = string.Format("{0}", CwStopPointIdx.UiVal.ToString());
                    CurrentMenu.EnterFunction = SetCwStopPointIdx;
                    CurrentMenu.KnobFunction = SetCwStopPointIdxIncr;
                    SetButtonUnderline((int)SelectedParameter);
                    break;

                default:
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    break;
            }

            // Focus moves to the edit box and its text is selected only for the second button, so
            // a new value can be typed straight over the old one.
            if (SelectedParameter == (int)OneOfTen.SecondButton)
            {
                this.ActiveControl = txtParamEdit;
                txtParamEdit.SelectAll();
            }
            return 0;
        }

        /// <summary>
        /// Accepts a typed CW point index that must lie in 0..SweepPointN-1. For example, with 201
        /// sweep points, 200 is stored and 201 brings up a warning and leaves the index unchanged.
        /// </summary>
        private int SetCwStopPointIdx(double coeff)
        {
            string StringNumFreq = "";
            double tempDouble = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out StringNumFreq))
            {
                try
                {
                    // Convert.ToInt32 throws on text that is not a whole number, such as "1.5".
                    // The catch then returns before the menu is reloaded.
                    tempDouble = Convert.ToInt32(StringNumFreq);
                    if ((tempDouble) < 0 || (tempDouble) >= SweepPointN.UiVal)
                    {
                        string StrMex = string.Format("Please select a value between 0 and {0}", SweepPointN.UiVal.ToString());
                        MessageBox.Show(StrMex, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return 0;
                    }

                    CwStopPointIdx.UiVal = (ushort)tempDouble;
                    SetMeasFlag = true;
                }
                catch (Exception)
                {
                    return 0;
                }

            }
            // The menu is reloaded with the second button still selected when a value is stored or
            // when no number is found in the text, so the edit box shows the current index again.
            LoadMenuCw((int)OneOfTen.SecondButton);
            return 0;
        }

        /// <summary>
        /// A knob step changes the index through its own Incr, with no range check here. It then
        /// refreshes the menu through LoadMenuCwCb and requests a new measurement.
        /// </summary>
        private int SetCwStopPointIdxIncr(IncrDirection IncrDir, double IncCount)
        {
            CwStopPointIdx.Incr(IncrDir, IncCount);
            LoadMenuCwCb((int)OneOfTen.SecondButton);
            SetMeasFlag = true;
            return 0;
        }

        /// <summary>
        /// Steps the CW index up by one, but only while the second button is selected. If nothing
        /// in the edit box is selected, the text is then selected so the next keystroke replaces
        /// it.
        /// </summary>
        private int CwIdxUp(double coeff)
        {
            OneOfTen ot = (OneOfTen)SelectedButton;

            switch (ot)
            {
                case OneOfTen.SecondButton:
                    SetCwStopPointIdxIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Same as CwIdxUp but steps the index down by one.
        /// </summary>
        private int CwIdxDw(double coeff)
        {
            OneOfTen ot = (OneOfTen)SelectedButton;

            switch (ot)
            {
                case OneOfTen.SecondButton:
                    SetCwStopPointIdxIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
            }
            return 0;
        }

        #region Markers

        /// <summary>
        /// Fills the four-by-MarkerNumber grid with new Marker objects. The other marker methods
        /// read markers[trace, marker] directly, so this must run before any of them.
        /// </summary>
        private void CreateMarkers()
        {
            for (int tMark = 0; tMark < 4; tMark++)
            {
                for (int mkMark = 0; mkMark < MarkerNumber; mkMark++)
                {
                    markers[tMark, mkMark] = new Marker();
                }
            }
        }

        /* formatta lo stato del marker per la visualizzazione */
        private string GetMarkerState(int traceNumber, int markerNumber)
        {
            // Returns "-" for a disabled marker or for indices that are too large. An enabled
            // marker gets one of two strings, depending on whether it is also the selected one.
            string res = "-";
            if ((traceNumber < 4) && (markerNumber < MarkerNumber))
            {
                if (markers[traceNumber, markerNumber].Enabled == true)
                {
                    if (markers[traceNumber, markerNumber].Selected == true)
                    {
                        res = STR_MARKER_ON_SELECT;
                    }
                    else
                    {
                        res = STR_MARKER_ON;
                    }
                }
            }
            return res;
        }

        /* Get Selected Marker */
        // traceNumber = 0..3
        int GetSelectedMarker(int trace)
        {
            // Returns the index of the first selected marker on the trace, or -1 if none is
            // selected. Callers check for a value of 0 or more before they use it as an index.
            for (int MarkerCount = 0; MarkerCount < MarkerNumber; MarkerCount++)
            {
                if (markers[trace, MarkerCount].Selected)
                {
                    return MarkerCount;
                }
            }
            return -1;
        }

        /* Deselect all markers */
        void DeselectAllMarkers(int trace)
        {
            // Clears the selection on every marker of one trace. Selection code calls this before
            // it sets a marker's Selected flag, so each trace keeps at most one selected marker.
            for (int mknr = 0; mknr < MarkerNumber; mknr++)
            {
                markers[trace, mknr].Selected = false;
            }
        }

        /* Turn off all markers */
        void AllMkOff(int traceIndex)// traceIndex=(0..3)
        {
            // With coupled markers on, the traceIndex argument is ignored and every marker on
            // every trace is disabled and deselected. Otherwise only the given trace is cleared.
            if (CoupledMarkers.UiVal == 1)
            {
                for (int tNr = 0; tNr < MaxTraceNumber; tNr++)
                {
                    for (int mkMark = 0; mkMark < MarkerNumber; mkMark++)
                    {
                        markers[tNr, mkMark].Enabled = false;
                    }
                    DeselectAllMarkers(tNr);
                }
            }
            else
            {
                for (int mkMark = 0; mkMark < MarkerNumber; mkMark++)
                {
                    markers[traceIndex, mkMark].Enabled = false;
                }
                DeselectAllMarkers(traceIndex);
            }
        }

        //Is at least one marker enabled for that trace?
        bool AtLeastOneMarkerEnabled(int traceIndex)
        {
            for (int MarkCnt = 0; MarkCnt < MarkerNumber; MarkCnt++)
            {
                if (markers[traceIndex, MarkCnt].Enabled)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the lowest enabled marker. It also returns 0 when no marker is
        /// enabled and when traceIndex fails the guard, so a 0 result cannot be told apart from
        /// marker 0 being enabled.
        /// </summary>
        int FirstEnabledMarker(int traceIndex)
        {
            int res = 0;
            if ((traceIndex < 0) || (traceIndex >= MarkerNumber))
            {
                return res;
            }

            for (int mkMark = 0; mkMark < MarkerNumber; mkMark++)
            {
                if (markers[traceIndex, mkMark].Enabled)
                {
                    res = mkMark;
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Toggles one marker. A disabled marker becomes enabled and the only selected marker. An
        /// enabled marker is disabled, all selection is cleared, and the lowest other enabled
        /// marker becomes selected. For example, with markers 0 and 2 enabled and 2 selected,
        /// toggling 2 leaves only 0 enabled and selected. The method always returns true.
        /// </summary>
        bool UpdateMarkersState(int traceNumber, int markerNumber)
        {
            // In coupled mode, only trace 0 is toggled, and only while it is active. The
            // traceNumber argument is not used. Every other trace then copies trace 0's Enabled
            // and Selected flags marker by marker.
            if (CoupledMarkers.UiVal == 1)
            {
                int tiCoupledTrace = 0;
                for (int tNr = 0; tNr < MaxTraceNumber; tNr++)
                {
                    // Trace 0 comes first in this loop, so it is updated before the other traces
                    // copy its flags, and the copies get the new state.
                    if (tNr == tiCoupledTrace)
                    {
                        if (TraceStateVector[tNr] == TraceState.TRACE_ACTIVE)
                        {
                            if (markers[tNr, markerNumber].Enabled == false)
                            {
                                markers[tNr, markerNumber].Enabled = true;
                                DeselectAllMarkers(tNr);
                                markers[tNr, markerNumber].Selected = true;
                            }
                            else if ((markers[tNr, markerNumber].Enabled == true) &&
                                (markers[tNr, markerNumber].Selected == true))
                            {
                                markers[tNr, markerNumber].Enabled = false;
                                markers[tNr, markerNumber].Selected = false;
                                DeselectAllMarkers(tNr);
                                for (int mkCnt = 0; mkCnt < MarkerNumber; mkCnt++)
                                {
                                    if ((mkCnt != markerNumber) && (markers[tNr, mkCnt].Enabled == true))
                                    {
                                        markers[tNr, mkCnt].Selected = true;
                                        break;
                                    }
                                }
                            }
                            else if ((markers[tNr, markerNumber].Enabled == true) &&
                                (markers[tNr, markerNumber].Selected == false))
                            {
                                markers[tNr, markerNumber].Enabled = false;
                                DeselectAllMarkers(tNr);
                                markers[tNr, markerNumber].Selected = false;
                                for (int mkCnt = 0; mkCnt < MarkerNumber; mkCnt++)
                                {
                                    if ((mkCnt != markerNumber) && (markers[tNr, mkCnt].Enabled))
                                    {
                                        markers[tNr, mkCnt].Selected = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                markers[tNr, markerNumber].Enabled = false;
                                DeselectAllMarkers(tNr);
                                markers[tNr, markerNumber].Selected = false;
                            }
                        }
                    }
                    else
                    {
                        for (int mkCnt = 0; mkCnt < MarkerNumber; mkCnt++)
                        {
                            // Copies the flags from trace 0 even when trace 0 is not active, so in
                            // coupled mode every other trace always ends up matching trace 0.
                            markers[tNr, mkCnt].Enabled = markers[tiCoupledTrace, mkCnt].Enabled;
                            markers[tNr, mkCnt].Selected = markers[tiCoupledTrace, mkCnt].Selected;
                        }
                    }
                }
            }
            else
            {
                // Uncoupled mode applies the same toggle rules to the given trace alone.
                if (markers[traceNumber, markerNumber].Enabled == false)
                {
                    markers[traceNumber, markerNumber].Enabled = true;
                    DeselectAllMarkers(traceNumber);
                    markers[traceNumber, markerNumber].Selected = true;
                }
                else
                    if ((markers[traceNumber, markerNumber].Enabled == true) &&
                        (markers[traceNumber, markerNumber].Selected == true))
                    {
                        markers[traceNumber, markerNumber].Enabled = false;
                        markers[traceNumber, markerNumber].Selected = false;
                        DeselectAllMarkers(traceNumber);
                        for (int mkCnt = 0; mkCnt < MarkerNumber; mkCnt++)
                        {
                            if ((mkCnt != markerNumber) && (markers[traceNumber, mkCnt].Enabled == true))
                            {
                                markers[traceNumber, mkCnt].Selected = true;
                                break;
                            }
                        }
                    }
                    else
                        if ((markers[traceNumber, markerNumber].Enabled == true) &&
                            (markers[traceNumber, markerNumber].Selected == false))
                        {
                            markers[traceNumber, markerNumber].Enabled = false;
                            DeselectAllMarkers(traceNumber);
                            markers[traceNumber, markerNumber].Selected = false;
                            for (int mkCnt = 0; mkCnt < MarkerNumber; mkCnt++)
                            {
                                if ((mkCnt != markerNumber) && (markers[traceNumber, mkCnt].Enabled == true))
                                {
                                    markers[traceNumber, mkCnt].Selected = true;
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
            }
            return true;
        }

        /// <summary>
        /// Shows the selected marker's frequency in the edit box. Both TraceSelected and
        /// SelectedMarker count from 1, and a SelectedMarker of 0 means no marker is selected.
        /// Before it is shown, the marker's abscissa is clamped into start..stop and written back.
        /// </summary>
        void DisplaySelMarkerFreq()
        {
            int SelTraceIdx = TraceSelected - 1;
            if (SelectedMarker > 0)
            {
                double FreqSelected = markers[SelTraceIdx, SelectedMarker - 1].AbscissaValue;
                if (FreqSelected < StartFrequency.UiVal)
                {
                    FreqSelected = StartFrequency.UiVal;
                    markers[SelTraceIdx, SelectedMarker - 1].AbscissaValue = FreqSelected;
                }
                if (FreqSelected > StopFrequency.UiVal)
                {
                    FreqSelected = StopFrequency.UiVal;
                    markers[SelTraceIdx, SelectedMarker - 1].AbscissaValue = FreqSelected;
                }

                //assigned only if enabled
                if (markers[SelTraceIdx, SelectedMarker - 1].Enabled)
                {
                    lblParamName.Text = String.Format("Mk{0} Freq.", SelectedMarker);
                    txtParamEdit.Text = String.Format("{0}MHz", FreqSelected.ToString(FREQ_FORMAT));
                    txtParamEdit.SelectAll();
                }
                else
                {
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                }
            }
            else
            {
                lblParamName.Text = "";
                txtParamEdit.Text = "";
            }
        }

        /// <summary>
        /// Clamps the abscissa of every enabled marker on every active trace into the current
        /// start..stop range. For example, with a range of 100..200, a marker at 250 moves to 200.
        /// Disabled markers and inactive traces keep their values.
        /// </summary>
        void UpdateMkFreqIdx()
        {
            for (int tNr = 0; tNr < MaxTraceNumber; tNr++)
            {
                if (TraceStateVector[tNr] == TraceState.TRACE_ACTIVE)
                {
                    for (int mkCnt = 0; mkCnt < MarkerNumber; mkCnt++)
                    {
                        var mkr = markers[tNr, mkCnt];
                        if (mkr.Enabled)
                        {
                            if (mkr.AbscissaValue < StartFrequency.UiVal)
                            {
                                mkr.AbscissaValue = StartFrequency.UiVal;
                            }

                            if (mkr.AbscissaValue > StopFrequency.UiVal)
                            {
                                mkr.AbscissaValue = StopFrequency.UiVal;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns freq clamped into start..stop. For example, with a range of 100..200, 50 becomes
        /// 100, 250 becomes 200, and 150 is unchanged.
        /// </summary>
        double CheckMkFrequency(double freq)
        {
            double res = freq;
            if (freq < StartFrequency.UiVal)
            {
                res = StartFrequency.UiVal;
            }
            if (freq > StopFrequency.UiVal)
            {
                res = StopFrequency.UiVal;
            }
            return res;
        }

        /// <summary>
        /// Parses the edit box into MKbandwidth. If the text holds no number, nothing is stored but
        /// focus still returns to the edit box. If the conversion throws, the method returns before
        /// focus is set.
        /// </summary>
        private int SetMkBw(double coeff)
        {
            string StringNumFreq = "";
            double frequency = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out StringNumFreq))
            {
                try
                {
                    frequency = Convert.ToDouble(StringNumFreq);
                }
                catch (Exception)
                {
                    return 0;
                }

                MKbandwidth.UiVal = frequency;
            }
            this.ActiveControl = txtParamEdit;
            return 0;
        }

        /// <summary>
        /// Sets the selected marker's frequency from the edit box. The parsed number is multiplied
        /// by coeff and then clamped into start..stop.
        /// </summary>
        private int SetMkFreq(double coeff)
        {
            string StringNumFreq = "";
            double frequency = 0;
            double frequencyHz = 0;
            int SelTraceIdx = TraceSelected - 1;

            // In coupled mode, other traces only copy their marker state from trace 0, so moves
            // are accepted only when the first trace is selected.
            if ((CoupledMarkers.UiVal == 1) && ((SelTraceIdx) >= 1))
            {
                MessageBox.Show("Coupled mode active: please select trace 1 to move markers", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return 0;
            }

            int mkIdx = GetSelectedMarker(SelTraceIdx);
            //assigned only if enabled
            if (mkIdx >= 0)
            {

                if (ExtractNumFromString(txtParamEdit.Text, out StringNumFreq))
                {
                    try
                    {
                        frequency = Convert.ToDouble(StringNumFreq);
                        frequencyHz = frequency * coeff;
                    }
                    catch (Exception)
                    {
                        return 0;
                    }

                    //new frequencies if modified
                    markers[SelTraceIdx, mkIdx].AbscissaValue = CheckMkFrequency(frequencyHz);
                }
                // Redisplays the frequency after it is clamped, so the edit box shows the value
                // that was actually stored.
                DisplaySelMarkerFreq();
                this.ActiveControl = txtParamEdit;
            }
            return 0;
        }

        /// <summary>
        /// Moves the selected marker by sweep points instead of by frequency. If the step leaves
        /// the point index above the last point, it is pulled back to SweepPointN-1. The abscissa
        /// is then rebuilt as FreqTable at that index times MinimumSpan.
        /// </summary>
        private int SetMkFreqIncr(IncrDirection IncrDir, double IncrCount)
        {
            int SelTraceIdx = TraceSelected - 1;
            int mkIdx = GetSelectedMarker(SelTraceIdx);
            if (mkIdx >= 0)
            {
                markers[SelTraceIdx, mkIdx].FreqVectorIdx.Incr(IncrDir, IncrCount);
                if (markers[SelTraceIdx, mkIdx].FreqVectorIdx.UiVal > (SweepPointN.UiVal - 1))
                    markers[SelTraceIdx, mkIdx].FreqVectorIdx.UiVal = (SweepPointN.UiVal - 1);

                markers[SelTraceIdx, mkIdx].AbscissaValue = (Convert.ToDouble(FreqTable[markers[SelTraceIdx, mkIdx].FreqVectorIdx.UiVal]) * MinimumSpan);

                LoadMkSelFreqCb(0);
            }

            return 0;
        }

        /* Marker frequency UP */
        private int MkFreqUp(double coeff)
        {
            SetMkFreqIncr(IncrDirection.Up, 1);
            return 0;
        }
        /* Marker frequency DOWN */
        private int MkFreqDown(double coeff)
        {
            SetMkFreqIncr(IncrDirection.Down, 1);
            return 0;
        }

        /// <summary>
        /// Moves SelectedMarker, which counts from 1, to the next or previous enabled marker on the
        /// selected trace. It wraps between 8 and 1 and takes at most 8 steps. For example, with
        /// markers 1 and 5 enabled and 5 selected, Up visits 6, 7, 8 and stops at 1. If no marker
        /// is enabled, eight steps bring it back to where it started.
        /// </summary>
        private int MKnext(IncrDirection IncrDir, double IncrCount)
        {
            int SelTraceIdx = TraceSelected - 1;
            int marker_cnt = 0;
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

                if (SelectedMarker > 8)
                {
                    SelectedMarker = 1;
                }

                if (SelectedMarker < 1)
                {
                    SelectedMarker = 8;
                }
                marker_cnt++;
            }
            while (markers[SelTraceIdx, SelectedMarker - 1].Enabled == false && marker_cnt < 8);
            // The trace must hold at least eight markers, because SelectedMarker - 1 can reach 7
            // inside the loop.
            LoadMkMenuCb((int)SelectedMarker);

            return 0;
        }

        /// <summary>
        /// Wraps MKnext in the single-double signature the menu callbacks use. MKnextDown does the
        /// same for the opposite direction.
        /// </summary>
        private int MKnextUp(double coeff)
        {
            MKnext(IncrDirection.Up, 1);
            return 0;
        }

        private int MKnextDown(double coeff)
        {
            MKnext(IncrDirection.Down, 1);
            return 0;
        }

        //Find the corresponding index in a frequency table. If it is not found, return -1
        //Return true if marker has changed (point found between existing points)
        int FindMkIdx(uint MkFreqHz, uint[] inFreqTable, int inSweepPoints, ref bool PointChanged)
        {
            // Expects inFreqTable to be ascending and to hold at least inSweepPoints entries. An
            // exact match returns its index and sets PointChanged false. A value between two
            // points returns the nearer one and sets PointChanged true. For example, with
            // {100,200,300}, 240 gives distances 40 and 60, so the result is index 1.
            int ActualMkIdx = -1;
            bool Found = false;
            if (MkFreqHz == inFreqTable[0])
            {
                ActualMkIdx = 0;
                Found = true;
                PointChanged = false;
            }
            else
            {
                for (int i = 1; i < inSweepPoints && (Found == false); i++)
                {
                    if (MkFreqHz == inFreqTable[i])
                    {
                        Found = true;
                        PointChanged = false;
                        ActualMkIdx = i;
                    }
                    else
                        if ((MkFreqHz > inFreqTable[i - 1]) && (MkFreqHz < inFreqTable[i]))
                        {
                            // The check that MkFreqHz lies strictly between the two points keeps
                            // these unsigned subtractions from wrapping below zero.
                            uint dist1 = MkFreqHz - inFreqTable[i - 1];
                            uint dist2 = inFreqTable[i] - MkFreqHz;
                            // A tie goes to the upper point. A frequency below the first entry or
                            // above the last one finds no match, so the method returns -1 and
                            // leaves PointChanged as it was.
                            if (dist2 <= dist1)
                            {
                                ActualMkIdx = i;
                            }
                            else
                            {
                                ActualMkIdx = i - 1;
                            }
                            Found = true;
                            PointChanged = true;
                        }
                }
            }
            return ActualMkIdx;
        }

        /// <summary>
        /// Sets the abscissa unit on every marker of one trace. AssignTraceMkYlabel does the same
        /// for the ordinate unit and the format type.
        /// </summary>
        private void AssignTraceMkXlabel(int TraceIdx, string Xlabel)
        {
            for (int a = 0; a < MarkerNumber; a++)
            {
                markers[TraceIdx, a].AbscissaUnit = Xlabel;
            }
        }
        private void AssignTraceMkYlabel(int TraceIdx, string Ylabel, Marker.FormatTypeEnum FormatType)
        {
            for (int a = 0; a < MarkerNumber; a++)
            {
                markers[TraceIdx, a].OrdinateUnit = Ylabel;
                markers[TraceIdx, a].FormatType = FormatType;
            }
        }

        /* Format the marker frequency string */
        static private string FormatMkFreqString(double freq)
        {
            string sres = "";

            // Multiplies by freqDivisor to get Hz, then picks the largest unit the value reaches.
            // For example, 2.4e9 Hz becomes 2.4 with "GHz", and 1500 Hz becomes 1.5 with "kHz".
            // Values below 1000, including negative ones, stay in Hz.
            double fHz = freq * freqDivisor;
            double fRes = fHz;
            string strMisUnit = "MHz";
            if (fHz >= 1e9)
            {
                fRes = fHz * 1e-9;//GHz
                strMisUnit = "GHz";
            }
            else if (fHz >= 1e6)
            {
                fRes = fHz * 1e-6; //MHz
                strMisUnit = "MHz";
            }
            else if (fHz >= 1e3)
            {
                fRes = fHz * 1e-3;//kHz
                strMisUnit = "kHz";
            }
            else
            {
                fRes = fHz * 1; //Hz
                strMisUnit = "Hz";
            }

            sres = fRes.ToString(FREQ_FORMAT_MARKER);
            sres += strMisUnit;

            return sres;
        }

        /* Format the marker time string */
        static private string FormatMkTimeString(double time_ns)
        {
            string sres = "";

            // The input is in nanoseconds and is scaled by the same thousands steps. For example,
            // 1500 ns gives "1.50us" and 2.5e6 ns gives "2.50ms".
            double temp = time_ns;
            string strMisUnit = "ns";
            if (time_ns >= 1e9)
            {
                temp = time_ns * 1e-9;
                strMisUnit = "s";
            }
            else if (time_ns >= 1e6)
            {
                temp = time_ns * 1e-6;
                strMisUnit = "ms";
            }
            else if (time_ns >= 1e3)
            {
                temp = time_ns * 1e-3;
                strMisUnit = "us";
            }
            else
            {
                temp = time_ns * 1;
                strMisUnit = "ns";
            }

            sres = temp.ToString("##0.00");

            sres += strMisUnit;

            return sres;
        }

        /* Format the marker measure string */
        static private string FormatMkMeasString(double val, string UnitsVal, Marker.FormatTypeEnum format)
        {
            string sres = "";

            // The three format sections always print a sign. Positive values and zero both get
            // "+", so 0 prints as "+0.00" and -3.456 prints as "-3.46". The unit is appended as
            // given.
            sres = val.ToString("+##0.00;-##0.00;+##0.00");
            sres += UnitsVal;

            return sres;
        }

        /* Format the marker measure string */
        static private string FormatMkImpedenceString(double val)
        {
            string sres = "";

            sres = val.ToString(AMPL_CPLX_RE_FORMAT);
            sres += "Ω";

            return sres;
        }

        /* cartesiano a polare */
        private void Cplx_to_Polar(BasicCplx v, ref double m, ref double p)
        {
            // m is the magnitude. p is the atan2 angle, which lies in -π..π, scaled by
            // RefLevelDegMax/π, so a phase of π maps to RefLevelDegMax.
            m = Math.Sqrt(v.Real * v.Real + v.Imag * v.Imag);
            p = Math.Atan2(v.Imag, v.Real) * RefLevelDegMax / Math.PI;
        }

        /// <summary>
        /// Turns the reactance in v.Imag into an inductance or capacitance. With freq in MHz and
        /// the reactance in ohms, these constants give nH and pF. For example, +62.83 Ω at 100
        /// gives 100 nH, and -159.15 Ω at 100 gives about 10 pF. A reactance of zero counts as
        /// inductive and gives 0.
        /// </summary>
        private void CalcolaRCL(BasicCplx v, double freq, ref double c, ref string mis)
        {
            c = 0;
            if (v.Imag >= 0)
            {
                c = 1000 * v.Imag / (2.0 * Math.PI * freq);
                mis = "nH";
            }
            else
            {
                c = -1000000 / (2.0 * Math.PI * freq * (v.Imag));
                mis = "pF";
            }
        }

        /// <summary>
        /// Uses the same formulas as CalcolaRCL, then moves the result into a larger unit by
        /// factors of a thousand. For example, 1500 nH becomes 1.5 µH, and 2.2e6 pF becomes 2.2 µF.
        /// Values below 1000 keep nH or pF.
        /// </summary>
        private void CalcolaRCL_2(BasicCplx v, double freq, ref double c, ref string mis)
        {
            double mmc = 0;
            string mmsm = "";

            c = 0;
            mis = "";
            if (v.Imag >= 0)
            {
                mmc = 1000 * v.Imag / (2.0 * Math.PI * freq);
                if ((mmc >= 1000) && (mmc < 1000000))
                {
                    mmc = mmc * 1e-3;
                    mmsm = "µH";
                }
                else if (mmc < 1000)
                {
                    mmsm = "nH";
                }
                else if (mmc >= 1000000)
                {
                    mmc = mmc * 1e-6;
                    mmsm = "mH";
                }
            }
            else
            {
                mmc = -1000000 / (2.0 * Math.PI * freq * (v.Imag));
                if ((mmc >= 1000) && (mmc < 1000000))
                {

                    mmc = mmc * 1e-3;
                    mmsm = "nF";
                }
                else if (mmc < 1000)
                {
                    mmsm = "pF";
                }
                else if (mmc >= 1000000)
                {
                    mmc = mmc * 1e-6;
                    mmsm = "µF";
                }
            }

            c = mmc;
            mis = mmsm;
        }


        #endregion
    }
}
