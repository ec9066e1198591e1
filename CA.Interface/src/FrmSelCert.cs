/*
 * Modal certificate picker: lists the given certificates, keeps each CertInfo in its row's Tag and
 * returns the selected one when the dialog ends with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CA.Interface.Model;

namespace CA.Interface
{
    /// <summary>
    /// 选择证书
    /// </summary>
    public partial class FrmSelCert : Form
    {
        public FrmSelCert()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 列出证书(名称、ID、颁发者)供选择，确定返回true和所选证书
        /// </summary>
        public static bool ExecSelCert(List<CertInfo> certInfoList, out CertInfo certInfo)
        {
            certInfo = null;
            using (FrmSelCert frm = new FrmSelCert())
            {
                foreach (CertInfo ci in certInfoList)
                {
                    ListViewItem item = new ListViewItem(new string[] { ci.CertName, ci.CertID, ci.CertPublisher });
                    item.Tag = ci;
                    frm.lvCert.Items.Add(item);
                }
                // Preselects the first row so Enter or OK returns it without a click.
                if (frm.lvCert.Items.Count > 0)
                    frm.lvCert.Items[0].Selected = true;
                // Cancel, closing the window, an empty list, or OK with no selection all leave
                // certInfo null and return false.
                if (frm.ShowDialog() == DialogResult.OK && frm.lvCert.SelectedItems.Count > 0)
                {
                    certInfo = (CertInfo)frm.lvCert.SelectedItems[0].Tag;
                    return true;
                }
            }
            return false;
        }

        private void lvCert_DoubleClick(object sender, EventArgs e)
        {
            // Double-click confirms like OK; setting DialogResult ends the modal dialog.
            this.DialogResult = DialogResult.OK;
        }
    }
}
