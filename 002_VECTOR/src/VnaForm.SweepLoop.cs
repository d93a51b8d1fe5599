/*
 * Runs the analyzer's repeating sweep cycle until RunVnaThread turns false. Each pass applies
 * pending option writes, rebuilds and sends the frequency table when UI-side values differ from
 * hardware-side ones, starts requested calibrations or measurements, and reads one block of sweep
 * data. The raw floats become per-trace plot points chosen by each trace's measurement, format and
 * display mode; markers are then updated and the plot refreshed. Flags such as StartCalFlagS11 or
 * SaveDataToReferenceFlg are acted on and cleared here. Helpers follow for a demo phase ramp, the
 * settings file path and marker layout codes.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing.Text;
using System.IO;
using System.Numerics;
using System.Threading;
using System.Windows.Forms;
namespace VECTOR
{
    public partial class VnaForm : Form, IRemoteCmd
    {
        /// <summary>
        /// Calls GenerateFreqTable and CmdGetCalibDiscFreq once, then loops. The locals dataCount,
        /// status, cursorPos and sweepData live across passes and are overwritten by each
        /// CmdReadSweepData call.
        /// </summary>
        private void VnaThreadLoop()
        {
            int dataCount = 0;
            int status = 0;
            int cursorPos = 0;
            // Starts empty. CmdReadSweepData takes it by ref, so it can hand back a different,
            // filled array.
            float[] sweepData = new float[0];
            // Built before the loop, so the first pass has a table even when no UI value differs
            // from its hardware value.
            FreqTable = GenerateFreqTable();
            CmdGetCalibDiscFreq();
            Stopwatch stopwatch = new Stopwatch();
            while (RunVnaThread)
            {
                // A positive StartWriteOption requests writing NewOption1 and NewOption2. The
                // values are read back and stored in DeviceInfoHw only when both the write and the
                // read return 0.
                if (DeviceOption.StartWriteOption > 0)
                {
                    // These starting values reach DeviceInfoHw only through a read that returned 0
                    // after taking them by ref.
                    byte option1 = 1;
                    byte option2 = 0;
                    int result = CmdSetHwOptions(DeviceOption.NewOption1, DeviceOption.NewOption2);
                    if (result == 0)
                    {
                        result = CmdGetHwOptions(ref option1, ref option2);
                        if (result == 0)
                        {
                            DeviceInfoHw.option1 = option1;
                            DeviceInfoHw.option2 = option2;
                        }
                    }
                    // The request is cleared whatever the outcome, so a failed write is not
                    // retried on the next pass. Another write needs StartWriteOption set again.
                    DeviceOption.NewOption1 = 0;
                    DeviceOption.NewOption2 = 0;
                    DeviceOption.StartWriteOption = 0;
                }
                // While flagWaitLoad is true, the whole device exchange, the plotting and the
                // refresh are skipped, but the pass still sleeps at the end.
                if (!flagWaitLoad)
                {
                    // A change of start, stop, point count or calibration mode rebuilds the table.
                    // For example, while HWCalibMode is still true, clearing UICalibMode after a
                    // finished calibration makes the next pass rebuild it.
                    if (StartFrequency.HwVal != StartFrequency.UiVal || StopFrequency.HwVal != StopFrequency.UiVal || SweepPointN.UiVal != SweepPointN.HwVal || HWCalibMode != UICalibMode)
                    {
                        WriteDebug("New Freq Table");
                        FreqTable = GenerateFreqTable();
                    }
                    // Nothing is sent unless CheckHwVariables returns true. The debug lines below
                    // log each hardware/UI pair before UpdateHwVariables and CmdSendSweepTable
                    // run.
                    if (CheckHwVariables())
                    {
                        // This comparison runs ahead of UpdateHwVariables. UpdateCalStatus
                        // receives the UI range and point count, and the plotter's ReplotCalStatus
                        // is set.
                        if (StartFrequency.HwVal != StartFrequency.UiVal || StopFrequency.HwVal != StopFrequency.UiVal || SweepPointN.HwVal != SweepPointN.UiVal)
                        {
                            UpdateCalStatus(StartFrequency.UiVal, StopFrequency.UiVal, SweepPointN.UiVal);
                            plotter1.ReplotCalStatus = true;
                        }
                        // Each message is laid out as: label, first hardware value, space, first
                        // UI value, "; ", second hardware value, space, second UI value, joined by
                        // string.Concat. The "###0.00000" format gives five decimals with at least
                        // one integer digit, e.g. 1500.5 prints "1500.50000" and 0.25 prints
                        // "0.25000".
                        string[] msgTable1 = new string[8]
                        {
                    "Send SweepTable1:",
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                        };
                        double hwVal = StartFrequency.HwVal;
                        msgTable1[1] = hwVal.ToString("###0.00000");
                        msgTable1[2] = " ";
                        double uiVal = StartFrequency.UiVal;
                        msgTable1[3] = uiVal.ToString("###0.00000");
                        msgTable1[4] = "; ";
                        double hwVal2 = StopFrequency.HwVal;
                        msgTable1[5] = hwVal2.ToString("###0.00000");
                        msgTable1[6] = " ";
                        double uiVal2 = StopFrequency.UiVal;
                        msgTable1[7] = uiVal2.ToString("###0.00000");
                        WriteDebug(string.Concat(msgTable1));
                        string[] msgTable2 = new string[8]
                        {
                    "Send SweepTable2:",
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                        };
                        double hwVal3 = CenterFrequency.HwVal;
                        msgTable2[1] = hwVal3.ToString("###0.00000");
                        msgTable2[2] = " ";
                        double uiVal3 = CenterFrequency.UiVal;
                        msgTable2[3] = uiVal3.ToString("###0.00000");
                        msgTable2[4] = "; ";
                        double hwVal4 = FrequencySpan.HwVal;
                        msgTable2[5] = hwVal4.ToString("###0.00000");
                        msgTable2[6] = " ";
                        double uiVal4 = FrequencySpan.UiVal;
                        msgTable2[7] = uiVal4.ToString("###0.00000");
                        WriteDebug(string.Concat(msgTable2));
                        // Uses the same format with plain concatenation, so a point count of 201
                        // prints as "201.00000".
                        WriteDebug("Send SweepTable3:" + CwStopPointIdx.HwVal.ToString("###0.00000") + " " + CwStopPointIdx.UiVal.ToString("###0.00000") + "; " + SweepPointN.HwVal.ToString("###0.00000") + " " + SweepPointN.UiVal.ToString("###0.00000"));
                        string[] msgTable4 = new string[8]
                        {
                    "Send SweepTable4:",
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                        };
                        // These values are ints, yet the format still adds decimals, e.g. 3 prints
                        // as "3.00000".
                        int hwVal5 = BwFilterIdx.HwVal;
                        msgTable4[1] = hwVal5.ToString("###0.00000");
                        msgTable4[2] = " ";
                        int uiVal5 = BwFilterIdx.UiVal;
                        msgTable4[3] = uiVal5.ToString("###0.00000");
                        msgTable4[4] = "; ";
                        int hwVal6 = MeasPointTime.HwVal;
                        msgTable4[5] = hwVal6.ToString("###0.00000");
                        msgTable4[6] = " ";
                        int uiVal6 = MeasPointTime.UiVal;
                        msgTable4[7] = uiVal6.ToString("###0.00000");
                        WriteDebug(string.Concat(msgTable4));
                        // The label and first hardware value sit in the initializer and the rest
                        // are filled after it, which gives the same layout as the other messages.
                        string[] msgTable5 = new string[8]
                        {
                    "Send SweepTable5:",
                    SweepTime.HwVal.ToString("###0.00000"),
                    " ",
                    null,
                    null,
                    null,
                    null,
                    null
                        };
                        int sweepTimeUi = SweepTime.UiVal;
                        msgTable5[3] = sweepTimeUi.ToString("###0.00000");
                        msgTable5[4] = "; ";
                        int hwVal8 = OutputPowerAttenuation.HwVal;
                        msgTable5[5] = hwVal8.ToString("###0.00000");
                        msgTable5[6] = " ";
                        int uiVal7 = OutputPowerAttenuation.UiVal;
                        msgTable5[7] = uiVal7.ToString("###0.00000");
                        WriteDebug(string.Concat(msgTable5));
                        // The bools are concatenated directly, so they print as "True" or "False".
                        WriteDebug("Send SweepTable6:" + HWCalibMode + " " + UICalibMode + "; " + ForceSendSweepTable);
                        // UpdateHwVariables runs before the table is sent. FreqTable is the one
                        // rebuilt above whenever start, stop, points or calibration mode differed.
                        UpdateHwVariables();
                        CmdSendSweepTable(FreqTable);
                    }
                    // CheckFreqTablePoints receives FreqTable by ref, and only outside calibration
                    // mode.
                    if (!UICalibMode)
                    {
                        CheckFreqTablePoints(ref FreqTable);
                    }
                    // Each calibration request is acted on once. The flag is cleared after the
                    // command without checking its outcome.
                    if (StartCalFlagS11)
                    {
                        CmdStartCalib(ref CalStartParamS11);
                        StartCalFlagS11 = false;
                    }
                    if (StartCalFlagS21)
                    {
                        WriteDebug("CmdStartCalib");
                        CmdStartCalib(ref CalStartParamS21);
                        StartCalFlagS21 = false;
                    }
                    // Same once-only pattern: the measurement setup is sent, then the request flag
                    // is dropped.
                    if (SetMeasFlag)
                    {
                        WriteDebug("CmdSendSetMeas");
                        CmdSendSetMeas();
                        SetMeasFlag = false;
                    }
                    // When the UI point differs, the hardware side gets a new AlcCalibrationPoint
                    // built from the UI point, and that point is sent. Equal points send nothing.
                    if (UIAlcCalibrationPoint != HWAlcCalibrationPoint)
                    {
                        HWAlcCalibrationPoint = new AlcCalibrationPoint(UIAlcCalibrationPoint);
                        CmdSetFreqAndLevel(UIAlcCalibrationPoint);
                    }
                    // The read fills status, cursorPos, dataCount and sweepData by ref. Traces are
                    // processed only for a non-negative result with at least one item; otherwise
                    // the no-hardware branch further down may run.
                    int readResult = CmdReadSweepData(ref status, ref cursorPos, ref dataCount, ref sweepData);
                    if (readResult >= 0 && dataCount > 0)
                    {
                        // The cursor position reported with this block is passed on before any
                        // trace is converted.
                        SetTraceCursor(cursorPos);
                        // TraceMeasVector, TraceStateVector, TraceAdvOptionVector,
                        // TraceFormatVector and TraceDisplayModeVector are indexed in parallel by
                        // i. Traces that are not On are skipped.
                        for (int i = 0; i < TraceMeasVector.Length; i++)
                        {
                            if (TraceStateVector[i] != TraceState.On)
                            {
                                continue;
                            }
                            // sweepData holds consecutive blocks of 2×N floats, with N =
                            // FreqTable.Length and one two-float pair per point. With N = 101, S11
                            // and Z start at 0, S21 at 202, S22 at 404, S12 at 606, Ref at 808 and
                            // Meas at 1010.
                            int dataOffset = 0;
                            if (TraceAdvOptionVector[i] == TraceAdvOption.None)
                            {
                                // Z reads the same block as S11 and differs only in how the pair
                                // is converted below.
                                switch (TraceMeasVector[i])
                                {
                                    case TraceMeas.S11:
                                    case TraceMeas.Z:
                                        dataOffset = 0;
                                        break;
                                    case TraceMeas.S21:
                                        dataOffset = 2 * FreqTable.Length;
                                        break;
                                    case TraceMeas.S22:
                                        dataOffset = 4 * FreqTable.Length;
                                        break;
                                    case TraceMeas.S12:
                                        dataOffset = 6 * FreqTable.Length;
                                        break;
                                }
                            }
                            else
                            {
                                // Advanced options override the measurement's block. Any option
                                // value other than Ref or Meas leaves the offset at 0.
                                switch (TraceAdvOptionVector[i])
                                {
                                    case TraceAdvOption.Ref:
                                        dataOffset = 8 * FreqTable.Length;
                                        break;
                                    case TraceAdvOption.Meas:
                                        dataOffset = 10 * FreqTable.Length;
                                        break;
                                }
                            }
                            // readIdx picks which float of each pair a format starts from. It is
                            // the first float for magnitude-based formats and Smith, and the
                            // second for Phase and Delay. For example, S21 Phase with N = 101
                            // starts at 203.
                            int readIdx = 0;
                            Complex z = default(Complex);
                            if (TraceFormatVector[i] == TraceFormat.LogMag || TraceFormatVector[i] == TraceFormat.Smith || TraceFormatVector[i] == TraceFormat.SWR || TraceFormatVector[i] == TraceFormat.LinMag || TraceFormatVector[i] == TraceFormat.Real || TraceFormatVector[i] == TraceFormat.Imm)
                            {
                                readIdx = dataOffset;
                            }
                            if (TraceFormatVector[i] == TraceFormat.Phase || TraceFormatVector[i] == TraceFormat.Delay)
                            {
                                // Z starts at the pair start even for Phase, because ToZ below
                                // consumes both floats of the pair.
                                readIdx = ((TraceMeasVector[i] == TraceMeas.Z) ? dataOffset : (dataOffset + 1));
                            }
                            // saveIdx always starts at the pair start, so the GlobalMeasData copy
                            // holds whole raw pairs whatever the format.
                            int saveIdx = dataOffset;
                            // An exception while converting one trace is logged, and the loop goes
                            // on with the next trace.
                            try
                            {
                                // Filled only for Delay. Other formats leave it empty and never
                                // read it.
                                float[] unwrappedPhase = new float[0];
                                // Every format except Smith goes through the display-mode switch
                                // here. Smith is handled after it.
                                if (TraceFormatVector[i] == TraceFormat.LogMag || TraceFormatVector[i] == TraceFormat.Phase || TraceFormatVector[i] == TraceFormat.SWR || TraceFormatVector[i] == TraceFormat.Delay || TraceFormatVector[i] == TraceFormat.LinMag || TraceFormatVector[i] == TraceFormat.Real || TraceFormatVector[i] == TraceFormat.Imm)
                                {
                                    if (TraceFormatVector[i] == TraceFormat.Delay)
                                    {
                                        // UnwrapPhase is given sweepData, the point count, 2 and
                                        // the phase start index, once per trace. ToGroupDelay then
                                        // reads the result by point index, not by readIdx.
                                        unwrappedPhase = UnwrapPhase(ref sweepData, FreqTable.Length, 2, readIdx, false);
                                    }
                                    bool saveGlobal;
                                    switch (TraceDisplayModeVector[i])
                                    {
                                        case TraceDisplayMode.Data:
                                            {
                                                // flagGlobalMeasBusy_VnaThread stays set while
                                                // GlobalMeasData may be written. While
                                                // flagGlobalMeasBusy_SaveTrace is set, no new array
                                                // is made and the copy is skipped.
                                                flagGlobalMeasBusy_VnaThread = true;
                                                saveGlobal = false;
                                                // TraceSelected counts from 1, so trace i matches
                                                // when TraceSelected equals i + 1. A fresh array of
                                                // 2N floats replaces the previous one on each such
                                                // pass.
                                                if (!flagGlobalMeasBusy_SaveTrace && TraceSelected - 1 == i)
                                                {
                                                    GlobalMeasData = new float[FreqTable.Length * 2];
                                                    saveGlobal = true;
                                                }
                                                for (int l = 0; l < FreqTable.Length; l++)
                                                {
                                                    // Copies one raw pair per point and advances saveIdx
                                                    // by 2, independent of readIdx.
                                                    if (saveGlobal && TraceSelected - 1 == i)
                                                    {
                                                        GlobalMeasData[l * 2] = sweepData[saveIdx];
                                                        GlobalMeasData[l * 2 + 1] = sweepData[saveIdx + 1];
                                                        saveIdx += 2;
                                                    }
                                                    // For non-Z traces only Real is written. readIdx
                                                    // advances by 2 per point, so it keeps landing on
                                                    // the same float of each pair.
                                                    if (TraceMeasVector[i] != TraceMeas.Z)
                                                    {
                                                        if (TraceFormatVector[i] == TraceFormat.LogMag)
                                                        {
                                                            // ToLogMag gets only the pair's first float, since
                                                            // readIdx started at the block start for LogMag.
                                                            plotter1.YdataList[i][l].Real = ToLogMag(sweepData[readIdx]);
                                                            readIdx += 2;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Phase)
                                                        {
                                                            // Phase reads the pair's second float, because
                                                            // readIdx started at offset + 1.
                                                            plotter1.YdataList[i][l].Real = RadianToDegree(sweepData[readIdx]);
                                                            readIdx += 2;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.SWR)
                                                        {
                                                            plotter1.YdataList[i][l].Real = ToVSWR(sweepData[readIdx]);
                                                            readIdx += 2;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Delay)
                                                        {
                                                            ToGroupDelay(l, ref FreqTable, ref unwrappedPhase, out var delay);
                                                            // Scales the delay by 1e9, e.g. 2.5e-9 becomes 2.5.
                                                            plotter1.YdataList[i][l].Real = delay * 1000000000.0;
                                                            readIdx += 2;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.LinMag)
                                                        {
                                                            plotter1.YdataList[i][l].Real = sweepData[readIdx];
                                                            readIdx += 2;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Real)
                                                        {
                                                            // Real and Imm pass both floats of the pair,
                                                            // starting from the first float.
                                                            plotter1.YdataList[i][l].Real = ToReal(sweepData[readIdx], sweepData[readIdx + 1]);
                                                            readIdx += 2;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Imm)
                                                        {
                                                            plotter1.YdataList[i][l].Real = ToImag(sweepData[readIdx], sweepData[readIdx + 1]);
                                                            readIdx += 2;
                                                        }
                                                        // Skips the Z conversion below, so a non-Z point
                                                        // never goes through ToZ.
                                                        continue;
                                                    }
                                                    // For Z, ToZ turns the pair into a Complex. The Real
                                                    // slot then holds the plotted quantity and the Imag
                                                    // slot a companion value. LogMag, SWR and Delay have
                                                    // no branch here.
                                                    z = ToZ(sweepData[readIdx], sweepData[readIdx + 1], false);
                                                    if (TraceFormatVector[i] == TraceFormat.LinMag)
                                                    {
                                                        // LinMag plots the magnitude and keeps the
                                                        // Complex.Phase angle, in radians, in Imag.
                                                        plotter1.YdataList[i][l].Real = z.Magnitude;
                                                        plotter1.YdataList[i][l].Imag = z.Phase;
                                                        readIdx += 2;
                                                    }
                                                    if (TraceFormatVector[i] == TraceFormat.Phase)
                                                    {
                                                        // Phase plots the angle in degrees and keeps the
                                                        // magnitude in Imag.
                                                        plotter1.YdataList[i][l].Imag = z.Magnitude;
                                                        plotter1.YdataList[i][l].Real = RadianToDegree(Convert.ToSingle(z.Phase));
                                                        readIdx += 2;
                                                    }
                                                    if (TraceFormatVector[i] == TraceFormat.Real)
                                                    {
                                                        plotter1.YdataList[i][l].Real = z.Real;
                                                        plotter1.YdataList[i][l].Imag = z.Imaginary;
                                                        readIdx += 2;
                                                    }
                                                    if (TraceFormatVector[i] == TraceFormat.Imm)
                                                    {
                                                        // Imm swaps the parts, so the imaginary part is
                                                        // plotted from Real and the real part sits in Imag.
                                                        plotter1.YdataList[i][l].Imag = z.Real;
                                                        plotter1.YdataList[i][l].Real = z.Imaginary;
                                                        readIdx += 2;
                                                    }
                                                }
                                                // Cleared only after every point of this trace has
                                                // been handled.
                                                flagGlobalMeasBusy_VnaThread = false;
                                                break;
                                            }
                                        case TraceDisplayMode.DataAndReference:
                                            {
                                                // With no reference stored yet, this trace's current
                                                // data becomes the reference before drawing.
                                                if (plotter1.YrefList[i] == null)
                                                {
                                                    SaveDataToReferenceTrace(i);
                                                }
                                                // Fills YdataList the same way as Data mode, but
                                                // without the GlobalMeasData copy or the busy flag.
                                                for (int j = 0; j < FreqTable.Length; j++)
                                                {
                                                    if (TraceMeasVector[i] != TraceMeas.Z)
                                                    {
                                                        if (TraceFormatVector[i] == TraceFormat.LogMag)
                                                        {
                                                            plotter1.YdataList[i][j].Real = ToLogMag(sweepData[readIdx]);
                                                            readIdx += 2;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Phase)
                                                        {
                                                            plotter1.YdataList[i][j].Real = RadianToDegree(sweepData[readIdx]);
                                                            readIdx += 2;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.SWR)
                                                        {
                                                            plotter1.YdataList[i][j].Real = ToVSWR(sweepData[readIdx]);
                                                            readIdx += 2;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Delay)
                                                        {
                                                            ToGroupDelay(j, ref FreqTable, ref unwrappedPhase, out var delay2);
                                                            // In ns, as in Data mode.
                                                            plotter1.YdataList[i][j].Real = delay2 * 1000000000.0;
                                                            readIdx += 2;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.LinMag)
                                                        {
                                                            plotter1.YdataList[i][j].Real = sweepData[readIdx];
                                                            readIdx += 2;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Real)
                                                        {
                                                            plotter1.YdataList[i][j].Real = ToReal(sweepData[readIdx], sweepData[readIdx + 1]);
                                                            readIdx += 2;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Imm)
                                                        {
                                                            plotter1.YdataList[i][j].Real = ToImag(sweepData[readIdx], sweepData[readIdx + 1]);
                                                            readIdx += 2;
                                                        }
                                                        continue;
                                                    }
                                                    z = ToZ(sweepData[readIdx], sweepData[readIdx + 1], false);
                                                    if (TraceFormatVector[i] == TraceFormat.LinMag)
                                                    {
                                                        plotter1.YdataList[i][j].Real = z.Magnitude;
                                                        plotter1.YdataList[i][j].Imag = z.Phase;
                                                        readIdx += 2;
                                                    }
                                                    if (TraceFormatVector[i] == TraceFormat.Phase)
                                                    {
                                                        plotter1.YdataList[i][j].Imag = z.Magnitude;
                                                        plotter1.YdataList[i][j].Real = RadianToDegree(Convert.ToSingle(z.Phase));
                                                        readIdx += 2;
                                                    }
                                                    if (TraceFormatVector[i] == TraceFormat.Real)
                                                    {
                                                        plotter1.YdataList[i][j].Real = z.Real;
                                                        plotter1.YdataList[i][j].Imag = z.Imaginary;
                                                        readIdx += 2;
                                                    }
                                                    if (TraceFormatVector[i] == TraceFormat.Imm)
                                                    {
                                                        plotter1.YdataList[i][j].Imag = z.Real;
                                                        plotter1.YdataList[i][j].Real = z.Imaginary;
                                                        readIdx += 2;
                                                    }
                                                }
                                                break;
                                            }
                                        case TraceDisplayMode.Reference:
                                            {
                                                // With no stored reference, the current data is
                                                // saved as the reference, and this pass leaves
                                                // YdataList unchanged.
                                                if (plotter1.YrefList[i] == null)
                                                {
                                                    SaveDataToReferenceTrace(i);
                                                    break;
                                                }
                                                // Copies the stored reference point by point into
                                                // the data array, bounded by the data array's
                                                // length.
                                                for (int k = 0; k < plotter1.YdataList[i].Length; k++)
                                                {
                                                    plotter1.YdataList[i][k].Real = plotter1.YrefList[i][k].Real;
                                                    plotter1.YdataList[i][k].Imag = plotter1.YrefList[i][k].Imag;
                                                }
                                                break;
                                            }
                                        case TraceDisplayMode.DataMinusReference:
                                            {
                                                // Makes sure a reference exists before any point is
                                                // subtracted from it.
                                                if (plotter1.YrefList[i] == null)
                                                {
                                                    SaveDataToReferenceTrace(i);
                                                }
                                                for (int m = 0; m < FreqTable.Length; m++)
                                                {
                                                    if (TraceMeasVector[i] != TraceMeas.Z)
                                                    {
                                                        // The format value is computed as in Data mode, then
                                                        // the reference's Real is subtracted. For example,
                                                        // LogMag −12.0 against a reference of −10.5 plots
                                                        // −1.5.
                                                        double value = 0.0;
                                                        if (TraceFormatVector[i] == TraceFormat.LogMag)
                                                        {
                                                            value = ToLogMag(sweepData[readIdx]);
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Phase)
                                                        {
                                                            value = RadianToDegree(sweepData[readIdx]);
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.SWR)
                                                        {
                                                            value = ToVSWR(sweepData[readIdx]);
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Delay)
                                                        {
                                                            // ToGroupDelay writes straight into value, which is
                                                            // scaled to the same 1e9 units before the
                                                            // subtraction.
                                                            ToGroupDelay(m, ref FreqTable, ref unwrappedPhase, out value);
                                                            value *= 1000000000.0;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.LinMag)
                                                        {
                                                            value = sweepData[readIdx];
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Real)
                                                        {
                                                            value = ToReal(sweepData[readIdx], sweepData[readIdx + 1]);
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Imm)
                                                        {
                                                            value = ToImag(sweepData[readIdx], sweepData[readIdx + 1]);
                                                        }
                                                        double refValue = plotter1.YrefList[i][m].Real;
                                                        // Here readIdx advances once per point, after all
                                                        // the format branches, unlike Data mode where each
                                                        // branch advances it.
                                                        readIdx += 2;
                                                        plotter1.YdataList[i][m].Real = value - refValue;
                                                    }
                                                    else
                                                    {
                                                        // For Z, both components are built as in Data mode,
                                                        // and each reference component is subtracted from
                                                        // its counterpart.
                                                        BasicCplx zValue = new BasicCplx(0.0, 0.0);
                                                        z = ToZ(sweepData[readIdx], sweepData[readIdx + 1], false);
                                                        if (TraceFormatVector[i] == TraceFormat.LinMag)
                                                        {
                                                            zValue.Real = z.Magnitude;
                                                            zValue.Imag = z.Phase;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Phase)
                                                        {
                                                            zValue.Imag = z.Magnitude;
                                                            zValue.Real = RadianToDegree(Convert.ToSingle(z.Phase));
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Real)
                                                        {
                                                            zValue.Real = z.Real;
                                                            zValue.Imag = z.Imaginary;
                                                        }
                                                        if (TraceFormatVector[i] == TraceFormat.Imm)
                                                        {
                                                            zValue.Imag = z.Real;
                                                            zValue.Real = z.Imaginary;
                                                        }
                                                        BasicCplx zRef = new BasicCplx(plotter1.YrefList[i][m].Real, plotter1.YrefList[i][m].Imag);
                                                        readIdx += 2;
                                                        plotter1.YdataList[i][m].Real = zValue.Real - zRef.Real;
                                                        plotter1.YdataList[i][m].Imag = zValue.Imag - zRef.Imag;
                                                    }
                                                }
                                                break;
                                            }
                                    }
                                    // Markers for this trace are updated once its points are
                                    // written, using the current coupling state from IsCoupledMks.
                                    SetMksInMainLoop(i, IsCoupledMks());
                                }
                                // Only Smith traces go past this point. For every other format,
                                // the handling above is complete.
                                if (TraceFormatVector[i] != TraceFormat.Smith)
                                {
                                    continue;
                                }
                                switch (TraceDisplayModeVector[i])
                                {
                                    case TraceDisplayMode.Data:
                                    case TraceDisplayMode.DataAndReference:
                                        // Smith reads pairs directly from the block start,
                                        // advancing readIdx once per float. ToSmithChartFormat
                                        // turns each (real, imaginary) pair into one plot point,
                                        // for both Data and DataAndReference.
                                        for (int pointIdx = 0; pointIdx < FreqTable.Length; pointIdx++)
                                        {
                                            double re = Convert.ToDouble(sweepData[readIdx]);
                                            readIdx++;
                                            double im = Convert.ToDouble(sweepData[readIdx]);
                                            readIdx++;
                                            plotter1.YdataList[i][pointIdx] = ToSmithChartFormat(re, im);
                                        }
                                        break;
                                    // Reference mode plots the stored reference, which already holds
                                    // Smith (real, imaginary) points. DataMinusReference has no
                                    // Smith case and leaves the points unchanged.
                                    case TraceDisplayMode.Reference:
                                        for (int n = 0; n < FreqTable.Length; n++)
                                        {
                                            plotter1.YdataList[i][n] = new BasicCplx(plotter1.YrefList[i][n].Real, plotter1.YrefList[i][n].Imag);
                                        }
                                        break;
                                }
                                // Smith traces get their marker update here, after their points
                                // are written.
                                SetMksInMainLoop(i, IsCoupledMks());
                            }
                            catch (Exception ex)
                            {
                                string text = "Vna Loop exc: " + ex.Message;
                                WriteDebug(text);
                            }
                        }
                        // When bit 0 of status is set, that bit is reset on the device, the
                        // calibration label is hidden and UI calibration mode is left.
                        if ((status & 1) == 1)
                        {
                            CmdResetStatus(1);
                            SetLblVisibleCb(lblCalibration, false);
                            UICalibMode = false;
                        }
                        // The lblOvl text is cleared after every read that returned data.
                        SetLblText(lblOvl, "");
                        // The selected trace, counted from 1, is saved as the reference only after
                        // all traces are updated; then the request is dropped.
                        if (SaveDataToReferenceFlg)
                        {
                            SaveDataToReferenceTrace(TraceSelected - 1);
                            SaveDataToReferenceFlg = false;
                        }
                        if (ResetReferenceFlg)
                        {
                            ResetReferenceFlg = false;
                        }
                    }
                    else if (!UseHW)
                    {
                        // Runs only when the read gave no data and no hardware is in use. Markers
                        // are then refreshed from the plot data already held by the plotter.
                        for (int trace = 0; trace < TraceMeasVector.Length; trace++)
                        {
                            if (TraceStateVector[trace] != TraceState.On)
                            {
                                continue;
                            }
                            try
                            {
                                BasicCplx[] traceData = plotter1.YdataList[trace];
                                // Each trace has eight marker slots. A marker is updated when it
                                // is selected or enabled and its UI frequency index lies inside
                                // the trace data.
                                for (int mk = 0; mk < 8; mk++)
                                {
                                    if ((markers[trace, mk].Selected || markers[trace, mk].Enabled) && (markers[trace, mk].FreqVectorIdx.UiVal >= 0 && markers[trace, mk].FreqVectorIdx.UiVal < traceData.Length))
                                    {
                                        // Only the Real part becomes the marker's ordinate, and
                                        // the display string is rebuilt from it.
                                        markers[trace, mk].OrdinateValue.Real = traceData[markers[trace, mk].FreqVectorIdx.UiVal].Real;
                                        markers[trace, mk].DisplayString = GenerateMkString(trace, mk);
                                    }
                                }
                            }
                            catch (Exception ex2)
                            {
                                string text2 = "Use hw is " + UseHW + ", Vna Loop exc: " + ex2.Message;
                                WriteDebug(text2);
                            }
                        }
                    }
                    // The plot is refreshed on every pass not waiting on a load, even when no new
                    // data arrived.
                    RefreshPlotCb();
                }
                // Waits UIResfreshTime.UiVal milliseconds between passes. This sleep is outside
                // the flagWaitLoad check, so it also paces the waiting passes.
                Thread.Sleep(UIResfreshTime.UiVal);
            }
        }
        /// <summary>
        /// Ramps linearly from 0 at index 0 to 3π/2 at index SweepPointN.UiVal. For example, index
        /// 50 of 100 gives about 2.356. With a point count of 0, the double division yields
        /// infinity, or NaN for index 0.
        /// </summary>
        private double DemoPhase(int idx)
        {
            double result = 0.0;
            result = (double)idx / (double)SweepPointN.UiVal * (Math.PI * 3.0/2.0);
            return result;
        }
        /// <summary>
        /// Creates DeviceInfoHw.FolderPath when it is missing, including any missing parent
        /// folders, then points SettingFilePath at Settings.xml inside it.
        /// </summary>
        private void CheckSettingsDirectory()
        {
            string folderPath = DeviceInfoHw.FolderPath;
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            SettingFilePath = Path.Combine(folderPath, "Settings.xml");
        }
        /// <summary>
        /// Maps the six marker layouts to the codes 0 to 5. Any other value encodes as 0, the same
        /// code as TwoColumnsTop.
        /// </summary>
        private static int EncodeMkLayout(EVRIVEX_FastPlotterControl.MarkerLayouts MkLayout)
        {
            int result = 0;
            switch (MkLayout)
            {
                case EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsTop:
                    result = 0;
                    break;
                case EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsBottom:
                    result = 1;
                    break;
                case EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopLeft:
                    result = 2;
                    break;
                case EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopRight:
                    result = 3;
                    break;
                case EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomLeft:
                    result = 4;
                    break;
                case EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomRight:
                    result = 5;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Inverse of EncodeMkLayout, e.g. 3 becomes OneColumnTopRight and back to 3. Codes outside
        /// 0 to 5 fall back to TwoColumnsTop.
        /// </summary>
        private static EVRIVEX_FastPlotterControl.MarkerLayouts DecodeMkLayout(int MkLayoutId)
        {
            EVRIVEX_FastPlotterControl.MarkerLayouts result = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsTop;
            switch (MkLayoutId)
            {
                case 0:
                    result = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsTop;
                    break;
                case 1:
                    result = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsBottom;
                    break;
                case 2:
                    result = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopLeft;
                    break;
                case 3:
                    result = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopRight;
                    break;
                case 4:
                    result = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomLeft;
                    break;
                case 5:
                    result = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomRight;
                    break;
            }
            return result;
        }
    }
}
