using System;
using System.Collections.Generic;

namespace WELRITEC.BidOpeningService
{
    /// <summary>
    /// Decrypt time plus file list. OpenFileList is null until assigned, so check it before
    /// enumerating.
    /// </summary>
    public class BidOpeningFileBaseInfoList
    {
        /// <summary>
        /// Kept as a string. Nothing here parses it, so an empty or missing time stays as given.
        /// </summary>
        public String OpenFileDecryptTime { get; set; }

        public List<BidOpeningFileBaseInfo> OpenFileList { get; set; }
    }
    /// <summary>
    /// 开标文件基础信息
    /// </summary>
    public class BidOpeningFileBaseInfo
    {
        /// <summary>
        /// 文件信息Id
        /// </summary>
        private string id;

        /// <summary>
        /// 文件信息Id
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 文件来源
        /// </summary>
        private string type;

        /// <summary>
        /// 文件来源
        /// </summary>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// 文件名称
        /// </summary>
        private string name;

        /// <summary>
        /// 文件名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 文件大小
        /// </summary>
        private string size;

        /// <summary>
        /// 文件大小
        /// </summary>
        public string Size
        {
            // Size is text, not a number, so compare or add sizes only after parsing it.
            get { return size; }
            set { size = value; }
        }
    }
}
