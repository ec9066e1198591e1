// Stand-in for Aspose.Words (document nodes): a plain in-memory document model with only the
// members Comm.Library.AsposeHelper calls. Document → Section → Body/HeaderFooter → Paragraph/Table → Run/Shape.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    public enum NodeType { Document, Section, Body, HeaderFooter, Paragraph, Run, BookmarkStart, BookmarkEnd, Table, Row, Cell, Shape }
    public enum HeaderFooterType { FooterPrimary }
    public enum ImportFormatMode { UseDestinationStyles }
    public enum BreakType { PageBreak }
    public enum SaveFormat { Docx, Pdf }
    public enum NumberStyle { Arabic }

    /// <summary>
    /// A node of the document tree.
    /// </summary>
    public abstract class Node
    {
        internal CompositeNode ParentNode { get; set; }

        public abstract NodeType NodeType { get; }

        /// <summary>
        /// Copies the node; formats are copied, children too when isCloneChildren.
        /// </summary>
        public Node Clone(bool isCloneChildren)
        {
            Node copy = (Node)MemberwiseClone();
            copy.ParentNode = null;
            copy.CopyParts(isCloneChildren);
            return copy;
        }

        internal virtual void CopyParts(bool children)
        {
        }

        internal void Remove()
        {
            ParentNode?.Nodes.Remove(this);
            ParentNode = null;
        }
    }

    /// <summary>
    /// A node that holds child nodes.
    /// </summary>
    public abstract class CompositeNode : Node
    {
        internal List<Node> Nodes = new List<Node>();

        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep)
        {
            return new NodeCollection(this, nodeType, isDeep);
        }

        internal T Add<T>(T node, int index = -1) where T : Node
        {
            node.Remove();
            node.ParentNode = this;
            Nodes.Insert(index < 0 ? Nodes.Count : index, node);
            return node;
        }

        internal IEnumerable<Node> Descendants()
        {
            foreach (Node n in Nodes)
            {
                yield return n;
                if (n is CompositeNode c)
                    foreach (Node d in c.Descendants())
                        yield return d;
            }
        }

        internal override void CopyParts(bool children)
        {
            List<Node> old = Nodes;
            Nodes = new List<Node>();
            if (children)
                foreach (Node n in old)
                    Add(n.Clone(true));
        }
    }

    /// <summary>
    /// A live selection of nodes of one type: it is read again at every use.
    /// </summary>
    public class NodeCollection : IEnumerable
    {
        private readonly CompositeNode _root;
        private readonly NodeType _type;
        private readonly bool _deep;

        internal NodeCollection(CompositeNode root, NodeType type, bool deep)
        {
            _root = root;
            _type = type;
            _deep = deep;
        }

        private List<Node> Items => (_deep ? _root.Descendants() : _root.Nodes).Where(n => n.NodeType == _type).ToList();

        public int Count => Items.Count;

        public Node this[int index] => Items[index];

        public void Remove(Node node)
        {
            node.Remove();
        }

        /// <summary>
        /// Copies the nodes into an array, which may be iterated while nodes are added or removed.
        /// </summary>
        public Node[] ToArray()
        {
            return Items.ToArray();
        }

        /// <summary>
        /// Enumerates the live selection by position: removing the current node makes the next one
        /// take its place, so that one is skipped (iterate ToArray() to remove nodes).
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }
    }

    /// <summary>
    /// The document: sections and styles. Loads .docx and HTML; saves .docx and PDF.
    /// </summary>
    public class Document : CompositeNode
    {
        public override NodeType NodeType => NodeType.Document;

        public StyleCollection Styles { get; private set; } = new StyleCollection();

        /// <summary>
        /// A blank document: one section holding one empty paragraph.
        /// </summary>
        public Document()
        {
            Section section = Add(new Section());
            section.Body.Add(new Paragraph { ParagraphFormat = { Style = Styles["Normal"] } });
        }

        /// <summary>
        /// Loads a .docx (or .doc holding Office Open XML) or an HTML file, told apart by content.
        /// </summary>
        public Document(string fileName)
        {
            byte[] data = File.ReadAllBytes(fileName);
            if (data.Length > 1 && data[0] == 'P' && data[1] == 'K')
                DocxFormat.Load(this, fileName);
            else if (fileName.EndsWith(".htm", StringComparison.OrdinalIgnoreCase) || fileName.EndsWith(".html", StringComparison.OrdinalIgnoreCase))
                HtmlFormat.Load(this, data);
            else
                throw new NotSupportedException("Unsupported file format: " + fileName);
        }

        public SectionCollection Sections => new SectionCollection(this);

        public Section FirstSection => Sections[0];

        /// <summary>
        /// The number of pages the document takes when laid out as PDF.
        /// </summary>
        public int PageCount => PdfFormat.Save(this, null);

        public void Save(string fileName)
        {
            Save(fileName, fileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ? SaveFormat.Pdf : SaveFormat.Docx);
        }

        public void Save(string fileName, SaveFormat saveFormat)
        {
            if (saveFormat == SaveFormat.Pdf)
                using (FileStream fs = File.Create(fileName))
                    PdfFormat.Save(this, fs);
            else
                DocxFormat.Save(this, fileName);
        }

        /// <summary>
        /// Appends copies of the source's sections; their styles give way to same-named ones here.
        /// </summary>
        public void AppendDocument(Document srcDoc, ImportFormatMode importFormatMode)
        {
            foreach (Section s in srcDoc.Sections.List)
                Add(Import((Section)s.Clone(true)));
        }

        internal T Import<T>(T node) where T : Node
        {
            foreach (Node n in new[] { node }.Concat((node as CompositeNode)?.Descendants() ?? new Node[0]))
                if (n is Paragraph p && p.ParagraphFormat.Style != null)
                    p.ParagraphFormat.Style = Styles.Import(p.ParagraphFormat.Style);
            return node;
        }
    }

    public class SectionCollection
    {
        private readonly Document _doc;

        internal SectionCollection(Document doc)
        {
            _doc = doc;
        }

        internal List<Section> List => _doc.Nodes.OfType<Section>().ToList();

        public int Count => List.Count;

        public Section this[int index] => List[index];

        public void Remove(Section section)
        {
            section.Remove();
        }
    }

    /// <summary>
    /// A section: page setup, body and footers.
    /// </summary>
    public class Section : CompositeNode
    {
        public Section()
        {
            Add(new Body());
        }

        public override NodeType NodeType => NodeType.Section;

        public PageSetup PageSetup { get; private set; } = new PageSetup();

        public Body Body => Nodes.OfType<Body>().First();

        public HeaderFooterCollection HeadersFooters => new HeaderFooterCollection(this);

        /// <summary>
        /// Appends copies of the other section's body content to this body.
        /// </summary>
        public void AppendContent(Section sourceSection)
        {
            foreach (Node n in sourceSection.Body.Nodes)
                Body.Add(n.Clone(true));
        }

        internal override void CopyParts(bool children)
        {
            base.CopyParts(children);
            PageSetup = (PageSetup)PageSetup.MemberwiseCopy();
        }
    }

    public class Body : CompositeNode
    {
        public override NodeType NodeType => NodeType.Body;
    }

    public class HeaderFooter : CompositeNode
    {
        public HeaderFooter(HeaderFooterType type)
        {
            HeaderFooterType = type;
        }

        public override NodeType NodeType => NodeType.HeaderFooter;

        public HeaderFooterType HeaderFooterType { get; }
    }

    /// <summary>
    /// The footers of a section. A section without its own footer shows the previous section's.
    /// </summary>
    public class HeaderFooterCollection
    {
        private readonly Section _section;

        internal HeaderFooterCollection(Section section)
        {
            _section = section;
        }

        internal HeaderFooter this[HeaderFooterType type] => _section.Nodes.OfType<HeaderFooter>().FirstOrDefault(h => h.HeaderFooterType == type);

        /// <summary>
        /// Linking drops this section's own footers so the previous section's show.
        /// </summary>
        public void LinkToPrevious(bool isLinkToPrevious)
        {
            if (isLinkToPrevious)
                foreach (HeaderFooter h in _section.Nodes.OfType<HeaderFooter>().ToList())
                    h.Remove();
        }
    }

    public class Paragraph : CompositeNode
    {
        public override NodeType NodeType => NodeType.Paragraph;

        public ParagraphFormat ParagraphFormat { get; internal set; } = new ParagraphFormat();

        internal override void CopyParts(bool children)
        {
            base.CopyParts(children);
            ParagraphFormat = (ParagraphFormat)ParagraphFormat.MemberwiseCopy();
        }
    }

    /// <summary>
    /// Text of one look. A page break is the text "\f"; a field (PAGE, NUMPAGES) has a FieldCode.
    /// </summary>
    public class Run : Node
    {
        public override NodeType NodeType => NodeType.Run;

        public string Text { get; set; } = "";

        public Font Font { get; private set; } = new Font();

        internal string FieldCode;

        internal override void CopyParts(bool children)
        {
            Font = (Font)Font.MemberwiseCopy();
        }
    }

    public class BookmarkStart : Node
    {
        public override NodeType NodeType => NodeType.BookmarkStart;

        public string Name { get; internal set; }
    }

    public class BookmarkEnd : Node
    {
        public override NodeType NodeType => NodeType.BookmarkEnd;

        public string Name { get; internal set; }
    }

    /// <summary>
    /// Page size in points (A4 by default) and page numbering.
    /// </summary>
    public class PageSetup : Copyable
    {
        public double PageWidth { get; set; } = 595.3;

        internal double PageHeight = 841.9;

        internal const double MarginX = 90, MarginY = 72;

        internal int? StartNumber;

        public int PageStartingNumber
        {
            get { return StartNumber ?? 1; }
            set { StartNumber = value; }
        }

        public NumberStyle PageNumberStyle { get; set; }
    }

    public abstract class Copyable
    {
        internal object MemberwiseCopy()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Stand-in for the licence: no key is ever accepted, so nothing is licensed.
    /// </summary>
    public class License
    {
        public bool IsLicensed => false;

        public void SetLicense(string licenseName)
        {
            throw new InvalidOperationException("The licence '" + licenseName + "' is not accepted.");
        }
    }
}

namespace Aspose.Words.Reporting
{
    internal static class ReportingNamespace
    {
    }
}
