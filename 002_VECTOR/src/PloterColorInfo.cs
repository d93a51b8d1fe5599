using System.Drawing;

namespace VECTOR
{
    /// <summary>
    /// New version 'PlotControl' is sued to simplify and normalize the color operation declared in the stanard library.
    /// Therefore the previous color information structure is no longer required and replaced with new version.
    /// </summary>
    public struct PloterColorInfo
    {
        #region Color variables
        /// <summary>
        /// Default Color values are empty and transparent, so every field must be set before
        /// drawing.
        /// </summary>
        public Color BkgColor;
        public Color GridColor;
        public Color RefLineColor;
        public Color DataDrawColor1; // CH dependent - blue
        public Color DataDrawColor2; // CH dependent - red
        public Color DataDrawColor3; // CH dependent - green
        public Color DataDrawColor4; // Baseline blue
        public Color RefDrawColor1;  // CH dependent - white
        public Color RefDrawColor2; // CH dependent - green
        public Color RefDrawColor3; // CH dependent - yellow
        public Color RefDrawColor4; // transparent  (not set)
        /// <summary>
        /// NoteColor and NoteColor2 form a pair, and the one with the stronger contrast against
        /// BkgColor is meant to be used.
        /// </summary>
        public Color NoteColor; // when BGColor is brighter, this should be darker
        public Color NoteColor2; // when BGColor is darker, this should be brighter
        #endregion
    } 
}
