/*
 * Sets positions, sizes, fonts, texts and click handlers for controls on the GPS-map and
 * power-meter tabs, title and command panels.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Drawing;
using System.Net.Sockets;
using System.Threading;
using System.Xml.XPath;
namespace VectorAssistant
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// The resource manager supplies the embedded images that GetObject reads below.
        /// </summary>
        private void InitializeComponentPart5()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.lblGPSm2_2b.Size = new System.Drawing.Size(85, 24);
            this.lblGPSm2_2b.TabIndex = 175;
            this.lblGPSm2_2b.Text = "Seconds";
            // 
            // lblGPSm2_1b
            // 
            this.lblGPSm2_1b.AutoSize = true;
            this.lblGPSm2_1b.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm2_1b.Location = new System.Drawing.Point(553, 56);
            this.lblGPSm2_1b.Name = "lblGPSm2_1b";
            this.lblGPSm2_1b.Size = new System.Drawing.Size(76, 24);
            this.lblGPSm2_1b.TabIndex = 174;
            this.lblGPSm2_1b.Text = "Minutes";
            // 
            // txtFreqGPSmap2
            // 
            this.txtFreqGPSmap2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFreqGPSmap2.Location = new System.Drawing.Point(413, 134);
            this.txtFreqGPSmap2.Name = "txtFreqGPSmap2";
            this.txtFreqGPSmap2.Size = new System.Drawing.Size(137, 26);
            this.txtFreqGPSmap2.TabIndex = 173;
            // 
            // txtMinGPSm
            // 
            this.txtMinGPSm.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMinGPSm.Location = new System.Drawing.Point(475, 56);
            this.txtMinGPSm.Name = "txtMinGPSm";
            this.txtMinGPSm.ReadOnly = true;
            this.txtMinGPSm.Size = new System.Drawing.Size(47, 29);
            this.txtMinGPSm.TabIndex = 169;
            this.txtMinGPSm.Text = "30";
            // 
            // lblGPSm2_4
            // 
            this.lblGPSm2_4.AutoSize = true;
            this.lblGPSm2_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm2_4.Location = new System.Drawing.Point(57, 196);
            this.lblGPSm2_4.Name = "lblGPSm2_4";
            this.lblGPSm2_4.Size = new System.Drawing.Size(347, 24);
            this.lblGPSm2_4.TabIndex = 166;
            this.lblGPSm2_4.Text = "Start Field strength + GPS Pos for Logfile";
            // 
            // lblGPSm2_0
            // 
            this.lblGPSm2_0.AutoSize = true;
            this.lblGPSm2_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm2_0.Location = new System.Drawing.Point(10, 8);
            this.lblGPSm2_0.Name = "lblGPSm2_0";
            this.lblGPSm2_0.Size = new System.Drawing.Size(622, 25);
            this.lblGPSm2_0.TabIndex = 165;
            this.lblGPSm2_0.Text = "Signal strenght Measurement + GPS Pos for Google Maps";
            // 
            // txtSecGPSm
            // 
            this.txtSecGPSm.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSecGPSm.Location = new System.Drawing.Point(475, 93);
            this.txtSecGPSm.Name = "txtSecGPSm";
            this.txtSecGPSm.ReadOnly = true;
            this.txtSecGPSm.Size = new System.Drawing.Size(47, 29);
            this.txtSecGPSm.TabIndex = 162;
            this.txtSecGPSm.Text = "20";
            // 
            // lblGPSm2_3
            // 
            this.lblGPSm2_3.AutoSize = true;
            this.lblGPSm2_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm2_3.Location = new System.Drawing.Point(29, 136);
            this.lblGPSm2_3.Name = "lblGPSm2_3";
            this.lblGPSm2_3.Size = new System.Drawing.Size(375, 24);
            this.lblGPSm2_3.TabIndex = 161;
            this.lblGPSm2_3.Text = "Set Frequency to measure the field strength";
            // 
            // lblGPSm2_1
            // 
            this.lblGPSm2_1.AutoSize = true;
            this.lblGPSm2_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm2_1.Location = new System.Drawing.Point(LEN_SA_CMD, 61);
            this.lblGPSm2_1.Name = "lblGPSm2_1";
            this.lblGPSm2_1.Size = new System.Drawing.Size(100, 24);
            this.lblGPSm2_1.TabIndex = 160;
            this.lblGPSm2_1.Text = "Test Timer";
            // 
            // lblGPSm2_2
            // 
            this.lblGPSm2_2.AutoSize = true;
            this.lblGPSm2_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm2_2.Location = new System.Drawing.Point(LEN_SA_CMD, 95);
            this.lblGPSm2_2.Name = "lblGPSm2_2";
            this.lblGPSm2_2.Size = new System.Drawing.Size(96, 24);
            this.lblGPSm2_2.TabIndex = 159;
            this.lblGPSm2_2.Text = "Log Timer";
            // 
            // GO_GPSmap
            // 
            this.GO_GPSmap.Image = ((System.Drawing.Image)(resources.GetObject("GO_GPSmap.Image")));
            this.GO_GPSmap.Location = new System.Drawing.Point(557, 175);
            this.GO_GPSmap.Name = "GO_GPSmap";
            this.GO_GPSmap.Size = new System.Drawing.Size(95, 61);
            this.GO_GPSmap.TabIndex = 172;
            this.GO_GPSmap.TabStop = false;
            this.GO_GPSmap.Click += new System.EventHandler(this.GO_GPSmap_Click);
            // 
            // btnBack_GPSmap2
            // 
            this.btnBack_GPSmap2.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_GPSmap2.Location = new System.Drawing.Point(557, 245);
            this.btnBack_GPSmap2.Name = "btnBack_GPSmap2";
            this.btnBack_GPSmap2.Size = new System.Drawing.Size(74, 49);
            this.btnBack_GPSmap2.TabIndex = 168;
            this.btnBack_GPSmap2.TabStop = false;
            this.btnBack_GPSmap2.Click += new System.EventHandler(this.btnBack_GPSmap2_Click);
            // 
            // lbl_pm0
            // 
            this.lbl_pm0.Controls.Add(this.labelWaitPM);
            this.lbl_pm0.Controls.Add(this.btnBack_PM0);
            this.lbl_pm0.Controls.Add(this.lbl_pm0_b);
            this.lbl_pm0.Controls.Add(this.lbl_pm0_c);
            this.lbl_pm0.Controls.Add(this.lbl_pm0_a);
            this.lbl_pm0.Controls.Add(this.lbl_pm0_0);
            this.lbl_pm0.Controls.Add(this.btnLoadPreset_PM);
            this.lbl_pm0.Controls.Add(this.btnGO_PM0);
            this.lbl_pm0.Location = new System.Drawing.Point(4, 22);
            this.lbl_pm0.Name = "lbl_pm0";
            this.lbl_pm0.Size = new System.Drawing.Size(712, 324);
            this.lbl_pm0.TabIndex = 25;
            this.lbl_pm0.Text = "PM_0";
            this.lbl_pm0.UseVisualStyleBackColor = true;
            // 
            // labelWaitPM
            // 
            this.labelWaitPM.AutoSize = true;
            this.labelWaitPM.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWaitPM.ForeColor = System.Drawing.Color.Red;
            this.labelWaitPM.Location = new System.Drawing.Point(318, 66);
            this.labelWaitPM.Name = "labelWaitPM";
            this.labelWaitPM.Size = new System.Drawing.Size(49, 20);
            this.labelWaitPM.TabIndex = 63;
            this.labelWaitPM.Text = "wait...";
            // 
            // btnBack_PM0
            // 
            this.btnBack_PM0.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_PM0.Location = new System.Drawing.Point(557, 245);
            this.btnBack_PM0.Name = "btnBack_PM0";
            this.btnBack_PM0.Size = new System.Drawing.Size(76, 49);
            this.btnBack_PM0.TabIndex = 38;
            this.btnBack_PM0.TabStop = false;
            this.btnBack_PM0.Click += new System.EventHandler(this.btnBack_PM0_Click);
            // 
            // lbl_pm0_b
            // 
            this.lbl_pm0_b.AutoSize = true;
            this.lbl_pm0_b.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm0_b.Location = new System.Drawing.Point(89, 114);
            this.lbl_pm0_b.Name = "lbl_pm0_b";
            this.lbl_pm0_b.Size = new System.Drawing.Size(125, 24);
            this.lbl_pm0_b.TabIndex = 36;
            this.lbl_pm0_b.Text = "Load a Preset";
            // 
            // lbl_pm0_c
            // 
            this.lbl_pm0_c.AutoSize = true;
            this.lbl_pm0_c.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm0_c.Location = new System.Drawing.Point(89, 183);
            this.lbl_pm0_c.Name = "lbl_pm0_c";
            this.lbl_pm0_c.Size = new System.Drawing.Size(185, 24);
            this.lbl_pm0_c.TabIndex = 37;
            this.lbl_pm0_c.Text = "Manual configuration";
            // 
            // lbl_pm0_a
            // 
            this.lbl_pm0_a.AutoSize = true;
            this.lbl_pm0_a.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm0_a.Location = new System.Drawing.Point(11, 49);
            this.lbl_pm0_a.Name = "lbl_pm0_a";
            this.lbl_pm0_a.Size = new System.Drawing.Size(164, 24);
            this.lbl_pm0_a.TabIndex = 33;
            this.lbl_pm0_a.Text = "Choose an option:";
            // 
            // lbl_pm0_0
            // 
            this.lbl_pm0_0.AutoSize = true;
            this.lbl_pm0_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm0_0.Location = new System.Drawing.Point(8, 10);
            this.lbl_pm0_0.Name = "lbl_pm0_0";
            this.lbl_pm0_0.Size = new System.Drawing.Size(475, 25);
            this.lbl_pm0_0.TabIndex = LEN_SA_CMD;
            this.lbl_pm0_0.Text = "Power Measurement (Power Meter required)";
            // 
            // btnLoadPreset_PM
            // 
            this.btnLoadPreset_PM.Image = global::VectorAssistant.Resource1.Btnimg_h;
            this.btnLoadPreset_PM.Location = new System.Drawing.Point(528, 89);
            this.btnLoadPreset_PM.Name = "btnLoadPreset_PM";
            this.btnLoadPreset_PM.Size = new System.Drawing.Size(95, 61);
            this.btnLoadPreset_PM.TabIndex = 34;
            this.btnLoadPreset_PM.TabStop = false;
            this.btnLoadPreset_PM.Click += new System.EventHandler(this.btnLoadPreset_PM_Click);
            // 
            // btnGO_PM0
            // 
            this.btnGO_PM0.Image = global::VectorAssistant.Resource1.Btnimg;
            this.btnGO_PM0.Location = new System.Drawing.Point(528, 156);
            this.btnGO_PM0.Name = "btnGO_PM0";
            this.btnGO_PM0.Size = new System.Drawing.Size(95, 61);
            this.btnGO_PM0.TabIndex = 35;
            this.btnGO_PM0.TabStop = false;
            this.btnGO_PM0.Click += new System.EventHandler(this.btnGO_PM0_Click);
            // 
            // tabPM_1
            // 
            this.tabPM_1.Controls.Add(this.btnBack_PM1);
            this.tabPM_1.Controls.Add(this.btnNext_PM1);
            this.tabPM_1.Controls.Add(this.lbl_pmmhz);
            this.tabPM_1.Controls.Add(this.txt_freqPM);
            this.tabPM_1.Controls.Add(this.lbl_pm1_b);
            this.tabPM_1.Controls.Add(this.lbl_timediv);
            this.tabPM_1.Controls.Add(this.txtPM_time);
            this.tabPM_1.Controls.Add(this.lbl_pmscale_c);
            this.tabPM_1.Controls.Add(this.lbl_pm1_e);
            this.tabPM_1.Controls.Add(this.lbl_pmwatt);
            this.tabPM_1.Controls.Add(this.txtPM_Watt);
            this.tabPM_1.Controls.Add(this.lbl_pmscale_a);
            this.tabPM_1.Controls.Add(this.lbl_pmdbm);
            this.tabPM_1.Controls.Add(this.txtPM_dBm);
            this.tabPM_1.Controls.Add(this.lbl_pmscale_b);
            this.tabPM_1.Controls.Add(this.lbl_pm1_c);
            this.tabPM_1.Controls.Add(this.lbl_pm1_d);
            this.tabPM_1.Controls.Add(this.lbl_pm1_0);
            this.tabPM_1.Controls.Add(this.check_dBm);
            this.tabPM_1.Controls.Add(this.check_Watt);
            this.tabPM_1.Controls.Add(this.btn_time_r);
            this.tabPM_1.Controls.Add(this.btn_time_l);
            this.tabPM_1.Controls.Add(this.btn_Watt_r);
            this.tabPM_1.Controls.Add(this.btn_Watt_l);
            this.tabPM_1.Controls.Add(this.btn_dBm_r);
            this.tabPM_1.Controls.Add(this.btn_dBm_l);
            this.tabPM_1.Location = new System.Drawing.Point(4, 22);
            this.tabPM_1.Name = "tabPM_1";
            this.tabPM_1.Size = new System.Drawing.Size(712, 324);
            this.tabPM_1.TabIndex = 26;
            this.tabPM_1.Text = "PM_1";
            this.tabPM_1.UseVisualStyleBackColor = true;
            // 
            // btnBack_PM1
            // 
            this.btnBack_PM1.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_PM1.Location = new System.Drawing.Point(557, 245);
            this.btnBack_PM1.Name = "btnBack_PM1";
            this.btnBack_PM1.Size = new System.Drawing.Size(74, 49);
            this.btnBack_PM1.TabIndex = 239;
            this.btnBack_PM1.TabStop = false;
            this.btnBack_PM1.Click += new System.EventHandler(this.btnBack_PM1_Click);
            // 
            // btnNext_PM1
            // 
            this.btnNext_PM1.Image = global::VectorAssistant.Resource1.Next;
            this.btnNext_PM1.Location = new System.Drawing.Point(633, 245);
            this.btnNext_PM1.Name = "btnNext_PM1";
            this.btnNext_PM1.Size = new System.Drawing.Size(74, 49);
            this.btnNext_PM1.TabIndex = 238;
            this.btnNext_PM1.TabStop = false;
            this.btnNext_PM1.Click += new System.EventHandler(this.btnNext_PM1_Click);
            // 
            // lbl_pmmhz
            // 
            this.lbl_pmmhz.AutoSize = true;
            this.lbl_pmmhz.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pmmhz.Location = new System.Drawing.Point(541, 70);
            this.lbl_pmmhz.Name = "lbl_pmmhz";
            this.lbl_pmmhz.Size = new System.Drawing.Size(49, 24);
            this.lbl_pmmhz.TabIndex = 237;
            this.lbl_pmmhz.Text = "MHz";
            // 
            // txt_freqPM
            // 
            this.txt_freqPM.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_freqPM.Location = new System.Drawing.Point(333, 70);
            this.txt_freqPM.Name = "txt_freqPM";
            this.txt_freqPM.Size = new System.Drawing.Size(197, 26);
            this.txt_freqPM.TabIndex = 236;
            // 
            // lbl_pm1_b
            // 
            this.lbl_pm1_b.AutoSize = true;
            this.lbl_pm1_b.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm1_b.Location = new System.Drawing.Point(27, 70);
            this.lbl_pm1_b.Name = "lbl_pm1_b";
            this.lbl_pm1_b.Size = new System.Drawing.Size(134, 24);
            this.lbl_pm1_b.TabIndex = 235;
            this.lbl_pm1_b.Text = "Set Frequency";
            // 
            // lbl_timediv
            // 
            this.lbl_timediv.AutoSize = true;
            this.lbl_timediv.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_timediv.Location = new System.Drawing.Point(559, 186);
            this.lbl_timediv.Name = "lbl_timediv";
            this.lbl_timediv.Size = new System.Drawing.Size(64, 24);
            this.lbl_timediv.TabIndex = 232;
            this.lbl_timediv.Text = "ms/div";
            // 
            // txtPM_time
            // 
            this.txtPM_time.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPM_time.Location = new System.Drawing.Point(468, 183);
            this.txtPM_time.Name = "txtPM_time";
            this.txtPM_time.ReadOnly = true;
            this.txtPM_time.Size = new System.Drawing.Size(62, 29);
            this.txtPM_time.TabIndex = 231;
            this.txtPM_time.Text = "100";
            this.txtPM_time.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lbl_pmscale_c
            // 
            this.lbl_pmscale_c.AutoSize = true;
            this.lbl_pmscale_c.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pmscale_c.Location = new System.Drawing.Point(390, 186);
            this.lbl_pmscale_c.Name = "lbl_pmscale_c";
            this.lbl_pmscale_c.Size = new System.Drawing.Size(54, 24);
            this.lbl_pmscale_c.TabIndex = 230;
            this.lbl_pmscale_c.Text = "scale";
            // 
            // lbl_pm1_e
            // 
            this.lbl_pm1_e.AutoSize = true;
            this.lbl_pm1_e.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm1_e.Location = new System.Drawing.Point(27, 186);
            this.lbl_pm1_e.Name = "lbl_pm1_e";
            this.lbl_pm1_e.Size = new System.Drawing.Size(260, 24);
            this.lbl_pm1_e.TabIndex = 229;
            this.lbl_pm1_e.Text = "Time axes (horizontal scaling)";
            // 
            // lbl_pmwatt
            // 
            this.lbl_pmwatt.AutoSize = true;
            this.lbl_pmwatt.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pmwatt.Location = new System.Drawing.Point(558, 110);
            this.lbl_pmwatt.Name = "lbl_pmwatt";
            this.lbl_pmwatt.Size = new System.Drawing.Size(46, 24);
            this.lbl_pmwatt.TabIndex = 224;
            this.lbl_pmwatt.Text = "Watt";
            // 
            // txtPM_Watt
            // 
            this.txtPM_Watt.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPM_Watt.Location = new System.Drawing.Point(468, 108);
            this.txtPM_Watt.Name = "txtPM_Watt";
            this.txtPM_Watt.ReadOnly = true;
            this.txtPM_Watt.Size = new System.Drawing.Size(62, 29);
            this.txtPM_Watt.TabIndex = 223;
            this.txtPM_Watt.Text = "10";
            this.txtPM_Watt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lbl_pmscale_a
            // 
            this.lbl_pmscale_a.AutoSize = true;
            this.lbl_pmscale_a.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pmscale_a.Location = new System.Drawing.Point(390, 111);
            this.lbl_pmscale_a.Name = "lbl_pmscale_a";
            this.lbl_pmscale_a.Size = new System.Drawing.Size(54, 24);
            this.lbl_pmscale_a.TabIndex = 222;
            this.lbl_pmscale_a.Text = "scale";
            // 
            // lbl_pmdbm
            // 
            this.lbl_pmdbm.AutoSize = true;
            this.lbl_pmdbm.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pmdbm.Location = new System.Drawing.Point(558, 147);
            this.lbl_pmdbm.Name = "lbl_pmdbm";
            this.lbl_pmdbm.Size = new System.Drawing.Size(49, 24);
            this.lbl_pmdbm.TabIndex = 221;
            this.lbl_pmdbm.Text = "dBm";
            // 
            // txtPM_dBm
            // 
            this.txtPM_dBm.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPM_dBm.Location = new System.Drawing.Point(468, 144);
            this.txtPM_dBm.Name = "txtPM_dBm";
            this.txtPM_dBm.ReadOnly = true;
            this.txtPM_dBm.Size = new System.Drawing.Size(62, 29);
            this.txtPM_dBm.TabIndex = 220;
            this.txtPM_dBm.Text = "0";
            this.txtPM_dBm.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lbl_pmscale_b
            // 
            this.lbl_pmscale_b.AutoSize = true;
            this.lbl_pmscale_b.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pmscale_b.Location = new System.Drawing.Point(389, 147);
            this.lbl_pmscale_b.Name = "lbl_pmscale_b";
            this.lbl_pmscale_b.Size = new System.Drawing.Size(54, 24);
            this.lbl_pmscale_b.TabIndex = 219;
            this.lbl_pmscale_b.Text = "scale";
            // 
            // lbl_pm1_c
            // 
            this.lbl_pm1_c.AutoSize = true;
            this.lbl_pm1_c.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm1_c.Location = new System.Drawing.Point(27, 111);
            this.lbl_pm1_c.Name = "lbl_pm1_c";
            this.lbl_pm1_c.Size = new System.Drawing.Size(225, 24);
            this.lbl_pm1_c.TabIndex = 215;
            this.lbl_pm1_c.Text = "Power measurament Watt";
            // 
            // lbl_pm1_d
            // 
            this.lbl_pm1_d.AutoSize = true;
            this.lbl_pm1_d.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm1_d.Location = new System.Drawing.Point(27, 146);
            this.lbl_pm1_d.Name = "lbl_pm1_d";
            this.lbl_pm1_d.Size = new System.Drawing.Size(228, 24);
            this.lbl_pm1_d.TabIndex = 214;
            this.lbl_pm1_d.Text = "Power measurament dBm";
            // 
            // lbl_pm1_0
            // 
            this.lbl_pm1_0.AutoSize = true;
            this.lbl_pm1_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm1_0.Location = new System.Drawing.Point(6, 10);
            this.lbl_pm1_0.Name = "lbl_pm1_0";
            this.lbl_pm1_0.Size = new System.Drawing.Size(226, 25);
            this.lbl_pm1_0.TabIndex = 213;
            this.lbl_pm1_0.Text = "Power Measurement";
            // 
            // check_dBm
            // 
            this.check_dBm.Image = global::VectorAssistant.Resource1.dot_off;
            this.check_dBm.Location = new System.Drawing.Point(333, 146);
            this.check_dBm.Name = "check_dBm";
            this.check_dBm.Size = new System.Drawing.Size(36, 33);
            this.check_dBm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.check_dBm.TabIndex = 217;
            this.check_dBm.TabStop = false;
            this.check_dBm.Click += new System.EventHandler(this.check_dBm_Click);
            // 
            // check_Watt
            // 
            this.check_Watt.Image = global::VectorAssistant.Resource1.dot_on;
            this.check_Watt.Location = new System.Drawing.Point(333, 111);
            this.check_Watt.Name = "check_Watt";
            this.check_Watt.Size = new System.Drawing.Size(36, 33);
            this.check_Watt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.check_Watt.TabIndex = 216;
            this.check_Watt.TabStop = false;
            this.check_Watt.Click += new System.EventHandler(this.check_Watt_Click);
            // 
            // tabPM_2
            // 
            this.tabPM_2.Controls.Add(this.txt_TrigDir);
            this.tabPM_2.Controls.Add(this.lbl_pm2_l);
            this.tabPM_2.Controls.Add(this.lbl_pm2_m);
            this.tabPM_2.Controls.Add(this.txt_trigLev);
            this.tabPM_2.Controls.Add(this.lbl_pm2_i);
            this.tabPM_2.Controls.Add(this.lbl_pm2_d);
            this.tabPM_2.Controls.Add(this.lbl_pm2_h);
            this.tabPM_2.Controls.Add(this.lbl_pm2_f);
            this.tabPM_2.Controls.Add(this.lbl_pm2_g);
            this.tabPM_2.Controls.Add(this.lbl_pm2_a);
            this.tabPM_2.Controls.Add(this.lbl_pm2_e);
            this.tabPM_2.Controls.Add(this.lbl_pm2_b);
            this.tabPM_2.Controls.Add(this.lbl_pm2_c);
            this.tabPM_2.Controls.Add(this.lbl_pm2_0);
            this.tabPM_2.Controls.Add(this.check_Min);
            this.tabPM_2.Controls.Add(this.check_Normal);
            this.tabPM_2.Controls.Add(this.check_Single);
            this.tabPM_2.Controls.Add(this.check_Continue);
            this.tabPM_2.Controls.Add(this.check_peak);
            this.tabPM_2.Controls.Add(this.check_Avg);
            this.tabPM_2.Controls.Add(this.btnBack_PM2);
            this.tabPM_2.Controls.Add(this.btnNext_PM2);
            this.tabPM_2.Controls.Add(this.btn_trigdir_r);
            this.tabPM_2.Controls.Add(this.btn_trigdir_l);
            this.tabPM_2.Controls.Add(this.btn_triglev_r);
            this.tabPM_2.Controls.Add(this.btn_triglev_l);
            this.tabPM_2.Location = new System.Drawing.Point(4, 22);
            this.tabPM_2.Name = "tabPM_2";
            this.tabPM_2.Size = new System.Drawing.Size(712, 324);
            this.tabPM_2.TabIndex = 27;
            this.tabPM_2.Text = "PM_2";
            this.tabPM_2.UseVisualStyleBackColor = true;
            // 
            // txt_TrigDir
            // 
            this.txt_TrigDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_TrigDir.Location = new System.Drawing.Point(487, 219);
            this.txt_TrigDir.Name = "txt_TrigDir";
            this.txt_TrigDir.ReadOnly = true;
            this.txt_TrigDir.Size = new System.Drawing.Size(56, 29);
            this.txt_TrigDir.TabIndex = 235;
            this.txt_TrigDir.Text = "Down";
            this.txt_TrigDir.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lbl_pm2_l
            // 
            this.lbl_pm2_l.AutoSize = true;
            this.lbl_pm2_l.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm2_l.Location = new System.Drawing.Point(299, 222);
            this.lbl_pm2_l.Name = "lbl_pm2_l";
            this.lbl_pm2_l.Size = new System.Drawing.Size(71, 24);
            this.lbl_pm2_l.TabIndex = 234;
            this.lbl_pm2_l.Text = "Trig Dir";
            // 
            // lbl_pm2_m
            // 
            this.lbl_pm2_m.AutoSize = true;
            this.lbl_pm2_m.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm2_m.Location = new System.Drawing.Point(572, 191);
            this.lbl_pm2_m.Name = "lbl_pm2_m";
            this.lbl_pm2_m.Size = new System.Drawing.Size(49, 24);
            this.lbl_pm2_m.TabIndex = 231;
            this.lbl_pm2_m.Text = "dBm";
            // 
            // txt_trigLev
            // 
            this.txt_trigLev.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_trigLev.Location = new System.Drawing.Point(487, 186);
            this.txt_trigLev.Name = "txt_trigLev";
            this.txt_trigLev.Size = new System.Drawing.Size(56, 29);
            this.txt_trigLev.TabIndex = 230;
            this.txt_trigLev.Text = "0.0";
            this.txt_trigLev.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lbl_pm2_i
            // 
            this.lbl_pm2_i.AutoSize = true;
            this.lbl_pm2_i.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm2_i.Location = new System.Drawing.Point(299, 186);
            this.lbl_pm2_i.Name = "lbl_pm2_i";
            this.lbl_pm2_i.Size = new System.Drawing.Size(93, 24);
            this.lbl_pm2_i.TabIndex = 229;
            this.lbl_pm2_i.Text = "Trig Level";
            // 
            // lbl_pm2_d
            // 
            this.lbl_pm2_d.AutoSize = true;
            this.lbl_pm2_d.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm2_d.Location = new System.Drawing.Point(LEN_SA_CMD, 127);
            this.lbl_pm2_d.Name = "lbl_pm2_d";
            this.lbl_pm2_d.Size = new System.Drawing.Size(100, 24);
            this.lbl_pm2_d.TabIndex = 219;
            this.lbl_pm2_d.Text = "Min Power";
            // 
            // lbl_pm2_h
            // 
            this.lbl_pm2_h.AutoSize = true;
            this.lbl_pm2_h.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm2_h.Location = new System.Drawing.Point(LEN_SA_CMD, 255);
            this.lbl_pm2_h.Name = "lbl_pm2_h";
            this.lbl_pm2_h.Size = new System.Drawing.Size(166, 24);
            this.lbl_pm2_h.TabIndex = 217;
            this.lbl_pm2_h.Text = "Standard/Continue";
            // 
            // lbl_pm2_f
            // 
            this.lbl_pm2_f.AutoSize = true;
            this.lbl_pm2_f.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm2_f.Location = new System.Drawing.Point(LEN_SA_CMD, 183);
            this.lbl_pm2_f.Name = "lbl_pm2_f";
            this.lbl_pm2_f.Size = new System.Drawing.Size(71, 24);
            this.lbl_pm2_f.TabIndex = 214;
            this.lbl_pm2_f.Text = "Normal";
            // 
            // lbl_pm2_g
            // 
            this.lbl_pm2_g.AutoSize = true;
            this.lbl_pm2_g.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm2_g.Location = new System.Drawing.Point(LEN_SA_CMD, 219);
            this.lbl_pm2_g.Name = "lbl_pm2_g";
            this.lbl_pm2_g.Size = new System.Drawing.Size(63, 24);
            this.lbl_pm2_g.TabIndex = 213;
            this.lbl_pm2_g.Text = "Single";
            // 
            // lbl_pm2_a
            // 
            this.lbl_pm2_a.AutoSize = true;
            this.lbl_pm2_a.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm2_a.Location = new System.Drawing.Point(LEN_SA_CMD, 33);
            this.lbl_pm2_a.Name = "lbl_pm2_a";
            this.lbl_pm2_a.Size = new System.Drawing.Size(198, 24);
            this.lbl_pm2_a.TabIndex = 212;
            this.lbl_pm2_a.Text = "Select value dispayed:";
            // 
            // lbl_pm2_e
            // 
            this.lbl_pm2_e.AutoSize = true;
            this.lbl_pm2_e.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm2_e.Location = new System.Drawing.Point(LEN_SA_CMD, 159);
            this.lbl_pm2_e.Name = "lbl_pm2_e";
            this.lbl_pm2_e.Size = new System.Drawing.Size(242, 24);
            this.lbl_pm2_e.TabIndex = 209;
            this.lbl_pm2_e.Text = "Select Measurement mode:";
            // 
            // lbl_pm2_b
            // 
            this.lbl_pm2_b.AutoSize = true;
            this.lbl_pm2_b.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm2_b.Location = new System.Drawing.Point(LEN_SA_CMD, 57);
            this.lbl_pm2_b.Name = "lbl_pm2_b";
            this.lbl_pm2_b.Size = new System.Drawing.Size(140, 24);
            this.lbl_pm2_b.TabIndex = 208;
            this.lbl_pm2_b.Text = "Average Power";
            // 
            // lbl_pm2_c
            // 
            this.lbl_pm2_c.AutoSize = true;
            this.lbl_pm2_c.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm2_c.Location = new System.Drawing.Point(LEN_SA_CMD, 92);
            this.lbl_pm2_c.Name = "lbl_pm2_c";
            this.lbl_pm2_c.Size = new System.Drawing.Size(105, 24);
            this.lbl_pm2_c.TabIndex = 207;
            this.lbl_pm2_c.Text = "Max Power";
            // 
            // lbl_pm2_0
            // 
            this.lbl_pm2_0.AutoSize = true;
            this.lbl_pm2_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm2_0.Location = new System.Drawing.Point(8, 10);
            this.lbl_pm2_0.Name = "lbl_pm2_0";
            this.lbl_pm2_0.Size = new System.Drawing.Size(226, 25);
            this.lbl_pm2_0.TabIndex = 206;
            this.lbl_pm2_0.Text = "Power Measurement";
            // 
            // check_Min
            // 
            this.check_Min.Image = global::VectorAssistant.Resource1.dot_on;
            this.check_Min.Location = new System.Drawing.Point(257, 127);
            this.check_Min.Name = "check_Min";
            this.check_Min.Size = new System.Drawing.Size(36, 33);
            this.check_Min.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.check_Min.TabIndex = 220;
            this.check_Min.TabStop = false;
            this.check_Min.Click += new System.EventHandler(this.check_Min_Click);
            // 
            // check_Normal
            // 
            this.check_Normal.Image = global::VectorAssistant.Resource1.dot_off;
            this.check_Normal.Location = new System.Drawing.Point(257, 183);
            this.check_Normal.Name = "check_Normal";
            this.check_Normal.Size = new System.Drawing.Size(36, 33);
            this.check_Normal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.check_Normal.TabIndex = 218;
            this.check_Normal.TabStop = false;
            this.check_Normal.Click += new System.EventHandler(this.check_Normal_Click);
            // 
            // check_Single
            // 
            this.check_Single.Image = global::VectorAssistant.Resource1.dot_off;
            this.check_Single.Location = new System.Drawing.Point(257, 218);
            this.check_Single.Name = "check_Single";
            this.check_Single.Size = new System.Drawing.Size(36, 33);
            this.check_Single.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.check_Single.TabIndex = 216;
            this.check_Single.TabStop = false;
            this.check_Single.Click += new System.EventHandler(this.check_Single_Click);
            // 
            // check_Continue
            // 
            this.check_Continue.Image = global::VectorAssistant.Resource1.dot_on;
            this.check_Continue.Location = new System.Drawing.Point(257, 254);
            this.check_Continue.Name = "check_Continue";
            this.check_Continue.Size = new System.Drawing.Size(36, 33);
            this.check_Continue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.check_Continue.TabIndex = 215;
            this.check_Continue.TabStop = false;
            this.check_Continue.Click += new System.EventHandler(this.check_Continue_Click);
            // 
            // check_peak
            // 
            this.check_peak.Image = global::VectorAssistant.Resource1.dot_on;
            this.check_peak.Location = new System.Drawing.Point(257, 92);
            this.check_peak.Name = "check_peak";
            this.check_peak.Size = new System.Drawing.Size(36, 33);
            this.check_peak.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.check_peak.TabIndex = 211;
            this.check_peak.TabStop = false;
            this.check_peak.Click += new System.EventHandler(this.check_peak_Click);
            // 
            // check_Avg
            // 
            this.check_Avg.Image = global::VectorAssistant.Resource1.dot_on;
            this.check_Avg.Location = new System.Drawing.Point(257, 57);
            this.check_Avg.Name = "check_Avg";
            this.check_Avg.Size = new System.Drawing.Size(36, 33);
            this.check_Avg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.check_Avg.TabIndex = 210;
            this.check_Avg.TabStop = false;
            this.check_Avg.Click += new System.EventHandler(this.check_Avg_Click);
            // 
            // btnBack_PM2
            // 
            this.btnBack_PM2.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_PM2.Location = new System.Drawing.Point(557, 245);
            this.btnBack_PM2.Name = "btnBack_PM2";
            this.btnBack_PM2.Size = new System.Drawing.Size(74, 49);
            this.btnBack_PM2.TabIndex = 205;
            this.btnBack_PM2.TabStop = false;
            this.btnBack_PM2.Click += new System.EventHandler(this.btnBack_PM2_Click);
            // 
            // btnNext_PM2
            // 
            this.btnNext_PM2.Image = global::VectorAssistant.Resource1.Next;
            this.btnNext_PM2.Location = new System.Drawing.Point(633, 245);
            this.btnNext_PM2.Name = "btnNext_PM2";
            this.btnNext_PM2.Size = new System.Drawing.Size(74, 49);
            this.btnNext_PM2.TabIndex = 204;
            this.btnNext_PM2.TabStop = false;
            this.btnNext_PM2.Click += new System.EventHandler(this.btnNext_PM2_Click);
            // 
            // tabPM_3
            // 
            this.tabPM_3.Controls.Add(this.btnBack_PM3);
            this.tabPM_3.Controls.Add(this.lbl_pm3_f);
            this.tabPM_3.Controls.Add(this.lbl_pm_dB);
            this.tabPM_3.Controls.Add(this.txt_PMoffset);
            this.tabPM_3.Controls.Add(this.lbl_pm3_e);
            this.tabPM_3.Controls.Add(this.lbl_pm3_d);
            this.tabPM_3.Controls.Add(this.lbl_pm3_a);
            this.tabPM_3.Controls.Add(this.lbl_pm3_b);
            this.tabPM_3.Controls.Add(this.lbl_pm3_c);
            this.tabPM_3.Controls.Add(this.lbl_pm3_0);
            this.tabPM_3.Controls.Add(this.btnGOPM);
            this.tabPM_3.Controls.Add(this.check_PMMC);
            this.tabPM_3.Controls.Add(this.check_PMProtecs);
            this.tabPM_3.Controls.Add(this.btn_offsetPM_r);
            this.tabPM_3.Controls.Add(this.btn_offsetPM_l);
            this.tabPM_3.Location = new System.Drawing.Point(4, 22);
            this.tabPM_3.Name = "tabPM_3";
            this.tabPM_3.Size = new System.Drawing.Size(712, 324);
            this.tabPM_3.TabIndex = 28;
            this.tabPM_3.Text = "PM_3";
            this.tabPM_3.UseVisualStyleBackColor = true;
            // 
            // btnBack_PM3
            // 
            this.btnBack_PM3.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_PM3.Location = new System.Drawing.Point(557, 245);
            this.btnBack_PM3.Name = "btnBack_PM3";
            this.btnBack_PM3.Size = new System.Drawing.Size(74, 49);
            this.btnBack_PM3.TabIndex = 235;
            this.btnBack_PM3.TabStop = false;
            this.btnBack_PM3.Click += new System.EventHandler(this.btnBack_PM3_Click);
            // 
            // lbl_pm3_f
            // 
            this.lbl_pm3_f.AutoSize = true;
            this.lbl_pm3_f.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm3_f.Location = new System.Drawing.Point(37, 201);
            this.lbl_pm3_f.Name = "lbl_pm3_f";
            this.lbl_pm3_f.Size = new System.Drawing.Size(199, 24);
            this.lbl_pm3_f.TabIndex = 233;
            this.lbl_pm3_f.Text = "Start Power Meter Test";
            // 
            // lbl_pm_dB
            // 
            this.lbl_pm_dB.AutoSize = true;
            this.lbl_pm_dB.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm_dB.Location = new System.Drawing.Point(613, 153);
            this.lbl_pm_dB.Name = "lbl_pm_dB";
            this.lbl_pm_dB.Size = new System.Drawing.Size(33, 24);
            this.lbl_pm_dB.TabIndex = 230;
            this.lbl_pm_dB.Text = "dB";
            // 
            // txt_PMoffset
            // 
            this.txt_PMoffset.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_PMoffset.Location = new System.Drawing.Point(534, 152);
            this.txt_PMoffset.Name = "txt_PMoffset";
            this.txt_PMoffset.Size = new System.Drawing.Size(49, 29);
            this.txt_PMoffset.TabIndex = 229;
            this.txt_PMoffset.Text = "0.0";
            // 
            // lbl_pm3_e
            // 
            this.lbl_pm3_e.AutoSize = true;
            this.lbl_pm3_e.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm3_e.Location = new System.Drawing.Point(19, 152);
            this.lbl_pm3_e.Name = "lbl_pm3_e";
            this.lbl_pm3_e.Size = new System.Drawing.Size(330, 24);
            this.lbl_pm3_e.TabIndex = 220;
            this.lbl_pm3_e.Text = "Option: use an attenuator value (offset)";
            // 
            // lbl_pm3_d
            // 
            this.lbl_pm3_d.AutoSize = true;
            this.lbl_pm3_d.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm3_d.Location = new System.Drawing.Point(19, 128);
            this.lbl_pm3_d.Name = "lbl_pm3_d";
            this.lbl_pm3_d.Size = new System.Drawing.Size(389, 24);
            this.lbl_pm3_d.TabIndex = 219;
            this.lbl_pm3_d.Text = "Attenzione:  Observe max value performance";
            // 
            // lbl_pm3_a
            // 
            this.lbl_pm3_a.AutoSize = true;
            this.lbl_pm3_a.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm3_a.Location = new System.Drawing.Point(19, 36);
            this.lbl_pm3_a.Name = "lbl_pm3_a";
            this.lbl_pm3_a.Size = new System.Drawing.Size(261, 24);
            this.lbl_pm3_a.TabIndex = 218;
            this.lbl_pm3_a.Text = "Select measurement detector:";
            // 
            // lbl_pm3_b
            // 
            this.lbl_pm3_b.AutoSize = true;
            this.lbl_pm3_b.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm3_b.Location = new System.Drawing.Point(19, 63);
            this.lbl_pm3_b.Name = "lbl_pm3_b";
            this.lbl_pm3_b.Size = new System.Drawing.Size(218, 24);
            this.lbl_pm3_b.TabIndex = 215;
            this.lbl_pm3_b.Text = "PRO-TECS Power Meter";
            // 
            // lbl_pm3_c
            // 
            this.lbl_pm3_c.AutoSize = true;
            this.lbl_pm3_c.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm3_c.Location = new System.Drawing.Point(19, 93);
            this.lbl_pm3_c.Name = "lbl_pm3_c";
            this.lbl_pm3_c.Size = new System.Drawing.Size(224, 24);
            this.lbl_pm3_c.TabIndex = 214;
            this.lbl_pm3_c.Text = "Mini-Circuits Power Meter";
            // 
            // lbl_pm3_0
            // 
            this.lbl_pm3_0.AutoSize = true;
            this.lbl_pm3_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_pm3_0.Location = new System.Drawing.Point(10, 11);
            this.lbl_pm3_0.Name = "lbl_pm3_0";
            this.lbl_pm3_0.Size = new System.Drawing.Size(226, 25);
            this.lbl_pm3_0.TabIndex = 213;
            this.lbl_pm3_0.Text = "Power Measurement";
            // 
            // btnGOPM
            // 
            this.btnGOPM.Image = ((System.Drawing.Image)(resources.GetObject("btnGOPM.Image")));
            this.btnGOPM.Location = new System.Drawing.Point(534, 184);
            this.btnGOPM.Name = "btnGOPM";
            this.btnGOPM.Size = new System.Drawing.Size(95, 61);
            this.btnGOPM.TabIndex = 234;
            this.btnGOPM.TabStop = false;
            this.btnGOPM.Click += new System.EventHandler(this.btnGOPM_Click);
            // 
            // check_PMMC
            // 
            this.check_PMMC.Image = global::VectorAssistant.Resource1.dot_off;
            this.check_PMMC.Location = new System.Drawing.Point(559, 93);
            this.check_PMMC.Name = "check_PMMC";
            this.check_PMMC.Size = new System.Drawing.Size(36, 33);
            this.check_PMMC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.check_PMMC.TabIndex = 217;
            this.check_PMMC.TabStop = false;
            this.check_PMMC.Click += new System.EventHandler(this.check_PMMC_Click);
            // 
            // check_PMProtecs
            // 
            this.check_PMProtecs.Image = global::VectorAssistant.Resource1.dot_on;
            this.check_PMProtecs.Location = new System.Drawing.Point(559, 58);
            this.check_PMProtecs.Name = "check_PMProtecs";
            this.check_PMProtecs.Size = new System.Drawing.Size(36, 33);
            this.check_PMProtecs.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.check_PMProtecs.TabIndex = 216;
            this.check_PMProtecs.TabStop = false;
            this.check_PMProtecs.Click += new System.EventHandler(this.check_PMProtecs_Click);
            // 
            // panelTitle
            // 
            this.panelTitle.Controls.Add(this.labelINFO);
            this.panelTitle.Controls.Add(this.labelErr);
            this.panelTitle.Controls.Add(this.pictureBox2);
            this.panelTitle.Controls.Add(this.pictureBox1);
            this.panelTitle.Controls.Add(this.SWname);
            this.panelTitle.Location = new System.Drawing.Point(0, 25);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(751, 70);
            this.panelTitle.TabIndex = 18;
            // 
            // labelINFO
            // 
            this.labelINFO.AutoSize = true;
            this.labelINFO.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labelINFO.Location = new System.Drawing.Point(640, 43);
            this.labelINFO.Name = "labelINFO";
            this.labelINFO.Size = new System.Drawing.Size(26, 13);
            this.labelINFO.TabIndex = 19;
            this.labelINFO.Text = "Ver.";
            // 
            // labelErr
            // 
            this.labelErr.AutoSize = true;
            this.labelErr.ForeColor = System.Drawing.Color.Red;
            this.labelErr.Location = new System.Drawing.Point(12, 1);
            this.labelErr.Name = "labelErr";
            this.labelErr.Size = new System.Drawing.Size(28, 13);
            this.labelErr.TabIndex = 17;
            this.labelErr.Text = "error";
            this.labelErr.Visible = false;
            this.labelErr.Click += new System.EventHandler(this.labelErr_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::VectorAssistant.Properties.Resources.rowimg;
            this.pictureBox2.Location = new System.Drawing.Point(15, 56);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(700, 3);
            this.pictureBox2.TabIndex = 8;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(11, 14);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(150, 50);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // panelCMD
            // 
            this.panelCMD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelCMD.Controls.Add(this.pictureBox3);
            this.panelCMD.Controls.Add(this.pictureClose);
            this.panelCMD.Controls.Add(this.pictureHome);
            this.panelCMD.Controls.Add(this.pictureExit);
            this.panelCMD.Location = new System.Drawing.Point(3, 410);
            this.panelCMD.Name = "panelCMD";
            this.panelCMD.Size = new System.Drawing.Size(751, 40);
            this.panelCMD.TabIndex = 19;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::VectorAssistant.Properties.Resources.rowimg;
            this.pictureBox3.Location = new System.Drawing.Point(15, 0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(700, 3);
            this.pictureBox3.TabIndex = 9;
            this.pictureBox3.TabStop = false;
            // 
            // pictureClose
            // 
            this.pictureClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureClose.Image = global::VectorAssistant.Properties.Resources.exit;
            this.pictureClose.Location = new System.Drawing.Point(676, 6);
            this.pictureClose.Name = "pictureClose";
            this.pictureClose.Size = new System.Drawing.Size(LEN_SA_CMD, LEN_SA_CMD);
            this.pictureClose.TabIndex = 2;
            this.pictureClose.TabStop = false;
            this.pictureClose.Click += new System.EventHandler(this.pictureClose_Click);
            // 
            // pictureHome
            // 
            this.pictureHome.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureHome.Image = global::VectorAssistant.Properties.Resources.home_65;
            this.pictureHome.Location = new System.Drawing.Point(70, 6);
            this.pictureHome.Name = "pictureHome";
            this.pictureHome.Size = new System.Drawing.Size(LEN_SA_CMD, LEN_SA_CMD);
            this.pictureHome.TabIndex = 1;
            this.pictureHome.TabStop = false;
            this.pictureHome.Click += new System.EventHandler(this.pictureHome_Click);
            // 
            // pictureExit
            // 
            this.pictureExit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureExit.Image = global::VectorAssistant.Properties.Resources.exit_full_screen11;
            this.pictureExit.Location = new System.Drawing.Point(19, 6);
            this.pictureExit.Name = "pictureExit";
            this.pictureExit.Size = new System.Drawing.Size(LEN_SA_CMD, LEN_SA_CMD);
            this.pictureExit.TabIndex = 0;
            this.pictureExit.TabStop = false;
            this.pictureExit.Click += new System.EventHandler(this.pictureExit_Click);
            // 
            // timer_blink
            // 
            this.timer_blink.Enabled = true;
            this.timer_blink.Interval = 300;
            this.timer_blink.Tick += new System.EventHandler(this.timer_blink_Tick);
            // 
            // btn_PHASE_r
            // 
            this.btn_PHASE_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_PHASE_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_PHASE_r.FlatAppearance.BorderSize = 0;
            this.btn_PHASE_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_PHASE_r.Location = new System.Drawing.Point(535, 147);
            this.btn_PHASE_r.Name = "btn_PHASE_r";
            this.btn_PHASE_r.Size = new System.Drawing.Size(20, 27);
            this.btn_PHASE_r.TabIndex = 81;
            this.btn_PHASE_r.Text = "customButton2";
            this.btn_PHASE_r.UseVisualStyleBackColor = true;
            this.btn_PHASE_r.Click += new System.EventHandler(this.btn_PHASE_r_Click);
            // 
            // btn_PHASE_l
            // 
            this.btn_PHASE_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_PHASE_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_PHASE_l.FlatAppearance.BorderSize = 0;
            this.btn_PHASE_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_PHASE_l.Location = new System.Drawing.Point(469, 147);
            this.btn_PHASE_l.Name = "btn_PHASE_l";
            this.btn_PHASE_l.Size = new System.Drawing.Size(20, 27);
            this.btn_PHASE_l.TabIndex = 80;
            this.btn_PHASE_l.Text = "customButton1";
            this.btn_PHASE_l.UseVisualStyleBackColor = true;
            this.btn_PHASE_l.Click += new System.EventHandler(this.btn_PHASE_l_Click);
            // 
            // btn_DB_r
            // 
            this.btn_DB_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_DB_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DB_r.FlatAppearance.BorderSize = 0;
            this.btn_DB_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DB_r.Location = new System.Drawing.Point(534, 79);
            this.btn_DB_r.Name = "btn_DB_r";
            this.btn_DB_r.Size = new System.Drawing.Size(20, 27);
            this.btn_DB_r.TabIndex = 76;
            this.btn_DB_r.Text = "customButton2";
            this.btn_DB_r.UseVisualStyleBackColor = true;
            this.btn_DB_r.Click += new System.EventHandler(this.btn_DB_r_Click);
            // 
            // btn_DB_l
            // 
            this.btn_DB_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_DB_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DB_l.FlatAppearance.BorderSize = 0;
            this.btn_DB_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DB_l.Location = new System.Drawing.Point(468, 79);
            this.btn_DB_l.Name = "btn_DB_l";
            this.btn_DB_l.Size = new System.Drawing.Size(20, 27);
            this.btn_DB_l.TabIndex = 75;
            this.btn_DB_l.Text = "customButton1";
            this.btn_DB_l.UseVisualStyleBackColor = true;
            this.btn_DB_l.Click += new System.EventHandler(this.btn_DB_l_Click);
            // 
            // btn_SWR_r
            // 
            this.btn_SWR_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_SWR_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_SWR_r.FlatAppearance.BorderSize = 0;
            this.btn_SWR_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_SWR_r.Location = new System.Drawing.Point(534, 113);
            this.btn_SWR_r.Name = "btn_SWR_r";
            this.btn_SWR_r.Size = new System.Drawing.Size(20, 27);
            this.btn_SWR_r.TabIndex = 74;
            this.btn_SWR_r.Text = "customButton2";
            this.btn_SWR_r.UseVisualStyleBackColor = true;
            this.btn_SWR_r.Click += new System.EventHandler(this.btn_SWR_r_Click);
            // 
            // btn_SWR_l
            // 
            this.btn_SWR_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_SWR_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_SWR_l.FlatAppearance.BorderSize = 0;
            this.btn_SWR_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_SWR_l.Location = new System.Drawing.Point(468, 113);
            this.btn_SWR_l.Name = "btn_SWR_l";
            this.btn_SWR_l.Size = new System.Drawing.Size(20, 27);
            this.btn_SWR_l.TabIndex = 73;
            this.btn_SWR_l.Text = "customButton1";
            this.btn_SWR_l.UseVisualStyleBackColor = true;
            this.btn_SWR_l.Click += new System.EventHandler(this.btn_SWR_l_Click);
            // 
            // btn_AttdB_r2
            // 
            this.btn_AttdB_r2.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_AttdB_r2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_AttdB_r2.FlatAppearance.BorderSize = 0;
            this.btn_AttdB_r2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_AttdB_r2.Location = new System.Drawing.Point(534, 205);
            this.btn_AttdB_r2.Name = "btn_AttdB_r2";
            this.btn_AttdB_r2.Size = new System.Drawing.Size(20, 27);
            this.btn_AttdB_r2.TabIndex = 110;
            this.btn_AttdB_r2.Text = "customButton2";
            this.btn_AttdB_r2.UseVisualStyleBackColor = true;
            this.btn_AttdB_r2.Click += new System.EventHandler(this.btn_PHASE_r2_Click);
            // 
            // btn_AttdB_l2
            // 
            this.btn_AttdB_l2.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_AttdB_l2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_AttdB_l2.FlatAppearance.BorderSize = 0;
            this.btn_AttdB_l2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_AttdB_l2.Location = new System.Drawing.Point(468, 205);
            this.btn_AttdB_l2.Name = "btn_AttdB_l2";
            this.btn_AttdB_l2.Size = new System.Drawing.Size(20, 27);
            this.btn_AttdB_l2.TabIndex = 109;
            this.btn_AttdB_l2.Text = "customButton1";
            this.btn_AttdB_l2.UseVisualStyleBackColor = true;
            this.btn_AttdB_l2.Click += new System.EventHandler(this.btn_PHASE_l2_Click);
            // 
            // btn_DB_r2
            // 
            this.btn_DB_r2.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_DB_r2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DB_r2.FlatAppearance.BorderSize = 0;
            this.btn_DB_r2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DB_r2.Location = new System.Drawing.Point(534, 76);
            this.btn_DB_r2.Name = "btn_DB_r2";
            this.btn_DB_r2.Size = new System.Drawing.Size(20, 27);
            this.btn_DB_r2.TabIndex = 105;
            this.btn_DB_r2.Text = "customButton2";
            this.btn_DB_r2.UseVisualStyleBackColor = true;
            this.btn_DB_r2.Click += new System.EventHandler(this.btn_DB_r2_Click);
            // 
            // btn_DB_l2
            // 
            this.btn_DB_l2.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_DB_l2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DB_l2.FlatAppearance.BorderSize = 0;
            this.btn_DB_l2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DB_l2.Location = new System.Drawing.Point(468, 76);
            this.btn_DB_l2.Name = "btn_DB_l2";
            this.btn_DB_l2.Size = new System.Drawing.Size(20, 27);
            this.btn_DB_l2.TabIndex = 104;
            this.btn_DB_l2.Text = "customButton1";
            this.btn_DB_l2.UseVisualStyleBackColor = true;
            this.btn_DB_l2.Click += new System.EventHandler(this.btn_DB_l2_Click);
            // 
            // btn_SWR_r2
            // 
            this.btn_SWR_r2.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_SWR_r2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_SWR_r2.FlatAppearance.BorderSize = 0;
            this.btn_SWR_r2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_SWR_r2.Location = new System.Drawing.Point(534, 112);
            this.btn_SWR_r2.Name = "btn_SWR_r2";
            this.btn_SWR_r2.Size = new System.Drawing.Size(20, 27);
            this.btn_SWR_r2.TabIndex = 103;
            this.btn_SWR_r2.Text = "customButton2";
            this.btn_SWR_r2.UseVisualStyleBackColor = true;
            this.btn_SWR_r2.Click += new System.EventHandler(this.btn_SWR_r2_Click);
            // 
            // btn_SWR_l2
            // 
            this.btn_SWR_l2.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_SWR_l2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_SWR_l2.FlatAppearance.BorderSize = 0;
            this.btn_SWR_l2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_SWR_l2.Location = new System.Drawing.Point(468, 112);
            this.btn_SWR_l2.Name = "btn_SWR_l2";
            this.btn_SWR_l2.Size = new System.Drawing.Size(20, 27);
            this.btn_SWR_l2.TabIndex = 102;
            this.btn_SWR_l2.Text = "customButton1";
            this.btn_SWR_l2.UseVisualStyleBackColor = true;
            this.btn_SWR_l2.Click += new System.EventHandler(this.btn_SWR_l2_Click);
            // 
            // btn_gpsa1_r
            // 
            this.btn_gpsa1_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_gpsa1_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_gpsa1_r.FlatAppearance.BorderSize = 0;
            this.btn_gpsa1_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_gpsa1_r.Location = new System.Drawing.Point(550, 64);
            this.btn_gpsa1_r.Name = "btn_gpsa1_r";
            this.btn_gpsa1_r.Size = new System.Drawing.Size(20, 27);
            this.btn_gpsa1_r.TabIndex = 81;
            this.btn_gpsa1_r.Text = "customButton2";
            this.btn_gpsa1_r.UseVisualStyleBackColor = true;
            this.btn_gpsa1_r.Click += new System.EventHandler(this.btn_gpsa1_r_Click);
            // 
            // btn_gpsa1_l
            // 
            this.btn_gpsa1_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_gpsa1_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_gpsa1_l.FlatAppearance.BorderSize = 0;
            this.btn_gpsa1_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_gpsa1_l.Location = new System.Drawing.Point(484, 64);
            this.btn_gpsa1_l.Name = "btn_gpsa1_l";
            this.btn_gpsa1_l.Size = new System.Drawing.Size(20, 27);
            this.btn_gpsa1_l.TabIndex = 80;
            this.btn_gpsa1_l.Text = "customButton1";
            this.btn_gpsa1_l.UseVisualStyleBackColor = true;
            this.btn_gpsa1_l.Click += new System.EventHandler(this.btn_gpsa1_l_Click);
            // 
            // btn_gpsa3_r
            // 
            this.btn_gpsa3_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_gpsa3_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_gpsa3_r.FlatAppearance.BorderSize = 0;
            this.btn_gpsa3_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_gpsa3_r.Location = new System.Drawing.Point(513, 100);
            this.btn_gpsa3_r.Name = "btn_gpsa3_r";
            this.btn_gpsa3_r.Size = new System.Drawing.Size(20, 27);
            this.btn_gpsa3_r.TabIndex = 92;
            this.btn_gpsa3_r.Text = "customButton2";
            this.btn_gpsa3_r.UseVisualStyleBackColor = true;
            this.btn_gpsa3_r.Click += new System.EventHandler(this.btn_gpsa3_r_Click);
            // 
            // btn_gpsa3_l
            // 
            this.btn_gpsa3_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_gpsa3_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_gpsa3_l.FlatAppearance.BorderSize = 0;
            this.btn_gpsa3_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_gpsa3_l.Location = new System.Drawing.Point(447, 100);
            this.btn_gpsa3_l.Name = "btn_gpsa3_l";
            this.btn_gpsa3_l.Size = new System.Drawing.Size(20, 27);
            this.btn_gpsa3_l.TabIndex = 91;
            this.btn_gpsa3_l.Text = "customButton1";
            this.btn_gpsa3_l.UseVisualStyleBackColor = true;
            this.btn_gpsa3_l.Click += new System.EventHandler(this.btn_gpsa3_l_Click);
            // 
            // btn_gpsa2_r
            // 
            this.btn_gpsa2_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_gpsa2_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_gpsa2_r.FlatAppearance.BorderSize = 0;
            this.btn_gpsa2_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_gpsa2_r.Location = new System.Drawing.Point(513, 65);
            this.btn_gpsa2_r.Name = "btn_gpsa2_r";
            this.btn_gpsa2_r.Size = new System.Drawing.Size(20, 27);
            this.btn_gpsa2_r.TabIndex = 87;
            this.btn_gpsa2_r.Text = "customButton2";
            this.btn_gpsa2_r.UseVisualStyleBackColor = true;
            this.btn_gpsa2_r.Click += new System.EventHandler(this.btn_gpsa2_r_Click);
            // 
            // btn_gpsa2_l
            // 
            this.btn_gpsa2_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_gpsa2_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_gpsa2_l.FlatAppearance.BorderSize = 0;
            this.btn_gpsa2_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_gpsa2_l.Location = new System.Drawing.Point(447, 65);
            this.btn_gpsa2_l.Name = "btn_gpsa2_l";
            this.btn_gpsa2_l.Size = new System.Drawing.Size(20, 27);
            this.btn_gpsa2_l.TabIndex = 86;
            this.btn_gpsa2_l.Text = "customButton1";
            this.btn_gpsa2_l.UseVisualStyleBackColor = true;
            this.btn_gpsa2_l.Click += new System.EventHandler(this.btn_gpsa2_l_Click);
            // 
            // btn_minlev_r
            // 
            this.btn_minlev_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
        }
    }
}
