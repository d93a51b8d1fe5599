/*
 * Runs the PANORAMA form the way the program's mode loop does and drives it as a user would.
 * PanProgram opens the form on its own STA thread, registers it with a RemoteCmdHost, and can
 * reopen it after a test has closed it. Each test gets the form from Open in its constructor, then
 * presses function keys, soft keys, H buttons and arrows and types entries. It reads back
 * captions, grid cells and private fields through Invoke and reflection. Tune and ChannelPower
 * bring the form to a known mode and wait for measured data, so most tests start with them. Modal
 * dialogs are reached by starting the click with BeginInvoke and polling Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PNA4500DllInterface;
using PNA4500RotoreInterface;
using VECTOR;
using Xunit;

namespace Tests
{
    /// <summary>
    /// PANORAMA mode as Program's mode loop runs it: the form of mode 7 shown modally on a UI thread
    /// of its own and reached by the remote host, on the instrument stand-in with the CP table
    /// option bought (option2 bit 0) and its carrier on TETRA channel 3700 (392.5125 MHz, -60 dBm).
    /// </summary>
    public sealed class PanProgram : IDisposable
    {
        public readonly RemoteCmdHost Host = new RemoteCmdHost(0);
        /// <summary>
        /// Both are set on the UI thread; Form is the latest form opened, and Result is its
        /// ShowDialog result, read after Closed.
        /// </summary>
        public PANForm5MHz Form;
        public DialogResult Result;
        /// <summary>
        /// Null until the first Open.
        /// </summary>
        private Thread ui;

        public PanProgram()
        {
            // The device folder is made by the installation.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "StandIn", "VECTOR"));
            // Set before the first form is built; Dispose sets it back to 0, so no option stays
            // bought for other test classes.
            PNA4500DllInterfaceClass.SetPurchasedOptions(0, 1);
        }

        /// <summary>The form, shown again when a test closed it.</summary>
        public PANForm5MHz Open()
        {
            // A live UI thread means the form is still open, so the same form is returned; once a
            // test has closed it, a new thread and form are made.
            if (ui != null && ui.IsAlive)
                return Form;
            ManualResetEventSlim shown = new ManualResetEventSlim();
            ui = new Thread(() =>
            {
                PANForm5MHz form = (PANForm5MHz)Program.ModeForms[(int)ID_MODE.MODE_PANORAMA]();
                form.Shown += (s, e) => shown.Set();
                Form = form;
                Host.SetCurrentForm(form);
                // Blocks this thread until the form closes, and records how it closed.
                Result = form.ShowDialog();
                Host.SetCurrentForm(null);
                // The thread goes on serving the calls the stopping acquisition still makes, as the
                // program's does when it shows the next form.
                for (int i = 0; i < 20; i++, Thread.Sleep(50)) Application.DoEvents();
                // Disposed on its own thread, once those calls have been served.
                form.Dispose();
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            // Allows up to 60 s for the form to show.
            Assert.True(shown.Wait(60000));
            return Form;
        }

        public bool Closed()
        {
            // True when the UI thread ended within 15 s, which means the dialog closed and the
            // form was disposed.
            return ui.Join(15000);
        }

        public void Dispose()
        {
            if (ui != null && ui.IsAlive)
            {
                // Close is posted with BeginInvoke, so it runs on the UI thread without blocking
                // here.
                Form.BeginInvoke(new Action(Form.Close));
                Closed();
            }
            Host.Dispose();
            PNA4500DllInterfaceClass.SetPurchasedOptions(0, 0);
        }
    }

    public class PanFormTests : IClassFixture<PanProgram>
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly PanProgram program;
        private readonly PANForm5MHz form;

        public PanFormTests(PanProgram program)
        {
            this.program = program;
            // Reopens the form when the previous test ended it, so every test starts with an open
            // form, though with the settings earlier tests left.
            form = program.Open();
        }

        /// <summary>
        /// Control.Invoke runs the delegate directly when called on the UI thread, so these helpers
        /// nest inside one another.
        /// </summary>
        private T Ui<T>(Func<T> f) { return (T)form.Invoke(f); }
        private void Do(Action a) { form.Invoke(a); }
        private object Get(string name) { return Ui(() => typeof(PANForm5MHz).GetField(name, Any).GetValue(form)); }
        private T Get<T>(string name) { return (T)Get(name); }
        private object Call(string name, params object[] args)
        {
            // Picks the first method with that name and that number of parameters, so overloads
            // are told apart by count only.
            return Ui(() => typeof(PANForm5MHz).GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(form, args));
        }
        /// <summary>
        /// Reads the UiVal property of any parameter object found by field name, and converts it to
        /// double.
        /// </summary>
        private double UiVal(string parameter) { return Convert.ToDouble(Ui(() => Get(parameter).GetType().GetProperty("UiVal").GetValue(Get(parameter)))); }

        private void Key(Keys key) { Do(() => form.ManageKeyShortcut(key)); }
        private void Soft(int n) { Do(() => Get<Button>("btn" + n).PerformClick()); }
        private void H(int n) { Do(() => Get<Button>("BtnH" + n).PerformClick()); }
        /// <summary>
        /// The tests read a soft key's value from the second text line, Text2.
        /// </summary>
        private string Caption(int n) { return Ui(() => Get<DualFontButton>("btn" + n).Text2); }
        private string Entry() { return Ui(() => Get<TextBox>("txtParamEdit").Text); }
        /// <summary>
        /// Calls ProcessCmdKey with a default Message, passing the key as keyData.
        /// </summary>
        private void Arrow(Keys key) { Call("ProcessCmdKey", new Message(), key); }
        private void Enter(string text)
        {
            // The text is set first, then Enter goes to the form's KeyDown handler, which applies
            // what the entry box holds.
            Do(() => Get<TextBox>("txtParamEdit").Text = text);
            Call("Form1_KeyDown", form, new KeyEventArgs(Keys.Enter));
        }
        private static void Until(Func<bool> done, int ms = 15000)
        {
            // Polls every 100 ms, and fails with "timed out" once ms have passed (15 s by
            // default).
            for (int t = 0; !done(); t += 100)
            {
                Assert.True(t < ms, "timed out");
                Thread.Sleep(100);
            }
        }
        private T Dialog<T>() where T : Form
        {
            T dlg = null;
            // Takes the first visible form of that type, skipping hidden ones left by earlier
            // dialogs.
            Until(() => (dlg = Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault(d => d.Visible))) != null);
            return dlg;
        }

        /// <summary>
        /// PAN mode (F2, MODE key, arrows) and, for TETRA, the channel; F7 applies the mode's CP
        /// filter. The antenna offset is off.
        /// </summary>
        private void Tune(string mode, int channel = 0)
        {
            Key(Keys.F5);
            // Soft key 3 of F5 is toggled only when its caption shows ON, so calling Tune twice
            // still leaves it off.
            if (Caption(3) == "ON") Soft(3);
            Key(Keys.F2);
            Soft(6);
            // Up arrows step the mode under soft key 6, at most four times, until its caption
            // names the mode asked for.
            for (int i = 0; i < 4 && Caption(6) != mode; i++)
                Arrow(Keys.Up);
            Assert.Equal(mode, Caption(6));
            Key(Keys.F7);
            // F2 again returns to the frequency page for the channel entry.
            Key(Keys.F2);
            if (channel > 0)
            {
                Soft(2);
                Enter(channel.ToString());
            }
        }

        private DataGridViewRow Row(int channel)
        {
            // The row whose first cell is the channel number, or null while the table has no such
            // row.
            return Ui(() => Get<DataGridView>("gridCP").Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Convert.ToString(r.Cells[0].Value) == channel.ToString()));
        }

        private double ChannelPower(int channel)
        {
            DataGridViewRow row = null;
            // Waits up to 30 s for the row and for its third cell, the power, to be filled.
            Until(() => (row = Row(channel)) != null && Ui(() => row.Cells[2].Value) != null, 30000);
            // Parsed with the invariant culture, so a point is read as the decimal separator
            // whatever the thread culture.
            return double.Parse(Ui(() => row.Cells[2].Value.ToString()), System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void FreqMenuSetsCentreChannelSpanAndPanMode()
        {
            Tune("Generic");
            Soft(1);
            Enter("393");
            // Frequency captions show MHz with five decimals.
            Assert.Equal("393.00000MHz", Caption(1));
            Soft(3);
            Enter("0.1");
            Assert.Equal("0.10000MHz", Caption(3));
            // 0.15 is typed into the same entry, without pressing the soft key again.
            Enter("0.15");
            Tune("TETRA", 3700);
            Assert.Equal("3700", Caption(2));
            // Channel 3700 is 392.5125 MHz.
            Assert.Equal("392.51250MHz", Caption(1));
            Arrow(Keys.Up);
            // One arrow step moves the centre by 25 kHz: 392.5125 to 392.5375.
            Assert.Equal("392.53750MHz", Caption(1));
        }

        [Fact]
        public void ChannelPowerIsTheCarrierInItsChannelAndNoiseBeside()
        {
            Tune("TETRA", 3700);
            // Waits until neighbour row 3702 exists and channel 3700 lies within 0.5 dB of the -60
            // dBm carrier.
            Until(() => Row(3702) != null && Math.Abs(ChannelPower(3700) + 60) < 0.5);
            // noise of -165 dBm/Hz in 24.3 kHz
            Assert.InRange(ChannelPower(3702), -122, -118);
            // The second cell holds the channel's frequency in MHz.
            Assert.Equal("392.5125", Ui(() => Row(3700).Cells[1].Value.ToString()));
        }

        [Fact]
        public void SetupMenuSetsCpBandwidthAndChannelCorrection()
        {
            Tune("Generic");
            Key(Keys.F7);
            Soft(1);
            // The k suffix gives kHz; the caption names the standard together with that bandwidth.
            Enter("12.5k");
            Assert.Equal("DMR/12.5kHz", Caption(1));
            string correction = Caption(2);
            // Soft key 2 toggles the correction, so two presses bring the caption back.
            Soft(2);
            Assert.NotEqual(correction, Caption(2));
            Soft(2);
            Assert.Equal(correction, Caption(2));
        }

        [Fact]
        public void RemoteBandwidthAndChannelComeBackAsTheySet()
        {
            Tune("Generic");
            Key(Keys.F7);
            Soft(1);
            Enter("24.3k");
            string bw = program.Host.Execute("BW0;");
            // 24.3 kHz reads back with seven digits in Hz, 0024300.
            Assert.Equal("BW0024300;", bw);
            Enter("5k");
            // After 5k was typed, the earlier BW reply sent back as a command restores 24.3 kHz
            // and is answered with its own text.
            Assert.Equal("BW0024300;", program.Host.Execute(bw));
            // F7 runs inside Ui, on the UI thread, before its caption is read.
            Assert.Equal("TETRA/24.3kHz", Ui(() => { Key(Keys.F7); return Caption(1); }));
            string channel = program.Host.Execute("PC0;");
            Enter("5k");
            // The channel works the same way: its query reply, sent back as a command, sets it
            // again.
            Assert.Equal(channel, program.Host.Execute(channel));
            Assert.Equal(channel, program.Host.Execute("PC0;"));
        }

        [Fact]
        public void TraceMenusSetScaleHoldsAntennaOffsetAveragingAndSplit()
        {
            Key(Keys.F5);
            Soft(1);
            Enter("-30");
            Assert.StartsWith("-30", Caption(1));
            Soft(5);
            // Soft key 5 moves the value under soft key 1 from -30 to -40.
            Assert.StartsWith("-40", Caption(1));
            Soft(6);
            Soft(2);
            // Soft key 2 on the page reached through soft key 6 toggles EnMaxHold on the plotter.
            bool hold = Ui(() => Get<EVRIVEX_PwrPlotterControl>("plotter_scan").EnMaxHold);
            Soft(2);
            Assert.NotEqual(hold, Ui(() => Get<EVRIVEX_PwrPlotterControl>("plotter_scan").EnMaxHold));
            Soft(6);
            Soft(4);
            Enter("5");
            // The value typed for soft key 4 is shown with one decimal.
            Assert.Equal("5.0", Caption(4));
            string offset = Caption(3);
            Soft(3);
            Assert.NotEqual(offset, Caption(3));
            Soft(5);
            Enter("4");
            Assert.Equal("4", Caption(5));
            // The averaging label follows soft key 5's value.
            Assert.Equal("AVG = 4", Ui(() => Get<Label>("lblAVG").Text));
            Soft(6);
            int height = Ui(() => Get<EVRIVEXWaterfall>("evrivexWaterfall1").Height);
            // The Up arrow on this page resizes the waterfall, and Down steps it back for later
            // tests.
            Arrow(Keys.Up);
            Assert.NotEqual(height, Ui(() => Get<EVRIVEXWaterfall>("evrivexWaterfall1").Height));
            Arrow(Keys.Down);
        }

        [Fact]
        public void DraggingThePaletteSetsTheWaterfallRange()
        {
            // half waterfall, no CP table
            program.Host.Execute("TP000050;");
            program.Host.Execute("TP800000;");
            EvrivexRangeControl palette = Get<EvrivexRangeControl>("WaterfallPalette");
            Do(() =>
            {
                // Control's protected mouse handlers, invoked by reflection so the palette gets a
                // drag without real input.
                MethodInfo[] mouse = typeof(Control).GetMethods(Any);
                Func<int, MouseEventArgs> at = y => new MouseEventArgs(MouseButtons.Left, 1, 5, y, 0);
                // Pressed at the upper end's pixel, then moved and released at the pixel of -50,
                // which drags the upper end.
                mouse.First(m => m.Name == "OnMouseDown").Invoke(palette, new object[] { at(palette.HiValPixel) });
                mouse.First(m => m.Name == "OnMouseMove").Invoke(palette, new object[] { at(palette.ValueToPixel(-50)) });
                mouse.First(m => m.Name == "OnMouseUp").Invoke(palette, new object[] { at(palette.ValueToPixel(-50)) });
            });
            // Within 1 dB of -50, since the value comes back from a pixel position.
            Assert.InRange(palette.HiVal, -51, -49);
            // The waterfall's maximum follows the palette's upper end.
            Assert.Equal(palette.HiVal, Ui(() => Get<EVRIVEXWaterfall>("evrivexWaterfall1").MaxValue));
        }

        [Fact]
        public void CpMenuStepsViewModeAndSetsStepTimeAndColour()
        {
            Tune("TETRA", 3700);
            ChannelPower(3700);
            Key(Keys.F4);
            Soft(1);
            for (int i = 0; i < 3; i++) Arrow(Keys.Down);
            // Three Down steps must reach OFF, and three Up from there MULTI, with SINGLE one step
            // below MULTI.
            Assert.Equal("OFF", Caption(1));
            for (int i = 0; i < 3; i++) Arrow(Keys.Up);
            Assert.Equal("MULTI", Caption(1));
            Arrow(Keys.Down);
            Assert.Equal("SINGLE", Caption(1));
            Soft(3);
            for (int i = 0; i < 4; i++) Arrow(Keys.Down);
            // Four Down steps reach MAX, one Up gives AVG2, and three more Up give AVG16.
            Assert.Equal("MAX", Caption(3));
            Arrow(Keys.Up);
            Assert.Equal("AVG2", Caption(3));
            for (int i = 0; i < 3; i++) Arrow(Keys.Up);
            Assert.Equal("AVG16", Caption(3));
            Soft(2);
            Enter("30");
            Assert.Equal("30°", Caption(2));
            // After the 30° step is set, the H2 button still names 0° as the next angle.
            Assert.Equal("NEXT DEG (0°)", Ui(() => Get<Button>("BtnH2").Text));
            Soft(4);
            Arrow(Keys.Up);
            Assert.Equal("1sec", Caption(4));
            // Down puts the step time back where it was.
            Arrow(Keys.Down);
            Soft(5);
            string colour = Caption(5);
            Arrow(Keys.Up);
            Assert.NotEqual(colour, Caption(5));
        }

        [Fact]
        public void HKeysSizeTheCpTableSaveItTimedAndSwitchAutoManual()
        {
            Tune("TETRA", 3700);
            // H1 cycles the table size; it is pressed at most four times until its text reads CP
            // TAB SMALL.
            for (int i = 0; i < 4 && Ui(() => Get<Button>("BtnH1").Text) != "CP TAB SMALL"; i++) H(1);
            Assert.True(Ui(() => Get<DataGridView>("gridCP").Visible));
            H(1);
            Assert.Equal("CP TAB LARGE", Ui(() => Get<Button>("BtnH1").Text));
            // Waits until the fourth channel power is above -100 dBm, that is, until the table has
            // been measured.
            Until(() => Ui(() => Get<float[]>("GlobalPowerValues")?.Skip(3).FirstOrDefault() > -100));
            // Timed save of the channel powers into the column of the angle (0°, CP time 0 s)
            Key(Keys.F4);
            Soft(2);
            Enter("15");
            Soft(4);
            for (int i = 0; i < 6; i++) Arrow(Keys.Down);
            // A save that meets the table being rebuilt stores its -200 start values: save again.
            double saved = -200;
            for (int i = 0; i < 3 && saved == -200; i++)
            {
                // The cell is cleared first, so the wait below sees the new save and not an older
                // value.
                Do(() => Row(3700).Cells["CP0"].Value = null);
                H(3);
                Until(() => Ui(() => Row(3700).Cells["CP0"].Value) != null);
                saved = double.Parse(Ui(() => Row(3700).Cells["CP0"].Value.ToString()));
            }
            // Within 1 dB of the -60 dBm carrier.
            Assert.InRange(saved, -61, -59);
            H(2);
            Assert.StartsWith("NEXT DEG (", Ui(() => Get<Button>("BtnH2").Text));
            // H2 advances the angle, so its text then names an angle other than 0°.
            Assert.NotEqual("NEXT DEG (0°)", Ui(() => Get<Button>("BtnH2").Text));
            // The table as CSV (the save dialog's OK), its header naming MCC
            string csv = Path.Combine(Path.GetTempPath(), "pan-cp-table.csv");
            Call("SaveTblCP", csv);
            string[] lines = File.ReadAllLines(csv);
            File.Delete(csv);
            // The fourth line is the column header.
            Assert.Contains("MAIN CH, MCC, MNC, LAC, N1,", lines[3]);
            // Channel 3700, at 392.5125 MHz, begins a data line.
            Assert.Contains(lines, l => l.StartsWith("3700,392.5125,"));
            H(4);
            // H4 toggles between Auto and Manual.
            Assert.Equal("MODE: Auto", Ui(() => Get<Label>("lblMODE").Text));
            H(4);
            Assert.Equal("MODE: Manual", Ui(() => Get<Label>("lblMODE").Text));
            // The table is switched back off for later tests.
            for (int i = 0; i < 4 && Ui(() => Get<Button>("BtnH1").Text) != "CP TAB OFF"; i++) H(1);
        }

        [Fact]
        public void RotorMenuEnablesItAndSetsItsZero()
        {
            // A zero of 90 first, so that soft key 2's zeroing shows up as angle 0 in the rotor's
            // state.
            PNA4500RotoreInterfaceClass.SetZero(90);
            Key(Keys.F3);
            string enabled = Caption(1);
            Soft(1);
            // Soft key 1 toggles the rotor's enable.
            Assert.NotEqual(enabled, Caption(1));
            Soft(2);
            sbyte osc = 0, acc = 0;
            int angle = -1;
            short elev = 0, bat = 0;
            PNA4500RotoreInterfaceClass.ReadRotoreStato(ref osc, ref acc, ref angle, ref elev, ref bat);
            Assert.Equal(0, angle);
        }

        [Fact]
        public void TetraScanFileFillsTheCpTable()
        {
            Tune("TETRA", 3700);
            ChannelPower(3700);
            string path = Path.Combine(Path.GetTempPath(), "scan.pan");
            // Two neighbours, then 30 zeros fill the remaining neighbour fields.
            string neighbours = string.Join(",", new[] { "3704", "3720" }.Concat(Enumerable.Repeat("0", 30)));
            File.WriteAllLines(path, new[] { "!scan", "P2", "S392487500", "E392537500", "T1", "K25000", "-100", "-60", "-100",
                "1,382512500,392512500,3700,901,1,1001,1,1,0,-60,392512500," + neighbours + ",0,0" });
            Key(Keys.F4);
            Soft(6);
            // Turned on only when not already ON, so the state is known whatever earlier tests
            // left.
            if (Caption(1) != "ON") Soft(1);
            Call("LoadPANfile", path);
            File.Delete(path);
            // Polled until the MCC cell shows 901 from the file.
            Until(() => Convert.ToString(Ui(() => Row(3700).Cells["MCC"].Value)) == "901");
            DataGridViewRow row = Row(3700);
            // N3 is the first of the zero fields.
            Assert.Equal(new[] { "3700", "901", "1", "1001", "3704", "3720", "0" },
                Ui(() => new[] { "MAINCH", "MCC", "MNC", "LAC", "N1", "N2", "N3" }.Select(c => row.Cells[c].Value.ToString()).ToArray()));
            // The label names the file without its extension.
            Assert.Equal("Tetra File: scan", Ui(() => Get<Label>("TetraFileLoad").Text));
            Assert.True(Ui(() => Get<Label>("TetraFileLoad").Visible));
        }

        [Fact]
        public void MarkersGoOnFindTheMaximumFollowAClickAndGoOff()
        {
            Tune("TETRA", 3700);
            ChannelPower(3700);
            program.Host.Execute("TP800000;");
            Key(Keys.F8);
            Soft(6);
            Soft(2);
            Key(Keys.F8);
            Soft(1);
            Assert.Equal("ON", Caption(1));
            Marker mk = Ui(() => Get<Marker[]>("markers")[0]);
            Soft(5);
            Soft(2);
            Soft(2);
            Soft(3);
            // The maximum search puts the marker on the carrier, within 9 kHz of 392.5125 MHz.
            Until(() => Math.Abs(Ui(() => mk.AbscissaValue) - 392.5125) < 0.009);
            Soft(3);
            Soft(6);
            Soft(2);
            Soft(2);
            Key(Keys.F8);
            EVRIVEX_PwrPlotterControl plot = Get<EVRIVEX_PwrPlotterControl>("plotter_scan");
            // The middle of the plot's data area, between its left and right borders.
            Point middle = Ui(() => new Point((plot.BorderLeft + plot.Width - plot.BorderRight) / 2, plot.Height / 2));
            Call("plotter_scan_MouseClick", plot, new MouseEventArgs(MouseButtons.Left, 1, middle.X, middle.Y, 0));
            // With the span centred on the carrier, a click in the middle lands near 392.5125 MHz.
            Assert.InRange(Ui(() => mk.AbscissaValue), 392.505, 392.520);
            Soft(6);
            Soft(2);
            Key(Keys.F8);
            // The caption reads "-" once the marker is off.
            Assert.Equal("-", Caption(1));
        }

        [Fact]
        public void PresetsAreSavedAndLoadedThroughTheirDialogs()
        {
            Tune("Generic");
            Soft(1);
            Enter("391");
            Key(Keys.F6);
            Soft(1);
            // BeginInvoke because the click opens a modal dialog, which would block Invoke until
            // it closed.
            form.BeginInvoke(new Action(() => Get<Button>("btn2").PerformClick()));
            PresetNameForm save = Dialog<PresetNameForm>();
            // Setting DialogResult on a modal form closes it, as pressing OK would.
            Do(() => { save.Controls.OfType<TextBox>().First().Text = "PanTest"; save.DialogResult = DialogResult.OK; });
            Until(() => Ui(() => !save.Visible));
            // Saved under the name offered, the next save offers another one.
            string[] offered = new string[2];
            for (int i = 0; i < 2; i++)
            {
                form.BeginInvoke(new Action(() => Get<Button>("btn2").PerformClick()));
                PresetNameForm next = Dialog<PresetNameForm>();
                Do(() => { offered[i] = next.Controls.OfType<TextBox>().First().Text; next.DialogResult = DialogResult.OK; });
                Until(() => Ui(() => !next.Visible));
            }
            // The name offered for the second save differs from the one offered for the first.
            Assert.NotEqual(offered[0], offered[1]);
            Key(Keys.F2);
            Soft(1);
            Enter("394");
            Key(Keys.F6);
            Soft(1);
            form.BeginInvoke(new Action(() => Get<Button>("btn1").PerformClick()));
            PreseLoadForm load = Dialog<PreseLoadForm>();
            // The load dialog lists presets by file name, with .xml.
            Do(() => { load.Controls.OfType<ListBox>().First().SelectedItem = "PanTest.xml"; load.DialogResult = DialogResult.OK; });
            // The centre goes back to 391 MHz from the preset, in place of 394.
            Until(() => Caption(1) == "391.00000MHz");
            // The preset folder path gets forward slashes before the file is deleted.
            File.Delete(Path.Combine(Get<string>("DefaultPresetDir").Replace('\\', '/'), "PanTest.xml"));
        }

        [Fact]
        public void SaveMenuWritesTheGraphicsAndShowsTheReport()
        {
            Tune("TETRA", 3700);
            ChannelPower(3700);
            string png = Path.Combine(Path.GetTempPath(), "pan-graphics.png");
            Call("GenerateGraphics", png);
            // The graphics are written 1024 pixels wide.
            using (Bitmap bmp = new Bitmap(png)) Assert.Equal(1024, bmp.Width);
            EvrivexPolarPlot polar = Get<EvrivexPolarPlot>("plotDeg");
            int[] borders = Ui(() => new[] { polar.BorderTop, polar.BorderBottom, polar.BorderLeft, polar.BorderRight });
            Do(() => { polar.BorderTop = 7; polar.BorderLeft = 9; });
            Call("GenerateGraphicsDegree", png);
            // The polar plot's borders, set to 7 and 9, must come through GenerateGraphicsDegree
            // unchanged, and the other two stay as they were.
            Assert.Equal(new[] { 7, borders[1], 9, borders[3] }, Ui(() => new[] { polar.BorderTop, polar.BorderBottom, polar.BorderLeft, polar.BorderRight }));
            // Into a folder that is not there: the error is shown and both plots keep their size.
            Size[] sizes = Ui(() => new[] { Get<Control>("plotter_scan").Size, polar.Size });
            foreach (string method in new[] { "GenerateGraphics", "GenerateGraphicsDegree" })
            {
                // A path under a .png file cannot be a folder; BeginInvoke is used because the
                // error box that follows is modal.
                form.BeginInvoke(new Action(() => Call(method, Path.Combine(png, "x.png"))));
                Form box = null;
                // The error box is any visible modal form other than the PAN form.
                Until(() => (box = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(d => d.Modal && d.Visible && d != form))) != null);
                Do(() => box.Controls.OfType<Button>().First().PerformClick());
            }
            Assert.Equal(sizes, Ui(() => new[] { Get<Control>("plotter_scan").Size, polar.Size }));
            File.Delete(png);
            Key(Keys.F6);
            Soft(2);
            form.BeginInvoke(new Action(() => Get<Button>("btn3").PerformClick()));
            // btn3 on the save page opens InfoReport, and its OK leads on to the report viewer.
            InfoReport info = Dialog<InfoReport>();
            Do(() => info.DialogResult = DialogResult.OK);
            ReportViewerForm6 report = Dialog<ReportViewerForm6>();
            // The report's text box inside reportViewer1 holds the report text.
            string text = Ui(() => report.Controls.Find("reportViewer1", true)[0].Controls.OfType<TextBox>().First().Text);
            Do(report.Close);
            Assert.Contains("392.5125", text);
            Assert.Contains("3700", text);
        }

        [Fact]
        public void ZoomKeysChangeTheSpanPerDivision()
        {
            string div = Ui(() => Get<Label>("lblDiv").Text);
            Do(() => Call("zoomPlusScan_Click", form, EventArgs.Empty));
            // SetLabelFreqPlot with the manual centre refreshes lblDiv after the zoom click.
            Call("SetLabelFreqPlot", UiVal("CenterFreqManual"));
            Assert.NotEqual(div, Ui(() => Get<Label>("lblDiv").Text));
            Do(() => Call("zoomMinusScan_Click", form, EventArgs.Empty));
            Call("SetLabelFreqPlot", UiVal("CenterFreqManual"));
            // Zooming out returns the label to its first text.
            Assert.Equal(div, Ui(() => Get<Label>("lblDiv").Text));
        }

        [Fact]
        public void SettingsAreSavedAndLoadedInThePanSection()
        {
            Tune("TETRA", 3650);
            string path = Path.Combine(Path.GetTempPath(), "pan-settings.xml");
            Call("SwSettingsSave", path);
            // 25 kHz a channel below 3700: 392.5125 - 50 × 0.025 = 391.2625 MHz, stored as
            // CENTERMANUAL's first field.
            Assert.StartsWith("391.2625;", new Xmlconfig(path, false).Settings["PAN"]["FREQ"]["CENTERMANUAL"].Value);
            Tune("TETRA", 3700);
            Call("SwSettingsLoad", path, false, false);
            // Loading the file brings channel 3650 back after Tune moved to 3700.
            Assert.Equal(3650, UiVal("TetraChannel"));
            // A file of the other modes only: the settings in use are kept and written to it
            File.WriteAllText(path, "<Settings><VNA><SPAN>29</SPAN></VNA></Settings>");
            Call("SwSettingsLoad", path, true, false);
            Assert.Equal(3650, UiVal("TetraChannel"));
            Assert.Equal("150000", new Xmlconfig(path, false).Settings["PAN"]["SETUP"]["GLOABALSPAN"].Value);
            File.Delete(path);
        }

        [Fact]
        public void RemoteCommandsReachTheFormThroughTheHost()
        {
            Tune("TETRA", 3700);
            ChannelPower(3700);
            // The serial number is padded with zeros to 16 characters.
            Assert.Equal("SN1" + "SIM0001".PadLeft(16, '0') + ";", program.Host.Execute("SN1;"));
            Assert.Equal("GP00401;", program.Host.Execute("GP0;"));
            // TP9 set to 4 sets the averaging shown on lblAVG; it is set back to 1 below.
            Assert.Equal("TP900004;", program.Host.Execute("TP900004;"));
            Assert.Equal("AVG = 4", Ui(() => Get<Label>("lblAVG").Text));
            program.Host.Execute("TP900001;");
            Assert.StartsWith("PP0", program.Host.Execute("PP0;"));
            // the plot as PNG bytes in hex
            Assert.StartsWith("SS089504E47", program.Host.Execute("SS0;"));
        }

        [Fact]
        public void ModeKeysSwitchTheInstrumentAndExitEndsTheProgram()
        {
            Key(Keys.F1);
            // btn3 of the mode menu closes the form with OK and 3 as the next mode.
            form.BeginInvoke(new Action(() => Get<Button>("btn3").PerformClick()));
            Assert.True(program.Closed());
            Assert.Equal(DialogResult.OK, program.Result);
            Assert.Equal(3, program.Form.NewInstrumentModeId);
            PANForm5MHz again = program.Open();
            // F12 ends the program, which the form records in FlagCloseSoftware.
            again.BeginInvoke(new Action(() => again.ManageKeyShortcut(Keys.F12)));
            Assert.True(program.Closed());
            Assert.True(again.FlagCloseSoftware);
            // Opened again, so later tests find an open form.
            program.Open();
        }
    }
}
