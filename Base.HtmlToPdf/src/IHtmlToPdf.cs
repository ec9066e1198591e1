namespace Base.HtmlToPdf
{
    /// <summary>
    /// 文档(html/Word)转PDF
    /// </summary>
    public interface IHtmlToPdf
    {
        /// <summary>
        /// 把source转换成PDF文件target，失败时message为原因
        /// </summary>
        bool ToPdf(string source, out string message, string target);
    }
}
