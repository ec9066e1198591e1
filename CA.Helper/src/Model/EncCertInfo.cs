using System.Xml.Serialization;

namespace CA.Helper.Model
{
    /// <summary>
    /// 按证书加密的文件密钥
    /// </summary>
    [XmlType("encCertInfo")]
    public class EncCertInfo
    {
        /// <summary>
        /// 加密证书ID
        /// </summary>
        [XmlElement("certID")]
        public string CertID { get; set; }

        /// <summary>
        /// 用该证书加密的文件密钥
        /// </summary>
        [XmlElement("encryptKey")]
        public string EncryptKey { get; set; }
    }
}
