using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace VectorAssistant
{
    public partial class Form1 : Form
    {
		#region GotoPage2_3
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
