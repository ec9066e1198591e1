/*
 * Adapts a COM signing component (IXTXApp) to the InterfaceCA contract; most members pass straight
 * through to the COM object that InitializeCAComObj creates, so that method must run before any
 * other. Certificate selection reads the token's user list, parses it into name-to-ID pairs, shows
 * FrmSelCert, and stores the chosen ID plus a derived exchange-certificate ID as shared state that
 * GetEncCertID and GetValidTo read later. Public-key encryption uses certificate text loaded at
 * initialization from a file beside the assembly. File-encryption passwords are the uppercase hex
 * MD5 of a random string from the component.
 */
using System;
using System.Collections.Generic;
using System.Text;
using XTXAppCOMLib;
using System.Windows.Forms;
using CA.Interface;
using System.IO;
using CA.Interface.Model;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Globalization;

namespace CA.BeiJing.RalviLin {
    public class RalviLinCA : InterfaceCA {
        /// <summary>
        /// Selected signing certificate ID; GetCertID and SetCurrentCertByID set it, and GetValidTo
        /// exports the certificate through it.
        /// </summary>
        private string _currCertID = "";
        /// <summary>
        /// Exchange-certificate ID derived from _currCertID by GetExportCertID; empty when no
        /// container yields an exchange certificate.
        /// </summary>
        private string _currEncCertID = "";
        /// <summary>
        /// Server certificate text used by PubKeyEnc; stays empty when the file is missing or
        /// empty.
        /// </summary>
        private string _serverPubCert = "";
        /// <summary>
        /// Starts true and turns false only when InitializeCAComObj catches an exception.
        /// </summary>
        private bool _CaComObjInitSuccess = true;

        /// <summary>
        /// Null until InitializeCAComObj succeeds; any member that uses it before then throws
        /// NullReferenceException.
        /// </summary>
        private IXTXApp _XTXAppObj;

        #region 接口实现

        public bool CaComObjInitSuccess {
            get { return _CaComObjInitSuccess; }
            set { _CaComObjInitSuccess = value; }
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        public void InitializeCAComObj() {
            try {
                // Creating the COM class throws if the component is not installed; the catch below
                // reports it and clears the success flag.
                _XTXAppObj = new XTXAppCOMLib.XTXAppClass();
                _XTXAppObj.SetUserConfig(8, "off");
                _CaComObjInitSuccess = true;
                // Cleared before reloading so that a repeated initialization does not keep text
                // from an earlier file.
                _serverPubCert = "";
                // The server certificate file sits beside the plug-in assembly and is named after
                // CaType, i.e. "BJCA.RalviLin.cer".
                string sCertName = Path.Combine(Path.GetDirectoryName(this.GetType().Assembly.Location), this.CaType + ".cer");
                if (File.Exists(sCertName)) {
                    using (StreamReader sr = new StreamReader(sCertName, Encoding.UTF8)) {
                        string inputTxt = sr.ReadToEnd();
                        if (!string.IsNullOrEmpty(inputTxt)) {
                            _serverPubCert = inputTxt;
                        }
                    }
                } else {
                    // A missing file only shows a message: the success flag stays true and
                    // PubKeyEnc later works with an empty certificate.
                    MessageBox.Show("Not found encryption cert!");
                }
            } catch (Exception e) {
                MessageBox.Show(string.Format("CA驱动初始化失败，请检查或安装CA驱动！ \r\n{0}", e.Message));
                _CaComObjInitSuccess = false;
            }
        }

        /// <summary>
        /// 获取证书ID
        /// </summary>
        /// <returns></returns>
        public string GetCertID() {
            // An empty or null list is treated as no key inserted, and the method returns null
            // without touching the stored IDs.
            string userlist = _XTXAppObj.SOF_GetUserList();
            if (string.IsNullOrEmpty(userlist)) {
                MessageBox.Show("没有检测到证书！请确认CA Key已经插入.");
                return null;
            }
            _currCertID = ShowSelCertForm(userlist);
            // When the dialog is cancelled, _currCertID becomes null but _currEncCertID keeps its
            // previous value.
            if (!string.IsNullOrEmpty(_currCertID)) {
                _currEncCertID = GetExportCertID(_currCertID);
            }
            return _currCertID;

        }

        /// <summary>
        /// Returns a container ID, not certificate text, e.g. "ContainerA/ID123456" gives UID
        /// "ID123456", and each name from SOF_GetAllContainerName is tried as "name/ID123456" until
        /// one exports a result longer than 5 characters.
        /// </summary>
        private string GetExportCertID(string certId) {
            // An ID without "/" makes index 1 out of range and throws IndexOutOfRangeException.
            string sUID = Regex.Split(certId, "/", RegexOptions.IgnoreCase)[1];
            if (sUID.Length > 5) {
                // 取所有签名和加密的容器别名
                string sAllContainer = _XTXAppObj.SOF_GetAllContainerName(certId);
                // 遍历容器尝试导出加密证书
                string[] aContainer = Regex.Split(sAllContainer, "&&&", RegexOptions.IgnoreCase);
                for (int i = 0; i < aContainer.Length; i++) {
                    string sCert = _XTXAppObj.SOF_ExportExChangeUserCert(aContainer[i] + "/" + sUID);
                    // Results of 5 characters or fewer count as a failed export, so the loop moves
                    // on to the next container.
                    if (sCert.Length > 5) {
                        return aContainer[i] + "/" + sUID;
                    }
                }

            }

            // Empty when the UID is 5 characters or shorter or no container exports a certificate.
            return "";
        }

        /// <summary>
        /// 获取加密证书ID
        /// </summary>
        /// <returns></returns>
        public string GetEncCertID() {
            return _currEncCertID;
        }

        /// <summary>
        /// 具备证书列表
        /// </summary>
        /// <returns></returns>
        public bool CanListCert() {
            return true;
        }

        /// <summary>
        /// 导出加密证书
        /// </summary>
        /// <param name="certID"></param>
        /// <returns></returns>
        private string Get_ExChangeUserCert(string certID) {
            // The given ID is tried first; the container search below runs only when this result
            // is too short.
            string sCert = _XTXAppObj.SOF_ExportExChangeUserCert(certID);
            string sUID = Regex.Split(certID, "/", RegexOptions.IgnoreCase)[1];
            if (sUID.Length > 5) {
                if (sCert.Length > 5) {
                    return sCert;
                }
                // 取所有签名和加密的容器别名
                string sAllContainer = _XTXAppObj.SOF_GetAllContainerName(certID);
                // 遍历容器尝试导出加密证书
                string[] aContainer = Regex.Split(sAllContainer, "&&&", RegexOptions.IgnoreCase);
                for (int i = 0; i < aContainer.Length; i++) {
                    string sCertTemp = _XTXAppObj.SOF_ExportExChangeUserCert(aContainer[i] + "/" + sUID);
                    if (sCertTemp.Length > 5) {
                        return sCertTemp;
                    }
                }
            }

            // When the part after "/" is 5 characters or shorter, or the container search finds
            // nothing, this returns the first export result even if it is short.
            return sCert;

        }
        /// <summary>
        /// 获取证书信息列表
        /// </summary>
        /// <returns></returns>
        public List<CertInfo> GetCertInfoList() {
            // An empty user list yields an empty result; each entry exports its certificate once
            // to read field 5 as CertPublisher.
            string userlist = _XTXAppObj.SOF_GetUserList();
            Dictionary<string, string> deList = GetUserListDict(userlist);
            List<CertInfo> resultList = new List<CertInfo>();
            foreach (KeyValuePair<string, string> kp in deList) {
                CertInfo ci = new CertInfo();
                ci.CertName = kp.Key;
                ci.CertID = kp.Value;
                string cert = ExportUserCert(ci.CertID);
                ci.CertPublisher = _XTXAppObj.SOF_GetCertInfo(cert, 5);
                resultList.Add(ci);
            }
            return resultList;
        }

        /// <summary>
        /// No check is made here, but GetExportCertID needs a "/" in the ID or it throws.
        /// </summary>
        public void SetCurrentCertByID(string certID) {
            _currCertID = certID;
            _currEncCertID = GetExportCertID(certID);
        }

        /// <summary>
        /// 显示证书选择界面
        /// </summary>
        /// <param name="userlist"></param>
        /// <returns></returns>
        private string ShowSelCertForm(string userlist) {

            Dictionary<string, string> deList = GetUserListDict(userlist);
            List<CertInfo> certInfoList = new List<CertInfo>();
            foreach (KeyValuePair<string, string> kp in deList) {
                CertInfo ci = new CertInfo();
                ci.CertName = kp.Key;
                ci.CertID = kp.Value;
                string cert = ExportUserCert(ci.CertID);
                ci.CertPublisher = _XTXAppObj.SOF_GetCertInfo(cert, 5);
                certInfoList.Add(ci);
            }
            CertInfo resultCertInfo;
            // Returns null when ExecSelCert reports no selection, which GetCertID treats as no
            // certificate chosen.
            if (FrmSelCert.ExecSelCert(certInfoList, out resultCertInfo)) {
                return resultCertInfo.CertID;
            } else {
                return null;
            }

        }

        /// <summary>
        /// 检测是否存在CA KEY
        /// </summary>
        /// <returns></returns>
        public bool HasCAKey() {
            string userlist = _XTXAppObj.SOF_GetUserList();
            if (string.IsNullOrEmpty(userlist)) {
                return false;
            } else {
                return true;
            }
        }

        /// <summary>
        /// 获取证书字典
        /// </summary>
        /// <param name="userList"></param>
        /// <returns></returns>
        private Dictionary<string, string> GetUserListDict(string userList) {
            // Expects entries like "NameA||ContainerA/ID123456" joined by "&&&"; empty pieces from
            // a trailing separator are dropped.
            string[] deStrings = userList.Split(new string[] { "&&&" }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (string str in deStrings) {
                string[] deStringsSub = str.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                // A repeated name makes Add throw ArgumentException, and an entry without "||"
                // throws IndexOutOfRangeException.
                dictionary.Add(deStringsSub[0], deStringsSub[1]);
            }
            return dictionary;
        }

        /// <summary>
        /// 导出加密证书
        /// </summary>
        /// <param name="certID"></param>
        /// <returns></returns>
        public string ExportExchangeCert(string certID) {
            return this.Get_ExChangeUserCert(certID);
        }

        /// <summary>
        /// 证书类型
        /// </summary>
        /// <returns></returns>
        public string CaType {
            get { return "BJCA.RalviLin"; }
        }

        public string ExportUserCert(string certID) {
            return _XTXAppObj.SOF_ExportUserCert(certID);
        }

        public string GetCertInfo(string cert, short type) {
            string result;
            // Code 201 is routed to a lookup by a fixed OID; all other codes go to SOF_GetCertInfo
            // unchanged.
            if (type == 201) {
                result = _XTXAppObj.SOF_GetCertInfoByOid(cert, "2.16.840.1.113732.2");
            } else {
                result = _XTXAppObj.SOF_GetCertInfo(cert, type);
            }
            return result;
        }

        public string SignedData(string certID, string data) {
            return _XTXAppObj.SOF_SignData(certID, data);
        }

        public string GetOrgName(string certID) {
            // Exports the certificate and reads field 17 from it in one step, so it needs no prior
            // selection.
            return _XTXAppObj.SOF_GetCertInfo(_XTXAppObj.SOF_ExportUserCert(certID), 17);
        }

        public bool VerifySignedData(string cert, string data, string signValue) {
            return _XTXAppObj.SOF_VerifySignedData(cert, data, signValue);
        }

        public string SignedFile(string certID, string file) {
            return _XTXAppObj.SOF_SignFile(certID, file);
        }

        public bool VerifySignedFile(string cert, string file, string signValue) {

            return _XTXAppObj.SOF_VerifySignedFile(cert, file, signValue);
        }


        public string GenRandom(short length) {
            return _XTXAppObj.SOF_GenRandom(length);
        }

        public string GenRandomKey() {
            // Fixed length 24 is passed to the component; GetEncryptPassword hashes this value.
            return _XTXAppObj.SOF_GenRandom(24);
        }

        public string EncryptData(string key, string data) {
            return _XTXAppObj.SOF_EncryptData(key, data);
        }

        public string DecryptData(string key, string data) {
            return _XTXAppObj.SOF_DecryptData(key, data);
        }

        /// <summary>
        /// 获取文件加密密钥
        /// </summary>
        /// <param name="certID"></param>
        /// <returns></returns>
        public string GetEncryptPassword(string certID) {
            // certID is not used, so each call returns a fresh password independent of any
            // certificate.
            return this.CreateMD5(this.GenRandomKey());
        }

        private string CreateMD5(string str) {
            byte[] buffer = Encoding.UTF8.GetBytes(str);
            return this.CreateMD5(buffer, 0, str.Length);
        }


        private string CreateMD5(byte[] buffer, int offset, int count) {
            MD5CryptoServiceProvider mcsp = new MD5CryptoServiceProvider();
            byte[] md5Data = mcsp.ComputeHash(buffer, offset, count);
            return this.BytesToHexString(md5Data);
        }

        /// <summary>
        /// Writes two uppercase hex digits per byte, e.g. byte 10 gives "0A", so a 16-byte MD5
        /// becomes 32 characters.
        /// </summary>
        private string BytesToHexString(byte[] bytes) {
            StringBuilder returnStr = new StringBuilder();
            foreach (byte d in bytes) {
                returnStr.AppendFormat("{0:X2}", d);
            }

            return returnStr.ToString();
        }

        public string EncryptFile(string sKey, string inFile, string outFile) {
            // Returns the key itself on success so callers can keep it, and "-1" on failure.
            if (_XTXAppObj.SOF_SymEncryptFile(sKey, inFile, outFile)) {
                return sKey;
            } else {
                return "-1";
            }
        }

        public bool IsNeedDecryptKeyEnvelope() {
            // False tells callers to pass the plain key to DecryptFile rather than a key envelope.
            return false;
        }


        public bool DecryptFile(string sKey, string sM2CSPNameList, string inFile, string outFile) {
            // sM2CSPNameList is not used; decryption depends only on the key and the two paths.
            return _XTXAppObj.SOF_SymDecryptFile(sKey, inFile, outFile);
        }

        public string PubKeyEnc(string cert, string data) {
            // The cert argument is ignored and the server certificate from initialization is used;
            // an empty result raises an Exception.
            string result = _XTXAppObj.SOF_PubKeyEncrypt(_serverPubCert, data);
            if (string.IsNullOrEmpty(result)) {
                throw new Exception("公钥加密失败，请确定安装的驱动版本是否正确!");
            }
            return result;
        }

        public string PriKeyDec(string certID, string data) {
            return "ServerPubCertEnc";
        }

        public DateTime GetValidTo() {
            // Uses the stored selection, so GetCertID or SetCurrentCertByID must have run first.
            string cert = ExportUserCert(_currCertID);
            IFormatProvider culture = new CultureInfo("fr-FR", true);
            // The field must match "yyyyMMddHHmmss" exactly, 14 digits, or ParseExact throws
            // FormatException.
            return DateTime.ParseExact(_XTXAppObj.SOF_GetCertInfo(cert, 12), "yyyyMMddHHmmss", culture);

        }

        /// <summary>
        /// Reports the component's last error code, so it is meaningful only right after a failed
        /// call.
        /// </summary>
        public int GetLastError() {
            return _XTXAppObj.SOF_GetLastError();
        }

        public string GetLastErrorMsg() {
            return _XTXAppObj.SOF_GetLastErrMsg();
        }

        public string Base64PubCertEncryptMsg(string base64Cert, string data) {
            // Passes through to PubKeyEnc, so base64Cert is ignored as well and the server
            // certificate is used.
            return PubKeyEnc(base64Cert, data);
        }
        #endregion
    }
}
