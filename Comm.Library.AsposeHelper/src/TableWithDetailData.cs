/*
 * Stores string data for one main row and its detail rows: the main row is a list of strings, and
 * each detail entry pairs a text with its own list of strings.
 */
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using Aspose.Words;
using System.Collections.Generic;

namespace Comm.Library.AsposeHelper
{
    public class TableWithDetailData
    {
        /// <summary>
        /// 主行数据集合
        /// </summary>
        private List<string> mainRowData = new List<string>();
        /// <summary>
        /// Starts as an empty list, and the setter accepts any list, including null.
        /// </summary>
        public List<string> MainRowData
        {
            get { return mainRowData; }
            set { mainRowData = value; }
        }
        /// <summary>
        /// 子行数据结合
        /// </summary>
        private List<DetailDataModel> listDetails = new List<DetailDataModel>();
        public List<DetailDataModel> ListDetails
        {
            get { return listDetails; }
            set { listDetails = value; }
        }
    }
    public class DetailDataModel
    {
        public string DetailText { get; set; }
        /// <summary>
        /// Starts empty, so callers can add values without creating a list first.
        /// </summary>
        private List<string> detailData = new List<string>();
        public List<string> DetailData
        {
            get { return detailData; }
            set { detailData = value; }
        }
    }
}
