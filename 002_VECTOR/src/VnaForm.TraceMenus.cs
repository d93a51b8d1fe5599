/*
 * Builds the trace soft-key menus (measure, format, display mode, scale, marker layout) and
 * provides marker search helpers for the plotted data. Each LoadMenu… method fills a Menu with six
 * label/value text pairs and points all six button callbacks at one handler. It then stores
 * SelectedMenu, calls LoadMenu and clears the parameter edit fields. The handler receives the
 * pressed button number (1–6) and either loads another menu or edits per-trace state vectors
 * indexed by TraceSelected - 1, which is 1-based. After an edit it usually refreshes with
 * UpdateTraceButtonText, SetPlotGridType, SetMeasFlag and InitPlot. The marker helpers scan
 * plotter1.YdataList and turn a sample index into an abscissa through FreqTable and MinimumSpan,
 * while the status methods pack trace and sweep flags into integer words.
 */
using System;

using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VECTOR
{
    public partial class VnaForm : Form, IRemoteCmd
    {
        /// <summary>
        /// Linear scan over the real part of the trace's samples, starting from sample 0, so an
        /// empty trace throws. The strict '&gt;' keeps the first index on ties: for values [-3, -1,
        /// -1, -5] MaxIdx ends at 1, not 2.
        /// </summary>
        public void FindMaxMK(int trace, int MKselect)
        {
            double MaxVal = plotter1.YdataList[trace][0].Real;
            int MaxIdx = 0;
            for (int i = 0; i < plotter1.YdataList[trace].Length; i++)
            {
                if (plotter1.YdataList[trace][i].Real > MaxVal)
                {
                    MaxVal = plotter1.YdataList[trace][i].Real;
                    MaxIdx = i;
                }
            }
            // The sample index becomes an abscissa by scaling its FreqTable entry by MinimumSpan;
            // for example, FreqTable[1] = 250 and MinimumSpan = 1000 give 250000.
            markers[trace, MKselect].AbscissaValue = Convert.ToDouble(FreqTable[MaxIdx]) * MinimumSpan;
        }
        /// <summary>
        /// Places markers 1 and 2 on the first samples, going outward from marker 0's index, whose
        /// real part is at or below riferimento. Example: values [-10, -6, -3, -1, -4, -8], marker
        /// 0 at index 3, riferimento -5: the downward scan stops at index 1 (-6) and the upward
        /// scan at index 5 (-8). If no sample qualifies on a side, that marker keeps its previous
        /// abscissa. Both scans start at marker 0's own index, so if that sample already qualifies,
        /// both markers land on it.
        /// </summary>
        public void FindBwMK(int trace, double riferimento)
        {
            // The lower bound i >= 1 means sample 0 is never tested, so marker 1 can never be
            // placed on the first point.
            for (int i = markers[trace, 0].FreqVectorIdx.UiVal;i >= 1; i--)
            {
                if (plotter1.YdataList[trace][i].Real <= riferimento)
                {
                    markers[trace, 1].AbscissaValue = Convert.ToDouble(FreqTable[i]) * MinimumSpan;
                    break;
                }
            }
            for (int i = markers[trace, 0].FreqVectorIdx.UiVal; i < plotter1.YdataList[trace].Length; i++)
            {
                if (plotter1.YdataList[trace][i].Real <= riferimento)
                {
                    markers[trace, 2].AbscissaValue = Convert.ToDouble(FreqTable[i]) * MinimumSpan;
                    break;
                }
            }
        }
        /// <summary>
        /// Marker 0 gets an empty string, and every other marker reports its DeltaEnable flag as
        /// "On" or "Off".
        /// </summary>
        private string GetDeltaState(int trace, int mk)
        {
            if (mk != 0)
            {
                if (markers[trace, mk].DeltaEnable)
                {
                    return "On";
                }
                else
                {
                    return "Off";
                }
            }
            return "";
        }
        /// <summary>
        /// Three-way mapping in which MKmodeOff gives "Off", MKminEnabled gives "Min", and any
        /// other MKmode value falls through to "Max".
        /// </summary>
        private string GetMaxMinState(int trace, int mk)
        {
            if (markers[trace, mk].MaxMinEnable == MKmode.MKmodeOff)
            {
                return "Off";
            }
            else
            {
                if (markers[trace, mk].MaxMinEnable == MKmode.MKminEnabled)
                {
                    return "Min";
                }
                else
                {
                    return "Max";
                }
            }
        }
        /// <summary>
        /// Reports the marker's TrackEnable flag as "On" or "Off".
        /// </summary>
        private string GetTrackState(int trace, int mk)
        {
            if (markers[trace, mk].TrackEnable)
            {
                return "On";
            }
            else
            {
                return "Off";
            }
        }
        /// <summary>
        /// First of two marker-layout pages. Button 5 carries the "1/2" page indicator, and button
        /// 6 goes back to the normal marker menu through MenuMkLayout1Button.
        /// </summary>
        private void LoadMenuMkLayout1(int SelectedParameter)
        {
            labelMM.Text = "MK LAYOUT";
            DimmedButton(0);

            // The twelve strings are six label/value pairs, one per button, so only buttons 5 and
            // 6 get text here. The first four buttons are identified by images instead.
            CurrentMenu = new Menu("", "", "", "", "", "", "", "", "- Layout -", "1/2", "- Back -", "",
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                MenuMkLayout1Button,
                Fnull, ManageAssistant,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull,
                Fnull);

            // The four images go on buttons 1–4, which MenuMkLayout1Button maps to the one-column
            // corner layouts, and buttons 5 and 6 get no image.
            CurrentMenu.SetButtonImages("Img1UL", "Img1UR", "Img1DL", "Img1DR", "", "");

            SelectedMenu = MenuList.MKLAYOUT1;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }
        /// <summary>
        /// Buttons 1–4 set plotter1.MarkerLayout directly, button 5 switches to layout page 2, and
        /// button 6 leaves for the normal marker menu. Any other value falls through the switch,
        /// and the method returns 0 in every case.
        /// </summary>
        private int MenuMkLayout1Button(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            switch (SelectedParameter)
            {
                case 1:
                    plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopLeft;
                    break;
                case 2:
                    plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopRight;
                    break;
                case 3:
                    plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomLeft;
                    break;
                case 4:
                    plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomRight;
                    break;
                case 5:
                    LoadMenuMkLayout2(0);
                    break;
                case 6:
                    LoadMenuNormalMarker_3();
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Second marker-layout page, which offers only the two two-column layouts on buttons 1 and
        /// 2.
        /// </summary>
        private void LoadMenuMkLayout2(int SelectedParameter)
        {

            labelMM.Text = "MK LAYOUT";
            DimmedButton(0);
            CurrentMenu = new Menu("", "", "", "", "", "", "", "", "- Layout -", "2/2", "- Back -", "",
               MenuMkLayout2Button,
               MenuMkLayout2Button,
               MenuMkLayout2Button,
               MenuMkLayout2Button,
               MenuMkLayout2Button,
               MenuMkLayout2Button,
               Fnull, ManageAssistant,
               Fnull,
               Fnull,
               Fnull,
               Fnull,
               Fnull,
               Fnull,
               Fnull,
               Fnull);
            // Only buttons 1 and 2 receive images, which matches the two cases MenuMkLayout2Button
            // handles; buttons 3 and 4 stay blank and presses on them are ignored.
            CurrentMenu.SetButtonImages("Img2UP", "Img2DW", "", "", "", "");
            SelectedMenu = MenuList.MKLAYOUT2;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }
        /// <summary>
        /// Button 5 returns to page 1, so pressing it repeatedly flips between the two layout
        /// pages, and button 6 leaves for the normal marker menu.
        /// </summary>
        private int MenuMkLayout2Button(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            switch (SelectedParameter)
            {
                case 1:
                    plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsTop;
                    break;
                case 2:
                    plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsBottom;
                    break;
                case 5:
                    LoadMenuMkLayout1(0);
                    break;
                case 6:
                    LoadMenuNormalMarker_3();
                    break;
            }
            return 0;
        }

    /// <summary>
    /// Top-level trace menu, whose values show the selected trace's current measure, format and
    /// display mode. Button 6's label comes from HideShow_TraceMenuItem and follows the on/off
    /// toggle in MenuTraceButton. Any exception is discarded, leaving the UI in whatever state it
    /// reached before the failure.
    /// </summary>
    private void LoadMenuTrace(int SelectedParameter)
        {
            try
            {
                int traceSelected = TraceSelected - 1;
                labelMM.Text = "TRACE";
                DimmedButton(0);
                CurrentMenu = new Menu("Measure", GetCurrentMeasure(TraceSelected - 1), "Format", GetCurrentFormat(TraceSelected - 1), "Scale", "", "Data To Ref", "", "Display Mode",
                    GetDisplayModeDescr(traceSelected), HideShow_TraceMenuItem(traceSelected), "",
                    MenuTraceButton,
                    MenuTraceButton,
                    MenuTraceButton,
                    MenuTraceButton,
                    MenuTraceButton,
                    MenuTraceButton,
                    Fnull, ManageAssistant,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull);

                SelectedMenu = MenuList.TRACE;
                LoadMenu(CurrentMenu);
                ClearButtonUnderline();
                lblParamName.Text = "";
                txtParamEdit.Text = "";
                lblParamName.Focus();
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Buttons 1, 2 and 5 open submenus. Button 3 opens the scale menu with parameter 1, and
        /// LoadMenuScale forwards that value to MenuScaleButton. Button 4 only raises
        /// SaveDataToReferenceFlg, without a redraw here. Button 6 toggles the selected trace
        /// between ON and OFF.
        /// </summary>
        private int MenuTraceButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            switch (SelectedParameter)
            {
                case 1:
                    LoadMenuMeasure(0);
                    break;
                case 2:
                    LoadMenuFormat(0);
                    break;
                case 3:
                    LoadMenuScale(1);
                    break;
                case 4:
                    SaveDataToReferenceFlg = true;
                    break;
                case 5:
                    LoadMenuTraceDisplayMode(0);
                    break;
                case 6:
                    // Hiding or showing the trace and updating TraceStateVector happen together,
                    // so the stored state and the plot stay in step.
                    if (TraceStateVector[TraceSelected - 1] == TraceState.ON)
                    {
                        TraceStateVector[TraceSelected - 1] = TraceState.OFF;
                        HideTrace(TraceSelected - 1);
                    }
                    else
                    {
                        TraceStateVector[TraceSelected - 1] = TraceState.ON;
                        ShowTrace(TraceSelected - 1);
                    }
                    // The menu is rebuilt after the toggle so that button 6's label shows the new
                    // state. The grid type and plot are then reinitialized because the set of
                    // visible traces has changed.
                    LoadMenuTrace(0);
                    UpdateTraceButtonText();
                    SetTraceBtns();
                    SetMeasFlag = true;
                    SetPlotGridType();
                    InitPlot(false);

                    break;
            }
            return 0;
        }
        /// <summary>
        /// Lets the user pick one of four display modes for the selected trace, with the current
        /// mode underlined.
        /// </summary>
        private void LoadMenuTraceDisplayMode(int SelectedParameter)
        {
            labelMM.Text = "DISPLAY MODE";
            int traceSelected = TraceSelected - 1;
            DimmedButton(0);

            CurrentMenu = new Menu("Data", "", "Reference", "", "Data & Ref.", "", "Data - Ref", "", "", "", "- Back -", "",
               MenuTraceDisplayModeButton,
               MenuTraceDisplayModeButton,
               MenuTraceDisplayModeButton,
               MenuTraceDisplayModeButton,
               MenuTraceDisplayModeButton,
               MenuTraceDisplayModeButton,
               Fnull, ManageAssistant,
               Fnull,
               Fnull,
               Fnull,
               Fnull,
               Fnull,
               Fnull,
               Fnull,
               Fnull);

            SelectedMenu = MenuList.TRACE;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            // The underlined button is the mode's integer value plus one. With the handler mapping
            // buttons 1–4 to Data, Reference, DataAndReference and DataMinusReference, the two
            // agree when those members are 0–3 in that order.
            SetButtonUnderline(Convert.ToInt32(TraceDisplayModeVector[traceSelected]) + 1);
            lblParamName.Text = "";
            txtParamEdit.Text = "";
            lblParamName.Focus();
        }
        /// <summary>
        /// Buttons 1–4 store a display mode for the selected trace, push it to the plotter, redraw
        /// the grid and reload this menu so the underline moves. Button 6 returns to the trace
        /// menu, and button 5 is ignored.
        /// </summary>
        private int MenuTraceDisplayModeButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            int traceSelected = TraceSelected - 1;
            switch (SelectedParameter)
            {
                case 1:
                    TraceDisplayModeVector[traceSelected] = TraceDisplayMode.Data;
                    // Copies the first four entries of the whole vector, not just the changed one,
                    // so the plotter's copy of every trace's mode is refreshed. Array.Copy throws
                    // if either array is shorter than four.
                    Array.Copy(TraceDisplayModeVector, plotter1.TraceDisplayModeVector, 4);
                    plotter1.RedrawGrid();
                    LoadMenuTraceDisplayMode(1);
                    break;
                case 2:
                    TraceDisplayModeVector[traceSelected] = TraceDisplayMode.Reference;
                    Array.Copy(TraceDisplayModeVector, plotter1.TraceDisplayModeVector, 4);
                    plotter1.RedrawGrid();
                    LoadMenuTraceDisplayMode(2);
                    break;
                case 3:
                    TraceDisplayModeVector[traceSelected] = TraceDisplayMode.DataAndReference;
                    Array.Copy(TraceDisplayModeVector, plotter1.TraceDisplayModeVector, 4);
                    plotter1.RedrawGrid();
                    LoadMenuTraceDisplayMode(3);
                    break;
                case 4:
                    TraceDisplayModeVector[traceSelected] = TraceDisplayMode.DataMinusReference;
                    Array.Copy(TraceDisplayModeVector, plotter1.TraceDisplayModeVector, 4);
                    plotter1.RedrawGrid();
                    LoadMenuTraceDisplayMode(4);
                    break;
                case 6:
                    LoadMenuTrace(0);
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Packs the CW debug state into MeasurementConfig: bit 0 is the flag, and the stop-point
        /// index sits from bit 8 upward. Example: flag set and UiVal = 5 give 1 | (5 &lt;&lt; 8) =
        /// 1281. When the flag is clear the word is 0 and the index is not encoded.
        /// </summary>
        private void UpdateMeasStatus()
        {
            int statusword = 0;
            if (CwDbgFlg)
            {
                statusword |= 1;
                statusword |= (CwStopPointIdx.UiVal << 8);
            }
            MeasurementConfig = statusword;
        }
        /// <summary>
        /// Builds TracesStatus as an OR over every trace whose state is ON, so traces that are OFF
        /// contribute nothing. Measures map to S11 or Z = 1, S21 = 2, S22 = 4 and S12 = 8, and
        /// advanced options map to Ref = 16 and Meas = 32. Example: trace 1 ON with S11 and None,
        /// plus trace 2 ON with S21 and Meas, gives 1 | 2 | 32 = 35.
        /// </summary>
        private void UpdateTracesStatus()
        {
            int tmpStat = 0;
            // The loop bound comes from TraceMeasVector, and TraceStateVector and
            // TraceAdvOptionVector are read with the same index, so all three must be at least as
            // long.
            for (int i = 0; i < TraceMeasVector.Length; ++i)
            {
                if (TraceStateVector[i] == TraceState.ON)
                {
                    switch (TraceMeasVector[i])
                    {
                        case TraceMeas.S11:
                        case TraceMeas.Z:
                            tmpStat |= 1;
                            break;
                        case TraceMeas.S21:
                            tmpStat |= 2;
                            break;
                        case TraceMeas.S12:
                            tmpStat |= 8;
                            break;
                        case TraceMeas.S22:
                            tmpStat |= 4;
                            break;
                    }
                    switch (TraceAdvOptionVector[i])
                    {
                        case TraceAdvOption.Ref:
                            tmpStat |= 16;
                            break;
                        case TraceAdvOption.Meas:
                            tmpStat |= 32;
                            break;
                    }
                }
            }
            TracesStatus = tmpStat;
        }
        /// <summary>
        /// In ServiceMode button 6 reads "Measure 1/2" and leads to the second measure page;
        /// otherwise it reads "- Back -" and returns to the trace menu. Apart from that label the
        /// two menus are identical.
        /// </summary>
        private void LoadMenuMeasure(int SelectedParameter)
        {
            if (ServiceMode)
            {
                labelMM.Text = "MEASURE";
                DimmedButton(0);
                CurrentMenu = new Menu("S11", "In reflec. coef.", "S21", "Forward gain", "Z", "Impedence", "", "", "", "", "Measure", "1/2",
                    MenuMeasureButton,
                    MenuMeasureButton,
                    MenuMeasureButton,
                    MenuMeasureButton,
                    MenuMeasureButton,
                    MenuMeasureButton,
                    Fnull, ManageAssistant,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull);
            }
            else
            {
                labelMM.Text = "MEASURE";
                DimmedButton(0);
                CurrentMenu = new Menu("S11", "In reflec. coef.", "S21", "Forward gain", "Z", "Impedence", "", "", "", "", "- Back -", "",
                    MenuMeasureButton,
                    MenuMeasureButton,
                    MenuMeasureButton,
                    MenuMeasureButton,
                    MenuMeasureButton,
                    MenuMeasureButton,
                    Fnull, ManageAssistant,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull);
            }

            SelectedMenu = MenuList.MEASURE;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();

            // Only S11, S21 and Z have buttons here. A trace set to S12 or S22 shows no underline.
            switch (TraceMeasVector[TraceSelected - 1])
            {
                case TraceMeas.S11:
                    SetBtnUnderline(1, true);
                    break;
                case TraceMeas.S21:
                    SetBtnUnderline(2, true);
                    break;
                case TraceMeas.Z:
                    SetBtnUnderline(3, true);
                    break;
            }
            lblParamName.Text = "";
            txtParamEdit.Text = "";
            lblParamName.Focus();
        }
        /// <summary>
        /// Each measure button stores the measure from GetTraceMeasure and then forces the format
        /// to a default when the current format is not allowed for the new measure. LoadMenuMeasure
        /// then redraws the underline from TraceMeasVector, so the menu always shows the stored
        /// measure.
        /// </summary>
        private int MenuMeasureButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            int TraceNumber = TraceSelected - 1;

            switch (SelectedParameter)
            {
                case 1:
                    SetButtonUnderline(SelectedParameter);
                    TraceMeasVector[TraceNumber] = GetTraceMeasure(SelectedParameter);
                    // For S11, a LinMag, Real, Imm or Delay format is reset to LogMag with "dB"
                    // marker labels. Other formats such as Phase, Smith or SWR are kept.
                    if (TraceFormatVector[TraceNumber] == TraceFormat.LinMag
                      || TraceFormatVector[TraceNumber] == TraceFormat.Real
                      || TraceFormatVector[TraceNumber] == TraceFormat.Imm
                      || TraceFormatVector[TraceNumber] == TraceFormat.Delay)
                    {
                        TraceFormatVector[TraceNumber] = TraceFormat.LogMag;
                        AssignTraceMkYlabel(TraceNumber, "dB", Marker.FormatTypeEnum.LOG_MAG);
                        SetPlotGridType();
                    }
                    UpdateTraceButtonText();
                    SetMeasFlag = true;
                    LoadMenuMeasure(0);
                    InitPlot(false);
                    break;

                case 2:
                    SetButtonUnderline(SelectedParameter);
                    TraceMeasVector[TraceNumber] = GetTraceMeasure(SelectedParameter);
                    // For S21, the formats LinMag, Real, Imm, Smith and SWR are reset to LogMag,
                    // while Phase and Delay are kept. This is the only measure case that calls
                    // InitPlot(true).
                    if (TraceFormatVector[TraceNumber] == TraceFormat.LinMag
                      || TraceFormatVector[TraceNumber] == TraceFormat.Real
                      || TraceFormatVector[TraceNumber] == TraceFormat.Imm
                      || TraceFormatVector[TraceNumber] == TraceFormat.Smith
                      || TraceFormatVector[TraceNumber] == TraceFormat.SWR)
                    {
                        TraceFormatVector[TraceNumber] = TraceFormat.LogMag;
                        AssignTraceMkYlabel(TraceNumber, "dB", Marker.FormatTypeEnum.LOG_MAG);
                        SetPlotGridType();
                    }
                    UpdateTraceButtonText();
                    SetMeasFlag = true;
                    LoadMenuMeasure(0);
                    InitPlot(true);
                    break;

                case 3:
                    SetButtonUnderline(SelectedParameter);
                    TraceMeasVector[TraceNumber] = GetTraceMeasure(SelectedParameter);
                    // For Z, the formats LogMag, Smith, SWR and Delay switch to LinMag with "Ω"
                    // marker labels. Real and Imm stay, and Phase is kept as well.
                    if (TraceFormatVector[TraceNumber] == TraceFormat.LogMag
                        || TraceFormatVector[TraceNumber] == TraceFormat.Smith
                        || TraceFormatVector[TraceNumber] == TraceFormat.SWR
                        || TraceFormatVector[TraceNumber] == TraceFormat.Delay)
                    {
                        TraceFormatVector[TraceNumber] = TraceFormat.LinMag;
                        AssignTraceMkYlabel(TraceNumber, "Ω", Marker.FormatTypeEnum.LIN_MAG);
                        SetPlotGridType();
                    }
                    UpdateTraceButtonText();
                    SetMeasFlag = true;
                    LoadMenuMeasure(0);
                    InitPlot(false);
                    break;

                // Button 6 moves forward to page 2 in ServiceMode and otherwise goes back to the
                // trace menu, matching the label set by LoadMenuMeasure.
                case 6:
                    if (ServiceMode)
                    { LoadMenuMeasure2(1); }
                    else
                    { LoadMenuTrace(0); }
                    UpdateTraceButtonText();
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Second measure page for the advanced M/R option. In ServiceMode it labels buttons 1–3
        /// and underlines the stored TraceAdvOption; otherwise every button except "- Back -" is
        /// blank and nothing is underlined.
        /// </summary>
        private void LoadMenuMeasure2(int SelectedParameter)
        {
            if (ServiceMode)
            {
                labelMM.Text = "MEASURE2";
                DimmedButton(0);
                CurrentMenu = new Menu("M/R", "Standard", "M", "Measure", "R", "Reference", "", "", "Measure", "2/2", " - Back -", "",
                    MenuMeasureButton2,
                    MenuMeasureButton2,
                    MenuMeasureButton2,
                    MenuMeasureButton2,
                    MenuMeasureButton2,
                    MenuMeasureButton2,
                    Fnull, ManageAssistant,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull);
            }
            else
            {
                labelMM.Text = "MEASURE2";
                DimmedButton(0);
                CurrentMenu = new Menu("", "", "", "", "", "", "", "", "", "", " - Back -", "",
                    MenuMeasureButton2,
                    MenuMeasureButton2,
                    MenuMeasureButton2,
                    MenuMeasureButton2,
                    MenuMeasureButton2,
                    MenuMeasureButton2,
                    Fnull, ManageAssistant,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull);
            }

            SelectedMenu = MenuList.MEASURE2;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();

            switch (TraceAdvOptionVector[TraceSelected - 1])
            {
                case TraceAdvOption.None:
                    if (ServiceMode)
                    { SetBtnUnderline(1, true); }
                    break;
                case TraceAdvOption.Meas:
                    if (ServiceMode)
                    { SetBtnUnderline(2, true); }
                    break;
                case TraceAdvOption.Ref:
                    if (ServiceMode)
                    { SetBtnUnderline(3, true); }
                    break;
            }
            lblParamName.Text = "";
            txtParamEdit.Text = "";
            lblParamName.Focus();
        }
        /// <summary>
        /// Buttons 1–3 store None, Meas or Ref for the selected trace. UpdateTracesStatus later
        /// turns Meas into bit 32 and Ref into bit 16. Button 5 returns to page 1, and button 6
        /// returns to the trace menu.
        /// </summary>
        private int MenuMeasureButton2(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            int TraceNumber = TraceSelected - 1;

            switch (SelectedParameter)
            {
                case 1:
                    TraceAdvOptionVector[TraceNumber] = TraceAdvOption.None;
                    SetButtonUnderline(SelectedParameter);
                    UpdateTraceButtonText();
                    SetMeasFlag = true;
                    LoadMenuMeasure2(0);
                    InitPlot(false);
                    break;

                case 2:
                    TraceAdvOptionVector[TraceNumber] = TraceAdvOption.Meas;
                    SetButtonUnderline(SelectedParameter);
                    UpdateTraceButtonText();
                    SetMeasFlag = true;
                    LoadMenuMeasure2(0);
                    InitPlot(false);
                    break;

                case 3:
                    TraceAdvOptionVector[TraceNumber] = TraceAdvOption.Ref;
                    SetButtonUnderline(SelectedParameter);
                    UpdateTraceButtonText();
                    SetMeasFlag = true;
                    LoadMenuMeasure2(0);
                    InitPlot(false);
                    break;

                case 5:
                    LoadMenuMeasure(0);
                    UpdateTraceButtonText();
                    break;

                case 6:
                    LoadMenuTrace(0);
                    UpdateTraceButtonText();
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Maps a format to its button label. Smith and SWR show "---" unless the selected trace
        /// (not any trace passed in) measures S11, and Delay shows "---" unless it measures S21.
        /// Example: with the selected trace on Z, GetFormatName(TraceFormat.Smith) returns "---".
        /// Formats not listed also give "---".
        /// </summary>
        private string GetFormatName(TraceFormat traceFormat)
        {
            string formatName = "";
            int traceNumber = TraceSelected - 1;
            switch (traceFormat)
            {
                case TraceFormat.LogMag:
                    formatName = "Log. magnitude";
                    break;

                case TraceFormat.Smith:
                    if (TraceMeasVector[traceNumber] == TraceMeas.S11)
                    { formatName = "Smith chart"; }
                    else
                    { formatName = "---"; }
                    break;

                case TraceFormat.Phase:
                    formatName = "Phase";
                    break;

                case TraceFormat.Delay:
                    if (TraceMeasVector[traceNumber] == TraceMeas.S21)
                    { formatName = "Group delay"; }
                    else
                    { formatName = "---"; }
                    break;

                case TraceFormat.Polar:
                    formatName = "Polar chart";
                    break;

                case TraceFormat.LinMag:
                    formatName = "Lin. magnitude";
                    break;

                case TraceFormat.SWR:
                    if (TraceMeasVector[traceNumber] == TraceMeas.S11)
                    { formatName = "SWR"; }
                    else
                    { formatName = "---"; }
                    break;

                case TraceFormat.Real:
                    formatName = "Real part";
                    break;

                case TraceFormat.Imm:
                    formatName = "Immaginary part";
                    break;

                case TraceFormat.InvSmith:
                    formatName = "Inverted Smith chart";
                    break;

                case TraceFormat.UnPhase:
                    formatName = "Unwrapped phase";
                    break;

                default:
                    formatName = "---";
                    break;
            }
            return formatName;
        }
        /// <summary>
        /// Button labels depend on the selected trace's measure. Z offers LinMag, Phase, Real and
        /// Imm, while every other measure offers LogMag, Phase, Smith and SWR, and GetFormatName
        /// turns Smith and SWR into "---" for non-S11 traces. Any exception is discarded.
        /// </summary>
        private void LoadMenuFormat(int SelectedParameter)
        {
            try
            {
                int TraceNumber = TraceSelected - 1;
                TraceMeas trace = TraceMeasVector[TraceNumber];
                labelMM.Text = "FORMAT";
                DimmedButton(0);
                string bt1 = (trace == TraceMeas.Z) ? GetFormatName(TraceFormat.LinMag) : GetFormatName(TraceFormat.LogMag);
                string bt2 = GetFormatName(TraceFormat.Phase);
                string bt3 = (trace == TraceMeas.Z) ? GetFormatName(TraceFormat.Real) : GetFormatName(TraceFormat.Smith);
                string bt4 = (trace == TraceMeas.Z) ? GetFormatName(TraceFormat.Imm) : GetFormatName(TraceFormat.SWR);
                // Button 5's label is produced by LoadMenuOption from the group-delay name and
                // DeviceInfoHw.option1. MenuFormatButton applies the matching option1 check before
                // acting on that button.
                CurrentMenu = new Menu(bt1, "", bt2, "", bt3, "", bt4, "", LoadMenuOption(GetFormatName(TraceFormat.Delay), DeviceInfoHw.option1, 2, 5), "", "- Back -", "",
                    MenuFormatButton,
                    MenuFormatButton,
                    MenuFormatButton,
                    MenuFormatButton,
                    MenuFormatButton,
                    MenuFormatButton,
                    Fnull,
                    ManageAssistant,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull,
                    Fnull);
                SelectedMenu = MenuList.FORMAT;
                LoadMenu(CurrentMenu);
                ClearButtonUnderline();
                lblParamName.Text = "";
                txtParamEdit.Text = "";
                lblParamName.Focus();
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Stores the chosen format for the selected trace, refreshes the plot, and then reassigns
        /// the marker unit labels from whatever format is stored. That final step runs even for
        /// button 6 or for presses that changed nothing.
        /// </summary>
        private int MenuFormatButton(int SelectedParameter)
        {
            try
            {
                int TraceNumber = TraceSelected - 1;
                TraceMeas trace = TraceMeasVector[TraceNumber];

                switch (SelectedParameter)
                {
                    case 1:
                        SetButtonUnderline(SelectedParameter);
                        // Button 1 passes a different code to GetTraceFormat for Z than for the
                        // other measures, matching the two label sets built in LoadMenuFormat.
                        if (trace == TraceMeas.Z)
                            TraceFormatVector[TraceNumber] = GetTraceFormat(6);
                        else
                            TraceFormatVector[TraceNumber] = GetTraceFormat(1);
                        UpdateTraceButtonText();
                        SetPlotGridType();
                        InitPlot(true);
                        break;

                    case 2:
                        SetButtonUnderline(SelectedParameter);
                        TraceFormatVector[TraceNumber] = GetTraceFormat(3);
                        UpdateTraceButtonText();
                        SetPlotGridType();
                        InitPlot(true);
                        break;

                    case 3:
                        // Buttons 3 and 4 act only for S11 or Z traces. For S21 their labels are
                        // "---" and the press leaves the format unchanged.
                        if (trace == TraceMeas.S11)
                        {
                            SetButtonUnderline(SelectedParameter);
                            TraceFormatVector[TraceNumber] = GetTraceFormat(2);
                            UpdateTraceButtonText();
                            SetPlotGridType();
                            InitPlot(true);
                        }
                        if (trace == TraceMeas.Z)
                        {
                            SetButtonUnderline(SelectedParameter);
                            TraceFormatVector[TraceNumber] = GetTraceFormat(8);
                            UpdateTraceButtonText();
                            SetPlotGridType();
                            InitPlot(true);
                        }
                        break;

                    case 4:
                        if (TraceMeasVector[TraceNumber] == TraceMeas.S11)
                        {
                            SetButtonUnderline(SelectedParameter);
                            TraceFormatVector[TraceNumber] = GetTraceFormat(7);
                            UpdateTraceButtonText();
                            SetPlotGridType();
                            InitPlot(true);
                        }
                        if (TraceMeasVector[TraceNumber] == TraceMeas.Z)
                        {
                            SetButtonUnderline(SelectedParameter);
                            TraceFormatVector[TraceNumber] = GetTraceFormat(9);
                            UpdateTraceButtonText();
                            SetPlotGridType();
                            InitPlot(true);
                        }
                        break;

                    case 5:
                        // Group delay is applied only when option bit 2 is set in
                        // DeviceInfoHw.option1 and the trace measures S21; otherwise the press
                        // does nothing.
                        if ((DeviceInfoHw.option1 & 2) != 0 && TraceMeasVector[TraceNumber] == TraceMeas.S21)
                        {
                            SetButtonUnderline(SelectedParameter);
                            TraceFormatVector[TraceNumber] = GetTraceFormat(4);
                            UpdateTraceButtonText();
                            SetPlotGridType();
                            InitPlot(true);
                        }
                        break;

                    case 6:
                        // Going back also restores the default points-per-division for the trace
                        // before the plot is reinitialized.
                        LoadMenuTrace(0);
                        UpdateTraceButtonText();
                        SetPointPerDivDefaultValue(TraceNumber);
                        InitPlot(false);
                        break;
                }

                //Assegnazione unit? di misura etichette markers
                if (TraceFormatVector[TraceNumber] == TraceFormat.LogMag)
                    AssignTraceMkYlabel(TraceNumber, "dB", Marker.FormatTypeEnum.LOG_MAG);

                if (TraceFormatVector[TraceNumber] == TraceFormat.Phase)
                    AssignTraceMkYlabel(TraceNumber, "°", Marker.FormatTypeEnum.PHASE);

                if (TraceFormatVector[TraceNumber] == TraceFormat.SWR)
                    AssignTraceMkYlabel(TraceNumber, "SWR", Marker.FormatTypeEnum.SWR);

                if (TraceFormatVector[TraceNumber] == TraceFormat.Smith)
                    AssignTraceMkYlabel(TraceNumber, "", Marker.FormatTypeEnum.SMITH);

                if (TraceFormatVector[TraceNumber] == TraceFormat.Delay)
                    AssignTraceMkYlabel(TraceNumber, "ns", Marker.FormatTypeEnum.GROUP_DELAY);

                // LinMag, Real and Imm get the "Ω" unit only for Z traces; for S-parameter traces
                // the unit is left empty.
                if (TraceFormatVector[TraceNumber] == TraceFormat.LinMag)
                {
                    string linMagPostfix = TraceMeasVector[TraceNumber] == TraceMeas.Z ? "Ω" : "";
                    AssignTraceMkYlabel(TraceNumber, linMagPostfix, Marker.FormatTypeEnum.LIN_MAG);
                }

                if (TraceFormatVector[TraceNumber] == TraceFormat.Phase)
                    AssignTraceMkYlabel(TraceNumber, "°", Marker.FormatTypeEnum.PHASE);

                if (TraceFormatVector[TraceNumber] == TraceFormat.Real)
                {
                    string realPostfix = TraceMeasVector[TraceNumber] == TraceMeas.Z ? "Ω" : "";
                    AssignTraceMkYlabel(TraceNumber, realPostfix, Marker.FormatTypeEnum.REAL);
                }

                if (TraceFormatVector[TraceNumber] == TraceFormat.Imm)
                {
                    string imagPostfix = TraceMeasVector[TraceNumber] == TraceMeas.Z ? "Ω" : "";
                    AssignTraceMkYlabel(TraceNumber, imagPostfix, Marker.FormatTypeEnum.IMAGINARY);
                }
            }
            catch (Exception)
            { }
            return 0;
        }
        /// <summary>
        /// Scale menu for the selected trace. It shows the reference level, reference position and
        /// scale, plus a Log/Lin label that reads "Linear" when plotter1.XLogBase is 0, and it
        /// wires ScaleParamUp and ScaleParamDown into the menu alongside the button handler. Any
        /// exception is discarded.
        /// </summary>
        private void LoadMenuScale(int SelectedParameter)
        {
            try
            {
                labelMM.Text = "SCALE";
                DimmedButton(0);
                CurrentMenu = new Menu(
                    "Ref. Level", FormatRefLevel(TraceSelected - 1),
                    "Ref. Position", FormatRefPos(TraceSelected - 1),
                    "Scale", FormatScaleString(TraceSelected - 1),
                    "Autoscale", "",
                    "Log/Lin", plotter1.XLogBase == 0 ? "Linear" : "Logarithmic",
                    "- Back -", "",
                    MenuScaleButton,
                    MenuScaleButton,
                    MenuScaleButton,
                    MenuScaleButton,
                    MenuScaleButton,
                    MenuScaleButton,
                    Fnull,
                    ManageAssistant,
                    Fnull,
                    Fnull,
                    Fnull,
                    ScaleParamUp,
                    ScaleParamDown,
                    Fnull,
                    Fnull,
                    Fnull);
                SelectedMenu = MenuList.SCALE;
                LoadMenu(CurrentMenu);
                // The menu opens with the button given by SelectedParameter already activated;
                // from the trace menu that is button 1.
                MenuScaleButton(SelectedParameter);
            }
            catch (Exception)
            { }
        }
    }
}
