using System;
using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// The menus and marker helpers that the other RadPattern files call but no file of the form
    /// holds, written after those of the sibling forms for the single S21 trace of this form.
    /// </summary>
    public partial class RadPattern
    {
        #region Status words

        /// <summary>
        /// Bit 0 marks CW debug, and the stop point index goes from bit 8 up. With the flag clear
        /// the word is 0.
        /// </summary>
        private void UpdateMeasStatus()
        {
            int statusword = 0;
            if (CwDbgFlg)
            {
                statusword |= MEAS_STATUS_MASK_CWDBG;
                statusword |= (CwStopPointIdx.UiVal << 8);
            }
            MeasurementConfig = statusword;
        }

        /// <summary>
        /// The measurement bit of the trace while it is on: S11 1, S21 2, S22 4, S12 8.
        /// </summary>
        private void UpdateTracesStatus()
        {
            int tmpStat = 0;
            if (TraceStateVector == TraceState.ON)
            {
                switch (TraceMeasVector)
                {
                    case TraceMeas.S11: tmpStat |= MEAS_STATUS_MASK_S11; break;
                    case TraceMeas.S21: tmpStat |= MEAS_STATUS_MASK_S21; break;
                    case TraceMeas.S22: tmpStat |= MEAS_STATUS_MASK_S22; break;
                    case TraceMeas.S12: tmpStat |= MEAS_STATUS_MASK_S12; break;
                }
            }
            TracesStatus = tmpStat;
        }

        #endregion

        /// <summary>
        /// The knob thread turns the CP values: the page is rebuilt on the UI thread, as the other
        /// menus' *Cb wrappers do.
        /// </summary>
        private void LoadCP_Menu1Cb(int val)
        {
            if (this.btn1.InvokeRequired)
            {
                try
                {
                    this.Invoke(new ReloadMenuDel(LoadCP_Menu1Cb), new object[] { val });
                }
                catch (Exception)
                {
                }
                return;
            }
            LoadCP_Menu1(val);
        }

        #region Markers

        private void CreateMarkers()
        {
            for (int i = 0; i < markers.Length; i++)
            {
                markers[i] = new Marker();
            }
        }

        private string GetMarkerState(int markerNumber)
        {
            return markers[markerNumber].Enabled ? STR_MARKER_ON : STR_MARKER_OFF;
        }

        /// <summary>
        /// Toggles a marker: one that is off is switched on and becomes the only selected one; one
        /// that is on is switched off, and the selection moves to the first other marker that is
        /// on. SelectedMarker (1-based, 0 for none) follows the selection, and the table rows and
        /// polar curves are rebuilt on the next pass (ChangeMK).
        /// </summary>
        private void UpdateMarkersState(int markerNumber)
        {
            bool enable = !markers[markerNumber].Enabled;
            SelectedMarker = 0;
            for (int i = 0; i < markers.Length; i++)
            {
                markers[i].Selected = false;
            }
            markers[markerNumber].Enabled = enable;
            for (int i = 0; i < markers.Length; i++)
            {
                int mk = enable ? markerNumber : i;
                if (markers[mk].Enabled)
                {
                    markers[mk].Selected = true;
                    markers[mk].AbscissaValue = CheckMkFrequency(markers[mk].AbscissaValue);
                    SelectedMarker = mk + 1;
                    break;
                }
            }
            ChangeMK = true;
        }

        private void AllMkOff()
        {
            for (int i = 0; i < markers.Length; i++)
            {
                markers[i].Enabled = false;
                markers[i].Selected = false;
            }
            SelectedMarker = 0;
            ChangeMK = true;
        }

        /// <summary>
        /// Shows the frequency of the selected marker in the edit box, clamped to the sweep range.
        /// </summary>
        private void DisplaySelMarkerFreq()
        {
            if (SelectedMarker > 0 && markers[SelectedMarker - 1].Enabled)
            {
                Marker mk = markers[SelectedMarker - 1];
                mk.AbscissaValue = CheckMkFrequency(mk.AbscissaValue);
                lblParamName.Text = String.Format("Mk{0} Freq.", SelectedMarker);
                txtParamEdit.Text = String.Format("{0}MHz", mk.AbscissaValue.ToString(FREQ_FORMAT));
                txtParamEdit.SelectAll();
            }
            else
            {
                lblParamName.Text = "";
                txtParamEdit.Text = "";
            }
        }

        /// <summary>
        /// Keeps the enabled markers inside a new sweep range; the VNA loop then finds their
        /// points in the new frequency table (CheckFreqTablePoints).
        /// </summary>
        private void UpdateMkFreqIdx()
        {
            for (int i = 0; i < markers.Length; i++)
            {
                if (markers[i].Enabled)
                {
                    markers[i].AbscissaValue = CheckMkFrequency(markers[i].AbscissaValue);
                }
            }
        }

        /// <summary>
        /// Like UpdateMkFreqIdx, for markers that are on or selected, and shows the selected one.
        /// </summary>
        private void ChkActiveMkFreq()
        {
            for (int i = 0; i < markers.Length; i++)
            {
                if (markers[i].Enabled || markers[i].Selected)
                {
                    markers[i].AbscissaValue = CheckMkFrequency(markers[i].AbscissaValue);
                }
            }
            if (SelectedMenu == MenuList.MARKER_NORMAL_1 || SelectedMenu == MenuList.MARKER_NORMAL_2)
            {
                DisplaySelMarkerFreq();
            }
        }

        /// <summary>
        /// Index of a frequency in the first inSweepPoints entries of an ascending table, or -1
        /// outside it. An exact hit clears PointChanged; a frequency between two points snaps to
        /// the nearer one (the higher on a tie) and sets PointChanged.
        /// </summary>
        private int FindMkIdx(uint MkFreqHz, uint[] inFreqTable, int inSweepPoints, ref bool PointChanged)
        {
            int ActualMkIdx = -1;
            if (MkFreqHz == inFreqTable[0])
            {
                PointChanged = false;
                return 0;
            }
            for (int i = 1; i < inSweepPoints; i++)
            {
                if (MkFreqHz == inFreqTable[i])
                {
                    PointChanged = false;
                    return i;
                }
                if ((MkFreqHz > inFreqTable[i - 1]) && (MkFreqHz < inFreqTable[i]))
                {
                    uint dist1 = MkFreqHz - inFreqTable[i - 1];
                    uint dist2 = inFreqTable[i] - MkFreqHz;
                    ActualMkIdx = (dist2 <= dist1) ? i : i - 1;
                    PointChanged = true;
                    break;
                }
            }
            return ActualMkIdx;
        }

        /// <summary>
        /// Runs on every pass of the VNA loop: each marker that is on or selected reads the level
        /// (dB) of the trace at its point into OrdinateValue.Real, which the table and the saved
        /// pattern show, and its readout line for the plot.
        /// </summary>
        private void SetMksInMainLoop()
        {
            BasicCplx[] trace = plotterARP.YdataList == null ? null : plotterARP.YdataList[0];
            for (int i = 0; i < markers.Length; i++)
            {
                Marker mk = markers[i];
                if ((mk.Enabled || mk.Selected) && trace != null && mk.FreqVectorIdx.UiVal >= 0 && mk.FreqVectorIdx.UiVal < trace.Length)
                {
                    mk.OrdinateValue.Real = trace[mk.FreqVectorIdx.UiVal].Real;
                    mk.DisplayString = string.Format("{0}Mk{1} {2}MHz {3}{4}", mk.Selected ? "*" : " ", i + 1,
                        mk.AbscissaValue.ToString(FREQ_FORMAT_MARKER), mk.OrdinateValue.Real.ToString(AMPL_FORMAT_MARKER), mk.OrdinateUnit);
                }
            }
        }

        private int SetMkFreq(double coeff)
        {
            string StringNumFreq = "";
            if (SelectedMarker > 0 && ExtractNumFromString(txtParamEdit.Text, out StringNumFreq))
            {
                try
                {
                    markers[SelectedMarker - 1].AbscissaValue = CheckMkFrequency(Convert.ToDouble(StringNumFreq) * coeff);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
            DisplaySelMarkerFreq();
            ActiveControl = txtParamEdit;
            return 0;
        }

        /// <summary>
        /// The knob and the arrows move the selected marker by sweep points.
        /// </summary>
        private int SetMkFreqIncr(IncrDirection IncrDir, double IncrCount)
        {
            if (SelectedMarker > 0)
            {
                Marker mk = markers[SelectedMarker - 1];
                mk.FreqVectorIdx.Incr(IncrDir, IncrCount);
                if (mk.FreqVectorIdx.UiVal > (FreqTable.Length - 1))
                {
                    mk.FreqVectorIdx.UiVal = FreqTable.Length - 1;
                }
                // FreqTable holds Hz; MinimumSpan (1e-6) turns them into MHz.
                mk.AbscissaValue = Convert.ToDouble(FreqTable[mk.FreqVectorIdx.UiVal]) * MinimumSpan;
                LoadMkSelFreqCb(0);
            }
            return 0;
        }

        private int MkFreqUp(double coeff)
        {
            SetMkFreqIncr(IncrDirection.Up, 1);
            return 0;
        }

        private int MkFreqDown(double coeff)
        {
            SetMkFreqIncr(IncrDirection.Down, 1);
            return 0;
        }

        /// <summary>
        /// Marker settings string: enabled, selected, format, abscissa ×100, units, point index.
        /// </summary>
        private string GenerateMkStatusString(int MkIdx)
        {
            Marker mk = markers[MkIdx];
            int valueDbLog = Convert.ToInt32(mk.AbscissaValue * 100);
            return mk.Enabled.ToString() + ";" +
                mk.Selected.ToString() + ";" +
                mk.FormatType.ToString() + ";" +
                valueDbLog.ToString() + ";" +
                mk.AbscissaUnit + ";" +
                mk.OrdinateUnit + ";" +
                mk.FreqVectorIdx.UiVal;
        }

        private void LoadMkStatusFromString(string MkStatusStr, int MkIdx)
        {
            Marker mk = markers[MkIdx];
            string[] data = MkStatusStr.Split(';');
            mk.Enabled = Convert.ToBoolean(data[0]);
            mk.Selected = Convert.ToBoolean(data[1]);
            mk.FormatType = (Marker.FormatTypeEnum)Enum.Parse(typeof(Marker.FormatTypeEnum), data[2], true);
            mk.AbscissaValue = Convert.ToDouble(data[3]) / 100.0;
            mk.AbscissaUnit = data[4];
            mk.OrdinateUnit = data[5];
            mk.FreqVectorIdx.UiVal = Convert.ToInt32(data[6]);
            if (mk.Selected)
            {
                SelectedMarker = MkIdx + 1;
            }
            ChangeMK = true;
        }

        /// <summary>
        /// Marker pages 1/3 and 2/3: keys 1..4 toggle markers 1..4 or 5..8, key 6 turns the page.
        /// Enter, the knob and the arrows set or move the selected marker.
        /// </summary>
        private void LoadMenuNormalMarker_1()
        {
            LoadMenuNormalMarker(MenuList.MARKER_NORMAL_1, 0, "1/3");
        }

        private void LoadMenuNormalMarker_2()
        {
            LoadMenuNormalMarker(MenuList.MARKER_NORMAL_2, 4, "2/3");
        }

        private void LoadMenuNormalMarker(MenuList page, int firstMk, string pageStr)
        {
            labelMM.Text = "MARKER";
            DimmedButton(0);
            CurrentMenu = new Menu("Marker " + (firstMk + 1), GetMarkerState(firstMk), "Marker " + (firstMk + 2), GetMarkerState(firstMk + 1),
                                   "Marker " + (firstMk + 3), GetMarkerState(firstMk + 2), "Marker " + (firstMk + 4), GetMarkerState(firstMk + 3),
                                   "", "", "- Marker -", pageStr,
                                   MenuMarkerNormal_Button, MenuMarkerNormal_Button, MenuMarkerNormal_Button,
                                   MenuMarkerNormal_Button, MenuMarkerNormal_Button, MenuMarkerNormal_Button,
                                   SetMkFreqIncr, ManageAssistant, SetMkFreq, Fnull, Fnull, MkFreqUp, MkFreqDown, Fnull, Fnull, Fnull);
            SelectedMenu = page;
            LoadMenu(CurrentMenu);
            DisplaySelMarkerFreq();
            ClearButtonUnderline();
            ActiveControl = txtParamEdit;
        }

        private int MenuMarkerNormal_Button(int btn)
        {
            SelectedButton = btn;
            bool firstPage = SelectedMenu == MenuList.MARKER_NORMAL_1;
            if (btn >= 1 && btn <= 4)
            {
                UpdateMarkersState((firstPage ? 0 : 4) + btn - 1);
                if (firstPage) LoadMenuNormalMarker_1();
                else LoadMenuNormalMarker_2();
            }
            else if (btn == 6)
            {
                if (firstPage) LoadMenuNormalMarker_2();
                else LoadMenuNormalMarker_3();
            }
            return 0;
        }

        /// <summary>
        /// Marker page 3/3: the marker layout pages and all markers off.
        /// </summary>
        private void LoadMenuNormalMarker_3()
        {
            labelMM.Text = "MARKER";
            DimmedButton(0);
            CurrentMenu = new Menu("Marker Layout", "", "All Off", "", "", "", "", "", "", "", "- Marker -", "3/3",
                                   MenuMarkerMain_Button, MenuMarkerMain_Button, MenuMarkerMain_Button,
                                   MenuMarkerMain_Button, MenuMarkerMain_Button, MenuMarkerMain_Button,
                                   Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MARKER_MAIN;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            DisplaySelMarkerFreq();
            lblParamName.Focus();
        }

        private int MenuMarkerMain_Button(int btn)
        {
            SelectedButton = btn;
            switch (btn)
            {
                case 1:
                    LoadMenuMkLayout1(0);
                    break;
                case 2:
                    AllMkOff();
                    DisplaySelMarkerFreq();
                    break;
                case 6:
                    LoadMenuNormalMarker_1();
                    break;
            }
            return 0;
        }

        #endregion

        #region Trace, scale and setup menus

        /// <summary>
        /// Trace menu: the scale page, the antenna offset of the polar plot (on/off and its dB),
        /// and the antenna and operator names of the report.
        /// </summary>
        private void LoadMenuTrace(int SelectedParameter)
        {
            labelMM.Text = "TRACE";
            DimmedButton(0);
            CurrentMenu = new Menu("Scale", "", "Antenna Offset", EnableAntennaOffset ? STR_MARKER_ON : "OFF",
                                   "Offset", AntennaGain.UiVal.ToString("0.0"), "Info Test", "", "", "", "", "",
                                   MenuTraceButton, MenuTraceButton, MenuTraceButton, MenuTraceButton, MenuTraceButton, MenuTraceButton,
                                   Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.TRACE;
            LoadMenu(CurrentMenu);
            MenuTraceButton(SelectedParameter);
        }

        private int MenuTraceButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            ActiveControl = txtParamEdit;
            switch (SelectedParameter)
            {
                case 1:
                    LoadMenuScale(1);
                    break;
                case 2:
                    EnableAntennaOffset = !EnableAntennaOffset;
                    SetAntessaOffset();
                    plotRad.Refresh();
                    LoadMenuTrace(0);
                    lblParamName.Text = "Antenna Offset";
                    txtParamEdit.Text = EnableAntennaOffset ? STR_MARKER_ON : "OFF";
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 3:
                    lblParamName.Text = "Offset(dB)";
                    txtParamEdit.Text = AntennaGain.UiVal.ToString("0.0");
                    CurrentMenu.EnterFunction = SetGainAntenna;
                    CurrentMenu.KnobFunction = SetGainAntennaIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 4:
                    LoadMenuInfoAntenna(0);
                    break;
            }
            if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
            return 0;
        }

        private void LoadMenuScale(int SelectedParameter)
        {
            labelMM.Text = "SCALE";
            DimmedButton(0);
            CurrentMenu = new Menu("Ref. Level", FormatRefLevel(), "Ref. Position", FormatRefPos(), "Scale", FormatScaleString(),
                                   "", "", "Default", "", "- Back -", "",
                                   MenuScaleButton, MenuScaleButton, MenuScaleButton, MenuScaleButton, MenuScaleButton, MenuScaleButton,
                                   Fnull, ManageAssistant, Fnull, Fnull, Fnull, ScaleParamUp, ScaleParamDown, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.SCALE;
            LoadMenu(CurrentMenu);
            MenuScaleButton(SelectedParameter);
        }

        private int MenuScaleButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            ActiveControl = txtParamEdit;
            switch (SelectedParameter)
            {
                case 1:
                    lblParamName.Text = string.Format("Ref. Level {0}", FormatRefLevel2());
                    txtParamEdit.Text = RefLevel.UiVal.ToString("##0.0");
                    CurrentMenu.EnterFunction = SetRefLevel;
                    CurrentMenu.KnobFunction = SetRefLevelIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 2:
                    lblParamName.Text = "Ref. Position";
                    txtParamEdit.Text = FormatRefPos();
                    CurrentMenu.EnterFunction = SetRefPosition;
                    CurrentMenu.KnobFunction = SetRefPosIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 3:
                    lblParamName.Text = string.Format("Scale {0}", FormatScaleString2());
                    txtParamEdit.Text = LoadTraceFormatId(PointPerDivIdx.UiVal);
                    CurrentMenu.EnterFunction = SetPointPerDivIdx;
                    CurrentMenu.KnobFunction = SetPointPerDivIdxIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 5:
                    SetRefLevelDefaultValue();
                    SetRefPositionDefaultValue();
                    SetPointPerDivDefaultValue();
                    LoadMenuScale(1);
                    InitPlot(true);
                    break;
                case 6:
                    LoadMenuTrace(0);
                    break;
            }
            if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
            return 0;
        }

        /// <summary>
        /// The dB per division of a scale index, as the scale menu and the remote SC reply show it.
        /// </summary>
        private string LoadTraceFormatId(int point)
        {
            return PointPerDiv_LogMag[point].ToString("##0.0");
        }

        /// <summary>
        /// Setup page 1/2: filter, sweep points and time (the time per point in service mode only),
        /// the S21 calibration.
        /// </summary>
        private void LoadMenuSetup(int SelectedParameter)
        {
            labelMM.Text = "SETUP";
            DimmedButton(0);
            CurrentMenu = new Menu("Filter BW", FilterBwPresetStr[BwFilterIdx.UiVal], "Point", SweepPointN.UiVal.ToString(),
                                   "Time", string.Format("{0}ms", SweepTime.UiVal),
                                   ServiceMode ? "Meas. Point Time" : "", ServiceMode ? string.Format("{0}µs", MeasPointTime.UiVal) : "",
                                   "Calibration", "", "Setup", "1/2",
                                   MenuSetupButton, MenuSetupButton, MenuSetupButton, MenuSetupButton, MenuSetupButton, MenuSetupButton,
                                   Fnull, ManageAssistant, Fnull, Fnull, Fnull, SetupParamUp, SetupParamDown, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.SETUP;
            LoadMenu(CurrentMenu);
            MenuSetupButton(SelectedParameter);
        }

        private int MenuSetupButton(int btn)
        {
            SelectedButton = btn;
            ActiveControl = txtParamEdit;
            switch (btn)
            {
                case 1:
                    lblParamName.Text = "Filter BW";
                    txtParamEdit.Text = FilterBwPresetStr[BwFilterIdx.UiVal];
                    CurrentMenu.EnterFunction = SetFilterBwt;
                    CurrentMenu.KnobFunction = SetFilterBwtIncr;
                    SetButtonUnderline(btn);
                    break;
                case 2:
                    lblParamName.Text = "Sweep point";
                    txtParamEdit.Text = SweepPointN.UiVal.ToString();
                    CurrentMenu.EnterFunction = SetSweepPoint;
                    CurrentMenu.KnobFunction = SetSweepPointIncr;
                    SetButtonUnderline(btn);
                    break;
                case 3:
                    lblParamName.Text = "Sweep time";
                    txtParamEdit.Text = string.Format("{0}ms", SweepTime.UiVal);
                    CurrentMenu.EnterFunction = SetSweepTime;
                    CurrentMenu.KnobFunction = SetSweepTimeIncr;
                    SetButtonUnderline(btn);
                    break;
                case 4:
                    if (ServiceMode)
                    {
                        lblParamName.Text = "Meas. Time";
                        txtParamEdit.Text = string.Format("{0}µs", MeasPointTime.UiVal);
                        CurrentMenu.EnterFunction = SetMeasPointTime;
                        CurrentMenu.KnobFunction = SetMeasPointTimeIncr;
                        SetButtonUnderline(btn);
                    }
                    break;
                case 5:
                    LoadMenuCalibration(0);
                    break;
                case 6:
                    LoadMenuSetup2(1);
                    break;
            }
            if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
            return 0;
        }

        /// <summary>
        /// Setup page 2/2: UI refresh time, knob step ratio and About.
        /// </summary>
        private void LoadMenuSetup2(int SelectedParameter)
        {
            labelMM.Text = "SETUP";
            DimmedButton(0);
            CurrentMenu = new Menu("UI Refresh time", string.Format("{0}ms", UIResfreshTime.UiVal), "Step Knob Ratio", StepKnobRatio.UiVal.ToString() + "/1",
                                   "", "", "", "", "About", "", "Setup", "2/2",
                                   MenuSetupButton2, MenuSetupButton2, MenuSetupButton2, MenuSetupButton2, MenuSetupButton2, MenuSetupButton2,
                                   Fnull, ManageAssistant, Fnull, Fnull, Fnull, Setup2ParamUp, Setup2ParamDown, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.SETUP2;
            LoadMenu(CurrentMenu);
            MenuSetupButton2(SelectedParameter);
        }

        private int MenuSetupButton2(int btn)
        {
            SelectedButton = btn;
            ActiveControl = txtParamEdit;
            switch (btn)
            {
                case 1:
                    lblParamName.Text = "UI Refr. Time";
                    txtParamEdit.Text = string.Format("{0}ms", UIResfreshTime.UiVal);
                    CurrentMenu.EnterFunction = SetUITime;
                    CurrentMenu.KnobFunction = SetUITimeIncr;
                    SetButtonUnderline(btn);
                    break;
                case 2:
                    lblParamName.Text = "Step Knob Ratio";
                    txtParamEdit.Text = StepKnobRatio.UiVal.ToString();
                    CurrentMenu.EnterFunction = SetStepKnobRatio;
                    CurrentMenu.KnobFunction = SetStepKnobRatioIncr;
                    SetButtonUnderline(btn);
                    break;
                case 5:
                    OpenAbout();
                    break;
                case 6:
                    LoadMenuSetup(1);
                    break;
            }
            if (txtParamEdit.SelectionLength == 0) txtParamEdit.SelectAll();
            return 0;
        }

        /// <summary>
        /// Does nothing unless the on-screen keyboard option is on. With force false a second call
        /// hides a running keyboard; with force true a running keyboard stays.
        /// </summary>
        private void StartOSK1(bool force)
        {
            if (!EnableOnScreenKeyboard)
                return;

            if (!OskInterface.ProcessOskRunning())
            {
                OskInterface.SetOnScreenKeyboardVisible(true);
            }
            else if (!force)
            {
                OskInterface.SetOnScreenKeyboardVisible(false);
            }
        }

        #endregion

        #region Mode menu

        /// <summary>
        /// Mode page 1/2. A mode whose option is not bought is dimmed (DTF bit 1, GPS Map bit 8,
        /// GPS Antenna bit 16 of option1).
        /// </summary>
        private void LoadMenuMode1(int SelectedParameter)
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
                                   Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MODE;
            ClearButtonUnderline();
            LoadMenu(CurrentMenu);
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        /// <summary>
        /// Mode page 2/2: ARP (this mode, option1 bit 4), TETRA and PANORAMA (pan500).
        /// </summary>
        private void LoadMenuMode2(int SelectedParameter)
        {
            labelMM.Text = "MODE";
            DimmedButton(0);
            CurrentMenu = new Menu(LoadMenuOption("ARP", DeviceInfoHw.option1, 4, 1), "Antenna Radiation\n\r         Pattern",
                                   LoadMenuOptionPan("TETRA", 2), "Measurement",
                                   LoadMenuOptionPan("PANORAMA", 3), "Measurement",
                                   "", "", "", "",
                                   "- Mode -", "1/2",
                                   MenuModeButton_2, MenuModeButton_2, MenuModeButton_2, Fnull, Fnull, MenuModeButton_2,
                                   Fnull, ManageAssistant, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull, Fnull);
            SelectedMenu = MenuList.MODE;
            ClearButtonUnderline();
            LoadMenu(CurrentMenu);
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        /// <summary>
        /// Dims the key when the option bit is clear; the label stays.
        /// </summary>
        private string LoadMenuOption(string name, byte option, byte index, int btn)
        {
            if ((option & index) == 0) { DimmedButton(btn); }
            return name;
        }

        private string LoadMenuOptionPan(string name, int btn)
        {
            if (DeviceInfoHw.pan500 == 0) { DimmedButton(btn); }
            return name;
        }

        /// <summary>
        /// Mode keys 1..5 of page 1 and 6..8 of page 2 (page 2 passes key + 5). Returns 1 when the
        /// key is handled (ARP, this mode, stays), 0 when its option is not bought.
        /// </summary>
        private int SetModeWork(int btn)
        {
            switch (btn)
            {
                case 1: return LoadInstrumentMode(ID_MODE.MODE_VNA, true);
                case 2: return LoadInstrumentMode(ID_MODE.MODE_DTF, (DeviceInfoHw.option1 & 1) != 0);
                case 3: return LoadInstrumentMode(ID_MODE.MODE_PM, true);
                case 4: return LoadInstrumentMode(ID_MODE.MODE_GPS_MAP, (DeviceInfoHw.option1 & 8) != 0);
                case 5: return LoadInstrumentMode(ID_MODE.MODE_GPS, (DeviceInfoHw.option1 & 16) != 0);
                case 6: return 1;
                case 7: return LoadInstrumentMode(ID_MODE.MODE_TETRA, DeviceInfoHw.pan500 == 1);
                case 8: return LoadInstrumentMode(ID_MODE.MODE_PANORAMA, DeviceInfoHw.pan500 == 1);
            }
            return 0;
        }

        /// <summary>
        /// Closes this form, shown modally by the mode loop, which then opens the given mode.
        /// </summary>
        private int LoadInstrumentMode(ID_MODE mode, bool available)
        {
            if (!available)
                return 0;
            NewInstrumentModeId = (int)mode;
            DialogResult = DialogResult.OK;
            return 1;
        }

        private int MenuModeButton_1(int btn)
        {
            SelectedButton = btn;
            // The VEM probe is asked again before the mode keys read pan500.
            FoundPan500();
            int cs = 0;
            if (btn < 6)
            {
                cs = SetModeWork(btn);
            }
            else
            {
                LoadMenuMode2(0);
            }
            SetButtonUnderline(btn);
            return cs;
        }

        private int MenuModeButton_2(int btn)
        {
            SelectedButton = btn;
            // The VEM probe is asked again before the mode keys read pan500.
            FoundPan500();
            int cs = 0;
            if (btn < 6)
            {
                cs = SetModeWork(btn + 5);
            }
            else
            {
                LoadMenuMode1(0);
            }
            SetButtonUnderline(btn);
            return cs;
        }

        #endregion
    }

    /// <summary>
    /// Indexes of the battery values averaged for the battery log (MedieBattValue): the two
    /// battery voltages and the three temperatures, in the order DecodeBatteryInfo reads them.
    /// </summary>
    public static class MedieCounter
    {
        public const int V5new = 0;
        public const int V12new = 1;
        public const int T1e2new = 2;
        public const int T3new = 3;
        public const int Tmaxnew = 4;
    }
}
