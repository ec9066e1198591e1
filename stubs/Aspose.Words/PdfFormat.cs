// Stand-in for Aspose.Words' page layout and PDF output: the document laid out with
// iTextSharp.LGPLv2.Core (paragraphs in their style's size, weight, alignment and spacing, tables
// with merged cells, pictures, page breaks, a new page for each section), then each page's footer
// stamped with its PAGE and NUMPAGES fields filled in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using iTextSharp.text.pdf;
using T = iTextSharp.text;

namespace Aspose.Words
{
    /// <summary>
    /// Save builds the PDF in memory section by section, recording the page where each section
    /// starts, then reads it back and stamps every page's footer, restarting the page number where
    /// a section sets StartNumber.
    /// </summary>
    internal class PdfFormat
    {
        private static readonly string[] FontFiles =
        {
            "/usr/share/fonts/truetype/wqy/wqy-microhei.ttc",
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "msyh.ttc"),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "simsun.ttc"),
        };

        private static BaseFont _baseFont;
        private Document _doc;
        private T.Document _pdf;

        /// <summary>
        /// Lays the document out; writes the PDF to output unless it is null. Returns the page count.
        /// </summary>
        internal static int Save(Document doc, Stream output)
        {
            PdfFormat f = new PdfFormat { _doc = doc, _pdf = new T.Document() };
            MemoryStream ms = new MemoryStream();
            PdfWriter writer = PdfWriter.GetInstance(f._pdf, ms);
            writer.StrictImageSequence = true;
            List<KeyValuePair<int, Section>> starts = new List<KeyValuePair<int, Section>>();
            bool empty = true;
            foreach (Section s in doc.Sections.List)
            {
                f._pdf.SetPageSize(new T.Rectangle((float)s.PageSetup.PageWidth, (float)s.PageSetup.PageHeight));
                // Every section gets the same fixed PageSetup.MarginX and MarginY margins, whereas
                // Aspose.Words lays each section out with its own margins.
                f._pdf.SetMargins((float)PageSetup.MarginX, (float)PageSetup.MarginX, (float)PageSetup.MarginY, (float)PageSetup.MarginY);
                if (f._pdf.IsOpen())
                    f._pdf.NewPage();
                else
                    f._pdf.Open();
                starts.Add(new KeyValuePair<int, Section>(writer.PageNumber, s));
                f.AddBlocks(s.Body, e => empty = !f._pdf.Add(e) && empty, true);
            }
            if (!f._pdf.IsOpen())
                f._pdf.Open();
            if (empty)
                writer.PageEmpty = false;
            f._pdf.Close();

            PdfReader reader = new PdfReader(ms.ToArray());
            int pages = reader.NumberOfPages;
            if (output == null)
                return pages;
            PdfStamper stamper = new PdfStamper(reader, output);
            int number = 0;
            for (int i = 1; i <= pages; i++)
            {
                int k = starts.FindLastIndex(x => x.Key <= i);
                PageSetup setup = starts[k].Value.PageSetup;
                number = starts[k].Key == i && setup.StartNumber.HasValue ? setup.StartNumber.Value : number + 1;
                // Only the primary footer of the nearest section that has one is drawn; headers
                // and first-page or even-page footers never are, whereas Aspose.Words renders all
                // of them.
                HeaderFooter footer = starts.Take(k + 1).Select(x => x.Value.HeadersFooters[HeaderFooterType.FooterPrimary]).LastOrDefault(h => h != null);
                float y = (float)PageSetup.MarginY / 2;
                foreach (Paragraph p in footer?.Nodes.OfType<Paragraph>() ?? new Paragraph[0])
                {
                    T.Phrase phrase = new T.Phrase();
                    foreach (Run r in p.Nodes.OfType<Run>())
                    {
                        string code = r.FieldCode?.Split(' ')[0].ToUpperInvariant();
                        phrase.Add(new T.Chunk(code == "PAGE" ? number.ToString() : code == "NUMPAGES" ? pages.ToString() : r.Text, f.FontOf(p, r)));
                    }
                    float width = reader.GetPageSize(i).Width, x = (float)PageSetup.MarginX;
                    ParagraphAlignment align = p.ParagraphFormat.Alignment;
                    ColumnText.ShowTextAligned(stamper.GetOverContent(i), f.Align(align), phrase,
                        align == ParagraphAlignment.Center ? width / 2 : align == ParagraphAlignment.Right ? width - x : x, y, 0);
                    y -= phrase.Font.Size * 1.3f;
                }
            }
            stamper.Close();
            return pages;
        }

        private static BaseFont BaseFont
        {
            get
            {
                if (_baseFont == null)
                {
                    string path = FontFiles.FirstOrDefault(File.Exists);
                    _baseFont = path == null ? BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.WINANSI, false)
                        : BaseFont.CreateFont(path.EndsWith(".ttc") ? path + ",0" : path, BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
                }
                return _baseFont;
            }
        }

        /// <summary>
        /// One font (a CJK one when found) at the run's or style's size and weight.
        /// </summary>
        private T.Font FontOf(Paragraph p, Run r)
        {
            Font style = (p.ParagraphFormat.Style ?? _doc.Styles["Normal"]).Font, normal = _doc.Styles["Normal"].Font;
            double size = r?.Font.SizeValue ?? style.SizeValue ?? normal.SizeValue ?? 12;
            bool bold = r?.Font.BoldValue ?? style.BoldValue ?? normal.BoldValue ?? false;
            // Only size and bold reach the PDF: every run uses one face, with no italic,
            // underline, colour or font name, unlike Aspose.Words.
            return new T.Font(BaseFont, (float)size, bold ? T.Font.BOLD : T.Font.NORMAL);
        }

        private int Align(ParagraphAlignment alignment)
        {
            return alignment == ParagraphAlignment.Center ? T.Element.ALIGN_CENTER : alignment == ParagraphAlignment.Right ? T.Element.ALIGN_RIGHT : T.Element.ALIGN_LEFT;
        }

        private void AddBlocks(CompositeNode parent, Action<T.IElement> add, bool top)
        {
            foreach (Node n in parent.Nodes)
            {
                if (n is Table t && t.Nodes.Count > 0)
                    add(TableOf(t));
                else if (n is Paragraph p)
                    AddParagraph(p, add, top);
            }
        }

        private PdfPTable TableOf(Table t)
        {
            double[] widths = t.ColumnWidths();
            PdfPTable table = new PdfPTable(widths.Select(w => (float)w).ToArray());
            table.TotalWidth = (float)Math.Min(widths.Sum(), _pdf.PageSize.Width - 2 * PageSetup.MarginX);
            table.LockedWidth = true;
            table.HorizontalAlignment = T.Element.ALIGN_LEFT;
            foreach (Row row in t.Nodes.OfType<Row>())
            {
                List<MergedCell> cells = row.MergedCells();
                int used = 0;
                for (int i = 0; i < cells.Count; i++)
                {
                    CellVerticalAlignment va = cells[i].Cell.CellFormat.VerticalAlignment;
                    PdfPCell cell = new PdfPCell { Padding = 3, UseAscender = true };
                    cell.Colspan = i == cells.Count - 1 ? Math.Max(cells[i].Span, widths.Length - used) : cells[i].Span;
                    cell.VerticalAlignment = va == CellVerticalAlignment.Center ? T.Element.ALIGN_MIDDLE : va == CellVerticalAlignment.Bottom ? T.Element.ALIGN_BOTTOM : T.Element.ALIGN_TOP;
                    used += cell.Colspan;
                    AddBlocks(cells[i].Cell, cell.AddElement, false);
                    table.AddCell(cell);
                }
                table.CompleteRow();
            }
            return table;
        }

        /// <summary>
        /// A paragraph's text in its look; a picture goes between the text before and after it,
        /// a page break (outside tables) starts a new page. An empty paragraph is a blank line.
        /// </summary>
        private void AddParagraph(Paragraph p, Action<T.IElement> add, bool top)
        {
            ParagraphFormat pf = p.ParagraphFormat;
            T.Paragraph para = null;
            bool any = false;
            Action start = () =>
            {
                para = new T.Paragraph { Alignment = Align(pf.Alignment), SpacingAfter = (float)pf.SpaceAfter };
                para.SetLeading(0, 1.3f);
            };
            Action flush = () =>
            {
                if (para.Count > 0)
                {
                    add(para);
                    any = true;
                }
                start();
            };
            start();
            foreach (Node n in p.Nodes)
            {
                if (n is Run r && r.Text == "\f")
                {
                    if (top)
                    {
                        flush();
                        _pdf.NewPage();
                        any = true;
                    }
                }
                else if (n is Run text)
                    para.Add(new T.Chunk(text.Text, FontOf(p, text)));
                else if (n is Shape s && s.IsImage)
                {
                    flush();
                    T.Image image = T.Image.GetInstance(s.ImageData.ImageBytes);
                    image.ScaleAbsolute((float)s.Width, (float)s.Height);
                    float w = _pdf.PageSize.Width - 2 * (float)PageSetup.MarginX, h = _pdf.PageSize.Height - 2 * (float)PageSetup.MarginY;
                    if (s.Width > w || s.Height > h)
                        image.ScaleToFit(w, h);
                    image.Alignment = Align(pf.Alignment);
                    add(image);
                    any = true;
                }
            }
            if (para.Count == 0 && !any)
                para.Add(new T.Chunk(" ", FontOf(p, null)));
            flush();
        }
    }
}
