using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// DTFForm's members that its other files use but do not hold: the field set-up the
    /// constructor runs first, the measurement status bits, and the battery, CPU-load, about-box
    /// and conversion helpers (VnaForm's bodies as the model).
    /// </summary>
    public partial class DTFForm
    {
        /// <summary>
        /// Bits of the traces status word sent with the sweep table; CW_DBG is a bit of the
        /// measurement configuration word.
        /// </summary>
        private enum MeasStatusFlag
        {
            S11 = MEAS_STATUS_MASK_S11,
            S21 = MEAS_STATUS_MASK_S21,
            S22 = MEAS_STATUS_MASK_S22,
            S12 = MEAS_STATUS_MASK_S12,
            REF = MEAS_STATUS_MASK_REF,
            CW_DBG = MEAS_STATUS_MASK_CWDBG,
        }

        /// <summary>
        /// Creates the fields the constructor and Form1_Load read. Rows of the scale tables follow
        /// GetTraceMeasId (Unassigned, LogMag, Smith, Phase, Delay, Polar, LinMag, SWR), columns
        /// the four traces.
        /// </summary>
        private void InitializeVariables()
        {
            UseHW = true;
            DeviceInfoHw = new DeviceInfoHwClass();
            DeviceOption = new Option();
            TraceSelected = 1;
            DtfMode = DTFMode.Auto;
            // The form opens on the distance view; the service view "Show S11" turns it off.
            EnableDTFalgorithm = true;
            // The windows of DTFWindow: None and Hann.
            dtfWindowLen = 2;
            SettingFilePath = "Settings.xml";
            // The file sweep's point count until a file is loaded (the ctor sets its frequencies).
            numberOfPointsFromFile = 201;
            CalibDiscFrequencies = new uint[0];
            UIAlcCalibrationPoint = new AlcCalibrationPoint();
            HWAlcCalibrationPoint = new AlcCalibrationPoint();
            CalibrationS11Enabled = true;
            CalibrationS21Enabled = true;
            IdBattery = -1;

            TraceStateVector = new TraceState[TRACE_NUMBER];
            TraceMeasVector = new TraceMeas[TRACE_NUMBER];
            TraceFormatVector = new TraceFormat[TRACE_NUMBER];
            TraceDisplayModeVector = new TraceDisplayMode[TRACE_NUMBER];
            TraceAdvOptionVector = new TraceAdvOption[TRACE_NUMBER];
            TraceDieletricVector = new int[TRACE_NUMBER];

            PointPerDiv_Unassigned = new double[] { 1, 2, 5, 10, 20 };
            PointPerDiv_LogMag = new double[] { 1, 2, 5, 10, 20 };
            PointPerDiv_Smith = new double[] { 3, 6, 9, 18 };
            PointPerDiv_Phase = new double[] { 1, 3, 6, 9, 18, 36 };
            PointPerDiv_Delay = new double[] { .05, .1, .2, .5, 1, 2, 5, 10, 20, 50, 100 };
            PointPerDiv_Polar = new double[] { 3, 6, 9, 18 };
            PointPerDiv_LinMag = new double[] { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 };
            PointPerDiv_SWR = new double[] { .1, .2, .5, 1, 2, 5, 10, 20 };
            PointPerDivPreset = new List<double[]>();
            double[][] presets = { PointPerDiv_Unassigned, PointPerDiv_LogMag, PointPerDiv_Smith, PointPerDiv_Phase,
                                   PointPerDiv_Delay, PointPerDiv_Polar, PointPerDiv_LinMag, PointPerDiv_SWR };
            PointPerDivIdx = new IntParameter[TRACE_FORMAT_NUMBER, TRACE_NUMBER];
            RefLevel = new DoubleParameter[TRACE_FORMAT_NUMBER, TRACE_NUMBER];
            RefPosition = new DoubleParameter[TRACE_FORMAT_NUMBER, TRACE_NUMBER];
            for (int k = 0; k < TRACE_FORMAT_NUMBER; k++)
            {
                double max = k == 3 ? RefLevelDegMax : k == 7 ? RefLevelSwrMax : RefLevelDbMax;
                double min = k == 3 ? RefLevelDegMin : k == 7 ? RefLevelSwrMin : RefLevelDbMin;
                for (int t = 0; t < TRACE_NUMBER; t++)
                {
                    PointPerDivIdx[k, t] = new IntParameter(0, 0, 1, presets[k].Length - 1, 0, 1, 1);
                    RefLevel[k, t] = new DoubleParameter(RefLevelDefault, 0, k == 7 ? 1 : 10, max, min, 10, .1);
                    RefPosition[k, t] = new DoubleParameter(RefPositionDefault, 0, 1, RefPositionMax, RefPositionMin, 1, 1);
                }
            }

            FreqIncrStepPresets = new double[] { 1e-6, 2e-6, 5e-6, 1e-5, 2e-5, 5e-5, 1e-4, 2e-4, 5e-4, 1e-3, 2e-3, 5e-3,
                                                 .01, .02, .05, .1, .2, .5, 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 };
            // Range steps in metres, from 1 cm to 1 km.
            RangeIncrStepPresets = new double[] { .01, .02, .05, .1, .2, .5, 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 };
            SweepPointNumberPreset = new int[] { 201, 401, 801, 1001 };
            FilterBwPreset = new int[] { 100, 200, 300, 500, 700, 1000, 1500, 2000, 3000, 5000, 7000, 10000, 20000, 50000, 75000, 100000, 150000 };
            // Same order and length as FilterBwPreset: BwFilterIdx indexes both.
            FilterBwPresetStr = new string[] { "100Hz", "200Hz", "300Hz", "500Hz", "700Hz", "1kHz", "1.5kHz", "2kHz", "3kHz", "5kHz", "7kHz", "10kHz", "20kHz", "50kHz", "75kHz", "100kHz", "150kHz" };
            BwFilterIdx = new IntParameter(BwFilterIdxDefault, 0, 1, FilterBwPreset.Length - 1, 0, 1, 1);
            MinMeasTimeVector = new int[0];

            OskInterface = new OnScreenKeyboardInterface();
            markers = new Marker[TRACE_NUMBER, MARKER_PER_TRACE];
            SelectedMarker = 1;

            OutputPowerAttenuation = new IntParameter(0, 0, 1, DEFAULT_MAX_OUTPUT_POWER_ATTENUATION, 0, 10, 1);
            OutputPower = new IntParameter(DEFAULT_OUTPUT_POWER, 0, 1, DEFAULT_MAX_OUTPUT_POWER_AT0dB,
                                           DEFAULT_MAX_OUTPUT_POWER_AT0dB - DEFAULT_MAX_OUTPUT_POWER_ATTENUATION, 10, 1);
            HwFpgaConfig = 1;
            UserCalS11 = new UserCalibration();
            UserCalS21 = new UserCalibration();
            UIResfreshTime = new IntParameter(1, 1, 1, 10000, 1, 100, 1);
            StepKnobRatio = new DoubleParameter(10, 0, 1, 100, 1, 1, 1);
            MedieBattValue = new double[5];
            MedieBattValueOld = new double[5];
        }

        #region Battery and CPU load

        /// <summary>
        /// Level ranges: above 98 full, 51 to 98 medium, 11 to 50 low, 10 or less lowest.
        /// </summary>
        private void GestioneBatt(bool batt, int level, bool charge)
        {
            ResourceManager resources = new ResourceManager("VECTOR.Resource1", Assembly.GetExecutingAssembly());
            if (batt)
            {
                labelLevelBatt.Text = level.ToString() + "%";
                string name = level > 98 ? "battfull" : level > 50 ? "battmed" : level > 10 ? "battlow" : "battlow2";
                pictureBatt.BackgroundImage = (Bitmap)resources.GetObject(name);
            }
            pictureBatt.Visible = batt;
            labelLevelBatt.Visible = batt;
            // The charge icon's visibility is independent of whether a battery is present.
            pictureCharge.BackgroundImage = (Bitmap)resources.GetObject("charge");
            pictureCharge.Visible = charge;
        }

        /// <summary>
        /// Returns the count of battery HID devices. Only 1 is usable; for any other count HID is
        /// uninitialised and an error is shown.
        /// </summary>
        private int GetIdDeviceForBattery()
        {
            int num = -1;
            string error = null;
            try
            {
                PNA4500batteryInteface.PNA4500batteryIntefaceClass.HIDInit();
                num = PNA4500batteryInteface.PNA4500batteryIntefaceClass.HIDFindDevices();
                if (num < 0 || num > 1)
                    error = "Battery Device Error (id error)";
                else if (num == 0)
                    error = "Battery Device Error (device not found)";
            }
            catch (SystemException excp)
            {
                error = "Battery Device Error: " + excp.Message;
            }
            if (error != null)
            {
                PNA4500batteryInteface.PNA4500batteryIntefaceClass.HIDUnInit();
                MessageBox.Show(error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return num;
        }

        private int OpenBattery(int devIdx)
        {
            return PNA4500batteryInteface.PNA4500batteryIntefaceClass.HIDOpen(devIdx);
        }

        private void InitProcessCounter()
        {
            try
            {
                if (!PerformanceCounterCategory.Exists("Processor") ||
                    !PerformanceCounterCategory.CounterExists("% Processor Time", "Processor"))
                {
                    return;
                }
                CoreCount = Environment.ProcessorCount;
                VNACpuCounter = new PerformanceCounter("Process", "% Processor Time", Process.GetCurrentProcess().ProcessName);
                TotalCpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                PerfCounterOk = true;
            }
            catch (Exception ex)
            {
                string MsgErr = string.Format("Init perfomance counter error:\n{0}\n\nCPU usage not available.", ex.Message);
                MessageBox.Show(MsgErr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PerfCounterOk = false;
            }
        }

        private void GetCpuLoad()
        {
            try
            {
                if (PerfCounterOk)
                {
                    string sCpuTotal = TotalCpuCounter.NextValue().ToString("##0.0") + "%";
                    string sCpuVna = (VNACpuCounter.NextValue() / CoreCount).ToString("##0.0") + "%";
                    lblCpu.Text = string.Format("CPU: {0}/{1}", sCpuVna, sCpuTotal);
                }
                else
                {
                    lblCpu.Text = "";
                }
            }
            catch
            {
            }
        }

        #endregion

        private void OpenAbout()
        {
            // The about box's "Update Options" asks the option server and, when it differs, queues
            // the option write that VnaThreadLoop sends.
            AboutForm form = new AboutForm("2.0.50", DeviceInfoHw.Company, DeviceInfoHw.NameProduct, DeviceInfoHw.SerialNumber,
                DeviceInfoHw.option1, DeviceInfoHw.option2, DeviceInfoHw.pan500, () =>
                {
                    DeviceOption.StartWriteOption = DeviceOption.VerifyOption(DeviceInfoHw.SerialNumber, DeviceInfoHw.option1, DeviceInfoHw.option2);
                    return 0;
                });
            form.ShowDialog();
        }

        #region Conversions

        /// <summary>57.2957... is 180/pi.</summary>
        private static double RadianToDegree(float angle)
        {
            return angle * 57.295779513082323;
        }

        /// <summary>Linear magnitude to dB, 20 * log10; 0 gives negative infinity.</summary>
        private static double ToLogMag(float LinMag)
        {
            return 20.0 * Math.Log10(LinMag);
        }

        /// <summary>VSWR = (1 + |G|) / (1 - |G|); |G| = 0.5 gives 3.</summary>
        private static double ToVSWR(double S11Mag)
        {
            return (1.0 + S11Mag) / (1.0 - S11Mag);
        }

        /// <summary>The raw UTF-16 chars, two bytes per char, no terminator or length prefix.</summary>
        private static byte[] SerializeString(string str)
        {
            byte[] dst = new byte[str.Length * 2];
            Buffer.BlockCopy(str.ToCharArray(), 0, dst, 0, dst.Length);
            return dst;
        }

        /// <summary>The first four bytes as a float in machine byte order.</summary>
        private static float ToFloat(byte[] input)
        {
            return BitConverter.ToSingle(input, 0);
        }

        #endregion
    }
}
