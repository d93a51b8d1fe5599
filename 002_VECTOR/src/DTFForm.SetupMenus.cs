/*
 * Builds the soft-key menus for the three setup pages, the calibration pages and the first mode
 * page, and handles presses on their six buttons. Each LoadMenu method fills a new Menu with label
 * pairs and handler delegates, stores it in CurrentMenu and SelectedMenu, shows it with LoadMenu,
 * and then calls its own button handler with the requested index to preselect a parameter. The
 * button handlers record SelectedButton and show the parameter in lblParamName and txtParamEdit.
 * They also rebind CurrentMenu.EnterFunction and KnobFunction so that the enter key and the knob
 * act on that parameter. Button 6 usually moves to another page, ServiceMode adds extra entries,
 * and the mode page dims buttons whose hardware option bit is not set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    public partial class DTFForm : Form, IRemoteCmd
    {
        #region interfaccia utente
        /// <summary>
        /// Shows Setup page 1/3. SelectedParameter is passed straight to MenuSetupButton: 1 to 4
        /// preselect that parameter and 0 selects none, while 5 or 6 would open the calibration
        /// page or page 2 at once.
        /// </summary>
        private void LoadMenuSetup(int SelectedParameter)
        {
            // In service mode button 4 shows the measurement point time; for example a UiVal of
            // 12000 is shown as "12,000µs", using the current culture's group separator.
            if (ServiceMode)    //menu con misura tempo di misura
            {
                labelMM.Text = "SETUP";
                DimmedButton(0);
                // The Menu receives a label and a value string for each of the six buttons, then
                // six button handlers (all MenuSetupButton), then ten further delegates. Of those
                // ten, only the second (ManageAssistant) and the sixth and seventh (SetupParamUp
                // and SetupParamDown) are not Fnull.
                CurrentMenu = new Menu("Filter BW", FilterBwPresetStr[(int)BwFilterIdx.UiVal], "Point", SweepPointN.UiVal.ToString(),
                    "Time", FormatSweepTime(), "Meas. Point Time", string.Format("{0}µs", MeasPointTime.UiVal.ToString("###,###,##0")),
                    "Calibration", "", "Setup", "1/3",
                    MenuSetupButton, MenuSetupButton, MenuSetupButton, MenuSetupButton, MenuSetupButton, MenuSetupButton,
                    Fnull, ManageAssistant, Fnull, Fnull, Fnull, SetupParamUp, SetupParamDown, Fnull, Fnull, Fnull);
                SelectedMenu = MenuList.SETUP;
                LoadMenu(CurrentMenu);
                // CurrentMenu must already hold the new Menu here, because the handler writes
                // EnterFunction and KnobFunction into it.
                MenuSetupButton(SelectedParameter);
            }
            else
            {
                labelMM.Text = "SETUP";
                DimmedButton(0);
                // Outside service mode button 4 gets empty strings; the rest matches the
                // service-mode page.
                CurrentMenu = new Menu("Filter BW", FilterBwPresetStr[(int)BwFilterIdx.UiVal], "Point", SweepPointN.UiVal.ToString(),
                    "Time", FormatSweepTime(), "", "",
                    "Calibration", "", "Setup", "1/3",
                    MenuSetupButton, MenuSetupButton, MenuSetupButton, MenuSetupButton, MenuSetupButton, MenuSetupButton,
                    Fnull, ManageAssistant, Fnull, Fnull, Fnull, SetupParamUp, SetupParamDown, Fnull, Fnull, Fnull);
                SelectedMenu = MenuList.SETUP;
                LoadMenu(CurrentMenu);
                MenuSetupButton(SelectedParameter);

                SelectedMenu = MenuList.SETUP;
                LoadMenu(CurrentMenu);
                MenuSetupButton(SelectedParameter);
            }
        }

        /// <summary>
        /// Handles a press on a Setup 1/3 button and always returns 0. For editable parameters it
        /// puts the current value in txtParamEdit, focuses it, selects it, and binds enter and knob
        /// to the matching setter. An index with no case, such as 0, only updates SelectedButton.
        /// </summary>
        private int MenuSetupButton(int btn)
        {
            SelectedButton = btn;
            switch (btn)
            {
                case 1:
                    lblParamName.Text = "Filter BW";
                    txtParamEdit.Text = FilterBwPresetStr[(int)BwFilterIdx.UiVal];
                    CurrentMenu.EnterFunction = SetFilterBwt;
                    CurrentMenu.KnobFunction = SetFilterBwtIncr;
                    this.ActiveControl = txtParamEdit;
                    SetButtonUnderline(1);
                    // Selecting all only when nothing is selected keeps a partial selection the
                    // user made, while a fresh entry starts with the whole value selected so
                    // typing replaces it.
                    if (txtParamEdit.SelectionLength == 0)
                        this.txtParamEdit.SelectAll();
                    break;
                case 2:
                    lblParamName.Text = "Sweep point";
                    txtParamEdit.Text = SweepPointN.UiVal.ToString();
                    CurrentMenu.EnterFunction = SetSweepPoint;
                    CurrentMenu.KnobFunction = SetSweepPointIncr;
                    this.ActiveControl = txtParamEdit;
                    if (txtParamEdit.SelectionLength == 0)
                        this.txtParamEdit.SelectAll();
                    SetButtonUnderline(2);
                    break;
                case 3:
                    lblParamName.Text = "Sweep time";
                    // Sweep time is display-only: enter and knob are bound to Fnull, and the edit
                    // box is neither focused nor selected.
                    txtParamEdit.Text = FormatSweepTime();
                    CurrentMenu.EnterFunction = Fnull;
                    CurrentMenu.KnobFunction = Fnull;
                    SetButtonUnderline(3);
                    break;
                case 4:
                    // Outside service mode button 4 has empty strings, and a press changes nothing
                    // except SelectedButton.
                    if (ServiceMode)
                    {
                        lblParamName.Text = "Meas. Time";
                        txtParamEdit.Text = string.Format("{0}µs", MeasPointTime.UiVal.ToString("###,###,##0"));
                        CurrentMenu.EnterFunction = SetMeasPointTime;
                        CurrentMenu.KnobFunction = SetMeasPointTimeIncr;
                        this.ActiveControl = txtParamEdit;
                        if (txtParamEdit.SelectionLength == 0)
                            this.txtParamEdit.SelectAll();
                        SetButtonUnderline(4);
                    }  
                    break;
                case 5:
                    // Opening the calibration page with 0 means no calibration action is started
                    // on entry.
                    LoadMenuCalibration(0);
                    break;
                case 6:
                    // Opening page 2 with 1 preselects Step Knob Ratio.
                    LoadMenuSetup2(1);
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Formats the UI refresh time in milliseconds with group separators; for example 1500
        /// becomes "1,500ms" and 0 becomes "0ms".
        /// </summary>
        private string FormatUIRefreshTime()
        {
            string data = "";
            data = string.Format("{0}ms", UIResfreshTime.UiVal.ToString("###,##0"));
            return data;
        }

        /// <summary>
        /// Visualizza lo stato dell'alimentazione
        /// </summary>
        private string PowerActive()
        {
            // Builds the value string shown under the Power Monitor button on page 3, "On" or
            // "Off", from ManagementPowerActive.
            string PowerStatus = "";
            if (ManagementPowerActive)
            {
                PowerStatus = "On";
            }
            else
            {
                PowerStatus = "Off";
            }
            return PowerStatus;
        }

        /// <summary>
        /// Shows Setup page 2/3. Button 1 shows the ratio as, for example, "4/1", while the edit
        /// box later holds just "4".
        /// </summary>
        private void LoadMenuSetup2(int SelectedParameter)
        {
            labelMM.Text = "SETUP";
            DimmedButton(0);
            if (ServiceMode)    //menu con misura tempo di misura
            {
                CurrentMenu = new Menu("Step Knob Ratio", StepKnobRatio.UiVal.ToString() + "/1", "UI Refresh time", FormatUIRefreshTime(),
                    "", "", "", "",
                    "", "", "Setup", "2/3",
                    MenuSetupButton2, MenuSetupButton2, MenuSetupButton2, MenuSetupButton2, MenuSetupButton2, MenuSetupButton2,
                    Fnull, ManageAssistant, Fnull, Fnull, Fnull, Setup2ParamUp, Setup2ParamDown, Fnull, Fnull, Fnull);
            }
            else
            {
                // Outside service mode only button 1 has an entry.
                CurrentMenu = new Menu("Step Knob Ratio", StepKnobRatio.UiVal.ToString() + "/1", "", "",
                    "", "", "", "",
                    "", "", "Setup", "2/3",
                    MenuSetupButton2, MenuSetupButton2, MenuSetupButton2, MenuSetupButton2, MenuSetupButton2, MenuSetupButton2,
                    Fnull, ManageAssistant, Fnull, Fnull, Fnull, Setup2ParamUp, Setup2ParamDown, Fnull, Fnull, Fnull);
            }
            SelectedMenu = MenuList.SETUP2;
            LoadMenu(CurrentMenu);
            // With 0 no case matches, so the page opens with no parameter selected but with the
            // edit box focused.
            MenuSetupButton2(SelectedParameter);
        }
        /// <summary>
        /// Handles a press on a Setup 2/3 button and returns 0. The edit box is focused for every
        /// press; buttons 3 to 5 have no case, and button 2 does nothing outside service mode.
        /// </summary>
        private int MenuSetupButton2(int btn)
        {
            SelectedButton = btn;
            this.ActiveControl = this.txtParamEdit;
            switch (btn)
            {
                case 1: {
                        lblParamName.Text = "Step Knob Ratio";
                        txtParamEdit.Text = StepKnobRatio.UiVal.ToString();
                        CurrentMenu.EnterFunction = SetStepKnobRatio;
                        CurrentMenu.KnobFunction = SetStepKnobRatioIncr;
                        // Unlike page 1, the whole text is always selected here, even if part of
                        // it was already selected.
                        this.txtParamEdit.SelectAll();
                        SetButtonUnderline(btn);
                        break;
                    }
                case 2:
                    if (ServiceMode)
                    {
                        // The UI refresh time is shown with its "ms" suffix, for example
                        // "1,500ms", and enter and knob switch to SetUITime and SetUITimeIncr.
                        lblParamName.Text = "UI Refr. Time";
                        txtParamEdit.Text = FormatUIRefreshTime();
                        CurrentMenu.EnterFunction = SetUITime;
                        CurrentMenu.KnobFunction = SetUITimeIncr;
                        this.txtParamEdit.SelectAll();
                        SetButtonUnderline(btn);
                    }
                    break;
                case 6:
                    //Setup 3/3
                    LoadMenuSetup3(0);
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Shows Setup page 3/3, whose buttons run actions instead of editing values. Of the ten
        /// trailing delegates only ManageAssistant is not Fnull, so no up/down handlers are active
        /// on this page.
        /// </summary>
        private void LoadMenuSetup3(int SelectedParameter)
        {
            labelMM.Text = "SETUP";
            DimmedButton(0);

                // The value strings come from KeyboardActive and PowerActive, so the page shows
                // the current state of both toggles when it opens.
                CurrentMenu = new Menu("About", "", "Screen Keyboard", KeyboardActive(),
                "Power Monitor", PowerActive(), "System", "", "Exit", "",
                "Setup", "3/3",
                MenuSetupButton3, MenuSetupButton3, MenuSetupButton3, MenuSetupButton3, MenuSetupButton3, MenuSetupButton3,
                Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);

            SelectedMenu = MenuList.SETUP3;
            LoadMenu(CurrentMenu);
            MenuSetupButton3(SelectedParameter);
        }

        /// <summary>
        /// Handles a press on a Setup 3/3 button and returns 0. It first clears the parameter area
        /// and underlines the pressed button, so with 0 it only resets that area.
        /// </summary>
        private int MenuSetupButton3(int btn)
        {
            SelectedButton = btn;
            this.ActiveControl = this.txtParamEdit;
            lblParamName.Text = "";
            txtParamEdit.Text = "";
            SetButtonUnderline(btn);

            switch (btn)
            {
                case 1:
                    {
                        OpenAbout();
                        break;
                    }
                case 2:
                    {
                        // Toggles the on-screen keyboard option and the visibility of its picture
                        // box together; while the option is off, StartOSK1 returns without doing
                        // anything.
                        if (EnableOnScreenKeyboard)
                        {
                            EnableOnScreenKeyboard = false;
                            pictureBoxKeyboard.Visible = false;
                        }
                        else
                        {
                            EnableOnScreenKeyboard = true;
                            pictureBoxKeyboard.Visible = true;
                        }
                        // The button's value string is updated in CurrentMenu and the menu is
                        // reloaded to redraw it; the underline is then applied again.
                        CurrentMenu.Btn2BStr = KeyboardActive();
                        LoadMenu(CurrentMenu);
                        SetButtonUnderline(btn);
                        break;
                    }
                case 3:
                    {
                        lblParamName.Text = "";
                        txtParamEdit.Text = "";
                        // Turning power management on sets plotter1.NoGraph to true, and turning
                        // it off sets it back to false. In both branches RedrawGrid runs before
                        // NoGraph changes.
                        if (!ManagementPowerActive)
                        {
                            ManagementPowerActive = true;            
                            plotter1.RedrawGrid();
                            plotter1.NoGraph = true;
                        }
                        else
                        {
                            ManagementPowerActive = false;
                            plotter1.RedrawGrid();
                            plotter1.NoGraph = false;
                        }
                        CurrentMenu.Btn3BStr = PowerActive();
                        LoadMenu(CurrentMenu);
                        SetButtonUnderline(btn);
                        break;
                    }
                case 4:
                    {
                        // The System button only minimizes the window.
                        this.WindowState = FormWindowState.Minimized;
                        break;
                    }
                case 5:
                    {
                        // Close raises the form's closing events, so the flag is set first so that
                        // it is already true when those events run.
                        FlagCloseSoftware = true;
                        this.Close();
                        break;
                    }
                case 6:
                    // Wraps round to page 1 with Filter BW preselected.
                    LoadMenuSetup(1);
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Builds the value string for the Screen Keyboard button on page 3.
        /// </summary>
        private string KeyboardActive()
        {
            string OskStatus;
            if (EnableOnScreenKeyboard)
            {
                OskStatus = "Enabled";
            }
            else
            {
                OskStatus = "Disabled";
            }
            return OskStatus;
        }
        /// <summary>
        /// Does nothing while EnableOnScreenKeyboard is false. Otherwise it shows the keyboard if
        /// OskInterface reports no running process, and hides it if one is running, unless force is
        /// true; with force true a running keyboard is left as it is.
        /// </summary>
        private void StartOSK1(bool force)
        {
            if (!EnableOnScreenKeyboard)
                return;

            if (!OskInterface.ProcessOskRunning())
                OskInterface.SetOnScreenKeyboardVisible(true);
            else
            {
                if (!force)
                    OskInterface.SetOnScreenKeyboardVisible(false);
            }
        }
        /// <summary>
        /// Clicks here toggle the on-screen keyboard, because force is false.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            StartOSK1(false);
        }
        /// <summary>
        /// Same toggle as a click on the picture box.
        /// </summary>
        private void lblParamName_Click(object sender, EventArgs e)
        {
            StartOSK1(false);
        }

        /// <summary>
        /// Shows a page with Standard, Smith Chart and Back entries. It clears the underline and
        /// calls no button handler, so nothing is preselected.
        /// </summary>
        private void LoadMenuMeasSetups(int SelectedParameter)
        {
            labelMM.Text = "SETUP";
            DimmedButton(0);
            CurrentMenu = new Menu("Standard", "", "Smith Chart", "", "", "", "", "", "", "", "- Back -", "",
                MenuMeasSetupsButton, MenuMeasSetupsButton, MenuMeasSetupsButton, MenuMeasSetupsButton, MenuMeasSetupsButton, MenuMeasSetupsButton,
                Fnull, ManageAssistant, Fnull, Fnull, Fnull, Setup2ParamUp, Setup2ParamDown, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MEASSETUPS;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
        }

        /// <summary>
        /// Buttons 1 to 5 only record SelectedButton; button 6 goes back to Setup page 2 with
        /// nothing selected. Always returns 0.
        /// </summary>
        private int MenuMeasSetupsButton(int btn)
        {
            SelectedButton = btn;
            switch (btn)
            {
                case 6:
                    LoadMenuSetup2(0);
                    break;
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
            }
            return 0;
        }
        /// <summary>
        /// Shows the CAL page. Outside service mode buttons 3 (Factory Cal) and 5 (ALC) have empty
        /// labels, and MenuCalibrationButton checks ServiceMode again before acting on them.
        /// </summary>
        private void LoadMenuCalibration(int SelectedParameter)
        {
            labelMM.Text = "CAL";
            DimmedButton(0);
            CurrentMenu = new Menu("S11", "Calibration", "", "", 
                ServiceMode ? "S11" : "", ServiceMode ? "Factory Cal" : "",
                "", "",
                ServiceMode ? "ALC" : "", "", 
                "- Back -", "",
                MenuCalibrationButton, MenuCalibrationButton, MenuCalibrationButton, MenuCalibrationButton, MenuCalibrationButton, MenuCalibrationButton,
                Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            // Clearing CalPerformedStatus here means the S11 pages opened from this menu start
            // with their Done button hidden.
            CalPerformedStatus = 0x00;
            SelectedMenu = MenuList.CAL;
            LoadMenu(CurrentMenu);
            // With 0 no case runs; the call only sets SelectedButton to 0, clears every button
            // underline and focuses the edit box.
            MenuCalibrationButton(SelectedParameter);
        }
        /// <summary>
        /// Handles a press on the CAL page and returns 0. Both calibration entries set
        /// EnableDTFcalibration, open their page, save the trace state, clear CalPerformedStatus
        /// and call MenuTraceDisplayModeButton(2). Back opens Setup page 1 and calls
        /// MenuTraceDisplayModeButton(1).
        /// </summary>
        private int MenuCalibrationButton(int btn)
        {
            SelectedButton = btn;
            switch (btn)
            {
                case 1:
                    EnableDTFcalibration = true;
                    LoadMenuCalibrationS11(0);
                    // The trace state is saved after the S11 page has been loaded.
                    SavePreCalibrationTraceStatus();
                    CalPerformedStatus = 0x00;
                    MenuTraceDisplayModeButton(2);    //forza DTF abilitato
                    break;
                case 3:
                    if (ServiceMode)
                    {
                        EnableDTFcalibration = true;
                        LoadMenuFactoryCalibrationS11(0);
                        SavePreCalibrationTraceStatus();
                        CalPerformedStatus = 0x00;
                        MenuTraceDisplayModeButton(2);    //forza DTF abilitato
                    }
                    break;
                case 5:
                    if(ServiceMode)
                    {
                        EnableDTFcalibration = true;
                        OpenAlcCalibration();
                        MenuTraceDisplayModeButton(2);    //forza DTF abilitato
                    }
                    break;
                case 6:
                    EnableDTFcalibration = true;
                    LoadMenuSetup(0);       //fornito numero di bottone da premere in ricorsione
                    MenuTraceDisplayModeButton(1);    //forza DTF disabilitato
                    break;
            }
            // Underlines the pressed button and makes the others plain bold. Each new Font copies
            // the family and size of btn1.Font1 and replaces only the style, so changing btn1
            // first does not alter the others' size. An index of 0 leaves all six without
            // underline. When a case has already loaded another page, this styling applies to that
            // page; for example pressing 1 leaves Open underlined on the S11 page.
            btn1.Font1 = btn == 1 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = btn == 2 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = btn == 3 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = btn == 4 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = btn == 5 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = btn == 6 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);

            this.ActiveControl = this.txtParamEdit;

            // Selecting all only when nothing is selected keeps any partial selection, as on Setup
            // page 1.
            if (txtParamEdit.SelectionLength == 0)
                this.txtParamEdit.SelectAll();
            return 0;
        }

        /// <summary>
        /// Shows the user S11 calibration page: Open, Short and Load start their measurements and
        /// Reset invalidates them. Done is shown only when bits 0 to 2 of CalPerformedStatus are
        /// all set.
        /// </summary>
        private void LoadMenuCalibrationS11(int SelectedParameter)
        {
            labelMM.Text = "CALIBRATION";
            // bMask is 0x07. For example, a CalPerformedStatus of 0x03 gives 0x03 & 0x07 = 0x03,
            // which is not equal to the mask, so the Done label stays empty; 0x07 shows it.
            int bMask = (1 << 0x00) | (1 << 0x01) | (1 << 0x02);
            bool DoneEnable = (CalPerformedStatus & bMask) == bMask;        //consente l'abilitazione del tasto DONE
            DimmedButton(0);
            CurrentMenu = new Menu("Open", "", "Short", "", "Load", "", "Reset", "", DoneEnable ? "Done" : "", "", "- Back -", "",
                MenuCalibrationS11Button, MenuCalibrationS11Button, MenuCalibrationS11Button, MenuCalibrationS11Button, MenuCalibrationS11Button, MenuCalibrationS11Button,
                Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            // The user and factory S11 pages share MenuList.CAL3T.
            SelectedMenu = MenuList.CAL3T;
            LoadMenu(CurrentMenu);
            // This calls MenuCalibrationButton, not MenuCalibrationS11Button, with 0, so it only
            // resets SelectedButton, the underlines and the focus.
            MenuCalibrationButton(SelectedParameter);
        }
        /// <summary>
        /// Handles a press on the S11 page and returns 0. Buttons 1 to 4 reload the page after
        /// acting, which reads CalPerformedStatus again and so decides anew whether Done is shown.
        /// </summary>
        private int MenuCalibrationS11Button(int btn)
        {
            SelectedButton = btn;
            switch (btn)
            {
                case 1:
                    StartOpenCalS11();
                    LoadMenuCalibrationS11(0);
                    break;
                case 2:
                    StartShortCalS11();
                    LoadMenuCalibrationS11(0);
                    break;
                case 3:
                    StartLoadCalS11();
                    LoadMenuCalibrationS11(0);
                    break;
                case 4:
                    InvalidateCalS11();
                    LoadMenuCalibrationS11(0);
                    break;
                case 5:
                    DoneCalS11();
                    break;                
                case 6:
                    LoadMenuCalibration(0);       //fornito numero di bottone da premere in ricorsione
                    break;
            }
            btn1.Font1 = btn == 1 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = btn == 2 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = btn == 3 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = btn == 4 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = btn == 5 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = btn == 6 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);

            this.ActiveControl = this.txtParamEdit;

            if (txtParamEdit.SelectionLength == 0)
                this.txtParamEdit.SelectAll();
            return 0;
        }

        /// <summary>
        /// Shows the factory S11 page. As on the user page, Done (here with a "Factory" second
        /// line) appears only when bits 0 to 2 of CalPerformedStatus are set. Button 4 shows Enable
        /// or Disable according to CalibrationS11Enabled.
        /// </summary>
        private void LoadMenuFactoryCalibrationS11(int SelectedParameter)
        {
            labelMM.Text = "FACTORY CAL";
            int bMask = (1 << 0x00) | (1 << 0x01) | (1 << 0x02);
            bool DoneEnable = (CalPerformedStatus & bMask) == bMask;        //consente l'abilitazione del tasto DONE
            string donetxt = DoneEnable ? "Done" : "";
            string finetxt = DoneEnable ? "Factory" : "";
            string enableTxt = CalibrationS11Enabled ? "Disable" : "Enable";
            DimmedButton(0);
            CurrentMenu = new Menu("Open", "Factory", "Short", "Factory", "Load", "Factory", enableTxt, "", donetxt, finetxt, "- Back -", "",
                MenuFactoryCalibrationS11Button, MenuFactoryCalibrationS11Button, MenuFactoryCalibrationS11Button, MenuFactoryCalibrationS11Button, MenuFactoryCalibrationS11Button, MenuFactoryCalibrationS11Button,
                Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.CAL3T;
            LoadMenu(CurrentMenu);
            // With 0 no case matches, so this only resets SelectedButton, the underlines and the
            // focus.
            MenuFactoryCalibrationS11Button(SelectedParameter);
        }
        /// <summary>
        /// Handles factory S11 presses and returns 0. Button 4 flips CalibrationS11Enabled through
        /// EnableCalibrationS11 and reloads the page so the label follows the new state.
        /// </summary>
        private int MenuFactoryCalibrationS11Button(int btn)
        {
            SelectedButton = btn;
            switch (btn)
            {
                case 1:
                    StartOpenCalS11();
                    LoadMenuFactoryCalibrationS11(0);
                    break;
                case 2:
                    StartShortCalS11();
                    LoadMenuFactoryCalibrationS11(0);
                    break;
                case 3:
                    StartLoadCalS11();
                    LoadMenuFactoryCalibrationS11(0);
                    break;
                case 4:
                    EnableCalibrationS11(!CalibrationS11Enabled);
                    LoadMenuFactoryCalibrationS11(0);
                    break;
                case 5:
                    DoneCalFactoryS11();
                    break;
                case 6:
                    LoadMenuCalibration(0);       //fornito numero di bottone da premere in ricorsione
                    break;
            }
            // Same styling rule as on the CAL page: the pressed button is underlined and the rest
            // are plain bold.
            btn1.Font1 = btn == 1 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = btn == 2 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = btn == 3 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = btn == 4 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = btn == 5 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = btn == 6 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);

            this.ActiveControl = this.txtParamEdit;

            if (txtParamEdit.SelectionLength == 0)
                this.txtParamEdit.SelectAll();
            return 0;
        }


        /// <summary>
        /// Seleziona la modalità di lavoro
        /// </summary>
        /// <param name="SelectedParameter">Parametro da selezionare</param>
        private void LoadMenuMode1(int SelectedParameter)
        {
            // DimmedButton(0) runs first. The LoadMenuOption calls inside the Menu arguments then
            // dim buttons while those arguments are evaluated, before LoadMenu shows the page.
            labelMM.Text = "MODE";
            DimmedButton(0);
            // Button 2 depends on bit 0, button 4 on bit 3 and button 5 on bit 4 of
            // DeviceInfoHw.option1; VNA and PM are not dimmed here.
            CurrentMenu = new Menu("VNA", "Vector Network\n\r     Analyzer",
                LoadMenuOption("DTF", DeviceInfoHw.option1, 1 << 0, 2), "Distance To Fault",
                "PM", "Power Meter",
                LoadMenuOption("GPS", DeviceInfoHw.option1, 1 << 3, 4), "GPS Map",
                LoadMenuOption("GPS", DeviceInfoHw.option1, 1 << 4, 5), "GPS Antenna Meas",
                                                                    "- Mode -", "2/2",
                MenuModeButton1, MenuModeButton1, MenuModeButton1, MenuModeButton1, MenuModeButton1, MenuModeButton1,
                Fnull, ManageAssistant, Fnull, Fnull, Fnull, SetupParamUp, SetupParamDown, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MODE;
            // The page opens with no underline, an empty parameter area and focus on the label, so
            // no mode is preselected.
            ClearButtonUnderline();
            LoadMenu(CurrentMenu);
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        /// <summary>
        /// Imposta il tasto come disabilitato se l'opzione non è presente in un dispositivo o non è disponibile
        /// </summary>
        private string LoadMenuOption(string name, byte option, byte index, int btn)
        {
            // Returns name unchanged and dims button btn only when no bit of index is set in
            // option. For example, option 0x09 masked with index 0x10 gives 0, so that button is
            // dimmed, while masked with 0x01 it gives 1 and the button stays active.
            if ((option & index) == 0)
            {
                DimmedButton(btn);
            }
            return name;
        }

        /// <summary>
        /// Starts the mode for a button. It returns 1 when a mode was loaded, 2 when the required
        /// option bit is not set (Fnull is called instead), and 0 for an index with no case.
        /// localFlag is set only when DTF mode was loaded. MenuModeButton1 passes only 1 to 5;
        /// cases 6 to 8 test bit 2 of option1 and pan500 == 1.
        /// </summary>
        private int SetModeWork(int btn, ref bool localFlag)
        {
            int ret = 0;
            switch (btn)
            {
                case 1:
                    LoadVNAMode();
                    ret = 1;
                    break;
                case 2:
                    // DTF needs bit 0 of option1, the same bit that decides whether button 2 is
                    // dimmed on the mode page.
                    if ((DeviceInfoHw.option1 & (1 << 0)) != 0)
                    {
                        LoadMenuDtf(0);
                        localFlag = true;
                        ret = 1;
                    }
                    else
                    {
                        ret = 2;
                        Fnull();
                    }
                    break;
                case 3:
                    LoadPMMode();
                    ret = 1;
                    break;
                case 4:
                    if ((DeviceInfoHw.option1 & (1 << 3)) != 0)
                    {
                        LoadGPSMapMode();
                        ret = 1;
                    }
                    else
                    {
                        ret = 2;
                        Fnull();
                    }
                    break;
                case 5:
                    if ((DeviceInfoHw.option1 & (1 << 4)) != 0)
                    {
                        LoadSAMode();
                        ret = 1;
                    }
                    else
                    {
                        ret = 2;
                        Fnull();
                    }
                    break;
                case 6:
                    if ((DeviceInfoHw.option1 & (1 << 2)) != 0)
                    {
                        LoadRadPatternMode();
                        ret = 1;
                    }
                    else
                    {
                        ret = 2;
                        Fnull();
                    }
                    break;
                case 7:
                    if (DeviceInfoHw.pan500 == 1)
                    {
                        LoadTetraMode();
                        ret = 1;
                    }
                    else
                    {
                        ret = 2;
                        Fnull();
                    }
                    break;
                case 8:
                    if (DeviceInfoHw.pan500 == 1)
                    {
                        LoadTetra5MHz();
                        ret = 1;
                    }
                    else
                    {
                        ret = 2;
                        Fnull();
                    }
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Handles a press on mode page 1. FoundPan500 runs first on every press. Buttons 1 to 5 go
        /// through SetModeWork, and its result is returned; button 6 opens mode page 2 and returns
        /// 0.
        /// </summary>
        private int MenuModeButton1(int btn)
        {
            SelectedButton = btn;
            bool localFlag = false;
            int ret = 0;
            FoundPan500();
            if (btn < 6)
            {
                ret = SetModeWork(btn, ref localFlag);
            }
            else
            {
                LoadMenuMode2(0);
                ClearButtonUnderline();
            }
            // Same styling rule as on the CAL page, applied after any mode has loaded its own
            // menu.
            btn1.Font1 = btn == 1 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = btn == 2 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = btn == 3 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = btn == 4 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = btn == 5 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = btn == 6 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            // After DTF mode is loaded, SetButtonUnderline(0) runs after the font styling above.
            if (localFlag)
                SetButtonUnderline(0);
            return ret;
        }
        /// <summary>
        /// Returns name and dims button btn only when pan500 is exactly 0, while SetModeWork admits
        /// the pan500 modes only when it is exactly 1.
        /// </summary>
        private string LoadMenuOptionPan(string name, int btn)
        {
            if (DeviceInfoHw.pan500 == 0)
            {
                DimmedButton(btn);
            }
            return name;
        }
        #endregion
    }
}
