namespace WELRITEC.SweepCodeSignService.Model
{
    /// <summary>
    /// 签章图片(签名服务返回的印章列表中的一项)
    /// </summary>
    public class SignImage
    {
        /// <summary>
        /// 印章图片(Base64)
        /// </summary>
        public string SealImage { get; set; }

        /// <summary>
        /// 印章归属：01 个人，02 单位
        /// </summary>
        public string SealBelong { get; set; }

        /// <summary>
        /// 印章图片类型
        /// </summary>
        public string SealImageType { get; set; }

        /// <summary>
        /// 印章所属机构ID
        /// </summary>
        public string SealToOrgId { get; set; }

        /// <summary>
        /// 签名图片(Base64)
        /// </summary>
        public string SignImageBase64Str { get; set; }

        /// <summary>
        /// 签章证书ID
        /// </summary>
        public string CertId { get; set; }
    }
}
