/*
 * Handles parameter editing, menus and screen layout for this form's six-button soft-key panel.
 * Each LoadMenu* method builds a Menu of six label/value pairs plus handlers, and its Menu*Button
 * method acts on a press by button number, recording it in SelectedButton. Values are changed
 * either by Enter handlers, which parse the number out of txtParamEdit, or by knob and arrow
 * handlers, which step the stored value. Both kinds then recompute derived frequencies, replot and
 * rebuild the menu so the shown value and the bound handlers stay current. The rest saves and
 * loads XML presets in DefaultPresetDir, starts or brings forward the external assistant process,
 * lays out the plot and grids for EnableTableCP, and clamps or converts trace-scale settings.
 * Frequency and channel edits are refused while LogProcessStatus is RUN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace VECTOR {
    public partial class GPSMapCP : Form , IRemoteCmd{
        /// <summary>
        /// Knob handler for the center frequency, installed by MenuFreqButton case 1. It steps
        /// CenterFreqManual by direction and count and runs the center and start/stop checks. It
        /// then calls ConvertCh_to_Freq with 0 and replots, and rebuilds the FREQ menu with button
        /// 1 so the label and knob binding refresh together. Always returns 0.
        /// </summary>
        private int SetFreqCenterManualIncr(IncrDirection Incr, double IncrCount){
            CenterFreqManual.Incr(Incr, IncrCount);
            CheckCenterManualFrequency();
            CheckStartStop_daCenter();
            ConvertCh_to_Freq(0);
            InitPlotCb(false);
            LoadMenuFreqModeCb(1);
            return 0;
        }
        /// <summary>
        /// Enter handler for the average depth. If the edit text holds no number, the depth is left
        /// unchanged but the trace menu and plot are still refreshed. If the number fails
        /// Convert.ToInt32 (for example "3.5" or a value beyond Int32 range), the method returns at
        /// once without any refresh.
        /// </summary>
        private int SetAVGdepth(double coeff) {
            string NewCHstr = "";
            int NewAVGdepth = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out NewCHstr)) {
                try {
                    NewAVGdepth = Convert.ToInt32(NewCHstr);
                    PlotAvgDepth.UiVal = NewAVGdepth;
                }
                catch (Exception) {
                    // This early return skips LoadMenuTrace and InitPlot, so the edit box keeps
                    // the rejected text until something else redraws it.
                    return 0;
                }
            }
            // Reselects button 5 of the trace menu, the same index that SetAVGdepthUpFunc and
            // SetAVGdepthDownFunc react to.
            LoadMenuTrace(5);
            SetLabelFreqPlot(CenterFreqManual.UiVal);
            InitPlot(false);
            return 0;
        }
        /// <summary>
        /// Enter handler for the channel number. MenuFreqButton binds it only when the filter step
        /// equals DIST_25KHz and logging is not running. The channel-to-frequency conversion and
        /// the start/stop check run only after a successful parse. Text with no number leaves the
        /// channel as it was but still rebuilds the menu, while a number that fails Int32
        /// conversion returns with nothing redrawn.
        /// </summary>
        private int SetTetraChannel(double coeff) {
            string NewCHstr = "";
            int NewCH = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out NewCHstr)) {
                try {
                    NewCH = Convert.ToInt32(NewCHstr);
                    TetraChannel.UiVal = NewCH;
                }
                catch (Exception) {
                    return 0;
                }
                // Both channel handlers pass 1 here, whereas the center-frequency and CBUS paths
                // pass 0.
                ConvertCh_to_Freq(1);
                CheckStartStop_daCenter();
            }
            // Rebuilding with button 2 calls MenuFreqButton(2) again. That call re-reads
            // TetraChannel into the edit box and reinstalls this handler and its knob counterpart.
            LoadMenuFreqMode(2);
            InitPlot(false);
            return 0;
        }
        /// <summary>
        /// Knob counterpart of SetTetraChannel, with the same conversion and check order but the Cb
        /// plot and menu variants. It does not look at LogProcessStatus itself; FreqParamUp and
        /// FreqParamDown make that check before calling it.
        /// </summary>
        private int SetTetraChannelIncr(IncrDirection Incr, double IncrCount) {
            TetraChannel.Incr(Incr, IncrCount);
            ConvertCh_to_Freq(1);
            CheckStartStop_daCenter();
            InitPlotCb(false);
            LoadMenuFreqMode(2);
            return 0;
        }
        /// <summary>
        /// Steps the average depth, relabels the plot with the current center frequency, replots,
        /// and reselects trace button 5 so the new depth is shown.
        /// </summary>
        private int SetAVGdepthIncr(IncrDirection Incr, double IncrCount) {
            PlotAvgDepth.Incr(Incr, IncrCount);
            SetLabelFreqPlot(CenterFreqManual.UiVal);
            InitPlotCb(false);
            LoadMenuTrace(5);
            return 0;
        }
        /// <summary>
        /// Up-arrow handler that acts only while button 5 is selected and ignores every other
        /// button. It steps by exactly 1, then selects the edit text if nothing is selected, so a
        /// typed value replaces it.
        /// </summary>
        private int SetAVGdepthUpFunc(double coeff) {
            int selectedParameter = SelectedButton;
            switch (selectedParameter) {
                case 5: SetAVGdepthIncr(IncrDirection.Up, 1); if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); } break;
            }
            return 0;
        }
        
        /// <summary>
        /// Mirror of SetAVGdepthUpFunc: one step down, and only for button 5.
        /// </summary>
        private int SetAVGdepthDownFunc(double coeff) {
            int selectedParameter = SelectedButton;
            switch (selectedParameter) {
                case 5: SetAVGdepthIncr(IncrDirection.Down, 1); if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); } break;
            }
            return 0;
        }

        /// <summary>
        /// Runs ResizePlotterPanorama on the UI thread; from another thread it uses Invoke, which
        /// waits for the layout to finish. Any exception from Invoke is dropped, so the layout
        /// simply stays as it was.
        /// </summary>
        private void ResizePlotterPanoramaCb() {
            if (this.InvokeRequired) {
                PlotDel d = new PlotDel(ResizePlotterPanoramaCb);
                try {
                    this.Invoke(d);
                }
                catch (Exception) {

                }
            }
            else {
                ResizePlotterPanorama();
            }
        }

        /// <summary>
        /// Positions the scan plot, its three labels, the GPS panel and both grids in pixels for
        /// EnableTableCP. Disable keeps the plot 654 wide and hides the grids. Small narrows the
        /// plot to 509 (spanning X 17 to 526) and puts a 147-wide grid at X 525 beside it. Large
        /// makes the grid 672 wide at X 3 and hides the plot and panel.
        /// </summary>
        private void ResizePlotterPanorama() {

            int plotter_width = 654;
            int plotter_start_pos_X = 17;
            int plotter_start_pos_Y = 230;
            int panelGPS_height = 130;
            int plotter_h = 210;
            int grid_width = 193;
            int grid_height = 317;
            int grid_start_pos_X = 642;
            int grid_start_pos_Y = 99;

            switch (EnableTableCP) {
                case CP_Table.Disable: plotter_width = 654;
                    break;
                case CP_Table.Small: plotter_width = 509;
                    grid_width = 193 - 46;
                    grid_start_pos_X =642-117;
                    break;
                case CP_Table.Large: grid_width = 193 + 479;
                    grid_start_pos_X = 642 - 639;
                    break;
            }

            // The plot's Y stays at 230 in every mode; only widths and grid positions vary.
            int plotter_start_pos_Y_panel = plotter_start_pos_Y;
            
            plotter_scan.Location = new System.Drawing.Point(plotter_start_pos_X, plotter_start_pos_Y_panel);
            plotter_scan.Size = new System.Drawing.Size(plotter_width, plotter_h);

            // The labels sit at the plot's bottom edge minus its bottom border. The start label is
            // 32 px in from the left edge. The middle label is at half the width minus 5, with
            // integer division: 17+327-5=339 in Disable, 17+254-5=266 in Small. The stop label is
            // set back from the right edge by VNA_CMD_SIGNAL_ON.
            lblCHstart.Location = new System.Drawing.Point(plotter_start_pos_X+32, plotter_start_pos_Y_panel+plotter_h-plotter_scan.BorderBottom);
            lblCH.Location = new System.Drawing.Point(plotter_start_pos_X + plotter_width/2-5, plotter_start_pos_Y_panel + plotter_h-plotter_scan.BorderBottom);
            lblCHstop.Location = new System.Drawing.Point(plotter_start_pos_X + plotter_width - VNA_CMD_SIGNAL_ON, plotter_start_pos_Y_panel + plotter_h - plotter_scan.BorderBottom);
            
            // Only the GPS panel's width follows the plot; its location is not set here.
            panelGPSinfo.Size = new System.Drawing.Size(plotter_width, panelGPS_height);

            // Both grids share one rectangle, and the visibility switch below decides which one
            // shows.
            gridCPmap.Location = new System.Drawing.Point(grid_start_pos_X, grid_start_pos_Y);
            gridCPmap.Size = new System.Drawing.Size(grid_width, grid_height);

            gridCPmaplog.Location = new System.Drawing.Point(grid_start_pos_X, grid_start_pos_Y);
            gridCPmaplog.Size = new System.Drawing.Size(grid_width, grid_height);

            
           // Small shows the plain grid next to the plot. Large shows only the log grid, hiding
           // the plot and GPS panel. A value outside these three cases leaves visibility
           // unchanged.
           switch (EnableTableCP) {
                case CP_Table.Disable: plotter_scan.Visible = true;
                    gridCPmap.Visible = false;
                    gridCPmaplog.Visible = false;
                    panelGPSinfo.Visible = true;
                    break;
                case CP_Table.Small: 
                    gridCPmap.Visible = true;
                    gridCPmaplog.Visible = false;
                    plotter_scan.Visible = true;
                    panelGPSinfo.Visible = true;
                    break;
                case CP_Table.Large:
                    gridCPmap.Visible = false;
                    gridCPmaplog.Visible = true;
                    plotter_scan.Visible = false;
                    panelGPSinfo.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Up-arrow handler bound in the FREQ menu, stepping by 1 according to the selected button.
        /// Button 2 steps the channel only while logging is not RUN, and refuses silently with no
        /// warning box. Button 3 steps the span, and button 6 cycles the pan mode. Buttons 1, 4 and
        /// 5 do nothing here.
        /// </summary>
        private int FreqParamUp(double coeff) {
            int selectedParameter = SelectedButton;
            switch (selectedParameter) {
                case 2:
                    if (LogProcessStatus != GPSProcessStatus.RUN) {
                        SetTetraChannelIncr(IncrDirection.Up, 1);
                        if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); }
                    }
                    break;
                case 3: SetStepFreqSpanValIncr(IncrDirection.Up, 1); if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); } break;
                case 6: IncrMODEPAN(IncrDirection.Up); if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); } break;
            }
            return 0;
        }
        /// <summary>
        /// Mirror of FreqParamUp, stepping down with the same per-button rules.
        /// </summary>
        private int FreqParamDown(double coeff) {
            int selectedParameter = SelectedButton;
            switch (selectedParameter) {
                case 2:
                    if (LogProcessStatus != GPSProcessStatus.RUN) {
                        SetTetraChannelIncr(IncrDirection.Down, 1);
                        if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); }
                    }
                    break;
                case 3: SetStepFreqSpanValIncr(IncrDirection.Down, 1); if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); } break;
                case 6: IncrMODEPAN(IncrDirection.Down); if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); } break;
            }
            return 0;
        }
        /// <summary>
        /// Cycles MODE_pan with wrap-around. Stepping up onto All resets it to Generic, and
        /// stepping below Generic sets it to PMR. Any other direction leaves it unchanged but still
        /// rebuilds the FREQ menu at button 6 so the MODE text updates.
        /// </summary>
        private void IncrMODEPAN(IncrDirection dir) {
            if(dir==IncrDirection.Up) {MODE_pan =(MODEPAN)(MODE_pan + 1); }
            if (dir == IncrDirection.Down) { MODE_pan = (MODEPAN)(MODE_pan - 1); }
            if (MODE_pan >= MODEPAN.All) MODE_pan = MODEPAN.Generic;
            if (MODE_pan < MODEPAN.Generic) MODE_pan = MODEPAN.PMR;
            LoadMenuFreqModeCb(6);
        }

        /// <summary>
        /// Flips SetIncrFlg and rebuilds the FREQ menu for the current button. For button 1 this
        /// switches the edit box between the center frequency and its step size.
        /// </summary>
        private int EnterFreqIncrStep(double val) {
            SetIncrFlg = !SetIncrFlg;
            LoadMenuFreqMode(SelectedButton);
            return 0;
        }
        private void CheckPresetDirectory() {
            // CreateDirectory also creates any missing parent folders of DefaultPresetDir.
            if (!System.IO.Directory.Exists(DefaultPresetDir)) {
                System.IO.Directory.CreateDirectory(DefaultPresetDir);
            }
        }
        /// <summary>
        /// Counts only .xml files whose name begins with "GPS_Preset", the names SavePreset builds.
        /// Other .xml files in the folder are not counted.
        /// </summary>
        private int GetPresetCount() {
            int count = 0;
            System.IO.DirectoryInfo dinfo = new System.IO.DirectoryInfo(DefaultPresetDir);
            foreach (System.IO.FileInfo fi in dinfo.EnumerateFiles("*.xml")) {
                // StartsWith here is case-sensitive, so a name such as "gps_preset_0001.xml" is
                // not counted.
                if (fi.Name.StartsWith("GPS_Preset")) {
                    count++;
                }
            }
            return count;
        }
        /// <summary>
        /// Returns bare file names, not full paths, for every .xml in the folder, in enumeration
        /// order and unsorted. LoadPreset hands them, together with the folder, to the picker
        /// dialog.
        /// </summary>
        private List<string> GetPresetFileList() {
            List<string> pList = new List<string>();
            System.IO.DirectoryInfo dinfo = new System.IO.DirectoryInfo(DefaultPresetDir);
            foreach (System.IO.FileInfo fi in dinfo.EnumerateFiles("*.xml")) {
                pList.Add(fi.Name);
            }
            return pList;
        }
        /// <summary>
        /// Applies a preset named relative to DefaultPresetDir. flagWaitLoad stays true from before
        /// the 200 ms pause until the settings are loaded, checked and the plot is reinitialised.
        /// saveIfexception is passed straight to SwSettingsLoad.
        /// </summary>
        private void LoadPresetFile(string filename, bool saveIfexception) {
            flagWaitLoad = true;
            System.Threading.Thread.Sleep(200);
            string fullname = System.IO.Path.Combine(DefaultPresetDir, filename);
            SwSettingsLoad(fullname, saveIfexception, false);
            SwSettingsCheck();
            //----------------------Aggiorna Maschere------------------------------------------------
            InitPlotCb(true);
            // RedrawGrid is sent to the plot control's thread with BeginInvoke, which does not
            // wait, so the redraw may run after flagWaitLoad is cleared below.
            if (plotter_scan.InvokeRequired) {
                plotter_scan.BeginInvoke((System.Windows.Forms.MethodInvoker)(() => {
                        plotter_scan.RedrawGrid();
                }));
            }
            else
            {
                plotter_scan.RedrawGrid();
            }
            
            flagWaitLoad = false;
            // Rebuilds the FREQ menu with button 0, which matches no case in MenuFreqButton, so
            // the loaded values are shown with no field bound for editing.
            LoadMenuFreqModeCb(0);
        }
        private void LoadPreset() {
            PreseLoadForm psf = new PreseLoadForm(GetPresetFileList(), DefaultPresetDir);
            // Centers the dialog on the form; for example, a form 1024 wide and a dialog 400 wide
            // give X = 512-200 = 312.
            psf.SetPosition(new System.Drawing.Point(this.Width / 2 - psf.Width / 2, this.Height / 2 - psf.Height / 2));
            // Only OK loads a file, and saveIfexception is false; cancelling leaves the current
            // settings untouched.
            if (psf.ShowDialog() == DialogResult.OK) {
                LoadPresetFile(psf.SelectedPresetFname, false);
            }
        }
        private void SavePreset() {
            int pcount = GetPresetCount();
            // The default name comes from the number of GPS_Preset files; with three present it is
            // "GPS_Preset_0003".
            string defName = "GPS_Preset_" + pcount.ToString("0000");
            PresetNameForm spf = new PresetNameForm(DefaultPresetDir, defName);
            spf.SetPosition(new System.Drawing.Point(this.Width / 2 - spf.Width / 2, this.Height / 2 - spf.Height / 2));
            if (spf.ShowDialog() == DialogResult.OK) {
                // The user's chosen name gets ".xml" appended and is saved in DefaultPresetDir;
                // cancelling writes nothing.
                string fullname = System.IO.Path.Combine(DefaultPresetDir, spf.PresetName + ".xml");
                SwSettingsSave(fullname);
            }
        }
        private string GetVnaModeName(VNAMode mode) {
            // Returns the enum member name; a value with no named member yields its number as
            // text.
            return mode.ToString();
        }
        /// <summary>
        /// Builds the FILE menu: Preset on button 1, Save on 2, and Assistant with On/Off on 4,
        /// matching MenuUtilityButton. SelectedParameter is not used. No button is underlined, the
        /// edit box and label are cleared, and focus moves to the label.
        /// </summary>
        private void LoadMenuUtility(int SelectedParameter) {
            labelMM.Text = "FILE";

            string ViewAssistantText = ViewAssistant ? "On" : "Off";

            DimmedButton(0);
            // Menu takes six label/value pairs, six press handlers, a knob handler, a Func<int>
            // slot (bound to ManageAssistant in every menu here) and eight Func<double,int> slots,
            // all Fnull in this menu.
            CurrentMenu = new Menu(
                "Preset", "", "Save", "", "", "",
                "Assistant", ViewAssistantText, "", "", "", "",
                new Func<int, int>(MenuUtilityButton),
                new Func<int, int>(MenuUtilityButton),
                new Func<int, int>(MenuUtilityButton),
                new Func<int, int>(MenuUtilityButton),
                new Func<int, int>(MenuUtilityButton),
                new Func<int, int>(MenuUtilityButton),
                new Func<IncrDirection, double, int>(Fnull),
                new Func<int>(ManageAssistant),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull)
                );
            SelectedMenu = MenuList.UTILITY;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        /// <summary>
        /// Returns 1, meaning don't act, when the form has not finished loading, or when a knob is
        /// connected but its thread is not running; otherwise returns 0.
        /// </summary>
        private int verifyAssistantGO()
        {
            if (FormLoaded == false) { return 1; }
            if ((KnobConnected == true) && (RunKnobThread == false)) { return 1; }
            return 0;
        }

        /// <summary>
        /// Always returns 1. It does nothing if verifyAssistantGO refuses. Otherwise each running
        /// VectorAssistant is brought forward: a minimized one with ActivateApp mode 1, a normal
        /// one with mode 2 followed by ActivateFormVNA. Other window states only mark it as shown.
        /// Any SystemException, including a failed start, is swallowed and skips the menu rebuild.
        /// </summary>
        private int ManageAssistant() {
            try
            {
                if (verifyAssistantGO() == 1) { return 1; }
                System.Diagnostics.Process[] myCproc = System.Diagnostics.Process.GetProcesses();
                bool foundproc = false;
                foreach (System.Diagnostics.Process CurrentProc in myCproc)
                {
                    // ProcessName carries no ".exe" extension, and this comparison is exact and
                    // case-sensitive.
                    if (CurrentProc.ProcessName == "VectorAssistant")
                    {
                        FindWind fw = new FindWind();
                        FindWind.WINDOWPLACEMENT wndplc = fw.GetPlacement(CurrentProc.MainWindowHandle);
                        if (wndplc.showCmd == FindWind.ShowWindowCommands.Minimized)
                        {
                            fw.ActivateApp("VectorAssistant", 1);
                        }
                        else if (wndplc.showCmd == FindWind.ShowWindowCommands.Normal)
                        {
                            fw.ActivateApp("VectorAssistant", 2);
                            ActivateFormVNA();
                        }
                        
                        this.ViewAssistant = true;
                        foundproc = true;
                    }
                }

                // A new instance is started only when none is running. It starts from its install
                // folder (VECTOR_ASSISTANT_DIR, else under Program Files (x86)), with that folder as
                // the working directory.
                if (!foundproc)
                {
                    // GetEnvironmentVariable returns null when the variable is unset, which is
                    // what lets the Program Files (x86) default apply.
                    string pathAssistantRensara = Environment.GetEnvironmentVariable("VECTOR_ASSISTANT_DIR") ?? System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PROTECS\RENSARA PNA4500 Assistant";

                    System.Diagnostics.Process myproc = new System.Diagnostics.Process();
                    myproc.StartInfo =
         new System.Diagnostics.ProcessStartInfo
         {
             WorkingDirectory = pathAssistantRensara,
             FileName = System.IO.Path.Combine(pathAssistantRensara, "VectorAssistant.exe")
         };
                    myproc.Start();

                    this.ViewAssistant = true;
                }
                // Rebuilds the FILE menu so the Assistant value now reads On.
                LoadMenuUtility(0);
            }
            catch(SystemException)
            { }
            return 1;
        }
        /// <summary>
        /// Handles FILE menu presses: 1 opens the PRESET submenu, 2 the SAVE submenu, and 4 shows
        /// or starts the assistant. Other buttons only record SelectedButton.
        /// </summary>
        private int MenuUtilityButton(int SelectedParameter) {
            SelectedButton = SelectedParameter;
            int selectedParameter = SelectedParameter;
            switch (selectedParameter) {
                case 1:
                    LoadMenuPreset(0);
                    break;
                case 2: LoadMenuSave(0); 
                    break;
                case 4: ManageAssistant();
                    break;
                case 5:  
                    break;
                case 6: 
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Builds the SAVE submenu, with Print screen on button 1 and Back on button 6, both
        /// handled by MenuSaveButton.
        /// </summary>
        private void LoadMenuSave(int SelectedParameter) {
            labelMM.Text = "SAVE";

            DimmedButton(0);
            CurrentMenu = new Menu(
                "Print screen", "", "", "", "", "", "", "", "", "",
                "- Back -", "",
                new Func<int, int>(MenuSaveButton),
                new Func<int, int>(MenuSaveButton),
                new Func<int, int>(MenuSaveButton),
                new Func<int, int>(MenuSaveButton),
                new Func<int, int>(MenuSaveButton),
                new Func<int, int>(MenuSaveButton),
                new Func<IncrDirection, double, int>(Fnull),
                new Func<int>(ManageAssistant),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull)
                );
            SelectedMenu = MenuList.SAVE;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }
        private int MenuSaveButton(int SelectedParameter) {
            SelectedButton = SelectedParameter;
            int selectedParameter = SelectedParameter;
            switch (selectedParameter) {
                // StartOSK1(true) runs before SaveGraphics; button 6 returns to the FILE menu.
                case 1: StartOSK1(true); SaveGraphics(); break;
                case 6: LoadMenuUtility(0); break;
            }
            return 0;
        }
        public string StringCentering(string s, int desiredLength) {
            // Left-pads with underscores up to desiredLength, for example ("AB", 5) gives "___AB".
            // A string already that long or longer comes back unchanged.
            string ss = s.PadLeft(desiredLength, '_');

            return ss;
        }
        /// <summary>
        /// Builds a menu with all labels blank, loads it, then applies the press for
        /// SelectedParameter, and records POWER as the selected menu last.
        /// </summary>
        private void LoadMenuPower(int SelectedParameter) {
            labelMM.Text = "---";

            DimmedButton(0);
            CurrentMenu = new Menu(
                "", "", "", "", "", "", "", "", "", "", "", "",
                new Func<int, int>(MenuPowerButton),
                new Func<int, int>(MenuPowerButton),
                new Func<int, int>(MenuPowerButton),
                new Func<int, int>(MenuPowerButton),
                new Func<int, int>(MenuPowerButton),
                new Func<int, int>(MenuPowerButton),
                new Func<IncrDirection, double, int>(Fnull),
                new Func<int>(ManageAssistant),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull)
                );
            LoadMenu(CurrentMenu);
            MenuPowerButton(SelectedParameter);
            SelectedMenu = MenuList.POWER;
        }
        private int MenuPowerButton(int SelectedParameter) {
            SelectedButton = SelectedParameter;
            this.ActiveControl = txtParamEdit;
            int selectedParameter = SelectedParameter;
            switch (selectedParameter) {
                case 1: break;
                case 2: break;
                case 3: break;
                case 4: break;
                case 5: break;
                case 6: break;
            }
            // For any button, the press moves focus to the edit box and selects its text.
            if (txtParamEdit.SelectionLength == 0) { txtParamEdit.SelectAll(); }
            return 0;
        }
        private String ModePAN() {
            // Any MODE_pan value other than the four named ones returns this default text.
            string PAN_desc = "All Disalble";
            switch ((int)MODE_pan)
            {
                case (int)MODEPAN.Generic: PAN_desc = "Generic"; break;
                case (int)MODEPAN.TETRA: PAN_desc = "TETRA"; break;
                case (int)MODEPAN.DMR: PAN_desc = "DMR"; break;
                case (int)MODEPAN.PMR: PAN_desc = "PMR"; break;
            }
            return PAN_desc;
        }
        /// <summary>
        /// Builds the FREQ menu after calling SetNewSweepTableManual. The channel row appears only
        /// when the filter step equals DIST_25KHz, and the CBUS5 row only in ServiceMode. The span
        /// is shown as GloabalSpan.UiVal times MinimumSpan. MenuFreqButton(SelectedParameter) then
        /// reinstalls the edit text and Enter/knob handlers for that button, so each rebuild keeps
        /// the current selection editable.
        /// </summary>
        private void LoadMenuFreqMode(int SelectedParameter) {
            labelMM.Text = "FREQ";

            DimmedButton(0);

            SetNewSweepTableManual();
            CurrentMenu = new Menu(
                "Center Freq", string.Format("{0}MHz", CenterFreqManual.UiVal.ToString(FREQ_FORMAT)),
                FilterBwPresetStep[BwFilterIdx.UiVal] == DIST_25KHz ? "TETRA Channel" : "", FilterBwPresetStep[BwFilterIdx.UiVal] == DIST_25KHz ? TetraChannel.UiVal.ToString() : "",
                "Freq Span", string.Format("{0}MHz", ((GloabalSpan.UiVal) * MinimumSpan).ToString(FREQ_FORMAT)),
                ServiceMode?"PAN CBUS5":"", ServiceMode?SignalVEMCBUS ? STR_MARKER_ON : "OFF":"",
                "", "",
                "MODE",ModePAN(),
                new Func<int, int>(MenuFreqButton),
                new Func<int, int>(MenuFreqButton),
                new Func<int, int>(MenuFreqButton),
                new Func<int, int>(MenuFreqButton),
                new Func<int, int>(MenuFreqButton),
                new Func<int, int>(MenuFreqButton),
                new Func<IncrDirection, double, int>(Fnull),
                new Func<int>(ManageAssistant),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(FreqParamUp),
                new Func<double, int>(FreqParamDown),
                new Func<double, int>(EnterFreqIncrStep),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull)
                );
            LoadMenu(CurrentMenu);
            MenuFreqButton(SelectedParameter);
            SelectedMenu = MenuList.FREQ;
        }
        /// <summary>
        /// Only sets the two flags and sends nothing itself; MenuFreqButton calls it for button 5
        /// in service mode.
        /// </summary>
        private void AttivaAutoTaratura(){
            AutoTaraturaGO = true;
            ForceSendSweepTable = true;
        }
        /// <summary>
        /// Handles FREQ menu presses. Buttons 1 and 2 refuse with a warning while logging is RUN,
        /// and button 2 acts only when the filter step equals DIST_25KHz. Button 1 shows the step
        /// size instead of the value when SetIncrFlg is set. In service mode, 4 toggles CBUS and 5
        /// starts the adjustment. Every press ends by selecting the edit text.
        /// </summary>
        private int MenuFreqButton(int SelectedParameter) {
            SelectedButton = SelectedParameter;
            this.ActiveControl = txtParamEdit;
            int selectedParameter = SelectedParameter;
            switch (selectedParameter) {
                case 1:
                    if (LogProcessStatus != GPSProcessStatus.RUN) {
                        if (!SetIncrFlg) {
                            lblParamName.Text = "Center Freq (MHz)";
                            txtParamEdit.Text = string.Format("{0}MHz", CenterFreqManual.UiVal.ToString(FREQ_FORMAT));
                        }
                        else {
                            lblParamName.Text = "Center Freq. Step";
                            txtParamEdit.Text = string.Format("{0}MHz", CenterFreqManual.IncrStep.ToString(FREQ_FORMAT));
                        }
                        // Replaces the Enter and knob slots of the current menu, so Enter and the
                        // knob act on the center frequency until another press or rebuild rebinds
                        // them.
                        CurrentMenu.EnterFunction = new Func<double, int>(SetFreqCenterManual);
                        CurrentMenu.KnobFunction = new Func<IncrDirection, double, int>(SetFreqCenterManualIncr);
                        SetButtonUnderline(SelectedParameter);
                    }else{
                        MessageBox.Show("LGG GPS ON. To edit first stop the GPS logs.", "Warning", MessageBoxButtons.OK);
                    }
                    break;
                case 2:
                    if (FilterBwPresetStep[BwFilterIdx.UiVal] == DIST_25KHz) {
                        if (LogProcessStatus != GPSProcessStatus.RUN) {
                            lblParamName.Text = "TETRA Channel";
                            txtParamEdit.Text = TetraChannel.UiVal.ToString();
                            CurrentMenu.EnterFunction = new Func<double, int>(SetTetraChannel);
                            CurrentMenu.KnobFunction = new Func<IncrDirection, double, int>(SetTetraChannelIncr);
                            SetButtonUnderline(SelectedParameter);
                        }
                        else
                        {
                            MessageBox.Show("LGG GPS ON. To edit first stop the GPS logs.", "Warning", MessageBoxButtons.OK);
                        }
                    }
                    break;
                case 3:
                    lblParamName.Text = "Freq Span (MHz)";
                    txtParamEdit.Text = string.Format("{0}MHz", ((GloabalSpan.UiVal) * MinimumSpan).ToString(FREQ_FORMAT));
                    CurrentMenu.EnterFunction = new Func<double, int>(SetFreqSpanVal);
                    CurrentMenu.KnobFunction = new Func<IncrDirection, double, int>(SetStepFreqSpanValIncr);
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 4:
                    if (ServiceMode) {
                        lblParamName.Text = "Freq CH Correction";
                        // Turning CBUS on also recomputes the channel frequency with 0; turning it
                        // off does not. SendSignalVEM is raised in both cases.
                        if (SignalVEMCBUS)
                            SignalVEMCBUS = false;
                        else
                        {
                            SignalVEMCBUS = true;
                            ConvertCh_to_Freq(0);
                        }
                        SendSignalVEM = true;
                        txtParamEdit.Text = SignalVEMCBUS ? STR_MARKER_ON : "OFF";
                        SetButtonUnderline(SelectedParameter);
                        // The rebuild with 0 refreshes the On/OFF text, and because
                        // MenuFreqButton(0) matches no case it does not re-enter this branch.
                        LoadMenuFreqMode(0);
                    }
                    break;
                case 5:
                    if (ServiceMode) {
                        lblParamName.Text = "Start Adj";
                        SetButtonUnderline(5); AttivaAutoTaratura();
                    }
                    break;
                case 6:
                    // Button 6 installs no Enter or knob handler; MODE changes only through
                    // FreqParamUp and FreqParamDown.
                    lblParamName.Text = "MODE";
                    txtParamEdit.Text = ModePAN();
                    SetButtonUnderline(6);
                    break;
            }
            if(txtParamEdit.SelectionLength==0){txtParamEdit.SelectAll();}
            return 0;
        }
        /// <summary>
        /// Builds the PRESET submenu, with Load on button 1, Save on 2 and Back on 6, handled by
        /// MenuPresetButton.
        /// </summary>
        private void LoadMenuPreset(int SelectedParameter) {
            labelMM.Text = "PRESET";

            DimmedButton(0);
            CurrentMenu = new Menu(
                "Load", "",
                "Save", "",
                "", "", "", "", "", "",
                "- Back -", "",
                new Func<int, int>(MenuPresetButton),
                new Func<int, int>(MenuPresetButton),
                new Func<int, int>(MenuPresetButton),
                new Func<int, int>(MenuPresetButton),
                new Func<int, int>(MenuPresetButton),
                new Func<int, int>(MenuPresetButton),
                new Func<IncrDirection, double, int>(Fnull),
                new Func<int>(ManageAssistant),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull),
                new Func<double, int>(Fnull)
                );
            SelectedMenu = MenuList.SAVE;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }
        private int MenuPresetButton(int SelectedParameter) {
            SelectedButton = SelectedParameter;
            int selectedParameter = SelectedParameter;
            switch (selectedParameter) {
                // Load and Save each open their dialog; Back returns to the FILE menu.
                case 1: LoadPreset(); break;
                case 2: SavePreset(); break;
                case 6: LoadMenuUtility(0); break;
            }
            return 0;
        }

        #region ChangePLOT funzioni

        /// <summary>
        /// Enter handler for antenna gain, parsed as a double. On a conversion failure it returns
        /// to the trace menu with button 0 and replots. Text with no number leaves the gain as it
        /// was. The stored value is rounded to one decimal with midpoints away from zero, so 2.25
        /// becomes 2.3 and -2.25 becomes -2.3.
        /// </summary>
        private int SetGainAntenna(double coeff) {
            string NewCHstr = "";
            double NewGain = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out NewCHstr)) {
                try {
                    NewGain = Convert.ToDouble(NewCHstr);
                }
                catch (Exception) {
                    LoadMenuTrace(0);
                    InitPlot(false);
                    return 0;
                }
                AntennaGain.UiVal = NewGain;
                AntennaGain.UiVal = Math.Round(AntennaGain.UiVal, 1, MidpointRounding.AwayFromZero);
            }
            LoadMenuTrace(4);
            return 0;
        }
        /// <summary>
        /// Knob counterpart of SetGainAntenna, applying the same one-decimal rounding after each
        /// step, then reselecting trace button 4.
        /// </summary>
        private int SetGainAntennaIncr(IncrDirection IncrDir, double IncrCount) {
            AntennaGain.Incr(IncrDir, IncrCount);
            AntennaGain.UiVal = Math.Round(AntennaGain.UiVal, 1, MidpointRounding.AwayFromZero);
            LoadMenuTrace(4);
            return 0;
        }
        #endregion

        private byte CalcCalStatusByte() {
            int calTrims = 0;
            int calFlags = 0;
            byte calStatusByte = 0;
            calStatusByte |= (byte)calTrims;
            calStatusByte |= (byte)(calFlags << 4);
            return calStatusByte;
        }
        /// <summary>
        /// Maps 0 to 4 onto Unassigned, S11, S21, S12, S22; any other number gives Unassigned.
        /// GetMeasureNumber is its inverse, returning 0 for an unlisted member.
        /// </summary>
        private TraceMeas GetTraceMeasure(int measureNumber) {
            TraceMeas result = TraceMeas.Unassigned;
            switch (measureNumber) {
                case 0: result = TraceMeas.Unassigned; break;
                case 1: result = TraceMeas.S11; break;
                case 2: result = TraceMeas.S21; break;
                case 3: result = TraceMeas.S12; break;
                case 4: result = TraceMeas.S22; break;
            }
            return result;
        }
        private int GetMeasureNumber(TraceMeas traceMeas) {
            int result = 0;
            switch (traceMeas) {
                case TraceMeas.Unassigned: result = 0; break;
                case TraceMeas.S11: result = 1; break;
                case TraceMeas.S21: result = 2; break;
                case TraceMeas.S12: result = 3; break;
                case TraceMeas.S22: result = 4; break;
            }
            return result;
        }
        /// <summary>
        /// Maps 0 to 11 onto the trace formats; out-of-range numbers give Unassigned.
        /// GetFormatNumber undoes it, so number to format to number is the identity for 0 to 11.
        /// </summary>
        private TraceFormat GetTraceFormat(int formatNumber) {
            TraceFormat result = TraceFormat.Unassigned;
            switch (formatNumber) {
                case 0: result = TraceFormat.Unassigned; break;
                case 1: result = TraceFormat.LogMag; break;
                case 2: result = TraceFormat.Smith; break;
                case 3: result = TraceFormat.Phase; break;
                case 4: result = TraceFormat.Delay; break;
                case 5: result = TraceFormat.Polar; break;
                case 6: result = TraceFormat.LinMag; break;
                case 7: result = TraceFormat.SWR; break;
                case 8: result = TraceFormat.Real; break;
                case 9: result = TraceFormat.Imm; break;
                case 10: result = TraceFormat.InvSmith; break;
                case 11: result = TraceFormat.UnPhase; break;
            }
            return result;
        }
        private int GetFormatNumber(TraceFormat traceFormat) {
            int result = 0;
            switch (traceFormat) {
                case TraceFormat.Unassigned: result = 0; break;
                case TraceFormat.LogMag: result = 1; break;
                case TraceFormat.Smith: result = 2; break;
                case TraceFormat.Phase: result = 3; break;
                case TraceFormat.Delay: result = 4; break;
                case TraceFormat.Polar: result = 5; break;
                case TraceFormat.LinMag: result = 6; break;
                case TraceFormat.SWR: result = 7; break;
                case TraceFormat.Real: result = 8; break;
                case TraceFormat.Imm: result = 9; break;
                case TraceFormat.InvSmith: result = 10; break;
                case TraceFormat.UnPhase: result = 11; break;
            }
            return result;
        }
        /// <summary>
        /// Clamps the reference level for the current format's slot. Only LogMag has a range, -200
        /// to RefLevelDbMax; for every other format both limits stay 0, so the level becomes 0. For
        /// LogMag, -250 becomes -200, and -12.34 rounds to -12.3.
        /// </summary>
        private void CheckRefLevel() {
            double minDef = 0;
            double maxDef = 0;
            switch (TraceFormatVector) {
                case TraceFormat.LogMag: minDef = -200; maxDef = RefLevelDbMax; break;
            }

            int TFVidx = GetTraceMeasId(TraceFormatVector);
            if (RefLevel[TFVidx].UiVal < minDef) {
                RefLevel[TFVidx].UiVal = minDef;
            }
            if (RefLevel[TFVidx].UiVal > maxDef) {
                RefLevel[TFVidx].UiVal = maxDef;
            }

            //Arrotondo il val a 0.1
            RefLevel[TFVidx].UiVal =Math.Round(RefLevel[TFVidx].UiVal, 1, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Keeps the reference position between 0 and PointPerDivDefaultPlot3, with no rounding.
        /// </summary>
        private void CheckRefPosition() {
            int TFVidx = GetTraceMeasId(TraceFormatVector);
            if (RefPosition[TFVidx].UiVal < 0)               { RefPosition[TFVidx].UiVal = 0; }
            if (RefPosition[TFVidx].UiVal > PointPerDivDefaultPlot3) { RefPosition[TFVidx].UiVal = PointPerDivDefaultPlot3; }
        }
        /// <summary>
        /// For LogMag, clamps the per-division index to a valid index of PointPerDiv_LogMag; for
        /// any other format maxVal stays 0 and the index is forced to 0.
        /// </summary>
        private void CheckPointPerDivIdx() {
            int maxVal = 0;
            int TFVidx = GetTraceMeasId(TraceFormatVector);
            switch (TraceFormatVector) {
                case TraceFormat.LogMag: maxVal = PointPerDiv_LogMag.Length-1; break;
            }
            if (PointPerDivIdx[TFVidx].UiVal < 0) {
                PointPerDivIdx[TFVidx].UiVal = 0;
            }
            if (PointPerDivIdx[TFVidx].UiVal > maxVal) {
                PointPerDivIdx[TFVidx].UiVal = maxVal;
            }
        }

        /// <summary>
        /// Resets the LogMag and Phase slots regardless of the current format: level to
        /// RefLevelDefault, position 8, per-division index 3. Slots for other formats are not
        /// touched.
        /// </summary>
        private void SetScaleDefaultParameter() {
            int TFVidx = 0;

            TFVidx = GetTraceMeasId(TraceFormat.LogMag);
            RefLevel[TFVidx].UiVal = RefLevelDefault;
            RefPosition[TFVidx].UiVal = 8;
            PointPerDivIdx[TFVidx].UiVal = 3;

            TFVidx = GetTraceMeasId(TraceFormat.Phase);
            RefLevel[TFVidx].UiVal = RefLevelDefault;
            RefPosition[TFVidx].UiVal = 8;
            PointPerDivIdx[TFVidx].UiVal = 3;
        }
        
        /// <summary>
        /// Sets the per-division index for the current format only: 3 for LogMag and Phase, 0 for
        /// SWR. Smith and any other format are left unchanged.
        /// </summary>
        private void SetPointPerDivDefaultValue() {
            int TFVidx = GetTraceMeasId(TraceFormatVector);
            switch (TraceFormatVector) {
                case TraceFormat.LogMag: PointPerDivIdx[TFVidx].UiVal = 3; break;
                case TraceFormat.Phase: PointPerDivIdx[TFVidx].UiVal = 3; break;
                case TraceFormat.SWR: PointPerDivIdx[TFVidx].UiVal = 0; break;
                case TraceFormat.Smith: break;
            }

            if (TraceFormatVector == TraceFormat.LogMag) {
                PointPerDivIdx[TFVidx].UiVal = 3;
            }

            if (TraceFormatVector == TraceFormat.Phase) {
                PointPerDivIdx[TFVidx].UiVal = 3;
            }

        }
    }
    

}
