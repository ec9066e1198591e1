namespace EnvironmentalMonitoringTool
{
    /// <summary>
    /// 常数
    /// </summary>
    public class Consts
    {
        /// <summary>
        /// dsoframer COM TypeLib ID
        /// </summary>
        public const string CLSID_DSOFRAMER = "{00460182-9E5E-11d5-B7C8-B8269041DD57}";

        /// <summary>
        /// dsoframer 文件
        /// </summary>
        public const string FILENAME_DSOFRAMER = "dsoframer.ocx";

        /// <summary>
        /// dsofile COM TypeLib ID
        /// </summary>
        public const string CLSID_DSOFILE = "{58968145-CF05-4341-995F-2EE093F6ABA3}";

        /// <summary>
        /// dsofile 文件
        /// </summary>
        public const string FILENAME_DSOFILE = "dsofile.dll";

        /// <summary>
        /// 天威CA COM TypeLib ID
        /// </summary>
        public const string CLSID_TIANWEI_CA = "{39e08d82-c8ac-4934-be07-f6e816fd47a1}";

        /// <summary>
        /// 北京CA ComTypeLib ID
        /// </summary>
        public const string CLSID_BEIJING_CA = @"TypeLib\{B8490A7B-56F2-482F-A71D-3D5B26DC61BB}";

        /// <summary>
        /// 金格签章 ComTypeLib ID
        /// </summary>
        public const string CLSID_JINGE_PDF = @"TypeLib\{56D5F3FB-843C-4587-B648-F4CA5DEFBCC3}";

        /// <summary>
        /// 点聚签章 ComTypeLib ID
        /// </summary>
        public const string CLSID_GARVADEX_PDF = @"TypeLib\{37B21D02-C1CC-4378-87F1-10138A9C4BFF}";

        /// <summary>
        /// Office注册表的路径
        /// </summary>
        public const string OFFICE_REG_VER_KEY = @"SOFTWARE\Microsoft\Office";

        /// <summary>
        /// WPS注册表的路径
        /// </summary>
        public const string WPS_REG_VER_KEY = @"Software\Kingsoft\Office\6.0\common";

        /// <summary>
        /// WPS键名
        /// </summary>
        public const string WPS_VERSION = "PersonalVersionNumber";

        /// <summary>
        /// 网络连接检测
        /// </summary>
        public const string TEXT_NETWORK = @"网络连接检测";

        /// <summary>
        /// 网络前缀
        /// </summary>
        public const string TEXT_NETWORK_PREFIX = @"网络";

        /// <summary>
        /// RPC服务检测
        /// </summary>
        public const string TEXT_RPC = @"RPC服务检测";

        /// <summary>
        /// RPC服务检测
        /// </summary>
        public const string TEXT_RPC_PREFIX = @"RPC服务";

        /// <summary>
        /// dsoframer.ocx控件检测
        /// </summary>
        public const string TEXT_DSO_FRAMER = @"dsoframer.ocx控件检测";

        /// <summary>
        /// dsoframer.ocx控件检测
        /// </summary>
        public const string TEXT_DSO_FRAMER_PREFIX = @"dsoframer.ocx控件";

        /// <summary>
        /// dsofile.ocx控件检测
        /// </summary>
        public const string TEXT_DSO_FILE = @"dsofile.ocx控件检测";

        /// <summary>
        /// dsofile.ocx控件检测
        /// </summary>
        public const string TEXT_DSO_FILE_PREFIX = @"dsofile.ocx控件";

        /// <summary>
        /// office版本检测
        /// </summary>
        public const string TEXT_OFFICE = @"office版本检测";

        /// <summary>
        /// wps版本检测
        /// </summary>
        public const string TEXT_WPS = @"wps版本检测";

        /// <summary>
        /// CA驱动检测
        /// </summary>
        public const string TEXT_TIANWEI_CA = @"CA驱动检测";

        /// <summary>
        /// CA驱动检测
        /// </summary>
        public const string TEXT_TIANWEI_CA_PREFIX = @"CA驱动";

        /// <summary>
        /// 北京CA环境检测
        /// </summary>
        public const string TEXT_BEIJING_CA = @"北京CA环境检测";

        /// <summary>
        /// 北京CA工具
        /// </summary>
        public const string TEXT_BEIJING_CA_PREFIX = @"北京CA工具";

        /// <summary>
        /// 签章驱动检测
        /// </summary>
        public const string TEXT_JINGE_PDF = @"签章驱动检测";

        /// <summary>
        /// 签章驱动
        /// </summary>
        public const string TEXT_JINGE_PDF_PREFIX = @"签章驱动";

        /// <summary>
        /// 点聚签章环境检测
        /// </summary>
        public const string TEXT_GARVADEX_PDF = @"点聚签章环境检测";

        /// <summary>
        /// 点聚签章工具
        /// </summary>
        public const string TEXT_GARVADEX_PDF_PREFIX = @"点聚签章工具";

        /// <summary>
        /// 检测PDF转换
        /// </summary>
        public const string TEXT_HTML_TO_WORD = @"PDF转换检测";
        
        /// <summary>
        /// PDF转换
        /// </summary>
        public const string TEXT_HTML_TO_WORD_PREFIX = @"PDF转换";

        /// <summary>
        /// 已连接
        /// </summary>
        public const string RESULT_CONNECTED = @"已连接";

        /// <summary>
        /// 未连接
        /// </summary>
        public const string RESULT_NOT_CONNECTED = @"未连接";

        /// <summary>
        /// 已启动
        /// </summary>
        public const string RESULT_STARTED = @"已启动";

        /// <summary>
        /// 未启动
        /// </summary>
        public const string RESULT_NOT_STARTED = @"未启动";

        /// <summary>
        /// 已注册
        /// </summary>
        public const string RESULT_REGISTERED = @"已注册";

        /// <summary>
        /// 未注册
        /// </summary>
        public const string RESULT_UNREGISTERED = @"未注册";

        /// <summary>
        /// 已安装
        /// </summary>
        public const string RESULT_INSTALLED = @"已安装";

        /// <summary>
        /// 未安装
        /// </summary>
        public const string RESULT_NOT_INSTALLED = @"未安装";

        /// <summary>
        /// 成功
        /// </summary>
        public const string RESULT_SUCCESS = @"成功";

        /// <summary>
        /// 失败
        /// </summary>
        public const string RESULT_FAIL = @"失败";

        /// <summary>
        /// 已优化完毕
        /// </summary>
        public const string MESSAGE_COMPLETE = "已优化完毕";

        /// <summary>
        /// 检测中……
        /// </summary>
        public const string MESSAGE_DETECTION = "检测中……";

        /// <summary>
        /// 未检测
        /// </summary>
        public const string MESSAGE_NOT_DETECTION = "未检测";

    }
}
