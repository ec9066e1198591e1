/*
 * XML-serializable envelope for a bid file, holding project and package codes, CA and signing
 * details, signature values and the list of encrypted file entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CA.Helper.Model
{
    /// <summary>
    /// 投标文件信封
    /// </summary>
    [XmlRoot("bidEnvelop")]
    public class BidEnvelop
    {
        /// <summary>
        /// XmlSerializer matches element names case-sensitively, so these strings must match the
        /// exchanged XML exactly, e.g. certID next to encCertId.
        /// </summary>
        [XmlElement("prjCode")]
        public string PrjCode { get; set; }

        [XmlElement("packCode")]
        public string PackCode { get; set; }

        [XmlElement("caType")]
        public string CaType { get; set; }

        [XmlElement("signType")]
        public string SignType { get; set; }

        [XmlElement("certID")]
        public string CertID { get; set; }

        [XmlElement("encCertId")]
        public string EncCertId { get; set; }

        [XmlElement("caOrgType")]
        public string CaOrgType { get; set; }

        [XmlElement("signOriVal")]
        public string SignOriVal { get; set; }

        [XmlElement("signVal")]
        public string SignVal { get; set; }

        [XmlElement("serviceCertType")]
        public string ServiceCertType { get; set; }

        [XmlElement("serviceCertId")]
        public string ServiceCertId { get; set; }

        /// <summary>
        /// 加密文件信息，不为null
        /// </summary>
        [XmlArray("encryptFileInfoList")]
        public List<EncryptFileInfo> EncryptFileInfoList
        {
            get { return _encryptFileInfoList; }
            // A null assignment is replaced by an empty list, so callers can iterate without a
            // null check.
            set { _encryptFileInfoList = value ?? new List<EncryptFileInfo>(); }
        }
        /// <summary>
        /// Starts empty, so a newly created envelope also has a list.
        /// </summary>
        private List<EncryptFileInfo> _encryptFileInfoList = new List<EncryptFileInfo>();
    }
}
