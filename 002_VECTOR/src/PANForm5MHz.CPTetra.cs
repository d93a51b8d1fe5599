/*
 * Drives the CP parameter menus, imports TETRA scan records from .pan files into the gridCP table,
 * runs a rotor menu, shows CPU load, and builds and exchanges sweep frequency tables with the
 * PNA4500 DLL. Up and down keys reach the CP incrementers through SelectedButton, which the menu
 * button handlers set. A .pan import moves data in one direction: the path is stored in
 * CP_TetraFile, LoadFilePan parses it into BufferTetraScan, and SetTableCP_TetraInfo copies
 * matching records into gridCP rows by channel number. InitProcessCounter must succeed and set
 * PerfCounterOk before GetCpuLoad shows any figures. GenerateFreqTable and
 * GenerateFreqTableTaratura build the uint tables that CmdSendSweepTable serialises for the DLL.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using PNA4500DllInterface;
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.IO;
using System.Drawing.Imaging;

namespace VECTOR
{
    public partial class PANForm5MHz : Form ,IRemoteCmd
    {
        #region CP

        /// <summary>
        /// Routes an up step to the CP parameter that SelectedButton points at: 1 view, 2 step, 3
        /// mode, 4 time, 5 colour. Each branch steps by 1.0. If nothing in txtParamEdit is
        /// selected, the whole text is selected, so a typed value replaces the shown one. A button
        /// value outside 1 to 5 changes nothing, and the result is always 0.
        /// </summary>
        int CPParamUp1(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    {
                        SetModeViewIncr(IncrDirection.Up, 1.0);
                        if (txtParamEdit.SelectionLength == 0)
                            txtParamEdit.SelectAll();
                        break;
                    }
                case 2:
                    {
                        SetCPStepIncr(IncrDirection.Up, 1.0);
                        if (txtParamEdit.SelectionLength == 0)
                            txtParamEdit.SelectAll();
                        break;
                    }
                case 3:
                    {
                        IncrCPMode(IncrDirection.Up, 1.0);
                        if (txtParamEdit.SelectionLength == 0)
                            txtParamEdit.SelectAll();
                        break;
                    }
                case 4:
                    {
                        IncrCPTime(IncrDirection.Up, 1.0);
                        if (txtParamEdit.SelectionLength == 0)
                            txtParamEdit.SelectAll();
                        break;
                    }
                case 5:
                    {
                        SetCPcolortIncr(IncrDirection.Up, 1.0);
                        if (txtParamEdit.SelectionLength == 0)
                            txtParamEdit.SelectAll();
                        break;
                    }
            }
            return 0;
        }

        /// <summary>
        /// Down counterpart of CPParamUp1, with the same mapping from button to parameter and the
        /// same select-all rule for txtParamEdit.
        /// </summary>
        int CPParamDown1(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    {
                        SetModeViewIncr(IncrDirection.Down, 1.0);
                        if (txtParamEdit.SelectionLength == 0)
                            txtParamEdit.SelectAll();
                        break;
                    }
                case 2:
                    {
                        SetCPStepIncr(IncrDirection.Down, 1.0);
                        if (txtParamEdit.SelectionLength == 0)
                            txtParamEdit.SelectAll();
                        break;
                    }
                case 3:
                    {
                        IncrCPMode(IncrDirection.Down, 1.0);
                        if (txtParamEdit.SelectionLength == 0)
                            txtParamEdit.SelectAll();
                        break;
                    }
                case 4:
                    {
                        IncrCPTime(IncrDirection.Down, 1.0);
                        if (txtParamEdit.SelectionLength == 0)
                            txtParamEdit.SelectAll();
                        break;
                    }
                case 5:
                    {
                        SetCPcolortIncr(IncrDirection.Down, 1.0);
                        if (txtParamEdit.SelectionLength == 0)
                            txtParamEdit.SelectAll();
                        break;
                    }
            }
            return 0;
        }

        /// <summary>
        /// Second up control. Button 1 cycles the graphic mode and button 2 cycles the table view,
        /// and each writes the new label into txtParamEdit. Button 4 steps the colour up. Buttons 3
        /// and 5 do nothing here.
        /// </summary>
        int CPParamUp2(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    {
                        IncGraphicModeTable();
                        txtParamEdit.Text = Mode_CP_lbl();
                        break;
                    }
                case 2:
                    {
                        IncGridTable();
                        txtParamEdit.Text = Table_CP_lbl();
                        break;
                    }
                case 4:
                    SetCPcolortIncr(IncrDirection.Up, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Buttons 1 and 2 call the same cycling helpers as CPParamUp2, so a down step advances
        /// them exactly as an up step does. Only button 4 moves in the opposite direction, stepping
        /// the colour down.
        /// </summary>
        int CPParamDown2(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    {
                        IncGraphicModeTable();
                        txtParamEdit.Text = Mode_CP_lbl();
                        break;
                    }
                case 2:
                    {
                        IncGridTable();
                        txtParamEdit.Text = Table_CP_lbl();
                        break;
                    }
                case 4:
                    SetCPcolortIncr(IncrDirection.Down, 1.0);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    break;
            }
            return 0;
        }
        /// <summary>
        /// After the table view cycles, the grid and the time label both take their visibility from
        /// SetVisibleGrid. The panorama is then resized and the plot re-initialised with true, and
        /// RecalculatePointCP is raised. The BtnH1 caption and the text the callers then write both
        /// come from Table_CP_lbl, so they show the same label.
        /// </summary>
        void IncGridTable()
        {
            IncrCPTableView();
            gridCP.Visible = SetVisibleGrid();
            lblCPTime.Visible = SetVisibleGrid();
            ResizePlotterPanorama();
            InitPlot(true);
            RecalculatePointCP = true;
            BtnH1.Text = "CP TAB " + Table_CP_lbl() ;
        }

        /// <summary>
        /// Cycles the graphic view mode and re-initialises the plot with false. Unlike
        /// IncGridTable, it leaves grid visibility and panorama size as they are. BtnH4 then shows
        /// the new mode label.
        /// </summary>
        void IncGraphicModeTable()
        {
            IncrCPModeView();
            InitPlot(false);
            BtnH4.Text = "CP GRAPHIC "  + Mode_CP_lbl();
        }

        int IncrCPMode(IncrDirection IncrDir, double IncrCount)
        {
            // The mode steps in IncrDir's direction and stops at MAX and AVG16 rather than
            // wrapping round.
            CP_ModeType = (CP_Mode)(CP_ModeType) + (IncrDir == IncrDirection.Up ? 1 : -1);
            if (CP_ModeType > CP_Mode.AVG16)
                CP_ModeType = CP_Mode.AVG16;
            if (CP_ModeType < CP_Mode.MAX)
                CP_ModeType = CP_Mode.MAX;

            // Once the mode is clamped, the power state is rebuilt for it, and the CP menu is
            // reloaded with 3, the same number as this parameter's button in CPParamUp1.
            InitGlobalPower();
            LoadCP_Menu1(3);

            return 0;
        }

        /// <summary>
        /// Range handling for the time value is left to CP_Time.Incr. The menu is reloaded with 4,
        /// which matches the time button.
        /// </summary>
        int IncrCPTime(IncrDirection IncrDir, double IncrCount)
        {
            CP_Time.Incr(IncrDir, IncrCount);

            LoadCP_Menu1(4);

            return 0;
        }

        /// <summary>
        /// Steps the colour through CPColor.Incr and reloads the menu with 5, the colour button.
        /// InitPlotCb(false) then re-initialises the plot so it picks up the new colour.
        /// </summary>
        int SetCPcolortIncr(IncrDirection IncrDir, double IncrCount)
        {
            CPColor.Incr(IncrDir, IncrCount);
            
            LoadCP_Menu1(5);
            InitPlotCb(false);
            
            return 0;
        }

        /// <summary>
        /// Moves the view mode by one enum position, whatever IncrCount is.
        /// </summary>
        int SetModeViewIncr(IncrDirection IncrDir, double IncrCount)
        {
            if (IncrDir == IncrDirection.Up)
                CP_ModeView = (CP_View)(CP_ModeView) + 1;
            if (IncrDir == IncrDirection.Down)
                CP_ModeView = (CP_View)(CP_ModeView) - 1;

            // The view is clamped to the range Disable to Multi.
            if (CP_ModeView > CP_View.Multi)
                CP_ModeView = CP_View.Multi;
            if (CP_ModeView < CP_View.Disable)
                CP_ModeView = CP_View.Disable;


            // The plot is re-initialised for the new view before the menu is reloaded with 1, the
            // view button.
            InitPlot(false);
            LoadCP_Menu1(1);
            return 0;
        }
        /// <summary>
        /// Steps the CP degree step and snaps it to a multiple of 15. The grid is rebuilt only when
        /// the large table view is active, and the menu is then reloaded with 2, the step button.
        /// </summary>
        int SetCPStepIncr(IncrDirection IncrDir, double IncrCount)
        {
            // Incr receives 15 as its count, not IncrCount.
            int bound = 15;
            CP_StepDeg.Incr(IncrDir, bound);

            // Integer division snaps the value down to a multiple of 15. For example, 37 gives 37
            // / 15 = 2, which becomes 2 * 15 = 30. A value of 45 stays 45.
            int i = CP_StepDeg.UiVal / 15;
            CP_StepDeg.UiVal = i * 15;
            // Only the large table has columns that depend on the step, so only that view is
            // regenerated and repainted here.
            if (EnableTableCP == CP_Table.Large)
            {
                SetGridTable();
                gridCP.Refresh();
            }
	        LoadCP_Menu1(2);

            return 0;
        }

        /// <summary>
        /// Finds the gridCP column named "CP" followed by the degree, so 45 looks for "CP45". It
        /// returns the index of the first match, or -1 when no column has that name. A
        /// SystemException during the scan is swallowed, and the method returns the index found up
        /// to that point.
        /// </summary>
        int SearchIndexCPgrid(int degtofound)
        {
            int index = -1;
            try
            {
                for (int i = 0; i < gridCP.Columns.Count; i++)
                {
                    string index_name = "CP" + degtofound;
                    if (gridCP.Columns[i].Name == index_name)
                    {
                        index = i;
                        break;
                    }
                }
            }
            catch (SystemException exc)
            {
                string mess = exc.Message;
            }
            return index;
        }
        /// <summary>
        /// Same lookup for a column named "N" followed by the number, so 3 looks for "N3". It
        /// returns -1 when no column matches.
        /// </summary>
        int SearchIndexNgrid(int Ntofound)
        {
            int index = -1;
            try
            {
                for (int i = 0; i < gridCP.Columns.Count; i++)
                {
                    string index_name = "N" + Ntofound;
                    if (gridCP.Columns[i].Name == index_name)
                    {
                        index = i;
                        break;
                    }
                }
            }
            catch (SystemException exc)
            {
                string mess = exc.Message;
            }
            return index;
        }
        #endregion

        #region Tetra
        /// <summary>
        /// Builds the TETRA import menu. All six button handlers are MenuFileTetraButton, and the
        /// first button's value shows the current ON/OFF state. After the menu is loaded, the
        /// handler runs with SelectedParameter. A value of 0 matches no case, so that call only
        /// moves focus and selection.
        /// </summary>
        void LoadMenuFileTetra(int SelectedParameter)
        {
            labelMM.Text = "TETRA IMPORT";
            DimmedButton(0);
            CurrentMenu = new Menu("Tetra File", (CP_ActivateTetraFile ? "ON" : "OFF"), "Load File", "", "",
                "", "", "",
                "", "", "- Back -", "", new Func<int, int>(MenuFileTetraButton),
                new Func<int, int>(MenuFileTetraButton), new Func<int, int>(MenuFileTetraButton),
                new Func<int, int>(MenuFileTetraButton), new Func<int, int>(MenuFileTetraButton),
                new Func<int, int>(MenuFileTetraButton), new Func<IncrDirection, double, int>(Fnull),
                new Func<int>(ManageAssistant), new Func<double, int>(Fnull),
                new Func<double, int>(Fnull), new Func<double, int>(Fnull),
                new Func<double, int>(Fnull), new Func<double, int>(Fnull),
                new Func<double, int>(Fnull), new Func<double, int>(Fnull), new Func<double, int>(Fnull));
            SelectedMenu = MenuList.SCALE;
            LoadMenu(CurrentMenu);
            MenuFileTetraButton(SelectedParameter);
        }

        int MenuFileTetraButton(int SelectedParameter)
        {
            // SelectedButton is stored first, because the up and down routers read it later to
            // decide which parameter a key press changes.
            SelectedButton = SelectedParameter;
            this.ActiveControl = txtParamEdit;

            switch (SelectedParameter)
            {
                case 1:
                    {
                        lblParamName.Text = "Tetra File";
                        // Each press flips activation, and the TetraFileLoad label's visibility
                        // follows the new state.
                        if (CP_ActivateTetraFile)
                        {
                            txtParamEdit.Text = "OFF";
                            CP_ActivateTetraFile = false;
                            TetraFileLoad.Visible = false;
                        }
                        else
                        {
                            txtParamEdit.Text = "ON";
                            CP_ActivateTetraFile = true;
                            TetraFileLoad.Visible = true;
                        }
                        SetButtonUnderline(SelectedParameter);
                        // Rebuilds the menu so button 1's caption shows the new state. It passes 0
                        // so that the nested handler call does not toggle the flag a second time.
                        LoadMenuFileTetra(0);
                        break;
                    }
                case 2:
                    {
                        // Opens the .pan chooser. Loading starts only if the user confirms the
                        // dialog.
                        PAN_LoadFile();
                        break;
                    }
                case 6:
                    {
                        // Button 6 goes back to the CP menu.
                        LoadCP_Menu1(0);
                        break;
                    }
            }
            // Select-all is skipped when the selected parameter is 4.
            if ((txtParamEdit.SelectionLength == 0)&&(SelectedParameter!=4))
                txtParamEdit.SelectAll();
            return 0;
        }
        /// <summary>
        /// Shows a modal chooser limited to *.pan, starting in DefaultTraceDir. RestoreDirectory
        /// puts the process's current directory back after the dialog closes. Cancelling returns 0.
        /// An exception from the dialog or from loading is shown in a message box, and the method
        /// returns -1.
        /// </summary>
        int PAN_LoadFile()
        {

            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.InitialDirectory = DefaultTraceDir;
            openFileDialog1.Filter = "pan files (*.pan)|*.pan";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            try
            {
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {

                    LoadPANfile(openFileDialog1.FileName);

                }
            }
            catch (System.Exception Exc)
            {
                MessageBox.Show(Exc.Message, "LoadFile", MessageBoxButtons.OK);
                return -1;
            }
            return 0;
        }
        void LoadPANfile(string filename)
        {
            try
            {
                // The path must be stored before LoadPanFileSetting runs, because that method
                // reads CP_TetraFile rather than taking a parameter.
                CP_TetraFile = filename;

                LoadPanFileSetting();
                // The grid is filled only if settings loading did not throw. A SystemException
                // skips this call and is swallowed without a message.
                SetTableCP_TetraInfoDelegate();
            }
            catch (SystemException exc)
            {
                string mess = exc.Message;
            }
        }

        void LoadPanFileSetting()
        {
            // The header values land in these locals, which start at 0. The useful result of the
            // parse is its side effect of refilling BufferTetraScan.
            short nPoints = 0;
            short NScanRow = 0;
            long StFreq = Convert.ToInt64(0);
            long SpFreq = Convert.ToInt64(0);
            long StepFreq = Convert.ToInt64(0);

            double[] PanData = this.LoadFilePan(CP_TetraFile, ref StFreq, ref SpFreq, ref StepFreq, ref nPoints, ref NScanRow);
           
            ViewFileTetraDb();
        }
        /// <summary>
        /// When called off the UI thread, the label update is queued with BeginInvoke, so it runs
        /// later on the UI thread. Both branches write the same values. A path ending in site1.pan
        /// shows "Tetra File: site1", and visibility follows CP_ActivateTetraFile.
        /// </summary>
        void ViewFileTetraDb()
        {
            if (TetraFileLoad.InvokeRequired)
            {
                TetraFileLoad.BeginInvoke((MethodInvoker)(() =>
                {
                    this.TetraFileLoad.Text = "Tetra File: " + System.IO.Path.GetFileNameWithoutExtension(CP_TetraFile);
                    if (CP_ActivateTetraFile)
                        TetraFileLoad.Visible = true;
                    else
                        TetraFileLoad.Visible = false;
                }));
            }
            else
            {
                this.TetraFileLoad.Text = "Tetra File: " + System.IO.Path.GetFileNameWithoutExtension(CP_TetraFile);
                if (CP_ActivateTetraFile)
                    TetraFileLoad.Visible = true;
                else
                    TetraFileLoad.Visible = false;
            }
        }
        /// <summary>
        /// Clears the TETRA columns of every gridCP row, then fills each row whose column-0 channel
        /// matches the channel computed from a buffered scan frequency. Columns 3 to 6 receive the
        /// main carrier, mcc, mnc and la, and columns 7 to 38 receive the 32 neighbour carriers.
        /// </summary>
        void SetTableCP_TetraInfo()
        {
            TetraInfo inf = new TetraInfo();
            int chann;
            // The CP0 column marks the end of the TETRA columns. If CP0 sits at index 40, j runs
            // from 3 to 38, which is exactly the range written below: 4 main fields and 32
            // neighbours. If CP0 is absent, colindexInit is -1 and nothing is cleared.
            int colindexInit = (int)SearchIndexCPgrid(0);
            for (int i = 0; i < gridCP.RowCount; i++)
            {
                for (int j = 3; j < colindexInit-1; j++)
                    gridCP.Rows[i].Cells[j].Value = "";
            }
            for (int i = 0; i < gridCP.RowCount; i++)
            {
                short chanel_in_tab = Convert.ToInt16(gridCP.Rows[i].Cells[0].Value);
                for (int j = 0; j < BufferTetraScan.Count; j++)
                {
                    inf = BufferTetraScan[j];
                    // FreqScan is scaled by 1e-6 before CalculateChannel, the same conversion
                    // VerifyTetraSecondaryChannel uses.
                    chann = CalculateChannel(inf.FreqScan*1e-6);
                    if (chanel_in_tab == chann)
                    {
                        gridCP.Rows[i].Cells[3].Value = inf.main._main_carrier.ToString();
                        gridCP.Rows[i].Cells[4].Value = inf.main._mcc.ToString();
                        gridCP.Rows[i].Cells[5].Value = inf.main._mnc.ToString();
                        gridCP.Rows[i].Cells[6].Value = inf.main._la.ToString();
                        // Neighbour k goes to column k + 7, so neighbour 0 lands in column 7 and
                        // neighbour 31 in column 38.
                        for (int k = 0; k < 32; k++)
                        {
                            gridCP.Rows[i].Cells[k + 7].Value = inf.neighbours._main_carrier[k].ToString();
                        }
                        // Only the first buffered record that maps to a row's channel is used.
                        // Later records for the same channel are ignored.
                        break;
                    }
                }
            }
            gridCP.Refresh();
        }
        /// <summary>
        /// Queues the grid fill on the UI thread with BeginInvoke when the caller is on another
        /// thread, and otherwise fills the grid directly.
        /// </summary>
        void SetTableCP_TetraInfoDelegate()
        {
            if (gridCP.InvokeRequired)
            {
                gridCP.BeginInvoke((MethodInvoker)(() =>
                {
                    this.SetTableCP_TetraInfo();
                }));
            }
            else
            {
                SetTableCP_TetraInfo();
            }
        }
        /// <summary>
        /// Parses a .pan file in two passes over its lines. The first pass reads the header values
        /// and counts the data lines. The second pass reads Npoint + 1 trace values and then parses
        /// the remaining lines as comma-separated TETRA scan records into BufferTetraScan. It
        /// returns the trace array, or null when the file is missing, the line count does not
        /// validate, or an exception occurs before allocation.
        /// </summary>
        double[] LoadFilePan(string path, ref long StartFreq, ref long StopFreq, ref long StepFreq, ref short Npoint, ref short NScanRow)
        {
            double[] panDataR = null;
            try
            {
                List<string> lines = new List<string>();
                if (File.Exists(path))
                {
                    //read all file in buffer
                    using (StreamReader sr = new StreamReader(path))
                    {
                        // Peek returns -1 at end of stream, so every line, including empty ones,
                        // ends up in the list.
                        while (sr.Peek() >= 0)
                        {
                            lines.Add(sr.ReadLine());
                        }
                    }
                    {
                        string txt;
                        //search parameter and, count number line of header
                        int istart = 0;
                        for (int i = 0; i < lines.Count; i++)
                        {
                            txt = lines[i];
                            // Lines that contain '!' or '#' anywhere are treated as comments.
                            // IndexOf(c, 0, 1) examines only the first character, so a header line
                            // is one that starts with P, S, E, T or K. Every other non-empty line
                            // counts toward istart.
                            if (txt.Length > 0 && txt.IndexOf('!', 0) < 0 && txt.IndexOf('#', 0) < 0)
                            {
                                if (txt.IndexOf('P', 0, 1) >= 0)//number points
                                {
                                    Npoint = Convert.ToInt16(txt.Substring(1));
                                }
                                else if (txt.IndexOf('S', 0, 1) >= 0)//Start frequency
                                {
                                    StartFreq = Convert.ToInt64(txt.Substring(1));
                                }
                                else if (txt.IndexOf('E', 0, 1) >= 0)//Stop frequency
                                {
                                    StopFreq = Convert.ToInt64(txt.Substring(1));
                                }
                                else if (txt.IndexOf('T', 0, 1) >= 0)//Number of scan rows saved in the file
                                {
                                    NScanRow = Convert.ToInt16(txt.Substring(1));
                                }
                                else if (txt.IndexOf('K', 0, 1) >= 0)//Frequency step
                                {
                                    StepFreq = Convert.ToInt64(txt.Substring(1));
                                }
                                else
                                    istart++;
                            }
                        }
                        // The data line count must be the trace points plus one row per scan, or
                        // plus two rows per scan. For Npoint = 100 and NScanRow = 5, istart must
                        // be 106 or 111.
                        if (istart == (Npoint + 1 + NScanRow) || istart == (Npoint + 1 + (2 * NScanRow)))//verify if number of rows scan are same to expected
                        {
                            // The array holds Npoint + 1 values, so Npoint = 100 gives 101 slots.
                            panDataR = new double[Npoint + 1];

                            string datline = "";
                            double valuedouble = 0;
                            int i = 0;

                            int ilast = 0;
                            Array.Clear(panDataR, 0, panDataR.Length);
                            //Read measure data
                            for (ilast = 0; ilast < lines.Count; ilast++)
                            {
                                datline = lines[ilast];
                                // Uses the same first-character test as the header pass, so the
                                // lines counted there are the ones read here.
                                if (datline.IndexOf('!', 0) < 0 && datline.IndexOf('#', 0) < 0 &&
                                    datline.IndexOf('T', 0, 1) < 0 && datline.IndexOf('S', 0, 1) < 0 &&
                                    datline.IndexOf('E', 0, 1) < 0 && datline.IndexOf('P', 0, 1) < 0 &&
                                    datline.IndexOf('K', 0, 1) < 0 && !(datline == ""))
                                {
                                    // Stops when the trace is full. ilast then indexes the first
                                    // scan line.
                                    if (i == (Npoint + 1))
                                        break;

                                    // A line that does not parse leaves 0 in its slot but still
                                    // uses that slot, so later values keep their positions.
                                    if (Double.TryParse(datline, out valuedouble))
                                        panDataR[i] = valuedouble;

                                    i++;
                                }

                            }
                            // The buffer is cleared only after the count check passes. A file that
                            // fails the check keeps the previously loaded records.
                            BufferTetraScan.Clear();


                            //read all list of Scan in file
                            for (int j = ilast; j < lines.Count; j++)
                            {
                                // The field count picks the record layout: 12 or 13, 30, or 46
                                // fields. Lines with any other count are skipped.
                                string[] result = lines[j].Split(new char[] { ',' });
                                //Normal TETRA
                                if ((result.Length == 12) || (result.Length == 13))
                                {
                                    // In this layout there is no main-carrier field, so the
                                    // frequency fields start at index 1 and the scan frequency is
                                    // at index 10. Fields 11 and 12 are not read.
                                    TetraInfo infodata = new TetraInfo();
                                    infodata.ID = Convert.ToInt32(result[0]);
                                    infodata.main._ul_freq = Convert.ToUInt32(result[1]);
                                    infodata.main._dl_freq = Convert.ToUInt32(result[2]);
                                    infodata.main._mcc = Convert.ToUInt32(result[3]);
                                    infodata.main._mnc = Convert.ToUInt32(result[4]);
                                    infodata.main._la = Convert.ToUInt32(result[5]);
                                    infodata.main._fn = Convert.ToUInt32(result[6]);
                                    infodata.main._mn = Convert.ToUInt32(result[7]);
                                    infodata.DEG = Convert.ToDouble(result[8]);
                                    infodata.LEV = Convert.ToDouble(result[9]);
                                    infodata.FreqScan = Convert.ToUInt32(result[10]);
                                    infodata.FLAGS = 0;
                                    // FLAGS gets 1 when the record's main carrier differs from the
                                    // channel computed from its scan frequency.
                                    infodata.FLAGS = (byte)(infodata.FLAGS | VerifyTetraSecondaryChannel(infodata));

                                    BufferTetraScan.Add(infodata);
                                }
                                //Secondary 
                                else if (result.Length == 30)
                                {
                                    TetraInfo infodata = new TetraInfo();
                                    infodata.ID = Convert.ToInt32(result[0]);
                                    infodata.main._ul_freq = Convert.ToUInt32(result[1]);
                                    infodata.main._dl_freq = Convert.ToUInt32(result[2]);
                                    infodata.main._main_carrier = Convert.ToUInt32(result[3]);
                                    infodata.main._mcc = Convert.ToUInt32(result[4]);
                                    infodata.main._mnc = Convert.ToUInt32(result[5]);
                                    infodata.main._la = Convert.ToUInt32(result[6]);
                                    infodata.main._fn = Convert.ToUInt32(result[7]);
                                    infodata.main._mn = Convert.ToUInt32(result[8]);
                                    infodata.DEG = Convert.ToDouble(result[9]);
                                    infodata.LEV = Convert.ToDouble(result[10]);
                                    infodata.FreqScan = Convert.ToUInt32(result[11]);

                                    uint[] _main_carrier_list = new uint[32];
                                    uint _nadjCells = 0;
                                    // _nadjCells becomes one past the last non-zero neighbour. For
                                    // carriers 5, 0, 7 followed by zeros, it is 3.
                                    for (uint f = 0; f < 16; f++)
                                    {
                                        // Convert.ToUInt16 throws for a value above 65535 or a
                                        // non-numeric field. The catch below reports the
                                        // exception, and the records read so far stay in the
                                        // buffer.
                                        _main_carrier_list[f] = Convert.ToUInt16(result[12 + f]);
                                        if (_main_carrier_list[f] > 0)
                                            _nadjCells = f + 1;
                                    }
                                    infodata.main._nadjCells = _nadjCells;
                                    infodata.neighbours._main_carrier = _main_carrier_list;
                                    infodata.FLAGS = 0;
                                    infodata.FLAGS = (byte)(infodata.FLAGS | VerifyTetraSecondaryChannel(infodata));

                                    BufferTetraScan.Add(infodata);
                                }
                                else if (result.Length == 46)
                                {

                                    TetraInfo infodata = new TetraInfo();
                                    infodata.ID = Convert.ToInt32(result[0]);
                                    infodata.main._ul_freq = Convert.ToUInt32(result[1]);
                                    infodata.main._dl_freq = Convert.ToUInt32(result[2]);
                                    infodata.main._main_carrier = Convert.ToUInt32(result[3]);
                                    infodata.main._mcc = Convert.ToUInt32(result[4]);
                                    infodata.main._mnc = Convert.ToUInt32(result[5]);
                                    infodata.main._la = Convert.ToUInt32(result[6]);
                                    infodata.main._fn = Convert.ToUInt32(result[7]);
                                    infodata.main._mn = Convert.ToUInt32(result[8]);
                                    infodata.DEG = Convert.ToDouble(result[9]);
                                    infodata.LEV = Convert.ToDouble(result[10]);
                                    infodata.FreqScan = Convert.ToUInt32(result[11]);
                                    uint[] _main_carrier_list = new uint[32];
                                    uint _nadjCells = 0;
                                    for (uint f = 0; f < 32; f++)
                                    {
                                        _main_carrier_list[f] = Convert.ToUInt16(result[12 + f]);
                                        if (_main_carrier_list[f] > 0)
                                            _nadjCells = f + 1;
                                    }
                                    infodata.main._nadjCells = _nadjCells;
                                    infodata.neighbours._main_carrier = _main_carrier_list;
                                    infodata.FLAGS = 0;
                                    infodata.FLAGS = (byte)(infodata.FLAGS | VerifyTetraSecondaryChannel(infodata));

                                    BufferTetraScan.Add(infodata);
                                }
                            }
                        }
                    }
                }
            }

            catch (Exception Exc)
            {
                string str;
                // Takes the text after the last backslash, so dir\scan.pan is reported as
                // scan.pan. Without a backslash, LastIndexOf returns -1 and the whole path is
                // shown.
                str = path.Substring(path.LastIndexOf("\\") + 1, path.Length - (path.LastIndexOf("\\") + 1));
                MessageBox.Show("Exception Loading " + str + " file: " + Exc.Message);
                return panDataR;
            }
            return panDataR;
        }
        /// <summary>
        /// Returns 0 when the record's main carrier equals the channel computed from FreqScan ×
        /// 1e-6, and 1 otherwise.
        /// </summary>
        byte VerifyTetraSecondaryChannel(TetraInfo tetraInf)
        {
            byte flag = 0;
            uint main_nom = (uint)CalculateChannel(tetraInf.FreqScan * 1e-6);

            if (tetraInf.main._main_carrier == main_nom)
            {
                flag = 0;
            }
            else
            {
                flag = 1;
            }
            return flag;
        }
        #endregion

        #region Rotore
        /// <summary>
        /// Builds the rotor menu in the same way as the TETRA menu: six buttons routed to
        /// MenuRotoreButton, with the first caption showing the enable state. Here SelectedMenu is
        /// set only after the handler has run.
        /// </summary>
        void LoadMenuRotore(int SelectedParameter)
        {
            labelMM.Text = "ROTORE";
            DimmedButton(0);
            CurrentMenu = new Menu("Enable Rotore", (EnableRotore ? "ON" : "OFF"), 
                "Set Zero Degree", "", "","",
                "", "",
                "", "", "", "", 
                new Func<int, int>(MenuRotoreButton), new Func<int, int>(MenuRotoreButton),
                new Func<int, int>(MenuRotoreButton), new Func<int, int>(MenuRotoreButton), 
                new Func<int, int>(MenuRotoreButton), new Func<int, int>(MenuRotoreButton), 
                new Func<IncrDirection, double, int>(Fnull),
                new Func<int>(ManageAssistant), new Func<double, int>(Fnull), 
                new Func<double, int>(Fnull), new Func<double, int>(Fnull), 
                new Func<double, int>(Fnull), new Func<double, int>(Fnull), 
                new Func<double, int>(Fnull), new Func<double, int>(Fnull), new Func<double, int>(Fnull));
            LoadMenu(CurrentMenu);
            MenuRotoreButton(SelectedParameter);
            SelectedMenu = MenuList.ROTORE;
        }

        int MenuRotoreButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            this.ActiveControl = txtParamEdit;

            switch (SelectedParameter)
            {
                case 1:
                    {
                        lblParamName.Text = "Enable Rotore";
                        // Flips the rotor enable flag and shows the new state.
                        if (EnableRotore)
                        {
                            EnableRotore = false;
                        }
                        else
                        {
                            EnableRotore = true;
                        }
                        txtParamEdit.Text = (EnableRotore ? "ON" : "OFF");
                        SetButtonUnderline(SelectedParameter);
                        // Rebuilds the menu so the caption reflects the flag. It passes 0 so that
                        // the nested handler call does not toggle again.
                        LoadMenuRotore(0);
                        break;
                    }
                case 2:
                    {
                        // A return of 0 from SetDegree counts as success. Any other value shows
                        // the error text.
                        if (SetDegree(0) == 0)
                        {
                            txtParamEdit.Text = "SET 0°";
                        }
                        else
                            txtParamEdit.Text = "ERROR 0°";
                        SetButtonUnderline(SelectedParameter);
                        LoadMenuRotoreCb(0);
                        break;
                    }
                case 3:
                    {
                        break;
                    }
                case 4:
                    {
                        break;
                    }
                case 5:
                    {
                        break;
                    }
                case 6:
                    {
                        break;
                    }
                // Any parameter outside 1 to 6, including 0, blanks the parameter name and value.
                default:
                    {
                        lblParamName.Text = "";
                        txtParamEdit.Text = "";
                        break;
                    }
            }
            if (txtParamEdit.SelectionLength == 0)
                txtParamEdit.SelectAll();
            return 0;
        }
        #endregion

        /// <summary>
        /// Opens a modal about dialog with the device identity and option fields. It passes
        /// _SwOptionsUpdate as a callback the dialog can invoke.
        /// </summary>
        private void OpenAbout()
        {
            AboutForm frm = new AboutForm("2.0.50", 
            this.DeviceInfoHw.Company,
            this.DeviceInfoHw.NameProduct,
            this.DeviceInfoHw.SerialNumber,
            this.DeviceInfoHw.option1,
            this.DeviceInfoHw.option2,
            this.DeviceInfoHw.pan500,
            this._SwOptionsUpdate);
            frm.ShowDialog();
        }
        private int _SwOptionsUpdate()
        {
            // Recomputes StartWriteOption from VerifyOption, checked against the serial number and
            // both hardware option values. The return is always 0.
            this.DeviceOption.StartWriteOption = this.DeviceOption.VerifyOption(this.DeviceInfoHw.SerialNumber, this.DeviceInfoHw.option1, this.DeviceInfoHw.option2);

            return 0;
        }

        #region CPU_load

        /// <summary>
        /// Scans every instance of the Process counter category for one whose "ID Process" raw
        /// value equals this process's ID. It returns the first match, or an empty string if none
        /// matches. Each counter is disposed after it is read.
        /// </summary>
        private string GetProcInstName()
        {
            var processId = Process.GetCurrentProcess().Id;
            var name = "";

            var cat = new PerformanceCounterCategory("Process");
            var instances = cat.GetInstanceNames();
            foreach (var instance in instances)
            {
                using (var cnt = new PerformanceCounter("Process", "ID Process", instance, true))
                {
                    int val = (int)cnt.RawValue;
                    if (val == processId)
                    {
                        name = instance;
                        break;
                    }
                }
            }

            return name;
        }
        
        /// <summary>
        /// Guesses the Process counter instance name for this process by testing up to five
        /// candidates in turn. It returns the first one whose "ID Process" value equals this
        /// process's ID, or null if the process name or ID cannot be read.
        /// </summary>
        private string ObtainProcessName()
        {
            string processName;
            string perfProcName = null;

            int processId;

            bool found = true;
            int skip = 0;
            const int MaxSkip = 4;
            try
            {
                processName = Process.GetCurrentProcess().ProcessName;
            }
            catch (Exception ex)
            {
                return null;
            }
            try
            {
                processId = Process.GetCurrentProcess().Id;
            }
            catch (Exception ex)
            {
                return null;
            }

            // With name "vna" and ID 1200, the candidates are "vna", "vna_1200", "vna#1", "vna#2"
            // and "vna#3", for skip 0 to 4.
            while (found)
            {
                perfProcName = processName;

                // perfProcName is reset to the plain name at the top of each pass, so when all
                // five candidates fail, the method returns the plain process name.
                if (skip > MaxSkip)
                {
                    break;
                }
                else if (skip == 1)
                {
                    perfProcName = string.Format("{0}_{1}", processName, processId);
                }
                else if (skip > 1)
                {
                    perfProcName = string.Format("{0}#{1}", processName, skip - 1);
                }

                try
                {
                    // A candidate with no matching instance throws. The exception is ignored and
                    // the loop moves on to the next candidate.
                    var pc = new PerformanceCounter("Process", "ID Process", perfProcName);
                    if (processId == (int)pc.NextValue())
                    {
                        found = false;
                    }
                }
                catch (Exception ex)
                {
                }
                skip++;
            }
            return perfProcName;
        }
        private void InitProcessCounter()
        {
            try
            {
                // If the Processor category or its "% Processor Time" counter is missing, the
                // method returns quietly and PerfCounterOk keeps its current value.
                if (!PerformanceCounterCategory.Exists("Processor"))
                    return;
                if (!PerformanceCounterCategory.CounterExists("% Processor Time", "Processor"))
                    return;

                // CoreCount is stored for GetCpuLoad, which uses it to bring the per-process
                // figure onto the same 0 to 100 scale as the total.
                CoreCount = Environment.ProcessorCount;
                VNACpuCounter = new PerformanceCounter("Process", "% Processor Time", ObtainProcessName());
                TotalCpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");


                PerfCounterOk = true;
            }
            catch (Exception ex)
            {
                // On any failure the user is told that CPU usage is unavailable, and PerfCounterOk
                // is set to false, so GetCpuLoad shows an empty label.
                var err = string.Format("Init perfomance counter error:\n{0}\n\nCPU usage not available.", ex.Message);
                MessageBox.Show(err, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PerfCounterOk = false;
            }
        }
        /// <summary>
        /// Shows the process and total CPU usage in lblCpu when the counters are ready, and clears
        /// the label otherwise. Any exception from reading the counters is ignored.
        /// </summary>
        private void GetCpuLoad()
        {
            try
            {
                if (PerfCounterOk)
                {
                    var p1 = TotalCpuCounter.NextValue();
                    var total = p1.ToString("##0.0") + "%";
                    // A process's % Processor Time can exceed 100 on several cores, so it is
                    // divided by the core count. A reading of 50 on 4 cores shows as 12.5%.
                    var proc = (VNACpuCounter.NextValue()/CoreCount).ToString("##0.0") + "%";
                    lblCpu.Text = string.Format("CPU: {0}/{1}", proc, total);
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

        /// <summary>
        /// When hardware is in use, asks the DLL for the calibration values and decodes two Int16
        /// values from the reply: frequency first, then level. A negative DLL result returns -1 and
        /// leaves both fields unchanged. Without hardware it returns 0 and touches nothing.
        /// </summary>
        int CmdGetTaratura()
        {
            int status = 0;
            byte[] ResponsePayload = new byte[1];
            int ResponsePayloadSize = 1;
            if (UseHW)
            {
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_TARATURA,
                    ref ResponsePayload, ref ResponsePayloadSize) < 0)
                {
                    status = -1;
                }
                else
                {
                    int respIdx = 0;
                    int freq = BitConverter.ToInt16(ResponsePayload, respIdx);
                    respIdx += Marshal.SizeOf(typeof(Int16));
                    TaraturaDLLFreq = freq;

                    int lvl = BitConverter.ToInt16(ResponsePayload, respIdx);
                    respIdx += Marshal.SizeOf(typeof(Int16));
                    // The level arrives in hundredths, so a raw value of -2350 becomes -23.5.
                    TaraturaDLLLevel = (double)lvl / 100;
                }
            }
            return status;
        }

        /// <summary>
        /// Builds SweepPointN frequencies, one unit apart, centred on FreqCentral. The last entry
        /// is set to the upper edge, and the table is then sorted.
        /// </summary>
        private uint[] GenerateFreqTableTaratura(int FreqCentral)
        {
            uint[] freqTable = new uint[this.SweepPointN.UiVal];

            try
            {

                // SweepPointN.UiVal / 2 is integer division. For FreqCentral 1000 and 5 points,
                // the start is 998, the loop writes 998 to 1001, and the last slot gets 1002.
                double StatTara = (double)FreqCentral - this.SweepPointN.UiVal / 2;
                double SpanTara = (double)FreqCentral + this.SweepPointN.UiVal / 2;

                double StepTara = 1;

                double startFrq = StatTara;
                for (int i = 0; i < this.SweepPointN.UiVal - 1; i++)
                {
                    freqTable[i] = Convert.ToUInt32(startFrq + (i * StepTara));
                }

                freqTable[this.SweepPointN.UiVal - 1] = Convert.ToUInt32(SpanTara);

                Array.Sort(freqTable);
            }
            catch (SystemException exc)
            {
                // Convert.ToUInt32 throws for a negative start. The exception is swallowed, and
                // the partly filled table is returned.
                string mess = exc.Message;
            }
            return freqTable;
        }
        /// <summary>
        /// Spreads SweepPointN frequencies evenly from the start to the stop frequency, each scaled
        /// by freqDivisor.
        /// </summary>
        private uint[] GenerateFreqTable()
        {
            uint[] freqTable = new uint[this.SweepPointN.UiVal];

            double Scan = this.StopFrequencySweep.UiVal - this.StartFrequencySweep.UiVal;
            // Scan is a double, so the division is fractional. Start 100, stop 200, 5 points and
            // freqDivisor 1000 give a step of 100 / 4 × 1000 = 25000.
            double Step = (Scan / (this.SweepPointN.UiVal - 1)) * freqDivisor;

            double startFrq = this.StartFrequencySweep.UiVal * freqDivisor;
            for (int i = 0; i < this.SweepPointN.UiVal - 1; i++)
            {
                freqTable[i] = Convert.ToUInt32(startFrq + (i * Step));
            }
            // The last point is written directly from the stop value rather than accumulated, so
            // rounding in the step cannot move it. In the example, the table is 100000, 125000,
            // 150000, 175000, 200000.
            freqTable[this.SweepPointN.UiVal - 1] = Convert.ToUInt32(this.StopFrequencySweep.UiVal * freqDivisor);

            Array.Sort(freqTable);
            return freqTable;
        }


        #region DLL_Data
        /// <summary>
        /// Serialises the measurement settings and the frequency table into one byte payload and
        /// hands it to the DLL as command cmdType. The method returns the first byte of the payload
        /// buffer after the call.
        /// </summary>
        private int CmdSendSweepTable(uint[] inFreqTable, int cmdType)
        {
            int ret = 0;
            int MeasConfig = 0;
            int FilterBW = 0;
            int ExtraMkN = 0;

            // The header is seven Int32 values (28 bytes), one ShiftBit byte and the Int32 point
            // count, which puts the first frequency at byte 33.
            int PayloadStartFreqOffset = 33;
            // Four more bytes are reserved for each active marker. They are never written here and
            // stay zero.
            int PayloadSize = PayloadStartFreqOffset + 4 * (inFreqTable.Length + ActiveMkNumber);

            int idxPayload = 0;
            int idxDest = 0;

            // Refreshes MeasurementConfig and TracesStatus so the payload carries the current
            // state.
            UpdateMeasStatus();
            UpdateTracesStatus();

            byte[] Payload = new byte[PayloadSize];
            Array.Copy(BitConverter.GetBytes(MeasurementConfig), 0, Payload, idxDest, Marshal.SizeOf(typeof(Int32)));
            idxDest += Marshal.SizeOf(typeof(Int32));
            Array.Copy(BitConverter.GetBytes(TracesStatus), 0, Payload, idxDest, Marshal.SizeOf(typeof(Int32)));
            idxDest += Marshal.SizeOf(typeof(Int32));
            // The three ExtraMkN words and FilterBW are all 0.
            Array.Copy(BitConverter.GetBytes(ExtraMkN), 0, Payload, idxDest, Marshal.SizeOf(typeof(Int32)));
            idxDest += Marshal.SizeOf(typeof(Int32));
            Array.Copy(BitConverter.GetBytes(ExtraMkN), 0, Payload, idxDest, Marshal.SizeOf(typeof(Int32)));
            idxDest += Marshal.SizeOf(typeof(Int32));
            Array.Copy(BitConverter.GetBytes(ExtraMkN), 0, Payload, idxDest, Marshal.SizeOf(typeof(Int32)));
            idxDest += Marshal.SizeOf(typeof(Int32));
            Array.Copy(BitConverter.GetBytes(FilterBW), 0, Payload, idxDest, Marshal.SizeOf(typeof(Int32)));
            idxDest += Marshal.SizeOf(typeof(Int32));
            Array.Copy(BitConverter.GetBytes(FilterBwPreset[this.BwFilterIdx.UiVal]), 0, Payload, idxDest, Marshal.SizeOf(typeof(Int32)));
            idxDest += Marshal.SizeOf(typeof(Int32));

            byte[] tmp2 = new byte[Marshal.SizeOf(typeof(Int32))];
            // Only the first byte of ShiftBit.HwVal is sent. On a little-endian machine that is
            // its low byte.
            Array.Copy(BitConverter.GetBytes(ShiftBit.HwVal), 0, tmp2, 0, Marshal.SizeOf(typeof(Int32)));
            Payload[idxDest] = tmp2[0];
            idxDest += 1;
            Array.Copy(BitConverter.GetBytes(inFreqTable.Length), 0, Payload, idxDest, Marshal.SizeOf(typeof(Int32)));
            idxDest += Marshal.SizeOf(typeof(Int32));

            idxPayload = idxDest;
            // Each frequency takes 4 bytes from offset 33. For 401 points, the table ends at byte
            // 33 + 1604 = 1637.
            for (int i = 0; i < inFreqTable.Length; i++)
            {
                Array.Copy(BitConverter.GetBytes(inFreqTable[i]), 0, Payload, idxDest, Marshal.SizeOf(typeof(UInt32)));
                idxDest += Marshal.SizeOf(typeof(UInt32));
            }

            if (UseHW)
            {
                PNA4500DllInterfaceClass.DecodeCmdVNALib(cmdType, ref Payload, ref PayloadSize);
            }
            // Without hardware, the DLL is not called, and Payload[0] is the first byte of
            // MeasurementConfig.
            ret = Payload[0];
            return ret;
        }
        /// <summary>
        /// Sends command 5 and decodes the status, the last measurement index and the measurement
        /// count, followed by two floats per measurement. A negative DLL result returns -1 and
        /// leaves all the ref arguments unchanged.
        /// </summary>
        private int CmdReadSweepData(ref int VnaStatus, ref int LastMeasidx, ref int MeasCount,
            ref float[] MeasData)
        {
            int ret = 0;
            byte[] ResponsePayload = new byte[1];
            int ResponsePayloadSize = 1;

            if (UseHW)
            {
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(5,
                    ref ResponsePayload, ref ResponsePayloadSize) < 0)
                {
                    ret = -1;
                }
                else
                {
                    int respIdx = 0;
                    VnaStatus = BitConverter.ToInt32(ResponsePayload, respIdx);
                    respIdx += Marshal.SizeOf(typeof(Int32));
                    LastMeasidx = BitConverter.ToInt32(ResponsePayload, respIdx);
                    respIdx += Marshal.SizeOf(typeof(Int32));
                    MeasCount = BitConverter.ToInt32(ResponsePayload, respIdx);
                    respIdx += Marshal.SizeOf(typeof(Int32));
                    // MeasCount 3 gives 6 floats, read from byte 12 to byte 35.
                    MeasData = new float[MeasCount * 2];
                    for (int i = 0; i < MeasData.Length; i++)
                    {
                        MeasData[i] = BitConverter.ToSingle(ResponsePayload, respIdx);
                        // A float occupies 4 bytes, the same size as Int32, so the index moves 4
                        // bytes per value.
                        respIdx += Marshal.SizeOf(typeof(Int32));
                    }
                }
            }
            return ret;
        }
        #endregion


    }//end class
}//end namespace
