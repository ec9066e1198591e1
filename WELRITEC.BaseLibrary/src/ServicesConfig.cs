/*
 * A shared instance whose getters read ServicesConfig.config through SettingsFile on every call.
 * Edits take effect without a restart, and a missing key gives "".
 */
namespace WELRITEC.BaseLibrary
{
    /// <summary>
    /// 服务设置(Res\Config\ServicesConfig.config)
    /// </summary>
    public class ServicesConfig
    {
        private const string ServicesFileName = "ServicesConfig.config";
        private static ServicesConfig _instance = new ServicesConfig();

        public static ServicesConfig ServicesConfigManager()
        {
            return _instance;
        }

        /// <summary>
        /// 所选服务的地址
        /// </summary>
        public string GetSelectedServiceUrl()
        {
            // BidOpeningService appends method names directly to this value, so it must end with
            // the path separator.
            return SettingsFile.GetValue(ServicesFileName, "SelectedServiceUrl");
        }

        /// <summary>
        /// 所选CA类型ID
        /// </summary>
        public string GetSelectedCAId()
        {
            return SettingsFile.GetValue(ServicesFileName, "SelectedCAId");
        }

        /// <summary>
        /// 所选签章组件ID
        /// </summary>
        public string GetSelectedPDFId()
        {
            return SettingsFile.GetValue(ServicesFileName, "SelectedPDFId");
        }
    }
}
