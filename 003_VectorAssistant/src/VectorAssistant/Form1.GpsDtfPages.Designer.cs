namespace VectorAssistant
{
    partial class Form1
    {
        #region Designer Code

        private void InitializeComponentPart4()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            /*lbl_S21_3_AttdB
            */
            this.lbl_S21_3_AttdB.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_3_AttdB.Location = new System.Drawing.Point(74, 209);
            this.lbl_S21_3_AttdB.Name = "lbl_S21_3_AttdB";
            this.lbl_S21_3_AttdB.Size = new System.Drawing.Size(132, 24);
            this.lbl_S21_3_AttdB.TabIndex = 87;
            this.lbl_S21_3_AttdB.Text = "Attenuation dB";
            /*
            lbl_S21_3_db
            */
            this.lbl_S21_3_db.AutoSize = true;
            this.lbl_S21_3_db.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_3_db.Location = new System.Drawing.Point(71, 79);
            this.lbl_S21_3_db.Name = "lbl_S21_3_db";
            this.lbl_S21_3_db.Size = new System.Drawing.Size(132, 24);
            this.lbl_S21_3_db.TabIndex = 85;
            this.lbl_S21_3_db.Text = "Return loss dB";
            /*
            lbl_S21_3_swr
            */
            this.lbl_S21_3_swr.AutoSize = true;
            this.lbl_S21_3_swr.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_3_swr.Location = new System.Drawing.Point(74, 114);
            this.lbl_S21_3_swr.Name = "lbl_S21_3_swr";
            this.lbl_S21_3_swr.Size = new System.Drawing.Size(53, 24);
            this.lbl_S21_3_swr.TabIndex = 84;
            this.lbl_S21_3_swr.Text = "SWR";
            /*
            lbl_S21_3_2
            */
            this.lbl_S21_3_2.AutoSize = true;
            this.lbl_S21_3_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_3_2.Location = new System.Drawing.Point(27, 34);
            this.lbl_S21_3_2.Name = "lbl_S21_3_2";
            this.lbl_S21_3_2.Size = new System.Drawing.Size(298, 24);
            this.lbl_S21_3_2.TabIndex = 83;
            this.lbl_S21_3_2.Text = "Activate Measuring format (max 4):";
            /*
            btnBack_S21_3
            */
            this.btnBack_S21_3.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_S21_3.Location = new System.Drawing.Point(557, 245);
            this.btnBack_S21_3.Name = "btnBack_S21_3";
            this.btnBack_S21_3.Size = new System.Drawing.Size(74, 49);
            this.btnBack_S21_3.TabIndex = 112;
            this.btnBack_S21_3.TabStop = false;
            this.btnBack_S21_3.Click += new System.EventHandler(this.btnBack_S21_3_Click);
            /*
            pictureDBoff2
            */
            this.pictureDBoff2.Image = global::VectorAssistant.Resource1.off_h;
            this.pictureDBoff2.Location = new System.Drawing.Point(298, 206);
            this.pictureDBoff2.Name = "pictureDBoff2";
            this.pictureDBoff2.Size = new System.Drawing.Size(56, 30);
            this.pictureDBoff2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureDBoff2.TabIndex = 95;
            this.pictureDBoff2.TabStop = false;
            this.pictureDBoff2.Visible = false;
            this.pictureDBoff2.Click += new System.EventHandler(this.picturePHASEoff2_Click);
            /*
            pictureDBon2
            */
            this.pictureDBon2.Image = global::VectorAssistant.Resource1.on_l;
            this.pictureDBon2.Location = new System.Drawing.Point(236, 206);
            this.pictureDBon2.Name = "pictureDBon2";
            this.pictureDBon2.Size = new System.Drawing.Size(56, 30);
            this.pictureDBon2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureDBon2.TabIndex = 94;
            this.pictureDBon2.TabStop = false;
            this.pictureDBon2.Visible = false;
            this.pictureDBon2.Click += new System.EventHandler(this.picturePHASEon2_Click);
            /*
            pictureLossdBoff2
            */
            this.pictureLossdBoff2.Image = global::VectorAssistant.Resource1.off_h;
            this.pictureLossdBoff2.Location = new System.Drawing.Point(298, 74);
            this.pictureLossdBoff2.Name = "pictureLossdBoff2";
            this.pictureLossdBoff2.Size = new System.Drawing.Size(56, 30);
            this.pictureLossdBoff2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureLossdBoff2.TabIndex = 91;
            this.pictureLossdBoff2.TabStop = false;
            this.pictureLossdBoff2.Click += new System.EventHandler(this.pictureLossdBoff2_Click);
            /*
            pictureLossdBon2
            */
            this.pictureLossdBon2.Image = global::VectorAssistant.Resource1.on_l;
            this.pictureLossdBon2.Location = new System.Drawing.Point(236, 74);
            this.pictureLossdBon2.Name = "pictureLossdBon2";
            this.pictureLossdBon2.Size = new System.Drawing.Size(56, 30);
            this.pictureLossdBon2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureLossdBon2.TabIndex = 90;
            this.pictureLossdBon2.TabStop = false;
            this.pictureLossdBon2.Click += new System.EventHandler(this.pictureLossdBon2_Click);
            /*
            pictureSWRoff2
            */
            this.pictureSWRoff2.Image = global::VectorAssistant.Resource1.off_h;
            this.pictureSWRoff2.Location = new System.Drawing.Point(298, 110);
            this.pictureSWRoff2.Name = "pictureSWRoff2";
            this.pictureSWRoff2.Size = new System.Drawing.Size(56, 30);
            this.pictureSWRoff2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureSWRoff2.TabIndex = 89;
            this.pictureSWRoff2.TabStop = false;
            this.pictureSWRoff2.Click += new System.EventHandler(this.pictureSWRoff2_Click);
            /*
            pictureSWRon2
            */
            this.pictureSWRon2.Image = global::VectorAssistant.Resource1.on_l;
            this.pictureSWRon2.Location = new System.Drawing.Point(237, 110);
            this.pictureSWRon2.Name = "pictureSWRon2";
            this.pictureSWRon2.Size = new System.Drawing.Size(56, 30);
            this.pictureSWRon2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureSWRon2.TabIndex = 88;
            this.pictureSWRon2.TabStop = false;
            this.pictureSWRon2.Click += new System.EventHandler(this.pictureSWRon2_Click);
            /*
            btnS21_3go
            */
            this.btnS21_3go.Image = global::VectorAssistant.Resource1.Next;
            this.btnS21_3go.Location = new System.Drawing.Point(633, 245);
            this.btnS21_3go.Name = "btnS21_3go";
            this.btnS21_3go.Size = new System.Drawing.Size(74, 49);
            this.btnS21_3go.TabIndex = 82;
            this.btnS21_3go.TabStop = false;
            this.btnS21_3go.Click += new System.EventHandler(this.btnS21_3go_Click);

            /*
            tabS21_4
            */
            this.tabS21_4.Controls.Add(this.btnBack_S21_4);
            this.tabS21_4.Controls.Add(this.btnNoCalS21);
            this.tabS21_4.Controls.Add(this.lbl_MeasUncal2);
            this.tabS21_4.Controls.Add(this.lbl_StartCal2);
            this.tabS21_4.Controls.Add(this.lbl_S21_4_3);
            this.tabS21_4.Controls.Add(this.lbl_S21_4_2);
            this.tabS21_4.Controls.Add(this.lbl_S21_4_1);
            this.tabS21_4.Controls.Add(this.btnCalS21);
            this.tabS21_4.Location = new System.Drawing.Point(4, 22);
            this.tabS21_4.Name = "tabS21_4";
            this.tabS21_4.Size = new System.Drawing.Size(712, 324);
            this.tabS21_4.TabIndex = 8;
            this.tabS21_4.Text = "S21_4";
            this.tabS21_4.UseVisualStyleBackColor = true;
            /*
            btnBack_S21_4
            */
            this.btnBack_S21_4.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_S21_4.Location = new System.Drawing.Point(557, 245);
            this.btnBack_S21_4.Name = "btnBack_S21_4";
            this.btnBack_S21_4.Size = new System.Drawing.Size(76, 49);
            this.btnBack_S21_4.TabIndex = 84;
            this.btnBack_S21_4.TabStop = false;
            this.btnBack_S21_4.Click += new System.EventHandler(this.btnBack_S21_4_Click);
            /*
            btnNoCalS21
            */
            this.btnNoCalS21.Image = ((System.Drawing.Image)(resources.GetObject("btnNoCalS21.Image")));
            this.btnNoCalS21.Location = new System.Drawing.Point(478, 176);
            this.btnNoCalS21.Name = "btnNoCalS21";
            this.btnNoCalS21.Size = new System.Drawing.Size(95, 61);
            this.btnNoCalS21.TabIndex = 62;
            this.btnNoCalS21.TabStop = false;
            this.btnNoCalS21.Click += new System.EventHandler(this.btnNoCalS21_Click);
            /*
            lbl_MeasUncal2
            */
            this.lbl_MeasUncal2.AutoSize = true;
            this.lbl_MeasUncal2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_MeasUncal2.Location = new System.Drawing.Point(68, 194);
            this.lbl_MeasUncal2.Name = "lbl_MeasUncal2";
            this.lbl_MeasUncal2.Size = new System.Drawing.Size(192, 24);
            this.lbl_MeasUncal2.TabIndex = 61;
            this.lbl_MeasUncal2.Text = "Measure uncalibrated";
            /*
            lbl_StartCal2
            */
            this.lbl_StartCal2.AutoSize = true;
            this.lbl_StartCal2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_StartCal2.Location = new System.Drawing.Point(67, 128);
            this.lbl_StartCal2.Name = "lbl_StartCal2";
            this.lbl_StartCal2.Size = new System.Drawing.Size(260, 24);
            this.lbl_StartCal2.TabIndex = 60;
            this.lbl_StartCal2.Text = "Start the calibration procedure";
            /*
            lbl_S21_4_3
            */
            this.lbl_S21_4_3.AutoSize = true;
            this.lbl_S21_4_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_4_3.Location = new System.Drawing.Point(27, 73);
            this.lbl_S21_4_3.Name = "lbl_S21_4_3";
            this.lbl_S21_4_3.Size = new System.Drawing.Size(381, 20);
            this.lbl_S21_4_3.TabIndex = 59;
            this.lbl_S21_4_3.Text = "You need the \"Through\" cable from the calibration kit";
            /*
            lbl_S21_4_2
            */
            this.lbl_S21_4_2.AutoSize = true;
            this.lbl_S21_4_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_4_2.Location = new System.Drawing.Point(27, 37);
            this.lbl_S21_4_2.Name = "lbl_S21_4_2";
            this.lbl_S21_4_2.Size = new System.Drawing.Size(207, 24);
            this.lbl_S21_4_2.TabIndex = 58;
            this.lbl_S21_4_2.Text = "Calibration of RF-in Port";
            /*
            lbl_S21_4_1
            */
            this.lbl_S21_4_1.AutoSize = true;
            this.lbl_S21_4_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S21_4_1.Location = new System.Drawing.Point(8, 10);
            this.lbl_S21_4_1.Name = "lbl_S21_4_1";
            this.lbl_S21_4_1.Size = new System.Drawing.Size(296, 25);
            this.lbl_S21_4_1.TabIndex = 56;
            this.lbl_S21_4_1.Text = "S11 Antenna Measurement";
            /*
            btnCalS21
            */
            this.btnCalS21.Image = global::VectorAssistant.Resource1.Btnimg_h;
            this.btnCalS21.Location = new System.Drawing.Point(478, 109);
            this.btnCalS21.Name = "btnCalS21";
            this.btnCalS21.Size = new System.Drawing.Size(95, 61);
            this.btnCalS21.TabIndex = 57;
            this.btnCalS21.TabStop = false;
            this.btnCalS21.Click += new System.EventHandler(this.btnCalS21_Click);
            /*
            CALS11
            */
            this.CALS11.Controls.Add(this.imageCalS11);
            this.CALS11.Controls.Add(this.btnBack_S11);
            this.CALS11.Controls.Add(this.lbl_CalS11Done);
            this.CALS11.Controls.Add(this.lblCals11);
            this.CALS11.Controls.Add(this.lblCalS11_D);
            this.CALS11.Controls.Add(this.lblCalS11_C);
            this.CALS11.Controls.Add(this.lblCalS11_B);
            this.CALS11.Controls.Add(this.lblCalS11_A);
            this.CALS11.Controls.Add(this.lblCals11_0);
            this.CALS11.Controls.Add(this.btn_calS11_4);
            this.CALS11.Controls.Add(this.btn_calS11_3);
            this.CALS11.Controls.Add(this.btn_calS11_2);
            this.CALS11.Controls.Add(this.btn_calS11_1);
            this.CALS11.Location = new System.Drawing.Point(4, 22);
            this.CALS11.Name = "CALS11";
            this.CALS11.Size = new System.Drawing.Size(712, 324);
            this.CALS11.TabIndex = 9;
            this.CALS11.Text = "CalS11";
            this.CALS11.UseVisualStyleBackColor = true;

            /*
            imageCalS11
            */
            this.imageCalS11.Image = global::VectorAssistant.Resource1.open1;
            this.imageCalS11.Location = new System.Drawing.Point(474, 35);
            this.imageCalS11.Name = "imageCalS11";
            this.imageCalS11.Size = new System.Drawing.Size(214, 198);
            this.imageCalS11.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imageCalS11.TabIndex = 120;
            this.imageCalS11.TabStop = false;
            /*
            btnBack_S11
            */
            this.btnBack_S11.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_S11.Location = new System.Drawing.Point(557, 245);
            this.btnBack_S11.Name = "btnBack_S11";
            this.btnBack_S11.Size = new System.Drawing.Size(76, 49);
            this.btnBack_S11.TabIndex = 97;
            this.btnBack_S11.TabStop = false;
            this.btnBack_S11.Click += new System.EventHandler(this.btnBack_S11_Click);
            /*
            lbl_CalS11Done
            */
            this.lbl_CalS11Done.AutoSize = true;
            this.lbl_CalS11Done.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_CalS11Done.Location = new System.Drawing.Point(260, 252);
            this.lbl_CalS11Done.Name = "lbl_CalS11Done";
            this.lbl_CalS11Done.Size = new System.Drawing.Size(149, 24);
            this.lbl_CalS11Done.TabIndex = 96;
            this.lbl_CalS11Done.Text = "Calibration Done";
            this.lbl_CalS11Done.Visible = false;
            /*
            lblCals11
            */
            this.lblCals11.AutoSize = true;
            this.lblCals11.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCals11.Location = new System.Drawing.Point(17, 38);
            this.lblCals11.Name = "lblCals11";
            this.lblCals11.Size = new System.Drawing.Size(296, 24);
            this.lblCals11.TabIndex = 88;
            this.lblCals11.Text = "Calibration S11 RF-out Procedure:";
            /*
            lblCalS11_D
            */
            this.lblCalS11_D.AutoSize = true;
            this.lblCalS11_D.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCalS11_D.Location = new System.Drawing.Point(48, 209);
            this.lblCalS11_D.Name = "lblCalS11_D";
            this.lblCalS11_D.Size = new System.Drawing.Size(142, 24);
            this.lblCalS11_D.TabIndex = 87;
            this.lblCalS11_D.Text = "Remove \"Load\"";
            this.lblCalS11_D.Visible = false;
            /*
            lblCalS11_C
            */
            this.lblCalS11_C.AutoSize = true;
            this.lblCalS11_C.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCalS11_C.Location = new System.Drawing.Point(48, 166);
            this.lblCalS11_C.Name = "lblCalS11_C";
            this.lblCalS11_C.Size = new System.Drawing.Size(224, 24);
            this.lblCalS11_C.TabIndex = 86;
            this.lblCalS11_C.Text = "Connect \"Load\" to RF-out";
            this.lblCalS11_C.Visible = false;
            /*
            lblCalS11_B
            */
            this.lblCalS11_B.AutoSize = true;
            this.lblCalS11_B.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCalS11_B.Location = new System.Drawing.Point(48, 119);
            this.lblCalS11_B.Name = "lblCalS11_B";
            this.lblCalS11_B.Size = new System.Drawing.Size(226, 24);
            this.lblCalS11_B.TabIndex = 85;
            this.lblCalS11_B.Text = "Connect \"Short\" to RF-out";
            this.lblCalS11_B.Visible = false;
            /*
            lblCalS11_A
            */
            this.lblCalS11_A.AutoSize = true;
            this.lblCalS11_A.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCalS11_A.Location = new System.Drawing.Point(48, 74);
            this.lblCalS11_A.Name = "lblCalS11_A";
            this.lblCalS11_A.Size = new System.Drawing.Size(230, 24);
            this.lblCalS11_A.TabIndex = 84;
            this.lblCalS11_A.Text = "Connect \"Open\" to RF-out";
            /*
            lblCals11_0
            */
            this.lblCals11_0.AutoSize = true;
            this.lblCals11_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCals11_0.Location = new System.Drawing.Point(8, 10);
            this.lblCals11_0.Name = "lblCals11_0";
            this.lblCals11_0.Size = new System.Drawing.Size(174, 25);
            this.lblCals11_0.TabIndex = 18;
            this.lblCals11_0.Text = "S11 Calibration";
            /*
            btn_calS11_4
            */
            this.btn_calS11_4.Image = ((System.Drawing.Image)(resources.GetObject("btn_calS11_4.Image")));
            this.btn_calS11_4.Location = new System.Drawing.Point(385, 204);
            this.btn_calS11_4.Name = "btn_calS11_4";
            this.btn_calS11_4.Size = new System.Drawing.Size(66, 40);
            this.btn_calS11_4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btn_calS11_4.TabIndex = 95;
            this.btn_calS11_4.TabStop = false;
            this.btn_calS11_4.Visible = false;
            this.btn_calS11_4.Click += new System.EventHandler(this.btn_calS11_4_Click);
            /*
            btn_calS11_3
            */
            this.btn_calS11_3.Image = ((System.Drawing.Image)(resources.GetObject("btn_calS11_3.Image")));
            this.btn_calS11_3.Location = new System.Drawing.Point(385, 158);
            this.btn_calS11_3.Name = "btn_calS11_3";
            this.btn_calS11_3.Size = new System.Drawing.Size(66, 40);
            this.btn_calS11_3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btn_calS11_3.TabIndex = 94;
            this.btn_calS11_3.TabStop = false;
            this.btn_calS11_3.Visible = false;
            this.btn_calS11_3.Click += new System.EventHandler(this.btn_calS11_3_Click);
            /*
            btn_calS11_2
            */
            this.btn_calS11_2.Image = ((System.Drawing.Image)(resources.GetObject("btn_calS11_2.Image")));
            this.btn_calS11_2.Location = new System.Drawing.Point(385, 112);
            this.btn_calS11_2.Name = "btn_calS11_2";
            this.btn_calS11_2.Size = new System.Drawing.Size(66, 40);
            this.btn_calS11_2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btn_calS11_2.TabIndex = 93;
            this.btn_calS11_2.TabStop = false;
            this.btn_calS11_2.Visible = false;
            this.btn_calS11_2.Click += new System.EventHandler(this.btn_calS11_2_Click);
            /*
            btn_calS11_1
            */
            this.btn_calS11_1.Image = ((System.Drawing.Image)(resources.GetObject("btn_calS11_1.Image")));
            this.btn_calS11_1.Location = new System.Drawing.Point(385, 66);
            this.btn_calS11_1.Name = "btn_calS11_1";
            this.btn_calS11_1.Size = new System.Drawing.Size(66, 40);
            this.btn_calS11_1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btn_calS11_1.TabIndex = 92;
            this.btn_calS11_1.TabStop = false;
            this.btn_calS11_1.Click += new System.EventHandler(this.btn_calS11_1_Click);
            /*
            CALS21
            */
            this.CALS21.Controls.Add(this.imageCalS21);
            this.CALS21.Controls.Add(this.labelCalS21Done);
            this.CALS21.Controls.Add(this.labelCal21_0);
            this.CALS21.Controls.Add(this.labelCal21_2);
            this.CALS21.Controls.Add(this.labelCal21);
            this.CALS21.Controls.Add(this.btnBack_S21);
            this.CALS21.Controls.Add(this.btn_calS21_2);
            this.CALS21.Location = new System.Drawing.Point(4, 22);
            this.CALS21.Name = "CALS21";
            this.CALS21.Size = new System.Drawing.Size(712, 324);
            this.CALS21.TabIndex = 11;
            this.CALS21.Text = "CalS21";
            this.CALS21.UseVisualStyleBackColor = true;
            /*
            imageCalS21
            */
            this.imageCalS21.Image = global::VectorAssistant.Resource1.through1;
            this.imageCalS21.Location = new System.Drawing.Point(474, 35);
            this.imageCalS21.Name = "imageCalS21";
            this.imageCalS21.Size = new System.Drawing.Size(214, 198);
            this.imageCalS21.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imageCalS21.TabIndex = 121;
            this.imageCalS21.TabStop = false;
            /*
            labelCalS21Done
            */
            this.labelCalS21Done.AutoSize = true;
            this.labelCalS21Done.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCalS21Done.Location = new System.Drawing.Point(272, 225);
            this.labelCalS21Done.Name = "labelCalS21Done";
            this.labelCalS21Done.Size = new System.Drawing.Size(149, 24);
            this.labelCalS21Done.TabIndex = 118;
            this.labelCalS21Done.Text = "Calibration Done";
            this.labelCalS21Done.Visible = false;
            /*
            labelCal21_0
            */
            this.labelCal21_0.AutoSize = true;
            this.labelCal21_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCal21_0.Location = new System.Drawing.Point(19, 40);
            this.labelCal21_0.Name = "labelCal21_0";
            this.labelCal21_0.Size = new System.Drawing.Size(285, 24);
            this.labelCal21_0.TabIndex = 113;
            this.labelCal21_0.Text = "Calibration S21 RF-in Procedure:";
            /*
            labelCal21_2
            */
            this.labelCal21_2.AutoSize = true;
            this.labelCal21_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCal21_2.Location = new System.Drawing.Point(50, 126);
            this.labelCal21_2.Name = "labelCal21_2";
            this.labelCal21_2.Size = new System.Drawing.Size(213, 24);
            this.labelCal21_2.TabIndex = 111;
            this.labelCal21_2.Text = "Connect Through Cable";
            /*
            labelCal21
            */
            this.labelCal21.AutoSize = true;
            this.labelCal21.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCal21.Location = new System.Drawing.Point(10, 12);
            this.labelCal21.Name = "labelCal21";
            this.labelCal21.Size = new System.Drawing.Size(174, 25);
            this.labelCal21.TabIndex = 109;
            this.labelCal21.Text = "S21 Calibration";
            /*
            btnBack_S21
            */
            this.btnBack_S21.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_S21.Location = new System.Drawing.Point(557, 245);
            this.btnBack_S21.Name = "btnBack_S21";
            this.btnBack_S21.Size = new System.Drawing.Size(76, 49);
            this.btnBack_S21.TabIndex = 117;
            this.btnBack_S21.TabStop = false;
            this.btnBack_S21.Click += new System.EventHandler(this.btnBack_S21_Click);
            /*
            btn_calS21_2
            */
            this.btn_calS21_2.Image = ((System.Drawing.Image)(resources.GetObject("btn_calS21_2.Image")));
            this.btn_calS21_2.Location = new System.Drawing.Point(385, 119);
            this.btn_calS21_2.Name = "btn_calS21_2";
            this.btn_calS21_2.Size = new System.Drawing.Size(66, 40);
            this.btn_calS21_2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btn_calS21_2.TabIndex = 115;
            this.btn_calS21_2.TabStop = false;
            this.btn_calS21_2.Click += new System.EventHandler(this.btn_calS21_2_Click);
            /*
            tabDTF
            */
            this.tabDTF.Controls.Add(this.labelWaitDTF);
            this.tabDTF.Controls.Add(this.comboVFlist);
            this.tabDTF.Controls.Add(this.lblDTF_4);
            this.tabDTF.Controls.Add(this.lblDTF_3);
            this.tabDTF.Controls.Add(this.txtRange);
            this.tabDTF.Controls.Add(this.lblDTF_2);
            this.tabDTF.Controls.Add(this.lblDTF_1);
            this.tabDTF.Controls.Add(this.txtDielectric);
            this.tabDTF.Controls.Add(this.lblDTF_or);
            this.tabDTF.Controls.Add(this.lblDTF_0);
            this.tabDTF.Controls.Add(this.btnBack_DTF);
            this.tabDTF.Controls.Add(this.btnGo_DTF);
            this.tabDTF.Location = new System.Drawing.Point(4, 22);
            this.tabDTF.Name = "tabDTF";
            this.tabDTF.Size = new System.Drawing.Size(712, 324);
            this.tabDTF.TabIndex = 20;
            this.tabDTF.Text = "DTF";
            this.tabDTF.UseVisualStyleBackColor = true;
            /*
            labelWaitDTF
            */
            this.labelWaitDTF.AutoSize = true;
            this.labelWaitDTF.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWaitDTF.ForeColor = System.Drawing.Color.Red;
            this.labelWaitDTF.Location = new System.Drawing.Point(249, 47);
            this.labelWaitDTF.Name = "labelWaitDTF";
            this.labelWaitDTF.Size = new System.Drawing.Size(49, 20);
            this.labelWaitDTF.TabIndex = 62;
            this.labelWaitDTF.Text = "wait...";
            /*
            comboVFlist
            */
            this.comboVFlist.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboVFlist.FormattingEnabled = true;
            this.comboVFlist.Location = new System.Drawing.Point(347, 139);
            this.comboVFlist.Name = "comboVFlist";
            this.comboVFlist.Size = new System.Drawing.Size(141, 28);
            this.comboVFlist.TabIndex = 60;
            this.comboVFlist.SelectedIndexChanged += new System.EventHandler(this.comboVFlist_SelectedIndexChanged);
            /*
            lblDTF_4
            */
            this.lblDTF_4.AutoSize = true;
            this.lblDTF_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDTF_4.Location = new System.Drawing.Point(494, 198);
            this.lblDTF_4.Name = "lblDTF_4";
            this.lblDTF_4.Size = new System.Drawing.Size(58, 24);
            this.lblDTF_4.TabIndex = 54;
            this.lblDTF_4.Text = "meter";
            /*
            lblDTF_3
            */
            this.lblDTF_3.AutoSize = true;
            this.lblDTF_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDTF_3.Location = new System.Drawing.Point(31, 198);
            this.lblDTF_3.Name = "lblDTF_3";
            this.lblDTF_3.Size = new System.Drawing.Size(259, 24);
            this.lblDTF_3.TabIndex = 53;
            this.lblDTF_3.Text = "Specify range for cable lenght";
            /*
            txtRange
            */
            this.txtRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRange.Location = new System.Drawing.Point(347, 200);
            this.txtRange.Name = "txtRange";
            this.txtRange.Size = new System.Drawing.Size(141, 26);
            this.txtRange.TabIndex = 52;
            this.txtRange.Enter += new System.EventHandler(this.txtRange_Enter);
            /*
            lblDTF_2
            */
            this.lblDTF_2.AutoSize = true;
            this.lblDTF_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDTF_2.Location = new System.Drawing.Point(29, 137);
            this.lblDTF_2.Name = "lblDTF_2";
            this.lblDTF_2.Size = new System.Drawing.Size(243, 24);
            this.lblDTF_2.TabIndex = 48;
            this.lblDTF_2.Text = "choose cable from cable list";
            /*
            lblDTF_1
            */
            this.lblDTF_1.AutoSize = true;
            this.lblDTF_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDTF_1.Location = new System.Drawing.Point(29, 89);
            this.lblDTF_1.Name = "lblDTF_1";
            this.lblDTF_1.Size = new System.Drawing.Size(247, 24);
            this.lblDTF_1.TabIndex = 47;
            this.lblDTF_1.Text = "Enter velocity factor:      v/c =";
            /*
            txtDielectric
            */
            this.txtDielectric.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDielectric.Location = new System.Drawing.Point(347, 89);
            this.txtDielectric.Name = "txtDielectric";
            this.txtDielectric.Size = new System.Drawing.Size(141, 26);
            this.txtDielectric.TabIndex = 46;
            /*
            lblDTF_or
            */
            this.lblDTF_or.AutoSize = true;
            this.lblDTF_or.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDTF_or.Location = new System.Drawing.Point(31, 113);
            this.lblDTF_or.Name = "lblDTF_or";
            this.lblDTF_or.Size = new System.Drawing.Size(27, 24);
            this.lblDTF_or.TabIndex = 44;
            this.lblDTF_or.Text = "or";
            /*
            lblDTF_0
            */
            this.lblDTF_0.AutoSize = true;
            this.lblDTF_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDTF_0.Location = new System.Drawing.Point(10, 8);
            this.lblDTF_0.Name = "lblDTF_0";
            this.lblDTF_0.Size = new System.Drawing.Size(401, 25);
            this.lblDTF_0.TabIndex = 43;
            this.lblDTF_0.Text = "DTF Distance to Fault Cable Analyze";
            /*
            btnBack_DTF
            */
            this.btnBack_DTF.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_DTF.Location = new System.Drawing.Point(557, 245);
            this.btnBack_DTF.Name = "btnBack_DTF";
            this.btnBack_DTF.Size = new System.Drawing.Size(74, 49);
            this.btnBack_DTF.TabIndex = 59;
            this.btnBack_DTF.TabStop = false;
            this.btnBack_DTF.Click += new System.EventHandler(this.btnBack_DTF_Click);
            /*
            btnGo_DTF
            */
            this.btnGo_DTF.Image = global::VectorAssistant.Resource1.Next;
            this.btnGo_DTF.Location = new System.Drawing.Point(633, 245);
            this.btnGo_DTF.Name = "btnGo_DTF";
            this.btnGo_DTF.Size = new System.Drawing.Size(74, 49);
            this.btnGo_DTF.TabIndex = 45;
            this.btnGo_DTF.TabStop = false;
            this.btnGo_DTF.Click += new System.EventHandler(this.btnGo_DTF_Click);

            /*
            GPS_1
            */
            this.GPS_1.Controls.Add(this.labelWaitGPSA);
            this.GPS_1.Controls.Add(this.btnKeyboard);
            this.GPS_1.Controls.Add(this.btnBack_GPSA);
            this.GPS_1.Controls.Add(this.btnNextGPSA);
            this.GPS_1.Controls.Add(this.txtCompany);
            this.GPS_1.Controls.Add(this.lblGPSA_4);
            this.GPS_1.Controls.Add(this.txtOperator);
            this.GPS_1.Controls.Add(this.lblGPSA_3);
            this.GPS_1.Controls.Add(this.txtAntenna);
            this.GPS_1.Controls.Add(this.lblGPSA_2);
            this.GPS_1.Controls.Add(this.lblGPSA_5);
            this.GPS_1.Controls.Add(this.txtPowerGPS);
            this.GPS_1.Controls.Add(this.lblGPSA_1);
            this.GPS_1.Controls.Add(this.lblGPSA_0);
            this.GPS_1.Controls.Add(this.btn_gpsa1_r);
            this.GPS_1.Controls.Add(this.btn_gpsa1_l);
            this.GPS_1.Location = new System.Drawing.Point(4, 22);
            this.GPS_1.Name = "GPS_1";
            this.GPS_1.Size = new System.Drawing.Size(712, 324);
            this.GPS_1.TabIndex = 10;
            this.GPS_1.Text = "tabGPS_1";
            this.GPS_1.UseVisualStyleBackColor = true;
            /*
            labelWaitGPSA
            */
            this.labelWaitGPSA.AutoSize = true;
            this.labelWaitGPSA.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWaitGPSA.ForeColor = System.Drawing.Color.Red;
            this.labelWaitGPSA.Location = new System.Drawing.Point(320, 38);
            this.labelWaitGPSA.Name = "labelWaitGPSA";
            this.labelWaitGPSA.Size = new System.Drawing.Size(49, 20);
            this.labelWaitGPSA.TabIndex = 93;
            this.labelWaitGPSA.Text = "wait...";
            /*
            btnKeyboard
            */
            this.btnKeyboard.Image = global::VectorAssistant.Properties.Resources.keyboard2;
            this.btnKeyboard.Location = new System.Drawing.Point(655, 124);
            this.btnKeyboard.Name = "btnKeyboard";
            this.btnKeyboard.Size = new System.Drawing.Size(31, 24);
            this.btnKeyboard.TabIndex = 92;
            this.btnKeyboard.TabStop = false;
            this.btnKeyboard.Click += new System.EventHandler(this.btnKeyboard_Click);
            /*
            btnBack_GPSA
            */
            this.btnBack_GPSA.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_GPSA.Location = new System.Drawing.Point(557, 245);
            this.btnBack_GPSA.Name = "btnBack_GPSA";
            this.btnBack_GPSA.Size = new System.Drawing.Size(74, 49);
            this.btnBack_GPSA.TabIndex = 91;
            this.btnBack_GPSA.TabStop = false;
            this.btnBack_GPSA.Click += new System.EventHandler(this.btnBack_GPSA_Click);
            /*
            btnNextGPSA
            */
            this.btnNextGPSA.Image = global::VectorAssistant.Resource1.Next;
            this.btnNextGPSA.Location = new System.Drawing.Point(633, 245);
            this.btnNextGPSA.Name = "btnNextGPSA";
            this.btnNextGPSA.Size = new System.Drawing.Size(74, 49);
            this.btnNextGPSA.TabIndex = 90;
            this.btnNextGPSA.TabStop = false;
            this.btnNextGPSA.Click += new System.EventHandler(this.btnNextGPSA_Click);
            /*
            txtCompany
            */
            this.txtCompany.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCompany.Location = new System.Drawing.Point(292, 205);
            this.txtCompany.Name = "txtCompany";
            this.txtCompany.Size = new System.Drawing.Size(357, 26);
            this.txtCompany.TabIndex = 87;
            /*
            lblGPSA_4
            */
            this.lblGPSA_4.AutoSize = true;
            this.lblGPSA_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSA_4.Location = new System.Drawing.Point(62, 207);
            this.lblGPSA_4.Name = "lblGPSA_4";
            this.lblGPSA_4.Size = new System.Drawing.Size(91, 24);
            this.lblGPSA_4.TabIndex = 86;
            this.lblGPSA_4.Text = "Company";
            /*
            txtOperator
            */
            this.txtOperator.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtOperator.Location = new System.Drawing.Point(293, 165);
            this.txtOperator.Name = "txtOperator";
            this.txtOperator.Size = new System.Drawing.Size(357, 26);
            this.txtOperator.TabIndex = 85;
            /*
            lblGPSA_3
            */
            this.lblGPSA_3.AutoSize = true;
            this.lblGPSA_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSA_3.Location = new System.Drawing.Point(63, 167);
            this.lblGPSA_3.Name = "lblGPSA_3";
            this.lblGPSA_3.Size = new System.Drawing.Size(84, 24);
            this.lblGPSA_3.TabIndex = 84;
            this.lblGPSA_3.Text = "Operator";
            /*
            txtAntenna
            */
            this.txtAntenna.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAntenna.Location = new System.Drawing.Point(292, 122);
            this.txtAntenna.Name = "txtAntenna";
            this.txtAntenna.Size = new System.Drawing.Size(357, 26);
            this.txtAntenna.TabIndex = 83;
            /*
            lblGPSA_2
            */
            this.lblGPSA_2.AutoSize = true;
            this.lblGPSA_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSA_2.Location = new System.Drawing.Point(62, 124);
            this.lblGPSA_2.Name = "lblGPSA_2";
            this.lblGPSA_2.Size = new System.Drawing.Size(177, 24);
            this.lblGPSA_2.TabIndex = 82;
            this.lblGPSA_2.Text = "Antenna under Test";
            /*
            lblGPSA_5
            */
            this.lblGPSA_5.AutoSize = true;
            this.lblGPSA_5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSA_5.Location = new System.Drawing.Point(576, 68);
            this.lblGPSA_5.Name = "lblGPSA_5";
            this.lblGPSA_5.Size = new System.Drawing.Size(73, 24);
            this.lblGPSA_5.TabIndex = 79;
            this.lblGPSA_5.Text = "Volt DC";
            /*
            txtPowerGPS
            */
            this.txtPowerGPS.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPowerGPS.Location = new System.Drawing.Point(508, 63);
            this.txtPowerGPS.Name = "txtPowerGPS";
            this.txtPowerGPS.ReadOnly = true;
            this.txtPowerGPS.Size = new System.Drawing.Size(40, 29);
            this.txtPowerGPS.TabIndex = 78;
            this.txtPowerGPS.Text = "0";
            /*
            lblGPSA_1
            */
            this.lblGPSA_1.AutoSize = true;
            this.lblGPSA_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSA_1.Location = new System.Drawing.Point(62, 67);
            this.lblGPSA_1.Name = "lblGPSA_1";
            this.lblGPSA_1.Size = new System.Drawing.Size(224, 24);
            this.lblGPSA_1.TabIndex = 77;
            this.lblGPSA_1.Text = "Voltage for GPS Antenna:";
            /*
            lblGPSA_0
            */
            this.lblGPSA_0.AutoSize = true;
            this.lblGPSA_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSA_0.Location = new System.Drawing.Point(10, 15);
            this.lblGPSA_0.Name = "lblGPSA_0";
            this.lblGPSA_0.Size = new System.Drawing.Size(206, 25);
            this.lblGPSA_0.TabIndex = 44;
            this.lblGPSA_0.Text = "GPS Antenna Test";

            /*
            GPS_2
            */
            this.GPS_2.Controls.Add(this.btnBack_GPSA_b);
            this.GPS_2.Controls.Add(this.btnStartGPSA);
            this.GPS_2.Controls.Add(this.lblGPSA_b_4);
            this.GPS_2.Controls.Add(this.lblGPSA_b_3);
            this.GPS_2.Controls.Add(this.lbl_gpsa_sec);
            this.GPS_2.Controls.Add(this.txtGPSAsec);
            this.GPS_2.Controls.Add(this.lblGPSA_b_2);
            this.GPS_2.Controls.Add(this.lbl_gpsa_min);
            this.GPS_2.Controls.Add(this.txtGPSAmin);
            this.GPS_2.Controls.Add(this.lblGPSA_b_1);
            this.GPS_2.Controls.Add(this.lblGPSA_b_0);
            this.GPS_2.Controls.Add(this.btn_gpsa3_r);
            this.GPS_2.Controls.Add(this.btn_gpsa3_l);
            this.GPS_2.Controls.Add(this.btn_gpsa2_r);
            this.GPS_2.Controls.Add(this.btn_gpsa2_l);
            this.GPS_2.Location = new System.Drawing.Point(4, 22);
            this.GPS_2.Name = "GPS_2";
            this.GPS_2.Size = new System.Drawing.Size(712, 324);
            this.GPS_2.TabIndex = 21;
            this.GPS_2.Text = "tabGPS_2";
            this.GPS_2.UseVisualStyleBackColor = true;
            /*
            btnBack_GPSA_b
            */
            this.btnBack_GPSA_b.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_GPSA_b.Location = new System.Drawing.Point(557, 245);
            this.btnBack_GPSA_b.Name = "btnBack_GPSA_b";
            this.btnBack_GPSA_b.Size = new System.Drawing.Size(76, 49);
            this.btnBack_GPSA_b.TabIndex = 96;
            this.btnBack_GPSA_b.TabStop = false;
            this.btnBack_GPSA_b.Click += new System.EventHandler(this.btnBack_GPSA_b_Click);
            /*
            btnStartGPSA
            */
            this.btnStartGPSA.Image = ((System.Drawing.Image)(resources.GetObject("btnStartGPSA.Image")));
            this.btnStartGPSA.Location = new System.Drawing.Point(538, 180);
            this.btnStartGPSA.Name = "btnStartGPSA";
            this.btnStartGPSA.Size = new System.Drawing.Size(95, 61);
            this.btnStartGPSA.TabIndex = 95;
            this.btnStartGPSA.TabStop = false;
            this.btnStartGPSA.Click += new System.EventHandler(this.btnStartGPSA_Click);
            /*
            lblGPSA_b_4
            */
            this.lblGPSA_b_4.AutoSize = true;
            this.lblGPSA_b_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSA_b_4.Location = new System.Drawing.Point(62, 196);
            this.lblGPSA_b_4.Name = "lblGPSA_b_4";
            this.lblGPSA_b_4.Size = new System.Drawing.Size(206, 24);
            this.lblGPSA_b_4.TabIndex = 94;
            this.lblGPSA_b_4.Text = "Start GPS Antenna Test\r\n";
            /*
            lblGPSA_b_3
            */
            this.lblGPSA_b_3.AutoSize = true;
            this.lblGPSA_b_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSA_b_3.Location = new System.Drawing.Point(62, 143);
            this.lblGPSA_b_3.Name = "lblGPSA_b_3";
            this.lblGPSA_b_3.Size = new System.Drawing.Size(552, 24);
            this.lblGPSA_b_3.TabIndex = 93;
            this.lblGPSA_b_3.Text = "Connect the GPS_Antenna on the rear Testport and start the Test";
            /*
            lbl_gpsa_sec
            */
            this.lbl_gpsa_sec.AutoSize = true;
            this.lbl_gpsa_sec.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_gpsa_sec.Location = new System.Drawing.Point(539, 104);
            this.lbl_gpsa_sec.Name = "lbl_gpsa_sec";
            this.lbl_gpsa_sec.Size = new System.Drawing.Size(85, 24);
            this.lbl_gpsa_sec.TabIndex = 90;
            this.lbl_gpsa_sec.Text = "Seconds";
            /*
            txtGPSAsec
            */
            this.txtGPSAsec.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGPSAsec.Location = new System.Drawing.Point(471, 99);
            this.txtGPSAsec.Name = "txtGPSAsec";
            this.txtGPSAsec.ReadOnly = true;
            this.txtGPSAsec.Size = new System.Drawing.Size(40, 29);
            this.txtGPSAsec.TabIndex = 89;
            this.txtGPSAsec.Text = "10";
            /*
            lblGPSA_b_2
            */
            this.lblGPSA_b_2.AutoSize = true;
            this.lblGPSA_b_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSA_b_2.Location = new System.Drawing.Point(62, 102);
            this.lblGPSA_b_2.Name = "lblGPSA_b_2";
            this.lblGPSA_b_2.Size = new System.Drawing.Size(96, 24);
            this.lblGPSA_b_2.TabIndex = 88;
            this.lblGPSA_b_2.Text = "Log Timer";
            /*
            lbl_gpsa_min
            */
            this.lbl_gpsa_min.AutoSize = true;
            this.lbl_gpsa_min.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_gpsa_min.Location = new System.Drawing.Point(539, 69);
            this.lbl_gpsa_min.Name = "lbl_gpsa_min";
            this.lbl_gpsa_min.Size = new System.Drawing.Size(76, 24);
            this.lbl_gpsa_min.TabIndex = 85;
            this.lbl_gpsa_min.Text = "Minutes";
            /*
            txtGPSAmin
            */
            this.txtGPSAmin.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGPSAmin.Location = new System.Drawing.Point(471, 64);
            this.txtGPSAmin.Name = "txtGPSAmin";
            this.txtGPSAmin.ReadOnly = true;
            this.txtGPSAmin.Size = new System.Drawing.Size(40, 29);
            this.txtGPSAmin.TabIndex = 84;
            this.txtGPSAmin.Text = "5";
            /*
            lblGPSA_b_1
            */
            this.lblGPSA_b_1.AutoSize = true;
            this.lblGPSA_b_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSA_b_1.Location = new System.Drawing.Point(62, 67);
            this.lblGPSA_b_1.Name = "lblGPSA_b_1";
            this.lblGPSA_b_1.Size = new System.Drawing.Size(100, 24);
            this.lblGPSA_b_1.TabIndex = 83;
            this.lblGPSA_b_1.Text = "Test Timer";
            /*
            lblGPSA_b_0
            */
            this.lblGPSA_b_0.AutoSize = true;
            this.lblGPSA_b_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSA_b_0.Location = new System.Drawing.Point(10, 15);
            this.lblGPSA_b_0.Name = "lblGPSA_b_0";
            this.lblGPSA_b_0.Size = new System.Drawing.Size(206, 25);
            this.lblGPSA_b_0.TabIndex = 82;
            this.lblGPSA_b_0.Text = "GPS Antenna Test";

            /*
            SpecAna
            */
            this.SpecAna.Controls.Add(this.lbl_SpecAn_0);
            this.SpecAna.Controls.Add(this.lbl_SpecAn_3b);
            this.SpecAna.Controls.Add(this.txtMinLev);
            this.SpecAna.Controls.Add(this.txtNPoint);
            this.SpecAna.Controls.Add(this.lbl_SpecAn_2b);
            this.SpecAna.Controls.Add(this.txtMaxLev);
            this.SpecAna.Controls.Add(this.lbl_SpecAn_3);
            this.SpecAna.Controls.Add(this.lbl_SpecAn_1);
            this.SpecAna.Controls.Add(this.lbl_SpecAn_2);
            this.SpecAna.Controls.Add(this.btnBack_SpecAn);
            this.SpecAna.Controls.Add(this.btnNext_SpecAn);
            this.SpecAna.Controls.Add(this.btn_minlev_r);
            this.SpecAna.Controls.Add(this.btn_minlev_l);
            this.SpecAna.Controls.Add(this.btn_point_r);
            this.SpecAna.Controls.Add(this.btn_point_l);
            this.SpecAna.Controls.Add(this.btn_maxlev_r);
            this.SpecAna.Controls.Add(this.btn_maxlev_l);
            this.SpecAna.Location = new System.Drawing.Point(4, 22);
            this.SpecAna.Name = "SpecAna";
            this.SpecAna.Size = new System.Drawing.Size(712, 324);
            this.SpecAna.TabIndex = 22;
            this.SpecAna.Text = "tabSpectrumAnalyze";
            this.SpecAna.UseVisualStyleBackColor = true;
            /*
            lbl_SpecAn_0
            */
            this.lbl_SpecAn_0.AutoSize = true;
            this.lbl_SpecAn_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_SpecAn_0.Location = new System.Drawing.Point(8, 10);
            this.lbl_SpecAn_0.Name = "lbl_SpecAn_0";
            this.lbl_SpecAn_0.Size = new System.Drawing.Size(210, 25);
            this.lbl_SpecAn_0.TabIndex = 140;
            this.lbl_SpecAn_0.Text = "Spectrum Analyser";
            /*
            lbl_SpecAn_3b
            */
            this.lbl_SpecAn_3b.AutoSize = true;
            this.lbl_SpecAn_3b.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_SpecAn_3b.Location = new System.Drawing.Point(481, 155);
            this.lbl_SpecAn_3b.Name = "lbl_SpecAn_3b";
            this.lbl_SpecAn_3b.Size = new System.Drawing.Size(49, 24);
            this.lbl_SpecAn_3b.TabIndex = 137;
            this.lbl_SpecAn_3b.Text = "dBm";
            /*
            txtMinLev
            */
            this.txtMinLev.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMinLev.Location = new System.Drawing.Point(410, 153);
            this.txtMinLev.Name = "txtMinLev";
            this.txtMinLev.ReadOnly = true;
            this.txtMinLev.Size = new System.Drawing.Size(47, 29);
            this.txtMinLev.TabIndex = 136;
            this.txtMinLev.Text = "-110";
            /*
            txtNPoint
            */
            this.txtNPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNPoint.Location = new System.Drawing.Point(410, 78);
            this.txtNPoint.Name = "txtNPoint";
            this.txtNPoint.ReadOnly = true;
            this.txtNPoint.Size = new System.Drawing.Size(47, 29);
            this.txtNPoint.TabIndex = 129;
            this.txtNPoint.Text = "1001";
            /*
            lbl_SpecAn_2b
            */
            this.lbl_SpecAn_2b.AutoSize = true;
            this.lbl_SpecAn_2b.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_SpecAn_2b.Location = new System.Drawing.Point(481, 119);
            this.lbl_SpecAn_2b.Name = "lbl_SpecAn_2b";
            this.lbl_SpecAn_2b.Size = new System.Drawing.Size(49, 24);
            this.lbl_SpecAn_2b.TabIndex = 127;
            this.lbl_SpecAn_2b.Text = "dBm";
            /*
            txtMaxLev
            */
            this.txtMaxLev.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaxLev.Location = new System.Drawing.Point(410, 116);
            this.txtMaxLev.Name = "txtMaxLev";
            this.txtMaxLev.ReadOnly = true;
            this.txtMaxLev.Size = new System.Drawing.Size(47, 29);
            this.txtMaxLev.TabIndex = 126;
            this.txtMaxLev.Text = "-20";
            /*
            lbl_SpecAn_3
            */
            this.lbl_SpecAn_3.AutoSize = true;
            this.lbl_SpecAn_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_SpecAn_3.Location = new System.Drawing.Point(71, 156);
            this.lbl_SpecAn_3.Name = "lbl_SpecAn_3";
            this.lbl_SpecAn_3.Size = new System.Drawing.Size(148, 24);
            this.lbl_SpecAn_3.TabIndex = 118;
            this.lbl_SpecAn_3.Text = "Min Signal Level";
            /*
            lbl_SpecAn_1
            */
            this.lbl_SpecAn_1.AutoSize = true;
            this.lbl_SpecAn_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_SpecAn_1.Location = new System.Drawing.Point(71, 78);
            this.lbl_SpecAn_1.Name = "lbl_SpecAn_1";
            this.lbl_SpecAn_1.Size = new System.Drawing.Size(249, 24);
            this.lbl_SpecAn_1.TabIndex = 117;
            this.lbl_SpecAn_1.Text = "Number of Measuring Points";
            /*
            lbl_SpecAn_2
            */
            this.lbl_SpecAn_2.AutoSize = true;
            this.lbl_SpecAn_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_SpecAn_2.Location = new System.Drawing.Point(71, 116);
            this.lbl_SpecAn_2.Name = "lbl_SpecAn_2";
            this.lbl_SpecAn_2.Size = new System.Drawing.Size(150, 24);
            this.lbl_SpecAn_2.TabIndex = 116;
            this.lbl_SpecAn_2.Text = "Max signal Level";
            /*
            btnBack_SpecAn
            */
            this.btnBack_SpecAn.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_SpecAn.Location = new System.Drawing.Point(557, 245);
            this.btnBack_SpecAn.Name = "btnBack_SpecAn";
            this.btnBack_SpecAn.Size = new System.Drawing.Size(74, 49);
            this.btnBack_SpecAn.TabIndex = 141;
            this.btnBack_SpecAn.TabStop = false;
            this.btnBack_SpecAn.Click += new System.EventHandler(this.btnBack_SpecAn_Click);
            /*
            btnNext_SpecAn
            */
            this.btnNext_SpecAn.Image = global::VectorAssistant.Resource1.Next;
            this.btnNext_SpecAn.Location = new System.Drawing.Point(633, 245);
            this.btnNext_SpecAn.Name = "btnNext_SpecAn";
            this.btnNext_SpecAn.Size = new System.Drawing.Size(74, 49);
            this.btnNext_SpecAn.TabIndex = 114;
            this.btnNext_SpecAn.TabStop = false;
            this.btnNext_SpecAn.Click += new System.EventHandler(this.btnNext_SpecAn_Click);

            /*
            tabGPSmap1
            */
            this.tabGPSmap1.Controls.Add(this.labelWaitGPSM);
            this.tabGPSmap1.Controls.Add(this.lblGPSm1_5);
            this.tabGPSmap1.Controls.Add(this.lblGPSm1_4);
            this.tabGPSmap1.Controls.Add(this.lblGPSm1_0);
            this.tabGPSmap1.Controls.Add(this.txtVolt_GPSmap);
            this.tabGPSmap1.Controls.Add(this.lblGPSm1_3);
            this.tabGPSmap1.Controls.Add(this.lblGPSm1_1);
            this.tabGPSmap1.Controls.Add(this.lblGPSm1_2);
            this.tabGPSmap1.Controls.Add(this.btnBack_GPSmap1);
            this.tabGPSmap1.Controls.Add(this.btnNext_GPSmap2);
            this.tabGPSmap1.Controls.Add(this.btn_Volt_r);
            this.tabGPSmap1.Controls.Add(this.btn_Volt_l);
            this.tabGPSmap1.Location = new System.Drawing.Point(4, 22);
            this.tabGPSmap1.Name = "tabGPSmap1";
            this.tabGPSmap1.Size = new System.Drawing.Size(712, 324);
            this.tabGPSmap1.TabIndex = 23;
            this.tabGPSmap1.Text = "GPSmap1";
            this.tabGPSmap1.UseVisualStyleBackColor = true;
            /*
            labelWaitGPSM
            */
            this.labelWaitGPSM.AutoSize = true;
            this.labelWaitGPSM.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWaitGPSM.ForeColor = System.Drawing.Color.Red;
            this.labelWaitGPSM.Location = new System.Drawing.Point(325, 41);
            this.labelWaitGPSM.Name = "labelWaitGPSM";
            this.labelWaitGPSM.Size = new System.Drawing.Size(49, 20);
            this.labelWaitGPSM.TabIndex = 160;
            this.labelWaitGPSM.Text = "wait...";
            /*
            lblGPSm1_5
            */
            this.lblGPSm1_5.AutoSize = true;
            this.lblGPSm1_5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm1_5.Location = new System.Drawing.Point(559, 96);
            this.lblGPSm1_5.Name = "lblGPSm1_5";
            this.lblGPSm1_5.Size = new System.Drawing.Size(73, 24);
            this.lblGPSm1_5.TabIndex = 159;
            this.lblGPSm1_5.Text = "Volt DC";
            /*
            lblGPSm1_4
            */
            this.lblGPSm1_4.AutoSize = true;
            this.lblGPSm1_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm1_4.Location = new System.Drawing.Point(LEN_SA_CMD, 175);
            this.lblGPSm1_4.Name = "lblGPSm1_4";
            this.lblGPSm1_4.Size = new System.Drawing.Size(262, 24);
            this.lblGPSm1_4.TabIndex = 156;
            this.lblGPSm1_4.Text = "- Connect a receiving antenna";
            /*
            lblGPSm1_0
            */
            this.lblGPSm1_0.AutoSize = true;
            this.lblGPSm1_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm1_0.Location = new System.Drawing.Point(10, 8);
            this.lblGPSm1_0.Name = "lblGPSm1_0";
            this.lblGPSm1_0.Size = new System.Drawing.Size(622, 25);
            this.lblGPSm1_0.TabIndex = 155;
            this.lblGPSm1_0.Text = "Signal strenght Measurement + GPS Pos for Google Maps";
            /*
            txtVolt_GPSmap
            */
            this.txtVolt_GPSmap.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVolt_GPSmap.Location = new System.Drawing.Point(475, 93);
            this.txtVolt_GPSmap.Name = "txtVolt_GPSmap";
            this.txtVolt_GPSmap.ReadOnly = true;
            this.txtVolt_GPSmap.Size = new System.Drawing.Size(47, 29);
            this.txtVolt_GPSmap.TabIndex = 146;
            this.txtVolt_GPSmap.Text = "5";
            /*
            lblGPSm1_3
            */
            this.lblGPSm1_3.AutoSize = true;
            this.lblGPSm1_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm1_3.Location = new System.Drawing.Point(LEN_SA_CMD, 136);
            this.lblGPSm1_3.Name = "lblGPSm1_3";
            this.lblGPSm1_3.Size = new System.Drawing.Size(342, 24);
            this.lblGPSm1_3.TabIndex = 143;
            this.lblGPSm1_3.Text = "- Connect the Spectrum + LAC decoder";
            /*
            lblGPSm1_1
            */
            this.lblGPSm1_1.AutoSize = true;
            this.lblGPSm1_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm1_1.Location = new System.Drawing.Point(LEN_SA_CMD, 61);
            this.lblGPSm1_1.Name = "lblGPSm1_1";
            this.lblGPSm1_1.Size = new System.Drawing.Size(400, 24);
            this.lblGPSm1_1.TabIndex = 142;
            this.lblGPSm1_1.Text = "- Connect a GPS antenna on the rear GPS Port";
            /*
            lblGPSm1_2
            */
            this.lblGPSm1_2.AutoSize = true;
            this.lblGPSm1_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm1_2.Location = new System.Drawing.Point(LEN_SA_CMD, 97);
            this.lblGPSm1_2.Name = "lblGPSm1_2";
            this.lblGPSm1_2.Size = new System.Drawing.Size(267, 24);
            this.lblGPSm1_2.TabIndex = 141;
            this.lblGPSm1_2.Text = "- Set Voltage for GPS Antenna:";
            /*
            btnBack_GPSmap1
            */
            this.btnBack_GPSmap1.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_GPSmap1.Location = new System.Drawing.Point(557, 245);
            this.btnBack_GPSmap1.Name = "btnBack_GPSmap1";
            this.btnBack_GPSmap1.Size = new System.Drawing.Size(74, 49);
            this.btnBack_GPSmap1.TabIndex = 158;
            this.btnBack_GPSmap1.TabStop = false;
            this.btnBack_GPSmap1.Click += new System.EventHandler(this.btnBack_GPSmap1_Click);
            /*
            btnNext_GPSmap2
            */
            this.btnNext_GPSmap2.Image = global::VectorAssistant.Resource1.Next;
            this.btnNext_GPSmap2.Location = new System.Drawing.Point(633, 245);
            this.btnNext_GPSmap2.Name = "btnNext_GPSmap2";
            this.btnNext_GPSmap2.Size = new System.Drawing.Size(74, 49);
            this.btnNext_GPSmap2.TabIndex = 157;
            this.btnNext_GPSmap2.TabStop = false;
            this.btnNext_GPSmap2.Click += new System.EventHandler(this.btnNext_GPSmap2_Click);

            /*
            tabGPSmap2
            */
            this.tabGPSmap2.Controls.Add(this.lblGPSm2_5);
            this.tabGPSmap2.Controls.Add(this.lblGPSm2_3b);
            this.tabGPSmap2.Controls.Add(this.lblGPSm2_2b);
            this.tabGPSmap2.Controls.Add(this.lblGPSm2_1b);
            this.tabGPSmap2.Controls.Add(this.txtFreqGPSmap2);
            this.tabGPSmap2.Controls.Add(this.txtMinGPSm);
            this.tabGPSmap2.Controls.Add(this.lblGPSm2_4);
            this.tabGPSmap2.Controls.Add(this.lblGPSm2_0);
            this.tabGPSmap2.Controls.Add(this.txtSecGPSm);
            this.tabGPSmap2.Controls.Add(this.lblGPSm2_3);
            this.tabGPSmap2.Controls.Add(this.lblGPSm2_1);
            this.tabGPSmap2.Controls.Add(this.lblGPSm2_2);
            this.tabGPSmap2.Controls.Add(this.GO_GPSmap);
            this.tabGPSmap2.Controls.Add(this.btnBack_GPSmap2);
            this.tabGPSmap2.Controls.Add(this.btn_Min_GPSm_r);
            this.tabGPSmap2.Controls.Add(this.btn_Min_GPSm_l);
            this.tabGPSmap2.Controls.Add(this.btn_Sec_GPSm_r);
            this.tabGPSmap2.Controls.Add(this.btn_Sec_GPSm_l);
            this.tabGPSmap2.Location = new System.Drawing.Point(4, 22);
            this.tabGPSmap2.Name = "tabGPSmap2";
            this.tabGPSmap2.Size = new System.Drawing.Size(712, 324);
            this.tabGPSmap2.TabIndex = 24;
            this.tabGPSmap2.Text = "GPSmap2";
            this.tabGPSmap2.UseVisualStyleBackColor = true;
            /*
            lblGPSm2_5
            */
            this.lblGPSm2_5.AutoSize = true;
            this.lblGPSm2_5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm2_5.Location = new System.Drawing.Point(55, 258);
            this.lblGPSm2_5.Name = "lblGPSm2_5";
            this.lblGPSm2_5.Size = new System.Drawing.Size(347, 24);
            this.lblGPSm2_5.TabIndex = 177;
            this.lblGPSm2_5.Text = "Start Field strength + GPS Pos for Logfile";
            /*
            lblGPSm2_3b
            */
            this.lblGPSm2_3b.AutoSize = true;
            this.lblGPSm2_3b.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm2_3b.Location = new System.Drawing.Point(561, 134);
            this.lblGPSm2_3b.Name = "lblGPSm2_3b";
            this.lblGPSm2_3b.Size = new System.Drawing.Size(49, 24);
            this.lblGPSm2_3b.TabIndex = 176;
            this.lblGPSm2_3b.Text = "MHz";
            /*
            lblGPSm2_2b
            */
            this.lblGPSm2_2b.AutoSize = true;
            this.lblGPSm2_2b.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSm2_2b.Location = new System.Drawing.Point(553, 95);
            this.lblGPSm2_2b.Name = "lblGPSm2_2b";
        }

        #endregion


    }
}
