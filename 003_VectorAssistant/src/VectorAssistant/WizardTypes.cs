// The shared classes of 002_VECTOR (IntParameter, DoubleParameter, IncrDirection,
// OnScreenKeyboardInterface, Xmlconfig) are compiled into this program from 002's sources.
global using VECTOR;

using System.Windows.Forms;

namespace VectorAssistant
{
    /// <summary>
    /// The wizard's flat image button (the designer sets its flat style and background image).
    /// </summary>
    public class CustomButton : Button
    {
    }

    /// <summary>
    /// The measurement the wizard is setting up; it picks the pages and captions that follow.
    /// </summary>
    public enum ListPage
    {
        VNAS11,
        VNAS21,
        VNA_CABLE_LOSS,
        VNA_ISOLATION,
        VNA_ISOLATION_INHOUSE,
        VNA_SPECTRUM_ANALYZER,
        DTF,
        GPSANTENNA,
        GPS_MAP,
        POWER_METER
    }

    /// <summary>
    /// Which calibration EprasRoutine is polling the instrument for.
    /// </summary>
    public enum calinProgress
    {
        Off,
        OnS11,
        OnS21
    }
}
