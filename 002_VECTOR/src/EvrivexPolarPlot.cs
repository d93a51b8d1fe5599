using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// Polar plot of the ARP and PAN screens, 0° at the top and clockwise. Rad draws the antenna
    /// pattern curves (one per marker, level per degree); Panorama shows at which angle each TETRA
    /// channel is strongest. Start_dB lies on the rim and Stop_dB in the centre.
    /// </summary>
    public class EvrivexPolarPlot : UserControl
    {
        public enum PlotTypeEnum { Rad, Panorama }
        public enum ModeDraw { Line, Point }

        /// <summary>Angle bucket of the panorama: its angle and the channels that peak there.</summary>
        public struct TETRADEG
        {
            public int deg;
            public List<string> listCH;
        }

        public PlotTypeEnum PlotType = PlotTypeEnum.Rad;
        public ModeDraw modeView = ModeDraw.Line;
        public int DivNumber = 5; //level rings
        public int StepGridplot = 6; //spokes across the diameter, so 2*StepGridplot spokes in all
        public int CurrentDeg = -1; //rotor angle shown as a spoke, none when out of 0..359
        public double Start_dB = 0;
        public double Stop_dB = -100;

        public double[] VectorDeg; //angle of each sample
        public double[,] VectorDBmulti; //[curve, sample] level
        public bool[] enableCurve;
        public Color[] colorlist;
        public TETRADEG[] VectTetra;

        public Color GridColor = Color.Gray;
        public Color Color1 = Color.Yellow; //panorama channels
        public Color Color2 = Color.Red; //current angle
        public Color Color3 = Color.White; //outer ring
        public Color NoteColor = Color.Lime; //angle labels and notes
        public Color colorLabel = Color.White; //level labels
        public Font FontAxis = new Font("Arial", 8); //level labels
        public Font FontDeg = new Font("Arial", 9); //angle labels
        public Font GridFont = new Font("Arial", 8); //channel names and current angle
        public int BorderTop = 35;
        public int BorderBottom = 35;
        public int BorderLeft = 35;
        public int BorderRight = 35;

        public EvrivexPolarPlot()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint, true);
            ResizeRedraw = true;
            BackColor = Color.Black;
            Size = new Size(400, 400);
        }

        /// <summary>
        /// Distance from the centre as a fraction of the radius: 1 at Start_dB, 0 at Stop_dB, NaN
        /// beyond either (such levels are not drawn).
        /// </summary>
        internal double LevelToRadius(double level)
        {
            double t = (level - Stop_dB) / (Start_dB - Stop_dB);
            return t >= 0 && t <= 1 ? t : double.NaN;
        }

        private PointF Polar(PointF c, double r, double deg)
        {
            double a = deg * Math.PI / 180;
            return new PointF(c.X + (float)(r * Math.Sin(a)), c.Y - (float)(r * Math.Cos(a)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.Clear(BackColor);
            float w = Width - BorderLeft - BorderRight, h = Height - BorderTop - BorderBottom;
            float rad = Math.Max(1, Math.Min(w, h) / 2);
            PointF c = new PointF(BorderLeft + w / 2, BorderTop + h / 2);
            Pen gridPen = new Pen(GridColor);
            Brush note = new SolidBrush(NoteColor);

            int div = Math.Max(1, DivNumber);
            for (int k = 1; k <= div; k++)
            {
                float r = rad * k / div;
                g.DrawEllipse(k == div ? new Pen(Color3) : gridPen, c.X - r, c.Y - r, 2 * r, 2 * r);
                string lbl = (Stop_dB + (Start_dB - Stop_dB) * k / div).ToString("0.#");
                g.DrawString(lbl, FontAxis, new SolidBrush(colorLabel), c.X + 2, c.Y - r);
            }
            double step = 360.0 / Math.Max(1, 2 * StepGridplot);
            while (step < 5)
                step *= 2;
            for (double a = 0; a < 359.999; a += step)
            {
                g.DrawLine(gridPen, c, Polar(c, rad, a));
                // Angle labels every spoke, or every 30° when the spokes are dense
                if (step >= 30 || Math.Abs(a / 30 - Math.Round(a / 30)) < 1e-6)
                {
                    string lbl = a.ToString("0") + "°";
                    SizeF sz = g.MeasureString(lbl, FontDeg);
                    PointF p = Polar(c, rad + Math.Max(sz.Width, sz.Height) / 2 + 2, a);
                    g.DrawString(lbl, FontDeg, note, p.X - sz.Width / 2, p.Y - sz.Height / 2);
                }
            }

            if (PlotType == PlotTypeEnum.Rad)
                DrawCurves(g, c, rad);
            else
                DrawChannels(g, c, rad);

            if (CurrentDeg >= 0 && CurrentDeg < 360)
            {
                g.DrawLine(new Pen(Color2, 2), c, Polar(c, rad, CurrentDeg));
                g.DrawString(CurrentDeg + "°", GridFont, new SolidBrush(Color2), 2, 2);
            }
        }

        private void DrawCurves(Graphics g, PointF c, float rad)
        {
            if (VectorDeg == null || VectorDBmulti == null || colorlist == null)
                return;
            for (int m = 0; m < VectorDBmulti.GetLength(0) && m < colorlist.Length; m++)
            {
                if (enableCurve == null || m >= enableCurve.Length || !enableCurve[m])
                    continue;
                Pen pen = new Pen(colorlist[m], 2);
                List<PointF> seg = new List<PointF>();
                for (int k = 0; k < VectorDeg.Length && k < VectorDBmulti.GetLength(1); k++)
                {
                    // An angle without a level on the scale is skipped: the line joins the
                    // measured angles (a pattern stepped by 15° fills one angle in 15)
                    double t = LevelToRadius(VectorDBmulti[m, k]);
                    if (double.IsNaN(t))
                        continue;
                    PointF p = Polar(c, t * rad, VectorDeg[k]);
                    if (modeView == ModeDraw.Point)
                        g.FillEllipse(new SolidBrush(colorlist[m]), p.X - 2, p.Y - 2, 4, 4);
                    seg.Add(p);
                }
                if (modeView == ModeDraw.Line && seg.Count > 1)
                    g.DrawLines(pen, seg.ToArray());
            }
        }

        private void DrawChannels(Graphics g, PointF c, float rad)
        {
            if (VectTetra == null)
                return;
            Brush brush = new SolidBrush(Color1);
            Brush note = new SolidBrush(NoteColor);
            foreach (TETRADEG td in VectTetra)
            {
                if (td.listCH == null || td.listCH.Count == 0)
                    continue;
                if (modeView == ModeDraw.Line)
                    g.DrawLine(new Pen(Color1), c, Polar(c, rad, td.deg));
                // The channels of one angle are spread along its spoke, the first near the rim
                for (int i = 0; i < td.listCH.Count; i++)
                {
                    PointF p = Polar(c, rad * (td.listCH.Count - i) / (td.listCH.Count + 1), td.deg);
                    g.FillEllipse(brush, p.X - 3, p.Y - 3, 6, 6);
                    g.DrawString(td.listCH[i], GridFont, note, p.X + 4, p.Y - GridFont.Height / 2);
                }
            }
        }
    }
}
