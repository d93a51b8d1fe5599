/*
 * Builds the POWER, FREQUENCY and PRESET soft-key menus, handles their button presses, and loads a
 * one-port .s1p file as a reference trace. LoadMenuPower and LoadMenuFreq fill CurrentMenu with
 * twelve strings and a set of delegates, pass it to LoadMenu, then call their button handler,
 * which binds CurrentMenu.EnterFunction and KnobFunction to the setters for the chosen parameter
 * and shows its value in txtParamEdit. VNA_LoadFile drives the file path: LoadFileS11 parses the
 * text into frequency, magnitude and phase triplets, LoadFrequencyS11 and the LOGMAG converters
 * pick the columns they need, and FitFilePointsToTable stretches the pairs to the frequency table.
 * A loop then turns each pair into a point of plotter1.YrefList for the selected trace's format
 * and measurement. Finally the sweep point count and start/stop frequencies are brought in line
 * with the file and the plot is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Numerics;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using System.Globalization;
using System.Diagnostics;

namespace VECTOR
{
    public partial class VnaForm : Form, IRemoteCmd
    {
        //++++++++++++++++Button Trace Menu+++++++++++++++++++++++
        private int MenuSaveButton(int SelectedParameter)
        {
            // SelectedButton records the pressed key; buttons 4 and 5, and any other value, reach
            // the default case and do nothing else.
            SelectedButton = SelectedParameter;
            switch (SelectedParameter)
            {
                case 1:
                    // Case 1 refreshes the trace button text before SaveGraphics, case 2 calls
                    // SaveTrace without that refresh, and case 3 refreshes the text but does not
                    // call StartOSK1.
                    StartOSK1(true);
                    UpdateTraceButtonText();
                    SaveGraphics();
                    break;
                case 2:
                    StartOSK1(true);
                    SaveTrace();
                    break;
                case 3:
                    UpdateTraceButtonText();
                    SaveReport();
                    break;
                case 6:
                    // Button 6 leaves this menu for the utility menu, passing 0 as its selected
                    // parameter.
                    LoadMenuUtility(0);
                    break;
                default:
                    break;
            }
            // The result is always 0.
            return 0;
        }

        private void LoadMenuPower(int SelectedParameter)
        {
            labelMM.Text = "POWER";
            DimmedButton(0);  // Unused buttons are dim

            // Strings 1 to 12 are the button texts, button n using strings 2n-1 and 2n, so the
            // current level shows under "Output Level". All six buttons route to MenuPowerButton;
            // slots 24 and 25 bind PowerParamUp and PowerParamDw, slot 20 ManageAssistant, and the
            // remaining delegates return 0.
            CurrentMenu = new Menu(
                   "Output Level",   //1
                   FormatPowerLevel(OutputPower.UiVal),          //2                  
                   "",               //3
                    "",              //4
                    "",              //5
                    "",              //6
                    "",              //7
                    "",              //8
                    "",              //9
                    "",              //10
                    "",              //11
                   "",              //12
                   MenuPowerButton,          //13
                   MenuPowerButton,          //14
                   MenuPowerButton,          //15
                   MenuPowerButton,          //16
                   MenuPowerButton,          //17
                   MenuPowerButton,          //18
                  (y, x) => 0,                                   //19
                  ManageAssistant,                               //20
                  x => 0,                                        //21
                  x => 0,                                        //22
                  x => 0,                                        //23
                  PowerParamUp,                                 //24
                  PowerParamDw,                                 //25
                  x => 0,                                        //26
                  x => 0,                                        //27
                  x => 0                                         //28
                    );

            // CurrentMenu must be assigned and loaded before MenuPowerButton runs, because the
            // handler writes EnterFunction and KnobFunction into CurrentMenu.
            LoadMenu(CurrentMenu);
            MenuPowerButton(SelectedParameter);
            SelectedMenu = MenuList.POWER;
        }

        int MenuPowerButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;
            // Focus moves to the edit box so typed input and the SelectAll below act on it.
            ActiveControl = txtParamEdit;

            switch (SelectedParameter)
            {
                case 1:
                    
                    lblParamName.Text = "Output Level";
                    txtParamEdit.Text = FormatPowerLevel(OutputPower.UiVal); 
                    // Until another button rebinds them, a typed entry goes to SetPowerLevel and
                    // the knob goes to SetPowerLevelIncr.
                    CurrentMenu.EnterFunction = SetPowerLevel;     //Affectation Function
                    CurrentMenu.KnobFunction = SetPowerLevelIncr;
 
                    SetButtonUnderline(SelectedParameter);
                    break;               
                default:
                    // Any other button blanks the name and value fields but leaves EnterFunction
                    // and KnobFunction bound as they were.
                    lblParamName.Text = "";
                    txtParamEdit.Text = "";
                    break;
            }

            // A selection already present is kept; otherwise the whole value is selected so the
            // next keystroke replaces it.
            if (txtParamEdit.SelectionLength == 0)
            {
                txtParamEdit.SelectAll();
            }
            
            return 0;
        }

        //+++++++++ Button FREQUENCY Menu+++++++++++++++
        private void LoadMenuFreq(int SelectedParameter)
        {
            labelMM.Text = "FREQUENCY";
            DimmedButton(0);  // Unused buttons are dim

            // Button 5 is "Default" (string 9) and button 6 is "Span Min" (string 11); all six
            // buttons go to MenuFreqButton. Unlike the power menu, slot 26 binds
            // EnterFreqIncrStep, and slots 24 and 25 bind FreqParamUp and FreqParamDown.
            CurrentMenu = new Menu(
                   "Start Freq.",   //1
                   string.Format("{0}MHz", StartFrequency.UiVal.ToString(FREQ_FORMAT)),          //2                  
                   "Stop Freq.",               //3
                    string.Format("{0}MHz", StopFrequency.UiVal.ToString(FREQ_FORMAT)),              //4
                   "Center Freq.",               //5
                    string.Format("{0}MHz", CenterFrequency.UiVal.ToString(FREQ_FORMAT)),              //6
                   "Freq. Span",               //7
                    string.Format("{0}MHz", FrequencySpan.UiVal.ToString(FREQ_FORMAT)),              //8
                   "Default",    //9
                    "",              //10
                   "Span Min",   //11
                    "",              //12
                   MenuFreqButton,          //13
                   MenuFreqButton,          //14
                   MenuFreqButton,          //15
                   MenuFreqButton,          //16
                   MenuFreqButton,          //17
                   MenuFreqButton,          //18
                  (y, x) => 0,              //19
                  ManageAssistant,          //20
                  x => 0,                   //21
                  x => 0,                   //22
                  x => 0,                   //23
                  FreqParamUp,              //24
                  FreqParamDown,            //25
                  EnterFreqIncrStep,        //26
                  x => 0,                   //27
                  x => 0                    //28
                    );

            LoadMenu(CurrentMenu);
            // As in the power menu, the handler runs after LoadMenu because it writes into
            // CurrentMenu.
            MenuFreqButton(SelectedParameter);
            SelectedMenu = MenuList.FREQ;
        }

        int MenuFreqButton(int SelectedParameter)
        {
            // StartF and StopF are only used by button 6.
            double StartF = 0.0;
            double StopF = 0.0;
            SelectedButton = SelectedParameter;
            ActiveControl = txtParamEdit;

            switch (SelectedParameter)
            {
                case 1:
                    // SetIncrFlg chooses whether the field shows the value or its increment step;
                    // the Enter and knob bindings below are the same in either mode.
                    if (!SetIncrFlg)
                    {
                        lblParamName.Text = "Start Freq.";
                        txtParamEdit.Text = string.Format("{0}MHz", StartFrequency.UiVal.ToString(FREQ_FORMAT));
                    } else
                    {
                        lblParamName.Text = "Start Freq. Step";
                        txtParamEdit.Text = string.Format("{0}MHz", StartFrequency.IncrStep.ToString(FREQ_FORMAT));
                    }
                        CurrentMenu.EnterFunction = SetFreqStart;              //Affectation de la fonction 
                        CurrentMenu.KnobFunction = SetFreqStartIncr;
                        SetButtonUnderline(SelectedParameter);
                    break;

                case 2:
                    if (!SetIncrFlg)
                    {
                        lblParamName.Text = "Stop Freq.";
                        txtParamEdit.Text = string.Format("{0}MHz", StopFrequency.UiVal.ToString(FREQ_FORMAT));
                    } else
                    {
                        lblParamName.Text = "Stop Freq. Step";
                        txtParamEdit.Text = string.Format("{0}MHz", StopFrequency.IncrStep.ToString(FREQ_FORMAT));
                    }
                    CurrentMenu.EnterFunction = SetFreqStop;              //Affectation de la fonction 
                    CurrentMenu.KnobFunction = SetFreqStopIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;

                case 3:
                    if (!SetIncrFlg)
                    {
                        lblParamName.Text = "Step Freq.";
                        txtParamEdit.Text = string.Format("{0}MHz", CenterFrequency.UiVal.ToString(FREQ_FORMAT));
                    }
                    else
                    {
                        lblParamName.Text = "Center Freq. Step";
                        txtParamEdit.Text = string.Format("{0}MHz", CenterFrequency.IncrStep.ToString(FREQ_FORMAT));
                    }
                    CurrentMenu.EnterFunction = SetFreqCenter;              //Affectation de la fonction 
                    CurrentMenu.KnobFunction = SetCenterFreqIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;

                case 4:
                    if (!SetIncrFlg)
                    {
                        lblParamName.Text = "Freq. Span";
                        txtParamEdit.Text = string.Format("{0}MHz", FrequencySpan.UiVal.ToString(FREQ_FORMAT));
                    }
                    else
                    {
                        lblParamName.Text = "Freq. Span Step";
                        txtParamEdit.Text = string.Format("{0}MHz", FrequencySpan.IncrStep.ToString(FREQ_FORMAT));
                    }
                    CurrentMenu.EnterFunction = SetFreqSpan;              //Affectation de la fonction 
                    CurrentMenu.KnobFunction = SetFreqSpanIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;

                case 5:                     
                    // Default rebuilds the menu with button 1 selected, so MenuFreqButton(1) runs
                    // again inside this call and the labels show the restored values before
                    // markers are re-indexed and the plot is reset.
                    SetFrequenciesDefaultValue();
                    LoadMenuFreq(1);
                    UpdateMkFreqIdx();                     
                    InitPlot(true);
                    ChkActiveMkFreq();                   
                    break;

                case 6:    // Span min f = SweepPointN.UiVal * MinimumSpan;
                    // The minimum span grows with the point count: 201 points with a MinimumSpan
                    // of 0.001 give a span of 0.201.
                    FrequencySpan.UiVal = SweepPointN.UiVal * MinimumSpan;
                    // CheckSpanFrequency runs before start and stop are derived, so they use the
                    // span as checked.
                    CheckSpanFrequency();                    
                    // Start and stop are placed around the unchanged center: center 100 with span
                    // 0.2 gives start 99.9 and stop 100.1.
                    StartF = CenterFrequency.UiVal - FrequencySpan.UiVal / 2;
                    StopF = CenterFrequency.UiVal + FrequencySpan.UiVal / 2;
                    StartFrequency.UiVal = StartF;
                    StopFrequency.UiVal = StopF;
                    // The menu is rebuilt with the span button selected so its label shows the new
                    // span.
                    LoadMenuFreq(4);
                    UpdateMkFreqIdx();                    
                    InitPlot(true);
                    ChkActiveMkFreq();                                      
                    break;
                default:
                    break;
            }

            // Same selection rule as in MenuPowerButton.
            if (txtParamEdit.SelectionLength == 0)
            {
                txtParamEdit.SelectAll();
            }

            return 0;
        }
        //+++++++++Fin Button FREQUENCY Menu+++++++++++++++

        //+++++++++ Button Preset Menu+++++++++++++++
        private void LoadMenuPreset(int SelectedParameter)
        {
            labelMM.Text = "PRESET";
            DimmedButton(0);  // Unused buttons are dim

            CurrentMenu = new Menu(
                   "Load",   //1
                   "",          //2                  
                    "Save",               //3
                    "",              //4
                    "",               //5
                    "",              //6
                    "",               //7
                    "",              //8
                    "",    //9
                    "",              //10
                    "- Back -",               //11
                    "",              //12
                   MenuPresetButton,          //13
                   MenuPresetButton,          //14
                   MenuPresetButton,          //15
                   MenuPresetButton,          //16
                   MenuPresetButton,          //17
                   MenuPresetButton,          //18
                  (y, x) => 0,                //19
                  ManageAssistant,          //20
                  x => 0,                   //21
                  x => 0,                   //22
                  x => 0,                   //23
                  x => 0,            //24
                  x => 0,                   //25
                  x => 0,        //26
                  x => 0,                   //27
                  x => 0                    //28
                    );

            SelectedMenu = MenuList.SAVE;
            LoadMenu(CurrentMenu);
            // No button is preselected here: the underline, parameter name and value are cleared
            // and focus goes to the name label.
            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        int MenuPresetButton(int SelectedParameter)
        {
            // Buttons 1, 2 and 6 act; every other value does nothing and the result is always 0.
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

                default:
                    break;
            }
            return 0;
        }
        //--------------------- VNA_LoadFile -----------------------------------------
        // Opens the file to load 
        private int VNA_LoadFile()
        {
            // Returns 0 after a load, -2 when the dialog is cancelled, and -1 when the frequency
            // read returns null or any later step throws, in which case the exception text is
            // shown.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.InitialDirectory = DefaultTraceDir ;
            // Only .s1p files are offered; RestoreDirectory puts the current directory back after
            // the dialog closes.
            openFileDialog1.Filter = "s1p files (*.s1p)|*.s1p";
            openFileDialog1.FilterIndex = 1;           
            openFileDialog1.RestoreDirectory = true;

            try
            {
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // TraceSelected counts from 1, the trace vectors from 0.
                    int trace = TraceSelected - 1;
                    // VnaMode is switched before the file is read, so it stays FromFile when the
                    // -1 return below is taken.
                    VnaMode = VNAMode.FromFile;
                    float[] data;

                    // This pass keeps only the frequency column; the file is parsed again below
                    // for the value columns.
                    data = LoadFrequencyS11 (openFileDialog1.FileName);
                    if (data == null)
                        return -1;

                    // Start and stop come from the first and last rows, not from a minimum and
                    // maximum, so the span is positive only when rows are in ascending frequency;
                    // dividing by freqDivisor brings file units to the units of MinFreq and
                    // MaxFreq.
                    numberOfPointsFromFile = (uint)data.Length;
                    StartFrequencyFromFile = data[0] / freqDivisor;
                    StopFrequencyFromFile = data[data.Length - 1] / freqDivisor;
                    FrequencySpanFromFile = StopFrequencyFromFile - StartFrequencyFromFile;
                    
                    // Generate the frequency table
                    FreqTable = GenerateFreqTableFromFile();
                                        
                    // Smith traces get real/imaginary pairs; all other formats get linear
                    // magnitude and phase in radians, interleaved.
                    if (TraceFormatVector[trace] == TraceFormat.Smith)
                    {
                        data = LoadDataS11FileLOGMAGtoComplex(openFileDialog1.FileName);
                    }
                    else
                    {
                        data = LoadDataS11FileLOGMAGtoLinRAD(openFileDialog1.FileName);
                    }
                    // After this call data holds exactly two floats per FreqTable entry, whatever
                    // the file's row count.
                    data = FitFilePointsToTable(data, FreqTable.Length);

                    // Initialize display
                    InitPlotFromFile(true);
                    // skip is the index of the first float the loop reads: 0 starts at the first
                    // magnitude (or real part), 1 starts at the first phase, which Phase and Delay
                    // use except when the measurement is Z.
                    int first = 0;
                    int skip = 0;
                    if (TraceFormatVector[trace] == TraceFormat.LogMag ||
                        TraceFormatVector[trace] == TraceFormat.LinMag ||
                        TraceFormatVector[trace] == TraceFormat.Smith ||
                        TraceFormatVector[trace] == TraceFormat.SWR ||
                        TraceFormatVector[trace] == TraceFormat.Real ||
                        TraceFormatVector[trace] == TraceFormat.Imm)
                        skip = first;
                    if (TraceFormatVector[trace] == TraceFormat.Phase ||
                        TraceFormatVector[trace] == TraceFormat.Delay)
                    {
                        if (TraceMeasVector[trace] == TraceMeas.Z)
                            skip = first;
                        else
                            skip = first + 1;

                    }
                    // One reference point per FreqTable entry. The loop reads up to data[2 *
                    // FreqTable.Length - 1], which FitFilePointsToTable has filled.
                    plotter1.YrefList[trace] = new BasicCplx[FreqTable.Length];
                    // The unwrapped phase is computed only for Delay, once before the loop, and
                    // ToGroupDelay reads it at each index i.
                    float[] unwraped = new float[0];
                    if (TraceFormatVector[trace] == TraceFormat.Delay)
                        unwraped = UnwrapPhase(ref data, FreqTable.Length, 2, skip, false);
                    for (int i = 0; i < plotter1.YrefList[trace].Length; i++)
                    {
                        // Each point starts at zero; format and measurement combinations with no
                        // branch below, such as SWR under Z, stay at zero.
                        plotter1.YrefList[trace][i]= new BasicCplx(0, 0);
                        if (TraceMeasVector[trace] != TraceMeas.Z)
                        {
                            if (TraceFormatVector[trace] == TraceFormat.LogMag)
                            {
                                // LogMag stores the converted magnitude in Real and keeps the
                                // phase in radians in Imag.
                                plotter1.YrefList[trace][i].Real = ToLogMag(data[skip]);
                                plotter1.YrefList[trace][i].Imag = data[skip + 1];
                            }
                            if (TraceFormatVector[trace] == TraceFormat.Phase)
                            {
                                // With skip starting at 1, data[skip] here is the phase of pair i.
                                plotter1.YrefList[trace][i].Real = RadianToDegree(data[skip]);
                            }
                            if (TraceFormatVector[trace] == TraceFormat.SWR)
                            {
                                // SWR stores the converted magnitude in Real and the radian phase
                                // in Imag.
                                plotter1.YrefList[trace][i].Real = ToVSWR(data[skip]);
                                plotter1.YrefList[trace][i].Imag = data[skip +1];
                            }
                            if (TraceFormatVector[trace] == TraceFormat.Delay)
                            {
                                // ToGroupDelay's result is multiplied by 10^9, so 2.5e-9 is stored
                                // as 2.5; Imag keeps the phase in degrees.
                                double res = 0;
                                ToGroupDelay(i, ref FreqTable, ref unwraped, out res);
                                plotter1.YrefList[trace][i].Real = res * 1000000000;
                                plotter1.YrefList[trace][i].Imag = RadianToDegree(data[skip]);
                            }
                            if (TraceFormatVector[trace] == TraceFormat.Smith)
                            {
                                // Smith stores the complex pair exactly as read.
                                plotter1.YrefList[trace][i].Real = data[skip];
                                plotter1.YrefList[trace][i].Imag = data[skip + 1];
                            }
                            if (TraceFormatVector[trace] == TraceFormat.LinMag)
                            {
                                plotter1.YrefList[trace][i].Real = data[skip];
                            }
                            if (TraceFormatVector[trace] == TraceFormat.Real)
                            {
                                plotter1.YrefList[trace][i].Real = ToReal(data[skip], data[skip + 1]);
                            }
                            if (TraceFormatVector[trace] == TraceFormat.Imm)
                            {
                                plotter1.YrefList[trace][i].Real = ToImag(data[skip], data[skip + 1]);
                            }
                            // Moves to the next pair; for Phase and Delay skip stays on the phase
                            // slot, ending at 2 * FreqTable.Length - 1.
                            skip = skip + 2;

                        }
                        else
                        {
                            // Under Z skip always starts at 0, so both floats of the pair go to
                            // ToZ; only LinMag, Phase, Real and Imm fill the point.
                            Complex cmppoint = ToZ(data[skip], data[skip + 1], false);
                            if (TraceFormatVector[trace] == TraceFormat.LinMag)
                            {
                                plotter1.YrefList[trace][i].Real = cmppoint.Magnitude;
                                plotter1.YrefList[trace][i].Imag = cmppoint.Phase;
                            }
                            if (TraceFormatVector[trace] == TraceFormat.Phase)
                            {
                                // Phase under Z puts degrees in Real and the magnitude in Imag,
                                // the reverse of LinMag's layout.
                                plotter1.YrefList[trace][i].Imag = (cmppoint.Magnitude);
                                plotter1.YrefList[trace][i].Real = RadianToDegree(Convert.ToSingle(cmppoint.Phase));
                            }
                            if (TraceFormatVector[trace] == TraceFormat.Real)
                            {
                                plotter1.YrefList[trace][i].Real = cmppoint.Real;
                                plotter1.YrefList[trace][i].Imag = cmppoint.Imaginary;
                            }
                            if (TraceFormatVector[trace] == TraceFormat.Imm)
                            {
                                // Imm puts the imaginary part in Real and the real part in Imag,
                                // the reverse of the Real format.
                                plotter1.YrefList[trace][i].Imag = cmppoint.Real;
                                plotter1.YrefList[trace][i].Real = cmppoint.Imaginary;
                            }
                            skip = skip + 2; 
                        }
                    }
                    // The trace is switched to show the reference just built.
                    TraceDisplayModeVector[trace] = TraceDisplayMode.Reference;


                    // The sweep count is rounded to a preset, as the reference was fitted to.
                    uint nb = FindNumberPoinS11fromfile();
                    // The preset chosen may differ from the file's row count, in which case the
                    // user is told of the change.
                    if (nb != SweepPointN.UiVal)
                    {
                        string ok = "The number of Sweep Point will be changed from " + SweepPointN.UiVal.ToString() + " to " + nb.ToString();
                        // With only an OK button the box offers no way to decline, and Escape also
                        // returns OK, so the new point count is applied once it is dismissed.
                        if (MessageBox.Show(ok, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning) == DialogResult.OK)
                        {
                            SweepPointN.UiVal = (int)nb;
                            ReCalcSweepTime();
                        }
                    }

                    // Floats are compared exactly, so any difference at all between file and
                    // current limits triggers the change.
                    if (StartFrequencyFromFile != StartFrequency.UiVal || StopFrequencyFromFile != StopFrequency.UiVal)
                    {
                        string ok = "Start/Stop Frequencies will be changed from " + string.Format("{0}MHz", StartFrequency.UiVal.ToString(FREQ_FORMAT)) + "/" + string.Format("{0}MHz", StopFrequency.UiVal.ToString(FREQ_FORMAT)) + " to " + string.Format("{0}MHz", StartFrequencyFromFile.ToString(FREQ_FORMAT)) + "/" + string.Format("{0}MHz", StopFrequencyFromFile.ToString(FREQ_FORMAT));
                        if (MessageBox.Show(ok, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning) == DialogResult.OK)
                        {
                            StartFrequency.UiVal = StartFrequencyFromFile;
                            StopFrequency.UiVal = StopFrequencyFromFile;
                            // CheckStartFrequency runs before center and span are derived: start 1
                            // and stop 101 give center 51 and span 100.
                            CheckStartFrequency();
                            CenterFrequency.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal)/2;
                            FrequencySpan.UiVal = StopFrequency.UiVal - StartFrequency.UiVal;
                        }
                    }
                    // The plot is rebuilt a second time because the point count and frequencies
                    // may have changed since the first InitPlotFromFile.
                    SetAutoscale(false);
                    InitPlotFromFile(true);
                    LoadMenuTrace(0);

                }
                else   
                    return -2;
            }
            catch (Exception err)
            {
                // Exceptions from any step, including the readers and the plot setup, end here
                // with -1.
                MessageBox.Show(err.Message, "LoadFile", MessageBoxButtons.OK);

                return -1;
            }

            return 0;
        }
  
        private uint FindNumberPoinS11fromfile()
        {
            // Rounds the file's row count up to the first preset not smaller than it and caps it
            // at the last preset; the scan relies on SweepPointNumberPreset being ascending. With
            // presets 101, 201 and 401: 50 gives 101, 150 gives 201, 201 stays 201 and 600 gives
            // 401.
            uint res = numberOfPointsFromFile;
            for (int i = 0; i < SweepPointNumberPreset.Length; i++)
            {
                // An exact match keeps res, which already holds the row count.
                if (numberOfPointsFromFile == SweepPointNumberPreset[i])
                    break;
                if (numberOfPointsFromFile < SweepPointNumberPreset[i])
                {
                    res = (uint)SweepPointNumberPreset[i];
                    break;
                }
            }
            // The cap is checked separately because no preset in the loop is larger than such a
            // count, so res would otherwise keep the raw count.
            if (numberOfPointsFromFile > SweepPointNumberPreset[SweepPointNumberPreset.Length - 1])
                res = (uint)SweepPointNumberPreset[SweepPointNumberPreset.Length - 1];
            return res;
        }

        /// <summary>
        /// Spreads the file's points (two floats each) over count table points: each takes the
        /// file point at the same place of the span, so a file of any length fills the table.
        /// </summary>
        private static float[] FitFilePointsToTable(float[] pairs, int count)
        {
            // A trailing odd float is ignored; when count is 1 or more, pairs must hold at least
            // one pair or the index below goes out of range.
            int filePoints = pairs.Length / 2;
            float[] fitted = new float[2 * count];
            for (int i = 0; i < count; i++)
            {
                // Index i maps to the file point at the same fraction of the span, rounded half to
                // even: 3 file points onto 5 gives 0, 0, 1, 2, 2, and 5 onto 3 gives 0, 2, 4. A
                // single table point takes the first file point, and a count of 0 gives an empty
                // array.
                int src = count > 1 ? (int)Math.Round((double)i * (filePoints - 1) / (count - 1)) : 0;
                fitted[2 * i] = pairs[2 * src];
                fitted[2 * i + 1] = pairs[2 * src + 1];
            }
            return fitted;
        }

        private float[] LoadFrequencyS11 (string filePath)
        {
            int error;
            // On null, error is 0 for a missing file or any other load failure, and 1 when a
            // frequency is outside MinFreq to MaxFreq.
            double[] data = LoadFileS11(filePath , out error);
            float[] arrayFreqs = null;

            if (data == null)
            {
                switch (error)
                {
                    case 0:
                        MessageBox.Show("Error Loading S11 data from file");
                        break;
                    case 1:
                        string s = string.Format("Error Loading S11 data from file\nFrequency out of range: min frequency {0} MHz, max frequency {1} MHz", MinFreq, MaxFreq);
                        MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                }
                return null;
            }
            
            try
            {
                // An empty array is reported here and leaves arrayFreqs null, so callers see the
                // same null as for a failed load.
                if (data.Length == 0)
                {
                    MessageBox.Show("Error Loading S11 data from file");
                }
                else
                {
                    // LoadFileS11 allocates three slots per data row, so the length divides by 3
                    // exactly and each row gives one frequency.
                    arrayFreqs = new float[data.Length /3];
                    int j = 0;
                    for (int i= 0;  i < data.Length; i += 3)
                    {                        
                        // Column 0 of each triplet is the frequency in file units, before division
                        // by freqDivisor.
                        arrayFreqs[j] = Convert.ToSingle(data[i]);
                        j++;
                    }
                }
            }
            catch (System.Exception except)
            {
                MessageBox.Show("Exception Loading magnitude and phase vectors: " + except.Message);
                arrayFreqs = null;
            }
           
            return arrayFreqs;
        }

        private float[] LoadMagAndPhaseS11(string filePath)
        {            
            int error;            
            double[] data;
            // Same load and null handling as LoadFrequencyS11.
            data = LoadFileS11 (filePath , out error);
            float[] arrMagAndPhase = null;

            if (data == null)
            {
                switch(error)
                {
                    case 0:
                        MessageBox.Show("Error Loading S11 data from file");
                        break;
                    case 1:
                        string s = string.Format ("Error Loading S11 data from file\nFrequency out of range: min frequency {0} MHz, max frequency {1} MHz", MinFreq, MaxFreq);
                        MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                }
                return null;
            }
            try
            {
                if (data.Length == 0)
                {
                    MessageBox.Show("Error Loading S11 data from file");
                }
                else
                {
                    // The result is two blocks, not pairs: all magnitudes first, then all phases,
                    // so 3 rows give m0, m1, m2, p0, p1, p2.
                    arrMagAndPhase = new float[(2* data.Length)/3];
                    int j = 0;
                    for (int i = 0; i < data.Length; i += 3)
                    {
                        arrMagAndPhase[j] = Convert.ToSingle(data[i + 1]);
                        j++;
                    }
                    for (int i = 0; i < data.Length; i += 3)
                    {
                        arrMagAndPhase[j] = Convert.ToSingle(data[i + 2]);
                        j++;
                    }
                }
            }
            catch (System.Exception except)
            {
                MessageBox.Show("Exception Loading magnitude and phase vectors: " + except.Message);
                arrMagAndPhase = null;
            }

            return arrMagAndPhase;
        }
        
        private float[] LoadDataS11FileLOGMAGtoLinRAD(string filePath)
        {            
            int error;            
            double[] data ;
            // Same load and null handling as LoadFrequencyS11.
            data = LoadFileS11(filePath , out error);
            float[] arrdata = null;

            if (data == null)
            {
                switch(error)
                {
                    case 0:
                        MessageBox.Show("Error Loading S11 data from file");
                        break;
                    case 1:
                        string s = string.Format ("Error Loading S11 data from file\nFrequency out of range: min frequency {0} MHz, max frequency {1} MHz", MinFreq, MaxFreq);
                        MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                }
                return null;
            }
            try
            {
                if (data.Length == 0)
                {
                    MessageBox.Show("Error Loading S11 data from file");                    
                }
                else
                {
                    // Output is interleaved, two floats per row, in the order magnitude then phase
                    // that VNA_LoadFile's skip offsets expect.
                    arrdata = new float[(2 * data.Length) / 3];
                    int j = 0;
                    float LogMag = 0;
                    float phase = 0;
                    for (int i = 0; i < data.Length; i += 3)
                    {
                        LogMag = Convert.ToSingle(data[i + 1]);
                        phase = Convert.ToSingle(data[i + 2]);
                        // The dB value is turned into a linear magnitude as RefPositionMax raised
                        // to LogMag/20, and the phase is scaled by PI/RefLevelDegMax into radians.
                        double linMag = System.Math.Pow(RefPositionMax, LogMag/ 20);
                        double linphase = phase * Math.PI / RefLevelDegMax;
                        arrdata[j++] = (float)linMag;
                        arrdata[j++] = (float)linphase;
                    }
                }
            }
            catch (System.Exception except)
            {
                MessageBox.Show("Exception Loading magnitude and phase vectors: " + except.Message);                
                arrdata = null;
            }
          
            return arrdata ;
        }
        /// <summary>
        /// Loads the Logmag dB and return the linear complex number 
        /// </summary>
        private float[] LoadDataS11FileLOGMAGtoComplex(string filePath)
        {
            int error;
            // Same load and null handling as LoadFrequencyS11.
            double[] data = LoadFileS11(filePath, out error);
            float[] arrdata = null;

            if (data == null)
            {
                switch (error)
                {
                    case 0:
                        MessageBox.Show("Error Loading S11 data from file");
                        break;
                    case 1:
                        string s = string.Format("Error Loading S11 data from file\nFrequency out of range: min frequency {0} MHz, max frequency {1} MHz", MinFreq, MaxFreq);
                        MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                }
                return null;
            }
            try
            {
                if (data.Length == 0)
                {
                    MessageBox.Show("Error Loading S11 data from file");
                }
                else
                {
                    arrdata = new float[(2 * data.Length) / 3];
                    int j = 0;
                    float LogMag = 0;
                    float phase = 0;
                    for (int i = 0; i < data.Length; i += 3)
                    {
                        LogMag = Convert.ToSingle(data[i + 1]);
                        phase = Convert.ToSingle(data[i + 2]);
                        // Same magnitude and phase conversion as in LoadDataS11FileLOGMAGtoLinRAD.
                        double linMag = System.Math.Pow(RefPositionMax, LogMag / 20);
                        double linphase = phase * Math.PI / RefLevelDegMax;
                        // The polar value is split into real and imaginary parts, interleaved two
                        // per row for Smith traces.
                        Complex cmpvalue = Complex.FromPolarCoordinates(linMag, linphase);
                        arrdata[j++] = (float)cmpvalue.Real;
                        arrdata[j++] = (float)cmpvalue.Imaginary;
                    }
                }
            }
            catch (System.Exception except)
            {
                MessageBox.Show("Exception Loading magnitude and phase vectors: " + except.Message);
                arrdata = null;
            }

            return arrdata;
        }
        private double[] LoadFileS11(string path, out int error)
        {
            // Returns null with error 0 for a missing file, null with error 1 for an out-of-range
            // frequency, and otherwise three doubles per data row: frequency, magnitude and phase.
            double[] data = null;
            error = 0;
              
            // load
            try
            {
                List<String> lines = new List<String>();

                // A missing file returns null without a message; the callers report it as error 0.
                if (File.Exists(path))
                {
                    using (StreamReader file_reader = new StreamReader(path))
                    {
                        while (file_reader.Peek() >= 0)
                        {
                            lines.Add(file_reader.ReadLine());
                        }
                    }
                }
                else
                    return data;

                // A data row is any non-empty line without '!' or '#'; a line of only spaces still
                // counts and takes three slots.
                int cntLines = 0;
                foreach (string l in lines)
                    if (l.IndexOf('!') < 0 && l.IndexOf('#') < 0 && l != "")
                        cntLines++;

                data = new double[cntLines * 3];

                NumberStyles styles = NumberStyles.Float;
                // The en-US culture fixes '.' as the decimal separator whatever the system culture
                // is, and NumberStyles.Float allows a sign, exponent and leading or trailing white
                // space.
                CultureInfo provider = CultureInfo.CreateSpecificCulture("en-US");
                String before_spaces = "";
                string line = "";
                double number = 0.0;
                int index_data = 0;
                int header = 0;
                int end = 0;
                // The limits are scaled into file units so raw frequencies can be compared
                // directly.
                double min = MinFreq * freqDivisor ;
                double max = MaxFreq * freqDivisor ;
                // Slots whose text fails to parse keep 0.
                Array.Clear(data, 0, data.Length);
                for (int i = 0; i < lines.Count; i++)
                {
                    header = 0;
                    line = lines[i];
                    // Any line holding '!' or '#' anywhere is skipped whole, including the
                    // Touchstone option line, so its unit and format settings are not applied.
                    if (line.IndexOf('!') >= 0 || line.IndexOf('#') >= 0)
                        continue;
                    if (line == "")
                        continue;

                    // Two passes split off the first two columns; whatever remains is parsed as
                    // the third column after the loop.
                    while (header < 2)
                    {
                        // The separator is whichever comes first of a tab or two spaces; columns
                        // separated by single spaces are not split.
                        int f1 = line.IndexOf("  ");
                        int f2 = line.IndexOf("\t");
                        if (f1 != -1 && f2 != -1)
                        {
                            if (f1 < f2)
                                end = f1;
                            else
                                end = f2;
                        }
                        else if (f1 == -1 && f2 != -1)
                        {
                            end = f2;
                        }
                        else if (f1 != -1 && f2 == -1)
                        {
                            end = f1;
                        }
                        else
                        {
                            end = -1;
                        }
                        // When no separator is found the pass writes nothing and index_data does
                        // not advance, so such a line fills fewer than three slots.
                        if (end != -1)
                        {
                            before_spaces = line.Substring(0, end);
                            if (double.TryParse(before_spaces, styles, provider, out number))
                            {
                                // Only the first column, the frequency, is range-checked, and only
                                // when it parses.
                                if ((number < min || number > max) && header == 0)
                                {
                                    error = 1;
                                    return null;
                                }

                                data[index_data] = number;
                            }
                            // The index advances even when parsing fails, keeping later columns in
                            // their slots.
                            index_data += 1;
                            // Only one character after the separator is cut, so with two spaces
                            // the rest starts with a space, which NumberStyles.Float accepts. For
                            // "1000000  -3.5  45" the passes yield 1000000 and " -3.5", and " 45"
                            // is parsed as the last column.
                            before_spaces = line.Substring(end + 1, line.Length - end - 1);
                            line = before_spaces;
                        }
                        header += 1;
                    }

                    // The remainder is the third column; it is stored only if it parses, but its
                    // slot is always consumed.
                    if (double.TryParse(line, styles, provider, out number))
                        data[index_data] = number;
                    index_data += 1;

                }
              }

            catch (System.Exception err)
            {
                // The array returned here may be null or only partly filled, depending on where
                // the exception occurred.
                MessageBox.Show("Exception Loading S11 data from file: " + err.Message);
                return data;
            }

            return data;
        }
        }
    }
