/*
 * Holds one pack's bid-opening state as raw code strings and turns them into yes/no checks. The
 * setters only store values. Each check method reads the stored codes and compares them with the
 * DS_ constants or with literal codes such as "00" and "05". A null code is unequal to every
 * constant, so an object with nothing set answers false to every check. Several checks combine
 * fields; the completed-decryption check, for example, is true when any one of three different
 * fields holds its matching code.
 */
using WELRITEC.BidOpeningService.Model;
using System;

namespace WELRITEC.BidOpeningService.Model
{
    /// <summary>
    /// 开标操作状态信息
    /// </summary>
    public class BidOpeningStatusInfo
    {
        /// <summary>
        /// 解密成功
        /// </summary>
        public const string DS_Success = "01";

        /// <summary>
        /// 解密失败
        /// </summary>
        public const string DS_DecryptFailed = "02";

        /// <summary>
        /// 解密标书文件信封失败
        /// </summary>
        public const string DS_DecryptEnvelopeFailed = "03";

        /// <summary>
        /// 标包编号
        /// </summary>
        private string packCode;

        /// <summary>
        /// 标包编号
        /// </summary>
        public string PackCode
        {
            get { return packCode; }
            set { packCode = value; }
        }

        /// <summary>
        /// 分阶段Id
        /// </summary>
        private string stageId;

        /// <summary>
        /// 分阶段Id
        /// </summary>
        public string StageId
        {
            get { return stageId; }
            set { stageId = value; }
        }

        /// <summary>
        /// 当前标包有评标室开标
        /// </summary>
        private string openMeetingStatus;

        /// <summary>
        /// 当前标包有评标室开标
        /// </summary>
        public string OpenMeetingStatus
        {
            get { return openMeetingStatus; }
            set { openMeetingStatus = value; }
        }

        /// <summary>
        /// True only when OpenMeetingStatus is exactly "01"; "1", "00", null or any other value
        /// gives false.
        /// </summary>
        public bool OpenMeetingBooleanStatus
        {
            get
            {
                if (openMeetingStatus == BidOpeningStatusInfo.DS_Success) return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 企业开标状态
        /// </summary>
        private string bidOpeningStatus;

        /// <summary>
        /// 企业开标状态
        /// </summary>
        public string BidOpeningStatus
        {
            get { return bidOpeningStatus; }
            set { bidOpeningStatus = value; }
        }

        /// <summary>
        /// 开标签到状态
        /// </summary>
        private string signStatus;

        /// <summary>
        /// 开标签到状态
        /// </summary>
        public string SignStatus
        {
            get { return signStatus; }
            set { signStatus = value; }
        }

        /// <summary>
        /// 开标撤销状态
        /// </summary>
        private string revokeStatus;

        /// <summary>
        /// 开标撤销状态
        /// </summary>
        public string RevokeStatus
        {
            get { return revokeStatus; }
            set { revokeStatus = value; }
        }

        /// <summary>
        /// 开标确认类型
        /// </summary>
        private string confirmResultType;

        /// <summary>
        /// 开标确认类型
        /// </summary>
        public string ConfirmResultType
        {
            get { return confirmResultType; }
            set { confirmResultType = value; }
        }

        /// <summary>
        /// 是否提交过开标确认文件
        /// </summary>
        private string isSubmiteConfirmResultFile;

        /// <summary>
        /// 是否提交过开标确认文件
        /// </summary>
        public string IsSubmiteConfirmResultFile
        {
            get { return isSubmiteConfirmResultFile; }
            set { isSubmiteConfirmResultFile = value; }
        }

        /// <summary>
        /// 是否完成解密
        /// </summary>
        private string decryptionStatus;

        /// <summary>
        /// 是否完成解密
        /// </summary>
        public string DecryptionStatus
        {
            get { return decryptionStatus; }
            set { decryptionStatus = value; }
        }

        /// <summary>
        /// 是否已在此阶段提交过解密结果
        /// </summary>
        private string supplierbidOpeningStatus;

        /// <summary>
        /// 是否已在此阶段提交过解密结果
        /// </summary>
        public string SupplierbidOpeningStatus
        {
            get { return supplierbidOpeningStatus; }
            set { supplierbidOpeningStatus = value; }
        }

        /// <summary>
        /// 可以阅读开标大厅
        /// </summary>
        /// <returns></returns>
        public bool BidOpeningUnstartDecrypt()
        {
            // Uses BidOpeningStatus alone: "01" or "00" give true, while "02", "03" or null give
            // false.
            return BidOpeningStatusInfo.DS_Success == BidOpeningStatus || "00" == BidOpeningStatus;
        }
        /// <summary>
        /// 解密中
        /// </summary>
        public bool BidOpeningDecrypting()
        {
            // Combines two fields: true when SupplierbidOpeningStatus is "00", or when
            // BidOpeningStatus holds the decrypt-failed code "02", whatever the other field holds.
            return "00" == SupplierbidOpeningStatus || BidOpeningStatusInfo.DS_DecryptFailed == BidOpeningStatus;
        }

        /// <summary>
        /// Reads the backing field directly and gives the same result as OpenMeetingBooleanStatus
        /// for every value.
        /// </summary>
        public bool BidOpeningIsStart()
        {
            return openMeetingStatus == BidOpeningStatusInfo.DS_Success;
        }

        /// <summary>
        /// 开标签到完成
        /// </summary>
        /// <returns></returns>
        public bool BidOpeningSignComplete()
        {
            // Only "01" in SignStatus counts as signed in; "00", null or any other code gives
            // false.
            return signStatus == BidOpeningStatusInfo.DS_Success;
        }

        /// <summary>
        /// 完成解密
        /// </summary>
        /// <returns></returns>
        public bool BidOpeningDecryptComplete()
        {
            // True if any one of three fields reports completion: SupplierbidOpeningStatus "01",
            // BidOpeningStatus "03", or DecryptionStatus "01". For example, BidOpeningStatus "03"
            // with DecryptionStatus "02" makes this return true while BidOpeningIsDecryptFail also
            // returns true.
            return DS_Success == supplierbidOpeningStatus || DS_DecryptEnvelopeFailed == bidOpeningStatus || decryptionStatus == DS_Success;
        }

        /// <summary>
        /// 解密文件失败
        /// </summary>
        /// <returns></returns>
        public bool BidOpeningIsDecryptFail()
        {
            // Reads only DecryptionStatus: "02" and "03" count as failure, while "01", "00" and
            // null do not.
            return decryptionStatus == DS_DecryptFailed || decryptionStatus == DS_DecryptEnvelopeFailed;
        }

        /// <summary>
        /// True for any non-empty ConfirmResultType other than "00", so "01" or "02" give true, and
        /// null, "" or "00" give false.
        /// </summary>
        public bool BidOpeningConfirmComplete()
        {
            return !String.IsNullOrEmpty(confirmResultType) && confirmResultType != "00";
        }

        /// <summary>
        /// Only the exact string "05" in BidOpeningStatus makes this true; no DS_ constant covers
        /// that code.
        /// </summary>
        public bool BidOpeningIsOver()
        {
            return BidOpeningStatus == "05";
        }
    }
}
