using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using FTD2XX_NET;

namespace VECTOR
{
    /// <summary>
    /// The GPS receiver and the channel-power log. The receiver is an NMEA 0183 GPS on the FTDI
    /// serial line, whose CBUS pins switch the supply of the GPS antenna. timer2 reads it, shows
    /// the fix in the GPS panel and, while a log runs, adds a row of the averaged channel powers
    /// (GlobalPowerValues) at the fix every log interval or when a point is forced.
    /// </summary>
    public partial class GPSMapCP
    {
        /// <summary>Description of the receiver's FTDI chip, by which it is opened.</summary>
        private const string GPS_FTDI_DESCRIPTION = "GPS RECEIVER";
        private const uint GPS_BAUD_RATE = 9600;
        /// <summary>CBUS bit-bang bytes (pin directions high, levels low): CBUS0 feeds 3 V, CBUS1 5 V.</summary>
        private readonly byte[] PinCbusMask = { 0x30, 0x31, 0x32 };

        private string gpsLine = "";
        private string gpsDate = "";
        private string gpsUtc = "";
        private string gpsLat = "";
        private string gpsLon = "";
        private int gpsQuality;
        private List<MarkerReportGPS> gpsSatellites = new List<MarkerReportGPS>();
        private List<MarkerReportGPS> gpsSatellitesIn = new List<MarkerReportGPS>();
        private List<GPS_CPMeasureLog> LogList = new List<GPS_CPMeasureLog>();

        /// <summary>Starts a new log; 1 when started, 2 when a log is already running or suspended.</summary>
        private int StartLog()
        {
            if (LogProcessStatus != GPSProcessStatus.IDLE)
                return 2;
            LogList.Clear();
            gridCPmaplog.Rows.Clear();
            counterLog = 0;
            LogFilePath = Path.Combine(ReportDir, string.Format("GPSLog_{0:yyyyMMdd_HHmmss}.csv", DateTime.Now));
            fileLogSelected = ActiveAutoLog;
            // The first point is taken at the first fix, the next ones every log interval.
            ForceLog = true;
            stopwatchT1 = Stopwatch.StartNew();
            LogProcessStatus = GPSProcessStatus.RUN;
            ShowLogStatus();
            return 1;
        }

        /// <summary>Stops the log; with AutoSave on it is written to LogFilePath (no dialog).</summary>
        private void StopLog1()
        {
            LogProcessStatus = GPSProcessStatus.IDLE;
            stopwatchT1.Stop();
            ShowLogStatus();
            if (fileLogSelected)
                SaveLog(LogFilePath);
        }

        /// <summary>Stops the log, asks where to save it when AutoSave is off, then shows the GPS report.</summary>
        private void StopLog()
        {
            if (LogProcessStatus == GPSProcessStatus.IDLE)
                return;
            StopLog1();
            if (!fileLogSelected)
            {
                SaveFileDialog savefilediag = new SaveFileDialog();
                savefilediag.InitialDirectory = ReportDir;
                savefilediag.FileName = Path.GetFileName(LogFilePath);
                savefilediag.Filter = "csv files (*.csv)|*.csv";
                StartOSK1(true);
                if (savefilediag.ShowDialog() == DialogResult.OK)
                {
                    LogFilePath = savefilediag.FileName;
                    fileLogSelected = true;
                    SaveLog(LogFilePath);
                }
            }
            ShowGpsReport();
        }

        private void SuspendLog()
        {
            LogProcessStatus = GPSProcessStatus.SUSPENDED;
            stopwatchT1.Stop();
            ShowLogStatus();
        }

        /// <summary>Sets the antenna supply from its text (OFF, 3V or 5V); other text leaves it.</summary>
        private void SetPowerLblCb(string lbl)
        {
            if (labelPowerAnt.InvokeRequired)
            {
                Invoke(new SetParamValueDelegate(SetPowerLblCb), new object[] { lbl });
                return;
            }
            int idx = Array.IndexOf(PinString, lbl.Trim().ToUpperInvariant());
            if (idx < 0)
                return;
            PinIdx.UiVal = idx;
            PinAntennaSet = (PIN_FTDI)idx;
            labelPowerAnt.Text = PinString[idx];
            if (myFtdiDevice != null && myFtdiDevice.IsOpen)
                myFtdiDevice.SetBitMode(PinCbusMask[idx], FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
        }

        /// <summary>On closing: a running log is stopped (and saved with AutoSave), the receiver closed.</summary>
        private void CloseGps()
        {
            if (LogProcessStatus != GPSProcessStatus.IDLE)
                StopLog1();
            if (myFtdiDevice != null)
                myFtdiDevice.Close();
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            if (!FormLoaded)
                return;
            try
            {
                ReadGps();
                if (LogProcessStatus == GPSProcessStatus.RUN && gpsQuality > 0 &&
                    (ForceLog || stopwatchT1.Elapsed.TotalSeconds >= LogTimeSecs[LogTimeIdx.UiVal]))
                {
                    AddLogPoint();
                    ForceLog = false;
                    stopwatchT1.Restart();
                }
                ShowLogStatus();
            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Opens the receiver when it is not open (with the antenna supply set), reads what it
        /// sent and decodes each whole sentence.
        /// </summary>
        private void ReadGps()
        {
            if (myFtdiDevice == null || !myFtdiDevice.IsOpen)
            {
                myFtdiDevice = new FTDI();
                if (myFtdiDevice.OpenByDescription(GPS_FTDI_DESCRIPTION) != FTDI.FT_STATUS.FT_OK)
                {
                    gpsQuality = 0;
                    lblGPSm.Text = "No receiver";
                    return;
                }
                myFtdiDevice.SetBaudRate(GPS_BAUD_RATE);
                myFtdiDevice.SetBitMode(PinCbusMask[(int)PinAntennaSet], FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
                gpsLine = "";
            }
            uint available = 0;
            myFtdiDevice.GetRxBytesAvailable(ref available);
            if (available > 0)
            {
                byte[] data = new byte[available];
                uint read = 0;
                myFtdiDevice.Read(data, available, ref read);
                gpsLine += Encoding.ASCII.GetString(data, 0, (int)read);
            }
            int end;
            while ((end = gpsLine.IndexOf('\n')) >= 0)
            {
                DecodeNmea(gpsLine.Substring(0, end).Trim());
                gpsLine = gpsLine.Substring(end + 1);
            }
        }

        /// <summary>
        /// GGA gives the UTC time, position, fix quality and satellites used; RMC the date; GSV the
        /// satellites in view (PRN, elevation, azimuth, SNR), a set of sentences in turn.
        /// </summary>
        private void DecodeNmea(string sentence)
        {
            int star = sentence.IndexOf('*');
            if (!sentence.StartsWith("$") || star < 0)
                return;
            string[] f = sentence.Substring(1, star - 1).Split(',');
            switch (f[0].Length == 5 ? f[0].Substring(2) : "")
            {
                case "GGA":
                    gpsQuality = int.Parse(f[6]);
                    gpsUtc = f[1].Length >= 6 ? f[1].Substring(0, 2) + ":" + f[1].Substring(2, 2) + ":" + f[1].Substring(4, 2) : "";
                    gpsLat = gpsQuality > 0 ? NmeaDegrees(f[2], f[3], 2) : "";
                    gpsLon = gpsQuality > 0 ? NmeaDegrees(f[4], f[5], 3) : "";
                    lblUTC.Text = gpsUtc;
                    lblCurrentLat.Text = gpsLat;
                    lblCurrentLon.Text = gpsLon;
                    lblQuality.Text = gpsQuality == 0 ? "No fix" : gpsQuality == 2 ? "DGPS" : "GPS";
                    lblGPSm.Text = NmeaInt(f[7]).ToString() + " satellites";
                    break;
                case "RMC":
                    if (f[9].Length == 6)
                        gpsDate = "20" + f[9].Substring(4, 2) + "/" + f[9].Substring(2, 2) + "/" + f[9].Substring(0, 2);
                    break;
                case "GSV":
                    if (f[2] == "1")
                        gpsSatellitesIn = new List<MarkerReportGPS>();
                    for (int i = 4; i + 3 < f.Length; i += 4)
                        gpsSatellitesIn.Add(new MarkerReportGPS(NmeaInt(f[i]), NmeaInt(f[i + 1]), NmeaInt(f[i + 2]), NmeaInt(f[i + 3])));
                    if (f[2] == f[1])
                        gpsSatellites = gpsSatellitesIn;
                    break;
            }
        }

        /// <summary>ddmm.mmmm (dddmm.mmmm for longitude) and its hemisphere as signed decimal degrees.</summary>
        private static string NmeaDegrees(string value, string hemisphere, int degreeDigits)
        {
            double deg = int.Parse(value.Substring(0, degreeDigits)) +
                double.Parse(value.Substring(degreeDigits), CultureInfo.InvariantCulture) / 60.0;
            if (hemisphere == "S" || hemisphere == "W")
                deg = -deg;
            return deg.ToString("0.000000", CultureInfo.InvariantCulture);
        }

        private static short NmeaInt(string value)
        {
            return value == "" ? (short)0 : short.Parse(value);
        }

        /// <summary>One log row: the fix, antenna direction, ground height and the averaged channel powers.</summary>
        private void AddLogPoint()
        {
            StringBuilder cp = new StringBuilder();
            float[] powers = GlobalPowerValues ?? new float[0];
            for (int i = 0; i < powers.Length; i++)
                cp.Append(i == 0 ? "" : " ").Append(powers[i].ToString("0.0", CultureInfo.InvariantCulture));
            GPS_CPMeasureLog row = new GPS_CPMeasureLog(gpsLon, gpsLat, (gpsDate + " " + gpsUtc).Trim(),
                CP_StepDeg.UiVal.ToString(), Ground_Height.UiVal.ToString(), cp.ToString());
            row.Mode = "CP";
            LogList.Add(row);
            counterLog++;
            LastLogTime = DateTime.Now;
            int r = gridCPmaplog.Rows.Add(new object[] { counterLog, row.Mode, row.TimeUTC, row.YCoord, row.XCoord, row.AntDir, row.GroundHeight, row.CPval });
            gridCPmaplog.FirstDisplayedScrollingRowIndex = r;
        }

        private void ShowLogStatus()
        {
            lblGPSLogActive.Text = LogProcessStatus == GPSProcessStatus.IDLE ? "OFF" :
                LogProcessStatus.ToString() + " " + counterLog.ToString() + " points";
            // The START/STOP header key follows the log, whichever way it was started or stopped.
            if (LogProcessStatus == GPSProcessStatus.RUN)
            {
                BtnH2.Text = "STOP";
                BtnH2.BackColor = Color.Yellow;
                BtnH2.ForeColor = Color.Black;
            }
            else if (LogProcessStatus == GPSProcessStatus.IDLE)
            {
                BtnH2.Text = "START";
                BtnH2.BackColor = Color.DimGray;
                BtnH2.ForeColor = Color.White;
                BtnH3.BackColor = Color.DimGray;
                BtnH3.ForeColor = Color.White;
            }
        }

        /// <summary>
        /// Writes the log as comma-separated text: "!" header lines (instrument, date, settings,
        /// column names), then one line a row.
        /// </summary>
        private void SaveLog(string pathfile)
        {
            try
            {
                StringBuilder msg = new StringBuilder();
                msg.AppendLine("!" + DeviceInfoHw.Company + " ," + DeviceInfoHw.NameProduct + " ," + DeviceInfoHw.SerialNumber);
                msg.AppendLine("!Date: " + DateTime.Now.ToString("yyyy/MM/dd, HH:mm:ss", CultureInfo.InvariantCulture));
                msg.AppendLine("!GPS CP log: Center Freq MHz " + CenterFreqManual.UiVal.ToString(CultureInfo.InvariantCulture) +
                    ", Antenna: " + AntennaModel + ", Operator: " + Operator + ", Company: " + Company);
                msg.AppendLine("!ID, MODE, UTC, Latitude, Longitude, AntDir, GroundHeight, CP(dBm)");
                for (int i = 0; i < LogList.Count; i++)
                {
                    GPS_CPMeasureLog row = LogList[i];
                    msg.AppendLine(string.Join(",", (i + 1).ToString(), row.Mode, row.TimeUTC, row.YCoord, row.XCoord, row.AntDir, row.GroundHeight, row.CPval));
                }
                Directory.CreateDirectory(Path.GetDirectoryName(pathfile));
                File.WriteAllText(pathfile, msg.ToString());
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "SaveLog", MessageBoxButtons.OK);
            }
        }

        /// <summary>The GPS report: the log it closes and the satellites the receiver sees.</summary>
        private void ShowGpsReport()
        {
            string logo = Path.GetDirectoryName(Application.ExecutablePath) + @"\logo.jpg";
            ReportParamGPS param = new ReportParamGPS(DeviceInfoHw.NameProduct + "  Report Ver 1.02", "file:///" + logo,
                "GPS MAP REPORT", (fileLogSelected ? Path.GetFileName(LogFilePath) + ", " : "") + counterLog.ToString() + " points",
                DateTime.Now.ToLongDateString());
            ReportViewerForm6 report = new ReportViewerForm6(param, gpsSatellites, EnableOnScreenKeyboard, ReportDir);
            report.ShowDialog();
        }
    }
}
