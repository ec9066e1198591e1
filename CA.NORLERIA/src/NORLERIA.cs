/*
 * Implements the InterfaceCA contract on top of a CryptoAgentClass agent from CryptoKitLib, with
 * BouncyCastle used for local CMS parsing and encryption. InitializeCAComObj must run first to
 * create the agent. GetCertID then selects a signing certificate and caches the signing serial,
 * the encryption serial and the encryption certificate string. Signing, verification and
 * private-key decryption go through the agent's currently selected certificate. Public-key
 * encryption builds AES-256-CBC CMS envelopes locally for the cached encryption certificate, and
 * random keys are produced as hex text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CA.Interface;
using System.Windows.Forms;
using System.Security.Cryptography;
using CryptoKitLib;
using System.IO;
using CA.Interface.Model;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;

namespace CA.NORLERIA
{
    public class NORLERIA : InterfaceCA
    {
        #region CA接口实现

        /// <summary>
        /// Null until InitializeCAComObj succeeds; every agent-backed method dereferences it
        /// without checking.
        /// </summary>
        private CryptoAgentClass _cryptoAgent;

        private string _signCertStr;

        public bool CaComObjInitSuccess
        {
            get { return _CaComObjInitSuccess; }
            set { _CaComObjInitSuccess = value; }
        }

        /// <summary>
        /// Creation failure is shown in a message box rather than rethrown, so callers must read
        /// CaComObjInitSuccess to find out whether the agent exists.
        /// </summary>
        public void InitializeCAComObj()
        {
            try
            {
                this._cryptoAgent = new CryptoAgentClass();
                this._CaComObjInitSuccess = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("CA驱动初始化失败，请检查或安装CA驱动！ \r\n{0}", ex.Message));
                this._CaComObjInitSuccess = false;
            }
        }

        /// <summary>
        /// Holds the serial of the last selected signing certificate, or "" when selection found
        /// nothing.
        /// </summary>
        string _currCertSN = "";
        /// <summary>
        /// GetEncCertID treats an empty value here as the signal to run GetCertID again.
        /// </summary>
        string _currEncCertSN = "";
        /// <summary>
        /// Starts true, so the flag reads true before InitializeCAComObj has run.
        /// </summary>
        bool _CaComObjInitSuccess = true;
        /// <summary>
        /// 获取当前证书ID
        /// </summary>
        /// <returns></returns>
        public string GetCertID()
        {
            string subjectDN = string.Empty;
            string CertIssuer = "China Financial Certification Authority";
            try
            {
                // Only the issuer argument is filled in, so the agent chooses the certificate from
                // that issuer alone.
                bool isSel = this._cryptoAgent.SelectCertificate("", CertIssuer, "");
                if (isSel)
                {
                    this._currCertSN = this._cryptoAgent.GetSignCertInfo("SerialNumber");
                    subjectDN = this._cryptoAgent.GetSignCertInfo("SubjectDN");

                    // The returned string is kept as Base64 certificate data; EncryptFile and
                    // PubKeyEnc parse it later, so they depend on this call having run.
                    this._encCertStr = this._cryptoAgent.SelectEncryptCertificate("", CertIssuer, "");
                    this._currEncCertSN = this._cryptoAgent.GetEncryptCertInfo("SerialNumber");
                }
                else
                {
                    // Both serials are cleared, so the method returns "" and GetEncCertID will
                    // retry selection on its next call.
                    this._currCertSN = "";
                    this._currEncCertSN = "";
                }
            }
            catch
            {
                // Any agent exception is replaced by this generic one, and the inner exception is
                // not kept.
                throw new Exception("未获取到key");
            }
            return this._currCertSN;
        }

        /// <summary>
        /// 判断是否获取到CA的KEY
        /// </summary>
        /// <returns></returns>
        public bool HasCAKey()
        {
            return true;
        }

        /// <summary>
        /// 获取加密证书SN
        /// </summary>
        /// <returns></returns>
        public string GetEncCertID()
        {
            if (string.IsNullOrEmpty(_currEncCertSN))
            {
                // If selection still finds nothing, the value stays "" and every later call
                // repeats the selection.
                GetCertID();
            }
            return this._currEncCertSN;
        }

        public bool CanListCert()
        {
            return false;
        }

        public List<CertInfo> GetCertInfoList()
        {
            throw new Exception("国家公共服务平台驱动不支持获取证书列表的功能!");

        }

        public void SetCurrentCertByID(string certID)
        {
            // Reselects by serial in the third argument; the cached serials and _encCertStr are
            // not refreshed.
            this._cryptoAgent.SelectCertificate("", "", certID);
        }

        public string ExportExchangeCert(string certID)
        {
            return "";
        }

        public string CaType
        {
            get { return "CA.NORLERIA"; }
        }

        public string ExportUserCert(string certID)
        {
            return "";
        }

        public string GetCertInfo(string cert, short type)
        {
            return "";
        }

        /// <summary>
        /// 签名XML BASE64
        /// </summary>
        /// <param name="certID"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public string SignedData(string certID, string data)
        {
            // certID is not used; the agent signs with whichever certificate is currently selected
            // and embeds the content in the PKCS#7 result.
            return this._cryptoAgent.SignMsgPKCS7(data, "SHA-1", true);
        }

        /// <summary>
        /// 验证签名
        /// </summary>
        /// <param name="data">原文</param>
        /// <param name="signValue">Base64格式签名</param>
        /// <returns></returns>
        public bool VerifySignedData(string cert, string data, string signValue)
        {
            // Both checks must pass. The BouncyCastle parse runs only when the agent accepts the
            // signature. It decodes the embedded content as UTF-8 and compares it ordinally with
            // data. The cast fails if the parsed content is not a CmsProcessableByteArray.
            return this._cryptoAgent.VerifyMsgSignaturePKCS7Attached(signValue, "RSA")
                && Encoding.UTF8.GetString(((CmsProcessableByteArray)new CmsSignedData(Convert.FromBase64String(signValue)).SignedContent).GetByteArray()) == data;
        }

        /// <summary>
        /// 签名文件
        /// </summary>
        /// <param name="certID"></param>
        /// <param name="file">文件全路径</param>
        /// <returns></returns>
        public string SignedFile(string certID, string file)
        {
            // The signature is detached, so VerifySignedFile must be given the same file content.
            return this._cryptoAgent.SignFilePKCS7Detached(file, "SHA-1");
        }

        /// <summary>
        /// 验证签名
        /// </summary>
        /// <param name="file">FilePath</param>
        /// <param name="signValue">Base64格式签名</param>
        /// <returns></returns>
        public bool VerifySignedFile(string cert, string file, string signValue)
        {
            return this._cryptoAgent.VerifyFileSignaturePKCS7Detached(signValue, "RSA", file);
        }

        /// <summary>
        /// 生成随机密钥
        /// </summary>
        /// <param name="length">密钥位数</param>
        /// <returns>返回一个length位随机密钥</returns>
        public string GenRandom(short length)
        {
            string key = GenRandomKey();
            // GenRandomKey always returns 32 hex characters, so length must be 0 to 32. For
            // example, 8 gives the first 8 characters, while a negative length or one above 32
            // throws ArgumentOutOfRangeException.
            return key.Substring(0, length);

        }

        /// <summary>
        /// 生成密钥
        /// </summary>
        /// <returns></returns>
        public string GenRandomKey()
        {
            // 16 bytes, giving 128 random bits.
            byte[] bytes = new byte[16];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return this.BytesToHexString(bytes);
        }

        private string BytesToHexString(byte[] bytes)
        {
            StringBuilder builder = new StringBuilder();
            foreach (byte num in bytes)
            {
                // X2 writes each byte as two uppercase digits, for example 0x0A as "0A", which
                // keeps the output at twice the byte count.
                builder.AppendFormat("{0:X2}", num);
            }
            return builder.ToString();
        }

        /// <summary>
        /// 加密数据
        /// </summary>
        /// <param name="key">加密密钥</param>
        /// <param name="data">要加密的数据</param>
        /// <returns>加密后的数据</returns>
        public string EncryptData(string key, string data)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 解密数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public string DecryptData(string key, string data)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 数字信封加密文件
        /// </summary>
        /// <param name="key">加密密钥</param>
        /// <param name="inFile">要加密的文件</param>
        /// <param name="outFile">加密后存储的文件名(绝对地址)，含扩展名</param>
        /// <returns>加密成功返回key否则返回"-1"</returns>
        public string EncryptFile(string key, string inFile, string outFile)
        {
            try
            {
                // The old output is removed before the envelope is built, so a failure leaves no
                // output file at all.
                if (File.Exists(outFile))
                    File.Delete(outFile);
                CmsEnvelopedDataGenerator generator = new CmsEnvelopedDataGenerator();
                // The recipient is the encryption certificate cached by GetCertID. If _encCertStr
                // is still null, the Base64 conversion throws and the catch below handles it.
                generator.AddKeyTransRecipient(new X509CertificateParser().ReadCertificate(Convert.FromBase64String(this._encCertStr)));
                // A fresh AES-256-CBC content key encrypts the streamed file and is wrapped for
                // the recipient. The key parameter plays no part in this and is only echoed back
                // on success.
                File.WriteAllBytes(outFile, generator.Generate(new CmsProcessableFile(new FileInfo(inFile)), CmsEnvelopedGenerator.Aes256Cbc).GetEncoded());
                return key;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            // Reached only after an exception has been shown in a message box.
            return "-1";
        }

        public bool IsNeedDecryptKeyEnvelope()
        {

            return false;
        }

        /// <summary>
        /// 数字信封解密文件
        /// </summary>
        /// <param name="key">解密密钥</param>
        /// <param name="sM2CSPNameList"></param>
        /// <param name="inFile">要解密的密文文件(绝对地址)</param>
        /// <param name="outFile">解密后存储的文件名(绝对地址)</param>
        /// <returns>解密成功返回true否则返回false</returns>
        public bool DecryptFile(string key, string sM2CSPNameList, string inFile, string outFile)
        {
            bool decrypted;
            try
            {
                // Uses the agent's selected private key; key and sM2CSPNameList are not used.
                decrypted = _cryptoAgent.DecryptFileCMSEnvelope(inFile, "RSA", outFile);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);

                decrypted = false;
            }
            return decrypted;
        }

        /// <summary>
        /// 用公钥加密(生成数字信封)
        /// </summary>
        /// <param name="cert">公钥，使用环境默认接口读取</param>
        /// <param name="data">要加密的字符串</param>
        /// <returns></returns>
        public string PubKeyEnc(string cert, string data)
        {
            // The cert argument is ignored; data is always encrypted to the cached encryption
            // certificate.
            return this.Base64PubCertEncryptMsg(this._encCertStr, data);
        }

        /// <summary>
        /// 用私钥解密(生成数字信封)
        /// </summary>
        /// <param name="certID"></param>
        /// <param name="encryptedData">要解密的密文</param>
        /// <returns></returns>
        public string PriKeyDec(string certID, string encryptedData)
        {
            // Expects Base64 CMS enveloped data such as Base64PubCertEncryptMsg produces; certID
            // is not used.
            return this._cryptoAgent.DecryptMsgCMSEnvelope(encryptedData, "RSA");
        }

        /// <summary>
        /// 返回最后错误代码
        /// </summary>
        /// <returns></returns>
        public int GetLastError()
        {
            return 0;
        }

        /// <summary>
        /// 返回最后错误描述
        /// </summary>
        /// <returns></returns>
        public string GetLastErrorMsg()
        {
            return "";
        }

        private string _encCertStr = null;


        public string GetOrgName(string certID)
        {
            // Selecting here also changes the certificate used by later signing calls.
            this._cryptoAgent.SelectCertificate("", "", certID);
            string cn = this._cryptoAgent.GetSignCertInfo("SubjectCN");
            // Returns the segment after the first '@'. For example, "a@b@c" gives "b", and a CN
            // without '@' gives "".
            string[] cns = cn.Split('@');
            if (cns.Length > 1)
            {
                return cns[1];
            }
            return "";
        }

        public string GetEncryptPassword(string certID)
        {
            return this.GenRandomKey();
        }

        public DateTime GetValidTo()
        {
            string to = this._cryptoAgent.GetSignCertInfo("CertTimeTo");
            DateTime time = DateTime.Now;
            // TryParse overwrites time even when parsing fails, so unparsable text yields
            // DateTime.MinValue rather than the current time; parsing follows the current culture.
            DateTime.TryParse(to, out time);
            return time;
        }

        /// <summary>
        /// Builds CMS EnvelopedData with a single key-transport recipient taken from the Base64 DER
        /// certificate. The UTF-8 bytes of data are encrypted with AES-256-CBC, and the DER
        /// encoding is returned as Base64.
        /// </summary>
        public string Base64PubCertEncryptMsg(string base64Cert, string data)
        {
            CmsEnvelopedDataGenerator generator = new CmsEnvelopedDataGenerator();
            generator.AddKeyTransRecipient(new X509CertificateParser().ReadCertificate(Convert.FromBase64String(base64Cert)));
            CmsEnvelopedData envelope = generator.Generate(new CmsProcessableByteArray(Encoding.UTF8.GetBytes(data)), CmsEnvelopedGenerator.Aes256Cbc);
            return Convert.ToBase64String(envelope.GetEncoded());
        }
        #endregion

    }
}
