/*
 * Drives the VNA window that Program.RunModes shows, by acting as a user does (soft keys, menu
 * keys, typed entries, knob turns, remote commands and web page requests) and then reading the
 * form's private fields by reflection. VnaWindow is a shared class fixture that starts the program
 * twice: the first run ends through SETUP and leaves Settings.xml, which is edited before the
 * second run that every test uses. All access to the form goes through Invoke on its own STA
 * thread, while the test thread only waits and polls. Because the window is shared, the VnaTests
 * constructor resets the traces before each test. VnaFirstStartTests runs its own loop without the
 * fixture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PNA4500DllInterface;
using PNA4500EncoderInterface;
using VECTOR;
using WebPage;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The VNA window as Program shows it, on the instrument stand-in, in service mode and with
    /// the delay option bought (the stand-in's test call), the web page stand-in running. Its first
    /// start ends through SETUP 3/3 Exit, which writes the settings the second start reads.
    /// </summary>
    public sealed class VnaWindow : IDisposable
    {
        /// <summary>
        /// Reaches private and static members, so Get, Set and CallOn can read the form's fields
        /// and call methods it keeps private.
        /// </summary>
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// One host serves both starts, since each Start passes it to RunModes, so Remote reaches
        /// whichever form is shown at the time.
        /// </summary>
        public readonly RemoteCmdHost Host = new RemoteCmdHost(0);
        public readonly string Folder;
        /// <summary>
        /// A fresh folder per fixture ("N" gives the GUID as 32 hex digits with no dashes); it
        /// becomes PLOTWEBPATH, so the plots that the web page requests land where the web test
        /// looks for them.
        /// </summary>
        public readonly string WebRoot = Path.Combine(Path.GetTempPath(), "vna-web-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Only the result of the first loop's Join is kept here; ExitOfSetupEndsTheProgram asserts
        /// it, so a failed exit shows up on that test and not as a fixture error.
        /// </summary>
        public readonly bool FirstRunEndedByExit;
        /// <summary>
        /// The window of the current start; Start replaces it, and On, Call, Press and WithDialogs
        /// all act on it.
        /// </summary>
        public VnaForm Form;
        private Thread loop;
        private WebPageHost web;

        public VnaWindow()
        {
            // The instrument library fills identity and length, and DeviceInfoHwClass derives from
            // them the settings folder that the program reads at its start.
            byte[] identity = new byte[0];
            int length = 0;
            PNA4500DllInterfaceClass.DecodeCmdVNALib(0x10, ref identity, ref length);
            DeviceInfoHwClass device = new DeviceInfoHwClass();
            device.InitializeDeviceInfoHw(identity, length);
            // Forward slashes make every path built on Folder contain "/", which is how
            // WithDialogs tells a file name answer from a button answer.
            Folder = device.FolderPath.Replace('\\', '/');
            Directory.CreateDirectory(Folder);
            Directory.CreateDirectory(WebRoot);
            // Srv01.xml is written before the first start; Dispose puts None back so that later
            // starts do not inherit this status.
            WriteService("&lt;SERVICE_CODE_PLACEHOLDER&gt;");
            Start();
            // F7 opens SETUP, and the soft keys that follow reach Exit on its page 3/3, which ends
            // the loop and writes the settings the second start reads.
            Press(Keys.F7);
            Press(6, 6, 5);
            // Join returns false if the loop is still running after 30 s; the result is not
            // asserted here.
            FirstRunEndedByExit = loop.Join(30000);

            // The settings come from the first run, and only PLOTWEBPATH is changed before they
            // are saved back for the second start.
            string settings = Path.Combine(Folder, "Settings.xml");
            Xmlconfig config = new Xmlconfig(settings, false);
            config.Settings["PLOTWEBPATH"].Value = WebRoot;
            config.Save(settings);
            // Buys the delay option before the second start, so the delay format is available;
            // Dispose sets the options back to 0.
            PNA4500DllInterfaceClass.SetPurchasedOptions(0x02, 0);
            // Started before the second start so that it is up when the window opens;
            // WebPageDrivesTheWindowOverThePipes sends its requests through WebPageHost.Send.
            web = new WebPageHost();
            Start();
            // The filter the tests rely on, so that each sweep takes a few ms and Sweep's 700 ms
            // covers several of them; the SETUP test sets it back to this value after changing it.
            Remote("BW0150000;");
        }

        private void WriteService(string status)
        {
            // Overwrites the whole file, so the battery log status always goes back to None along
            // with the service status.
            File.WriteAllText(Path.Combine(Folder, "Srv01.xml"),
                "<Settings><ServiceStatus>" + status + "</ServiceStatus><ServiceStatusBat>None</ServiceStatusBat></Settings>");
        }

        /// <summary>
        /// Starts RunModes on a new STA thread (which Windows Forms needs) as a background thread,
        /// so a hung loop does not keep the test process alive, then waits up to 30 s for a new
        /// window that reports mode 1.
        /// </summary>
        private void Start()
        {
            // The window of the first run may still be listed in OpenForms, so the new one is
            // found as any VnaForm other than it.
            VnaForm previous = Form;
            loop = new Thread(() => Program.RunModes(Host)) { IsBackground = true };
            loop.SetApartmentState(ApartmentState.STA);
            loop.Start();
            Until(() =>
            {
                // Enumerating OpenForms from this thread can throw while the UI thread changes the
                // collection; the poll then simply tries again.
                try { Form = Application.OpenForms.OfType<VnaForm>().FirstOrDefault(f => f != previous); }
                catch (InvalidOperationException) { }
                return Form != null && Host.Execute("MW0;") == "MW01;";
            }, 30000);
        }

        public void Dispose()
        {
            // F12 ends the loop as the user does; the join comes before the hosts are disposed, so
            // the form never outlives them.
            On(f => f.ManageKeyShortcut(Keys.F12));
            loop.Join(30000);
            web.Dispose();
            Host.Dispose();
            // Options and the service status are reset, so the test classes that follow start the
            // program in its normal state.
            PNA4500DllInterfaceClass.SetPurchasedOptions(0, 0);
            WriteService("None");
        }

        /// <summary>
        /// Polls every 50 ms and fails once the condition is still false at ms; with the default
        /// 15000 this means 300 sleeps, and the condition is checked one last time at 15000 before
        /// the assert fails.
        /// </summary>
        public static void Until(Func<bool> condition, int ms = 15000)
        {
            for (int waited = 0; !condition(); waited += 50)
            {
                Assert.True(waited < ms, "timed out");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Invoke blocks until the action has run on the UI thread and rethrows its exception here,
        /// which is how the GenerateGraphics test sees the error.
        /// </summary>
        public T On<T>(Func<VnaForm, T> action) { return (T)Form.Invoke(new Func<T>(() => action(Form))); }
        public void On(Action<VnaForm> action) { Form.Invoke(new Action(() => action(Form))); }
        /// <summary>
        /// Reads a private field of the form on its UI thread, for example w["TraceSelected"].
        /// </summary>
        public object this[string field] { get { return On(f => Get(f, field)); } }
        public static object Get(object o, string name) { return o.GetType().GetField(name, All).GetValue(o); }
        public static void Set(object o, string name, object value) { o.GetType().GetField(name, All).SetValue(o, value); }
        public object Call(string method, params object[] args) { return On(f => CallOn(f, method, args)); }
        public static object CallOn(object o, string method, params object[] args)
        {
            // A Type as o calls a static method. The method is chosen by name and parameter count
            // only, and the first match is used.
            MethodInfo m = (o as Type ?? o.GetType()).GetMethods(All).First(x => x.Name == method && x.GetParameters().Length == args.Length);
            return m.Invoke(o is Type ? null : o, args);
        }

        /// <summary>Soft keys by number, as the user touches them.</summary>
        public void Press(params int[] buttons)
        {
            foreach (int b in buttons)
            {
                // The soft keys are the form fields btn1 to btn6; PerformClick runs their click
                // handlers as a touch would.
                On(f => ((Button)Get(f, "btn" + b)).PerformClick());
            }
        }

        /// <summary>A key of the front panel / keyboard: menus, Enter, Ctrl+unit, arrows, PageUp.</summary>
        public void Press(Keys key)
        {
            On(f =>
            {
                // Masking with KeyCode drops the modifiers, so Ctrl+Up also counts. Up and Down go
                // through ProcessCmdKey with an empty Message; any other key goes to
                // ManageKeyShortcut first, and only when that returns false to Form1_KeyDown.
                if ((key & Keys.KeyCode) == Keys.Up || (key & Keys.KeyCode) == Keys.Down)
                    CallOn(f, "ProcessCmdKey", new Message(), key);
                else if (!f.ManageKeyShortcut(key))
                    CallOn(f, "Form1_KeyDown", f, new KeyEventArgs(key));
            });
        }

        /// <summary>Types a value into the entry field and ends it with key (Enter or Ctrl+unit).</summary>
        public void Type(string text, Keys key = Keys.Enter)
        {
            // The entry text is set directly, then key ends the entry: Enter, or Ctrl with a unit
            // letter such as G or K in the frequency test.
            On(f => ((TextBox)Get(f, "txtParamEdit")).Text = text);
            Press(key);
        }

        /// <summary>
        /// Each parameter field is an object whose UiVal property holds the value in its display
        /// unit; it is converted to double so tests can compare numbers.
        /// </summary>
        public double Ui(string parameter) { return On(f => { object p = Get(f, parameter); return Convert.ToDouble(p.GetType().GetProperty("UiVal").GetValue(p)); }); }
        /// <summary>
        /// Trace numbers are 0-based here, while the remote commands and TraceSelected count from
        /// 1.
        /// </summary>
        public T Trace<T>(string vector, int trace) { return On(f => ((T[])Get(f, vector))[trace]); }
        /// <summary>
        /// Copies the plotted points of one trace into new BasicCplx values, read on the UI thread.
        /// </summary>
        public BasicCplx[] Data(int trace) { return On(f => f.Get<EVRIVEX_FastPlotterControl>("plotter1").YdataList[trace].Select(p => new BasicCplx(p.Real, p.Imag)).ToArray()); }
        public string Remote(string command) { return Host.Execute(command); }

        /// <summary>Gives the loop time for a few sweeps (a few ms each at the fixture's filter).</summary>
        public void Sweep()
        {
            // A fixed wait and not a sweep count, so it depends on the fast filter that the
            // fixture sets.
            Thread.Sleep(700);
        }

        /// <summary>
        /// Runs action on the window's thread; each modal dialog it opens gets the next answer (a
        /// file name for a file dialog, else the text of the button to press, or "" to close it).
        /// </summary>
        public void WithDialogs(Action<VnaForm> action, params string[] answers)
        {
            // BeginInvoke queues the action without waiting, so when the action opens a modal
            // dialog the UI thread runs that dialog's loop while this thread polls every 250 ms
            // and answers it.
            IAsyncResult done = Form.BeginInvoke(action, Form);
            int next = 0;
            for (int waited = 0; !done.IsCompleted; waited += 250)
            {
                Assert.True(waited < 30000, "dialog left open");
                Thread.Sleep(250);
                // When every answer has been used, the loop still waits for the action to finish,
                // up to the 30 s limit.
                if (next == answers.Length) continue;
                string answer = answers[next];
                Action click = On<Action>(f =>
                {
                    // The last visible modal form other than the window itself is taken to be the
                    // innermost dialog.
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(d => d != f && d.Modal && d.Visible);
                    if (dialog == null) return null;
                    List<Control> controls = Flatten(dialog).ToList();
                    // The file name box is a plain ComboBox whose text is not a type filter such
                    // as "(*.xml)"; the last matching one is used.
                    ComboBox name = controls.OfType<ComboBox>().LastOrDefault(c => c.GetType() == typeof(ComboBox) && !c.Text.Contains("(*."));
                    // A path answer presses Save if the dialog has a control with that text, and
                    // Open otherwise; any other answer is taken as the text of the button to
                    // press.
                    Button button = controls.OfType<Button>().FirstOrDefault(b => b.Text == (answer.Contains("/") ? (controls.Any(c => c.Text == "Save") ? "Save" : "Open") : answer));
                    if (answer == "") return dialog.Close;
                    // When the dialog does not yet match the answer (a path but no name box, a
                    // button answer on a file dialog, or no such button), nothing is clicked and
                    // the same answer is tried at the next poll.
                    if (button == null || answer.Contains("/") != (name != null)) return null;
                    if (name != null) name.Text = answer;
                    return button.PerformClick;
                });
                if (click != null)
                {
                    next++;
                    // The click is queued on the UI thread, where the open modal loop runs it;
                    // next moves on only when a click has been queued.
                    Form.BeginInvoke(click);
                }
            }
            // EndInvoke rethrows any exception from the action on the test thread.
            Form.EndInvoke(done);
        }

        /// <summary>
        /// Depth-first, with each control listed before its children, so that buttons and boxes
        /// inside panels are found too.
        /// </summary>
        private static IEnumerable<Control> Flatten(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(Flatten(k)));
        }
    }

    internal static class FormFields
    {
        /// <summary>
        /// Reads a private field of the form and casts it, for example
        /// f.Get&lt;uint[]&gt;("FreqTable").
        /// </summary>
        public static T Get<T>(this VnaForm form, string name) { return (T)VnaWindow.Get(form, name); }
    }

    public class VnaTests : IClassFixture<VnaWindow>
    {
        /// <summary>
        /// The window is shared by every test in the class, so each test sees what the tests before
        /// it left on it.
        /// </summary>
        private readonly VnaWindow w;

        public VnaTests(VnaWindow window)
        {
            // xUnit builds the class anew for each test, so this reset runs before every test.
            w = window;
            // Each job starts from trace 1 alone, S11 log magnitude, showing data.
            w.Remote("MS100S;");
            w.Remote("MS1S11;");
            w.Remote("MF101;");
            w.Remote("DT10;");
            // D turns traces 2 to 4 off, as MS300D does for trace 3 in the trace test.
            for (int t = 2; t <= 4; t++) w.Remote("MS" + t + "00D;");
            for (int t = 1; t <= 4; t++) w.Remote("ML1" + t + ";");
            // Trace 1 once more, after the commands for the other traces.
            w.Remote("MS100S;");
        }

        [Fact]
        public void ExitOfSetupEndsTheProgram()
        {
            // The first run had to end through SETUP Exit within 30 s for this to hold.
            Assert.True(w.FirstRunEndedByExit);
        }

        [Fact]
        public void FrequencyStartStopCenterSpanAndStep()
        {
            // F2 is the frequency menu; the first entry goes to start frequency without a soft
            // key.
            w.Press(Keys.F2);
            w.Type("10");
            Assert.Equal(10, w.Ui("StartFrequency"));
            w.Press(2);
            // Ctrl+G ends 0.05 in GHz, so stop is 50 in the display unit and center is (10 + 50) /
            // 2 = 30.
            w.Type("0.05", Keys.Control | Keys.G);
            Assert.Equal(50, w.Ui("StopFrequency"));
            Assert.Equal(30, w.Ui("CenterFrequency"));
            w.Press(4);
            // Span 20000 with Ctrl+K is 20 about center 30, so start becomes 30 - 10 = 20 and stop
            // 30 + 10 = 40.
            w.Type("20000", Keys.Control | Keys.K);
            Assert.Equal(new[] { 20.0, 40.0 }, new[] { w.Ui("StartFrequency"), w.Ui("StopFrequency") });
            w.Press(1);
            // Between the two PageUp presses the entry 1 goes to the step and not to start, so Up
            // raises start from 20 to 21.
            w.Press(Keys.PageUp);
            w.Type("1");
            w.Press(Keys.PageUp);
            w.Press(Keys.Up);
            Assert.Equal(21, w.Ui("StartFrequency"));
            // The remote answer gives start in Hz on twelve digits: 21 becomes 000021000000.
            Assert.Equal("SF000021000000;", w.Remote("SF0;"));
            w.Sweep();
            // After a sweep the first point of the frequency table in Hz matches the new start.
            Assert.Equal(21000000u, w.On(f => f.Get<uint[]>("FreqTable")[0]));
        }

        [Fact]
        public void OutputPowerByEntryKnobAndRemote()
        {
            // F4 is the power menu; the knob then lowers -10 by one step to -11.
            w.Press(Keys.F4);
            w.Type("-10");
            Assert.Equal("PW0-10;", w.Remote("PW0;"));
            PNA4500EncoderInterfaceClass.Turn(-1);
            VnaWindow.Until(() => w.Remote("PW0;") == "PW0-11;");
            // The reply formats -5 as "0-5" on three characters.
            Assert.Equal("PW00-5;", w.Remote("PW0-05;"));
            Assert.Equal(-5, w.Ui("OutputPower"));
            // A power of 0 (the stand-in's most) is set without a sign, as the query answers it.
            Assert.Equal("PW0000;", w.Remote("PW0000;"));
            Assert.Equal(0, w.Ui("OutputPower"));
        }

        [Fact]
        public void MeasureFormatScaleAndAutoscale()
        {
            // F5 is the trace menu; keys 1 then 3 give measure Z, which switches the format to
            // linear magnitude.
            w.Press(Keys.F5);
            w.Press(1, 3);
            Assert.Equal(TraceMeas.Z, w.Trace<TraceMeas>("TraceMeasVector", 0));
            Assert.Equal(TraceFormat.LinMag, w.Trace<TraceFormat>("TraceFormatVector", 0));
            w.Sweep();
            Assert.InRange(w.Data(0)[0].Real, 1, 1000);
            w.Press(Keys.F5);
            w.Press(2, 3);
            Assert.Equal(TraceFormat.Real, w.Trace<TraceFormat>("TraceFormatVector", 0));
            w.Press(Keys.F5);
            w.Press(1, 1);
            Assert.Equal(TraceFormat.LogMag, w.Trace<TraceFormat>("TraceFormatVector", 0));
            w.Press(Keys.F5);
            w.Press(2, 4);
            Assert.Equal(TraceFormat.SWR, w.Trace<TraceFormat>("TraceFormatVector", 0));
            // After this key sequence, key 4 reads the data maximum into the reference level; the
            // test compares it with the maximum rounded to 0.1.
            w.Press(6, 3);
            w.Sweep();
            double max = w.Data(0).Max(p => p.Real);
            w.Press(4);
            // RefLevel is a two-dimensional array of parameters, read here at [7, 0] for trace 1.
            Assert.Equal(Math.Round(max, 1), Convert.ToDouble(w.On(f => ((DoubleParameter[,])VnaWindow.Get(f, "RefLevel"))[7, 0].UiVal)), 1);
            w.Press(1);
            w.Type("2.5");
            // The scale of 2.5 is reported by SC1 in SWR units.
            Assert.Contains("2.5SWR,", w.Remote("SC1;"));
            w.Press(5);
            // Key 5 switches the x axis to a base 10 log scale, and a second press sets the base
            // to 0 again.
            Assert.Equal(10, w.On(f => f.Get<EVRIVEX_FastPlotterControl>("plotter1").XLogBase));
            w.Press(5);
            Assert.Equal(0, w.On(f => f.Get<EVRIVEX_FastPlotterControl>("plotter1").XLogBase));
        }

        [Fact]
        public void SmithAndPhaseFormatsOfS11()
        {
            w.Press(Keys.F5);
            w.Press(2, 3);
            // The Smith format switches the whole plotter to a Smith chart.
            Assert.Equal(EVRIVEX_FastPlotterControl.PlotTypeEnum.SmithChart, w.On(f => f.Get<EVRIVEX_FastPlotterControl>("plotter1").PlotType));
            w.Sweep();
            BasicCplx[] gamma = w.Data(0);
            w.Press(2);
            w.Sweep();
            BasicCplx[] phase = w.Data(0);
            // Every 50th point: the reflection magnitude stays within 0 to 1, and the phase format
            // shows the angle of the same point in degrees, equal to 0 decimal places.
            for (int i = 0; i < gamma.Length; i += 50)
            {
                Assert.InRange(Math.Sqrt(gamma[i].Real * gamma[i].Real + gamma[i].Imag * gamma[i].Imag), 0, 1);
                Assert.Equal(Math.Atan2(gamma[i].Imag, gamma[i].Real) * 180 / Math.PI, phase[i].Real, 0);
            }
        }

        [Fact]
        public void DelayIsInNsInEveryDisplayMode()
        {
            // MF104 is the delay format, which needs the option bought by the fixture; point 100
            // must lie between 1 and 10000.
            w.Remote("MS1S21;");
            Assert.Equal("MF104;", w.Remote("MF104;"));
            w.Sweep();
            double data = w.Data(0)[100].Real;
            Assert.InRange(data, 1, 10000);
            // With DT12 the data stays as it was plotted before.
            w.Remote("DT12;");
            w.Sweep();
            Assert.Equal(data, w.Data(0)[100].Real, 0);
            w.Press(Keys.F5);
            // Key 4 stores the data as reference; DT13 then shows the trace against it, so the
            // delay falls within a tenth of its raw value.
            w.Press(4);
            w.Sweep();
            w.Remote("DT13;");
            w.Sweep();
            Assert.InRange(w.Data(0)[100].Real, -data / 10, data / 10);
        }

        [Fact]
        public void DataToReferenceAndDisplayModesPerTrace()
        {
            w.Remote("MS2S21;");
            w.Remote("MS200A;");
            w.Press(Keys.F5);
            w.Press(4);
            w.Sweep();
            w.Press(5, 4);
            w.Sweep();
            Assert.All(w.Data(0), p => Assert.InRange(p.Real, -0.5, 0.5));
            // The reference of a trace with none is its own data, not the selected trace's.
            w.On(f => f.Get<EVRIVEX_FastPlotterControl>("plotter1").YrefList[1] = null);
            w.Remote("DT23;");
            w.Sweep();
            Assert.All(w.Data(1), p => Assert.InRange(p.Real, -0.5, 0.5));
            // A Smith reference holds the plotted points and is shown as they are.
            w.Remote("DT10;");
            w.Remote("MF102;");
            w.Sweep();
            w.Press(4);
            w.Sweep();
            BasicCplx[] reference = w.On(f => f.Get<EVRIVEX_FastPlotterControl>("plotter1").YrefList[0]);
            w.Press(5, 2);
            w.Sweep();
            Assert.Equal(reference.Select(p => p.Imag), w.Data(0).Select(p => p.Imag));
        }

        [Fact]
        public void TraceSelectHideShowAndRemoteOnOff()
        {
            // The trace key is pressed directly; TraceSelected counts from 1 while the state
            // vector index 1 is trace 2.
            w.On(f => ((Button)VnaWindow.Get(f, "btnTrace2")).PerformClick());
            Assert.Equal(2, w["TraceSelected"]);
            Assert.Equal(TraceState.ON, w.Trace<TraceState>("TraceStateVector", 1));
            w.Press(Keys.F5);
            // Key 6 of the trace menu switches the selected trace off and on again.
            w.Press(6);
            Assert.Equal(TraceState.OFF, w.Trace<TraceState>("TraceStateVector", 1));
            w.Press(6);
            Assert.Equal(TraceState.ON, w.Trace<TraceState>("TraceStateVector", 1));
            // Selecting trace 2 leaves trace 1 on: MS1 still answers A.
            Assert.Equal("MS1S11A;", w.Remote("MS1;"));
            Assert.Equal("MS3S11A;", w.Remote("MS300A;"));
            w.Remote("MS300D;");
            // The remote off state goes to the plotter as well as to the form's own vector.
            Assert.Equal(TraceState.OFF, w.On(f => f.Get<EVRIVEX_FastPlotterControl>("plotter1").TraceStatusVector[2]));
            Assert.Equal("MS3S11D;", w.Remote("MS3;"));
        }

        [Fact]
        public void MarkersTypedMovedSearchedAndDelta()
        {
            // A span of 10 to 30 MHz, so that 12 and the knob steps lie inside it.
            w.Remote("SF000010000000;");
            w.Remote("SF100030000000;");
            w.Press(Keys.F8);
            w.Press(1);
            w.Type("12");
            w.Sweep();
            // markers is indexed [trace, marker], both 0-based; the object is read live, so later
            // checks see its new values.
            Marker mk1 = w.On(f => f.markers[0, 0]);
            Assert.True(mk1.Enabled && mk1.Selected);
            Assert.Equal(12, mk1.AbscissaValue);
            w.Press(Keys.Up);
            // Up moves the marker by one step; two knob clicks then must carry it past 12 plus one
            // step.
            double step = mk1.AbscissaValue - 12;
            Assert.True(step > 0);
            PNA4500EncoderInterfaceClass.Turn(2);
            VnaWindow.Until(() => mk1.AbscissaValue > 12 + step);
            Assert.Contains("dB", mk1.DisplayString);
            // The keys select marker 2 and set it to search the minimum; a second press of 2 then
            // turns the search to the maximum.
            w.Press(2, 5, 2);
            w.Sweep();
            w.Sweep();
            BasicCplx[] data = w.Data(0);
            Marker mk2 = w.On(f => f.markers[0, 1]);
            // Two sweeps let the search settle before the minimum is compared to 3 decimals.
            Assert.Equal(data.Min(p => p.Real), mk2.OrdinateValue.Real, 3);
            w.Press(2);
            w.Sweep();
            Assert.Equal(data.Max(p => p.Real), w.Data(0)[mk2.FreqVectorIdx.UiVal].Real, 1);
            w.Press(1, 3);
            w.Sweep();
            // The delta text carries a sign and two invariant decimals, for example +3.41dB.
            string delta = "+" + Math.Abs(mk1.OrdinateValue.Real - mk2.OrdinateValue.Real).ToString("0.00", CultureInfo.InvariantCulture) + "dB";
            Assert.EndsWith(delta, mk2.DisplayString);
            Assert.Contains("D:", mk2.DisplayString);
            Assert.Equal(MKmode.MKmaxEnabled, mk2.MaxMinEnable);
            Assert.True(mk2.TrackEnable);
            // A Smith marker reads the impedance.
            w.Remote("MF102;");
            w.Sweep();
            // The Smith marker text shows real and imaginary ohms and then a capacitance or an
            // inductance with its SI prefix.
            Assert.Matches(@"Ω [+-]j[0-9.]+Ω [0-9.]+[pnµm][FH]", mk1.DisplayString);
        }

        [Fact]
        public void MarkerLayoutCoupledAllOffAndBandwidth()
        {
            w.Remote("MS200A;");
            w.Remote("MS100S;");
            w.Press(Keys.F8);
            // Keys 6, 6, 1, 2 on the marker menu set the one-column top-right layout that ML0
            // reports as 1.
            w.Press(6, 6, 1, 2);
            Assert.Equal(EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopRight, w.On(f => f.Get<EVRIVEX_FastPlotterControl>("plotter1").MarkerLayout));
            Assert.Equal("ML01;", w.Remote("ML0;"));
            w.Press(6, 2, 6, 1);
            // Marker 1 of trace 2 is set to 15 from its own marker menu.
            w.Type("15");
            w.Sweep();
            Assert.True(w.On(f => f.markers[1, 0].Enabled));
            Assert.Equal(15, w.On(f => f.markers[1, 0].AbscissaValue));
            w.Press(6, 6, 3, 2);
            // Key 3 on page 3 turns every marker off, so both EM queries answer zero.
            Assert.Equal("EM100000000;", w.Remote("EM1;"));
            Assert.Equal("EM200000000;", w.Remote("EM2;"));
            // Bandwidth on the S21 log-magnitude trace (4, off so the sweep leaves it alone):
            // marker 1 on the peak, 2 and 3 where the trace falls 3 dB below it.
            w.Remote("MS2S11;");
            w.Remote("MS3S11;");
            w.Remote("MS4S21;");
            w.Remote("MF401;");
            w.Press(Keys.F8);
            w.Press(6, 6, 4);
            double[][] found = w.On(f =>
            {
                uint[] table = f.Get<uint[]>("FreqTable");
                int c = table.Length / 2;
                // A synthetic peak: the value falls by 0.125 dB per point from the center c, so it
                // reaches -3 dB at 24 points on each side (24 × 0.125 = 3).
                f.Get<EVRIVEX_FastPlotterControl>("plotter1").YdataList[3] = table.Select((x, i) => new BasicCplx(-Math.Abs(i - c) * 0.125, 0)).ToArray();
                for (int i = 0; i < 3; i++)
                {
                    // Each round places markers in the main loop and then puts marker 1 back on
                    // the center.
                    VnaWindow.CallOn(f, "SetMksInMainLoop", 3, false);
                    f.markers[3, 0].FreqVectorIdx.UiVal = c;
                }
                double span = (double)VnaWindow.Get(f, "MinimumSpan");
                // The expected abscissas are table entries times MinimumSpan, compared exactly
                // with markers 1 to 3 of trace 4.
                return new[] { new[] { table[c] * span, table[c - 24] * span, table[c + 24] * span },
                    new[] { f.markers[3, 0].AbscissaValue, f.markers[3, 1].AbscissaValue, f.markers[3, 2].AbscissaValue } };
            });
            Assert.Equal(found[0], found[1]);
            // A second press of key 4 turns the bandwidth search off again.
            w.Press(4);
        }

        [Fact]
        public void CalibrationS11AndS21StepsDoneAndReset()
        {
            w.Press(Keys.F7);
            w.Press(5, 1);
            // A step is done once UICalibMode goes back to false.
            Func<bool> idle = () => !(bool)w["UICalibMode"];
            w.Press(1);
            VnaWindow.Until(idle);
            w.Press(2);
            VnaWindow.Until(idle);
            // Key 5 reads Done only after all three S11 steps.
            Assert.Equal("", w.On(f => f.Get<DualFontButton>("btn5").Text1));
            w.Press(3);
            VnaWindow.Until(idle);
            Assert.Equal("Done", w.On(f => f.Get<DualFontButton>("btn5").Text1));
            w.Press(5);
            VnaWindow.Until(idle);
            // Key 5 applies the calibration, so CL1 answers 1; key 4 resets it to 0.
            Assert.Equal("CL11;", w.Remote("CL1;"));
            w.Press(4);
            Assert.Equal("CL10;", w.Remote("CL1;"));
            // Keys 6, 2, 1 move to the S21 calibration and run its step.
            w.Press(6, 2, 1);
            VnaWindow.Until(idle);
            w.Press(5);
            VnaWindow.Until(idle);
            Assert.Equal("CL21;", w.Remote("CL2;"));
            w.Press(4);
            Assert.Equal("CL20;", w.Remote("CL2;"));
            w.Press(6);
        }

        [Fact]
        public void FactoryCalibrationAndAlcInServiceMode()
        {
            w.Press(Keys.F7);
            w.Press(5, 3);
            Func<bool> idle = () => !(bool)w["UICalibMode"];
            foreach (int step in new[] { 1, 2, 3, 5 })
            {
                w.Press(step);
                VnaWindow.Until(idle);
            }
            // All three low bits of the status are set after the factory steps: 7 is binary 111.
            Assert.Equal(7, (int)w["CalPerformedStatus"] & 7);
            // The factory calibration does not turn on the user S11 calibration.
            Assert.Equal("CL10;", w.Remote("CL1;"));
            w.Press(6);
            // The ALC dialog of key 5 is answered with Apply and then closed.
            w.WithDialogs(f => w.Press(5), "Apply", "Close");
            VnaWindow.Until(() => w["HWAlcCalibrationPoint"] != null);
            // The ALC point is read at 1 MHz, that is 1000000 Hz.
            Assert.Equal(1000000u, ((AlcCalibrationPoint)w["HWAlcCalibrationPoint"]).Frequency);
            w.Press(6);
        }

        [Fact]
        public void SetupFilterPointsKnobRatioKeyboardAndPowerMonitor()
        {
            w.Press(Keys.F7);
            // With the filter at 100, Up moves it one step to 200; the fixture's filter is set
            // back afterwards.
            w.Remote("BW0000100;");
            w.Press(1);
            w.Press(Keys.Up);
            Assert.Equal("BW0000200;", w.Remote("BW0;"));
            w.Remote("BW0150000;");
            w.Remote("GP00401;");
            w.Press(Keys.F7);
            w.Press(2);
            // Points go down from 401 to 201 and up to 401 again, and the sweep then yields 401
            // points.
            w.Press(Keys.Down);
            Assert.Equal("GP00201;", w.Remote("GP0;"));
            w.Press(Keys.Up);
            Assert.Equal("GP00401;", w.Remote("GP0;"));
            w.Sweep();
            Assert.Equal(401, w.Data(0).Length);
            w.Press(6, 1);
            w.Press(Keys.Down);
            // Up raises the knob ratio by exactly 1 after Down has made room for it.
            double ratio = w.Ui("StepKnobRatio");
            w.Press(Keys.Up);
            Assert.Equal(ratio + 1, w.Ui("StepKnobRatio"));
            bool keyboard = (bool)w["EnableOnScreenKeyboard"];
            w.Press(6, 2);
            // Key 2 toggles the on-screen keyboard, whatever its value was.
            Assert.NotEqual(keyboard, (bool)w["EnableOnScreenKeyboard"]);
            w.Press(2, 3);
            // The power monitor hides the graph; key 3 leaves it.
            Assert.True(w.On(f => f.Get<EVRIVEX_FastPlotterControl>("plotter1").NoGraph));
            w.Press(3);
        }

        [Fact]
        public void AboutOptionsUpdateIsRefusedByTheLicenceServer()
        {
            w.Press(Keys.F7);
            w.Press(6, 6);
            // Update Options is pressed in the About dialog, its refusal is answered with OK, and
            // the dialog is closed.
            w.WithDialogs(f => w.Press(1), "Update Options", "OK", "Close");
            // The refused update leaves StartWriteOption at 0.
            Assert.Equal(0, VnaWindow.Get(w["DeviceOption"], "StartWriteOption"));
            Assert.Equal("SN20200;", w.Remote("SN2;"));
        }

        [Fact]
        public void PresetSaveLoadAndDefaultRoundTrip()
        {
            w.Remote("SF000011000000;");
            w.Remote("DT12;");
            w.Press(Keys.F6);
            w.Press(1);
            string preset = Path.Combine(w.Folder, "Presets", "vna-test.xml");
            // The path answer goes to the save dialog, since Folder gives it a "/".
            w.WithDialogs(f => w.Press(2), preset);
            // The preset file stores start as 11 in its <START> tag.
            Assert.Contains("<START>11;", File.ReadAllText(preset));
            w.Remote("SF000013000000;");
            w.Remote("DT10;");
            w.Press(Keys.F6);
            w.Press(1);
            w.WithDialogs(f => w.Press(1), preset);
            Assert.Equal(11, w.Ui("StartFrequency"));
            // The loaded preset restores the display mode set by DT12 as well as the start.
            Assert.Equal(TraceDisplayMode.DataAndReference, w.Trace<TraceDisplayMode>("TraceDisplayModeVector", 0));
            // LP1 saves under a name padded to 64 characters with '0'; LP0 loads it back.
            Assert.StartsWith("LP1", w.Remote("LP1" + "vna-remote".PadLeft(64, '0') + ";"));
            w.Remote("SF000013000000;");
            w.Remote("LP0" + "vna-remote".PadLeft(64, '0') + ";");
            Assert.Equal(11, w.Ui("StartFrequency"));
            w.Press(Keys.F6);
            w.Press(6);
            // F6 then 6 loads the defaults, whose start is not 11.
            Assert.NotEqual(11, w.Ui("StartFrequency"));
        }

        [Fact]
        public void SaveTracePrintScreenReportAndLoadTraceFileAsReference()
        {
            string saves = Path.Combine(w.Folder, "Saves");
            w.Remote("MS1S21;");
            w.Remote("SF000010000000;");
            w.Remote("SF100030000000;");
            w.Sweep();
            w.Press(Keys.F6);
            w.Press(2);
            string trace = Path.Combine(saves, "vna-test.s1p");
            w.WithDialogs(f => w.Press(2), trace);
            string[] lines = File.ReadAllLines(trace);
            // The saved trace has four header lines, the fourth being the Touchstone option line,
            // so the point count is the number of lines minus 4.
            Assert.Equal("# Hz  S  DB  R 50", lines[3]);
            Assert.Equal((int)w.Ui("SweepPointN"), lines.Length - 4);
            string png = Path.Combine(saves, "vna-test.png");
            w.WithDialogs(f => w.Press(1), png);
            Assert.True(new FileInfo(png).Length > 0);
            // Into a folder that is not there: the error goes on and the plot keeps its size.
            var size = w.On(f => f.Get<Control>("plotter1").Size);
            // A folder under a file name cannot exist, so GenerateGraphics throws, and the plot
            // keeps its size.
            Assert.ThrowsAny<Exception>(() => w.Call("GenerateGraphics", Path.Combine(png, "x.png")));
            Assert.Equal(size, w.On(f => f.Get<Control>("plotter1").Size));
            // The report key is answered with OK and its dialog is closed; the picture lands in
            // Folder as g00.png.
            w.WithDialogs(f => w.Press(3), "OK", "");
            Assert.True(File.Exists(Path.Combine(w.Folder, "g00.png")));

            // 150 points of the saved trace, 3 dB lower, load as the reference of 201 points.
            string odd = Path.Combine(saves, "vna-150.s1p");
            string[] data = lines.Skip(4).ToArray();
            File.WriteAllLines(odd, lines.Take(4).Concat(Enumerable.Range(0, 150).Select(i =>
            {
                // Point i takes the row round(i × (n - 1) / 149): with 201 rows, i = 0 gives row
                // 0, i = 75 gives row 101 and i = 149 gives row 200.
                string[] c = data[(int)Math.Round(i * (data.Length - 1) / 149.0)].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // The dB column is lowered by 3 and written in E notation; the frequency and phase
                // columns stay as they were.
                return c[0] + "  " + (double.Parse(c[1], CultureInfo.InvariantCulture) - 3).ToString("E", CultureInfo.InvariantCulture) + "  " + c[2];
            })));
            w.Press(6);
            // The file is opened, then two OK boxes about the loaded file are answered.
            w.WithDialogs(f => w.Press(3), odd, "OK", "OK");
            Assert.Equal(TraceDisplayMode.Reference, w.Trace<TraceDisplayMode>("TraceDisplayModeVector", 0));
            BasicCplx[] reference = w.On(f => f.Get<EVRIVEX_FastPlotterControl>("plotter1").YrefList[0]);
            // The 150 points are resampled to the 201 points of the sweep.
            Assert.Equal(201, reference.Length);
            double first = double.Parse(data[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1], CultureInfo.InvariantCulture);
            // The first points share the start frequency, so the reference starts exactly 3 dB
            // below the saved data, to 3 decimals.
            Assert.Equal(first - 3, reference[0].Real, 3);
        }

        [Fact]
        public void RemoteCommandsOfTheAssistant()
        {
            Assert.Equal("MW01;", w.Remote("MW0;"));
            w.Remote("SF000010000000;");
            Assert.Equal("SF100031000000;", w.Remote("SF100031000000;"));
            // In the constructor, trace 1 is the one left with S after MS100S.
            Assert.Equal("MS1S11S;", w.Remote("MS1;"));
            Assert.Equal("MK1100015000000;", w.Remote("MK1100015000000;"));
            Assert.Equal("EM120000000;", w.Remote("EM1;"));
            w.Remote("MM110;");
            Assert.StartsWith("MK110001", w.Remote("MK11;"));
            Assert.Equal("MF107;", w.Remote("MF107;"));
            Assert.Equal("DT10;", w.Remote("DT1;"));
            Assert.StartsWith("SC1", w.Remote("SC1;"));
            Assert.Equal("SN1" + w.On(f => f.DeviceInfoHw.SerialNumber).PadLeft(16, '0') + ";", w.Remote("SN1;"));
            w.Remote("GP00201;");
            w.Sweep();
            string plot = w.Remote("GR1;");
            // For 201 points the plot reply is 3 + 4 + 201 × 4 + 1 = 812 characters long.
            Assert.Equal("GR1".Length + 4 + 201 * 4 + 1, plot.Length);
            // The screenshot comes back in hex after SS0, starting with the first PNG signature
            // bytes 89 50 4E 47.
            Assert.StartsWith("SS089504E47", w.Remote("SS0;"));
        }

        [Fact]
        public void WebPageDrivesTheWindowOverThePipes()
        {
            w.Remote("SF100030000000;");
            // Each reply lists key labels separated by semicolons.
            string reply = WebPageHost.Send("KEYSTART");
            Assert.Contains(";Start Freq.;Stop Freq.;", reply);
            // The entry 12.5 for soft key 6 sets the start frequency, since the frequency menu is
            // shown.
            WebPageHost.Send("ENTERPARAM;12.5;6");
            Assert.Equal(12.5, w.Ui("StartFrequency"));
            WebPageHost.Send("KEYTRACE");
            Assert.Contains(";Measure;Format;", WebPageHost.Send("UPDATEGUI"));
            Assert.Contains(";Marker 1;", WebPageHost.Send("KEYMKR"));
            // The reply names a PNG file that lies in WebRoot because of PLOTWEBPATH.
            string png = WebPageHost.Send("GETPLOT;7").TrimEnd(';');
            Assert.True(File.Exists(Path.Combine(w.WebRoot, png)));
        }

        [Fact]
        public void SweepTableCursorTraceChecksAndPrintColours()
        {
            // Calibration mode inserts the band edges without a spurious 0 Hz point.
            w.Remote("SF000010000000;");
            w.Remote("SF100030000000;");
            uint[] table = (uint[])w.On(f =>
            {
                // A discrete calibration frequency of 15 MHz, set with calibration mode on for
                // this call only.
                VnaWindow.Set(f, "CalibDiscFrequencies", new uint[] { 15000000 });
                VnaWindow.Set(f, "UICalibMode", true);
                object t = VnaWindow.CallOn(f, "GenerateFreqTable");
                VnaWindow.Set(f, "UICalibMode", false);
                return t;
            });
            // The table holds 15 MHz and the point 1 Hz below it, starts above 0 Hz and has no
            // repeated frequency.
            Assert.True(table[0] > 0 && table.Contains(14999999u) && table.Contains(15000000u));
            Assert.Equal(table.Length, table.Distinct().Count());
            // The fourth block of the sweep is S12.
            Assert.True(w.On(f =>
            {
                f.Get<EVRIVEX_FastPlotterControl>("plotter1").TraceMeasVector[3] = TraceMeas.S12;
                // The cursor index counts over all traces' blocks: index Length × 3 + 5 lies in
                // the fourth block, which belongs to trace 4.
                VnaWindow.CallOn(f, "SetTraceCursor", f.Get<uint[]>("FreqTable").Length * 3 + 5);
                return f.Get<EVRIVEX_FastPlotterControl>("plotter1").TraceCursorEnabledVector[3];
            }));
            // A trace with an undefined state is checked by its own index.
            w.On(f => { f.Get<TraceState[]>("TraceStateVector")[2] = (TraceState)77; VnaWindow.CallOn(f, "CheckTraces", 2); });
            Assert.Equal(TraceState.OFF, w.Trace<TraceState>("TraceStateVector", 2));
            // Print colours go to the plotter they are given.
            EVRIVEX_FastPlotterControl other = w.On(f => new EVRIVEX_FastPlotterControl());
            System.Drawing.Color before = w.On(f => f.Get<EVRIVEX_FastPlotterControl>("plotter1").RefDrawColorVector[1]);
            w.Call("SetPrintColors", other);
            // The colours go only to the plotter passed in; plotter1 keeps its own reference
            // colour.
            Assert.Equal(System.Drawing.Color.FromArgb(0, 0, 127), other.RefDrawColorVector[1]);
            Assert.Equal(before, w.On(f => f.Get<EVRIVEX_FastPlotterControl>("plotter1").RefDrawColorVector[1]));
            // Each trace is drawn in its key's colour (the selected key shows it as background).
            Assert.True(w.On(f => Enumerable.Range(1, 4).All(i =>
            {
                Button key = f.Get<Button>("btnTrace" + i);
                // The selected key has black text, so its colour is the background; the other keys
                // show it in their text.
                return (key.ForeColor == System.Drawing.Color.Black ? key.BackColor : key.ForeColor).ToArgb() == f.Get<EVRIVEX_FastPlotterControl>("plotter1").DataDrawColorVector[i - 1].ToArgb();
            })));
        }
    }

    /// <summary>
    /// The first start of the program (no Saves folder yet) with the battery log on in Srv01.xml.
    /// </summary>
    public class VnaFirstStartTests
    {
        /// <summary>
        /// Srv01.xml turns the battery log on, and a first start without a Saves folder still has
        /// to create exactly one log in it and load the window.
        /// </summary>
        [Fact]
        public void BatteryLogOnAFirstStartIsOpenedAndTheWindowLoads()
        {
            byte[] identity = new byte[0];
            int length = 0;
            PNA4500DllInterfaceClass.DecodeCmdVNALib(0x10, ref identity, ref length);
            DeviceInfoHwClass device = new DeviceInfoHwClass();
            device.InitializeDeviceInfoHw(identity, length);
            // Forward slashes, as in VnaWindow, for the settings folder derived from the
            // instrument's identity.
            string folder = device.FolderPath.Replace('\\', '/');
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Srv01.xml"),
                "<Settings><ServiceStatus>None</ServiceStatus><ServiceStatusBat>enable</ServiceStatusBat></Settings>");
            using (RemoteCmdHost host = new RemoteCmdHost(0))
            {
                Thread loop = new Thread(() => Program.RunModes(host)) { IsBackground = true };
                loop.SetApartmentState(ApartmentState.STA);
                loop.Start();
                VnaForm form = null;
                // The window must both answer mode 1 and have FormLoaded set, so that the log has
                // been opened before the check.
                VnaWindow.Until(() =>
                {
                    try { form = Application.OpenForms.OfType<VnaForm>().FirstOrDefault(); }
                    catch (InvalidOperationException) { }
                    return form != null && host.Execute("MW0;") == "MW01;" && form.Get<bool>("FormLoaded");
                }, 30000);
                Assert.Single(Directory.GetFiles(Path.Combine(folder, "Saves"), "BatteryLog_*.csv"));
                // F12 ends the loop as the user does, and the join shows that the program ended.
                form.Invoke(new Action(() => form.ManageKeyShortcut(Keys.F12)));
                Assert.True(loop.Join(30000));
            }
        }
    }
}
