/*
 * Installs an update package by extracting its zip into a scratch folder under the current
 * directory, then moving that folder's contents into the current directory. Any error is logged
 * and reported as false.
 */
using System;
using System.IO;
using System.IO.Compression;
using Comm.Library;

namespace NetUpgrade
{
    /// <summary>
    /// 安装更新包
    /// </summary>
    public class InstallHelper
    {
        /// <summary>
        /// 安装更新包：更新包为程序目录新文件的zip，解压到程序目录下的“包名.version”目录，再全部移入程序目录
        /// </summary>
        /// <param name="filePath">更新包路径</param>
        /// <returns>安装成功返回true</returns>
        public static bool InstallGXTBGJ(string filePath)
        {
            try
            {
                // For example, V40SP88.zip extracts to V40SP88.version under
                // Environment.CurrentDirectory, which need not be the executable's folder.
                string updatePath = Path.Combine(Environment.CurrentDirectory, Path.GetFileNameWithoutExtension(filePath) + ".version");
                if (Directory.Exists(updatePath))
                {
                    // ExtractToDirectory throws if a file it would write already exists, so
                    // leftovers from an earlier run are removed first.
                    Directory.Delete(updatePath, true);
                }
                ZipFile.ExtractToDirectory(filePath, updatePath);
                ApplicationUpdateManager.MoveDirectory(updatePath, Environment.CurrentDirectory);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("安装异常", ex);
                return false;
            }
        }
    }
}
