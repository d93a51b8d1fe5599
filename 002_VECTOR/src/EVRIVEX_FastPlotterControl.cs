using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace VECTOR
{
    /// <summary>
    /// Trace plotter of the VNA, DTF, ARP, PAN and TETRA screens. It builds on the power plotter
    /// (borders, colours, fonts, marker layouts, battery page) and draws up to four traces, each on
    /// its own scale in its own format, on a rectangular grid, a Smith chart or both side by side.
    /// The forms hand over values already in the trace's format: Real holds the plotted value
    /// (dB, degrees, SWR, ns, ...), Smith traces hold the reflection coefficient as (Real, Imag).
    /// </summary>
    public class EVRIVEX_FastPlotterControl : EVRIVEX_PwrPlotterControl
    {
        public enum PlotTypeEnum { Stantdard, SmithChart, StandardAndSmithChart }
        public enum ModeConstellation { Line }

        private const int TraceNumber = 4;
        private const int MarkerNumber = 8;

        public PlotTypeEnum PlotType = PlotTypeEnum.Stantdard;
        public List<BasicCplx[]> YdataList; //one array per trace
        public List<BasicCplx[]> YrefList = new List<BasicCplx[]> { null, null, null, null }; //reference curve per trace (null: none), drawn in DataAndReference mode
        /// <summary>
        /// Frequencies are whole hertz in a uint, so the axis reaches at most 4,294,967,295 Hz
        /// (about 4.29 GHz).
        /// </summary>
        public uint[] FrequencyVector; //Hz per point
        public uint FreqStart;
        public uint FreqStop;
        public int XLogBase = 0; //0 linear x axis, 10 logarithmic (decades)

        //Scale per trace: RefLevel sits RefPosition divisions above the bottom line
        public new double[] RefLevel = { 0, 0, 0, 0 };
        /// <summary>
        /// Like RefLevel, these hide the power plotter's fields of the same name through new; code
        /// in the base class reads its own copies, not these.
        /// </summary>
        public new double[] PointPerDiv = { 10, 10, 10, 10 };
        public new double[] RefPosition = { 5, 5, 5, 5 };

        public TraceState[] TraceStatusVector = { TraceState.OFF, TraceState.OFF, TraceState.OFF, TraceState.OFF };
        public TraceDisplayMode[] TraceDisplayModeVector = new TraceDisplayMode[TraceNumber];
        public TraceFormat[] TraceFormatVector = new TraceFormat[TraceNumber];
        public TraceMeas[] TraceMeasVector = new TraceMeas[TraceNumber];
        public string[] MeasUnitStr = { "", "", "", "" };
        public string[] TraceDescriptionVector = { "", "", "", "" };
        public Color[] DataDrawColorVector = { Color.Yellow, Color.Cyan, Color.Lime, Color.Coral };
        public Color[] RefDrawColorVector = { Color.Olive, Color.Teal, Color.Green, Color.Sienna };
        public bool[] TraceCursorEnabledVector = new bool[TraceNumber];
        public int[] TraceCursorIndexVector = new int[TraceNumber];
        public int CurveSelectedLeftIdx = 0; //trace whose scale is written on the left axis
        public int CurveSelectedRightIdx = 1; //trace whose scale is written on the right axis

        /// <summary>
        /// Indexed [trace, marker], four traces by eight markers. It hides the base class's markers
        /// field in the same way.
        /// </summary>
        public new Marker[,] markers = new Marker[TraceNumber, MarkerNumber];

        public string StartFreqString = "";
        public string StopFreqString = "";
        public string MHzPerDivString = "";
        public string FilterBwString = "";
        public string FilterBwAvgString = "";
        public string dieletricString = "";
        public bool DislayDieletric = false;
        public bool DisplayPowerOutpuLevel = false;
        public bool DisplayTraceLegend = false;
        public bool DisplayRefMarkers = false;
        public bool DisplayBorderRectangle = false;

        public CalibrationStatus CalStatusS11 = CalibrationStatus.Uncal;
        public CalibrationStatus CalStatusS21 = CalibrationStatus.Uncal;
        public bool CalibrationS11Enabled = true;
        public bool CalibrationS21Enabled = true;
        public bool DisplayCalStatus = false;
        public bool ReplotCalStatus = false; //set by the forms when the status changed; every paint redraws it
        public bool writeDebug = false; //paint errors go to the console

        public EVRIVEX_FastPlotterControl()
        {
            BorderLeft = 60;
            BorderRight = 60;
            BorderTop = 22;
            BorderBottom = 60;
            // Every part of the layout is computed from Width and Height, so a resize has to
            // repaint the whole control.
            ResizeRedraw = true;
            // Every slot gets a Marker, so a marker reached by trace and number is not null unless
            // a form replaces it.
            for (int i = 0; i < TraceNumber; i++)
                for (int j = 0; j < MarkerNumber; j++)
                    markers[i, j] = new Marker();
        }

        /// <summary>
        /// Battery decode of the power plotter with the one-minute means of V_BATA, V_BATB, NTC1,
        /// NTC2 and NTCB in place of the last reading; a mean that is not a number (no reading in
        /// the minute) falls back to the previous one.
        /// </summary>
        public string[] DecodeBatteryInfo(byte[] InfoBatteria, double[] MedieValue, double[] MedieValueOld)
        {
            string[] info = DecodeBatteryInfo(InfoBatteria);
            // Positions of V_BATA, V_BATB, NTC1, NTC2 and NTCB in the base decode. MedieValue and
            // MedieValueOld list the means in this order, and MedieValueOld must be at least as
            // long as the part of MedieValue that is read.
            int[] idx = { 16, 17, 25, 26, 27 };
            for (int k = 0; k < idx.Length && k < MedieValue.Length; k++)
            {
                // An infinite mean also falls back to the previous one.
                double v = double.IsNaN(MedieValue[k]) || double.IsInfinity(MedieValue[k]) ? MedieValueOld[k] : MedieValue[k];
                if (info[idx[k]] != "NO Battery")
                    info[idx[k]] = v.ToString("F3");
            }
            return info;
        }

        #region Mapping
        /// <summary>
        /// The rectangular grid and the Smith chart share the area inside the borders: one of them
        /// takes it all, or the Smith chart takes a square on the right of the grid.
        /// </summary>
        internal void SplitArea(out Rectangle std, out Rectangle smith)
        {
            // At least one pixel each way, even when the control is smaller than its borders, so
            // the scale divisions never divide by zero.
            Rectangle p = new Rectangle(BorderLeft, BorderTop, Math.Max(1, Width - BorderLeft - BorderRight), Math.Max(1, Height - BorderTop - BorderBottom));
            int side = Math.Min(p.Width, p.Height);
            std = Rectangle.Empty;
            smith = Rectangle.Empty;
            if (PlotType == PlotTypeEnum.Stantdard)
                std = p;
            else if (PlotType == PlotTypeEnum.SmithChart)
                smith = new Rectangle(p.Left + (p.Width - side) / 2, p.Top + (p.Height - side) / 2, side, side);
            else
            {
                // With the designer's 640 x 430 plot and borders 60/60/22/60, the inner area is
                // 520 x 348. The Smith square is 348 wide at x = 232, and the grid keeps 520 - 348
                // - 60 = 112 px.
                smith = new Rectangle(p.Right - side, p.Top, side, side);
                std = new Rectangle(p.Left, p.Top, Math.Max(1, p.Width - side - BorderLeft), p.Height);
            }
        }

        /// <summary>
        /// Pixel row of a value on the scale of a trace: the bottom line is RefPosition divisions
        /// below RefLevel, each of DivY divisions spans PointPerDiv.
        /// </summary>
        internal float ValueToY(int trace, double val, Rectangle r)
        {
            // Worked through with RefLevel 0, RefPosition 5, PointPerDiv 10 and DivY of 10: the
            // bottom line is -50 and the top is +50, so 0 lands halfway up.
            double bottom = RefLevel[trace] - RefPosition[trace] * PointPerDiv[trace];
            double y = r.Bottom - (val - bottom) / (DivY * PointPerDiv[trace]) * r.Height;
            // Far-off values are bounded to +/-10000 px, and the clip cuts the line. NaN passes
            // through Math.Max/Min unchanged, so DrawTrace still sees it; infinite values become
            // +/-10000.
            return (float)Math.Max(-1e4, Math.Min(1e4, y));
        }

        /// <summary>
        /// Pixel column of point idx of n: by its frequency between FreqStart and FreqStop,
        /// logarithmic when XLogBase is set, or by its index when no frequency range is known.
        /// </summary>
        internal float PointToX(int idx, int n, Rectangle r)
        {
            double t;
            // When no frequency range is known, points are spread by index. For example, 201
            // points put index 100 at the middle.
            if (FrequencyVector != null && idx < FrequencyVector.Length && FreqStop > FreqStart)
                t = FreqToFraction(FrequencyVector[idx]);
            else
                t = n > 1 ? (double)idx / (n - 1) : 0;
            // Frequencies outside the span are held to 10 widths either side of the grid.
            return (float)(r.Left + Math.Max(-10, Math.Min(10, t)) * r.Width);
        }

        private double FreqToFraction(double f)
        {
            // Logarithmic only when start and frequency are above zero, since log(0) is undefined.
            // For example, 10 MHz to 1 GHz puts 100 MHz at log(10)/log(100) = 0.5.
            if (XLogBase > 1 && FreqStart > 0 && f > 0)
                return Math.Log(f / FreqStart) / Math.Log((double)FreqStop / FreqStart);
            // The uint stop is cast to double before subtracting, so the span is taken in floating
            // point.
            return (f - FreqStart) / ((double)FreqStop - FreqStart);
        }

        /// <summary>A reflection coefficient on the Smith chart: |G| = 1 is the rim, +Imag is up.</summary>
        internal static PointF SmithPoint(BasicCplx gamma, Rectangle r)
        {
            float rad = r.Width / 2f;
            // Screen y grows downward, so +Imag is subtracted to put it above the axis.
            return new PointF(r.Left + rad + (float)(gamma.Real * rad), r.Top + rad - (float)(gamma.Imag * rad));
        }

        private bool TraceVisible(int i)
        {
            // The scale arrays are public and can be swapped for shorter ones, so their length is
            // checked before a trace counts as visible.
            return YdataList != null && i < YdataList.Count && YdataList[i] != null && i < RefLevel.Length && i < PointPerDiv.Length
                && i < RefPosition.Length && TraceStatusVector[i] != TraceState.OFF && TraceFormatVector[i] != TraceFormat.Unassigned;
        }

        private bool IsSmith(int i)
        {
            return TraceFormatVector[i] == TraceFormat.Smith;
        }

        private PointF TracePoint(int i, BasicCplx[] data, int idx, Rectangle r)
        {
            if (IsSmith(i))
                return SmithPoint(data[idx], r);
            return new PointF(PointToX(idx, data.Length, r), ValueToY(i, data[idx].Real, r));
        }
        #endregion

        #region Drawing
        protected override void OnPaint(PaintEventArgs e)
        {
            // The power monitor page (battery info) is the power plotter's own drawing.
            if (NoGraph)
            {
                base.OnPaint(e);
                return;
            }
            Graphics g = e.Graphics;
            // Cleared at the start of every paint, because this paint redraws the calibration
            // status anyway.
            ReplotCalStatus = false;
            try
            {
                g.Clear(BkgColor);
                Rectangle std, smith;
                SplitArea(out std, out smith);
                if (!std.IsEmpty)
                    DrawGrid(g, std);
                if (!smith.IsEmpty)
                    DrawSmithGrid(g, smith);
                for (int i = 0; i < TraceNumber; i++)
                {
                    if (!TraceVisible(i))
                        continue;
                    // Smith traces go to the Smith square and the others go to the grid. A trace
                    // whose area is absent in the current PlotType is skipped.
                    Rectangle r = IsSmith(i) ? smith : std;
                    if (r.IsEmpty)
                        continue;
                    g.SetClip(r);
                    // The reference is drawn first so the live data lies on top of it.
                    if (TraceDisplayModeVector[i] == TraceDisplayMode.DataAndReference && YrefList != null && i < YrefList.Count && YrefList[i] != null)
                        DrawTrace(g, i, YrefList[i], RefDrawColorVector[i], r);
                    DrawTrace(g, i, YdataList[i], DataDrawColorVector[i], r);
                    // The clip is lifted before markers, so a marker number above a point near the
                    // top edge is not cut.
                    g.ResetClip();
                    DrawTraceMarkers(g, i, r);
                }
                // Texts and marker lists anchor on the grid, or on the Smith square when there is
                // no grid.
                DrawTexts(g, std.IsEmpty ? smith : std);
                DrawMarkerList(g, std.IsEmpty ? smith : std);
                if (DisplayBorderRectangle)
                    g.DrawRectangle(new Pen(GridColor), 0, 0, Width - 1, Height - 1);
            }
            catch (Exception ex)
            {
                // An exception ends only this paint. The next paint clears the background and
                // starts again.
                if (writeDebug)
                    Console.WriteLine("EVRIVEX_FastPlotterControl paint: " + ex.Message);
            }
        }

        private void DrawGrid(Graphics g, Rectangle r)
        {
            Pen gridPen = new Pen(GridColor);
            g.DrawRectangle(gridPen, r);
            for (int i = 1; i < DivY; i++)
            {
                float y = r.Bottom - (float)r.Height * i / DivY;
                g.DrawLine(gridPen, r.Left, y, r.Right, y);
            }
            if (XLogBase > 1 && FreqStart > 0 && FreqStop > FreqStart)
            {
                // Lines at 1..9 times each power of the base, e.g. 2, 3, ... 9, 10, 20 MHz
                for (double dec = Math.Pow(XLogBase, Math.Floor(Math.Log(FreqStart, XLogBase))); dec < FreqStop; dec *= XLogBase)
                    for (int m = 1; m < XLogBase; m++)
                    {
                        // Only lines strictly inside the span are drawn. The first decade may
                        // start below FreqStart (3 MHz starts at 1 MHz), and the edges are already
                        // part of the rectangle.
                        double t = FreqToFraction(m * dec);
                        if (t > 0 && t < 1)
                            g.DrawLine(gridPen, (float)(r.Left + t * r.Width), r.Top, (float)(r.Left + t * r.Width), r.Bottom);
                    }
            }
            else
            {
                for (int i = 1; i < DivX; i++)
                {
                    float x = r.Left + (float)r.Width * i / DivX;
                    g.DrawLine(gridPen, x, r.Top, x, r.Bottom);
                }
            }
            int left = CurveSelectedLeftIdx, right = CurveSelectedRightIdx;
            bool hasLeft = left >= 0 && left < TraceNumber && TraceVisible(left) && !IsSmith(left);
            // Smith traces have no linear scale to write. The right axis is left blank when it
            // names the same trace as the left one.
            bool hasRight = right >= 0 && right < TraceNumber && right != left && TraceVisible(right) && !IsSmith(right);
            if (hasLeft)
            {
                float y = ValueToY(left, RefLevel[left], r);
                // The reference line appears only while RefLevel lies within the visible scale.
                if (y >= r.Top && y <= r.Bottom)
                    g.DrawLine(new Pen(RefLineColor), r.Left, y, r.Right, y);
                DrawAxisLabels(g, left, r, true);
            }
            if (hasRight)
                DrawAxisLabels(g, right, r, false);
            if (DisplayRefMarkers)
            {
                // A small arrow in the trace colour on the left edge at each trace's reference level
                for (int i = 0; i < TraceNumber; i++)
                {
                    if (!TraceVisible(i) || IsSmith(i))
                        continue;
                    float y = ValueToY(i, RefLevel[i], r);
                    if (y >= r.Top && y <= r.Bottom)
                        g.FillPolygon(new SolidBrush(DataDrawColorVector[i]), new PointF[] { new PointF(r.Left, y), new PointF(r.Left - 8, y - 5), new PointF(r.Left - 8, y + 5) });
                }
            }
        }

        private void DrawAxisLabels(Graphics g, int trace, Rectangle r, bool leftSide)
        {
            Brush brush = new SolidBrush(DataDrawColorVector[trace]);
            double bottom = RefLevel[trace] - RefPosition[trace] * PointPerDiv[trace];
            // Labels go bottom to top, and lastY starts at MaxValue so the bottom label is always
            // drawn. When the text is taller than a division, only every other label or fewer is
            // kept.
            float lastY = float.MaxValue;
            for (int i = 0; i <= DivY; i++)
            {
                // For RefLevel 0, RefPosition 5 and PointPerDiv 10, the labels run -50, -40, ...
                // upward.
                string lbl = (bottom + i * PointPerDiv[trace]).ToString("0.###");
                SizeF sz = g.MeasureString(lbl, FontAxis);
                float y = r.Bottom - (float)r.Height * i / DivY - sz.Height / 2;
                // Labels that would overlap the one below are left out
                if (y + sz.Height > lastY)
                    continue;
                g.DrawString(lbl, FontAxis, brush, leftSide ? r.Left - sz.Width - LabelBorder : r.Right + LabelBorder, y);
                lastY = y;
            }
            string unit = trace < MeasUnitStr.Length ? MeasUnitStr[trace] : "";
            SizeF usz = g.MeasureString(unit, FontAxis);
            g.DrawString(unit, FontAxis, brush, leftSide ? Math.Max(0, r.Left - usz.Width - LabelBorder) : r.Right + LabelBorder, Math.Max(0, r.Top - usz.Height - 2));
        }

        private void DrawSmithGrid(Graphics g, Rectangle r)
        {
            Pen gridPen = new Pen(GridColor);
            Brush lblBrush = new SolidBrush(GridColor);
            // The chart works on unit radius scaled by rad. (cx, cy) is Gamma = 0.
            float rad = r.Width / 2f, cx = r.Left + rad, cy = r.Top + rad;
            g.DrawEllipse(new Pen(RefLineColor), r);
            g.DrawLine(gridPen, r.Left, cy, r.Right, cy);
            GraphicsPath disk = new GraphicsPath();
            disk.AddEllipse(r);
            // Reactance circles reach far outside the rim, so drawing is clipped to the unit disk.
            g.SetClip(disk);
            foreach (double v in new double[] { 0.2, 0.5, 1, 2, 5 })
            {
                // Constant resistance v: centre v/(1+v), radius 1/(1+v)
                float rr = (float)(rad / (1 + v));
                g.DrawEllipse(gridPen, cx + (float)(rad * v / (1 + v)) - rr, cy - rr, 2 * rr, 2 * rr);
                // Constant reactance +v and -v: centre (1, 1/v), radius 1/v
                float xr = (float)(rad / v);
                g.DrawEllipse(gridPen, cx + rad - xr, cy - 2 * xr, 2 * xr, 2 * xr);
                g.DrawEllipse(gridPen, cx + rad - xr, cy, 2 * xr, 2 * xr);
            }
            g.ResetClip();
            foreach (double v in new double[] { 0, 0.2, 0.5, 1, 2, 5 })
                g.DrawString(v.ToString("0.#"), FontAxis, lblBrush, cx + (float)(rad * (v - 1) / (v + 1)), cy + 1);
        }

        private void DrawTrace(Graphics g, int trace, BasicCplx[] data, Color col, Rectangle r)
        {
            Pen pen = new Pen(col);
            List<PointF> seg = new List<PointF>();
            // The extra step past the last point acts as a break, so the final segment is drawn.
            for (int j = 0; j <= data.Length; j++)
            {
                PointF p = j < data.Length && data[j] != null ? TracePoint(trace, data, j, r) : new PointF(float.NaN, float.NaN);
                if (!float.IsNaN(p.X) && !float.IsNaN(p.Y))
                {
                    seg.Add(p);
                    continue;
                }
                // A point that can't be drawn (end of data, -inf dB of a zero) breaks the line
                if (seg.Count > 1)
                    g.DrawLines(pen, seg.ToArray());
                // Graphics.DrawLines needs at least two points, so a single isolated point is not
                // drawn.
                seg.Clear();
            }
        }

        private void DrawTraceMarkers(Graphics g, int trace, Rectangle r)
        {
            BasicCplx[] data = YdataList[trace];
            Brush brush = new SolidBrush(DataDrawColorVector[trace]);
            Pen pen = new Pen(DataDrawColorVector[trace]);
            // The cursor cross is drawn only for an index inside the data.
            if (trace < TraceCursorEnabledVector.Length && TraceCursorEnabledVector[trace] && TraceCursorIndexVector[trace] >= 0 && TraceCursorIndexVector[trace] < data.Length)
            {
                PointF c = TracePoint(trace, data, TraceCursorIndexVector[trace], r);
                g.DrawEllipse(pen, c.X - 5, c.Y - 5, 10, 10);
                g.DrawLine(pen, c.X - 8, c.Y, c.X + 8, c.Y);
                g.DrawLine(pen, c.X, c.Y - 8, c.X, c.Y + 8);
            }
            if (markers == null || trace >= markers.GetLength(0))
                return;
            for (int m = 0; m < markers.GetLength(1); m++)
            {
                Marker mk = markers[trace, m];
                if (mk == null || !(mk.Enabled || mk.Selected))
                    continue;
                int idx = mk.FreqVectorIdx.UiVal;
                if (idx < 0 || idx >= data.Length || data[idx] == null)
                    continue;
                PointF p = TracePoint(trace, data, idx, r);
                // Markers whose point falls outside the area, for example a value off the scale,
                // are not drawn.
                if (!r.Contains((int)p.X, (int)p.Y))
                    continue;
                // A triangle with its tip on the trace, filled for the selected marker
                PointF[] tri = { p, new PointF(p.X - 5, p.Y - 8), new PointF(p.X + 5, p.Y - 8) };
                if (mk.Selected)
                    g.FillPolygon(brush, tri);
                else
                    g.DrawPolygon(pen, tri);
                string lbl = (m + 1).ToString();
                g.DrawString(lbl, FontAxis, brush, p.X - g.MeasureString(lbl, FontAxis).Width / 2, p.Y - 8 - FontAxis.Height);
            }
        }

        /// <summary>
        /// Marker readouts in the trace colours. One-column layouts list all markers in the chosen
        /// corner; two-column layouts put traces 1 and 3 on the left and 2 and 4 on the right.
        /// </summary>
        private void DrawMarkerList(Graphics g, Rectangle r)
        {
            if (!MkOnScreen || markers == null)
                return;
            bool twoCol = MarkerLayout == MarkerLayouts.TwoColumnsTop || MarkerLayout == MarkerLayouts.TwoColumnsBottom;
            bool bottom = MarkerLayout == MarkerLayouts.OneColumnBottomLeft || MarkerLayout == MarkerLayouts.OneColumnBottomRight || MarkerLayout == MarkerLayouts.TwoColumnsBottom;
            bool rightOnly = MarkerLayout == MarkerLayouts.OneColumnTopRight || MarkerLayout == MarkerLayouts.OneColumnBottomRight;
            List<KeyValuePair<string, Color>>[] cols = { new List<KeyValuePair<string, Color>>(), new List<KeyValuePair<string, Color>>() };
            // In two-column layouts, traces 1 and 3 (i = 0, 2) fill column 0 and traces 2 and 4
            // fill column 1.
            for (int i = 0; i < TraceNumber && i < markers.GetLength(0); i++)
            {
                if (!TraceVisible(i))
                    continue;
                for (int m = 0; m < markers.GetLength(1); m++)
                    if (markers[i, m] != null && (markers[i, m].Enabled || markers[i, m].Selected) && !string.IsNullOrEmpty(markers[i, m].DisplayString))
                        cols[twoCol ? i % 2 : (rightOnly ? 1 : 0)].Add(new KeyValuePair<string, Color>(markers[i, m].DisplayString, DataDrawColorVector[i]));
            }
            int h = FontMarker.Height;
            for (int c = 0; c < 2; c++)
            {
                // Bottom layouts start high enough that the last line ends 2 px above the area's
                // bottom.
                float y = bottom ? r.Bottom - 2 - h * cols[c].Count : r.Top + 2;
                foreach (KeyValuePair<string, Color> line in cols[c])
                {
                    float x = c == 0 ? r.Left + 4 : r.Right - 4 - g.MeasureString(line.Key, FontMarker).Width;
                    g.DrawString(line.Key, FontMarker, new SolidBrush(line.Value), x, y);
                    y += h;
                }
            }
        }

        private void DrawTexts(Graphics g, Rectangle r)
        {
            Brush note = new SolidBrush(NoteColor);
            float h = FontAxis.Height;
            if (DisplayTraceLegend)
            {
                float x = r.Left;
                for (int i = 0; i < TraceNumber; i++)
                {
                    if (!TraceVisible(i) || i >= TraceDescriptionVector.Length || string.IsNullOrEmpty(TraceDescriptionVector[i]))
                        continue;
                    string s = "Tr" + (i + 1) + " " + TraceDescriptionVector[i];
                    g.DrawString(s, FontAxis, new SolidBrush(DataDrawColorVector[i]), x, 2);
                    x += g.MeasureString(s, FontAxis).Width + 10;
                }
            }
            if (DisplayCalStatus)
            {
                string s = "S11 " + (CalibrationS11Enabled ? CalStatusS11.ToString() : "Off") + "  S21 " + (CalibrationS21Enabled ? CalStatusS21.ToString() : "Off");
                bool uncal = (CalibrationS11Enabled && CalStatusS11 == CalibrationStatus.Uncal) || (CalibrationS21Enabled && CalStatusS21 == CalibrationStatus.Uncal);
                // Shown in the peak colour while any enabled calibration is Uncal. Both texts sit
                // in the 22 px top border.
                g.DrawString(s, FontAxis, uncal ? new SolidBrush(PkColor) : note, Width - BorderRight - g.MeasureString(s, FontAxis).Width, 2);
            }
            // Up to three rows go below the plot area, inside the bottom border.
            float y1 = Height - BorderBottom + 4;
            DrawRow(g, y1, StartFreqString, MHzPerDivString, StopFreqString, note);
            DrawRow(g, y1 + h, DisplayPowerOutpuLevel ? PowerString : "", (FilterBwString + " " + FilterBwAvgString).Trim(), DislayDieletric ? dieletricString : "", note);
            if (DisplayDateTime)
                DrawRow(g, y1 + 2 * h, "", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString(), "", note);
        }

        private void DrawRow(Graphics g, float y, string left, string centre, string right, Brush brush)
        {
            g.DrawString(left, FontAxis, brush, BorderLeft, y);
            // The centre text is centred on the whole control, not on the plot area.
            g.DrawString(centre, FontAxis, brush, (Width - g.MeasureString(centre, FontAxis).Width) / 2, y);
            g.DrawString(right, FontAxis, brush, Width - BorderRight - g.MeasureString(right, FontAxis).Width, y);
        }
        #endregion
    }
}
