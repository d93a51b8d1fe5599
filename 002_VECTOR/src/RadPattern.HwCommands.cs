/*
 * Packs commands for the analyzer into byte buffers with BitConverter, passes them to
 * PNA4500DllInterfaceClass.DecodeCmdVNALib with a command code and a length, and parses any reply
 * the library leaves in the same ref buffer at fixed offsets. Most commands call the library only
 * when UseHW is set; otherwise they return 0 and leave their outputs unchanged. GenerateFreqTable
 * builds the sweep points from CalibDiscFrequencies, which CmdGetCalibDiscFreq loads, and from
 * marker positions set by CheckFreqTablePoints. CmdSendSweepTable then transmits those points.
 * CmdReadSpectrumParams must run before CmdRead5MHzSpectrum, whose size check uses the counts it
 * stores. The Cb methods rerun themselves on the UI thread through Invoke before acting on the
 * current menu.
 */
using System;
using System.Data;
using System.Timers;
using System.Threading;
using System.Windows.Forms;
using PNA4500DllInterface;


namespace VECTOR
{
        public partial class RadPattern : System.Windows.Forms.Form,  IRemoteCmd
    {
        // funzioni per il pilotaggio dell'hardware

        private int CmdGetTaratura()
        {
            // legge del PNA la scheda di taratura con cui si deve misurare:
            // in caso negativo viene restituito -1
            // tutti i campi devono essere combvertiti in intero signed (anche quelli che
            // normalmente sono unsigned) por non avere problemi quando si fa il grafico
            // WARNING: questa funzione è chiamata dalla risposta del segnale SignalIF,
            // la funzione deve restituire il più in fretta possibile per
            // evitare ritardi di rispota sul thread principalen (problemi con plotter, movimento motori, etc).

            int err = 0;
            // The one-byte buffer carries no request data; the reply is read from whatever buffer
            // the library leaves in inBuff through the ref parameter.
            byte[] inBuff = new byte[1];
            int inBuffSize=1;
            if (UseHW)
            {
                // Any negative library result maps to -1 and leaves TaraturaDLLFreq and
                // TaraturaDLLLevel unchanged; without hardware the method returns 0 and also
                // leaves them unchanged.
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_TARATURA, ref inBuff, ref inBuffSize) < 0)
                {
                    err = -1;
                }
                else
                {
                    int index = 0;
                    // Reply layout: a 2-byte signed frequency at offset 0, then a 2-byte signed
                    // level at offset 2, both in host byte order.
                    short FreqtaraturaInt = BitConverter.ToInt16(inBuff, index);
                    index += 2;
                    TaraturaDLLFreq = FreqtaraturaInt;
                    short leveltaraturac16 = BitConverter.ToInt16(inBuff, index);
                    index += 2;
                    // The cast to double makes this a floating division, so the fractional part of
                    // the scaled level is kept.
                    TaraturaDLLLevel = ((double)leveltaraturac16) / RefLevelDbMax;
                }
            }
            return err;
        }

        /// <summary>
        /// Builds SweepPointN.UiVal points at 1-unit spacing centred on FreqCentral. Example:
        /// FreqCentral 1000 with 11 points gives start 1000-5=995, loop entries 995 to 1004, and
        /// 1005 as the last entry.
        /// </summary>
        private UInt32[] GenerateFreqTableTaratura(int FreqCentral)
        {
            // funzione di campionamento in freq della PNA
            // crea una lista di frequenze con cui effettuare lo STEP
            // datamessa a punto per PNA110

            UInt32[] FreqTab = new UInt32[SweepPointN.UiVal];

            try
            {
                // SweepPointN.UiVal/2 is an integer division, so with an odd point count the table
                // is symmetric around FreqCentral.
                Double freqStart = FreqCentral - SweepPointN.UiVal/2; // trattasi di Hz o decadi di Hz
                Double freqStop = FreqCentral + SweepPointN.UiVal / 2; // trattasi di Hz o decadi di Hz
                Double freqDelta = 1; // Hz o Dhz
                Double fL = freqStart;
                for (int i = 0; i < SweepPointN.UiVal-1; i++)
                {
                    FreqTab[i] = Convert.ToUInt32(fL + i * freqDelta);
                }
                // The last slot is taken from freqStop rather than from the loop.
                FreqTab[SweepPointN.UiVal - 1] = Convert.ToUInt32(freqStop);
                Array.Sort(FreqTab);
            }
            catch (SystemException e)
            {
                // Convert.ToUInt32 throws OverflowException, a SystemException, for a negative
                // value, for example when FreqCentral is below half the point count. The exception
                // is swallowed, the sort is skipped, and the table is returned with its remaining
                // entries still 0.
                string s = e.Message;
            }

            return FreqTab;
        }

        /// <summary>
        /// Builds a linear sweep from StartFrequency to StopFrequency, scaled by freqDivisor. In
        /// calibration mode it also inserts extra points around each calibration discontinuity, so
        /// the returned array can be longer than SweepPointN.UiVal.
        /// </summary>
        private UInt32[] GenerateFreqTable()
        {
            // funzione di campionamento in freq della PNA
            // crea una lista di frequenze con cui effettuare lo STEP
            // datamessa a punto per PNA110
            
            UInt32[] FreqTab = new UInt32[SweepPointN.UiVal];
            // Example: a span of 100 with 11 points gives a step of 100/10 = 10 before scaling by
            // freqDivisor.
            Double fDelta = FrequencySpan.UiVal / (SweepPointN.UiVal - 1) * freqDivisor;
            Double fL = StartFrequency.UiVal * freqDivisor;
            if (!UICalibMode)
            {
                for (int i = 0; i < SweepPointN.UiVal - 1; i++)
                {
                    FreqTab[i] = Convert.ToUInt32(fL + i * fDelta);
                }
                // The last point comes straight from StopFrequency, so a rounded step cannot leave
                // the sweep short of the stop value.
                FreqTab[SweepPointN.UiVal - 1] = Convert.ToUInt32(StopFrequency.UiVal * freqDivisor);
            }
            else
            {
                // The base grid is built into a separate array first, because FreqTab is resized
                // while points are copied into it.
                UInt32[] tempFreqTab = new UInt32[SweepPointN.UiVal];
                for (int i = 0; i < SweepPointN.UiVal; i++)
                {
                    tempFreqTab[i] = Convert.ToUInt32(fL + i * fDelta);
                }
                tempFreqTab[SweepPointN.UiVal - 1] = Convert.ToUInt32(StopFrequency.UiVal * freqDivisor);
                // Preset frequencies to put in dis-calibration zone
                int j = 0;
                int k = 0;
                // May overwrite grid points with marker frequencies before the discontinuity
                // points are inserted, so markers land on existing slots.
                CheckFreqTablePoints(ref tempFreqTab);
                // Walks each pair of neighbouring base points; j is the next write slot in
                // FreqTab, which grows as points are inserted.
                for (int i = 0; i < SweepPointN.UiVal - 1; i++)
                {
                    FreqTab[j] = Convert.ToUInt32(tempFreqTab[i]);
                    j++;
                    // The scan for each pair starts at index k, which grows by one each time an
                    // insertion is made.
                    for (int h = k; h < CalibDiscFrequencies.Length; h++)
                    {
                        // For a discontinuity B, points are inserted at B-1 and B. Example: base
                        // points 1000 and 1010 with B=1005 insert 1004 and 1005. With B=1010 only
                        // 1009 is inserted, because 1010 is already the next base point.
                        UInt32 freqd = CalibDiscFrequencies[h] - 1;
                        if ((tempFreqTab[i] < freqd) && (tempFreqTab[i + 1] > freqd))
                        {
                            //adding 2 points
                            int iNewlen = FreqTab.Length;
                            // The array grows by 2, or by 1 when only B-1 is written below.
                            Array.Resize(ref FreqTab, iNewlen + ((tempFreqTab[i + 1] != (freqd + 1)) ? 2 : 1));
                            FreqTab[j] = freqd;
                            j++;
                            // check to avoid double freq 
                            if (tempFreqTab[i + 1] != (freqd + 1))
                            {
                                FreqTab[j] = freqd + 1;
                                j++;
                            }
                            k++;
                        }
                        else if ((tempFreqTab[i] == freqd) && (tempFreqTab[i + 1] != (freqd + 1)))
                        {
                            //adding 1 points
                            int iNewlen = FreqTab.Length;
                            // Here a base point already sits on B-1, so only B is added, and only
                            // when B is not the next base point. Example: base points 1004 and
                            // 1010 with B=1005 add 1005.
                            Array.Resize(ref FreqTab, iNewlen + 1);
                            FreqTab[j] = freqd + 1;
                            j++;
                            k++;
                        }
                    }
                }
                // The last base point closes the table at index j, its last slot.
                FreqTab[j] = tempFreqTab[tempFreqTab.Length - 1];
            }

            // the table is sorted again after adding the calibration points
            Array.Sort(FreqTab);

            return FreqTab;
        }
        
        /// <summary>
        /// For each enabled marker among the eight, finds its slot in the table with FindMkIdx and
        /// stores that slot index in the marker. When FindMkIdx sets its flag, the marker frequency
        /// is also written into that slot. markers must hold at least eight entries.
        /// </summary>
        private void CheckFreqTablePoints(ref UInt32[] inFreqTable)
        {
            // La funzione:
            // - di fatto ordina l'array delle frequenze in modo che i marker siano sul corretto punto della freq table
            // - popola la proprietà del marker con l'indice della freq table per il display di D2DL
            //      gestisce nel caso degli spettri principalmente i marker

            bool isOutOfRefCal = false;
            // The outer loop runs exactly once.
            for (int i = 0; i < 1; i++)
            {
                for (int iMk = 0; iMk < 8; iMk++)
                {
                    if (markers[iMk].Enabled)
                    {
                        bool Is_OutOfDisCal = false;
                        // The marker abscissa is scaled by freqDivisor into the same units as the
                        // table entries.
                        UInt32 mkFreq = Convert.ToUInt32(markers[iMk].AbscissaValue * freqDivisor);
                        int iMkFreq = FindMkIdx(mkFreq, inFreqTable, SweepPointN.UiVal, ref Is_OutOfDisCal);
                        if (Is_OutOfDisCal)
                        {
                            inFreqTable[iMkFreq] = mkFreq;
                        }
                        markers[iMk].FreqVectorIdx.UiVal = iMkFreq;
                        isOutOfRefCal = isOutOfRefCal || Is_OutOfDisCal;
                    }
                }
            }
            // When any slot was replaced, the plotter frequency vector is refreshed from the
            // FreqTable field, not from the table passed in. Only as many entries as the shorter
            // of the two arrays holds are copied.
            if (isOutOfRefCal)
            {
                if (plotterARP.FrequencyVector.Length >= FreqTable.Length)
                {
                    Array.Copy(FreqTable, plotterARP.FrequencyVector, FreqTable.Length);
                }
                else
                {
                    Array.Copy(FreqTable, plotterARP.FrequencyVector, plotterARP.FrequencyVector.Length);
                }
                // FreqStart and FreqStop take the first and last FreqTable entries, so FreqTable
                // must not be empty here.
                plotterARP.FreqStart = FreqTable[0];
                plotterARP.FreqStop = FreqTable[FreqTable.Length - 1];
            }
        }

        /// <summary>
        /// Packs the sweep header and the point list into one buffer and sends it as command 4. The
        /// library result is not checked, so the method returns 0 whenever it does not throw.
        /// </summary>
        private int CmdSendSweepTable(UInt32[] inFreqTable)
        {
            // Questo comando trasmette al PNA tutti i parametri da usare per lo sweep
            int err = 0; 
            // The fixed part written below is 33 bytes: seven 4-byte fields, one calibration
            // status byte and the 4-byte point count. VNA_CMD_SET_TARATURA_OFF must therefore be
            // at least 33. The trailing 4*ActiveMkNumber bytes are allocated but left zero by this
            // method.
            int cmdLen = VNA_CMD_SET_TARATURA_OFF + 4 * (inFreqTable.Length + ActiveMkNumber); // * 4 perche' ogni valore è un int di 4 byte
            int index = 0;
            int num_points_cal_calp = 0;

            // These run before MeasurementConfig and TracesStatus are packed;
            // CmdEnableExtIoCommunication and CmdGetMinMeasTime make the same calls before
            // packing.
            UpdateMeasStatus();
            UpdateTracesStatus();

            byte[] cmd = new byte[cmdLen];

            Array.Copy(BitConverter.GetBytes(MeasurementConfig), 0, cmd, index, 4);
            index += 4;
            Array.Copy(BitConverter.GetBytes(TracesStatus), 0, cmd, index, 4);
            index += 4;
            Array.Copy(BitConverter.GetBytes(SweepTime.UiVal), 0, cmd, index, 4);
            index += 4;
            Array.Copy(BitConverter.GetBytes(MeasPointTime.UiVal), 0, cmd, index, 4);
            index += 4;
            Array.Copy(BitConverter.GetBytes(OutputPowerAttenuation.UiVal), 0, cmd, index, 4);
            index += 4;
            // The calibration point count field is always sent as 0.
            Array.Copy(BitConverter.GetBytes(num_points_cal_calp), 0, cmd, index, 4);
            index += 4;
            // BwFilterIdx.UiVal indexes FilterBwPreset; an out-of-range index throws before
            // anything is sent.
            Array.Copy(BitConverter.GetBytes(FilterBwPreset[BwFilterIdx.UiVal]), 0, cmd, index, 4);
            index += 4;
            // The single status byte breaks 4-byte alignment, so the point count starts at offset
            // 29.
            cmd[index] = CalcCalStatusByte();
            index++;

            // The point count is followed by one 4-byte unsigned value per point; a 201-point
            // table adds 4 + 804 bytes.
            Array.Copy(BitConverter.GetBytes(inFreqTable.Length), 0, cmd, index, 4);
            index += 4;
            for (int i = 0; i < inFreqTable.Length; i++)
            {
                Array.Copy(BitConverter.GetBytes(inFreqTable[i]), 0, cmd, index, 4);
                index += 4;
            }
            if (UseHW)
            {
                PNA4500DllInterfaceClass.DecodeCmdVNALib(4, ref cmd, ref cmdLen);
            }
            return err;
        }

        /// <summary>
        /// Sends a 24-byte request and, on success, stores the spectrum point count and power
        /// channel count that CmdRead5MHzSpectrum needs. Returns -1 on a library error, -2 on an
        /// unexpected length, 0 without hardware, and otherwise the library's non-negative result
        /// rather than 0.
        /// </summary>
        private int CmdReadSpectrumParams(int FpgaConfig, int Fstart, int Fstop, ushort ptsSize)
        {
            int err = 0;
            int inBuffSize = 1;

            if (UseHW)
            {
                // Read chart parameters from VNA
                var nParams = 4;
                // 24 bytes: five 4-byte fields (point index 4, FpgaConfig, a zero maximum, Fstart,
                // Fstop) and two 2-byte fields (chart size 2048, ptsSize).
                byte[] inBuffer = new byte[nParams * 4 + 2 * 4];
                int inBuffIndex = 0;
     
                ushort maxPointPerChart = 2048;
                var dPointIndex = 4;
                UInt32 maxSpectrumPoints = 0;

                byte[] tmpBuffer = BitConverter.GetBytes(dPointIndex);
                Array.Copy(tmpBuffer, 0, inBuffer, inBuffIndex, tmpBuffer.Length);
                inBuffIndex += tmpBuffer.Length;

                tmpBuffer = BitConverter.GetBytes(FpgaConfig);
                Array.Copy(tmpBuffer, 0, inBuffer, inBuffIndex, tmpBuffer.Length);
                inBuffIndex += tmpBuffer.Length;

                maxSpectrumPoints = 0;
                tmpBuffer = BitConverter.GetBytes(maxSpectrumPoints);
                Array.Copy(tmpBuffer, 0, inBuffer, inBuffIndex, tmpBuffer.Length);
                inBuffIndex += tmpBuffer.Length;
                tmpBuffer = BitConverter.GetBytes(Fstart);
                Array.Copy(tmpBuffer, 0, inBuffer, inBuffIndex, tmpBuffer.Length);
                inBuffIndex += tmpBuffer.Length;
                tmpBuffer = BitConverter.GetBytes(Fstop);
                Array.Copy(tmpBuffer, 0, inBuffer, inBuffIndex, tmpBuffer.Length);
                inBuffIndex += tmpBuffer.Length;
                tmpBuffer = BitConverter.GetBytes(maxPointPerChart);
                Array.Copy(tmpBuffer, 0, inBuffer, inBuffIndex, tmpBuffer.Length);
                inBuffIndex += tmpBuffer.Length;
                tmpBuffer = BitConverter.GetBytes(ptsSize);
                Array.Copy(tmpBuffer, 0, inBuffer, inBuffIndex, tmpBuffer.Length);
                inBuffIndex += tmpBuffer.Length;

                err = PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_SPECTRUM_PARAMS, ref inBuffer, ref inBuffSize);

                if (err < 0)
                {
                    err = -1;
                    return err;
                }

                // The result is accepted if it equals either the length the library wrote back
                // into inBuffSize or the 24 request bytes.
                if (err != inBuffSize && err != inBuffIndex)
                {
                    err = -2;
                    return err;
                }

                // The two counts are 4-byte integers at offsets 8 and 12 of the reply; the first 8
                // bytes are skipped.
                inBuffIndex = 8;
                nSpectrumPointsRequested = BitConverter.ToInt32(inBuffer, inBuffIndex);
                inBuffIndex += 4;
                nPowerChannelsRequested = BitConverter.ToInt32(inBuffer, inBuffIndex);
            }
            return err;
        }

        /// <summary>
        /// Command 5 reply: status, index of the last measurement and measurement count as 4-byte
        /// integers, then two floats per measurement. Example: MeasCount 100 reads 200 floats from
        /// bytes 12 to 811. The ref outputs are written only on success with hardware.
        /// </summary>
        private int CmdReadSweepData(ref int VnaStatus, ref int LastMeasidx, ref int MeasCount, ref float[] MeasData)
        {
            int err = 0;
            byte[] inBuffer = new byte[1];
            int inBuffSize = 1;
            if (UseHW)
            {
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(5, ref inBuffer, ref inBuffSize) < 0)
                {
                    err = -1;
                    WriteDebug("DecodeCmdVNALib error!");
                }
                else
                {
                    int idx = 0;
                    VnaStatus = BitConverter.ToInt32(inBuffer, idx);
                    idx += 4;
                    LastMeasidx = BitConverter.ToInt32(inBuffer, idx);
                    idx += 4;
                    MeasCount = BitConverter.ToInt32(inBuffer,idx);
                    idx += 4;
                    MeasData = new float[MeasCount * 2];
                    for (int i = 0; i < MeasData.Length; i++)
                    {
                        MeasData[i] = BitConverter.ToSingle(inBuffer, idx);
                        idx += 4;
                    }
                }
            }
            return err;
        }

        /// <summary>
        /// Sends StartCalParam as a 4-byte value with command 6, then clears it through the ref.
        /// The clear happens even without hardware and even after a failure.
        /// </summary>
        private int CmdStartCalib(ref int StartCalParam)
        {
            int err = 0;
            byte[] inBuffer = BitConverter.GetBytes(StartCalParam);
            int inBuffLen = inBuffer.Length;
            if (UseHW)
            {
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(6, ref inBuffer, ref inBuffLen) < 0)
                {
                    err = -1;
                }
            }
            // Both tests reduce to bit 1 being set: values 2 and 3 request a resend of the sweep
            // table, while 1 does not. The flag is set even when the command failed.
            if (((StartCalParam & 0x3) == 0x3) || ((StartCalParam & 0x2) == 0x2))
            {
                ForceSendSweepTable = true;
            }
            StartCalParam = 0;
            return err;
        }

        /// <summary>
        /// Sends Mask with command 7; the length argument starts at 0 and is not read back.
        /// </summary>
        private int CmdResetStatus(int Mask)
        {
            int err = 0;
            byte[] inBuffer = BitConverter.GetBytes(Mask);
            int inBuffLen = 0;
            if (UseHW)
            {
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(7, ref inBuffer, ref inBuffLen) < 0)
                {
                    err = -1;
                }
            }
            return err;
        }

        /// <summary>
        /// Request: one selector byte, 0x01 for S11, 0x02 for S21 and 0 for any other trace,
        /// followed by the serialized directory string. It is sent as command 9.
        /// </summary>
        private int CmdSavePresetCalib(TraceMeas meas, string PresetCalDir)
        {
            int err = 0;
            byte[] Presetcalpath = SerializeString(PresetCalDir);
            byte[] inBuffer = new byte[1 + Presetcalpath.Length];
            int index = 0;
            inBuffer[index] = 0;
            if (meas == TraceMeas.S11) { inBuffer[0] |= 0x01; }
            if (meas == TraceMeas.S21) { inBuffer[0] |= 0x02; }
            index++;
            Array.Copy(Presetcalpath, 0, inBuffer, index, Presetcalpath.Length);
            if (UseHW)
            {
                int inBuffLen = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(9, ref inBuffer, ref inBuffLen) < 0)
                {
                    err = -1;
                }
            }
            return err;
        }

        /// <summary>
        /// Same layout as CmdSavePresetCalib, sent as command 10.
        /// </summary>
        private int CmdLoadPresetCalib(TraceMeas meas, string PresetCalDir)
        {
            int err = 0;
            byte[] Presetcalpath=SerializeString(PresetCalDir);
            byte[] inBuffer = new byte[1+Presetcalpath.Length];
            int index = 0;
            inBuffer[index] = 0;
            if (meas == TraceMeas.S11) { inBuffer[0] |= 0x01; }
            if (meas == TraceMeas.S21) { inBuffer[0] |= 0x02; }
            index++;
            Array.Copy(Presetcalpath, 0, inBuffer, index, Presetcalpath.Length);
            if (UseHW)
            {
                int inBuffLen = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(10, ref inBuffer, ref inBuffLen) < 0)
                {
                    err = -1;
                }
            }
            return err;
        }

        /// <summary>
        /// Reloads CalibDiscFrequencies, the list GenerateFreqTable inserts extra points around in
        /// calibration mode.
        /// </summary>
        private int CmdGetCalibDiscFreq()
        {
            int err = 0;
            byte[] inBuffer = new byte[0];
            int inBuffLen = 0;
            int idx = 0;
            // Reset first, so without hardware or after a library error the list is empty and
            // calibration mode inserts no extra points.
            CalibDiscFrequencies = new UInt32[0];
            
            if (UseHW)
            {
                try
                {
                    if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_CALIB_DISC_FREQ, ref inBuffer, ref inBuffLen) < 0)
                    {
                        err = -1;
                    }
                    else
                    {
                        // Reply: a 4-byte count followed by that many 8-byte unsigned values. Each
                        // value is narrowed to 32 bits, and Convert.ToUInt32 throws
                        // OverflowException for values above UInt32.MaxValue.
                        int NumPoints = BitConverter.ToInt32(inBuffer, idx);
                        idx += 4;
                        CalibDiscFrequencies = new UInt32[NumPoints];
                        for (int i = 0; i < NumPoints; i++)
                        {
                            UInt64 temp = BitConverter.ToUInt64(inBuffer, idx);
                            idx += 8;
                            CalibDiscFrequencies[i] = Convert.ToUInt32(temp);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A parse or conversion error is only logged. err stays 0, and the array keeps
                    // the entries read so far with the rest left at 0.
                    WriteDebug("CmdGetCalibDiscFreq:" + ex.Message);
                }
            }
            return err;
        }

        /// <summary>
        /// Probes the device with VNA_GET_VEM_HW even without UseHW. DeviceInfoHw.pan500 records
        /// only whether the command was accepted (1) or rejected (0); the reply content is not
        /// read.
        /// </summary>
        private void FoundPan500()
        {
            byte[] inBuffer = new byte[1];
            int inBuffSize = 1;
            if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_GET_VEM_HW, ref inBuffer, ref inBuffSize) >= 0)
            {
                DeviceInfoHw.pan500 = 1;
            }
            else
            {
                DeviceInfoHw.pan500 = 0;
            }
            return;
        }

        /// <summary>
        /// Requests the spectrum and power values, retrying until the reply is as long as the
        /// counts from CmdReadSpectrumParams predict. Each raw sample is then converted to float
        /// according to ptsSize. On success the method returns the library's byte count.
        /// </summary>
        private int CmdRead5MHzSpectrum( int Fstart, int Fstop, ushort ptsSize, ref int MeasCount, ref int PwrCount, ref float[] MeasData, ref float[] PwrValues)
        {
            // Questo comando legge lo spettro del PNA con riferimento un riferimento interno 
            int err = 0;
            int inBuffSize = 1;
            int index=0;
            byte[] inBuffer;

            if (UseHW)
            {
                // Zero counts mean CmdReadSpectrumParams has not stored its results; the expected
                // size below would then be only 8 bytes.
                if (nSpectrumPointsRequested == 0 || nPowerChannelsRequested == 0)
                {
                    string errMessage = "Plot Error: chiamare CmdReadSpectrumParams PRIMA di richiedere lo spettro";
                    WriteDebug(errMessage);
                    return -1;
                }

                int refreshCount = -1;
                int tempDataSize = 0;
                // The loop has no retry limit: it repeats until the library returns an error or at
                // least the expected number of bytes.
                do
                {
                    refreshCount++;
                    var nParams = 4;
                    // Rebuilt on each pass because the ref call replaces inBuffer with the reply.
                    // The 16 bytes are point index 0, Fstart and Fstop as 4-byte values, then
                    // chart size 2048 and ptsSize as 2-byte values.
                    inBuffer = new byte[nParams * 4];
                    index = 0;
                    int dPointIndex = 0;             
                    ushort maxPointPerChart = 2048;
                    // 8 bytes cover the two 4-byte counts, plus one ptsSize sample per spectrum
                    // point and per power channel. Example: 1024 points, 8 channels and ptsSize 2
                    // give 8 + 2048 + 16 = 2072 bytes.
                    int expectedDataSize = 8 + nSpectrumPointsRequested * ptsSize + nPowerChannelsRequested * ptsSize;

                    byte[] tmpBuffer = BitConverter.GetBytes(dPointIndex);
                    Array.Copy(tmpBuffer, 0, inBuffer, index, tmpBuffer.Length);
                    index += tmpBuffer.Length;

                    tmpBuffer = BitConverter.GetBytes(Fstart);
                    Array.Copy(tmpBuffer, 0, inBuffer, index, tmpBuffer.Length);
                    index += tmpBuffer.Length;

                    tmpBuffer = BitConverter.GetBytes(Fstop);
                    Array.Copy(tmpBuffer, 0, inBuffer, index, tmpBuffer.Length);
                    index += tmpBuffer.Length;

                    tmpBuffer = BitConverter.GetBytes(maxPointPerChart);
                    Array.Copy(tmpBuffer, 0, inBuffer, index, tmpBuffer.Length);
                    index += tmpBuffer.Length;

                    tmpBuffer = BitConverter.GetBytes(ptsSize);
                    Array.Copy(tmpBuffer, 0, inBuffer, index, tmpBuffer.Length);
                    index += tmpBuffer.Length;

                    tempDataSize = expectedDataSize;
                    err = PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_PANORAMA_SPECTRUM, ref inBuffer, ref inBuffSize);
                } while ((err >= 0) && (err < tempDataSize));

                // On error only a debug line is written; the ref outputs keep their previous
                // values and the negative code is returned.
                if (err < 0)
                {
                    string errMessage = "Plot Error: " + err.ToString();
                    WriteDebug(errMessage);
                }
                else
                {
                    int idx = 0;

                    idx = 0;
                    int NumPoints = 0;
                    // Measured signal spectrum data
                    NumPoints = BitConverter.ToInt32(inBuffer, idx);
                    idx += 4;
                    float[] tempMeasData = new float[NumPoints];
                    for (int i = 0; i < NumPoints; i++)
                    {
                        double temp = 0.0d;
                        // With 1-byte samples the result is 50 minus the byte, so 30 becomes 20.
                        // With 2 bytes it is 50 minus the unsigned value divided by RefLevelDbMax,
                        // and a 4-byte float is used as is. Any other ptsSize yields 0 for every
                        // sample but still advances idx by ptsSize.
                        switch (ptsSize)
                        {
                            case 1:
                                temp = 50.0 - Convert.ToDouble(inBuffer[idx]);
                                break;
                            case 2:
                                temp = 50.0 - Convert.ToDouble(BitConverter.ToUInt16(inBuffer, idx)) / RefLevelDbMax;
                                break;
                            case 4:
                                temp = Convert.ToDouble(BitConverter.ToSingle(inBuffer, idx));
                                break;
                        }
                        tempMeasData[i] = Convert.ToSingle(temp);
                        idx += ptsSize;
                    }
                    // Copied into a fresh array, so the caller's MeasData is replaced only after
                    // every sample has decoded.
                    MeasData = new float[NumPoints];
                    Array.Copy(tempMeasData, 0, MeasData, 0, NumPoints);

                    MeasCount = NumPoints;


                    // The power block follows directly after the last spectrum sample and has its
                    // own 4-byte count; a negative count is treated as 0.
                    NumPoints = BitConverter.ToInt32(inBuffer, idx);
                    if (NumPoints < 0)
                        NumPoints = 0;
                    idx += 4;
                    PwrValues = new float[NumPoints];
                    for (int i = 0; i < NumPoints; i++)
                    {
                        double temp = 0.0d;
                        switch (ptsSize)
                        {
                            case 1:
                                temp = 50.0 - Convert.ToDouble(inBuffer[idx]);
                                break;
                            case 2:
                                // Unlike the spectrum block, 2-byte power samples are read as
                                // signed Int16.
                                temp = 50.0 - Convert.ToDouble(BitConverter.ToInt16(inBuffer, idx)) / RefLevelDbMax;
                                break;
                            case 4:
                                temp = Convert.ToDouble(BitConverter.ToSingle(inBuffer, idx));
                                break;
                        }
                        PwrValues[i] = Convert.ToSingle(temp);
                        idx += ptsSize;
                    }

                    PwrCount = NumPoints;
                }
            }
            return err;
        }

        /// <summary>
        /// Sends MeasurementConfig and TracesStatus, with bit 8 (value 256) set when flag is true.
        /// A false flag does not clear that bit if TracesStatus already has it. The library must
        /// report a reply length of exactly 8.
        /// </summary>
        private int CmdEnableExtIoCommunication(bool flag)
        {            
            int err = 0;
            int index = 0;
            int traceStatus = 0;
            byte[] inBuff = new byte[(2) * 4];
            UpdateMeasStatus();
            UpdateTracesStatus();
            traceStatus = TracesStatus;
            Array.Copy(BitConverter.GetBytes(MeasurementConfig), 0, inBuff, index, 4);
            index += 4;
            traceStatus |= (flag ? 1 * 256 : 0);
            Array.Copy(BitConverter.GetBytes(traceStatus), 0, inBuff, index, 4);
            index += 4;

            if (UseHW)
            {
                int buffLen = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_ENABLE_EXTIO_COMM, ref inBuff, ref buffLen) < 0)
                {
                    err = -1;
                }
                // This check runs even after a library error; both failures give -1.
                if (buffLen != (index))
                {
                    err = -1; // Error: bad response length
                }
            }
            return err;
        }

        /// <summary>
        /// 12-byte command 25: a 4-byte length field set to 4, then the configuration id and the
        /// force flag. Success needs the library to report back 12 bytes.
        /// </summary>
        private int CmdSetFpgaFout(int fpgaHwConfigID, int forceFlag)
        {
            int err = 0;
            int index = 0;
            int payloadLen;
            payloadLen = 4;
            byte[] inBuff = new byte[3 * 4];
            Array.Copy(BitConverter.GetBytes(payloadLen), 0, inBuff, index, 4);
            index += 4;
            Array.Copy(BitConverter.GetBytes(fpgaHwConfigID), 0, inBuff, index, 4);
            index += 4;
            Array.Copy(BitConverter.GetBytes(forceFlag), 0, inBuff, index, 4);
            index += 4;

            if (UseHW)
            {
                int buffLen = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(25, ref inBuff, ref buffLen) < 0)
                {
                    err = -1;
                }
                if (buffLen != (index))
                {
                    err = -1; // Error: bad response length
                }
            }
            // The 150 ms pause runs on every call, with or without hardware, and blocks the
            // calling thread.
            Thread.Sleep(150);
            return err;
        }

        /// <summary>
        /// Picks VNA_CMD_SIGNAL_ON or VNA_CMD_SIGNAL_OFF from state; the one-byte buffer carries no
        /// data.
        /// </summary>
        private int CmdEnableSignalVEM(bool state)
        {
            int err = 0;
            byte[] inBuffer = new byte[1];
            int inBuffLen = 0;
            if (UseHW)
            {
                if (state)
                {
                    if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SIGNAL_ON, ref inBuffer, ref inBuffLen) < 0)
                    {
                        err = -1;
                    }
                }
                else
                {
                    if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SIGNAL_OFF, ref inBuffer, ref inBuffLen) < 0)
                    {
                        err = -1;
                    }
                }
            }
            return err;
        }

        /// <summary>
        /// Sends MeasurementConfig and the bandwidth preset for BwPresetIdx with command 11. The
        /// minimum time is read from the first 4 bytes of the reply. Unlike most commands here, the
        /// library is called even without hardware.
        /// </summary>
        private int CmdGetMinMeasTime(int BwPresetIdx, out UInt32 MinMeasTime)
        {
            byte[] CmdBuff = new byte[2 * 4];
            int index = 0;
            int buffSize = 0;
            int err = 0;
            UpdateMeasStatus();
            Array.Copy(BitConverter.GetBytes(MeasurementConfig), 0, CmdBuff, index, 4);
            index += 4;
            // An out-of-range BwPresetIdx throws here, before the try block.
            Array.Copy(BitConverter.GetBytes(FilterBwPreset[BwPresetIdx]), 0, CmdBuff, index, 4);
            index += 4;
            buffSize = 0;
            // Set before the call, so it is 0 after a library error or an exception.
            MinMeasTime = 0;
            try
            {
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(11, ref CmdBuff, ref buffSize) < 0)
                {
                    err = -1;
                }
                else
                {
                    MinMeasTime = BitConverter.ToUInt32(CmdBuff, 0);
                }
            }
            catch (Exception evenEngConfigEx)
            {
                MinMeasTime = 0;
                if (UseHW)
                {
                    // Exceptions are shown in a message box only with hardware. err stays 0 in
                    // that case, so only MinMeasTime signals the failure.
                    System.Windows.Forms.MessageBox.Show("CmdGetMinMeasTime:" + BwPresetIdx.ToString()
                        + ";DataSize:" + Convert.ToString(buffSize) + ";\n" + evenEngConfigEx.Message);
                }
            }
            return err;
        }

        /// <summary>
        /// 9-byte request: the calibration type as one byte (unchecked keeps only the low 8 bits),
        /// the frequency as 4 bytes, then DDS and DAC as 2 bytes each. Array.Copy takes only the
        /// first bytes of each BitConverter array, which on a little-endian host are the low-order
        /// ones.
        /// </summary>
        private int CmdSetFreqAndLevel(AlcCalibrationPoint CalPoint)
        {
            int err = 0;
            int index = 0;
            byte[] CmdBuff = new byte[9];
            CmdBuff[index] = unchecked((byte)CalPoint.CalibrationType);
            index++;

            Array.Copy(BitConverter.GetBytes(CalPoint.Frequency), 0, CmdBuff, index, 4);
            index+=4;

            Array.Copy(BitConverter.GetBytes(CalPoint.DDS), 0, CmdBuff, index, 2);
            index += 2;

            Array.Copy(BitConverter.GetBytes(CalPoint.DAC), 0, CmdBuff, index, 2);

            if (UseHW)
            {
                int resLen = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(CMD_SET_FREQ_AND_LEVEL, ref CmdBuff, ref resLen) < 0)
                {
                    err = -1;
                }
            }
            return err;
        }

        /// <summary>
        /// The request is 8 zero bytes. The reply must hold 12 bytes: an int frequency at 0, a
        /// float level at 4 and an int calibration frequency at 8. The refs change only on success
        /// with hardware.
        /// </summary>
        private int CmdGetIF1FreqAndGlbOffsetLevel(ref int freq, ref float level_db, ref int freqTaratura)
        {
            int err = 0;
            int index = 0;
            byte[] CmdBuff = new byte[8];
            if (UseHW)
            {
                int resLen = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_IF1FREQ_GLBOFSLEV, ref CmdBuff, ref resLen) < 0)
                {
                    err = -1;
                }
                else
                {
                    // The fields are parsed only when the command succeeded.
                    freq = BitConverter.ToInt32(CmdBuff, index);
                    index += 4;
                    level_db = BitConverter.ToSingle(CmdBuff, index);
                    index += 4;
                    freqTaratura = BitConverter.ToInt32(CmdBuff, index);
                    index += 4;
                }
            }
            return err;
        }

        /// <summary>
        /// 8-byte request: the int frequency, then the float level in dB.
        /// </summary>
        private int CmdSetIF1FreqAndGlbOffsetLevel(int freq, float level_db)
        {
            int err = 0;
            int index = 0;
            byte[] CmdBuff = new byte[8];
            Array.Copy(BitConverter.GetBytes(freq), 0, CmdBuff, index, 4);
            index += 4;

            Array.Copy(BitConverter.GetBytes(level_db), 0, CmdBuff, index, 4);
            index += 4;

            if (UseHW)
            {
                int resLen = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_IF1FREQ_GLBOFSLEV, ref CmdBuff, ref resLen) < 0)
                {
                    err = -1;
                }
            }
            return err;
        }

        /// <summary>
        /// Reads the output power at 0 dB attenuation and the maximum attenuation as two 4-byte
        /// integers and derives the control ranges from them.
        /// </summary>
        private int CmdGetOutputPowerParam()
        {
            int err = 0;
            byte[] inBuffer = new byte[0];
            int inBuffLen = 0;
            int index = 0;
            if (UseHW)
            {
                try
                {
                    if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_OTUPUT_LEVEL_PARAM, ref inBuffer, ref inBuffLen) < 0)
                    {
                        err = -1;
                    }
                    else
                    {
                        OutputPowerAtAttenuation0dB = BitConverter.ToInt32(inBuffer, index);
                        index += 4;

                        MaxOutputPowerAttenuation = BitConverter.ToInt32(inBuffer, index);
                        index += 4;

                        // Aggiono i valori di range degli AR
                        OutputPowerAttenuation.MaxVal = MaxOutputPowerAttenuation;

                        OutputPower.MaxVal = OutputPowerAtAttenuation0dB;
                        // Example: 10 at 0 dB and a maximum attenuation of 70 give an OutputPower
                        // range of -60 to 10.
                        OutputPower.MinVal = OutputPowerAtAttenuation0dB - MaxOutputPowerAttenuation;
                        // ripeto le funzioni di update per ricalcolare le label
                        int tmpValue = OutputPowerAttenuation.UiVal;
                        OutputPowerAttenuation.UiVal = tmpValue;
                        tmpValue = OutputPower.UiVal;
                        OutputPower.UiVal = tmpValue;
                    }
                }
                catch (Exception)
                {
                }
            }
            // Exceptions while parsing or updating the controls are swallowed, so err is 0 even
            // then.
            return err;
        }

        /// <summary>
        /// Calls command 16 even without hardware. The reply is parsed by InitializeDeviceInfoHw
        /// only when the library returns exactly 0; any other value is returned unchanged.
        /// </summary>
        private int CmdGetDeviceInfoHw(ref DeviceInfoHwClass device)
        {
            int err = 0;
            byte[] inBuffer = new byte[0];
            int inBuffLen = 0;

            err = PNA4500DllInterfaceClass.DecodeCmdVNALib(16, ref inBuffer, ref inBuffLen);

            if (err == 0)
            {
                err = device.InitializeDeviceInfoHw(inBuffer, inBuffLen);
            }

            return err;
        }

        /// <summary>
        /// 12 bytes: operating mode, configuration id and window type as 4-byte values. The library
        /// must report back a length of 12.
        /// </summary>
        private int CmdSetParamsBeforeStart(UInt32 hwOperatingnMode, int hwConfigId, int winType)
        {
            int err = 0;
            int index = 0;
            byte[] CmdBuff = new byte[3*4];

            // Copy PubbOn flag
            Array.Copy(BitConverter.GetBytes(hwOperatingnMode), 0, CmdBuff, index, 4);
            index += 4;

            // Copy hwConfigID
            Array.Copy(BitConverter.GetBytes(hwConfigId), 0, CmdBuff, index, 4);
            index += 4;

            // Copy winType
            Array.Copy(BitConverter.GetBytes(winType), 0, CmdBuff, index, 4);
            index += 4;
            
            if (UseHW)
            {
                int resLen = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_INIT_PARAMS, ref CmdBuff, ref resLen) < 0)
                {
                    err = -1;   // Error: command response error
                }

                if (resLen != index)
                {
                    err = -1;   // Error: bad response length
                }
            }
            return err;
        }

        /// <summary>
        /// The MHz value is scaled by freqDivisor and sent as an 8-byte double after the 4-byte
        /// channel index. The reported length must be 12.
        /// </summary>
        private int CmdSetFpgaNco(int hwChannelIdx, double hwLoFreqMHz)
        {
            int err = 0;
            int index = 0;
            double argument;
            argument = hwLoFreqMHz * freqDivisor;
            byte[] CmdBuff = new byte[4 + 8];

            // Copy channel idx
            Array.Copy(BitConverter.GetBytes(hwChannelIdx), 0, CmdBuff, index, 4);
            index += 4;

            // Copy HW FOUT value
            Array.Copy(BitConverter.GetBytes(argument), 0, CmdBuff, index, 8);
            index += 8;

            if (UseHW)
            {
                int resLen = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_FPGA_NCO, ref CmdBuff, ref resLen) < 0)
                {
                    err = -1;   // Error: command response error
                }

                if (resLen != index)
                {
                    err = -1;   // Error: bad response length
                }
            }
            return err;
        }

        /// <summary>
        /// 6 bytes: a 4-byte payload length of 2, then the two option bytes. resLen starts at 6 and
        /// must still be 6 after the call. Without hardware nothing is packed or sent.
        /// </summary>
        private int CmdSetHwOptions(byte option1, byte option2)
        {
            int err = 0;
            byte[] CmdBuff = new byte[2 + 4];
            int resLen = CmdBuff.Length;

            int payloadLen = 2;
            if (UseHW)
            {
                int index = 0;

                Array.Copy(BitConverter.GetBytes(payloadLen), 0, CmdBuff, index, 4);
                index += 4;

                CmdBuff[index] = option1;
                index++;

                CmdBuff[index] = option2;
                index++;

                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_HWOPTIONS, ref CmdBuff, ref resLen) < 0)
                {
                    err = -1; // Error: command response error
                }

                if (resLen != CmdBuff.Length)
                {
                    err = -1;   // Error: bad response length
                }
            }
            return err;
        }

        /// <summary>
        /// Sends only the 4-byte length header and reads the two options from offsets 4 and 5 of
        /// the reply. On any failure both options are zeroed; without hardware they keep the values
        /// the caller passed in.
        /// </summary>
        private int CmdGetHwOptions(ref byte option1, ref byte option2)
        {
            int err = 0;
            byte[] CmdBuff = new byte[2 + 4];
            Array.Clear(CmdBuff, 0, CmdBuff.Length);
            int resLen = CmdBuff.Length;

            int payloadLen = 2;
            if (UseHW)
            {
                int index = 0;

                Array.Copy(BitConverter.GetBytes(payloadLen), 0, CmdBuff, index, 4);
                index += 4;

                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_HWOPTIONS, ref CmdBuff, ref resLen) < 0)
                {
                    option1 = 0;
                    option2 = 0;
                    err = -1; // Error: command response error
                    return err;
                }

                if (resLen !=CmdBuff.Length)
                {
                    option1 = 0;
                    option2 = 0;
                    err = -1;   // Error: bad response length
                    return err;
                }


                option1= CmdBuff[index];
                index++;

                option2 = CmdBuff[index];
                index++;
            }
            return err;
        }

        

        /// <summary>
        /// Reenters itself on the UI thread when called from another thread; Invoke blocks the
        /// caller until the UI thread has run it. Exceptions from Invoke are discarded, so a failed
        /// call has no effect.
        /// </summary>
        private void LoadMenuTraceCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate d = new LoadMenuDelegate(LoadMenuTraceCb);
                try { Invoke(d, param); }
                catch { }
            }
            else { LoadMenuTrace(param); }
        }

        /// <summary>
        /// Same marshalling as LoadMenuTraceCb, ending in LoadMenuUtility on the UI thread.
        /// </summary>
        private void LoadMenuUtilityCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate d = new LoadMenuDelegate(LoadMenuUtilityCb);
                try { Invoke(d, param); }
                catch { }
            }
            else { LoadMenuUtility(param); }
        }

        /// <summary>
        /// Same marshalling as LoadMenuTraceCb, ending in LoadMenuScale on the UI thread.
        /// </summary>
        private void LoadMenuScaleCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate d = new LoadMenuDelegate(LoadMenuScaleCb);
                try { Invoke(d, param); }
                catch { }
            }
            else { LoadMenuScale(param); }
        }

        private void TouchKeyFunctionCb(int param)
        {
            // FUNCTION KEY CALLED BY THE REMOTE INTERFACE
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate d = new LoadMenuDelegate(TouchKeyFunctionCb);
                try { Invoke(d, param); }
                catch { }
            }
            else
            {
                // SelectedButton is updated for any value; only 1 to 6 also run the matching
                // button function of CurrentMenu.
                SelectedButton = param;
                int k = param;
                switch (k)
                {
                    case 1:
                        CurrentMenu.Btn1Function(1);
                        break;
                    case 2:
                        CurrentMenu.Btn2Function(2);
                        break;
                    case 3:
                        CurrentMenu.Btn3Function(3);
                        break;
                    case 4:
                        CurrentMenu.Btn4Function(4);
                        break;
                    case 5:
                        CurrentMenu.Btn5Function(5);
                        break;
                    case 6:
                        CurrentMenu.Btn6Function(6);
                        break;
                }
            }
        }

        /// <summary>
        /// Passes the value to CurrentMenu.EnterFunction. If the edit box then holds text, it gets
        /// focus with all text selected, so typing replaces it.
        /// </summary>
        private void EnterParamCb(double param)
        {
            if (btn1.InvokeRequired)
            {
                EnterParamDelegate d = new EnterParamDelegate(EnterParamCb);
                try { Invoke(d, param); }
                catch { }
            }
            else
            {
                CurrentMenu.EnterFunction(param);
                if (txtParamEdit.Text != "")
                {
                    this.ActiveControl = txtParamEdit;
                    txtParamEdit.SelectAll();
                }
            }
        }

        /// <summary>
        /// Writes the text into txtParamEdit on the UI thread, marshalling through Invoke when
        /// needed and ignoring Invoke errors.
        /// </summary>
        private void SetParamValueCb(string param)
        {
            if (txtParamEdit.InvokeRequired)
            {
                SetParamValueDelegate d = new SetParamValueDelegate(SetParamValueCb);
                try { Invoke(d, new object[] { param }); }
                catch { }
            }
            else { txtParamEdit.Text = param; }
        }

        /// <summary>
        /// Same flow as EnterParamCb, but it calls CurrentMenu.UpArrFunction.
        /// </summary>
        private void UpFunctionCb(double param)
        {
            if (txtParamEdit.InvokeRequired)
            {
                EnterParamDelegate d = new EnterParamDelegate(UpFunctionCb);
                try { Invoke(d, param); }
                catch { }
            }
            else
            {
                CurrentMenu.UpArrFunction(param);
                if (txtParamEdit.Text != "")
                {
                    this.ActiveControl = txtParamEdit;
                    txtParamEdit.SelectAll();
                }
            }
        }
    }
}
