/*
 * Manages the sweep frequency settings, the preset files, the File, Save and Power soft-key menus,
 * and the export of the CP grid for the radiation pattern form. Start, stop, center and span are
 * kept consistent with each other. Entering start or stop recomputes center and span, and entering
 * center or span recomputes start and stop. FreqMode records which pair was set last. Each Enter
 * setter parses txtParamEdit, writes either the value or its increment step depending on
 * SetIncrFlg, runs the matching Check routine, and then refreshes the frequency menu, the marker
 * frequency indexes and the plot. Menus are Menu objects built with six button handlers plus a row
 * of extra handlers. MenuFreqButton binds the Enter and Knob functions for the selected parameter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace VECTOR
{
    public partial class RadPattern : Form, IRemoteCmd
    {
        /// <summary>
        /// Knob and up/down handler for the span. With SetIncrFlg false, it steps the span by
        /// IncrCount in the given direction. Otherwise it passes IncrCount, rounded to an int by
        /// Convert.ToInt32, to SetIncrPreset. The center stays fixed and start and stop are rebuilt
        /// around it. It always returns 0.
        /// </summary>
        private int SetFreqSpanIncr(IncrDirection Incr, double IncrCount)
        {
            if(SetIncrFlg == false)
            {
                FrequencySpan.Incr(Incr, IncrCount);
            }
            else
            {
                FrequencySpan.SetIncrPreset(Incr, Convert.ToInt32(IncrCount));
            }

            // The check runs before start and stop are derived, so the derived band follows the
            // span as it stands after the check.
            CheckSpanFrequency();
            // consistenza freq
            double s = CenterFrequency.UiVal - FrequencySpan.UiVal/2;
            double e = CenterFrequency.UiVal + FrequencySpan.UiVal / 2;

            StartFrequency.UiVal = s;
            StopFrequency.UiVal = e;

            // aggiorna freq tr lista
            FreqMode = 1;

            // Marker frequency indexes are recomputed once the band is final, before the plot is
            // rebuilt.
            UpdateMkFreqIdx();

            // aggiorna il plot 
            InitPlotCb(false);          

            // Reloads the frequency menu with button 4 selected, so the captions and txtParamEdit
            // show the new span.
            LoadMenuFreqCb(4);

            ChkActiveMkFreq();

            return 0;
        }

        private int SetFreqStart(double coeff)
        {
            string freqStr = "";
            double freq = 0;
            // ExtractNumFromString pulls the numeric part out of text such as "12.5MHz" before
            // conversion.
            if (ExtractNumFromString(txtParamEdit.Text, out freqStr))
            {
                try
                {
                    freq = Convert.ToDouble(freqStr);
                    // In step-edit mode the typed number becomes StartFrequency.IncrStep. Center
                    // and span are still recomputed below, from the unchanged start and stop
                    // values.
                    if(SetIncrFlg == false)
                    {
                        StartFrequency.UiVal = freq * coeff;
                    }
                    else
                    {
                        StartFrequency.IncrStep = freq * coeff;
                    }
                    
                }
                catch (Exception) { return 0; } // invalid number

                // The check runs before center and span are derived, so both follow the start
                // value that comes out of the check.
                CheckStartFrequency();    // --> update StartFrequency.ModVal !!

                // Worked example: start 90 and stop 110 give center 100 and span 20.
                CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
                FrequencySpan.UiVal = StopFrequency.UiVal - StartFrequency.UiVal;

            }
            // Reselecting button 1 makes MenuFreqButton put the new start value (or step) back
            // into txtParamEdit.
            LoadMenuFreq(1);
            // 0 marks start and stop as the pair set last.
            FreqMode = 0;

            UpdateMkFreqIdx();

            // aggiorna il plot 
            InitPlot(false);

            ChkActiveMkFreq();

            return 0;
        }

        /// <summary>
        /// Enter handler for the stop frequency. It follows the same parse, scale, check and derive
        /// sequence as SetFreqStart, with the same early return when the number fails to convert.
        /// </summary>
        private int SetFreqStop(double coeff)
        {
            string freqStr = "";
            double freq = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out freqStr))
            {
                try
                {
                    freq = Convert.ToDouble(freqStr);
                    // In step-edit mode only StopFrequency.IncrStep changes, and the derived
                    // center and span stay as they were.
                    if (SetIncrFlg == false)
                    {
                        StopFrequency.UiVal = freq * coeff;
                    }
                    else
                    {
                        StopFrequency.IncrStep = freq * coeff;
                    }
                    
                }
                catch (Exception) { return 0; } // invalid number

                CheckStopFrequency();    // --> update StartFrequency.ModVal !!

                // Worked example: start 50 and stop 250 give center 150 and span 200.
                CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
                FrequencySpan.UiVal = StopFrequency.UiVal - StartFrequency.UiVal;

            }
            // Reselects button 2 so the edit box shows the updated stop value.
            LoadMenuFreq(2);
            FreqMode = 0;
            UpdateMkFreqIdx();

            // aggiorna il plot 
            InitPlot(false);

            ChkActiveMkFreq();          

            return 0;
        }

        /// <summary>
        /// Enter handler for the center frequency. The span is held and start and stop are
        /// re-centered around the new value. For example, center 200 with span 20 gives start 190
        /// and stop 210.
        /// </summary>
        private int SetFreqCenter(double coeff)
        {
            string freqStr = "";
            double freq = 0;
            double tmpFreq = CenterFrequency.UiVal;
            if (ExtractNumFromString(txtParamEdit.Text, out freqStr))
            {
                try
                {
                    freq = Convert.ToDouble(freqStr);
                    // In step-edit mode only CenterFrequency.IncrStep changes, and start and stop
                    // are recomputed from the unchanged center and span.
                    if (SetIncrFlg == false)
                    {
                        CenterFrequency.UiVal = freq * coeff;
                    }
                    else
                    {
                        CenterFrequency.IncrStep = freq * coeff;
                    }
                    
                }
                catch (Exception) { return 0; } // invalid number

                // Start and stop are derived only after the center has been checked.
                CheckCenterFrequency();    // --> update StartFrequency.ModVal !!


                // Half the span is placed on each side of the center.
                double s = CenterFrequency.UiVal - FrequencySpan.UiVal/2;
                double e = CenterFrequency.UiVal + FrequencySpan.UiVal/2;

                StartFrequency.UiVal = s;
                StopFrequency.UiVal = e;

            }
            LoadMenuFreq(3);
            // 1 marks center and span as the pair set last.
            FreqMode = 1;
            UpdateMkFreqIdx();

            // aggiorna il plot 
            InitPlot(false);

            ChkActiveMkFreq();           

            return 0;
        }

        /// <summary>
        /// Enter handler for the span. The center is held and the band is widened or narrowed
        /// symmetrically. For example, span 50 with center 100 gives start 75 and stop 125.
        /// </summary>
        private int SetFreqSpan(double coeff)
        {
            string freqStr = "";
            double freq = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out freqStr))
            {
                try
                {
                    freq = Convert.ToDouble(freqStr);
                    // In step-edit mode only FrequencySpan.IncrStep changes.
                    if (SetIncrFlg == false)
                    {
                        FrequencySpan.UiVal = freq * coeff;
                    }
                    else
                    {
                        FrequencySpan.IncrStep = freq * coeff;
                    }
                    
                }
                catch (Exception) { return 0; } // invalid number

                // The span is checked before the band edges are derived from it.
                CheckSpanFrequency();    // --> update StartFrequency.ModVal !!

                double s = CenterFrequency.UiVal - FrequencySpan.UiVal/2;
                double e = CenterFrequency.UiVal + FrequencySpan.UiVal/2;

                StartFrequency.UiVal = s;
                StopFrequency.UiVal = e;

            }
            // Reselects button 4 so the edit box shows the span after the check.
            LoadMenuFreq(4);
            FreqMode = 1;
            UpdateMkFreqIdx();

            // aggiorna il plot 
            InitPlot(false);

            ChkActiveMkFreq();
            
            return 0;
        }

        /// <summary>
        /// Up handler for the frequency menu. It steps whichever of buttons 1 to 4 is selected by
        /// one increment. If nothing is highlighted, the whole edit text is selected so the next
        /// typed entry replaces it. Any other SelectedButton does nothing, and the method always
        /// returns 0.
        /// </summary>
        private int FreqParamUp(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    SetFreqStartIncr(IncrDirection.Up, 1);
                    // Selecting all only when nothing is selected leaves an existing user
                    // selection alone.
                    if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
                    break;

                case 2:
                    SetFreqStopIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
                    break;

                case 3:
                    SetCenterFreqIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
                    break;

                case 4:
                    SetFreqSpanIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Down handler, mirroring FreqParamUp with IncrDirection.Down for buttons 1 to 4.
        /// </summary>
        private int FreqParamDown(double coeff)
        {
            switch (SelectedButton)
            {
                case 1:
                    SetFreqStartIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
                    break;

                case 2:
                    SetFreqStopIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
                    break;

                case 3:
                    SetCenterFreqIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
                    break;

                case 4:
                    SetFreqSpanIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Toggles between editing values and editing increment steps. The menu is then reloaded at
        /// the same button, so the label switches between, for example, "Start Freq." and "Start
        /// Freq. Step" and the box shows the matching number.
        /// </summary>
        private int EnterFreqIncrStep(double val)
        {
            SetIncrFlg = !SetIncrFlg;
            LoadMenuFreq(SelectedButton);
            return 0;
        }

        /// <summary>
        /// Derives center and span from the current start and stop values. Any SystemException
        /// during the assignments is swallowed.
        /// </summary>
        private void CheckCenter_daStartStop()
        {
            //Calcolo Center partendo da Start e Stop freq

            try
            {
                CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
                FrequencySpan.UiVal = StopFrequency.UiVal - StartFrequency.UiVal;
            }
            catch (SystemException) { }
        }

        /// <summary>
        /// Performs the same calculation as CheckCenter_daStartStop: center and span are taken from
        /// start and stop, with SystemException swallowed.
        /// </summary>
        private void CheckStartStop_daCenter()
        {
            try
            {
                CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
                FrequencySpan.UiVal = StopFrequency.UiVal - StartFrequency.UiVal;
            }
            catch (SystemException) { }
        }

        /// <summary>
        /// Lays out plotterARP and gridCP for the current EnableTableCP mode. Lowercase gridCP_x
        /// and gridCP_y are the grid's width and height. Uppercase gridCP_X and gridCP_Y are its
        /// location.
        /// </summary>
        private void ResizePlotterPanorama()
        {
            int w_plotter = 654;

            int plotter_X = 17;
            int plotter_Y = 100;

            int plotter_W = 14;
            int plotter_H = 345;

            int gridCP_x = 193;
            int gridCP_y = 240;

            int gridCP_X = 632;
            int gridCP_Y = 124;

            int temp;

            // Gestione Disable Table
            switch (EnableTableCP)
            {
                case CP_Table.Disable:
                    w_plotter = 654;
                    break;

                case CP_Table.Small:
                case CP_Table.MaxTab:
                    w_plotter = 490;
                    gridCP_x = 190;
                    gridCP_X = 485;
                    break;

                case CP_Table.Large:
                    gridCP_x = 672;
                    gridCP_X = 3;
                    break;
            }

            // Exange values with H and W
            temp = plotter_W;
            plotter_W = plotter_H;
            plotter_H = temp;
        
            // Update Parameters
            plotterARP.Location = new Point(plotter_X, plotter_Y);
            plotterARP.Size = new Size(w_plotter, plotter_W);

            gridCP.Location = new Point(gridCP_X, gridCP_Y);
            gridCP.Size = new Size(gridCP_x, gridCP_y);


            // Disable shows only the plotter. Small shows the plotter and the grid. Large shows
            // the grid alone. MaxTab shows the grid with plotRad. lblCPTime ends up visible in
            // every case.
            switch (EnableTableCP)
            {
                case CP_Table.Disable:
                    gridCP.Visible = false;

                    plotRad.Visible = false;
                    lblCPTime.Visible = false;

                    lblCPTime.Visible = true;

                    plotterARP.Visible = true;
                    break;

                case CP_Table.Small:
                    gridCP.Visible = true;
                    lblCPTime.Visible = true;
                    plotRad.Visible = false;
                    plotterARP.Visible = true;

                    break;

                case CP_Table.Large:
                    gridCP.Visible = true;
                    lblCPTime.Visible = true;
                    plotterARP.Visible = false;
                     plotRad.Visible = false;
                    break;
                case CP_Table.MaxTab:
                    gridCP.Visible = true;
                    lblCPTime.Visible = true;
                    plotterARP.Visible = false;
                    plotRad.Visible = true;
                    break;
            }
        }

        //---------- Preset -----------

        private void CheckPresetDirectory()
        {
            // Directory.CreateDirectory also creates any missing parent folders of
            // DefaultPresetDir.
            if (!System.IO.Directory.Exists(DefaultPresetDir))
            {
                System.IO.Directory.CreateDirectory(DefaultPresetDir);
            }
        }

        /// <summary>
        /// Counts only .xml files whose name starts with "ARP_Preset", the names SavePreset builds,
        /// while GetPresetFileList returns every .xml file.
        /// </summary>
        private int GetPresetCount()
        {
            int numpreset = 0;
            DirectoryInfo di = new DirectoryInfo(DefaultPresetDir);
            foreach (var fi in di.EnumerateFiles("*.xml"))
            {
                // String.StartsWith with a single string argument compares case-sensitively using
                // the current culture.
                if (fi.Name.StartsWith("ARP_Preset"))
                {
                    numpreset++;
                }
            }

            return numpreset;
        }

        /// <summary>
        /// Returns bare file names without paths, in enumeration order. LoadPresetFile joins a
        /// chosen name back onto DefaultPresetDir.
        /// </summary>
        private List<string> GetPresetFileList()
        {
            List<string> filelist = new List<string>();

            DirectoryInfo di = new DirectoryInfo(DefaultPresetDir);
            foreach (var fi in di.EnumerateFiles("*.xml"))
            {
                filelist.Add(fi.Name);
            }

            return filelist;
        }

        /// <summary>
        /// Loads a preset by file name from DefaultPresetDir. flagWaitLoad is raised, followed by a
        /// 200 ms pause, before the settings file is read. The flag is cleared only after the
        /// limits check, the plot initialization and the redraw request have run. saveIfexception
        /// is passed straight through to SwSettingsLoad.
        /// </summary>
        private void LoadPresetFile(string filename, bool saveIfexception)
        {
            // change load flag
            flagWaitLoad = true;

            // wait other thread
            Thread.Sleep(200);
            // get full path
            string fullpathfile = Path.Combine(DefaultPresetDir, filename);
            // load xml file
            SwSettingsLoad(fullpathfile, saveIfexception, false);
            // check for limits
            SwSettingsCheck();

            // init plot
            InitPlotCb(true);

            // RedrawGrid is marshalled to the plotter's UI thread when called from another thread.
            // BeginInvoke queues the call without waiting for it to finish.
            if (plotterARP.InvokeRequired)
            {
                plotterARP.BeginInvoke((Delegate)(new MethodInvoker(() => plotterARP.RedrawGrid())));
            }
            else
            {
                plotterARP.RedrawGrid();
            }

            flagWaitLoad = false;
            // Argument 0 matches no case in MenuFreqButton, so the frequency captions are
            // refreshed with no parameter selected.
            LoadMenuFreqCb(0);

        }

        /// <summary>
        /// Shows the preset chooser centered on this form. For example, a form 800 wide and a
        /// dialog 400 wide give x = 200. Only an OK result loads the selected file, with
        /// saveIfexception false.
        /// </summary>
        private void LoadPreset()
        {
            PreseLoadForm Pform = new PreseLoadForm(GetPresetFileList(), DefaultPresetDir);

            Pform.SetPosition(new Point(Width / 2 - Pform.Width / 2, Height / 2 - Pform.Height / 2));

            if (Pform.ShowDialog() == DialogResult.OK)
            {
                
                LoadPresetFile(Pform.SelectedPresetFname, false);
            }
        }

        /// <summary>
        /// Suggests a name numbered by the current count of ARP_Preset files, zero-padded to four
        /// digits. For example, 3 existing presets give "ARP_Preset_0003". The name the user
        /// confirms gets ".xml" appended and is written by SwSettingsSave.
        /// </summary>
        private void SavePreset()
        {
            int numpreset = GetPresetCount();


            string defaultname = string.Format("ARP_Preset_{0}", numpreset.ToString("0000"));
            PresetNameForm PNform = new PresetNameForm(DefaultPresetDir, defaultname);
            PNform.SetPosition(new Point(Width / 2 - PNform.Width / 2, Height/2 - PNform.Height / 2));
            if (PNform.ShowDialog() == DialogResult.OK)
            {
                string presetfile = Path.Combine(DefaultPresetDir, PNform.PresetName + ".xml");
                SwSettingsSave(presetfile);
               
            }
        }

        // --------------------------------------

        private string GetVnaModeName(VNAMode mode)
        {
            // Returns the enum member's name as text.
            return mode.ToString();
        }
        //----------------------------------------------------
        // Upper Menu - UTILITY

        private void LoadMenuUtility(int SelectedParameter)
        {
            labelMM.Text = "FILE";
            
            string assistantstatus = ViewAssistant ? "On" : "Off";

            DimmedButton(0);
            
            CurrentMenu = new Menu(
            "Preset", "",
            "Save", "",
                "", "",
            "Assistant", assistantstatus,
                "", "",
                "", "",
 
                MenuUtilityButton, MenuUtilityButton, MenuUtilityButton, MenuUtilityButton, MenuUtilityButton, MenuUtilityButton,
                Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);

            SelectedMenu = MenuList.UTILITY;

            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            // Clears the edit box and parameter label, because no utility button takes a typed
            // value. Focus then moves to the label.
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();

        }

            /// <summary>
            /// Returns 1 to block the assistant when the form has not finished loading, or when a
            /// knob is connected but its thread is not running. Otherwise it returns 0.
            /// </summary>
            private int verifyAssistantGO()
            {
                if (!FormLoaded) return 1;

                //se il Knob non è connesso non far partire l'assitant
                if (KnobConnected && !RunKnobThread) return 1;

                return 0;
            }

            /// <summary>
            /// Shows or starts the external assistant process. Every running process with the
            /// assistant's name is handled. A minimized window gets ActivateApp mode 1. A normal
            /// window gets mode 2, and this form is then brought forward. Other window states are
            /// only marked as viewed. If none is found, the executable is launched. Both paths set
            /// ViewAssistant true, then reload the FILE menu to refresh the On/Off caption. The
            /// method always returns 1, and on a SystemException the menu reload is skipped.
            /// </summary>
            private int ManageAssistant()
            {
                //se non abbiamo automazione non deve partire
                if (verifyAssistantGO() == 1) return 1;
                
                try
                {
                    var proc = Process.GetProcesses();
                    bool permission = false;
                    foreach (var p in proc)
                    {
                        if (p.ProcessName == "VectorAssistant")
                        {
                            FindWind wind = new FindWind();
                            // The window placement of the process's main window decides which
                            // activation mode is used.
                            var plc = wind.GetPlacement(p.MainWindowHandle);

                            if (plc.showCmd == FindWind.ShowWindowCommands.Minimized)
                            {
                                wind.ActivateApp("VectorAssistant", 1); // 1:Enabled
                            }
                            else if (plc.showCmd == FindWind.ShowWindowCommands.Normal)
                            {
                                wind.ActivateApp("VectorAssistant", 2); // 2: Disabled
                                ActivateFormVNA(); // porta in primo piano questo form
                            }
                            ViewAssistant = true;
                            permission = true;
                        }
                    }

                    // permission stays false only when no process with the assistant's name was
                    // found.
                    if (!permission)
                    {
                        string pippo = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86);
                        string filepath = Environment.GetEnvironmentVariable("VECTOR_ASSISTANT_DIR") ?? pippo + "\\RENSARA\\RENSARA PNA4500 Assistant";
                        // The assistant is started by its full path in its folder (VECTOR_ASSISTANT_DIR,
                        // else under Program Files (x86)).
                        Process.Start(new ProcessStartInfo() { WorkingDirectory = filepath, FileName = Path.Combine(filepath, "VectorAssistant.exe") });
                        ViewAssistant = true;
                    }
                    // ri-carica il menu in modalità ON/OFF
                    LoadMenuUtility(0);
                }
                catch (SystemException)
                {

                }

                return 1;
            }

            /// <summary>
            /// Stores the pressed button and dispatches it. Button 1 opens the preset menu, button
            /// 2 the save menu and button 4 the assistant. Buttons 3, 5 and 6 do nothing. The
            /// method always returns 0.
            /// </summary>
            private int MenuUtilityButton(int SelectedParameter)
            {
                SelectedButton = SelectedParameter;
                switch (SelectedParameter)
                {
                    case 1:
                        LoadMenuPreset(0);
                        break;

                    case 2:
                        LoadMenuSave(0);
                        break;

                    case 4:
                        ManageAssistant();
                        break;
                    case 5:
                        break;

                    case 6:
                        break;
                }
                return 0;
            }

            /// <summary>
            /// Builds the SAVE menu with print screen, CP table export, report, and a Back entry on
            /// button 6.
            /// </summary>
            private void LoadMenuSave(int SelectedParameter)
            {
                labelMM.Text = "SAVE";

                DimmedButton(0);

                CurrentMenu = new Menu(
                "Print screen", "",
                "ARP Table", "",
                "Report", "",
                "", "",
                "", "",
                "- Back -", "",
                MenuSaveButton, MenuSaveButton, MenuSaveButton, MenuSaveButton, MenuSaveButton, MenuSaveButton,
                Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);

                SelectedMenu = MenuList.SAVE;

                LoadMenu(CurrentMenu);
                ClearButtonUnderline();
                txtParamEdit.Text = "";
                lblParamName.Text = "";
                lblParamName.Focus();

            }

            /// <summary>
            /// Buttons 1 and 2 call StartOSK1(true) before their save dialogs, and button 3 goes
            /// straight to the report. Button 6 returns to the FILE menu, and the other buttons do
            /// nothing.
            /// </summary>
            private int MenuSaveButton(int SelectedParameter)
            {
                SelectedButton = SelectedParameter;
            

                switch (SelectedParameter)
                {
                    case 1:
                        StartOSK1(true);
                        SaveGraphics();
                        break;

                    case 2:
                        StartOSK1(true);
                        SaveTableCP();
                        break;

                    case 3:
                        SaveReport();
                        break;

                    case 6:
                        LoadMenuUtility(0);
                        break;
                }
                return 0;
            }

            /// <summary>
            /// Asks for a CSV path, defaulting to TraceDir when that folder exists and to
            /// DefaultTraceDir otherwise. Cancelling the dialog writes nothing.
            /// </summary>
            private void SaveTableCP()
            {
                // Create a New SaveFileDialog
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "csv files (*.csv)|*.csv";
              

                sfd.FileName = "ARP_CPtable";

                if (Directory.Exists(TraceDir))
                {
                    sfd.InitialDirectory = TraceDir;
                }
                else
                {
                    sfd.InitialDirectory = DefaultTraceDir;

                }
                

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    String pathfile = sfd.FileName;

                    SaveTblCP(pathfile);

                }
            }

            /// <summary>
            /// Builds the whole CSV in one string, then writes it with File.WriteAllText, which
            /// replaces any existing file. Metadata lines start with "!", and then come a column
            /// header line and one line per grid row. Any exception is reported in a message box
            /// titled "SaveTableCP".
            /// </summary>
            private void SaveTblCP(String pathfile)
            {
                try
                {
                String txtcsv = "!" +
                DeviceInfoHw.Company + " ," +
                DeviceInfoHw.NameProduct + " ," +
                DeviceInfoHw.SerialNumber + " ,2.0.50" + Environment.NewLine;

                System.DateTime d = System.DateTime.Now;
                // Each date and time part except the year is zero-padded to two digits. For
                // example, month 3 is written as "03".
                txtcsv += "!Date: " + d.Year + "/" + d.Month.ToString("00") + "/" + d.Day.ToString("00") + ", " +
                d.Hour.ToString("00") + ":" + d.Minute.ToString("00") + ":" + d.Second.ToString("00") + Environment.NewLine;

                txtcsv += "!ARP table: Center Freq MHz " + CenterFrequency.UiVal +
                ", Span Freq MHz " + FrequencySpan.UiVal +
                ",Last Degree:" + CP_Deg.UiVal +
                Environment.NewLine;

                       // The offset line records AntennaGain only while EnableAntennaOffset is
                       // set, and otherwise writes 0.
                       if (EnableAntennaOffset == true)
                       {
                       txtcsv += "!ARP Offset: " + AntennaGain.UiVal + Environment.NewLine;
                       }
                       else
                       {
                       txtcsv += "!ARP Offset: 0" + Environment.NewLine;
                       }

                       txtcsv += "!INFO: Antenna Name" + AntennaName + ", Operator " + Operator + Environment.NewLine;

                       txtcsv += "!CH, Freq(MHz), DG_" + CP_Deg.UiVal + "(dBm), " + Environment.NewLine;
                       txtcsv += "DIR,Freq,Lev,MAX,";
                       // The header labels the marker, frequency, level and MAX columns, then DG0
                       // to DG359, each followed by a comma, as the rows below.
                       for (int i = 0; i < 360; i++)
                       {
                       txtcsv += "DG" + i + ",";
                       }
                       txtcsv += Environment.NewLine;

             
                        // Rows whose first cell is empty are skipped. Within a kept row, every
                        // cell is written in grid order followed by a comma, so each line ends
                        // with a trailing comma like the header.
                        foreach (DataGridViewRow r in gridCP.Rows)
                        {
                            if (r.Cells[0].Value != null)
                            {
                                foreach (DataGridViewCell c in r.Cells)
                                {
                                    if (c.Value != null)
                                    {
                                        txtcsv += c.Value.ToString() + ",";
                                    }
                                    else
                                    {
                                        // A null cell becomes " ," so the following values stay in
                                        // their columns.
                                        txtcsv += " ,";
                                    }
                                }
                                txtcsv += Environment.NewLine;
                            }
                        }
                        File.WriteAllText(pathfile, txtcsv);
                    
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, "SaveTableCP", MessageBoxButtons.OK);
                }
            }

            /// <summary>
            /// Collects report details in InfoReport and stores ReportOperator and ReportLocation
            /// back into Operator and AntennaName. It then renders the graph to g00.png under
            /// DeviceInfoHw.FolderPath, builds the legend and degree header, and opens the report
            /// viewer. Cancelling the dialog does nothing, and any SystemException is swallowed.
            /// </summary>
            private void SaveReport()
            {
                try
                {
                    string LegendStr = "Legend\n\n";

                    string titelReport = string.Format("ANTENNA RADIATION PATTERN REPORT");

                    InfoReport IR = new InfoReport(titelReport ,AntennaName, Operator, true);

                
                    IR.SetPosition(new Point(Width / 2 - IR.Width / 2, Height / 2 - IR.Height / 2));

                    if (IR.ShowDialog() == DialogResult.OK)
                    {
                        Operator = IR.ReportOperator;
                        AntennaName = IR.ReportLocation;

                        string foldertemp = DeviceInfoHw.FolderPath;
                        string tempgraph = foldertemp + @"\g00.png";
                        string sintitle = DeviceInfoHw.NameProduct + "  " + "Report Ver 1.02";
                        string logopath = Path.GetDirectoryName(Application.ExecutablePath) + "\\logo.jpg";

                        string _degreestr = "";

                        GenerateGraphics(tempgraph);

                        // The legend lists only enabled markers among the first eight, each with
                        // the color name plotRad uses for that index.
                        for (int i = 0; i < 8; i++)
                        {
                            if (markers[i].Enabled)
                            {
                                LegendStr += "MK" + (i + 1) + " : " + plotRad.colorlist[i].Name + "\n";
                            }
                        }

                        //create degree string
                        for (int pp = 0; pp < 360; pp++)
                        {
                            if (pp % CP_StepDeg.UiVal == 0)
                            {
                                _degreestr += StringCentering(pp.ToString("000") + "°|", 7);
                            }
                      
                        }

                        ReportParamPan vectRep = new ReportParamPan(
                            sintitle,
                            "file:///" + logopath,
                            IR.ReportName,
                            "",
                            DateTime.Now.ToLongDateString(),
                            "file:///" + tempgraph,
                            IR.ReportNote,
                            IR.ReportOperator,
                            IR.ReportLocation,
                            string.Format("{0}MHz", CenterFrequency.UiVal.ToString(FREQ_FORMAT)),
                            string.Format("{0}MHz", FrequencySpan.UiVal.ToString(FREQ_FORMAT)),
                            CP_StepDeg.UiVal.ToString()+"°",
                            CP_TimeList[CP_Time.UiVal].ToString() + "sec",
                            LegendStr,
                            EnableAntennaOffset ? AntennaGain.UiVal.ToString() : "0", _degreestr
                            );

                        List<PanCPtable> lpan = GetScanReport();



                        // The viewer is given the Saves\Report subfolder of
                        // DeviceInfoHw.FolderPath as its data folder.
                        String datafolder = DeviceInfoHw.FolderPath + "\\Saves\\Report";

                        Form ReportViewerPan2 = new ReportViewerForm8(vectRep, lpan, EnableOnScreenKeyboard, datafolder);
                        ReportViewerPan2.ShowDialog();

                    }
                }
                catch (SystemException)
                {
                }
            }

            /// <summary>
            /// Left-pads s with underscores up to desiredLength characters, and returns longer
            /// strings unchanged. For example, "5|" with length 7 becomes "_____5|".
            /// </summary>
            public  string StringCentering(string s, int desiredLength)
            {
                string paddedString = s.PadLeft(desiredLength, '_');
                int padLength = paddedString.Length;
                return paddedString;
            }

            /// <summary>
            /// Turns each grid row into a PanCPtable for the report. Starting at the column
            /// returned by SearchIndexCPgrid(0), every CP_StepDeg-th cell is sampled. With step 30,
            /// these are the cells at offsets 0, 30, 60 and so on from that column. Each sample is
            /// padded to 7 characters as in the header. Rows with an empty first cell are left out.
            /// Columns 3 and 4 become "" when null, and column 2 is not used.
            /// </summary>
            private List<PanCPtable> GetScanReport()
            {
                List<PanCPtable> Lista = new List<PanCPtable>();

                string degreeStr = "";
                int indcou = 0;
                

                // search first indice degree
                int _indIdx = SearchIndexCPgrid(0);

                foreach (DataGridViewRow r in gridCP.Rows)
                {
                    degreeStr = "";

                    indcou = 0;
                    // indcou counts from the starting column, so the sampling lines up with the
                    // degree header in SaveReport, which also starts at 0.
                    for (int i = _indIdx; i < r.Cells.Count; i++)
                    {
                        if (indcou % CP_StepDeg.UiVal == 0)
                        {
                            if (r.Cells[i].Value != null)
                            {
                                degreeStr += StringCentering(r.Cells[i].Value.ToString() + "|", 7);
                            }
                            else
                            {
                                // An empty cell still yields a padded "|" so later values stay
                                // aligned under their degree labels.
                                degreeStr += StringCentering("|", 7);
                            }
                        }
                        indcou++;
                    }

                    if (r.Cells[0].Value != null)
                    {
                        Lista.Add(
                        new PanCPtable(
                            r.Cells[0].Value.ToString(),
                            r.Cells[1].Value.ToString(),
                            r.Cells[3].Value == null ? "" : r.Cells[3].Value.ToString(),
                            r.Cells[4].Value == null ? "" : r.Cells[4].Value.ToString(),
                              "",
                            degreeStr,
                              ""
                              ));
                    }
                }

                return Lista;
            }

        /// <summary>
        /// Builds a menu with six blank buttons that all route to MenuPowerButton. SelectedMenu is
        /// set only after the initial button call.
        /// </summary>
        private void LoadMenuPower(int SelectedParameter)
        {
            labelMM.Text = "---";

            DimmedButton(0);
            CurrentMenu = new Menu(
                "", "",
                "", "",
                "", "",
                "", "",
                "", "",
                "", "",
                MenuPowerButton, MenuPowerButton, MenuPowerButton, MenuPowerButton, MenuPowerButton, MenuPowerButton,
                Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);

            LoadMenu(CurrentMenu);
            MenuPowerButton(SelectedParameter);

            SelectedMenu = MenuList.POWER;
        }

            /// <summary>
            /// Only records the button, focuses txtParamEdit and selects its text when nothing is
            /// selected. No case performs any other action, and the method always returns 0.
            /// </summary>
            private int MenuPowerButton(int SelectedParameter)
            {
                SelectedButton = SelectedParameter;

                ActiveControl = txtParamEdit;
                switch (SelectedParameter)
                {
                    case 1:
                        break;

                    case 2:
                        break;

                    case 3:
                        break;

                    case 4:
                        break;

                    case 5:
                        break;

                    case 6:
                        break;
                }

                if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
                return 0;
            }

            /// <summary>
            /// Maps DisableOffsetFreq to a status label. 0 means all enabled, 1 means frequency
            /// disabled and 2 means level disabled. Any other value keeps the default text.
            /// </summary>
            private string TaraturaEnabled()
            {
                string tempst = "All Disalble";
                switch (DisableOffsetFreq)
                {
                    case 0: tempst = "All Enable";
                        break;

                    case 1:
                        tempst = "Disable Freq";
                        break;

                    case 2:
                        tempst = "Disable Lev";
                        break;
                }
                return tempst;
            }
            //--------------------------------------------------------------
            // Upper Menu - FREQUENCY

            private void LoadMenuFreq(int SelectedParameter)
            {
                labelMM.Text = "FREQ";

                DimmedButton(0);

                CurrentMenu = new Menu(
                                "Start Freq.", string.Format("{0}MHz", StartFrequency.UiVal.ToString(FREQ_FORMAT)),
                                "Stop Freq.", string.Format("{0}MHz", StopFrequency.UiVal.ToString(FREQ_FORMAT)),
                                "Center Freq.", string.Format("{0}MHz", CenterFrequency.UiVal.ToString(FREQ_FORMAT)),
                                "Freq. Span", string.Format("{0}MHz", FrequencySpan.UiVal.ToString(FREQ_FORMAT)),
                                "", "",
                                "", "",
                                MenuFreqButton, MenuFreqButton, MenuFreqButton, MenuFreqButton, MenuFreqButton, MenuFreqButton,
                                Fnull, ManageAssistant, Fnull, Fnull, Fnull, FreqParamUp, FreqParamDown, EnterFreqIncrStep, Fnull, Fnull);

                LoadMenu(CurrentMenu);

                MenuFreqButton(SelectedParameter);

                SelectedMenu = MenuList.FREQ;

                
            }

            /// <summary>
            /// Raises AutoTaraturaGO and ForceSendSweepTable together, and does nothing else here.
            /// </summary>
            private void AttivaAutoTaratura()
            {

                    AutoTaraturaGO = true;
                    ForceSendSweepTable = true;

            }

            /// <summary>
            /// Shows the selected frequency parameter, or its step when SetIncrFlg is set, in
            /// txtParamEdit. It binds EnterFunction to the matching Set* handler and KnobFunction
            /// to the matching *Incr handler. Because each Enter setter calls LoadMenuFreq with its
            /// own button, which comes back here, the box shows the new value after every entry.
            /// Buttons 5 and 6 bind nothing.
            /// </summary>
            private int MenuFreqButton(int SelectedParameter)
            {
                SelectedButton = SelectedParameter;

                ActiveControl = txtParamEdit;

                switch (SelectedParameter)
                {
                    case 1: //Start Frequency
                        if(SetIncrFlg == false)
                        {
                            lblParamName.Text = "Start Freq.";
                            txtParamEdit.Text = string.Format("{0}MHz", StartFrequency.UiVal.ToString(FREQ_FORMAT));
                        }
                        else
                        {
                            lblParamName.Text = "Start Freq. Step";
                            txtParamEdit.Text = string.Format("{0}MHz", StartFrequency.IncrStep.ToString(FREQ_FORMAT));
                        }

                        // Start entries are now parsed by SetFreqStart, and knob turns go to
                        // SetFreqStartIncr.
                        CurrentMenu.EnterFunction = SetFreqStart;
                        CurrentMenu.KnobFunction = SetFreqStartIncr;
                        SetButtonUnderline(SelectedParameter);
                        break;

                    case 2: //Stop Frequency
                        if (SetIncrFlg == false)
                        {
                            lblParamName.Text = "Stop Freq.";
                            txtParamEdit.Text = string.Format("{0}MHz", StopFrequency.UiVal.ToString(FREQ_FORMAT));
                        }
                        else
                        {
                            lblParamName.Text = "Stop Freq. Step";
                            txtParamEdit.Text = string.Format("{0}MHz", StopFrequency.IncrStep.ToString(FREQ_FORMAT));
                        }
                        CurrentMenu.EnterFunction = SetFreqStop;
                        CurrentMenu.KnobFunction = SetFreqStopIncr;
                        SetButtonUnderline(SelectedParameter);
                        break;

                    case 3: //Center Frequency
                        if (SetIncrFlg == false)
                        {
                            lblParamName.Text = "Center Freq.";
                            txtParamEdit.Text = string.Format("{0}MHz", CenterFrequency.UiVal.ToString(FREQ_FORMAT));
                        }
                        else
                        {
                            lblParamName.Text = "Center Freq. Step";
                            txtParamEdit.Text = string.Format("{0}MHz", CenterFrequency.IncrStep.ToString(FREQ_FORMAT));
                        }

                        CurrentMenu.EnterFunction = SetFreqCenter;
                        CurrentMenu.KnobFunction = SetCenterFreqIncr;
                        SetButtonUnderline(SelectedParameter);

                        break;

                    case 4: //Span Frequency
                        if (SetIncrFlg == false)
                        {
                            lblParamName.Text = "Freq. Span";
                            txtParamEdit.Text = string.Format("{0}MHz", FrequencySpan.UiVal.ToString(FREQ_FORMAT));
                        }
                        else
                        {
                            lblParamName.Text = "Freq. Span Step";
                            txtParamEdit.Text = string.Format("{0}MHz", FrequencySpan.IncrStep.ToString(FREQ_FORMAT));
                        }

                        CurrentMenu.EnterFunction = SetFreqSpan;
                        CurrentMenu.KnobFunction = SetFreqSpanIncr;
                        SetButtonUnderline(SelectedParameter);
                        break;

                    case 5: // --- 
                        break;

                    case 6:
                        break;
                }

                // Selecting the whole text lets the next typed number replace the displayed value.
                if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();

                return 0;
            }

    }

}
