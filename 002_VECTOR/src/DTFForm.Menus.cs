/*
 * Builds the DTF form's soft-key menus and handles their button presses. Each LoadMenu… method
 * builds a Menu from twelve texts, six button handlers and a list of function slots, records
 * SelectedMenu, hands it to LoadMenu and resets the parameter edit box. A handler gets the pressed
 * button number and then opens another menu, changes a setting, or sets CurrentMenu.EnterFunction
 * and KnobFunction so that later typed or knob input reaches a Set… method, which stores the value
 * and rebuilds its menu. The mode methods close the form with an id in NewInstrumentModeId.
 * ManageAssistant brings up or starts the external VectorAssistant process.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;

namespace VECTOR
{
	/// <summary>
	/// -------------------------------------------------------------
	/// Class: DTFForm
	/// Description:
	/// GUI for DTF
	/// -------------------------------------------------------------
	/// </summary>

	public partial class DTFForm : System.Windows.Forms.Form, IRemoteCmd
	{
		#region METHODS     
        #region MODE
        /// <summary>
        /// Builds page "1/2" of the MODE menu. SelectedParameter is not read; the menu always opens
        /// with no button underlined.
        /// </summary>
        private void LoadMenuMode2(int SelectedParameter)
		{
			labelMM.Text = "MODE";

			// Only buttons 1, 2, 3 and 6 get MenuModeButton_2, and buttons 4 and 5 get Fnull.
			// Through this menu the handler therefore sees 1, 2, 3 or 6. SetupParamUp and
			// SetupParamDown fill the up/down slots that other menus use for their own step
			// functions.
			CurrentMenu = new Menu
				(LoadMenuOption("ARP", DeviceInfoHw.option1, 4, 1),
				"Antenna Radiation\n\r         Pattern",
				LoadMenuOptionPan("TETRA", 2),
                LoadMenuOptionPan("Measurement", 2),
				LoadMenuOptionPan("PANORAMA", 3),
                LoadMenuOptionPan("Measurement", 3),
				"", "", "", "", "- Mode -", "1/2", 
				MenuModeButton_2, 
				MenuModeButton_2,
				MenuModeButton_2,
				Fnull,
                Fnull,
				MenuModeButton_2,
				Fnull,
                ManageAssistant,
				Fnull,  Fnull,  Fnull,  SetupParamUp, SetupParamDown, Fnull, Fnull, Fnull);
            
			// The underline is cleared before LoadMenu shows the new buttons. The edit box and
			// label are then blanked and focus moves to the label, so no earlier edit field stays
			// active.
			SelectedMenu = MenuList.MODE;
			ClearButtonUnderline();
			LoadMenu(CurrentMenu);
			txtParamEdit.Text = "";
			lblParamName.Text = "";
			lblParamName.Focus();
        
		}
       

                
		/// <summary>
		/// Handles the MODE menu buttons. It calls FoundPan500 before every choice, then either
		/// passes the button to SetModeWork or returns to the first mode page. Afterwards it
		/// restyles the six buttons so that only the pressed one is underlined. It returns whatever
		/// SetModeWork returned, or 0 for the back button.
		/// </summary>
		private int MenuModeButton_2(int btn)
		{
			int Ret = 0;
			SelectedButton = btn;
			bool SelectAfterLoadMenu = false;

            FoundPan500(); 
					
			// Buttons below 6 are offset by five into SetModeWork's numbering: button 1 becomes 6
			// and button 3 becomes 8. SetModeWork can also set SelectAfterLoadMenu through the ref
			// argument.
			if (btn < 6)
			{
				Ret = SetModeWork(btn+5, ref SelectAfterLoadMenu);
			}
			else
			{
                // Button 6 (and any higher number) goes back to LoadMenuMode1 and drops any
                // underline.
                LoadMenuMode1(0);
				ClearButtonUnderline();
			}

			// Every font is built from btn1.Font1 with an explicit style. The style always ends up
			// Bold, plus Underline only on the button equal to btn. A press of 3, for example,
			// leaves btn3 underlined and btn1, btn2, btn4, btn5 and btn6 plain bold.
			btn1.Font1 = (btn == 1) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
			btn2.Font1 = (btn == 2) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
			btn3.Font1 = (btn == 3) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
			btn4.Font1 = (btn == 4) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
			btn5.Font1 = (btn == 5) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
			btn6.Font1 = (btn == 6) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
			// This runs only when SetModeWork asked for it. It comes after the font loop so that
			// the loop's per-button styling does not override it.
			if (SelectAfterLoadMenu) SetButtonUnderline(0);
			return Ret;
		}
		/// <summary>
		/// Each of these methods stores one distinct id: VNA 0, radiation pattern 1, SA 2, PM 3,
		/// GPS map 4, DTF 5, TETRA 6, TETRA 5 MHz 7. It then sets DialogResult, which for a form
		/// shown with ShowDialog closes it. The caller reads NewInstrumentModeId afterwards.
		/// </summary>
		private void LoadVNAMode()
		{
			this.NewInstrumentModeId = 0;
			this.DialogResult = DialogResult.OK;
		}

		private void LoadSAMode()
		{
			NewInstrumentModeId = 2;
			this.DialogResult = DialogResult.OK;
		}

		private void LoadRadPatternMode()
		{
			NewInstrumentModeId = 1;
			this.DialogResult = DialogResult.OK;
		}

		private void LoadTetraMode()
		{
			NewInstrumentModeId = 6;
			this.DialogResult = DialogResult.OK;
		}

		private void LoadPMMode()
		{
			NewInstrumentModeId = 3;
			this.DialogResult = DialogResult.OK;
		}

		private void LoadGPSMapMode()
		{
			NewInstrumentModeId = 4;
			this.DialogResult = DialogResult.OK;
		}

		private void LoadDTFMode()
		{
			NewInstrumentModeId = 5;
			this.DialogResult = DialogResult.OK;
		}

		private void LoadTetra5MHz()
		{
			NewInstrumentModeId = 7;
			this.DialogResult = DialogResult.OK;
		} 
        #endregion MODE

        #region UTILITY
		/// <summary>
		/// Builds the FILE menu. The Assistant button and its On/Off state are only shown when
		/// DeviceInfoHw.Company is "RENSARA"; otherwise those texts are empty.
		/// </summary>
		private void LoadMenuUtility(int SelectedParameter)
		{
			labelMM.Text = "FILE";
            DimmedButton(0);
			// The On/Off text is read only when the menu is built. That is why ManageAssistant
			// rebuilds this menu after it changes ViewAssistant.
			string t = (ViewAssistant ? "On" : "Off");

			// Button 1 opens presets, button 2 opens Save, and button 4 is the Assistant button,
			// whose second text shows t. Every menu in this file passes ManageAssistant in the
			// same slot after its six handlers.
			CurrentMenu = new Menu
				("Preset",
				"",
				"Save", "", "", "",
				(DeviceInfoHw.Company == "RENSARA") ? "Assistant" : "",
                (DeviceInfoHw.Company == "RENSARA") ? t : "", "", "",
				"", "",
				MenuUtilityButton,
				MenuUtilityButton,
				MenuUtilityButton,
				MenuUtilityButton,
				MenuUtilityButton,
				MenuUtilityButton,
                Fnull,
                ManageAssistant,
				Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);

			SelectedMenu = MenuList.UTILITY;
			LoadMenu(CurrentMenu);

			ClearButtonUnderline();
			txtParamEdit.Text = "";
			lblParamName.Text = "";
			lblParamName.Focus();
		}

        /**
        * \return \c int
        * \retval 0 OK
        * \retval 1 NOK
        * verify Form loaded and not in Knob control mode
        */
        private int verifyAssistantGO()
        {
            if (!FormLoaded) return 1;
            else
            {
                // When a knob is connected, the assistant is allowed only while the knob thread is
                // running.
                if (KnobConnected && !RunKnobThread) return 1;
                return 0;
            }
        }

        /**
        * Run new instance of Assistant if not running
        */
        private int ManageAssistant()
        {
            // The assistant is handled only for the "RENSARA" company. For any other company this
            // method does nothing and returns 1.
            if (DeviceInfoHw.Company == "RENSARA")
            {
                try
                {
                    // If the form is not loaded, or the knob check fails, the method returns
                    // before any process is touched or the menu rebuilt.
                    if (verifyAssistantGO() == 1) return 1;

                    // Every process named VectorAssistant is handled, so with several instances
                    // running each one is activated in turn.
                    System.Diagnostics.Process[] RunProc = System.Diagnostics.Process.GetProcesses();
                    bool found = false;

                    foreach (System.Diagnostics.Process p in RunProc)
                    {
                        if (p.ProcessName == "VectorAssistant")
                        {
                            VECTOR.FindWind wind = new FindWind();
                            VECTOR.FindWind.WINDOWPLACEMENT wp;

                            // The window state picks the activation argument: 1 for a minimized
                            // window, 2 for a normal one. Only the normal case also calls
                            // ActivateFormDTF. Any other state, such as maximized, is not
                            // activated but still counts as found.
                            wp = wind.GetPlacement(p.MainWindowHandle);

                            if (wp.showCmd == VECTOR.FindWind.ShowWindowCommands.Minimized)
                                wind.ActivateApp("VectorAssistant", 1);
                            else if (wp.showCmd == VECTOR.FindWind.ShowWindowCommands.Normal)
                            {
                                wind.ActivateApp("VectorAssistant", 2);
                                this.ActivateFormDTF();
                            }

                            // ViewAssistant becomes true whenever an instance exists, whatever its
                            // window state.
                            ViewAssistant = true;
                            found = true;
                        }
                    }

                    // No running instance was found, so the assistant is started from its folder
                    // (VECTOR_ASSISTANT_DIR, else its install folder under Program Files (x86)),
                    // with that folder as the working directory.
                    if (!found)
                    {
                        // The environment variable is used only when it is defined, because ??
                        // replaces null only.
                        string s = Environment.GetEnvironmentVariable("VECTOR_ASSISTANT_DIR") ?? System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) +
                            "\\RENSARA\\RENSARA PNA4500 Assistant";

                        System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                        startInfo.WorkingDirectory = s;
                        startInfo.FileName = System.IO.Path.Combine(s, "VectorAssistant.exe");
                        System.Diagnostics.Process.Start(startInfo);

                        ViewAssistant = true;
                    }
                    // The FILE menu is rebuilt here so that the Assistant text shows the new
                    // ViewAssistant. Because of this, a successful call leaves the FILE menu on
                    // screen even when it was triggered from another menu.
                    LoadMenuUtility(0);
                }
                catch (SystemException)
                {
                }
            }

            // The result is 1 on every path, including after an exception. The caller cannot tell
            // from it whether the assistant was shown or started.
            return 1;
        }

        /**
         * Selezione menu nellla finestra Utility
         */
		private int MenuUtilityButton(int SelectedParameter)
		{
			SelectedButton = SelectedParameter;
			
			// Button 3 has no case. Buttons 5 and 6 are accepted and ignored, and any other number
			// falls through. The handler always returns 0.
			switch (SelectedParameter)
			{
                case 1: LoadMenuPreset(0);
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
        #endregion UTILITY

        /// <summary>
        /// Builds the SAVE menu: print screen, trace, report, Operator and Site (each showing its
        /// current value as the second text) and Back. SelectedParameter is not read.
        /// </summary>
        private void LoadMenuSave(int SelectedParameter) {
            labelMM.Text = "SAVE";
            DimmedButton(0);

            CurrentMenu = new Menu
                ("Print screen",
                "",
                "Trace", "",
                "Report", "",
                "Operator", OperatorName,
                "Site", Site,
                "- Back -", "",
                MenuSaveButton,
                MenuSaveButton,
                MenuSaveButton,
                MenuSaveButton,
                MenuSaveButton,
                MenuSaveButton,
                Fnull,
                ManageAssistant,
                Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);

            SelectedMenu = MenuList.SAVE;
            LoadMenu(CurrentMenu);

            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        /**
        * Save Menu
        */
        private int MenuSaveButton(int SelectedParameter) {
            SelectedButton = SelectedParameter;
            switch (SelectedParameter) {
                
                case 1: StartOSK1(true);
                    SaveGraphics();
                    break;

                case 2: StartOSK1(true);
                    SaveTrace();
                    break;

                case 3:
                    SaveReport();
                    break;

                case 4:
                    lblParamName.Text = "Operator";
                    // A box already showing "---" is left as it is. Any other content is replaced
                    // by the stored operator name before editing.
                    if (txtParamEdit.Text != "---") txtParamEdit.Text = OperatorName;
                    this.ActiveControl = txtParamEdit;
                    // From now on, Enter in the edit box calls SaveOperator. The text is selected
                    // so that typing replaces it, and the button stays underlined while editing.
                    CurrentMenu.EnterFunction = SaveOperator;
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    SetButtonUnderline(4);
                    StartOSK1(true);
                    break;

                case 5:
                    lblParamName.Text = "Site";
                    if (txtParamEdit.Text != "---") txtParamEdit.Text = Site;
                    this.ActiveControl = txtParamEdit;
                    CurrentMenu.EnterFunction = SaveSite;
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    SetButtonUnderline(5);
                    StartOSK1(true);
                    break;

                case 6:
                    LoadMenuUtility(0);             // Return
                    break;
            }
            return 0;
        }
       
        /// <summary>
        /// The coefficient is ignored. Whatever text is in the edit box, even empty, becomes the
        /// operator name. The SAVE menu is then rebuilt so that button 4 shows the new value.
        /// </summary>
        private int SaveOperator(double coeff) {
            OperatorName = txtParamEdit.Text;
            LoadMenuSave(0);
            return 0;
        }

        /// <summary>
        /// Same pattern as SaveOperator, for the site text shown on button 5.
        /// </summary>
        private int SaveSite(double coeff) {
            Site = txtParamEdit.Text;
            LoadMenuSave(0);
            return 0;
        }
        #region POWER
        private void LoadMenuPower(int SelectedParameter) {
            labelMM.Text = "POWER";
            DimmedButton(0);
            // Only button 1 (Output Level) has a text. PowerParamUp and PowerParamDw fill the
            // up/down slots.
            CurrentMenu = new Menu
                ("Output Level",
                FormatPowerLevel(OutputPower.UiVal),
                "", "", "", "","", "", "", "", "", "",
                MenuPowerButton,
                MenuPowerButton,
                MenuPowerButton,
                MenuPowerButton,
                MenuPowerButton,
                MenuPowerButton,
                Fnull,
                ManageAssistant,
                Fnull, Fnull, Fnull, PowerParamUp, PowerParamDw, Fnull, Fnull, Fnull);

            SelectedMenu = MenuList.POWER;
            // The underline is set before LoadMenu. MenuPowerButton then prepares the edit box for
            // the requested button. With 0 no case matches, and only SelectedButton and focus
            // change.
            SetButtonUnderline(SelectedParameter);
            LoadMenu(CurrentMenu);
            MenuPowerButton(SelectedParameter);
        }

        private int MenuPowerButton(int SelectedParameter) {
            SelectedButton = SelectedParameter;
            this.ActiveControl = txtParamEdit;
            switch (SelectedParameter) {
                case 1:
                    lblParamName.Text = "Output Level";
                    txtParamEdit.Text = FormatPowerLevel(OutputPower.UiVal);
                    // Enter goes to SetPowerLevel and knob steps go to SetPowerLevelIncr, both
                    // while button 1 is selected.
                    CurrentMenu.EnterFunction = SetPowerLevel;
                    CurrentMenu.KnobFunction = SetPowerLevelIncr;
                    SetButtonUnderline(SelectedParameter);
                    txtParamEdit.SelectAll();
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
            return 0;
        }
        #endregion POWER
        #region LOAD/SAVE PRESET
		private void LoadMenuPreset(int SelectedParameter)
		{
            labelMM.Text = "PRESET";
            DimmedButton(0);
  
            CurrentMenu = new Menu("Load", "",
                "Save", "", 
                "" , "","","","","",
                "- Back -", "",
                MenuPresetButton,
                MenuPresetButton,
                MenuPresetButton,
                MenuPresetButton,
                MenuPresetButton,
                MenuPresetButton,
                Fnull,
                 ManageAssistant,
                Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.SAVE;
			LoadMenu(CurrentMenu);
			ClearButtonUnderline();
			txtParamEdit.Text="";
			lblParamName.Text="";
			lblParamName.Focus();
        }

		/// <summary>
		/// Button 1 loads a preset, button 2 saves one, and button 6 returns to FILE. All other
		/// buttons do nothing.
		/// </summary>
		private int MenuPresetButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            switch (SelectedParameter)
            {
                case 1:
                    LoadPreset();
                    
                    break;

                case 2:
                    SavePreset();
                    break;
                case 6:
                    LoadMenuUtility(0);
                    break;
			}
			return 0;
		}
        #endregion LOAD/SAVE PRESET
        #region CW
        /// <summary>
        /// Builds the CW DBG menu. Button 1 reads "Disable" while CwDbgFlg is set and "Enable"
        /// otherwise. Button 2 shows the stop point index. Only buttons 1 and 2 have handlers, and
        /// CwIdxUp and CwIdxDw fill the up/down slots. It always returns 0.
        /// </summary>
        private int LoadMenuCw(int SelectedParameter) {
            
            labelMM.Text = "CW DBG";
            string s = CwDbgFlg ? "Disable" : "Enable";

            DimmedButton(0);

            CurrentMenu = new Menu
                ( s,
                  "",
                 "Stop Point Idx", string.Format("{0}", CwStopPointIdx.UiVal.ToString()),
                 "", "","","","","","","",
                 MenuCwButton,
                 MenuCwButton,
                 Fnull,
                 Fnull,
                 Fnull,
                 Fnull,
                 Fnull,
                 ManageAssistant,
                 Fnull, Fnull, Fnull, CwIdxUp, CwIdxDw, Fnull, Fnull, Fnull);

            // MenuCwButton runs on the freshly loaded menu so that the edit box matches
            // SelectedParameter. SelectedMenu is set only after that call.
            LoadMenu(CurrentMenu);
            MenuCwButton(SelectedParameter);
            SelectedMenu = MenuList.CW_DBG;
            
            return 0;
        }

        /// <summary>
        /// This handler does not set SelectedButton. CwIdxUp and CwIdxDw act only when
        /// SelectedButton is already 2.
        /// </summary>
        private int MenuCwButton(int SelectedParameter) {
            switch (SelectedParameter) {
                case 1:
                    // Toggling flags the measurement for a refresh (SetMeasFlag) and rebuilds the
                    // menu with 0. The default branch then blanks the edit box, and the button 1
                    // text flips.
                    CwDbgFlg = !CwDbgFlg;
                    SetMeasFlag = true;
                    LoadMenuCw(0);

                    break;
                case 2:
                    lblParamName.Text = "CW POINT IDX";
                    txtParamEdit.Text = string.Format("{0}", CwStopPointIdx.UiVal.ToString());
                    CurrentMenu.EnterFunction = SetCwStopPointIdx;
                    CurrentMenu.KnobFunction = SetCwStopPointIdxIncr;

                    SetButtonUnderline(SelectedParameter);
                    break;

                default:
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    break;
            }
            // Focus and select-all are applied only for the index editor, so button 1 and the
            // default case leave focus where it is.
            if (SelectedParameter == 2) {
                this.ActiveControl = txtParamEdit;
                txtParamEdit.SelectAll();
            }

            return 0;
        }

        /// <summary>
        /// Handles Enter for the stop point index. The coefficient is ignored. The number extracted
        /// from the edit text must be a whole number from 0 up to SweepPointN.UiVal minus one. With
        /// 201 points, 200 is accepted and 201 shows the warning.
        /// </summary>
        private int SetCwStopPointIdx(double coeff) {
            string s1 = "";
            double dd = 0;

            // When no number can be extracted, nothing is stored and the menu is rebuilt, which
            // puts the current value back in the edit box.
            if (ExtractNumFromString(txtParamEdit.Text, out s1)) {
                try {
                    // Convert.ToInt32 throws on text that is not an integer, such as "3.5". The
                    // catch then returns without storing anything or rebuilding the menu.
                    dd = Convert.ToInt32(s1);
                    if (dd < 0 || dd >= SweepPointN.UiVal) {
                        string str1 = string.Format("Please select a value between 0 and {0}", SweepPointN.UiVal.ToString());
                        MessageBox.Show(str1, "Warning",
                                  MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // After the warning, the method returns without rebuilding the menu, so
                        // the rejected text stays in the edit box.
                        return 0;
                    }
                    else {
                        // Convert.ToUInt16 throws for values above 65535. That case also ends in
                        // the catch with nothing stored.
                        CwStopPointIdx.UiVal = Convert.ToUInt16(dd);
                        SetMeasFlag = true;
                    }
                }
                catch (Exception) {
                    return 0;
                }
            }
            LoadMenuCw(2);
            return 0;
        }

        /// <summary>
        /// Knob and key steps go through the index's own Incr. The display is then refreshed via
        /// LoadMenuCwCb(2) rather than LoadMenuCw, and the measurement is flagged for a refresh.
        /// </summary>
        private int SetCwStopPointIdxIncr(IncrDirection IncrDir, double IncCount) {
            CwStopPointIdx.Incr(IncrDir, IncCount);
            LoadMenuCwCb(2);
            SetMeasFlag = true;
            return 0;
        }
        /// <summary>
        /// Moves the index up by exactly one step, and only while button 2 is selected. The
        /// coefficient is ignored.
        /// </summary>
        private int CwIdxUp(double coeff) {
            switch (this.SelectedButton) {
                case 2:
                    SetCwStopPointIdxIncr(IncrDirection.Up, 1);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Mirror of CwIdxUp: one step down, only while button 2 is selected.
        /// </summary>
        private int CwIdxDw(double coeff) {
            switch (this.SelectedButton) {
                case 2:
                    SetCwStopPointIdxIncr(IncrDirection.Down, 1);
                    if (txtParamEdit.SelectionLength == 0)
                        txtParamEdit.SelectAll();
                    break;
            }
            return 0;
        }
        #endregion CW
        #region MK LAYOUT
        /// <summary>
        /// Page 1/2 of the marker layout menu. Its first four buttons have no text and are
        /// identified by the images set below.
        /// </summary>
        private void LoadMenuMkLayout1(int SelectedParameter) {
            labelMM.Text = "MK LAYOUT";
            DimmedButton(0);

            CurrentMenu = new Menu
                ("",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "- Layout -", "1/2",
                "- Back -", "",
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                Fnull,
                ManageAssistant,
                Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);

            // The images are attached to CurrentMenu before LoadMenu takes it. Only the four
            // corner buttons get one; the last two names are empty.
            this.CurrentMenu.SetButtonImages(
                "Img1UL", "Img1UR",
                "Img1DL", "Img1DR",
                "", ""
                );
            SelectedMenu = MenuList.MKLAYOUT1;
            LoadMenu(CurrentMenu);

            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        /// <summary>
        /// Function that configures the VectorDTF menu form.
        /// </summary>
        /// <param name="SelectedParameter">Index of the form button to be configures</param>
        private int MenuMkLayout1Button(int SelectedParameter) {
            SelectedButton = SelectedParameter;

            // Buttons 1 to 4 choose the one-column layout in the corner shown by their image.
            // Button 5 turns to page 2 and button 6 leaves for LoadMenuNormalMarker_3. The new
            // layout goes straight to the plotter without rebuilding the menu.
            switch (SelectedParameter) {
                case 1: this.plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopLeft;
                     break;
                case 2: this.plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopRight;
                     break;
                case 3: this.plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomLeft;
                    break;
                case 4: this.plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomRight;
                    break;
                case 5: LoadMenuMkLayout2(0);
                    break;
                case 6: LoadMenuNormalMarker_3();
                    break;
				
            }
            return 0;
        }

        /// <summary>
        /// Page 2/2 of the marker layout menu, with the two-column layouts on buttons 1 and 2.
        /// </summary>
        private void LoadMenuMkLayout2(int SelectedParameter) {
            labelMM.Text = "MK LAYOUT";
            DimmedButton(0);

            CurrentMenu = new Menu
                ("",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "- Layout -", "2/2",
                "- Back -", "",
                MenuMkLayout2Button,
                MenuMkLayout2Button,
                MenuMkLayout2Button,
                MenuMkLayout2Button,
                MenuMkLayout2Button,
                MenuMkLayout2Button,
                Fnull,
                ManageAssistant,
                Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);

            this.CurrentMenu.SetButtonImages(
                "Img2UP", "Img2DW",
                "", "",
                "", ""
                );
            SelectedMenu = MenuList.MKLAYOUT2;
            LoadMenu(CurrentMenu);

            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        /// <summary>
        /// Function that configures the VectorDTF menu form.
        /// </summary>
        /// <param name="SelectedParameter">Index of the form button to be configures</param>
        private int MenuMkLayout2Button(int SelectedParameter) {
            SelectedButton = SelectedParameter;

            // Buttons 3 and 4 do nothing here. Button 5 goes back to page 1 and button 6 leaves
            // for the marker menu.
            switch (SelectedParameter) {

                case 1:	this.plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsTop;
                    break;

                case 2:	this.plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsBottom;
                    break;

                case 5:	LoadMenuMkLayout1(0);
                    break;

                case 6:	LoadMenuNormalMarker_3();
                    break;
				
                default:
                    break;
            }
            return 0;
        }
        #endregion MK LAYOUT
        #region DTF
        /// <summary>
        /// An enum's ToString gives the member name. A value with no matching member, such as one
        /// cast from an out-of-range UiVal, comes out as its number.
        /// </summary>
        private string GetWindowName(DTFWindow win) {
            return win.ToString();
        }
        private string GetDtfModeName(DTFMode mode) {
            return mode.ToString();
        }
        
        private void LoadMenuDtf(int SelectedParameter) {
            labelMM.Text = "DTF";
            DimmedButton(0);

            // The buttons are dielectric, range, window, single shot, load file and the current
            // DTF mode. DtfParamUp, DtfParamDown and EnterRangeIncrStep fill the slots after the
            // handlers.
            CurrentMenu = new Menu
                (STR__DIELECTRIC,
                 String.Format(STR_FMT__DIELECTRIC, Dielectric.UiVal.ToString(TO_STR__DIELECTRIC)),
                STR__RANGE,
                 String.Format(STR_FMT__RANGE, Range.UiVal.ToString(TO_STR__RANGE)),
                STR__WINDOW,
                 GetWindowName((DTFWindow)Window.UiVal),
                "Single Shot",
                "",
                "Load File",
                "",
                STR__DTF_MODE,
                GetDtfModeName(DtfMode),
                 MenuDtfButton,
                 MenuDtfButton,
                 MenuDtfButton,
                 MenuDtfButton,
                 MenuDtfButton,
                 MenuDtfButton,
                 Fnull,
                 ManageAssistant,
                 Fnull, Fnull, Fnull, DtfParamUp, DtfParamDown, EnterRangeIncrStep, Fnull, Fnull);

            // MenuDtfButton runs on the freshly loaded menu to prepare the edit box for
            // SelectedParameter. SelectedMenu is set afterwards.
            LoadMenu(CurrentMenu);
            MenuDtfButton(SelectedParameter);
            SelectedMenu = MenuList.DTF;
        }

        /// <summary>
        /// Function that configures the VectorDTF menu form.
        /// </summary>
        /// <param name="SelectedParameter">Index of the form button to be configures</param>
        private int MenuDtfButton(int SelectedParameter) {
            // Every press makes the edit box the active control. The text is selected at the end
            // unless part of it is already selected.
            SelectedButton = SelectedParameter;
            this.ActiveControl = txtParamEdit;
            switch (SelectedParameter)
            {
                case 1:
                    lblParamName.Text = STR__DIELECTRIC;
                    txtParamEdit.Text = String.Format(STR_FMT__DIELECTRIC, Dielectric.UiVal.ToString(TO_STR__DIELECTRIC));
                    CurrentMenu.EnterFunction = SetDielectric;
                    CurrentMenu.KnobFunction = SetDielectricIncr;
                    // PageDieletric is forced into 1..TotPageDieletric, so a page of 0 or past the
                    // end restarts at 1.
                    if (PageDieletric < 1 || PageDieletric > TotPageDieletric) {
                        PageDieletric = 1;
                    }
                    // LoadMenuDieletric builds a new CurrentMenu, so this button opens the
                    // dielectric submenu in place of the DTF menu.
                    LoadMenuDieletric(1);
                   break;

                case 2:
                    // SetIncrFlg decides whether the box shows the range value or the range's
                    // increment step. Enter goes to SetRange and knob steps go to SetRangeIncr in
                    // both cases.
                    if (!SetIncrFlg) {
                        lblParamName.Text = STR__RANGE;
                        txtParamEdit.Text = String.Format(STR_FMT__RANGE, Range.UiVal.ToString(TO_STR__RANGE));
                    }
                    else {
                        lblParamName.Text = STR__RANGE_STEP;
                        txtParamEdit.Text = String.Format(STR_FMT__RANGE, Range.IncrStep.ToString(TO_STR__RANGE));
                    }
                    CurrentMenu.EnterFunction = SetRange;
                    CurrentMenu.KnobFunction = SetRangeIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;

                case 3:
                    lblParamName.Text = STR__WINDOW;
                    txtParamEdit.Text = GetWindowName((DTFWindow)Window.UiVal);
                    CurrentMenu.EnterFunction = SetWindow;
                    CurrentMenu.KnobFunction = SetWindowIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;

                case 4:
                    // Single shot needs no edit field, so Enter and knob go to Fnull. The mode
                    // name is written straight to btn6.Text2 to update button 6 without rebuilding
                    // the menu.
                    DtfMode = DTFMode.SingleShot;
                    singleShotFlag = true;
                    lblParamName.Text = STR__DTF_MODE;
                    txtParamEdit.Text = GetDtfModeName(DtfMode);
                    CurrentMenu.EnterFunction = Fnull;
                    CurrentMenu.KnobFunction = Fnull;
                    SetButtonUnderline(SelectedParameter);
                    btn6.Text2 = GetDtfModeName(DtfMode);

                    break;
                case 5:
                    // If DTF_LoadFile returns a negative value, the mode that was active before
                    // the call is restored. Otherwise whatever mode it left stays.
                    DTFMode lastDtfMode = DtfMode;
                    if (DTF_LoadFile() < 0)
                        DtfMode = lastDtfMode;

                    lblParamName.Text = STR__DTF_MODE;
                    txtParamEdit.Text = GetDtfModeName(DtfMode);
                    CurrentMenu.EnterFunction = Fnull;
                    CurrentMenu.KnobFunction = Fnull;
                    SetButtonUnderline(SelectedParameter);
                    btn6.Text2 = GetDtfModeName(DtfMode);


                    break;

                case 6:
                    // Button 6 changes the mode only when pressed again while already selected;
                    // the first press just shows the mode. From FromFile or SingleShot it returns
                    // to Auto. From Auto it stays Auto, so the other modes are reached only
                    // through buttons 4 and 5.
                    if (SelectedButton_Old == SelectedButton) {
                        switch (DtfMode) {
                            case DTFMode.Auto:
                                break;
                            case DTFMode.FromFile:
                                DtfMode = DTFMode.Auto;
                                // Leaving FromFile sets the point count to 0 and every frequency
                                // value to 0, because new double { } yields 0.0. InitPlotCb(true)
                                // then runs.
                                SweepPointN.HwVal = 0;
                                StartFrequency.HwVal = new double { };
                                StopFrequency.HwVal = new double { };
                                CenterFrequency.HwVal = new double { };
                                FrequencySpan.HwVal = new double { };
                                InitPlotCb(true);
                                break;
                            case DTFMode.SingleShot:
                                DtfMode = DTFMode.Auto;
                                break;
                            default:
                                break;
                        }
                    }
                    lblParamName.Text = STR__DTF_MODE;
                    txtParamEdit.Text = GetDtfModeName(DtfMode);
                    CurrentMenu.EnterFunction = Fnull;
                    CurrentMenu.KnobFunction = Fnull;
                    SetButtonUnderline(SelectedParameter);
                    btn6.Text2 = GetDtfModeName(DtfMode);
                    break;

                default:
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    break;
            }
            if (txtParamEdit.SelectionLength == 0)
                txtParamEdit.SelectAll();

            return 0;
        }



        /// <summary>
        /// Shows one page of the cable list, three entries per page. Page p uses entries (p-1)*3 to
        /// (p-1)*3+2, and any index not below NCable is left blank. With NCable 7, page 3 shows
        /// entry 6 on button 2 and leaves buttons 3 and 4 empty.
        /// </summary>
        private void LoadMenuDieletric(int SelectedParameter) {
            labelMM.Text = "DIELETRIC MODE";
            // TraceSelected is treated as 1-based here. Trace 1 reads TraceDieletricVector[0] when
            // the underline is chosen below.
            int indexT = TraceSelected - 1;
            string s1,s2,s3;
            string v1,v2,v3;
            if (((PageDieletric - 1) * 3) < NCable){
                s1 = CABLENAME[(PageDieletric - 1) * 3];
                // "0.###" keeps at most three decimals and drops trailing zeros, so 0.66 shows as
                // "0.66" and 0.8 as "0.8".
                v1 = CABLEVAL[(PageDieletric - 1) *3].ToString("0.###");
            }
            else {
                s1 = "";
                v1 = "";
            }

            if (((PageDieletric - 1) * 3 + 1) < NCable) {
                s2 = CABLENAME[(PageDieletric - 1) * 3 + 1];
                v2 = CABLEVAL[(PageDieletric - 1) * 3 + 1].ToString("0.###");
            }
            else {
                s2 = "";
                v2 = "";
            }

            if (((PageDieletric - 1) * 3 + 2) < NCable) {
                s3 = CABLENAME[(PageDieletric - 1) * 3 + 2];
                v3 = CABLEVAL[(PageDieletric - 1) * 3 + 2].ToString("0.###");
            }
            else {
                s3 = "";
                v3 = "";
            }
            DimmedButton(0);
            // Button 1 shows the current dielectric with three decimals and a VF suffix: 0.66
            // gives "0.660VF". Button 5 shows the page as "p/total".
            CurrentMenu = new Menu
                (
                    STR__DIELECTRIC,
                    string.Format("{0}VF", Dielectric.UiVal.ToString("F3")),
                    s1,
                    v1,
                    s2,
                    v2,
                    s3,
                    v3,
                    "- Dielectric -",
                    String.Format(PageDieletric.ToString() + "/" + TotPageDieletric.ToString()),
                    "- Back -",
                    "",
                    MenuDieletricButton,
                    MenuDieletricButton,
                    MenuDieletricButton,
                    MenuDieletricButton,
                    MenuDieletricButton,
                    MenuDieletricButton,
                    Fnull,
                    ManageAssistant,
                    Fnull, Fnull, Fnull, DtfParamUp2, DtfParamDown2, Fnull, Fnull, Fnull
                );
            // SelectedMenu stays DTF for this submenu as well. ClearButtonUnderline runs after
            // MenuDieletricButton and before the final underline. The underlined button is the
            // selected trace's stored entry plus one, so an entry of 2 underlines button 3.
            LoadMenu(CurrentMenu);
            MenuDieletricButton(SelectedParameter);
            SelectedMenu = MenuList.DTF;
            ClearButtonUnderline();
            SetButtonUnderline(Convert.ToInt32(TraceDieletricVector[indexT]) + 1);
        }

        #endregion DTF
		#endregion METHODS
	}
}
