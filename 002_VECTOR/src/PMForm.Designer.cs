using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    public partial class PMForm
    {
        private System.ComponentModel.IContainer components = null;
        private EVRIVEX_PwrPlotterControl plotterPM;
        private Panel panel1;
        private Panel panel2;
        private Label labelMM;
        private DualFontButton btn1;
        private DualFontButton btn2;
        private DualFontButton btn3;
        private DualFontButton btn4;
        private DualFontButton btn5;
        private DualFontButton btn6;
        private Label lblParamName;
        private TextBox txtParamEdit;
        private Label lblSensor;
        private Label lblFreq;
        private Label label2;
        private Label lblPower;
        private Label lblUnits;
        private Label lblError;
        private Label lblTrigOn;
        private Label lblTxt;
        private Label lblMinPower;
        private Label lblMinPower1;
        private Label lblMinPower2;
        private Label lblAVGPower;
        private Label lblAVGPower1;
        private Label lblAVGPower2;
        private Label lblMaxPower;
        private Label lblMaxPower1;
        private Label lblMaxPower2;
        private Label lblInfoSampling;
        private Label lblInfoSampling1;
        private PictureBox pictureBox2;
        private Label label1;
        private Label lblCpu;
        private PictureBox pictureBoxKeyboard;
        private PictureBox pictureBatt;
        private PictureBox pictureCharge;
        private Label labelLevelBatt;
        private Timer timer1;
        private Timer timer2;

        /// <summary>
        /// Layout for an 800 x 480 screen: the power trace on the left with the reading, its
        /// statistics and the sensor below it, the soft keys and the value entry on the right, the
        /// logo and status along the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.plotterPM = new EVRIVEX_PwrPlotterControl();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.labelMM = new Label();
            this.btn1 = new DualFontButton();
            this.btn2 = new DualFontButton();
            this.btn3 = new DualFontButton();
            this.btn4 = new DualFontButton();
            this.btn5 = new DualFontButton();
            this.btn6 = new DualFontButton();
            this.lblParamName = new Label();
            this.txtParamEdit = new TextBox();
            this.lblSensor = new Label();
            this.lblFreq = new Label();
            this.label2 = new Label();
            this.lblPower = new Label();
            this.lblUnits = new Label();
            this.lblError = new Label();
            this.lblTrigOn = new Label();
            this.lblTxt = new Label();
            this.lblMinPower = new Label();
            this.lblMinPower1 = new Label();
            this.lblMinPower2 = new Label();
            this.lblAVGPower = new Label();
            this.lblAVGPower1 = new Label();
            this.lblAVGPower2 = new Label();
            this.lblMaxPower = new Label();
            this.lblMaxPower1 = new Label();
            this.lblMaxPower2 = new Label();
            this.lblInfoSampling = new Label();
            this.lblInfoSampling1 = new Label();
            this.pictureBox2 = new PictureBox();
            this.label1 = new Label();
            this.lblCpu = new Label();
            this.pictureBoxKeyboard = new PictureBox();
            this.pictureBatt = new PictureBox();
            this.pictureCharge = new PictureBox();
            this.labelLevelBatt = new Label();
            this.timer1 = new Timer(this.components);
            this.timer2 = new Timer(this.components);
            this.SuspendLayout();

            this.plotterPM.Location = new Point(0, 0);
            this.plotterPM.Size = new Size(640, 340);
            this.plotterPM.BorderLeft = 50;
            this.plotterPM.BorderBottom = 20;
            this.plotterPM.KeyDown += new KeyEventHandler(this.plotterPM_KeyDown);
            this.plotterPM.KeyUp += new KeyEventHandler(this.plotterPM_KeyUp);
            this.plotterPM.MouseDown += new MouseEventHandler(this.plotterPM_MouseDown);
            this.plotterPM.MouseUp += new MouseEventHandler(this.plotterPM_MouseUp);
            this.plotterPM.MouseMove += new MouseEventHandler(this.plotterPM_MouseMove);
            this.plotterPM.MouseEnter += new System.EventHandler(this.plotterPM_MouseEnter);
            this.plotterPM.MouseLeave += new System.EventHandler(this.plotterPM_MouseLeave);

            // Soft keys: menu title, six buttons, then the parameter name and its value entry.
            this.panel1.Location = new Point(640, 0);
            this.panel1.Size = new Size(160, 480);
            this.labelMM.Location = new Point(5, 2);
            this.labelMM.Size = new Size(150, 20);
            this.labelMM.TextAlign = ContentAlignment.MiddleCenter;
            DualFontButton[] softKeys = { btn1, btn2, btn3, btn4, btn5, btn6 };
            for (int i = 0; i < softKeys.Length; i++)
            {
                softKeys[i].Location = new Point(5, 24 + i * 56);
                softKeys[i].Size = new Size(150, 52);
                softKeys[i].TabStop = false;
            }
            this.btn1.Click += new System.EventHandler(this.btn1_Click);
            this.btn2.Click += new System.EventHandler(this.btn2_Click);
            this.btn3.Click += new System.EventHandler(this.btn3_Click);
            this.btn4.Click += new System.EventHandler(this.btn4_Click);
            this.btn5.Click += new System.EventHandler(this.btn5_Click);
            this.btn6.Click += new System.EventHandler(this.btn6_Click);
            this.panel2.Location = new Point(5, 362);
            this.panel2.Size = new Size(150, 64);
            this.lblParamName.Location = new Point(0, 0);
            this.lblParamName.Size = new Size(150, 20);
            this.txtParamEdit.Location = new Point(0, 22);
            this.txtParamEdit.Size = new Size(150, 20);
            this.panel2.Controls.Add(this.lblParamName);
            this.panel2.Controls.Add(this.txtParamEdit);
            this.panel1.Controls.Add(this.labelMM);
            this.panel1.Controls.AddRange(softKeys);
            this.panel1.Controls.Add(this.panel2);

            // Reading: sensor and frequency, the power in large type with its unit, the offset
            // text, the trigger and error flags; min/avg/max and the sampling period beside it.
            this.lblSensor.Location = new Point(5, 343);
            this.lblSensor.Size = new Size(400, 18);
            this.lblFreq.Location = new Point(410, 343);
            this.lblFreq.Size = new Size(160, 18);
            this.lblFreq.TextAlign = ContentAlignment.MiddleRight;
            this.label2.Location = new Point(575, 343);
            this.label2.Size = new Size(60, 18);
            this.label2.Text = "MHz";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            this.lblPower.Location = new Point(5, 362);
            this.lblPower.Size = new Size(260, 48);
            this.lblPower.Font = new Font("Arial", 28F, FontStyle.Bold);
            this.lblPower.TextAlign = ContentAlignment.MiddleRight;
            this.lblUnits.Location = new Point(270, 372);
            this.lblUnits.Size = new Size(70, 30);
            this.lblUnits.Font = new Font("Arial", 16F);
            this.lblError.Location = new Point(5, 412);
            this.lblError.Size = new Size(260, 16);
            this.lblError.ForeColor = Color.Red;
            this.lblError.Text = "Sensor not connected";
            this.lblError.Visible = false;
            this.lblTrigOn.Location = new Point(270, 410);
            this.lblTrigOn.Size = new Size(70, 18);
            this.lblTrigOn.ForeColor = Color.DarkOrange;
            this.lblTrigOn.Text = "TRIG";
            this.lblTrigOn.Visible = false;
            this.lblTxt.Location = new Point(345, 412);
            this.lblTxt.Size = new Size(290, 16);
            Label[] stats = { lblMinPower, lblMinPower1, lblMinPower2, lblAVGPower, lblAVGPower1, lblAVGPower2, lblMaxPower, lblMaxPower1, lblMaxPower2 };
            for (int i = 0; i < stats.Length; i++)
            {
                stats[i].Location = new Point(new[] { 350, 390, 512 }[i % 3], 362 + (i / 3) * 16);
                stats[i].Size = new Size(new[] { 40, 120, 50 }[i % 3], 16);
                stats[i].Visible = false;
            }
            this.lblMinPower.Text = "Min:";
            this.lblAVGPower.Text = "Avg:";
            this.lblMaxPower.Text = "Max:";
            this.lblMinPower1.TextAlign = this.lblAVGPower1.TextAlign = this.lblMaxPower1.TextAlign = ContentAlignment.MiddleRight;
            this.lblInfoSampling1.Location = new Point(565, 362);
            this.lblInfoSampling1.Size = new Size(70, 16);
            this.lblInfoSampling1.Text = "ms/point:";
            this.lblInfoSampling1.Visible = false;
            this.lblInfoSampling.Location = new Point(565, 378);
            this.lblInfoSampling.Size = new Size(70, 16);
            this.lblInfoSampling.Visible = false;

            // Bottom strip: logo and product name (placed by LoadLogo), CPU load; battery and
            // keyboard icons in the plot's top right corner.
            this.pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            this.label1.AutoSize = true;
            this.lblCpu.Location = new Point(500, 462);
            this.lblCpu.Size = new Size(135, 14);
            this.pictureBoxKeyboard.Location = new Point(640 - 34, 4);
            this.pictureBoxKeyboard.Size = new Size(30, 20);
            this.pictureBoxKeyboard.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBoxKeyboard.Visible = false;
            this.pictureBatt.Location = new Point(640 - 34, 26);
            this.pictureBatt.Size = new Size(30, 16);
            this.pictureBatt.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureCharge.Location = new Point(640 - 52, 26);
            this.pictureCharge.Size = new Size(16, 16);
            this.pictureCharge.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureCharge.Visible = false;
            this.labelLevelBatt.Location = new Point(640 - 40, 44);
            this.labelLevelBatt.Size = new Size(38, 14);
            this.labelLevelBatt.Visible = false;

            // timer1: battery and CPU load once a second; timer2: the serial sensor's readout.
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.timer2.Interval = 200;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);

            this.ClientSize = new Size(800, 480);
            this.Controls.Add(this.pictureBoxKeyboard);
            this.Controls.Add(this.pictureCharge);
            this.Controls.Add(this.pictureBatt);
            this.Controls.Add(this.labelLevelBatt);
            this.Controls.Add(this.plotterPM);
            this.Controls.Add(this.panel1);
            this.Controls.AddRange(new Control[] { lblSensor, lblFreq, label2, lblPower, lblUnits, lblError, lblTrigOn, lblTxt, lblInfoSampling, lblInfoSampling1 });
            this.Controls.AddRange(stats);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblCpu);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.Manual;
            this.KeyPreview = true;
            this.Text = "PM";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.KeyDown += new KeyEventHandler(this.Form1_KeyDown);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
