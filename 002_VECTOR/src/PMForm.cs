/*
 * Turns text from a USB power sensor into power readings, runs a two-buffer trigger capture, and
 * keeps the min/average/max labels and the plot current. Decode_StreamDati parses streamed samples
 * and either plots them at once (mode 0) or feeds them into the trigger logic (modes 1 and 2).
 * After a capture, TrovaMaxDopoTrigger places a marker on the peak. DecodeUSB_PM_Cmd handles
 * single command replies. timer2_Tick refreshes the labels only when a value has changed. The many
 * *Cb wrappers let the sensor thread and the timer update controls through Form.Invoke on the UI
 * thread.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using FTD2XX_NET;

using System.Text;
using System.Globalization;

using System.Media;

using System.Drawing;
using System.Net.Sockets;

namespace VECTOR
{
    public partial class PMForm : Form, IRemoteCmd
    {
        /// <summary>
        /// Splits the chunk on ';' and handles 7-character words as power samples and 3-character
        /// words as the stream on/off state. A trailing fragment is carried in datalast to the next
        /// call. For a sample word, characters 2..6 are an integer in hundredths: "-1234" gives
        /// -12.34. OffsetPWR is then added, and Relative is subtracted when relative mode is on.
        /// </summary>
        private void Decode_StreamDati(string indata)
        {
            if (WaitReport) return;     // non aggiorno i dati quando appare la finestra del report
            double powdbm;
            string[] words = indata.Split(';');
            // Rebuilds a sample split across two chunks. If the last call kept "ab12" (4 chars)
            // and this chunk starts "345;", the first word becomes "ab12345", 7 characters, and is
            // parsed normally. Only a first word shorter than 8 characters gets the prefix.
            if (datalast != "" && words[0].Length < 8) words[0] = datalast + words[0];
            for (int i = 0; i < words.Length; i++)
            {
                // As soon as acquisition leaves ReadPower, the rest of the chunk is dropped.
                // datalast is still updated after the loop.
                if (PMThreadCurrentStatus != PMThreadStatus.ReadPower) break;
                if (words[i] != "" && words[i].Length == 7)
                {
                    try
                    {
                        // A word whose characters 2..6 do not parse as an integer is skipped by
                        // the catch; it neither counts nor plots.
                        powdbm = Convert.ToInt32(words[i].Substring(2, 5)) / 100.0;
                        powdbm += OffsetPWR.UiVal;
                        if (RelativeEnabled) powdbm -= Relative.UiVal;
                    }
                    catch { powdbm = 0.0; continue; }

                    // Runs once for every parsed sample, before the mode-specific handling below.
                    CalcMin_AVG_Max();
                    // Modes 1 and 2 both capture around a trigger. After a capture, mode 2 re-arms
                    // and swaps buffers, while mode 1 stops.
                    if (ModeWork == 2 || ModeWork == 1) // trigger
                    {
                        if (!TriggerFind)
                        {
                            // Arming phase. The signal must first sit on the non-firing side of
                            // the level (at or above it for Down, at or below it for Up). Only
                            // after that can a crossing fire, so a level that is already held does
                            // not trigger straight away.
                            if (WhaitNewTrig)
                            {
                                if (TrigDir == IncrDirection.Down)
                                {
                                    if (powdbm >= TrigLevel.UiVal)
                                        WhaitNewTrig = false;
                                }
                                else
                                {
                                    if (powdbm <= TrigLevel.UiVal)
                                        WhaitNewTrig = false;
                                }
                            }
                            else
                            {
                                if (TrigDir == IncrDirection.Down)
                                {
                                    if (powdbm < TrigLevel.UiVal)
                                    {
                                        // Sets how many samples to collect after the trigger. The
                                        // window of PlotPointN-1 samples is split into NbufferGr
                                        // parts (integer division), and the parts left after the
                                        // pre-trigger share are counted. With PlotPointN 101,
                                        // NbufferGr 10 and pre-trigger 2, this gives
                                        // (100/10)*(10-2) = 80.
                                        TrigCounterIndex = (((PlotPointN - 1)/NbufferGr) * (NbufferGr - Trig_PreTrigIndex.UiVal));
                                        TriggerFind = true;
                                        TrigValue = powdbm;
                                    }
                                }
                                else
                                {
                                    if (powdbm > TrigLevel.UiVal)
                                    {
                                        TrigCounterIndex = (((PlotPointN - 1)/NbufferGr)*(NbufferGr - Trig_PreTrigIndex.UiVal));
                                        TriggerFind = true;
                                        TrigValue = powdbm;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Counts down post-trigger samples. The capture happens when the
                            // counter reaches zero.
                            TrigCounterIndex--;
                            if (TrigCounterIndex == 0)
                            {
                                // Records the ring write position at the moment of capture for the
                                // buffer being closed.
                                TrigPnt_event[indexMEMtrigbuff] = TrigPnt_buffer[indexMEMtrigbuff];
                                int OldIndxIdx = 0;
                                // Copies the last PlotPointN samples before the write pointer into
                                // the plot, oldest first. A negative offset wraps to the end of
                                // the ring, measured from Length-1 because the pointer wraps
                                // there. With Length 1000, pointer 10 and N 20, idx 0..9 read
                                // slots 989..998 and idx 10..19 read slots 0..9.
                                for (int idx = 0; idx < PlotPointN; idx++)
                                {
                                    if (TrigPnt_buffer[indexMEMtrigbuff] - PlotPointN + idx >= 0)
                                    {
                                        powdbm = TrigMEMbuffer[indexMEMtrigbuff][TrigPnt_buffer[indexMEMtrigbuff] - PlotPointN + idx];
                                        OldIndxIdx = idx;
                                    }
                                    else
                                    {
                                        powdbm = TrigMEMbuffer[indexMEMtrigbuff][TrigMEMbuffer[indexMEMtrigbuff].Length - 1 + TrigPnt_buffer[indexMEMtrigbuff] - PlotPointN + idx];
                                    }
                                    // The ring holds dBm values. They are converted to the watt
                                    // trace unit only for plotting and for TrigPlotBuffer.
                                    if (TracePwrUnitsVector == TracePwrUnits.mWatt || TracePwrUnitsVector == TracePwrUnits.Watt)
                                    {
                                        double power_mW = ConvertTomW(powdbm);
                                        CalculatePowerWatt(ref power_mW);
                                        powdbm = power_mW;
                                    }
                                    plotterPM.AddData(powdbm);
                                    if (CntAddPwr < PlotPointN) CntAddPwr++;
                                    // Keeps a per-buffer copy of the displayed window. The length
                                    // check guards a TrigPlotBuffer shorter than PlotPointN.
                                    if ((idx < TrigPlotBuffer[indexMEMtrigbuff].Length)) TrigPlotBuffer[indexMEMtrigbuff][idx] = powdbm;

                                }
                                // Mode 2 re-arms straight away. indexMEMtrigbuff alternates 0,1,
                                // and the new buffer's pointers are zeroed, so the buffer just
                                // captured is left untouched.
                                if (ModeWork == 2)
                                {
                                    TrovaMaxDopoTrigger();
                                    WhaitNewTrig = true;
                                    TriggerFind = false;

                                    TrigEvent = true;
                                    indexMEMtrigbuff++;
                                    indexMEMtrigbuff %= 2;
                                    TrigPnt_buffer[indexMEMtrigbuff] = 0;
                                    TrigPnt_event[indexMEMtrigbuff] = 0;
                                }
                                else
                                {
                                    // Mode 1 captures once. The break abandons the rest of the
                                    // chunk, and the sample is not stored in the ring.
                                    LblTrigVisibleCb(false);
                                    TrigEvent = true;
                                    StopTrig();
                                    TrovaMaxDopoTrigger();
                                    break;
                                }
                            }
                        }
                        // In trigger modes every sample is written into the active ring if it has
                        // been allocated. The pointer returns to 0 on reaching Length-1, so the
                        // last slot is never written.
                        if (TrigMEMbuffer[indexMEMtrigbuff] != null)
                        {
                            TrigMEMbuffer[indexMEMtrigbuff][TrigPnt_buffer[indexMEMtrigbuff]++] = powdbm;
                            if (TrigPnt_buffer[indexMEMtrigbuff] >= TrigMEMbuffer[indexMEMtrigbuff].Length - 1)
                                TrigPnt_buffer[indexMEMtrigbuff] = 0;
                        }
                    }
                    // Free-run mode: each sample goes straight to the status readout and the plot.
                    // Watt units are converted first, and the autoscale check may run.
                    if (ModeWork == 0)
                    {
                        if (TracePwrUnitsVector == TracePwrUnits.dBm || TracePwrUnitsVector == TracePwrUnits.dB) // dBm
                        {
                            AddPowerdBm(powdbm);
                        }
                        else if (TracePwrUnitsVector == TracePwrUnits.mWatt || TracePwrUnitsVector == TracePwrUnits.Watt)
                        {
                            double power_mW = ConvertTomW(powdbm);
                            if (AutoSetWscale) VerifyAutoscale(power_mW);
                            AddPowerWatt(ref power_mW);
                            powdbm = power_mW;
                        }

                        plotterPM.AddData(powdbm);
                        // CntAddPwr counts samples added since InitPlot reset it, and never goes
                        // past PlotPointN.
                        if (CntAddPwr < PlotPointN) CntAddPwr++;
                    }

                }
                else if (words[i] != "" && words[i].Length == 3)
                {
                    // A 3-character word sets the stream state from its third character: '0' means
                    // off, any other character means on.
                    if (words[i].Substring(2, 1) == "0") StreamDatiActive = false;
                    else StreamDatiActive = true;
                }
            }
            // A last word of 1 to 6 characters is kept as an incomplete fragment for the next
            // call. An empty or longer last word clears the carry.
            if (words[words.Length - 1].Length > 0 && words[words.Length - 1].Length < 7) datalast = words[words.Length - 1];
            else datalast = "";
        }

        /// <summary>
        /// After a capture, marker 0 is moved to the trace maximum and made the only selected
        /// marker. Its value is then shown as the main reading. The value is in the trace units;
        /// for the watt units it is taken to mW for display.
        /// </summary>
        private void TrovaMaxDopoTrigger()
        {
            double power_mW = 0.0f;
            // Deselects every other enabled marker so that marker 0 alone is selected before the
            // peak search.
            SelectedMarker = 1;
            markers[0].Enabled = true;
            for (int i = 1; i < 8; i++)
            {
                if (markers[i].Enabled)
                {
                    markers[i].Selected = false;
                }
            }
            markers[0].Selected = true;
            FindMaxMK(0);
            power_mW = markers[0].AbscissaValue;
            if (TracePwrUnitsVector == TracePwrUnits.dBm || TracePwrUnitsVector == TracePwrUnits.dB) // dBm
            {
                AddPowerdBm(power_mW);
            }
            else if (TracePwrUnitsVector == TracePwrUnits.mWatt || TracePwrUnitsVector == TracePwrUnits.Watt)
            {
                if (TracePwrUnitsVector == TracePwrUnits.Watt) power_mW *= 1000.0;
                if (AutoSetWscale) VerifyAutoscale(power_mW);
                AddPowerWatt(ref power_mW);
            }
            // Marker positions and the plot are refreshed here because in trigger modes
            // timer2_Tick does not redraw the plot.
            SetMksInMainLoop();
            RefreshPlotCb();
        }
        /// <summary>
        /// Picks scale 2 or scale 1 from the running average PWRavg converted to mW, not from the
        /// single reading passed in. For example, an average of 100 mW after conversion is above 90
        /// and selects scale 2 unless the units are already Watt.
        /// </summary>
        private void VerifyAutoscale(double val)
        {
            // In trigger modes 1 and 2 the scale is left as it is.
            if (ModeWork == 2 || ModeWork == 1) return; // sono in trigger auto o trigger manuale
            double power_mW = ConvertTomW(this.PWRavg);
            if (power_mW > 90)
            {
                if (TracePwrUnitsVector != TracePwrUnits.Watt)
                {
                    InitNewScale(2);
                    // The unit label is set from TracePwrUnitsVector as it stands after
                    // InitNewScale has run.
                    switch (TracePwrUnitsVector)
                    {
                        case TracePwrUnits.dBm:
                            DisplayMeasUnitsCb("dBm");
                            break;

                        case TracePwrUnits.mWatt:
                            DisplayMeasUnitsCb("mW");
                            break;

                        case TracePwrUnits.dB:
                            DisplayMeasUnitsCb("dB");
                            break;

                        case TracePwrUnits.Watt:
                            DisplayMeasUnitsCb("W");
                            break;
                        default:
                            break;
                    }
                }
            }
            else 
            {
                // At or below 90 mW the scale is switched only when the units are not already
                // mWatt.
                if (TracePwrUnitsVector != TracePwrUnits.mWatt)
                {
                    InitNewScale(1);
                    switch (TracePwrUnitsVector)
                    {
                        case TracePwrUnits.dBm:
                            DisplayMeasUnitsCb("dBm");
                            break;

                        case TracePwrUnits.mWatt:
                            DisplayMeasUnitsCb("mW");
                            break;

                        case TracePwrUnits.dB:
                            DisplayMeasUnitsCb("dB");
                            break;

                        case TracePwrUnits.Watt:
                            DisplayMeasUnitsCb("W");
                            break;
                        default:
                            break;
                    }
                }
            }
        }  

        /// <summary>
        /// Runs only when PMselect is 1. Each of min, average and max is redrawn only if it differs
        /// from the value cached in its *Old field, so an unchanged reading costs no label update.
        /// A value at or below RefLevel_dBm_Min shows "---".
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            if (PMselect == 1)
            {
                SetMksInMainLoop();
                string format = GetFormat();
                string txt = "";
                if (PWRmin != PWRminOld)
                {
                    PWRminOld = PWRmin;
                    // In watt units CalculatePowerWatt supplies the text. Otherwise the
                    // three-section format gives -3.5 as "-3.50", 7 as "+7.00" and zero as
                    // "+0.00".
                    if (PWRmin <= RefLevel_dBm_Min) txt = "---";
                    else if (TracePwrUnitsVector == TracePwrUnits.mWatt || TracePwrUnitsVector == TracePwrUnits.Watt)
                    {
                        double power_mW = ConvertTomW(PWRmin);
                        txt = CalculatePowerWatt(ref power_mW);
                    }
                    else
                        txt = PWRmin.ToString("+##0.00;-##0.00;+##0.00");

                    DisplaylblMinCb(txt, format);
                }
                if (PWRavg != PWRavgOld)
                {
                    PWRavgOld = PWRavg;
                    if (PWRavg <= RefLevel_dBm_Min) txt = "---";
                    else if (TracePwrUnitsVector == TracePwrUnits.mWatt || TracePwrUnitsVector == TracePwrUnits.Watt)
                    {
                        double power_mW = ConvertTomW(PWRavg);
                        txt = CalculatePowerWatt(ref power_mW);
                    }
                    else
                        txt = PWRavg.ToString("+##0.00;-##0.00;+##0.00");

                    DisplaylblAVGCb(txt, format);
                }

                if (PWRmax != PWRmaxOld)
                {
                    PWRmaxOld = PWRmax;
                    if (PWRmax <= RefLevel_dBm_Min) txt = "---";
                    else if (TracePwrUnitsVector == TracePwrUnits.mWatt || TracePwrUnitsVector == TracePwrUnits.Watt)
                    {
                        double power_mW = ConvertTomW(PWRmax);
                        txt = CalculatePowerWatt(ref power_mW);
                    }
                    else
                        txt = PWRmax.ToString("+##0.00;-##0.00;+##0.00");

                    DisplaylblMaxCb(txt, format);
                }
                // The timer redraws the plot only in free-run mode. In trigger modes the redraw
                // follows a capture.
                if (ModeWork == 0) RefreshPlotCb();

            }
        }

        /// <summary>
        /// Each ';'-separated reply starts with a 2-character code and is used only when its length
        /// is exactly the one expected for that code. Other lengths and unknown codes are ignored.
        /// </summary>
        private void DecodeUSB_PM_Cmd(string indata)
        {
            string[] words = indata.Split(';');
            double powdbm;

            for (int i = 0; i < words.Length; i++)
            {
                if (words[i].Length > 2)
                {
                    string cmd = words[i].Substring(0, 2);

                    switch (cmd)
                    {
                        case "HI":
                            if (words[i].Length == 59)
                            {
                                // HI reply: version at characters 2..8, model at 27 for NCHAR_SC
                                // characters, and serial number from index NbufferGr for 16
                                // characters.
                                Version = words[i].Substring(2, 7);
                                SensModel = words[i].Substring(27, NCHAR_SC);
                                SensSN = words[i].Substring(NbufferGr, 16);
                            }
                            break;
                        case "VS":
                            if (words[i].Length == NbufferGr)
                            {
                                // VS reply: firmware version at characters 3..9.
                                VerFW = words[i].Substring(3, 7);
                            }
                            break;
                        case "RP":
                            // RP reply: the dBm text is at characters 2..7 and the power text at
                            // 9..17. Only the field that matches the current units is parsed,
                            // with the decimal point the sensor sends.
                            if (words[i].Length == VNA_GET_VEM_HW)
                            {
                                powdbm = 0.0;
                                if (TracePwrUnitsVector == TracePwrUnits.dBm || TracePwrUnitsVector == TracePwrUnits.dB) // dBm
                                {
                                    string sVal = words[i].Substring(2, 6);
                                    // Text that is not a number makes Convert throw, and nothing
                                    // in this method catches it.
                                    powdbm = Convert.ToDouble(sVal, CultureInfo.InvariantCulture);
                                    AddPowerdBm(powdbm);
                                }
                                else if (TracePwrUnitsVector == TracePwrUnits.mWatt || TracePwrUnitsVector == TracePwrUnits.Watt)
                                {
                                    string sVal = words[i].Substring(9, 9);
                                    powdbm = Convert.ToSingle(sVal, CultureInfo.InvariantCulture);
                                    // The watt field is already a power value. AddPowerWatt takes
                                    // it by ref, and the plot receives whatever value that call
                                    // leaves.
                                    if (AutoSetWscale) VerifyAutoscale(powdbm);
                                    AddPowerWatt(ref powdbm);
                                }
                                plotterPM.AddData(powdbm);
                                SetMksInMainLoop();
                                RefreshPlotCb();
                            }
                            break;
                        case "SM":
                            // Same stream on/off rule as the 3-character words in
                            // Decode_StreamDati.
                            if (words[i].Length == 3)
                            {
                                if (words[i].Substring(2, 1) == "0") StreamDatiActive = false;
                                else StreamDatiActive = true;
                            }
                            break;
                        default:
                            break;
                    }

                }
            }
        }
        #region USB_PM

        /// <summary>
        /// Stops the event listener before closing the FTDI device, so no read is waiting on a
        /// closed handle. Calling it with no device, or with the device already closed, only clears
        /// the reference.
        /// </summary>
        private void StopCOM()
        {
            try
            {
                if (myFtdiDevice != null)
                    if (myFtdiDevice.IsOpen)
                    {
                        StopListening(evHandle);
                        myFtdiDevice.Close();
                    }
                myFtdiDevice = null;
            }
            catch (SystemException ex)
            {
                string exError = ex.Message;
            }
        }

        /// <summary>
        /// Encodes the command as ASCII, so characters outside ASCII become '?', and writes every
        /// byte to the FTDI device. myFtdiDevice must be open and non-null, so calling this after
        /// StopCOM throws.
        /// </summary>
        private int SendWrCommand(string data)
        {
            int wrCommand = 0;

            //Convert the data to send to a array of bytes
            byte[] bData = Encoding.ASCII.GetBytes(data);

            //Create a object to know how many bytes are written
            UInt32 numBytesWritten = 0;

            // Write the data to the serial port
            FTDI.FT_STATUS ftStatus = myFtdiDevice.Write(bData, bData.Length, ref numBytesWritten);
            return wrCommand;
        }
        #endregion
        #region InvokeDelegate

        /// <summary>
        /// UI marshalling pattern used by every *Cb method: off the UI thread, the method
        /// re-invokes itself synchronously through Form.Invoke and blocks until the UI thread has
        /// run it. Errors from Invoke, for example on a disposed form, are swallowed.
        /// </summary>
        private void LoadMenuScaleCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel pwrDelegate = new ReloadMenuDel(LoadMenuScaleCb);
                try { this.Invoke(pwrDelegate, new object[] { param }); }
#pragma warning disable 168
                catch { }
#pragma warning restore 168
            }
            else
                LoadMenuScale(param);
        }

        /// <summary>
        /// Repaints the trace, from any thread.
        /// </summary>
        private void RefreshPlotCb()
        {
            if (plotterPM.InvokeRequired)
            {
                PlotDel pDelegate = new PlotDel(RefreshPlotCb);
                try { this.Invoke(pDelegate); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                plotterPM.Refresh();
            }
        }
        /// <summary>
        /// Same marshalling as LoadMenuScaleCb, routing to LoadMenuFreq.
        /// </summary>
        private void LoadMenuFreqCb(int val)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel pDelegate = new ReloadMenuDel(LoadMenuFreqCb);
                try { this.Invoke(pDelegate, new object[] { val }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                LoadMenuFreq(val);
            }
        }

        private void LoadMenuTraceCb(int val)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel pDelegate = new ReloadMenuDel(LoadMenuTraceCb);
                try { this.Invoke(pDelegate, new object[] { val }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                LoadMenuTrace(val);
            }
        }

        private void LoadMenuTrigSettingCb(int val)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel pDelegate = new ReloadMenuDel(LoadMenuTrigSettingCb);
                try { this.Invoke(pDelegate, new object[] { val }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                LoadMenuTrigSetting(val);
            }
        }

        private void LoadMenuSetupCb(int val)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel pDelegate = new ReloadMenuDel(LoadMenuSetupCb);
                try { this.Invoke(pDelegate, new object[] { val }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                LoadMenuSetup(val);
            }
        }

        private void LoadMenuPowerCb(int val)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel pDelegate = new ReloadMenuDel(LoadMenuPowerCb);
                try { this.Invoke(pDelegate, new object[] { val }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                LoadMenuPower(val);
            }
        }

        private void LoadScaleMenuCb(int val)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel pDelegate = new ReloadMenuDel(LoadScaleMenuCb);
                try { this.Invoke(pDelegate, new object[] { val }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                LoadMenuScale(val);
            }
        }
        /// <summary>
        /// On the UI thread it shows the selected marker's frequency and puts focus on txtParamEdit
        /// so the value can be typed at once.
        /// </summary>
        private void LoadMkSelFreqCb(int val)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel pDelegate = new ReloadMenuDel(LoadMkSelFreqCb);
                try { this.Invoke(pDelegate, new object[] { val }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                DisplaySelMarkerFreq();
                ActiveControl = txtParamEdit;
            }
        }

        private void lblTxtCb(string txt)
        {
            if (lblTxt.InvokeRequired)
            {
                SetTxtDel fDelegate = new SetTxtDel(lblTxtCb);
                try { this.Invoke(fDelegate, new object[] { txt }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168

            }
            else
            {
                lblTxt.Text = txt;
            }
        }

        private void DisplayMeasCb(string txtPower)
        {
            if (lblPower.InvokeRequired)
            {
                SetTxtDel fDelegate = new SetTxtDel(DisplayMeasCb);
                try { this.Invoke(fDelegate, new object[] { txtPower }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168

            }
            else
            {
                lblPower.Text = txtPower;
            }
        }
        /// <summary>
        /// Shows or hides the trigger indicator. Decode_StreamDati hides it when a single capture
        /// in mode 1 ends.
        /// </summary>
        private void LblTrigVisibleCb(bool val)
        {
            if (lblTrigOn.InvokeRequired)
            {
                SetLblVisibleDel fDelegate = new SetLblVisibleDel(LblTrigVisibleCb);
                try { this.Invoke(fDelegate, new object[] { val }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168

            }
            else
                lblTrigOn.Visible = val;
        }
        /// <summary>
        /// The txtFreq argument carries the formatted power text, and format carries the unit text.
        /// Nothing is shown unless ViewMin is set. The three labels become visible together on the
        /// first update and are refreshed so they paint at once.
        /// </summary>
        private void DisplaylblMinCb(string txtFreq, string format)
        {
            if (lblMinPower.InvokeRequired)
            {
                SetTxtDel2 fDelegate = new SetTxtDel2(DisplaylblMinCb);
                try { this.Invoke(fDelegate, new object[] { txtFreq, format }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                if (ViewMin)
                {
                    if (!lblMinPower.Visible)
                    {
                        lblMinPower.Visible = true;
                        lblMinPower1.Visible = true;
                        lblMinPower2.Visible = true;
                        lblMinPower.Refresh();
                        lblMinPower1.Refresh();
                        lblMinPower2.Refresh();
                    }
                    lblMinPower1.Text = txtFreq;
                    lblMinPower2.Text = format;
                }
            }
        }
        /// <summary>
        /// Hides the three min labels. Both arguments are ignored.
        /// </summary>
        private void DisplaylblMin2Cb(string txtFreq, string format)
        {
            if (lblMinPower.InvokeRequired)
            {
                SetTxtDel2 fDelegate = new SetTxtDel2(DisplaylblMin2Cb);
                try { this.Invoke(fDelegate, new object[] { txtFreq, format }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {

                lblMinPower.Visible = false;
                lblMinPower1.Visible = false;
                lblMinPower2.Visible = false;
                lblMinPower.Refresh();
                lblMinPower1.Refresh();
                lblMinPower2.Refresh();
            }
        }
        /// <summary>
        /// Same rule as the min display, gated by ViewAVG.
        /// </summary>
        private void DisplaylblAVGCb(string txtFreq, string format)
        {
            if (lblAVGPower.InvokeRequired)
            {
                SetTxtDel2 fDelegate = new SetTxtDel2(DisplaylblAVGCb);
                try { this.Invoke(fDelegate, new object[] { txtFreq, format }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                if (ViewAVG)
                {
                    if (!lblAVGPower.Visible)
                    {
                        lblAVGPower.Visible = true;
                        lblAVGPower1.Visible = true;
                        lblAVGPower2.Visible = true;
                        lblAVGPower.Refresh();
                        lblAVGPower1.Refresh();
                        lblAVGPower2.Refresh();
                    }
                    lblAVGPower1.Text = txtFreq;
                    lblAVGPower2.Text = format;
                }
            }
        }
        /// <summary>
        /// Hides the three average labels. The arguments are ignored.
        /// </summary>
        private void DisplaylblAVG2Cb(string txtFreq, string format)
        {
            if (lblAVGPower.InvokeRequired)
            {
                SetTxtDel2 fDelegate = new SetTxtDel2(DisplaylblAVG2Cb);
                try { this.Invoke(fDelegate, new object[] { txtFreq, format }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                lblAVGPower.Visible = false;
                lblAVGPower1.Visible = false;
                lblAVGPower2.Visible = false;
                lblAVGPower.Refresh();
                lblAVGPower1.Refresh();
                lblAVGPower2.Refresh();
            }
        }
        /// <summary>
        /// Same rule as the min display, gated by ViewMax.
        /// </summary>
        private void DisplaylblMaxCb(string txtFreq, string format)
        {
            if (lblMaxPower.InvokeRequired)
            {
                SetTxtDel2 fDelegate = new SetTxtDel2(DisplaylblMaxCb);
                try { this.Invoke(fDelegate, new object[] { txtFreq, format }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                if (ViewMax)
                {
                    if (!lblMaxPower.Visible)
                    {
                        lblMaxPower.Visible = true;
                        lblMaxPower1.Visible = true;
                        lblMaxPower2.Visible = true;
                        lblMaxPower.Refresh();
                        lblMaxPower1.Refresh();
                        lblMaxPower2.Refresh();
                    }
                    lblMaxPower1.Text = txtFreq;
                    lblMaxPower2.Text = format;
                }
            }
        }
        /// <summary>
        /// Hides the three max labels. The arguments are ignored.
        /// </summary>
        private void DisplaylblMax2Cb(string txtFreq, string format)
        {
            if (lblMaxPower.InvokeRequired)
            {
                SetTxtDel2 fDelegate = new SetTxtDel2(DisplaylblMax2Cb);
                try { this.Invoke(fDelegate, new object[] { txtFreq, format }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                lblMaxPower.Visible = false;
                lblMaxPower1.Visible = false;
                lblMaxPower2.Visible = false;
                lblMaxPower.Refresh();
                lblMaxPower1.Refresh();
                lblMaxPower2.Refresh();
            }
        }
        private void DisplayFreqCb(string txtFreq)
        {
            if (lblFreq.InvokeRequired)
            {
                SetTxtDel fDelegate = new SetTxtDel(DisplayFreqCb);
                try { this.Invoke(fDelegate, new object[] { txtFreq }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168

            }
            else
            {
                lblFreq.Text = txtFreq;
            }
        }
        /// <summary>
        /// An empty string hides both sampling labels, and any other text shows them. Visible is
        /// written only when it changes.
        /// </summary>
        private void DisplayInfosampling(string txtFreq)
        {
            if (lblInfoSampling.InvokeRequired)
            {
                SetTxtDel fDelegate = new SetTxtDel(DisplayInfosampling);
                try { this.Invoke(fDelegate, new object[] { txtFreq }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168

            }
            else
            {
                if (txtFreq != "")
                {
                    lblInfoSampling.Text = txtFreq;
                    if (lblInfoSampling.Visible == false) lblInfoSampling.Visible = true;
                    if (lblInfoSampling1.Visible == false) lblInfoSampling1.Visible = true;
                }
                else
                {
                    if (lblInfoSampling.Visible == true) lblInfoSampling.Visible = false;
                    if (lblInfoSampling1.Visible == true) lblInfoSampling1.Visible = false;
                }
            }
        }
        /// <summary>
        /// Sets the unit text, such as "dBm" or "W", from VerifyAutoscale on any thread.
        /// </summary>
        private void DisplayMeasUnitsCb(string txtUnits)
        {
            if (lblFreq.InvokeRequired)
            {
                SetTxtDel fDelegate = new SetTxtDel(DisplayMeasUnitsCb);
                try { this.Invoke(fDelegate, new object[] { txtUnits }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168
            }
            else
            {
                lblUnits.Text = txtUnits;
            }
        }
        private void DisplaySensorModelCb(string txtModel)
        {
            if (lblSensor.InvokeRequired)
            {
                SetTxtDel fDelegate = new SetTxtDel(DisplaySensorModelCb);
                try { this.Invoke(fDelegate, new object[] { txtModel }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168

            }
            else
            {
                lblSensor.Text = txtModel;
            }
        }
        /// <summary>
        /// Shows or hides the error label from any thread.
        /// </summary>
        private void LblErrorVisibleCb(bool val)
        {
            if (lblError.InvokeRequired)
            {
                SetLblVisibleDel fDelegate = new SetLblVisibleDel(LblErrorVisibleCb);
                try { this.Invoke(fDelegate, new object[] { val }); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168

            }
            else
            {
                lblError.Visible = val;

            }
        }
        /// <summary>
        /// Runs InitPlot on the UI thread because it replaces the plotter's arrays and repaints.
        /// </summary>
        private void InitPlotCb()
        {
            if (plotterPM.InvokeRequired)
            {
                PlotDel fDelegate = new PlotDel(InitPlotCb);
                try { this.Invoke(fDelegate); }
#pragma warning disable 168
                catch (Exception ex) { }
#pragma warning restore 168

            }
            else
            {
                InitPlot();
            }
        }

        #endregion
        #region Mathematical_Operations

        /// <summary>
        /// Every slot gets its own BasicCplx(0, 0), so no element is left null. A length of 0 gives
        /// an empty array, and a negative length throws OverflowException.
        /// </summary>
        private static BasicCplx[] CreateBasicCplxArray(int ArrayLength)
        {
            {
                BasicCplx[] ReturnArray = new BasicCplx[ArrayLength];
                for (int i = 0; i < ArrayLength; i++)
                    ReturnArray[i] = new BasicCplx(0, 0);
                return ReturnArray;
            }
        }
        #endregion (Mathematical_Operations)

        #region Private_Methods
        /// <summary>
        /// The order matters: PlotPointN must be reset before InitPlot, because InitPlot sizes the
        /// X and Y arrays from it.
        /// </summary>
        private void ReinitPlot()
        {
            StartPointZoom = 0;
            PlotPointN = NPOINT;
            CalculatePeriodSampling();
            InitPlotCb();
        }
        /// <summary>
        /// Rebuilds the plotter for PlotPointN points. X runs 0..N-1 in sample index, and every Y
        /// starts at -1000. Reference level, position and points per division come from the
        /// settings slot that GetTraceMeasId picks for the current units.
        /// </summary>
        private void InitPlot()
        {
            plotterPM.InfoBatteria = new byte[128];
            plotterPM.Xdata = new double[PlotPointN];
            plotterPM.Ydata = new double[PlotPointN];

            int traceIndex = 0;
            traceIndex = GetTraceMeasId(TracePwrUnitsVector);

            double ref_level = RefLevel[traceIndex].UiVal;
            double ref_position = RefPosition[traceIndex].UiVal;

            double pdiv = PointPerDiv[traceIndex].UiVal;

            for (int i = 0; i < PlotPointN; i++)
            {
                plotterPM.Xdata[i] = i;
                plotterPM.Ydata[i] = -1000;
            }
            plotterPM.XStart = 0;
            plotterPM.XStop = (PlotPointN - 1);
            plotterPM.RefLevel = ref_level;
            plotterPM.PointPerDiv = pdiv;
            plotterPM.RefPosition = ref_position;
            plotterPM.DataFormat = TracePwrUnitsVector;
            plotterPM.RedrawGrid();
            // Restarts the count of samples added, which Decode_StreamDati caps at PlotPointN.
            CntAddPwr = 0;
            plotterPM.InitData();
            plotterPM.Refresh();
        }
        /// <summary>
        /// Only dBm and mWatt have a bracketed unit. Every other unit returns an empty string.
        /// </summary>
        private string GetTraceFormatUnit(TracePwrUnits units)
        {
            string format = "";
            switch (units)
            {
                case TracePwrUnits.dBm:
                    format = "[dBm]";
                    break;
                case TracePwrUnits.mWatt:
                    format = "[mW]";
                    break;
            }
            return format;
        }
        /// <summary>
        /// All six fonts are built from btn1's font, so each button takes btn1's family and size in
        /// bold.
        /// </summary>
        private void ClearButtonUnderline()
        {
            btn1.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = new Font(btn1.Font1, FontStyle.Bold);
        }
        /// <summary>
        /// Case 0 re-enables all six buttons in black bold. Cases 1..6 disable and grey out only
        /// that button in italic. Any other value changes nothing. In case 0, btn3..btn6 also take
        /// btn1's font.
        /// </summary>
        private void DimmedButton(int i)
        {
            switch (i)
            {
                case 0:
                    btn1.Enabled = true;
                    btn1.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn1.ForeColor = Color.Black;
                    btn2.Enabled = true;
                    btn2.Font1 = new Font(btn2.Font1, FontStyle.Bold);
                    btn2.ForeColor = Color.Black;
                    btn3.Enabled = true;
                    btn3.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn3.ForeColor = Color.Black;
                    btn4.Enabled = true;
                    btn4.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn4.ForeColor = Color.Black;
                    btn5.Enabled = true;
                    btn5.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn5.ForeColor = Color.Black;
                    btn6.Enabled = true;
                    btn6.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn6.ForeColor = Color.Black;
                    break;
                case 1:
                    btn1.Enabled = false;
                    btn1.Font1 = new Font(btn1.Font1, FontStyle.Italic);
                    btn1.ForeColor = Color.Gray;
                    break;
                case 2:
                    btn2.Enabled = false;
                    btn2.Font1 = new Font(btn2.Font1, FontStyle.Italic);
                    btn2.ForeColor = Color.Gray;
                    break;
                case 3:
                    btn3.Enabled = false;
                    btn3.Font1 = new Font(btn3.Font1, FontStyle.Italic);
                    btn3.ForeColor = Color.Gray;
                    break;
                case 4:
                    btn4.Enabled = false;
                    btn4.Font1 = new Font(btn4.Font1, FontStyle.Italic);
                    btn4.ForeColor = Color.Gray;
                    break;
                case 5:
                    btn5.Enabled = false;
                    btn5.Font1 = new Font(btn5.Font1, FontStyle.Italic);
                    btn5.ForeColor = Color.Gray;
                    break;
                case 6:
                    btn6.Enabled = false;
                    btn6.Font1 = new Font(btn6.Font1, FontStyle.Italic);
                    btn6.ForeColor = Color.Gray;
                    break;
            }

        }
        /// <summary>
        /// buttonNumber is one-based, 1..6. Any other value, such as 0, leaves all six bold with
        /// none underlined.
        /// </summary>
        private void SetButtonUnderline(int buttonNumber)
        {
            btn1.Font1 = (buttonNumber == 1) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = (buttonNumber == 2) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = (buttonNumber == 3) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = (buttonNumber == 4) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = (buttonNumber == 5) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = (buttonNumber == 6) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
        }

        /// <summary>
        /// Loads the image from the VECTOR.Resource1 resources of the running assembly. A name
        /// missing from those resources makes GetObject return null, which clears the background. A
        /// non-image resource fails the cast.
        /// </summary>
        private static void SetGuiItemBackImage(Control GuiItem, string ImgResName)
        {
            System.Resources.ResourceManager rm;
            rm = new System.Resources.ResourceManager("VECTOR.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            GuiItem.BackgroundImage = (Image)rm.GetObject(ImgResName);

        }

        #endregion
    }
}
