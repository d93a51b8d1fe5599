using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// Soft key with two lines of text: Text1 (the key's label) in Font1 and Text2 (the value
    /// or state below it) in the control's Font, both in ForeColor and centred. The forms mark
    /// the selected key by making Font1 underlined and a dimmed key by making it italic and grey.
    /// Font1 follows the control's Font until it is set.
    /// </summary>
    public class DualFontButton : Button
    {
        private string text1 = "";
        private string text2 = "";
        private Font font1;

        public string Text1
        {
            get { return text1; }
            set { text1 = value ?? ""; Invalidate(); }
        }

        public string Text2
        {
            get { return text2; }
            set { text2 = value ?? ""; Invalidate(); }
        }

        public Font Font1
        {
            get { return font1 ?? Font; }
            set { font1 = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
            Rectangle r = ClientRectangle;
            if (text2 == "")
            {
                TextRenderer.DrawText(e.Graphics, text1, Font1, r, ForeColor, flags);
                return;
            }
            // Label in the upper half, value in the lower half.
            Rectangle top = new Rectangle(r.X, r.Y, r.Width, r.Height / 2);
            Rectangle bottom = new Rectangle(r.X, r.Y + r.Height / 2, r.Width, r.Height - r.Height / 2);
            TextRenderer.DrawText(e.Graphics, text1, Font1, top, ForeColor, flags);
            TextRenderer.DrawText(e.Graphics, text2, Font, bottom, ForeColor, flags);
        }
    }
}
