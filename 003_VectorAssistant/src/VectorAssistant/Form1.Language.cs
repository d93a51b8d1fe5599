/*
 * Fills the form's visible text from a per-language embedded resource set, lets the language menu
 * switch that set at run time, and gathers small helpers used elsewhere in the form. Each language
 * menu handler stores a code in the shared language field, checks its own menu item, unchecks the
 * other five, and then calls LoadLanguage. LoadLanguage builds a ResourceManager for that code and
 * rewrites every label from it. Several S21 headings also depend on the shared IndexPage, so their
 * text reflects the page kind current when LoadLanguage last ran. The remaining methods clamp
 * frequencies, wrap a ring index, pull a numeric prefix out of text, seed scale and power-meter
 * fields from stored selection indexes, load button images, move between tabs, and marshal calls
 * from worker threads onto the UI thread with Invoke.
 */
using System;
using System.Windows.Forms;
using System.CodeDom.Compiler;

using System.Net.Sockets;


using System.Reflection;

using System.Resources;
using System.Globalization;

using System.Drawing;
using System.Drawing.Drawing2D;


namespace VectorAssistant
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Builds the resource base name from the language field, stores a new ResourceManager in
        /// the shared resourceManager field, and writes localized text into the menus, the labels
        /// and the prompt of comboVFlist. Several keys are reused across pages. The section headers
        /// lblAntenna, lblFilter, lblCable, lblSpectrum and lblInhouse take the same keys as lblI1,
        /// lblI2, lblI3, lblI4 and lblI6, and the S21 pages reuse the S11 key names for their
        /// matching rows.
        /// </summary>
        private void LoadLanguage()
        {
            // Button back and next
            LoadBackNext_Btn();

            // Any SystemException, including MissingManifestResourceException when no resource set
            // exists for the chosen code, ends the update silently. Labels already written keep
            // the new text and the rest keep their previous text.
            try
            {
                // For example, language GER gives the base name VectorAssistant.GER, which has to
                // match an embedded resources name in this assembly.
                string languageResource = "VectorAssistant." + language;
                resourceManager = null;

                resourceManager = new ResourceManager(languageResource, this.GetType().Assembly);
                // Probe lookup whose result is discarded. It makes the ResourceManager locate the
                // resource set now, so a missing language throws here before any label is touched
                // rather than partway through the list.
                resourceManager.GetString("Error");

                // Init
                languageToolStripMenuItem.Text = resourceManager.GetString("Language");
                // The language names are fixed literals and are not looked up, so each menu entry
                // reads the same whatever language is active.
                eNGToolStripMenuItem.Text = "English";
                gERToolStripMenuItem.Text = "Deutsch";
                eSPToolStripMenuItem.Text = "Espanol";
                fRAToolStripMenuItem.Text = "Francais";
                iTAToolStripMenuItem.Text = "Italiano";
                cHIToolStripMenuItem.Text = "Chinese";
                // The value of SN is appended directly after the localized prefix, so any
                // separator has to be part of the resource string.
                labelINFO.Text = resourceManager.GetString("InfoVerSW") + SN;
                SWname.Text = resourceManager.GetString("SWname");

                lblI1.Text = resourceManager.GetString("lblI1");
                lblI2.Text = resourceManager.GetString("lblI2");
                lblI3.Text = resourceManager.GetString("lblI3");
                lblI4.Text = resourceManager.GetString("lblI4");
                lblI5.Text = resourceManager.GetString("lblI5");
                lblI6.Text = resourceManager.GetString("lblI6");
                // Antenna
                lblAntenna.Text = resourceManager.GetString("lblI1");
                lblA1.Text = resourceManager.GetString("lblA1");
                lblA2.Text = resourceManager.GetString("lblA2");
                lblA3.Text = resourceManager.GetString("lblA3");
                lblA4.Text = resourceManager.GetString("lblA4");
                lblA5.Text = resourceManager.GetString("lblA5");
                // Filter
                lblFilter.Text = resourceManager.GetString("lblI2");
                lblF1.Text = resourceManager.GetString("lblF1");
                lblF2.Text = resourceManager.GetString("lblF2");
                lblF3.Text = resourceManager.GetString("lblF3");
                // Cable
                lblCable.Text = resourceManager.GetString("lblI3");
                lblC1.Text = resourceManager.GetString("lblC1");
                lblC2.Text = resourceManager.GetString("lblC2");
                // Spectrum
                lblSpectrum.Text = resourceManager.GetString("lblI4");
                lblS1.Text = resourceManager.GetString("lblS1");
                lblS2.Text = resourceManager.GetString("lblS2");
                lblS3.Text = resourceManager.GetString("lblS3");
                lblS4.Text = resourceManager.GetString("lblS4");
                // Inhouse
                lblInhouse.Text = resourceManager.GetString("lblI6");
                lblH1.Text = resourceManager.GetString("lblH1");
                lblH2.Text = resourceManager.GetString("lblH2");
                lblH3.Text = resourceManager.GetString("lblH3");
                lblH4.Text = resourceManager.GetString("lblH4");

                // VNA S11
                lbl_underContruction.Text = resourceManager.GetString("Start_0");

                // Every lbl_S11_*_1 page heading uses the same Start_a key, so all S11 pages share
                // one title.
                lbl_S11_0_1.Text = resourceManager.GetString("Start_a");
                lbl_S11_0_2.Text = resourceManager.GetString("S11_0_2");
                lbl_S11_0_3.Text = resourceManager.GetString("S11_0_3");
                lbl_S11_0_4.Text = resourceManager.GetString("S11_0_4");

                // The first S21 row heading depends on the current measurement page. VNAS21 and
                // any unlisted page use Start_b, both isolation pages share Start_c, cable loss
                // uses Start_d and the spectrum analyzer uses Start_e. For example, with IndexPage
                // at VNA_CABLE_LOSS the heading gets Start_d. The same mapping is repeated for
                // each S21 page below.
                switch (IndexPage)
                {
                    case ListPage.VNAS21: lbl_S21_0_1.Text = resourceManager.GetString("Start_b"); break;
                    case ListPage.VNA_ISOLATION: case ListPage.VNA_ISOLATION_INHOUSE: lbl_S21_0_1.Text = resourceManager.GetString("Start_c"); break;
                    case ListPage.VNA_CABLE_LOSS: lbl_S21_0_1.Text = resourceManager.GetString("Start_d"); break;
                    case ListPage.VNA_SPECTRUM_ANALYZER: lbl_S21_0_1.Text = resourceManager.GetString("Start_e"); break;
                    default: lbl_S21_0_1.Text = resourceManager.GetString("Start_b"); break;
                }
                lbl_S21_0_2.Text = resourceManager.GetString("S11_0_2");
                lbl_S21_0_3.Text = resourceManager.GetString("S11_0_3");
                lbl_S21_0_4.Text = resourceManager.GetString("S11_0_4");

                lbl_S11_1_1.Text = resourceManager.GetString("Start_a");
                lbl_S11_1_2.Text = resourceManager.GetString("S11_1_2");
                lbl_S11_1_3.Text = resourceManager.GetString("S11_1_3");
                lbl_S11_1_4.Text = resourceManager.GetString("S11_1_4");
                lbl_S11_1_5.Text = resourceManager.GetString("S11_1_5");
                lbl_S11_1_6.Text = resourceManager.GetString("S11_1_6");
                lbl_S11_1_or.Text = resourceManager.GetString("lbl_or");


                // Same page-dependent heading as above, for the second S21 page. The four mappings
                // have to stay identical for the S21 page titles to agree with one another.
                switch (IndexPage)
                {
                    case ListPage.VNAS21: lbl_S21_1_1.Text = resourceManager.GetString("Start_b"); break;
                    case ListPage.VNA_ISOLATION: case ListPage.VNA_ISOLATION_INHOUSE: lbl_S21_1_1.Text = resourceManager.GetString("Start_c"); break;
                    case ListPage.VNA_CABLE_LOSS: lbl_S21_1_1.Text = resourceManager.GetString("Start_d"); break;
                    case ListPage.VNA_SPECTRUM_ANALYZER: lbl_S21_1_1.Text = resourceManager.GetString("Start_e"); break;
                    default: lbl_S21_1_1.Text = resourceManager.GetString("Start_b"); break;
                }

                lbl_S21_1_2.Text = resourceManager.GetString("S11_1_2");
                lbl_S21_1_3.Text = resourceManager.GetString("S11_1_3");
                lbl_S21_1_4.Text = resourceManager.GetString("S11_1_4");
                lbl_S21_1_5.Text = resourceManager.GetString("S11_1_5");
                lbl_S21_1_6.Text = resourceManager.GetString("S11_1_6");
                lbl_S21_1_or.Text = resourceManager.GetString("lbl_or");


                lbl_S11_2_1.Text = resourceManager.GetString("Start_a");
                lbl_S11_2_2.Text = resourceManager.GetString("S11_2_2");
                lbl_S11_2_3.Text = resourceManager.GetString("S11_2_3");

                // Marker captions are the localized word followed by a fixed number, so the
                // resources need only one Marker entry for all eight.
                lbl_S11_2_m1.Text = resourceManager.GetString("Marker") + " 1";
                lbl_S11_2_m2.Text = resourceManager.GetString("Marker") + " 2";
                lbl_S11_2_m3.Text = resourceManager.GetString("Marker") + " 3";
                lbl_S11_2_m4.Text = resourceManager.GetString("Marker") + " 4";
                lbl_S11_2_m5.Text = resourceManager.GetString("Marker") + " 5";
                lbl_S11_2_m6.Text = resourceManager.GetString("Marker") + " 6";
                lbl_S11_2_m7.Text = resourceManager.GetString("Marker") + " 7";
                lbl_S11_2_m8.Text = resourceManager.GetString("Marker") + " 8";

                // Third copy of the page-dependent S21 heading mapping.
                switch (IndexPage)
                {
                    case ListPage.VNAS21: lbl_S21_2_1.Text = resourceManager.GetString("Start_b"); break;
                    case ListPage.VNA_ISOLATION: case ListPage.VNA_ISOLATION_INHOUSE: lbl_S21_2_1.Text = resourceManager.GetString("Start_c"); break;
                    case ListPage.VNA_CABLE_LOSS: lbl_S21_2_1.Text = resourceManager.GetString("Start_d"); break;
                    case ListPage.VNA_SPECTRUM_ANALYZER: lbl_S21_2_1.Text = resourceManager.GetString("Start_e"); break;
                    default: lbl_S21_2_1.Text = resourceManager.GetString("Start_b"); break;
                }
                lbl_S21_2_2.Text = resourceManager.GetString("S11_2_2");
                lbl_S21_2_3.Text = resourceManager.GetString("S11_2_3");

                lbl_S21_2_m1.Text = resourceManager.GetString("Marker") + " 1";
                lbl_S21_2_m2.Text = resourceManager.GetString("Marker") + " 2";
                lbl_S21_2_m3.Text = resourceManager.GetString("Marker") + " 3";
                lbl_S21_2_m4.Text = resourceManager.GetString("Marker") + " 4";
                lbl_S21_2_m5.Text = resourceManager.GetString("Marker") + " 5";
                lbl_S21_2_m6.Text = resourceManager.GetString("Marker") + " 6";
                lbl_S21_2_m7.Text = resourceManager.GetString("Marker") + " 7";
                lbl_S21_2_m8.Text = resourceManager.GetString("Marker") + " 8";

                lbl_S11_3_1.Text = resourceManager.GetString("Start_a");
                lbl_S11_3_2.Text = resourceManager.GetString("S11_3_2");
                lbl_S11_3_db.Text = resourceManager.GetString("S11_3_db");
                lbl_S11_3_swr.Text = resourceManager.GetString("S11_3_swr");
                lbl_S11_3_phase.Text = resourceManager.GetString("S11_3_phase");
                lbl_S11_3_smith.Text = resourceManager.GetString("S11_3_smith");

                // In this S11 set the third unit label uses degdiv, while the matching S21 set
                // below uses dbdiv in that position, so the two blocks are not interchangeable.
                labelscale_1.Text = resourceManager.GetString("scale");
                labelscale_2.Text = resourceManager.GetString("scale");
                labelscale_3.Text = resourceManager.GetString("scale");
                labelscale_1a.Text = resourceManager.GetString("dbdiv");
                labelscale_2a.Text = resourceManager.GetString("swrdiv");
                labelscale_3a.Text = resourceManager.GetString("degdiv");


                // Besides the heading, the isolation pages also switch the description row to
                // S21_3_3b. Every other page kind, including the default, uses S21_3_3.
                switch (IndexPage)
                {
                    case ListPage.VNAS21:
                        lbl_S21_3_1.Text = resourceManager.GetString("Start_b");
                        lbl_S21_3_3.Text = resourceManager.GetString("S21_3_3");
                        break;
                    case ListPage.VNA_ISOLATION:
                    case ListPage.VNA_ISOLATION_INHOUSE:
                        lbl_S21_3_1.Text = resourceManager.GetString("Start_c");
                        lbl_S21_3_3.Text = resourceManager.GetString("S21_3_3b");
                        break;
                    case ListPage.VNA_CABLE_LOSS:
                        lbl_S21_3_1.Text = resourceManager.GetString("Start_d");
                        lbl_S21_3_3.Text = resourceManager.GetString("S21_3_3");
                        break;
                    case ListPage.VNA_SPECTRUM_ANALYZER:
                        lbl_S21_3_1.Text = resourceManager.GetString("Start_e");
                        lbl_S21_3_3.Text = resourceManager.GetString("S21_3_3");
                        break;

                    default:
                        lbl_S21_3_1.Text = resourceManager.GetString("Start_b");
                        lbl_S21_3_3.Text = resourceManager.GetString("S21_3_3");
                        break;
                }
                lbl_S21_3_2.Text = resourceManager.GetString("S21_3_2");
                lbl_S21_3_db.Text = resourceManager.GetString("S11_3_db");
                lbl_S21_3_swr.Text = resourceManager.GetString("S11_3_swr");
                // The attenuation row takes its caption from an S11-prefixed key, S11_3_Attdb,
                // even though it appears only on the S21 page.
                lbl_S21_3_AttdB.Text = resourceManager.GetString("S11_3_Attdb");

                labelscale_1b.Text = resourceManager.GetString("scale");
                labelscale_2b.Text = resourceManager.GetString("scale");
                labelscale_3b.Text = resourceManager.GetString("scale");
                labelscale_1c.Text = resourceManager.GetString("dbdiv");
                labelscale_2c.Text = resourceManager.GetString("swrdiv");
                labelscale_3c.Text = resourceManager.GetString("dbdiv");

                // StartCalS11, StartCalS21 and ViewCalS21mode run after resourceManager has been
                // replaced, so any text they fetch from it comes from the newly chosen language.
                StartCalS11();
                lbl_S11_4_2.Text = resourceManager.GetString("S11_4_2");
                lbl_S11_4_3.Text = resourceManager.GetString("S11_4_3");
                lbl_StartCal.Text = resourceManager.GetString("Startcal");
                lbl_MeasUncal.Text = resourceManager.GetString("MeasUncal");

                StartCalS21();
                lbl_S21_4_2.Text = resourceManager.GetString("S21_4_2");
                lbl_S21_4_3.Text = resourceManager.GetString("S21_4_3");
                lbl_StartCal2.Text = resourceManager.GetString("Startcal");
                lbl_MeasUncal2.Text = resourceManager.GetString("MeasUncal");

                // CALS11
                lblCals11_0.Text = resourceManager.GetString("cals11");
                lblCals11.Text = resourceManager.GetString("cals110");
                lblCalS11_A.Text = resourceManager.GetString("cals11a");
                lblCalS11_B.Text = resourceManager.GetString("cals11b");
                lblCalS11_C.Text = resourceManager.GetString("cals11c");
                lblCalS11_D.Text = resourceManager.GetString("cals11d");

                ViewCalS21mode();
                labelCal21.Text = resourceManager.GetString("cals21");
                labelCal21_2.Text = resourceManager.GetString("cals212");





                // DTF
                lblDTF_0.Text = resourceManager.GetString("dtf_0");
                lblDTF_1.Text = resourceManager.GetString("dtf_1");
                lblDTF_2.Text = resourceManager.GetString("dtf_2");
                lblDTF_3.Text = resourceManager.GetString("dtf_3");
                lblDTF_4.Text = resourceManager.GetString("dtf_4");
                lblDTF_or.Text = resourceManager.GetString("lbl_or");

                // Only the combo box's displayed text is set, as a prompt. Its item list is not
                // changed here.
                comboVFlist.Text = resourceManager.GetString("lbl_choose");

                // GPSA
                lblGPSA_0.Text = resourceManager.GetString("gpsa_0");
                lblGPSA_1.Text = resourceManager.GetString("gpsa_1");
                lblGPSA_2.Text = resourceManager.GetString("gpsa_2");
                lblGPSA_3.Text = resourceManager.GetString("gpsa_3");
                lblGPSA_4.Text = resourceManager.GetString("gpsa_4");
                lblGPSA_5.Text = resourceManager.GetString("gpsa_5");

                // The second GPSA page reuses the gpsa_0 heading key of the first page.
                lblGPSA_b_0.Text = resourceManager.GetString("gpsa_0");
                lblGPSA_b_1.Text = resourceManager.GetString("gpsa_b_1");
                lblGPSA_b_2.Text = resourceManager.GetString("gpsa_b_2");
                lblGPSA_b_3.Text = resourceManager.GetString("gpsa_b_3");
                lblGPSA_b_4.Text = resourceManager.GetString("gpsa_b_4");
                lbl_gpsa_sec.Text = resourceManager.GetString("lbl_sec");
                lbl_gpsa_min.Text = resourceManager.GetString("lbl_min");

                // Spec An
                lbl_SpecAn_0.Text = resourceManager.GetString("Start_e");
                lbl_SpecAn_1.Text = resourceManager.GetString("SpecAn_1");
                lbl_SpecAn_2.Text = resourceManager.GetString("SpecAn_2");
                lbl_SpecAn_2b.Text = resourceManager.GetString("lbl_dBm");
                lbl_SpecAn_3.Text = resourceManager.GetString("SpecAn_3");
                lbl_SpecAn_3b.Text = resourceManager.GetString("lbl_dBm");


                // GPS MAP
                lblGPSm1_0.Text = resourceManager.GetString("GPSmap_L0");
                lblGPSm1_1.Text = resourceManager.GetString("GPSmap_L1");
                lblGPSm1_2.Text = resourceManager.GetString("GPSmap_L2");
                lblGPSm1_3.Text = resourceManager.GetString("GPSmap_L3");
                lblGPSm1_4.Text = resourceManager.GetString("GPSmap_L4");
                // The GPS map's last row reuses the GPSA key gpsa_5.
                lblGPSm1_5.Text = resourceManager.GetString("gpsa_5");

                // GPS MAP Tab 2
                lblGPSm2_0.Text = resourceManager.GetString("GPSmap_L0");
                // The second GPS map tab borrows the GPSA time-row keys gpsa_b_1 and gpsa_b_2
                // together with the shared minute and second unit keys.
                lblGPSm2_1.Text = resourceManager.GetString("gpsa_b_1");
                lblGPSm2_1b.Text = resourceManager.GetString("lbl_min");
                lblGPSm2_2.Text = resourceManager.GetString("gpsa_b_2");
                lblGPSm2_2b.Text = resourceManager.GetString("lbl_sec");
                lblGPSm2_3.Text = resourceManager.GetString("GPSmap_L5");
                lblGPSm2_3b.Text = resourceManager.GetString("lbl_MHz");
                lblGPSm2_4.Text = resourceManager.GetString("GPSmap_L6");
                lblGPSm2_5.Text = resourceManager.GetString("GPSmap_L7");


                // Power meter
                lbl_pm0_0.Text = resourceManager.GetString("lbl_pm_0");

                // The power meter start rows reuse the S11 start-page keys S11_0_2 to S11_0_4.
                lbl_pm0_a.Text = resourceManager.GetString("S11_0_2");

                lbl_pm0_b.Text = resourceManager.GetString("S11_0_3");

                lbl_pm0_c.Text = resourceManager.GetString("S11_0_4");

                // The three later power-meter pages all use the lbl_pm1_0 heading key.
                lbl_pm1_0.Text = resourceManager.GetString("lbl_pm1_0");
                // Label letters are shifted against key letters here: lbl_pm1_b takes lbl_pm1_a,
                // and so on through lbl_pm1_e taking lbl_pm1_d.
                lbl_pm1_b.Text = resourceManager.GetString("lbl_pm1_a");
                lbl_pm1_c.Text = resourceManager.GetString("lbl_pm1_b");
                lbl_pm1_d.Text = resourceManager.GetString("lbl_pm1_c");
                lbl_pm1_e.Text = resourceManager.GetString("lbl_pm1_d");
                lbl_pmscale_a.Text = resourceManager.GetString("scale");
                lbl_pmscale_b.Text = resourceManager.GetString("scale");
                lbl_pmscale_c.Text = resourceManager.GetString("scale");

                lbl_pmmhz.Text = resourceManager.GetString("lbl_MHz");
                lbl_pmwatt.Text = resourceManager.GetString("lbl_Watt");
                lbl_pmdbm.Text = resourceManager.GetString("lbl_dBm");
                lbl_timediv.Text = resourceManager.GetString("lbl_msdiv");

                lbl_pm2_0.Text = resourceManager.GetString("lbl_pm1_0");

                lbl_pm2_a.Text = resourceManager.GetString("lbl_pm2_a");

                lbl_pm2_b.Text = resourceManager.GetString("lbl_pm2_b");

                lbl_pm2_c.Text = resourceManager.GetString("lbl_pm2_c");
                lbl_pm2_d.Text = resourceManager.GetString("lbl_pm2_d");
                lbl_pm2_e.Text = resourceManager.GetString("lbl_pm2_e");
                lbl_pm2_f.Text = resourceManager.GetString("lbl_pm2_f");
                lbl_pm2_g.Text = resourceManager.GetString("lbl_pm2_g");

                lbl_pm2_h.Text = resourceManager.GetString("lbl_pm2_h");
                lbl_pm2_i.Text = resourceManager.GetString("lbl_pm2_i");
                lbl_pm2_l.Text = resourceManager.GetString("lbl_pm2_l");
                lbl_pm2_m.Text = resourceManager.GetString("lbl_dBm");

                lbl_pm3_0.Text = resourceManager.GetString("lbl_pm1_0");
                lbl_pm3_a.Text = resourceManager.GetString("lbl_pm3_a");
                lbl_pm3_b.Text = resourceManager.GetString("lbl_pm3_b");
                lbl_pm3_c.Text = resourceManager.GetString("lbl_pm3_c");
                lbl_pm3_d.Text = resourceManager.GetString("lbl_pm3_d");
                lbl_pm3_e.Text = resourceManager.GetString("lbl_pm3_e");
                lbl_pm3_f.Text = resourceManager.GetString("lbl_pm3_f");
                lbl_pm_dB.Text = resourceManager.GetString("lbl_dB");



                // Other page
                labelWaitS11.Text = resourceManager.GetString("wait");
                // All six wait labels share one key. Their visibility is toggled separately, and
                // the DTF, GPSA and PM ones are shown and hidden from other threads by the Wait
                // callbacks below.
                labelWaitS21.Text = resourceManager.GetString("wait");
                labelWaitGPSA.Text = resourceManager.GetString("wait");
                labelWaitDTF.Text = resourceManager.GetString("wait");
                labelWaitGPSM.Text = resourceManager.GetString("wait");
                labelWaitPM.Text = resourceManager.GetString("wait");

            }
            catch (SystemException)
            {
            }
        }


        /// <summary>
        /// Selects the default language. Unlike the other five handlers, it takes its code from
        /// langDef rather than from a literal.
        /// </summary>
        private void eNGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            language = langDef;
            // Exactly one of the six language items ends up checked. The check marks are set
            // before LoadLanguage runs, so they show the choice even if that language's resources
            // then fail to load.
            eNGToolStripMenuItem.CheckState = CheckState.Checked;
            gERToolStripMenuItem.CheckState = CheckState.Unchecked;
            eSPToolStripMenuItem.CheckState = CheckState.Unchecked;
            fRAToolStripMenuItem.CheckState = CheckState.Unchecked;
            iTAToolStripMenuItem.CheckState = CheckState.Unchecked;
            cHIToolStripMenuItem.CheckState = CheckState.Unchecked;
            LoadLanguage();
        }
        /// <summary>
        /// Same pattern as the English handler, with the fixed code GER that LoadLanguage turns
        /// into the base name VectorAssistant.GER.
        /// </summary>
        private void gERToolStripMenuItem_Click(object sender, EventArgs e)
        {
            language = "GER";
            eNGToolStripMenuItem.CheckState = CheckState.Unchecked;
            gERToolStripMenuItem.CheckState = CheckState.Checked;
            eSPToolStripMenuItem.CheckState = CheckState.Unchecked;
            fRAToolStripMenuItem.CheckState = CheckState.Unchecked;
            iTAToolStripMenuItem.CheckState = CheckState.Unchecked;
            cHIToolStripMenuItem.CheckState = CheckState.Unchecked;
            LoadLanguage();
        }
        /// <summary>
        /// Same pattern with the code ESP.
        /// </summary>
        private void eSPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            language = "ESP";
            eNGToolStripMenuItem.CheckState = CheckState.Unchecked;
            gERToolStripMenuItem.CheckState = CheckState.Unchecked;
            eSPToolStripMenuItem.CheckState = CheckState.Checked;
            fRAToolStripMenuItem.CheckState = CheckState.Unchecked;
            iTAToolStripMenuItem.CheckState = CheckState.Unchecked;
            cHIToolStripMenuItem.CheckState = CheckState.Unchecked;
            LoadLanguage();
        }
        /// <summary>
        /// Same pattern with the code FRA.
        /// </summary>
        private void fRAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            language = "FRA";
            eNGToolStripMenuItem.CheckState = CheckState.Unchecked;
            gERToolStripMenuItem.CheckState = CheckState.Unchecked;
            eSPToolStripMenuItem.CheckState = CheckState.Unchecked;
            fRAToolStripMenuItem.CheckState = CheckState.Checked;
            iTAToolStripMenuItem.CheckState = CheckState.Unchecked;
            cHIToolStripMenuItem.CheckState = CheckState.Unchecked;
            LoadLanguage();
        }
        /// <summary>
        /// Same pattern with the code ITA.
        /// </summary>
        private void iTAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            language = "ITA";
            eNGToolStripMenuItem.CheckState = CheckState.Unchecked;
            gERToolStripMenuItem.CheckState = CheckState.Unchecked;
            eSPToolStripMenuItem.CheckState = CheckState.Unchecked;
            fRAToolStripMenuItem.CheckState = CheckState.Unchecked;
            iTAToolStripMenuItem.CheckState = CheckState.Checked;
            cHIToolStripMenuItem.CheckState = CheckState.Unchecked;
            LoadLanguage();
        }
        /// <summary>
        /// Same pattern with the code CHI.
        /// </summary>
        private void cHIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            language = "CHI";
            eNGToolStripMenuItem.CheckState = CheckState.Unchecked;
            gERToolStripMenuItem.CheckState = CheckState.Unchecked;
            eSPToolStripMenuItem.CheckState = CheckState.Unchecked;
            fRAToolStripMenuItem.CheckState = CheckState.Unchecked;
            iTAToolStripMenuItem.CheckState = CheckState.Unchecked;
            cHIToolStripMenuItem.CheckState = CheckState.Checked;
            LoadLanguage();
        }

        /// <summary>
        /// Advances the pnt_out ring index and keeps it in 0 to 99. For example, 99 becomes 100 and
        /// is reset to 0. Because the test is &gt;=, any larger value is also pulled back to 0 on
        /// the next call.
        /// </summary>
        private void IncP_Out()
        {
            pnt_out++;
            if (pnt_out >= 100)
            {
                pnt_out = 0;
            }
        }

        /// <summary>
        /// Clamps a frequency in Hz to the range MinFreq to MaxFreq and returns it, and values
        /// inside the range pass through unchanged. NaN fails both comparisons and is returned as
        /// is.
        /// </summary>
        private double VerifyFreq(double freqHz)
        {
            double freq = (double)freqHz;
            if (freq < MinFreq)
            {
                freq = MinFreq;
            }
            else if (freq > MaxFreq)
            {
                freq = MaxFreq;
            }
            return freq;
        }

        /// <summary>
        /// Returns true and the prefix of the input up to and including its last digit, dot or
        /// comma, or false with an empty output when none occurs. For "12.5 MHz" the last match is
        /// '5' at index 3, so Substring(0, 4) yields "12.5". Everything before that point is kept,
        /// so characters ahead of the number stay in the output, and a null input throws.
        /// </summary>
        private static bool ExtractNumFromString(string input_string, out string out_string)
        {
            out_string = "";
            string output_immediat = "";
            bool detect_num = false;
            int valInOut = input_string.LastIndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', ',' });
            if (valInOut >= 0)
            {
                detect_num = true;
                output_immediat = input_string.Substring(0, valInOut + 1);
                // The prefix is passed as the format string with no arguments under an en-US
                // culture, and text without placeholders comes back unchanged.
                out_string = string.Format(new CultureInfo("en-US"), output_immediat);
            }
            return detect_num;
        }


        /// <summary>
        /// Reapplies the stored trace switches for S11 and S21, then writes each scale text box
        /// from a lookup table indexed by the matching selection's UiVal. Every UiVal has to be a
        /// valid index into its table (PointPerDiv_LogMag, PointPerDiv_SWR, PointPerDiv_Phase,
        /// Point_div, Scale_watt, Scale_dBm, Scale_time_str). Otherwise indexing throws and the
        /// fields after it stay unwritten.
        /// </summary>
        private void SetParameterDefault()
        {
            LossdBon(ActiveLossdB);
            SMITHon(ActiveSmith);
            SWRon(ActiveSVWR);
            PHASEon(ActivePhase);

            LossdBon_s21(ActiveLossdB_s21);
            SWRon_s21(ActiveSWR_s21);

            // The dB-per-division fields all index PointPerDiv_LogMag: the S11 field, the S21
            // field and the S21 attenuation field.
            textDB.Text = PointPerDiv_LogMag[dBdiv.UiVal].ToString();
            textSWR.Text = PointPerDiv_SWR[SWRdiv.UiVal].ToString();
            textPhase.Text = PointPerDiv_Phase[Phasediv.UiVal].ToString();

            textDB_s21.Text = PointPerDiv_LogMag[dBdiv_s21.UiVal].ToString();
            textAttDB_s21.Text = PointPerDiv_LogMag[dBAttdiv_s21.UiVal].ToString();
            textSWR_s21.Text = PointPerDiv_SWR[SWRdiv_s21.UiVal].ToString();

            // Init spectrum analyzer
            txtNPoint.Text = Point_div[point_Val.UiVal].ToString();
            // The level limits, offset and trigger level are shown as the raw UiVal, not looked up
            // in a table.
            txtMaxLev.Text = maxLev_Val.UiVal.ToString();
            txtMinLev.Text = minLev_Val.UiVal.ToString();

            // Init power meter
            txtPM_Watt.Text = Scale_watt[pm_watt.UiVal].ToString();
            txtPM_dBm.Text = Scale_dBm[pm_dBm.UiVal].ToString();
            // The time scale table already holds display strings, so no ToString call is needed.
            txtPM_time.Text = Scale_time_str[pm_time.UiVal];
            txt_PMoffset.Text = pm_offset.UiVal.ToString();

            txt_trigLev.Text = TrigLevel.UiVal.ToString();

            // TrigDir 0 shows Up, and any other value shows Down.
            if (TrigDir == 0)
                txt_TrigDir.Text = "Up";
            else
                txt_TrigDir.Text = "Down";

            ViewTrigParam(false);

        }

        /// <summary>
        /// Loads the icon for each menu button from the Resource1 resource set in this assembly.
        /// Several images are reused: imgCable_0 appears on btnI3 and btnC1, and imgInhouse_0 and
        /// imgPanoramaMeas_0 each appear on three buttons.
        /// </summary>
        private void LoadInterface()
        {
            // A SystemException, such as a missing resource set or an object that cannot be cast
            // to Bitmap, stops loading at that button. Earlier buttons keep their new images and
            // later ones keep whatever they had. A name that is not found gives null, which the
            // cast passes through, leaving that button without an image.
            try
            {
                ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());

                // Import images from ressources
                btnI1.Image = (Bitmap)rm.GetObject("imgAntenna_0");
                btnI2.Image = (Bitmap)rm.GetObject("imgFilter_0");
                btnI3.Image = (Bitmap)rm.GetObject("imgCable_0");
                btnI4.Image = (Bitmap)rm.GetObject("imgSpectrumAnalyzer_0");
                btnI5.Image = (Bitmap)rm.GetObject("imgTXPower_0");
                btnI6.Image = (Bitmap)rm.GetObject("imgInhouse_0");

                btnA1.Image = (Bitmap)rm.GetObject("imgReflection_0");
                btnA2.Image = (Bitmap)rm.GetObject("imgRadiation_0");
                btnA3.Image = (Bitmap)rm.GetObject("imgIsolation_0");
                btnA4.Image = (Bitmap)rm.GetObject("imgGPSAntenna_0");
                btnA5.Image = (Bitmap)rm.GetObject("imgPanoramaMeas_0");

                btnF1.Image = (Bitmap)rm.GetObject("imgFilterAdjust_0");
                btnF2.Image = (Bitmap)rm.GetObject("imgTETRAcoupler_0");
                btnF3.Image = (Bitmap)rm.GetObject("imgGroupDelay_0");

                btnC1.Image = (Bitmap)rm.GetObject("imgCable_0");
                btnC2.Image = (Bitmap)rm.GetObject("imgDTF_0");

                btnS1.Image = (Bitmap)rm.GetObject("imgSpectrumAnalyzer_0");
                btnS2.Image = (Bitmap)rm.GetObject("imgGPSpos_0");
                btnS3.Image = (Bitmap)rm.GetObject("imgInhouse_0");
                btnS4.Image = (Bitmap)rm.GetObject("imgPanoramaMeas_0");

                btnH1.Image = (Bitmap)rm.GetObject("imgPanoramaMeas_0");
                btnH2.Image = (Bitmap)rm.GetObject("imgIsolation_0");
                btnH3.Image = (Bitmap)rm.GetObject("imgInhouse_0");
                btnH4.Image = (Bitmap)rm.GetObject("imgGroupDelay_0");
            }
            catch (SystemException)
            {
            }
        }


        /// <summary>
        /// Calls DeactiveAllInit, shows the start tab and resets CNT_SelectedGUI to 0.
        /// </summary>
        private void GotoStart()
        {
            DeactiveAllInit();
            tabPage.SelectedTab = tabInit;
            CNT_SelectedGUI = 0;
        }

        /// <summary>
        /// Shows the error tab and resets CNT_SelectedGUI as GotoStart does, but without calling
        /// DeactiveAllInit.
        /// </summary>
        private void UnderConstruction()
        {
            tabPage.SelectedTab = tabError;
            CNT_SelectedGUI = 0;
        }

        /// <summary>
        /// CloseConn runs before Close, so it executes while the form is still open.
        /// </summary>
        private void ExitAssistant()
        {
            CloseConn();
            Close();
        }


        /// <summary>
        /// Can be called from any thread. Off the UI thread it re-enters itself through Invoke,
        /// which waits until the UI thread has run it, and on the UI thread it exits directly. Any
        /// exception raised through Invoke is swallowed, so a late call from a worker thread does
        /// nothing visible. This includes one thrown by ExitAssistant itself and one caused by the
        /// form's handle no longer existing.
        /// </summary>
        private void ExitAssistantCB()
        {
            if (InvokeRequired)
            {
                ExitAssistanceDel etAJT = new ExitAssistanceDel(ExitAssistantCB);
                try
                {
                    Invoke(etAJT);
                }
                catch
                {
                }
            }
            else
            {
                ExitAssistant();
            }
        }


        /// <summary>
        /// Switches to the CALS11 tab from any thread, using the same Invoke re-entry and exception
        /// swallowing as ExitAssistantCB.
        /// </summary>
        private void GoToS11CalibCB()
        {
            if (InvokeRequired)
            {
                GoToS11CalibDel etAJT = new GoToS11CalibDel(GoToS11CalibCB);
                try
                {
                    Invoke(etAJT);
                }
                catch
                {
                }
            }
            else
            {
                tabPage.SelectedTab = CALS11;
            }
        }


        /// <summary>
        /// The form's InvokeRequired is checked and its Invoke used. The delegate type
        /// AddListBoxCbDel is reused because it carries the single bool.
        /// </summary>
        private void WaitDTFCb(bool vis)
        {
            // Off the UI thread the call is re-entered there with vis boxed in the argument array.
            // Invoke blocks the caller until the label has been updated, and any exception it
            // raises is ignored.
            if (InvokeRequired)
            {
                AddListBoxCbDel WaitAJT = new AddListBoxCbDel(WaitDTFCb);
                try
                {
                    Invoke(WaitAJT, new object[] { vis });
                }
                catch
                {
                }
            }
            else
            {
                // Refresh repaints at once, so the label appears or disappears even if the UI
                // thread stays busy right after this call.
                labelWaitDTF.Visible = vis;
                labelWaitDTF.Refresh();
            }
        }

        /// <summary>
        /// Same marshalling as WaitDTFCb, for the GPSA wait label. A worker thread calling it waits
        /// until the UI thread has applied the change.
        /// </summary>
        private void WaitGPSACb(bool vis)
        {
            if (InvokeRequired)
            {
                AddListBoxCbDel WaitAJT = new AddListBoxCbDel(WaitGPSACb);
                try
                {
                    Invoke(WaitAJT, new object[] { vis });
                }
                catch
                {
                }
            }
            else
            {
                // Refresh forces the repaint immediately instead of waiting for the next idle
                // paint.
                labelWaitGPSA.Visible = vis;
                labelWaitGPSA.Refresh();
            }
        }

        /// <summary>
        /// Same marshalling as WaitDTFCb, for the power meter wait label. Failures inside Invoke
        /// are ignored in the same way.
        /// </summary>
        private void WaitPMCb(bool vis)
        {
            if (InvokeRequired)
            {
                AddListBoxCbDel WaitAJT = new AddListBoxCbDel(WaitPMCb);
                try
                {
                    Invoke(WaitAJT, new object[] { vis });
                }
                catch
                {
                }
            }
            else
            {
                // Refresh forces the repaint immediately, as in the other two wait callbacks.
                labelWaitPM.Visible = vis;
                labelWaitPM.Refresh();
            }
        }


    }
}
