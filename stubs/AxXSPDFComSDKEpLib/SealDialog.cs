// Stand-in for the XSPDF viewer's seal dialog (see AxActiveX.cs): pick a seal image, see it, confirm.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AxXSPDFComSDKEpLib
{
    /// <summary>
    /// 选择印章图片；"确定"在图片可读时才可用
    /// </summary>
    internal class SealDialog : Form
    {
        private readonly TextBox _txtImage = new TextBox { Location = new Point(12, 12), Width = 200 };
        private readonly Button _btnBrowse = new Button { Text = "浏览...", Location = new Point(220, 10) };
        private readonly PictureBox _picSeal = new PictureBox { Location = new Point(12, 42), Size = new Size(283, 160), SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle };
        private readonly Button _btnOK = new Button { Text = "确定", DialogResult = DialogResult.OK, Enabled = false, Location = new Point(139, 212) };
        private readonly Button _btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(220, 212) };

        public SealDialog()
        {
            Text = "选择印章";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(307, 247);
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;
            Controls.AddRange(new Control[] { _txtImage, _btnBrowse, _picSeal, _btnOK, _btnCancel });
            _txtImage.TextChanged += (s, e) => LoadImage();
            _btnBrowse.Click += (s, e) =>
            {
                using (OpenFileDialog dialog = new OpenFileDialog { Filter = "图片|*.png;*.jpg;*.bmp;*.gif" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        _txtImage.Text = dialog.FileName;
                }
            };
        }

        /// <summary>所选印章图片的内容</summary>
        public byte[] SealImage { get; private set; }

        private void LoadImage()
        {
            try
            {
                SealImage = File.ReadAllBytes(_txtImage.Text);
                _picSeal.Image = Image.FromStream(new MemoryStream(SealImage));
            }
            catch (Exception)
            {
                SealImage = null;
                _picSeal.Image = null;
            }
            _btnOK.Enabled = SealImage != null;
        }
    }
}
