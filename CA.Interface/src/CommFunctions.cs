/*
 * Locates the CA plugin directory relative to the executable's startup path.
 */
using System.IO;
using System.Windows.Forms;

namespace CA.Interface
{
    public class CommFunctions
    {
        /// <summary>
        /// CA插件目录：程序目录下的CA文件夹(与CAConfig.GetAssemblyPath相同)，以分隔符结尾
        /// </summary>
        public static string GetCALibPath()
        {
            string path = Application.StartupPath;
            int pIndex = path.IndexOf("utils");
            if (pIndex > 0)
            {
                path = path.Substring(0, pIndex);
            }
            if (path.EndsWith("CA"))
                return path + Path.DirectorySeparatorChar;
            else
                return Path.Combine(path, "CA" + Path.DirectorySeparatorChar);
        }
    }
}
