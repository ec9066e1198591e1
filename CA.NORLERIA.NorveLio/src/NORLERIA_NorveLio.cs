/*
 * Adapts a USB-key certificate driver and a crypto component to the CA.Interface.InterfaceCA
 * contract. InitializeCAComObj must run first: it creates both component objects and loads the
 * server public certificate, either embedded or from a file beside the assembly, and reports the
 * outcome through CaComObjInitSuccess. GetCertID reads the key's certificate through the driver,
 * parses its JSON result and caches the DN, serial and validity fields. Those cached values then
 * drive signing, the organisation name and the expiry date. Encryption envelopes data or files for
 * the server certificate, and random keys come from the system RNG as uppercase hex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CA.NORLERIA
{
    /// <summary>
    /// Holds per-instance state: the current certificate's DN and serial are written by GetCertID
    /// and read by the signing and info methods, so one instance tracks one selected key at a time.
    /// </summary>
    public class NORLERIA_NorveLio:CA.Interface.InterfaceCA
    {
        /// <summary>
        /// Crypto component that signs, verifies and envelopes; it is created in
        /// InitializeCAComObj, so calls made before that throw NullReferenceException.
        /// </summary>
        utccrypt.PRIDEVIOCrypt _PRIDEVIOCrypt;
        /// <summary>
        /// Key driver whose GetCertDn returns JSON text with the certificate description in its
        /// Result member.
        /// </summary>
        PRIDEVIOAdapt.Driver.UKEY.LorvoTo _LorvoToClass;
        string _signCertStr;
        string _encCertStr;
        CA.NORLERIA.NorveLio.FrmNORLERIANorveLio _frmNORLERIANorveLio;

        /// <summary>
        /// Throws KeyNotFoundException when the dictionary has no DN entry.
        /// </summary>
        private string GetCertInfoDN(Dictionary<string, object> certInfo)
        {
            return certInfo["DN"].ToString();
        }

        /// <summary>
        /// CA控件对象加载成功
        /// </summary>
        bool _CaComObjInitSuccess = true;
        /// <summary>
        /// Defaults to true and only becomes false when InitializeCAComObj catches an exception, so
        /// it reflects the last initialization attempt.
        /// </summary>
        public bool CaComObjInitSuccess { get { return _CaComObjInitSuccess; } set { _CaComObjInitSuccess = value; } }

        /// <summary>
        /// 初始化CA控件
        /// </summary>
        public void InitializeCAComObj()
        {
            // Any exception in these steps, including from reading the override file, is caught
            // below, shown to the user and recorded in CaComObjInitSuccess rather than rethrown.
            try
            {
                //utccrypt控件
                _PRIDEVIOCrypt = new utccrypt.PRIDEVIOCrypt();
                //utca控件
                _LorvoToClass = new PRIDEVIOAdapt.Driver.UKEY.LorvoTo();
                //加载文件
                _serverPubCert = NORLERIA.NorveLio.Properties.Resources.serverPubCert;

                //查询外部文件，是否有配置证书
                string filePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location) , "norleria.norveLio.cert" );
                // A non-empty norleria.norveLio.cert file next to the assembly replaces the embedded
                // server certificate. An empty file leaves the embedded one in use.
                if(System.IO.File.Exists(filePath))
                {
                    // The whole file is read as UTF-8 and later passed unchanged as the recipient
                    // certificate, so any surrounding whitespace or line breaks are kept.
                    using (System.IO.StreamReader rd = new System.IO.StreamReader(filePath, Encoding.UTF8))
                    {
                        string str = rd.ReadToEnd();
                        if( !string.IsNullOrEmpty(str))
                        {
                            _serverPubCert = str;
                        }
                    }
                }
                // Set again on success so that a retry after a failed attempt clears the failure
                // flag.
                _CaComObjInitSuccess = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("CA驱动初始化失败，请检查或安装CA驱动！ \r\n{0}", ex.Message));
                _CaComObjInitSuccess = false;
            }
        }

        /// <summary>
        /// Cached by GetCertID: the signing serial, the same value for the encryption serial, and
        /// the subject DN used as the signer by SignedData and SignedFile. All are reset to empty
        /// when no certificate is found.
        /// </summary>
        string _currCertSN = "";
        string _currEncCertSN = "";
        string _currCertDN = "";
        string _currEncCertDN = "";
        /// <summary>
        /// Maps each dictionary's SN, CN and O entries into a CertInfo; a dictionary missing any of
        /// them throws KeyNotFoundException, and a null or empty list yields an empty result.
        /// </summary>
        private List<CA.Interface.Model.CertInfo> GetCertInfoList(List<Dictionary<string, object>> dicts)
        {
            List<CA.Interface.Model.CertInfo> certInfoList = new List<Interface.Model.CertInfo>();
            if( dicts!=null && dicts.Count>0)
            {
                foreach (Dictionary<string, object> certInfo in dicts)
                {
                    CA.Interface.Model.CertInfo certObj = new Interface.Model.CertInfo();
                    certObj.CertInfoObj = certInfo;
                    certObj.CertID = certInfo["SN"].ToString();
                    certObj.CertName = certInfo["CN"].ToString();
                    certObj.CertPublisher = certInfo["O"].ToString();
                    certInfoList.Add(certObj);
                }
            }
            return certInfoList;
        }

        /// <summary>
        /// Splits on commas, then each piece on '='. For "CN=Ann, O=Org, CN=Other" it gives CN→Ann
        /// and O→Org, because a repeated key keeps its first value. A piece with no '=' makes kv[1]
        /// throw IndexOutOfRangeException, and a value containing ',' or '=' is cut at that
        /// character.
        /// </summary>
        private Dictionary<string, string> GetDNDicts(string dn)
        {
            string[] dns = dn.Split(',');
            Dictionary<string, string> Dicts = new Dictionary<string, string>();
            foreach( string itemStr in dns)
            {
                string[] kv = itemStr.Split('=');
                if( !Dicts.ContainsKey(kv[0].Trim()))
                    Dicts.Add(kv[0].Trim(), kv[1].Trim());
            }
            return Dicts;
        }

        /// <summary>
        /// Throws KeyNotFoundException when the DN has no CN component; GetOByDN below does the
        /// same for O.
        /// </summary>
        private string GetCNByDN(string dn)
        {
            Dictionary<string, string> dnDicts = GetDNDicts(dn);
            return dnDicts["CN"];
        }
        private string GetOByDN(string dn)
        {
            Dictionary<string, string> dnDicts = GetDNDicts(dn);
            return dnDicts["O"];
        }

        /// <summary>
        /// Splits on a multi-character separator and drops empty pieces: "a||||b||" split on "||"
        /// yields ["a","b"].
        /// </summary>
        public List<string> SplitStrBy(string str, string splitStr)
        {
            List<string> parts = new List<string>();
            int index = str.IndexOf(splitStr);
            while(index > -1)
            {
                string addStr = str.Substring(0, index);
                str = str.Remove(0, index + splitStr.Length);
                if (!string.IsNullOrEmpty(addStr))
                {
                    parts.Add(addStr);
                }
                index = str.IndexOf(splitStr);
            }
            if (!string.IsNullOrEmpty(str))
            {
                parts.Add(str);
            }
            return parts;
        }

        /// <summary>
        /// Returns the Result member as text, or an empty string when Result is absent or null.
        /// </summary>
        private string GetCertDNInfoByJSonDN(string jsonDn)
        {
            Dictionary<string, object> RetJson = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonDn);
            if(RetJson.ContainsKey("Result") && RetJson["Result"]!=null)
                return RetJson["Result"].ToString();
            else
                return "";
        }

        /// <summary>
        /// Expects Result to hold at least three non-empty fields joined by "||": DN, serial,
        /// validity. For "CN=Ann@Org, O=Org||1A2B||20240101&amp;20250101" it caches DN "CN=Ann@Org,
        /// O=Org", serial "1A2B", name "Ann@Org", publisher "Org" and ValidDate
        /// "20240101&amp;20250101". Because SplitStrBy drops empty fields, an empty serial would
        /// shift the validity into its place, and fewer than three fields throw.
        /// </summary>
        public string GetCertID()
        {
            string jsonDn = _LorvoToClass.GetCertDn();
            jsonDn = GetCertDNInfoByJSonDN(jsonDn);
            if (!string.IsNullOrEmpty(jsonDn))
            {
                List<string> parts = SplitStrBy(jsonDn, "||");
                _currCertDN = parts[0];
                CA.Interface.Model.CertInfo certobj = new Interface.Model.CertInfo();
                certobj.CertInfoObj = jsonDn;
                certobj.CertID = parts[1];
                certobj.CertName = GetCNByDN(parts[0]);
                certobj.CertPublisher = GetOByDN(parts[0]);
                certobj.ValidDate = parts[2];
                _certInfoObj = certobj;

                _currCertSN = certobj.CertID;
                // The encryption serial gets the same value, so GetEncCertID returns the signing
                // certificate's ID.
                _currEncCertSN = certobj.CertID;
            }
            else
            {
                // With no certificate every cached value is cleared, so later signing passes an
                // empty DN and GetOrgName returns an empty string.
                _certInfoObj = null;

                _currCertSN = "";
                _currEncCertSN = "";
                _currCertDN = "";
                _currEncCertDN = "";
            }
            return _currCertSN;
        }
        /// <summary>
        /// 判断是否有证书
        /// </summary>
        /// <returns></returns>
        public bool HasCAKey()
        {
            return true;
        }
        /// <summary>
        /// 获取加密证书的CertID
        /// </summary>
        /// <returns></returns>
        public string GetEncCertID()
        {
            // The key is only queried again when no serial is cached; a cached serial is returned
            // without rereading the key.
            if (string.IsNullOrEmpty(_currEncCertSN))
            {
                return GetCertID();
            }
            else
            {
                return _currEncCertSN;
            }
        }
        /// <summary>
        /// 返回是否可以同过证书列表选择证书
        /// </summary>
        /// <returns></returns>
        public bool CanListCert()
        {
            return false;
        }

        CA.Interface.Model.CertInfo _certInfoObj;
        /// <summary>
        /// 获取证书列表
        /// </summary>
        /// <returns></returns>
        public List<CA.Interface.Model.CertInfo> GetCertInfoList()
        {
            // Reads the same driver output as GetCertID, but here Result must itself be a JSON
            // array of objects with SN, CN and O members.
            string jsonDn = _LorvoToClass.GetCertDn();
            jsonDn = GetCertDNInfoByJSonDN(jsonDn);
            List<Dictionary<string, object>> dicts = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(jsonDn);
            return GetCertInfoList(dicts);
        }
        /// <summary>
        /// 通过证书ID设置当前证书
        /// </summary>
        /// <param name="certID"></param>
        public void SetCurrentCertByID(string certID)
        {
        }
        /// <summary>
        /// 导出证书
        /// </summary>
        /// <returns></returns>
        public string ExportExchangeCert(string certID)
        {
            return "";
        }
        /// <summary>
        /// CA类型
        /// </summary>
        public string CaType
        {
            get
            {
                return "CA.NORLERIA-NorveLio";
            }
        }
        /// <summary>
        /// 获取某个证书吗，导出的证书数据类型应该为Base64编码。以SEQUENCE {OCTET STREM证书}作为导出的证书格式
        /// </summary>
        /// <param name="certID"></param>
        /// <returns></returns>
        public string ExportUserCert(string certID)
        {
            return "";
        }
        public string GetCertInfo(string cert, short type)
        {
            return "";
        }
        public string SignedData(string certID, string data)
        {
            // Signs detached with the DN cached by GetCertID as the signer; certID is not used, so
            // GetCertID must run first. Empty output, output containing the code 0x8010006e, or
            // output containing the text 用户取消 all map to an empty string, giving callers one
            // failure value.
            string signature = _PRIDEVIOCrypt.PRIDEVIOSignMessageDetached(data, _currCertDN, "", "");
            if( string.IsNullOrEmpty(signature) || signature.Contains("0x8010006e") || signature.Contains("用户取消"))
            {
                return "";
            }
            return signature;
        }
        public bool VerifySignedData(string cert, string data, string signValue)
        {
            // cert is not passed on; only the signature and the data reach the component.
            return _PRIDEVIOCrypt.PRIDEVIOVerifyMessageSignatureDetached(signValue, data);
        }
        public string SignedFile(string certID, string file)
        {
            // Unlike SignedData, the component's output is returned without checking for
            // cancellation or error text.
            return _PRIDEVIOCrypt.PRIDEVIOSignFileDetachedOutMsg(file, _currCertDN, "", "");
        }
        public bool VerifySignedFile(string cert, string file, string signValue)
        {
            return _PRIDEVIOCrypt.PRIDEVIOVerifyFileSignatureDetached(signValue, file);
        }

        /// <summary>
        /// Takes the first length characters of a 32-character hex key, so length must be 0 to 32;
        /// for example, 8 gives 8 hex digits carrying 32 random bits. Larger or negative values
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public string GenRandom(short length)
        {
            string val = GenRandomKey();
            return val.Substring(0, length);
        }

        public string GenRandomKey()//生成随机数
        {
            // 16 random bytes become 32 uppercase hex characters.
            byte[] randomBytes = new byte[16];
            using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(randomBytes);
            }
            return BytesToHexString(randomBytes);
        }

        private string CreateMD5(string str)
        {
            var buffer = System.Text.Encoding.UTF8.GetBytes(str);
            return CreateMD5(buffer, 0, str.Length);
        }
        /// <summary>
        /// Hashes count bytes starting at offset and returns the 16-byte digest as 32 hex
        /// characters.
        /// </summary>
        private string CreateMD5(byte[] buffer, int offset, int count)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5CryptoServiceProvider = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] value = md5CryptoServiceProvider.ComputeHash(buffer, offset, count);
            return BytesToHexString(value);
        }

        /// <summary>
        /// Each byte becomes two zero-padded uppercase hex digits: 0x0A gives "0A" and 0xFF gives
        /// "FF".
        /// </summary>
        private string BytesToHexString(byte[] bytes)
        {
            StringBuilder builder = new StringBuilder();
            foreach (byte num in bytes)
            {
                builder.AppendFormat("{0:X2}", num);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Envelopes inFile for the server certificate into outFile; key is not used for encryption
        /// but is echoed back on success. The result is key on success, an empty string when the
        /// component reports failure, or "-1" after an exception, which is also shown in a message
        /// box.
        /// </summary>
        public string EncryptFile(string key, string inFile, string outFile)
        {
            try
            {
                // An existing output file is deleted before enveloping; if deletion throws, the
                // catch runs and the method returns "-1".
                if (System.IO.File.Exists(outFile))
                    System.IO.File.Delete(outFile);
                if (_PRIDEVIOCrypt.PRIDEVIOEnvelopFile(inFile, outFile, "", _serverPubCert))
                {
                    return key;
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return "-1";
		}
        public bool IsNeedDecryptKeyEnvelope()
        {
            return true;
        }
        public bool DecryptFile(string key, string sM2CSPNameList, string inFile, string outFile)
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }
        private CAJsonRet GetCAResultObj(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CAJsonRet>(jsonStr);
        }
        /// <summary>
        /// Ignores cert and envelopes for the server certificate loaded at initialization; on
        /// exception the message is kept for GetLastErrorMsg and an empty string is returned.
        /// </summary>
        public string PubKeyEnc( string cert, string data )
        {
            try
            {
                return _PRIDEVIOCrypt.PRIDEVIOEnvelopeMessage(data, "", _serverPubCert);
            }
            catch(Exception ex)
            {
                _lastError = ex.Message;
                return "";
            }
        }
        public string PriKeyDec(string certID, string encryptedData)
        {
            return encryptedData;
        }
        public int GetLastError()
        {
            return 0;
        }
        public string GetLastErrorMsg()
        {
            return _lastError;
        }
        /// <summary>
        /// Recipient certificate for EncryptFile and PubKeyEnc, empty until InitializeCAComObj
        /// loads it; _lastError is written only by PubKeyEnc.
        /// </summary>
        string _serverPubCert = "";
        string _lastError = "";

        /// <summary>
        /// Returns the text between the first and second '@': "Ann@Org@01" gives "Org", "Ann@Org"
        /// gives "Org", and text without '@' is returned unchanged.
        /// </summary>
        private string GetOrgNameByCN(string str)
        {
            int index = str.IndexOf("@");
            if( index > -1)
            {
                str = str.Remove(0, index + 1);
            }
            index = str.IndexOf("@");
            if (index > -1)
            {
                str = str.Substring(0, index);
            }
            return str;
        }
        /// <summary>
        /// Uses the CN cached by GetCertID rather than certID, and returns an empty string when no
        /// certificate has been read.
        /// </summary>
        public string GetOrgName(string certID)
        {
            if (_certInfoObj != null)
            {
                return GetOrgNameByCN(_certInfoObj.CertName);
            }
            else
            {
                return "";
            }
        }

        public string GetEncryptPassword(string certID)
        {
            return GenRandomKey();
        }
        /// <summary>
        /// Parses the part of ValidDate after the first '&amp;'. "20240101&amp;2025-01-01" gives
        /// 2025-01-01. With no cached certificate or unparsable text it falls back to the current
        /// time.
        /// </summary>
        public DateTime GetValidTo()
        {
            if (_certInfoObj != null)
            {
                string str = _certInfoObj.ValidDate;
                int index = str.IndexOf("&");
                if(index > -1)
                {
                    str = str.Remove(0, index + 1);
                }
                if(DateTime.TryParse(str,out DateTime dateTime))
                {
                    return dateTime;
                }
            }
            return DateTime.Now;
        }

        /// <summary>
        /// Like PubKeyEnc but with a caller-supplied certificate and no catch, so component
        /// exceptions reach the caller.
        /// </summary>
        public string Base64PubCertEncryptMsg(string base64Cert, string data)
        {
            return _PRIDEVIOCrypt.PRIDEVIOEnvelopeMessage(data, "", base64Cert);
        }

    }

    /// <summary>
    /// IsSuccessed is true only when Code is exactly "0"; a null Code or any other text counts as
    /// failure.
    /// </summary>
    public class CAJsonRet
    {
        /// <summary>
        /// 状态码 
        /// 0:成功，1:输入格式错误，2:用户取消，3:无相应证书。 
        /// 负数为明细信息，通过调用GetLastError获取明细。 
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 错误说明 
        /// </summary>
        public string Message { get; set; }
        public string Result { get; set; }
        public bool IsSuccessed()
        {
            return Code == "0";
        }
    }

   
}
