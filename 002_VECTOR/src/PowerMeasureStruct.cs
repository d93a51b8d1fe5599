using System.Linq;

namespace VECTOR
{
    /// <summary>
    /// 'Power meausre' function uses various VECTOR RX sensors
    /// These mergered informations need to be storagedin new structure
    /// This structure concentrate CIR contant information and RL coordinates
    /// </summary>
    public struct PowerMeasureStruct 
    {
        /// <summary>
        /// Measured position
        /// </summary>
        public double DistX;
        /// <summary>
        /// DistX and DistY give the measured position and Dist gives the distance from the
        /// reference; the struct does not check that these values agree.
        /// </summary>
        public double DistY;
        /// <summary>
        /// Measured distance from the reference vector
        /// </summary>
        public double Dist;
        /// <summary>
        /// Phase
        /// </summary>
        public double Phase;
        /// <summary>
        /// Power level measeured by the vector
        /// These values are converted by CIR content properly
        /// </summary>
        public double MeasPower;
        /// <summary>
        /// Reference power level
        /// </summary>
        public double RefPower;
    }
}
