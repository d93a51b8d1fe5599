/*
 * Builds the soft-key menus for the scale, setup (three pages), measurement-setups and calibration
 * screens, and handles their button presses. Each LoadMenu* method creates a Menu from six
 * label/value pairs plus callbacks, records SelectedMenu, applies it with LoadMenu and then calls
 * the matching button handler with a starting button number. A button handler stores
 * SelectedButton, shows the parameter name and current value in lblParamName and txtParamEdit, and
 * points CurrentMenu.EnterFunction and KnobFunction at the setters that commit a typed or
 * knob-driven change. Button 6 on most pages moves to another page or back, and ServiceMode adds
 * or enables extra entries. The calibration handlers save trace state on entry and restore it on
 * Back.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using VECTOR;

namespace VECTOR
{
    public partial class VnaForm : Form, IRemoteCmd
    {
        /// <summary>
        /// Handles a scale-menu button. TraceSelected is 1-based, so every lookup uses
        /// TraceSelected-1, and the per-trace tables are two-dimensional, indexed by the
        /// measurement id of the trace's format and then by trace index.
        /// </summary>
        int MenuScaleButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            // Focus is moved to the edit box first, so the SelectAll after the switch acts on a
            // focused control.
            this.ActiveControl = txtParamEdit;

            switch (SelectedParameter)
            {             
                case 1:
                    lblParamName.Text = string.Format("Ref. Level {0}", FormatRefLevel2(TraceSelected-1));
                    // UiVal is formatted with one decimal, for example -3 becomes "-3.0" and
                    // 12.345 becomes "12.3".
                    txtParamEdit.Text = RefLevel[GetTraceMeasId(TraceFormatVector[TraceSelected-1]),(TraceSelected-1)].UiVal.ToString("##0.0") ;
                    // Enter commits a typed reference level through SetRefLevel. The knob applies
                    // step changes through SetRefLevelIncr.
                    CurrentMenu.EnterFunction = this.SetRefLevel;
                    CurrentMenu.KnobFunction = this.SetRefLevelIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 2:
                    int traceIndex = TraceSelected-1;
                    int measId =GetTraceMeasId(TraceFormatVector[traceIndex]);
                    lblParamName.Text = "Ref. Position";
                    txtParamEdit.Text = string.Format("{0}",FormatRefPos(traceIndex));
                    CurrentMenu.EnterFunction = this.SetRefPosition;
                    CurrentMenu.KnobFunction = this.SetRefPosIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 3:
                    lblParamName.Text = string.Format("Scale {0}",FormatScaleString2(TraceSelected-1)); 
                    int PointIndex_;
                    // PointPerDivIdx stores an index into a per-format table, not the scale value
                    // itself. LoadTraceFormatId turns that index into the displayed number.
                    PointIndex_ = PointPerDivIdx[GetTraceMeasId(TraceFormatVector[TraceSelected-1]),(TraceSelected-1)].UiVal;
                    txtParamEdit.Text = LoadTraceFormatId(TraceSelected-1,PointIndex_);
                    CurrentMenu.EnterFunction = this.SetPointPerDivIdx;
                    CurrentMenu.KnobFunction = this.SetPointPerDivIdxIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 4: 
                   // Autoscale has no editable value, so the edit box is emptied and Enter and the
                   // knob are both bound to Fnull.
                   lblParamName.Text = "Autoscale";
                   txtParamEdit.Text = "";
                   CurrentMenu.EnterFunction = this.Fnull;
                   CurrentMenu.KnobFunction = this.Fnull;
                   // After SetAutoscale(false), the scale menu is reloaded with 1 as its start
                   // parameter and the plot is redrawn with InitPlot(true).
                   SetAutoscale(false);
                   LoadMenuScale(1);
                   InitPlot(true);
                   break;
                case 5: 
                   lblParamName.Text = "Log/Lin";
                   // XLogBase toggles between 0, shown as "Linear", and 10, shown as
                   // "Logarithmic". Each press flips it and then rebuilds the menu and the plot.
                   if (plotter1.XLogBase == 0)
                      {
                       plotter1.XLogBase = 10;
                       txtParamEdit.Text = "Logarithmic";
                       }
                   else
                       {
                       plotter1.XLogBase = 0;
                       txtParamEdit.Text = "Linear";
                        }
                   LoadMenuScale(0);
                   InitPlot(true);
                    break;
                case 6:
                     // Button 6 leaves the scale menu for the trace menu and refreshes the trace
                     // button captions.
                     LoadMenuTrace(0);
                     UpdateTraceButtonText();
                     break;
            }
            // The value is pre-selected only when nothing is already selected, so typing replaces
            // it. Button 4 is skipped because its box was just emptied.
            if (txtParamEdit.SelectionLength == 0)
            {
                if (SelectedParameter != 4)
                    txtParamEdit.SelectAll();
            }
           
            return 0;
        }
        /// <summary>
        /// Picks the per-division table that matches the trace's format and returns entry `point`
        /// with one decimal. Real and Imm share the Polar table, and any other format uses the
        /// Unassigned table. `point` must be a valid index into whichever table is chosen. For
        /// example, a LogMag entry of 10 returns "10.0".
        /// </summary>
        string LoadTraceFormatId(int traceIndex,int point)       
        {
            string ScaleDescription="";
            int measId= GetTraceMeasId(TraceFormatVector[traceIndex]);
            switch (TraceFormatVector[traceIndex])
            {         
                case TraceFormat.LogMag:
                    ScaleDescription =PointPerDiv_LogMag[point].ToString("##0.0");
                    break;
                case TraceFormat.Phase:
                    ScaleDescription =PointPerDiv_Phase[point].ToString("##0.0");
                    break;
                case TraceFormat.SWR:
                    ScaleDescription =PointPerDiv_SWR[point].ToString("##0.0");
                    break;
                case TraceFormat.Smith:
                    ScaleDescription =PointPerDiv_Smith[point].ToString("##0.0");
                    break;
                case TraceFormat.LinMag:
                    ScaleDescription =PointPerDiv_LinMag[point].ToString("##0.0");
                    break;
                case  TraceFormat.Delay:
                    ScaleDescription =PointPerDiv_Delay[point].ToString("##0.0");
                    break;
                case  TraceFormat.Real:
                    ScaleDescription =PointPerDiv_Polar[point].ToString("##0.0");
                    break;
                case  TraceFormat.Imm:
                    ScaleDescription =PointPerDiv_Polar[point].ToString("##0.0");
                    break;
                 default:
                    ScaleDescription = PointPerDiv_Unassigned[point].ToString("##0.0");
                    break;
                }
            return ScaleDescription;
        }

        /// <summary>
        /// Formats SweepTime with thousands grouping and up to six decimals, dropping trailing
        /// zeros, and appends "ms". For example, 1500.25 becomes "1,500.25ms" under the current
        /// culture's separators.
        /// </summary>
        string FormatSweepTime()
        {
            string SweepTimeFormat = "";
            SweepTimeFormat = string.Format("{0}ms", SweepTime.UiVal.ToString("###,##0.######"));
            return SweepTimeFormat;
        }
        /// <summary>
        /// Builds setup page 1 of 3. The two branches differ only in the fourth entry: ServiceMode
        /// shows "Meas. Point Time" with its value, otherwise that slot is blank. The callback
        /// lists are identical.
        /// </summary>
        void LoadMenuSetup(int SelectedParameter)
        {
            if (ServiceMode)
            {
                labelMM.Text = "SETUP";
                DimmedButton(0);
                // FilterBwPresetStr is indexed by BwFilterIdx.UiVal, so the stored index must lie
                // inside the preset table.
                CurrentMenu = new Menu("Filter BW", FilterBwPresetStr[BwFilterIdx.UiVal],
                                       "Point", SweepPointN.UiVal.ToString(),
                                       "Time", FormatSweepTime(),
                                       "Meas. Point Time", string.Format("{0}µs", MeasPointTime.UiVal.ToString("###,###,##0")),
                                       "Calibration", "",
                                       "Setup", "1/3",
                                       MenuSetupButton, MenuSetupButton, MenuSetupButton,
                                       MenuSetupButton, MenuSetupButton, MenuSetupButton,
                                       Fnull, ManageAssistant,
                                       Fnull, Fnull, Fnull, SetupParamUp , SetupParamDown, Fnull, Fnull, Fnull);
                // The order matters: CurrentMenu is replaced and applied before MenuSetupButton
                // runs, because the handler writes EnterFunction and KnobFunction into CurrentMenu
                // and would otherwise bind them on the previous menu.
                SelectedMenu = MenuList.SETUP;
                LoadMenu(CurrentMenu);
                MenuSetupButton(SelectedParameter);
            }
            else
            {
                labelMM.Text = "SETUP";
                DimmedButton(0);
                CurrentMenu = new Menu("Filter BW", FilterBwPresetStr[BwFilterIdx.UiVal],
                                       "Point", SweepPointN.UiVal.ToString(),"Time",FormatSweepTime(),
                                       "","",
                                        "Calibration", "",
                                       "Setup", "1/3",
                                       MenuSetupButton, MenuSetupButton, MenuSetupButton,
                                       MenuSetupButton, MenuSetupButton, MenuSetupButton,
                                       Fnull, ManageAssistant, Fnull, Fnull, Fnull, SetupParamUp,SetupParamDown,
                                       Fnull, Fnull, Fnull);
                SelectedMenu = MenuList.SETUP;
                LoadMenu(CurrentMenu);
                MenuSetupButton(SelectedParameter);
            }
        }
        /// <summary>
        /// Handles setup page 1. Buttons 1 to 4 open a parameter for editing, button 5 opens
        /// calibration and button 6 goes to page 2 with button 1 selected. A value outside 1 to 6,
        /// such as the 0 passed on return from calibration, matches no case and leaves the editor
        /// as it was.
        /// </summary>
        int MenuSetupButton(int btn)
        {
            SelectedButton = btn;
            switch (btn)
            {
                case 1:
                    lblParamName.Text = "Filter BW";
                    // Shows the preset text for the current bandwidth index, not a number.
                    // SetFilterBwtIncr steps through the presets with the knob.
                    txtParamEdit.Text = FilterBwPresetStr[BwFilterIdx.UiVal];
                    CurrentMenu.EnterFunction = this.SetFilterBwt;
                    CurrentMenu.KnobFunction = this.SetFilterBwtIncr;
                    this.ActiveControl = txtParamEdit;
                    SetButtonUnderline(1);
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;
                case 2:
                    lblParamName.Text = "Sweep point";
                    txtParamEdit.Text = SweepPointN.UiVal.ToString(); ;
                    CurrentMenu.EnterFunction = this.SetSweepPoint;
                    CurrentMenu.KnobFunction = this.SetSweepPointIncr;
                    this.ActiveControl = txtParamEdit;

                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    SetButtonUnderline(2);
                    break;
                case 3:
                    lblParamName.Text = "Sweep time";
                    txtParamEdit.Text = FormatSweepTime(); ;
                    CurrentMenu.EnterFunction = this.SetSweepTime;
                    CurrentMenu.KnobFunction = this.SetSweepTimeIncr;
                    this.ActiveControl = txtParamEdit;
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    SetButtonUnderline(3);
                    break;
                case 4:
                    // Outside ServiceMode button 4 has a blank caption, and pressing it changes
                    // nothing, so the previous label and Enter/knob bindings stay in place.
                    if (ServiceMode)
                    {
                        lblParamName.Text = "Meas. Time";
                        // "###,###,##0" prints a whole number with grouping, for example 12500
                        // becomes "12,500µs".
                        txtParamEdit.Text = string.Format("{0}µs", MeasPointTime.UiVal.ToString("###,###,##0")); ;
                        CurrentMenu.EnterFunction = this.SetMeasPointTime;
                        CurrentMenu.KnobFunction = this.SetMeasPointTimeIncr;
                        this.ActiveControl = txtParamEdit;
                        if (txtParamEdit.SelectionLength == 0)
                        {
                            txtParamEdit.SelectAll();
                        }
                        SetButtonUnderline(4);
                    }
                    break;
                case 5:       //calibration
                    // Opens calibration with 0, for which MenuCalibrationButton selects nothing
                    // and only resets the button fonts.
                    LoadMenuCalibration(0);
                    break;
                case 6:
                    LoadMenuSetup2(1);
                    break;
            }

            return 0;
        }
 
        /// <summary>
        /// Formats UIResfreshTime as a grouped whole number of milliseconds, for example 250
        /// becomes "250ms".
        /// </summary>
        string FormatUIRefreshTime()
        {
            string RefreshTimeValue = "";
            RefreshTimeValue=string.Format("{0}ms", UIResfreshTime.UiVal.ToString("###,##0"));
            return RefreshTimeValue;
        }
        /// <summary>
        /// Returns "On" or "Off" from ManagementPowerActive. The result is the value caption of
        /// button 3 on setup page 3 and is reapplied after each toggle.
        /// </summary>
        string PowerActive()
        {
            string RefreshTimeValue = "";
          if (ManagementPowerActive)
            RefreshTimeValue = "On";
            else
            RefreshTimeValue = "Off";
            return RefreshTimeValue;
        }
        /// <summary>
        /// Builds setup page 2 of 3. In ServiceMode button 2 shows the UI refresh time, and button
        /// 3 is wired straight to LoadMenuCw instead of MenuSetupButton2, so "CW DBG" opens that
        /// menu directly. Outside ServiceMode only the step knob ratio is shown.
        /// </summary>
        void LoadMenuSetup2(int SelectedParameter)
        {
            labelMM.Text = "SETUP";
            DimmedButton(0);
            if (ServiceMode)
            {
                // The ratio is displayed as "N/1", for example a UiVal of 5 shows "5/1".
                CurrentMenu = new Menu("Step Knob Ratio", StepKnobRatio.UiVal.ToString() + "/1",
                                       "UI Refresh time", FormatUIRefreshTime(),
                                       "CW DBG","",
                                       "", "",
                                       "", "",
                                       "Setup", "2/3",
                                       MenuSetupButton2, MenuSetupButton2, LoadMenuCw,
                                       MenuSetupButton2, MenuSetupButton2, MenuSetupButton2,
                                       Fnull, ManageAssistant,
                                       Fnull, Fnull, Fnull, Setup2ParamUp, Setup2ParamDown, Fnull ,Fnull ,Fnull );
            }
            else
            {
                CurrentMenu = new Menu("Step Knob Ratio", StepKnobRatio.UiVal.ToString() + "/1",
                                       "", "",
                                       "", "",
                                       "", "",
                                       "", "",
                                       "Setup", "2/3",
                                       MenuSetupButton2, MenuSetupButton2, MenuSetupButton2,
                                       MenuSetupButton2, MenuSetupButton2, MenuSetupButton2,
                                       Fnull, ManageAssistant, Fnull, Fnull, Fnull, Setup2ParamUp, Setup2ParamDown, Fnull ,Fnull ,Fnull );
           
            }
            SelectedMenu = MenuList.SETUP2;
            LoadMenu(CurrentMenu);
            MenuSetupButton2(SelectedParameter);
        }

        /// <summary>
        /// Handles setup page 2. Button 1 always selects the edit text, unlike page 1, which
        /// selects only when nothing is selected. Buttons 3 to 5 just clear the editor, and button
        /// 6 clears it before opening page 3 with 0.
        /// </summary>
        int MenuSetupButton2(int btn)
        {
            SelectedButton = btn;
            this.ActiveControl = txtParamEdit;
            switch (btn)
            {
                case 1:
                    lblParamName.Text = "Step Knob Ratio";
                    txtParamEdit.Text = StepKnobRatio.UiVal.ToString();
                    CurrentMenu.EnterFunction = this.SetStepKnobRatio;
                    CurrentMenu.KnobFunction = this.SetStepKnobRatioIncr;
                    txtParamEdit.SelectAll();
                    SetButtonUnderline(btn);
                    break;
                case 2:
                    // Outside ServiceMode button 2 is blank, and pressing it changes nothing.
                    if (ServiceMode)
                    {
                        lblParamName.Text = "UI Refr. Time";
                        txtParamEdit.Text = FormatUIRefreshTime();
                        CurrentMenu.EnterFunction = this.SetUITime;
                        CurrentMenu.KnobFunction = this.SetUITimeIncr;
                        txtParamEdit.SelectAll();
                        SetButtonUnderline(btn);
                    }
                    break;
                case 3:
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    break;
                case 4:
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    break;
                case 5:
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    break;
                case 6:
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    LoadMenuSetup3(0);
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Builds setup page 3 of 3. The keyboard and power-monitor captions come from
        /// KeyboardActive and PowerActive, so they reflect the current flags each time the page
        /// loads. The up/down callbacks are all Fnull on this page.
        /// </summary>
        void LoadMenuSetup3(int SelectedParameter)
        {
            labelMM.Text = "SETUP";
            DimmedButton(0);
          
            CurrentMenu = new Menu("About", "",
                                    "Screen Keyboard", KeyboardActive(),
                                    "Power Monitor", PowerActive(),
                                    "System", "",
                                    "Exit", "",
                                    "Setup", "3/3",
                                    MenuSetupButton3, MenuSetupButton3, MenuSetupButton3,
                                    MenuSetupButton3, MenuSetupButton3, MenuSetupButton3,
                                    Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull ,Fnull ,Fnull );
            SelectedMenu = MenuList.SETUP3;
            LoadMenu(CurrentMenu);
            // With the 0 passed from page 2, MenuSetupButton3 clears the editor and matches no
            // case, so no action runs on entry.
            MenuSetupButton3(SelectedParameter);

       }

        /// <summary>
        /// Handles setup page 3. Every press first clears the label and edit box and underlines the
        /// button, since none of these entries has an editable value.
        /// </summary>
        int MenuSetupButton3(int btn)
        {
            SelectedButton = btn;
            this.ActiveControl = txtParamEdit;
            lblParamName.Text =  ""; ;
            txtParamEdit.Text =  ""; ;
            SetButtonUnderline(btn);
            switch (btn)
            {
                case 1:
                    OpenAbout();
                    break;
                case 2:
                    // Toggles the on-screen keyboard flag and the keyboard icon together, so the
                    // icon is visible only while the feature is enabled.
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
                    // The new caption is written into CurrentMenu and the menu is applied again to
                    // repaint it. The underline is then set once more after the reload.
                    CurrentMenu.Btn2BStr = KeyboardActive();
                    LoadMenu(CurrentMenu);
                     SetButtonUnderline(btn);
                    break;
                case 3:
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    // Turning the power monitor on sets NoGraph and gives the plotter a
                    // zero-filled REPORT_SIZE byte buffer. Turning it off clears NoGraph and sets
                    // InfoBatteria to null. The grid is redrawn in both directions.
                    if (ManagementPowerActive == false)
                    {
                        ManagementPowerActive = true;
                        plotter1.RedrawGrid();
                        plotter1.NoGraph =true;
                        plotter1.InfoBatteria = new byte[REPORT_SIZE];
                    }
                    else
                    {
                        ManagementPowerActive = false;
                        plotter1.RedrawGrid();
                        plotter1.NoGraph = false;
                        plotter1.InfoBatteria = null;
                    }

                    CurrentMenu.Btn3BStr = PowerActive();
                    LoadMenu(CurrentMenu);
                    SetButtonUnderline(btn);
                    break;
                case 4:
                    // "System" minimizes the window rather than closing it.
                    WindowState = FormWindowState.Minimized;
                    break;
                case 5:
                    // FlagCloseSoftware is set before Close() is called, so it is already true
                    // while the form is closing.
                    FlagCloseSoftware  = true;
                    Close();
                    break;
                case 6:
                    // Button 6 wraps from page 3 back to page 1 with button 1 selected.
                    LoadMenuSetup(1);
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Returns the caption for the keyboard entry: "Enabled" or "Disabled" from
        /// EnableOnScreenKeyboard.
        /// </summary>
        string KeyboardActive()
        {
            string Btn2BStr;
            if (EnableOnScreenKeyboard == true)
                Btn2BStr = "Enabled";
            else
                Btn2BStr = "Disabled";
            return Btn2BStr;
        }

        /// <summary>
        /// Does nothing while the on-screen keyboard is disabled. If the keyboard process is not
        /// running it is shown. If it is running it is hidden, unless force is true. With force
        /// false each call therefore toggles the keyboard; with force true the call only ever shows
        /// it.
        /// </summary>
        void StartOSK1(bool force)
        {
            if (EnableOnScreenKeyboard == false) return;
            if (OskInterface.ProcessOskRunning() == false)
            {
                OskInterface.SetOnScreenKeyboardVisible(true);
            }
            else
            {
                if (force == false)
                {
                    OskInterface.SetOnScreenKeyboardVisible(false);
                }
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // A click toggles the on-screen keyboard through StartOSK1(false).
            StartOSK1(false);
        }

        private void lblParamName_Click(object sender, EventArgs e)
        {
           // A click on the parameter name toggles the on-screen keyboard in the same way.
           StartOSK1(false);
        }

        /// <summary>
        /// Builds the measurement-setups menu. Unlike the other loaders it calls no button handler
        /// on entry and clears every underline instead, so no button starts selected and Enter/knob
        /// keep their previous bindings.
        /// </summary>
        void LoadMenuMeasSetups(int SelectedParameter)
        {
            labelMM.Text = "SETUP";
            DimmedButton(0);
            CurrentMenu = new Menu("Standard", "",
                                   "Smith Chart", "",
                                   "", "",
                                   "", "",
                                   "", "",
                                   "- Back -", "", 
                                   MenuMeasSetupsButton, MenuMeasSetupsButton, MenuMeasSetupsButton,
                                   MenuMeasSetupsButton, MenuMeasSetupsButton, MenuMeasSetupsButton,
                                   Fnull, ManageAssistant, Fnull, Fnull, Fnull, Setup2ParamUp, Setup2ParamDown, Fnull, Fnull, Fnull);

            SelectedMenu = MenuList.MEASSETUPS;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
        }

        /// <summary>
        /// Records the button. Only button 6 has an effect, returning to setup page 2 with 0. With
        /// 0, MenuSetupButton2 matches no case and leaves the editor unchanged.
        /// </summary>
        int MenuMeasSetupsButton(int btn)
        {
            SelectedButton = btn;
            switch (btn)
            {
                case 6:       //back
                    LoadMenuSetup2(0);
                    break;
                case 1:       //standard
                    break;
                case 2:       //Smith Chart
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
        /// Builds the calibration entry menu. The two factory-cal entries and ALC get captions only
        /// in ServiceMode, and their handler cases also check ServiceMode, so the blank buttons do
        /// nothing otherwise.
        /// </summary>
        void LoadMenuCalibration(int SelectedParameter)
        {
            labelMM.Text = "CAL";
            DimmedButton(0);
            CurrentMenu = new Menu("S11", "Calibration",
                                  "S21", "Calibration",
                                   ServiceMode ? "S11" : "", ServiceMode ? "Factory Cal" : "",
                                   ServiceMode ? "S21" : "", ServiceMode ? "Factory Cal" : "",
                                   ServiceMode ? "ALC"  : "", "",
                                   "- Back -", "", MenuCalibrationButton, MenuCalibrationButton, MenuCalibrationButton,
                                   MenuCalibrationButton, MenuCalibrationButton, MenuCalibrationButton,
                                   Fnull, ManageAssistant,
                                   Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            // Clearing CalPerformedStatus on each entry means the "Done" captions on the S11 and
            // S21 pages start hidden.
            CalPerformedStatus = 0;
            SelectedMenu = MenuList.CAL;
            LoadMenu(CurrentMenu);
            MenuCalibrationButton(SelectedParameter);
        }

        /// <summary>
        /// Returns the index of the first trace whose state is ON, for example 1 for OFF, ON, ON.
        /// If no trace is ON it returns 0, even if trace 0 is off.
        /// </summary>
        int FindActiveTrace()
        {
            int Activetrace = 0;
            for (int i = 0; i < TraceStateVector.Length; i++)
            {
                if (TraceStateVector[i] ==  TraceState.ON)
                {
                    Activetrace = i;
                    break;
                }
            }
            return Activetrace;
        }

        /// <summary>
        /// Handles the calibration entry menu. Every press, including one matching no case, ends by
        /// restyling all six buttons and focusing the edit box.
        /// </summary>
        int MenuCalibrationButton(int btn)
        {
            SelectedButton = btn;
            int traceIndex = TraceSelected - 1;
            switch (btn)
            {
                case 1:
                    // The trace setup is saved before anything is changed, so Back on this page or
                    // a sub-page can restore it with RestorePreCalibrationTraceStatus.
                    SavePreCalibrationTraceStatus();
                    // If the selected trace is off, the first ON trace is used instead, and
                    // TraceSelected is updated as its 1-based number. For example, index 2 gives
                    // TraceSelected 3.
                    if (TraceStateVector[traceIndex] == TraceState.OFF)
                    {
                        traceIndex = FindActiveTrace();
                        TraceSelected = traceIndex + 1;
                    }
                    // The chosen trace's format is set from GetTraceFormat(1) before the trace is
                    // activated for S11, and the button captions, grid type and plot are then
                    // refreshed to match.
                    TraceFormatVector[traceIndex] =  GetTraceFormat(1);
                    ActivateTraceForCalib(TraceMeas.S11, false);
                    UpdateTraceButtonText();
                    SetPlotGridType();
                    InitPlot(true);
                    LoadMenuCalibrationS11(0);
                    // The status is zeroed after LoadMenuCalibrationS11 has already built its
                    // captions. Since entry to this menu also zeroes it, the sub-page opens with
                    // "Done" hidden.
                    CalPerformedStatus = 0;
                    break;
                case 2:
                    SavePreCalibrationTraceStatus();
                    if (TraceStateVector[traceIndex] ==  TraceState.OFF)
                    {
                        traceIndex = FindActiveTrace();
                        TraceSelected = traceIndex + 1;
                    }
                    TraceFormatVector[traceIndex] =  GetTraceFormat(1);
                    // Same sequence as button 1, but the trace is activated for S21 and the S21
                    // sub-page is opened.
                    ActivateTraceForCalib(TraceMeas.S21,false);
                    UpdateTraceButtonText();
                    SetPlotGridType();
                    InitPlot(true);
                    LoadMenuCalibrationS21(0);
                    CalPerformedStatus = 0;
                    break;
                case 3: // S11
                    if (ServiceMode)
                    {
                        // Factory calibration loads its menu before saving the trace status, the
                        // reverse of buttons 1 and 2.
                        LoadMenuFactoryCalibrationS11(0);
                        SavePreCalibrationTraceStatus();
                        CalPerformedStatus = 0;
                    }
                    break;
                case 4: // S21
                    if (ServiceMode)
                    {
                       LoadMenuFactoryCalibrationS21(0);
                       SavePreCalibrationTraceStatus();
                       CalPerformedStatus = 0;
                    }
                    break;
                case 5: // ALC
                    if (ServiceMode)
                     {
                        OpenAlcCalibration();
                     }
                    break;
                 case 6: // back
                    // Back restores the trace setup saved on entry, then opens setup page 1 with
                    // 0, which selects no parameter there.
                    RestorePreCalibrationTraceStatus();
                    LoadMenuSetup(0);
                    break;
            }
            // Only the pressed button is underlined, and all six buttons are bold. Each font is
            // built from btn1.Font1, whose style is replaced, not combined: after btn1 becomes
            // Bold|Underline, btn2 still ends up Bold only.
            btn1.Font1 =  btn == 1 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 =  btn == 2 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 =  btn == 3 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 =  btn == 4 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 =  btn == 5 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 =  btn == 6 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);

            this.ActiveControl = txtParamEdit;
            if (txtParamEdit.SelectionLength == 0)
            {
                txtParamEdit.SelectAll();
            }
            return 0;
        }



        /// <summary>
        /// Builds the S11 calibration page. "Done" appears on button 5 only when all three low
        /// status bits are set. For example, CalPerformedStatus 5 gives 5 &amp; 7 = 5, so no
        /// caption, while 7 gives 7 and shows "Done".
        /// </summary>
        void LoadMenuCalibrationS11(int SelectedParameter)
        {
            labelMM.Text = "CALIBRATION";
            int FlagMask = 7;
            bool IsCalDone = (CalPerformedStatus & FlagMask) == FlagMask ? true : false;
            DimmedButton(0);
            CurrentMenu = new Menu("Open", "",
                                  "Short", "", 
                                  "Load", "",
                                   "Reset", "", 
                                   IsCalDone ? "Done" : "",  "",
                                   "- Back -", "", MenuCalibrationS11Button, MenuCalibrationS11Button, MenuCalibrationS11Button,
                                  MenuCalibrationS11Button, MenuCalibrationS11Button, MenuCalibrationS11Button,
                                   Fnull, ManageAssistant,
                                   Fnull, Fnull,Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            // The S11 and S21 pages both report CAL3T as the selected menu.
            SelectedMenu = MenuList.CAL3T;

            LoadMenu(CurrentMenu);
            // This calls the entry menu's handler, not MenuCalibrationS11Button. With the 0 that
            // every caller passes, it matches no case and only resets the fonts and focus. A
            // non-zero value would run the entry menu's action for that button.
            MenuCalibrationButton(SelectedParameter);
        }

        /// <summary>
        /// Handles the S11 page. Each measurement step and Reset rebuilds the page, so the "Done"
        /// caption is recomputed from CalPerformedStatus after the step. Done does not rebuild the
        /// page.
        /// </summary>
        int MenuCalibrationS11Button(int btn)
        {
            SelectedButton = btn;
            switch (btn)
            {
                case 1: //open
                    StartOpenCalS11();
                    LoadMenuCalibrationS11(0);
                    break;
                case 2: //short
                    StartShortCalS11();
                    LoadMenuCalibrationS11(0);
                    break;
                case 3: //load
                    StartLoadCalS11();
                    LoadMenuCalibrationS11(0);
                    break;
                case 4: //reset
                    InvalidateCalS11();
                    LoadMenuCalibrationS11(0);
                    break;
                case 5: // done
                    DoneCalS11();
                    break;
                case 6: // back
                    // Back restores the saved trace setup and returns to the calibration entry
                    // menu, which also zeroes CalPerformedStatus.
                    RestorePreCalibrationTraceStatus();
                    LoadMenuCalibration(0);
                    break;
            }

            // Same restyling as the entry menu: the pressed button is underlined, and every font
            // is derived from btn1's with its style replaced.
            btn1.Font1 =  btn == 1 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 =  btn == 2 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 =  btn == 3 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 =  btn == 4 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 =  btn == 5 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 =  btn == 6 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);

            this.ActiveControl = txtParamEdit;
            if (txtParamEdit.SelectionLength == 0)
            {
                txtParamEdit.SelectAll();
            }
            return 0;
        }

        /// <summary>
        /// Builds the S21 page. "Done" depends only on the bit with value 8, so status 15 shows it
        /// and status 7 does not. The three S11 bits play no part here.
        /// </summary>
        void LoadMenuCalibrationS21(int SelectedParameter)
        {
            labelMM.Text = "CALIBRATION";
            bool IsCalDone = (CalPerformedStatus & 8)  == 8 ? true : false;
            DimmedButton(0);
            CurrentMenu = new Menu("Through", "",
                                   "", "", 
                                   "", "",
                                   "Reset", "", 
                                   IsCalDone ? "Done" : "",  "",
                                   "- Back -", "", MenuCalibrationS21Button, MenuCalibrationS21Button, MenuCalibrationS21Button,
                                   MenuCalibrationS21Button, MenuCalibrationS21Button, MenuCalibrationS21Button,
                                   Fnull, ManageAssistant,
                                   Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.CAL3T;
  
            LoadMenu(CurrentMenu);
            MenuCalibrationButton(SelectedParameter);
        }

        /// <summary>
        /// Handles the S21 page. Buttons 2 and 3 have blank captions and no case, so pressing them
        /// only restyles the buttons and refocuses the edit box.
        /// </summary>
        int MenuCalibrationS21Button(int btn)
        {
            SelectedButton = btn;
            switch (btn)
            {
                case 1: //Through
                    StartThroughCalS21();
                    // Through and Reset rebuild the page so the "Done" caption follows
                    // CalPerformedStatus.
                    LoadMenuCalibrationS21(0);
                    break;
                case 4: //reset
                    InvalidateCalS21();
                    LoadMenuCalibrationS21(0);
                    break;
                case 5: // done
                    DoneCalS21();
                    break;
                case 6: // back
                    // Back restores the saved trace setup, like the S11 page, and returns to the
                    // calibration entry menu.
                    RestorePreCalibrationTraceStatus();
                    LoadMenuCalibration(0);
                    break;
            }

            btn1.Font1 =  btn == 1 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 =  btn == 2 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 =  btn == 3 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 =  btn == 4 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 =  btn == 5 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 =  btn == 6 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);

           this.ActiveControl = txtParamEdit;
            if (txtParamEdit.SelectionLength == 0)
            {
                txtParamEdit.SelectAll();
            }
            return 0;
        }

    }
}
