namespace VectorAssistant {
    partial class Form1 {
        private void InitializeComponentPart2() {
            this.lblA2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblA2.Location = new System.Drawing.Point(286, 123);
            this.lblA2.Name = "lblA2";
            this.lblA2.Size = new System.Drawing.Size(143, 18);
            this.lblA2.TabIndex = 19;
            this.lblA2.Text = "label10";
            this.lblA2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblA2.Click += new System.EventHandler(this.lblA2_Click);
            this.lblA2.MouseEnter += new System.EventHandler(this.lblA2_MouseEnter);
            // 
            // lblA1
            // 
            this.lblA1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblA1.Location = new System.Drawing.Point(88, 123);
            this.lblA1.Name = "lblA1";
            this.lblA1.Size = new System.Drawing.Size(145, 18);
            this.lblA1.TabIndex = 18;
            this.lblA1.Text = "label10";
            this.lblA1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblA1.Click += new System.EventHandler(this.lblA1_Click);
            this.lblA1.MouseEnter += new System.EventHandler(this.lblA1_MouseEnter);
            // 
            // btnA3
            // 
            this.btnA3.Location = new System.Drawing.Point(470, 45);
            this.btnA3.Name = "btnA3";
            this.btnA3.Size = new System.Drawing.Size(166, 107);
            this.btnA3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnA3.TabIndex = 16;
            this.btnA3.TabStop = false;
            this.btnA3.Click += new System.EventHandler(this.btnA3_Click);
            this.btnA3.MouseEnter += new System.EventHandler(this.btnA3_MouseEnter);
            this.btnA3.MouseLeave += new System.EventHandler(this.btnA3_MouseLeave);
            // 
            // btnA5
            // 
            this.btnA5.Location = new System.Drawing.Point(274, 173);
            this.btnA5.Name = "btnA5";
            this.btnA5.Size = new System.Drawing.Size(166, 107);
            this.btnA5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnA5.TabIndex = 15;
            this.btnA5.TabStop = false;
            this.btnA5.Click += new System.EventHandler(this.btnA5_Click);
            this.btnA5.MouseEnter += new System.EventHandler(this.btnA5_MouseEnter);
            this.btnA5.MouseLeave += new System.EventHandler(this.btnA5_MouseLeave);
            // 
            // btnA2
            // 
            this.btnA2.Location = new System.Drawing.Point(274, 45);
            this.btnA2.Name = "btnA2";
            this.btnA2.Size = new System.Drawing.Size(166, 107);
            this.btnA2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnA2.TabIndex = 14;
            this.btnA2.TabStop = false;
            this.btnA2.Click += new System.EventHandler(this.btnA2_Click);
            this.btnA2.MouseEnter += new System.EventHandler(this.btnA2_MouseEnter);
            this.btnA2.MouseLeave += new System.EventHandler(this.btnA2_MouseLeave);
            // 
            // btnA4
            // 
            this.btnA4.Location = new System.Drawing.Point(77, 173);
            this.btnA4.Name = "btnA4";
            this.btnA4.Size = new System.Drawing.Size(166, 107);
            this.btnA4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnA4.TabIndex = 13;
            this.btnA4.TabStop = false;
            this.btnA4.Click += new System.EventHandler(this.btnA4_Click);
            this.btnA4.MouseEnter += new System.EventHandler(this.btnA4_MouseEnter);
            this.btnA4.MouseLeave += new System.EventHandler(this.btnA4_MouseLeave);
            // 
            // btnA1
            // 
            this.btnA1.Location = new System.Drawing.Point(77, 45);
            this.btnA1.Name = "btnA1";
            this.btnA1.Size = new System.Drawing.Size(166, 107);
            this.btnA1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnA1.TabIndex = 12;
            this.btnA1.TabStop = false;
            this.btnA1.Click += new System.EventHandler(this.btnA1_Click);
            this.btnA1.MouseEnter += new System.EventHandler(this.btnA1_MouseEnter);
            this.btnA1.MouseLeave += new System.EventHandler(this.btnA1_MouseLeave);
            // 
            // tabFilter
            // 
            this.tabFilter.Controls.Add(this.btnFilter_back);
            this.tabFilter.Controls.Add(this.lblFilter);
            this.tabFilter.Controls.Add(this.lblF3);
            this.tabFilter.Controls.Add(this.lblF2);
            this.tabFilter.Controls.Add(this.lblF1);
            this.tabFilter.Controls.Add(this.btnF3);
            this.tabFilter.Controls.Add(this.btnF2);
            this.tabFilter.Controls.Add(this.btnF1);
            this.tabFilter.Location = new System.Drawing.Point(4, 22);
            this.tabFilter.Name = "tabFilter";
            this.tabFilter.Size = new System.Drawing.Size(712, 324);
            this.tabFilter.TabIndex = 14;
            this.tabFilter.Text = "tabFilter";
            this.tabFilter.UseVisualStyleBackColor = true;
            // 
            // btnFilter_back
            // 
            this.btnFilter_back.Image = global::VectorAssistant.Resource1.Back;
            this.btnFilter_back.Location = new System.Drawing.Point(557, 245);
            this.btnFilter_back.Name = "btnFilter_back";
            this.btnFilter_back.Size = new System.Drawing.Size(76, 49);
            this.btnFilter_back.TabIndex = 31;
            this.btnFilter_back.TabStop = false;
            this.btnFilter_back.Click += new System.EventHandler(this.btnFilter_back_Click);
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFilter.Location = new System.Drawing.Point(10, 8);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(155, 25);
            this.lblFilter.TabIndex = 30;
            this.lblFilter.Text = "Filter/Coupler";
            // 
            // lblF3
            // 
            this.lblF3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblF3.Location = new System.Drawing.Point(480, 123);
            this.lblF3.Name = "lblF3";
            this.lblF3.Size = new System.Drawing.Size(144, 18);
            this.lblF3.TabIndex = 29;
            this.lblF3.Text = "label10";
            this.lblF3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblF3.Click += new System.EventHandler(this.lblF3_Click);
            this.lblF3.MouseEnter += new System.EventHandler(this.lblF3_MouseEnter);
            // 
            // lblF2
            // 
            this.lblF2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblF2.Location = new System.Drawing.Point(286, 123);
            this.lblF2.Name = "lblF2";
            this.lblF2.Size = new System.Drawing.Size(143, 18);
            this.lblF2.TabIndex = 28;
            this.lblF2.Text = "label10";
            this.lblF2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblF2.Click += new System.EventHandler(this.lblF2_Click);
            this.lblF2.MouseEnter += new System.EventHandler(this.lblF2_MouseEnter);
            // 
            // lblF1
            // 
            this.lblF1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblF1.Location = new System.Drawing.Point(88, 123);
            this.lblF1.Name = "lblF1";
            this.lblF1.Size = new System.Drawing.Size(145, 18);
            this.lblF1.TabIndex = 27;
            this.lblF1.Text = "label10";
            this.lblF1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblF1.Click += new System.EventHandler(this.lblF1_Click);
            this.lblF1.MouseEnter += new System.EventHandler(this.lblF1_MouseEnter);
            // 
            // btnF3
            // 
            this.btnF3.Location = new System.Drawing.Point(470, 45);
            this.btnF3.Name = "btnF3";
            this.btnF3.Size = new System.Drawing.Size(166, 107);
            this.btnF3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnF3.TabIndex = 26;
            this.btnF3.TabStop = false;
            this.btnF3.Click += new System.EventHandler(this.btnF3_Click);
            this.btnF3.MouseEnter += new System.EventHandler(this.btnF3_MouseEnter);
            this.btnF3.MouseLeave += new System.EventHandler(this.btnF3_MouseLeave);
            // 
            // btnF2
            // 
            this.btnF2.Location = new System.Drawing.Point(274, 45);
            this.btnF2.Name = "btnF2";
            this.btnF2.Size = new System.Drawing.Size(166, 107);
            this.btnF2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnF2.TabIndex = 25;
            this.btnF2.TabStop = false;
            this.btnF2.Click += new System.EventHandler(this.btnF2_Click);
            this.btnF2.MouseEnter += new System.EventHandler(this.btnF2_MouseEnter);
            this.btnF2.MouseLeave += new System.EventHandler(this.btnF2_MouseLeave);
            // 
            // btnF1
            // 
            this.btnF1.Location = new System.Drawing.Point(77, 45);
            this.btnF1.Name = "btnF1";
            this.btnF1.Size = new System.Drawing.Size(166, 107);
            this.btnF1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnF1.TabIndex = 24;
            this.btnF1.TabStop = false;
            this.btnF1.Click += new System.EventHandler(this.btnF1_Click);
            this.btnF1.MouseEnter += new System.EventHandler(this.btnF1_MouseEnter);
            this.btnF1.MouseLeave += new System.EventHandler(this.btnF1_MouseLeave);
            // 
            // tabCable
            // 
            this.tabCable.Controls.Add(this.btnCable_back);
            this.tabCable.Controls.Add(this.lblCable);
            this.tabCable.Controls.Add(this.lblC2);
            this.tabCable.Controls.Add(this.lblC1);
            this.tabCable.Controls.Add(this.btnC2);
            this.tabCable.Controls.Add(this.btnC1);
            this.tabCable.Location = new System.Drawing.Point(4, 22);
            this.tabCable.Name = "tabCable";
            this.tabCable.Size = new System.Drawing.Size(712, 324);
            this.tabCable.TabIndex = 15;
            this.tabCable.Text = "tabCable";
            this.tabCable.UseVisualStyleBackColor = true;
            // 
            // btnCable_back
            // 
            this.btnCable_back.Image = global::VectorAssistant.Resource1.Back;
            this.btnCable_back.Location = new System.Drawing.Point(557, 245);
            this.btnCable_back.Name = "btnCable_back";
            this.btnCable_back.Size = new System.Drawing.Size(76, 49);
            this.btnCable_back.TabIndex = 36;
            this.btnCable_back.TabStop = false;
            this.btnCable_back.Click += new System.EventHandler(this.btnCable_back_Click);
            // 
            // lblCable
            // 
            this.lblCable.AutoSize = true;
            this.lblCable.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCable.Location = new System.Drawing.Point(10, 8);
            this.lblCable.Name = "lblCable";
            this.lblCable.Size = new System.Drawing.Size(73, 25);
            this.lblCable.TabIndex = 35;
            this.lblCable.Text = "Cable";
            // 
            // lblC2
            // 
            this.lblC2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2.Location = new System.Drawing.Point(286, 123);
            this.lblC2.Name = "lblC2";
            this.lblC2.Size = new System.Drawing.Size(143, 18);
            this.lblC2.TabIndex = 34;
            this.lblC2.Text = "label10";
            this.lblC2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblC2.Click += new System.EventHandler(this.lblC2_Click);
            this.lblC2.MouseEnter += new System.EventHandler(this.lblC2_MouseEnter);
            // 
            // lblC1
            // 
            this.lblC1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC1.Location = new System.Drawing.Point(88, 123);
            this.lblC1.Name = "lblC1";
            this.lblC1.Size = new System.Drawing.Size(145, 18);
            this.lblC1.TabIndex = 33;
            this.lblC1.Text = "label10";
            this.lblC1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblC1.Click += new System.EventHandler(this.lblC1_Click);
            this.lblC1.MouseEnter += new System.EventHandler(this.lblC1_MouseEnter);
            // 
            // btnC2
            // 
            this.btnC2.Location = new System.Drawing.Point(274, 45);
            this.btnC2.Name = "btnC2";
            this.btnC2.Size = new System.Drawing.Size(166, 107);
            this.btnC2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnC2.TabIndex = global::VectorAssistant.Form1.LEN_SA_CMD;
            this.btnC2.TabStop = false;
            this.btnC2.Click += new System.EventHandler(this.btnC2_Click);
            this.btnC2.MouseEnter += new System.EventHandler(this.btnC2_MouseEnter);
            this.btnC2.MouseLeave += new System.EventHandler(this.btnC2_MouseLeave);
            // 
            // btnC1
            // 
            this.btnC1.Location = new System.Drawing.Point(77, 45);
            this.btnC1.Name = "btnC1";
            this.btnC1.Size = new System.Drawing.Size(166, 107);
            this.btnC1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnC1.TabIndex = 31;
            this.btnC1.TabStop = false;
            this.btnC1.Click += new System.EventHandler(this.btnC1_Click);
            this.btnC1.MouseEnter += new System.EventHandler(this.btnC1_MouseEnter);
            this.btnC1.MouseLeave += new System.EventHandler(this.btnC1_MouseLeave);
            // 
            // tabSpectrum
            // 
            this.tabSpectrum.Controls.Add(this.btnSpectrum_back);
            this.tabSpectrum.Controls.Add(this.lblSpectrum);
            this.tabSpectrum.Controls.Add(this.lblS4);
            this.tabSpectrum.Controls.Add(this.lblS3);
            this.tabSpectrum.Controls.Add(this.lblS2);
            this.tabSpectrum.Controls.Add(this.lblS1);
            this.tabSpectrum.Controls.Add(this.btnS3);
            this.tabSpectrum.Controls.Add(this.btnS2);
            this.tabSpectrum.Controls.Add(this.btnS4);
            this.tabSpectrum.Controls.Add(this.btnS1);
            this.tabSpectrum.Location = new System.Drawing.Point(4, 22);
            this.tabSpectrum.Name = "tabSpectrum";
            this.tabSpectrum.Size = new System.Drawing.Size(712, 324);
            this.tabSpectrum.TabIndex = 16;
            this.tabSpectrum.Text = "tabSpectrum";
            this.tabSpectrum.UseVisualStyleBackColor = true;
            // 
            // btnSpectrum_back
            // 
            this.btnSpectrum_back.Image = global::VectorAssistant.Resource1.Back;
            this.btnSpectrum_back.Location = new System.Drawing.Point(557, 245);
            this.btnSpectrum_back.Name = "btnSpectrum_back";
            this.btnSpectrum_back.Size = new System.Drawing.Size(76, 49);
            this.btnSpectrum_back.TabIndex = 35;
            this.btnSpectrum_back.TabStop = false;
            this.btnSpectrum_back.Click += new System.EventHandler(this.btnSpectrum_back_Click);
            // 
            // lblSpectrum
            // 
            this.lblSpectrum.AutoSize = true;
            this.lblSpectrum.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSpectrum.Location = new System.Drawing.Point(10, 8);
            this.lblSpectrum.Name = "lblSpectrum";
            this.lblSpectrum.Size = new System.Drawing.Size(111, 25);
            this.lblSpectrum.TabIndex = 34;
            this.lblSpectrum.Text = "Spectrum";
            // 
            // lblS4
            // 
            this.lblS4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblS4.Location = new System.Drawing.Point(82, 236);
            this.lblS4.Name = "lblS4";
            this.lblS4.Size = new System.Drawing.Size(155, 38);
            this.lblS4.TabIndex = global::VectorAssistant.Form1.LEN_SA_CMD;
            this.lblS4.Text = "label10";
            this.lblS4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblS4.Click += new System.EventHandler(this.lblS4_Click);
            this.lblS4.MouseEnter += new System.EventHandler(this.lblS4_MouseEnter);
            // 
            // lblS3
            // 
            this.lblS3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblS3.Location = new System.Drawing.Point(480, 113);
            this.lblS3.Name = "lblS3";
            this.lblS3.Size = new System.Drawing.Size(144, 36);
            this.lblS3.TabIndex = 31;
            this.lblS3.Text = "label10";
            this.lblS3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblS3.Click += new System.EventHandler(this.lblS3_Click);
            this.lblS3.MouseEnter += new System.EventHandler(this.lblS3_MouseEnter);
            // 
            // lblS2
            // 
            this.lblS2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblS2.Location = new System.Drawing.Point(286, 110);
            this.lblS2.Name = "lblS2";
            this.lblS2.Size = new System.Drawing.Size(143, 38);
            this.lblS2.TabIndex = 30;
            this.lblS2.Text = "label10";
            this.lblS2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblS2.Click += new System.EventHandler(this.lblS2_Click);
            this.lblS2.MouseEnter += new System.EventHandler(this.lblS2_MouseEnter);
            // 
            // lblS1
            // 
            this.lblS1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblS1.Location = new System.Drawing.Point(88, 123);
            this.lblS1.Name = "lblS1";
            this.lblS1.Size = new System.Drawing.Size(145, 18);
            this.lblS1.TabIndex = 29;
            this.lblS1.Text = "label10";
            this.lblS1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblS1.Click += new System.EventHandler(this.lblS1_Click);
            this.lblS1.MouseEnter += new System.EventHandler(this.lblS1_MouseEnter);
            // 
            // btnS3
            // 
            this.btnS3.Location = new System.Drawing.Point(470, 45);
            this.btnS3.Name = "btnS3";
            this.btnS3.Size = new System.Drawing.Size(166, 107);
            this.btnS3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnS3.TabIndex = 28;
            this.btnS3.TabStop = false;
            this.btnS3.Click += new System.EventHandler(this.btnS3_Click);
            this.btnS3.MouseEnter += new System.EventHandler(this.btnS3_MouseEnter);
            this.btnS3.MouseLeave += new System.EventHandler(this.btnS3_MouseLeave);
            // 
            // btnS2
            // 
            this.btnS2.Location = new System.Drawing.Point(274, 45);
            this.btnS2.Name = "btnS2";
            this.btnS2.Size = new System.Drawing.Size(166, 107);
            this.btnS2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnS2.TabIndex = 26;
            this.btnS2.TabStop = false;
            this.btnS2.Click += new System.EventHandler(this.btnS2_Click);
            this.btnS2.MouseEnter += new System.EventHandler(this.btnS2_MouseEnter);
            this.btnS2.MouseLeave += new System.EventHandler(this.btnS2_MouseLeave);
            // 
            // btnS4
            // 
            this.btnS4.Location = new System.Drawing.Point(77, 173);
            this.btnS4.Name = "btnS4";
            this.btnS4.Size = new System.Drawing.Size(166, 107);
            this.btnS4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnS4.TabIndex = 25;
            this.btnS4.TabStop = false;
            this.btnS4.Click += new System.EventHandler(this.btnS4_Click);
            this.btnS4.MouseEnter += new System.EventHandler(this.btnS4_MouseEnter);
            this.btnS4.MouseLeave += new System.EventHandler(this.btnS4_MouseLeave);
            // 
            // btnS1
            // 
            this.btnS1.Location = new System.Drawing.Point(77, 45);
            this.btnS1.Name = "btnS1";
            this.btnS1.Size = new System.Drawing.Size(166, 107);
            this.btnS1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnS1.TabIndex = 24;
            this.btnS1.TabStop = false;
            this.btnS1.Click += new System.EventHandler(this.btnS1_Click);
            this.btnS1.MouseEnter += new System.EventHandler(this.btnS1_MouseEnter);
            this.btnS1.MouseLeave += new System.EventHandler(this.btnS1_MouseLeave);
            // 
            // tabInhouse
            // 
            this.tabInhouse.Controls.Add(this.btnInHouse_back);
            this.tabInhouse.Controls.Add(this.lblInhouse);
            this.tabInhouse.Controls.Add(this.lblH1);
            this.tabInhouse.Controls.Add(this.lblH3);
            this.tabInhouse.Controls.Add(this.lblH2);
            this.tabInhouse.Controls.Add(this.lblH4);
            this.tabInhouse.Controls.Add(this.btnH3);
            this.tabInhouse.Controls.Add(this.btnH2);
            this.tabInhouse.Controls.Add(this.btnH4);
            this.tabInhouse.Controls.Add(this.btnH1);
            this.tabInhouse.Location = new System.Drawing.Point(4, 22);
            this.tabInhouse.Name = "tabInhouse";
            this.tabInhouse.Size = new System.Drawing.Size(712, 324);
            this.tabInhouse.TabIndex = 17;
            this.tabInhouse.Text = "tabInhouse";
            this.tabInhouse.UseVisualStyleBackColor = true;
            // 
            // btnInHouse_back
            // 
            this.btnInHouse_back.Image = global::VectorAssistant.Resource1.Back;
            this.btnInHouse_back.Location = new System.Drawing.Point(557, 245);
            this.btnInHouse_back.Name = "btnInHouse_back";
            this.btnInHouse_back.Size = new System.Drawing.Size(76, 49);
            this.btnInHouse_back.TabIndex = 44;
            this.btnInHouse_back.TabStop = false;
            this.btnInHouse_back.Click += new System.EventHandler(this.btnInHouse_back_Click);
            // 
            // lblInhouse
            // 
            this.lblInhouse.AutoSize = true;
            this.lblInhouse.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInhouse.Location = new System.Drawing.Point(10, 8);
            this.lblInhouse.Name = "lblInhouse";
            this.lblInhouse.Size = new System.Drawing.Size(95, 25);
            this.lblInhouse.TabIndex = 43;
            this.lblInhouse.Text = "Inhouse";
            // 
            // lblH1
            // 
            this.lblH1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblH1.Location = new System.Drawing.Point(90, 110);
            this.lblH1.Name = "lblH1";
            this.lblH1.Size = new System.Drawing.Size(142, 38);
            this.lblH1.TabIndex = 42;
            this.lblH1.Text = "label10";
            this.lblH1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblH1.Click += new System.EventHandler(this.lblH1_Click);
            this.lblH1.MouseEnter += new System.EventHandler(this.lblH1_MouseEnter);
            // 
            // lblH3
            // 
            this.lblH3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblH3.Location = new System.Drawing.Point(480, 112);
            this.lblH3.Name = "lblH3";
            this.lblH3.Size = new System.Drawing.Size(144, 36);
            this.lblH3.TabIndex = 41;
            this.lblH3.Text = "label10";
            this.lblH3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblH3.Click += new System.EventHandler(this.lblH3_Click);
            this.lblH3.MouseEnter += new System.EventHandler(this.lblH3_MouseEnter);
            // 
            // lblH2
            // 
            this.lblH2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblH2.Location = new System.Drawing.Point(286, 110);
            this.lblH2.Name = "lblH2";
            this.lblH2.Size = new System.Drawing.Size(143, 38);
            this.lblH2.TabIndex = 40;
            this.lblH2.Text = "label10";
            this.lblH2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblH2.Click += new System.EventHandler(this.lblH2_Click);
            this.lblH2.MouseEnter += new System.EventHandler(this.lblH2_MouseEnter);
            // 
            // lblH4
            // 
            this.lblH4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblH4.Location = new System.Drawing.Point(87, 251);
            this.lblH4.Name = "lblH4";
            this.lblH4.Size = new System.Drawing.Size(145, 18);
            this.lblH4.TabIndex = 39;
            this.lblH4.Text = "label10";
            this.lblH4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblH4.Click += new System.EventHandler(this.lblH4_Click);
            this.lblH4.MouseEnter += new System.EventHandler(this.lblH4_MouseEnter);
            // 
            // btnH3
            // 
            this.btnH3.Location = new System.Drawing.Point(470, 45);
            this.btnH3.Name = "btnH3";
            this.btnH3.Size = new System.Drawing.Size(166, 107);
            this.btnH3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnH3.TabIndex = 38;
            this.btnH3.TabStop = false;
            this.btnH3.Click += new System.EventHandler(this.btnH3_Click);
            this.btnH3.MouseEnter += new System.EventHandler(this.btnH3_MouseEnter);
            this.btnH3.MouseLeave += new System.EventHandler(this.btnH3_MouseLeave);
            // 
            // btnH2
            // 
            this.btnH2.Location = new System.Drawing.Point(274, 45);
            this.btnH2.Name = "btnH2";
            this.btnH2.Size = new System.Drawing.Size(166, 107);
            this.btnH2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnH2.TabIndex = 37;
            this.btnH2.TabStop = false;
            this.btnH2.Click += new System.EventHandler(this.btnH2_Click);
            this.btnH2.MouseEnter += new System.EventHandler(this.btnH2_MouseEnter);
            this.btnH2.MouseLeave += new System.EventHandler(this.btnH2_MouseLeave);
            // 
            // btnH4
            // 
            this.btnH4.Location = new System.Drawing.Point(77, 173);
            this.btnH4.Name = "btnH4";
            this.btnH4.Size = new System.Drawing.Size(166, 107);
            this.btnH4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnH4.TabIndex = 36;
            this.btnH4.TabStop = false;
            this.btnH4.Click += new System.EventHandler(this.btnH4_Click);
            this.btnH4.MouseEnter += new System.EventHandler(this.btnH4_MouseEnter);
            this.btnH4.MouseLeave += new System.EventHandler(this.btnH4_MouseLeave);
            // 
            // btnH1
            // 
            this.btnH1.Location = new System.Drawing.Point(77, 45);
            this.btnH1.Name = "btnH1";
            this.btnH1.Size = new System.Drawing.Size(166, 107);
            this.btnH1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnH1.TabIndex = 35;
            this.btnH1.TabStop = false;
            this.btnH1.Click += new System.EventHandler(this.btnH1_Click);
            this.btnH1.MouseEnter += new System.EventHandler(this.btnH1_MouseEnter);
            this.btnH1.MouseLeave += new System.EventHandler(this.btnH1_MouseLeave);
            // 
            // tabError
            // 
            this.tabError.Controls.Add(this.btnBack_err);
            this.tabError.Controls.Add(this.lbl_underContruction);
            this.tabError.Location = new System.Drawing.Point(4, 22);
            this.tabError.Name = "tabError";
            this.tabError.Padding = new System.Windows.Forms.Padding(3);
            this.tabError.Size = new System.Drawing.Size(712, 324);
            this.tabError.TabIndex = 0;
            this.tabError.Text = "error";
            this.tabError.UseVisualStyleBackColor = true;
            // 
            // btnBack_err
            // 
            this.btnBack_err.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_err.Location = new System.Drawing.Point(306, 155);
            this.btnBack_err.Name = "btnBack_err";
            this.btnBack_err.Size = new System.Drawing.Size(76, 49);
            this.btnBack_err.TabIndex = 25;
            this.btnBack_err.TabStop = false;
            this.btnBack_err.Click += new System.EventHandler(this.btnBack_err_Click);
            // 
            // lbl_underContruction
            // 
            this.lbl_underContruction.AutoSize = true;
            this.lbl_underContruction.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_underContruction.Location = new System.Drawing.Point(233, 118);
            this.lbl_underContruction.Name = "lbl_underContruction";
            this.lbl_underContruction.Size = new System.Drawing.Size(215, 25);
            this.lbl_underContruction.TabIndex = 18;
            this.lbl_underContruction.Text = "Under Construction";
            // 
            // tabS11_0
            // 
            this.tabS11_0.Controls.Add(this.labelWaitS11);
            this.tabS11_0.Controls.Add(this.btnBack_s11_0);
            this.tabS11_0.Controls.Add(this.lbl_S11_0_3);
            this.tabS11_0.Controls.Add(this.lbl_S11_0_4);
            this.tabS11_0.Controls.Add(this.lbl_S11_0_2);
            this.tabS11_0.Controls.Add(this.lbl_S11_0_1);
            this.tabS11_0.Controls.Add(this.btnS11_0_A);
            this.tabS11_0.Controls.Add(this.btnS11_0_B);
            this.tabS11_0.Location = new System.Drawing.Point(4, 22);
            this.tabS11_0.Name = "tabS11_0";
            this.tabS11_0.Size = new System.Drawing.Size(712, 324);
            this.tabS11_0.TabIndex = 18;
            this.tabS11_0.Text = "S11_0";
            this.tabS11_0.UseVisualStyleBackColor = true;
            // 
            // labelWaitS11
            // 
            this.labelWaitS11.AutoSize = true;
            this.labelWaitS11.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWaitS11.ForeColor = System.Drawing.Color.Red;
            this.labelWaitS11.Location = new System.Drawing.Point(308, 74);
            this.labelWaitS11.Name = "labelWaitS11";
            this.labelWaitS11.Size = new System.Drawing.Size(49, 20);
            this.labelWaitS11.TabIndex = 94;
            this.labelWaitS11.Text = "wait...";
            // 
            // btnBack_s11_0
            // 
            this.btnBack_s11_0.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_s11_0.Location = new System.Drawing.Point(557, 245);
            this.btnBack_s11_0.Name = "btnBack_s11_0";
            this.btnBack_s11_0.Size = new System.Drawing.Size(76, 49);
            this.btnBack_s11_0.TabIndex = 24;
            this.btnBack_s11_0.TabStop = false;
            this.btnBack_s11_0.Click += new System.EventHandler(this.btnBack_s11_0_Click);
            // 
            // lbl_S11_0_3
            // 
            this.lbl_S11_0_3.AutoSize = true;
            this.lbl_S11_0_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_0_3.Location = new System.Drawing.Point(89, 114);
            this.lbl_S11_0_3.Name = "lbl_S11_0_3";
            this.lbl_S11_0_3.Size = new System.Drawing.Size(125, 24);
            this.lbl_S11_0_3.TabIndex = 22;
            this.lbl_S11_0_3.Text = "Load a Preset";
            // 
            // lbl_S11_0_4
            // 
            this.lbl_S11_0_4.AutoSize = true;
            this.lbl_S11_0_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_0_4.Location = new System.Drawing.Point(89, 183);
            this.lbl_S11_0_4.Name = "lbl_S11_0_4";
            this.lbl_S11_0_4.Size = new System.Drawing.Size(185, 24);
            this.lbl_S11_0_4.TabIndex = 23;
            this.lbl_S11_0_4.Text = "Manual configuration";
            // 
            // lbl_S11_0_2
            // 
            this.lbl_S11_0_2.AutoSize = true;
            this.lbl_S11_0_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_0_2.Location = new System.Drawing.Point(11, 49);
            this.lbl_S11_0_2.Name = "lbl_S11_0_2";
            this.lbl_S11_0_2.Size = new System.Drawing.Size(164, 24);
            this.lbl_S11_0_2.TabIndex = 19;
            this.lbl_S11_0_2.Text = "Choose an option:";
            // 
            // lbl_S11_0_1
            // 
            this.lbl_S11_0_1.AutoSize = true;
            this.lbl_S11_0_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_0_1.Location = new System.Drawing.Point(8, 10);
            this.lbl_S11_0_1.Name = "lbl_S11_0_1";
            this.lbl_S11_0_1.Size = new System.Drawing.Size(296, 25);
            this.lbl_S11_0_1.TabIndex = 18;
            this.lbl_S11_0_1.Text = "S11 Antenna Measurement";
            // 
            // btnS11_0_A
            // 
            this.btnS11_0_A.Image = global::VectorAssistant.Resource1.Btnimg_h;
            this.btnS11_0_A.Location = new System.Drawing.Point(528, 89);
            this.btnS11_0_A.Name = "btnS11_0_A";
            this.btnS11_0_A.Size = new System.Drawing.Size(95, 61);
            this.btnS11_0_A.TabIndex = 20;
            this.btnS11_0_A.TabStop = false;
            this.btnS11_0_A.Click += new System.EventHandler(this.btnS11_0_A_Click);
            // 
            // btnS11_0_B
            // 
            this.btnS11_0_B.Image = global::VectorAssistant.Resource1.Btnimg;
            this.btnS11_0_B.Location = new System.Drawing.Point(528, 156);
            this.btnS11_0_B.Name = "btnS11_0_B";
            this.btnS11_0_B.Size = new System.Drawing.Size(95, 61);
            this.btnS11_0_B.TabIndex = 21;
            this.btnS11_0_B.TabStop = false;
            this.btnS11_0_B.Click += new System.EventHandler(this.btnS11_0_B_Click);
            // 
            // tabS11_1
            // 
            this.tabS11_1.Controls.Add(this.lbl_S11_1_or);
            this.tabS11_1.Controls.Add(this.label24);
            this.tabS11_1.Controls.Add(this.label28);
            this.tabS11_1.Controls.Add(this.textBoxFreqSpan);
            this.tabS11_1.Controls.Add(this.lbl_S11_1_6);
            this.tabS11_1.Controls.Add(this.lbl_S11_1_5);
            this.tabS11_1.Controls.Add(this.textBoxFreqCenter);
            this.tabS11_1.Controls.Add(this.label13);
            this.tabS11_1.Controls.Add(this.label12);
            this.tabS11_1.Controls.Add(this.textBoxFreqStop);
            this.tabS11_1.Controls.Add(this.lbl_S11_1_4);
            this.tabS11_1.Controls.Add(this.lbl_S11_1_3);
            this.tabS11_1.Controls.Add(this.textBoxFreqStart);
            this.tabS11_1.Controls.Add(this.lbl_S11_1_2);
            this.tabS11_1.Controls.Add(this.lbl_S11_1_1);
            this.tabS11_1.Controls.Add(this.btnBack_S11_1);
            this.tabS11_1.Controls.Add(this.btnS11_1go);
            this.tabS11_1.Location = new System.Drawing.Point(4, 22);
            this.tabS11_1.Name = "tabS11_1";
            this.tabS11_1.Padding = new System.Windows.Forms.Padding(3);
            this.tabS11_1.Size = new System.Drawing.Size(712, 324);
            this.tabS11_1.TabIndex = 1;
            this.tabS11_1.Text = "S11_1";
            this.tabS11_1.UseVisualStyleBackColor = true;
            // 
            // lbl_S11_1_or
            // 
            this.lbl_S11_1_or.AutoSize = true;
            this.lbl_S11_1_or.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_1_or.Location = new System.Drawing.Point(75, 157);
            this.lbl_S11_1_or.Name = "lbl_S11_1_or";
            this.lbl_S11_1_or.Size = new System.Drawing.Size(27, 24);
            this.lbl_S11_1_or.TabIndex = 33;
            this.lbl_S11_1_or.Text = "or";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label24.Location = new System.Drawing.Point(414, 230);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(49, 24);
            this.label24.TabIndex = global::VectorAssistant.Form1.LEN_SA_CMD;
            this.label24.Text = "MHz";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label28.Location = new System.Drawing.Point(414, 187);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(49, 24);
            this.label28.TabIndex = 31;
            this.label28.Text = "MHz";
            // 
            // textBoxFreqSpan
            // 
            this.textBoxFreqSpan.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFreqSpan.Location = new System.Drawing.Point(194, 228);
            this.textBoxFreqSpan.Name = "textBoxFreqSpan";
            this.textBoxFreqSpan.Size = new System.Drawing.Size(214, 26);
            this.textBoxFreqSpan.TabIndex = 30;
            // 
            // lbl_S11_1_6
            // 
            this.lbl_S11_1_6.AutoSize = true;
            this.lbl_S11_1_6.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_1_6.Location = new System.Drawing.Point(75, 230);
            this.lbl_S11_1_6.Name = "lbl_S11_1_6";
            this.lbl_S11_1_6.Size = new System.Drawing.Size(54, 24);
            this.lbl_S11_1_6.TabIndex = 29;
            this.lbl_S11_1_6.Text = "Span";
            // 
            // lbl_S11_1_5
            // 
            this.lbl_S11_1_5.AutoSize = true;
            this.lbl_S11_1_5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_1_5.Location = new System.Drawing.Point(75, 187);
            this.lbl_S11_1_5.Name = "lbl_S11_1_5";
            this.lbl_S11_1_5.Size = new System.Drawing.Size(116, 24);
            this.lbl_S11_1_5.TabIndex = 28;
            this.lbl_S11_1_5.Text = "Center Freq.";
            // 
            // textBoxFreqCenter
            // 
            this.textBoxFreqCenter.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFreqCenter.Location = new System.Drawing.Point(194, 187);
            this.textBoxFreqCenter.Name = "textBoxFreqCenter";
            this.textBoxFreqCenter.Size = new System.Drawing.Size(214, 26);
            this.textBoxFreqCenter.TabIndex = 27;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(414, 131);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(49, 24);
            this.label13.TabIndex = 25;
            this.label13.Text = "MHz";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(414, 88);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(49, 24);
            this.label12.TabIndex = 24;
            this.label12.Text = "MHz";
            // 
            // textBoxFreqStop
            // 
            this.textBoxFreqStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFreqStop.Location = new System.Drawing.Point(194, 129);
            this.textBoxFreqStop.Name = "textBoxFreqStop";
            this.textBoxFreqStop.Size = new System.Drawing.Size(214, 26);
            this.textBoxFreqStop.TabIndex = 23;
            // 
            // lbl_S11_1_4
            // 
            this.lbl_S11_1_4.AutoSize = true;
            this.lbl_S11_1_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_1_4.Location = new System.Drawing.Point(75, 131);
            this.lbl_S11_1_4.Name = "lbl_S11_1_4";
            this.lbl_S11_1_4.Size = new System.Drawing.Size(98, 24);
            this.lbl_S11_1_4.TabIndex = 22;
            this.lbl_S11_1_4.Text = "Stop Freq.";
            // 
            // lbl_S11_1_3
            // 
            this.lbl_S11_1_3.AutoSize = true;
            this.lbl_S11_1_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_1_3.Location = new System.Drawing.Point(75, 87);
            this.lbl_S11_1_3.Name = "lbl_S11_1_3";
            this.lbl_S11_1_3.Size = new System.Drawing.Size(96, 24);
            this.lbl_S11_1_3.TabIndex = 21;
            this.lbl_S11_1_3.Text = "Start Freq.";
            // 
            // textBoxFreqStart
            // 
            this.textBoxFreqStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFreqStart.Location = new System.Drawing.Point(194, 88);
            this.textBoxFreqStart.Name = "textBoxFreqStart";
            this.textBoxFreqStart.Size = new System.Drawing.Size(214, 26);
            this.textBoxFreqStart.TabIndex = 19;
            // 
            // lbl_S11_1_2
            // 
            this.lbl_S11_1_2.AutoSize = true;
            this.lbl_S11_1_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_1_2.Location = new System.Drawing.Point(11, 46);
            this.lbl_S11_1_2.Name = "lbl_S11_1_2";
            this.lbl_S11_1_2.Size = new System.Drawing.Size(214, 24);
            this.lbl_S11_1_2.TabIndex = 17;
            this.lbl_S11_1_2.Text = "Specify frequency range";
            // 
            // lbl_S11_1_1
            // 
            this.lbl_S11_1_1.AutoSize = true;
            this.lbl_S11_1_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_1_1.Location = new System.Drawing.Point(8, 10);
            this.lbl_S11_1_1.Name = "lbl_S11_1_1";
            this.lbl_S11_1_1.Size = new System.Drawing.Size(296, 25);
            this.lbl_S11_1_1.TabIndex = 16;
            this.lbl_S11_1_1.Text = "S11 Antenna Measurement";
            // 
            // btnBack_S11_1
            // 
            this.btnBack_S11_1.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_S11_1.Location = new System.Drawing.Point(557, 245);
            this.btnBack_S11_1.Name = "btnBack_S11_1";
            this.btnBack_S11_1.Size = new System.Drawing.Size(76, 49);
            this.btnBack_S11_1.TabIndex = 26;
            this.btnBack_S11_1.TabStop = false;
            this.btnBack_S11_1.Click += new System.EventHandler(this.btnBack_S11_1_Click);
            // 
            // btnS11_1go
            // 
            this.btnS11_1go.Image = global::VectorAssistant.Resource1.Next;
            this.btnS11_1go.Location = new System.Drawing.Point(633, 245);
            this.btnS11_1go.Name = "btnS11_1go";
            this.btnS11_1go.Size = new System.Drawing.Size(76, 49);
            this.btnS11_1go.TabIndex = 18;
            this.btnS11_1go.TabStop = false;
            this.btnS11_1go.Click += new System.EventHandler(this.btnS11_1go_Click);
            // 
            // tabS11_2
            // 
            this.tabS11_2.Controls.Add(this.btnBack_S11_2);
            this.tabS11_2.Controls.Add(this.picturel5);
            this.tabS11_2.Controls.Add(this.picturel4);
            this.tabS11_2.Controls.Add(this.picturel3);
            this.tabS11_2.Controls.Add(this.picturel2);
            this.tabS11_2.Controls.Add(this.picturel1);
            this.tabS11_2.Controls.Add(this.picturel0);
            this.tabS11_2.Controls.Add(this.btnS11_2go);
            this.tabS11_2.Controls.Add(this.lbl_S11_2_3);
            this.tabS11_2.Controls.Add(this.label29);
            this.tabS11_2.Controls.Add(this.textBoxMK8);
            this.tabS11_2.Controls.Add(this.lbl_S11_2_m8);
            this.tabS11_2.Controls.Add(this.label27);
            this.tabS11_2.Controls.Add(this.textBoxMK4);
            this.tabS11_2.Controls.Add(this.lbl_S11_2_m4);
            this.tabS11_2.Controls.Add(this.label25);
            this.tabS11_2.Controls.Add(this.textBoxMK7);
            this.tabS11_2.Controls.Add(this.lbl_S11_2_m7);
            this.tabS11_2.Controls.Add(this.label23);
            this.tabS11_2.Controls.Add(this.textBoxMK3);
            this.tabS11_2.Controls.Add(this.lbl_S11_2_m3);
            this.tabS11_2.Controls.Add(this.label21);
            this.tabS11_2.Controls.Add(this.textBoxMK6);
            this.tabS11_2.Controls.Add(this.lbl_S11_2_m6);
            this.tabS11_2.Controls.Add(this.label19);
            this.tabS11_2.Controls.Add(this.textBoxMK2);
            this.tabS11_2.Controls.Add(this.lbl_S11_2_m2);
            this.tabS11_2.Controls.Add(this.label17);
            this.tabS11_2.Controls.Add(this.textBoxMK5);
            this.tabS11_2.Controls.Add(this.lbl_S11_2_m5);
            this.tabS11_2.Controls.Add(this.label16);
            this.tabS11_2.Controls.Add(this.textBoxMK1);
            this.tabS11_2.Controls.Add(this.lbl_S11_2_m1);
            this.tabS11_2.Controls.Add(this.lbl_S11_2_2);
            this.tabS11_2.Controls.Add(this.lbl_S11_2_1);
            this.tabS11_2.Location = new System.Drawing.Point(4, 22);
            this.tabS11_2.Name = "tabS11_2";
            this.tabS11_2.Size = new System.Drawing.Size(712, 324);
            this.tabS11_2.TabIndex = 2;
            this.tabS11_2.Text = "S11_2";
            this.tabS11_2.UseVisualStyleBackColor = true;
            // 
            // btnBack_S11_2
            // 
            this.btnBack_S11_2.Image = global::VectorAssistant.Resource1.Back;
            this.btnBack_S11_2.Location = new System.Drawing.Point(557, 245);
            this.btnBack_S11_2.Name = "btnBack_S11_2";
            this.btnBack_S11_2.Size = new System.Drawing.Size(76, 49);
            this.btnBack_S11_2.TabIndex = 55;
            this.btnBack_S11_2.TabStop = false;
            this.btnBack_S11_2.Click += new System.EventHandler(this.btnBack_S11_2_Click);
            // 
            // picturel5
            // 
            this.picturel5.Image = global::VectorAssistant.Properties.Resources.l5;
            this.picturel5.Location = new System.Drawing.Point(466, 223);
            this.picturel5.Name = "picturel5";
            this.picturel5.Size = new System.Drawing.Size(83, 42);
            this.picturel5.TabIndex = 54;
            this.picturel5.TabStop = false;
            this.picturel5.Click += new System.EventHandler(this.picturel5_Click);
            // 
            // picturel4
            // 
            this.picturel4.Image = global::VectorAssistant.Properties.Resources.l4;
            this.picturel4.Location = new System.Drawing.Point(377, 223);
            this.picturel4.Name = "picturel4";
            this.picturel4.Size = new System.Drawing.Size(83, 42);
            this.picturel4.TabIndex = 53;
            this.picturel4.TabStop = false;
            this.picturel4.Click += new System.EventHandler(this.picturel4_Click);
            // 
            // picturel3
            // 
            this.picturel3.Image = global::VectorAssistant.Properties.Resources.l3;
            this.picturel3.Location = new System.Drawing.Point(288, 223);
            this.picturel3.Name = "picturel3";
            this.picturel3.Size = new System.Drawing.Size(83, 42);
            this.picturel3.TabIndex = 52;
            this.picturel3.TabStop = false;
            this.picturel3.Click += new System.EventHandler(this.picturel3_Click);
            // 
            // picturel2
            // 
            this.picturel2.Image = global::VectorAssistant.Properties.Resources.l2;
            this.picturel2.Location = new System.Drawing.Point(199, 223);
            this.picturel2.Name = "picturel2";
            this.picturel2.Size = new System.Drawing.Size(83, 42);
            this.picturel2.TabIndex = 51;
            this.picturel2.TabStop = false;
            this.picturel2.Click += new System.EventHandler(this.picturel2_Click);
            // 
            // picturel1
            // 
            this.picturel1.Image = global::VectorAssistant.Properties.Resources.l1;
            this.picturel1.Location = new System.Drawing.Point(111, 223);
            this.picturel1.Name = "picturel1";
            this.picturel1.Size = new System.Drawing.Size(83, 42);
            this.picturel1.TabIndex = 50;
            this.picturel1.TabStop = false;
            this.picturel1.Click += new System.EventHandler(this.picturel1_Click);
            // 
            // picturel0
            // 
            this.picturel0.Image = global::VectorAssistant.Properties.Resources.l0_on;
            this.picturel0.Location = new System.Drawing.Point(24, 223);
            this.picturel0.Name = "picturel0";
            this.picturel0.Size = new System.Drawing.Size(83, 42);
            this.picturel0.TabIndex = 49;
            this.picturel0.TabStop = false;
            this.picturel0.Click += new System.EventHandler(this.picturel0_Click);
            // 
            // btnS11_2go
            // 
            this.btnS11_2go.Image = global::VectorAssistant.Resource1.Next;
            this.btnS11_2go.Location = new System.Drawing.Point(633, 245);
            this.btnS11_2go.Name = "btnS11_2go";
            this.btnS11_2go.Size = new System.Drawing.Size(76, 49);
            this.btnS11_2go.TabIndex = 48;
            this.btnS11_2go.TabStop = false;
            this.btnS11_2go.Click += new System.EventHandler(this.btnS11_2go_Click);
            // 
            // lbl_S11_2_3
            // 
            this.lbl_S11_2_3.AutoSize = true;
            this.lbl_S11_2_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_2_3.Location = new System.Drawing.Point(24, 188);
            this.lbl_S11_2_3.Name = "lbl_S11_2_3";
            this.lbl_S11_2_3.Size = new System.Drawing.Size(204, 24);
            this.lbl_S11_2_3.TabIndex = 47;
            this.lbl_S11_2_3.Text = "Choose Marker Layout:";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label29.Location = new System.Drawing.Point(564, 156);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(49, 24);
            this.label29.TabIndex = 46;
            this.label29.Text = "MHz";
            // 
            // textBoxMK8
            // 
            this.textBoxMK8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK8.Location = new System.Drawing.Point(424, 156);
            this.textBoxMK8.Name = "textBoxMK8";
            this.textBoxMK8.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK8.TabIndex = 45;
            // 
            // lbl_S11_2_m8
            // 
            this.lbl_S11_2_m8.AutoSize = true;
            this.lbl_S11_2_m8.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_2_m8.Location = new System.Drawing.Point(339, 157);
            this.lbl_S11_2_m8.Name = "lbl_S11_2_m8";
            this.lbl_S11_2_m8.Size = new System.Drawing.Size(83, 24);
            this.lbl_S11_2_m8.TabIndex = 44;
            this.lbl_S11_2_m8.Text = "Marker 8";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label27.Location = new System.Drawing.Point(256, 157);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(49, 24);
            this.label27.TabIndex = 43;
            this.label27.Text = "MHz";
            // 
            // textBoxMK4
            // 
            this.textBoxMK4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK4.Location = new System.Drawing.Point(116, 157);
            this.textBoxMK4.Name = "textBoxMK4";
            this.textBoxMK4.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK4.TabIndex = 42;
            // 
            // lbl_S11_2_m4
            // 
            this.lbl_S11_2_m4.AutoSize = true;
            this.lbl_S11_2_m4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_2_m4.Location = new System.Drawing.Point(31, 158);
            this.lbl_S11_2_m4.Name = "lbl_S11_2_m4";
            this.lbl_S11_2_m4.Size = new System.Drawing.Size(83, 24);
            this.lbl_S11_2_m4.TabIndex = 41;
            this.lbl_S11_2_m4.Text = "Marker 4";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label25.Location = new System.Drawing.Point(564, 125);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(49, 24);
            this.label25.TabIndex = 40;
            this.label25.Text = "MHz";
            // 
            // textBoxMK7
            // 
            this.textBoxMK7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK7.Location = new System.Drawing.Point(424, 125);
            this.textBoxMK7.Name = "textBoxMK7";
            this.textBoxMK7.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK7.TabIndex = 39;
            // 
            // lbl_S11_2_m7
            // 
            this.lbl_S11_2_m7.AutoSize = true;
            this.lbl_S11_2_m7.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_2_m7.Location = new System.Drawing.Point(339, 126);
            this.lbl_S11_2_m7.Name = "lbl_S11_2_m7";
            this.lbl_S11_2_m7.Size = new System.Drawing.Size(83, 24);
            this.lbl_S11_2_m7.TabIndex = 38;
            this.lbl_S11_2_m7.Text = "Marker 7";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label23.Location = new System.Drawing.Point(256, 126);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(49, 24);
            this.label23.TabIndex = 37;
            this.label23.Text = "MHz";
            // 
            // textBoxMK3
            // 
            this.textBoxMK3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK3.Location = new System.Drawing.Point(116, 126);
            this.textBoxMK3.Name = "textBoxMK3";
            this.textBoxMK3.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK3.TabIndex = 36;
            // 
            // lbl_S11_2_m3
            // 
            this.lbl_S11_2_m3.AutoSize = true;
            this.lbl_S11_2_m3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_2_m3.Location = new System.Drawing.Point(31, 127);
            this.lbl_S11_2_m3.Name = "lbl_S11_2_m3";
            this.lbl_S11_2_m3.Size = new System.Drawing.Size(83, 24);
            this.lbl_S11_2_m3.TabIndex = 35;
            this.lbl_S11_2_m3.Text = "Marker 3";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label21.Location = new System.Drawing.Point(564, 94);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(49, 24);
            this.label21.TabIndex = 34;
            this.label21.Text = "MHz";
            // 
            // textBoxMK6
            // 
            this.textBoxMK6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK6.Location = new System.Drawing.Point(424, 94);
            this.textBoxMK6.Name = "textBoxMK6";
            this.textBoxMK6.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK6.TabIndex = 33;
            // 
            // lbl_S11_2_m6
            // 
            this.lbl_S11_2_m6.AutoSize = true;
            this.lbl_S11_2_m6.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_2_m6.Location = new System.Drawing.Point(339, 95);
            this.lbl_S11_2_m6.Name = "lbl_S11_2_m6";
            this.lbl_S11_2_m6.Size = new System.Drawing.Size(83, 24);
            this.lbl_S11_2_m6.TabIndex = global::VectorAssistant.Form1.LEN_SA_CMD;
            this.lbl_S11_2_m6.Text = "Marker 6";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label19.Location = new System.Drawing.Point(256, 95);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(49, 24);
            this.label19.TabIndex = 31;
            this.label19.Text = "MHz";
            // 
            // textBoxMK2
            // 
            this.textBoxMK2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK2.Location = new System.Drawing.Point(116, 95);
            this.textBoxMK2.Name = "textBoxMK2";
            this.textBoxMK2.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK2.TabIndex = 30;
            // 
            // lbl_S11_2_m2
            // 
            this.lbl_S11_2_m2.AutoSize = true;
            this.lbl_S11_2_m2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_2_m2.Location = new System.Drawing.Point(31, 96);
            this.lbl_S11_2_m2.Name = "lbl_S11_2_m2";
            this.lbl_S11_2_m2.Size = new System.Drawing.Size(83, 24);
            this.lbl_S11_2_m2.TabIndex = 29;
            this.lbl_S11_2_m2.Text = "Marker 2";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label17.Location = new System.Drawing.Point(564, 63);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(49, 24);
            this.label17.TabIndex = 28;
            this.label17.Text = "MHz";
            // 
            // textBoxMK5
            // 
            this.textBoxMK5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK5.Location = new System.Drawing.Point(424, 63);
            this.textBoxMK5.Name = "textBoxMK5";
            this.textBoxMK5.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK5.TabIndex = 27;
            // 
            // lbl_S11_2_m5
            // 
            this.lbl_S11_2_m5.AutoSize = true;
            this.lbl_S11_2_m5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_2_m5.Location = new System.Drawing.Point(339, 64);
            this.lbl_S11_2_m5.Name = "lbl_S11_2_m5";
            this.lbl_S11_2_m5.Size = new System.Drawing.Size(83, 24);
            this.lbl_S11_2_m5.TabIndex = 26;
            this.lbl_S11_2_m5.Text = "Marker 5";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.Location = new System.Drawing.Point(256, 65);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(49, 24);
            this.label16.TabIndex = 25;
            this.label16.Text = "MHz";
            // 
            // textBoxMK1
            // 
            this.textBoxMK1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMK1.Location = new System.Drawing.Point(116, 65);
            this.textBoxMK1.Name = "textBoxMK1";
            this.textBoxMK1.Size = new System.Drawing.Size(137, 26);
            this.textBoxMK1.TabIndex = 20;
            // 
            // lbl_S11_2_m1
            // 
            this.lbl_S11_2_m1.AutoSize = true;
            this.lbl_S11_2_m1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_2_m1.Location = new System.Drawing.Point(31, 66);
            this.lbl_S11_2_m1.Name = "lbl_S11_2_m1";
            this.lbl_S11_2_m1.Size = new System.Drawing.Size(83, 24);
            this.lbl_S11_2_m1.TabIndex = 19;
            this.lbl_S11_2_m1.Text = "Marker 1";
            // 
            // lbl_S11_2_2
            // 
            this.lbl_S11_2_2.AutoSize = true;
            this.lbl_S11_2_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_2_2.Location = new System.Drawing.Point(27, 37);
            this.lbl_S11_2_2.Name = "lbl_S11_2_2";
            this.lbl_S11_2_2.Size = new System.Drawing.Size(114, 24);
            this.lbl_S11_2_2.TabIndex = 18;
            this.lbl_S11_2_2.Text = "Set Markers:";
            // 
            // lbl_S11_2_1
            // 
            this.lbl_S11_2_1.AutoSize = true;
            this.lbl_S11_2_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_S11_2_1.Location = new System.Drawing.Point(8, 10);
            this.lbl_S11_2_1.Name = "lbl_S11_2_1";
            this.lbl_S11_2_1.Size = new System.Drawing.Size(296, 25);
            this.lbl_S11_2_1.TabIndex = 17;
            this.lbl_S11_2_1.Text = "S11 Antenna Measurement";
            // 
            // tabS11_3
            // 
            this.tabS11_3.Controls.Add(this.btnBack_S11_3);
            this.tabS11_3.Controls.Add(this.labelscale_3a);
            this.tabS11_3.Controls.Add(this.textPhase);
            this.tabS11_3.Controls.Add(this.labelscale_3);
            this.tabS11_3.Controls.Add(this.labelscale_1a);
            this.tabS11_3.Controls.Add(this.textDB);
            this.tabS11_3.Controls.Add(this.labelscale_1);
            this.tabS11_3.Controls.Add(this.labelscale_2a);
        }
    }
}
