/*
 * Answers the remote command set for the TETRA screen through the IRemoteCmd methods. Each method
 * assigns every out value before any return, so the caller always gets defined text or numbers.
 * Most return 1 when handled and 0 when the index, value or command is rejected. When
 * RemoteCmdHost holds this form, its decoder runs these methods through the form's Invoke, so they
 * touch the screen's fields on the UI thread. Setters that accept a value then call LoadMenuTrace.
 */
using System;
using System.Globalization;
using System.IO;

namespace VECTOR
{
    /// <summary>
    /// The remote commands. Work mode (MW), scan range (SF), identity (SN) and the TETRA
    /// parameter and file commands (TP, TF) act on this screen; the others are not supported in
    /// TETRA mode and answer 0, as on the other screens that lack them.
    /// </summary>
    public partial class TetraForm : System.Windows.Forms.Form, IRemoteCmd
    {
        /// <summary>
        /// p1 must be 0. Keys 1–5 go to MenuModeButton_1 unchanged, and keys 6–8 go to
        /// MenuModeButton_2 shifted down by 5; for example, data 7 calls MenuModeButton_2(2). The
        /// button handler's result is returned as the status.
        /// </summary>
        public int RemoteSetModeWork(int p1, int data)
        {
            if (p1 != 0)
                return 0;
            if (data >= 1 && data <= 5)
                return MenuModeButton_1(data);
            if (data >= 6 && data <= 8)
                return MenuModeButton_2(data - 5);
            return 0;
        }

        /// <summary>TETRA is mode key 7.</summary>
        public int RemoteGetModeWork(int p1, out int value)
        {
            value = 0;
            if (p1 != 0)
                return 0;
            value = 7;
            return 1;
        }

        /// <summary>p1 0: scan start, 1: scan stop, in Hz.</summary>
        public int RemoteCmdGetLoFreq(int p1, out uint value)
        {
            value = 0;
            if (p1 < 0 || p1 > 1)
                return 0;
            // The frequency is divided by MinimumSpan and rounded, and the setter multiplies by
            // the same factor. The reply is therefore in MinimumSpan units, and a value read and
            // written back is unchanged up to that rounding.
            value = (uint)Math.Round((p1 == 0 ? StartFrequency : StopFrequency).UiVal / MinimumSpan);
            return 1;
        }

        public int RemoteCmdSetLoFreq(int p1, uint value)
        {
            if (p1 < 0 || p1 > 1)
                return 0;
            (p1 == 0 ? StartFrequency : StopFrequency).UiVal = value * MinimumSpan;
            LoadMenuTrace(p1 + 3);
            return 1;
        }

        public int RemoteCmdGetSerialNum(int p1, out string dataout)
        {
            // 0 software version, 1 serial number, 2 options (hex), 3 product, 4 company
            string[] values = { "2.0.50", DeviceInfoHw.SerialNumber, DeviceInfoHw.option1.ToString("X02") + DeviceInfoHw.option2.ToString("X02"),
                                DeviceInfoHw.NameProduct, DeviceInfoHw.Company };
            dataout = "";
            // Every entry except the option bytes is left-padded with '0' to 16 characters, e.g.
            // "2.0.50" becomes "00000000002.0.50"; PadLeft never shortens, so longer text goes out
            // whole. Entry 2 is two hex bytes, e.g. 0x0A and 0x03 give "0A03". For p1 outside 0–4,
            // dataout stays empty but the status is still 1.
            if (p1 >= 0 && p1 < values.Length)
                dataout = p1 == 2 ? values[p1] : values[p1].PadLeft(16, '0');
            return 1;
        }

        /// <summary>
        /// TETRA parameters, p1: 0 work mode (0 scan, 1 manual), 1 channel, 2 time on each scan
        /// step (ms), 3 antenna factor (dB), 4 scan step (kHz), 5 neighbour search, 6 multi LAC,
        /// 7 manual log (0 off, 1 on), 8 cells found by the scan (query only), 9 averaged spectra.
        /// </summary>
        public int RemoteCmdGetTetraParameter(int p1, out string data, int d1)
        {
            // d1 is the minimum digit count for the integer replies, e.g. d1 4 turns channel 37
            // into "0037".
            string fmt = "D" + d1.ToString();
            // Slot 3 is a placeholder because the antenna factor is formatted separately. The step
            // is converted to kHz by integer division, so 12,500 Hz reads back as 12. Slot 8 can
            // only be read, since the setter has no case for it.
            int[] values = { (int)TetraMode, TetraChannel.UiVal, TimeScanTetra.UiVal, 0, StepFrequency.UiVal / 1000,
                             NeighboursSearch.UiVal, MultiLAC ? 1 : 0, TetraManualLogEnable.UiVal, BufferTetraScan.Count, PlotAvgDepth.UiVal };
            data = "0";
            if (p1 < 0 || p1 >= values.Length)
                return 0;
            // The antenna factor uses three integer digits and one decimal with '.', ignoring d1;
            // for example, 3.2 gives "003.2" and -1.5 gives "-01.5".
            data = p1 == 3 ? AntennaGain.UiVal.ToString("000.0;-00.0", CultureInfo.InvariantCulture) : values[p1].ToString(fmt);
            return 1;
        }

        public int RemoteCmdSetTetraParameter(int p1, string data, out string retval)
        {
            retval = "0";
            double val;
            // Parsed with the invariant culture and float syntax, so "12.5", "-3" and "1e3" are
            // accepted. Any other text returns 0 with retval "0".
            if (!double.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                return 0;
            // Casting truncates toward zero, so "2.9" stores 2; only the antenna factor (case 3)
            // keeps the fraction.
            int num = (int)val;
            switch (p1)
            {
                case 0:
                    if (num < 0 || num > 1)
                        return 0;
                    TetraMode = (ModeWork)num;
                    ForceSendSweepTable = true;
                    break;
                case 1:
                    TetraChannel.UiVal = num;
                    // Runs after the channel is stored, so the conversion uses the new number; the
                    // channel is not range-checked here.
                    ConvertCh_to_Freq();
                    break;
                case 2:
                    TimeScanTetra.UiVal = num;
                    break;
                case 3:
                    AntennaGain.UiVal = val;
                    break;
                case 4:
                    // This is the inverse of the getter's kHz conversion, applied to the truncated
                    // number, so "12.5" stores 12,000 Hz.
                    StepFrequency.UiVal = num * 1000;
                    break;
                case 5:
                    NeighboursSearch.UiVal = num;
                    break;
                case 6:
                    MultiLAC = num != 0;
                    break;
                case 7:
                    TetraManualLogEnable.UiVal = num;
                    break;
                case 9:
                    PlotAvgDepth.UiVal = num;
                    PlotAvgIndex = 0;
                    PlotArrayFull = false;
                    break;
                // Case 8, the scan's cell count, lands here along with every index outside 0–9.
                // Nothing changes and LoadMenuTrace is not called.
                default:
                    return 0;
            }
            LoadMenuTrace(0);
            // Echoes the text as received, not the stored value; "2.9" on a whole-number parameter
            // answers "2.9" while 2 is kept.
            retval = data;
            return 1;
        }

        /// <summary>
        /// p1 0 saves the scan as the TETRA file named dataout (.pan) in the trace folder, where
        /// the panorama screen's TF imports it. 0 when saved.
        /// </summary>
        public int RemoteCmdSetTetraFile(int p1, string dataout)
        {
            // Path.Combine returns the second part unchanged when it is rooted, so the result need
            // not lie under DefaultTraceDir. Saving goes ahead only when IsInsideFolder accepts
            // the path.
            string path = Path.Combine(DefaultTraceDir, dataout + ".pan");
            // SaveTetraScan runs only for p1 0 and an accepted path. The status is the reverse of
            // the other setters: 0 when saved, and 1 for any other p1, a refused path or a failed
            // save.
            if (p1 == 0 && IsInsideFolder(DefaultTraceDir, path) && SaveTetraScan(path))
                return 0;
            return 1;
        }

        /// <summary>
        /// From here on, every command is unsupported on this screen. Each fills its out values
        /// with fixed filler and reports 0, apart from RemoteCmdSetPreset, which returns 1, and
        /// RemoteCmdGetScreenShot, which returns an empty array.
        /// </summary>
        public int RemoteCmdGetBw(int p1, out int value)
        {
            value = 0;
            return 0;
        }

        public int RemoteCmdSetBw(int p1, int value)
        {
            return 0;
        }

        public int RemoteCmdGetMeasSet(int p1, out string value)
        {
            value = "0000";
            return 0;
        }

        public int RemoteCmdSetMeasSet(int p1, string data, out string retval)
        {
            retval = "0000";
            return 0;
        }

        public int RemoteCmdGetMK(int p1, int p2, out string data1, out string data2, int ndigit)
        {
            data1 = "00";
            data2 = "00";
            return 0;
        }

        public int RemoteCmdSetMK(int p1, int p2, uint freq, out string dataOut, int ndigit)
        {
            dataOut = "";
            return 0;
        }

        public int RemoteCmdGetMKenable(int p1, out string data)
        {
            data = "";
            return 0;
        }

        public int RemoteCmdSetMKenable(int p1, char p2, char p3)
        {
            return 0;
        }

        public int RemoteCmdSetMKmove(int p1, char p2, char p3)
        {
            return 0;
        }

        public int RemoteCmdGetPw(int p1, out string value)
        {
            value = "000";
            return 0;
        }

        public int RemoteCmdSetPw(int p1, int data, out string value)
        {
            value = "000";
            return 0;
        }

        public int RemoteCmdGetMeasFormat(int p1, out string data, int d1)
        {
            data = "00";
            return 0;
        }

        public int RemoteCmdSetMeasFormat(int p1, int data)
        {
            return 0;
        }

        public int RemoteCmdGetGP(int p1, out int data)
        {
            data = 0;
            return 0;
        }

        public int RemoteCmdSetGP(int p1, int data, out int dataOut)
        {
            dataOut = 0;
            return 0;
        }

        public int RemoteCmdGetCAL(int p1, out int data)
        {
            data = 0;
            return 0;
        }

        public int RemoteCmdSetCAL(int p1, int data, out int dataOut)
        {
            dataOut = 0;
            return 0;
        }

        public int RemoteCmdGetScaleTrace(int p1, out string data)
        {
            data = "00000000000000000000000000000000";
            return 0;
        }

        public int RemoteCmdSetScaleTrace(int p1, int p2, double p3, out double dataout)
        {
            dataout = 0;
            return 0;
        }

        public int RemoteCmdGetMKlayout(int p1, out string data)
        {
            data = "";
            return 0;
        }

        public int RemoteCmdSetMKlayout(int p1, char p2)
        {
            return 0;
        }

        public int RemoteCmdGetGraphic(int p1, out string dataout)
        {
            dataout = "0000";
            return 0;
        }

        /// <summary>
        /// Reports success although nothing is applied; it is the only unsupported command that
        /// does.
        /// </summary>
        public int RemoteCmdSetPreset(int p1, string dataout)
        {
            return 1;
        }

        public int RemoteCmdGetVelocityFactor(int p1, out string dataout)
        {
            dataout = "0";
            return 0;
        }

        public double RemoteCmdSetVelocityFactor(int p1, string dataout)
        {
            return 0;
        }

        public int RemoteCmdGetVelocityFactorList(int p1, out string dataout)
        {
            dataout = "0";
            return 0;
        }

        public int RemoteCmdSetVelocityFactorList(int p1, string dataout)
        {
            return 0;
        }

        public int RemoteCmdGetRange(int p1, out string dataout)
        {
            dataout = "0";
            return 0;
        }

        public double RemoteCmdSetRange(int p1, string dataout)
        {
            return 0;
        }

        public int RemoteCmdGetPowerAntenna(int p1, out int p2)
        {
            p2 = 0;
            return 0;
        }

        public int RemoteCmdSetPowerAntenna(int p1, int p2)
        {
            return 0;
        }

        public int RemoteCmdGetSettingAntenna(int p1, out string dataout)
        {
            dataout = "0";
            return 0;
        }

        public int RemoteCmdSetSettingAntenna(int p1, string dataout)
        {
            return 0;
        }

        public int RemoteCmdGetTimerAntenna(int p1, out string dataout)
        {
            dataout = "0";
            return 0;
        }

        public int RemoteCmdSetTimerAntenna(int p1, string dataout)
        {
            return 0;
        }

        public int RemoteCmdGetTimeAxesPM(int p1, out string dataout, int digit)
        {
            dataout = "0";
            return 0;
        }

        public int RemoteCmdSetTimeAxesPM(int p1, string dataout)
        {
            return 0;
        }

        public int RemoteCmdGetTriggerPM(int p1, out string dataout, int digit)
        {
            dataout = "0";
            return 0;
        }

        public int RemoteCmdSetTriggerPM(int p1, string dataout, out string dataout2, int digit)
        {
            dataout2 = "0";
            return 0;
        }

        public int RemoteCmdGetDisplayMode(int p1, out string data, int d1)
        {
            data = "0";
            return 0;
        }

        public int RemoteCmdSetDisplayMode(int p1, int data)
        {
            return 0;
        }

        /// <summary>
        /// Returns an empty array rather than null, so a caller reading the length gets 0.
        /// </summary>
        public byte[] RemoteCmdGetScreenShot(int p1)
        {
            return new byte[0];
        }

        public int RemoteCmdGetChannel(int p1, out string data)
        {
            data = "0";
            return 0;
        }

        public int RemoteCmdSetChannel(int p1, string data, out string retval)
        {
            retval = "0";
            return 0;
        }

        /// <summary>
        /// The TETRA channel is read and set through index 1 of RemoteCmdGetTetraParameter and
        /// RemoteCmdSetTetraParameter instead of here.
        /// </summary>
        public int RemoteCmdGetChannelPwr(int p1, out string data)
        {
            data = "0";
            return 0;
        }
    }
}
