using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    public partial class GPSMapCP
    {
        /// <summary>
        /// Creates the controls declared in GPSMapCP.cs and wires the handlers the form holds.
        /// Layout for an 800 x 480 screen: header keys and plot labels on top, the GPS panel over
        /// the plot (ResizePlotterPanorama places the plot, the GPS panel and the two tables), soft
        /// keys and the value entry on the right, logo and status along the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.plotter_scan = new EVRIVEX_PwrPlotterControl();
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
            this.lblFreq = new Label();
            this.lblSpan = new Label();
            this.lblFFTres = new Label();
            this.lblDiv = new Label();
            this.lblAVG = new Label();
            this.lblCH = new Label();
            this.lblCHstart = new Label();
            this.lblCHstop = new Label();
            this.zoomPlusScan = new PictureBox();
            this.panelGPSinfo = new Panel();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.label10 = new Label();
            this.label11 = new Label();
            this.label14 = new Label();
            this.label17 = new Label();
            this.label18 = new Label();
            this.lblUTC = new Label();
            this.lblCurrentLat = new Label();
            this.lblCurrentLon = new Label();
            this.lblQuality = new Label();
            this.lblGPSm = new Label();
            this.lblGPSLogActive = new Label();
            this.lblAntModel = new Label();
            this.lblOperator = new Label();
            this.lblAntDir = new Label();
            this.lblGroundH = new Label();
            this.labelPowerAnt = new Label();
            this.gridCPmap = new DataGridView();
            this.CH = new DataGridViewTextBoxColumn();
            this.Freq = new DataGridViewTextBoxColumn();
            this.CP_real = new DataGridViewTextBoxColumn();
            this.gridCPmaplog = new DataGridView();
            this.ID = new DataGridViewTextBoxColumn();
            this.MODE = new DataGridViewTextBoxColumn();
            this.DataOra = new DataGridViewTextBoxColumn();
            this.Latitude = new DataGridViewTextBoxColumn();
            this.Longitude = new DataGridViewTextBoxColumn();
            this.AntDir = new DataGridViewTextBoxColumn();
            this.GroundHeight = new DataGridViewTextBoxColumn();
            this.cplist = new DataGridViewTextBoxColumn();
            this.pictureBox2 = new PictureBox();
            this.label1 = new Label();
            this.lblVEMseriale = new Label();
            this.lblDataSerial = new Label();
            this.lblTIMER = new Label();
            this.lblCpu = new Label();
            this.labelLevelBatt = new Label();
            this.pictureBatt = new PictureBox();
            this.pictureCharge = new PictureBox();
            this.pictureBoxKeyboard = new PictureBox();
            this.txtDebug = new TextBox();
            this.textBox1 = new TextBox();
            this.timer1 = new Timer(this.components);
            this.timer2 = new Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridCPmap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCPmaplog)).BeginInit();
            this.SuspendLayout();

            // Header keys: CP table size, log start/stop, log suspend/resume, log point now.
            Button[] headerKeys = { BtnH1, BtnH2, BtnH3, BtnH4 };
            string[] headerTexts = { "CP TAB", "START", "SUSPEND", "LOG POINT" };
            for (int i = 0; i < headerKeys.Length; i++)
            {
                headerKeys[i].Location = new Point(17 + i * 128, 4);
                headerKeys[i].Size = new Size(124, 36);
                headerKeys[i].Text = headerTexts[i];
                headerKeys[i].BackColor = Color.DimGray;
                headerKeys[i].ForeColor = Color.White;
                headerKeys[i].TabStop = false;
            }
            this.BtnH1.Click += new System.EventHandler(this.btnTrace1_Click);
            this.BtnH2.Click += new System.EventHandler(this.btnTrace2_Click);
            this.BtnH3.Click += new System.EventHandler(this.btnTrace3_Click);
            this.BtnH4.Click += new System.EventHandler(this.btnTrace4_Click);

            // Measurement labels (filled by SetLabelFreqPlot).
            Label[] plotLabels = { lblFreq, lblSpan, lblFFTres, lblDiv, lblAVG };
            for (int i = 0; i < plotLabels.Length; i++)
            {
                plotLabels[i].Location = new Point(17 + i * 131, 50);
                plotLabels[i].Size = new Size(128, 18);
            }
            this.lblVEMseriale.Location = new Point(17, 74);
            this.lblVEMseriale.Size = new Size(400, 18);

            // Channel numbers under the plot (placed by ResizePlotterPanorama).
            this.lblCHstart.AutoSize = true;
            this.lblCH.AutoSize = true;
            this.lblCHstop.AutoSize = true;
            this.lblCHstart.BackColor = Color.Black;
            this.lblCH.BackColor = Color.Black;
            this.lblCHstop.BackColor = Color.Black;
            this.lblCHstart.ForeColor = Color.White;
            this.lblCH.ForeColor = Color.White;
            this.lblCHstop.ForeColor = Color.White;

            this.plotter_scan.Location = new Point(17, 230);
            this.plotter_scan.Size = new Size(654, 210);
            // Room for the level labels on the left and the channel numbers below (the bottom
            // border that leaving the power-monitor view restores).
            this.plotter_scan.BorderLeft = 40;
            this.plotter_scan.BorderBottom = 70;
            this.plotter_scan.MouseClick += new MouseEventHandler(this.plotter_scan_MouseClick);
            this.plotter_scan.MouseMove += new MouseEventHandler(this.plotter_scan_MouseMove);
            this.zoomPlusScan.Location = new Point(643, 74);
            this.zoomPlusScan.Size = new Size(24, 20);
            this.zoomPlusScan.BackColor = Color.Silver;
            this.zoomPlusScan.Click += new System.EventHandler(this.zoomPlusScan_Click);

            // GPS panel: receiver readings on the left, log settings on the right.
            this.panelGPSinfo.Location = new Point(17, 99);
            this.panelGPSinfo.Size = new Size(654, 130);
            this.panelGPSinfo.BorderStyle = BorderStyle.FixedSingle;
            Label[] captions = { label2, label3, label4, label5, label6, label7, label10, label11, label14, label17, label18 };
            string[] captionTexts = { "UTC", "Latitude", "Longitude", "Fix", "GPS", "Log",
                                      "Antenna", "Operator", "Antenna Dir", "Ground Height", "Antenna Power" };
            Label[] values = { lblUTC, lblCurrentLat, lblCurrentLon, lblQuality, lblGPSm, lblGPSLogActive,
                               lblAntModel, lblOperator, lblAntDir, lblGroundH, labelPowerAnt };
            for (int i = 0; i < captions.Length; i++)
            {
                int x = i < 6 ? 4 : 330, y = 4 + (i < 6 ? i : i - 6) * 20;
                captions[i].Location = new Point(x, y);
                captions[i].Size = new Size(96, 18);
                captions[i].Text = captionTexts[i];
                values[i].Location = new Point(x + 100, y);
                values[i].Size = new Size(216, 18);
            }
            this.labelPowerAnt.Text = "OFF";
            this.panelGPSinfo.Controls.AddRange(captions);
            this.panelGPSinfo.Controls.AddRange(values);

            // Channel power table and GPS log table (placed by ResizePlotterPanorama).
            this.gridCPmap.Location = new Point(642, 99);
            this.gridCPmap.Size = new Size(193, 317);
            this.gridCPmap.RowHeadersVisible = false;
            this.gridCPmap.AllowUserToResizeRows = false;
            this.gridCPmap.Visible = false;
            this.CH.HeaderText = "CH";
            this.CH.Name = "CH";
            this.CH.Width = 30;
            this.Freq.HeaderText = "Freq";
            this.Freq.Name = "Freq";
            this.Freq.Width = 62;
            this.CP_real.HeaderText = "CP";
            this.CP_real.Name = "CP_real";
            this.CP_real.Width = 36;
            this.gridCPmap.Columns.AddRange(new DataGridViewColumn[] { this.CH, this.Freq, this.CP_real });
            this.gridCPmaplog.Location = new Point(642, 99);
            this.gridCPmaplog.Size = new Size(193, 317);
            this.gridCPmaplog.RowHeadersVisible = false;
            this.gridCPmaplog.AllowUserToAddRows = false;
            this.gridCPmaplog.ReadOnly = true;
            this.gridCPmaplog.Visible = false;
            DataGridViewTextBoxColumn[] logColumns = { ID, MODE, DataOra, Latitude, Longitude, AntDir, GroundHeight, cplist };
            string[] logTitles = { "ID", "MODE", "UTC", "Latitude", "Longitude", "Ant Dir", "Ground H", "CP (dBm)" };
            string[] logNames = { "ID", "MODE", "DataOra", "Latitude", "Longitude", "AntDir", "GroundHeight", "cplist" };
            int[] logWidths = { 30, 40, 120, 76, 76, 50, 60, 200 };
            for (int i = 0; i < logColumns.Length; i++)
            {
                logColumns[i].HeaderText = logTitles[i];
                logColumns[i].Name = logNames[i];
                logColumns[i].Width = logWidths[i];
            }
            this.gridCPmaplog.Columns.AddRange(logColumns);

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
            this.panel2.Size = new Size(116, 64);
            this.lblParamName.Location = new Point(0, 0);
            this.lblParamName.Size = new Size(116, 20);
            this.lblParamName.Click += new System.EventHandler(this.lblParamName_Click);
            this.txtParamEdit.Location = new Point(0, 22);
            this.txtParamEdit.Size = new Size(116, 20);
            this.panel2.Controls.Add(this.lblParamName);
            this.panel2.Controls.Add(this.txtParamEdit);
            this.panel1.Controls.Add(this.labelMM);
            this.panel1.Controls.AddRange(softKeys);
            this.panel1.Controls.Add(this.panel2);

            // Bottom strip: logo and product name (placed by LoadLogo), status and battery.
            this.pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            this.label1.AutoSize = true;
            this.lblDataSerial.Location = new Point(200, 446);
            this.lblDataSerial.Size = new Size(200, 14);
            this.lblTIMER.Location = new Point(200, 462);
            this.lblTIMER.Size = new Size(200, 14);
            this.lblCpu.Location = new Point(420, 462);
            this.lblCpu.Size = new Size(120, 14);
            this.pictureBoxKeyboard.Location = new Point(560, 446);
            this.pictureBoxKeyboard.Size = new Size(30, 20);
            this.pictureBoxKeyboard.BackgroundImage = Resource1.keyboard;
            this.pictureBoxKeyboard.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBoxKeyboard.Visible = false;
            this.pictureBoxKeyboard.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureCharge.Location = new Point(596, 448);
            this.pictureCharge.Size = new Size(16, 16);
            this.pictureCharge.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureCharge.Visible = false;
            this.pictureBatt.Location = new Point(614, 448);
            this.pictureBatt.Size = new Size(30, 16);
            this.pictureBatt.BackgroundImageLayout = ImageLayout.Stretch;
            this.labelLevelBatt.Location = new Point(644, 450);
            this.labelLevelBatt.Size = new Size(34, 14);
            this.labelLevelBatt.Visible = false;

            // Debug texts, shown only by the debug functions.
            this.txtDebug.Location = new Point(17, 330);
            this.txtDebug.Size = new Size(654, 100);
            this.txtDebug.Multiline = true;
            this.txtDebug.Visible = false;
            this.textBox1.Location = new Point(17, 330);
            this.textBox1.Size = new Size(654, 100);
            this.textBox1.Multiline = true;
            this.textBox1.Visible = false;

            // timer1: battery and CPU load once Form1_Load has run; timer2: the GPS receiver and
            // the log, from the start.
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.timer2.Interval = 500;
            this.timer2.Enabled = true;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);

            this.ClientSize = new Size(800, 480);
            this.Controls.AddRange(headerKeys);
            this.Controls.AddRange(plotLabels);
            this.Controls.Add(this.lblVEMseriale);
            this.Controls.Add(this.zoomPlusScan);
            this.Controls.Add(this.lblCHstart);
            this.Controls.Add(this.lblCH);
            this.Controls.Add(this.lblCHstop);
            this.Controls.Add(this.txtDebug);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.plotter_scan);
            this.Controls.Add(this.panelGPSinfo);
            this.Controls.Add(this.gridCPmap);
            this.Controls.Add(this.gridCPmaplog);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblDataSerial);
            this.Controls.Add(this.lblTIMER);
            this.Controls.Add(this.lblCpu);
            this.Controls.Add(this.pictureBoxKeyboard);
            this.Controls.Add(this.pictureCharge);
            this.Controls.Add(this.pictureBatt);
            this.Controls.Add(this.labelLevelBatt);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.Manual;
            this.KeyPreview = true;
            this.Text = "GPS Map";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.KeyDown += new KeyEventHandler(this.Form1_KeyDown);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.gridCPmap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCPmaplog)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
