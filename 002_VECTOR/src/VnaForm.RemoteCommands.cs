/*
 * Implements the remote-command interface on the VNA form. Each RemoteCmdGet/Set method takes a
 * numeric selector p1, which is a trace number 1–4, a start/stop choice, or 0 for a single
 * setting. It reads or writes form state and then calls the form's menu-loading and
 * plot-initialising methods so the screen follows the remote change. The int results do not share
 * one convention: some methods return 1 for success and 0 for a rejected selector, others return 0
 * for success and 1 for an error, and SetBw returns the applied bandwidth. Marker commands share
 * the markers array, indexed [trace column 0–3, marker row 0–7], and read the per-trace
 * TraceFormatVector and TraceMeasVector to pick units. Replies carried as text are zero-padded to
 * a fixed width.
 */
using System;
using System.IO;

namespace VECTOR
{
    public partial class VnaForm : IRemoteCmd
    {
        /// <summary>
        /// Sets the sweep start (p1 0) or stop (p1 1) from an integer frequency that is divided by
        /// freqDivisor into the UiVal unit, the inverse of RemoteCmdGetLoFreq. Returns 1 when
        /// applied, and 0 with nothing changed for any other p1.
        /// </summary>
        public int RemoteCmdSetLoFreq(int p1, uint value)
        {
            int status = 0;
            double tmpVal;

            switch(p1)
            {
                case 0: // von LO
                    tmpVal = value / freqDivisor;
                    this.StartFrequency.UiVal = tmpVal;
                    // The check runs before centre and span are derived, so they are computed from
                    // the value that was actually kept.
                    this.CheckStartFrequency();     // checks value
                    // Centre and span are rebuilt from both edges so the three views of the range
                    // agree. For example, start 100 and stop 300 give centre 200 and span 200.
                    this.CenterFrequency.UiVal = (this.StopFrequency.UiVal + this.StartFrequency.UiVal) / 2.0d;
                    this.FrequencySpan.UiVal = this.StopFrequency.UiVal - this.StartFrequency.UiVal;
                    this.LoadMenuFreqCb(1);      // 1=start freq (set member)
                    this.FreqMode = 0;
                    // Marker frequency indices are refreshed before InitPlot redraws, and
                    // ChkActiveMkFreq runs only after the plot has the new range.
                    this.UpdateMkFreqIdx();
                    this.InitPlot(false);
                    this.ChkActiveMkFreq();
                    status = 1;
                    break;
                case 1: // von HI
                    // Mirror of the start branch. Only the stop edge changes, and centre and span
                    // are rebuilt the same way.
                    tmpVal = value / freqDivisor;
                    this.StopFrequency.UiVal = tmpVal;
                    this.CheckStopFrequency();      // checks value
                    this.CenterFrequency.UiVal = (this.StopFrequency.UiVal + this.StartFrequency.UiVal) / 2.0d;
                    this.FrequencySpan.UiVal = this.StopFrequency.UiVal - this.StartFrequency.UiVal;
                    this.LoadMenuFreqCb(2);   // 2=stop freq (set member)
                    this.FreqMode = 0;
                    this.UpdateMkFreqIdx();
                    this.InitPlot(false);
                    this.ChkActiveMkFreq();
                    status = 1;
                    break;                
            }            
            return status;
        }

        /// <summary>
        /// Returns start (p1 0) or stop (p1 1) multiplied back by freqDivisor. The uint cast
        /// truncates any fractional part. For any other p1, value stays 0 and the result is 0.
        /// </summary>
        public int RemoteCmdGetLoFreq(int p1, out uint value)
        {
            int status = 0;
            value = 0;

            switch(p1)
            {
                case 0: // von LO
                    value = (uint)(this.StartFrequency.UiVal * freqDivisor);   // MHz to Hz
                    status = 1;
                    break;
                case 1: // von HI
                    value = (uint)(this.StopFrequency.UiVal * freqDivisor);
                    status = 1;
                    break;
            }
            return status;
        }

        /// <summary>
        /// Reports the active filter bandwidth by looking up the preset table at the current filter
        /// index. Only p1 0 is accepted; otherwise value is 0 and the result is 0.
        /// </summary>
        public int RemoteCmdGetBw(int p1, out int value)
        {

            value = 0;

            switch(p1)
            {
                case 0:
                    value = this.FilterBwPreset[this.BwFilterIdx.UiVal];
                    return 1; 
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Asks SearchInBWArray to apply the requested bandwidth. The result is not a success flag:
        /// it is the preset bandwidth at the filter index after the call, so a client can compare
        /// it with what it asked for. Any p1 other than 0 returns 0.
        /// </summary>
        public int RemoteCmdSetBw(int p1, int value)
        {
            int status = 0;

            switch (p1)
            {
                case 0:
                    // Check Value
                    if (this.SearchInBWArray(value))
                    {
                        // Only when the search reports a match are the per-point measurement time
                        // reset to the minimum for the current filter index and the sweep time
                        // recomputed. The menu and plot refresh below run in either case.
                        this.MeasPointTime.UiVal = this.MinMeasTimeVector[this.BwFilterIdx.UiVal];
                        this.ReCalcSweepTime();
                    }

                    this.LoadMenuSetupCb(1);        // 1=filter bandwidth
                    this.InitPlot(false);
                    status = this.FilterBwPreset[this.BwFilterIdx.UiVal];
                    break;
                default:
                    break;

            }
            return status;
        }

        /// <summary>
        /// Accepts trace numbers 1–4 only. Otherwise it returns 0 and leaves the default reply
        /// "0000".
        /// </summary>
        public int RemoteCmdGetMeasSet(int p1, out string value)
        {            
            value = "0000";

            if ((p1 >= 1) && (p1 <= 4))
            {
                value = GetInfoMeas(p1);                
                return 1;
            }            
            return 0;
        }

        /// <summary>
        /// Builds the trace status text: the current measure for trace p1 followed by one letter. S
        /// means the trace is the selected one, A means it is on, and D means it is off. Selection
        /// is tested first, so a selected trace always reports S whatever its on/off state.
        /// </summary>
        string GetInfoMeas(int p1)
        {
            string s = GetCurrentMeasure(p1 - 1);

            if (this.TraceSelected == p1)
            {
                s += "S";
            }
            else if (this.TraceStateVector[p1 - 1] == TraceState.ON)
            {
                s += "A";
            }
            else
            {
                s += "D";
            }
            return s;
        }

        /// <summary>
        /// Applies one of five text commands to trace p1 (1–4). "S11" and "S21" set the
        /// measurement, "00S" selects the trace, "00A" turns it on and "00D" turns it off. Any
        /// other text returns 1 with no refresh. An accepted command returns 0 and puts the new
        /// GetInfoMeas text in retval. A p1 outside 1–4 also returns 0, but retval stays "0000".
        /// </summary>
        public int RemoteCmdSetMeasSet(int p1, string data, out string retval)
        {
            retval = "0000";

            int status = 0;
            int i;

            if ((p1 >= 1) && (p1 <= 4))
            {
                i = p1 - 1;
                if (data == "S11")
                {
                    this.SetButtonUnderline(1);
                    this.TraceMeasVector[i] = GetTraceMeasure(1);

                    // A trace switched to S11 cannot keep the Delay format here: it falls back to
                    // LogMag and its marker labels change to dB.
                    if (this.TraceFormatVector[i] == TraceFormat.Delay)
                    {
                        this.TraceFormatVector[i] = TraceFormat.LogMag;
                        this.AssignTraceMkYlabel(i, "dB", Marker.FormatTypeEnum.LOG_MAG);
                        this.SetPlotGridType();
                    }
                }
                else if (data == "S21")
                {
                    this.SetButtonUnderline(2);
                    this.TraceMeasVector[i] = GetTraceMeasure(2);

                    // For S21, SWR and Smith formats fall back to LogMag in the same way.
                    if ((this.TraceFormatVector[i] == TraceFormat.SWR) || (this.TraceFormatVector[i] == TraceFormat.Smith))
                    {
                        this.TraceFormatVector[i] = TraceFormat.LogMag;
                        this.AssignTraceMkYlabel(i, "dB", Marker.FormatTypeEnum.LOG_MAG);
                        this.SetPlotGridType();
                    }
                }
                else if (data == "00S")
                {
                    this.TraceSelected = p1;
                    this.SetTraceControl();
                    // Selecting a trace that is off also turns it on, so a trace selected through
                    // this command is shown.
                    if (this.TraceStateVector[this.TraceSelected - 1] == TraceState.OFF)
                    {
                        this.TraceStateVector[this.TraceSelected - 1] = TraceState.ON;
                        this.ShowTrace(this.TraceSelected - 1);
                    }
                }
                else if (data == "00A")
                {
                    // Turning on or off only acts when the state actually changes, so ShowTrace
                    // and HideTrace are not repeated.
                    if (this.TraceStateVector[i] == TraceState.OFF)
                    {
                        this.TraceStateVector[i] = TraceState.ON;
                        this.ShowTrace(i);
                    }
                }
                else if (data == "00D")
                {
                    if (this.TraceStateVector[i] == TraceState.ON)
                    {
                        this.TraceStateVector[i] = TraceState.OFF;
                        this.HideTrace(i);
                    }
                }
                else
                {
                    status = 1;
                }

                if (status == 0)
                {
                                        
                    // Shared refresh for every accepted command. Menus, button texts and grid are
                    // reloaded between an InitPlotCb(true) call and a final InitPlotCb(false)
                    // call.
                    this.LoadMenuTraceCb(0);
                    this.InitPlotCb(true);
                    this.UpdateTraceButtonTextCb(0);
                    this.SetTraceBtns();
                    this.SetMeasFlag = true;
                    this.SetPlotGridType();
                    this.InitPlotCb(false);

                    // The reply is read back after the refresh, so it reflects the state the
                    // command produced.
                    retval = GetInfoMeas(p1);
                }                
            }

            return status;
        }

        /// <summary>
        /// Reads marker p2 (1–8) of trace p1 (1–4). It returns 1 for an index out of range and 0
        /// otherwise. ndigit sets the width of both replies through the "D" format; for example,
        /// ndigit 10 turns 1500000 into "0001500000".
        /// </summary>
        public int RemoteCmdGetMK(int p1, int p2, out string data1, out string data2, int ndigit)
        {
            
            int status = 0;
            string tmpStr;
            string myFormatString = "D" + ndigit.ToString();

            uint tampFreq = 0;
            int markColumnId = p1 - 1;
            int markRowId = p2 - 1;
            int zero = 0;

            data1 = "";
            data2 = "";

            if ((markColumnId < 0) || (markColumnId >= 4))
            {
                return 1;
            }
            if ((markRowId < 0) || (markRowId >= 8))
            {
                return 1;
            }

            // The frequency is first rendered with the marker display format and then parsed back.
            // The Hz value is therefore taken from the rounded text, not from the raw double.
            string formattedVal = this.markers[markColumnId, markRowId].AbscissaValue.ToString(FREQ_FORMAT_MARKER);
            tampFreq = (uint)(System.Convert.ToDouble(formattedVal) * freqDivisor);     // MHz to Hz
            data1 = tampFreq.ToString(myFormatString);

            if (this.markers[markColumnId, markRowId].Enabled)
            {
                tmpStr = FormatMkMeasString(this.markers[markColumnId, markRowId].OrdinateValue.Real, 
                    this.markers[markColumnId, markRowId].OrdinateUnit, this.markers[markColumnId, markRowId].FormatType);
                // The reading is left-padded with '0' to ndigit characters. For example, "-3.25"
                // with ndigit 8 becomes "000-3.25", because padding is added before the sign.
                if (tmpStr.Length < ndigit)
                {
                    data2 = tmpStr.PadLeft(ndigit, '0');
                }
                else data2 = tmpStr;
            }
            else
            {
                // A disabled marker reports zero at the same width; for example, ndigit 6 gives
                // "000000".
                data2 = zero.ToString(myFormatString);
            }
            return status;
        }

        /// <summary>
        /// Moves marker p2 of trace p1 to freq scaled by MinimumSpan. The position passes through
        /// CheckMkFrequency, and the stored result is echoed back in Hz with ndigit digits. Returns
        /// 1 for an index out of range and 0 otherwise.
        /// </summary>
        public int RemoteCmdSetMK(int p1, int p2, uint freq, out string dataOut, int ndigit)
        {
            int status = 0;
            dataOut = "";

            uint tampFreq = 0;
            string myFormatString = "D" + ndigit.ToString();
            int markColumnId = p1 - 1;      //0,1,2,3 
            int markRowId = p2 - 1;         //0-7

            if ((markColumnId < 0) || (markColumnId >= 4))
            {
                return 1;
            }
            if ((markRowId < 0) || (markRowId >= 8))
            {
                return 1;
            }

            double tempMarkFrequency = freq * MinimumSpan;
            this.markers[markColumnId, markRowId].AbscissaValue = this.CheckMkFrequency(tempMarkFrequency);
            tampFreq = (uint)(this.markers[markColumnId, markRowId].AbscissaValue*freqDivisor);     // MHz to Hz
            dataOut = tampFreq.ToString(myFormatString);

            this.DisplaySelMarkerFreqCb(0);

            // A disabled marker goes through UpdateMarkersState. An enabled but unselected one
            // becomes the only selected marker of its trace.
            if (this.markers[markColumnId, markRowId].Enabled == false)
            {
                this.UpdateMarkersState(markColumnId, markRowId);
            }
            else if (this.markers[markColumnId, markRowId].Selected == false)
            {
                this.DeselectAllMarkers(markColumnId);
                this.markers[markColumnId, markRowId].Selected = true;
            }

            // The marker unit and format type are copied from the trace format so that the marker
            // readout matches the trace, the same mapping RemoteCmdSetMeasFormat applies through
            // AssignTraceMkYlabel.
            if (this.TraceFormatVector[markColumnId] == TraceFormat.LogMag)
            {
                this.markers[markColumnId, markRowId].OrdinateUnit = "dB";
                this.markers[markColumnId, markRowId].FormatType = Marker.FormatTypeEnum.LOG_MAG;
            }

            if (this.TraceFormatVector[markColumnId] == TraceFormat.Phase)
            {
                this.markers[markColumnId, markRowId].OrdinateUnit = "°";
                this.markers[markColumnId, markRowId].FormatType = Marker.FormatTypeEnum.PHASE;
            }

            if (this.TraceFormatVector[markColumnId] == TraceFormat.SWR)
            {
                this.markers[markColumnId, markRowId].OrdinateUnit = "SWR";
                this.markers[markColumnId, markRowId].FormatType = Marker.FormatTypeEnum.SWR;
            }

            if (this.TraceFormatVector[markColumnId] == TraceFormat.Smith)
            {
                this.markers[markColumnId, markRowId].OrdinateUnit = "";
                this.markers[markColumnId, markRowId].FormatType = Marker.FormatTypeEnum.SMITH;
            }

            if (this.TraceFormatVector[markColumnId] == TraceFormat.Delay)
            {
                this.markers[markColumnId, markRowId].OrdinateUnit = "ns";
                this.markers[markColumnId, markRowId].FormatType = Marker.FormatTypeEnum.GROUP_DELAY;
            }

            // p1 - 1 is the same index as markColumnId. For the linear, real and imaginary
            // formats, the unit is Ω only when the trace measures Z.
            if (this.TraceFormatVector[p1 - 1] == TraceFormat.LinMag)
            {
                string myMeasureUnit = TraceMeasVector[markColumnId] == TraceMeas.Z ? "Ω" : "";
                this.markers[markColumnId, markRowId].OrdinateUnit = myMeasureUnit;
                this.markers[markColumnId, markRowId].FormatType = Marker.FormatTypeEnum.LIN_MAG;
            }

            if (this.TraceFormatVector[p1 - 1] == TraceFormat.Real)
            {
                string myMeasureUnit = TraceMeasVector[markColumnId] == TraceMeas.Z ? "Ω" : "";
                this.markers[markColumnId, markRowId].OrdinateUnit = myMeasureUnit;
                this.markers[markColumnId, markRowId].FormatType = Marker.FormatTypeEnum.REAL;
            }

            if (this.TraceFormatVector[p1 - 1] == TraceFormat.Imm)
            {
                string myMeasureUnit = TraceMeasVector[markColumnId] == TraceMeas.Z ? "Ω" : "";
                this.markers[markColumnId, markRowId].OrdinateUnit = myMeasureUnit;
                this.markers[markColumnId, markRowId].FormatType = Marker.FormatTypeEnum.IMAGINARY;
            }
            
            return status;
        }

        /// <summary>
        /// Returns eight characters, one per marker row of trace p1: 2 means enabled and selected,
        /// 1 means enabled, and 0 means disabled. For example, "21000000" means marker 1 is
        /// selected and marker 2 is on.
        /// </summary>
        public int RemoteCmdGetMKenable(int p1, out string data)
        {            
            int status = 0;
            data = "";

            // p1 is not range-checked. A SystemException raised while indexing is caught, and data
            // keeps the characters built before it, which is empty if the first access fails. The
            // result is 0 in every case.
            try
            {
                for (int i = 0; i < 8; i++)
                {
                    if (this.markers[p1 - 1, i].Enabled && this.markers[p1 - 1, i].Selected)
                        data += "2";
                    else if (this.markers[p1 - 1, i].Enabled)
                        data += "1";
                    else
                        data += "0";
                }
            }
            catch (SystemException ex)
            {
                string tmp = ex.Message;
            }
            return status;            
        }

        /// <summary>
        /// Changes the enable state of one marker. p2 is a single digit character giving the row
        /// ('1'–'8'), and p3 gives the action. A non-digit p2 makes Convert.ToInt16 throw a
        /// FormatException, which is caught, so the method returns 0. An index out of range returns
        /// 1.
        /// </summary>
        public int RemoteCmdSetMKenable(int p1, char p2, char p3)
        {
            int status = 0;
            int markColumnId;
            int markRowId;
            int i;

            try
            {
                markColumnId = p1 - 1;
                markRowId = System.Convert.ToInt16(p2.ToString()) - 1;

                if ((markColumnId < 0) || (markColumnId >= 4))
                {
                    return 1;
                }
                if ((markRowId < 0) || (markRowId >= 8))
                {
                    return 1;
                }

                if (this.markers == null)
                    return status;

                switch (p3)
                {
                    // Disabling also clears every selection in the trace. The loop then selects
                    // the first other enabled marker, so the trace keeps a selected marker
                    // whenever one is still enabled.
                    case '0':
                        this.markers[markColumnId, markRowId].Enabled = false;
                        this.markers[markColumnId, markRowId].Selected = false;
                        this.DeselectAllMarkers(markColumnId);

                        for (i = 0; i < 8; i++)
                        {
                            if ((i != markRowId) && (this.markers[markColumnId, i].Enabled))
                            {
                                this.markers[markColumnId, i].Selected = true;
                                break;
                            }
                        }
                        break;

                    case '1':
                        // Enables the marker without touching which marker is selected.
                        this.markers[markColumnId, markRowId].Enabled = true;
                        break;

                    case '2':
                        // Makes this marker the only selected one in its trace and enables it.
                        this.DeselectAllMarkers(markColumnId);
                        this.markers[markColumnId, markRowId].Selected = true;
                        this.markers[markColumnId, markRowId].Enabled = true;
                        break;
                }
            }
            catch (SystemException ex)
            {
                string tmp = ex.Message;
            }
            return status;
        }

        /// <summary>
        /// Only p1 0 is handled, returning the plotter's marker layout as its numeric enum value in
        /// text. Here 0 means success and 1 means failure.
        /// </summary>
        public int RemoteCmdGetMKlayout(int p1, out string data)
        {
            int status = 1;
            data = "";

            switch (p1)
            {
                case 0:
                    int tempVal = (int)this.plotter1.MarkerLayout;
                    data = tempVal.ToString();
                    status = 0;
                    break;
            }
            return status;
        }

        /// <summary>
        /// With p1 0, the digit character p2 '0'–'5' picks one of six marker layouts, and any other
        /// character returns 1. With p1 1, p2 is a trace digit and all eight markers of that trace
        /// are disabled and deselected. Returns 0 when applied.
        /// </summary>
        public int RemoteCmdSetMKlayout(int p1, char p2)
        {
            int status = 0;
            int markColumnId;
            int i;

            switch (p1)
            {
                case 0:
                    switch (p2)
                    {
                        case '0':
                            this.plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopLeft;
                            break;
                        case '1':
                            this.plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopRight;
                            break;
                        case '2':
                            this.plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomLeft;
                            break;
                        case '3':
                            this.plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomRight;
                            break;
                        case '4':
                            this.plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsTop;
                            break;
                        case '5':
                            this.plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsBottom;
                            break;
                        default:
                            status = 1;
                            break;
                    }
                    break;

                case 1:
                    // Unlike RemoteCmdSetMKenable, this conversion is not inside a try block, so a
                    // non-digit p2 throws out of the method.
                    markColumnId = System.Convert.ToInt16(p2.ToString()) - 1;

                    if ((markColumnId < 0) || (markColumnId >= 4))
                    {
                        return 1;
                    }
                    for (i = 0; i < 8; i++)
                    {
                        this.markers[markColumnId, i].Enabled = false;
                        this.markers[markColumnId, i].Selected = false;
                    }
                    break;

                default:
                    status = 1;
                    break;
            }
            return status;
        }

        /// <summary>
        /// Makes trace p1 the selected trace, refreshes trace controls and plot, and makes marker
        /// p2 the only selected and enabled marker. It then steps that marker up (p3 '0') or down
        /// (p3 '1') through SetMkFreqIncr with a step argument of 1.0. Any other p3 only selects.
        /// </summary>
        public int RemoteCmdSetMKmove(int p1, char p2, char p3)
        {
            int status = 0;
            int markColumnId = p1 - 1;
            int markRowId = System.Convert.ToInt16(p2.ToString()) - 1;

            if ((markColumnId < 0) || (markColumnId >= 4))
            {
                return 1;
            }
            if ((markRowId < 0) || (markRowId >= 8))
            {
                return 1;
            }

            this.TraceSelected = p1;
            this.SetTraceControl();
            this.LoadMenuTraceCb(0);
            this.UpdateTraceButtonTextCb(0);
            this.SetTraceBtns();
            this.SetMeasFlag = true;
            this.SetPlotGridType();
            this.InitPlotCb(false);

            this.DeselectAllMarkers(markColumnId);
            this.markers[markColumnId, markRowId].Selected = true;
            this.markers[markColumnId, markRowId].Enabled = true;
            

            switch (p3)
            {
                case '0':
                    this.SetMkFreqIncr(IncrDirection.Up, 1.0d);
                    break;

                case '1':
                    this.SetMkFreqIncr(IncrDirection.Down, 1.0d);
                    break;
            }
            return status;
        }

        /// <summary>
        /// p1 0 returns the output power as text in the default number format. Otherwise the reply
        /// stays "000" and the result is 0.
        /// </summary>
        public int RemoteCmdGetPw(int p1, out string value)
        {
            value = "000";

            switch (p1)
            {
                case 0:
                    value = this.OutputPower.UiVal.ToString();
                    return 1;
                default:
                    break;
            }            
            return 0;
        }

        /// <summary>
        /// Sets the output power to data without a range check here. The attenuation is then
        /// derived as the power at 0 dB attenuation minus the new power. For example, a 0 dB level
        /// of 10 and a power of -5 give an attenuation of 15. The reply echoes the stored power.
        /// </summary>
        public int RemoteCmdSetPw(int p1, int data, out string value)
        {
            int status = 0;
            value = "000";

            switch (p1)
            {
                case 0:
                    this.OutputPower.UiVal = data;
                    this.OutputPowerAttenuation.UiVal = this.OutputPowerAtAttenuation0dB - this.OutputPower.UiVal;
                    this.InitPlotCb(false);
                    this.LoadMenuPowerCb(1);       //Power                   
                    value = this.OutputPower.UiVal.ToString();
                    status = 1;

                    break;
                default:
                    break;
            }
            return status;
        }

        /// <summary>
        /// Returns the format of trace p1 (1–4) as its numeric enum value padded to d1 digits. For
        /// example, value 3 with d1 2 gives "03". Returns 0 for a bad trace number, leaving "00".
        /// </summary>
        public int RemoteCmdGetMeasFormat(int p1, out string data, int d1)
        {
            data = "00";
            TraceFormat myFormat = TraceFormat.Unassigned;

            if ((p1 <= 0) || (p1 > 4))
            {
                return 0;
            }

            // Get Gormat
            myFormat = this.TraceFormatVector[p1 - 1];
            // ChangeType turns the enum into its underlying numeric type, and the following
            // unboxing cast then reads it as int.
            object ret = Convert.ChangeType(myFormat, myFormat.GetTypeCode());
            int tmpVal = (int)ret;
            string myFormatString = "D" + d1.ToString();
            data = tmpVal.ToString(myFormatString);

            return 1;
        }

        /// <summary>
        /// Sets the format code of trace p1 (1–4). Returns 1 when applied and 0 otherwise. Code 5
        /// and codes outside 1–9 are rejected outright.
        /// </summary>
        public int RemoteCmdSetMeasFormat(int p1, int data)
        {
            int status = 0;

            if ((p1 <= 0) || (p1 > 4))
            {
                return 0;
            }

            if ((data >= 1 && data <= 4) || (data >= 6 && data <= 9))
            {
                // Codes are gated by the trace measurement. 2 and 7 need S11; 4 needs S21 and bit
                // 0x02 of option1; 8 and 9 need Z; 6 needs Z; 1 and 3 are accepted for any
                // measurement. For example, code 7 on an S21 trace matches no branch and returns
                // 0, while code 3 on S21 reaches the last branch and is applied.
                if (((data == 7) || (data == 2)) && (this.TraceMeasVector[p1 - 1] == TraceMeas.S11))
                {
                    this.TraceFormatVector[p1 - 1] = GetTraceFormat(data);
                    status = 1;
                }
                else if ((data == 4) && this.TraceMeasVector[p1 - 1] == TraceMeas.S21 && ((uint)(this.DeviceInfoHw.option1 & 0x02) != 0))    // bit 1 of option1 set -> format enabled
                {
                    this.TraceFormatVector[p1 - 1] = GetTraceFormat(data);
                    status = 1;
                }
                else if (((data == 8) || (data == 9)) && (this.TraceMeasVector[p1 - 1] == TraceMeas.Z))
                {
                    this.TraceFormatVector[p1 - 1] = GetTraceFormat(data);
                    status = 1;
                }
                else if (((data == 6) || (data == 3)) && (this.TraceMeasVector[p1 - 1] == TraceMeas.Z))
                {
                    this.TraceFormatVector[p1 - 1] = GetTraceFormat(data);
                    status = 1;
                }
                else if ((data == 1) || (data == 3))
                {
                    this.TraceFormatVector[p1 - 1] = GetTraceFormat(data);
                    status = 1;
                }

                // After a format is accepted, the trace's marker y-label and format type are set
                // to match, then menus and buttons reload and the plot is rebuilt.
                if (status == 1)
                {
                    if (this.TraceFormatVector[p1 - 1] == TraceFormat.LogMag)
                    {
                        this.AssignTraceMkYlabel(p1 - 1, "dB", Marker.FormatTypeEnum.LOG_MAG);
                    }

                    if (this.TraceFormatVector[p1 - 1] == TraceFormat.Phase)
                    {
                        this.AssignTraceMkYlabel(p1 - 1, "°", Marker.FormatTypeEnum.PHASE);
                    }

                    if (this.TraceFormatVector[p1 - 1] == TraceFormat.SWR)
                    {
                        this.AssignTraceMkYlabel(p1 - 1, "SWR", Marker.FormatTypeEnum.SWR);
                    }

                    if (this.TraceFormatVector[p1 - 1] == TraceFormat.Smith)
                    {
                        this.AssignTraceMkYlabel(p1 - 1, "", Marker.FormatTypeEnum.SMITH);
                    }

                    if (this.TraceFormatVector[p1 - 1] == TraceFormat.Delay)
                    {
                        this.AssignTraceMkYlabel(p1 - 1, "ns", Marker.FormatTypeEnum.GROUP_DELAY);
                    }

                    if (this.TraceFormatVector[p1 - 1] == TraceFormat.LinMag)
                    {
                        string myMeasureUnit = TraceMeasVector[p1-1] == TraceMeas.Z ? "Ω" : "";
                        this.AssignTraceMkYlabel(p1 - 1, myMeasureUnit, Marker.FormatTypeEnum.LIN_MAG);
                    }

                    if (this.TraceFormatVector[p1 - 1] == TraceFormat.Real)
                    {
                        string myMeasureUnit = TraceMeasVector[p1 - 1] == TraceMeas.Z ? "Ω" : "";
                        this.AssignTraceMkYlabel(p1 - 1, myMeasureUnit, Marker.FormatTypeEnum.REAL);
                    }

                    if (this.TraceFormatVector[p1 - 1] == TraceFormat.Imm)
                    {
                        string myMeasureUnit = TraceMeasVector[p1 - 1] == TraceMeas.Z ? "Ω" : "";
                        this.AssignTraceMkYlabel(p1 - 1, myMeasureUnit, Marker.FormatTypeEnum.IMAGINARY);
                    }

                    this.LoadMenuTraceCb(0);
                    this.UpdateTraceButtonTextCb(0);
                    this.SetTraceBtns();

                    // Redraw panel
                    this.SetMeasFlag = true;
                    this.SetPlotGridType();
                    this.InitPlotCb(false);
                }
            }
            return status;
        }

        /// <summary>
        /// p1 0 returns the number of sweep points with result 1. Any other p1 returns 0 with data
        /// 0.
        /// </summary>
        public int RemoteCmdGetGP(int p1, out int data)
        {

            data = 0;

            switch (p1)
            {
                case 0:
                    data = this.SweepPointN.UiVal;
                    return 1;
                   
                default:
                    break;
            }           
            return 0;
        }

        /// <summary>
        /// p1 is ignored. The result of SearchInPointNumberArray is not checked; the reply is
        /// whatever SweepPointN holds afterwards, so a client sees whether its request was taken.
        /// Marker indices are updated before InitPlot(true). The result is always 1.
        /// </summary>
        public int RemoteCmdSetGP(int p1, int data, out int dataOut)
        {
            dataOut = 0;

            this.SearchInPointNumberArray(data);

            dataOut = this.SweepPointN.UiVal;

            this.LoadMenuSetupCb(2);        // 2=points
            this.UpdateMkFreqIdx();
            this.InitPlot(true);
            
            return 1;
        }

        /// <summary>
        /// p1 1 reports the S11 calibration status and p1 2 the S21 status, both as the plotter's
        /// numeric enum value. While UICalibMode is set, the fixed code 6 is reported instead. Any
        /// other p1 returns 0.
        /// </summary>
        public int RemoteCmdGetCAL(int p1, out int data)
        {
            int status = 0;
            data = 0;

            switch (p1)
            {
                case 1: // S11
                    {
                        if (this.UICalibMode == false)
                        {
                            data = (int)this.plotter1.CalStatusS11;
                        }
                        else
                        {
                            data = 6;        //chockS11;
                        }
                    }
                    status = 1;
                    break;
                case 2: // S21
                    {
                        if (this.UICalibMode == false)
                        {
                            data = (int)this.plotter1.CalStatusS21;
                        }
                        else
                        {
                            data = 6;            //chockS21;
                        }
                    }
                    status = 1;
                    break;
            }
            return status;
        }

        /// <summary>
        /// Performs one calibration step, data, on S11 (p1 1) or S21 (p1 2). dataOut echoes the
        /// step only when it was performed, and stays 0 for a step that does not apply, such as
        /// short on S21. Returns 1 even for unknown steps, and 0 for a bad p1 or a caught
        /// SystemException.
        /// </summary>
        public int RemoteCmdSetCAL(int p1, int data, out int dataOut)
        {
            dataOut = 0;

            if ((p1 <= 0) || (p1 >= 3))     // S11 and S21 are accepted
            {
                return 0;
            }

            try
            {
                // This index is used only by step 0. When TraceSelected is 0 the index is -1, and
                // the resulting exception is caught, so the method returns 0.
                int measureId = this.TraceSelected - 1;

                switch (data)
                {
                    // Step 0 saves the current trace state, sets the selected trace to format code
                    // 1, activates the measurement for calibration and invalidates the existing
                    // calibration for that path.
                    case 0: // Calib Status
                        if (p1 == 1) //S11
                        {
                            this.SavePreCalibrationTraceStatus();
                            this.TraceFormatVector[measureId] = GetTraceFormat(1);      // Select
                            this.ActivateTraceForCalib(TraceMeas.S11, false);
                            this.UpdateTraceButtonText();
                            this.SetPlotGridType();
                            this.InitPlotCb(true);
                            this.InvalidateCalS11();
                            this.LoadMenuCalibrationS11Cb(0);
                            dataOut = 0;
                        }
                        else if (p1 == 2)
                        {
                            this.SavePreCalibrationTraceStatus();
                            this.TraceFormatVector[measureId] = GetTraceFormat(1);      // Select
                            this.ActivateTraceForCalib(TraceMeas.S21, false);
                            this.UpdateTraceButtonText();
                            this.SetPlotGridType();
                            this.InitPlotCb(true);
                            this.InvalidateCalS21();
                            this.LoadMenuCalibrationS21Cb(0);
                            dataOut = 0;
                        }
                        break;

                    case 1: // open
                        // The trace state is saved here only if it has not been saved already, so
                        // repeating step 1 does not overwrite the state saved before calibration.
                        // For S21 this step runs the through standard.
                        if (this.SaveOldFormat == false)
                        {
                            this.SavePreCalibrationTraceStatus();
                        }
                        if (p1 == 1) //S11  
                        {
                            this.OpenCalS11();
                            this.RePlotCb();
                            this.LoadMenuCalibrationS11Cb(0);
                            dataOut = 1;
                        }
                        else if (p1 == 2)//S21
                        {
                            this.ThroughCalS21();
                            this.RePlotCb();
                            this.LoadMenuCalibrationS21Cb(0);
                            dataOut = 1;
                        }
                        break;

                    case 2: // short                        
                        if (p1 == 1) //S11  
                        {
                            this.ShortCalS11();
                            this.RePlotCb();
                            this.LoadMenuCalibrationS11Cb(0);
                            dataOut = 2;
                        }
                        break;

                    case 3: // load
                        if (p1 == 1) //S11  
                        {
                            this.LoadCalS11();
                            this.RePlotCb();
                            this.LoadMenuCalibrationS11Cb(0);
                            dataOut = 3;
                        }
                        break;

                    // Step 4 finishes the calibration for the chosen path. Unlike the other steps,
                    // it triggers no replot or menu reload here.
                    case 4: // done
                        if (p1 == 1) //S11  
                        {
                            this.DoneCalS11();
                            dataOut = 4;
                        }
                        else if (p1 == 2)//S21
                        {
                            this.DoneCalS21();
                            dataOut = 4;
                        }
                        break;
                }
                return 1;
            }
            catch (SystemException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the scale settings of trace p1 (1–4) as one string left-padded with '0' to 32
        /// characters. Here 0 means success and 1 means a bad trace number, which leaves 32 zeros.
        /// </summary>
        public int RemoteCmdGetScaleTrace(int p1, out string data)
        {
            int status = 1;

            data = "00000000000000000000000000000000";

            if ((p1 <= 0) || (p1 > 4))
            {
                return status;
            }

            // Scale tables are indexed by [GetTraceMeasId of the trace format, trace]. The
            // points-per-division value is kept as an index into a table, not as a value.
            int tmpVal = this.PointPerDivIdx[GetTraceMeasId(this.TraceFormatVector[p1 - 1]), p1 - 1].UiVal;      // uses the index to search the table of points/div
            // The layout is reference level, its suffix, a comma, the reference position, "p,",
            // then the format id and scale text. The "##0.0" format always shows one decimal, so
            // -10 becomes "-10.0".
            string tmpStr = RefLevel[GetTraceMeasId(this.TraceFormatVector[p1 - 1]), p1 - 1].UiVal.ToString("##0.0") + this.FormatRefLevel2(p1 - 1) + "," +
                            FormatRefPos(p1 - 1) + "p," +
                            this.LoadTraceFormatId(p1 - 1, tmpVal) + this.FormatScaleString2(p1 - 1);
            if (tmpStr.Length < 32)
            {
                data = tmpStr.PadLeft(32, '0');
            }
            else data = tmpStr;

            status = 0;
            return status;

        }

        /// <summary>
        /// Sets one scale value of trace p1 (1–4): reference level (p2 0), reference position (p2
        /// 1) or points per division (p2 2). dataout returns the value actually in force after
        /// checking. Here 0 means success and 1 means a bad trace or p2.
        /// </summary>
        public int RemoteCmdSetScaleTrace(int p1, int p2, double p3, out double dataout)
        {
            int status = 1;
            dataout = 0;

            if ((p1 <= 0) || (p1 > 4))
            {
                return status;
            }

            // The scale table row is chosen once from the trace's current format and is used by
            // every case below.
            int MeasureCode = GetTraceMeasId(TraceFormatVector[p1 - 1]);

            int tmpVal;

            switch (p2)
            {
                case 0:
                    RefLevel[MeasureCode, p1 - 1].UiVal = p3;
                    // The level is rounded to one decimal with midpoints away from zero before
                    // CheckRefLevel runs. For example, 2.25 becomes 2.3 and -2.25 becomes -2.3.
                    RefLevel[MeasureCode, p1 - 1].UiVal = Math.Round(RefLevel[MeasureCode, p1 - 1].UiVal, 
                                                                    1, MidpointRounding.AwayFromZero);
                    this.CheckRefLevel(p1 - 1);
                    //update
                    this.LoadMenuScaleCb(1);        // 1=refLevel (set member)
                    this.InitPlot(false);
                    dataout = RefLevel[MeasureCode, p1 - 1].UiVal;                    
                    status = 0;
                    break;

                case 1:
                    RefPosition[MeasureCode, p1 - 1].UiVal = p3;
                    this.CheckRefPosition(p1 - 1);
                    this.LoadMenuScaleCb(2);        // 2=RefPosition (set member)
                    this.InitPlot(false);
                    dataout = RefPosition[MeasureCode, p1 - 1].UiVal;                    
                    status = 0;
                    break;

                case 2:
                    // The menu and plot refresh only when the search accepts p3. The reply is
                    // still read from the table for the trace format at whichever index is now
                    // current, so a rejected request returns the unchanged setting.
                    if (this.SearchInPointPerDivArray(MeasureCode, p1 - 1, p3))
                    {
                        this.LoadMenuScaleCb(3);        // 3=point/div (set member)
                        this.InitPlot(false);
                    }
                    tmpVal = this.PointPerDivIdx[GetTraceMeasId(this.TraceFormatVector[p1 - 1]), p1 - 1].UiVal;
                    switch (this.TraceFormatVector[p1 - 1])
                    {
                        case TraceFormat.LogMag:
                            dataout = this.PointPerDiv_LogMag[tmpVal];
                            break;
                        case TraceFormat.Phase:
                            dataout = this.PointPerDiv_Phase[tmpVal];
                            break;
                        case TraceFormat.SWR:
                            dataout = this.PointPerDiv_SWR[tmpVal];
                            break;
                        case TraceFormat.Smith:
                            dataout = this.PointPerDiv_Smith[tmpVal];
                            break;
                        case TraceFormat.LinMag:
                            dataout = this.PointPerDiv_LinMag[tmpVal];
                            break;
                        case TraceFormat.Delay:
                            dataout = this.PointPerDiv_Delay[tmpVal];
                            break;
                        case TraceFormat.Polar:
                            dataout = this.PointPerDiv_Polar[tmpVal];
                            break;
                        case TraceFormat.Real:
                            dataout = this.PointPerDiv_Real[tmpVal];
                            break;
                        case TraceFormat.Imm:
                            dataout = this.PointPerDiv_Imm[tmpVal];
                            break;
                        // Formats with no table of their own share the Unassigned table.
                        default:    // TraceFormat.SmithDisabled, TraceFormat.Unassigned
                            dataout = this.PointPerDiv_Unassigned[tmpVal];
                            break;
                    }
                    status = 0;
                    break;


            }
            return status;
        }

        /// <summary>
        /// Returns device identity text chosen by p1. Codes 0, 1, 3 and 4 give a firmware string,
        /// serial number, product name or company left-padded with '0' to 16 characters. Code 2
        /// gives the two option bytes as hex. Any other p1 gives an empty string. The result is
        /// always 1.
        /// </summary>
        public int RemoteCmdGetSerialNum(int p1, out string dataout)
        {
            dataout = "";

            switch (p1)
            {
                case 0: // Firmware
                    string tmp = "2.0.50";
                    if (tmp.Length < 16)
                    {
                        dataout = tmp.PadLeft(16, '0');
                    }
                    else dataout = tmp;
                    break;
                case 1:
                    string SerialNo = this.DeviceInfoHw.SerialNumber;
                    if (SerialNo.Length < 16)
                    {
                        dataout = SerialNo.PadLeft(16, '0');
                    }
                    else dataout = SerialNo;
                    break;
                case 2:
                    // Each option byte is printed as at least two uppercase hex digits. For
                    // example, option1 0x02 and option2 0x1A give "021A".
                    dataout = this.DeviceInfoHw.option1.ToString("X02") + this.DeviceInfoHw.option2.ToString("X02");
                    break;
                case 3:
                    string NameProduct = this.DeviceInfoHw.NameProduct;
                    if (NameProduct.Length < 16)
                    {
                        dataout = NameProduct.PadLeft(16, '0');
                    }
                    else dataout = NameProduct;
                    break;
                case 4:
                    string Company = this.DeviceInfoHw.Company;
                    if (Company.Length < 16)
                    {
                        dataout = Company.PadLeft(16, '0');
                    }
                    else dataout = Company;
                    break;
                default:
                    break;

            }

            return 1;
        }

        /// <summary>
        /// Exports trace p1 as hex text, but only when the sweep has 201 points or the default
        /// count; otherwise the reply is "0000". The reply starts with the 4-digit point count,
        /// followed by 4 hex characters per point. The result is always 1.
        /// </summary>
        public int RemoteCmdGetGraphic(int p1, out string dataout)
        {
            int numberOfPoints = this.SweepPointN.UiVal;

            if ((numberOfPoints == 201) || (numberOfPoints == SweepPointNDefault))
            {
                dataout = numberOfPoints.ToString(@"D4");
                short Data16;
                double DataPlot;

                for (int i = 0; i < numberOfPoints; i++)
                {
                    try
                    {
                        // Each point's real part is scaled by RefLevelDbMax and truncated to a
                        // 16-bit integer.
                        DataPlot = this.plotter1.YdataList[p1 - 1][i].Real * RefLevelDbMax;
                        Data16 = (short)(DataPlot);
                        byte[] b = BitConverter.GetBytes(Data16);
                        // BitConverter gives the host byte order, and swapping the two bytes
                        // yields big-endian on a little-endian host. For example, 258 becomes
                        // bytes {02,01}, which after the swap print as "0102".
                        byte tmp = b[0];
                        b[0] = b[1];
                        b[1] = tmp;
                        dataout += BitConverter.ToString(b).Replace("-", string.Empty);
                    }
                    catch (SystemException ex)
                    {
                        string tmpStr = ex.Message;
                    }
                }
            }
            else
            {
                dataout = "0000";
            }

            return 1;
        }

        /// <summary>
        /// p1 0 loads the preset file named by dataout. p1 1 saves the current settings under
        /// DefaultPresetDir using dataout as the name. Returns 0 when done and 1 for any other p1
        /// or for a path that resolves outside the preset folder.
        /// </summary>
        public int RemoteCmdSetPreset(int p1, string dataout)
        {
            int status = 1;

            switch (p1)
            {
                case 0:
                    this.LoadPresetFile(dataout, true);
                    status = 0;
                    break;
                case 1:
                    // Path.Combine returns dataout alone when dataout is rooted, and ".." segments
                    // are only resolved later by GetFullPath. The containment check is therefore
                    // applied to the combined path before saving.
                    string fullPathString = Path.Combine(this.DefaultPresetDir, dataout);
                    if (!IsPathInsideFolder(this.DefaultPresetDir, fullPathString))
                    {
                        break;
                    }
                    this.SwSettingsSave(fullPathString, false);
                    status = 0;
                    break;
            }
            return status;
        }

        private static bool IsPathInsideFolder(string baseDir, string path)
        {
            // An empty or null base falls back to the current directory. Both paths are made
            // absolute so relative segments are resolved before comparing.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // The trailing separator stops a sibling folder with a longer name from matching.
                // For example, root "Presets\" does not prefix "PresetsOld\a", whereas "Presets"
                // would.
                root += Path.DirectorySeparatorChar;
            }
            // The prefix comparison ignores case.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        // Do nothing (old commands used for Antenna orientation)
        public int RemoteCmdGetVelocityFactor(int p1, out string dataout)
        {
            // Answers with status 0 and a fixed "0", without reading any state.
            int status = 0;
            dataout = "0";
            return status;
        }
        public double RemoteCmdSetVelocityFactor(int p1, string dataout)
        {
            // Ignores its input and returns 0.
            double telemetryVar = 0;
            return telemetryVar;
        }

        /// <summary>
        /// Fixed reply "0" with status 0, with no state read.
        /// </summary>
        public int RemoteCmdGetVelocityFactorList(int p1, out string dataout)
        {
            int status = 0;
            dataout = "0";
            return status;
        }

        /// <summary>
        /// Accepts and discards the list; the result is always 0.
        /// </summary>
        public int RemoteCmdSetVelocityFactorList(int p1, string dataout)
        {
            int status = 0;
            return status;
        }

        /// <summary>
        /// Fixed reply "0" with status 0.
        /// </summary>
        public int RemoteCmdGetRange(int p1, out string dataout)
        {
            int status = 0;
            dataout = "0";
            return status;
        }

        public double RemoteCmdSetRange(int p1, string dataout)
        {
            // Ignores its input and returns 0.
            double telemetryVar = 0;
            return telemetryVar;
        }

        /// <summary>
        /// p2 is always 0 and the result 0.
        /// </summary>
        public int RemoteCmdGetPowerAntenna(int p1, out int p2)
        {
            int status = 0;
            p2 = 0;
            return status;
        }
        /// <summary>
        /// Discards p2; the result is always 0.
        /// </summary>
        public int RemoteCmdSetPowerAntenna(int p1, int p2)
        {
            int status = 0;
            return status;
        }

        /// <summary>
        /// Fixed reply "0" with status 0.
        /// </summary>
        public int RemoteCmdGetSettingAntenna(int p1, out string dataout)
        {
            int status = 0;
            dataout = "0";
            return status;
        }
        /// <summary>
        /// Discards the settings text; the result is 0.
        /// </summary>
        public int RemoteCmdSetSettingAntenna(int p1, string dataout)
        {
            int status = 0;
            return status;
        }

        /// <summary>
        /// Fixed reply "0000" with status 0.
        /// </summary>
        public int RemoteCmdGetTimerAntenna(int p1, out string dataout)
        {
            int status = 0;
            dataout = "0000";
            return status;
        }
        /// <summary>
        /// Discards the timer text; the result is 0.
        /// </summary>
        public int RemoteCmdSetTimerAntenna(int p1, string dataout)
        {
            int status = 0;
            return status;
        }

        /// <summary>
        /// Replies with zero padded to digit places, so digit 3 gives "000". The result is 0.
        /// </summary>
        public int RemoteCmdGetTimeAxesPM(int p1, out string dataout, int digit)
        {
            int status = 0;
            string myFormatString = "D" + digit.ToString();
            dataout = status.ToString(myFormatString);
            return status;
        }
        /// <summary>
        /// Discards its input; the result is 0.
        /// </summary>
        public int RemoteCmdSetTimeAxesPM(int p1, string dataout)
        {
            int status = 0;
            return status;
        }

        /// <summary>
        /// Same zero reply as RemoteCmdGetTimeAxesPM, padded to digit places.
        /// </summary>
        public int RemoteCmdGetTriggerPM(int p1, out string dataout, int digit)
        {
            int status = 0;
            string myFormatString = "D" + digit.ToString();
            dataout = status.ToString(myFormatString);
            return status;
        }
        /// <summary>
        /// Ignores the trigger text and returns zero padded to digit places in dataout2, with
        /// result 0.
        /// </summary>
        public int RemoteCmdSetTriggerPM(int p1, string dataout, out string dataout2, int digit)
        {
            int status = 0;
            string myFormatString = "D" + digit.ToString();
            dataout2 = status.ToString(myFormatString);
            return status;
        }

        /// <summary>
        /// Returns the display mode of trace p1 (1–4) as its numeric enum value padded to d1
        /// digits, using the same unboxing as RemoteCmdGetMeasFormat. Returns 0 for a bad trace
        /// number, leaving "0".
        /// </summary>
        public int RemoteCmdGetDisplayMode(int p1, out string data, int d1)
        {
            data = "0";
            TraceDisplayMode myFormat = TraceDisplayMode.Data;

            if ((p1 <= 0) || (p1 > 4))
            {
                return 0;
            }

            // Get Gormat
            myFormat = this.TraceDisplayModeVector[p1 - 1];
            object ret = Convert.ChangeType(myFormat, myFormat.GetTypeCode());
            int tmpVal = (int)ret;
            string myFormatString = "D" + d1.ToString();
            data = tmpVal.ToString(myFormatString);

            return 1;
        }

        /// <summary>
        /// Sets the display mode of trace p1 (1–4) from codes 0–3. Code 0 is Data, 1 Reference, 2
        /// DataAndReference and 3 DataMinusReference. The display-mode menu is loaded with the same
        /// code, and the result is 1. Codes or traces outside these ranges return 0 with nothing
        /// changed.
        /// </summary>
        public int RemoteCmdSetDisplayMode(int p1, int data)
        {
            int status = 0;

            if ((p1 <= 0) || (p1 > 4))
            {
                return 0;
            }

            if ((data >= 0) && (data <= 3))
            {
                switch (data)
                {
                    case 0:
                        this.TraceDisplayModeVector[p1 - 1] = TraceDisplayMode.Data;
                        this.LoadMenuTraceDisplayModeCb(0);
                        break;
                    case 1:
                        this.TraceDisplayModeVector[p1 - 1] = TraceDisplayMode.Reference;
                        this.LoadMenuTraceDisplayModeCb(1);
                        break;
                    case 2:
                        this.TraceDisplayModeVector[p1 - 1] = TraceDisplayMode.DataAndReference;
                        this.LoadMenuTraceDisplayModeCb(2);
                        break;
                    case 3:
                        this.TraceDisplayModeVector[p1 - 1] = TraceDisplayMode.DataMinusReference;
                        this.LoadMenuTraceDisplayModeCb(3);
                        break;
                }

                // The plot is rebuilt once after any accepted mode, instead of in each case.
                this.InitPlotCb(false);

                status = 1;
            }
            return status;
        }

        /// <summary>
        /// p1 is ignored. The plot is rendered to tmp.png in the device folder and read back as
        /// bytes. File errors from ReadAllBytes are not caught here and reach the caller.
        /// </summary>
        public byte[] RemoteCmdGetScreenShot(int p1)
        {
            string pngFile = this.DeviceInfoHw.FolderPath + @"\tmp.png";
            this.GenerateGraphicsCb(pngFile);
            byte[] buffer = File.ReadAllBytes(pngFile);
            return buffer;

        }

        public int RemoteCmdGetTetraParameter(int p1, out string data, int d1)
        {
            // Fixed reply "0" with result 1, with no state read.
            data = "0";
            return 1;
        }

        public int RemoteCmdSetTetraParameter(int p1, string data, out string retval)
        {
            retval = "0";
            // Only checks that p1 is 1–3, returning 1 if so and 0 otherwise; no parameter is
            // stored.
            if ((p1 <= 0) || (p1 > 3))        // Ns,Nd,Nt
            {
                return 0;
            }
            return 1;
        }

        public int RemoteCmdSetTetraFile(int p1, string dataout)        // p1 1echo, p2 2 refl
        {
            // Ignores its inputs; the result is always 1.
            int status = 1;
            return status;
        }

        public int RemoteCmdGetChannel(int p1, out string data)
        {
            // Fixed reply "0" with result 0.
            data = "0";
            return 0;

        }

        public int RemoteCmdSetChannel(int p1, string data, out string retval)
        {
            // Discards the data and replies "0" with result 0.
            retval = "0";
            return 0;
        }
        public int RemoteCmdGetChannelPwr(int p1, out string data)
        {
            // Fixed reply "0" with result 0.
            data = "0";
            return 0;
        }

        /// <summary>
        /// Checks if the Web Server is Active.
        /// </summary>
        private bool CheckWebServerActive(string TcpPortStr)
        {
            bool found = true;

            try
            {
                // A HEAD request to the given port on localhost is used as the probe, so no
                // response body is transferred.
                string myURL = string.Format("http://localhost:{0}/", TcpPortStr);
                var httpWebRequest = System.Net.WebRequest.Create(myURL);
                httpWebRequest.Method = "HEAD";
                // Getting any response without an exception counts as active, and the using block
                // disposes it straight away. HttpWebRequest throws a WebException for HTTP error
                // statuses as well as for refused connections, so an error reply such as 404 also
                // yields false.
                using (var response = httpWebRequest.GetResponse()) { }
            }
            catch (Exception)
            {
                found = false;
            }

            return found;
        }
    }
}
