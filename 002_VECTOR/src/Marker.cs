namespace VECTOR
{
    /// <summary>
    /// One marker on a trace: where it stands (index into the frequency or distance vector), what
    /// it reads there and how that reading is shown. The forms fill the values; the plotters draw
    /// DisplayString at the marker's point when it is enabled.
    /// </summary>
    public class Marker
    {
        public enum FormatTypeEnum
        {
            LOG_MAG,
            PHASE,
            SWR,
            SMITH,
            REAL,
            LIN_MAG,
            IMAGINARY,
            GROUP_DELAY
        }

        public bool Enabled;
        public bool Selected;
        public bool TrackEnable;
        public bool DeltaEnable;
        /// <summary>0 none, 1 marker on the maximum, 2 marker on the minimum.</summary>
        public int MaxMinEnable;
        public string DisplayString = "";
        public string AbscissaUnit = "";
        public string OrdinateUnit = "";
        public double AbscissaValue;
        public BasicCplx OrdinateValue = new BasicCplx(0.0, 0.0);
        public FormatTypeEnum FormatType = FormatTypeEnum.LOG_MAG;
        /// <summary>
        /// Point index of the marker; its limits are left wide because the forms clamp it to their
        /// own point count.
        /// </summary>
        public IntParameter FreqVectorIdx = new IntParameter(0, 0, 1, int.MaxValue, 0, int.MaxValue, 1);
    }
}
