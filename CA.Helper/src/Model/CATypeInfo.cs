namespace CA.Helper.Model
{
    /// <summary>
    /// CA类型信息(CA.config中caList的一项)
    /// </summary>
    public class CATypeInfo
    {
        /// <summary>
        /// CA类型ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// CA类型名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 插件程序集文件(CA目录下)
        /// </summary>
        public string AssemblyFile { get; set; }

        /// <summary>
        /// 插件类全名
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// 证书更新地址
        /// </summary>
        public string UpdateCertUrl { get; set; }
    }
}
