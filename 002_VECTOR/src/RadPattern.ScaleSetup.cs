/*
 * Holds the form's handlers for the preset, scale, trace, setup and setup2 soft menus, plus S21
 * calibration bookkeeping and label updates that are marshalled to the UI thread. Typed values
 * arrive as text in txtParamEdit and are parsed by the Set* methods. Knob or arrow steps arrive
 * through the *ParamUp and *ParamDown dispatchers, which use SelectedButton to pick a Set*Incr
 * method. The setters store into UiVal fields, in several cases clamping the value or snapping it
 * to a preset table, recompute dependent values such as sweep time, then reload the menu and
 * redraw the plot. The calibration methods share CalStartParamS21, StartCalFlagS21 and
 * CalPerformedStatus, whose bit 0x08 records a started through cal that a Done call requires.
 */
using System;
using System.Windows.Forms;

using ThreadState = System.Threading.ThreadState;
using System.Threading;
using System.Net.Sockets;
using System.Security.Cryptography;

using System.Globalization;




namespace VECTOR
{   //***************************************************************
    public partial class RadPattern : Form
    {
        /// <summary>
        /// Switches the soft keys to the preset menu and sets SelectedMenu to MenuList.SAVE before
        /// LoadMenu applies the new menu. The edit box and the parameter name are cleared
        /// afterwards, so no text from the previous menu is left to be applied.
        /// </summary>
        private void LoadMenuPreset(int SelectedParameter)
        {
            labelMM.Text = "PRESET";
            DimmedButton(0);
            // set the current menu object

            CurrentMenu = new Menu( //1        2              3               4                5                6        	
                                     "Load", "",      "Save",          "",        "",        "",
                                     "","", "","", "- Back -","",
                                     MenuPresetButton, MenuPresetButton,
                                        MenuPresetButton, MenuPresetButton,
                                        MenuPresetButton, MenuPresetButton,
                                        Fnull, ManageAssistant,
                                        Fnull, Fnull,
                                        Fnull, Fnull,
                                        Fnull, Fnull,
                                        Fnull, Fnull);

            SelectedMenu = MenuList.SAVE;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();

        }

        /// <summary>
        /// Stores the pressed key in SelectedButton before dispatching, so SelectedButton reflects
        /// this key even for numbers that do nothing. Key 1 loads a preset, 2 saves one and 6
        /// returns to the utility menu; any other key is ignored and the result is 0.
        /// </summary>
        private int MenuPresetButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            switch (SelectedButton)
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
                default:

                    break;

            }
            return 0;
        }

        //*********************************************************************************
        private TraceMeas GetTraceMeasure(int measureNumber)
        {
            // Maps a menu index to a measurement: 1 to 4 give S11, S21, S12 and S22, while 0 and
            // any other value give Unassigned. GetMeasureNumber is the inverse, so
            // GetMeasureNumber(GetTraceMeasure(3)) returns 3.
            TraceMeas CurrMeas = TraceMeas.Unassigned;

            switch (measureNumber)
            {
                case 0:
                    break;
                case 1:
                    CurrMeas = TraceMeas.S11;
                    break;
                case 2:
                    CurrMeas = TraceMeas.S21;
                    break;
                case 3:
                    CurrMeas = TraceMeas.S12;
                    break;
                case 4:
                    CurrMeas = TraceMeas.S22;
                    break;
                default:
                    CurrMeas = TraceMeas.Unassigned;
                    break;

            }
            return CurrMeas;
        }        
        
        /// <summary>
        /// Inverse of GetTraceMeasure: S11 to S22 map to 1 to 4, and Unassigned or any undefined
        /// enum value maps to 0. For example, TraceMeas.S12 gives 3.
        /// </summary>
        private int GetMeasureNumber(TraceMeas traceMeas)
        {
            int measure = 0;

            switch (traceMeas)
            {
                case TraceMeas.Unassigned:
                    break;
                case TraceMeas.S11:
                    measure = 1;
                    break;
                case TraceMeas.S21:
                    measure = 2;
                    break;
                case TraceMeas.S12:
                    measure = 3;
                    break;
                case TraceMeas.S22:
                    measure = 4;
                    break;
                default:
                    measure = 0;
                    break;
            }
            return measure;
        }


        /// <summary>
        /// Translates a calibration compatibility result into the plotter's S21 status, but only
        /// while S21 calibration is enabled. When calibration is disabled, or the result is outside
        /// the three handled cases, the plotted status is left as it was.
        /// </summary>
        private void UpdateCalStatus(CalCompatibleResult CalResultS21)
        {
            if (CalibrationS21Enabled)
            {

                switch (CalResultS21)
                {
                    case CalCompatibleResult.Incompatible:
                        plotterARP.CalStatusS21 = CalibrationStatus.Uncal;
                        break;
                    case CalCompatibleResult.Interpolate:
                        plotterARP.CalStatusS21 = CalibrationStatus.CalInterp;
                        break;
                    case CalCompatibleResult.Matching:
                        plotterARP.CalStatusS21 = CalibrationStatus.Cal;
                        break;

                }
            }
        }

        /// <summary>
        /// Asks UserCalS21 how a sweep with the given start, stop and point count compares with its
        /// calibration, then applies that result through the other overload.
        /// </summary>
        private void UpdateCalStatus(double NewStartFreq, double NewStopFreq, int NewSweepPointNumber)
        {
            CalCompatibleResult CalResultS21 = UserCalS21.CalcCompatibleResult(NewStartFreq, NewStopFreq, NewSweepPointNumber);
            UpdateCalStatus(CalResultS21);
        }

        /// <summary>
        /// Uses the same packing as UpdateStartCalParamS21, applied to CalStartParamS11: the type
        /// goes in the low byte, the mask is shifted by 8 and the cal flag by 16. Each field is
        /// ORed onto any bits already present.
        /// </summary>
        private void UpdateStartCalParamS11(int CalType, int MeasMask, int Cal)
        {
            CalStartParamS11 |= CalType;
            CalStartParamS11 |= MeasMask << 8;   // measure mask: S11
            CalStartParamS11 |= Cal << 16;  // cal on or off
        }

        /// <summary>
        /// Packs three fields into CalStartParamS21 by OR: CalType in bits 0-7, MeasMask from bit 8
        /// and Cal from bit 16. Bits already set are kept because nothing is cleared. Starting from
        /// 0, the arguments (1, 2, 4) yield 1 | 0x200 | 0x40000 = 0x40201.
        /// </summary>
        private void UpdateStartCalParamS21(int CalType, int MeasMask, int Cal)
        {
            CalStartParamS21 |= CalType;
            CalStartParamS21 |= MeasMask << 8;   // measure mask
            CalStartParamS21 |= Cal << 16;  // cal on or off
        }

        /// <summary>
        /// Encodes both calibration states in one byte: the low nibble holds S11 and the high
        /// nibble holds S21. Each code stays 0 when that calibration is disabled or its status
        /// matches none of the four tested values. With S11 disabled and S21 at Cal the result is
        /// 0x20; with both enabled and uncalibrated it is 0x11.
        /// </summary>
        private byte CalcCalStatusByte()
        {
            int CalStatusByteS11 = 0;
            int CalStatusByteS21 = 0;

            if (CalibrationS11Enabled)
            {
                // Unassigned and Uncal are both coded as 1 here.
                if (plotterARP.CalStatusS11 == CalibrationStatus.Unassigned || plotterARP.CalStatusS11 == CalibrationStatus.Uncal)
                {
                    CalStatusByteS11 = 1; // uncal
                }
                else if (plotterARP.CalStatusS11 == CalibrationStatus.CalInterp || plotterARP.CalStatusS11 == CalibrationStatus.Cal)
                {
                    CalStatusByteS11 = 2; // cal
                }
            }
            if (CalibrationS21Enabled)
            {
                if (plotterARP.CalStatusS21 == CalibrationStatus.Unassigned || plotterARP.CalStatusS21 == CalibrationStatus.Uncal)
                {
                    CalStatusByteS21 = 1; // uncal
                }
                else if (plotterARP.CalStatusS21 == CalibrationStatus.CalInterp || plotterARP.CalStatusS21 == CalibrationStatus.Cal)
                {
                    CalStatusByteS21 = 2; // cal
                }
            }

            // S11 fills bits 0-3 and S21 is shifted into bits 4-7. Both codes are at most 2, so
            // the two nibbles never overlap.
            byte CalStatusByte = 0;
            CalStatusByte |= (byte)CalStatusByteS11;
            CalStatusByte |= (byte)(CalStatusByteS21 << 4);

            return CalStatusByte;
        }

        /// <summary>
        /// Prepares a through calibration by setting the packed start parameters and
        /// StartCalFlagS21; no command is sent in this method. Bit 0x08 in CalPerformedStatus
        /// records the start, so DoneCalS21 and DoneCalFactoryS21 will accept a later Done.
        /// </summary>
        private void ThroughCalS21()
        {
            UpdateStartCalParamS21(1, 2, 4); // through cal 3 term cal
            StartCalFlagS21 = true;
            CalPerformedStatus |= 0x08;
            WriteDebug("StartThroughCal3Term");
        }

        /// <summary>
        /// UI entry point for the through cal: runs ThroughCalS21, then shows the calibration label
        /// and redraws the grid so the change is visible.
        /// </summary>
        private void StartThroughCalS21()
        {
            ThroughCalS21();
            lblCalibration.Visible = true;
            plotterARP.RedrawGrid();
        }

        /// <summary>
        /// Clears the through-cal bit so later Done calls are ignored, marks S21 uncalibrated, and
        /// sets ForceSendSweepTable before redrawing. The data held by UserCalS21 is kept;
        /// InvalidateCalS21 is the variant that also discards it.
        /// </summary>
        private void ResetCalS21()
        {
            WriteDebug("ResetCal3Term");
            CalPerformedStatus &= ~(0x08);
            plotterARP.CalStatusS21 = CalibrationStatus.Uncal;
            ForceSendSweepTable = true;
            plotterARP.RedrawGrid();
        }

        private void InvalidateCalS21()
        {
            ResetCalS21();
            UserCalS21.Discard();
        }

        /// <summary>
        /// When the guard passes, this packs the done command, raises StartCalFlagS21, marks S21 as
        /// calibrated and redraws. It then passes the current start frequency, stop frequency and
        /// point count to UserCalS21.Done. Bit 0x08 stays set, so Done can be issued again until
        /// ResetCalS21 clears it.
        /// </summary>
        private void DoneCalS21()
        {
            //Cal can be terminated via Done command only if CAL_3_TERM was performed in advance
            if ((CalPerformedStatus & 0x08) == 0x08)
            {
                UpdateStartCalParamS21(3, 2, 0); // done cal
                StartCalFlagS21 = true;
                WriteDebug("DoneCal3Term");
                plotterARP.CalStatusS21 = CalibrationStatus.Cal;
                plotterARP.RedrawGrid();

                UserCalS21.Done(StartFrequency.UiVal, StopFrequency.UiVal, SweepPointN.UiVal);
            }
        }

        /// <summary>
        /// Factory variant of DoneCalS21, with the same guard and the same call to UserCalS21.Done.
        /// It packs a different CalType, sets the plotted S21 status to Uncal rather than Cal, and
        /// does not redraw the grid.
        /// </summary>
        private void DoneCalFactoryS21()
        {

            //Cal can be terminated via Done command only if CAL_3_TERM was performed in advance
            if ((CalPerformedStatus & 0x08) == 0x08)
            {
                UpdateStartCalParamS21(2, 2, 0); // done cal factory
                StartCalFlagS21 = true;
                WriteDebug("DoneCalFactoryS21");
                plotterARP.CalStatusS21 = CalibrationStatus.Uncal;

                UserCalS21.Done(StartFrequency.UiVal, StopFrequency.UiVal, SweepPointN.UiVal);
            }
        }

        //*********************************************************************************
        private void EnableCalibrationS21(bool CalibEnabled)
        {
            // Keeps the form flag and the plotter's copy in step, then redraws. UpdateCalStatus
            // and CalcCalStatusByte read the form flag.
            CalibrationS21Enabled = CalibEnabled;
            plotterARP.CalibrationS21Enabled = CalibrationS21Enabled;
            plotterARP.RedrawGrid();
        }

        //**********************************************************
        // auxiliary function
        //*********************************************************************************
        private void SetLblVisibleCb(System.Windows.Forms.Label lbl, bool val)
        {
            // Off the UI thread, Invoke re-enters this same method on the label's thread, where
            // InvokeRequired is false and Visible is set. Invoke blocks until that call finishes,
            // and any exception it raises is swallowed.
            if (lbl.InvokeRequired)
            {
                SetLblVisibleDel d = SetLblVisibleCb;
                try
                {
                    Invoke(d, new object[] { lbl, val });
                }
                catch { }
            }
            else
            {
                lbl.Visible = val;
            }
        }

        //*********************************************************************************
        private void SetLblText(System.Windows.Forms.Label lbl, string txt)
        {
            // Uses the same marshalling pattern as SetLblVisibleCb, but sets the label text;
            // exceptions from Invoke are ignored.
            if (lbl.InvokeRequired)
            {
                SetLblTextDel d = SetLblText;
                try
                {
                    Invoke(d, new object[] { lbl, txt });
                }
                catch { }
            }
            else
            {
                lbl.Text = txt;
            }
        }


        /// <summary>
        /// Callback given to the AlcCalibration dialog. It stores in UIAlcCalibrationPoint a new
        /// AlcCalibrationPoint built from the one received, and returns 0.
        /// </summary>
        private int SetAlcCalibrationPoint(AlcCalibrationPoint CalPoint)
        {
            UIAlcCalibrationPoint = new AlcCalibrationPoint(CalPoint);
            return 0;
        }

        //*************************************************
        // this function opens the AlcCalibration dialog
        //*************************************************
        private void OpenAlcCalibration()
        {
            // The dialog receives SetAlcCalibrationPoint as its callback, together with the
            // hardware's company and product names.
            AlcCalibration AlcCal = new AlcCalibration(SetAlcCalibrationPoint, DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            AlcCal.ShowDialog();
            // ShowDialog is modal, so ForceSendSweepTable is set only after the dialog has closed.
            ForceSendSweepTable = true;
        }

        #region scale menu function

        //*********************************************************************************
        private void CheckRefLevel()
        {
            // Both bounds start at 0, and only LogMag widens them to -200 .. RefLevelDbMax. For
            // Phase, SWR, Smith and any other format, the clamps below pull RefLevel to 0.
            double MinimumDb = 0;
            double MaximumDb = 0;

            switch (TraceFormatVector)
            {
                case TraceFormat.Phase:
                    break;
                case TraceFormat.LogMag:
                    MinimumDb = -200;
                    MaximumDb = RefLevelDbMax;
                    break;
                case TraceFormat.SWR:
                    break;
                case TraceFormat.Smith:
                    break;
                default:
                    break;
            }

            if (RefLevel.UiVal < MinimumDb)
            {
                RefLevel.UiVal = MinimumDb;
            }
            if (RefLevel.UiVal > MaximumDb)
            {
                RefLevel.UiVal = MaximumDb;
            }

            // Rounds to one decimal with ties away from zero: 12.25 becomes 12.3 and -12.25
            // becomes -12.3. This matches the one-decimal display in FormatRefLevel.
            RefLevel.UiVal = Math.Round(RefLevel.UiVal, 1, MidpointRounding.AwayFromZero);

        }

        //*********************************************************************************
        private void CheckRefPosition()
        {
            // Clamps the reference position to 0 .. PointPerDivDefaultPlot3 for every trace
            // format.
            if (RefPosition.UiVal < 0)
            {
                RefPosition.UiVal = 0;
            }
            if (RefPosition.UiVal > PointPerDivDefaultPlot3)
            {
                RefPosition.UiVal = PointPerDivDefaultPlot3;
            }
        }

        //*********************************************************************************
        private void CheckPointPerDivIdx()
        {
            // The upper limit for the scale index is the last index of PointPerDiv_LogMag for
            // LogMag and 0 for any other format, so outside LogMag the index is forced to 0.
            // FormatScaleString and GetPlotTraceDescription read the table at this index without a
            // check, which is why the clamp matters.
            int MaxIdx1 = 0;
            switch (TraceFormatVector)
            {
                case TraceFormat.Phase:
                    break;
                case TraceFormat.LogMag:
                    MaxIdx1 = PointPerDiv_LogMag.Length - 1;
                    break;
                case TraceFormat.SWR:
                    break;
                case TraceFormat.Smith:
                    break;
                default:
                    break;
            }

            if (PointPerDivIdx.UiVal < 0)
            {
                PointPerDivIdx.UiVal = 0;
            }

            if (PointPerDivIdx.UiVal > MaxIdx1)
            {
                PointPerDivIdx.UiVal = MaxIdx1;
            }
        }

        //*********************************************************************************
        private void SetScaleDefaultParameter()
        {
            // Resets all three scale parameters at once. SetRefLevelDefaultValue,
            // SetRefPositionDefaultValue and SetPointPerDivDefaultValue set the same values one at
            // a time, the last of them only for LogMag.
            RefLevel.UiVal = RefLevelDefault;
            RefPosition.UiVal = 8;
            PointPerDivIdx.UiVal = 3;
        }

        //*********************************************************************************
        private void SetPointPerDivDefaultValue()
        {
            // For LogMag the index becomes 3; for any other format it is left unchanged.
            switch (TraceFormatVector)
            {
                case TraceFormat.Phase:
                    break;
                case TraceFormat.LogMag:
                    PointPerDivIdx.UiVal = 3;
                    break;
                case TraceFormat.SWR:
                    break;
                case TraceFormat.Smith:
                    break;
                default:
                    break;
            }

            if (TraceFormatVector == TraceFormat.LogMag)
            {
                PointPerDivIdx.UiVal = 3;
            }
        }

        //*********************************************************************************
        private void SetRefLevelDefaultValue()
        {
            // The default is rounded to one decimal, as every other RefLevel write is.
            RefLevel.UiVal = RefLevelDefault;
            RefLevel.UiVal = Math.Round(RefLevel.UiVal, 1, MidpointRounding.AwayFromZero);
        }

        //*********************************************************************************
        private void SetRefPositionDefaultValue()
        {
            RefPosition.UiVal = 8;
        }

        //*********************************************************************************
        private string FormatScaleString()
        {
            string TempStr = "";
            string UnitQuantityMeasureStr = "";
            string ValueStr = "";
            double tempValue = 0;


            // Only LogMag produces text: the dB-per-division step is read from PointPerDiv_LogMag
            // at the current index and printed with no decimals, so 10 gives "10dB/div". Other
            // formats return an empty string.
            switch (TraceFormatVector)
            {
                case TraceFormat.Phase:
                    break;
                case TraceFormat.LogMag:
                    UnitQuantityMeasureStr = "dB/div";
                    tempValue = PointPerDiv_LogMag[PointPerDivIdx.UiVal];
                    ValueStr = tempValue.ToString("##0");
                    break;
                case TraceFormat.SWR:
                    break;
                case TraceFormat.Smith:
                    break;
                default:
                    break;
            }
            TempStr = string.Format("{0}{1}", ValueStr, UnitQuantityMeasureStr);
            return TempStr;
        }



        /// <summary>
        /// Returns only the unit for the current format: "°/div", "dB/div" or "SWR/div", or an
        /// empty string for Smith and any other format.
        /// </summary>
        private string FormatScaleString2()
        {
            string TempStr = "";

            switch (TraceFormatVector)
            {
                case TraceFormat.Phase:
                    TempStr = "°/div";
                    break;
                case TraceFormat.LogMag:
                    TempStr = "dB/div";
                    break;
                case TraceFormat.SWR:
                    TempStr = "SWR/div";
                    break;
                case TraceFormat.Smith:
                    break;
                default:
                    break;
            }
            return TempStr;
        }
        //*********************************************************************************
        private string FormatRefLevel()
        {
            // Works for LogMag only: RefLevel with one decimal followed by the unit, so -20 gives
            // "-20.0dB". Any other format yields an empty string.
            string TempStr = "";
            string UnitQuantityMeasureStr = "";
            string ValueStr = "";


            switch (TraceFormatVector)
            {
                case TraceFormat.LogMag:
                    UnitQuantityMeasureStr = "dB";
                    ValueStr = RefLevel.UiVal.ToString("##0.0");
                    break;
                default:
                    break;
            }
            TempStr = string.Format("{0}{1}", ValueStr, UnitQuantityMeasureStr);
            return TempStr;
        }

        /// <summary>
        /// Unit-only counterpart of FormatRefLevel that also covers Phase and SWR; Smith and other
        /// formats give an empty string.
        /// </summary>
        private string FormatRefLevel2()
        {
            string TempStr = "";

            switch (TraceFormatVector)
            {
                case TraceFormat.Phase:
                    TempStr = "°";
                    break;
                case TraceFormat.LogMag:
                    TempStr = "dB";
                    break;
                case TraceFormat.SWR:
                    TempStr = "SWR";
                    break;
                case TraceFormat.Smith:
                    break;
                default:
                    break;
            }
            return TempStr;
        }

        //*********************************************************************************
        private string FormatRefPos()
        {
            // The reference position is returned as plain text, with no unit and no format string.
            string TempStr = "";

            TempStr = RefPosition.UiVal.ToString();

            return TempStr;
        }

        //*********************************************************************************
        private int SetRefLevelIncr(IncrDirection IncrDir, double IncrCount)
        {

            // Applies IncrCount steps in IncrDir, rounds, then clamps, so a step past a limit
            // stops at that limit. The plot is then re-initialised and scale menu entry 1 is
            // reloaded to show the new value.
            RefLevel.Incr(IncrDir, IncrCount);
            RefLevel.UiVal = Math.Round(RefLevel.UiVal, 1, MidpointRounding.AwayFromZero);
            CheckRefLevel();
            InitPlotCb(false);
            LoadScaleMenuCb(1);
            return 0;
        }

        //*********************************************************************************
        private int SetRefPosIncr(IncrDirection IncrDir, double IncrCount)
        {

            // Same flow for the reference position: step, clamp to 0 .. PointPerDivDefaultPlot3,
            // redraw, and reload entry 2. No rounding is applied here.
            RefPosition.Incr(IncrDir, IncrCount);
            CheckRefPosition();
            InitPlotCb(false);
            LoadScaleMenuCb(2);
            return 0;
        }

        //*********************************************************************************
        private int SetPointPerDivIdxIncr(IncrDirection IncrDir, double IncrCount)
        {

            // The index is clamped before InitPlotCb, so the redraw reads PointPerDiv_LogMag at a
            // clamped index. Scale entry 3 is then reloaded.
            PointPerDivIdx.Incr(IncrDir, IncrCount);
            CheckPointPerDivIdx();
            InitPlotCb(false);
            LoadScaleMenuCb(3);
            return 0;
        }
        //*********************************************************************************
        private int SetRefLevel(double coeff)
        {
            string tempStr = "";
            double tempVal = 0;

            //esegue parsing della stringa txtParamEdit per estrarre il valore numerico e metterlo in tempStr
            if (ExtractNumFromString(txtParamEdit.Text, out tempStr))
            {
                try
                {
                    tempVal = Convert.ToDouble(tempStr);
                }
                catch (Exception)
                {

                    LoadMenuScale(1);
                    InitPlot(false);
                    return 0;
                }

                RefLevel.UiVal = tempVal;
                RefLevel.UiVal = Math.Round(RefLevel.UiVal, 1, MidpointRounding.AwayFromZero);
                CheckRefLevel();
            }
            LoadMenuScale(1);
            InitPlot(false);
            return 0;
        }

        //*********************************************************************************
        private int SetRefPosition(double coeff)
        {
            // Works like SetRefLevel, but the parsed value is truncated toward zero before
            // clamping: 3.7 becomes 3, and -0.5 becomes 0.
            string tempStr = "";
            double tempVal = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out tempStr))
            {
                try
                {
                    tempVal = Convert.ToDouble(tempStr);
                }
                catch (Exception)
                {

                    LoadMenuScale(2);
                    InitPlot(false);
                    return 0;
                }

                RefPosition.UiVal = (int)tempVal;
                CheckRefPosition();
            }
            LoadMenuScale(2);
            InitPlot(false);
            return 0;
        }

        //*********************************************************************************
        private int SetPointPerDivIdx(double coeff)
        {
            // Accepts only a value that exactly equals an entry of PointPerDiv_LogMag; on a match
            // the index is set and the menu and plot are refreshed. With no match, or no number in
            // the text, neither refresh happens and the index keeps its value.
            string tempStr = "";
            double tempVal = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out tempStr))
            {
                try
                {
                    tempVal = Convert.ToDouble(tempStr);
                }
                catch (Exception)
                {

                    LoadMenuScale(3);
                    InitPlot(false);
                    return 0;
                }
                if (SearchInPointPerDivArray(tempVal) == true)
                {
                    LoadMenuScale(3);
                    InitPlot(false);
                }
            }
            return 0;
        }

        //*********************************************************************************
        private bool SearchInPointPerDivArray(double PointPerDiv)
        {
            // Linear scan with exact double equality: the first matching entry sets PointPerDivIdx
            // and the method returns true. Without a match the index is left untouched.
            bool TroveValore = false;

            for (int i = 0; i < PointPerDiv_LogMag.Length; i++)
            {
                if (PointPerDiv == PointPerDiv_LogMag[i])
                {
                    PointPerDivIdx.UiVal = i;
                    TroveValore = true;
                    break;
                }
            }
            return TroveValore;
        }

        //*********************************************************************************
        private bool FindNearPointPerDivValue(int TraceFormatId, int TraceIndex, double PointPerDiv)
        {
            // Snaps an arbitrary dB-per-division value to the nearest table entry and stores its
            // index. Values below the first entry or above the last clamp to the ends. Both the
            // end tests and the neighbour search assume PointPerDiv_LogMag is ascending.
            int IndexPointPerDiv = -1;

            if (PointPerDiv < PointPerDiv_LogMag[0])
            {
                IndexPointPerDiv = 0;
            }
            else if (PointPerDiv > PointPerDiv_LogMag[PointPerDiv_LogMag.Length - 1])
            {
                IndexPointPerDiv = PointPerDiv_LogMag.Length - 1;
            }
            else
            {
                for (int i = 0; i < PointPerDiv_LogMag.Length; i++)
                {

                    if (PointPerDiv == PointPerDiv_LogMag[i])
                    {
                        IndexPointPerDiv = i;
                        break;
                    }
                    else if (i < PointPerDiv_LogMag.Length - 1 && PointPerDiv > PointPerDiv_LogMag[i] && PointPerDiv < PointPerDiv_LogMag[i + 1])
                    {
                        // Between two neighbours the nearer one wins and a tie goes to the upper
                        // entry. With neighbours 5 and 10, an input of 7 gives deltas 2 and 3 and
                        // picks 5, while 7.5 gives 2.5 and 2.5 and picks 10.
                        var firstDelta = PointPerDiv - PointPerDiv_LogMag[i];
                        var secondDelta = PointPerDiv_LogMag[i + 1] - PointPerDiv;

                        if (firstDelta < secondDelta)
                        {
                            IndexPointPerDiv = i;
                            break;
                        }
                        else
                        {
                            IndexPointPerDiv = i + 1;
                            break;
                        }
                    }
                }
            }

            // The index stays at -1, and false is returned, only when no branch matched, for
            // example with NaN, where every comparison is false.
            if (IndexPointPerDiv >= 0)
            {
                PointPerDivIdx.UiVal = IndexPointPerDiv;
                return true;
            }

            return false;
        }

        //*********************************************************************************
        private int ScaleParamUp(double coeff)
        {
            // Dispatches an up step to the parameter whose key is selected: 1 is the reference
            // level, 2 the reference position and 3 the scale index. After a step, the edit text
            // is selected if nothing is, so the next typed value replaces it instead of being
            // appended.
            switch (SelectedButton)
            {
                case 1: //RefLevel
                    SetRefLevelIncr(IncrDirection.Up, 1);

                    //seleziona tutta la stringa nel textbox
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;

                case 2:  //RefPos
                    SetRefPosIncr(IncrDirection.Up, 1);

                    //seleziona tutta la stringa nel textbox
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;

                case 3: //PointPerDivIdx
                    SetPointPerDivIdxIncr(IncrDirection.Up, 1);

                    //seleziona tutta la stringa nel textbox
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;

                default:

                    break;
            }

            return 0;
        }

        //*********************************************************************************
        private int ScaleParamDown(double coeff)
        {
            // Mirror of ScaleParamUp for down steps, with the same key numbers and the same text
            // selection.
            switch (SelectedButton)
            {
                case 1: //RefLevel
                    SetRefLevelIncr(IncrDirection.Down, 1);

                    //seleziona tutta la stringa nel textbox
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;

                case 2:  //RefPos
                    SetRefPosIncr(IncrDirection.Down, 1);

                    //seleziona tutta la stringa nel textbox
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;

                case 3: //PointPerDivIdx
                    SetPointPerDivIdxIncr(IncrDirection.Down, 1);

                    //seleziona tutta la stringa nel textbox
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;

                default:

                    break;
            }

            return 0;
        }
        #endregion

        #region trace menu function

        //***************************************************************************

        //*********************************************************************************
        // update plotter Start/Stop value
        //*********************************************************************************
        private void SetAntessaOffset()
        {
            // Sets the dB range of the radiation plot, which always spans GlobalDeltaSpan. It
            // starts at the antenna gain when the offset is enabled and at 0 otherwise, so a gain
            // of 2.5 and a span of 30 give 2.5 .. 32.5.
            if (EnableAntennaOffset)
            {
                plotRad.Start_dB = AntennaGain.UiVal;
                plotRad.Stop_dB = AntennaGain.UiVal + GlobalDeltaSpan;
            }
            else
            {
                plotRad.Start_dB = 0;
                plotRad.Stop_dB = GlobalDeltaSpan;
            }

        }




        //*********************************************************************************
        private int SetGainAntenna(double coeff)
        {
            // A conversion failure loads trace menu 0 and re-initialises the plot. A valid value
            // is rounded to one decimal, the plot gets 3 divisions and its dB range is recomputed
            // through SetAntessaOffset. Trace entry 3 is reloaded on every other path, and this
            // path does not call InitPlot.
            string tempStr = "";
            double tempVal = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out tempStr))
            {
                try
                {
                    tempVal = Convert.ToDouble(tempStr);
                }
                catch (Exception)
                {
                    LoadMenuTrace(0);
                    InitPlot(false);
                    return 0;
                }

                AntennaGain.UiVal = tempVal;

                AntennaGain.UiVal = Math.Round(AntennaGain.UiVal, 1, MidpointRounding.AwayFromZero);
                plotRad.DivNumber = 3;
                SetAntessaOffset();
            }
            LoadMenuTrace(3);
            return 0;
        }

        private int SetGainAntennaIncr(IncrDirection IncrDir, double IncrCount)
        {
            // Steps and rounds the gain, then reloads trace menu entry 3; the plot's dB range is
            // not recomputed here.
            AntennaGain.Incr(IncrDir, IncrCount);
            AntennaGain.UiVal = Math.Round(AntennaGain.UiVal, 1, MidpointRounding.AwayFromZero);
            LoadMenuTraceCb(3);
            return 0;
        }
        #endregion

        #region setup menu function

        //*********************************************************************************
        private string FormatFilterBwt()
        {
            // BwFilterIdx must be a valid index into FilterBwPresetStr, because the preset label
            // is read without a range check.
            string TempStr = "";
            TempStr = string.Format("filter: {0}", FilterBwPresetStr[BwFilterIdx.UiVal]);
            return TempStr;
        }

        //*********************************************************************************
        private string FormatFilterBwtAvg()
        {
            string TempStr = "";
            // Same label as FormatFilterBwt, with an averaging prefix whose count is the constant
            // 1.
            TempStr = string.Format("avg {0}  filter: {1}", 1, FilterBwPresetStr[BwFilterIdx.UiVal]);
            return TempStr;
        }
        //*********************************************************************************
        private int SetFilterBwtIncr(IncrDirection IncrDir, double IncrCount)
        {
            // A filter change resets the per-point time to the minimum for the new filter and
            // derives the sweep time from it, so a per-point time raised by hand is discarded.
            // Setup entry 1 is then reloaded and the plot re-initialised.
            BwFilterIdx.Incr(IncrDir, IncrCount);
            MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
            ReCalcSweepTime();
            LoadMenuSetupCb(1);
            InitPlotCb(false);
            return 0;
        }
        //*********************************************************************************
        private int SetSweepPointIncr(IncrDirection IncrDir, double IncrCount)
        {
            // Steps the point-count index, reads the count from SweepPointNumberPreset, resets the
            // per-point time to the filter minimum and recomputes the sweep time. Any
            // SystemException raised along the way, such as an index outside the preset table, is
            // swallowed. Values assigned before the throw remain.
            try
            {
                SweepPointNumberIdx.Incr(IncrDir, IncrCount);
                SweepPointN.UiVal = SweepPointNumberPreset[SweepPointNumberIdx.UiVal];
                MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                ReCalcSweepTime();
                LoadMenuSetupCb(2);
                InitPlotCb(true);
            }
            catch (SystemException)
            {

            }
            return 0;
        }
        //*********************************************************************************
        private int SetSweepTimeIncr(IncrDirection IncrDir, double IncrCount)
        {

            // The stepped sweep time is checked against the limits set by the point count and the
            // filter, which may change it or the per-point time. Setup entry 3 is then reloaded.
            SweepTime.Incr(IncrDir, IncrCount);
            CheckAndSetSweepTime();
            LoadMenuSetupCb(3);
            return 0;
        }

        private void CheckAndSetSweepTime()
        {
            // This is the smallest sweep time the current points and filter allow, computed in
            // integer arithmetic. With, say, 201 points, a minimum of 50 per point and
            // SweepTimeDefault of 1000, 10050 / 1000 truncates to 10.
            int computedMinimumSweepTime = SweepPointN.UiVal * MinMeasTimeVector[BwFilterIdx.UiVal] / SweepTimeDefault;

            // At or below the minimum, the per-point time is reset and the sweep time recomputed
            // from it, replacing the requested value. At or above SweepTimeMax the sweep time is
            // capped. In between, the per-point time is derived from the requested sweep time.
            if (SweepTime.UiVal <= computedMinimumSweepTime)
            {
                //allow discontinuity in case sweep/meas time parameter
                //we set the minimum meas time and recompute the sweep time
                MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                ReCalcSweepTime();
            }
            else if (SweepTime.UiVal >= SweepTimeMax)
            {
                SweepTime.UiVal = SweepTimeMax;
                MeasPointTime.UiVal = SweepTime.UiVal * SweepTimeDefault / SweepPointN.UiVal;
            }
            else
            {
                MeasPointTime.UiVal = SweepTime.UiVal * SweepTimeDefault / SweepPointN.UiVal;
            }

        }
        //*********************************************************************************
        private int SetMeasPointTimeIncr(IncrDirection IncrDir, double IncrCount)
        {
            // Steps the per-point time, raising it to the filter's minimum if it falls below, then
            // derives the sweep time and reloads setup entry 4.
            MeasPointTime.Incr(IncrDir, IncrCount);
            if (MeasPointTime.UiVal < MinMeasTimeVector[BwFilterIdx.UiVal])
            {
                MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
            }
            ReCalcSweepTime();
            LoadMenuSetupCb(4);
            return 0; 
        }

        private void ReCalcSweepTime()
        {
            // Sweep time is the per-point time times the point count, divided by SweepTimeDefault.
            // The CW stop index is the middle point, (N - 1) / 2 with integer division, so 201
            // points give 100 and 200 points give 99.
            SweepTime.UiVal = MeasPointTime.UiVal * SweepPointN.UiVal / SweepTimeDefault;
            CwStopPointIdx.UiVal = (ushort)((SweepPointN.UiVal - 1) / 2);
        }

        //*********************************************************************************
        private bool SearchInBWArray(int freq)
        {
            // Exact-match lookup of a bandwidth in FilterBwPreset: BwFilterIdx is set on the first
            // hit and left unchanged otherwise.
            bool TroveValore = false;

            for (int i = 0; i < FilterBwPreset.Length; i++)
            {
                if (freq == FilterBwPreset[i])
                {
                    BwFilterIdx.UiVal = i;
                    TroveValore = true;
                    break;
                }
            }
            return TroveValore;
        }

        //*********************************************************************************
        private bool SearchNearInBWArray(int freq)
        {
            // Picks the largest preset not above freq, assuming FilterBwPreset is ascending: with
            // presets 1000 and 3000, a request of 2000 selects 1000. The loop covers each
            // half-open interval between neighbours, so the last preset needs the separate
            // equality test below. Values below the first preset or above the last return false
            // and leave BwFilterIdx unchanged.
            bool TroveValore = false;

            for (int i = 0; i < FilterBwPreset.Length - 1; i++)
            {
                if (freq >= FilterBwPreset[i] && freq < FilterBwPreset[i + 1])
                {
                    BwFilterIdx.UiVal = i;
                    TroveValore = true;
                    break;
                }
            }
            //caso particolare ultimo!
            if (!TroveValore && freq == FilterBwPreset[FilterBwPreset.Length - 1])
            {
                BwFilterIdx.UiVal = FilterBwPreset.Length - 1;
                TroveValore = true;
            }

            return TroveValore;
        }

        //*********************************************************************************
        private int SetFilterBwt(double coeff)
        {
            // Both the number and its unit prefix must be extracted, or nothing changes. coeff
            // scales the number, which is rounded to six decimals before the prefix is applied.
            string paramStr = "";
            string UnitQuantityMeasureStr = "";
            double tempVal = 0;
            int tempVal1 = 0;

            //esegue parsing della stringa txtParamEdit per estrarre unità di misura e valore numerico e metterli in UnitQuantityMeasureStr e paramStr
            if (ExtractNumFromString(txtParamEdit.Text, out paramStr) && ExtractUnitMeasureFromString(txtParamEdit.Text, out UnitQuantityMeasureStr))
            {
                try
                {
                    tempVal = Convert.ToDouble(paramStr);
                    tempVal *= coeff;
                    tempVal = Math.Round(tempVal, 6);
                }
                catch (Exception)
                {
                    LoadMenuSetupCb(1);
                    InitPlot(false);
                    return 0;
                }
                // "k" multiplies by 1000 and "M" by freqDivisor; any other unit string uses the
                // number as it is. The result is truncated toward zero, so with coeff 1 the text
                // "2.5k" becomes 2500.
                switch (UnitQuantityMeasureStr)
                {
                    case "k":
                        tempVal1 = (int)(tempVal * 1000);
                        break;
                    case "M":
                        tempVal1 = (int)(tempVal * freqDivisor);
                        break;

                    default:
                        tempVal1 = (int)tempVal;
                        break;
                }
                // FilterBw keeps the requested value even when it falls outside the presets. The
                // per-point time and sweep time are reset only when a preset interval is found.
                FilterBw.UiVal = Convert.ToDouble(tempVal1);

                if (SearchNearInBWArray(tempVal1))
                {
                    MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                    ReCalcSweepTime();
                }
            }
            LoadMenuSetupCb(1);
            InitPlot(false);
            return 0;
        }

        //*********************************************************************************
        private bool SearchInPointNumberArray(int PointNumber)
        {
            // On an exact match with a preset point count, this sets the index and SweepPointN,
            // resets the per-point time to the filter minimum and recomputes the sweep time. A
            // count that is not listed changes nothing.
            bool TroveValore = false;

            for (int i = 0; i < SweepPointNumberPreset.Length; i++)
            {
                if (PointNumber == SweepPointNumberPreset[i])
                {
                    SweepPointNumberIdx.UiVal = i;
                    SweepPointN.UiVal = SweepPointNumberPreset[SweepPointNumberIdx.UiVal];
                    MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                    ReCalcSweepTime();
                    TroveValore = true;
                    break;
                }
            }


            return TroveValore;
        }

        //*********************************************************************************
        private int SetSweepPoint(double coeff)
        {

            string tempStr = "";
            int tempVal = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out tempStr))
            {
                try
                {
                    // Parses an integer and allows the current culture's group separators, so
                    // "1,601" gives 1601 where the comma is the separator. A decimal point or a
                    // sign makes Parse throw, which refreshes and returns.
                    tempVal = int.Parse(tempStr, System.Globalization.NumberStyles.AllowThousands);
                }
                catch (Exception)
                {

                    LoadMenuSetupCb(2);
                    InitPlot(true);
                    return 0;
                }
                // The boolean result is not used: a count not found in SweepPointNumberPreset
                // leaves the setup unchanged, but the menu and plot are still refreshed.
                SearchInPointNumberArray(tempVal);
            }
            LoadMenuSetupCb(2);
            InitPlot(true);
            return 0;
        }

        //*********************************************************************************
        private int SetSweepTime(double coeff)
        {

            string paramStr = "";

            double tempVal = 0;
            double TempVal1 = 0;

            // Unit multiplier from coeff: a coeff of 0.001 that differs from MinimumSpan
            // multiplies the typed number by 1000; every other coeff leaves it as typed.
            if (coeff == MinimumSpan)
                TempVal1 = 1;
            else if (coeff == 0.001)
                TempVal1 = 1000;
            else if (coeff == 1000)
                TempVal1 = 1;
            else
                TempVal1 = 1;

            if (ExtractNumFromString(txtParamEdit.Text, out paramStr))
            {
                try
                {
                    tempVal = double.Parse(paramStr) * TempVal1;
                }
                catch (Exception)
                {

                    LoadMenuSetupCb(3);
                    InitPlot(false);
                    return 0;
                }
                // Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 gives 2
                // and 3.5 gives 4. The limits in CheckAndSetSweepTime are applied afterwards.
                SweepTime.UiVal = Convert.ToInt32(tempVal);
                CheckAndSetSweepTime();
            }
            LoadMenuSetupCb(3);
            InitPlot(false);
            return 0;
        }

        //*********************************************************************************
        private int SetMeasPointTime(double coeff)
        {
            string paramStr = "";
            double tempVal = 0;
            double TempVal1 = 0;

            // Multiplier for the per-point time: a coeff equal to MinimumSpan gives 1000,
            // otherwise a coeff of 0.001 gives freqDivisor, and any other coeff gives 1.
            if (coeff == MinimumSpan)
                TempVal1 = 1000;
            else if (coeff == 0.001)
                TempVal1 = freqDivisor;
            else if (coeff == 1000)
                TempVal1 = 1;
            else
                TempVal1 = 1;

            if (ExtractNumFromString(txtParamEdit.Text, out paramStr))
            {
                try
                {
                    tempVal = double.Parse(paramStr) * TempVal1;
                }
                catch (Exception)
                {

                    LoadMenuSetupCb(4);
                    InitPlot(false);
                    return 0;
                }
                // The product is rounded to an integer with ties to even and raised to the filter
                // minimum when it is below that; the sweep time is then derived from it.
                MeasPointTime.UiVal = Convert.ToInt32(tempVal);

                if (MeasPointTime.UiVal < MinMeasTimeVector[BwFilterIdx.UiVal])
                {
                    //cannot proceed since sweep time is overwritten in this way
                    MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                }
                ReCalcSweepTime();
            }
            LoadMenuSetupCb(4);
            InitPlot(false);
            return 0;
        }

        //*********************************************************************************
        private int SetupParamUp(double coeff)
        {
            // Up-step dispatcher for the setup menu: keys 1 to 3 step the filter, point count and
            // sweep time, and key 4 steps the per-point time only in ServiceMode. Afterwards the
            // edit text is selected if nothing is.
            switch (SelectedButton)
            {
                case 1: //FilterBw
                    SetFilterBwtIncr(IncrDirection.Up, 1);

                    //seleziona tutta la stringa nel textbox
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;

                case 2:  //SweepPointN
                    SetSweepPointIncr(IncrDirection.Up, 1);

                    //seleziona tutta la stringa nel textbox
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;

                case 3: //SweepTime
                    SetSweepTimeIncr(IncrDirection.Up, 1);

                    //seleziona tutta la stringa nel textbox
                    if (txtParamEdit.SelectionLength == 0)
                    {
                        txtParamEdit.SelectAll();
                    }
                    break;

                case 4: //Meas Time

                    if (ServiceMode == true)
                    {
                        SetMeasPointTimeIncr(IncrDirection.Up, 1);

                        //seleziona tutta la stringa nel textbox
                        if (txtParamEdit.SelectionLength == 0)
                        {
                            txtParamEdit.SelectAll();
                        }
                    }
                    break;

                default:

                    break;
            }

            return 0;
        }

        //*********************************************************************************
        private int SetupParamDown(double coeff)
        {
            // Down-step counterpart of SetupParamUp. Here only key 4 reselects the edit text, and
            // key 4 again works only in ServiceMode.
            switch (SelectedButton)
            {
                case 1: //FilterBw
                    SetFilterBwtIncr(IncrDirection.Down, 1);
                    break;
                case 2:  //SweepPointN
                    SetSweepPointIncr(IncrDirection.Down, 1);
                    break;
                case 3: //SweepTime
                    SetSweepTimeIncr(IncrDirection.Down, 1);
                    break;
                case 4:
                    //MeasPointTime
                    if (ServiceMode == true)
                    {
                        SetMeasPointTimeIncr(IncrDirection.Down, 1);

                        //seleziona tutta la stringa nel textbox
                        if (txtParamEdit.SelectionLength == 0)
                        {
                            txtParamEdit.SelectAll();
                        }
                    }
                    break;
                default:

                    break;
            }

            return 0;
        }
        #endregion

        #region setup2 menu function

        private int SetUITimeIncr(IncrDirection IncrDir, double IncrCount)
        {
            // Steps the UI refresh time with UIResfreshTime.Incr and reloads setup2 entry 1.
            UIResfreshTime.Incr(IncrDir, IncrCount);
            LoadMenuSetup2Cb(1);
            return 0;
        }

        private int SetUITime(double coeff)
        {
            // Sets the UI refresh time from typed integer text, with group separators allowed. On
            // a parse failure, setup2 menu 0 is loaded and nothing changes. The value is stored
            // without any clamping in this method.
            string paramStr = "";
            int value = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out paramStr))
            {
                try
                {
                    value = int.Parse(paramStr, System.Globalization.NumberStyles.AllowThousands);
                }
                catch (Exception)
                {
                    LoadMenuSetup2Cb(0);
                    return 0;
                }
                UIResfreshTime.UiVal = value;
            }
            LoadMenuSetup2Cb(1);
            return 0;
        }

        private int Setup2ParamUp(double coeff)
        {
            // Keys 1 and 2 step the UI refresh time and the knob step ratio; keys 3 and 4, and any
            // other key, do nothing.
            switch (SelectedButton)
            {
                case 1:
                    SetUITimeIncr(IncrDirection.Up, 1);
                    break;
                case 2:
                    SetStepKnobRatioIncr(IncrDirection.Up, 1);
                    break;
                case 3:
                    break;
                case 4:
                    break;
                default:

                    break;
            }

            return 0;
        }

        private int Setup2ParamDown(double coeff)
        {
            // Uses the same key mapping as Setup2ParamUp, for down steps.
            switch (SelectedButton)
            {
                case 1:
                    SetUITimeIncr(IncrDirection.Down, 1);
                    break;
                case 2:
                    SetStepKnobRatioIncr(IncrDirection.Down, 1);
                    break;
                case 3:
                    break;
                case 4:
                    break;
                default:

                    break;
            }

            return 0;
        }

        private int SetStepKnobRatioIncr(IncrDirection IncrDir, double IncrCount)
        {
            // Steps the knob ratio and reloads setup2 entry 2.
            StepKnobRatio.Incr(IncrDir, IncrCount);
            LoadMenuSetup2Cb(2);
            return 0;
        }

        private int SetStepKnobRatio(double coeff)
        {
            // Same parsing and fallback as SetUITime, applied to StepKnobRatio and setup2 entry 2.
            string paramStr = "";
            int value = 0;
            if (ExtractNumFromString(txtParamEdit.Text, out paramStr))
            {
                try
                {
                    value = int.Parse(paramStr, System.Globalization.NumberStyles.AllowThousands);
                }
                catch (Exception)
                {
                    LoadMenuSetup2Cb(0);
                    return 0;
                }
                StepKnobRatio.UiVal = value;
            }
            LoadMenuSetup2Cb(2);
            return 0;
        }
        #endregion

    }

    //***************************************************************

}
