// Stand-in for Aspose.Words.DocumentBuilder: a cursor in the document tree (a paragraph and the
// node it stands before) that writes text, fields, breaks, tables, pictures and documents there.
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    public class DocumentBuilder
    {
        private readonly Document _doc;
        private Paragraph _para;
        private Node _before;
        private Table _table;
        private Row _row;
        private Cell _cell;
        private readonly CellFormat _cellFormat = new CellFormat();

        /// <summary>
        /// The cursor starts at the beginning of the document.
        /// </summary>
        public DocumentBuilder(Document doc)
        {
            _doc = doc;
            _para = doc.FirstSection.Body.Nodes.OfType<Paragraph>().FirstOrDefault() ?? doc.FirstSection.Body.Add(new Paragraph());
            _before = _para.Nodes.FirstOrDefault();
        }

        /// <summary>
        /// The format of the paragraph at the cursor; new paragraphs take a copy of it.
        /// </summary>
        public ParagraphFormat ParagraphFormat => _para.ParagraphFormat;

        /// <summary>
        /// The cell format given to the cell being written and to each cell inserted after it.
        /// </summary>
        public CellFormat CellFormat => _cellFormat;

        public Section CurrentSection
        {
            get
            {
                Node n = _para;
                while (!(n is Section))
                    n = n.ParentNode;
                return (Section)n;
            }
        }

        private T Insert<T>(T node) where T : Node
        {
            return _para.Add(node, _before == null ? -1 : _para.Nodes.IndexOf(_before));
        }

        public void Write(string text)
        {
            Insert(new Run { Text = text });
        }

        public void Writeln(string text)
        {
            Write(text);
            Writeln();
        }

        /// <summary>
        /// Ends the paragraph: what follows the cursor moves to a new paragraph of the same format.
        /// </summary>
        public void Writeln()
        {
            Paragraph next = new Paragraph { ParagraphFormat = (ParagraphFormat)_para.ParagraphFormat.MemberwiseCopy() };
            _para.ParentNode.Add(next, _para.ParentNode.Nodes.IndexOf(_para) + 1);
            if (_before != null)
                foreach (Node n in _para.Nodes.Skip(_para.Nodes.IndexOf(_before)).ToList())
                    next.Add(n);
            _para = next;
        }

        public void InsertField(string fieldCode, string fieldValue)
        {
            Insert(new Run { FieldCode = fieldCode, Text = fieldValue });
        }

        public void InsertBreak(BreakType breakType)
        {
            Write("\f");
        }

        public void InsertNode(Node node)
        {
            Insert(node);
        }

        /// <summary>
        /// Inserts the picture at its size in points from its resolution (96 dpi where it has none),
        /// as PNG unless it is a JPEG.
        /// </summary>
        public Shape InsertImage(System.Drawing.Image image)
        {
            MemoryStream ms = new MemoryStream();
            image.Save(ms, image.RawFormat.Equals(ImageFormat.Jpeg) ? ImageFormat.Jpeg : ImageFormat.Png);
            float dpiX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96, dpiY = image.VerticalResolution > 0 ? image.VerticalResolution : 96;
            Shape shape = new Shape { Width = image.Width * 72.0 / dpiX, Height = image.Height * 72.0 / dpiY };
            shape.ImageData.SetImage(ms);
            return Insert(shape);
        }

        public void MoveTo(Node node)
        {
            if (node is Paragraph p)
            {
                _para = p;
                _before = p.Nodes.FirstOrDefault();
            }
            else
            {
                _para = (Paragraph)node.ParentNode;
                _before = node;
            }
        }

        public void MoveToDocumentEnd()
        {
            Body body = _doc.Sections[_doc.Sections.Count - 1].Body;
            _para = body.Nodes.LastOrDefault() as Paragraph ?? body.Add(new Paragraph());
            _before = null;
        }

        /// <summary>
        /// Moves to the start of the current section's footer, creating it when missing.
        /// </summary>
        public void MoveToHeaderFooter(HeaderFooterType headerFooterType)
        {
            Section section = CurrentSection;
            HeaderFooter hf = section.HeadersFooters[headerFooterType] ?? section.Add(new HeaderFooter(headerFooterType));
            MoveTo(hf.Nodes.OfType<Paragraph>().FirstOrDefault() ?? hf.Add(new Paragraph()));
        }

        public void StartBookmark(string bookmarkName)
        {
            Insert(new BookmarkStart { Name = bookmarkName });
        }

        public void EndBookmark(string bookmarkName)
        {
            Insert(new BookmarkEnd { Name = bookmarkName });
        }

        /// <summary>
        /// Moves to just after the bookmark's start.
        /// </summary>
        public bool MoveToBookmark(string bookmarkName)
        {
            BookmarkStart start = _doc.Descendants().OfType<BookmarkStart>().FirstOrDefault(b => b.Name == bookmarkName);
            if (start == null)
                return false;
            _para = (Paragraph)start.ParentNode;
            _before = _para.Nodes.ElementAtOrDefault(_para.Nodes.IndexOf(start) + 1);
            return true;
        }

        /// <summary>
        /// Inserts copies of the document's body content before the cursor's paragraph (split at
        /// the cursor first); its styles give way to same-named ones here.
        /// </summary>
        public void InsertDocument(Document srcDoc, ImportFormatMode importFormatMode)
        {
            if (_para.Nodes.FirstOrDefault() != _before)
                Writeln();
            foreach (Section s in srcDoc.Sections.List)
                foreach (Node n in s.Body.Nodes)
                    _para.ParentNode.Add(_doc.Import(n.Clone(true)), _para.ParentNode.Nodes.IndexOf(_para));
        }

        /// <summary>
        /// Starts a table before the cursor's paragraph (split at the cursor first).
        /// </summary>
        public Table StartTable()
        {
            if (_para.Nodes.FirstOrDefault() != _before)
                Writeln();
            _table = _para.ParentNode.Add(new Table(), _para.ParentNode.Nodes.IndexOf(_para));
            return _table;
        }

        /// <summary>
        /// Adds a cell to the row (a new row after EndRow) and moves into its paragraph.
        /// </summary>
        public Cell InsertCell()
        {
            LeaveCell();
            if (_row == null)
                _row = _table.Add(new Row());
            _cell = _row.Add(new Cell());
            _para = _cell.Add(new Paragraph { ParagraphFormat = (ParagraphFormat)_para.ParagraphFormat.MemberwiseCopy() });
            _before = null;
            return _cell;
        }

        private void LeaveCell()
        {
            if (_cell != null)
                _cell.CellFormat = (CellFormat)_cellFormat.MemberwiseCopy();
            _cell = null;
        }

        public Row EndRow()
        {
            LeaveCell();
            Row row = _row;
            _row = null;
            return row;
        }

        /// <summary>
        /// Ends the table; the cursor goes to the paragraph after it.
        /// </summary>
        public Table EndTable()
        {
            LeaveCell();
            Table table = _table;
            CompositeNode parent = table.ParentNode;
            int next = parent.Nodes.IndexOf(table) + 1;
            _para = parent.Nodes.ElementAtOrDefault(next) as Paragraph ?? parent.Add(new Paragraph { ParagraphFormat = (ParagraphFormat)_para.ParagraphFormat.MemberwiseCopy() }, next);
            _before = null;
            _table = null;
            _row = null;
            return table;
        }
    }
}
