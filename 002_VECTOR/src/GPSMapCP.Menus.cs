/*
 * Drives the form's soft-key menus. Each LoadMenu* method builds a Menu with six label/value pairs
 * and their handler delegates, stores it in CurrentMenu, sets SelectedMenu, renders it with
 * LoadMenu and then calls its own button handler with the starting selection. Button handlers fill
 * lblParamName and txtParamEdit and rebind CurrentMenu.EnterFunction and KnobFunction to setter
 * methods. Setters parse the edit box or step a value with Incr, then reload their menu so the
 * labels show the stored value. Mode pages end the form by setting NewInstrumentModeId and
 * DialogResult, while UpdateMeasStatus and UpdateTracesStatus pack the current flags into the
 * integers MeasurementConfig and TracesStatus.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace VECTOR
{
    public partial class GPSMapCP : Form, IRemoteCmd
    {
        /// <summary>
        /// Marshals a reload of the GPS log menu onto the UI thread. When btn1 reports
        /// InvokeRequired, the method wraps itself in a LoadMenuSetupCB delegate and Invokes it, so
        /// the second pass runs on the UI thread and takes the else branch. Any exception from
        /// Invoke, for example when the window handle no longer exists, is ignored and the menu is
        /// simply not redrawn.
        /// </summary>
        void LoadMenuLogGPSCb(int SelParameter)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuSetupCB d = new LoadMenuSetupCB(LoadMenuLogGPSCb);
                try
                {
                    Invoke(d, new object[] { SelParameter });
                }
                catch (Exception)
                {
                }
            }
            else
            {
                LoadMenuLogGPS(SelParameter);
            }
        }

        /// <summary>
        /// Enter handler for the log interval. It extracts the number from the edit box, rounds it
        /// to six decimals and truncates it to whole seconds. It changes LogTimeIdx only when that
        /// second count appears exactly in LogTimeSecs; otherwise the old index stays. It always
        /// redraws the menu at button 3 and returns 0.
        /// </summary>
        int SetLogTime(double coeff)
        {
            string s1 = "";
            double setValue = 0;
            int operatorSecs = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out s1))
            {
                try
                {
                    setValue = Convert.ToDouble(s1);
                    setValue = Math.Round(setValue, 6);
                }
                catch (Exception e)
                {
                    // On a parse failure nothing is stored, but the menu is still redrawn so the
                    // edit box shows the current value again.
                    LoadMenuLogGPSCb(3);
                    return 0;
                }
                // The cast truncates toward zero, so typing 12.9 searches for 12 seconds, not 13.
                operatorSecs = (int)setValue;
                SearchInLogTimeArray(operatorSecs);

            }
            LoadMenuLogGPSCb(3);
            return 0;
        }
        /// <summary>
        /// Knob handler: moves LogTimeIdx by IncrCount steps in the given direction, then redraws
        /// so the label follows the new index.
        /// </summary>
        int SetLogTimeIncr(IncrDirection IncrDir, double IncrCount)
        {
            LogTimeIdx.Incr(IncrDir, IncrCount);
            LoadMenuLogGPSCb(3);
            return 0;
        }
        /// <summary>
        /// Linear search of LogTimeSecs where the first equal entry wins. On a match UiVal becomes
        /// that index and the method returns true; with no match it returns false and leaves UiVal
        /// untouched.
        /// </summary>
        bool SearchInLogTimeArray(int secs)
        {
            for (int i = 0; i < LogTimeSecs.Length; i++)
            {
                if(secs == LogTimeSecs[i])
                {
                    LogTimeIdx.UiVal = i;                   
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Rebuilds MeasurementConfig from scratch on every call, so a flag that has been cleared
        /// also drops out of the word. The constant base bit is always present, bit 0 marks
        /// CwDbgFlg and the CwStopPointIdx value is shifted up by 8. For example, CwDbgFlg set with
        /// UiVal 3 gives 0x4000000 | 1 | 0x300 = 0x4000301.
        /// </summary>
        private void UpdateMeasStatus()
        {
            int MeasurementConfigTemp = 0x4000000;
            if (CwDbgFlg)
            {
                MeasurementConfigTemp |= 1;
                MeasurementConfigTemp |= CwStopPointIdx.UiVal << 8;
            }
            // The literal 0x80000000 is a uint outside int range, so unchecked is required to cast
            // it. The cast sets only the sign bit, which makes the result negative when SwapMode
            // is on.
            if (SwapMode) MeasurementConfigTemp |= unchecked((int)0x80000000);
            MeasurementConfig = MeasurementConfigTemp;
        }
        /// <summary>
        /// Rebuilds TracesStatus from the current flags. Bit 16 is a one-shot reload request,
        /// DisableOffsetFreq 1, 2 and 3 map to 32, 64 and both, and any other value adds nothing. A
        /// trace bit is added only while tracing: S11=1, S21=2, S22=4, S12=8. For example,
        /// DisableOffsetFreq 3 while tracing S21 gives 32|64|2 = 98.
        /// </summary>
        private void UpdateTracesStatus()            
        {
            int TracesStatusTemp = 0;
            // ReloadDSPlib is cleared as soon as it is read, so the reload request appears in
            // exactly one status word; a second call before the flag is raised again leaves bit 16
            // off.
            if (ReloadDSPlib) { TracesStatusTemp |= 16; ReloadDSPlib = false; }
            if(DisableOffsetFreq == 1) TracesStatusTemp |= 32;
            else if(DisableOffsetFreq == 2) TracesStatusTemp |= 64;
            else if (DisableOffsetFreq == 3)
            {
                TracesStatusTemp |= 32;
                TracesStatusTemp |= 64;
            }
            if (TraceStateVector == TraceState.InTrace)
            {
                switch (TraceMeasVector)
                {
                    case TraceMeas.S11: TracesStatusTemp |= 1; break;
                    case TraceMeas.S21: TracesStatusTemp |= 2; break;
                    case TraceMeas.S12: TracesStatusTemp |= 8; break;
                    case TraceMeas.S22: TracesStatusTemp |= 4; break;
                }
            }
            TracesStatus = TracesStatusTemp;
        }

        #region LoadMenu
        /// <summary>
        /// Builds the SCALE page. Buttons 1 to 3 edit reference level, reference position and
        /// scale, button 5 restores defaults and button 6 goes back. The up and down arrows are
        /// wired to ScaleParamUp and ScaleParamDown, and the remaining delegate slots get Fnull.
        /// </summary>
        void LoadMenuScale(int SelectedParameter)
        {
            labelMM.Text = "SCALE";
            DimmedButton(0);
            CurrentMenu = new Menu("Ref. Level", FormatRefLevel(),
                                   "Ref. Position", FormatRefPos(),
                                   "Scale", FormatScaleString(),
                                   "", "",
                                   "Default", "",
                                   "- Back -", "",
                                   MenuScaleButton, MenuScaleButton, MenuScaleButton, MenuScaleButton, MenuScaleButton, MenuScaleButton,
                                   Fnull, ManageAssistant,
                                   Fnull, Fnull, Fnull,
                                   ScaleParamUp, ScaleParamDown,
                                   Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.SCALE;
            LoadMenu(CurrentMenu);
            // The handler runs after LoadMenu so the edit box and key bindings match the requested
            // button. With 0 no case matches, and only the text selection step runs.
            MenuScaleButton(SelectedParameter);
        }
        /// <summary>
        /// For buttons 1 to 3 it shows the value stored for the current trace format and points
        /// Enter and the knob at that parameter's setters. Button 5 resets all three values and
        /// rebuilds the page, and button 6 returns to the trace menu. In every case it returns 0.
        /// </summary>
        int MenuScaleButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            this.ActiveControl = txtParamEdit;
            switch (SelectedParameter)
            {
                case 1:                    
                    lblParamName.Text = string.Format("Ref. Level {0}", FormatRefLevel2());
                    // RefLevel keeps one entry per trace format, selected through GetTraceMeasId.
                    // Switching format therefore shows a different stored level.
                    txtParamEdit.Text = RefLevel[GetTraceMeasId(TraceFormatVector)].UiVal.ToString("##0.0");
                    CurrentMenu.EnterFunction = SetRefLevel;
                    CurrentMenu.KnobFunction = SetRefLevelIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 2:
                    int t1 = GetTraceMeasId(TraceFormatVector);
                    lblParamName.Text = "Ref. Position";
                    txtParamEdit.Text = string.Format("{0}", FormatRefPos());
                    CurrentMenu.EnterFunction = SetRefPosition;
                    CurrentMenu.KnobFunction = SetRefPosIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 3:
                    lblParamName.Text = string.Format("Scale {0}",FormatScaleString2());
                    int t2 = GetTraceMeasId(TraceFormatVector);
                    int pointPerDiv = PointPerDivIdx[t2].UiVal;
                    txtParamEdit.Text = LoadTraceFormatId(pointPerDiv);
                    CurrentMenu.EnterFunction = SetPointPerDivIdx;
                    CurrentMenu.KnobFunction = SetPointPerDivIdxIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 5:
                    SetRefLevelDefaultValue();
                    SetRefPositionDefaultValue();
                    SetPointPerDivDefaultValue();
                    // This nested reload selects button 1 again and refreshes every label with the
                    // defaults before the plot is redrawn with the new scale.
                    LoadMenuScale(1);
                    InitPlot(true);
                    break;
                case 6:
                    LoadMenuTrace(0);
                    break;
            };
            // Selecting all the text lets the next keystroke replace the value instead of
            // appending to it. An existing selection is kept, and button 4 is skipped.
            if (txtParamEdit.SelectionLength == 0 && SelectedParameter != 4) txtParamEdit.SelectAll();
            return 0;
        }
        /// <summary>
        /// Turns an index into the display text of the PointPerDiv_LogMag table using "##0.0". An
        /// entry of 10 becomes "10.0" and 0.5 becomes "0.5". An index outside the table throws.
        /// </summary>
        string LoadTraceFormatId(int point)
        {
            string s = "";
            int t2 = GetTraceMeasId(TraceFormatVector);
             s = PointPerDiv_LogMag[point].ToString("##0.0");
            return s;
        }

        /// <summary>
        /// Builds the min/max hold page: two toggles whose labels show STR_MARKER_ON or "OFF", two
        /// reset buttons and a back button. This page also sets SelectedMenu to SCALE.
        /// </summary>
        void LoadMenuTraceMode(int SelectedParameter)
        {
            labelMM.Text = "TRACE";
            DimmedButton(0);
            CurrentMenu = new Menu("Enable Min Hold", EnMinHold ? STR_MARKER_ON : "OFF",
                                   "Enable Max Hold", EnMaxHold ? STR_MARKER_ON : "OFF",
                                    "Reset", "Min Hold","Reset", "Max Hold",
                                   "", "",
                                   "- Back -", "",
                                   MenuTraceModeButton, MenuTraceModeButton, MenuTraceModeButton, MenuTraceModeButton, MenuTraceModeButton, MenuTraceModeButton,
                                   Fnull, ManageAssistant,
                                   Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.SCALE;
            LoadMenu(CurrentMenu);
            MenuTraceModeButton(SelectedParameter);
        }
        /// <summary>
        /// Buttons 1 and 2 flip the hold flags, buttons 3 and 4 only request a reset, button 5
        /// binds the averaging depth to Enter, the knob and both arrows, and button 6 goes back.
        /// </summary>
        int MenuTraceModeButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            this.ActiveControl = txtParamEdit;
            switch (SelectedParameter)
            {
                case 1:
                    lblParamName.Text = "Enable Min Hold";
                    if (EnMinHold)
                    {
                        txtParamEdit.Text = "OFF";
                        EnMinHold = false;
                    }
                    else
                    {
                        txtParamEdit.Text = STR_MARKER_ON;
                        // Turning a hold on also raises its reset flag, so the held trace starts
                        // fresh instead of keeping values left over from an earlier hold.
                        EnMinHold = true;
                        ResetMinHoldFlag_Demod= true;
                    }
                    SetButtonUnderline(SelectedParameter);
                    InitPlot(false);
                    // Rebuilding with 0 rewrites the button labels so the toggle shows its new
                    // state. No case handles 0, so the label and edit box set above stay as they
                    // are.
                    LoadMenuTraceMode(0);
                    break;
                case 2:
                    lblParamName.Text = "Enable Max Hold";
                    if (EnMaxHold)
                    {
                        txtParamEdit.Text = "OFF";
                        EnMaxHold = false;
                    }
                    else
                    {
                        txtParamEdit.Text = STR_MARKER_ON;
                        EnMaxHold = true;
                        ResetMaxHoldFlag_Demod = true;
                    }
                    SetButtonUnderline(SelectedParameter);
                    InitPlot(false);
                    LoadMenuTraceMode(0);
                    break;
                case 3:
                    // A reset only raises the flag and redraws; the hold stays enabled.
                    ResetMinHoldFlag_Demod = true;
                    InitPlot(false);
                    break;
                case 4:
                    ResetMaxHoldFlag_Demod = true;
                    InitPlot(false);
                    break;
                case 5:
                    lblParamName.Text = "AVG Depth";
                    txtParamEdit.Text = PlotAvgDepth.UiVal.ToString();
                    CurrentMenu.EnterFunction = SetAVGdepth;
                    CurrentMenu.KnobFunction = SetAVGdepthIncr;
                    CurrentMenu.UpArrFunction = SetAVGdepthUpFunc;
                    CurrentMenu.DownArrFunction = SetAVGdepthDownFunc;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 6:
                    LoadMenuTrace(0);
                    break;
            };
            if (txtParamEdit.SelectionLength == 0 && SelectedParameter != 4) txtParamEdit.SelectAll();
            return 0;
        }

        /// <summary>
        /// Forces the bandwidth preset index for the TETRA, DMR and PMR pan modes (6, 4 and 5) and
        /// keeps it unchanged in every other mode. Because the setup page calls this while it is
        /// built, opening Setup in those modes overwrites any bandwidth chosen before.
        /// </summary>
        string LoadFilter()
        {
            if (MODE_pan == MODEPAN.TETRA) { BwFilterIdx.UiVal = 6; }
            else if (MODE_pan == MODEPAN.DMR) { BwFilterIdx.UiVal = 4; }
            else if (MODE_pan == MODEPAN.PMR) { BwFilterIdx.UiVal = 5; }
           
            return FilterBwPresetStr[BwFilterIdx.UiVal];
        }
        /// <summary>
        /// Builds setup page 1/3. The Offset Lev and 728 Freq entries get their labels and values
        /// only in ServiceMode; otherwise both label and value are empty strings.
        /// </summary>
        void LoadMenuSetup(int SelectedParameter)
        {
            labelMM.Text = "SETUP";
            DimmedButton(0);
            CurrentMenu = new Menu("CP BW", LoadFilter(),
                                   "", "",
                                   "", "",
                                   ServiceMode? "Offset Lev":"", ServiceMode ? OffsetLevdll.UiVal.ToString("0.0"): "",
                                   ServiceMode ? "728 Freq" : "", ServiceMode ? FreqValue728dll.UiVal.ToString(FREQ_FORMAT_HZ) : "",                                   
                                   "Setup", "1/3",
                                   MenuSetupButton, MenuSetupButton, MenuSetupButton, MenuSetupButton, MenuSetupButton, MenuSetupButton, 
                                   Fnull, ManageAssistant,
                                   Fnull, Fnull, Fnull,
                                   SetupParamUp, SetupParamDown,
                                   Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.SETUP;
            LoadMenu(CurrentMenu);
            MenuSetupButton(SelectedParameter);
        }
        /// <summary>
        /// Button 1 edits the bandwidth preset and button 6 moves to page 2. Buttons 4 and 5 act
        /// only in ServiceMode; outside it they change nothing, matching their blank labels.
        /// </summary>
        int MenuSetupButton(int btn)
        {
            SelectedButton = btn;
            switch (btn)
            {
                case 1:
                    lblParamName.Text = "Filter BW";
                    txtParamEdit.Text = FilterBwPresetStr[BwFilterIdx.UiVal];
                    CurrentMenu.EnterFunction = SetFilterBwt;
                    CurrentMenu.KnobFunction = SetFilterBwtIncr;
                    this.ActiveControl = txtParamEdit;
                    SetButtonUnderline(1);
                    if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
                    break;
                case 4:
                    if (ServiceMode)
                    {
                        lblParamName.Text = "Offset Lev";
                        txtParamEdit.Text = OffsetLevdll.UiVal.ToString(".0");
                        this.ActiveControl = txtParamEdit;
                        if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
                        CurrentMenu.EnterFunction = SetOffsetLev;
                        // Binding Fnull means turning the knob has no effect while Offset Lev is
                        // selected, so the value can only be typed.
                        CurrentMenu.KnobFunction = Fnull;
                        SetButtonUnderline(4);
                    }
                    break;
                case 5:
                    if (ServiceMode)
                    {
                        lblParamName.Text = "728 Calib Freq.";
                        txtParamEdit.Text = FreqValue728dll.UiVal.ToString(FREQ_FORMAT_HZ);                        
                        this.ActiveControl = txtParamEdit;
                        if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
                        CurrentMenu.EnterFunction = Set728Freq;
                        CurrentMenu.KnobFunction = Set728FreqIncr;
                        SetButtonUnderline(5);
                    }
                    break;                
                case 6:
                    LoadMenuSetup2(1);
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Enter handler for the 728 calibration frequency. Convert.ToInt32 accepts only whole
        /// numbers, so an entry like "12.5" throws and the method returns at once without storing
        /// or redrawing. On success it stores the value and raises SendTaraturaValue so the new
        /// value is marked for sending.
        /// </summary>
        int Set728Freq(double coeff)
        {
            string s1 = "";
            int setValue = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out s1))
            {
                try
                {
                    setValue = Convert.ToInt32(s1);
                    FreqValue728dll.UiVal = setValue;
                    SendTaraturaValue = true;
                }
                catch (Exception e)
                {
                    return 0;
                }
            }
            // Reloading at button 5 refreshes the label and reselects the field, so the edit box
            // shows the stored value in FREQ_FORMAT_HZ.
            LoadMenuSetup(5);
            return 0;
        }

        /// <summary>
        /// Knob handler: steps FreqValue728dll and reloads page 1 at button 5. It does not raise
        /// SendTaraturaValue, unlike the Enter path.
        /// </summary>
        int Set728FreqIncr(IncrDirection Incr, double IncrCount)
        {
            FreqValue728dll.Incr(Incr, IncrCount);
            LoadMenuSetup(5);
            return 0;
        }

        /// <summary>
        /// Same flow as Set728Freq but parsed as a double, so fractional offsets are accepted. A
        /// parse failure returns without reloading the page.
        /// </summary>
        int SetOffsetLev(double coeff)
        {
            string s1 = "";
            double setValue = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out s1))
            {
                try
                {
                    setValue = Convert.ToDouble(s1);
                    OffsetLevdll.UiVal = setValue;
                    SendTaraturaValue = true;
                }
                catch (Exception e)
                {
                    return 0;
                }
            }
            LoadMenuSetup(4);
            return 0;
        }
                
        /// <summary>
        /// "###,##0" adds group separators from the current culture, so 1500 gives "1,500ms" where
        /// the separator is a comma, and 0 gives "0ms".
        /// </summary>
        string FormatUIRefreshTime()
        {
            string s = ""; 
            s = string.Format("{0}ms", UIResfreshTime.UiVal.ToString("###,##0"));     
            return s;
        }
        string PowerActive()
        {
            string s = "";
            if (ManagementPowerActive) { s = "On"; }
            else { s = "Off"; }
            return s;
        }
        /// <summary>
        /// Builds setup page 2/3. The bit shift and Reload DLL entries show labels only in
        /// ServiceMode.
        /// </summary>
        void LoadMenuSetup2(int SelectedParameter)
        {
            labelMM.Text = "SETUP";
            DimmedButton(0);
            CurrentMenu = new Menu("Step Knob Ratio", StepKnobRatio.UiVal.ToString() + "/1",
                                   "UI Refresh time", FormatUIRefreshTime(),
                                   ServiceMode ? "bit shift" : "", ServiceMode ? ShiftBit.UiVal.ToString() : "",
                                   ServiceMode ? "Reload DLL" : "", "",
                                   "", "",
                                   "Setup", "2/3",
                                   MenuSetupButton2, MenuSetupButton2, MenuSetupButton2, MenuSetupButton2, MenuSetupButton2, MenuSetupButton2,
                                   Fnull, ManageAssistant,
                                   Fnull, Fnull, Fnull,
                                   Setup2ParamUp, Setup2ParamDown,
                                   Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.SETUP2;
            LoadMenu(CurrentMenu);
            MenuSetupButton2(SelectedParameter);
        }
        /// <summary>
        /// Buttons 1 and 2 bind the knob ratio and UI refresh time setters. Button 3 only displays
        /// the bit shift value and binds no setter. Button 4 requests a DSP reload, and button 6
        /// clears the edit area and moves to page 3.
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
                    CurrentMenu.EnterFunction = SetStepKnobRatio;
                    CurrentMenu.KnobFunction = SetStepKnobRatioIncr;
                    txtParamEdit.SelectAll();
                    SetButtonUnderline(btn);
                    break;
                case 2:
                    lblParamName.Text = "UI Refr. Time";
                    // The edit box receives the formatted text with its "ms" suffix and group
                    // separators, not the raw number.
                    txtParamEdit.Text = FormatUIRefreshTime(); ;
                    CurrentMenu.EnterFunction = SetUITime;
                    CurrentMenu.KnobFunction = SetUITimeIncr;
                    txtParamEdit.SelectAll();
                    SetButtonUnderline(btn);
                    break;
                case 3:
                    if (ServiceMode)
                    {
                        lblParamName.Text = "Bit Shift";
                        txtParamEdit.Text = ShiftBit.UiVal.ToString();
                    }
                    break;
                case 4:
                    if (ServiceMode)
                    {
                        // ReloadDSPlib is later consumed by UpdateTracesStatus as bit 16.
                        // ForceSendSweepTable is raised in the same step, so both requests are
                        // pending together.
                        ReloadDSPlib = true;
                        ForceSendSweepTable = true;
                    }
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
        /// Enter handler that switches ServiceMode. Only AllowThousands is passed, so "1,234"
        /// parses as 1234 but a sign or surrounding spaces make it throw. Only the values
        /// ATTIVASERVICE and DISATTIVASERVICE change the mode; any other number is ignored. Page 2
        /// is always reloaded through the thread-marshalling callback.
        /// </summary>
        int SetActiveService(double coeff)
        {
            string s1 = "";
            int setValue = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out s1))
            {
                try
                {
                    setValue = Int32.Parse(s1, System.Globalization.NumberStyles.AllowThousands);
                }
                catch (Exception)
                {
                    LoadMenuSetup2Cb(0);
                    return 0;
                }
                if (setValue == ATTIVASERVICE) { ServiceMode = true; }
                else if (setValue == DISATTIVASERVICE) { ServiceMode = false; }
            }
            LoadMenuSetup2Cb(0);
            return 0;
        }

        /// <summary>
        /// Builds setup page 3/3 with About, the keyboard and power-monitor toggles, System, Exit
        /// and a link back to page 1.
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
                                   MenuSetupButton3, MenuSetupButton3, MenuSetupButton3, MenuSetupButton3, MenuSetupButton3, MenuSetupButton3, 
                                   Fnull, ManageAssistant,
                                   Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.SETUP3;
            LoadMenu(CurrentMenu);
            MenuSetupButton3(SelectedParameter);
        }
        /// <summary>
        /// The edit area is cleared and the pressed button underlined before the switch, so every
        /// button on this page starts from an empty editor.
        /// </summary>
        int MenuSetupButton3(int btn)
        {
            SelectedButton = btn;
            this.ActiveControl = txtParamEdit;
            lblParamName.Text = "";
            txtParamEdit.Text = "";
            SetButtonUnderline(btn);
            switch (btn)
            {
                case 1:
                    OpenAbout();
                    break;
                case 2:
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
                    // Only the label string inside CurrentMenu is patched and LoadMenu called
                    // again, so the handlers stay bound and the page is not rebuilt.
                    CurrentMenu.Btn2BStr = KeyboardActive();
                    LoadMenu(CurrentMenu);
                    SetButtonUnderline(btn);
                    break;
                case 3:
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    // Entering power-monitor view hides the measurement labels, the GPS panel and
                    // the CP grid, then gives plotter_scan a fixed rectangle and a 40-pixel bottom
                    // border. Leaving it restores the labels, a 70-pixel border and the grid
                    // (shown unless EnableTableCP is Disable), then resizes and reinitialises the
                    // plot.
                    if (!ManagementPowerActive)
                    {
                        lblFreq.Visible = false;
                        lblSpan.Visible = false;
                        lblDiv.Visible = false;
                        lblFFTres.Visible = false;
                        lblAVG.Visible = false;
                        panelGPSinfo.Visible = false;
                        gridCPmap.Visible = false;
                        plotter_scan.Location = new System.Drawing.Point(65, 120);
                        plotter_scan.Size = new System.Drawing.Size(650, 437);
                        plotter_scan.BorderBottom = 40;
                        plotter_scan.Visible = true;
                        ManagementPowerActive = true;
                        // BorderBottom is set before RedrawGrid so the grid is drawn with the new
                        // margin.
                        plotter_scan.RedrawGrid();
                        plotter_scan.NoGraph = true;
                    }
                    else
                    {
                        lblFreq.Visible = true;
                        lblSpan.Visible = true;
                        lblDiv.Visible = true;
                        lblFFTres.Visible = true;
                        lblAVG.Visible = true;
                        panelGPSinfo.Visible = true;
                        ManagementPowerActive = false;
                        plotter_scan.BorderBottom = 70;                    
                        plotter_scan.RedrawGrid();
                        plotter_scan.NoGraph = false;
                        if (EnableTableCP == CP_Table.Disable) { gridCPmap.Visible = false; }
                        else { gridCPmap.Visible = true; }                                               
                        ResizePlotterPanorama();                                                
                        InitPlot(true);
                        // RecalculatePointCP is raised after the plot is rebuilt so the CP points
                        // are computed again for the restored layout.
                        RecalculatePointCP = true;
                    }
                    CurrentMenu.Btn3BStr = PowerActive();
                    LoadMenu(CurrentMenu);
                    SetButtonUnderline(btn);
                    break;
                case 4:
                    this.WindowState = FormWindowState.Minimized;                  
                    break;
                case 5:
                    // The flag is set before Close, so it is already true while the form's closing
                    // events run.
                    FlagCloseSoftware = true;
                    this.Close();
                    break;               
                case 6:
                    LoadMenuSetup(1);
                    break;
            }
            return 0;
        }
        string KeyboardActive()
        {
            string s;
            if (EnableOnScreenKeyboard) { s = "Enabled"; }
            else { s = "Disabled"; }
            return s;
        }

        /// <summary>
        /// Does nothing while the on-screen keyboard is disabled. If the keyboard process is not
        /// running, it is shown. If it is running, it is hidden unless force is true, so a call
        /// with force false acts as a toggle.
        /// </summary>
        private void StartOSK1(bool force)
        {
            if (!EnableOnScreenKeyboard)
                return;

            if (!OskInterface.ProcessOskRunning())
            {
                OskInterface.SetOnScreenKeyboardVisible(true);
            }
            else
            {
                if (!force)
                    OskInterface.SetOnScreenKeyboardVisible(false);
            }
        }
        /// <summary>
        /// Clicking the parameter label toggles the on-screen keyboard; it is never forced open.
        /// </summary>
        private void lblParamName_Click(object sender, EventArgs e)
        {
            StartOSK1(false);
        }

        /// <summary>
        /// Builds the mode page labelled 2/2. DimmedButton(0) runs first, then LoadMenuOption dims
        /// DTF, GPS Map and GPS Antenna Meas while the arguments are evaluated. Unlike the other
        /// pages it calls no handler: it clears the underline and the edit area and moves focus to
        /// the label.
        /// </summary>
        void LoadMenuMode1(int SelectedParameter)
        {
            labelMM.Text = "MODE";
            DimmedButton(0);
            CurrentMenu = new Menu("VNA", "Vector Network\n\r     Analyzer",
                                    LoadMenuOption("DTF", DeviceInfoHw.option1, 1, 2), "Distance To Fault",
                                   "PM", "Power Meter",
                                   LoadMenuOption("GPS", DeviceInfoHw.option1, 8, 4), "GPS Map",
                                   LoadMenuOption("GPS", DeviceInfoHw.option1, 16, 5), "GPS Antenna Meas",
                                   "- Mode -", "2/2",
                                   MenuModeButton_1, MenuModeButton_1, MenuModeButton_1, MenuModeButton_1, MenuModeButton_1, MenuModeButton_1,
                                   Fnull, ManageAssistant,
                                   Fnull, Fnull, Fnull,
                                   SetupParamUp, SetupParamDown,
                                   Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MODE;
            ClearButtonUnderline();
            LoadMenu(CurrentMenu);
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }
        /// <summary>
        /// Returns name unchanged and dims button btn when none of the bits in index are set in
        /// option. For example, option 0x05 with index 8 gives 0 and dims the button, while index 1
        /// gives 1 and leaves it active.
        /// </summary>
        string LoadMenuOption(string name, byte option, byte index, int btn)
        {
            if ((option & index) == 0) { DimmedButton(btn); }
            return name;
        }
        /// <summary>
        /// Maps a mode slot to its loader and returns 1 when the slot takes the mode branch, 0
        /// otherwise. Slots 2, 5 and 6 test the same option1 bits (1, 16 and 4) that dim their
        /// buttons and call Fnull when the bit is clear. Slots 6 to 8 come from page 1/2 with an
        /// offset of 5.
        /// </summary>
        int SetModeWork(int btn)
        {
            int cs = 0;
            switch (btn)
            {
                case 1:
                    LoadVNAMode();
                    cs = 1;
                    break;
                case 2:
                    if ((DeviceInfoHw.option1 & 1) != 0)
                    {
                        LoadDTFMode();
                        cs = 1;
                    }
                    else
                    {
                        Fnull();
                    }
                    break;
                case 3:
                    LoadPMMode();
                    cs = 1;
                    break;
                case 4:
                    cs = 1;
                    break;
                case 5:
                    if ((DeviceInfoHw.option1 & 16) != 0)
                    {
                        LoadSAMode();
                        cs = 1;
                    }
                    else
                    {
                        Fnull();
                    }
                    break;
                case 6:
                    if ((DeviceInfoHw.option1 & 4) != 0)
                    {
                        LoadRadPatternMode();
                        cs = 1;
                    }
                    else
                    {
                        Fnull();
                    }
                    break;
                case 7:
                    LoadTetraMode();
                    cs = 1;
                    break;
                case 8:
                    LoadTetra5MHz();
                    cs = 1;
                    break;
            }
            return cs;
        }

        /// <summary>
        /// Buttons 1 to 5 go to SetModeWork and button 6 switches to page 1/2. Then the pressed
        /// button's font is made bold and underlined, and every other button gets plain bold.
        /// </summary>
        int MenuModeButton_1(int btn)
        {
            SelectedButton = btn;
            int cs = 0;
            if (btn < 6)
            {
                cs = SetModeWork(btn);
            }
            else
            {
                LoadMenuMode2(0);
                ClearButtonUnderline();
            }
            // Each new Font is built from btn1.Font1, so all six buttons share btn1's family and
            // size. Passing a FontStyle replaces the whole style, which removes an earlier
            // underline.
            btn1.Font1 = btn == 1 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = btn == 2 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = btn == 3 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = btn == 4 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = btn == 5 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = btn == 6 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            return cs;
        }

        /// <summary>
        /// Returns name unchanged and dims button btn when DeviceInfoHw.pan500 is 0.
        /// </summary>
        string LoadMenuOptionPan(string name, int btn)
        {
            if(DeviceInfoHw.pan500 == 0) DimmedButton(btn); 
            return name;
        }
        /// <summary>
        /// Builds the mode page labelled 1/2. Buttons 1 to 3 map to ARP, TETRA and PANORAMA,
        /// buttons 4 and 5 are bound to Fnull, and button 6 switches to page 2/2.
        /// </summary>
        void LoadMenuMode2(int SelectedParameter)
        {
            labelMM.Text = "MODE";
            CurrentMenu = new Menu(LoadMenuOption("ARP", DeviceInfoHw.option1, 4, 1), "Antenna Radiation\n\r         Pattern",
                                    LoadMenuOptionPan("TETRA", 2),
                                    LoadMenuOptionPan("Measurement", 2),
                                    LoadMenuOptionPan("PANORAMA", 3),
                                    LoadMenuOptionPan("Measurement", 3),
                                    "", "",
                                    "", "",
                                    "- Mode -", "1/2",
                                    MenuModeButton_2, MenuModeButton_2, MenuModeButton_2, Fnull, Fnull, MenuModeButton_2,
                                    Fnull, ManageAssistant,
                                    Fnull, Fnull, Fnull,
                                    SetupParamUp, SetupParamDown,
                                    Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MODE;
            ClearButtonUnderline();
            LoadMenu(CurrentMenu);
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        int MenuModeButton_2(int btn)
        {
            int cs = 0;
            SelectedButton = btn;
            if (btn < 6)
            {
                // Adding 5 moves buttons 1 to 3 onto slots 6 to 8 of SetModeWork, so button 2
                // (TETRA) reaches LoadTetraMode through slot 7.
                cs = SetModeWork(btn + 5);
            }
            else
            {
                LoadMenuMode1(0);
                ClearButtonUnderline();
            }
            btn1.Font1 = btn == 1 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = btn == 2 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = btn == 3 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = btn == 4 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = btn == 5 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = btn == 6 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            return cs;
        }
        #endregion
        #region DialogResult
        /// <summary>
        /// Each loader records the target mode id before setting DialogResult. On a form shown with
        /// ShowDialog, setting DialogResult closes it, so the id is in place when the caller reads
        /// the result. The id for VNA is 0.
        /// </summary>
        void LoadVNAMode()
        {
            NewInstrumentModeId = 0;
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Mode id 2, reached from slot 5 (GPS Antenna Meas) on page 2/2.
        /// </summary>
        void LoadSAMode()
        {
            NewInstrumentModeId = 2;
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Mode id 1, reached from page 1/2 button 1 (ARP).
        /// </summary>
        void LoadRadPatternMode()
        {
            NewInstrumentModeId = 1;
            DialogResult = DialogResult.OK;
        }
        
        /// <summary>
        /// Mode id 3, Power Meter.
        /// </summary>
        void LoadPMMode()
        {
            NewInstrumentModeId = 3;
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Mode id 5, Distance To Fault. It is reached only when option1 bit 1 is set.
        /// </summary>
        void LoadDTFMode()
        {
            NewInstrumentModeId = 5;
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Mode id 6, from page 1/2 button 2.
        /// </summary>
        void LoadTetraMode()
        {
            NewInstrumentModeId = 6;
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Mode id 7, from page 1/2 button 3.
        /// </summary>
        void LoadTetra5MHz()
        {
            NewInstrumentModeId = 7;
            DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
