/*
 * Loads a converter assembly by file name from the program's base directory and instantiates the
 * named class as an IHtmlToPdf.
 */
using System;
using System.IO;
using System.Reflection;
using Base.HtmlToPdf;

namespace Html2Pdf
{
    /// <summary>
    /// 按设置(程序集;类名)创建转PDF的实现
    /// </summary>
    public class HtmlToPdfFactory
    {
        /// <summary>
        /// 从程序目录下的程序集assemblyFile创建类className的实例
        /// </summary>
        public static IHtmlToPdf GetHtmlToPdf(string assemblyFile, string className)
        {
            Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assemblyFile));
            // Yields null when the class isn't found or doesn't implement IHtmlToPdf.
            return assembly.CreateInstance(className) as IHtmlToPdf;
        }
    }
}
