/*
 * Stores one marker's readings: the constructor copies seven values into private fields, and
 * get-only properties return them unchanged, with no checks or conversion.
 */
namespace VECTOR
{
    public class MarkerReport
    {
        private string mkId;
        private string mkFrequency;
        private string meas;
        private bool trace1;
       
        private bool trace2;
       
        private bool trace3;
       
        private bool trace4;
        /// <summary>
        /// The four trace flags come first in the argument list, then the marker id, frequency and
        /// measurement text; nothing is checked, so a null string is stored and returned as null.
        /// </summary>
        public MarkerReport(bool IsTr1,bool IsTr2,bool IsTr3,bool IsTr4,string MarkerId, string MkFreq, string MeasTrace)
        {
            mkId = MarkerId;
            mkFrequency = MkFreq;
            meas = MeasTrace;
            trace1 = IsTr1;
            trace2 = IsTr2;
            trace3 = IsTr3;
            trace4 = IsTr4;
        }

        
        public string MkId
        {
            get { return mkId; }
            
        }

        
        
        /// <summary>
        /// The frequency stays as the text it was given, so any caller wanting a number must parse
        /// it.
        /// </summary>
        public string MkFrequency
        {
            get { return mkFrequency; }
           
        }
        public string Meas
        {
            get
            {
                return meas;
            }
           
        }
        public bool Trace1
        {
            get
            {
                return trace1;
            }
           
        }
        public bool Trace2
        {
            get
            {
                return trace2;
            }
            
        }
        public bool Trace3
        {
            get
            {
                return trace3;
            }
            
        }
        public bool Trace4
        {
            get
            {
                return trace4;
            }
            
        }
    }
}
