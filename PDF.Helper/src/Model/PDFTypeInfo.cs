namespace PDF.Helper.Model
{
    /// <summary>
    /// 签章组件类型信息(PDF.config中的一项)
    /// </summary>
    public class PDFTypeInfo
    {
        /// <summary>
        /// 组件类型ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 组件名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 组件程序集文件(程序目录下)
        /// </summary>
        public string AssemblyFile { get; set; }

        /// <summary>
        /// 组件类全名
        /// </summary>
        public string ClassName { get; set; }
    }
}
