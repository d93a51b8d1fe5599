/*
 * Tests CWinUsbManagement's enumeration, device selection, model lookup, EEPROM check and error
 * texts. Each test puts a comma-separated list of hex VID:PID@port entries in WINUSB_DEVICES,
 * enumerates through Enumerate, then selects with SetDeviceIndex before reading per-device values.
 * The variable is process-wide, so each enumeration sees whatever was set last.
 */
using System;
using WinUsbManagementLib;
using Xunit;

namespace Tests
{
    /// <summary>The library's jobs through CWinUsbManagement, as its example calls it.</summary>
    public class WinUsbTests
    {
        /// <summary>
        /// Sets the variable before constructing, so the new instance enumerates that list; err
        /// starts at zero because InitializeDevice takes it by ref and writes its code into it.
        /// </summary>
        static CWinUsbManagement Enumerate(string devices, out bool ok, out int err)
        {
            Environment.SetEnvironmentVariable("WINUSB_DEVICES", devices);
            var usb = new CWinUsbManagement();
            err = 0;
            ok = usb.InitializeDevice(ref err);
            return usb;
        }

        [Fact]
        public void EnumerateAndSelectGivesTheSelectedDevice()
        {
            var usb = Enumerate("1721:0620@1,1721:0623@2", out bool ok, out int err);
            Assert.True(ok);
            Assert.Equal(2, usb.GetDeviceConnectedNumber());
            // Indexes are zero-based: 1 selects the second entry, 1721:0623, which is why 0x0623
            // comes back as the PID.
            Assert.True(usb.SetDeviceIndex(1, ref err));
            Assert.Equal(0, err);
            Assert.Equal(0x1721, usb.GetDeviceVid());
            Assert.Equal(0x0623, usb.GetDevicePid());
            Assert.True(usb.IsOpenDevice());

            // A second enumeration describes only what is connected now.
            Environment.SetEnvironmentVariable("WINUSB_DEVICES", "04B4:8613@7");
            // The list is replaced rather than appended, leaving one entry whose port text is "7".
            Assert.True(usb.InitializeDevice(ref err));
            Assert.Single(usb._vidList);
            Assert.Equal("7", usb._portList[0]);
        }

        [Fact]
        public void ModelAndMessageFollowVidAndPid()
        {
            // The three entries cover a known VID with a known PID, the same VID with an unknown
            // PID, and an unknown VID.
            var usb = Enumerate("1721:0623@1,1721:0999@2,1234:0001@3", out _, out int err);
            usb.SetDeviceIndex(0, ref err);
            Assert.Equal("EVRIVEX VNA3000", usb.GetDeviceModel());
            Assert.Equal("EVRIVEX usb device selected", usb.GetDeviceMessage());
            usb.SetDeviceIndex(1, ref err);
            Assert.Equal("EVRIVEX DEVICE", usb.GetDeviceModel());
            Assert.Equal("Unrecognised usb device", usb.GetDeviceMessage());
            usb.SetDeviceIndex(2, ref err);
            Assert.Equal("", usb.GetDeviceModel());
            Assert.Equal("Unrecognised usb device", usb.GetDeviceMessage());
        }

        [Fact]
        public void EepromCheckFailsWithoutEepromOrRead()
        {
            var usb = Enumerate("1721:0620@1,04B4:8613@2", out _, out int err);
            Assert.False(usb.CYfirmwareCheckEEPROM()); // nothing opened yet: the read fails
            usb.SetDeviceIndex(0, ref err);
            // Selecting the 1721:0620 entry opens it, so the read succeeds.
            Assert.True(usb.CYfirmwareCheckEEPROM());
            usb.SetDeviceIndex(1, ref err);
            Assert.False(usb.CYfirmwareCheckEEPROM()); // bare FX2 answers 0xCDED
        }

        [Fact]
        public void ErrorTextsNameTheFault()
        {
            var usb = Enumerate("", out bool ok, out int err);
            Assert.False(ok);
            Assert.Equal(-2, err);
            Assert.Equal("\tThere are no usb devices connected", usb.GetLastErrorDecoded());

            // A malformed list fails with -1, while the empty list above gives -2.
            usb = Enumerate("nonsense", out ok, out err);
            Assert.Equal(-1, err);
            Assert.Equal("\tError to enumerate devices", usb.GetLastErrorDecoded());

            usb = Enumerate("1721:0620@1", out ok, out err);
            // With one device, index 1 is past the end and yields -11.
            Assert.False(usb.SetDeviceIndex(1, ref err));
            Assert.Equal(-11, err);
            Assert.Equal(" ERROR: device index out of range.", usb.GetLastErrorDecoded());
        }
    }
}
