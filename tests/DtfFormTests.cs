/*
 * Drives the DTF form end to end under xUnit. A shared fixture opens the form on its own STA
 * thread through the program's mode table. Each test then presses function keys, soft keys and
 * Enter on that thread, sends remote commands through a RemoteCmdHost, and reads the form's
 * private fields by reflection to check the result. Because the fixture is built once per class,
 * all tests share one form, and the test constructor resets range, velocity factor, menu and DTF
 * mode before each test. Fault distances are checked by finding the peak of the plotted trace, and
 * the simulated fault is moved through an environment variable.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PNA4500DllInterface;
using VECTOR;
using Xunit;

namespace Tests
{
    /// <summary>
    /// DTF mode (DTFForm) as Program's mode loop creates it, with the option bought through the
    /// stand-in's test call, and its remote host. The tests press the form's keys and soft keys on
    /// its UI thread and send remote commands through the host. The simulated cable has its fault
    /// at 15 m with a velocity factor of 0.66.
    /// </summary>
    public sealed class DtfFixture : IDisposable
    {
        /// <summary>
        /// Assigned only after the constructor's wait succeeds, so helpers that marshal through
        /// Form.Invoke work from then on.
        /// </summary>
        public readonly DTFForm Form;
        /// <summary>
        /// Remote commands sent by the tests reach the DTF form only while the UI thread has
        /// registered it here.
        /// </summary>
        private readonly RemoteCmdHost host = new RemoteCmdHost(0);
        /// <summary>
        /// Owns the form and runs its modal loop; Dispose waits for it to end after F12 closes the
        /// form.
        /// </summary>
        private readonly Thread ui;

        public DtfFixture()
        {
            // Sets the purchased options before the form is built, so the form comes up with the
            // DTF option present; Dispose sets them back to 0, 0.
            PNA4500DllInterfaceClass.SetPurchasedOptions(1, 0);
            // Captured by the thread's lambda and polled by the constructor, so it stays null
            // until the UI thread has created the form.
            DTFForm form = null;
            ui = new Thread(() =>
            {
                // Built from the same factory table the mode loop uses, indexed by the DTF mode
                // id, and created on this thread so the form's handle belongs to it.
                form = (DTFForm)Program.ModeForms[(int)ID_MODE.MODE_DTF]();
                // The settings folder of the instrument, as the installation leaves it.
                Directory.CreateDirectory(form.DeviceInfoHw.FolderPath);
                // The host is cleared again once ShowDialog returns, so remote commands stop
                // reaching the form after it closes.
                host.SetCurrentForm(form);
                // Blocks this thread until the form closes, which Dispose causes with F12.
                form.ShowDialog();
                host.SetCurrentForm(null);
            }) { IsBackground = true };
            // WinForms forms and the dialogs the tests answer need a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Waits up to 60 s until the form exists, has a handle (Invoke cannot marshal before
            // one exists) and has set its private FormLoaded flag.
            WaitFor(() => form != null && form.IsHandleCreated && (bool)typeof(DTFForm).GetField("FormLoaded", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form), 60);
            Form = form;
        }

        /// <summary>
        /// Enumerating Application.OpenForms throws InvalidOperationException if a form opens or
        /// closes during the scan; that case returns an empty array and the caller tries again on
        /// its next poll or tick.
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

        /// <summary>
        /// Runs f on the form's thread through Control.Invoke and unboxes the result; when called
        /// from that thread, Invoke runs f directly.
        /// </summary>
        public T Ui<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        public void Ui(Action a)
        {
            Form.Invoke(a);
        }

        /// <summary>
        /// Reads a field by name, public or not, on the calling thread without marshalling; an
        /// unknown name makes GetField return null, and the call then throws
        /// NullReferenceException.
        /// </summary>
        public T Get<T>(string field)
        {
            return (T)typeof(DTFForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);
        }

        /// <summary>
        /// Takes the first non-public instance method with a matching name and parameter count,
        /// without checking parameter types, and invokes it on the UI thread; exceptions reach the
        /// caller wrapped in TargetInvocationException.
        /// </summary>
        public object Call(string method, params object[] args)
        {
            MethodInfo m = typeof(DTFForm).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .First(x => x.Name == method && x.GetParameters().Length == args.Length);
            return Ui(() => m.Invoke(Form, args));
        }

        public EVRIVEX_FastPlotterControl Plotter
        {
            get { return Get<EVRIVEX_FastPlotterControl>("plotter1"); }
        }

        public void Key(Keys key)
        {
            Ui(() => Form.ManageKeyShortcut(key));
        }

        /// <summary>
        /// Soft key n is the button field named "btn" followed by n; PerformClick runs its click
        /// handler as a mouse click would.
        /// </summary>
        public void Soft(int n)
        {
            Ui(() => Get<Button>("btn" + n).PerformClick());
        }

        /// <summary>Types a value into the entry field and presses Enter.</summary>
        public void Enter(string value)
        {
            Ui(() => Get<TextBox>("txtParamEdit").Text = value);
            // Enter goes to the form's KeyDown handler with the form as sender, so the typed value
            // is parsed by the same code that handles a real Enter.
            Call("Form1_KeyDown", Form, new KeyEventArgs(Keys.Enter));
        }

        public string Remote(string command)
        {
            return host.Execute(command);
        }

        /// <summary>
        /// Runs open on the form's thread and answers each window it opens (answer closes it),
        /// from a timer that keeps ticking inside the modal loops.
        /// </summary>
        public void Dialogs(Action open, Action<Form> answer)
        {
            // The timer is created inside the Invoke, so its ticks are dispatched by the form's
            // thread; that thread's message loop keeps running inside any modal dialog open()
            // shows, which lets the ticks close those dialogs and let open() return.
            System.Windows.Forms.Timer timer = null;
            Ui(() =>
            {
                timer = new System.Windows.Forms.Timer { Interval = 500 };
                timer.Tick += (s, e) =>
                {
                    // Every visible form other than the DTF form and the loading window is passed
                    // to answer on each tick, so a dialog that is still open after one answer is
                    // answered again 500 ms later.
                    foreach (Form d in Forms<Form>().Where(x => x.Visible && x != Form && !(x is LoadingForm)))
                        answer(d);
                };
                timer.Start();
                open();
                // Reached only after open() returns, once all of its dialogs are closed.
                timer.Dispose();
            });
        }

        /// <summary>
        /// Answers a dialog: the text goes into a file dialog's name, a list's matching item or the
        /// first text box, then its accept key is pressed; a report viewer is closed.
        /// </summary>
        public static void Answer(Form dialog, string text)
        {
            // Searched in depth because the fields may sit inside panels or other containers.
            Control[] all = Descendants(dialog);
            // An editable combo box, in DropDown style, is taken as the file-name field.
            ComboBox name = all.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            ListBox list = all.OfType<ListBox>().FirstOrDefault();
            IButtonControl ok = dialog.AcceptButton ?? all.OfType<Button>().FirstOrDefault(b => b.Text == "OK");
            // Report viewers, and dialogs with neither an AcceptButton nor an "OK" button, are
            // closed without any text being entered.
            if (dialog is ReportViewerForm || ok == null)
            {
                dialog.Close();
                return;
            }
            // Only one field gets the text, in this order of preference: name combo, then list,
            // then first text box.
            if (name != null)
                name.Text = text;
            else if (list != null)
                list.SelectedItem = text;
            else if (all.OfType<TextBox>().Any())
                all.OfType<TextBox>().First().Text = text;
            ok.PerformClick();
        }

        public static Control[] Descendants(Control c)
        {
            // Depth first, with each control followed by its own descendants; an empty Controls
            // collection ends the recursion.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x))).ToArray();
        }

        /// <summary>Distance (m) of the highest point of the DTF trace, past the first metre.</summary>
        public double PeakDistance()
        {
            return Ui(() =>
            {
                BasicCplx[] y = Plotter.YdataList[0];
                // The resolution field depends on the DTF mode. A trace loaded from a file has its
                // own metres-per-point value.
                double resolution = Get<double>(Get<object>("DtfMode").ToString() == "FromFile" ? "meterResolutionFromFile" : "meterResolution");
                // The search starts at index 1/resolution to skip the first metre. For example, at
                // 0.1 m per point it starts at 10, and a peak at index 150 gives 15 m. Ties keep
                // the earlier index because the comparison is strict.
                int first = (int)(1 / resolution), peak = first;
                for (int i = first; i < y.Length; i++)
                    if (y[i].Real > y[peak].Real) peak = i;
                return peak * resolution;
            });
        }

        /// <summary>
        /// Polls every 200 ms and checks the condition before the deadline, so a condition that
        /// turns true on the last poll still passes; otherwise the test fails with "timed out".
        /// </summary>
        public void WaitFor(Func<bool> condition, double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(200);
            }
        }

        public void Dispose()
        {
            // F12 closes the form, which ends ShowDialog and lets the UI thread finish within the
            // 30 s join.
            Ui(() => Form.ManageKeyShortcut(Keys.F12));
            Assert.True(ui.Join(30000));
            host.Dispose();
            PNA4500DllInterfaceClass.SetPurchasedOptions(0, 0);
            // The next program test starts as a fresh installation.
            File.Delete(Path.Combine(Form.DeviceInfoHw.FolderPath, "Settings.xml"));
        }
    }

    public class DtfFormTests : IClassFixture<DtfFixture>
    {
        /// <summary>
        /// Speed of light in m/s, used to predict sweep spans from a range and velocity factor.
        /// </summary>
        private const double LightSpeed = 299792458;
        private readonly DtfFixture f;

        public DtfFormTests(DtfFixture fixture)
        {
            // xUnit creates a new instance of this class for every test while sharing the one
            // fixture, so the reset steps below run before each test.
            f = fixture;
            // Each test starts live in the DTF menu, on 50 m of the simulated cable's velocity
            // factor.
            Environment.SetEnvironmentVariable("VECTOR_SIM_FAULT_M", null);
            f.Remote("RG000050.00;");
            f.Remote("VF00.660;");
            f.Key(Keys.F2);
            // Soft key 6, pressed twice, returns DTF from a file trace to live measurement, as the
            // Touchstone test also does.
            if (f.Get<object>("DtfMode").ToString() != "Auto")
            {
                f.Soft(6);
                f.Soft(6);
            }
        }

        private string Home(string name)
        {
            // Files go into the user's Personal folder.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), name);
        }

        [Fact]
        public void DtfKeyOfTheModeMenuNeedsTheOption()
        {
            // F1 opens the mode menu, where btn2 is the DTF key.
            f.Key(Keys.F1);
            Assert.True(f.Ui(() => f.Get<Button>("btn2").Enabled));
            // The options are cleared only for the second form; finally restores them so later
            // tests and Dispose see the fixture's state.
            PNA4500DllInterfaceClass.SetPurchasedOptions(0, 0);
            try
            {
                // An instrument without the option, as the mode loop would open it.
                Assert.False(f.Ui(() =>
                {
                    // A second form that is built on the UI thread and never shown; LoadMenuMode1
                    // with 0 lays out its mode menu directly so its btn2 can be read.
                    using (DTFForm unpaid = (DTFForm)Program.ModeForms[(int)ID_MODE.MODE_DTF]())
                    {
                        typeof(DTFForm).GetMethod("LoadMenuMode1", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(unpaid, new object[] { 0 });
                        return ((Button)typeof(DTFForm).GetField("btn2", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(unpaid)).Enabled;
                    }
                }));
            }
            finally
            {
                PNA4500DllInterfaceClass.SetPurchasedOptions(1, 0);
            }
        }

        [Fact]
        public void LiveSweepShowsTheFaultAtItsDistance()
        {
            f.WaitFor(() => Math.Abs(f.PeakDistance() - 15) < 0.3, 30);
            // The DTF of a trace in the Phase format takes the same pairs.
            f.Call("MenuFormatButton", 2);
            try
            {
                // The old trace already passes the peak check, so the sleep gives the sweep time
                // to draw in the new format before the check is repeated.
                Thread.Sleep(2000);
                f.WaitFor(() => Math.Abs(f.PeakDistance() - 15) < 0.3, 30);
            }
            finally
            {
                f.Call("MenuFormatButton", 1);
            }
        }

        [Fact]
        public void SingleShotHoldsTheTraceUntilTheNextShot()
        {
            f.WaitFor(() => Math.Abs(f.PeakDistance() - 15) < 0.3, 30);
            // Soft key 4 takes a single sweep, and singleShotFlag clears when that shot has
            // finished.
            f.Soft(4);
            f.WaitFor(() => !f.Get<bool>("singleShotFlag"), 30);
            // The fault moves to 30 m, yet 3 s later the held trace must still peak at 15 m.
            Environment.SetEnvironmentVariable("VECTOR_SIM_FAULT_M", "30");
            Thread.Sleep(3000);
            Assert.InRange(f.PeakDistance(), 14.7, 15.3);
            f.Soft(4);
            f.WaitFor(() => Math.Abs(f.PeakDistance() - 30) < 0.3, 30);
        }

        [Fact]
        public void RangeWindowAndVelocityFactorSetTheSweep()
        {
            int points = f.Get<IntParameter>("SweepPointN").UiVal;
            f.Soft(2);
            f.Enter("30");
            // Expected span in MHz is (N−1)·c·vf / (2·range) / 1e6. With 201 points it is
            // 200·299792458·0.66/60/1e6 ≈ 659.543 MHz, and the stop is 1 MHz plus the span.
            double span = (points - 1) * LightSpeed * 0.66 / (2 * 30) / 1e6;
            Assert.Equal(span, f.Get<DoubleParameter>("FrequencySpan").UiVal, 6);
            Assert.Equal(1 + span, f.Get<DoubleParameter>("StopFrequency").UiVal, 6);
            // A range too short for the 3000 MHz top is lengthened to the shortest one it reaches.
            f.Enter("1");
            // At 1 m the stop would pass 3000 MHz, so it is held there. The range then follows
            // from the 2999 MHz span; with 201 points that is 200·c·0.66/(2·2999e6) ≈ 6.598 m.
            Assert.Equal(3000, f.Get<DoubleParameter>("StopFrequency").UiVal, 6);
            Assert.Equal((points - 1) * LightSpeed * 0.66 / (2 * 2999e6), f.Get<DoubleParameter>("Range").UiVal, 6);
            f.Enter("30");

            // Soft key 3 selects the window: Up shows Hann on the key, and Down returns to window
            // 0.
            f.Soft(3);
            f.Key(Keys.Up);
            Assert.Equal("Hann", f.Ui(() => f.Get<DualFontButton>("btn3").Text2));
            f.Key(Keys.Down);
            Assert.Equal(0, f.Get<IntParameter>("Window").UiVal);

            // A faster velocity factor puts the same fault further away; the cable list sets it back.
            f.Soft(1);
            f.Enter("0.8");
            // At 0.8 the fault appears at 15·0.8/0.66 ≈ 18.18 m.
            f.WaitFor(() => Math.Abs(f.PeakDistance() - 15 * 0.8 / 0.66) < 0.3, 30);
            Assert.Equal("RG-58", f.Ui(() => f.Get<DualFontButton>("btn2").Text1));
            // Picking the cable named on btn2 sets the velocity factor back to its 0.66.
            f.Soft(2);
            Assert.Equal(0.66, f.Get<DoubleParameter>("Dielectric").UiVal, 6);
        }

        [Fact]
        public void TraceSavedAsTouchstoneLoadsBackAsFileDtf()
        {
            f.WaitFor(() => Math.Abs(f.PeakDistance() - 15) < 0.3, 30);
            // The sweep frequencies in Hz; the saved file must list exactly these, first to last.
            uint[] table = f.Get<uint[]>("FreqTable");
            string file = Home("cable.s1p");
            f.Key(Keys.F6);
            f.Soft(2);
            // F6 and then soft key 2 open the menu whose btn2 saves the trace; the full path is
            // typed into the save dialog.
            f.Dialogs(() => f.Get<Button>("btn2").PerformClick(), d => DtfFixture.Answer(d, file));
            string[] lines = File.ReadAllLines(file);
            // Data starts after the option line. If that line were missing, IndexOf would give −1,
            // data would be 0, and the count check would fail.
            int data = Array.IndexOf(lines, "# Hz  S  DB  R 50") + 1;
            Assert.Equal(table.Length, lines.Length - data);
            // Fields are split on runs of spaces and parsed with the invariant culture, so a dot
            // is always the decimal separator.
            double[][] points = lines.Skip(data).Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => double.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray()).ToArray();
            Assert.Equal(table[0], points[0][0]);
            Assert.Equal(table[table.Length - 1], points[table.Length - 1][0]);
            // Every point is the reflection at its own frequency, the last one too.
            Assert.InRange(points[table.Length - 1][1] - points[table.Length - 2][1], -3, 3);

            f.Key(Keys.F2);
            // In the DTF menu, btn5 loads a file, which switches DtfMode to FromFile.
            f.Dialogs(() => f.Get<Button>("btn5").PerformClick(), d => DtfFixture.Answer(d, file));
            Assert.Equal("FromFile", f.Get<object>("DtfMode").ToString());
            Assert.InRange(f.PeakDistance(), 14.7, 15.3);

            // The same file with a blank line between two samples and one at its end loads the
            // same trace, over a live one whose fault has moved to 30 m.
            string blank = Home("cable-blank.s1p");
            // Writes the header and first sample, a blank line, the remaining samples, and a
            // trailing blank line.
            File.WriteAllLines(blank, lines.Take(data + 1).Concat(new[] { "" }).Concat(lines.Skip(data + 1)).Concat(new[] { "" }));
            f.Soft(6);
            f.Soft(6);
            Environment.SetEnvironmentVariable("VECTOR_SIM_FAULT_M", "30");
            // Waiting for the live trace at 30 m shows the file load, not the live sweep, gives
            // the 15 m peak that follows.
            f.WaitFor(() => Math.Abs(f.PeakDistance() - 30) < 0.3, 30);
            f.Dialogs(() => f.Get<Button>("btn5").PerformClick(), d => DtfFixture.Answer(d, blank));
            Assert.Equal("FromFile", f.Get<object>("DtfMode").ToString());
            Assert.InRange(f.PeakDistance(), 14.7, 15.3);
        }

        [Fact]
        public void TraceScaleServiceViewsAndHideShow()
        {
            // F5 opens the trace menu; two presses of soft key 3 reach the scale entry, which
            // shows 10.0.
            f.Key(Keys.F5);
            f.Soft(3);
            f.Soft(3);
            Assert.Equal("10.0", f.Ui(() => f.Get<TextBox>("txtParamEdit").Text));
            // Down steps to 5 points per division; soft key 5 sets 10 again.
            f.Key(Keys.Down);
            Assert.Equal(5, f.Plotter.PointPerDiv[0]);
            f.Soft(5);
            Assert.Equal(10, f.Plotter.PointPerDiv[0]);

            f.Key(Keys.F5);
            // In the service view under soft key 5, soft key 2 turns the DTF algorithm off and
            // soft key 1 turns it back on.
            f.Soft(5);
            f.Soft(2);
            Assert.False(f.Get<bool>("EnableDTFalgorithm"));
            f.Key(Keys.F5);
            f.Soft(5);
            f.Soft(1);
            Assert.True(f.Get<bool>("EnableDTFalgorithm"));

            f.Key(Keys.F5);
            // Soft key 6 toggles trace 0 off and on.
            f.Soft(6);
            Assert.Equal(TraceState.OFF, f.Get<TraceState[]>("TraceStateVector")[0]);
            f.Soft(6);
            Assert.Equal(TraceState.ON, f.Get<TraceState[]>("TraceStateVector")[0]);
        }

        [Fact]
        public void MarkersTakeADistanceAndFindTheFault()
        {
            // The marker object is read once; its fields are polled below while the form updates
            // them.
            Marker mk = f.Get<Marker[,]>("markers")[0, 0];
            int last = f.Get<uint[]>("FreqTable").Length - 1;
            f.WaitFor(() => Math.Abs(f.PeakDistance() - 15) < 0.3, 30);
            f.Key(Keys.F8);
            if (!mk.Enabled)
                f.Soft(1);
            // The sweep thread also moves the index to the marker's point: the value settles.
            f.Enter("12.5");
            // The expected index is the distance divided by the resolution, rounded; at 0.25 m per
            // point, 12.5 m gives 50.
            f.WaitFor(() => mk.FreqVectorIdx.UiVal == (int)Math.Round(12.5 / f.Get<double>("meterResolution")), 10);
            // A distance beyond the range is expected to clamp to the last sweep point.
            f.Enter("500");
            f.WaitFor(() => mk.FreqVectorIdx.UiVal == last, 10);

            f.Soft(5);
            // Soft key 2 cycles the search setting, and is pressed until MaxMinEnable reaches 2,
            // the setting under which the marker is expected to move to the 15 m peak.
            while (mk.MaxMinEnable != 2)
                f.Soft(2);
            f.WaitFor(() => Math.Abs(mk.FreqVectorIdx.UiVal * f.Get<double>("meterResolution") - 15) < 0.3, 30);
            // One more press steps MaxMinEnable on from 2 before the next test.
            f.Soft(2);
        }

        [Fact]
        public void SetupKeysStepBandwidthKnobRatioAndPowerMonitor()
        {
            f.Key(Keys.F7);
            int bw = f.Get<IntParameter>("BwFilterIdx").UiVal;
            // In the setup menu under F7, Up raises the bandwidth filter index by one and Down
            // lowers it again.
            f.Key(Keys.Up);
            Assert.Equal(bw + 1, f.Get<IntParameter>("BwFilterIdx").UiVal);
            f.Key(Keys.Down);
            f.Soft(6);
            f.Soft(1);
            double ratio = f.Get<DoubleParameter>("StepKnobRatio").UiVal;
            // Under soft key 6, soft key 1 edits the step-knob ratio, which Up raises by 1.
            f.Key(Keys.Up);
            Assert.Equal(ratio + 1, f.Get<DoubleParameter>("StepKnobRatio").UiVal);
            f.Soft(6);
            // Soft key 3 in the same menu toggles the plotter's NoGraph flag on and off.
            f.Soft(3);
            Assert.True(f.Plotter.NoGraph);
            f.Soft(3);
            Assert.False(f.Plotter.NoGraph);
        }

        [Fact]
        public void CalibrationOpenShortLoadDoneCalibratesS11()
        {
            f.Key(Keys.F7);
            f.Soft(5);
            f.Soft(1);
            // Soft keys 1 to 3 measure the three standards in turn, each waiting until UICalibMode
            // clears before the next starts.
            for (int standard = 1; standard <= 3; standard++)
            {
                f.Soft(standard);
                f.WaitFor(() => !f.Get<bool>("UICalibMode"), 30);
            }
            // Soft key 5 finishes the calibration; the plotter then reports S11 as calibrated, and
            // the remote CL1 query agrees.
            f.Soft(5);
            f.WaitFor(() => f.Plotter.CalStatusS11 == CalibrationStatus.Cal, 30);
            Assert.Equal("CL11;", f.Remote("CL1;"));
            // After calibration the fault must still show at 15 m.
            f.WaitFor(() => Math.Abs(f.PeakDistance() - 15) < 0.3, 30);
        }

        [Fact]
        public void OutputLevelSetsTheAttenuation()
        {
            f.Key(Keys.F4);
            // In the F4 menu, an output level of −10 sets an attenuation of 10, and 0 sets 0.
            f.Enter("-10");
            Assert.Equal(10, f.Get<IntParameter>("OutputPowerAttenuation").UiVal);
            f.Enter("0");
            Assert.Equal(0, f.Get<IntParameter>("OutputPowerAttenuation").UiVal);
        }

        [Fact]
        public void PresetSavedAndLoadedBringsTheRangeBack()
        {
            f.Key(Keys.F6);
            f.Soft(1);
            // Saves a preset named range50 while the range is 50 m, then changes the range
            // remotely to 30 m before loading it back.
            f.Dialogs(() => f.Get<Button>("btn2").PerformClick(), d => DtfFixture.Answer(d, "range50"));
            f.Remote("RG000030.00;");
            f.Key(Keys.F6);
            f.Soft(1);
            f.Dialogs(() => f.Get<Button>("btn1").PerformClick(), d => DtfFixture.Answer(d, "range50.xml"));
            Assert.Equal(50, f.Get<DoubleParameter>("Range").UiVal, 6);
        }

        [Fact]
        public void PrintScreenAndReportAreSaved()
        {
            string png = Home("screen.png"), report = null;
            f.Key(Keys.F6);
            f.Soft(2);
            f.Dialogs(() => f.Get<Button>("btn1").PerformClick(), d => DtfFixture.Answer(d, png));
            // 0x89 is the first byte of the PNG file signature.
            Assert.Equal(0x89, File.ReadAllBytes(png)[0]);
            // Into a folder that is not there: the error goes on and the plot keeps its size.
            var size = f.Ui(() => f.Plotter.Size);
            // Writing under a path that is a file fails; the exception arrives wrapped through
            // reflection, hence ThrowsAny.
            Assert.ThrowsAny<Exception>(() => f.Call("GenerateGraphics", Path.Combine(png, "x.png")));
            Assert.Equal(size, f.Ui(() => f.Plotter.Size));
            // btn3 makes the report; its viewer's text is captured before Answer closes it, and
            // any other dialog receives "Mast 4".
            f.Dialogs(() => f.Get<Button>("btn3").PerformClick(), d =>
            {
                if (d is ReportViewerForm)
                    report = string.Join("\n", DtfFixture.Descendants(d).Select(c => c.Text));
                DtfFixture.Answer(d, "Mast 4");
            });
            Assert.Contains("Mast 4", report);
            Assert.Contains("S11", report);
        }

        [Fact]
        public void RemoteCommandsReachTheDtfForm()
        {
            // Set commands echo a reply, and a command with a 0 argument queries the current
            // value; for example, RG0 returns the 30 m range just set.
            Assert.Equal("SN20100;", f.Remote("SN2;"));
            Assert.Equal("RG000000030;", f.Remote("RG000030.00;"));
            Assert.Equal("RG000030.00;", f.Remote("RG0;"));
            Assert.Equal("VF00.800;", f.Remote("VF00.800;"));
            // The velocity-list reply carries the sweep point count as four digits.
            Assert.StartsWith("VL" + f.Get<IntParameter>("SweepPointN").UiVal.ToString("D4") + "000RG-58660", f.Remote("VL0;"));
            Assert.Equal("VL01;", f.Remote("VL0000;"));
            Assert.Equal("VF00.660;", f.Remote("VF0;"));
            Assert.Equal("ML05;", f.Remote("ML05;"));
            Assert.Equal("ML05;", f.Remote("ML0;"));
            // A marker's reply names the trace asked for.
            Assert.StartsWith("MK212", f.Remote("MK21;"));
            // The screenshot reply starts with the PNG signature bytes written in hex.
            Assert.StartsWith("SS089504E47", f.Remote("SS0;"));
        }

        [Fact]
        public void TraceChecksRepairTheTraceTheyCheckAndCursorsFindS12()
        {
            TraceState[] states = f.Get<TraceState[]>("TraceStateVector");
            // states is the form's own array, so writing an out-of-range state into slot 2 on the
            // UI thread changes the form itself.
            f.Ui(() => states[2] = (TraceState)9);
            f.Call("CheckTraces", 2);
            Assert.Equal(TraceState.OFF, states[2]);

            int n = f.Get<uint[]>("FreqTable").Length;
            bool s12 = f.Ui(() =>
            {
                f.Plotter.TraceMeasVector[3] = TraceMeas.S12;
                // With n points per trace, the flat index 3·n+7 should land on point 7 of trace 3
                // while that trace measures S12. Call's Invoke runs directly here because this
                // already runs on the UI thread.
                f.Call("SetTraceCursor", 3 * n + 7);
                // The trace is set back to S11 before the check, so later tests see it unchanged.
                f.Plotter.TraceMeasVector[3] = TraceMeas.S11;
                return f.Plotter.TraceCursorEnabledVector[3] && f.Plotter.TraceCursorIndexVector[3] == 7;
            });
            Assert.True(s12);
        }
    }
}
