/*
 * Drives TETRA mode the way the program runs it. TetraProgram shows a TetraForm modally on its own
 * STA thread and points a RemoteCmdHost at it. The tests reach the form through remote commands,
 * key shortcuts, soft buttons, the encoder knob, and non-public members found by reflection, and
 * the helpers marshal form access onto the form's thread with Invoke. TetraFormTests shares one
 * TetraProgram as a class fixture, so its constructor resets the form before each test.
 * TetraModeTests runs Program.RunModes instead, to see TETRA open, refuse, close and end the
 * program through the mode loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PNA4500DllInterface;
using PNA4500EncoderInterface;
using VECTOR;
using Xunit;

namespace Tests
{
    /// <summary>
    /// TETRA mode shown modally on a UI thread of its own, as the program's mode loop shows it,
    /// with the instrument and knob stand-ins behind it and the remote-command host in front of
    /// it. The simulated carrier is the stand-in's TETRA cell on channel 3700 (392.5125 MHz).
    /// </summary>
    public sealed class TetraProgram : IDisposable
    {
        public TetraForm Form;
        private readonly Thread ui;
        private readonly RemoteCmdHost host = new RemoteCmdHost(0);

        public TetraProgram()
        {
            // The event is set by Form.Shown, so the constructor returns only once the window and
            // its handle exist, which Invoke needs.
            ManualResetEventSlim shown = new ManualResetEventSlim();
            ui = new Thread(() =>
            {
                Form = new TetraForm();
                Form.Shown += (s, e) => shown.Set();
                // ShowDialog blocks until the form closes, so the end of this thread marks the
                // close that Closed waits for.
                Form.ShowDialog();
            });
            ui.SetApartmentState(ApartmentState.STA);
            // Windows Forms needs a single-threaded apartment. Making the thread a background
            // thread keeps a form that never closes from holding the test process open.
            ui.IsBackground = true;
            ui.Start();
            Assert.True(shown.Wait(60000));
            // From here on, Remote commands are decoded against this form.
            host.SetCurrentForm(Form);
        }

        public T Ui<T>(Func<T> f) { return (T)Form.Invoke(f); }

        public T Get<T>(string name)
        {
            // Reads a public or non-public instance field by name on the UI thread. For an unknown
            // name GetField returns null, and the GetValue call then throws.
            return Ui(() => (T)typeof(TetraForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form));
        }

        public void Call(string name, params object[] args)
        {
            // The lambda returns Invoke's result, so it fits Ui<T> with T as object.
            MethodInfo m = typeof(TetraForm).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
            Ui(() => m.Invoke(Form, args));
        }

        public string Text(string control) { return Ui(() => Get<Control>(control).Text); }

        public string Remote(string command) { return host.Execute(command); }

        public void Key(Keys key) { Ui(() => Form.ManageKeyShortcut(key)); }

        /// <summary>
        /// The lambda returns 0 only so that it fits Ui&lt;T&gt;.
        /// </summary>
        public void Soft(int n) { Ui(() => { Get<Button>("btn" + n).PerformClick(); return 0; }); }

        /// <summary>Types a value into the entry field and presses Enter.</summary>
        public void Enter(string value)
        {
            Ui(() => Get<TextBox>("txtParamEdit").Text = value);
            // Calls the form's own KeyDown handler directly instead of sending a key message, so
            // focus plays no part.
            Call("Form1_KeyDown", Form, new KeyEventArgs(Keys.Enter));
        }

        public static void WaitFor(Func<bool> condition, double seconds = 10)
        {
            // Polls every 100 ms. The condition runs at least once, and the assertion fails the
            // test when it is still false after the deadline.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        /// <summary>True when the form closed (its ShowDialog returned) within 15 s.</summary>
        public bool Closed() { return ui.Join(15000); }

        public void Dispose()
        {
            // Closes only a form that is still showing. BeginInvoke keeps Dispose from blocking on
            // the UI thread, and Closed then waits up to 15 s before the host is disposed.
            if (ui.IsAlive)
                Form.BeginInvoke(new Action(Form.Close));
            Closed();
            host.Dispose();
        }
    }

    public class TetraFormTests : IClassFixture<TetraProgram>
    {
        private readonly TetraProgram f;

        /// <summary>Each test starts in Manual mode on channel 3700, neighbours and log off.</summary>
        public TetraFormTests(TetraProgram program)
        {
            f = program;
            // Each command is echoed only when accepted, so a refused reset fails before the test
            // body runs.
            foreach (string cmd in new[] { "TP000001;", "TP103700;", "TP500000;", "TP700000;" })
                Assert.Equal(cmd, f.Remote(cmd));
            // Waits until the debug box shows a decoded cell's LA, so each test begins after a
            // decode.
            TetraProgram.WaitFor(() => f.Text("txtDebug").Contains("LA "));
        }

        [Fact]
        public void ManualModeDecodesTheCellAndItsNeighbours()
        {
            string[] names = { "MCC", "MNC", "LA", "CC", "NEIGHBOURS" };
            string[] values = { "222", "10", "4321", "7", "392.6125,393.0125,393.5125" };
            try
            {
                for (int i = 0; i < names.Length; i++)
                    Environment.SetEnvironmentVariable("VECTOR_SIM_TETRA_" + names[i], values[i]);
                f.Remote("TP500001;");
                TetraProgram.WaitFor(() => f.Text("txtDebug").Contains("MCC 222  MNC 10  LA 4321  CC 7"));
                // Channels are 25 kHz apart, counting from 392.5125 MHz at 3700. Channel 3704 is 4
                // × 25 kHz = 100 kHz higher, at 392.6125 MHz.
                TetraProgram.WaitFor(() => f.Text("txtDebug").Contains("Neighbours (3): 3704 392.6125 MHz LA 4322;"));
                TetraInfo cell = f.Get<TetraInfo>("LastTetraInfo");
                // Uplink lies 10 MHz below downlink: 392512500 - 10000000 = 382512500. _nadjCells
                // is 3, one for each listed neighbour frequency.
                Assert.Equal(new uint[] { 3700, 392512500, 382512500, 3 }, new[] { cell.main._main_carrier, cell.main._dl_freq, cell.main._ul_freq, cell.main._nadjCells });
                // Neighbour 1 at 393.0125 MHz is (393.0125 - 392.5125) / 0.025 = 20 channels up,
                // 3720, and it carries the cell's MCC and MNC.
                Assert.Equal(new uint[] { 3720, 393012500, 383012500, 222, 10, 4323 },
                             new[] { cell.neighbours._main_carrier[1], cell.neighbours._dl_freq[1], cell.neighbours._ul_freq[1], cell.neighbours._mcc[1], cell.neighbours._mnc[1], cell.neighbours._la[1] });
                // The neighbour arrays have a fourth slot, which stays zero when only three
                // neighbours are set.
                Assert.Equal(0u, cell.neighbours._main_carrier[3]);
                // The cell's level is the power of the tuned channel.
                Environment.SetEnvironmentVariable("VECTOR_SIM_CARRIER_DBM", "-70");
                TetraProgram.WaitFor(() => f.Text("txtDebug").Contains("Level -70.0dBm"));
            }
            finally
            {
                // Setting null removes each variable, so later tests in the same process decode
                // without these values.
                foreach (string name in names)
                    Environment.SetEnvironmentVariable("VECTOR_SIM_TETRA_" + name, null);
                Environment.SetEnvironmentVariable("VECTOR_SIM_CARRIER_DBM", null);
            }
        }

        [Fact]
        public void StatisticsFollowTheDecodedSignal()
        {
            TetraProgram.WaitFor(() => f.Text("lblD2") == "0%" && f.Text("lblD3") == "0");
            long slots = long.Parse(f.Text("lblD1"));
            // lblD1 must grow past the value read above, which shows that counting goes on.
            TetraProgram.WaitFor(() => long.Parse(f.Text("lblD1")) > slots);
            // One channel up the carrier is out of the receiver: nothing decodes, BER is 50 %.
            f.Remote("TP103701;");
            TetraProgram.WaitFor(() => f.Text("lblD2") == "50%" && f.Text("txtDebug") == "No TETRA cell decoded at 392.5375 MHz");
        }

        [Fact]
        public void SpectrumSweepShowsTheCarrierInTheChannelAndTheBand()
        {
            // SF0 and SF1 carry 11-digit frequencies in Hz, here 392 MHz and 393 MHz.
            Assert.Equal("SF000392000000;", f.Remote("SF000392000000;"));
            Assert.Equal("SF100393000000;", f.Remote("SF100393000000;"));
            // The carrier (18 kHz of the 192 kHz channel span) sits in the middle of the tuned
            // channel's spectrum, at 512.5 of the 1000 kHz of the band sweep.
            Func<string, double> peakAt = name =>
            {
                BasicCplx[] trace = f.Get<EVRIVEX_FastPlotterControl>(name).YdataList[0];
                double top = trace.Max(p => p.Real);
                // The peak index is the mean index of all points within 1 dB of the maximum, so a
                // flat-topped carrier counts at its centre.
                double peak = Enumerable.Range(0, trace.Length).Where(i => trace[i].Real > top - 1).Average();
                // Skips 42 points at each end and scales the rest to 0..1 of the span. In the 392
                // to 393 MHz sweep, 392.5125 MHz gives 0.5125.
                return (peak - 42) / (trace.Length - 84 - 1);
            };
            TetraProgram.WaitFor(() => Math.Abs(peakAt("plotter_scan") - 0.5125) < 0.002);
            TetraProgram.WaitFor(() => Math.Abs(peakAt("plotter2") - 0.5) < 0.01);
            BasicCplx[] channel = f.Get<EVRIVEX_FastPlotterControl>("plotter2").YdataList[0];
            Assert.InRange(channel.Max(p => p.Real), -90, -75);
            // The channel's first point must lie more than 30 dB below the lowest allowed top.
            Assert.True(channel[0].Real < -120);
        }

        [Fact]
        public void ScanFindsTheCellAndSavesItInTheTetraFile()
        {
            // Sets a scan from 392.4 to 392.7 MHz with a 25 kHz step. TP000000 then leaves Manual
            // mode (TP000001).
            f.Remote("SF000392400000;");
            f.Remote("SF100392700000;");
            f.Remote("TP400025;");
            f.Remote("TP200050;");
            f.Remote("TP000000;");
            TetraProgram.WaitFor(() => f.Remote("TP8;") == "TP800001;");
            // The first buffered result must be the 392.5125 MHz carrier.
            Assert.Equal(392512500u, f.Get<System.Collections.Generic.List<TetraInfo>>("BufferTetraScan")[0].FreqScan);

            // TF0 takes a 64-character name left-padded with '0'. It answers TF00 for scantest and
            // refuses a name holding ../ with TF01.
            Assert.Equal("TF00;", f.Remote("TF0" + "scantest".PadLeft(64, '0') + ";"));
            Assert.Equal("TF01;", f.Remote("TF0" + "../x".PadLeft(64, '0') + ";"));
            string[] lines = File.ReadAllLines(Path.Combine(f.Get<string>("DefaultTraceDir"), "scantest.pan"));
            // After the first two lines come the start and stop in Hz, the 25 kHz step as K25000,
            // then P2047 and T1.
            Assert.Equal(new[] { "S392400000", "E392700000", "K25000", "P2047", "T1" }, lines.Skip(2).Take(5));
            // The file holds 2048 lines plus 8 more, and the last line is the record checked
            // below.
            Assert.Equal(2048 + 8, lines.Length);
            string[] record = lines.Last().Split(',');
            // The record opens with 1, then the uplink and downlink frequencies in Hz. Field 9 is
            // parsed with the invariant culture and must lie near -60.
            Assert.Equal(new[] { "1", "382512500", "392512500", "901", "1", "1001" }, record.Take(6));
            Assert.Equal(new[] { "392512500", "0" }, record.Skip(10));
            Assert.InRange(double.Parse(record[9], System.Globalization.CultureInfo.InvariantCulture), -60.5, -59.5);
        }

        [Fact]
        public void ManualLogWritesEachNewDecode()
        {
            f.Remote("TP700001;");
            // The wait needs the log file to exist and to hold at least three lines.
            TetraProgram.WaitFor(() => File.Exists(f.Get<string>("LogFileTetra")) && File.ReadAllLines(f.Get<string>("LogFileTetra")).Length >= 3);
            // Log is switched off before reading, so the file stops growing while it is read.
            f.Remote("TP700000;");
            string[][] records = File.ReadAllLines(f.Get<string>("LogFileTetra")).Take(3).Select(l => l.Split(',')).ToArray();
            // Records are numbered from 1, and field 5 holds 1001, as in the scan record.
            Assert.Equal(new[] { "1", "2", "3" }, records.Select(r => r[0]));
            Assert.All(records, r => Assert.Equal("1001", r[5]));
            // Each record is another burst: frame or multiframe number differ.
            Assert.Equal(3, records.Select(r => r[6] + "/" + r[7]).Distinct().Count());
        }

        [Fact]
        public void KeysSoftKeysAndKnobSetTheValues()
        {
            // In the menu F6 shows, the first soft key reads Log, and soft key 2 turns neighbours
            // on, since TP5 then answers 000001.
            f.Key(Keys.F6);
            Assert.Equal("Log", f.Ui(() => f.Get<DualFontButton>("btn1").Text1));
            f.Soft(2);
            Assert.Equal("TP500001;", f.Remote("TP5;"));
            f.Key(Keys.F2);
            // F2 and soft key 2 put the channel on the knob. One encoder turn raises it to 3701,
            // and DwFunctionCb with 1.0 brings it back to 3700.
            f.Soft(2);
            PNA4500EncoderInterfaceClass.Turn(1);
            TetraProgram.WaitFor(() => f.Remote("TP1;") == "TP103701;");
            f.Call("DwFunctionCb", 1.0);
            Assert.Equal("TP103700;", f.Remote("TP1;"));
            f.Soft(5);
            // After soft key 5, typing 0.1 makes TP4 answer 00100.
            f.Enter("0.1");
            Assert.Equal("TP400100;", f.Remote("TP4;"));
            f.Key(Keys.F7);
            f.Soft(1);
            // After F7 and soft key 1, the typed -30 becomes the reference level of plotter2's
            // first trace.
            f.Enter("-30");
            Assert.Equal(-30, f.Get<EVRIVEX_FastPlotterControl>("plotter2").RefLevel[0]);
        }
    }

    public class TetraModeTests
    {
        [Fact]
        public void TetraJoinsTheModeLoopAndTheRemoteHost()
        {
            DeviceInfoHwClass device = new DeviceInfoHwClass();
            byte[] identity = new byte[0];
            int length = 0;
            PNA4500DllInterfaceClass.DecodeCmdVNALib(0x10, ref identity, ref length);
            device.InitializeDeviceInfoHw(identity, length);
            // The device block read through DecodeCmdVNALib gives the settings folder, which must
            // exist before the mode loop starts.
            Directory.CreateDirectory(device.FolderPath);
            using (RemoteCmdHost host = new RemoteCmdHost(0))
            {
                Thread loop = new Thread(() => Program.RunModes(host)) { IsBackground = true };
                loop.SetApartmentState(ApartmentState.STA);
                // The mode loop runs on its own STA background thread and returns only when the
                // program ends, which loop.Join checks.
                loop.Start();
                Func<TetraForm> tetra = () => Application.OpenForms.OfType<TetraForm>().FirstOrDefault();
                TetraProgram.WaitFor(() => host.Execute("MW0;") == "MW01;", 60);
                // The VNA window's TETRA key (mode key 7) opens this screen: the VEM board is there.
                Assert.Equal("MW07;", host.Execute("MW07;"));
                TetraProgram.WaitFor(() => host.Execute("MW0;") == "MW07;", 60);
                TetraForm first = tetra();
                // ARP (key 6) is not bought and is refused; VNA (key 1) closes TETRA with mode 0.
                Assert.Equal("MW16;", host.Execute("MW06;"));
                Assert.Equal("SN3" + first.DeviceInfoHw.NameProduct.PadLeft(16, '0') + ";", host.Execute("SN3;"));
                Assert.Equal("MW01;", host.Execute("MW01;"));
                TetraProgram.WaitFor(() => host.Execute("MW0;") == "MW01;", 60);
                // Leaving for the VNA records mode 0 and does not end the program.
                Assert.Equal(0, first.NewInstrumentModeId);
                Assert.False(first.FlagCloseSoftware);

                host.Execute("MW07;");
                // Reopening TETRA makes a new TetraForm, so the wait needs one that differs from
                // first.
                TetraProgram.WaitFor(() => tetra() != null && tetra() != first && host.Execute("MW0;") == "MW07;", 60);
                TetraForm second = tetra();
                // F12 ends the program: the loop returns and the form sets FlagCloseSoftware.
                second.Invoke(new Func<bool>(() => second.ManageKeyShortcut(Keys.F12)));
                Assert.True(loop.Join(30000));
                Assert.True(second.FlagCloseSoftware);
            }
        }
    }
}
