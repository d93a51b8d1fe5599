using System;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace VectorAssistant
{
    /// <summary>
    /// Members of Form1 that its other parts use and none of them holds: the S11 page code, the
    /// trace and marker commands, the DTF replies, the wait labels and the controls the designer
    /// creates without a declaration.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Power meter acquisition mode (page PM_2).
        /// </summary>
        public enum MogeWorkPM
        {
            Normal,
            Single,
            Continue
        }

        delegate void SetTxtDbg(string str, bool vis);
        delegate void SetLblTextDel(System.Windows.Forms.Label lbl, bool visible);
        delegate void SetBtnTextDel(System.Windows.Forms.PictureBox btn, bool visible);
        delegate void AddListBoxCbDel(bool vis);
        delegate void ExitAssistanceDel();
        delegate void GoToS11CalibDel();
        delegate void SetImageCalCb(PictureBox btn, string file);
        delegate void SetComboDel(string str);

        // Frequencies are typed in MHz and sent in Hz.
        private const int freqDivisor = CoefHz;

        private TabPage CALS11;
        private TabPage CALS21;
        private PictureBox imageCalS21;
        private Label labelCal21;
        private Label labelCal21_0;
        private Label labelCalS21Done;
        private Label lblCals11;
        private Label lblCals11_0;
        private TextBox txtFreqGPSmap2;
        private Timer timer_blink;

        #region S11 pages
        private void btnS11_0_A_Click(object sender, EventArgs e)
        {
            // CAL KIT, as Enter does on this page.
            if (LoadAPresetFile() == 1)
            {
                tabPage.SelectedTab = CALS11;
            }
            CNT_SelectedGUI = 0;
        }

        private void btnS11_0_B_Click(object sender, EventArgs e)
        {
            // SKIP
            tabPage.SelectedTab = tabS11_1;
            CNT_SelectedGUI = 0;
        }

        private void btnBack_s11_0_Click(object sender, EventArgs e)
        {
            tabPage.SelectedTab = (IndexPage == ListPage.VNA_ISOLATION_INHOUSE) ? tabInhouse : tabAntennas;
            CNT_SelectedGUI = 0;
        }

        private void btnS11_1go_Click(object sender, EventArgs e)
        {
            Goto_S11_2();
        }

        private void btnBack_S11_1_Click(object sender, EventArgs e)
        {
            tabPage.SelectedTab = tabS11_0;
            CNT_SelectedGUI = 0;
        }

        private void btnS11_2go_Click(object sender, EventArgs e)
        {
            GotoS11_3();
        }

        private void btnBack_S11_2_Click(object sender, EventArgs e)
        {
            tabPage.SelectedTab = tabS11_1;
            CNT_SelectedGUI = 0;
        }

        private void btnS11_3go_Click(object sender, EventArgs e)
        {
            Goto_S11_4();
        }

        private void btnBack_S11_3_Click(object sender, EventArgs e)
        {
            tabPage.SelectedTab = tabS11_2;
            CNT_SelectedGUI = 0;
        }

        /// <summary>
        /// Sends the frequency range typed on S11_1 (MHz) as start and stop in Hz, as Goto_S21_2
        /// does for S21, then shows the marker page.
        /// </summary>
        void Goto_S11_2()
        {
            string text;
            double f1 = -1, f2 = -1, center = -1, span = -1;
            if (ExtractNumFromString(textBoxFreqStart.Text, out text))
            {
                try { f1 = VerifyFreq(Convert.ToDouble(text)); } catch { };
            }
            if (ExtractNumFromString(textBoxFreqStop.Text, out text))
            {
                try { f2 = VerifyFreq(Convert.ToDouble(text)); } catch { };
            }
            if (ExtractNumFromString(textBoxFreqCenter.Text, out text))
            {
                try { center = VerifyFreq(Convert.ToDouble(text)); } catch { };
            }
            if (ExtractNumFromString(textBoxFreqSpan.Text, out text))
            {
                try { span = VerifyFreq(Convert.ToDouble(text)); } catch { };
            }
            if (center > 0 && span > 0)
            {
                f1 = center - span / 2;
                f2 = center + span / 2;
            }
            if (f1 > 0)
            {
                cmd_out[pnt_out] = "SF0" + ((uint)(f1 * freqDivisor)).ToString("D11") + ";";
                length_cmd_out[pnt_out] = 15;
                IncP_Out();
            }
            if (f2 > 0)
            {
                cmd_out[pnt_out] = "SF1" + ((uint)(f2 * freqDivisor)).ToString("D11") + ";";
                length_cmd_out[pnt_out] = 15;
                IncP_Out();
            }
            lbl_S11_2_1.Text = lbl_S11_0_1.Text;
            tabPage.SelectedTab = tabS11_2;
            CNT_SelectedGUI = 0;
        }

        /// <summary>
        /// Fills the empty marker boxes from the S21 page and shows the marker layout in use.
        /// </summary>
        void InitializeS11_2()
        {
            TextBox[] mk = { textBoxMK1, textBoxMK2, textBoxMK3, textBoxMK4, textBoxMK5, textBoxMK6, textBoxMK7, textBoxMK8 };
            TextBox[] mk_s21 = { textBoxMK1_s21, textBoxMK2_s21, textBoxMK3_s21, textBoxMK4_s21, textBoxMK5_s21, textBoxMK6_s21, textBoxMK7_s21, textBoxMK8_s21 };
            for (int i = 0; i < mk.Length; i++)
            {
                if (mk[i].Text == "" && mk_s21[i].Text != "")
                {
                    mk[i].Text = mk_s21[i].Text;
                }
            }
            bool[] sel = { mk_l0, mk_l1, mk_l2, mk_l3, mk_l4, mk_l5 };
            ShowLayout(Array.IndexOf(sel, true));
        }

        void Setl0(bool sel) { SetLayout(0, sel); }
        void Setl1(bool sel) { SetLayout(1, sel); }
        void Setl2(bool sel) { SetLayout(2, sel); }
        void Setl3(bool sel) { SetLayout(3, sel); }

        private void picturel0_Click(object sender, EventArgs e) { Setl0(!mk_l0); }
        private void picturel1_Click(object sender, EventArgs e) { Setl1(!mk_l1); }
        private void picturel2_Click(object sender, EventArgs e) { Setl2(!mk_l2); }
        private void picturel3_Click(object sender, EventArgs e) { Setl3(!mk_l3); }

        /// <summary>
        /// The marker layouts are a single choice, as in Setl4 and Setl5: choosing one clears the
        /// others, and sel false leaves none chosen.
        /// </summary>
        void SetLayout(int n, bool sel)
        {
            mk_l0 = sel && n == 0;
            mk_l1 = sel && n == 1;
            mk_l2 = sel && n == 2;
            mk_l3 = sel && n == 3;
            mk_l4 = sel && n == 4;
            mk_l5 = sel && n == 5;
            ShowLayout(sel ? n : -1);
        }

        void ShowLayout(int n)
        {
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            PictureBox[] pic = { picturel0, picturel1, picturel2, picturel3, picturel4, picturel5 };
            for (int i = 0; i < pic.Length; i++)
            {
                pic[i].Image = (Bitmap)rm.GetObject("l" + i + (i == n ? "_on" : ""));
            }
        }

        void GotoS11_3()
        {
            PageS11_3_layout();
            Goto_SX1_3(textBoxMK1.Text, textBoxMK2.Text, textBoxMK3.Text, textBoxMK4.Text, textBoxMK5.Text, textBoxMK6.Text, textBoxMK7.Text, textBoxMK8.Text);
            InitBtnFormat();
            tabPage.SelectedTab = tabS11_3;
            CNT_SelectedGUI = 0;
        }

        void PageS11_3_layout()
        {
            lbl_S11_3_1.Text = lbl_S11_0_1.Text;
        }

        /// <summary>
        /// Shows the format switches of page S11_3 as they stand.
        /// </summary>
        void InitBtnFormat()
        {
            LossdBon(ActiveLossdB);
            SWRon(ActiveSVWR);
            SMITHon(ActiveSmith);
            PHASEon(ActivePhase);
        }

        /// <summary>
        /// Sends the typed markers (MHz) to trace 1 as MK1n + eleven digits in Hz, and the chosen
        /// marker layout as ML0n. Empty or unreadable boxes are skipped.
        /// </summary>
        void Goto_SX1_3(string mk1, string mk2, string mk3, string mk4, string mk5, string mk6, string mk7, string mk8)
        {
            string[] mk = { mk1, mk2, mk3, mk4, mk5, mk6, mk7, mk8 };
            string text;
            for (int i = 0; i < mk.Length; i++)
            {
                if (ExtractNumFromString(mk[i], out text))
                {
                    try
                    {
                        uint f = (uint)(VerifyFreq(Convert.ToDouble(text)) * freqDivisor);
                        cmd_out[pnt_out] = "MK1" + (i + 1).ToString("D1") + f.ToString("D11") + ";";
                        length_cmd_out[pnt_out] = 16;
                        IncP_Out();
                    }
                    catch { };
                }
            }
            int layout = Array.IndexOf(new bool[] { mk_l0, mk_l1, mk_l2, mk_l3, mk_l4, mk_l5 }, true);
            if (layout >= 0)
            {
                cmd_out[pnt_out] = "ML0" + layout.ToString("D1") + ";";
                length_cmd_out[pnt_out] = 5;
                IncP_Out();
            }
        }

        /// <summary>
        /// Sets up the instrument's traces from the formats chosen on S11_3, as Goto_S21_4 does
        /// for S21: each active format gets a trace (S11, active, format, scale), the rest are
        /// switched off. Then the calibration page S11_4 is shown.
        /// </summary>
        void Goto_S11_4()
        {
            int p = 0;
            int[] graph = new int[4];
            double[] PpD = new double[4];
            if (ActiveLossdB) { graph[p] = 1; PpD[p] = PointPerDiv_LogMag[dBdiv.UiVal]; p++; }
            if (ActiveSVWR) { graph[p] = 7; PpD[p] = PointPerDiv_SWR[SWRdiv.UiVal]; p++; }
            if (ActiveSmith) { graph[p] = 2; PpD[p] = PointPerDiv_Smith[SMITHdiv.UiVal]; p++; }
            if (ActivePhase) { graph[p] = 3; PpD[p] = PointPerDiv_Phase[Phasediv.UiVal]; p++; }
            for (int j = p + 1; j <= 4; j++)
            {
                cmd_out[pnt_out] = "MS" + j.ToString("D1") + "00D;";
                length_cmd_out[pnt_out] = 8;
                IncP_Out();
            }
            for (int j = 0; j < p; j++)
            {
                cmd_out[pnt_out] = "MS" + (j + 1).ToString("D1") + "S11;";
                length_cmd_out[pnt_out] = 8;
                IncP_Out();
                cmd_out[pnt_out] = "MS" + (j + 1).ToString("D1") + "00A;";
                length_cmd_out[pnt_out] = 8;
                IncP_Out();
                ONtrace(j + 1, graph[j]);
                FORMATtrace(j + 1, PpD[j]);
            }
            StartCalS11();
            tabPage.SelectedTab = tabS11_4;
            CNT_SelectedGUI = 0;
        }

        /// <summary>
        /// Sets the format of a trace (MF, two digits: 1 LogMag, 2 Smith, 3 Phase, 7 SWR).
        /// </summary>
        void ONtrace(int trace, int graph)
        {
            cmd_out[pnt_out] = "MF" + trace.ToString("D1") + graph.ToString("D2") + ";";
            length_cmd_out[pnt_out] = 6;
            IncP_Out();
        }

        /// <summary>
        /// Sets the points per division of a trace (SC, selector 2, four characters).
        /// </summary>
        void FORMATtrace(int trace, double PpD)
        {
            cmd_out[pnt_out] = "SC" + trace.ToString("D1") + "2" + PpD.ToString().PadLeft(4, '0') + ";";
            length_cmd_out[pnt_out] = 8;
            IncP_Out();
        }

        /// <summary>
        /// Title of the calibration page S11_4 for the measurement in progress.
        /// </summary>
        void StartCalS11()
        {
            switch (IndexPage)
            {
                case ListPage.VNA_ISOLATION:
                case ListPage.VNA_ISOLATION_INHOUSE:
                    lbl_S11_4_1.Text = resourceManager.GetString("Start_c"); break;
                case ListPage.DTF:
                    lbl_S11_4_1.Text = resourceManager.GetString("dtf_0"); break;
                default:
                    lbl_S11_4_1.Text = resourceManager.GetString("Start_a"); break;
            }
        }

        /// <summary>
        /// Title of the calibration page S21_4 for the measurement in progress.
        /// </summary>
        void StartCalS21()
        {
            switch (IndexPage)
            {
                case ListPage.VNA_ISOLATION:
                case ListPage.VNA_ISOLATION_INHOUSE:
                    lbl_S21_4_1.Text = resourceManager.GetString("Start_c"); break;
                case ListPage.VNA_CABLE_LOSS:
                    lbl_S21_4_1.Text = resourceManager.GetString("Start_d"); break;
                case ListPage.VNA_SPECTRUM_ANALYZER:
                    lbl_S21_4_1.Text = resourceManager.GetString("Start_e"); break;
                default:
                    lbl_S21_4_1.Text = resourceManager.GetString("Start_b"); break;
            }
        }

        /// <summary>
        /// Shows or hides the reflection formats of page S21_3 (return loss, SWR); the isolation
        /// measurement only has the attenuation scale.
        /// </summary>
        void S21_3FormVisible(bool vis)
        {
            lbl_S21_3_2.Visible = vis;
            lbl_S21_3_db.Visible = vis;
            lbl_S21_3_swr.Visible = vis;
            pictureLossdBon2.Visible = vis;
            pictureLossdBoff2.Visible = vis;
            pictureSWRon2.Visible = vis;
            pictureSWRoff2.Visible = vis;
            LossdBon_s21(vis && ActiveLossdB_s21);
            SWRon_s21(vis && ActiveSWR_s21);
        }

        /// <summary>
        /// Before the isolation step of the S21 calibration, trace 1 takes the level set on the
        /// level page as its reference level (SC, selector 0).
        /// </summary>
        void Setlevel_Position()
        {
            cmd_out[pnt_out] = "SC10" + maxLev_Val.UiVal.ToString("0000;-000") + ";";
            length_cmd_out[pnt_out] = 8;
            IncP_Out();
        }
        #endregion

        #region Back, home and exit
        private void btnBack_err_Click(object sender, EventArgs e) { GotoStart(); }
        private void btnAntenna_back_Click(object sender, EventArgs e) { GotoStart(); }
        private void btnFilter_back_Click(object sender, EventArgs e) { GotoStart(); }
        private void btnCable_back_Click(object sender, EventArgs e) { GotoStart(); }
        private void btnSpectrum_back_Click(object sender, EventArgs e) { GotoStart(); }
        private void btnInHouse_back_Click(object sender, EventArgs e) { GotoStart(); }
        private void pictureHome_Click(object sender, EventArgs e) { GotoStart(); }

        private void pictureExit_Click(object sender, EventArgs e)
        {
            // As F1.
            this.WindowState = FormWindowState.Minimized;
        }

        private void pictureClose_Click(object sender, EventArgs e)
        {
            // As F12: FormClosing saves the settings and closes the connection.
            this.Close();
        }

        private void labelErr_Click(object sender, EventArgs e)
        {
            labelErr.Visible = false;
        }
        #endregion

        #region Presets and DTF
        /// <summary>
        /// Lets the user pick a preset file of the instrument (Documents\Company\Product\Presets)
        /// and has the instrument load it (LP0 + the name without .xml, padded to CHAR_FILENAME).
        /// Returns 1 when a preset was sent, 0 otherwise.
        /// </summary>
        private int LoadAPresetFile()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.InitialDirectory = DefaultPresetDir;
                dlg.Filter = "Preset (*.xml)|*.xml";
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return 0;
                }
                string name = Path.GetFileNameWithoutExtension(dlg.FileName);
                if (name.Length > CHAR_FILENAME)
                {
                    return 0;
                }
                cmd_out[pnt_out] = "LP0" + name.PadLeft(CHAR_FILENAME, '0') + ";";
                length_cmd_out[pnt_out] = 0;
                IncP_Out();
                return 1;
            }
        }

        /// <summary>
        /// Asks the instrument (in DTF mode) for its cable list.
        /// </summary>
        private void GetDTFInfo1()
        {
            cmd_out[pnt_out] = "VL0;";
            length_cmd_out[pnt_out] = 0;
            IncP_Out();
        }

        /// <summary>
        /// Asks for the velocity factor and range in use; the replies go to DecodeVF and DecodeRG.
        /// </summary>
        private void GetDTFInfo2()
        {
            cmd_out[pnt_out] = "VF0;";
            length_cmd_out[pnt_out] = 0;
            IncP_Out();
            cmd_out[pnt_out] = "RG0;";
            length_cmd_out[pnt_out] = 0;
            IncP_Out();
        }

        /// <summary>
        /// "VF0" + velocity factor + ";" into the dielectric box.
        /// </summary>
        private void DecodeVF(string reply)
        {
            if (InvokeRequired)
            {
                SetComboDel d = new SetComboDel(DecodeVF);
                try { this.Invoke(d, new object[] { reply }); } catch (Exception) { }
            }
            else
            {
                try { txtDielectric.Text = Convert.ToDouble(reply.Substring(3, reply.Length - 4)).ToString("0.###"); } catch (Exception) { }
            }
        }

        /// <summary>
        /// "RG0" + range in meters + ";" into the range box.
        /// </summary>
        private void DecodeRG(string reply)
        {
            if (InvokeRequired)
            {
                SetComboDel d = new SetComboDel(DecodeRG);
                try { this.Invoke(d, new object[] { reply }); } catch (Exception) { }
            }
            else
            {
                try { txtRange.Text = Convert.ToDouble(reply.Substring(3, reply.Length - 4)).ToString("0.00"); } catch (Exception) { }
            }
        }

        /// <summary>
        /// The shortest range in meters that npoint points cover with a cable of velocity factor
        /// vf: the resolution of the widest sweep (MinFreq to MaxFreq) times the points.
        /// </summary>
        private double CalculateMinimumRange(double vf, int npoint)
        {
            return (npoint - 1) * 299792458.0 * vf / (2 * (MaxFreq - MinFreq) * CoefHz);
        }
        #endregion

        #region Wait labels
        private void WaitS11Cb(bool vis) { SetWaitLabel(labelWaitS11, vis); }
        private void WaitS21Cb(bool vis) { SetWaitLabel(labelWaitS21, vis); }
        private void WaitGPSMCb(bool vis) { SetWaitLabel(labelWaitGPSM, vis); }

        /// <summary>
        /// Same pattern as WaitDTFCb, for the S11, S21 and GPS map wait labels.
        /// </summary>
        private void SetWaitLabel(Label lbl, bool vis)
        {
            if (InvokeRequired)
            {
                try { Invoke(new SetLblTextDel(SetWaitLabel), new object[] { lbl, vis }); } catch { }
            }
            else
            {
                lbl.Visible = vis;
                lbl.Refresh();
            }
        }
        #endregion
    }
}
