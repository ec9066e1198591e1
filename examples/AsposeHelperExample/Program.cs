// Example of Comm.Library.AsposeHelper: builds a Word document with headings, text, the three
// kinds of table and a "page/total" footer, appends a picture and a document with titles, then
// converts an HTML file to PDF. Usage: mono bin/AsposeHelperExample.exe <outdir>
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.Words;
using Comm.Library.AsposeHelper;

namespace AsposeHelperExample
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // With no argument the output goes to the current directory. The path is made absolute
            // before anything is written there.
            string dir = Path.GetFullPath(args.Length > 0 ? args[0] : ".");
            Directory.CreateDirectory(dir);
            // The printed result is only informational. The example goes on whether or not a
            // licence was applied.
            Console.WriteLine("Licensed: " + AsposeHelper.AuthorizationLicense());

            string picture = Path.Combine(dir, "picture.png");
            // Draws an 800×500 PNG, an orange-red ellipse on light steel blue, which is appended
            // as a picture later.
            using (Bitmap bmp = new Bitmap(800, 500))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.LightSteelBlue);
                    g.FillEllipse(Brushes.OrangeRed, 100, 50, 600, 400);
                }
                bmp.Save(picture, ImageFormat.Png);
            }
            string attachment = Path.Combine(dir, "attachment.docx");
            // The attachment is a separate document with a title and one line of text. It must be
            // saved to disk before AppendDocOrPicture reads it from its path.
            Document att = AsposeHelper.CreateDocument(out string msg);
            DocumentBuilder ab = new DocumentBuilder(att);
            AsposeHelper.InsertTextToDoc(att, ab, AsposeHelper.STYLE_LEVEL1, "附件：资格证明");
            AsposeHelper.InsertTextToDoc(att, ab, AsposeHelper.STYLE_CONTENT, "本附件由投标人提供。");
            att.Save(attachment);

            // The msg from CreateDocument is reused and never checked in this example.
            Document doc = AsposeHelper.CreateDocument(out msg);
            DocumentBuilder builder = new DocumentBuilder(doc);
            AsposeHelper.SetPage(doc, builder, 1);
            // Moving to the document end after SetPage makes the following headings and tables go
            // after whatever the body already holds.
            builder.MoveToDocumentEnd();
            AsposeHelper.InsertTextToDoc(doc, builder, AsposeHelper.STYLE_LEVEL1, "一、投标报价");
            AsposeHelper.InsertTextToDoc(doc, builder, AsposeHelper.STYLE_CONTENT, "以下为报价明细。");
            List<UCellStyle> cells = new List<UCellStyle>();
            // These four column specs (60 + 200 + 80 + 100 = 440 points wide) are shared by the
            // plain table and the table with details.
            foreach (double w in new[] { 60.0, 200, 80, 100 })
                cells.Add(new UCellStyle { CellWidth = w, CellStyle = AsposeHelper.STYLE_TABLE_CELL_CENTER });
            // The second data row ends with null, which exercises a missing cell value in the
            // plain table form.
            AsposeHelper.InsertTableToDoc(doc, builder, null, cells, new List<string> { "序号", "名称", "数量", "单价" },
                new List<List<string>> { new List<string> { "1", "服务器", "2", "30000" }, new List<string> { "2", "交换机", "4", null } });
            AsposeHelper.InsertTextToDoc(doc, builder, AsposeHelper.STYLE_LEVEL2, "1.1 投标人信息");
            // In the key/value form the first style (header, 120 wide) is used for the keys and
            // the second (cell, 300 wide) for the values, one row per dictionary entry.
            AsposeHelper.InsertTableToDoc(doc, builder, new UCellStyle { CellWidth = 120, CellStyle = AsposeHelper.STYLE_TABLE_HEADER_LEFT },
                new UCellStyle { CellWidth = 300, CellStyle = AsposeHelper.STYLE_TABLE_CELL_LEFT },
                new Dictionary<string, string> { { "投标人", "某某科技有限公司" }, { "联系人", "张三" } });
            AsposeHelper.InsertTextToDoc(doc, builder, AsposeHelper.STYLE_LEVEL2, "1.2 分项报价");
            List<TableWithDetailData> rows = new List<TableWithDetailData>();
            foreach (string n in new[] { "1", "2" })
            {
                // Each main row has the same four columns as the header. Its ListDetails adds a
                // labelled detail group under it.
                TableWithDetailData row = new TableWithDetailData { MainRowData = new List<string> { n, "分项" + n, "1", "1000" } };
                row.ListDetails.Add(new DetailDataModel { DetailText = "明细", DetailData = new List<string> { "人工费 600", "材料费 400" } });
                rows.Add(row);
            }
            // The two extra styles apply to the detail label and the detail items, while cells
            // still governs the main columns.
            AsposeHelper.InsertTableToDoc(doc, builder, null, cells, new UCellStyle { CellStyle = AsposeHelper.STYLE_TABLE_HEADER_LEFT },
                new UCellStyle { CellStyle = AsposeHelper.STYLE_TABLE_CELL_LEFT }, new List<string> { "序号", "名称", "数量", "单价" }, rows);
            // Both files exist by this point, since they were written above. The keys are the
            // titles.
            AsposeHelper.AppendDocOrPicture(doc, builder, new Dictionary<string, List<string>>
            {
                { "现场照片-1", new List<string> { picture } },
                { "资格证明-2", new List<string> { attachment } },
            }, true, AsposeHelper.STYLE_LEVEL2, false, -1);
            doc.Save(Path.Combine(dir, "example.docx"));
            // PageCount reports the page count of the document as now laid out.
            Console.WriteLine("example.docx: " + doc.PageCount + " pages");

            string html = Path.Combine(dir, "notice.html");
            // The utf-8 meta tag lets the Chinese text decode correctly. The angle brackets are
            // written as entities so they show as text.
            File.WriteAllText(html, "<html><head><meta charset=\"utf-8\"><title>公告</title></head><body><h1>开标公告</h1>"
                + "<p>项目定于 2026 年 1 月 5 日开标。</p><p>地点：&lt;第一会议室&gt;</p></body></html>");
            Console.WriteLine("notice.pdf: " + AsposeHelper.AppendHtmlDocAndConvertPDF(new List<string> { html }, Path.Combine(dir, "notice.pdf")));
        }
    }
}
