/*
 * Handles the CP panel of the GPSMapCP form: whether the CP table is shown, the CP colors, and the
 * stepping of CP settings from the parameter Up and Down handlers. SelectedButton chooses which
 * setting a step changes. Each step updates shared form state such as CP_ModeView, CPColor or the
 * table state, then refreshes the plot, the menu text or the button captions. SearchIndexCPgrid
 * and SearchIndexNgrid find gridCPmap columns by name.
 */
using System;
using System.Windows.Forms;

namespace VECTOR
{
    public partial class GPSMapCP : Form, IRemoteCmd
    {
        //Control del visible della tabella finestra Panorama o CP
        private bool SetVisibleGrid()
        {
            // The grid is visible for every EnableTableCP value except CP_Table.Disable, so
            // IncGridTable can assign this result straight to gridCPmap.Visible.
            bool Res = false;
            if (EnableTableCP == CP_Table.Disable)
                Res = false;
            else
                Res = true;
            return Res;
        }

        private void LoadColorCP()
        {
            // Every label and the plotter's marker color take the same CPcolorList entry, indexed
            // by CPColor.UiVal, so one color setting recolors the whole CP panel.
            lblDiv.ForeColor = CPcolorList[CPColor.UiVal];
            lblFFTres.ForeColor = CPcolorList[CPColor.UiVal];
            lblFreq.ForeColor = CPcolorList[CPColor.UiVal];
            lblAVG.ForeColor = CPcolorList[CPColor.UiVal];
            lblSpan.ForeColor = CPcolorList[CPColor.UiVal];

            plotter_scan.MKDrawColor = CPcolorList[CPColor.UiVal];

            lblCHstart.ForeColor = CPcolorList[CPColor.UiVal];
            lblCH.ForeColor = CPcolorList[CPColor.UiVal];
            lblCHstop.ForeColor = CPcolorList[CPColor.UiVal];
        }

        private int CPParamUp1(double coeff)
        {
            // Any SelectedButton value other than 1 or 2 changes nothing, and the method still
            // returns 0.
            switch (SelectedButton)
            {
                case 1: // Modalita di vista
                    SetModeViewIncr(IncrDirection.Up, 1);
                    // If the edit box has no selection after the value changes, all of its text is
                    // selected.
                    if (this.txtParamEdit.SelectionLength == 0) this.txtParamEdit.SelectAll();
                    break;
                case 2: //Colore
                    SetCPcolortIncr(IncrDirection.Up, 1);
                    if (this.txtParamEdit.SelectionLength == 0) this.txtParamEdit.SelectAll();
                    break;
                    
            }
            return 0;
        }
        
        private int SetCPcolortIncr(IncrDirection IncrDir, double IncrCount)
        {
            // The color index is stepped first, so menu item 2 and the plot callback setup both
            // read the new value.
            CPColor.Incr(IncrDir, IncrCount);
            LoadCP_Menu1(2);
            InitPlotCb(false);
            return 0;
        }

        private int SetModeViewIncr(IncrDirection IncrDir, double IncrCount)
        {
            // The mode wraps around: stepping Up past 2 gives CP_View.Disable, and stepping Down
            // below 0 gives CP_View.Multi, so repeated presses cycle through the views.
            if (IncrDir == IncrDirection.Up)
                CP_ModeView++;
            if (IncrDir == IncrDirection.Down)
                CP_ModeView--;
            if ((int)CP_ModeView > 2)
                CP_ModeView = CP_View.Disable;
            if ((int)CP_ModeView < 0)
                CP_ModeView = CP_View.Multi;
            // The plot is rebuilt before menu item 1 is reloaded, so both use the updated
            // CP_ModeView.
            InitPlot(false);
            LoadCP_Menu1(1);
            return 0;
        }

        private int CPParamDown1(double coeff)
        {
            switch (SelectedButton)
            {
                case 1: // Modalita di vista
                    SetModeViewIncr(IncrDirection.Down, 1);
                    if (this.txtParamEdit.SelectionLength == 0) this.txtParamEdit.SelectAll();
                    break;
                case 2: //Colore
                    SetCPcolortIncr(IncrDirection.Down, 1);
                    if (this.txtParamEdit.SelectionLength == 0) this.txtParamEdit.SelectAll();
                    break;

            }
            return 0;
        }

        /// <summary>
        /// In this second menu, buttons 1 and 2 step the graphic mode and the table state and write
        /// the new label into txtParamEdit. The color moves to button 4.
        /// </summary>
        private int CPParamUp2(double coeff)
        {
            switch (SelectedButton)
            {
                case 1: // Modalita di vista
                    IncGraphicModeTable();
                    txtParamEdit.Text = Mode_CP_lbl();
                    break;
                case 2:
                    IncGridTable();
                    txtParamEdit.Text = Table_CP_lbl();
                    break;
                case 4: //Colore
                    SetCPcolortIncr(IncrDirection.Up, 1);
                    if (this.txtParamEdit.SelectionLength == 0) this.txtParamEdit.SelectAll();
                    break;
            }
            return 0;
        }

        private int CPParamDown2(double coeff)
        {
            switch (SelectedButton)
            {
                case 1: // Modalita di vista
                    // Cases 1 and 2 call the same helpers that CPParamUp2 calls.
                    IncGraphicModeTable();
                    txtParamEdit.Text = Mode_CP_lbl();
                    break;
                case 2:
                    IncGridTable();
                    txtParamEdit.Text = Table_CP_lbl();
                    break;
                case 4: //Colore
                    SetCPcolortIncr(IncrDirection.Down, 1);
                    if (this.txtParamEdit.SelectionLength == 0) this.txtParamEdit.SelectAll();
                    break;
            }
            return 0;
        }

        //Incrementa da abilitato a disabilitato
        private void IncGridTable()
        {
            // The table state is stepped first, because the visibility, the panorama resize and
            // the full plot reinit all depend on it. RecalculatePointCP then marks the CP points
            // for recomputation.
            IncrCPTableView();
            this.gridCPmap.Visible = SetVisibleGrid();
            ResizePlotterPanorama();
            InitPlot(true);
            this.RecalculatePointCP = true;
            this.BtnH1.Text = "CP TAB " + Table_CP_lbl();
        }

        private void IncGraphicModeTable()
        {
            // Unlike IncGridTable, this only reinitializes the plot with false and does not resize
            // or change the grid.
            IncrCPModeView();
            InitPlot(false);
            this.BtnH4.Text = "CP GRAPHIC " + Mode_CP_lbl();
        }

        int IncrCPMode()
        {
            // Stepping past 3 stops at CP_Mode.MAX instead of wrapping, so further presses keep
            // MAX. Global power is then recomputed and menu item 2 is refreshed.
            CP_ModeType ++;
            if ((int)CP_ModeType > 3)
                CP_ModeType = CP_Mode.MAX;
            InitGlobalPower();
            LoadCP_Menu1(2);
            return 0;
        }

        //Colonna della griglia che corrisponde a un determinato grado di rotazione
        private int SearchIndexCPgrid(int degtofound)
        {
            int res = -1;
            try
            {
                // The column is found by exact name match. For example, degtofound 90 looks for
                // "CP90". If no column matches, the result stays -1.
                for (int j = 0; j < gridCPmap.Columns.Count; j++)
                {
                    string searchCPstr = "CP" + degtofound;
                    if (gridCPmap.Columns[j].Name == searchCPstr)
                    {
                        res = j;
                        break;
                    }

                }
            }
            catch (System.SystemException er)
            {
                // A SystemException during the search is caught, and the method returns whatever
                // index it has at that point, -1 if no column matched yet.
                string m = er.Message;
            }
            return res;
        }

        //Colonna della griglia che corrisponde N
        private int SearchIndexNgrid(int Ntofound)
        {
            int res = -1;
            try
            {
                for (int j = 0; j < gridCPmap.Columns.Count; j++)
                {
                    // Same search as SearchIndexCPgrid, but with the "N" prefix, so Ntofound 3
                    // matches a column named "N3".
                    string searchCPstr = "N" + Ntofound;
                    if (gridCPmap.Columns[j].Name == searchCPstr)
                    {
                        res = j;
                        break;
                    }

                }
            }
            catch (System.SystemException er)
            {
                string m = er.Message;
            }
            return res;
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, and the base Form is
            // disposed after them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
