using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// Start-up splash shown while an instrument form loads: product, current step and company.
    /// The loading form calls SetLblMsg between its steps on the UI thread, so the splash is
    /// repainted at once rather than when the loading ends.
    /// </summary>
    public class LoadingForm : Form
    {
        private readonly Label lblProduct = new Label();
        private readonly Label lblMsg = new Label();
        private readonly Label lblCompany = new Label();

        public LoadingForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.White;
            ClientSize = new Size(420, 180);
            AddLabel(lblCompany, new Font("Arial", 12F, FontStyle.Bold), 20);
            AddLabel(lblProduct, new Font("Arial", 18F, FontStyle.Bold), 60);
            AddLabel(lblMsg, new Font("Arial", 11F), 120);
        }

        private void AddLabel(Label lbl, Font font, int top)
        {
            lbl.Font = font;
            lbl.TextAlign = ContentAlignment.MiddleCenter;
            lbl.SetBounds(0, top, ClientSize.Width, 40);
            Controls.Add(lbl);
        }

        public void SetLblMsg(string product, string msg, string company)
        {
            lblProduct.Text = product;
            lblMsg.Text = msg;
            lblCompany.Text = company;
            Refresh();
        }
    }
}
