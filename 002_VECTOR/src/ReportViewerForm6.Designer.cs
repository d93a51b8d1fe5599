namespace VECTOR
{
    partial class ReportViewerForm6
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource1 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource2 = new Microsoft.Reporting.WinForms.ReportDataSource();
            this.ReportParamBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.MarkerReportBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            ((System.ComponentModel.ISupportInitialize)(this.ReportParamBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MarkerReportBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // ReportParamBindingSource
            // 
            this.ReportParamBindingSource.DataMember = "ReportParamDTF";
            // 
            // MarkerReportBindingSource
            // 
            this.MarkerReportBindingSource.DataMember = "MarkerReport";
            // 
            // reportViewer1
            // 
            this.reportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            reportDataSource1.Name = "DataSetCP1";
            reportDataSource1.Value = this.ReportParamBindingSource;
            reportDataSource2.Name = "DataSetCP2";
            reportDataSource2.Value = this.MarkerReportBindingSource;
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource1);
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource2);
            this.reportViewer1.LocalReport.ReportEmbeddedResource = "VECTOR.VNAReport_6.rdlc";
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.Size = new System.Drawing.Size(1067, 728);
            this.reportViewer1.TabIndex = 0;
            this.reportViewer1.ReportExport += new Microsoft.Reporting.WinForms.ExportEventHandler(this.reportViewer1_ReportExport);
            // 
            // ReportViewerForm6
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1067, 728);
            this.Controls.Add(this.reportViewer1);
            this.Name = "ReportViewerForm6";
            this.Text = "PANORAMA Report";
            this.Load += new System.EventHandler(this.ReportViewerForm3_Load_1);
            ((System.ComponentModel.ISupportInitialize)(this.ReportParamBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MarkerReportBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;
        private System.Windows.Forms.BindingSource ReportParamBindingSource;
        private System.Windows.Forms.BindingSource MarkerReportBindingSource;
    }
}
