using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Diagnostics;


using System.Numerics;




using System.Security.Cryptography;









using System.Drawing.Printing;
using System.Drawing.Drawing2D;




namespace VECTOR
{
    public partial class RadPattern : System.Windows.Forms.Form, IRemoteCmd
    {
        #region Panorama Delegate
        /// <summary>
        /// Delegato usato per la selezione della modalità panorama
        /// </summary>
        /// <param name="param"></param>
        private delegate void SetParamValueDelegate(string param);

        /// <summary>
        /// Imposta il Text su una label con delegato
        /// </summary>
        /// <param name="lbl"></param>
        /// <param name="txt"></param>
        private delegate void SetLblTextDel(Label lbl, string txt);

        /// <summary>
        /// Imposta la visibilità su una label con delegato
        /// </summary>
        /// <param name="lbl"></param>
        /// <param name="val"></param>
        private delegate void SetLblVisibleDel(Label lbl, bool val);

        /// <summary>
        /// Imposta il testo per il comando DBG tramite delegato
        /// </summary>
        /// <param name="str"></param>
        private delegate void SetTxtDbg(string str);

        private delegate void GestBattDel(bool batt, int lev, bool charge);

        private delegate void EnterParamDelegate(double param);

        private delegate void LoadMenuDelegate(int param);

        private delegate void ReloadMenuDel(int var);

        private delegate void PlotDel();

        private delegate void PlotInitDel(bool ReInitAmplVector);
        #endregion

        /// <summary>
        /// Enumerativi associati alla finestra sovrapponibile dei cursori
        /// </summary>
        public enum CP_Table
        {
            Disable,
            Small,
            Large,
            /// <summary>
            /// MaxTab comes after the usable sizes, so it also equals the number of those sizes,
            /// which is 3.
            /// </summary>
            MaxTab
        }

        public enum WindowType
        {
            NoneWin,
            HanningWin,
            HammingWin,
            BlackmanWin,
            BlackmanHarrisWin
        }


        /// <summary>
        /// Enumerativo associato alla proprietà di visualizzazione grafici RSSI
        /// </summary>
        public enum Lev_Mode
        {
            /// <summary>
            /// Values run from 0 to 3 in the order listed, so any code that stores or indexes these
            /// as integers depends on keeping this order.
            /// </summary>
            MAX,
            AVG2,
            AVG8,
            AVG16,
        };

        public enum PanoramaMode
        {
            Disable_Panorama, Enable_Panorama
        };

        public enum FpgaHwCfg
        {
            Debug,
            Vna,
            Pan_192k,
            Pan_1536k,
            Pan_6144k,
            TetraFdmS2,
            PanFdmS2
        }

        /// <summary>
        /// Elenco che definisce le possibilità di attivazione modifica/ricarica e azzeramento della calibrazione corrente
        /// </summary>
        private enum ModifyCalibrationStatus {None, Reset, Reload};
#if false // repeats declarations of another part of the class: left out of the build
        /// <summary>
        /// Enumerativo associato alla finestra sovrapponibile dei cursori
        /// </summary>
        public enum CP_View
        {
            Disable,
            Single,
            Multi
        }
#endif

        /// <summary>
        /// Menu animati corrente.
        /// </summary>

        private enum MenuList
        {
            NONE, TRACE, FREQ, SETUP, SETUP2, SETUP3, POWER, UTILITY, MEASURE, FORMAT, SCALE, MODE, SAVE, CHANNELPOWER, MARKER_MAIN, MARKER_NORMAL_1,
            MARKER_NORMAL_2, MKLAYOUT1, MKLAYOUT2, CAL, CAL3T,
        };

        /// <summary>
        /// Tipo di menù avanzato associato alla traccia
        /// </summary>
        private enum TraceAdvOption
        {
            None, Ref, Meas
        }
    }

    /// <summary>
    /// Holds the state of one asynchronous socket exchange: the socket, a name, the raw receive
    /// buffer and the text collected so far.
    /// </summary>
    internal class SocketStateObject
    {
        /// <summary>
        /// The receive buffer size is 2048 plus 4, which makes 2052 bytes.
        /// </summary>
        public const int BUFFER_SIZE = 2048 + 4;
        public Socket _workSocket;
        public string _name;
        public byte[] _buffer;
        public StringBuilder _sb = new StringBuilder();

        public SocketStateObject()
        {
            _workSocket = null;
            _name = String.Empty;
            _buffer = new byte[BUFFER_SIZE];
            // A new byte array already starts at zero, so this clear changes nothing.
            Array.Clear(_buffer, 0, BUFFER_SIZE);
        }
        /// <summary>
        /// bufferSize sets the buffer length in place of BUFFER_SIZE. A negative value throws when
        /// the array is created.
        /// </summary>
        public SocketStateObject(int bufferSize)
        {
            _workSocket = null;
            _name = String.Empty;
            _buffer = new byte[bufferSize];
            Array.Clear(_buffer, 0, bufferSize);
        }
        public SocketStateObject(Socket socket, string name,
                                 byte[] buffer, StringBuilder sb)
        {
            _workSocket = socket;
            _name = name;
            // The internal buffer is always BUFFER_SIZE bytes in this constructor, whatever length
            // the caller passes.
            _buffer = new byte[BUFFER_SIZE];
            try
            {
                // Only the first BUFFER_SIZE bytes of the given buffer are kept and the rest are
                // dropped, so a 3000-byte buffer leaves 2052 bytes. An empty buffer copies nothing
                // and leaves every byte zero.
                if ((buffer.Length > 0) && (buffer.Length < BUFFER_SIZE))
                {
                    Array.Copy(buffer, _buffer, buffer.Length);
                }
                else if ((buffer.Length > 0) && (buffer.Length >= BUFFER_SIZE))
                {
                    Array.Copy(buffer, _buffer, BUFFER_SIZE);
                }
                // The text is copied into a new StringBuilder, so later appends on either object
                // do not show up in the other. A null sb throws here; the catch swallows it and
                // _sb stays the empty builder made by the field initializer.
                _sb = new StringBuilder(sb.ToString());
            }
            catch (System.ObjectDisposedException ex)
            {
                Console.WriteLine("SocketStateObject error: {0}.",
                                   ex.Message);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Holds one satellite's reading, with every value stored as decimal text made from the
    /// integers passed to the constructor.
    /// </summary>
    public class GPSAntennaMeasure
    {
        public string PRN;
        public string Elevat;
        public string Azim;
        public string SNR;

        /// <summary>
        /// NSat is stored as PRN, Elev as Elevat, Azi as Azim and SNRval as SNR.
        /// </summary>
        public GPSAntennaMeasure(int NSat, int Elev, int Azi, int SNRval)
        {
            PRN = NSat.ToString();
            Elevat = Elev.ToString();
            Azim = Azi.ToString();
            SNR = SNRval.ToString();
        }
    }


}
