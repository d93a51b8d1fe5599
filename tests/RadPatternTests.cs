/*
 * Runs the ARP radiation-pattern window end to end, driving it as a user would. ArpProgram starts
 * the program's mode loop on its own STA thread and records how the VNA window answers the ARP
 * mode key before any option is bought. It then ends that loop, buys the options and starts the
 * loop again with the ARP window open. xUnit shares that one ArpProgram across every fact of
 * RadPatternTests, and each test's constructor calls Open again. Tests reach the window's private
 * members by reflection, running each access on the UI thread through Form.Invoke. Remote commands
 * go through RemoteCmdHost.Execute or a TCP socket on its port, and the antenna angle goes through
 * the file named by VECTOR_SIM_ANTENNA_FILE.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PNA4500DllInterface;
using PNA4500EncoderInterface;
using VECTOR;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 002_VECTOR's mode loop on a UI thread of its own, with the instrument stand-in in the
    /// radiation pattern set-up (VECTOR_SIM_ANTENNA_FILE). It first runs with no option bought,
    /// where the VNA window refuses the ARP key; then the options are bought through the stand-in's
    /// test call and the loop starts again, so that ARP opens from the VNA window.
    /// </summary>
    public sealed class ArpProgram : IDisposable
    {
        /// <summary>
        /// Lets Get and Call find private as well as public instance members of RadPattern.
        /// </summary>
        private const BindingFlags Member = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// One host serves both loop runs and the TCP test reads its Port; Dispose releases it
        /// last, after the loop has ended.
        /// </summary>
        public readonly RemoteCmdHost Host = new RemoteCmdHost(0);
        /// <summary>
        /// GetTempFileName creates an empty file with a unique name; TurnAntenna overwrites it with
        /// an angle in degrees.
        /// </summary>
        public readonly string AntennaFile = Path.GetTempFileName();
        /// <summary>
        /// Both replies of the first, option-less run, joined into one string for
        /// ArpStaysClosedUntilItsOptionIsBought.
        /// </summary>
        public readonly string ReplyWithoutOption;
        /// <summary>
        /// Open sets this to the newest RadPattern not yet disposed; Ui, Get, Call and Key all
        /// invoke on it, so it must be set before they are used.
        /// </summary>
        public RadPattern Form;
        /// <summary>
        /// Replaced by each StartLoop and joined by EndLoop.
        /// </summary>
        private Thread loop;

        public ArpProgram()
        {
            // Set before StartLoop, so the variable is already there when the loop sets up its
            // instrument.
            Environment.SetEnvironmentVariable("VECTOR_SIM_ANTENNA_FILE", AntennaFile);
            // The file holds an angle before any sweep runs.
            TurnAntenna(0);
            // The settings folder of the stand-in's instrument (StandIn, VECTOR), as the installation leaves it
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "StandIn", "VECTOR"));

            StartLoop();
            // MW01; is the reply Open also treats as the VNA window being shown.
            WaitFor(() => Host.Execute("MW0;") == "MW01;");
            // Sends the ARP mode key, then asks the mode again half a second later; both replies
            // are kept together so the test checks the whole sequence.
            ReplyWithoutOption = Host.Execute("MW06;");
            Thread.Sleep(500);
            ReplyWithoutOption += Host.Execute("MW0;");
            // The first run ends with F12 before the options change, so the next StartLoop begins
            // a fresh loop.
            EndLoop();
            // ARP (option1 bit 2) and its angle keys (option2 bit 0)
            PNA4500DllInterfaceClass.SetPurchasedOptions(4, 1);
            StartLoop();
            // Waits for the ARP window and presses F2, leaving Form set for the members below.
            Open();
            // A wide filter makes a sweep last 10 ms
            Host.Execute("BW0150000;");
        }

        private void StartLoop()
        {
            // A background thread does not keep the test process alive if the loop never ends.
            loop = new Thread(() => Program.RunModes(Host)) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment, and the state must be set before
            // Start.
            loop.SetApartmentState(ApartmentState.STA);
            loop.Start();
        }

        /// <summary>F12 on the window shown, as the user ends the program.</summary>
        private void EndLoop()
        {
            Form shown = null;
            // Looks the method up by name, because the last window shown may be the VNA or the ARP
            // window.
            WaitFor(() => (shown = OpenForms().LastOrDefault(f => f.GetType().GetMethod("ManageKeyShortcut") != null)) != null);
            // The key runs on that form's own thread through Invoke.
            shown.Invoke(new Action(() => shown.GetType().GetMethod("ManageKeyShortcut").Invoke(shown, new object[] { Keys.F12 })));
            // The test fails if the loop thread has not ended within 30 s of F12.
            Assert.True(loop.Join(30000));
        }

        private static Form[] OpenForms()
        {
            // The UI thread may add or remove forms while this thread enumerates them, which
            // throws InvalidOperationException; an empty array lets WaitFor simply try again.
            try
            {
                return Application.OpenForms.Cast<Form>().ToArray();
            }
            catch (InvalidOperationException)
            {
                return new Form[0];
            }
        }

        /// <summary>The ARP window, opened by the remote mode key from the VNA window when that is shown.</summary>
        public RadPattern Open()
        {
            // On each try, it sends the ARP key if the VNA window is shown, then looks for a live
            // RadPattern. It succeeds only once the mode reads MW06;, a form is found, and that
            // form's FormLoaded field is true.
            WaitFor(() =>
            {
                string mode = Host.Execute("MW0;");
                if (mode == "MW01;")
                    Host.Execute("MW06;");
                Form = OpenForms().OfType<RadPattern>().LastOrDefault(f => !f.IsDisposed);
                // The && order matters: Get invokes on Form, so Form must not be null when it
                // runs.
                return mode == "MW06;" && Form != null && Get<bool>("FormLoaded");
            });
            // F2 is pressed after loading, so every test starts from the same key.
            Key(Keys.F2);
            return Form;
        }

        public static void WaitFor(Func<bool> condition)
        {
            bool done = false;
            // Up to 300 tries with 100 ms pauses, about 30 s in all; the assignment keeps the last
            // result and ends the loop as soon as it is true.
            for (int i = 0; i < 300 && !(done = condition()); i++)
                Thread.Sleep(100);
            // A condition still false after the last try fails the test here.
            Assert.True(done);
        }

        /// <summary>The antenna under test turned by hand; a sweep then measures it.</summary>
        public void TurnAntenna(int degrees)
        {
            // The instrument stand-in may be reading the file at that moment
            WaitFor(() =>
            {
                // WriteAllText throws IOException while the file is held open elsewhere; returning
                // false makes WaitFor retry after 100 ms.
                try
                {
                    File.WriteAllText(AntennaFile, degrees.ToString());
                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
            });
            // The 300 ms after the write leaves time for the new angle to take effect before the
            // caller measures.
            Thread.Sleep(300);
        }

        public object Ui(Func<object> action)
        {
            // Control.Invoke runs the delegate on the form's UI thread and returns its result.
            // Called from that same thread, it runs the delegate directly, so Get calls nested
            // inside Ui lambdas do not block.
            return Form.Invoke(action);
        }

        public T Get<T>(string field)
        {
            // The cast fails with InvalidCastException if the field holds another type.
            return (T)Ui(() => typeof(RadPattern).GetField(field, Member).GetValue(Form));
        }

        public object Call(string method, params object[] args)
        {
            // Exceptions thrown by the method arrive wrapped in TargetInvocationException.
            return Ui(() => typeof(RadPattern).GetMethod(method, Member).Invoke(Form, args));
        }

        public void Key(Keys key)
        {
            // The key goes straight to ManageKeyShortcut, without any Windows key events.
            Ui(() => Form.ManageKeyShortcut(key));
        }

        public void Click(string button)
        {
            Ui(() => { Get<Button>(button).PerformClick(); return null; });
        }

        public void SoftKey(int number)
        {
            // Soft key n is the button field named btn plus n; the tests use 1 to 6.
            Click("btn" + number);
        }

        /// <summary>Types a value into the entry box and presses Enter.</summary>
        public void Enter(string text)
        {
            Ui(() =>
            {
                Get<TextBox>("txtParamEdit").Text = text;
                // The form itself is passed as sender, as if Enter had been typed into the box.
                return Call("Form1_KeyDown", Form, new KeyEventArgs(Keys.Enter));
            });
        }

        public string Menu()
        {
            // Joins the title label and btn6's second line with a space, so a menu whose btn6 line
            // is empty reads with a trailing space, as in "OPTION ".
            return (string)Ui(() => Get<Label>("labelMM").Text + " " + Get<DualFontButton>("btn6").Text2);
        }

        public string Cell(int row, string column)
        {
            // A cell holding null gives null.
            return (string)Ui(() => Get<DataGridView>("gridCP").Rows[row].Cells[column].Value);
        }

        public void Dispose()
        {
            // The loop ends first, while the host it was given still exists.
            EndLoop();
            // Clearing the options means later loops in the same process start without them.
            PNA4500DllInterfaceClass.SetPurchasedOptions(0, 0);
            Environment.SetEnvironmentVariable("VECTOR_SIM_ANTENNA_FILE", null);
            File.Delete(AntennaFile);
            Host.Dispose();
        }
    }

    /// <summary>
    /// The ARP window's jobs as a user runs them: keys, soft keys, knob, the pattern buttons and
    /// the remote commands, against the instrument stand-in.
    /// </summary>
    public class RadPatternTests : IClassFixture<ArpProgram>
    {
        private readonly ArpProgram arp;

        /// <summary>
        /// xUnit builds one ArpProgram for the class but calls this constructor before each fact,
        /// so Open brings the ARP window back even after ModeMenuOpensTheVnaWindow has left it.
        /// </summary>
        public RadPatternTests(ArpProgram program)
        {
            arp = program;
            arp.Open();
        }

        private static double Level(string cell)
        {
            // The invariant culture reads "-10.0" with a dot whatever the machine's locale.
            return double.Parse(cell, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void ArpStaysClosedUntilItsOptionIsBought()
        {
            Assert.Equal("MW16;MW01;", arp.ReplyWithoutOption);
        }

        /// <summary>The battery display shows the stand-in's charge (80 %).</summary>
        [Fact]
        public void BatteryLevelIsShown()
        {
            // Waits because the label may not show the charge yet when the test starts.
            ArpProgram.WaitFor(() => (string)arp.Ui(() => arp.Get<Label>("labelLevelBatt").Text) == "80%");
            Assert.True((bool)arp.Ui(() => arp.Get<Label>("labelLevelBatt").Visible));
        }

        [Fact]
        public void FrequencyMenuSetsTheSweep()
        {
            arp.Key(Keys.F2);
            arp.SoftKey(1);
            arp.Enter("5");
            arp.SoftKey(2);
            arp.Enter("25");
            // The entry 5 reads back as 5000000 in the SF reply, the same value FreqTable[0] must
            // reach.
            Assert.Equal("SF000005000000;", arp.Host.Execute("SF0;"));
            // (5 + 25) / 2 = 15 in the units entered.
            Assert.Equal(15.0, arp.Get<DoubleParameter>("CenterFrequency").UiVal, 6);
            // The frequency table is filled later than the parameters, hence the wait.
            ArpProgram.WaitFor(() => arp.Get<uint[]>("FreqTable")[0] == 5000000);
        }

        /// <summary>
        /// One marker, the PLOT table view, then SAVE at 0° and NEXT DEG + SAVE at 90° and 180°:
        /// the table holds the marker's levels per angle and its maximum's angle, the polar curve
        /// their distance below the table maximum, and the ARP table file the same columns.
        /// </summary>
        [Fact]
        public void PatternIsMeasuredAngleByAngleIntoTableFileAndPolarPlot()
        {
            arp.Key(Keys.F4);
            arp.SoftKey(1);
            arp.Enter("90");
            arp.SoftKey(3);
            // The same six Down presses on soft key 3 that KnobAndArrowsSetSaveModeAndTime uses;
            // there, two Up presses after them read 2sec.
            for (int i = 0; i < 6; i++)
                arp.Key(Keys.Down);
            arp.Key(Keys.F8);
            arp.SoftKey(6);
            arp.SoftKey(6);
            arp.SoftKey(2);
            arp.SoftKey(6);
            arp.SoftKey(1);
            arp.Enter("10");
            // Checks EnableTableCP before each click and clicks BtnH1 at most four times, stopping
            // once it reads MaxTab.
            for (int i = 0; i < 4 && arp.Get<object>("EnableTableCP").ToString() != "MaxTab"; i++)
                arp.Click("BtnH1");
            Assert.Equal("LEV TAB PLOT", arp.Ui(() => arp.Get<Button>("BtnH1").Text));

            arp.TurnAntenna(0);
            arp.Click("BtnH3");
            // BtnH3 being enabled again is what the test takes as the end of a save.
            ArpProgram.WaitFor(() => arp.Get<Button>("BtnH3").Enabled);
            foreach (int angle in new[] { 90, 180 })
            {
                arp.TurnAntenna(angle);
                arp.Click("BtnH4");
                ArpProgram.WaitFor(() => arp.Get<Button>("BtnH3").Enabled);
            }

            // Marker 1's levels from row 0 at 0°, 90° and 180°.
            double at0 = Level(arp.Cell(0, "DG0")), at90 = Level(arp.Cell(0, "DG90")), at180 = Level(arp.Cell(0, "DG180"));
            // Precision 0 rounds both sides, so a difference of 5.6 passes as 6.
            Assert.Equal(6.0, at0 - at90, 0);
            Assert.Equal(30.0, at0 - at180, 0);
            // "0" in MAX means the marker peaked at 0°.
            Assert.Equal("0", arp.Cell(0, "MAX"));
            EvrivexPolarPlot polar = arp.Get<EvrivexPolarPlot>("plotRad");
            Assert.True(polar.Visible);
            Assert.Equal(180, polar.CurrentDeg);
            // The curve value is one more than the drop from the table maximum, matching the 1 dB
            // widening in MaxSearchWidensTheTableBoundsByOneDecibelOnce: a 30 dB drop gives 31.
            Assert.Equal(at0 + 1 - at180, polar.VectorDBmulti[0, 180], 1);
            // 45° was never measured and holds -200.
            Assert.Equal(-200, polar.VectorDBmulti[0, 45]);

            string csv = Path.Combine(Path.GetTempPath(), "radpattern-table.csv");
            arp.Call("SaveTblCP", csv);
            string[] lines = File.ReadAllLines(csv);
            // Finds the rows by their first field, so lines before the header do not matter.
            string[] header = lines.First(l => l.StartsWith("DIR,")).Split(',');
            string[] mk1 = lines.First(l => l.StartsWith("Mk1,")).Split(',');
            // Deleted before the asserts, so a failing assert does not leave the file behind.
            File.Delete(csv);
            Assert.Equal(header.Length, mk1.Length);
            Assert.Equal(arp.Cell(0, "DG90"), mk1[Array.IndexOf(header, "DG90")]);
            Assert.Equal("0", mk1[Array.IndexOf(header, "MAX")]);
        }

        [Fact]
        public void NextAngleStepsOnTheGridAndWrapsAfterAFullTurn()
        {
            arp.Key(Keys.F4);
            arp.SoftKey(1);
            // Sets the angle step to 45°.
            arp.Enter("45");
            IntParameter angle = arp.Get<IntParameter>("CP_Deg");
            arp.Ui(() => angle.UiVal = 10);
            arp.Click("BtnH2");
            // From 10°, NEXT DEG moves to the next multiple of 45, which is 45.
            Assert.Equal(45, angle.UiVal);
            arp.Ui(() => angle.UiVal = 315);
            arp.Click("BtnH2");
            // From 315°, the next step would reach 360, a full turn, so the angle wraps to 0.
            Assert.Equal(0, angle.UiVal);
            Assert.Equal("NEXT DEG (0°)", arp.Ui(() => arp.Get<Button>("BtnH2").Text));
        }

        [Fact]
        public void MaxSearchWidensTheTableBoundsByOneDecibelOnce()
        {
            arp.Call("AddGridMK");
            // Rows 0 to 2 belong to the markers AddGridMK added; one level goes into each.
            arp.Ui(() =>
            {
                DataGridView grid = arp.Get<DataGridView>("gridCP");
                grid.Rows[0].Cells["DG30"].Value = "-10.0";
                grid.Rows[1].Cells["DG60"].Value = "-25.0";
                grid.Rows[2].Cells["DG90"].Value = "-18.0";
                return null;
            });
            arp.Call("RicercaMaxDeg");
            // The maximum -10 is widened by 1 dB to -9.
            Assert.Equal(-9.0, arp.Get<double>("AbsoluteMax"));
            // The minimum -25 is widened by 1 dB to -26.
            Assert.Equal(-26.0, arp.Get<double>("AbsoluteMin"));
            // -9 - (-26) = 17.
            Assert.Equal(17, arp.Get<int>("GlobalDeltaSpan"));
            arp.Call("AddGridMK");
        }

        /// <summary>The save mode follows the knob; the save time the arrow keys, in seconds.</summary>
        [Fact]
        public void KnobAndArrowsSetSaveModeAndTime()
        {
            arp.Key(Keys.F4);
            arp.SoftKey(2);
            Func<object> mode = () => arp.Get<DualFontButton>("btn2").Text2;
            object before = arp.Ui(mode);
            // One step of the knob through the encoder interface; the label changes later on the
            // UI thread, hence the wait.
            PNA4500EncoderInterfaceClass.Turn(1);
            ArpProgram.WaitFor(() => !before.Equals(arp.Ui(mode)));
            Assert.Equal(arp.Get<object>("Lev_ModeType").ToString(), arp.Ui(mode));
            arp.SoftKey(3);
            for (int i = 0; i < 6; i++)
                arp.Key(Keys.Down);
            arp.Key(Keys.Up);
            arp.Key(Keys.Up);
            // Six Down presses reach a low end, and two Up presses from there read 2sec.
            Assert.Equal("2sec", arp.Ui(() => arp.Get<DualFontButton>("btn3").Text2));
            Assert.Equal("OPTION ", arp.Menu());
        }

        [Fact]
        public void PresetIsSavedAndLoadedBack()
        {
            arp.Key(Keys.F2);
            arp.SoftKey(1);
            arp.Enter("7");
            // Left-padded with '0' to the 64 characters the LP commands carry after their digit.
            string name = "ArpTest".PadLeft(64, '0');
            // Saves the preset with start frequency 7.
            Assert.Equal("LP10;", arp.Host.Execute("LP1" + name + ";"));
            arp.Enter("9");
            // Loading it must bring back 7 after 9 was entered.
            Assert.Equal("LP00;", arp.Host.Execute("LP0" + name + ";"));
            Assert.Equal(7.0, arp.Get<DoubleParameter>("StartFrequency").UiVal, 6);
            // Saved under the name offered, the next save offers another one.
            string[] offered = new string[2];
            for (int i = 0; i < 2; i++)
            {
                // SavePreset shows a modal dialog, and Invoke would block until it closed;
                // BeginInvoke returns, so the test can reach the dialog.
                arp.Form.BeginInvoke(new Action(() => arp.Call("SavePreset")));
                PresetNameForm save = null;
                ArpProgram.WaitFor(() => (save = (PresetNameForm)arp.Ui(() => Application.OpenForms.OfType<PresetNameForm>().FirstOrDefault(d => d.Visible))) != null);
                // Setting DialogResult closes the modal dialog once the offered name has been
                // read. Ui runs synchronously, so i is still the current index.
                arp.Ui(() => { offered[i] = save.Controls.OfType<TextBox>().First().Text; save.DialogResult = DialogResult.OK; return null; });
                ArpProgram.WaitFor(() => !(bool)arp.Ui(() => save.Visible));
            }
            Assert.NotEqual(offered[0], offered[1]);
        }

        /// <summary>The report takes the names typed in its dialog, the plot image and the save time in seconds.</summary>
        [Fact]
        public void ReportAndScreenshotCarryThePlot()
        {
            string shot = arp.Host.Execute("SS0;");
            // Only the start of the screenshot reply is checked.
            Assert.StartsWith("SS089504E47", shot);
            // Into a folder that is not there: the error is shown and the plot keeps its size.
            Size size = (Size)arp.Ui(() => arp.Get<Control>("plotRad").Size);
            // The temp file is a file, not a folder, so this path's folder does not exist.
            string missing = Path.Combine(arp.AntennaFile, "x.png");
            // BeginInvoke, because the error is shown in a modal box that would block Invoke.
            arp.Form.BeginInvoke(new Action(() => arp.Call("GenerateGraphics", missing)));
            Form box = null;
            // The error box is the visible modal form other than the ARP window.
            ArpProgram.WaitFor(() => (box = (Form)arp.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(d => d.Modal && d.Visible && d != arp.Form))) != null);
            arp.Ui(() => { box.Controls.OfType<Button>().First().PerformClick(); return null; });
            Assert.Equal(size, (Size)arp.Ui(() => arp.Get<Control>("plotRad").Size));

            arp.Key(Keys.F6);
            arp.SoftKey(2);
            // Soft key 3 opens the InfoReport dialog modally, so it is pressed through
            // BeginInvoke.
            arp.Form.BeginInvoke(new Action(() => arp.SoftKey(3)));
            InfoReport info = null;
            ArpProgram.WaitFor(() => (info = Application.OpenForms.OfType<InfoReport>().FirstOrDefault()) != null);
            info.Invoke(new Action(() =>
            {
                ((TextBox)typeof(InfoReport).GetField("txtOperator", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(info)).Text = "Rossi";
                info.DialogResult = DialogResult.OK;
            }));
            ReportViewerForm8 viewer = null;
            ArpProgram.WaitFor(() => (viewer = Application.OpenForms.OfType<ReportViewerForm8>().FirstOrDefault()) != null);
            // The report parameters are taken from the viewer before it is closed.
            ReportParamPan report = (ReportParamPan)typeof(ReportViewerForm7).GetField("ReportParam", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewer);
            viewer.Invoke(new Action(viewer.Close));
            Assert.Equal("Rossi", report.ReportOperator);
            Assert.EndsWith("sec", report.TimeCP);
            // PlotImage is a URI; LocalPath turns it into a file path, with backslashes made
            // forward slashes before the check.
            Assert.True(File.Exists(new Uri(report.PlotImage).LocalPath.Replace('\\', '/')));
        }

        [Fact]
        public void TraceScaleAndInfoMenusSetTheirValues()
        {
            arp.Key(Keys.F5);
            arp.SoftKey(3);
            // Soft key 3 of F5's menu takes the antenna gain.
            arp.Enter("2.5");
            Assert.Equal(2.5, arp.Get<DoubleParameter>("AntennaGain").UiVal, 6);
            arp.SoftKey(1);
            Assert.Equal("SCALE ", arp.Menu());
            // Inside the scale menu, the entry sets the reference level.
            arp.Enter("-30");
            Assert.Equal(-30.0, arp.Get<DoubleParameter>("RefLevel").UiVal, 6);
            arp.SoftKey(6);
            arp.SoftKey(4);
            arp.SoftKey(1);
            // Soft keys 6, 4, 1 lead to the antenna name entry, which takes free text.
            arp.Enter("Yagi 3");
            Assert.Equal("Yagi 3", arp.Get<string>("AntennaName"));
        }

        /// <summary>Setup pages, the S21 through calibration and About.</summary>
        [Fact]
        public void SetupCalibratesS21AndShowsAbout()
        {
            arp.Key(Keys.F7);
            Assert.Equal("SETUP 1/2", arp.Menu());
            arp.SoftKey(5);
            arp.SoftKey(2);
            arp.SoftKey(1);
            // Calibration runs in the background; it is finished once UICalibMode is false and the
            // calibration label is hidden.
            ArpProgram.WaitFor(() => !arp.Get<bool>("UICalibMode") && !arp.Get<Label>("lblCalibration").Visible);
            arp.SoftKey(5);
            Assert.Equal(CalibrationStatus.Cal, arp.Get<EVRIVEX_FastPlotterControl>("plotterARP").CalStatusS21);
            arp.SoftKey(6);
            arp.SoftKey(6);
            arp.SoftKey(6);
            Assert.Equal("SETUP 2/2", arp.Menu());
            // About opens modally, so the key is pressed through BeginInvoke.
            arp.Form.BeginInvoke(new Action(() => arp.SoftKey(5)));
            AboutForm about = null;
            ArpProgram.WaitFor(() => (about = Application.OpenForms.OfType<AboutForm>().FirstOrDefault()) != null);
            about.Invoke(new Action(about.Close));
        }

        [Fact]
        public void MarkersAndTheirLayouts()
        {
            arp.Key(Keys.F8);
            Assert.Equal("MARKER 1/3", arp.Menu());
            arp.SoftKey(6);
            // markers[4] is marker 5, whose state before the toggle is kept.
            bool marker5 = arp.Get<Marker[]>("markers")[4].Enabled;
            arp.SoftKey(1);
            Assert.NotEqual(marker5, arp.Get<Marker[]>("markers")[4].Enabled);
            // btn1 shows the state before the toggle: "-" if the marker was on, "ON" if it was
            // off.
            Assert.Equal(marker5 ? "-" : "ON", arp.Ui(() => arp.Get<DualFontButton>("btn1").Text2));
            arp.SoftKey(6);
            arp.SoftKey(1);
            arp.SoftKey(2);
            EVRIVEX_FastPlotterControl plot = arp.Get<EVRIVEX_FastPlotterControl>("plotterARP");
            Assert.Equal(EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopRight, plot.MarkerLayout);
            arp.SoftKey(5);
            arp.SoftKey(1);
            Assert.Equal(EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsTop, plot.MarkerLayout);
            arp.SoftKey(6);
            arp.SoftKey(2);
            // The last step leaves every marker off.
            Assert.DoesNotContain(arp.Get<Marker[]>("markers"), m => m.Enabled);
        }

        [Fact]
        public void RemoteCommandsOverTcpReachTheArpWindow()
        {
            // Connects to the command host's port on the loopback address.
            using (TcpClient client = new TcpClient("127.0.0.1", arp.Host.Port))
            {
                NetworkStream stream = client.GetStream();
                Func<string, string> ask = command =>
                {
                    byte[] bytes = Encoding.ASCII.GetBytes(command);
                    stream.Write(bytes, 0, bytes.Length);
                    byte[] reply = new byte[256];
                    // Each reply is taken from a single Read of at most 256 bytes.
                    return Encoding.ASCII.GetString(reply, 0, stream.Read(reply, 0, reply.Length));
                };
                Assert.Equal("MW06;", ask("MW0;"));
                Assert.Equal("SN000000000002.0.50;", ask("SN0;"));
                Assert.Equal("SN20401;", ask("SN2;"));
                Assert.Equal("GP00201;", ask("GP00201;"));
                // The GP query returns the value the GP set command before it wrote.
                Assert.Equal("GP00201;", ask("GP0;"));
                Assert.Equal("GP00401;", ask("GP00401;"));
            }
        }

        /// <summary>The mode menu: ARP's own key keeps the window, VNA's opens the VNA window.</summary>
        [Fact]
        public void ModeMenuOpensTheVnaWindow()
        {
            arp.Key(Keys.F1);
            arp.SoftKey(6);
            Assert.Equal("MODE 1/2", arp.Menu());
            arp.SoftKey(1);
            Assert.Equal("MW06;", arp.Host.Execute("MW0;"));
            // Kept because the next test's Open replaces arp.Form.
            RadPattern shown = arp.Form;
            arp.SoftKey(6);
            arp.SoftKey(1);
            ArpProgram.WaitFor(() => arp.Host.Execute("MW0;") == "MW01;");
            // The old window records the VNA mode as the next one for the loop to open.
            Assert.Equal((int)ID_MODE.MODE_VNA, shown.NewInstrumentModeId);
        }
    }
}
