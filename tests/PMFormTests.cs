/*
 * Drives the power meter form through xUnit. A class fixture opens the window modally on its own
 * STA thread and hands it to a RemoteCmdHost. Every test then reaches the form through Invoke,
 * reflection on its private members, keys and remote command strings. The carrier level the
 * sensors read is set through the VECTOR_SIM_CARRIER_DBM environment variable, so tests set it
 * before they act. Tests that change the trigger, offset or time axis set them back at their end,
 * because later tests share the same window. The last four tests build a separate PMForm that is
 * never shown and feed its stream decoder directly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PNA4500EncoderInterface;
using VECTOR;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The power meter window (mode 3) as Program opens it, with its remote host, driven by remote
    /// commands, keys and soft keys against the sensor stand-ins (USB sensor, UPM on the FTDI
    /// line), both reading the simulated carrier level.
    /// </summary>
    public class PMFormTests : IClassFixture<PMFormTests.PmWindow>
    {
        /// <summary>
        /// Takes private and public instance members alike, so reflection reaches the designer's
        /// controls and the form's private state.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Shared by every test of the class through IClassFixture, so the window is opened once
        /// and closed once after the last test.
        /// </summary>
        public sealed class PmWindow : IDisposable
        {
            public readonly RemoteCmdHost Host = new RemoteCmdHost(0);
            public readonly PMForm Form;
            /// <summary>
            /// The STA thread that owns the form; every use of its controls has to go through On.
            /// </summary>
            private readonly Thread ui;

            public PmWindow()
            {
                PMForm form = null;
                // Set by the Shown event, so the constructor returns only once the dialog's
                // message loop runs and Invoke can reach the form.
                ManualResetEvent shown = new ManualResetEvent(false);
                ui = new Thread(() =>
                {
                    // Built through the same factory table Program uses, so the form's set-up
                    // matches the running program.
                    form = (PMForm)Program.ModeForms[(int)ID_MODE.MODE_PM]();
                    // The settings and preset folders of the instrument, as the installation leaves them.
                    Directory.CreateDirectory(Path.Combine(form.DeviceInfoHw.FolderPath, "Presets"));
                    // Reading Handle creates the window handle on this thread before the host gets
                    // the form, so Invoke from other threads has a handle to post to.
                    IntPtr window = form.Handle;
                    form.Shown += (s, e) => shown.Set();
                    // The host points at the form only while the dialog is open, and is cleared
                    // once ShowDialog returns.
                    Host.SetCurrentForm(form);
                    form.ShowDialog();
                    Host.SetCurrentForm(null);
                }) { IsBackground = true };
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                // Allows up to a minute for the form to load and show; a failure here fails the
                // fixture and with it every test.
                Assert.True(shown.WaitOne(60000));
                Form = form;
            }

            public object On(Func<object> f)
            {
                // Runs f on the UI thread and blocks until it ends; Invoke rethrows an exception
                // from f on the calling thread.
                return Form.Invoke(f);
            }

            public T Get<T>(string field)
            {
                // A wrong field name makes GetField return null, and GetValue then throws inside
                // the Invoke.
                return (T)On(() => typeof(PMForm).GetField(field, Members).GetValue(Form));
            }

            public Control Ctl(string control)
            {
                // Unlike Get, this reads the field on the calling thread; the control it returns
                // must still be used through On.
                return (Control)typeof(PMForm).GetField(control, Members).GetValue(Form);
            }

            public string Text(string control)
            {
                return (string)On(() => Ctl(control).Text);
            }

            public object Call(string method, params object[] args)
            {
                // GetMethod throws AmbiguousMatchException if the name is overloaded, so only
                // methods with a single overload can be called this way.
                return On(() => typeof(PMForm).GetMethod(method, Members).Invoke(Form, args));
            }

            /// <summary>
            /// F12; once the sensor thread has saved the settings and ended, the file goes, so that
            /// the next program test starts as a fresh installation (the VNA window asks about a
            /// settings file without its section).
            /// </summary>
            public void Dispose()
            {
                // Cleared first, since an environment variable is process-wide and would otherwise
                // carry the last test's level into other test classes.
                Environment.SetEnvironmentVariable("VECTOR_SIM_CARRIER_DBM", null);
                // Sent on the UI thread; once the dialog closes, ShowDialog returns and the UI
                // thread clears the host's form and ends, which the Join waits for.
                On(() => Form.ManageKeyShortcut(Keys.F12));
                Assert.True(ui.Join(30000));
                // Disposed only after the form has stopped being the host's current form.
                Host.Dispose();
                ((Thread)typeof(PMForm).GetField("PMThread", Members).GetValue(Form)).Join(10000);
                File.Delete(Path.Combine(Form.DeviceInfoHw.FolderPath, "Settings.xml"));
            }
        }

        private readonly PmWindow pm;

        public PMFormTests(PmWindow pm)
        {
            this.pm = pm;
        }

        private static void Level(double dbm)
        {
            // Written with the invariant culture so the value always has a decimal point, e.g.
            // -23.5 as "-23.5", whatever the culture of the test thread.
            Environment.SetEnvironmentVariable("VECTOR_SIM_CARRIER_DBM", dbm.ToString(CultureInfo.InvariantCulture));
        }

        private static void WaitFor(Func<bool> condition, string what)
        {
            // Polls every 20 ms for up to 60 s; the sleep inside the predicate keeps SpinUntil
            // from spinning hard, and the message names the condition that timed out.
            Assert.True(SpinWait.SpinUntil(() => { Thread.Sleep(20); return condition(); }, 60000), what);
        }

        private static double Number(string text)
        {
            double value;
            // Label text that is not a number, such as "LOW", becomes NaN, so every comparison on
            // it fails instead of throwing.
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : double.NaN;
        }

        /// <summary>The serial sensor, free running.</summary>
        private void Serial()
        {
            // The switch is taken by the sensor thread between its steps: a user waits for the reading.
            WaitFor(() => pm.Get<PMForm.PMThreadStatus>("PMThreadCurrentStatus") == PMForm.PMThreadStatus.ReadPower, "reading before the switch");
            // PT5 set to 0 selects the serial sensor and PT500001 the USB one, as the first test
            // uses it; the label ending with the sensor's serial confirms the switch.
            pm.Host.Execute("PT500000;");
            // The failure message carries the label, the thread status and ModeWork, to show where
            // the switch stopped.
            WaitFor(() => pm.Text("lblSensor").EndsWith("UPM00001"), "serial sensor open: " + pm.Text("lblSensor") + " " + pm.Get<PMForm.PMThreadStatus>("PMThreadCurrentStatus") + " " + pm.Get<int>("ModeWork"));
            // The trigger is put off so the sensor runs free; the wait then holds until the thread
            // is back in ReadPower with the new sensor.
            pm.Host.Execute("PT100000;");
            WaitFor(() => pm.Get<PMForm.PMThreadStatus>("PMThreadCurrentStatus") == PMForm.PMThreadStatus.ReadPower, "serial sensor reading");
        }

        [Fact]
        public void UsbSensorReadsTheLevelInDbmAndMilliwatt()
        {
            // -23.5 dBm reads back as -23.50 in dBm, and as 10^(-2.35) = 0.004467 mW once the unit
            // is mW.
            Level(-23.5);
            // A setting command is answered with its own text.
            Assert.Equal("PT500001;", pm.Host.Execute("PT500001;"));
            WaitFor(() => pm.Text("lblPower") == "-23.50", "USB reading in dBm");
            Assert.Equal("MF003;", pm.Host.Execute("MF003;"));
            WaitFor(() => pm.Text("lblPower") == "0.004467" && pm.Text("lblUnits") == "mW", "USB reading in mW");
            pm.Host.Execute("MF002;");
            // MF0 with no value is a query, and it returns the value last set.
            Assert.Equal("MF002;", pm.Host.Execute("MF0;"));
            // Leaves the sensor thread in ReadPower for the next test.
            WaitFor(() => pm.Get<PMForm.PMThreadStatus>("PMThreadCurrentStatus") == PMForm.PMThreadStatus.ReadPower, "USB sensor reading");
        }

        [Fact]
        public void SerialSensorStreamsTheReadingWithOffsetAndMinAvgMax()
        {
            Level(-23.5);
            Serial();
            // Compared after Trim, so padding around the model field is ignored.
            Assert.Equal("UPM-SIM 50 MHz - 3 GHz", pm.Get<string>("SensModel").Trim());
            // Sent only for their effect; their replies are not checked.
            foreach (string view in new[] { "PT200001;", "PT300001;", "PT400001;" })
                pm.Host.Execute(view);
            // An offset of 0.29 dB reads back as set, not truncated to 0.28.
            pm.Host.Execute("PT600029;");
            Assert.Equal("PT600029;", pm.Host.Execute("PT6;"));
            // 00350 is 3.50 dB, so the -23.5 dBm carrier reads -23.5 + 3.5 = -20.00 dBm.
            pm.Host.Execute("PT600350;");
            Assert.Equal("PT600350;", pm.Host.Execute("PT6;"));
            WaitFor(() => Math.Abs(Number(pm.Text("lblPower")) + 20) < 0.06, "reading with the 3.5 dB offset");
            WaitFor(() => Math.Abs(Number(pm.Text("lblMinPower1")) + 20) < 0.06 && Math.Abs(Number(pm.Text("lblMaxPower1")) + 20) < 0.06, "min/avg/max of the trace");
            double min = Number(pm.Text("lblMinPower1")), avg = Number(pm.Text("lblAVGPower1")), max = Number(pm.Text("lblMaxPower1"));
            // Besides their order, the maximum must stay below -19.94, so no sample in the trace
            // lies more than 0.06 dB above -20.
            Assert.True(min <= avg && avg <= max && max < -19.94, min + " " + avg + " " + max);
            Assert.Equal("dBm", pm.Text("lblAVGPower2"));
            // Offset back to zero for the tests that follow.
            pm.Host.Execute("PT600000;");
        }

        [Fact]
        public void SingleTriggerCapturesTheStepWithItsMarkerOnTheMaxAndZooms()
        {
            // The carrier starts at -60 dBm and steps to -20 dBm once the trigger is armed, so the
            // capture sees a single clean step.
            Level(-60);
            Serial();
            // With no offset, the plotted levels are the carrier's own.
            pm.Host.Execute("PT600000;");
            Assert.Equal("PS1-3000;", pm.Host.Execute("PS1-3000;"));
            Assert.Equal("PS200001;", pm.Host.Execute("PS200001;"));
            pm.Host.Execute("PT100001;");
            Assert.Equal("PS000001;", pm.Host.Execute("PS000001;"));
            // PS0 queried keeps reporting 1 while the single capture is armed.
            WaitFor(() => pm.Host.Execute("PS0;") == "PS000001;", "trigger armed");
            // Holds the low level for 1.5 s before the step, so there are enough low samples to
            // fill the pre-trigger part.
            Thread.Sleep(1500);
            Level(-20);
            // AnalyzeTrig is the state the thread is in once a capture has completed.
            WaitFor(() => pm.Get<PMForm.PMThreadStatus>("PMThreadCurrentStatus") == PMForm.PMThreadStatus.AnalyzeTrig, "one capture");

            // Pre-trigger 5 of 10 divisions: the edge is in the middle of the captured trace.
            double[] trace = pm.Get<double[][]>("TrigPlotBuffer")[0];
            // The first sample above -30 dBm, which lies between the two levels.
            int edge = Array.FindIndex(trace, y => y > -30);
            // With 501 plotted points (PlotPointN below), 5 of 10 divisions puts the edge near
            // index 250.
            Assert.InRange(edge, 245, 256);
            // There are no intermediate samples: everything before the edge is the low level and
            // everything from it on is the high level.
            Assert.True(trace.Take(edge).All(y => y < -59.9) && trace.Skip(edge).All(y => y > -20.1));
            // Marker 1 on the maximum, shown as the reading; MK gives the measuring frequency and its level.
            Marker mk = pm.Form.markers[0];
            // The marker's index lies at or after the edge, on the high part of the trace.
            Assert.True(mk.Enabled && mk.Selected && mk.FreqVectorIdx.UiVal >= edge);
            Assert.InRange(Number(pm.Text("lblPower")), -20.05, -19.95);
            // Substring(3, 11) takes the 11 frequency digits after "SF0"; MK01's reply must carry
            // the same digits, then a zero-padded level between -19.9x and -20.0x dBm.
            Assert.Matches("^MK01" + pm.Host.Execute("SF0;").Substring(3, 11) + "0*-(19\\.9|20\\.0)\\ddBm;$", pm.Host.Execute("MK01;"));

            // Shift and a drag over a fifth of the plot zoom in; the right button zooms out.
            pm.On(() =>
            {
                EVRIVEX_PwrPlotterControl plot = (EVRIVEX_PwrPlotterControl)pm.Ctl("plotterPM");
                // Positions are computed from the plot's borders, so the drag from 2/5 to 3/5
                // covers a fifth of the data area whatever the control's size.
                int left = plot.BorderLeft, width = plot.bound_right - plot.BorderLeft;
                // Handlers are called directly through reflection on the UI thread, with Shift
                // pressed before the drag begins.
                pm.Call("plotterPM_KeyDown", plot, new KeyEventArgs(Keys.ShiftKey | Keys.Shift));
                pm.Call("plotterPM_MouseDown", plot, new MouseEventArgs(MouseButtons.Left, 1, left + width * 2 / 5, 50, 0));
                pm.Call("plotterPM_MouseUp", plot, new MouseEventArgs(MouseButtons.Left, 1, left + width * 3 / 5, 50, 0));
                return null;
            });
            // A fifth of 501 points is about 100.
            Assert.InRange(pm.Get<int>("PlotPointN"), 95, 105);
            pm.Call("plotterPM_MouseDown", pm.Form, new MouseEventArgs(MouseButtons.Right, 1, 100, 50, 0));
            // The right button, sent with the form as sender, returns to the full 501 points.
            Assert.Equal(501, pm.Get<int>("PlotPointN"));
            // Trigger off again for later tests.
            pm.Host.Execute("PT100000;");
        }

        [Fact]
        public void KeysKnobAndSoftKeysSetTheMeasurement()
        {
            // The serial sensor's limits apply to the frequency typed below.
            Serial();
            pm.On(() => pm.Form.ManageKeyShortcut(Keys.F2));
            Assert.Equal("Frequency [MHz]", pm.Text("lblParamName"));
            pm.On(() =>
            {
                pm.Ctl("txtParamEdit").Text = "1500";
                // Return in the form's KeyDown handler applies the text typed in the entry box.
                return pm.Call("Form1_KeyDown", pm.Form, new KeyEventArgs(Keys.Return));
            });
            // SF replies carry 11 digits in Hz: 1500 MHz is 01500000000.
            Assert.Equal("SF001500000000;", pm.Host.Execute("SF0;"));

            // F4 opens the power page (it repeated F3 before), F3 the time axis, which the knob steps.
            pm.On(() => pm.Form.ManageKeyShortcut(Keys.F4));
            Assert.Equal("Rel. Level [dBm]", pm.Text("lblParamName"));
            // Sets PT0 to 100, so the knob step below starts from a known preset.
            pm.Host.Execute("PT000100;");
            pm.On(() => pm.Form.ManageKeyShortcut(Keys.F3));
            Assert.Equal("Time/div [ms]", pm.Text("lblParamName"));
            PNA4500EncoderInterfaceClass.Turn(1);
            // One encoder step moves from preset 100 to 250; polled until the remote query shows
            // it.
            WaitFor(() => pm.Host.Execute("PT0;") == "PT000250;", "knob to the next time axis preset");

            pm.Call("btn3_Click", pm.Form, EventArgs.Empty);
            // Soft key 3 on the time page turns PT1 on.
            Assert.Equal("PT100001;", pm.Host.Execute("PT1;"));
            // Trigger and time axis set back for later tests.
            pm.Host.Execute("PT100000;");
            pm.Host.Execute("PT000100;");
        }

        [Fact]
        public void TypedFrequencyPastTheRangeIsHeldAtTheSensorsLimit()
        {
            Serial();
            pm.On(() => pm.Form.ManageKeyShortcut(Keys.F2));
            pm.On(() =>
            {
                // 99999 MHz lies past the 3 GHz top of the serial sensor's range named in its
                // model string, so SF0 returns 3000000000 Hz.
                pm.Ctl("txtParamEdit").Text = "99999";
                return pm.Call("Form1_KeyDown", pm.Form, new KeyEventArgs(Keys.Return));
            });
            Assert.Equal("SF003000000000;", pm.Host.Execute("SF0;"));
        }

        [Fact]
        public void UnboughtModesStayRefusedAndPresetsKeepThePmSection()
        {
            pm.On(() => pm.Form.ManageKeyShortcut(Keys.F1));
            // The call returns the number it was given, while soft key 2 stays disabled for the
            // mode that is not bought.
            Assert.Equal(2, pm.Call("MenuModeButton_1", 2));
            Assert.False((bool)pm.On(() => pm.Ctl("btn2").Enabled));

            // Padded to 64 characters, the width of the name field that LP takes.
            string name = "0000pmpreset".PadLeft(64, '0');
            pm.Host.Execute("SF001234500000;");
            // LP1 saves a preset at 1234.5 MHz (SF0 digits 01234500000) and replies LP10; LP0
            // loads it back after the frequency was moved to 2000 MHz.
            Assert.Equal("LP10;", pm.Host.Execute("LP1" + name + ";"));
            pm.Host.Execute("SF002000000000;");
            Assert.Equal("LP00;", pm.Host.Execute("LP0" + name + ";"));
            Assert.Equal("SF001234500000;", pm.Host.Execute("SF0;"));

            byte[] png = (byte[])pm.On(() => pm.Form.RemoteCmdGetScreenShot(0));
            // Bytes 1 to 3 of a PNG signature spell "PNG".
            Assert.Equal("PNG", Encoding.ASCII.GetString(png, 1, 3));
        }

        /// <summary>A window made as Program makes it but not shown, for the stream decoder's rules.</summary>
        private static PMForm Unshown(int modeWork)
        {
            // Never shown, so the set-up calls below and the decoder run directly on the test
            // thread, without Invoke.
            PMForm form = new PMForm();
            Type t = typeof(PMForm);
            t.GetMethod("LoadPresetUSB_PM", Members).Invoke(form, null);
            t.GetMethod("CreateMarkers", Members).Invoke(form, null);
            t.GetMethod("InitPlot", Members).Invoke(form, null);
            // The tests below use 0 for plain readings and 1 and 2 for captures.
            t.GetField("ModeWork", Members).SetValue(form, modeWork);
            return form;
        }

        private static void Stream(PMForm form, string words)
        {
            // Forced to ReadPower before every call, so the decoder handles the words as readings.
            typeof(PMForm).GetField("PMThreadCurrentStatus", Members).SetValue(form, PMForm.PMThreadStatus.ReadPower);
            typeof(PMForm).GetMethod("Decode_StreamDati", Members).Invoke(form, new object[] { words });
        }

        [Fact]
        public void AutoCaptureReadsTheRingAcrossItsWrap()
        {
            PMForm form = Unshown(2);
            ((DoubleParameter)typeof(PMForm).GetField("TrigLevel", Members).GetValue(form)).UiVal = -30;
            // Arms the capture at the -30 dBm level set just above.
            typeof(PMForm).GetMethod("StartTrig", Members).Invoke(form, null);
            // The last index of the capture memory, one less than its length.
            int ring = ((double[][])typeof(PMForm).GetField("TrigMEMbuffer", Members).GetValue(form))[0].Length - 1;

            // A ramp of 0.01 dB a sample that passes the level at sample edge; the capture comes 250
            // samples later (pre-trigger 5), 100 samples after the ring's write index wrapped.
            int capture = ring + 100, edge = capture - 250;
            StringBuilder words = new StringBuilder();
            for (int n = 0; n <= capture; n++)
                words.Append("PW").Append((-3000 + n - edge + 1).ToString("+0000;-0000")).Append(';');
            Stream(form, words.ToString());

            double[] trace = ((EVRIVEX_PwrPlotterControl)typeof(PMForm).GetField("plotterPM", Members).GetValue(form)).Ydata;
            for (int i = 0; i < trace.Length; i++)
                Assert.Equal((-3000 + (capture - trace.Length + i) - edge + 1) / 100.0, trace[i], 6);
            // Marker 1 sits on the last point, the highest of the rising ramp.
            Assert.Equal(trace.Length - 1, form.markers[0].FreqVectorIdx.UiVal);
            Assert.Equal(1, (int)typeof(PMForm).GetField("indexMEMtrigbuff", Members).GetValue(form));
        }

        /// <summary>
        /// In mW the capture's maximum is shown in mW; the sensor's RP reply is read with its
        /// decimal point whatever the culture of the thread that reads it.
        /// </summary>
        [Fact]
        public void CaptureInMilliwattAndPowerRepliesReadTheirValue()
        {
            PMForm form = Unshown(1);
            // Reads the reading label of the unshown form, on the test thread.
            Func<string> power = () => ((Label)typeof(PMForm).GetField("lblPower", Members).GetValue(form)).Text;
            typeof(PMForm).GetField("TracePwrUnitsVector", Members).SetValue(form, TracePwrUnits.mWatt);
            ((DoubleParameter)typeof(PMForm).GetField("TrigLevel", Members).GetValue(form)).UiVal = 10;
            typeof(PMForm).GetMethod("StartTrig", Members).Invoke(form, null);
            // 300 words at 0 dBm, then 300 at +20 dBm; with the trigger at 10 dBm, the capture's
            // maximum of 20 dBm is 100 mW, shown with three decimals.
            Stream(form, string.Concat(Enumerable.Repeat("PW+0000;", 300)) + string.Concat(Enumerable.Repeat("PW+2000;", 300)));
            Assert.Equal("100.000", power());

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // it-IT uses a comma as its decimal separator, so a parse that followed the thread
            // culture would misread "20.00".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
            try
            {
                Func<string, double> reply = rp =>
                {
                    typeof(PMForm).GetMethod("DecodeUSB_PM_Cmd", Members).Invoke(form, new object[] { rp });
                    // Each RP reply is decoded, and its effect is read as the last point plotted.
                    return ((EVRIVEX_PwrPlotterControl)typeof(PMForm).GetField("plotterPM", Members).GetValue(form)).Ydata.Last();
                };
                // In mW the plotted point is 100, and in dBm below it is -12.34, the reply's own
                // numbers.
                Assert.Equal(100, reply("RP+20.00,1.00E+002;"), 6);
                typeof(PMForm).GetField("TracePwrUnitsVector", Members).SetValue(form, TracePwrUnits.dBm);
                Assert.Equal(-12.34, reply("RP-12.34,5.90E-002;"), 6);
            }
            finally
            {
                // Restored in finally, so later tests on this thread keep their culture even if an
                // assert fails.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void StreamWordsBecomeReadingsInEachUnit()
        {
            PMForm form = Unshown(0);
            Func<string> power = () => ((Label)typeof(PMForm).GetField("lblPower", Members).GetValue(form)).Text;
            FieldInfo units = typeof(PMForm).GetField("TracePwrUnitsVector", Members);

            units.SetValue(form, TracePwrUnits.mWatt);
            // +1000 is 10.00 dBm, which is 10 mW, shown with three decimals.
            Stream(form, "PW+1000;");
            Assert.Equal("10.000", power());
            Stream(form, "PW-5000;");
            // -5000 is -50 dBm, or 1e-5 mW, under the 0.1 mW limit for the label.
            Assert.Equal("LOW", power());
            units.SetValue(form, TracePwrUnits.Watt);
            Stream(form, "PW+1000;");
            // 10 dBm in W is 0.0100, shown with four decimals.
            Assert.Equal("0.0100", power());
            // A reading below 0.1 mW shows LOW and is plotted in W too: -20 dBm is 1e-5 W.
            Stream(form, "PW-2000;");
            Assert.Equal("LOW", power());
            double[] plotted = ((EVRIVEX_PwrPlotterControl)typeof(PMForm).GetField("plotterPM", Members).GetValue(form)).Ydata;
            Assert.Equal(1e-5, plotted[plotted.Length - 1], 9);

            // dBm with an offset, then relative to a reference; a word split over two reads.
            units.SetValue(form, TracePwrUnits.dBm);
            ((DoubleParameter)typeof(PMForm).GetField("OffsetPWR", Members).GetValue(form)).UiVal = 3.5;
            Stream(form, "PW+1000;");
            // 10 dBm plus the 3.5 dB offset is +13.50, shown with its sign.
            Assert.Equal("+13.50", power());
            ((DoubleParameter)typeof(PMForm).GetField("Relative", Members).GetValue(form)).UiVal = 3.5;
            typeof(PMForm).GetField("RelativeEnabled", Members).SetValue(form, true);
            // The word arrives in two reads, and the decoder joins them: -20 + 3.5 offset - 3.5
            // reference = -20.00.
            Stream(form, "PW-2");
            Stream(form, "000;SM0;");
            Assert.Equal("-20.00", power());
            // SM0, in the same read as the rest of the word, ends the stream.
            Assert.False((bool)typeof(PMForm).GetField("StreamDatiActive", Members).GetValue(form));
        }

        [Fact]
        public void TimeAxisPresetsSetTheSamplingAndANonPresetAnswersNothing()
        {
            PMForm form = Unshown(0);
            // A preset value is accepted and returned, and Period_Continue follows it as 5.0.
            Assert.Equal(250, form.RemoteCmdSetTimeAxesPM(0, "00250"));
            Assert.Equal(5.0, (double)typeof(PMForm).GetField("Period_Continue", Members).GetValue(form));
            // The sampling field is set beforehand to a value that no preset gives; the non-preset
            // 123 is answered with 0.
            typeof(PMForm).GetField("Freq_Sampling_Continue", Members).SetValue(form, 12345);
            Assert.Equal(0, form.RemoteCmdSetTimeAxesPM(0, "00123"));
        }
    }
}
