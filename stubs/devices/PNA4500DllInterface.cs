using System;
using System.IO;
using System.Numerics;
using System.Text;
using Stubs;

namespace PNA4500DllInterface
{
    /// <summary>
    /// Stand-in for the instrument's interface DLL (PNA4500DllInterfaceClass): the VNA and receiver
    /// hardware behind DecodeCmdVNALib. Each command code the forms send gets the reply its callers
    /// decode, computed from the request, the state the earlier commands left (sweep table,
    /// calibration steps, tuning, levels) and the simulated load and signal (Stubs.Simulation).
    /// A reply replaces buf and sets len to its length; a command that only takes data sets len to
    /// the bytes it took. A negative result is an error. The options bought with the instrument are
    /// none (0, 0): the program cannot write them, only a test through SetPurchasedOptions.
    /// This file: identity, options, sweep, calibration and DTF; the receiver part is in
    /// PNA4500DllInterface.Receiver.cs.
    /// </summary>
    public static partial class PNA4500DllInterfaceClass
    {
        private static readonly object sync = new object();
        private static byte purchasedOption1, purchasedOption2;
        private static DateTime started = DateTime.Now;

        // output level at 0 dB attenuation (dBm) and the largest attenuation (dB) of the source
        private const int OutputLevelAt0dB = 0;
        private const int MaxAttenuation = 50;

        // sweep state (command 4)
        private static uint[] sweepTable = new uint[0];
        private static int pointTimeUs, attenuation, calStatusByte;
        private static DateTime sweepStart = DateTime.Now;
        private static int vnaStatus;          // bit 0: the standard asked for has been measured

        // calibration (command 6): the standard being measured (1 open, 2 short, 3 load, 4 through),
        // the raw sweeps of the standards, and the corrections made from them
        private static int pendingStandard;
        private static readonly double[][] standardFrequencies = new double[5][];
        private static readonly Complex[][] standardSweeps = new Complex[5][];
        private static Correction userS11, factoryS11, userS21, factoryS21;

        public static int StartHwManagemt()
        {
            lock (sync) started = DateTime.Now;
            return 0;
        }

        public static int StopHwManagemt()
        {
            return 0;
        }

        /// <summary>Sets the option bytes the instrument reports as bought. For tests only.</summary>
        public static void SetPurchasedOptions(byte option1, byte option2)
        {
            lock (sync)
            {
                purchasedOption1 = option1;
                purchasedOption2 = option2;
            }
        }

        public static int DecodeCmdVNALib(int cmd, ref byte[] buf, ref int len)
        {
            lock (sync)
            {
                switch (cmd)
                {
                    case 4: case VNA_CMD_SET_TARATURA_ON: case VNA_CMD_SET_TARATURA_OFF:
                        return SetSweepTable(cmd, ref buf, ref len);
                    case 5: return ReadSweep(ref buf, ref len);
                    case 6: return StartCalibration(BitConverter.ToInt32(buf, 0), buf, ref len);
                    case 7:
                        vnaStatus &= ~BitConverter.ToInt32(buf, 0);
                        return Taken(buf, ref len);
                    case 8: case 20: case 22: case 25: // measurement, init, external I/O, FPGA output set-ups
                        return Taken(buf, ref len);
                    case 11: return Answer(ref buf, ref len, BitConverter.GetBytes(MinMeasTime(buf)), 0);
                    case 12: return SetFrequencyAndLevel(buf, ref len);
                    case 13: return CalibrationBreakpoints(ref buf, ref len);
                    case 14: return Answer(ref buf, ref len, Block(w => { w.Write(OutputLevelAt0dB); w.Write(MaxAttenuation); }), 0);
                    case 16: return Answer(ref buf, ref len, IdentityBlock(), 0);
                    case 18:
                        byte[] serial = Encoding.ASCII.GetBytes(Simulation.Setting("VECTOR_SIM_VEM_SERIAL", "V00001"));
                        return Answer(ref buf, ref len, serial, serial.Length);
                    case 40: return Answer(ref buf, ref len, Block(w => { w.Write(2); w.Write(purchasedOption1); w.Write(purchasedOption2); }), 0);
                    case 41: return -1; // the options stay as bought
                    case 132: return DtfCalculation(ref buf, ref len);
                    default: return ReceiverCommand(cmd, ref buf, ref len);
                }
            }
        }

        #region replies

        private static int Answer(ref byte[] buf, ref int len, byte[] reply, int result)
        {
            buf = reply;
            len = reply.Length;
            return result;
        }

        private static int Taken(byte[] buf, ref int len)
        {
            len = buf.Length;
            return 0;
        }

        private static byte[] Block(Action<BinaryWriter> write)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                write(writer);
                writer.Flush();
                return stream.ToArray();
            }
        }

        private static void PutText(byte[] block, int offset, int size, string text)
        {
            byte[] ascii = Encoding.ASCII.GetBytes(text);
            Array.Copy(ascii, 0, block, offset, Math.Min(ascii.Length, size - 1));
        }

        #endregion

        /// <summary>
        /// The 106-byte identity: VID 0, PID 2, serial 4, name 36, company 52, model 68 (zero
        /// terminated), format 84, USB/HW/FPGA versions 88/92/96, options 100/101, DLL version 102.
        /// </summary>
        private static byte[] IdentityBlock()
        {
            byte[] block = new byte[106];
            Array.Copy(BitConverter.GetBytes((ushort)0x04B4), 0, block, 0, 2);
            Array.Copy(BitConverter.GetBytes((ushort)0x1004), 0, block, 2, 2);
            PutText(block, 4, 32, Simulation.Setting("VECTOR_SIM_SERIAL", "SIM0001"));
            PutText(block, 36, 16, Simulation.Setting("VECTOR_SIM_NAME", "VECTOR"));
            PutText(block, 52, 16, Simulation.Setting("VECTOR_SIM_COMPANY", "StandIn"));
            PutText(block, 68, 16, "SIM");
            Array.Copy(BitConverter.GetBytes(1), 0, block, 84, 4);
            for (int offset = 88; offset <= 96; offset += 4)
                Array.Copy(BitConverter.GetBytes(1.0f), 0, block, offset, 4);
            block[100] = purchasedOption1;
            block[101] = purchasedOption2;
            Array.Copy(BitConverter.GetBytes(1.0f), 0, block, 102, 4);
            return block;
        }

        /// <summary>Shortest time per point (us) for the IF bandwidth in the request: the last int (bandwidth alone, or config then bandwidth).</summary>
        private static uint MinMeasTime(byte[] request)
        {
            int bandwidth = BitConverter.ToInt32(request, request.Length >= 8 ? 4 : 0);
            return bandwidth > 0 ? (uint)Math.Ceiling(10 + 2e6 / bandwidth) : 1000u;
        }

        /// <summary>Frequencies where the hardware switches band (VECTOR_SIM_BAND_EDGES_MHZ): an int count, then one UInt64 (Hz) each.</summary>
        private static int CalibrationBreakpoints(ref byte[] buf, ref int len)
        {
            double[] edges = Simulation.ListSetting("VECTOR_SIM_BAND_EDGES_MHZ", "");
            return Answer(ref buf, ref len, Block(w =>
            {
                w.Write(edges.Length);
                foreach (double edge in edges) w.Write((ulong)Math.Round(edge * 1e6));
            }), 0);
        }

        #region sweep and calibration

        /// <summary>
        /// Sweep table: seven ints (meas, traces, sweep time, point time in us, attenuation, mask,
        /// filter), the calibration status byte (S11 low nibble, S21 high: 1 uncal, 2 cal), the point
        /// count at 29, then one UInt32 (Hz) per point. The reply is one status byte.
        /// </summary>
        private static int SetSweepTable(int cmd, ref byte[] buf, ref int len)
        {
            int points = BitConverter.ToInt32(buf, 29);
            sweepTable = new uint[points];
            for (int i = 0; i < points; i++)
                sweepTable[i] = BitConverter.ToUInt32(buf, 33 + 4 * i);
            pointTimeUs = BitConverter.ToInt32(buf, 12);
            attenuation = BitConverter.ToInt32(buf, 16);
            calStatusByte = buf[28];
            sweepStart = DateTime.Now;
            if (points > 0)
                tuneHz = (sweepTable[0] + (double)sweepTable[points - 1]) / 2;
            return Answer(ref buf, ref len, new byte[] { TaraturaSweep(cmd) }, 0);
        }

        /// <summary>
        /// Sweep data: status, last point index, count (6 blocks of N points) and, once a sweep has
        /// taken N times the point time, the blocks S11, S21, S22, S12, Ref, Meas as (linear
        /// magnitude, phase in rad) float pairs. Before then the count is 0.
        /// </summary>
        private static int ReadSweep(ref byte[] buf, ref int len)
        {
            int n = sweepTable.Length;
            double duration = n * Math.Max(pointTimeUs, 1) / 1000.0;
            double elapsed = (DateTime.Now - sweepStart).TotalMilliseconds;
            if (n == 0 || elapsed < duration)
            {
                int cursor = n == 0 ? 0 : (int)(n * elapsed / duration);
                return Answer(ref buf, ref len, Block(w => { w.Write(vnaStatus); w.Write(cursor); w.Write(0); }), 0);
            }

            Complex[] raw11 = new Complex[n], raw21 = new Complex[n];
            double[] frequencies = new double[n];
            for (int i = 0; i < n; i++)
            {
                double f = frequencies[i] = sweepTable[i];
                Complex load = pendingStandard == 1 ? 1 : pendingStandard == 2 ? -1 : pendingStandard == 3 ? 0 : Simulation.S11(f);
                raw11[i] = Directivity(f) + ReflectionTracking(f) * load / (1 - SourceMatch(f) * load);
                raw21[i] = TransmissionTracking(f) * (pendingStandard == 4 ? 1 : Simulation.S21(f));
            }
            if (pendingStandard != 0)
            {
                standardFrequencies[pendingStandard] = frequencies;
                standardSweeps[pendingStandard] = pendingStandard == 4 ? raw21 : raw11;
                pendingStandard = 0;
                vnaStatus |= 1;
            }
            Correction s11 = Pick(calStatusByte & 0x0F, userS11, factoryS11);
            Correction s21 = Pick(calStatusByte >> 4, userS21, factoryS21);
            double incident = Math.Pow(10, (OutputLevelAt0dB - attenuation) / 20.0);
            sweepStart = DateTime.Now;
            return Answer(ref buf, ref len, Block(w =>
            {
                w.Write(vnaStatus); w.Write(n - 1); w.Write(6 * n);
                for (int i = 0; i < n; i++) Pair(w, s11 == null ? raw11[i] : s11.Reflection(frequencies[i], raw11[i]));
                for (int i = 0; i < n; i++) Pair(w, s21 == null ? raw21[i] : s21.Transmission(frequencies[i], raw21[i]));
                for (int i = 0; i < n; i++) Pair(w, Simulation.S22(frequencies[i]));
                for (int i = 0; i < n; i++) Pair(w, Simulation.S21(frequencies[i]));
                for (int i = 0; i < n; i++) Pair(w, incident);
                for (int i = 0; i < n; i++) Pair(w, incident * raw11[i]);
            }), 0);
        }

        private static void Pair(BinaryWriter w, Complex value)
        {
            w.Write((float)value.Magnitude);
            w.Write((float)value.Phase);
        }

        private static Correction Pick(int nibble, Correction user, Correction factory)
        {
            return nibble == 2 ? (user ?? factory) : nibble == 1 ? factory : null;
        }

        // the error terms of the simulated hardware, removed by a calibration
        private static Complex Directivity(double f) { return Complex.FromPolarCoordinates(0.03, -2 * Math.PI * f * 0.3e-9); }
        private static Complex SourceMatch(double f) { return Complex.FromPolarCoordinates(0.05, -2 * Math.PI * f * 0.5e-9); }
        private static Complex ReflectionTracking(double f) { return Complex.FromPolarCoordinates(0.92, -2 * Math.PI * f * 2e-9); }
        private static Complex TransmissionTracking(double f) { return Complex.FromPolarCoordinates(0.9, -2 * Math.PI * f * 3e-9); }

        /// <summary>
        /// Calibration word: type in bits 0-7 (1 measure a standard, 2 done as factory, 3 done as
        /// user), measurement mask in bits 8-15 (1 S11, 2 S21), standard from bit 16 (1 open,
        /// 2 short, 3 load, 4 through). A standard is measured on a fresh sweep.
        /// </summary>
        private static int StartCalibration(int word, byte[] buf, ref int len)
        {
            int type = word & 0xFF, mask = (word >> 8) & 0xFF, standard = word >> 16;
            if (type == 1 && standard >= 1 && standard <= 4)
            {
                pendingStandard = standard;
                sweepStart = DateTime.Now;
            }
            else if (type == 2 || type == 3)
            {
                if ((mask & 1) != 0 && standardSweeps[1] != null && standardSweeps[2] != null && standardSweeps[3] != null)
                {
                    Correction c = Correction.FromOpenShortLoad(standardFrequencies, standardSweeps);
                    if (type == 3) userS11 = c; else factoryS11 = c;
                }
                if ((mask & 2) != 0 && standardSweeps[4] != null)
                {
                    Correction c = new Correction { F = standardFrequencies[4], Tracking = standardSweeps[4] };
                    if (type == 3) userS21 = c; else factoryS21 = c;
                }
            }
            else
            {
                return -1;
            }
            return Taken(buf, ref len);
        }

        /// <summary>Error terms per frequency and the correction they give (3-term for S11, tracking for S21).</summary>
        private sealed class Correction
        {
            internal double[] F;
            internal Complex[] Directivity, SourceMatch, Tracking;

            internal static Correction FromOpenShortLoad(double[][] f, Complex[][] raw)
            {
                Correction c = new Correction { F = f[1] };
                int n = c.F.Length;
                c.Directivity = new Complex[n];
                c.SourceMatch = new Complex[n];
                c.Tracking = new Complex[n];
                for (int i = 0; i < n; i++)
                {
                    Complex load = At(f[3], raw[3], c.F[i]);
                    Complex open = raw[1][i] - load, shrt = At(f[2], raw[2], c.F[i]) - load;
                    c.Directivity[i] = load;
                    c.SourceMatch[i] = (open + shrt) / (open - shrt);
                    c.Tracking[i] = open * (1 - c.SourceMatch[i]);
                }
                return c;
            }

            internal Complex Reflection(double f, Complex measured)
            {
                Complex x = measured - At(F, Directivity, f);
                return x / (At(F, Tracking, f) + At(F, SourceMatch, f) * x);
            }

            internal Complex Transmission(double f, Complex measured)
            {
                return measured / At(F, Tracking, f);
            }

            /// <summary>Linear interpolation over ascending frequencies, held at the ends.</summary>
            private static Complex At(double[] f, Complex[] v, double x)
            {
                int i = Array.BinarySearch(f, x);
                if (i >= 0) return v[i];
                i = ~i;
                if (i == 0) return v[0];
                if (i == f.Length) return v[f.Length - 1];
                return v[i - 1] + (v[i] - v[i - 1]) * ((x - f[i - 1]) / (f[i] - f[i - 1]));
            }
        }

        #endregion

        /// <summary>
        /// Distance to fault: the request is an int N, an int window (0 none, 1 Hann), N floats of
        /// S11 magnitude (dB) and N floats of phase (degrees) over equally spaced frequencies. The
        /// reply, in a buffer of the same length, is N and the window again, then N doubles: the
        /// windowed inverse transform in dB at round-trip times k / span (bin k is k times the
        /// resolution c * vf / (2 * span) that the form derives from its own range and velocity factor).
        /// </summary>
        private static int DtfCalculation(ref byte[] buf, ref int len)
        {
            int n = BitConverter.ToInt32(buf, 0), window = BitConverter.ToInt32(buf, 4);
            if (n < 2 || buf.Length < 8 + 8 * n)
                return -1;
            Complex[] weighted = new Complex[n];
            double weightSum = 0;
            for (int k = 0; k < n; k++)
            {
                double weight = window == 1 ? 0.5 * (1 - Math.Cos(2 * Math.PI * k / (n - 1))) : 1;
                double magnitude = Math.Pow(10, BitConverter.ToSingle(buf, 8 + 4 * k) / 20);
                double phase = BitConverter.ToSingle(buf, 8 + 4 * (n + k)) * Math.PI / 180;
                weighted[k] = weight * Complex.FromPolarCoordinates(magnitude, phase);
                weightSum += weight;
            }
            Complex[] turn = new Complex[n - 1];
            for (int i = 0; i < n - 1; i++)
                turn[i] = Complex.FromPolarCoordinates(1, 2 * Math.PI * i / (n - 1));
            byte[] reply = new byte[buf.Length];
            Array.Copy(buf, reply, 8);
            for (int m = 0; m < n; m++)
            {
                Complex sum = 0;
                for (int k = 0; k < n; k++)
                    sum += weighted[k] * turn[(int)((long)k * m % (n - 1))];
                double level = 20 * Math.Log10(Math.Max(sum.Magnitude / weightSum, 1e-10));
                Array.Copy(BitConverter.GetBytes(level), 0, reply, 8 + 8 * m, 8);
            }
            return Answer(ref buf, ref len, reply, 0);
        }
    }
}
