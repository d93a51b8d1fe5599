/*
 * Malloc and free for unmanaged memory, wrapping Marshal.AllocHGlobal and FreeHGlobal as raw
 * pointers for unsafe code.
 */
using System;
using System.Runtime.InteropServices;

namespace WinUsbManagementLib
{
    internal static unsafe class NativeHeap
    {
        static public void free(void* p0)
        {
            Marshal.FreeHGlobal(new IntPtr(p0));
        }


        public static void* malloc(uint cb)
        {
            return Marshal.AllocHGlobal((int)cb).ToPointer();
        }
    }
}
