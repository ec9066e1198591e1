/*
 * Builds the inputs shared by the seal tests through SealFiles and checks PRIDEVIOSeal's local
 * stamping, text search, verification, entity files and ink drawing against them. SealFiles writes
 * a two-page PDF with iTextSharp, a self-signed RSA certificate packed by BouncyCastle into a
 * PKCS#12 file, and an 80-pixel seal image. SealTops reads seal positions back by scanning every
 * PDF object for the seal marker. Each TorbeRioTests instance gets its own SealFiles folder, so a
 * test may change doc.pdf freely; the helpers at the end turn raw page content into Latin-1 text
 * so that UTF-16 bytes can be searched for.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using TorbeRio;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Makes the test inputs in a fresh folder: a PDF with "Seal" on three lines, then an empty text block, and a
    /// landscape page 2, a self-signed PFX (password 1234) and a red seal image; Dispose deletes the folder.
    /// </summary>
    public class SealFiles : IDisposable
    {
        /// <summary>
        /// A random folder name, so instances never share files.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "seal" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The paths are only computed here; the constructor creates the files.
        /// </summary>
        public string Pdf => Path.Combine(Dir, "doc.pdf");
        public string Pfx => Path.Combine(Dir, "seal.pfx");
        public string Png => Path.Combine(Dir, "seal.png");
        public const string Pass = "1234";

        public SealFiles()
        {
            Directory.CreateDirectory(Dir);
            Document doc = new Document(PageSize.A4);
            using (FileStream fs = new FileStream(Pdf, FileMode.Create))
            {
                PdfWriter writer = PdfWriter.GetInstance(doc, fs);
                doc.Open();
                doc.Add(new Paragraph("Bid document"));
                for (int i = 0; i < 3; i++)
                    doc.Add(new Paragraph("Line " + i + ": Seal here"));
                // The empty text block is written before the page break, so it belongs to page 1.
                writer.DirectContent.BeginText();
                writer.DirectContent.EndText();
                // 842 × 595 is A4 turned to landscape; the new size applies from the next page on,
                // so page 1 stays portrait at 595 × 842, as WatermarkAnnotationAndPageSizes
                // expects.
                doc.SetPageSize(new iTextSharp.text.Rectangle(842, 595));
                doc.NewPage();
                doc.Add(new Paragraph("Landscape"));
                doc.Close();
            }
            RsaKeyPairGenerator kpg = new RsaKeyPairGenerator();
            kpg.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(new SecureRandom(), 1024));
            var kp = kpg.GenerateKeyPair();
            X509V3CertificateGenerator gen = new X509V3CertificateGenerator();
            X509Name dn = new X509Name("CN=Test Seal, O=WELRITEC");
            // Issuer and subject are the same name and the certificate is signed with its own
            // private key, so it is self-signed; its validity starts a day before now.
            gen.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.One);
            gen.SetIssuerDN(dn);
            gen.SetSubjectDN(dn);
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddYears(1));
            gen.SetPublicKey(kp.Public);
            Org.BouncyCastle.X509.X509Certificate cert = gen.Generate(new Asn1SignatureFactory("SHA256WithRSA", kp.Private));
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            // One key entry named "seal" with a one-certificate chain; Save encrypts the store
            // with Pass.
            store.SetKeyEntry("seal", new AsymmetricKeyEntry(kp.Private), new[] { new X509CertificateEntry(cert) });
            using (FileStream fs = new FileStream(Pfx, FileMode.Create))
                store.Save(fs, Pass.ToCharArray(), new SecureRandom());
            using (Bitmap bmp = new Bitmap(80, 80))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                // A red disc with a 4-pixel white margin on the 80 × 80 white canvas.
                g.FillEllipse(Brushes.Red, 4, 4, 72, 72);
                bmp.Save(Png, System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        public void Dispose()
        {
            // The recursive delete removes every file a test wrote into the folder.
            Directory.Delete(Dir, true);
        }

        /// <summary>The y positions (points from the page top) of the seal centres in the PDF.</summary>
        public static List<float> SealTops(string pdf)
        {
            List<float> tops = new List<float>();
            PdfReader reader = new PdfReader(pdf);
            // Object numbers run from 1 to below XrefSize, so every object is tested, whichever
            // page it is on.
            for (int i = 1; i < reader.XrefSize; i++)
            {
                PdfStream s = reader.GetPdfObject(i) as PdfStream;
                // Seal streams carry a PRIDEVIOSealForPdf key; yPosition counts from the page
                // bottom, so it is subtracted from page 1's height and 0.375 × sealImgH more is
                // taken off, e.g. 842 − 300 − 0.375 × 80 = 512.
                if (s != null && s.Get(new PdfName("PRIDEVIOSealForPdf")) != null)
                    tops.Add(reader.GetPageSize(1).Height - float.Parse(s.Get(new PdfName("yPosition")).ToString())
                        - 0.375f * float.Parse(s.Get(new PdfName("sealImgH")).ToString()));
            }
            reader.Close();
            return tops;
        }
    }

    /// <summary>
    /// PRIDEVIOSeal stamps, finds and verifies seals; the seal entity and ink.
    /// </summary>
    public class TorbeRioTests : IDisposable
    {
        private readonly SealFiles _f = new SealFiles();
        private readonly PRIDEVIOSeal _seal = new PRIDEVIOSeal();

        public void Dispose()
        {
            _f.Dispose();
        }

        [Fact]
        public void SealWithPfxAndWithPfxEntityFileVerify()
        {
            string hash = _seal.getHashCode(_f.Pdf);
            // Seal on page 1 at x 300, y 400, from the PFX, its password and the image, with
            // company and user set and the other strings empty.
            Assert.True(_seal.DoSealWithPfx(_f.Pdf, 1, 300, 400, _f.Pfx, SealFiles.Pass, _f.Png, "公司", "", "张三", "", "", ""));
            // DoSealWithPfxDat writes the PFX and image beside the entity file, in its folder.
            UTCESData pfxData = new UTCESData();
            // Entity for DoSealWithPfxDat: function 0, the PFX password as print password, and the
            // PFX and image bodies encrypted with PRIDEVIOEncryptBytes.
            pfxData.m_lSealFunction = 0;
            pfxData.m_sPrintPassword = SealFiles.Pass;
            pfxData.m_sCertBody = PRIDEVIOEnDe.PRIDEVIOEncryptBytes(File.ReadAllBytes(_f.Pfx));
            pfxData.m_sSealBody = PRIDEVIOEnDe.PRIDEVIOEncryptBytes(File.ReadAllBytes(_f.Png));
            string pfxDat = Path.Combine(_f.Dir, "pfx.dat");
            Assert.True(pfxData.ExportFile(pfxDat));
            Assert.True(_seal.DoSealWithPfxDat(_f.Pdf, 1, 200, 600, pfxDat));

            Assert.Equal(hash, _seal.getHashCode(_f.Pdf));
            Assert.True(_seal.VerifySeal(_f.Pdf));
            UTCESData[] seals = _seal.VerifyResultToEsData(_f.Pdf);
            Assert.Equal(2, seals.Length);
            Assert.Contains(seals, s => s.m_sUserName == "张三" && s.m_sUserCompany == "公司" && s.m_lSealPageNo == 1);
            Assert.All(seals, s => Assert.False(s.m_bSealInvalidated));
            // The rounded tops equal the y values passed to the two calls, 400 and 600, so those y
            // values are measured from the page top.
            List<float> tops = SealFiles.SealTops(_f.Pdf).ConvertAll(t => (float)Math.Round(t));
            tops.Sort();
            Assert.Equal(new List<float> { 400f, 600f }, tops);

            // Where the temp folder (of the debug trace) is missing, the example still seals and verifies.
            ProcessStartInfo info = new ProcessStartInfo("mono", "TorbeRioExample.exe \"" + Path.Combine(_f.Dir, "example.pdf") + "\" \""
                + _f.Pfx + "\" " + SealFiles.Pass + " \"" + _f.Png + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            // On Unix, Mono takes the temp path from TMPDIR, so the example runs with a temp
            // folder that does not exist.
            info.EnvironmentVariables["TMPDIR"] = Path.Combine(_f.Dir, "missing");
            using (Process p = Process.Start(info))
            {
                // Output is read to the end before WaitForExit, so a full pipe cannot block the
                // child process.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Contains("DoSealWithPfx True", output);
                Assert.Contains("VerifySeal    True", output);
            }
        }

        [Fact]
        public void SealDataBuiltForAnotherFileOrUnsignedIsRefused()
        {
            // Seal data built for a digest other than this PDF's hash, so DoSealWithKeyString
            // refuses it and stamps nothing.
            string dat = _seal.BuildSealDatFromPfx(_f.Pfx, SealFiles.Pass, _f.Png, "0123456789abcdef0123456789abcdef");
            Assert.False(_seal.DoSealWithKeyString(_f.Pdf, 1, 300, 300, dat));
            Assert.Empty(_seal.VerifyResultToEsData(_f.Pdf));
            Assert.False(_seal.VerifySeal(_f.Pdf));

            // A seal for this file with no certificate and signature is stamped, but does not verify.
            UTCESData unsigned = new UTCESData { m_lSealFunction = 1, m_lEntityShow = 1, m_sDigest = _seal.getHashCode(_f.Pdf) };
            unsigned.m_sSealBody = PRIDEVIOEnDe.PRIDEVIOEncryptBytes(File.ReadAllBytes(_f.Png));
            Assert.True(_seal.DoSeal(_f.Pdf, 1, 300, 300, unsigned));
            Assert.False(_seal.VerifySeal(_f.Pdf));
            Assert.True(Assert.Single(_seal.VerifyResultToEsData(_f.Pdf)).m_bSealInvalidated);
        }

        [Fact]
        public void SealOnEveryOccurrenceOfAWordWithTheDate()
        {
            string dat = Path.Combine(_f.Dir, "seal.dat");
            // Seal data bound to the PDF's current hash.
            File.WriteAllText(dat, _seal.BuildSealDatFromPfx(_f.Pfx, SealFiles.Pass, _f.Png, _seal.getHashCode(_f.Pdf)));
            // true adds the date beside each seal placed on an occurrence of the word.
            Assert.True(_seal.DoSealOnString(_f.Pdf, dat, "Seal", true));

            // The seals sit on the three text lines near the top of the page.
            List<float> tops = SealFiles.SealTops(_f.Pdf);
            Assert.Equal(3, tops.Count);
            // Between 40 and 140 points from the top covers the three "Line" paragraphs on page 1.
            Assert.All(tops, t => Assert.InRange(t, 40f, 140f));
            Assert.True(_seal.VerifySeal(_f.Pdf));
            // The date is written in the UCS2-coded Chinese font.
            string date = DateTime.UtcNow.ToString("yyyy-MM-dd");
            // The date's UTF-16BE bytes read as Latin-1 give the string as it appears in the raw
            // content stream.
            Assert.Contains(Latin1(System.Text.Encoding.BigEndianUnicode.GetBytes(date)), PageContent(_f.Pdf));

            // Searching for the heading adds a fourth seal to the three.
            Assert.True(_seal.DoSealWithPfxOnString(_f.Pdf, _f.Pfx, SealFiles.Pass, _f.Png, "Bid document"));
            Assert.Equal(4, _seal.VerifyResultToEsData(_f.Pdf).Length);
        }

        [Fact]
        public void SealOnAWordOfEveryPageOfALibreOfficePdf()
        {
            // LibreOffice writes subset fonts: codes 1, 2, ... read through /ToUnicode and /Widths.
            string html = Path.Combine(_f.Dir, "two.html"), pdf = Path.Combine(_f.Dir, "two.pdf"), message;
            File.WriteAllText(html, "<p>First page: Seal here</p><p style=\"page-break-before:always\">Second page: Seal</p>");
            // WpsToPdf turns the two-paragraph HTML into a two-page PDF; message carries its error
            // text for the assertion.
            Assert.True(new Base.HtmlToPdf.WpsToPdf().ToPdf(html, out message, pdf), message);
            string dat = Path.Combine(_f.Dir, "seal.dat");
            File.WriteAllText(dat, _seal.BuildSealDatFromPfx(_f.Pfx, SealFiles.Pass, _f.Png, _seal.getHashCode(pdf)));
            Assert.True(_seal.DoSealOnString(pdf, dat, "Seal"));
            // One seal per page, whatever order verification returns them in.
            int[] pages = Array.ConvertAll(_seal.VerifyResultToEsData(pdf), s => s.m_lSealPageNo);
            Array.Sort(pages);
            Assert.Equal(new[] { 1, 2 }, pages);
        }

        [Fact]
        public void ChangedPdfFailsVerificationInEveryResultForm()
        {
            Assert.True(_seal.DoSealWithPfx(_f.Pdf, 1, 300, 300, _f.Pfx, SealFiles.Pass, _f.Png));
            string esFile = Path.Combine(_f.Dir, "es.txt"), resultFile = Path.Combine(_f.Dir, "result.txt");
            // The verdict goes to resultFile as "1" or "0", and the first line of esFile is a seal
            // entity in s2b form.
            _seal.VerifyResultToFile(_f.Pdf, esFile, resultFile);
            Assert.Equal("1", File.ReadAllText(resultFile));
            UTCESData fromFile = new UTCESData();
            fromFile.SetEntryData(PRIDEVIOEnDe.s2b(File.ReadAllLines(esFile)[0]));
            Assert.Equal(_seal.getHashCode(_f.Pdf), fromFile.m_sDigest);

            // An annotation added after sealing changes the file, and every verify form below
            // reports the seal as invalidated.
            Assert.True(_seal.DoAddAnnotation(_f.Pdf, 1, 100, 100, "Note", "changed after sealing"));
            Assert.False(_seal.VerifySeal(_f.Pdf));
            Assert.True(_seal.VerifyResultToEsData(_f.Pdf)[0].m_bSealInvalidated);
            Assert.True(_seal.DoSealVerify(_f.Pdf)[0].m_bSealInvalidated);
            _seal.VerifyResultToFile(_f.Pdf, esFile, resultFile);
            Assert.Equal("0", File.ReadAllText(resultFile));
        }

        [Fact]
        public void WatermarkAnnotationAndPageSizes()
        {
            // Page 1 is unrotated portrait A4, so the plain and rotation-aware sizes agree.
            Assert.Equal(595f, _seal.getPageWidth(_f.Pdf, 1));
            Assert.Equal(842f, _seal.getPageHeight(_f.Pdf, 1));
            Assert.Equal(595f, _seal.getPageWidthWithRotation(_f.Pdf, 1));
            Assert.Equal(842f, _seal.getPageHeightWithRotation(_f.Pdf, 1));

            // Centred text at 45 degrees; the call returns 1 on success.
            Assert.Equal(1, _seal.DoAddTextCenter(_f.Pdf, "投标文件,副本", 45));
            Assert.True(_seal.DoAddAnnotation(_f.Pdf, 1, 50, 60, "审核", "请核对报价"));
            PdfReader reader = new PdfReader(_f.Pdf);
            PdfDictionary page = reader.GetPageN(1);
            // The watermark shows up as an XObject in page 1's resources.
            Assert.NotEmpty(page.GetAsDict(PdfName.Resources).GetAsDict(PdfName.Xobject).Keys);
            PdfDictionary annot = (PdfDictionary)PdfReader.GetPdfObject(page.GetAsArray(PdfName.Annots)[0]);
            Assert.Equal("请核对报价", annot.GetAsString(PdfName.Contents).ToUnicodeString());
            // The Rect's top is the page height minus y, 842 − 60 = 782, so the annotation's y is
            // measured from the top.
            Assert.Equal(842f - 60f, annot.GetAsArray(PdfName.Rect).GetAsNumber(3).FloatValue);
            reader.Close();
        }

        [Fact]
        public void SealEntityExportsAndImportsEveryField()
        {
            UTCESData d = new UTCESData { m_lSealFunction = 1, m_lEntityShow = 1, m_sDigest = "abc", m_sUserName = "张三", m_sReason = "投标", m_dtUserTime = 1700000000, m_lSealPageNo = 3 };
            // m_sResealLines has at least four slots; index 3 is set to check that the lines
            // survive the round trip.
            d.m_sResealLines[3] = "李四";
            string file = Path.Combine(_f.Dir, "entity.dat");
            Assert.True(d.ExportFile(file));
            UTCESData back = new UTCESData();
            Assert.True(back.ImportFile(file));
            // GetSealEntity serialises every field, so equal entities mean every field came back.
            Assert.Equal(d.GetSealEntity(), back.GetSealEntity());
            Assert.Equal("张三", back.m_sUserName);
            // A string never set comes back empty, not null.
            Assert.Equal("", back.m_sLocation);
            Assert.Equal(1700000000L, back.m_dtUserTime);
            // ImportFile returns false for a missing file.
            Assert.False(new UTCESData().ImportFile(Path.Combine(_f.Dir, "missing.dat")));
        }

        [Fact]
        public void InkIsDrawnToGifAndSealedAsAnInkSeal()
        {
            // An empty stroke, then a red V from the top-left corner, in per-mille of a 200 x 100 box.
            List<byte> raw = new List<byte>();
            // Each int becomes four bytes in the machine's byte order, and the byte list is then
            // encrypted into the ink payload.
            foreach (int v in new[] { 2, 200, 100, 0, 0x0000FF, 3, 200, 100, 3, 0x0000FF, 3, 200, 100, 0, 0, 500, 1000, 1000, 0, 512, 512, 512 })
                raw.AddRange(BitConverter.GetBytes(v));
            string payload = PRIDEVIOEnDe.PRIDEVIOEncryptBytes(raw.ToArray());

            foreach (string marker in new[] { "PRIDEVIOInk Data", "ZYCInk Data" })
            {
                PRIDEVIOInk ink = new PRIDEVIOInk();
                Assert.True(ink.StreamIn(marker + payload));
                string gif = Path.Combine(_f.Dir, "ink.gif");
                // draw scales to width 160; the 200 × 100 box keeps its 2:1 ratio, giving 80 rows.
                Assert.True(ink.draw(160, gif));
                using (Bitmap bmp = new Bitmap(gif))
                {
                    Assert.Equal(160, bmp.Width);
                    Assert.Equal(80, bmp.Height);
                    // The V runs from (0,0) per mille down to (500,1000), i.e. from (0,0) to
                    // (80,80) in pixels, so (40,40) lies on the red stroke, while (80,10) sits
                    // between the arms and stays white.
                    Color c = bmp.GetPixel(40, 40);
                    Assert.True(c.R > 200 && c.G < 50 && c.B < 50 && c.A == 255, c.ToString());
                    c = bmp.GetPixel(80, 10);
                    Assert.True(c.R > 200 && c.G > 200 && c.B > 200, c.ToString());
                }
            }
            // Only the two known markers are accepted.
            Assert.False(new PRIDEVIOInk().StreamIn("OtherInk Data" + payload));

            string inkFile = Path.Combine(_f.Dir, "ink.dat");
            File.WriteAllText(inkFile, "PRIDEVIOInk Data" + payload);
            // The ink file takes the place of the seal image and still verifies.
            Assert.True(_seal.DoSealWithPfx(_f.Pdf, 1, 300, 300, _f.Pfx, SealFiles.Pass, inkFile));
            Assert.True(_seal.VerifySeal(_f.Pdf));
        }

        private static string Latin1(byte[] b)
        {
            // Code page 28591 is ISO-8859-1, which maps each byte to exactly one char, so bytes
            // and chars line up one to one.
            return System.Text.Encoding.GetEncoding(28591).GetString(b);
        }

        private static string PageContent(string pdf)
        {
            PdfReader reader = new PdfReader(pdf);
            string text = Latin1(reader.GetPageContent(1));
            reader.Close();
            return text;
        }
    }
}
