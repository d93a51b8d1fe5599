using System;

namespace VECTOR
{
    /// <summary>
    /// As a struct, a copy taken from a list or array changes only the copy. Each colour field is a
    /// separate integer with no range check in this type.
    /// </summary>
    public struct StationContact
    {
        /// <summary>
        /// Frequency of the contact (Hz)
        /// </summary>
        public int Frequency;

        /// <summary>
        /// Name or nick of the station with contact
        /// </summary>
        public string Text;

        /// <summary>
        /// Index in VECTOR device of Contact (it can be virtual sensor)
        /// </summary>
        public int VectorIdx;

        /// <summary>
        /// Color of this contact
        /// </summary>
        public int DispColorR;
        public int DispColorG;
        public int DispColorB;
    }
}
