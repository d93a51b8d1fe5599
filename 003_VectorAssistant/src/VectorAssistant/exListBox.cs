/*
 * Draws list box rows by hand. exListBox hands each row to the exListBoxItem stored at that index.
 * The item paints a background that depends on selection, a separator line and its title in a bold
 * copy of the control's font. Row height comes from the control's font plus its vertical margin.
 * This drawing runs only when the control's DrawMode is set to an owner-draw value.
 */
namespace VectorAssistant {
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    class exListBoxItem {
        #region Overrides of exListBoxItem
        private string _title;
        private string _details;
        public exListBoxItem(string title, string details) {
            _title = title;
            _details = details;
        }
        #region Управление свойствами
        public string Title {
            get {
                return _title;
            }
            set {
                _title = value;               
            }
        }
        #endregion
        //Рисовка элемента списка
        public void drawItem(DrawItemEventArgs e, Padding margin, Font titleFont) {
            #region Закрос фона
            // Selected rows get a blue fill and others beige; the gray line along each row's top
            // edge separates neighbouring rows.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
                e.Graphics.FillRectangle(Brushes.CornflowerBlue, e.Bounds);
            }
            else {
                e.Graphics.FillRectangle(Brushes.Beige, e.Bounds);
            }
            e.Graphics.DrawLine(Pens.DarkGray, e.Bounds.X, e.Bounds.Y, e.Bounds.X + e.Bounds.Width, e.Bounds.Y);

            #endregion

            // Заголовок
            Rectangle areaTitle = new Rectangle(e.Bounds.X + margin.Horizontal,
                        e.Bounds.Y + e.Bounds.Height / 2 - titleFont.Height / 2, e.Bounds.Width - margin.Right - margin.Horizontal, (int)titleFont.GetHeight() + 2);
            // The title box starts margin.Horizontal (left plus right margin) in from the left and
            // is centred vertically: for a 20-pixel row and 13-pixel font its top is Y + 10 - 6 =
            // Y + 4, by integer division.
            e.Graphics.DrawString(Title, titleFont, Brushes.Black, areaTitle);

            // Drawn last so the focus outline sits above the fill and the text.
            e.DrawFocusRectangle();
        }
        #endregion
    }
    public class exListBox : System.Windows.Forms.ListBox {
        Font _titleFont;

        /// <summary>
        /// Only titleFont is kept from these arguments.
        /// </summary>
        public exListBox(Font titleFont, Font detailsFont, Size imageSize, StringAlignment aligment, StringAlignment lineAligment) {
            _titleFont = titleFont;
            // Rows fit the font height plus the vertical margins.
            ItemHeight = Font.Height + Margin.Vertical;
            _titleFont = titleFont;
        }
        public exListBox() {
            InitializeComponent();
            // With a 13-pixel font and 3-pixel top and bottom margins, each row is 19 pixels high.
            ItemHeight = Font.Height + Margin.Vertical;
        }
        #region Overrides of Control

        /// <summary>
        /// Every item added to Items must be an exListBoxItem, or the cast below throws
        /// InvalidCastException.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e) {
            // A new bold font is built from the control's current font on every draw, so it
            // follows Font changes and replaces any titleFont given to the constructor.
            _titleFont = new Font(this.Font, FontStyle.Bold);
            //Проверка наличия элементов в списке
            if (Items.Count > 0) {
                //Преобразование элемента списка в экземпляр типа exListBoxItem
                exListBoxItem item = (exListBoxItem)Items[e.Index];
                //Рисовка элемента списка
                item.drawItem(e, Margin, _titleFont);
            }
        }

        protected override void OnPaint(PaintEventArgs pe) {
            base.OnPaint(pe);
        }

        #endregion

        #region Container

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
