/*
 * A seal-choice tile: it stores the SignImage in the checkbox's Tag for the caller to read back,
 * and decodes the image from Base64 for display.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Comm.Library;
using WELRITEC.SweepCodeSignService.Model;

namespace QRCodePDF1
{
    /// <summary>
    /// 签章图片选择块：显示印章图片，cbSignImage 的 Tag 为对应的 SignImage
    /// </summary>
    public partial class CtrlSignImage : UserControl
    {
        public CtrlSignImage(SignImage signImage)
        {
            InitializeComponent();
            cbSignImage.Tag = signImage;
            // SealImage is used when it is non-empty; otherwise SignImageBase64Str is used.
            string base64 = string.IsNullOrEmpty(signImage.SealImage) ? signImage.SignImageBase64Str : signImage.SealImage;
            try
            {
                // Null becomes "", which decodes to zero bytes. Image.FromStream then throws, the
                // error is logged, and the picture stays blank.
                picSignImage.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(base64 ?? "")));
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("签章图片无法显示", ex);
            }
        }
    }
}
