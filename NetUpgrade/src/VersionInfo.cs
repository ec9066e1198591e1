namespace NetUpgrade
{
    /// <summary>
    /// 服务器返回的新版本信息(versionInfo)
    /// </summary>
    public class VersionInfo
    {
        /// <summary>
        /// 新版本号，如 V40SP88
        /// </summary>
        public string NewVersion { get; set; }

        /// <summary>
        /// 版本升级介绍
        /// </summary>
        public string DescribeText { get; set; }

        /// <summary>
        /// 更新包下载地址
        /// </summary>
        public string DownUrl { get; set; }

        /// <summary>
        /// 是否强制升级："1"强制
        /// </summary>
        public string IsForceUpdate { get; set; }
    }
}
