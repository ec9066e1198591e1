// Stand-in for Aspose.Words' .docx reading and writing: the document model to and from
// WordprocessingML (styles, paragraphs, runs, fields, page breaks, tables, inline pictures,
// sections with page size, start number and footer), packaged by DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

namespace Aspose.Words
{
    internal class DocxFormat
    {
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly XNamespace WP = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private static readonly XNamespace PIC = "http://schemas.openxmlformats.org/drawingml/2006/picture";
        private const double Emu = 12700;

        private Document _doc;
        private MainDocumentPart _main;
        private OpenXmlPart _part;
        private readonly Dictionary<Style, string> _ids = new Dictionary<Style, string>();
        private readonly Dictionary<string, Style> _styles = new Dictionary<string, Style>();
        private int _pictures;

        internal static void Save(Document doc, string fileName)
        {
            using (WordprocessingDocument package = WordprocessingDocument.Create(fileName, WordprocessingDocumentType.Document))
            {
                DocxFormat f = new DocxFormat { _doc = doc, _main = package.AddMainDocumentPart() };
                foreach (Style s in doc.Styles.List)
                {
                    string id = Regex.Replace(s.Name, "[^A-Za-z0-9]", "");
                    f._ids[s] = id.Length == 0 || f._ids.ContainsValue(id) ? "S" + f._ids.Count : id;
                }
                // Every style is written as a paragraph style here, whereas Aspose.Words saves
                // character, table and list styles as their own types.
                Write(f._main.AddNewPart<StyleDefinitionsPart>(), new XElement(W + "styles", doc.Styles.List.Select(f.StyleXml)));
                XElement body = new XElement(W + "body");
                List<Section> sections = doc.Sections.List;
                foreach (Section s in sections)
                {
                    body.Add(s.Body.Nodes.Select(f.BlockXml));
                    XElement sectPr = f.SectPrXml(s);
                    if (s == sections.Last())
                    {
                        body.Add(sectPr);
                        continue;
                    }
                    // The section break is stored on the section's last paragraph when there is
                    // one. Otherwise an empty paragraph is added to carry it, as WordprocessingML
                    // requires.
                    XElement last = s.Body.Nodes.LastOrDefault() is Paragraph ? body.Elements().Last() : null;
                    if (last == null)
                        body.Add(last = new XElement(W + "p", new XElement(W + "pPr")));
                    last.Element(W + "pPr").Add(sectPr);
                }
                Write(f._main, new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W), new XAttribute(XNamespace.Xmlns + "r", R),
                    new XAttribute(XNamespace.Xmlns + "wp", WP), new XAttribute(XNamespace.Xmlns + "a", A), new XAttribute(XNamespace.Xmlns + "pic", PIC), body));
            }
        }

        private static void Write(OpenXmlPart part, XElement root)
        {
            using (Stream s = part.GetStream(FileMode.Create))
                new XDocument(root).Save(s);
        }

        private static XAttribute Val(object value)
        {
            return new XAttribute(W + "val", value);
        }

        private static int Twips(double points)
        {
            return (int)Math.Round(points * 20);
        }

        private XElement StyleXml(Style s)
        {
            return new XElement(W + "style", new XAttribute(W + "type", "paragraph"), new XAttribute(W + "styleId", _ids[s]),
                s.Name == "Normal" ? new XAttribute(W + "default", "1") : null,
                new XElement(W + "name", Val(s.Name)), PPrXml(s.ParagraphFormat), RPrXml(s.Font));
        }

        private XElement PPrXml(ParagraphFormat f)
        {
            return new XElement(W + "pPr",
                f.Style != null && f.Style.Name != "Normal" && _ids.ContainsKey(f.Style) ? new XElement(W + "pStyle", Val(_ids[f.Style])) : null,
                f.KeepWithNextValue.HasValue ? new XElement(W + "keepNext", Val(f.KeepWithNextValue.Value ? 1 : 0)) : null,
                f.SpaceAfterValue.HasValue ? new XElement(W + "spacing", new XAttribute(W + "after", Twips(f.SpaceAfterValue.Value))) : null,
                f.AlignmentValue.HasValue ? new XElement(W + "jc", Val(f.AlignmentValue.Value.ToString().ToLowerInvariant())) : null,
                f.OutlineLevelValue.HasValue ? new XElement(W + "outlineLvl", Val((int)f.OutlineLevelValue.Value)) : null);
        }

        private static XElement RPrXml(Font f)
        {
            return new XElement(W + "rPr",
                f.NameValue != null ? new XElement(W + "rFonts", new[] { "ascii", "hAnsi", "eastAsia" }.Select(a => new XAttribute(W + a, f.NameValue))) : null,
                f.BoldValue.HasValue ? new XElement(W + "b", Val(f.BoldValue.Value ? 1 : 0)) : null,
                f.SizeValue.HasValue ? new XElement(W + "sz", Val((int)Math.Round(f.SizeValue.Value * 2))) : null);
        }

        private XElement BlockXml(Node node)
        {
            if (node is Table t)
                return TableXml(t);
            Paragraph p = node as Paragraph;
            return p == null ? null : new XElement(W + "p", PPrXml(p.ParagraphFormat), p.Nodes.Select(InlineXml));
        }

        private XElement InlineXml(Node node)
        {
            if (node is Shape s && s.IsImage)
                return DrawingXml(s);
            Run r = node as Run;
            if (r == null)
                return null;
            // Only a run whose whole text is "\f" becomes a page break. Aspose.Words turns every
            // page-break and line-break character inside a run's text into a break.
            XElement run = new XElement(W + "r", RPrXml(r.Font), r.Text == "\f" ? new XElement(W + "br", new XAttribute(W + "type", "page"))
                : new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), r.Text));
            // A field is a single Run with FieldCode here, written as fldSimple. Aspose.Words
            // models fields as FieldStart, FieldSeparator and FieldEnd nodes.
            return r.FieldCode == null ? run : new XElement(W + "fldSimple", new XAttribute(W + "instr", " " + r.FieldCode + " "), run);
        }

        private XElement DrawingXml(Shape s)
        {
            byte[] b = s.ImageData.ImageBytes;
            ImagePart part = _main.AddImagePart(b[0] == 0xFF ? ImagePartType.Jpeg : b[0] == 'G' ? ImagePartType.Gif : b[0] == 'B' ? ImagePartType.Bmp : ImagePartType.Png);
            using (MemoryStream ms = new MemoryStream(b))
                part.FeedData(ms);
            int id = ++_pictures;
            XAttribute[] size = { new XAttribute("cx", (long)(s.Width * Emu)), new XAttribute("cy", (long)(s.Height * Emu)) };
            return new XElement(W + "r", new XElement(W + "drawing", new XElement(WP + "inline",
                new XElement(WP + "extent", size), new XElement(WP + "docPr", new XAttribute("id", id), new XAttribute("name", "Picture " + id)),
                new XElement(A + "graphic", new XElement(A + "graphicData", new XAttribute("uri", PIC.NamespaceName), new XElement(PIC + "pic",
                    new XElement(PIC + "nvPicPr", new XElement(PIC + "cNvPr", new XAttribute("id", id), new XAttribute("name", "image" + id)), new XElement(PIC + "cNvPicPr")),
                    new XElement(PIC + "blipFill", new XElement(A + "blip", new XAttribute(R + "embed", _main.GetIdOfPart(part))), new XElement(A + "stretch", new XElement(A + "fillRect"))),
                    new XElement(PIC + "spPr", new XElement(A + "xfrm", new XElement(A + "off", new XAttribute("x", 0), new XAttribute("y", 0)), new XElement(A + "ext", size)),
                        new XElement(A + "prstGeom", new XAttribute("prst", "rect"), new XElement(A + "avLst")))))))));
        }

        private XElement TableXml(Table t)
        {
            // Every table gets single borders on all sides, auto width and fixed layout, whatever
            // its own formatting says. Aspose.Words saves each table's actual borders and layout.
            return new XElement(W + "tbl",
                new XElement(W + "tblPr", new XElement(W + "tblW", new XAttribute(W + "w", 0), new XAttribute(W + "type", "auto")),
                    new XElement(W + "tblBorders", new[] { "top", "left", "bottom", "right", "insideH", "insideV" }.Select(b =>
                        new XElement(W + b, Val("single"), new XAttribute(W + "sz", 4), new XAttribute(W + "space", 0), new XAttribute(W + "color", "auto")))),
                    new XElement(W + "tblLayout", new XAttribute(W + "type", "fixed"))),
                new XElement(W + "tblGrid", t.ColumnWidths().Select(w => new XElement(W + "gridCol", new XAttribute(W + "w", Twips(w))))),
                t.Nodes.OfType<Row>().Select(row => new XElement(W + "tr", row.MergedCells().Select(c => new XElement(W + "tc",
                    new XElement(W + "tcPr", new XElement(W + "tcW", new XAttribute(W + "w", Twips(c.Width)), new XAttribute(W + "type", "dxa")),
                        c.Span > 1 ? new XElement(W + "gridSpan", Val(c.Span)) : null,
                        new XElement(W + "vAlign", Val(c.Cell.CellFormat.VerticalAlignment.ToString().ToLowerInvariant()))),
                    c.Cell.Nodes.Select(BlockXml), c.Cell.Nodes.LastOrDefault() is Paragraph ? null : new XElement(W + "p"))))));
        }

        private XElement SectPrXml(Section s)
        {
            // Only the primary footer is written. Headers and first-page or even-page footers are
            // dropped, while Aspose.Words saves all of them.
            HeaderFooter footer = s.HeadersFooters[HeaderFooterType.FooterPrimary];
            XElement reference = null;
            if (footer != null)
            {
                FooterPart part = _main.AddNewPart<FooterPart>();
                Write(part, new XElement(W + "ftr", new XAttribute(XNamespace.Xmlns + "w", W), footer.Nodes.Select(BlockXml)));
                reference = new XElement(W + "footerReference", new XAttribute(W + "type", "default"), new XAttribute(R + "id", _main.GetIdOfPart(part)));
            }
            PageSetup ps = s.PageSetup;
            return new XElement(W + "sectPr", reference,
                new XElement(W + "pgSz", new XAttribute(W + "w", Twips(ps.PageWidth)), new XAttribute(W + "h", Twips(ps.PageHeight))),
                new XElement(W + "pgMar", new XAttribute(W + "top", Twips(PageSetup.MarginY)), new XAttribute(W + "right", Twips(PageSetup.MarginX)),
                    new XAttribute(W + "bottom", Twips(PageSetup.MarginY)), new XAttribute(W + "left", Twips(PageSetup.MarginX)),
                    new XAttribute(W + "header", 720), new XAttribute(W + "footer", 720), new XAttribute(W + "gutter", 0)),
                ps.StartNumber.HasValue ? new XElement(W + "pgNumType", new XAttribute(W + "start", ps.StartNumber.Value)) : null);
        }

        internal static void Load(Document doc, string fileName)
        {
            using (WordprocessingDocument package = WordprocessingDocument.Open(fileName, false))
            {
                DocxFormat f = new DocxFormat { _doc = doc, _main = package.MainDocumentPart, _part = package.MainDocumentPart };
                // Only paragraph styles are read in this stub. Aspose.Words loads every style
                // type.
                foreach (XElement st in Read(f._main.StyleDefinitionsPart)?.Elements(W + "style").Where(e => (string)e.Attribute(W + "type") == "paragraph") ?? new XElement[0])
                {
                    string name = ValOf(st.Element(W + "name")) ?? (string)st.Attribute(W + "styleId");
                    Style style = (string)st.Attribute(W + "default") == "1" ? doc.Styles["Normal"] : doc.Styles[name] ?? doc.Styles.Add(StyleType.Paragraph, name);
                    ReadPPr(style.ParagraphFormat, st.Element(W + "pPr"));
                    ReadRPr(style.Font, st.Element(W + "rPr"));
                    f._styles[(string)st.Attribute(W + "styleId")] = style;
                }
                Section section = doc.Add(new Section());
                foreach (XElement e in Read(f._main).Element(W + "body").Elements())
                {
                    XElement sectPr = e.Name == W + "sectPr" ? e : e.Element(W + "pPr")?.Element(W + "sectPr");
                    if (e != sectPr)
                        f.AddBlock(section.Body, e);
                    if (sectPr != null)
                    {
                        f.ReadSectPr(section, sectPr);
                        if (e != sectPr)
                            section = doc.Add(new Section());
                    }
                }
            }
        }

        private static XElement Read(OpenXmlPart part)
        {
            if (part == null)
                return null;
            using (Stream s = part.GetStream())
                return XDocument.Load(s).Root;
        }

        private static string ValOf(XElement e)
        {
            return (string)e?.Attribute(W + "val");
        }

        private static bool On(XElement e)
        {
            return e != null && !new[] { "0", "false", "off" }.Contains(ValOf(e));
        }

        private static void ReadPPr(ParagraphFormat f, XElement pPr)
        {
            string jc = ValOf(pPr?.Element(W + "jc"));
            if (jc != null)
                f.AlignmentValue = jc == "center" ? ParagraphAlignment.Center : jc == "right" || jc == "end" ? ParagraphAlignment.Right : ParagraphAlignment.Left;
            string after = (string)pPr?.Element(W + "spacing")?.Attribute(W + "after");
            if (after != null)
                f.SpaceAfterValue = int.Parse(after) / 20.0;
            if (pPr?.Element(W + "keepNext") != null)
                f.KeepWithNextValue = On(pPr.Element(W + "keepNext"));
            string level = ValOf(pPr?.Element(W + "outlineLvl"));
            if (level != null)
                f.OutlineLevelValue = (OutlineLevel)Math.Min(int.Parse(level), 9);
        }

        private static void ReadRPr(Font f, XElement rPr)
        {
            XElement fonts = rPr?.Element(W + "rFonts");
            f.NameValue = (string)fonts?.Attribute(W + "eastAsia") ?? (string)fonts?.Attribute(W + "ascii") ?? f.NameValue;
            if (rPr?.Element(W + "b") != null)
                f.BoldValue = On(rPr.Element(W + "b"));
            string size = ValOf(rPr?.Element(W + "sz"));
            if (size != null)
                f.SizeValue = int.Parse(size) / 2.0;
        }

        private void AddBlock(CompositeNode parent, XElement e)
        {
            // Block elements other than paragraphs, tables and content controls are skipped here.
            // Aspose.Words loads them.
            if (e.Name == W + "p")
                parent.Add(ReadParagraph(e));
            else if (e.Name == W + "tbl")
                parent.Add(ReadTable(e));
            else if (e.Name == W + "sdt")
                foreach (XElement c in e.Element(W + "sdtContent")?.Elements() ?? new XElement[0])
                    AddBlock(parent, c);
        }

        private Paragraph ReadParagraph(XElement p)
        {
            Paragraph para = new Paragraph();
            XElement pPr = p.Element(W + "pPr");
            string id = ValOf(pPr?.Element(W + "pStyle"));
            para.ParagraphFormat.Style = id != null && _styles.ContainsKey(id) ? _styles[id] : _doc.Styles["Normal"];
            ReadPPr(para.ParagraphFormat, pPr);
            string code = null;
            bool result = false;
            foreach (XElement r in p.Descendants().Where(e => e.Name == W + "fldSimple" || e.Name == W + "r" && e.Parent.Name != W + "fldSimple"))
            {
                if (r.Name == W + "fldSimple")
                {
                    para.Add(new Run { FieldCode = ((string)r.Attribute(W + "instr")).Trim(), Text = string.Concat(r.Descendants(W + "t").Select(t => t.Value)) });
                    continue;
                }
                foreach (XElement c in r.Elements())
                {
                    string kind = c.Name.LocalName, type = (string)c.Attribute(W + "fldCharType");
                    if (type == "begin")
                        code = "";
                    else if (kind == "instrText" && code != null)
                        code += c.Value;
                    else if ((type == "separate" || type == "end") && code != null)
                    {
                        para.Add(new Run { FieldCode = code.Trim() });
                        code = null;
                        result = type == "separate";
                    }
                    else if (type == "end")
                        result = false;
                    else if (result || code != null)
                        continue;
                    else if (kind == "t" || kind == "tab" || kind == "br")
                    {
                        // A plain w:br becomes "\n" here. Aspose.Words gives a line break as "\v"
                        // (ControlChar.LineBreak).
                        Run run = para.Add(new Run { Text = kind == "t" ? c.Value : kind == "tab" ? "\t" : (string)c.Attribute(W + "type") == "page" ? "\f" : "\n" });
                        ReadRPr(run.Font, r.Element(W + "rPr"));
                    }
                    else if (kind == "drawing" && c.Descendants(A + "blip").FirstOrDefault()?.Attribute(R + "embed") is XAttribute embed)
                    {
                        XElement extent = c.Descendants(WP + "extent").First();
                        Shape shape = para.Add(new Shape { Width = (long)extent.Attribute("cx") / Emu, Height = (long)extent.Attribute("cy") / Emu });
                        using (Stream s = _part.GetPartById(embed.Value).GetStream())
                            shape.ImageData.SetImage(s);
                    }
                }
            }
            return para;
        }

        private Table ReadTable(XElement tbl)
        {
            Table table = new Table();
            foreach (XElement tr in tbl.Elements(W + "tr"))
            {
                Row row = table.Add(new Row());
                foreach (XElement tc in tr.Elements(W + "tc"))
                {
                    XElement tcPr = tc.Element(W + "tcPr"), tcW = tcPr?.Element(W + "tcW");
                    int span = int.Parse(ValOf(tcPr?.Element(W + "gridSpan")) ?? "1");
                    double width = (string)tcW?.Attribute(W + "type") == "dxa" ? (int)tcW.Attribute(W + "w") / 20.0 / span : 0;
                    string align = ValOf(tcPr?.Element(W + "vAlign"));
                    Cell cell = row.Add(new Cell());
                    cell.CellFormat.Width = width;
                    cell.CellFormat.VerticalAlignment = align == "center" ? CellVerticalAlignment.Center : align == "bottom" ? CellVerticalAlignment.Bottom : CellVerticalAlignment.Top;
                    foreach (XElement e in tc.Elements())
                        AddBlock(cell, e);
                    if (span > 1)
                        cell.CellFormat.HorizontalMerge = CellMerge.First;
                    // Horizontal spans become merged cells, but vertical merges (vMerge) are
                    // ignored. Aspose.Words keeps them as CellFormat.VerticalMerge.
                    for (int i = 1; i < span; i++)
                        row.Add(new Cell()).CellFormat = new CellFormat { Width = width, HorizontalMerge = CellMerge.Previous };
                }
            }
            return table;
        }

        private void ReadSectPr(Section section, XElement sectPr)
        {
            // Margins and headers are not read from sectPr. Aspose.Words loads both.
            XElement size = sectPr.Element(W + "pgSz");
            if (size != null)
            {
                section.PageSetup.PageWidth = (int)size.Attribute(W + "w") / 20.0;
                section.PageSetup.PageHeight = (int)size.Attribute(W + "h") / 20.0;
            }
            section.PageSetup.StartNumber = (int?)sectPr.Element(W + "pgNumType")?.Attribute(W + "start");
            string id = (string)sectPr.Elements(W + "footerReference").FirstOrDefault(e => (string)e.Attribute(W + "type") == "default")?.Attribute(R + "id");
            if (id == null)
                return;
            _part = _main.GetPartById(id);
            HeaderFooter footer = section.Add(new HeaderFooter(HeaderFooterType.FooterPrimary));
            foreach (XElement e in Read(_part).Elements())
                AddBlock(footer, e);
            _part = _main;
        }
    }
}
