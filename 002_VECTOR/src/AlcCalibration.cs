using System;
using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// Service dialog of the output level control (ALC): the operator sets a calibration type,
    /// a frequency and the DDS and DAC words, and Apply hands that point to the form, which sends
    /// it to the instrument with its next sweep. Several points can be applied before Close.
    /// </summary>
    public class AlcCalibration : Form
    {
        private readonly Func<AlcCalibrationPoint, int> SetCalibrationPoint;
        private readonly NumericUpDown numType = new NumericUpDown();
        private readonly NumericUpDown numFreq = new NumericUpDown();
        private readonly NumericUpDown numDds = new NumericUpDown();
        private readonly NumericUpDown numDac = new NumericUpDown();

        public AlcCalibration(Func<AlcCalibrationPoint, int> SetCalibrationPoint, string Company, string Product)
        {
            this.SetCalibrationPoint = SetCalibrationPoint;
            Text = Product + " - ALC Calibration (" + Company + ")";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(380, 250);
            Font = new Font("Arial", 11F);

            // Limits are those of the command fields: one byte for the type, a 32-bit
            // frequency in Hz, a 14-bit DDS and a 12-bit DAC word.
            AddField("Calibration type", numType, 0, byte.MaxValue, 0, 10);
            AddField("Frequency (Hz)", numFreq, 0, uint.MaxValue, 1000000, 50);
            AddField("DDS", numDds, 0, 16383, 16383, 90);
            AddField("DAC", numDac, 0, 4095, 4095, 130);

            Button apply = new Button();
            apply.Text = "Apply";
            apply.SetBounds(150, 195, 100, 40);
            apply.Click += (s, e) => this.SetCalibrationPoint(new AlcCalibrationPoint(
                (int)numType.Value, (uint)numFreq.Value, (ushort)numDds.Value, (ushort)numDac.Value));
            Controls.Add(apply);

            Button close = new Button();
            close.Text = "Close";
            close.DialogResult = DialogResult.OK;
            close.SetBounds(265, 195, 100, 40);
            Controls.Add(close);
        }

        private void AddField(string caption, NumericUpDown num, decimal min, decimal max, decimal value, int top)
        {
            Label lbl = new Label();
            lbl.Text = caption;
            lbl.SetBounds(15, top + 3, 150, 25);
            num.Minimum = min;
            num.Maximum = max;
            num.Value = value;
            num.SetBounds(175, top, 190, 25);
            Controls.Add(lbl);
            Controls.Add(num);
        }
    }
}
