/*
 * Exercise AdobeSeal against a fresh set of seal files for each test: xUnit builds a new class
 * instance per test and calls Dispose after it, so every test gets its own SealFiles. Most tests
 * start from SignThree, which places three seals on page 1 in a fixed order and with distinct
 * signing times. The tests then check the seal names, the positions, which seal is last, lookup by
 * a point on the page, removal order and signature verification. Positions are read as left and
 * bottom in points, from a centre that the caller gives as x and as y measured from the top of the
 * page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using QuaneRia;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// AdobeSeal signs visibly, lists, locates, removes and verifies seals.
    /// </summary>
    public class AdobeSealTests : IDisposable
    {
        /// <summary>
        /// Supplies the PDF, PFX, seal image and folder that every call below works on; it is
        /// disposed after each test.
        /// </summary>
        private readonly SealFiles _f = new SealFiles();
        private readonly AdobeSeal _adobe = new AdobeSeal();

        public void Dispose()
        {
            _f.Dispose();
        }

        /// <summary>Seals with the PFX at (200, 300), then with the certificate by image path and
        /// by image bytes; the last one a second later so its signing time is the latest.</summary>
        private void SignThree()
        {
            _adobe.SignWithPFXCert(_f.Pdf, _f.Pfx, SealFiles.Pass, _f.Png, 1, 200, 300);
            X509Certificate2 cert = new X509Certificate2(_f.Pfx, SealFiles.Pass);
            Assert.Equal("200", _adobe.SignWithCert(_f.Pdf, cert, _f.Png, 1, 400, 300));
            // Waits over one second, so the third signing time is later even if times are kept
            // only to whole seconds; CheckSealNameIsLast relies on this.
            Thread.Sleep(1100);
            // The 0.5f, 0.5f place the seal by page fraction, so its centre is (297.5, 421) on the
            // 595 x 842 page.
            Assert.Equal("200", _adobe.SignWithCert(_f.Pdf, cert, File.ReadAllBytes(_f.Png), 1, 0.5f, 0.5f));
        }

        [Fact]
        public void SealsAreSignedListedPlacedAndVerified()
        {
            SignThree();
            Assert.Equal(new List<string> { "Signature1", "Signature2", "Signature3" }, _adobe.GetAllSealNames(_f.Pdf));
            // The 80 x 80 image is centred on x and on y measured from the top.
            Dictionary<string, float> pos = _adobe.GetSealPosition(_f.Pdf, "Signature1")[0];
            // With x = 200, left is 200 - 40 = 160, and bottom is 842 - 300 - 40 = 502.
            Assert.Equal(new[] { 1f, 160f, 502f, 80f, 80f }, new[] { pos["page"], pos["left"], pos["bottom"], pos["imageWidth"], pos["imageHeight"] });
            // Signature2 is centred on x = 400, so its left edge is 400 - 40 = 360.
            Assert.Equal(360f, _adobe.GetSealPosition(_f.Pdf, "Signature2")[0]["left"]);
            // The page-fraction centre y is 842 / 2 = 421, so the bottom is 421 - 40 = 381.
            Assert.Equal(421f - 40f, _adobe.GetSealPosition(_f.Pdf, "Signature3")[0]["bottom"]);

            Assert.False(_adobe.CheckSealNameIsLast(_f.Pdf, "Signature1"));
            Assert.True(_adobe.CheckSealNameIsLast(_f.Pdf, "Signature3"));
            // Each seal must still verify after the later seals were added to the same file.
            foreach (string name in _adobe.GetAllSealNames(_f.Pdf))
                Assert.True(_adobe.SealDetailsAndVerify(_f.Pdf, name).Verify());
        }

        [Fact]
        public void SealOnALandscapePageLiesOnItWithTheImageByRelativePath()
        {
            string dir = Environment.CurrentDirectory;
            try
            {
                // The working directory belongs to the whole process, so the finally block
                // restores it even when signing throws.
                Environment.CurrentDirectory = _f.Dir;
                _adobe.SignWithPFXCert(_f.Pdf, _f.Pfx, SealFiles.Pass, "seal.png", 2, 700, 100);
            }
            finally
            {
                Environment.CurrentDirectory = dir;
            }
            // Centred on x = 700 and on y = 100 from the top of the 842 x 595 page 2.
            Dictionary<string, float> pos = _adobe.GetSealPosition(_f.Pdf, "Signature1")[0];
            // From the centre: 700 - 40 = 660, and 595 - 100 - 40 = 455.
            Assert.Equal(new[] { 2f, 660f, 455f }, new[] { pos["page"], pos["left"], pos["bottom"] });
        }

        [Fact]
        public void SealsAreFoundAtAPointOfThePage()
        {
            SignThree();
            // The point is given as page fractions with y measured from the bottom: 200 / 595 and
            // 1 - 300 / 842 is Signature1's centre.
            Assert.Equal(new List<string> { "Signature1" }, _adobe.GetSealNamesBySealPosition(_f.Pdf, 1, 200 / 595f, 1 - 300 / 842f));
            Assert.Equal(new List<string> { "Signature3" }, _adobe.GetSealNamesBySealPosition(_f.Pdf, 1, 0.5f, 0.5f));
            // (0.9, 0.9) is far from all three seals, and page 2 has none, so both lookups are
            // empty.
            Assert.Empty(_adobe.GetSealNamesBySealPosition(_f.Pdf, 1, 0.9f, 0.9f));
            Assert.Empty(_adobe.GetSealNamesBySealPosition(_f.Pdf, 2, 0.5f, 0.5f));
        }

        [Fact]
        public void OnlyTheLastSealIsRemovedAndTheOthersStillVerify()
        {
            SignThree();
            // Removing the field of Signature3 first returns 301, and removing the details of
            // Signature1, which is not the last seal, returns 300. Only the last seal's details
            // give 200.
            Assert.Equal("301", _adobe.RemoveSealFild(_f.Pdf, "Signature3"));
            Assert.Equal("300", _adobe.RemoveSealDetails(_f.Pdf, "Signature1"));
            Assert.Equal("200", _adobe.RemoveSealDetails(_f.Pdf, "Signature3"));
            Assert.Equal(new List<string> { "Signature1", "Signature2" }, _adobe.GetAllSealNames(_f.Pdf));
            // Once its details are gone, Signature3 leaves the name list, but one position entry
            // stays until its field is removed as well.
            Assert.Single(_adobe.GetSealPosition(_f.Pdf, "Signature3"));
            Assert.Equal("200", _adobe.RemoveSealFild(_f.Pdf, "Signature3"));
            Assert.Empty(_adobe.GetSealPosition(_f.Pdf, "Signature3"));
            Assert.True(_adobe.SealDetailsAndVerify(_f.Pdf, "Signature1").Verify());
            Assert.True(_adobe.SealDetailsAndVerify(_f.Pdf, "Signature2").Verify());
        }

        [Fact]
        public void ChangedFileFailsVerification()
        {
            _adobe.SignWithPFXCert(_f.Pdf, _f.Pfx, SealFiles.Pass, _f.Png, 1, 200, 300);
            Assert.True(_adobe.SealDetailsAndVerify(_f.Pdf, "Signature1").Verify());
            // An unknown seal name gives null, not a result whose Verify is false.
            Assert.Null(_adobe.SealDetailsAndVerify(_f.Pdf, "Signature9"));

            // One byte of the signed range (the binary comment on the second line) is changed.
            byte[] b = File.ReadAllBytes(_f.Pdf);
            // XOR with 1 flips the lowest bit of that one byte, enough for the signature to fail.
            b[11] ^= 1;
            File.WriteAllBytes(_f.Pdf, b);
            Assert.False(_adobe.SealDetailsAndVerify(_f.Pdf, "Signature1").Verify());
        }
    }
}
