namespace NetUpgrade
{
    /// <summary>
    /// 更新模式，以数值存于 UpdateMode.config
    /// </summary>
    public enum UpdateMode
    {
        /// <summary>
        /// 无更新
        /// </summary>
        None = 0,

        /// <summary>
        /// 完整安装
        /// </summary>
        FullInstallation = 1
    }
}
