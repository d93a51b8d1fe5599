using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    public partial class VnaForm
    {
        /// <summary>
        /// Creates the controls declared in vnaForm_Main.cs and wires the handlers the form holds.
        /// Layout for an 800 x 480 screen: plot on the left, soft keys and the value entry on the
        /// right, logo, trace buttons and status icons along the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.plotter1 = new EVRIVEX_FastPlotterControl();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.labelMM = new Label();
            this.labelMode = new Label();
            this.btn1 = new DualFontButton();
            this.btn2 = new DualFontButton();
            this.btn3 = new DualFontButton();
            this.btn4 = new DualFontButton();
            this.btn5 = new DualFontButton();
            this.btn6 = new DualFontButton();
            this.lblParamName = new Label();
            this.txtParamEdit = new TextBox();
            this.btnTrace1 = new Button();
            this.btnTrace2 = new Button();
            this.btnTrace3 = new Button();
            this.btnTrace4 = new Button();
            this.pictureBox2 = new PictureBox();
            this.label1 = new Label();
            this.lblCalibration = new Label();
            this.lblOvl = new Label();
            this.lblCpu = new Label();
            this.lblDbg = new Label();
            this.labelLevelBatt = new Label();
            this.pictureBatt = new PictureBox();
            this.pictureCharge = new PictureBox();
            this.pictureBoxKeyboard = new PictureBox();
            this.textBox1 = new TextBox();
            this.timer1 = new Timer(this.components);
            this.SuspendLayout();

            this.plotter1.Location = new Point(0, 0);
            this.plotter1.Size = new Size(640, 430);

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
            this.lblParamName.Click += new System.EventHandler(this.lblParamName_Click);
            this.txtParamEdit.Location = new Point(0, 22);
            this.txtParamEdit.Size = new Size(150, 20);
            this.labelMode.Location = new Point(0, 44);
            this.labelMode.Size = new Size(150, 18);
            this.panel2.Controls.Add(this.lblParamName);
            this.panel2.Controls.Add(this.txtParamEdit);
            this.panel2.Controls.Add(this.labelMode);
            this.panel1.Controls.Add(this.labelMM);
            this.panel1.Controls.AddRange(softKeys);
            this.panel1.Controls.Add(this.panel2);

            // Bottom strip: logo and product name (placed by LoadLogo), trace buttons, status.
            this.pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            this.label1.AutoSize = true;
            Button[] traceButtons = { btnTrace1, btnTrace2, btnTrace3, btnTrace4 };
            for (int i = 0; i < traceButtons.Length; i++)
            {
                traceButtons[i].Location = new Point(200 + i * 85, 434);
                traceButtons[i].Size = new Size(80, 42);
                traceButtons[i].TabStop = false;
            }
            this.btnTrace1.Click += new System.EventHandler(this.btnTrace1_Click);
            this.btnTrace2.Click += new System.EventHandler(this.btnTrace2_Click);
            this.btnTrace3.Click += new System.EventHandler(this.btnTrace3_Click);
            this.btnTrace4.Click += new System.EventHandler(this.btnTrace4_Click);
            this.lblCalibration.Location = new Point(545, 434);
            this.lblCalibration.Size = new Size(90, 14);
            this.lblCalibration.Text = "Calibrating...";
            this.lblCalibration.Visible = false;
            this.lblOvl.Location = new Point(545, 448);
            this.lblOvl.Size = new Size(90, 14);
            this.lblCpu.Location = new Point(545, 462);
            this.lblCpu.Size = new Size(90, 14);
            this.lblDbg.Location = new Point(90, 464);
            this.lblDbg.Size = new Size(105, 14);
            this.pictureBoxKeyboard.Location = new Point(640 - 34, 4);
            this.pictureBoxKeyboard.Size = new Size(30, 20);
            this.pictureBoxKeyboard.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBoxKeyboard.Visible = false;
            this.pictureBoxKeyboard.Click += new System.EventHandler(this.pictureBox1_Click);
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

            // Debug log, shown only by the debug functions.
            this.textBox1.Location = new Point(0, 330);
            this.textBox1.Size = new Size(640, 100);
            this.textBox1.Multiline = true;
            this.textBox1.ScrollBars = ScrollBars.Vertical;
            this.textBox1.Visible = false;

            // Battery and CPU load are polled every second once Form1_Load has run.
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);

            this.ClientSize = new Size(800, 480);
            this.Controls.Add(this.pictureBoxKeyboard);
            this.Controls.Add(this.pictureCharge);
            this.Controls.Add(this.pictureBatt);
            this.Controls.Add(this.labelLevelBatt);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.plotter1);
            this.Controls.Add(this.panel1);
            this.Controls.AddRange(traceButtons);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblCalibration);
            this.Controls.Add(this.lblOvl);
            this.Controls.Add(this.lblCpu);
            this.Controls.Add(this.lblDbg);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.Manual;
            this.KeyPreview = true;
            this.Text = "VNA";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.KeyDown += new KeyEventHandler(this.Form1_KeyDown);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
