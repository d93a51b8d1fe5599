using System.IO;

namespace FTD2XX_NET
{
    /// <summary>
    /// Stand-in for the FTDI USB-serial driver's .NET wrapper (FTD2XX_NET.FTDI), with the members
    /// the program calls. The serial device behind the port is a peer stream that the stand-in of
    /// that device plugs in (Peer); without one the port is closed.
    /// </summary>
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR
        }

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
