/*
 * Dialog telling the user how many days remain until the certificate expires, or that it already
 * has, with a link that opens the update address.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace CA.Helper
{
    /// <summary>
    /// 证书过期提醒
    /// </summary>
    public partial class FrmCAExpire : Form
    {
        private string _updateCertUrl;

        public FrmCAExpire(DateTime validTo, DateTime now, string orgName, string updateCertUrl)
        {
            InitializeComponent();
            _updateCertUrl = updateCertUrl;
            // TimeSpan.Days truncates toward zero, so 1.5 days left gives 1, and half a day past
            // gives 0, still shown as not yet expired.
            int days = (validTo - now).Days;
            lblOrgName.Text = "单位名称：" + orgName;
            lblMessage.Text = days < 0
                ? string.Format("您的证书已于{0:yyyy-MM-dd}过期，请及时更新证书！", validTo)
                : string.Format("您的证书将于{0:yyyy-MM-dd}过期，还剩{1}天，请及时更新证书！", validTo, days);
            // The link is hidden when there is no address to open.
            llUpdateCert.Visible = !string.IsNullOrEmpty(updateCertUrl);
        }

        private void llUpdateCert_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(_updateCertUrl);
        }
    }
}
