// Stand-in: the file side of the PDF viewer engines that can't be had here (the CFCA, XSPDF and
// HWPostil ActiveX viewers). Pages are rendered by pdftoppm and searched by pdftotext (Debian's
// poppler-utils); seals are stamp annotations written with iTextSharp.LGPLv2.Core. Used by PdfView.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;

namespace PdfViewerCore
{
    /// <summary>
    /// A signature stamped into the file. One signature may span several pages (a cross-page seal).
    /// Coordinates are PDF points, origin at the bottom-left of the page.
    /// </summary>
    public class SealInfo
    {
        /// <summary>Number of the signature in the file, from 1 in signing order.</summary>
        public int Index { get; set; }
        public List<int> Pages { get; } = new List<int>();
        /// <summary>Signature value (Base64) handed back for the document hash.</summary>
        public string Signature { get; set; }
        /// <summary>SHA-256 (Base64) of the file as it was before this signature.</summary>
        public string Hash { get; set; }
        /// <summary>Signer subject DN and certificate serial number (hex), when the signature is a CMS SignedData.</summary>
        public string SignerSubject { get; set; }
        public string SignerCertSN { get; set; }
        public DateTime SignTime { get; set; }
    }

    /// <summary>
    /// A keyword hit: page (from 1) and its box in PDF points, origin bottom-left.
    /// </summary>
    public class TextHit
    {
        public int Page { get; set; }
        public float X0 { get; set; }
        public float Y0 { get; set; }
        public float X1 { get; set; }
        public float Y1 { get; set; }
    }

    /// <summary>
    /// One stamp of a signature: page, box, the image (null for an invisible signature) and, for a
    /// slice of a cross-page seal, how far the image is shifted left inside the box.
    /// </summary>
    public class SealPlacement
    {
        public int Page;
        public RectangleF Box;
        public byte[] Image;
        public float ImageOffsetX;
        public SizeF ImageSize;
    }

    /// <summary>
    /// File operations of the viewer engine.
    /// </summary>
    public static class PdfFile
    {
        private static readonly PdfName SealSeq = new PdfName("SealSeq");
        private static readonly PdfName SealSig = new PdfName("SealSignature");
        private static readonly PdfName SealHash = new PdfName("SealHash");
        private static readonly PdfName SealSubject = new PdfName("SealSubject");
        private static readonly PdfName SealCertSN = new PdfName("SealCertSN");
        private static readonly PdfName SealTime = new PdfName("SealTime");

        /// <summary>
        /// Page sizes in points (index 0 is page 1); throws when the file is missing or not a PDF.
        /// </summary>
        public static List<SizeF> GetPageSizes(string path)
        {
            PdfReader reader = new PdfReader(File.ReadAllBytes(path));
            List<SizeF> sizes = new List<SizeF>();
            for (int i = 1; i <= reader.NumberOfPages; i++)
            {
                iTextSharp.text.Rectangle r = reader.GetPageSize(i);
                sizes.Add(new SizeF(r.Width, r.Height));
            }
            reader.Close();
            return sizes;
        }

        /// <summary>
        /// Renders one page to a PNG file at the given resolution and returns its path.
        /// </summary>
        public static string RenderPage(string path, int page, int dpi, string outPrefix)
        {
            Run("pdftoppm", string.Format("-f {0} -l {0} -r {1} -png -singlefile \"{2}\" \"{3}\"", page, dpi, path, outPrefix));
            return outPrefix + ".png";
        }

        /// <summary>
        /// Every occurrence of the text, page by page, within one word of the page's text layer.
        /// The box of a hit inside a longer word is its share of the word's width.
        /// </summary>
        public static List<TextHit> FindText(string path, string text, bool matchCase)
        {
            List<TextHit> hits = new List<TextHit>();
            if (string.IsNullOrEmpty(text))
                return hits;
            string html = Run("pdftotext", "-bbox \"" + path + "\" -");
            StringComparison cmp = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            string[] pages = html.Split(new[] { "<page " }, StringSplitOptions.None);
            for (int p = 1; p < pages.Length; p++)
            {
                float height = float.Parse(Regex.Match(pages[p], "height=\"([0-9.]+)\"").Groups[1].Value, CultureInfo.InvariantCulture);
                foreach (Match w in Regex.Matches(pages[p], "<word xMin=\"([0-9.]+)\" yMin=\"([0-9.]+)\" xMax=\"([0-9.]+)\" yMax=\"([0-9.]+)\">(.*?)</word>"))
                {
                    float[] b = Enumerable.Range(1, 4).Select(g => float.Parse(w.Groups[g].Value, CultureInfo.InvariantCulture)).ToArray();
                    string word = WebUtility.HtmlDecode(w.Groups[5].Value);
                    float charWidth = (b[2] - b[0]) / word.Length;
                    for (int at = word.IndexOf(text, cmp); at >= 0; at = word.IndexOf(text, at + text.Length, cmp))
                    {
                        hits.Add(new TextHit { Page = p, X0 = b[0] + at * charWidth, X1 = b[0] + (at + text.Length) * charWidth, Y0 = height - b[3], Y1 = height - b[1] });
                    }
                }
            }
            return hits;
        }

        /// <summary>
        /// Signatures stamped in the file, in signing order.
        /// </summary>
        public static List<SealInfo> ReadSeals(string path)
        {
            SortedDictionary<int, SealInfo> seals = new SortedDictionary<int, SealInfo>();
            PdfReader reader = new PdfReader(File.ReadAllBytes(path));
            for (int p = 1; p <= reader.NumberOfPages; p++)
            {
                foreach (PdfDictionary annot in Annotations(reader, p))
                {
                    PdfNumber seq = annot.GetAsNumber(SealSeq);
                    if (seq == null)
                        continue;
                    if (!seals.TryGetValue(seq.IntValue, out SealInfo seal))
                    {
                        seal = new SealInfo
                        {
                            Index = seq.IntValue,
                            Signature = Text(annot, SealSig),
                            Hash = Text(annot, SealHash),
                            SignerSubject = Text(annot, SealSubject),
                            SignerCertSN = Text(annot, SealCertSN),
                            SignTime = DateTime.Parse(Text(annot, SealTime), CultureInfo.InvariantCulture)
                        };
                        seals.Add(seal.Index, seal);
                    }
                    seal.Pages.Add(p);
                }
            }
            reader.Close();
            return seals.Values.ToList();
        }

        /// <summary>
        /// Stamps one signature (all its placements) into the file as stamp annotations.
        /// </summary>
        public static void Stamp(string path, SealInfo seal, IEnumerable<SealPlacement> placements)
        {
            Rewrite(path, (reader, stamper) =>
            {
                foreach (SealPlacement place in placements)
                {
                    iTextSharp.text.Rectangle box = new iTextSharp.text.Rectangle(place.Box.Left, place.Box.Top, place.Box.Right, place.Box.Bottom);
                    PdfAnnotation annot = PdfAnnotation.CreateStamp(stamper.Writer, box, "签章" + seal.Index, "Seal" + seal.Index);
                    annot.Flags = PdfAnnotation.FLAGS_LOCKED | (place.Image == null ? PdfAnnotation.FLAGS_HIDDEN : PdfAnnotation.FLAGS_PRINT);
                    if (place.Image != null)
                    {
                        PdfTemplate appearance = PdfTemplate.CreateTemplate(stamper.Writer, place.Box.Width, place.Box.Height);
                        iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(place.Image);
                        image.ScaleAbsolute(place.ImageSize.Width, place.ImageSize.Height);
                        image.SetAbsolutePosition(-place.ImageOffsetX, 0);
                        appearance.AddImage(image);
                        annot.SetAppearance(PdfName.N, appearance);
                    }
                    annot.Put(SealSeq, new PdfNumber(seal.Index));
                    annot.Put(SealSig, new PdfString(seal.Signature ?? ""));
                    annot.Put(SealHash, new PdfString(seal.Hash ?? ""));
                    annot.Put(SealSubject, new PdfString(seal.SignerSubject ?? "", PdfObject.TEXT_UNICODE));
                    annot.Put(SealCertSN, new PdfString(seal.SignerCertSN ?? ""));
                    annot.Put(SealTime, new PdfString(seal.SignTime.ToString("s", CultureInfo.InvariantCulture)));
                    stamper.AddAnnotation(annot, place.Page);
                }
            });
        }

        /// <summary>
        /// Removes every stamp of the signatures whose index is listed.
        /// </summary>
        public static void RemoveSeals(string path, ICollection<int> indexes)
        {
            Rewrite(path, (reader, stamper) =>
            {
                for (int p = 1; p <= reader.NumberOfPages; p++)
                {
                    PdfArray kept = new PdfArray();
                    PdfArray annots = reader.GetPageN(p).GetAsArray(PdfName.Annots);
                    if (annots == null)
                        continue;
                    for (int i = 0; i < annots.Size; i++)
                    {
                        PdfNumber seq = annots.GetAsDict(i).GetAsNumber(SealSeq);
                        if (seq == null || !indexes.Contains(seq.IntValue))
                            kept.Add(annots[i]);
                    }
                    reader.GetPageN(p).Put(PdfName.Annots, kept);
                }
            });
        }

        private static IEnumerable<PdfDictionary> Annotations(PdfReader reader, int page)
        {
            PdfArray annots = reader.GetPageN(page).GetAsArray(PdfName.Annots);
            for (int i = 0; annots != null && i < annots.Size; i++)
                yield return annots.GetAsDict(i);
        }

        private static string Text(PdfDictionary dict, PdfName key)
        {
            PdfString value = dict.GetAsString(key);
            return value == null ? "" : value.ToUnicodeString();
        }

        /// <summary>
        /// Reads the whole file, lets the change act on it and writes it back in place.
        /// </summary>
        private static void Rewrite(string path, Action<PdfReader, PdfStamper> change)
        {
            PdfReader reader = new PdfReader(File.ReadAllBytes(path));
            using (MemoryStream output = new MemoryStream())
            {
                PdfStamper stamper = new PdfStamper(reader, output);
                change(reader, stamper);
                stamper.Close();
                File.WriteAllBytes(path, output.ToArray());
            }
        }

        /// <summary>
        /// Runs a poppler tool and returns its standard output (UTF-8); throws when it fails.
        /// </summary>
        private static string Run(string tool, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(tool, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                CreateNoWindow = true
            };
            using (Process process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new IOException(tool + ": " + error.Result.Trim());
                return output;
            }
        }
    }
}
