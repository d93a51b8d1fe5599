/*
 * Drives the GPS map form end to end. The fixture starts the program's mode loop on its own STA
 * thread twice. The first run is without the option, to record whether remote MW04 leaves the VNA
 * window. The second run has the option bought, so MW04 opens the GPS map form that all tests
 * share. The GPS position and time come from environment variables set before the first start.
 * Tests press keys and soft keys on the form's thread, send remote commands through the host the
 * mode loop runs with, and read private fields and grid cells by reflection.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VECTOR;
using Xunit;

namespace Tests
{
    /// <summary>
    /// GPS map mode (GPSMapCP) reached as a user reaches it: the program's mode loop starts with
    /// the VNA window, which opens GPS map (remote MW04) once the option is bought. The tests press
    /// the form's keys and soft keys on its UI thread and send remote commands through the host.
    /// </summary>
    public sealed class GpsMapFixture : IDisposable
    {
        /// <summary>
        /// Not readonly: it is set only after the second start reaches GPS map mode.
        /// </summary>
        public GPSMapCP Form;
        /// <summary>
        /// True if MW04 switched the mode away from the VNA window while the option was not bought.
        /// </summary>
        public readonly bool OpenedWithoutOption;
        private readonly RemoteCmdHost host = new RemoteCmdHost(0);
        /// <summary>
        /// Each StartProgram replaces it, so Dispose joins the thread of the second start.
        /// </summary>
        private Thread loop;

        public GpsMapFixture()
        {
            // Position values set before the program starts; the log tests expect them back as
            // 44.500000 and -11.250000.
            Environment.SetEnvironmentVariable("VECTOR_SIM_GPS_LAT", "44.5");
            Environment.SetEnvironmentVariable("VECTOR_SIM_GPS_LON", "-11.25");
            Environment.SetEnvironmentVariable("VECTOR_SIM_GPS_UTC", "2024-05-01T10:00:00");
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "StandIn", "VECTOR"));
            // GPS map is bought separately: without the option the VNA window stays.
            VnaForm vna = StartProgram();
            host.Execute("MW04;");
            Thread.Sleep(2000);
            // A mode reply other than MW01, the VNA window's reply, means MW04 switched modes
            // without the option.
            OpenedWithoutOption = host.Execute("MW0;") != "MW01;";
            // F12 on the VNA window ends the mode loop, and its thread must finish within 30 s
            // before the restart.
            vna.Invoke(new Action(() => vna.ManageKeyShortcut(Keys.F12)));
            Assert.True(loop.Join(30000));
            // Sets purchased option 8 before the program starts again.
            PNA4500DllInterface.PNA4500DllInterfaceClass.SetPurchasedOptions(8, 0);
            StartProgram();
            host.Execute("MW04;");
            // Waits up to 60 s for the mode query to report GPS map.
            WaitFor(() => host.Execute("MW0;") == "MW04;", 60);
            Form = Forms<GPSMapCP>().First();
            // Get reads through Form, so this wait can only come after Form is assigned.
            WaitFor(() => Get<bool>("FormLoaded"), 30);
        }

        /// <summary>
        /// Application.OpenForms throws InvalidOperationException if it changes during enumeration;
        /// an empty array makes the caller's poll try again.
        /// </summary>
        private static T[] Forms<T>()
        {
            try
            {
                return Application.OpenForms.OfType<T>().ToArray();
            }
            catch (InvalidOperationException)
            {
                return new T[0];
            }
        }

        /// <summary>Program's mode loop on a UI thread of its own, up to its VNA window.</summary>
        private VnaForm StartProgram()
        {
            // RunModes receives the fixture's host, so remote commands reach whichever mode form
            // is current.
            loop = new Thread(() => Program.RunModes(host)) { IsBackground = true };
            loop.SetApartmentState(ApartmentState.STA);
            loop.Start();
            VnaForm form = null;
            // The lambda assigns form as it polls; the wait ends once a VNA window exists and the
            // mode query answers MW01.
            WaitFor(() => (form = Forms<VnaForm>().FirstOrDefault()) != null && host.Execute("MW0;") == "MW01;", 60);
            return form;
        }

        public T Ui<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        public void Ui(Action a)
        {
            Form.Invoke(a);
        }

        public T Get<T>(string field)
        {
            return (T)typeof(GPSMapCP).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);
        }

        public object Call(string method, params object[] args)
        {
            // Unlike the DTF fixture, this lookup also finds public methods; the first match by
            // name and parameter count is taken without checking types.
            MethodInfo m = typeof(GPSMapCP).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(x => x.Name == method && x.GetParameters().Length == args.Length);
            return Ui(() => m.Invoke(Form, args));
        }

        public string Text(string control)
        {
            // Control text is read on the form's thread.
            return Ui(() => Get<Control>(control).Text);
        }

        /// <summary>A function key or arrow, as the keyboard gives it.</summary>
        public void Key(Keys key)
        {
            Ui(() => Form.ManageKeyShortcut(key));
        }

        public void Soft(int n)
        {
            Ui(() => Get<Button>("btn" + n).PerformClick());
        }

        /// <summary>Types a value into the entry field and presses Enter.</summary>
        public void Enter(string value)
        {
            Ui(() => Get<TextBox>("txtParamEdit").Text = value);
            // Enter goes through the form's KeyDown handler, so the value is parsed as a typed
            // Enter would be.
            Call("Form1_KeyDown", Form, new KeyEventArgs(Keys.Enter));
        }

        /// <summary>A remote command through the program's host, as VectorAssistant sends it.</summary>
        public string Remote(string command)
        {
            return host.Execute(command);
        }

        /// <summary>
        /// Polls every 100 ms, half the DTF fixture's interval, and fails with "timed out" after
        /// the deadline.
        /// </summary>
        public void WaitFor(Func<bool> condition, double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            Ui(() => Form.ManageKeyShortcut(Keys.F12));
            // Unlike the constructor, the join result is not asserted here.
            loop.Join(30000);
            host.Dispose();
            PNA4500DllInterface.PNA4500DllInterfaceClass.SetPurchasedOptions(0, 0);
        }
    }

    public class GpsMapTests : IClassFixture<GpsMapFixture>
    {
        private readonly GpsMapFixture f;

        public GpsMapTests(GpsMapFixture fixture)
        {
            // Puts the log and GPS state back before every test. PA10 stops the log, which sets
            // the header key back to START, and PA03 selects supply setting 3; with PA00 the fix
            // is lost. The wait then needs the quality label back at GPS.
            f = fixture;
            f.Remote("PA10;");
            f.Remote("PA03;");
            f.WaitFor(() => f.Text("lblQuality") == "GPS", 5);
        }

        /// <summary>Channel command: 150 kHz span around the stand-in's carrier, 5 kHz channels.</summary>
        private const string Carrier = "PC0" + "00000150000" + "00392512500" + "00000005000" + ";";

        private int LogRows()
        {
            // The row count is read on the form's thread; one row is added per logged fix.
            return f.Ui(() => f.Get<DataGridView>("gridCPmaplog").Rows.Count);
        }

        private string LogCell(int row, string column)
        {
            // Convert.ToString turns an empty cell into an empty string, not null.
            return f.Ui(() => Convert.ToString(f.Get<DataGridView>("gridCPmaplog").Rows[row].Cells[column].Value));
        }

        [Fact]
        public void GpsMapOpensOnlyWithItsOption()
        {
            Assert.False(f.OpenedWithoutOption);
            Assert.Equal("MW04;", f.Remote("MW0;"));
        }

        /// <summary>The battery display shows the stand-in's charge (80 %).</summary>
        [Fact]
        public void BatteryLevelIsShown()
        {
            // Polled because the battery label is updated while the form runs.
            f.WaitFor(() => f.Text("labelLevelBatt") == "80%", 10);
            Assert.True(f.Ui(() => f.Get<Label>("labelLevelBatt").Visible));
        }

        [Fact]
        public void FreqMenuSetsCentreSpanModeAndTetraChannel()
        {
            // F2 opens the frequency menu: soft key 1 sets the centre in MHz, and soft key 3 sets
            // the span, so 0.1 MHz shows as 100 kHz.
            f.Key(Keys.F2);
            f.Soft(1);
            f.Enter("391.5");
            Assert.Equal("CF 391.50000MHz ", f.Text("lblFreq"));
            f.Soft(3);
            f.Enter("0.1");
            Assert.Equal("Span 100kHz", f.Text("lblSpan"));
            // Soft key 6 and Up switch the channel mode to TETRA, under which soft key 2 takes a
            // channel number that sets the centre frequency.
            f.Soft(6);
            f.Key(Keys.Up);
            Assert.Equal("TETRA", f.Text("txtParamEdit"));
            f.Key(Keys.F7);
            f.Key(Keys.F2);
            f.Soft(2);
            f.Enter("3600");
            Assert.Equal("CF 390.01250MHz ", f.Text("lblFreq"));
            Assert.Equal("Ch:3600", f.Text("lblCH"));
            f.Soft(6);
            f.Key(Keys.Down);
            Assert.Equal("Generic", f.Text("txtParamEdit"));
            // Sends the channel command again, so later tests measure around the carrier.
            f.Remote(Carrier);
        }

        [Fact]
        public void ChannelPowerTableShowsTheCarrier()
        {
            f.Remote(Carrier);
            // A reply longer than 7 characters carries at least one channel value; the sleep lets
            // further sweeps update the values.
            f.WaitFor(() => f.Remote("PP0;").Length > 7, 10);
            Thread.Sleep(1500);
            string reply = f.Remote("PP0;");
            // Reply layout: a 3-character prefix, a 4-digit channel count at offset 3, then 6
            // characters per channel from offset 7, so channel i starts at 7+6·i.
            int channels = int.Parse(reply.Substring(3, 4));
            // Leading padding zeros are trimmed before each value is parsed with the invariant
            // culture.
            double[] cp = Enumerable.Range(0, channels).Select(i => double.Parse(reply.Substring(7 + 6 * i, 6).TrimStart('0'), CultureInfo.InvariantCulture)).ToArray();
            // The middle channel holds the carrier, and the lowest channel must sit far below it,
            // near the noise floor.
            Assert.InRange(cp[channels / 2], -70, -55);
            Assert.InRange(cp.Min(), -140, -110);
        }

        [Fact]
        public void LogRowsComeFromTheFixAtEachIntervalOrWhenForced()
        {
            // With PA00 the fix is lost, so starting the log with PA11 must add no rows until PA03
            // restores it.
            f.Remote("PA00;");
            f.WaitFor(() => f.Text("lblQuality") == "No fix", 5);
            Assert.Equal("PA11;", f.Remote("PA11;"));
            Thread.Sleep(1500);
            Assert.Equal(0, LogRows());
            f.Remote("PA03;");
            f.WaitFor(() => LogRows() == 1, 5);
            Assert.Equal("44.500000", LogCell(0, "Latitude"));
            Assert.Equal("-11.250000", LogCell(0, "Longitude"));
            Assert.StartsWith("2024/05/01 10:00:", LogCell(0, "DataOra"));
            // BtnH4 forces a row at once; the 3 s check shows no extra row is added before the
            // interval's row arrives.
            f.Ui(() => f.Get<Button>("BtnH4").PerformClick());
            f.WaitFor(() => LogRows() == 2, 3);
            Thread.Sleep(3000);
            Assert.Equal(2, LogRows());
            f.WaitFor(() => LogRows() == 3, 10);
            // The log-interval query ends with the interval in seconds, 0010 here, which is why
            // the third row is waited for up to 10 s.
            Assert.Equal("TA10010;", f.Remote("TA1;"));
        }

        [Fact]
        public void SuspendHoldsTheLogAndHeaderKeysStartAndStopIt()
        {
            // BtnH2 starts the log and its text becomes STOP; BtnH3 toggles suspend, during which
            // a forced row is not added.
            f.Ui(() => f.Get<Button>("BtnH2").PerformClick());
            Assert.Equal("STOP", f.Text("BtnH2"));
            f.WaitFor(() => LogRows() == 1, 5);
            f.Ui(() => f.Get<Button>("BtnH3").PerformClick());
            Assert.StartsWith("SUSPENDED", f.Text("lblGPSLogActive"));
            f.Ui(() => f.Get<Button>("BtnH4").PerformClick());
            Thread.Sleep(1500);
            Assert.Equal(1, LogRows());
            f.Ui(() => f.Get<Button>("BtnH3").PerformClick());
            // Resuming logs a new row within 5 s.
            f.WaitFor(() => LogRows() == 2, 5);
            // Stopping with PA10 here replies PA11 and sets the log label to OFF.
            Assert.Equal("PA11;", f.Remote("PA10;"));
            Assert.Equal("OFF", f.Text("lblGPSLogActive"));
        }

        [Fact]
        public void HeaderStartKeyFollowsALogStartedOrStoppedElsewhere()
        {
            // F3 and then soft key 1 start the log from the menu; the header key must follow each
            // remote stop and start.
            f.Key(Keys.F3);
            f.Soft(1);
            Assert.Equal("STOP", f.Text("BtnH2"));
            f.Remote("PA10;");
            Assert.Equal("START", f.Text("BtnH2"));
            f.Remote("PA11;");
            Assert.Equal("STOP", f.Text("BtnH2"));
            f.Remote("PA10;");
        }

        [Fact]
        public void LogMenuSetsIntervalSupplyDirectionAndHeight()
        {
            f.Key(Keys.F3);
            // In the log menu, soft key 3 edits the interval; Up steps it from 10 s to 30 s, which
            // the TA1 query reports, and Enter sets 10 back.
            f.Soft(3);
            f.Key(Keys.Up);
            Assert.Equal("30s", f.Text("txtParamEdit"));
            Assert.Equal("TA10030;", f.Remote("TA1;"));
            f.Enter("10");
            f.Soft(4);
            f.Key(Keys.Up);
            // Soft key 4 sets the antenna supply; the value 5V shows on the label and makes PA0
            // reply PA05.
            f.Enter("5V");
            Assert.Equal("5V", f.Text("labelPowerAnt"));
            Assert.Equal("PA05;", f.Remote("PA0;"));
            f.Soft(5);
            f.Enter("90");
            f.Soft(6);
            f.Enter("150");
            Assert.Equal("150 cm", f.Text("lblGroundH"));
            // Soft key 1 starts the log, and the first row records the direction and height just
            // entered.
            f.Soft(1);
            f.WaitFor(() => LogRows() == 1, 5);
            Assert.Equal("90", LogCell(0, "AntDir"));
            Assert.Equal("150", LogCell(0, "GroundHeight"));
            // Direction and height are set to 15 and 0 and the log is stopped, so later tests
            // start from those values.
            f.Soft(5);
            f.Enter("15");
            f.Soft(6);
            f.Enter("0");
            f.Remote("PA10;");
        }

        [Fact]
        public void StoppedLogIsSavedAndTheGpsReportListsTheSatellites()
        {
            // Clears the log label before the F4 menu is used.
            f.Ui(() => f.Get<Label>("lblGPSLogActive").Text = "");
            f.Key(Keys.F4);
            // Soft key 6 toggles ActiveAutoLog, so it is pressed only when auto-save is off.
            if (!f.Get<bool>("ActiveAutoLog"))
                f.Soft(6);
            f.Remote("PA11;");
            f.WaitFor(() => LogRows() == 1, 5);
            string report = null;
            System.Windows.Forms.Timer close = null;
            f.Ui(() =>
            {
                // Created on the form's thread so its ticks also run inside any modal loop the
                // stop click enters. The first tick that finds the report viewer stops the timer,
                // copies the text boxes two levels down, and closes the viewer.
                close = new System.Windows.Forms.Timer { Interval = 500 };
                close.Tick += (s, e) =>
                {
                    Form r = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x is ReportViewerForm6);
                    if (r == null) return;
                    close.Stop();
                    report = string.Join("\n", r.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<TextBox>().Select(t => t.Text));
                    r.Close();
                };
                close.Start();
            });
            f.Ui(() => f.Get<Button>("BtnH2").PerformClick());
            Assert.Contains("GPS MAP REPORT", report);
            Assert.Contains("1 points", report);
            // The report must hold nine lines containing " | ".
            Assert.Equal(9, report.Split('\n').Count(l => l.Contains(" | ")));
            string[] log = File.ReadAllLines(f.Get<string>("LogFilePath"));
            // The saved log's first record is its fifth line, index 4, and carries the fix's
            // latitude and longitude.
            Assert.StartsWith("1,CP,2024/05/01 10:00:", log[4]);
            Assert.Contains(",44.500000,-11.250000,", log[4]);
            // Toggles auto-save again with soft key 6.
            f.Soft(6);
        }

        [Fact]
        public void CpSettingsAndRemoteAntennaTextsKeepTheirOwnLabels()
        {
            f.Key(Keys.F4);
            f.Soft(3);
            f.Enter("Yagi 5");
            Assert.Equal("Yagi 5", f.Text("lblAntModel"));
            // SA1 and SA2 take their text zero-padded to 32 characters. SA1 sets the operator
            // label and SA2 leaves the antenna model label alone, while an SA2 query returns the
            // padded text it was given.
            Assert.Equal("SA1", f.Remote("SA1" + "Ann".PadLeft(32, '0') + ";").Substring(0, 3));
            Assert.Equal("Ann", f.Text("lblOperator"));
            f.Remote("SA2" + "Acme".PadLeft(32, '0') + ";");
            Assert.Equal("Yagi 5", f.Text("lblAntModel"));
            Assert.Equal("SA2" + "Acme".PadLeft(32, '0') + ";", f.Remote("SA2;"));
            f.Soft(1);
            // Soft key 1 and Up move the CP view off Disable.
            f.Key(Keys.Up);
            Assert.NotEqual(GPSMapCP.CP_View.Disable.ToString(), f.Get<object>("CP_ModeView").ToString());
        }

        [Fact]
        public void AutoSaveAndSettingsComeBackFromAPreset()
        {
            f.Key(Keys.F4);
            bool before = f.Get<bool>("ActiveAutoLog");
            // LP1 with a 64-character padded name saves a preset; after auto-save is toggled, LP0
            // with the same name loads it back and restores the flag.
            f.Remote("LP1" + "GpsTest".PadLeft(64, '0') + ";");
            f.Soft(6);
            Assert.NotEqual(before, f.Get<bool>("ActiveAutoLog"));
            f.Remote("LP0" + "GpsTest".PadLeft(64, '0') + ";");
            Assert.Equal(before, f.Get<bool>("ActiveAutoLog"));
            // Saved under the name offered, the next save offers another one.
            string[] offered = new string[2];
            for (int i = 0; i < 2; i++)
            {
                // BeginInvoke lets SavePreset block in its modal name dialog while this thread
                // polls for the dialog, reads the offered name, and closes it with OK.
                f.Form.BeginInvoke(new Action(() => f.Call("SavePreset")));
                PresetNameForm save = null;
                f.WaitFor(() => (save = f.Ui(() => Application.OpenForms.OfType<PresetNameForm>().FirstOrDefault(d => d.Visible))) != null, 10);
                f.Ui(() => { offered[i] = save.Controls.OfType<TextBox>().First().Text; save.DialogResult = DialogResult.OK; });
                // Each round waits for the dialog to close before the next save starts.
                f.WaitFor(() => !f.Ui(() => save.Visible), 10);
            }
            Assert.NotEqual(offered[0], offered[1]);
        }

        [Fact]
        public void MaxMarkerTakesAFrequencyInTheSpan()
        {
            f.Remote(Carrier);
            // The sleep gives the sweep time to fill the trace around the carrier before the peak
            // search.
            Thread.Sleep(2000);
            f.Ui(() => f.Form.FindMaxMK(0));
            Marker mk = f.Get<Marker[]>("markers")[0];
            // A frequency (MHz) inside the 150 kHz span, not the level found there.
            Assert.InRange(mk.AbscissaValue, 392.4375, 392.5875);
        }

        [Fact]
        public void TraceMenuAveragesAndScales()
        {
            f.Key(Keys.F5);
            // Each call steps the averaging depth by one, from 1 to 2 and back.
            f.Call("SetAVGdepthIncr", IncrDirection.Up, 1.0);
            Assert.Equal("AVG = 2", f.Text("lblAVG"));
            f.Call("SetAVGdepthIncr", IncrDirection.Down, 1.0);
            Assert.Equal("AVG = 1", f.Text("lblAVG"));
        }

        [Fact]
        public void PrintScreenWritesAPicture()
        {
            string file = Path.Combine(Path.GetTempPath(), "gpsmap-print.png");
            File.Delete(file);
            int width = f.Ui(() => f.Get<Control>("plotter_scan").Width);
            // The saved picture must be 1024 pixels wide, and the plot's on-screen width must be
            // unchanged afterwards.
            f.Call("GenerateGraphics", file);
            using (System.Drawing.Image png = System.Drawing.Image.FromFile(file))
                Assert.Equal(1024, png.Width);
            Assert.Equal(width, f.Ui(() => f.Get<Control>("plotter_scan").Width));
            // Into a folder that is not there: the error is shown and the plot keeps its size.
            f.Form.BeginInvoke(new Action(() => f.Call("GenerateGraphics", Path.Combine(file, "x.png"))));
            Form box = null;
            f.WaitFor(() => (box = f.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(d => d.Modal && d.Visible && d != f.Form))) != null, 10);
            f.Ui(() => box.Controls.OfType<Button>().First().PerformClick());
            Assert.Equal(width, f.Ui(() => f.Get<Control>("plotter_scan").Width));
        }

        [Fact]
        public void ChannelPowerAveragesFollowTheCpMode()
        {
            // A form that is built off the UI thread and never shown, used only to run the
            // channel-power calculation by reflection.
            GPSMapCP form = new GPSMapCP();
            FieldInfo global = typeof(GPSMapCP).GetField("GlobalPowerValues", BindingFlags.Instance | BindingFlags.NonPublic);
            FieldInfo mode = typeof(GPSMapCP).GetField("CP_ModeType", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo calc = typeof(GPSMapCP).GetMethod("CalculateCPpowerGrid", BindingFlags.Instance | BindingFlags.NonPublic);
            float[] Run(int cpMode, params float[] readings)
            {
                // Each run starts from −200 and sets the CP mode through Enum.ToObject, because
                // the field's enum type is not referenced here.
                global.SetValue(form, new float[] { -200f });
                mode.SetValue(form, Enum.ToObject(mode.FieldType, cpMode));
                foreach (float r in readings)
                    calc.Invoke(form, new object[] { new float[] { r } });
                return (float[])global.GetValue(form);
            }
            // Mode 0 keeps the highest reading: of −70, −60 and −80 it keeps −60.
            Assert.Equal(-60f, Run(0, -70f, -60f, -80f)[0]);
            // The first reading replaces the −200 start rather than being averaged with it. Mode 1
            // then averages equally: (−70 + −60)/2 = −65.
            Assert.Equal(-65f, Run(1, -70f, -60f)[0]);
            // Mode 2 moves 1/8 of the way toward the new reading, −70 + 10/8 = −68.75; mode 3
            // moves 1/16, −70 + 10/16 = −69.375.
            Assert.Equal(-68.75f, Run(2, -70f, -60f)[0]);
            Assert.Equal(-69.375f, Run(3, -70f, -60f)[0]);
            form.Dispose();
        }
    }
}
