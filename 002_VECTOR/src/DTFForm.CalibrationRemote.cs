/*
 * Runs the form's calibration flow, trace bookkeeping and remote-command interface. Remote
 * commands from IRemoteCmd read or change form state such as sweep frequencies, markers, output
 * power, presets and calibration, and update the UI through Invoke-based "Cb" wrappers. Each S11
 * calibration step (open, short or load) switches a trace into calibration view, ORs a packed
 * request into CalStartParamS11, raises StartCalFlagS11 and sets its own bit in
 * CalPerformedStatus. The Done step acts only once all three bits are set. Trace settings are
 * snapshotted before calibration starts and copied back when it is done, so
 * SavePreCalibrationTraceStatus must run before RestorePreCalibrationTraceStatus.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Globalization;
using System.Diagnostics;
namespace VECTOR
{
    public partial class DTFForm : Form, IRemoteCmd
    {
        /// <summary>
        /// Reads a whole number from txtParamEdit and stores it in StepKnobRatio.UiVal. The menu is
        /// reloaded with 0 when parsing fails and with 1 otherwise, including when no number is
        /// found and the ratio is left unchanged. The method returns 0 on every path, so callers
        /// cannot tell success from failure by the return value.
        /// </summary>
        private int SetStepKnobRatio(double coeff)
        {
            string strNumber = "";
            int NumberInt = 0;

            if (ExtractNumFromString(txtParamEdit.Text, out strNumber))
            {
                try
                {
                    // AllowThousands on its own accepts digits and the current culture's group
                    // separators only, so "1,000" gives 1000 under en-US. A sign, decimal point,
                    // surrounding space or a value above Int32.MaxValue throws and is handled by
                    // the catch below.
                    NumberInt = Int32.Parse(strNumber, NumberStyles.AllowThousands);
                }
                catch (System.Exception)
                {
                    // On a parse failure the stored ratio is left as it was, and the menu is
                    // refreshed with 0 instead of 1.
                    LoadMenuSetup2Cb(0);
                    return 0;
                }
                StepKnobRatio.UiVal = NumberInt;
            }

            // This line is also reached when ExtractNumFromString finds no number, in which case
            // StepKnobRatio keeps its previous value.
            LoadMenuSetup2Cb(1);

            return 0;
        }

        //++++++++++++
        //++++++++++++

        private void UpdateCalStatus(CalCompatibleResult CalResultS11, CalCompatibleResult CalResultS21)
        {
            // Maps each compatibility result to the plotter's calibration status: Incompatible
            // gives Uncal, Interpolate gives CalInterp and Matching gives Cal. A parameter whose
            // calibration is disabled, or a result not listed in the switch, leaves that plotter
            // status untouched.
            if (CalibrationS11Enabled)
            {
                switch (CalResultS11)
                {
                    case CalCompatibleResult.Incompatible:
                        plotter1.CalStatusS11 = CalibrationStatus.Uncal;
                        break;
                    case CalCompatibleResult.Interpolate:
                        plotter1.CalStatusS11 = CalibrationStatus.CalInterp;
                        break;
                    case CalCompatibleResult.Matching:
                        plotter1.CalStatusS11 = CalibrationStatus.Cal;
                        break;
                }
            }

            if (CalibrationS21Enabled)
            {
                switch (CalResultS21)
                {
                    case CalCompatibleResult.Incompatible:
                        plotter1.CalStatusS21 = CalibrationStatus.Uncal;
                        break;
                    case CalCompatibleResult.Interpolate:
                        plotter1.CalStatusS21 = CalibrationStatus.CalInterp;
                        break;
                    case CalCompatibleResult.Matching:
                        plotter1.CalStatusS21 = CalibrationStatus.Cal;
                        break;
                }
            }
        }

        /// <summary>
        /// Checks the stored user calibrations against a proposed sweep (start, stop, point count)
        /// before it is applied, then reuses the result-mapping overload. For example, a sweep that
        /// exactly matches the calibrated one yields Cal, while one the calibration can only
        /// interpolate yields CalInterp.
        /// </summary>
        private void UpdateCalStatus(double NewStartFreq, double NewStopFreq, int NewSweepPointNumber)
        {
            CalCompatibleResult CalResultS11, CalResultS21;

            // Compatibility check Forward
            CalResultS11 = UserCalS11.CalcCompatibleResult(NewStartFreq, NewStopFreq, NewSweepPointNumber);
            CalResultS21 = UserCalS21.CalcCompatibleResult(NewStartFreq, NewStopFreq, NewSweepPointNumber);

            UpdateCalStatus(CalResultS11, CalResultS21);
        }

        //++++++++++++
        private void ActivateTraceForCalib(TraceMeas meas, bool start)
        {
            // Despite its name, FreeTraceFound becomes true as soon as any trace is ON, not when a
            // free slot is found.
            int TracePosition = -1;
            bool FreeTraceFound = false;

            //look for an active trace
            for (int j = 0; j < TraceStateVector.Length; j++)
            {
                if (TraceStateVector[j] == TraceState.ON)
                {
                    FreeTraceFound = true;
                    break;
                }
            }

            // When no trace is on, trace 0 is used and forced ON, and the other three are turned
            // off. This branch assumes exactly four trace slots.
            if (!FreeTraceFound)
            {
                TracePosition = 0;  // no active trace: activate the first one
                TraceStateVector[0] = TraceState.ON;
                TraceStateVector[1] = TraceState.OFF;
                TraceStateVector[2] = TraceState.OFF;
                TraceStateVector[3] = TraceState.OFF;
            }
            else
            {
                // TraceSelected is 1-based, so trace 2 maps to slot 1. Every other slot is
                // switched off, and the selected slot's own state is left as it is.
                TracePosition = TraceSelected - 1;

                for (int j = 0; j < TraceStateVector.Length; j++)
                {
                    if (j != TracePosition)
                        TraceStateVector[j] = TraceState.OFF;
                }
            }

            // The calibration trace always shows plain magnitude data in LogMag with no advanced
            // option, whatever format it had before. SavePreCalibrationTraceStatus is what allows
            // these settings to be put back later.
            TraceMeasVector[TracePosition] = meas;
            TraceFormatVector[TracePosition] = TraceFormat.LogMag;
            TraceDisplayModeVector[TracePosition] = TraceDisplayMode.Data;
            TraceAdvOptionVector[TracePosition] = TraceAdvOption.None;

            // While UICalibMode is true, RemoteCmdGetCAL reports 6 instead of the real calibration
            // status.
            UICalibMode = start;

            InitPlotCb(true);
            UpdateTraceButtonTextCb(0);
        }
        //+

        private void UpdateStartCalParamS11(int CalType, int MeasMask, int Cal)
        {
            // Packs the request into one int: CalType in bits 0-7, MeasMask in bits 8-15 and Cal
            // from bit 16 up. Starting from zero, (1, 1, 2) gives 0x010201. The fields are only
            // ORed in and never cleared here, so they combine with whatever bits the field already
            // holds, and a value above 255 spills into the next field.
            CalStartParamS11 |= CalType;
            CalStartParamS11 |= MeasMask << 8;
            CalStartParamS11 |= Cal << 16;
        }

        private void UpdateStartCalParamS21(int CalType, int MeasMask, int Cal)
        {
            // Same bit layout as the S11 version, applied to CalStartParamS21.
            CalStartParamS21 |= CalType;
            CalStartParamS21 |= MeasMask << 8;
            CalStartParamS21 |= Cal << 16;
        }

        /// <summary>
        /// Builds a status byte with S11 in the low nibble and S21 in the high nibble. Each nibble
        /// is 0 when that calibration is disabled, 1 for Uncal and 2 for Cal or CalInterp. For
        /// example, S11 calibrated with S21 disabled gives 0x02, and both uncalibrated gives 0x11.
        /// </summary>
        private byte CalcCalStatusByte()
        {
            int StatusS11 = 0;
            int StatusS21 = 0;
            byte CalibrationResult = 0;

            if (CalibrationS11Enabled)
            {
                if (plotter1.CalStatusS11 == CalibrationStatus.Uncal)
                    StatusS11 = 0x01;
                else
                    if (plotter1.CalStatusS11 == CalibrationStatus.CalInterp || plotter1.CalStatusS11 == CalibrationStatus.Cal)
                        StatusS11 = 0x02;
            }

            if (CalibrationS21Enabled)
            {
                if (plotter1.CalStatusS21 == CalibrationStatus.Uncal)
                    StatusS21 = 0x01;
                else
                    if (plotter1.CalStatusS21 == CalibrationStatus.CalInterp || plotter1.CalStatusS21 == CalibrationStatus.Cal)
                        StatusS21 = 0x02;
            }

            CalibrationResult |= (byte)StatusS11;
            CalibrationResult |= (byte)(StatusS21 << 4);

            return CalibrationResult;
        }

        //++++++++++++
        private void OpenCalS11()
        {
            // Open step: shows S11 in calibration mode, requests type 1, mask 1 and standard 1,
            // then sets bit 0 (0x01) of CalPerformedStatus. DoneCalS11 needs bits 0 to 2 together.
            ActivateTraceForCalib(TraceMeas.S11, true);
            UpdateStartCalParamS11(1, 1, 1);
            StartCalFlagS11 = true;
            CalPerformedStatus |= 0x01;
        }

        private void StartOpenCalS11()
        {
            // The Start* variants serve the local UI: they run the plain step and then show the
            // calibration label and redraw the grid. The remote path calls the plain step followed
            // by RePlotCb instead.
            OpenCalS11();
            lblCalibration.Visible = true;
            plotter1.RedrawGrid();
        }

        private void ShortCalS11()
        {
            // Short step: same as open but with standard code 2, and it sets bit 1 (0x02).
            ActivateTraceForCalib(TraceMeas.S11, true);
            UpdateStartCalParamS11(1, 1, 2);
            StartCalFlagS11 = true;
            CalPerformedStatus |= 0x02;
        }

        private void StartShortCalS11()
        {
            ShortCalS11();
            lblCalibration.Visible = true;
            plotter1.RedrawGrid();
        }

        private void LoadCalS11()
        {
            // Load step: standard code 3, and it sets bit 2 (0x04).
            ActivateTraceForCalib(TraceMeas.S11, true);
            UpdateStartCalParamS11(1, 1, 3);
            StartCalFlagS11 = true;
            CalPerformedStatus |= 0x04;
        }

        private void StartLoadCalS11()
        {
            LoadCalS11();
            lblCalibration.Visible = true;
            plotter1.RedrawGrid();
        }

        //+
        private void ResetCalS11()
        {
            // Clears only the three S11 step bits, leaving any other bits of CalPerformedStatus
            // intact. It marks S11 uncalibrated and sets ForceSendSweepTable.
            CalPerformedStatus &= ~0x07;
            plotter1.CalStatusS11 = CalibrationStatus.Uncal;
            ForceSendSweepTable = true;
            plotter1.RedrawGrid();
        }

        private void InvalidateCalS11()
        {
            // Resets the status first, then calls Discard on the stored S11 user calibration.
            ResetCalS11();
            UserCalS11.Discard();
        }

        private void DoneCalS11()
        {
            // Completes only when open, short and load have all been measured. For example, a
            // status of 0x03 (open and short only) makes this method do nothing and report no
            // error.
            int FullCalUser = 0x07;

            if ((CalPerformedStatus & FullCalUser) == FullCalUser)
            {
                UpdateStartCalParamS11(3, 1, 0);
                StartCalFlagS11 = true;
                plotter1.CalStatusS11 = CalibrationStatus.Cal;
                // Uses the Old* arrays created by SavePreCalibrationTraceStatus. If they were
                // never created, Array.Copy throws ArgumentNullException.
                RestorePreCalibrationTraceStatus();
                // Records the current start, stop and point count on the user calibration, which
                // the CalcCompatibleResult checks in UpdateCalStatus consult.
                UserCalS11.Done(StartFrequency.UiVal, StopFrequency.UiVal, SweepPointN.UiVal);
                MenuTraceDisplayModeButton(6);
                LoadMenuSetup(0);
            }

        }

        /// <summary>
        /// Factory variant: also requires all three step bits but requests type 2, leaves the
        /// plotter status at Uncal and makes no menu or display-mode changes.
        /// </summary>
        private void DoneCalFactoryS11()
        {
            int FullCalUser = 0x07;

            if ((CalPerformedStatus & FullCalUser) == FullCalUser)
            {
                UpdateStartCalParamS11(2, 1, 0);
                StartCalFlagS11 = true;
                plotter1.CalStatusS11 = CalibrationStatus.Uncal;
                RestorePreCalibrationTraceStatus();
                UserCalS11.Done(StartFrequency.UiVal, StopFrequency.UiVal, SweepPointN.UiVal);
            }
        }

        private void EnableCalibrationS11(bool CalibEnabled)
        {
            // The flag is mirrored to the plotter. UpdateCalStatus and CalcCalStatusByte skip S11
            // entirely while it is false.
            CalibrationS11Enabled = CalibEnabled;
            plotter1.CalibrationS11Enabled = CalibrationS11Enabled;
            plotter1.RedrawGrid();
        }

        private void SavePreCalibrationTraceStatus()
        {
            // New arrays are allocated on every call, so the snapshot does not share storage with
            // the live trace arrays. Only the first four entries are copied, and Array.Copy throws
            // if a live array holds fewer.
            OldTraceStateVector = new TraceState[4];
            OldTraceMeasVector = new TraceMeas[4];
            OldTraceFormatVector = new TraceFormat[4];
            OldTraceDisplayModeVector = new TraceDisplayMode[4];
            OldTraceAdvOptionVector = new TraceAdvOption[4];

            Array.Copy(TraceStateVector, OldTraceStateVector, OldTraceStateVector.Length);
            // The length comes from OldTraceStateVector, which is also 4 like the other snapshot
            // arrays, so the same count is copied.
            Array.Copy(TraceMeasVector, OldTraceMeasVector, OldTraceStateVector.Length);
            Array.Copy(TraceFormatVector, OldTraceFormatVector, OldTraceFormatVector.Length);
            Array.Copy(TraceDisplayModeVector, OldTraceDisplayModeVector, OldTraceDisplayModeVector.Length);
            Array.Copy(TraceAdvOptionVector, OldTraceAdvOptionVector, OldTraceAdvOptionVector.Length);

            InitPlotCb(true);
        }

        private void RestorePreCalibrationTraceStatus()
        {
            // Copies the snapshot back over the live settings and sets SetMeasFlag. It then
            // replots and writes the button captions directly through UpdateTraceButtonText, not
            // through an Invoke wrapper.
            Array.Copy(OldTraceStateVector, TraceStateVector, TraceStateVector.Length);
            Array.Copy(OldTraceMeasVector, TraceMeasVector, TraceStateVector.Length);
            Array.Copy(OldTraceFormatVector, TraceFormatVector, TraceFormatVector.Length);
            Array.Copy(OldTraceDisplayModeVector, TraceDisplayModeVector, TraceDisplayModeVector.Length);
            Array.Copy(OldTraceAdvOptionVector, TraceAdvOptionVector, TraceAdvOptionVector.Length);
            SetMeasFlag = true;
            InitPlotCb(true);
            UpdateTraceButtonText();
        }


        private void ReloadCal3Term()
        {
        }

        //++++++++++++++

        private void SetLblVisibleCb(Label lbl, bool val)
        {
            // Called from a non-UI thread, the method re-invokes itself on the form's thread. Any
            // exception thrown by Invoke is swallowed, so the visibility change is simply lost in
            // that case.
            if (lbl.InvokeRequired)
            {
                SetLblVisibleDel d = new SetLblVisibleDel(SetLblVisibleCb);
                try
                {
                    this.Invoke(d, new object[] { lbl, val });
                }
                catch
                {
                }
            }
            else    // InvokeRequired
            {
                lbl.Visible = val;
            }
        }


        /// <summary>
        /// Same marshalling pattern as SetLblVisibleCb, for label text. Invoke failures are also
        /// silently ignored here.
        /// </summary>
        private void SetLblText(Label lbl, string txt)
        {
            if (lbl.InvokeRequired)
            {
                SetLblTextDel d = new SetLblTextDel(SetLblText);
                try
                {
                    this.Invoke(d, new object[] { lbl, txt });
                }
                catch
                {
                }
            }
            else    // InvokeRequired
            {
                lbl.Text = txt;
            }
        }


        //++++++++++++++
        private int SetAlcCalibrationPoint(AlcCalibrationPoint CalPoint)
        {
            // Callback handed to the ALC dialog. It builds a new AlcCalibrationPoint from the
            // argument, stores it in UIAlcCalibrationPoint and always returns 0.
            UIAlcCalibrationPoint = new AlcCalibrationPoint(CalPoint);
            return 0;
        }

        private void OpenAlcCalibration()
        {
            // ShowDialog blocks until the dialog closes, and the dialog reports points through
            // SetAlcCalibrationPoint. The sweep table is forced to be resent once it returns.
            AlcCalibration alcCalib = new AlcCalibration(new Func<AlcCalibrationPoint, int>(SetAlcCalibrationPoint),
                DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            alcCalib.ShowDialog();
            ForceSendSweepTable = true;
        }

        //++++++++++++
        private int GetTraceMeasId(TraceFormat f)
        {
            // Turns a format into the row index used for PointPerDivPreset and for the first index
            // of PointPerDivIdx and RefLevel. A format not listed falls back to 0, the same row as
            // Unassigned.
            int MeasAdvIndex = 0;

            switch (f)
            {
                case TraceFormat.Unassigned:
                    MeasAdvIndex = 0;
                    break;
                case TraceFormat.LogMag:
                    MeasAdvIndex = 1;
                    break;
                case TraceFormat.Smith:
                    MeasAdvIndex = 2;
                    break;
                case TraceFormat.Phase:
                    MeasAdvIndex = 3;
                    break;
                case TraceFormat.Delay:
                    MeasAdvIndex = 4;
                    break;
                case TraceFormat.Polar:
                    MeasAdvIndex = 5;
                    break;
                case TraceFormat.LinMag:
                    MeasAdvIndex = 6;
                    break;
                case TraceFormat.SWR:
                    MeasAdvIndex = 7;
                    break;

            }

            return MeasAdvIndex;
        }

        //+++++++++++++++++++
        private void HideTrace()
        {
            // Zero-based even slots (traces 1 and 3) become the plotter's left selection, and odd
            // slots (traces 2 and 4) the right one. For example, TraceSelected 3 gives index 2,
            // which sets CurveSelectedLeftIdx.
            int TraceIdx = TraceSelected - 1;

            if (TraceIdx % 2 == 0)
                plotter1.CurveSelectedLeftIdx = TraceIdx;
            else
                plotter1.CurveSelectedRightIdx = TraceIdx;

            InitPlot(false);

        }

        private void ShowTrace()
        {
            int TraceIdx = TraceSelected - 1;

            if (TraceIdx % 2 == 0)
                plotter1.CurveSelectedLeftIdx = TraceIdx;
            else
                plotter1.CurveSelectedRightIdx = TraceIdx;

            InitPlot(false);

            // Marker X values are labelled in MHz. A Y label is assigned only for LogMag, Phase,
            // SWR and Smith, so Delay, Polar and LinMag traces get none here.
            AssignTraceMkXlabel(TraceIdx, "MHz");
            if (TraceFormatVector[TraceIdx] == TraceFormat.LogMag)
                AssignTraceMkYlabel(TraceIdx, "dB", Marker.FormatTypeEnum.LOG_MAG);
            if (TraceFormatVector[TraceIdx] == TraceFormat.Phase)
                AssignTraceMkYlabel(TraceIdx, "°", Marker.FormatTypeEnum.PHASE);
            if (TraceFormatVector[TraceIdx] == TraceFormat.SWR)
                AssignTraceMkYlabel(TraceIdx, "SWR", Marker.FormatTypeEnum.SWR);
            if (TraceFormatVector[TraceIdx] == TraceFormat.Smith)
                AssignTraceMkYlabel(TraceIdx, "", Marker.FormatTypeEnum.SMITH);


        }

        /// <summary>
        /// Refreshes all four buttons with two-line captions from GetTraceDescription and the
        /// plotter's one-line summaries from GetPlotTraceDescription. It is called after any change
        /// to the trace vectors.
        /// </summary>
        private void UpdateTraceButtonText()
        {
            //Update button text
            btnTrace1.Text = GetTraceDescription(0);
            btnTrace2.Text = GetTraceDescription(1);
            btnTrace3.Text = GetTraceDescription(2);
            btnTrace4.Text = GetTraceDescription(3);

            //Update for plotter description
            plotter1.TraceDescriptionVector[0] = GetPlotTraceDescription(0);
            plotter1.TraceDescriptionVector[1] = GetPlotTraceDescription(1);
            plotter1.TraceDescriptionVector[2] = GetPlotTraceDescription(2);
            plotter1.TraceDescriptionVector[3] = GetPlotTraceDescription(3);
        }

        private string GetTraceDescription(int traceIndex)
        {
            string TraceDescr = "";

            // A trace that is off, or has no measurement or no format, is shown as "---".
            if (TraceStateVector[traceIndex] == TraceState.OFF ||
                TraceMeasVector[traceIndex] == TraceMeas.Unassigned ||
                TraceFormatVector[traceIndex] == TraceFormat.Unassigned)
            {

                return TraceDescr = "---";
            }
            TraceDescr = TraceMeasVector[traceIndex].ToString();

            // In service mode a suffix taken from the advanced option is added: "(M/R)" for None,
            // "(M)" for Meas and "(R)" for Ref.
            if (ServiceMode)
            {
                switch (TraceAdvOptionVector[traceIndex])
                {
                    case TraceAdvOption.None:
                        TraceDescr += "(M/R)";
                        break;
                    case TraceAdvOption.Meas:
                        TraceDescr += "(M)";
                        break;
                    case TraceAdvOption.Ref:
                        TraceDescr += "(R)";
                        break;
                    default: break;
                }

            }

            // The '\n' and '\r' between the two parts split the caption over two lines, for
            // example "S11(M)" on the first line and "LogMag" on the second.
            TraceDescr = TraceDescr + '\n' + '\r' + TraceFormatVector[traceIndex].ToString();
            return TraceDescr;
        }

        private string GetTraceDescriptionForReport(int traceIndex)
        {
            // A visible trace at index 0 gives "Trace 1: S11 - LogMag". An unused trace returns
            // just "---" without the "Trace n:" prefix, because the return value replaces the
            // prefix.
            string TraceDescr = string.Format("Trace {0}: ", (traceIndex + 1).ToString());

            if (TraceStateVector[traceIndex] == TraceState.OFF ||
                TraceMeasVector[traceIndex] == TraceMeas.Unassigned ||
                TraceFormatVector[traceIndex] == TraceFormat.Unassigned)
            {

                return TraceDescr = "---";
            }

                TraceDescr += TraceMeasVector[traceIndex].ToString();
                TraceDescr =  TraceDescr  + " - " + TraceFormatVector[traceIndex].ToString();
            return TraceDescr;
        }


        private string GetPlotTraceDescription(int traceIndex)
        {
            string TraceDescr = "";
            int TraceMeasId;

            // The format id is worked out before the early return and selects the per-format row
            // of the scale and reference tables used below.
            TraceMeasId = GetTraceMeasId(TraceFormatVector[traceIndex]);

            if (TraceStateVector[traceIndex] == TraceState.OFF ||
                TraceMeasVector[traceIndex] == TraceMeas.Unassigned ||
                TraceFormatVector[traceIndex] == TraceFormat.Unassigned)
            {
                return TraceDescr = "";
            }
            TraceDescr = TraceMeasVector[traceIndex].ToString();
            TraceDescr = TraceDescr + " " + TraceFormatVector[traceIndex].ToString();
            // Appends the scale per division chosen for this format and trace, formatted "##0.#"
            // so that 10 prints as "10" and 2.5 as "2.5". A unit is added only for LogMag and
            // Phase, giving for example "S11 LogMag 10dB/div".
            TraceDescr = TraceDescr + " " + PointPerDivPreset[TraceMeasId][PointPerDivIdx[TraceMeasId, traceIndex].UiVal].ToString("##0.#");
            if (TraceFormatVector[traceIndex] == TraceFormat.LogMag)
                TraceDescr += "dB/div";
            if (TraceFormatVector[traceIndex] == TraceFormat.Phase)
                TraceDescr += "°/div";
            // Appends the reference level for this format and trace. It carries dB, °, or SWR as
            // its suffix, and the SWR suffix applies only here, not to the scale.
            TraceDescr = TraceDescr + " " + RefLevel[TraceMeasId, traceIndex].UiVal.ToString("##0.#");
            if (TraceFormatVector[traceIndex] == TraceFormat.LogMag)
                TraceDescr += "dB";
            if (TraceFormatVector[traceIndex] == TraceFormat.Phase)
                TraceDescr += "°";
            if (TraceFormatVector[traceIndex] == TraceFormat.SWR)
                TraceDescr += "SWR";

            return TraceDescr;
        }

        private string GetCurrentMeasure(int selectedTrace)
        {
            string CurrentMeasure = "";

            // A measurement value not listed in the switch leaves the result as an empty string.
            switch (TraceMeasVector[selectedTrace])
            {
                case TraceMeas.Unassigned:
                    CurrentMeasure = "---";
                    break;
                case TraceMeas.S11:
                    CurrentMeasure = "S11";
                    break;
                case TraceMeas.S12:
                    CurrentMeasure = "S12";
                    break;
                case TraceMeas.S21:
                    CurrentMeasure = "S21";
                    break;
                case TraceMeas.S22:
                    CurrentMeasure = "S22";
                    break;
            }
            return CurrentMeasure;
        }

        private string GetCurrentFormat(int selectedTrace)
        {
            string CurrentFormat = "";
            CurrentFormat = GetFormatName(TraceFormatVector[selectedTrace]);
            return CurrentFormat;
        }

        //+++
        private string HideShow_TraceMenuItem(int traceIndex)
        {
            string TextLabel = "";
            // Caption for the show/hide toggle: an ON trace offers "Hide", and any other state
            // offers "Show".
            if (TraceStateVector[traceIndex] == TraceState.ON)
                TextLabel = "Hide";
            else
                TextLabel = "Show";
            return TextLabel;
        }

        //+++++++++++++++
        private string GetDisplayModeDescr(int traceIdx)
        {
            string DisplayModeDescr = "";

            // A display mode not listed in the switch returns an empty string.
            switch (TraceDisplayModeVector[traceIdx])
            {
                case TraceDisplayMode.Data:
                    DisplayModeDescr = "Data";
                    break;
                case TraceDisplayMode.DataAndReference:
                    DisplayModeDescr = "Data & Ref.";
                    break;
                case TraceDisplayMode.DataMinusReference:
                    DisplayModeDescr = "Data - Ref.";
                    break;
                case TraceDisplayMode.Reference:
                    DisplayModeDescr = "Reference";
                    break;
            }

            return DisplayModeDescr;
        }

        //++++++++++++
        private void SaveDataToReferenceTrace(int TraceIdx)
        {
            // Takes a snapshot of the current data as the trace's reference. It allocates a new
            // array the size of the data and fills it with new BasicCplx objects, so later data
            // updates do not change the reference.
            plotter1.YrefList[TraceIdx] = new BasicCplx[plotter1.YdataList[TraceIdx].Length];
            for (int i = 0; i < plotter1.YdataList[TraceIdx].Length; i++)
            {
                plotter1.YrefList[TraceIdx][i] = new BasicCplx(0, 0);
                plotter1.YrefList[TraceIdx][i].Real = plotter1.YdataList[TraceIdx][i].Real;
                plotter1.YrefList[TraceIdx][i].Imag = plotter1.YdataList[TraceIdx][i].Imag;
            }
        }

        private void ResetReferenceTrace(int TraceIdx)
        {
            // A null entry means the trace has no reference data.
            plotter1.YrefList[TraceIdx] = null;
        }


        //******************
        private void SetEnUsCulture()
        {
            // IsEnUsCulture keeps a second call from overwriting the saved cultures with en-US, so
            // ResetEnUsCulture always restores the ones in place before the first switch.
            if (!IsEnUsCulture)
            {
                curr_Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                curr_UICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
                IsEnUsCulture = true;
            }
        }

        private void ResetEnUsCulture()
        {
            // Restores the saved cultures only if SetEnUsCulture actually switched them; otherwise
            // it does nothing.
            if (IsEnUsCulture)
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = curr_Culture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = curr_UICulture;
                IsEnUsCulture = false;
            }
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            // Minimizing the window restores the saved culture. Any other resize, such as restore
            // or maximize, switches the handling thread to en-US for number formatting and
            // parsing.
            if (this.WindowState == FormWindowState.Minimized)
            {
                ResetEnUsCulture();
                return;
            }

            SetEnUsCulture();
        }
        //*
        public int RemoteSetModeWork(int p1, int data)
        {
            // For p1 0, data 1 to 5 go to MenuModeButton1(data), and 6 to 8 go to MenuModeButton_2
            // shifted down by 5, so 7 becomes 2. Any other data or p1 returns 0 without acting.
            int ret = 0;
            switch (p1)
            {
                case 0:
                    if (data >= 1 && data <= 5)
                        ret = this.MenuModeButton1(data);
                    else if (data >= 6 && data <= 8)
                        ret = this.MenuModeButton_2(data - 5);
                    break;
            }
            return ret;
        }

        public int RemoteGetModeWork(int p1, out int value)
        {
            // For p1 0 the mode is always reported as 2; any other p1 gives 0. The method returns
            // 1 in both cases.
            value = 0;
            switch (p1)
            {
                case 0:
                    value = 2;
                    break;
            }
            return 1;
        }

        #region *** RemoteCmdLoFreq
        public int RemoteCmdSetLoFreq(int p1, UInt32 value)
        {
            return 1;
        }

        public int RemoteCmdGetLoFreq(int p1, out UInt32 value)
        {
            // p1 0 returns the start frequency and p1 1 the stop frequency, each scaled by
            // freqDivisor. The cast to UInt32 drops any fraction, so 2.5 with a divisor of 1000
            // gives 2500; any other p1 gives 0.
            value = 0;
            switch (p1)
            {
                case 0:
                    value = (UInt32)(StartFrequency.UiVal * freqDivisor);
                    break;
                case 1:
                    value = (UInt32)(StopFrequency.UiVal * freqDivisor);
                    break;
            }
            return 1;
        }
        #endregion
        #region *** RemoteCmdBw
        public int RemoteCmdGetBw(int p1, out int value)
        {
            value = 0;
            switch (p1)
            {
            }
            return 1;
        }

        public int RemoteCmdSetBw(int p1, int value)
        {
            switch (p1)
            {
            }
            return 1;
        }
        #endregion

        #region *** RemoteCmdMeasSet
        public int RemoteCmdGetMeasSet(int p1, out string value)
        {
            value = "0000";
            return 1;
        }
        public int RemoteCmdSetMeasSet(int p1, string data, out string retval)
        {
            int ret = 0;
            retval = "0000";
            return ret;
        }
        #endregion

        #region *** RemoteCmdMK

        /// <summary>
        /// p1 selects trace 1 to 4 and p2 marker 1 to 8; both are turned into zero-based indices.
        /// An index out of range returns 1 with empty outputs, while valid indices return 0.
        /// </summary>
        public int RemoteCmdGetMK(int p1, int p2, out string data1, out string data2, int ndigit)
        {
            int ret = 0;
            string strVal;
            // "D" plus ndigit zero-pads integers, so with ndigit 6 the value 42 becomes "000042".
            string format = "D" + ndigit.ToString();
            int m = p1 - 1;
            int k = p2 - 1;
            int val1 = 0;

            data1 = "";
            data2 = "";
            if (m < 0 || m >= 4)
            {
                return 1;
            }
            if (k < 0 || k >= 8)
            {
                return 1;
            }


            // The marker frequency goes through its display string before scaling, so the value
            // reported is rounded exactly as FREQ_FORMAT_MARKER shows it.
            string strTmp = markers[m, k].AbscissaValue.ToString(FREQ_FORMAT_MARKER);
            UInt32 freq = (UInt32)(Convert.ToDouble(strTmp) * freqDivisor);
            // data1 is the trace number as a single digit followed by the padded frequency. For
            // example, p1 2, frequency 1500 and ndigit 8 give "200001500".
            data1 = p1.ToString("D1") + freq.ToString(format);
            if (markers[m, k].Enabled)
            {
                // For an enabled marker, the measured value string is left-padded with '0' up to
                // ndigit characters, and longer strings are sent unchanged. A disabled marker
                // reports ndigit zeros instead.
                strVal = FormatMkMeasString(markers[m, k].OrdinateValue.Real, markers[m, k].OrdinateUnit);
                if (strVal.Length < ndigit)
                    data2 = strVal.PadLeft(ndigit, '0');
                else
                    data2 = strVal;
            }
            else
            {
                data2 = val1.ToString(format);
            }

            
            return ret;
        }

        private void DisplaySelMarkerFreqCb(string param)
        {
            // Marshals the marker-frequency display refresh onto the UI thread. Invoke failures
            // are swallowed, in which case the display is not refreshed.
            if (lblParamName.InvokeRequired)
            {
                SetTxtDbg d = new SetTxtDbg(DisplaySelMarkerFreqCb);
                try
                {
                    this.Invoke(d, new object[] { param });
                }
                catch
                {
                }
            }
            else    // InvokeRequired
            {
                DisplaySelMarkerFreq();
            }
        }

        /// <summary>
        /// Moves marker p2 of trace p1 to freq times MinimumSpan after CheckMkFrequency. dataOut
        /// echoes the frequency actually stored, scaled by freqDivisor and zero-padded.
        /// Out-of-range indices return 1 without changing anything.
        /// </summary>
        public int RemoteCmdSetMK(int p1, int p2, UInt32 freq, out string dataOut, int ndigit)
        {
            int ret = 0;
            dataOut = "";
            UInt32 freq1 = 0;
            string format = "D" + ndigit.ToString();

            int m = p1 - 1;
            int k = p2 - 1;

            if (m < 0 || m >= 4)
            {
                return 1;
            }
            if (k < 0 || k >= 8)
            {
                return 1;
            }


            // The UInt32 is promoted to double, so this product cannot overflow. For example, 100
            // times a MinimumSpan of 0.01 gives 1.0 before CheckMkFrequency.
            double tmp = freq * MinimumSpan;

            markers[m, k].AbscissaValue = CheckMkFrequency(tmp);

            freq1 = (UInt32)(markers[m, k].AbscissaValue * freqDivisor);
            dataOut = freq1.ToString(format);

            this.DisplaySelMarkerFreqCb("0");

            // A disabled marker is handed to UpdateMarkersState. An enabled but unselected one
            // becomes the only selected marker on its trace, and one that is already selected
            // stays as it is.
            if (!markers[m, k].Enabled)
            {
                UpdateMarkersState(m, k);
            }
            else if (!markers[m, k].Selected)
            {
                DeselectAllMarkers(m);
                markers[m, k].Selected = true;
            }
            return ret;
        }

        #endregion
        #region *** RemoteCmdMKenable
        public int RemoteCmdGetMKenable(int p1, out string data)
        {
            int ret = 0;
            data = "00000000";
            return ret;
        }


        public int RemoteCmdSetMKenable(int p1, char p2, char p3)
        {
            int ret = 0;
            return ret;
        }
        #endregion

        #region *** RemoteCmdMKLayout
        public int RemoteCmdGetMKlayout(int p1, out string data)
        {
            // Only p1 0 is handled; it returns the plotter's marker layout as its enum number and
            // 0. Any other p1 returns 1 with empty data.
            int ret = 1;
            data = "";
            switch (p1)
            {
                case 0:
                    {
                        int val = (int)plotter1.MarkerLayout;
                        data = val.ToString();
                        ret = 0;
                        break;

                    }
            }

            return ret;
        }

        /// <summary>
        /// p1 0 sets the marker label layout from '0' to '5', and any other character returns 1. p1
        /// 1 takes a trace digit '1' to '4' and disables and deselects all eight of that trace's
        /// markers. A non-digit p2 makes Convert.ToInt16 throw, and this method does not catch it.
        /// </summary>
        public int RemoteCmdSetMKlayout(int p1, char p2)
        {
            int ret = 0;
            int m;
            int k;
            switch (p1)
            {
                case 0: //label
                    switch (p2)
                    {
                        case '0':
                            plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopLeft;
                            break;
                        case '1':
                            plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopRight;
                            break;
                        case '2':
                            plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomLeft;
                            break;
                        case '3':
                            plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomRight;
                            break;
                        case '4':
                            plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsTop;
                            break;
                        case '5':
                            plotter1.MarkerLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsBottom;
                            break;

                        default:
                            ret = 1;
                            break;
                    }
                    break;
                case 1: //clear measurement
                    // The trace digit becomes a zero-based index, so '3' becomes 2. Digits outside
                    // 1 to 4 return 1 before any marker is touched.
                    m = Convert.ToInt16(p2.ToString()) - 1;
                    if (m < 0 || m >= 4)
                    {
                        return 1;
                    }
                    for (k = 0; k < 8; k++)
                    {
                        markers[m, k].Enabled = false;
                        markers[m, k].Selected = false;
                    }
                    break;
                default:
                    ret = 1;
                    break;
            }
            return ret;
        }
        #endregion
        #region *** RemoteCmdMKmove
        public int RemoteCmdSetMKmove(int p1, char p2, char p3)
        {
            int ret = 0;
            return ret;
        }
        #endregion

        #region *** RemoteCmdPw
        public int RemoteCmdGetPw(int p1, out string value)
        {
            // p1 0 returns the output power as text and 1; any other p1 leaves "000" and returns
            // 0.
            value = "000";
            switch (p1)
            {
                case 0:
                    value = OutputPower.UiVal.ToString();
                    return 1;
                default:
                    break;
            }
            return 0;
        }

        public int RemoteCmdSetPw(int p1, int data, out string value )
        {
            int ret = 0;
            value = "000";
            switch (p1)
            {
                case 0:
                    {
                        OutputPower.UiVal = data;
                        // The attenuation is kept in step with the power as
                        // OutputPowerAtAttenuation0dB minus the new power. For example, if that
                        // reference is 10 and power 5 is requested, the attenuation becomes 5.
                        OutputPowerAttenuation.UiVal = OutputPowerAtAttenuation0dB - OutputPower.UiVal;

                        InitPlotCb(false);
                        LoadMenuPowerCb(1);
                        value = OutputPower.UiVal.ToString();
                        ret = 1;
                        break;
                    }
                default:
                    break;
            }
            return ret;
        }
        #endregion

        #region *** RemoteCmdMeasFormat
        public int RemoteCmdGetMeasFormat(int p1, out string data, int d1)
        {
            data = "00";
            return 1;
        }

        public int RemoteCmdSetMeasFormat(int p1, int data)
        {
            return 1;
        }
        #endregion


        #region *** RemoteCmdGp
        public int RemoteCmdGetGP(int p1, out int data)
        {
            data = 0;
            return 1;
        }

        public int RemoteCmdSetGP(int p1, int data, out int dataOut)
        {
            dataOut = 0;
            return 1;
        }

        #endregion
        #region *** RemoteCmdCAL

        /// <summary>
        /// p1 1 reports the S11 status and p1 2 the S21 status, as the numeric value of
        /// CalibrationStatus. While a calibration step has UICalibMode set, both report 6 instead.
        /// Any other p1 returns 0.
        /// </summary>
        public int RemoteCmdGetCAL(int p1, out int data)
        {
            int ret = 0;
            data = 0;
            switch (p1)
            {
                case 1:
                    if (UICalibMode == false)
                    {
                        data = (int)plotter1.CalStatusS11;
                    }
                    else
                        data = 6;
                    ret = 1;
                    break;

                case 2:
                    if (UICalibMode == false )
                    {
                        data = (int)plotter1.CalStatusS21;
                    }
                    else
                        data = 6;
                    ret = 1;
                    break;
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// p1 must be 1 or 2, otherwise 0 is returned, but only p1 1 (S11) actually does anything.
        /// data selects the step: 0 start, 1 open, 2 short, 3 load, 4 done. dataOut echoes the
        /// step, an unknown step returns 1 without acting, and any SystemException turns the result
        /// into 0.
        /// </summary>
        public int RemoteCmdSetCAL(int p1, int data, out int dataOut)
        {
            int ret = 1;
            int TraceIdx;
            dataOut = 0;

            if ((p1 <= 0) || (p1 >= 3))
                return 0;

            try
            {
                TraceIdx = TraceSelected - 1;

                switch (data)
                {
                    case 0:
                        Debug.Print("CalEntryId.Start");

                        if (p1 == 1)
                        {
                            // The trace settings are snapshotted first so that DoneCalS11 can
                            // restore them. Start then calls ActivateTraceForCalib with false,
                            // leaving UICalibMode cleared until a standard is measured, and
                            // discards the previous S11 calibration.
                            SavePreCalibrationTraceStatus();
                            TraceFormatVector[TraceIdx] = GetTraceFormat(1);

                            ActivateTraceForCalib(TraceMeas.S11, false);

                            UpdateTraceButtonText();
                            SetPlotGridType();
                            
                            InitPlotCb(true);
                            EnableDTFcalibration = true;
                            InvalidateCalS11();
                            LoadMenuCalibrationS11Cb(0);
                            MenuTraceDisplayModeButtonCb(2);
                            dataOut = 0;
                        }
                        break;

                    case 1:
                        Debug.Print("CalEntryId.Open");

                        if (p1 == 1)
                        {
                            // Each standard step sets UICalibMode and its step bit, then replots
                            // and refreshes the S11 calibration menu through the thread-safe
                            // wrappers.
                            OpenCalS11();
                            RePlotCb();
                            LoadMenuCalibrationS11Cb(0);
                            dataOut = 1;
                        }
                        break;
                    case 2:
                        Debug.Print("CalEntryId.Short");
                        if (p1 == 1)
                        {
                            ShortCalS11();
                            RePlotCb();
                            LoadMenuCalibrationS11Cb(0);
                            dataOut = 2;
                        }
                        break;

                    case 3:
                        Debug.Print("CalEntryId.Load");
                        if (p1 == 1)
                        {
                            LoadCalS11();
                            RePlotCb();
                            LoadMenuCalibrationS11Cb(0);
                            dataOut = 3;
                        }
                        break;

                    case 4:
                        Debug.Print("CalEntryId.Done");
                        if (p1 == 1)
                        {
                            // DoneCalS11 acts only when all three standards are done. The lines
                            // below run either way, so EnableDTFalgorithm is set and the reference
                            // position reset even after an incomplete calibration.
                            DoneCalS11();
                            if (EnableDTFcalibration)
                            {
                                TraceIdx = TraceSelected - 1;
                                SetRefPositionDefaultValue(TraceIdx);
                                CheckRefPosition(TraceIdx);
                                EnableDTFcalibration = false;
                            }
                            EnableDTFalgorithm = true;
                            LoadMenuTraceCb(0);
                            InitPlotCb(true);
                            dataOut = 4;
                        }
                        break;
                }
            }
            catch (SystemException)
            {
                ret = 0;
            }
            return ret;
        }

        #endregion

        public int RemoteCmdGetScaleTrace(int p1, out string data)
        {
            int ret = 0;

            data = "00000000000000000000000000000000";
            return ret;
        }

        public int RemoteCmdSetScaleTrace(int p1, int p2, double p3, out double dataout)
        {
            int ret = 1;
            dataout = 0;

            return ret;
        }
        /// <summary>
        /// p1 0 returns a fixed version string, 1 the serial number, 2 the two option bytes as two
        /// hex digits each (10 becomes "0A"), 3 the product name and 4 the company. Text shorter
        /// than 16 characters is left-padded with '0', so "ABC" gains 13 zeros. Any other p1
        /// returns an empty string, and the method always returns 1.
        /// </summary>
        public int RemoteCmdGetSerialNum(int p1, out string dataout)
        {
            dataout = "";

            switch (p1)
            {
                case 0: //Firmware Code version
                    string swversion = "2.0.50";
                    if (swversion.Length < 16)
                        dataout = swversion.PadLeft(16, '0');
                    else
                        dataout = swversion;
                    break;
                case 1:
                    string sernum = DeviceInfoHw.SerialNumber;
                    if (sernum.Length < 16)
                        dataout = sernum.PadLeft(16, '0');
                    else
                        dataout = sernum;
                    break;
                case 2:
                    dataout = DeviceInfoHw.option1.ToString("X02") + DeviceInfoHw.option2.ToString("X02");
                    break;
                case 3:
                    string productName = DeviceInfoHw.NameProduct;
                    if (productName.Length < 16)
                        dataout = productName.PadLeft(16, '0');
                    else
                        dataout = productName;
                    break;
                case 4:
                    string companyName = DeviceInfoHw.Company.ToString();
                    if (companyName.Length < 16)
                        dataout = companyName.PadLeft(16, '0');
                    else
                        dataout = companyName;
                    break;

            }
            return 1;
        }

        public int RemoteCmdSetTI(int p1, string data)
        {
            return 0;
        }
        public int RemoteCmdGetGraphic(int p1, out string dataout)
        {
            dataout = "0000";
            return 0;
        }

        /// <summary>
        /// p1 0 loads the preset file named by dataout. p1 1 saves the current settings under
        /// DefaultPresetDir using dataout as the file name. The method returns 0 when an action
        /// runs and 1 for an unknown p1 or a rejected save path.
        /// </summary>
        public int RemoteCmdSetPreset(int p1, string dataout)
        {
            int ret = 1;
            string PresetName;
            switch (p1)
            {
                case 0:
                    LoadPresetFile(dataout, true);
                    ret = 0;
                    break;
                case 1:
                    // Path.Combine returns dataout unchanged if it is rooted, and ".." segments
                    // can lead out of the folder. The check rejects both, so "..\x" gives 1
                    // without saving.
                    PresetName = Path.Combine(DefaultPresetDir, dataout);
                    if (!IsPathInsideFolder(DefaultPresetDir, PresetName))
                        break;
                    SwSettingsSave(PresetName);
                    ret = 0;
                    break;
            }

            return ret;
        }

        private static bool IsPathInsideFolder(string baseDir, string path)
        {
            try
            {
                // An empty base directory means the current directory. A trailing separator is
                // added so that a sibling such as "Presets2" does not match the root "Presets".
                // The comparison ignores case, and any path error makes the method return false.
                string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    root += Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// For p1 0 it returns the dielectric value formatted with TO_STR__DIELECTRIC, left-padded
        /// with '0' to five characters, and 1. Any other p1 keeps the default string and returns 0.
        /// </summary>
        public int RemoteCmdGetVelocityFactor(int p1, out string dataout)
        {
            int ret = 0;
            dataout = "000-1";
            string strTmp;
            switch (p1)
            {
                case 0:
                    strTmp = Dielectric.UiVal.ToString(TO_STR__DIELECTRIC);
                    if (strTmp.Length < 5)
                        dataout = strTmp.PadLeft(5, '0');
                    else
                        dataout = strTmp;
                    ret = 1;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// The text is parsed with the current thread culture, and text that is not a number throws
        /// here uncaught. The order matters: the value is checked first, then the frequencies that
        /// depend on it are adjusted, and only then are the marker indices recomputed and the plot
        /// and menu refreshed. The value returned is the one read back after CheckDielectric, or 0
        /// for any other p1.
        /// </summary>
        public double RemoteCmdSetVelocityFactor(int p1, string dataout)
        {
            double dataOut = 0;

            switch (p1)
            {
                case 0:
                    Dielectric.UiVal = Convert.ToDouble(dataout);
                    CheckDielectric();
                    DTF_AdjustFrequencies();
                    UpdateMkFreqIdx();
                    InitPlotCb(true);
                    LoadMenuDtfCb(1);
                    ChkActiveMkFreq();
                    dataOut = Dielectric.UiVal;
                    break;


            }
            return dataOut;
        }

    }
}
