/*
 * Handles remote get/set commands for the form and keeps the channel-power grid and spectrum zoom
 * window up to date. Each remote handler uses its first argument as a selector, then reads or
 * writes form state such as frequency, bandwidth, sweep points, scale, antenna power, logging and
 * labels, and returns an int status whose meaning varies by handler. Several setters follow a
 * fixed order: search a preset table for the requested value, then refresh the matching menu, then
 * re-initialise the plot. The grid helpers move their work onto the UI thread with BeginInvoke
 * when called from another thread, and CalculateCPpowerGrid folds each new channel-power reading
 * into GlobalPowerValues, using -200 as the "no reading yet" marker. The zoom helpers rebuild the
 * per-division labels from GloabalSpan and turn the selected zoom level into StartFreqZoom and
 * StopFreqZoom.
 */
#pragma warning disable

namespace VECTOR
{
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Numerics;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Timers;
    using System.Windows.Forms;
    using VECTOR.Properties;

    public partial class GPSMapCP : Form, IRemoteCmd
    {
        /// <summary>
        /// Minimizing the window calls ResetEnUsCulture, and any other window state (normal or
        /// maximized) calls SetEnUsCulture, so restoring the window applies it again.
        /// </summary>
        void Form1_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                ResetEnUsCulture();
            }
            else
            {
                SetEnUsCulture();
            }
        }

        /// <summary>
        /// Only selector 0 is handled. A data value of 1..5 goes to MenuModeButton_1 unchanged, and
        /// 6..8 is shifted down by 5 so MenuModeButton_2 gets 1..3 (data 7 gives 2). Any other
        /// selector or data value returns 0 and leaves the menus alone.
        /// </summary>
        public int RemoteSetModeWork(int p1, int data)
        {
            int num = 0;
            int num1 = p1;
            if (num1 == 0 && (data >= 1 && data <= 5))
            {
                num = MenuModeButton_1(data);
            }
            else if (num1 == 0 && (data >= 6 && data <= 8))
            {
                num = MenuModeButton_2(data - 5);
            }
            return num;
        }

        /// <summary>
        /// Selector 0 reports 4 and every other selector reports 0, but the return value is 1 in
        /// both cases.
        /// </summary>
        public int RemoteGetModeWork(int p1, out int value)
        {
            value = 0;
            int num = p1;
            if (num == 0)
            {
                value = 4;
            }
            return 1;
        }

        public int RemoteCmdSetLoFreq(int p1, uint value)
        {
            int num = 0;
            return num;
        }

        /// <summary>
        /// Selector 0 reads the start frequency and 1 reads the stop frequency. The UI value is
        /// multiplied by freqDivisor and the cast to uint drops any fraction. Other selectors leave
        /// value at 0 and return 0.
        /// </summary>
        public int RemoteCmdGetLoFreq(int p1, out uint value)
        {
            int num = 0;
            value = 0;
            int num1 = p1;
            switch (num1)
            {
                case 0:
                    {
                        uint num2 = (uint)(StartFrequency.UiVal * freqDivisor);
                        value = num2;
                        num = 1;
                        break;
                    }
                case 1:
                    {
                        uint num3 = (uint)(StopFrequency.UiVal * freqDivisor);
                        value = num3;
                        num = 1;
                        break;
                    }
            }
            return num;
        }

        /// <summary>
        /// The reported bandwidth is the preset table entry at the current filter index, not a free
        /// value.
        /// </summary>
        public int RemoteCmdGetBw(int p1, out int value)
        {
            value = 0;
            int num = p1;
            if (num == 0)
            {
                value = FilterBwPresetStep[BwFilterIdx.UiVal];
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// SearchInBWArray picks the preset index for the requested value, and the menu and plot
        /// are then refreshed. The return value is the table entry that is now selected, so the
        /// caller sees the bandwidth actually applied rather than the one it asked for. Selectors
        /// other than 0 return 0.
        /// </summary>
        public int RemoteCmdSetBw(int p1, int value)
        {
            int num = 0;
            int num1 = p1;
            if (num1 == 0)
            {
                SearchInBWArray(value);
                LoadMenuSetupCb(1);
                InitPlot(false);
                num = FilterBwPresetStep[BwFilterIdx.UiVal];
            }
            return num;
        }

        /// <summary>
        /// Only selectors 1..4 are answered. Any other selector returns 0 and leaves the "0000"
        /// default in place.
        /// </summary>
        public int RemoteCmdGetMeasSet(int p1, out string value)
        {
            value = "0000";
            if (p1 >= 1 && p1 <= 4)
            {
                value = GetInfoMeas(p1);
                return 1;
            }
            return 0;
        }

        private string GetInfoMeas(int p1)
        {
            string str = "---";
            return str;
        }

        public int RemoteCmdSetMeasSet(int p1, string data, out string retval)
        {
            retval = "0000";
            int num = 0;
            return num;
        }

        public int RemoteCmdGetMK(int p1, int p2, out string data1, out string data2, int ndigit)
        {
            int num = 0;
            data1 = "00";
            data2 = "00";
            return num;
        }

        public int RemoteCmdSetMK(int p1, int p2, uint freq, out string dataOut, int ndigit)
        {
            int num = 0;
            dataOut = "";
            return num;
        }

        public int RemoteCmdGetMKenable(int p1, out string data)
        {
            int num = 0;
            data = "";
            return num;
        }

        public int RemoteCmdSetMKenable(int p1, char p2, char p3)
        {
            int num = 0;
            return num;
        }

        public int RemoteCmdGetMKlayout(int p1, out string data)
        {
            int num = 1;
            data = "";
            return num;
        }

        public int RemoteCmdSetMKlayout(int p1, char p2)
        {
            int num = 0;
            return num;
        }

        public int RemoteCmdSetMKmove(int p1, char p2, char p3)
        {
            int num = 0;
            return num;
        }

        public int RemoteCmdGetPw(int p1, out string value)
        {
            value = "000";
            return 0;
        }

        public int RemoteCmdSetPw(int p1, int data, out string value)
        {
            int num = 0;
            value = "000";
            return num;
        }

        /// <summary>
        /// Only selector 1 is accepted. Convert.ChangeType with the enum's own TypeCode boxes its
        /// underlying integral value, and the unboxing cast expects that type to be int. The "D"
        /// format pads with zeros to d1 digits, so enum value 3 with d1 = 2 gives "03".
        /// </summary>
        public int RemoteCmdGetMeasFormat(int p1, out string data, int d1)
        {
            data = "00";
            TraceFormat traceFormat = TraceFormat.Unassigned;
            if (p1 <= 0 || p1 > 1)
            {
                return 0;
            }
            traceFormat = TraceFormatVector;
            var bytes = Convert.ChangeType(traceFormat, traceFormat.GetTypeCode());
            int num = (int)bytes;
            string format = "D" + d1.ToString();
            data = num.ToString(format);
            return 1;
        }

        public int RemoteCmdSetMeasFormat(int p1, int data)
        {
            int num = 0;
            return num;
        }

        /// <summary>
        /// Selector 0 returns the current sweep point count. Other selectors return 0.
        /// </summary>
        public int RemoteCmdGetGP(int p1, out int data)
        {
            data = 0;
            int num = p1;
            if (num == 0)
            {
                data = SweepPointN.UiVal;
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// p1 is not checked, so any selector applies the point count. dataOut is read right after
        /// the search, so it holds the count that was chosen, before the menu refresh and the full
        /// plot re-init.
        /// </summary>
        public int RemoteCmdSetGP(int p1, int data, out int dataOut)
        {
            dataOut = 0;
            SearchInPointNumberArray(data);
            dataOut = SweepPointN.UiVal;
            LoadMenuSetupCb(2);
            InitPlot(true);
            return 1;
        }

        public int RemoteCmdGetCAL(int p1, out int data)
        {
            int num = 0;
            data = 0;
            return num;
        }

        public int RemoteCmdSetCAL(int p1, int data, out int dataOut)
        {
            dataOut = 0;
            return 0;
        }

        /// <summary>
        /// Only selector 1 builds a reply. Unlike most getters, this one returns 1 when it rejects
        /// the selector and 0 on success. The string joins the reference level (format "##0.0"),
        /// the helper-formatted level suffix, a comma, the reference position followed by "p,", the
        /// trace format id for the current per-division index, and the scale string.
        /// </summary>
        public int RemoteCmdGetScaleTrace(int p1, out string data)
        {
            int num = 1;
            data = "00000000000000000000000000000000";
            if (p1 <= 0 || p1 > 1)
            {
                return num;
            }
            int index = PointPerDivIdx[GetTraceMeasId(TraceFormatVector)].UiVal;
            string str = RefLevel[GetTraceMeasId(TraceFormatVector)].UiVal.ToString("##0.0") + FormatRefLevel2() + "," + FormatRefPos() + "p," + LoadTraceFormatId(index) + FormatScaleString2();
            // The reply is left-padded with '0' to 32 characters. A longer string is sent as it
            // is, without being cut.
            if (str.Length < 32)
            {
                data = str.PadLeft(32, '0');
            }
            else
            {
                data = str;
            }
            return num = 0;
        }

        /// <summary>
        /// Selectors 0 and 1 are accepted. p2 chooses the value to write: 0 is the reference level,
        /// 1 is the reference position, and 2 is the points-per-division step. A handled p2 returns
        /// 0 with dataout set to the value after validation, and an unknown p2 returns 1.
        /// </summary>
        public int RemoteCmdSetScaleTrace(int p1, int p2, double p3, out double dataout)
        {
            int result = 1;
            dataout = 0;
            if (p1 < 0 || p1 > 1)
            {
                return result;
            }
            int newFormatTraceId = GetTraceMeasId(TraceFormatVector);
            int index;
            switch (p2)
            {
                case 0:
                    RefLevel[newFormatTraceId].UiVal = p3;
                    // Rounds to one decimal with midpoint away from zero, so -2.25 becomes -2.3.
                    // CheckRefLevel then validates the rounded value before it is echoed back.
                    RefLevel[newFormatTraceId].UiVal = System.Math.Round(RefLevel[newFormatTraceId].UiVal, 1, MidpointRounding.AwayFromZero);
                    CheckRefLevel();
                    LoadMenuScaleCb(1);
                    InitPlot(false);
                    dataout = RefLevel[newFormatTraceId].UiVal;
                    result = 0;
                    break;
                case 1:
                    RefPosition[newFormatTraceId].UiVal = p3;
                    CheckRefPosition();
                    LoadMenuScaleCb(2);
                    InitPlot(false);
                    dataout = RefPosition[newFormatTraceId].UiVal;
                    result = 0;
                    break;
                case 2:
                    // The menu and plot are refreshed only when the search reports success.
                    // dataout is still filled from the current index either way, so an unmatched
                    // request echoes the step that stays in effect.
                    if (SearchInPointPerDivArray(newFormatTraceId, p3))
                    {
                        LoadMenuScaleCb(3);
                        InitPlot(false);
                    }
                    index = PointPerDivIdx[GetTraceMeasId(TraceFormatVector)].UiVal;
                    TraceFormat traceFormat = TraceFormatVector;
                    // LogMag traces read their step from the LogMag table, and every other format
                    // reads from the Unassigned table.
                    if (traceFormat == TraceFormat.LogMag)
                    {
                        dataout = PointPerDiv_LogMag[index];
                    }
                    else
                    {
                        dataout = PointPerDiv_Unassigned[index];
                    }
                    result = 0;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Selector 0 returns a fixed version string, 1 the serial number, 2 the option bytes, 3
        /// the product name and 4 the company. Text fields are left-padded with '0' to 16
        /// characters. The method always returns 1, including for unknown selectors, which leave
        /// dataout empty.
        /// </summary>
        public int RemoteCmdGetSerialNum(int p1, out string dataout)
        {
            dataout = "";
            switch (p1)
            {
                case 0:
                    string str = "2.0.50";
                    string str1 = str;
                    if (str.Length < 16)
                    {
                        dataout = str1.PadLeft(16, '0');
                    }
                    else
                    {
                        dataout = str1;
                    }
                    break;
                case 1:
                    string serialNumber = DeviceInfoHw.SerialNumber;
                    if (serialNumber.Length < 16)
                    {
                        dataout = serialNumber.PadLeft(16, '0');
                    }
                    else
                    {
                        dataout = serialNumber;
                    }
                    break;
                case 2:
                    // Each option value becomes two upper-case hex digits, so options 10 and 255
                    // give "0AFF".
                    dataout = DeviceInfoHw.option1.ToString("X02") + DeviceInfoHw.option2.ToString("X02");
                    break;
                case 3:
                    string nameProduct = DeviceInfoHw.NameProduct;
                    if (nameProduct.Length < 16)
                    {
                        dataout = nameProduct.PadLeft(16, '0');
                    }
                    else
                    {
                        dataout = nameProduct;
                    }
                    break;
                case 4:
                    string company = DeviceInfoHw.Company;
                    if (company.Length < 16)
                    {
                        dataout = company.PadLeft(16, '0');
                    }
                    else
                    {
                        dataout = company;
                    }
                    break;
            }
            return 1;
        }

        /// <summary>
        /// Parses two hex characters at every even index, so "0AFF" gives {0x0A, 0xFF}. For an
        /// odd-length string, the last Substring call runs past the end and throws.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                .Where(x => x % 2 == 0)
                .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                .ToArray();
        }

        /// <summary>
        /// Swaps the two bytes of a 16-bit value, so 0x1234 becomes 0x3412.
        /// </summary>
        private static short ReverseBytes(short val)
        {
            byte[] bytes = BitConverter.GetBytes(val);
            Array.Reverse(bytes);
            return BitConverter.ToInt16(bytes, 0);
        }

        /// <summary>
        /// Reverses all four bytes, so 0x11223344 becomes 0x44332211.
        /// </summary>
        private static uint ReverseBytes32(uint val)
        {
            byte[] bytes = BitConverter.GetBytes(val);
            Array.Reverse(bytes);
            return BitConverter.ToUInt32(bytes, 0);
        }

        /// <summary>
        /// Cuts the grid back to a single row and clears the selection. Called from another thread,
        /// the work is queued with BeginInvoke and runs after this method returns. SystemException
        /// is swallowed on the direct path.
        /// </summary>
        private void ClearSelectGrid()
        {
            MethodInvoker method = null;
            try
            {
                if (gridCPmap.InvokeRequired)
                {
                    DataGridView local2 = gridCPmap;
                    if (method == null)
                    {
                        method = () => {
                            gridCPmap.RowCount = 1;
                            gridCPmap.ClearSelection();
                            gridCPmap.Refresh();
                            return;
                        };
                    }
                    local2.BeginInvoke(method);
                }
                else
                {
                    gridCPmap.RowCount = 1;
                    gridCPmap.ClearSelection();
                    gridCPmap.Refresh();
                }
            }
            catch (SystemException)
            {
            }
        }

        /// <summary>
        /// Appends one row per channel after the rows already in the grid. The first column is
        /// headed "CH" when the bandwidth preset equals DIST_25KHz and "ID" otherwise.
        /// </summary>
        private void AddGridSmall(float[] powerCh)
        {
            try
            {
                int selectBw = FilterBwPresetStep[BwFilterIdx.UiVal];
                if (selectBw == DIST_25KHz)
                {
                    gridCPmap.Columns[0].HeaderText = "CH";
                }
                else
                {
                    gridCPmap.Columns[0].HeaderText = "ID";
                }
                // The first channel sits Length/2 steps below the centre, and that halving uses
                // integer division. With 5 channels the start is 2 steps below centre, so row 2
                // lands on the centre frequency.
                double local1 = CenterFreqManual.UiVal - (powerCh.Length / 2 * selectBw * MinimumSpan);
                for (int i = 0; i < powerCh.Length; i++)
                {
                    double freqPoint = local1 + (i * selectBw * MinimumSpan);
                    int localizedNumerOfCarrier;
                    // At the DIST_25KHz spacing the number comes from CalculateChannel for that
                    // frequency. Any other spacing uses the 1-based row position.
                    if (FilterBwPresetStep[BwFilterIdx.UiVal] == DIST_25KHz)
                    {
                        localizedNumerOfCarrier = CalculateChannel(freqPoint);
                    }
                    else
                    {
                        localizedNumerOfCarrier = i + 1;
                    }
                    gridCPmap.Rows.Add(new object[] {
                            localizedNumerOfCarrier.ToString(),
                            freqPoint.ToString("0.0000"),
                            powerCh[i].ToString("0.0")
                        });
                }
                gridCPmap.Refresh();
            }
            catch (SystemException)
            {
            }
        }

        /// <summary>
        /// Rewrites the existing rows in place with the same frequency layout as AddGridSmall, but
        /// leaves the header alone. The grid must already hold at least powerCh.Length rows;
        /// otherwise the index error is caught and the rest of the rows are not written.
        /// </summary>
        private void UpdateGridSmall(float[] powerCh)
        {
            try
            {
                int selectBw = FilterBwPresetStep[BwFilterIdx.UiVal];
                double local1 = CenterFreqManual.UiVal - (powerCh.Length / 2 * selectBw * MinimumSpan);
                for (int i = 0; i < powerCh.Length; i++)
                {
                    double freqPoint = local1 + (i * selectBw * MinimumSpan);
                    int localizedNumerOfCarrier;
                    if (FilterBwPresetStep[BwFilterIdx.UiVal] == DIST_25KHz)
                    {
                        localizedNumerOfCarrier = CalculateChannel(freqPoint);
                    }
                    else
                    {
                        localizedNumerOfCarrier = i + 1;
                    }
                    gridCPmap.Rows[i].Cells[(int)DataGridViewColumns.NroCanal].Value = localizedNumerOfCarrier.ToString();
                    gridCPmap.Rows[i].Cells[(int)DataGridViewColumns.Frequency].Value = freqPoint.ToString("0.0000");
                    gridCPmap.Rows[i].Cells[(int)DataGridViewColumns.Potencia].Value = powerCh[i].ToString("0.0");

                    // Each edited cell is invalidated so that only those cells repaint, without a
                    // full Refresh.
                    gridCPmap.InvalidateCell(gridCPmap.Rows[i].Cells[(int)DataGridViewColumns.NroCanal]);
                    gridCPmap.InvalidateCell(gridCPmap.Rows[i].Cells[(int)DataGridViewColumns.Frequency]);
                    gridCPmap.InvalidateCell(gridCPmap.Rows[i].Cells[(int)DataGridViewColumns.Potencia]);
                }
            }
            catch (SystemException)
            {
            }
        }

        /// <summary>
        /// Sends AddGridSmall to the UI thread asynchronously when needed. The lambda captures the
        /// caller's array, so changes made to that array before the queued call runs will show in
        /// the grid.
        /// </summary>
        private void AddgridDelegate(float[] powerCh)
        {
            MethodInvoker method = null;
            if (gridCPmap.InvokeRequired)
            {
                DataGridView local2 = gridCPmap;
                if (method == null)
                {
                    method = () => {
                        AddGridSmall(powerCh);
                        return;
                    };
                }
                local2.BeginInvoke(method);
            }
            else
            {
                AddGridSmall(powerCh);
            }
        }

        /// <summary>
        /// Does the same marshalling as AddgridDelegate, but calls the in-place UpdateGridSmall.
        /// </summary>
        private void UpdategridDelegate(float[] powerCh)
        {
            MethodInvoker method = null;
            if (gridCPmap.InvokeRequired)
            {
                DataGridView local2 = gridCPmap;
                if (method == null)
                {
                    method = () => {
                        UpdateGridSmall(powerCh);
                        return;
                    };
                }
                local2.BeginInvoke(method);
            }
            else
            {
                UpdateGridSmall(powerCh);
            }
        }

        /// <summary>
        /// Selects only row idx. When selected is true, the grid also scrolls so that row is the
        /// first one shown, then refreshes.
        /// </summary>
        private void SelectGrid(int idx, bool selected)
        {
            MethodInvoker method = null;
            try
            {
                if (gridCPmap.InvokeRequired)
                {
                    DataGridView local2 = gridCPmap;
                    if (method == null)
                    {
                        method = () => {
                            gridCPmap.ClearSelection();
                            gridCPmap.Rows[idx].Selected = true;
                            if (selected)
                            {
                                gridCPmap.FirstDisplayedScrollingRowIndex = idx;
                                gridCPmap.Refresh();
                            }
                            return;
                        };
                    }
                    local2.BeginInvoke(method);
                }
                else
                {
                    gridCPmap.ClearSelection();
                    gridCPmap.Rows[idx].Selected = true;
                    if (selected)
                    {
                        gridCPmap.FirstDisplayedScrollingRowIndex = idx;
                        gridCPmap.Refresh();
                    }
                }
            }
            catch (SystemException)
            {
            }
        }

        /// <summary>
        /// Resets every entry to the -200 marker, which the averaging modes treat as "no reading
        /// yet".
        /// </summary>
        private void InitGlobalPower()
        {
            for (int i = 0; i < GlobalPowerValues.Length; i++)
            {
                GlobalPowerValues[i] = -200.0f;
            }
        }

        /// <summary>
        /// Merges one set of channel powers into GlobalPowerValues. A null array stops the method
        /// at once. A shorter array is reallocated together with the plotter's array and reset to
        /// -200. A longer array is kept, and only its first powerCh.Length entries are updated.
        /// </summary>
        private void CalculateCPpowerGrid(float[] powerCh)
        {
            try
            {
                int length = powerCh.Length;
                if (GlobalPowerValues == null)
                {
                    return;
                }
                if (GlobalPowerValues.Length < length)
                {
                    // The plotter's array is resized too, so both arrays keep the same size.
                    plotter_scan.PowerValues = new float[length];

                    GlobalPowerValues = new float[length];
                    InitGlobalPower();
                }
                for (int i = 0; i < length; i++)
                {
                    switch (CP_ModeType)
                    {
                        // Peak hold keeps the larger value. Starting from -200, any real reading
                        // above that replaces it.
                        case CP_Mode.MAX:
                            {
                                if (!(powerCh[i] > GlobalPowerValues[i]))
                                {
                                    break;
                                }
                                GlobalPowerValues[i] = powerCh[i];
                                break;
                            }
                        case CP_Mode.AVG8:
                            {
                                // The first reading after a reset is copied as it is, so the
                                // average does not start from -200.
                                if (GlobalPowerValues[i] == -200.0)
                                {
                                    GlobalPowerValues[i] = powerCh[i];
                                    break;
                                }
                                // Weighted running average with weight 7/8 for the old value: old
                                // -80 and new -72 give (-560 - 72) / 8 = -79.
                                GlobalPowerValues[i] = ((GlobalPowerValues[i] * 7f) + powerCh[i]) / 8f;
                                break;
                            }
                        case CP_Mode.AVG2:
                            {
                                if (GlobalPowerValues[i] == -200.0)
                                {
                                    GlobalPowerValues[i] = powerCh[i];
                                    break;
                                }
                                // Takes the mean of old and new values: -80 and -72 give -76.
                                GlobalPowerValues[i] = (GlobalPowerValues[i] + powerCh[i]) / 2f;
                                break;
                            }
                        case CP_Mode.AVG16:
                            {
                                if (GlobalPowerValues[i] == -200.0)
                                {
                                    GlobalPowerValues[i] = powerCh[i];
                                    break;
                                }
                                // Weight 15/16 for the old value: old -80 and new -72 give (-1200
                                // - 72) / 16 = -79.5.
                                GlobalPowerValues[i] = ((GlobalPowerValues[i] * 15f) + powerCh[i]) / 16f;
                                break;
                            }
                    }
                }
            }
            catch (SystemException)
            {
            }
        }

        public int RemoteCmdGetGraphic(int p1, out string dataout)
        {
            dataout = "0000";
            return 0;
        }

        /// <summary>
        /// Selector 0 loads the named preset. Selector 1 saves to that name under DefaultPresetDir,
        /// but only when the resolved path stays inside that directory. Success returns 0, and a
        /// rejected path or unknown selector returns 1.
        /// </summary>
        public int RemoteCmdSetPreset(int p1, string dataout)
        {
            int result = 1;
            string fileName;
            switch (p1)
            {
                case 0:
                    LoadPresetFile(dataout, true);
                    result = 0;
                    break;
                case 1:
                    // If dataout is a rooted path, Path.Combine returns it unchanged, so the
                    // containment check below decides whether it is used.
                    fileName = Path.Combine(DefaultPresetDir, dataout);
                    if (!IsPathInsideDir(DefaultPresetDir, fileName))
                    {
                        break;
                    }
                    SwSettingsSave(fileName);
                    result = 0;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Resolves both paths to absolute form and compares them as a case-insensitive prefix. An
        /// empty baseDir means the current directory. The root gets exactly one trailing separator,
        /// so "presets" does not match "presets2\a.cfg", and the directory path itself, which has
        /// no trailing separator, does not count as inside.
        /// </summary>
        private static bool IsPathInsideDir(string baseDir, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public int RemoteCmdGetVelocityFactor(int p1, out string dataout)
        {
            int result = 0;
            dataout = "0";
            return result;
        }

        public double RemoteCmdSetVelocityFactor(int p1, string dataout)
        {
            double result = 0;
            return result;
        }

        public int RemoteCmdGetVelocityFactorList(int p1, out string dataout)
        {
            int result = 0;
            dataout = "0";
            return result;
        }

        public int RemoteCmdSetVelocityFactorList(int p1, string dataout)
        {
            int num = 0;
            return num;
        }

        public int RemoteCmdGetRange(int p1, out string dataout)
        {
            int num = 0;
            dataout = "0";
            return num;
        }

        public double RemoteCmdSetRange(int p1, string dataout)
        {
            double dataout2 = 0;
            return dataout2;
        }

        /// <summary>
        /// Selector 0 maps the antenna supply setting OFF, V3 and V5 to 0, 3 and 5. Selector 1
        /// reports the logging status, 0 for IDLE and 1 for RUN. Any other state or selector
        /// returns 0 with p2 set to 0.
        /// </summary>
        public int RemoteCmdGetPowerAntenna(int p1, out int p2)
        {
            int num = 0;
            p2 = 0;
            if (p1 == 0)
            {
                switch (PinAntennaSet)
                {
                    case PIN_FTDI.OFF:
                        p2 = 0;
                        num = 1;
                        break;

                    case PIN_FTDI.V3:
                        p2 = 3;
                        num = 1;
                        break;

                    case PIN_FTDI.V5:
                        p2 = 5;
                        num = 1;
                        break;
                }
            }
            else if (p1 == 1)
            {
                if (LogProcessStatus == GPSMapCP.GPSProcessStatus.IDLE)
                {
                    p2 = 0;
                    num = 1;
                }
                else if (LogProcessStatus == GPSMapCP.GPSProcessStatus.RUN)
                {
                    p2 = 1;
                    num = 1;
                }
            }
            return num;
        }

        /// <summary>
        /// For selector 0, p2 is a voltage of 0, 3 or 5, stored as PinIdx 0, 1 or 2, with the power
        /// label and menu updated to match. Other voltages return 0 and change nothing.
        /// </summary>
        public int RemoteCmdSetPowerAntenna(int p1, int p2)
        {
            int num = 0;
            if (p1 == 0)
            {
                switch (p2)
                {
                    case 0:
                        PinIdx.UiVal = 0;
                        SetPowerLblCb("OFF");
                        LoadMenuLogGPSCb(3);
                        num = 1;
                        break;

                    case 3:
                        PinIdx.UiVal = 1;
                        SetPowerLblCb("3V");
                        LoadMenuLogGPSCb(3);
                        num = 1;
                        break;

                    case 5:
                        PinIdx.UiVal = 2;
                        SetPowerLblCb("5V");
                        LoadMenuLogGPSCb(3);
                        num = 1;
                        break;
                }
            }
            else if (p1 == 1)
            {
                // For selector 1, p2 = 0 stops a running log and returns 1, or returns 2 if the
                // log is already idle. p2 = 1 returns whatever StartLog reports.
                switch (p2)
                {
                    case 0:
                        if (LogProcessStatus != GPSMapCP.GPSProcessStatus.IDLE)
                        {
                            StopLog1();
                            num = 1;
                        }
                        else
                        {
                            num = 2;
                        }
                        break;

                    case 1:
                        num = StartLog();
                        break;
                }
            }
            return num;
        }

        /// <summary>
        /// Selector 0 returns the antenna model, 1 the operator and 2 the company, each left-padded
        /// with '0' to 32 characters. Unknown selectors return 0 with "0".
        /// </summary>
        public int RemoteCmdGetSettingAntenna(int p1, out string dataout)
        {
            int num = 0;
            dataout = "0";
            switch (p1)
            {
                case 0:
                    if (AntennaModel.Length < 32)
                    {
                        dataout = AntennaModel.PadLeft(32, '0');
                    }
                    else
                    {
                        dataout = AntennaModel;
                    }
                    num = 1;
                    break;
                case 1:
                    if (Operator.Length < 32)
                    {
                        dataout = Operator.PadLeft(32, '0');
                    }
                    else
                    {
                        dataout = Operator;
                    }
                    num = 1;
                    break;
                case 2:
                    if (Company.Length < 32)
                    {
                        dataout = Company.PadLeft(32, '0');
                    }
                    else
                    {
                        dataout = Company;
                    }
                    num = 1;
                    break;
            }

            return num;
        }


        /// <summary>
        /// Strips the leading '0' padding that the getter adds, so "000ABC" becomes "ABC". Any real
        /// leading zeros in the value are stripped too, so "0007" becomes "7". An empty or all-zero
        /// string becomes "".
        /// </summary>
        public int RemoteCmdSetSettingAntenna(int p1, string dataout)
        {
            int num = 0;
            int num1 = 0;
            int length = dataout.Length;
            num1 = 0;
            while (num1 < dataout.Length)
            {
                if (dataout[num1] != '0')
                {
                    dataout = dataout.Substring(num1, dataout.Length - num1);
                    break;
                }
                num1++;
            }
            // The loop breaks at the first non-'0' character, so the counter reaches the original
            // length only when every character was '0'.
            if (num1 == length)
            {
                dataout = "";
            }
            switch (p1)
            {
                case 0:
                    SetAntennaLblCb(dataout);
                    num = 1;
                    break;
                case 1:
                    SetOperatorLblCb(dataout);
                    num = 1;
                    break;
                case 2:
                    SetCompanyLblCb(dataout);
                    num = 1;
                    break;
            }
            return num;
        }

        /// <summary>
        /// Called off the UI thread, it re-invokes itself synchronously through Invoke with the
        /// same text and swallows any exception. On the UI thread it stores the model, shows it in
        /// the label, and moves focus to txtParamEdit.
        /// </summary>
        private void SetAntennaLblCb(string lbl)
        {
            if (lblOperator.InvokeRequired)
            {
                SetParamValueDelegate method = new SetParamValueDelegate(SetAntennaLblCb);
                try
                {
                    Invoke(method, new object[]
                    {
                        lbl
                    });
                }
                catch (Exception)
                {
                }
            }
            else
            {
                AntennaModel = lbl;
                lblAntModel.Text = lbl;
                ActiveControl = txtParamEdit;
            }
        }

        /// <summary>
        /// Uses the same marshalling pattern as SetAntennaLblCb, but updates the operator field and
        /// its label.
        /// </summary>
        private void SetOperatorLblCb(string lbl)
        {
            if (lblOperator.InvokeRequired)
            {
                SetParamValueDelegate method = new SetParamValueDelegate(SetOperatorLblCb);
                try
                {
                    Invoke(method, new object[]
                    {
                        lbl
                    });
                }
                catch (Exception)
                {
                }
            }
            else
            {
                Operator = lbl;
                lblOperator.Text = lbl;
                ActiveControl = txtParamEdit;
            }
        }

        /// <summary>
        /// Unlike the other two label setters, this one updates only the Company field; no label
        /// text is written.
        /// </summary>
        private void SetCompanyLblCb(string lbl)
        {
            if (lblAntModel.InvokeRequired)
            {
                SetParamValueDelegate method = new SetParamValueDelegate(SetCompanyLblCb);
                try
                {
                    Invoke(method, new object[]
                    {
                        lbl
                    });
                }
                catch (Exception)
                {
                }
            }
            else
            {
                Company = lbl;
                ActiveControl = txtParamEdit;
            }
        }

        /// <summary>
        /// Only selector 1 returns data: the log interval from LogTimeSecs at the current index, as
        /// four digits, so 30 becomes "0030". Every other selector returns 0 with "0000".
        /// </summary>
        public int RemoteCmdGetTimerAntenna(int p1, out string dataout)
        {
            int num = 0;
            int value = 0;
            dataout = "0000";
            if (p1 == 0)
            {
                return num;
            }
            else
            {
                if (p1 != 1)
                {
                    return num;
                }
                value = LogTimeSecs[LogTimeIdx.UiVal];
                dataout = value.ToString("D4");
                num = 1;
                return num;
            }
        }

        /// <summary>
        /// Only selector 1 is handled. Text that is not an integer returns 0 and changes nothing.
        /// Otherwise SearchInLogTimeArray picks the table index, and the table value now in effect
        /// is returned.
        /// </summary>
        public int RemoteCmdSetTimerAntenna(int p1, string dataout)
        {
            int result = 0;
            int s;
            if (p1 != 1)
            {
                return result;
            }
            if (int.TryParse(dataout, out s))
            {
                SearchInLogTimeArray(s);
                LoadMenuLogGPSCb(3);
                result = LogTimeSecs[LogTimeIdx.UiVal];
            }
            return result;
        }

        /// <summary>
        /// The "D" format pads the zero result to the requested digit count, so digit = 4 gives
        /// "0000".
        /// </summary>
        public int RemoteCmdGetTimeAxesPM(int p1, out string dataout, int digit)
        {
            int result = 0;
            string format = "D" + digit.ToString();
            dataout = result.ToString(format);
            return result;
        }

        public int RemoteCmdSetTimeAxesPM(int p1, string dataout)
        {
            int result = 0;
            return result;
        }

        public int RemoteCmdGetTriggerPM(int p1, out string dataout, int digit)
        {
            int result = 0;
            string format = "D" + digit.ToString();
            dataout = result.ToString(format);
            return result;
        }

        public int RemoteCmdSetTriggerPM(int p1, string dataout, out string dataout2, int digit)
        {
            int result = 0;
            string format = "D" + digit.ToString();
            dataout2 = result.ToString(format);
            return result;
        }

        /// <summary>
        /// Works like RemoteCmdGetMeasFormat, but reports the trace display mode: only selector 1
        /// is accepted, and the enum's int value is zero-padded to d1 digits.
        /// </summary>
        public int RemoteCmdGetDisplayMode(int p1, out string data, int d1)
        {
            data = "0";
            TraceDisplayMode traceDisplayMode = TraceDisplayMode.Data;
            if (p1 <= 0 || p1 > 1)
            {
                return 0;
            }
            traceDisplayMode = TraceDisplayModeVector;
            var bytes = Convert.ChangeType(traceDisplayMode, traceDisplayMode.GetTypeCode());
            int num = (int)bytes;
            string format = "D" + d1.ToString();
            data = num.ToString(format);
            return 1;
        }

        public int RemoteCmdSetDisplayMode(int p1, int data)
        {
            int num = 0;
            return num;
        }

        /// <summary>
        /// p1 is not used. GenerateGraphicsCb writes tmp.png into the device folder, and the whole
        /// file is then read back, so each call overwrites the previous image. File.ReadAllBytes
        /// throws if the file was not written.
        /// </summary>
        public byte[] RemoteCmdGetScreenShot(int p1)
        {
            string fileName = DeviceInfoHw.FolderPath + "\\tmp.png";
            GenerateGraphicsCb(fileName);
            byte[] buffer = File.ReadAllBytes(fileName);
            return buffer;
        }

        public int RemoteCmdGetTetraParameter(int p1, out string data, int d1)
        {
            data = "0";
            return 1;
        }

        /// <summary>
        /// Selectors outside 0..9 return 0 at once, as do 0 and 5, which have no case. A handled
        /// selector with valid text returns 1 and echoes data in retval. Text that does not parse,
        /// or a value out of range, returns 0 with retval "0".
        /// </summary>
        public int RemoteCmdSetTetraParameter(int p1, string data, out string retval)
        {
            int numa = 0;
            retval = "0";
            if (p1 < 0 || p1 > 9)
            {
                return 0;
            }
            int num;
            double num2;
            switch (p1)
            {
                case 1:
                    // Zero turns max hold off. Any other integer turns it on and sets the reset
                    // flag so that the held trace starts over.
                    if (int.TryParse(data, out num))
                    {
                        if (num == 0)
                        {
                            EnMaxHold = false;
                        }
                        else
                        {
                            EnMaxHold = true;
                            ResetMaxHoldFlag_Demod = true;
                        }
                        InitPlotCb(false);
                        retval = data;
                        numa = 1;
                    }
                    break;
                case 2:
                    if (int.TryParse(data, out num))
                    {
                        if (num == 0)
                        {
                            EnMinHold = false;
                        }
                        else
                        {
                            EnMinHold = true;
                            ResetMinHoldFlag_Demod = true;
                        }
                        InitPlotCb(false);
                        retval = data;
                        numa = 1;
                    }
                    break;
                case 3:
                    // double.TryParse uses the current culture, so the decimal separator must
                    // match the culture in effect. Setting a gain also enables the antenna factor.
                    if (double.TryParse(data, out num2))
                    {
                        AntennaGain.UiVal = num2;
                        EnableAntennaFact = true;
                        LoadMenuTraceCb(0);
                        retval = data;
                        numa = 1;
                    }
                    break;
                case 4:
                    retval = data;
                    numa = 1;
                    break;

                case 6:
                    int idx;
                    if (int.TryParse(data, out num))
                    {
                        // Looks for an exact match in CP_TimeList. Without a match the loop ends
                        // with idx equal to the list length, so CP_Time is left unchanged and 0 is
                        // returned.
                        for (idx = 0; idx < CP_TimeList.Length; idx++)
                        {
                            if (num == CP_TimeList[idx])
                            {
                                CP_Time.UiVal = idx;
                                break;
                            }
                        }
                        if (idx < CP_TimeList.Length)
                        {
                            LoadCP_Menu1Cb(0);
                            retval = data;
                            numa = 1;
                        }
                    }
                    break;

                case 7:
                    // Accepts 0..3 and casts it straight to CP_Mode, which selects the averaging
                    // branch used in CalculateCPpowerGrid.
                    if (int.TryParse(data, out num) && num >= 0 && num <= 3)
                    {
                        CP_ModeType = (CP_Mode)num;
                        LoadCP_Menu1Cb(0);
                        retval = data;
                        numa = 1;
                    }
                    break;

                case 8:
                    // The parsed value must not exceed 3. Changing the table mode resizes the
                    // panorama plot, fully re-initialises it and asks for the channel points to be
                    // recalculated.
                    if (int.TryParse(data, out num) && num <= 3)
                    {
                        EnableTableCP = (CP_Table)num;
                        ResizePlotterPanoramaCb();
                        InitPlotCb(true);
                        RecalculatePointCP = true;
                        SetLabelButtonH1Cb();
                        retval = data;
                        numa = 1;
                    }
                    break;

                case 9:
                    // The averaging depth must be between 1 and 32.
                    if (int.TryParse(data, out num) && num >= 1 && num <= 32)
                    {
                        PlotAvgDepth.UiVal = num;
                        LoadMenuTraceCb(5);
                        SetLabelFreqPlotCb();
                        InitPlotCb(false);
                        retval = data;
                        numa = 1;
                    }
                    break;
            }
            return numa;
        }

        public int RemoteCmdSetTetraFile(int p1, string dataout)
        {
            int result = 1;
            switch (p1)
            {
                case 0:
                    break;
                case 1:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Selector 0 returns 33 characters: the span, the centre frequency times freqDivisor
        /// (truncated) and the bandwidth preset times 1000, each zero-padded to 11 digits, so a
        /// span of 5 gives "00000000005". Other selectors return 0.
        /// </summary>
        public int RemoteCmdGetChannel(int p1, out string data)
        {
            int num = 0;
            data = "0";
            int num2, num3;
            switch (p1)
            {
                case 0:
                    num2 = (int)(CenterFreqManual.UiVal * freqDivisor);
                    num3 = (int)(FilterBwPresetStep[BwFilterIdx.UiVal] * 1000.0);
                    data = GloabalSpan.UiVal.ToString("D11") + num2.ToString("D11") + num3.ToString("D11");
                    num = 1;
                    break;
                case 1:
                    break;
                default:
                    num = 0;
                    break;
            }

            return num;
        }

        /// <summary>
        /// Selector 0 reads three fixed 11-character integer fields at offsets 0, 11 and 22 for
        /// span, centre and bandwidth. Text shorter than 33 characters or with non-digits makes
        /// Substring or Convert throw, and nothing here catches it. The centre field is scaled by
        /// MinimumSpan.
        /// </summary>
        public int RemoteCmdSetChannel(int p1, string data, out string retval)
        {
            int result = 0;
            retval = "0";
            int num, num2, num3;
            switch (p1)
            {
                case 0:
                    num = Convert.ToInt32(data.Substring(0, 11));
                    GloabalSpan.UiVal = num;
                    num2 = Convert.ToInt32(data.Substring(11, 11));
                    CenterFreqManual.UiVal = num2 * MinimumSpan;
                    num3 = Convert.ToInt32(data.Substring(2 * 11, 11));
                    SearchInBWArray(num3);
                    // The order matters. The centre is validated first, then start and stop are
                    // derived from it before the span check. RecalcZoomStartStop runs after that
                    // because it reads the new StartFrequency and GloabalSpan.
                    CheckCenterManualFrequency();
                    CheckStartStop_daCenter();
                    ConvertCh_to_Freq(0);
                    CheckSpanDLL();
                    RecalcZoomStartStop();
                    LoadMenuFreqModeCb(0);
                    InitPlotCb(false);
                    retval = data;
                    result = 1;
                    break;
                case 1:
                    break;
            }

            return result;
        }

        /// <summary>
        /// The reply starts with RowCount - 1 as four digits (11 rows gives "0010"), followed by
        /// each row's power text left-padded with '0' to 6 characters, so "-85.3" becomes "0-85.3".
        /// Rows with an empty first cell are skipped.
        /// </summary>
        public int RemoteCmdGetChannelPwr(int p1, out string data)
        {
            int num = 0;
            data = "0";
            try
            {
                int num1 = gridCPmap.RowCount - 1;
                data = num1.ToString("D4");
                switch (p1)
                {
                    case 0:
                        foreach (DataGridViewRow dataGridViewRow in (IEnumerable)gridCPmap.Rows)
                        {
                            if (dataGridViewRow.Cells[0].Value != null)
                            {
                                string str = dataGridViewRow.Cells[2].Value.ToString();
                                string str1;
                                if (str.Length < 6)
                                {
                                    str1 = str.PadLeft(6, '0');
                                }
                                else
                                {
                                    str1 = str;
                                }
                                data = data + str1;
                            }
                        }
                        num = 1;
                        break;
                }
            }
            catch (SystemException)
            {
            }
            return num;
        }

        private void zoomPointMinus_Click(object sender, EventArgs e)
        {
        }

        private void zoomPointPlus_Click(object sender, EventArgs e)
        {
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            StartOSK1(false);
        }

        /// <summary>
        /// Rebuilds the division labels from the current span, steps the zoom level by one in Dir,
        /// and then re-initialises the scan plotter from the start frequency before calling
        /// InitData on it.
        /// </summary>
        private void zoomSpectrumScan(IncrDirection Dir)
        {
            ChangePlotParamsZoom();
            SpectrumPoint.Incr(Dir, 1.0);
            ReInitPlotterScan(ScanPointN.UiVal, StartFrequency.UiVal);
            plotter_scan.InitData();
        }

        /// <summary>
        /// For n labels, entry i divides the span by 2^(n-1-i), so the last entry is the full span
        /// and each earlier entry halves it. With n = 4 and a span of 1000000, PointDivSpan is
        /// 125000, 250000, 500000 and 1000000, and the labels run "12.5kHz/div" up to "100kHz/div".
        /// PointDivSpan must be at least as long as PointDivLabel.
        /// </summary>
        private void ChangePlotParamsZoom()
        {
            for (int i = 0; i < this.PointDivLabel.Length; i++)
            {
                this.PointDivLabel[i] = (this.GloabalSpan.UiVal * 0.0001 / System.Math.Pow(2.0, this.PointDivLabel.Length - 1 - i)).ToString("0.##") + "kHz/div";
                this.PointDivSpan[i] = (int)((double)this.GloabalSpan.UiVal / System.Math.Pow(2.0, this.PointDivLabel.Length - 1 - i));
            }
        }

        /// <summary>
        /// Any SystemException is swallowed. If the zoom step throws, the start/stop recalculation
        /// is skipped.
        /// </summary>
        private void RecalcZoom(IncrDirection Dir)
        {
            try
            {
                this.zoomSpectrumScan(Dir);
                this.RecalcZoomStartStop();
            }
            catch (System.SystemException)
            {
            }
        }

        /// <summary>
        /// At the last zoom level, StartFreqZoom and StopFreqZoom are left unchanged. Otherwise the
        /// window is centred on mid, which places CwStopPointIdx on a 0..2048 scale counted from
        /// the end of the sweep. A SweepPointN of 0 makes the division throw.
        /// </summary>
        private void RecalcZoomStartStop()
        {
            if (this.SpectrumPoint.UiVal < (this.PointDiv.Length - 1))
            {
                int val2;
                int val1;
                // Worked case: 1000 points with CwStopPointIdx at 250 gives 750 * 2048 / 1000 =
                // 1536. With a window width of 512 the result is 1280..1792, and if the right edge
                // reaches PointDiv[3], the window is shifted left to end exactly there.
                int mid = (SweepPointN.UiVal - CwStopPointIdx.UiVal) * 2048 / (SweepPointN.UiVal);
                if (mid > (PointDiv[SpectrumPoint.UiVal] / 2))
                {
                    val1 = mid - PointDiv[SpectrumPoint.UiVal] / 2;
                    val2 = mid + PointDiv[SpectrumPoint.UiVal] / 2;
                    if (val2 >= PointDiv[3])
                    {
                        val2 = PointDiv[3];
                        val1 = PointDiv[3] - PointDiv[SpectrumPoint.UiVal];
                    }
                }
                else
                {
                    val1 = 0;
                    val2 = PointDiv[SpectrumPoint.UiVal];
                }
                // Each window unit is worth GloabalSpan / PointDiv[3] of span. Scaled by
                // MinimumSpan and added to StartFrequency, it turns the two window edges into
                // frequencies.
                double tmp = (double)GloabalSpan.UiVal / PointDiv[3];
                StartFreqZoom = Convert.ToDouble( StartFrequency.UiVal + val1 * (tmp * MinimumSpan));
                StopFreqZoom = Convert.ToDouble( StartFrequency.UiVal + val2 * (tmp * MinimumSpan));
            }
        }

        /// <summary>
        /// Steps the zoom level up, recalculates the window, then runs CheckSpanDLL. The plus
        /// button does the same but steps the level down.
        /// </summary>
        private void zoomMinusScan_Click(object sender, EventArgs e)
        {
            RecalcZoom(IncrDirection.Up);
            CheckSpanDLL();
        }

        private void zoomPlusScan_Click(object sender, EventArgs e)
        {
            RecalcZoom(IncrDirection.Down);
            CheckSpanDLL();
        }
    }
}
