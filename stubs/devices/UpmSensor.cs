using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using FTD2XX_NET;

namespace Stubs
{
    /// <summary>
    /// Stand-in for the serial power sensor ("UPM") behind an FTDI USB-serial chip: the peer
    /// stream that the FTDI stand-in opens. It is on the line unless VECTOR_SIM_UPM_SENSOR is 0.
    /// It takes ';'-ended ASCII commands and answers them from the simulated carrier level
    /// (with a reading noise of +-0.05 dB):
    /// SM0 stops the sample stream, SMn starts it (both echoed as "SMn;"); SA1xx starts it and
    /// SA0xx stops it; HI gives the identity (firmware, serial number, model); VSx the firmware
    /// of part x; RP one reading ("RP" dBm "," mW); FS sets the frequency (12 digits, Hz); AS
    /// the sampling (7 digits rate in Hz, 5 digits samples per point). SE and TE (service
    /// access, temperature compensation) are taken with nothing to simulate. While streaming
    /// it sends one sample a point period (samples / rate): "PW" and the level in hundredths of
    /// a dB, signed, 5 characters.
    /// </summary>
    internal class UpmSensor : Stream
    {
        internal static readonly SerialDevice Device = new SerialDevice
        {
            Description = "UPM POWER SENSOR",
            SerialNumber = "UPM00001",
            Present = () => Simulation.Setting("VECTOR_SIM_UPM_SENSOR", 1) != 0,
            Open = () => new UpmSensor()
        };

        private const string Firmware = "1.02.07";
        private const string Model = "UPM-SIM 50 MHz - 3 GHz";
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        private readonly object sync = new object();
        private readonly StringBuilder toHost = new StringBuilder();
        private readonly Random noise = new Random();
        private readonly Stopwatch clock = new Stopwatch();
        private string fromHost = "";
        private bool closed, streaming;
        private int rateHz = 100000, samplesPerPoint = 200;
        private long frequencyHz = 3000000000, sent;
        private Thread sampler;

        private double Level()
        {
            return Simulation.CarrierDbm + (noise.NextDouble() - 0.5) * 0.1;
        }

        private void Reply(string text)
        {
            toHost.Append(text).Append(';');
            Monitor.PulseAll(sync);
        }

        private void Command(string cmd)
        {
            string code = cmd.Length >= 2 ? cmd.Substring(0, 2) : cmd;
            string arg = cmd.Length > 2 ? cmd.Substring(2) : "";
            int rate, samples;
            switch (code)
            {
                case "SM":
                    SetStreaming(arg != "0");
                    Reply("SM" + (arg.Length > 0 ? arg.Substring(0, 1) : "0"));
                    break;
                case "SA":
                    SetStreaming(arg.StartsWith("1"));
                    break;
                case "HI":
                    Reply("HI" + Firmware + "," + Device.SerialNumber.PadRight(16) + "," + Model.PadRight(32));
                    break;
                case "VS":
                    Reply("VS" + arg + Firmware);
                    break;
                case "RP":
                    double dbm = Level();
                    Reply("RP" + Math.Max(-99.99, Math.Min(99.99, dbm)).ToString("+00.00;-00.00", Inv) + "," + Math.Pow(10, dbm / 10).ToString("0.00E+000", Inv));
                    break;
                case "FS":
                    long.TryParse(arg, out frequencyHz);
                    break;
                case "AS":
                    if (arg.Length == 12 && int.TryParse(arg.Substring(0, 7), out rate) && int.TryParse(arg.Substring(7), out samples) && rate > 0 && samples > 0)
                    {
                        rateHz = rate;
                        samplesPerPoint = samples;
                        SetStreaming(streaming);
                    }
                    break;
            }
        }

        /// <summary>Starts (again, from now) or stops the sample stream.</summary>
        private void SetStreaming(bool on)
        {
            streaming = on;
            sent = 0;
            clock.Restart();
            if (on && sampler == null)
            {
                sampler = new Thread(Sample);
                sampler.IsBackground = true;
                sampler.Start();
            }
        }

        /// <summary>Sends the samples that are due; those the host leaves unread past 64 KB are lost.</summary>
        private void Sample()
        {
            lock (sync)
            {
                while (!closed)
                {
                    if (streaming)
                    {
                        long due = (long)(clock.Elapsed.TotalMilliseconds * rateHz / samplesPerPoint / 1000);
                        for (; sent < due && toHost.Length < 65536; sent++)
                        {
                            int hundredths = (int)Math.Round(Math.Max(-99.99, Math.Min(99.99, Level())) * 100);
                            toHost.Append("PW").Append(hundredths.ToString("+0000;-0000", Inv)).Append(';');
                        }
                        sent = due;
                        Monitor.PulseAll(sync);
                    }
                    Monitor.Wait(sync, 10);
                }
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            lock (sync)
            {
                while (toHost.Length == 0 && !closed)
                    Monitor.Wait(sync);
                int n = Math.Min(count, toHost.Length);
                Encoding.ASCII.GetBytes(toHost.ToString(0, n), 0, n, buffer, offset);
                toHost.Remove(0, n);
                return n;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            lock (sync)
            {
                if (closed) throw new IOException("The sensor is closed.");
                fromHost += Encoding.ASCII.GetString(buffer, offset, count);
                int end;
                while ((end = fromHost.IndexOf(';')) >= 0)
                {
                    Command(fromHost.Substring(0, end));
                    fromHost = fromHost.Substring(end + 1);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            lock (sync)
            {
                closed = true;
                toHost.Clear();
                Monitor.PulseAll(sync);
            }
            base.Dispose(disposing);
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
