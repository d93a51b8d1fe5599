/*
 * Finishes form setup by wiring the arrow buttons, styling the borderless main window, then ending
 * initialization and resuming layout.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Net.Sockets;
using VectorAssistant.Properties;

namespace VectorAssistant
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Each container resumes layout with false, then PerformLayout applies the pending layout
        /// once.
        /// </summary>
        private void InitializeComponentPart6()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));

            this.btn_minlev_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_minlev_r.FlatAppearance.BorderSize = 0;
            this.btn_minlev_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_minlev_r.Location = new System.Drawing.Point(461, 155);
            this.btn_minlev_r.Name = "btn_minlev_r";
            this.btn_minlev_r.Size = new System.Drawing.Size(20, 27);
            this.btn_minlev_r.TabIndex = 139;
            this.btn_minlev_r.Text = "customButton2";
            this.btn_minlev_r.UseVisualStyleBackColor = true;
            this.btn_minlev_r.Click += new System.EventHandler(this.btn_minlev_r_Click);
            // 
            // btn_minlev_l
            // 
            this.btn_minlev_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_minlev_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_minlev_l.FlatAppearance.BorderSize = 0;
            this.btn_minlev_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_minlev_l.Location = new System.Drawing.Point(386, 154);
            this.btn_minlev_l.Name = "btn_minlev_l";
            this.btn_minlev_l.Size = new System.Drawing.Size(20, 27);
            this.btn_minlev_l.TabIndex = 138;
            this.btn_minlev_l.Text = "customButton1";
            this.btn_minlev_l.UseVisualStyleBackColor = true;
            this.btn_minlev_l.Click += new System.EventHandler(this.btn_minlev_l_Click);
            // 
            // btn_point_r
            // 
            this.btn_point_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_point_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_point_r.FlatAppearance.BorderSize = 0;
            this.btn_point_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_point_r.Location = new System.Drawing.Point(461, 80);
            this.btn_point_r.Name = "btn_point_r";
            this.btn_point_r.Size = new System.Drawing.Size(20, 27);
            this.btn_point_r.TabIndex = 134;
            this.btn_point_r.Text = "customButton2";
            this.btn_point_r.UseVisualStyleBackColor = true;
            this.btn_point_r.Click += new System.EventHandler(this.btn_point_r_Click);
            // 
            // btn_point_l
            // 
            this.btn_point_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_point_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_point_l.FlatAppearance.BorderSize = 0;
            this.btn_point_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_point_l.Location = new System.Drawing.Point(386, 79);
            this.btn_point_l.Name = "btn_point_l";
            this.btn_point_l.Size = new System.Drawing.Size(20, 27);
            this.btn_point_l.TabIndex = 133;
            this.btn_point_l.Text = "customButton1";
            this.btn_point_l.UseVisualStyleBackColor = true;
            this.btn_point_l.Click += new System.EventHandler(this.btn_point_l_Click);
            // 
            // btn_maxlev_r
            // 
            this.btn_maxlev_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_maxlev_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_maxlev_r.FlatAppearance.BorderSize = 0;
            this.btn_maxlev_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_maxlev_r.Location = new System.Drawing.Point(461, 118);
            this.btn_maxlev_r.Name = "btn_maxlev_r";
            this.btn_maxlev_r.Size = new System.Drawing.Size(20, 27);
            this.btn_maxlev_r.TabIndex = 132;
            this.btn_maxlev_r.Text = "customButton2";
            this.btn_maxlev_r.UseVisualStyleBackColor = true;
            this.btn_maxlev_r.Click += new System.EventHandler(this.btn_maxlev_r_Click);
            // 
            // btn_maxlev_l
            // 
            this.btn_maxlev_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_maxlev_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_maxlev_l.FlatAppearance.BorderSize = 0;
            this.btn_maxlev_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_maxlev_l.Location = new System.Drawing.Point(386, 117);
            this.btn_maxlev_l.Name = "btn_maxlev_l";
            this.btn_maxlev_l.Size = new System.Drawing.Size(20, 27);
            this.btn_maxlev_l.TabIndex = 131;
            this.btn_maxlev_l.Text = "customButton1";
            this.btn_maxlev_l.UseVisualStyleBackColor = true;
            this.btn_maxlev_l.Click += new System.EventHandler(this.btn_maxlev_l_Click);
            // 
            // btn_Volt_r
            // 
            this.btn_Volt_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_Volt_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Volt_r.FlatAppearance.BorderSize = 0;
            this.btn_Volt_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Volt_r.Location = new System.Drawing.Point(526, 95);
            this.btn_Volt_r.Name = "btn_Volt_r";
            this.btn_Volt_r.Size = new System.Drawing.Size(20, 27);
            this.btn_Volt_r.TabIndex = 150;
            this.btn_Volt_r.Text = "customButton2";
            this.btn_Volt_r.UseVisualStyleBackColor = true;
            this.btn_Volt_r.Click += new System.EventHandler(this.btn_Volt_r_Click);
            // 
            // btn_Volt_l
            // 
            this.btn_Volt_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_Volt_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Volt_l.FlatAppearance.BorderSize = 0;
            this.btn_Volt_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Volt_l.Location = new System.Drawing.Point(451, 94);
            this.btn_Volt_l.Name = "btn_Volt_l";
            this.btn_Volt_l.Size = new System.Drawing.Size(20, 27);
            this.btn_Volt_l.TabIndex = 149;
            this.btn_Volt_l.Text = "customButton1";
            this.btn_Volt_l.UseVisualStyleBackColor = true;
            this.btn_Volt_l.Click += new System.EventHandler(this.btn_Volt_l_Click);
            // 
            // btn_Min_GPSm_r
            // 
            this.btn_Min_GPSm_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_Min_GPSm_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Min_GPSm_r.FlatAppearance.BorderSize = 0;
            this.btn_Min_GPSm_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Min_GPSm_r.Location = new System.Drawing.Point(526, 58);
            this.btn_Min_GPSm_r.Name = "btn_Min_GPSm_r";
            this.btn_Min_GPSm_r.Size = new System.Drawing.Size(20, 27);
            this.btn_Min_GPSm_r.TabIndex = 171;
            this.btn_Min_GPSm_r.Text = "customButton2";
            this.btn_Min_GPSm_r.UseVisualStyleBackColor = true;
            this.btn_Min_GPSm_r.Click += new System.EventHandler(this.btn_Min_GPSm_r_Click);
            // 
            // btn_Min_GPSm_l
            // 
            this.btn_Min_GPSm_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_Min_GPSm_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Min_GPSm_l.FlatAppearance.BorderSize = 0;
            this.btn_Min_GPSm_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Min_GPSm_l.Location = new System.Drawing.Point(451, 57);
            this.btn_Min_GPSm_l.Name = "btn_Min_GPSm_l";
            this.btn_Min_GPSm_l.Size = new System.Drawing.Size(20, 27);
            this.btn_Min_GPSm_l.TabIndex = 170;
            this.btn_Min_GPSm_l.Text = "customButton1";
            this.btn_Min_GPSm_l.UseVisualStyleBackColor = true;
            this.btn_Min_GPSm_l.Click += new System.EventHandler(this.btn_Min_GPSm_l_Click);
            // 
            // btn_Sec_GPSm_r
            // 
            this.btn_Sec_GPSm_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_Sec_GPSm_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Sec_GPSm_r.FlatAppearance.BorderSize = 0;
            this.btn_Sec_GPSm_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Sec_GPSm_r.Location = new System.Drawing.Point(526, 95);
            this.btn_Sec_GPSm_r.Name = "btn_Sec_GPSm_r";
            this.btn_Sec_GPSm_r.Size = new System.Drawing.Size(20, 27);
            this.btn_Sec_GPSm_r.TabIndex = 164;
            this.btn_Sec_GPSm_r.Text = "customButton2";
            this.btn_Sec_GPSm_r.UseVisualStyleBackColor = true;
            this.btn_Sec_GPSm_r.Click += new System.EventHandler(this.btn_Sec_GPSm_r_Click);
            // 
            // btn_Sec_GPSm_l
            // 
            this.btn_Sec_GPSm_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_Sec_GPSm_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Sec_GPSm_l.FlatAppearance.BorderSize = 0;
            this.btn_Sec_GPSm_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Sec_GPSm_l.Location = new System.Drawing.Point(451, 94);
            this.btn_Sec_GPSm_l.Name = "btn_Sec_GPSm_l";
            this.btn_Sec_GPSm_l.Size = new System.Drawing.Size(20, 27);
            this.btn_Sec_GPSm_l.TabIndex = 163;
            this.btn_Sec_GPSm_l.Text = "customButton1";
            this.btn_Sec_GPSm_l.UseVisualStyleBackColor = true;
            this.btn_Sec_GPSm_l.Click += new System.EventHandler(this.btn_Sec_GPSm_l_Click);
            // 
            // btn_time_r
            // 
            this.btn_time_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_time_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_time_r.FlatAppearance.BorderSize = 0;
            this.btn_time_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_time_r.Location = new System.Drawing.Point(533, 185);
            this.btn_time_r.Name = "btn_time_r";
            this.btn_time_r.Size = new System.Drawing.Size(20, 27);
            this.btn_time_r.TabIndex = 234;
            this.btn_time_r.Text = "customButton2";
            this.btn_time_r.UseVisualStyleBackColor = true;
            this.btn_time_r.Click += new System.EventHandler(this.btn_time_r_Click);
            // 
            // btn_time_l
            // 
            this.btn_time_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_time_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_time_l.FlatAppearance.BorderSize = 0;
            this.btn_time_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_time_l.Location = new System.Drawing.Point(446, 185);
            this.btn_time_l.Name = "btn_time_l";
            this.btn_time_l.Size = new System.Drawing.Size(20, 27);
            this.btn_time_l.TabIndex = 233;
            this.btn_time_l.Text = "customButton1";
            this.btn_time_l.UseVisualStyleBackColor = true;
            this.btn_time_l.Click += new System.EventHandler(this.btn_time_l_Click);
            // 
            // btn_Watt_r
            // 
            this.btn_Watt_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_Watt_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Watt_r.FlatAppearance.BorderSize = 0;
            this.btn_Watt_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Watt_r.Location = new System.Drawing.Point(532, 110);
            this.btn_Watt_r.Name = "btn_Watt_r";
            this.btn_Watt_r.Size = new System.Drawing.Size(20, 27);
            this.btn_Watt_r.TabIndex = 228;
            this.btn_Watt_r.Text = "customButton2";
            this.btn_Watt_r.UseVisualStyleBackColor = true;
            this.btn_Watt_r.Click += new System.EventHandler(this.btn_Watt_r_Click);
            // 
            // btn_Watt_l
            // 
            this.btn_Watt_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_Watt_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Watt_l.FlatAppearance.BorderSize = 0;
            this.btn_Watt_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Watt_l.Location = new System.Drawing.Point(445, 110);
            this.btn_Watt_l.Name = "btn_Watt_l";
            this.btn_Watt_l.Size = new System.Drawing.Size(20, 27);
            this.btn_Watt_l.TabIndex = 227;
            this.btn_Watt_l.Text = "customButton1";
            this.btn_Watt_l.UseVisualStyleBackColor = true;
            this.btn_Watt_l.Click += new System.EventHandler(this.btn_Watt_l_Click);
            // 
            // btn_dBm_r
            // 
            this.btn_dBm_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_dBm_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_dBm_r.FlatAppearance.BorderSize = 0;
            this.btn_dBm_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_dBm_r.Location = new System.Drawing.Point(532, 146);
            this.btn_dBm_r.Name = "btn_dBm_r";
            this.btn_dBm_r.Size = new System.Drawing.Size(20, 27);
            this.btn_dBm_r.TabIndex = 226;
            this.btn_dBm_r.Text = "customButton2";
            this.btn_dBm_r.UseVisualStyleBackColor = true;
            this.btn_dBm_r.Click += new System.EventHandler(this.btn_dBm_r_Click);
            // 
            // btn_dBm_l
            // 
            this.btn_dBm_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_dBm_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_dBm_l.FlatAppearance.BorderSize = 0;
            this.btn_dBm_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_dBm_l.Location = new System.Drawing.Point(445, 146);
            this.btn_dBm_l.Name = "btn_dBm_l";
            this.btn_dBm_l.Size = new System.Drawing.Size(20, 27);
            this.btn_dBm_l.TabIndex = 225;
            this.btn_dBm_l.Text = "customButton1";
            this.btn_dBm_l.UseVisualStyleBackColor = true;
            this.btn_dBm_l.Click += new System.EventHandler(this.btn_dBm_l_Click);
            // 
            // btn_trigdir_r
            // 
            this.btn_trigdir_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_trigdir_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_trigdir_r.FlatAppearance.BorderSize = 0;
            this.btn_trigdir_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_trigdir_r.Location = new System.Drawing.Point(546, 220);
            this.btn_trigdir_r.Name = "btn_trigdir_r";
            this.btn_trigdir_r.Size = new System.Drawing.Size(20, 27);
            this.btn_trigdir_r.TabIndex = 238;
            this.btn_trigdir_r.Text = "customButton2";
            this.btn_trigdir_r.UseVisualStyleBackColor = true;
            this.btn_trigdir_r.Click += new System.EventHandler(this.btn_trigdir_r_Click);
            // 
            // btn_trigdir_l
            // 
            this.btn_trigdir_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_trigdir_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_trigdir_l.FlatAppearance.BorderSize = 0;
            this.btn_trigdir_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_trigdir_l.Location = new System.Drawing.Point(463, 219);
            this.btn_trigdir_l.Name = "btn_trigdir_l";
            this.btn_trigdir_l.Size = new System.Drawing.Size(20, 27);
            this.btn_trigdir_l.TabIndex = 237;
            this.btn_trigdir_l.Text = "customButton1";
            this.btn_trigdir_l.UseVisualStyleBackColor = true;
            this.btn_trigdir_l.Click += new System.EventHandler(this.btn_trigdir_l_Click);
            // 
            // btn_triglev_r
            // 
            this.btn_triglev_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_triglev_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_triglev_r.FlatAppearance.BorderSize = 0;
            this.btn_triglev_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_triglev_r.Location = new System.Drawing.Point(546, 187);
            this.btn_triglev_r.Name = "btn_triglev_r";
            this.btn_triglev_r.Size = new System.Drawing.Size(20, 27);
            this.btn_triglev_r.TabIndex = 233;
            this.btn_triglev_r.Text = "customButton2";
            this.btn_triglev_r.UseVisualStyleBackColor = true;
            this.btn_triglev_r.Click += new System.EventHandler(this.btn_triglev_r_Click);
            // 
            // btn_triglev_l
            // 
            this.btn_triglev_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_triglev_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_triglev_l.FlatAppearance.BorderSize = 0;
            this.btn_triglev_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_triglev_l.Location = new System.Drawing.Point(463, 187);
            this.btn_triglev_l.Name = "btn_triglev_l";
            this.btn_triglev_l.Size = new System.Drawing.Size(20, 27);
            this.btn_triglev_l.TabIndex = 232;
            this.btn_triglev_l.Text = "customButton1";
            this.btn_triglev_l.UseVisualStyleBackColor = true;
            this.btn_triglev_l.Click += new System.EventHandler(this.btn_triglev_l_Click);
            // 
            // btn_offsetPM_r
            // 
            this.btn_offsetPM_r.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_r;
            this.btn_offsetPM_r.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_offsetPM_r.FlatAppearance.BorderSize = 0;
            this.btn_offsetPM_r.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_offsetPM_r.Location = new System.Drawing.Point(587, 153);
            this.btn_offsetPM_r.Name = "btn_offsetPM_r";
            this.btn_offsetPM_r.Size = new System.Drawing.Size(20, 27);
            this.btn_offsetPM_r.TabIndex = 232;
            this.btn_offsetPM_r.Text = "customButton2";
            this.btn_offsetPM_r.UseVisualStyleBackColor = true;
            this.btn_offsetPM_r.Click += new System.EventHandler(this.btn_offsetPM_r_Click);
            // 
            // btn_offsetPM_l
            // 
            this.btn_offsetPM_l.BackgroundImage = global::VectorAssistant.Properties.Resources.arrow_l;
            this.btn_offsetPM_l.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_offsetPM_l.FlatAppearance.BorderSize = 0;
            this.btn_offsetPM_l.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_offsetPM_l.Location = new System.Drawing.Point(509, 153);
            this.btn_offsetPM_l.Name = "btn_offsetPM_l";
            this.btn_offsetPM_l.Size = new System.Drawing.Size(20, 27);
            this.btn_offsetPM_l.TabIndex = 231;
            this.btn_offsetPM_l.Text = "customButton1";
            this.btn_offsetPM_l.UseVisualStyleBackColor = true;
            this.btn_offsetPM_l.Click += new System.EventHandler(this.btn_offsetPM_l_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(730, 450);
            this.Controls.Add(this.panelCMD);
            this.Controls.Add(this.panelTitle);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.tabPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PNA4500 Assistant ver 0.1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabPage.ResumeLayout(false);
            this.tabInit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnI6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnI3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnI5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnI2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnI4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnI1)).EndInit();
            this.tabAntennas.ResumeLayout(false);
            this.tabAntennas.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnAntenna_back)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnA3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnA5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnA2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnA4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnA1)).EndInit();
            this.tabFilter.ResumeLayout(false);
            this.tabFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnFilter_back)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnF3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnF2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnF1)).EndInit();
            this.tabCable.ResumeLayout(false);
            this.tabCable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnCable_back)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnC2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnC1)).EndInit();
            this.tabSpectrum.ResumeLayout(false);
            this.tabSpectrum.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnSpectrum_back)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS1)).EndInit();
            this.tabInhouse.ResumeLayout(false);
            this.tabInhouse.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnInHouse_back)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnH3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnH2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnH4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnH1)).EndInit();
            this.tabError.ResumeLayout(false);
            this.tabError.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_err)).EndInit();
            this.tabS11_0.ResumeLayout(false);
            this.tabS11_0.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_s11_0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS11_0_A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS11_0_B)).EndInit();
            this.tabS11_1.ResumeLayout(false);
            this.tabS11_1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S11_1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS11_1go)).EndInit();
            this.tabS11_2.ResumeLayout(false);
            this.tabS11_2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S11_2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS11_2go)).EndInit();
            this.tabS11_3.ResumeLayout(false);
            this.tabS11_3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S11_3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturePHASEoff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturePHASEon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSMITHoff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSMITHon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLossdBoff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLossdBon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturSWRoff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSWRon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS11_3go)).EndInit();
            this.tabS11_4.ResumeLayout(false);
            this.tabS11_4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S11_4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNoCalS11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCalS11)).EndInit();
            this.tabS21_0.ResumeLayout(false);
            this.tabS21_0.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S21_0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS21_0_A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS21_0_B)).EndInit();
            this.tabS21_1.ResumeLayout(false);
            this.tabS21_1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S21_1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS21_1go)).EndInit();
            this.tabS21_2.ResumeLayout(false);
            this.tabS21_2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S21_2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel5_s21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel4_s21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel3_s21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel2_s21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel1_s21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel0_s21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS21_2go)).EndInit();
            this.tabS21_3.ResumeLayout(false);
            this.tabS21_3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S21_3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureDBoff2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureDBon2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLossdBoff2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLossdBon2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSWRoff2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSWRon2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS21_3go)).EndInit();
            this.tabS21_4.ResumeLayout(false);
            this.tabS21_4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S21_4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNoCalS21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCalS21)).EndInit();
            this.CALS11.ResumeLayout(false);
            this.CALS11.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageCalS11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_calS11_4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_calS11_3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_calS11_2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_calS11_1)).EndInit();
            this.CALS21.ResumeLayout(false);
            this.CALS21.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageCalS21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_calS21_2)).EndInit();
            this.tabDTF.ResumeLayout(false);
            this.tabDTF.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_DTF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGo_DTF)).EndInit();
            this.GPS_1.ResumeLayout(false);
            this.GPS_1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnKeyboard)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_GPSA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNextGPSA)).EndInit();
            this.GPS_2.ResumeLayout(false);
            this.GPS_2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_GPSA_b)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnStartGPSA)).EndInit();
            this.SpecAna.ResumeLayout(false);
            this.SpecAna.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_SpecAn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext_SpecAn)).EndInit();
            this.tabGPSmap1.ResumeLayout(false);
            this.tabGPSmap1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_GPSmap1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext_GPSmap2)).EndInit();
            this.tabGPSmap2.ResumeLayout(false);
            this.tabGPSmap2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GO_GPSmap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_GPSmap2)).EndInit();
            this.lbl_pm0.ResumeLayout(false);
            this.lbl_pm0.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_PM0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLoadPreset_PM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGO_PM0)).EndInit();
            this.tabPM_1.ResumeLayout(false);
            this.tabPM_1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_PM1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext_PM1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_dBm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_Watt)).EndInit();
            this.tabPM_2.ResumeLayout(false);
            this.tabPM_2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.check_Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_Normal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_Single)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_Continue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_peak)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_Avg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_PM2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext_PM2)).EndInit();
            this.tabPM_3.ResumeLayout(false);
            this.tabPM_3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_PM3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGOPM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_PMMC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_PMProtecs)).EndInit();
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelCMD.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHome)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureExit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
