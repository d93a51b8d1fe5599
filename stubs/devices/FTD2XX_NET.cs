using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Stubs;

namespace FTD2XX_NET
{
    /// <summary>
    /// Stand-in for the FTDI USB-serial driver's .NET wrapper (FTD2XX_NET.FTDI), with the members
    /// the program calls. The serial device behind the port is a peer stream that the stand-in of
    /// that device plugs in (Peer); without one the port is closed. The devices that can be on
    /// the line are listed in Line; opening one plugs its stand-in in, and what it sends waits in
    /// the receive queue (Read, GetRxBytesAvailable, the event set by SetEventNotification).
    /// A device wired to the chip's CBUS pins (ICbusDevice) sees the levels SetBitMode drives.
    /// </summary>
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR
        }

        public class FT_DEVICE_INFO_NODE
        {
            public string Description = "";
            public string SerialNumber = "";
        }

        public static class FT_BIT_MODES
        {
            public const byte FT_BIT_MODE_CBUS_BITBANG = 0x20;
        }

        public class FT_EVENTS
        {
            public const uint FT_EVENT_RXCHAR = 1;
        }

        /// <summary>The serial devices that can be on the line; each is listed while Present.</summary>
        internal static readonly List<SerialDevice> Line = new List<SerialDevice> { UpmSensor.Device, GpsReceiver.Device };

        private readonly Queue<byte> received = new Queue<byte>();
        private Thread pump;
        private EventWaitHandle rxEvent;

        /// <summary>The serial device at the other end of the line.</summary>
        public Stream Peer { get; set; }

        private static List<SerialDevice> Present()
        {
            return Line.FindAll(d => d.Present());
        }

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = (uint)Present().Count;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            List<SerialDevice> devices = Present();
            for (int i = 0; i < devicelist.Length && i < devices.Count; i++)
                devicelist[i] = new FT_DEVICE_INFO_NODE { Description = devices[i].Description, SerialNumber = devices[i].SerialNumber };
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenBySerialNumber(string serialnumber)
        {
            SerialDevice device = Present().Find(d => d.SerialNumber == serialnumber);
            if (device == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            Peer = device.Open();
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenByDescription(string description)
        {
            SerialDevice device = Present().Find(d => d.Description == description);
            if (device == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            Peer = device.Open();
            return FT_STATUS.FT_OK;
        }

        /// <summary>In CBUS bit-bang mode the mask's high nibble makes pins outputs, its low nibble sets their levels.</summary>
        public FT_STATUS SetBitMode(byte ucMask, byte ucBitMode)
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            ICbusDevice wired = Peer as ICbusDevice;
            if (wired != null && ucBitMode == FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG)
                wired.CbusPins = (byte)((ucMask >> 4) & ucMask & 0x0F);
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS SetBaudRate(uint BaudRate)
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        /// <summary>The handle is set whenever bytes arrive (the only event kept, FT_EVENT_RXCHAR).</summary>
        public FT_STATUS SetEventNotification(uint eventmask, EventWaitHandle eventhandle)
        {
            rxEvent = eventhandle;
            return StartPump();
        }

        public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
        {
            FT_STATUS status = StartPump();
            lock (received) RxQueue = (uint)received.Count;
            return status;
        }

        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            FT_STATUS status = StartPump();
            lock (received)
            {
                for (numBytesRead = 0; numBytesRead < numBytesToRead && received.Count > 0; numBytesRead++)
                    dataBuffer[numBytesRead] = received.Dequeue();
            }
            return status;
        }

        /// <summary>Moves what the peer sends into the receive queue until the peer closes.</summary>
        private FT_STATUS StartPump()
        {
            Stream peer = Peer;
            if (peer == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            if (pump != null) return FT_STATUS.FT_OK;
            pump = new Thread(() =>
            {
                byte[] buf = new byte[4096];
                try
                {
                    int n;
                    while ((n = peer.Read(buf, 0, buf.Length)) > 0)
                    {
                        lock (received)
                            for (int i = 0; i < n; i++) received.Enqueue(buf[i]);
                        EventWaitHandle handle = rxEvent;
                        if (handle != null) handle.Set();
                    }
                }
                catch (Exception)
                {
                }
            });
            pump.IsBackground = true;
            pump.Start();
            return FT_STATUS.FT_OK;
        }

        public bool IsOpen
        {
            get { return Peer != null; }
        }

        public FT_STATUS Close()
        {
            if (Peer != null) Peer.Dispose();
            Peer = null;
            pump = null;
            lock (received) received.Clear();
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            numBytesWritten = 0;
            if (Peer == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            try
            {
                Peer.Write(dataBuffer, 0, numBytesToWrite);
            }
            catch (IOException)
            {
                return FT_STATUS.FT_IO_ERROR;
            }
            numBytesWritten = (uint)numBytesToWrite;
            return FT_STATUS.FT_OK;
        }
    }

    /// <summary>A device stand-in wired to the chip's CBUS pins (bit n: CBUSn driven high).</summary>
    internal interface ICbusDevice
    {
        byte CbusPins { set; }
    }

    /// <summary>A serial device that can be on the FTDI line, as its stand-in describes it.</summary>
    internal class SerialDevice
    {
        public string Description;
        public string SerialNumber;
        public Func<bool> Present;
        public Func<Stream> Open;
    }
}
