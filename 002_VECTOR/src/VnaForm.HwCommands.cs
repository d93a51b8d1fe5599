/*
 * Drives a vector network analyzer through the PNA4500 library and keeps the form's UI in step
 * with it. Sweep frequency tables are built from the UI values or from data loaded from a file. In
 * calibration mode, discontinuity points are inserted, and marker frequencies are placed on table
 * points. The tables are packed with the measurement state into byte buffers that DecodeCmdVNALib
 * sends, while the other Cmd methods read status, sweep data, output power limits, hardware info
 * and options back from the buffer the library returns. CmdGetCalibDiscFreq fills
 * CalibDiscFrequencies, which the calibration-mode table builders read, so it has to run before
 * them for any point to be inserted. The remaining methods marshal label, plot and menu updates
 * onto the form's UI thread and sample CPU load through counters that InitProcessCounter creates.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Numerics;
using System.Text;
using System.Windows.Forms;
using PNA4500DllInterface;

namespace VECTOR
{
public partial class VnaForm : Form, IRemoteCmd
{
    // interfaccia di programma
    private void InitProcessCounter()
    {
        // PerfCounterOk is set only once both counters are created. If the Processor category or
        // its % Processor Time counter is missing, the method returns with the flag untouched. Any
        // exception clears the flag and tells the user that CPU usage is unavailable. The
        // per-process counter reads the Process category for the instance named by
        // ObtainProcessName, while the total reads the _Total instance of the Processor category.
        try
        {
            if (!PerformanceCounterCategory.Exists("Processor"))
            {
                WriteDebug("Object Processor does not exist!");
                return;
            }
            if (!PerformanceCounterCategory.CounterExists("% Processor Time", "Processor"))
            {
                WriteDebug("Counter % Processor Time does not exist!");
                return;
            }
            // CoreCount is kept for GetCpuLoad, which divides the per-process reading by it.
            CoreCount = Environment.ProcessorCount;
            VNACpuCounter = new PerformanceCounter("Process", "% Processor Time", ObtainProcessName());
            TotalCpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
            PerfCounterOk = true;
        }
        catch (Exception ex)
        {
            string MsgErr = string.Format("Init perfomance counter error:\n{0}\n\nCPU usage not available.", ex.Message);
            MessageBox.Show(MsgErr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            PerfCounterOk = false;
        }
    }

    /// <summary>
    /// Refreshes the CPU label as "CPU: process/total". The Process counter's % Processor Time adds
    /// up time across all cores, so on 4 cores a reading of 200 is shown as 50.0%, on the same
    /// scale as the _Total figure. When PerfCounterOk is false the label is blanked, and any
    /// exception is only logged.
    /// </summary>
    private void GetCpuLoad()
    {
        try
        {
            if (PerfCounterOk)
            {
                float fCpu = 0;
                string sCpuTotal;
                string sCpuVna;
                // NextValue works against the previous sample, so the first call after the
                // counters are created yields 0.
                fCpu = TotalCpuCounter.NextValue();
                sCpuTotal = fCpu.ToString("##0.0") + "%";
                sCpuVna = (VNACpuCounter.NextValue() / CoreCount).ToString("##0.0") + "%";
                lblCpu.Text = string.Format("CPU: {0}/{1}",sCpuVna, sCpuTotal);
            }
            else
            {
                lblCpu.Text = "";
            }
        }
        catch
        {
            WriteDebug("_Total instance does not exist!");
        }
    }

 
  
    /// <summary>
    /// Builds the sweep points in device units, which are the UI values times freqDivisor. Outside
    /// calibration mode the points are evenly spaced and the last one is set straight from
    /// StopFrequency, so rounding of the steps cannot move the end. With freqDivisor 1, start 100,
    /// span 900 and 10 points give a step of 100 and the points 100, 200, ... 1000. In calibration
    /// mode the grid is adjusted first, then extended at each calibration discontinuity. On an
    /// exception the message is logged and the table is returned as far as it was filled.
    /// </summary>
    private uint[] GenerateFreqTable()
    {
      
        uint[] InternalFrequencyTable = new uint[SweepPointN.UiVal];
        double interval = FrequencySpan.UiVal / (SweepPointN.UiVal - 1) * freqDivisor;
        double InitFreq = StartFrequency.UiVal * freqDivisor;
        try
        {
            if (!UICalibMode)
            {
                for (int i = 0; i < (SweepPointN.UiVal - 1); i++)
                {
                    double FreqVal = InitFreq + (i * interval);
                    InternalFrequencyTable[i] = Convert.ToUInt32(FreqVal);
                }
                InternalFrequencyTable[SweepPointN.UiVal - 1] = Convert.ToUInt32(StopFrequency.UiVal * freqDivisor);
            }
            else
            {
                // TmpFreq holds the plain grid, while InternalFrequencyTable becomes the output
                // and grows as points are inserted, so the two use separate indexes, i and OutIdx.
                uint[] TmpFreq = new uint[SweepPointN.UiVal];
                int i;
                for (i = 0; i < SweepPointN.UiVal; i++)
                {
                    TmpFreq[i] = Convert.ToUInt32(InitFreq + (i * interval));
                }
                TmpFreq[SweepPointN.UiVal - 1] = Convert.ToUInt32(StopFrequency.UiVal * freqDivisor);
                // The grid goes to CheckFreqTablePoints by ref before the insertion pass, so the
                // pass below sees any points that call replaced.
                CheckFreqTablePoints(ref TmpFreq);

                int OutIdx = 0;
                int startIdx = 0;                
                // Cerca frequenze di calibrazione fra i punti inseriti nelle tabelle
                for (i = 0; i < SweepPointN.UiVal - 1; i++)
                {
                    InternalFrequencyTable[OutIdx] = Convert.ToUInt32(TmpFreq[i]);
                    OutIdx++;
                    // For each discontinuity value d, calibDiscFreq is d - 1, and the pair d - 1,
                    // d is what ends up in the table. For example, grid 100, 200, 300 and d = 151
                    // give 100, 150, 151, 200, 300. Entries before startIdx are not checked again.
                    // startIdx moves up by one per match, which skips just the entries already
                    // handled when CalibDiscFrequencies is in ascending order.
                    for (int j = startIdx; j < CalibDiscFrequencies.Length; j++)
                    {
                        uint calibDiscFreq = CalibDiscFrequencies[j] - 1;
                        if (TmpFreq[i] < calibDiscFreq && TmpFreq[i + 1] > calibDiscFreq)
                        {
                            int Len = InternalFrequencyTable.Length;
                            // Two slots are added for the pair even when the upper value turns out
                            // not to be needed.
                            Array.Resize<uint>(ref InternalFrequencyTable, Len + 2);
                            InternalFrequencyTable[OutIdx] = calibDiscFreq;
                            OutIdx++;
                            // The upper point is added only when the next grid point is not
                            // already that value, so the table never holds it twice; the slot
                            // grown for it is trimmed after the loop.
                            if (TmpFreq[i + 1] != (calibDiscFreq + 1))
                            {
                                InternalFrequencyTable[OutIdx] = calibDiscFreq + 1;
                                OutIdx++;
                            }
                            startIdx++;
                        }
                        else if (TmpFreq[i] == calibDiscFreq && TmpFreq[i + 1] != (calibDiscFreq + 1))
                        {
                            // When a grid point already sits on d - 1, only d is missing, so one
                            // slot is added for it. If the next grid point is already d, nothing
                            // is inserted.
                            int Len = InternalFrequencyTable.Length;
                            Array.Resize<uint>(ref InternalFrequencyTable, Len + 1);
                            InternalFrequencyTable[OutIdx] = calibDiscFreq + 1;
                            OutIdx++;
                            startIdx++;
                        }
                    }
                }
                // The last grid point is copied at the end because the loop stops one short, since
                // it reads TmpFreq[i + 1]. Slots grown but not filled are trimmed.
                InternalFrequencyTable[OutIdx] = TmpFreq[TmpFreq.Length - 1];
                Array.Resize<uint>(ref InternalFrequencyTable, OutIdx + 1);
            }
            // The points are sorted so that points shifted by markers come back into ascending
            // order before the table is used.
            Array.Sort<uint>(InternalFrequencyTable);
        }
        catch (SystemException ex)
        {
            WriteDebug("Err GenerateFreqTable: " + ex.Message);
        }
        return InternalFrequencyTable;
    }

    /// <summary>
    /// Same construction as GenerateFreqTable, but driven by the start, stop, span and point count
    /// of data loaded from a file, with markers handled by CheckFreqTablePointsFromFile. It returns
    /// null unless VnaMode is NetworkAnalyzerFromFile. It has no try/catch, so conversion errors
    /// reach the caller.
    /// </summary>
    private uint[] GenerateFreqTableFromFile()
    {
        if (VnaMode != VNAMode.NetworkAnalyzerFromFile)
        {
           WriteDebug("Error: VNA mode is not From File!!!");
           return null;
        }

       // The point count comes from FindNumberPoinS11fromfile. The calibration-mode loop below
       // inserts discontinuity pairs the same way as GenerateFreqTable, including the startIdx
       // skip and the trim after the loop.
       uint numberOfPoints = FindNumberPoinS11fromfile();
        uint[] InternalFrequencyTable = new uint[numberOfPoints];
        double interval = FrequencySpanFromFile / (numberOfPoints - 1) * freqDivisor;
        double InitFreq = StartFrequencyFromFile * freqDivisor;
        if (!UICalibMode)
        {
            for (int i = 0; i < (numberOfPoints - 1); i++)
            {
                double FreqVal = InitFreq + (i * interval);
                InternalFrequencyTable[i] = Convert.ToUInt32(FreqVal);
            }
            InternalFrequencyTable[numberOfPoints - 1] = Convert.ToUInt32(StopFrequencyFromFile * freqDivisor);
        }
        else
        {
            uint[] TmpFreq = new uint[numberOfPoints];
            int i;
            for (i = 0; i < numberOfPoints; i++)
            {
                TmpFreq[i] = Convert.ToUInt32(InitFreq + (i * interval));
            }
            TmpFreq[numberOfPoints -1] = Convert.ToUInt32(StopFrequencyFromFile * freqDivisor);
            CheckFreqTablePointsFromFile(ref TmpFreq);

            int OutIdx = 0;
            int startIdx = 0;                
            // Cerca frequenze di calibrazione fra i punti inseriti nelle tabelle
            for (i = 0; i < numberOfPoints - 1; i++)
            {
                InternalFrequencyTable[OutIdx] = Convert.ToUInt32(TmpFreq[i]);
                OutIdx++;
                for (int j = startIdx; j < CalibDiscFrequencies.Length; j++)
                {
                    uint calibDiscFreq = CalibDiscFrequencies[j] - 1;
                    if (TmpFreq[i] < calibDiscFreq && TmpFreq[i + 1] > calibDiscFreq)
                    {
                        int Len = InternalFrequencyTable.Length;
                        Array.Resize<uint>(ref InternalFrequencyTable, Len + 2);
                        InternalFrequencyTable[OutIdx] = calibDiscFreq;
                        OutIdx++;
                        if (TmpFreq[i + 1] != (calibDiscFreq + 1))
                        {
                            InternalFrequencyTable[OutIdx] = calibDiscFreq + 1;
                            OutIdx++;
                        }
                        startIdx++;
                    }
                    else if (TmpFreq[i] == calibDiscFreq && TmpFreq[i + 1] != (calibDiscFreq + 1))
                    {
                        int Len = InternalFrequencyTable.Length;
                        Array.Resize<uint>(ref InternalFrequencyTable, Len + 1);
                        InternalFrequencyTable[OutIdx] = calibDiscFreq + 1;
                        OutIdx++;
                        startIdx++;
                    }
                }
            }
            InternalFrequencyTable[OutIdx] = TmpFreq[TmpFreq.Length - 1];
            Array.Resize<uint>(ref InternalFrequencyTable, OutIdx + 1);
        }
        Array.Sort<uint>(InternalFrequencyTable);
        return InternalFrequencyTable;
    }
    
    /// <summary>
    /// Probes the hardware with VNA_GET_VEM_HW, whether or not UseHW is set, and records the answer
    /// as a flag. A non-negative return sets DeviceInfoHw.pan500 to 1 and a negative one sets it to
    /// 0.
    /// </summary>
    private void FoundPan500()
    {
        byte[] tmpBuffer = new byte[1];
        int tmpBufferLen = tmpBuffer.Length;

        int retVal = PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_GET_VEM_HW, ref tmpBuffer, ref tmpBufferLen);
        if (retVal >= 0)
        {
            DeviceInfoHw.pan500 = 1;
        }
        else
        {
            DeviceInfoHw.pan500 = 0;
        }

    }

    /// <summary>
    /// Snaps marker frequencies onto the sweep table. For each of the 4 traces that is Active and
    /// each of its 8 markers that is Enabled, the marker's abscissa is scaled by freqDivisor.
    /// FindMkIdx then gives the table index and whether that point differs, and if it does, the
    /// entry is overwritten with the marker frequency. Every enabled marker gets its FreqVectorIdx
    /// updated, changed or not. When any point changed, the plotter's frequency axis is refreshed
    /// from FreqTable, copying no more values than both arrays hold, and its start and stop come
    /// from FreqTable's ends.
    /// </summary>
    private void CheckFreqTablePointsFromFile(ref uint[] inFreqTable)
    {
        bool MarkerFreqModified = false;
        for (int trIdx = 0; trIdx < 4; trIdx++)
        {
            if (TraceStateVector[trIdx] == TraceState.Active)
            {
                for (int mkIdx = 0; mkIdx < 8; mkIdx++)
                {
                    if (markers[trIdx, mkIdx].Enabled)
                    {
                        Boolean MarkerFreqChanged = false;
                        // Convert.ToUInt32 rounds the scaled value to the nearest integer, ties to
                        // even, and throws OverflowException outside the uint range.
                        uint tmpMkFrequency = System.Convert.ToUInt32(markers[trIdx, mkIdx].AbscissaValue * freqDivisor);
                        int MarkerFreqFoundIdxForRead = FindMkIdx(tmpMkFrequency, inFreqTable, (int)numberOfPointsFromFile, ref MarkerFreqChanged);
                        if (MarkerFreqChanged) inFreqTable[MarkerFreqFoundIdxForRead] = tmpMkFrequency;
                        // Aggiorna indice attuale punto frequenze per visualizzazione marker
                        markers[trIdx, mkIdx].FreqVectorIdx.UiVal = MarkerFreqFoundIdxForRead;
                        MarkerFreqModified |= MarkerFreqChanged;
                    }
                }
            }
        }
        if (MarkerFreqModified)
        {
            if (plotter1.FrequencyVector.Length >= FreqTable.Length)
            {
                Array.Copy(FreqTable, plotter1.FrequencyVector, FreqTable.Length);
            }
            else
            {
                Array.Copy(FreqTable, plotter1.FrequencyVector, plotter1.FrequencyVector.Length);
            }
            plotter1.FreqStart = FreqTable[0];
            plotter1.FreqStop = FreqTable[FreqTable.Length - 1];
        }
    }

    /// <summary>
    /// Sends command 0x8 with an 8-byte body: MeasurementConfig in bytes 0-3 and TracesStatus in
    /// bytes 4-7. Both are refreshed just before by UpdateMeasStatus and UpdateTracesStatus. The
    /// command goes out whether or not UseHW is set, the library's result is not examined, and
    /// retVal stays 0.
    /// </summary>
    private int CmdSendSetMeas()
    {
        int retVal = 0;
        int bufferLen = 8;
        int TmpIdx = 0;
        UpdateMeasStatus();
        UpdateTracesStatus();
        // Copia Status nel buffer
        byte[] tmpBuffer = new byte[bufferLen];
        Array.Copy(BitConverter.GetBytes(MeasurementConfig), 0, tmpBuffer, TmpIdx, 4);
        TmpIdx += 4;
        Array.Copy(BitConverter.GetBytes(TracesStatus), 0, tmpBuffer, TmpIdx, 4);
        
        PNA4500DllInterfaceClass.DecodeCmdVNALib(0x8, ref tmpBuffer, ref bufferLen);
        return retVal;
    }

    /// <summary>
    /// Sends the full sweep setup as command 0x4, only when UseHW is set, in BitConverter's native
    /// byte order. Bytes 0-3 hold MeasurementConfig, 4-7 TracesStatus, 8-11 SweepTime, 12-15
    /// MeasPointTime and 16-19 OutputPowerAttenuation. Bytes 20-23 hold Mask, which is 0 here, and
    /// 24-27 the FilterBwPreset entry at BwFilterIdx. Byte 28 is the calibration status byte, 29-32
    /// the point count, and the points follow at 4 bytes each from offset 33. The length also
    /// reserves 4 bytes per active marker, left zero: 3 points and 2 markers give 33 + 4 * 5 = 53
    /// bytes.
    /// </summary>
    private int CmdSendSweepTable(uint[] inFreqTable)
    {
        int retVal = 0;
        int bufferLen = 33 + 4 * (inFreqTable.Length + ActiveMkNumber);
        int TmpIdx = 0;
        int Mask = 0;
        UpdateMeasStatus();
        UpdateTracesStatus();


        // Copia Status nel buffer
        byte[] tmpBuffer = new byte[bufferLen];
        Array.Copy(BitConverter.GetBytes(MeasurementConfig), 0, tmpBuffer, TmpIdx, 4);
        TmpIdx += 4;
        Array.Copy(BitConverter.GetBytes(TracesStatus), 0, tmpBuffer, TmpIdx, 4);

        TmpIdx += 4;
        Array.Copy(BitConverter.GetBytes(SweepTime.UiVal), 0, tmpBuffer, TmpIdx, 4);

        TmpIdx += 4;
        Array.Copy(BitConverter.GetBytes(MeasPointTime.UiVal), 0, tmpBuffer, TmpIdx, 4);

        TmpIdx += 4;
        Array.Copy(BitConverter.GetBytes(OutputPowerAttenuation.UiVal), 0, tmpBuffer, TmpIdx, 4);

        TmpIdx += 4;
        Array.Copy(BitConverter.GetBytes(Mask), 0, tmpBuffer, TmpIdx, 4);

        TmpIdx += 4;
        Array.Copy(BitConverter.GetBytes(FilterBwPreset[BwFilterIdx.UiVal]), 0, tmpBuffer, TmpIdx, 4);

        TmpIdx += 4;
        // The status takes a single byte, which is why the point count starts at offset 29 rather
        // than on a 4-byte boundary.
        tmpBuffer[TmpIdx] = CalcCalStatusByte();
        TmpIdx++;

        // Copia tabella commutaz.
        Array.Copy(BitConverter.GetBytes(inFreqTable.Length), 0, tmpBuffer, TmpIdx, 4);
        TmpIdx += 4;
        for (int i = 0; i < inFreqTable.Length; i++)
        {
            Array.Copy(BitConverter.GetBytes(inFreqTable[i]), 0, tmpBuffer, TmpIdx, 4);
            TmpIdx += 4;
        }
        if (UseHW)
        {
            PNA4500DllInterfaceClass.DecodeCmdVNALib(0x4, ref tmpBuffer, ref bufferLen);
        }

        return retVal;
    }

    /// <summary>
    /// Sends command 0x5 and decodes the reply. The parse reads past the 1-byte buffer, so it
    /// relies on the call handing back a larger buffer through ref. The reply holds int32
    /// VnaStatus, int32 LastMeasidx, int32 MeasCount, then 2 * MeasCount floats, so a MeasCount of
    /// 100 means 800 data bytes from offset 12. Without UseHW, or when the call fails, the ref
    /// arguments keep what the caller passed, and failure returns -1.
    /// </summary>
    private int CmdReadSweepData(ref int VnaStatus, ref int LastMeasidx, ref int MeasCount, ref float[] MeasData)
    {
        int retVal = 0;
        byte[] tmpBuffer = new byte[1];
        int tmpBufferLen = 1;
        if (UseHW)
        {
            if (PNA4500DllInterfaceClass.DecodeCmdVNALib(0x5, ref tmpBuffer, ref tmpBufferLen) < 0)
            {
                retVal = -1;
                WriteDebug("DecodeCmdVNALib error!");
            }
            else
            {
                int tmpBufferIdx = 0;
                VnaStatus = BitConverter.ToInt32(tmpBuffer, tmpBufferIdx);
                tmpBufferIdx += 4;
                LastMeasidx = BitConverter.ToInt32(tmpBuffer, tmpBufferIdx);
                tmpBufferIdx += 4;
                MeasCount = BitConverter.ToInt32(tmpBuffer, tmpBufferIdx);
                tmpBufferIdx += 4;
                MeasData = new float[MeasCount * 2];
                for (int i = 0; i < MeasData.Length; i++)
                {
                    MeasData[i] = BitConverter.ToSingle(tmpBuffer, tmpBufferIdx);
                    tmpBufferIdx += 4;
                }
            }
        }
        return retVal;
    }

    /// <summary>
    /// Sends StartCalParam as command 0x6 in 4 bytes. Both tests in the condition reduce to bit 1
    /// being set, so values 2 and 3 raise ForceSendSweepTable and 1 does not, even without UseHW.
    /// StartCalParam is zeroed through ref, so the caller's request is cleared after one call.
    /// </summary>
    private int CmdStartCalib(ref int StartCalParam)
    {
        int retVal = 0;
        byte[] tmpBuffer = BitConverter.GetBytes(StartCalParam);
        int tmpBufferLen = tmpBuffer.Length;
        if (UseHW)
        {
            if (PNA4500DllInterfaceClass.DecodeCmdVNALib(0x6, ref tmpBuffer, ref tmpBufferLen) < 0) retVal = -1;
        }
        if ((StartCalParam & 0x3) == 0x3 || (StartCalParam & 0x2) == 0x2)
        {
            ForceSendSweepTable = true;
        }
        StartCalParam = 0;
        return retVal;
    }

    /// <summary>
    /// Sends Mask as command 0x7 with a length argument of 0, and returns -1 only when UseHW is set
    /// and the library fails.
    /// </summary>
    private int CmdResetStatus(int Mask)
    {
        int retVal = 0;
        byte[] tmpBuffer = BitConverter.GetBytes(Mask);
        int tmpBufferLen = 0;
        if (UseHW)
        {
            if (PNA4500DllInterfaceClass.DecodeCmdVNALib(0x7, ref tmpBuffer, ref tmpBufferLen) < 0) retVal = -1;
        }
        return retVal;
    }

    /// <summary>
    /// Builds command 0x9. Byte 0 is a mask: 0x1 for S11, 0x2 for S21 and 0 for any other
    /// TraceMeas. It is followed by PresetCalDir as serialized by SerializeString, so the body is 1
    /// byte longer than that serialization.
    /// </summary>
    private int CmdSavePresetCalib(TraceMeas meas, string PresetCalDir)
    {
        int retVal = 0;
        byte[] tmpBuffer1 = SerializeString(PresetCalDir);
        byte[] tmpBuffer = new byte[1 + tmpBuffer1.Length];
        int TmpIdx = 0;
        tmpBuffer[TmpIdx] = 0; // Reset bitmask
        if (meas == TraceMeas.S11) tmpBuffer[0] = (tmpBuffer[0] |= 0x1);
        if (meas == TraceMeas.S21) tmpBuffer[0] = (tmpBuffer[0] |= 0x2);
        TmpIdx++;
        Array.Copy(tmpBuffer1, 0, tmpBuffer, TmpIdx, tmpBuffer1.Length);
        if (UseHW)
        {
            int cmdRetVal = 0;
            // cmdRetVal, passed as the length argument, is not examined afterwards.
            if (PNA4500DllInterfaceClass.DecodeCmdVNALib(0x9, ref tmpBuffer, ref cmdRetVal) < 0) retVal = -1;
        }
        return retVal;
    }

    /// <summary>
    /// Same body as CmdSavePresetCalib, a mask byte followed by the serialized directory, but sent
    /// as command 0xa.
    /// </summary>
    private int CmdLoadPresetCalib(TraceMeas meas, string PresetCalDir)
    {
        int retVal = 0;
        byte[] tmpBuffer1 = SerializeString(PresetCalDir);
        byte[] tmpBuffer = new byte[1 + tmpBuffer1.Length];
        int TmpIdx = 0;
        tmpBuffer[TmpIdx] = 0; // Reset bitmask
        if (meas == TraceMeas.S11) tmpBuffer[0] = (tmpBuffer[0] |= 0x1);
        if (meas == TraceMeas.S21) tmpBuffer[0] = (tmpBuffer[0] |= 0x2);
        TmpIdx++;
        Array.Copy(tmpBuffer1, 0, tmpBuffer, TmpIdx, tmpBuffer1.Length);
        if (UseHW)
        {
            int cmdRetVal = 0;
            if (PNA4500DllInterfaceClass.DecodeCmdVNALib(0xa, ref tmpBuffer, ref cmdRetVal) < 0) retVal = -1;
        }
        return retVal;
    }

    /// <summary>
    /// Asks for the minimum measuring time of one bandwidth preset. The 4 bytes of
    /// FilterBwPreset[BwPresetIdx] go out as command 0xb, and the first 4 bytes of the reply are
    /// read as the time. The command is sent even without UseHW, and MinMeasTime is 0 whenever no
    /// value could be read. An exception inside the try, such as a reply shorter than 4 bytes,
    /// shows a message box with the index and reply size when UseHW is set and is only logged
    /// otherwise.
    /// </summary>
    private int CmdGetMinMeasTime(int BwPresetIdx, out uint MinMeasTime)
    {
        int retVal = 0;
        byte[] tmpBuffer = BitConverter.GetBytes(FilterBwPreset[BwPresetIdx]);
        int TmpBufferLen = 0;

        MinMeasTime = 0;
        try
        {
            if (PNA4500DllInterfaceClass.DecodeCmdVNALib(0xb, ref tmpBuffer, ref TmpBufferLen) < 0)
            {
                retVal = -1;
            }
            else
            {
                MinMeasTime = BitConverter.ToUInt32(tmpBuffer, 0);
            }

        }
        catch (Exception ex)
        {
            MinMeasTime = 0;
            if (UseHW) MessageBox.Show("CmdGetMinMeasTime:" + BwPresetIdx.ToString() + ";DataSize:" + TmpBufferLen.ToString() + ";\n" + ex.Message);
            else WriteDebug("CmdGetMinMeasTime:" + ex.Message);
        }
        return retVal;
    }

    /// <summary>
    /// Sends CMD_SET_FREQ_AND_LEVEL with a 9-byte body. Byte 0 is the calibration type and bytes
    /// 1-4 hold Frequency. Bytes 5-6 take the first two bytes of DDS's encoding and bytes 7-8 the
    /// first two of DAC's.
    /// </summary>
    private int CmdSetFreqAndLevel(AlcCalibrationPoint CalPoint)
    {
        int retVal = 0;
        int TmpIdx = 0;
        byte[] tmpBuffer = new byte[1 + 4 + 2 + 2];
        tmpBuffer[TmpIdx] = (byte)CalPoint.CalibrationType;
        TmpIdx++;
        Array.Copy(BitConverter.GetBytes(CalPoint.Frequency), 0, tmpBuffer, TmpIdx, 4);
        TmpIdx += 4;
        Array.Copy(BitConverter.GetBytes(CalPoint.DDS), 0, tmpBuffer, TmpIdx, 2);
        TmpIdx += 2;
        Array.Copy(BitConverter.GetBytes(CalPoint.DAC), 0, tmpBuffer, TmpIdx, 2);
        if (UseHW)
        {
            int cmdRetVal = 0;
            if (PNA4500DllInterfaceClass.DecodeCmdVNALib(CMD_SET_FREQ_AND_LEVEL, ref tmpBuffer, ref cmdRetVal) < 0) retVal = -1;
        }
        return retVal;
    }

    /// <summary>
    /// Reads the discontinuity frequencies that the calibration-mode table builders insert.
    /// CalibDiscFrequencies is emptied first, so without UseHW or after a failed call it stays
    /// empty and no points are inserted. The reply is an int32 count followed by that many 8-byte
    /// unsigned values, each narrowed to uint; a count of 2 means 4 + 16 = 20 bytes.
    /// Convert.ToUInt32 throws above uint.MaxValue, and any exception is only logged, leaving the
    /// remaining entries 0.
    /// </summary>
    private int CmdGetCalibDiscFreq()
    {
        int retVal = 0;
        byte[] tmpBuffer = new byte[0];
        int bufferLenght = 0;
        int TmpIdx = 0;
        CalibDiscFrequencies = new uint[0];
        if (UseHW)
        {
            try
            {
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_CALIB_DISC_FREQ, ref tmpBuffer, ref bufferLenght) < 0)
                {
                    retVal = -1;
                }
                else
                {
                    int TmpIntVal = BitConverter.ToInt32(tmpBuffer, TmpIdx);
                    TmpIdx += 4;
                    CalibDiscFrequencies = new uint[TmpIntVal];
                    for (int i = 0; i < TmpIntVal; i++)
                    {
                        ulong TmpUInt64Val = BitConverter.ToUInt64(tmpBuffer, TmpIdx);
                        TmpIdx += 8;
                        CalibDiscFrequencies[i] = Convert.ToUInt32(TmpUInt64Val);
                    }
                }
            }
            catch (Exception ex) { WriteDebug("CmdGetCalibDiscFreq:" + ex.Message); }
        }
        return retVal;
    }

    /// <summary>
    /// Reads the output level at 0 dB attenuation and the largest attenuation as two int32 values
    /// and sets the UI limits from them. With 10 and 70, OutputPowerAttenuation runs up to 70 and
    /// OutputPower from 10 - 70 = -60 up to 10. Without UseHW nothing changes, and errors are only
    /// logged.
    /// </summary>
    private int CmdGetOutputPowerParam()
    {
        int retVal = 0;
        byte[] tmpBuffer = new byte[0];
        int bufferLenght = 0;
        int TmpIdx = 0;
        if (UseHW)
        {
            try
            {
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_OTUPUT_LEVEL_PARAM, ref tmpBuffer, ref bufferLenght) < 0)
                {
                    retVal = -1;
                }
                else
                {
                    OutputPowerAtAttenuation0dB = BitConverter.ToInt32(tmpBuffer, TmpIdx);
                    TmpIdx += 4;
                    MaxOutputPowerAttenuation = BitConverter.ToInt32(tmpBuffer, TmpIdx);
                    TmpIdx += 4;
                    OutputPowerAttenuation.MaxVal = MaxOutputPowerAttenuation;
                    OutputPower.MaxVal = OutputPowerAtAttenuation0dB;
                    OutputPower.MinVal = OutputPowerAtAttenuation0dB - MaxOutputPowerAttenuation;
                    // Reading each UiVal and writing it back passes the current value through the
                    // UiVal setter again now that MaxVal and MinVal have changed.
                    int tmpVal = OutputPowerAttenuation.UiVal;
                    OutputPowerAttenuation.UiVal = tmpVal;
                    tmpVal = OutputPower.UiVal;
                    OutputPower.UiVal = tmpVal;
                }
            }
            catch (Exception ex) { WriteDebug("CmdGetOutputPowerParam:" + ex.Message); }
        }
        return retVal;
    }

    /// <summary>
    /// Sends command 0x10 whether or not UseHW is set. Only when the library returns exactly 0 does
    /// it hand the reply buffer and length to InitializeDeviceInfoHw, whose result is then
    /// returned. Any other library code is returned as it is.
    /// </summary>
    private int CmdGetDeviceInfoHw(ref DeviceInfoHwClass device )
    {
        int retVal = 0;
        byte[] tmpBuffer = new byte[0];
        int bufferLenght = 0;

        retVal = PNA4500DllInterfaceClass.DecodeCmdVNALib(0x10, ref tmpBuffer, ref bufferLenght);
        if (retVal == 0)
        {
            retVal = device.InitializeDeviceInfoHw(tmpBuffer, bufferLenght);
        }

        return retVal;
    }

    
    /// <summary>
    /// Sends VNA_CMD_SET_INIT_PARAMS with 12 bytes: operating mode, configuration id and window
    /// type, 4 bytes each. Success needs a non-negative return and the length argument coming back
    /// as 12, the value of TmpIdx after packing.
    /// </summary>
    private int CmdSetParamsBeforeStart(uint hwOperatingnMode, int hwConfigId, int winType)
    {
        int retVal = 0;
        int TmpIdx = 0;
        const int messageLenght = 4 + 4 + 4;
        byte[] tmpBuffer = new byte[messageLenght];
        Array.Copy(BitConverter.GetBytes(hwOperatingnMode), 0, tmpBuffer, TmpIdx, 4);
        TmpIdx += 4;
        Array.Copy(BitConverter.GetBytes(hwConfigId), 0, tmpBuffer, TmpIdx, 4);
        TmpIdx += 4;
        Array.Copy(BitConverter.GetBytes(winType), 0, tmpBuffer, TmpIdx, 4);
        TmpIdx += 4;
        
        if (UseHW)
        {
            int cmdRetVal = 0;
            if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_INIT_PARAMS, ref tmpBuffer, ref cmdRetVal) < 0) retVal = -1;
            if (cmdRetVal != TmpIdx) retVal = -1;
        }

        return retVal;
    }

    /// <summary>
    /// Sends VNA_CMD_SET_HWOPTIONS with 6 bytes: an int32 payload length of 2 in bytes 0-3, then
    /// option1 and option2 in bytes 4 and 5. The length argument starts at 6 and must equal the
    /// buffer's length after the call for success.
    /// </summary>
    private int CmdSetHwOptions(byte option1, byte option2)
    {
        int retVal = 0;
        byte[] tmpBuffer = new byte[6];
        int tmpBufferLen = tmpBuffer.Length;
        int ExpectedBufferLen = 2; //2 byte
        int TmpIndex = 0;

        if (UseHW)
        {
            Array.Copy(BitConverter.GetBytes(ExpectedBufferLen), 0, tmpBuffer, TmpIndex, 4);
            TmpIndex += 4;
            tmpBuffer[TmpIndex] = option1;
            TmpIndex += 1;
            tmpBuffer[TmpIndex] = option2;
            TmpIndex += 1;

            if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_HWOPTIONS, ref tmpBuffer, ref tmpBufferLen) < 0) retVal = -1;
            if (tmpBufferLen != tmpBuffer.Length) retVal = -1;
        }
        return retVal;
    }
    /// <summary>
    /// Sends VNA_CMD_GET_HWOPTIONS with only the same 4-byte header and reads the options from
    /// bytes 4 and 5 of the returned buffer. On a negative return, or a returned length that
    /// differs from the buffer's length, both options are zeroed and -1 is returned. Without UseHW
    /// the options keep the caller's values.
    /// </summary>
    private int CmdGetHwOptions(ref byte option1, ref byte option2)
    {
        int retVal = 0;
        byte[] tmpBuffer = new byte[6];
        Array.Clear(tmpBuffer, 0, tmpBuffer.Length);
        int tmpBufferLen = tmpBuffer.Length;
        int ExpectedBufferLen = 2; //2 byte
        int TmpIndex = 0;

        if (UseHW)
        {
            Array.Copy(BitConverter.GetBytes(ExpectedBufferLen), 0, tmpBuffer, TmpIndex, 4);
            TmpIndex += 4;
            if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_HWOPTIONS, ref tmpBuffer, ref tmpBufferLen) < 0)
            {
                option1 = 0;
                option2 = 0;
                retVal = -1;
                return retVal;
            }
            if (tmpBufferLen != tmpBuffer.Length)
            {
                option1 = 0;
                option2 = 0;
                retVal = -1;
                return retVal;
            }
            option1 = tmpBuffer[TmpIndex];
            TmpIndex += 1;
            option2 = tmpBuffer[TmpIndex];
            TmpIndex += 1;
        }
        return retVal;
    }

    //TEST
    private void TestOptions()
    {
        // Writes options 1 and 0, reads them back, then writes the values held in DeviceInfoHw and
        // reads once more. Each step runs only if the previous one returned 0, so when all succeed
        // the device ends with DeviceInfoHw's options. The values read are not kept.
        byte option1 = 1;
        byte option2 = 0;
        int retVal = CmdSetHwOptions(option1, option2);
        if (retVal == 0)
        {
            retVal = CmdGetHwOptions(ref option1, ref option2);
            if (retVal == 0)
            {
                option1 = DeviceInfoHw.option1;
                option2 = DeviceInfoHw.option2;
                retVal = CmdSetHwOptions(option1, option2);
                if (retVal == 0)
                {
                    retVal = CmdGetHwOptions(ref option1, ref option2);
                }
            }
        }
    }
    
    /// <summary>
    /// Appends a line to textBox1. It touches the control directly, so it must run on the UI
    /// thread, which SetTxtDbgCb ensures.
    /// </summary>
    private void SetTxtDebug(string str)
    {
        textBox1.AppendText(str + " \r\n ");
    }

    private delegate void SetTxtDbg(string str);
    /// <summary>
    /// From another thread, this re-invokes itself through the form's Invoke, which blocks until
    /// the UI thread has run it. Exceptions from Invoke, such as when the form is already closing,
    /// are dropped.
    /// </summary>
    private void SetTxtDbgCb(string str)
    {
        if (textBox1.InvokeRequired)
        {
            SetTxtDbg d = new SetTxtDbg(SetTxtDbgCb);
            try { this.Invoke(d, new object[] { str }); }
            catch (Exception) { }
        }
        else
        {
            SetTxtDebug(str);
        }
    }

    private delegate void PlotDel();
    /// <summary>
    /// Brings the form to the front and gives it focus on the UI thread, using the same self-invoke
    /// pattern.
    /// </summary>
    private void ActivateFormVNA()
    {
        if (this.InvokeRequired)
        {
            PlotDel d = new PlotDel(ActivateFormVNA);
            try { this.Invoke(d); }
            catch (Exception) { }
        }
        else
        {
            Activate();
            this.Focus();
        }
    }

    /// <summary>
    /// Shows the calibration label and redraws the plot grid on the UI thread.
    /// </summary>
    private void RePlotCb()
    {
        if (plotter1.InvokeRequired)
        {
            PlotDel d = new PlotDel(RePlotCb);
            try { this.Invoke(d); }
            catch (Exception) { }
        }
        else
        {
            lblCalibration.Visible = true;
            plotter1.RedrawGrid();
        }
    }

    /// <summary>
    /// Repaints the plot on the UI thread. Invoke failures are logged as Plot1, and repaint
    /// failures as Plot2. In DebugMode a repaint failure also dumps the real and imaginary parts of
    /// each trace's YrefList, one line per FreqTable point.
    /// </summary>
    private void RefreshPlotCb()
    {
        if (plotter1.InvokeRequired)
        {
            PlotDel d = new PlotDel(RefreshPlotCb);
            try { this.Invoke(d); }
            catch (SystemException ex) { WriteDebug("Plot1:" + ex.Message); }
        }
        else
        {
            try
            {
                plotter1.Refresh();
            }
            catch (SystemException ex)
            {
                if (this.DebugMode)
                {
                    WriteDebug("Plot2:" + ex.Message);
                    for (int i = 0; i < this.TraceMeasVector.Length; i++)
                    {
                        WriteDebug("Trace:" + i.ToString());
                        for (int j = 0; j < FreqTable.Length; j++)
                        {
                            WriteDebug(plotter1.YrefList[i][j].Real.ToString("######0.0###") + " " + plotter1.YrefList[i][j].Imag.ToString("######0.0###"));
                        }
                    }
                }
            }
        }
    }
    
    private delegate void ReloadMenuDel(int val);
    /// <summary>
    /// This and the following menu callbacks share one pattern. btn1.InvokeRequired decides whether
    /// the call is off the UI thread, and if so the call is repeated through the form's Invoke with
    /// the same int argument. Invoke failures are dropped, and each callback ends in its own
    /// loader.
    /// </summary>
    private void LoadMenuFreqCb(int val)
    {
        if (btn1.InvokeRequired)
        {
            ReloadMenuDel d = new ReloadMenuDel(LoadMenuFreqCb);
            try { this.Invoke(d, new object[] { val }); }
            catch (Exception) { }
        }
        else
        {
            LoadMenuFreq(val);
        }
    }

    private void LoadMenuSetupCb(int val)
    {
        if (btn1.InvokeRequired)
        {
            ReloadMenuDel d = new ReloadMenuDel(LoadMenuSetupCb);
            try { this.Invoke(d, new object[] { val }); }
            catch (Exception) { }
        }
        else
        {
            LoadMenuSetup(val);
        }
    }

    private void LoadMenuCalibrationS11Cb(int val)
    {
        if (btn1.InvokeRequired)
        {
            ReloadMenuDel d = new ReloadMenuDel(LoadMenuCalibrationS11Cb);
            try { this.Invoke(d, new object[] { val }); }
            catch (Exception) { }
        }
        else
        {
            LoadMenuCalibrationS11(val);
        }
    }
    
    private void LoadMenuCalibrationS21Cb(int val)
    {
        if (btn1.InvokeRequired)
        {
            ReloadMenuDel d = new ReloadMenuDel(LoadMenuCalibrationS21Cb);
            try { this.Invoke(d, new object[] { val }); }
            catch (Exception) { }
        }
        else
        {
            LoadMenuCalibrationS21(val);
        }
    }

    private void LoadMenuSetup2Cb(int val)
    {
        if (btn1.InvokeRequired)
        {
            ReloadMenuDel d = new ReloadMenuDel(LoadMenuSetup2Cb);
            try { this.Invoke(d, new object[] { val }); }
            catch (Exception) { }
        }
        else
        {
            LoadMenuSetup2(val);
        }
    }

    private void LoadMenuPowerCb(int val)
    {
        if (btn1.InvokeRequired)
        {
            ReloadMenuDel d = new ReloadMenuDel(LoadMenuPowerCb);
            try { this.Invoke(d, new object[] { val }); }
            catch (Exception) { }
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
            ReloadMenuDel d = new ReloadMenuDel(LoadScaleMenuCb);
            try { this.Invoke(d, new object[] { val }); }
            catch (Exception) { }
        }
        else
        {
            LoadMenuScale(val);
        }
    }

    private void LoadMenuCwCb(int val)
    {
        if (btn1.InvokeRequired)
        {
            ReloadMenuDel d = new ReloadMenuDel(LoadMenuCwCb);
            try { this.Invoke(d, new object[] { val }); }
            catch (Exception) { }
        }
        else
        {
            LoadMenuCw(val);
        }
    }
    
    /// <summary>
    /// The int argument is unused on the UI thread. The selected marker's frequency is shown, and
    /// txtParamEdit becomes the active control so that it receives focus.
    /// </summary>
    private void LoadMkSelFreqCb(int val)
    {
        if (btn1.InvokeRequired)
        {
            ReloadMenuDel d = new ReloadMenuDel(LoadMkSelFreqCb);
            try { this.Invoke(d, new object[] { val }); }
            catch (Exception) { }
        }
        else
        {
            DisplaySelMarkerFreq();
            this.ActiveControl = this.txtParamEdit;
        }
    }

    private void LoadMkMenuCb(int val)
    {
        if (btn1.InvokeRequired)
        {
            ReloadMenuDel d = new ReloadMenuDel(LoadMkMenuCb);
            try { this.Invoke(d, new object[] { val }); }
            catch (Exception) { }
        }
        else
        {
            LoadMenuSingleMarker(val);
        }
    }

    private delegate void PlotInitDel(bool ReInitAmplVector);
    /// <summary>
    /// Runs InitPlot on the UI thread, passing ReInitAmplVector through unchanged.
    /// </summary>
    private void InitPlotCb(bool ReInitAmplVector)
    {
        if (plotter1.InvokeRequired)
        {
            PlotInitDel d = new PlotInitDel(InitPlotCb);
            try { this.Invoke(d, new object[] { ReInitAmplVector }); }
            catch (Exception) { }
        }
        else
        {
            InitPlot(ReInitAmplVector);
        }
    }
    
    /// <summary>
    /// Returns an array of the given length with every element set to a new BasicCplx(0.0, 0.0)
    /// rather than left at the array's default. A length of 0 gives an empty array, and a negative
    /// length throws.
    /// </summary>
    static BasicCplx[] CreateBasicCplxArray(int ArrayLength)
    {
        BasicCplx[] arr = new BasicCplx[ArrayLength];
        for (int i = 0; i < ArrayLength; i++)
        {
            arr[i] = new BasicCplx(0.0, 0.0);
        }
        return arr;
    }
}
}
