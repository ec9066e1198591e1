// Stand-in for Aspose.Words.Tables: tables of rows of cells, each cell with its width, vertical
// alignment and horizontal merge (a First cell spans the Previous cells after it).
using System.Collections.Generic;
using System.Linq;

namespace Aspose.Words.Tables
{
    public enum AutoFitBehavior { FixedColumnWidths }
    public enum CellVerticalAlignment { Top, Center, Bottom }
    public enum CellMerge { None, First, Previous }

    public class Table : CompositeNode
    {
        public override NodeType NodeType => NodeType.Table;

        /// <summary>
        /// Columns always keep the cells' widths (FixedColumnWidths).
        /// </summary>
        public void AutoFit(AutoFitBehavior behavior)
        {
        }

        /// <summary>
        /// The column widths of the fullest row (unmerged rows first); 72 points where unset.
        /// </summary>
        internal double[] ColumnWidths()
        {
            Cell[][] rows = Nodes.OfType<Row>().Select(r => r.Nodes.OfType<Cell>().ToArray()).ToArray();
            int count = rows.Select(r => r.Length).DefaultIfEmpty().Max();
            Cell[] model = rows.Where(r => r.Length == count).OrderBy(r => r.Count(c => c.CellFormat.HorizontalMerge != CellMerge.None)).FirstOrDefault();
            return (model ?? new Cell[0]).Select(c => c.CellFormat.Width > 0 ? c.CellFormat.Width : 72).ToArray();
        }
    }

    public class Row : CompositeNode
    {
        public override NodeType NodeType => NodeType.Row;

        /// <summary>
        /// The cells as shown: each Previous cell joins the cell before it.
        /// </summary>
        internal List<MergedCell> MergedCells()
        {
            List<MergedCell> list = new List<MergedCell>();
            foreach (Cell c in Nodes.OfType<Cell>())
            {
                if (c.CellFormat.HorizontalMerge == CellMerge.Previous && list.Count > 0)
                {
                    list[list.Count - 1].Span++;
                    list[list.Count - 1].Width += c.CellFormat.Width;
                }
                else
                    list.Add(new MergedCell { Cell = c, Span = 1, Width = c.CellFormat.Width });
            }
            return list;
        }
    }

    public class Cell : CompositeNode
    {
        public override NodeType NodeType => NodeType.Cell;

        public CellFormat CellFormat { get; internal set; } = new CellFormat();

        internal override void CopyParts(bool children)
        {
            base.CopyParts(children);
            CellFormat = (CellFormat)CellFormat.MemberwiseCopy();
        }
    }

    public class CellFormat : Copyable
    {
        /// <summary>
        /// Width in points.
        /// </summary>
        public double Width { get; set; }

        public CellVerticalAlignment VerticalAlignment { get; set; }

        public CellMerge HorizontalMerge { get; set; }
    }

    internal class MergedCell
    {
        internal Cell Cell;
        internal int Span;
        internal double Width;
    }
}
