/*
 * A shared instance whose getters read SystemConfig.config through SettingsFile on every call,
 * converting values as needed.
 */
namespace WELRITEC.BaseLibrary
{
    /// <summary>
    /// 系统设置(Res\Config\SystemConfig.config)
    /// </summary>
    public class SettingConfig
    {
        private const string SettingFileName = "SystemConfig.config";
        private static SettingConfig _instance = new SettingConfig();

        public static SettingConfig SystemConfigManager()
        {
            return _instance;
        }

        /// <summary>
        /// 文件传输的最大线程数
        /// </summary>
        public int GetMaxFileTransferThreadCount()
        {
            // int.Parse throws FormatException when the key is absent (SettingsFile gives "") or
            // not a number.
            return int.Parse(SettingsFile.GetValue(SettingFileName, "MaxFileTransferThreadCount"));
        }

        /// <summary>
        /// 文件传输异常的重试次数
        /// </summary>
        public int GetFileTransferExceptionRetryTimes()
        {
            // Parsed the same way, with the same failure on an absent or non-numeric value.
            return int.Parse(SettingsFile.GetValue(SettingFileName, "FileTransferExceptionRetryTimes"));
        }

        /// <summary>
        /// 转PDF的实现：[程序集, 类名]
        /// </summary>
        public string[] GetAppSettingsHtmlToPdfType()
        {
            // Example: "Asm.dll;Ns.Class" gives ["Asm.dll", "Ns.Class"]. An absent key gives [""].
            return SettingsFile.GetValue(SettingFileName, "HtmlToPdfType").Split(';');
        }

        /// <summary>
        /// 驱动下载地址
        /// </summary>
        public string GetSoftDownloadsUrl()
        {
            return SettingsFile.GetValue(SettingFileName, "SoftDownloadsUrl");
        }
    }
}
