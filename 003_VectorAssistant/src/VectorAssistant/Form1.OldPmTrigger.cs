/*
 * Drives the PM offset and trigger controls of the form and queues the PM command strings. Arrow
 * buttons step the shared pm_offset, TrigLevel and TrigDir fields and write the new values back
 * into their text boxes. Go_PM_cmd_3 fills the cmd_out slot at pnt_out, sets its length in
 * length_cmd_out and calls IncP_Out after each command. The Go button calls ExitAssistant only
 * after those commands are queued.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Xml.Serialization;


namespace VectorAssistant
{
    public partial class Form1 : Form
    {

        #region Off-set PM GUI
        /// <summary>
        /// The text box only gates the step: if ExtractNumFromString finds no number, nothing
        /// changes. The box is then rewritten from pm_offset.UiVal with one decimal place, such as
        /// "12.3". Any exception leaves the old text in place.
        /// </summary>
        private void pmoffset_incr(IncrDirection dir, double incrcount)
        {
            string val = null;
            if (this.ExtractNumFromString(this.txt_PMoffset.Text, out val))
            {
                try
                {
                    pm_offset.Incr(dir, incrcount);
                    this.txt_PMoffset.Text = pm_offset.UiVal.ToString("##0.0");
                }
                catch (Exception ex)
                {
                }
            }
        }

        private void btn_offsetPM_l_Click(object sender, EventArgs e)
        {
            pmoffset_incr(IncrDirection.Down, 1);
        }

        private void btn_offsetPM_r_Click(object sender, EventArgs e)
        {
            pmoffset_incr(IncrDirection.Up, 1);
        }

        private void btnGOPM_Click(object sender, EventArgs e)
        {
            this.Go_PM_cmd_3();
            this.ExitAssistant();
        }

        private void btnBack_PM3_Click(object sender, EventArgs e)
        {
            this.tabPage.SelectedTab = this.tabPM_2;
            this.CNT_SelectedGUI = 0;
        }

        private void Go_PM_cmd_3()
        {
            // PM_Protecs_on chooses between PT500000 and PT500001. Each of these commands is 9
            // characters, which matches the stored length.
            if (PM_Protecs_on)
            {
                cmd_out[pnt_out] = "PT500000;";
            }
            else
            {
                cmd_out[pnt_out] = "PT500001;";
            }
            length_cmd_out[pnt_out] = 9;
            this.IncP_Out();

            // If the offset text holds no number, or the conversion throws, no PT6 command is
            // queued. The closing PS000001 command is still sent.
            string val;
            if (this.ExtractNumFromString(this.txt_PMoffset.Text, out val))
            {
                try
                {
                    double Offset = Convert.ToDouble(val);
                    // The value is rounded to a whole count of hundredths, so the offset keeps two decimals.
                    // Example: 12.3 gives 1230, padded to "01230", sent as "PT601230;".
                    int temp = (int)Math.Round(Offset * 100);
                    string cmd = temp.ToString();
                    // Padding applies only below five digits; longer values pass through unpadded.
                    if (cmd.Length < 5)
                    {
                        cmd = cmd.PadLeft(5, '0');
                    }

                    cmd_out[pnt_out] = "PT6" + cmd + ";";       // Offset Position
                    length_cmd_out[pnt_out] = 9;
                    this.IncP_Out();
                }
                catch (Exception ex)
                {
                }
            }

            // PS000001 is always queued last, after the protection and offset commands.
            cmd_out[pnt_out] = "PS000001;";
            length_cmd_out[pnt_out] = 9;
            this.IncP_Out();
        }

        #endregion

        #region Trig level GUI
        /// <summary>
        /// Follows the same pattern as pmoffset_incr, but formats the trigger level with "#0.0".
        /// </summary>
        private void TrigLev_incr(IncrDirection dir, double incrcount)
        {
            string val = null;
            if (this.ExtractNumFromString(this.txt_trigLev.Text, out val))
            {
                try
                {
                    TrigLevel.Incr(dir, incrcount);
                    this.txt_trigLev.Text = TrigLevel.UiVal.ToString("#0.0");
                }
                catch (Exception ex)
                {
                }
            }
        }

        private void btn_triglev_l_Click(object sender, EventArgs e)
        {
            TrigLev_incr(IncrDirection.Down, 1);
        }

        private void btn_triglev_r_Click(object sender, EventArgs e)
        {
            TrigLev_incr(IncrDirection.Up, 1);
        }

        /// <summary>
        /// Flips TrigDir between Up and Down and shows the new state. Both arrow buttons call this,
        /// so either one toggles the direction.
        /// </summary>
        private void TrigDir_incr()
        {
            if (TrigDir == IncrDirection.Down)
            {
                TrigDir = IncrDirection.Up;
                this.txt_TrigDir.Text = "Up";
            }
            else
            {
                TrigDir = IncrDirection.Down;
                this.txt_TrigDir.Text = "Down";
            }
        }

        private void btn_trigdir_l_Click(object sender, EventArgs e)
        {
            TrigDir_incr();
        }

        private void btn_trigdir_r_Click(object sender, EventArgs e)
        {
            TrigDir_incr();
        }
        #endregion Trig Level GUI

        #region Overridden

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's components container before the base form disposes itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Overridden

    }
}
