using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// Waterfall of the PAN spectrum: each AddData pushes one sweep as the top row and the older
    /// rows move down. Levels are coloured between MinValue (blue) and MaxValue (red); the rows are
    /// kept as levels, so a new colour range recolours the whole history.
    /// </summary>
    public class EVRIVEXWaterfall : UserControl
    {
        public double MaxValue = -10;
        public double MinValue = -160;
        //Rows of the palette's high and low handles, PaletteTop being the palette's top in this
        //control. With PaletteRightBorder >= 0 the waterfall writes MaxValue and MinValue at those
        //rows, that many pixels from its right edge; below 0 the owner writes them.
        public int HiValPixel;
        public int LowValPixel;
        public int PaletteTop;
        public int PaletteRightBorder = -1;
        public bool DisplayMaxMinStr = false;

        private readonly List<double[]> rows = new List<double[]>();
        private int points = 1;

        public EVRIVEXWaterfall()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint, true);
            ResizeRedraw = true;
            BackColor = Color.Black;
        }

        /// <summary>Clears the history; each row will hold this many points.</summary>
        public void InitData(int pointNumber)
        {
            lock (rows)
            {
                rows.Clear();
                points = Math.Max(1, pointNumber);
            }
        }

        /// <summary>Adds one sweep (its first len values) as the newest row.</summary>
        public void AddData(double[] data, int len)
        {
            double[] row = new double[points];
            for (int i = 0; i < points; i++)
                row[i] = i < len && i < data.Length ? data[i] : double.NaN;
            lock (rows)
            {
                rows.Insert(0, row);
                if (rows.Count > Math.Max(1, Height))
                    rows.RemoveAt(rows.Count - 1);
            }
        }

        /// <summary>
        /// Colour of a level: blue at min, then cyan, green, yellow, red at max; levels outside
        /// the range take the colour of the nearer end.
        /// </summary>
        internal static Color PaletteColor(double val, double min, double max)
        {
            double t = max > min ? (val - min) / (max - min) : (val >= max ? 1 : 0);
            t = Math.Max(0, Math.Min(1, t)) * 4;
            int seg = Math.Min(3, (int)t);
            int f = (int)Math.Round((t - seg) * 255);
            switch (seg)
            {
                case 0: return Color.FromArgb(0, f, 255);
                case 1: return Color.FromArgb(0, 255, 255 - f);
                case 2: return Color.FromArgb(f, 255, 0);
                default: return Color.FromArgb(255, 255 - f, 0);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            lock (rows)
            {
                if (rows.Count > 0)
                {
                    // One pixel per point and per row, stretched over the control's width
                    Bitmap bmp = new Bitmap(points, rows.Count, PixelFormat.Format32bppArgb);
                    BitmapData bd = bmp.LockBits(new Rectangle(0, 0, points, rows.Count), ImageLockMode.WriteOnly, bmp.PixelFormat);
                    int[] px = new int[bd.Stride / 4 * rows.Count];
                    for (int y = 0; y < rows.Count; y++)
                        for (int x = 0; x < points; x++)
                            px[y * bd.Stride / 4 + x] = double.IsNaN(rows[y][x]) ? BackColor.ToArgb() : PaletteColor(rows[y][x], MinValue, MaxValue).ToArgb();
                    Marshal.Copy(px, 0, bd.Scan0, px.Length);
                    bmp.UnlockBits(bd);
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                    g.DrawImage(bmp, new Rectangle(0, 0, Width, rows.Count));
                    bmp.Dispose();
                }
            }
            if (DisplayMaxMinStr && PaletteRightBorder >= 0)
            {
                Brush brush = new SolidBrush(Color.Snow);
                foreach (KeyValuePair<double, int> v in new[] { new KeyValuePair<double, int>(MaxValue, HiValPixel), new KeyValuePair<double, int>(MinValue, LowValPixel) })
                {
                    string s = v.Key.ToString("+##0;-##0;+##0");
                    SizeF sz = g.MeasureString(s, Font);
                    g.DrawString(s, Font, brush, Width - PaletteRightBorder - sz.Width, PaletteTop + v.Value - sz.Height / 2);
                }
            }
        }
    }
}
