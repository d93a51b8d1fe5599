using System;
using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// Colour palette of the waterfall: a vertical bar over a fixed level scale with two handles,
    /// HiVal and LowVal, that the user drags to set the waterfall's colour range. Each move raises
    /// HiValChanged or LowValChanged.
    /// </summary>
    public class EvrivexRangeControl : UserControl
    {
        private const int ScaleMax = 0; //level at the top of the bar
        private const int ScaleMin = -200; //level at the bottom of the bar

        public int PaletteW = 10; //width of the bar
        public int BorderTop = 6; //pixels above and below the bar
        public int HiVal = -10;
        public int LowVal = -160;
        public int HiValPixel; //rows of the handles in this control, set by CalcHiAndLowPixel
        public int LowValPixel;
        public event EventHandler HiValChanged;
        public event EventHandler LowValChanged;

        private int dragging = 0; //1 high handle, -1 low handle

        public EvrivexRangeControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint, true);
            ResizeRedraw = true;
            BackColor = Color.Black;
            Size = new Size(30, 200);
            CalcHiAndLowPixel();
        }

        internal int ValueToPixel(double val)
        {
            // Maps a level onto the bar, with 0 at the top and -200 at the bottom. With Height 200
            // and BorderTop 6 the bar spans 188 rows, so -10 lands on row 15 and -160 on row 156.
            // Math.Max(1, ...) keeps a control shorter than two borders from dividing by zero or
            // by a negative span.
            return BorderTop + (int)Math.Round((ScaleMax - val) / (ScaleMax - ScaleMin) * Math.Max(1, Height - 2 * BorderTop));
        }

        internal int PixelToValue(int y)
        {
            // This is the inverse of ValueToPixel. The result is clamped to -200..0, so dragging
            // past either end pins the handle there.
            int v = ScaleMax - (int)Math.Round((double)(y - BorderTop) / Math.Max(1, Height - 2 * BorderTop) * (ScaleMax - ScaleMin));
            return Math.Max(ScaleMin, Math.Min(ScaleMax, v));
        }

        public void CalcHiAndLowPixel()
        {
            HiValPixel = ValueToPixel(HiVal);
            LowValPixel = ValueToPixel(LowVal);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            // Pixels are recomputed here because HiVal or LowVal may have been set from outside
            // without a call to CalcHiAndLowPixel.
            CalcHiAndLowPixel();
            int x = (Width - PaletteW) / 2;
            for (int y = BorderTop; y <= Height - BorderTop; y++)
                g.DrawLine(new Pen(EVRIVEXWaterfall.PaletteColor(PixelToValue(y), LowVal, HiVal)), x, y, x + PaletteW - 1, y);
            Brush brush = new SolidBrush(Color.Snow);
            foreach (int y in new[] { HiValPixel, LowValPixel })
            {
                g.FillPolygon(brush, new Point[] { new Point(x - 1, y), new Point(x - 7, y - 5), new Point(x - 7, y + 5) });
                g.FillPolygon(brush, new Point[] { new Point(x + PaletteW, y), new Point(x + PaletteW + 6, y - 5), new Point(x + PaletteW + 6, y + 5) });
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            CalcHiAndLowPixel();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The nearer handle is taken, if within a few pixels
            int dHi = Math.Abs(e.Y - HiValPixel), dLow = Math.Abs(e.Y - LowValPixel);
            // Only a press within 8 rows of a handle starts a drag. On a tie the high handle wins.
            dragging = Math.Min(dHi, dLow) > 8 ? 0 : (dHi <= dLow ? 1 : -1);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = 0;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int v = PixelToValue(e.Y);
            // The high handle stays at least 1 above the low one
            if (dragging == 1 && Math.Max(v, LowVal + 1) != HiVal)
            {
                HiVal = Math.Max(v, LowVal + 1);
                CalcHiAndLowPixel();
                Invalidate();
                HiValChanged?.Invoke(this, EventArgs.Empty);
            }
            else if (dragging == -1 && Math.Min(v, HiVal - 1) != LowVal)
            {
                LowVal = Math.Min(v, HiVal - 1);
                CalcHiAndLowPixel();
                Invalidate();
                LowValChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
