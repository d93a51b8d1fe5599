using System;
using System.IO;
using Stubs;
using Rotor = PNA4500RotoreInterface.PNA4500RotoreInterfaceClass;

namespace PNA4500DllInterface
{
    /// <summary>
    /// Stand-in for the instrument's interface DLL, receiver part: tuning, spectrum, panorama and
    /// channel powers, the level adjustment ("taratura") and the TETRA decoder, all computed from the
    /// simulated carrier (Stubs.Simulation, a TETRA carrier 18 kHz wide) as it reaches the tuned
    /// receiver; its power falls into the spectrum bins and channels it overlaps. Frequencies in the
    /// spectrum requests are offsets from the tuning when the start is negative, absolute (Hz)
    /// otherwise. Levels go out as 50 - dBm (1 byte), (50 - dBm) * 100 (2 bytes; spectrum points
    /// unsigned, channel powers signed) or dBm as a float (4 bytes).
    /// </summary>
    public static partial class PNA4500DllInterfaceClass
    {
        private const int VNA_CMD_SET_TARATURA_ON = 32;
        private const int VNA_CMD_SET_TARATURA_OFF = 33;

        // The TETRA form sends these two ids, which no file of the program defines; the stand-in
        // answers them under these values.
        public const int VNA_GET_TETRA_DECODE = 28;
        public const int VNA_GET_STATISTICS_TETRA = 29;

        private const int TrueIf1Hz = 728000000;
        private const double CalibrationToneHz = 400e6, CalibrationToneDbm = -40;
        private const double TetraChannelBandwidth = 18000, TetraSlotMs = 85.0 / 6;
        private const int DefaultChannelStep = 25000;

        private static double tuneHz;
        private static int if1Hz = TrueIf1Hz;
        private static float levelOffset;
        private static bool taratura;
        private static short taraturaFreqError, taraturaLevelError;

        // spectrum set-up (command 38)
        private static int spanStart, spanStop, cpBandwidth, cpStep, spectrumPoints;
        private static double[] peakHold;

        private static int ReceiverCommand(int cmd, ref byte[] buf, ref int len)
        {
            switch (cmd)
            {
                case 19: return ReadSpectrum(ref buf, ref len, BitConverter.ToInt32(buf, 4), BitConverter.ToInt32(buf, 8), BitConverter.ToUInt16(buf, 14), false);
                case 21:
                    tuneHz = BitConverter.ToDouble(buf, 4);
                    return Taken(buf, ref len);
                case 23: return ReadSpectrum(ref buf, ref len, BitConverter.ToInt32(buf, 4), BitConverter.ToInt32(buf, 8), BitConverter.ToUInt16(buf, 16), true);
                case 26:
                    if1Hz = BitConverter.ToInt32(buf, 0);
                    levelOffset = BitConverter.ToSingle(buf, 4);
                    return Taken(buf, ref len);
                case 27: return Answer(ref buf, ref len, Block(w => { w.Write(if1Hz); w.Write(levelOffset); w.Write((int)CalibrationToneHz); }), 0);
                case 34: return Answer(ref buf, ref len, Block(w => { w.Write(taraturaFreqError); w.Write(taraturaLevelError); }), 0);
                case 35: case 36: return Taken(buf, ref len); // the probe's signal on/off
                case 37: return ReadSpectrum(ref buf, ref len, BitConverter.ToInt32(buf, 4), BitConverter.ToInt32(buf, 8), 2, false);
                case 38: return SpectrumParams(ref buf, ref len);
                case VNA_GET_TETRA_DECODE: return TetraDecode(ref buf, ref len);
                case VNA_GET_STATISTICS_TETRA: return TetraStatistics(ref buf, ref len);
                default: return -1;
            }
        }

        /// <summary>Frequency and level (type, UInt32 Hz, DDS, DAC): the CW frequency, which the receiver is tuned to.</summary>
        private static int SetFrequencyAndLevel(byte[] buf, ref int len)
        {
            uint frequency = BitConverter.ToUInt32(buf, 1);
            if (frequency > 0)
                tuneHz = frequency;
            return Taken(buf, ref len);
        }

        /// <summary>
        /// The adjustment: while a sweep table sent with command 32 is in force the receiver sees
        /// the internal reference tone; command 33 ends it, keeps the tone's frequency (Hz) and
        /// level (dB * 100) errors for command 34 and answers bit 0 when the tone was not within
        /// 50 kHz of the tuning, bit 1 when its level was more than 10 dB off.
        /// </summary>
        private static byte TaraturaSweep(int cmd)
        {
            if (cmd == VNA_CMD_SET_TARATURA_ON)
            {
                taratura = true;
                return 0;
            }
            if (cmd != VNA_CMD_SET_TARATURA_OFF || !taratura)
                return 0;
            double hz, dbm;
            Source(out hz, out dbm);
            taratura = false;
            double freqError = hz - CalibrationToneHz, levelError = dbm - CalibrationToneDbm;
            taraturaFreqError = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(freqError)));
            taraturaLevelError = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(levelError * 100)));
            return (byte)((Math.Abs(hz - tuneHz) > 50000 ? 1 : 0) | (Math.Abs(levelError) > 10 ? 2 : 0));
        }

        /// <summary>What reaches the receiver: the carrier through the rotor's antenna, or the reference tone while adjusting, shifted by a wrong IF1 and the level offset.</summary>
        private static void Source(out double hz, out double dbm)
        {
            double width;
            Source(out hz, out dbm, out width);
        }

        private static void Source(out double hz, out double dbm, out double width)
        {
            width = taratura ? 1 : TetraChannelBandwidth;
            hz = taratura ? CalibrationToneHz : Simulation.CarrierHz;
            dbm = taratura ? CalibrationToneDbm : Simulation.CarrierDbm + Rotor.AntennaGainDb(Simulation.CarrierBearing);
            hz -= if1Hz - TrueIf1Hz;
            dbm += levelOffset;
        }

        private static double NoiseMwPerHz()
        {
            return Math.Pow(10, (Simulation.NoiseDbmPerHz + levelOffset) / 10);
        }

        private static double Absolute(int start)
        {
            return start < 0 ? tuneHz : 0;
        }

        /// <summary>
        /// Spectrum set-up: the 32-byte request holds length, FPGA config, flags, start, stop,
        /// channel bandwidth and step, then points (UInt16) and point size (no step: the default
        /// raster of 25 kHz channels, the TETRA one); the 24-byte one (no channels) start, stop at
        /// 12 and 16 and points at 20. The reply is the command id, a status
        /// and the spectrum point and channel counts the next reads return.
        /// </summary>
        private static int SpectrumParams(ref byte[] buf, ref int len)
        {
            bool withChannels = buf.Length >= 32;
            spanStart = BitConverter.ToInt32(buf, 12);
            spanStop = BitConverter.ToInt32(buf, 16);
            cpBandwidth = withChannels ? BitConverter.ToInt32(buf, 20) : 0;
            cpStep = withChannels ? BitConverter.ToInt32(buf, 24) : 0;
            if (withChannels && cpStep <= 0)
                cpStep = DefaultChannelStep;
            int points = BitConverter.ToUInt16(buf, withChannels ? 28 : 20);
            spectrumPoints = points > 0 ? points : 2048;
            peakHold = null;
            byte[] reply = Block(w => { w.Write(38); w.Write(0); w.Write(spectrumPoints); w.Write(ChannelCount()); });
            return Answer(ref buf, ref len, reply, reply.Length);
        }

        /// <summary>Channels of the step width across the set-up span, centred on it (the middle one at index count / 2); one channel of the whole span without a step.</summary>
        private static int ChannelCount()
        {
            return cpStep > 0 ? Math.Max(1, (spanStop - spanStart) / cpStep) : 1;
        }

        /// <summary>
        /// Spectrum read: an int count and the spectrum points over start..stop, for the TETRA
        /// spectrum a second trace holding the peaks since the set-up, then an int count and the
        /// channel powers. The result is the reply length.
        /// </summary>
        private static int ReadSpectrum(ref byte[] buf, ref int len, int start, int stop, int pointSize, bool withPeaks)
        {
            if (spectrumPoints == 0)
                return -1;
            double hz, dbm, band;
            Source(out hz, out dbm, out band);
            double carrier = Math.Pow(10, dbm / 10), noise = NoiseMwPerHz();
            int n = spectrumPoints;
            double lo = Absolute(start) + start, hi = Absolute(start) + stop;
            double bin = Math.Max(1, (hi - lo) / Math.Max(1, n - 1));
            double[] levels = new double[n];
            for (int i = 0; i < n; i++)
                levels[i] = 10 * Math.Log10(noise * bin + carrier * Overlap(lo + i * bin, bin, hz, band));
            if (withPeaks && (peakHold == null || peakHold.Length != n))
                peakHold = (double[])levels.Clone();
            for (int i = 0; withPeaks && i < n; i++)
                peakHold[i] = Math.Max(peakHold[i], levels[i]);

            int channels = ChannelCount();
            double centre = Absolute(spanStart) + (spanStart + spanStop) / 2.0;
            double width = cpStep > 0 ? (cpBandwidth > 0 ? cpBandwidth : cpStep) : spanStop - spanStart;
            byte[] reply = Block(w =>
            {
                w.Write(n);
                foreach (double level in levels) PutLevel(w, level, pointSize, false);
                if (withPeaks)
                {
                    w.Write(n);
                    foreach (double level in peakHold) PutLevel(w, level, pointSize, false);
                }
                w.Write(channels);
                for (int i = 0; i < channels; i++)
                {
                    double channelHz = cpStep > 0 ? centre + (i - channels / 2) * cpStep : centre;
                    double power = noise * width + carrier * Overlap(channelHz, width, hz, band);
                    PutLevel(w, 10 * Math.Log10(power), pointSize, true);
                }
            });
            return Answer(ref buf, ref len, reply, reply.Length);
        }

        /// <summary>Share of a carrier (centre, band) that falls into a window (centre, width).</summary>
        private static double Overlap(double windowHz, double width, double carrierHz, double band)
        {
            double inside = Math.Min(windowHz + width / 2, carrierHz + band / 2) - Math.Max(windowHz - width / 2, carrierHz - band / 2);
            return Math.Max(0, inside) / band;
        }

        private static void PutLevel(BinaryWriter w, double dbm, int size, bool signed)
        {
            double raw = (50 - dbm) * 100;
            if (size == 1)
                w.Write((byte)Math.Max(0, Math.Min(255, Math.Round(50 - dbm))));
            else if (size == 2 && signed)
                w.Write((short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(raw))));
            else if (size == 2)
                w.Write((ushort)Math.Max(0, Math.Min(ushort.MaxValue, Math.Round(raw))));
            else if (size == 4)
                w.Write((float)dbm);
            else
                w.Write(new byte[size]);
        }

        #region TETRA

        /// <summary>Signal to noise of the carrier in a TETRA channel; false when no cell can be decoded at the tuning (off channel, adjusting, or under 10 dB).</summary>
        private static bool CellInView(out double snrDb)
        {
            double hz, dbm;
            Source(out hz, out dbm);
            snrDb = dbm - (Simulation.NoiseDbmPerHz + levelOffset + 10 * Math.Log10(TetraChannelBandwidth));
            return !taratura && Math.Abs(hz - tuneHz) < 12500 && snrDb >= 10;
        }

        private static long SlotsSinceStart()
        {
            return (long)((DateTime.Now - started).TotalMilliseconds / TetraSlotMs);
        }

        /// <summary>TETRA carrier number on the 25 kHz raster from 300.0125 MHz.</summary>
        private static uint CarrierNumber(double hz)
        {
            return (uint)Math.Max(0, Math.Round((hz - 300.0125e6) / 25000));
        }

        /// <summary>
        /// The decoded cell: 15 UInt32 (DL usage, colour code, timeslot, frame, multiframe, MCC,
        /// MNC, carrier, DL Hz, UL Hz, SSCH count, MS max power, RX access level, LA, neighbour
        /// count), then per neighbour carrier, DL Hz, UL Hz, MCC, MNC, LA. Fails when no cell is in view.
        /// </summary>
        private static int TetraDecode(ref byte[] buf, ref int len)
        {
            double snr;
            if (!CellInView(out snr))
                return -1;
            long slot = SlotsSinceStart();
            uint mcc = (uint)Simulation.Setting("VECTOR_SIM_TETRA_MCC", 901);
            uint mnc = (uint)Simulation.Setting("VECTOR_SIM_TETRA_MNC", 1);
            uint la = (uint)Simulation.Setting("VECTOR_SIM_TETRA_LA", 1001);
            double carrierHz = Simulation.CarrierHz;
            double[] neighbours = Simulation.ListSetting("VECTOR_SIM_TETRA_NEIGHBOURS", "392.6125,393.0125");
            int count = Math.Min(neighbours.Length, 32);
            return Answer(ref buf, ref len, Block(w =>
            {
                w.Write(2u);                                   // DL usage: common control
                w.Write((uint)Simulation.Setting("VECTOR_SIM_TETRA_CC", 1));
                w.Write((uint)(slot % 4 + 1));
                w.Write((uint)(slot / 4 % 18 + 1));
                w.Write((uint)(slot / 72 % 60 + 1));
                w.Write(mcc); w.Write(mnc);
                w.Write(CarrierNumber(carrierHz));
                w.Write((uint)carrierHz); w.Write((uint)(carrierHz - 10e6));
                w.Write(0u);                                   // no secondary control channel
                w.Write(5u); w.Write(3u);                      // MS max power, minimum RX access level
                w.Write(la);
                w.Write((uint)count);
                for (int i = 0; i < count; i++)
                {
                    double hz = neighbours[i] * 1e6;
                    w.Write(CarrierNumber(hz)); w.Write((uint)hz); w.Write((uint)(hz - 10e6));
                    w.Write(mcc); w.Write(mnc); w.Write(la + (uint)i + 1);
                }
            }), 0);
        }

        /// <summary>Int64 slots since the start, then bit and frame error rates (percent * 100) from the carrier's signal to noise.</summary>
        private static int TetraStatistics(ref byte[] buf, ref int len)
        {
            double snr;
            double ber = CellInView(out snr) ? 0.5 * Math.Exp(-Math.Pow(10, snr / 10) / 2) : 0.5;
            double fer = 1 - Math.Pow(1 - ber, 30);
            return Answer(ref buf, ref len, Block(w =>
            {
                w.Write(SlotsSinceStart());
                w.Write((int)Math.Round(ber * 100 * 100));
                w.Write((int)Math.Round(fer * 100 * 100));
            }), 0);
        }

        #endregion
    }
}
