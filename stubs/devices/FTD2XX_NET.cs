using System;
using System.Collections.Generic;
using System.IO;
using Stubs;

namespace FTD2XX_NET
{
    /// <summary>
    /// Stand-in for the FTDI USB-serial driver's .NET wrapper (FTD2XX_NET.FTDI), with the members
    /// the program calls. The serial device behind the port is a peer stream that the stand-in of
    /// that device plugs in (Peer); without one the port is closed. A port opened by description
    /// finds its device among those on the bus (Devices). A peer's Read gives what the device has
    /// sent so far, 0 bytes when nothing; the port keeps it until the program reads it.
    /// </summary>
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_DEVICE_NOT_FOUND
        }

        public static class FT_BIT_MODES
        {
            public const byte FT_BIT_MODE_CBUS_BITBANG = 0x20;
        }

        /// <summary>The devices on the bus by description, each making the peer of the port that opens it.</summary>
        private static readonly Dictionary<string, Func<FTDI, Stream>> Devices = new Dictionary<string, Func<FTDI, Stream>>
        {
            { "GPS RECEIVER", port => Simulation.Setting("VECTOR_SIM_GPS", 1) == 0 ? null : new GpsReceiver(port) },
        };

        private readonly List<byte> received = new List<byte>();

        /// <summary>Levels of the CBUS pins driven in CBUS bit-bang mode (bit n: CBUSn high), seen by the peer.</summary>
        public byte CbusPins { get; private set; }

        /// <summary>The serial device at the other end of the line.</summary>
        public Stream Peer { get; set; }

        public bool IsOpen
        {
            get { return Peer != null; }
        }

        public FT_STATUS Close()
        {
            if (Peer != null) Peer.Dispose();
            Peer = null;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenByDescription(string description)
        {
            Func<FTDI, Stream> device;
            Peer = Devices.TryGetValue(description, out device) ? device(this) : null;
            return Peer == null ? FT_STATUS.FT_DEVICE_NOT_FOUND : FT_STATUS.FT_OK;
        }

        public FT_STATUS SetBaudRate(uint baudRate)
        {
            return Peer == null ? FT_STATUS.FT_DEVICE_NOT_OPENED : FT_STATUS.FT_OK;
        }

        /// <summary>In CBUS bit-bang mode the mask's high nibble makes pins outputs, its low nibble sets their levels.</summary>
        public FT_STATUS SetBitMode(byte mask, byte bitMode)
        {
            if (Peer == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            if (bitMode == FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG)
                CbusPins = (byte)((mask >> 4) & mask & 0x0F);
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetRxBytesAvailable(ref uint rxQueue)
        {
            if (Peer == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            byte[] chunk = new byte[4096];
            int n;
            while ((n = Peer.Read(chunk, 0, chunk.Length)) > 0)
                for (int i = 0; i < n; i++) received.Add(chunk[i]);
            rxQueue = (uint)received.Count;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            uint available = 0;
            FT_STATUS status = GetRxBytesAvailable(ref available);
            numBytesRead = Math.Min(numBytesToRead, available);
            received.CopyTo(0, dataBuffer, 0, (int)numBytesRead);
            received.RemoveRange(0, (int)numBytesRead);
            return status;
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
}
