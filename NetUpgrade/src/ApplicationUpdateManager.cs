/*
 * Checks for a newer application version and places downloaded files, using static fields shared
 * across the whole process. CheckUpdateFromRENTENO first reads version.client to get the local
 * version, application name, process name and tool type. It then queries the server through
 * GetTBGJVersionFromRENTENO, compares the versions with IsServerVersionNewer, and stores the
 * release text, download URL and update mode in static fields. That order matters because the
 * server request sends ToolType, and only GetLocalVersion fills it. The MoveDirectory overloads
 * move or copy a downloaded tree into the program directory, and the process lookups let the
 * installer wait until the application has exited.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Net;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using Comm.Library.FileTransfer;
using System.Xml;
using Comm.Library;
using Comm.Controls;
using WELRITEC.HttpWebRequestUtils;
using WELRITEC.JsonHelper;


namespace NetUpgrade
{
    public class ApplicationUpdateManager
    {
        /// <summary>
        /// Filled by GetLocalVersion from Version/Application/Name; the installer shows it in its
        /// close-the-program prompt.
        /// </summary>
        public static string AppName; //应用程序名称
        public static string ToolType;//应用种类 分平台数据请求版本和用户版本
        /// <summary>
        /// Filled by GetLocalVersion; the installer appends .exe to it to restart the program, and
        /// the Mono lookup appends .exe to match command-line arguments.
        /// </summary>
        public static string AppProcessName;//应用程序进程名称 不含后缀
        public static string ReleaseIntro; //版本升级介绍
        public static string ReleaseIntroUrl; //新版本描述文件Url
        /// <summary>
        /// Set by CheckUpdateFromRENTENO to the Version/Local value, or to empty when
        /// version.client could not be read.
        /// </summary>
        public static string LocalVersion;//本地版本号
        /// <summary>
        /// Set from the server's DownUrl on every successful query, whether or not the server
        /// version turns out to be newer.
        /// </summary>
        public static string updateUrl; //更新包下载Url	
        public static string updateUrlConfig; //配置后台获取新版本网址
        /// <summary>
        /// The server's NewVersion with CRLF removed and trimmed, for display; the comparison
        /// itself is given the unaltered value.
        /// </summary>
        public static string UpdateUrlVersion; //更新包显示版本号
        /// <summary>
        /// FullInstallation when the server version is newer, None otherwise; it keeps its old
        /// value when the query returns nothing or the comparison throws.
        /// </summary>
        public static UpdateMode AppUpdateMode;
        public static bool CancelUpdateChecking = false;

        /// <summary>
        /// 是否启动
        /// </summary>
        public static bool StartDownload = false;

        public static EventHandler FileDownloadProgress;
        public static EventHandler FileDownloadComplete;
        public static EventHandler UpdateComplete;//整个更新全部完成

        /// <summary>
        /// 下载进度文件数
        /// </summary>
        public static int DownloadFileCount;

        /// <summary>
        /// 下载文件总数
        /// </summary>
        public static int DownloadFileTotal;

        /// <summary>
        /// 是否备份历史版本
        /// </summary>
        public static bool IsBackUpHistoryVersion = false;

        /// <summary>
        /// 获取更新地址  /Version/UpdateUrl
        /// </summary>
        /// <returns></returns>
        private static string GetUpdateUrl()
        {
            // Returns the text of Version/UpdateUrl, or empty when the file is missing, the XML is
            // bad or the node is absent, since each of these throws inside the try.
            string tUrl = string.Empty;
            XmlDocument tXmldoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the file refers
            // to.
            tXmldoc.XmlResolver = null;

            try
            {
                // The path is based on Environment.CurrentDirectory rather than the executable's
                // folder, so the result depends on where the process was started.
                string filePath = System.IO.Path.Combine(System.Environment.CurrentDirectory + System.IO.Path.DirectorySeparatorChar,
                     "version.client");
                tXmldoc.Load(filePath);

                if (!String.IsNullOrEmpty(tXmldoc.InnerXml))
                {
                    XmlNode node = tXmldoc.SelectSingleNode("//Version/UpdateUrl");
                    // InnerXml keeps markup, so a URL written as a&amp;b in the file is returned
                    // as a&amp;b, not a&b.
                    tUrl = node.InnerXml;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("异常",ex);
                tUrl = string.Empty;
            }
            return tUrl;
        }


        /// <summary>
        /// 获取更新地址  /Version/UpdateUrl  平台数据请求版本
        /// </summary>
        /// <returns></returns>
        private static string GetUpdateUrlFromToolService()
        {
            // Same lookup as GetUpdateUrl but for Version/ToolServiceUpdateUrl; it becomes the
            // request base only when IsCheckVersionFromToolService is true.
            string tUrl = string.Empty;
            XmlDocument tXmldoc = new XmlDocument();
            tXmldoc.XmlResolver = null;

            try
            {
                string filePath = System.IO.Path.Combine(System.Environment.CurrentDirectory + System.IO.Path.DirectorySeparatorChar,
                     "version.client");
                tXmldoc.Load(filePath);

                if (!String.IsNullOrEmpty(tXmldoc.InnerXml))
                {
                    XmlNode node = tXmldoc.SelectSingleNode("//Version/ToolServiceUpdateUrl");
                    tUrl = node.InnerXml;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("异常", ex);
                tUrl = string.Empty;
            }
            return tUrl;
        }

        /// <summary>
        /// 是否检查工具平台的版本
        /// </summary>
        /// <returns></returns>
        private static bool GetIsCheckVersionFromToolService()
        {
            string tIsCheck = string.Empty;
            XmlDocument tXmldoc = new XmlDocument();
            tXmldoc.XmlResolver = null;

            try
            {
                string filePath = System.IO.Path.Combine(System.Environment.CurrentDirectory + System.IO.Path.DirectorySeparatorChar,
                     "version.client");
                tXmldoc.Load(filePath);

                if (!String.IsNullOrEmpty(tXmldoc.InnerXml))
                {
                    XmlNode node = tXmldoc.SelectSingleNode("//Version/IsCheckVersionFromToolService");
                    tIsCheck = node.InnerXml;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("异常", ex);
                tIsCheck = string.Empty;
            }
            // The comparison ignores case, so True or TRUE count, while a missing node, an
            // unreadable file or any other text gives false.
            return tIsCheck.ToLower() == "true";
        }
        /// <summary>
        /// 获取服务ID
        /// </summary>
        /// <returns></returns>
        private static string GetServerIdFormVersionFile()
        {
            // Reads Version/ServiceId, which the version request sends as platformId; any failure
            // gives empty, so the request then carries an empty platformId.
            string tServiceId = string.Empty;
            XmlDocument tXmldoc = new XmlDocument();
            tXmldoc.XmlResolver = null;

            try
            {
                string filePath = System.IO.Path.Combine(System.Environment.CurrentDirectory + System.IO.Path.DirectorySeparatorChar,
                     "version.client");
                tXmldoc.Load(filePath);

                if (!String.IsNullOrEmpty(tXmldoc.InnerXml))
                {
                    XmlNode node = tXmldoc.SelectSingleNode("//Version/ServiceId");
                    tServiceId = node.InnerXml;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("异常",ex);
                tServiceId = string.Empty;
            }
            return tServiceId;
        }


        /// <summary>
        ///  设置更新模式 更新配置文件
        /// </summary>
        /// <param name="updateMode"></param>
        /// <returns></returns>
        public static bool SetUpdateMode(UpdateMode updateMode)
        {
            // Writes the mode into UpdateMode.config relative to the current directory. When the
            // file is absent, a template whose CurretnUpdateMode is 1 is built in memory, so the
            // node always exists before it is overwritten and saved.
            bool isSuc = false;
            XmlDocument tXmldoc = new XmlDocument();
            tXmldoc.XmlResolver = null;

            try
            {
                if (File.Exists("UpdateMode.config"))
                {
                    tXmldoc.Load("UpdateMode.config");
                }
                else
                {
                    tXmldoc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><UpdateMode><CurretnUpdateMode>1</CurretnUpdateMode></UpdateMode>");
                }

                if (!String.IsNullOrEmpty(tXmldoc.InnerXml))
                {

                    XmlNode node = tXmldoc.SelectSingleNode("//UpdateMode/CurretnUpdateMode");
                    node.InnerText = updateMode.GetHashCode().ToString();
                    tXmldoc.Save("UpdateMode.config");

                    // True only once Save has returned; any load, lookup or write exception gives
                    // false instead.
                    isSuc = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("异常", ex);
                isSuc = false;
            }
            return isSuc;

        }

        /// <summary>
        /// 获取本地版本
        /// </summary>
        /// <returns></returns>
        private static string GetLocalVersion()
        {

            // Besides returning Version/Local, it fills AppName, AppProcessName and ToolType as
            // side effects, so it must run before GetTBGJVersionFromRENTENO reads ToolType.
            string tVersion = string.Empty;
            XmlDocument tXmldoc = new XmlDocument();
            tXmldoc.XmlResolver = null;

            try
            {
                string filePath = System.IO.Path.Combine(System.Environment.CurrentDirectory + System.IO.Path.DirectorySeparatorChar,
                     "version.client");
                tXmldoc.Load(filePath);

                if (!String.IsNullOrEmpty(tXmldoc.InnerXml))
                {
                    XmlNode node = tXmldoc.SelectSingleNode("//Version/Local");
                    tVersion = node.InnerXml;

                    XmlNode appNameNode = tXmldoc.SelectSingleNode("//Version/Application/Name");
                    // Name and ProcessName are required: a missing node throws, the returned
                    // version is reset to empty, and fields already assigned keep their new
                    // values.
                    AppName = appNameNode.InnerXml;


                    XmlNode processNameNode = tXmldoc.SelectSingleNode("//Version/Application/ProcessName");
                    AppProcessName = processNameNode.InnerXml;

                    //获取应用种类
                    XmlNode toolType = tXmldoc.SelectSingleNode("//Version/Application/ToolType");
                    // Unlike Name and ProcessName, ToolType is optional and falls back to TBGJwin
                    // when its node is absent.
                    if(toolType!=null)
                        ToolType = toolType.InnerXml;
                    else
                        ToolType = "TBGJwin";
                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("异常", ex);
                tVersion = string.Empty;
            }
            return tVersion;
        }


        /// <summary>
        /// 获取本地更新文件夹版本
        /// </summary>
        /// <returns></returns>
        private static string GetLocalUpdateVersion()
        {

            // Reads Update/Version from UpdateFiles.config in the current directory; the result
            // names the folder that the copying MoveDirectory skips, and empty on failure turns
            // that skip off.
            string tVersion = string.Empty;
            XmlDocument tXmldoc = new XmlDocument();
            tXmldoc.XmlResolver = null;

            try
            {
                tXmldoc.Load("UpdateFiles.config");

                if (!String.IsNullOrEmpty(tXmldoc.InnerXml))
                {
                    XmlNode node = tXmldoc.SelectSingleNode("//Update/Version");
                    tVersion = node.InnerXml;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("异常",ex);
                tVersion = string.Empty;
            }

            return tVersion;
        }

        /// <summary>
        /// 工具升级功能
        /// </summary>
        /// <returns>返回升级信息 true有升级 false 无升级</returns>
        public static bool CheckUpdateFromRENTENO(ref string isForceUpdate)
        {
            // Returns true only when the server returned version info that IsServerVersionNewer
            // rates as newer; network, parse and null-value exceptions are caught and reported as
            // no upgrade.
            bool hasUpgradeInfo = false;

            try
            {
                string clientVersion = GetLocalVersion();
                LogHelper.WriteLog(clientVersion);
                LocalVersion = clientVersion;
                string lInfo = null;
                //请求服务器获取版本更新信息
                VersionInfo modelVersion = GetTBGJVersionFromRENTENO(ref lInfo);
                LogHelper.WriteLog(modelVersion?.NewVersion);

                // A null result, from a failed request or a server-side error, leaves
                // isForceUpdate, AppUpdateMode and the URL fields as they were.
                if (modelVersion != null)
                {

                    ReleaseIntro = modelVersion.DescribeText;
                    string serverVersion = modelVersion.NewVersion;

                    updateUrl = modelVersion.DownUrl; //获取版本服务器地址

                    UpdateUrlVersion = serverVersion.Replace("\r\n", "").Trim();

                    isForceUpdate = modelVersion.IsForceUpdate;

                    // Example: local V40SP88 and server V40SP90 share master 40, so 88 and 90 are
                    // compared, an upgrade is reported and the mode becomes FullInstallation.
                    if (ApplicationUpdateManager.IsServerVersionNewer(clientVersion, serverVersion))
                    {
                        hasUpgradeInfo = true;
                        AppUpdateMode = UpdateMode.FullInstallation;
                    }
                    else
                    {
                        AppUpdateMode = UpdateMode.None;
                        hasUpgradeInfo = false;
                    }

                }

            }
            catch (WebException webExc)
            {
                LogHelper.WriteLog("异常", webExc);
                hasUpgradeInfo = false;
            }

            catch (Exception ex)
            {
                LogHelper.WriteLog("异常", ex);
                hasUpgradeInfo = false;
            }
            return hasUpgradeInfo;
        }

        /// <summary>
        /// 将下载目录中的文件全部移回程序目录
        /// </summary>
        /// <param name="sourceDirectoryName"></param>
        /// <param name="destDirectoryName"></param>
        public static void MoveDirectory(string sourceDirectoryName, string destDirectoryName)
        {
            // A missing source returns at once, so calling again after a finished move does
            // nothing.
            if (!Directory.Exists(sourceDirectoryName))
            {
                return;
            }
            string[] directories = Directory.GetDirectories(sourceDirectoryName);
            string[] files = Directory.GetFiles(sourceDirectoryName);

            if (!Directory.Exists(destDirectoryName))
            {
                Directory.CreateDirectory(destDirectoryName);
            }

            string fileName;
            string destFile;
            foreach (string file in files)
            {
                // Keeps only the last path component, e.g. C:\dl\a\b.dll becomes b.dll.
                fileName = file.Remove(0, file.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                destFile = Path.Combine(destDirectoryName, fileName);
                try
                {
                    // An existing target is deleted first because File.Move does not overwrite; if
                    // the target is locked the delete throws, the error is logged and the file
                    // stays in the source.
                    if (File.Exists(destFile))
                    {
                        File.Delete(destFile);
                    }

                    File.Move(file, destFile);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("异常",ex);
                }
            }

            string destDirectory;
            // Subfolders are handled after files; each recursive call empties and removes its own
            // folder, so the parent is empty by the final delete when every move succeeded.
            foreach (string directory in directories)
            {
                fileName = directory.Remove(0, directory.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                destDirectory = Path.Combine(destDirectoryName, fileName);
                if (!Directory.Exists(destDirectory))
                {
                    Directory.CreateDirectory(destDirectory);
                }
                MoveDirectory(Path.Combine(sourceDirectoryName, fileName), destDirectory);
            }

            //只删除已移空的目录：未能移走的文件留在下载目录中，删除时抛出异常
            Directory.Delete(sourceDirectoryName, false);
        }

        /// <summary>
        /// 将下载目录中的文件全部 Copy回程序目录
        /// </summary>
        /// <param name="sourceDirectoryName"></param>
        /// <param name="destDirectoryName"></param>
        public static void MoveDirectory(string sourceDirectoryName, string destDirectoryName, bool backup)
        {
            // Copies instead of moving, so the source tree stays in place and nothing is deleted
            // from it.
            if (!Directory.Exists(sourceDirectoryName))
            {
                return;
            }
            string[] directories = Directory.GetDirectories(sourceDirectoryName);
            string[] files = Directory.GetFiles(sourceDirectoryName);

            if (!Directory.Exists(destDirectoryName))
            {
                Directory.CreateDirectory(destDirectoryName);
            }

            string fileName;
            string destFile;
            foreach (string file in files)
            {
                fileName = file.Remove(0, file.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                destFile = Path.Combine(destDirectoryName, fileName);
                try
                {
                    // Deleting first lets File.Copy, called without overwrite, replace an existing
                    // file.
                    if (File.Exists(destFile))
                    {
                        File.Delete(destFile);
                    }

                    File.Copy(file, destFile);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("异常", ex);
                }
            }

            string destDirectory;
            string vpath = string.Empty;
            // The version folder is skipped only when history backup is on and this is the
            // top-level call; recursive calls pass false, so deeper levels copy everything.
            if (IsBackUpHistoryVersion && backup)
            {
                string version = GetLocalUpdateVersion();
                vpath = string.Empty;

                if (!String.IsNullOrEmpty(version))
                {
                    // Matches a GetDirectories entry only when sourceDirectoryName is written
                    // exactly like Environment.CurrentDirectory, e.g. current directory C:\app
                    // with version 2.1 gives C:\app\2.1.
                    vpath = Environment.CurrentDirectory + System.IO.Path.DirectorySeparatorChar + version;
                }
            }

            foreach (string directory in directories)
            {

                // At the top level, the folder named for that version and any folder ending in
                // .version are not copied into the target.
                if (backup && (directory.Equals(vpath) || directory.EndsWith(".version")))
                {
                    continue;
                }

                fileName = directory.Remove(0, directory.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                destDirectory = Path.Combine(destDirectoryName, fileName);
                if (!Directory.Exists(destDirectory))
                {
                    Directory.CreateDirectory(destDirectory);
                }
                MoveDirectory(Path.Combine(sourceDirectoryName, fileName), destDirectory, false);
            }
        }

        /// <summary>
        /// 通过 进程名称获取进程
        /// </summary>
        /// <param name="processName"></param>
        /// <returns></returns>
        public static int GetPidByProcessName(string processName)
        {
            // GetProcessesByName matches the name without .exe and returns the first match's Id; 0
            // means neither this lookup nor the Mono scan found a process.
            Process[] processes = Process.GetProcessesByName(processName);
            foreach (Process process in processes)
            {
                return process.Id;
            }
            return GetMonoPidByProcessName(processName);
        }

        /// <summary>
        /// Mono下程序以“mono 进程名称.exe”运行，进程名为mono：按命令行中的程序文件查找进程
        /// </summary>
        /// <param name="processName"></param>
        /// <returns></returns>
        private static int GetMonoPidByProcessName(string processName)
        {
            // Mono.Runtime resolves only under the Mono runtime, so elsewhere the scan is skipped
            // and 0 returned.
            if (Type.GetType("Mono.Runtime") == null)
            {
                return 0;
            }
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    // cmdline holds NUL-separated arguments: mono\0/opt/app/Tool.exe\0 splits into
                    // mono, /opt/app/Tool.exe and an empty entry, and processName Tool then
                    // matches without regard to case.
                    string[] args = File.ReadAllText("/proc/" + process.Id + "/cmdline").Split('\0');
                    if (Path.GetFileName(args[0]).StartsWith("mono")
                        && args.Skip(1).Any(arg => Path.GetFileName(arg).Equals(processName + ".exe", StringComparison.OrdinalIgnoreCase)))
                    {
                        return process.Id;
                    }
                }
                catch (Exception)
                {
                    //进程已退出
                }
            }
            return 0;
        }

        /// <summary>
        /// Accepts V-prefixed strings such as V40SP88 and plain numbers such as 84 or 1.2. Only an
        /// uppercase V marks the prefixed form, and when the two sides differ in form the prefixed
        /// side always counts as newer.
        /// </summary>
        public static bool IsServerVersionNewer(string clientVersion, string serverVersion)
        {
            string cMasterVersion = "";
            string sMasterVersion = "";

            string cMinorVersion = "";
            string sMinorVersion = "";

            if (serverVersion.Contains("V"))
            {
                if (clientVersion.Contains("V"))
                {
                    GetMasterAndMinorVersion(clientVersion, ref cMasterVersion, ref cMinorVersion);
                    GetMasterAndMinorVersion(serverVersion, ref sMasterVersion, ref sMinorVersion);

                    if (cMasterVersion.Trim().Equals(sMasterVersion.Trim()))
                    {//主版本相同，对比小版本
                        // Equal master parts with a missing SP on either side, e.g. V52 against
                        // V52SP3, count as not newer.
                        if (cMinorVersion.Equals(string.Empty) || sMinorVersion.Equals(string.Empty)) return false;
                        return CompareVersionsNewMethod(cMinorVersion.Trim(), sMinorVersion.Trim());
                    }
                    else
                    {//主版本不同，以主版本为准
                        // Example: V40SP88 against V41 compares 40.0 with 41.0 and reports newer,
                        // ignoring the SP part.
                        if (cMasterVersion.Equals(string.Empty) || sMasterVersion.Equals(string.Empty)) return false;
                        return CompareVersionsOldMethod(cMasterVersion, sMasterVersion);
                    }
                }
                else
                {//客户端是84 服务器端是V***SP84版本
                    return true;
                }
            }
            else
            {
                if (clientVersion.Contains("V"))
                {//客户端是V***SP84 服务器端是84版本
                    return false;
                }
                else
                {
                    // Example: client 84 and server 85 are compared as 84.0 and 85.0, giving true.
                    return CompareVersionsOldMethod(clientVersion, serverVersion);
                }
            }
        }

        /// <summary>
        /// 获取主版本和小版本
        /// </summary>
        /// <param name="clientVersion"></param>
        /// <param name="cMasterVersion"></param>
        /// <param name="cMinorVersion"></param>
        private static void GetMasterAndMinorVersion(string clientVersion, ref string cMasterVersion, ref string cMinorVersion)
        {
            //如果客户端的版本是V40SP88
            // cMasterVersion存储主版本40; cMinorVersion存储小版本88

            //如果客户端的版本是V52
            // cMasterVersion存储主版本52; cMinorVersion不变

            if (clientVersion.IndexOf("SP") > -1 || clientVersion.IndexOf("sp") > -1)
            {
                // Uppercase SP wins when both spellings appear; Substring(1) drops the first
                // character, which is the V in the expected format.
                if (clientVersion.IndexOf("SP") > -1)
                {
                    cMasterVersion = clientVersion.Substring(1, clientVersion.IndexOf("SP") - 1).Trim();
                    cMinorVersion = clientVersion.Substring(clientVersion.IndexOf("SP") + 2).Trim();
                }
                else
                {
                    cMasterVersion = clientVersion.Substring(1, clientVersion.IndexOf("sp") - 1).Trim();
                    cMinorVersion = clientVersion.Substring(clientVersion.IndexOf("sp") + 2).Trim();
                }
            }
            else
            {
                cMasterVersion = clientVersion.Substring(1).Trim();
            }
        }

        private static bool CompareVersionsOldMethod(string clientVersion, string serverVersion)
        {
            //只有主版本号(如 V41 的 41)时补 .0，System.Version 至少要两段
            System.Version sVersion = new System.Version(serverVersion.Contains(".") ? serverVersion : serverVersion + ".0");
            // System.Version throws on non-numeric parts or more than four components, and that
            // exception reaches the caller.
            System.Version cVersion = new System.Version(clientVersion.Contains(".") ? clientVersion : clientVersion + ".0");

            if (sVersion > cVersion)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        private static bool CompareVersionsNewMethod(string clientVersion, string serverVersion)
        {
            // int.Parse throws FormatException on SP text that is not all digits, e.g. 88a, and
            // that exception reaches the caller.
            int sVersion = int.Parse(serverVersion);
            int cVersion = int.Parse(clientVersion);

            if (sVersion > cVersion)
            {
                return true;
            }
            else
            {
                return false;
            }

        }



        /// <summary>
        ///  从服务器获取投标工具的最新版本信息
        /// </summary>
        public static VersionInfo GetTBGJVersionFromRENTENO(ref string lInfo)
        {

            // The base URL read from version.client must end in a separator because the endpoint
            // is appended directly; if the read fails, only the relative endpoint remains.
            string versionUrl = GetUpdateUrl() + "baseHS.do?getToolUpdateVersionInfo";

            #region 获取升级的路径

            if (GetIsCheckVersionFromToolService())
            {
                versionUrl = GetUpdateUrlFromToolService() + "toolVersionUpdateController.do?getToolUpdateVersionInfo";
            }
            #endregion

            string serviceId = GetServerIdFormVersionFile();
            LogHelper.WriteLog(versionUrl);
            // The parameters begin with & because the endpoint already carries a query after ?;
            // version is always sent empty.
            string paramFormat = "&toolType={0}&version={1}&platformId={2}";
            string param = string.Format(paramFormat, ToolType, "", serviceId);
            LogHelper.WriteLog(param);
            string retStr = string.Empty;
            string retInfo;

            #region  标准版服务器更新
            // A false return means the request itself failed, and its error text goes back through
            // lInfo.
            if (HttpWebRequestUtils.RequestString(versionUrl, param, out retStr, out retInfo))
            {
                try
                {
                    // A non-OK status or any exception while reading the versionInfo data yields
                    // null, with the server message passed back through lInfo where available.
                    if (JsonResultPack.GetInstance(retStr).RetIsOk())
                    {
                        string RetParam = JsonResultPack.GetInstance(retStr).GetDataKeyValue("versionInfo");
                        VersionInfo versionInfo = JsonResolveTool.Deserialize<VersionInfo>(RetParam);
                        lInfo = JsonResultPack.GetInstance(retStr).Msg;
                        return versionInfo;
                    }
                    else
                    {
                        LogHelper.WriteLog(">>>当前进度：服务器返回错误");
                        LogHelper.WriteLog(retStr);
                        lInfo = JsonResultPack.GetInstance(retStr).Msg;
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("异常", ex);
                    return null;
                }
            }
            else
            {
                lInfo = retInfo;
                return null;
            }
            #endregion
        }

        /// <summary>
        ///  获取下载文件信息 
        /// </summary>
        /// <param name="downloadUrl">下载地址</param>
        /// <param name="savePath">保存路径</param>
        public static IDownloadFile GetDownloadBiddingFileInf(string downloadUrl, string savePath)
        {
            // Thread and retry counts are read from the system configuration on every call.
            int threadCount = WELRITEC.BaseLibrary.SettingConfig.SystemConfigManager().GetMaxFileTransferThreadCount();
            int retryTimes = WELRITEC.BaseLibrary.SettingConfig.SystemConfigManager().GetFileTransferExceptionRetryTimes(); 

            //获取 下载 文件类实例
            IDownloadFile DownloadFileobj = FileTransferFactory.GetDownloadFileIntf(savePath, downloadUrl, threadCount, retryTimes);
            // Any existing file at savePath is removed after the download object is created and
            // before it is returned.
            if (File.Exists(savePath))
                File.Delete(savePath);

            return DownloadFileobj;

        }

    }
}
