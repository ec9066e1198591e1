/*
 * Looks up one key in a settings file under Res\Config, loading the file again on each call.
 */
using System.IO;
using System.Xml;

namespace WELRITEC.BaseLibrary
{
    /// <summary>
    /// 读取配置目录下的设置文件(&lt;settings&gt;&lt;add key="" value=""/&gt;&lt;/settings&gt;)，每次读取都取文件的当前值
    /// </summary>
    internal class SettingsFile
    {
        public static string GetValue(string fileName, string key)
        {
            XmlDocument doc = new XmlDocument();
            // Throws when the file is missing or is not well-formed XML.
            doc.Load(Path.Combine(Application.GetApplicationResConfigPath(), fileName));
            XmlElement node = doc.SelectSingleNode("/settings/add[@key='" + key + "']") as XmlElement;
            // A missing key gives "", not null.
            return node == null ? "" : node.GetAttribute("value");
        }
    }
}
