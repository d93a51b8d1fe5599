using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PNA4500DllInterface;
using VECTOR;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start of 002_VECTOR: Program's mode loop and the remote-command host in front of the
    /// form it shows, against the instrument stand-in.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Program.RunModes on a UI thread of its own, its host on a free port of this machine.
        /// </summary>
        private sealed class StartedProgram : IDisposable
        {
            public readonly RemoteCmdHost Host = new RemoteCmdHost(0);
            public readonly Thread Loop;
            public readonly string Folder;

            public StartedProgram(string emptyFile = null)
            {
                // The settings folder of the instrument, as the installation leaves it.
                byte[] identity = new byte[0];
                int length = 0;
                PNA4500DllInterfaceClass.DecodeCmdVNALib(0x10, ref identity, ref length);
                DeviceInfoHwClass device = new DeviceInfoHwClass();
                device.InitializeDeviceInfoHw(identity, length);
                Folder = device.FolderPath;
                Directory.CreateDirectory(Folder);
                if (emptyFile != null)
                {
                    File.WriteAllText(Path.Combine(Folder, emptyFile), "");
                }

                Loop = new Thread(() => Program.RunModes(Host)) { IsBackground = true };
                Loop.SetApartmentState(ApartmentState.STA);
                Loop.Start();
            }

            /// <summary>Waits for a VNA window other than previous that answers remote commands.</summary>
            public VnaForm WaitForVna(VnaForm previous)
            {
                for (int i = 0; i < 300; i++)
                {
                    VnaForm form = null;
                    try
                    {
                        form = Application.OpenForms.OfType<VnaForm>().FirstOrDefault(f => f != previous);
                    }
                    catch (InvalidOperationException)
                    {
                    }
                    if (form != null && Host.Execute("MW0;") == "MW01;")
                    {
                        return form;
                    }
                    Thread.Sleep(100);
                }
                throw new TimeoutException("no VNA window");
            }

            /// <summary>F12 on the form, as the user ends the program.</summary>
            public void PressF12(VnaForm form)
            {
                form.Invoke(new Action(() => form.ManageKeyShortcut(Keys.F12)));
                Assert.True(Loop.Join(30000));
            }

            public void Dispose()
            {
                Host.Dispose();
            }
        }

        private static string Ask(NetworkStream stream, string command)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(command);
            stream.Write(bytes, 0, bytes.Length);
            byte[] reply = new byte[256];
            return Encoding.ASCII.GetString(reply, 0, stream.Read(reply, 0, reply.Length));
        }

        [Fact]
        public void ModeChangeOpensTheNextFormAndF12EndsTheLoop()
        {
            using (StartedProgram run = new StartedProgram())
            {
                VnaForm first = run.WaitForVna(null);
                // PM (mode 3) opens, then TETRA from its mode keys (the probe answers); the first
                // mode key brings the VNA window back.
                Assert.Equal("MW03;", run.Host.Execute("MW03;"));
                Assert.True(SpinWait.SpinUntil(() => run.Host.Execute("MW0;") == "MW03;", 30000));
                Assert.Equal("MW07;", run.Host.Execute("MW07;"));
                Assert.True(SpinWait.SpinUntil(() => run.Host.Execute("MW0;") == "MW07;", 30000));
                Assert.Equal("MW01;", run.Host.Execute("MW01;"));
                VnaForm second = run.WaitForVna(first);
                Assert.Equal(3, first.NewInstrumentModeId);
                Assert.False(first.FlagCloseSoftware);

                run.PressF12(second);
                Assert.True(second.FlagCloseSoftware);
            }
        }

        [Fact]
        public void F12InPmWithTheSerialSensorEndsItsThreadBeforeTheLoop()
        {
            using (StartedProgram run = new StartedProgram())
            {
                run.WaitForVna(null);
                run.Host.Execute("MW03;");
                Assert.True(SpinWait.SpinUntil(() => run.Host.Execute("MW0;") == "MW03;", 30000));
                PMForm pm = Application.OpenForms.OfType<PMForm>().First();
                Func<string, object> field = name => typeof(PMForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pm);
                Func<bool> reading = () => field("PMThreadCurrentStatus").ToString() == "ReadPower";
                Assert.True(SpinWait.SpinUntil(reading, 30000));
                run.Host.Execute("PT500000;");
                Assert.True(SpinWait.SpinUntil(() => field("myFtdiDevice") != null && reading(), 30000));

                // F12 comes while the window is busy for a second: the sensor thread closes the
                // sensor while the window closes, and the program can end. The settings go, so
                // that the next test does not start on the serial sensor.
                Thread sensor = (Thread)field("PMThread");
                pm.BeginInvoke(new Action(() => { Thread.Sleep(1000); pm.ManageKeyShortcut(Keys.F12); }));
                Assert.True(run.Loop.Join(30000));
                Assert.False(sensor.IsAlive);
                File.Delete(Path.Combine(pm.DeviceInfoHw.FolderPath, "Settings.xml"));
            }
        }

        [Fact]
        public void EmptyKnobFileAtStartShowsOneErrorAndTheWindowOpens()
        {
            // A power cut left Kn00.xml empty: it can be neither read nor rewritten. The user
            // answers the one error box and the VNA window opens (knob on, as by default).
            using (StartedProgram run = new StartedProgram("Kn00.xml"))
            {
                try
                {
                    Func<Form> box = () =>
                    {
                        try { return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !(f is VnaForm)); }
                        catch (InvalidOperationException) { return null; }
                    };
                    Assert.True(SpinWait.SpinUntil(() => box() != null, 30000));
                    Form shown = box();
                    shown.Invoke(new Action(() => shown.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick()));
                    VnaForm form = run.WaitForVna(null);
                    FieldInfo loaded = typeof(VnaForm).GetField("FormLoaded", BindingFlags.Instance | BindingFlags.NonPublic);
                    Assert.True(SpinWait.SpinUntil(() => (bool)loaded.GetValue(form), 30000));
                    Assert.Null(box());
                    run.PressF12(form);
                }
                finally
                {
                    File.Delete(Path.Combine(run.Folder, "Kn00.xml"));
                }
            }
        }

        [Fact]
        public void StartThatFailsShowsTheErrorAndEnds()
        {
            // A file stands where the Saves folder goes, so the start cannot make its folders.
            string saves = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "StandIn", "VECTOR", "Saves");
            if (Directory.Exists(saves)) Directory.Delete(saves, true);
            using (StartedProgram run = new StartedProgram("Saves"))
            {
                try
                {
                    Form box = null;
                    Assert.True(SpinWait.SpinUntil(() =>
                    {
                        try { box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !(f is VnaForm)); }
                        catch (InvalidOperationException) { }
                        return box != null;
                    }, 30000));
                    Assert.Equal("Error", box.Invoke(new Func<string>(() => box.Text)));
                    box.Invoke(new Action(() => box.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick()));
                    Assert.True(run.Loop.Join(30000));
                }
                finally
                {
                    File.Delete(Path.Combine(run.Folder, "Saves"));
                }
            }
        }

        [Fact]
        public void RemoteCommandOverTcpReachesTheShownForm()
        {
            using (StartedProgram run = new StartedProgram())
            {
                VnaForm form = run.WaitForVna(null);
                using (TcpClient client = new TcpClient("127.0.0.1", run.Host.Port))
                {
                    NetworkStream stream = client.GetStream();
                    Assert.Equal("SN000000000002.0.50;", Ask(stream, "SN0;"));
                    Assert.Equal("SN4" + form.DeviceInfoHw.Company.PadLeft(16, '0') + ";", Ask(stream, "SN4;"));
                    Assert.Equal("???", Ask(stream, "XX0;"));
                }
                run.PressF12(form);
            }
        }
    }
}
