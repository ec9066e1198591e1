using System.Collections.Generic;
using WELRITEC.SweepCodeSignService.Model;

namespace WELRITEC.SweepCodeSignService.Package
{
    /// <summary>
    /// 扫码签名服务：签章图片、扫码签名及撤销签章的结果、印章使用登记。msg为出错信息
    /// </summary>
    public interface ISweepCodeSignService
    {
        /// <summary>
        /// 设置服务地址
        /// </summary>
        void SetServiceUrl(string serviceUrl);

        /// <summary>
        /// 用户的签名图片(Base64)，失败返回空
        /// </summary>
        string GetSignaturePicInfo(string userName, string accessToken, string certId, out string msg);

        /// <summary>
        /// 用户的签章图片列表，失败返回null
        /// </summary>
        List<SignImage> GetSignaturePicListInfo(string userName, string accessToken, string certId, out string msg);

        /// <summary>
        /// 业务(统一业务流水号)可用的签章图片列表，失败返回null
        /// </summary>
        List<SignImage> GetSignaturePicListInfo1(string accessToken, string unifiedTransactionCode, out string msg);

        /// <summary>
        /// 登记印章使用
        /// </summary>
        bool SetSealImageListInfo(string accessToken, string unifiedTransactionCode, string sealBelong, string sealToOrgId, string platformCode, string caOrgType, string tid, out string msg);

        /// <summary>
        /// 二维码(TId)是否已被扫描
        /// </summary>
        bool GetQRCodeIsScaned(string tid, out string msg);

        /// <summary>
        /// 扫码签名的签名值，未签返回空；caOrgType为签名者的接入机构类型
        /// </summary>
        string GetSignValue(string tid, string accessToken, out string caOrgType, out string msg);

        /// <summary>
        /// 撤销签章是否已确认
        /// </summary>
        bool GetRevokeSignResult(string tid, string accessToken, out string msg);
    }
}
