using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace VECTOR
{
    public class OnScreenKeyboardInterface
    {
        //
        //user events for plugging OSK into form window
        //
        public const int WM_USER = 0x400;
        public const int WM_CSKEYBOARD = WM_USER + 192;            //keyboard message
        public const int WM_CSKEYBOARDMOVE = WM_CSKEYBOARD + 1;    //move
        public const int WM_CSKEYBOARDRESIZE = WM_CSKEYBOARD + 5;    //resize

        //on-screen keyboard process
        private Process oskProcess;

        //Must set Fs redirection on 64-bit systems, otherwise
        //OSK will not start from 32-bit process
        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool Wow64DisableWow64FsRedirection(ref System.IntPtr ptr);

        [DllImport("user32.dll", SetLastError = false)]
        static extern int FindWindow(string _ClassName, string _WindowName);

        [DllImport("User32.DLL")]
        public static extern bool PostMessage(int hWnd, int Msg, int wParam, int lParam);

        //constructor
        public OnScreenKeyboardInterface()
        {
            //must be done just once when program loads,
            //else windows_directory\system32 will actually refer to windows_directory\sysWOW64!!!!
            CheckFsRedirection();
        }
        private void CheckFsRedirection()
        {
            IntPtr zero = IntPtr.Zero;
            // Turns redirection off for the calling thread, so the System32 path below names the
            // real folder, not SysWOW64.
            Wow64DisableWow64FsRedirection(ref zero);
        }
        //return true if Windows On Screen Keyboard process is running, else false
        public bool ProcessOskRunning()
        {
            Process[] oskProcessList = System.Diagnostics.Process.GetProcessesByName("osk");
            if (oskProcessList.Length == 0) return false;
            return true;
        }
        //show sip
        public void SetOnScreenKeyboardVisible(bool val)
        {
            // Showing only starts a keyboard when no osk process is running at all.
            if (val == true)    //want to show sip, if it is already shown do nothing
            {
                if (ProcessOskRunning() == false)    //if process is not running, start it
                {
                    oskProcess = System.Diagnostics.Process.Start(@"C:\Windows\System32\OSK.EXE");
                    // Waits until the new process is idle for input, so its window exists before
                    // the handle is looked up.
                    oskProcess.WaitForInputIdle();
                    int oskFormWindowHandle = FindWindow("TFirstForm", "hvkFirstForm");
                   
                    // Messages are posted, not sent, so nothing waits for them or checks that they
                    // were handled.
                    PostMessage(oskFormWindowHandle, WM_CSKEYBOARDMOVE, 0, 0);
                    PostMessage(oskFormWindowHandle, WM_CSKEYBOARDRESIZE, 600, 300);
                }
            }
            else if (ProcessOskRunning() == true)   //want to hide, but it is already running
            {
                //hide it
                if (oskProcess != null && oskProcess.HasExited == false)
                {
                    // Only a keyboard started by this instance is killed; one started elsewhere
                    // stays visible.
                    oskProcess.Kill();
                    oskProcess = null;
                }
            }
        }
    }
}
