/*
 * Builds resource folder paths under the AppDomain base directory. Existence is not checked. This
 * class is separate from the Windows Forms Application that PdfHelper uses.
 */
using System;
using System.IO;

namespace WELRITEC.BaseLibrary
{
    /// <summary>
    /// 程序资源目录
    /// </summary>
    public class Application
    {
        /// <summary>
        /// 控件文件目录：程序目录\Res\Ocxfiles
        /// </summary>
        public static string GetApplicationResOcxfilesPath()
        {
            // Example: a base of C:\App\ gives C:\App\Res\Ocxfiles.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Res", "Ocxfiles");
        }

        /// <summary>
        /// 配置文件目录：程序目录\Res\Config
        /// </summary>
        public static string GetApplicationResConfigPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Res", "Config");
        }
    }
}
