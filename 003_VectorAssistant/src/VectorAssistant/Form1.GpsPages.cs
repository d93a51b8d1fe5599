using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace VectorAssistant
{
	public partial class Form1 : Form
	{
		//InHouse
		private void DeactiveAllInhouse()
		{
			DeActiveBtn("imgPanoramaMeas_0", btnH1, lblH1);
			DeActiveBtn("imgIsolation_0", btnH2, lblH2);
			DeActiveBtn("imgInhouse_0", btnH3, lblH3);
			DeActiveBtn("imgGroupDelay_0", btnH4, lblH4);			
		}
		/// <summary>
		/// Entering a button first clears the hover state of all four, so only one ever looks
		/// active. Entering a label highlights its button without clearing the others.
		/// </summary>
		void btnH1_MouseEnter(object sender, EventArgs e)
		{
			DeactiveAllInhouse();
			ActiveBtn("imgPanoramaMeas_1", btnH1, lblH1);
		}
		void btnH1_MouseLeave(object sender, EventArgs e)
		{
			DeActiveBtn("imgPanoramaMeas_0", btnH1, lblH1);
		}		
		void lblH1_MouseEnter(object sender, EventArgs e)
		{
			ActiveBtn("imgPanoramaMeas_1", btnH1, lblH1);
		}
		
		void btnH2_MouseEnter(object sender, EventArgs e)
		{
			DeactiveAllInhouse();
			ActiveBtn("imgIsolation_1", btnH2, lblH2);
		}
		void btnH2_MouseLeave(object sender, EventArgs e)
		{
			DeActiveBtn("imgIsolation_0", btnH2, lblH2);
		}
		void lblH2_MouseEnter(object sender, EventArgs e)
		{
			ActiveBtn("imgIsolation_1", btnH2, lblH2);
		}
		
		void btnH3_MouseEnter(object sender, EventArgs e)
		{
			DeactiveAllInhouse();
			ActiveBtn("imgInhouse_1", btnH3, lblH3);
		}
		void btnH3_MouseLeave(object sender, EventArgs e)
		{
			DeActiveBtn("imgInhouse_0", btnH3, lblH3);
		}
		void lblH3_MouseEnter(object sender, EventArgs e)
		{
			ActiveBtn("imgInhouse_1", btnH3, lblH3);
		}
		
		void btnH4_MouseEnter(object sender, EventArgs e)
		{
			DeactiveAllInhouse();
			ActiveBtn("imgGroupDelay_1", btnH4, lblH4);
		}
		void btnH4_MouseLeave(object sender, EventArgs e)
		{
			DeActiveBtn("imgGroupDelay_0", btnH4, lblH4);
		}
		void lblH4_MouseEnter(object sender, EventArgs e)
		{
			ActiveBtn("imgGroupDelay_1", btnH4, lblH4);
		}
		
		void btnH1_Click(object sender, EventArgs e)
		{
			UnderConstruction();
		}

		void lblH1_Click(object sender, EventArgs e)
		{
			UnderConstruction();
		}

		void btnH2_Click(object sender, EventArgs e)
		{
			// The isolation entry reuses the S11 page flow, with IndexPage telling that flow which
			// measurement it is.
			IndexPage = ListPage.VNA_ISOLATION_INHOUSE;
			GoToVNAS11();
		}

        void lblH2_Click(object sender, EventArgs e)
		{
			IndexPage = ListPage.VNA_ISOLATION_INHOUSE;
			GoToVNAS11();
		}

        void btnH3_Click(object sender, EventArgs e)
		{
			UnderConstruction();
		}

        void lblH3_Click(object sender, EventArgs e)
		{
			UnderConstruction();
		}

        void btnH4_Click(object sender, EventArgs e)
		{
			UnderConstruction();
		}

        void lblH4_Click(object sender, EventArgs e)
		{
			UnderConstruction();
		}
		
		//CalS21
		void btn_calS21_1_Click(object sender, EventArgs e)
		{
			// The three calibration buttons must be pressed in order. Each one acts only when
			// CALS21_step matches its position; otherwise it warns the user and queues nothing.
			if(CALS21_step==0)
			{
				ResourceManager rm = new System.Resources.ResourceManager
					("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
				
				// The button shows "done" as soon as the command is queued, not after the
				// instrument confirms it.
				btn_calS21_1.Image = ((System.Drawing.Bitmap)
					(rm.GetObject("done_on")));
				
				cmd_out[pnt_out] = "CL20;";
				length_cmd_out[pnt_out] = 6;	
				IncP_Out();
				CalProgress = calinProgress.OnS21;

				return;
			}

			MessageBox.Show(resourceManager.GetString("wait_cal"),resourceManager.GetString("Warning"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
		}

		void btn_calS21_2_Click(object sender, EventArgs e)
		{
			if(CALS21_step==0)
			{
				ResourceManager rm = new System.Resources.ResourceManager
					("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
				
				btn_calS21_2.Image = ((System.Drawing.Bitmap)
					(rm.GetObject("done_on"))); 
				
				// As on the S11 page, the first step opens the calibration (CL20) and measures
				// the first standard, here the through cable (CL21).
				cmd_out[pnt_out] = "CL20;";
				length_cmd_out[pnt_out] = 6;	
				IncP_Out();
				cmd_out[pnt_out] = "CL21;";
				length_cmd_out[pnt_out] = 6;	
				IncP_Out();
				CalProgress = calinProgress.OnS21;

				return;
			}

			MessageBox.Show(resourceManager.GetString("wait_cal"),resourceManager.GetString("Warning"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
		}

		void btn_calS21_3_Click(object sender, EventArgs e)
		{
			if(CALS21_step==2)
			{
				ResourceManager rm = new System.Resources.ResourceManager
					("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
				
				btn_calS21_3.Image = ((System.Drawing.Bitmap)
					(rm.GetObject("done_on")));

				label3.Visible = true;


				cmd_out[pnt_out] = "CL24;";
				length_cmd_out[pnt_out] = 6;	
				IncP_Out();
				CalProgress = calinProgress.OnS21;

				return;
			}

			MessageBox.Show(resourceManager.GetString("wait_cal"),resourceManager.GetString("Warning"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
		}

        void btnBack_S21_Click(object sender, EventArgs e)
		{
			ResetCalS21();
			
			// The start label text depends on which measurement brought the user here. Other pages
			// leave the label as it was.
			switch(IndexPage)
			{
				case ListPage.VNAS21:
					lbl_S21_4_1.Text = resourceManager.GetString("Start_b");
					break;
				case ListPage.VNA_CABLE_LOSS:
					lbl_S21_4_1.Text = resourceManager.GetString("Start_d");
					break;
			}
			tabPage.SelectedTab = tabS21_4;
		}
		
		/// <summary>
		/// This puts the S21 calibration back to its first step. It hides the later buttons and
		/// labels so only the first step can be chosen.
		/// </summary>
		void ResetCalS21()
		{
			CALS21_step = 0;

			ResourceManager rm = new System.Resources.ResourceManager
				("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
			
			btn_calS21_2.Image = ((System.Drawing.Bitmap)
								  (rm.GetObject("done_off")));
			
			labelCalS21Done.Visible = false;
			
			// Every page change resets CNT_SelectedGUI, so the selection on the new page starts
			// from zero.
			CNT_SelectedGUI = 0;
		}

		//GPSAntenna-Test
		void btnBack_GPSA_Click(object sender, EventArgs e)
		{
			tabPage.SelectedTab = tabAntennas;
			CNT_SelectedGUI = 0;
		}

		void btnNextGPSA_Click(object sender, EventArgs e)
		{
			GoToGPSA2();
		}

		void GoToGPSA2()
		{
			// The power text is appended as is, with no padding or truncation, so the command is
			// only as long as the text the user typed.
			cmd_out[pnt_out] = "PA0" + txtPowerGPS.Text + ";";
			length_cmd_out[pnt_out] = 5; 
			IncP_Out();

			string s_number;
			// Each SA field is padded on the left with zeros to exactly LEN_SA_CMD characters, or
			// cut to that length, so the instrument always gets a fixed-width field. An empty box
			// becomes all zeros.
			if(txtAntenna.Text.Length<LEN_SA_CMD)
			{
				s_number = txtAntenna.Text.PadLeft(LEN_SA_CMD,'0');
			}
			else
			{
				s_number = txtAntenna.Text.Substring(0,LEN_SA_CMD);
			}
			
			cmd_out[pnt_out] = "SA0" + s_number + ";";
			length_cmd_out[pnt_out] = 5; 
			IncP_Out();

			if(txtOperator.Text.Length<LEN_SA_CMD)
			{
				s_number = txtOperator.Text.PadLeft(LEN_SA_CMD,'0');
			}
			else
			{
				s_number = txtOperator.Text.Substring(0,LEN_SA_CMD);
			}

			cmd_out[pnt_out] = "SA1" + s_number + ";";
			length_cmd_out[pnt_out] = 5; 
			IncP_Out();
			
			if(txtCompany.Text.Length<LEN_SA_CMD)
			{
				s_number = txtCompany.Text.PadLeft(LEN_SA_CMD,'0');
			}
			else
			{
				s_number = txtCompany.Text.Substring(0,LEN_SA_CMD);
			}

			cmd_out[pnt_out] = "SA2" + s_number + ";";
			length_cmd_out[pnt_out] = 5; 
			IncP_Out();
			
			tabPage.SelectedTab = GPS_2; 
			CNT_SelectedGUI = 0;
		}

		void btnBack_GPSA_b_Click(object sender, EventArgs e)
		{
			tabPage.SelectedTab = GPS_1;
			CNT_SelectedGUI = 0;
		}

		void btnStartGPSA_Click(object sender, EventArgs e)
		{
			StartGPSAntennaTest();
		}
		
		void StartGPSAntennaTest()
		{
			string s_number;
						
			// Minutes and seconds are fixed to four digits: "5" becomes "0005" and "123456"
			// becomes "1234".
			if(txtGPSAmin.Text.Length<4)
			{
				s_number = txtGPSAmin.Text.PadLeft(4,'0');
			}
			else
			{
				s_number = txtGPSAmin.Text.Substring(0,4);
			}
			cmd_out[pnt_out] = "TA0" + s_number + ";";	//C4TAaaaa GPS measurement time (minus part)
			length_cmd_out[pnt_out] = 8; 
			IncP_Out();
			
			if(txtGPSAsec.Text.Length<4)
			{
				s_number = txtGPSAsec.Text.PadLeft(4,'0');
			}
			else
			{
				s_number = txtGPSAsec.Text.Substring(0,4);
			}

			cmd_out[pnt_out] = "TA1" + s_number + ";";	//C4TAbbbb GPS measurement time (sec part)
			length_cmd_out[pnt_out] = 8; 
			IncP_Out();
			
			// The power-on command is queued last, so the measurement time is already set when the
			// test starts.
			cmd_out[pnt_out] = "PA11;";	//C3PA11: Power on and go
			length_cmd_out[pnt_out] = 5; 
			IncP_Out();
		}
		
		
		void powerGPSAincr(IncrDirection dir, double incrcount)//Voltage
		{
			string serr;
			if(ExtractNumFromString(txtPowerGPS.Text, out serr))
			{
				try
				{
					this.powerGPSA.Incr(dir, incrcount);

					// The spinner holds an index, and the text box shows the table value at that
					// index. If the text is not a number, the press is ignored. An index outside
					// the table throws, and the exception is swallowed, so the text stays
					// unchanged.
					txtPowerGPS.Text = PointPerDiv_Power[powerGPSA.UiVal].ToString();
				}
				catch(Exception)
				{
			
				}
			}
		}

		void btn_gpsa1_l_Click(object sender, EventArgs e)
		{
			powerGPSAincr(IncrDirection.Down, 1);
		}


		void btn_gpsa1_r_Click(object sender, EventArgs e)
		{
			powerGPSAincr(IncrDirection.Up, 1);
		}
		
		void minGPSAincr(IncrDirection dir, double incrcount)
		{
			string serr;
			if(ExtractNumFromString(txtGPSAmin.Text, out serr))
			{
				try
				{
					this.minGPSA.Incr(dir, incrcount);

					txtGPSAmin.Text = PointPerDiv_Min[minGPSA.UiVal].ToString();
				}
				catch(Exception)
				{
			
				}
			}
		}

		void secGPSAincr(IncrDirection dir, double incrcount)
		{
			string serr;
			if(ExtractNumFromString(txtGPSAsec.Text, out serr))
			{
				try
				{
					this.secGPSA.Incr(dir, incrcount);
					
					txtGPSAsec.Text = PointPerDiv_Sec[secGPSA.UiVal].ToString();
				}
				catch(Exception)
				{
			
				}
			}
		}
		
		void btn_gpsa2_l_Click(object sender, EventArgs e)
		{
			minGPSAincr(IncrDirection.Down, 1);
		}

		void btn_gpsa3_l_Click(object sender, EventArgs e)
		{
			secGPSAincr(IncrDirection.Down, 1);
		}

		void btn_gpsa2_r_Click(object sender, EventArgs e)
		{
			minGPSAincr(IncrDirection.Up, 1);
		}

		void btn_gpsa3_r_Click(object sender, EventArgs e)
		{
			secGPSAincr(IncrDirection.Up, 1);
		}

		void btnKeyboard_Click(object sender, EventArgs e)
		{
			StartOSK1(false);	
		}

		void btnBack_SpecAn_Click(object sender, EventArgs e)
		{
			switch(IndexPage)
			{
				case ListPage.VNAS21:
					lbl_S21_2_1.Text = resourceManager.GetString("Start_b");
					break;
				case ListPage.VNA_CABLE_LOSS:
					lbl_S21_2_1.Text = resourceManager.GetString("Start_d");
					break;
				case ListPage.VNA_SPECTRUM_ANALYZER:
					lbl_S21_2_1.Text = resourceManager.GetString("Start_e");
					break;
			}
			tabPage.SelectedTab = tabS21_2;
			CNT_SelectedGUI = 0;
		}

		void btnNext_SpecAn_Click(object sender, EventArgs e)
		{
			Goto_S21_4();
		}
		
		void point_Incr(IncrDirection dir, double incrcount)
		{
			string serr;
			if(ExtractNumFromString(txtNPoint.Text, out serr))
			{
				try
				{
					this.point_Val.Incr(dir, incrcount);
					txtNPoint.Text = Point_div[point_Val.UiVal].ToString();
				}
				catch(Exception)
				{
				}
			}
		}

		void btn_point_l_Click(object sender, EventArgs e)
		{
			point_Incr(IncrDirection.Down, 1);
		}
		
		void btn_point_r_Click(object sender, EventArgs e)
		{
			point_Incr(IncrDirection.Up, 1);
		}
		
		void maxLev_Incr(IncrDirection dir, double incrcount)
		{
			string serr;
			if(ExtractNumFromString(txtMaxLev.Text, out serr))
			{
				try
				{
					this.maxLev_Val.Incr(dir, incrcount);
					// The level spinners show their UiVal directly, without a lookup table.
					txtMaxLev.Text = maxLev_Val.UiVal.ToString();
				}
				catch(Exception)
				{
				}
			}
		}

		void btn_maxlev_l_Click(object sender, EventArgs e)
		{
			maxLev_Incr(IncrDirection.Down, 1);
		}
		
		void btn_maxlev_r_Click(object sender, EventArgs e)
		{
			maxLev_Incr(IncrDirection.Up, 1);
		}
		
		void minLev_Incr(IncrDirection dir, double incrcount)
		{
			string serr;
			if(ExtractNumFromString(txtMinLev.Text, out serr))
			{
				try
				{
					this.minLev_Val.Incr(dir, incrcount);
					txtMinLev.Text = minLev_Val.UiVal.ToString();
				}
				catch(Exception)
				{
				}
			}
		}

		void btn_minlev_l_Click(object sender, EventArgs e)
		{
			minLev_Incr(IncrDirection.Down, 1);
		}
		
		void btn_minlev_r_Click(object sender, EventArgs e)
		{
			minLev_Incr(IncrDirection.Up, 1);
		}
		
		
		void btnNext_GPSmap2_Click(object sender, EventArgs e)
		{
			tabPage.SelectedTab = tabGPSmap2;
			CNT_SelectedGUI = 0;
		}

		void btnBack_GPSmap1_Click(object sender, EventArgs e)
		{
			tabPage.SelectedTab = tabSpectrum;
			CNT_SelectedGUI = 0;
		}
		
		void btn_Volt_l_Click(object sender, EventArgs e)
		{
		}
		
		void btn_Volt_r_Click(object sender, EventArgs e)
		{
		}
		
		void btn_Min_GPSm_l_Click(object sender, EventArgs e)
		{
		}
		
		void btn_Min_GPSm_r_Click(object sender, EventArgs e)
		{
		}
		
		void btn_Sec_GPSm_l_Click(object sender, EventArgs e)
		{
		}
		
		void btn_Sec_GPSm_r_Click(object sender, EventArgs e)
		{
		}
		//GPS-SA
		void GO_GPSmap_Click(object sender, EventArgs e)
		{
			StartGPSMapTest();
		}
		void btnBack_GPSmap2_Click(object sender, EventArgs e)
		{
			tabPage.SelectedTab = tabGPSmap1;
			CNT_SelectedGUI = 0;
		}

		/// <summary>
		/// As the antenna test: antenna voltage, measuring frequency (MHz), log timer in minutes
		/// and seconds, then PA11 (power on and go), after whose sending the assistant exits.
		/// </summary>
		void StartGPSMapTest()
		{
			string serr;
			cmd_out[pnt_out] = "PA0" + txtVolt_GPSmap.Text + ";";
			length_cmd_out[pnt_out] = 5;
			IncP_Out();
			if(ExtractNumFromString(txtFreqGPSmap2.Text, out serr))
			{
				try
				{
					cmd_out[pnt_out] = "SF0" + ((UInt32)(VerifyFreq(Convert.ToDouble(serr))*freqDivisor)).ToString("D11") + ";";
					length_cmd_out[pnt_out] = 15;
					IncP_Out();
				}
				catch(Exception)
				{
				}
			}
			cmd_out[pnt_out] = "TA0" + txtMinGPSm.Text.PadLeft(4,'0').Substring(0,4) + ";";
			length_cmd_out[pnt_out] = 8;
			IncP_Out();
			cmd_out[pnt_out] = "TA1" + txtSecGPSm.Text.PadLeft(4,'0').Substring(0,4) + ";";
			length_cmd_out[pnt_out] = 8;
			IncP_Out();
			cmd_out[pnt_out] = "PA11;";
			length_cmd_out[pnt_out] = 5;
			IncP_Out();
		}
		//Power-Meter
		void btnLoadPreset_PM_Click(object sender, EventArgs e)
		{
			LoadAPresetFile();
		}

		void btnGO_PM0_Click(object sender, EventArgs e)
		{
			tabPage.SelectedTab = tabPM_1;
			CNT_SelectedGUI = 0;
		}

		void btnBack_PM0_Click(object sender, EventArgs e)
		{
			tabPage.SelectedTab = tabInit;
			CNT_SelectedGUI = 0;
		}

        void btnBack_PM1_Click(object sender, EventArgs e)
		{
			tabPage.SelectedTab = lbl_pm0;
			CNT_SelectedGUI = 0;
		}

        void btnNext_PM1_Click(object sender, EventArgs e)
		{
			Go_PM_cmd_1();
			
			tabPage.SelectedTab = tabPM_2;
			CNT_SelectedGUI = 0;
		}

		void Go_PM_cmd_1()
		{
			string serr;
			double f_val;
			UInt32 i_val = 0;
			Int32 i_PMval = 0;

			//FREQ
			if(ExtractNumFromString(txt_freqPM.Text, out serr))
			{
				try
				{
					f_val = Convert.ToDouble(serr);
					f_val = VerifyFreq(f_val);
					
					// The frequency is sent in units of one millionth of the entered value: 2.4
					// becomes 2400000, sent as "SF000002400000;". If parsing fails, i_val stays 0
					// and no frequency command is queued.
					i_val = (UInt32)(f_val*1000000);
				}
				catch(Exception)
				{
				}
			}			
			
			// A zero frequency is never sent, so the instrument keeps its previous frequency.
			if(i_val>0)
			{
				cmd_out[pnt_out] = "SF0" + i_val.ToString("D11") + ";";//frequency zero fill 11 char
				length_cmd_out[pnt_out] = 15; 
				IncP_Out();
			}
			
			// The unit command is always queued, and the scale is then read from the box that
			// matches that unit.
			if(Watt_on)
			{
				cmd_out[pnt_out] = "MF001;";//WATT
				length_cmd_out[pnt_out] = 6; 
				IncP_Out();
			}
			else
			{
				cmd_out[pnt_out] = "MF002;";//dBm
				length_cmd_out[pnt_out] = 6; 
				IncP_Out();
			}
			
			if(Watt_on)
			{
				if(ExtractNumFromString(txtPM_Watt.Text, out serr))
				{
					try
					{
						// Convert.ToInt16 throws for values outside -32768..32767 or for
						// fractions; in that case no scale command is queued.
						i_PMval = Convert.ToInt16(serr);
						
						cmd_out[pnt_out] = "SC00" + i_PMval.ToString("D4") + ";";//scale and zero fill 4 char
						length_cmd_out[pnt_out] = 8; 
						IncP_Out();
					}
					catch(Exception)
					{
					}
				}
			}
			else
			{
				if(ExtractNumFromString(txtPM_dBm.Text, out serr))
				{
					try
					{
						i_PMval = Convert.ToInt16(serr);
						
						cmd_out[pnt_out] = "SC00" + i_PMval.ToString("D4") + ";";//scale and zero fill 4 char
						length_cmd_out[pnt_out] = 8; 
						IncP_Out();
					}
					catch(Exception)
					{
					}
				}
			}
			
			cmd_out[pnt_out] = "SC010010;";//average
			length_cmd_out[pnt_out] = 8; 
			IncP_Out();

			cmd_out[pnt_out] = "SC020010;";//offset
			length_cmd_out[pnt_out] = 8; 
			IncP_Out();
			
			if(ExtractNumFromString(txtPM_time.Text, out serr))
			{
				try
				{
					i_PMval = Convert.ToInt16(serr);

					// The time code is padded to five digits: 50 becomes "PT000050;". Only the D5
					// form keeps the command at nine characters.
					cmd_out[pnt_out] = "PT0" + i_PMval.ToString("D5") + ";";//timescale equal scale
					length_cmd_out[pnt_out] = 9;
					IncP_Out();
				}
				catch(Exception)
				{
				}
			}
		}
#if false // older copies of Form1.PowerMeterPage.cs members: left out of the build
		
		//Watt
		void check_Watt_Click(object sender, EventArgs e)
		{
			ResourceManager rm = new System.Resources.ResourceManager
				("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
			
			// Both the Watt and the dBm handlers toggle the same flag, so clicking either one
			// swaps the unit, even if it is already selected.
			if(Watt_on==false)
			{
				check_Watt.Image = ((System.Drawing.Bitmap)
									(rm.GetObject("dot_on")));
				check_dBm.Image = ((System.Drawing.Bitmap)
								   (rm.GetObject("dot_off")));
				Watt_on = true;
			}
			else
			{
				check_Watt.Image = ((System.Drawing.Bitmap)
									(rm.GetObject("dot_off")));
				check_dBm.Image = ((System.Drawing.Bitmap)
								   (rm.GetObject("dot_on")));
				Watt_on = false;
			}
		}

		void check_dBm_Click(object sender, EventArgs e)
		{
			ResourceManager rm = new System.Resources.ResourceManager
				("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
			
			if(Watt_on==false)
			{
				check_Watt.Image = ((System.Drawing.Bitmap)
									(rm.GetObject("dot_on")));
				check_dBm.Image = ((System.Drawing.Bitmap)
								   (rm.GetObject("dot_off")));
				Watt_on = true;
			}
			else
			{
				check_Watt.Image = ((System.Drawing.Bitmap)
									(rm.GetObject("dot_off")));
				check_dBm.Image = ((System.Drawing.Bitmap)
								   (rm.GetObject("dot_on")));
				Watt_on = false;
			}
		}
		
		void Watt_incr(IncrDirection dir, double incrcount)
		{
			string serr;
			if(ExtractNumFromString(txtPM_Watt.Text, out serr))
			{
				try
				{
					this.pm_watt.Incr(dir, incrcount);

					txtPM_Watt.Text = Scale_watt[pm_watt.UiVal].ToString();
				}
				catch(Exception)
				{
			
				}
			}
		}
		
		void btn_Watt_l_Click(object sender, EventArgs e)
		{
			Watt_incr(IncrDirection.Down, 1);
		}
		
		void btn_Watt_r_Click(object sender, EventArgs e)
		{
			Watt_incr(IncrDirection.Up, 1);
		}
		
		//dBm
		void dBmPM_incr(IncrDirection dir, double incrcount)
		{
			string serr;
			if(ExtractNumFromString(txtPM_dBm.Text, out serr))
			{
				try
				{
					this.pm_dBm.Incr(dir, incrcount);

					txtPM_dBm.Text = Scale_dBm[pm_dBm.UiVal].ToString();
				}
				catch(Exception)
				{
			
				}
			}
		}
		
		void btn_dBm_l_Click(object sender, EventArgs e)
		{
			dBmPM_incr(IncrDirection.Down, 1);
		}
		
		void btn_dBm_r_Click(object sender, EventArgs e)
		{
			dBmPM_incr(IncrDirection.Up, 1);
		}
		
		void timePM_incr(IncrDirection dir, double incrcount)
		{
			string serr;
			if(ExtractNumFromString(txtPM_time.Text, out serr))
			{
				try
				{
					this.pm_time.Incr(dir, incrcount);
					txtPM_time.Text = Scale_time_str[pm_time.UiVal];
					
					// Values up to 500 are labelled per millisecond, and larger ones per second.
					if(Scale_time[pm_time.UiVal]<=500)
					lbl_timediv.Text = resourceManager.GetString("lbl_msdiv");
					else
					lbl_timediv.Text = resourceManager.GetString("lbl_sdiv");

				}
				catch(Exception)
				{
			
				}
			}
		}

		void btn_time_l_Click(object sender, EventArgs e)
		{
			timePM_incr(IncrDirection.Down, 1);
		}
		
		void btn_time_r_Click(object sender, EventArgs e)
		{
			timePM_incr(IncrDirection.Up, 1);
		}
		
		void check_Avg_Click(object sender, EventArgs e)
		{
			ResourceManager rm = new System.Resources.ResourceManager
				("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
			
			if(ViewAVG==false)
			{
				check_Avg.Image = ((System.Drawing.Bitmap)
								   (rm.GetObject("dot_on")));
				ViewAVG = true;
			}
			else
			{
				check_Avg.Image = ((System.Drawing.Bitmap)
								   (rm.GetObject("dot_off")));
				ViewAVG = false;
			}
		}

		void check_peak_Click(object sender, EventArgs e)
		{
			ResourceManager rm = new System.Resources.ResourceManager
				("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
			
			if(ViewMax==false)
			{
				check_peak.Image = ((System.Drawing.Bitmap)
									(rm.GetObject("dot_on")));
				ViewMax = true;
			}
			else
			{
				check_peak.Image = ((System.Drawing.Bitmap)
									(rm.GetObject("dot_off")));
				ViewMax = false;
			}
		}

		void check_Min_Click(object sender, EventArgs e)
		{
			ResourceManager rm = new System.Resources.ResourceManager
				("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
			
			if(ViewMin==false)
			{
				check_Min.Image = ((System.Drawing.Bitmap)
								   (rm.GetObject("dot_on")));
				ViewMin = true;
			}
			else
			{
				check_Min.Image = ((System.Drawing.Bitmap)
								   (rm.GetObject("dot_off")));
				ViewMin = false;
			}
		}
		
		/// <summary>
		/// The trigger level and trigger direction controls are shown only in the Normal and Single
		/// modes; Continue hides them.
		/// </summary>
		void ViewTrigParam(bool view)
		{
			lbl_pm2_i.Visible = view; 
			lbl_pm2_l.Visible = view; 
			lbl_pm2_m.Visible = view;
			
			btn_triglev_l.Visible = view; 
			btn_triglev_r.Visible = view; 
			txt_trigLev.Visible = view; 

			btn_trigdir_l.Visible = view; 
			btn_trigdir_r.Visible = view; 
			txt_TrigDir.Visible = view;
		}

		void check_Normal_Click(object sender, EventArgs e)
		{
			ResourceManager rm = new System.Resources.ResourceManager
				("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
			
			// Clicking the selected mode again does not clear it; it falls back to Continue, so
			// exactly one mode is always on.
			if(ModeGOPM!=MogeWorkPM.Normal)
			{
				check_Normal.Image = ((System.Drawing.Bitmap)
									  (rm.GetObject("dot_on")));
				check_Single.Image = ((System.Drawing.Bitmap)
									  (rm.GetObject("dot_off")));
				check_Continue.Image = ((System.Drawing.Bitmap)
										(rm.GetObject("dot_off")));
				ModeGOPM = MogeWorkPM.Normal;
				
				ViewTrigParam(true);
			}
			else
			{
				check_Normal.Image = ((System.Drawing.Bitmap)
									  (rm.GetObject("dot_off")));
				check_Single.Image = ((System.Drawing.Bitmap)
									  (rm.GetObject("dot_off")));
				check_Continue.Image = ((System.Drawing.Bitmap)
										(rm.GetObject("dot_on")));
				ModeGOPM = MogeWorkPM.Continue;
				
				ViewTrigParam(false);
			}
		}
		
		void check_Single_Click(object sender, EventArgs e)
		{
			ResourceManager rm = new System.Resources.ResourceManager
				("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
			
			if(ModeGOPM!=MogeWorkPM.Single)
			{
				check_Normal.Image = ((System.Drawing.Bitmap)
									  (rm.GetObject("dot_off")));
				check_Single.Image = ((System.Drawing.Bitmap)
									  (rm.GetObject("dot_on")));
				check_Continue.Image = ((System.Drawing.Bitmap)
										(rm.GetObject("dot_off")));
				ModeGOPM = MogeWorkPM.Single;
				ViewTrigParam(true);
			}
			else
			{
				check_Normal.Image = ((System.Drawing.Bitmap)
									  (rm.GetObject("dot_off")));
				check_Single.Image = ((System.Drawing.Bitmap)
									  (rm.GetObject("dot_off")));
				check_Continue.Image = ((System.Drawing.Bitmap)
										(rm.GetObject("dot_on")));
				ModeGOPM = MogeWorkPM.Continue;
				
				ViewTrigParam(false);
			}
		}
		
		void check_Continue_Click(object sender, EventArgs e)
		{
			ResourceManager rm = new System.Resources.ResourceManager
				("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
			
			// Clicking Continue when it is already selected switches to Single and brings the
			// trigger controls back.
			if(ModeGOPM!=MogeWorkPM.Continue)
			{
				check_Normal.Image = ((System.Drawing.Bitmap)
									  (rm.GetObject("dot_off")));
				check_Single.Image = ((System.Drawing.Bitmap)
									  (rm.GetObject("dot_off")));
				check_Continue.Image = ((System.Drawing.Bitmap)
										(rm.GetObject("dot_on")));
				ModeGOPM = MogeWorkPM.Continue;
				
				ViewTrigParam(false);
			}
			else
			{
				check_Normal.Image = ((System.Drawing.Bitmap)
									  (rm.GetObject("dot_off")));
				check_Single.Image = ((System.Drawing.Bitmap)
									  (rm.GetObject("dot_on")));
				check_Continue.Image = ((System.Drawing.Bitmap)
										(rm.GetObject("dot_off")));
				ModeGOPM = MogeWorkPM.Single;
				
				ViewTrigParam(true);
			}
		}
		
		void btnBack_PM2_Click(object sender, EventArgs e)
		{
			tabPage.SelectedTab = tabPM_1;
			CNT_SelectedGUI = 0;
		}

		void btnNext_PM2_Click(object sender, EventArgs e)
		{
			Go_PM_cmd_2();
			
			tabPage.SelectedTab = tabPM_3;
			CNT_SelectedGUI = 0;
		}

		void Go_PM_cmd_2()
		{
			if(ViewMin==false)
			{
				cmd_out[pnt_out] = "PT200000;";//view minimum off
			}
			else
			{
				cmd_out[pnt_out] = "PT200001;";//view minimum on
			}
			length_cmd_out[pnt_out] = 9; 
			IncP_Out();
			
			if(ViewAVG==false)
			{
				cmd_out[pnt_out] = "PT300000;";//view average off
			}
			else
			{
				cmd_out[pnt_out] = "PT300001;";//view average on
			}
			length_cmd_out[pnt_out] = 9; 
			IncP_Out();

			if(ViewMax==false)
			{
				cmd_out[pnt_out] = "PT400000;";//view maximum off
			}
			else
			{
				cmd_out[pnt_out] = "PT400001;";//view maximum on
			}
			length_cmd_out[pnt_out] = 9; 
			IncP_Out();
			
			// If ModeGOPM holds none of these three values, the slot keeps whatever was there
			// before, and it is still counted and queued.
			switch(ModeGOPM)
			{
				case MogeWorkPM.Continue:
					cmd_out[pnt_out] = "PT100000;";//continues work
					break;
				case MogeWorkPM.Single:
					cmd_out[pnt_out] = "PT100001;";//single work
					break;
				case MogeWorkPM.Normal:
					cmd_out[pnt_out] = "PT100002;";//normal work
					break;
			}
			length_cmd_out[pnt_out] = 9; 
			IncP_Out();

			string serr;
			if(ExtractNumFromString(txt_trigLev.Text, out serr))
			{
				// The level is sent in hundredths: 12.5 becomes 1250, padded to "01250". A value
				// of 100000 or more, or a negative one, is sent as is and does not fit the
				// five-digit field.
				Int32 num = (Int32)(Convert.ToDouble(serr)*100);
			
				string str = num.ToString();


				string s_number;
				if(str.Length<5)
				{
					s_number = str.PadLeft(5,'0');
				}
				else
				{
					s_number = str;
				}

				cmd_out[pnt_out] = "PS1" + s_number + ";";//trig-level
				length_cmd_out[pnt_out] = 9; 
				IncP_Out();
			}

			// Any direction other than Falling is sent as rising.
			if(TrigDir==TrigerDirection.Falling)
			{
				cmd_out[pnt_out] = "PS200001;";//trig-slop falling
			}
			else
			{
				cmd_out[pnt_out] = "PS200000;";//trig-slop rising 
			}
			length_cmd_out[pnt_out] = 9; 
			IncP_Out();
		}
		void check_PMProtecs_Click(object sender, EventArgs e)
		{
			ResourceManager rm = new System.Resources.ResourceManager
				("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
			// Protection and the other option are mutually exclusive. Either handler flips between
			// the two.
			if(PM_Protecs_on==false)
			{
				check_PMProtecs.Image = ((System.Drawing.Bitmap)
										 (rm.GetObject("dot_on")));
				check_PMMC.Image = ((System.Drawing.Bitmap)
									(rm.GetObject("dot_off")));
				PM_Protecs_on = true;
			}
			else
			{
				check_PMProtecs.Image = ((System.Drawing.Bitmap)
										 (rm.GetObject("dot_off")));
				check_PMMC.Image = ((System.Drawing.Bitmap)
									(rm.GetObject("dot_on")));
				PM_Protecs_on = false;
			}
		}
		
		void check_PMMC_Click(object sender, EventArgs e)
		{
			ResourceManager rm = new System.Resources.ResourceManager
				("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
			
			if(PM_Protecs_on==false)
			{
				check_PMProtecs.Image = ((System.Drawing.Bitmap)
										 (rm.GetObject("dot_on")));
				check_PMMC.Image = ((System.Drawing.Bitmap)
									(rm.GetObject("dot_off")));
				PM_Protecs_on = true;
			}
			else
			{
				check_PMProtecs.Image = ((System.Drawing.Bitmap)
										 (rm.GetObject("dot_off")));
				check_PMMC.Image = ((System.Drawing.Bitmap)
									(rm.GetObject("dot_on")));
				PM_Protecs_on = false;
			}
		}
#endif
	}
}
