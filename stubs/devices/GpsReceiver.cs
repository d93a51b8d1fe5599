using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using FTD2XX_NET;

namespace Stubs
{
    /// <summary>
    /// Stand-in for the GPS receiver of GPS map mode, the device on the FTDI line described as
    /// "GPS RECEIVER" (there unless VECTOR_SIM_GPS is 0): an NMEA 0183 receiver that sends GGA
    /// (time, position, fix), RMC (date) and GSV (satellites in view) once a second. Its active
    /// antenna is fed through the chip's CBUS pins (CBUS0 3 V, CBUS1 5 V) and gives a fix only
    /// with the supply it needs. Position, time, satellites and antenna come from the
    /// VECTOR_SIM_GPS_* environment variables (README).
    /// </summary>
    internal class GpsReceiver : Stream, ICbusDevice
    {
        internal static readonly SerialDevice Device = new SerialDevice
        {
            Description = "GPS RECEIVER",
            SerialNumber = "GPS00001",
            Present = () => Simulation.Setting("VECTOR_SIM_GPS", 1) != 0,
            Open = () => new GpsReceiver()
        };

        private readonly object sync = new object();
        private readonly DateTime opened = DateTime.UtcNow;
        private DateTime nextFix = DateTime.MinValue;
        private byte[] pending = new byte[0];
        private int sent;
        private bool closed;

        public byte CbusPins { private get; set; }

        /// <summary>UTC now: VECTOR_SIM_GPS_UTC (e.g. 2024-05-01T10:00:00) plus the time since opening, else the clock.</summary>
        private DateTime Now()
        {
            DateTime start;
            string text = Simulation.Setting("VECTOR_SIM_GPS_UTC", "");
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out start)
                ? start + (DateTime.UtcNow - opened) : DateTime.UtcNow;
        }

        /// <summary>Waits for the next second's sentences; 0 bytes once closed.</summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            lock (sync)
            {
                while (sent == pending.Length && !closed)
                {
                    TimeSpan wait = nextFix - DateTime.UtcNow;
                    if (wait > TimeSpan.Zero)
                    {
                        Monitor.Wait(sync, wait);
                        continue;
                    }
                    pending = Encoding.ASCII.GetBytes(Sentences(Now()));
                    sent = 0;
                    nextFix = DateTime.UtcNow.AddSeconds(1);
                }
                int n = closed ? 0 : Math.Min(count, pending.Length - sent);
                Array.Copy(pending, sent, buffer, offset, n);
                sent += n;
                return n;
            }
        }

        protected override void Dispose(bool disposing)
        {
            lock (sync)
            {
                closed = true;
                Monitor.PulseAll(sync);
            }
            base.Dispose(disposing);
        }

        private string Sentences(DateTime utc)
        {
            double supply = (CbusPins & 2) != 0 ? 5 : (CbusPins & 1) != 0 ? 3 : 0;
            bool tracking = supply >= Simulation.Setting("VECTOR_SIM_GPS_ANTENNA_V", 3);
            int inView = (int)Simulation.Setting("VECTOR_SIM_GPS_SATELLITES", 8);
            bool fix = tracking && inView >= 4;
            string time = utc.ToString("HHmmss.00", CultureInfo.InvariantCulture);
            string lat = Coordinate(Simulation.Setting("VECTOR_SIM_GPS_LAT", 45.0), 2, "N", "S");
            string lon = Coordinate(Simulation.Setting("VECTOR_SIM_GPS_LON", 9.0), 3, "E", "W");
            StringBuilder text = new StringBuilder();
            text.Append(Sentence(fix ? string.Format("GPGGA,{0},{1},{2},1,{3:00},1.0,120.0,M,47.0,M,,", time, lat, lon, inView)
                                     : "GPGGA," + time + ",,,,,0,00,,,M,,M,,"));
            text.Append(Sentence(string.Format("GPRMC,{0},{1},{2},0.0,0.0,{3},,,A", time, fix ? "A" : "V", fix ? lat + "," + lon : ",,,",
                                               utc.ToString("ddMMyy", CultureInfo.InvariantCulture))));
            // The satellites go round the sky with the time of day, four to a GSV sentence.
            int minute = utc.Hour * 60 + utc.Minute, messages = Math.Max(1, (inView + 3) / 4);
            for (int m = 0; m < messages; m++)
            {
                string gsv = string.Format("GPGSV,{0},{1},{2:00}", messages, m + 1, inView);
                for (int k = 4 * m; k < Math.Min(inView, 4 * m + 4); k++)
                {
                    int elevation = 10 + (k * 37 + minute / 4) % 80, azimuth = (k * 47 + minute) % 360;
                    gsv += string.Format(",{0:00},{1:00},{2:000},{3}", 2 * k + 1, elevation, azimuth, tracking ? (30 + elevation / 4).ToString() : "");
                }
                text.Append(Sentence(gsv));
            }
            return text.ToString();
        }

        /// <summary>Degrees as ddmm.mmmm (dddmm.mmmm for longitude) and the hemisphere.</summary>
        private static string Coordinate(double degrees, int degreeDigits, string positive, string negative)
        {
            double a = Math.Abs(degrees), whole = Math.Floor(a);
            return whole.ToString(new string('0', degreeDigits), CultureInfo.InvariantCulture) +
                ((a - whole) * 60).ToString("00.0000", CultureInfo.InvariantCulture) + "," + (degrees < 0 ? negative : positive);
        }

        /// <summary>$, the body, * and the XOR of the body's characters in hex, CR LF.</summary>
        private static string Sentence(string body)
        {
            int sum = 0;
            foreach (char c in body)
                sum ^= c;
            return "$" + body + "*" + sum.ToString("X2") + "\r\n";
        }

        /// <summary>Commands to the receiver are taken and not acted on.</summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
