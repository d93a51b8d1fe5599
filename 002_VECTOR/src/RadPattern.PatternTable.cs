using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using CustomExtensions;
using System.Numerics;
using System.ComponentModel.Design;

namespace VECTOR
{
    public partial class RadPattern : Form, IRemoteCmd
    {

        #region METHODS

        #region LoadMenu

        private void LoadMenuMkLayout1(int SelectedParameter)
        {
            this.labelMM.Text = "MK LAYOUT";

            DimmedButton(0);

            // Update left menu
            CurrentMenu = new Menu("", "", "", "", "", "", "", "", "- Layout -", "1/2", "- Back -", "",
                MenuMkLayout1Button, MenuMkLayout1Button, MenuMkLayout1Button,
                           MenuMkLayout1Button, MenuMkLayout1Button, MenuMkLayout1Button, Fnull, ManageAssistant,
                           Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            this.CurrentMenu.SetButtonImages("Img1UL", "Img1UR", "Img1DL", "Img1DR", "", "");
            SelectedMenu = MenuList.MKLAYOUT1;
            LoadMenu(CurrentMenu);

            this.ClearButtonUnderline();
            // Update menu with current selected parameter
            this.txtParamEdit.Text = "";
            this.lblParamName.Text = "";
            this.lblParamName.Focus();
        }

        private int MenuMkLayout1Button(int SelectedParameter)
        {
            this.SelectedButton = SelectedParameter;
            switch (SelectedParameter)
            {
                case 1: this.plotterARP.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopLeft;
                    break;
                 case 2: this.plotterARP.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopRight;
                    break;
                case 3: this.plotterARP.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomLeft;
                    break;
                case 4: this.plotterARP.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomRight;
                    break;
                case 5: LoadMenuMkLayout2(0);
                    break;
                case 6: //Back
                    LoadMenuNormalMarker_3();
                    break;            
            }
            return 0;
        }

        private void LoadMenuMkLayout2(int SelectedParameter)
        {
            this.labelMM.Text = "MK LAYOUT";

            DimmedButton(0);

            // Update left menu
            CurrentMenu = new Menu("", "", "", "", "", "", "", "", "- Layout -", "2/2", "- Back -", "",
                MenuMkLayout2Button, MenuMkLayout2Button, MenuMkLayout2Button,
                           MenuMkLayout2Button, MenuMkLayout2Button, MenuMkLayout2Button, Fnull, ManageAssistant,
                           Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            this.CurrentMenu.SetButtonImages("Img2UP", "Img2DW","", "", "" , "");
            SelectedMenu = MenuList.MKLAYOUT2;
            LoadMenu(CurrentMenu);

            this.ClearButtonUnderline();
            // Update menu with current selected parameter
            this.txtParamEdit.Text = "";
            this.lblParamName.Text = "";
            this.lblParamName.Focus();
        }

        private int MenuMkLayout2Button(int SelectedParameter)
        {
            this.SelectedButton = SelectedParameter;
            switch (SelectedParameter)
            {
                case 1: this.plotterARP.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsTop;
                    break;
                case 2: this.plotterARP.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsBottom;
                    break;
                case 5: LoadMenuMkLayout1(0);
                    break;
                case 6: //Back
                    LoadMenuNormalMarker_3();
                    break;
            }
            return 0;
        }

        private string Table_CP_lbl()
        {
            string lblTable="";
            switch (EnableTableCP)
            {
                case CP_Table.Disable: lblTable = "OFF";
                    break;
                case CP_Table.Small: lblTable = "SMALL";
                    break;
                case CP_Table.Large: lblTable = "LARGE";
                    break;
                case CP_Table.MaxTab: lblTable = "PLOT";
                    break;
            }
            return lblTable;
        }

        private string CPmode_lbb()
        {
            string lbl = "";
            switch (Lev_ModeType)
            {
                case Lev_Mode.MAX: lbl = "MAX";
                    break;
                case Lev_Mode.AVG8: lbl = "AVG8";
                    break;
                case Lev_Mode.AVG2: lbl = "AVG2";
                    break;
                case Lev_Mode.AVG16: lbl = "AVG16";
                    break;
            }
            return lbl;
        }

        private void LoadCP_Menu1(int SelectedParameter)
        {
            this.labelMM.Text = "OPTION";

            DimmedButton(0);

            // Update left menu
            CurrentMenu = new Menu("Step DEG", (this.CP_StepDeg.UiVal).ToString() + "°", 
                                   "Save Mode", CPmode_lbb(),
                                   "Save Time", (this.CP_TimeList[this.CP_Time.UiVal]).ToString()+"sec", "", "", "", "", "Clear Table", "",
                                   MenuCP_Button1, MenuCP_Button1, MenuCP_Button1,
                                   MenuCP_Button1, MenuCP_Button1, MenuCP_Button1, Fnull, ManageAssistant,
                                   Fnull, Fnull, Fnull,
                                   CPParamUp1, CPParamDown1, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.CHANNELPOWER;

            LoadMenu(CurrentMenu);

            // Re-selects the button the caller passed in, so the edit field and knob binding match
            // the reloaded menu. Passing 0 selects nothing.
            MenuCP_Button1(SelectedParameter);
        }

        private int MenuCP_Button1(int btn)
        {
            this.SelectedButton = btn;

            this.ActiveControl = this.txtParamEdit;

            switch (SelectedButton)
            {
                // Step Dg
                case 1:
                    this.lblParamName.Text = "Step DEG";
                    this.txtParamEdit.Text = (this.CP_StepDeg.UiVal).ToString() + "°";
                    this.CurrentMenu.EnterFunction = CPSetEnter;
                    this.CurrentMenu.KnobFunction = SetCPStepIncr;
                    this.txtParamEdit.SelectAll();
                    SetButtonUnderline(this.SelectedButton);
                    break;
                // Save Mode
                case 2:
                    this.lblParamName.Text = "Save Mode";
                    this.txtParamEdit.Text = CPmode_lbb();
                    this.CurrentMenu.KnobFunction = IncrCPMode;
                    this.txtParamEdit.SelectAll();
                    SetButtonUnderline(this.SelectedButton);
                    break;
                // Save Time
                case 3:
                    this.lblParamName.Text = "Save Time";
                    this.txtParamEdit.Text = (this.CP_TimeList[this.CP_Time.UiVal]).ToString()+"sec";
                    this.CurrentMenu.KnobFunction = IncrCPTime;
                    this.txtParamEdit.SelectAll();
                    SetButtonUnderline(this.SelectedButton);
                    break;
                // Asks for confirmation before the table and the per-degree plot data are reset.
                case 6: //Clear Table
                    if (MessageBox.Show("Clear Table?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        // Resets the grid, the polar plot data and the small table, in that order.
                        this.AddGridMK();
                        ReInitPlotDegree();
                        this.AddGridSmall();
                     }
                    break;
            }
            return 0;
        }

        private void LoadCP_Menu2(int SelectedParameter)
        {
            this.labelMM.Text = "OPTION";

            DimmedButton(0);

            // Update left menu
            CurrentMenu = new Menu("", "", "", "", "", "", "", "", "", "", "- OPT -", "2/2",
                                   MenuCP_Button2, MenuCP_Button2, MenuCP_Button2,
                                   MenuCP_Button2, MenuCP_Button2, MenuCP_Button2, Fnull, Fnull,
                                   Fnull, Fnull, Fnull,
                                   CPParamUp2, CPParamDown2, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.CHANNELPOWER;

            LoadMenu(CurrentMenu);

            MenuCP_Button2(SelectedParameter);
        }

        private int MenuCP_Button2(int btn)
        {
            this.SelectedButton = btn;

            this.ActiveControl = this.txtParamEdit;
       


            switch (SelectedButton)
            {
                // Back
                case 6:
                    LoadCP_Menu1(0);
                    break;
            }
            return 0;
        }

        #endregion

        #region TABLE Radiation pattern

        private void IncrCPTableView()
        {
            // Cycles Disable → Small → Large → MaxTab and wraps back to Disable. This relies on
            // the enum values being consecutive, with MaxTab as the last one.
            EnableTableCP = EnableTableCP + 1;
            if (EnableTableCP > CP_Table.MaxTab)
            {
                EnableTableCP = CP_Table.Disable;
            }

            SetGridTable();
        }
     

        /// <summary>
        /// Builds one "MAX" column followed by 360 columns named "DG0" … "DG359". SearchIndexCPgrid
        /// finds the degree columns by these names, so the naming scheme must stay in step with it.
        /// </summary>
        private void CreateGrid()
        {
            try
            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                column.Width = 38;
                column.Name = "MAX";
                column.HeaderText = "MAX";
                column.ReadOnly = false;
                gridCP.Columns.Add(column);

                // There is one column per whole degree, 0° to 359°.
                for (int i = 0; i < 360; i++)
                {
                    column = new DataGridViewTextBoxColumn();
                    column.Width = 38;
                    column.Name = "DG" + i.ToString();
                    column.HeaderText = i.ToString() + "°";
                    column.ReadOnly = false;
                    gridCP.Columns.Add(column);
                }
                
                // Applies the current table mode to the newly created columns right away.
                SetGridTable();
            }
            catch (SystemException e1)
            {
                string AppError = e1.Message;
            }

        }

        private void SetGridTable()
        {
            try
            {  
                //Small
                if (EnableTableCP == CP_Table.Small)
                {
                    // Small mode hides every column from index 3 onward, so only the first three
                    // columns (the MAX column among them) stay visible.
                    for (int i = 3; i < gridCP.Columns.Count; i++)
                    {
                        gridCP.Columns[i].Visible = false;
                    }
                }
              
                //Large 
                else if (EnableTableCP == CP_Table.Large)
                {
                    // indexStart is the column named "DG0". The column just before it is the MAX
                    // column, so indexStart - 1 assumes the MAX column sits directly ahead of the
                    // degree columns. If "DG0" is missing, SearchIndexCPgrid returns -1 and the
                    // indexing below throws into the catch.
                    int indexStart = SearchIndexCPgrid(0);

                    // Columns from index 3 up to the one before MAX are made visible again,
                    // undoing what Small mode hid ahead of the degree block.
                    for (int i = 3; i < indexStart - 1; i++)
                    {
                        gridCP.Columns[i].Visible = true;
                    }
                    gridCP.Columns[indexStart - 1].Visible = false;

                    int step = 0;
                    int StepGrid = this.CP_StepDeg.UiVal;
                    // A step of 0 would make the modulo below divide by zero. With 360 used
                    // instead, only the 0° column stays visible.
                    if (StepGrid == 0)
                    {
                        StepGrid = 360;
                    }

                    for (int i = indexStart; i < gridCP.Columns.Count; i++)
                    {
                        // Only every StepGrid-th degree column is shown. For example, a step of 15
                        // leaves 0°, 15°, 30° … 345° visible, which is 24 of the 360 columns.
                        if ((step % StepGrid) == 0)
                        {
                            gridCP.Columns[i].Visible = true;
                        }
                        else
                        {
                            gridCP.Columns[i].Visible = false;
                        }
                        step = step + 1;
                    }
                    RicercaMaxDeg();
                }

                else if (EnableTableCP == CP_Table.MaxTab)
                {
                    CalculateMaxTable();
                }

                // Double buffering reduces flicker while hundreds of columns are toggled and
                // redrawn.
                CustomExtensions.DataGridWiewExtension.DoubleBuffered(gridCP, true);
            }
            catch (SystemException e1)
            {
                string AppError = e1.Message;
            }
        }

        private void CalculateMaxTable()
        {
            try
            {
                int indexStart = SearchIndexCPgrid(0);
                // In PLOT mode only the MAX column is shown, and every per-degree column after it
                // is hidden below.
                gridCP.Columns[indexStart - 1].Visible = true;

                // The polar plot gets half the number of step points, and VectTetra is sized back
                // to the full count. For example, a 15° step gives 360/15 = 24, so StepGridplot is
                // 12 and VectTetra has 24 entries. A step of 0 throws DivideByZeroException here,
                // which ends up in the catch. A step that does not divide 360 loses the remainder
                // through integer division.
                plotRad.StepGridplot = (360 / CP_StepDeg.UiVal)/2;
                plotRad.VectTetra = new EvrivexPolarPlot.TETRADEG[plotRad.StepGridplot*2];

                for (int i = indexStart; i < gridCP.Columns.Count; i++)
                {
                    gridCP.Columns[i].Visible = false;
                }
                RicercaMaxDeg();
                plotRad.Refresh();
            }
            catch(SystemException e1)
            {
                string AppError = e1.Message;
            }
        }

        private void CalculateMaxTableDelegate()
        {
            if (this.plotRad.InvokeRequired)
            {
                // The grid and the plot can only be touched on the UI thread, so a call from
                // another thread is queued with BeginInvoke and returns at once, without waiting
                // for the table to be recalculated.
                this.plotRad.BeginInvoke(new MethodInvoker(delegate() { CalculateMaxTable(); }));
                return;
            }
            CalculateMaxTable();
        }


        private bool SetVisibleGrid()
        {
            bool flag = false;

            if (EnableTableCP == CP_Table.Disable)
            {
                flag = false;
            }
            else
            {
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// Accepts a typed step value. Convert.ToInt16 throws on text that is not numeric or is out
        /// of range, and the catch then leaves the step unchanged. Unlike the knob, this path does
        /// not round to a multiple of 15.
        /// </summary>
        private int CPSetEnter(double coeff)
        {
            string SPEED;
            int ParamSPEED;
            if (ExtractNumFromString(this.txtParamEdit.Text, out SPEED))
            {
                try
                {
                    ParamSPEED = Convert.ToInt16(SPEED);
                    this.CP_StepDeg.UiVal = ParamSPEED;
                    // A new step resets CP_Deg to 0.
                    this.CP_Deg.UiVal = 0;

                    if (this.EnableTableCP == CP_Table.Large) //large
                    {
                        SetGridTable();
                        gridCP.Refresh();
                    }
                    this.LoadCP_Menu1(1);
                }
                catch (SystemException e1)
                {
                    string AppError = e1.Message;
                }
            }
            this.ActiveControl = this.txtParamEdit;
            return 0;
        }

        private int CPParamUp1(double coeff)
        {
            switch (this.SelectedButton)
            {
                // Step DEG
                case 1:
                    this.SetCPStepIncr(IncrDirection.Up, 1);
                    if (this.txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;

                case 2:
                     IncrCPMode(IncrDirection.Up, 1);
                     if (this.txtParamEdit.SelectionLength == 0)
                     {
                         this.txtParamEdit.SelectAll();
                     }
                     break;

                case 3:
                    IncrCPTime(IncrDirection.Up, 1);
                    if (this.txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;
            }
            return 0;
        }

        private int CPParamDown1(double coeff)
        {
            switch (this.SelectedButton)
            {
                // Step DEG
                case 1:
                    this.SetCPStepIncr(IncrDirection.Down, 1);
                    if (this.txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;

                case 2:
                     IncrCPMode(IncrDirection.Down, 1);
                     if (this.txtParamEdit.SelectionLength == 0)
                     {
                         this.txtParamEdit.SelectAll();
                     }
                     break;

                case 3:
                    IncrCPTime(IncrDirection.Down, 1);
                    if (this.txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;
                }
            return 0;
        }

        private int CPParamUp2(double coeff)
        {
            switch (this.SelectedButton)
            {
                // Show Table CP
                case 2:
                    this.IncGridTable();
                    this.txtParamEdit.Text = Table_CP_lbl();
                    break;

                case 4:
                    this.SetCPcolortIncr(IncrDirection.Up, 1);
                    if (this.txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;
            }
            return 0;
        }

        private int CPParamDown2(double coeff)
        {
            switch (this.SelectedButton)
            {
                // Show Table CP
                case 2:
                    // Both knob directions call IncGridTable, so turning either way moves forward
                    // through the table modes.
                    this.IncGridTable();
                    this.txtParamEdit.Text = Table_CP_lbl();
                    break;

                case 4:
                    this.SetCPcolortIncr(IncrDirection.Down, 1);
                    if (this.txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Switching the table view turns off the power-management display and resizes the panorama
        /// plotter to fit the grid shown or hidden. It also forces the plot to be re-initialised
        /// and the points to be recalculated.
        /// </summary>
        private void IncGridTable()
        {
            this.ManagementPowerActive = false;

            this.plotterARP.RedrawGrid();
            this.plotterARP.NoGraph = false;
            this.IncrCPTableView();

            // The grid and the time label are visible in every mode except Disable.
            this.gridCP.Visible = this.SetVisibleGrid();
            this.lblCPTime.Visible = this.SetVisibleGrid();

            this.ResizePlotterPanorama();

            this.InitPlot(true);
            this.RecalculatePointCP = true;
            this.BtnH1.Text = "LEV TAB "+ Table_CP_lbl();
        }

        #endregion

        #region fnCP

        /// <summary>
        /// Cycles MAX → AVG8 → AVG2 → AVG16 and wraps to MAX. The cycle follows the declared enum
        /// order, not the averaging depth. Direction is ignored, so both knob directions advance
        /// the same way.
        /// </summary>
        private int IncrCPMode(IncrDirection IncrDir, double IncrCount)
        {
            Lev_ModeType = Lev_ModeType + 1;
            if ((int)Lev_ModeType > (int)Lev_Mode.AVG16)
            {
                Lev_ModeType = Lev_Mode.MAX;
            }

            // Raises StartSaveTab after the save mode changes.
            this.StartSaveTab = true;
            // Reloads page 1 with button 2 selected, so the edit box shows the new mode.
            LoadCP_Menu1Cb(2);
            return 0;
        }

        /// <summary>
        /// CP_Time is an index into CP_TimeList and is used directly as an array subscript. It must
        /// stay within 0..5, or building the menu throws IndexOutOfRangeException.
        /// </summary>
        private int IncrCPTime(IncrDirection IncrDir, double IncrCount)
        {
            this.CP_Time.Incr(IncrDir, IncrCount);
            this.LoadCP_Menu1Cb(3);
            return 0;
        }

        private int SetCPcolortIncr(IncrDirection IncrDir, double IncrCount)
        {
            this.CPColor.Incr(IncrDir, IncrCount);
            this.LoadCP_Menu2(4);
            this.InitPlotCb(false);
            return 0;
        }

        /// <summary>
        /// The knob always moves the step by 15° no matter what IncrCount is. The result is then
        /// truncated down to a multiple of 15 (for example, 37 becomes 30), and this rounding also
        /// applies to any value set some other way.
        /// </summary>
        private int SetCPStepIncr(IncrDirection IncrDir, double IncrCount)
        {
            double step = 15;
            this.CP_StepDeg.Incr(IncrDir, step);
            int mul = this.CP_StepDeg.UiVal / 15;
            this.CP_StepDeg.UiVal = mul * 15;
            // Only Large mode shows columns based on the step, so it is the only mode that needs a
            // redraw here.
            if (this.EnableTableCP == CP_Table.Large) //large
            {
                SetGridTable();
                gridCP.Refresh();
            }
            this.LoadCP_Menu1Cb(1);
            return 0;
        }

        /// <summary>
        /// Returns the index of the column named "DG" + degtofound, or -1 if there is no such
        /// column. Callers subtract 1 from the result without checking it.
        /// </summary>
        private int SearchIndexCPgrid(int degtofound)
        {
            int col = -1;
            try
            {
                for (int i = 0; i < gridCP.Columns.Count; i++)
                {
                    string SearchStr = "DG" + degtofound;
                    if (gridCP.Columns[i].Name == SearchStr)
                    {
                        col = i;
                        break;
                    }
                }
            }
            catch (SystemException e1)
            {
                string AppError = e1.Message;
            }
            return col;
        }

        #endregion

        private void LoadMenuInfoAntenna(int SelectedParameter)
        {
            this.labelMM.Text = "INFO TEST";

            DimmedButton(0);

            // Update left menu
            CurrentMenu = new Menu("Antenna Name", AntennaName, "Operator", Operator, "", "", "", "", "", "", "- Back -", "",
                                   MenuLogSettingGPSButton, MenuLogSettingGPSButton, MenuLogSettingGPSButton,
                                   MenuLogSettingGPSButton, MenuLogSettingGPSButton, MenuLogSettingGPSButton, Fnull, ManageAssistant,
                                   Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.SCALE;

            LoadMenu(CurrentMenu);

            MenuLogSettingGPSButton(SelectedParameter);
        }

        private int MenuLogSettingGPSButton(int SelectedParameter)
        {
            this.SelectedButton = SelectedParameter;
            this.ActiveControl = this.txtParamEdit;

            switch (SelectedParameter)
            {
                // Antenna Name
                case 1:
                    // The stored name is loaded only when the edit box does not hold "---".
                    // Otherwise the "---" text is kept.
                    if (this.txtParamEdit.Text != "---")
                    {
                        this.txtParamEdit.Text = this.AntennaName;
                    }
                    this.ActiveControl = this.txtParamEdit;
                    this.lblParamName.Text = "Antenna NAme";
                    this.CurrentMenu.EnterFunction = InfoAntennaName;
                    if (this.txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    SetButtonUnderline(1);

                    this.StartOSK1(true);
                    break;

                // Operator
                case 2:
                    if (this.txtParamEdit.Text != "---")
                    {
                        this.txtParamEdit.Text = this.Operator;
                    }
                    this.ActiveControl = this.txtParamEdit;
                    this.lblParamName.Text = "Operator";
                    this.CurrentMenu.EnterFunction = InfoOperator;
                    if (this.txtParamEdit.SelectionLength == 0)
                    {
                        this.txtParamEdit.SelectAll();
                    }
                    SetButtonUnderline(2);
                    this.StartOSK1(true);
                    break;

                // Back
                case 6:
                    LoadMenuTrace(0);
                    break;
            }
            // Selects all text for every button except 4, so typing replaces the value.
            if (this.txtParamEdit.SelectionLength == 0 && SelectedParameter != 4)
            {
                this.txtParamEdit.SelectAll();
            }
            return 0;
        }

        /// <summary>
        /// Stores the edit box text exactly as typed, including empty text.
        /// </summary>
        private int InfoOperator(double coeff)
        {
                this.Operator = this.txtParamEdit.Text;
                this.ActiveControl = this.txtParamEdit;
            return 0;
        }

        private int InfoAntennaName(double coeff)
        {
                this.AntennaName = this.txtParamEdit.Text;
                this.ActiveControl = this.txtParamEdit;
            return 0;
        }

        #region CALIBRATION

        private void LoadMenuCalibration(int SelectedParameter)
        {
            this.labelMM.Text = "CAL";

            DimmedButton(0);

            CurrentMenu = new Menu("", "","S21", "Calibration", "", "", "", "", "", "", "- Back -", "",
                                   MenuCalibrationButton, MenuCalibrationButton, MenuCalibrationButton,
                                   MenuCalibrationButton, MenuCalibrationButton, MenuCalibrationButton, Fnull, ManageAssistant,
                                   Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            // Opening the calibration menu clears every calibration-done flag.
            CalPerformedStatus = 0;
            SelectedMenu = MenuList.CAL;

            LoadMenu(CurrentMenu);

            MenuCalibrationButton(SelectedParameter);
        }

        private int MenuCalibrationButton(int btn)
        {
            this.SelectedButton = btn;

            switch (SelectedButton)
            {
                // S21 Calibration
                case 2:
                    InitPlot(true);
                    LoadMenuCalibrationS21(0);
                    CalPerformedStatus = 0;
                    break;

                // Back
                case 6:
                    LoadMenuSetup(0);
                    break;

            }

            // Rebuilds the fonts of all six buttons from btn1's font. Only the pressed button is
            // underlined, and all of them are bold.
            this.btn1.Font1 = btn == 1 ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
            this.btn2.Font1 = btn == 2 ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
            this.btn3.Font1 = btn == 3 ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
            this.btn4.Font1 = btn == 4 ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);

            this.btn5.Font1 = btn == 5 ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
            this.btn6.Font1 = btn == 6 ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);

            this.ActiveControl = this.txtParamEdit;

            if (this.txtParamEdit.SelectionLength == 0)
            {
                this.txtParamEdit.SelectAll();
            }
            return 0;
        }


        private void LoadMenuCalibrationS21(int SelectedParameter)
        {
            this.labelMM.Text = "CALIBRATION";

            // Bit 0x08 of CalPerformedStatus marks the through (S21) calibration as done, and only
            // that bit decides whether "Done" is shown.
            bool IsS21Done = (CalPerformedStatus & 0x08) == 0x08;

            DimmedButton(0);
            CurrentMenu = new Menu("Through", "", "", "", "","", "Reset", "", IsS21Done ? "Done" : "", "", "- Back -", "",
                                   MenuCalibrationS21Button, MenuCalibrationS21Button, MenuCalibrationS21Button,
                                   MenuCalibrationS21Button, MenuCalibrationS21Button, MenuCalibrationS21Button, Fnull, ManageAssistant,
                                   Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);


            SelectedMenu = MenuList.CAL3T;
            LoadMenu(CurrentMenu);

            // The fonts are underlined through MenuCalibrationButton rather than the S21 handler.
            // With 0 this matches no case and only refreshes the fonts and focus.
            MenuCalibrationButton(SelectedParameter);
        }

        private int MenuCalibrationS21Button(int btn)
        {
            this.SelectedButton = btn;
            switch (SelectedButton)
            {

                case 1:
                    StartThroughCalS21();
                    // Reloads the menu after the through calibration so the "Done" label reflects
                    // the new status.
                    LoadMenuCalibrationS21(0);
                    break;

                case 4:
                    InvalidateCalS21();
                    LoadMenuCalibrationS21(0);
                    break;

                case 5:
                    DoneCalS21();
                    break;

                case 6: //Back
                    LoadMenuCalibration(0);
                    break;
           }

            this.btn1.Font1 = btn == 1 ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
            this.btn2.Font1 = btn == 2 ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
            this.btn3.Font1 = btn == 3 ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
            this.btn4.Font1 = btn == 4 ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);

            this.btn5.Font1 = btn == 5 ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
            this.btn6.Font1 = btn == 6 ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);

            this.ActiveControl = this.txtParamEdit;

            if (this.txtParamEdit.SelectionLength == 0)
            {
                this.txtParamEdit.SelectAll();
            }
            return 0;
        }


        #endregion

        #region ABOUT
        private void OpenAbout()
        {
            AboutForm frmA = new AboutForm("2.0.50", DeviceInfoHw.Company, DeviceInfoHw.NameProduct,
                DeviceInfoHw.SerialNumber, DeviceInfoHw.option1, DeviceInfoHw.option2, DeviceInfoHw.pan500, _SwOptionsUpdate);
            frmA.ShowDialog();
        }

        private int _SwOptionsUpdate()
        {
            // Runs as the About box callback to check the option codes against the serial number.
            DeviceOption.StartWriteOption = DeviceOption.VerifyOption(DeviceInfoHw.SerialNumber, DeviceInfoHw.option1, DeviceInfoHw.option2);
           
            return 0;
        }
        #endregion

        
        // Register performance counters for application: get name
        private string GetProcInstName()
        {
            // Searches the "Process" category for the instance whose "ID Process" matches this
            // process. It returns an empty string if none is found.
            int MyPid = System.Diagnostics.Process.GetCurrentProcess().Id;
            string instance = "";
            PerformanceCounterCategory cat = new PerformanceCounterCategory("Process");
            foreach (string s in cat.GetInstanceNames())
            {
                using (PerformanceCounter cnt = new PerformanceCounter("Process", "ID Process", s, true))
                {
                    if ((int)cnt.RawValue == MyPid)
                    {
                        instance = s; break;
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// Works out this process's counter instance name. It tries the plain name first, then
        /// "name_pid", then "name#1" … "name#3", keeping the first one whose ID Process equals this
        /// PID. After five tries it returns the last name it tried, even if none matched.
        /// </summary>
        private string ObtainProcessName()
        {
            string processName;
            string instanceName = null;
            int pid;
            bool notFound = true;
            int count = 0;
            int countMax = 4;

            try
            {
                processName = Process.GetCurrentProcess().ProcessName;
            }
            catch (Exception)
            {
                return null;
            }

            try
            {
                pid = Process.GetCurrentProcess().Id;
            }
            catch (Exception)
            {
                return null;
            }

            while (notFound)
            {
                // try name first
                instanceName = processName;
                if (count > countMax)
                {
                    break;
                }

                if (1 == count)
                {
                    instanceName = String.Format("{0}_{1}", processName, pid);
                }
                else
                    if (count > 1)
                    {
                        instanceName = String.Format("{0}#{1}", processName, count - 1);
                    }
                try
                {
                    PerformanceCounter testCounter = new PerformanceCounter("Process", "ID Process", instanceName);
                    if (pid == (int)testCounter.NextValue())
                    {
                        notFound = false;
                    }
                }
                catch (Exception)
                {
                    //Do not throw new exception, as it will break next item.
                }
                count = count + 1;
            }
            return (instanceName);
        }

        /// <summary>
        /// Sets up the counters for this process and for total CPU. If anything fails, it leaves
        /// PerfCounterOk false so that GetCpuLoad shows nothing.
        /// </summary>
        private void InitProcessCounter()
        {
            try
            {
                if (!PerformanceCounterCategory.Exists("Processor"))
                    return;
                if (!PerformanceCounterCategory.CounterExists("% Processor Time", "Processor"))
                    return;

                // The process counter reports time summed over all cores and can go above 100%, so
                // GetCpuLoad divides it by the core count.
                CoreCount = Environment.ProcessorCount;
                VNACpuCounter = new PerformanceCounter("Process", "% Processor Time", ObtainProcessName());
                TotalCpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                PerfCounterOk = true;
            }
            catch (Exception e1)
            {
                string message = string.Format("Init perfomance counter error:\n{0}\n\nCPU usage not available.", e1.Message);
                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PerfCounterOk = false;
            }
        }

        private void GetCpuLoad()
        {
            try
            {
                if (PerfCounterOk)
                {
                    string TotalCpuPercent, VnaCpuSharePercent;
                    float tot = TotalCpuCounter.NextValue();
                    TotalCpuPercent = tot.ToString("##0.0") + "%";
                    // Scales this process's load to the share of the whole machine. For example,
                    // 150% on 4 cores is shown as 37.5%.
                    VnaCpuSharePercent = (VNACpuCounter.NextValue() / CoreCount).ToString("##0.0") + "%";
                    lblCpu.Text = string.Format("CPU: {0}/{1}", VnaCpuSharePercent, TotalCpuPercent);
                }
                else
                { 
                    lblCpu.Text = "";
                }
            }
            catch
            {
            }
        }
       
        #endregion

#if false // repeats fields and enums of RadPattern.cs, .7 and .10: left out of the build
        #region OBJECT VAR

        enum MenuList
        {
            NONE,
            SCALE,
            TRACE1,
            TRACE2,
            TRACE3,
            TRACE4,
            BAND,
            MK1,
            MK2,
            MK3,
            MK4,
            MKLAYOUT1,
            MKLAYOUT2,
            CHANNELPOWER,
            NOISEFLOOR,
            NOISEMK1,
            NOISEMK2,
            NOISEMK3,
            NOISEMK4,
            CAL,
            CAL3T,
            RETURNPATH,
            Assistant,
            Assistant1,
            Assistant2,
            Assistant3,
            UPLINK,
            DOWNLINK,
            CALIBRATION,
            ADMIN,
            PROFILE_DB,
            CalS21,
            CalS11,
            GPS,
            GPSSATELLITE,
            FLATNESS,
            LOGGING_SETUP,
            TRANSDUCER
        }

        private const int VNA_CMD_GET_SPECTRUM = 15;
        private const int VNA_CMD_GET_SPECTRUM_PARAMS = 38;

        private int CalPerformedStatus = 0;

        private bool ManagementPowerActive = false;

        private Menu CurrentMenu;

        private int SelectedButton;

        private MenuList SelectedMenu;

        enum CP_Table
        {
            Disable = 0,
            Small,
            Large,
            MaxTab,
        }

       
        private CP_Table EnableTableCP = CP_Table.Disable;

        private bool RecalculatePointCP;

        private Label lblParamName;

        private Button BtnH1;

        private DualFontButton btn1;

        private DualFontButton btn2;

        private DualFontButton btn3;

        private DualFontButton btn4;

        private DualFontButton btn5;

        private DualFontButton btn6;

        private Label labelMM;




        private TextBox txtParamEdit;

        private Label lblCpu;
       
        private DataGridView gridCP;

        private EvrivexPolarPlot plotRad;

        private Label lblCPTime;

        private EVRIVEX_FastPlotterControl plotterARP;

      
        private string Operator = "";

        private string AntennaName = "";

        private Option DeviceOption = null;

        public DeviceInfoHwClass DeviceInfoHw = null;

        private bool StartSaveTab;

        private IntParameter CPColor = null;

        // Step (deg)
        private IntParameter CP_StepDeg = null;
        private IntParameter CP_Deg = null;

        enum Lev_Mode
        {
            MAX = 0,
            AVG8,
            AVG2,
            AVG16
        }

        private Lev_Mode Lev_ModeType = Lev_Mode.MAX;

        private IntParameter CP_Time = null;
        /// <summary>
        /// Save times in seconds, chosen through the CP_Time index.
        /// </summary>
        private int[] CP_TimeList = { 1, 2, 3, 5, 10, 20 };

        #region CPU Usage

        private PerformanceCounter TotalCpuCounter;

        private PerformanceCounter VNACpuCounter;

        private int CoreCount;

        private bool PerfCounterOk;

        #endregion

        #endregion
#endif
    }
}
