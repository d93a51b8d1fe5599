using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    public partial class RadPattern
    {
        /// <summary>
        /// Creates the controls declared in RadPattern.cs and wires the handlers the form holds.
        /// Layout for an 800 x 480 screen: trace plot, pattern table and polar plot on the left
        /// (ResizePlotterPanorama places the plot and the table for each table view), soft keys and
        /// the value entry on the right, logo and the four pattern buttons along the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.plotterARP = new EVRIVEX_FastPlotterControl();
            this.plotRad = new EvrivexPolarPlot();
            this.gridCP = new DataGridView();
            this.CH = new DataGridViewTextBoxColumn();
            this.Freq = new DataGridViewTextBoxColumn();
            this.Lev = new DataGridViewTextBoxColumn();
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
            this.BtnH1 = new Button();
            this.BtnH2 = new Button();
            this.BtnH3 = new Button();
            this.BtnH4 = new Button();
            this.pictureBox2 = new PictureBox();
            this.label1 = new Label();
            this.lblCPTime = new Label();
            this.lblCalibration = new Label();
            this.lblCpu = new Label();
            this.labelLevelBatt = new Label();
            this.pictureBatt = new PictureBox();
            this.pictureCharge = new PictureBox();
            this.pictureBoxKeyboard = new PictureBox();
            this.timer1 = new Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridCP)).BeginInit();
            this.SuspendLayout();

            this.plotterARP.Location = new Point(17, 100);
            this.plotterARP.Size = new Size(654, 345);
            this.plotterARP.MouseMove += new MouseEventHandler(this.plotterARP_MouseMove);
            this.plotterARP.MouseClick += new MouseEventHandler(this.plotterARP_MouseClick);

            // Polar plot of the saved pattern, shown in the PLOT table view beside the table.
            this.plotRad.Location = new Point(17, 40);
            this.plotRad.Size = new Size(460, 390);
            this.plotRad.Visible = false;

            // Pattern table: one row per marker; CreateGrid adds the MAX and DG0..DG359 columns.
            this.CH.Name = "CH";
            this.CH.HeaderText = "CH";
            this.CH.Width = 40;
            this.Freq.Name = "Freq";
            this.Freq.HeaderText = "Freq";
            this.Freq.Width = 80;
            this.Lev.Name = "Lev";
            this.Lev.HeaderText = "Lev";
            this.Lev.Width = 60;
            this.gridCP.Columns.AddRange(new DataGridViewColumn[] { this.CH, this.Freq, this.Lev });
            this.gridCP.RowHeadersVisible = false;
            this.gridCP.Location = new Point(632, 124);
            this.gridCP.Size = new Size(193, 240);
            this.gridCP.MouseClick += new MouseEventHandler(this.gridCP_MouseClick);

            // Soft keys: menu title, six buttons, then the parameter name and its value entry.
            this.panel1.Location = new Point(680, 0);
            this.panel1.Size = new Size(120, 480);
            this.labelMM.Location = new Point(2, 2);
            this.labelMM.Size = new Size(116, 20);
            this.labelMM.TextAlign = ContentAlignment.MiddleCenter;
            DualFontButton[] softKeys = { btn1, btn2, btn3, btn4, btn5, btn6 };
            for (int i = 0; i < softKeys.Length; i++)
            {
                softKeys[i].Location = new Point(2, 24 + i * 56);
                softKeys[i].Size = new Size(116, 52);
                softKeys[i].TabStop = false;
            }
            this.btn1.Click += new System.EventHandler(this.btn1_Click);
            this.btn2.Click += new System.EventHandler(this.btn2_Click);
            this.btn3.Click += new System.EventHandler(this.btn3_Click);
            this.btn4.Click += new System.EventHandler(this.btn4_Click);
            this.btn5.Click += new System.EventHandler(this.btn5_Click);
            this.btn6.Click += new System.EventHandler(this.btn6_Click);
            this.panel2.Location = new Point(2, 362);
            this.panel2.Size = new Size(116, 44);
            this.lblParamName.Location = new Point(0, 0);
            this.lblParamName.Size = new Size(116, 20);
            this.txtParamEdit.Location = new Point(0, 22);
            this.txtParamEdit.Size = new Size(116, 20);
            this.panel2.Controls.Add(this.lblParamName);
            this.panel2.Controls.Add(this.txtParamEdit);
            this.panel1.Controls.Add(this.labelMM);
            this.panel1.Controls.AddRange(softKeys);
            this.panel1.Controls.Add(this.panel2);

            // Bottom strip: logo and product name (placed by LoadLogo), the pattern buttons.
            this.pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            this.label1.AutoSize = true;
            Button[] patternButtons = { BtnH1, BtnH2, BtnH3, BtnH4 };
            for (int i = 0; i < patternButtons.Length; i++)
            {
                patternButtons[i].Location = new Point(160 + i * 128, 448);
                patternButtons[i].Size = new Size(124, 30);
                patternButtons[i].TabStop = false;
            }
            this.BtnH1.Text = "LEV TAB OFF";
            this.BtnH2.Text = "NEXT DEG";
            this.BtnH3.Text = "SAVE LEV";
            this.BtnH3.BackColor = Color.DimGray;
            this.BtnH3.ForeColor = Color.Snow;
            this.BtnH4.Text = "NEXT DEG + SAVE";
            this.BtnH1.Click += new System.EventHandler(this.btnTrace1_Click);
            this.BtnH2.Click += new System.EventHandler(this.btnTrace2_Click);
            this.BtnH3.Click += new System.EventHandler(this.btnTrace3_Click);
            this.BtnH4.Click += new System.EventHandler(this.btnTrace4_Click);

            // Top strip: capture timer, calibration and CPU status, keyboard and battery icons.
            this.lblCPTime.Location = new Point(17, 4);
            this.lblCPTime.Size = new Size(120, 16);
            this.lblCalibration.Location = new Point(17, 22);
            this.lblCalibration.Size = new Size(120, 16);
            this.lblCalibration.Text = "Calibrating...";
            this.lblCalibration.Visible = false;
            this.lblCpu.Location = new Point(480, 4);
            this.lblCpu.Size = new Size(130, 16);
            this.pictureBoxKeyboard.Location = new Point(640, 4);
            this.pictureBoxKeyboard.Size = new Size(30, 20);
            this.pictureBoxKeyboard.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBoxKeyboard.Visible = false;
            this.pictureBoxKeyboard.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBatt.Location = new Point(640, 26);
            this.pictureBatt.Size = new Size(30, 16);
            this.pictureBatt.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureCharge.Location = new Point(622, 26);
            this.pictureCharge.Size = new Size(16, 16);
            this.pictureCharge.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureCharge.Visible = false;
            this.labelLevelBatt.Location = new Point(634, 44);
            this.labelLevelBatt.Size = new Size(38, 14);
            this.labelLevelBatt.Visible = false;

            // Battery and CPU load are polled every second once Form1_Load has run.
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);

            this.ClientSize = new Size(800, 480);
            this.Controls.Add(this.pictureBoxKeyboard);
            this.Controls.Add(this.pictureCharge);
            this.Controls.Add(this.pictureBatt);
            this.Controls.Add(this.labelLevelBatt);
            this.Controls.Add(this.gridCP);
            this.Controls.Add(this.plotRad);
            this.Controls.Add(this.plotterARP);
            this.Controls.Add(this.panel1);
            this.Controls.AddRange(patternButtons);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblCPTime);
            this.Controls.Add(this.lblCalibration);
            this.Controls.Add(this.lblCpu);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.Manual;
            this.KeyPreview = true;
            this.Text = "ARP";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.KeyDown += new KeyEventHandler(this.Form1_KeyDown);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.gridCP)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
