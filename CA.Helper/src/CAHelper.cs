/*
 * Wraps one CA implementation, obtained by type id through FrmSelCAType, and keeps the current
 * certificate id that signing, verification and private-key calls pass on to it. Construction runs
 * InitCaObject, which swaps in the CA object, looks up its CATypeInfo in CAConfig and clears the
 * certificate id. A caller must therefore pick a certificate with GetCertID or SetCurrentCertByID
 * before using key operations. Encryption prefers a public certificate supplied through setPubCert
 * over the current certificate's exchange certificate, while signature checks use the current user
 * certificate. Most members delegate straight to the CA object and need a successful
 * initialization, which HasSelectCA reports.
 */
using System;

using System.Collections.Generic;

using System.Windows.Forms;
using CA.Interface;
using System.IO;
using CA.Helper.Model;
using CA.Interface.Model;
using Comm.Library;

namespace CA.Helper
{
    /// <summary>
    /// CA助手类（main）
    /// </summary>
    public class CAHelper
    {
        private CATypeInfo _caType;
        /// <summary>
        /// Copied from the CA object after InitializeCAComObj; it stays false when no CA is found
        /// for the type id.
        /// </summary>
        private bool _CaComObjInitSuccess = false;

        private string _CertID = "";

        private InterfaceCA _CA = null;

        private InterfaceQRCodeCA _QRCodeCA = null;

        /// <summary>
        /// Public certificate set through setPubCert; when it is non-empty, PubKeyEnc uses it
        /// instead of exporting one from the current certificate.
        /// </summary>
        string _pubcert = null;


        /// <summary>
        /// 指定CA类型，CAHelper实例化
        /// </summary>
        /// <param name="caType">此处要传入注册表的节点参数的值，如"XJCAHelper1"</param>
        public CAHelper(string caType)
        {
            InitCaObject(caType);
        }

        public CAHelper(CATypeInfo catypeinfo):this(catypeinfo.Id)
        {
        }

        public bool CAComObjInitSuccess
        {
            get { return _CaComObjInitSuccess; }
        }

        /// <summary>
        /// 初始化CA对象
        /// </summary>
        public void InitCaObject(string caTypeId)
        {
            // State is reset before the lookup, so a failed lookup leaves the flag false, no
            // QR-code CA and _CA null, while _caType and _CertID keep their old values.
            _CaComObjInitSuccess = false;
            _QRCodeCA = null;
            System.GC.Collect();
            _CA = FrmSelCAType.GetCA(caTypeId);
            if (_CA == null)
            {
                MessageBox.Show("Initialization CA failed, caTypeId not found!");
                return;
            }
            // Only CA objects that also implement InterfaceQRCodeCA receive the certificate given
            // to setPubCert.
            if (_CA is InterfaceQRCodeCA)
            {
                _QRCodeCA = _CA as InterfaceQRCodeCA;
            }
            // _caType is null if CA.config has no entry for this id, and CheckCertExpire reads it
            // whenever it shows the expiry dialog.
            _caType = CAConfig.CAConfigManager().GetCATypeByID(caTypeId);
            _CA.InitializeCAComObj();           
            _CaComObjInitSuccess = _CA.CaComObjInitSuccess;
            _CertID = "";
        }

        public void InitCaObject(CATypeInfo catypeinfo)
        {
            InitCaObject(catypeinfo.Id);
        }

        public void setPubCert(string pubCert)
        {
            _pubcert = pubCert;
            if (_QRCodeCA != null)
            {
                _QRCodeCA.SetPubCert(pubCert);
            }
        }

        public bool hasCAKey()
        {
            return _CA.HasCAKey();
        }

        public string GetOrgName(string certID)
        {
            return _CA.GetOrgName(certID);
        }

        public string GetOrgName()
        {
            return GetOrgName(_CertID);
        }

        /// <summary>
        /// Passes the exported exchange certificate of the current certificate together with code
        /// 201; GetSupplierID does the same with 202.
        /// </summary>
        public string GetOrgID()
        {
            return _CA.GetCertInfo(ExportExchangeCert(), 201);
        }

        public string GetSupplierID()
        {
            return _CA.GetCertInfo(ExportExchangeCert(), 202);
        }

        /// <summary>
        /// CA类型
        /// </summary>
        public string CaType 
        {
            get { return _CA.CaType;}
        }

        public bool IsNeedDecryptKeyEnvelope()
        {
            return _CA.IsNeedDecryptKeyEnvelope();
        }


        /// <summary>
        /// 公钥加密
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string PubKeyEnc(string data)
        {
            string PubKey = "";
            // Example: after setPubCert is called with a certificate string, data is encrypted to
            // that certificate even when _CertID names a different one.
            if (!string.IsNullOrEmpty(_pubcert))
            {
                PubKey = _pubcert;
            }
            else
            {
                PubKey = _CA.ExportExchangeCert(_CertID);
            }

            return _CA.PubKeyEnc(PubKey, data);
        }

        /// <summary>
        /// 私钥解密
        /// </summary>
        /// <param name="encData"></param>
        /// <returns></returns>
        public string PriKeyDec(string encData)
        {
            return _CA.PriKeyDec(_CertID, encData);
        }
        /// <summary>
        /// 签名
        /// </summary>
        /// <param name="data"></param>
        /// <returns>找到则返回数字签名值,未找到或者出现异常返回null</returns>
        public string SignData(string data)
        {
            return _CA.SignedData(_CertID, data);
        }

        /// <summary>
        /// 签名验证
        /// </summary>
        /// <param name="signData">签名的原文</param>
        /// <param name="signedValue">数字签名</param>
        /// <returns>true:验证成功; false:验证失败</returns>
        public bool VerifySignedData(string signData, string signedValue)
        {
            // Verification uses the user certificate, whereas PubKeyEnc and GetOrgID use the
            // exchange certificate of the same id.
            string pubKey = _CA.ExportUserCert(_CertID);
            return _CA.VerifySignedData(pubKey, signData, signedValue);
        }

        public string SignFile(string file)
        {
            return _CA.SignedFile(_CertID, file);
        }

        public bool VerifySignedFile(string file, string signValue)
        {
            string pubKey = _CA.ExportUserCert(_CertID);
            return _CA.VerifySignedFile(pubKey, file, signValue);
        }

        /// <summary>
        /// 是否存在证书编号
        /// </summary>
        /// <returns></returns>
        public bool HasCertId()
        {
            return (!string.IsNullOrEmpty(_CertID));
        }

        /// <summary>
        /// 检查证书是否过期
        /// </summary>
        /// <returns></returns>
        public int CheckCertExpire()
        {
            DateTime validTo = _CA.GetValidTo();
            TimeSpan expireTimeSpan = validTo - DateTime.Now;
            // TimeSpan.Days drops the fractional day. For example, 30.9 days left gives 30, which
            // shows the dialog, while 31.2 days gives 31, which returns 1 with no dialog. Any
            // value below 31, expired or not, returns 0.
            if (expireTimeSpan.Days < 31)
            {
                FrmCAExpire frm = new FrmCAExpire(validTo, DateTime.Now, _CA.GetOrgName(_CertID), _caType.UpdateCertUrl);
                frm.ShowDialog();
            }
            if (expireTimeSpan.Days < 0)
                return 0;
            else
            {
                if (expireTimeSpan.Days < 31)
                    return 0;
                else
                    return 1;
            }
        }

        /// <summary>
        /// 从CA得到CertID
        /// </summary>
        /// <returns></returns>
        public bool GetCertID()
        {
            // If the CA throws, the error is logged and shown and _CertID keeps its earlier value;
            // an empty id returned by the CA makes this return false.
            try
            {
                _CertID = _CA.GetCertID();
                return !string.IsNullOrEmpty(_CertID);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("异常", ex);
                MessageBox.Show(ex.Message + "，请确认CA是否已插入");
                return false;
            }
        }


        /// <summary>
        /// 是否可以列出证书
        /// </summary>
        /// <returns></returns>
        public bool CanListCert()
        {
            return _CA.CanListCert();
        }

        /// <summary>
        /// 得到CA证书列表
        /// </summary>
        /// <returns></returns>
        public List<CertInfo> GetCertInfoList()
        {
            return _CA.GetCertInfoList();
        }

        /// <summary>
        /// 指定从CA证书列表中选择一个证书为当前证书
        /// </summary>
        /// <param name="certID"></param>
        public void SetCurrentCertByID(string certID)
        {
            // The CA is switched first, so if that call throws, _CertID still names the previous
            // certificate.
            _CA.SetCurrentCertByID(certID);
            _CertID = certID;
        }

        /// <summary>
        /// 获取当前证书ID
        /// </summary>
        /// <returns></returns>
        public string GetCurrentCertID()
        {
            return _CertID;
        }

        /// <summary>
        /// 获取当前加密证书ID
        /// </summary>
        /// <returns></returns>
        public string GetCurrentEncCertID()
        {
            return _CA.GetEncCertID();
        }

        /// <summary>
        /// 1. CA项目：利用CA压缩后的包得到算法生成的KEY；二次加密文件
        /// 2. 非CA项目：利用唯一标识产生的GUID得到算法生成的KEY；二次加密文件
        /// </summary>
        /// <returns></returns>
        public string GetEncryptPassword()
        {
            // Without a current certificate, any CA type other than qrcodeca1 (compared
            // lower-cased) gets a random 32-hex-digit GUID string with no hyphens. The string is
            // not stored, so each such call returns a new password.
            if (string.IsNullOrEmpty(_CertID) && CaType.ToLower() != "qrcodeca1")
            {
                return System.Guid.NewGuid().ToString("N");
            }
            return _CA.GetEncryptPassword(_CertID);
        }

        /// <summary>
        /// 解密密钥信封得到标书加密密钥
        /// </summary>
        /// <param name="inFileName">加密文件路径</param>
        /// <param name="outFileName">解密成明文密钥保存的文件名</param>
        /// <returns></returns>
        public bool DecryptFile(string inFileName, string outFileName, string password)
        {
            // Passes an empty CSP name list to the full overload.
            return DecryptFile(inFileName, outFileName, password,"");
        }

        /// <summary>
        /// 解密密钥信封得到标书加密密钥
        /// </summary>
        /// <param name="inFileName">加密文件路径</param>
        /// <param name="outFileName">解密成明文密钥保存的文件名</param>
        /// <returns></returns>
        public bool DecryptFile(string inFileName, string outFileName, string password,string sM2CSPNameList)
        {
            // A null or empty password returns false without calling the CA.
            if (string.IsNullOrEmpty(password))
                return false;
            return _CA.DecryptFile(password, sM2CSPNameList, inFileName, outFileName);
        }

        /// <summary>
        /// 含CA功能的二次加密，采用指定password；防止内容被泄密
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="outFileName"></param>
        /// <returns></returns>
        public string UsePasswordEncryptFile(string fileName, out string outFileName, string password)
        {
            //加好密的文件后缀是.enc格式
            outFileName = fileName + ".enc";
            // outFileName is already set when an empty password makes this return an empty string;
            // for example, bid.zip gives bid.zip.enc.
            if (string.IsNullOrEmpty(password))
                return "";
            // A leftover output file from an earlier run is removed before encrypting into that
            // path.
            if (File.Exists(outFileName))
                File.Delete(outFileName);
            string resEncFileName = _CA.EncryptFile(password, fileName, outFileName);
            if (_CA.CaType.StartsWith("NoCA_"))
            {
                //如果没有CA，二次加密数据，防止内容泄密数据是加密数据，文件后缀依然为zip格式
                outFileName = fileName;
            }

            // The return value is the CA's result, independent of the outFileName adjustment
            // above.
            return resEncFileName;
        }

        /// <summary>
        /// 证书的过期时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetValidTo()
        {
            return _CA.GetValidTo();
        }

        /// <summary>
        /// 判断是否已选择了CA类型
        /// </summary>
        /// <returns></returns>
        public bool HasSelectCA()
        {
            return _CA != null;
        }

        /// <summary>
        /// 得到CA上一次的调用函数无效返回的错误信息，用于界面提示，比如验签、批量解密出错的明细
        /// </summary>
        /// <returns></returns>
        public string GetLastErrorMsg()
        {
            return _CA.GetLastErrorMsg();
        }

        /// <summary>
        /// 根据CA类型ID获取CA类型的名称
        /// </summary>
        /// <param name="caId"></param>
        /// <returns></returns>
        public static string GetCATypeName(string caId)
        {
            // The static helpers go through FrmSelCAType and use no instance state.
            return FrmSelCAType.GetCATypeName(caId);
        }

        public static CATypeInfo GetCATypeInfo(string caId)
        {
            return FrmSelCAType.GetCATypeInfo(caId);
        }

        /// <summary>
        /// 获取CA动态库
        /// </summary>
        /// <returns></returns>
        public static string GetCALibPath()
        {
            return CA.Interface.CommFunctions.GetCALibPath();
        }

        public string ExportExchangeCert()
        {
            return _CA.ExportExchangeCert(_CertID);
        }
        /// <summary>
        /// Encrypts to the given Base64 certificate, ignoring both setPubCert and the current
        /// certificate id.
        /// </summary>
        public string Base64PubCertEncryptMsg(string base64Cert, string data)
        {
            return _CA.Base64PubCertEncryptMsg(base64Cert, data);
        }

    }
}
