// Stand-in for the PhotometryExport library: asks for the folder, the format and the rotation of
// a photometry export. A folder that does not exist is created on OK where creation is allowed.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PhotometryExport
{
    public class PhotometricFolderBrowser : Form
    {
        private readonly TextBox _folder = new TextBox { Location = new Point(12, 12), Width = 330 };
        private readonly Button _browse = new Button { Text = "...", Location = new Point(348, 10), Width = 40 };
        private readonly GroupBox _format = new GroupBox { Location = new Point(12, 44), Size = new Size(376, 50) };
        private readonly RadioButton _original = new RadioButton { Location = new Point(10, 20), Width = 150, Checked = true };
        private readonly RadioButton _ldt = new RadioButton { Text = "LDT", Location = new Point(170, 20), Width = 90 };
        private readonly RadioButton _ies = new RadioButton { Text = "IES", Location = new Point(270, 20), Width = 90 };
        private readonly CheckBox _rotate = new CheckBox { Text = "Rotate by 90°", Location = new Point(12, 102), Width = 150 };
        private readonly Button _ok = new Button { Location = new Point(232, 132), DialogResult = DialogResult.OK };
        private readonly Button _cancel = new Button { Location = new Point(313, 132), DialogResult = DialogResult.Cancel };

        public PhotometricFolderBrowser()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(400, 166);
            _format.Controls.AddRange(new Control[] { _original, _ldt, _ies });
            Controls.AddRange(new Control[] { _folder, _browse, _format, _rotate, _ok, _cancel });
            AcceptButton = _ok;
            CancelButton = _cancel;
            _browse.Click += Browse_Click;
            _ok.Click += Ok_Click;
        }

        public bool AllowFolderCreation { get; set; }
        public string InitialFolder { get; set; }
        /// <summary>The folder chosen with OK.</summary>
        public string FolderPath { get; private set; }
        public string TitleText { get { return Text; } set { Text = value; } }
        public string OKText { get { return _ok.Text; } set { _ok.Text = value; } }
        public string CancelText { get { return _cancel.Text; } set { _cancel.Text = value; } }
        public string ExportFormatText { get { return _format.Text; } set { _format.Text = value; } }
        public string NoConvTex { get { return _original.Text; } set { _original.Text = value; } }
        public PhotometryType PhotometryType { get { return _ldt.Checked ? PhotometryType.Ldt : _ies.Checked ? PhotometryType.Ies : PhotometryType.Original; } }
        public bool RotateBy90 { get { return _rotate.Checked; } }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            _folder.Text = InitialFolder;
        }

        private void Browse_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = _folder.Text, ShowNewFolderButton = AllowFolderCreation })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    _folder.Text = dialog.SelectedPath;
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            var folder = _folder.Text.Trim();
            if (AllowFolderCreation && folder.Length > 0)
                Directory.CreateDirectory(folder);
            if (!Directory.Exists(folder))
            {
                DialogResult = DialogResult.None;
                return;
            }
            FolderPath = folder;
        }
    }
}
