using Stubs;

namespace mcl_pm64
{
    /// <summary>
    /// Stand-in for the USB power sensor's driver (mcl_pm64.usb_pm). The sensor is found unless
    /// VECTOR_SIM_POWER_SENSOR is 0, and reads the level of the simulated carrier (dBm).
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

        public double ReadPower()
        {
            return Simulation.CarrierDbm;
        }

        public void CloseConnection()
        {
            open = false;
        }
    }
}
