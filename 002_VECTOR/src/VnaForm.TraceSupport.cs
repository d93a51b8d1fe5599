using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// Trace slots of the VNA window: QuantityTraces sizes the per-trace arrays.
    /// </summary>
    public enum TraceChoice
    {
        Ch1,
        Ch2,
        Ch3,
        Ch4,
        QuantityTraces
    }

    /// <summary>
    /// Values of Marker.MaxMinEnable: off, track the minimum, track the maximum.
    /// </summary>
    public static class MKmode
    {
        public const int MKmodeOff = 0;
        public const int MKminEnabled = 1;
        public const int MKmaxEnabled = 2;
    }

    public partial class VnaForm : Form, IRemoteCmd
    {
        private const int MarkerNumber = 8;
        private const int MaxTraceNumber = 4;

        /// <summary>
        /// Maps the 1-based measure number (the MEASURE menu buttons and the settings file) to its
        /// measurement; GetMeasureNumber is the inverse.
        /// </summary>
        private TraceMeas GetTraceMeasure(int measureNumber)
        {
            switch (measureNumber)
            {
                case 1: return TraceMeas.S11;
                case 2: return TraceMeas.S21;
                case 3: return TraceMeas.Z;
                case 4: return TraceMeas.S22;
            }
            return TraceMeas.Unassigned;
        }

        private int GetMeasureNumber(TraceMeas traceMeas)
        {
            switch (traceMeas)
            {
                case TraceMeas.S11: return 1;
                case TraceMeas.S21: return 2;
                case TraceMeas.Z: return 3;
                case TraceMeas.S22: return 4;
            }
            return 0;
        }

        /// <summary>
        /// Format numbers 1..11 in the order of TraceFormat; GetFormatNumber is the inverse.
        /// </summary>
        private TraceFormat GetTraceFormat(int formatNumber)
        {
            if (formatNumber >= 1 && formatNumber <= (int)TraceFormat.UnPhase)
            {
                return (TraceFormat)formatNumber;
            }
            return TraceFormat.Unassigned;
        }

        private int GetFormatNumber(TraceFormat traceFormat)
        {
            if (traceFormat >= TraceFormat.LogMag && traceFormat <= TraceFormat.UnPhase)
            {
                return (int)traceFormat;
            }
            return 0;
        }

        /// <summary>
        /// Smith alone on the active traces gets the Smith chart, a mix gets both, anything else
        /// the standard grid.
        /// </summary>
        private void SetPlotGridType()
        {
            bool stdPlot = false;
            bool smithChart = false;
            for (int traceIndex = 0; traceIndex < MaxTraceNumber; traceIndex++)
            {
                if (TraceStateVector[traceIndex] == TraceState.ON)
                {
                    if (TraceFormatVector[traceIndex] == TraceFormat.Smith)
                        smithChart = true;
                    else
                        stdPlot = true;
                }
            }

            if (smithChart && !stdPlot)
                plotter1.PlotType = EVRIVEX_FastPlotterControl.PlotTypeEnum.SmithChart;
            else if (smithChart && stdPlot)
                plotter1.PlotType = EVRIVEX_FastPlotterControl.PlotTypeEnum.StandardAndSmithChart;
            else
                plotter1.PlotType = EVRIVEX_FastPlotterControl.PlotTypeEnum.Stantdard;
        }

        /// <summary>
        /// Autoscales the selected trace (LogMag, SWR: reference at the maximum, top position;
        /// Phase: centred on 0); the scale per division is the nearest preset to a tenth of the
        /// data range. The plot is redrawn here only when replot is set.
        /// </summary>
        private void SetAutoscale(bool replot)
        {
            int tec = TraceSelected - 1;
            BasicCplx[] data = plotter1.YdataList[tec];
            if (data == null || data.Length == 0)
                return;

            double max = -400;
            double min = 400;
            for (int i = 0; i < data.Length; i++)
            {
                max = Math.Max(max, data[i].Real);
                min = Math.Min(min, data[i].Real);
            }
            if (max <= -400 || min >= 400)
                return;

            int index = GetTraceMeasId(TraceFormatVector[tec]);
            switch (TraceFormatVector[tec])
            {
                case TraceFormat.LogMag:
                case TraceFormat.SWR:
                    RefLevel[index, tec].UiVal = Math.Round(max, 1, MidpointRounding.AwayFromZero);
                    CheckRefLevel(tec);
                    RefPosition[index, tec].UiVal = RefPosition[index, tec].MaxVal;
                    CheckRefPosition(tec);
                    FindNearPointPerDivValue(index, tec, (max - min) / 10);
                    break;
                case TraceFormat.Phase:
                    RefLevel[index, tec].UiVal = 0;
                    CheckRefLevel(tec);
                    RefPosition[index, tec].UiVal = (RefPosition[index, tec].MaxVal - RefPosition[index, tec].MinVal) / 2;
                    CheckRefPosition(tec);
                    FindNearPointPerDivValue(index, tec, (max - min) / 10);
                    break;
            }
            if (replot)
                InitPlot(true);
        }

        /// <summary>
        /// Clamps the reference level to the range of the trace's format, rounded to 0.1; formats
        /// without a range keep 0.
        /// </summary>
        private void CheckRefLevel(int traceIndex)
        {
            double minRefLevel = 0;
            double maxRefLevel = 0;
            switch (TraceFormatVector[traceIndex])
            {
                case TraceFormat.LogMag:
                    minRefLevel = RefLevelDbMin; maxRefLevel = RefLevelDbMax;
                    break;
                case TraceFormat.Phase:
                    minRefLevel = RefLevelDegMin; maxRefLevel = RefLevelDegMax;
                    break;
                case TraceFormat.SWR:
                    minRefLevel = 0; maxRefLevel = RefLevelSwrMax;
                    break;
                case TraceFormat.Delay:
                    minRefLevel = RefLevelDelayMin; maxRefLevel = RefLevelDelayMax;
                    break;
                case TraceFormat.LinMag:
                case TraceFormat.Real:
                case TraceFormat.Imm:
                    minRefLevel = -100000; maxRefLevel = 100000;
                    break;
            }

            int index = GetTraceMeasId(TraceFormatVector[traceIndex]);
            DoubleParameter level = RefLevel[index, traceIndex];
            level.UiVal = Math.Round(Math.Min(Math.Max(level.UiVal, minRefLevel), maxRefLevel), 1, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The reference position is kept within 0..RefPositionMax divisions.
        /// </summary>
        private void CheckRefPosition(int traceIndex)
        {
            DoubleParameter position = RefPosition[GetTraceMeasId(TraceFormatVector[traceIndex]), traceIndex];
            position.UiVal = Math.Min(Math.Max(position.UiVal, 0), RefPositionMax);
        }

        /// <summary>
        /// Keeps the scale index inside the preset table of the trace's format.
        /// </summary>
        private void CheckPointPerDivIdx(int traceIndex)
        {
            int index = GetTraceMeasId(TraceFormatVector[traceIndex]);
            IntParameter idx = PointPerDivIdx[index, traceIndex];
            idx.UiVal = Math.Min(Math.Max(idx.UiVal, 0), PointPerDivPreset[index].Length - 1);
        }

        /// <summary>
        /// Enabled or selected markers of the active traces are kept inside start..stop.
        /// </summary>
        private void ChkActiveMkFreq()
        {
            for (int i = 0; i < MaxTraceNumber; i++)
            {
                if (TraceStateVector[i] != TraceState.ON)
                    continue;
                for (int j = 0; j < MarkerNumber; j++)
                {
                    if (markers[i, j].Enabled || markers[i, j].Selected)
                        markers[i, j].AbscissaValue = CheckMkFrequency(markers[i, j].AbscissaValue);
                }
            }
        }

        private bool IsCoupledMks()
        {
            return CoupledMarkers.UiVal == 1;
        }

        /// <summary>
        /// Updates the markers of one trace after a sweep: tracked markers follow the minimum
        /// (MaxMinEnable 1) or maximum (2); with coupled markers the other traces take trace 1's
        /// points. With the marker bandwidth on, the S21 log-magnitude trace has marker 1 on its
        /// peak and markers 2 and 3 where it falls MKbandwidth dB below it. Each marker then reads
        /// its value and its text.
        /// </summary>
        private void SetMksInMainLoop(int trace, bool coupled)
        {
            BasicCplx[] data = plotter1.YdataList[trace];
            if (Mk_bandwidthActive && trace == FindS21logMag())
            {
                FindMaxMK(trace, 0);
                FindBwMK(trace, markers[trace, 0].OrdinateValue.Real - Math.Abs(MKbandwidth.UiVal));
            }
            for (int j = 0; j < MarkerNumber; j++)
            {
                Marker mk = markers[trace, j];
                if (!mk.Selected && !mk.Enabled)
                    continue;
                if (coupled && trace != 0)
                {
                    mk.FreqVectorIdx.UiVal = markers[0, j].FreqVectorIdx.UiVal;
                    mk.AbscissaValue = markers[0, j].AbscissaValue;
                }
                else if (mk.TrackEnable && mk.MaxMinEnable == MKmode.MKminEnabled)
                {
                    FindMinMK(trace, j);
                }
                else if (mk.TrackEnable && mk.MaxMinEnable == MKmode.MKmaxEnabled)
                {
                    FindMaxMK(trace, j);
                }
                if (mk.FreqVectorIdx.UiVal >= 0 && mk.FreqVectorIdx.UiVal < data.Length)
                {
                    mk.OrdinateValue.Real = data[mk.FreqVectorIdx.UiVal].Real;
                    mk.OrdinateValue.Imag = data[mk.FreqVectorIdx.UiVal].Imag;
                    mk.DisplayString = GenerateMkString(trace, j);
                }
            }
        }

        /// <summary>
        /// Marker text: name ("*" when selected), frequency, value and, for markers other than 1
        /// with delta on, the absolute difference from marker 1. A Smith marker holds the
        /// reflection coefficient and shows the impedance R +/- jX with its equivalent inductance
        /// or capacitance at the marker frequency; a delay marker shows its time unit.
        /// </summary>
        private string GenerateMkString(int TraceIdx, int MkIdx)
        {
            Marker mk = markers[TraceIdx, MkIdx];
            string MkNameStr = mk.Selected ? "*Mk" : "Mk";
            string value = FormatMkMeasString(mk.OrdinateValue.Real, mk.OrdinateUnit, mk.FormatType);
            if (mk.FormatType == Marker.FormatTypeEnum.SMITH)
            {
                BasicCplx z = CalculateZ(mk.OrdinateValue);
                double lc = 0;
                string lcUnit = "";
                CalcolaRCL_2(z, mk.AbscissaValue, ref lc, ref lcUnit);
                value = FormatMkImpedenceString(z.Real) + (z.Imag < 0 ? " -j" : " +j") + FormatMkImpedenceString(Math.Abs(z.Imag))
                    + " " + lc.ToString("0.00") + lcUnit;
            }
            else if (mk.FormatType == Marker.FormatTypeEnum.GROUP_DELAY)
            {
                value = FormatMkTimeString(mk.OrdinateValue.Real);
            }
            string text = string.Format("{0,3}{1,1} {2,11} {3,8}",
                MkNameStr,
                (MkIdx + 1).ToString(),
                FormatMkFreqString(mk.AbscissaValue),
                value);
            if (mk.DeltaEnable && MkIdx != 0 && mk.FormatType != Marker.FormatTypeEnum.SMITH)
            {
                double delta = Math.Abs(markers[TraceIdx, 0].OrdinateValue.Real - mk.OrdinateValue.Real);
                text += string.Format(" D:{0,8}", FormatMkMeasString(delta, mk.OrdinateUnit, mk.FormatType));
            }
            return text;
        }

        private void CheckSavesDirectory()
        {
            Directory.CreateDirectory(DefaultPrintScreenDir);
            Directory.CreateDirectory(DefaultTraceDir);
            Directory.CreateDirectory(DefaultReportDir);
        }

        /// <summary>
        /// Asks for a PNG file name and saves the plot there; a folder other than the default is
        /// remembered for the next save.
        /// </summary>
        private void SaveGraphics()
        {
            SaveFileDialog SaveFile = new SaveFileDialog();
            SaveFile.Filter = "png files (*.png)|*.png";
            SaveFile.FileName = "graphics";
            SaveFile.InitialDirectory = Directory.Exists(PrintScreenDir) ? PrintScreenDir : DefaultPrintScreenDir;
            if (SaveFile.ShowDialog() == DialogResult.OK)
            {
                Thread.Sleep(150);
                GenerateGraphics(SaveFile.FileName);
                string dname = Path.GetDirectoryName(SaveFile.FileName);
                if (dname != DefaultPrintScreenDir)
                {
                    PrintScreenDir = dname;
                }
            }
        }

        /// <summary>
        /// Draws the plot at 1024 x 768 with print colours, legend, date and reference markers
        /// into a PNG file, then puts the on-screen plot back as it was.
        /// </summary>
        private void GenerateGraphics(string ImgPath)
        {
            PloterColorInfo backupColor = new PloterColorInfo();
            backupColor.BkgColor = plotter1.BkgColor;
            backupColor.GridColor = plotter1.GridColor;
            backupColor.RefLineColor = plotter1.RefLineColor;
            backupColor.DataDrawColor1 = plotter1.DataDrawColorVector[0];
            backupColor.DataDrawColor2 = plotter1.DataDrawColorVector[1];
            backupColor.DataDrawColor3 = plotter1.DataDrawColorVector[2];
            backupColor.DataDrawColor4 = plotter1.DataDrawColorVector[3];
            backupColor.RefDrawColor1 = plotter1.RefDrawColorVector[0];
            backupColor.RefDrawColor2 = plotter1.RefDrawColorVector[1];
            backupColor.RefDrawColor3 = plotter1.RefDrawColorVector[2];
            backupColor.RefDrawColor4 = plotter1.RefDrawColorVector[3];
            backupColor.NoteColor = plotter1.NoteColor;

            int ptop = plotter1.BorderTop;
            int pw = plotter1.Width;
            int ph = plotter1.Height;
            bool refmark = plotter1.DisplayRefMarkers;
            bool legnd = plotter1.DisplayTraceLegend;
            bool dattim = plotter1.DisplayDateTime;
            int lbord = plotter1.LabelBorder;
            bool brect = plotter1.DisplayBorderRectangle;

            plotter1.BorderTop = DEFAULT_MAX_OUTPUT_POWER_ATTENUATION;
            plotter1.Width = 1024;
            plotter1.Height = 768;
            plotter1.DisplayRefMarkers = true;
            plotter1.DisplayTraceLegend = true;
            plotter1.DisplayDateTime = true;
            plotter1.LabelBorder = 10;
            plotter1.DisplayBorderRectangle = true;
            SetPrintColors(plotter1);
            plotter1.RedrawGrid();
            plotter1.Refresh();

            // Saved through a file stream, which takes the program's Windows paths on every host.
            // A failed save still puts the plot back before the error goes on to the caller.
            try
            {
                using (Bitmap img = new Bitmap(plotter1.Width, plotter1.Height))
                using (FileStream png = File.Create(ImgPath))
                {
                    plotter1.DrawToBitmap(img, plotter1.ClientRectangle);
                    img.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            finally
            {
                plotter1.BorderTop = ptop;
                plotter1.Width = pw;
                plotter1.Height = ph;
                plotter1.DisplayRefMarkers = refmark;
                plotter1.DisplayTraceLegend = legnd;
                plotter1.DisplayDateTime = dattim;
                plotter1.LabelBorder = lbord;
                plotter1.DisplayBorderRectangle = brect;
                RestorePlotterColor(plotter1, backupColor);
                plotter1.RedrawGrid();
                plotter1.Refresh();
            }
        }
    }
}
