/*
 * Builds the power meter's soft-key pages and connects their keys to actions. Most pages fill
 * twelve captions through LoadPage, which binds keys 1-6 to a single handler. A handler either
 * acts at once (toggles, page changes, remote-command calls) or calls SelectParam, which puts a
 * value in the edit box and hands Enter, the knob and the arrows to a matching Enter/Knob pair.
 * Those pairs parse or step the value, then reload their page through the *Cb loaders with the key
 * number, so the same key stays selected. Many changes go through the RemoteCmd methods, so the
 * keys and the remote commands share one path.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// The soft-key menus of the power meter: mode, measurement (frequency, time axis, trigger
    /// mode), trigger settings, trace, scale, power readout, setup and file. A menu's value keys
    /// put their value in the edit box, where Enter (with the unit keys), the knob and the arrow
    /// keys change it.
    /// </summary>
    public partial class PMForm : Form, IRemoteCmd
    {
        #region MENU HELPERS
        /// <summary>
        /// Loads a page whose keys run buttons with the key's number (1-6), whatever number the
        /// caller passes (F3 runs key 2 with 1); texts are the 12 key captions.
        /// </summary>
        private void LoadPage(string title, MenuList id, Func<int, int> buttons, params string[] texts)
        {
            labelMM.Text = title;
            // All keys are undimmed before the new page is built; the mode pages dim their keys
            // while their captions are built.
            DimmedButton(0);
            // Each key's fixed number is bound in a lambda, so one handler serves all six keys. In
            // the second row only key 2 does anything: it opens the assistant. texts must hold at
            // least 12 entries.
            CurrentMenu = new Menu(texts[0], texts[1], texts[2], texts[3], texts[4], texts[5],
                                   texts[6], texts[7], texts[8], texts[9], texts[10], texts[11],
                                   x => buttons(1), x => buttons(2), x => buttons(3), x => buttons(4), x => buttons(5), x => buttons(6),
                                   Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = id;
            LoadMenu(CurrentMenu);
            // Focus goes to the label, so no edit box is active until a value key selects one.
            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        /// <summary>
        /// Makes the value of soft key btn the one that Enter (the typed value times the unit
        /// key's factor), the knob and the arrow keys change.
        /// </summary>
        private void SelectParam(int btn, string name, string value, Func<double, int> enter, Func<IncrDirection, double, int> knob)
        {
            // SelectedButton tells the shared Enter and knob handlers which of the page's values
            // to change.
            SelectedButton = btn;
            lblParamName.Text = name;
            txtParamEdit.Text = value;
            CurrentMenu.EnterFunction = enter;
            CurrentMenu.KnobFunction = knob;
            CurrentMenu.UpArrFunction = x => knob(IncrDirection.Up, 1);
            CurrentMenu.DownArrFunction = x => knob(IncrDirection.Down, 1);
            SetButtonUnderline(btn);
            ActiveControl = txtParamEdit;
            // Selecting the text lets a typed number replace the old value straight away.
            txtParamEdit.SelectAll();
        }

        /// <summary>The number typed in the edit box times coeff; false when there is none.</summary>
        private bool ReadParamEdit(double coeff, out double value)
        {
            string param;
            value = 0;
            if (!ExtractNumFromString(txtParamEdit.Text, out param))
                return false;
            try
            {
                value = Convert.ToDouble(param) * coeff;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private static string OnOff(bool on)
        {
            return on ? "On" : "Off";
        }
        #endregion

        #region MODE
        private void LoadMenuMode1(int SelectedParameter)
        {
            labelMM.Text = "MODE";
            DimmedButton(0);
            // Key order: VNA, DTF (option bit 1), PM, GPS map (bit 8), GPS antenna (bit 0x10); key
            // 6 switches to the other mode page. LoadMenuOption dims keys while the captions are
            // made, after DimmedButton(0) has cleared them.
            CurrentMenu = new Menu("VNA", "Vector Network\n\r     Analyzer", LoadMenuOption("DTF", DeviceInfoHw.option1, 1, 2), "Distance To Fault",
                                   "PM", "Power Meter", LoadMenuOption("GPS", DeviceInfoHw.option1, 8, 4), "GPS Map",
                                   LoadMenuOption("GPS", DeviceInfoHw.option1, 0x10, 5), "GPS Antenna Meas", "- Mode -", "2/2",
                                   MenuModeButton_1, MenuModeButton_1, MenuModeButton_1, MenuModeButton_1, MenuModeButton_1, MenuModeButton_1,
                                   Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MODE;
            ClearButtonUnderline();
            LoadMenu(CurrentMenu);
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        private void LoadMenuMode2(int SelectedParameter)
        {
            labelMM.Text = "MODE";
            DimmedButton(0);
            // Keys 4 and 5 are blank and bound to Fnull. TETRA and PANORAMA are dimmed unless the
            // pan500 probe answered.
            CurrentMenu = new Menu(LoadMenuOption("ARP", DeviceInfoHw.option1, 4, 1), "Antenna Radiation\n\r         Pattern",
                                   LoadMenuOptionPan("TETRA", 2), LoadMenuOptionPan("Measurement", 2),
                                   LoadMenuOptionPan("PANORAMA", 3), LoadMenuOptionPan("Measurement", 3), "", "", "", "", "- Mode -", "1/2",
                                   MenuModeButton_2, MenuModeButton_2, MenuModeButton_2, Fnull, Fnull, MenuModeButton_2,
                                   Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MODE;
            ClearButtonUnderline();
            LoadMenu(CurrentMenu);
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        /// <summary>Dims the key of a mode whose option bit is not bought; the label stays.</summary>
        private string LoadMenuOption(string name, byte option, byte index, int btn)
        {
            // index is a bit mask, not a position. For example, option1 0x09 keeps DTF (1) and GPS
            // map (8) lit but dims GPS antenna (0x10).
            if ((option & index) == 0)
                DimmedButton(btn);
            return name;
        }

        /// <summary>Any non-negative reply to VNA_GET_VEM_HW means the pan500 probe is there.</summary>
        private void FoundPan500()
        {
            byte[] reply = new byte[1];
            int size = reply.Length;
            DeviceInfoHw.pan500 = (byte)(PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_GET_VEM_HW, ref reply, ref size) >= 0 ? 1 : 0);
        }

        private string LoadMenuOptionPan(string name, int btn)
        {
            if (DeviceInfoHw.pan500 == 0)
                DimmedButton(btn);
            return name;
        }

        private int MenuModeButton_1(int btn)
        {
            int num = 0;
            SelectedButton = btn;
            // The pan500 probe is queried again on every key press, so SetModeWork and the next
            // page see its current state.
            FoundPan500();
            if (btn >= 6)
            {
                LoadMenuMode2(0);
                ClearButtonUnderline();
            }
            else
            {
                num = SetModeWork(btn);
            }
            SetButtonUnderline(btn);
            return num;
        }

        private int MenuModeButton_2(int btn)
        {
            int num = 0;
            SelectedButton = btn;
            FoundPan500();
            if (btn >= 6)
            {
                LoadMenuMode1(0);
                ClearButtonUnderline();
            }
            else
            {
                // Page-2 keys 1-3 become mode numbers 6-8 (ARP, TETRA, PANORAMA).
                num = SetModeWork(btn + 5);
            }
            SetButtonUnderline(btn);
            return num;
        }

        /// <summary>
        /// Mode keys 1-5 of page 1 and 6-8 of page 2 (as the VNA window): 1 when the mode is
        /// chosen and the window closes for it, 2 when its option is not bought.
        /// </summary>
        private int SetModeWork(int btn)
        {
            // modes maps key numbers 1-8 to mode ids, with slot 0 unused. optionBits holds the bit
            // that keys 1-6 require, where 0 means none is needed.
            int[] modes = { 0, (int)ID_MODE.MODE_VNA, (int)ID_MODE.MODE_DTF, (int)ID_MODE.MODE_PM, (int)ID_MODE.MODE_GPS_MAP,
                            (int)ID_MODE.MODE_GPS, (int)ID_MODE.MODE_ARP, (int)ID_MODE.MODE_TETRA, (int)ID_MODE.MODE_PANORAMA };
            byte[] optionBits = { 0, 0, 1, 0, 8, 0x10, 4 };
            if (btn < 1 || btn > 8)
                return 0;
            // Example: key 2 (DTF) returns 2 when bit 1 is clear in option1. Key 3 (PM) requires
            // no bit and passes. Keys 7-8 need pan500 equal to 1.
            if ((btn < optionBits.Length && optionBits[btn] != 0 && (DeviceInfoHw.option1 & optionBits[btn]) == 0) ||
                (btn >= 7 && DeviceInfoHw.pan500 != 1))
            {
                Fnull();
                return 2;
            }
            NewInstrumentModeId = modes[btn];
            // Setting DialogResult closes the form when it is shown modally.
            DialogResult = DialogResult.OK;
            return 1;
        }
        #endregion

        #region MEASUREMENT (FREQ)
        private void LoadMenuFreq(int SelectedParameter)
        {
            string[] modes = { "Free Run", "Single", "Auto" };
            // Only the serial sensor (PMselect 1) has a time axis and a mode. The trigger keys
            // appear only in Single or Auto (ModeWork 1 or 2), not in Free Run.
            bool serial = (PMselect == 1);
            bool trigMode = serial && ModeWork != 0;
            LoadPage("MEAS", MenuList.FREQ, MenuFreqButton,
                     "Frequency", MeasuringFrequency.UiVal.ToString(FREQ_FORMAT) + " MHz",
                     serial ? "Time/div" : "", serial ? TimeDivString() : "",
                     serial ? "Mode" : "", serial ? modes[ModeWork] : "",
                     trigMode ? "Trigger" : "", trigMode ? (TrigArmed() ? "Stop" : "Run") : "",
                     trigMode ? "Trigger" : "", trigMode ? "Setting" : "",
                     "", "");
            // Reselects key 1, or key 2 on the serial sensor. Any other value calls
            // MenuFreqButton(0), which matches no case.
            MenuFreqButton(SelectedParameter == 1 || (serial && SelectedParameter == 2) ? SelectedParameter : 0);
        }

        /// <summary>The trigger is armed from StartTrig until StopTrig or a single capture.</summary>
        private bool TrigArmed()
        {
            return PMThreadCurrentStatus == PMThreadStatus.SetPowerMeterParameter || PMThreadCurrentStatus == PMThreadStatus.ReadPower;
        }

        private string TimeDivString()
        {
            // The whole span divided over NbufferGr divisions, then rounded. For example, 0.5 ms
            // per point, NPOINT 1001 and NbufferGr 10 give 50 ms.
            return ((int)Math.Round(Period_Continue * (NPOINT - 1) / NbufferGr)).ToString() + " ms";
        }

        private int MenuFreqButton(int btn)
        {
            bool serial = (PMselect == 1);
            switch (btn)
            {
                case 1:
                    SelectParam(1, "Frequency [MHz]", MeasuringFrequency.UiVal.ToString(FREQ_FORMAT), FreqEnter, FreqKnob);
                    break;
                case 2:
                    if (serial)
                        SelectParam(2, "Time/div [ms]", TimeDivString(), FreqEnter, FreqKnob);
                    break;
                case 3:
                    // Cycles the mode 0 → 1 → 2 → 0 (Free Run, Single, Auto) through the remote
                    // time-axis command.
                    if (serial)
                        RemoteCmdSetTimeAxesPM(1, ((ModeWork + 1) % 3).ToString());
                    break;
                case 4:
                    if (serial && ModeWork != 0)
                    {
                        // Stops the trigger when it is armed, otherwise arms it, then rebuilds the
                        // page so key 4 reads Run or Stop.
                        if (TrigArmed())
                            StopTrig();
                        else
                            StartTrig();
                        LoadMenuFreq(0);
                    }
                    break;
                case 5:
                    if (serial && ModeWork != 0)
                        LoadMenuTrigSetting(0);
                    break;
            }
            return 0;
        }

        private int FreqEnter(double coeff)
        {
            double value;
            if (ReadParamEdit(coeff, out value))
                SetFreqParam(value);
            return 0;
        }

        private int FreqKnob(IncrDirection dir, double count)
        {
            if (SelectedButton == 1)
            {
                MeasuringFrequency.Incr(dir, count);
                SetFreqParam(MeasuringFrequency.UiVal);
            }
            else
            {
                // The time axis steps through the PresetTimeSamp table: the current ms/div is
                // looked up and moved by one entry, clamped to the ends of the table. A value
                // missing from the table gives -1, so up goes to entry 0 and down also stays at 0.
                int idx = Array.IndexOf(PresetTimeSamp, (int)Math.Round(Period_Continue * (NPOINT - 1) / NbufferGr));
                idx = Math.Max(0, Math.Min(PresetTimeSamp.Length - 1, idx + (dir == IncrDirection.Up ? 1 : -1)));
                SetFreqParam(PresetTimeSamp[idx]);
            }
            return 0;
        }

        /// <summary>The measuring frequency (MHz) or the time axis preset (ms/div) as the remote commands set them.</summary>
        private void SetFreqParam(double value)
        {
            if (SelectedButton == 1)
            {
                // The value in MHz is clamped to MinFreq..MaxFreq and then sent in Hz; for
                // example, 1000.5 becomes 1000500000.
                RemoteCmdSetLoFreq(0, (uint)Math.Round(Math.Max(MinFreq, Math.Min(MaxFreq, value)) * 1e6));
            }
            else
            {
                // The ms/div value is truncated to an integer, and the page reloads with key 2
                // selected again.
                RemoteCmdSetTimeAxesPM(0, ((int)value).ToString());
                LoadMenuFreqCb(2);
            }
        }
        #endregion

        #region TRIGGER
        private void LoadMenuTrigSetting(int SelectedParameter)
        {
            LoadPage("TRIGGER", MenuList.TRIGGER, MenuTrigButton,
                     "Level", TrigLevel.UiVal.ToString("+##0.00;-##0.00;+##0.00") + " dBm",
                     "Direction", (TrigDir == IncrDirection.Up) ? "Rising" : "Falling",
                     "Pre-Trigger", Trig_PreTrigIndex.UiVal.ToString() + "/" + NbufferGr.ToString(),
                     "Move", OnOff(MoveGrEnable),
                     "Zoom", "Reset",
                     "- Back -", "");
            // Keys 1 and 3 get their value selected again; key 2 only gets its underline, because
            // it has no value to edit.
            if (SelectedParameter == 1 || SelectedParameter == 3)
                MenuTrigButton(SelectedParameter);
            else if (SelectedParameter == 2)
                SetButtonUnderline(2);
        }

        private int MenuTrigButton(int btn)
        {
            switch (btn)
            {
                case 1:
                    SelectParam(1, "Trigger Level [dBm]", TrigLevel.UiVal.ToString("0.00"), TrigEnter, TrigKnob);
                    break;
                case 2:
                    // The direction toggles at once, and the page is rebuilt with key 2
                    // underlined.
                    TrigDir = (TrigDir == IncrDirection.Up) ? IncrDirection.Down : IncrDirection.Up;
                    LoadMenuTrigSetting(2);
                    break;
                case 3:
                    SelectParam(3, "Pre-Trigger [div]", Trig_PreTrigIndex.UiVal.ToString(), TrigEnter, TrigKnob);
                    break;
                case 4:
                    MoveGrEnable = !MoveGrEnable;
                    LoadMenuTrigSetting(0);
                    break;
                case 5:
                    ResetZoom();
                    break;
                case 6:
                    LoadMenuFreq(0);
                    break;
            }
            return 0;
        }

        private int TrigEnter(double coeff)
        {
            double value;
            if (ReadParamEdit(coeff, out value))
            {
                // Key 1 sets the level in dBm; key 3 sets the pre-trigger count, truncated (3.7
                // becomes 3).
                if (SelectedButton == 1)
                    TrigLevel.UiVal = value;
                else
                    Trig_PreTrigIndex.UiVal = (int)value;
                SetTrigParam();
            }
            return 0;
        }

        private int TrigKnob(IncrDirection dir, double count)
        {
            if (SelectedButton == 1)
                TrigLevel.Incr(dir, count);
            else
                Trig_PreTrigIndex.Incr(dir, count);
            SetTrigParam();
            return 0;
        }

        private void SetTrigParam()
        {
            // The plot receives the level for its trigger line, and the page reload keeps the
            // edited key selected.
            plotterPM.TrigLevel = TrigLevel.UiVal;
            LoadMenuTrigSettingCb(SelectedButton);
            RefreshPlotCb();
        }
        #endregion

        #region TRACE
        private void LoadMenuTrace(int SelectedParameter)
        {
            LoadPage("TRACE", MenuList.TRACE, MenuTraceButton,
                     "Units", GetFormat(),
                     "Scale", "",
                     "Offset", OffsetPWR.UiVal.ToString("+##0.00;-##0.00;+##0.00") + " dB",
                     "W Autoscale", OnOff(AutoSetWscale),
                     "Power", "Min/Avg/Max",
                     "", "");
            if (SelectedParameter == 3)
                MenuTraceButton(3);
        }

        private int MenuTraceButton(int btn)
        {
            switch (btn)
            {
                case 1:
                    // Cycles through the four power units, wrapping from the last to the first,
                    // and rescales the plot for the new unit.
                    InitNewScale((GetFormatNumber(TracePwrUnitsVector) + 1) % 4);
                    LoadMenuTrace(0);
                    break;
                case 2:
                    LoadMenuScale(0);
                    break;
                case 3:
                    SelectParam(3, "Offset [dB]", OffsetPWR.UiVal.ToString("0.00"), OffsetEnter, OffsetKnob);
                    break;
                case 4:
                    AutoSetWscale = !AutoSetWscale;
                    LoadMenuTrace(0);
                    break;
                case 5:
                    LoadMenuPower(0);
                    break;
            }
            return 0;
        }

        private int OffsetEnter(double coeff)
        {
            double value;
            if (ReadParamEdit(coeff, out value))
            {
                OffsetPWR.UiVal = value;
                // The offset readout is updated before the page reloads with key 3 selected.
                UpdateOffsetLbl();
                LoadMenuTraceCb(3);
            }
            return 0;
        }

        private int OffsetKnob(IncrDirection dir, double count)
        {
            OffsetPWR.Incr(dir, count);
            UpdateOffsetLbl();
            LoadMenuTraceCb(3);
            return 0;
        }
        #endregion

        #region SCALE
        private void LoadMenuScale(int SelectedParameter)
        {
            // Each measurement unit has its own scale fields, chosen by the id of the present
            // units.
            int id = GetTraceMeasId(TracePwrUnitsVector);
            LoadPage("SCALE", MenuList.SCALE, MenuScaleButton,
                     "Ref Level", RefLevel[id].UiVal.ToString("##0.0##") + FormatRefLevel2(),
                     "Ref Position", RefPosition[id].UiVal.ToString("##0"),
                     "Scale", PointPerDiv[id].UiVal.ToString("##0.0##") + FormatScaleString2(),
                     "Default", "Scale",
                     "", "",
                     "- Back -", "");
            if (SelectedParameter >= 1 && SelectedParameter <= 3)
                MenuScaleButton(SelectedParameter);
        }

        private int MenuScaleButton(int btn)
        {
            int id = GetTraceMeasId(TracePwrUnitsVector);
            switch (btn)
            {
                case 1:
                    SelectParam(1, "Ref Level [" + FormatRefLevel2() + "]", RefLevel[id].UiVal.ToString("0.0##"), ScaleEnter, ScaleKnob);
                    break;
                case 2:
                    SelectParam(2, "Ref Position", RefPosition[id].UiVal.ToString("0"), ScaleEnter, ScaleKnob);
                    break;
                case 3:
                    SelectParam(3, "Scale [" + FormatScaleString2() + "]", PointPerDiv[id].UiVal.ToString("0.0##"), ScaleEnter, ScaleKnob);
                    break;
                case 4:
                    // Resets the scale for the present units and redraws the plot before the page
                    // shows the new values.
                    SetScaleDefaultParameter();
                    InitPlot();
                    LoadMenuScale(0);
                    break;
                case 6:
                    LoadMenuTrace(0);
                    break;
            }
            return 0;
        }

        private int ScaleEnter(double coeff)
        {
            double value, dataout;
            if (ReadParamEdit(coeff, out value))
                RemoteCmdSetScaleTrace(0, SelectedButton - 1, value, out dataout);
            return 0;
        }

        private int ScaleKnob(IncrDirection dir, double count)
        {
            int id = GetTraceMeasId(TracePwrUnitsVector);
            DoubleParameter[] fields = { RefLevel[id], RefPosition[id], PointPerDiv[id] };
            double dataout;
            // The field is stepped here first, and the stepped value then goes through the same
            // remote command as a typed value.
            fields[SelectedButton - 1].Incr(dir, count);
            RemoteCmdSetScaleTrace(0, SelectedButton - 1, fields[SelectedButton - 1].UiVal, out dataout);
            return 0;
        }
        #endregion

        #region POWER (relative, min/avg/max)
        private void LoadMenuPower(int SelectedParameter)
        {
            LoadPage("POWER", MenuList.POWER, MenuPowerButton,
                     "Relative", OnOff(RelativeEnabled),
                     "Rel. Level", Relative.UiVal.ToString("+##0.00;-##0.00;+##0.00") + " dBm",
                     "Min", OnOff(ViewMin),
                     "Avg", OnOff(ViewAVG),
                     "Max", OnOff(ViewMax),
                     "- Back -", "");
            if (SelectedParameter == 2)
                MenuPowerButton(2);
        }

        /// <summary>
        /// Key 1 turns the relative reading on at the present average level (as a power meter's
        /// REL key) or off; keys 3-5 show or hide min, avg and max as the remote PT2-PT4 do.
        /// </summary>
        private int MenuPowerButton(int btn)
        {
            switch (btn)
            {
                case 1:
                    // Turning relative on takes the present average as the reference; if PWRavg is
                    // at or below RefLevel_dBm_Min, the last reference is kept. The state flips
                    // only after that.
                    if (!RelativeEnabled && PWRavg > RefLevel_dBm_Min)
                        Relative.UiVal = PWRavg;
                    RelativeEnabled = !RelativeEnabled;
                    UpdateOffsetLbl();
                    LoadMenuPower(0);
                    break;
                case 2:
                    SelectParam(2, "Rel. Level [dBm]", Relative.UiVal.ToString("0.00"), RelativeEnter, RelativeKnob);
                    break;
                case 3:
                case 4:
                case 5:
                    bool[] views = { ViewMin, ViewAVG, ViewMax };
                    // Example: key 4 with the average shown sends parameter 3 with "0" to hide it;
                    // when hidden, it sends "1" to show it.
                    RemoteCmdSetTimeAxesPM(btn - 1, views[btn - 3] ? "0" : "1");
                    LoadMenuPower(0);
                    break;
                case 6:
                    LoadMenuTrace(0);
                    break;
            }
            return 0;
        }

        private int RelativeEnter(double coeff)
        {
            double value;
            if (ReadParamEdit(coeff, out value))
            {
                Relative.UiVal = value;
                UpdateOffsetLbl();
                LoadMenuPowerCb(2);
            }
            return 0;
        }

        private int RelativeKnob(IncrDirection dir, double count)
        {
            Relative.Incr(dir, count);
            UpdateOffsetLbl();
            LoadMenuPowerCb(2);
            return 0;
        }
        #endregion

        #region SETUP
        private void LoadMenuSetup(int SelectedParameter)
        {
            LoadPage("SETUP", MenuList.SETUP, MenuSetupButton,
                     "Sensor", (PMselect == 0) ? "USB" : "Serial",
                     "Refresh", UIResfreshTime.ToString() + " ms",
                     "", "", "", "", "", "", "", "");
            if (SelectedParameter == 2)
                MenuSetupButton(2);
        }

        /// <summary>Key 1 switches between the USB and the serial sensor as the remote PT5 does.</summary>
        private int MenuSetupButton(int btn)
        {
            switch (btn)
            {
                case 1:
                    // The sensor change goes through the remote command. timer2 then runs only for
                    // the serial sensor, and the measurement page is rebuilt for that sensor
                    // before the setup page reloads.
                    RemoteCmdSetTimeAxesPM(5, (PMselect == 0) ? "0" : "1");
                    timer2.Enabled = (PMselect == 1);
                    LoadMenuFreq(0);
                    LoadMenuSetup(0);
                    break;
                case 2:
                    SelectParam(2, "Refresh [ms]", UIResfreshTime.ToString(), RefreshEnter, RefreshKnob);
                    break;
            }
            return 0;
        }

        private int RefreshEnter(double coeff)
        {
            double value;
            if (ReadParamEdit(coeff, out value))
            {
                // The value is truncated and clamped to 1..CONSTTimeout ms; for example, 0 becomes
                // 1.
                UIResfreshTime = Math.Max(1, Math.Min(CONSTTimeout, (int)value));
                LoadMenuSetupCb(2);
            }
            return 0;
        }

        private int RefreshKnob(IncrDirection dir, double count)
        {
            // Steps by the knob count, at least 1 ms per step, within the same limits.
            UIResfreshTime = Math.Max(1, Math.Min(CONSTTimeout, UIResfreshTime + (dir == IncrDirection.Up ? 1 : -1) * (int)Math.Max(1, count)));
            LoadMenuSetupCb(2);
            return 0;
        }
        #endregion

        #region FILE (UTILITY)
        private void LoadMenuUtility(int SelectedParameter)
        {
            // Key 4 shows whether the assistant was opened; keys 5 and 6 are blank.
            LoadPage("FILE", MenuList.UTILITY, MenuUtilityButton,
                     "Preset", "Load",
                     "Preset", "Save",
                     "Print screen", "",
                     "Assistant", OnOff(ViewAssistant),
                     "", "", "", "");
        }

        private int MenuUtilityButton(int btn)
        {
            switch (btn)
            {
                case 1:
                    LoadPreset();
                    break;
                case 2:
                    SavePreset();
                    break;
                case 3:
                    SaveGraphics();
                    break;
                case 4:
                    ManageAssistant();
                    break;
            }
            return 0;
        }
        #endregion
    }
}
