using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    public partial class DTFForm
    {
        /// <summary>
        /// Creates the controls declared in DTFForm.cs and wires the handlers the form holds.
        /// Layout for an 800 x 480 screen: plot on the left, soft keys and the value entry on the
        /// right, logo (placed by LoadLogo), trace buttons and status along the bottom.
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
            this.lblService = new Label();
            this.lblCpu = new Label();
            this.labelLevelBatt = new Label();
            this.pictureBatt = new PictureBox();
            this.pictureCharge = new PictureBox();
            this.pictureBoxKeyboard = new PictureBox();
            this.timer1 = new Timer(this.components);
            this.bw = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();

            this.plotter1.Location = new Point(0, 0);
            this.plotter1.Size = new Size(640, 430);

            // Soft keys: menu title, six keys, then the parameter name, its entry and the mode.
            this.panel1.SetBounds(640, 0, 160, 480);
            this.labelMM.SetBounds(5, 2, 150, 20);
            this.labelMM.TextAlign = ContentAlignment.MiddleCenter;
            DualFontButton[] softKeys = { btn1, btn2, btn3, btn4, btn5, btn6 };
            for (int i = 0; i < softKeys.Length; i++)
            {
                softKeys[i].SetBounds(5, 24 + i * 56, 150, 52);
                softKeys[i].TabStop = false;
            }
            this.btn1.Click += new System.EventHandler(this.btn1_Click);
            this.btn2.Click += new System.EventHandler(this.btn2_Click);
            this.btn3.Click += new System.EventHandler(this.btn3_Click);
            this.btn4.Click += new System.EventHandler(this.btn4_Click);
            this.btn5.Click += new System.EventHandler(this.btn5_Click);
            this.btn6.Click += new System.EventHandler(this.btn6_Click);
            this.panel2.SetBounds(5, 362, 150, 64);
            this.lblParamName.SetBounds(0, 0, 150, 20);
            this.lblParamName.Click += new System.EventHandler(this.lblParamName_Click);
            this.txtParamEdit.SetBounds(0, 22, 150, 20);
            this.labelMode.SetBounds(0, 44, 150, 18);
            this.panel2.Controls.AddRange(new Control[] { lblParamName, txtParamEdit, labelMode });
            this.panel1.Controls.Add(this.labelMM);
            this.panel1.Controls.AddRange(softKeys);
            this.panel1.Controls.Add(this.panel2);

            // Bottom strip: trace buttons and status labels.
            this.pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            this.label1.AutoSize = true;
            Button[] traceButtons = { btnTrace1, btnTrace2, btnTrace3, btnTrace4 };
            for (int i = 0; i < traceButtons.Length; i++)
            {
                traceButtons[i].SetBounds(200 + i * 85, 434, 80, 42);
                traceButtons[i].TabStop = false;
            }
            this.btnTrace1.Click += new System.EventHandler(this.btnTrace1_Click);
            this.btnTrace2.Click += new System.EventHandler(this.btnTrace2_Click);
            this.btnTrace3.Click += new System.EventHandler(this.btnTrace3_Click);
            this.btnTrace4.Click += new System.EventHandler(this.btnTrace4_Click);
            this.lblCalibration.SetBounds(540, 434, 100, 14);
            this.lblCalibration.Text = "Calibrating...";
            this.lblCalibration.Visible = false;
            this.lblService.SetBounds(540, 448, 100, 14);
            this.lblService.Text = "Service view";
            this.lblService.Visible = false;
            this.lblCpu.SetBounds(540, 462, 100, 14);
            this.pictureBoxKeyboard.SetBounds(640 - 34, 4, 30, 20);
            this.pictureBoxKeyboard.Visible = false;
            this.pictureBoxKeyboard.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBatt.SetBounds(640 - 34, 26, 30, 16);
            this.pictureBatt.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureCharge.SetBounds(640 - 52, 26, 16, 16);
            this.pictureCharge.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureCharge.Visible = false;
            this.labelLevelBatt.SetBounds(640 - 40, 44, 38, 14);
            this.labelLevelBatt.Visible = false;

            // Battery and CPU load are polled every second once Form1_Load has run.
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);

            this.ClientSize = new Size(800, 480);
            this.Controls.AddRange(new Control[] { pictureBoxKeyboard, pictureCharge, pictureBatt, labelLevelBatt, plotter1, panel1 });
            this.Controls.AddRange(traceButtons);
            this.Controls.AddRange(new Control[] { pictureBox2, label1, lblCalibration, lblService, lblCpu });
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.Manual;
            this.KeyPreview = true;
            this.Text = "DTF";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.KeyDown += new KeyEventHandler(this.Form1_KeyDown);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
