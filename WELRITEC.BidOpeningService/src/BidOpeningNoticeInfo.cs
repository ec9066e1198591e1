namespace WELRITEC.BidOpeningService
{
    /// <summary>
    /// 开标大厅告警通知信息
    /// </summary>
    public class BidOpeningNoticeInfo
    {
        /// <summary>
        /// 告警通知发送人类型
        /// </summary>
        private string sender;

        /// <summary>
        /// 告警通知发送人类型
        /// </summary>
        public string Sender
        {
            get { return sender; }
            set { sender = value; }
        }

        /// <summary>
        /// 告警通知发送时间
        /// </summary>
        private string sendTime;

        /// <summary>
        /// 告警通知发送时间
        /// </summary>
        public string SendTime
        {
            // Stored as text. Nothing here parses it, so its format is whatever the caller sets.
            get { return sendTime; }
            set { sendTime = value; }
        }

        /// <summary>
        /// 告警通知发送内容
        /// </summary>
        private string noticeContents;

        /// <summary>
        /// 告警通知发送内容
        /// </summary>
        public string NoticeContents
        {
            // No length or content check, so content is kept as given, including null.
            get { return noticeContents; }
            set { noticeContents = value; }
        }
    }
}
