// Stand-in for the WinUSB driver layer (WinusbDevice.CWinUsbDevice) that 001_WinUsbManagementLib
// drives. There is no USB bus here: the connected devices are simulated Cypress FX2 chips listed by
// the WINUSB_DEVICES environment variable, "VID:PID@port" entries in hex separated by commas (for
// example "1721:0620@1,04B4:8613@2"). Each simulated chip answers the vendor control requests from
// its own memory: 0xA0 RAM/CPUCS write, 0xA2 EEPROM read, 0xA9 EEPROM check, 0xE6 EEPROM
// unlock/lock, 0xFF firmware version. A chip enumerated as the bare FX2 (04B4:8613) has no EEPROM.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace WinusbDevice
{
    public class CWinUsbDevice
    {
        public class DeviceInfo
        {
            public Int16 m_wusbVid;
            public Int16 m_wusbPid;
            public string m_wusbPort;
        }

        /// <summary>Setup packet of the next control transfer.</summary>
        public class ControlEndPoint
        {
            public byte RequestCode;
            public UInt16 Value;
            public UInt16 Index;
            public int Direction;

            public void SetRequestCode(byte code) { RequestCode = code; }
            public void SetValue(UInt16 value) { Value = value; }
            public void SetIndex(UInt16 index) { Index = index; }
            public void SetDirection(int direction) { Direction = direction; }
        }

        /// <summary>One simulated FX2 chip with its RAM and its 64 KB I2C EEPROM.</summary>
        class Fx2Chip
        {
            public ushort Vid, Pid;
            public string Port;
            public readonly byte[] Ram = new byte[0x10000];
            public readonly byte[] Eeprom = new byte[0x10000];
            public bool HasEeprom => !(Vid == 0x04B4 && Pid == 0x8613);
            public bool CpuHeld;
            public bool EepromUnlocked;
        }

        static readonly Dictionary<string, Fx2Chip> bus = new Dictionary<string, Fx2Chip>();

        public DeviceInfo[] m_deviceInfo = new DeviceInfo[0];
        public ControlEndPoint m_ctrlEndPont = new ControlEndPoint();
        List<Fx2Chip> found = new List<Fx2Chip>();
        string[] paths = new string[0];
        Fx2Chip opened;

        /// <summary>Reads the device list from WINUSB_DEVICES; false when an entry is malformed.</summary>
        public bool EnumDevices()
        {
            found = new List<Fx2Chip>();
            string list = Environment.GetEnvironmentVariable("WINUSB_DEVICES") ?? "";
            foreach (string entry in list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Match m = Regex.Match(entry.Trim(), @"^([0-9A-Fa-f]{4}):([0-9A-Fa-f]{4})@(\S+)$");
                if (!m.Success)
                    return false;
                string key = entry.Trim().ToUpperInvariant();
                if (!bus.TryGetValue(key, out Fx2Chip chip))
                {
                    chip = new Fx2Chip
                    {
                        Vid = ushort.Parse(m.Groups[1].Value, NumberStyles.HexNumber),
                        Pid = ushort.Parse(m.Groups[2].Value, NumberStyles.HexNumber),
                        Port = m.Groups[3].Value
                    };
                    bus[key] = chip;
                }
                found.Add(chip);
            }
            return true;
        }

        public int GetConnectedDevices()
        {
            return found.Count;
        }

        public int GetAllDevicePaths()
        {
            paths = found.ConvertAll(c => string.Format(@"\\?\usb#vid_{0:x4}&pid_{1:x4}#{2}#{{88bae032-5a81-49f0-bc3d-a4ff138216d6}}", c.Vid, c.Pid, c.Port)).ToArray();
            return 0;
        }

        /// <summary>Takes VID, PID and port back out of each device path.</summary>
        public int GetVidPidFromPaths()
        {
            var infos = new List<DeviceInfo>();
            foreach (string path in paths)
            {
                Match m = Regex.Match(path, @"vid_([0-9a-f]{4})&pid_([0-9a-f]{4})#([^#]+)#");
                if (!m.Success)
                    return -1;
                infos.Add(new DeviceInfo
                {
                    m_wusbVid = unchecked((Int16)ushort.Parse(m.Groups[1].Value, NumberStyles.HexNumber)),
                    m_wusbPid = unchecked((Int16)ushort.Parse(m.Groups[2].Value, NumberStyles.HexNumber)),
                    m_wusbPort = m.Groups[3].Value
                });
            }
            m_deviceInfo = infos.ToArray();
            return 0;
        }

        public string Get_DevicePath(int idx)
        {
            return paths[idx];
        }

        public uint OpenDevice(int idx)
        {
            if (idx < 0 || idx >= found.Count)
                return 1;
            opened = found[idx];
            return 0;
        }

        public uint GetDevicePipeInfos()
        {
            return opened == null ? 1u : 0u;
        }

        /// <summary>Host-to-device vendor request; false when no device is open or the request is unknown.</summary>
        public bool DoControlWrite(byte[] buffer, UInt16 length)
        {
            if (opened == null || buffer == null || length > buffer.Length)
                return false;
            int addr = m_ctrlEndPont.Value;
            switch (m_ctrlEndPont.RequestCode)
            {
                case 0xA0:
                    if (addr + length > opened.Ram.Length)
                        return false;
                    Array.Copy(buffer, 0, opened.Ram, addr, length);
                    if (addr == 0xE600 && length > 0)
                        opened.CpuHeld = (buffer[0] & 1) != 0;
                    return true;
                case 0xE6:
                    if (!opened.HasEeprom)
                        return false;
                    opened.EepromUnlocked = !(length == 1 && buffer[0] == 0xAA);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Device-to-host vendor request; false when no device is open or the request can't be served.</summary>
        public bool DoControlRead(byte[] buffer, UInt16 length)
        {
            if (opened == null || buffer == null || length > buffer.Length)
                return false;
            int addr = m_ctrlEndPont.Value;
            switch (m_ctrlEndPont.RequestCode)
            {
                case 0xA9:
                    // A chip without EEPROM reads the bus's idle pattern 0xCDED.
                    ushort check = opened.HasEeprom ? (ushort)(opened.Eeprom[0] << 8 | opened.Eeprom[1]) : (ushort)0xCDED;
                    buffer[0] = (byte)(check >> 8);
                    if (length > 1)
                        buffer[1] = (byte)check;
                    return true;
                case 0xA2:
                    if (!opened.HasEeprom || addr + length > opened.Eeprom.Length)
                        return false;
                    Array.Copy(opened.Eeprom, addr, buffer, 0, length);
                    return true;
                case 0xFF:
                    // The firmware version is the one the chip's RAM holds at 0x0000 (major, minor).
                    Array.Copy(opened.Ram, 0, buffer, 0, Math.Min((int)length, 2));
                    return true;
                default:
                    return false;
            }
        }
    }
}
