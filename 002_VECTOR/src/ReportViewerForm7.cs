/*
 * Shows a local report whose two datasets come from a parameter object and a marker list passed to
 * the constructor. It takes over the viewer's export so the user picks the target file in a Save
 * As dialog opened in a caller-supplied folder, optionally showing the on-screen keyboard first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace VECTOR
{
    public partial class ReportViewerForm7 : Form
    {
        ReportParamPan ReportParam;
        
        // Vettori dei Marker
        List<PanCPtable> MarkersList;
        
        bool EnableOnScreenKeyboard;
        string SaveFolder;

        OnScreenKeyboardInterface OskInterface = new OnScreenKeyboardInterface();

        public ReportViewerForm7(ReportParamPan param, List<PanCPtable> MkList, bool osk, string pathSave)
        {
            InitializeComponent();

            // Set before the Load handler first renders the report, so images the report
            // references by external path can load.
            reportViewer1.LocalReport.EnableExternalImages = true;
            this.ReportParam = param;

            MarkersList = MkList;
            EnableOnScreenKeyboard = osk;
            SaveFolder = pathSave;

        }

        private void ReportViewerForm3_Load_1(object sender, EventArgs e)
        {
            // The binding sources wired in InitializeComponent feed DataSetCP1 and DataSetCP2;
            // both get their data before RefreshReport so the first render is populated.
            ReportParamBindingSource.DataSource = this.ReportParam; 
            
            MarkerReportBindingSource.DataSource = MarkersList;
            reportViewer1.RefreshReport();
        }

        private void reportViewer1_ReportExport(object sender, ReportExportEventArgs e)
        {
            string extension = GetRenderingExtension(e.Extension.Name);

            // Open a Save As dialog 
            SaveFileDialog saveFileDialog1 = new SaveFileDialog
            {
                Title = "Save As",
                CheckPathExists = true,
                InitialDirectory = SaveFolder,
                Filter = e.Extension.LocalizedName + " (*" + extension + ")|*" + extension,
                FilterIndex = 0,
                FileName = "PAN_Report" + extension
            };
            
            StartOSK1(true);
            // If the dialog is cancelled nothing is exported; either way the event is cancelled
            // afterwards so the viewer does not run its own save.
            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                reportViewer1.ExportDialog(e.Extension, e.DeviceInfo, saveFileDialog1.FileName);

            // Cancel the export event so ReportViewer doesn't handle the save 
            e.Cancel = true;
        }

        /// <summary>
        /// Maps rendering extension names to file suffixes, e.g. "Excel" to ".xls"; any other name
        /// throws NotImplementedException out of the export handler.
        /// </summary>
        private string GetRenderingExtension(string extension)
        {
            switch (extension)
            {
                case "PDF":
                    return ".pdf";
                case "CSV":
                    return ".csv";
                case "WORD":
                case "Word":
                    return ".doc";
                case "EXCEL":
                case "Excel":
                    return ".xls";
                case "NULL":
                    throw new NotImplementedException("Extension not implemented.");
                default:
                    throw new NotImplementedException("Extension not implemented.");
            }
        }

        /// <summary>
        /// With the keyboard disabled this does nothing; if its process is not running it is shown;
        /// if running and force is false it is hidden; with force true and the process running
        /// nothing changes.
        /// </summary>
        private void StartOSK1(bool force)
        {
            if (!this.EnableOnScreenKeyboard)
            {
                return;
            }

             if (!OskInterface.ProcessOskRunning())
            {
                OskInterface.SetOnScreenKeyboardVisible(true);
                return;
            }

            if (!force)
            {
                OskInterface.SetOnScreenKeyboardVisible(false);
                return;
            }


        }

       
    }
}
