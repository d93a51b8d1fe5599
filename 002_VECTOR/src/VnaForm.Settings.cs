/*
 * Saves the analyzer's screen and measurement settings to an XML file through Xmlconfig and
 * restores them from it, using the same VNA/TRACE, VNA/FREQ, VNA/SETUP and PLOTWEBPATH node tree
 * in both directions. SwSettingsLoad fills the form's fields from the file. If a read fails, it
 * can reset to defaults, write a new file with SwSettingsSave and load that file once more.
 * SwSettingsCheck and CheckTraces then pull out-of-range values back to defaults, and
 * SwSettingsAdjust makes sure the selected trace is switched on. Markers and reference curves are
 * stored as semicolon-separated strings, while a few small XML files under DeviceInfoHw.FolderPath
 * hold knob, hardware and service flags and are rewritten with default values when reading them
 * fails.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Numerics;

namespace VECTOR
{
    public partial class VnaForm : Form
    {
        // Load Settings
        private void SwSettingsLoad(string FilePath, bool SaveOnLoadException, bool DefaultPresetFlg, bool loadLastConfiguration)
        {
            // Any missing node or failed parse inside this block stops the load at that point, so
            // fields already read keep their new values and the rest keep their old ones before
            // control reaches the catch.
            try
            {
                Xmlconfig myConfig = new Xmlconfig(FilePath, false);

                //                                  VNA,  <VNA>
                // TRACE,   <TRACE>
                TraceSelected = myConfig.Settings["VNA"]["TRACE"]["ACTIVETRACE"].intValue;

                //                                  VNA,  <VNA>
                // FREQ,    <FREQ>
                StartFrequency.LoadFromString(myConfig.Settings["VNA"]["FREQ"]["START"].Value);
                StopFrequency.LoadFromString(myConfig.Settings["VNA"]["FREQ"]["STOP"].Value);
                // Center and span are read with LoadIncrStepFromString, while start and stop use
                // LoadFromString; the save side writes all four with GetSettingsString.
                CenterFrequency.LoadIncrStepFromString(myConfig.Settings["VNA"]["FREQ"]["CENTER"].Value);
                FrequencySpan.LoadIncrStepFromString(myConfig.Settings["VNA"]["FREQ"]["SPAN"].Value);

                // Trace nodes are named from 1 while the arrays are indexed from 0, so TraceIdx 0
                // reads node TRACE1 and TraceIdx 3 reads TRACE4.
                for (int TraceIdx = 0; TraceIdx < 4; TraceIdx++)
                {
                    string TraceNode = string.Format("TRACE{0}", (TraceIdx + 1).ToString());

                    TraceStateVector[TraceIdx] = myConfig.Settings["VNA"]["TRACE"][TraceNode]["STATE"].boolValue ? TraceState.ON : TraceState.OFF;
                    // Measure and format are stored as numbers and turned back into enum values
                    // here; GetMeasureNumber and GetFormatNumber do the opposite conversion in
                    // SwSettingsSave.
                    TraceMeasVector[TraceIdx] = GetTraceMeasure(myConfig.Settings["VNA"]["TRACE"][TraceNode]["MEASURENB"].intValue);
                    TraceFormatVector[TraceIdx] = GetTraceFormat(myConfig.Settings["VNA"]["TRACE"][TraceNode]["FORMATNB"].intValue);
                    // Each trace has ten mode slots, the first index of RefLevel, RefPosition and
                    // PointPerDivIdx, stored under 0-based node names such as REFLEVEL0 to
                    // REFLEVEL9.
                    for (int ModeIdx = 0; ModeIdx < 10; ModeIdx++)
                    {
                        string dummyRefLevelNode = string.Format("REFLEVEL{0}", ModeIdx.ToString());
                        string dummyRefPosNode = string.Format("POSITION{0}", ModeIdx.ToString());
                        string dummyPointPerDivNode = string.Format("SCALEIDX{0}", ModeIdx.ToString());
                        // Only the POSITION node's existence is tested; when it is there, the
                        // REFLEVEL and SCALEIDX nodes of the same slot are read without their own
                        // check.
                        if (myConfig.ExistNode("//VNA//TRACE//" + TraceNode + "//" + dummyRefPosNode))
                        {
                            // The level is kept as a float in the file, so it comes back with
                            // float precision after a save and load.
                            RefLevel[ModeIdx, TraceIdx].UiVal = Convert.ToDouble(myConfig.Settings["VNA"]["TRACE"][TraceNode][dummyRefLevelNode].floatValue);
                            // The position is stored as an int, and SwSettingsSave casts it with
                            // (int), so a fractional position such as 4.7 is written as 4.
                            RefPosition[ModeIdx, TraceIdx].UiVal = Convert.ToDouble(myConfig.Settings["VNA"]["TRACE"][TraceNode][dummyRefPosNode].intValue);
                            PointPerDivIdx[ModeIdx, TraceIdx].UiVal = myConfig.Settings["VNA"]["TRACE"][TraceNode][dummyPointPerDivNode].intValue;
                        }
                        else
                        {
                            // A slot that is missing from the file gets level 0, position 0 and
                            // scale index 10.
                            RefLevel[ModeIdx, TraceIdx].UiVal = 0;
                            RefPosition[ModeIdx, TraceIdx].UiVal = 0;
                            PointPerDivIdx[ModeIdx, TraceIdx].UiVal = 10;
                        }
                    }
                    // The stored integer is cast straight to the enum by GetTraceDisplayMode, with
                    // no range check.
                    TraceDisplayModeVector[TraceIdx] = GetTraceDisplayMode(myConfig.Settings["VNA"]["TRACE"][TraceNode]["DISPLAYMODE"].intValue);
                    // Every mode except Data needs a reference curve, so REFDATA is parsed here;
                    // if parsing gives null, the trace falls back to Data so that no reference
                    // mode is left without a curve.
                    if (TraceDisplayModeVector[TraceIdx] != TraceDisplayMode.Data)
                    {
                        plotter1.YrefList[TraceIdx] = LoadRefCurveFromString(myConfig.Settings["VNA"]["TRACE"][TraceNode]["REFDATA"].Value);
                        if (plotter1.YrefList[TraceIdx] == null)
                        {
                            TraceDisplayModeVector[TraceIdx] = TraceDisplayMode.Data;
                        }
                    }
                }

                //                                  VNA,  <VNA>
                // SETUP,   <SETUP>
                BwFilterIdx.UiVal = myConfig.Settings["VNA"]["SETUP"]["BANDWIDTHINDEX"].intValue;
                SweepPointN.UiVal = myConfig.Settings["VNA"]["SETUP"]["SWEEPPOINTS"].intValue;
                // Called right after the sweep point count is set, with that count, and before the
                // measurement time is read.
                SearchInPointNumberArray(SweepPointN.UiVal);
                MeasPointTime.UiVal = myConfig.Settings["VNA"]["SETUP"]["MEASTIME"].intValue;
                // Runs only after both the sweep point count and the measurement time have been
                // loaded, so it sees the new values of both.
                ReCalcSweepTime();

                //                                  VNA,  <VNA>
                // SETUP,   <SETUP>
                // MKXY,    <MARKER_TRACE_X_Y>
                string MkString = "";
                // Four traces times eight markers gives 32 keys, named MK plus the 0-based trace
                // and marker digits; trace 2, marker 5 reads key MK25. Note that trace numbering
                // here starts at 0, unlike the TRACE1..TRACE4 nodes.
                for (int TraceIdx = 0; TraceIdx < 4; TraceIdx++)
                    for (int MkIdx = 0; MkIdx < 8; MkIdx++)
                    {
                        MkString = string.Format("MK{0}{1}", TraceIdx, MkIdx);
                        // LoadMkStatusFromString indexes six split fields, so a shorter string
                        // throws and sends the whole load to the catch block.
                        LoadMkStatusFromString(myConfig.Settings["VNA"]["SETUP"][MkString].Value, TraceIdx, MkIdx);
                    }
                UIResfreshTime.UiVal = myConfig.Settings["VNA"]["SETUP"]["REFRESHTIME"].intValue;

                // PLOTWEBPATH, <PLOTWEBPATH>
                PlotWebPath = myConfig.Settings["PLOTWEBPATH"].Value;

                // The layout is stored as an integer; EncodeMkLayout in SwSettingsSave produces
                // the value that DecodeMkLayout reads back.
                plotter1.MarkerLayout = DecodeMkLayout(myConfig.Settings["VNA"]["SETUP"]["MKLAYOUT"].intValue);

                PrintScreenDir = myConfig.Settings["VNA"]["SETUP"]["PRINTSCREENDIR"].Value;
                TraceDir = myConfig.Settings["VNA"]["SETUP"]["TRACEDIR"].Value;
                ReportDir = myConfig.Settings["VNA"]["SETUP"]["REPORTDIR"].Value;
                // The step knob ratio and the power level are stored under the FREQ node, not
                // SETUP.
                StepKnobRatio.LoadFromString(myConfig.Settings["VNA"]["FREQ"]["STEPKNOBRATIO"].Value);

                OutputPower.LoadFromString(myConfig.Settings["VNA"]["FREQ"]["POWERLEVEL"].Value);

                // The attenuation is not stored; it is derived from the power just loaded, so
                // every one-unit drop in OutputPower raises the attenuation by one unit.
                OutputPowerAttenuation.UiVal = OutputPowerAtAttenuation0dB - OutputPower.UiVal;

                // Only the exact, case-sensitive string "on" turns the keyboard on; "off", an
                // empty value or any other text turns it off.
                if (myConfig.Settings["VNA"]["FREQ"]["SCREENKEYBOARD"].Value == "on")
                {
                    EnableOnScreenKeyboard = true;
                    // The load can run on a thread other than the UI thread; BeginInvoke posts the
                    // change without waiting, so Visible may not be updated yet when this method
                    // returns.
                    if (pictureBoxKeyboard.InvokeRequired)
                    {
                        pictureBoxKeyboard.BeginInvoke((MethodInvoker)delegate() { pictureBoxKeyboard.Visible = true; });
                    }
                    else
                    {
                        pictureBoxKeyboard.Visible = true;
                    }
                }
                else
                {
                    EnableOnScreenKeyboard = false;
                    if (pictureBoxKeyboard.InvokeRequired)
                    {
                        pictureBoxKeyboard.BeginInvoke((MethodInvoker)delegate() { pictureBoxKeyboard.Visible = false; });
                    }
                    else
                    {
                        pictureBoxKeyboard.Visible = false;
                    }
                }

                // Only with this flag are the preset folder and the calibration ranges and status
                // read; without it, those fields keep their current values.
                if (loadLastConfiguration)
                {
                    PresetDir = myConfig.Settings["VNA"]["SETUP"]["PRESETDIR"].Value;

                    UserCalS11.StartFreq = Convert.ToDouble(myConfig.Settings["VNA"]["SETUP"]["CALS11FREQSTART"].floatValue);
                    UserCalS11.StopFreq = Convert.ToDouble(myConfig.Settings["VNA"]["SETUP"]["CALS11FREQSTOP"].floatValue);
                    UserCalS11.PointNumber = myConfig.Settings["VNA"]["SETUP"]["CALS11POINT"].intValue;

                    UserCalS21.StartFreq = Convert.ToDouble(myConfig.Settings["VNA"]["SETUP"]["CALS21FREQSTART"].floatValue);
                    UserCalS21.StopFreq = Convert.ToDouble(myConfig.Settings["VNA"]["SETUP"]["CALS21FREQSTOP"].floatValue);
                    UserCalS21.PointNumber = myConfig.Settings["VNA"]["SETUP"]["CALS21POINT"].intValue;

                    // The stored integer is cast straight to CalibrationStatus. Because
                    // SwSettingsSave maps the preset statuses to Cal and CalInterp, a file it
                    // wrote holds only Uncal, Cal or CalInterp here.
                    plotter1.CalStatusS11 = (CalibrationStatus)myConfig.Settings["VNA"]["SETUP"]["CALS11STATUS"].intValue;
                    plotter1.CalStatusS21 = (CalibrationStatus)myConfig.Settings["VNA"]["SETUP"]["CALS21STATUS"].intValue;

                    // Both calibrations are marked valid once their values are read, whatever
                    // status was loaded.
                    UserCalS11.IsValid = true;
                    UserCalS21.IsValid = true;
                }
                // Read on every load, whatever the loadLastConfiguration flag.
                MKbandwidth.UiVal =Convert.ToDouble(myConfig.Settings["VNA"]["SETUP"]["MKBW"].floatValue);

            }
            catch (Exception exception)
            {
                // Recovery path: a file that fails to load is overwritten from the values now in
                // memory.
                if (SaveOnLoadException)
                {
                    if (DefaultPresetFlg)
                    {
                        // With the flag set, the fields are reset to defaults first; without it,
                        // the partly loaded values are what gets saved.
                        SaveDefaultPreset();
                    }

                    // The file is saved without calibration data, then loaded again with
                    // SaveOnLoadException false, so a second failure shows a message instead of
                    // recursing again.
                    SwSettingsSave(FilePath, false);
                    SwSettingsLoad(FilePath, false, false, loadLastConfiguration);
                }
                else
                {
                    // Without recovery, the user only sees the error, and fields read before the
                    // failure keep their loaded values.
                    string message = "Load settings error\n" + exception.Message;
                    MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        // SaveDefaultPreset
        private void SaveDefaultPreset()
        {
            // Sets the in-memory fields only; the file is written by the SwSettingsSave call that
            // follows it in the load recovery path.
            TraceSelected = 1;
            StartFrequency.UiVal = 1;
            StopFrequency.UiVal = 3000;
            // With start 1 and stop 3000, center is (3000 + 1) / 2 = 1500.5 and span is 3000 - 1 =
            // 2999.
            CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
            FrequencySpan.UiVal = StopFrequency.UiVal - StartFrequency.UiVal;

            // Only the first two traces start switched on, measuring S11 and S21 respectively.
            TraceStateVector[0] = TraceState.ON;
            TraceStateVector[1] = TraceState.ON;
            TraceStateVector[2] = TraceState.OFF;
            TraceStateVector[3] = TraceState.OFF;

            TraceMeasVector[0] = TraceMeas.S11;
            TraceMeasVector[1] = TraceMeas.S21;
            TraceMeasVector[2] = TraceMeas.S11;
            TraceMeasVector[3] = TraceMeas.S11;

            TraceFormatVector[0] = TraceFormat.LogMag;
            TraceFormatVector[1] = TraceFormat.LogMag;
            TraceFormatVector[2] = TraceFormat.LogMag;
            TraceFormatVector[3] = TraceFormat.LogMag;

            // Every trace goes back to Data mode, and each of its ten mode slots gets level 0,
            // position 5 and scale index 3.
            for (int i = 0; i < 4; i++)
            {
                TraceDisplayModeVector[i] = TraceDisplayMode.Data;
                for (int j = 0; j < 10; j++)
                {
                    RefLevel[j, i].UiVal = 0;
                    RefPosition[j, i].UiVal = 5;
                    PointPerDivIdx[j, i].UiVal = 3;
                }

            }

            BwFilterIdx.UiVal = 5;
            // Uses the first entry of the sweep point presets, and takes the measurement time from
            // MinMeasTimeVector at bandwidth index 5, which is set just above.
            SweepPointN.UiVal = SweepPointNumberPreset[0];
            MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];

            OutputPower.UiVal = -10;
            // Same derivation as in the load path: the attenuation is OutputPowerAtAttenuation0dB
            // minus the power of -10.
            OutputPowerAttenuation.UiVal = OutputPowerAtAttenuation0dB - OutputPower.UiVal;

            UIResfreshTime.UiVal = 1;

            // All 32 markers are reset to disabled, unselected, log-magnitude markers at 1500 with
            // MHz and dB units.
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 8; j++)
                {
                    markers[i, j].Enabled = false;
                    markers[i, j].Selected = false;
                    markers[i, j].AbscissaValue = 1500;
                    markers[i, j].AbscissaUnit = "MHz";
                    markers[i, j].OrdinateUnit = "dB";
                    markers[i, j].FormatType = Marker.FormatTypeEnum.LOG_MAG;
                }
            // After the reset, only marker 0 of the first trace is enabled and selected.
            markers[0, 0].Enabled = true;
            markers[0, 0].Selected = true;

            PrintScreenDir = DefaultPrintScreenDir;
            TraceDir = DefaultTraceDir;
            ReportDir = DefaultReportDir;
            PresetDir = DefaultPresetDir;

            // The knob step ratio default is taken from RefPositionMax.
            StepKnobRatio.UiVal = RefPositionMax;

            EnableOnScreenKeyboard = true;
            pictureBoxKeyboard.Visible = true;
            MKbandwidth.UiVal = 3;             
        }

        // Save Settings
        private void SwSettingsSave(string FilePath, bool savecalibrationinfo)
        {
            // The tree is written to disk only by the Save call at the end, so an exception before
            // it leaves the file as it was, and the error is shown in a message box.
            try
            {
                Xmlconfig myConfig = new Xmlconfig(FilePath, true);

                //                                  VNA,  <VNA>
                // TRACE,   <TRACE>
                myConfig.Settings["VNA"]["TRACE"]["ACTIVETRACE"].intValue = TraceSelected;

                //                                  VNA,  <VNA>
                // FREQ,    <FREQ>
                myConfig.Settings["VNA"]["FREQ"]["START"].Value = StartFrequency.GetSettingsString();
                myConfig.Settings["VNA"]["FREQ"]["STOP"].Value = StopFrequency.GetSettingsString();
                myConfig.Settings["VNA"]["FREQ"]["CENTER"].Value = CenterFrequency.GetSettingsString();
                myConfig.Settings["VNA"]["FREQ"]["SPAN"].Value = FrequencySpan.GetSettingsString();

                // Mirrors the load loop, with the same 1-based TRACE node names.
                for (int TraceIdx = 0; TraceIdx < 4; TraceIdx++)
                {
                    string TraceNode = string.Format("TRACE{0}", (TraceIdx + 1).ToString());
                    myConfig.Settings["VNA"]["TRACE"][TraceNode]["STATE"].boolValue = TraceStateVector[TraceIdx] == TraceState.ON;
                    myConfig.Settings["VNA"]["TRACE"][TraceNode]["MEASURENB"].intValue = GetMeasureNumber(TraceMeasVector[TraceIdx]);
                    myConfig.Settings["VNA"]["TRACE"][TraceNode]["FORMATNB"].intValue = GetFormatNumber(TraceFormatVector[TraceIdx]);
                    // All ten slots are always written, so a later load finds the POSITION node of
                    // each slot and reads the stored values rather than the defaults.
                    for (int ModeIdx = 0; ModeIdx < 10; ModeIdx++)
                    {
                        string dummyRefLevelNode = string.Format("REFLEVEL{0}", ModeIdx.ToString());
                        string dummyRefPosNode = string.Format("POSITION{0}", ModeIdx.ToString());
                        string dummyPointPerDivNode = string.Format("SCALEIDX{0}", ModeIdx.ToString());
                        // Level is narrowed to float and position truncated to int, which limits
                        // what a later load can restore.
                        myConfig.Settings["VNA"]["TRACE"][TraceNode][dummyRefLevelNode].floatValue = (float)RefLevel[ModeIdx, TraceIdx].UiVal;
                        myConfig.Settings["VNA"]["TRACE"][TraceNode][dummyRefPosNode].intValue = (int)RefPosition[ModeIdx, TraceIdx].UiVal;
                        myConfig.Settings["VNA"]["TRACE"][TraceNode][dummyPointPerDivNode].intValue = PointPerDivIdx[ModeIdx, TraceIdx].UiVal;
                    }
                    // The display mode is stored as its integer value, which GetTraceDisplayMode
                    // casts back on load.
                    myConfig.Settings["VNA"]["TRACE"][TraceNode]["DISPLAYMODE"].intValue = Convert.ToInt32(TraceDisplayModeVector[TraceIdx]);
                    if (TraceDisplayModeVector[TraceIdx] != TraceDisplayMode.Data)
                    {
                        myConfig.Settings["VNA"]["TRACE"][TraceNode]["REFDATA"].Value = GenerateRefCurveString(TraceIdx);
                        if (myConfig.Settings["VNA"]["TRACE"][TraceNode]["REFDATA"].Value == "")  // Something went wrong with the export
                        {
                            // A failed or empty export puts the trace back in Data mode, drops its
                            // curve from the plotter and rewrites DISPLAYMODE, so the file and the
                            // form agree. GenerateRefCurveString also returns an empty string when
                            // the curve is null.
                            TraceDisplayModeVector[TraceIdx] = TraceDisplayMode.Data;
                            plotter1.YrefList[TraceIdx] = null;
                            myConfig.Settings["VNA"]["TRACE"][TraceNode]["DISPLAYMODE"].intValue = Convert.ToInt32(TraceDisplayModeVector[TraceIdx]);
                        }
                    }
                    else
                    {
                        // In Data mode REFDATA is still written, but empty, so the node exists for
                        // every trace.
                        myConfig.Settings["VNA"]["TRACE"][TraceNode]["REFDATA"].Value = "";
                    }
                }

                //                                  VNA,  <VNA>
                // SETUP,   <SETUP>
                myConfig.Settings["VNA"]["SETUP"]["BANDWIDTHINDEX"].intValue = BwFilterIdx.UiVal;
                myConfig.Settings["VNA"]["SETUP"]["SWEEPPOINTS"].intValue = SweepPointN.UiVal;
                myConfig.Settings["VNA"]["SETUP"]["MEASTIME"].intValue = MeasPointTime.UiVal;

                //                                  VNA,  <VNA>
                // SETUP,   <SETUP>
                // MKXY,    <MARKER_TRACE_X_Y>
                string MkString="";
                // Writes the same 32 MK keys that the load path reads.
                for (int TraceIdx = 0; TraceIdx < 4; TraceIdx++)
                    for (int MkIdx = 0; MkIdx < 8; MkIdx++)
                    {
                        MkString = string.Format("MK{0}{1}", TraceIdx, MkIdx);
                        myConfig.Settings["VNA"]["SETUP"][MkString].Value = GenerateMkStatusString(TraceIdx, MkIdx);
                    }
                myConfig.Settings["VNA"]["SETUP"]["REFRESHTIME"].intValue = UIResfreshTime.UiVal;


                // PLOTWEBPATH, <PLOTWEBPATH>
                myConfig.Settings["PLOTWEBPATH"].Value = PlotWebPath;
                
                myConfig.Settings["VNA"]["SETUP"]["MKLAYOUT"].intValue = EncodeMkLayout(plotter1.MarkerLayout);

                myConfig.Settings["VNA"]["SETUP"]["PRINTSCREENDIR"].Value = PrintScreenDir;
                myConfig.Settings["VNA"]["SETUP"]["TRACEDIR"].Value = TraceDir;
                myConfig.Settings["VNA"]["SETUP"]["REPORTDIR"].Value = ReportDir;
                myConfig.Settings["VNA"]["FREQ"]["STEPKNOBRATIO"].Value = StepKnobRatio.GetSettingsString();

                myConfig.Settings["VNA"]["FREQ"]["POWERLEVEL"].Value = OutputPower.GetSettingsString();

                // Writes "on" or "off"; the load path only tests for "on".
                if (EnableOnScreenKeyboard)
                {
                    myConfig.Settings["VNA"]["FREQ"]["SCREENKEYBOARD"].Value = "on";
                }
                else
                {
                    myConfig.Settings["VNA"]["FREQ"]["SCREENKEYBOARD"].Value = "off";
                }

                // Always written here, but only read back when loading with loadLastConfiguration.
                myConfig.Settings["VNA"]["SETUP"]["PRESETDIR"].Value = PresetDir;

                // When the flag is false, this call does not set the calibration range, point
                // count or status nodes.
                if (savecalibrationinfo == true)
                {
                        myConfig.Settings["VNA"]["SETUP"]["CALS11FREQSTART"].floatValue = (float)UserCalS11.StartFreq;
                        myConfig.Settings["VNA"]["SETUP"]["CALS11FREQSTOP"].floatValue = (float)UserCalS11.StopFreq;
                        myConfig.Settings["VNA"]["SETUP"]["CALS11POINT"].intValue = UserCalS11.PointNumber;
                        myConfig.Settings["VNA"]["SETUP"]["CALS21FREQSTART"].floatValue = (float)UserCalS21.StartFreq;
                        myConfig.Settings["VNA"]["SETUP"]["CALS21FREQSTOP"].floatValue = (float)UserCalS21.StopFreq;
                        myConfig.Settings["VNA"]["SETUP"]["CALS21POINT"].intValue = UserCalS21.PointNumber;
                    CalibrationStatus S11status = CalibrationStatus.Uncal;
                    CalibrationStatus S21status = CalibrationStatus.Uncal;

                    // Preset statuses are folded into the plain ones, CalPreset to Cal and
                    // CalPresetInterp to CalInterp; any other value keeps the Uncal default set
                    // above.
                    switch (plotter1.CalStatusS11)
                    {
                        case CalibrationStatus.Uncal:
                            S11status = CalibrationStatus.Uncal;
                            break;
                        case CalibrationStatus.Cal:
                            S11status = CalibrationStatus.Cal;
                            break;
                        case CalibrationStatus.CalInterp:
                            S11status = CalibrationStatus.CalInterp;
                            break;
                        case CalibrationStatus.CalPreset:
                            S11status = CalibrationStatus.Cal;
                            break;
                        case CalibrationStatus.CalPresetInterp:
                            S11status = CalibrationStatus.CalInterp;
                            break;
                    }

                    // Same folding for the S21 calibration status.
                    switch (plotter1.CalStatusS21)
                    {
                        case CalibrationStatus.Uncal:
                            S21status = CalibrationStatus.Uncal;
                            break;
                        case CalibrationStatus.Cal:
                            S21status = CalibrationStatus.Cal;
                            break;
                        case CalibrationStatus.CalInterp:
                            S21status = CalibrationStatus.CalInterp;
                            break;
                        case CalibrationStatus.CalPreset:
                            S21status = CalibrationStatus.Cal;
                            break;
                        case CalibrationStatus.CalPresetInterp:
                            S21status = CalibrationStatus.CalInterp;
                            break;
                    }

                        myConfig.Settings["VNA"]["SETUP"]["CALS11STATUS"].intValue = (int)S11status;
                        myConfig.Settings["VNA"]["SETUP"]["CALS21STATUS"].intValue = (int)S21status;
                }

                myConfig.Settings["VNA"]["SETUP"]["MKBW"].floatValue = (float)MKbandwidth.UiVal;
                
                myConfig.Save(FilePath);
            }
            catch (Exception exception)
            {
                string message = "Save settings error\n" + exception.Message;
                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // SoftwareSettingsCheck
        private void SwSettingsCheck()
        {
            // The selected trace is a 1-based number; 0 or anything above 4 resets it to trace 1.
            if (TraceSelected <= 0 || TraceSelected > 4)
            {
                TraceSelected = 1;
            }
            if (StartFrequency.UiVal < MinFreq || StartFrequency.UiVal > MaxFreq)
            {
                StartFrequency.UiVal = 1;
            }
            if (StopFrequency.UiVal < MinFreq || StopFrequency.UiVal > MaxFreq)
            {
                StopFrequency.UiVal = StopFrequencyDefault;
            }
            // Start must be strictly below stop; equal values such as 1500 and 1500 also reset
            // both to 1 and StopFrequencyDefault.
            if (StartFrequency.UiVal >= StopFrequency.UiVal)
            {
                StartFrequency.UiVal = 1;
                StopFrequency.UiVal = StopFrequencyDefault;
            }
            // Each of the four traces is checked separately; CheckTraces ignores any index outside
            // 0..3.
            CheckTraces(0); CheckTraces(1); CheckTraces(2); CheckTraces(3);
            // The bandwidth index must point inside FilterBwPreset; an out-of-range index falls
            // back to 0.
            if (BwFilterIdx.UiVal < 0 || BwFilterIdx.UiVal >= FilterBwPreset.Length)
            {
                BwFilterIdx.UiVal = 0;
            }
            // Fewer than 11 points or more than SweepPointNMax resets the count to
            // SweepPointNDefault.
            if (SweepPointN.UiVal < 11 || SweepPointN.UiVal>SweepPointNMax)
            {
                SweepPointN.UiVal = SweepPointNDefault;
            }
        }
        /// <summary>
        /// Repairs one trace's state, measure, format and the level, position and scale index of
        /// one mode slot, resetting out-of-range values to fixed defaults.
        /// </summary>
        private void CheckTraces(int i)
        {
            if ((i < 0) || (i >= 4))
            {
                return;
            }
            // The slot index is worked out once from the format as it stands before the checks
            // below, and that slot is the one whose level, position and scale are checked.
            int Tmeas = GetTraceMeasId(TraceFormatVector[i]);
            //..........................................................................................
            if (!(Enum.IsDefined(typeof(TraceState), TraceStateVector[i])))
            {
                TraceStateVector[i] = TraceState.OFF;
            }
            //..........................................................................................
            if (!(Enum.IsDefined(typeof(TraceMeas), TraceMeasVector[i])))
            {
                TraceMeasVector[i] = TraceMeas.Unassigned;
            }
            if (!(Enum.IsDefined(typeof(TraceFormat), TraceFormatVector[i])))
            {
                TraceFormatVector[i] = TraceFormat.Unassigned;
            }
            //..........................................................................................
            if (TraceMeasVector[i] == TraceMeas.Unassigned)
            {
                TraceMeasVector[i] = TraceMeas.S11;
            }
            if (TraceFormatVector[i] == TraceFormat.Unassigned)
            {
                TraceFormatVector[i] = TraceFormat.LogMag;
            }
            // Only these eight formats are accepted; any other defined format is replaced with
            // LogMag.
            if (!(TraceFormatVector[i] == TraceFormat.LogMag
                || TraceFormatVector[i] == TraceFormat.Phase
                || TraceFormatVector[i] == TraceFormat.Smith
                || TraceFormatVector[i] == TraceFormat.SWR
                || TraceFormatVector[i] == TraceFormat.Delay
                || TraceFormatVector[i] == TraceFormat.LinMag
                || TraceFormatVector[i] == TraceFormat.Real
                || TraceFormatVector[i] == TraceFormat.Imm))
            {
                TraceFormatVector[i] = TraceFormat.LogMag;
            }
            //..........................................................................................
            if (TraceFormatVector[i] == TraceFormat.LogMag)
            {
                if (RefLevel[Tmeas, i].UiVal < RefLevelDbMin || RefLevel[Tmeas, i].UiVal > RefLevelDbMax)
                {
                    RefLevel[Tmeas, i].UiVal = 0;
                }
            }
            if (TraceFormatVector[i] == TraceFormat.Phase)
            {
                if (RefLevel[Tmeas, i].UiVal < RefLevelDegMin || RefLevel[Tmeas, i].UiVal > RefLevelDegMax)
                {
                    RefLevel[Tmeas, i].UiVal = 0;
                }
            }
            if (TraceFormatVector[i] == TraceFormat.SWR)
            {
                if (RefLevel[Tmeas, i].UiVal < 0 || RefLevel[Tmeas, i].UiVal > RefLevelSwrMax)
                {
                    RefLevel[Tmeas, i].UiVal = 0;
                }
            }
            if (TraceFormatVector[i] == TraceFormat.Delay)
            {
                if (RefLevel[Tmeas, i].UiVal < RefLevelDelayMin || RefLevel[Tmeas, i].UiVal > RefLevelDelayMax)
                {
                    RefLevel[Tmeas, i].UiVal = 0;
                }
            }
            if (TraceFormatVector[i] == TraceFormat.LinMag)
            {
                if (RefLevel[Tmeas, i].UiVal < -100000 || RefLevel[Tmeas, i].UiVal > 100000)
                {
                    RefLevel[Tmeas, i].UiVal = 0;
                }
            }
            if (TraceFormatVector[i] == TraceFormat.Real)
            {
                if (RefLevel[Tmeas, i].UiVal < -100000 || RefLevel[Tmeas, i].UiVal > 100000)
                {
                    RefLevel[Tmeas, i].UiVal = 0;
                }
            }
            if (TraceFormatVector[i] == TraceFormat.Imm)
            {
                if (RefLevel[Tmeas, i].UiVal < -100000 || RefLevel[Tmeas, i].UiVal > 100000)
                {
                    RefLevel[Tmeas, i].UiVal = 0;
                }
            }
            // The position is checked for every format and reset to 5 when it is below 0 or above
            // RefPositionMax.
            if (RefPosition[Tmeas, i].UiVal < 0 || RefPosition[Tmeas, i].UiVal > RefPositionMax)
            {
                RefPosition[Tmeas, i].UiVal = 5;
            }
            // An out-of-range scale index is set to the last entry of that format's table; for a
            // table of 12 entries it becomes 11.
            if (TraceFormatVector[i] == TraceFormat.LogMag)
            {
                if (PointPerDivIdx[Tmeas, i].UiVal < 0 || PointPerDivIdx[Tmeas, i].UiVal > PointPerDiv_LogMag.Length - 1)
                {
                    PointPerDivIdx[Tmeas, i].UiVal = PointPerDiv_LogMag.Length - 1;
                }
            }
            if (TraceFormatVector[i] == TraceFormat.Phase)
            {
                if (PointPerDivIdx[Tmeas, i].UiVal < 0 || PointPerDivIdx[Tmeas, i].UiVal > PointPerDiv_Phase.Length - 1)
                {
                    PointPerDivIdx[Tmeas, i].UiVal = PointPerDiv_Phase.Length - 1;
                }
            }
            if (TraceFormatVector[i] == TraceFormat.SWR)
            {
                if (PointPerDivIdx[Tmeas, i].UiVal < 0 || PointPerDivIdx[Tmeas, i].UiVal > PointPerDiv_SWR.Length - 1)
                {
                    PointPerDivIdx[Tmeas, i].UiVal = PointPerDiv_SWR.Length - 1;
                }
            }
            if (TraceFormatVector[i] == TraceFormat.Delay)
            {
                if (PointPerDivIdx[Tmeas, i].UiVal < 0 || PointPerDivIdx[Tmeas, i].UiVal > PointPerDiv_Delay.Length - 1)
                {
                    PointPerDivIdx[Tmeas, i].UiVal = PointPerDiv_Delay.Length - 1;
                }
            }
            if (TraceFormatVector[i] == TraceFormat.LinMag)
            {
                if (PointPerDivIdx[Tmeas, i].UiVal < 0 || PointPerDivIdx[Tmeas, i].UiVal > PointPerDiv_LinMag.Length - 1)
                {
                    PointPerDivIdx[Tmeas, i].UiVal = PointPerDiv_LinMag.Length - 1;
                }
            }
            if (TraceFormatVector[i] == TraceFormat.Real)
            {
                if (PointPerDivIdx[Tmeas, i].UiVal < 0 || PointPerDivIdx[Tmeas, i].UiVal > PointPerDiv_Real.Length - 1)
                {
                    PointPerDivIdx[Tmeas, i].UiVal = PointPerDiv_Real.Length - 1;
                }
            }
            if (TraceFormatVector[i] == TraceFormat.Imm)
            {
                if (PointPerDivIdx[Tmeas, i].UiVal < 0 || PointPerDivIdx[Tmeas, i].UiVal > PointPerDiv_Imm.Length - 1)
                {
                    PointPerDivIdx[Tmeas, i].UiVal = PointPerDiv_Imm.Length - 1;
                }
            }
        }

        // SoftwareSettingsAdjust
        private void SwSettingsAdjust()
        {
            // TraceSelected - 1 is used as an index, so this relies on SwSettingsCheck having
            // already kept it in 1..4.
            if (TraceStateVector[TraceSelected - 1] == TraceState.OFF)
            {
                TraceSelected = 0;
                // Picks the lowest-numbered trace that is not OFF; if every trace is OFF, trace 1
                // is chosen and LoadMenuTrace(0) is called.
                for (int i = 0; i < 4; i++)
                {
                    if (TraceStateVector[i] != TraceState.OFF)
                    {
                        TraceSelected = i + 1;
                        break;
                    }
                }
                if (TraceSelected == 0)
                {
                    TraceSelected = 1;
                    LoadMenuTrace(0);
                }
                // Forces the chosen trace ON, which changes nothing when it was found already on.
                TraceStateVector[TraceSelected - 1] = TraceState.ON;
            }
        }

        // Mkstatus string ==> ChainArea Mark settings
        private string GenerateMkStatusString(int TraceIdx, int MkIdx)
        {
            // Builds six semicolon-separated fields: enabled, selected, format, frequency,
            // abscissa unit and ordinate unit, for example "True;False;LOG_MAG;n;MHz;dB".
            string MkStatusStr = "";
            Marker mkobj = markers[TraceIdx, MkIdx];
            // Convert.ToUInt32 rounds the scaled value to the nearest integer, with ties going to
            // the even one, and throws OverflowException when it is negative or too large.
            UInt32 FreqTmp = Convert.ToUInt32(mkobj.AbscissaValue * (double)freqDivisor);
            MkStatusStr = mkobj.Enabled.ToString() +";"+ mkobj.Selected.ToString() +";"+ mkobj.FormatType.ToString() +";"+ FreqTmp.ToString() +";"+ mkobj.AbscissaUnit +";"+ mkobj.OrdinateUnit;
            return MkStatusStr;
        }
        private void LoadMkStatusFromString(string MkStatusStr, int TraceIdx, int MkIdx)
        {
            Marker mkobj = markers[TraceIdx, MkIdx];
            // Fields are read by position, in the order GenerateMkStatusString writes them; any
            // text after the sixth field is ignored.
            string[] MkStatus = MkStatusStr.Split(';');
            mkobj.Enabled = Convert.ToBoolean(MkStatus[0]);
            mkobj.Selected = Convert.ToBoolean(MkStatus[1]);
            // The format name is matched ignoring case, so "log_mag" also parses; an unknown name
            // throws.
            mkobj.FormatType = (Marker.FormatTypeEnum)Enum.Parse(typeof(Marker.FormatTypeEnum), MkStatus[2], true);
            // The stored frequency number is multiplied by MinimumSpan to get the marker position.
            mkobj.AbscissaValue = Convert.ToDouble(MkStatus[3])* MinimumSpan;
            mkobj.AbscissaUnit = MkStatus[4];
            mkobj.OrdinateUnit = MkStatus[5];
        }

        /// <summary>
        /// Casts without checking, so an undefined number yields an undefined enum value, which
        /// CheckTraces does not test for display modes.
        /// </summary>
        private TraceDisplayMode GetTraceDisplayMode(int val)
        {
            TraceDisplayMode dummyTDM = (TraceDisplayMode)val;
            return dummyTDM;
        }

        /// <summary>
        /// Returns true when USEKNOB in Kn00.xml equals 1 and false for any other value. If reading
        /// fails for any reason, the file is rewritten with 1 and true is returned.
        /// </summary>
        private bool LoadUseKnobStatus()
        {
            bool UseKnob = true;

            string DIRPATH = DeviceInfoHw.FolderPath;
            string XmlFilePath = Path.Combine(DIRPATH, "Kn00.xml");
            try
            {
                Xmlconfig srvdata = new Xmlconfig(XmlFilePath, false);
                UseKnob = srvdata.Settings["USEKNOB"].intValue == 1;
            }
            catch (Exception)
            {
                // If the file does not exist: write the xml
                SaveUseKeyboardStatus();
                UseKnob = true;
            }
            return UseKnob;
        }
        /// <summary>
        /// Same pattern as LoadUseKnobStatus, using the USEHW key of Kn01.xml.
        /// </summary>
        private bool LoadUseHwStatus()
        {
            bool UseKnob = true;

            string DIRPATH = DeviceInfoHw.FolderPath;
            string XmlFilePath = Path.Combine(DIRPATH, "Kn01.xml");
            try
            {
                Xmlconfig srvdata = new Xmlconfig(XmlFilePath, false);
                UseKnob = srvdata.Settings["USEHW"].intValue == 1;
            }
            catch (Exception)
            {
                // If the file does not exist: write the xml
                SaveUseHwStatus();
                UseKnob = true;
            }
            return UseKnob;
        }

        /// <summary>
        /// Writes USEKNOB = 1, which is the value that makes LoadUseKnobStatus return true.
        /// </summary>
        private void SaveUseKeyboardStatus()
        {
            string DIRPATH = DeviceInfoHw.FolderPath;
            string XmlFilePath = Path.Combine(DIRPATH, "Kn00.xml");
            try
            {
                Xmlconfig srvdata = new Xmlconfig(XmlFilePath, true);
                srvdata.Settings["USEKNOB"].intValue = 1;
                srvdata.Save(XmlFilePath);
            }
            catch (Exception exc)
            {
                string errmsg = string.Format("SaveUseKeyboardStatus error:\n{0}",
                                            exc.Message);
                System.Windows.Forms.MessageBox.Show(errmsg);
            }
        }
        /// <summary>
        /// Writes USEHW = 1, which is the value that makes LoadUseHwStatus return true.
        /// </summary>
        private void SaveUseHwStatus()
        {
            string DIRPATH = DeviceInfoHw.FolderPath;
            string XmlFilePath = Path.Combine(DIRPATH, "Kn01.xml");
            try
            {
                Xmlconfig srvdata = new Xmlconfig(XmlFilePath, true);
                srvdata.Settings["USEHW"].intValue = 1;
                srvdata.Save(XmlFilePath);
            }
            catch (Exception exc)
            {
                string errmsg = string.Format("SaveUseHwStatus error:\n{0}",
                                            exc.Message);
                System.Windows.Forms.MessageBox.Show(errmsg);
            }
        }        

        /// <summary>
        /// True only when ServiceStatusBat is exactly "enable". Any read failure rewrites Srv01.xml
        /// through SaveServiceStatus, which also resets ServiceStatus, and returns false.
        /// </summary>
        private bool LoadBatteryDebugStatus()
        {
            bool ret = false;
            string DIRPATH = DeviceInfoHw.FolderPath;
            string XmlFilePath = Path.Combine(DIRPATH, "Srv01.xml");
            try
            {
                Xmlconfig srvdata = new Xmlconfig(XmlFilePath, false);

                // Read from srv01
                ret = srvdata.Settings["ServiceStatusBat"].Value == "enable";
            }
            catch (Exception)
            {
                // If the file does not exist: write the xml
                SaveServiceStatus();
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Compares ServiceStatus in Srv01.xml against one fixed string with exact, case-sensitive
        /// equality; a read failure rewrites the file and returns false.
        /// </summary>
        private bool LoadServiceStatus()
        {
            bool ret = false;
            string DIRPATH = DeviceInfoHw.FolderPath;
            string XmlFilePath = Path.Combine(DIRPATH, "Srv01.xml");
            try
            {
                Xmlconfig srvdata = new Xmlconfig(XmlFilePath, false);

                // Read from srv01
                ret = srvdata.Settings["ServiceStatus"].Value == "<SERVICE_CODE_PLACEHOLDER>";
            }
            catch (Exception)
            {
                // If the file does not exist: write the xml
                SaveServiceStatus();
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Same check as LoadServiceStatus against a different fixed string, so at most one of the
        /// two can be true for a given file.
        /// </summary>
        private bool LoadDebugStatus()
        {
            bool ret = false;
            string DIRPATH = DeviceInfoHw.FolderPath;
            string XmlFilePath = Path.Combine(DIRPATH, "Srv01.xml");
            try
            {
                Xmlconfig srvdata = new Xmlconfig(XmlFilePath, false);

                // Read from srv01
                ret = srvdata.Settings["ServiceStatus"].Value == "<DEBUG_CODE_PLACEHOLDER>";
            }
            catch (Exception)
            {
                // If the file does not exist: write the xml
                SaveServiceStatus();
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Another exact match on the same ServiceStatus key; a read failure again resets the whole
        /// file.
        /// </summary>
        private bool LoadBwFuncStatus()
        {
            bool ret = false;
            string DIRPATH = DeviceInfoHw.FolderPath;
            string XmlFilePath = Path.Combine(DIRPATH, "Srv01.xml");
            try
            {
                Xmlconfig srvdata = new Xmlconfig(XmlFilePath, false);

                // Read from srv01
                ret = srvdata.Settings["ServiceStatus"].Value == "<BW_FUNC_CODE_PLACEHOLDER>";
            }
            catch (Exception)
            {
                SaveServiceStatus();
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Writes "None" to both keys, which makes LoadBatteryDebugStatus return false on the next
        /// read.
        /// </summary>
        private void SaveServiceStatus()
        {
            string DIRPATH = DeviceInfoHw.FolderPath;
            string XmlFilePath = Path.Combine(DIRPATH, "Srv01.xml");
            try
            {
                Xmlconfig srvdata = new Xmlconfig(XmlFilePath, true);
                srvdata.Settings["ServiceStatus"].Value = "None";
                srvdata.Settings["ServiceStatusBat"].Value = "None";
                srvdata.Save(XmlFilePath);
            }
            catch (Exception exc)
            {
                string errmsg = string.Format("SaveServiceStatus error:\n{0}",
                                            exc.Message);
                System.Windows.Forms.MessageBox.Show(errmsg);
            }
        }

        /// <summary>
        /// Writes each point as its real part then its imaginary part, each followed by ";", so two
        /// points give "r0;i0;r1;i1;" with a trailing semicolon. Numbers use the current culture's
        /// format.
        /// </summary>
        private string GenerateRefCurveString(int TraceIdx)
        {
            string RefCurveStr = "";
            BasicCplx[] dummyarray = plotter1.YrefList[TraceIdx];
            // A null curve skips the loop and returns the empty string, which SwSettingsSave
            // treats the same as a failed export.
            if (plotter1.YrefList[TraceIdx] != null)
            {
                try
                {
                    for (int i = 0; i < dummyarray.Length; i++)
                    {
                        RefCurveStr += dummyarray[i].Real.ToString() + ";";
                        RefCurveStr += dummyarray[i].Imag.ToString() + ";";
                    }
                }
                catch (SystemException exc)
                {
                    // Any SystemException during the loop is logged with WriteDebug, and an empty
                    // string is returned so the caller falls back to Data mode.
                    WriteDebug("GenerateRefCurveString exc: " + exc.Message);
                    return "";
                }
            }
            return RefCurveStr;
        }

    }
}
