using System;
using Stubs;

namespace PNA4500batteryInteface
{
    /// <summary>
    /// Stand-in for the battery board's HID interface DLL (PNA4500batteryIntefaceClass). One board
    /// is found; each feature read returns the next of its two 64-byte reports, computed from the
    /// charge level (VECTOR_SIM_BATTERY_LEVEL, percent) and the mains (VECTOR_SIM_MAINS, 1 present).
    /// Report 0: firmware 2-3, flags 6 (0x01 charging, 0x02 discharging, 0x04 mains, 0x08 battery,
    /// 0x10 low), level 8, big-endian counters (charge/discharge time, seconds since opened), board
    /// state 37 (0x08 shutdown request). Report 1: floats (mV, degrees C) from byte 2, 4 bytes apart.
    /// </summary>
    public static class PNA4500batteryIntefaceClass
    {
        private static bool open;
        private static int nextReport;
        private static DateTime openedAt = DateTime.Now;

        public static int HIDInit()
        {
            return 0;
        }

        public static int HIDUnInit()
        {
            open = false;
            return 0;
        }

        public static int HIDFindDevices()
        {
            return 1;
        }

        /// <summary>1 when the board (index 0) is opened.</summary>
        public static int HIDOpen(int devIdx)
        {
            if (devIdx != 0) return 0;
            open = true;
            openedAt = DateTime.Now;
            return 1;
        }

        /// <summary>1 when a report was read into buf.</summary>
        public static int HIDGetFeatures(ref byte[] buf, int size)
        {
            if (!open || size < Constants.USB_PACKET_SIZE) return 0;
            int level = (int)Math.Round(Simulation.BatteryLevel);
            bool mains = Simulation.Setting("VECTOR_SIM_MAINS", 1) != 0;
            bool charging = mains && level < 100;
            uint seconds = (uint)(DateTime.Now - openedAt).TotalSeconds;
            buf = new byte[size];
            buf[Constants.FLAGS_RECORD] = (byte)nextReport;
            if (nextReport == 0)
            {
                buf[2] = 1;
                buf[Constants.FLAGS_1] = (byte)((charging ? 0x01 : 0) | (mains ? Constants.CHARGING_BIT : 0x02) | Constants.BAT_PRESENT_BIT | (level < 10 ? 0x10 : 0));
                buf[7] = (byte)(charging ? 1 : 0);
                buf[Constants.LEVEL_2] = (byte)level;
                PutBigEndian(buf, 9, charging ? seconds : 0, 2);
                PutBigEndian(buf, 38, mains ? 0 : seconds, 2);
                PutBigEndian(buf, 13, seconds, 4);
                buf[Constants.TEMPERATURE_3] = (byte)(!mains && level == 0 ? Constants.SHUTDOWN_BIT : 0);
            }
            else
            {
                double battery = 6000 + 24 * level, current = charging ? 400 : mains ? 0 : -350;
                float[] values = { mains ? 12000 : 0, 5000, 5000, (float)battery, (float)current, (float)battery, (float)current,
                                   1800, 5000, 12000, 30, 31, 28 };
                for (int i = 0; i < values.Length; i++)
                    Array.Copy(BitConverter.GetBytes(values[i]), 0, buf, 2 + 4 * i, 4);
            }
            nextReport ^= 1;
            return 1;
        }

        private static void PutBigEndian(byte[] buf, int offset, uint value, int size)
        {
            for (int i = 0; i < size; i++)
                buf[offset + i] = (byte)(value >> (8 * (size - 1 - i)));
        }
    }

    /// <summary>Places in the battery board's reports, and the pause between two feature reads (ms).</summary>
    public static class Constants
    {
        public const int USB_PACKET_SIZE = 64;
        public const int FLAGS_RECORD = 1;
        public const int FLAGS_1 = 6;
        public const int LEVEL_2 = 8;
        public const int TEMPERATURE_3 = 37;
        public const int CHARGING_BIT = 0x04;
        public const int BAT_PRESENT_BIT = 0x08;
        public const int SHUTDOWN_BIT = 0x08;
        public const int SLEEP_BATTERY = 50;
    }
}
