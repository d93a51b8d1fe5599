namespace VectorAssistant
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO.Ports;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class Form1 : System.Windows.Forms.Form
    {
#if false // repeats declarations of another part of Form1: left out of the build
        public ResourceManager resourceManager;
        private int CNT_SelectedGUI;
        private int pnt_out;
        private double[] cableval;
#endif
        private int Npoint_DTF;
#if false // repeats declarations of another part of Form1: left out of the build
        private Form1.MogeWorkPM ModeGOPM;
#endif
        private IncrDirection TrigDir;
#if false // repeats declarations of another part of Form1: left out of the build
        private IContainer components;
        private System.Windows.Forms.TabControl tabPage;
        private System.Windows.Forms.TextBox txtRange;
        private System.Windows.Forms.TextBox txtDielectric;
        private System.Windows.Forms.ComboBox comboVFlist;
        private System.Windows.Forms.TabPage tabPM_1;
        private System.Windows.Forms.TabPage tabPM_2;
        private System.Windows.Forms.TabPage tabPM_3;
        private System.Windows.Forms.PictureBox check_Min;
        private System.Windows.Forms.PictureBox check_Normal;
        private System.Windows.Forms.PictureBox check_Single;
        private System.Windows.Forms.PictureBox check_Continue;
        private System.Windows.Forms.PictureBox check_peak;
        private System.Windows.Forms.PictureBox check_Avg;
        private System.Windows.Forms.Label lbl_timediv;
        private System.Windows.Forms.TextBox txtPM_time;
        private System.Windows.Forms.TextBox txtPM_Watt;
        private System.Windows.Forms.TextBox txtPM_dBm;
        private System.Windows.Forms.PictureBox check_dBm;
        private System.Windows.Forms.PictureBox check_Watt;
        private System.Windows.Forms.TextBox txt_PMoffset;
        private System.Windows.Forms.PictureBox check_PMMC;
        private System.Windows.Forms.PictureBox check_PMProtecs;
        private System.Windows.Forms.Label lbl_pm2_m;
        private System.Windows.Forms.TextBox txt_trigLev;
        private System.Windows.Forms.Label lbl_pm2_i;
        private CustomButton btn_triglev_r;
        private CustomButton btn_triglev_l;
        private System.Windows.Forms.TextBox txt_TrigDir;
        private System.Windows.Forms.Label lbl_pm2_l;
        private CustomButton btn_trigdir_r;
        private CustomButton btn_trigdir_l;
#endif
        private System.Windows.Forms.Label labelWaitDTF;
        private System.Windows.Forms.Label labelWaitGPSA;
        private System.Windows.Forms.Label labelWaitPM;
        private System.Windows.Forms.Label labelWaitS11;
        private System.Windows.Forms.Label labelWaitS21;
        private System.Windows.Forms.Label labelWaitGPSM;
#if false // repeats declarations of another part of Form1: left out of the build
        private string[] cmd_out;
        private int[] length_cmd_out;
        private bool Watt_on;
#endif
        private bool PM_Protecs_on;
#if false // repeats declarations of another part of Form1: left out of the build
        private bool ViewAVG;
        private bool ViewMin;
        private bool ViewMax;
        private IntParameter pm_watt;
        private int[] Scale_watt;
        private IntParameter pm_dBm;
        private int[] Scale_dBm;
        private IntParameter pm_time;
        private string[] Scale_time_str;
        private IntParameter pm_offset;
        private DoubleParameter TrigLevel;
#endif

        /// <summary>
        /// check_Watt and check_dBm act as a pair, and both handlers flip Watt_on whichever dot is
        /// clicked. Clicking the dot that is already on turns the other one on. Exactly one of the
        /// two images is dot_on after either click.
        /// </summary>
        private void check_Watt_Click(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());
            if (!this.Watt_on)
            {
                this.check_Watt.Image = (Bitmap) manager.GetObject("dot_on");
                this.check_dBm.Image = (Bitmap) manager.GetObject("dot_off");
                this.Watt_on = true;
            }
            else
            {
                this.check_Watt.Image = (Bitmap) manager.GetObject("dot_off");
                this.check_dBm.Image = (Bitmap) manager.GetObject("dot_on");
                this.Watt_on = false;
            }
        }

        private void check_dBm_Click(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());
            if (!this.Watt_on)
            {
                this.check_Watt.Image = (Bitmap) manager.GetObject("dot_on");
                this.check_dBm.Image = (Bitmap) manager.GetObject("dot_off");
                this.Watt_on = true;
            }
            else
            {
                this.check_Watt.Image = (Bitmap) manager.GetObject("dot_off");
                this.check_dBm.Image = (Bitmap) manager.GetObject("dot_on");
                this.Watt_on = false;
            }
        }

        /// <summary>
        /// The extracted number is not used. It only gates the step, so an entry with no number
        /// blocks changes. UiVal indexes Scale_watt, so any exception from Incr or from an index
        /// outside the array is swallowed and the text is left as it was.
        /// </summary>
        private void Watt_incr(IncrDirection dir, double incrcount)
        {
            string num;
            if (ExtractNumFromString(this.txtPM_Watt.Text, out num))
            {
                try
                {
                    this.pm_watt.Incr(dir, incrcount);
                    this.txtPM_Watt.Text = this.Scale_watt[this.pm_watt.UiVal].ToString();
                }
                catch (Exception)
                {
                }
            }
        }

        private void btn_Watt_l_Click(object sender, EventArgs e)
        {
            this.Watt_incr(IncrDirection.Down, 1.0);
        }

        private void btn_Watt_r_Click(object sender, EventArgs e)
        {
            this.Watt_incr(IncrDirection.Up, 1.0);
        }

        private void dBmPM_incr(IncrDirection dir, double incrcount)
        {
            string num;
            if (ExtractNumFromString(this.txtPM_dBm.Text, out num))
            {
                try
                {
                    this.pm_dBm.Incr(dir, incrcount);
                    this.txtPM_dBm.Text = this.Scale_dBm[this.pm_dBm.UiVal].ToString();
                }
                catch (Exception)
                {
                }
            }
        }

        private void btn_dBm_l_Click(object sender, EventArgs e)
        {
            this.dBmPM_incr(IncrDirection.Down, 1.0);
        }

        private void btn_dBm_r_Click(object sender, EventArgs e)
        {
            this.dBmPM_incr(IncrDirection.Up, 1.0);
        }

        /// <summary>
        /// Same pattern as Watt_incr, using the display strings in Scale_time_str. The unit label
        /// is reset to lbl_msdiv on every successful step.
        /// </summary>
        private void timePM_incr(IncrDirection dir, double incrcount)
        {
            string num;
            if (ExtractNumFromString(this.txtPM_time.Text, out num))
            {
                try
                {
                    this.pm_time.Incr(dir, incrcount);
                    this.txtPM_time.Text = this.Scale_time_str[this.pm_time.UiVal];
                    this.lbl_timediv.Text = this.resourceManager.GetString("lbl_msdiv");
                }
                catch (Exception)
                {
                }
            }
        }

        private void btn_time_l_Click(object sender, EventArgs e)
        {
            this.timePM_incr(IncrDirection.Down, 1.0);
        }

        private void btn_time_r_Click(object sender, EventArgs e)
        {
            this.timePM_incr(IncrDirection.Up, 1.0);
        }

        /// <summary>
        /// Average, peak and minimum are independent toggles. Each flag decides the 00/01 suffix of
        /// its PT command in Go_PM_cmd_2.
        /// </summary>
        private void check_Avg_Click(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());
            if (!this.ViewAVG)
            {
                this.check_Avg.Image = (Bitmap) manager.GetObject("dot_on");
                this.ViewAVG = true;
            }
            else
            {
                this.check_Avg.Image = (Bitmap) manager.GetObject("dot_off");
                this.ViewAVG = false;
            }
        }

        private void check_peak_Click(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());
            if (!this.ViewMax)
            {
                this.check_peak.Image = (Bitmap) manager.GetObject("dot_on");
                this.ViewMax = true;
            }
            else
            {
                this.check_peak.Image = (Bitmap) manager.GetObject("dot_off");
                this.ViewMax = false;
            }
        }

        private void check_Min_Click(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());
            if (!this.ViewMin)
            {
                this.check_Min.Image = (Bitmap) manager.GetObject("dot_on");
                this.ViewMin = true;
            }
            else
            {
                this.check_Min.Image = (Bitmap) manager.GetObject("dot_off");
                this.ViewMin = false;
            }
        }

        /// <summary>
        /// The level and direction controls with their three labels are shown or hidden together,
        /// driven by the trigger mode.
        /// </summary>
        private void ViewTrigParam(bool view)
        {
            this.lbl_pm2_i.Visible = view;
            this.lbl_pm2_l.Visible = view;
            this.lbl_pm2_m.Visible = view;
            this.btn_triglev_l.Visible = view;
            this.btn_triglev_r.Visible = view;
            this.txt_trigLev.Visible = view;
            this.btn_trigdir_l.Visible = view;
            this.btn_trigdir_r.Visible = view;
            this.txt_TrigDir.Visible = view;
        }

        /// <summary>
        /// Clicking the mode that is already selected falls back to another mode rather than
        /// leaving none on. Normal and Single fall back to Continue, and Continue falls back to
        /// Single. The trigger controls are visible only in Normal and Single.
        /// </summary>
        private void check_Normal_Click(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());
            if (this.ModeGOPM != Form1.MogeWorkPM.Normal)
            {
                this.check_Normal.Image = (Bitmap) manager.GetObject("dot_on");
                this.check_Single.Image = (Bitmap) manager.GetObject("dot_off");
                this.check_Continue.Image = (Bitmap) manager.GetObject("dot_off");
                this.ModeGOPM = Form1.MogeWorkPM.Normal;
                this.ViewTrigParam(true);
            }
            else
            {
                this.check_Normal.Image = (Bitmap) manager.GetObject("dot_off");
                this.check_Single.Image = (Bitmap) manager.GetObject("dot_off");
                this.check_Continue.Image = (Bitmap) manager.GetObject("dot_on");
                this.ModeGOPM = Form1.MogeWorkPM.Continue;
                this.ViewTrigParam(false);
            }
        }

        private void check_Single_Click(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());
            if (this.ModeGOPM != Form1.MogeWorkPM.Single)
            {
                this.check_Normal.Image = (Bitmap) manager.GetObject("dot_off");
                this.check_Single.Image = (Bitmap) manager.GetObject("dot_on");
                this.check_Continue.Image = (Bitmap) manager.GetObject("dot_off");
                this.ModeGOPM = Form1.MogeWorkPM.Single;
                this.ViewTrigParam(true);
            }
            else
            {
                this.check_Normal.Image = (Bitmap) manager.GetObject("dot_off");
                this.check_Single.Image = (Bitmap) manager.GetObject("dot_off");
                this.check_Continue.Image = (Bitmap) manager.GetObject("dot_on");
                this.ModeGOPM = Form1.MogeWorkPM.Continue;
                this.ViewTrigParam(false);
            }
        }

        private void check_Continue_Click(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());
            if (this.ModeGOPM != Form1.MogeWorkPM.Continue)
            {
                this.check_Normal.Image = (Bitmap) manager.GetObject("dot_off");
                this.check_Single.Image = (Bitmap) manager.GetObject("dot_off");
                this.check_Continue.Image = (Bitmap) manager.GetObject("dot_on");
                this.ModeGOPM = Form1.MogeWorkPM.Continue;
                this.ViewTrigParam(false);
            }
            else
            {
                this.check_Normal.Image = (Bitmap) manager.GetObject("dot_off");
                this.check_Single.Image = (Bitmap) manager.GetObject("dot_on");
                this.check_Continue.Image = (Bitmap) manager.GetObject("dot_off");
                this.ModeGOPM = Form1.MogeWorkPM.Single;
                this.ViewTrigParam(true);
            }
        }

        /// <summary>
        /// Returning to a page resets CNT_SelectedGUI to 0, as every page change here does.
        /// </summary>
        private void btnBack_PM2_Click(object sender, EventArgs e)
        {
            this.tabPage.SelectedTab = this.tabPM_1;
            this.CNT_SelectedGUI = 0;
        }

        /// <summary>
        /// Commands are queued before the tab changes, so the second page's values are captured as
        /// they stand when Next is pressed.
        /// </summary>
        private void btnNext_PM2_Click(object sender, EventArgs e)
        {
            this.Go_PM_cmd_2();
            this.tabPage.SelectedTab = this.tabPM_3;
            this.CNT_SelectedGUI = 0;
        }

        /// <summary>
        /// Queues the second power-meter page's settings in a fixed order: minimum (PT2), average
        /// (PT3), peak (PT4), mode (PT1), trigger level (PS1), trigger direction (PS2). Each entry
        /// is a 9-character string with its length stored at the same index, and IncP_Out advances
        /// pnt_out after each one.
        /// </summary>
        private void Go_PM_cmd_2()
        {
            if (!this.ViewMin)
            {
                this.cmd_out[this.pnt_out] = "PT200000;";
            }
            else
            {
                this.cmd_out[this.pnt_out] = "PT200001;";
            }
            this.length_cmd_out[this.pnt_out] = 9;
            this.IncP_Out();
            if (!this.ViewAVG)
            {
                this.cmd_out[this.pnt_out] = "PT300000;";
            }
            else
            {
                this.cmd_out[this.pnt_out] = "PT300001;";
            }
            this.length_cmd_out[this.pnt_out] = 9;
            this.IncP_Out();
            if (!this.ViewMax)
            {
                this.cmd_out[this.pnt_out] = "PT400000;";
            }
            else
            {
                this.cmd_out[this.pnt_out] = "PT400001;";
            }
            this.length_cmd_out[this.pnt_out] = 9;
            this.IncP_Out();
            switch (this.ModeGOPM)
            {
                case Form1.MogeWorkPM.Continue:
                    this.cmd_out[this.pnt_out] = "PT100000;";
                    break;

                case Form1.MogeWorkPM.Single:
                    this.cmd_out[this.pnt_out] = "PT100001;";
                    break;

                case Form1.MogeWorkPM.Normal:
                    this.cmd_out[this.pnt_out] = "PT100002;";
                    break;
            }
            this.length_cmd_out[this.pnt_out] = 9;
            this.IncP_Out();
            string num;
            // If no number can be taken from the level text, PS1 is skipped but PS2 is still
            // queued.
            if (ExtractNumFromString(this.txt_trigLev.Text, out num))
            {
                int num2 = (int) Math.Round(Convert.ToDouble(num) * 100.0);
                string str3 = num2.ToString();
                string str2 = (str3.Length < 5) ? str3.PadLeft(5, '0') : str3;
                this.cmd_out[this.pnt_out] = "PS1" + str2 + ";";
                this.length_cmd_out[this.pnt_out] = 9;
                this.IncP_Out();
            }
            // default(IncrDirection) is the member with value 0, which is also TrigDir's value
            // until TrigDir_incr first runs. That member sends 01 and every other value sends 00.
            if (this.TrigDir == default(IncrDirection))
            {
                this.cmd_out[this.pnt_out] = "PS200001;";
            }
            else
            {
                this.cmd_out[this.pnt_out] = "PS200000;";
            }
            this.length_cmd_out[this.pnt_out] = 9;
            this.IncP_Out();
        }

        /// <summary>
        /// Protection and the PMMC dot form the same kind of pair as Watt/dBm, tracked by
        /// PM_Protecs_on alone.
        /// </summary>
        private void check_PMProtecs_Click(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());
            if (!this.PM_Protecs_on)
            {
                this.check_PMProtecs.Image = (Bitmap) manager.GetObject("dot_on");
                this.check_PMMC.Image = (Bitmap) manager.GetObject("dot_off");
                this.PM_Protecs_on = true;
            }
            else
            {
                this.check_PMProtecs.Image = (Bitmap) manager.GetObject("dot_off");
                this.check_PMMC.Image = (Bitmap) manager.GetObject("dot_on");
                this.PM_Protecs_on = false;
            }
        }

        private void check_PMMC_Click(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());
            if (!this.PM_Protecs_on)
            {
                this.check_PMProtecs.Image = (Bitmap) manager.GetObject("dot_on");
                this.check_PMMC.Image = (Bitmap) manager.GetObject("dot_off");
                this.PM_Protecs_on = true;
            }
            else
            {
                this.check_PMProtecs.Image = (Bitmap) manager.GetObject("dot_off");
                this.check_PMMC.Image = (Bitmap) manager.GetObject("dot_on");
                this.PM_Protecs_on = false;
            }
        }

        /// <summary>
        /// UiVal is integral here because the other IntParameter fields index arrays with it, so
        /// "##0.0" always shows a zero decimal: 5 shows as "5.0". Go_PM_cmd_3 reads this text back
        /// and sends 500.
        /// </summary>
        private void pmoffset_incr(IncrDirection dir, double incrcount)
        {
            string num;
            if (ExtractNumFromString(this.txt_PMoffset.Text, out num))
            {
                try
                {
                    this.pm_offset.Incr(dir, incrcount);
                    this.txt_PMoffset.Text = this.pm_offset.UiVal.ToString("##0.0");
                }
                catch (Exception)
                {
                }
            }
        }

        private void btn_offsetPM_l_Click(object sender, EventArgs e)
        {
            this.pmoffset_incr(IncrDirection.Down, 1.0);
        }

        private void btn_offsetPM_r_Click(object sender, EventArgs e)
        {
            this.pmoffset_incr(IncrDirection.Up, 1.0);
        }

        /// <summary>
        /// Only queues the third page's commands. The tab is not changed.
        /// </summary>
        private void btnGOPM_Click(object sender, EventArgs e)
        {
            this.Go_PM_cmd_3();
        }

        private void btnBack_PM3_Click(object sender, EventArgs e)
        {
            this.tabPage.SelectedTab = this.tabPM_2;
            this.CNT_SelectedGUI = 0;
        }

        /// <summary>
        /// Queues the third page's settings, then "PS000001;", which is always queued last, even
        /// when the offset step fails.
        /// </summary>
        private void Go_PM_cmd_3()
        {
            // The protection flag maps the other way from the view flags: on sends 00, off sends
            // 01.
            if (this.PM_Protecs_on)
            {
                this.cmd_out[this.pnt_out] = "PT500000;";
            }
            else
            {
                this.cmd_out[this.pnt_out] = "PT500001;";
            }
            this.length_cmd_out[this.pnt_out] = 9;
            this.IncP_Out();
            string num;
            if (ExtractNumFromString(this.txt_PMoffset.Text, out num))
            {
                try
                {
                    string str2;
                    // Same scaling as the trigger level: an offset text of "3.5" gives 350, padded
                    // to "00350", giving "PT600350;". A parse failure is swallowed and only PT6 is
                    // skipped.
                    int num2 = (int) Math.Round(Convert.ToDouble(num) * 100.0);
                    string str3 = num2.ToString();
                    if (str3.Length < 5)
                    {
                        str2 = str3.PadLeft(5, '0');
                    }
                    else
                    {
                        str2 = str3;
                    }
                    this.cmd_out[this.pnt_out] = "PT6" + str2 + ";";
                    this.length_cmd_out[this.pnt_out] = 9;
                    this.IncP_Out();
                }
                catch (Exception)
                {
                }
            }
            this.cmd_out[this.pnt_out] = "PS000001;";
            this.length_cmd_out[this.pnt_out] = 9;
            this.IncP_Out();
        }

        /// <summary>
        /// The text keeps one decimal via "#0.0", and that rounded text, not TrigLevel.UiVal, is
        /// what Go_PM_cmd_2 sends.
        /// </summary>
        private void TrigLev_incr(IncrDirection dir, double incrcount)
        {
            string num;
            if (ExtractNumFromString(this.txt_trigLev.Text, out num))
            {
                try
                {
                    this.TrigLevel.Incr(dir, incrcount);
                    this.txt_trigLev.Text = this.TrigLevel.UiVal.ToString("#0.0");
                }
                catch (Exception)
                {
                }
            }
        }

        private void btn_triglev_l_Click(object sender, EventArgs e)
        {
            this.TrigLev_incr(IncrDirection.Down, 1.0);
        }

        private void btn_triglev_r_Click(object sender, EventArgs e)
        {
            this.TrigLev_incr(IncrDirection.Up, 1.0);
        }

        /// <summary>
        /// Two-way toggle: Down becomes Up, and any other value becomes Down. Both arrow buttons
        /// therefore do the same thing.
        /// </summary>
        private void TrigDir_incr()
        {
            if (this.TrigDir == IncrDirection.Down)
            {
                this.TrigDir = IncrDirection.Up;
                this.txt_TrigDir.Text = "Up";
            }
            else
            {
                this.TrigDir = IncrDirection.Down;
                this.txt_TrigDir.Text = "Down";
            }
        }

        private void btn_trigdir_l_Click(object sender, EventArgs e)
        {
            this.TrigDir_incr();
        }

        private void btn_trigdir_r_Click(object sender, EventArgs e)
        {
            this.TrigDir_incr();
        }

        private void tabS21_3_Click(object sender, EventArgs e)
        {
        }

        private void textSWR_s21_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each visible wait label alternates between red and white on every tick, and any colour
        /// other than red becomes red first. Hidden labels keep their last colour, so they can
        /// reappear white.
        /// </summary>
        private void timer_blink_Tick(object sender, EventArgs e)
        {
            if (this.labelWaitS11.Visible)
            {
                this.labelWaitS11.ForeColor = (this.labelWaitS11.ForeColor == Color.Red) ? Color.White : Color.Red;
            }
            if (this.labelWaitS21.Visible)
            {
                this.labelWaitS21.ForeColor = (this.labelWaitS21.ForeColor == Color.Red) ? Color.White : Color.Red;
            }
            if (this.labelWaitGPSA.Visible)
            {
                this.labelWaitGPSA.ForeColor = (this.labelWaitGPSA.ForeColor == Color.Red) ? Color.White : Color.Red;
            }
            if (this.labelWaitDTF.Visible)
            {
                this.labelWaitDTF.ForeColor = (this.labelWaitDTF.ForeColor == Color.Red) ? Color.White : Color.Red;
            }
            if (this.labelWaitGPSM.Visible)
            {
                this.labelWaitGPSM.ForeColor = (this.labelWaitGPSM.ForeColor == Color.Red) ? Color.White : Color.Red;
            }
            if (this.labelWaitPM.Visible)
            {
                this.labelWaitPM.ForeColor = (this.labelWaitPM.ForeColor == Color.Red) ? Color.White : Color.Red;
            }
        }

        /// <summary>
        /// SelectedIndex is -1 when nothing is selected, and the guard skips that case. cableval is
        /// indexed in step with the combo, so it needs at least as many entries as the list has
        /// items. The dielectric value shows up to three decimals, for example 0.66 as "0.66", and
        /// the range always shows two.
        /// </summary>
        private void comboVFlist_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comboVFlist.SelectedIndex >= 0)
            {
                this.txtDielectric.Text = this.cableval[this.comboVFlist.SelectedIndex].ToString("0.###");
                double num = this.CalculateMinimumRange(this.cableval[this.comboVFlist.SelectedIndex], this.Npoint_DTF);
                this.txtRange.Text = num.ToString("0.00");
            }
        }

        private void txtRange_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The designer container is disposed only on an explicit dispose, not from the finalizer
        /// path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
