/*
 * Paints a progress bar by hand: with UserPaint set and the background pass skipped, OnPaint
 * composes the themed track and a vertical ForeColor-to-BackColor gradient fill in an off-screen
 * bitmap, then copies it to the control in one draw.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

public sealed class GradientProgressBar : System.Windows.Forms.ProgressBar
{
    public GradientProgressBar()
    {
        this.SetStyle(ControlStyles.UserPaint, true);
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        // Don't need this.
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Image image = new Bitmap((int)this.Width, (int)this.Height);
        try
        {
            using (Graphics graphics = Graphics.FromImage(image))
            {
                Rectangle rectangle = new Rectangle(0, 0, this.Width, this.Height);
                if (ProgressBarRenderer.IsSupported)
                {
                    ProgressBarRenderer.DrawHorizontalBar(graphics, rectangle);
                }
                rectangle.Inflate(new Size(-2, -2));
                // With a 204-pixel-wide control, Value 50 and Maximum 100, the 2-pixel inset
                // leaves 200 pixels, and the fill is 100 wide.
                rectangle.Width = (int)((double)rectangle.Width * ((double)this.Value / (double)this.Maximum));
                // A zero width is raised to 1 because LinearGradientBrush rejects an empty
                // rectangle.
                if (rectangle.Width == 0)
                {
                    rectangle.Width = 1;
                }
                using (LinearGradientBrush brush = new LinearGradientBrush(rectangle, this.ForeColor, this.BackColor, LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush, 2, 2, rectangle.Width, rectangle.Height);
                }
                e.Graphics.DrawImage(image, 0, 0);
                image.Dispose();
            }
        }
        finally
        {
            image.Dispose();
        }
    }
}
