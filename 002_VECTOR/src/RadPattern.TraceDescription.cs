/*
 * Builds the text shown for the vector trace: a two-line label, a report heading and a one-line
 * plot caption. Each is built from the shared TraceStateVector, TraceMeasVector and
 * TraceFormatVector fields; the trace index appears only as the number in the report heading. An
 * off or unassigned trace gives "---", or an empty plot caption.
 */
using System.Windows.Forms;
using System.Numerics; //used for complex type managemnt


namespace VECTOR
{
    //***************************************************************
    public partial class RadPattern : Form
    {
        //*********************************************************************************
        private string GetTraceDescription(int traceIndex)
        {
            string TextStr = "";

            if (TraceStateVector == TraceState.OFF || TraceMeasVector == TraceMeas.Unassigned || TraceFormatVector == TraceFormat.Unassigned)
                return TextStr = "---";

            // The measurement and format names are joined by a newline followed by a carriage
            // return, giving S21 above LogMag, for example.
            TextStr = TraceMeasVector.ToString();

            TextStr += "\n\r" + TraceFormatVector.ToString();

            return TextStr;
        }

        private string GetTraceDescriptionForReport(int traceIndex)
        {
            string TextStr = string.Format("Trace {0}: ", (traceIndex + 1).ToString());

            // An inactive trace replaces the whole heading with "---", dropping the "Trace N: "
            // prefix. Otherwise index 0 with S21 LogMag gives "Trace 1: S21 - LogMag".
            if (TraceStateVector == TraceState.OFF || TraceMeasVector == TraceMeas.Unassigned || TraceFormatVector == TraceFormat.Unassigned)
                return TextStr = "---";

            TextStr += TraceMeasVector.ToString();
            TextStr += " - " + TraceFormatVector.ToString();

            return TextStr;
        }

        //*********************************************************************************
        private string GetPlotTraceDescription(int traceIndex)
        {
            string TextStr = "";


            if (TraceStateVector == TraceState.OFF || TraceMeasVector == TraceMeas.Unassigned || TraceFormatVector == TraceFormat.Unassigned)
                return TextStr = "";

            TextStr = TraceMeasVector.ToString();
            TextStr += " " + TraceFormatVector.ToString();

            // The step is read from PointPerDiv_LogMag for every format, but units are added only
            // for LogMag. For example, S21 LogMag with 10 and -20.5 gives "S21 LogMag 10dB/div
            // -20.5dB".
            TextStr += " " + PointPerDiv_LogMag[PointPerDivIdx.UiVal].ToString("##0.#");
            if (TraceFormatVector == TraceFormat.LogMag)
            {
                TextStr += "dB/div";
            }

            TextStr += " " + RefLevel.UiVal.ToString("##0.#");
            if (TraceFormatVector == TraceFormat.LogMag)
            {
                TextStr += "dB";
            }
            return TextStr;
        }

        //*********************************************************************************
        private string GetCurrentMeasure(int selectedTrace)
        {
            string TextStr = "";

            // Unassigned yields an empty string, and any value outside the four named measurements
            // yields "---".
            switch (TraceMeasVector)
            {
                case TraceMeas.Unassigned:
                    break;
                case TraceMeas.S11:
                    TextStr = "S11";
                    break;
                case TraceMeas.S21:
                    TextStr = "S21";
                    break;
                case TraceMeas.S12:
                    TextStr = "S12";
                    break;
                case TraceMeas.S22:
                    TextStr = "S22";
                    break;
                default:
                    TextStr = "---";
                    break;

            }
            return TextStr;
        }



    }
}
