/*
 * Implements the power-meter form's remote commands, plot zooming, service-file handling and
 * battery logging. The two zoom routines turn either a point count or a mouse-drag span into a new
 * PlotPointN and StartPointZoom. They then recompute the period and rebuild the plot, and while
 * PMThreadCurrentStatus is AnalyzeTrig they copy the visible slice of TrigPlotBuffer into
 * plotterPM.Ydata. The Remote* methods read or change form fields and call the *Cb refresh
 * helpers; several also set GO_command and set PMThreadCurrentStatus to SetPowerMeterParameter.
 * Replies are zero-padded text, and what the integer return value means differs from command to
 * command.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;

namespace VECTOR
{
    public partial class PMForm : Form, IRemoteCmd
    {
        /// <summary>
        /// Re-zooms around the centre of the current window so that NEW_PlotPointN points are
        /// shown. Example: PlotPointN 100, StartPointZoom 50 and a request for 40 give a start of
        /// 50 + 50 - 20 = 80, so both windows centre near index 100. Returns 0 on success or when
        /// nothing changes. Returns 1 when the clamped count is at most NbufferGr or when a
        /// SystemException is caught; fields assigned before a throw keep their new values.
        /// </summary>
        int CalculateStaticGraphZoom(int NEW_PlotPointN)
        {
            try
            {
                // Clamping to 7..NPOINT happens before the equality test, so a request for 3 while
                // 7 points are shown is treated as a no-op returning 0.
                if (NEW_PlotPointN > NPOINT) NEW_PlotPointN = NPOINT;
                else if (NEW_PlotPointN < 7) NEW_PlotPointN = 7;
                if (NEW_PlotPointN == PlotPointN) return 0;

                int iMEM = 0;
                // In mode 2 the slice comes from the other of the two trigger buffers:
                // indexMEMtrigbuff 0 selects row 1 and 1 selects row 0; other modes read row 0.
                if (ModeWork == 2) iMEM = (indexMEMtrigbuff + 1) % 2;

                // Both halves use integer division: an old count of 101 and a new count of 41 move
                // the start by 50 - 20 = 30.
                int NewStartPointZoom = StartPointZoom + PlotPointN / 2 - NEW_PlotPointN / 2;

                // This check runs before any field is written, so a rejected zoom leaves
                // PlotPointN, StartPointZoom and the marker indices untouched.
                if (NEW_PlotPointN <= NbufferGr) return 1;

                // UpdateMkFreqIdx receives the new start and count while PlotPointN and
                // StartPointZoom still hold the old values.
                UpdateMkFreqIdx(NewStartPointZoom, NEW_PlotPointN);
                PlotPointN = NEW_PlotPointN;

                // Window span in Period_Continue units, truncated to int: 40 points at a period of
                // 10 give 39 * 10 = 390.
                int TtimeSampleMus = (int)((PlotPointN - 1) * Period_Continue);
                CalcPeriod(TtimeSampleMus);

                InitPlotCb();

                if (ModeWork == 2 || ModeWork == 1)
                {
                    // The copy runs only in trigger modes with status AnalyzeTrig.
                    // NewStartPointZoom + PlotPointN - 1 has to lie inside the selected
                    // TrigPlotBuffer row; otherwise the indexer throws and the catch returns 1.
                    if (PMThreadCurrentStatus == PMThreadStatus.AnalyzeTrig)
                    {
                        for (int i = 0; i < PlotPointN; i++)
                            plotterPM.Ydata[i] = TrigPlotBuffer[iMEM][NewStartPointZoom + i];
                    }
                }


                // StartPointZoom is stored only after the copy succeeds, so SetMksInMainLoop and
                // RefreshPlotCb run with the new window already in place.
                StartPointZoom = NewStartPointZoom;

                SetMksInMainLoop();

                RefreshPlotCb();

                return 0;
            }
            catch (SystemException)
            {
                return 1;
            }
        }

        /// <summary>
        /// Turns the drag between StartZoomPoint and StopZoomPoint into a new window by scaling
        /// pixels to points across the plot width. Example: PlotPointN 1000, a 500 px width and a
        /// drag from BorderLeft + 50 to BorderLeft + 150 give 1000 * 100 / 500 = 200 points,
        /// starting 100 points after the old start. The rejection rule and buffer copy match
        /// CalculateStaticGraphZoom, but no 7..NPOINT clamping is applied here.
        /// </summary>
        int CalculateNewGraphZoom()
        {
            try
            {
                int iMEM = 0;
                if (ModeWork == 2) iMEM = (indexMEMtrigbuff + 1) % 2;

                // Usable plot width in pixels, from the left border to bound_right; both the drag
                // length and the drag offset are measured against it.
                double Span_X_pixel = plotterPM.bound_right - plotterPM.BorderLeft;

                // Math.Abs here and the choice of the leftmost point below make a right-to-left
                // drag give the same window as the same drag made left to right.
                double DistXPixel = Math.Abs(plotterPM.StopZoomPoint.X - plotterPM.StartZoomPoint.X);

                // Truncated toward zero: with 1000 points over 500 px, a 3 px drag gives 6 points.
                int NEW_PlotPointN = (int)((double)this.PlotPointN * DistXPixel / Span_X_pixel);

                int MinStartZoomPixel = 0;
                if (plotterPM.StopZoomPoint.X < plotterPM.StartZoomPoint.X)
                    MinStartZoomPixel = plotterPM.StopZoomPoint.X - plotterPM.BorderLeft;
                else
                    MinStartZoomPixel = plotterPM.StartZoomPoint.X - plotterPM.BorderLeft;

                // PlotPointN / Span_X_pixel divides an int by a double, so the points-per-pixel
                // ratio keeps its fraction. Only the product is truncated: 1000 / 600 * 50 = 83.3
                // becomes 83.
                int NEW_CghCtDataSetIndexStartPoint = StartPointZoom + (int)(PlotPointN / Span_X_pixel *
                                        MinStartZoomPixel);

                // As in the centred zoom, a count at or below NbufferGr returns 1 before any field
                // is written.
                if (NEW_PlotPointN <= NbufferGr) return 1;

                UpdateMkFreqIdx(NEW_CghCtDataSetIndexStartPoint, NEW_PlotPointN);
                this.PlotPointN = NEW_PlotPointN;

                int TtimeSampleMus = (int)((PlotPointN - 1) * Period_Continue);
                CalcPeriod(TtimeSampleMus);

                InitPlotCb();

                if (ModeWork == 2 || ModeWork == 1) //Trigger
                {
                    if (PMThreadCurrentStatus == PMThreadStatus.AnalyzeTrig)
                    {
                        for (int i = 0; i < PlotPointN; i++)
                            plotterPM.Ydata[i] = TrigPlotBuffer[iMEM][NEW_CghCtDataSetIndexStartPoint + i];
                    }
                }

                // Stored after the buffer copy and before SetMksInMainLoop, in the same order as
                // CalculateStaticGraphZoom.
                StartPointZoom = NEW_CghCtDataSetIndexStartPoint;



                SetMksInMainLoop();

                RefreshPlotCb();

                return 0;
            }
            catch (SystemException)
            {
                return 1;
            }
        }

        private void plotterPM_MouseEnter(object sender, EventArgs e)
        {
            // Giving the plotter focus on hover lets it receive keyboard input without a click.
            this.ActiveControl = plotterPM;
        }

        private void plotterPM_MouseMove(object sender, MouseEventArgs e)
        {
            // StopZoomPoint follows the cursor only while ZoomEnable is set, so the end point
            // later read by CalculateNewGraphZoom tracks the mouse during a drag.
            if (ZoomEnable)
            {
                plotterPM.StopZoomPoint = e.Location;
            }
        }

        private void plotterPM_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the plot cancels a drag in progress; MouseMove stops updating StopZoomPoint
            // until ZoomEnable is set again.
            ZoomEnable = false;
        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reads the ServiceStatus entry of Srv01.xml in DeviceInfoHw.FolderPath and returns true
        /// only when it equals the fixed service code. Any exception, such as a missing file or
        /// entry, makes SaveServiceStatus rewrite the file with both entries set to "None", and the
        /// result is false.
        /// </summary>
        bool LoadServiceStatus()
        {
            bool returnStatus = false;
            string path = DeviceInfoHw.FolderPath;
            var p = Path.Combine(path, "Srv01.xml");

            try
            {
                Xmlconfig xx = new Xmlconfig(p, false);
                // A present but different value just yields false and leaves the file as it is;
                // only an exception takes the rewrite path.
                returnStatus = xx.Settings["ServiceStatus"].Value == "SERVICE_CODE_PLACEHOLDER";
            }
            catch (Exception)
            {
                SaveServiceStatus();
                returnStatus = false;
            }
            return returnStatus;
        }

        /// <summary>
        /// Uses the same file and recovery path as LoadServiceStatus but tests ServiceStatusBat
        /// against "enable". A failure here also resets ServiceStatus to "None", because
        /// SaveServiceStatus writes both entries.
        /// </summary>
        bool LoadBatteryDebugStatus()
        {
            bool returnStatus = false;
            string path = DeviceInfoHw.FolderPath;
            var p = Path.Combine(path, "Srv01.xml");

            try
            {
                Xmlconfig xx = new Xmlconfig(p, false);
                returnStatus = xx.Settings["ServiceStatusBat"].Value == "enable";
            }
            catch (Exception)
            {
                SaveServiceStatus();
                returnStatus = false;
            }
            return returnStatus;
        }

        /// <summary>
        /// Appends one decoded battery record to LogDebugBatFile at most once per 60 seconds of
        /// logBatStopWatch time. Nothing is written unless DebugBatteryMode is on, the array has at
        /// least two bytes and the first byte is non-zero. When any of these fails, the stopwatch
        /// is left running untouched.
        /// </summary>
        void WriteBatteryDebug(byte[]InfoBatteria)
        {
            if (DebugBatteryMode == true && InfoBatteria.Length > 1)
            {
                if (InfoBatteria[0] != 0)
                {
                    if (logBatStopWatch.ElapsedMilliseconds > 60000)
                    {
                        logBatStopWatch.Stop();

                        string result = "";
                        // The true argument opens the file for appending; the using block closes
                        // it before the stopwatch is replaced.
                        using (TextWriter writeBatInfo = new StreamWriter(LogDebugBatFile, true))
                        {
                            string[] StringaDebug = plotterPM.DecodeBatteryInfo(InfoBatteria);

                            // Line layout is the local date-time and a comma, then each field from
                            // DecodeBatteryInfo followed by a comma, so two fields give
                            // "time,a,b," with a trailing comma.
                            result = DateTime.Now.ToString() + ",";
                            for (int i = 0; i < StringaDebug.Length; i++)
                            {
                                result = result + StringaDebug[i] + ",";
                            }
                            writeBatInfo.WriteLine(result);
                        }

                        // A new started Stopwatch restarts the 60-second interval from the moment
                        // this record was written.
                        logBatStopWatch = new Stopwatch();
                        logBatStopWatch.Start();
                    }
                }                
            }
        }

        /// <summary>
        /// Opens Srv01.xml with Xmlconfig (second argument true), sets both ServiceStatus and
        /// ServiceStatusBat to "None" and saves to the same path. A failure is shown in a message
        /// box and not rethrown, so callers carry on either way.
        /// </summary>
        void SaveServiceStatus()
        {
            string path = DeviceInfoHw.FolderPath;
            var p = Path.Combine(path, "Srv01.xml");

            try
            {
                Xmlconfig xx = new Xmlconfig(p, true);
                xx.Settings["ServiceStatus"].Value = "None";
                xx.Settings["ServiceStatusBat"].Value = "None";

                xx.Save(p);

            }
            catch (Exception e)
            {
                string errorMessage = string.Format("SaveServiceStatus error:\n{0}", e.Message);
                MessageBox.Show(errorMessage);
            }
        }
        /// <summary>
        /// Only p1 0 is handled. data 1..5 go to MenuModeButton_1 unchanged, and 6..8 are shifted
        /// to 1..3 for MenuModeButton_2 (7 becomes 2). Any other data or p1 returns 0 with no
        /// action.
        /// </summary>
        public int RemoteSetModeWork(int p1, int data)
        {
            int iRetValue = 0;
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:
                    {
                        if (data >= 1 && data <= 5)
                        {
                            iRetValue = MenuModeButton_1(data);
                        }
                        else if (data >= 6 && data <= 8)
                        {
                            iRetValue = MenuModeButton_2(data - 5);
                        }
                    }
                    break;
            }
            return iRetValue;
        }
        /// <summary>
        /// Reports 3 for p1 0 and 0 otherwise, independent of ModeWork; the return value is 1 in
        /// both cases.
        /// </summary>
        public int RemoteGetModeWork(int p1, out int value)
        {
            value = 0;
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:
                    value = 3;
                    break;
            }
            return (1);
        }
        /// <summary>
        /// Divides the incoming integer by 1e6 into MeasuringFrequency.UiVal: 2400000000 becomes
        /// 2400.0, and the uint parameter caps the settable value at 4294.967295. p1 0 and 1 take
        /// the same path, which sets UiVal, runs CheckMeasFrequency, then sets GO_command and the
        /// status before reloading the menu, plot and markers. Returns 1 when handled and 0 for any
        /// other p1.
        /// </summary>
        public int RemoteCmdSetLoFreq(int p1, uint value)
        {
            int iRetValue = 0;
            double val;
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:
                case 1:
                    val = (double)value / 1e6;
                    MeasuringFrequency.UiVal = val;
                    CheckMeasFrequency();
                    GO_command = SubCommand.Freq;
                    PMThreadCurrentStatus = PMThreadStatus.SetPowerMeterParameter;
                    LoadMenuFreqCb(1);
                    InitPlotCb();
                    ChkActiveMkFreq();
                    iRetValue = 1;
                    break;
            }
            return iRetValue;
        }
        /// <summary>
        /// Reverse of RemoteCmdSetLoFreq, identical for p1 0 and 1. UiVal * 1e6 is truncated by the
        /// uint cast, so 2400.0000009 reads back as 2400000000; only values in 0..4294.967295 fit
        /// the uint reply. Other p1 return 0 with value 0.
        /// </summary>
        public int RemoteCmdGetLoFreq(int p1, out uint value)
        {
            int iRetValue = 0;
            value = 0;
            uint u_value;
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:  //main frequency N3
                    u_value = (uint)(MeasuringFrequency.UiVal * 1e6);
                    value = u_value;
                    iRetValue = 1;
                    break;
                case 1:  //main frequency N4
                    u_value = (uint)(MeasuringFrequency.UiVal * 1e6);
                    value = u_value;
                    iRetValue = 1;
                    break;
            }
            return iRetValue;
        }
        public int RemoteCmdGetBw(int p1, out int value)
        {
            value = 0;
            int Dimen = p1;
            return (1);
        }
        public int RemoteCmdSetBw(int p1, int value)
        {
            int Dimen = p1;
            return (1);
        }
        public int RemoteCmdGetMeasSet(int p1, out string value)
        {
            value = "0000";
            return (1);
        }
        public int RemoteCmdSetMeasSet(int p1, string data, out string retval)
        {
            int iRetValue = 0;
            retval = "0000";
            return iRetValue;
        }
        /// <summary>
        /// Serves markers 1..4 through p2 (array index p2 - 1); any other p2 returns 1 with both
        /// outputs empty, and success returns 0. data1 carries the marker frequency. data2 carries
        /// the measured value, or all zeros for a disabled marker. Both are widened to ndigit
        /// characters with leading zeros.
        /// </summary>
        public int RemoteCmdGetMK(int p1, int p2, out string data1, out string data2, int ndigit)
        {
            int iRetValue = 0;
            string strData;
            string fmt;
            // A "D" format with ndigit as its minimum width: ndigit 10 turns 2400000 into
            // "0002400000".
            fmt = "D" + ndigit.ToString();
            int zero = 0;
            data1 = "";
            data2 = "";
            if ((p2 >= 1) && (p2 <= 4))
            {
                double d1 = markers[p2 - 1].AbscissaValue;
                // Formatting with FREQ_FORMAT_MARKER and parsing back means data1 keeps only the
                // precision that format shows before the * 1e6 scaling and uint truncation. Both
                // steps use the current culture, so the text parses back.
                string result = d1.ToString(FREQ_FORMAT_MARKER);
                uint freq = (uint)(Convert.ToDouble(result) * 1e6);
                data1 = freq.ToString(fmt);
                if (markers[p2 - 1].Enabled == false)
                {
                    data2 = zero.ToString(fmt);
                }
                else
                {
                    strData = FormatMkMeasString(markers[p2 - 1].OrdinateValue.Real, markers[p2 - 1].OrdinateUnit);
                    // PadLeft only widens: a 7-character value with ndigit 10 gains three leading
                    // '0's, while a 12-character one is sent unchanged.
                    if (strData.Length < ndigit)
                    {
                        data2 = strData.PadLeft(ndigit, '0');
                    }
                    else
                    {
                        data2 = strData;
                    }
                }
            }
            else
            {
                iRetValue = 1;
            }
            return iRetValue;
        }
        /// <summary>
        /// Checks that p1 is 1 or 2 and p2 is 1..8, returning 1 outside those ranges and 0 inside;
        /// dataOut is empty in both cases.
        /// </summary>
        public int RemoteCmdSetMK(int p1, int p2, uint freq, out string dataOut, int ndigit)
        {
            int iRetValue = 0;
            dataOut = "";
            string fmt;
            fmt = "D" + ndigit.ToString();
            int pos = p1 - 1;
            int mkr = p2 - 1;
            if (pos < 0 || pos >= 2)
                return 1;

            if (mkr < 0 || mkr >= 8)
                return 1;

            return iRetValue;
        }
        public int RemoteCmdGetMKenable(int p1, out string data)
        {
            int iRetValue = 0;
            data = "00000000";
            return iRetValue;
        }
        public int RemoteCmdSetMKenable(int p1, char p2, char p3)
        {
            int iRetValue = 0;
            return iRetValue;
        }
        /// <summary>
        /// Replies with the numeric value of the MarkerLayout enum as text. Here 0 means success,
        /// and 1 with empty data means an unsupported p1.
        /// </summary>
        public int RemoteCmdGetMKlayout(int p1, out string data)
        {
            int iRetValue = 1;
            data = "";
            int val;
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:  //layout
                    val = (int)plotterPM.MarkerLayout;
                    data = val.ToString();
                    iRetValue = 0;
                    break;
            }
            return iRetValue;
        }
        /// <summary>
        /// p1 0 picks a layout from the characters '0'..'5'; any other character returns 1 and
        /// keeps the current layout. p1 1 disables and deselects markers 0..7, so markers needs at
        /// least eight entries. Any other p1 returns 1.
        /// </summary>
        public int RemoteCmdSetMKlayout(int p1, char p2)
        {
            int iRetValue = 0;
            int i;
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:  //layout
                    char val = p2;
                    switch (val)
                    {
                        case '0': //0
                            plotterPM.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.OneColumnTopLeft;
                            break;
                        case '1':  //1
                            plotterPM.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.OneColumnTopRight;
                            break;
                        case '2':  //2
                            plotterPM.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.OneColumnBottomLeft;
                            break;
                        case '3':  //3
                            plotterPM.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.OneColumnBottomRight;
                            break;
                        case '4':  //4
                            plotterPM.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.TwoColumnsTop;
                            break;
                        case '5':  //5
                            plotterPM.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.TwoColumnsBottom;
                            break;
                        default:
                            iRetValue = 1;
                            break;
                    }
                    break;
                case 1:  //all markers off
                    for (i = 0; i < 8; i++)
                    {
                        markers[i].Enabled = false;
                        markers[i].Selected = false;
                    }
                    break;
                default:
                    iRetValue = 1;
                    break;
            }
            return iRetValue;
        }
        public int RemoteCmdSetMKmove(int p1, char p2, char p3)
        {
            int iRetValue = 0;
            return iRetValue;
        }
        public int RemoteCmdGetPw(int p1, out string value)
        {
            value = "000";
            return (1);
        }
        public int RemoteCmdSetPw(int p1, int data, out string value)
        {
            int iRetValue = 1;
            value = "000";
            return iRetValue;
        }
        /// <summary>
        /// For p1 0, dBm maps to "02" and Watt to "01", both returning 1. mWatt, dB or any other p1
        /// leave "00" and return 0.
        /// </summary>
        public int RemoteCmdGetMeasFormat(int p1, out string data, int d1)
        {
            int iRetValue = 0;
            data = "00";
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:
                    {
                        switch (TracePwrUnitsVector)
                        {
                            case TracePwrUnits.dBm:  //dBm  
                                data = "02";
                                iRetValue = 1;
                                break;
                            case TracePwrUnits.Watt:  //W 
                                data = "01";
                                iRetValue = 1;
                                break;
                        }
                        break;
                    }
            }
            return (iRetValue);
        }
        /// <summary>
        /// For p1 0, data 1, 2 and 3 pick GetTraceFormat(2), (0) and (1) and return 1. Other data
        /// keep the current unit and return 0, but the plot and unit label are still refreshed. For
        /// PMselect 0 the status is then set to SetPowerMeterParameter.
        /// </summary>
        public int RemoteCmdSetMeasFormat(int p1, int data)
        {
            int iRetValue = 0;
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:
                    {
                        switch (data)
                        {
                            case 1:
                                {
                                    TracePwrUnitsVector = GetTraceFormat(2);
                                    iRetValue = 1;
                                    break;
                                }
                            case 2:
                                {
                                    TracePwrUnitsVector = GetTraceFormat(0);
                                    iRetValue = 1;
                                    break;
                                }
                            case 3:
                                {
                                    TracePwrUnitsVector = GetTraceFormat(1);
                                    iRetValue = 1;
                                    break;
                                }

                            default:
                                break;
                        }
                        InitPlotCb();
                        // The label follows the resulting unit, so when data was outside 1..3 it
                        // re-shows the unit that was already active.
                        switch (TracePwrUnitsVector)
                        {
                            case TracePwrUnits.dBm:
                                DisplayMeasUnitsCb("dBm");
                                break;

                            case TracePwrUnits.mWatt:
                                DisplayMeasUnitsCb("mW");
                                break;

                            case TracePwrUnits.dB:
                                DisplayMeasUnitsCb("dB");
                                break;
                            case TracePwrUnits.Watt:
                                DisplayMeasUnitsCb("W");
                                break;
                        }
                        if (PMselect == 0) //Generic powermeter
                        {
                            PMThreadCurrentStatus = PMForm.PMThreadStatus.SetPowerMeterParameter;
                        }
                        break;
                    }
            }
            return (iRetValue);
        }

        public int RemoteCmdGetGP(int p1, out int data)
        {
            data = 0;
            return (1);
        }
        public int RemoteCmdSetGP(int p1, int data, out int dataOut)
        {
            dataOut = 0;
            return (1);
        }
        public int RemoteCmdGetCAL(int p1, out int data)
        {
            data = 0;
            return (0);
        }
        public int RemoteCmdSetCAL(int p1, int data, out int dataOut)
        {
            dataOut = 0;
            return (1);
        }
        /// <summary>
        /// For p1 0, builds "ref&lt;unit&gt;,pos p,scale&lt;unit&gt;" from the RefLevel,
        /// RefPosition and PointPerDiv entries for the current unit's measurement id. The text is
        /// left-padded with '0' to NCHAR_SC. Success returns 0; other p1 return 1 with 32 zeros.
        /// </summary>
        public int RemoteCmdGetScaleTrace(int p1, out string data)
        {
            int iRetValue = 1;
            data = "00000000000000000000000000000000";
            int Stage = p1;
            switch (Stage)
            {
                case 0:  // trace 1
                    {
                        int TraceMeasId = GetTraceMeasId(TracePwrUnitsVector);
                        // "##0.0" keeps one decimal and no extra leading digits: 5 gives "5.0" and
                        // 12.34 gives "12.3". RefLevel uses the default ToString and shows as many
                        // digits as the value needs.
                        string result = RefLevel[TraceMeasId].UiVal.ToString() + FormatRefLevel2() + "," +
                                                RefPosition[TraceMeasId].UiVal.ToString("##0.0") + "p," +
                                                PointPerDiv[TraceMeasId].UiVal.ToString("##0.0") + FormatScaleString2();
                        if (result.Length < NCHAR_SC)
                        {
                            data = result.PadLeft(NCHAR_SC, '0');
                        }
                        else
                        {
                            data = result;
                        }
                        iRetValue = 0;
                        break;
                    }
            }
            return (iRetValue);
        }
        /// <summary>
        /// For p1 0, p2 0, 1 or 2 writes the reference level, reference position or points per
        /// division for the current unit. Each then runs the matching Check*, reloads menu item 1,
        /// 2 or 3, rebuilds the plot and returns 0 with dataout holding the stored value. Any other
        /// p2 changes nothing and returns 1, yet the marker Y labels are still reassigned.
        /// </summary>
        public int RemoteCmdSetScaleTrace(int p1, int p2, double p3, out double dataout)
        {
            int iRetValue = 1;
            dataout = 0;
            int Stage = p1;
            switch (Stage)
            {
                case 0:  // trace 1
                    {
                        int TraceMeasId = GetTraceMeasId(TracePwrUnitsVector);
                        int field = p2;
                        switch (field)
                        {
                            case 0:  // ref
                                RefLevel[TraceMeasId].UiVal = p3;
                                // Rounds to one decimal with midpoints away from zero before
                                // CheckRefLevel sees the value: 2.25 becomes 2.3 and -2.25 becomes
                                // -2.3.
                                RefLevel[TraceMeasId].UiVal = Math.Round(RefLevel[TraceMeasId].UiVal, 1, MidpointRounding.AwayFromZero);
                                CheckRefLevel();
                                LoadMenuScaleCb(1);
                                InitPlotCb();
                                // Read back after CheckRefLevel, so the caller receives the value
                                // that was stored rather than p3.
                                dataout = RefLevel[TraceMeasId].UiVal;
                                iRetValue = 0;
                                break;
                            case 1:   // ref pos
                                RefPosition[TraceMeasId].UiVal = p3;
                                CheckRefPosition();
                                LoadMenuScaleCb(2);
                                InitPlotCb();
                                dataout = RefPosition[TraceMeasId].UiVal;
                                iRetValue = 0;
                                break;
                            case 2:  // scale
                                PointPerDiv[TraceMeasId].UiVal = p3;
                                CheckPointPerDiv();
                                LoadMenuScaleCb(3);
                                InitPlotCb();
                                dataout = PointPerDiv[TraceMeasId].UiVal;
                                iRetValue = 0;
                                break;
                        }
                        // dBm and dB markers get LOG_MAG formatting; mW and W get PHASE.
                        if (TracePwrUnitsVector == TracePwrUnits.dBm) AssignTraceMkYlabel("dBm", Marker.FormatTypeEnum.LOG_MAG);
                        if (TracePwrUnitsVector == TracePwrUnits.dB) AssignTraceMkYlabel("dB", Marker.FormatTypeEnum.LOG_MAG);
                        if (TracePwrUnitsVector == TracePwrUnits.mWatt) AssignTraceMkYlabel("mW", Marker.FormatTypeEnum.PHASE);
                        if (TracePwrUnitsVector == TracePwrUnits.Watt) AssignTraceMkYlabel("W", Marker.FormatTypeEnum.PHASE);
                        break;
                    }
            }
            return (iRetValue);
        }
        /// <summary>
        /// Text fields are left-padded with '0' to 16 characters: the revision "2.0.50" becomes ten
        /// zeros followed by it, and longer texts pass unchanged. Case 2 sends the two option
        /// values as at least two uppercase hex digits each, so 10 and 255 give "0AFF". Returns 1
        /// for every p1; unknown p1 give an empty string.
        /// </summary>
        public int RemoteCmdGetSerialNum(int p1, out string dataout)
        {
            dataout = "";
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:  //revision
                    string result = "2.0.50";
                    if (result.Length < 16)
                    {
                        dataout = result.PadLeft(16, '0');
                    }
                    else
                    {
                        dataout = result;
                    }
                    break;
                case 1:  //serial num
                    string result1 = DeviceInfoHw.SerialNumber;
                    if (result1.Length < 16)
                    {
                        dataout = result1.PadLeft(16, '0');
                    }
                    else
                    {
                        dataout = result1;
                    }
                    break;
                case 2:  //options
                    dataout = DeviceInfoHw.option1.ToString("X02") + DeviceInfoHw.option2.ToString("X02");
                    break;
                case 3:  //model
                    string result3 = DeviceInfoHw.NameProduct;
                    if (result3.Length < 16)
                    {
                        dataout = result3.PadLeft(16, '0');
                    }
                    else
                    {
                        dataout = result3;
                    }
                    break;
                case 4:  //company
                    string result4 = DeviceInfoHw.Company;
                    if (result4.Length < 16)
                    {
                        dataout = result4.PadLeft(16, '0');
                    }
                    else
                    {
                        dataout = result4;
                    }
                    break;
            }
            return (1);
        }
        public int RemoteCmdGetGraphic(int p1, out string dataout)
        {
            dataout = "0000";

            return (0);
        }
        /// <summary>
        /// p1 0 passes dataout to LoadPresetFile; p1 1 saves the settings under DefaultPresetDir.
        /// Returns 0 when an action ran, and 1 otherwise, including a save path that resolves
        /// outside the preset folder.
        /// </summary>
        public int RemoteCmdSetPreset(int p1, string dataout)
        {
            int iRetValue = 1;
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:  //preset file
                    LoadPresetFile(dataout, true);
                    iRetValue = 0;
                    break;
                case 1:  //save preset file
                    // Path.Combine returns dataout as it is when dataout is rooted, so absolute
                    // names and names containing ".." segments both go through IsInsideFolder
                    // before SwSettingsSave is called.
                    string filePath = Path.Combine(DefaultPresetDir, dataout);
                    if (!IsInsideFolder(DefaultPresetDir, filePath))
                        break;
                    SwSettingsSave(filePath);
                    iRetValue = 0;
                    break;
            }
            return (iRetValue);
        }

        /// <summary>
        /// Resolves both paths with Path.GetFullPath, which collapses ".." segments, then checks
        /// for a case-insensitive prefix match. The trailing separator added to the base keeps a
        /// sibling folder such as "Presets2" from matching a base of "Presets". A null or empty
        /// baseDir stands for the current directory.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string filePath)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
        public int RemoteCmdGetVelocityFactor(int p1, out string dataout)
        {
            int iRetValue = 0;
            dataout = "0";
            return (iRetValue);
        }
        public double RemoteCmdSetVelocityFactor(int p1, string dataout)
        {
            double iRetValue = 0;
            return (iRetValue);
        }
        public int RemoteCmdGetVelocityFactorList(int p1, out string dataout)
        {
            int iRetValue = 0;
            dataout = "0";
            return (iRetValue);
        }
        public int RemoteCmdSetVelocityFactorList(int p1, string dataout)
        {
            int iRetValue = 0;
            return (iRetValue);
        }
        public int RemoteCmdGetRange(int p1, out string dataout)
        {
            int iRetValue = 0;
            dataout = "0";
            return (iRetValue);
        }
        public double RemoteCmdSetRange(int p1, string dataout)
        {
            double iRetValue = 0;
            return (iRetValue);
        }

        /*
         * Power Antenna Cmd
         */
        public int RemoteCmdGetPowerAntenna(int p1, out int p2)
        {
            int iRetValue = 0;
            p2 = 0;
            return (iRetValue);
        }
        public int RemoteCmdSetPowerAntenna(int p1, int p2)
        {
            int iRetValue = 0;
            return (iRetValue);
        }
        public int RemoteCmdGetSettingAntenna(int p1, out string dataout)
        {
            int iRetValue = 0;
            dataout = "0";
            return (iRetValue);
        }
        public int RemoteCmdSetSettingAntenna(int p1, string dataout)
        {
            int iRetValue = 0;
            return (iRetValue);
        }
        public int RemoteCmdGetTimerAntenna(int p1, out string dataout)
        {
            int iRetValue = 0;
            dataout = "0000";
            return (iRetValue);
        }
        public int RemoteCmdSetTimerAntenna(int p1, string dataout)
        {
            int iRetValue = 0;
            return (iRetValue);
        }

        /// <summary>
        /// Replies for the setting chosen by p1. Numeric replies use digit as minimum width, while
        /// flag cases reply with five fixed characters. Returns 1 when p1 is handled; otherwise it
        /// returns 0 with a reply of digit zeros.
        /// </summary>
        public int RemoteCmdGetTimeAxesPM(int p1, out string dataout, int digit)
        {
            int iRetValue = 0;
            string fmt;
            fmt = "D" + digit.ToString();
            dataout = iRetValue.ToString(fmt);
            int Index = -1;
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:  //Time Axes
                    // PresetTimeSamp, PresetFREQ and PresetCAMPIONI are indexed together, so the
                    // last two need at least as many entries as the first. The reply is the
                    // PresetTimeSamp value of the first preset whose frequency and sample count
                    // both equal the current ones.
                    for (int i = 0; i < PresetTimeSamp.Length; i++)
                    {
                        if ((Freq_Sampling_Continue == PresetFREQ[i]) && (NSample_Continue == PresetCAMPIONI[i]))
                        {
                            Index = i;
                            break;
                        }
                    }
                    dataout = PresetTimeSamp[Index].ToString(fmt);
                    iRetValue = 1;
                    break;
                case 1:  //Mode 2 = trigger
                    dataout = ModeWork.ToString(fmt);
                    iRetValue = 1;
                    break;
                case 2:  //Min
                    dataout = "0000";
                    if (ViewMin == true)
                    {
                        dataout = dataout + "1";
                    }
                    else
                    {
                        dataout = dataout + "0";
                    }
                    iRetValue = 1;
                    break;
                case 3:  //Med
                    dataout = "0000";
                    if (ViewAVG == true)
                    {
                        dataout = dataout + "1";
                    }
                    else
                    {
                        dataout = dataout + "0";
                    }
                    iRetValue = 1;
                    break;
                case 4:  //Max
                    dataout = "0000";
                    if (ViewMax == true)
                    {
                        dataout = dataout + "1";
                    }
                    else
                    {
                        dataout = dataout + "0";
                    }
                    iRetValue = 1;
                    break;
                case 5:  //PM selected type
                    // Encoding is inverted relative to PMselect: PMselect 0 replies "00001" and 1
                    // replies "00000". Any other PMselect leaves the default reply and returns 0.
                    if (PMselect == 0)
                    {
                        dataout = "00001";  //generic
                        iRetValue = 1;
                    }
                    else if (PMselect == 1)
                    {
                        dataout = "00000";  //old EL860
                        iRetValue = 1;
                    }
                    break;
                case 6:  //OffSet
                    // Offset is sent in hundredths, rounded half-to-even by Math.Round: 1.5 gives
                    // 150 and -0.25 gives -25. For a negative value the padding goes before the
                    // sign, giving "00-25" for digit 5, which RemoteCmdSetTimeAxesPM cuts back to
                    // "-25".
                    int temp = (int)Math.Round(OffsetPWR.UiVal * 100.0);
                    string result1 = temp.ToString();
                    if (result1.Length < digit)
                    {
                        dataout = result1.PadLeft(digit, '0');
                    }
                    else
                    {
                        dataout = result1;
                    }
                    iRetValue = 1;
                    break;
            }
            return (iRetValue);
        }
        /// <summary>
        /// Parses dataout as a 16-bit integer and applies it to the setting chosen by p1. Returns
        /// 1, or a preset time for p1 0, on success and 0 otherwise. When a '-' appears after the
        /// first character, the text is cut to start at it, so "00-25" parses as -25. Non-numeric
        /// text or values outside -32768..32767 make Convert.ToInt16 throw.
        /// </summary>
        public int RemoteCmdSetTimeAxesPM(int p1, string dataout)
        {
            int iRetValue = 0;
            int Time;
            if (dataout.IndexOf('-') > 0)
            {
                dataout = dataout.Substring(dataout.IndexOf('-'));
            }
            Time = Convert.ToInt16(dataout);
            int Index = -1;
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:  //Time Axes
                    for (int i = 0; i < PresetTimeSamp.Length; i++)
                    {
                        if (Time == PresetTimeSamp[i])
                        {
                            Index = i;
                            break;
                        }
                    }
                    // Only an exact PresetTimeSamp match changes settings. It loads that preset's
                    // frequency and sample count, sets ModeWork to 0, requests a sampling update,
                    // recalculates the period and returns the preset time.
                    if (Index >= 0)
                    {
                        Freq_Sampling_Continue = PresetFREQ[Index];
                        int Hz = Freq_Sampling_Continue / CONSTTimeout;
                        NSample_Continue = PresetCAMPIONI[Index];
                        ModeWork = 0;
                        GO_command = SubCommand.Sampling;
                        PMThreadCurrentStatus = PMThreadStatus.SetPowerMeterParameter;
                        CalculatePeriodSampling();
                        InitPlotCb();
                        iRetValue = PresetTimeSamp[Index];
                    }
                    else
                    {
                        // With no match the settings stay as they are, and the reply is the time
                        // of the preset matching the current frequency and sample count, or 0 when
                        // none matches.
                        for (int i = 0; i < PresetTimeSamp.Length; i++)
                        {
                            if ((Freq_Sampling_Continue == PresetFREQ[i]) && (NSample_Continue == PresetCAMPIONI[i]))
                            {
                                Index = i;
                                break;
                            }
                        }
                        if (Index >= 0) iRetValue = PresetTimeSamp[Index];
                    }
                    break;
                case 1:  //Mode
                    switch (Time)
                    {
                        // Mode 0 also turns off zooming, the trigger display and graph moving
                        // before ReinitPlot. Modes 1 and 2 set ModeWork, set the status to
                        // WaitStartRead and show the trigger. Values outside 0..2 change nothing
                        // and return 0.
                        case 0: //sample
                            ModeWork = 0;
                            PMThreadCurrentStatus = PMThreadStatus.SetPowerMeterParameter;
                            LoadMenuFreqCb(0);
                            LblTrigVisibleCb(false);
                            plotterPM.ZoomEnabled = false;
                            plotterPM.ViewTrigger = false;
                            MoveGrEnable = false;
                            ReinitPlot();
                            iRetValue = 1;
                            break;
                        case 1:  //wait trig
                            ModeWork = 1;
                            PMThreadCurrentStatus = PMThreadStatus.WaitStartRead;
                            InitPlotCb();
                            LoadMenuFreqCb(0);
                            LblTrigVisibleCb(false);
                            plotterPM.ViewTrigger = true;
                            iRetValue = 1;
                            break;
                        case 2:  //disarm
                            ModeWork = 2;
                            PMThreadCurrentStatus = PMThreadStatus.WaitStartRead;
                            InitPlotCb();
                            LoadMenuFreqCb(0);
                            LblTrigVisibleCb(false);
                            plotterPM.ViewTrigger = true;
                            iRetValue = 1;
                            break;
                        default:
                            break;
                    }
                    break;
                case 2:  //Min
                    // 0 hides and 1 shows; hiding calls the *2Cb label helper and showing the
                    // plain one, both with empty texts. Any other value returns 0.
                    if (Time == 0)
                    {
                        DisplaylblMin2Cb("", "");
                        ViewMin = false;
                        InitPlotCb();
                        iRetValue = 1;
                    }
                    else if (Time == 1)
                    {
                        DisplaylblMinCb("", "");
                        ViewMin = true;
                        InitPlotCb();
                        iRetValue = 1;
                    }
                    break;
                case 3:  //Med
                    if (Time == 0)
                    {
                        DisplaylblAVG2Cb("", "");
                        ViewAVG = false;
                        InitPlotCb();
                        iRetValue = 1;
                    }
                    else if (Time == 1)
                    {
                        DisplaylblAVGCb("", "");
                        ViewAVG = true;
                        InitPlotCb();
                        iRetValue = 1;
                    }
                    break;
                case 4:  //Max
                    if (Time == 0)
                    {
                        DisplaylblMax2Cb("", "");
                        ViewMax = false;
                        InitPlotCb();
                        iRetValue = 1;
                    }
                    else if (Time == 1)
                    {
                        DisplaylblMaxCb("", "");
                        ViewMax = true;
                        InitPlotCb();
                        iRetValue = 1;
                    }
                    break;
                case 5:  //PM selected type
                    // Selecting the type already active changes nothing but still returns 1.
                    // Switching to generic stops the COM link, disables timer2 and resets the
                    // status to Init. Switching to type 1 enables timer2 and recalculates the
                    // sampling period. The timer change is posted with BeginInvoke only when
                    // called off the UI thread; on the UI thread these branches leave timer2 as it
                    // is.
                    if (Time == 1) //generic
                    {
                        if (PMselect != 0)
                        {
                            PMselect = 0;
                            StopCOM();
                            if (this.InvokeRequired)
                            {
                                MyDelegate del = delegate
                                {
                                    timer2.Enabled = false;
                                };
                                this.BeginInvoke(del);
                            }
                            LoadMenuSetupCb(0);
                            plotterPM.stopFreqString = "";
                            plotterPM.PointDivString = "";
                            PMThreadCurrentStatus = PMThreadStatus.Init;
                            InitPlotCb();
                        }
                        iRetValue = 1;
                    }
                    else if (Time == 0)  //old EL860
                    {
                        if (PMselect != 1)
                        {
                            PMselect = 1;
                            LoadMenuSetupCb(0);
                            if (this.InvokeRequired)
                            {
                                MyDelegate del = delegate
                                {
                                    timer2.Enabled = true;
                                };
                                this.BeginInvoke(del);
                            }
                            CalculatePeriodSampling();
                            PMThreadCurrentStatus = PMThreadStatus.Init;
                            InitPlotCb();
                        }
                        iRetValue = 1;
                    }
                    break;
            }
            // Offset is handled outside the switch. Time is in hundredths, so -25 sets
            // OffsetPWR.UiVal to -0.25, matching the read side.
            if (Dimen == 6)
            {
                OffsetPWR.UiVal = (double)Time / 100.0;
                LoadMenuTraceCb(3);
                iRetValue = 1;
            }
            return (iRetValue);
        }

        /// <summary>
        /// Case 0 reports "00001" in mode 0 or while the status is ReadPower, and "00000"
        /// otherwise. The level is sent in hundredths padded to digit, and the direction as 1 for
        /// Up. The pre-trigger index always uses a five-digit width whatever digit is. Unhandled p1
        /// return 0.
        /// </summary>
        public int RemoteCmdGetTriggerPM(int p1, out string dataout, int digit)
        {
            int iRetValue = 0;
            string fmt;
            fmt = "D" + digit.ToString();
            dataout = iRetValue.ToString(fmt);
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:  //Trigger On/Off
                    if (ModeWork == 0)
                    {
                        dataout = "00001";
                    }
                    else if (PMThreadCurrentStatus == PMThreadStatus.ReadPower)
                    {
                        dataout = "00001";
                    }
                    else
                    {
                        dataout = "00000";
                    }
                    iRetValue = 1;
                    break;
                case 1:  //Trigger level
                    int temp = (int)Math.Round(TrigLevel.UiVal * 100.0);
                    string result1 = temp.ToString();
                    if (result1.Length < digit)
                    {
                        dataout = result1.PadLeft(digit, '0');
                    }
                    else
                    {
                        dataout = result1;
                    }
                    iRetValue = 1;
                    break;
                case 2:  //Trigger direction
                    if (TrigDir == IncrDirection.Up)
                    {
                        dataout = "00001";
                    }
                    else
                    {
                        dataout = "00000";
                    }
                    iRetValue = 1;
                    break;
                case 3:  //Trigger pre time
                    // Truncated to int and formatted as five digits: 42 gives "00042".
                    int time = (int)Trig_PreTrigIndex.UiVal;
                    dataout = time.ToString("D5");
                    iRetValue = 1;
                    break;
            }
            return (iRetValue);
        }
        /// <summary>
        /// Parses dataout the same way as RemoteCmdSetTimeAxesPM and echoes a reply in dataout2,
        /// which starts as digit zeros. Handled p1 return 1, except on/off with a value other than
        /// 0 or 1, which echoes the input but returns 0.
        /// </summary>
        public int RemoteCmdSetTriggerPM(int p1, string dataout, out string dataout2, int digit)
        {
            int iRetValue = 0;
            int Time;
            string fmt;
            fmt = "D" + digit.ToString();
            dataout2 = iRetValue.ToString(fmt);
            if (dataout.IndexOf('-') > 0)
            {
                dataout = dataout.Substring(dataout.IndexOf('-'));
            }
            Time = Convert.ToInt16(dataout);
            int Dimen = p1;
            switch (Dimen)
            {
                case 0:  //Trigger On/Off
                    if (Time == 0)
                    {
                        StopTrig();
                        iRetValue = 1;
                    }
                    else if (Time == 1)
                    {
                        StartTrig();
                        iRetValue = 1;
                    }
                    // Echoes the trimmed text rather than the parsed number, so "001" comes back
                    // as "001".
                    dataout2 = dataout;
                    break;
                case 1:  //Trigger level
                    // Level arrives in hundredths: 1250 sets 12.5, which is also copied to
                    // plotterPM.TrigLevel. The echo is re-padded to digit only when it is shorter;
                    // otherwise the trimmed input text is echoed.
                    TrigLevel.UiVal = (double)Time / 100.0;
                    plotterPM.TrigLevel = TrigLevel.UiVal;
                    LoadMenuTrigSettingCb(1);
                    InitPlotCb();
                    string result1 = Time.ToString();
                    if (result1.Length < digit)
                    {
                        dataout = result1.PadLeft(digit, '0');
                    }
                    dataout2 = dataout;
                    iRetValue = 1;
                    break;
                case 2:  //Trigger direction
                    dataout2 = dataout;
                    if (Time == 0)
                    {
                        TrigDir = IncrDirection.Down;
                    }
                    else if (Time == 1)
                    {
                        TrigDir = IncrDirection.Up;
                    }
                    else
                    {
                        // Values other than 0 or 1 keep the direction and reply with the current
                        // one, 0 for Down and 1 for Up. The menu is reloaded in every case.
                        if (TrigDir == IncrDirection.Down)
                        {
                            int data1 = 0;
                            dataout2 = data1.ToString(fmt);
                        }
                        else
                        {
                            int data1 = 1;
                            dataout2 = data1.ToString(fmt);
                        }

                    }
                    iRetValue = 1;
                    LoadMenuTrigSettingCb(2);
                    break;
                case 3:  //Trigger pre time
                    // Accepted range is 0..NbufferGr inclusive. Values outside it are ignored and
                    // the reply carries the unchanged index, so a client can tell whether the
                    // value was taken.
                    if ((Time >= 0) && (Time <= NbufferGr))
                    {
                        Trig_PreTrigIndex.UiVal = Time;
                        LoadMenuTrigSettingCb(3);
                    }
                    dataout2 = Trig_PreTrigIndex.UiVal.ToString(fmt);
                    iRetValue = 1;
                    break;
            }
            return (iRetValue);
        }

        public int RemoteCmdGetDisplayMode(int p1, out string data, int d1)
        {
            data = "0";
            return (1);
        }
        public int RemoteCmdSetDisplayMode(int p1, int data)
        {
            int iRetValue = 0;
            return iRetValue;
        }
        /// <summary>
        /// Gives GenerateGraphicsCb the fixed path tmp.png in DeviceInfoHw.FolderPath and returns
        /// that file's bytes. The image has to be on disk once GenerateGraphicsCb returns, and
        /// every call uses the same file name.
        /// </summary>
        public byte[] RemoteCmdGetScreenShot(int p1)
        {
            string ss_file = DeviceInfoHw.FolderPath + "\\tmp.png";
            GenerateGraphicsCb(ss_file);
            byte[] buf = File.ReadAllBytes(ss_file);
            return buf;
        }
        public int RemoteCmdGetTetraParameter(int p1, out string data, int d1)
        {
            data = "0";
            return (1);
        }
        /// <summary>
        /// Only p1 1..3 are accepted, with return 1; any other p1 returns 0. retval is "0" either
        /// way.
        /// </summary>
        public int RemoteCmdSetTetraParameter(int p1, string data, out string retval)
        {
            retval = "0";
            int Dimen = p1;
            if (Dimen <= 0 || Dimen > 3) return 0;
            return (1);
        }

        public int RemoteCmdSetTetraFile(int p1, string dataout)
        {
            int iRetValue = 1;
            return (iRetValue);
        }

        public int RemoteCmdGetChannel(int p1, out string data)
        {
            data = "0";
            return (0);
        }

        public int RemoteCmdSetChannel(int p1, string data, out string retval)
        {
            retval = "0";
            return (0);
        }

        public int RemoteCmdGetChannelPwr(int p1, out string data)
        {
            data = "0";
            return (0);
        }

        /// <summary>
        /// The components container is disposed only on an explicit Dispose (disposing true) and
        /// only when it exists; base.Dispose runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
