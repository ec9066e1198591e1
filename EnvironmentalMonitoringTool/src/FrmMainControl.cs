/*
 * Checks and adjusts the client environment before the other tools run. Each check reads or
 * changes something on the machine: a TCP connection to the configured service URL, the RPC
 * service state, COM and CA/signature component registrations, installed Office and WPS versions,
 * a FIPS policy flag, and IE browser-emulation values in the registry. Several checks return a
 * bool and describe the outcome in an out message. Office detection asks the single WpsToPdf
 * object created in the private constructor, and CloseToPdfApp shuts that object's application
 * down. The one shared instance is obtained through FrmMainControlManager.
 */
using EnvironmentalMonitoringTool.Control;
using EnvironmentalMonitoringTool.Model;
using WELRITEC.BaseLibrary;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Threading;
using System.Web;
using System.Windows.Forms;

namespace EnvironmentalMonitoringTool
{
    /// <summary>
    /// 辅助检测和处理的中心类（单例模式）
    /// </summary>
    public class FrmMainControl
    {
        #region 单例对象

        /// <summary>
        /// Holds the one shared instance, created on the first FrmMainControlManager call and
        /// returned by every later call.
        /// </summary>
        private static FrmMainControl _instance = null;

        /// <summary>
        /// Converter whose GetName and GetProductVersion drive all Office version checks; it is
        /// created once per instance and released through CloseToPdfApp.
        /// </summary>
        private Base.HtmlToPdf.WpsToPdf _wpsToPdf = null;
        /// <summary>
        /// 应用程序根路径
        /// </summary>
        private string CurrentStartupPath = System.Windows.Forms.Application.StartupPath;

        /// <summary>
        /// Private, so the only way to get an instance is FrmMainControlManager.
        /// </summary>
        private FrmMainControl()
        {
            _wpsToPdf = new Base.HtmlToPdf.WpsToPdf();
        }

        public void CloseToPdfApp()
        {
            // Quits the application held by _wpsToPdf; the version checks below still call into
            // the same object afterwards.
            _wpsToPdf.QuitApp();
            
        }

        /// <summary>
        /// 返回单例对象
        /// </summary>
        public static FrmMainControl FrmMainControlManager()
        {
            // Lazy creation: the first call builds the instance (and its WpsToPdf), later calls
            // reuse it.
            if (_instance == null)
                _instance = new FrmMainControl();
            return _instance;
        }

        #endregion

        #region 检测和处理函数
        /// <summary>
        /// 检测网络配置
        /// </summary>
        /// <param name="message">检测消息</param>
        /// <returns>检测结果，true：成功，false：失败</returns>
        public bool CheckIsNetWorking(out string message)
        {
            try
            {
                // The URL of the currently selected service comes from the shared services
                // configuration; null or empty fails before any connection is attempted.
                string url = WELRITEC.BaseLibrary.ServicesConfig.ServicesConfigManager().GetSelectedServiceUrl();
                if (string.IsNullOrEmpty(url))
                {
                    message = "服务器地址为空";
                    return false;
                }


                Uri uri = new Uri(url);
                // The TcpClient(host, port) constructor connects immediately, so a refused or
                // unreachable server throws into the catch block; the using block closes the
                // socket on every return path.
                using (TcpClient socket = new TcpClient(uri.Host, uri.Port))//判定服务器是否已经启动服务
                {
                    if (socket.Connected)
                    {
                        message = "连接服务器成功";
                        return true;

                    }
                    else
                    {
                        message = "无法连接服务器";
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including connection failures, is logged and reported as false
                // with a generic message.
                Comm.Library.LogHelper.WriteLog("客户端检测网络状态失败。", ex);
                message = "检测客户端联网状态中发生异常";
                return false;
            }
        }

        /// <summary>
        /// 检测RPC服务
        /// </summary>
        /// <param name="message">检测消息</param>
        /// <returns>检测结果，true：成功，false：失败</returns>
        public bool CheckAndSetRPCService(out string message)
        {
            ServiceController c_rpc;
            // Compared against each service's display name after trimming and lower-casing, so the
            // comparison ignores case.
            string displayName = "remote procedure call (rpc)";  //RPC服务
            // ServiceController resolves its argument as either a service name or a display name,
            // so the controller can address the service by this display name.
            c_rpc = new ServiceController(displayName);
            // Lists installed services so the controller is only queried when a service with this
            // display name exists.
            ServiceController[] services = ServiceController.GetServices();
            for (int i = 0; i < services.Length; i++)
            {
                string s = services[i].DisplayName.Trim().ToLower();
                if (s == displayName)
                {                    
                    // A stopped service gets a Start request and true is returned at once; the
                    // call does not wait for the Running state.
                    if (c_rpc.Status.Equals(ServiceControllerStatus.Stopped))
                    {
                        message = @"重启RPC服务成功";
                        c_rpc.Start();
                        return true;
                    }
                    else if (c_rpc.Status.Equals(ServiceControllerStatus.Running))
                    {
                        message = @"RPC服务状态正常";
                        return true;
                    }
                    // Any other state, such as StartPending or Paused, leaves the loop and falls
                    // through to the reinstall message with false.
                    break;
                }
            }
            // Reached when no service matches the display name or the matching service is neither
            // stopped nor running.
            message = @"需要重新安装RPC服务";
            return false;
        }

        /// <summary>
        /// 检测Word版本不是2007引起的RPC错误
        /// </summary>
        /// <returns></returns>
        public bool CheckAndSetMsWord6WpcError()
        {
            // Opened writable under HKLM, which needs administrator rights; with no MSWord6.wpc
            // key there is nothing to remove and the method returns true.
            RegistryKey rkRoot = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Shared Tools\Text Converters\Import\MSWord6.wpc", true);
            if (rkRoot == null)
            {
                return true;
            }
            else
            {
                RegistryKey registy = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Shared Tools\Text Converters\Import", true);
                // Removes the whole MSWord6.wpc converter subtree; both branches return true, so
                // problems only show up as exceptions.
                registy.DeleteSubKeyTree("MSWord6.wpc");
                return true;
            }
        }

        /// <summary>
        /// 检测询价文件ocx是否已注册
        /// </summary>
        /// <param name="sCLSID"></param>
        /// <returns>检测结果，true：成功，false：失败</returns>
        public bool CheckRegistredOcx(string sCLSID)
        {
            // Looks up the given path directly under HKCR, so callers pass a full relative path,
            // e.g. CLSID_BEIJING_CA, which already starts with "TypeLib\".
            RegistryKey root = Registry.ClassesRoot;
            RegistryKey key = root.OpenSubKey(sCLSID);
            if (key != null)
                return true;
            else
                return false;
        }


        /// <summary>
        /// 检测ocx是否已注册
        /// </summary>
        /// <param name="sCLSID"></param>
        /// <param name="filePath"></param>
        /// <param name="message">检测消息</param>
        /// <returns>检测结果，true：成功，false：失败</returns>
        public bool CheckRegistredOcx(string sCLSID, string filePath,out string message)
        {
            // Unlike the overload above, this prefixes "CLSID\" to the id, e.g. CLSID_DSOFRAMER
            // becomes CLSID\{00460182-…}\.
            RegistryKey key = Registry.ClassesRoot.OpenSubKey("CLSID\\" + sCLSID + "\\");
            if (key == null)
            {
                // Regsvr32 runs with /s (no dialogs) and the path in quotes, so paths containing
                // spaces stay one argument.
                Process proc = new Process()
                {
                    StartInfo =
                    {
                        FileName = "Regsvr32.exe",
                        Arguments = "/s \"" + filePath + "\""
                    }
                };
                // The process is started but not awaited, so the message and true are set before
                // Regsvr32 finishes and regardless of its exit code.
                proc.Start();
                message = "控件注册成功";
                return true;
            }
            else
            {
                message = "控件已经注册";
                return true;
            }
        }
			
        /// <summary>
        /// 天威CA
        /// </summary>
        /// <param name="cti">CA类型信息</param>
        /// <param name="message">检测消息</param>
        /// <returns>检测结果，true：成功，false：失败</returns>
        public bool CheckTianWeiCA(CA.Helper.Model.CATypeInfo cti, out string message)
        {
            // A null cti passes a null id to CAHelper; success requires the helper's COM object to
            // have initialised.
            CA.Helper.CAHelper helper = new CA.Helper.CAHelper(cti?.Id);
            if (helper != null && helper.CAComObjInitSuccess)
            {
                message = cti.Name + "已安装";
                return true;
            }
            else
            {
                message = cti?.Name + "未安装";
                return false;
            }
        }

        public bool CheckJinGePDF(PDF.Helper.Model.PDFTypeInfo pti, out string message)
        {
            // Counts the signature component as installed when PdfHelper returns an implementation
            // for the type id.
            PDF.Interface.IPdf pdf = PDF.Helper.PdfHelper.GetPDF(pti?.Id);
            if (pdf != null)
            {
                message = pti.Name + "已安装";
                return true;
            }
            else
            {
                message = pti?.Name + "未安装";
                return false;
            }
        }

        /// <summary>
        /// 获取注册表项目的最大子项
        /// </summary>
        /// <param name="registryKey"></param>
        /// <returns></returns>
        public RegistryKey GetMaxSubKey(RegistryKey registryKey)
        {
            // Only subkeys whose names parse as numbers and that have a Common child are
            // considered; the numerically largest wins. For example, with "12.0", "16.0" and
            // "Common", the name "Common" is skipped and "16.0" beats "12.0" if 16.0\Common
            // exists.
            string[] names = registryKey.GetSubKeyNames();
            // Starting at 0 means a subkey named "0" or a negative number is never chosen; null is
            // returned when nothing qualifies.
            double max = 0;
            RegistryKey maxSubkey = null;
            foreach (string name in names)
            {
                double temp;
                if (!double.TryParse(name, out temp))
                {
                    continue;
                }

                RegistryKey subkey = registryKey.OpenSubKey(name + "\\Common");
                if (subkey == null)
                    continue;
                subkey.Close();

                double tempMax = 0;
                if (double.TryParse(name, out tempMax))
                {
                    if (tempMax > max)
                    {
                        max = tempMax;
                        // The returned key is open and must be closed by the caller; a previously
                        // chosen key that gets superseded is closed here.
                        maxSubkey?.Close();
                        maxSubkey = registryKey.OpenSubKey(name);
                    }
                }

            }
            return maxSubkey;
        }

        /// <summary>
        /// 获取当前安装的Office对应的版本名字
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool GetInstalledWordVersionName(out string message)
        {
            // 0 covers both no Office and a WPS-backed installation, because
            // GetInstalledWordVersion returns 0 in both cases.
            int iVersion = GetInstalledWordVersion();
            if (iVersion == 0)
            {
                message = "没有安装Office";
                return false;
            }
            // Maps major version numbers to product names; any other nonzero value, e.g. 17, takes
            // the default and still returns true.
            switch (iVersion)
            {
                case 11:
                    message = "Microsoft Office 2003";
                    return true;
                case 12:
                    message = "Microsoft Office 2007";
                    return true;
                case 14:
                    message = "Microsoft Office 2010";
                    return true;
                case 15:
                    message = "Microsoft Office 2013";
                    return true;
                case 16:
                    message = "Microsoft Office 2016";
                    return true;
                default:
                    message = "最新版Office";
                    return true;
            }
        }

        /// <summary>
        /// 获取当前安装的Office的大版本
        /// </summary>
        /// <returns></returns>
        public int GetInstalledWordVersion()
        {
            // An empty name, or one containing lower-case "wps" (Contains is case-sensitive),
            // yields 0, so a WPS-backed installation is not counted as Office.
            string name = _wpsToPdf.GetName();

            if (name == "" || name.Contains("wps"))
            {
                return 0;
            }

            string sversion = _wpsToPdf.GetProductVersion();

            if (sversion == "")
                return 0;

            // Keeps the major part, e.g. "16.0.4266.1001" becomes "16"; a version without a dot is
            // parsed whole.
            int index = sversion.IndexOf(".");
            if (index > -1)
            {
                sversion = sversion.Substring(0, index);
            }
            int iversion;

            // If parsing fails, iversion stays 0 and callers treat the result as no Office
            // installed.
            int.TryParse(sversion, out iversion);

            return iversion;

   



        }

        /// <summary>
        /// 检测Word是否是2007
        /// </summary>
        /// <returns></returns>
        public bool CheckWordVersionIs2007()
        {
            int version = GetInstalledWordVersion();
            return version.Equals(12);
        }

        public bool CheckWordIsInstalled()
        {
            int version = GetInstalledWordVersion();
            return version > 0;
        }

        public bool CheckWordVersionIsAbove2007()
        {
            int version = GetInstalledWordVersion();
            // Greater than 11 includes 12 and every later major version.
            return version > 11;
        }

        public bool CheckWordVersionIs2003()
        {
            int version = GetInstalledWordVersion();
            return version.Equals(11);
        }

        public string GetPathName(string path)
        {
            // Returns the last path segment, e.g. "C:\data\a.doc" gives "a.doc".
            return Path.GetFileName(path);
        }

        /// <summary>
        /// 获取当前安装的WPS的版本字符串
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool GetInstalledWpsVersionName(out string message)
        {
            try
            {
                RegistryKey root = Registry.CurrentUser;
                // Reads from the current user's hive only, so a WPS version recorded for another
                // user is not seen here.
                RegistryKey registyKey = root.OpenSubKey(@"SOFTWARE\Kingsoft\Office\6.0\common\");
                if (registyKey != null && registyKey.GetValue("PersonalVersionNumber") != null)
                {
                    // The raw PersonalVersionNumber value becomes the message unchanged.
                    message = registyKey.GetValue("PersonalVersionNumber").ToString();
                    return true;
                }
                message = "没有安装wps";
                return false;
            }
            catch (Exception ex)
            {
                Comm.Library.LogHelper.WriteLog("获取WPS安装的版本字符串失败",ex);
                message = "获取WPS安装的版本异常";
                return false;
            }
        }

        public bool CheckWPSIsInstalled()
        { 
            string message = "";
            // Only the bool is used; the version text or error message is discarded.
            return GetInstalledWpsVersionName(out message);
        }

        /// <summary>
        /// 检测并安装签章插件
        /// </summary>
        /// <returns></returns>
        public bool CheckAndInstallPDFAddin()
        {
            bool isSuc = false;
            Thread th = new Thread(() =>
            {
                // The installer path is relative to the application's startup folder.
                string path = CurrentStartupPath + "\\Data\\PDFAddin\\SaveAsPDFandXPS.exe";
                // isSuc is assigned on the worker thread after the installer exits; the method
                // waits for the thread, so the caller gets the installer's result.
                isSuc= StartProcessAndWait(path);
            });

            th.Start();
            th.Join();
            return isSuc;
        }

        /// <summary>
        /// 启动并且阻塞当前线程
        /// </summary>
        /// <param name="processName"></param>
        /// <returns></returns>
        private bool StartProcessAndWait(string processName)
        {
            // If the installer cannot be started, e.g. the file is missing, the exception is
            // caught and false is returned.
            Process p1 = new Process();
            p1.StartInfo.FileName = processName;
            p1.EnableRaisingEvents = true;
            try
            {
                p1.Start();
                p1.WaitForExit();
                // A zero exit code (the installer succeeded) yields true, any other yields false.
                if (p1.ExitCode == 0)
                {
                    return true;
                }
                return false;

            }
            catch
            {
                return false;
            }
        }

        public bool CheckIsWpsCompatiable()
        {
            RegistryKey root = Registry.ClassesRoot;
            string sKey = "CLSID\\{000209FF-0000-0000-C000-000000000046}\\LocalServer32";
            // The default value of LocalServer32 is the server's command line; if it contains
            // "wps.exe", the class is served by WPS. A missing key returns false.
            RegistryKey key = root.OpenSubKey(sKey);
            if (key == null)
                return false;
            String value = key.GetValue("").ToString();


            return value.Contains("wps.exe");

        }

        public bool CheckFIPS()
        {
            try
            {
                RegistryKey root = Registry.LocalMachine;
                string subKey = @"SYSTEM\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy";
                // Opened writable under HKLM; a missing key or a missing Enabled value returns
                // false.
                RegistryKey registry = root.OpenSubKey(subKey, true);
                if (registry == null)
                    return false;

                object objVal = registry.GetValue("Enabled");

                if (objVal == null)
                    return false;


                string val = objVal.ToString();

                // An Enabled value of "1" is rewritten as the integer 0. Any other existing value
                // is left as it is, and true is still returned.
                if (val == "1")
                {
                    registry.SetValue("Enabled", 0);
                }

                registry.Flush();
                registry.Close();
                return true;

            }
            catch (Exception ex)
            {
                // Exceptions, such as insufficient rights to open the key writable, are logged and
                // end with false.
                Comm.Library.LogHelper.WriteLog(ex.Message, ex);
            }
            return false;
        }

        /// <summary>
        /// 检测ie浏览器的用户代理字符串
        /// </summary>
        /// <returns></returns>
        public bool CheckIECompatiable()
        {

            try
            {
                RegistryKey root = Registry.LocalMachine;
                string subKey = @"SOFTWARE\Microsoft\Internet Explorer";
                RegistryKey registyKey = root.OpenSubKey(subKey);
                if (registyKey == null)
                    return false;
                string sversion = "";


                // A missing svcVersion makes GetValue return null, and ToString then throws into
                // the catch block, giving false.
                sversion = registyKey.GetValue("svcVersion").ToString();

                if (!string.IsNullOrEmpty(sversion))
                {
                    int firstDotIndex = sversion.IndexOf(".");
                    // The major version is the text before the first dot, e.g. "11.0.9600.18860"
                    // gives 11; a value without a dot throws from Substring and ends with false.
                    int firstNum = int.Parse(sversion.Substring(0, firstDotIndex));

                    int clientType = 0;


                    // Maps the IE major version to a browser-emulation value: 10 and 11 give
                    // 10001, 9 gives 9999, 8 gives 8888, 7 gives 7000, and any other, e.g. 6,
                    // gives 11001.
                    switch (firstNum)
                    {
                        case 10:
                        case 11:
                            clientType = 10001;
                            break;
                        case 9:
                            clientType = 9999;
                            break;
                        case 8:
                            clientType = 8888;
                            break;
                        case 7:
                            clientType = 7000;
                            break;
                        default:
                            clientType = 11001;
                            break;
                    }

                    //IE兼容模式设置
                    root = Registry.LocalMachine;
                    subKey = @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
                    RegistryKey txtregKey = root.OpenSubKey(subKey, true);
                    // If the HKLM emulation key is missing, false is returned before anything is
                    // written.
                    if (txtregKey == null)
                        return false;

                    // Each listed executable name gets the same emulation value; the same five
                    // names are written again under HKCU below.
                    txtregKey.SetValue("WELRITEC.Main.exe", clientType);

                    txtregKey.SetValue("WELRITEC.BidFileMaker.exe", clientType);

                    
                    txtregKey.SetValue("WELRITEC.BiddingFileMaker.exe", clientType);
                    txtregKey.SetValue("WELRITEC.BidOpeningGuide.exe", clientType);
                    txtregKey.SetValue("WebEditor.exe", clientType);

                    txtregKey.Flush();
                    txtregKey.Close();
                    root = Registry.CurrentUser;
                    subKey = @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
                    txtregKey = root.OpenSubKey(subKey, true);
                    // A missing HKCU key returns false even though the HKLM values have already
                    // been written.
                    if (txtregKey == null)
                        return false;
                    txtregKey.SetValue("WELRITEC.Main.exe", clientType);

                    txtregKey.SetValue("WELRITEC.BidFileMaker.exe", clientType);

                    txtregKey.SetValue("WELRITEC.BiddingFileMaker.exe", clientType);
                    txtregKey.SetValue("WELRITEC.BidOpeningGuide.exe", clientType);
                    txtregKey.SetValue("WebEditor.exe", clientType);

                    txtregKey.Flush();
                    txtregKey.Close();




                    // True only when both the HKLM and HKCU keys have been written; an empty
                    // svcVersion skips the block and returns false.
                    return true;
                }
            }
            catch (Exception ex)
            {
                Comm.Library.LogHelper.WriteLog(ex.Message, ex);
            }
            return false;


        }

        #endregion

    }
}
