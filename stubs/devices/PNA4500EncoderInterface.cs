using System;
using System.IO;
using System.Threading;
using Stubs;

namespace PNA4500EncoderInterface
{
    /// <summary>
    /// Stand-in for the front-panel knob's interface DLL (PNA4500EncoderInterfaceClass). ReadKnob
    /// waits for the next report (20 ms, or sooner when the knob moves) and gives the absolute count
    /// (4 per detent) and the button state (2 pressed, 0 released). Turns and presses come from a
    /// test (Turn, Press) or from a try through the file named by VECTOR_SIM_KNOB_FILE, to which
    /// lines are appended: a signed number of detents, or "press" (held 150 ms).
    /// </summary>
    public static class PNA4500EncoderInterfaceClass
    {
        private static readonly object sync = new object();
        private static int count;
        private static bool pressed;
        private static DateTime pressedUntil;
        private static long fileRead;

        public static int OpenKnobConnection()
        {
            return 0;
        }

        public static int CloseKnobConnection()
        {
            return 0;
        }

        public static int ReadKnob(ref int value, ref int status)
        {
            lock (sync)
            {
                Monitor.Wait(sync, 20);
                ReadFeedFile();
                value = count;
                status = pressed || DateTime.Now < pressedUntil ? 2 : 0;
            }
            return 0;
        }

        /// <summary>Turns the knob by detents (negative: the other way). For tests.</summary>
        public static void Turn(int detents)
        {
            lock (sync)
            {
                count += 4 * detents;
                Monitor.PulseAll(sync);
            }
        }

        /// <summary>Holds the button down or lets it go. For tests.</summary>
        public static void Press(bool down)
        {
            lock (sync)
            {
                pressed = down;
                Monitor.PulseAll(sync);
            }
        }

        private static void ReadFeedFile()
        {
            string path = Simulation.Setting("VECTOR_SIM_KNOB_FILE", "");
            if (path == "" || !File.Exists(path)) return;
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (stream.Length < fileRead) fileRead = 0;
                stream.Position = fileRead;
                StreamReader reader = new StreamReader(stream);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int detents;
                    if (line.Trim() == "press") pressedUntil = DateTime.Now.AddMilliseconds(150);
                    else if (int.TryParse(line.Trim(), out detents)) count += 4 * detents;
                }
                fileRead = stream.Length;
            }
        }
    }
}
