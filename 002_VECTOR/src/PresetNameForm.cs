/*
 * Asks for the name of a preset to save. The caller reads PresetName after OK. The OK button is
 * re-checked on every text change: it is enabled only when the trimmed name is non-empty and has
 * no character that a file name cannot hold, and no backslash.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// Asks the name under which the settings are saved as a preset. The name comes back
    /// without folder or extension; OK is refused while it is empty or holds characters a file
    /// name cannot hold.
    /// </summary>
    public class PresetNameForm : Form
    {
        private readonly TextBox txtName = new TextBox();
        private readonly Button btnOk = new Button();

        public string PresetName
        {
            // Trimmed, so a name of only spaces becomes "" and fails IsValidName.
            get { return txtName.Text.Trim(); }
        }

        public PresetNameForm(string PresetDir, string DefaultName)
        {
            Text = "Save Preset";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 150);
            Font = new Font("Arial", 11F);

            Label lbl = new Label();
            lbl.Text = "Preset name (in " + PresetDir + "):";
            lbl.SetBounds(15, 10, 390, 40);
            Controls.Add(lbl);

            txtName.Text = DefaultName;
            txtName.SetBounds(15, 55, 390, 25);
            // This handler is attached after the default text is set, so that text raises no check
            // here.
            txtName.TextChanged += (s, e) => btnOk.Enabled = IsValidName(PresetName);
            Controls.Add(txtName);

            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.SetBounds(195, 100, 100, 35);
            // Because no TextChanged event fired for the default text, the first check runs here,
            // so an empty default starts with OK disabled.
            btnOk.Enabled = IsValidName(PresetName);
            Controls.Add(btnOk);

            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(305, 100, 100, 35);
            Controls.Add(btnCancel);

            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private static bool IsValidName(string name)
        {
            return name != "" && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name.IndexOf('\\') < 0;
        }

        public void SetPosition(Point location)
        {
            // Manual start position makes the form open at Location, so call this before the
            // dialog is shown.
            StartPosition = FormStartPosition.Manual;
            Location = location;
        }
    }
}
