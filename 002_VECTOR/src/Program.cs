using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;

namespace VECTOR
{
    static class Program
    {
        /// <summary>
        /// The instrument forms by mode id (ID_MODE, as the forms set NewInstrumentModeId); each
        /// form joins with one line. A mode without a form opens the VNA window.
        /// </summary>
        internal static readonly Dictionary<int, Func<Form>> ModeForms = new Dictionary<int, Func<Form>>
        {
            { (int)ID_MODE.MODE_VNA, () => new VnaForm() },
            { (int)ID_MODE.MODE_ARP, () => new RadPattern() },
            { (int)ID_MODE.MODE_PM, () => new PMForm() },
            { (int)ID_MODE.MODE_DTF, () => new DTFForm() },
            { (int)ID_MODE.MODE_TETRA, () => new TetraForm() },
            { (int)ID_MODE.MODE_GPS_MAP, () => new GPSMapCP() },
            { (int)ID_MODE.MODE_PANORAMA, () => new PANForm5MHz() },
        };

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string port = ConfigurationManager.AppSettings["RemoteCmdPort"];
            using (RemoteCmdHost host = new RemoteCmdHost(port == null ? RemoteCmdHost.DefaultPort : int.Parse(port)))
            {
                RunModes(host);
            }
        }

        /// <summary>
        /// Shows the instrument forms one after another, starting with VNA. A form that changes
        /// mode sets NewInstrumentModeId and closes with DialogResult.OK; any other close, or
        /// FlagCloseSoftware (Exit, F12, hardware errors), ends the program.
        /// </summary>
        internal static void RunModes(RemoteCmdHost host)
        {
            int mode = (int)ID_MODE.MODE_VNA;
            while (true)
            {
                Func<Form> create;
                if (!ModeForms.TryGetValue(mode, out create))
                {
                    create = ModeForms[(int)ID_MODE.MODE_VNA];
                }
                using (Form form = create())
                {
                    // The window is made before it is shown: only then does Mono tie the form to
                    // this thread, which the forms' worker threads ask through InvokeRequired.
                    IntPtr window = form.Handle;
                    host.SetCurrentForm(form);
                    DialogResult result = form.ShowDialog();
                    host.SetCurrentForm(null);
                    if (result != DialogResult.OK || FormField<bool>(form, "FlagCloseSoftware"))
                    {
                        return;
                    }
                    mode = FormField<int>(form, "NewInstrumentModeId");
                }
            }
        }

        private static T FormField<T>(Form form, string name)
        {
            var field = form.GetType().GetField(name);
            return field == null ? default(T) : (T)field.GetValue(form);
        }
    }
}
