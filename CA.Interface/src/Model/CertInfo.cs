namespace CA.Interface.Model
{
    /// <summary>
    /// 证书信息
    /// </summary>
    public class CertInfo
    {
        /// <summary>
        /// 证书名称
        /// </summary>
        public string CertName { get; set; }

        /// <summary>
        /// 证书ID
        /// </summary>
        public string CertID { get; set; }

        /// <summary>
        /// 颁发者
        /// </summary>
        public string CertPublisher { get; set; }

        /// <summary>
        /// 有效期
        /// </summary>
        public string ValidDate { get; set; }

        /// <summary>
        /// 驱动返回的原始证书信息
        /// </summary>
        public object CertInfoObj { get; set; }
    }
}
