/*
 * Runs the assistant's navigation between measurement pages and queues the text commands each page
 * needs for the instrument. Click handlers store the chosen measurement in IndexPage, switch
 * tabPage to the next tab, reset CNT_SelectedGUI to 0, and queue commands by writing cmd_out and
 * length_cmd_out at index pnt_out and then calling IncP_Out before the next command is written.
 * Later steps such as GoToVNAS11, GoToVNAS21 and Goto_S21_4 read IndexPage to choose titles and
 * commands, so callers must set it before calling them. DecodeCableList fills cablename, cableval
 * and comboVFlist with the same indexing, and GoDTFanalyze relies on that indexing when it reads a
 * velocity factor from the combo box. Hover handlers swap each menu icon between its _0 and _1
 * resource images so that one entry per group is highlighted.
 */
using System;
using System.IO.Ports;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using System.Resources;
using System.Reflection;

namespace VectorAssistant
{
    	partial class Form1
	{
    		/// <summary>
    		/// Prepares the final S21 page. It titles lbl_S21_4_1 from IndexPage, queues trace
    		/// setup for S21 and cable loss or a single GP0 command for the spectrum analyzer, then
    		/// opens tabS21_4. Any other IndexPage value queues nothing and leaves the label as it
    		/// was.
    		/// </summary>
    		private void Goto_S21_4()
    		{
        		// p counts the traces collected below. graph_0 and PpD hold each trace's graph
        		// code and points per division, so only two slots exist, one for each of the two
        		// checks that can fill them.
        		int p =0;
			int[] graph_0 = new int[2];
			double[] PpD = new double[2];
			// These are defaults for the attenuation trace. They are only used when
			// ActiveAttdB_s21 is set, and that branch sets graphAtt to the same value 1 and takes
			// PpdAtt from the dB scale.
			int graphAtt = 1;
			double PpdAtt = 10.0;

			int  j,j_3;

			switch (IndexPage) {
	    			case ListPage.VNAS21: 
					lbl_S21_4_1.Text = resourceManager.GetString("Start_b"); break;
	    			case ListPage.VNA_CABLE_LOSS: 
					lbl_S21_4_1.Text = resourceManager.GetString("Start_d"); break;
	    			case ListPage.VNA_SPECTRUM_ANALYZER: 
					lbl_S21_4_1.Text = resourceManager.GetString("Start_e"); break;
				}
			switch (IndexPage)
			{
				case ListPage.VNAS21:
				case ListPage.VNA_CABLE_LOSS:
					// Loss in dB takes the first slot with graph code 1 and a points-per-division
					// value from PointPerDiv_LogMag, indexed by the chosen dB/div. SWR takes the
					// next free slot with code 7, so SWR becomes trace 1 when loss is off.
					if (ActiveLossdB_s21) {
						graph_0[p] = 1;
						PpD[p] = PointPerDiv_LogMag[dBdiv_s21.UiVal];
						p++;
					}
					if (ActiveSWR_s21) {
						graph_0[p] = 7; 
						PpD[p] = PointPerDiv_SWR[SWRdiv_s21.UiVal];
						p++;
					}

					// The attenuation trace is not counted in p. It is placed after the counted
					// traces further down.
					if (ActiveAttdB_s21) {
						graphAtt = 1; 
						PpdAtt = PointPerDiv_LogMag[dBAttdiv_s21.UiVal];
					}	    		

			    		// p is at most 2 here, so this branch always runs and switches off traces
			    		// p+1 through 4. For example, loss and SWR both active give p = 2, so
			    		// MS300D; and MS400D; are queued.
			    		if(p<4) 
			    		{
			    			for (j_3 = p+1; j_3 <= 4; j_3++) {
			    				cmd_out[pnt_out] =  "MS" + (j_3).ToString("D1") + "00D;";		// OFF 
		    					length_cmd_out[pnt_out] = 8;
			     					IncP_Out();
			    	    		} 
		    			}	
				    
				    	// Each counted trace j is numbered j+1 and gets four steps in this order:
				    	// measurement selection, activation, ONtrace with its graph code, and
				    	// FORMATtrace with its points per division.
				    	for (j = 0; j < p; j++) {
						cmd_out[pnt_out] =  "MS" + (j+1).ToString("D1") + "S11;";	// S11
				    		length_cmd_out[pnt_out] = 8;
				     			IncP_Out();

						cmd_out[pnt_out] =  "MS" + (j+1).ToString("D1") + "00A;";	// ACT
			    				length_cmd_out[pnt_out] = 8;
			     				IncP_Out();
			     			
			    			ONtrace(j+1,graph_0[j]);		// ON
		    				FORMATtrace(j+1, PpD[j]);	// FORM
		    					

			    		}

			    		// The attenuation trace takes the number after the last counted trace, for
			    		// example 2 when only loss is on. The loop above switched that number off,
			    		// and it is reconfigured here as S21 with 00S instead of the 00A used for
			    		// counted traces.
			    		if (ActiveAttdB_s21) {
						cmd_out[pnt_out] =  "MS" + (p+1).ToString("D1") + "S21;";
			    				length_cmd_out[pnt_out] = 8;
			     				IncP_Out();

						cmd_out[pnt_out] =  "MS" + (p+1).ToString("D1") + "00S;";	// pasive
				    		length_cmd_out[pnt_out] = 8;
				     			IncP_Out();

						ONtrace(p+1, graphAtt);		// ON
						FORMATtrace(p+1,PpdAtt);	// FORM
			    		}
				break;
				case ListPage.VNA_SPECTRUM_ANALYZER:
					// Point_div is indexed by point_Val.UiVal and formatted to four digits, so a
					// value of 50 gives GP00050;.
					cmd_out[pnt_out] =  "GP0" + Point_div[point_Val.UiVal].ToString("D4") + ";";
					length_cmd_out[pnt_out] = 8;
					IncP_Out();
				break;
			}
	        	tabPage.SelectedTab = tabS21_4;
	        	CNT_SelectedGUI = 0;
	    	}

    		private void btnS21_3go_Click(object sender, EventArgs e)
    		{	
        		Goto_S21_4();
	    	}

    		/// <summary>
    		/// Returns to tabS21_2 and retitles its label for S21 or cable loss. For any other
    		/// IndexPage value the label keeps its current text.
    		/// </summary>
    		private void btnBack_S21_3_Click(object sender, EventArgs e)
    		{
			switch (IndexPage) {
	    			case ListPage.VNAS21: 
					lbl_S21_2_1.Text = resourceManager.GetString("Start_b"); break;
	    			case ListPage.VNA_CABLE_LOSS: 
					lbl_S21_2_1.Text = resourceManager.GetString("Start_d"); break;
				}	
	        		tabPage.SelectedTab = tabS21_2;
	        		CNT_SelectedGUI = 0;

	    	}

    		private void btnCalS21_Click(object sender, EventArgs e)
    		{
        		StartCalibS21();
	    	}

    		/// <summary>
    		/// ResetCalS21 runs before the CALS21 tab is shown, so the calibration page opens after
    		/// its reset.
    		/// </summary>
    		private void StartCalibS21()
    		{
    			ResetCalS21();
			tabPage.SelectedTab = CALS21;
	    	}

    		/// <summary>
    		/// Skipping S21 calibration leaves the assistant through ExitAssistant.
    		/// </summary>
    		private void btnNoCalS21_Click(object sender, EventArgs e)
    		{
        		ExitAssistant();

    		}

    		/// <summary>
    		/// Steps back from the final S21 page. S21 and cable loss return to tabS21_3 with the
    		/// matching title, and the spectrum analyzer returns to the SpecAna tab.
    		/// </summary>
    		private void btnBack_S21_4_Click(object sender, EventArgs e)
    		{
			switch (IndexPage) {
				case ListPage.VNAS21: 
		        		lbl_S21_3_1.Text = resourceManager.GetString("Start_b");
	        			tabPage.SelectedTab = tabS21_3;
					break;

				case ListPage.VNA_CABLE_LOSS: 
		        		lbl_S21_3_1.Text = resourceManager.GetString("Start_d");
	        			tabPage.SelectedTab = tabS21_3;
					break;

				case ListPage.VNA_SPECTRUM_ANALYZER: 
	        			tabPage.SelectedTab = SpecAna;

				break;

    			}
			        	CNT_SelectedGUI = 0;

	    	}

    		/// <summary>
    		/// First of the four S11 calibration steps. Each step button acts only when CALS11_step
    		/// equals its position (0 to 3); otherwise it shows the wait_cal warning and queues
    		/// nothing. On success this step marks the button with done_on, queues CL10 then CL11,
    		/// and sets CalProgress to OnS11. These handlers only read CALS11_step.
    		/// </summary>
    		private void btn_calS11_1_Click(object sender, EventArgs e)
    		{
			if (CALS11_step == 0) {
	    			// A separate ResourceManager on VectorAssistant.Resource1 supplies the button
	    			// images. The resourceManager field is used for texts.
	    			ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());

				btn_calS11_1.Image = (Image)((Bitmap)manager.GetObject("done_on"));
         			cmd_out[pnt_out] =  "CL10;"; // open S11 cal
		    		length_cmd_out[pnt_out] = 6;
		     		IncP_Out();

         			cmd_out[pnt_out] =  "CL11;"; // open S11 cal
		    		length_cmd_out[pnt_out] = 6;
		     		IncP_Out();
				CalProgress = calinProgress.OnS11;
			} else {
				MessageBox.Show(resourceManager.GetString("wait_cal"), resourceManager.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

	    	}

    		/// <summary>
    		/// Second step, accepted only when CALS11_step is 1. It queues CL12.
    		/// </summary>
    		private void btn_calS11_2_Click(object sender, EventArgs e)
    		{
			if (CALS11_step == 1) {
	    			ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());

				btn_calS11_2.Image = (Image)((Bitmap)manager.GetObject("done_on"));
         			cmd_out[pnt_out] =  "CL12;"; // short S11 cal
		    		length_cmd_out[pnt_out] = 6;
		     		IncP_Out();
				CalProgress = calinProgress.OnS11;
			} else {
				MessageBox.Show(resourceManager.GetString("wait_cal"), resourceManager.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
	    	}

    		/// <summary>
    		/// Third step, accepted only when CALS11_step is 2. It queues CL13.
    		/// </summary>
    		private void btn_calS11_3_Click(object sender, EventArgs e)
    		{ 
			if (CALS11_step == 2) {
	    			ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());

				btn_calS11_3.Image = (Image)((Bitmap)manager.GetObject("done_on"));
         			cmd_out[pnt_out] =  "CL13;"; // cal_load S11 cal
		    		length_cmd_out[pnt_out] = 6;
		     		IncP_Out();
				CalProgress = calinProgress.OnS11;
			} else {
				MessageBox.Show(resourceManager.GetString("wait_cal"), resourceManager.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
    		}

    		/// <summary>
    		/// Last step, accepted only when CALS11_step is 3. It also shows lbl_CalS11Done, and
    		/// unlike the first three steps it leaves CalProgress unchanged.
    		/// </summary>
    		private void btn_calS11_4_Click(object sender, EventArgs e)
    		{
			if (CALS11_step == 3) {
		    		ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());

				btn_calS11_4.Image = (Image)((Bitmap)manager.GetObject("done_on"));
				lbl_CalS11Done.Visible = true;

         			cmd_out[pnt_out] =  "CL14;"; // excute S11 cal
		    		length_cmd_out[pnt_out] = 6;
		     		IncP_Out();
			} else {
				MessageBox.Show(resourceManager.GetString("wait_cal"), resourceManager.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
    		}

    		/// <summary>
    		/// ResetCalS11 runs before returning to tabS11_4.
    		/// </summary>
    		private void btnBack_S11_Click(object sender, EventArgs e)
    		{
        		ResetCalS11();
	        	tabPage.SelectedTab = tabS11_4;
    		}

    		private void btnBack_DTF_Click(object sender, EventArgs e)
    		{
	        		tabPage.SelectedTab = tabCable;
	        		CNT_SelectedGUI = 0;

    		}

    		private void btnGo_DTF_Click(object sender, EventArgs e)
    		{
			GoDTFanalyze();

    		}

		/// <summary>
		/// Sends the velocity factor and the range for distance-to-fault, then opens tabS11_4 with
		/// IndexPage set to DTF. Each value is sent only if it is greater than 0, so empty or
		/// unparsable input skips that command while the page change still happens.
		/// </summary>
		private void GoDTFanalyze()
		{
			string txt_ext;
			double ft_1 = 0;
			double ft_2 = 0;

			if (ExtractNumFromString(txtDielectric.Text, out txt_ext)) {
				try {
					ft_1 = Convert.ToDouble(txt_ext);
				} catch (Exception) {

				}
			}  else {

					// The combo index maps directly into cableval because DecodeCableList fills
					// both in the same order. With no selection the index is -1, so ft_1 stays 0.
					if (comboVFlist.SelectedIndex >= 0 && comboVFlist.SelectedIndex < cableval.Length) {
						ft_1 = cableval[comboVFlist.SelectedIndex];
					}
			}
			if (ft_1 > 0) {
				string st_temp = ft_1.ToString();
				string VF_adj;
              			// Left-pads the text with zeros to five characters. For example 0.66 gives
              			// "0.66", then "00.66", and the command VF000.66;. Strings of five or more
              			// characters are sent as they are.
              			if (st_temp.Length < 5) {
	              				VF_adj = st_temp.PadLeft(5, '0');
              			} else {
	              				VF_adj = st_temp;
              			}
 
				cmd_out[pnt_out] =  "VF0" + VF_adj + ";"; // send cable velocity to VNA
				length_cmd_out[pnt_out] = 9;
				IncP_Out();
			}

			if (ExtractNumFromString(txtRange.Text, out txt_ext )) {
				try {
					ft_2 = Convert.ToDouble(txt_ext);
				} catch (Exception) {

				}
			}
			if (ft_2 > 0) {
           			string st_temp = ft_2.ToString();
           			string RG_adj;
           			// Pads the text to eight characters, so a range of 100 becomes 00000100 and
           			// the command RG000000100;.
           			if (st_temp.Length < 8) {
           				RG_adj = st_temp.PadLeft(8, '0');
           			} else {
           				RG_adj = st_temp;
           			}
 
      				cmd_out[pnt_out] =  "RG0" + RG_adj + ";"; // send measure length to VNA
      				length_cmd_out[pnt_out] = 12;
      				IncP_Out();
			} 

			// The S11 page tabS11_4 is reused for DTF, with its title taken from dtf_0.
			IndexPage = ListPage.DTF;

			lbl_S11_4_1.Text = resourceManager.GetString("dtf_0");
 	     		tabPage.SelectedTab = tabS11_4;
	        	CNT_SelectedGUI = 0;

		}
    		/// <summary>
    		/// Opens the DTF input tab and queues MW02 followed by VL0.
    		/// </summary>
    		private void GoToDTF()
    		{
				tabPage.SelectedTab = tabDTF;
		        	CNT_SelectedGUI = 0;

         			cmd_out[pnt_out] =  "MW02;";
		    		length_cmd_out[pnt_out] = 5;
		     		IncP_Out();
        			
         			cmd_out[pnt_out] =  "VL0;"; // cable version is asked
		    		length_cmd_out[pnt_out] = 0;
		     		IncP_Out();      
        			    	
	    	}	

    		/// <summary>
    		/// Parses a cable list string into cablename, cableval and the comboVFlist items. When
    		/// called off the UI thread it re-invokes itself on the form's thread through
    		/// SetComboDel, and any exception thrown by Invoke is ignored.
    		/// </summary>
    		private void DecodeCableList(string cablelist)
    		{
	
			if (InvokeRequired) {
				SetComboDel d = new SetComboDel(DecodeCableList);
				try {
					this.Invoke(d, new object[] {cablelist});
				} catch (Exception ) { }
			} else {

       			// Strings of three characters or fewer leave the existing list and arrays
       			// untouched.
       			if (cablelist.Length > 3) {

				// "VL", the sweep's point count (4 digits, kept in Npoint_DTF), then a
				// comma-separated list of entries; each entry needs at least 11 characters.
				Npoint_DTF = Convert.ToInt32(cablelist.Substring(2, 4));
				// Drops the prefix and the point count, keeping only the comma-separated entries.
				cablelist = cablelist.Substring(6);
				string[] ct = cablelist.Split(',');
				// Both arrays are replaced with one slot per entry, so their indices line up with
				// the combo items added in the loop.
				cablename = new string[ct.Length];
				cableval = new double[ct.Length];
				comboVFlist.Items.Clear();

				for (int cl = 0; cl < ct.Length; cl++) {
					// The first eight characters hold a zero-padded name. Leading '0' characters
					// are skipped and the rest up to position 8 is kept, so the entry 00CABLE1660
					// gives the name CABLE1.
					for (int ccl = 0; ccl < 8; ccl++) {
						if (ct[cl][ccl] != '0') {
							cablename[cl] = ct[cl].Substring(ccl,8-ccl);
							break;
						}
					}
					// Characters 8 to 10 are three digits in thousandths, so 660 becomes 0.66, the
					// value GoDTFanalyze later sends in the VF command.
					cableval[cl] = (Convert.ToDouble(ct[cl].Substring(8,3))) / 1000;
					comboVFlist.Items.Add(cablename[cl]);
				}  
	           			comboVFlist.Refresh();

             				     	
			}

			}

	    	}

    		/// <summary>
    		/// Highlights one menu entry. It loads the named image from Resource1 into the picture
    		/// box and gives the label the BackColorLbl background.
    		/// </summary>
    		private void ActiveBtn(string img, PictureBox btn, Label lbl)
    		{
				ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());
				btn.Image = (Image)((Bitmap)(manager.GetObject(img)));
    				lbl.BackColor = BackColorLbl;
    		}

    		/// <summary>
    		/// Reverses ActiveBtn: it loads the given image, a _0 image at every call here, and
    		/// makes the label background transparent.
    		/// </summary>
    		private void DeActiveBtn(string img, PictureBox btn, Label lbl)
    		{

				ResourceManager manager = new ResourceManager("VectorAssistant.Resource1", Assembly.GetExecutingAssembly());
				btn.Image = (Image)((Bitmap)(manager.GetObject(img)));
    				lbl.BackColor = Color.Transparent;
    		}

    		/// <summary>
    		/// Clears the highlight on all six main-menu entries.
    		/// </summary>
    		void DeactiveAllInit()
    		{
	        	DeActiveBtn("imgAntenna_0", btnI1, lblI1);
	        	DeActiveBtn("imgFilter_0", btnI2, lblI2);
	        	DeActiveBtn("imgCable_0", btnI3, lblI3);
		        DeActiveBtn("imgSpectrumAnalyzer_0", btnI4, lblI4);
		        DeActiveBtn("imgTXPower_0", btnI5, lblI5);
		        DeActiveBtn("imgInhouse_0", btnI6, lblI6);
	    	}
	    	/// <summary>
	    	/// Entering a picture box first clears its whole group, so only one entry stays lit.
	    	/// Entering a label highlights its entry without clearing the group, and leaving a
	    	/// picture box restores its _0 image. Every menu group below follows this pattern.
	    	/// </summary>
	    	void btnI1_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllInit();
		        ActiveBtn("imgAntenna_1", btnI1, lblI1);

	    	}

	    	void lblI1_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgAntenna_1", btnI1, lblI1);
	    	}

	    	void btnI1_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgAntenna_0", btnI1, lblI1);
	    	}

	    	void btnI2_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllInit();
		        ActiveBtn("imgFilter_1", btnI2, lblI2);
	    	}

	    	void lblI2_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgFilter_1", btnI2, lblI2);
	    	}

	    	void btnI2_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgFilter_0", btnI2, lblI2);
	    	}

	    	void btnI3_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllInit();
		        ActiveBtn("imgCable_1", btnI3, lblI3);
	    	}

	    	void lblI3_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgCable_1", btnI3, lblI3);
	    	}

	    	void btnI3_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgCable_0", btnI3, lblI3);
	    	}

	    	void btnI4_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllInit();
		        ActiveBtn("imgSpectrumAnalyzer_1", btnI4, lblI4);
	    	}

	    	void lblI4_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgSpectrumAnalyzer_1", btnI4, lblI4);
	    	}

	    	void btnI4_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgSpectrumAnalyzer_0", btnI4, lblI4);
	    	}

	    	void btnI5_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllInit();
	        	ActiveBtn("imgTXPower_1", btnI5, lblI5);
	    	}

	    	void lblI5_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgTXPower_1", btnI5, lblI5);
	    	}

	    	void btnI5_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgTXPower_0", btnI5, lblI5);
	    	}

	    	void btnI6_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllInit();
	        	ActiveBtn("imgInhouse_1", btnI6, lblI6);	        
	    	}

	    	void lblI6_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgInhouse_1", btnI6, lblI6);
	    	}

	    	void btnI6_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgInhouse_0", btnI6, lblI6);
	    	}

	    	/// <summary>
	    	/// Main-menu clicks clear the target submenu's highlights before opening it, so an
	    	/// entry lit on an earlier visit is reset first. Each picture box and its label run the
	    	/// same code on click.
	    	/// </summary>
	    	void btnI1_Click(object sender, EventArgs e)
	    	{
			DeactiveAllAntenna();
		        tabPage.SelectedTab = tabAntennas;
	        	CNT_SelectedGUI = 0;
	    	}

	    	void btnI2_Click(object sender, EventArgs e)
	    	{
	    		DeactiveAllFilter();
		        tabPage.SelectedTab = tabFilter;
	        	CNT_SelectedGUI = 0;
	    	}

	    	void btnI3_Click(object sender, EventArgs e)
	    	{
	        	DeactiveAllCable();
		        tabPage.SelectedTab = tabCable;
	        	CNT_SelectedGUI = 0;
	    	}

	    	void btnI4_Click(object sender, EventArgs e)
	    	{
	       		DeactiveAllSpectrum();
		        tabPage.SelectedTab = tabSpectrum;
	        	CNT_SelectedGUI = 0;
	    	}

	    	void btnI5_Click(object sender, EventArgs e)
	    	{
			GoToPowerMeter();
	    	}

	    	void btnI6_Click(object sender, EventArgs e)
	    	{
	        	DeactiveAllInhouse();
		        	tabPage.SelectedTab = tabInhouse;
	        	CNT_SelectedGUI = 0;
	    	}

	    	void lblI1_Click(object sender, EventArgs e)
	    	{
	        	DeactiveAllAntenna();
		        tabPage.SelectedTab = tabAntennas;
	        	CNT_SelectedGUI = 0;
	    	}

	    	void lblI2_Click(object sender, EventArgs e)
	    	{
	    		DeactiveAllFilter();
		        tabPage.SelectedTab = tabFilter;
	        	CNT_SelectedGUI = 0;
	    	}

	    	void lblI3_Click(object sender, EventArgs e)
	    	{
	        	DeactiveAllCable();
		        tabPage.SelectedTab = tabCable;
	        	CNT_SelectedGUI = 0;
	    	}

	    	void lblI4_Click(object sender, EventArgs e)
	    	{
	       		DeactiveAllSpectrum();
		        tabPage.SelectedTab = tabSpectrum;
	        		CNT_SelectedGUI = 0;
	    	}

	    	void lblI5_Click(object sender, EventArgs e)
	    	{
			GoToPowerMeter();
	    	}

	    	void lblI6_Click(object sender, EventArgs e)
	    	{
	        	DeactiveAllInhouse();
		        tabPage.SelectedTab = tabInhouse;
	        		CNT_SelectedGUI = 0;
	    	}

    		/// <summary>
    		/// The power meter has no submenu. This sets IndexPage to POWER_METER, opens the
    		/// lbl_pm0 tab and queues MW03.
    		/// </summary>
    		private void GoToPowerMeter()
    		{
        		IndexPage = ListPage.POWER_METER;
			tabPage.SelectedTab = lbl_pm0;
	        	CNT_SelectedGUI = 0;
        		cmd_out[pnt_out] =  "MW03;";
	    		length_cmd_out[pnt_out] = 5;
	     		IncP_Out();
    		}

    		/// <summary>
    		/// Clears the highlight on the five antenna entries.
    		/// </summary>
    		void DeactiveAllAntenna()
    		{
	        	DeActiveBtn("imgReflection_0", btnA1, lblA1);
	        	DeActiveBtn("imgRadiation_0", btnA2, lblA2);
	        	DeActiveBtn("imgIsolation_0", btnA3, lblA3);
	        	DeActiveBtn("imgGPSAntenna_0", btnA4, lblA4);
	        	DeActiveBtn("imgPanoramaMeas_0", btnA5, lblA5);
	    	}

	    	void btnA1_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllAntenna();
		        ActiveBtn("imgReflection_1", btnA1, lblA1);
	    	}

	    	void lblA1_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgReflection_1", btnA1, lblA1);
	    	}

	    	void btnA1_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgReflection_0", btnA1, lblA1);
	    	}

	    	void btnA2_MouseEnter(object sender, EventArgs e)
	    	{
	       		DeactiveAllAntenna();
		        ActiveBtn("imgRadiation_1", btnA2, lblA2);
	    	}

	    	void lblA2_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgRadiation_1", btnA2, lblA2);
	    	}

	    	void btnA2_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgRadiation_0", btnA2, lblA2);
	    	}

	    	void btnA3_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllAntenna();
		        ActiveBtn("imgIsolation_1", btnA3, lblA3);
	    	}

	    	void lblA3_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgIsolation_1", btnA3, lblA3);
	    	}

	    	void btnA3_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgIsolation_0", btnA3, lblA3);
	    	}

	    	void btnA4_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllAntenna();
		        ActiveBtn("imgGPSAntenna_1", btnA4, lblA4);
	    	}

	    	void lblA4_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgGPSAntenna_1", btnA4, lblA4);
	    	}

	    	void btnA4_MouseLeave(object sender, EventArgs e) 
	    	{
	        	DeActiveBtn("imgGPSAntenna_0", btnA4, lblA4);
	    	}

	    	void btnA5_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllAntenna();
		        ActiveBtn("imgPanoramaMeas_1", btnA5, lblA5);
	    	}

	    	void lblA5_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgPanoramaMeas_1", btnA5, lblA5);
	    	}

	    	void btnA5_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgPanoramaMeas_0", btnA5, lblA5);
	    	}

	    	/// <summary>
	    	/// IndexPage must be set before GoToVNAS11, which reads it to choose the page title.
	    	/// </summary>
	    	void btnA1_Click(object sender, EventArgs e)
	    	{
			IndexPage = ListPage.VNAS11;
			GoToVNAS11();
	    	}

	    	void lblA1_Click(object sender, EventArgs e)
	    	{
			IndexPage = ListPage.VNAS11;
			GoToVNAS11();
	    	}

	    	/// <summary>
	    	/// A2 and A5 only call UnderConstruction.
	    	/// </summary>
	    	void btnA2_Click(object sender, EventArgs e)
	    	{
	        	UnderConstruction();
	    	}

	    	void lblA2_Click(object sender, EventArgs e)
	    	{
	        	UnderConstruction();
	    	}

	    	void btnA3_Click(object sender, EventArgs e)
	    	{
	        	IndexPage = ListPage.VNA_ISOLATION;
			GoToVNAS11();
	    	}

	    	void lblA3_Click(object sender, EventArgs e)
	    	{
	        	IndexPage = ListPage.VNA_ISOLATION;
			GoToVNAS11();
	        	UnderConstruction();
	    	}

	    	/// <summary>
	    	/// Sets IndexPage to GPSANTENNA and opens the GPS antenna page.
	    	/// </summary>
	    	void btnA4_Click(object sender, EventArgs e)
	    	{
			IndexPage = ListPage.GPSANTENNA;
			GOTOGPSantenna();
	    	}

	    	void lblA4_Click(object sender, EventArgs e)
	    	{
			IndexPage = ListPage.GPSANTENNA;
			GOTOGPSantenna();
	    	}

	    	void btnA5_Click(object sender, EventArgs e)
	    	{
	        	UnderConstruction();
	    	}

	    	void lblA5_Click(object sender, EventArgs e)
	    	{
	        	UnderConstruction();
	    	}

    		/// <summary>
    		/// Shared start of the S11-based flows. It uses the title Start_a for VNAS11 and
    		/// Start_c for either isolation mode, and leaves the title unchanged for any other
    		/// value. It then opens tabS11_0 and queues MW01.
    		/// </summary>
    		private void GoToVNAS11()
    		{
			switch (IndexPage) {
				case ListPage.VNAS11: 
					lbl_S11_0_1.Text = resourceManager.GetString("Start_a"); break;

				case ListPage.VNA_ISOLATION: 
				case ListPage.VNA_ISOLATION_INHOUSE: 
					lbl_S11_0_1.Text = resourceManager.GetString("Start_c"); break;
				}
			tabPage.SelectedTab = tabS11_0;
	        	CNT_SelectedGUI = 0;
         			cmd_out[pnt_out] =  "MW01;";
		    		length_cmd_out[pnt_out] = 5;
		     		IncP_Out();
    		}

    		/// <summary>
    		/// Opens GPS_1 and queues MW05. The callers set IndexPage before calling.
    		/// </summary>
    		private void GOTOGPSantenna()
    		{
	        	tabPage.SelectedTab = GPS_1;
	        	CNT_SelectedGUI = 0;

         			cmd_out[pnt_out] =  "MW05;";
		    		length_cmd_out[pnt_out] = 5;
		     		IncP_Out();
	    	}

    		/// <summary>
    		/// Clears the highlight on the three filter entries.
    		/// </summary>
    		void DeactiveAllFilter()
    		{
	       		DeActiveBtn("imgFilterAdjust_0", btnF1, lblF1);
	        	DeActiveBtn("imgTETRAcoupler_0", btnF2, lblF2);
	        	DeActiveBtn("imgGroupDelay_0", btnF3, lblF3);
	    	}

	    	void btnF1_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllFilter();
		        ActiveBtn("imgFilterAdjust_1", btnF1, lblF1);
	    	}

	    	void lblF1_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgFilterAdjust_1", btnF1, lblF1);
	    	}

	    	void btnF1_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgFilterAdjust_0", btnF1, lblF1);
	    	}

	    	void btnF2_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllFilter();
		        ActiveBtn("imgTETRAcoupler_1", btnF2, lblF2);
	    	}

	    	void lblF2_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgTETRAcoupler_1", btnF2, lblF2);
	    	}

	    	void btnF2_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgTETRAcoupler_0", btnF2, lblF2);
	    	}

	    	void btnF3_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllFilter();
		        ActiveBtn("imgGroupDelay_1", btnF3, lblF3);
	    	}

	    	void lblF3_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgGroupDelay_1", btnF3, lblF3);
	    	}

	    	void btnF3_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgGroupDelay_0", btnF3, lblF3);
	    	}

	    	/// <summary>
	    	/// F1 starts the S21 flow. F2 and F3 only call UnderConstruction.
	    	/// </summary>
	    	void btnF1_Click(object sender, EventArgs e)
	    	{
			IndexPage = ListPage.VNAS21;
			GoToVNAS21();
	    	}

	    	void lblF1_Click(object sender, EventArgs e)
	    	{
			IndexPage = ListPage.VNAS21;
			GoToVNAS21();
	    	}

	    	void btnF2_Click(object sender, EventArgs e)
	    	{
	        	UnderConstruction();
	    	}

	    	void lblF2_Click(object sender, EventArgs e)
	    	{
	        	UnderConstruction();
	    	}

	    	void btnF3_Click(object sender, EventArgs e)
	    	{
	        	UnderConstruction();
	    	}

	    	void lblF3_Click(object sender, EventArgs e)
	    	{
	        	UnderConstruction();
	    	}

    		/// <summary>
    		/// Counterpart of GoToVNAS11 for S21. It titles tabS21_0 for S21, cable loss or the
    		/// spectrum analyzer, then queues the same MW01 command.
    		/// </summary>
    		private void GoToVNAS21()
    		{
			switch (IndexPage) {
				case ListPage.VNAS21: 
					lbl_S21_0_1.Text = resourceManager.GetString("Start_b"); break;
				case ListPage.VNA_CABLE_LOSS: 
					lbl_S21_0_1.Text = resourceManager.GetString("Start_d"); break;
				case ListPage.VNA_SPECTRUM_ANALYZER: 
					lbl_S21_0_1.Text = resourceManager.GetString("Start_e"); break;
				}

			tabPage.SelectedTab = tabS21_0;
	        	CNT_SelectedGUI = 0;

         			cmd_out[pnt_out] =  "MW01;";
		    		length_cmd_out[pnt_out] = 5;
		     		IncP_Out();

    		}
    		/// <summary>
    		/// Clears the highlight on the two cable entries.
    		/// </summary>
    		void DeactiveAllCable()
    		{
	        	DeActiveBtn("imgCable_0", btnC1, lblC1);
	        	DeActiveBtn("imgDTF_0", btnC2, lblC2);
	    	}

	    	void btnC1_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllCable();
		        ActiveBtn("imgCable_1", btnC1, lblC1);
	    	}

	    	void btnC1_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgCable_0", btnC1, lblC1);
	    	}

	    	void lblC1_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgCable_1", btnC1, lblC1);
	    	}

	    	void btnC2_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllCable();
		        ActiveBtn("imgDTF_1", btnC2, lblC2);
	    	}

	    	void btnC2_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgDTF_0", btnC2, lblC2);
	    	}

	    	void lblC2_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgDTF_1", btnC2, lblC2);
	    	}

	    	/// <summary>
	    	/// Cable loss reuses the S21 flow and differs from F1 only in IndexPage. Goto_S21_4
	    	/// later reads IndexPage to choose its title.
	    	/// </summary>
	    	void btnC1_Click(object sender, EventArgs e)
	    	{
			IndexPage = ListPage.VNA_CABLE_LOSS;
			GoToVNAS21();
	    	}

	    	void lblC1_Click(object sender, EventArgs e)
	    	{
			IndexPage = ListPage.VNA_CABLE_LOSS;
			GoToVNAS21();
	    	}

	    	/// <summary>
	    	/// Opens the distance-to-fault input, where GoToDTF queues the cable list request.
	    	/// </summary>
	    	void btnC2_Click(object sender, EventArgs e)
	    	{
			IndexPage = ListPage.DTF;
			GoToDTF();

	    	}

	    	void lblC2_Click(object sender, EventArgs e)
	    	{
			IndexPage = ListPage.DTF;
			GoToDTF();
	    	}

    		/// <summary>
    		/// Clears the highlight on the four spectrum entries.
    		/// </summary>
    		void DeactiveAllSpectrum()
    		{
        		DeActiveBtn("imgSpectrumAnalyzer_0", btnS1, lblS1);
        		DeActiveBtn("imgGPSpos_0", btnS2, lblS2);
        		DeActiveBtn("imgInhouse_0", btnS3, lblS3);
        		DeActiveBtn("imgPanoramaMeas_0", btnS4, lblS4);
    		}

    		void btnS1_MouseEnter(object sender, EventArgs e)
    		{
        		DeactiveAllSpectrum();
        		ActiveBtn("imgSpectrumAnalyzer_1", btnS1, lblS1);
    		}

	    	void btnS1_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgSpectrumAnalyzer_0", btnS1, lblS1);
	    	}

	    	void lblS1_MouseEnter(object sender, EventArgs e)
	    	{
	       	 	ActiveBtn("imgSpectrumAnalyzer_1", btnS1, lblS1);
	    	}

	    	void btnS2_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllSpectrum();
		        ActiveBtn("imgGPSpos_1", btnS2, lblS2);
	    	}

	    	void btnS2_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgGPSpos_0", btnS2, lblS2);
	    	}

	    	void lblS2_MouseEnter(object sender, EventArgs e)
	    	{

	        	ActiveBtn("imgGPSpos_1", btnS2, lblS2);
	    	}

	    	void btnS3_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllSpectrum();
		        ActiveBtn("imgInhouse_1", btnS3, lblS3);
	    	}

	    	void btnS3_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgInhouse_0", btnS3, lblS3);
	    	}

	    	void lblS3_MouseEnter(object sender, EventArgs e)
	    	{
	        	ActiveBtn("imgInhouse_1", btnS3, lblS3);
	    	}

	    	void btnS4_MouseEnter(object sender, EventArgs e)
	    	{
	        	DeactiveAllSpectrum();
		        ActiveBtn("imgPanoramaMeas_1", btnS4, lblS4);
	    	}

	    	void btnS4_MouseLeave(object sender, EventArgs e)
	    	{
	        	DeActiveBtn("imgPanoramaMeas_0", btnS4, lblS4);
	    	}

	    	void lblS4_MouseEnter(object sender, EventArgs e)
	   	{
	        	ActiveBtn("imgPanoramaMeas_1", btnS4, lblS4);
	    	}

	    	/// <summary>
	    	/// S1, S3 and S4 only call UnderConstruction, while S2 opens the GPS map.
	    	/// </summary>
	    	void btnS1_Click(object sender, EventArgs e)
	    	{
			UnderConstruction();
	
	    	}

	    	void lblS1_Click(object sender, EventArgs e)
	    	{
			UnderConstruction();
	    	}

 
    		/// <summary>
    		/// Sets IndexPage itself, unlike GoToVNAS11 and GOTOGPSantenna. It then opens
    		/// tabGPSmap1 and queues MW04.
    		/// </summary>
    		private void GoToGPSmap()
    		{
        		IndexPage = ListPage.GPS_MAP;
			tabPage.SelectedTab = tabGPSmap1;
	        	CNT_SelectedGUI = 0;
         			cmd_out[pnt_out] =  "MW04;";
		    		length_cmd_out[pnt_out] = 5;
		     		IncP_Out();
    		}

	    	void btnS2_Click(object sender, EventArgs e)
	    	{
			GoToGPSmap();
	    	}

	    	void lblS2_Click(object sender, EventArgs e)
	    	{
			GoToGPSmap();
	    	}

 
	    	void btnS3_Click(object sender, EventArgs e)
	    	{
			UnderConstruction();
	    	}

	    	void lblS3_Click(object sender, EventArgs e)
	    	{
			UnderConstruction();
	    	}


	    	void btnS4_Click(object sender, EventArgs e)  		{
			UnderConstruction();
	    	}

	    	void lblS4_Click(object sender, EventArgs e)
	    	{
			UnderConstruction();
	    	}
	}
}
