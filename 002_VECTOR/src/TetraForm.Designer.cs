using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    public partial class TetraForm
    {
        private System.ComponentModel.IContainer components;
        private EVRIVEX_FastPlotterControl plotter_scan;
        private EVRIVEX_FastPlotterControl plotter2;
        private EVRIVEX_FastPlotterControl plotter3;
        private DualFontButton btn1;
        private DualFontButton btn2;
        private DualFontButton btn3;
        private DualFontButton btn4;
        private DualFontButton btn5;
        private DualFontButton btn6;
        private TextBox txtParamEdit;
        private TextBox txtDebug;
        private Label lblD1;
        private Label lblD2;
        private Label lblD3;
        private Label lblVEMseriale;
        private Timer timer1;

        /// <summary>
        /// Layout for an 800 x 480 screen: the band sweep across the top, the tuned channel's two
        /// spectrum traces below it, the decoded cell under them with the statistics (slots, BER,
        /// FER) and the VEM serial beside it; soft keys and the value entry on the right.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.plotter_scan = new EVRIVEX_FastPlotterControl();
            this.plotter2 = new EVRIVEX_FastPlotterControl();
            this.plotter3 = new EVRIVEX_FastPlotterControl();
            this.btn1 = new DualFontButton();
            this.btn2 = new DualFontButton();
            this.btn3 = new DualFontButton();
            this.btn4 = new DualFontButton();
            this.btn5 = new DualFontButton();
            this.btn6 = new DualFontButton();
            this.txtParamEdit = new TextBox();
            this.txtDebug = new TextBox();
            this.lblD1 = new Label();
            this.lblD2 = new Label();
            this.lblD3 = new Label();
            this.lblVEMseriale = new Label();
            this.timer1 = new Timer(this.components);
            this.SuspendLayout();

            this.plotter_scan.Location = new Point(0, 0);
            this.plotter_scan.Size = new Size(640, 180);
            this.plotter2.Location = new Point(0, 180);
            this.plotter2.Size = new Size(320, 180);
            this.plotter3.Location = new Point(320, 180);
            this.plotter3.Size = new Size(320, 180);

            DualFontButton[] softKeys = { btn1, btn2, btn3, btn4, btn5, btn6 };
            for (int i = 0; i < softKeys.Length; i++)
            {
                softKeys[i].Location = new Point(645, 4 + i * 62);
                softKeys[i].Size = new Size(150, 58);
                softKeys[i].TabStop = false;
                softKeys[i].Click += new System.EventHandler(this.btn_Click);
            }
            this.txtParamEdit.Location = new Point(645, 382);
            this.txtParamEdit.Size = new Size(150, 24);

            this.txtDebug.Location = new Point(0, 362);
            this.txtDebug.Size = new Size(470, 116);
            this.txtDebug.Multiline = true;
            this.txtDebug.ReadOnly = true;
            this.txtDebug.TabStop = false;
            this.txtDebug.Font = new Font(FontFamily.GenericMonospace, 8);
            Label[] labels = { lblD1, lblD2, lblD3, lblVEMseriale };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].Location = new Point(476, 366 + i * 28);
                labels[i].Size = new Size(160, 24);
            }

            // The battery board is polled every second once Form1_Load has run.
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);

            this.ClientSize = new Size(800, 480);
            this.Controls.Add(this.plotter_scan);
            this.Controls.Add(this.plotter2);
            this.Controls.Add(this.plotter3);
            this.Controls.AddRange(softKeys);
            this.Controls.Add(this.txtParamEdit);
            this.Controls.Add(this.txtDebug);
            this.Controls.AddRange(labels);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.Manual;
            this.KeyPreview = true;
            this.Text = "TETRA";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.KeyDown += new KeyEventHandler(this.Form1_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
