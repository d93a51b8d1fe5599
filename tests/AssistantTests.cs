/*
 * Drives the assistant's pages end to end through AssistantApp and checks the commands the
 * loopback peer recorded. Each test builds a fresh AssistantApp in a using block, so the UI
 * thread, listener and settings file are released even when an assertion fails. The shared
 * collection keeps these tests from running in parallel against the one settings file. Most checks
 * look for exact command strings wherever they fall; order is checked only where Take or Skip
 * slices the recorded list. A few tests set Form1's private fields by reflection to reach states
 * that clicks alone do not easily produce.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 003_VectorAssistant's jobs, each through Form1 as Program starts it, against a loopback
    /// instrument answering with 002's RemoteCmdDecoder; then the protocol rules they rest on.
    /// </summary>
    [Collection("Assistant")]
    public class AssistantTests
    {
        private static void Sent(AssistantApp app, params string[] cmds)
        {
            // WaitFor's result is ignored; the assertion that follows reports a failure together
            // with the full recorded list. Assert.Contains needs an exact element, not a prefix,
            // so each expected command must include its ';'.
            foreach (string c in cmds)
            {
                app.Peer.WaitFor(c, 30000);
                Assert.Contains(c, app.Peer.Received);
            }
        }

        /// <summary>The four steps of the S11 calibration page, each shown once the last is answered.</summary>
        private static void CalibrateS11(AssistantApp app)
        {
            string[] steps = { "btn_calS11_1_Click", "btn_calS11_2_Click", "btn_calS11_3_Click", "btn_calS11_4_Click" };
            string[] next = { "btn_calS11_2", "btn_calS11_3", "btn_calS11_4" };
            // next[i] is the button that step i brings up; the last step has none, so only the
            // first three clicks wait, each for up to 60 s.
            for (int i = 0; i < steps.Length; i++)
            {
                app.Click(steps[i]);
                if (i < next.Length) Assert.True(AssistantApp.Until(() => app.Visible(next[i])));
            }
        }

        [Fact]
        public void IdentityIsReadAtStart()
        {
            using (var app = new AssistantApp())
            {
                // The first four commands in this exact order; SN2 is never asked.
                Assert.Equal(new[] { "SN0;", "SN1;", "SN3;", "SN4;" }, app.Peer.Received.Take(4));
                // The padded version reply has to be shown without its leading zeros.
                Assert.True(AssistantApp.Until(() => app.Text("labelINFO") == "Ver. 1.2.3"));
                Assert.Equal("SN4711", app.Get<string>("SN"));
                Assert.Contains("TESTCO", app.Get<string>("DefaultPresetDir"));
            }
        }

        [Fact]
        public void ModeIsQueriedUntilTheInstrumentIsInIt()
        {
            using (var app = new AssistantApp())
            {
                // Set after connecting, so the fake reports mode 3 when the assistant asks for
                // mode 1 (MW01;).
                app.Peer.Instrument.Mode = 3;
                app.Click("btnA1_Click");
                Assert.True(AssistantApp.Until(() => app.Visible("labelWaitS11")));
                Assert.True(app.Peer.WaitFor("MW01;"));
                // The instrument is asked again (MW0;) while it reports another mode.
                app.Form.Invoke(new Action(() => app.Form.GetType().GetField("ModeActivated",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(app.Form, 49)));
                // The field is set on the UI thread before the query method runs on that same
                // thread.
                app.Call("AskForModeActivated");
                Assert.True(app.Peer.WaitFor("MW0;"));
                // Switching back lets a later query find the right mode, after which the wait
                // label has to disappear.
                app.Peer.Instrument.Mode = 1;
                Assert.True(AssistantApp.Until(() => !app.Visible("labelWaitS11"), 30000));
            }
        }

        [Fact]
        public void FirstStartUsesDefaultsAndExitSavesSettings()
        {
            // No settings file is written, so nothing points at the peer and there is no identity
            // exchange to wait for.
            using (var app = new AssistantApp(withSettings: false, connect: false))
            {
                Assert.Equal("127.0.0.1", app.Get<string>("IPaddress"));
                Assert.Equal("1893", app.Get<string>("IPPort"));
                Assert.Equal("ENG", app.Get<string>("language"));
                app.Click("gERToolStripMenuItem_Click");
                app.Click("pictureClose_Click");
                Assert.True(app.Closed());
                // Read only after the UI thread has ended, so the file holds what closing the
                // assistant wrote.
                string xml = File.ReadAllText(AssistantApp.SettingsFile);
                Assert.Contains("<PORT>1893</PORT>", xml);
                Assert.Contains("<LANG>GER</LANG>", xml);
            }
        }

        [Fact]
        public void SixLanguages()
        {
            using (var app = new AssistantApp(connect: false))
            {
                // Each tuple holds the menu handler, the language code it must store and the
                // caption it must show. The list ends with English, leaving the form in its
                // starting language.
                var captions = new[] {
                    Tuple.Create("gERToolStripMenuItem_Click", "GER", "Schnellstart-Assistent"),
                    Tuple.Create("eSPToolStripMenuItem_Click", "ESP", "Asistente de inicio rápido"),
                    Tuple.Create("fRAToolStripMenuItem_Click", "FRA", "Assistant de démarrage rapide"),
                    Tuple.Create("iTAToolStripMenuItem_Click", "ITA", "Assistente di avvio rapido"),
                    Tuple.Create("cHIToolStripMenuItem_Click", "CHI", "快速入门助手"),
                    Tuple.Create("eNGToolStripMenuItem_Click", "ENG", "Quick Start Assistant") };
                foreach (var c in captions)
                {
                    app.Click(c.Item1);
                    Assert.Equal(c.Item2, app.Get<string>("language"));
                    Assert.Equal(c.Item3, app.Text("SWname"));
                }
            }
        }

        [Fact]
        public void Keys_()
        {
            using (var app = new AssistantApp())
            {
                app.Click("btnA1_Click");
                app.Key(Keys.Down);                   // S11_0: SKIP highlighted
                app.Key(Keys.Enter);
                Assert.Equal("tabS11_1", app.Page());
                app.Key(Keys.Back);
                Assert.Equal("tabS11_0", app.Page());
                app.Key(Keys.Right);                  // next page
                app.Focus("textBoxFreqStart");
                app.SetText("textBoxFreqStart", "123");
                app.Key(Keys.Left);                   // clears the wrong entry
                Assert.Equal("", app.Text("textBoxFreqStart"));
                app.Key(Keys.F2);
                Assert.Equal("tabInit", app.Page());
                // F12 must close the assistant, which is checked through the end of the UI thread.
                app.Key(Keys.F12);
                Assert.True(app.Closed());
            }
        }

        [Fact]
        public void StartPageTiles()
        {
            using (var app = new AssistantApp())
            {
                // Pairs of tile handler and expected page name; the home button is clicked between
                // pairs but not after the last one.
                var tiles = new[] { "btnI1_Click", "tabAntennas", "btnI2_Click", "tabFilter", "btnI3_Click", "tabCable",
                                    "btnI4_Click", "tabSpectrum", "btnI6_Click", "tabInhouse", "btnI5_Click", "lbl_pm0" };
                for (int i = 0; i < tiles.Length; i += 2)
                {
                    app.Click(tiles[i]);
                    Assert.Equal(tiles[i + 1], app.Page());
                    if (i < tiles.Length - 2) app.Click("pictureHome_Click");
                }
                // Opening the power meter tile must also switch the instrument mode.
                Assert.True(app.Peer.WaitFor("MW03;"));
            }
        }

        [Fact]
        public void ReflectionPagesAndS11Calibration()
        {
            using (var app = new AssistantApp())
            {
                app.Click("btnA1_Click");
                app.Click("btnS11_0_B_Click");
                app.SetText("textBoxFreqStart", "100");
                app.SetText("textBoxFreqStop", "200");
                app.Click("btnS11_1go_Click");
                Assert.Equal("tabS11_2", app.Page());
                app.SetText("textBoxMK1", "150");
                app.Click("picturel2_Click");
                app.Click("btnS11_2go_Click");
                Assert.Equal("tabS11_3", app.Page());
                app.Click("btnS11_3go_Click");
                Assert.Equal("tabS11_4", app.Page());
                // Each command is only required to be present; their relative order is not
                // checked.
                Sent(app, "MW01;", "SF000100000000;", "SF100200000000;", "MK1100150000000;", "ML02;",
                                 "MS300D;", "MS400D;", "MS1S11;", "MS100A;", "MF101;", "SC120010;", "MS2S11;", "MF207;", "SC220001;");
                app.Click("btnCalS11_Click");
                Assert.Equal("CALS11", app.Page());
                CalibrateS11(app);
                Sent(app, "CL10;", "CL11;", "CL12;", "CL13;", "CL14;");
            }
        }

        [Fact]
        public void FilterPagesAndS21Calibration()
        {
            using (var app = new AssistantApp())
            {
                app.Click("btnF1_Click");
                app.Click("btnS21_0_B_Click");
                app.SetText("textBoxFreqStart_s21", "380");
                app.SetText("textBoxFreqStop_s21", "400");
                app.Click("btnS21_1go_Click");
                app.Click("btnS21_2go_Click");
                Assert.Equal("tabS21_3", app.Page());
                app.Click("btnS21_3go_Click");
                Assert.Equal("tabS21_4", app.Page());
                Sent(app, "SF000380000000;", "SF100400000000;", "MS1S11;", "MS100A;", "MF101;", "MS2S21;", "MS200S;");
                app.Click("btnCalS21_Click");
                Assert.Equal("CALS21", app.Page());
                app.Click("btn_calS21_2_Click");
                Sent(app, "CL20;", "CL21;", "CL24;");
                // After S21 the wizard goes on with the S11 calibration.
                Assert.True(AssistantApp.Until(() => app.Page() == "CALS11"));
            }
        }

        [Fact]
        public void S11CalibrationAfterS21StartsWithoutDone()
        {
            using (var app = new AssistantApp())
            {
                // S11 is completed first, so its done label shows; after returning with F2, the
                // S21 step leads back to CALS11, where the label must be hidden again.
                app.Click("btnCalS11_Click");
                CalibrateS11(app);
                Assert.True(app.Visible("lbl_CalS11Done"));
                app.Key(Keys.F2);
                app.Click("btnF1_Click");
                app.Click("btnCalS21_Click");
                app.Click("btn_calS21_2_Click");
                Assert.True(AssistantApp.Until(() => app.Page() == "CALS11"));
                Assert.False(app.Visible("lbl_CalS11Done"));
            }
        }

        [Fact]
        public void CableListAndDistanceToFault()
        {
            using (var app = new AssistantApp())
            {
                app.Click("btnC2_Click");
                Assert.Equal("tabDTF", app.Page());
                // The fake's range "00012.50" must be shown as "12.50".
                Assert.True(AssistantApp.Until(() => app.Text("txtRange") == "12.50", 30000));
                // Every reply while the list is awaited asks for it again: let the late answers in.
                int count = -1;
                // Waits until two samples taken 3 s apart see the same command count. count starts
                // at -1, so the first sample is never quiet; counts 10, 14, 14 become quiet on the
                // third sample.
                Assert.True(AssistantApp.Until(() => { int n = app.Peer.Received.Length; bool quiet = n == count; count = n; Thread.Sleep(3000); return quiet; }, 60000));
                // The fake's velocity "0.660" is expected to be shown as "0.66".
                Assert.Equal("0.66", app.Text("txtDielectric"));
                ComboBox combo = app.Get<ComboBox>("comboVFlist");
                // The items are read on the UI thread, since the combo box belongs to it.
                Assert.Equal(new object[] { "RG58", "RG213U" }, (object[])app.Form.Invoke(new Func<object>(() => combo.Items.Cast<object>().ToArray())));
                app.SetText("txtDielectric", "0.8");
                app.SetText("txtRange", "100");
                app.Click("btnGo_DTF_Click");
                Assert.Equal("tabS11_4", app.Page());
                // The typed values "0.8" and "100" go out zero-padded.
                Sent(app, "MW02;", "VL0;", "VF0;", "RG0;", "VF0000.8;", "RG000000100;");
            }
        }

        [Fact]
        public void GpsAntennaTestStartsAndExits()
        {
            using (var app = new AssistantApp())
            {
                app.Click("btnA4_Click");
                app.SetText("txtPowerGPS", "5");
                app.SetText("txtAntenna", "ANT1");
                app.Click("btnNextGPSA_Click");
                Assert.Equal("GPS_2", app.Page());
                app.SetText("txtGPSAmin", "5");
                app.SetText("txtGPSAsec", "30");
                app.Click("btnStartGPSA_Click");
                Assert.True(app.Closed(30000));
                // The antenna name is left-padded with zeros to 32 characters: 28 zeros, then
                // "ANT1". The 5 minutes and 30 seconds go out as "0005" and "0030" after TA0 and
                // TA1.
                Sent(app, "MW05;", "PA05;", "SA0" + "ANT1".PadLeft(32, '0') + ";", "TA00005;", "TA10030;", "PA11;");
            }
        }

        [Fact]
        public void GpsMapStartsAndExits()
        {
            using (var app = new AssistantApp())
            {
                app.Click("btnS2_Click");
                app.Click("btnNext_GPSmap2_Click");
                app.SetText("txtFreqGPSmap2", "390");
                app.Click("GO_GPSmap_Click");
                Assert.True(app.Closed(30000));
                Sent(app, "MW04;", "PA05;", "SF000390000000;", "TA00030;", "TA10020;", "PA11;");
            }
        }

        [Fact]
        public void PowerMeterPages()
        {
            using (var app = new AssistantApp())
            {
                app.Click("btnI5_Click");
                app.Click("btnGO_PM0_Click");
                app.SetText("txt_freqPM", "400");
                app.Click("btnNext_PM1_Click");
                Assert.Equal("tabPM_2", app.Page());
                app.Click("btnNext_PM2_Click");
                Assert.Equal("tabPM_3", app.Page());
                // A typed offset of 0.29 dB goes out as 29 hundredths, not truncated to 28.
                app.SetText("txt_PMoffset", "0.29");
                app.Click("btnGOPM_Click");
                // The instrument's PS0 reply closes the assistant.
                Assert.True(app.Closed(30000));
                Sent(app, "MW03;", "SF000400000000;", "MF001;", "SC000010;", "SC010010;", "PT000100;",
                                 "PT200001;", "PT100002;", "PS200001;", "PT500001;", "PT600029;", "PS000001;");
            }
        }

        [Fact]
        public void MeasureUncalibratedExits()
        {
            using (var app = new AssistantApp())
            {
                app.Click("btnA1_Click");
                app.Click("btnNoCalS11_Click");
                Assert.True(app.Closed());
                // The assistant's own link thread must end too, not only the UI thread.
                Assert.True(app.Get<System.Threading.Thread>("TCPThread").Join(15000));
            }
        }

        [Fact]
        public void RepliesMustHaveTheQueuedLengthEvenWhenSplit()
        {
            // Set through before, so even the first identity replies arrive in two writes with a
            // pause between them.
            using (var app = new AssistantApp(connect: false, before: p => p.SplitReplies = true))
            {
                Assert.True(AssistantApp.Until(() => app.Text("labelINFO") == "Ver. 1.2.3"));
                Assert.True(app.Peer.WaitFor("SN4;"));
            }
            // A software version one character short: the reply is refused and the link halts.
            using (var app = new AssistantApp(connect: false, before: p => p.Instrument.IdWidth = 15))
            {
                Assert.True(AssistantApp.Until(() => app.Visible("labelErr")));
                Assert.Equal("The instrument does not answer", app.Text("labelErr"));
                Assert.DoesNotContain("SN1;", app.Peer.Received);
            }
        }

        [Fact]
        public void QueuedCommandsGoOutInOrderAcrossTheRingEnd()
        {
            using (var app = new AssistantApp())
            {
                // Both pointers are moved to the same value on the UI thread, leaving the queue
                // empty but close to its end.
                app.Form.Invoke(new Action(() =>
                {
                    var f = app.Form.GetType();
                    var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                    f.GetField("pnt_in", flags).SetValue(app.Form, 98);
                    f.GetField("pnt_out", flags).SetValue(app.Form, 98);
                }));
                app.Click("btnI5_Click");
                app.Click("btnGO_PM0_Click");
                app.SetText("txt_freqPM", "400");
                app.Click("btnNext_PM1_Click");
                Assert.True(app.Peer.WaitFor("PT0"));
                // The snapshot is taken as soon as PT0 is recorded; the first four entries are the
                // identity queries sent at start.
                string[] got = app.Peer.Received.Skip(4).ToArray();
                Assert.Equal(new[] { "MW03;", "SF000400000000;", "MF001;", "SC000010;", "SC010010;", "SC020010;", "PT000100;" }, got);
                // Seven commands go out after the pointers start at 98, and pnt_out is expected to
                // end at 5, so sending must wrap past the end in order.
                Assert.Equal(5, app.Get<int>("pnt_out"));
            }
        }

        [Fact]
        public void FrequencyUnitKeysScaleToMHz()
        {
            using (var app = new AssistantApp())
            {
                app.Click("btnA1_Click");
                app.Click("btnS11_0_B_Click");
                // G multiplies by 1000 (1.5 to 1500), K divides by 1000 (2400 to 2.4), M keeps the
                // value, and H divides by 1,000,000 (2400000 to 2.4).
                string[] typed = { "1.5", "2400", "0.4", "2400000" };
                Keys[] unit = { Keys.G, Keys.K, Keys.M, Keys.H };
                string[] shown = { "1500", "2.4", "0.4", "2.4" };
                string[] box = { "textBoxFreqStart", "textBoxFreqStop", "textBoxFreqCenter", "textBoxFreqSpan" };
                for (int i = 0; i < box.Length; i++)
                {
                    app.Focus(box[i]);
                    app.SetText(box[i], typed[i]);
                    app.Key(unit[i]);
                    Assert.Equal(shown[i], app.Text(box[i]));
                }
                app.SetText("textBoxFreqStart", "5");
                app.Focus("textBoxFreqStart");
                app.Key(Keys.G);                      // 5 GHz is above the 3000 MHz limit
                Assert.Equal("3000", app.Text("textBoxFreqStart"));
                // Center and span are emptied before Go, leaving only start and stop filled.
                app.SetText("textBoxFreqCenter", "");
                app.SetText("textBoxFreqSpan", "");
                app.SetText("textBoxFreqStop", "2.4");
                app.Click("btnS11_1go_Click");
                // Frequencies go out in hertz, padded to eleven digits after SF0 or SF1: 3000 MHz
                // is 03000000000 and 2.4 MHz is 00002400000.
                Sent(app, "SF003000000000;", "SF100002400000;");
            }
        }

        [Fact]
        public void UnitKeyLeavesOnlyTheScaledValue()
        {
            using (var app = new AssistantApp())
            {
                app.Click("btnA1_Click");
                app.Click("btnS11_0_B_Click");
                app.SetText("textBoxFreqStart", "100");
                app.Focus("textBoxFreqStop");
                app.SetText("textBoxFreqStop", "0.45");
                // A real key-down plus character pair, so the 'g' itself also reaches the box;
                // only the scaled 450 may remain, with no letter appended.
                app.Press("textBoxFreqStop", Keys.G);
                Assert.Equal("450", app.Text("textBoxFreqStop"));
                app.Click("btnS11_1go_Click");
                Sent(app, "SF000100000000;", "SF100450000000;");
            }
        }
    }
}
