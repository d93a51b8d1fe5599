/*
 * Lets the user pick one reference marker picture at a time on the main and S21 pages, switch the
 * SWR, log-magnitude, Smith and phase display options on or off, step their per-division scales,
 * and move between the S11 and S21 calibration and setup tabs. Marker choice lives in the shared
 * mk_l0 to mk_l5 flags, which both the main-page and S21-page pickers read and write, so a choice
 * made on one page is carried to the other by InitializeS21_2. Scale steps go through the SWRdiv,
 * dBdiv and Phasediv objects, whose UiVal indexes the PointPerDiv tables shown in the text boxes.
 * Most tab moves branch on IndexPage to pick the right label text or destination, then clear
 * CNT_SelectedGUI. Goto_S21_2 turns the typed frequencies into SF0 and SF1 commands placed in the
 * cmd_out queue.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Runtime.InteropServices; //to read dll
using System.Threading;  //to use Sleep function
using System.IO; //System.IO.StreamWriter
using System.Resources;
using System.Net.Security;




namespace VectorAssistant
{
    public partial class Form1 : Form
    {
        //----------------------------------------
        //--------Click a topological example ---
        void Setl4(bool sel)
        {
            // Selecting or clearing l4 always resets every other main-page marker picture and
            // flag, so at most one of mk_l0 to mk_l5 is true afterwards; the resource set is
            // loaded again on each call.
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            picturel5.Image = (System.Drawing.Bitmap)rm.GetObject("l5");
            mk_l5 = false;
            if (sel == true)
            {
                picturel4.Image = (System.Drawing.Bitmap)rm.GetObject("l4_on");
                mk_l4 = true;
            }
            else
            {
                picturel4.Image = (System.Drawing.Bitmap)rm.GetObject("l4");
                mk_l4 = false;
            }
            picturel3.Image = (System.Drawing.Bitmap)rm.GetObject("l3");
            mk_l3 = false;
            picturel2.Image = (System.Drawing.Bitmap)rm.GetObject("l2");
            mk_l2 = false;
            picturel1.Image = (System.Drawing.Bitmap)rm.GetObject("l1");
            mk_l1 = false;
            picturel0.Image = (System.Drawing.Bitmap)rm.GetObject("l0");
            mk_l0 = false;
        }
        /// <summary>
        /// Toggles l4 from the shared flag rather than from the picture, so a second click on the
        /// same marker clears it and a click after another marker was chosen selects it.
        /// </summary>
        void Click_MKl4()
        {
            if (mk_l4 == true)
            {
                Setl4(false);
            }
            else
            {
                Setl4(true);
            }
        }
        /// <summary>
        /// Click handler for the l4 picture; all its work is in Click_MKl4.
        /// </summary>
        private void picturel4_Click(object sender, EventArgs e)
        {
            Click_MKl4();
        }



        /// <summary>
        /// Same one-of-six rule as Setl4 but for l5: the chosen state is applied to l5 and l0 to l4
        /// are forced off.
        /// </summary>
        void Setl5(bool sel)
        {
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            if (sel == true)
            {
                picturel5.Image = (System.Drawing.Bitmap)rm.GetObject("l5_on");
                mk_l5 = true;
            }
            else
            {
                picturel5.Image = (System.Drawing.Bitmap)rm.GetObject("l5");
                mk_l5 = false;
            }
            picturel4.Image = (System.Drawing.Bitmap)rm.GetObject("l4");
            mk_l4 = false;
            picturel3.Image = (System.Drawing.Bitmap)rm.GetObject("l3");
            mk_l3 = false;
            picturel2.Image = (System.Drawing.Bitmap)rm.GetObject("l2");
            mk_l2 = false;
            picturel1.Image = (System.Drawing.Bitmap)rm.GetObject("l1");
            mk_l1 = false;
            picturel0.Image = (System.Drawing.Bitmap)rm.GetObject("l0");
            mk_l0 = false;
        }
        /// <summary>
        /// Flips l5 based on mk_l5, the same toggle pattern as Click_MKl4.
        /// </summary>
        void Click_MKl5()
        {
            if (mk_l5 == true)
            {
                Setl5(false);
            }
            else
            {
                Setl5(true);
            }
        }
        /// <summary>
        /// Click handler for the l5 picture, passing straight to Click_MKl5.
        /// </summary>
        private void picturel5_Click(object sender, EventArgs e)
        {
            Click_MKl5();
        }




        /// <summary>
        /// The on and off pictures always show opposite images, the highlighted one marking the
        /// current state, and the SWR scale labels, step buttons and value box are shown only while
        /// the option is on.
        /// </summary>
        void SWRon(bool active)
        {
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());



            if (active == true)
            {
                pictureSWRon.Image = (System.Drawing.Bitmap)imgOn_h;
                picturSWRoff.Image = (System.Drawing.Bitmap)imgOff_l;
                labelscale_2.Visible = true;
                labelscale_2a.Visible = true;
                btn_SWR_l.Visible = true;
                btn_SWR_r.Visible = true;
                textSWR.Visible = true;
            }
            else
            {
                pictureSWRon.Image = (System.Drawing.Bitmap)imgOn_l;
                picturSWRoff.Image = (System.Drawing.Bitmap)imgOff_h;
                labelscale_2.Visible = false;
                labelscale_2a.Visible = false;
                btn_SWR_l.Visible = false;
                btn_SWR_r.Visible = false;
                textSWR.Visible = false;
            }
        }
        /// <summary>
        /// Stores the choice in ActiveSVWR before redrawing, so the flag and the pictures stay in
        /// step.
        /// </summary>
        private void pictureSWRon_Click(object sender, EventArgs e)
        {
            ActiveSVWR = true;
            SWRon(ActiveSVWR);
        }
        /// <summary>
        /// Turning SWR off hides its scale controls through SWRon(false) after clearing ActiveSVWR.
        /// </summary>
        private void picturSWRoff_Click(object sender, EventArgs e)
        {
            ActiveSVWR = false;
            SWRon(ActiveSVWR);
        }

        //----------------------------------------
        //---- LogM  settings ----
        //----------------------------------------
        void LossdBon(bool active)
        {
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());

            // Same two-picture pattern as SWRon, here showing or hiding the dB scale labels, the
            // dB step buttons and textDB.
            if (active == true)
            {
                pictureLossdBon.Image = (System.Drawing.Bitmap)imgOn_h;
                pictureLossdBoff.Image = (System.Drawing.Bitmap)imgOff_l;
                labelscale_1.Visible = true;
                labelscale_1a.Visible = true;
                btn_DB_l.Visible = true;
                btn_DB_r.Visible = true;
                textDB.Visible = true;
            }
            else
            {
                pictureLossdBon.Image = (System.Drawing.Bitmap)imgOn_l;
                pictureLossdBoff.Image = (System.Drawing.Bitmap)imgOff_h;
                labelscale_1.Visible = false;
                labelscale_1a.Visible = false;
                btn_DB_l.Visible = false;
                btn_DB_r.Visible = false;
                textDB.Visible = false;
            }
        }
        /// <summary>
        /// Sets ActiveLossdB first, then redraws the pictures and controls from that flag.
        /// </summary>
        private void pictureLossdBon_Click(object sender, EventArgs e)
        {
            ActiveLossdB = true;
            LossdBon(ActiveLossdB);
        }

        /// <summary>
        /// Clears ActiveLossdB and hides the dB scale controls.
        /// </summary>
        private void pictureLossdBoff_Click(object sender, EventArgs e)
        {
            ActiveLossdB = false;
            LossdBon(ActiveLossdB);
        }

        //----------------------------------------
        //---- SMITHon  settings ----
        //----------------------------------------
        void SMITHon(bool active)
        {
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            // Unlike the SWR, dB and phase toggles, the Smith option has no scale controls, so
            // only the two pictures change.
            if (active == true)
            {
                pictureSMITHon.Image = (System.Drawing.Bitmap)imgOn_h;
                pictureSMITHoff.Image = (System.Drawing.Bitmap)imgOff_l;
            }
            else
            {
                pictureSMITHon.Image = (System.Drawing.Bitmap)imgOn_l;
                pictureSMITHoff.Image = (System.Drawing.Bitmap)imgOff_h;
            }
        }
        /// <summary>
        /// Records the Smith choice in ActiveSmith, then redraws the pair of pictures.
        /// </summary>
        private void pictureSMITHon_Click(object sender, EventArgs e)
        {
            ActiveSmith = true;
            SMITHon(ActiveSmith);
        }
        /// <summary>
        /// Clears ActiveSmith and redraws the pictures to the off state.
        /// </summary>
        private void pictureSMITHoff_Click(object sender, EventArgs e)
        {
            ActiveSmith = false;
            SMITHon(ActiveSmith);
        }





        //----------------------------------------
        //---- Phase  settings ----
        //----------------------------------------
        void PHASEon(bool active)
        {
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());

            // Same two-picture pattern, showing or hiding the phase scale labels, the phase step
            // buttons and textPhase.
            if (active == true)
            {
                picturePHASEon.Image = (System.Drawing.Bitmap)imgOn_h;
                picturePHASEoff.Image = (System.Drawing.Bitmap)imgOff_l;
                labelscale_3.Visible = true;
                labelscale_3a.Visible = true;
                btn_PHASE_l.Visible = true;
                btn_PHASE_r.Visible = true;
                textPhase.Visible = true;
            }
            else
            {
                picturePHASEon.Image = (System.Drawing.Bitmap)imgOn_l;
                picturePHASEoff.Image = (System.Drawing.Bitmap)imgOff_h;
                labelscale_3.Visible = false;
                labelscale_3a.Visible = false;
                btn_PHASE_l.Visible = false;
                btn_PHASE_r.Visible = false;
                textPhase.Visible = false;
            }
        }
        /// <summary>
        /// Sets ActivePhase before redrawing, matching the other option toggles.
        /// </summary>
        private void picturePHASEon_Click(object sender, EventArgs e)
        {
            ActivePhase = true;
            PHASEon(ActivePhase);
        }
        /// <summary>
        /// Clears ActivePhase and hides the phase scale controls.
        /// </summary>
        private void picturePHASEoff_Click(object sender, EventArgs e)
        {
            ActivePhase = false;
            PHASEon(ActivePhase);
        }




        //----------------------------------------
        //-------Button controls SWR-- ------------
        //----------------------------------------
        void SWRincr(IncrDirection dir, double incrcount)
        {
            string text;
            // A step is taken only when a number can be pulled from the SWR box; the box is then
            // rewritten from the PointPerDiv_SWR table at the new index, and any exception from
            // the step or the lookup is swallowed so the box keeps its old text.
            if (ExtractNumFromString(textSWR.Text, out text) == true)
            {
                try
                {
                    SWRdiv.Incr(dir, incrcount);
                    textSWR.Text = PointPerDiv_SWR[SWRdiv.UiVal].ToString();
                }
                catch { };
            }

        }
        /// <summary>
        /// Left button steps the SWR scale down by one table entry.
        /// </summary>
        private void btn_SWR_l_Click(object sender, EventArgs e)
        {
            SWRincr(IncrDirection.Down, 1);
        }

        /// <summary>
        /// Right button steps the SWR scale up by one table entry.
        /// </summary>
        private void btn_SWR_r_Click(object sender, EventArgs e)
        {
            SWRincr(IncrDirection.Up, 1);

        }

        //----------------------------------------
        //-------Button controls dB -------------
        //----------------------------------------
        void dBincr(IncrDirection dir, double incrcount)
        {
            string text;
            // Same pattern as SWRincr for the dB scale: step dBdiv, then show the
            // PointPerDiv_LogMag entry at its new UiVal.
            if (ExtractNumFromString(textDB.Text, out text) == true)
            {
                try
                {
                    dBdiv.Incr(dir, incrcount);
                    textDB.Text = PointPerDiv_LogMag[dBdiv.UiVal].ToString();
                }
                catch { };
            }
        }
        /// <summary>
        /// Left button steps the dB scale down by one.
        /// </summary>
        private void btn_DB_l_Click(object sender, EventArgs e)
        {
            dBincr(IncrDirection.Down, 1);
        }

        /// <summary>
        /// Right button steps the dB scale up by one.
        /// </summary>
        private void btn_DB_r_Click(object sender, EventArgs e)
        {
            dBincr(IncrDirection.Up, 1);
        }

        //----------------------------------------
        //-------Button controls deg-------------
        //----------------------------------------
        void DEGincr(IncrDirection dir, double incrcount)
        {
            string text;
            // The phase step also needs the extracted text to convert to a 32-bit integer; if that
            // conversion throws, the catch skips the step and the box stays as it was.
            if (ExtractNumFromString(textPhase.Text, out text) == true)
            {
                try
                {
                    // Result unused; the call only serves as the integer check before Phasediv
                    // moves.
                    Int32 a = Convert.ToInt32(text);
                    Phasediv.Incr(dir, incrcount);
                    textPhase.Text = PointPerDiv_Phase[Phasediv.UiVal].ToString();
                }
                catch { };
            }

        }
        /// <summary>
        /// Left button steps the phase scale down by one.
        /// </summary>
        private void btn_PHASE_l_Click(object sender, EventArgs e)
        {
            DEGincr(IncrDirection.Down, 1);
        }

        /// <summary>
        /// Right button steps the phase scale up by one.
        /// </summary>
        private void btn_PHASE_r_Click(object sender, EventArgs e)
        {
            DEGincr(IncrDirection.Up, 1);

        }



        /// <summary>
        /// Starts the S11 calibration sequence from its first step.
        /// </summary>
        private void btnCalS11_Click(object sender, EventArgs e)
        {
            StartCalibS11();
        }

        //----------------------------------------
        //---- Calibration S11  -------
        //----------------------------------------
        void StartCalibS11()
        {
            // The reset must come before the tab switch so the calibration page opens with only
            // its first step visible.
            ResetCalS11();
            tabPage.SelectedTab = CALS11;
        }
        /// <summary>
        /// Returns the S11 calibration page to step 0: the first button shows the not-done image,
        /// and the labels and buttons of steps two to four are hidden until earlier steps reveal
        /// them.
        /// </summary>
        void ResetCalS11()
        {
            CALS11_step = 0;
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            btn_calS11_1.Image = (System.Drawing.Bitmap)rm.GetObject("done_off");
            lblCalS11_B.Visible = false;
            btn_calS11_2.Visible = false;
            lblCalS11_C.Visible = false;
            btn_calS11_3.Visible = false;
            lblCalS11_D.Visible = false;
            btn_calS11_4.Visible = false;
            CNT_SelectedGUI = 0;
        }
        /// <summary>
        /// Declining calibration leaves the assistant through ExitAssistant.
        /// </summary>
        private void btnNoCalS11_Click(object sender, EventArgs e)
        {
            ExitAssistant();
        }

        /// <summary>
        /// Rebuilds the S11 page 3 layout, then goes back to the tab that matches the current flow;
        /// only VNAS11 re-runs InitBtnFormat, and for any other IndexPage no tab change happens.
        /// </summary>
        private void btnBack_S11_4_Click(object sender, EventArgs e)
        {
            PageS11_3_layout();
            if (IndexPage == ListPage.VNAS11)
            {
                InitBtnFormat();
                tabPage.SelectedTab = tabS11_3;
                CNT_SelectedGUI = 0;

            }
            else if (IndexPage == ListPage.DTF)
            {
                tabPage.SelectedTab = tabDTF;
                CNT_SelectedGUI = 0;
            }
        }








        /// <summary>
        /// Goes back to the entry tab of whichever S21-type flow is active; CNT_SelectedGUI is
        /// cleared even when IndexPage matches none of the five cases and the tab stays put.
        /// </summary>
        private void btnBack_S21_0_Click(object sender, EventArgs e)
        {
            if (IndexPage == ListPage.VNAS21)
            {
                tabPage.SelectedTab = tabFilter;
            }
            else if (IndexPage == ListPage.VNA_ISOLATION)
            {
                tabPage.SelectedTab = tabAntennas;
            }
            else if (IndexPage == ListPage.VNA_CABLE_LOSS)
            {
                tabPage.SelectedTab = tabCable;
            }
            else if (IndexPage == ListPage.VNA_SPECTRUM_ANALYZER)
            {
                tabPage.SelectedTab = tabSpectrum;
            }
            else if (IndexPage == ListPage.VNA_ISOLATION_INHOUSE)
            {
                tabPage.SelectedTab = tabInhouse;
            }
            CNT_SelectedGUI = 0;
        }

        /// <summary>
        /// Continues only when LoadAPresetFile returns 1; any other result leaves the user on the
        /// current tab with nothing changed.
        /// </summary>
        private void btnS21_0_A_Click(object sender, EventArgs e)
        {
            if (LoadAPresetFile() == 1)
            {
                ViewCalS21mode();   //To display the initial menu based on Loaded preset
                StartCalS21();
                tabPage.SelectedTab = tabS21_4;
                CNT_SelectedGUI = 0;
            }
        }



        //----------------------------------------
        //---- Calibratio S21 settings ----
        //----------------------------------------
        void ViewCalS21mode()
        {
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            // Resets the S21 calibration to step 0 and marks its second button not done before the
            // label is chosen.
            CALS21_step = 0;
            btn_calS21_2.Image = (System.Drawing.Bitmap)rm.GetObject("done_off");
            // Both isolation flows share the cals210b text; every other page, named or not, falls
            // to the default cals210 text.
            switch (IndexPage)
            {
                case ListPage.VNA_ISOLATION:
                case ListPage.VNA_ISOLATION_INHOUSE:
                    labelCal21_0.Text = resourceManager.GetString("cals210b");
                    break;
                case ListPage.VNAS21:
                case ListPage.VNA_SPECTRUM_ANALYZER:
                default:
                    labelCal21_0.Text = resourceManager.GetString("cals210");
                    break;
            }
        }


        /// <summary>
        /// Picks the heading text for the current flow and moves to S21 page 1; for an IndexPage
        /// outside the four cases the label keeps its previous text.
        /// </summary>
        private void btnS21_0_B_Click(object sender, EventArgs e)
        {
            switch (IndexPage)
            {
                case ListPage.VNAS21:
                    lbl_S21_1_1.Text = resourceManager.GetString("Start_b");
                    break;
                case ListPage.VNA_ISOLATION:
                case ListPage.VNA_ISOLATION_INHOUSE:
                    lbl_S21_1_1.Text = resourceManager.GetString("Start_c");
                    break;
                case ListPage.VNA_CABLE_LOSS:
                    lbl_S21_1_1.Text = resourceManager.GetString("Start_d");
                    break;
                case ListPage.VNA_SPECTRUM_ANALYZER:
                    lbl_S21_1_1.Text = resourceManager.GetString("Start_e");
                    break;
            }
            
            tabPage.SelectedTab = tabS21_1;
            CNT_SelectedGUI = 0;
        }

        /// <summary>
        /// Moves forward to S21 page 2, where the frequency commands are queued.
        /// </summary>
        private void btnS21_1go_Click(object sender, EventArgs e)
        {
            Goto_S21_2();
        }

        /// <summary>
        /// Going back to page 0 re-sets its heading from IndexPage with the same Start_b to Start_e
        /// mapping used going forward.
        /// </summary>
        private void btnBack_S21_1_Click(object sender, EventArgs e)
        {
            switch (IndexPage)
            {
                case ListPage.VNAS21:
                    lbl_S21_0_1.Text = resourceManager.GetString("Start_b");
                    break;
                case ListPage.VNA_ISOLATION:
                case ListPage.VNA_ISOLATION_INHOUSE:
                    lbl_S21_0_1.Text = resourceManager.GetString("Start_c");
                    break;
                case ListPage.VNA_CABLE_LOSS:
                    lbl_S21_0_1.Text = resourceManager.GetString("Start_d");
                    break;
                case ListPage.VNA_SPECTRUM_ANALYZER:
                    lbl_S21_0_1.Text = resourceManager.GetString("Start_e");
                    break;

            }
            tabPage.SelectedTab = tabS21_0;
            CNT_SelectedGUI = 0;
        }







        /// <summary>
        /// Reads start, stop, center and span, passes each through VerifyFreq, and queues the
        /// resulting start and stop as device commands before showing S21 page 2.
        /// </summary>
        void Goto_S21_2()
        {
            string text;
            // -1 marks a value that could not be read; the later checks use it to skip commands
            // for any empty or unparsable box.
            double f1=-1, f2=-1, center=-1, span=-1;
            uint uf1 = 0, uf2 = 0;
            switch (IndexPage)
            {
                case ListPage.VNAS21:
                    lbl_S21_2_1.Text = resourceManager.GetString("Start_b");
                    break;
                case ListPage.VNA_ISOLATION:
                case ListPage.VNA_ISOLATION_INHOUSE:
                    lbl_S21_2_1.Text = resourceManager.GetString("Start_c");
                    break;
                case ListPage.VNA_CABLE_LOSS:
                    lbl_S21_2_1.Text = resourceManager.GetString("Start_d");
                    break;
                case ListPage.VNA_SPECTRUM_ANALYZER:
                    lbl_S21_2_1.Text = resourceManager.GetString("Start_e");
                    break;
            }

            // A failed conversion throws before f1 is assigned, so f1 stays -1 and no start
            // command is queued.
            if (ExtractNumFromString(textBoxFreqStart_s21.Text, out text) == true)
            {
                try
                {
                    f1 = Convert.ToDouble(text);
                    f1 = VerifyFreq(f1);
                    uf1 = (uint)(f1 * freqDivisor);

                }
                catch { };
            }

            if (ExtractNumFromString(textBoxFreqStop_s21.Text, out text) == true)
            {
                try
                {
                    f2 = Convert.ToDouble(text);
                    f2 = VerifyFreq(f2);
                    uf2 = (uint)(f2 * freqDivisor);
                }
                catch { };
            }
            if (ExtractNumFromString(textBoxFreqCenter_s21.Text, out text) == true)
            {
                try
                {
                    center = Convert.ToDouble(text);
                    center = VerifyFreq(center);
                }
                catch { };
            }
            if (ExtractNumFromString(textBoxFreqSpan_s21.Text, out text) == true)
            {
                try
                {
                    span = Convert.ToDouble(text);
                    span = VerifyFreq(span);
                }
                catch { };
            }

            // Center and span win over start and stop when both are positive: center 100 and span
            // 20 give f1 90 and f2 110, both rescaled by freqDivisor and truncated by the uint
            // cast.
            if (center > 0 && span > 0)
            {
                f1 = center - span / 2;
                f2 = center + span / 2;
                uf1 = (uint)(f1 * freqDivisor);
                uf2 = (uint)(f2 * freqDivisor);
            }

            // A start at or below zero, such as center 5 with span 20 giving -5, sends no SF0
            // command.
            if (f1 > 0)
            {
                // "D11" zero-pads to eleven digits, so uf1 12345 becomes SF000000012345; for 15
                // characters in all, which matches the stored length; IncP_Out then advances the
                // queue pointer.
                cmd_out[pnt_out] = "SF0" + uf1.ToString("D11") + ";";
                length_cmd_out[pnt_out] = 15;
                IncP_Out();
            }
            if (f2 > 0)
            {
                // Stop frequency uses the same 15-character layout with the SF1 prefix.
                cmd_out[pnt_out] = "SF1" + uf2.ToString("D11") + ";";
                length_cmd_out[pnt_out] = 15;
                IncP_Out();
            }
            tabPage.SelectedTab = tabS21_2;
            CNT_SelectedGUI = 0;
        }


        /// <summary>
        /// Prepares S21 page 2 by copying the main marker texts and mirroring the shared marker
        /// flags into the S21 pictures.
        /// </summary>
        void InitializeS21_2()
        {
            // Copies a main-page marker only into an empty S21 box, so text already typed on the
            // S21 page is never overwritten and an empty source copies nothing.
            if (textBoxMK1_s21.Text == "" && textBoxMK1.Text != "")
            {
                textBoxMK1_s21.Text = textBoxMK1.Text;
            }
            if (textBoxMK2_s21.Text == "" && textBoxMK2.Text != "")
            {
                textBoxMK2_s21.Text = textBoxMK2.Text;
            }
            if (textBoxMK3_s21.Text == "" && textBoxMK3.Text != "")
            {
                textBoxMK3_s21.Text = textBoxMK3.Text;
            }
            if (textBoxMK4_s21.Text == "" && textBoxMK4.Text != "")
            {
                textBoxMK4_s21.Text = textBoxMK4.Text;
            }
            if (textBoxMK5_s21.Text == "" && textBoxMK5.Text != "")
            {
                textBoxMK5_s21.Text = textBoxMK5.Text;
            }
            if (textBoxMK6_s21.Text == "" && textBoxMK6.Text != "")
            {
                textBoxMK6_s21.Text = textBoxMK6.Text;
            }
            if (textBoxMK7_s21.Text == "" && textBoxMK7.Text != "")
            {
                textBoxMK7_s21.Text = textBoxMK7.Text;
            }
            if (textBoxMK8_s21.Text == "" && textBoxMK8.Text != "")
            {
                textBoxMK8_s21.Text = textBoxMK8.Text;
            }
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            // The S21 pictures are drawn from the same mk flags the main page uses, so a marker
            // picked there appears selected here.
            if (mk_l5 == true)
            {
                picturel5_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l5_on");
            }
            else
            {
                picturel5_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l5");
            }
            if (mk_l4 == true)
            {
                picturel4_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l4_on");
            }
            else
            {
                picturel4_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l4");
            }
            if (mk_l3 == true)
            {
                picturel3_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l3_on");
            }
            else
            {
                picturel3_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l3");
            }

            // On the S21 page the l2 picture follows mk_l1 and the l1 picture follows mk_l2;
            // Setl1_s21 and Setl2_s21 use the same pairing, so the three places must be changed
            // together.
            if (mk_l1 == true)
            {
                picturel2_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l2_on");
            }
            else
            {
                picturel2_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l2");
            }
            if (mk_l2 == true)
            {
                picturel1_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l1_on");
            }
            else
            {
                picturel1_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l1");
            }
            if (mk_l0 == true)
            {
                picturel0_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l0_on");
            }
            else
            {
                picturel0_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l0");
            }

        }

        /// <summary>
        /// One-of-six selection for l0 on the S21 page: l1 to l5 are cleared, then l0 takes the
        /// requested state.
        /// </summary>
        void Setl0_s21(bool sel)
        {
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            picturel5_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l5");
            mk_l5 = false;
            picturel4_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l4");
            mk_l4 = false;
            picturel3_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l3");
            mk_l3 = false;
            picturel2_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l2");
            mk_l2 = false;
            picturel1_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l1");
            mk_l1 = false;
            if (sel == true)
            {
                picturel0_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l0_on");
                mk_l0 = true;
            }
            else
            {
                picturel0_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l0");
                mk_l0 = false;
            }
        }
        /// <summary>
        /// Toggles l0 from mk_l0, so repeated clicks alternate between selected and cleared.
        /// </summary>
        void Click_MKl0_s21()
        {
            if (mk_l0 == true)
            {
                Setl0_s21(false);
            }
            else
            {
                Setl0_s21(true);
            }
        }
        /// <summary>
        /// Click handler for the S21 l0 picture.
        /// </summary>
        private void picturel0_s21_Click(object sender, EventArgs e)
        {
            Click_MKl0_s21();
        }



        /// <summary>
        /// Clears l5, l4, l3 and the l2 picture, then sets the l1 picture, with flags following the
        /// S21 pairing described in InitializeS21_2.
        /// </summary>
        void Setl1_s21(bool sel)
        {
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            picturel5_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l5");
            mk_l5 = false;
            picturel4_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l4");
            mk_l4 = false;
            picturel3_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l3");
            mk_l3 = false;
            picturel2_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l2");
            // Flag paired with the l2 picture on this page.
            mk_l1 = false;
            if (sel == true)
            {
                picturel1_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l1_on");
                mk_l2 = true;
            }
            else
            {
                picturel1_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l1");
                mk_l2 = false;
            }
            picturel0_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l0");
            mk_l0 = false;
        }
        /// <summary>
        /// Reads mk_l2, the flag paired with the l1 picture, to decide the toggle.
        /// </summary>
        void Click_MKl1_s21()
        {
            if (mk_l2 == true)
            {
                Setl1_s21(false);
            }
            else
            {
                Setl1_s21(true);
            }
        }
        /// <summary>
        /// Click handler for the S21 l1 picture.
        /// </summary>
        private void picturel1_s21_Click(object sender, EventArgs e)
        {
            Click_MKl1_s21();
        }


        /// <summary>
        /// Selects or clears the l2 picture through mk_l1 and clears the others, following the same
        /// pairing.
        /// </summary>
        void Setl2_s21(bool sel)
        {
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            picturel5_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l5");
            mk_l5 = false;
            picturel4_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l4");
            mk_l4 = false;
            picturel3_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l3");
            mk_l3 = false;
            if (sel == true)
            {
                picturel2_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l2_on");
                mk_l1 = true;
            }
            else
            {
                picturel2_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l2");
                mk_l1 = false;
            }
            picturel1_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l1");
            mk_l2 = false;
            picturel0_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l0");
            mk_l0 = false;
        }
        /// <summary>
        /// Toggles from mk_l1, the flag that Setl2_s21 writes for the l2 picture.
        /// </summary>
        void Click_MKl2_s21()
        {
            if (mk_l1 == true)
            {
                Setl2_s21(false);
            }
            else
            {
                Setl2_s21(true);
            }
        }
        /// <summary>
        /// Click handler for the S21 l2 picture.
        /// </summary>
        private void picturel2_s21_Click(object sender, EventArgs e)
        {
            Click_MKl2_s21();
        }


        /// <summary>
        /// One-of-six selection for l3 on the S21 page; all other pictures and flags are cleared.
        /// </summary>
        void Setl3_s21(bool sel)
        {
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            picturel5_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l5");
            mk_l5 = false;
            picturel4_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l4");
            mk_l4 = false;
            if (sel == true)
            {
                picturel3_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l3_on");
                mk_l3 = true;
            }
            else
            {
                picturel3_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l3");
                mk_l3 = false;
            }
            picturel2_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l2");
            mk_l2 = false;
            picturel1_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l1");
            mk_l1 = false;
            picturel0_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l0");
            mk_l0 = false;
        }
        /// <summary>
        /// Toggles l3 from mk_l3.
        /// </summary>
        void Click_MKl3_s21()
        {
            if (mk_l3 == true)
            {
                Setl3_s21(false);
            }
            else
            {
                Setl3_s21(true);
            }
        }
        /// <summary>
        /// Click handler for the S21 l3 picture.
        /// </summary>
        private void picturel3_s21_Click(object sender, EventArgs e)
        {
            Click_MKl3_s21();
        }


        /// <summary>
        /// One-of-six selection for l4 on the S21 page, the S21 counterpart of Setl4.
        /// </summary>
        void Setl4_s21(bool sel)
        {
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            picturel5_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l5");
            mk_l5 = false;
            if (sel == true)
            {
                picturel4_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l4_on");
                mk_l4 = true;
            }
            else
            {
                picturel4_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l4");
                mk_l4 = false;
            }
            picturel3_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l3");
            mk_l3 = false;
            picturel2_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l2");
            mk_l2 = false;
            picturel1_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l1");
            mk_l1 = false;
            picturel0_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l0");
            mk_l0 = false;
        }
        /// <summary>
        /// Toggles l4 from mk_l4 on the S21 page.
        /// </summary>
        void Click_MKl4_s21()
        {
            if (mk_l4 == true)
            {
                Setl4_s21(false);
            }
            else
            {
                Setl4_s21(true);
            }
        }
        /// <summary>
        /// Click handler for the S21 l4 picture.
        /// </summary>
        private void picturel4_s21_Click(object sender, EventArgs e)
        {
            Click_MKl4_s21();
        }



        /// <summary>
        /// One-of-six selection for l5 on the S21 page, the S21 counterpart of Setl5.
        /// </summary>
        void Setl5_s21(bool sel)
        {
            ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            if (sel == true)
            {
                picturel5_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l5_on");
                mk_l5 = true;
            }
            else
            {
                picturel5_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l5");
                mk_l5 = false;
            }
            picturel4_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l4");
            mk_l4 = false;
            picturel3_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l3");
            mk_l3 = false;
            picturel2_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l2");
            mk_l2 = false;
            picturel1_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l1");
            mk_l1 = false;
            picturel0_s21.Image = (System.Drawing.Bitmap)rm.GetObject("l0");
            mk_l0 = false;
        }
        /// <summary>
        /// Toggles l5 from mk_l5 on the S21 page.
        /// </summary>
        void Click_MKl5_s21()
        {
            if (mk_l5 == true)
            {
                Setl5_s21(false);
            }
            else
            {
                Setl5_s21(true);
            }
        }
        /// <summary>
        /// Click handler for the S21 l5 picture.
        /// </summary>
        private void picturel5_s21_Click(object sender, EventArgs e)
        {
            Click_MKl5_s21();
        }

        /// <summary>
        /// Moves on to S21 page 3 or to the spectrum analyzer tab.
        /// </summary>
        private void btnS21_2go_Click(object sender, EventArgs e)
        {
            GoToS21_3();

        }
        /// <summary>
        /// Sets the attenuation and SWR scale defaults and texts for the current flow, passes the
        /// eight S21 marker texts to Goto_SX1_3, then opens the matching tab.
        /// </summary>
        void GoToS21_3()
        {
            // Default attenuation index 3 and default S21_3_3 text; the first switch below
            // overrides them for cable loss and isolation.
            dBAttdiv_s21.UiVal = 3;
            lbl_S21_3_3.Text = resourceManager.GetString("S21_3_3");
            switch (IndexPage)
            {
                case ListPage.VNAS21:
                    lbl_S21_3_1.Text = resourceManager.GetString("Start_b");
                    break;
                case ListPage.VNA_ISOLATION:
                case ListPage.VNA_ISOLATION_INHOUSE:
                    lbl_S21_3_1.Text = resourceManager.GetString("Start_c");
                    lbl_S21_3_3.Text = resourceManager.GetString("S21_3_3b");
                    break;
                case ListPage.VNA_CABLE_LOSS:
                    lbl_S21_3_1.Text = resourceManager.GetString("Start_d");
                    // Cable loss starts the attenuation scale at index 0 instead of 3.
                    dBAttdiv_s21.UiVal = 0;
                    break;
                case ListPage.VNA_SPECTRUM_ANALYZER:
                    lbl_S21_3_1.Text = resourceManager.GetString("Start_e");
                    break;
            }
            // The attenuation box shows the PointPerDiv_LogMag entry at the index chosen above.
            textAttDB_s21.Text = PointPerDiv_LogMag[dBAttdiv_s21.UiVal].ToString();
            // Called before the tab switch, with marker texts as typed, so the markers are handled
            // before the next page shows.
            Goto_SX1_3(textBoxMK1_s21.Text, textBoxMK2_s21.Text, textBoxMK3_s21.Text, textBoxMK4_s21.Text, textBoxMK5_s21.Text, textBoxMK6_s21.Text, textBoxMK7_s21.Text, textBoxMK8_s21.Text);
            // Isolation hides the S21_3 form parts while VNAS21 and cable loss show them; every
            // listed flow sets the SWR index to 3, and an IndexPage outside the four cases changes
            // neither the tab nor SWRdiv_s21.
            switch (IndexPage)
            {
                case ListPage.VNA_ISOLATION:
                case ListPage.VNA_ISOLATION_INHOUSE:
                    S21_3FormVisible(false);
                    tabPage.SelectedTab = tabS21_3;
                    SWRdiv_s21.UiVal = 3;
                    CNT_SelectedGUI = 0;
                    break;
                case ListPage.VNAS21:
                    S21_3FormVisible(true);
                    SWRdiv_s21.UiVal = 3;
                    tabPage.SelectedTab = tabS21_3;
                    CNT_SelectedGUI = 0;
                    break;
                case ListPage.VNA_CABLE_LOSS:
                    S21_3FormVisible(true);
                    SWRdiv_s21.UiVal = 3;
                    tabPage.SelectedTab = tabS21_3;
                    CNT_SelectedGUI = 0;
                    break;
                // The spectrum analyzer flow opens SpecAna and leaves the S21_3 form visibility as
                // it was.
                case ListPage.VNA_SPECTRUM_ANALYZER:
                    SWRdiv_s21.UiVal = 3;
                    tabPage.SelectedTab = SpecAna;
                    CNT_SelectedGUI = 0;
                    break;
            }

            // Written for every flow, so the SWR box matches SWRdiv_s21 even when no tab change
            // took place.
            textSWR_s21.Text = PointPerDiv_SWR[SWRdiv_s21.UiVal].ToString();
        }
    }




}
