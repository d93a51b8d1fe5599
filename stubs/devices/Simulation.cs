using System;
using System.Globalization;
using System.IO;
using System.Numerics;

namespace Stubs
{
    /// <summary>
    /// Stand-in for the world outside the instrument, shared by the device stand-ins: one cable with
    /// a fault (or two antennas) as the load on the measurement ports, and one carrier as the
    /// received signal. The quantities come from environment variables (VECTOR_SIM_*, listed in the
    /// README), read at each use, so a try or a test sets them before or while a form runs.
    /// </summary>
    internal static class Simulation
    {
        private const double LightSpeed = 299792458.0;

        internal static double Setting(string name, double defaultValue)
        {
            double value;
            string text = Environment.GetEnvironmentVariable(name);
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        internal static string Setting(string name, string defaultValue)
        {
            string text = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(text) ? defaultValue : text;
        }

        /// <summary>A list of numbers separated by commas, e.g. "392.6125,393.0125"; empty by default.</summary>
        internal static double[] ListSetting(string name, string defaultValue)
        {
            string[] items = Setting(name, defaultValue).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            double[] values = new double[items.Length];
            for (int i = 0; i < items.Length; i++)
                values[i] = double.Parse(items[i].Trim(), CultureInfo.InvariantCulture);
            return values;
        }

        #region Load: a cable with a fault

        private static double CableLength { get { return Setting("VECTOR_SIM_CABLE_M", 40); } }
        private static double FaultDistance { get { return Math.Min(Setting("VECTOR_SIM_FAULT_M", 15), CableLength); } }
        private static double FaultGamma { get { return Math.Max(-1, Math.Min(1, Setting("VECTOR_SIM_FAULT_GAMMA", 0.3))); } }
        private static double EndGamma { get { return Math.Max(-1, Math.Min(1, Setting("VECTOR_SIM_END_GAMMA", 0))); } }

        /// <summary>One-way travel over the cable: loss growing with the root of the frequency, delay by the velocity factor.</summary>
        private static Complex Path(double frequencyHz, double metres)
        {
            double lossDb = Setting("VECTOR_SIM_CABLE_LOSS_DB", 10) / 100.0 * Math.Sqrt(frequencyHz / 1e9) * metres;
            double beta = 2 * Math.PI * frequencyHz / (Setting("VECTOR_SIM_CABLE_VF", 0.66) * LightSpeed);
            return Complex.FromPolarCoordinates(Math.Pow(10, -lossDb / 20), -beta * metres);
        }

        /// <summary>Reflection seen at port 1: the fault, then the cable's far end (single reflections).</summary>
        internal static Complex S11(double frequencyHz)
        {
            Complex toFault = Path(frequencyHz, FaultDistance), toEnd = Path(frequencyHz, CableLength);
            double fault = FaultGamma;
            return fault * toFault * toFault + (1 - fault * fault) * EndGamma * toEnd * toEnd;
        }

        /// <summary>Reflection seen from the far end: the end, then the fault.</summary>
        internal static Complex S22(double frequencyHz)
        {
            Complex toFault = Path(frequencyHz, CableLength - FaultDistance);
            double end = EndGamma;
            return end + (1 - end * end) * FaultGamma * toFault * toFault;
        }

        /// <summary>
        /// Transmission through the cable, less what the fault and the end reflect (S21 = S12). When
        /// VECTOR_SIM_ANTENNA_FILE names a file, the ports feed two antennas instead (the radiation
        /// pattern set-up): the link loss less the gain of the antenna under test at the angle it is
        /// turned to by hand, the number of degrees that a try or a test writes into that file.
        /// </summary>
        internal static Complex S21(double frequencyHz)
        {
            string antennaFile = Setting("VECTOR_SIM_ANTENNA_FILE", "");
            if (antennaFile != "")
                return Math.Pow(10, (CardioidDb(TurnedAngle(antennaFile)) - Setting("VECTOR_SIM_LINK_LOSS_DB", 40)) / 20);
            double fault = FaultGamma, end = EndGamma;
            return Math.Sqrt((1 - fault * fault) * (1 - end * end)) * Path(frequencyHz, CableLength);
        }

        private static double TurnedAngle(string file)
        {
            double degrees;
            try
            {
                return double.TryParse(File.ReadAllText(file).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out degrees) ? degrees : 0;
            }
            catch (IOException)
            {
                return 0;
            }
        }

        /// <summary>Gain (dB) of an antenna turned by the given degrees from its peak: a cardioid held at -30 dB.</summary>
        internal static double CardioidDb(double degrees)
        {
            return 20 * Math.Log10(Math.Max((1 + Math.Cos(degrees * Math.PI / 180)) / 2, 0.0316));
        }

        #endregion

        #region Signal: one carrier

        internal static double CarrierHz { get { return Setting("VECTOR_SIM_CARRIER_MHZ", 392.5125) * 1e6; } }

        /// <summary>Level of the carrier at the antenna input, in dBm.</summary>
        internal static double CarrierDbm { get { return Setting("VECTOR_SIM_CARRIER_DBM", -60); } }

        /// <summary>Direction the carrier arrives from, in degrees (seen by an antenna on the rotor).</summary>
        internal static double CarrierBearing { get { return Setting("VECTOR_SIM_CARRIER_BEARING_DEG", 0); } }

        /// <summary>Noise density at the receiver input, in dBm/Hz.</summary>
        internal static double NoiseDbmPerHz { get { return Setting("VECTOR_SIM_NOISE_DBM_HZ", -165); } }

        internal static double BatteryLevel { get { return Math.Max(0, Math.Min(100, Setting("VECTOR_SIM_BATTERY_LEVEL", 80))); } }

        #endregion
    }
}
