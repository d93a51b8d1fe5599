/*
 * Starts the assistant's main form on its own STA thread, points its settings file at a loopback
 * TCP listener, and lets tests drive the form by reflection while the listener plays the
 * instrument. LoopbackInstrument accepts one connection at a time and cuts the incoming ASCII
 * stream at each ';'. It hands every command to a RemoteCmdDecoder that calls into a
 * FakeInstrument, records the command, and writes the decoded reply back. AssistantApp owns the
 * listener, the UI thread and a saved copy of the settings file. Form is assigned on the UI thread
 * and the constructor waits for its Load event, so other members are meant for use after
 * construction; Dispose closes the form, stops the listener and puts the file back.
 */
extern alias assistant;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using VECTOR;

namespace Tests
{
    /// <summary>
    /// The instrument side for the assistant's tests: a loopback TCP peer that answers every
    /// command with 002's RemoteCmdDecoder over a fake instrument (FakeInstrument).
    /// </summary>
    public sealed class LoopbackInstrument : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port; Port reads the real one back after Start, and
        /// AssistantApp writes it into the settings file.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly RemoteCmdDecoder decoder = new RemoteCmdDecoder();
        /// <summary>
        /// Every complete command, ';' included, in arrival order; Serve adds from its own thread
        /// while tests read, so both sides lock on the list itself.
        /// </summary>
        private readonly List<string> received = new List<string>();
        /// <summary>
        /// Public so tests can change the fake's fields (for example Mode) while the assistant is
        /// connected; the decoder reads them on the Serve thread.
        /// </summary>
        public readonly FakeInstrument Instrument = new FakeInstrument();
        /// <summary>When set, each reply is written in two parts with a pause between.</summary>
        public volatile bool SplitReplies;

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>
        /// The fake is registered before listening starts, so the very first command already
        /// reaches it; Serve is a background thread and does not keep the test process alive.
        /// </summary>
        public LoopbackInstrument()
        {
            decoder.AddRemoteCmdInterfaceItem(Instrument);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Returns a copy, so callers can enumerate it while Serve keeps appending.
        /// </summary>
        public string[] Received { get { lock (received) return received.ToArray(); } }

        /// <summary>Waits until a command starting with prefix has been answered.</summary>
        public bool WaitFor(string prefix, int ms = 15000)
        {
            // Polls the snapshot every 50 ms and matches by prefix, so "SN4" matches "SN4;" while
            // "MW0;" matches only that exact command, not "MW01;". On timeout it returns false
            // rather than throwing.
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(50))
                if (Array.Exists(Received, c => c.StartsWith(prefix))) return true;
            return false;
        }

        /// <summary>
        /// Accept loop serving one client at a time: a new connection is taken only after the
        /// previous one ends, when Read returns 0. Characters build up in cmd across reads, so
        /// reads of "SN0;SN" and then "1;" yield the two commands "SN0;" and "SN1;". The buffer is
        /// created per client, so a half command never carries over to the next connection.
        /// </summary>
        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        StringBuilder cmd = new StringBuilder();
                        byte[] buf = new byte[256];
                        int n;
                        while ((n = stream.Read(buf, 0, buf.Length)) > 0)
                        {
                            foreach (char c in Encoding.ASCII.GetString(buf, 0, n))
                            {
                                cmd.Append(c);
                                if (c != ';') continue;
                                int enc;
                                // The decoder runs before the command is recorded, so once WaitFor
                                // sees a command the fake has already applied it, although the
                                // reply may still be unwritten. The encoding value returned
                                // through enc is not used.
                                byte[] reply = Encoding.ASCII.GetBytes(decoder.DecodeCommand(cmd.ToString(), out enc));
                                lock (received) received.Add(cmd.ToString());
                                cmd.Clear();
                                // With SplitReplies a 9-byte reply goes out as 4 bytes, a 100 ms
                                // pause, then 5 bytes. A 1-byte reply becomes an empty write
                                // followed by the whole byte; an empty reply writes nothing at
                                // all.
                                int first = SplitReplies ? reply.Length / 2 : reply.Length;
                                stream.Write(reply, 0, first);
                                if (first < reply.Length)
                                {
                                    Thread.Sleep(100);
                                    stream.Write(reply, first, reply.Length - first);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            // Closes only the listening socket; a client accepted earlier is closed when Serve's
            // using block ends.
            listener.Stop();
        }
    }

    /// <summary>
    /// An instrument that keeps the settings it is sent and reports them back; each code
    /// answers with the success value RemoteCmdDecoder expects of it.
    /// </summary>
    public sealed class FakeInstrument : IRemoteCmd
    {
        /// <summary>
        /// Reported by RemoteGetModeWork and replaced by RemoteSetModeWork, so tests can make the
        /// instrument claim another mode.
        /// </summary>
        public int Mode = 1;
        /// <summary>
        /// Stored by RemoteCmdSetCAL and reported by RemoteCmdGetCAL, so a read after a set returns
        /// the last step.
        /// </summary>
        public int CalStep;
        /// <summary>
        /// Velocity and Range are returned verbatim by their Get methods and replaced verbatim by
        /// their Set methods, which also return the text parsed as a double.
        /// </summary>
        public string Velocity = "0.660";
        public string Range = "00012.50";
        public string CableList = "0201" + "0000RG58660,00RG213U660";
        /// <summary>
        /// Width to which each identity string is left-padded with '0': at 16, "1.2.3" goes out as
        /// eleven zeros followed by "1.2.3". PadLeft never shortens, so longer entries are sent
        /// whole.
        /// </summary>
        public int IdWidth = 16;

        public int RemoteSetModeWork(int p1, int data) { Mode = data; return 1; }
        public int RemoteGetModeWork(int p1, out int value) { value = Mode; return 1; }
        public int RemoteCmdGetLoFreq(int p1, out uint value) { value = 0; return 1; }
        public int RemoteCmdSetLoFreq(int p1, uint value) { return 1; }
        public int RemoteCmdGetBw(int p1, out int value) { value = 0; return 1; }
        public int RemoteCmdSetBw(int p1, int value) { return 1; }
        public int RemoteCmdGetMeasSet(int p1, out string value) { value = "S11"; return 1; }
        public int RemoteCmdSetMeasSet(int p1, string data, out string retval) { retval = "0000"; return 0; }
        public int RemoteCmdGetMK(int p1, int p2, out string data1, out string data2, int ndigit) { data1 = data2 = ""; return 0; }
        /// <summary>
        /// Echoes freq zero-padded to ndigit digits, e.g. freq 150 with ndigit 6 gives "000150".
        /// </summary>
        public int RemoteCmdSetMK(int p1, int p2, uint freq, out string dataOut, int ndigit) { dataOut = freq.ToString("D" + ndigit); return 0; }
        public int RemoteCmdGetMKenable(int p1, out string data) { data = "00"; return 0; }
        public int RemoteCmdSetMKenable(int p1, char p2, char p3) { return 0; }
        public int RemoteCmdSetMKmove(int p1, char p2, char p3) { return 0; }
        public int RemoteCmdGetPw(int p1, out string value) { value = "000"; return 1; }
        /// <summary>
        /// Echoes the power as three digits, e.g. 5 becomes "005".
        /// </summary>
        public int RemoteCmdSetPw(int p1, int data, out string value) { value = data.ToString("D3"); return 1; }
        public int RemoteCmdGetMeasFormat(int p1, out string data, int d1) { data = "01"; return 1; }
        public int RemoteCmdSetMeasFormat(int p1, int data) { return 1; }
        public int RemoteCmdGetGP(int p1, out int data) { data = 201; return 1; }
        public int RemoteCmdSetGP(int p1, int data, out int dataOut) { dataOut = data; return 1; }
        public int RemoteCmdGetCAL(int p1, out int data) { data = CalStep; return 1; }
        public int RemoteCmdSetCAL(int p1, int data, out int dataOut) { CalStep = dataOut = data; return 1; }
        public int RemoteCmdGetScaleTrace(int p1, out string data) { data = "0010"; return 0; }
        public int RemoteCmdSetScaleTrace(int p1, int p2, double p3, out double dataout) { dataout = p3; return 0; }
        public int RemoteCmdGetSerialNum(int p1, out string dataout)
        {
            // p1 selects one of these five entries, so only 0 to 4 are valid; any other index
            // throws.
            string[] id = { "1.2.3", "SN4711", "0", "VNA-TEST", "TESTCO" };
            dataout = id[p1].PadLeft(IdWidth, '0');
            return 1;
        }
        public int RemoteCmdGetMKlayout(int p1, out string data) { data = "0"; return 0; }
        public int RemoteCmdSetMKlayout(int p1, char p2) { return 0; }
        public int RemoteCmdGetGraphic(int p1, out string dataout) { dataout = ""; return 0; }
        public int RemoteCmdSetPreset(int p1, string dataout) { return 0; }
        public int RemoteCmdGetVelocityFactor(int p1, out string dataout) { dataout = Velocity; return 1; }
        public double RemoteCmdSetVelocityFactor(int p1, string dataout) { Velocity = dataout; return double.Parse(dataout); }
        public int RemoteCmdGetVelocityFactorList(int p1, out string dataout) { dataout = CableList; return 1; }
        public int RemoteCmdSetVelocityFactorList(int p1, string dataout) { return 1; }
        public int RemoteCmdGetRange(int p1, out string dataout) { dataout = Range; return 1; }
        public double RemoteCmdSetRange(int p1, string dataout) { Range = dataout; return double.Parse(dataout); }
        public int RemoteCmdGetPowerAntenna(int p1, out int p2) { p2 = 0; return 1; }
        public int RemoteCmdSetPowerAntenna(int p1, int p2) { return 1; }
        public int RemoteCmdGetSettingAntenna(int p1, out string dataout) { dataout = ""; return 1; }
        public int RemoteCmdSetSettingAntenna(int p1, string dataout) { return 1; }
        public int RemoteCmdGetTimerAntenna(int p1, out string dataout) { dataout = "0000"; return 1; }
        public int RemoteCmdSetTimerAntenna(int p1, string dataout) { return 1; }
        /// <summary>
        /// Answers with digit zeros, e.g. digit 4 gives "0000"; the trigger query below does the
        /// same.
        /// </summary>
        public int RemoteCmdGetTimeAxesPM(int p1, out string dataout, int digit) { dataout = "".PadLeft(digit, '0'); return 1; }
        public int RemoteCmdSetTimeAxesPM(int p1, string dataout) { return 1; }
        public int RemoteCmdGetTriggerPM(int p1, out string dataout, int digit) { dataout = "".PadLeft(digit, '0'); return 1; }
        public int RemoteCmdSetTriggerPM(int p1, string dataout, out string dataout2, int digit) { dataout2 = dataout; return 1; }
        public int RemoteCmdGetDisplayMode(int p1, out string data, int d1) { data = "0"; return 1; }
        public int RemoteCmdSetDisplayMode(int p1, int data) { return 1; }
        public byte[] RemoteCmdGetScreenShot(int p1) { return new byte[0]; }
        public int RemoteCmdGetTetraParameter(int p1, out string data, int d1) { data = ""; return 0; }
        public int RemoteCmdSetTetraParameter(int p1, string data, out string retval) { retval = ""; return 0; }
        public int RemoteCmdSetTetraFile(int p1, string dataout) { return 0; }
        public int RemoteCmdGetChannel(int p1, out string data) { data = ""; return 0; }
        public int RemoteCmdSetChannel(int p1, string data, out string retval) { retval = ""; return 0; }
        public int RemoteCmdGetChannelPwr(int p1, out string data) { data = ""; return 0; }
    }

    /// <summary>
    /// The assistant as Program starts it (Application.Run(new Form1())), on its own UI thread.
    /// Its settings file (under the home folder, which Mono reads once per process) is pointed at
    /// the loopback instrument for the test and given back its former content afterwards.
    /// </summary>
    public sealed class AssistantApp : IDisposable
    {
        /// <summary>
        /// Created by the field initializer, so the listener is already running and its port known
        /// before the constructor writes the settings file.
        /// </summary>
        public readonly LoopbackInstrument Peer = new LoopbackInstrument();
        /// <summary>
        /// One static path shared by every instance, so two AssistantApp objects alive at once
        /// would overwrite each other's file.
        /// </summary>
        public static readonly string SettingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "RENSARA/PNA4500/Assistant/Settings.xml");
        /// <summary>
        /// Null until the UI thread has built the form.
        /// </summary>
        public Form Form;
        private readonly Thread ui;
        /// <summary>
        /// The file's former content, or null when there was none, so Dispose knows whether to
        /// restore it or delete it.
        /// </summary>
        private readonly string saved;

        public AssistantApp(bool withSettings = true, bool connect = true, Action<LoopbackInstrument> before = null)
        {
            // Runs before anything connects, so the callback can set SplitReplies or IdWidth in
            // time for the first replies.
            if (before != null) before(Peer);
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            saved = File.Exists(SettingsFile) ? File.ReadAllText(SettingsFile) : null;
            File.Delete(SettingsFile);
            // With withSettings false no file exists when the form starts, so the assistant falls
            // back on its own defaults.
            if (withSettings)
            {
                File.WriteAllText(SettingsFile, "<Settings><PA><IP>127.0.0.1</IP><PORT>" + Peer.Port + "</PORT><LANG>ENG</LANG></PA></Settings>");
            }
            ManualResetEvent loaded = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                Form = new assistant::VectorAssistant.Form1();
                Form.Load += (s, e) => loaded.Set();
                Application.Run(Form);
            });
            // Windows Forms requires a single-threaded apartment for the thread running its
            // message loop.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Both waits here ignore their results: after 30 s without Load, or 15 s without
            // "SN4", the constructor carries on. When connect is true, "SN4" is the last identity
            // query sent at start.
            loaded.WaitOne(30000);
            if (connect) Peer.WaitFor("SN4");
        }

        /// <summary>Runs a member of Form1 on its UI thread, as an event of the user does.</summary>
        public object Call(string method, params object[] args)
        {
            // Finds a public or non-public instance method by name and invokes it through
            // Form.Invoke, so it runs on the thread that owns the controls. The return value
            // passes back to the caller, and an exception thrown by the method arrives wrapped in
            // a TargetInvocationException.
            MethodInfo m = Form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return Form.Invoke(new Func<object>(() => m.Invoke(Form, args)));
        }

        public void Click(string handler)
        {
            // Handlers take (sender, EventArgs); sender is passed as null.
            Call(handler, null, EventArgs.Empty);
        }

        /// <summary>A key press as the form sees it: command keys (arrows), dialog keys, key down.</summary>
        public void Key(Keys key)
        {
            Form.Invoke(new Action(() =>
            {
                // The three stages run in the framework's order and stop at the first one that
                // reports the key handled. ProcessCmdKey gets an empty Message passed by reference
                // through args; Form1_KeyDown is called directly with a null sender.
                Message msg = new Message();
                object[] args = { msg, key };
                if ((bool)Form.GetType().GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, args)) return;
                if ((bool)Form.GetType().GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, new object[] { key })) return;
                Form.GetType().GetMethod("Form1_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, new object[] { null, new KeyEventArgs(key) });
            }));
        }

        /// <summary>A letter key as the message loop brings it to a control: key down, then its character.</summary>
        public void Press(string control, Keys key)
        {
            Form.Invoke(new Action(() =>
            {
                Control c = Get<Control>(control);
                MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
                // 0x100 and 0x102 are the Win32 WM_KEYDOWN and WM_CHAR messages; the character is
                // the lowered key letter, so Keys.G gives 'g'. Reading c.Handle creates the window
                // handle if it is missing.
                foreach (Message m in new[] { Message.Create(c.Handle, 0x100, (IntPtr)key, IntPtr.Zero), Message.Create(c.Handle, 0x102, (IntPtr)char.ToLower((char)key), IntPtr.Zero) })
                {
                    Message msg = m;
                    // As in a message loop, PreProcessMessage gets the first chance, and only a
                    // message it leaves unhandled reaches WndProc.
                    if (!c.PreProcessMessage(ref msg)) wndProc.Invoke(c, new object[] { msg });
                }
            }));
        }

        public void Focus(string control)
        {
            Form.Invoke(new Action(() => Get<Control>(control).Focus()));
        }

        public T Get<T>(string field)
        {
            // Reads the field directly on the calling thread without marshalling; a wrong T throws
            // InvalidCastException.
            FieldInfo f = Form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)f.GetValue(Form);
        }

        public string Text(string control)
        {
            return (string)Form.Invoke(new Func<string>(() => Get<Control>(control).Text));
        }

        public void SetText(string control, string text)
        {
            Form.Invoke(new Action(() => Get<Control>(control).Text = text));
        }

        public bool Visible(string control)
        {
            return (bool)Form.Invoke(new Func<bool>(() => Get<Control>(control).Visible));
        }

        public string Page()
        {
            // The name of the selected tab of the TabControl held in the form's tabPage field.
            return (string)Form.Invoke(new Func<string>(() => Get<TabControl>("tabPage").SelectedTab.Name));
        }

        /// <summary>Waits until cond holds (checked every 50 ms).</summary>
        public static bool Until(Func<bool> cond, int ms = 60000)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(50))
                if (cond()) return true;
            // The condition is checked once more after the deadline, so one that turns true right
            // at the end still counts.
            return cond();
        }

        /// <summary>True once the assistant has closed itself and ended its instrument link.</summary>
        public bool Closed(int ms = 15000)
        {
            // True when the UI thread has ended, which happens once Application.Run returns after
            // the form closes.
            return ui.Join(ms);
        }

        public void Dispose()
        {
            try
            {
                // The form is closed on its own thread; exceptions are swallowed so the listener
                // and settings file are still cleaned up even if the form is already gone.
                if (ui.IsAlive) Form.Invoke(new Action(Form.Close));
                ui.Join(10000);
            }
            catch (Exception)
            {
            }
            Peer.Dispose();
            // Restores the saved text, or deletes the file when none existed before the test.
            if (saved != null) File.WriteAllText(SettingsFile, saved);
            else File.Delete(SettingsFile);
        }
    }
}
