namespace VECTOR
{
    /// <summary>
    /// Instrument (form) ids that a form puts in NewInstrumentModeId before it closes, to tell
    /// which instrument runs next. The numbers are shared by every form.
    /// </summary>
    public enum ID_MODE
    {
        MODE_VNA = 0,
        MODE_ARP = 1,
        MODE_GPS = 2,
        MODE_PM = 3,
        MODE_GPS_MAP = 4,
        MODE_DTF = 5,
        MODE_TETRA = 6,
        MODE_PANORAMA = 7
    }

    /// <summary>
    /// The same ids under the names one form uses.
    /// </summary>
    public enum InstrumentModeEnum
    {
        VNA = ID_MODE.MODE_VNA
    }
}
