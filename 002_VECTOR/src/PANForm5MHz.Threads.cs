/*
 * Runs the instrument's background work: a rotor status poll, one-shot rotor commands, the
 * spectrum acquisition loop, helpers that update controls from worker threads, and the loading of
 * saved settings. StartVnaThread starts VnaThreadLoop. On each pass the loop applies pending
 * device option writes, checks for the device every two seconds, and reprograms the device when
 * CheckHwVariables finds a UI value that differs from its hardware mirror. It then reads a
 * spectrum, averages it into the plot, hold traces and channel power table, and requests redraws.
 * UI code talks to the loop only through shared fields: UiVal/HwVal pairs, one-shot request flags
 * and RunVnaThread, which StopVnaThread clears.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace VECTOR
{
    public partial class PANForm5MHz : Form, IRemoteCmd
    {
        #region ROTORE

        /// <summary>
        /// Polls the rotor status every 500 ms while RunRotoreThread is set. A read happens only
        /// when both EnableRotore and PanTestGo are true. The five values come back into locals of
        /// this method and are overwritten on each read. Clearing RunRotoreThread ends the loop
        /// within one sleep interval.
        /// </summary>
        void RotoreThreadLoop()
        {
            int retVal;
            sbyte osc = 0, acc = 0;
            int rstep = 0;
            Int16 elev = 0, bat = 0;

            while (RunRotoreThread)
            {
                if (EnableRotore)
                {

                    if (PanTestGo)
                    {
                        retVal = PNA4500RotoreInterface.PNA4500RotoreInterfaceClass.ReadRotoreStato(ref osc, ref acc, ref rstep, ref elev, ref bat);
                    }
                }
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Stops manual rotor motion. Like the other rotor commands below, it does nothing when
        /// RotoreConnected is false and treats a nonzero return as failure. It retries exactly once
        /// and shows a message box only if the retry also fails, so a first failure on its own is
        /// silent.
        /// </summary>
        void RotoreManualStop()
        {
            int retVal = 0;
            if (!RotoreConnected)
                return;
            retVal = PNA4500RotoreInterface.PNA4500RotoreInterfaceClass.RotoreManualStop();
            if (retVal != 0)
            {
                //try again
                retVal = PNA4500RotoreInterface.PNA4500RotoreInterfaceClass.RotoreManualStop();
                if (retVal != 0)
                {
                    MessageBox.Show("ROTORE Error", "Error");
                }
            }
        }

        /// <summary>
        /// Starts counter-clockwise manual motion, with the same connection check, single retry and
        /// error box as RotoreManualStop.
        /// </summary>
        void RotoreManualCCW()
        {
            int retVal = 0;
            if (!RotoreConnected)
                return;
            retVal = PNA4500RotoreInterface.PNA4500RotoreInterfaceClass.RotoreManualCCW();
            if (retVal != 0)
            {
                //try again
                retVal = PNA4500RotoreInterface.PNA4500RotoreInterfaceClass.RotoreManualCCW();
                if (retVal != 0)
                {
                    MessageBox.Show("ROTORE Error", "Error");
                }
            }
        }

        /// <summary>
        /// Starts clockwise manual motion, with the same connection check, single retry and error
        /// box as RotoreManualStop.
        /// </summary>
        void RotoreManualCW()
        {
            int retVal = 0;
            if (!RotoreConnected)
                return;
            retVal = PNA4500RotoreInterface.PNA4500RotoreInterfaceClass.RotoreManualCW();
            if (retVal != 0)
            {
                //try again
                retVal = PNA4500RotoreInterface.PNA4500RotoreInterfaceClass.RotoreManualCW();
                if (retVal != 0)
                {
                    MessageBox.Show("ROTORE Error", "Error");
                }
            }
        }


        /// <summary>
        /// Sends the rotor to an absolute position in degrees. The same degree value goes to the
        /// first call and to the retry, and no range check happens here.
        /// </summary>
        void MoveRotore(int degree)
        {
            int retVal = 0;
            if (!RotoreConnected)
                return;
            retVal = PNA4500RotoreInterface.PNA4500RotoreInterfaceClass.GotoDegree(degree);
            if (retVal != 0)
            {
                //try again
                retVal = PNA4500RotoreInterface.PNA4500RotoreInterfaceClass.GotoDegree(degree);
                if (retVal != 0)
                {
                    MessageBox.Show("ROTORE Error", "Error");
                }
            }
        }

        /// <summary>
        /// Sets the rotor zero reference to deg and returns the interface's code. The result is -1
        /// when the rotor is not connected, 0 when the first call succeeds, and otherwise whatever
        /// the retry returns. Unlike the other rotor commands it shows no message box, so the
        /// caller must inspect the return value.
        /// </summary>
        int SetDegree(int deg)
        {
            Int32 retVal = -1;
            if (RotoreConnected)
            {
                retVal = PNA4500RotoreInterface.PNA4500RotoreInterfaceClass.SetZero(deg);
                if (retVal != 0)
                {
                    retVal = PNA4500RotoreInterface.PNA4500RotoreInterfaceClass.SetZero(deg);
                }
            }
            return (int)retVal;
        }

        #endregion ROTORE

        /// <summary>
        /// Returns true when any setting the hardware depends on has a UI value different from the
        /// one last sent, or when ForceSendSweepTable asks for a resend regardless. VnaThreadLoop
        /// reprograms the device on a true result. The pairs compared here are exactly the ones
        /// UpdateHwVariables copies. StartFrequency, StopFrequency and ScanPointN are not compared;
        /// the loop syncs them only when it retunes the NCO.
        /// </summary>
        bool CheckHwVariables()
        {
            return (
              (StartFrequencySweep.HwVal != StartFrequencySweep.UiVal) ||
              (StopFrequencySweep.HwVal != StopFrequencySweep.UiVal) ||
              (CenterFreqManual.HwVal != CenterFreqManual.UiVal) ||
              (CwStopPointIdx.HwVal != CwStopPointIdx.UiVal) ||
              (SweepPointN.HwVal != SweepPointN.UiVal) ||
              (BwFilterIdx.HwVal != BwFilterIdx.UiVal) ||
              (Filter_Bw.HwVal != Filter_Bw.UiVal) ||
              (HWCalibMode != UICalibMode) ||
              (HwFpgaConfigHW != HwFpgaConfigUI) ||
              (MaxFrequencySpan.HwVal != MaxFrequencySpan.UiVal) ||
              (ShiftBit.HwVal != ShiftBit.UiVal) ||
              (GloabalSpan.HwVal != GloabalSpan.UiVal) ||
              ForceSendSweepTable
              );
        }

        /// <summary>
        /// Marks the current UI values as sent by copying each into its hardware mirror and
        /// clearing ForceSendSweepTable. After this, CheckHwVariables stays false until the UI
        /// changes again. In the loop it runs before the device commands that read HwFpgaConfigHW
        /// and GloabalSpan.HwVal, so those commands use the values just copied.
        /// </summary>
        void UpdateHwVariables()
        {
            StartFrequencySweep.HwVal = StartFrequencySweep.UiVal;
            StopFrequencySweep.HwVal = StopFrequencySweep.UiVal;
            CenterFreqManual.HwVal = CenterFreqManual.UiVal;
            CwStopPointIdx.HwVal = CwStopPointIdx.UiVal;
            SweepPointN.HwVal = SweepPointN.UiVal;
            BwFilterIdx.HwVal = BwFilterIdx.UiVal;
            Filter_Bw.HwVal = Filter_Bw.UiVal;
            HWCalibMode = UICalibMode;
            HwFpgaConfigHW = HwFpgaConfigUI;
            MaxFrequencySpan.HwVal = MaxFrequencySpan.UiVal;
            ForceSendSweepTable = false;
            ShiftBit.HwVal = ShiftBit.UiVal;
            GloabalSpan.HwVal = GloabalSpan.UiVal;
        }

        /// <summary>
        /// Creates the acquisition thread and sets RunVnaThread before starting it, so the loop's
        /// while condition is already true on its first check. Each call creates a new thread and
        /// replaces the stored reference.
        /// </summary>
        void StartVnaThread()
        {
            VnaThread = new Thread(new ThreadStart(VnaThreadLoop));
            RunVnaThread = true;
            VnaThread.Start();
        }

        /// <summary>
        /// Asks the acquisition loop to finish by clearing RunVnaThread, then waits 500 ms. The
        /// loop notices the flag only between passes, after its own sleep of UIResfreshTime.UiVal.
        /// A thread still alive gets up to 100 more ms in Join and is then aborted. When no thread
        /// was ever started, nothing happens.
        /// </summary>
        void StopVnaThread()
        {
            if (VnaThread != null)
            {
                RunVnaThread = false;
                Thread.Sleep(500);
                if (VnaThread.IsAlive)
                {
                    VnaThread.Join(100); //wait for thread finishing its job
                    VnaThread.Abort(); //when the working done, kill the thread.
                }
            }
        }


        /// <summary>
        /// Runs until RunVnaThread is cleared. Locals declared before the while keep their values
        /// across passes. BufEthVal holds the read range set at the last reconfiguration and is 0
        /// until the first one. TaraturaLoad records whether calibration data was read from the
        /// device. peakCount, measuredSweepPoints and the two demodulated arrays are refilled by
        /// each spectrum read.
        /// </summary>
        private void VnaThreadLoop()
        {
            Int32 peakCount = 0;
            Int32 measuredSweepPoints = 0;
            float[] xDemod = new float[0]; //X axis Demodulated vector
            float[] yDemod = new float[0]; //Y axis Demodulated vector
            bool TaraturaLoad = false;
            int retVal;

            // Builds the sweep frequency table once before the loop; later passes rebuild it only
            // when its inputs change or a calibration ends.
            FreqTable = GenerateFreqTable();

            string comportVEMauto;
            // Times the device-presence check, which runs when more than 2000 ms have passed since
            // the last restart.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            float DemodOutputPowerdBm = 0;

            int IndexForWatherfall_X_BIN = 0;
            int val = 0;
            int BufEthVal = 0;
            string s = "";

            // Zeroes the request counts so power channel and spectrum ranges are rebuilt; each
            // reconfiguration zeroes them again.
            nPowerChannelsRequested = 0;
            nSpectrumPointsRequested = 0;

            int ValTerza;

            // Passed as the second argument of CmdSetFpgaFout. It is 1 for the first
            // reconfiguration only and is set to 0 right after it.
            ValTerza = 1;

            while (RunVnaThread)
            {
                // Any exception from a pass is logged and the loop continues. The sleep at the end
                // is inside this try, so a pass that throws starts the next pass without waiting.
                try
                {
                    //Send to HW device extended options
                    if (DeviceOption.StartWriteOption > 0)
                    {
                        // Handles a pending option write. The new options are sent and then read
                        // back, and DeviceInfoHw is updated only when both the write and the
                        // readback return 0. The request fields are cleared whatever the outcome,
                        // so a failed write is not retried unless the UI asks again.
                        byte opt1 = 1, opt2 = 0;

                        retVal = CmdSetHwOptions(
                            DeviceOption.NewOption1,
                            DeviceOption.NewOption2);
                        if (retVal == 0)
                        {
                            retVal = CmdGetHwOptions(ref opt1, ref opt2);
                            if (retVal == 0)
                            {
                                DeviceInfoHw.option1 = opt1;
                                DeviceInfoHw.option2 = opt2;
                            }
                        }

                        DeviceOption.NewOption1 = 0;
                        DeviceOption.NewOption2 = 0;
                        DeviceOption.StartWriteOption = 0;
                    }

                    // While flagWaitLoad is set, every device step of the pass is skipped and only
                    // the sleep at the end runs.
                    if (!flagWaitLoad)
                    {
                        //If connected cyclically test reply

                        if (sw.ElapsedMilliseconds > 2000)
                        {
                            // Checks for the device. A serial that differs from the current one is
                            // taken as a new connection, and an empty result as no device.
                            try
                            {
                                // The stopwatch is stopped during the check and restarted at its
                                // end. If an exception escapes first, it stays stopped with more
                                // than 2000 ms elapsed, so the check repeats on every following
                                // pass until one completes.
                                sw.Stop();
                                comportVEMauto = FoundPan500();


                                // A new serial is adopted, the sweep table is forced to resend,
                                // and the device's IF1 frequency and level offset are read into
                                // the UI values. A negative return leaves those UI values and
                                // TaraturaLoad unchanged. The error bits are still cleared and the
                                // serial label still updated.
                                if (comportVEMauto != "" && comportVEMauto != SerialVEM)
                                {
                                    SerialVEM = comportVEMauto;
                                    ForceSendSweepTable = true;
                                    if (CmdGetIF1FreqAndGlbOffsetLevel(ref val,
                                        ref DemodOutputPowerdBm,
                                        ref FrequenzaTaratura) >= 0)
                                    {
                                        FreqValue728dll.UiVal = val;
                                        OffsetLevdll.UiVal = DemodOutputPowerdBm;
                                        TaraturaLoad = true;
                                    }
                                    TaraturaError = 0;
                                    s = "PAN500:" + SerialVEM;
                                    UpdateVemSerialCb(s);
                                }
                                else
                                {
                                    // No device was found. Outside automatic calibration this
                                    // drops TaraturaLoad. During calibration it instead sets the
                                    // REPORT_SIZE bit, which the label below shows as "x".
                                    if (comportVEMauto == null || comportVEMauto == "")
                                    {
                                        if (!AutoTaraturaGO)
                                        {
                                            TaraturaLoad = false;
                                        }
                                        else
                                        {
                                            TaraturaError |= REPORT_SIZE;
                                        }
                                        UpdateVemSerialCb("PAN500:not found!");
                                    }
                                }

                                // Builds the failure label from the error bits: bit 1 adds "f",
                                // bit 2 adds "l" and REPORT_SIZE adds "x". For example,
                                // TaraturaError = 3 gives a label ending in "FailAdj!(fl)". The
                                // label replaces the one set earlier in the same pass.
                                if (TaraturaError != 0)
                                {
                                    s = "PAN500:" + SerialVEM + " FailAdj!(";
                                    if ((TaraturaError & 1) != 0)
                                    {
                                        s += "f"; //Frequency counter failure
                                    }

                                    if ((TaraturaError & 2) != 0)
                                    {
                                        s += "l"; //Power level failure
                                    }

                                    if ((TaraturaError & REPORT_SIZE) != 0)
                                    {
                                        s += "x"; //Command failure
                                    }

                                    s += ")";
                                    UpdateVemSerialCb(s);
                                }

                                sw.Restart();
                            }
                            catch (Exception ex)
                            {
                                string err = "PAN500 exc: " + ex.Message;
                                WriteDebug(err);
                            }
                        }

                        // One-shot request set elsewhere. It is cleared after the send whatever
                        // the outcome, because the return value is not checked.
                        if (SendSignalVEM)
                        {
                            CmdEnableSignalVEM(SignalVEMCBUS);
                            SendSignalVEM = false;
                        }

                        // Same one-shot pattern: sends the calibration frequency and level offset
                        // currently held in the UI values, then clears the request.
                        if (SendTaraturaValue)
                        {
                            CmdSetIF1FreqAndGlbOffsetLevel(FreqValue728dll.UiVal, (float)OffsetLevdll.UiVal);
                            SendTaraturaValue = false;
                        }

                        // These comparisons run before UpdateHwVariables, so they see UI edits
                        // that have not been sent yet. The table is also rebuilt when a
                        // calibration has just ended, so the calibration table sent in calibration
                        // mode is replaced.
                        if ((StartFrequencySweep.HwVal != StartFrequencySweep.UiVal) ||
                            (StopFrequencySweep.HwVal != StopFrequencySweep.UiVal) ||
                            (SweepPointN.UiVal != SweepPointN.HwVal) ||
                            (CenterFreqManual.UiVal != CenterFreqManual.HwVal) ||
                            EndTaratura
                           )
                        {
                            //refresh FreqTable
                            FreqTable = GenerateFreqTable();
                        }

                        //Check for nco variation also
                        ForceSetHwNco = false;
                        // ForceSetHwNco is recomputed on every pass, so a value set elsewhere
                        // lasts only until the line above. EndTaratura is what carries the end of
                        // a calibration into the NCO retune. It is cleared here and the
                        // calibration view is hidden, so a finished calibration triggers the table
                        // rebuild above and this retune once.
                        if ((StartFrequency.HwVal != StartFrequency.UiVal) ||
                                (StopFrequency.HwVal != StopFrequency.UiVal) ||
                                (ScanPointN.HwVal != ScanPointN.UiVal) ||
                                (CenterFreqManual.UiVal != CenterFreqManual.HwVal) ||
                                EndTaratura
                                )
                        {
                            ForceSetHwNco = true;
                            if (EndTaratura)
                            {
                                EndTaratura = false;
                                plotter_scan.ViewTaraturaEnabled = false;
                            }
                        }

                        // Reprograms the device only when a sent value differs from its UI value
                        // or a resend was forced. The requested counts are reset and external I/O
                        // communication is switched off before any device setting changes.
                        if (CheckHwVariables())
                        {

                            // Reset Cp Range of Plot and Table
                            nPowerChannelsRequested = 0;
                            nSpectrumPointsRequested = 0;
                            CmdEnableExtIoCommunication(false);

                            // The NCO path syncs the scan start, stop and point count, which
                            // CheckHwVariables does not compare. It then tunes NCO 0 to the manual
                            // centre frequency, which is also kept in hwNcoFrequency.
                            if (ForceSetHwNco)
                            {
                                StartFrequency.HwVal = StartFrequency.UiVal;
                                StopFrequency.HwVal = StopFrequency.UiVal;
                                ScanPointN.HwVal = ScanPointN.UiVal;
                                hwNcoFrequency = CenterFreqManual.UiVal;
                                CmdSetFpgaNco(0, hwNcoFrequency);
                            }
                            ChangePlotParams(MaxFrequencySpan.UiVal);

                            //update hw variables
                            UpdateHwVariables();


                            // The read range comes from the span just copied to the hardware
                            // mirror. A span of exactly 5000000 or 2500000 is widened by 50000:
                            // 5000000 becomes 5050000, and the later read asks for -2525000 to
                            // 2525000. Other spans are used as they are. The value persists until
                            // the next reconfiguration unless the calibration branch below
                            // replaces it.
                            BufEthVal = GloabalSpan.HwVal;
                            if ((BufEthVal == 5000000) ||
                                (BufEthVal == 2500000))
                            {
                                BufEthVal = BufEthVal + 50000;
                            }

                            //2019-06-10 Calibrazione con più percorsi 
                            if (AutoTaraturaGO
                                   && TaraturaLoad
                                   != false)
                            {
                                // Calibration setup, used only when calibration is running and
                                // calibration data was read from the device. The cycle counter
                                // restarts and the NCO is tuned to FrequenzaTaratura times
                                // MinimumSpan. Output 2 is configured, the spectrum window is
                                // fixed at -50000 to 50000, and a calibration table is sent with
                                // 32 where normal mode sends 4.
                                CounterCicliTaratura = 0;
                                plotter_scan.ViewTaraturaEnabled = true;

                                double Foffset = FrequenzaTaratura
                                       * MinimumSpan;

                                CmdSetFpgaNco(0, Foffset);
                                CmdSetFpgaFout(2, ValTerza);
                                CmdReadSpectrumParams(
                                    2,
                                    -50000,
                                    50000,
                                    FilterBwPreset[BwFilterIdx.UiVal],
                                    FilterBwPresetStep[BwFilterIdx.UiVal],
                                    true,
                                    2);

                                FreqTable = GenerateFreqTableTaratura(
                                           FrequenzaTaratura);
                                CmdSendSweepTable(FreqTable, 32);

                            }//2019-06-10 Calibrazione con più percorsi
                            else
                            {
                                //Old configuration
                                CmdSetFpgaFout(HwFpgaConfigHW, ValTerza);

                                // Normal mode configures the output from HwFpgaConfigHW and reads
                                // a window of BufEthVal centred on zero. TETRA mode sends 0 for
                                // the filter bandwidth and step and false for the flag. Other
                                // modes send the presets for the selected bandwidth index and
                                // true.
                                if (MODE_pan
                                   == MODEPAN.TETRA)
                                {
                                    CmdReadSpectrumParams(
                                        HwFpgaConfigHW,
                                        -BufEthVal / 2,
                                        BufEthVal / 2,
                                        0,
                                        0,
                                        false,
                                        2);
                                }
                                else
                                {
                                    CmdReadSpectrumParams(
                                        HwFpgaConfigHW,
                                        -BufEthVal / 2,
                                        BufEthVal / 2,
                                        FilterBwPreset[BwFilterIdx.UiVal],
                                        FilterBwPresetStep[BwFilterIdx.UiVal],
                                        true,
                                        2);
                                }


                                // Normal mode sends the regular frequency table with 4.
                                CmdSendSweepTable(FreqTable, 4);
                            }
                            // From here on, CmdSetFpgaFout receives 0 as its second argument.
                            ValTerza = 0;
                        }


                        //2019-06-10 Calibrazione con più percorsi
                        if (AutoTaraturaGO)
                        {
                            // Calibration progress, checked on every pass while calibration runs.
                            // For DEFAULT_MAX_OUTPUT_POWER_ATTENUATION passes the read range is
                            // replaced by MaxTimeStepMs and the counter grows by one. That
                            // replacement stays in BufEthVal until the next reconfiguration
                            // recomputes it.
                            if (TaraturaLoad)
                            {
                                if (CounterCicliTaratura
                               < DEFAULT_MAX_OUTPUT_POWER_ATTENUATION)
                                {
                                    BufEthVal = MaxTimeStepMs;

                                    CounterCicliTaratura++;
                                }
                                else
                                {
                                    // Once the pass count is reached, calibration is switched off
                                    // on the device, with its result stored in TaraturaError, and
                                    // the calibration values are read back. The flags then end
                                    // calibration mode on the next pass. EndTaratura rebuilds the
                                    // frequency table and retunes the NCO, and ForceSendSweepTable
                                    // makes CheckHwVariables true so the normal configuration is
                                    // sent again.
                                    TaraturaError = CmdSendSweepTable(FreqTable,
                                        VNA_CMD_SET_TARATURA_OFF);
                                    CmdGetTaratura();

                                    AutoTaraturaGO = false;
                                    EndTaratura = true;
                                    ForceSetHwNco = true;
                                    ForceSendSweepTable = true;
                                }
                            }
                        }

                        //2019-06-10 Calibrazione con più percorsi


                        //read spectrum
                        retVal = CmdRead5MHzSpectrum(
                            -BufEthVal / 2,
                            BufEthVal / 2,
                            2,
                            ref peakCount,
                            ref measuredSweepPoints,
                            ref xDemod,
                            ref yDemod);


                        //input range tones
                        if (retVal >= 0 && peakCount > 0)
                        {
                            // The spectrum is read over -BufEthVal/2 to BufEthVal/2. A negative
                            // result or zero peaks skips processing and logs the return code.
                            // xDemod feeds the plot, the hold traces and the level check, while
                            // the first measuredSweepPoints entries of yDemod feed channel power.
                            // Errors in processing are logged without leaving the loop.
                            try
                            {
                                double antennaGainVal = 0;
                                double PlotPowerdBm;
                                int StartIndexPoint;
                                int StopIndexPoint;

                                //Resize the point divisions to the received spectrum length
                                if (xDemod.Length != PointDiv[PointDiv.Length - 1])
                                {
                                    // PointDiv holds window sizes in doubling steps, ending at the
                                    // received length. When the length changes, each entry becomes
                                    // the length divided by a power of two: with four entries and
                                    // 2048 points they become 256, 512, 1024 and 2048. The plot is
                                    // then reinitialised for the new sizes.
                                    for (int k = 0; k < PointDiv.Length; k++)
                                    {
                                        PointDiv[k] = (int)(xDemod.Length / Math.Pow(2, PointDiv.Length - 1 - k));
                                    }
                                    InitPlotCb(true);
                                }

                                if (EnableAntennaFact) //If is Selected a antenna Compensation
                                {
                                    double FreqandGain = CenterFreqManual.UiVal;
                                    // Antenna compensation adds the gain, in place, to every
                                    // yDemod entry. The same gain becomes the offset added to each
                                    // xDemod value below; without compensation the offset starts
                                    // at 0.
                                    antennaGainVal = AntennaGain.UiVal;

                                    for (int i = 0; i < yDemod.Length; i++)
                                    {
                                        yDemod[i] = yDemod[i] + (float)antennaGainVal;
                                    }
                                }

                                // L0 NEW: Correction of output level according to mode [It was the correction of output level that was different from the old version
                                if (!Units_dBm)
                                {
                                    // When levels are not shown in dBm, 107 is added to the same
                                    // offset. It shifts the plotted and level-check values but not
                                    // yDemod; for example, a gain of 3 with dBm off gives an
                                    // offset of 110.
                                    antennaGainVal += 107;
                                }

                                //PointDiv
                                IndexForWatherfall_X_BIN = (SweepPointN.UiVal - CwStopPointIdx.UiVal) * 2048 / SweepPointN.UiVal;

                                //CheckMaxLevel pannel
                                plotter_scan.MaxLevelPloted = -200;

                                // The window centre is the marker position scaled to 2048 bins in
                                // integer arithmetic: SweepPointN 1000 and CwStopPointIdx 250 give
                                // 750 * 2048 / 1000 = 1536. A window of 512 bins then spans 1280
                                // to 1792. A window that would reach PointDiv[3] is moved back to
                                // end there, and a centre within half a window of 0 starts the
                                // window at 0.
                                if (IndexForWatherfall_X_BIN > PointDiv[SpectrumPoint.UiVal] / 2)
                                {
                                    StartIndexPoint = IndexForWatherfall_X_BIN - PointDiv[SpectrumPoint.UiVal] / 2;
                                    StopIndexPoint = IndexForWatherfall_X_BIN + PointDiv[SpectrumPoint.UiVal] / 2;

                                    if (StopIndexPoint >= PointDiv[3])
                                    {
                                        StopIndexPoint = PointDiv[3];

                                        StartIndexPoint = PointDiv[3] - PointDiv[SpectrumPoint.UiVal];
                                    }
                                }
                                else
                                {
                                    StartIndexPoint = 0;

                                    StopIndexPoint = PointDiv[SpectrumPoint.UiVal];
                                }

                                //Power proc
                                int InternalIndexPoint = 0;

                                // Each bin in the window is written into the averaging ring at row
                                // PlotAvgIndex. Nothing is plotted until PlotArrayFull, which
                                // becomes true once PlotAvgDepth.UiVal passes have filled every
                                // row. After that each bin is the mean of all rows: depth 4 with
                                // 10, 12, 14 and 16 plots 13. InternalIndexPoint counts plotted
                                // bins from 0, so the hold arrays are indexed by position in the
                                // window, not by bin number.
                                for (int i = StartIndexPoint; i < StopIndexPoint; i++)
                                {
                                    PlotPowerdBm = xDemod[i] + antennaGainVal;
                                    PlotArray[PlotAvgIndex, i] = PlotPowerdBm;

                                    if (PlotArrayFull)
                                    {
                                        PlotPowerdBm = 0;

                                        for (int j = 0; j < PlotAvgDepth.UiVal; j++)
                                        {
                                            PlotPowerdBm = PlotPowerdBm + PlotArray[j, i];
                                        }

                                        PlotPowerdBm = PlotPowerdBm / PlotAvgDepth.UiVal;

                                        plotter_scan.AddData(PlotPowerdBm);

                                        //Max Hold
                                        if (plotter_scan.EnMaxHold)
                                        {
                                            // The display hold buffers are reallocated when their
                                            // length no longer matches the plotted trace. The
                                            // reset flag then makes the current pass copy values
                                            // instead of comparing them. The channel power hold
                                            // buffer is sized to measuredSweepPoints and starts at
                                            // -1000, so any real level replaces it.
                                            if ((plotter_scan.YdataMaxH == null) ||
                                                (plotter_scan.YdataMaxH.Length != plotter_scan.Ydata.Length))
                                            {
                                                plotter_scan.YdataMaxH = new double[PointDiv[SpectrumPoint.UiVal]];
                                                YDemodDataMaxH = new double[PointDiv[SpectrumPoint.UiVal]];
                                                ResetMaxHoldFlag_Demod = true;
                                            }

                                            if ((plotter_scan.PowerValuesMaxHold == null) ||
                                                (measuredSweepPoints != plotter_scan.PowerValuesMaxHold.Length))
                                            {
                                                plotter_scan.PowerValuesMaxHold = new float[measuredSweepPoints];
                                                YCPMaxH = new float[measuredSweepPoints];
                                                for (int k = 0; k < measuredSweepPoints; k++)
                                                    YCPMaxH[k] = -1000;
                                            }

                                            // In a reset pass each position is seeded with the
                                            // current value; otherwise it keeps the larger of old
                                            // and new. Channel power positions exist only below
                                            // measuredSweepPoints, hence the bound checks.
                                            if (ResetMaxHoldFlag_Demod)
                                            {
                                                YDemodDataMaxH[InternalIndexPoint] = PlotPowerdBm;

                                                if (InternalIndexPoint < measuredSweepPoints)
                                                    YCPMaxH[InternalIndexPoint] = yDemod[InternalIndexPoint];
                                            }
                                            else
                                            {
                                                if (YDemodDataMaxH[InternalIndexPoint] < PlotPowerdBm)
                                                {
                                                    YDemodDataMaxH[InternalIndexPoint] = PlotPowerdBm;
                                                }

                                                if (InternalIndexPoint < measuredSweepPoints
                                                    &&
                                                    YCPMaxH[InternalIndexPoint] < yDemod[InternalIndexPoint])
                                                {
                                                    YCPMaxH[InternalIndexPoint] = yDemod[InternalIndexPoint];
                                                }
                                            }

                                            plotter_scan.YdataMaxH[InternalIndexPoint] = YDemodDataMaxH[InternalIndexPoint];

                                            if (InternalIndexPoint < measuredSweepPoints)
                                                plotter_scan.PowerValuesMaxHold[InternalIndexPoint] = YCPMaxH[InternalIndexPoint];

                                            // The reset flag is cleared on the window's last bin,
                                            // so the whole window is seeded within a single pass.
                                            if (ResetMaxHoldFlag_Demod
                                                &&
                                                (i == (StopIndexPoint - 1)))
                                            {
                                                ResetMaxHoldFlag_Demod = false;
                                            }
                                        }

                                        //Min Hold
                                        if (plotter_scan.EnMinHold)
                                        {
                                            // Min hold mirrors max hold with the comparison
                                            // reversed, keeping the smaller of old and new values.
                                            if ((plotter_scan.YdataMinH == null) ||
                                                (plotter_scan.YdataMinH.Length != plotter_scan.Ydata.Length))
                                            {
                                                plotter_scan.YdataMinH = new double[PointDiv[SpectrumPoint.UiVal]];
                                                YDemodDataMinH = new double[PointDiv[SpectrumPoint.UiVal]];
                                                ResetMinHoldFlag_Demod = true;
                                            }

                                            if ((plotter_scan.PowerValuesMinHold == null) ||
                                                (measuredSweepPoints != plotter_scan.PowerValuesMinHold.Length))
                                            {
                                                plotter_scan.PowerValuesMinHold = new float[measuredSweepPoints];
                                                YCPMinH = new float[measuredSweepPoints];
                                            }

                                            if (ResetMinHoldFlag_Demod)
                                            {
                                                YDemodDataMinH[InternalIndexPoint] = PlotPowerdBm;

                                                if (InternalIndexPoint < measuredSweepPoints)
                                                    YCPMinH[InternalIndexPoint] = yDemod[InternalIndexPoint];
                                            }
                                            else
                                            {
                                                if (YDemodDataMinH[InternalIndexPoint] > PlotPowerdBm)
                                                {
                                                    YDemodDataMinH[InternalIndexPoint] = PlotPowerdBm;
                                                }

                                                if (InternalIndexPoint < measuredSweepPoints
                                                    &&
                                                    YCPMinH[InternalIndexPoint] > yDemod[InternalIndexPoint])
                                                {
                                                    YCPMinH[InternalIndexPoint] = yDemod[InternalIndexPoint];
                                                }
                                            }

                                            plotter_scan.YdataMinH[InternalIndexPoint] = YDemodDataMinH[InternalIndexPoint];

                                            if (InternalIndexPoint < measuredSweepPoints)
                                                plotter_scan.PowerValuesMinHold[InternalIndexPoint] = YCPMinH[InternalIndexPoint];

                                            if (ResetMinHoldFlag_Demod
                                                &&
                                                (i == (StopIndexPoint - 1)))
                                            {
                                                ResetMinHoldFlag_Demod = false;
                                            }
                                        }
                                        InternalIndexPoint++;
                                    }
                                }
                                //Waterfall Values

                                if (evrivexWaterfall1.Visible)
                                    evrivexWaterfall1.AddData(plotter_scan.Ydata, plotter_scan.Ydata.Length);


                                //CHECK MAX LEVEL
                                if (IndexForWatherfall_X_BIN > PointDiv[0] / 2)
                                {
                                    // The level check uses PointDiv[0] bins around the same
                                    // centre. If that would pass the end of xDemod, the whole
                                    // spectrum from 0 is used instead of a moved window. The
                                    // largest offset value found becomes MaxLevelPloted, which was
                                    // reset to -200 earlier in the pass.
                                    StartIndexPoint = IndexForWatherfall_X_BIN - PointDiv[0] / 2;
                                    StopIndexPoint = IndexForWatherfall_X_BIN + PointDiv[0] / 2;

                                    if (StopIndexPoint >= xDemod.Length)
                                    {
                                        StopIndexPoint = xDemod.Length;

                                        StartIndexPoint = 0;
                                    }
                                }
                                else
                                {
                                    StartIndexPoint = 0;

                                    StopIndexPoint = PointDiv[0];
                                }

                                //Power proc
                                for (int i = StartIndexPoint; i < StopIndexPoint; i++)
                                {
                                    PlotPowerdBm = xDemod[i] + antennaGainVal;

                                    if (plotter_scan.MaxLevelPloted < PlotPowerdBm)
                                        plotter_scan.MaxLevelPloted = PlotPowerdBm;
                                }

                                //CP proc - 2019-06-10 I don't want to view CP when it is checking levels
                                if ((!AutoTaraturaGO)
                                        &&
                                        (!EndTaratura))
                                {
                                    // Channel power is processed only when no calibration is
                                    // running or has just ended. With a view mode active, the
                                    // power arrays are reallocated and the zoom and channel lines
                                    // recomputed. This happens when their length differs from
                                    // measuredSweepPoints or a recalculation was requested.
                                    if (CP_ModeView != CP_View.Disable)
                                    {
                                        if ((plotter_scan.PowerValues == null)
                                           ||
                                           (plotter_scan.PowerValues.Length != measuredSweepPoints)
                                           ||
                                           RecalculatePointCP
                                           )
                                        {
                                            plotter_scan.PowerValues = new float[measuredSweepPoints];
                                            GlobalPowerValues = new float[measuredSweepPoints];
                                            InitGlobalPower();

                                            // Check for plotter zoom setting
                                            ChangePlotParamsZoom();

                                            CalculateCPlinePoint(measuredSweepPoints);

                                            InitPlotCb(true);

                                            RecalculatePointCP = false;
                                        }
                                    }

                                    CalculateCPpowerGrid(yDemod);

                                    // gridCP has one row more than there are channels, so RowCount
                                    // - 1 is compared with measuredSweepPoints. A mismatch or a
                                    // refresh request rebuilds the table from yDemod and selects
                                    // the middle channel. Otherwise the rows are updated in place,
                                    // unless the table is in MaxTab mode.
                                    if ((gridCP.RowCount - 1 != measuredSweepPoints)
                                        || RefrechCPtable)
                                    {
                                        plotter_scan.PowerValues = new float[measuredSweepPoints];
                                        GlobalPowerValues = new float[measuredSweepPoints];
                                        InitGlobalPower();

                                        // Clear Table CP, ChStart, ChStop, ID, timestamp 
                                        ClearSelectGrid();

                                        // Create range of CP Channels and CPvalue for the Table
                                        AddgridDelegate(yDemod);

                                        // Calculate ChStart and ChStop of each CP channels
                                        CalculateChStart_ChStopDelegate(yDemod.Length);

                                        // Create Range bandwidth of CP channel [Default:25000]
                                        if (CP_ActivateTetraFile)
                                        {
                                            SetTableCP_TetraInfoDelegate();
                                        }

                                        // Initial Select Cp at half of frame
                                        SelectGrid(measuredSweepPoints / 2, true);

                                        RefrechCPtable = false;
                                    }
                                    else if ((gridCP.RowCount - 1 == measuredSweepPoints) &&
                                        (EnableTableCP != CP_Table.MaxTab))
                                    {
                                        UpdategridDelegate(yDemod);
                                        SelectGrid(measuredSweepPoints / 2, false);
                                    }

                                    //CP Export - FIX BUG PLOTTRR VECTOR
                                    // Getting more CP value / overwrite when thersholder of  GlobalPowerValues in dll is
                                    // less than measuredSweepPoints [when changing from 5M to 20M for example]
                                    if (gridCP.RowCount - 1 == measuredSweepPoints)
                                    {
                                        for (int i = 0; i < measuredSweepPoints; i++)
                                            plotter_scan.PowerValues[i] = yDemod[i];
                                    }

                                }

                                // Advances the averaging row after each processed spectrum, and
                                // wrapping to 0 marks the ring full. With depth 4, rows 0 to 3
                                // fill over four passes and averaging starts on the fourth. If
                                // PlotAvgDepth.UiVal shrinks below the current row, the less-than
                                // test wraps the row to 0 on the next pass.
                                if (PlotAvgIndex < (PlotAvgDepth.UiVal - 1))
                                {
                                    PlotAvgIndex = PlotAvgIndex + 1;
                                }
                                else
                                {
                                    PlotAvgIndex = 0;
                                    PlotArrayFull = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                string err = "PAN Spectrum exc: " + ex.Message;
                                WriteDebug(err);
                            }
                        }
                        else
                        {
                            string err = "PAN Spectrum Error: " + retVal.ToString();
                            WriteDebug(err);
                        }

                        // Updates the countdown label on every pass, even when the spectrum read
                        // failed.
                        UpbatelblTimerDelegate(TimerCP.Elapsed);
                        // The period is the CP_TimeList entry in seconds, compared in
                        // milliseconds. When it expires the timer is stopped and zeroed, the
                        // accumulated power values are saved, and in Auto mode the button returns
                        // to its idle colours. A stopped timer never triggers a save.
                        if (TimerCP.IsRunning && TimerCP.ElapsedMilliseconds >= CP_TimeList[CP_Time.UiVal] * 1000)
                        {
                            TimerCP.Stop();
                            TimerCP.Reset();
                            StartSaveCPDelegate(GlobalPowerValues);

                            if (PanMode == ModeWork.Auto)
                            {
                                UpdateBtnColorDelegate(0);
                            }
                        }

                        // Redraws are requested on every pass that is not waiting for a load,
                        // including passes with a failed read.
                        RefreshPlotCb();
                        RefreshWaterfallCb();
                        RefreshPlot3Cb();
                    }
                    // The pause between passes in milliseconds; it also sets how quickly the loop
                    // notices RunVnaThread being cleared.
                    Thread.Sleep(UIResfreshTime.UiVal); //Update rate on screen
                }
                catch (Exception ex)
                {
                    string err = "PAN Loop exc: " + ex.Message;
                    WriteDebug(err);
                }
            }
        }

        /// <summary>
        /// Sets BtnH3 colours: mode 1 gives red with gray text, and any other value gives gray with
        /// light text. From a worker thread the change is queued with BeginInvoke, and the call
        /// returns before it is applied.
        /// </summary>
        void UpdateBtnColorDelegate(int mode)
        {
            if (BtnH3.InvokeRequired)
            {
                BtnH3.BeginInvoke((MethodInvoker)(() =>
                {
                    if (mode == 1)
                    {
                        BtnH3.BackColor = Color.Red;
                        BtnH3.ForeColor = Color.DimGray;
                    }
                    else
                    {
                        BtnH3.BackColor = Color.DimGray;
                        BtnH3.ForeColor = Color.Snow;
                    }
                }));
            }
            else
            {
                if (mode == 1)
                {
                    BtnH3.BackColor = Color.Red;
                    BtnH3.ForeColor = Color.DimGray;
                }
                else
                {
                    BtnH3.BackColor = Color.DimGray;
                    BtnH3.ForeColor = Color.Snow;
                }
            }
        }

        /// <summary>
        /// Shows the time left in the channel power period as the configured seconds minus the
        /// elapsed time. Total 10 s and elapsed 3.45 s leave 6.55 s, and the 550 ms part divided by
        /// 100 gives the tenth, so the label reads "CP 06.5s". TimeSpan.Seconds is only the seconds
        /// component, 0 to 59.
        /// </summary>
        void UpbatelblTimerDelegate(TimeSpan ts)
        {
            if (lblCPTime.InvokeRequired)
            {
                lblCPTime.BeginInvoke((MethodInvoker)(() =>
                {
                    TimeSpan totalTime = new TimeSpan(0, 0, CP_TimeList[CP_Time.UiVal]);
                    TimeSpan sub = totalTime - ts;
                    int _ms = sub.Milliseconds / 100;
                    lblCPTime.Text = string.Format("CP {0:00}.{1:0}s", sub.Seconds, _ms);
                }));
            }
            else
            {
                TimeSpan totalTime = new TimeSpan(0, 0, CP_TimeList[CP_Time.UiVal]);
                TimeSpan sub = totalTime - ts;
                int _ms = sub.Milliseconds / 100;
                lblCPTime.Text = string.Format("CP {0:00}.{1:0}s", sub.Seconds, _ms);
            }
        }

        /// <summary>
        /// Makes sure the settings folder exists, with Directory.CreateDirectory also creating
        /// missing parent folders. The settings file path is then set inside it either way.
        /// </summary>
        void CheckSettingsDirectory()
        {
            string folderPathSetting = DeviceInfoHw.FolderPath;

            if (!Directory.Exists(folderPathSetting))
            {
                Directory.CreateDirectory(folderPathSetting);
            }

            SettingFilePath = Path.Combine(folderPathSetting, "Settings.xml");
        }

        /// <summary>
        /// Loads the PAN settings from FilePath into UI values and controls. Any failure, including
        /// a missing PAN node, goes to the catch. With SaveOnLoadException set, a new file is
        /// written (after the default preset when DefaultPresetFlg is set) and reloaded once with
        /// both flags false, so a second failure shows a message box instead of recursing. Values
        /// read before a failure stay applied.
        /// </summary>
        void SwSettingsLoad(string FilePath, bool SaveOnLoadException, bool DefaultPresetFlg)
        {
            try
            {
                Xmlconfig xml = new Xmlconfig(FilePath, false);
                // A file that other modes wrote but this one never did is taken as a missing one.
                if (!xml.ExistNode("//PAN"))
                    throw new FileNotFoundException("No PAN settings", FilePath);

                //READ FREQ
                StartFrequency.LoadFromString(xml.Settings["PAN"]["FREQ"]["START"].Value);

                StopFrequency.LoadFromString(xml.Settings["PAN"]["FREQ"]["STOP"].Value);

                //READ TRACE
                TraceStateVector = (TraceState)(Convert.ToInt32(!xml.Settings["PAN"]["TRACE"]["STATE"].boolValue));

                // TraceStateVector above is the stored boolean negated and cast, so STATE true
                // gives the enum value 0 and false gives 1.
                TraceFormatVector = GetTraceFormat(xml.Settings["PAN"]["TRACE"]["FORMATNB"].intValue);

                RefLevel[0].UiVal = Convert.ToDouble(xml.Settings["PAN"]["TRACE"]["REFLEVEL"].floatValue);

                RefPosition[0].UiVal = Convert.ToDouble(xml.Settings["PAN"]["TRACE"]["POSITION"].intValue);

                PointPerDivIdx[0].UiVal = xml.Settings["PAN"]["TRACE"]["SCALEIDX"].intValue;

                TraceDisplayModeVector = GetTraceDisplayMode(xml.Settings["PAN"]["TRACE"]["DISPLAYMODE"].intValue);

                //READ SETUP
                BwFilterIdx.UiVal = xml.Settings["PAN"]["SETUP"]["BANDWIDTHINDEX"].intValue;

                //READ SWEPPOINTS
                SweepPointN.UiVal = xml.Settings["PAN"]["SETUP"]["SWEEPPOINTS"].intValue;

                //READ SWEEPPOINT NUMBERARRAY
                SearchInPointNumberArray(SweepPointN.UiVal);

                //READ refresh time
                UIResfreshTime.UiVal = xml.Settings["PAN"]["SETUP"]["REFRESHTIME"].intValue;

                //READ PrintScreenDir from setting
                PrintScreenDir = xml.Settings["PAN"]["SETUP"]["PRINTSCREENDIR"].Value;

                //READ TraceDir
                TraceDir = xml.Settings["PAN"]["SETUP"]["TRACEDIR"].Value;

                //READ ReportDir
                ReportDir = xml.Settings["PAN"]["SETUP"]["REPORTDIR"].Value;

                //READ STEP KNOB RATIO
                StepKnobRatio.LoadFromString(xml.Settings["PAN"]["FREQ"]["STEPKNOBRATIO"].Value);

                //SCREEN KEYBOARD
                if (xml.Settings["PAN"]["FREQ"]["SCREENKEYBOARD"].Value == "on")
                {
                    EnableOnScreenKeyboard = true;
                    // From a worker thread, control visibility is queued with BeginInvoke instead
                    // of being set directly.
                    if (pictureBoxKeyboard.InvokeRequired)
                    {
                        pictureBoxKeyboard.BeginInvoke((MethodInvoker)(() =>
                        {
                            pictureBoxKeyboard.Visible = true;
                        }));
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
                        pictureBoxKeyboard.BeginInvoke((MethodInvoker)(() =>
                        {
                            pictureBoxKeyboard.Visible = false;
                        }));
                    }
                    else
                    {
                        pictureBoxKeyboard.Visible = false;
                    }
                }

                //plotter cursor
                bool valCursor = xml.Settings["PAN"]["SETUP"]["CURSOR"].boolValue;
                if (pictureBoxKeyboard.InvokeRequired)
                {
                    plotter_scan.BeginInvoke((MethodInvoker)(() =>
                    {
                        plotter_scan.CursorStringEnabled = valCursor;
                    }));
                }
                else
                {
                    plotter_scan.CursorStringEnabled = valCursor;
                }
                FreqMode = xml.Settings["PAN"]["SETUP"]["FREQMODE"].intValue;
                RealTimePointUpdate = xml.Settings["PAN"]["SETUP"]["RTPE"].boolValue;
                SwapMode = xml.Settings["PAN"]["SETUP"]["SWAPIQ"].boolValue;
                OffsetHzFreq.UiVal = xml.Settings["PAN"]["SETUP"]["OFFSETFREQ"].intValue;
                CenterFreqManual.LoadFromString(xml.Settings["PAN"]["FREQ"]["CENTERMANUAL"].Value);

                //READ ANTENNA CORRECTION

                EnableAntennaFact = xml.Settings["PAN"]["SETUP"]["ENATENNACORR"].boolValue;

                //Load Units in PAN500
                Units_dBm = xml.Settings["PAN"]["SETUP"]["UNITS"].boolValue;

                AntennaGain.LoadFromString(xml.Settings["PAN"]["SETUP"]["ANTENNAGAIN"].Value);

                //LOAD MIN/MAX HOLD
                EnMinHold = xml.Settings["PAN"]["SETUP"]["ENMINHOLD"].boolValue;
                EnMaxHold = xml.Settings["PAN"]["SETUP"]["ENMAXHOLD"].boolValue;
                //LOAD USER Max Min values for  waterfall
                MaxValControlWaterfall = xml.Settings["PAN"]["SETUP"]["WATERFALLMAX"].intValue;
                MinValControlWaterfall = xml.Settings["PAN"]["SETUP"]["WATERFALLMIN"].intValue;

                PlotPercentuale.UiVal = xml.Settings["PAN"]["SETUP"]["PLOTPERCENT"].intValue;
                EnableTableCP = (CP_Table)xml.Settings["PAN"]["SETUP"]["CPTABLE"].intValue;
                PlotAvgDepth.UiVal = xml.Settings["PAN"]["SETUP"]["AVGDEPTH"].intValue;
                GloabalSpan.UiVal = xml.Settings["PAN"]["SETUP"]["GLOABALSPAN"].intValue;
                CPColor.UiVal = xml.Settings["PAN"]["SETUP"]["CPCOLOR"].intValue;

                if (gridCP.InvokeRequired)
                {
                    gridCP.BeginInvoke((MethodInvoker)(() =>
                    {
                        gridCP.Visible = SetVisibleGrid();
                    }));
                }
                else
                {
                    gridCP.Visible = SetVisibleGrid();
                }

                //Loading Mk
                string tag_header;

                // Eight markers are read from the tags MK0 to MK7, each passed to the loader with
                // its index.
                for (int i = 0; i < 8; i++)
                {

                    tag_header = string.Format("MK{0}", i);

                    LoadMkStatusFromString(xml.Settings["PAN"]["SETUP"][tag_header].Value, i);
                }

                CP_ModeView = (CP_View)xml.Settings["PAN"]["SETUP"]["CPMODE"].intValue;
                CP_StepDeg.UiVal = xml.Settings["PAN"]["SETUP"]["CPSTEPDEG"].intValue;
                CP_Deg.UiVal = xml.Settings["PAN"]["SETUP"]["CPDEG"].intValue;

                CP_ActivateTetraFile = xml.Settings["PAN"]["SETUP"]["CPTETRAFILEACTIVE"].boolValue;

                if (xml.Settings["PAN"]["SETUP"]["CPTETRAFILE"].Value != null ||
                    xml.Settings["PAN"]["SETUP"]["CPTETRAFILE"].Value != "")
                {
                    // A single space stored in CPTETRAFILE means no file and becomes an empty
                    // path; any other value is kept as stored.
                    if (xml.Settings["PAN"]["SETUP"]["CPTETRAFILE"].Value == " ")
                    {
                        CP_TetraFile = "";
                    }
                    else
                    {
                        CP_TetraFile = xml.Settings["PAN"]["SETUP"]["CPTETRAFILE"].Value;
                    }
                }

                AutoCorrectionFreq = xml.Settings["PAN"]["SETUP"]["FREQCORRECTION"].boolValue;
                EnableAutoTaraturaIniziale = xml.Settings["PAN"]["SETUP"]["AUTOTARINITIAL"].boolValue;

                CP_ModeType = (CP_Mode)xml.Settings["PAN"]["SETUP"]["CPTYPE"].intValue;
                CP_Time.UiVal = xml.Settings["PAN"]["SETUP"]["CPTIME"].intValue;

                //Font CP
                BtnH1.Text = "CP TAB " + Table_CP_lbl();
                // Labels, units, span index, channel conversion and the start/stop check are
                // derived after all values above are in place.
                SetLabelButtonH2Cb();

                // For select appropriate units 
                ViewFormat();

                // To set Span and Span ListIdx 
                FoundSpanListIdx();

                ConvertCh_to_Freq(0);

                // Check Start and Stop frequency to avoid above or under 0
                CheckStartStop_daCenter();

                // The TETRA channel file is loaded only when it is enabled and exists on disk; a
                // missing file is skipped without an error.
                if (CP_ActivateTetraFile && File.Exists(CP_TetraFile))
                {
                    LoadPanFileSetting();
                }

                // Plotter position
                ResizePlotterPanorama();

                // Read Span DLL
                CheckSpanDLL();

                LoadColorCP();

            }
            catch (Exception ex)
            {
                if (SaveOnLoadException)
                {
                    if (DefaultPresetFlg)
                    {
                        //L0 Save Default PRESET 
                        SaveDefaultPreset();
                    }
                    //try to save new settings file
                    SwSettingsSave(FilePath);
                    //reload
                    SwSettingsLoad(FilePath, false, false);
                }
                else
                {
                    // Shown when recovery is disabled, which is also the case in the reload made
                    // by the recovery path.
                    string err = "Load settings error\n" + ex.Message;
                    MessageBox.Show(err, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
