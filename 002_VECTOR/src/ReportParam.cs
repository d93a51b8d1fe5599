/*
 * Holds the header values of three report kinds as read-only properties set once by a constructor.
 * ReportViewerForm wraps such an object in a one-element array as the report's DataSet1, so the
 * template sees exactly one header row. ReportParamDTF adds operator and site to the VNA header by
 * inheritance. ReportParamPan repeats the shared header properties itself and carries scan
 * settings instead of trace flags. Every value arrives already formatted as text or as a flag;
 * nothing is converted, checked or defaulted, so nulls pass straight through.
 */
namespace VECTOR
{
    /// <summary>
    /// Header of a VNA report, handed to the report template as its first data set. Images are
    /// given as file URIs (logo and plot); the values are fixed once built.
    /// </summary>
    public class ReportParam
    {
        /// <summary>
        /// The report engine reads an object data source through its public property names, so
        /// renaming a property changes the field name a template must use.
        /// </summary>
        public string Version { get; }
        public string PlotImageLogo { get; }
        public string ReportTitle { get; }
        public string ReportSubTitle { get; }
        public string ReportDateTimeString { get; }
        public string PlotImage { get; }
        /// <summary>
        /// Each TraceN flag pairs with TraceNDescription; the constructor takes the four flags
        /// first and then the four descriptions, in trace order.
        /// </summary>
        public bool Trace1 { get; }
        public bool Trace2 { get; }
        public bool Trace3 { get; }
        public bool Trace4 { get; }
        public string Trace1Description { get; }
        public string Trace2Description { get; }
        public string Trace3Description { get; }
        public string Trace4Description { get; }
        public string ReportNote { get; }

        /// <summary>
        /// Parameters map to properties strictly by position, and eleven of them are strings.
        /// Swapping two arguments at a call site still compiles and silently fills the wrong field.
        /// </summary>
        public ReportParam(string ver, string PlotLogo, string RepTitle, string RepSubTitle, string RepDateTimeStr,
                           string PlotImg, bool IsTr1, bool IsTr2, bool IsTr3, bool IsTr4,
                           string Tr1Desc, string Tr2Desc, string Tr3Desc, string Tr4Desc, string Note)
        {
            Version = ver;
            PlotImageLogo = PlotLogo;
            ReportTitle = RepTitle;
            ReportSubTitle = RepSubTitle;
            ReportDateTimeString = RepDateTimeStr;
            PlotImage = PlotImg;
            Trace1 = IsTr1;
            Trace2 = IsTr2;
            Trace3 = IsTr3;
            Trace4 = IsTr4;
            Trace1Description = Tr1Desc;
            Trace2Description = Tr2Desc;
            Trace3Description = Tr3Desc;
            Trace4Description = Tr4Desc;
            ReportNote = Note;
        }
    }

    /// <summary>
    /// Header of a distance-to-fault report: the VNA header plus operator and site.
    /// </summary>
    public class ReportParamDTF : ReportParam
    {
        public string ReportOperator { get; }
        public string ReportSite { get; }

        /// <summary>
        /// Note stays the last parameter here, after Operator and Site, while the base constructor
        /// takes it straight after the descriptions; the base call below moves it into that place.
        /// </summary>
        public ReportParamDTF(string ver, string PlotLogo, string RepTitle, string RepSubTitle, string RepDateTimeStr,
                              string PlotImg, bool IsTr1, bool IsTr2, bool IsTr3, bool IsTr4,
                              string Tr1Desc, string Tr2Desc, string Tr3Desc, string Tr4Desc,
                              string Operator, string Site, string Note)
            : base(ver, PlotLogo, RepTitle, RepSubTitle, RepDateTimeStr, PlotImg, IsTr1, IsTr2, IsTr3, IsTr4,
                   Tr1Desc, Tr2Desc, Tr3Desc, Tr4Desc, Note)
        {
            ReportOperator = Operator;
            ReportSite = Site;
        }
    }

    /// <summary>
    /// Header of a panorama or radiation-pattern report: the scan settings as display text and
    /// the degree header line of the channel-power table.
    /// </summary>
    public class ReportParamPan
    {
        public string Version { get; }
        public string PlotImageLogo { get; }
        public string ReportTitle { get; }
        public string ReportSubTitle { get; }
        public string ReportDateTimeString { get; }
        public string PlotImage { get; }
        public string ReportNote { get; }
        public string ReportOperator { get; }
        public string ReportLocation { get; }
        public string CenterFrequency { get; }
        public string Span { get; }
        public string StepDeg { get; }
        public string TimeCP { get; }
        /// <summary>Channel filter (panorama) or marker legend (radiation pattern).</summary>
        public string Legend { get; }
        public string AntennaGain { get; }
        public string DegreeGrid { get; }

        /// <summary>
        /// Sixteen strings in a row, all required. Note comes right after the plot image here,
        /// before the operator, unlike the VNA header where it is last.
        /// </summary>
        public ReportParamPan(string ver, string PlotLogo, string RepTitle, string RepSubTitle, string RepDateTimeStr,
                              string PlotImg, string Note, string Operator, string Location, string Center,
                              string SpanStr, string Step, string Time, string LegendStr, string Antenna, string Grid)
        {
            Version = ver;
            PlotImageLogo = PlotLogo;
            ReportTitle = RepTitle;
            ReportSubTitle = RepSubTitle;
            ReportDateTimeString = RepDateTimeStr;
            PlotImage = PlotImg;
            ReportNote = Note;
            ReportOperator = Operator;
            ReportLocation = Location;
            CenterFrequency = Center;
            Span = SpanStr;
            StepDeg = Step;
            TimeCP = Time;
            Legend = LegendStr;
            AntennaGain = Antenna;
            DegreeGrid = Grid;
        }
    }
}
