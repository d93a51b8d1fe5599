using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// Lets the user pick one of the preset files found in the preset folder. The choice comes
    /// back as the file name (with extension, without folder); OK needs a selection, and a
    /// double click on a name chooses it.
    /// </summary>
    public class PreseLoadForm : Form
    {
        private readonly ListBox lstPresets = new ListBox();

        public string SelectedPresetFname
        {
            get { return lstPresets.SelectedItem as string ?? ""; }
        }

        public PreseLoadForm(List<string> PresetFiles, string PresetDir)
        {
            Text = "Load Preset - " + PresetDir;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 360);
            Font = new Font("Arial", 11F);

            lstPresets.SetBounds(15, 15, 390, 280);
            lstPresets.Items.AddRange(PresetFiles.ToArray());
            lstPresets.DoubleClick += (s, e) =>
            {
                if (lstPresets.SelectedItem != null)
                    DialogResult = DialogResult.OK;
            };
            Controls.Add(lstPresets);

            Button btnOk = new Button();
            btnOk.Text = "Load";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.SetBounds(195, 310, 100, 35);
            btnOk.Enabled = false;
            lstPresets.SelectedIndexChanged += (s, e) => btnOk.Enabled = lstPresets.SelectedItem != null;
            Controls.Add(btnOk);

            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(305, 310, 100, 35);
            Controls.Add(btnCancel);

            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public void SetPosition(Point location)
        {
            StartPosition = FormStartPosition.Manual;
            Location = location;
        }
    }
}
