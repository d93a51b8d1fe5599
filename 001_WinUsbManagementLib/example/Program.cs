/*
 * Enumerates the connected devices, lists each one from the library's parallel VID, PID, port and
 * path lists, then selects one and prints its details and EEPROM check. If enumeration fails, the
 * program returns 1 before any list or selection is read. Otherwise it returns 0, even when the
 * selection fails.
 */
using System;
using WinUsbManagementLib;

namespace WinUsbExample
{
    /// <summary>
    /// Enumerates the connected devices, selects one (index from the command line, default 0),
    /// prints what the library knows of it, checks its EEPROM and shows the error text of an index
    /// out of range.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            int err = 0;
            // int.Parse throws on a non-numeric argument, so the device code is reached only with
            // an integer or with no argument.
            int idx = args.Length > 0 ? int.Parse(args[0]) : 0;
            using (var usb = new CWinUsbManagement())
            {
                if (!usb.InitializeDevice(ref err))
                {
                    Console.WriteLine("Enumeration failed ({0}):{1}", err, usb.GetLastErrorDecoded());
                    return 1;
                }
                Console.WriteLine("Devices connected: {0}", usb.GetDeviceConnectedNumber());
                for (int i = 0; i < usb.GetDeviceConnectedNumber(); i++)
                    Console.WriteLine("  {0}: {1:X4}:{2:X4} port {3}  {4}", i, usb._vidList[i], usb._pidList[i], usb._portList[i], usb._pathList[i]);

                // A failed selection is only reported, and the output below is still printed.
                if (!usb.SetDeviceIndex(idx, ref err))
                    Console.WriteLine("Select {0} failed ({1}):{2}", idx, err, usb.GetLastErrorDecoded());
                Console.WriteLine("Selected {0}: VID {1:X4} PID {2:X4}, open: {3}", usb.GetDeviceIndex(), usb.GetDeviceVid(), usb.GetDevicePid(), usb.IsOpenDevice());
                Console.WriteLine("Model: {0}", usb.GetDeviceModel());
                Console.WriteLine("Message: {0}", usb.GetDeviceMessage());
                Console.WriteLine("EEPROM check: {0}", usb.CYfirmwareCheckEEPROM() ? "ok" : "failed");

                // Indices run from 0, so the count is one past the last index: with 2 devices,
                // index 2 is out of range.
                int wrong = usb.GetDeviceConnectedNumber();
                usb.SetDeviceIndex(wrong, ref err);
                Console.WriteLine("Select {0}: error {1}:{2}", wrong, err, usb.GetLastErrorDecoded());
            }
            return 0;
        }
    }
}
