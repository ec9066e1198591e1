using System;
using System.Collections.Generic;
using CA.Interface.Model;

namespace CA.Interface
{
    /// <summary>
    /// CA插件接口：每种CA驱动实现一个，由CA.config配置，CAHelper创建和调用
    /// </summary>
    public interface InterfaceCA
    {
        /// <summary>
        /// CA驱动是否初始化成功
        /// </summary>
        bool CaComObjInitSuccess { get; }

        /// <summary>
        /// 初始化CA驱动
        /// </summary>
        void InitializeCAComObj();

        /// <summary>
        /// 选择证书，返回证书ID
        /// </summary>
        string GetCertID();

        /// <summary>
        /// 当前加密证书ID
        /// </summary>
        string GetEncCertID();

        /// <summary>
        /// 是否可以列出证书
        /// </summary>
        bool CanListCert();

        /// <summary>
        /// 证书列表
        /// </summary>
        List<CertInfo> GetCertInfoList();

        /// <summary>
        /// 设置当前证书
        /// </summary>
        void SetCurrentCertByID(string certID);

        /// <summary>
        /// 是否插入CA KEY
        /// </summary>
        bool HasCAKey();

        /// <summary>
        /// 导出加密证书(Base64)
        /// </summary>
        string ExportExchangeCert(string certID);

        /// <summary>
        /// CA类型
        /// </summary>
        string CaType { get; }

        /// <summary>
        /// 导出签名证书(Base64)
        /// </summary>
        string ExportUserCert(string certID);

        /// <summary>
        /// 证书信息
        /// </summary>
        string GetCertInfo(string cert, short type);

        /// <summary>
        /// 数据签名
        /// </summary>
        string SignedData(string certID, string data);

        /// <summary>
        /// 单位名称
        /// </summary>
        string GetOrgName(string certID);

        /// <summary>
        /// 验证数据签名
        /// </summary>
        bool VerifySignedData(string cert, string data, string signValue);

        /// <summary>
        /// 文件签名
        /// </summary>
        string SignedFile(string certID, string file);

        /// <summary>
        /// 验证文件签名
        /// </summary>
        bool VerifySignedFile(string cert, string file, string signValue);

        /// <summary>
        /// 随机数
        /// </summary>
        string GenRandom(short length);

        /// <summary>
        /// 随机密钥
        /// </summary>
        string GenRandomKey();

        /// <summary>
        /// 标书文件加密密码
        /// </summary>
        string GetEncryptPassword(string certID);

        /// <summary>
        /// 加密文件
        /// </summary>
        string EncryptFile(string key, string inFile, string outFile);

        /// <summary>
        /// 是否需要解密密钥信封
        /// </summary>
        bool IsNeedDecryptKeyEnvelope();

        /// <summary>
        /// 解密文件
        /// </summary>
        bool DecryptFile(string key, string sM2CSPNameList, string inFile, string outFile);

        /// <summary>
        /// 公钥加密
        /// </summary>
        string PubKeyEnc(string cert, string data);

        /// <summary>
        /// 私钥解密
        /// </summary>
        string PriKeyDec(string certID, string data);

        /// <summary>
        /// 证书有效期截止时间
        /// </summary>
        DateTime GetValidTo();

        /// <summary>
        /// 上一次错误码
        /// </summary>
        int GetLastError();

        /// <summary>
        /// 上一次错误信息
        /// </summary>
        string GetLastErrorMsg();

        /// <summary>
        /// 用Base64证书加密消息
        /// </summary>
        string Base64PubCertEncryptMsg(string base64Cert, string data);
    }
}
