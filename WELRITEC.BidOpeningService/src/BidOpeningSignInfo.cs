namespace WELRITEC.BidOpeningService
{
    /// <summary>
    /// 开标现场签到信息
    /// </summary>
    public class BidOpeningSignInfo
    {
        /// <summary>
        /// 企业名称
        /// </summary>
        private string organizationName;

        /// <summary>
        /// 企业名称
        /// </summary>
        public string OrganizationName
        {
            // These fields carry the same values as the sign-in parameters of BidOpeningSign and
            // BatchBidOpeningSign: organization, legal agent, telephone, post, remark and CA type.
            get { return organizationName; }
            set { organizationName = value; }
        }

        /// <summary>
        /// 企业法人代表人
        /// </summary>
        private string legalAgent;

        /// <summary>
        /// 企业法人代表人
        /// </summary>
        public string LegalAgent
        {
            get { return legalAgent; }
            set { legalAgent = value; }
        }

        /// <summary>
        /// 联系电话
        /// </summary>
        private string telephoneNumber;

        /// <summary>
        /// 联系电话
        /// </summary>
        public string TelephoneNumber
        {
            // Plain text with no format check, so any string, empty or null is kept as set.
            get { return telephoneNumber; }
            set { telephoneNumber = value; }
        }

        /// <summary>
        /// 授权人职务
        /// </summary>
        private string post;

        /// <summary>
        /// 授权人职务
        /// </summary>
        public string Post
        {
            get { return post; }
            set { post = value; }
        }

        /// <summary>
        /// 参加会议人员备注
        /// </summary>
        private string remark;

        /// <summary>
        /// 参加会议人员备注
        /// </summary>
        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }

        /// <summary>
        /// 授权人CA类型
        /// </summary>
        private string caType;

        /// <summary>
        /// 授权人CA类型
        /// </summary>
        public string CaType
        {
            // Free text. No set of allowed CA type values is enforced in this class.
            get { return caType; }
            set { caType = value; }
        }
    }
}
