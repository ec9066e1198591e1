using WELRITEC.BidOpeningService.Model;
using System;
using System.Collections.Generic;

namespace WELRITEC.BidOpeningService
{
    /// <summary>
    /// 供应商端开标接口
    /// </summary>
    public interface IBidOpeningService
    {
        /// <summary>
        /// 获取开标解密时间
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>开标解密时间(如果为空则表示没有具体的解密时间，需要等待国资委端操作后)</returns>
        string GetBidOpeningDecryptTime(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo);

        /// <summary>
        /// 批量开标签到
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCodes">标包编号数组(支持批量)[{"PackCode":"标包编号"},{},{}...]</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageIds">投递阶段数组(与标包编号一一对应)[{"StageId":"stageId"},{},{}...]</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="organizationName">企业名称</param>
        /// <param name="legalAgent">企业法定代表人</param>
        /// <param name="telephoneNumber">联系电话</param>
        /// <param name="post">授权人职务</param>
        /// <param name="remark">参加会议人员备注</param>
        /// <param name="caType">授权人CA类型</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>操作成功与否</returns>
        bool BatchBidOpeningSign(string userName, string password, string accessToken, string tenderNo,
            string packCodes, string stageType, string stageIds, string tenderNoNumber, string organizationName,
            string legalAgent, string telephoneNumber, string post, string remark, string caType, String openStageType, ref string lInfo);

        /// <summary>
        /// 获取开标操作状态信息(批量获取)
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCodes">标包编号数组</param>
        /// <param name="stageType">投递阶段类型</param>
        /// <param name="stageIds">投递阶段数组(与标包编号一一对应)</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>开标操作状态信息</returns>
        List<WELRITEC.BidOpeningService.Model.BidOpeningStatusInfo> GetBidOpeningStatusInfoList(string userName, string password, string accessToken, string tenderNo,
            string packCodes, string stageType, string tenderNoNumber, string stageIds, String openStageType, ref string lInfo);

        /// <summary>
        /// (进入开标大厅一期的签到、获取相应的token) 试用于签到后到预取时间前刷新获取token
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>进入开标大厅所需的参数信息(key:value.value包含:token、connectionId、hubConnectionUrl、hubListenUrl)</returns>
        Dictionary<string, string> EnterBidOpening(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, string openStageType, ref string lInfo);

        /// <summary>
        /// 申请开标
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="lInfo">错误提示</param>
        /// <param name="allowBidOpening">是否允许开标(国资委已经开标,则不允许开标)</param>
        /// <returns>操作成功与否</returns>
        bool BidOpeningApply(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo,
            out bool allowBidOpening);

        /// <summary>
        /// 获取开标状态信息
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>开标状态信息,具体的键值说明如下:OpenMeetingStatus:表示国资委是否已经开标{openMeetingStatus=01表示本标段已开标,反之没有开标},BidOpeningStatus:表示当前企业的开标状态{bidOpeningStatus=01表示开标成功}</returns>
        Dictionary<string, string> GetBidOpeningStatus(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo);

        /// <summary>
        /// 开标签到
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="organizationName">企业名称</param>
        /// <param name="legalAgent">企业法定代表人</param>
        /// <param name="telephoneNumber">联系电话</param>
        /// <param name="post">授权人职务</param>
        /// <param name="remark">参加会议人员备注</param>
        /// <param name="caType">授权人CA类型</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>操作成功与否</returns>
        bool BidOpeningSign(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, string organizationName,
            string legalAgent, string telephoneNumber, string post, string remark, string caType, String openStageType, ref string lInfo);

        /// <summary>
        /// 获取供应商开标签到信息
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>供应商开标签到信息</returns>
        BidOpeningSignInfo GetBidOpeningSignInfo(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo);

        /// <summary>
        /// 获取开标信封文件
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>开标信封文件内容</returns>
        string GetBidEnvelope(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo);

        /// <summary>
        /// 提交开标信封文件Ca签章后的内容
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="bidOpeningEnvelope">Ca签章后的开标信封内容</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>操作成功与否</returns>
        bool SubmmitBidOpeningEnvelope(string userName, string password, string accessToken, string tenderNo, string packCode,
            string stageType, string stageId, string tenderNoNumber, string bidOpeningEnvelope, String openStageType, ref string lInfo);

        /// <summary>
        /// 获取开标消息
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="lastTime">最后时间</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>开标大厅告警通知列表</returns>
        List<BidOpeningNoticeInfo> GetBidOpeningNoticeList(string userName, string password, string accessToken,
            string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, string lastTime, String openStageType, ref string lInfo);

        /// <summary>
        /// 解密失败(失败后将不能继续参加该项目的投标)
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="failureCause">解密失败原因说明</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>操作成功与否</returns>
        bool DecryptEnvelopeFailure(string userName, string password, string accessToken, string tenderNo, string packCode,
            string stageType, string stageId, string tenderNoNumber, string failureCause, String openStageType, ref string lInfo);

        /// <summary>
        /// 解密成功后退场
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>操作成功与否</returns>
        bool ExitOpenRoom(string userName, string password, string accessToken, string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo);

        /// <summary>
        /// 获取解密文件的信息
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>供应商开标列表解密文件基础信息</returns>
        BidOpeningFileBaseInfoList GetBidOpeningFileInfo(string userName, string password, string accessToken,
            string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo);

        /// <summary>
        /// 获取供应商开标报价
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="lInfo">错误提示信息</param>
        /// <returns>供应商开标报价</returns>
        string GetSupplierBidPrice(string userName, string password, string accessToken,
            string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo);

        /// <summary>
        /// 获取开标报价列表
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="lInfo">错误提示信息</param>
        /// <returns>开标报价列表</returns>
        string GetAllSupplierBidPriceList(string userName, string password, string accessToken,
                   string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo);

        /// <summary>
        /// 提交开标结果确认(支持合肥CA标)
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="resultType">供应商开标确认类型[01:确认;02:异议;03:解密失败;]</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>操作成功与否</returns>
        bool SubmitBidOpeningResult(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, string resultType, String openStageType, ref string lInfo);

        /// <summary>
        /// 获取开标文件下载链接
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="fileFrom">文件来源类型。current:表示获取的是供应商本企业投标的文件;result:表示获取的是供应商在轮候时所选择查看的文件.默认也就是current.</param>
        /// <param name="lInfo">错误提示</param>
        /// <returns>文件下载链接</returns>
        string GetSupplierBidOpeningFileUrl(string userName, string password, string accessToken, string tenderNo, string packCode,
            string stageType, string stageId, string tenderNoNumber, String fileFrom, String openStageType, ref string lInfo);

        /// <summary>
        /// 获取确认或者异议PDF模板下载地址
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段分类型(传入null或者空字符串表示不指定)</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="openStageType">分阶段开标类型(传入null或者空字符串表示不指定)</param>
        /// <param name="lInfo">错误信息</param>
        /// <returns>获取确认或者异议PDF模板下载地址</returns>
        string GetBidOpeningConfirmPdfTemplate(string userName, string password, string accessToken, string tenderNo,
                                                     string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo);



        /// <summary>
        /// 申请开标保证金参数(非安徽CA锁专用,如果使用安徽CA锁,忽略此方法)
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="openStageType">分阶段开标类型(传入null或者空字符串表示不指定)</param>
        /// <param name="lInfo">错误提示信息</param>
        /// <returns>操作成功与否</returns>
        bool ApplyBidOpenGuarantee(string userName, string password, string accessToken,
            string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo);

        /// <summary>
        /// 提交CA进出场状态(非安徽CA锁专用,如果使用安徽CA锁,忽略此方法)
        /// </summary>
        /// <param name="userName">登录名称</param>
        /// <param name="password">登录密码密文(采用服务端公钥加密)</param>
        /// <param name="accessToken">登录令牌</param>
        /// <param name="tenderNo">项目编号</param>
        /// <param name="packCode">标包号</param>
        /// <param name="stageType">投递阶段类型(传入null或者空字符串表示不指定)</param>
        /// <param name="stageId">投递阶段</param>
        /// <param name="tenderNoNumber">项目编号对应的6位数字</param>
        /// <param name="openStageType">分阶段开标类型(传入null或者空字符串表示不指定)</param>
        /// <param name="caStatus">CA状态[01:CA已进出场,02:CA未进出场]</param>
        /// <param name="lInfo">错误提示信息</param>
        /// <returns>操作成功与否</returns>
        bool SubmitCAInOutStatus(string userName, string password, string accessToken,
            string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, string caStatus, ref string lInfo);
    }
}
