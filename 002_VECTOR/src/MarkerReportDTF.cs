/*
 * Read-only record of one marker's id, frequency, distance and measurement text, plus four boolean
 * flags exposed as Trace1 to Trace4, all set once in the constructor.
 */
namespace VECTOR
{
    public class MarkerReportDTF
    {
        private string mkId;
        private string mkFrequency;
        private string meas;
        private string mkDist;
        private bool trace1;
        private bool trace2;
        private bool trace3;
        private bool trace4;
        public string MkId
        {
            get { return mkId; }
        }
        public string MkFrequency
        {
            get { return mkFrequency; }
        }
        public string Meas
        {
            get { return meas; }
        }
        public string MkDist
        {
            get { return mkDist; }
        }
        public bool Trace1
        {
            get { return trace1; }
        }
        public bool Trace2
        {
            get { return trace2; }
        }
        public bool Trace3
        {
            get { return trace3; }
        }
        public bool Trace4
        {
            get { return trace4; }
        }
        /// <summary>
        /// Argument order differs from field order: the measurement text comes last, after the
        /// distance, so callers passing positional strings must keep MkFreq, MkDist, MeasTrace in
        /// that sequence.
        /// </summary>
        public MarkerReportDTF(bool IsTr1, bool IsTr2, bool IsTr3, bool IsTr4, string MarkerId, string MkFreq, string MkDist, string MeasTrace)
        {
            this.mkId = MarkerId;
            this.mkFrequency = MkFreq;
            this.meas = MeasTrace;
            this.mkDist = MkDist;
            this.trace1 = IsTr1;
            this.trace2 = IsTr2;
            this.trace3 = IsTr3;
            this.trace4 = IsTr4;
        }
    }
}
