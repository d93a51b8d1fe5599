using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace VECTOR
{
    /// <summary>
    /// Shows a VNA report: the header (DataSet1) and the marker rows (DataSet2) laid out by the
    /// embedded template VNAReport.rdlc. An export asks where to save, starting in the report
    /// folder, and brings up the on-screen keyboard when the form uses it.
    /// </summary>
    public class ReportViewerForm : Form
    {
        private readonly ReportViewer reportViewer1 = new ReportViewer();
        private readonly OnScreenKeyboardInterface OskInterface = new OnScreenKeyboardInterface();
        private readonly bool EnableOnScreenKeyboard;
        private readonly string SaveFolder;
        private readonly string SaveName;

        public ReportViewerForm(ReportParam param, List<MarkerReport> MkList, bool osk, string pathSave)
            : this("VECTOR.VNAReport.rdlc", "VNA Report", "VNA_Report", param, MkList, osk, pathSave)
        {
        }

        protected ReportViewerForm(string template, string title, string saveName, object param, IEnumerable rows, bool osk, string pathSave)
        {
            EnableOnScreenKeyboard = osk;
            SaveFolder = pathSave;
            SaveName = saveName;
            Text = title;
            ClientSize = new Size(1067, 728);
            reportViewer1.Dock = DockStyle.Fill;
            reportViewer1.LocalReport.EnableExternalImages = true;
            reportViewer1.LocalReport.ReportEmbeddedResource = template;
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("DataSet1", new[] { param }));
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("DataSet2", rows));
            reportViewer1.ReportExport += reportViewer1_ReportExport;
            Controls.Add(reportViewer1);
            Load += (s, e) => reportViewer1.RefreshReport();
        }

        private void reportViewer1_ReportExport(object sender, ReportExportEventArgs e)
        {
            string ext;
            switch (e.Extension.Name.ToUpperInvariant())
            {
                case "PDF": ext = ".pdf"; break;
                case "CSV": ext = ".csv"; break;
                case "WORD": ext = ".doc"; break;
                case "EXCEL": ext = ".xls"; break;
                default: throw new NotImplementedException("Extension not implemented.");
            }
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Title = "Save As",
                CheckPathExists = true,
                InitialDirectory = SaveFolder,
                Filter = e.Extension.LocalizedName + " (*" + ext + ")|*" + ext,
                FileName = SaveName + ext
            };
            if (EnableOnScreenKeyboard && !OskInterface.ProcessOskRunning())
                OskInterface.SetOnScreenKeyboardVisible(true);
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                reportViewer1.ExportDialog(e.Extension, e.DeviceInfo, saveFileDialog.FileName);
            // Saved here; the viewer's own export is skipped.
            e.Cancel = true;
        }
    }

    /// <summary>
    /// Shows a distance-to-fault report (template VNAReport_3.rdlc).
    /// </summary>
    public class ReportViewerForm3 : ReportViewerForm
    {
        public ReportViewerForm3(ReportParamDTF param, List<MarkerReportDTF> MkList, bool osk, string pathSave)
            : base("VECTOR.VNAReport_3.rdlc", "DTF Report", "DTF_Report", param, MkList, osk, pathSave)
        {
        }
    }

    /// <summary>
    /// Shows a radiation-pattern report: the channel-power table viewer with its second
    /// template (VNAReport_7.rdlc).
    /// </summary>
    public class ReportViewerForm8 : ReportViewerForm7
    {
        public ReportViewerForm8(ReportParamPan param, List<PanCPtable> MkList, bool osk, string pathSave)
            : base(param, MkList, osk, pathSave)
        {
        }
    }
}
