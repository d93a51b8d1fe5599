/*
 * Shows a report in an embedded report viewer, choosing the report layout and data through one of
 * two constructors, and handles its own export to a file. Each constructor stores the header
 * object and the row list as plain objects; the Load handler later binds them to the two binding
 * sources and renders the report. When the user exports, the viewer's own export is cancelled and
 * replaced by a save dialog that maps the chosen format to a file extension and can bring up the
 * on-screen keyboard first. The two small classes below carry the GPS header values and one row
 * per satellite.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using Microsoft;

namespace VECTOR
{
    public partial class ReportViewerForm6 : Form
    {
        private object ReportParam;
        private object MarkersList;
        private bool EnableOnScreenKeyboard;
        private string SaveFolder;

        //------------------------------------------------------
        OnScreenKeyboardInterface OskInterface = new OnScreenKeyboardInterface();
        //------------------------------------------------------

        public ReportViewerForm6(ReportParamPan param, List<PanCPtable> MkList, bool osk, string pathSave)
        {
            InitializeComponent();
            // Lets the report show images referenced from outside the report itself.
            reportViewer1.LocalReport.EnableExternalImages = true;
            this.ReportParam = param;
            this.MarkersList = MkList;
            this.EnableOnScreenKeyboard = osk;
            this.SaveFolder = pathSave;
        }

        /// <summary>
        /// The GPS report of GPS map mode: the header of the log and the satellites in view.
        /// </summary>
        public ReportViewerForm6(ReportParamGPS param, List<MarkerReportGPS> MkList, bool osk, string pathSave)
        {
            InitializeComponent();
            reportViewer1.LocalReport.EnableExternalImages = true;
            // Must follow InitializeComponent, which sets the other report resource; this line
            // replaces it.
            reportViewer1.LocalReport.ReportEmbeddedResource = "VECTOR.GPSReport.rdlc";
            this.Text = "GPS Report";
            this.ReportParam = param;
            this.MarkersList = MkList;
            this.EnableOnScreenKeyboard = osk;
            this.SaveFolder = pathSave;
        }

        /// <summary>
        /// Binding happens here, after the constructor has stored the data, and RefreshReport comes
        /// last so the report renders with both sources filled.
        /// </summary>
        private void ReportViewerForm3_Load_1(object sender, EventArgs e)
        {
            this.ReportParamBindingSource.DataSource = this.ReportParam;
            this.MarkerReportBindingSource.DataSource = this.MarkersList;
            this.reportViewer1.RefreshReport();
        }

        private void reportViewer1_ReportExport(object sender, ReportExportEventArgs e)
        {
            // Runs before the dialog so an unsupported format throws before anything is shown.
            string renderingExtension = GetRenderingExtension(e.Extension.Name);

            // Open SaveFileDialog to get destination
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Title = "Save As",
                CheckPathExists = true,
                InitialDirectory = SaveFolder,
                Filter = e.Extension.LocalizedName + " (*" + renderingExtension + ")|*" + renderingExtension,
                FilterIndex = 0,
                FileName = "PAN_Report" + renderingExtension
            };

            // Passing true means an already running keyboard stays open rather than being toggled
            // off.
            StartOSK1(true);
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Runs only on OK; a cancelled dialog writes nothing.
                reportViewer1.ExportDialog(e.Extension, e.DeviceInfo, saveFileDialog.FileName);
            }

            // The export has been handled here; skip the viewer's own export
            e.Cancel = true;
        }

        /// <summary>
        /// Maps the viewer's format name to a file extension, for example "EXCEL" gives ".xls" and
        /// "Word" gives ".doc". "NULL" and any name not listed both throw.
        /// </summary>
        private string GetRenderingExtension(string extension)
        {
            switch (extension)
            {
                case "PDF":
                    return ".pdf";
                case "CSV":
                    return ".csv";
                case "Word":
                case "WORD":
                    return ".doc";
                case "Excel":
                case "EXCEL":
                    return ".xls";
                case "NULL":
                    throw new NotImplementedException("Extension not implemented.");
            }

            throw new NotImplementedException("Extension not implemented.");
        }

        /// <summary>
        /// Does nothing unless the keyboard was enabled for this form. If it is not running it is
        /// shown; if it is running, it is hidden only when force is false, so a false call acts as
        /// a toggle.
        /// </summary>
        private void StartOSK1(bool force)
        {
            if (!EnableOnScreenKeyboard)
            {
                return;
            }

            if (!OskInterface.ProcessOskRunning())
            {
                OskInterface.SetOnScreenKeyboardVisible(true);
            }
            else
            {
                if (!force)
                    OskInterface.SetOnScreenKeyboardVisible(false);
            }
        }
    }

    //----------------------------------------------------------------
    public class ReportParamGPS
    {
    #region Private fields
        /// <summary>
        /// Set only by the constructor and exposed through read-only properties, so a report's
        /// header cannot change after the object is built.
        /// </summary>
        private string version;
        private string plotImageLogo;
        private string reportTitle;
        private string reportSubTitle;
        private string reportDateTimeString;
     #endregion

        #region Public fields
        public string Version
        {
            get { return version; }
        }
        public string PlotImageLogo
        {
            get { return plotImageLogo; }
        }
        public string ReportTitle
        {
            get { return reportTitle; }
        }
        public string ReportSubTitle
        {
            get { return reportSubTitle; }
        }
        public string ReportDateTimeString
        {
            get { return reportDateTimeString; }
        }
        #endregion Public fields

        public ReportParamGPS(string ver, string PlotLogo, string RepTitle, 
                                 string RepSubTitle, string RepDateTimeStr)
        {
            version = ver;
            plotImageLogo = PlotLogo;
            reportTitle = RepTitle;
            reportSubTitle = RepSubTitle;
            reportDateTimeString = RepDateTimeStr;
        }
    }

    //-----------------------------------------------------------------
    public class MarkerReportGPS
    {
        #region Private fields
        /// <summary>
        /// Values are stored as text because the constructor converts the 16-bit integers once; a
        /// negative reading such as -5 becomes "-5".
        /// </summary>
        private string prn;
        private string elev;
        private string az;
        private string snr;
        #endregion Private fields

        public string PRN
        {
            get { return prn; }
        }
        public string ELEV 
        {
            get { return elev; }
        }
        public string AZ
        {
            get { return az; }
        }
        public string SNR
        {
            get { return snr; }
        }
        //Constructor
        public MarkerReportGPS(Int16 PNR, Int16 ele, Int16 azi, Int16 SNR)
        {
            prn = PNR.ToString();
            elev = ele.ToString();
            az = azi.ToString();
            snr = SNR.ToString();
        }

    }
}
//-------------------------------------------------------------
