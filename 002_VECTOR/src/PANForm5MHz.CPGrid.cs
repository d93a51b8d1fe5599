/*
 * Fills and refreshes the channel power table gridCP, and keeps the running per-channel power that
 * is shown in it. AddGridSmall creates one row per entry of a power array. UpdateGridSmall later
 * overwrites those same rows in place, so the add must run first with an array at least as long.
 * The two Delegate wrappers route either call onto the grid's UI thread. CalculateCPpowerGrid
 * folds each new power array into GlobalPowerValues according to CP_ModeType, using -200 to mark a
 * channel that has no reading yet.
 */
using System;

using System.Xml.Serialization;
using System.Net.NetworkInformation;

using System.Drawing.Text;
using System.Drawing.Imaging;

using System.Reflection;
using System.Windows.Forms;

using VECTOR;




namespace VECTOR
{
    public partial class PANForm5MHz : Form,IRemoteCmd
    {
        //--------- GRAFICA
        // grid parameter
        private void AddGridSmall(float[] powerCh)
        {
            try
            {
                // Step between rows in Hz. A step of 25000 switches the first column to computed
                // channel numbers; any other step numbers the rows 1, 2, 3 and so on.
                int freqBlockInc = (FilterBwPresetStep[BwFilterIdx.UiVal]);

                if (FilterBwPresetStep[BwFilterIdx.UiVal] == 25000)
                {
                    gridCP.Columns[0].HeaderText = "CH";
                }
                else
                {
                    gridCP.Columns[0].HeaderText = "ID";
                }
                // Frequency of row 0 in MHz: half the row count (integer division) of steps below
                // the centre. Example: 8 rows at 25000 Hz around 400.0 give 400.0 - 4*0.025 =
                // 399.9, and the rows run 399.9, 399.925 up to 400.075.
                double fCentral = CenterFreqManual.UiVal - ((powerCh.Length / 2) * freqBlockInc * 0.000001);
                for (int idx = 0; idx < powerCh.Length; idx++)
                {
                    double a = fCentral + (idx * freqBlockInc * 0.000001);
                    int ch;
                    if (FilterBwPresetStep[BwFilterIdx.UiVal] == 25000)
                    {
                        ch = CalculateChannel(a);
                    }
                    else
                    {
                        ch = idx + 1;
                    }
                    // Columns are filled in this order: channel or row id, frequency with four
                    // decimals, power with one decimal.
                    gridCP.Rows.Add(new object[] {ch.ToString(), a.ToString("0.0000"), powerCh[idx].ToString("0.0") });
                }
                gridCP.Refresh();
            }
            catch (SystemException exc)
            {
                // Any SystemException, such as a bad index into FilterBwPresetStep, ends the fill
                // silently and leaves the rows already added.
                String err = exc.Message;
            }
        }

        /// <summary>
        /// Recomputes the same frequencies and ids as AddGridSmall but writes into existing rows by
        /// index. It never touches the column header, so the CH or ID title set by AddGridSmall
        /// stays as it was.
        /// </summary>
        private void UpdateGridSmall(float[] powerCh)
        {
            try
            {
                int freqBlockInc = (FilterBwPresetStep[BwFilterIdx.UiVal]);

                double fCentral = CenterFreqManual.UiVal -  ((powerCh.Length / 2) * freqBlockInc * 0.000001);
                for (int idx = 0; idx < powerCh.Length; idx++)
                {
                    double a = fCentral + (idx * freqBlockInc * 0.000001);
                    int ch;
                    if (FilterBwPresetStep[BwFilterIdx.UiVal] == 25000)
                    {
                        ch = CalculateChannel(a);
                    }
                    else
                    {
                        ch = idx + 1;
                    }
                    // Rows[idx] throws when the grid has fewer rows than powerCh has entries; the
                    // catch below then stops the update after the rows already written.
                    gridCP.Rows[idx].Cells[0].Value = ch.ToString();
                    gridCP.Rows[idx].Cells[1].Value =  a.ToString("0.0000");
                    gridCP.Rows[idx].Cells[2].Value = powerCh[idx].ToString("0.0");

                    // Only the changed cells are invalidated, so the grid repaints them without a
                    // full Refresh.
                    gridCP.InvalidateCell(gridCP.Rows[idx].Cells[0]);
                    gridCP.InvalidateCell(gridCP.Rows[idx].Cells[1]);
                    gridCP.InvalidateCell(gridCP.Rows[idx].Cells[2]);
                }
            }
            catch (SystemException exc)
            {
                String err = exc.Message;
            }
        }

        /// <summary>
        /// BeginInvoke queues the work on the grid's UI thread and returns at once. The queued call
        /// holds the same array, so the grid shows whatever the array contains when that call runs.
        /// </summary>
        private void AddgridDelegate(float[] powerCh)
        {
            if (this.gridCP.InvokeRequired)
            {
                this.gridCP.BeginInvoke((MethodInvoker)delegate()
                {
                    AddGridSmall(powerCh);
                });
            }
            else
            {
                AddGridSmall(powerCh);
            }
        }
         private void UpdategridDelegate(float[] powerCh)
        {
            if (this.gridCP.InvokeRequired)
            {
                this.gridCP.BeginInvoke((MethodInvoker)delegate()
                {
                    UpdateGridSmall(powerCh);
                });
            }
            else
            {
                UpdateGridSmall(powerCh);
            }
        }

        private void SelectGrid(int idx,bool selected)
        {
            try
            {
                // The try covers only the direct branch; the queued block runs later on the UI
                // thread, outside it.
                if (this.gridCP.InvokeRequired)
                {
                    this.gridCP.BeginInvoke((MethodInvoker)delegate()
                    {
                        gridCP.ClearSelection();
                        gridCP.Rows[idx].Selected = true;
                        if(selected)
                        {
                            // When selected is true, the row is also scrolled to the top of the
                            // visible area.
                            gridCP.FirstDisplayedScrollingRowIndex = idx;
                            gridCP.Refresh();
                        }
                    });
                }
                else
                {
                    gridCP.ClearSelection();
                    gridCP.Rows[idx].Selected = true;
                    if (selected)
                    {
                        gridCP.FirstDisplayedScrollingRowIndex = idx;
                        gridCP.Refresh();
                    }
                    
                }
            }

            catch (SystemException exc)
            {
                String err = exc.Message;
            }
        }

        private void InitGlobalPower()
        {
            for (int idx = 0; idx < GlobalPowerValues.Length; idx++)
            {
                // -200 marks a channel with no reading yet; the averaging modes take the first
                // reading as it is instead of blending it with this value.
                GlobalPowerValues[idx] = -200;

            }
        }

        private void CalculateCPpowerGrid(float[] powerCh)
        {
            try
            {
                int CPlength;

                CPlength = powerCh.Length;
                if (GlobalPowerValues == null) { return; }
                // A shorter buffer is replaced by new arrays for both the plotter and the running
                // values, and those are then reset to -200. A longer buffer is kept, and only its
                // first CPlength entries change.
                if (GlobalPowerValues.Length < CPlength)
                {
                    plotter_scan.PowerValues = new float[CPlength];
                    GlobalPowerValues = new float[CPlength];
                    InitGlobalPower();
                }

                for (int i = 0; i < CPlength; i++)
                {
                    switch (CP_ModeType)
                    {
                        // Peak hold: values only rise until InitGlobalPower resets them.
                        case CP_Mode.MAX: // Max
                            if (powerCh[i] > GlobalPowerValues[i])
                            {
                                GlobalPowerValues[i] = powerCh[i];
                            }
                            break;
                        case CP_Mode.AVG8: // Avg 8
                            if (GlobalPowerValues[i] == -200)
                            {
                                GlobalPowerValues[i] = powerCh[i];
                            }
                            else
                            {
                                // Exponential average with weight 1/8. Example: old -80 and new
                                // -72 give (-560 - 72)/8 = -79.
                                GlobalPowerValues[i] = (GlobalPowerValues[i] * 7 + powerCh[i]) / 8;
                            }
                            break;
                        case CP_Mode.AVG2: // Avg 2
                            if (GlobalPowerValues[i] == -200)
                            {
                                GlobalPowerValues[i] = powerCh[i];
                            }
                            else
                            {
                                // Weight 1/2. Example: old -80 and new -72 give -76.
                                GlobalPowerValues[i] = (GlobalPowerValues[i] +  powerCh[i]) / 2;
                            }
                            break;
                        case CP_Mode.AVG16: // Avg 16
                            if (GlobalPowerValues[i] == -200)
                            {
                                GlobalPowerValues[i] = powerCh[i];
                            }
                            else
                            {
                                // Weight 1/16. Example: old -80 and new -72 give (-1200 - 72)/16 =
                                // -79.5.
                                GlobalPowerValues[i] = (GlobalPowerValues[i] * 15 + powerCh[i]) / 16;
                            }
                            break;
                    }


                }
            }
            catch (SystemException exc)
            {
                String err = exc.Message;
            }
        }

       
    } // End Class
} // End Namespace
