using System;
using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// About box: software version, product, company, serial number and the purchased options
    /// of the connected instrument. "Update Options" runs the form's option check (which asks the
    /// licence server and may queue an option write to the instrument).
    /// </summary>
    public class AboutForm : Form
    {
        private readonly Func<int> SwOptionsUpdate;

        public AboutForm(string SwVersion, string Company, string Product, string SerialNumber,
                         byte Option1, byte Option2, byte Pan500, Func<int> SwOptionsUpdate)
        {
            this.SwOptionsUpdate = SwOptionsUpdate;
            Text = "About " + Product;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(420, 300);
            Font = new Font("Arial", 11F);

            Label info = new Label();
            info.SetBounds(20, 15, 380, 210);
            info.Text = Product + Environment.NewLine + Company + Environment.NewLine + Environment.NewLine +
                        "Software version: " + SwVersion + Environment.NewLine +
                        "Serial number: " + SerialNumber + Environment.NewLine +
                        string.Format("Options: 0x{0:X2} 0x{1:X2}", Option1, Option2) + Environment.NewLine +
                        OptionNames(Option1, Pan500);
            Controls.Add(info);

            Button update = new Button();
            update.Text = "Update Options";
            update.SetBounds(20, 240, 180, 40);
            update.Click += (s, e) => this.SwOptionsUpdate();
            Controls.Add(update);

            Button close = new Button();
            close.Text = "Close";
            close.DialogResult = DialogResult.OK;
            close.SetBounds(300, 240, 100, 40);
            Controls.Add(close);
            AcceptButton = close;
        }

        /// <summary>
        /// The instruments that the option bytes enable, with the bits the mode menus test.
        /// </summary>
        private static string OptionNames(byte Option1, byte Pan500)
        {
            string s = "";
            if ((Option1 & 1) != 0) s += "DTF  ";
            if ((Option1 & 4) != 0) s += "ARP  ";
            if ((Option1 & 8) != 0) s += "GPS Map  ";
            if ((Option1 & 0x10) != 0) s += "GPS Antenna  ";
            if (Pan500 == 1) s += "TETRA  PANORAMA";
            return s;
        }
    }
}
