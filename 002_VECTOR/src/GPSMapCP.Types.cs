using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// The nested menu ids, modes and callback delegates that the other GPSMapCP parts use.
    /// </summary>
    public partial class GPSMapCP : Form, IRemoteCmd
    {
        private enum MenuList
        {
            NONE,
            TRACE,
            FREQ,
            SETUP,
            SETUP2,
            SETUP3,
            POWER,
            UTILITY,
            SCALE,
            MODE,
            SAVE,
            CHANNELPOWER,
            MARKER_MAIN,
            MARKER_NORMAL_1,
            MKLAYOUT1,
            MKLAYOUT2
        }

        /// <summary>All is the count of the modes, the wrap limit of IncrMODEPAN.</summary>
        public enum MODEPAN
        {
            Generic,
            TETRA,
            DMR,
            PMR,
            All
        }

        public enum CP_View
        {
            Disable,
            Single,
            Multi
        }

        public enum CP_Table
        {
            Disable,
            Small,
            Large
        }

        /// <summary>Supply of the GPS antenna, switched by the FTDI chip's CBUS pins.</summary>
        public enum PIN_FTDI
        {
            OFF,
            V3,
            V5
        }

        public enum GPSProcessStatus
        {
            IDLE,
            RUN,
            SUSPENDED
        }

        /// <summary>Columns of gridCPmap.</summary>
        private enum DataGridViewColumns
        {
            NroCanal = 0,
            Frequency = 1,
            Potencia = 2
        }

        private delegate void SetParamValueDelegate(string param);

        private delegate void ReloadMenuDel(int var);

        private delegate void PlotDel();

        private delegate void PlotInitDel(bool ReInitAmplVector);

        private delegate void LoadMenuDelegate(int param);

        private delegate void LoadMenuSetupCB(int param);

        private delegate void EnterParamDelegate(double param);

        private delegate void SetTxtDbg(string str);
    }
}
