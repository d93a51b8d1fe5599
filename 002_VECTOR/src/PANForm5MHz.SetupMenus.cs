/*
 * Builds and drives the analyzer form's soft-key menus: three Setup pages, two Mode pages and the
 * first Marker page. Each page loader fills a Menu with label and value text pairs and handler
 * delegates. It stores the menu in CurrentMenu, sets SelectedMenu, draws it with LoadMenu and may
 * then call its button handler to reselect a parameter. Button handlers point
 * CurrentMenu.EnterFunction and KnobFunction at setters that parse txtParamEdit, store the value
 * and rebuild the page so the button text shows it. On the Setup and Mode pages the sixth button
 * loads the next page, and mode choices end by setting NewInstrumentModeId and DialogResult.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using System.IO.Compression;
using System.Security.Policy;
using System.Numerics;
using System.Security.Cryptography;

using System.Reflection.Emit;
using System.Media;



using System.IO.Ports;
using System.Linq.Expressions;

using System.Net.Sockets;
using System.Net.NetworkInformation;


//****************************************************************
//                      USO GENERIC LIB
//****************************************************************

namespace VECTOR
{
    public partial class PANForm5MHz : Form, IRemoteCmd
    {

        /// <summary>
        /// Builds Setup page 1/3: filter bandwidth, channel frequency correction, and three
        /// service-only entries. When ServiceMode is false those entries get empty label and value
        /// strings, so their buttons show no text. The value strings are captured now, so a changed
        /// setting only appears on its button once this method runs again. That is why every setter
        /// in this page ends by calling it.
        /// </summary>
        private void LoadMenuSetup(int SelectedParameter)
        {
            labelMM.Text = "SETUP";
            DimmedButton(0);

            // Crea il nuovo menu ed assegna le funzioni di setup ai pulsanti
            CurrentMenu = new Menu("CP BW",
                                   LoadFilter(),
                                   "Freq CH Correct",
                                   (AutoCorrectionFreq == true)?STR_MARKER_ON:"OFF",
                                   (ServiceMode == true) ? "Initial AutoAdj" : "",
                                   (ServiceMode == true) ? ((EnableAutoTaraturaIniziale == true) ? "Enable" : "Disable") : "",
                                   (ServiceMode == true) ? "Offset Lev" : "",
                                   (ServiceMode == true) ? OffsetLevdll.UiVal.ToString("0.0") : "",
                                   (ServiceMode == true) ? "728 Freq" : "",
                                   (ServiceMode == true) ? FreqValue728dll.UiVal.ToString(FREQ_FORMAT_HZ) : "",
                                   "Setup", "1/3",
                                   MenuSetupButton, MenuSetupButton, MenuSetupButton, MenuSetupButton,
                                   MenuSetupButton, MenuSetupButton,
                                   Fnull, ManageAssistant, Fnull, Fnull, Fnull, SetupParamUp, SetupParamDown, Fnull, Fnull, Fnull);
            // Carica il menu
            SelectedMenu = MenuList.SETUP;

            LoadMenu(CurrentMenu);

            // Runs after LoadMenu so the handler's label, text and Enter/knob assignments apply to
            // the page just drawn. A value of 0 matches no case in MenuSetupButton, so
            // LoadMenuSetup(0) redraws without selecting anything. This is what lets the toggle
            // cases there call back here without looping.
            MenuSetupButton(SelectedParameter);

            return;
        }
        #region menuSetup button
        /// <summary>
        /// Shared handler for all six buttons of page 1. It records SelectedButton first, then
        /// either opens an editor in txtParamEdit (buttons 1, 4 and 5) or flips a setting and
        /// redraws (buttons 2 and 3). Button 6 moves to page 2. Any btn outside 1..6 only updates
        /// SelectedButton.
        /// </summary>
        int MenuSetupButton(int btn)
        {
            SelectedButton = btn;

            switch (btn)
            {
                // The Enter handler commits the chosen preset and the knob handler steps through
                // presets; the text shown is looked up in FilterBwPresetStr by BwFilterIdx.UiVal,
                // so that index must stay inside the array.
                case 1: // CP BW
                    lblParamName.Text = "Filter BW";
                    // Mostra il valore corrente nella textbox di output
                    txtParamEdit.Text = FilterBwPresetStr[BwFilterIdx.UiVal];

                    // Imposta le funzioni associate ai pulsanti terzo e quarto
                    CurrentMenu.EnterFunction = SetFilterBwt;
                    CurrentMenu.KnobFunction = SetFilterBwtIncr;

                    // Seleziona visualizzare la textbox di output come input
                    this.ActiveControl = txtParamEdit;

                    // Sottolinea il pulsante
                    SetButtonUnderline(1);

                    // Seleziona il testo nella textbox di output
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;

                case 2:
                    lblParamName.Text = "Freq CH Correction";
                    // Enabling the correction also runs ConvertCh_to_Freq(0) at once; disabling
                    // only clears the flag and leaves the current frequency as it is.
                    if (AutoCorrectionFreq == true)
                    {
                        AutoCorrectionFreq = false;
                    }
                    else 
                    {
                        AutoCorrectionFreq = true;
                        ConvertCh_to_Freq(0);
                    }
                    txtParamEdit.Text = (AutoCorrectionFreq == true) ? STR_MARKER_ON : "OFF";
                    SetButtonUnderline(1);
                    // Rebuilds the page so button 2 shows the new ON/OFF state; the call passes 0,
                    // which clears SelectedButton and selects no editor.
                    LoadMenuSetup(0);
                    break;

                case 3:
                    // Acts only in service mode; otherwise the button has no text and pressing it
                    // leaves everything unchanged. The toggle also raises ForceSendSweepTable
                    // before the page is rebuilt with the new Enable/Disable text.
                    if ((ServiceMode == true)&&(ServiceMode == true))
                    {
                        lblParamName.Text = "Offset AutoTartaura";
                        if (EnableAutoTaraturaIniziale)
                        {
                            EnableAutoTaraturaIniziale = false;
                        }
                        else
                        {
                            EnableAutoTaraturaIniziale = true;
                        }
                        txtParamEdit.Text = (EnableAutoTaraturaIniziale == true) ? "Enable" : "Disable";
                        ForceSendSweepTable = true;
                        SetButtonUnderline(5);
                        LoadMenuSetup(0);
                    }
                    break;

                case 4:
                    if (ServiceMode == true)
                    {
                        lblParamName.Text = "Offset Lev";
                        // The ".0" custom format has no digit before the point, so 0.4 shows as
                        // ".4" and 12 as "12.0", while the button text uses "0.0" and shows "0.4".
                        // The knob is set to Fnull, so this value changes only through typed input
                        // confirmed with Enter.
                        txtParamEdit.Text = OffsetLevdll.UiVal.ToString(".0");

                        // Seleziona visualizzare la textbox di output come input
                        this.ActiveControl = txtParamEdit;

                        // Seleziona il testo nella textbox di output
                        if (txtParamEdit.SelectionLength == 0)
                        {
                            txtParamEdit.SelectAll();
                        }

                        // Imposta la funzione associata al pulsante di conferma
                        CurrentMenu.EnterFunction = SetOffsetLev;
                        CurrentMenu.KnobFunction = Fnull;

                        // Sottolinea il pulsante
                        SetButtonUnderline(5);
                    }
                    break;

                case 5:
                    if (ServiceMode == true)
                    {
                        lblParamName.Text = "728 Calib Freq.";
                        // Enter parses the typed frequency through Set728Freq, and the knob steps
                        // it through Set728FreqIncr. Both reload the page with parameter 5, so
                        // this editor stays open after each change.
                        txtParamEdit.Text = FreqValue728dll.UiVal.ToString(FREQ_FORMAT_HZ);

                        // Seleziona visualizzare la textbox di output come input
                        this.ActiveControl = txtParamEdit;

                        // Seleziona il testo nella textbox di output
                        if (txtParamEdit.SelectionLength == 0)
                        {
                            txtParamEdit.SelectAll();
                        }

                        // Imposta le funzioni associate ai pulsanti terzo e quarto
                        CurrentMenu.EnterFunction = Set728Freq;
                        CurrentMenu.KnobFunction = Set728FreqIncr;

                        // Sottolinea il pulsante
                        SetButtonUnderline(5);
                    }
                    break;
                case 6:
                    // Page link: opens Setup page 2 with its button 1 (Step Knob Ratio) already
                    // selected.
                    LoadMenuSetup2(1);
                    break;

            }
            return 0;
        }

        #endregion
        /// <summary>
        /// Enter handler for the 728 frequency; coeff is not used. The digits taken from the edit
        /// box go through Convert.ToInt32, which throws on text that is not a valid Int32 or on
        /// values above 2147483647. That exception is caught and the method returns at once without
        /// redrawing, leaving the typed text in place. When extraction itself fails nothing is
        /// stored, but the page is still redrawn with the stored value.
        /// </summary>
        private int Set728Freq(double coeff)
        {
            string freq = "";
            int FreqInt = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out freq))
            {
                try
                {
                    FreqInt = Convert.ToInt32(freq);
                    // SendTaraturaValue is raised only after the new value has been stored, so
                    // nothing is flagged when parsing fails.
                    FreqValue728dll.UiVal = FreqInt;
                    SendTaraturaValue = true;
                }
                catch (Exception) // Ignora errori conversione in input al menu
                {
                    return 0;
                }
            }

            // Mostra di nuovo il menu per verificare le modifiche
            LoadMenuSetup(5);

            return 0;
        }

        /// <summary>
        /// Knob handler: passes the direction and step count to FreqValue728dll.Incr, which applies
        /// the change to the stored value, then redraws with 5 so the edit box and button text show
        /// the result.
        /// </summary>
        private int Set728FreqIncr(IncrDirection Incr, double IncrCount)
        {
            FreqValue728dll.Incr(Incr, IncrCount);

            LoadMenuSetup(5);

            return 0;
        }

        private int SetOffsetLev(double coeff)
        {
            string offset = "";
            double OffsetDouble = 0.0;

            if (ExtractNumFromString(txtParamEdit.Text, out offset))
            {
                try
                {
                    OffsetDouble = Convert.ToDouble(offset);
                    // Like Set728Freq, a valid number is stored and SendTaraturaValue raised;
                    // LoadMenuSetup(4) then reselects the offset editor.
                    OffsetLevdll.UiVal = OffsetDouble;
                    SendTaraturaValue = true;
                }
                catch (Exception) // Ignora errori conversione in input al menu
                {
                    return 0;
                }
            }

            // Mostra di nuovo il menu per verificare le modifiche
            LoadMenuSetup(4);

            return 0;
        }

        private string FormatUIRefreshTime()
        {
            string MS = "";

            // The "###,##0" format groups thousands with the culture's group separator and always
            // keeps one digit, e.g. 1500 gives "1,500ms" with a comma separator, 40 gives "40ms"
            // and 0 gives "0ms".
            MS = string.Format("{0}ms", UIResfreshTime.UiVal.ToString("###,##0"));
            return MS;
        }

        //--------------------------------------------------------------------
        private string PowerActive()
        {
            // Value text for the Power Monitor button on page 3; it is read again after each
            // toggle so the label follows ManagementPowerActive.
            string powerAct = "";
            
            if (ManagementPowerActive == true)
            {
                powerAct = "On";
            }
            else
            {
                powerAct = "Off";
            }
          
            return powerAct;
        }

        /// <summary>
        /// Builds Setup page 2/3: knob step ratio and UI refresh time for everyone, plus bit shift,
        /// DLL reload and auto adjustment in service mode. The AutoAdj value joins three fields
        /// with no separator before the error. For example, a frequency of 728000 and a level of
        /// 0.5 give "728000Hz .50dB" followed directly by TaraturaError's text, because "#.00"
        /// drops the leading zero. The Reload DLL entry never has a value string.
        /// </summary>
        private void LoadMenuSetup2(int SelectedParameter)
        {
            labelMM.Text = "SETUP";
            DimmedButton(0);

            // Crea il nuovo menu ed assegna le funzioni di setup ai pulsanti
            CurrentMenu = new Menu("Step Knob Ratio",
                                   StepKnobRatio.UiVal.ToString() + "/1",
                                   "UI Refresh time",
                                   FormatUIRefreshTime(),
                                   (ServiceMode == true) ? "bit shift" : "",
                                   (ServiceMode == true) ? ShiftBit.UiVal.ToString() : "",
                                   (ServiceMode == true) ? "Reload DLL" : "",
                                   "",
                                   (ServiceMode == true) ? "AutoAdj" : "",
                                   (ServiceMode == true) ? TaraturaDLLFreq.ToString() + "Hz " + TaraturaDLLLevel.ToString("#.00") + "dB" + TaraturaError.ToString() : "",
                                   "Setup", "2/3",
                                   MenuSetupButton2, MenuSetupButton2, MenuSetupButton2, MenuSetupButton2,
                                   MenuSetupButton2, MenuSetupButton2,
                                   Fnull, ManageAssistant, Fnull, Fnull, Fnull,
                                   Setup2ParamUp, Setup2ParamDown,
                                   Fnull, Fnull, Fnull);
            // Carica il menu
            SelectedMenu = MenuList.SETUP2;

            LoadMenu(CurrentMenu);

            // Passing 1 from page 1 selects the Step Knob Ratio editor; passing 0 selects none.
            MenuSetupButton2(SelectedParameter);

            return;
        }

        #region Menutwo button
        /// <summary>
        /// Handler for page 2 buttons. It makes txtParamEdit the active control for every button
        /// before the switch, including page changes. Buttons 1 and 2 open editors with Enter and
        /// knob handlers, and buttons 3 to 5 act only in service mode. Button 6 moves to page 3.
        /// </summary>
        int MenuSetupButton2(int btn)
        {
            SelectedButton = btn;
            this.ActiveControl = txtParamEdit;

            switch (btn)
            {
                case 1: // ratio
                    lblParamName.Text = "Step Knob Ratio";
                    txtParamEdit.Text = StepKnobRatio.UiVal.ToString();

                    // Imposta le funzioni associate ai pulsanti terzo e quarto
                    CurrentMenu.EnterFunction = SetStepKnobRatio;
                    // Enter parses the typed ratio; the knob steps it. Unlike page 1, the text is
                    // always fully selected here, whatever the user had selected.
                    CurrentMenu.KnobFunction = SetStepKnobRatioIncr;

                    // Seleziona il testo nella textbox di output
                    txtParamEdit.SelectAll();

                    // Sottolinea il pulsante
                    SetButtonUnderline(btn);

                    break;

                case 2: // UI refresh time
                    lblParamName.Text = "UI Refr. Time";
                    txtParamEdit.Text = FormatUIRefreshTime();

                    // Imposta le funzioni associate ai pulsanti terzo e quarto
                    CurrentMenu.EnterFunction = SetUITime;
                    CurrentMenu.KnobFunction = SetUITimeIncr;

                    // Seleziona il testo nella textbox di output
                    txtParamEdit.SelectAll();

                    // Sottolinea il pulsante
                    SetButtonUnderline(btn);

                    break;

                // Bit shift only shows the current value; this case assigns no Enter or knob
                // handler and does not change the underline.
                case 3: // bit Shift
                    if (ServiceMode == true)
                    {
                        lblParamName.Text = "Bit Shift";
                        txtParamEdit.Text = ShiftBit.UiVal.ToString();
                    }
                    break;
                case 4: // Reload
                    if (ServiceMode == true)
                    {
                        // Only raises ReloadDSPlib and ForceSendSweepTable; nothing is redrawn or
                        // written to the edit box in this case.
                        ReloadDSPlib = true;
                        ForceSendSweepTable = true;
                    }
                    break;

                case 5: // Tune
                    if (ServiceMode == true)
                    {
                        lblParamName.Text = "Start Adj";
                        SetButtonUnderline(5);
                        // AttivaAutoTaratura starts the adjustment. The result shown on button 5
                        // comes from TaraturaDLLFreq, TaraturaDLLLevel and TaraturaError, which
                        // are read only when page 2 is rebuilt.
                        AttivaAutoTaratura();
                    }
                    break;

                case 6: // Setup 3
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    // Page 3 is loaded with 0, so no page 3 action (About, Exit and so on) runs on
                    // arrival.
                    LoadMenuSetup3(0);
                    break;
            }
            return 0;
        }
        #endregion
        /// <summary>
        /// Enter handler that switches service mode. It parses with NumberStyles.AllowThousands
        /// alone, so only digits and the culture's group separator are accepted; a sign or
        /// surrounding spaces make the parse fail. Only the exact values ATTIVASERVICE and
        /// DISATTIVASERVICE change ServiceMode; any other number leaves it as it was. Every path,
        /// including a parse failure, ends by redrawing with LoadMenuSetup2Cb(0).
        /// </summary>
        private int SetActiveService(double coeff)
        {
            string SetupMode = "";
            int SetupModeInt = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out SetupMode))
            {
                try
                {
                    SetupModeInt = int.Parse(SetupMode, System.Globalization.NumberStyles.AllowThousands);
                }
                catch (Exception) // Ignora errori conversione in input al menu
                {
                    LoadMenuSetup2Cb(0);
                    return 0;
                }

                if (SetupModeInt == ATTIVASERVICE)
                {
                    ServiceMode = true;
                }
                else if (SetupModeInt == DISATTIVASERVICE)
                {
                    ServiceMode = false;
                }
            }

            // Mostra di nuovo il menu per verificare le modifiche
            LoadMenuSetup2Cb(0);
            return 0;
        }

        //--------------------------------------------------------------------
        private void LoadMenuSetup3(int SelectedParameter)
        {
            // Builds Setup page 3/3: About, on-screen keyboard, power monitor, minimize ("System")
            // and Exit. Apart from ManageAssistant every extra function slot is Fnull, so this
            // page has no parameter up/down handling.
            labelMM.Text = "SETUP";
            DimmedButton(0);

            // Crea il nuovo menu ed assegna le funzioni di setup ai pulsanti
            CurrentMenu = new Menu("About",
                                   "",
                                   "Screen Keyboard",
                                   KeyboardActive(),
                                   "Power Monitor",
                                   PowerActive(),
                                   "System",
                                   "",
                                   "Exit",
                                   "",
                                   "Setup",
                                   "3/3",
                                    MenuSetupButton3,
                                    MenuSetupButton3,
                                    MenuSetupButton3,
                                    MenuSetupButton3,
                                    MenuSetupButton3, MenuSetupButton3,
                                    Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            // Carica il menu
            SelectedMenu = MenuList.SETUP3;

            LoadMenu(CurrentMenu);

            // With 0, MenuSetupButton3 only clears the label and edit box and calls
            // SetButtonUnderline(0); no action case runs.
            MenuSetupButton3(SelectedParameter);

            return;
        }
        // MENU SETUP3
        int MenuSetupButton3(int btn)
        {
            // This prologue runs for every button before the switch, so each page 3 action starts
            // with an empty label and edit box and its button underlined.
            SelectedButton = btn;
            this.ActiveControl = txtParamEdit;
            lblParamName.Text = "";
            txtParamEdit.Text = "";
            SetButtonUnderline(btn);
            switch (btn)
            {
                case 1: // About
                    OpenAbout();
                    break;
                case 2: // On Screen Keyboard
                    // Flips the keyboard setting and the keyboard picture's visibility together.
                    // The button text is then rebuilt from KeyboardActive and the menu redrawn,
                    // and the underline is applied again after the redraw.
                    if (EnableOnScreenKeyboard == true)
                    {
                        EnableOnScreenKeyboard = false;
                        pictureBoxKeyboard.Visible = false;
                    }
                    else
                    {
                        EnableOnScreenKeyboard = true;
                        pictureBoxKeyboard.Visible = true;
                    }
                    CurrentMenu.Btn2BStr = KeyboardActive();
                    LoadMenu(CurrentMenu);
                    SetButtonUnderline(btn);
                    break;
                case 3:
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";

                    // Turning the power monitor on hides the channel and frequency labels, the
                    // waterfall, its palette and the CP grid. It moves plotter_scan to (1,130) at
                    // 650x490 and sets its bottom border. ManagementPowerActive is set before
                    // RedrawGrid, and NoGraph is set true after it.
                    if (ManagementPowerActive == false)
                    {
                        lblCHstart.Visible = false;
                        lblCHstop.Visible = false;
                        lblCH.Visible = false;
                        lblFreq.Visible = false;
                        lblSpan.Visible = false;
                        lblDiv.Visible = false;
                        lblFFTres.Visible = false;
                        lblAVG.Visible = false;
                        lblCPTime.Visible = false;
                        evrivexWaterfall1.Visible = false;
                        WaterfallPalette.Visible = false;

                        gridCP.Visible = false;

                        plotter_scan.Location = new Point(1, 130);
                        plotter_scan.Size = new Size(650, 490);
                        plotter_scan.BorderBottom = DEFAULT_MAX_OUTPUT_POWER_ATTENUATION;
                        plotter_scan.Visible = true;

                        ManagementPowerActive = true;

                        plotter_scan.RedrawGrid();
                        plotter_scan.NoGraph = true;
                    }
                    else
                    {
                        // Turning it off shows the channel and frequency labels again and sets the
                        // other bottom border value. It redraws the grid with NoGraph cleared and
                        // moves the plotter back to (10,120).
                        lblFreq.Visible = true;
                        lblSpan.Visible = true;
                        lblDiv.Visible = true;
                        lblFFTres.Visible = true;
                        lblAVG.Visible = true;
                        lblCHstart.Visible = true;
                        lblCHstop.Visible = true;
                        lblCH.Visible = true;

                        ManagementPowerActive = false;

                        plotter_scan.BorderBottom = VNA_CMD_SET_INIT_PARAMS;
                        plotter_scan.RedrawGrid();
                        plotter_scan.NoGraph = false;

                        plotter_scan.Location = new Point(10, 120);

                        // The CP grid and its time label come back only when EnableTableCP is
                        // nonzero; with 0x00 both stay hidden.
                        if (EnableTableCP == 0x00)
                        {
                            gridCP.Visible = false;
                            lblCPTime.Visible = false;
                        }
                        else
                        {
                            gridCP.Visible = true;
                            lblCPTime.Visible = true;
                        }

                        // After the layout is restored, the plot is resized, reinitialised with
                        // InitPlot(true), and RecalculatePointCP is raised.
                        ResizePlotterPanorama();

                        InitPlot(true);

                        RecalculatePointCP = true;
                    }

                    // The button text is rebuilt after the flag has changed, so it shows the new
                    // state ("On" after switching on).
                    CurrentMenu.Btn3BStr = PowerActive();
                    LoadMenu(CurrentMenu);
                    SetButtonUnderline(btn);
                    break;
                case 4:
                    WindowState = FormWindowState.Minimized;
                    break;
                case 5:
                    // The flag is set before Close so that it already holds true while the form's
                    // closing handlers run.
                    FlagCloseSoftware = true;
                    this.Close();
                    break;
                case 6:
                    // Wraps around to Setup page 1 with the CP BW editor selected.
                    LoadMenuSetup(1);
                    break;

            }

            return 0;
        }
        private string KeyboardActive()
        {
            string KeyboardAct = "";

            // Value text for the Screen Keyboard button on page 3.
            if (EnableOnScreenKeyboard == true)
            {
                KeyboardAct = "Enabled";
            }
            else
            {
                KeyboardAct = "Disabled";
            }

            return KeyboardAct;
        }

        //--------------------------------------------------------------------

        // Start OSK
        private void StartOSK1(Boolean force)
        {
            // Does nothing while the on-screen keyboard is disabled. If its process is not running
            // the keyboard is shown. If it is running, force false hides it and force true leaves
            // it open. Called with false, as from the label click below, each call toggles the
            // keyboard.
            if (EnableOnScreenKeyboard == false)
                return;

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
            return;
        }

        private void lblParamName_Click(object sender, EventArgs e)
        {
            // Clicking the parameter name opens or closes the on-screen keyboard.
            StartOSK1(false); // Starta OSK
        }

        //--------------------------------------------------------------------

        private void LoadMenuMode1(int SelectedParameter)
        {
            // Builds the Mode page that holds VNA, DTF, PM and the two GPS modes. Buttons whose
            // hardware option bit is missing are dimmed while the arguments are evaluated, before
            // LoadMenu draws them. Dimming only changes the look; SetModeWork checks the same
            // option bits again when a button is pressed.
            labelMM.Text = "MODE";
            DimmedButton(0);

            // Crea il nuovo menu ed assegna le funzioni ai pulsanti
            CurrentMenu = new Menu("VNA",
                                    "Vector Network\n\r     Analyzer",
                                    LoadMenuOption("DTF", DeviceInfoHw.option1, (int)PanUsOption.SA_DTF_option, 2),
                                    "Distance To Fault",
                                    "PM",
                                    "Power Meter",
                                    LoadMenuOption("GPS", DeviceInfoHw.option1, (int)PanUsOption.GPSAntennaTestOption, 4),
                                    "GPS Map",
                                    LoadMenuOption("GPS", DeviceInfoHw.option1, (int)PanUsOption.TetraOption, 5),
                                    "GPS Antenna Meas",
                                    "- Mode -",
                                    "2/2",
                                    MenuModeButton_1, MenuModeButton_1, MenuModeButton_1, MenuModeButton_1, MenuModeButton_1, MenuModeButton_1,
                                    Fnull, ManageAssistant, Fnull, Fnull, Fnull, SetupParamUp, SetupParamDown, Fnull, Fnull, Fnull);


            // Carica il menu
            SelectedMenu = MenuList.MODE;
            // Underlines are cleared and the edit fields emptied because a Mode page has no value
            // editor; focus moves to lblParamName.
            ClearButtonUnderline();
            LoadMenu(CurrentMenu);

            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        string LoadMenuOption(string name, byte option, byte index, int btn)
        {
            // Dims button btn when the option byte lacks the tested bit and returns name
            // unchanged. For example, option 0b0101 with index 0b0010 gives 0, so that button is
            // dimmed.
            if ((option & index) == 0x00)
            {
                DimmedButton(btn);
            }
            return name;
        }

        #region menu mode button
        /// <summary>
        /// Maps a mode number 1..8 to a mode loader and returns 1 when a mode was accepted. It
        /// returns 0 when the required option bit is missing or btn is outside 1..8. Cases 1, 3 and
        /// 7 need no option bit. Case 8 returns 1 without changing anything; it is reached from
        /// Mode page 2 button 3 (3 + 5).
        /// </summary>
        int SetModeWork(int btn)
        {
            int ClickOk = 0;
            switch (btn)
            {
                case 1: // VNA
                    LoadVNAMode();
                    ClickOk = 1;
                    break;
                case 2: // DTF HW
                    if ((DeviceInfoHw.option1 & (byte)PanUsOption.SA_DTF_option) != 0x00)
                    {
                        LoadDTFMode();
                        ClickOk = 1;
                    }
                    else
                    {
                        Fnull();
                    }
                    break;
                case 3: // POWER METER
                    LoadPMMode();
                    ClickOk = 1;
                    break;
                case 4: // GPS MAP
                    if ((DeviceInfoHw.option1 & (byte)PanUsOption.GPSAntennaTestOption) != 0x00)
                    {
                        LoadGPSMapMode();
                        ClickOk = 1;
                    }
                    else
                    {
                        Fnull();
                    }
                    break;
                // "GPS Antenna" goes through LoadSAMode, which sets MODE_GPS.
                case 5: // GPS Antenna
                    if ((DeviceInfoHw.option1 & (byte)PanUsOption.TetraOption) != 0x00)
                    {
                        LoadSAMode();
                        ClickOk = 1;
                    }
                    else
                    {
                        Fnull();
                    }
                    break;
                case 6: // ARP HW
                    if ((DeviceInfoHw.option1 & (byte)PanUsOption.USBAuxOption) != 0x00)
                    {
                        LoadRadPatternMode();
                        ClickOk = 1;
                    }
                    else
                    {
                        Fnull();
                    }
                    break;
                case 7: // TETRA
                    LoadTetraMode();
                    ClickOk = 1;
                    break;
                case 8:
                    ClickOk = 1;
                    break;
            }
            return ClickOk;
        }
        int MenuModeButton_1(int btn)
        {
            // Buttons 1 to 5 go straight to SetModeWork; button 6 switches to the other Mode page
            // and returns 0.
            SelectedButton = btn;
            int ClickOk = 0;
            if (btn < 6)
            {
                ClickOk = SetModeWork(btn);
            }
            else
            {
                LoadMenuMode2(0);
                ClearButtonUnderline();
            }

            // Every button's font is rebuilt from btn1.Font1, so all six take btn1's family and
            // size, and only the pressed one is underlined. These lines also run after a page
            // switch, so with btn 6 the new page's button 6 is drawn underlined.
            btn1.Font1 = (btn == 1) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = (btn == 2) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = (btn == 3) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = (btn == 4) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = (btn == 5) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = (btn == 6) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);

            return ClickOk;
        }
        string LoadMenuOptionPan(string name, int btn)
        {
            // Dims the button when DeviceInfoHw.pan500 is 0; the name is returned unchanged.
            if (DeviceInfoHw.pan500 == 0)
            {
                DimmedButton(btn);
            }
            return name;
        }
        #endregion
        // Mode menu 2
        private void LoadMenuMode2(int SelectedParameter)
        {

            // Mode menu
            labelMM.Text = "MODE";

            // Crea il nuovo menu ed assegna le funzioni ai pulsanti
            CurrentMenu = new Menu(LoadMenuOption("ARP", DeviceInfoHw.option1, (int)PanUsOption.USBAuxOption, 1),
                                    "Antenna Radiation\n\r         Pattern",
                                    LoadMenuOptionPan("TETRA", 2),
                                    LoadMenuOptionPan("Measurement", 2),
                                    LoadMenuOptionPan("PANORAMA", 3),
                                    LoadMenuOptionPan("Measurement", 3),
                                    "",
                                    "",
                                    "",
                                    "",
                                    "- Mode -",
                                    "1/2",MenuModeButton_2, MenuModeButton_2, MenuModeButton_2, Fnull, Fnull, MenuModeButton_2,
                                    Fnull, ManageAssistant, Fnull, Fnull, Fnull, SetupParamUp, SetupParamDown, Fnull, Fnull, Fnull);

            // Carica il menu
            SelectedMenu = MenuList.MODE;
            ClearButtonUnderline();
            LoadMenu(CurrentMenu);

            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }
        /// <summary>
        /// Offsets page-local buttons by 5 into SetModeWork: button 1 becomes 6 (ARP, gated by
        /// USBAuxOption), button 2 becomes 7 (TETRA) and button 3 becomes 8 (accepted with no
        /// change). Button 6 returns to the first Mode page.
        /// </summary>
        int MenuModeButton_2(int btn)
        {
            int ClickOk = 0;
            SelectedButton = btn;
            if (btn < 6)
            {
                ClickOk = SetModeWork(btn + 5);
            }
            else
            {
                LoadMenuMode1(0);
                ClearButtonUnderline();
            }
            btn1.Font1 = (btn == 1) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = (btn == 2) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = (btn == 3) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = (btn == 4) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = (btn == 5) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = (btn == 6) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);

            return ClickOk;
        }

        /// <summary>
        /// Each loader stores the new mode id before setting DialogResult. When the form was opened
        /// with ShowDialog, setting DialogResult closes it and returns OK, so the caller can read
        /// NewInstrumentModeId afterwards.
        /// </summary>
        private void LoadVNAMode()
        {
            NewInstrumentModeId = (int)ID_MODE.MODE_VNA;
            DialogResult = DialogResult.OK;
        }
        private void LoadSAMode()
        {
            NewInstrumentModeId = (int)ID_MODE.MODE_GPS;
            DialogResult = DialogResult.OK;
        }
        private void LoadRadPatternMode()
        {
            NewInstrumentModeId = (int)ID_MODE.MODE_ARP;
            DialogResult = DialogResult.OK;
        }
        private void LoadPMMode()
        {
            NewInstrumentModeId = (int)ID_MODE.MODE_PM;
            DialogResult = DialogResult.OK;
        }

        private void LoadGPSMapMode()
        {
            NewInstrumentModeId = (int)ID_MODE.MODE_GPS_MAP;
            DialogResult = DialogResult.OK;
        }

        private void LoadDTFMode()
        {
            NewInstrumentModeId = (int)ID_MODE.MODE_DTF;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Reached from Mode page 2 button 2; SetModeWork runs no option check for this mode.
        /// </summary>
        private void LoadTetraMode()
        {
            NewInstrumentModeId = (int)ID_MODE.MODE_TETRA;
            DialogResult = DialogResult.OK;
        }

        //--------------------------------------------------------------------

        // Aggiorna lo stato dei pulsanti dei marker {SU | GIU'}
        private void UpdateMarkerButtons_1(int btn)
        {
            // Refreshes the four marker buttons for markers 1 to 4. The loop runs i from 0 to 7,
            // but only cases 0 to 3 exist, so markers[0..3] drive buttons 1 to 4 and markers 4 to
            // 7 are never read here. Each button gets one Enabled flag for its text and one
            // Selected flag for its underline.
            bool atLeastOneMarkerEnabled1_4 = false;
            bool atLeastOneMarkerEnabled2_5 = false;
            bool atLeastOneMarkerEnabled3_6 = false;
            bool atLeastOneMarkerEnabled4_7 = false;
            bool atLeastOneMarkerSelected1_4 = false;
            bool atLeastOneMarkerSelected2_5 = false;
            bool atLeastOneMarkerSelected3_6 = false;
            bool atLeastOneMarkerSelected4_7 = false;
            for (int i = 0; i < 8; i++)
            {
                /* Illuminazione markers
                 * 
                 * 4   3   2   1
                 * o   o   o   o
                 * 5   6   7   8
                 * 
                 * original
                 * 
                 * 1   2   3   4
                 * o   o   o   o
                 * 5   6   7   8 */
                switch (i)
                {
                    case 0:
                        if (markers[i].Enabled)
                        {
                            atLeastOneMarkerEnabled1_4 = true; /* Marker1 Enabled */
                        }
                        if (markers[i].Selected)
                        {
                            atLeastOneMarkerSelected1_4 = true; /* Marker1 Selected */
                        }
                        break;
                    case 1:
                        if (markers[i].Enabled)
                        {
                            atLeastOneMarkerEnabled2_5 = true; /* Marker2 Enabled */
                        }
                        if (markers[i].Selected)
                        {
                            atLeastOneMarkerSelected2_5 = true; /* Marker2 Selected */
                        }
                        break;
                    case 2:
                        if (markers[i].Enabled)
                        {
                            atLeastOneMarkerEnabled3_6 = true; /* Marker3 Enabled */
                        }
                        if (markers[i].Selected)
                        {
                            atLeastOneMarkerSelected3_6 = true; /* Marker3 Selected */
                        }
                        break;
                    case 3:
                        if (markers[i].Enabled)
                        {
                            atLeastOneMarkerEnabled4_7 = true; /* Marker4 Enabled */
                        }
                        if (markers[i].Selected)
                        {
                            atLeastOneMarkerSelected4_7 = true; /* Marker4 Selected */
                        }
                        break;
                }
            }

            // Button text is STR_MARKER_ON when the marker is enabled and "-" otherwise; the texts
            // are set before LoadMenu draws them.
            if (atLeastOneMarkerEnabled1_4)
                CurrentMenu.Btn1BStr = STR_MARKER_ON;
            else
                CurrentMenu.Btn1BStr = "-";

            if (atLeastOneMarkerEnabled2_5)
                CurrentMenu.Btn2BStr = STR_MARKER_ON;
            else
                CurrentMenu.Btn2BStr = "-";

            if (atLeastOneMarkerEnabled3_6)
                CurrentMenu.Btn3BStr = STR_MARKER_ON;
            else
                CurrentMenu.Btn3BStr = "-";

            if (atLeastOneMarkerEnabled4_7)
                CurrentMenu.Btn4BStr = STR_MARKER_ON;
            else
                CurrentMenu.Btn4BStr = "-";

            LoadMenu(CurrentMenu);

            // Only the pressed button can be underlined, and only if its marker is selected. For
            // example, btn 3 with markers[2].Selected true underlines button 3, but if marker 3 is
            // not selected all four end plain bold. Buttons 5 and 6 keep their fonts.
            btn1.Font1 = ((btn == 1) && (atLeastOneMarkerSelected1_4 != false)) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = ((btn == 2) && (atLeastOneMarkerSelected2_5 != false)) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = ((btn == 3) && (atLeastOneMarkerSelected3_6 != false)) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = ((btn == 4) && (atLeastOneMarkerSelected4_7 != false)) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
        }

        // Aggiorna lo stato dei pulsanti dei marker {GIU' | SU}
        private void UpdateMarkerButtons_2(int btn)
        {
            // Same as UpdateMarkerButtons_1 for markers 5 to 8: markers[4..7] drive buttons 1 to
            // 4, so markers must hold at least eight entries.
            bool atLeastOneMarkerEnabled1_4 = false;
            bool atLeastOneMarkerEnabled2_5 = false;
            bool atLeastOneMarkerEnabled3_6 = false;
            bool atLeastOneMarkerEnabled4_7 = false;
            bool atLeastOneMarkerSelected1_4 = false;
            bool atLeastOneMarkerSelected2_5 = false;
            bool atLeastOneMarkerSelected3_6 = false;
            bool atLeastOneMarkerSelected4_7 = false;
            for (int i = 0; i < 8; i++)
            {
                /* Illuminazione markers
                 * 
                 * 4   3   2   1
                 * o   o   o   o
                 * 5   6   7   8
                 * 
                 * original
                 * 
                 * 1   2   3   4
                 * o   o   o   o
                 * 5   6   7   8 */
                switch (i)
                {
                    case 4:
                        if (markers[i].Enabled)
                        {
                            atLeastOneMarkerEnabled1_4 = true; /* Marker5 Enabled */
                        }
                        if (markers[i].Selected)
                        {
                            atLeastOneMarkerSelected1_4 = true;
                        }
                        break;
                    case 5:
                        if (markers[i].Enabled)
                        {
                            atLeastOneMarkerEnabled2_5 = true; /* Marker6 Enabled */
                        }
                        if (markers[i].Selected)
                        {
                            atLeastOneMarkerSelected2_5 = true;
                        }
                        break;
                    case 6:
                        if (markers[i].Enabled)
                        {
                            atLeastOneMarkerEnabled3_6 = true; /* Marker7 Enabled */
                        }
                        if (markers[i].Selected)
                        {
                            atLeastOneMarkerSelected3_6 = true;
                        }
                        break;
                    case 7:
                        if (markers[i].Enabled)
                        {
                            atLeastOneMarkerEnabled4_7 = true; /* Marker8 Enabled */
                        }
                        if (markers[i].Selected)
                        {
                            atLeastOneMarkerSelected4_7 = true;
                        }
                        break;
                }
            }

            if (atLeastOneMarkerEnabled1_4)
                CurrentMenu.Btn1BStr = STR_MARKER_ON;
            else
                CurrentMenu.Btn1BStr = "-";

            if (atLeastOneMarkerEnabled2_5)
                CurrentMenu.Btn2BStr = STR_MARKER_ON;
            else
                CurrentMenu.Btn2BStr = "-";

            if (atLeastOneMarkerEnabled3_6)
                CurrentMenu.Btn3BStr = STR_MARKER_ON;
            else
                CurrentMenu.Btn3BStr = "-";

            if (atLeastOneMarkerEnabled4_7)
                CurrentMenu.Btn4BStr = STR_MARKER_ON;
            else
                CurrentMenu.Btn4BStr = "-";

            LoadMenu(CurrentMenu);

            // Underlining applies only while SelectedMarker is 4 or more; otherwise all four
            // buttons are reset to plain bold whatever btn was pressed.
            if (SelectedMarker >= 4)
            {
                btn1.Font1 = ((btn == 1) && (atLeastOneMarkerSelected1_4 != false)) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
                btn2.Font1 = ((btn == 2) && (atLeastOneMarkerSelected2_5 != false)) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
                btn3.Font1 = ((btn == 3) && (atLeastOneMarkerSelected3_6 != false)) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
                btn4.Font1 = ((btn == 4) && (atLeastOneMarkerSelected4_7 != false)) ? new System.Drawing.Font(btn1.Font1, (FontStyle.Underline) | (FontStyle.Bold)) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            }
            else
            {
                btn1.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
                btn2.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
                btn3.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
                btn4.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            }

        }

        // Marker menu 1
        private void LoadMenuNormalMarker_1()
        {

            // Mode menu
            labelMM.Text = "MARKER";

            // Builds Marker page 1/2 with the four marker states and an Edit entry. The function
            // slots that the Setup pages fill with Fnull and SetupParamUp/Down hold the marker
            // frequency handlers here: SetMkFreqIncr, SetMkFreq, MkFreqUp and MkFreqDown.
            DimmedButton(0);

            // Crea il menu ed assegna le funzioni ai pulsanti
            CurrentMenu = new Menu("Marker 1",
                                    GetMarkerState(0), "Marker 2", GetMarkerState(1),
                                    "Marker 3", GetMarkerState(2), "Marker 4",
                                    GetMarkerState(3),
                                    "Edit", "", // Edit

                                    "- Marker -", "1/2",
                                    MenuMarkerNormal_Button_1, MenuMarkerNormal_Button_1,
                                    MenuMarkerNormal_Button_1, MenuMarkerNormal_Button_1, MenuMarkerNormal_Button_1,
                                    MenuMarkerNormal_Button_1,
                                    SetMkFreqIncr, ManageAssistant, SetMkFreq, Fnull, Fnull, MkFreqUp, MkFreqDown, Fnull, Fnull, Fnull);

            // Carica il menu
            SelectedMenu = MenuList.MARKER_NORMAL_1;
            LoadMenu(CurrentMenu);

            // Se abilitato seleziona il marker corrente

            if (AtLeastOneMarkerEnabled() == true)
            {
                // GetSelectedMarker's result is shifted by one before storage, e.g. a result of 0
                // stores 1. DisplaySelMarkerFreq then shows that marker's frequency; with no
                // marker enabled the edit box is simply cleared.
                SelectedMarker = GetSelectedMarker() + 1;
                DisplaySelMarkerFreq();
            }
            else
            {
                txtParamEdit.Text = "";
            }

            // Disattiva la sottolineatura dei pulsanti
            ClearButtonUnderline();

            // Elimina OSK
            lblParamName.Focus();
            // Focus goes to lblParamName first and then ActiveControl is set back to txtParamEdit,
            // so the edit box ends as the active control.
            this.ActiveControl = txtParamEdit;
        }
    }
}
