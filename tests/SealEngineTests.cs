/*
 * Runs PRIDEVIOSeal's server-backed sealing against a local ServerFixture and a fresh SealFiles
 * folder, then judges each outcome by integer return codes, file bytes and the verify calls. xUnit
 * builds a new class instance per test, so _f and _seal are never shared between tests, and each
 * test opens its own ServerFixture in a using block. Role, user and password arrays are passed
 * side by side and matched by index. A refused call is proven harmless by comparing the file's
 * bytes or text with what was there before the call.
 */
using System;
using System.IO;
using System.IO.Compression;
using TorbeRio;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// PRIDEVIOSeal seals through the seal server and in Word/Excel/AutoCAD files, deletes and verifies
    /// those seals, on the native seal engine's stand-in (stubs/SealEngine) and the server stand-in.
    /// </summary>
    public class SealEngineTests : IDisposable
    {
        /// <summary>
        /// The seal calls return int codes, so the enum members are cast once here and compared
        /// with Assert.Equal.
        /// </summary>
        private const int Ok = (int)PRIDEVIOSealerErrorCode.PRIDEVIO_SUCCESS;
        private const int UserError = (int)PRIDEVIOSealerErrorCode.PRIDEVIO_USER_ERR;
        /// <summary>
        /// Temp folder holding doc.pdf, seal.pfx and seal.png; Dispose deletes it along with every
        /// file NewFile writes into it.
        /// </summary>
        private readonly SealFiles _f = new SealFiles();
        private readonly PRIDEVIOSeal _seal = new PRIDEVIOSeal();

        public void Dispose()
        {
            _f.Dispose();
        }

        /// <summary>
        /// Writes a small text file whose content is "document " plus its name, so a later read
        /// shows whether a sealing call touched it; only the extension differs between the files
        /// the routing test creates.
        /// </summary>
        private string NewFile(string name)
        {
            string file = Path.Combine(_f.Dir, name);
            File.WriteAllText(file, "document " + name);
            return file;
        }

        [Fact]
        public void PdfSealedThroughTheSealServerVerifies()
        {
            using (ServerFixture server = new ServerFixture())
            {
                // Hash before sealing; the check after both seals expects the same value, so
                // sealing must not change what getHashCode covers.
                string hash = _seal.getHashCode(_f.Pdf);
                // First seal, placed by position on page 1 through the URL form of the server
                // call.
                Assert.Equal(Ok, _seal.DoSealWithServerPDFByPos(_f.Pdf, server.Server.Url + "SignService/interface/common.do",
                    "张三", "111111", 100, 100, 200, 200, (int)PRIDEVIOSealType.UTCST_Page, 1));
                // Each "<"-separated group after the file name is x1:y1:x2:y2:role; the role array
                // lists the two roles in the opposite order to that string, and the count below
                // expects the password-111111 user to own two seals in total.
                Assert.Equal(Ok, _seal.DoSealWithServerPDF(_f.Pdf, "127.0.0.1", server.Server.Port,
                    "doc.pdf<300:500:400:600:甲方<100:500:200:600:乙方", new[] { "乙方", "甲方" },
                    new[] { "李四", "张三" }, new[] { "222222", "111111" }));
                Assert.Equal(hash, _seal.getHashCode(_f.Pdf));
                Assert.True(_seal.VerifySeal(_f.Pdf));
                UTCESData[] seals = _seal.VerifyResultToEsData(_f.Pdf);
                // Three seals: one from the by-position call plus one for each role of the second
                // call.
                Assert.Equal(3, seals.Length);
                Assert.Equal(2, System.Array.FindAll(seals, s => s.m_sUserName == "张三" && s.m_sSealName == "张三的印章").Length);
            }
        }

        [Fact]
        public void WrongPasswordOrMissingServerIsRefusedAndLeavesTheFile()
        {
            // Snapshot of the PDF, compared after the server is disposed to show that none of the
            // refused calls wrote to it.
            byte[] pdf = File.ReadAllBytes(_f.Pdf);
            using (ServerFixture server = new ServerFixture())
            {
                // A wrong password for a known user is reported as a user error, not a server
                // error.
                Assert.Equal(UserError, _seal.DoSealWithServerPDFByPos(_f.Pdf, server.Server.Url + "SignService/interface/common.do",
                    "张三", "222222", 100, 100, 200, 200, 2, 1));
                // A user name the server does not know is also a user error, and the PDF stays
                // unchanged.
                Assert.Equal(UserError, _seal.DoSealWithServer(_f.Pdf, "127.0.0.1", server.Server.Port,
                    "1:1:2:2:甲方", new[] { "甲方" }, new[] { "王五" }, new[] { "111111" }));
                // Both users or none: the second one's wrong password leaves the document unsealed.
                string doc = NewFile("a.docx");
                Assert.Equal(UserError, _seal.DoSealWithServer(doc, "127.0.0.1", server.Server.Port, "",
                    new[] { "甲方", "乙方" }, new[] { "张三", "李四" }, new[] { "111111", "111111" }));
                Assert.Equal("document a.docx", File.ReadAllText(doc));
            }
            Assert.Equal(pdf, File.ReadAllBytes(_f.Pdf));
            // Port 1 has no listener, so the request cannot connect and the call reports
            // PRIDEVIO_SERVER_ERR instead of a user error.
            Assert.Equal((int)PRIDEVIOSealerErrorCode.PRIDEVIO_SERVER_ERR, _seal.DoSealWithServerPDFByPos(_f.Pdf,
                "http://127.0.0.1:1/SignService/interface/common.do", "张三", "111111", 100, 100, 200, 200, 2, 1));
        }

        [Fact]
        public void SealWithServerRoutesByFileType()
        {
            using (ServerFixture server = new ServerFixture())
            {
                int port = server.Server.Port;
                string[] role = { "甲方" }, user = { "张三" }, pwd = { "111111" };
                string doc = NewFile("a.doc"), xls = NewFile("a.xls"), dwg = NewFile("a.dwg"), txt = NewFile("a.txt");
                Assert.Equal(Ok, _seal.DoSealWithServer(doc, "127.0.0.1", port, "", role, user, pwd));
                Assert.Equal(Ok, _seal.DoSealWithServer(xls, "127.0.0.1", port, "", role, user, pwd));
                // The PDF call needs a position string; the Word and Excel calls above pass an
                // empty one.
                Assert.Equal(Ok, _seal.DoSealWithServer(_f.Pdf, "127.0.0.1", port, "100:100:200:200:甲方", role, user, pwd));
                // The drawing file goes through the by-position variant with one user and
                // password.
                Assert.Equal(Ok, _seal.DoSealWithServerByPos(dwg, "127.0.0.1", port, "张三", "111111", 10, 10, 50, 50, 2, 1, 1));
                // A .txt file is refused with FWLX_res_not_support by both entry points.
                Assert.Equal((int)PRIDEVIOSealerErrorCode.FWLX_res_not_support,
                    _seal.DoSealWithServer(txt, "127.0.0.1", port, "", role, user, pwd));
                Assert.Equal((int)PRIDEVIOSealerErrorCode.FWLX_res_not_support,
                    _seal.DoSealWithServerByPos(txt, "127.0.0.1", port, "张三", "111111", 10, 10, 50, 50, 2, 1, 1));

                Assert.True(_seal.VerifySeal(_f.Pdf));
                foreach (string file in new[] { doc, xls, dwg })
                {
                    // For these formats DoSealVerify returns one entry per seal, each with its
                    // user and an invalidated flag.
                    UTCESData[] seals = _seal.DoSealVerify(file);
                    Assert.Single(seals);
                    Assert.Equal("张三", seals[0].m_sUserName);
                    Assert.False(seals[0].m_bSealInvalidated);
                }
                // For an unsupported type it returns null rather than an empty array.
                Assert.Null(_seal.DoSealVerify(txt));
                // A change to the document after sealing invalidates its seal.
                File.WriteAllText(doc, File.ReadAllText(doc).Replace("document", "Document"));
                Assert.True(Assert.Single(_seal.DoSealVerify(doc)).m_bSealInvalidated);
            }
        }

        [Fact]
        public void SealsInADocxAreVerifiedAndDeletedByUserInsideThePackage()
        {
            // A minimal zip package with only word/document.xml, so the byte comparison at the end
            // can show that deleting every seal restores the package exactly.
            string doc = Path.Combine(_f.Dir, "b.docx");
            using (ZipArchive zip = new ZipArchive(File.Create(doc), ZipArchiveMode.Create))
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry("word/document.xml").Open()))
                writer.Write("<w:document/>");
            byte[] original = File.ReadAllBytes(doc);
            using (ServerFixture server = new ServerFixture())
            {
                Assert.Equal(Ok, _seal.DoSealWithServer(doc, "127.0.0.1", server.Server.Port, "",
                    new[] { "甲方", "乙方" }, new[] { "张三", "李四" }, new[] { "111111", "222222" }));
                // Verification lists the seals in the order of the user array.
                Assert.Equal(new[] { "张三", "李四" }, System.Array.ConvertAll(_seal.DoSealVerify(doc), s => s.m_sUserName));
                // The seals are an entry of the package, which keeps its own.
                using (ZipArchive zip = new ZipArchive(File.OpenRead(doc)))
                    Assert.Equal("<w:document/>", new StreamReader(zip.GetEntry("word/document.xml").Open()).ReadToEnd());

                // Deleting needs that user's own password; another user's password gives a user
                // error and deletes nothing.
                Assert.Equal(UserError, _seal.DoSealDelByUser(doc, "张三", "222222"));
                Assert.Equal(Ok, _seal.DoSealDelByUser(doc, "张三", "111111"));
                // One seal is left, and removing the other did not invalidate it.
                Assert.False(Assert.Single(_seal.DoSealVerify(doc)).m_bSealInvalidated);
                // A second delete for the same user finds none of their seals and returns
                // PRIDEVIO_TM_ESVALUE_ERR.
                Assert.Equal((int)PRIDEVIOSealerErrorCode.PRIDEVIO_TM_ESVALUE_ERR, _seal.DoSealDelByUser(doc, "张三", "111111"));
                // Deleting by user is not supported for a PDF.
                Assert.Equal((int)PRIDEVIOSealerErrorCode.FWLX_res_not_support, _seal.DoSealDelByUser(_f.Pdf, "张三", "111111"));
                Assert.Equal(Ok, _seal.DoSealDelByUser(doc, "李四", "222222"));
            }
            // With both seals deleted, the file is byte-identical to the package as first written.
            Assert.Equal(original, File.ReadAllBytes(doc));
        }
    }
}
