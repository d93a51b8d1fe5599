// Stand-in for the IIC firmware helper library (IICfirmware.IICfwClass) that 001_WinUsbManagementLib
// asks for the version of the FX2 helper firmware it carries. This stand-in carries version 1.0.
using System;

namespace IICfirmware
{
    public unsafe class IICfwClass : IDisposable
    {
        const string version = "1.0";
        bool initialized;

        public void Initialize()
        {
            initialized = true;
        }

        public bool IsInitialized()
        {
            return initialized;
        }

        /// <summary>
        /// With a null buffer returns the length the version string needs (with its terminating
        /// zero); otherwise copies it into buf and returns 0, or 1 when buf is too short.
        /// </summary>
        public int GetVersionString(sbyte* buf, uint len)
        {
            if (buf == null)
                return version.Length + 1;
            if (len < version.Length + 1)
                return 1;
            for (int i = 0; i < version.Length; i++)
                buf[i] = (sbyte)version[i];
            buf[version.Length] = 0;
            return 0;
        }

        public void Dispose()
        {
            initialized = false;
        }
    }
}
