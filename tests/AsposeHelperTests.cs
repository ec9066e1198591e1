/*
 * Exercises the AsposeHelper Word helper end to end. Each test builds documents through
 * CreateDocument and a DocumentBuilder, calls the helper, and reads the result back through the
 * node tree. For page footers it instead renders to PDF and extracts the text with the external
 * pdftotext tool. Every instance gets its own temporary directory, created in the constructor and
 * removed with its contents on Dispose, so files such as template.docx or att.docx are reread
 * later in the same test but never shared between tests. Picture makes repeatable PNG inputs, and
 * Text and Texts flatten nodes to plain strings for comparison.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using Comm.Library.AsposeHelper;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The Word-document helper Comm.Library.AsposeHelper on the Aspose.Words stand-in.
    /// </summary>
    public class AsposeHelperTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance; xUnit creates one instance per test, so each test writes into
        /// its own folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "aspose-tests-" + Guid.NewGuid().ToString("N"));

        public AsposeHelperTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // Recursive, so the documents, PDFs and pictures a test leaves behind are removed with
            // the folder.
            Directory.Delete(_dir, true);
        }

        private string PathOf(string name)
        {
            return Path.Combine(_dir, name);
        }

        private static string Text(CompositeNode node)
        {
            // Joins the text of every Run below the node in document order with no separator, so
            // paragraphs and cells run together, e.g. "Heading" then "Body" read as "HeadingBody".
            return string.Concat(node.GetChildNodes(NodeType.Run, true).Cast<Run>().Select(r => r.Text));
        }

        private static string[] Texts(CompositeNode node, NodeType type)
        {
            // Returns one string per descendant of the given type, in document order; the cast
            // requires a composite node type such as Cell, Row or Paragraph.
            return node.GetChildNodes(type, true).Cast<CompositeNode>().Select(Text).ToArray();
        }

        private static string PdfText(string pdf)
        {
            // Passing "-" as the output file makes pdftotext write the text to standard output;
            // the tests need pdftotext on the PATH, otherwise Process.Start throws.
            ProcessStartInfo info = new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
            using (Process p = Process.Start(info))
            {
                // Reading to the end before WaitForExit keeps a large output from filling the pipe
                // and blocking the child process.
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return text;
            }
        }

        /// <summary>
        /// A picture of coloured noise, saved as PNG.
        /// </summary>
        private string Picture(string name, int width, int height)
        {
            // Seeded with the width, so two pictures of the same width get the same pixels on
            // every run.
            Random random = new Random(width);
            using (Bitmap bmp = new Bitmap(width, height))
            {
                // Red is random per pixel while green rises with x and blue with y, e.g. at x =
                // 540 of 1080 green is (540 * 255) / 1080 = 127 after integer division.
                for (int x = 0; x < width; x++)
                    for (int y = 0; y < height; y++)
                        bmp.SetPixel(x, y, Color.FromArgb(random.Next(256), (x * 255) / width, (y * 255) / height));
                bmp.Save(PathOf(name), ImageFormat.Png);
            }
            return PathOf(name);
        }

        [Fact]
        public void CreatedDocumentsHaveTheStylesAndAPageNumberFooter()
        {
            // On success the out message equals MSG_OK, and the new document already carries the
            // helper's named styles checked below.
            Document doc = AsposeHelper.CreateDocument(out string msg);
            Assert.Equal(AsposeHelper.MSG_OK, msg);
            Assert.Equal(OutlineLevel.Level3, doc.Styles[AsposeHelper.STYLE_LEVEL3].ParagraphFormat.OutlineLevel);
            Assert.True(doc.Styles[AsposeHelper.STYLE_TABLE_HEADER_CENTER].Font.Bold);
            DocumentBuilder builder = new DocumentBuilder(doc);
            // 3 is the number the first page shows; SetPage is expected to return true and to
            // place a page/total footer.
            Assert.True(AsposeHelper.SetPage(doc, builder, 3));
            builder.MoveToDocumentEnd();
            builder.Writeln("first page");
            builder.InsertBreak(BreakType.PageBreak);
            builder.Writeln("second page");
            doc.Save(PathOf("template.docx"));

            // Reopening through the path overload checks that the styles and footer survive a
            // save; the explicit page break makes two pages, so the footers read 3/2 and 4/2.
            Document template = AsposeHelper.CreateDocument(PathOf("template.docx"), out msg);
            Assert.Equal(AsposeHelper.MSG_OK, msg);
            Assert.Equal(2, template.PageCount);
            template.Save(PathOf("template.pdf"), SaveFormat.Pdf);
            string text = PdfText(PathOf("template.pdf"));
            // Numbering starts at the given number; NUMPAGES is the page count.
            Assert.Contains("3/2", text);
            Assert.Contains("4/2", text);
            // A path that does not exist yields null and a message other than MSG_OK rather than
            // an exception.
            Assert.Null(AsposeHelper.CreateDocument(PathOf("missing.docx"), out msg));
            Assert.NotEqual(AsposeHelper.MSG_OK, msg);
        }

        [Fact]
        public void WritesStyledTextAndTheThreeKindsOfTable()
        {
            Document doc = AsposeHelper.CreateDocument(out string msg);
            DocumentBuilder builder = new DocumentBuilder(doc);
            AsposeHelper.InsertTextToDoc(doc, builder, AsposeHelper.STYLE_LEVEL1, "Title");
            // Three columns, each with CellWidth 100 and STYLE_TABLE_CELL_RIGHT; the same list
            // sets the columns of the first, third and fourth tables.
            List<UCellStyle> cells = Enumerable.Range(0, 3).Select(i => new UCellStyle { CellWidth = 100, CellStyle = AsposeHelper.STYLE_TABLE_CELL_RIGHT }).ToList();
            List<string> headers = new List<string> { "A", "B", "C" };
            // Header-plus-rows overload: one header row from headers and one row per inner list;
            // the null middle value is expected to come out as an empty cell.
            AsposeHelper.InsertTableToDoc(doc, builder, null, cells, headers, new List<List<string>> { new List<string> { "1", null, "3" } });
            UCellStyle left = new UCellStyle { CellWidth = 80, CellStyle = AsposeHelper.STYLE_TABLE_HEADER_LEFT };
            // Dictionary overload: each pair becomes one row holding the key and the value, styled
            // with the two UCellStyle arguments.
            AsposeHelper.InsertTableToDoc(doc, builder, left, left, new Dictionary<string, string> { { "key", "value" } });
            List<TableWithDetailData> data = new List<TableWithDetailData>();
            foreach (string n in new[] { "1", "2" })
            {
                // Each main row carries one detail entry whose values are expected to end up
                // joined in a single merged cell.
                TableWithDetailData row = new TableWithDetailData { MainRowData = new List<string> { n, "x" + n, "y" + n } };
                row.ListDetails.Add(new DetailDataModel { DetailText = "detail" + n, DetailData = new List<string> { "a", "b" } });
                data.Add(row);
            }
            // Main/detail overload with headers: a header row, then each main row followed by a
            // row for its detail.
            AsposeHelper.InsertTableToDoc(doc, builder, null, cells, left, left, headers, data);
            // without headers: the main and detail rows alone
            AsposeHelper.InsertTableToDoc(doc, builder, null, cells, left, left, null, data);

            // Index 0 is the title because InsertTextToDoc wrote the first content into the new
            // document.
            Paragraph title = (Paragraph)doc.GetChildNodes(NodeType.Paragraph, true)[0];
            Assert.Equal("Title", Text(title));
            Assert.Equal(AsposeHelper.STYLE_LEVEL1, title.ParagraphFormat.Style.Name);
            Table[] tables = doc.GetChildNodes(NodeType.Table, true).Cast<Table>().ToArray();
            Assert.Equal(4, tables.Length);
            Assert.Equal(new[] { "A", "B", "C", "1", "", "3" }, Texts(tables[0], NodeType.Cell));
            Cell header = (Cell)tables[0].GetChildNodes(NodeType.Cell, true)[0];
            // The header cell is expected at 595.3 / 3 points, about 198.433, not at the CellWidth
            // of 100 given in cells, so header widths do not come from UCellStyle.
            Assert.Equal(595.3 / 3, header.CellFormat.Width, 3);
            // Header paragraphs get STYLE_TABLE_HEADER_LEFT even though every UCellStyle in cells
            // names STYLE_TABLE_CELL_RIGHT.
            Assert.Equal(AsposeHelper.STYLE_TABLE_HEADER_LEFT, ((Paragraph)header.GetChildNodes(NodeType.Paragraph, true)[0]).ParagraphFormat.Style.Name);
            // Paragraph 5 is the sixth cell: after three header cells come "1", "" and "3", so
            // this is the cell holding "3".
            Paragraph cell = (Paragraph)tables[0].GetChildNodes(NodeType.Paragraph, true)[5];
            Assert.Equal(AsposeHelper.STYLE_TABLE_CELL_RIGHT, cell.ParagraphFormat.Style.Name);
            Assert.Equal(new[] { "key", "value" }, Texts(tables[1], NodeType.Cell));

            // Header, then each main row followed by its detail row: caption, merged values.
            Row[] rows = tables[2].GetChildNodes(NodeType.Row, false).Cast<Row>().ToArray();
            // With false only the table's own rows count; five means one header row plus a main
            // row and a detail row for each of the two entries, so rows[3] and rows[4] belong to
            // entry "2".
            Assert.Equal(5, rows.Length);
            Assert.Equal(new[] { "2", "x2", "y2" }, Texts(rows[3], NodeType.Cell));
            Assert.All(rows[3].GetChildNodes(NodeType.Cell, false).Cast<Cell>(), c => Assert.Equal(CellMerge.None, c.CellFormat.HorizontalMerge));
            Cell[] detail = rows[4].GetChildNodes(NodeType.Cell, false).Cast<Cell>().ToArray();
            // The caption cell stays unmerged while the last two columns merge into one cell
            // holding the detail values.
            Assert.Equal(new[] { CellMerge.None, CellMerge.First, CellMerge.Previous }, detail.Select(c => c.CellFormat.HorizontalMerge).ToArray());
            Assert.Equal("detail2", Text(detail[0]));
            // Each detail value is followed by a semicolon, so ["a", "b"] reads "a;b;".
            Assert.Equal("a;b;", Text(detail[1]));
            // Without headers only the four main and detail rows remain.
            Assert.Equal(4, tables[3].GetChildNodes(NodeType.Row, false).Count);
        }

        [Fact]
        public void RestylesHeadingsMergesSectionsAndRemovesHeadings()
        {
            Document doc = AsposeHelper.CreateDocument(out string msg);
            DocumentBuilder builder = new DocumentBuilder(doc);
            // This heading is marked only by outline level, not by a helper style, so
            // ReplaceDocumentStyle must map level 2 to STYLE_LEVEL2 while the body text stays in
            // Normal.
            builder.ParagraphFormat.OutlineLevel = OutlineLevel.Level2;
            builder.Writeln("Heading");
            builder.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            builder.Writeln("Body");
            AsposeHelper.ReplaceDocumentStyle(doc);
            Paragraph[] paragraphs = doc.GetChildNodes(NodeType.Paragraph, true).Cast<Paragraph>().ToArray();
            Assert.Equal(AsposeHelper.STYLE_LEVEL2, paragraphs[0].ParagraphFormat.Style.Name);
            Assert.Equal("Normal", paragraphs[1].ParagraphFormat.Style.Name);

            Document other = AsposeHelper.CreateDocument(out msg);
            DocumentBuilder ob = new DocumentBuilder(other);
            AsposeHelper.InsertTextToDoc(other, ob, AsposeHelper.STYLE_LEVEL5, "Other heading");
            AsposeHelper.InsertTextToDoc(other, ob, AsposeHelper.STYLE_LEVEL6, "Sub heading");
            AsposeHelper.InsertTextToDoc(other, ob, AsposeHelper.STYLE_CONTENT, "Other body");
            // UseDestinationStyles keeps doc's own style definitions, and appending adds the other
            // document as a second section.
            doc.AppendDocument(other, ImportFormatMode.UseDestinationStyles);
            Assert.Equal(2, doc.Sections.Count);
            // CombinedSection returns true and folds both sections into one while keeping the text
            // order checked next.
            Assert.True(AsposeHelper.CombinedSection(doc));
            Assert.Equal(1, doc.Sections.Count);
            Assert.Equal("HeadingBodyOther headingSub headingOther body", Text(doc));

            // A level removes the headings of that level alone; -1 removes the headings of every
            // level, one after another too, and keeps the body text.
            AsposeHelper.RemoveDocumnetLevelTitle(doc, (int)OutlineLevel.Level2);
            // Only "Heading" had level 2; the headings written with STYLE_LEVEL5 and STYLE_LEVEL6
            // remain.
            Assert.Equal("BodyOther headingSub headingOther body", Text(doc));
            AsposeHelper.RemoveDocumnetLevelTitle(doc, -1);
            Assert.Equal("BodyOther body", Text(doc));
        }

        [Fact]
        public void AppendsPicturesAndDocumentsWithTitlesAndCountsAppendedPages()
        {
            // At 1080x400 the photo is wider than the 540x800 canvas, so it exercises the fitting
            // asserted below.
            string photo = Picture("photo.png", 1080, 400);
            Document att = AsposeHelper.CreateDocument(out string msg);
            DocumentBuilder ab = new DocumentBuilder(att);
            // The attachment's own level-1 heading is expected to be gone after appending, while
            // its body text stays.
            AsposeHelper.InsertTextToDoc(att, ab, AsposeHelper.STYLE_LEVEL1, "Own heading");
            AsposeHelper.InsertTextToDoc(att, ab, AsposeHelper.STYLE_CONTENT, "Attachment body");
            // Full-page pictures keep their place: text, picture, text, break, picture are four pages.
            ab.InsertImage(Image.FromFile(Picture("tall.png", 553, 930)));
            AsposeHelper.InsertTextToDoc(att, ab, AsposeHelper.STYLE_CONTENT, "Attachment end");
            ab.InsertBreak(BreakType.PageBreak);
            ab.InsertImage(Image.FromFile(PathOf("tall.png")));
            // Saved to disk because AppendDocOrPicture and AppendDocumentByPath take file paths.
            att.Save(PathOf("att.docx"));

            Document doc = AsposeHelper.CreateDocument(out msg);
            DocumentBuilder builder = new DocumentBuilder(doc);
            // Keys are titles with a "-number" suffix and values are the files to append. Each
            // title is expected once in STYLE_LEVEL2 without its suffix, with pictures inserted as
            // shapes and documents merged with their content.
            AsposeHelper.AppendDocOrPicture(doc, builder, new Dictionary<string, List<string>>
            {
                { "Photo-1", new List<string> { photo } },
                { "Attachment-2", new List<string> { PathOf("att.docx") } },
            }, true, AsposeHelper.STYLE_LEVEL2, true, -1);

            // Titles are found by their style; Trim('\f') drops a page-break character the title
            // paragraph may carry.
            string[] titles = doc.GetChildNodes(NodeType.Paragraph, true).Cast<Paragraph>()
                .Where(p => p.ParagraphFormat.Style?.Name == AsposeHelper.STYLE_LEVEL2).Select(p => Text(p).Trim('\f')).ToArray();
            Assert.Equal(new[] { "Photo", "Attachment" }, titles);
            Assert.Contains("Attachment body", Text(doc));
            Assert.DoesNotContain("Own heading", Text(doc));
            // Three shapes: the photo plus the two tall pictures inside the attachment.
            Shape[] shapes = doc.GetChildNodes(NodeType.Shape, true).Cast<Shape>().ToArray();
            Assert.Equal(3, shapes.Length);
            // The photo is fitted on a 540x800 canvas; the tall picture is capped at 600 points.
            Assert.Equal(540 * 0.75, shapes[0].Width, 3);
            Assert.Equal(600, shapes[1].Height);

            // Counted before the call so the next assertion can check that the attachment arrives
            // as exactly one new section.
            int sections = doc.Sections.Count;
            // The return value is the number of pages appended: four, as laid out when the
            // attachment was built.
            Assert.Equal(4, AsposeHelper.AppendDocumentByPath(doc, PathOf("att.docx")));
            Assert.Equal(sections + 1, doc.Sections.Count);
            // A missing file appends nothing and reports 0 pages instead of throwing.
            Assert.Equal(0, AsposeHelper.AppendDocumentByPath(doc, PathOf("missing.docx")));
        }

        [Fact]
        public void AppendsHtmlDocumentsIntoOnePdfWithPageNumbers()
        {
            // The entity checks that HTML is decoded, so the PDF shows a plain ampersand.
            File.WriteAllText(PathOf("a.html"), "<html><head><title>T</title></head><body><h1>Notice</h1><p>First &amp; only</p></body></html>");
            File.WriteAllText(PathOf("b.html"), "<p>Second file</p>");
            // The missing middle path is expected to be skipped without failing the merge of the
            // other two.
            List<string> paths = new List<string> { PathOf("a.html"), PathOf("missing.html"), PathOf("b.html") };
            Assert.True(AsposeHelper.AppendHtmlDocAndConvertPDF(paths, PathOf("out.pdf")));
            string text = PdfText(PathOf("out.pdf"));
            Assert.Contains("Notice", text);
            Assert.Contains("First & only", text);
            Assert.Contains("Second file", text);
            // "1/1" is the page/total footer on the single page of the merged output.
            Assert.Contains("1/1", text);
            // A target folder that does not exist makes the save fail, which is reported as false.
            Assert.False(AsposeHelper.AppendHtmlDocAndConvertPDF(paths, PathOf("no/such/dir/out.pdf")));
        }

        [Fact]
        public void CompressesImagesToSmallerJpegsAndZoomsPictures()
        {
            string png = Picture("noise.png", 400, 300);
            // Converts the noise PNG to JPEG; a first byte of 0xFF starts the JPEG start-of-image
            // marker, and the smaller size shows the recompression took effect.
            Assert.True(AsposeHelper.CompressImage(png, PathOf("small.jpg"), 30));
            byte[] jpeg = File.ReadAllBytes(PathOf("small.jpg"));
            Assert.Equal(0xFF, jpeg[0]);
            Assert.True(jpeg.Length < new FileInfo(png).Length);
            // A missing source file returns false.
            Assert.False(AsposeHelper.CompressImage(PathOf("missing.png"), PathOf("x.jpg"), 30));

            Document doc = AsposeHelper.CreateDocument(out string msg);
            new DocumentBuilder(doc).InsertImage(Image.FromFile(png));
            doc.Save(PathOf("pictures.docx"));
            // Rewrites every picture in the saved document; the original bytes come from the
            // in-memory document, which still holds the PNG.
            Assert.True(AsposeHelper.CompressImageInDocument(PathOf("pictures.docx"), PathOf("compressed.docx"), 30));
            byte[] before = ((Shape)doc.GetChildNodes(NodeType.Shape, true)[0]).ImageData.ImageBytes;
            byte[] after = ((Shape)new Document(PathOf("compressed.docx")).GetChildNodes(NodeType.Shape, true)[0]).ImageData.ImageBytes;
            // The stored image is now JPEG data and smaller than before.
            Assert.Equal(0xFF, after[0]);
            Assert.True(after.Length < before.Length);

            Bitmap wide = new Bitmap(1080, 400);
            using (Graphics g = Graphics.FromImage(wide))
                g.Clear(Color.Red);
            // The scale is min(540 / 1080, 800 / 400) = 0.5 and the rest is padded; the samples
            // sit 10 pixels either side of the top and bottom edges of the red band.
            using (Bitmap zoomed = (Bitmap)AsposeHelper.ZoomPicture(wide, 540, 800))
            {
                // 1080x400 fits as 540x200, centred from y = 300 to 500 on white.
                Assert.Equal(new Size(540, 800), zoomed.Size);
                Assert.Equal(Color.White.ToArgb(), zoomed.GetPixel(270, 290).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), zoomed.GetPixel(270, 310).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), zoomed.GetPixel(270, 490).ToArgb());
                Assert.Equal(Color.White.ToArgb(), zoomed.GetPixel(270, 510).ToArgb());
            }
        }

        [Fact]
        public void LicenceIsNeverAccepted()
        {
            string lic = Path.Combine(Environment.CurrentDirectory, "Aspose.Words.lic");
            // A minimal licence file is placed in the working directory, so the call runs with a
            // file present.
            File.WriteAllText(lic, "<License/>");
            try
            {
                Assert.False(AsposeHelper.AuthorizationLicense());
            }
            finally
            {
                // Deleted in finally so a failed assertion does not leave the file behind for
                // other tests.
                File.Delete(lic);
            }
        }
    }
}
