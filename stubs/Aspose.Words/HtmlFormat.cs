// Stand-in for Aspose.Words' HTML loading: the text of an HTML file as paragraphs, one per block
// element (p, div, li, tr, br, h1-h6); h1-h6 take the styles "Heading 1" to "Heading 6".
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Aspose.Words
{
    /// <summary>
    /// Load decodes by the charset named in the first 1024 bytes, else UTF-8, strips tags by regex
    /// and adds one section of non-empty paragraphs.
    /// </summary>
    internal static class HtmlFormat
    {
        private static readonly double[] HeadingSizes = { 20, 16, 14, 13, 12, 11 };

        internal static void Load(Document doc, byte[] data)
        {
            Match charset = Regex.Match(Encoding.ASCII.GetString(data, 0, System.Math.Min(data.Length, 1024)), @"charset=[""']?([\w-]+)", RegexOptions.IgnoreCase);
            Encoding encoding = Encoding.UTF8;
            try
            {
                if (charset.Success)
                    encoding = Encoding.GetEncoding(charset.Groups[1].Value);
            }
            catch
            {
            }
            string html = Regex.Replace(encoding.GetString(data), @"<(head|script|style)\b.*?</\1\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = Regex.Replace(html, @"\s+", " ");
            html = Regex.Replace(html, @"<h([1-6])\b[^>]*>", "\n\u0001$1", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"</?(p|div|li|tr|br|table|h[1-6])\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            // Cells become space-separated text in one paragraph per row, unlike Aspose.Words,
            // which loads HTML tables as tables.
            html = Regex.Replace(html, @"</t[dh]\s*>", " ", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, "<[^>]*>", "");

            Body body = doc.Add(new Section()).Body;
            foreach (string line in html.Split('\n'))
            {
                string text = WebUtility.HtmlDecode(line).Trim();
                int level = text.Length > 1 && text[0] == '\u0001' ? text[1] - '1' : -1;
                if (level >= 0)
                    text = text.Substring(2).Trim();
                if (text.Length == 0)
                    continue;
                Paragraph p = body.Add(new Paragraph { ParagraphFormat = { Style = doc.Styles["Normal"] } });
                if (level >= 0)
                {
                    string name = "Heading " + (level + 1);
                    Style style = doc.Styles[name];
                    if (style == null)
                    {
                        style = doc.Styles.Add(StyleType.Paragraph, name);
                        style.Font.Bold = true;
                        style.Font.Size = HeadingSizes[level];
                        style.ParagraphFormat.SpaceAfter = 6;
                        style.ParagraphFormat.OutlineLevel = (OutlineLevel)level;
                    }
                    p.ParagraphFormat.Style = style;
                }
                p.Add(new Run { Text = text });
            }
        }
    }
}
