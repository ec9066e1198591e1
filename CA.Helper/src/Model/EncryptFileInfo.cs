/*
 * Holds the metadata for one encrypted file as plain strings, and XmlSerializer maps it to an
 * encryptFileInfo element with one child element per property. Each property only stores and
 * returns its backing field, with no checks or conversion. Any format for times, keys, hashes or
 * signatures is therefore left to the code that fills it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CA.Helper.Model
{
    [XmlType("encryptFileInfo")]
    public class EncryptFileInfo
    {
        /// <summary>
        /// XML reading and writing match on the element names given in these attributes, not on the
        /// property names. A property can be renamed without effect, but changing one of these
        /// strings stops existing documents from binding.
        /// </summary>
        [XmlElement("encryptTime")]
        public string EncryptTime
        {
            get { return this._encryptTime; }
            set { this._encryptTime = value; }
        }
        private string _encryptTime;

        [XmlElement("fileID")]
        public string FileID
        {
            get { return this._fileID; }
            set { this._fileID = value; }
        }
        private string _fileID;

        [XmlElement("type")]
        public string Type
        {
            get { return this._type; }
            set { this._type = value; }
        }
        private string _type;


        [XmlElement("encryptKey")]
        public string EncryptKey
        {
            get { return this._encryptKey; }
            set { this._encryptKey = value; }
        }
        private string _encryptKey;


        /// <summary>
        /// The list starts empty rather than null, so callers can add entries straight away. Its
        /// items are written inside an encCertInfoList wrapper element.
        /// </summary>
        [XmlArray("encCertInfoList")]
        public List<EncCertInfo> EncCertInfoList
        {
            get { return this._encCertInfoList; }
            set { this._encCertInfoList = value; }
        }
        private List<EncCertInfo> _encCertInfoList = new List<EncCertInfo>();

        [XmlElement("decryptEncryptKey")]
        public string DecryptEncryptKey
        {
            get { return this._decryptEncryptKey; }
            set { this._decryptEncryptKey = value; }
        }
        private string _decryptEncryptKey;

        /// <summary>
        /// This element name begins with a capital E, unlike its neighbours. XML names are
        /// case-sensitive, so documents must use exactly this spelling for the value to bind.
        /// </summary>
        [XmlElement("EncFileMd5")]
        public string EncFileMd5
        {
            get { return this._EncFileMd5; }
            set { this._EncFileMd5 = value; }
        }
        private string _EncFileMd5;

        [XmlElement("oriFileMd5")]
        public string OriFileMd5
        {
            get { return this._oriFileMd5; }
            set { this._oriFileMd5 = value; }
        }
        private string _oriFileMd5;

        [XmlElement("encFileSignValue")]
        public string EncFileSignValue
        {
            get { return this._encFileSignValue; }
            set { this._encFileSignValue = value; }
        }
        private string _encFileSignValue;

        [XmlElement("oriFileSignValue")]
        public string OriFileSignValue
        {
            get { return this._oriFileSignValue; }
            set { this._oriFileSignValue = value; }
        }
        private string _oriFileSignValue;

        [XmlElement("keyMd5")]
        public string KeyMD5
        {
            get { return this._keyMD5; }
            set { this._keyMD5 = value; }
        }
        private string _keyMD5;
    }
}
