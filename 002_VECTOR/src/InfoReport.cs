/*
 * Stacks labelled text boxes down the dialog, then places OK and Cancel under the last one and
 * fits the client height to them. AddField moves a shared y cursor, so fields appear in the order
 * added and the buttons drop lower when operator and location are asked. The Report properties
 * read the boxes directly, so callers must check the dialog result themselves.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// Asks the texts that go into a report before it is built: its name and a note, and, when
    /// the form asks for them, the operator and the location (antenna or site). They come back
    /// as typed once the dialog closes with OK.
    /// </summary>
    public class InfoReport : Form
    {
        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtNote = new TextBox();
        private readonly TextBox txtOperator = new TextBox();
        private readonly TextBox txtLocation = new TextBox();

        public string ReportName { get { return txtName.Text; } }
        public string ReportNote { get { return txtNote.Text; } }
        public string ReportOperator { get { return txtOperator.Text; } }
        public string ReportLocation { get { return txtLocation.Text; } }

        /// <summary>
        /// Operator and location start empty.
        /// </summary>
        public InfoReport(string Title, bool AskOperatorLocation)
            : this(Title, "", "", AskOperatorLocation)
        {
        }

        public InfoReport(string Title, string Location, string Operator, bool AskOperatorLocation)
        {
            Text = Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Font = new Font("Arial", 11F);

            // Traced with all four fields: y goes 10, 69, 128, 187, then 301 after the note. The
            // buttons sit at 306 and the height is 356. Without operator and location, the buttons
            // sit at 188 and the height is 238.
            int y = 10;
            AddField("Report name", txtName, ref y, 25);
            if (AskOperatorLocation)
            {
                // Only filled when shown; otherwise ReportOperator and ReportLocation return "".
                txtOperator.Text = Operator;
                txtLocation.Text = Location;
                AddField("Operator", txtOperator, ref y, 25);
                AddField("Location", txtLocation, ref y, 25);
            }
            txtNote.Multiline = true;
            txtNote.ScrollBars = ScrollBars.Vertical;
            AddField("Note", txtNote, ref y, 80);

            Button btnOk = new Button();
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.SetBounds(195, y + 5, 100, 35);
            Controls.Add(btnOk);

            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(305, y + 5, 100, 35);
            Controls.Add(btnCancel);

            // Esc closes the dialog as Cancel.
            CancelButton = btnCancel;
            ClientSize = new Size(420, y + 55);
        }

        private void AddField(string caption, TextBox box, ref int y, int height)
        {
            Label lbl = new Label();
            lbl.Text = caption;
            lbl.SetBounds(15, y, 390, 22);
            box.SetBounds(15, y + 24, 390, height);
            Controls.Add(lbl);
            Controls.Add(box);
            // The label takes 22 pixels and the box starts 24 down, so the next field begins 10
            // pixels below this box.
            y += height + 34;
        }

        public void SetPosition(Point location)
        {
            // Without Manual, Location would be ignored in favour of the default placement.
            StartPosition = FormStartPosition.Manual;
            Location = location;
        }
    }
}
