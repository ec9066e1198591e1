/*
 * Runs one workflow over a single PDF. PRIDEVIOSeal hashes the file and seals it with the PFX. It
 * then saves a .dat seal record built from the PFX, image and a fresh hash, seals at each
 * occurrence of the given word, and reports every seal's page, user and validity. AdobeSeal then
 * works on a copy: two visible signatures, listing their positions, lookup by position, removal of
 * one, and verification of those left. MakePdf and MakeSealImage run only when their input file is
 * missing.
 */
using System;
using System.Drawing;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using QuaneRia;
using TorbeRio;
using X509Certificate2 = System.Security.Cryptography.X509Certificates.X509Certificate2;

namespace TorbeRioExample
{
    /// <summary>
    /// Seals a PDF with a PFX and verifies it, then signs a copy visibly with AdobeSeal, lists
    /// and locates its seals, removes the last one and verifies the rest:
    ///   TorbeRioExample.exe [pdf [pfx password [sealImage [word]]]]
    /// The PFX is the soft key's (softkey/key/user.pfx beside the program, empty password) unless
    /// given. A missing PDF or seal image is made first (a one-page sample, a red round seal).
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string pdf = args.Length > 0 ? args[0] : "sample.pdf";
            string pfx = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "softkey", "key", "user.pfx");
            string pass = args.Length > 2 ? args[2] : "";
            string img = args.Length > 3 ? args[3] : "seal.png";
            string word = args.Length > 4 ? args[4] : "Seal";
            // The sample PDF puts the search word on every line, so DoSealOnString always has text
            // to find in it.
            if (!File.Exists(pdf)) MakePdf(pdf, word);
            if (!File.Exists(img)) MakeSealImage(img);

            PRIDEVIOSeal seal = new PRIDEVIOSeal();
            Console.WriteLine("hash          " + seal.getHashCode(pdf));
            Console.WriteLine("DoSealWithPfx " + seal.DoSealWithPfx(pdf, 1, 300, 250, pfx, pass, img, "WELRITEC", "Bids", "Tester", "", "Example", "Here"));
            string dat = Path.ChangeExtension(pdf, ".dat");
            // The hash is computed again at this point rather than reusing the value printed
            // above.
            File.WriteAllText(dat, seal.BuildSealDatFromPfx(pfx, pass, img, seal.getHashCode(pdf)));
            Console.WriteLine("DoSealOnString " + word + " " + seal.DoSealOnString(pdf, dat, word, true));
            Console.WriteLine("VerifySeal    " + seal.VerifySeal(pdf));
            foreach (UTCESData d in seal.VerifyResultToEsData(pdf))
                Console.WriteLine("  page " + d.m_lSealPageNo + " user " + d.m_sUserName + " invalid " + d.m_bSealInvalidated);

            string signed = Path.ChangeExtension(pdf, ".adobe.pdf");
            // Overwriting the copy means each run signs a fresh copy of the current PDF, not one
            // left from an earlier run.
            File.Copy(pdf, signed, true);
            AdobeSeal adobe = new AdobeSeal();
            // The image path is made absolute before it is passed. This first visible signature
            // goes on page 1 at (150, 450).
            adobe.SignWithPFXCert(signed, pfx, pass, Path.GetFullPath(img), 1, 150, 450);
            X509Certificate2 cert = new X509Certificate2(pfx, pass);
            Console.WriteLine("SignWithCert  " + adobe.SignWithCert(signed, cert, File.ReadAllBytes(img), 1, 400, 600));
            foreach (string name in adobe.GetAllSealNames(signed))
                foreach (var p in adobe.GetSealPosition(signed, name))
                    Console.WriteLine("  " + name + " page " + p["page"] + " left " + p["left"] + " bottom " + p["bottom"] + " last " + adobe.CheckSealNameIsLast(signed, name));
            // The point position is converted to fractions of an A4 page (595×842 points), with y
            // flipped. So 150 / 595 ≈ 0.252 and 1 − 450 / 842 ≈ 0.466.
            Console.WriteLine("at (150, 450) " + string.Join(",", adobe.GetSealNamesBySealPosition(signed, 1, 150 / 595f, 1 - 450 / 842f)));
            // "Signature2" is taken to be the name of the second signature. Its details are
            // removed first, then its field.
            Console.WriteLine("RemoveSealDetails " + adobe.RemoveSealDetails(signed, "Signature2") + " RemoveSealFild " + adobe.RemoveSealFild(signed, "Signature2"));
            // The list is read again after the removal, so only the remaining signatures are
            // verified.
            foreach (string name in adobe.GetAllSealNames(signed))
                Console.WriteLine("  " + name + " verifies " + adobe.SealDetailsAndVerify(signed, name).Verify());
            return 0;
        }

        private static void MakePdf(string file, string word)
        {
            Document doc = new Document(PageSize.A4);
            using (FileStream fs = new FileStream(file, FileMode.Create))
            {
                // The writer must be attached before Open. Close then flushes the PDF while the
                // stream is still open inside the using block.
                PdfWriter.GetInstance(doc, fs);
                doc.Open();
                doc.Add(new Paragraph("Bid document for the seal example."));
                for (int i = 0; i < 3; i++)
                    doc.Add(new Paragraph("Line " + i + ": " + word + " here, please."));
                doc.Close();
            }
        }

        private static void MakeSealImage(string file)
        {
            using (Bitmap bmp = new Bitmap(160, 160))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Pen pen = new Pen(Color.Red, 8))
            {
                g.Clear(Color.White);
                // The ring spans 8 to 152, and with the 8-pixel pen it stays inside the 160-pixel
                // bitmap (about 4 to 156).
                g.DrawEllipse(pen, 8, 8, 144, 144);
                // These ten vertices, centred on x = 80, trace a five-pointed star inside the
                // ring.
                g.FillPolygon(Brushes.Red, new[] { new PointF(80, 40), new PointF(92, 72), new PointF(124, 72), new PointF(98, 92), new PointF(108, 124), new PointF(80, 104), new PointF(52, 124), new PointF(62, 92), new PointF(36, 72), new PointF(68, 72) });
                bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
        }
    }
}
