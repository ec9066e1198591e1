/*
 * Declares the scan-to-sign component contract: the host supplies the service address, credentials
 * and routing codes through setters, and signs the document hash itself when OnSignHash is raised.
 */
namespace PDF.Interface
{
    /// <summary>
    /// 扫码签章组件接口
    /// </summary>
    public interface IPdfQRCode
    {
        /// <summary>
        /// 设置签章图片(Base64)
        /// </summary>
        void SetSignImageByStr(string signImageBase64Str);

        /// <summary>
        /// 对文档摘要签名，由宿主完成
        /// </summary>
        event SignHashEventHandler OnSignHash;

        /// <summary>
        /// These setters only receive values from the host; the contract sets no order among them.
        /// </summary>
        void SetServiceUrl(string serviceUrl);

        void SetUserName(string userName);

        void SetAccessToken(string accessToken);

        void SetCAOrgType(string cAOrgType);

        void SetPlatformCode(string platformCode);

        void SetUnifiedTransactionCode(string unifiedTransactionCode);
    }
}
