using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace VectorAssistant
{
    public partial class Form1 : Form
    {
#if false // older copies of Form1.TraceMarkers.cs members: left out of the build
		#region SMITHon

		/// <summary>
		/// This only swaps the on/off images; the ActiveSmith flag itself is set by the click
		/// handlers before they call in.
		/// </summary>
		private void SMITHon(bool active)
        {
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VectorAssistant.Resource1",
                     System.Reflection.Assembly.GetExecutingAssembly());

            if (active)
            {
                this.pictureSMITHon.Image = (System.Drawing.Image)(rm.GetObject("on_h"));
                this.pictureSMITHoff.Image = (System.Drawing.Image)(rm.GetObject("off_l"));
            }
            else
            {
                this.pictureSMITHon.Image = (System.Drawing.Image)(rm.GetObject("on_l"));
                this.pictureSMITHoff.Image = (System.Drawing.Image)(rm.GetObject("off_h"));
            }
        }

        private void pictureSMITHon_Click(object sender, EventArgs e)
        {
            ActiveSmith = true;
            SMITHon(ActiveSmith);
        }

        private void pictureSMITHoff_Click(object sender, EventArgs e)
        {
            ActiveSmith = false;
            SMITHon(ActiveSmith);

        }
		#endregion

		#region PHASEon

		/// <summary>
		/// Turning phase off also hides its scale label, its step buttons and its value box, so no
		/// step can be made while it is hidden.
		/// </summary>
		private void PHASEon(bool active)
        {
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VectorAssistant.Resource1",
                     System.Reflection.Assembly.GetExecutingAssembly());

            if (active)
            {
                this.picturePHASEon.Image = (System.Drawing.Image)(rm.GetObject("on_h"));
                this.picturePHASEoff.Image = (System.Drawing.Image)(rm.GetObject("off_l"));
                this.labelscale_3.Visible = true;
                this.labelscale_3a.Visible = true;
                this.btn_PHASE_l.Visible = true;
                this.btn_PHASE_r.Visible = true;
                this.textPhase.Visible = true;
            }
            else
            {
                this.picturePHASEon.Image = (System.Drawing.Image)(rm.GetObject("on_l"));
                this.picturePHASEoff.Image = (System.Drawing.Image)(rm.GetObject("off_h"));
                this.labelscale_3.Visible = false;
                this.labelscale_3a.Visible = false;
                this.btn_PHASE_l.Visible = false;
                this.btn_PHASE_r.Visible = false;
                this.textPhase.Visible = false;
            }
        }

        private void picturePHASEon_Click(object sender, EventArgs e)
        {
            ActivePhase = true;
            PHASEon(ActivePhase);
        }

        private void picturePHASEoff_Click(object sender, EventArgs e)
        {
            ActivePhase = false;
            PHASEon(ActivePhase);

        }

		#endregion

		#region SWRincr

		private void SWRincr(IncrDirection dir, double incrcount)
        {
            string DoubleConverz;
            if (ExtractNumFromString(textSWR.Text, out DoubleConverz))
                try
                {
                    // The stepper moves the index and the box shows the table value at that index;
                    // any exception thrown here, or out of range, is swallowed by the empty catch,
                    // so the text stays as it was.
                    SWRdiv.Incr(dir, incrcount);
                    textSWR.Text = PointPerDiv_SWR[SWRdiv.UiVal].ToString();
                }
                catch (Exception ex)
                {

                }
        }

        private void btn_SWR_l_Click(object sender, EventArgs e)
        {
            SWRincr(IncrDirection.Down, 1);
        }

        private void btn_SWR_r_Click(object sender, EventArgs e)
        {
            SWRincr(IncrDirection.Up, 1);

        }
		#endregion

		#region dBincr

		private void dBincr(IncrDirection dir, double incrcount)
        {
            string DoubleConverz;
            if (ExtractNumFromString(textDB.Text, out DoubleConverz))
                try
                {
                    dBdiv.Incr(dir, incrcount);
                    textDB.Text = PointPerDiv_LogMag[dBdiv.UiVal].ToString();
                }
                catch (Exception ex)
                {

                }
        }

        private void btn_DB_l_Click(object sender, EventArgs e)
        {
            dBincr(IncrDirection.Down, 1);

        }

        private void btn_DB_r_Click(object sender, EventArgs e)
        {
            dBincr(IncrDirection.Up, 1);

        }
		#endregion

		#region DEGincr

		private void DEGincr(IncrDirection dir, double incrcount)
        {
            string DoubleConverz;
            if (ExtractNumFromString(textPhase.Text, out DoubleConverz))
                try
                {
                    // The parsed integer is not used afterward. If the text is not an integer,
                    // Convert.ToInt32 throws, and the catch then skips the step, so the scale only
                    // moves while the box holds a whole number.
                    int iii = Convert.ToInt32(DoubleConverz);
                    Phasediv.Incr(dir, incrcount);
                    textPhase.Text = PointPerDiv_Phase[Phasediv.UiVal].ToString();
                }
                catch (Exception ex)
                {

                }
        }

        private void btn_PHASE_l_Click(object sender, EventArgs e)
        {
            DEGincr(IncrDirection.Down, 1);

        }

        private void btn_PHASE_r_Click(object sender, EventArgs e)
        {
            DEGincr(IncrDirection.Up, 1);

        }
		#endregion

		#region Cal_S11

		private void btnCalS11_Click(object sender, EventArgs e)
        {
            StartCalibS11();
        }

        private void StartCalibS11()
        {
            ResetCalS11();
            tabPage.SelectedTab = this.CALS11_1;
        }

        /// <summary>
        /// Every wizard step begins hidden and unchecked, so restarting S11 calibration always
        /// starts from step 0 whatever was done before.
        /// </summary>
        private void ResetCalS11()
        {
            CALS11_step = 0;
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VectorAssistant.Resource1",
                     System.Reflection.Assembly.GetExecutingAssembly());
            this.btn_calS11_1.Image = (System.Drawing.Image)(rm.GetObject("done_off"));
			
			lblCalS11_B.Visible = false;
			btn_calS11_2.Visible = false;
			lblCalS11_C.Visible = false;
			btn_calS11_3.Visible = false;
			lblCalS11_D.Visible = false;
			btn_calS11_4.Visible = false;
			CNT_SelectedGUI = 0;

		}

		private void btnNoCalS11_Click(object sender, EventArgs e)
        {
            ExitAssistant();
        }

		#endregion

		#region GotoPage3_4
		private void btnBack_S11_4_Click(object sender, EventArgs e)
		{
			PageS11_3_layout();
			// Modes not listed here leave the current tab as it is, although the S11_3 layout has
			// already been applied.
			switch (IndexPage)
			{
				case ListPage.VNAS11:
				case ListPage.VNA_ISOLATION:
				case ListPage.VNA_ISOLATION_INHOUSE:
					tabPage.SelectedTab = this.tabS11_3;
					CNT_SelectedGUI = 0;
					break;
				case ListPage.DTF:
					tabPage.SelectedTab = this.tabDTF;
					CNT_SelectedGUI = 0;
					break;
			}
		}
		#endregion

		#region GotoPage0_0
		private void btnBack_S21_0_Click(object sender, EventArgs e)
		{
			switch (IndexPage)
			{
				case ListPage.VNAS21:
					tabPage.SelectedTab = this.tabFilter;
					break;
				case ListPage.VNA_CABLE_LOSS:
					tabPage.SelectedTab = this.tabCable;
					break;
				case ListPage.VNA_SPECTRUM_ANALYZER:
					tabPage.SelectedTab = this.tabSpectrum;
					break;
				default:
					break;

			}
			// The selection counter is reset even in modes that do not switch the tab.
			CNT_SelectedGUI = 0;
		}
		#endregion

		#region GotoPage0_1
		private void btnS21_0_A_Click(object sender, EventArgs e)//LoadPreset
		{
			LoadAPresetFile();
		}

		private void btnS21_0_B_Click(object sender, EventArgs e)//Next
		{
			// The header text follows the measurement mode; in any other mode the label keeps its
			// previous text while the page still changes.
			switch (IndexPage)
			{
				case ListPage.VNAS21:
					this.lbl_S21_1_1.Text = resourceManager.GetString("Start_b");
					break;
				case ListPage.VNA_CABLE_LOSS:
					this.lbl_S21_1_1.Text = resourceManager.GetString("Start_d");
					break;
				case ListPage.VNA_SPECTRUM_ANALYZER:
					this.lbl_S21_1_1.Text = resourceManager.GetString("Start_e");
					break;
			}
			tabPage.SelectedTab = this.tabS21_1;
			CNT_SelectedGUI = 0;
		}
		#endregion

		#region GotoPage1_2

		private void btnS21_1go_Click(object sender, EventArgs e)
		{
			Goto_S21_2();
		}

		private void btnBack_S21_1_Click(object sender, EventArgs e)
		{
			switch (IndexPage)
			{
				case ListPage.VNAS21:
					this.lbl_S21_0_1.Text = resourceManager.GetString("Start_b");
					break;
				case ListPage.VNA_CABLE_LOSS:
					this.lbl_S21_0_1.Text = resourceManager.GetString("Start_d");
					break;
				case ListPage.VNA_SPECTRUM_ANALYZER:
					this.lbl_S21_0_1.Text = resourceManager.GetString("Start_e");
					break;
			}
			tabPage.SelectedTab = this.tabS21_0;
			CNT_SelectedGUI = 0;
		}
		#endregion

		#region Goto2_3
		private void Goto_S21_2()
		{
			string SourceS;
			// -1 marks a field that was not parsed or that failed to convert; only values above
			// zero are used below, so an empty or bad box sends no command for that edge.
			double tempNF_s = -1;
			double tempNF_e = -1;
			double tempNF_c = -1;
			double tempNF_d = -1;
			uint tempNF_s_int = 0;
			uint tempNF_e_int = 0;


			switch (IndexPage)
			{
				case ListPage.VNAS21:
					this.lbl_S21_2_1.Text = resourceManager.GetString("Start_b");
					break;
				case ListPage.VNA_CABLE_LOSS:
					this.lbl_S21_2_1.Text = resourceManager.GetString("Start_d");
					break;
				case ListPage.VNA_SPECTRUM_ANALYZER:
					this.lbl_S21_2_1.Text = resourceManager.GetString("Start_e");
					break;
			}

			if (ExtractNumFromString(textBoxFreqStart_s21.Text, out SourceS))
			{
				try
				{
					tempNF_s = Convert.ToDouble(SourceS);
					tempNF_s = VerifyFreq(tempNF_s);
					// The cast to uint only holds values up to about 4294.97 ×1e6. A larger
					// verified value does not fit, and an unchecked cast gives no exception here.
					tempNF_s_int = (uint)(tempNF_s * 1e6);

				}
				catch (Exception ex)
				{

				}
			}
			if (ExtractNumFromString(textBoxFreqStop_s21.Text, out SourceS))
			{
				try
				{
					tempNF_e = Convert.ToDouble(SourceS);
					tempNF_e = VerifyFreq(tempNF_e);
					tempNF_e_int = (uint)(tempNF_e * 1e6);
				}
				catch (Exception ex)
				{

				}
			}
			if (ExtractNumFromString(textBoxFreqCenter_s21.Text, out SourceS))
			{
				try
				{
					tempNF_c = Convert.ToDouble(SourceS);
					tempNF_c = VerifyFreq(tempNF_c);
				}
				catch (Exception ex)
				{

				}
			}
			if (ExtractNumFromString(textBoxFreqSpan_s21.Text, out SourceS))
			{
				try
				{
					tempNF_d = Convert.ToDouble(SourceS);
					tempNF_d = VerifyFreq(tempNF_d);
				}
				catch (Exception ex)
				{

				}
			}
			// When both center and span parse to positive values they override the start/stop
			// boxes. For example, center 1000 and span 200 give start 900 and stop 1100, which are
			// sent as 900000000 and 1100000000.
			if (tempNF_c > 0 && tempNF_d > 0)
			{
				// Start is not clamped, so a span wider than twice the center makes start zero or
				// negative, and the start command is then skipped by the check below.
				tempNF_s = tempNF_c - tempNF_d / 2;
				tempNF_e = tempNF_c + tempNF_d / 2;
				tempNF_s_int = (uint)(tempNF_s * 1e6);
				tempNF_e_int = (uint)(tempNF_e * 1e6);
			}
			// Each queued command advances pnt_out through IncP_Out, so the order is start first,
			// then stop.
			if (tempNF_s > 0)
			{
				// Start and stop are each queued as "SF0"/"SF1" plus an 11-digit zero-padded
				// frequency plus ";", so 3 + 11 + 1 = 15 characters, which is the length recorded
				// beside it. A frequency of 1500.5 (MHz, going by the ×1e6) becomes 1500500000 and
				// is sent as "SF001500500000;".
				cmd_out[(int)pnt_out] = "SF0" + tempNF_s_int.ToString("D11") + ";";
				length_cmd_out[(int)pnt_out] = 15;
				IncP_Out();
			}
			if (tempNF_e > 0)
			{
				cmd_out[(int)pnt_out] = "SF1" + tempNF_e_int.ToString("D11") + ";";
				length_cmd_out[(int)pnt_out] = 15;
				IncP_Out();
			}

			tabPage.SelectedTab = tabS21_2;
			CNT_SelectedGUI = 0;

		}
		#endregion

#endif
		#region GotoPage2_3
#if false // older copies of Form1.TraceMarkers.cs members: left out of the build
		private void InitializeS21_2()
		{
			// Each s21 marker box is filled from the matching shared marker box only when it is
			// empty and the source has text, so entries the user already made on this page are
			// kept.
			if (textBoxMK1_s21.Text  == "" && this.textBoxMK1.Text != "")
			{
				textBoxMK1_s21.Text = textBoxMK1.Text;
			}
			if (textBoxMK2_s21.Text  == "" && this.textBoxMK2.Text != "")
			{
				textBoxMK2_s21.Text = textBoxMK2.Text;
			}
			if (textBoxMK3_s21.Text  == "" && this.textBoxMK3.Text != "")
			{
				textBoxMK3_s21.Text = textBoxMK3.Text;
			}
			if (textBoxMK4_s21.Text  == "" && this.textBoxMK4.Text != "")
			{
				textBoxMK4_s21.Text = textBoxMK4.Text;
			}
			if (textBoxMK5_s21.Text  == "" && this.textBoxMK5.Text != "")
			{
				textBoxMK5_s21.Text = textBoxMK5.Text;
			}
			if (textBoxMK6_s21.Text  == "" && this.textBoxMK6.Text != "")
			{
				textBoxMK6_s21.Text = textBoxMK6.Text;
			}
			if (textBoxMK7_s21.Text  == "" && this.textBoxMK7.Text != "")
			{
				textBoxMK7_s21.Text = textBoxMK7.Text;
			}
			if (textBoxMK8_s21.Text  == "" && this.textBoxMK8.Text != "")
			{
				textBoxMK8_s21.Text = textBoxMK8.Text;
			}
			#region Marker
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VectorAssistant.Resource1",
					 System.Reflection.Assembly.GetExecutingAssembly());

			if (mk_l5)
			{
				this.picturel5_s21.Image = (System.Drawing.Image)(rm.GetObject("l5_on"));
			}
			else
			{
				this.picturel5_s21.Image = (System.Drawing.Image)(rm.GetObject("l5"));
			}

			if (mk_l4)
			{
				this.picturel4_s21.Image = (System.Drawing.Image)(rm.GetObject("l4_on"));
			}
			else
			{
				this.picturel4_s21.Image = (System.Drawing.Image)(rm.GetObject("l4"));
			}

			if (mk_l3)
			{
				this.picturel3_s21.Image = (System.Drawing.Image)(rm.GetObject("l3_on"));
			}
			else
			{
				this.picturel3_s21.Image = (System.Drawing.Image)(rm.GetObject("l3"));
			}

			// mk_l1 drives picture l2 and mk_l2 drives picture l1 here, and the Setl1/Setl2
			// methods use the same crossed pairing, so the flags and images stay consistent with
			// each other.
			if (mk_l1)
			{
				this.picturel2_s21.Image = (System.Drawing.Image)(rm.GetObject("l2_on"));
			}
			else
			{
				this.picturel2_s21.Image = (System.Drawing.Image)(rm.GetObject("l2"));
			}
			if (mk_l2)
			{
				this.picturel1_s21.Image = (System.Drawing.Image)(rm.GetObject("l1_on"));
			}
			else
			{
				this.picturel1_s21.Image = (System.Drawing.Image)(rm.GetObject("l1"));
			}
			if (mk_l0)
			{
				this.picturel0_s21.Image = (System.Drawing.Image)(rm.GetObject("l0_on"));
			}
			else
			{
				this.picturel0_s21.Image = (System.Drawing.Image)(rm.GetObject("l0"));
			}
			#endregion
		}

		/// <summary>
		/// Selecting one of the l-markers clears every other one, so at most one is lit at a time;
		/// the sel value only decides whether the chosen one is lit or cleared.
		/// </summary>
		private void Setl0_s21(bool sel)
		{
			#region Marker
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VectorAssistant.Resource1",
					 System.Reflection.Assembly.GetExecutingAssembly());
			this.picturel5_s21.Image = (System.Drawing.Image)(rm.GetObject("l5"));
			mk_l5 = false;
			this.picturel4_s21.Image = (System.Drawing.Image)(rm.GetObject("l4"));
			mk_l4 = false;
			this.picturel3_s21.Image = (System.Drawing.Image)(rm.GetObject("l3"));
			mk_l3 = false;
			this.picturel2_s21.Image = (System.Drawing.Image)(rm.GetObject("l2"));
			mk_l2 = false;
			this.picturel1_s21.Image = (System.Drawing.Image)(rm.GetObject("l1"));
			mk_l1 = false;
			if (sel)
			{
				this.picturel0_s21.Image = (System.Drawing.Image)(rm.GetObject("l0_on"));
				mk_l0 = true;
			}
			else
			{
				this.picturel0_s21.Image = (System.Drawing.Image)(rm.GetObject("l0"));
				mk_l0 = false;
			}
			#endregion
		}
		/// <summary>
		/// A click toggles the marker: one that is already on is turned off, leaving none selected.
		/// </summary>
		private void Click_MKl0_s21()
		{
			if (mk_l0)
				Setl0_s21(false);
			else
				Setl0_s21(true);
		}
		private void picturel0_s21_Click(object sender, EventArgs e)
		{
			Click_MKl0_s21();
		}
		
		private void Setl1_s21(bool sel)
		{
			#region Marker
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VectorAssistant.Resource1",
					 System.Reflection.Assembly.GetExecutingAssembly());
			this.picturel5_s21.Image = (System.Drawing.Image)(rm.GetObject("l5"));
			mk_l5 = false;
			this.picturel4_s21.Image = (System.Drawing.Image)(rm.GetObject("l4"));
			mk_l4 = false;
			this.picturel3_s21.Image = (System.Drawing.Image)(rm.GetObject("l3"));
			mk_l3 = false;
			this.picturel2_s21.Image = (System.Drawing.Image)(rm.GetObject("l2"));
			// The l2 image is reset here but mk_l1 is the flag cleared, which follows the crossed
			// pairing of l2 with mk_l1.
			mk_l1 = false;
			if (sel)
			{
				this.picturel1_s21.Image = (System.Drawing.Image)(rm.GetObject("l1_on"));
				mk_l2 = true;
			}
			else
			{
				this.picturel1_s21.Image = (System.Drawing.Image)(rm.GetObject("l1"));
				mk_l2 = false;
			}
			this.picturel0_s21.Image = (System.Drawing.Image)(rm.GetObject("l0")); 
			mk_l0 = false;
			#endregion
		}
		private void Click_MKl1_s21()
		{
			// mk_l2 is the flag tied to picture l1, so it is the one tested to toggle l1.
			if (mk_l2)
				Setl1_s21(false);
			else
				Setl1_s21(true);
		}
		private void picturel1_s21_Click(object sender, EventArgs e)
		{
			Click_MKl1_s21();
		}

		private void Setl2_s21(bool sel)
		{
			#region Marker
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VectorAssistant.Resource1",
					 System.Reflection.Assembly.GetExecutingAssembly());
			this.picturel5_s21.Image = (System.Drawing.Image)(rm.GetObject("l5"));
			mk_l5 = false;
			this.picturel4_s21.Image = (System.Drawing.Image)(rm.GetObject("l4"));
			mk_l4 = false;
			this.picturel3_s21.Image = (System.Drawing.Image)(rm.GetObject("l3"));
			mk_l3 = false;
			if (sel)
			{
				this.picturel2_s21.Image = (System.Drawing.Image)(rm.GetObject("l2_on"));
				mk_l1 = true;
			}
			else
			{
				this.picturel2_s21.Image = (System.Drawing.Image)(rm.GetObject("l2"));
				mk_l1 = false;
			}
			this.picturel1_s21.Image = (System.Drawing.Image)(rm.GetObject("l1"));
			mk_l2 = false;
			this.picturel0_s21.Image = (System.Drawing.Image)(rm.GetObject("l0")); 
			mk_l0 = false;
			#endregion
		}
		private void Click_MKl2_s21()
		{
			// mk_l1 is tied to picture l2.
			if (mk_l1)
				Setl2_s21(false);
			else
				Setl2_s21(true);
		}
		private void picturel2_s21_Click(object sender, EventArgs e)
		{
			Click_MKl2_s21();
		}

		private void Setl3_s21(bool sel)
		{
			#region Marker
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VectorAssistant.Resource1",
					 System.Reflection.Assembly.GetExecutingAssembly());
			this.picturel5_s21.Image = (System.Drawing.Image)(rm.GetObject("l5"));
			mk_l5 = false;
			this.picturel4_s21.Image = (System.Drawing.Image)(rm.GetObject("l4"));
			mk_l4 = false;
			if (sel)
			{
				this.picturel3_s21.Image = (System.Drawing.Image)(rm.GetObject("l3_on"));
				mk_l3 = true;
			}
			else
			{
				this.picturel3_s21.Image = (System.Drawing.Image)(rm.GetObject("l3"));
				mk_l3 = false;
			}
			this.picturel2_s21.Image = (System.Drawing.Image)(rm.GetObject("l2"));
			mk_l2 = false;
			this.picturel1_s21.Image = (System.Drawing.Image)(rm.GetObject("l1"));
			mk_l1 = false;
			this.picturel0_s21.Image = (System.Drawing.Image)(rm.GetObject("l0")); 
			mk_l0 = false;
			#endregion
		}
		private void Click_MKl3_s21()
		{
			if (mk_l3)
				Setl3_s21(false);
			else
				Setl3_s21(true);
		}
		private void picturel3_s21_Click(object sender, EventArgs e)
		{
			Click_MKl3_s21();
		}

		private void Setl4_s21(bool sel)
		{
			#region Marker
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VectorAssistant.Resource1",
					 System.Reflection.Assembly.GetExecutingAssembly());
			this.picturel5_s21.Image = (System.Drawing.Image)(rm.GetObject("l5"));
			mk_l5 = false;

			if (sel)
			{
				this.picturel4_s21.Image = (System.Drawing.Image)(rm.GetObject("l4_on"));
				mk_l4 = true;
			}
			else
			{
				this.picturel4_s21.Image = (System.Drawing.Image)(rm.GetObject("l4"));
				mk_l4 = false;
			}
			this.picturel3_s21.Image = (System.Drawing.Image)(rm.GetObject("l3"));
			mk_l3 = false;
			this.picturel2_s21.Image = (System.Drawing.Image)(rm.GetObject("l2"));
			mk_l2 = false;
			this.picturel1_s21.Image = (System.Drawing.Image)(rm.GetObject("l1"));
			mk_l1 = false;
			this.picturel0_s21.Image = (System.Drawing.Image)(rm.GetObject("l0")); 
			mk_l0 = false;
			#endregion
		}
		private void Click_MKl4_s21()
		{
			if (mk_l4)
				Setl4_s21(false);
			else
				Setl4_s21(true);
		}
		private void picturel4_s21_Click(object sender, EventArgs e)
		{
			Click_MKl4_s21();
		}

		private void Setl5_s21(bool sel)
		{
			#region Marker
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VectorAssistant.Resource1",
					 System.Reflection.Assembly.GetExecutingAssembly());
			if (sel)
			{
				this.picturel5_s21.Image = (System.Drawing.Image)(rm.GetObject("l5_on"));
				mk_l5 = true;
			}
			else
			{
				this.picturel5_s21.Image = (System.Drawing.Image)(rm.GetObject("l5"));
				mk_l5 = false;
			}
			this.picturel4_s21.Image = (System.Drawing.Image)(rm.GetObject("l4"));
			mk_l4 = false;
			this.picturel3_s21.Image = (System.Drawing.Image)(rm.GetObject("l3"));
			mk_l3 = false;
			this.picturel2_s21.Image = (System.Drawing.Image)(rm.GetObject("l2"));
			mk_l2 = false;
			this.picturel1_s21.Image = (System.Drawing.Image)(rm.GetObject("l1"));
			mk_l1 = false;
			this.picturel0_s21.Image = (System.Drawing.Image)(rm.GetObject("l0")); 
			mk_l0 = false;
			#endregion
		}
		private void Click_MKl5_s21()
		{
			if (mk_l5)
				Setl5_s21(false);
			else
				Setl5_s21(true);
		}
		private void picturel5_s21_Click(object sender, EventArgs e)
		{
			Click_MKl5_s21();
		}

		private void btnS21_2go_Click(object sender, EventArgs e)
		{
			GoToS21_3();
		}

		private void GoToS21_3()
		{
			switch (IndexPage)
			{
				case ListPage.VNAS21:
					this.lbl_S21_3_1.Text = resourceManager.GetString("Start_b");
					break;
				case ListPage.VNA_CABLE_LOSS:
					this.lbl_S21_3_1.Text = resourceManager.GetString("Start_d");
					break;
				case ListPage.VNA_SPECTRUM_ANALYZER:
					this.lbl_S21_3_1.Text = resourceManager.GetString("Start_e");
					break;
			}
			// The markers are handed on in MK1..MK8 order. The label is updated before the page
			// switch, and the target tab depends on the mode: the spectrum analyzer goes to
			// SpecAna, the others to tabS21_3.
			Goto_SX1_3(this.textBoxMK1_s21.Text, this.textBoxMK2_s21.Text, this.textBoxMK3_s21.Text, this.textBoxMK4_s21.Text
				, this.textBoxMK5_s21.Text, this.textBoxMK6_s21.Text, this.textBoxMK7_s21.Text, this.textBoxMK8_s21.Text);

			switch (IndexPage)
			{
				case ListPage.VNAS21:
				case ListPage.VNA_CABLE_LOSS:
					tabPage.SelectedTab = this.tabS21_3;
					CNT_SelectedGUI = 0;
					break;
				case ListPage.VNA_SPECTRUM_ANALYZER:
					tabPage.SelectedTab = this.SpecAna;
					CNT_SelectedGUI = 0;
					break;
			}
		}

#endif
		private void btnBack_S21_2_Click(object sender, EventArgs e)
		{
			switch (IndexPage)
			{
				case ListPage.VNAS21:
					this.lbl_S21_1_1.Text = resourceManager.GetString("Start_b");
					break;
				case ListPage.VNA_CABLE_LOSS:
					this.lbl_S21_1_1.Text = resourceManager.GetString("Start_d");
					break;
				case ListPage.VNA_SPECTRUM_ANALYZER:
					this.lbl_S21_1_1.Text = resourceManager.GetString("Start_e");
					break;
			}
			tabPage.SelectedTab = this.tabS21_1;
			CNT_SelectedGUI = 0;
		}
		#endregion

		#region Logmag
		/// <summary>
		/// The on/off state sets the images and shows or hides the whole dB scale group together.
		/// </summary>
		private void LossdBon_s21(bool active)
		{
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VectorAssistant.Resource1",
					 System.Reflection.Assembly.GetExecutingAssembly());

			if (active)
			{
				this.pictureLossdBon2.Image = (System.Drawing.Image)(rm.GetObject("on_h"));
				this.pictureLossdBoff2.Image = (System.Drawing.Image)(rm.GetObject("off_l"));
				this.labelscale_1b.Visible = true;
				this.labelscale_1c.Visible = true;
				this.btn_DB_l2.Visible = true;
				this.btn_DB_r2.Visible = true;
				this.textDB_s21.Visible = true;
			}
			else
			{
				this.pictureLossdBon2.Image = (System.Drawing.Image)(rm.GetObject("on_l"));
				this.pictureLossdBoff2.Image = (System.Drawing.Image)(rm.GetObject("off_h"));
				this.labelscale_1b.Visible = false;
				this.labelscale_1c.Visible = false;
				this.btn_DB_l2.Visible = false;
				this.btn_DB_r2.Visible = false;
				this.textDB_s21.Visible = false;
			}
		}

		private void pictureLossdBon2_Click(object sender, EventArgs e)
		{
			ActiveLossdB_s21 = true;
			LossdBon_s21(ActiveLossdB_s21);
		}

		private void pictureLossdBoff2_Click(object sender, EventArgs e)
		{
			ActiveLossdB_s21 = false;
			LossdBon_s21(ActiveLossdB_s21);
		}
		#endregion

		#region AttenLogmag
		private void AttDBon_s21(bool active)
		{
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VectorAssistant.Resource1",
					 System.Reflection.Assembly.GetExecutingAssembly());

			if (active)
			{
				this.pictureDBon2.Image = (System.Drawing.Image)(rm.GetObject("on_h"));
				this.pictureDBoff2.Image = (System.Drawing.Image)(rm.GetObject("off_l"));
				this.labelscale_3b.Visible = true;
				this.labelscale_3c.Visible = true;
				this.btn_AttdB_l2.Visible = true;
				this.btn_AttdB_r2.Visible = true;
				this.textAttDB_s21.Visible = true;
			}
			else
			{
				this.pictureDBon2.Image = (System.Drawing.Image)(rm.GetObject("on_l"));
				this.pictureDBoff2.Image = (System.Drawing.Image)(rm.GetObject("off_h"));
				this.labelscale_3b.Visible = false;
				this.labelscale_3c.Visible = false;
				this.btn_AttdB_l2.Visible = false;
				this.btn_AttdB_r2.Visible = false;
				this.textAttDB_s21.Visible = false;
			}
		}
		#endregion

		#region SWR
		private void SWRon_s21(bool active)
		{
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager("VectorAssistant.Resource1",
					 System.Reflection.Assembly.GetExecutingAssembly());

			if (active)
			{
				this.pictureSWRon2.Image = (System.Drawing.Image)(rm.GetObject("on_h"));
				this.pictureSWRoff2.Image = (System.Drawing.Image)(rm.GetObject("off_l"));
				this.labelscale_2b.Visible = true;
				this.labelscale_2c.Visible = true;
				this.btn_SWR_l2.Visible = true;
				this.btn_SWR_r2.Visible = true;
				this.textSWR_s21.Visible = true;
			}
			else
			{
				this.pictureSWRon2.Image = (System.Drawing.Image)(rm.GetObject("on_l"));
				this.pictureSWRoff2.Image = (System.Drawing.Image)(rm.GetObject("off_h"));
				this.labelscale_2b.Visible = false;
				this.labelscale_2c.Visible = false;
				this.btn_SWR_l2.Visible = false;
				this.btn_SWR_r2.Visible = false;
				this.textSWR_s21.Visible = false;
			}
		}

		private void pictureSWRon2_Click(object sender, EventArgs e)
		{
			ActiveSWR_s21 = true;
			SWRon_s21(ActiveSWR_s21);
		}

		private void pictureSWRoff2_Click(object sender, EventArgs e)
		{
			ActiveSWR_s21 = false;
			SWRon_s21(ActiveSWR_s21);
		}

		/// <summary>
		/// Despite the PHASE names, these handlers toggle the attenuation dB scale group.
		/// </summary>
		private void picturePHASEon2_Click(object sender, EventArgs e)
		{
			ActiveAttdB_s21 = true;
			AttDBon_s21(ActiveAttdB_s21);
		}

		private void picturePHASEoff2_Click(object sender, EventArgs e)
		{
			ActiveAttdB_s21 = false;
			AttDBon_s21(ActiveAttdB_s21);

		}
		#endregion

		#region dBincr
		private void dBincr_s21(IncrDirection dir, double incrcount)
		{
			string DoubleConverz;
			if (ExtractNumFromString(textDB_s21.Text, out DoubleConverz))
				try
				{
					dBdiv_s21.Incr(dir, incrcount);
					textDB_s21.Text = PointPerDiv_LogMag[dBdiv_s21.UiVal].ToString();
				}
				catch (Exception ex)
				{

				}
		}

		private void btn_DB_l2_Click(object sender, EventArgs e)
		{
			dBincr_s21(IncrDirection.Down, 1);

		}

		private void btn_DB_r2_Click(object sender, EventArgs e)
		{
			dBincr_s21(IncrDirection.Up, 1);

		}
		#endregion

		#region SWRincr
		private void SWRncr_s21(IncrDirection dir, double incrcount)
		{
			string DoubleConverz;
			if (ExtractNumFromString(textSWR_s21.Text, out DoubleConverz))
				try
				{
					// As in DEGincr, this conversion only acts as a gate: non-integer text throws
					// and no step is taken.
					int iii = Convert.ToInt32(DoubleConverz);
					SWRdiv_s21.Incr(dir, incrcount);
					textSWR_s21.Text = PointPerDiv_SWR[SWRdiv_s21.UiVal].ToString();
				}
				catch (Exception ex)
				{

				}
		}

		private void btn_SWR_r2_Click(object sender, EventArgs e)
		{
			SWRncr_s21(IncrDirection.Up, 1);

		}

		private void btn_SWR_l2_Click(object sender, EventArgs e)
		{
			SWRncr_s21(IncrDirection.Down, 1);

		}

		#endregion

		#region DBAttincr
		private void DBAttncr_s21(IncrDirection dir, double incrcount)
		{
			string DoubleConverz;
			if (ExtractNumFromString(textAttDB_s21.Text, out DoubleConverz))
				try
				{
					// Same integer gate as the other step handlers; the result is discarded.
					int iii = Convert.ToInt32(DoubleConverz);
					dBAttdiv_s21.Incr(dir, incrcount);
					// Attenuation uses the same LogMag table as the loss scale, but with its own
					// independent index in dBAttdiv_s21.
					textAttDB_s21.Text = PointPerDiv_LogMag[dBAttdiv_s21.UiVal].ToString();
				}
				catch (Exception ex)
				{

				}
		}

		/// <summary>
		/// These handlers step the attenuation dB scale, not the phase.
		/// </summary>
		private void btn_PHASE_l2_Click(object sender, EventArgs e)
		{
			DBAttncr_s21(IncrDirection.Down, 1);

		}

		private void btn_PHASE_r2_Click(object sender, EventArgs e)
		{
			DBAttncr_s21(IncrDirection.Up, 1);

		}
		#endregion

	}
}
