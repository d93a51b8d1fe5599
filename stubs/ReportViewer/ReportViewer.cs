/*
 * Stand-in for Microsoft.Reporting.WinForms, the report viewer control (a report renderer that
 * can't be had here). It does not lay reports out: RefreshReport reads the RDLC template named by
 * LocalReport.ReportEmbeddedResource and shows, as plain text, the text boxes, images and table
 * rows of its body, with the field expressions (Fields!X.Value, First(Fields!X.Value, "DataSet"),
 * text literals joined by &) filled from the data sources it was given. Export raises ReportExport
 * as the real control does and writes that same text to the chosen file, whatever the format.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public class ReportDataSource
    {
        public string Name { get; set; }
        /// <summary>One object, or a list (BindingSource, IEnumerable) of row objects.</summary>
        public object Value { get; set; }

        public ReportDataSource()
        {
        }

        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }

    public class RenderingExtension
    {
        public string Name { get; }
        public string LocalizedName { get; }

        public RenderingExtension(string name, string localizedName)
        {
            Name = name;
            LocalizedName = localizedName;
        }
    }

    public class ReportExportEventArgs : CancelEventArgs
    {
        public RenderingExtension Extension { get; }
        public string DeviceInfo { get; }

        public ReportExportEventArgs(RenderingExtension extension, string deviceInfo)
        {
            Extension = extension;
            DeviceInfo = deviceInfo;
        }
    }

    public delegate void ExportEventHandler(object sender, ReportExportEventArgs e);

    public class LocalReport
    {
        private string embeddedResource;
        private Assembly resourceAssembly;

        public bool EnableExternalImages { get; set; }
        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();

        /// <summary>Manifest name of the template, looked up in the assembly that sets it.</summary>
        public string ReportEmbeddedResource
        {
            get { return embeddedResource; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                embeddedResource = value;
                resourceAssembly = Assembly.GetCallingAssembly();
            }
        }

        /// <summary>The report as text; throws when the template is missing from the assembly.</summary>
        public string Render()
        {
            Stream s = resourceAssembly?.GetManifestResourceStream(embeddedResource ?? "");
            if (s == null)
                throw new InvalidOperationException("The report definition '" + embeddedResource + "' has not been specified");
            XElement report;
            using (s)
                report = XElement.Load(s);
            StringBuilder text = new StringBuilder();
            XElement body = report.Descendants().First(e => e.Name.LocalName == "Body");
            foreach (XElement item in Child(body, "ReportItems").Elements())
                RenderItem(report, item, text);
            return text.ToString();
        }

        private void RenderItem(XElement report, XElement item, StringBuilder text)
        {
            switch (item.Name.LocalName)
            {
                case "Textbox":
                    text.AppendLine(Evaluate(report, TextOf(item), null));
                    break;
                case "Image":
                    text.AppendLine("[image " + Evaluate(report, Child(item, "Value").Value, null) + "]");
                    break;
                case "Tablix":
                    // The first row is the header; every other row repeats for each row of the data set.
                    string dataSet = Child(item, "DataSetName").Value;
                    XElement[] rows = item.Descendants().Where(e => e.Name.LocalName == "TablixRow").ToArray();
                    for (int r = 0; r < rows.Length; r++)
                    {
                        string[] cells = rows[r].Descendants().Where(e => e.Name.LocalName == "Textbox").Select(TextOf).ToArray();
                        foreach (object row in r == 0 ? new object[] { null } : Rows(dataSet).Cast<object>().ToArray())
                            text.AppendLine(string.Join(" | ", cells.Select(c => Evaluate(report, c, row))));
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills in a field expression; a field with no scope is read from row, one with a data set
        /// scope from that data set's first row. Anything else is kept as written.
        /// </summary>
        private string Evaluate(XElement report, string expr, object row)
        {
            if (!expr.StartsWith("="))
                return expr;
            StringBuilder result = new StringBuilder();
            Regex part = new Regex("\\G\\s*(?:\"(?<lit>[^\"]*)\"|(?:First\\()?Fields!(?<field>\\w+)\\.Value(?:\\s*,\\s*\"(?<set>\\w+)\"\\))?)\\s*(?:&|$)");
            int pos = 1;
            for (Match m = part.Match(expr, pos); m.Success && m.Length > 0; m = part.Match(expr, pos))
            {
                if (m.Groups["lit"].Success)
                    result.Append(m.Groups["lit"].Value);
                else
                {
                    object source = m.Groups["set"].Success ? Rows(m.Groups["set"].Value).Cast<object>().FirstOrDefault() : row;
                    result.Append(FieldValue(report, m.Groups["field"].Value, source));
                }
                pos = m.Index + m.Length;
            }
            return pos >= expr.Length ? result.ToString() : expr;
        }

        private static string FieldValue(XElement report, string field, object row)
        {
            XElement def = report.Descendants().FirstOrDefault(e => e.Name.LocalName == "Field" && (string)e.Attribute("Name") == field);
            string member = def == null ? field : Child(def, "DataField").Value;
            PropertyDescriptor p = row == null ? null : TypeDescriptor.GetProperties(row)[member];
            return p == null ? "" : Convert.ToString(p.GetValue(row));
        }

        private IEnumerable Rows(string dataSet)
        {
            ReportDataSource ds = DataSources.FirstOrDefault(d => d.Name == dataSet);
            if (ds == null || ds.Value == null)
                return new object[0];
            return ds.Value as IEnumerable ?? new[] { ds.Value };
        }

        private static string TextOf(XElement textbox)
        {
            return string.Concat(textbox.Descendants().Where(e => e.Name.LocalName == "Value").Select(e => e.Value));
        }

        private static XElement Child(XElement e, string name)
        {
            return e.Elements().First(c => c.Name.LocalName == name);
        }
    }

    public class ReportViewer : UserControl
    {
        private static readonly RenderingExtension[] Extensions =
        {
            new RenderingExtension("PDF", "PDF"),
            new RenderingExtension("WORD", "Word"),
            new RenderingExtension("EXCEL", "Excel")
        };

        private readonly TextBox page = new TextBox();

        public LocalReport LocalReport { get; } = new LocalReport();

        public event ExportEventHandler ReportExport;

        public ReportViewer()
        {
            page.Multiline = true;
            page.ReadOnly = true;
            page.ScrollBars = ScrollBars.Both;
            page.WordWrap = false;
            page.Font = new Font(FontFamily.GenericMonospace, 10F);
            page.Dock = DockStyle.Fill;
            ToolStripDropDownButton export = new ToolStripDropDownButton("Export");
            foreach (RenderingExtension ext in Extensions)
                export.DropDownItems.Add(ext.LocalizedName, null, (s, e) => Export(ext));
            ToolStrip tools = new ToolStrip(export);
            Controls.Add(page);
            Controls.Add(tools);
        }

        public void RefreshReport()
        {
            page.Text = LocalReport.Render().Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
        }

        /// <summary>Writes the report to fileName (plain text, whatever the extension).</summary>
        public DialogResult ExportDialog(RenderingExtension extension, string deviceInfo, string fileName)
        {
            File.WriteAllText(fileName, LocalReport.Render());
            return DialogResult.OK;
        }

        private void Export(RenderingExtension ext)
        {
            ReportExportEventArgs args = new ReportExportEventArgs(ext, null);
            ReportExport?.Invoke(this, args);
            if (args.Cancel)
                return;
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.FileName = "Report." + ext.Name.ToLowerInvariant();
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    ExportDialog(ext, null, dlg.FileName);
            }
        }
    }
}
