/*
 * Read-only container of fifteen strings, filled once by the constructor and exposed only through
 * getters, with no parsing or validation of any value.
 */
namespace VECTOR
{
    public class ScanReportPan
    {
        /// <summary>
        /// Every field is stored exactly as passed, so numeric-looking values stay as text and a
        /// null argument gives a null property.
        /// </summary>
        private string panId;
        private string panUL;
        private string panDL;
        private string panMainCH;
        private string panMCC;
        private string panMNC;
        private string panLAC;
        private string panFN;
        private string panMN;
        private string panDEG;
        private string panLEV;
        /// <summary>
        /// Kept separate from panMainCH; the constructor takes CH and MAINCH as distinct arguments.
        /// </summary>
        private string panCH;
        private string panFreq;
        private string panNeightbour;
        private string panERR;

        public string PanId
        {
            get { return panId; }
        }
        public string PanUL
        {
            get { return panUL; }
        }
        public string PanDL
        {
            get { return panDL; }
        }
        public string PanMainCH
        {
            get { return panMainCH; }
        }
        public string PanMCC
        {
            get { return panMCC; }
        }
        public string PanMNC
        {
            get { return panMNC; }
        }
        public string PanLAC
        {
            get { return panLAC; }
        }
        public string PanFN
        {
            get { return panFN; }
        }
        public string PanMN
        {
            get { return panMN; }
        }
        public string PanDEG
        {
            get { return panDEG; }
        }
        public string PanLEV
        {
            get { return panLEV; }
        }
        public string PanCH
        {
            get { return panCH; }
        }
        public string PanFreq
        {
            get { return panFreq; }
        }
        public string PanNeightbour
        {
            get { return panNeightbour; }
        }
        public string PanERR
        {
            get { return panERR; }
        }
        /// <summary>
        /// All fifteen parameters are strings in one positional list whose order matches the field
        /// order, so the compiler cannot catch two values passed in the wrong position; callers
        /// must follow id, UL, DL, MAINCH, MCC, MNC, LAC, FN, MN, DEG, LEV, CH, freq, Neightbour,
        /// err.
        /// </summary>
        public ScanReportPan(string id, string UL, string DL, string MAINCH, string MCC, string MNC, string LAC, string FN, string MN, string DEG, string LEV, string CH, string freq,string Neightbour, string err)
        {
            this.panId = id;
            this.panUL = UL;
            this.panDL = DL;
            this.panMainCH = MAINCH;
            this.panMCC = MCC;
            this.panMNC = MNC;
            this.panLAC = LAC;
            this.panFN = FN;
            this.panMN = MN;
            this.panDEG = DEG;
            this.panLEV = LEV;
            this.panCH = CH;
            this.panFreq = freq;
            this.panNeightbour = Neightbour;
            this.panERR = err;
        }
    }
}
