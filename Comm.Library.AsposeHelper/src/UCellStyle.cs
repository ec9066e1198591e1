/*
 * Pairs a numeric cell width with a cell style held as a string.
 */
using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Drawing;

namespace Comm.Library.AsposeHelper
{
    public class UCellStyle
    {
        public double CellWidth { get; set; }
        public string CellStyle { get; set; }
    }
}
