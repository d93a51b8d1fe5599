using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VectorAssistant.Properties;

namespace VectorAssistant
{
    public partial class Form1 : Form
    {
        private void InitializeComponentPart3()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.tabS11_3.Controls.Add(this.textSWR);
            this.tabS11_3.Controls.Add(this.labelscale_2);
            this.tabS11_3.Controls.Add(this.lbl_S11_3_phase);
            this.tabS11_3.Controls.Add(this.lbl_S11_3_smith);
            this.tabS11_3.Controls.Add(this.lbl_S11_3_db);
            this.tabS11_3.Controls.Add(this.lbl_S11_3_swr);
            this.tabS11_3.Controls.Add(this.lbl_S11_3_2);
            this.tabS11_3.Controls.Add(this.lbl_S11_3_1);
            this.tabS11_3.Controls.Add(this.picturePHASEoff);
            this.tabS11_3.Controls.Add(this.picturePHASEon);
            this.tabS11_3.Controls.Add(this.pictureSMITHoff);
            this.tabS11_3.Controls.Add(this.pictureSMITHon);
            this.tabS11_3.Controls.Add(this.pictureLossdBoff);
            this.tabS11_3.Controls.Add(this.pictureLossdBon);
            this.tabS11_3.Controls.Add(this.picturSWRoff);
            this.tabS11_3.Controls.Add(this.pictureSWRon);
            this.tabS11_3.Controls.Add(this.btnS11_3go);
            this.tabS11_3.Controls.Add(this.btn_PHASE_r);
            this.tabS11_3.Controls.Add(this.btn_PHASE_l);
            this.tabS11_3.Controls.Add(this.btn_DB_r);
            this.tabS11_3.Controls.Add(this.btn_DB_l);
            this.tabS11_3.Controls.Add(this.btn_SWR_r);
            this.tabS11_3.Controls.Add(this.btn_SWR_l);
            this.tabS11_3.Location = new System.Drawing.Point(4, 22);
            this.tabS11_3.Name = "tabS11_3";
            this.tabS11_3.Size = new System.Drawing.Size(712, 324);
            this.tabS11_3.TabIndex = 3;
            this.tabS11_3.Text = "S11_3";
            this.tabS11_3.UseVisualStyleBackColor = true;
            // 
            // btnBack_S11_3
            // 
            this.btnBack_S11_3.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_S11_3.Location = new System.Drawing.Point(557, 245);
            this.btnBack_S11_3.Name = "btnBack_S11_3";
            this.btnBack_S11_3.Size = new System.Drawing.Size(76, 49);
            this.btnBack_S11_3.TabIndex = 82;
            this.btnBack_S11_3.TabStop = false;
            this.btnBack_S11_3.Click += new System.EventHandler(this.btnBack_S11_3_Click);
            // 
            // labelscale_3a
            // 
            this.labelscale_3a.AutoSize = true;
            this.labelscale_3a.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelscale_3a.Location = new System.Drawing.Point(561, 147);
            this.labelscale_3a.Name = "labelscale_3a";
            this.labelscale_3a.Size = new System.Drawing.Size(45, 24);
            this.labelscale_3a.TabIndex = 79;
            this.labelscale_3a.Text = "°/div";
            // 
            // textPhase
            // 
            this.textPhase.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textPhase.Location = new System.Drawing.Point(493, 146);
            this.textPhase.Name = "textPhase";
            this.textPhase.ReadOnly = true;
            this.textPhase.Size = new System.Drawing.Size(40, 29);
            this.textPhase.TabIndex = 78;
            this.textPhase.Text = "10";
            // 
            // labelscale_3
            // 
            this.labelscale_3.AutoSize = true;
            this.labelscale_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelscale_3.Location = new System.Drawing.Point(409, 148);
            this.labelscale_3.Name = "labelscale_3";
            this.labelscale_3.Size = new System.Drawing.Size(54, 24);
            this.labelscale_3.TabIndex = 77;
            this.labelscale_3.Text = "scale";
            // 
            // labelscale_1a
            // 
            this.labelscale_1a.AutoSize = true;
            this.labelscale_1a.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelscale_1a.Location = new System.Drawing.Point(560, 79);
            this.labelscale_1a.Name = "labelscale_1a";
            this.labelscale_1a.Size = new System.Drawing.Size(62, 24);
            this.labelscale_1a.TabIndex = 68;
            this.labelscale_1a.Text = "dB/div";
            // 
            // textDB
            // 
            this.textDB.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textDB.Location = new System.Drawing.Point(492, 78);
            this.textDB.Name = "textDB";
            this.textDB.ReadOnly = true;
            this.textDB.Size = new System.Drawing.Size(40, 29);
            this.textDB.TabIndex = 67;
            this.textDB.Text = "10";
            // 
            // labelscale_1
            // 
            this.labelscale_1.AutoSize = true;
            this.labelscale_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelscale_1.Location = new System.Drawing.Point(408, 80);
            this.labelscale_1.Name = "labelscale_1";
            this.labelscale_1.Size = new System.Drawing.Size(54, 24);
            this.labelscale_1.TabIndex = 66;
            this.labelscale_1.Text = "scale";
            // 
            // labelscale_2a
            // 
            this.labelscale_2a.AutoSize = true;
            this.labelscale_2a.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelscale_2a.Location = new System.Drawing.Point(560, 114);
            this.labelscale_2a.Name = "labelscale_2a";
            this.labelscale_2a.Size = new System.Drawing.Size(82, 24);
            this.labelscale_2a.TabIndex = 65;
            this.labelscale_2a.Text = "SWR/div";
            // 
            // textSWR
            // 
            this.textSWR.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textSWR.Location = new System.Drawing.Point(492, 112);
            this.textSWR.Name = "textSWR";
            this.textSWR.ReadOnly = true;
            this.textSWR.Size = new System.Drawing.Size(40, 29);
            this.textSWR.TabIndex = 64;
            this.textSWR.Text = "1";
            // 
            // labelscale_2
            // 
            this.labelscale_2.AutoSize = true;
            this.labelscale_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelscale_2.Location = new System.Drawing.Point(407, 114);
            this.labelscale_2.Name = "labelscale_2";
            this.labelscale_2.Size = new System.Drawing.Size(54, 24);
            this.labelscale_2.TabIndex = 63;
            this.labelscale_2.Text = "scale";
            // 
            // lbl_S11_3_phase
            // 
            this.lbl_S11_3_phase.AutoSize = true;
            this.lbl_S11_3_phase.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_3_phase.Location = new System.Drawing.Point(75, 151);
            this.lbl_S11_3_phase.Name = "lbl_S11_3_phase";
            this.lbl_S11_3_phase.Size = new System.Drawing.Size(63, 24);
            this.lbl_S11_3_phase.TabIndex = 54;
            this.lbl_S11_3_phase.Text = "Phase";
            // 
            // lbl_S11_3_smith
            // 
            this.lbl_S11_3_smith.AutoSize = true;
            this.lbl_S11_3_smith.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_3_smith.Location = new System.Drawing.Point(73, 186);
            this.lbl_S11_3_smith.Name = "lbl_S11_3_smith";
            this.lbl_S11_3_smith.Size = new System.Drawing.Size(130, 24);
            this.lbl_S11_3_smith.TabIndex = 53;
            this.lbl_S11_3_smith.Text = "Smith diagram";
            // 
            // lbl_S11_3_db
            // 
            this.lbl_S11_3_db.AutoSize = true;
            this.lbl_S11_3_db.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_3_db.Location = new System.Drawing.Point(71, 82);
            this.lbl_S11_3_db.Name = "lbl_S11_3_db";
            this.lbl_S11_3_db.Size = new System.Drawing.Size(132, 24);
            this.lbl_S11_3_db.TabIndex = 52;
            this.lbl_S11_3_db.Text = "Return loss dB";
            // 
            // lbl_S11_3_swr
            // 
            this.lbl_S11_3_swr.AutoSize = true;
            this.lbl_S11_3_swr.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_3_swr.Location = new System.Drawing.Point(74, 115);
            this.lbl_S11_3_swr.Name = "lbl_S11_3_swr";
            this.lbl_S11_3_swr.Size = new System.Drawing.Size(53, 24);
            this.lbl_S11_3_swr.TabIndex = 51;
            this.lbl_S11_3_swr.Text = "SWR";
            // 
            // lbl_S11_3_2
            // 
            this.lbl_S11_3_2.AutoSize = true;
            this.lbl_S11_3_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_3_2.Location = new System.Drawing.Point(27, 37);
            this.lbl_S11_3_2.Name = "lbl_S11_3_2";
            this.lbl_S11_3_2.Size = new System.Drawing.Size(298, 24);
            this.lbl_S11_3_2.TabIndex = 50;
            this.lbl_S11_3_2.Text = "Activate Measuring format (max 4):";
            // 
            // lbl_S11_3_1
            // 
            this.lbl_S11_3_1.AutoSize = true;
            this.lbl_S11_3_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_3_1.Location = new System.Drawing.Point(8, 10);
            this.lbl_S11_3_1.Name = "lbl_S11_3_1";
            this.lbl_S11_3_1.Size = new System.Drawing.Size(296, 25);
            this.lbl_S11_3_1.TabIndex = 17;
            this.lbl_S11_3_1.Text = "S11 Antenna Measurement";
            // 
            // picturePHASEoff
            // 
            this.picturePHASEoff.Image = global::VectorAssistant.Resource1.off_h;
            this.picturePHASEoff.Location = new System.Drawing.Point(299, 145);
            this.picturePHASEoff.Name = "picturePHASEoff";
            this.picturePHASEoff.Size = new System.Drawing.Size(56, 30);
            this.picturePHASEoff.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picturePHASEoff.TabIndex = 62;
            this.picturePHASEoff.TabStop = false;
            this.picturePHASEoff.Click += new System.EventHandler(this.picturePHASEoff_Click);
            // 
            // picturePHASEon
            // 
            this.picturePHASEon.Image = global::VectorAssistant.Resource1.on_l;
            this.picturePHASEon.Location = new System.Drawing.Point(237, 145);
            this.picturePHASEon.Name = "picturePHASEon";
            this.picturePHASEon.Size = new System.Drawing.Size(56, 30);
            this.picturePHASEon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picturePHASEon.TabIndex = 61;
            this.picturePHASEon.TabStop = false;
            this.picturePHASEon.Click += new System.EventHandler(this.picturePHASEon_Click);
            // 
            // pictureSMITHoff
            // 
            this.pictureSMITHoff.Image = global::VectorAssistant.Resource1.off_h;
            this.pictureSMITHoff.Location = new System.Drawing.Point(299, 179);
            this.pictureSMITHoff.Name = "pictureSMITHoff";
            this.pictureSMITHoff.Size = new System.Drawing.Size(56, 30);
            this.pictureSMITHoff.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureSMITHoff.TabIndex = 60;
            this.pictureSMITHoff.TabStop = false;
            this.pictureSMITHoff.Click += new System.EventHandler(this.pictureSMITHoff_Click);
            // 
            // pictureSMITHon
            // 
            this.pictureSMITHon.Image = global::VectorAssistant.Resource1.on_l;
            this.pictureSMITHon.Location = new System.Drawing.Point(237, 179);
            this.pictureSMITHon.Name = "pictureSMITHon";
            this.pictureSMITHon.Size = new System.Drawing.Size(56, 30);
            this.pictureSMITHon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureSMITHon.TabIndex = 59;
            this.pictureSMITHon.TabStop = false;
            this.pictureSMITHon.Click += new System.EventHandler(this.pictureSMITHon_Click);
            // 
            // pictureLossdBoff
            // 
            this.pictureLossdBoff.Image = global::VectorAssistant.Resource1.off_h;
            this.pictureLossdBoff.Location = new System.Drawing.Point(298, 77);
            this.pictureLossdBoff.Name = "pictureLossdBoff";
            this.pictureLossdBoff.Size = new System.Drawing.Size(56, 30);
            this.pictureLossdBoff.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureLossdBoff.TabIndex = 58;
            this.pictureLossdBoff.TabStop = false;
            this.pictureLossdBoff.Click += new System.EventHandler(this.pictureLossdBoff_Click);
            // 
            // pictureLossdBon
            // 
            this.pictureLossdBon.Image = global::VectorAssistant.Resource1.on_l;
            this.pictureLossdBon.Location = new System.Drawing.Point(236, 77);
            this.pictureLossdBon.Name = "pictureLossdBon";
            this.pictureLossdBon.Size = new System.Drawing.Size(56, 30);
            this.pictureLossdBon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureLossdBon.TabIndex = 57;
            this.pictureLossdBon.TabStop = false;
            this.pictureLossdBon.Click += new System.EventHandler(this.pictureLossdBon_Click);
            // 
            // picturSWRoff
            // 
            this.picturSWRoff.Image = global::VectorAssistant.Resource1.off_h;
            this.picturSWRoff.Location = new System.Drawing.Point(298, 111);
            this.picturSWRoff.Name = "picturSWRoff";
            this.picturSWRoff.Size = new System.Drawing.Size(56, 30);
            this.picturSWRoff.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picturSWRoff.TabIndex = 56;
            this.picturSWRoff.TabStop = false;
            this.picturSWRoff.Click += new System.EventHandler(this.picturSWRoff_Click);
            // 
            // pictureSWRon
            // 
            this.pictureSWRon.Image = global::VectorAssistant.Resource1.on_l;
            this.pictureSWRon.Location = new System.Drawing.Point(237, 111);
            this.pictureSWRon.Name = "pictureSWRon";
            this.pictureSWRon.Size = new System.Drawing.Size(56, 30);
            this.pictureSWRon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureSWRon.TabIndex = 55;
            this.pictureSWRon.TabStop = false;
            this.pictureSWRon.Click += new System.EventHandler(this.pictureSWRon_Click);
            // 
            // btnS11_3go
            // 
            this.btnS11_3go.Image = global::VectorAssistant.Resource1.Next;
            this.btnS11_3go.Location = new System.Drawing.Point(633, 245);
            this.btnS11_3go.Name = "btnS11_3go";
            this.btnS11_3go.Size = new System.Drawing.Size(76, 49);
            this.btnS11_3go.TabIndex = 49;
            this.btnS11_3go.TabStop = false;
            this.btnS11_3go.Click += new System.EventHandler(this.btnS11_3go_Click);
            // 
            // tabS11_4
            // 
            this.tabS11_4.Controls.Add(this.btnBack_S11_4);
            this.tabS11_4.Controls.Add(this.btnNoCalS11);
            this.tabS11_4.Controls.Add(this.lbl_MeasUncal);
            this.tabS11_4.Controls.Add(this.lbl_StartCal);
            this.tabS11_4.Controls.Add(this.lbl_S11_4_3);
            this.tabS11_4.Controls.Add(this.lbl_S11_4_2);
            this.tabS11_4.Controls.Add(this.lbl_S11_4_1);
            this.tabS11_4.Controls.Add(this.btnCalS11);
            this.tabS11_4.Location = new System.Drawing.Point(4, 22);
            this.tabS11_4.Name = "tabS11_4";
            this.tabS11_4.Size = new System.Drawing.Size(712, 324);
            this.tabS11_4.TabIndex = 4;
            this.tabS11_4.Text = "S11_4";
            this.tabS11_4.UseVisualStyleBackColor = true;
            // 
            // btnBack_S11_4
            // 
            this.btnBack_S11_4.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_S11_4.Location = new System.Drawing.Point(557, 245);
            this.btnBack_S11_4.Name = "btnBack_S11_4";
            this.btnBack_S11_4.Size = new System.Drawing.Size(76, 49);
            this.btnBack_S11_4.TabIndex = 83;
            this.btnBack_S11_4.TabStop = false;
            this.btnBack_S11_4.Click += new System.EventHandler(this.btnBack_S11_4_Click);
            // 
            // btnNoCalS11
            // 
            this.btnNoCalS11.Image = ((System.Drawing.Image)(resources.GetObject("btnNoCalS11.Image")));
            this.btnNoCalS11.Location = new System.Drawing.Point(478, 178);
            this.btnNoCalS11.Name = "btnNoCalS11";
            this.btnNoCalS11.Size = new System.Drawing.Size(95, 61);
            this.btnNoCalS11.TabIndex = 55;
            this.btnNoCalS11.TabStop = false;
            this.btnNoCalS11.Click += new System.EventHandler(this.btnNoCalS11_Click);
            // 
            // lbl_MeasUncal
            // 
            this.lbl_MeasUncal.AutoSize = true;
            this.lbl_MeasUncal.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_MeasUncal.Location = new System.Drawing.Point(69, 196);
            this.lbl_MeasUncal.Name = "lbl_MeasUncal";
            this.lbl_MeasUncal.Size = new System.Drawing.Size(192, 24);
            this.lbl_MeasUncal.TabIndex = 54;
            this.lbl_MeasUncal.Text = "Measure uncalibrated";
            // 
            // lbl_StartCal
            // 
            this.lbl_StartCal.AutoSize = true;
            this.lbl_StartCal.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_StartCal.Location = new System.Drawing.Point(69, 129);
            this.lbl_StartCal.Name = "lbl_StartCal";
            this.lbl_StartCal.Size = new System.Drawing.Size(260, 24);
            this.lbl_StartCal.TabIndex = 53;
            this.lbl_StartCal.Text = "Start the calibration procedure";
            // 
            // lbl_S11_4_3
            // 
            this.lbl_S11_4_3.AutoSize = true;
            this.lbl_S11_4_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_4_3.Location = new System.Drawing.Point(26, 83);
            this.lbl_S11_4_3.Name = "lbl_S11_4_3";
            this.lbl_S11_4_3.Size = new System.Drawing.Size(511, 24);
            this.lbl_S11_4_3.TabIndex = 52;
            this.lbl_S11_4_3.Text = "You need \"Open\", \"Short\" and \"Load\" from the calibration kit";
            // 
            // lbl_S11_4_2
            // 
            this.lbl_S11_4_2.AutoSize = true;
            this.lbl_S11_4_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_4_2.Location = new System.Drawing.Point(27, 37);
            this.lbl_S11_4_2.Name = "lbl_S11_4_2";
            this.lbl_S11_4_2.Size = new System.Drawing.Size(218, 24);
            this.lbl_S11_4_2.TabIndex = 51;
            this.lbl_S11_4_2.Text = "Calibration of RF-out Port";
            // 
            // lbl_S11_4_1
            // 
            this.lbl_S11_4_1.AutoSize = true;
            this.lbl_S11_4_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_4_1.Location = new System.Drawing.Point(8, 10);
            this.lbl_S11_4_1.Name = "lbl_S11_4_1";
            this.lbl_S11_4_1.Size = new System.Drawing.Size(296, 25);
            this.lbl_S11_4_1.TabIndex = 17;
            this.lbl_S11_4_1.Text = "S11 Antenna Measurement";
            // 
            // btnCalS11
            // 
            this.btnCalS11.Image = global::VectorAssistant.Resource1.Btnimg_h;
            this.btnCalS11.Location = new System.Drawing.Point(478, 110);
            this.btnCalS11.Name = "btnCalS11";
            this.btnCalS11.Size = new System.Drawing.Size(95, 61);
            this.btnCalS11.TabIndex = 50;
            this.btnCalS11.TabStop = false;
            this.btnCalS11.Click += new System.EventHandler(this.btnCalS11_Click);
            // 
            // tabS21_0
            // 
            this.tabS21_0.Controls.Add(this.labelWaitS21);
            this.tabS21_0.Controls.Add(this.btnBack_S21_0);
            this.tabS21_0.Controls.Add(this.lbl_S21_0_3);
            this.tabS21_0.Controls.Add(this.lbl_S21_0_4);
            this.tabS21_0.Controls.Add(this.lbl_S21_0_2);
            this.tabS21_0.Controls.Add(this.lbl_S21_0_1);
            this.tabS21_0.Controls.Add(this.btnS21_0_A);
            this.tabS21_0.Controls.Add(this.btnS21_0_B);
            this.tabS21_0.Location = new System.Drawing.Point(4, 22);
            this.tabS21_0.Name = "tabS21_0";
            this.tabS21_0.Size = new System.Drawing.Size(712, 324);
            this.tabS21_0.TabIndex = 19;
            this.tabS21_0.Text = "S21_0";
            this.tabS21_0.UseVisualStyleBackColor = true;
            // 
            // labelWaitS21
            // 
            this.labelWaitS21.AutoSize = true;
            this.labelWaitS21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWaitS21.ForeColor = System.Drawing.Color.Red;
            this.labelWaitS21.Location = new System.Drawing.Point(303, 72);
            this.labelWaitS21.Name = "labelWaitS21";
            this.labelWaitS21.Size = new System.Drawing.Size(49, 20);
            this.labelWaitS21.TabIndex = 94;
            this.labelWaitS21.Text = "wait...";
            // 
            // btnBack_S21_0
            // 
            this.btnBack_S21_0.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_S21_0.Location = new System.Drawing.Point(557, 245);
            this.btnBack_S21_0.Name = "btnBack_S21_0";
            this.btnBack_S21_0.Size = new System.Drawing.Size(76, 49);
            this.btnBack_S21_0.TabIndex = 31;
            this.btnBack_S21_0.TabStop = false;
            this.btnBack_S21_0.Click += new System.EventHandler(this.btnBack_S21_0_Click);
            // 
            // lbl_S21_0_3
            // 
            this.lbl_S21_0_3.AutoSize = true;
            this.lbl_S21_0_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_0_3.Location = new System.Drawing.Point(89, 114);
            this.lbl_S21_0_3.Name = "lbl_S21_0_3";
            this.lbl_S21_0_3.Size = new System.Drawing.Size(125, 24);
            this.lbl_S21_0_3.TabIndex = 29;
            this.lbl_S21_0_3.Text = "Load a Preset";
            // 
            // lbl_S21_0_4
            // 
            this.lbl_S21_0_4.AutoSize = true;
            this.lbl_S21_0_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_0_4.Location = new System.Drawing.Point(89, 183);
            this.lbl_S21_0_4.Name = "lbl_S21_0_4";
            this.lbl_S21_0_4.Size = new System.Drawing.Size(185, 24);
            this.lbl_S21_0_4.TabIndex = 30;
            this.lbl_S21_0_4.Text = "Manual configuration";
            // 
            // lbl_S21_0_2
            // 
            this.lbl_S21_0_2.AutoSize = true;
            this.lbl_S21_0_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_0_2.Location = new System.Drawing.Point(11, 49);
            this.lbl_S21_0_2.Name = "lbl_S21_0_2";
            this.lbl_S21_0_2.Size = new System.Drawing.Size(164, 24);
            this.lbl_S21_0_2.TabIndex = 26;
            this.lbl_S21_0_2.Text = "Choose an option:";
            // 
            // lbl_S21_0_1
            // 
            this.lbl_S21_0_1.AutoSize = true;
            this.lbl_S21_0_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_0_1.Location = new System.Drawing.Point(8, 10);
            this.lbl_S21_0_1.Name = "lbl_S21_0_1";
            this.lbl_S21_0_1.Size = new System.Drawing.Size(263, 25);
            this.lbl_S21_0_1.TabIndex = 25;
            this.lbl_S21_0_1.Text = "S21 Filter Measurement";
            // 
            // btnS21_0_A
            // 
            this.btnS21_0_A.Image = global::VectorAssistant.Resource1.Btnimg_h;
            this.btnS21_0_A.Location = new System.Drawing.Point(528, 89);
            this.btnS21_0_A.Name = "btnS21_0_A";
            this.btnS21_0_A.Size = new System.Drawing.Size(95, 61);
            this.btnS21_0_A.TabIndex = 27;
            this.btnS21_0_A.TabStop = false;
            this.btnS21_0_A.Click += new System.EventHandler(this.btnS21_0_A_Click);
            // 
            // btnS21_0_B
            // 
            this.btnS21_0_B.Image = global::VectorAssistant.Resource1.Btnimg;
            this.btnS21_0_B.Location = new System.Drawing.Point(528, 156);
            this.btnS21_0_B.Name = "btnS21_0_B";
            this.btnS21_0_B.Size = new System.Drawing.Size(95, 61);
            this.btnS21_0_B.TabIndex = 28;
            this.btnS21_0_B.TabStop = false;
            this.btnS21_0_B.Click += new System.EventHandler(this.btnS21_0_B_Click);
            // 
            // tabS21_1
            // 
            this.tabS21_1.Controls.Add(this.btnBack_S21_1);
            this.tabS21_1.Controls.Add(this.lbl_S21_1_or);
            this.tabS21_1.Controls.Add(this.label40);
            this.tabS21_1.Controls.Add(this.label41);
            this.tabS21_1.Controls.Add(this.textBoxFreqSpan_s21);
            this.tabS21_1.Controls.Add(this.lbl_S21_1_6);
            this.tabS21_1.Controls.Add(this.lbl_S21_1_5);
            this.tabS21_1.Controls.Add(this.textBoxFreqCenter_s21);
            this.tabS21_1.Controls.Add(this.label5);
            this.tabS21_1.Controls.Add(this.label6);
            this.tabS21_1.Controls.Add(this.textBoxFreqStop_s21);
            this.tabS21_1.Controls.Add(this.lbl_S21_1_4);
            this.tabS21_1.Controls.Add(this.lbl_S21_1_3);
            this.tabS21_1.Controls.Add(this.textBoxFreqStart_s21);
            this.tabS21_1.Controls.Add(this.lbl_S21_1_2);
            this.tabS21_1.Controls.Add(this.lbl_S21_1_1);
            this.tabS21_1.Controls.Add(this.btnS21_1go);
            this.tabS21_1.Location = new System.Drawing.Point(4, 22);
            this.tabS21_1.Name = "tabS21_1";
            this.tabS21_1.Size = new System.Drawing.Size(712, 324);
            this.tabS21_1.TabIndex = 5;
            this.tabS21_1.Text = "S21_1";
            this.tabS21_1.UseVisualStyleBackColor = true;
            // 
            // btnBack_S21_1
            // 
            this.btnBack_S21_1.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_S21_1.Location = new System.Drawing.Point(557, 245);
            this.btnBack_S21_1.Name = "btnBack_S21_1";
            this.btnBack_S21_1.Size = new System.Drawing.Size(74, 49);
            this.btnBack_S21_1.TabIndex = 42;
            this.btnBack_S21_1.TabStop = false;
            this.btnBack_S21_1.Click += new System.EventHandler(this.btnBack_S21_1_Click);
            // 
            // lbl_S21_1_or
            // 
            this.lbl_S21_1_or.AutoSize = true;
            this.lbl_S21_1_or.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_1_or.Location = new System.Drawing.Point(73, 159);
            this.lbl_S21_1_or.Name = "lbl_S21_1_or";
            this.lbl_S21_1_or.Size = new System.Drawing.Size(27, 24);
            this.lbl_S21_1_or.TabIndex = 41;
            this.lbl_S21_1_or.Text = "or";
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label40.Location = new System.Drawing.Point(412, 232);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(49, 24);
            this.label40.TabIndex = 40;
            this.label40.Text = "MHz";
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label41.Location = new System.Drawing.Point(412, 189);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(49, 24);
            this.label41.TabIndex = 39;
            this.label41.Text = "MHz";
            // 
            // textBoxFreqSpan_s21
            // 
            this.textBoxFreqSpan_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFreqSpan_s21.Location = new System.Drawing.Point(192, 230);
            this.textBoxFreqSpan_s21.Name = "textBoxFreqSpan_s21";
            this.textBoxFreqSpan_s21.Size = new System.Drawing.Size(214, 26);
            this.textBoxFreqSpan_s21.TabIndex = 38;
            // 
            // lbl_S21_1_6
            // 
            this.lbl_S21_1_6.AutoSize = true;
            this.lbl_S21_1_6.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_1_6.Location = new System.Drawing.Point(73, 232);
            this.lbl_S21_1_6.Name = "lbl_S21_1_6";
            this.lbl_S21_1_6.Size = new System.Drawing.Size(54, 24);
            this.lbl_S21_1_6.TabIndex = 37;
            this.lbl_S21_1_6.Text = "Span";
            // 
            // lbl_S21_1_5
            // 
            this.lbl_S21_1_5.AutoSize = true;
            this.lbl_S21_1_5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_1_5.Location = new System.Drawing.Point(73, 189);
            this.lbl_S21_1_5.Name = "lbl_S21_1_5";
            this.lbl_S21_1_5.Size = new System.Drawing.Size(116, 24);
            this.lbl_S21_1_5.TabIndex = 36;
            this.lbl_S21_1_5.Text = "Center Freq.";
            // 
            // textBoxFreqCenter_s21
            // 
            this.textBoxFreqCenter_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFreqCenter_s21.Location = new System.Drawing.Point(192, 189);
            this.textBoxFreqCenter_s21.Name = "textBoxFreqCenter_s21";
            this.textBoxFreqCenter_s21.Size = new System.Drawing.Size(214, 26);
            this.textBoxFreqCenter_s21.TabIndex = 35;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(412, 128);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(49, 24);
            this.label5.TabIndex = 34;
            this.label5.Text = "MHz";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(412, 87);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 24);
            this.label6.TabIndex = 33;
            this.label6.Text = "MHz";
            // 
            // textBoxFreqStop_s21
            // 
            this.textBoxFreqStop_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFreqStop_s21.Location = new System.Drawing.Point(192, 128);
            this.textBoxFreqStop_s21.Name = "textBoxFreqStop_s21";
            this.textBoxFreqStop_s21.Size = new System.Drawing.Size(214, 26);
            this.textBoxFreqStop_s21.TabIndex = LEN_SA_CMD;
            // 
            // lbl_S21_1_4
            // 
            this.lbl_S21_1_4.AutoSize = true;
            this.lbl_S21_1_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_1_4.Location = new System.Drawing.Point(73, 128);
            this.lbl_S21_1_4.Name = "lbl_S21_1_4";
            this.lbl_S21_1_4.Size = new System.Drawing.Size(98, 24);
            this.lbl_S21_1_4.TabIndex = 31;
            this.lbl_S21_1_4.Text = "Stop Freq.";
            // 
            // lbl_S21_1_3
            // 
            this.lbl_S21_1_3.AutoSize = true;
            this.lbl_S21_1_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_1_3.Location = new System.Drawing.Point(75, 87);
            this.lbl_S21_1_3.Name = "lbl_S21_1_3";
            this.lbl_S21_1_3.Size = new System.Drawing.Size(96, 24);
            this.lbl_S21_1_3.TabIndex = 30;
            this.lbl_S21_1_3.Text = "Start Freq.";
            // 
            // textBoxFreqStart_s21
            // 
            this.textBoxFreqStart_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFreqStart_s21.Location = new System.Drawing.Point(192, 87);
            this.textBoxFreqStart_s21.Name = "textBoxFreqStart_s21";
            this.textBoxFreqStart_s21.Size = new System.Drawing.Size(214, 26);
            this.textBoxFreqStart_s21.TabIndex = 29;
            // 
            // lbl_S21_1_2
            // 
            this.lbl_S21_1_2.AutoSize = true;
            this.lbl_S21_1_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_1_2.Location = new System.Drawing.Point(11, 48);
            this.lbl_S21_1_2.Name = "lbl_S21_1_2";
            this.lbl_S21_1_2.Size = new System.Drawing.Size(214, 24);
            this.lbl_S21_1_2.TabIndex = 27;
            this.lbl_S21_1_2.Text = "Specify frequency range";
            // 
            // lbl_S21_1_1
            // 
            this.lbl_S21_1_1.AutoSize = true;
            this.lbl_S21_1_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_1_1.Location = new System.Drawing.Point(8, 10);
            this.lbl_S21_1_1.Name = "lbl_S21_1_1";
            this.lbl_S21_1_1.Size = new System.Drawing.Size(263, 25);
            this.lbl_S21_1_1.TabIndex = 18;
            this.lbl_S21_1_1.Text = "S21 Filter Measurement";
            // 
            // btnS21_1go
            // 
            this.btnS21_1go.Image = global::VectorAssistant.Resource1.Next;
            this.btnS21_1go.Location = new System.Drawing.Point(633, 245);
            this.btnS21_1go.Name = "btnS21_1go";
            this.btnS21_1go.Size = new System.Drawing.Size(74, 49);
            this.btnS21_1go.TabIndex = 28;
            this.btnS21_1go.TabStop = false;
            this.btnS21_1go.Click += new System.EventHandler(this.btnS21_1go_Click);
            // 
            // tabS21_2
            // 
            this.tabS21_2.Controls.Add(this.btnBack_S21_2);
            this.tabS21_2.Controls.Add(this.lbl_S21_2_1);
            this.tabS21_2.Controls.Add(this.lbl_S21_2_3);
            this.tabS21_2.Controls.Add(this.label14);
            this.tabS21_2.Controls.Add(this.textBoxMK8_s21);
            this.tabS21_2.Controls.Add(this.lbl_S21_2_m8);
            this.tabS21_2.Controls.Add(this.label18);
            this.tabS21_2.Controls.Add(this.textBoxMK4_s21);
            this.tabS21_2.Controls.Add(this.lbl_S21_2_m4);
            this.tabS21_2.Controls.Add(this.label22);
            this.tabS21_2.Controls.Add(this.textBoxMK7_s21);
            this.tabS21_2.Controls.Add(this.lbl_S21_2_m7);
            this.tabS21_2.Controls.Add(this.label26);
            this.tabS21_2.Controls.Add(this.textBoxMK3_s21);
            this.tabS21_2.Controls.Add(this.lbl_S21_2_m3);
            this.tabS21_2.Controls.Add(this.label30);
            this.tabS21_2.Controls.Add(this.textBoxMK6_s21);
            this.tabS21_2.Controls.Add(this.lbl_S21_2_m6);
            this.tabS21_2.Controls.Add(this.label32);
            this.tabS21_2.Controls.Add(this.textBoxMK2_s21);
            this.tabS21_2.Controls.Add(this.lbl_S21_2_m2);
            this.tabS21_2.Controls.Add(this.label34);
            this.tabS21_2.Controls.Add(this.textBoxMK5_s21);
            this.tabS21_2.Controls.Add(this.lbl_S21_2_m5);
            this.tabS21_2.Controls.Add(this.label36);
            this.tabS21_2.Controls.Add(this.textBoxMK1_s21);
            this.tabS21_2.Controls.Add(this.lbl_S21_2_m1);
            this.tabS21_2.Controls.Add(this.lbl_S21_2_2);
            this.tabS21_2.Controls.Add(this.picturel5_s21);
            this.tabS21_2.Controls.Add(this.picturel4_s21);
            this.tabS21_2.Controls.Add(this.picturel3_s21);
            this.tabS21_2.Controls.Add(this.picturel2_s21);
            this.tabS21_2.Controls.Add(this.picturel1_s21);
            this.tabS21_2.Controls.Add(this.picturel0_s21);
            this.tabS21_2.Controls.Add(this.btnS21_2go);
            this.tabS21_2.Location = new System.Drawing.Point(4, 22);
            this.tabS21_2.Name = "tabS21_2";
            this.tabS21_2.Size = new System.Drawing.Size(712, 324);
            this.tabS21_2.TabIndex = 6;
            this.tabS21_2.Text = "S21_2";
            this.tabS21_2.UseVisualStyleBackColor = true;
            // 
            // btnBack_S21_2
            // 
            this.btnBack_S21_2.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_S21_2.Location = new System.Drawing.Point(557, 245);
            this.btnBack_S21_2.Name = "btnBack_S21_2";
            this.btnBack_S21_2.Size = new System.Drawing.Size(74, 49);
            this.btnBack_S21_2.TabIndex = 89;
            this.btnBack_S21_2.TabStop = false;
            this.btnBack_S21_2.Click += new System.EventHandler(this.btnBack_S21_2_Click);
            // 
            // lbl_S21_2_1
            // 
            this.lbl_S21_2_1.AutoSize = true;
            this.lbl_S21_2_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_2_1.Location = new System.Drawing.Point(8, 10);
            this.lbl_S21_2_1.Name = "lbl_S21_2_1";
            this.lbl_S21_2_1.Size = new System.Drawing.Size(263, 25);
            this.lbl_S21_2_1.TabIndex = 88;
            this.lbl_S21_2_1.Text = "S21 Filter Measurement";
            // 
            // lbl_S21_2_3
            // 
            this.lbl_S21_2_3.AutoSize = true;
            this.lbl_S21_2_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_2_3.Location = new System.Drawing.Point(23, 186);
            this.lbl_S21_2_3.Name = "lbl_S21_2_3";
            this.lbl_S21_2_3.Size = new System.Drawing.Size(204, 24);
            this.lbl_S21_2_3.TabIndex = 80;
            this.lbl_S21_2_3.Text = "Choose Marker Layout:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(563, 154);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(49, 24);
            this.label14.TabIndex = 79;
            this.label14.Text = "MHz";
            // 
            // textBoxMK8_s21
            // 
            this.textBoxMK8_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK8_s21.Location = new System.Drawing.Point(423, 154);
            this.textBoxMK8_s21.Name = "textBoxMK8_s21";
            this.textBoxMK8_s21.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK8_s21.TabIndex = 78;
            // 
            // lbl_S21_2_m8
            // 
            this.lbl_S21_2_m8.AutoSize = true;
            this.lbl_S21_2_m8.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_2_m8.Location = new System.Drawing.Point(338, 155);
            this.lbl_S21_2_m8.Name = "lbl_S21_2_m8";
            this.lbl_S21_2_m8.Size = new System.Drawing.Size(83, 24);
            this.lbl_S21_2_m8.TabIndex = 77;
            this.lbl_S21_2_m8.Text = "Marker 8";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new System.Drawing.Point(255, 155);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(49, 24);
            this.label18.TabIndex = 76;
            this.label18.Text = "MHz";
            // 
            // textBoxMK4_s21
            // 
            this.textBoxMK4_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK4_s21.Location = new System.Drawing.Point(115, 155);
            this.textBoxMK4_s21.Name = "textBoxMK4_s21";
            this.textBoxMK4_s21.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK4_s21.TabIndex = 75;
            // 
            // lbl_S21_2_m4
            // 
            this.lbl_S21_2_m4.AutoSize = true;
            this.lbl_S21_2_m4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_2_m4.Location = new System.Drawing.Point(30, 156);
            this.lbl_S21_2_m4.Name = "lbl_S21_2_m4";
            this.lbl_S21_2_m4.Size = new System.Drawing.Size(83, 24);
            this.lbl_S21_2_m4.TabIndex = 74;
            this.lbl_S21_2_m4.Text = "Marker 4";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(563, 123);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(49, 24);
            this.label22.TabIndex = 73;
            this.label22.Text = "MHz";
            // 
            // textBoxMK7_s21
            // 
            this.textBoxMK7_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK7_s21.Location = new System.Drawing.Point(423, 123);
            this.textBoxMK7_s21.Name = "textBoxMK7_s21";
            this.textBoxMK7_s21.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK7_s21.TabIndex = 72;
            // 
            // lbl_S21_2_m7
            // 
            this.lbl_S21_2_m7.AutoSize = true;
            this.lbl_S21_2_m7.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_2_m7.Location = new System.Drawing.Point(338, 124);
            this.lbl_S21_2_m7.Name = "lbl_S21_2_m7";
            this.lbl_S21_2_m7.Size = new System.Drawing.Size(83, 24);
            this.lbl_S21_2_m7.TabIndex = 71;
            this.lbl_S21_2_m7.Text = "Marker 7";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label26.Location = new System.Drawing.Point(255, 124);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(49, 24);
            this.label26.TabIndex = 70;
            this.label26.Text = "MHz";
            // 
            // textBoxMK3_s21
            // 
            this.textBoxMK3_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK3_s21.Location = new System.Drawing.Point(115, 124);
            this.textBoxMK3_s21.Name = "textBoxMK3_s21";
            this.textBoxMK3_s21.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK3_s21.TabIndex = 69;
            // 
            // lbl_S21_2_m3
            // 
            this.lbl_S21_2_m3.AutoSize = true;
            this.lbl_S21_2_m3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_2_m3.Location = new System.Drawing.Point(30, 125);
            this.lbl_S21_2_m3.Name = "lbl_S21_2_m3";
            this.lbl_S21_2_m3.Size = new System.Drawing.Size(83, 24);
            this.lbl_S21_2_m3.TabIndex = 68;
            this.lbl_S21_2_m3.Text = "Marker 3";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label30.Location = new System.Drawing.Point(563, 92);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(49, 24);
            this.label30.TabIndex = 67;
            this.label30.Text = "MHz";
            // 
            // textBoxMK6_s21
            // 
            this.textBoxMK6_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK6_s21.Location = new System.Drawing.Point(423, 92);
            this.textBoxMK6_s21.Name = "textBoxMK6_s21";
            this.textBoxMK6_s21.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK6_s21.TabIndex = 66;
            // 
            // lbl_S21_2_m6
            // 
            this.lbl_S21_2_m6.AutoSize = true;
            this.lbl_S21_2_m6.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_2_m6.Location = new System.Drawing.Point(338, 93);
            this.lbl_S21_2_m6.Name = "lbl_S21_2_m6";
            this.lbl_S21_2_m6.Size = new System.Drawing.Size(83, 24);
            this.lbl_S21_2_m6.TabIndex = 65;
            this.lbl_S21_2_m6.Text = "Marker 6";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label32.Location = new System.Drawing.Point(255, 93);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(49, 24);
            this.label32.TabIndex = 64;
            this.label32.Text = "MHz";
            // 
            // textBoxMK2_s21
            // 
            this.textBoxMK2_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK2_s21.Location = new System.Drawing.Point(115, 93);
            this.textBoxMK2_s21.Name = "textBoxMK2_s21";
            this.textBoxMK2_s21.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK2_s21.TabIndex = 63;
            // 
            // lbl_S21_2_m2
            // 
            this.lbl_S21_2_m2.AutoSize = true;
            this.lbl_S21_2_m2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_2_m2.Location = new System.Drawing.Point(30, 94);
            this.lbl_S21_2_m2.Name = "lbl_S21_2_m2";
            this.lbl_S21_2_m2.Size = new System.Drawing.Size(83, 24);
            this.lbl_S21_2_m2.TabIndex = 62;
            this.lbl_S21_2_m2.Text = "Marker 2";
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label34.Location = new System.Drawing.Point(563, 61);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(49, 24);
            this.label34.TabIndex = 61;
            this.label34.Text = "MHz";
            // 
            // textBoxMK5_s21
            // 
            this.textBoxMK5_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK5_s21.Location = new System.Drawing.Point(423, 61);
            this.textBoxMK5_s21.Name = "textBoxMK5_s21";
            this.textBoxMK5_s21.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK5_s21.TabIndex = 60;
            // 
            // lbl_S21_2_m5
            // 
            this.lbl_S21_2_m5.AutoSize = true;
            this.lbl_S21_2_m5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_2_m5.Location = new System.Drawing.Point(338, 62);
            this.lbl_S21_2_m5.Name = "lbl_S21_2_m5";
            this.lbl_S21_2_m5.Size = new System.Drawing.Size(83, 24);
            this.lbl_S21_2_m5.TabIndex = 59;
            this.lbl_S21_2_m5.Text = "Marker 5";
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label36.Location = new System.Drawing.Point(255, 63);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(49, 24);
            this.label36.TabIndex = 58;
            this.label36.Text = "MHz";
            // 
            // textBoxMK1_s21
            // 
            this.textBoxMK1_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK1_s21.Location = new System.Drawing.Point(115, 63);
            this.textBoxMK1_s21.Name = "textBoxMK1_s21";
            this.textBoxMK1_s21.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK1_s21.TabIndex = 57;
            // 
            // lbl_S21_2_m1
            // 
            this.lbl_S21_2_m1.AutoSize = true;
            this.lbl_S21_2_m1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_2_m1.Location = new System.Drawing.Point(30, 64);
            this.lbl_S21_2_m1.Name = "lbl_S21_2_m1";
            this.lbl_S21_2_m1.Size = new System.Drawing.Size(83, 24);
            this.lbl_S21_2_m1.TabIndex = 56;
            this.lbl_S21_2_m1.Text = "Marker 1";
            // 
            // lbl_S21_2_2
            // 
            this.lbl_S21_2_2.AutoSize = true;
            this.lbl_S21_2_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_2_2.Location = new System.Drawing.Point(26, 35);
            this.lbl_S21_2_2.Name = "lbl_S21_2_2";
            this.lbl_S21_2_2.Size = new System.Drawing.Size(114, 24);
            this.lbl_S21_2_2.TabIndex = 55;
            this.lbl_S21_2_2.Text = "Set Markers:";
            // 
            // picturel5_s21
            // 
            this.picturel5_s21.Image = global::VectorAssistant.Properties.Resources.l5;
            this.picturel5_s21.Location = new System.Drawing.Point(468, 217);
            this.picturel5_s21.Name = "picturel5_s21";
            this.picturel5_s21.Size = new System.Drawing.Size(83, 42);
            this.picturel5_s21.TabIndex = 87;
            this.picturel5_s21.TabStop = false;
            this.picturel5_s21.Click += new System.EventHandler(this.picturel5_s21_Click);
            // 
            // picturel4_s21
            // 
            this.picturel4_s21.Image = global::VectorAssistant.Properties.Resources.l4;
            this.picturel4_s21.Location = new System.Drawing.Point(379, 217);
            this.picturel4_s21.Name = "picturel4_s21";
            this.picturel4_s21.Size = new System.Drawing.Size(83, 42);
            this.picturel4_s21.TabIndex = 86;
            this.picturel4_s21.TabStop = false;
            this.picturel4_s21.Click += new System.EventHandler(this.picturel4_s21_Click);
            // 
            // picturel3_s21
            // 
            this.picturel3_s21.Image = global::VectorAssistant.Properties.Resources.l3;
            this.picturel3_s21.Location = new System.Drawing.Point(290, 217);
            this.picturel3_s21.Name = "picturel3_s21";
            this.picturel3_s21.Size = new System.Drawing.Size(83, 42);
            this.picturel3_s21.TabIndex = 85;
            this.picturel3_s21.TabStop = false;
            this.picturel3_s21.Click += new System.EventHandler(this.picturel3_s21_Click);
            // 
            // picturel2_s21
            // 
            this.picturel2_s21.Image = global::VectorAssistant.Properties.Resources.l2;
            this.picturel2_s21.Location = new System.Drawing.Point(201, 217);
            this.picturel2_s21.Name = "picturel2_s21";
            this.picturel2_s21.Size = new System.Drawing.Size(83, 42);
            this.picturel2_s21.TabIndex = 84;
            this.picturel2_s21.TabStop = false;
            this.picturel2_s21.Click += new System.EventHandler(this.picturel2_s21_Click);
            // 
            // picturel1_s21
            // 
            this.picturel1_s21.Image = global::VectorAssistant.Properties.Resources.l1;
            this.picturel1_s21.Location = new System.Drawing.Point(113, 217);
            this.picturel1_s21.Name = "picturel1_s21";
            this.picturel1_s21.Size = new System.Drawing.Size(83, 42);
            this.picturel1_s21.TabIndex = 83;
            this.picturel1_s21.TabStop = false;
            this.picturel1_s21.Click += new System.EventHandler(this.picturel1_s21_Click);
            // 
            // picturel0_s21
            // 
            this.picturel0_s21.Image = global::VectorAssistant.Properties.Resources.l0_on;
            this.picturel0_s21.Location = new System.Drawing.Point(26, 217);
            this.picturel0_s21.Name = "picturel0_s21";
            this.picturel0_s21.Size = new System.Drawing.Size(83, 42);
            this.picturel0_s21.TabIndex = 82;
            this.picturel0_s21.TabStop = false;
            this.picturel0_s21.Click += new System.EventHandler(this.picturel0_s21_Click);
            // 
            // btnS21_2go
            // 
            this.btnS21_2go.Image = global::VectorAssistant.Resource1.Next;
            this.btnS21_2go.Location = new System.Drawing.Point(633, 245);
            this.btnS21_2go.Name = "btnS21_2go";
            this.btnS21_2go.Size = new System.Drawing.Size(74, 49);
            this.btnS21_2go.TabIndex = 81;
            this.btnS21_2go.TabStop = false;
            this.btnS21_2go.Click += new System.EventHandler(this.btnS21_2go_Click);
            // 
            // tabS21_3
            // 
            this.tabS21_3.Controls.Add(this.lbl_S21_3_3);
            this.tabS21_3.Controls.Add(this.lbl_S21_3_1);
            this.tabS21_3.Controls.Add(this.labelscale_3c);
            this.tabS21_3.Controls.Add(this.textAttDB_s21);
            this.tabS21_3.Controls.Add(this.labelscale_3b);
            this.tabS21_3.Controls.Add(this.labelscale_1c);
            this.tabS21_3.Controls.Add(this.textDB_s21);
            this.tabS21_3.Controls.Add(this.labelscale_1b);
            this.tabS21_3.Controls.Add(this.labelscale_2c);
            this.tabS21_3.Controls.Add(this.textSWR_s21);
            this.tabS21_3.Controls.Add(this.labelscale_2b);
            this.tabS21_3.Controls.Add(this.lbl_S21_3_AttdB);
            this.tabS21_3.Controls.Add(this.lbl_S21_3_db);
            this.tabS21_3.Controls.Add(this.lbl_S21_3_swr);
            this.tabS21_3.Controls.Add(this.lbl_S21_3_2);
            this.tabS21_3.Controls.Add(this.btnBack_S21_3);
            this.tabS21_3.Controls.Add(this.pictureDBoff2);
            this.tabS21_3.Controls.Add(this.pictureDBon2);
            this.tabS21_3.Controls.Add(this.pictureLossdBoff2);
            this.tabS21_3.Controls.Add(this.pictureLossdBon2);
            this.tabS21_3.Controls.Add(this.pictureSWRoff2);
            this.tabS21_3.Controls.Add(this.pictureSWRon2);
            this.tabS21_3.Controls.Add(this.btnS21_3go);
            this.tabS21_3.Controls.Add(this.btn_AttdB_r2);
            this.tabS21_3.Controls.Add(this.btn_AttdB_l2);
            this.tabS21_3.Controls.Add(this.btn_DB_r2);
            this.tabS21_3.Controls.Add(this.btn_DB_l2);
            this.tabS21_3.Controls.Add(this.btn_SWR_r2);
            this.tabS21_3.Controls.Add(this.btn_SWR_l2);
            this.tabS21_3.Location = new System.Drawing.Point(4, 22);
            this.tabS21_3.Name = "tabS21_3";
            this.tabS21_3.Size = new System.Drawing.Size(712, 324);
            this.tabS21_3.TabIndex = 7;
            this.tabS21_3.Text = "S21_3";
            this.tabS21_3.UseVisualStyleBackColor = true;
            this.tabS21_3.Click += new System.EventHandler(this.tabS21_3_Click);
            // 
            // lbl_S21_3_3
            // 
            this.lbl_S21_3_3.AutoSize = true;
            this.lbl_S21_3_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_3_3.Location = new System.Drawing.Point(27, 166);
            this.lbl_S21_3_3.Name = "lbl_S21_3_3";
            this.lbl_S21_3_3.Size = new System.Drawing.Size(333, 24);
            this.lbl_S21_3_3.TabIndex = 113;
            this.lbl_S21_3_3.Text = "Adjust scale for S21 (RF-in attenuation)";
            // 
            // lbl_S21_3_1
            // 
            this.lbl_S21_3_1.AutoSize = true;
            this.lbl_S21_3_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_3_1.Location = new System.Drawing.Point(8, 10);
            this.lbl_S21_3_1.Name = "lbl_S21_3_1";
            this.lbl_S21_3_1.Size = new System.Drawing.Size(263, 25);
            this.lbl_S21_3_1.TabIndex = 111;
            this.lbl_S21_3_1.Text = "S21 Filter Measurement";
            // 
            // labelscale_3c
            // 
            this.labelscale_3c.AutoSize = true;
            this.labelscale_3c.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelscale_3c.Location = new System.Drawing.Point(560, 205);
            this.labelscale_3c.Name = "labelscale_3c";
            this.labelscale_3c.Size = new System.Drawing.Size(62, 24);
            this.labelscale_3c.TabIndex = 108;
            this.labelscale_3c.Text = "dB/div";
            // 
            // textAttDB_s21
            // 
            this.textAttDB_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textAttDB_s21.Location = new System.Drawing.Point(492, 204);
            this.textAttDB_s21.Name = "textAttDB_s21";
            this.textAttDB_s21.ReadOnly = true;
            this.textAttDB_s21.Size = new System.Drawing.Size(40, 29);
            this.textAttDB_s21.TabIndex = 107;
            this.textAttDB_s21.Text = "10";
            // 
            // labelscale_3b
            // 
            this.labelscale_3b.AutoSize = true;
            this.labelscale_3b.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelscale_3b.Location = new System.Drawing.Point(408, 206);
            this.labelscale_3b.Name = "labelscale_3b";
            this.labelscale_3b.Size = new System.Drawing.Size(54, 24);
            this.labelscale_3b.TabIndex = 106;
            this.labelscale_3b.Text = "scale";
            // 
            // labelscale_1c
            // 
            this.labelscale_1c.AutoSize = true;
            this.labelscale_1c.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelscale_1c.Location = new System.Drawing.Point(560, 76);
            this.labelscale_1c.Name = "labelscale_1c";
            this.labelscale_1c.Size = new System.Drawing.Size(62, 24);
            this.labelscale_1c.TabIndex = 101;
            this.labelscale_1c.Text = "dB/div";
            // 
            // textDB_s21
            // 
            this.textDB_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textDB_s21.Location = new System.Drawing.Point(492, 75);
            this.textDB_s21.Name = "textDB_s21";
            this.textDB_s21.ReadOnly = true;
            this.textDB_s21.Size = new System.Drawing.Size(40, 29);
            this.textDB_s21.TabIndex = 100;
            this.textDB_s21.Text = "10";
            // 
            // labelscale_1b
            // 
            this.labelscale_1b.AutoSize = true;
            this.labelscale_1b.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelscale_1b.Location = new System.Drawing.Point(408, 77);
            this.labelscale_1b.Name = "labelscale_1b";
            this.labelscale_1b.Size = new System.Drawing.Size(54, 24);
            this.labelscale_1b.TabIndex = 99;
            this.labelscale_1b.Text = "scale";
            // 
            // labelscale_2c
            // 
            this.labelscale_2c.AutoSize = true;
            this.labelscale_2c.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelscale_2c.Location = new System.Drawing.Point(560, 113);
            this.labelscale_2c.Name = "labelscale_2c";
            this.labelscale_2c.Size = new System.Drawing.Size(82, 24);
            this.labelscale_2c.TabIndex = 98;
            this.labelscale_2c.Text = "SWR/div";
            // 
            // textSWR_s21
            // 
            this.textSWR_s21.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textSWR_s21.Location = new System.Drawing.Point(492, 111);
            this.textSWR_s21.Name = "textSWR_s21";
            this.textSWR_s21.ReadOnly = true;
            this.textSWR_s21.Size = new System.Drawing.Size(40, 29);
            this.textSWR_s21.TabIndex = 97;
            this.textSWR_s21.Text = "1";
            this.textSWR_s21.TextChanged += new System.EventHandler(this.textSWR_s21_TextChanged);
            // 
            // labelscale_2b
            // 
            this.labelscale_2b.AutoSize = true;
            this.labelscale_2b.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelscale_2b.Location = new System.Drawing.Point(407, 113);
            this.labelscale_2b.Name = "labelscale_2b";
            this.labelscale_2b.Size = new System.Drawing.Size(54, 24);
            this.labelscale_2b.TabIndex = 96;
            this.labelscale_2b.Text = "scale";
            // 
            // lbl_S21_3_AttdB
            // 
            this.lbl_S21_3_AttdB.AutoSize = true;
        }
    }
}
