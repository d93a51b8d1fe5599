/*
 * Immutable set of seven strings, set in the constructor and exposed only through getters.
 */
namespace VECTOR
{
    public class PanCPtable
    {
        /// <summary>
        /// The empty-string defaults are always overwritten by the constructor, so a null argument
        /// leaves the field null.
        /// </summary>
        private string pan_ch = "";
        private string pan_Freq = "";
        private string pan_LAC = "";
        private string pan_MNC = "";
        private string pan_Neigh = "";
        private string pan_CP = "";
        private string pan_DEG = "";

        public string Pan_ch
        {
            get { return pan_ch; }
        }
        public string Pan_Freq
        {
            get { return pan_Freq; }
        }
        public string Pan_LAC
        {
            get { return pan_LAC; }
        }
        public string Pan_MNC
        {
            get { return pan_MNC; }
        }
        public string Pan_Neigh
        {
            get { return pan_Neigh; }
        }
        public string Pan_CP
        {
            get { return pan_CP; }
        }
        public string Pan_DEG
        {
            get { return pan_DEG; }
        }

        /// <summary>
        /// The mnc argument comes before lac here, the reverse of the field and property order, so
        /// swapped arguments still compile.
        /// </summary>
        public PanCPtable(string ch, string Freq, string mnc, string lac, string neightab,string cptab,string degree)
        {
            this.pan_ch = ch;
            this.pan_Freq = Freq;
            this.pan_LAC = lac;
            this.pan_MNC = mnc;
            this.pan_Neigh = neightab;
            this.pan_CP = cptab;
            this.pan_DEG = degree;
        }
    }
}
