/*
 * Runs the online upgrade. It asks the update manager whether a newer version exists and lets the
 * user decline unless the update is forced. It then downloads the package to the temp folder and
 * hands it to FrmInstall. Each failure shows a message box and exits without installing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Comm.Library.FileTransfer;

namespace NetUpgrade
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：检查新版本，下载更新包，由安装窗体等待应用程序关闭后安装并重启它
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string isForceUpdate = null;
            // The check fills isForceUpdate; "1" skips the confirmation prompt below.
            bool hasUpdate = ApplicationUpdateManager.CheckUpdateFromRENTENO(ref isForceUpdate);
            ApplicationUpdateManager.SetUpdateMode(ApplicationUpdateManager.AppUpdateMode);
            if (!hasUpdate)
            {
                // A null UpdateUrlVersion is read as a failed check rather than as being up to
                // date.
                MessageBox.Show(ApplicationUpdateManager.UpdateUrlVersion == null ? "检查新版本失败，请检查网络" : "当前已是最新版本", "在线升级");
                return;
            }
            if (isForceUpdate != "1" && MessageBox.Show(string.Format("发现新版本{0}：{1}\r\n是否升级？", ApplicationUpdateManager.UpdateUrlVersion,
                ApplicationUpdateManager.ReleaseIntro), "在线升级", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }

            // The package is named after the new version, e.g. V40SP88.zip in the temp folder.
            string savePath = Path.Combine(Path.GetTempPath(), ApplicationUpdateManager.UpdateUrlVersion + ".zip");
            IDownloadFile downloadFile = ApplicationUpdateManager.GetDownloadBiddingFileInf(ApplicationUpdateManager.updateUrl, savePath);
            downloadFile.Start();
            // Blocks until the download ends; only a successful download opens the install window.
            if (!downloadFile.WaitForComplete())
            {
                MessageBox.Show("下载更新包失败", "在线升级");
                return;
            }
            Application.Run(new FrmInstall(savePath));
        }
    }
}
