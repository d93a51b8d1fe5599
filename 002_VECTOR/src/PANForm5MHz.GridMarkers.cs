/*
 * Builds and drives the channel-power grid and the marker menus of the spectrum form. CreateGrid
 * adds 32 "N" columns, one "DEG" column and 360 "CP" columns to gridCP. SetGridTable then shows or
 * hides columns according to EnableTableCP. In Max mode, CalculateMaxTable reduces each row's
 * red-marked CP cell to a degree value and fills the polar plot's bins. The marker code keeps a
 * 1-based SelectedMarker over an array of eight markers, each with delta, max/min and track
 * settings. It places markers on the minimum or maximum of plotter_scan.Ydata and builds their
 * display text. The methods ending in Cb re-enter themselves on the UI thread through Invoke
 * before touching controls, so worker threads can call them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using System.Net.Sockets;
using System.Numerics;
using System.Net.Mail;
using CustomExtensions;


namespace VECTOR
{
    public partial class PANForm5MHz : Form, IRemoteCmd
    {
      
        


        /// <summary>
        /// Crea la griglia, inizializza le possibili colonne
        /// </summary>
        private void CreateGrid()
        {
            // Any SystemException while adding columns is caught and only kept in a local, so a
            // failure part way leaves the grid with some columns and the caller is not told.
            try
            {
                // Reused as the loop counter; the "N" headers are 1-based (N1..N32) while the CP
                // headers below are 0-based.
                int cc;
                 //Gestisce la visibilità  delle celle
                DataGridViewTextBoxColumn c;

                // Adds 32 data columns; together with DEG and the 360 CP columns, this call
                // appends 393 columns to gridCP.
                for (cc = 0; cc < 32; cc++)
                {
                    c = new DataGridViewTextBoxColumn();
                    // Every column, whatever its kind, takes its width from the same constant.
                    c.Width = VNA_CMD_GET_SPECTRUM_PARAMS;//enlarged values
                    c.Name = "N" + (cc + 1).ToString();
                    c.HeaderText = "N" + (cc + 1).ToString();
                    c.ReadOnly = false;
                    gridCP.Columns.Add(c);
                }
                // The DEG column sits between the N block and the CP block; later code addresses
                // it as the column just before the index returned by SearchIndexCPgrid(0).
                DataGridViewTextBoxColumn d = new DataGridViewTextBoxColumn();
                d.Width = VNA_CMD_GET_SPECTRUM_PARAMS;//enlarged values
                d.Name = "DEG" ;
                d.HeaderText = "DEG";
                d.ReadOnly = false;
                gridCP.Columns.Add(d);

                int cd;


                // One column per whole degree, CP0..CP359, in order, so the offset of a CP column
                // from the first CP column equals its degree.
                for (cd = 0; cd < 360; cd++)
                {
                    c = new DataGridViewTextBoxColumn();
                    c.Width = VNA_CMD_GET_SPECTRUM_PARAMS;//enlarged values
                    c.Name = "CP" + (cd).ToString();
                    c.HeaderText = "CP" + (cd).ToString();
                    c.ReadOnly = false;
                    gridCP.Columns.Add(c);
                }

                // Must run after all columns exist, because SetGridTable indexes columns by
                // position and would fail on a grid that is not yet built.
                SetGridTable();

            }
            catch (SystemException ec)
            {
                string err = ec.Message;
            }
     
            
        }

        /// <summary>
        /// Setta la visibilità della griglia a seconda della variabile
        /// </summary>
        private void SetGridTable()
        {
            // Errors are caught and dropped here too, so a bad step value or index leaves the
            // columns as they were at the moment of the throw.
            try
            {
                // Small mode hides every column from position 3 onward, leaving only the first
                // three columns visible.
                if (EnableTableCP == CP_Table.Small) //solo EXE
                {
                 
                    for (int cp = 3; cp < gridCP.Columns.Count; cp++)
                    {
                        gridCP.Columns[cp].Visible = false;
                    }
                  
                }
                else if (EnableTableCP == CP_Table.Large) //mode simulated + exe
                {
                    //searching lastAbsValidIndex-1
                    int index = SearchIndexCPgrid(0);
                    int cp;
                    //Viewing  only  useful columns
                    for (cp = 3; cp < index-1; cp++)
                    {
                        gridCP.Columns[cp].Visible = true;
                    }
                    gridCP.Columns[index-1].Visible = false;
                    int ind = 0;
                    // The step in degrees doubles as the modulus that picks which CP columns stay
                    // visible.
                    int deg = CP_StepDeg.UiVal;

                    // A step of 0 would make ind % deg divide by zero, so it is treated as 360 and
                    // only CP0 remains visible.
                    if (deg == 0)
                    {
                        deg = 360;
                    }
                    //viewing only col step deg #360/deg#idx+1 #
                    for (int cd = index; cd < gridCP.Columns.Count; cd++)
                    {
                        if (ind % deg == 0)
                        {
                            gridCP.Columns[cd].Visible = true;
                    
                        }
                        else
                        {
                            gridCP.Columns[cd].Visible = false;
                       
                        }
                        ind++;
                    }

                }
                else if (EnableTableCP == CP_Table.MaxTab) //mode simulated + exe
                {
                    CalculateMaxTable();
               
                }
                // Runs for every mode, including Disable.
                gridCP.DoubleBuffered(true);
              
            }
            catch (SystemException e)
            {
                string err = e.Message;
            }



        }

        /// <summary>
        /// If called from a thread other than the grid's, it re-invokes itself synchronously on the
        /// UI thread. Exceptions from Invoke, such as when the form is already closed, are
        /// swallowed.
        /// </summary>
        private void SetGridTableCb()
        {
            if (gridCP.InvokeRequired)
            {
                PlotDel d = new PlotDel(SetGridTableCb);

                try
                {
                    Invoke(d, new object[] { });
                }
                catch (Exception)
                {
                }

            }
            else
            {
                SetGridTable();
         


            }
        }
        /// <summary>
        /// Sets the H2 button text from the current degree CP_Deg.UiVal. With step 1 it reads "NEXT
        /// STEP (5)" for CP_Deg 5; with any other step it reads "NEXT DEG (5°)".
        /// </summary>
        private void SetLabelButtonH2Cb()
        {
             if (BtnH2.InvokeRequired)
            {
                PlotDel d = new PlotDel(SetLabelButtonH2Cb);

                try
                {
                    Invoke(d, new object[] { });
                }
                catch (Exception)
                {
                }

            }
            else
            {

                if (CP_StepDeg.UiVal == 1) // 1
                {
                  
                    BtnH2.Text = "NEXT STEP (" + CP_Deg.UiVal.ToString() + ")";
                }
                else
                {
                    
                    BtnH2.Text = "NEXT DEG (" + CP_Deg.UiVal.ToString() + "°)";

                }
            }
        }


        /// <summary>
        /// Shows the current table mode on the H1 button, for example "CP TAB LARGE", using the
        /// same labels as Table_CP_lbl.
        /// </summary>
        private void SetLabelButtonH1Cb()
        {
            if (BtnH1.InvokeRequired)
            {
                PlotDel d = new PlotDel(SetLabelButtonH1Cb);

                try
                {
                    Invoke(d, new object[] { });
                }
                catch (Exception)
                {
                }

            }
            else
            {
                BtnH1.Text = "CP TAB " + Table_CP_lbl();
            }
        }

        /// <summary>
        /// Esegue il calcolo massimi di grid e plot
        /// </summary>
        private void CalculateMaxTable()
        {
            // Rebuilds the Max view. It shows the DEG column, hides every CP column, writes into
            // each row's DEG cell the degree of its red CP cell, and groups the rows' column-0
            // values into polar-plot bins of CP_StepDeg.UiVal degrees.
            int cd;
            int pos = 0;
           
            try
            {

                // The column just before this index is treated as DEG, and the columns from the
                // index onward as CP0..CP359.
                int index = SearchIndexCPgrid(0);
                gridCP.Columns[index - 1].Visible = true;
                // Integer division throughout. Step 10 gives 360/10 = 36, then 18. Step 7 gives
                // 51, then 25. Step 1 gives 180. A step of 0 throws here, and the catch leaves the
                // plot untouched.
                plotDeg.StepGridplot = 360 / CP_StepDeg.UiVal / 2; // 360 deg -step /2 = 180 = campiono radiale
                // The array is replaced on each call, dropping earlier bins. Its length is at
                // least 359/step + 1, so the largest degree 359 still maps to a valid bin. Step 10
                // gives max(36, 36) = 36. Step 7 gives max(50, 52) = 52.
                plotDeg.VectTetra = new EvrivexPolarPlot.TETRADEG[Math.Max(plotDeg.StepGridplot * 2, 359 / CP_StepDeg.UiVal + 1)];
              
                    // Only the DEG column is left showing from the CP side of the grid.
                    for (cd = index; cd < gridCP.Columns.Count; cd++)
                    {
                        gridCP.Columns[cd].Visible = false;
                    }

                    // Stops one short of Rows.Count, so the last row is never read; this is the
                    // slot a DataGridView uses for its new-row placeholder.
                    for (int cr = 0; cr < gridCP.Rows.Count - 1; cr++)
                    {
                    //trova il colore massimo della riga
                        string chi = gridCP.Rows[cr].Cells[2].Value.ToString();
                        // posMax is -1 for "no red cell". When several cells are red, the
                        // rightmost one wins because the loop keeps overwriting it.
                        int posMax = -1;

                        for (int cc = index; cc < gridCP.Columns.Count; cc++)
                        {
                            if (gridCP.Rows[cr].Cells[cc].Style.BackColor == Color.Red)
                            {
                                // The offset from the first CP column is the degree. For example,
                                // a red cell at index+45 gives posMax 45.
                                posMax = cc - index;
                                chi = gridCP.Rows[cr].Cells[cc].Value.ToString();
                            }

                        }
                        //pulisce il colore di sfondo della cella dei gradi e setta il valore 
                        gridCP.Rows[cr].Cells[index - 1].Style.BackColor = Color.White;
                        // The DEG cell gets the degree as text, or "-1" when the row has no red
                        // cell. Its background is reset to white first.
                        gridCP.Rows[cr].Cells[index - 1].Value = posMax.ToString();
                        gridCP.Rows[cr].Cells[2].Value = chi;

                      

                        // Only rows with a red cell and a non-null column 4 that is not the empty
                        // literal are added to the polar plot.
                        if (posMax >= 0 && gridCP.Rows[cr].Cells[4].Value!=null && gridCP.Rows[cr].Cells[4].Value != (object)"")
                        {
                            //SOLO MODO TETRA
                            pos = posMax / CP_StepDeg.UiVal;
                            plotDeg.VectTetra[pos].deg = posMax;
                            // Bins start with no list after the array is reallocated above, so the
                            // list is created when first needed.
                            if (plotDeg.VectTetra[pos].listCH == null)
                            {
                                plotDeg.VectTetra[pos].listCH = new List<string>();
                            }
                            plotDeg.VectTetra[pos].listCH.Add(gridCP.Rows[cr].Cells[0].Value.ToString());
                        }
                    }
                
                // The plot is redrawn once, after all rows have been processed.
                plotDeg.Refresh();
        

            }
            catch (SystemException e)
            {
                string err = e.Message;
            }



        }

        /// <summary>
        /// Unlike the Cb wrappers, this one uses BeginInvoke, so a caller on another thread returns
        /// before the table has been recalculated.
        /// </summary>
        private void CalculateMaxTableDelegate()
        {
          
            if (plotDeg.InvokeRequired)
            {
                plotDeg.BeginInvoke((MethodInvoker)(() =>
                {
                    CalculateMaxTable();
                }));
            }
            else
            {
                CalculateMaxTable();
            }

        }
        /// <summary>
        /// The grid counts as visible for every table mode except Disable.
        /// </summary>
        private bool SetVisibleGrid()
        {
            bool ret = false;

            if (EnableTableCP == CP_Table.Disable)
            {
                ret = false;
            }
            else
            {
                ret = true;
            }
            return ret;
        }
        /// <summary>
        /// Applies the selected CP color to the readout labels and to the marker drawing color of
        /// plotter_scan. CPColor.UiVal must be a valid index into CPcolorList.
        /// </summary>
        private void LoadColorCP()
        {
            lblDiv.ForeColor = CPcolorList[CPColor.UiVal];
            lblFFTres.ForeColor = CPcolorList[CPColor.UiVal];
            lblFreq.ForeColor = CPcolorList[CPColor.UiVal];
            lblAVG.ForeColor = CPcolorList[CPColor.UiVal];
            lblSpan.ForeColor = CPcolorList[CPColor.UiVal];
            plotter_scan.MKDrawColor = CPcolorList[CPColor.UiVal];
            lblCPTime.ForeColor= CPcolorList[CPColor.UiVal];

            lblCHstart.ForeColor = CPcolorList[CPColor.UiVal];
            lblCH.ForeColor = CPcolorList[CPColor.UiVal];
            lblCHstop.ForeColor = CPcolorList[CPColor.UiVal];

        }

        private int CPSetEnter(double coeff)
        {

            // Digits are pulled out of the edit box by ExtractNumFromString. If it finds none,
            // nothing changes, but the H2 label is still refreshed.
            string strnum="";
            int enumval = 0;
          
            if (ExtractNumFromString(txtParamEdit.Text, out strnum) == true)
            {
                try
                {
                    // Convert.ToInt16 throws on text out of the Int16 range or badly formed text.
                    // The catch then leaves the step and degree unchanged.
                    enumval = Convert.ToInt16(strnum); //step in deg 
                    CP_StepDeg.UiVal = enumval;
                    // A new step restarts the degree position at 0, so the H2 label and the
                    // stepping start again from the first column.
                    CP_Deg.UiVal = 0;
                    // Only Large mode depends on the step for column visibility, so only that
                    // mode's grid is rebuilt right away.
                    if (EnableTableCP == CP_Table.Large)
                    {
                        SetGridTable();
                        gridCP.Refresh();
                    }
                    // Rebuilds the CP menu so its "Step CP" label shows the new value; the 1
                    // selects the CP Graphic parameter afterwards.
                    LoadCP_Menu1(1);
                }
                catch (SystemException e)
                {
                    string err = e.Message;
                }
                   
            }
            SetLabelButtonH2Cb();
            this.ActiveControl = txtParamEdit;
            return 0;
        }
        //---------------------------- MENU CP 1/3
        private int MenuMarkerNormal_Button_1(int btn)
        {
            // Buttons 1 to 4 pick markers 1 to 4. SelectedMarker is 1-based while
            // UpdateMarkersState takes the 0-based array index.
            SelectedButton = btn;

            switch (btn)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    // While the trace is OFF, marker buttons are ignored and the selection stays
                    // unchanged.
                    if (TraceStateVector != TraceState.OFF)
                    {
                        SelectedMarker = btn;
                        UpdateMarkersState(SelectedMarker - 1);
                        LoadMenuNormalMarker_1();

                        lblParamName.Text = "";
                        txtParamEdit.Text = "";
                        DisplaySelMarkerFreq();
                        this.ActiveControl = txtParamEdit;
                        // Selecting the whole text only when nothing is selected lets the next
                        // keystrokes replace the shown frequency.
                        if (txtParamEdit.SelectionLength == 0)
                        {
                            txtParamEdit.SelectAll();
                        }
                    }
                    break;
                // Opens the per-marker menu (delta, max/min, track) for whichever marker is
                // currently selected.
                case 5:
                    LoadMenuSingleMarker(SelectedMarker);
                    DisplaySelMarkerFreq();
                    break;
                // Goes to the second marker page, the one with layout and All Off.
                case 6:
                    LoadMenuNormalMarker_3();
                    break;


            }
            return 0;

        }
        //------------------------------------------------------------------------------  
        //------------------------------------------------------------------------------          
        private string GenerateMkStatusString(int MkIdx)
        {
            // Serializes a marker as seven ';'-separated fields:
            // Enabled;Selected;FormatType;scaled abscissa;AbscissaUnit;OrdinateUnit;FreqVectorIdx.
            // LoadMkStatusFromString reads them back in the same order.
            string retVal = "";
            Marker mk = markers[MkIdx];
            // The abscissa is multiplied by RefLevelDbMax and rounded to an integer by
            // Convert.ToInt32, using round-half-to-even. Precision finer than 1/RefLevelDbMax is
            // lost in the round trip.
            int val = Convert.ToInt32(mk.AbscissaValue * RefLevelDbMax);
            // A unit string containing ';' would add fields and shift every field after it when
            // read back.
            retVal = mk.Enabled.ToString() + ";" + mk.Selected.ToString() + ";" + mk.FormatType.ToString() + ";" + val.ToString() + ";" + mk.AbscissaUnit + ";" + mk.OrdinateUnit + ";" + mk.FreqVectorIdx.UiVal;
            return retVal;
        }
        //------------------------------------------------------------------------------
        //------------------------------------------------------------------------------
        private void LoadMkStatusFromString(string MkStatusStr, int MkIdx)
        {
            // Needs at least seven fields. Fewer throw IndexOutOfRangeException, and bad values
            // throw format exceptions; none of these are caught here.
            Marker mk = markers[MkIdx];
            string[] valStr = MkStatusStr.Split(';');
            mk.Enabled = Convert.ToBoolean(valStr[0]);
            mk.Selected = Convert.ToBoolean(valStr[1]);
            // The enum name is matched case-insensitively, so "normal" and "Normal" give the same
            // value.
            mk.FormatType = (Marker.FormatTypeEnum)Enum.Parse(typeof(Marker.FormatTypeEnum), valStr[2], true);
            // Reverses the scaling done in GenerateMkStatusString by dividing by the same
            // RefLevelDbMax.
            mk.AbscissaValue = Convert.ToDouble(valStr[3]) / RefLevelDbMax;
            mk.AbscissaUnit = valStr[4];
            mk.OrdinateUnit = valStr[5];
            mk.FreqVectorIdx.UiVal = Convert.ToInt32(valStr[6]);
        }
       
        private void debugFunction()
        {
            string mkState = "";
            // Assumes markers holds at least eight entries. Each line lists the Enabled and
            // Selected flags of one 0-based marker.
            for (int cont = 0; cont < 8; cont++)
            {
                mkState += cont + ": ";
                mkState += "enabled:" + markers[cont].Enabled.ToString();
                mkState += " selected:" + markers[cont].Selected.ToString();
                mkState += "\n\r";
            }
            MessageBox.Show(mkState);
        }


        //------------------------------------------------------------------------------  
        //-- MENU MK 3/4
        //------------------------------------------------------------------------------  
        private void LoadMenuNormalMarker_3()
        {
            labelMM.Text = "MARKER";
            DimmedButton(0);
            // The menu labels show "All Off" and the page counter "2/2". The first six buttons all
            // go to MenuMarkerMain_Button, which switches on the button number.
            CurrentMenu = new Menu("Marker Layout", "", "All Off", "", "", "", "", "", "", "", "- Marker -", "2/2",
                MenuMarkerMain_Button,
                MenuMarkerMain_Button,
                MenuMarkerMain_Button,
                MenuMarkerMain_Button,
                MenuMarkerMain_Button,
                MenuMarkerMain_Button,
                Fnull,
                ManageAssistant,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull, Fnull, Fnull, Fnull);

            SelectedMenu = MenuList.MARKER_MAIN;
            LoadMenu(CurrentMenu);

            ClearButtonUnderline();
            // With any marker enabled, the selection is synced to GetSelectedMarker plus 1,
            // converting to the 1-based SelectedMarker. Otherwise the edit box is simply cleared.
            if (AtLeastOneMarkerEnabled() == true)
            {
                SelectedMarker = GetSelectedMarker() + 1;
                DisplaySelMarkerFreq();
            }
            else
            {
                txtParamEdit.Text = "";
            }
            lblParamName.Focus();
        }
        //------------------------------------------------------------------------------  
        private int MenuMarkerMain_Button(int btn)
        {
            SelectedButton = btn;

            switch (btn)
            {
                //---------------
                case 1:     // MARKER LAYOUT
                    LoadMenuMkLayout1(0);
                    break;
                // Switches every marker off and blanks the parameter name and value so no stale
                // frequency stays on screen.
                case 2:     // ALL MARKERS OFF
                    AllMkOff();

                    lblParamName.Text= "";
                    txtParamEdit.Text= "";
                    break;

                // Returns to the first marker page. Buttons 3 to 5 do nothing on this page.
                case 6:     // BACK
                    LoadMenuNormalMarker_1();
                    break;


            }
            return 0;

        }

        //------------------------------------------------------------------------------  
        private string GetMKName(int SelectedParameter)
        {
            string retVal = "";
            // For example, 3 gives "Marker3"; there is no space and no range check.
            retVal = "Marker" + SelectedParameter.ToString();
           

            return retVal;
        }
        //------------------------------------------------------------------------------  
        private string GetDeltaEn(int SelectedParameter)
        {
            string retVal = "";
            // Index 0, the first marker, gets an empty label because deltas are measured against
            // it; every other index gets "Delta".
            if (SelectedParameter != 0)
            {
                retVal = "Delta";
            }
    
            return retVal;
        }
        //------------------------------------------------------------------------------  
        //------------------------------------------------------------------------------  
        //-- MENU SINGLE MK 3/4
        //------------------------------------------------------------------------------  
        private void LoadMenuSingleMarker(int SelectedParameter)
        {
            // SelectedParameter is 1-based and must be at least 1, because every state getter
            // below indexes markers[SelectedMarker - 1].
            SelectedMarker = SelectedParameter;
            labelMM.Text = "MARKER" + SelectedMarker;
            DimmedButton(0);
            // Labels come from the current delta, max/min and track state. The knob steps markers
            // through MKnext, and the up/down handlers wrap MKnextUp and MKnextDown.
            CurrentMenu = new Menu(GetDeltaEn(SelectedMarker-1), GetDeltaState(SelectedMarker - 1), "Max/Min", GetMaxMinState(SelectedMarker - 1), "Track", GetTrackState(SelectedMarker - 1), "", "", "", "", "- Back -", "",
                MenuMarkerSingle_Button,
                MenuMarkerSingle_Button,
                MenuMarkerSingle_Button,
                MenuMarkerSingle_Button,
                MenuMarkerSingle_Button,
                MenuMarkerSingle_Button,
              
                MKnext,
                ManageAssistant,
                SetMkFreq,
                Fnull,
                Fnull, 
                MKnextUp, 
                MKnextDown,
                Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MARKER_MAIN;
            LoadMenu(CurrentMenu);
            DisplaySelMarkerFreq();
            ClearButtonUnderline();
            lblParamName.Focus();
            // Focus ends on the edit box so a typed frequency goes to SetMkFreq.
            this.ActiveControl = (txtParamEdit);
        }
     
        //------------------------------------------------------------------------------  
        private int MenuMarkerSingle_Button(int btn)
        {
            SelectedButton = btn;

            switch (btn)
            {
                case 1://Delta
                    // Each case needs SelectedMarker of at least 1, so index 0 in markers is
                    // valid. Each case rebuilds the menu so its On/Off label follows the new
                    // state.
                    if (SelectedMarker > 0)
                    {
                      
                        if (markers[SelectedMarker - 1].DeltaEnable)
                        {
                            markers[SelectedMarker - 1].DeltaEnable = false;
                        }
                        else
                        {
                            markers[SelectedMarker - 1].DeltaEnable = true;
                        }
  
                        LoadMenuSingleMarker(SelectedMarker);
                    }
                    break;
                case 2://Max Min
                    if (SelectedMarker > 0)
                    {
                        // Cycles 0 (Off), 1 (Min), 2 (Max) and back to 0. Entering Min or Max
                        // moves the marker at once to that extreme of the current trace.
                        markers[SelectedMarker - 1].MaxMinEnable++;
                        if (markers[SelectedMarker - 1].MaxMinEnable > 2)
                        {
                            markers[SelectedMarker - 1].MaxMinEnable = 0;
                        }
                        if (markers[SelectedMarker - 1].MaxMinEnable ==1 /*Min*/)
                        {
                            FindMinMK(SelectedMarker - 1);
                        }
                        if (markers[SelectedMarker - 1].MaxMinEnable ==2 /*Max*/)
                        {
                            FindMaxMK(SelectedMarker - 1);
                        }
                        LoadMenuSingleMarker(SelectedMarker);
                    }
                    break;
                case 3://Track
                    // Track makes SetMksInMainLoop search the minimum or maximum again on every
                    // pass, instead of leaving the marker where it was placed.
                    if (SelectedMarker > 0)
                    {
                        if (markers[SelectedMarker - 1].TrackEnable)
                        {
                            markers[SelectedMarker - 1].TrackEnable = false;
                        }
                        else
                        {
                            markers[SelectedMarker - 1].TrackEnable = true;
                        }
                        LoadMenuSingleMarker(SelectedMarker);
                    }
                    break;


                // Returns to the first marker page and clears the underline left by this menu.
                case 6:     // BACK
                    LoadMenuNormalMarker_1();
                    ClearButtonUnderline();
                    break;
            }
            return 0;

        }
        //------------------------------------------------------------------------------  
        private int MKnext(IncrDirection IncrDir, double IncrCount)
        {
            // Steps around markers 1..8, wrapping at both ends and skipping disabled ones, and
            // gives up after 8 steps. Example going up from 7 with markers 8 and 1 disabled and 2
            // enabled: 8, then 1, then stop at 2. If none is enabled it goes all the way round and
            // ends where it started.
            int count = 0;
            do
            {
                if (IncrDir == IncrDirection.Up)
                {
                    SelectedMarker += 1;
                   

                }
                else
                {
                    SelectedMarker -= 1;
                }
                if (SelectedMarker > 8)
                {
                    SelectedMarker = 1;
                 
                }
                if (SelectedMarker < 1)
                {
                    SelectedMarker = 8;

                }
                count++;
            } while ((markers[SelectedMarker - 1].Enabled == false) && (count < 8));

            // Goes through LoadMkMenuCb so the menu rebuild happens on the UI thread even when
            // stepping comes from another thread.
            LoadMkMenuCb(SelectedMarker);
            return 0;
        }
        //------------------------------------------------------------------------------  
        private int MKnextUp(double coeff)
        {
            // Moves a single marker up whatever the knob reports; MKnextDown does the same
            // downward.
            MKnext(IncrDirection.Up, 1);
            return 0;
        }
        //------------------------------------------------------------------------------  
        private int MKnextDown(double coeff)
        {
            MKnext(IncrDirection.Down, 1);
            return 0;
        }
        private void LoadMkMenuCb(int val)
        {
            // Same marshaling as the other Cb wrappers, except that the marker number is passed
            // along to the call on the UI thread.
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel d = new ReloadMenuDel(LoadMkMenuCb);

                try
                {
                    Invoke(d, new object[] { val });
                }
                catch (Exception)
                {
                }

            }
            else
            {
                LoadMenuSingleMarker(val);
            }
        }

        public void FindMinMK(int MKselect)
        {
            // Needs a non-empty Ydata. With the strict '<', the first of several equal minima is
            // kept.
            double MinMK = plotter_scan.Ydata[0];
            int idx = 0;
            for (int cont = 0; cont < plotter_scan.Ydata.Length; cont++)
            {
                if (plotter_scan.Ydata[cont] < MinMK)
                {
                    MinMK = plotter_scan.Ydata[cont];
                    idx = cont;
                }
            }

            markers[MKselect].FreqVectorIdx.UiVal = idx;
            // Turns the sample index into a frequency over the span. When SpectrumPoint.UiVal is
            // below the last PointDiv slot, the zoom range is used; otherwise the full start/stop
            // range. Example: start 100, stop 200, divisor 400, idx 200 gives 100 + 100*200/400 =
            // 150.
            markers[MKselect].AbscissaValue = (SpectrumPoint.UiVal < PointDiv.Length - 1)
                ? StartFreqZoom + (StopFreqZoom - StartFreqZoom) * idx / PointDiv[SpectrumPoint.UiVal]
                : StartFrequency.UiVal + (StopFrequency.UiVal - StartFrequency.UiVal) * idx / PointDiv[SpectrumPoint.UiVal];

        }
        public void FindMaxMK(int MKselect)
        {
            // Mirror of FindMinMK with a strict '>', so the first of several equal maxima is kept.
            // The frequency comes from the same index-to-span mapping.
            double MaxMK = plotter_scan.Ydata[0];
            int idx = 0;
            for (int cont = 0; cont < plotter_scan.Ydata.Length; cont++)
            {
                if (plotter_scan.Ydata[cont] > MaxMK)
                {
                    MaxMK = plotter_scan.Ydata[cont];
                    idx = cont;
                }
            }

            markers[MKselect].FreqVectorIdx.UiVal = idx;
            markers[MKselect].AbscissaValue = (SpectrumPoint.UiVal < PointDiv.Length - 1)
                ? StartFreqZoom + (StopFreqZoom - StartFreqZoom) * idx / PointDiv[SpectrumPoint.UiVal]
                : StartFrequency.UiVal + (StopFrequency.UiVal - StartFrequency.UiVal) * idx / PointDiv[SpectrumPoint.UiVal];

        }
        //------------------------------------------------------------------------------  
        private string GetDeltaState(int mk)
        {
            string str;
       
            // Index 0 is the reference marker, so it gets no delta state text. Other indices
            // report On or Off.
            if (mk == 0)//Main MK is off
            {
                str = "";
            }
            else
            {
                if (markers[mk].DeltaEnable)
                {
                    str = "On";
                }
                else
                {
                    str = "Off";
                }

            }

            return str;
        }
        //------------------------------------------------------------------------------  
        private string GetMaxMinState(int mk)
        {
            string str;
            // 0 means Off and 1 means Min. Any other value, normally 2, reads as Max.
            if (markers[mk].MaxMinEnable == 0) 
            {
                str = "Off";
            }
            //1=Min
            else if (markers[mk].MaxMinEnable == 1)
            {
                str = "Min";
            }
            else
            {
                str = "Max";
            }
            return str;
        }
        //------------------------------------------------------------------------------  
        private string GetTrackState(int mk)
        {
            string str;
            
            if (markers[mk].TrackEnable)
            {
                str = "On";
            }
            else
            {
                str = "Off";
            }
            
            return str;
        }
        //------------------------------------------------------------------------------  
        private void SetMksInMainLoop()
        {
            // Handles each of the eight markers that is either selected or enabled. A marker with
            // Min or Max that is not tracking keeps the position it got when the mode was chosen.
            for (int cont = 0; cont < 8; cont++)
            {
                if ((markers[cont].Selected) || (markers[cont].Enabled))
                {
                    if ((markers[cont].MaxMinEnable == 1) && (markers[cont].TrackEnable))
                    {
                        FindMinMK(cont);

                    }
                    if ((markers[cont].MaxMinEnable == 2) && (markers[cont].TrackEnable))
                    {
                        FindMaxMK(cont);
                    }

                    // A stale or negative index, for example after the trace length has shrunk,
                    // skips the update. The marker then keeps its previous reading and display
                    // text.
                    if (markers[cont].FreqVectorIdx.UiVal >= 0 && markers[cont].FreqVectorIdx.UiVal < plotter_scan.Ydata.Length)
                    {
                        markers[cont].OrdinateValue.Real = plotter_scan.Ydata[markers[cont].FreqVectorIdx.UiVal];
                        markers[cont].DisplayString = GenerateMkString(cont);
                    }
                }
            }

        }
        //------------------------------------------------------------------------------  
        private string GenerateMkString(int MkIdx)
        {
            string retVal = "";
            Marker mk = markers[MkIdx];
            // The {0,3} field right-aligns the prefix, so "Mk" prints as " Mk" and "*Mk" marks the
            // selected marker.
            string selChar = "Mk";
            double deltaVal = 0;

            if (markers[MkIdx].Selected)
            {
                selChar = "*Mk";
            }
            // The delta form shows the absolute difference from marker 1's reading. For example,
            // readings of -20 and -35 show D:+15.00. It applies only to markers other than the
            // first.
            if ((markers[MkIdx].DeltaEnable) && (MkIdx != 0))
            {
                deltaVal = Math.Abs(markers[0].OrdinateValue.Real - mk.OrdinateValue.Real);
                retVal = string.Format("{0,3}{1,1} {2,11} {3,8} D:{4,8}", selChar,(MkIdx+1).ToString(), FormatMkFreqString(mk.AbscissaValue), FormatMkMeasString(mk.OrdinateValue.Real, mk.OrdinateUnit),FormatMkMeasString(deltaVal, mk.OrdinateUnit));

            }
            else if (FilterBwPresetStep[BwFilterIdx.UiVal] == DIST_25KHz)
            {
                retVal = string.Format("{0,3}{1,1} {2,11} (ch:{3,4}) {4,8} ", selChar, (MkIdx + 1).ToString(), FormatMkFreqString(mk.AbscissaValue),CalculateChannel(mk.AbscissaValue), FormatMkMeasString(mk.OrdinateValue.Real, mk.OrdinateUnit));
            }
            else
            {
                retVal = string.Format("{0,3}{1,1} {2,11} {3,8} ", selChar, (MkIdx + 1).ToString(), FormatMkFreqString(mk.AbscissaValue), FormatMkMeasString(mk.OrdinateValue.Real, mk.OrdinateUnit));
            }
            return retVal;
        }
        //------------------------------------------------------------------------------
        private static string FormatMkFreqString(double freq)
        {
            string retVal = "";

            // The value is scaled by freqDivisor, then the unit is picked by fixed thresholds:
            // from 1e9 up GHz, from freqDivisor up MHz (scaled by MinimumSpan), from 1e3 up kHz,
            // otherwise Hz. For example, 25000 after scaling gives 25 with "kHz".
            double freqVal = freq * freqDivisor;
            double valToPrint = freqVal;
            string unitToPrint = "MHz";

            if (freqVal >= 1e9)
            {
                valToPrint = freqVal * 1e-9;
                unitToPrint = "GHz";

            }
            else if (freqVal >= (freqDivisor))
            {
                valToPrint = freqVal * MinimumSpan;
                unitToPrint = "MHz";


            }
            else if (freqVal >= (1e3))
            {
                valToPrint = freqVal * 1e-3;
                unitToPrint = "kHz";
            }
            else
            {
                valToPrint = freqVal * 1e0;
                unitToPrint = "Hz";
            }
            // The number is formatted with FREQ_FORMAT_MARKER and the unit follows with no space.
            retVal = valToPrint.ToString(FREQ_FORMAT_MARKER);
            retVal += unitToPrint;
            return retVal;

        }
        //------------------------------------------------------------------------------
        private static string FormatMkMeasString(double val, string UnitsVal)
        {
            string retVal = "";
            // The sign is always shown and the value is rounded to two decimals: 3.456 gives
            // "+3.46", -0.5 gives "-0.50". A value such as -0.001 that rounds to zero takes the
            // third section and prints "+0.00".
            retVal = val.ToString(("+##0.00;-##0.00;+##0.00"));

            retVal += UnitsVal;

            return retVal;
        }
        //------------------------------------------------------------------------------
        private void LoadMenuMkLayout1(int SelectedParameter)
        {
            labelMM.Text = "MK LAYOUT";

            DimmedButton(0);
            // Layout page 1: the first four buttons carry images for the four single-column corner
            // positions.
            CurrentMenu = new Menu("", "", "", "", "", "", "", "","- Layout -", "1/2", "- Back -", "",
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                Fnull,
                ManageAssistant,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull, Fnull, Fnull, Fnull);

            CurrentMenu.SetButtonImages("Img1UL", "Img1UR", "Img1DL", "Img1DR", "", "");


            SelectedMenu = MenuList.MKLAYOUT1;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();

        }
        //------------------------------------------------------------------------------  
        private int MenuMkLayout1Button(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;

            // Buttons 1 to 4 set the corner where plotter_scan draws the marker list. Button 5
            // goes to layout page 2, and button 6 returns to marker page 2.
            switch (SelectedParameter)
            {
                //---------------
                case 1:
                    plotter_scan.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.OneColumnTopLeft;
                    break;
                case 2:
                    plotter_scan.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.OneColumnTopRight;
                    break;
                case 3:
                    plotter_scan.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.OneColumnBottomLeft;
                    break;
                case 4:
                    plotter_scan.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.OneColumnBottomRight;
                    break;
                case 5:
                    LoadMenuMkLayout2(0);
                    break;
                //---------------
                case 6:     // BACK
                    LoadMenuNormalMarker_3();
                    break;

            }
            return 0;
        }
        //------------------------------------------------------------------------------  
        private void LoadMenuMkLayout2(int SelectedParameter)
        {
            labelMM.Text = "MK LAYOUT";
            DimmedButton(0);
            // Layout page 2 offers the two-column placements, at the top or bottom of the plot.
            CurrentMenu = new Menu("", "", "", "", "", "", "", "", "- Layout -", "2/2", "- Back -", "",
                MenuMkLayout2Button,
                MenuMkLayout2Button,
                MenuMkLayout2Button,
                MenuMkLayout2Button,
                MenuMkLayout2Button,
                MenuMkLayout2Button,
                Fnull,
                ManageAssistant,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull, Fnull, Fnull, Fnull);

            CurrentMenu.SetButtonImages("Img2UP", "Img2DW", "", "", "", "");

            SelectedMenu = MenuList.MKLAYOUT2;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();

        }
        //------------------------------------------------------------------------------  
        private int MenuMkLayout2Button(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;

            // Button 5 goes back to layout page 1, and button 6 returns to marker page 2. Buttons
            // 3 and 4 do nothing.
            switch (SelectedParameter)
            {
                //---------------
                case 1:
                    plotter_scan.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.TwoColumnsTop;
                    break;
                case 2:
                    plotter_scan.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.TwoColumnsBottom;
                    break;
                case 5:
                    LoadMenuMkLayout1(0);
                    break;
                //---------------
                case 6:     // BACK
                    LoadMenuNormalMarker_3();
                    break;

            }
            return 0;
        }

        private string Mode_CP_lbl()
        {
            string mstate = "";
            // Any CP_View value not listed gives an empty label.
            switch (CP_ModeView)
            {
                case CP_View.Disable: //-off view cpgraphic
                    mstate = "OFF";
                    break;

                case CP_View.Single:
                    mstate = "SINGLE";
                    break;

                case CP_View.Multi:
                    mstate = "MULTI";
                    break;
            }
            return mstate;
        }

       

        private string Table_CP_lbl()
        {
            string mstate = "";
            // These labels also feed the H1 button. A value not listed gives an empty string.
            switch (EnableTableCP)
            {
                case CP_Table.Disable:
                    mstate = "OFF";
                    break;

                case CP_Table.Small:
                    mstate = "SMALL";
                    break;

                case CP_Table.Large:
                    mstate = "LARGE";
                    break;

                case CP_Table.MaxTab:
                    mstate = "MAX";
                    break;
            }
            return mstate;
        }

        private string CPmode_lbb()
        {
            string lst = "";
            // Any CP_Mode value not listed gives an empty label.
            switch (CP_ModeType)
            {
                case CP_Mode.MAX://max
                    lst = "MAX";
                    break;

                case CP_Mode.AVG8:
                    lst = "AVG8"; //avg
                    break;

                case CP_Mode.AVG2:
                    lst = "AVG2";
                    break;

                case CP_Mode.AVG16:
                    lst = "AVG16";
                    break;

                    
            }
            return lst;
        }

        
        //------------------------------------------------------------------------------  
        private void LoadCP_Menu1(int SelectedParameter)
        {
            labelMM.Text = "CHANNEL PWR";
            DimmedButton(0);
                    
            // Labels mirror current settings. The step shows a degree sign unless it is 1. The
            // time is looked up in CP_TimeList, and the color shows its name. Only the knob
            // up/down slots get CP-specific handlers.
            CurrentMenu = new Menu("CP Graphic", Mode_CP_lbl(), "Step CP", CP_StepDeg.UiVal == 1 ? CP_StepDeg.UiVal.ToString() : CP_StepDeg.UiVal.ToString() + "°", "CP Mode", CPmode_lbb(), "CP Time", CP_TimeList[CP_Time.UiVal].ToString() + "sec", "CP Color", CPcolorList[CPColor.UiVal].Name, "Import Tetra File", CP_ActivateTetraFile?STR_MARKER_ON:"OFF",
                MenuCP_Button1,
                MenuCP_Button1,
                MenuCP_Button1,
                MenuCP_Button1,
                MenuCP_Button1,
                MenuCP_Button1,
                Fnull,
                ManageAssistant,
                Fnull,
                Fnull,
                Fnull,
                CPParamUp1,
                CPParamDown1,
                Fnull,Fnull, Fnull);

            SelectedMenu = MenuList.CHANNELPOWER;
            LoadMenu(CurrentMenu);

            // Selects the given parameter right after building the menu. 0 matches no case, so no
            // parameter is opened, though the edit box still gets focus.
            MenuCP_Button1(SelectedParameter);

        }
        //------------------------------------------------------------------------------  
        private int MenuCP_Button1(int btn)
        {
            SelectedButton = btn;
            this.ActiveControl = txtParamEdit;

            switch (btn)
            {
                case 1:
                    lblParamName.Text = "CP Graphic";
                    // Each case points the knob at its own increment handler. Only the step case
                    // assigns EnterFunction, so typed entry is handled by CPSetEnter.
                    CurrentMenu.KnobFunction = SetModeViewIncr;
                    txtParamEdit.Text = Mode_CP_lbl();
                    txtParamEdit.SelectAll();
                    SetButtonUnderline(SelectedButton);
                    break;

                case 2:
                    lblParamName.Text = "Step CP";
                    txtParamEdit.Text = CP_StepDeg.UiVal == 1 ? CP_StepDeg.UiVal.ToString() : CP_StepDeg.UiVal.ToString() + "°";
                    CurrentMenu.EnterFunction = CPSetEnter;
                    CurrentMenu.KnobFunction = SetCPStepIncr;
                    txtParamEdit.SelectAll();
                    SetButtonUnderline(SelectedButton);
                    break;

                case 3:
                    lblParamName.Text = "CP Mode";
                    txtParamEdit.Text = CPmode_lbb();
                    txtParamEdit.SelectAll();
                    CurrentMenu.KnobFunction = IncrCPMode;
                    SetButtonUnderline(SelectedButton);
                    break;

                case 4:
                    lblParamName.Text = "CP Time";
                    txtParamEdit.Text = CP_TimeList[CP_Time.UiVal].ToString() + "sec";
                    CurrentMenu.KnobFunction = IncrCPTime;
                    txtParamEdit.SelectAll();
                    SetButtonUnderline(SelectedButton);
                    break;

                case 5:
                    lblParamName.Text = "CP Color";
                    txtParamEdit.Text = CPcolorList[CPColor.UiVal].Name;
                    CurrentMenu.KnobFunction = SetCPcolortIncr;
                    // The color is applied at once, and the text is not selected, unlike the other
                    // cases.
                    LoadColorCP();
                    SetButtonUnderline(SelectedButton);
                    break;

                case 6:
                   // Leaves this menu for the tetra-file menu instead of editing a value.
                   LoadMenuFileTetra(0);
                    break;

            }
            return 0;

        }

        private void IncrCPModeView()
        {
            // Steps to the next view mode and wraps back to Disable once past Multi.
            CP_ModeView += 1;
            if (CP_ModeView > CP_View.Multi)
            {
                CP_ModeView = CP_View.Disable;
            }
        }

        private void IncrCPTableView()
        {
            // Steps to the next table mode and wraps back to Disable once past MaxTab.
            EnableTableCP += 1;
            if (EnableTableCP > CP_Table.MaxTab) //max enum
            {
                EnableTableCP = CP_Table.Disable;
            }

            //READ HW INFO
            if ((DeviceInfoHw.option2 & 0x01) == 0x00)
            {
                if(EnableTableCP==CP_Table.Large || EnableTableCP == CP_Table.MaxTab)
                EnableTableCP = CP_Table.Disable;
            }

            // Column visibility is reapplied at once, so the grid follows the new mode.
            SetGridTable(); //cambio visibilità tabella
        }

    }
}
