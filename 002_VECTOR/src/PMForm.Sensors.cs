using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using mcl_pm64;
using FTD2XX_NET;

namespace VECTOR
{
    /// <summary>
    /// The sensors (USB sensor set-up, serial sensor search, open and listening), the trigger,
    /// the statistics of the trace and the per-unit scales.
    /// </summary>
    public partial class PMForm : Form, IRemoteCmd
    {
        #region SENSORS
        private void CmdSetMeasFreq(usb_pm pm, double freqMHz)
        {
            pm.Freq = freqMHz;
        }

        /// <summary>The USB sensor reads in mW for the watt units, in dBm otherwise.</summary>
        private void CmdSetMeasUnits(usb_pm pm, TracePwrUnits units)
        {
            pm.Format_mW = (units == TracePwrUnits.mWatt || units == TracePwrUnits.Watt);
        }

        /// <summary>
        /// Lists the serial numbers of the serial sensors on the FTDI line (UpmSerials) and counts
        /// them (NumberDeviceUSBPM).
        /// </summary>
        private void SearchSerial_UPM()
        {
            UpmSerials.Clear();
            FTDI ftdi = new FTDI();
            uint count = 0;
            if (ftdi.GetNumberOfDevices(ref count) == FTDI.FT_STATUS.FT_OK && count > 0)
            {
                FTDI.FT_DEVICE_INFO_NODE[] list = new FTDI.FT_DEVICE_INFO_NODE[count];
                ftdi.GetDeviceList(list);
                foreach (FTDI.FT_DEVICE_INFO_NODE node in list)
                {
                    if (node != null && node.Description.Contains(UPM_DESCRIPTION))
                        UpmSerials.Add(node.SerialNumber);
                }
            }
            NumberDeviceUSBPM = UpmSerials.Count;
        }

        /// <summary>
        /// True when a serial sensor is there; the one named in the settings (COM) is kept, else
        /// the first one found is taken.
        /// </summary>
        private bool CheckSerialPortUPM()
        {
            if (!UpmSerials.Contains(SerialPortName))
            {
                if (UpmSerials.Count == 0)
                    return false;
                SerialPortName = UpmSerials[0];
            }
            return true;
        }

        /// <summary>
        /// Opens the serial sensor and starts listening to it. Returns 0 when open, 1 on failure.
        /// </summary>
        private int OpenSerial(string SerialName)
        {
            FTDI ftdi = new FTDI();
            if (ftdi.OpenBySerialNumber(SerialName) != FTDI.FT_STATUS.FT_OK)
                return 1;
            ftdi.SetBaudRate(UPM_BAUD_RATE);
            evHandle = new AutoResetEvent(false);
            ftdi.SetEventNotification(FTDI.FT_EVENTS.FT_EVENT_RXCHAR, evHandle);
            myFtdiDevice = ftdi;
            datalast = "";
            Listening = true;
            ListenThread = new Thread(ListenSerial);
            ListenThread.IsBackground = true;
            ListenThread.Start(ftdi);
            return 0;
        }

        /// <summary>
        /// Reads what the sensor sends as it comes and decodes it word by word, in the order sent:
        /// the sample stream and the replies to commands.
        /// </summary>
        private void ListenSerial(object device)
        {
            FTDI ftdi = (FTDI)device;
            AutoResetEvent ev = evHandle;
            string indata = "";
            while (Listening)
            {
                ev.WaitOne(CONSTTimeout);
                uint available = 0;
                if (!Listening || ftdi.GetRxBytesAvailable(ref available) != FTDI.FT_STATUS.FT_OK || available == 0)
                    continue;
                byte[] data = new byte[available];
                uint read = 0;
                ftdi.Read(data, available, ref read);
                indata += Encoding.ASCII.GetString(data, 0, (int)read);
                int start = 0, end;
                while ((end = indata.IndexOf(';', start)) >= 0)
                {
                    string word = indata.Substring(start, end + 1 - start);
                    start = end + 1;
                    try
                    {
                        Decode_StreamDati(word);
                        DecodeUSB_PM_Cmd(word);
                    }
                    catch (Exception)
                    {
                    }
                }
                indata = indata.Substring(start);
            }
        }

        private void StopListening(EventWaitHandle handle)
        {
            Listening = false;
            if (handle != null)
                handle.Set();
        }

        /// <summary>Keeps the measuring frequency in the chosen sensor's range.</summary>
        private void CheckMeasFrequency()
        {
            double max = (PMselect == 1) ? 3000 : MaxFreq;
            if (MeasuringFrequency.UiVal < MinFreq)
                MeasuringFrequency.UiVal = MinFreq;
            if (MeasuringFrequency.UiVal > max)
                MeasuringFrequency.UiVal = max;
        }

        /// <summary>
        /// The time axis presets (ms per division, with the sampling rate and the samples per
        /// point that give it: 50 points a division) and the two trigger capture rings.
        /// </summary>
        private void LoadPresetUSB_PM()
        {
            PresetTimeSamp = new int[] { 100, 250, 500, 1000, 2500, 5000, 10000, 25000, 50000 };
            PresetFREQ = new int[] { 100000, 100000, 100000, 100000, 100000, 100000, 100000, 100000, 50000 };
            PresetCAMPIONI = new int[] { 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 50000 };
            for (int i = 0; i < 2; i++)
            {
                TrigMEMbuffer[i] = new double[NPOINT * NbufferGr];
                TrigPlotBuffer[i] = new double[NPOINT];
            }
        }
        #endregion

        #region TRIGGER
        /// <summary>
        /// Arms the trigger: the capture rings start empty (-1000, off screen as InitPlot's empty
        /// points), the full time axis is shown and the sensor is set up again for the trigger
        /// mode (ModeWork 1 single, 2 auto; in free run, 0, it only restarts the measurement).
        /// </summary>
        private void StartTrig()
        {
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < TrigMEMbuffer[i].Length; j++)
                    TrigMEMbuffer[i][j] = -1000;
            }
            TriggerFind = false;
            WhaitNewTrig = true;
            TrigEvent = false;
            indexMEMtrigbuff = 0;
            TrigPnt_buffer[0] = TrigPnt_buffer[1] = 0;
            TrigPnt_event[0] = TrigPnt_event[1] = 0;
            StartPoint = 0;
            plotterPM.ZoomEnabled = false;
            plotterPM.ViewTrigger = (ModeWork != 0);
            plotterPM.TrigLevel = TrigLevel.UiVal;
            ReinitPlot();
            LblTrigVisibleCb(ModeWork != 0);
            GO_command = SubCommand.Init;
            PMThreadCurrentStatus = PMThreadStatus.SetPowerMeterParameter;
        }

        /// <summary>
        /// Disarms the trigger: the last capture stays on screen to be analysed, zoomed and panned.
        /// </summary>
        private void StopTrig()
        {
            PMThreadCurrentStatus = PMThreadStatus.AnalyzeTrig;
            LblTrigVisibleCb(false);
            plotterPM.ZoomEnabled = true;
        }
        #endregion

        #region STATISTICS
        /// <summary>
        /// Min, average (of the powers) and max of the valid samples of the trace on screen, in
        /// dBm whatever the trace units; RefLevel_dBm_Min while the trace is empty.
        /// </summary>
        private void CalcMin_AVG_Max()
        {
            double[] y = plotterPM.Ydata;
            int n = Math.Min(CntAddPwr, y.Length);
            if (n == 0)
            {
                PWRmin = PWRavg = PWRmax = RefLevel_dBm_Min;
                return;
            }
            double min = double.MaxValue, max = double.MinValue, sum_mW = 0;
            for (int i = y.Length - n; i < y.Length; i++)
            {
                double dbm = y[i];
                if (TracePwrUnitsVector == TracePwrUnits.mWatt)
                    dbm = ConvertTodBm(y[i] / 1000.0);
                else if (TracePwrUnitsVector == TracePwrUnits.Watt)
                    dbm = ConvertTodBm(y[i]);
                min = Math.Min(min, dbm);
                max = Math.Max(max, dbm);
                sum_mW += ConvertTomW(dbm);
            }
            PWRmin = min;
            PWRmax = max;
            PWRavg = 10.0 * Math.Log10(sum_mW / n);
        }

        /// <summary>The unit shown beside min/avg/max.</summary>
        private string GetFormat()
        {
            switch (TracePwrUnitsVector)
            {
                case TracePwrUnits.mWatt:
                    return "mW";
                case TracePwrUnits.Watt:
                    return "W";
                case TracePwrUnits.dB:
                    return "dB";
            }
            return "dBm";
        }

        /// <summary>Shows the offset and, when on, the relative reference under the reading.</summary>
        private void UpdateOffsetLbl()
        {
            string txt = "";
            if (OffsetPWR.UiVal != 0)
                txt = "Offset " + OffsetPWR.UiVal.ToString("+##0.00;-##0.00") + " dB  ";
            if (RelativeEnabled)
                txt += "Rel. " + Relative.UiVal.ToString("+##0.00;-##0.00;+##0.00") + " dBm";
            lblTxtCb(txt);
        }
        #endregion

        #region SCALES
        /// <summary>Units by format number (settings FORMAT, remote MF): 0 dBm, 1 mW, 2 W, 3 dB.</summary>
        private TracePwrUnits GetTraceFormat(int formatNumber)
        {
            switch (formatNumber)
            {
                case 1:
                    return TracePwrUnits.mWatt;
                case 2:
                    return TracePwrUnits.Watt;
                case 3:
                    return TracePwrUnits.dB;
            }
            return TracePwrUnits.dBm;
        }

        private int GetFormatNumber(TracePwrUnits units)
        {
            switch (units)
            {
                case TracePwrUnits.mWatt:
                    return 1;
                case TracePwrUnits.Watt:
                    return 2;
                case TracePwrUnits.dB:
                    return 3;
            }
            return 0;
        }

        /// <summary>Scale set of the units: 0 dBm and dB, 1 mW, 2 W.</summary>
        private int GetTraceMeasId(TracePwrUnits units)
        {
            if (units == TracePwrUnits.mWatt)
                return 1;
            if (units == TracePwrUnits.Watt)
                return 2;
            return 0;
        }

        /// <summary>
        /// Shows the trace in other units (format number as GetTraceFormat), on their own scale;
        /// the USB sensor is set up again for them.
        /// </summary>
        private void InitNewScale(int formatNumber)
        {
            TracePwrUnitsVector = GetTraceFormat(formatNumber);
            InitPlotCb();
            DisplayMeasUnitsCb(GetFormat());
            if (TracePwrUnitsVector == TracePwrUnits.mWatt || TracePwrUnitsVector == TracePwrUnits.Watt)
                AssignTraceMkYlabel(GetFormat(), Marker.FormatTypeEnum.PHASE);
            else
                AssignTraceMkYlabel(GetFormat(), Marker.FormatTypeEnum.LOG_MAG);
            if (PMselect == 0)
                PMThreadCurrentStatus = PMThreadStatus.SetPowerMeterParameter;
        }

        private void SetScaleDefaultParameter()
        {
            RefLevel[0].UiVal = 20;
            RefPosition[0].UiVal = 10;
            PointPerDiv[0].UiVal = 5;
            RefLevel[1].UiVal = 100;
            RefPosition[1].UiVal = 0;
            PointPerDiv[1].UiVal = 10;
            RefLevel[2].UiVal = 0;
            RefPosition[2].UiVal = 0;
            PointPerDiv[2].UiVal = 5;
        }

        /// <summary>Reference level limits as CheckTraces: dBm/dB -100..100, mW 0..1000, W 0..50.</summary>
        private void CheckRefLevel()
        {
            int measId = GetTraceMeasId(TracePwrUnitsVector);
            double min = (measId == 0) ? RefLevel_dBm_Min : 0;
            double max = (measId == 0) ? 100 : (measId == 1) ? 1000 : 50;
            RefLevel[measId].UiVal = Math.Max(min, Math.Min(max, RefLevel[measId].UiVal));
        }

        private void CheckRefPosition()
        {
            int measId = GetTraceMeasId(TracePwrUnitsVector);
            RefPosition[measId].UiVal = Math.Max(0, Math.Min(NbufferGr, Math.Round(RefPosition[measId].UiVal)));
        }

        private void CheckPointPerDiv()
        {
            int measId = GetTraceMeasId(TracePwrUnitsVector);
            double min = (measId == 1) ? Scale_mW_Min : 0.1;
            double max = (measId == 1) ? 1000 : 50;
            PointPerDiv[measId].UiVal = Math.Max(min, Math.Min(max, PointPerDiv[measId].UiVal));
        }

        private string FormatRefLevel2()
        {
            return GetFormat();
        }

        private string FormatScaleString2()
        {
            return GetFormat() + "/div";
        }
        #endregion
    }
}
