/*
 * Stand-in for the update server that NetUpgrade asks: the newest version of the tool
 * (baseHS.do?getToolUpdateVersionInfo, and the tool platform's
 * toolVersionUpdateController.do?getToolUpdateVersionInfo) and its package. The new version is the
 * update tree in UpdateFolder (Server.config, beside the server): the program folder's new files,
 * its UpdateFiles.config naming the version (Update/Version, DescribeText, IsForceUpdate). The
 * package is a zip of that tree, made when it is asked for.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace ServerStandIn
{
    public partial class Server
    {
        /// <summary>
        /// The update tree offered as the newest version.
        /// </summary>
        public string UpdateFolder = GetPath(GetSetting("UpdateFolder"));

        /// <summary>
        /// versionInfo of the update tree (NewVersion, DescribeText, DownUrl, IsForceUpdate) for a toolType.
        /// </summary>
        [Endpoint("getToolUpdateVersionInfo")]
        private object GetToolUpdateVersionInfo(NameValueCollection form)
        {
            if (string.IsNullOrEmpty(form["toolType"]))
                throw new ArgumentException("toolType为空");
            XmlDocument doc = new XmlDocument();
            doc.Load(UpdateConfig());
            return new
            {
                versionInfo = new
                {
                    NewVersion = doc.SelectSingleNode("/Update/Version").InnerText,
                    DescribeText = doc.SelectSingleNode("/Update/DescribeText")?.InnerText ?? "",
                    DownUrl = Url + "getToolUpdatePackage",
                    IsForceUpdate = doc.SelectSingleNode("/Update/IsForceUpdate")?.InnerText ?? "0"
                }
            };
        }

        /// <summary>
        /// The package of the current update tree, as a file.
        /// </summary>
        [Endpoint("getToolUpdatePackage")]
        private object GetToolUpdatePackage(NameValueCollection form)
        {
            string folder = Path.GetDirectoryName(UpdateConfig());
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                        zip.CreateEntryFromFile(file, file.Substring(folder.Length + 1).Replace('\\', '/'));
                }
                return stream.ToArray();
            }
        }

        private string UpdateConfig()
        {
            string config = Path.Combine(Path.GetFullPath(UpdateFolder), "UpdateFiles.config");
            if (!File.Exists(config))
                throw new InvalidOperationException("没有更新包");
            return config;
        }
    }
}
