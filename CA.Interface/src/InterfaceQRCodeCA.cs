/*
 * Lets a caller hand a QR-code CA its public encryption certificate.
 */
namespace CA.Interface
{
    /// <summary>
    /// 扫码类CA：由调用方设置加密公钥证书
    /// </summary>
    public interface InterfaceQRCodeCA
    {
        void SetPubCert(string pubCert);
    }
}
