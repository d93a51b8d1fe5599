using System;
using Stubs;

namespace mcl_pm64
{
    /// <summary>
    /// Stand-in for the USB power sensor's driver (mcl_pm64.usb_pm). The sensor is found unless
    /// VECTOR_SIM_POWER_SENSOR is 0, and reads the level of the simulated carrier (dBm, or mW).
    /// </summary>
    public class usb_pm
    {
        private bool open;

        /// <summary>1 when a sensor was opened; its serial number comes back in SN.</summary>
        public short Open_Sensor(ref string SN)
        {
            if (Simulation.Setting("VECTOR_SIM_POWER_SENSOR", 1) == 0) return 0;
            open = true;
            SN = "PM0001";
            return 1;
        }

        public string GetSensorModelName()
        {
            return "PWR-SIM";
        }

        /// <summary>1 while the sensor is connected, 0 when lost.</summary>
        public short GetStatus()
        {
            return (short)(open && Simulation.Setting("VECTOR_SIM_POWER_SENSOR", 1) != 0 ? 1 : 0);
        }

        /// <summary>Measuring frequency (MHz); the simulated level is flat over frequency.</summary>
        public double Freq { get; set; }

        /// <summary>Readings in mW when set, else in dBm.</summary>
        public bool Format_mW { get; set; }

        public double ReadPower()
        {
            return Format_mW ? Math.Pow(10, Simulation.CarrierDbm / 10) : Simulation.CarrierDbm;
        }

        public void CloseConnection()
        {
            open = false;
        }
    }
}
